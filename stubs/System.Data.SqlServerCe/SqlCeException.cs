// Stand-in for SQL Server Compact's SqlCeException (System.Data.SqlServerCe): a SQLite error.
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	/// <summary>
	/// A primary-key or unique-index violation gets a message that starts with "Duplicate key",
	/// which callers look for; other errors keep SQLite's message.
	/// </summary>
	public class SqlCeException : DbException
	{
		private const int PrimaryKeyViolation = 1555;
		private const int UniqueViolation = 2067;

		internal SqlCeException(SqliteException ex)
			: base(ex.SqliteExtendedErrorCode == PrimaryKeyViolation || ex.SqliteExtendedErrorCode == UniqueViolation
				? "Duplicate key: " + ex.Message : ex.Message, ex)
		{
		}
	}
}
