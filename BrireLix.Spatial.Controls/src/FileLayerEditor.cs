using System;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Controls.LayerLoaders;

/// <summary>Layer loader User Interface for loading layers from a file or folder.</summary>
internal sealed partial class FileLayerEditor : System.Windows.Forms.UserControl, ILayerLoaderUI
{
    private ILayerLoader _loader;
    private string _connString;

    /// <summary>Initially construct the control</summary>
    public FileLayerEditor(ILayerLoader loader)
    {
        InitializeComponent();
        SetLayerLoader(loader);
    }

    /// <summary>Get the assocated loader. This will likely be a parant to the layer
    /// that this gui Control is editing.</summary>
    public ILayerLoader GetLayerLoader() { return _loader; }

    /// <summary>
    /// A null loader clears both fields and leaves the connection controls enabled. Save and the
    /// browse handlers still need a loader.
    /// </summary>
    public void SetLayerLoader(ILayerLoader loader)
    {
        _loader = loader;

        if (_loader == null)
        {
            txtCommand.Text = string.Empty;
            ConnectionString = string.Empty;
            return;
        }
        // Copy the control information
        ConnectionString = _loader.Layer.ConnectionString;
        CommandText = StringUtils.RemoveUnNeededWhiteSpace(_loader.Layer.CommandText);
    }

    /// <summary>Perform the save for the Form that is hosting this control, This gives
    /// the Control a chance to tidiy up what information it has in the controls to 
    /// the Form's user input data model</summary>
    public bool Save()
    {
        _loader.Layer.CommandText = CommandText;
        _loader.Layer.ConnectionString = ConnectionString;
        return true;
    }

    /// <summary>Perform Validation on the data entered in this control</summary>
    public bool Validate() { return true; }

    /// <summary>
    /// When the layer resolves the typed text to a named connection, _connString keeps the name and
    /// the box shows the resolved text. The getter then returns the name, so Save stores the name,
    /// not its expansion.
    /// </summary>
    public string ConnectionString
    {
        get
        {
            if (_connString != null) return _connString;
            return txtConnectionString.Text;
        }
        set
        {
            string tmp = StringUtils.RemoveUnNeededWhiteSpace(value);
            // Without a loader nothing can be looked up, so the trimmed text is used as typed.
            string replacement = _loader != null ? _loader.Layer.LookupConnectionString(tmp) : null;
            if (replacement != null)
            {
                _connString = tmp;
                replacement = StringUtils.RemoveUnNeededWhiteSpace(replacement);
            }
            else 
            {
                _connString = null;
                replacement = tmp;
            }
            txtConnectionString.Text = replacement;
            EnableControls();
        }
    }

    /// <summary>
    /// While a named connection is in use, typing and browsing are disabled, because the getter
    /// would ignore the box contents anyway.
    /// </summary>
    private void EnableControls()
    {
        txtConnectionString.Enabled = _connString == null;
        btnConnectionString.Enabled = _connString == null;
    }

    void txtFolder_Browse(object sender, EventArgs e)
    {
        FileBrowseHandler.BrowseFolder("Specify Folder", _loader.Layer, txtConnectionString);
    }

    void txtPath_Browse(object sender, EventArgs e)
    {
        FileBrowseHandler.BrowseFile("Specify File", "GEOJSON files|*.geojson;*.json", _loader.Layer, txtCommand, txtConnectionString);
    }

    /// <summary>
    /// This property is write-only. It hides or shows the whole command row: the text box, the
    /// browse button and the label.
    /// </summary>
    public bool EditCommandText
    {
        set
        {
            txtCommand.Visible = value;
            btnCommand.Visible = value;
            lblCommand.Visible = value;
        }
    }
    public string CommandText
    {
        get { return txtCommand.Text; }
        set { txtCommand.Text = value; }
    }
}
