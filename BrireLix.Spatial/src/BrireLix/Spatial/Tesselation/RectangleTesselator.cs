using System.Collections.Generic;

namespace BrireLix.Spatial.Tesselation
{
    /// <summary>
    /// Creates a rectangular tesselation of polygons
    /// </summary>
    public class RectangleTesselator : BaseTesselator
    {
        public RectangleTesselator() { }

        /// <summary>
        /// Returns the name of this tesselation
        /// </summary>
        public override string Name
        {
            get { return "Rectangle"; }
        }

        /// <summary>
        /// Returns the geometry for rectangular step (i,j) in a mapping k
        /// </summary>
        /// <param name="i">X index</param>
        /// <param name="j">Y index</param>
        /// <param name="k">Z or mapping index</param>
        /// <returns></returns>
        public override Geometry GetGeometry(int i, int j, int k)
        {
            Geometry pg = null;
            // Flat axes give a 2D polygon, otherwise a 3D one; corners run (i,j), (i+1,j),
            // (i+1,j+1), (i,j+1) and back to close the ring.
            if (Axes.Origin.Z == 0 && Axes.XAxis.Z == 0 && Axes.YAxis.Z == 0)
            {
                var p = Axes.UnMapXYZ(i, j, k).Project();
                var p2 = Axes.UnMapXYZ(i + 1, j, k).Project();
                var p3 = Axes.UnMapXYZ(i + 1, j + 1, k).Project();
                var p4 = Axes.UnMapXYZ(i, j + 1, k).Project();
                pg = new Polygon(new LineString(p, p2, p3, p4, p));
            }
            else
            {
                var p = Axes.UnMapXYZ(i, j, k);
                var p2 = Axes.UnMapXYZ(i + 1, j, k);
                var p3 = Axes.UnMapXYZ(i + 1, j + 1, k);
                var p4 = Axes.UnMapXYZ(i, j + 1, k);
                pg = new PolygonZ(new LineStringZ(p, p2, p3, p4, p));
            }
            // Cell indexes are stored on the tag under the keys i, j and k.
            var dict = new Dictionary<string, int>();
            dict.Add("i", i);
            dict.Add("j", j);
            dict.Add("k", k);
            pg.Tag = dict;
            return pg;
        }
    }
}
