/*
 * Opens the database browser as one shared window and can pass tables the user adds back to the
 * host through AddTableFunction. OnStartup reuses an open frmDBBrowser or creates one owned by the
 * focused scene. Errors while starting are shown in a message box.
 */
#region Using directives

using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Scene;
using BrireLix.Spatial.Controls.Forms.StandardForms;
using BrireLix.Spatial.Controls.Forms.Data;
using BrireLix.Spatial.Controls;
using BrireLix.SQL.Engine;
using BrireLix.Spatial;
#endregion

namespace BrireLix.Spatial.Controls.Commands
{
  public class DBBrowserCommand : CommandHandlerBase
  {
    /// <summary>
    /// The host sets this before startup. The browser's AddTableEvent is subscribed only if this is
    /// non-null when the form is created.
    /// </summary>
    public frmDBBrowser.AddTableEventDelegate AddTableFunction;

    public DBBrowserCommand() : base()
    {
    }
    
    public override string Name
    {
      get
      {
          return "Database Browser";
      }
    }

    protected override void OnStartup()
    {
        try
        {
            frmDBBrowser frmDBBrowser = null;
            foreach (var frm in System.Windows.Forms.Application.OpenForms)
            {
                if (frm is frmDBBrowser)
                {
                    frmDBBrowser = frm as frmDBBrowser;
                    break;
                }
            }
            if (frmDBBrowser == null)
            {
                frmDBBrowser = new frmDBBrowser();
                frmDBBrowser.Manager = Manager;
                if (AddTableFunction != null)
                {
                    frmDBBrowser.AddTableEvent += new frmDBBrowser.AddTableEventDelegate(frmDBBrowser_AddTableEvent);
                }

                frmDBBrowser.Show(Manager.FocusedScene as System.Windows.Forms.IWin32Window);
            }
            else
            {
                // Visible is restored before Activate, so a hidden browser reappears.
                frmDBBrowser.Visible = true;
                frmDBBrowser.Activate();
            }
            
            FireOnEnded();
        }
        catch (Exception ex)
        {
            MessageBox.Show("Could not start command because:\n" + ex.Message);
        }
    }

    void frmDBBrowser_AddTableEvent(SQLTable table, bool isBackground)
    {
        // The delegate is read at call time, so reassigning AddTableFunction after the form exists
        // redirects any later tables.
        AddTableFunction(table, isBackground);
    }
  }
}
