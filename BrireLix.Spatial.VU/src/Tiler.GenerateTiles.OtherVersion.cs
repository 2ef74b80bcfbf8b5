/*
 * Renders a scene into images and crops them into tile items, returned lazily as the caller
 * enumerates. In the Bing scheme the view is moved to the centre of each block of quadkey tiles at
 * a fixed zoom, one block image is rendered, and it is split into 256-pixel tiles. In the grid
 * scheme the shared scene's centre is shifted by one capture width or height per tile set, and
 * each capture is cut into tiles with a pixel overlap. Each rendered image is disposed only once
 * enumeration moves past its tiles.
 */
using System.Collections;
using System.Collections.Generic;
using BrireLix.Spatial.ViewRenderer;

namespace BrireLix.Spatial.VU
{
    public partial class Tiler
    {
        public static IEnumerable<TileItem> GenerateBingTiles(ISceneSettings sceneSettings, int zoomLevel, int minTileX, int minTileY, int tileWidthXLevels, int tileHeightYLevels, int maxTileY, int maxTileX)
        {
            string proj4 = new CoordinateTransformation(CoordinateTransformation.LatLongWKT).ProjectionWKT;

            sceneSettings.Engine.ProjectionWKT = proj4;
            sceneSettings.RenderProps.View.ScaleInputFactor = sceneSettings.Engine.ViewInputScaleFactor;

            // Zoom level indexes the scale table directly, so it must lie within its bounds.
            sceneSettings.RenderProps.ViewScale = BingTileSystem.Scales[zoomLevel];

            CoordinateTransformation latLongToProj4 = new CoordinateTransformation(CoordinateTransformation.LatLongWKT, proj4);

            // Both loops step by block size and include the max tile, so a block can start on the
            // max tile and extend past it.
            for (int tileX = minTileX; tileX <= maxTileX; tileX = tileX + tileWidthXLevels)
            {
                for (int tileY = minTileY; tileY <= maxTileY; tileY = tileY + tileHeightYLevels)
                {
                    // Pixel centre of the block: tileX 10 with width 2 gives 2560 + 256 = 2816,
                    // the middle of pixels 2560 to 3072.
                    BingTileSystem.PixelXYToLatLong(tileX * 256 + 128 * tileWidthXLevels, tileY * 256 + 128 * tileHeightYLevels, zoomLevel, out double latitude, out double longitude);
                    SPoint2D viewCenter = latLongToProj4.Transform2D(new SPoint2D(longitude, latitude));

                    sceneSettings.RenderProps.View.Center = viewCenter.Project3D();

                    // One pixel beyond the block size is rendered so every crop below can reach
                    // one pixel past its own edge.
                    using (Image2D leftImage = Scene.Functions.Get2DTile(BingTileSystem.ToQuadKey(15, BingTileSystem.TileXYToQuadKey(tileX, tileY, zoomLevel)), 256 * tileWidthXLevels + 1, 256 * tileHeightYLevels + 1, 96, 96, 0, sceneSettings, RendererType.Hoops))
                    {
                        if (tileWidthXLevels > 1 || tileHeightYLevels > 1)
                        {
                            for (int i = 0; i < tileWidthXLevels; i++)
                            {
                                for (int j = 0; j < tileHeightYLevels; j++)
                                {
                                    int newX = tileX + i;
                                    int newY = tileY + j;

                                    // Each sub-tile spans 257 pixels, sharing its last column and
                                    // row with its neighbour; i = 1 crops 256 to 513.
                                    Geometry image = leftImage.CropImage(i * 256, j * 256, (i + 1) * 256 + 1, (j + 1) * 256 + 1);

                                    TileItem subTileItem = new TileItem(null, newX, newY, image);
                                    subTileItem.SetZoomLevel(zoomLevel);
                                    subTileItem.SetQuadKey(BingTileSystem.TileXYToQuadKey(newX, newY, zoomLevel));
                                    yield return subTileItem;
                                }
                            }
                        }
                        else
                        {
                            TileItem tileItem = new TileItem(null, tileX, tileY, leftImage.CropImage(0, 0, 256 + 1, 256 + 1));
                            tileItem.SetZoomLevel(zoomLevel);
                            tileItem.SetQuadKey(BingTileSystem.TileXYToQuadKey(tileX, tileY, zoomLevel));
                            yield return tileItem;
                        }
                    }
                }
            }
        }

        public IEnumerable<TileItem> GenerateBingTileSet(int zoomLevel)
        {
            // Without a scene the sequence is simply empty.
            if (viewScene == null) yield break;

            GetBingBounds(zoomLevel, out SPoint2D originalViewCenter, out SPoint2D originalViewCenterProj, out int minTileX, out int tileHeightYLevels, out int minTileY, out int maxTileY, out int tileWidthXLevels, out int maxTileX);
            foreach (TileItem tileItem in GenerateBingTiles(viewScene.SceneSettings, zoomLevel, minTileX, minTileY, tileWidthXLevels, tileHeightYLevels, maxTileY, maxTileX))
            {
                yield return tileItem;
            }
        }

        public IEnumerable<TileItem> GenerateTiles()
        {
            for (int xTileSet = 0; xTileSet < numXTileSets; xTileSet++)
            {
                for (int yTileSet = 0; yTileSet < numYTileSets; yTileSet++)
                {
                    foreach (TileItem tileItem in GenerateTileSet(xTileSet, yTileSet))
                    {
                        yield return tileItem;
                    }
                }
            }
        }

        public IEnumerable<TileItem> GenerateTileSet(int xTileSet, int yTileSet)
        {
            // This mutates the shared scene, so the centre stays at the last set's position after
            // enumeration.
            viewScene.Center = new SPoint3D(center.X + xTileSet * worldCaptureWidth, center.Y + yTileSet * worldCaptureHeight, 0);

            using (Image2D leftImage = viewScene.Get2DTile(imageType, tileWidth * xCaptureCount + xOverlapPixels, tileHeight * yCaptureCount + yOverlapPixels, (float)dpi, (float)dpi, srid) as Image2D)
            {
                var imageHeight = leftImage.ImageHeight;
                for (int tileCropX = 0; tileCropX < xCaptureCount; tileCropX++)
                {
                    for (int tileCropY = 0; tileCropY < yCaptureCount; tileCropY++)
                    {
                        int newX = xTileSet * xCaptureCount + tileCropX;
                        int newY = yTileSet * yCaptureCount + tileCropY;
                        // Cells of the last set beyond the tile counts are skipped, so partial
                        // edge sets yield fewer tiles.
                        if (newX < numXTiles && newY < numYTiles)
                        {
                            // Rows are counted from the bottom of the image: with tile height 256,
                            // overlap 1 and two rows the image is 513 high, so row 0 crops 256 to
                            // 513 and row 1 crops 0 to 257.
                            Geometry image = leftImage.CropImage(tileCropX * tileWidth, imageHeight - (tileCropY + 1) * tileHeight - yOverlapPixels, (tileCropX + 1) * tileWidth + xOverlapPixels, imageHeight - tileCropY * tileHeight);
                            TileItem tileItem = new TileItem(this, newX, newY, image);
                            yield return tileItem;
                        }
                    }
                }
            }
        }
    }
}
