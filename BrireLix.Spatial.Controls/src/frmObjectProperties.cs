/*
 * Shows an object's properties read-only in a property grid (ucProjection shows a projection's
 * coordinate system data in it).
 */
using System.Drawing;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls
{
    public class frmObjectProperties : Form
    {
        public frmObjectProperties(object co)
        {
            ClientSize = new Size(420, 480);
            StartPosition = FormStartPosition.CenterParent;
            var close = new Button { Text = "Close", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = co, ToolbarVisible = false });
            Controls.Add(close);
            AcceptButton = close;
        }
    }
}
