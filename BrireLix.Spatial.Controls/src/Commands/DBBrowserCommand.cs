/*
 * Opens the database browser window once and reuses it afterwards, bringing a hidden or background
 * instance forward. Errors while finding or showing it are reported in a message box rather than
 * thrown, and the command ends as soon as the window is shown.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.Controls.Forms.Data;
using BrireLix.SQL.Engine;

namespace BrireLix.Spatial.Controls.Commands
{
    public class DBBrowserCommand:CommandHandlerBase
    {
        public override string Name { get { return "DBBrowser"; } }

        //Avoid a dependency on spatial IDE here
        public frmDBBrowser.AddTableEventDelegate AddTableFunction;

        protected override void OnStartup()
        {
            try
            {
                frmDBBrowser frm = null;
                foreach (Form form in Application.OpenForms)
                {
                    if (form is frmDBBrowser)
                    {
                        frm = form as frmDBBrowser;
                        break;
                    }
                }
                if (frm == null)
                {
                    frm = new frmDBBrowser();
                    frm.Manager = Manager;
                    if(AddTableFunction!=null)
                    {
                        // Subscribes only if a handler is set when the window is created; the
                        // lambda reads the field at each event, so a later reassignment is still
                        // the one called.
                        frm.AddTableEvent += (t, d) => { AddTableFunction.Invoke(t, d); };
                    }
                    frm.Show(Manager.FocusedScene);
                }
                else
                {
                    // Visible is set before Activate so that a hidden browser appears again.
                    frm.Visible = true;
                    frm.Activate();
                }
                FireOnEnded();
            }
            catch(Exception ex)
            {
                MessageBox.Show("Unable to show DB Browser: " + ex.Message);
            }
        }
    }
}
