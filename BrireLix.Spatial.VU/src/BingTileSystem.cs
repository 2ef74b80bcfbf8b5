using System;
using System.Collections.Generic;
using System.Text;
using BrireLix.Spatial.ViewRenderer;

namespace BrireLix.Spatial.VU
{
	/// <summary>
	/// Static methods for the Bing tile system used in Bing maps. 
	/// See http://msdn.microsoft.com/en-us/library/bb259689.aspx
	/// </summary>
	public static class BingTileSystem
	{
        /// <summary>
        /// Earth radius
        /// </summary>
        public const double EarthRadius = 6378137;
        /// <summary>
        /// Minimum latitude
        /// </summary>
        public const double MinLatitude = -85.05112878;
        /// <summary>
        /// Maximum latitude
        /// </summary>
        public const double MaxLatitude = 85.05112878;
        /// <summary>
        /// Minimum longitude
	    /// </summary>
	    public const double MinLongitude = -180;
        /// <summary>
        /// Maximum longitude
	    /// </summary>
	    public const double MaxLongitude = 180;
        /// <summary>
        /// List of thresholds used for level of detail
        /// </summary>
        public static Dictionary<int, double> Scales = new Dictionary<int, double> {
	        {1 , 295829355.45},		// 1
	        {2 , 147914677.73},	// 2
	        {3 , 73957338.86},	// 3
	        {4 , 36978669.43},	// 4
	        {5 , 18489334.72},	// 5
	        {6 , 9244667.36},	// 6
	        {7 , 4622333.68},	// 7
	        {8 , 2311166.84},	// 8
	        {9 , 1155583.42},	// 9
	        {10, 577791.71},	// 10
	        {11, 288895.85},	// 11
	        {12, 144447.93},	// 12
	        {13, 72223.96},	// 13
	        {14, 36111.98},	// 14
	        {15, 18055.99},	// 15
	        {16, 9028.0},	// 16
	        {17, 4514.0},	// 17
	        {18, 2257.0},	// 18
	        {19, 1128.5},	// 19
	        {20, 564.25},	// 20
	        {21, 282.12},	// 21
	        {22, 141.06},	// 22
	        {23, 70.53},	// 23
	    };

	    /// <summary>
	    /// Clamps a between b and c; the lower bound b is applied first, so if b exceeds c the
	    /// result is c.
	    /// </summary>
	    static double bst(double a, double b, double c) => Math.Min(Math.Max(a, b), c);

		/// <summary>
		/// Determines the matrix width and height (in pixels) at a specified level
		/// of detail.
		/// </summary>
		/// <param name="levelOfDetail">Integer zoom level from 1 to 23</param>
		/// <returns>Matrix width and height in pixels</returns>
		public static uint MapSize (int levelOfDetail)
	    {
		    // Each level doubles the side of a 256-pixel base, so level 1 gives 512 and level 23
		    // gives 2147483648, which still fits a uint; levels of 24 or more overflow it.
		    return (uint)256 << levelOfDetail;
	    }

	    /// <summary>
		/// Determines the ground resolution (in meters per pixel) at a specified
		/// latitude and level of detail.
		/// </summary>
		/// <param name="latitude">Latitude (in degrees) at which to measure the
		/// ground resolution</param>
		/// <param name="levelOfDetail">Integer zoom level from 1 to 23</param>
		/// <returns>Ground resolution in meters per pixel</returns>
		public static double GroundResolution(double latitude, int levelOfDetail) 
	    {
            // Latitude is clamped to the projection limits before use, so values such as 90 are
            // measured at about 85.05 degrees.
            latitude = bst(latitude, MinLatitude, MaxLatitude);
            // MaxLongitude is 180 here, so this is the usual degrees to radians factor. The
            // equator circumference divided by the map width gives, at level 1 and latitude 0,
            // about 40075017 / 512 = 78271.5 metres per pixel.
            return Math.Cos(latitude * Math.PI / MaxLongitude) * 2 * Math.PI *
			    EarthRadius / MapSize(levelOfDetail);
	    }

