/*
 * A WinForms panel edits a layer's settings for binary data files. The folder box feeds the
 * layer's connection string, while the file box and the header column list are packed into its
 * command text. SetLayerLoader copies the layer's values in through the ConnectionString and
 * CommandText setters, and Save writes them back through the getters. The two ConnectionString
 * accessors share m_connState: when the layer resolves the value as a named entry, the key is kept
 * there and the folder box shows the resolved text. The header chooser opens the file named by the
 * folder and file boxes, reads its field names, and rewrites the header box from the dialog's
 * selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using BrireLix.Spatial;
using BrireLix.Spatial.VU;

using DevExpress.XtraEditors;

namespace BrireLix.Spatial.Controls.LayerLoaders
{
    /// <summary>
    /// Settings panel for binary data files: folder as connection string, file name plus chosen
    /// header columns as command text.
    /// </summary>
    internal sealed class DMBinaryLayerLoaderUI : System.Windows.Forms.UserControl, ILayerLoaderUI
    {
        #region Private Class Members
        private IContainer components;

        /// <summary>
        /// Save, the browse handlers and HeaderFileName all read this loader's Layer, so they need
        /// a non-null loader.
        /// </summary>
        private ILayerLoader agsLayerLoader = null;
        /// <summary>
        /// Holds the whitespace-normalised key when the last value given to the ConnectionString
        /// setter resolved through LookupConnectionString, and null otherwise.
        /// </summary>
        private string m_connState = null;

        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label lblFileName;
        private System.Windows.Forms.TextBox txtFolder;
        private DevExpress.XtraEditors.SimpleButton btnBrowseShapeFile;
        private System.Windows.Forms.Label lblFilter;
        private System.Windows.Forms.TextBox txtCommandText;
        private DevExpress.XtraEditors.SimpleButton btnBrowseShapeFilter;
        private DevExpress.XtraEditors.SimpleButton btnHeaderFields;
        private System.Windows.Forms.TextBox txtHeaders;
        private System.Windows.Forms.Label lblHeader;
        #endregion

        public DMBinaryLayerLoaderUI(ILayerLoader agsLayerLoader)
        {
            // Must run before SetLayerLoader, because the setters write into the text boxes
            // created here.
            InitializeComponent();

            //Set the layer being edited
            this.SetLayerLoader(agsLayerLoader);
        }

        #region Public Properties
        public ILayerLoader GetLayerLoader()
        {
            return this.agsLayerLoader;
        }

        public void SetLayerLoader(ILayerLoader agsLayerLoader)
        {
            this.agsLayerLoader = agsLayerLoader;

            if (this.agsLayerLoader == null)
            {
                this.txtCommandText.Text = string.Empty;
                // With no loader, the setter skips the lookup, so m_connState is cleared and the
                // folder box and its browse button are enabled.
                this.ConnectionString = string.Empty;
                return;
            }

            // The connection string is set first, so a resolved named entry has already locked the
            // folder box before the command text is filled.
            this.ConnectionString = this.agsLayerLoader.Layer.ConnectionString;
            // Whitespace is normalised on the whole packed string, and only then does the
            // CommandText setter split it at the first '|'.
            this.CommandText = StringUtils.RemoveUnNeededWhiteSpace(this.agsLayerLoader.Layer.CommandText);
        }

        private void btnBrowseShapeFile_Click(object sender, EventArgs e)
        {
            FileBrowseHandler.BrowseFolder("Select DBF file location", this.agsLayerLoader.Layer, this.txtFolder);
        }

        private void btnBrowseShapeFilter_Click(object sender, EventArgs e)
        {
            FileBrowseHandler.BrowseFile("Select DBF file", "ARC DBASE Files (*.dbf)|*.dbf", this.agsLayerLoader.Layer, this.txtCommandText, this.txtFolder);
        }

        /// <summary>
        /// Opens the selected file only to list its field names, then offers them in a chooser
        /// seeded with the current header list.
        /// </summary>
        private void btnHeaderFields_Click(object sender, EventArgs e)
        {
            DMBinaryFile file = null;
            int i;
            // Filled in field index order, from 0 up to GetFieldCount minus one.
            List<string> PossibleColumns = new List<string>();
            string[] HeaderColumns;

            try
            {
                file = new DMBinaryFile();
                file.Open(HeaderFileName(), true);

                //Load columns
                for (i = 0; i < file.GetFieldCount(); i++)
                {
                    PossibleColumns.Add(file.AccessField(i).Name);
                }

                // Closed and nulled on success so the finally block does not close it a second
                // time.
                file.Close();
                file = null;
            }
            catch (Exception ex)
            {
                // Any failure in opening or reading ends the click here, so the chooser is never
                // shown; the finally block still closes a file that was opened.
                MessageBox.Show("Unable to load columns:" + ex.Message);
                return;
            }
            finally
            {
                if (file != null)
                {
                    file.Close();
                }
            }

            //create form
            frmChooseColumns frm = new frmChooseColumns();
            frm.PossibleColumns = PossibleColumns;

            //Mark those that are selected
            HeaderColumns = this.txtHeaders.Text.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            // Splits on ';', drops empty pieces and trims each one, so "A ; B" gives A and B as
            // the preselected names.
            for (i = 0; i < HeaderColumns.Length; i++)
            {
                HeaderColumns[i] = HeaderColumns[i].Trim();
            }
            frm.SelectedColumns = new List<string>(HeaderColumns);

            //Show UI
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                //Get selected items and save
                this.txtHeaders.Clear();
                // Entries are joined with " ; ", so choosing A then B writes "A ; B", the same
                // form the split above reads back. If the dialog is cancelled, the box keeps its
                // old text.
                foreach (string str in frm.SelectedColumns)
                {
                    // The separator goes only between entries, never before the first.
                    if (this.txtHeaders.Text.Length > 0)
                    {
                        this.txtHeaders.Text += " ; ";
                    }
                    this.txtHeaders.Text += str;
                }

            }
        }

        /// <summary>
        /// Always returns true. The command text is written before the connection string, and
        /// Dimension is set to 1 on every save whatever its earlier value.
        /// </summary>
        public bool Save()
        {
            //Write new values
            this.agsLayerLoader.Layer.CommandText = this.CommandText;
            // When a named entry is in force, the getter returns its key, so the key is saved
            // rather than the resolved folder text.
            this.agsLayerLoader.Layer.ConnectionString = this.ConnectionString;

            //Default to a table layer
            this.agsLayerLoader.Layer.Dimension = 1;

            return true;
        }

        /// <summary>
        /// Accepts any input.
        /// </summary>
        public bool Validate()
        {
            return true;
        }

        #endregion

        #region ILayerLoaderUI Members

        /// <summary>
        /// Same key-or-text rule as the shape-file panel: a resolved named entry is saved by key
        /// and locks the folder box.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                if (this.m_connState != null)
                {
                    return this.m_connState;
                }
                else
                {
                    return this.txtFolder.Text;
                }
            }
            set
            {
                string connectionString = StringUtils.RemoveUnNeededWhiteSpace(value);
                // With no loader, the value is treated as plain folder text and no key is kept.
                string newConnectionString = (this.agsLayerLoader == null) ? null : this.agsLayerLoader.Layer.LookupConnectionString(connectionString);
                if (newConnectionString != null)
                {
                    // The key stored is the normalised input, not the raw value passed in.
                    this.m_connState = connectionString;
                    newConnectionString = StringUtils.RemoveUnNeededWhiteSpace(newConnectionString);
                }
                else
                {
                    this.m_connState = null;
                    newConnectionString = connectionString;
                }

                this.txtFolder.Text = newConnectionString;

                // Runs after m_connState is updated, so enablement matches the value just set.
                SetConnectionStringState();
            }
        }

        private void SetConnectionStringState()
        {
            // Disabled while a key is held, because the getter then ignores edits to the box.
            this.txtFolder.Enabled = (this.m_connState == null);
            this.btnBrowseShapeFile.Enabled = (this.m_connState == null);
        }

        /// <summary>
        /// Built from the trimmed folder text and the file name, so it uses the displayed resolved
        /// value rather than a stored key.
        /// </summary>
        private string HeaderFileName()
        {
            // Reaches the layer through GetLayerLoader, so a null loader fails here.
            return this.GetLayerLoader().Layer.GetFullFilePath(this.txtFolder.Text.Trim(), this.txtCommandText.Text);
        }

        public bool EditCommandText
        {
            set
            {
                // All six controls of the file and header rows are shown or hidden together; the
                // folder row is not affected.
                this.txtHeaders.Visible = value;
                this.txtCommandText.Visible = value;
                this.btnBrowseShapeFilter.Visible = value;
                this.lblFilter.Visible = value;
                this.lblHeader.Visible = value;
                this.btnHeaderFields.Visible = value;
            }
        }

        /// <summary>
        /// Stored as file|headers; the header part is appended only when it has non-blank text. For
        /// example data.dbf with headers A ; B gives data.dbf|A ; B.
        /// </summary>
        public string CommandText
        {
            get
            {
                string str = txtCommandText.Text;
                // Header text that is only whitespace counts as empty, so "data.dbf" with headers
                // "  " yields just "data.dbf" with no '|'.
                if (this.txtHeaders.Text.Trim() != string.Empty)
                {
                    // The header text is appended untrimmed.
                    str = str + "|" + this.txtHeaders.Text;
                }
                return str;
            }
            // Both boxes are cleared first so a value without '|' leaves no stale header text; a
            // null value fails at IndexOfAny.
            set
            {
                //Reset
                this.txtCommandText.Text = string.Empty;
                this.txtHeaders.Text = string.Empty;

                //Find Keywords
                int pos = value.IndexOfAny("|".ToCharArray());
                // Only the first '|' splits the value, so "a|b|c" gives file "a" and headers
                // "b|c".
                if (pos >= 0)
                {
                    this.txtCommandText.Text = value.Substring(0, pos);
                    // The header part can be empty: "data.dbf|" leaves the header box empty, and
                    // the getter then returns "data.dbf" without the '|'.
                    this.txtHeaders.Text = value.Substring(pos + 1);
                }
                else
                {
                    this.txtCommandText.Text = value;
                    this.txtHeaders.Text = string.Empty;
                }
            }
        }

        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // The container owns the tooltip created in InitializeComponent, so disposing the
                // container releases it.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lblFileName = new System.Windows.Forms.Label();
            this.btnBrowseShapeFile = new DevExpress.XtraEditors.SimpleButton();
            this.btnBrowseShapeFilter = new DevExpress.XtraEditors.SimpleButton();
            this.txtFolder = new System.Windows.Forms.TextBox();
            this.txtCommandText = new System.Windows.Forms.TextBox();
            this.lblFilter = new System.Windows.Forms.Label();
            this.lblHeader = new System.Windows.Forms.Label();
            this.txtHeaders = new System.Windows.Forms.TextBox();
            this.btnHeaderFields = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // lblFileName
            // 
            this.lblFileName.AutoSize = true;
            this.lblFileName.Location = new System.Drawing.Point(3, 18);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(126, 13);
            this.lblFileName.TabIndex = 0;
            this.lblFileName.Text = "DBF File Directory:";
            // 
            // btnBrowseShapeFile
            // 
            this.btnBrowseShapeFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseShapeFile.Location = new System.Drawing.Point(331, 13);
            this.btnBrowseShapeFile.Name = "btnBrowseShapeFile";
            this.btnBrowseShapeFile.Size = new System.Drawing.Size(27, 23);
            this.btnBrowseShapeFile.TabIndex = 2;
            this.btnBrowseShapeFile.Text = "...";
            this.toolTip1.SetToolTip(this.btnBrowseShapeFile, "Find the file location");
            this.btnBrowseShapeFile.Click += new System.EventHandler(this.btnBrowseShapeFile_Click);
            // 
            // btnBrowseShapeFilter
            // 
            this.btnBrowseShapeFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseShapeFilter.Location = new System.Drawing.Point(331, 39);
            this.btnBrowseShapeFilter.Name = "btnBrowseShapeFilter";
            this.btnBrowseShapeFilter.Size = new System.Drawing.Size(27, 23);
            this.btnBrowseShapeFilter.TabIndex = 5;
            this.btnBrowseShapeFilter.Text = "...";
            this.toolTip1.SetToolTip(this.btnBrowseShapeFilter, "Select DBF file");
            this.btnBrowseShapeFilter.Click += new System.EventHandler(this.btnBrowseShapeFilter_Click);
            // 
            // txtFolder
            // 
            this.txtFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFolder.Location = new System.Drawing.Point(142, 15);
            this.txtFolder.Name = "txtFolder";
            this.txtFolder.Size = new System.Drawing.Size(183, 20);
            this.txtFolder.TabIndex = 1;
            this.toolTip1.SetToolTip(this.txtFolder, "Enter the file name or * to load all files");
            // 
            // txtCommandText
            // 
            this.txtCommandText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCommandText.Location = new System.Drawing.Point(142, 41);
            this.txtCommandText.Name = "txtCommandText";
            this.txtCommandText.Size = new System.Drawing.Size(183, 20);
            this.txtCommandText.TabIndex = 4;
            this.toolTip1.SetToolTip(this.txtCommandText, "Enter the file name");
            // 
            // lblFilter
            // 
            this.lblFilter.AutoSize = true;
            this.lblFilter.Location = new System.Drawing.Point(3, 44);
            this.lblFilter.Name = "lblFilter";
            this.lblFilter.Size = new System.Drawing.Size(123, 13);
            this.lblFilter.TabIndex = 3;
            this.lblFilter.Text = "DBF Filter File:";
            // 
            // lblHeader
            // 
            this.lblHeader.AutoSize = true;
            this.lblHeader.Location = new System.Drawing.Point(3, 70);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(50, 13);
            this.lblHeader.TabIndex = 12;
            this.lblHeader.Text = "Header Columns:";
            // 
            // txtHeaders
            // 
            this.txtHeaders.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtHeaders.Location = new System.Drawing.Point(142, 67);
            this.txtHeaders.Multiline = true;
            this.txtHeaders.Name = "txtHeaders";
            this.txtHeaders.Size = new System.Drawing.Size(183, 192);
            this.txtHeaders.TabIndex = 13;
            this.toolTip1.SetToolTip(this.txtHeaders, "Header columns separated by ; (leave blank to include all)");
            // 
            // btnHeaderFields
            // 
            this.btnHeaderFields.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnHeaderFields.Location = new System.Drawing.Point(331, 65);
            this.btnHeaderFields.Name = "btnHeaderFields";
            this.btnHeaderFields.Size = new System.Drawing.Size(27, 23);
            this.btnHeaderFields.TabIndex = 14;
            this.btnHeaderFields.Text = "...";
            this.toolTip1.SetToolTip(this.btnHeaderFields, "Choose the header columns");
            this.btnHeaderFields.Click += new System.EventHandler(this.btnHeaderFields_Click);
            // 
            // DMBinaryLayerLoaderUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnHeaderFields);
            this.Controls.Add(this.txtHeaders);
            this.Controls.Add(this.lblHeader);
            this.Controls.Add(this.btnBrowseShapeFilter);
            this.Controls.Add(this.txtCommandText);
            this.Controls.Add(this.lblFilter);
            this.Controls.Add(this.btnBrowseShapeFile);
            this.Controls.Add(this.txtFolder);
            this.Controls.Add(this.lblFileName);
            this.Name = "DMBinaryLayerLoaderUI";
            this.Size = new System.Drawing.Size(364, 262);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #endregion

    }
}
