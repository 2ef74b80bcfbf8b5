/*
 * Opens the Segment tool window, keeping at most one instance of frmSegment. An existing instance
 * among the application's open forms is activated. Otherwise a new one gets the Manager, is placed
 * at the cursor, and is shown owned by the active scene.
 */
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using System;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.Commands
{
    public class SegmentCommand : DrawCommandBase
    {
        public SegmentCommand() : base()
        {
        }

        /// <summary>
        /// Gets the name of this command.
        /// </summary>
        /// <value></value>
        public override String Name
        {
            get { return "Segment..."; }
        }

        protected override void OnStartup()
        {
            frmSegment frm = null;
            foreach (var form in Application.OpenForms)
            {
                if (form is frmSegment)
                {
                    frm = form as frmSegment;
                    break;
                }
            }
            if (frm == null)
            {
                frm = new frmSegment();
                frm.Manager = Manager;
                frm.ShowAtCursor();
                frm.Show(Manager.ActiveScene);
            }
            else
                frm.Activate();
            
            // The command ends as soon as the window is shown or activated; the window keeps
            // running on its own afterwards.
            FireOnEnded();
        }
    }
}
