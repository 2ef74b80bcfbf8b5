// Namespaces that Scene/Functions.cs names in a using but that hold no type anywhere in the suite: declared here so the usings stand.
namespace BrireLix.Spatial.Extensions { internal static class NamespaceMarker { } }
namespace BrireLix.Spatial.Geometries { internal static class NamespaceMarker { } }
