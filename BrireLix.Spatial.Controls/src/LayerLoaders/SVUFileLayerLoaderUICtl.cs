/*
 * Lets the user edit an SVU file layer: a base folder or named connection, a file path inside it
 * and an optional column list. These values are packed into the layer's ConnectionString and
 * CommandText. Assigning Loader fills the boxes from the layer, and Save writes them back. The
 * ConnectionString setter decides whether the value names a connection, which locks the base
 * folder box, or is a literal folder. CommandText joins the path and columns, and splits them
 * again at the first separator. The browse, column, protection and geometry buttons all work on
 * _Loader.Layer, so they need a non-null loader.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using VU = BrireLix.Spatial.VU;
using System.Collections.Generic;


namespace BrireLix.Spatial.Controls.LayerLoaders
{
	internal class SVUFileLayerLoaderUICtl : UserControl, ILayerLoaderUI
	{
		private ILayerLoader _Loader;
        /// <summary>
        /// Non-null only while the last value given to ConnectionString matched a named connection;
        /// it decides what the getter returns and whether the base folder can be edited.
        /// </summary>
        private string connectionName;
        private System.ComponentModel.IContainer components;
        private ToolTip ttMain;
        private Label label1;
        private TextBox txtBaseFolder;
        private DevExpress.XtraEditors.SimpleButton cmdBrowseFolder;
        private Label lblPath;
        private TextBox txtPath;
        private DevExpress.XtraEditors.SimpleButton cmdBrowseFile;
        private Label lblColumns;
        private TextBox txtColumns;
        private DevExpress.XtraEditors.SimpleButton cmdChooseColumns;
        private DevExpress.XtraEditors.SimpleButton cmdOptimize;
        /// <summary>
        /// Owned by btnProtection through OwnerControl in InitializeComponent, and opened as a beak
        /// form next to that button by btnProtection_Click.
        /// </summary>
        private DevExpress.Utils.FlyoutPanel flyPnlProtection;
        private DevExpress.Utils.FlyoutPanelControl flyCtlProtection;
        private ucFileProtection ctlFileProtection;
        private DevExpress.XtraEditors.SimpleButton btnProtection;
        private DevExpress.XtraEditors.SimpleButton cmdGeoColumns;

        /// <summary>
        /// Assigning a loader reloads every field from its layer. Assigning null clears the path
        /// and columns and resets the base folder.
        /// </summary>
        public VU.ILayerLoader Loader
        {
            get { return _Loader; }
            set
            {
                _Loader = value;

                if (_Loader == null)
                {
                    txtPath.Text = "";
                    txtColumns.Text = "";
                    // With _Loader null the setter skips the lookup, so connectionName is reset
                    // and the base folder box becomes editable again.
                    ConnectionString = "";
                }
                else
                {
                    // ConnectionString is assigned before CommandText; neither setter reads the
                    // other's text boxes, but ConnectionString needs _Loader already set so it can
                    // look the value up as a named connection.
                    ConnectionString = _Loader.Layer.ConnectionString;
                    CommandText = _Loader.Layer.CommandText;
                }
            }
        }


        #region Implement ILayerLoaderUI members

        /// <summary>
        /// Writes the edited path, columns and base folder or connection name back to the layer;
        /// _Loader must not be null here.
        /// </summary>
        public bool Save()
		{
			_Loader.Layer.CommandText = CommandText;
			_Loader.Layer.ConnectionString = ConnectionString;

			return true;
		}

		/// <summary>
		/// No checks are made on the fields, so Save is never blocked by validation.
		/// </summary>
		public bool Validate()
		{
			return true;
		}

		public SVUFileLayerLoaderUICtl(ILayerLoader loader)
		{
			// Must run before Loader is assigned, because the Loader setter writes into the text
			// boxes that InitializeComponent creates.
			InitializeComponent();
			Loader = loader;
		}

		/// <summary>
		/// Reading back is not symmetric. A named connection reads back as its name, while a
		/// literal folder reads back as whatever txtBaseFolder holds at that moment, including
		/// later edits or browse results.
		/// </summary>
		public string ConnectionString
		{
			get
			{
				// While a named connection is in use, the name is what gets saved, not the
				// resolved text shown in txtBaseFolder.
				if (connectionName != null)
					return connectionName;
				else
					return txtBaseFolder.Text;
			}
			set
			{
                // If the value matches a named connection, the name is kept in connectionName and
                // the resolved string is only shown, read-only; otherwise the value itself becomes
                // the base folder and the text box stays editable.
                string referenceName = StringUtils.RemoveUnNeededWhiteSpace(value);
                // A null result, or a null _Loader, is treated as "no named connection".
                string actualConnString = _Loader != null ? _Loader.Layer.LookupConnectionString(referenceName) : null;

                if (actualConnString != null)
                {
                    connectionName = referenceName;
                    // The resolved string is whitespace-normalised the same way as the name before
                    // it is shown.
                    actualConnString = StringUtils.RemoveUnNeededWhiteSpace(actualConnString);
                }
                else
                {
                    connectionName = null;
                    actualConnString = referenceName;
                }

                txtBaseFolder.Text = actualConnString;
                // Called after every assignment so the enabled state of the folder box and its
                // button always follows connectionName.
                EnableControls();
			}
		}

        private void EnableControls()
        {
            // A named connection cannot be edited or browsed here, only a literal base folder.
            txtBaseFolder.Enabled = connectionName == null;
            cmdBrowseFolder.Enabled = connectionName == null;
        }

		private void cmdBrowseFolder_Click(object sender, EventArgs e)
		{
			FileBrowseHandler.BrowseFolder("Browse for base SVU file folder", _Loader.Layer, txtBaseFolder);
		}

		private void cmdBrowseFile_Click(object sender, EventArgs e)
		{
			FileBrowseHandler.BrowseFile("Browse for SVU file", 
                                         "SVU Files (*.svu)|*.svu|All Files (*.*)|*.*", 
                                         _Loader.Layer, 
                                         txtPath, 
                                         txtBaseFolder);
		}

		private string GetFullFilePath()
		{
			// Uses the text shown in txtBaseFolder, which is the resolved connection string when a
			// named connection is in use, not the name itself.
			return _Loader.Layer.GetFullFilePath(txtBaseFolder.Text, txtPath.Text);
		}

		private void cmdChooseColumns_Click(object sender, EventArgs e)
		{
            // Reads the field names from the file on disk, then lets the user tick columns in a
            // dialog seeded with the current list.
            SVUFile svu = null;
            var allColumns = new List<string>();
			try
			{
				svu = new SVUFile();
				svu.OpenRead(GetFullFilePath());
                foreach (SVUFile.Field field in svu.Fields)
                {
                    // Names are added in the order svu.Fields yields them, and that list becomes
                    // the dialog's choices.
                    allColumns.Add(field.Name);
                }

                // svu is cleared after closing so the finally block does not close it a second
                // time; if opening or reading fails, finally still closes it.
                svu.Close(true);
                svu = null;
			}
			catch (Exception ex)
			{
                System.Windows.Forms.MessageBox.Show("Unable to open SVU File: " + ex.Message);
				// On any open or read failure the message is shown and the chooser dialog is not
				// opened.
				return;
			}
			finally
			{
				if (svu != null)
					svu.Close(true);
			}

			var form = new frmChooseColumns();
			form.PossibleColumns = allColumns;
			// Splits on spaces, new lines, ';' and ',' so a hand-typed list in any of those forms
			// is accepted; empty pieces are dropped.
			var cols = txtColumns.Text.Split(" \r\n;,".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			form.SelectedColumns = new List<string>(cols);
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                // The box is rebuilt as a ", " separated list only when the dialog returns OK;
                // cancelling keeps the typed text.
                txtColumns.Clear();
                foreach (string selectedCol in form.SelectedColumns)
                {
                    // The separator is added only between names. For example, choosing A then B
                    // gives "A, B".
                    if (txtColumns.Text.Length > 0)
                        txtColumns.Text += ", ";
                    txtColumns.Text += selectedCol;
                }
            }
            form.Dispose();
		}
        /// <summary>
        /// Hides or shows the path and column editors together; the base folder fields stay
        /// visible.
        /// </summary>
        public bool EditCommandText
        {
            set
            {
                txtColumns.Visible = value;
                txtPath.Visible = value;
                cmdBrowseFile.Visible = value;
                cmdChooseColumns.Visible = value;
                cmdOptimize.Visible = value;
                lblColumns.Visible = value;
                lblPath.Visible = value;
            }
        }
		/// <summary>
		/// Inverse of the setter. Path "data.svu" with columns "A, B" gives "data.svu,A, B", which
		/// the setter splits back at the first comma.
		/// </summary>
		public string CommandText
		{
			get
			{
				// An empty or blank column list leaves just the path, which means all columns are
				// included.
				string cmd = txtPath.Text;
				if (txtColumns.Text.Trim() != "")
					cmd += "," + txtColumns.Text;
				return cmd;
			}
            set {
                // Both boxes are cleared first, so no text from an earlier value survives either
                // branch.
                string cmdText = StringUtils.RemoveUnNeededWhiteSpace(value);

                txtPath.Text = "";
                txtColumns.Text = "";

                // Only the first ',' or ';' splits the path from the column list, so "data.svu,A,
                // B" gives path "data.svu" and columns "A, B". With no separator the whole text is
                // the path.
                int k = cmdText.IndexOfAny(",;".ToCharArray());
                if (k >= 0)
                {
                    txtPath.Text = cmdText.Substring(0, k);
                    txtColumns.Text = cmdText.Substring(k + 1);
                }
                else
                {
                    txtPath.Text = cmdText;
                    txtColumns.Text = "";
                }
            }
		}
        #endregion
        private void btnProtection_Click(object sender, EventArgs e)
        {
            // The panel is filled from the layer's current protection each time it is opened.
            ctlFileProtection.Protection = _Loader.Layer.Protection;
            flyPnlProtection.ShowBeakForm();
        }

        private void cmdGeoColumns_Click(object sender, EventArgs e)
        {
            try
            {
                // Any exception from building or showing the dialog propagates to the caller; only
                // the cursor reset in finally still runs.
                var frm = new frmGeoColumnSpecs();
                // The geometry dialog works on the layer's ColumnSpecs directly and takes its
                // field names from the layer's data source, not from the columns typed here.
                frm.SetAllowedColumns(new VU.DataSourceComputedValue(_Loader.Layer).FieldNames(true, false, false, false).Select(c => c.Item1).ToList());
                // The dialog is given the layer set of the layer's engine.
                frm.SetLayers(_Loader.Layer.Engine.LayerSet);
                frm.ColumnSpecs = _Loader.Layer.ColumnSpecs;
                frm.ShowDialog(this);
                frm.Dispose();
            }
            finally
            {
                // Runs on success and on failure, so the default cursor is restored whichever way
                // the block exits.
                Cursor.Current = Cursors.Default;
            }

        }

        /// <summary>
        /// Releasing components also disposes ttMain, which InitializeComponent registers with that
        /// container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer-generated code

        /// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            this.cmdBrowseFolder = new DevExpress.XtraEditors.SimpleButton();
            this.cmdBrowseFile = new DevExpress.XtraEditors.SimpleButton();
            this.txtColumns = new System.Windows.Forms.TextBox();
            this.cmdChooseColumns = new DevExpress.XtraEditors.SimpleButton();
            this.cmdOptimize = new DevExpress.XtraEditors.SimpleButton();
            this.txtBaseFolder = new System.Windows.Forms.TextBox();
            this.txtPath = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblPath = new System.Windows.Forms.Label();
            this.lblColumns = new System.Windows.Forms.Label();
            this.flyPnlProtection = new DevExpress.Utils.FlyoutPanel();
            this.flyCtlProtection = new DevExpress.Utils.FlyoutPanelControl();
            this.ctlFileProtection = new BrireLix.Spatial.Controls.ucFileProtection();
            this.btnProtection = new DevExpress.XtraEditors.SimpleButton();
            this.cmdGeoColumns = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.flyPnlProtection)).BeginInit();
            this.flyPnlProtection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.flyCtlProtection)).BeginInit();
            this.flyCtlProtection.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdBrowseFolder
            // 
            this.cmdBrowseFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdBrowseFolder.Location = new System.Drawing.Point(397, 13);
            this.cmdBrowseFolder.Name = "cmdBrowseFolder";
            this.cmdBrowseFolder.Size = new System.Drawing.Size(27, 23);
            this.cmdBrowseFolder.TabIndex = 2;
            this.cmdBrowseFolder.Text = "...";
            this.ttMain.SetToolTip(this.cmdBrowseFolder, "Browse for SVU file base folder");
            this.cmdBrowseFolder.Click += new System.EventHandler(this.cmdBrowseFolder_Click);
            // 
            // cmdBrowseFile
            // 
            this.cmdBrowseFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdBrowseFile.Location = new System.Drawing.Point(397, 39);
            this.cmdBrowseFile.Name = "cmdBrowseFile";
            this.cmdBrowseFile.Size = new System.Drawing.Size(27, 23);
            this.cmdBrowseFile.TabIndex = 5;
            this.cmdBrowseFile.Text = "...";
            this.ttMain.SetToolTip(this.cmdBrowseFile, "Browse for SVU file");
            this.cmdBrowseFile.Click += new System.EventHandler(this.cmdBrowseFile_Click);
            // 
            // txtColumns
            // 
            this.txtColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtColumns.Location = new System.Drawing.Point(128, 80);
            this.txtColumns.Multiline = true;
            this.txtColumns.Name = "txtColumns";
            this.txtColumns.Size = new System.Drawing.Size(264, 155);
            this.txtColumns.TabIndex = 7;
            this.ttMain.SetToolTip(this.txtColumns, "List columns to include, seperated by comma or spaces. To choose all columns just" +
                    " clear this textbox");
            // 
            // cmdChooseColumns
            // 
            this.cmdChooseColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdChooseColumns.Location = new System.Drawing.Point(397, 78);
            this.cmdChooseColumns.Name = "cmdChooseColumns";
            this.cmdChooseColumns.Size = new System.Drawing.Size(27, 23);
            this.cmdChooseColumns.TabIndex = 8;
            this.cmdChooseColumns.Text = "...";
            this.ttMain.SetToolTip(this.cmdChooseColumns, "Choose columns to include");
            this.cmdChooseColumns.Click += new System.EventHandler(this.cmdChooseColumns_Click);
            // 
            // cmdOptimize
            // 
            this.cmdOptimize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdOptimize.Location = new System.Drawing.Point(6, 240);
            this.cmdOptimize.Name = "cmdOptimize";
            this.cmdOptimize.Size = new System.Drawing.Size(116, 23);
            this.cmdOptimize.TabIndex = 9;
            this.cmdOptimize.Text = "Optimize SVU File";
            this.ttMain.SetToolTip(this.cmdOptimize, "Click to make the SVU file optimized for viewing");
            // 
            // txtBaseFolder
            // 
            this.txtBaseFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBaseFolder.Location = new System.Drawing.Point(128, 15);
            this.txtBaseFolder.Name = "txtBaseFolder";
            this.txtBaseFolder.Size = new System.Drawing.Size(264, 20);
            this.txtBaseFolder.TabIndex = 1;
            this.ttMain.SetToolTip(this.txtBaseFolder, "Base folder for SVU file");
            // 
            // txtPath
            // 
            this.txtPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPath.Location = new System.Drawing.Point(128, 41);
            this.txtPath.Name = "txtPath";
            this.txtPath.Size = new System.Drawing.Size(264, 20);
            this.txtPath.TabIndex = 4;
            this.ttMain.SetToolTip(this.txtPath, "Path to the SVU file");
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(110, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "SVU File Base Folder:";
            // 
            // lblPath
            // 
            this.lblPath.AutoSize = true;
            this.lblPath.Location = new System.Drawing.Point(3, 44);
            this.lblPath.Name = "lblPath";
            this.lblPath.Size = new System.Drawing.Size(76, 13);
            this.lblPath.TabIndex = 3;
            this.lblPath.Text = "SVU File Path:";
            // 
            // lblColumns
            // 
            this.lblColumns.AutoSize = true;
            this.lblColumns.Location = new System.Drawing.Point(3, 83);
            this.lblColumns.Name = "lblColumns";
            this.lblColumns.Size = new System.Drawing.Size(50, 13);
            this.lblColumns.TabIndex = 6;
            this.lblColumns.Text = "Columns:";
            // 
            // flyPnlProtection
            // 
            this.flyPnlProtection.Controls.Add(this.flyCtlProtection);
            this.flyPnlProtection.Location = new System.Drawing.Point(13, 68);
            this.flyPnlProtection.Margin = new System.Windows.Forms.Padding(2);
            this.flyPnlProtection.Name = "flyPnlProtection";
            this.flyPnlProtection.OptionsButtonPanel.ButtonPanelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.flyPnlProtection.OptionsButtonPanel.ButtonPanelHeight = 19;
            this.flyPnlProtection.OwnerControl = this.btnProtection;
            this.flyPnlProtection.Size = new System.Drawing.Size(265, 153);
            this.flyPnlProtection.TabIndex = 10;
            // 
            // flyCtlProtection
            // 
            this.flyCtlProtection.Controls.Add(this.ctlFileProtection);
            this.flyCtlProtection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flyCtlProtection.FlyoutPanel = this.flyPnlProtection;
            this.flyCtlProtection.Location = new System.Drawing.Point(0, 0);
            this.flyCtlProtection.Margin = new System.Windows.Forms.Padding(2);
            this.flyCtlProtection.Name = "flyCtlProtection";
            this.flyCtlProtection.Size = new System.Drawing.Size(265, 153);
            this.flyCtlProtection.TabIndex = 0;
            // 
            // ctlFileProtection
            // 
            this.ctlFileProtection.Attribution = "";
            this.ctlFileProtection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlFileProtection.Expiry = new System.DateTime(9999, 12, 31, 23, 59, 59, 999);
            this.ctlFileProtection.IsProtected = false;
            this.ctlFileProtection.Location = new System.Drawing.Point(2, 2);
            this.ctlFileProtection.MachineLock = "";
            this.ctlFileProtection.Name = "ctlFileProtection";
            this.ctlFileProtection.Size = new System.Drawing.Size(261, 149);
            this.ctlFileProtection.TabIndex = 0;
            this.ctlFileProtection.TargetFields = null;
            // 
            // btnProtection
            // 
            this.btnProtection.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnProtection.Location = new System.Drawing.Point(6, 210);
            this.btnProtection.Margin = new System.Windows.Forms.Padding(2);
            this.btnProtection.Name = "btnProtection";
            this.btnProtection.Size = new System.Drawing.Size(116, 24);
            this.btnProtection.TabIndex = 11;
            this.btnProtection.Text = "Protection";
            this.btnProtection.Click += new System.EventHandler(this.btnProtection_Click);
            // 
            // cmdGeoColumns
            // 
            this.cmdGeoColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdGeoColumns.Location = new System.Drawing.Point(262, 240);
            this.cmdGeoColumns.Name = "cmdGeoColumns";
            this.cmdGeoColumns.Size = new System.Drawing.Size(130, 23);
            this.cmdGeoColumns.TabIndex = 12;
            this.cmdGeoColumns.Text = "Geometry Extraction";
            this.cmdGeoColumns.Click += new System.EventHandler(this.cmdGeoColumns_Click);
            // 
            // SVUFileLayerLoaderUICtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmdGeoColumns);
            this.Controls.Add(this.btnProtection);
            this.Controls.Add(this.flyPnlProtection);
            this.Controls.Add(this.cmdOptimize);
            this.Controls.Add(this.cmdChooseColumns);
            this.Controls.Add(this.txtColumns);
            this.Controls.Add(this.lblColumns);
            this.Controls.Add(this.cmdBrowseFile);
            this.Controls.Add(this.txtPath);
            this.Controls.Add(this.lblPath);
            this.Controls.Add(this.cmdBrowseFolder);
            this.Controls.Add(this.txtBaseFolder);
            this.Controls.Add(this.label1);
            this.Name = "SVUFileLayerLoaderUICtl";
            this.Size = new System.Drawing.Size(430, 266);
            ((System.ComponentModel.ISupportInitialize)(this.flyPnlProtection)).EndInit();
            this.flyPnlProtection.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.flyCtlProtection)).EndInit();
            this.flyCtlProtection.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
