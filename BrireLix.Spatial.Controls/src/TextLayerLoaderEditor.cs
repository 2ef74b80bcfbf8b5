/*
 * Edits a layer loader's connection string and a file name that serves as its command text, with
 * browse buttons for a folder and for WKT or text files. It also opens a dialog for column specs.
 * SetLayerLoader loads the layer's values into the controls and Save writes them back through the
 * ConnectionString and CommandText properties. As in the grid editor, ConnectionString keeps a
 * value that the layer resolved apart from the resolved text it displays, and it locks the
 * connection controls while that value exists.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.VU;

internal sealed class TextLayerLoaderEditor : UserControl, ILayerLoaderUI
{
    private ILayerLoader _layerLoader = null;
    /// <summary>
    /// Set only when the layer's lookup returned a string for the value given; null means
    /// txtConnString holds the value itself.
    /// </summary>
    private string privateConnectionString = null;
    private System.ComponentModel.IContainer components = null;
    private ToolTip toolTip;
    private Label lblConnString;
    private TextBox txtConnString;
    private SimpleButton cmdBrowse;
    private Label lblSqlStatement;
    private TextBox txtFileName;
    private SimpleButton cmdBrowseFile;
    private SimpleButton cmdColumnSpecs;
    
    public TextLayerLoaderEditor(ILayerLoader loader)
    {
        InitializeComponent();
        SetLayerLoader(loader);
    }

    public ILayerLoader GetLayerLoader()
    {
        return _layerLoader;
    }

    public void SetLayerLoader(ILayerLoader value)
    {
        // Assigned before the properties are set because the ConnectionString setter needs it for
        // the lookup; with null, the lookup is skipped and the controls stay enabled.
        _layerLoader = value;

        if (_layerLoader == null)
        {
            txtFileName.Text = string.Empty;
            ConnectionString = string.Empty;
            return;
        }

        ConnectionString = _layerLoader.Layer.ConnectionString;

        // The whitespace-cleaned command text is shown as the file name.
        this.CommandText = StringUtils.RemoveUnNeededWhiteSpace(_layerLoader.Layer.CommandText);
    }

    public bool Save()
    {
        _layerLoader.Layer.CommandText = this.CommandText;
        _layerLoader.Layer.ConnectionString = ConnectionString;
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
            // Returning the stored value lets Save write back what the layer originally held, not
            // the resolved text on screen.
            if (privateConnectionString != null)
                return privateConnectionString;

            return txtConnString.Text;
        }
        set
        {
            var tempConnectionString = StringUtils.RemoveUnNeededWhiteSpace(value);

            // When no loader is set there is no lookup, so the value is shown and kept as typed.
            string realConnString = _layerLoader != null ? _layerLoader.Layer.LookupConnectionString(tempConnectionString) : null;
            if (realConnString != null)
            {
                privateConnectionString = tempConnectionString;
                realConnString = StringUtils.RemoveUnNeededWhiteSpace(realConnString);
            }
            else
            {
                privateConnectionString = null;
                realConnString = tempConnectionString;
            }

            txtConnString.Text = realConnString;

            SetEnabled();
        }
    }

    private void SetEnabled()
    {
        // Editing or browsing is blocked while a stored value exists, because the getter would
        // ignore any change to the text box.
        txtConnString.Enabled = privateConnectionString == null;
        cmdBrowse.Enabled = privateConnectionString == null;
    }

    private void cmdBrowse_Click(object sender, System.EventArgs e)
    {
        FileBrowseHandler.BrowseFolder("Folder containing WKT  Files", _layerLoader.Layer, txtConnString);
    }

    private void cmdBrowseFile_Click(object sender, System.EventArgs e)
    {
        FileBrowseHandler.BrowseFile("Browse the file system to import a SQL statement from a file", "Well Known Text(*.wkt;*.txt)|*.wkt;*.txt", _layerLoader.Layer, txtFileName, txtConnString);
    }

    public bool EditCommandText
    {
        set
        {
            txtFileName.Visible = value;
            cmdBrowseFile.Visible = value;
            lblSqlStatement.Visible = value;
        }
    }

    private void cmdColumnSpecs_Click(object sender, EventArgs e)
    {
        try
        {
            using (var frm = new frmGeoColumnSpecs())
            {
                // The dialog is given the layer's computed field names as allowed columns, the
                // engine's layer set and the layer's ColumnSpecs; the using block disposes it when
                // it closes.
                frm.SetAllowedColumns(new DataSourceComputedValue(_layerLoader.Layer).FieldNames(true, false, false, false));
                frm.SetLayers(_layerLoader.Layer.Engine.LayerSet);
                frm.ColumnSpecs = _layerLoader.Layer.ColumnSpecs;
                frm.ShowDialog(this);
            }
        }
        finally
        {
            // Runs even if preparing or showing the dialog throws, so the cursor is always
            // restored.
            Cursor.Current = Cursors.Default;
        }
    }

    public string CommandText
    {
        get
        {
            // A plain pass-through with no '~' splitting, unlike the grid editor; whatever the
            // file name box holds is saved as the command text.
            return txtFileName.Text;
        }
        set
        {
            txtFileName.Text = value;
        }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // Only the container built in InitializeComponent is disposed here; the base class handles
        // the child controls.
        if (disposing)
        {
            if (components != null)
            {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
    }



    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        toolTip = new System.Windows.Forms.ToolTip(components);
        cmdBrowseFile = new SimpleButton();
        cmdBrowse = new SimpleButton();
        txtConnString = new TextBox();
        txtFileName = new TextBox();
        lblConnString = new Label();
        lblSqlStatement = new Label();
        cmdColumnSpecs = new SimpleButton();
        SuspendLayout();
        // 
        // cmdBrowse
        // 
        cmdBrowse.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
        cmdBrowse.Location = new System.Drawing.Point(331, 13);
        cmdBrowse.Name = "cmdBrowse";
        cmdBrowse.Size = new System.Drawing.Size(27, 23);
        cmdBrowse.TabIndex = 2;
        cmdBrowse.Text = "...";
        toolTip.SetToolTip(cmdBrowse, "Browse the file system for the folder that has the data tables in it");
        cmdBrowse.Click += new System.EventHandler(cmdBrowse_Click);
        // 
        // cmdBrowseFile
        // 
        cmdBrowseFile.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
        cmdBrowseFile.Location = new System.Drawing.Point(331, 39);
        cmdBrowseFile.Name = "cmdBrowseFile";
        cmdBrowseFile.Size = new System.Drawing.Size(27, 23);
        cmdBrowseFile.TabIndex = 5;
        cmdBrowseFile.Text = "...";
        toolTip.SetToolTip(cmdBrowseFile, "Browse the file system to import a SQL statement from a file");
        cmdBrowseFile.Click += new System.EventHandler(cmdBrowseFile_Click);
        // 
        // txtConnString
        // 
        txtConnString.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
        txtConnString.Location = new System.Drawing.Point(128, 15);
        txtConnString.Name = "txtConnString";
        txtConnString.Size = new System.Drawing.Size(197, 20);
        txtConnString.TabIndex = 1;
        toolTip.SetToolTip(txtConnString, "Connection string for the WKT files.");
        // 
        // txtFileName
        // 
        txtFileName.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
        txtFileName.Location = new System.Drawing.Point(128, 41);
        txtFileName.Name = "txtFileName";
        txtFileName.Size = new System.Drawing.Size(197, 20);
        txtFileName.TabIndex = 4;
        toolTip.SetToolTip(txtFileName, "The SQL statement to read the data. This statement must return a table that has a" +
                " column marked with the special name LayerGeometry. This column contains the sha" +
                "pe.");
        // 
        // lblConnString
        // 
        lblConnString.AutoSize = true;
        lblConnString.Location = new System.Drawing.Point(3, 18);
        lblConnString.Name = "lblConnString";
        lblConnString.Size = new System.Drawing.Size(109, 13);
        lblConnString.TabIndex = 0;
        lblConnString.Text = "Connection String:";
        // 
        // lblSqlStatement
        // 
        lblSqlStatement.AutoSize = true;
        lblSqlStatement.Location = new System.Drawing.Point(3, 44);
        lblSqlStatement.Name = "lblSqlStatement";
        lblSqlStatement.Size = new System.Drawing.Size(75, 13);
        lblSqlStatement.TabIndex = 3;
        lblSqlStatement.Text = "Well Known Text File(s):";
        // 
        // cmdColumnSpecs
        // 
        cmdColumnSpecs.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
        cmdColumnSpecs.Location = new System.Drawing.Point(231, 68);
        cmdColumnSpecs.Name = "cmdColumnSpecs";
        cmdColumnSpecs.Size = new System.Drawing.Size(130, 23);
        cmdColumnSpecs.TabIndex = 8;
        cmdColumnSpecs.Text = "Column Specs...";
        cmdColumnSpecs.Click += new System.EventHandler(cmdColumnSpecs_Click);
        // 
        // SqlServerLoader
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        Controls.Add(cmdColumnSpecs);
        Controls.Add(cmdBrowseFile);
        Controls.Add(txtFileName);
        Controls.Add(lblSqlStatement);
        Controls.Add(cmdBrowse);
        Controls.Add(txtConnString);
        Controls.Add(lblConnString);
        Name = "SqlServerLoader";
        Size = new System.Drawing.Size(364, 102);
        ResumeLayout(false);
        PerformLayout();

    }
    #endregion
}
