/*
 * Splits each highlighted polygon or multipolygon into two pieces along a line the user draws,
 * acting on double-click. OnStartup collects the targets into the cutters list and starts line
 * tracking through AskForLineString. OnMouseDoubleClick reads the tracked line and checks, in the
 * view plane, that both of its ends lie clear of each target. For each target that passes, it adds
 * the part outside the closed line and the part inside it to a layer and removes that target from
 * cutters. If any target fails, tracking restarts and the command stays open for the remaining
 * targets, with prevCursor used to restore the cursor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands
{
    public class SplitPolygonCommand : DrawCommandBase
    {
        public SplitPolygonCommand() { }

        public override string Name => "cmd_split_polygon";

        /// <summary>
        /// Holds the targets still to be split, not cutting shapes. Entries are removed as they are
        /// split, so a retried line only processes the rest.
        /// </summary>
        List<Geometry> cutters;
        /// <summary>
        /// Cursor captured at startup. OnCleanup puts it back, and so does the path where a
        /// rejected line keeps the command open.
        /// </summary>
        Cursor prevCursor;

        protected override void OnStartup()
        {
            AutoEnd = false;
            prevCursor = Manager.Cursor;

            // Only the 2D codes POLYGON and MULTIPOLYGON pass this filter, and any other
            // highlighted geometry is ignored.
            cutters = Manager.HighlightedGeometries().Where(geom => geom.GeometryCode == GeometryTypeCode.POLYGON || geom.GeometryCode == GeometryTypeCode.MULTIPOLYGON).ToList();
            if (cutters.Count() == 0)
            {
                MessageBox.Show("cmd_highlight_at_least_one_polygon_to_use_as_cutter", "cmd_split_error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                FireOnEnded();
                return;
            }

            AskForLineString();
        }

        /// <summary>
        /// Resets the tracked line to an empty LineStringZ and turns tracking on. It is used both
        /// at startup and after a rejected line.
        /// </summary>
        private void AskForLineString()
        {
            Manager.TrackedLineString = new LineStringZ();
            Manager.TrackingLineStringActive = true;
            Manager.FillTrackLineString = false;
            Manager.Prompt("cmd_prompt_draw_split_line");
        }

        protected override void OnCleanup()
        {
            Manager.TrackingLineStringActive = false;
            Manager.Cursor = prevCursor;
        }

        protected override void OnMouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A null list means startup never assigned targets, so the command just ends.
            if (cutters == null)
            {
                FireOnEnded();
                return;
            }

            // Capture the cutter linestring being drawn by the user
            var cutter = GetTrackedLinestring();
            // Tracking stops while the line is processed, and a rejected line turns it back on
            // through AskForLineString.
            Manager.TrackingLineStringActive = false;

            SPoint3D viewX = Manager.ActiveScene.ViewXVector;
            SPoint3D viewY = Manager.ActiveScene.ViewYVector;
                        
            bool redraw = false;
            try
            {
                // Loop through the geometries we are going to split
                // We could have picked multiple targets to split
                foreach (var target in cutters.ToList())
                {
                    // Determine the search buffer, we will use this to make sure our line being drawn is "long" enough
                    Geometry cutterProjection2D = target.Project(viewX, viewY);
                    // Diagonal of the target's bounding box, for example width 3 and height 4 give
                    // 5. The probe chords are twice this long so they reach past the target.
                    double targetWidth = Math.Sqrt(Math.Pow(target.Bounds().Width(), 2) + Math.Pow(target.Bounds().Height(), 2));
                    // Only the two ends of the drawn line are tested, not its interior vertices.
                    var firstPoint = cutter.VertexList[0];
                    var lastPoint = cutter.VertexList[cutter.VertexCount - 1];
                    LineString testChord = new LineString();
                    LineString testReturnChord = new LineString();
                    SPoint3D chordEnd = new SPoint3D();
                    SPoint3D returnEnd = new SPoint3D();
                    // Set only when a direction is found in which neither end's chord meets the
                    // projected target.
                    bool projectionIsFine = false;

                    // This loop seems weird but it tries to extend the drawn chord in each direction to make sure the cutter fully crosses the target
                    for (int i = -1; i <= 1; i++)
                    {
                        for (int j = -1; j <= 1; j++)
                        {
                            // i and j each run from -1 to 1, and skipping (0,0) leaves eight
                            // directions in the view plane: four along the axes and four
                            // diagonals.
                            if (i != 0 || j != 0)
                            {
                                // Example: with targetWidth 5, i = 1 and j = 0 move each end 10
                                // units along viewX, while the diagonals also add 10 units along
                                // viewY.
                                chordEnd = firstPoint + viewX * i * targetWidth * 2 + viewY * j * targetWidth * 2;
                                returnEnd = lastPoint + viewX * i * targetWidth * 2 + viewY * j * targetWidth * 2;

                                testChord = new LineStringZ(new SPoint3D[] { firstPoint, chordEnd }).Project(viewX, viewY) as LineString;
                                testReturnChord = new LineStringZ(new SPoint3D[] { lastPoint, returnEnd }).Project(viewX, viewY) as LineString;

                                // Both probe chords, projected to 2D, must give zero from
                                // Intersects against the projected target. The first such
                                // direction wins and stops the inner loop.
                                if (testChord.Intersects(cutterProjection2D) == 0 && testReturnChord.Intersects(cutterProjection2D) == 0)
                                {
                                    projectionIsFine = true;
                                    break;
                                }
                            }
                        }

                        // Leaves the outer loop as well, keeping chordEnd and the test chords from
                        // the passing direction.
                        if (projectionIsFine) break;
                    }

                    // After a full search without success the variables still hold the last
                    // direction tried, so only projectionIsFine tells a pass from a failure.
                    if (projectionIsFine && !chordEnd.IsNull && !returnEnd.IsNull && !testChord.IsNull && !testReturnChord.IsNull)
                    {
                        // Looks like the cutter is good, lets split the target
                        
                        Manager.Cursor = Cursors.WaitCursor;
                        target.Highlighted = false;
                        // Removing here does not disturb the loop, which walks a ToList copy of
                        // cutters.
                        cutters.Remove(target);

                        var cutterClosed = new LineStringZ(new List<SPoint3D>(cutter.Vertices).ToArray());
                        // The drawn line is closed into a ring so it can bound the splitter
                        // polygon.
                        cutterClosed.CloseInPlace();

                        var splitter = new PolygonZ(new[] { cutterClosed });

                        Geometry half1;
                        Geometry half2;

                        // Z-typed targets are flattened with Project2D before the overlay, while
                        // other targets are used as they are against the flattened splitter. In
                        // both cases half1 is the part outside the ring and half2 the part inside.
                        if (target.GeometryCode == GeometryTypeCode.MULTIPOLYGON_Z || target.GeometryCode == GeometryTypeCode.POLYGON_Z)
                        {
                            half1 = target.Project2D().Difference(splitter.Project2D());
                            half2 = target.Project2D().Intersection(splitter.Project2D());
                        }
                        else
                        {
                            half1 = target.Difference(splitter.Project2D());
                            half2 = target.Intersection(splitter.Project2D());
                        }

                        // When the new-object layer accepts graphic edits and has data, both
                        // pieces go there through AddNewGeometry. Otherwise they go into the
                        // target's own layer and take the target's attributes.
                        if (Manager.NewObjectlayer != null && Manager.NewObjectlayer.AllowGraphicEditing && Manager.NewObjectlayer.Data != null)
                        {
                            AddNewGeometry(half1, Name);
                            AddNewGeometry(half2, Name);
                        }
                        else
                        {
                            // The target's attribute row. If Tag is not a DataRow, dr is null and
                            // reading dr.Table throws into the catch below.
                            var dr = target.Tag as DataRow;
                            var layer = target.GetLayer();
                            var newRowA = layer.AddGeometry(half1) as DataRow;
                            var newRowB = layer.AddGeometry(half2) as DataRow;
                            for (int i = 0; i < dr.Table.Columns.Count; i++)
                            {
                                // Geometry and read-only columns are skipped, and every other
                                // column is copied by index into both new rows. This relies on the
                                // new rows having the same column layout as dr's table.
                                if (dr.Table.Columns[i].DataType == typeof(Geometry) || dr.Table.Columns[i].ReadOnly)
                                    continue;

                                newRowA[i] = dr[i];
                                newRowB[i] = dr[i];
                            }

                            var newlyAdded = new List<Geometry> { half1, half2 };
                            // Both pieces are recorded as one Added undo step under the command
                            // name.
                            Manager.SetUndoRows(UndoItem.State.Added, newlyAdded, Name);
                        }

                        Manager.FireHighlightedChanged();
                    }
                    else
                    {
                        // Ignore our target, the cutter did no intersect it.
                        MessageBox.Show("cmd_the_selected_line_is_not_valid_and_did_not_intersect_the_selected_target", "cmd_error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        Manager.RefreshScenes();
                        // A bad line restarts drawing, and the command stays active so the
                        // remaining targets can be split with a new line.
                        AskForLineString();
                        // Marks that the command must not end after the loop.
                        redraw = true;
                    }

                    // Remove the original target when splitting in place
                    if (SplitInPlace && projectionIsFine && !chordEnd.IsNull && !returnEnd.IsNull && !testChord.IsNull && !testReturnChord.IsNull)
                    {
                        // Runs only for targets that passed the chord test, after their pieces
                        // were added, so a rejected target is never deleted.
                        target.GetLayer().DeleteGeometry(target);
                        // This records the removed target as deleted.
                        Manager.SetUndoRows(UndoItem.State.Deleted, new List<Geometry> { target }, Name);
                    }

                    Manager.RefreshScenes();
                }
            }
            catch (Exception ex)
            {
                // Any exception stops the remaining targets. The message is the fixed text joined
                // directly to the exception text.
                MessageBox.Show("cmd_error_splitting" + ex.Message);
            }
            // Ends the command unless a rejected line reopened drawing. In that case only the
            // cursor is reset, and the next double-click retries the remaining targets.
            if (!redraw)
                FireOnEnded();
            else
                Manager.Cursor = prevCursor;
        }

        /// <summary>
        /// When true, each split target is deleted from its layer after its pieces are added.
        /// </summary>
        public bool SplitInPlace { get; set; } = false;
    }
}
