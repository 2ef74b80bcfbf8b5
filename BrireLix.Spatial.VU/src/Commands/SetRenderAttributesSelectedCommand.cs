/*
 * Applies the manager's current draw and border render attributes to every highlighted
 * user-editable geometry in one step, marks their data rows modified, and records an undo entry;
 * all of the work runs in OnStartup, which ends the command when done.
 */
using System;
using BrireLix.Spatial.VU.Scene;
using System.Windows.Forms;
using System.Linq;
using System.Data;

namespace BrireLix.Spatial.VU.Commands
{
    public class SetRenderAttributesSelectedCommand : CommandHandlerBase
    {

        public SetRenderAttributesSelectedCommand()
        {

        }
        public override string Name
        {
            get { return "Set render attributes of selected"; }
        }
        protected override void OnStartup()
        {
            var h = Scene.Functions.GetHighlightedEditableGeometries(Manager);
            if (h.Count() == 0)
            {
                MessageBox.Show("There are no user editable geometries selected.", "User Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                FireOnEnded();
                return;
            }
            RenderAttributes drawRa = null;
            RenderAttributes drawRaO = null;
            // When UserLayerRenderAttributes is set both stay null and the geometries' source
            // attributes are set to null; otherwise a single clone of each is shared by all
            // selected geometries.
            if (!Manager.UserLayerRenderAttributes)
            {
                drawRa = (Manager.DrawRenderAttributes).Clone();
                drawRaO = (Manager.DrawBorderRenderAttributes).Clone();
            }
            for (int s = 0; s < h.Count; s++)
            {
                var g = h[s];

                Layer.FromObject(g.Tag as DataRow);
                {
                    g.SourceRenderAttributes = drawRa;
                    g.SourceBorderRenderAttributes = drawRaO;
                    {
                        var dt = g.Tag as DataRow;
                        // DataRow.SetModified is only valid on Unchanged rows, so Added rows keep
                        // their state and unchanged rows now report Modified.
                        if (dt != null && dt.RowState == DataRowState.Unchanged)
                            dt.SetModified();
                    }
                }
            }
            // The undo entry is recorded only after every geometry has been changed, and it is
            // passed Name.
            Manager.SetUndoRows(UndoItem.State.Modified, h, Name);
            Manager.RefreshScenes();
            FireOnEnded();
        }
    }
}
