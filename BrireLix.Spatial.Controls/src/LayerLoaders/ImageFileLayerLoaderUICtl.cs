/*
 * Edits an image-file layer's connection string and command text through a few text boxes, and
 * shows image details in a grid. Assigning Loader pushes the layer's values into the boxes through
 * the ConnectionString and CommandText setters. Save reads them back through the matching getters
 * and writes them to the layer only when they differ. Validate checks the band box using the same
 * splitting that BandText uses to build the saved band list. The query button fills the grid and
 * keeps the record array in infoRecords, which the grid's row menu reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using DevExpress.XtraGrid.Views.Grid;
using BrireLix.Spatial.Controls.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using BrireLix.Spatial.LayerLoaders;
using System.Text;
using System.IO;

namespace BrireLix.Spatial.Controls.LayerLoaders
{
	/// <summary>
	/// Settings panel for an image file layer. The base folder or named connection becomes the
	/// layer's connection string. The file or folder path, plus an optional band list, becomes its
	/// command text.
	/// </summary>
	internal class ImageFileLayerLoaderUICtl : System.Windows.Forms.UserControl, ILayerLoaderUI
	{
		/// <summary>
		/// Loader whose Layer supplies and receives the settings; the ConnectionString setter also
		/// reads it to look up connection names.
		/// </summary>
		private BrireLix.Spatial.VU.ILayerLoader _Loader;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip ttMain;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtBaseFolder;
		private DevExpress.XtraEditors.SimpleButton cmdBrowseFolder;
		private System.Windows.Forms.Label lblPath;
		private System.Windows.Forms.TextBox txtPath;
		private DevExpress.XtraEditors.SimpleButton cmdBrowseFile;
		private System.Windows.Forms.Label lblBands;
		private System.Windows.Forms.TextBox txtBands;
		private DevExpress.XtraGrid.GridControl gdStats;
		private DevExpress.XtraGrid.Views.Grid.GridView gvMain;
		private SimpleButton cmdQuery;

		public BrireLix.Spatial.VU.ILayerLoader Loader
		{
			get { return _Loader; }
			set
			{
				// Assigned before the setters below run, because the ConnectionString setter looks
				// names up through _Loader.Layer and skips the lookup while it is null.
				_Loader = value;
                if (_Loader == null)
                {
                    txtPath.Text = "";
                    // Going through the property resets connectionName to null and re-enables the
                    // base-folder box and button.
                    ConnectionString = "";
                }
                else
                {
                    ConnectionString = _Loader.Layer.ConnectionString;
                    // Whitespace is normalised before the CommandText setter splits the text on
                    // commas.
                    CommandText = StringUtils.RemoveUnNeededWhiteSpace(_Loader.Layer.CommandText);
                }
			}
		}
		
		/// <summary>
		/// Returns true in every case. When something changed, InitSettings runs only after both
		/// strings and Dimension are set on the layer, so it reads the new values.
		/// </summary>
		public bool Save()
		{
			// The comparison ignores case, so an edit that only changes letter case is not written
			// back and InitSettings is not rerun.
			if (string.Compare(_Loader.Layer.CommandText, CommandText, true) != 0
				|| string.Compare(_Loader.Layer.ConnectionString, ConnectionString, true) != 0)
			{
				_Loader.Layer.CommandText = CommandText;
				_Loader.Layer.ConnectionString = ConnectionString;
				// Image layers saved from this panel are always marked 2D.
				_Loader.Layer.Dimension = 2;
                (_Loader as ImageFileLayerLoader).InitSettings();
			}
			return true;
		}

		/// <summary>
		/// Only the band box is checked. The first bad token shows a message, moves focus to the
		/// box and returns false. For example, "0" fails the range check and "a" fails parsing.
		/// </summary>
		public bool Validate()
		{
			// Bands may be separated by commas, spaces or both, and empty entries are dropped, so
			// "1, 2,,3" yields three bands.
			string[] bands = txtBands.Text.Trim().Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
			foreach(string s in bands)
			{
				int n;
				if (int.TryParse(s, out n))
				{
					if (n < 1)
					{
						MessageBox.Show("Band numbers must be greater than 0");
						txtBands.Focus();
						return false;
					}
				}
				else
				{
					MessageBox.Show("Invalid band number");
					txtBands.Focus();
					return false;
				}
			}
			// Zero bands is accepted, so an empty box passes. Otherwise only 1, 3 or 4 bands pass.
			if (bands.Length == 2 || bands.Length > 4)
			{
				MessageBox.Show("You can specify a single band for monochrome, or 3 or 4 bands for rgb or rgba");
				txtBands.Focus();
				return false;
			}
			return true;
		}

		/// <summary>
		/// InitializeComponent must come first because the Loader setter writes into the text boxes
		/// it creates.
		/// </summary>
		public ImageFileLayerLoaderUICtl(BrireLix.Spatial.VU.ILayerLoader loader)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			Loader = loader;
		}

        /// <summary>
        /// Non-null only while the connection text resolved through LookupConnectionString. It
        /// decides what the getter returns and whether the base-folder controls are enabled.
        /// </summary>
        private string connectionName = null;
		public string ConnectionString
		{
			get
			{
                // A looked-up connection name takes precedence, so the name rather than its
                // resolved value is what gets saved.
                if (connectionName != null) return connectionName;
				return txtBaseFolder.Text;
			}
			set
			{
                string s = StringUtils.RemoveUnNeededWhiteSpace(value);
                // If the text is a known connection name, the name is kept and the resolved string
                // is shown. Otherwise the text is used as a plain folder.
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
				// The box shows the resolved string while the getter returns the name, so
				// EnableControls locks the box to stop edits that would never be saved.
				txtBaseFolder.Text = cs;
                EnableControls();
			}
		}

        private void EnableControls()
        {
            // A named connection's folder cannot be edited or browsed here; only plain folders
            // can.
            txtBaseFolder.Enabled = connectionName == null;
            cmdBrowseFolder.Enabled = connectionName == null;
        }

        /// <summary>
        /// Reachable only when no named connection is in use, since EnableControls disables this
        /// button otherwise.
        /// </summary>
        private void cmdBrowseFolder_Click(object sender, EventArgs e)
        {
            FileBrowseHandler.BrowseFolder(
                "Browse for image file base folder",
                _Loader.Layer,
                txtBaseFolder
                );
        }

        private void cmdBrowseFile_Click(object sender, EventArgs e)
        {
            // The joined pattern list serves as both label and filter. For example, patterns
            // "*.tif" and "*.png" give "Image files (*.tif;*.png)|*.tif;*.png".
            FileBrowseHandler.BrowseFile(
                "Browse for image file/Folder",
                "Image files (" + ImageFileLayerLoader.ImageFilePatterns.Aggregate((s1, s2) => s1 + ";" + s2) +  ")|" + 
                    ImageFileLayerLoader.ImageFilePatterns.Aggregate((s1, s2) => s1 + ";" + s2),
                _Loader.Layer,
                txtPath,
                txtBaseFolder
                );
        }

		/// <summary>
		/// Hides or shows only the path and band controls. Their text is kept, so CommandText still
		/// returns it while they are hidden.
		/// </summary>
		public bool EditCommandText
		{
			set
			{
				txtPath.Visible = value;
				cmdBrowseFile.Visible = value;
				lblPath.Visible = value;
				txtBands.Visible = value;
				lblBands.Visible = value;
			}
		}

        /// <summary>
        /// Joins the same tokens that Validate checks, so what passes validation is what gets
        /// saved.
        /// </summary>
        private string BandText
        {
           get
           {
				// Separators are normalised, e.g. "1 2  3" becomes "1,2,3".
				string[] bands = txtBands.Text.Trim().Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                StringBuilder sb = new StringBuilder();
                foreach (string s in bands)
                {
                    if (sb.Length > 0) sb.Append(",");
                    sb.Append(s);
                }
               return sb.ToString();
           }
        }

		public string CommandText
		{
			get
			{
                string bt = BandText;
                // Example: path "a.tif" with bands "1,2,3" gives "a.tif,1,2,3". With no bands the
                // result is the path alone.
                if (bt.Length > 0) return txtPath.Text + "," + bt;
                return txtPath.Text;
            }
			set
			{
                txtPath.Text = "";
                txtBands.Text = "";
                // The first comma always ends the path, and everything after it is taken as the
                // band list.
                string[] parts = value.Split(new char[] { ',' });
                // Example: "a.tif,1,2,3" puts "a.tif" in the path box and "1,2,3" in the band box.
                if (parts.Length > 0) txtPath.Text = parts[0];
                StringBuilder sb = new StringBuilder();
                for (int i = 1; i < parts.Length; i++)
                {
                    if (sb.Length > 0) sb.Append(",");
                    sb.Append(parts[i]);
                }
                txtBands.Text = sb.ToString();
			}
		}


        /// <summary>
        /// The array last bound to the grid. The popup handler indexes it by data-source row, so it
        /// must stay the grid's current data source.
        /// </summary>
        ImageFileLayerLoader.InfoRecord[] infoRecords = null;
		private void cmdQuery_Click(object sender, EventArgs e)
		{
			try
			{
				using (new WaitCursor())
				{
                    // If txtPath holds a rooted path, Path.Combine returns it unchanged and the
                    // base folder is ignored.
                    string p = Path.Combine(txtBaseFolder.Text, txtPath.Text);
                    // Clearing first leaves the grid empty if the query throws.
                    gdStats.DataSource = null;
                    infoRecords = ImageFileLayerLoader.InfoRecord.FromPath(p).ToArray();
                    gdStats.DataSource = infoRecords;

                }
            }
			catch(Exception ex)
			{
				// Any failure, from combining the paths or from the query, is only reported, and
				// the control stays usable.
				MessageBox.Show("Failed: " + ex.Message);
			}
		}

        /// <summary>
        /// On a row right-click, adds a "Stats" item for the record under the cursor. Other menu
        /// types, or no query yet, add nothing.
        /// </summary>
        private void gvMain_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            if (e.MenuType == DevExpress.XtraGrid.Views.Grid.GridMenuType.Row && infoRecords != null)
            {
                // Row handles follow the view's display order, so they are mapped back to the
                // array index before lookup.
                ImageFileLayerLoader.InfoRecord rec = infoRecords[gvMain.GetDataSourceRowIndex(e.HitInfo.RowHandle)];
                DXMenuItem mnuStats = new DXMenuItem("Stats");
                // The click handler uses the captured rec rather than this Tag.
                mnuStats.Tag = rec.Path;
                mnuStats.Click += (object s, EventArgs ev) =>
                {
                    // Each click opens a new modal dialog for that one record.
                    new frmImageStats() { InfoRecord = rec}.ShowDialog();
                };
                e.Menu.Items.Add(mnuStats);
            }
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposing components also disposes the tooltip, which was created inside that
			// container.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageFileLayerLoaderUICtl));
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            this.cmdBrowseFolder = new DevExpress.XtraEditors.SimpleButton();
            this.cmdBrowseFile = new DevExpress.XtraEditors.SimpleButton();
            this.txtBaseFolder = new System.Windows.Forms.TextBox();
            this.txtPath = new System.Windows.Forms.TextBox();
            this.txtBands = new System.Windows.Forms.TextBox();
            this.cmdQuery = new DevExpress.XtraEditors.SimpleButton();
            this.label1 = new System.Windows.Forms.Label();
            this.lblPath = new System.Windows.Forms.Label();
            this.lblBands = new System.Windows.Forms.Label();
            this.gdStats = new DevExpress.XtraGrid.GridControl();
            this.gvMain = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gdStats.BeginInit();
            this.gvMain.BeginInit();
            this.SuspendLayout();
            // 
            // cmdBrowseFolder
            // 
            this.cmdBrowseFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdBrowseFolder.Location = new System.Drawing.Point(319, 13);
            this.cmdBrowseFolder.Name = "cmdBrowseFolder";
            this.cmdBrowseFolder.Size = new System.Drawing.Size(27, 23);
            this.cmdBrowseFolder.TabIndex = 2;
            this.cmdBrowseFolder.Text = "...";
            this.ttMain.SetToolTip(this.cmdBrowseFolder, "Browse for Image Files base folder");
            this.cmdBrowseFolder.Click += new System.EventHandler(this.cmdBrowseFolder_Click);
            // 
            // cmdBrowseFile
            // 
            this.cmdBrowseFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdBrowseFile.Location = new System.Drawing.Point(319, 39);
            this.cmdBrowseFile.Name = "cmdBrowseFile";
            this.cmdBrowseFile.Size = new System.Drawing.Size(27, 23);
            this.cmdBrowseFile.TabIndex = 5;
            this.cmdBrowseFile.Text = "...";
            this.ttMain.SetToolTip(this.cmdBrowseFile, "Browse for Image folder or File");
            this.cmdBrowseFile.Click += new System.EventHandler(this.cmdBrowseFile_Click);
            // 
            // txtBaseFolder
            // 
            this.txtBaseFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBaseFolder.Location = new System.Drawing.Point(128, 15);
            this.txtBaseFolder.Name = "txtBaseFolder";
            this.txtBaseFolder.Size = new System.Drawing.Size(185, 20);
            this.txtBaseFolder.TabIndex = 1;
            this.ttMain.SetToolTip(this.txtBaseFolder, "Base folder for image files");
            // 
            // txtPath
            // 
            this.txtPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPath.Location = new System.Drawing.Point(128, 41);
            this.txtPath.Name = "txtPath";
            this.txtPath.Size = new System.Drawing.Size(185, 20);
            this.txtPath.TabIndex = 4;
            this.ttMain.SetToolTip(this.txtPath, "Image File or Folder");
            // 
            // txtBands
            // 
            this.txtBands.Location = new System.Drawing.Point(128, 70);
            this.txtBands.Name = "txtBands";
            this.txtBands.Size = new System.Drawing.Size(119, 20);
            this.txtBands.TabIndex = 7;
            this.ttMain.SetToolTip(this.txtBands, resources.GetString("txtBands.ToolTip"));
            // 
            // cmdQuery
            // 
            this.cmdQuery.Location = new System.Drawing.Point(6, 96);
            this.cmdQuery.Name = "cmdQuery";
            this.cmdQuery.Size = new System.Drawing.Size(147, 23);
            this.cmdQuery.TabIndex = 9;
            this.cmdQuery.Text = "Query Image Stats";
            this.ttMain.SetToolTip(this.cmdQuery, "Query image data");
            this.cmdQuery.Click += new System.EventHandler(this.cmdQuery_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(117, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Image File Base Folder:";
            // 
            // lblPath
            // 
            this.lblPath.AutoSize = true;
            this.lblPath.Location = new System.Drawing.Point(3, 44);
            this.lblPath.Name = "lblPath";
            this.lblPath.Size = new System.Drawing.Size(92, 13);
            this.lblPath.TabIndex = 3;
            this.lblPath.Text = "Image File/Folder:";
            // 
            // lblBands
            // 
            this.lblBands.AutoSize = true;
            this.lblBands.Location = new System.Drawing.Point(3, 73);
            this.lblBands.Name = "lblBands";
            this.lblBands.Size = new System.Drawing.Size(40, 13);
            this.lblBands.TabIndex = 6;
            this.lblBands.Text = "Bands:";
            // 
            // gdStats
            // 
            this.gdStats.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gdStats.Location = new System.Drawing.Point(6, 125);
            this.gdStats.MainView = this.gvMain;
            this.gdStats.Name = "gdStats";
            this.gdStats.Size = new System.Drawing.Size(340, 183);
            this.gdStats.TabIndex = 8;
            this.gdStats.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvMain});
            // 
            // gvMain
            // 
            this.gvMain.GridControl = this.gdStats;
            this.gvMain.Name = "gvMain";
            this.gvMain.OptionsBehavior.Editable = false;
            this.gvMain.OptionsBehavior.ReadOnly = true;
            this.gvMain.OptionsView.ShowGroupPanel = false;
            this.gvMain.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.gvMain_PopupMenuShowing);
            // 
            // ImageFileLayerLoaderUICtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmdQuery);
            this.Controls.Add(this.gdStats);
            this.Controls.Add(this.txtBands);
            this.Controls.Add(this.lblBands);
            this.Controls.Add(this.cmdBrowseFile);
            this.Controls.Add(this.txtPath);
            this.Controls.Add(this.lblPath);
            this.Controls.Add(this.cmdBrowseFolder);
            this.Controls.Add(this.txtBaseFolder);
            this.Controls.Add(this.label1);
            this.Name = "ImageFileLayerLoaderUICtl";
            this.Size = new System.Drawing.Size(352, 311);
            this.gdStats.EndInit();
            this.gvMain.EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
