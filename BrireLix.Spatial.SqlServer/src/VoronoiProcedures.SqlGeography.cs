using System.Collections.Generic;
using System.Data.SqlTypes;

#if !DOTNETCORE
using Microsoft.SqlServer.Server;
#endif

namespace BrireLix.Spatial.SqlServer
{
    public static partial class VoronoiProcedures
    {
#if !DOTNETCORE
        [SqlFunction(FillRowMethodName = "VoronoiValues", TableDefinition = "VoronoiGeometry GeometryZM, VoronoiPoint GeometryZM",
            Name = "Voronoi", DataAccess = DataAccessKind.None, IsDeterministic = true, IsPrecise = true)]
        public static IEnumerable<object> Voronoi(SqlGeography shape, int srid, double shrink, double extrude)
        {
            var multiPoint = shape.BaseObject() as MultiPoint;
            if (multiPoint == null)
            {
                throw new SpatialVUException("VoronoiDiagram expects a MultiPoint as parameter");
            }
            int i = 0;
            foreach (var geometry in multiPoint.Voronoi(srid, shrink, extrude))
            {
                yield return new VoronoiItem
                {
                    Geometry = geometry,
                    Point = multiPoint[i].BasePoint
                };
                i++;
            }
        }
#endif
    }
}
