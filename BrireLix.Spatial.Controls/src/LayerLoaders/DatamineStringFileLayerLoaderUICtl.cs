/*
 * Binds one Datamine string-file layer to three text boxes, reading the layer in when Loader is
 * set and writing it back in Save with Dimension 1. ConnectionString turns a known connection name
 * into its resolved text and disables the folder controls, or treats any other value as a plain
 * folder. CommandText splits and rebuilds the path and column list. The column button fills that
 * list from field names read out of the file at the current folder and path. Validate returns true
 * without checks, so Save writes the boxes as they are.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.LayerLoaders
{
	/// <summary>
	/// Edits a string-file layer: the base folder or connection name is saved as the layer's
	/// ConnectionString, and the file path with optional columns as its CommandText.
	/// </summary>
	class DatamineStringFileLayerLoaderUICtl : UserControl, ILayerLoaderUI
	{
		/// <summary>
		/// Layer holder used by the connection lookup, the browse handlers, the path builder and
		/// Save.
		/// </summary>
		private ILayerLoader _Loader = null;
		/// <summary>
		/// Holds the matched connection name, or null when the folder box holds a plain folder;
		/// EnableControls keys off it.
		/// </summary>
		private string connectionName = null;
		private System.ComponentModel.IContainer components;
		private ToolTip ttMain;
		private Label label1;
		private TextBox txtBaseFolder;
		private DevExpress.XtraEditors.SimpleButton cmdBrowseFolder;
		private Label lblPath;
		private TextBox txtPath;
		private DevExpress.XtraEditors.SimpleButton cmdBrowseFile;
		private DevExpress.XtraEditors.SimpleButton cmdChooseColumns;
		private TextBox txtColumns;
		private Label lblColumns;


		public ILayerLoader Loader
		{
			// ConnectionString needs _Loader for its lookup, so the loader is stored first and the
			// connection is set before the command text.
			set
			{
				_Loader = value;

				// A null loader blanks the path and columns and resets the folder through
				// ConnectionString, which also re-enables the folder controls.
				if (_Loader == null)
				{
					this.txtPath.Text = "";
					this.txtColumns.Text = "";

					ConnectionString = "";
				}
				else
				{
					ConnectionString = _Loader.Layer.ConnectionString;
					// Command text is normalised first, then split by the CommandText setter.
					this.CommandText = StringUtils.RemoveUnNeededWhiteSpace(_Loader.Layer.CommandText);
				}
			}
			get { return _Loader; }
		}

		private void cmdChooseColumns_Click(object sender, EventArgs e)
		{
			BrireLix.Spatial.SqlServer.DMBinaryFile dmFile = null;
			List<string> allColumns = new List<string>();

			try
			{
				// If opening or reading fields throws, the message is shown and finally closes the
				// file; the dialog is not shown.
				dmFile = new BrireLix.Spatial.SqlServer.DMBinaryFile();
				// Opens the file named by the current boxes, so edits not yet saved to the layer
				// are used.
				dmFile.Open(GetFullFilePath(), true);

				// Each field's name is collected in field order as a selectable column.
				for (int col = 0; col < dmFile.GetFieldCount(); col++)
				{
					allColumns.Add(dmFile.AccessField(col).Name);
				}

				dmFile.Close();
				// Cleared so finally skips a second Close after a normal read.
				dmFile = null;
			}
			catch (Exception ex)
			{
				MessageBox.Show("Unable to open Datamine file: " + ex.Message);
				return;
			}
			finally
			{
				if (dmFile != null)
					dmFile.Close();
			}

			frmChooseColumns dlg = new frmChooseColumns();

			dlg.PossibleColumns = allColumns;
			// Any of space, CR, LF, ';' or ',' separates names, and empty pieces are dropped, so
			// "A,,B" gives A and B.
			string[] parts = txtColumns.Text.Split(" \r\n;,".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			dlg.SelectedColumns = new List<string>(parts);

			// Only OK rewrites the column box; on cancel the earlier text stays.
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				// update columns textbox

				txtColumns.Clear();

				// Joined with ", ", so the picks A and B give "A, B"; an empty pick clears the
				// box, and CommandText then omits the columns.
				foreach (string column in dlg.SelectedColumns)
				{
					if (txtColumns.Text.Length > 0)
						txtColumns.Text += ", ";

					txtColumns.Text += column;
				}
			}

			// Released after either result.
			dlg.Dispose();
		}

		public bool Save()
		{
			// CommandText and ConnectionString are both rebuilt from the boxes here, not taken
			// from what the layer last held.
			_Loader.Layer.CommandText = CommandText;
			_Loader.Layer.ConnectionString = ConnectionString;
			// The point loader writes 0 here.
			_Loader.Layer.Dimension = 1; // line

			return true;
		}

		/// <summary>
		/// No checks: any box contents are accepted.
		/// </summary>
		public bool Validate()
		{
			return true;
		}

		public DatamineStringFileLayerLoaderUICtl(ILayerLoader loader)
		{
			// Controls are created first because the Loader setter writes into the text boxes.
			InitializeComponent();

			Loader = loader;
		}


		public string ConnectionString
		{
			get
			{
				// The stored connection is the name when one matched, otherwise the folder text as
				// typed.
				if (connectionName != null)
					return connectionName;
				else
					return this.txtBaseFolder.Text;
			}
			// Whitespace is normalised before the lookup. A matched name locks the folder box and
			// shows the resolved text; no match leaves the box editable with the value itself.
			set
			{
				string conName = StringUtils.RemoveUnNeededWhiteSpace(value);

				// A null loader skips the lookup, and the value then counts as a plain folder.
				string result = _Loader != null ? _Loader.Layer.LookupConnectionString(conName) : null;

				if (result != null)
				{
					connectionName = conName;

					result = StringUtils.RemoveUnNeededWhiteSpace(result);
				}
				else
				{
					connectionName = null;

					result = conName;
				}

				// While a name is held, the box shows resolved text that the getter ignores.
				this.txtBaseFolder.Text = result;

				EnableControls();
			}
		}

		private void EnableControls()
		{
			this.txtBaseFolder.Enabled = connectionName == null;
			this.cmdBrowseFolder.Enabled = connectionName == null;
		}

		private void cmdBrowseFolder_Click(object sender, EventArgs e)
		{
			// Browsing needs the layer, so the click is ignored when no loader is set.
			if (_Loader == null)
				return;

			FileBrowseHandler.BrowseFolder("Browse for base Datamine string file folder", _Loader.Layer, txtBaseFolder);
		}

		private void cmdBrowseFile_Click(object sender, EventArgs e)
		{
			// The browse helper is given the layer and both the path and base-folder boxes.
			FileBrowseHandler.BrowseFile("Browse for Datamine string file", "Datamine Files (*.dm)|*.dm|All Files (*.*)|*.*",
				_Loader.Layer, txtPath, txtBaseFolder);
		}

		private string GetFullFilePath()
		{
			// Only the base folder is trimmed; the path text is passed as typed.
			return this.Loader.Layer.GetFullFilePath(this.txtBaseFolder.Text.Trim(), this.txtPath.Text);
		}

		/// <summary>
		/// Toggles the path and column controls as one group; the base-folder controls keep their
		/// visibility.
		/// </summary>
		public bool EditCommandText
		{
			set
			{
				this.txtColumns.Visible = value;
				this.txtPath.Visible = value;
				this.cmdBrowseFile.Visible = value;
				this.lblPath.Visible = value;
				this.lblColumns.Visible = value;
				this.lblColumns.Visible = value;
				this.cmdChooseColumns.Visible = value;
			}
		}

		public string CommandText
		{
			get
			{
				// The path is kept even when the column box is blank; "lines.dm" with columns "A"
				// gives "lines.dm,A".
				string command = this.txtPath.Text;

				if (this.txtColumns.Text.Trim() != "")
					command += "," + this.txtColumns.Text;

				return command;
			}
			// Everything after the first ',' or ';' goes to the column box, so "lines.dm,A, B"
			// splits into "lines.dm" and "A, B".
			set
			{
				this.txtPath.Text = "";
				this.txtColumns.Text = "";

				// look for first , or ;
				int pos = value.IndexOfAny(",;".ToCharArray());

				if (pos >= 0)
				{
					this.txtPath.Text = value.Substring(0, pos);
					this.txtColumns.Text = value.Substring(pos + 1);
				}
				else
				{
					// Without a separator the whole value is the path.
					this.txtPath.Text = value;
					this.txtColumns.Text = "";
				}
			}
		}

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only the managed container, which holds the tooltip, is released here.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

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
            this.cmdChooseColumns = new DevExpress.XtraEditors.SimpleButton();
            this.txtColumns = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblPath = new System.Windows.Forms.Label();
            this.lblColumns = new System.Windows.Forms.Label();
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
            this.ttMain.SetToolTip(this.cmdBrowseFolder, "Browse for Datamine string File base folder");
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
            this.ttMain.SetToolTip(this.cmdBrowseFile, "Browse for Datamine string file");
            this.cmdBrowseFile.Click += new System.EventHandler(this.cmdBrowseFile_Click);
            // 
            // txtBaseFolder
            // 
            this.txtBaseFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBaseFolder.Location = new System.Drawing.Point(142, 15);
            this.txtBaseFolder.Name = "txtBaseFolder";
            this.txtBaseFolder.Size = new System.Drawing.Size(183, 20);
            this.txtBaseFolder.TabIndex = 1;
            this.ttMain.SetToolTip(this.txtBaseFolder, "Base folder for Datamine files");
            // 
            // txtPath
            // 
            this.txtPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPath.Location = new System.Drawing.Point(142, 41);
            this.txtPath.Name = "txtPath";
            this.txtPath.Size = new System.Drawing.Size(183, 20);
            this.txtPath.TabIndex = 4;
            this.ttMain.SetToolTip(this.txtPath, "Datamine string file file path");
            // 
            // cmdChooseColumns
            // 
            this.cmdChooseColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdChooseColumns.Location = new System.Drawing.Point(331, 65);
            this.cmdChooseColumns.Name = "cmdChooseColumns";
            this.cmdChooseColumns.Size = new System.Drawing.Size(27, 23);
            this.cmdChooseColumns.TabIndex = 14;
            this.cmdChooseColumns.Text = "...";
            this.ttMain.SetToolTip(this.cmdChooseColumns, "Choose columns to include");
            this.cmdChooseColumns.Click += new System.EventHandler(this.cmdChooseColumns_Click);
            // 
            // txtColumns
            // 
            this.txtColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtColumns.Location = new System.Drawing.Point(142, 67);
            this.txtColumns.Multiline = true;
            this.txtColumns.Name = "txtColumns";
            this.txtColumns.Size = new System.Drawing.Size(183, 192);
            this.txtColumns.TabIndex = 13;
            this.ttMain.SetToolTip(this.txtColumns, "List columns to include, seperated by comma or spaces. To choose all columns just" +
        " clear this textbox");
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(126, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Datamine file base folder:";
            // 
            // lblPath
            // 
            this.lblPath.AutoSize = true;
            this.lblPath.Location = new System.Drawing.Point(3, 44);
            this.lblPath.Name = "lblPath";
            this.lblPath.Size = new System.Drawing.Size(123, 13);
            this.lblPath.TabIndex = 3;
            this.lblPath.Text = "Datamine string file path:";
            // 
            // lblColumns
            // 
            this.lblColumns.AutoSize = true;
            this.lblColumns.Location = new System.Drawing.Point(3, 70);
            this.lblColumns.Name = "lblColumns";
            this.lblColumns.Size = new System.Drawing.Size(50, 13);
            this.lblColumns.TabIndex = 12;
            this.lblColumns.Text = "Columns:";
            // 
            // DatamineStringFileLayerLoaderUICtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmdChooseColumns);
            this.Controls.Add(this.txtColumns);
            this.Controls.Add(this.lblColumns);
            this.Controls.Add(this.cmdBrowseFile);
            this.Controls.Add(this.txtPath);
            this.Controls.Add(this.lblPath);
            this.Controls.Add(this.cmdBrowseFolder);
            this.Controls.Add(this.txtBaseFolder);
            this.Controls.Add(this.label1);
            this.Name = "DatamineStringFileLayerLoaderUICtl";
            this.Size = new System.Drawing.Size(364, 262);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
