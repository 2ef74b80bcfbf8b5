/*
 * Holds what varies between map image requests to one WMS server: the server address, image
 * format, scale data, and a set of tiles covering a requested area. The constructor cuts the
 * server's full extent into an equal grid, keeps only the cells that meet the requested area, and
 * stores each as a WMSTile keyed by the complete query text for that tile. CoveredBounds grows to
 * the union of the kept tiles. Tiles start without images, and HasNullImages reports whether any
 * still lack one. Equals treats two instances as the same request when the host, format, scale
 * data instance and covered area agree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BrireLix.Spatial.LayerLoaders
{
    /// <summary>
    /// A class for encapsulating all the data that varies with each WMS-based map image request.
    /// </summary>
    public class WMSImageParameters
    {
        /// <summary>
        /// The key is the full query string for one tile, so it must be unique per tile;
        /// Dictionary.Add throws on a repeated key.
        /// </summary>
        private Dictionary<string, WMSTile> _tileIndex = new Dictionary<string, WMSTile>();
        /// <summary>
        /// Starts empty. The first kept tile replaces it, and later tiles are unioned in.
        /// </summary>
        private BoundingBox _coveredBounds = BoundingBox.Null;
        private UriBuilder _uriBuilder;
        private string _imageFormat;
        private WMSScaleData _wmsScaleData;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:BrireLix.Spatial.LayerLoaders.WMSImageParameters" /> class
        /// based on the given download URI, the query specified in the given parameter list, the scale data, the static bounds and the bounds to be covered.
        /// </summary>
        /// <param name="downloadUri">The <see cref="T:System.Uri" /> containing the server name.</param>
        /// <param name="parameterList">The HTTP query, specified as a list of parameter and value, assigned to the
        /// image format.</param>
        /// <param name="scaleData">The scale data (for quick scale determination).</param>
        /// <param name="staticBounds">The bounds covered by all image retrievals for the layers of interest.</param>
        /// <param name="bounds">The geographical bounds of a new retrieval session.</param>
        public WMSImageParameters(Uri downloadUri, Dictionary<string, string> parameterList, WMSScaleData scaleData, BoundingBox staticBounds, BoundingBox bounds)
        {
            _uriBuilder = new UriBuilder(downloadUri);
            // parameterList must contain FORMAT, or the indexer throws KeyNotFoundException.
            _imageFormat = parameterList["FORMAT"];
            _wmsScaleData = scaleData;
            // Tiling changes the caller's parameterList: its BBOX entry is overwritten for every
            // tile and ends up holding the last tile's bounds.
            CalculateTileSet(staticBounds, bounds, parameterList);
        }

        private void CalculateTileSet(BoundingBox wmsServerBBox, BoundingBox boundsToCover, Dictionary<string, string> parameterList)
        {
            const double pixelCoverFactor = 1.01;
            // If the requested area covers the whole server extent, the server extent itself is
            // tiled. This also makes the ratio below 1, which gives a 4 by 4 grid.
            if (boundsToCover.ContainsBox(wmsServerBBox))
            {
                boundsToCover = wmsServerBBox;
            }
            // Sets the cells per axis to the integer part of server width over requested width,
            // but at least 1, times four, and uses it for both axes. Example: a server extent of 0 to 100 on both
            // axes and a request of 20 to 45 by 30 to 55 give (int)(100/25)*4 = 16, so cells are
            // 6.25 wide and 6.25 high.
            int loopCount = Math.Max(1, (int)(wmsServerBBox.Width() / boundsToCover.Width()))*4;
            double lowerX = wmsServerBBox.Lower.X;
            double widthX = wmsServerBBox.Width()/loopCount;
            double lowerY = wmsServerBBox.Lower.Y;
            double heightY = wmsServerBBox.Height()/loopCount;
            int startY = 0;
            // Steps whole cells until the next cell would reach the request's lower edge. In the
            // example, rows 0 to 3 end at 25, so startY is 4 and that row, 25 to 31.25, contains
            // 30.
            for (; lowerY + heightY < boundsToCover.Lower.Y; lowerY += heightY)
            {
                startY++;
            }
            int endY = startY;
            // Counts the rows that start below the request's upper edge. In the example, rows
            // starting at 25, 31.25, 37.5, 43.75 and 50 are taken, so endY is 9 and the rows end
            // at 56.25, past 55.
            for (; lowerY < boundsToCover.Upper.Y; lowerY += heightY)
            {
                endY++;
            }

            // Columns are walked the same way; in the example, 20 to 45 gives startX 3 and endX 8,
            // covering 18.75 to 50.
            int startX = 0;
            for (; lowerX + widthX < boundsToCover.Lower.X; lowerX += widthX)
            {
                startX++;
            }
            int endX = startX;
            for (; lowerX < boundsToCover.Upper.X; lowerX += widthX)
            {
                endX++;
            }
            _tileIndex.Clear();
            for (int ii = startY; ii < endY; ii++)
            {
                for (int jj = startX; jj < endX; jj++)
                {
                    // Cell corners are recomputed from the server's lower corner rather than taken
                    // from the stepped values above. They are rounded to 13 decimals so repeated
                    // additions do not leave tiny differences in the query text.
                    double thisLowerX = Math.Round(wmsServerBBox.Lower.X + widthX*jj, 13);
                    // The upper edge extends 1 percent of a cell past the next cell's start, so
                    // neighbouring tiles overlap slightly, and is then clamped to the server's
                    // upper edge. With 6.25-wide cells, column 3 spans 18.75 to 25.0625.
                    double thisTopX = Math.Round(thisLowerX + widthX*pixelCoverFactor, 13);
                    thisTopX = thisTopX < wmsServerBBox.Upper.X ? thisTopX : wmsServerBBox.Upper.X;
                    double thisLowerY = Math.Round(wmsServerBBox.Lower.Y + heightY*ii, 13);
                    double thisTopY = Math.Round(thisLowerY + heightY * pixelCoverFactor, 13); //Some edge correction to compensate for inaccuracies at the time of scale definition.
                    thisTopY = thisTopY < wmsServerBBox.Upper.Y ? thisTopY : wmsServerBBox.Upper.Y;
                    BoundingBox thisTile = new BoundingBox(thisLowerX,thisLowerY,0,thisTopX,thisTopY,0);
                    // Clamping can leave a cell with no area at the server's edge; such cells are
                    // skipped.
                    if(thisTile.Width()<=0 || thisTile.Height()<=0) continue;
                    // Only cells that touch the requested area become tiles.
                    if(thisTile.Intersects(boundsToCover))
                    {
                        WMSTile aTile = new WMSTile(thisTile);
                        string queryURI = AssembleFullQueryString(parameterList, aTile);
                        _tileIndex.Add(queryURI, aTile);
                        if(_coveredBounds.Empty)
                        {
                            _coveredBounds = thisTile;
                        }
                        else
                        {
                            _coveredBounds.UnionWithBox(thisTile);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A collection of all the tiles (each with a unique URI query string) required to cover the required bounds.
        /// </summary>
        /// <value><see cref="T:System.Collections.Generic.IDictionary`2" /> representing a collection of the tiles.</value>
        public IDictionary<string,WMSTile> TileSet
        {
            get { return _tileIndex; }
        }

        /// <summary>
        /// Replaces BBOX in the shared parameter list with this tile's bounds, then writes every
        /// pair as key=value&amp;, in the dictionary's enumeration order, with no URL encoding.
        /// Without a BBOX entry every tile gets the same text, so a second tile would make the Add
        /// in CalculateTileSet throw.
        /// </summary>
        private string AssembleFullQueryString(Dictionary<string, string> parameterList, WMSTile thisTile)
        {
            if (parameterList.ContainsKey("BBOX"))
                parameterList["BBOX"] = thisTile.BoundString;
            var tileIdentifierBuilder = new StringBuilder();
            foreach (var kvp in parameterList)
            {
                tileIdentifierBuilder
                    .Append(kvp.Key)
                    .Append('=')
                    .Append(kvp.Value)
                    .Append('&');
            }
            return tileIdentifierBuilder.ToString();
        }

        /// <summary>
        /// The geographical area covered by the downloaded WMS images.
        /// </summary>
        /// <value>The <see cref="T:BrireLix.Spatial.BoundingBox" /> instance representing the covered bounds.</value>
        public BoundingBox CoveredBounds
        {
            get { return _coveredBounds; }
        }

        /// <summary>
        /// States whether the tile set has any tiles that are unassigned an actual downloaded image.
        /// </summary>
        /// <value><c>true</c> if any of the tiles has not been assigned an image; otherwise, <c>false</c>.</value>
        public bool HasNullImages
        {
            get
            {
                if(_tileIndex==null)
                    return false;
                // An empty tile set reports false.
                foreach (WMSTile thisTile in _tileIndex.Values)
                {
                    if(null==thisTile.Image)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// The uniform resource identifier for the WMS server in question.
        /// </summary>
        /// <value>The <see cref="T:System.Uri" /> for the server.</value>
        public Uri DownloadUri
        {
            get { return _uriBuilder.Uri; }
        }

        /// <summary>
        /// Replaces the query on the builder, so DownloadUri returns the new query from then on.
        /// </summary>
        public void SetCurrentQuery(string query)
        {
                _uriBuilder.Query=query;
        }

        /// <summary>
        /// Gets a value indicating the format to use for the images that the query should generate.
        /// </summary>
        /// <value>A value containing the image format.</value>
        public string Format
        {
            get { return _imageFormat; }
        }

        /// <summary>
        /// The scale data being used.
        /// </summary>
        /// <value>The <see cref="T:BrireLix.Spatial.LayerLoaders.WMSScaleData" /> is the associated scale data.</value>
        public WMSScaleData ScaleData
        {
            get { return _wmsScaleData; }
        }

        public override bool Equals(object obj)
        {
            WMSImageParameters other = obj as WMSImageParameters;
            if(other==null)
                return false;
            // Only the host is compared, so different paths or ports on the same host count as
            // equal. The format comparison is case-sensitive.
            bool sameHost = other.DownloadUri.Host.CompareTo(DownloadUri.Host) == 0;
            bool sameFormat = other.Format.CompareTo(_imageFormat) == 0;
            // The scale data must be the very same object, not an equal copy.
            bool sameScale = ReferenceEquals(other.ScaleData, _wmsScaleData);
            // Corners are compared with a tolerance of 0.01 passed to PracticallyEqual. The number
            // of tiles does not affect the result.
            bool sameUpper = other.CoveredBounds.Upper.PracticallyEqual(_coveredBounds.Upper, 0.01);
            bool sameLower = other.CoveredBounds.Lower.PracticallyEqual(_coveredBounds.Lower, 0.01);
            int countTilesOther = other.TileSet.Count;
            int countTilesSelf = _tileIndex.Count;
            return sameHost && sameFormat && sameScale && sameUpper && sameLower;
        }

        public override string ToString()
        {
            return "Bounds: " + _coveredBounds.AsText() + " Pieces: " + _tileIndex.Count;
        }

    }
}
