using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Text;

namespace BrireLix.Spatial.VU
{

    public partial class Tiler
    {

        private double xMin;
        private double xMax;
        private double yMin;
        private double yMax;
        private int tileWidth;
        private int tileHeight;
        private int xCaptureCount;
        private int yCaptureCount;
        private int xOverlapPixels;
        private int yOverlapPixels;
        private int srid;
        private bool transparent;
        private SpatialVUScene scene;
        private string imageType;

        private int numXTileSets;
        private int numYTileSets;
        private int numXTiles;
        private int numYTiles;
        private SPoint3D center;
        private double worldCaptureWidth;
        private double worldCaptureHeight;
        private SpatialVUScene viewScene;
        private bool initializing;

        private double scale = 100d;
        private double dpi = 96d;

        public Tiler()
        {
        }

        /// <summary>
        /// Set this value to scale the image resolution. The default is 100, changing this 
        /// value to 200 will result in an image at twice the resolution but generate 4 times as many 
        /// tiles. 
        /// </summary>
        public double Scale
        {
            get { return scale; }
            set
            {
                scale = value;
                ComputeFactors();
                // update the scene used for capturing images
                if (viewScene != null)
                {
                    viewScene.ViewScale = scale;
                }
            }
        }

        /// <summary>
        /// Sets the Dpi for the image tiling. This value affects all coordinate dimensions. The default value is 96.
        /// </summary>
        public double Dpi
        {
            get { return dpi; }
            set
            {
                dpi = value;
                ComputeFactors();
            }
        }

        /// <summary>
        /// Gets or sets the x minimum extent of the area to capture. This value has all the major tiler
        /// factors computed from it. (Tile Columns, Number of capture tiles, etc. If the <see cref="XMax"/>
        /// and <see cref="YMin"/> values are not set, computing this value will have no affects. 
        /// </summary>
        public double XMin
        {
            get { return xMin; }
            set
            {
                xMin = value;
                ComputeFactors();
            }
        }

        /// <summary>
        /// Gets or sets the x maximum extent of the area to capture. This value has all the major tiler
        /// factors computed from it. (Tile Columns, Number of capture tiles, etc. If the <see cref="XMin"/>
        /// and <see cref="YMax"/> values are not set, computing this value will have no affects. 
        /// </summary>
        public double XMax
        {
            get { return xMax; }
            set
            {
                xMax = value;
                ComputeFactors();
            }
        }

        /// <summary>
        /// Gets or sets the Y minimum extent of the area to capture. This value has all the major tiler
        /// factors computed from it. (Tile Columns, Number of capture tiles, etc. If the <see cref="YMax"/>
        /// and <see cref="XMin"/> values are not set, computing this value will have no affects. 
        /// </summary>
        public double YMin
        {
            get { return yMin; }
            set
            {
                yMin = value;
                ComputeFactors();
            }
        }

        /// <summary>
        /// Gets or sets the Y maximum extent of the area to capture. This value has all the major tiler
        /// factors computed from it. (Tile Columns, Number of capture tiles, etc. If the <see cref="YMin"/>
        /// and <see cref="XMax"/> values are not set, computing this value will have no affects. 
        /// </summary>
        public double YMax
        {
            get { return yMax; }
            set
            {
                yMax = value;
                ComputeFactors();
            }
        }

        /// <summary>
        /// XMin plus the whole tile columns, which can exceed XMax because the tile count is
        /// rounded up.
        /// </summary>
        public double ActualXMax => xMin + (WorldTileWidth * numXTiles);

        public double ActualYMax => yMin + (WorldTileHeight * numYTiles);

        /// <summary>
        /// Gets or sets the tile width. Making another change will compute new values. 
        /// </summary>
        public int TileWidth
        {
            get { return tileWidth; }
            set
            {
                tileWidth = value;
                ComputeFactors();
            }
        }

        /// <summary>
        /// Gets or sets the tile height. Making another change will compute new values. 
        /// </summary>
        public int TileHeight
        {
            get { return tileHeight; }
            set
            {
                tileHeight = value;
                ComputeFactors();
            }
        }

        /// <summary>
        /// Gets or sets the number of tiles captured producing an x output image size of <see cref="TileWidth"/> * <see cref="XCaptureCount"/>. 
        /// Setting this value will compute new values. 
        /// </summary>
        public int XCaptureCount
        {
            get { return xCaptureCount; }
            set
            {
                xCaptureCount = value;
                ComputeFactors();
            }
        }

