/*
 * Dialog hosting the SQL Server connection control; OK or Cancel sets DialogResult before closing,
 * so a modal caller can check the result and then read ConnectionString.
 */
using System;
using System.Windows.Forms;

namespace BrireLix.Survey.MineModellerDAL
{
    public partial class frmMigrateSql : Form
    {
        private string _source;

        public frmMigrateSql()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads and writes the hosted control's value directly; the form keeps no copy of its own.
        /// </summary>
        public string ConnectionString { get { return ucsssUI1.ConnectionString; } set { ucsssUI1.ConnectionString = value; } }

        private void OkButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
