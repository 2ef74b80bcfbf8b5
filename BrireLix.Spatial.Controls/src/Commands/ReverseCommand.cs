/*
 * Reverses the vertex order of every highlighted editable line string or multi line string. It
 * records undo rows first and marks unchanged data rows as modified. All the work happens in
 * OnStartup, and the command ends itself whether it finishes, finds nothing to do or fails.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.VU.Scene;

namespace BrireLix.Spatial.Controls.Commands
{
    public class ReverseCommand : DrawCommandBase
    {
        public override string Name => "Reverse";

        protected override void OnStartup()
        {
            // Only the four line geometry types qualify; any other selected geometries are
            // ignored.
            var geoms = Manager.GetHighlightedEditableGeometries().Where(g => g.GeometryCode == GeometryTypeCode.LINESTRING || g.GeometryCode == GeometryTypeCode.LINESTRING_Z || g.GeometryCode == GeometryTypeCode.MULTILINESTRING || g.GeometryCode == GeometryTypeCode.MULTILINESTRING_Z);

            if (geoms.Count() == 0)
            {
                MessageBox.Show("No editable line strings selected");
                FireOnEnded();
                return;
            }

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // The undo state must be captured before any geometry is reversed.
                Manager.SetUndoRows(UndoItem.State.Modified, geoms, "Reverse");
                foreach (var geom in geoms)
                {
                    // Reverse is called on the object returned by BaseObject, chosen by that
                    // object's own GeometryCode.
                    var simpleGeom = geom.BaseObject();
                    if (simpleGeom.GeometryCode == GeometryTypeCode.LINESTRING)
                        (simpleGeom as LineString).Reverse();
                    else if (simpleGeom.GeometryCode == GeometryTypeCode.LINESTRING_Z)
                        (simpleGeom as LineStringZ).Reverse();
                    else if (simpleGeom.GeometryCode == GeometryTypeCode.MULTILINESTRING_Z)
                        (simpleGeom as MultiLineStringZ).Reverse();
                    else if (simpleGeom.GeometryCode == GeometryTypeCode.MULTILINESTRING)
                        (simpleGeom as MultiLineString).Reverse();

                    var row = (geom.Tag as System.Data.DataRow);
                    if (row != null)
                    {
                        // SetModified is only valid on Unchanged rows, so rows that are Added or
                        // already Modified keep their state.
                        if (row.RowState == System.Data.DataRowState.Unchanged)
                        {
                            row.SetModified();
                        }
                    }
                }
                Manager.RefreshScenes();
            }
            catch (Exception ex)
            {
                // A failure is reported in a message box. The wait cursor is still reset and the
                // command still ends.
                MessageBox.Show("Failed: " + ex.Message);
            }
            Cursor.Current = Cursors.Default;
            FireOnEnded();
        }
    }
}
