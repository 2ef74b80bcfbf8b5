// Namespaces that this part's usings name and that hold no type anywhere in the suite: declared here so the usings stand.
namespace BrireLix.Build { internal static class NamespaceMarker { } }
namespace BrireLix.IsolatedObject { internal static class NamespaceMarker { } }
