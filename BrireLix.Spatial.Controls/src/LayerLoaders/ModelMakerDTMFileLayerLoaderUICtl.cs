/*
 * Settings panel that edits a layer's connection string, either as a base folder or as the name of
 * a stored connection, plus a ModelMaker .tot file path held in the layer's command text.
 * Assigning Loader copies the layer's values into the text boxes, and Save copies them back and
 * marks the layer as three-dimensional. The base folder box and its browse button are disabled
 * while the connection string resolves through the layer's stored-connection lookup.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU;



namespace BrireLix.Spatial.Controls.LayerLoaders
{
    /// <summary>
    /// User control for entering properties for a ModelMaker DTM model file
    /// </summary>
    internal partial class ModelMakerDTMFileLayerLoaderUICtl : UserControl, ILayerLoaderUI
    {
        private ILayerLoader _Loader;

        /// <inheritdoc/>
        public ILayerLoader Loader
        {
            get { return _Loader; }
            set
            {
                // Assigned before the values are loaded, because the ConnectionString setter runs
                // the lookup through _Loader.
                _Loader = value;

                if (_Loader == null)
                {
                    this.txtPath.Text = "";
                    // With no loader the lookup yields null, so this clears the stored name and
                    // re-enables the folder controls.
                    this.ConnectionString = "";
                    return;
                }

                // The connection string loads first. The command text is trimmed by the same
                // whitespace helper here, but the CommandText getter later returns the box text
                // unchanged.
                this.ConnectionString = _Loader.Layer.ConnectionString;
                this.CommandText = StringUtils.RemoveUnNeededWhiteSpace(_Loader.Layer.CommandText);
            }
        }

        /// <inheritdoc/>
        public bool Save()
        {
            _Loader.Layer.CommandText = this.CommandText;

            _Loader.Layer.ConnectionString = this.ConnectionString;

            // Always set to 3, whatever dimension the layer held before.
            _Loader.Layer.Dimension = 3;

            return true;
        }

        /// <inheritdoc/>
        public bool Validate()
        {
            return true;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="loader"></param>
        public ModelMakerDTMFileLayerLoaderUICtl(ILayerLoader loader)
        {
            // Must run before Loader is assigned, because the Loader setter writes to the text
            // boxes this call creates.
            InitializeComponent();

            this.Loader = loader;
        }

        /// <summary>
        /// Null when the base folder is typed directly; otherwise it holds the stored connection
        /// name, which the getter returns in place of the box text.
        /// </summary>
        string connectionName = null;

        /// <summary>
        /// Base folder of the ModelMaker files, or the name of a stored connection
        /// </summary>
        public string ConnectionString
        {
            get
            {
                if (connectionName != null)
                {
                    return connectionName;
                }
                else
                {
                    return txtBaseFolder.Text;
                }
            }
            set
            {
                // figure out if it is a lookup
                string t = StringUtils.RemoveUnNeededWhiteSpace(value);

                // A null loader and an unknown name both give null. For a stored name such as
                // "siteA", the box shows what it resolves to but the getter still returns "siteA",
                // so Save writes back the name, not the resolved folder.
                string lookup = _Loader?.Layer.LookupConnectionString(t);


                // if it is a lookup then keep it
                if (lookup != null)
                {
                    connectionName = t;

                    lookup = StringUtils.RemoveUnNeededWhiteSpace(lookup);
                }
                else
                {
                    connectionName = null;

                    lookup = t;
                }

                this.txtBaseFolder.Text = lookup;

                EnableControls();
            }
        }

        /// <summary>
        /// Method to enable and disable the base folder controls based on whether the connection is a stored lookup
        /// </summary>
        private void EnableControls()
        {
            this.txtBaseFolder.Enabled = (connectionName == null);
            this.cmdBrowseFolder.Enabled = (connectionName == null);
        }


        private void cmdBrowseFolder_Click(object sender, EventArgs e)
        {
            FileBrowseHandler.BrowseFolder("Browse for base ModelMaker file folder", _Loader.Layer, txtBaseFolder);
        }


        private void cmdBrowseFile_Click(object sender, EventArgs e)
        {
            FileBrowseHandler.BrowseFile("Browse for ModelMaker file", "ModelMaker Files (*.tot)|*.tot|All Files (*.*)|*.*", _Loader.Layer, txtPath, this.txtBaseFolder);
        }

        /// <summary>
        /// Boolean to enable the file editing controls
        /// </summary>
        public bool EditCommandText
        {
            set
            {
                // Only visibility changes; txtPath keeps its text, and Save still writes that text
                // to CommandText while the box is hidden.
                this.txtPath.Visible = value;
                this.cmdBrowseFile.Visible = value;
                this.lblPath.Visible = value;
            }
        }

        /// <summary>
        /// ModelMaker tot file path
        /// </summary>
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
