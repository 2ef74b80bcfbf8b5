/*
 * Breaks every highlighted geometry collection into its members and adds those members as new
 * geometries in one call, leaving the collections themselves in place. Highlighted geometries that
 * are not collections contribute nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands
{
    public class UnGroupSelectedCommand : DrawCommandBase
    {
        public UnGroupSelectedCommand() { }

        public override string Name => "cmd_ungroup";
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
                    var collected = new List<Geometry>();
                    foreach (var g in list)
                    {
                        // Members are taken one level deep, so a nested collection is added as a
                        // single member.
                        if (g is GeometryCollection gc)
                        {
                            collected.AddRange(gc.Objects.Select(go => go));
                        }
                    }                    

                    // All members go in one call under the ungroup name, even when no collection
                    // was found and the list is empty.
                    AddNewGeometries(collected, "cmd_ungroup");
                }
                catch (Exception e)
                {
                    MessageBox.Show("cmd_error_ungrouping" + e.Message);
                }
            }
            FireOnEnded();
        }        
    }
}
