/*
 * Groups the highlighted geometries into one GeometryCollection and adds it through
 * AddNewGeometry, leaving the highlighted geometries where they are.
 */
using System;
using System.Windows.Forms;
using System.Linq;

namespace BrireLix.Spatial.VU.Commands
{
    public class GroupSelectedCommand : DrawCommandBase
    {
        public GroupSelectedCommand()
            : base()
        {
        }

        public override string Name
        {
            get { return "Group Selected"; }
        }

        protected override void OnStartup()
        {
            using (var waitCursor = new WaitCursor(Manager.FocusedScene))
            {
                try
                {
                    var geos = Manager.HighlightedGeometries();
                    // A single highlighted geometry passes this test and yields a collection of
                    // one.
                    if (geos.Count == 0)
                    {
                        MessageBox.Show("Need to have multiple objects highligted to perform intersect");
                        FireOnEnded();
                        return;
                    }

                    // The collection is built from the results of Clone, not from the highlighted
                    // geometries themselves.
                    var gc = new GeometryCollection(geos.Select(x => x.Clone()).ToArray());
                    AddNewGeometry(gc, "Group Geometries");
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Polygon Messup:" + ex.Message);
                }
            }
            // Reached after success or after a caught exception, so the command ends either way.
            FireOnEnded();
        }
    }
}
