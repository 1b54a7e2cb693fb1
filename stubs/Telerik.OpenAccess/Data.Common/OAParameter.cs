// Stand-in for Telerik OpenAccess's OAParameter: a named value of an OACommand.
using System.Data.SqlServerCe;

namespace Telerik.OpenAccess.Data.Common
{
	public class OAParameter : SqlCeParameter
	{
	}
}
