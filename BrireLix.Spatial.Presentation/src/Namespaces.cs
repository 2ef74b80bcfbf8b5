// Namespaces that files of this part name in a using but that hold no type anywhere in the suite: declared here so the usings stand.
namespace BrireLix.SQL.Recordset { internal static class NamespaceMarker { } }
namespace BrireLix.Spatial.Controls.Forms.Publish_Spatial { internal static class NamespaceMarker { } }
namespace BrireLix.Spatial.Controls.Renderers { internal static class NamespaceMarker { } }
namespace BrireLix.Spatial.Controls.UITools { internal static class NamespaceMarker { } }
namespace BrireLix.Spatial.Dashboard.Controls { internal static class NamespaceMarker { } }
namespace BrireLix.Spatial.Editing { internal static class NamespaceMarker { } }
namespace BrireLix.Spatial.LayerLoaders.Windows_Forms { internal static class NamespaceMarker { } }
namespace BrireLix.Spatial.Modelling { internal static class NamespaceMarker { } }
namespace BrireLix.Spatial.Presentation.Controls { internal static class NamespaceMarker { } }
namespace BrireLix.Spatial.Utilities { internal static class NamespaceMarker { } }
namespace BrireLix.Spatial.VU.Data { internal static class NamespaceMarker { } }
namespace BrireLix.Spatial.VU.Geometry { internal static class NamespaceMarker { } }
namespace BrireLix.Spatial.VU.Models { internal static class NamespaceMarker { } }
namespace BrireLix.Spatial.VU.Option { internal static class NamespaceMarker { } }
namespace VU.Schema { internal static class NamespaceMarker { } }
namespace VU.Server { internal static class NamespaceMarker { } }
// Namespace of Forms/ParameterEditor, which is left out (see the csproj); dxSpatialScene.Partial.cs names it in a using.
namespace BrireLix.Spatial.Presentation.Forms { internal static class NamespaceMarker { } }
