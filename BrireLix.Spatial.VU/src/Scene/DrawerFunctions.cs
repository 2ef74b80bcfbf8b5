/*
 * Helpers for drawing layers. They compute bounding boxes of geometries held in DataTable or
 * DataView rows, turn geometries into screen points through SceneSettings.RenderProps, pick the
 * image drawn for a geometry or grid cell, and work out where images go. Geometry collections are
 * handled by recursing into their members. The image lookups return an ImageWrapper with the
 * layer's scale range set on it, and GetImagePositions takes such an image and yields the screen
 * rectangles to draw it in.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using BrireLix.Spatial.ViewRenderer;
using BrireLix.Spatial.Extensions;
using BrireLix.Spatial.Hoops;
using BrireLix.Spatial.VU.Data;
using BrireLix.Spatial.VU.Legends;
using Point = System.Drawing.Point;

namespace BrireLix.Spatial.VU.Scene;

public class DrawerFunctions
{
    public DrawerFunctions()
    {
    }

    /// <summary>
    /// Returns an empty box for a table with no rows. Geometry columns are chosen from the first
    /// row only, so a column whose first value is not a Geometry is never read, even if later rows
    /// hold geometries there.
    /// </summary>
    public static BoundingBox GetBounds(DataTable dt)
    {
        if (dt.Rows.Count == 0)
        {
            var bb1 = new BoundingBox();
            bb1.Empty = true;
            return bb1;
        }

        List<int> columns = new List<int>();
        for (var i = 0; i < dt.Rows[0].ItemArray.GetLength(0); i++)
        {
            if (dt.Rows[0].ItemArray[i] is Geometry)
                columns.Add(i);
        }

        BoundingBox bb = new BoundingBox();
        bb.Empty = true;
        foreach (DataRow row in dt.Rows)
        {
            foreach (var col in columns)
            {
                // A row whose value in a geometry column is not a Geometry gives null here, and
                // is skipped.
                var geo = row.ItemArray[col] as Geometry;
                if (geo != null)
                    bb.UnionWithBox(geo.Bounds());
            }
        }
        return bb;
    }

    /// <summary>
    /// Lazily yields screen points in vertex order; unhandled geometry types yield nothing, and
    /// collections are flattened depth first.
    /// </summary>
    public static IEnumerable<PointF> GeometryScreenPoints(Geometry geo, SceneSettings sceneData)
    {
        if (geo is MultiPoint || geo is PointZ)
        {
            // Point coordinates are read as x from column 0 and y from column 1 of each row. This
            // branch does not end the iteration, so the type checks below still run for the same
            // geometry.
            var sg = (sGeometry2D)geo.BaseObject();
            var vN = sg.GetLength(0);
            for (var j = 0; j < vN; j++)
            {
                yield return sceneData.RenderProps.WorldCoordsToScreen(sg[j, 0], sg[j, 1]);
            }
        }
        var pl = geo as LineStringZ;
        if (pl != null)
        {
            var vN = pl.VertexCount;
            for (int i = 0; i < vN; i++)
            {
                yield return sceneData.RenderProps.WorldCoordsToScreen(pl[i]);
            }
            yield break;
        }

        var ppl = geo as LineString;
        if (ppl != null)
        {
            var vN = ppl.VertexCount;
            for (int i = 0; i < vN; i++)
            {
                yield return sceneData.RenderProps.WorldCoordsToScreen(ppl[i]);
            }
            yield break;
        }


        var pg = geo as PolygonZ;
        if (pg != null)
        {
            for (var r = 0; r < pg.RingCount; r++)
            {
                // One extra index closes each ring: with i % (vN - 1) the last index wraps to the
                // first vertex.
                var vN = pg.RingVertexCount(r) + 1;
                for (int i = 0; i < vN; i++)
                {
                    yield return sceneData.RenderProps.WorldCoordsToScreen(pg[r, i % (vN - 1)]);
                }
            }
            yield break;
        }

        var ppg = geo as Polygon;
        if (ppg != null)
        {
            for (var r = 0; r < ppg.RingCount; r++)
            {
                // As with PolygonZ, a ring of 4 vertices gives vN = 5 and the indices 0, 1, 2, 3,
                // 0.
                var vN = ppg.RingVertexCount(r) + 1;
                for (int i = 0; i < vN; i++)
                {
                    yield return sceneData.RenderProps.WorldCoordsToScreen(ppg[r, i % (vN - 1)]);
                }
            }
            yield break;
        }

        var bs = geo as BootstrapImageT;
        if (bs != null)
        {
            yield return sceneData.RenderProps.WorldCoordsToScreen(bs);
            yield break;
        }


        var gc = geo as GeometryCollection;
        if (gc != null)
        {
            foreach (var geo2 in gc.Objects)
            {
                foreach (var p in GeometryScreenPoints(geo2, sceneData))
                {
                    yield return p;
                }
            }
        }
    }

    /// <summary>
    /// Unlike the DataTable overload, every value of every row in the view is checked, so
    /// geometries are found in any column; only rows the view exposes count.
    /// </summary>
    public static BoundingBox GetBounds(DataView dv)
    {
        if (dv.Count == 0)
        {
            var bb1 = new BoundingBox();
            bb1.Empty = true;
            return bb1;
        }


        BoundingBox bb = new BoundingBox();
        bb.Empty = true;
        for (var i = 0; i < dv.Count; i++)
            foreach (var itm in dv[i].Row.ItemArray)
            {
                if (itm is Geometry geo)
                {
                    bb.UnionWithBox(geo.Bounds());
                }
            }

        return bb;
    }

    /// <summary>
    /// Picks the image for one grid cell: the layer's selected image when the grid is highlighted
    /// and one is set, else the ImageMap entry keyed by the cell value as a string, else
    /// DefaultImage. A null grid returns null.
    /// </summary>
    public static ImageWrapper GetGeometryImage(Layer layer, DataSourceComputedValue imageVal, GridZ gz, int ix, int iy, int iz)
    {
        ImageWrapper drawnImage = null;

        if (gz == null)
            return drawnImage;
        if (((Geometry)gz).Highlighted && layer.SelectedImage != null)
        {
            drawnImage = layer.SelectedImage;
        }
        else
        {
            if (imageVal.HasData)
            {
                var value = imageVal.GetValue(ix, iy, iz);
                if (value != null)
                {
                    if (layer.ImageMap.TryGetValue(value.ToString(), out var item))
                    {
                        if (item != null)
                        {
                            drawnImage = item.ImageWrapper;
                        }
                    }
                }
            }

            if (drawnImage == null)
            {
                drawnImage = layer.DefaultImage;
            }
        }
        // The chosen wrapper gets the layer's scale range on every call, so it follows the current
        // ImageScaleFrom and ImageScaleTo.
        drawnImage.ScaleFrom = layer.ImageScaleFrom;
        drawnImage.ScaleTo = layer.ImageScaleTo;
        return drawnImage;

    }

    /// <summary>
    /// Same choice as the grid overload, but the value comes from the DataRow in the geometry's
    /// Tag; without such a row a geometry that is not highlighted gets DefaultImage.
    /// </summary>
    public static ImageWrapper GetGeometryImage(Layer layer, DataSourceComputedValue imageVal, Geometry geo)
    {
        ImageWrapper drawnImage = null;

        if (geo == null)
            return drawnImage;
        if (geo.Highlighted && layer.SelectedImage != null)
        {
            drawnImage = layer.SelectedImage;
        }
        else
        {
            var dr = geo.Tag as DataRow;

            if (dr != null && imageVal.HasData)
            {
                // A null value becomes an empty-string key, so it still goes through the map
                // lookup before the fallback to DefaultImage.
                var value = imageVal.GetValue(dr) ?? string.Empty;
                if (value != null)
                {
                    if (layer.ImageMap.TryGetValue(value.ToString(), out var item))
                    {
                        if (item != null)
                        {
                            drawnImage = item.ImageWrapper;
                        }
                    }
                }
            }

            if (drawnImage == null)
            {
                drawnImage = layer.DefaultImage;
            }
        }
        drawnImage.ScaleFrom = layer.ImageScaleFrom;
        drawnImage.ScaleTo = layer.ImageScaleTo;
        return drawnImage;
    }

    /// <summary>
    /// Appends to pts one four-point array per line string: the screen points of its first segment,
    /// then those of its last segment. Collections and multi-line strings recurse, giving one entry
    /// per member line; other types and lines with fewer than two vertices add nothing.
    /// </summary>
    public static void GetStartEndImagePositions(Geometry geo, List<Point[]> pts, SceneSettings sceneData)
    {
        if (geo == null) return;
        // BaseObject is taken first so the switch tests the underlying geometry's type code.
        geo = geo.BaseObject();
        switch (geo.GeometryCode)
        {
            case GeometryTypeCode.LINESTRINGZ:
                var pl = geo as LineStringZ;
                var v = pl.VertexCount;
                // With 4 or more vertices the segments are distinct, as v = 5 gives vertices 0, 1,
                // 3, 4; with 2 the one segment repeats as 0, 1, 0, 1, and with 3 the middle vertex
                // is shared as 0, 1, 1, 2.
                if (v >= 4)
                    pts.Add(new Point[] { sceneData.RenderProps.WorldCoordsToScreen(pl[0]), sceneData.RenderProps.WorldCoordsToScreen(pl[1]), sceneData.RenderProps.WorldCoordsToScreen(pl[v - 2]), sceneData.RenderProps.WorldCoordsToScreen(pl[v - 1]) });
                else
                if (v == 2)
                    pts.Add(new Point[] { sceneData.RenderProps.WorldCoordsToScreen(pl[0]), sceneData.RenderProps.WorldCoordsToScreen(pl[v - 1]), sceneData.RenderProps.WorldCoordsToScreen(pl[0]), sceneData.RenderProps.WorldCoordsToScreen(pl[v - 1]) });
                else
                if (v == 3)
                    pts.Add(new Point[] { sceneData.RenderProps.WorldCoordsToScreen(pl[0]), sceneData.RenderProps.WorldCoordsToScreen(pl[1]), sceneData.RenderProps.WorldCoordsToScreen(pl[1]), sceneData.RenderProps.WorldCoordsToScreen(pl[2]) });
                return;
            case GeometryTypeCode.LINESTRING:
                var pp = geo as LineString;
                v = pp.VertexCount;
                if (v >= 4)
                    pts.Add(new Point[] { sceneData.RenderProps.WorldCoordsToScreen(pp[0]), sceneData.RenderProps.WorldCoordsToScreen(pp[1]), sceneData.RenderProps.WorldCoordsToScreen(pp[v - 2]), sceneData.RenderProps.WorldCoordsToScreen(pp[v - 1]) });
                else
                if (v == 2)
                    pts.Add(new Point[] { sceneData.RenderProps.WorldCoordsToScreen(pp[0]), sceneData.RenderProps.WorldCoordsToScreen(pp[v - 1]), sceneData.RenderProps.WorldCoordsToScreen(pp[0]), sceneData.RenderProps.WorldCoordsToScreen(pp[v - 1]) });
                else
                if (v == 3)
                    pts.Add(new Point[] { sceneData.RenderProps.WorldCoordsToScreen(pp[0]), sceneData.RenderProps.WorldCoordsToScreen(pp[1]), sceneData.RenderProps.WorldCoordsToScreen(pp[1]), sceneData.RenderProps.WorldCoordsToScreen(pp[2]) });

                return;
            case GeometryTypeCode.GEOMETRYCOLLECTION:
            case GeometryTypeCode.MULTILINESTRING:
            case GeometryTypeCode.MULTILINESTRINGZ:
                var gc = geo as GeometryCollection;
                foreach (var geo2 in gc.Objects)
                {
                    GetStartEndImagePositions(geo2, pts, sceneData);
                }
                return;

            default: return;
        }
    }

    /// <summary>
    /// Lazily yields the rectangles where drawnImage is drawn. Only point and multipoint geometries
    /// produce items, and collections recurse with the same image and scale.
    /// </summary>
    public static IEnumerable<ImageItem> GetImagePositions(Geometry geo, ImageWrapper drawnImage, Layer layer, RenderProperties rp, float imageScale = 1)
    {
        if (geo == null)
        {
            yield break;
        }
        geo = geo.BaseObject();
        switch (geo.GeometryCode)
        {
            case GeometryTypeCode.GEOMETRYCOLLECTION:

                var gc = geo as GeometryCollection;
                foreach (var geo2 in gc.Objects)
                {
                    foreach (var p in GetImagePositions(geo2, drawnImage, layer, rp, imageScale))
                    {
                        yield return p;
                    }
                }
                yield break;
        }
        // Layer offsets times UPIX give a screen offset added to every image position.
        var layerOffset = new PointF((float)(layer.OffsetX * rp.UPIX), (float)(layer.OffsetY * rp.UPIX));
        var maxIW = 64;
        var maxIH = 64;

        // Images are a 64 by 64 base size times imageScale, rounded.
        var w = (int)Math.Round(imageScale * maxIW);
        var h = (int)Math.Round(imageScale * maxIH);

        if (geo is MultiPoint || geo is PointZ)
        {
            var sg = (sGeometry2D)geo.BaseObject();
            var vN = sg.GetLength(0);
            for (var j = 0; j < vN; j++)
            {
                var pt = rp.WorldCoordsToScreen(sg[j, 0], sg[j, 1]);
                // Each image is anchored by its bottom centre at the point, as NormalisedPosition
                // (0.5, 1) records: with imageScale 1.5 and no offset, w = h = 96, and a point at
                // (200, 300) gives bounds (152, 204, 96, 96).
                pt.X += (int)(layerOffset.X - w / 2);
                pt.Y += (int)(layerOffset.Y - h);

                yield return new ImageItem() { Image = drawnImage, Bounds = new Rectangle((int)pt.X, (int)pt.Y, w, h), NormalisedPosition = new PointF(0.5f, 1), Font = layer.Font, ForeColor = layer.Color };
            }
        }

    }

}