	    /// <summary>
		/// Determines the map scale at a specified latitude, level of detail
		/// and screen resolution
		/// </summary>
		/// <param name="latitude">Latitude (in degrees) at which to measure the
		/// ground resolution</param>
		/// <param name="levelOfDetail">Integer zoom level from 1 to 23</param>
		/// <param name="screenDpi">Screen resolution DPI</param>
		/// <returns>Ratio of map dimension in meters to screen</returns>
		public static double MapScale(double latitude, int levelOfDetail, int screenDpi) 
	    {
		    // Converts metres per pixel into a scale ratio using 0.0254 metres per inch. At 96
		    // dpi, level 1 and the equator this is about 78271.5 * 96 / 0.0254, roughly 2.96e8.
		    return GroundResolution(latitude, levelOfDetail) * screenDpi / 0.0254;
	    }

	    /// <summary>
		/// Converts a point from latitude/longitude WGS-84 coordinates (in degrees)
		/// into pixel XY coordinates at a specified level of detail.
		/// </summary>
		/// <param name="latitude">Latitude of the point, in degrees</param>
		/// <param name="longitude">Longitude of the point, in degrees</param>
		/// <param name="levelOfDetail">Level of detail, from 1 (lowest detail)
		/// to 23 (highest detail)</param>
		/// <param name="pixelX">Output parameter receiving the X coordinate in pixels</param>
		/// <param name="pixelY">Output parameter receiving the Y coordinate in pixels</param>
		public static void LatLongToPixelXY(double latitude, double longitude, int levelOfDetail, out int pixelX, out int pixelY) 
	    {
            latitude = bst(latitude, MinLatitude, MaxLatitude);
            longitude = bst(longitude, MinLongitude, MaxLongitude);

            // Maps longitude -180..180 onto 0..1 across the map.
            double x = (longitude + MaxLongitude) / 360; 
		    double sinLatitude = Math.Sin(latitude * Math.PI / MaxLongitude);
		    // Spherical Mercator y in the range 0..1, with 0 at the north edge. The latitude clamp
		    // keeps the denominator away from zero at the poles.
		    double y = 0.5 - Math.Log((1 + sinLatitude) / (1 - sinLatitude)) / (4 * Math.PI);

		    uint mapSize = MapSize(levelOfDetail);
		    // Adding 0.5 before the int cast rounds to the nearest pixel. The clamp keeps
		    // longitude 180 on the last pixel rather than one past the edge.
		    pixelX = (int) bst(x * mapSize + 0.5, 0, mapSize - 1);
		    pixelY = (int) bst(y * mapSize + 0.5, 0, mapSize - 1);
	    }

	    /// <summary>
		/// Converts a pixel from pixel XY coordinates at a specified level of detail
		/// into latitude/longitude WGS-84 coordinates (in degrees).
		/// </summary>
		/// <param name="pixelX">X coordinate of the point, in pixels</param>
		/// <param name="pixelY">Y coordinate of the point, in pixels</param>
		/// <param name="levelOfDetail">Level of detail, from 1 (lowest detail) to
		/// 23 (highest detail)</param>
		/// <param name="latitude">Output parameter receiving the latitude in degrees.</param>
		/// <param name="longitude">Output parameter receiving the longitude in degrees.</param>
		public static void PixelXYToLatLong(int pixelX, int pixelY, int levelOfDetail,
			out double latitude, out double longitude) 
	    {
		    double mapSize = MapSize(levelOfDetail);
		    // Both pixels are clamped to the map, so an offset past the edge returns the edge
		    // latitude and longitude rather than extrapolating.
		    double x = (bst(pixelX, 0, mapSize - 1) / mapSize) - 0.5;
		    double y = 0.5 - (bst(pixelY, 0, mapSize - 1) / mapSize);

		    // Inverse Mercator. A y of 0, which is the map centre, gives latitude 0.
		    latitude = 90 - 360 * Math.Atan(Math.Exp(-y * 2 * Math.PI)) / Math.PI;
		    longitude = 360 * x;
	    }

