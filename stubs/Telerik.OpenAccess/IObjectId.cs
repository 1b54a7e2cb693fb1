// Stand-in for Telerik OpenAccess's IObjectId: the identity types of the enhanced entities.
namespace Telerik.OpenAccess
{
	public interface IObjectId
	{
	}
}
