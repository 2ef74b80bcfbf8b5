/*
 * Runs the grid operation from the manager's layer operations. FireOnEnded runs only after
 * GridData returns.
 */
using System.Windows.Forms;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.Commands
{
    public class GridDataCommand : CommandHandlerBase {

        public GridDataCommand() {
        }

        #region IVUCommand Members

        public override string Name {
            get { return "<STR_GridOperation>"; }
        }

        #endregion

        #region Implementation

        protected override void OnStartup() {

            LayerOperationsFactory.GetLayerOperations(this.Manager).GridData();

            this.FireOnEnded();
        }

        #endregion
    }
}
