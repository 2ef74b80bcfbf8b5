using BrireLix.Spatial.Controls.Forms;
using BrireLix.Spatial.VU.Commands;
using System;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.Commands
{
    /// <summary>
    /// 	A command handler for the "LoadOffline" command.
    /// </summary>
    public class LoadOfflineCommand : CommandHandlerBase
    {
        /// <summary>
        ///		Initializes a new instance of the <see cref = "LoadOfflineCommand" /> class.
        /// </summary>
        public LoadOfflineCommand()
            : base()
        {
        }

        /// <summary>
        ///		Gets the name of this command.
        /// </summary>
        /// <value></value>
        public override String Name
        {
            get { return "SQL Queries..."; }
        }

        /// <summary>
        ///		Called when this <see cref = "ICommand" />'s usage starts.
        /// </summary>
        protected override void OnStartup()
        {
            try
            {
                // The window is modal; if creating or showing it throws, FireOnEnded is raised
                // from the handler below.
                var frm = new frmLoadOffline
                {
                    Manager = Manager
                };

                frm.ShowDialog();
                frm.Dispose();

                FireOnEnded();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to run SQL Queries Window\r\n" + ex.Message);
                FireOnEnded();
            }
        }
    }
}
