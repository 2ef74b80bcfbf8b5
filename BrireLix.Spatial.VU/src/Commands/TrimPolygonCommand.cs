/*
 * Cuts the region of a user-drawn shape out of each highlighted polygon on an editable layer and
 * replaces each one in its layer. OnStartup gathers 2D and Z polygon targets and starts line
 * tracking. On double-click the tracked line becomes both a flat Polygon and a PolygonZ. Each
 * target has the matching shape subtracted: the flat one for 2D codes and the Z one for Z codes.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands
{
    public class TrimPolygonCommand : DrawCommandBase
    {
        public TrimPolygonCommand() { }

        public override string Name => "cmd_trim_polygon";

        System.Collections.Generic.List<Geometry> toTrim;
        Cursor prevCursor;

        protected override void OnStartup()
        {
            prevCursor = Manager.Cursor;

            // Accepts both the 2D and the Z polygon codes, unlike the split commands.
            toTrim = Scene.Functions.GetHighlightedEditableGeometries(Manager).Where(geom => geom.GeometryCode == GeometryTypeCode.POLYGON || geom.GeometryCode == GeometryTypeCode.MULTIPOLYGON
                || geom.GeometryCode == GeometryTypeCode.POLYGON_Z || geom.GeometryCode == GeometryTypeCode.MULTIPOLYGON_Z).ToList();
            if (toTrim.Count() == 0)
            {
                MessageBox.Show("cmd_highlight_at_least_one_polygon_on_editable_layer", "cmd_error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                FireOnEnded();
                return;
            }

            Manager.TrackedLineString = new LineStringZ();
            Manager.TrackingLineStringActive = true;
            Manager.FillTrackLineString = true;
            Manager.Prompt("cmd_prompt_draw_line_shape");
        }

        protected override void OnCleanup()
        {
            Manager.TrackingLineStringActive = false;
            Manager.Cursor = prevCursor;
        }

        protected override void OnMouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (toTrim == null)
            {
                FireOnEnded();
                return;
            }

            Manager.Cursor = Cursors.WaitCursor;

            var trackedLineStrng = Manager.TrackedLineString;            
            Manager.TrackingLineStringActive = false;

            // The same tracked line gives the 2D shape for flat targets and the 3D shape for Z
            // targets.
            var line = new Polygon(new[] { trackedLineStrng.Project2D() as LineString });
            var area = new PolygonZ(new[] { trackedLineStrng });

            var newGeoms = new System.Collections.Generic.List<Geometry>();
            // The undo entry for all targets is recorded before any ReplaceGeometry call below.
            Manager.SetUndoRows(UndoItem.State.Modified, toTrim, Name);

            for (int i = 0; i < toTrim.Count; i++)
            {
                var target = toTrim[i];
                target.Highlighted = false;

                // The layer is found from the target's DataRow. A null layer or a null difference
                // leaves that target as it was, though it is still unhighlighted.
                var layer = Layer.FromObject(target.Tag as DataRow);

                Geometry result;
                if (target.GeometryCode == GeometryTypeCode.MULTIPOLYGON || target.GeometryCode == GeometryTypeCode.POLYGON)
                {
                    result = target.Difference(line);
                }
                else
                {
                    result = target.Difference(area);
                }

                if (layer != null && result != null)
                {
                    // Puts the result in place of the original rather than adding it beside the
                    // original.
                    layer.ReplaceGeometry(target, result);
                    newGeoms.Add(result);
                }
            }

            Manager.RefreshScenes();
            FireOnEnded();
        }
    }
}
