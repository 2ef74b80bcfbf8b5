/*
 * Splits a geometry into pieces sized around maxVolumeSize, then recurses into collections. The
 * measure used is volume for TinZ, area times areaScale for polygons, and length times scale for
 * line strings. GetDivisions plans the sizes of the pieces to cut off, and the caller always
 * yields the remaining geometry as the final piece, so that piece gets whatever is left of the
 * total. Solids and surfaces are cut by successive planes along normal, each cut taking one piece
 * off the shape, and lines are cut by distance along them. Any other shape is returned whole.
 */
using System;
using System.Collections.Generic;
using BrireLix.Algorithms;

namespace BrireLix.Spatial
{
    public partial class GeoSplitter
    {
        public static IEnumerable<Geometry> Split(Geometry geometry, double scale, double areaScale, double minVolumeSize, double maxVolumeSize, SPoint3D normal)
        {
            IEnumerable<double> GetDivisions(double volumeSize)
            {
                // Truncate works as a floor here for positive sizes, so numDivs counts the full
                // maxVolumeSize pieces that fit. For 25 with max 10 it is 2 with rem 5, and with
                // min 3 that yields 10 and 10, leaving 5 as the final piece.
                var numDivs = (int)Math.Truncate(volumeSize / maxVolumeSize);
                var rem = volumeSize - (numDivs * maxVolumeSize);
                if (rem >= minVolumeSize || rem <= IgnoreVolume)
                {
                    // A remainder at or below IgnoreVolume plans one fewer full piece, so the
                    // final leftover is a full piece plus that remainder instead of a sliver.
                    if (rem <= IgnoreVolume)
                        numDivs--;
                    for (int i = 0; i < numDivs; i++)
                    {
                        yield return maxVolumeSize; // Primary distribution
                    }
                }
                else
                {
                    // A remainder below min is spread over adjRatio+1 pieces together with
                    // adjRatio full ones. For example, 21 with max 10 and min 3 gives rem 1 and
                    // adjRatio 1, so only one 10 is cut and the remaining 11 becomes two 5.5s.
                    var adjRatio = Math.Ceiling((minVolumeSize - rem) / (maxVolumeSize - minVolumeSize));
                    double adjSize = (adjRatio * maxVolumeSize + rem) / (adjRatio + 1);
                    // If more full pieces are needed than exist, nothing is planned, and the
                    // caller yields the whole geometry as its single final piece.
                    if (adjRatio <= numDivs)
                    {
                        for (int i = 0; i < numDivs - adjRatio; i++)
                        {
                            yield return maxVolumeSize; // Primary distribution
                        }
                        for (int i = 0; i < adjRatio; i++)
                        {
                            yield return adjSize; // Primary distribution
                        }
                    }
                }
            }

            var tinZ = geometry as TinZ;
            if (tinZ != null)
            {
                // Tiny, don't cut
                var vol = geometry.Volume();
                if (vol <= maxVolumeSize)
                    yield return geometry;
                else
                {
                    foreach (var divVol in GetDivisions(vol))
                    {
                        // Each cut makes two ClipPlane calls on the current shape, one facing
                        // normal and one facing the opposite way with the negated offset. The
                        // first result is yielded and the second becomes the shape for the next
                        // cut, so every cut is measured from what is left.
                        var p = geometry.GetDotPositionAtVolume(normal, divVol, 0.1);
                        var retVal = geometry.ClipPlane(normal, p);
                        geometry = geometry.ClipPlane(normal*-1, -p);
                        yield return retVal;
                    }
                    yield return geometry;
                }
                yield break;
            }
            var gc = geometry as GeometryCollection;
            if (gc != null)
            {
                foreach (var g in gc)
                {
                    // Each member is split on its own, so pieces of different members are never
                    // merged.
                    foreach (var h in Split(g, scale, areaScale, minVolumeSize, maxVolumeSize, normal))
                        yield return h;
                }
                yield break;
            }
            // PolygonZ and Polygon share this branch, and both are measured by area.
            var poly = geometry as PolygonZ;
            var poly2 = geometry as Polygon;
            if (poly != null || poly2 != null)
            {
                // Tiny, don't cut
                var ar = geometry.Area()*areaScale;
                if (ar <= maxVolumeSize)
                    yield return geometry;
                else
                {
                    foreach (var divArea in GetDivisions(ar))
                    {
                        // Planned sizes are in scaled units, so they are divided by areaScale
                        // before locating the cut. With areaScale 2, for example, a planned 10
                        // asks for 5 units of actual area.
                        var p = geometry.GetDotPositionAtArea(normal, divArea/areaScale, 0.1);
                        var retVal = geometry.ClipPlane(normal, p);
                        geometry = geometry.ClipPlane(normal * -1, -p);
                        yield return retVal;
                    }
                    yield return geometry;
                }
                yield break;
            }

            var lsz = geometry as LineStringZ;
            if (lsz != null)
            {
                // Line sizes are in scaled units, and b is the running scaled distance that is
                // divided by scale to give locations along the line. With scale 2 and pieces of 10
                // and 10, the segments are 0–5 and 5–10, and then 10 to the end.
                var len = geometry.Length() * scale;
                if (len <= maxVolumeSize)
                    yield return geometry;
                else
                {
                    double b = 0;
                    foreach (var dirLen in GetDivisions(len))
                    {
                        yield return lsz.SegmentAtLocation(b / scale, (b / scale) + (dirLen / scale));
                        b += dirLen;
                    }
                    // Last chop based on ratio between existing chops and distance between start and end
                    yield return lsz.SegmentAtLocation(b / scale, lsz.Length());
                }
                yield break;
            }

            // LineStringZ is tested first, so this branch handles the remaining LineString
            // instances the same way.
            var ls = geometry as LineString;
            if (ls != null)
            {
                var len = geometry.Length() * scale;
                if (len <= maxVolumeSize)
                    yield return geometry;
                else
                {
                    double b = 0;
                    foreach (var dirLen in GetDivisions(len))
                    {
                        yield return ls.SegmentAtLocation(b / scale, (b / scale) + (dirLen / scale));
                        b += dirLen;
                    }
                    // Last chop based on ratio between existing chops and distance between start and end
                    yield return ls.SegmentAtLocation(b / scale, ls.Length());
                }
                yield break;
            }

            // No chopping possible for this shape
            yield return geometry;
            yield break;
        }
    }
}
