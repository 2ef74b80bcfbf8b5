// Namespaces that files of this part name in a using but that hold no type anywhere in the suite: declared here so the usings stand.
namespace BrireLix.Spatial.Controls.Misc.Editors { internal static class NamespaceMarker { } }
