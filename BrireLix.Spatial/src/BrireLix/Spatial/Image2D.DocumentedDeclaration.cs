using System;

namespace BrireLix.Spatial
{
    /// <summary>
    /// Represents an image with spatial bounds.
    /// </summary>
    [Serializable]
    public sealed partial class Image2D : BoundedGeometry, IVertexEnumerable2D, IVertexEditable, IDisposable
    {
    }
}
