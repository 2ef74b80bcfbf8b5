namespace BrireLix.Spatial.LayerLoaders
{
    public partial class WMSImageSize
    {
        private sealed partial class WMSSquareSize
        {
            internal int Width() => _width;

            internal int Height() => _height;

            /// <summary>True when this size covers the other in both directions.</summary>
            internal bool Exceeding(WMSSquareSize other) => _width >= other._width && _height >= other._height;
        }
    }
}
