// Stand-in for Telerik OpenAccess's OAConnection: raw SQL on the context's database.
using System.Data.SqlServerCe;

namespace Telerik.OpenAccess.Data.Common
{
	public class OAConnection
	{
		private readonly string connectionString;

		internal OAConnection(string connectionString)
		{
			this.connectionString = connectionString;
		}

		/// <summary>A command on its own connection, which disposing the command closes.</summary>
		public OACommand CreateCommand()
		{
			var connection = new SqlCeConnection(connectionString);
			connection.Open();
			return new OACommand(connection.CreateCommand());
		}
	}
}
