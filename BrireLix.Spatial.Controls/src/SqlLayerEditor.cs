/*
 * Lets the user edit a layer's connection string and SQL command text in two text boxes, filling
 * them from the loader's layer in SetLayerLoader and writing them back in Save. The
 * ConnectionString setter asks the layer to resolve the value with LookupConnectionString. When
 * that lookup succeeds, the control keeps the entered value, shows the resolved text and locks the
 * connection box. Two buttons hand the boxes to FileBrowseHandler.
 */
using System;
using System.Windows.Forms;

using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.VU;

internal sealed partial class SqlLayerEditor : UserControl, ILayerLoaderUI
{
    public SqlLayerEditor(ILayerLoader layerLoader)
    {
        InitializeComponent();
        SetLayerLoader(layerLoader);
    }

    public ILayerLoader GetLayerLoader()
    {
        return _layerLoader;
    }

    /// <summary>
    /// _layerLoader must be assigned first, because the ConnectionString setter reads it to do the
    /// lookup. With a null loader, both boxes are cleared and editing is re-enabled.
    /// </summary>
    public void SetLayerLoader(ILayerLoader layerLoader)
    {
        _layerLoader = layerLoader;
        if (_layerLoader != null)
        {
            ConnectionString = _layerLoader.Layer.ConnectionString;
            CommandText = StringUtils.RemoveUnNeededWhiteSpace(_layerLoader.Layer.CommandText);

        }
        else
        {
            tbJson.Text = string.Empty;
            ConnectionString = string.Empty;
        }
    }

    /// <summary>
    /// The getter returns the held value when a lookup succeeded, so the layer gets back the value
    /// it supplied, not the resolved text in the box.
    /// </summary>
    public bool Save()
    {
        _layerLoader.Layer.CommandText = CommandText;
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
            if (_baseConnectionString != null)
                return _baseConnectionString;

            return tbConnectionString.Text;
        }

        // Example: if the trimmed value resolves, the box shows the trimmed resolved string and
        // _baseConnectionString keeps the value. If it doesn't resolve, the value itself is shown
        // and nothing is held.
        set
        {
            string connectionStringBefore = StringUtils.RemoveUnNeededWhiteSpace(value);
            string cs = _layerLoader != null ? _layerLoader.Layer.LookupConnectionString(connectionStringBefore) : null;
            if (cs != null)
            {
                _baseConnectionString = connectionStringBefore;
                cs = StringUtils.RemoveUnNeededWhiteSpace(cs);
            }
            else
            {
                _baseConnectionString = null;
                cs = connectionStringBefore;
            }

            tbConnectionString.Text = cs;
            Enable();
        }
    }

    /// <summary>
    /// Typing and the first button are allowed only while no resolved value is held.
    /// </summary>
    void Enable()
    {
        tbConnectionString.Enabled = _baseConnectionString == null;
        btnSqlBuilder1.Enabled = _baseConnectionString == null;
    }


    private void btnSqlBuilder1_Click(object sender, EventArgs e)
    {
        FileBrowseHandler.BrowseFolder(StringTable.alp(-136161026), _layerLoader.Layer, tbConnectionString);
    }

    private void btnSqlBuilder2_Click(object sender, EventArgs e)
    {
        FileBrowseHandler.BrowseFile("Open Shapefile", "Folder containing json file", _layerLoader.Layer, tbJson, tbConnectionString);
    }

    /// <summary>
    /// A write-only switch that hides or shows the command box, its button and its label together.
    /// </summary>
    public bool EditCommandText
    {
        set
        {
            tbJson.Visible = value;
            btnSqlBuilder2.Visible = value;
            label1.Visible = value;
        }
    }

    public string CommandText
    {
        get
        {
            return tbJson.Text;
        }

        set
        {
            tbJson.Text = value;
        }
    }
}
