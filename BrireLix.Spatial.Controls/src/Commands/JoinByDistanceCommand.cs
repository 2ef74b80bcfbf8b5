/*
 * Starts a distance join through the multi-select layer operations for this manager and ends once
 * that call returns.
 */
namespace BrireLix.Spatial.Controls.Commands;

public class JoinByDistanceCommand : BrireLix.Spatial.VU.Commands.CommandHandlerBase {

    public JoinByDistanceCommand() {
    }

    #region IVUCommand Members

    public override string Name {
        get { return "zJoin By Distance DEPRECATED"; }
    }

    #endregion

    #region Implementation

    protected override void OnStartup() {

        LayerOperationsFactory.GetMultiSelectLayerOperations(Manager).DistanceJoin();

        this.FireOnEnded();
    }

    #endregion
}
