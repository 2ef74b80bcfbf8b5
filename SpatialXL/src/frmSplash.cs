using System.Drawing;
using System.Windows.Forms;

namespace SpatialXL
{
    /// <summary>
    /// Shown while the add-in checks the licence and loads its pane; shows the licensed edition once known.
    /// </summary>
    public class frmSplash : Form
    {
        private readonly Label lblEdition = new Label { Dock = DockStyle.Bottom, TextAlign = ContentAlignment.MiddleCenter };

        public frmSplash()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            Size = new Size(320, 120);
            Controls.Add(new Label { Text = "SpatialXL", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Font = new Font(Font.FontFamily, 16) });
            Controls.Add(lblEdition);
        }

        public string Edition { get => lblEdition.Text; set { lblEdition.Text = value; lblEdition.Refresh(); } }
    }
}
