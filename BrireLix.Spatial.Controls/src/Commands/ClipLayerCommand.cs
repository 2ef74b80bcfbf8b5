/*
 * Runs the layer clip operation through the layer-operations object that LayerOperationsFactory
 * returns for the current manager, then signals that the command has ended. All user interaction
 * and clipping happen inside that call, and FireOnEnded runs only after it returns.
 */
#region Using directives

using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.VU.Scene;
using BrireLix.Spatial.VU.Elements;
using BrireLix.Spatial.VU.Events;
using BrireLix.Spatial.Controls.Forms;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial;
using BrireLix.Spatial.StandardForms;

#endregion

namespace BrireLix.Spatial.Controls.Commands
{
  public class ClipLayerCommand : CommandHandlerBase
  {
     #region Construction

     public ClipLayerCommand() : base()
     {
     }

     #endregion

     #region Properties
     public override string Name
     {
        get
        {
            return "Clip Layer";
        }
     }
    
    
     #endregion
    
     #region Methods
    
     protected override void OnStartup()
     {
        LayerOperationsFactory.GetLayerOperations(Manager).ClipLayer();
        FireOnEnded();
    }

     #endregion
  }
}
