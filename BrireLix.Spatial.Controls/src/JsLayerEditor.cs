using Veldevik.Common.TypeScript.Types;
using Veldevik.Syntax.Lexer;
using DevExpress.XtraEditors.ViewInfo;
using BrireLix.Spatial;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.VU;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Veldevik.Syntax;
using Veldevik.Syntax.Parsers.TypeScript;
using Veldevik.Drawing;
using Veldevik.Editor;

internal sealed class JsLayerEditor : UserControl, ILayerLoaderUI
{
    #region Data

    private ILayerLoader _LayerLoader;

    private string _ConnNameOrConnString;

    private Jint.Engine _JSEngine;

    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.ToolTip _ToolTip;

    private System.Windows.Forms.Label _ScriptLabel;

    private DevExpress.XtraEditors.SimpleButton _FunctionListBtn;

    private Veldevik.Editor.SyntaxEdit _Editor;

    #endregion

    #region "Constructors" 

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="e">Layer Loader</param>
    public JsLayerEditor(ILayerLoader e)
        : base()
    {

        // The designer-created editor must exist before SetLayerLoader writes its Text and the
        // connection setter reads the layer.
        InitializeComponent();

        // Save fields.
        SetLayerLoader(e);

        // The menu and toolbar definitions are loaded by name from embedded resources in the
        // ILayerLoaderUI namespace, so renaming that namespace changes the resource names looked
        // up.
        ScriptEditHelpers.SetEditorMenus(_Editor, typeof(ILayerLoaderUI).Namespace + ".SQLScriptMenu.xml", typeof(ILayerLoaderUI).Namespace + ".JsEditorToolbar.xml");

        // But wait until designer is loaded.
        if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
        {
            // The JS lexer is attached only at run time, so the form designer can open this
            // control without building a parser.
            _Editor.Lexer = ScriptEditHelpers.GetJSParser();
            _Editor.HighlightReferences = true;
        }
    }

    #endregion

    #region "Methods" 
    public ILayerLoader GetLayerLoader()
    {
        return _LayerLoader;
    }

    /// <summary>
    /// A null loader clears the script and connection and leaves Save and Run unusable, because
    /// both dereference the loader without a check.
    /// </summary>
    public void SetLayerLoader(ILayerLoader e)
    {
        _LayerLoader = e;

        if (_LayerLoader == null)
        {
            // Set default.

            _Editor.Text = string.Empty;

            ConnectionString = string.Empty;

            return;
        }

        // The connection is set before the script, so the connection setter runs with the new
        // loader already in place.
        ConnectionString = _LayerLoader.Layer.ConnectionString;

        CommandText = _LayerLoader.Layer.CommandText.TrimWhiteSpace();

     }

    public bool Save()
    {
        // Save copies the raw editor text, so the trimming applied on load is kept only if the
        // user left the script unchanged.
        _LayerLoader.Layer.CommandText  = _Editor.Text;

        _LayerLoader.Layer.ConnectionString = ConnectionString;

        return true;
    }

    public bool Validate()
    {
        // User isn't required to fill out any of the fields.

        return true;
    }

    // ***********************************************************************
    // Returns the name of the connection or the connection string in a
    // connection string field. If the connection string is a reference
    // to a connection in the _Parameters.ConnectionStrings collection (case
    // insensitive), the paremeter string's name is returned. If it's a string
    // or connection expression string then a connection string is returned.
    // A connection string is determined by the presence of a db provider string.
    // Only call this method if repository is loaded.
    // ***********************************************************************
    public string ConnectionString
    {
        get
        {
            if (_ConnNameOrConnString != null)
                return _ConnNameOrConnString;

            return string.Empty;
        }
        set
        {
            // A null value throws here, before any lookup, because the call is made on the value
            // itself.
            string aValue = value.RemoveUnNeededWhiteSpace();

            // Lookup string:
            // Try to get a connection string by matching a connection name (case
            // insensitive). If we find one then return the name. Otherwise, we
            // assume it's a connection string and return it.

            string aConnStr = _LayerLoader != null ? _LayerLoader.Layer.LookupConnectionString(aValue) : null;

            // Save connection name if we found one.
            if (aConnStr != null)
            {
                // A value that names a known connection is kept as that name; a literal connection
                // string resolves to null and is kept as given.
                _ConnNameOrConnString = aValue;

                aConnStr = aConnStr.RemoveUnNeededWhiteSpace();
            }
            else
            {
                // Got connection string from user.

                _ConnNameOrConnString = aValue;

                aConnStr = aValue;
            }

            Fill();
        }
    }