	    /// <summary>
		/// Converts pixel XY coordinates into tile XY coordinates of the tile containing
		/// the specified pixel.
		/// </summary>
		/// <param name="pixelX">Pixel X coordinate</param>
		/// <param name="pixelY">Pixel Y coordinate</param>
		/// <param name="tileX">Output parameter receiving the tile X coordinate</param>
		/// <param name="tileY">Output parameter receiving the tile Y coordinate</param>
		public static void PixelXYToTileXY(int pixelX, int pixelY, out int tileX, out int tileY) 
	    {
		    // Integer division assumes non-negative pixels. A negative pixel truncates toward zero
		    // and lands in tile 0.
		    tileX = pixelX / 256;
		    tileY = pixelY / 256;
	    }

	    /// <summary>
		/// Converts a point from latitude/longitude WGS-84 coordinates (in degrees)
		/// into tile XY coordinates of the tile containing it at a specified level of detail.
		/// </summary>
		/// <param name="latitude">Latitude of the point, in degrees</param>
		/// <param name="longitude">Longitude of the point, in degrees</param>
		/// <param name="levelOfDetail">Level of detail, from 1 (lowest detail)
		/// to 23 (highest detail)</param>
		/// <param name="tileX">Output parameter receiving the tile X coordinate</param>
		/// <param name="tileY">Output parameter receiving the tile Y coordinate</param>
		public static void LatLongToTileXY(double latitude, double longitude, int levelOfDetail, out int tileX, out int tileY)
	    {
		    int pixelX, pixelY;
		    LatLongToPixelXY(latitude, longitude, levelOfDetail, out pixelX, out pixelY);
		    PixelXYToTileXY(pixelX, pixelY, out tileX, out tileY);
	    }

	    /// <summary>
		/// Converts tile XY coordinates into pixel XY coordinates of the upper-left pixel
		/// of the specified tile.
		/// </summary>
		/// <param name="tileX">Tile X coordinate</param>
		/// <param name="tileY">Tile Y coordinate</param>
		/// <param name="pixelX">Output parameter receiving the pixel X coordinate</param>
		/// <param name="pixelY">Output parameter receiving the pixel Y coordinate</param>
		public static void TileXYToPixelXY(int tileX, int tileY, out int pixelX, out int pixelY) 
	    {
		    pixelX = tileX * 256;
		    pixelY = tileY * 256;
	    }

	    /// <summary>
		/// Converts tile XY coordinates into a QuadKey at a specified level of detail.
		/// </summary>
		/// <param name="tileX">Tile X coordinate</param>
		/// <param name="tileY">Tile Y coordinate</param>
		/// <param name="levelOfDetail">Level of detail, from 1 (lowest detail)
		/// to 23 (highest detail)</param>
		/// <returns>A string containing the QuadKey</returns>
		public static string TileXYToQuadKey(int tileX, int tileY, int levelOfDetail) 
	    {
		    StringBuilder quadKey = new StringBuilder();
		    // One digit per level, with the most significant bit first. Tile (3,5) at level 3
		    // gives "213".
		    for (int i = levelOfDetail; i > 0; i--) 
		    {
			    char digit = '0';
			    int mask = 1 << (i - 1);
			    if ((tileX & mask) != 0) 
			    {
				    // The X bit adds 1 and the Y bit adds 2, so each digit is in the range 0..3.
				    digit++;
			    }
			    if ((tileY & mask) != 0) 
			    {
				    digit++;
				    digit++;
			    }
			    quadKey.Append(digit);
		    }
		    return quadKey.ToString();
	    }

	    /// <summary>
		/// Converts a QuadKey into tile XY coordinates.
		/// </summary>
		/// <param name="quadKey">QuadKey of the tile</param>
		/// <param name="tileX">Output parameter receiving the tile X coordinate</param>
		/// <param name="tileY">Output parameter receiving the tile Y coordinate</param>
		/// <param name="levelOfDetail">Output parameter receiving the level of detail</param>
		public static void QuadKeyToTileXY(string quadKey, out int tileX, out int tileY, out int levelOfDetail) 
	    {
		    tileX = tileY = 0;
		    // The key length is the level. An empty key gives level 0 and tile (0,0), and a null
		    // key throws.
		    levelOfDetail = quadKey.Length;
		    for (int i = levelOfDetail; i > 0; i--) 
		    {
			    int mask = 1 << (i - 1);
			    switch (quadKey[levelOfDetail - i]) 
			    {
				    case '0':
					    break;

				    case '1':
					    tileX |= mask;
					    break;

				    case '2':
					    tileY |= mask;
					    break;

				    case '3':
					    tileX |= mask;
					    tileY |= mask;
					    break;

				    default:
					    // Any character other than 0 to 3 rejects the whole key.
					    throw new ArgumentException("Invalid QuadKey digit sequence.");
			    }
		    }
	    }


