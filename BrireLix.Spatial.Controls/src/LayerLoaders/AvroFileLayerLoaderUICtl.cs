/*
 * Provides the settings panel that edits an Avro layer's base folder and file path and writes them
 * back to the loader's layer. Setting Loader fills the boxes from the layer, and Save copies them
 * back. The Geometry Extraction button opens a dialog on the same layer's column specifications.
 * ConnectionString keeps a hidden connectionName: when the layer's lookup recognises the value,
 * the looked-up string is shown in a disabled folder box, and the original name is what gets
 * saved.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.LayerLoaders
{
    internal partial class AvroFileLayerLoaderUICtl : UserControl, ILayerLoaderUI
    {
        private ILayerLoader _Loader;
        /// <summary>
        /// Non-null only while the folder box shows a string looked up from this name; the getter
        /// returns it in preference to the box text.
        /// </summary>
        private string connectionName = null;

        public ILayerLoader Loader
        {
            get { return _Loader; }
            set
            {
                _Loader = value;
                if (_Loader == null)
                {
                    txtPath.Text = "";
                    // _Loader is already null here, so the setter skips the lookup and shows an
                    // empty, editable folder.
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
            // Writes the path box text as it stands and needs a non-null Loader; Validate always
            // returns true, so nothing is checked first.
            _Loader.Layer.CommandText = txtPath.Text;
            _Loader.Layer.ConnectionString = ConnectionString;
            return true;
        }

        public bool Validate()
        {
            return true;
        }

        public AvroFileLayerLoaderUICtl(ILayerLoader loader)
        {
            InitializeComponent();
            Loader = loader;
        }

        public string ConnectionString
        {
            get

            {
                return connectionName ?? txtBaseFolder.Text;
            }
            set
            {
                string localName = StringUtils.RemoveUnNeededWhiteSpace(value);
                // Without a loader there is nothing to look up, so the value is treated as a
                // literal folder.
                string connString = _Loader == null ? null : _Loader.Layer.LookupConnectionString(localName);
                if (connString != null)
                {
                    connectionName = localName;
                    connString = StringUtils.RemoveUnNeededWhiteSpace(connString);
                }
                else
                {
                    connectionName = null;
                    connString = localName;
                }
                // For example, if "Data" looks up to a string, that string is shown and disabled
                // while ConnectionString still returns "Data"; if the lookup gives null, the value
                // is shown and returned as typed.
                txtBaseFolder.Text = connString;

                EnableControls();
            }
        }


        private void EnableControls()
        {
            // Only literal folders are editable, since the getter ignores the box text whenever a
            // looked-up name is held.
            txtBaseFolder.Enabled = connectionName == null;
            cmdBrowseFolder.Enabled = connectionName == null;
        }

        private void cmdBrowseFolder_Click(object sender, EventArgs e)
        {
            FileBrowseHandler.BrowseFolder("Browse for base Avro file folder", _Loader.Layer, txtBaseFolder);
        }

        private void cmdBrowseFile_Click(object sender, EventArgs e)
        {
            // Passes the folder box too, so the layer resolves the file path against the base
            // folder both when opening the dialog and when storing the choice.
            FileBrowseHandler.BrowseFile("Browse for Avro file", "Avro Files (*.avro)|*.avro|All Files (*.*)|*.*", _Loader.Layer, txtPath, txtBaseFolder);
        }

        /// <summary>
        /// Write-only; hides the file path row when the host should not edit the command text.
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

        private void cmdGeoColumns_Click(object sender, EventArgs e)
        {
            frmGeoColumnSpecs gcspecs = null;
            try
            {
                gcspecs = new frmGeoColumnSpecs();
                // Offers as candidate columns only the names that FieldNames(true, false, false,
                // false) returns, taking Item1 of each tuple.
                gcspecs.SetAllowedColumns(new DataSourceComputedValue(_Loader.Layer).FieldNames(true, false, false, false).Select(c => c.Item1).ToList());

                gcspecs.SetLayers(_Loader.Layer.Engine.LayerSet);
                gcspecs.ColumnSpecs = _Loader.Layer.ColumnSpecs;
                gcspecs.ShowDialog(this);
            }
            finally
            {
                // The finally resets the cursor whether building or showing the dialog succeeds or
                // throws.
                Cursor.Current = Cursors.Default;
                if (gcspecs != null)
                    gcspecs.Dispose();
            }
        }

        public string CommandText
        {
            get
            {
                string text = txtPath.Text;
                return text;
            }
            set
            {
                txtPath.Text = value;
            }
        }
    }
}