    void Fill()
    {
    }

    public string CommandText
    {
        get
        {
            return _Editor.Text;
        }
        set
        {
            _Editor.Text = value;
        }
    }
    #endregion

    #region "Event Handlers" 

    void _FunctionListBtn_Click(object sender, EventArgs e)
    {
        Object aData = null;

        try
        {
            Cursor.Current = Cursors.WaitCursor;

            // Base parameters are set before the script is read, because GetData substitutes
            // parameter tokens into the script text.
            _LayerLoader.Layer.SetBaseParameters();

            aData = GetData();

            if (aData == null)
                MessageBox.Show("No results. Is your script returning a record set?");
            else
            {
                frmResults aResultViewer = new frmResults() { Data = aData };

                aResultViewer.ShowDialog(this);
            }
        }
        catch (Exception ex)
        {
            // Both script errors and failures before the script runs land here, so the message
            // covers loader and substitution faults too.
            MessageBox.Show("Error running script." + ex.Message);
        }
        finally
        {
            Cursor.Current = Cursors.Default;
        }

    }

    object GetData()
    {
        // Substitute any parameter tokens in the text.
        var aJavaScript = _LayerLoader.Layer.SubstitutedText(_Editor.Text);

        object aObject = null;

        try
        {
            // A new engine is created for each run.
            _JSEngine = JSLayerLoader.NewJSEngine();

            // A script whose last value converts to null yields null, which the caller reports as
            // "No results".
            aObject = _JSEngine.Evaluate(aJavaScript).ToObject();
       }
        catch(Exception ex)
        {
            // If we have a JS exception, we'll get the data from the inner exception.
            var aGeneralMessage = ex.InnerException != null ? ex.InnerException.Message : ex.Message;

            // Every engine failure is rethrown as a SpatialVUException, so callers see one
            // exception type with the inner message, or the outer one when there is no inner
            // exception.
            throw new SpatialVUException("Script error. \r\n" + aGeneralMessage);
        }

        return aObject;
    }

    void JSFunList_Load(object sender, EventArgs e)
    {
    }
    #endregion

    public bool EditCommandText
    {
        set
        {
            // This hides or shows every child control, the Run button and the label included, not
            // only the editor.
            foreach (Control aControl in this.Controls)
                aControl.Visible = value;
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this._ToolTip = new System.Windows.Forms.ToolTip(this.components);
        this._ScriptLabel = new System.Windows.Forms.Label();
        this._FunctionListBtn = new DevExpress.XtraEditors.SimpleButton();
        this._Editor = new Veldevik.Editor.SyntaxEdit(this.components);
        this.SuspendLayout();
        // 
        // _ScriptLabel
        // 
        this._ScriptLabel.AutoSize = true;
        this._ScriptLabel.Location = new System.Drawing.Point(8, 26);
        this._ScriptLabel.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
        this._ScriptLabel.Name = "_ScriptLabel";
        this._ScriptLabel.Size = new System.Drawing.Size(95, 32);
        this._ScriptLabel.TabIndex = 6;
        this._ScriptLabel.Text = "Script";
        // 
        // _FunctionListBtn
        // 
        this._FunctionListBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this._FunctionListBtn.Location = new System.Drawing.Point(936, 14);
        this._FunctionListBtn.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
        this._FunctionListBtn.Name = "_FunctionListBtn";
        this._FunctionListBtn.Size = new System.Drawing.Size(141, 55);
        this._FunctionListBtn.TabIndex = 8;
        this._FunctionListBtn.Text = "Run";
        this._FunctionListBtn.Click += new System.EventHandler(this._FunctionListBtn_Click);
        // 
        // _Editor
        // 
        this._Editor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                    | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this._Editor.BackColor = System.Drawing.SystemColors.Window;
        this._Editor.Location = new System.Drawing.Point(14, 72);
        this._Editor.Name = "_Editor";
        this._Editor.Size = new System.Drawing.Size(1063, 512);
        this._Editor.TabIndex = 9;
        this._Editor.Text = string.Empty;
        // 
        // JsLayerEditor
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this._Editor);
        this.Controls.Add(this._FunctionListBtn);
        this.Controls.Add(this._ScriptLabel);
        this.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
        this.Name = "JsLayerEditor";
        this.Size = new System.Drawing.Size(1096, 601);
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
