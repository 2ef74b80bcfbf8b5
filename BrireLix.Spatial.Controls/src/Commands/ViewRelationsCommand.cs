/*
 * Shows the relations of the current layer in a modal window. It refuses when no layer is current
 * or the layer is not top level, and reports any error in a message box.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.Controls.Forms;

namespace BrireLix.Spatial.Controls.Commands
{
    public class ViewRelationsCommand:CommandHandlerBase
    {
        public override string Name { get { return "ViewRelations"; } }

        protected override void OnStartup()
        {
            try
            {
                if (Manager.CurrentLayer==null||!Manager.CurrentLayer.IsTopLevel)
                {
                    System.Windows.Forms.MessageBox.Show("Relations are only available for top level layers");
                    FireOnEnded();
                    return;
                }
             
                using (frmRelations frm = new frmRelations() { Relations = Manager.CurrentLayer.Relations })
                    frm.ShowDialog();
                // This is reached only after the dialog closes, so the command ends once the user
                // is done with it.
                FireOnEnded();
            }
            catch(Exception ex)
            {
                MessageBox.Show("Unable to edit relations: " + ex.Message);
            }
        }
    }
}
