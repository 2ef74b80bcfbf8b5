/*
 * Publishes the active scene through an injected publisher in a modal form, confirms success on
 * OK, and reports any exception in a message box.
 */
using System;

using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.Commands.Scene_Commands
{
    public class PublishSpatialCommand:CommandHandlerBase
    {
        /// <summary>
        /// Supplied by the constructor and passed to each new publish form.
        /// </summary>
        ISpatialPublisher _Publisher;

        public PublishSpatialCommand(ISpatialPublisher publisher)
        {
            _Publisher =publisher;
        }

        public override string Name => "PublishSpatial";

        protected override void OnStartup()
        {
            try
            {
                using (Forms.PublishSpatialForm ps = new Forms.PublishSpatialForm(_Publisher)
                {
                    Scene = Manager.ActiveScene
                })
                {
                    ps.ShowDialog();

                    // The dialog's result decides whether a message appears; any other result ends the
                    // command silently.
                    if (ps.DialogResult == DialogResult.OK)
                        MessageBox.Show("Scene saved to Geoscope file. ", "Scene saved",
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                FireOnEnded();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to publish: " + ex.Message);
                FireOnEnded();
            }

        }
    }
}
