// Stand-in for SQL Server Compact's SqlCeTransaction (System.Data.SqlServerCe).
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	/// <summary>A failed statement undoes only itself; the transaction stays open.</summary>
	public class SqlCeTransaction
	{
		internal readonly SqliteTransaction Inner;

		internal SqlCeTransaction(SqliteTransaction inner)
		{
			Inner = inner;
		}

		public void Commit()
		{
			Inner.Commit();
		}

		public void Rollback()
		{
			Inner.Rollback();
		}
	}
}
