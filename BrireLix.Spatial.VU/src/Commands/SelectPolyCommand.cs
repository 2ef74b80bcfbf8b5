/*
 * Selects or deselects displayed geometries that fall inside a polygon the user outlines in the
 * view. Startup swaps the cursor and gives the manager a fresh, filled tracked line string; a
 * double click takes that line as the outline ring. The ring is turned to wind against the view
 * direction and triangulated, and two offset copies of the triangulation are stitched into a
 * closed prism along the view. Every visible candidate geometry in each visible, selectable layer
 * is then intersected with the prism, in every scene of the layer's engine. The finally block
 * turns tracking off, clears the re-entry flag, raises the change event and ends the command
 * whether the pass finished, was cancelled or failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.VU.Scene;

namespace BrireLix.Spatial.VU.Commands
{
    /// <summary>
    /// Polygon-pick tool: the double click closes the tracked outline, which is extruded into a
    /// prism along the view direction, and geometries meeting it get the target highlight.
    /// </summary>
    public class SelectPolyCommand : CommandHandlerBase
    {
        /// <summary>
        /// Cursor showing before the command started, restored by OnCleanup.
        /// </summary>
        private Cursor currentCursor;

        /// <summary>
        /// Loaded from resources stored with the assembly under this type's namespace;
        /// currentWorkingCursor picks one by mode.
        /// </summary>
        Cursor SelectCursor = new Cursor(typeof(SelectPolyCommand), "SelectPol.cur");
		Cursor SelectCursorNull = new Cursor(typeof(SelectPolyCommand), "SelectPolNull.cur");
		Cursor Disselect = new Cursor(typeof(SelectPolyCommand), "SelectPolClear.cur");

        /// <summary>
        /// Target mode: true clears and then selects, false deselects, and null selects without
        /// clearing.
        /// </summary>
        private bool? mySelect;

        public SelectPolyCommand(bool? select)
        {
            mySelect = select;
        }

        private Cursor currentWorkingCursor()
        {
            if (!mySelect.HasValue)
                return SelectCursorNull;

            if (mySelect.Value)
                return SelectCursor;
            return Disselect;
        }

        /// <summary>
        /// The old cursor is saved first so OnCleanup can put it back.
        /// </summary>
        protected override void OnStartup()
        {
            currentCursor = Manager.Cursor;
            Manager.Cursor = currentWorkingCursor();
            // Tracking starts on an empty line string with fill on; OnCleanup and the double-click
            // finally block both switch it off.
            Manager.TrackingLineStringActive = true;
            Manager.TrackedLineString = new LineStringZ();
            Manager.FillTrackLineString = true;

            Manager.Prompt("Specify points for polygonal selection area");
        }
        protected override void OnCleanup()
        {
            Manager.Cursor = currentCursor;
            Manager.TrackingLineStringActive = false;
        }
        /// <summary>
        /// True while a double-click pass runs; it is cleared in finally, so a pass that fails does
        /// not lock the tool.
        /// </summary>
        bool DoubleClicking = false;
        protected override void OnMouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Guards against re-entry, since DoEvents below can deliver another double click while
            // a pass is still running.
            if (DoubleClicking)
                return;

            DoubleClicking = true;

            try
            {
                Manager.Cursor = Cursors.WaitCursor;
                // The outline is the manager's current tracked line string, as it stands at the
                // double click.
                LineStringZ l = Manager.TrackedLineString;
                var a = l.AreaVector();
                // The ring is made to wind against the view normal so that flipping and offsetting
                // give an outward-facing closed solid.
                if (a.Dot(Manager.ActiveScene.ViewZVector) > 0)
                {
                    l.Reverse();
                }
                // Tracking is turned off before the prism is built; finally turns it off again on
                // every path.
                Manager.TrackingLineStringActive = false;

                // Triangulates the oriented ring into a flat TIN with no extra interior points.
                var at = TinZ.BuildFromRingAndPoints(l, new MultiPointZ());

                // The cap sits 0.01 view units behind the outline plane, so geometry lying exactly
                // in that plane is inside the prism.
                var axis2_y = at.Transform(AffineTransform.FromOffset(0f, 0f, Manager.ActiveScene.ViewZVector.Z * -0.01));
                // The flipped copy becomes the far cap, while axis2_y stays as the near cap with
                // its original facing.
                var axis2_z = axis2_y.FlipTriangulatedSurface();

                // The prism is at least 0.02 deep even when the view depth is smaller.
                double h = Math.Max(Manager.ActiveScene.ViewDepth, 0.02);
                // Moves the far cap h along the whole view Z vector, while the near cap moved only
                // in Z; with a view vector of (0, 0, 1) and a depth of 5, the caps sit at -0.01
                // and 4.99 from the outline plane.
                var axis2_a = axis2_z.Transform(
                    AffineTransform.FromOffset(Manager.ActiveScene.ViewZVector.X * h, Manager.ActiveScene.ViewZVector.Y * h, Manager.ActiveScene.ViewZVector.Z * h));

                // Joins the near and far caps into the closed solid that each geometry is tested
                // against.
                var selectioncube = Geometry.StitchTins(axis2_y, axis2_a);



                // Select mode drops the old selection first, so only what this polygon finds stays
                // highlighted.
                if (mySelect == true)
                {
                    foreach (Geometry g in Manager.HighlightedGeometries())
                    {
                        g.Highlighted = false;
                    }
                }
                // Reset so an earlier Escape does not cancel this pass at once.
                Manager.EscapeKeyCancelRequested = false;
                {
                    bool value;
                    {
                        {

                            // Null selects just as true does; only the clearing step above
                            // differs.
                            value = (mySelect == true || !mySelect.HasValue);

                            int count = 0;

                            HashSet<Layer> filled = new HashSet<Layer>();

                            foreach (Layer layer in Manager.LayerSet.ItemsPlusDescendents)
                            {
                                // The layer test runs once, before the scene loop, so the Escape
                                // check after that loop is reached only for visible, selectable
                                // layers.
                                if ((layer.ActuallyVisible()) && (layer.Selectable))
                                {
                                    foreach (SpatialVUScene ActiveScene in layer.Engine.SceneList)
                                    {
                                        // A null entry means nothing is shown for that scene, so
                                        // it is skipped.
                                        var shown = layer.DisplayedGeometries[ActiveScene.SceneSettings];
                                        if (shown == null)
                                            continue;

                                        filled.Add(layer);

                                        foreach (Geometry ge in shown)
                                        {
                                            {
                                                // Unlike the circle and line tools, this checks
                                                // neither ge.Selectable nor per-scene layer
                                                // visibility.
                                                if (ge != null && ge.Visible && ge.Highlighted != value)
                                                {
                                                    // Counts only geometries whose highlight would
                                                    // change, so the UI pause comes after every 1000
                                                    // such candidates.
                                                    count++;
                                                    if (count % 1000 == 0)
                                                    {
                                                        Application.DoEvents();

                                                        if ((Manager == null) || (Manager.EscapeKeyCancelRequested))
                                                        {
                                                            // This break leaves only the current scene's
                                                            // geometry loop; the layer's other scenes are still
                                                            // searched before the check after the scene loop
                                                            // ends the pass.
                                                            break;
                                                        }
                                                    }

                                                    // The prism is tagged with each geometry's SRID in
                                                    // turn, so layers with different SRIDs can share one
                                                    // pass.
                                                    selectioncube.SRID = ge.SRID;

                                                    try
                                                    {
                                                        // Only a result of exactly 1 counts as a hit; any
                                                        // other result, or an exception, leaves the geometry
                                                        // unchanged.
                                                        if (selectioncube.Intersects(ge) == 1)
                                                        {
                                                            ge.Highlighted = value;
                                                            if (value)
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

                                    if ((Manager == null) || (Manager.EscapeKeyCancelRequested))
                                    {
                                        break;
                                    }
                                }
                            }
                            Manager.RefreshScenes();

                            // Leaving through return still runs the finally block, which raises
                            // the change event and ends the command.
                            return;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception from building the prism or from the pass lands here; after the
                // message and a redraw, finally still ends the command.
                MessageBox.Show("There was an error during the selection process.  Most likely one or more of the polygon vertices were left open (i.e. A -> B -> C -> B -> A) whereas they should not be (i.e. A -> B -> C -> A).  Please click the left-button to move to a new polygon vertex.");
                Manager.RefreshScenes();
            }
            finally
            {
                Manager.TrackingLineStringActive = false;
                DoubleClicking = false;
                // Raised on every path, even when the pass failed and nothing changed.
                Manager.FireHighlightedChanged();
                FireOnEnded();
            }

        }
        public override string Name
        {
            get { return "Select polygon"; }
        }
    }
}
