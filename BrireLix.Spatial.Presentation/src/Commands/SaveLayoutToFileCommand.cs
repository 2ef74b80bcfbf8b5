/*
 * Asks for an XML file name, starting at the scene's current layout file, and has ucScene write
 * its layout there. The finally block runs FireOnEnded on cancel, success and error.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Presentation.Commands
{
    public class SaveLayoutToFileCommand : CommandHandlerBase
    {
        /// <summary>
        /// Backing field for ucScene; it has no default, so the caller assigns the scene before the
        /// command starts.
        /// </summary>
        private dxSpatialScene m_ucScene;

        public SaveLayoutToFileCommand() { }

        public override string Name
        {
            get { return "SaveLayoutToFile"; }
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
            try
            {
                var saveFileDialog = new SaveFileDialog {Title = @"Save Layout", Filter = @"XML files (*.xml)|*.xml"};
                saveFileDialog.FileName = ucScene.CurrentLayoutFile;
                if (saveFileDialog.ShowDialog(Manager.ActiveScene) != DialogResult.OK)
                    return;

                // Saving runs only after the dialog returns OK; failures are shown through the
                // scene with an asterisk icon.
                ucScene.SaveLayoutToFile(saveFileDialog.FileName);
            }
            catch (Exception x)
            {
                ucScene.ShowMessage("There was an error saving the file - " + x.Message, MessageBoxIcon.Asterisk);
            }
            finally
            {
                FireOnEnded();
            }
        }
    }
}
