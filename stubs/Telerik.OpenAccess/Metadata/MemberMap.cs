// Stand-in for Telerik OpenAccess: one mapped property and its column (read from the .rlinq).
using System;
using System.Globalization;
using System.Reflection;

namespace Telerik.OpenAccess.Metadata
{
	internal class MemberMap
	{
		public readonly PropertyInfo Property;
		public readonly string Column;
		public readonly bool Key;
		public readonly bool Identity;

		public MemberMap(PropertyInfo property, string column, bool key, bool identity)
		{
			Property = property;
			Column = column;
			Key = key;
			Identity = identity;
		}

		/// <summary>
		/// A column value as the property's type: SQLite hands back long, double, string or DBNull.
		/// </summary>
		public object FromDb(object value)
		{
			if (value == null || value is DBNull)
			{
				return null;
			}
			Type type = Nullable.GetUnderlyingType(Property.PropertyType) ?? Property.PropertyType;
			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}
	}
}
