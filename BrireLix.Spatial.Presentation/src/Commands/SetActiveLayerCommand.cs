using System.Windows.Forms;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Presentation.Commands
{
    /// <summary>
    /// Sets the active layer to be the one that is clicked on. If already active, clears it.
    /// </summary>
    public class SetActiveLayerCommand : CommandHandlerBase
    {
        private dxSpatialScene m_ucScene;

        public SetActiveLayerCommand() { }

        public override string Name
        {
            get { return "SetActiveLayer"; }
        }

        /// <summary>
        /// Gets or sets value of the ucScene property
        /// </summary>
        public dxSpatialScene ucScene
        {
            get { return m_ucScene; }
            set { m_ucScene = value; }
        }

        protected override void OnStartup()
        {
            var layer = Manager.CurrentLayer;
            if (layer == null)
            {
                MessageBox.Show("No layer is selected");
                FireOnEnded();
                return;
            }

            // Toggles the layer: choosing the one that already receives new objects sets it to
            // null, so no layer receives them.
            if (layer != Manager.NewObjectlayer)
            {
                Manager.NewObjectlayer = layer;
            }
            else
            {
                Manager.NewObjectlayer = null;
            }

            FireOnEnded();
        }
    }
}
