/*
 * Produces contour rows from a geometry that is a TinZ or a MultiPointZ; a MultiPointZ is
 * triangulated first. Contours yields lines for each level, and FilledContours yields a band from
 * each level to the next. Because both are iterators, they build the surface and throw the type
 * error only once enumeration starts.
 */
using System.Collections.Generic;
using Microsoft.SqlServer.Server;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Stored procedure(s) associated with contouring TIN surfaces
    /// </summary>
    public static partial class ContourProcedures
    {
        private static IEnumerable<object> Contours(UdtGeometry baseObject, IProgressMonitor progress, double height, int count, double levelInterval, double smoothingTolerance)
        {
            // A MultiPointZ is turned into a surface with BuildTinFromPoints, using the same
            // progress monitor; any other type ends with SpatialVUException.
            TinZ surface = baseObject.BaseObject() as TinZ;

            if (surface == null)
            {
                MultiPointZ points = baseObject.BaseObject() as MultiPointZ;
                if (points != null)
                {
                    surface = Geometry.BuildTinFromPoints(points, progress) as TinZ;
                }
                else
                    throw new SpatialVUException("Contours expects a TinZ or MultiPointZ as first parameter");
            }

            for (int i = 0; i < count; i++)
            {
                // Levels rise by levelInterval from height: height 100, interval 5 and count 3
                // give 100, 105, 110. A count of zero or less yields nothing.
                double level = height + i * levelInterval;
                Geometry geometry = surface.Contour(progress, level, false);
                // A tolerance of exactly 1 skips smoothing; any other value smooths the geometry
                // in place before it is returned.
                if (smoothingTolerance != 1)
                    geometry.SmoothInPlace(smoothingTolerance, 10);
                yield return new ContourItem() {Geometry = geometry, Level = level};
            }
        }

        private static IEnumerable<object> FilledContours(UdtGeometry baseObject, IProgressMonitor progress, double height, int count, double levelInterval)
        {
            TinZ surface = baseObject.BaseObject() as TinZ;

            if (surface == null)
            {
                MultiPointZ points = baseObject.BaseObject() as MultiPointZ;
                if (points != null)
                {
                    surface = Geometry.BuildTinFromPoints(points, progress) as TinZ;
                }
                else
                    throw new SpatialVUException("FilledContours expects a TinZ or MultiPointZ as first parameter");
            }

            for (int i = 0; i < count; i++)
            {
                double level = height + i * levelInterval;
                // Each band spans one interval, so consecutive bands such as 100–105 and 105–110
                // share their boundary level.
                double upperLevel = level + levelInterval;
                Geometry geometry = surface.Slice(progress, level, upperLevel, true);
                yield return new FilledContourItem()
                                 {
                                     Geometry = geometry,
                                     LevelFrom = level,
                                     LevelTo = upperLevel
                                 };
            }
        }
    }
}
