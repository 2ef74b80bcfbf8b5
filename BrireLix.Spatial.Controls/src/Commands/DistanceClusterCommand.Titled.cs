/*
 * Shows the named-distance clustering form as one shared window. OnStartup finds an open
 * frmDistanceCluster in Application.OpenForms and makes it visible and active, or creates one
 * bound to the manager and shows it owned by the active scene. FireOnEnded follows in both cases,
 * so the form outlives the command.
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
  public class DistanceClusterCommand : CommandHandlerBase
  {
     #region Construction

     public DistanceClusterCommand() : base()
     {
     }

     #endregion

     #region Properties

     public override string Name
     {
        get
        {
            return "Cluster By Named Distance";
        }
     }

    
     #endregion
    
     #region Methods

     protected override void OnStartup()
     {
      
          frmDistanceCluster frmDistanceCluster = null;
          foreach (var frm in Application.OpenForms)
          {
              if (frm is frmDistanceCluster)
              {
                  frmDistanceCluster = frm as frmDistanceCluster;
                  break;
              }
          }
          if (frmDistanceCluster == null)
          {
              frmDistanceCluster = new frmDistanceCluster();
              frmDistanceCluster.Manager = Manager;
              frmDistanceCluster.Show(Manager.ActiveScene);
              frmDistanceCluster.LayerChanged += (s, i) =>
              {
              
              };
          
          }
          else
          {
            frmDistanceCluster.Activate();
            // Setting Visible as well as calling Activate brings back a form that was hidden
            // rather than closed.
            frmDistanceCluster.Visible = true;
          }
          FireOnEnded();


    }
    
    /// <summary>
    /// The event is static, so it is shared by every instance of the command.
    /// </summary>
    public static event frmDistanceCluster.LayerChangedArgs UpdateLayerControl;

     #endregion
  }
}
