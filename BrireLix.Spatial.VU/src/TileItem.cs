// TileItem (written from its callers: it existed nowhere). One tile, or one captured block of tiles, that the map tilers
// (Tiler.cs, MultiTiler.cs) hand out and 026's frmTile stores: its world extent, tile numbers, zoom level, quad key and image.
using System.Drawing;

namespace BrireLix.Spatial.VU
{
    public class TileItem
    {
        Tiler tiler;
        Geometry geometry;

        public TileItem()
        {
        }

        /// <summary>
        /// Tile set x, y of the tiler at its current level (MultiTiler): the extent is that set's, the image is rendered when
        /// <see cref="Geometry"/> is first read.
        /// </summary>
        public TileItem(int x, int y, Tiler tiler)
        {
            this.tiler = tiler;
            X = X0 = x;
            Y = Y0 = y;
            Level = tiler.ZoomLevel;
            Key = x + "," + y;
            Width = tiler.XCaptureCount;
            Height = tiler.YCaptureCount;
            Wx = tiler.WorldCaptureWidth;
            Wy = tiler.WorldCaptureHeight;
            XMin = tiler.XMin + x * Wx;
            XMax = XMin + Wx;
            YMin = tiler.YMin + y * Wy;
            YMax = YMin + Wy;
            CenterX = (XMin + XMax) / 2;
            CenterY = (YMin + YMax) / 2;
            Srid = tiler.Srid;
        }

        // Tile numbers, block size and zoom level (MultiTiler)
        public int X { get; set; }
        public int Y { get; set; }
        public int X0 { get; set; }
        public int Y0 { get; set; }
        public double Wx { get; set; }
        public double Wy { get; set; }
        public string Key { get; set; }
        public int Level { get; set; }
        public int TileNo { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        // Extent and place in the capture (Tiler)
        public double XMin { get; set; }
        public double XMax { get; set; }
        public double YMin { get; set; }
        public double YMax { get; set; }
        public double CenterX { get; set; }
        public double CenterY { get; set; }
        public double CenterZ { get; set; }
        public int XImageOverlap { get; set; }
        public int YImageOverlap { get; set; }
        public int TileCount { get; set; }
        public int TileIndex { get; set; }
        public int TileNumber { get; set; }
        public int QueryPosX { get; set; }
        public int QueryPosY { get; set; }
        public int QueryPosZ { get; set; }
        public int Srid { get; set; }
        public Image Image { get; set; }

        // What frmTile writes per tile: zoomLevel, nx, ny, quadkey, geometry
        public int ZoomLevel => Level;
        public int Nx => X;
        public int Ny => Y;

        /// <summary>One digit per zoom level (<see cref="Tiler.QuadKey"/>), as the tile layer loaders look tiles up.</summary>
        public string QuadKey => Tiler.QuadKey(X, Y, Level);

        /// <summary>
        /// The tile's image as an <see cref="Image2D"/> over its extent: rendered by the tiler for a tile set, else made from
        /// <see cref="Image"/>.
        /// </summary>
        public Geometry Geometry
        {
            get
            {
                if (geometry == null)
                {
                    if (tiler != null)
                        geometry = tiler.CaptureTileSet(this);
                    else if (Image != null)
                        geometry = Tiler.ToImage2D(new Bitmap(Image), XMin, YMin, XMax, YMax, Srid);
                }
                return geometry;
            }
        }
    }

    public partial class Tiler
    {
        /// <summary>The zoom level MultiTiler set this tiler's scale for.</summary>
        public int ZoomLevel { get; set; }

        /// <summary>Renders the tile set of the item (its centre, the capture size) and returns the picture over its extent.</summary>
        internal Geometry CaptureTileSet(TileItem item)
        {
            viewScene.Center = new SPoint3D(item.CenterX, item.CenterY, 0);
            return ToImage2D(viewScene.CaptureImage(), item.XMin, item.YMin, item.XMax, item.YMax, srid);
        }

        /// <summary>The part of a captured picture that a tile covers.</summary>
        private static Image CropImage(Image image, RectangleF rect) => ImageHelper.CropImage(image, (int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height);

        internal static Image2D ToImage2D(Image image, double xMin, double yMin, double xMax, double yMax, int srid)
        {
            return ImageExtensions.LoadImage(ImageHelper.GetImageFormat(image), new SPoint2D(xMin, yMin), new SPoint2D(xMax - xMin, 0), new SPoint2D(0, yMax - yMin), image, srid);
        }
    }
}
