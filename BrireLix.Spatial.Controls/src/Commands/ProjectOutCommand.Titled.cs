/*
 * Opens the Project Out tool window, keeping at most one instance of frmProjectOut. An existing
 * instance among the application's open forms is activated. Otherwise a new one gets the Manager,
 * is placed at the cursor, and is shown owned by the active scene. The command ends immediately
 * and the window stays open on its own.
 */
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using System;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.Commands
{
    public class ProjectOutCommand : DrawCommandBase
    {
        public ProjectOutCommand() : base()
        {
        }

        /// <summary>
        /// Gets the name of this command.
        /// </summary>
        /// <value></value>
        public override String Name
        {
            get { return "Project Out..."; }
        }

        /// <summary>
        /// Called when startup is complete.
        /// </summary>
        protected override void OnStartup()
        {
            frmProjectOut frm = null;
            foreach (var form in Application.OpenForms)
            {
                if (form is frmProjectOut)
                {
                    frm = form as frmProjectOut;
                    break;
                }
            }
            if (frm == null)
            {
                frm = new frmProjectOut();
                frm.Manager = Manager;
                // The position is set before Show so the window first appears at the cursor.
                frm.ShowAtCursor();
                frm.Show(Manager.ActiveScene);
            }
            else
                frm.Activate();

            FireOnEnded();
        }
    }
}
