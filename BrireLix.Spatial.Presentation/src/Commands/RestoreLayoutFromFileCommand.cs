/*
 * Lets the user pick an XML layout file and restores ucScene's layout from it. The dialog starts
 * at the scene's current layout file, and the finally block runs FireOnEnded on cancel, success
 * and error alike.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Presentation.Commands
{
    public class RestoreLayoutFromFileCommand : CommandHandlerBase
    {
        /// <summary>
        /// Backing field for ucScene; it has no default, so the caller assigns the scene before the
        /// command starts.
        /// </summary>
        private dxSpatialScene m_ucScene;

        public RestoreLayoutFromFileCommand() { }

        public override string Name
        {
            get { return "RestoreLayoutFromFile"; }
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
                var saveFileDialog = new OpenFileDialog {Title = @"Save Layout", Filter = @"XML files (*.xml)|*.xml"};
                saveFileDialog.FileName = ucScene.CurrentLayoutFile;
                // Returning on cancel still passes through the finally block.
                if (saveFileDialog.ShowDialog(Manager.ActiveScene) != DialogResult.OK)
                    return;

                ucScene.RestoreLayoutFromFile(saveFileDialog.FileName);
            }
            catch (Exception x)
            {
                // Read errors are shown through the scene with an asterisk icon and are not
                // rethrown.
                ucScene.ShowMessage("There was an error reading the file - " + x.Message, MessageBoxIcon.Asterisk);
            }
            finally
            {
                FireOnEnded();
            }
        }
    }
}
