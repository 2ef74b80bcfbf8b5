/*
 * Toggles the highlight of the geometry under the cursor, and lets repeated right clicks cycle
 * through overlapping hits. A left click refills hookpoints through ActiveScene.Hook and toggles
 * the first hit; a right click reuses that list, toggling the current hit back and then the next
 * one, wrapping around via iHook. No handler here calls FireOnEnded, so the command stays active
 * until cleanup restores the saved cursor.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU.Scene;

namespace BrireLix.Spatial.VU.Commands
{
    public class SelectClickCommand : CommandHandlerBase
    {
        private Cursor currentCursor;

        Cursor SelectCursor = new Cursor(typeof(SelectPolyCommand), "Select.cur");
        /// <summary>
        /// Hits from the last left click; right clicks cycle through them without hooking again.
        /// </summary>
        HookList hookpoints = new HookList();
        /// <summary>
        /// Index of the hit that cycling has currently toggled.
        /// </summary>
        int iHook = 0;
        public SelectClickCommand()
        {

        }

        protected override void OnStartup()
        {
            currentCursor = Manager.Cursor;
            Manager.Cursor = SelectCursor;
            Manager.Prompt("Specify end point");

        }
        protected override void OnCleanup()
        {
            Manager.Cursor = currentCursor;
        }

        protected override void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                hookpoints.Clear();
                // The first entry is used only when Hook returns true.
                if (Manager.ActiveScene.Hook(hookpoints))
                {
                    iHook = 0;
                    {
                        Geometry g = hookpoints[0].Geometry;
                        {
                            g.Highlighted = !g.Highlighted;
                        }
                        Layer.FromObject(g);
                        if (g.Highlighted)
                            Manager.LastSelected = g;
                    }
                    Manager.RefreshScenes();
                    Manager.FireHighlightedChanged();
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                if (hookpoints.Count > 0)
                {
                    if (iHook < hookpoints.Count)
                    {
                        {
                            Geometry g = hookpoints[iHook].Geometry;
                            Layer.FromObject(g);
                            {
                                g.Highlighted = !g.Highlighted;
                                if (g.Highlighted)
                                    Manager.LastSelected = g;
                            }
                            {
                                // With hits 0, 1 and 2 and iHook at 0, a right click turns 0 back
                                // and 1 on; the next turns 1 back and 2 on, then 2 back and 0 on.
                                // With a single hit both toggles act on it, leaving it unchanged.
                                iHook = (iHook + 1) % hookpoints.Count;
                                g = hookpoints[iHook].Geometry;
                                Layer.FromObject(g);
                                {
                                    g.Highlighted = !g.Highlighted;
                                    if (g.Highlighted)
                                        Manager.LastSelected = g;
                                }
                            }
                        }

                        Manager.RefreshScenes();
                        Manager.FireHighlightedChanged();
                    }
                }
            }
        }
        public override string Name
        {
            get { return "Select click"; }
        }
    }
}
