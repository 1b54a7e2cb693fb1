// Stand-in for SQL Server Compact's SqlCeCommand (System.Data.SqlServerCe): runs the SQL on SQLite.
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	/// <summary>
	/// The SQL runs as written, except for the SQL Server Compact forms that SQLite lacks: an
	/// "int [NOT NULL] IDENTITY PRIMARY KEY" column, INFORMATION_SCHEMA.TABLES and @@IDENTITY.
	/// Parameters are bound by name at each execution; declared parameters that the SQL does not
	/// use are ignored, and a null Value is sent as NULL.
	/// </summary>
	public class SqlCeCommand : IDisposable
	{
		private static readonly Regex Identity = new Regex(@"\b\w+\s+(NOT\s+NULL\s+)?IDENTITY(\s*\(\s*\d+\s*,\s*\d+\s*\))?\s+PRIMARY\s+KEY", RegexOptions.IgnoreCase);

		private readonly SqliteCommand inner = new SqliteCommand();
		private string commandText;

		public SqlCeCommand()
		{
		}

		public SqlCeCommand(string commandText, SqlCeConnection connection)
		{
			CommandText = commandText;
			Connection = connection;
		}

		public SqlCeConnection Connection { get; set; }

		public SqlCeTransaction Transaction { get; set; }

		public SqlCeParameterCollection Parameters { get; } = new SqlCeParameterCollection();

		public string CommandText
		{
			get { return commandText; }
			set
			{
				commandText = value;
				inner.CommandText = Identity.Replace(value, "INTEGER PRIMARY KEY AUTOINCREMENT")
					.Replace("INFORMATION_SCHEMA.TABLES", "(SELECT name AS TABLE_NAME FROM sqlite_master WHERE type='table')")
					.Replace("@@IDENTITY", "last_insert_rowid()");
			}
		}

		/// <summary>
		/// SQLite prepares the statement at its first execution and keeps it until CommandText changes.
		/// </summary>
		public void Prepare()
		{
		}

		public int ExecuteNonQuery()
		{
			return Run(c => c.ExecuteNonQuery());
		}

		public object ExecuteScalar()
		{
			return Run(c => c.ExecuteScalar());
		}

		public SqlCeDataReader ExecuteReader()
		{
			return new SqlCeDataReader(Run(c => c.ExecuteReader()));
		}

		public void Dispose()
		{
			inner.Dispose();
		}

		private T Run<T>(Func<SqliteCommand, T> execute)
		{
			inner.Connection = Connection.Inner;
			inner.Transaction = Transaction == null ? null : Transaction.Inner;
			inner.Parameters.Clear();
			foreach (SqlCeParameter p in Parameters)
			{
				inner.Parameters.AddWithValue(p.ParameterName, p.Value ?? DBNull.Value);
			}
			try
			{
				return execute(inner);
			}
			catch (SqliteException ex)
			{
				throw new SqlCeException(ex);
			}
		}
	}
}
