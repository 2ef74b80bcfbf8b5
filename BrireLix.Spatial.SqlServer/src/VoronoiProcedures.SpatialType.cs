using System.Xml.Schema;
using System.Xml.Serialization;
using ProjNet.CoordinateSystems;
using System.Collections.Generic;
using BrireLix.Spatial.SqlServer.Primitives;
using Microsoft.SqlServer.Server;
using System.Collections;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>Routines to produce Voronoi cells</summary>
    public static partial class VoronoiProcedures
    {
        /// <summary>Produce a voronoi diagram from a set of points</summary>
        /// <param name="Source">A series of points</param>
        /// <param name="Tolerance">The tolerance to be used in the generation of the diagram</param>
        /// <returns>Zero or more geometries with fields representing the original point</returns>
        [SqlFunction(FillRowMethodName = "VoronoiFill", TableDefinition = "Geometry GEOMETRY, Point GEOMETRY", SystemDataAccess = SystemDataAccessKind.Read)]
        [SpatialType(SpatialTarget.Geometry, IsMining = true)]
        public static IEnumerable VoronoiDiagram(SqlGeometry Source, double Tolerance)
        {
            // Only a MultiPoint is accepted; any other geometry type is rejected before any cell
            // is produced.
            if (!(Source.BaseObject() is MultiPoint mpt))
                throw new SpatialVUException("VoronoiDiagram expects a MultiPoint as parameter");

            // Cells are paired with source points by position, which assumes Voronoi yields one
            // cell per point in the same order as the MultiPoint.
            int pos = 0;
            // The SRID and spatial reference are passed on so each cell keeps the source's
            // coordinate system.
            foreach (var item in mpt.Voronoi(Source.STSrid.Value, Source.GetSpatialReference(), Tolerance))
            {
                yield return new VoronoiItem
                {
                    Geometry = item,
                    Point = mpt[pos].BasePoint
                };
                // Advance only after the row is yielded so the next cell pairs with the next
                // point.
                ++pos;
            }
        }
    }
}