        /// <summary>
        /// Gets or sets the number of tiles captured producing an y output image size of <see cref="TileHeight"/> * <see cref="YCaptureCount"/>. 
        /// Setting this value will compute new values. 
        /// </summary>
        public int YCaptureCount
        {
            get { return yCaptureCount; }
            set
            {
                yCaptureCount = value;
                ComputeFactors();
            }
        }

        /// <summary>
        /// Gets or sets the number of overlapping pixels
        /// in the X direction. 
        /// </summary>
        public int XOverlapPixels
        {
            get { return xOverlapPixels; }
            set
            {
                xOverlapPixels = value;
                ComputeFactors();
            }
        }

        /// <summary>
        /// Gets or sets the number of overlapping pixels
        /// in the Y direction. 
        /// </summary>
        public int YOverlapPixels
        {
            get { return yOverlapPixels; }
            set
            {
                yOverlapPixels = value;
                ComputeFactors();
            }
        }

        /// <summary>
        /// Gets or sets the SRID output in the tile metadata
        /// </summary>
        public int Srid
        {
            get { return srid; }
            set
            {
                srid = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether transparent background should be used. 
        /// </summary>
        public bool Transparent
        {
            get { return transparent; }
            set
            {
                transparent = value;
                if (viewScene != null && scene != null)
                {
                    if (transparent)
                    {
                        viewScene.BackColor = Color.Transparent;
                    }
                    else
                    {
                        viewScene.BackColor = scene.BackColor;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the scene. This also sets up the environment for image capture including a view scale and any other factors needed
        /// to ensure a high resolution image capture.
        /// </summary>
        public SpatialVUScene Scene
        {
            get { return scene; }
            set
            {
                scene = value;
                CreateViewScene();
                ComputeFactors();
            }
        }

        /// <summary>
        /// Gets or sets the type of the image (PNG, JPEG)
        /// </summary>
        public string ImageType
        {
            get { return imageType; }
            set { imageType = value; }
        }

        /// <summary>
        /// Gets the number X tile sets computed from the full extent of the 
        /// mapping area. The mapping area extents may be computed if these values are 
        /// set and the mapping extent area is set.
        /// </summary>
        public int NumXTileSets => numXTileSets;

        /// <summary>
        /// Gets the number Y tile sets computed from the full extent of the 
        /// mapping area. The mapping area extents may be computed if these values are 
        /// set and the mapping extent area is set.
        /// </summary>
        public int NumYTileSets => numYTileSets;

        /// <summary>
        /// Gets the number of X sets multipled by the number of Y sets. This number is used to 
        /// iterate all the images created to create the tile database.
        /// </summary>
        public int NumTileSets => numXTileSets * numYTileSets;

        /// <summary>
        /// Gets the number of X tile images created from the mapping extents x minimum and maximum, 
        /// the mapping extent area is set, and the tile width. This returns the number of individual
        /// tile images that will be or has been generated and not the number of calls to the 
        /// Image capture. The image capture will create sets of these images in groups that match
        /// the <see cref="XCaptureCount"/> value.
        /// </summary>
        public int NumXTiles => numXTiles;

        /// <summary>
        /// Gets the number of Y tile images created from the mapping extents y minimum and maximum, 
        /// the mapping extent area is set, and the tile height. This returns the number of individual
        /// tile images that will be or has been generated and not the number of calls to the 
        /// Image capture. The image capture will create sets of these images in groups that match
        /// the <see cref="YCaptureCount"/> value.
        /// </summary>
        public int NumYTiles => numYTiles;

        /// <summary>
        /// Gets the number of tiles to be captured.
        /// </summary>
        public int NumTiles => numXTiles * numYTiles;

        /// <summary>
        /// Gets the width in world coordinates of a captured image set in the X direction
        /// </summary>
        public double WorldCaptureWidth => worldCaptureWidth;

        /// <summary>
        /// Gets the width in world coordinates of a captured image set in the Y direction
        /// </summary>
        public double WorldCaptureHeight => worldCaptureHeight;

        /// <summary>
        /// Gets the tile width in world coordinate units
        /// </summary>
        public double WorldTileWidth => worldCaptureWidth / xCaptureCount;

        /// <summary>
        /// Gets the tile height in world coordinate units
        /// </summary>
        public double WorldTileHeight => worldCaptureHeight / yCaptureCount;

        /// <summary>
        /// Gets the width in world coordinates of a tile area in the X direction
        /// </summary>
        public double TileAreaWidth => worldCaptureWidth * numXTileSets;

        /// <summary>
        /// Gets the width in world coordinates of a tile area in the Y direction
        /// </summary>
        public double TileAreaHeight => worldCaptureHeight * numYTileSets;

        /// <summary>
        /// Computes the capture sizes, tile set counts, tile counts and capture center from the current settings.
        /// Nothing is computed inside an initialization block or while no <see cref="Scene"/> is set.
        /// </summary>
        public void ComputeFactors()
        {
            // Inside BeginInit/EndInit, property setters skip this work; EndInit runs it once at
            // the end.
            if (initializing)
                return;
            if (viewScene != null)
            {
                // A zero or negative capture count would divide by zero below, so the previous
                // factors are kept instead.
                if (yCaptureCount <= 0 || xCaptureCount <= 0)
                    return;
                viewScene.Width = tileWidth * xCaptureCount;
                viewScene.Height = tileHeight * yCaptureCount;

                // The capture size in world units comes from pixels: pixels / dpi gives inches, *
                // 2.54 / 100 gives metres, then * scale and the view's input factor. With
                // 256-pixel tiles, 4 per capture, 96 dpi and scale 100 this is 1024 / 96 * 0.0254
                // * 100 = about 27.09 units times ViewScaleInputFactor.
                worldCaptureWidth = (tileWidth * xCaptureCount) / dpi * 2.54 / 100d * scale * viewScene.ViewScaleInputFactor;
                worldCaptureHeight = (tileHeight * yCaptureCount) / dpi * 2.54 / 100d * scale * viewScene.ViewScaleInputFactor;

                // Ceiling rounds a partial set up to a whole one, so the captured area can reach
                // past XMax and YMax. ActualXMax and ActualYMax report that larger extent.
                numXTileSets = (int)Math.Ceiling((xMax - xMin) / worldCaptureWidth);
                numYTileSets = (int)Math.Ceiling((yMax - yMin) / worldCaptureHeight);

                numXTiles = (int)Math.Ceiling((xMax - xMin) / (worldCaptureWidth / xCaptureCount));
                numYTiles = (int)Math.Ceiling((yMax - yMin) / (worldCaptureHeight / yCaptureCount));

                // The center is always that of the first capture set at (xMin, yMin);
                // GenerateTiles reuses this same center for every set.
                center = new SPoint3D(xMin + (worldCaptureWidth / 2d), yMin + (worldCaptureHeight / 2d), 0);
            }
        }

        /// <summary>
        /// Builds a separate scene for capture on the given scene's engine (its layers), so rendering
        /// tiles leaves the user's view as it was. ComputeFactors sizes it to one capture set,
        /// TileWidth * XCaptureCount by TileHeight * YCaptureCount.
        /// </summary>
        private void CreateViewScene()
        {
            if (scene == null)
            {
                viewScene = null;
                return;
            }

            viewScene = new SpatialVUScene(true) { Engine = scene.Engine };
            viewScene.Engine.ProjectionWKT = scene.Engine.ProjectionWKT;
            viewScene.RenderProps.UPIX = scene.DPIX;
            viewScene.RenderProps.UPIY = scene.DPIY;
            if (transparent)
                viewScene.BackColor = Color.Transparent;
            else
                viewScene.BackColor = scene.BackColor;
            viewScene.ViewScale = scale;
            viewScene.ViewDepth = scene.ViewDepth;
            viewScene.ViewDistance = scene.ViewDistance;
            viewScene.LayerSettingsXML = scene.LayerSettingsXML;
            viewScene.EnableGrid = scene.EnableGrid;

            // The buffer and background loading are switched off so one render holds everything
            // before the image is taken.
            viewScene.DynamicLoadBufferFactor = 0;
            viewScene.UseBackgroundLayerLoading = false;
            viewScene.ShowAxes = false;
        }

        /// <summary>
        /// Generates all the tile sets (images) necessary to render a 
        /// projection with a PNG background. This has to be executed in a drawing loop. 
        /// Use the calculated values as set in the parameters to create the enumeration. You can create one 
        /// from a layer like some of the other tiler methods.
        /// </summary>
        /// <returns>The individual images as a <see cref="TileItem"/> to be stored in a database or in some other 
        /// way somewhere like a PNG file.</returns>
        public IEnumerable<TileItem> GenerateTiles()
        {
            // Goes through the capture sets row by row; each set is rendered once and then cut
            // into up to XCaptureCount * YCaptureCount tiles.
            for (int iy = 0; iy < numYTileSets; iy++)
            {
                for (int ix = 0; ix < numXTileSets; ix++)
                {
                    // capture a series of tiles at a time
                    // Note: center is the calculated center from the ComputeFactors() method call.   
                    viewScene.Center = center;

                    using (viewScene.Engine.BeginScope(SpatialEngineScope.ImageCapture))
                    {
                        viewScene.Engine.Renderer.RenderScene(viewScene);
                        viewScene.RefreshScene();
                    }
                    // get the image from the scene and divide it up into individually queried tiles. 
                    using (Image image = viewScene.CaptureImage())
                    {
                        foreach (TileItem ti in GenerateTileSet(ix, iy))
                        {
                            // QueryPos is the tile's column and row inside the set, so multiplying
                            // by the tile size gives its pixel rectangle in the captured image.
                            RectangleF rect = new RectangleF(ti.QueryPosX * tileWidth, ti.QueryPosY * tileHeight, tileWidth, tileHeight);
                            // The cropped image is disposed when the iteration moves on, so
                            // consumers must save or copy ti.Image before asking for the next
                            // item.
                            using (Image image2 = CropImage(image, rect))
                            {
                                ti.TileCount = numXTiles * numYTiles;
                                // TileIndex counts backwards: the first tile (TileNumber 1) gets
                                // NumTiles and the last one gets 1.
                                ti.TileIndex = (ti.TileCount - ti.TileNumber) + 1;
                                ti.Width = tileWidth;
                                ti.Height = tileHeight;
                                // X extents count back from the right edge of the set. With a
                                // capture width of 100, 4 tiles per set, ix 0 and QueryPosX 0,
                                // XMax = xMin + 100 - 25 = xMin + 75.
                                ti.XMax = xMin + (((ix + 1) * worldCaptureWidth) - ((ti.QueryPosX + 1) * (worldCaptureWidth / xCaptureCount)));
                                ti.XMin = ti.XMax - (worldCaptureWidth / xCaptureCount);
                                ti.YMax = yMin + (((iy + 1) * worldCaptureHeight) - ((ti.QueryPosY + 1) * (worldCaptureHeight / yCaptureCount)));
                                ti.YMin = ti.YMax - (worldCaptureHeight / yCaptureCount);
                                ti.Srid = srid;
                                ti.XImageOverlap = xOverlapPixels;
                                ti.YImageOverlap = yOverlapPixels;
                                // This overwrites the per-tile center from GenerateTileSet with
                                // the center of the whole capture set.
                                ti.CenterX = xMin + (ix * worldCaptureWidth) + (worldCaptureWidth / 2d);
                                ti.CenterY = yMin + (iy * worldCaptureHeight) + (worldCaptureHeight / 2d);
                                ti.CenterZ = 0;
                                ti.Image = image2;

                                yield return ti;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns a tile column into the index of its capture set; with a capture count of 4, tiles
        /// 0-3 give 0 and tile 5 gives 1.
        /// </summary>
        public int GetTileSetX(int ix)
        {
            return ix / xCaptureCount;
        }

        public int GetTileSetY(int iy)
        {
            return iy / yCaptureCount;
        }

        /// <summary>
        /// Generates a tile set
        /// </summary>
        /// <param name="ix">x tile set number. This number is the tile number divided by the x capture count</param>
        /// <param name="iy">y tile set number. This number is the tile number divided by the y capture count</param>
        /// <returns>The tile items of the tile set.</returns>
        public IEnumerable<TileItem> GenerateTileSet(int ix, int iy)
        {
            // Min clips the last set at NumXTiles and NumYTiles, so edge sets can yield fewer
            // tiles than the capture count.
            for (int w = ix * xCaptureCount; w < Math.Min((ix + 1) * xCaptureCount, numXTiles); w++)
            {
                for (int h = iy * yCaptureCount; h < Math.Min((iy + 1) * yCaptureCount, numYTiles); h++)
                {
                    // NOTE: sometimes these numbers fall off the edge of the image slightly, so we 
                    // must make sure that the capture images contain the overlapping edges
                    // needed for this fit to be complete.

                    TileItem ti = new TileItem();
                    ti.XMax = xMin + (((ix + 1) * worldCaptureWidth) - ((w + 1) * (worldCaptureWidth / xCaptureCount)));
                    ti.XMin = ti.XMax - (worldCaptureWidth / xCaptureCount);
                    ti.YMax = yMin + (((iy + 1) * worldCaptureHeight) - ((h + 1) * (worldCaptureHeight / yCaptureCount)));
                    ti.YMin = ti.YMax - (worldCaptureHeight / yCaptureCount);
                    // One-based, row-major number over all tiles: column w plus row h times the
                    // tile columns, plus one.
                    ti.TileNumber = (w + h * numXTiles) + 1;
                    ti.Srid = srid;

                    // coordinates of the 3d point in the system
                    ti.CenterX = (ti.XMax - ti.XMin) / 2 + ti.XMin;
                    ti.CenterY = (ti.YMax - ti.YMin) / 2 + ti.YMin;
                    ti.CenterZ = 0;

                    // amount of overlapping image values
                    ti.XImageOverlap = xOverlapPixels;
                    ti.YImageOverlap = yOverlapPixels;

                    // size of image, taking into account overlap
                    ti.Width = (ti.Width - xOverlapPixels) * xCaptureCount + xOverlapPixels;
                    ti.Height = (ti.Height - yOverlapPixels) * yCaptureCount + yOverlapPixels;
                    // Position of the tile inside its set, from 0 to capture count minus 1.
                    ti.QueryPosX = w - (ix * xCaptureCount);
                    ti.QueryPosY = h - (iy * yCaptureCount);

                    yield return ti;
                }
            }
        }

        /// <summary>
        /// Converts the extent to tile indexes at the given zoom level. The tile range is then
        /// widened until each axis is a multiple of the capture count, or the capture count is
        /// shrunk when the range is smaller. Without a scene, every output is zero.
        /// </summary>
        public void GetBingBounds(int level, out SPoint2D northWest, out SPoint2D southEast, out int startX, out int startY, out int endX, out int endY, out int xcapture, out int ycapture)
        {
            if (scene != null)
            {
                CoordinateTransformation transform = new CoordinateTransformation(scene.Engine.ProjectionWKT, CoordinateTransformation.LatLongWKT);

                // bing uses lat / long extents instead of north, east / projection cartesian
                // coordinate extents
                SPoint2D earthnw = transform.Transform2D(new SPoint2D(xMin, yMax));
                SPoint2D earthse = transform.Transform2D(new SPoint2D(xMax, yMin));
                BingTileSystem.LatLongToTileXY(earthnw.Y, earthnw.X, level, out startX, out startY);
                BingTileSystem.LatLongToTileXY(earthse.Y, earthse.X, level, out endX, out endY);


                // we need a set of tiles each have to be evenly divisible by the capture count.
                // this means the tile count of x must be an event multiple of the x capture count
                xcapture = xCaptureCount;
                // A range narrower than one capture set becomes a single set, with the capture
                // count cut down to the range.
                if (xcapture > endX - startX + 1)
                    xcapture = endX - startX + 1;
                else
                {
                    while ((endX - startX + 1) % xcapture != 0)
                    {
                        // Even ranges grow toward the west or north while there is room; otherwise
                        // the end moves east or south. For example, 5 tiles with capture 4 end up
                        // as 8 tiles.
                        if (((endX - startX + 1) % 2 == 0) && startX > 0)
                            startX--;
                        else
                            endX++;
                    }
                }

                // same as above for the y
                ycapture = yCaptureCount;
                if (ycapture > endY - startY + 1)
                    ycapture = endY - startY + 1;
                else
                {
                    while ((endY - startY + 1) % ycapture != 0)
                    {
                        if (((endY - startY + 1) % 2 == 0) && startY > 0)
                            startY--;
                        else
                            endY++;
                    }
                }

                // convert back to get the final lat / longs
                BingTileSystem.PixelXYToLatLong(startX * 256, startY * 256, level, out double minLatitude, out double minLongitude);
                northWest = new SPoint2D(minLongitude, minLatitude);
                BingTileSystem.PixelXYToLatLong((endX + 1) * 256, (endY + 1) * 256, level, out double maxLatitude, out double maxLongitude);
                southEast = new SPoint2D(maxLongitude, maxLatitude);
                return;
            }
            northWest = new SPoint2D();
            southEast = new SPoint2D();
            startX = startY = endY = endX = xcapture = ycapture = 0;
        }

        /// <summary>
        /// Generates tile items for use in making the Microsoft Bing tile databases
        /// </summary>
        /// <param name="zoomLevel">Bing zoom level</param>
        /// <returns>The tile items.</returns>
        public IEnumerable<TileItem> GenerateBingTiles(int zoomLevel)
        {
            // Without a scene this yields nothing.
            if (scene != null)
            {
                GetBingBounds(zoomLevel, out var northWest, out var southEast, out var startX, out var startY, out var endX, out var endY, out var xcapture, out var ycapture);
                foreach (TileItem tile in GenerateBingTiles(scene.SceneSettings, zoomLevel, startX, endX, xcapture, startY, endY, ycapture))
                    yield return tile;
            }
        }

        /// <summary>
        /// Generates tile items for use in making the Microsoft Bing tile databases
        /// </summary>
        /// <param name="zoomLevel">Bing zoom level</param>
        /// <returns>The tile items.</returns>
        public static IEnumerable<TileItem> GenerateBingTiles(Scene.SceneSettings scene, int zoomLevel, int startX, int endX, int xcapture, int startY, int endY, int ycapture)
        {
            // remember when working with Bing coordinates that x are -180 / 180 longitudes
            //       and y is north / south latitudes
            using (var vscene = new SpatialVUScene(true) { Engine = scene.Engine })
            {
                vscene.ShowAxes = false;
                vscene.EnableGrid = false;

                // this can be turned off to force background layer tile settings
                vscene.DynamicLoadBufferFactor = 0;
                vscene.UseBackgroundLayerLoading = true;  // this makes these things run at double the speed
                vscene.LayerSettingsXML = scene.LayerSettingsXML;

                // the image capture has to transparent in order to extract the 
                // overlapping sides of the images.
                vscene.Transparent = true;

                // image quality setting
                vscene.ImageQuality = ImageCaptureQuality.High;

                // We lock down the view scale for this so that the result is the highest possible density of
                // image output possible.
                vscene.ViewScale = 200d;

                vscene.Center = scene.RenderProps.View.Center;

                // loop through all the tilings
                for (int y = startY; y <= endY; y += ycapture)
                {
                    for (int x = startX; x <= endX; x += xcapture)
                    {
                        double minLatitude, maxLatitude;
                        double minLongitude, maxLongitude;

                        // Pixel rows run from north to south, so the top row gives the larger latitude.
                        BingTileSystem.PixelXYToLatLong(x * 256, y * 256, zoomLevel, out maxLatitude, out minLongitude);
                        BingTileSystem.PixelXYToLatLong((x + xcapture) * 256, (y + ycapture) * 256, zoomLevel, out minLatitude, out maxLongitude);

                        // Blocks that reach past the Web Mercator latitude limit or the ±180
                        // longitude range, or that have no area, are skipped and yield no item.
                        if (minLatitude < -85.05112878 || maxLatitude > 85.05112878)
                            continue;
                        if (minLongitude < -180.0 || maxLongitude > 180.0)
                            continue;
                        if (minLatitude >= maxLatitude || minLongitude >= maxLongitude)
                            continue;

                        vscene.Hidden = true;
                        var t = new CoordinateTransformation(CoordinateTransformation.LatLongWKT, vscene.Engine.ProjectionWKT);
                        {
                            // transform the corners ... 
                            var p1 = t.Transform3D(new SPoint3D(minLongitude, maxLatitude, 0));  // upper left
                            var p2 = t.Transform3D(new SPoint3D(minLongitude, minLatitude, 0));  // lower left
                            var p3 = t.Transform3D(new SPoint3D(maxLongitude, minLatitude, 0));  // lower right

                            vscene.CameraMode = CameraMode.TwoD;
                            vscene.Center = new SPoint3D((p1.X + p3.X) / 2, (p2.Y + p1.Y) / 2, 0);
                            vscene.ViewWidth = (p3.X - p1.X);
                            vscene.ViewHeight = (p1.Y - p2.Y);
                        }

                        // render screen
                        using (vscene.Engine.BeginScope(SpatialEngineScope.CameraManipulation))
                        {
                            vscene.RefreshScene();
                        }

                        // some times it xcaptures all the pieces it needs, and then
                        // we need to repeat it some times until it is.
                        bool repeat = true;
                        int tries = 0;
                        while (repeat)
                        {
                            // Any scope still open is disposed first so that each try starts new
                            // scopes.
                            var engineScope = vscene.Engine.CurrentScope;
                            if (engineScope != null)
                                engineScope.Dispose();

                            using (vscene.Engine.BeginScope(SpatialEngineScope.CameraManipulation))
                            {
                                vscene.RefreshScene();
                            }

                            //render scene
                            using (vscene.Engine.BeginScope(SpatialEngineScope.ImageCapture))
                            {
                                vscene.Engine.Renderer.RenderScene(vscene);
                            }

                            // capture from 0 to 1
                            using (var screen = vscene.CaptureImage())  // this call takes a long time.
                            {
                                RectangleF r = new RectangleF(0, 0, screen.Width, screen.Height);

                                using (var image2 = CropImage(screen, r))
                                {
                                    repeat = LayerTileLoadDetectorProcessor.DetectReloaded(screen);
                                }
                                tries++;
                                repeat = (repeat && (tries < 3));
                            }
                        }

                        // emit the tile metadata
                        yield return new TileItem()
                        {
                            CenterX = vscene.Center.X,
                            CenterY = vscene.Center.Y,
                            CenterZ = vscene.Center.Z,
                            XMax = maxLongitude, // extents are earth based
                            XMin = minLongitude,
                            YMax = maxLatitude,
                            YMin = minLatitude,
                            XImageOverlap = 0,
                            YImageOverlap = 0,
                            TileCount = 0,
                            TileIndex = 0,
                            TileNumber = 0,
                            Height = 0,
                            Width = 0,
                            QueryPosZ = 0, // this is not implemented yet
                            QueryPosY = (y - startY) / ycapture,
                            QueryPosX = (x - startX) / xcapture,
                            Srid = 0

                        };
                    }
                }
            }
        }

        /// <summary>
        /// Builds a quadkey one digit per level, from the most significant bit down. Each digit is
        /// the x bit plus twice the y bit. For example, ix 3, iy 5 at depth 3 gives "213".
        /// </summary>
        public static string QuadKey(int ix, int iy, int depth)
        {
            StringBuilder quad = new StringBuilder();
            int mask;
            char digit;

            for (int i = depth; i > 0; i--)
            {
                digit = '0';
                mask = 1 << (i - 1);
                if ((ix & mask) != 0)
                {
                    digit++;
                }

                if ((iy & mask) != 0)
                {
                    digit++;
                    digit++;
                }

                quad.Append(digit);
            }
            return quad.ToString();
        }

        /// <summary>
        /// Inverse of QuadKey: depth is the key length, and any character other than 0-3 throws. An
        /// empty key gives 0, 0 at depth 0.
        /// </summary>
        public static void DecodeQuadKey(string key, out int ix, out int iy, out int depth)
        {
            int mask, i;

            ix = iy = 0;
            depth = key.Length;

            for (i = depth; i > 0; i--)
            {
                mask = 1 << (i - 1);
                switch (key[depth - i])
                {
                    case '0':
                        break;

                    case '1':
                        ix |= mask;
                        break;

                    case '2':
                        iy |= mask;
                        break;

                    case '3':
                        ix |= mask;
                        iy |= mask;
                        break;

                    default:
                        throw new ArgumentException(@"There is an invalid character in the quad key string.");
                }
            }
        }

        #region Start / end Initialization block methods

        /// <summary>
        /// Called at the start of an initialization block. Suppresses the notification
        /// of a calculation needed for data.
        /// </summary>
        public void BeginInit()
        {
            initializing = true;
        }

        /// <summary>
        /// Called at the end of the initialization block
        /// </summary>
        public void EndInit()
        {
            // The recompute runs only when a block was actually open.
            if (initializing)
            {
                initializing = false;
                ComputeFactors();
            }
        }

        #endregion

    }
}
