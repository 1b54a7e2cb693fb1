// Stand-in for Telerik OpenAccess's OpenAccessContext: a small unit of work over the SqlServerCe stand-in.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlServerCe;
using System.Linq;
using Telerik.OpenAccess.Data.Common;
using Telerik.OpenAccess.Metadata;
using Telerik.OpenAccess.RT;

namespace Telerik.OpenAccess
{
	/// <summary>
	/// Maps rows to objects through the metadata source. Each query reads its table again when it
	/// is enumerated. An object loaded before is handed out again, refreshed from its row unless it
	/// has unsaved changes; a snapshot of its loaded values tells SaveChanges what changed. No
	/// StateManager is attached, so the entities keep their values in their own fields. Each
	/// operation opens its own connection.
	/// </summary>
	public class OpenAccessContext : IDisposable
	{
		private readonly string connectionString;
		private readonly MetadataSource metadata;
		private readonly Dictionary<Type, Dictionary<string, Loaded>> loaded = new Dictionary<Type, Dictionary<string, Loaded>>();
		private readonly List<object> added = new List<object>();
		private readonly HashSet<object> deleted = new HashSet<object>();

		/// <summary>
		/// The first argument is the name of a connection string in the configuration, or else a
		/// connection string itself: "Data Source=&lt;path of the database file&gt;".
		/// </summary>
		public OpenAccessContext(string connectionStringOrName, BackendConfiguration backendConfiguration, MetadataSource metadataSource)
		{
			ConnectionStringSettings named = ConfigurationManager.ConnectionStrings[connectionStringOrName];
			connectionString = named != null ? named.ConnectionString : connectionStringOrName;
			metadata = metadataSource;
			Connection = new OAConnection(connectionString);
		}

		public OAConnection Connection { get; }

		public IQueryable<T> GetAll<T>()
		{
			return Rows<T>().AsQueryable();
		}

		public T GetObjectByKey<T>(ObjectKey objectKey)
		{
			ClassMap map = metadata.Map(typeof(T));
			string key = ClassMap.KeyString(objectKey.KeyValues);
			return Rows<T>().FirstOrDefault(o => map.KeyOf(map.Read(o)) == key);
		}

		public void Add(object entity)
		{
			added.Add(entity);
		}

		public void Delete(object entity)
		{
			if (!added.Remove(entity))
			{
				deleted.Add(entity);
			}
		}

		/// <summary>
		/// Deletes, then updates of changed loaded objects, then inserts, in one transaction. An
		/// identity key is read back into the inserted object. On an error everything is rolled back
		/// and the pending changes stay.
		/// </summary>
		public void SaveChanges()
		{
			var done = new List<Action>();
			using (SqlCeConnection connection = Open())
			{
				SqlCeTransaction transaction = connection.BeginTransaction();
				try
				{
					foreach (object entity in deleted)
					{
						ClassMap map = metadata.Map(entity.GetType());
						object[] keys = map.KeyValues(map.Read(entity));
						Execute(connection, transaction, String.Format("DELETE FROM {0} WHERE {1}", map.Table, map.Where(0)), keys);
						done.Add(() => Table(entity.GetType()).Remove(ClassMap.KeyString(keys)));
					}
					foreach (KeyValuePair<Type, Dictionary<string, Loaded>> table in loaded)
					{
						ClassMap map = metadata.Map(table.Key);
						foreach (Loaded entry in table.Value.Values.Where(e => !deleted.Contains(e.Item)))
						{
							object[] values = map.Read(entry.Item);
							List<int> changed = Enumerable.Range(0, values.Length).Where(i => !Equals(values[i], entry.Values[i])).ToList();
							if (changed.Count > 0)
							{
								string set = String.Join(",", changed.Select((c, i) => map.Members[c].Column + "=@p" + i));
								Execute(connection, transaction, String.Format("UPDATE {0} SET {1} WHERE {2}", map.Table, set, map.Where(changed.Count)),
									changed.Select(c => values[c]).Concat(map.KeyValues(entry.Values)));
								done.Add(() => entry.Values = values);
							}
						}
					}
					foreach (object entity in added)
					{
						ClassMap map = metadata.Map(entity.GetType());
						List<MemberMap> columns = map.Members.Where(m => !m.Identity).ToList();
						Execute(connection, transaction, String.Format("INSERT INTO {0} ({1}) VALUES ({2})", map.Table,
							String.Join(",", columns.Select(m => m.Column)), String.Join(",", columns.Select((m, i) => "@p" + i))),
							columns.Select(m => m.Property.GetValue(entity)));
						foreach (MemberMap identity in map.Members.Where(m => m.Identity))
						{
							using (var command = new SqlCeCommand("SELECT @@IDENTITY", connection) { Transaction = transaction })
							{
								identity.Property.SetValue(entity, identity.FromDb(command.ExecuteScalar()));
							}
						}
						done.Add(() => Track(map, entity));
					}
					transaction.Commit();
				}
				catch
				{
					transaction.Rollback();
					throw;
				}
			}
			done.ForEach(a => a());
			added.Clear();
			deleted.Clear();
		}

