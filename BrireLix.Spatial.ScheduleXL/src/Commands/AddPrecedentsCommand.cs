/*
 * Runs one add-precedent step over the current selection. It needs at least two highlighted
 * geometries, treats the last one selected as the target, and passes that target with the rest to
 * the Action callback, which must be set before the command starts. Every path, including early
 * exits and errors, ends by calling FireOnEnded exactly once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.ScheduleXL.Commands
{
    public class AddPrecedentsCommand : DrawCommandBase
    {
        private Action<Geometry, IEnumerable<Geometry>> _action;

        public AddPrecedentsCommand()
        {
        }

        public override string Name => "Add Precedent";
        public Action<Geometry, IEnumerable<Geometry>> Action { get => _action; set => _action = value; }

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

                    // The zero check above has its own message, so this branch only catches a
                    // selection of exactly one.
                    if (geoms.Count < 2)
                    {
                        MessageBox.Show("Please select at least two geometries.");
                        FireOnEnded();
                        return;
                    }

                    // Remove last geometry selected
                    if (geoms.Contains(Manager.LastSelected)) geoms.Remove(Manager.LastSelected);

                    // Execute command
                    try
                    {
                        // Say A, B and C are highlighted and C was selected last: the callback
                        // gets (C, [A, B]). If C is not among the highlighted ones, nothing is
                        // removed and all of them are passed. An unset Action throws here and is
                        // reported by the catch below, which skips the refresh.
                        _action.Invoke(Manager.LastSelected, geoms);

                        // Only the target is unhighlighted; the other geometries stay selected.
                        Manager.LastSelected.Highlighted = false;
                        Manager.RefreshScenes();
                        Manager.FireHighlightedChanged();
                        Manager.Prompt("Task Relationship Created");
                    }
                    catch (Exception ex)
                    { Manager.MessageBox("Failed to add precedent." + ex.Message); }
                }
                catch (Exception ex)
                { MessageBox.Show("Failed to add precedent." + ex.Message); }
            }

            FireOnEnded();
        }
    }
}
