/*
 * Subtracts one of exactly two highlighted geometries from the other and adds the difference as a
 * new geometry, leaving both inputs in place. When the last selected geometry is one of the two,
 * it is the one subtracted; otherwise list order decides.
 */
using System;
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands
{
    public class SubtractSelectedCommand : DrawCommandBase
    {
        public SubtractSelectedCommand() { }

        public override string Name => "cmd_subtract";
        protected override void OnStartup()
        {
            using (new WaitCursor(Manager.FocusedScene))
            {
                try
                {
                    var list = Manager.HighlightedGeometries();
                    if (list.Count == 0)
                    {
                        MessageBox.Show("cmd_no_scene_geometry_is_highlighted");
                        FireOnEnded();
                        return;
                    }
                    // Any count other than two ends here, including a single highlighted geometry.
                    if (list.Count != 2)
                    {
                        MessageBox.Show("cmd_does_not_work_with_more_than_two_things_highlighted");
                        FireOnEnded();
                        return;
                    }

                    Geometry g1, g2;

                    // Example: highlighting A and then B, with B last selected, removes B from the
                    // list. That gives g1 = A and g2 = B, so the result is A minus B.
                    if (list.Contains(Manager.LastSelected))
                    {
                        list.Remove(Manager.LastSelected);
                        g1 = list[0];
                        g2 = Manager.LastSelected;
                    }
                    else
                    {
                        g1 = list[0];
                        g2 = list[1];
                    }
                    var g3 = g1.Difference(g2);
                    AddNewGeometry(g3, "cmd_subtract");
                }
                catch (Exception e)
                {
                    MessageBox.Show("cmd_error_unioning" + e.Message);
                }
            }
            // The early returns call FireOnEnded themselves, so this line runs only after the
            // operation or a caught exception.
            FireOnEnded();
        }
    }
}
