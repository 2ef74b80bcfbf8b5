/*
 * Opens the single measuring window, or activates the first frmMeasure already open, and then
 * prompts the user to click points. A new window gets the Manager and is shown owned by the active
 * scene. Nothing in this command reacts to the clicks: it ends right after setting the prompt.
 */
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Windows;
using BrireLix.Spatial.Forms;
using System.Windows.Forms;
using BrireLix.Spatial.VU.Tools.Data;
using BrireLix.Spatial.Algorithms;
using BrireLix.Spatial.ClipperLib;
using BrireLix.Spatial.Operators;
using BrireLix.Spatial.Controls.Forms.Draw;


namespace BrireLix.Spatial.Controls.Commands

{
    public class MeasureCommand : CommandHandlerBase
    {
        public override string Name
        {
            get
            {
                return "Measure";
            }
        }
   
        protected override void OnStartup()
        {
            frmMeasure frm = null;
            foreach (Form f in Application.OpenForms)
                if (f is frmMeasure)
                {
                    frm = f as frmMeasure;
                    break;
                }
            if (frm == null)
            {
                frm = new frmMeasure();
                frm.Manager = this.Manager;
                frm.Show(Manager.ActiveScene);
            }
            else
                frm.Activate();
            Manager.Prompt("Click on points to measure between");

            FireOnEnded();
        }
    }
}
