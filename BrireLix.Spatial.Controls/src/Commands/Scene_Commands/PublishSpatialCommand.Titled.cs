using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using System;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.Commands.Scene_Commands
{
    /// <summary>
    /// A command to publish spatial content to Spatial Cloud
    /// </summary>
    public class PublishSpatialCommand : CommandHandlerBase
    {
        /// <summary>
        /// Supplied by the caller and passed to the publish form, which does the publishing.
        /// </summary>
        private ISpatialPublisher _publisher;

        /// <summary>
        /// Initializes a new instance of the <see cref="PublishSpatialCommand"/> class.
        /// </summary>
        /// <param name="publisher">The publisher.</param>
        public PublishSpatialCommand(ISpatialPublisher publisher)
            : base()
        {
            _publisher = publisher;
        }

        /// <summary>
        /// Gets the name of this command.
        /// </summary>
        /// <value></value>
        public override String Name
        {
            get { return "Publish Spatial Content"; }
        }

        /// <summary>
        /// Called when startup is complete.
        /// </summary>
        protected override void OnStartup()
        {
            try
            {
                var frm = new Forms.PublishSpatialForm(_publisher);

                frm.Scene = Manager.ActiveScene;

                frm.ShowDialog();

                // Success is reported only on OK; a cancelled dialog ends quietly. An exception
                // is reported and ends the command too.
                if (frm.DialogResult == DialogResult.OK)
                {
                    MessageBox.Show("Scene Published",

                                                    "Publish Complete", MessageBoxButtons.OK, MessageBoxIcon.Information);

                }
                frm.Dispose();

                FireOnEnded();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to publish Scene\r\n" + ex.Message);
                FireOnEnded();
            }
        }
    }
}
