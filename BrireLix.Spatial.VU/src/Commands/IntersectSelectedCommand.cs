/*
 * Intersects all highlighted geometries into one result and adds that result as a new geometry
 * through AddNewGeometry.
 */
using System;
using System.Windows.Forms;

using BrireLix.Spatial;
using BrireLix.Spatial.Extensions;

namespace BrireLix.Spatial.VU.Commands
{
    public class IntersectSelectedCommand : DrawCommandBase
    {
        public IntersectSelectedCommand()
            : base()
        {
        }

        public override string Name
        {
            get { return "Intersect Selected"; }
        }

        protected override void OnStartup()
        {
            using (var waitCursor = new WaitCursor(Manager.FocusedScene))
            {
                try
                {

                    var geos = Manager.HighlightedGeometries();
                    // With fewer than two highlighted geometries the command ends without
                    // computing anything.
                    if (geos.Count < 2)
                    {
                        MessageBox.Show("Need to have multiple objects highligted to perform intersect");
                        FireOnEnded();
                        return;
                    }

                    // MultiOperation gets the whole list, starting at index 0 with geos.Count, and
                    // Intersection as the operation that combines two geometries.
                    var geo = GeometryExtensions.MultiOperation(geos, 0, geos.Count, (g1, g2) => g1.Intersection(g2));
                    AddNewGeometry(geo, "Intersect Geometries");
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Polygon Messup:" + ex.Message);
                }
            }
            // Reached after success or after an error shown by the catch, so the command always
            // ends here.
            FireOnEnded();
        }
    }
}
