using System.Collections.Generic;
using System.Data.SqlTypes;
#if !DOTNETCORE
using Microsoft.SqlServer.Server;
#endif

namespace BrireLix.Spatial.SqlServer
{
    public static partial class ContourProcedures
    {
#if !DOTNETCORE
        [SqlFunction(FillRowMethodName = "ContourItem", TableDefinition = "ContourGeometry GeometryZM, Level float",
            Name = "Contours", DataAccess = DataAccessKind.None, IsDeterministic=true, IsPrecise=true)]
        public static IEnumerable<object> Contours(SqlGeography shape, bool bucket, double minZ, double deltaZ, double smoothFactor, int intervalCount)
        {
            var geometry = shape.BaseObject() as TinZ;
            if (geometry == null)
            {
                var pointGeometry = shape.BaseObject() as MultiPointZ;
                if (pointGeometry != null)
                {
                    geometry = Geometry.BuildTinFromPoints(pointGeometry, bucket) as TinZ;
                }
                else
                {
                    throw new SpatialVUException("Contours expects a TinZ or MultiPointZ as first parameter");

                }
            }

            for (int ncontour = 0; ncontour < intervalCount; ncontour++)
            {
                double level = minZ + ncontour * deltaZ;
                var contour = geometry.Contour(bucket, level, false);
                if (smoothFactor != 1d)
                {
                    contour.SmoothInPlace(smoothFactor, 10);
                }
                yield return new ContourItem
                {
                    Geometry = contour,
                    Level = level
                };
            }
        }

        [SqlFunction(FillRowMethodName = "FilledContourItem", TableDefinition = "ContourGeometry GeometryZM, LevelFrom float, LevelTo float",
            Name = "FilledContours", DataAccess = DataAccessKind.None, IsDeterministic = true, IsPrecise = true)]
        public static IEnumerable<object> FilledContours(SqlGeography shape, bool bucket, double minZ, double deltaZ, int level)
        {

            var geometry = shape.BaseObject() as TinZ;
            if (geometry == null)
            {
                var pointGeometry = shape.BaseObject() as MultiPointZ;
                if (pointGeometry != null)
                {
                    geometry = Geometry.BuildTinFromPoints(pointGeometry, bucket) as TinZ;
                }
                else
                {
                    throw new SpatialVUException("FilledContours expects a TinZ or MultiPointZ as first parameter");

                }
            }

            for (int ncontour = 0; ncontour < level; ncontour++)
            {
                double levelFrom = minZ + ncontour * deltaZ;
                double levelTo = levelFrom + deltaZ;
                var innerShape = geometry.Slice(bucket, levelFrom, levelTo, true);

                yield return new FilledContourItem
                {
                    Geometry = innerShape,
                    LevelFrom = levelFrom,
                    LevelTo = levelTo
                };
            }
        }

#endif

    }
}
