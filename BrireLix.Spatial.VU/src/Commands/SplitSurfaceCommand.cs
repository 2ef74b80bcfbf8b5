/*
 * Splits each highlighted polygon or multipolygon by a solid built from a closed shape the user
 * draws. OnStartup gathers the targets and starts line tracking. On double-click the tracked line
 * is closed into a polygon and extruded along the view's Z vector far enough to pass through every
 * target. Each target then yields two new geometries: the part outside that solid and the part
 * inside it. No check is made that the shape crosses a target, and the command ends after a single
 * double-click whether it succeeds or fails.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands
{
    public class SplitSurfaceCommand : DrawCommandBase
    {
        public SplitSurfaceCommand() { }

        public override string Name => "cmd_split_surface";

        /// <summary>
        /// Targets to split. They are assigned in OnStartup and never removed.
        /// </summary>
        List<Geometry> cutters;
        Cursor prevCursor;

        protected override void OnStartup()
        {
            AutoEnd = false;
            prevCursor = Manager.Cursor;

            cutters = Manager.HighlightedGeometries().Where(geom => geom != null && geom.GeometryCode == GeometryTypeCode.POLYGON || geom.GeometryCode == GeometryTypeCode.MULTIPOLYGON).ToList();
            if (cutters.Count() == 0)
            {
                MessageBox.Show("cmd_highlight_at_least_one_surface_to_use_as_cutter", "cmd_split_error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                FireOnEnded();
                return;
            }

            AskForLineString();
        }

        private void AskForLineString()
        {
            Manager.TrackedLineString = new LineStringZ();
            Manager.TrackingLineStringActive = true;
            Manager.FillTrackLineString = true;
            Manager.Prompt("cmd_prompt_draw_split_line");
        }

        protected override void OnCleanup()
        {
            Manager.TrackingLineStringActive = false;
            Manager.Cursor = prevCursor;
        }

        protected override void OnMouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (cutters == null)
            {
                FireOnEnded();
                return;
            }

            try
            {
                Geometry cutter = new PolygonZ(new[] { GetTrackedLinestring().Close() as LineStringZ });

                // Union of all targets' bounds. Aggregate without a seed needs at least one
                // element, so an empty list throws into the catch.
                BoundingBox worldBounds = cutters.Select(c => c.Bounds()).Aggregate((a, b) => a.Union(b));
                // High and low extents of that box along the view's Z vector.
                worldBounds.GetDotExtents(Manager.ActiveScene.ViewZVector, out var worldHigh, out var worldLow);
                
                cutter.Bounds().GetDotExtents(Manager.ActiveScene.ViewZVector, out var cutterHigh, out var cutterLow);
                
                // Example: targets spanning depth 0 to 10 and a flat cutter at depth 5 give
                // extrLow = 0 - 5 - 5 - 1 = -11 and extrHigh = 10 + 5 - 5 + 1 = 11. That is half
                // the targets' depth again on each side plus one unit, measured against the
                // cutter's own depth.
                double extrLow = worldLow - (worldHigh - worldLow) / 2 - cutterHigh - 1;
                double extrHigh = worldHigh + (worldHigh - worldLow) / 2 - cutterLow + 1;

                Geometry r = cutter.Extrude(Manager.ActiveScene.ViewZVector, extrLow, extrHigh, true, true);

                Manager.TrackingLineStringActive = false;

                foreach (var target in cutters)
                {
                    Manager.Cursor = Cursors.WaitCursor;
                    target.Highlighted = false;

                    // g1 is the part of the target outside the solid and g2 the part inside it.
                    // Neither result is checked before it is stored.
                    var g1 = target.Difference(r);
                    var g2 = target.Intersection(r);

                    // Same storage choice as the polygon split: the new-object layer if it accepts
                    // edits, otherwise the target's own layer, with its non-geometry, writable
                    // columns copied by index.
                    if (Manager.NewObjectlayer != null && Manager.NewObjectlayer.AllowGraphicEditing && Manager.NewObjectlayer.Data != null)
                    {
                        AddNewGeometry(g1, Name);
                        AddNewGeometry(g2, Name);
                    }
                    else
                    {
                        var dr = target.Tag as DataRow;
                        var layer = target.GetLayer();
                        var newRowA = layer.AddGeometry(g1) as DataRow;
                        var newRowB = layer.AddGeometry(g2) as DataRow;
                        for (int i = 0; i < dr.Table.Columns.Count; i++)
                        {
                            if (dr.Table.Columns[i].DataType == typeof(Geometry) || dr.Table.Columns[i].ReadOnly)
                                continue;

                            newRowA[i] = dr[i];
                            newRowB[i] = dr[i];
                        }

                        var newlyAdded = new List<Geometry> { g1, g2 };
                        Manager.SetUndoRows(UndoItem.State.Added, newlyAdded, Name);
                    }

                    // With SplitInPlace, the original is deleted after its pieces are stored and
                    // is recorded as a separate Deleted undo step.
                    if (SplitInPlace)
                    {
                        target.GetLayer().DeleteGeometry(target);
                        // This records the removed target as deleted.
                        Manager.SetUndoRows(UndoItem.State.Deleted, new List<Geometry> { target }, Name);
                    }
                }

                Manager.RefreshScenes();
            }
            catch (Exception ex)
            {
                MessageBox.Show("cmd_error_splitting" + ex.Message);
            }
            // Reached both after success and after a caught exception.
            FireOnEnded();
        }

        public bool SplitInPlace { get; set; } = false;
    }
}
