// Stand-in for SQL Server Compact's SqlCeParameterCollection (System.Data.SqlServerCe).
using System.Collections.Generic;

namespace System.Data.SqlServerCe
{
	public class SqlCeParameterCollection : List<SqlCeParameter>
	{
		/// <summary>The parameter declared under this name, e.g. "@logid"; null if none is.</summary>
		public SqlCeParameter this[string parameterName]
		{
			get { return Find(p => p.ParameterName == parameterName); }
		}
	}
}
