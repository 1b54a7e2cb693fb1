// Stand-in for Telerik OpenAccess's IntIdentity: a key of one int field.
using System;
using System.Globalization;

namespace Telerik.OpenAccess.RT.OID
{
	public class IntIdentity : IObjectId
	{
		private readonly int key;

		public IntIdentity(Type type, int key)
		{
			this.key = key;
		}

		public IntIdentity(Type type, string key)
			: this(type, int.Parse(key, CultureInfo.InvariantCulture))
		{
		}

		public int getKey()
		{
			return key;
		}
	}
}
