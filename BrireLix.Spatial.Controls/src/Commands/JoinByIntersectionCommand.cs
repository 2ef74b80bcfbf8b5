/*
 * Starts an intersection join through the multi-select layer operations for this manager and ends
 * once that call returns.
 */
namespace BrireLix.Spatial.Controls.Commands;

public class JoinByIntersectionCommand : BrireLix.Spatial.VU.Commands.CommandHandlerBase {

    public JoinByIntersectionCommand() {
    }

    #region IVUCommand Members

    public override string Name {
        get { return "zJoin By Intersection DEPRECATED"; }
    }

    #endregion

    #region Implementation

    protected override void OnStartup() {

        LayerOperationsFactory.GetMultiSelectLayerOperations(Manager).IntersectionJoin();

        this.FireOnEnded();
    }

    #endregion
}
