// Stand-in for Telerik OpenAccess: one mapped class, its table and its columns (read from the .rlinq).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Telerik.OpenAccess.Metadata
{
	internal class ClassMap
	{
		public readonly string Table;
		public readonly List<MemberMap> Members;

		public ClassMap(string table, IEnumerable<MemberMap> members)
		{
			Table = table;
			Members = members.ToList();
		}

		/// <summary>
		/// The mapped property values of an object, in mapping order.
		/// </summary>
		public object[] Read(object item)
		{
			return Members.Select(m => m.Property.GetValue(item)).ToArray();
		}

		public void Write(object item, object[] values)
		{
			for (int i = 0; i < values.Length; i++)
			{
				Members[i].Property.SetValue(item, values[i]);
			}
		}

		public object[] KeyValues(object[] values)
		{
			return Enumerable.Range(0, values.Length).Where(i => Members[i].Key).Select(i => values[i]).ToArray();
		}

		public string KeyOf(object[] values)
		{
			return KeyString(KeyValues(values));
		}

		/// <summary>
		/// The key columns compared with parameters @p{first}, @p{first+1}, ...
		/// </summary>
		public string Where(int first)
		{
			return String.Join(" AND ", Members.Where(m => m.Key).Select((m, i) => m.Column + "=@p" + (first + i)));
		}

		public static string KeyString(IEnumerable<object> keys)
		{
			return String.Join("|", keys.Select(k => k is DateTime time ? time.Ticks.ToString() : Convert.ToString(k, CultureInfo.InvariantCulture)));
		}
	}
}
