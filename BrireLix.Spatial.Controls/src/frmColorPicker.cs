/*
 * Wraps a colour picker control in a modal dialog, and Color passes straight through to that
 * control. OK, Cancel and double-clicking a colour each set DialogResult and then close, so a
 * caller reads Color after ShowDialog returns OK.
 */
using System; 
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls
{
    public partial class frmColorPicker : Form
    {
        public frmColorPicker()
        {
            InitializeComponent();
        }

        public System.Drawing.Color Color 
        {
            get
            { 
                return ucPicker.Color;
            }
            set
            {
                ucPicker.Color = value;
            }
        }

        /// <summary>
        /// A double-click acts the same as pressing OK.
        /// </summary>
        private void ucPicker_ColorDoubleClicked(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
    
}
