/*
 * Edits a Surfer grid layer's base folder, held as the layer's connection string, and its grid
 * file path, held as the command text, and writes both back to the loader's layer on Save. A value
 * the layer resolves as a named connection is kept by name while its resolved folder is displayed,
 * and the folder box and browse button are disabled; any other value is shown as typed and stays
 * editable.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.LayerLoaders
{
  partial class SurferGridLayerLoaderUICtl : UserControl, BrireLix.Spatial.Controls.LayerLoaders.ILayerLoaderUI
  {

    #region ILayerLoaderUI Members

    ILayerLoader _Loader;
    string connectionName;

    public ILayerLoader Loader
    {
      get { return _Loader; }
      set
      {
        _Loader = value;
        if (_Loader == null)
        {
          txtPath.Text = "";
          ConnectionString = "";
        }
        else
        {
          ConnectionString = _Loader.Layer.ConnectionString;
          CommandText = _Loader.Layer.CommandText.RemoveUnNeededWhiteSpace();
        }
      }
    }

    public bool Save()
    {
      _Loader.Layer.CommandText = txtPath.Text;
      _Loader.Layer.ConnectionString = ConnectionString;
      // Grid layers are always saved as surfaces, the dimension a loaded grid gives the layer.
      _Loader.Layer.Dimension = GeoDataDimension.Surface;
      return true;
    }

    public bool Validate()
    {
      return true;
    }
    #endregion

    public SurferGridLayerLoaderUICtl(ILayerLoader loader)
    {
      InitializeComponent();
      Loader = loader;
    }

    public string ConnectionString
    {
      get
      {
        // For a named connection this returns the name, not the resolved folder in the text box,
        // so Save stores the name.
        if (connectionName != null) return connectionName;
        return txtBaseFolder.Text;
      }
      set
      {
        string newConnectionStr = value.RemoveUnNeededWhiteSpace();
        // With no loader, lookup stays null and the value is treated as a literal folder, which
        // the null branch of the Loader setter depends on.
        string lookup = _Loader == null ? null : _Loader.Layer.LookupConnectionString(newConnectionStr);
        if (lookup == null)
        {
          connectionName = null;
          lookup = newConnectionStr;
        }
        else
        {
          //Store the name to use at runtime
          connectionName = newConnectionStr;
          lookup = lookup.RemoveUnNeededWhiteSpace();
        }

        txtBaseFolder.Text = lookup;
        EnableControls();
      }
    }

    /// <summary>
    /// Folder editing is allowed only when no named connection is in use, matching the getter's
    /// choice of source.
    /// </summary>
    private void EnableControls()
    {
      txtBaseFolder.Enabled = connectionName == null;
      cmdBrowseFolder.Enabled = connectionName == null;
    }

    private void cmdBrowseFolder_Click(object sender, EventArgs e)
    {
      FileBrowseHandler.BrowseFolder("Browse for base Surfer grid file folder", _Loader.Layer, txtBaseFolder);
    }

    private void cmdBrowseFile_Click(object sender, EventArgs e)
    {
      FileBrowseHandler.BrowseFile("Browse for Surfer grid file", "Grid Files (*.grd)|*.grd|All Files (*.*)|*.*", Loader.Layer, txtPath, txtBaseFolder);
    }


    /// <summary>
    /// Write-only; hides or shows the path row while the base-folder row stays visible.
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
        return txtPath.Text;
      }
      set
      {
        txtPath.Text = value;
      }
    }
  }
}
