/*
 * Edits a layer's connection string and command text through two text boxes: a base folder and a
 * TOT file path. Assigning Loader copies the layer's values into the boxes, and Save copies them
 * back and sets the layer to three dimensions. The ConnectionString setter asks the layer whether
 * the text names a stored connection. If it does, the name is kept in connectionName, the resolved
 * string is shown in a disabled box, and the getter returns the name rather than the box text. A
 * non-null loader is needed before Save or either browse button is used, because each of them
 * reads _Loader.Layer.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Controls.Forms;

namespace BrireLix.Spatial.Controls.LayerLoaders
{
	/// <summary>
	/// Settings panel for a ModelMaker terrain file layer. The base folder or named connection
	/// becomes the connection string, and the TOT file path becomes the command text.
	/// </summary>
	internal class ModelMakerDTMFileLayerLoaderUICtl : System.Windows.Forms.UserControl, ILayerLoaderUI
	{
		private BrireLix.Spatial.VU.ILayerLoader _Loader;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip ttMain;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtBaseFolder;
		private DevExpress.XtraEditors.SimpleButton cmdBrowseFolder;
		private System.Windows.Forms.Label lblPath;
		private System.Windows.Forms.TextBox txtPath;
		private DevExpress.XtraEditors.SimpleButton cmdBrowseFile;

		/// <summary>
		/// The loader is stored before the ConnectionString setter runs, so names are looked up in
		/// the new layer. Command text is whitespace-normalised on the way in, but Save writes the
		/// path box text as it stands.
		/// </summary>
		public BrireLix.Spatial.VU.ILayerLoader Loader
		{
			get { return _Loader; }
			set
			{
				_Loader = value;
                if (_Loader == null)
                {
                    txtPath.Text = "";
                    // With no loader the lookup is skipped, so the folder box is emptied and any
                    // stored connection name is cleared.
                    ConnectionString = "";
                }
                else
                {
                    ConnectionString = _Loader.Layer.ConnectionString;
                    CommandText = StringUtils.RemoveUnNeededWhiteSpace(_Loader.Layer.CommandText);
                }
			}
		}
		
		public bool Save()
		{
			// Values are always written, even when unchanged, and no settings reinitialisation
			// follows.
			_Loader.Layer.CommandText = CommandText;
			_Loader.Layer.ConnectionString = ConnectionString;
			// Terrain layers saved from this panel are always marked 3D.
			_Loader.Layer.Dimension = 3;
			return true;
		}

		public bool Validate()
		{
			// No input is checked, so any path, including an empty one, is accepted.
			return true;
		}

		public ModelMakerDTMFileLayerLoaderUICtl(BrireLix.Spatial.VU.ILayerLoader loader)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// InitializeComponent must run first because the Loader setter writes into the text
			// boxes it creates.
			Loader = loader;
		}

        /// <summary>
        /// Holds the stored connection name while one is in use. Null means the folder box text is
        /// itself the connection string.
        /// </summary>
        private string connectionName = null;
		public string ConnectionString
		{
			get
			{
                // Example: a stored name that resolves to a folder shows that folder greyed out,
                // yet this returns the name. Save then keeps the layer pointing at the name rather
                // than at the resolved text.
                if (connectionName != null) return connectionName;
				return txtBaseFolder.Text;
			}
			set
			{
                string s = StringUtils.RemoveUnNeededWhiteSpace(value);
                // If the text is a known connection name, the name is kept and its resolved string
                // is shown. Otherwise the text is treated as a plain folder.
                string cs = _Loader == null ? null : _Loader.Layer.LookupConnectionString(s);
                if (cs != null)
                {
                    connectionName = s;
                    cs = StringUtils.RemoveUnNeededWhiteSpace(cs);
                }
                else
                {
                    connectionName = null;
                    cs = s;
                }
				txtBaseFolder.Text = cs;
                EnableControls();
			}
		}

        private void EnableControls()
        {
            // Folder editing and browsing are available only when no named connection is in use.
            txtBaseFolder.Enabled = connectionName == null;
            cmdBrowseFolder.Enabled = connectionName == null;
        }

        private void cmdBrowseFolder_Click(object sender, EventArgs e)
        {
            FileBrowseHandler.BrowseFolder(
                "Browse for base ModelMaker file folder",
                _Loader.Layer,
                txtBaseFolder
                );
        }

        private void cmdBrowseFile_Click(object sender, EventArgs e)
        {
            FileBrowseHandler.BrowseFile(
                "Browse for ModelMaker file",
                "ModelMaker Files (*.tot)|*.tot|All Files (*.*)|*.*",
                _Loader.Layer,
                txtPath,
                txtBaseFolder
                );
        }

		/// <summary>
		/// Shows or hides only the file path row; the base folder row stays visible either way.
		/// </summary>
		public bool EditCommandText
		{
			set
			{
				txtPath.Visible = value;
				cmdBrowseFile.Visible = value;
				lblPath.Visible = value;
			}
		}

		public string CommandText
		{
			get
			{
                // The command text is the path alone, with no band list appended.
                return txtPath.Text;
			}
			set
			{
                txtPath.Text = value;
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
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
            this.txtBaseFolder = new System.Windows.Forms.TextBox();
            this.txtPath = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblPath = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cmdBrowseFolder
            // 
            this.cmdBrowseFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdBrowseFolder.Location = new System.Drawing.Point(331, 13);
            this.cmdBrowseFolder.Name = "cmdBrowseFolder";
            this.cmdBrowseFolder.Size = new System.Drawing.Size(27, 23);
            this.cmdBrowseFolder.TabIndex = 2;
            this.cmdBrowseFolder.Text = "...";
            this.ttMain.SetToolTip(this.cmdBrowseFolder, "Browse for ModelMaker File base folder");
            this.cmdBrowseFolder.Click += new System.EventHandler(this.cmdBrowseFolder_Click);
            // 
            // cmdBrowseFile
            // 
            this.cmdBrowseFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdBrowseFile.Location = new System.Drawing.Point(331, 39);
            this.cmdBrowseFile.Name = "cmdBrowseFile";
            this.cmdBrowseFile.Size = new System.Drawing.Size(27, 23);
            this.cmdBrowseFile.TabIndex = 5;
            this.cmdBrowseFile.Text = "...";
            this.ttMain.SetToolTip(this.cmdBrowseFile, "Browse for ModelMaker file");
            this.cmdBrowseFile.Click += new System.EventHandler(this.cmdBrowseFile_Click);
            // 
            // txtBaseFolder
            // 
            this.txtBaseFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBaseFolder.Location = new System.Drawing.Point(156, 15);
            this.txtBaseFolder.Name = "txtBaseFolder";
            this.txtBaseFolder.Size = new System.Drawing.Size(169, 20);
            this.txtBaseFolder.TabIndex = 1;
            this.ttMain.SetToolTip(this.txtBaseFolder, "Base folder for ModelMaker files");
            // 
            // txtPath
            // 
            this.txtPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPath.Location = new System.Drawing.Point(156, 41);
            this.txtPath.Name = "txtPath";
            this.txtPath.Size = new System.Drawing.Size(169, 20);
            this.txtPath.TabIndex = 4;
            this.ttMain.SetToolTip(this.txtPath, "ModelMaker file path");
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(147, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "ModelMaker File Base Folder:";
            // 
            // lblPath
            // 
            this.lblPath.AutoSize = true;
            this.lblPath.Location = new System.Drawing.Point(3, 44);
            this.lblPath.Name = "lblPath";
            this.lblPath.Size = new System.Drawing.Size(135, 13);
            this.lblPath.TabIndex = 3;
            this.lblPath.Text = "ModelMaker TOT file Path:";
            // 
            // ModelMakerDTMFileLayerLoaderUICtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmdBrowseFile);
            this.Controls.Add(this.txtPath);
            this.Controls.Add(this.lblPath);
            this.Controls.Add(this.cmdBrowseFolder);
            this.Controls.Add(this.txtBaseFolder);
            this.Controls.Add(this.label1);
            this.Name = "ModelMakerDTMFileLayerLoaderUICtl";
            this.Size = new System.Drawing.Size(364, 76);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
