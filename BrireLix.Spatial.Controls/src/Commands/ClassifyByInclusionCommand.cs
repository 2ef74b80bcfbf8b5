/*
 * Opens the point-classification form as one shared window. OnStartup looks through the
 * application's open forms for an existing frmClassifyByInclusion and brings it forward if found.
 * Otherwise it builds one bound to the manager's current layer and shows it owned by the active
 * scene. The command ends at once in either case, so the form keeps working after the command has
 * finished.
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
using BrireLix.SQL.Engine;
using BrireLix.Spatial;
using BrireLix.Spatial.StandardForms;
#endregion
namespace BrireLix.Spatial.Controls.Commands
{
  public class ClassifyByInclusionCommand : CommandHandlerBase
  {
     #region Construction

     public ClassifyByInclusionCommand() : base()
     {
     }

     #endregion
     
     #region Properties

     public override string Name
     {
        get
        {
            return "Classify Points by Inclusion";
        }
     }

    
     #endregion
    
     #region Methods

     protected override void OnStartup()
     {
        frmClassifyByInclusion frmClassifyByInclusion = null;
        // Application.OpenForms is scanned so that repeated invocations reuse one window instead
        // of stacking copies.
        foreach (var frm in Application.OpenForms)
        {
            if (frm is frmClassifyByInclusion)
            {
                frmClassifyByInclusion = frm as frmClassifyByInclusion;
                break;
            }
        }
        if (frmClassifyByInclusion == null)
        {
            frmClassifyByInclusion = new frmClassifyByInclusion();
            // The layer is captured only when the form is created; reactivating an existing form
            // keeps whatever layer it was given before, even if the current layer has changed
            // since.
            frmClassifyByInclusion.LayerToClassify = Manager.CurrentLayer;
            frmClassifyByInclusion.Manager = Manager;
            FormHelpers.ShowAtCursor(frmClassifyByInclusion);
            frmClassifyByInclusion.Show(Manager.ActiveScene);
        }
        else
        {
          frmClassifyByInclusion.Activate();
        }
        FireOnEnded();
    }

     #endregion
  }
}
