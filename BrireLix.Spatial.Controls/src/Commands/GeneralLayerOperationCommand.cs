/*
 * Hands the work to the manager's layer operations, which create a new layer from an operation,
 * and ends as soon as that call returns.
 */
namespace BrireLix.Spatial.Controls.Commands;

public class GeneralLayerOperationCommand : BrireLix.Spatial.VU.Commands.CommandHandlerBase {

    public GeneralLayerOperationCommand() {
    }

    #region IVUCommand Members

    public override string Name {
        get { return "<STR_GeneralSelectionQuery>"; }
    }

    #endregion

    #region Implementation

    protected override void OnStartup() {

        LayerOperationsFactory.GetLayerOperations(Manager).NewLayerFromOperation();

        this.FireOnEnded();
    }

    #endregion
}