		/// <summary>
		/// Forgets pending adds and deletes, and puts the loaded values back into changed objects.
		/// </summary>
		public void ClearChanges()
		{
			added.Clear();
			deleted.Clear();
			foreach (KeyValuePair<Type, Dictionary<string, Loaded>> table in loaded)
			{
				foreach (Loaded entry in table.Value.Values)
				{
					metadata.Map(table.Key).Write(entry.Item, entry.Values);
				}
			}
		}

		/// <summary>Forgets loaded objects and pending changes; no connection is held open.</summary>
		public void Dispose()
		{
			loaded.Clear();
			ClearChanges();
		}

		private IEnumerable<T> Rows<T>()
		{
			foreach (object item in Load(typeof(T)))
			{
				yield return (T)item;
			}
		}

		private List<object> Load(Type type)
		{
			ClassMap map = metadata.Map(type);
			Dictionary<string, Loaded> known = Table(type);
			var now = new Dictionary<string, Loaded>();
			var items = new List<object>();
			using (SqlCeConnection connection = Open())
			using (var command = new SqlCeCommand(String.Format("SELECT {0} FROM {1}", String.Join(",", map.Members.Select(m => m.Column)), map.Table), connection))
			using (SqlCeDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					object[] row = map.Members.Select((m, i) => m.FromDb(reader[i])).ToArray();
					string key = map.KeyOf(row);
					if (!known.TryGetValue(key, out Loaded entry))
					{
						entry = new Loaded { Item = PersistentClassesRegistry.NewInstance(type) };
					}
					if (entry.Values == null || map.Read(entry.Item).SequenceEqual(entry.Values))
					{
						map.Write(entry.Item, row);
						entry.Values = map.Read(entry.Item);
					}
					now[key] = entry;
					items.Add(entry.Item);
				}
			}
			loaded[type] = now;
			return items;
		}

		private void Track(ClassMap map, object entity)
		{
			object[] values = map.Read(entity);
			Table(entity.GetType())[map.KeyOf(values)] = new Loaded { Item = entity, Values = values };
		}

		private Dictionary<string, Loaded> Table(Type type)
		{
			if (!loaded.TryGetValue(type, out Dictionary<string, Loaded> table))
			{
				loaded[type] = table = new Dictionary<string, Loaded>();
			}
			return table;
		}

		private SqlCeConnection Open()
		{
			var connection = new SqlCeConnection(connectionString);
			connection.Open();
			return connection;
		}

		private static void Execute(SqlCeConnection connection, SqlCeTransaction transaction, string sql, IEnumerable<object> values)
		{
			using (var command = new SqlCeCommand(sql, connection) { Transaction = transaction })
			{
				foreach (object value in values)
				{
					command.Parameters.Add(new SqlCeParameter { ParameterName = "@p" + command.Parameters.Count, Value = value });
				}
				command.ExecuteNonQuery();
			}
		}

		private class Loaded
		{
			public object Item;
			public object[] Values;
		}
	}
}
