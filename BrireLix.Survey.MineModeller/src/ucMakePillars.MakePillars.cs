/*
 * Builds a grid of rectangular pillar outlines from the first picked point and two step vectors,
 * yielding rowCount times roadway-count polygons row by row.
 */
namespace BrireLix.Survey.MineModeller
{
    public partial class ucMakePillars : System.Windows.Forms.UserControl, IEditorPanel
    {
        public System.Collections.Generic.IEnumerable<Spatial.Geometry> MakePillars()
        {
            for (int i = 0; i < this.rowCount; ++i)
            {
                // The roadway count is read from the box on every pass, so a change during
                // enumeration alters the loop bound.
                for(int j = 0; j < this.roadwayCountBox.Value; ++j)
                {
                    // The cell corner is origin + i*rowStep + j*roadwayStep, flattened to 2D; for
                    // example, i=1 and j=2 give origin + rowStep + 2*roadwayStep.
                    Spatial.SPoint2D p1 = (
                        this.pickedPoints[0] +
                        this.rowStep * (double)i +
                        this.roadwayStep * (double)j
                    ).Project();
                    Spatial.SPoint2D p2 = p1 + this.rowStep.Project();
                    Spatial.SPoint2D p3 = p1 + this.rowStep.Project() + this.roadwayStep.Project();
                    Spatial.SPoint2D p4 = p1 + this.roadwayStep.Project();
                    // The corners walk the cell's edges, and p1 is repeated at the end to close
                    // the ring.
                    yield return new Spatial.Polygon(new Spatial.LineString[] { new Spatial.LineString(new Spatial.SPoint2D[] { p1, p2, p3, p4, p1 }) });
                }
            }
        }


    }
}