	    /// <summary>
		/// Gets the top left lat and long and the width and height in degrees for a QuadKey
		/// </summary>
		/// <param name="qk">QuadKey to convert</param>
		/// <param name="lat">Output parameter recieving the latitude of the top left corner</param>
		/// <param name="lng">Output parameter recieving the longitude of the top left corner</param>
		/// <param name="widthDegrees">Output parameter recieving the width in degrees</param>
		/// <param name="heightDegrees">Output parameter recieving the height in degrees</param>
		public static void QuadKeyToTopLeftLatLong(string qk, out double lat, out double lng, out double widthDegrees, out double heightDegrees)
	    {
		    int z, px, py, tx, ty;

		    // get the zoom level and the tile x,y from the QK
		    QuadKeyToTileXY(qk, out tx, out ty, out z);

		    // convert the raw tile coords to a pixel XY albeit at the current oZoom level (and not 21):
		    TileXYToPixelXY(tx, ty, out px, out py);

		    // get the lat and lng for the top left of the cell
		    PixelXYToLatLong(px, py, z, out lat, out lng);

		    // get the lat and long the opposite width and height of this cell in pixels
		    double bottomRightLat, bottomRightLng;
		    // The corner one tile size further on can lie past the map edge. PixelXYToLatLong
		    // clamps it, so the last row or column reports a slightly smaller width and height.
		    PixelXYToLatLong((int)Math.Min((long)px + 256, int.MaxValue), (int)Math.Min((long)py + 256, int.MaxValue), z, out bottomRightLat, out bottomRightLng);

		    widthDegrees = bottomRightLng - lng;
		    heightDegrees = lat - bottomRightLat;
	    }

	    /// <summary>
		/// Gets the bounding box in degrees for a QuadKey
		/// </summary>
		/// <param name="qk">QuadKey to convert</param>
		/// <param name="north">Output parameter receiving the north of the bounding box in degrees.</param>
		/// <param name="south">Output parameter receiving the south of the bounding box in degrees.</param>
		/// <param name="east">Output parameter receiving the east of the bounding box in degrees.</param>
		/// <param name="west">Output parameter receiving the west of the bounding box in degrees.</param>
		public static void QuadKeyToLatLongBounds(string qk, out double north, out double west, out double south, out double east)
	    {
            // Uses the same steps as QuadKeyToTopLeftLatLong but returns the corners instead of
            // sizes, with north and west taken from the top-left and south and east from one tile
            // size further on.
            int z, px, py, tx, ty;

            // get the zoom level and the tile x,y from the QK
            QuadKeyToTileXY(qk, out tx, out ty, out z);

            // convert the raw tile coords to a pixel XY albeit at the current oZoom level (and not 21):
            TileXYToPixelXY(tx, ty, out px, out py);

            // get the lat and lng for the top left of the cell
            PixelXYToLatLong(px, py, z, out north, out west);

            // get the lat and long the opposite width and height of this cell in pixels
            PixelXYToLatLong((int)Math.Min((long)px + 256, int.MaxValue), (int)Math.Min((long)py + 256, int.MaxValue), z, out south, out east);
        }

        /// <summary>
        /// Returns the appropriate bing map level of detail index for the specified scale
        /// </summary>
        /// <param name="scale">Map scale value</param>
        /// <returns>Zoom level 1-23</returns>
        public static int GetLevelOfDetail(double scale)
        {
            // Scales fall as the level rises. The first level, searching down from 23, whose
            // threshold is above the requested scale is returned. Anything at or beyond level 2's
            // threshold gives 1, for example scale 2e8 gives 1 and scale 100 gives 23.
            for(int lod = 23; lod > 1; lod--)
            {
                // Every key from 2 to 23 must stay in Scales, or this indexer throws.
                if (Scales[lod] > scale)
                    return lod;
            }

            return 1;
        }
    }
}
