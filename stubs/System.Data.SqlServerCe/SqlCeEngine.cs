// Stand-in for SQL Server Compact's SqlCeEngine (System.Data.SqlServerCe): creates the SQLite file.
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	public class SqlCeEngine : IDisposable
	{
		private readonly string connectionString;

		public SqlCeEngine(string connectionString)
		{
			this.connectionString = connectionString;
		}

		/// <summary>
		/// Writes an empty database file at the connection string's path; its folder must exist.
		/// </summary>
		public void CreateDatabase()
		{
			using (var connection = new SqliteConnection(SqlCeConnection.ToSqlite(connectionString, SqliteOpenMode.ReadWriteCreate)))
			{
				connection.Open();
			}
		}

		public void Dispose()
		{
		}
	}
}
