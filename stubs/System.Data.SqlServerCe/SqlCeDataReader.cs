// Stand-in for SQL Server Compact's SqlCeDataReader (System.Data.SqlServerCe).
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	public class SqlCeDataReader : IDisposable
	{
		private readonly SqliteDataReader inner;

		internal SqlCeDataReader(SqliteDataReader inner)
		{
			this.inner = inner;
		}

		public bool Read()
		{
			return inner.Read();
		}

		/// <summary>
		/// The column's value; DBNull.Value for NULL.
		/// </summary>
		public object this[int ordinal]
		{
			get { return inner[ordinal]; }
		}

		public long GetInt64(int ordinal)
		{
			return inner.GetInt64(ordinal);
		}

		public void Dispose()
		{
			inner.Dispose();
		}
	}
}
