/*
 * Opens the string-comparison form, reusing one that is already open. OnStartup searches
 * Application.OpenForms for a frmCompareStrings and activates it if found; otherwise it creates
 * one, gives it the manager and shows it owned by the active scene. FireOnEnded is called in both
 * branches, so the command finishes while the form stays open.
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
  public class CompareStringsCommand : CommandHandlerBase
  {
     #region Construction

     public CompareStringsCommand() : base()
     {
     }

     #endregion

     #region Properties

     public override string Name
     {
        get
        {
            return "Compare Strings";
        }
     }

    
     #endregion
    
     #region Methods

    protected override void OnStartup()
    {
        frmCompareStrings frmCompareStrings = null;
        foreach (var frm in Application.OpenForms)
        {
            if (frm is frmCompareStrings)
            {
                frmCompareStrings = frm as frmCompareStrings;
                break;
            }
        }
        if (frmCompareStrings == null)
        {
            frmCompareStrings = new frmCompareStrings();
            frmCompareStrings.Manager = Manager;
            // Unlike the drape and classify commands, this one does not place the new form at the
            // cursor, and on reuse it only calls Activate without setting Visible.
            frmCompareStrings.Show(Manager.ActiveScene);
        }
        else
          frmCompareStrings.Activate();
        FireOnEnded();
    }

     #endregion
  }
}
