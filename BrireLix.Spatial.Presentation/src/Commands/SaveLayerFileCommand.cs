/*
 * Saves the current layer back to its existing path through ucScene. If the layer has no path, the
 * command hands over to SaveLayerFileAsCommand by making it the current command, passing on the
 * same scene. Save errors are shown through the scene.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Presentation.Commands
{
    /// <summary>
    /// Saves the active layer to its file
    /// </summary>
    public class SaveLayerFileCommand : CommandHandlerBase
    {
        private dxSpatialScene m_ucScene;

        public SaveLayerFileCommand() { }

        public override string Name
        {
            get { return "SaveLayerFile"; }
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

            try
            {
                // Both null and empty count as having no path; a path of only spaces does not.
                if (layer.Path == null || layer.Path == string.Empty)
                {
                    // Returns without calling FireOnEnded here; once the Save As command runs, it
                    // calls its own FireOnEnded.
                    Manager.CurrentCommand = new SaveLayerFileAsCommand { ucScene = ucScene };
                    return;
                }
                else
                {
                    ucScene.SaveLayerFile(layer);
                }
            }
            catch (Exception x)
            {
                // After an error is shown, execution continues to FireOnEnded.
                ucScene.ShowMessage("There was an error saving the file - " + x.Message, MessageBoxIcon.Asterisk);
            }

            FireOnEnded();
        }
    }
}
