/*
 * Keeps the path of an SQLite database file in a text box, lets the user pick it with a file
 * dialog, and converts between that path and a connection string. Only a confirmed browse invokes
 * ConnectionChanged; setting DatabasePath or ConnectionString in code, or typing in the box, does
 * not.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.UserControls
{
    public class ucSqliteConnection : UserControl
    {
        public ucSqliteConnection()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This is a public delegate field rather than an event, so any holder can assign or invoke
        /// it directly.
        /// </summary>
        public EventHandler ConnectionChanged;

        private IContainer components;
        private DevExpress.XtraEditors.SimpleButton cmdBrowseFile;
        private TextBox txtPath;
        private Label lblFile;

        private void cmdBrowseFile_Click(object sender, EventArgs e)
        {
            using (System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog())
            {
                // File existence is not checked, so the name of a new database can be chosen.
                dlg.CheckFileExists = false;
                dlg.Title = "Browse for Sqlite database file";
                // The dialog opens on the current path, so browsing again starts from the file
                // already chosen.
                dlg.FileName = txtPath.Text;
                dlg.Filter = "Sqlite Files (*.db)|*.db|All Files (*.*)|*.*";
                if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    txtPath.Text = dlg.FileName;
                    // Cancelling the dialog leaves the path unchanged and sends no notification.
                    if (ConnectionChanged != null)
                    {
                        ConnectionChanged.Invoke(this, new EventArgs());
                    }
                }
            }
        }

        public String DatabasePath
        {
            get
            {
                return txtPath.Text;
            }
            set
            {
                txtPath.Text = value;
            }
        }

        public String ConnectionString
        {
            get
            {
                return "data source=file://" + txtPath.Text;
            }
            set
            {
                // Line breaks are removed before splitting on ';'. Only the entry whose trimmed
                // key is "data source", in any case, is used, and other keys are ignored. If no
                // such entry exists, the text box keeps its old value.
                foreach (String line in value.Replace("\r", "").Replace("\n", "").Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
                {
                    String[] vals = line.Split("=".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    if (vals.Length == 2)
                    {
                        if (String.Compare(vals[0].Trim(), "data source", true) == 0)
                        {
                            txtPath.Text = vals[1];
                            // The value is not trimmed, so the prefix is removed only when it
                            // comes straight after the '='.
                            if (txtPath.Text.StartsWith("file://", StringComparison.CurrentCultureIgnoreCase))
                            {
                                txtPath.Text = txtPath.Text.Substring(7);
                            }
                        }
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.cmdBrowseFile = new DevExpress.XtraEditors.SimpleButton();
            this.txtPath = new TextBox();
            this.lblFile = new Label();
            this.SuspendLayout();
            // 
            // cmdBrowseFile
            // 
            this.cmdBrowseFile.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.cmdBrowseFile.Location = new Point(1005, 14);
            this.cmdBrowseFile.Margin = new Padding(8, 7, 8, 7);
            this.cmdBrowseFile.Name = "cmdBrowseFile";
            this.cmdBrowseFile.Size = new Size(72, 38);
            this.cmdBrowseFile.TabIndex = 33;
            this.cmdBrowseFile.Text = "...";
            this.cmdBrowseFile.Click += new EventHandler(this.cmdBrowseFile_Click);
            // 
            // txtPath
            // 
            this.txtPath.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.txtPath.Location = new Point(242, 14);
            this.txtPath.Margin = new Padding(8, 7, 8, 7);
            this.txtPath.Name = "txtPath";
            this.txtPath.Size = new Size(735, 38);
            this.txtPath.TabIndex = 32;
            // 
            // lblFile
            // 
            this.lblFile.AutoSize = true;
            this.lblFile.Location = new Point(16, 14);
            this.lblFile.Margin = new Padding(8, 0, 8, 0);
            this.lblFile.Name = "lblFile";
            this.lblFile.Size = new Size(210, 32);
            this.lblFile.TabIndex = 31;
            this.lblFile.Text = "Database Path:";
            // 
            // ucSqliteConnection
            // 
            this.AutoScaleDimensions = new SizeF(16F, 31F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.cmdBrowseFile);
            this.Controls.Add(this.txtPath);
            this.Controls.Add(this.lblFile);
            this.Margin = new Padding(8, 7, 8, 7);
            this.Name = "ucSqliteConnection";
            this.Size = new Size(1085, 83);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
