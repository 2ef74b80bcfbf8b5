// ViewLayerDataCommand as the plain-text bundle src/Commands/ShowPaletteCommand.cs holds it (that bundle and
// AddMenusCommand.cs stay out: their other classes are built from their own files); the layer panel starts it.
using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Controls.Commands
{
    /// <summary>
    /// Shows the current layer's data in a grid window, keeping one grid per layer rather than one
    /// overall.
    /// </summary>
    public class ViewLayerDataCommand : CommandHandlerBase
    {
        public override string Name
        {
            get { return "ViewLayerData"; }
        }

        #region CommandHandlerBase

        protected override void OnStartup()
        {
            try
            {
                Layer layer = Manager.CurrentLayer;

                // A missing layer and a layer whose Data is null each end the command with a
                // message, and neither opens a grid.
                if (layer == null)
                {
                    MessageBox.Show("Please select a layer");
                    FireOnEnded();
                    return;
                }
                if (layer.Data != null)
                {
                    frmGrid frm = null;

                    foreach (object o in Application.OpenForms)
                    {
                        // The match checks both type and Layer, so grids for other layers are
                        // skipped and several grids can be open at once.
                        if (o is frmGrid && (o as frmGrid).Layer == layer)
                        {
                            frm = o as frmGrid;
                            break;
                        }
                    }

                    if (frm == null)
                    {
                        frm = new frmGrid();

                        frm.Manager = this.Manager;
                        frm.Layer = layer;
                        // The caption is built from the layer's Description when the grid is
                        // created; a reused grid keeps its existing caption.
                        frm.Text = "Layer Data: " + layer.Description;

                        frm.Show(Manager.ActiveScene);
                    }
                    else
                    {
                        // A reused grid has RefreshData called on it before it is brought forward.
                        frm.RefreshData();
                        frm.TopLevel = true;
                        frm.Activate();
                    }

                    // The null-conditional call skips the notification when Manager is null. It
                    // runs for both new and reused grids.
                    Manager?.FireUIWindowsChanged();
                    FireOnEnded();
                }
                else
                {
                    MessageBox.Show("Selected layer has no data");
                    FireOnEnded();
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to show layer data: " + ex.Message);
            }
        }

        #endregion CommandHandlerBase
    }
}
