// Namespaces that this part's usings name but that hold no type anywhere in the suite (or none that
// this part uses): one internal marker each, so the usings resolve. Nothing is taken from them.
namespace BrireLix.Spatial.ESRI { internal static class LayerLoadersNamespaceMarker { } }
namespace BrireLix.Spatial.Extensions.Esri { internal static class LayerLoadersNamespaceMarker { } }
namespace BrireLix.Spatial.Extensions.NSSM { internal static class LayerLoadersNamespaceMarker { } }
namespace BrireLix.Spatial.VU.Analysis { internal static class LayerLoadersNamespaceMarker { } }
namespace BrireLix.Spatial.VU.Controls { internal static class LayerLoadersNamespaceMarker { } }
namespace BrireLix.Spatial.VU.Drawing { internal static class LayerLoadersNamespaceMarker { } }
namespace BrireLix.Spatial.VU.Expressions { internal static class LayerLoadersNamespaceMarker { } }
namespace BrireLix.Spatial.VU.FilesOfInterest { internal static class LayerLoadersNamespaceMarker { } }
namespace BrireLix.Spatial.VU.Maths { internal static class LayerLoadersNamespaceMarker { } }
namespace BrireLix.Spatial.VU.Shaping { internal static class LayerLoadersNamespaceMarker { } }
namespace BrireLix.Spatial.VU.UI.UISupport { internal static class LayerLoadersNamespaceMarker { } }
namespace BrireLix.Spatial.VU.VeryEarlyUse { internal static class LayerLoadersNamespaceMarker { } }
namespace Doc { internal static class LayerLoadersNamespaceMarker { } }
namespace GLUtility { internal static class LayerLoadersNamespaceMarker { } }
namespace Spatial.Extensions.IO { internal static class LayerLoadersNamespaceMarker { } }
namespace Spatial.Osgb { internal static class LayerLoadersNamespaceMarker { } }
namespace OsGeo.GDAL { internal static class LayerLoadersNamespaceMarker { } }
namespace OsGeo.OGR { internal static class LayerLoadersNamespaceMarker { } }
