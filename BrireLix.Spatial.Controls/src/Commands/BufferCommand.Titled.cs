/*
 * Hands the manager to the layer operations factory, runs its NewLayerWithinBufferDistance
 * operation, and ends the command as soon as that call returns.
 */
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Controls.Commands {

    public class BufferCommand : CommandHandlerBase {
        public BufferCommand() : base() {
        }

        public override string Name {
            get { return "Buffer tool..."; }
        }

        protected override void OnStartup() {
            LayerOperationsFactory.GetLayerOperations(Manager).NewLayerWithinBufferDistance();
            FireOnEnded();
        }
    }

}
