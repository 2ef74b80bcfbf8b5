using System.Collections;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// The rows of VoronoiDiagram: one VoronoiItem per cell, built when enumerated from the sample
    /// points of the source (its 2D vertices, or its 3D vertices seen from above), each cell paired
    /// with the sample point that lies in it.
    /// </summary>
    public sealed class VoronoiEnumerable : IEnumerable
    {
        readonly Geometry source;

        public Geometry PolyBounds;
        public double MaxInternalCellSize;
        public double MaxExternalCellSize;

        public VoronoiEnumerable(Geometry geo)
        {
            source = geo;
        }

        public IEnumerator GetEnumerator()
        {
            var points = new List<SPoint2D>();
            Geometry g = source.BaseObject();
            if (g is IVertexEnumerable2D v2)
                points.AddRange(v2.Vertices2D);
            else if (g is IVertexEnumerable v3)
                foreach (SPoint3D p in v3.Vertices) points.Add(p.Project());
            var sites = new MultiPoint(points.ToArray());
            foreach (Geometry cell in sites.Voronoi(PolyBounds, MaxInternalCellSize, MaxExternalCellSize))
            {
                Polygon poly = cell.BaseObject() as Polygon;
                SPoint2D site = points.Find(p => poly != null && poly.PointInside(p));
                yield return new VoronoiProcedures.VoronoiItem { Geometry = cell, Point = site };
            }
        }
    }
}
