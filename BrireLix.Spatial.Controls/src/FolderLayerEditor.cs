/*
 * Edits a layer's connection string as a file path and its command text as a column specifications
 * file path, and writes both back to the layer on Save. SetLayerLoader sets ConnectionString
 * before CommandText. A connection string that the layer can look up is kept in a field, while its
 * resolved text is shown in a disabled path box.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Controls.LayerLoaders;

internal sealed partial class FolderLayerEditor : UserControl, ILayerLoaderUI
{
    private ILayerLoader layerLoader;
    /// <summary>
    /// Non-null only after LookupConnectionString found the typed value; ConnectionString then
    /// returns it instead of the path box text.
    /// </summary>
    private string connectionString = null;

    public FolderLayerEditor(ILayerLoader layerLoader)
    {
        InitializeComponent();
        SetLayerLoader(layerLoader);
    }

    public ILayerLoader GetLayerLoader() { return layerLoader; }
    public void SetLayerLoader(ILayerLoader value)
    {
        layerLoader = value;
        if (layerLoader == null)
        {
            ColumnSpecsFilePath.Text = string.Empty;
            ConnectionString = string.Empty;
            return;
        }

        ConnectionString = layerLoader.Layer.ConnectionString;
        // Whitespace is cleaned only on load; CommandText's setter and Save pass the text through
        // unchanged.
        CommandText = StringUtils.RemoveUnNeededWhiteSpace(layerLoader.Layer.CommandText);
    }

    public bool Save()
    {
        // Requires a loader; nothing is validated before the layer is written.
        layerLoader.Layer.CommandText = CommandText;
        layerLoader.Layer.ConnectionString = ConnectionString;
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
            if (connectionString != null)
                return connectionString;
            else
                return FilePath.Text;
        }
        set
        {
            string cs = StringUtils.RemoveUnNeededWhiteSpace(value);
            // With a null loader no lookup runs, so the cleaned value goes straight into the path
            // box.
            string substituted = layerLoader == null ? null : layerLoader.Layer.LookupConnectionString(cs);
            if (substituted != null)
            {
                // Substituted
                connectionString = cs;
                substituted = StringUtils.RemoveUnNeededWhiteSpace(substituted);
            }
            else
            {
                connectionString = null;
                substituted = cs;
            }
            FilePath.Text = substituted;
            ConnectionStringChanged();
        }
    }

    private void ConnectionStringChanged()
    {
        // The path box and browse button are disabled while a looked-up value is in effect,
        // because the getter then ignores the box text.
        FilePath.Enabled = connectionString == null;
        browseFilePath.Enabled = connectionString == null;
    }

    private void browseFilePath_Click(object sender, EventArgs e)
    {
        FileBrowseHandler.BrowseFolder("Pick Path for CSV Text File", layerLoader.Layer, FilePath);
    }

    private void SpecifyColumnSpecs_Click(object sender, EventArgs e)
    {
        FileBrowseHandler.BrowseFile("Specify Column Specifications File", "CSV Column Specifications File (*.csp)|*.csp", layerLoader.Layer, ColumnSpecsFilePath, FilePath);
    }

    /// <summary>
    /// Hides or shows the controls that allow for editing of the command text
    /// </summary>
    public bool EditCommandText
    {
        set
        {
            // Hiding the command text controls leaves the file path row visible.
            ColumnSpecsFilePath.Visible = value;
            SpecifyColumnSpecs.Visible = value;
            ColumnSpecsLabel.Visible = value;
        }
    }

    public string CommandText
    {
        get { return ColumnSpecsFilePath.Text; }
        set { ColumnSpecsFilePath.Text = value; }
    }

}
