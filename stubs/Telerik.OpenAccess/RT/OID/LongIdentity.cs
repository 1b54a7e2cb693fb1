// Stand-in for Telerik OpenAccess's LongIdentity: a key of one long field.
using System;
using System.Globalization;

namespace Telerik.OpenAccess.RT.OID
{
	public class LongIdentity : IObjectId
	{
		private readonly long key;

		public LongIdentity(Type type, long key)
		{
			this.key = key;
		}

		public LongIdentity(Type type, string key)
			: this(type, long.Parse(key, CultureInfo.InvariantCulture))
		{
		}

		public long getKey()
		{
			return key;
		}
	}
}
