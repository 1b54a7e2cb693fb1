// Stand-in for SQL Server Compact's SqlCeConnection (System.Data.SqlServerCe): a SQLite file through Microsoft.Data.Sqlite.
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	/// <summary>
	/// "Data Source=&lt;path&gt;", the path quoted or not, used as given: on Linux a backslash is part
	/// of a name. Open needs the file; SqlCeEngine.CreateDatabase makes it.
	/// </summary>
	public class SqlCeConnection : IDisposable
	{
		internal readonly SqliteConnection Inner;

		public SqlCeConnection(string connectionString)
		{
			Inner = new SqliteConnection(ToSqlite(connectionString, SqliteOpenMode.ReadWrite));
		}

		public void Open()
		{
			Inner.Open();
		}

		public SqlCeCommand CreateCommand()
		{
			return new SqlCeCommand { Connection = this };
		}

		public SqlCeTransaction BeginTransaction()
		{
			return new SqlCeTransaction(Inner.BeginTransaction());
		}

		public void Dispose()
		{
			Inner.Dispose();
		}

		internal static string ToSqlite(string connectionString, SqliteOpenMode mode)
		{
			// A quoted path runs to the closing quote; an unquoted one to the next ';'.
			string value = connectionString.Substring(connectionString.IndexOf('=') + 1).Trim();
			string path = value.StartsWith("\"") ? value.Substring(1, value.IndexOf('"', 1) - 1) : value.Split(';')[0].Trim();
			return new SqliteConnectionStringBuilder { DataSource = path, Mode = mode }.ToString();
		}
	}
}
