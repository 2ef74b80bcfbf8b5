using BrireLix.Spatial.Controls.Forms.Geometries;
using BrireLix.Spatial.VU.Commands;
using System;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.Commands
{
    /// <summary>
    ///		A command handler for the "Match Points" command.
    /// </summary>
    public class MatchPointsCommand : CommandHandlerBase
    {
        /// <summary>
        ///		Initializes a new instance of the <see cref = "MatchPointsCommand" /> class.
        /// </summary>
        public MatchPointsCommand() : base()
        {
        }

        /// <summary>
        ///		Gets the name of this command.
        /// </summary>
        /// <value></value>
        public override String Name
        {
            get { return "Match Points..."; }
        }

        /// <summary>
        ///		Called when this <see cref = "ICommand" />'s usage starts.
        /// </summary>
        protected override void OnStartup()
        {
            frmMatchPoints frm = null;
            // Only one Match Points window is kept open; an existing one is brought to the front
            // instead of making a second.
            foreach (var form in Application.OpenForms)
            {
                if (form is frmMatchPoints)
                {
                    frm = form as frmMatchPoints;
                    break;
                }
            }

            if (frm == null)
            {
                frm = new frmMatchPoints();
                frm.Manager = Manager;
                // The layer to match is captured only when the window is first created;
                // reactivating an existing window keeps its earlier layer.
                frm.LayerToMatch = Manager.CurrentLayer;
                frm.ShowAtCursor();
                frm.Show(Manager.ActiveScene);
            }
            else 
                frm.Activate();
            
            // The command ends at once while the modeless window stays open and does the work.
            FireOnEnded();
        }
    }
}
