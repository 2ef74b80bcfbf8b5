using System;
using BrireLix.Spatial.VU.Commands;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.Commands
{
    /// <summary>
    /// 	A command handler for the "Select By Location" command.
    /// </summary>
    public class SelectByLocationCommand : CommandHandlerBase
    {
        /// <summary>
        ///		Initializes a new instance of the <see cref = "SelectByLocationCommand" /> class.
        /// </summary>
        public SelectByLocationCommand()
            : base()
        {
        }

        /// <summary>
        ///		Gets the name of this command.
        /// </summary>
        /// <value></value>
        public override String Name
        {
            get { return "Select By Location..."; }
        }

        /// <summary>
        ///		Called when this <see cref = "ICommand" />'s usage starts.
        /// </summary>
        protected override void OnStartup()
        {
            // The dialog is modal, so the command ends only after it is dismissed.
            var frm = new frmSelectByLocation()
            {
                Mananger = Manager
            };

            frm.ShowDialog(Manager.ActiveScene);
            frm.Dispose();

            FireOnEnded();

        }
    }
}
