// Stand-in for the mesh boolean window that ucMainForm opens: the first commit holds neither it nor the mesh operations it
// runs, so it is the minimal window ucMainForm can open and close on its graphics (README: Out of the build).
using System.Windows.Forms;

namespace BrireLix.Survey.MineModeller.Forms
{
    public class frmMeshBoolean : Form
    {
        private readonly BrireLix.Survey.MineModellerGAL.IGraphics graphics;

        public frmMeshBoolean(BrireLix.Survey.MineModellerGAL.IGraphics graphics)
        {
            this.graphics = graphics;
            Text = "Mesh boolean";
            Controls.Add(new Label { Dock = DockStyle.Fill, Text = "Not available in this version." });
        }
    }
}
