// Stand-in for Telerik OpenAccess's BackendConfiguration. The stand-in has one backend, the SqlServerCe stand-in, so both values are only kept.
namespace Telerik.OpenAccess
{
	public class BackendConfiguration
	{
		public string Backend { get; set; }

		public string ProviderName { get; set; }
	}
}
