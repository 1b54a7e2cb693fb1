// Stand-in for Telerik OpenAccess's ObjectId: a key of several fields.
using System;
using System.Globalization;
using System.Linq;
using Telerik.OpenAccess.RT;

namespace Telerik.OpenAccess
{
	public class ObjectId : IObjectId
	{
		private readonly object[] keys;

		public ObjectId(Type type, object[] keys)
		{
			this.keys = keys;
		}

		/// <summary>
		/// Keys written as "value,value", in the order and types of the key fields the class registered.
		/// </summary>
		public ObjectId(string keys, Type type)
		{
			var fields = PersistentClassesRegistry.KeyFields(type);
			this.keys = keys.Split(',').Select((k, i) => Convert.ChangeType(k, fields[i].Field.FieldType, CultureInfo.InvariantCulture)).ToArray();
		}

		public object this[int index]
		{
			get { return keys[index]; }
		}
	}
}
