using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using System;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.Commands
{
    /// <summary>
    /// A command to create polygon from a series of selected points
    /// </summary>
    public class PolygonFromPointsCommand : DrawCommandBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PolygonFromPointsCommand"/> class.
        /// </summary>
        public PolygonFromPointsCommand() : base()
        {
        }

        /// <summary>
        /// Gets the name of this command.
        /// </summary>
        /// <value></value>
        public override String Name
        {
            get { return "Polygon From Points..."; }
        }

        /// <summary>
        /// Called when startup is complete.
        /// </summary>
        protected override void OnStartup()
        {
            // An open Polygon From Points window is reactivated rather than duplicated.
            frmPolyFromPoints frm = null;
            foreach (var form in Application.OpenForms)
            {
                if (form is frmPolyFromPoints)
                {
                    frm = form as frmPolyFromPoints;
                    break;
                }
            }
            if (frm == null)
            {
                frm = new frmPolyFromPoints();
                frm.Manager = Manager;
                frm.ShowAtCursor();
                frm.Show(Manager.ActiveScene);
            }
            else 
                frm.Activate();
            
            // The command ends at once while the modeless window carries on.
            FireOnEnded();
        }
    }
}
