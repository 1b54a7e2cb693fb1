// Stand-in for Telerik OpenAccess's ObjectKey: the key values of one object, in mapping order.
namespace Telerik.OpenAccess
{
	public class ObjectKey
	{
		public ObjectKey(params object[] keyValues)
		{
			KeyValues = keyValues;
		}

		public object[] KeyValues { get; }
	}
}
