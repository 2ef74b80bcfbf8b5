/*
 * Provides the settings panel for a grid file layer whose command text packs the file path, an
 * import type and optional description columns into one comma-separated string. Setting Loader
 * parses the layer's command text into the path box, type list and columns box. Save rebuilds that
 * string and also sets the layer's Dimension from the chosen type. The base folder uses the same
 * looked-up-name scheme, with connectionName held beside the visible folder box.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.LayerLoaders
{
    internal partial class GrdFileLayerLoaderUICtl : UserControl, ILayerLoaderUI
    {
        private ILayerLoader _Loader;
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
                    txtColumns.Text = "";
                    ConnectionString = "";
                    // Selects Points so the panel has a type even without a layer.
                    cbDataType.SelectedIndex = 0;
                }
                else
                {
                    ConnectionString = _Loader.Layer.ConnectionString;
                    CommandText = _Loader.Layer.CommandText;
                }
            }
        }

        public bool Save()
        {
            _Loader.Layer.CommandText = CommandText;
            _Loader.Layer.ConnectionString = ConnectionString;
            // Points and Points2D give Dimension 0, and Polygons and Polygons2D give 1; the 2D
            // variants differ only in the command text. Index -1, with nothing selected, leaves
            // Dimension unchanged.
            switch (cbDataType.SelectedIndex)
            {
                case 0: _Loader.Layer.Dimension = 0; break;
                case 1: _Loader.Layer.Dimension = 1; break;
                case 2: _Loader.Layer.Dimension = 0; break;
                case 3: _Loader.Layer.Dimension = 1; break;
            }
            return true;
        }

        public bool Validate()
        {
            return true;
        }

        public GrdFileLayerLoaderUICtl(ILayerLoader loader)
        {
            InitializeComponent();
            cbDataType.SelectedIndex = 3;
            Loader = loader;
        }

        public string ConnectionString
        {
            get
            {
                // Returns the looked-up name when one is held, otherwise the folder as typed.
                return connectionName ?? txtBaseFolder.Text;
            }
            set
            {
                string localName = StringUtils.RemoveUnNeededWhiteSpace(value);
                // A non-null lookup marks the value as a name: the name is kept for saving while
                // its string is shown read-only.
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
                txtBaseFolder.Text = connString;

                EnableControls();
            }
        }

        private void EnableControls()
        {
            txtBaseFolder.Enabled = connectionName == null;
            cmdBrowseFolder.Enabled = connectionName == null;
        }

        private void cmdBrowseFolder_Click(object sender, EventArgs e)
        {
            FileBrowseHandler.BrowseFolder("Browse for base Grd file folder", _Loader.Layer, txtBaseFolder);
        }

        private void cmdBrowseFile_Click(object sender, EventArgs e)
        {
            FileBrowseHandler.BrowseFile("Browse for grd file", "Surfer Grid Files (*.grd)|*.grd|All Files (*.*)|*.*", _Loader.Layer, txtPath, txtBaseFolder);
        }

        /// <summary>
        /// Write-only; shows or hides every row except the base folder.
        /// </summary>
        public bool EditCommandText
        {
            set
            {
                txtColumns.Visible = value;
                txtPath.Visible = value;
                cmdBrowseFile.Visible = value;
                lblColumns.Visible = value;
                lblPath.Visible = value;
                lblType.Visible = value;
                cbDataType.Visible = value;
            }
        }

        public string CommandText
        {
            get
            {
                string text = txtPath.Text;
                // Needs a selected type, since SelectedItem is dereferenced. For example, path
                // "a.grd", type Polygons2D and columns "X Y" give "a.grd,Polygons2D,X Y"; a blank
                // columns box adds no trailing comma.
                text = text + "," + cbDataType.SelectedItem.ToString();
                if (txtColumns.Text.Trim() != "")
                    text = text + "," + txtColumns.Text;
                    
                return text;
            }
            set
            {
                string txt = StringUtils.RemoveUnNeededWhiteSpace(value);

                txtPath.Text = "";
                txtColumns.Text = "";
                // The first comma or semicolon ends the path and the next one ends the type;
                // everything after that, separators included, becomes the columns text. For
                // example, "a.grd;Points,X,Y" gives path "a.grd", type Points and columns "X,Y".
                int pos = txt.IndexOfAny(",;".ToCharArray());
                if (pos >= 0)
                {
                    txtPath.Text = txt.Substring(0, pos);
                    string rest = txt.Substring(pos + 1);
                    pos = rest.IndexOfAny(",;".ToCharArray());
                    string datatype;
                    if (pos >= 0)
                    {
                        txtColumns.Text = rest.Substring(pos + 1);
                        datatype = rest.Substring(0, pos).Trim();
                    }
                    else
                    {
                        datatype = rest.Trim();
                        txtColumns.Text = "";
                    }
                    // Matches case-insensitively against the list entries; an unknown type leaves
                    // the current selection.
                    for (int i = 0; i < cbDataType.Items.Count; i++)
                    {
                        if (string.Compare(cbDataType.Items[i].ToString(), datatype, true) == 0)
                        {
                            cbDataType.SelectedIndex = i;
                            break;
                        }
                    }
                }
                else
                {
                    // With no separator the whole text is the path and the type falls back to
                    // Points.
                    txtPath.Text = txt;
                    txtColumns.Text = "";
                    cbDataType.SelectedIndex = 0;
                }
            }
        }
    }
}
