/*
 * Opens the drape form in viewplane mode, reusing only an open frmDrape whose DrapeViewplane flag
 * is true, so it can sit alongside a normal drape window of the same class. A new form is flagged,
 * retitled, placed at the cursor and shown owned by the active scene. The command then ends at
 * once.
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
  public class DrapeToViewplaneCommand : CommandHandlerBase
  {
     #region Construction

     public DrapeToViewplaneCommand() : base()
     {
     }

     #endregion

     #region Properties

     public override string Name
     {
        get
        {
            return "Drape Highlighted Geometries To Viewplane";
        }
     }

    
     #endregion
    
     #region Methods

    protected override void OnStartup()
    {
        frmDrape frmDrape = null;
        foreach (var frm in Application.OpenForms)
        {
            if (frm is frmDrape && ((frmDrape)frm).DrapeViewplane)
            {
                frmDrape = frm as frmDrape;
                break;
            }
        }
        if (frmDrape == null)
        {
            frmDrape = new frmDrape();
            // The flag is set before Show, and later startups match on it to find this window
            // again. The title tells it apart from the ordinary drape form.
            frmDrape.DrapeViewplane = true;
            frmDrape.Manager = Manager;
            frmDrape.Text = "Drape To Viewplane";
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
