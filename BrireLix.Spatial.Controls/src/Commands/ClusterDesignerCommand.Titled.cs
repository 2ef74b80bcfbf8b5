/*
 * Shows the cluster designer form as one shared window. OnStartup reuses an open
 * frmClusterDesigner found in Application.OpenForms, making it visible and active, or creates one
 * bound to the manager and shows it owned by the active scene. The command ends right away,
 * leaving the form to run on its own.
 */
#region Using directives

using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.VU.Elements;
using System.Windows.Forms;
using BrireLix.SQL.Engine;
using BrireLix.Spatial;
#endregion
namespace BrireLix.Spatial.Controls.Commands
{
  public class ClusterDesignerCommand : CommandHandlerBase
  {
     #region Construction

     public ClusterDesignerCommand() : base()
     {
     }

     #endregion

     #region Properties

     public override string Name
     {
        get
        {
            return "Cluster Designer";
        }
     }
    
     #endregion

     #region Methods

     protected override void OnStartup()
     {
      
          frmClusterDesigner frmClusterDesigner = null;
          foreach (var frm in Application.OpenForms)
          {
              if (frm is frmClusterDesigner)
              {
                  frmClusterDesigner = frm as frmClusterDesigner;
                  break;
              }
          }
          if (frmClusterDesigner == null)
          {
              frmClusterDesigner = new frmClusterDesigner();
              frmClusterDesigner.Manager = Manager;
              frmClusterDesigner.Show(Manager.ActiveScene);
              frmClusterDesigner.LayerChanged += (s, i) =>
              {
              
              };
          
          }
          else
          {
            frmClusterDesigner.Activate();
            // Visible is set as well as calling Activate, so a form that was hidden rather than
            // closed appears again.
            frmClusterDesigner.Visible = true;
          }
          FireOnEnded();


    }
    
    /// <summary>
    /// The event is static, so its subscribers are shared by every instance of the command.
    /// </summary>
    public static event frmClusterDesigner.LayerChangedArgs UpdateLayerControl;

     #endregion
  }
}
