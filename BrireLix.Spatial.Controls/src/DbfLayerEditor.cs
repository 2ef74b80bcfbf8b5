/*
 * Edits a layer loader's folder, file name and column list in one panel. LoadLayer fills the
 * controls from the layer through the ConnectionString and CommandText properties, and Save writes
 * those two properties back. A folder value the layer resolves by lookup is held as its name in
 * fConnectionString, while the box shows the resolved text and is disabled. BrowseColumns opens
 * the file named by the two boxes, lists its fields, and writes the user's choice into the column
 * box, which CommandText joins to the file name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BrireLix.Spatial;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.LayerLoaders;

/// <summary>
/// Panel for a folder plus a binary table file, with an optional list of columns to load from it.
/// </summary>
internal sealed class DbfLayerEditor : UserControl, ILayerLoaderUI
{
	/// <summary>
	/// The loader whose layer LoadLayer reads and Save writes; null after LoadLayer(null), which
	/// blanks the folder and file-name boxes.
	/// </summary>
	ILayerLoader fLayerLoader;
	/// <summary>
	/// Holds the connection string as given only while the layer resolved it by lookup; null means
	/// the folder box itself holds the value.
	/// </summary>
	string fConnectionString;

#region " IDE generated code "

	public DbfLayerEditor(ILayerLoader ALayerLoader)
	{
		InitializeComponent();
		LoadLayer(ALayerLoader);
	}

	public ILayerLoader GetLoader()
	{
		return fLayerLoader;
	}

	public void LoadLayer(ILayerLoader ALayerLoader)
	{
		fLayerLoader = ALayerLoader;
		if (fLayerLoader == null)
		{
			txtCommandText.Text = string.Empty;
			// With no loader the setter skips the lookup, so the folder box is cleared and left
			// enabled.
			ConnectionString = string.Empty;
		}
		else
		{
			ConnectionString = fLayerLoader.Layer.ConnectionString;
			CommandText = StringUtils.RemoveUnNeededWhiteSpace(fLayerLoader.Layer.CommandText);
		}
	}

	public bool Save()
	{
		fLayerLoader.Layer.CommandText = CommandText;
		fLayerLoader.Layer.ConnectionString = ConnectionString;
		// Dimension is always reset to zero on save, whatever was stored before.
		fLayerLoader.Layer.Dimension = 0;
		return true;
	}

	public bool Validate()
	{
		return true;
	}

	public string ConnectionString
	{
		get
		{
			// While a lookup name is held, the getter returns that name rather than the resolved
			// text shown in the box, so Save stores the name.
			if (!(fConnectionString == null))
				return fConnectionString;
			else
				return txtConnectionString.Text;
		}
		set
		{
			string lStr;
			string lConnectionString;

			lStr = StringUtils.RemoveUnNeededWhiteSpace(value);
			// A null lookup result, or no loader at all, makes the trimmed value itself the box
			// text.
			lConnectionString = fLayerLoader == null ? null : fLayerLoader.Layer.LookupConnectionString(lStr);
			if (!(lConnectionString == null))
			{
				fConnectionString = lStr;
				lConnectionString = StringUtils.RemoveUnNeededWhiteSpace(lConnectionString);
			}
			else
			{
				fConnectionString = null;
				lConnectionString = lStr;
			}

			txtConnectionString.Text = lConnectionString;

			// Runs after fConnectionString is settled, because the enabled state is read from it.
			ConnectionStringChanged();
		}
	}

	private void ConnectionStringChanged()
	{
		// The folder box and its browse button are disabled while a lookup name is held, so the
		// resolved text can't be edited.
		txtConnectionString.Enabled = fConnectionString == null;
		btnBrowseConnectionString.Enabled = fConnectionString == null;
	}

	private void BrowseConnectionString(System.Object sender, System.EventArgs e)
	{
		FileBrowseHandler.BrowseFolder("Open Connection String", fLayerLoader.Layer, txtConnectionString);
	}

	private void BrowseFileName(System.Object sender, System.EventArgs e)
	{
		FileBrowseHandler.BrowseFile("Open Tabular file", "Tabular Database (*.gst)|*.gst|All files (*.*)|*.*", fLayerLoader.Layer, txtCommandText, txtConnectionString);
	}

	private void BrowseColumns(System.Object sender, System.EventArgs e)
	{
		// Declared outside the try so that the finally block can close a file left open by a
		// failure.
		DMBinaryFile lFile = null;
		List<string> lColumns = new List<string>();

		try
		{
			lFile = new DMBinaryFile();
			lFile.Open(GetFileName(), true);
			for (int lIndex = 0; lIndex < lFile.GetFieldCount(); lIndex++)
			{
				lColumns.Add(lFile.AccessField(lIndex).Name);
			}
			lFile.Close();
			// Nulling the file after Close stops the finally block from closing it a second time;
			// on failure the finally closes it instead.
			lFile = null;
		}
		catch (Exception ex)
		{
			MessageBox.Show("Unable to read the columns of the file: " + ex.Message);
			// Returning here means a file that can't be read never opens the column chooser.
			return;
		}
		finally
		{
			if (lFile != null)
			{
				lFile.Close();
			}
		}

		frmChooseColumns lChooseColumns = new frmChooseColumns();
		lChooseColumns.PossibleColumns = lColumns;
		// Empty entries are dropped, so "a,,b" or a trailing comma preselects just a and b; spaces
		// around names are kept.
		string[] lSelected = txtColumns.Text.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
		lChooseColumns.SelectedColumns = new List<string>(lSelected);

		// Only OK rewrites the column box; any other result leaves the typed list as it was.
		if (lChooseColumns.ShowDialog(this) == DialogResult.OK)
		{
			txtColumns.Clear();
			foreach (string lColumn in lChooseColumns.SelectedColumns)
			{
				// Joins the chosen names with commas and no spaces, e.g. a, b, c becomes "a,b,c".
				if (txtColumns.Text.Length > 0)
				{
					txtColumns.Text += ",";
				}
				txtColumns.Text += lColumn;
			}
		}
		lChooseColumns.Dispose();
	}

	private string GetFileName()
	{
		// Uses the folder text as typed, even when the connection string is a named lookup.
		return GetLoader().Layer.GetFullFilePath(txtConnectionString.Text.Trim(), txtCommandText.Text);
	}

	/// <summary>
	/// Setter only: hiding these controls leaves just the folder row, so the panel edits the
	/// connection string alone.
	/// </summary>
	public bool EditCommandText
	{
		set
		{
			txtColumns.Visible = value;
			txtCommandText.Visible = value;
			btnBrowseCommandText.Visible = value;
			label2.Visible = value;
			label3.Visible = value;
			btnChooseColumns.Visible = value;
		}
	}

	/// <summary>
	/// Stored form is "file;columns", e.g. "roads.gst;NAME,TYPE"; a blank column list stores just
	/// the file name.
	/// </summary>
	public string CommandText
	{
		get
		{
			// A column box holding only whitespace counts as empty, e.g. file "roads.gst" with
			// columns "  " gives "roads.gst".
			string lCommandText = txtCommandText.Text;
			if (txtColumns.Text.Trim() != string.Empty)
			{
				lCommandText = lCommandText + ";" + txtColumns.Text;
			}
			return lCommandText;
		}
		set
		{
			txtCommandText.Text = string.Empty;
			txtColumns.Text = string.Empty;
			// Splits only at the first semicolon, so any later semicolons stay in the column list.
			int lIndex = value.IndexOfAny(";".ToCharArray());
			if (lIndex >= 0)
			{
				txtCommandText.Text = value.Substring(0, lIndex);
				txtColumns.Text = value.Substring(lIndex + 1);
			}
			else
			{
				txtCommandText.Text = value;
				txtColumns.Text = string.Empty;
			}
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && !(components == null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Builds the labels, boxes and buttons, wires the three browse buttons to their handlers, and
	/// anchors the column box on all sides so it grows with the panel.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new Container();
		this.tltpToolTip = new ToolTip(this.components);
		this.btnBrowseConnectionString = new DevExpress.XtraEditors.SimpleButton();
		this.btnBrowseCommandText = new DevExpress.XtraEditors.SimpleButton();
		this.txtConnectionString = new TextBox();
		this.txtCommandText = new TextBox();
		this.btnChooseColumns = new DevExpress.XtraEditors.SimpleButton();
		this.txtColumns = new TextBox();
		this.label1 = new Label();
		this.label2 = new Label();
		this.label3 = new Label();
		this.SuspendLayout();
		//
		//btnBrowseConnectionString
		//
		this.btnBrowseConnectionString.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
		this.btnBrowseConnectionString.Location = new System.Drawing.Point(331, 13);
		this.btnBrowseConnectionString.Name = "btnBrowseConnectionString";
		this.btnBrowseConnectionString.Size = new System.Drawing.Size(27, 23);
		this.btnBrowseConnectionString.TabIndex = 2;
		this.btnBrowseConnectionString.Text = "...";
		this.tltpToolTip.SetToolTip(this.btnBrowseConnectionString, "Open Connection String (dir)");
		this.btnBrowseConnectionString.Click += new System.EventHandler(this.BrowseConnectionString);
		//
		//btnBrowseCommandText
		//
		this.btnBrowseCommandText.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
		this.btnBrowseCommandText.Location = new System.Drawing.Point(331, 39);
		this.btnBrowseCommandText.Name = "btnBrowseCommandText";
		this.btnBrowseCommandText.Size = new System.Drawing.Size(27, 23);
		this.btnBrowseCommandText.TabIndex = 5;
		this.btnBrowseCommandText.Text = "...";
		this.tltpToolTip.SetToolTip(this.btnBrowseCommandText, "Open Tabular file");
		this.btnBrowseCommandText.Click += new System.EventHandler(this.BrowseFileName);
		//
		//txtConnectionString
		//
		this.txtConnectionString.Anchor = (System.Windows.Forms.AnchorStyles.Top | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
		this.txtConnectionString.Location = new System.Drawing.Point(142, 15);
		this.txtConnectionString.Name = "txtConnectionString";
		this.txtConnectionString.Size = new System.Drawing.Size(183, 20);
		this.txtConnectionString.TabIndex = 1;
		this.tltpToolTip.SetToolTip(this.txtConnectionString, "Directory containing the file");
		//
		//txtCommandText
		//
		this.txtCommandText.Anchor = (System.Windows.Forms.AnchorStyles.Top | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
		this.txtCommandText.Location = new System.Drawing.Point(142, 41);
		this.txtCommandText.Name = "txtCommandText";
		this.txtCommandText.Size = new System.Drawing.Size(183, 20);
		this.txtCommandText.TabIndex = 4;
		this.tltpToolTip.SetToolTip(this.txtCommandText, "Name of the file");
		//
		//btnChooseColumns
		//
		this.btnChooseColumns.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
		this.btnChooseColumns.Location = new System.Drawing.Point(331, 66);
		this.btnChooseColumns.Name = "btnChooseColumns";
		this.btnChooseColumns.Size = new System.Drawing.Size(27, 23);
		this.btnChooseColumns.TabIndex = 11;
		this.btnChooseColumns.Text = "...";
		this.tltpToolTip.SetToolTip(this.btnChooseColumns, "Choose columns");
		this.btnChooseColumns.Click += new System.EventHandler(this.BrowseColumns);
		//
		//txtColumns
		//
		this.txtColumns.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
		this.txtColumns.Location = new System.Drawing.Point(142, 68);
		this.txtColumns.Multiline = true;
		this.txtColumns.Name = "txtColumns";
		this.txtColumns.Size = new System.Drawing.Size(183, 155);
		this.txtColumns.TabIndex = 10;
		this.tltpToolTip.SetToolTip(this.txtColumns, "Columns to load");
		//
		//label1
		//
		this.label1.AutoSize = true;
		this.label1.Location = new System.Drawing.Point(3, 18);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(133, 13);
		this.label1.TabIndex = 0;
		this.label1.Text = "Directory containing file";
		//
		//label2
		//
		this.label2.AutoSize = true;
		this.label2.Location = new System.Drawing.Point(3, 44);
		this.label2.Name = "label2";
		this.label2.Size = new System.Drawing.Size(122, 13);
		this.label2.TabIndex = 3;
		this.label2.Text = "File name";
		//
		//label3
		//
		this.label3.AutoSize = true;
		this.label3.Location = new System.Drawing.Point(3, 71);
		this.label3.Name = "label3";
		this.label3.Size = new System.Drawing.Size(50, 13);
		this.label3.TabIndex = 9;
		this.label3.Text = "Columns";
		//
		//ucTabular
		//
		this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.btnChooseColumns);
		this.Controls.Add(this.txtColumns);
		this.Controls.Add(this.label3);
		this.Controls.Add(this.btnBrowseCommandText);
		this.Controls.Add(this.txtCommandText);
		this.Controls.Add(this.label2);
		this.Controls.Add(this.btnBrowseConnectionString);
		this.Controls.Add(this.txtConnectionString);
		this.Controls.Add(this.label1);
		this.Name = "ucTabular";
		this.Size = new System.Drawing.Size(364, 226);
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	private IContainer components;
	private ToolTip tltpToolTip;
	private Label label1;
	private TextBox txtConnectionString;
	private DevExpress.XtraEditors.SimpleButton btnBrowseConnectionString;
	private Label label2;
	private TextBox txtCommandText;
	private DevExpress.XtraEditors.SimpleButton btnBrowseCommandText;
	private DevExpress.XtraEditors.SimpleButton btnChooseColumns;
	private TextBox txtColumns;
	private Label label3;

	#endregion
}
