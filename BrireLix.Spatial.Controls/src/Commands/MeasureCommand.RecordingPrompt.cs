using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using System;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.Commands
{
    /// <summary>
    ///		A command handler for the "Measure" command.
    /// </summary>
    public class MeasureCommand : CommandHandlerBase
    {
        /// <summary>
        ///		Initializes a new instance of the <see cref = "MeasureCommand" /> class.
        /// </summary>
        public MeasureCommand()
            : base()
        {
        }

        /// <summary>
        ///		Gets the name of this command.
        /// </summary>
        /// <value></value>
        public override String Name
        {
            get { return "Measure"; }
        }

        /// <summary>
        ///		Called when this <see cref = "ICommand" />'s usage starts.
        /// </summary>
        protected override void OnStartup()
        {
            frmMeasure frm = null;
            // An existing Measure window is reused so only one is open at a time.
            foreach (var form in Application.OpenForms)
            {
                if (form is frmMeasure)
                {
                    frm = form as frmMeasure;
                    break;
                }
            }
            if (frm == null)
            {
                frm = new frmMeasure();
                frm.Manager = Manager;
                frm.Show(Manager.ActiveScene);
            }
            else
                frm.Activate();

            // The prompt is shown both for a new window and for a reused one.
            Manager.Prompt("Click in Scene to measure distance. When finished press Esc or Enter to record a measurment");

            FireOnEnded();
        }
    }
}
