/*
 * Saves the current layer to a .map file the user chooses. The dialog starts at the layer's
 * existing path; the chosen path is stored on the layer and ucScene writes the file.
 * SaveLayerFileCommand switches to this command when the layer has no path yet.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Presentation.Commands
{
    public class SaveLayerFileAsCommand : CommandHandlerBase
    {
        private dxSpatialScene m_ucScene;

        public SaveLayerFileAsCommand() { }

        public override string Name
        {
            get { return "SaveLayerFileAs"; }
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
                System.Windows.Forms.MessageBox.Show("No layer is selected");
                FireOnEnded();
                return;
            }

            // DefaultExt adds ".map" when the user types a name without an extension.
            var saveFileDialog = new SaveFileDialog {Title = @"Save Map File", DefaultExt = "map", Filter = @"Map files (*.map)|*.map"};
            saveFileDialog.FileName = layer.Path;
            if (saveFileDialog.ShowDialog(Manager.ActiveScene) == DialogResult.OK)
            {
                try
                {
                    // The path is assigned before the save, so SaveLayerFile writes to the new
                    // location; if the save throws, the layer still keeps the new path.
                    layer.Path = saveFileDialog.FileName;
                    ucScene.SaveLayerFile(layer);
                }
                catch (Exception x)
                {
                    ucScene.ShowMessage("There was an error saving the file - " + x.Message,
                                        MessageBoxIcon.Asterisk);
                }
            }

            // Reached after cancel, success or a reported error.
            FireOnEnded();
        }
    }
}
