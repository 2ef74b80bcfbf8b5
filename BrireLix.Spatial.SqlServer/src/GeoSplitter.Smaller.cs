/*
 * Splits a geometry into pieces whose measure stays within one limit, the volume argument. The
 * measure is TIN volume, polygon area multiplied by the area argument, or line length multiplied
 * by len. SplitBucket decides how many equal parts a measure needs. TINs and polygons are then cut
 * repeatedly by a plane along direction, lines are cut by location, collections recurse, and other
 * types come back whole.
 */
namespace BrireLix.Spatial.SqlServer
{
    using System;
    using System.Collections.Generic;

    public class GeoSplitter
    {
        sealed class SplitBucket
        {
            public double Value;

            /// <summary>
            /// Yields equal slice sizes covering m, with the count rounded up. For m 10 and Value
            /// 4: floor 2, remainder 2, so three slices of 10/3. For m 8: two slices of 4.
            /// </summary>
            public IEnumerable<double> GetSlices(double m)
            {
                if (m <= Value)
                {
                    yield return m;
                    yield break;
                }

                var nRepeat = Math.Floor(m / Value);
                if (m % Value > 0)
                    nRepeat++;
                var nSlice = m / nRepeat;

                for (var i = 0; i < nRepeat; i++)
                    yield return nSlice;


            }

        }
        static IEnumerable<Geometry> Split(Geometry g, double len, double area, double volume, SPoint3D direction)
        {
            var ass = new SplitBucket();
            ass.Value = volume;


            if (g is TinZ)
            {
                var dVolume = g.Volume();
                if (dVolume <= ass.Value)
                {
                    yield return g;
                    yield break;
                }
                // Uses the same count rule as GetSlices.
                var nRepeat = Math.Floor(dVolume / ass.Value);
                if (dVolume % ass.Value > 0)
                    nRepeat++;
                var nSlice = dVolume / nRepeat;


                for (var i = 0; i < nRepeat; i++)
                {
                    // The last piece is whatever remains of g after the earlier clips.
                    if (i == nRepeat - 1)
                    {
                        yield return g;
                        continue;
                    }
                    var position = g.GetDotPositionAtVolume(direction, nSlice, 0.1);
                    // Clipping with the opposite normal and offset keeps the other side of the
                    // same plane as the new g for the next pass.
                    var spliced = g.ClipPlane(direction, position);
                    g = g.ClipPlane(direction * -1, -position);
                    yield return spliced;

                }
                yield break;
            }
            if (g is GeometryCollection)
            {
                // Nested collections flatten, since each item is split with the same limits.
                foreach (var item in g as GeometryCollection)
                    foreach (var g2 in Split(item, len, area, volume, direction))
                        yield return g2;
                yield break;
            }

            if (g is PolygonZ || g is Polygon)
            {
                // The area argument scales the measure before it is compared with the limit.
                var area1 = g.Area() * area;
                if (area1 <= ass.Value)
                {
                    yield return g;
                    yield break;
                }

                // The slices are counted up front so the loop can tell which one is last.
                var nLeft = new List<double>(ass.GetSlices(area1)).Count;
                foreach (var nSlice in ass.GetSlices(area1))
                {
                    // The last piece is the remainder left after the earlier clips.
                    if (--nLeft == 0)
                        break;

                    // Dividing by area turns the scaled slice back into plain area.
                    var position = g.GetDotPositionAtArea(direction, nSlice / area, 0.1);
                    var spliced = g.ClipPlane(direction, position);
                    g = g.ClipPlane(direction * -1, -position);
                    yield return spliced;

                }
                yield return g;
                yield break;
            }
            LineStringZ plinezg;
            if ((plinezg = g as LineStringZ) != null)
            {
                var len2 = g.Length() * len;
                if (len2 <= ass.Value)
                {
                    yield return g;
                    yield break;
                }

                var start = 0.0;
                var nLeft = new List<double>(ass.GetSlices(len2)).Count;
                foreach (var nSlice in ass.GetSlices(len2))
                {
                    if (--nLeft == 0)
                        break;
                    // start and nSlice are scaled lengths, so dividing by len gives locations
                    // along the line. For length 10, len 1 and limit 4, the pieces run from 0 to
                    // 3.33 and from 3.33 to 6.67.
                    yield return plinezg.SegmentAtLocation(start / len, (start / len) + (nSlice / len));
                    start += nSlice;
                }
                // The final piece runs from the last cut to the line's full length.
                yield return plinezg.SegmentAtLocation(start / len, plinezg.Length());

                yield break;
            }

            LineString plineg;
            if ((plineg = g as LineString) != null)
            {
                // Lines without Z are cut the same way.
                var len2 = g.Length() * len;
                if (len2 <= ass.Value)
                {
                    yield return g;
                    yield break;
                }

                var start = 0.0;
                var nLeft = new List<double>(ass.GetSlices(len2)).Count;
                foreach (var nSlice in ass.GetSlices(len2))
                {
                    if (--nLeft == 0)
                        break;
                    yield return plineg.SegmentAtLocation(start / len, (start / len) + (nSlice / len));
                    start += nSlice;
                }
                yield return plineg.SegmentAtLocation(start / len, plineg.Length());

                yield break;
            }


            // just default.
            yield return g;
            yield break;
        }


    }
}
