// Stand-in for Telerik OpenAccess's PersistenceCapable: the marker of an enhanced entity class. The stand-in calls none of the entities' OpenAccessEnhanced members.
namespace Telerik.OpenAccess.SPI.dataobjects
{
	public interface PersistenceCapable
	{
	}
}
