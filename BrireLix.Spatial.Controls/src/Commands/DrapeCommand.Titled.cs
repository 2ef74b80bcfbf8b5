/*
 * Opens the drape form for the highlighted geometries, reusing an open frmDrape only when its
 * DrapeViewplane flag is false. The same form class serves the viewplane variant, so this check
 * keeps a viewplane drape window from being taken over. A new form is placed at the cursor and
 * shown owned by the active scene.
 */
#region Using directives

using System.Windows.Forms; 
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Scene;
using BrireLix.Spatial.VU.Stylers;
using BrireLix.Spatial.VU.Renderers;
using BrireLix.Spatial.VU.Editors;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.VU.Renderers.ThreeD;
using BrireLix.Spatial.VU.Renderers.Map;
using BrireLix.Spatial.VU.Elements;
using BrireLix.Spatial.VU.Behaviors;
using BrireLix.Spatial.VU.DrawArea;
using BrireLix.Spatial.Controls.Forms;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial;
using BrireLix.Spatial.StandardForms;
#endregion
namespace BrireLix.Spatial.Controls.Commands
{
  public class DrapeCommand : CommandHandlerBase
  {
     #region Construction

     public DrapeCommand() : base()
     {
     }

     #endregion

     #region Properties

     public override string Name
     {
        get
        {
            return "Drape Highlighted Geometries";
        }
     }

    
     #endregion
    
     #region Methods

    protected override void OnStartup()
    {
        frmDrape frmDrape = null;
        foreach (var frm in Application.OpenForms)
        {
            // The cast runs only after the is test succeeds, because && short-circuits.
            if (frm is frmDrape && !((frmDrape)frm).DrapeViewplane)
            {
                frmDrape = frm as frmDrape;
                break;
            }
        }
        if (frmDrape == null)
        {
            frmDrape = new frmDrape();
            frmDrape.Manager = Manager;
            FormHelpers.ShowAtCursor(frmDrape);
            frmDrape.Show(Manager.ActiveScene);
        }
        else
          frmDrape.Activate();
        FireOnEnded();
    }

     #endregion
  }
}
