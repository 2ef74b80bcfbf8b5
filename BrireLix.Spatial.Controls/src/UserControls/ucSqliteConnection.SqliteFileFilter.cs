/*
 * Lets the user pick a database file path and exposes it as a connection string. The text box is
 * the only state: DatabasePath reads and writes it directly, the ConnectionString getter prefixes
 * it with "data source=", and the setter parses connection text back into it. Browsing writes the
 * accepted path through DatabasePath and then raises ConnectionChanged. The constructor builds the
 * controls first, since every member reads the text box.
 */
using System;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.UserControls
{
    /// <summary>
    /// Panel for picking a database file. Its connection string is only a data source pointing at
    /// the chosen path.
    /// </summary>
    public class ucSqliteConnection : UserControl
    {
        /// <summary>
        /// A public delegate field, not an event. It is raised only after a file is accepted in the
        /// browse dialog, not when the text is typed.
        /// </summary>
        public EventHandler ConnectionChanged;

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.SimpleButton btnBrowse;
        private System.Windows.Forms.TextBox txtDatabase;
        private System.Windows.Forms.Label lblDatabase;

        #region [ × Constructors × ]
        public ucSqliteConnection()
        {
            InitializeComponent();
        }
        #endregion

        #region [ × Methods × ]
        private void btnBrowse_Click(object e, EventArgs g)
        {
            OpenFileDialog Dlg = new System.Windows.Forms.OpenFileDialog();

            // Turned off so that a path to a file that does not exist yet can be chosen.
            Dlg.CheckFileExists = false;
            Dlg.Title = @"Sqlite File";
            // Starts the dialog at the current path, so an empty box opens with no file name.
            Dlg.FileName = DatabasePath;
            Dlg.Filter = @"Sqlite File|*.sqlite|All Files|*.*";

            if (Dlg.ShowDialog(this) == DialogResult.OK)
            {
                DatabasePath = Dlg.FileName;

                if (ConnectionChanged != null)
                {
                    // Raised after the path is stored, so a handler that reads ConnectionString
                    // already sees the new file.
                    ConnectionChanged(this, new EventArgs());
                }
            }
            Dlg.Dispose();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region [ × Properties × ]

        public string DatabasePath
        {
            get { return txtDatabase.Text; }
            set { txtDatabase.Text = value; }
        }

        public string ConnectionString
        {
            get
            {
                // The path is appended unquoted, as typed.
                return @"data source=" + txtDatabase.Text;
            }
            set
            {
                // Double quotes are removed before splitting into pieces on ';'.
                string[] Arr = value.Replace(@"""", string.Empty).Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                // If no piece names a data source, the text box keeps its earlier value; if
                // several do, the last one wins.
                foreach (var str in Arr)
                {
                    // A value that contains '=' splits into three pieces and an empty value into
                    // one, so either pair is skipped.
                    string[] tStr = str.Split("=".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    if (tStr.Length == 2)
                    {
                        if (string.Compare(tStr[0].Trim(), @"DATA SOURCE", true) == 0)
                        {
                            txtDatabase.Text = tStr[1];

                            if (txtDatabase.Text.StartsWith(@"file://", StringComparison.CurrentCultureIgnoreCase))
                            {
                                txtDatabase.Text = txtDatabase.Text.Substring(7);
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region [ Designer ]
        private void InitializeComponent()
        {
            this.btnBrowse = new DevExpress.XtraEditors.SimpleButton();
            this.txtDatabase = new System.Windows.Forms.TextBox();
            this.lblDatabase = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnBrowse.Location = new System.Drawing.Point(1005, 14);
            this.btnBrowse.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(72, 38);
            this.btnBrowse.TabIndex = 33;
            this.btnBrowse.Text = "...";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // txtDatabase
            // 
            this.txtDatabase.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtDatabase.Location = new System.Drawing.Point(242, 14);
            this.txtDatabase.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.txtDatabase.Name = "txtDatabase";
            this.txtDatabase.Size = new System.Drawing.Size(735, 38);
            this.txtDatabase.TabIndex = 32;
            // 
            // lblDatabase
            // 
            this.lblDatabase.AutoSize = true;
            this.lblDatabase.Location = new System.Drawing.Point(16, 14);
            this.lblDatabase.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.lblDatabase.Name = "lblDatabase";
            this.lblDatabase.Size = new System.Drawing.Size(210, 32);
            this.lblDatabase.TabIndex = 31;
            this.lblDatabase.Text = "Database File:";
            // 
            // ucSqliteConnection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txtDatabase);
            this.Controls.Add(this.lblDatabase);
            this.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.Name = "ucSqliteConnection";
            this.Size = new System.Drawing.Size(1085, 83);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
