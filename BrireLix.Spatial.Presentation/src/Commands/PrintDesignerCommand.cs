/*
 * Shows the report designer as a single modeless window. An already open DXPrintDesigner is
 * activated; otherwise a new one is created, bound to this command's Manager and owned by the
 * focused scene. When that window closes, the manager's current command goes back to the selection
 * command in move mode. Errors are reported with at most one inner message, and FireOnEnded
 * follows in either case.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.Reporting;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Presentation.Commands
{
    public class PrintDesignerCommand : CommandHandlerBase
    {
        public PrintDesignerCommand() {}

        public override string Name
        {
            get { return "PrintDesigner"; }
        }

        protected override void OnStartup()
        {
            try
            {
                DXPrintDesigner printForm = null;
                // The first open designer found is reused, so running the command again does not
                // open a second designer.
                foreach (var o in Application.OpenForms)
                {
                    if (o is DXPrintDesigner )
                    {
                        printForm = o as DXPrintDesigner;
                        break;
                    }
                }

                if (printForm == null)
                {
                    printForm         = new DXPrintDesigner();
                    printForm.Manager = Manager;
                    // Manager is captured in a local, so the close handler acts on the manager
                    // that was in effect when the form was created.
                    var manager       = Manager;
                    printForm.FormClosed += delegate
                    {
                        manager.CurrentCommand = manager.SelectionCommand;
                        manager.SelectionCommand.MouseMode = MouseMode.Move;
                    };
                    printForm.Show(Manager.FocusedScene);
                }
                else
                {
                    printForm.Activate();
                }

            }
            catch(Exception x)
            {
                var message = x.Message;
                // Only one level of inner exception is added to the message.
                if (x.InnerException != null)
                {
                    message = message + Environment.NewLine + x.InnerException.Message;
                }
                System.Windows.Forms.MessageBox.Show("There was an error displaying the report designer - " + message);
            }
            
            // Ending is signalled right after the designer is shown; the designer stays open on
            // its own.
            FireOnEnded();
        }
    }
}
