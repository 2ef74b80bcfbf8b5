/*
 * Opens the sequential-ID form for the manager's current layer, or shows a message and ends when
 * there is no current layer. An already open frmCreateIDs is made visible and activated instead of
 * creating another one. The command ends immediately, so the form runs on its own.
 */
#region Using directives

using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.VU.Scene;
using BrireLix.Spatial.VU.Elements;
using BrireLix.Spatial;
#endregion

namespace BrireLix.Spatial.Controls.Commands
{
  public class CreateIDCommand : CommandHandlerBase
  {
     #region Construction

     public CreateIDCommand() : base()
     {
     }

     #endregion

     #region Properties

     public override string Name
     {
        get
        {
            return "Create Sequential ID";
        }
     }

    
     #endregion
    
     #region Methods

    protected override void OnStartup()
    {
        var lyr = Manager.CurrentLayer;
        if (lyr == null)
        {
            MessageBox.Show("There is no current layer.  Please set one and try again.");
            FireOnEnded();
            return;
        }
        frmCreateIDs frm = null;
        foreach (var frmOpen in System.Windows.Forms.Application.OpenForms)
        {
            if (frmOpen is frmCreateIDs)
            {
                frm = frmOpen as frmCreateIDs;
                break;
            }
        }
        if (frm == null)
        {
            frm = new frmCreateIDs();
            // Only a new form gets the layer; a reused form keeps the layer it was opened with,
            // even if the current layer has changed since.
            frm.Layer = lyr;
            frm.Show(Manager.ActiveScene);
        }
        else
        {
            frm.Activate();
            frm.Visible = true;
        }
        FireOnEnded();


    }

    public static event frmAutoCluster.LayerChangedArgs UpdateLayerControl;
    #endregion
  }
}
