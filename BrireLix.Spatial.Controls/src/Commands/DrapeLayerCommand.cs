/*
 * Drapes a layer by calling Drape on the layer-operations object that LayerOperationsFactory
 * returns for the manager, then ends the command. The command holds no state, and any prompting or
 * processing takes place inside that call before FireOnEnded runs.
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
  public class DrapeLayerCommand : CommandHandlerBase
  {
     #region Construction

     public DrapeLayerCommand() : base()
     {
     }

     #endregion

     #region Properties

     public override string Name
     {
        get
        {
            return "Drape Layer";
        }
     }


    #endregion
    
     #region Methods
    
     protected override void OnStartup()
     {
        LayerOperationsFactory.GetLayerOperations(Manager).Drape();
        FireOnEnded();
    }

     #endregion
  }
}
