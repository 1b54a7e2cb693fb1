// Stand-in for Telerik OpenAccess: namespaces that the entity and model files import but take no type from.
namespace Telerik.OpenAccess.Query { internal static class NamespaceMarker { } }

namespace Telerik.OpenAccess.Metadata.Fluent { internal static class NamespaceMarker { } }

namespace Telerik.OpenAccess.Metadata.Fluent.Advanced { internal static class NamespaceMarker { } }
