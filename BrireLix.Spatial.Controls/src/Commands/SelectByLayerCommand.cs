using System;
using BrireLix.Spatial.VU.Commands;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.Commands
{
    /// <summary>
    /// 	A command handler for the "SelectByLayer" command.
    /// </summary>
    public class SelectByLayerCommand : CommandHandlerBase
    {
        /// <summary>
        ///		Initializes a new instance of the <see cref = "SelectByLayerCommand" /> class.
        /// </summary>
        public SelectByLayerCommand()
            : base()
        {
        }

        /// <summary>
        ///		Gets the name of this command.
        /// </summary>
        /// <value></value>
        public override String Name
        {
            get { return "Select By Layer..."; }
        }

        /// <summary>
        ///		Called when this <see cref = "ICommand" />'s usage starts.
        /// </summary>
        protected override void OnStartup()
        {
            frmSelectByLayer frm = null;
            foreach (var form in Application.OpenForms)
            {
                if (form is frmSelectByLayer)
                {
                    frm = form as frmSelectByLayer;
                    break;
                }
            }
            if (frm == null)
            {
                frm = new frmSelectByLayer();
                frm.Manager = Manager;
                frm.Show(Manager.ActiveScene);
            }
            else
            {
                // Visible is set again because the window may have been hidden rather than closed.
                frm.Activate();
                frm.Visible = true;
            }

            FireOnEnded();
        }
    }
}
