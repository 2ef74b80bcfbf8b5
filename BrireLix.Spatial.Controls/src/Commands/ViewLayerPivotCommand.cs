/*
 * Shows a pivot window for the current layer's data, one window per layer, and activates an
 * existing one instead of opening a second. No layer selected, or a layer without data, produces a
 * message instead. The manager is told that the UI windows changed whether the form is new or
 * reused. Errors while opening are shown in a message box.
 */
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.VU.DynamicTrees;
using BrireLix.Spatial.Controls.Forms;

namespace BrireLix.Spatial.Controls.Commands
{
    public class ViewLayerPivotCommand : CommandHandlerBase
    {
        public override string Name
        {
            get { return "ViewLayerPivot"; }
        }
        protected override void OnStartup()
        {
            try
            {
                var layer = Manager.CurrentLayer;
                if (layer == null)
                {
                    MessageBox.Show("Please select a layer");
                    FireOnEnded();
                    return;
                }
                if (layer.Data != null)
                {
                    frmPivot dlg = null;

                    foreach (Form frm in Application.OpenForms)
                    {
                        // Matching on Layer lets pivots of different layers coexist while the same
                        // layer reuses its window.
                        if (frm is frmPivot && (frm as frmPivot).Layer == layer)
                        {
                            dlg = frm as frmPivot;
                            break;
                        }
                    }

                    if (dlg == null)
                    {
                        // Unlike most tool windows here, the pivot form is not given the manager;
                        // it receives only the layer.
                        dlg = new frmPivot();
                        dlg.Layer = layer;
                        dlg.Text = "Pivot: " + layer.Description;
                        dlg.Show(Manager.ActiveScene);
                    }
                    else
                    {
                        dlg.TopLevel = true;
                        dlg.Activate();
                    }
                    // This notification is sent on both paths, so a reactivated pivot triggers it
                    // as well.
                    Manager?.FireUIWindowsChanged();
                    FireOnEnded();
                }
                else
                {
                    MessageBox.Show("Selected layer has no data");
                    FireOnEnded();
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Unable to show layer pivot: " + ex.Message);
            }
        }
    }
}
