// Stand-in for Telerik OpenAccess's OACommand.
using System;
using System.Data.SqlServerCe;

namespace Telerik.OpenAccess.Data.Common
{
	public class OACommand : IDisposable
	{
		private readonly SqlCeCommand command;

		internal OACommand(SqlCeCommand command)
		{
			this.command = command;
		}

		public string CommandText
		{
			get { return command.CommandText; }
			set { command.CommandText = value; }
		}

		public SqlCeParameterCollection Parameters
		{
			get { return command.Parameters; }
		}

		public OAParameter CreateParameter()
		{
			return new OAParameter();
		}

		public int ExecuteNonQuery()
		{
			return command.ExecuteNonQuery();
		}

		public void Dispose()
		{
			command.Dispose();
			command.Connection.Dispose();
		}
	}
}
