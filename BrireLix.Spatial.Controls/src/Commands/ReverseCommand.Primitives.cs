/*
 * Reverses, in place, the vertex order of highlighted editable LineString, LineStringZ,
 * MultiLineString and MultiLineStringZ geometries. The undo state is recorded before any geometry
 * is changed. Each Unchanged data row is then marked Modified so the edit counts as a pending
 * change, and the scenes are refreshed. Errors are shown in a message box, and the command always
 * ends itself.
 */
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.Commands
{
    /// <summary>
    /// A command to reverse highlighted linestrings
    /// </summary>
    public class ReverseCommand : DrawCommandBase
    {
        public ReverseCommand()
            : base()
        {
        }

        /// <summary>
        ///		Gets the name of this command.
        /// </summary>
        /// <value></value>
        public override String Name
        {
            get { return "Reverse"; }
        }

        /// <summary>
        ///		Called when this <see cref = "ICommand" />'s usage starts.
        /// </summary>
        protected override void OnStartup()
        {
            // The filter tests the wrapper's GeometryCode while the switch below tests
            // BaseObject()'s. The query is not materialised, so Count(), SetUndoRows and the loop
            // each enumerate it again.
            var highlightedEditableGeometries = Manager.GetHighlightedEditableGeometries().Where(e => e.GeometryCode == Primitives.GeometryTypeCode.LineString || e.GeometryCode == Primitives.GeometryTypeCode.LineStringZ || e.GeometryCode == Primitives.GeometryTypeCode.MultiLineString || e.GeometryCode == Primitives.GeometryTypeCode.MultiLineStringZ);

            if (highlightedEditableGeometries.Count() == 0)
            {
                MessageBox.Show("No Highlighted geometries to reverse");

                FireOnEnded();

                return;
            }

            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // The undo rows are captured before the loop, so the undo state holds the original
                // vertex order.
                Manager.SetUndoRows(UndoItem.State.Modified, highlightedEditableGeometries, "Reverse");

                foreach (var item in highlightedEditableGeometries)
                {
                    var geom = item.BaseObject();

                    // The cast matches the switch case, so each geometry is reversed by its own
                    // type's Reverse method.
                    switch (geom.GeometryCode)
                    {
                        case Primitives.GeometryTypeCode.LineString:
                            (geom as Primitives.LineString).Reverse();
                            break;

                        case Primitives.GeometryTypeCode.LineStringZ:
                            (geom as Primitives.LineStringZ).Reverse();
                            break;

                        case Primitives.GeometryTypeCode.MultiLineStringZ:
                            (geom as Primitives.MultiLineStringZ).Reverse();
                            break;

                        case Primitives.GeometryTypeCode.MultiLineString:
                            (geom as Primitives.MultiLineString).Reverse();
                            break;
                    }

                    // Only Unchanged rows are marked Modified. Added or already Modified rows keep
                    // their state, since SetModified applies to unchanged rows.
                    var dataRow = item.Tag as DataRow;
                    if (dataRow != null)
                        if (dataRow.RowState == DataRowState.Unchanged)
                            dataRow.SetModified();
                }

                Manager.RefreshScenes();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error performing BindHather action\r\n" + ex.Message);
            }

            Cursor.Current = Cursors.Default;

            FireOnEnded();
        }
    }
}
