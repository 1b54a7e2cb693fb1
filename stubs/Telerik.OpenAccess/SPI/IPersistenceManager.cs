// Stand-in for Telerik OpenAccess's IPersistenceManager: only named as a return type by the entities.
namespace Telerik.OpenAccess.SPI
{
	public interface IPersistenceManager
	{
	}
}
