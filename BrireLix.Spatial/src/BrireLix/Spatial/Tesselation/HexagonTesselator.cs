namespace BrireLix.Spatial.Tesselation
{
    /// <summary>
    /// Defines a tesselator which uses hexagons to raster
    /// the underlying data
    /// </summary>
    public class HexagonTesselator : BaseTesselator
    {
        public HexagonTesselator() { }

        /// <summary>
        /// Sets the name of this tesselator
        /// </summary>
        public override string Name
        {
            get { return "Hexagon"; }
        }

        /// <summary>
        /// Gets the polygon for a particular I, J and K location
        /// </summary>
        /// <param name="i"></param>
        /// <param name="j"></param>
        /// <param name="k"></param>
        /// <returns></returns>
        public override Geometry GetGeometry(int i, int j, int k)
        {
            // Get the deltas we need to make the hexagons
            SPoint3D[] dels = new SPoint3D[]{
                Axes.XAxis * (-2.0/3.0),
                (Axes.YAxis * -0.5)+(Axes.XAxis * -0.3333333333333333),
                (Axes.YAxis * -0.5)+(Axes.XAxis * 0.3333333333333333),
                Axes.XAxis * (2.0/3.0),
                (Axes.YAxis * 0.5)+(Axes.XAxis * 0.3333333333333333),
                (Axes.YAxis * 0.5)+(Axes.XAxis * -0.3333333333333333)};
            // When the origin and both axes lie in z = 0 a 2D polygon is built; otherwise a 3D
            // one.
            if (Axes.Origin.Z == 0 && Axes.XAxis.Z == 0 && Axes.YAxis.Z == 0)
            {
                // If it is a flat Map do the following optimization
                SPoint2D pc = Axes.UnMapXYZ(i, j + (i % 2) / 2.0, k).Project();
                return new Polygon(new LineString(new SPoint2D[] { pc + dels[0].Project(),
                                               pc + dels[1].Project(),
                                               pc + dels[2].Project(),
                                               pc + dels[3].Project(),
                                               pc + dels[4].Project(),
                                               pc + dels[5].Project(),
                                               pc + dels[0].Project()}));
            }
            SPoint3D pc2 = Axes.UnMapXYZ(i, j + (i % 2) / 2.0, k);
            return new PolygonZ(new LineStringZ(pc2 + dels[0],
                             pc2 + dels[1],
                             pc2 + dels[2],
                             pc2 + dels[3],
                             pc2 + dels[4],
                             pc2 + dels[5],
                             pc2 + dels[0]));
        }
    }
}
