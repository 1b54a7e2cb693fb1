// Stand-in for SQL Server Compact's SqlCeParameter (System.Data.SqlServerCe).
namespace System.Data.SqlServerCe
{
	/// <summary>
	/// SQLite stores each value with its own type, so SqlDbType is only kept. Value null or
	/// DBNull.Value stores NULL.
	/// </summary>
	public class SqlCeParameter
	{
		public SqlCeParameter()
		{
		}

		public SqlCeParameter(string parameterName, SqlDbType dbType)
		{
			ParameterName = parameterName;
			SqlDbType = dbType;
		}

		public string ParameterName { get; set; }

		public SqlDbType SqlDbType { get; set; }

		public object Value { get; set; }
	}
}
