/*
 * Starts contouring of a variable by handing the work to the layer-operations object that
 * LayerOperationsFactory provides for this manager, then ends the command. The command keeps no
 * state of its own. Whatever input the contour step needs is gathered inside ContourAVariable, and
 * FireOnEnded runs once that call returns.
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
  public class ContourVariableCommand : CommandHandlerBase
  {
    #region Construction

    public ContourVariableCommand() : base()
    {
    }

    #endregion
   
    #region Properties

    public override string Name
    {
      get
      {
        return "Contour a Variable";
      }
    }

    #endregion
    
    #region Methods

    protected override void OnStartup()
    {
        LayerOperationsFactory.GetLayerOperations(Manager).ContourAVariable();
        FireOnEnded();
    }

    #endregion
  }
}
