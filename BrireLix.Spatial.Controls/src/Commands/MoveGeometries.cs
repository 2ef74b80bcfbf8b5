/*
 * Moves the selected geometries through a modeless point-placement window. Startup gathers every
 * highlighted, visible geometry across all layers and their descendants. It refuses to run if any
 * of them sits in a layer that disallows graphic editing, and records undo rows before handing the
 * list to the window. The command ends when that window closes.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.Controls;

namespace BrireLix.Spatial.Controls.Commands
{
    public class MoveGeometries:CommandHandlerBase
    {
        public override string Name
        {
            get { return "Move"; }
        }

        frmPlacePoint frmPP;

        /// <summary>
        /// Creates the window only when asked to show it and none exists; once it exists, later
        /// calls just toggle its visibility.
        /// </summary>
        private void ShowMoveObject(bool show)
        {
            if (frmPP == null)
            {
                if (show)
                {
                    frmPP = new frmPlacePoint();
                    frmPP.Manager = Manager;
                    frmPP.FormClosed += frmPP_FormClosed;
                    frmPP.Show(Manager.ActiveScene);
                }
            }
            else
            {
                frmPP.Visible = show;
            }
        }

        private void frmPP_FormClosed(object sender, FormClosedEventArgs e)
        {
            FireOnEnded();
        }
        
        protected override void OnStartup()
        {
            List<Geometry> edited = new List<Geometry>();
            foreach (BrireLix.Spatial.VU.Layer l in Manager.LayerSet.ItemsPlusDescendents)
            {
                foreach (Geometry g in l.AllGeometries)
                {
                    if (g.Highlighted&& g.Visible)
                    {
                        // One non-editable layer aborts the whole move, even when the other
                        // selected items are editable.
                        if (!l.AllowGraphicEditing)
                        {
                            System.Windows.Forms.MessageBox.Show("Layer: " + l.Description + " does not allow editing. Please unselect items from this layer or enable editing for it");
                            FireOnEnded();
                            return;
                        }
                        edited.Add(g);
                    }
                }
            }
            if (edited.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show("Please select geometries to move");
                FireOnEnded();
                return;
            }
            // Undo rows are recorded with the Edit state before the window can change anything.
            Manager.SetUndoRows(UndoItem.State.Edit, edited, "Move");

            ShowMoveObject(true);
            frmPP.SetEditedGeometries(edited);
            frmPP.EditMarker = null;
            frmPP.Text = "Moving object";
            Manager.RefreshScenes();
        }

        protected override void OnCleanup()
        {
            if (frmPP != null)
            {
                if (frmPP.Visible)
                {
                    // Cleanup detaches the FormClosed handler, which ends the command, so it
                    // doesn't fire here.
                    frmPP.Hide();
                }
                frmPP.FormClosed -= frmPP_FormClosed;
                frmPP.Dispose();
            }
            frmPP = null;
        }
    }
}
