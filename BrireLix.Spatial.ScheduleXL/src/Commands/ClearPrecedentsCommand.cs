/*
 * Clears predecessors on every highlighted geometry by passing each one in turn to the Action
 * callback, which must be set before the command starts. It then refreshes the scenes and raises
 * the highlight-changed event. Each path ends with FireOnEnded.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.ScheduleXL.Commands
{
    public class ClearPrecedentsCommand : DrawCommandBase
    {
        private Action<Geometry> _action;

        public ClearPrecedentsCommand()
        {
        }

        public override string Name => "Clear Precedents";
        public Action<Geometry> Action { get => _action; set => _action = value; }

        protected override void OnStartup()
        {
            using (var w = new WaitCursor(Manager.FocusedScene))
            {
                try
                {
                    Manager.Prompt(string.Empty);

                    // Get the selected geometry
                    var geoms = Manager.HighlightedGeometries();

                    // Validate selection
                    if (geoms.Count == 0)
                    {
                        MessageBox.Show("Please select some geometry first.");
                        FireOnEnded();
                        return;
                    }
                    
                    // Execute command
                    try
                    {
                        // Each geometry is unhighlighted right after its own call. So if the
                        // callback throws on B of A, B, C, A is already cleared and unhighlighted,
                        // B and C stay highlighted, and the refresh and event below are skipped.
                        foreach (var geom in geoms)
                        {
                            _action.Invoke(geom);
                            geom.Highlighted = false;
                        }

                        Manager.RefreshScenes();
                        Manager.FireHighlightedChanged();
                        Manager.Prompt("Task predecessors cleared.");
                    }
                    catch (Exception ex)
                    { Manager.MessageBox("Failed to add precedent." + ex.Message + " (Note - title must be top level)"); }
                }
                catch (Exception ex)
                { MessageBox.Show("Failed to add precedent." + ex.Message); }
            }

            FireOnEnded();
        }
    }
}
