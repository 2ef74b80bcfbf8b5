using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.SqlServer.Server;
using ProjNet.CoordinateSystems;

namespace BrireLix.Spatial.SqlServer;

/// <summary>
/// Class to hold procedures relating to the generation of voronoi polygons.
/// </summary>
public static partial class VoronoiProcedures
{
    /// <summary>
    /// Produces Voronoi cells from input geometry that is made up of points.
    /// Voronoi diagram (Dirichlet tessellation, Thiessen polygons): http://en.wikipedia.org/wiki/Voronoi_diagram.
    /// <br />The returned enumeration provides convenient access using T-SQL for example: 
    /// <code>SELECT p.Geometry, v.Geometry FROM Process p CROSS APPLY dbo.VoronoiDiagram. (p.Geometry, p.Bounds) v</code>
    /// </summary>
    /// 
    /// <param name="geo">Sample points, given in form of multipoint, or generic geometry where all child points are included. They can also be given as 3d coordinates xyz where z is taken as a value.</param>
    /// <param name="polyBounds">Optional bounds to clip the voronoi diagram to. If specified, then extents are not used from the sample input points.</param>
    /// <param name="maxInternalCellSize">If larger than 0, any cells that are internal to the input points and greater in size than this value are culled.</param>
    /// <param name="maxExternalCellSize">If larger than 0, any cells that are external to the input points and greater in size than this value are culled.</param>
    /// <returns>An enumeration of voronoi polygons computed from the input points</returns>
    [SqlFunction(IsDeterministic = true, DataAccess = DataAccessKind.Read, SystemDataAccess = SystemDataAccessKind.Read,
        FillRowMethodName = "VoronoiValues",
        TableDefinition = "Polygon ST.GeometryPlus, Point ST.SPoint2D")]
    public static IEnumerable VoronoiDiagram(Geometry geo, Geometry polyBounds, double maxInternalCellSize = 0, double maxExternalCellSize = 0)
    {
        // Evaluation is deferred: cells are computed only as SQL Server enumerates the result.
        return new VoronoiEnumerable(geo) { PolyBounds = polyBounds, MaxInternalCellSize = maxInternalCellSize, MaxExternalCellSize = maxExternalCellSize };
    }

    /// <summary>
    /// Helper function for table valued functions
    /// </summary>
    /// <param name="obj">Column value returned from iterator</param>
    /// <param name="geometry">First column value returned from iterator</param>
    /// <param name="point">Second column returned from iterator</param>
    public static void VoronoiValues(Object obj, out SqlGeometry geometry, out SPoint2D point)
    {
        // SQL Server calls this once per enumerated item to fill the Polygon and Point columns;
        // obj must be a VoronoiItem.
        var vd = (VoronoiItem)obj;
        geometry = new SqlGeometry(vd.Geometry);
        point = vd.Point;
    }

    /// <summary>
    /// Voronoi item is return for each cell
    /// </summary>
    public struct VoronoiItem
    {
        /// <summary>
        /// Geometry of the cell, that is a polygon
        /// </summary>
        public Geometry Geometry;
        /// <summary>
        /// The cell vertex that is the site for the voronoi
        /// </summary>
        public SPoint2D Point;
    }
}
