/*
 * Merges all highlighted geometries into one by union and adds the result as a new geometry,
 * leaving the inputs in place.
 */
using BrireLix.Spatial.Tabular;
using System;
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands
{
    public class UnionSelectedCommand : DrawCommandBase
    {
        public UnionSelectedCommand() { }

        public override string Name => "cmd_union";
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
                    // MultiOperation gets the whole range from 0 to Count and combines its entries
                    // pairwise with the Union lambda.
                    var result = GeometryExtensions.MultiOperation(list, 0, list.Count, (a, b) => a.Union(b));
                    AddNewGeometry(result, "cmd_union");
                }
                catch (Exception e)
                {
                    // Errors are reported, and the command still ends below.
                    MessageBox.Show("cmd_error_unioning" + e.Message);
                }
            }
            FireOnEnded();
        }
    }
}
