/*
 * Represents one map tile: a bounding box, the image downloaded for it and a request counter.
 * XMin, YMin, Width and Height read directly from the box and set where the loader places the
 * image, while BoundString serves as the tile's row key.
 */
using System;
using System.Drawing;

namespace BrireLix.Spatial.LayerLoaders
{
    public class WMSTile
    {
        private BoundingBox bb;
        private Image loadedImage;
        private int requestCount;

        /// <summary>
        /// Initializes an instance of a WMSTile. This should not be called 
        /// by end users.
        /// </summary>
        public WMSTile(BoundingBox bounds)
        {
            bb = bounds;
        }

        /// <summary>
        /// Returns the bounds covered by this tile.
        /// </summary>
        public BoundingBox Bounds
        {
            get { return bb; }
        }

        /// <summary>
        /// Returns the lower X coordinate covered by this tile. The upper X coordinate is accessed
        /// via XMin + Width.
        /// </summary>
        public double XMin
        {
            get { return bb.Lower.X; }
        }

        /// <summary>
        /// Returns the width of the bounds covered by this tile.
        /// </summary>
        public double Width
        {
            get { return bb.Width(); }
        }

        /// <summary>
        /// Returns the lower Y coordinate covered by this tile. The upper Y coordinate is accessed via
        /// YMin + Height.
        /// </summary>
        public double YMin
        {
            get { return bb.Lower.Y; }
        }

        /// <summary>
        /// Returns the height of the bounds covered by this tile.
        /// </summary>
        public double Height
        {
            get { return bb.Height(); }
        }

        /// <summary>
        /// Returns a formatted string of the concatenated bounds in order
        /// lower X, lower Y, upper X, upper Y.
        /// </summary>
        public String BoundString
        {
            get
            {
                // A box from (0, 10) to (5, 20) gives the four values 0, 10, 5, 20 in that order,
                // as formatted by NumberFormatter. This string is the primary key of a band table,
                // so two tiles with identical bounds share one row.
                return NumberFormatter.ToString(bb.Lower.X) + "," + NumberFormatter.ToString(bb.Lower.Y) + "," +
                    NumberFormatter.ToString(bb.Upper.X) + "," + NumberFormatter.ToString(bb.Upper.Y);
            }
        }

        /// <summary>
        /// Gets or sets the image coverging the tile.
        /// </summary>
        public Image Image
        {
            get
            {
                return loadedImage;
            }
            set
            {
                // Null means the image is not yet downloaded, and PassImagestoLayer skips such
                // tiles.
                loadedImage = value;
            }
        }

        /// <summary>
        /// Gets or sets the request count.
        /// </summary>
        public int RequestCount
        {
            get { return requestCount; }
            set { requestCount = value; }
        }

        /// <summary>
        /// Returns a printout of the bounds and whether the image is loaded.
        /// </summary>
        public override string ToString()
        {
            return bb.AsText() + "Image loaded :" + (loadedImage != null).ToString();
        }
    }
}
