/*
 * Lets the user drag a line in the view and sets the highlight of displayed geometries that lie
 * near the strip that line sweeps along the view direction. Startup puts up a cursor matching the
 * select mode and hooks the dynamics redraw, and OnCleanup undoes both. While the left button is
 * held, mouse moves update the end point and redraw the rubber-band line; otherwise they keep
 * moving the start point. On release the strip is built as a two-facet TIN, and every candidate
 * geometry in each selectable layer and scene is tested by distance against it. The finally block
 * then raises the change event and ends the command on every path.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using BrireLix.Spatial.VU.Scene;

namespace BrireLix.Spatial.VU.Commands
{
    /// <summary>
    /// Line-pick tool: geometries that come within one hook resolution of a screen-deep strip under
    /// the dragged line get the target highlight state.
    /// </summary>
    public class SelectLineCommand : CommandHandlerBase
    {
        /// <summary>
        /// World-space start of the drag, following the pointer while no button is held and set
        /// again by a left press.
        /// </summary>
        private SPoint3D startP;
        /// <summary>
        /// World-space end of the drag, set by left-button moves and once more by the release just
        /// before the pick.
        /// </summary>
        private SPoint3D endP;
        private Brush bgBrush = new SolidBrush(Color.FromArgb(128, Color.DarkGray));
        /// <summary>
        /// Cursor that was showing when the command started, put back by OnCleanup.
        /// </summary>
        private Cursor currentCursor;
        /// <summary>
        /// Loaded from resources stored with the assembly under this type's namespace;
        /// currentWorkingCursor picks one of the three by mode.
        /// </summary>
        Cursor SelectCursor = new Cursor(typeof(SelectLineCommand), "SelectLin.cur");
		Cursor SelectCursorNull = new Cursor(typeof(SelectLineCommand), "SelectLinNull.cur");
		Cursor DeselectCursor = new Cursor(typeof(SelectLineCommand), "SelectLinClear.cur");
        /// <summary>
        /// Target mode: true clears the current selection and then selects, false deselects, and
        /// null selects without clearing.
        /// </summary>
        private bool? mySelect;

        public SelectLineCommand(bool? select)
        {
            mySelect = select;
        }

        /// <summary>
        /// Maps the three-valued mode onto a cursor: null gives the no-clear cursor, true the
        /// select cursor and false the deselect cursor.
        /// </summary>
        private Cursor currentWorkingCursor()
        {
            if (!mySelect.HasValue)
                return SelectCursorNull;

            if (mySelect.Value)
                return SelectCursor;
            return DeselectCursor;
        }
        public override string Name
        {
            get { return "Select line"; }
        }

        /// <summary>
        /// The old cursor is stored before it is replaced so OnCleanup can restore it; the handler
        /// removed there is a new delegate to the same method on the same instance, which compares
        /// equal, so the removal matches this subscription.
        /// </summary>
        protected override void OnStartup()
        {
            currentCursor = Manager.Cursor;
            Manager.Cursor = currentWorkingCursor();
            Manager.Prompt("Specify opposite corner");
            Manager.DrawDynamics += new SceneManager.DrawDynamicsDelegate(OnDrawDynamics);
        }
        protected override void OnCleanup()
        {
            Manager.Cursor = currentCursor;
            Manager.DrawDynamics -= new SceneManager.DrawDynamicsDelegate(OnDrawDynamics);
        }


        /// <summary>
        /// Draws the rubber-band line in screen coordinates on each dynamics redraw, and draws
        /// nothing when no Graphics is passed or either end fails NotOverFlow.
        /// </summary>
        private void OnDrawDynamics(SpatialVUScene drawer, Graphics graphicsSpace)
        {
            if (graphicsSpace != null)
            {
                var bg = drawer.WorldCoordsToScreenF(startP);
                var eg = drawer.WorldCoordsToScreenF(endP);
                if (drawer.NotOverFlow(bg) && drawer.NotOverFlow(eg))
                {
                    // The pen is disposed right after this single draw.
                    using (var pen = new Pen(Color.Black, 2))
                        graphicsSpace.DrawLine(pen, bg, eg);
                }
            }
        }

        /// <summary>
        /// Only a left press sets the start; endP keeps whatever it held until the first
        /// left-button move or the release.
        /// </summary>
        protected override void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                startP = Manager.MouseWorldLocation();
            }
        }
        protected override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                endP = Manager.MouseWorldLocation();
                Manager.RefreshDynamics();
            }
            else
            {
                startP = Manager.MouseWorldLocation();
            }
        }
        /// <summary>
        /// Every mouse button release runs the pick and ends the command, not just the left button.
        /// </summary>
        protected override void OnMouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                Manager.Cursor = Cursors.WaitCursor;
                endP = Manager.MouseWorldLocation();
                // A release at the press point gives a zero-length vector, so the command ends
                // with just a redraw and no highlight changes.
                var d = endP - startP;
                if (d.Length() == 0)
                {
                    Manager.RefreshScenes();
                    return;
                }

                // Offset from the line to the far edge of the strip: the view Z vector scaled by
                // the view depth.
                var axis3 = Manager.ActiveScene.ViewZVector * Manager.ActiveScene.ViewDepth;
                var selectionLine = new TinZ();
                // Two triangles form the strip from the line down the view direction, one view
                // depth deep.
                selectionLine.AddFacet(startP, endP, startP + axis3);
                // The two facets share the edge from endP to startP + axis3, so together they
                // cover the quad startP, endP, endP + axis3, startP + axis3.
                selectionLine.AddFacet(startP + axis3, endP, endP + axis3);

                // The tolerance is the world length of the diagonal of a HookResolution-pixel
                // square at the screen origin.
                double delta = (Manager.ActiveScene.ScreenCoordsToWorld(0, 0) -
                    Manager.ActiveScene.ScreenCoordsToWorld(Manager.HookResolution, Manager.HookResolution)).Length();

                // In select mode the old selection is dropped first, so only what this pick finds
                // stays highlighted; deselect and null modes keep it.
                if (mySelect == true)
                {
                    foreach (Geometry g in Manager.HighlightedGeometries())
                    {
                        g.Highlighted = false;
                    }
                }


                // Reset before the pass so an Escape left over from earlier does not cancel this
                // pick at once.
                Manager.EscapeKeyCancelRequested = false;
                {
                    bool value;
                    {
                        {
                            // Null selects as true does, but without clearing the existing
                            // selection first.
                            value = (mySelect == true || !mySelect.HasValue);

                            // Counts only geometries whose highlight would change, so the UI pause
                            // comes after every 1000 such candidates rather than every 1000
                            // geometries.
                            int count = 0;

                            HashSet<Layer> filled = new HashSet<Layer>();

                            foreach (Layer layer in Manager.LayerSet.ItemsPlusDescendents)
                            {
                                // Scenes come from the layer's own engine; a geometry already
                                // switched in an earlier scene is skipped in later ones by the
                                // Highlighted check.
                                foreach (SpatialVUScene ActiveScene in layer.Engine.SceneList)
                                {
                                    if ((layer.ActuallyVisible(ActiveScene.SceneSettings)) && (layer.Selectable))
                                    {
                                        // A null entry means the layer shows nothing in that
                                        // scene, so that scene is passed over.
                                        var l = layer.DisplayedGeometries[ActiveScene.SceneSettings];
                                        if (l == null)
                                            continue;

                                        filled.Add(layer);

                                        foreach (Geometry ge in l)
                                        {
                                            if (ge != null && ge.Visible && ge.Selectable && ge.Highlighted != value)
                                            {
                                                count++;
                                                if (count % 1000 == 0)
                                                {
                                                    Application.DoEvents();

                                                    if ((Manager == null) || (Manager.EscapeKeyCancelRequested))
                                                    {
                                                        if (Manager != null)
                                                        {
                                                            Manager.RefreshScenes();
                                                        }
                                                        // Escape here ends the whole pass straight away
                                                        // after a redraw; the finally block still raises the
                                                        // change event.
                                                        return;
                                                    }
                                                }

                                                // The strip is tagged with each geometry's SRID in
                                                // turn, so one pass can cover layers with different
                                                // SRIDs.
                                                selectionLine.SRID = ge.SRID;
                                                try
                                                {
                                                    // Any exception from Project3D or Distance is
                                                    // swallowed, and that geometry keeps its state.
                                                    if (selectionLine.Distance(ge.Project3D()) <= delta)
                                                    {
                                                        ge.Highlighted = value;
                                                        // LastSelected moves only when the geometry ends up
                                                        // highlighted, which happens only in select and null
                                                        // modes.
                                                        if (ge.Highlighted)
                                                            Manager.LastSelected = ge;
                                                    }
                                                }
                                                catch
                                                {

                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            Manager.RefreshScenes();
                        }
                    }
                }
            }
            finally
            {
                if (Manager != null)
                {
                    // Raised on every release, including the zero-length early return and the
                    // Escape exit.
                    Manager.FireHighlightedChanged();
                }
                // Runs last on every path, so each release ends the command.
                FireOnEnded();
            }
        }
    }
}
