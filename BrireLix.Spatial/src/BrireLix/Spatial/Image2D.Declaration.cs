using System;

namespace BrireLix.Spatial
{
    [Serializable]
    public sealed partial class Image2D : BoundedGeometry, IVertexEnumerable2D, IVertexEditable, IDisposable
    {
    }
}
