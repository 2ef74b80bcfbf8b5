/*
 * Provides a WinForms panel for pointing a map layer at a WMS server: the user enters a server URL
 * and credentials, downloads its capabilities, picks layers from a tree and can request a preview
 * image. Capabilities and previews arrive through WMSFunctions events; while a request runs,
 * _WMSHelper holds that helper object and any new request is refused until a ready or error
 * handler clears it. The selected layers are turned into the layer's command text, SRID and static
 * bounds. Save copies these, with a delimited connection string, onto the loader's layer. The same
 * connection string is parsed back when a loader is assigned, and the Load handler rebuilds the
 * tree from it.
 */
using DevExpress.XtraTreeList.Nodes;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.VU;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.LayerLoaders
{
    /// <summary>
    /// Fields declared further down have initializers, which run before the constructor body, so
    /// the capabilities cache exists when setting the URL text raises TextChanged during
    /// construction.
    /// </summary>
    public class WMSLayerLoaderUICtl : System.Windows.Forms.UserControl, ILayerLoaderUI
    {
        private ILayerLoader _Loader;
        private string _CommandText;
        /// <summary>
        /// Non-null only while a capabilities or preview download is in progress; both Get and Draw
        /// paths check it to refuse overlapping requests.
        /// </summary>
        private WMSFunctions _WMSHelper;

        public WMSLayerLoaderUICtl(ILayerLoader loader) : base()
        {
            InitializeComponent();

            lblMessage.Text = "";
            pbxMap.Image=null;
            btnDraw.Enabled = false;

            this.cmbUrl.DataSource = WMSFunctions.WMSServerList;

            // Assigned last so the restored URL overrides whatever the data-bound combo selected;
            // TextChanged then finds nothing cached yet and clears the tree, which the Load
            // handler later fills from the saved XML.
            Loader = loader;
        }

        /// <summary>
        /// Setting a non-null loader pulls the layer's command text and connection string into the
        /// control; a null loader leaves the fields and text boxes as they were.
        /// </summary>
        public ILayerLoader Loader
        {
            get { return (_Loader); }
            set
            {
                _Loader = value;
                if (_Loader != null)
                {
                    CommandText = _Loader.Layer.CommandText;
                    ConnectionString = _Loader.Layer.ConnectionString;
                }
            }
        }

        /// <summary>
        /// Restores a previously saved session: when the connection string carried capabilities
        /// XML, it is re-parsed from a UTF-8 stream instead of downloaded, and UpdateServerDisplay
        /// re-selects the saved layer names while building the tree.
        /// </summary>
        private void WMSLayerLoaderUICtl_Load(object sender, EventArgs e)
        {
            cmbUrl.Select();

            if (this._CapabilitiesXML.Length > 0)
            {                   
                MemoryStream stream = new MemoryStream(new UTF8Encoding().GetBytes(this._CapabilitiesXML));
                WMSCapabilities capabilities = new WMSCapabilities(stream);
                UpdateServerDisplay(capabilities);
            }
        }

#region ILayerLoaderUICtl Members
        /// <summary>
        /// Always returns true. Description is only replaced when both a server title and a
        /// selection exist, and bounds only when all four parse.
        /// </summary>
        public bool Save()
        {
            _Loader.Layer.CommandText = _CommandText;
            _Loader.Layer.ConnectionString = ConnectionString;
            _Loader.Layer.Dimension = 2;

            //note: set the CoordinateSystem to that of the server loaded
            Dictionary<int, String> codeSystemDict = CoordinateTransformation.GetdefaultSpatialReferenceSystemsDictionary();
            if (codeSystemDict.ContainsKey(_SRID))
            {
                string coordinateSystem = codeSystemDict[_SRID];
                if (_Loader.Layer.ProjectionWKT.CompareTo(coordinateSystem) != 0)
                {
                    _Loader.Layer.ProjectionWKT = coordinateSystem;
                }
            }

            //note: Set the layer description if we have data
            if ((this._ServerTitle.Length > 0) && (this._SelectedNodeNames.Length > 0))
            {
                _Loader.Layer.Description = this._SelectedNodeNames + " - " + this._ServerTitle;
            }

            // Bounds are "xMin,yMin,xMax,yMax"; for example "-10,40,5,55" becomes BoundingBox(-10,
            // 40, 0, 5, 55, 0). RemoveEmptyEntries drops empty pieces, so "1,,2,3,4" still yields
            // four values, while an empty string yields none and the bounds are not set.
            string[] bounds = this._StaticBounds.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);
            double xMin = 0.0;
            double yMin = 0.0;
            double xMax = 0.0;
            double yMax = 0.0;
            if ((bounds.Length == 4) && NumberFormatter.TryParse(bounds[0], out xMin) && NumberFormatter.TryParse(bounds[1], out yMin) &&
                NumberFormatter.TryParse(bounds[2], out xMax) && NumberFormatter.TryParse(bounds[3], out yMax))
            {
                _Loader.Layer.StaticBounds = new BoundingBox(xMin, yMin, 0.0, xMax, yMax, 0.0);
            }

            return (true);
        }

        /// <summary>
        /// Returns true unconditionally, so this control never blocks the loader on validation.
        /// </summary>
        public bool Validate()
        {
            //nothing to validate
            return (true);
        }

        public string ConnectionString
        {
            // Fields are joined with the "~:END:~" marker, e.g.
            // "user~:END:~pw~:END:~uri~:END:~rivers,roads~:END:~<xml>"; the setter below splits on
            // the same marker, so the order here must match it.
            get
            {
                //note: we will store five values in this string:
                //      First the username and second the password
                //      Third the Url of the wms server used to get the capabilities
                //      Fourth the node names selected by the user ("fid,name" for example)
                //      Fifth is the Capabilities Doc as XML
                return (txtUsername.Text + "~:END:~" + txtPassword.Text + "~:END:~" +  this._WMSServerUri + "~:END:~" + _SelectedNodeNames + "~:END:~" +
                        _CapabilitiesXML);
            }
            set
            {          
                // Splitting with StringSplitOptions.None keeps empty fields, so an empty password
                // still leaves the URI at index 2. Only username and password are reset; when the
                // string has fewer than five fields, URI, selected names and XML keep their
                // earlier values.
                string val = (string)value;

                //note: clear the username and password each time, if a new one comes through
                this.txtPassword.Text = "";
                this.txtUsername.Text = "";

                string[] fields = val.Split(new string[]{"~:END:~"}, System.StringSplitOptions.None);
                if (fields.Length > 0)
                {
                    if (fields.Length > 0)
                    {
                        this.txtUsername.Text = fields[0];
                    }
                    if (fields.Length > 1)
                    {
                        this.txtPassword.Text = fields[1];
                    }
                    if (fields.Length > 2)
                    {
                        this._WMSServerUri = fields[2];
                        this.cmbUrl.Text = this._WMSServerUri;
                    }
                    if (fields.Length > 3)
                    {
                        this._SelectedNodeNames = fields[3];
                    }
                    if (fields.Length > 4)
                    {
                        this._CapabilitiesXML = fields[4];
                    }
                }
            }
        }
        /// <summary>
        /// Write-only; toggles whether the user may change the server URL.
        /// </summary>
        public bool EditCommandText
        {
            set
            {
                cmbUrl.Enabled = value;
            }
        }

        //note: this is the command text that will be set of the layer (the server part)
        public string CommandText
        {
            get { return (_CommandText); }
            set 
            {
                _CommandText = value;
               
            }
        }
#endregion

        //note: use the layer capabilities and selected layers to set the _CommandText value
        private void SetCommandText(WMSCapabilities capabilities, List<WMSLayerInfo> layers)
        {
            int tempSRID;
            string tempBounds;
            this._CommandText = WMSFunctions.DefaultMapQueryUri(capabilities, layers, out tempSRID, out tempBounds);
            this._SRID = tempSRID;
            this._StaticBounds = tempBounds;
        }


#region User Actions
        private void btnGetCapabilities_Click(object sender, EventArgs e)
        {
            GetCapabilitiesDoc();
        }

        /// <summary>
        /// The URL is captured before the guard, so it is updated even when a download in progress
        /// causes an early return.
        /// </summary>
        private void GetCapabilitiesDoc()
        {
            this._WMSServerUri = cmbUrl.Text;

            if ((this._WMSHelper != null) || (this._WMSServerUri.Length == 0))
            {
                return;
            }

            // Must come before the handler wiring because it is what creates the helper those
            // handlers are attached to.
            DisableCapabilitiesDownloading();

            // Removing before adding keeps each handler subscribed once.
            this._WMSHelper.CapabilitiesReady -= new WMSFunctions.CapabilitiesReadyDelegate(_WMSHelper_CapabilitiesReady);
            this._WMSHelper.CapabilitiesReady += new WMSFunctions.CapabilitiesReadyDelegate(_WMSHelper_CapabilitiesReady);

            this._WMSHelper.CapabilitiesErrorOccurred -= new WMSFunctions.CapabilitiesErrorDelegate(_WMSHelper_CapabilitiesErrorOccured);
            this._WMSHelper.CapabilitiesErrorOccurred += new WMSFunctions.CapabilitiesErrorDelegate(_WMSHelper_CapabilitiesErrorOccured);

            // The first scene of the layer's engine is passed to the helper, cast to Control.
            this._WMSHelper.GetCapabilities(this._WMSServerUri, (Control) this._Loader.Layer.Engine.SceneList[0]);
        }

        /// <summary>
        /// Both completion handlers end by re-enabling the controls, which also clears _WMSHelper
        /// so another request can start.
        /// </summary>
        private void _WMSHelper_CapabilitiesErrorOccured(string capabilitiesDownloadError)
        {
            MessageBox.Show(capabilitiesDownloadError,"WMS Error",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            EnableCapabilitiesDownloading();
        }

        private void _WMSHelper_CapabilitiesReady(WMSCapabilities capabilities)
        {
            UpdateServerDisplay(capabilities);
            EnableCapabilitiesDownloading();
        }

        //note: must be done on main thread
        private void DisableCapabilitiesDownloading()
        {
            // Creating the helper here is what marks a download as in progress. DoEvents lets the
            // cleared tree, disabled controls and status text paint before the request begins.
            _WMSHelper = new WMSFunctions();
            this.pbxMap.Image = null;
            this.trvLayers.Nodes.Clear();
            this.cmbUrl.Enabled = false;
            this.btnGetCapabilities.Enabled = false;
            
            this.lblMessage.Text = "Retrieving Capabilities";
            Application.DoEvents();
        }
 
        //note: must be done on main thread
        private void EnableCapabilitiesDownloading()
        {           
            // Nulling the helper releases the in-progress guard used by GetCapabilitiesDoc and
            // DrawPreview.
            this._WMSHelper = null;
            this.cmbUrl.Enabled = true;
            this.btnGetCapabilities.Enabled = true;
            
            lblMessage.Text = "";
            Application.DoEvents();
        }

        private void btnDraw_Click(object sender, EventArgs e)
        {
            DrawPreview();
        }

        /// <summary>
        /// Requires at least one selected node carrying a WMSLayerInfo, no download in progress,
        /// and capabilities cached under the exact text now in the URL box; otherwise it shows a
        /// message or returns silently. The preview is requested at 320 by 200 pixels.
        /// </summary>
        private void DrawPreview()
        {
            if (this.trvLayers.Selection.Count == 0)
            {
                MessageBox.Show("Please select a layer from the tree view", "Error", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return;
            }

            List<WMSLayerInfo> infos = new List<WMSLayerInfo>();

            //note: add the layer infos that we can find
            foreach (TreeListNode node in this.trvLayers.Selection)
            {
                WMSLayerInfo layerinfo = node.Tag as WMSLayerInfo;
                if (layerinfo != null)
                {
                    infos.Add(layerinfo);
                }
            }

            if (infos.Count == 0)
            {
                MessageBox.Show("The selected nodes do not contain any layer information, please select others", "Error", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return;
            }

            if (this._WMSHelper != null)
            {
                //a download is already in progress
                return;
            }
            
            string url = this.cmbUrl.Text;
            
            if (!_CapabilitiesList.ContainsKey(url))
            {
                return;
            }
           
            WMSCapabilities capabilities = this._CapabilitiesList[url];
           
            DisablePreviewDownloading();

            this._WMSHelper.PreviewMapReady -= new WMSFunctions.PreviewMapReadyDelegate(_WMSHelper_PreviewMapReady);
            this._WMSHelper.PreviewMapReady += new WMSFunctions.PreviewMapReadyDelegate(_WMSHelper_PreviewMapReady);

            this._WMSHelper.PreviewMapErrorOccurred -= new WMSFunctions.PreviewMapErrorDelegate(_WMSHelper_PreviewMapErrorOccured);
            this._WMSHelper.PreviewMapErrorOccurred += new WMSFunctions.PreviewMapErrorDelegate(_WMSHelper_PreviewMapErrorOccured);

            this._WMSHelper.GetPreviewMap(capabilities, infos, this._Loader.Layer.Engine.SceneList[0], 320, 200);
        }

        private void _WMSHelper_PreviewMapErrorOccured(string error)
        {
            MessageBox.Show(error,"WMS Preview Error",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            EnablePreviewDownloading();
        }

        /// <summary>
        /// The preview is cached under the current command text, which SelectionChanged set from
        /// the same selection, so reselecting those layers later shows it again without a download.
        /// Remove before Add replaces an existing entry instead of raising a duplicate-key error.
        /// </summary>
        private void _WMSHelper_PreviewMapReady(Image previewMap)
        {
            this.pbxMap.Image = previewMap;
            EnablePreviewDownloading();

            //note: store the preview using the current Commandtext as the key
            _PreviewImageList.Remove(_CommandText);
            _PreviewImageList.Add(_CommandText, previewMap);
            this.trvLayers.Select();
        }

        //note: must be done on main thread
        private void DisablePreviewDownloading()
        {
            _WMSHelper = new WMSFunctions();
            this.btnDraw.Enabled = false;
            this.trvLayers.Enabled = false;

            this.lblMessage.Text = "Retrieving Preview";
            Application.DoEvents();
        }

        //note: must be done on main thread
        private void EnablePreviewDownloading()
        {            
            this._WMSHelper = null;
            this.trvLayers.Enabled = true;
            this.btnDraw.Enabled = true;

            lblMessage.Text = "";
            Application.DoEvents();
        }

        /// <summary>
        /// Switching back to a URL already queried in this session redisplays its cached
        /// capabilities; any other text empties the tree.
        /// </summary>
        private void cmbUrl_TextChanged(object sender, EventArgs e)
        {
            pbxMap.Image = null;

            string url = this.cmbUrl.Text;
            if (_CapabilitiesList.ContainsKey(url))
            {
                UpdateServerDisplay(_CapabilitiesList[url]);
            }
            else
            {
                this.trvLayers.ClearNodes();
            }
        }

        /// <summary>
        /// True while AddLayersToParentNode changes the selection in code, so SelectionChanged does
        /// not rebuild _SelectedNodeNames from a partly restored selection.
        /// </summary>
        bool _AutoSelecting = false;

        private void trvLayers_SelectionChanged(object sender, EventArgs e)
        {
            if (_AutoSelecting == true)
            {
                return;
            }

            if (this.trvLayers.Selection.Count == 0)
            {
                return;
            }

			List<WMSLayerInfo> infos = GetSelectedLayers();
            if (infos.Count == 0)
            {
                return;
            }
            
            // Names are sorted before joining, so selecting "roads" then "rivers" gives
            // "rivers,roads", the same string as the reverse order.
            List<string> selectedNames = new List<string>();
            foreach (WMSLayerInfo info in infos)
            {
                selectedNames.Add(info.Name);
            }
            
            selectedNames.Sort();
            this._SelectedNodeNames = "";

            foreach (string name in selectedNames)
            {
                if (this._SelectedNodeNames.Length > 0)
                {
                    this._SelectedNodeNames += ",";
                }
                this._SelectedNodeNames += name;
            }

            // The command text can only be built when capabilities for the current URL text are
            // cached.
            string url = this.cmbUrl.Text;
            if (!_CapabilitiesList.ContainsKey(url))
            {                
               return;
            }
            
            WMSCapabilities capabilities = this._CapabilitiesList[url];

            //note: set the applicable portion of the command text
            SetCommandText(capabilities, infos);

            if (this._PreviewImageList.ContainsKey(_CommandText))
            {
                //show the preview image if it is available
                this.pbxMap.Image = this._PreviewImageList[this._CommandText];
            }
        }

        /// <summary>
        /// Besides collecting the tagged layer infos, it clears the shown preview and enables the
        /// Preview button whenever at least one layer is found.
        /// </summary>
        private List<WMSLayerInfo> GetSelectedLayers()
        {
            List<WMSLayerInfo> infos = new List<WMSLayerInfo>();

            //note: add the layer infos that we can find
            foreach (TreeListNode node in this.trvLayers.Selection)
            {
                WMSLayerInfo layerinfo = node.Tag as WMSLayerInfo;
                if (layerinfo != null)
                {
                    infos.Add(layerinfo);
                }
            }

            if (infos.Count > 0)
            {
                this.pbxMap.Image = null;
                this.btnDraw.Enabled = true;
            }

            return (infos);
        }

        private void trvLayers_AfterFocusNode(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
        {
        }
#endregion

#region Utility

        /// <summary>
        /// Registers a new server URL in the shared list, caches the capabilities and their XML
        /// under the current URL text, then rebuilds the tree from the first top-level layer, whose
        /// title becomes the server title.
        /// </summary>
        private void UpdateServerDisplay(WMSCapabilities capabilities)
        {
            if (capabilities == null)
            {
                return;
            }

            string serverUri = cmbUrl.Text;
            if (WMSFunctions.AddServer(serverUri))
            {
                //note: notify of the new one
                cmbUrl.DataSource = WMSFunctions.WMSServerList;
                cmbUrl.Text = serverUri;
            }
            
            //note: store the capabilities
            _CapabilitiesList.Remove(serverUri);
            _CapabilitiesList.Add(serverUri, capabilities);
            _CapabilitiesXML = capabilities.XMLString;
            
            //Note: display the nodes
            trvLayers.ClearNodes();

			if (capabilities.Layers.Count == 0)
            {
                return;
            }

            WMSLayerInfo topLayer = capabilities.Layers[0];
            this._ServerTitle = topLayer.Title;

            trvLayers.BeginUpdate();

			// A parent index of -1 appends the node at root level; the Tag is what selection code
			// reads back as WMSLayerInfo.
			TreeListNode newRoot = trvLayers.AppendNode(new object[] { topLayer }, -1);
            newRoot.Tag = topLayer;

            AddLayersToParentNode(newRoot);
            trvLayers.Nodes.Add(newRoot);

            //only root node can auto expand

            newRoot.Expanded = true;

            trvLayers.EndUpdate();

			// Called for its side effects, clearing the preview and enabling Preview when the
			// auto-selection picked any layer.
			if (trvLayers.Selection.Count > 0)
			{
				GetSelectedLayers();
			}
        }

        /// <summary>
        /// Recursively adds each child layer as a tree node. A node that already has children is
        /// skipped, so repeated calls do not duplicate them.
        /// </summary>
        private void AddLayersToParentNode(TreeListNode parentNode)
        {
			if (parentNode.Nodes.Count > 0)
			{
				//already done
                return;
            }

            WMSLayerInfo parentLayerInfo = parentNode.Tag as WMSLayerInfo;
            if (parentLayerInfo == null)
            {
                return;
            }

			foreach (WMSLayerInfo childInfo in parentLayerInfo.Layers)
            {
				TreeListNode childNode = trvLayers.AppendNode(new object[] { childInfo }, parentNode);
                childNode.Tag = childInfo;

                //note: perform any auto selection
				if ((_SelectedNodeNames.Length > 0) && (childInfo.Name.Length > 0))
				{
					string[] selectedNames = _SelectedNodeNames.Split(new char[] { ',' });
					bool bSelectNode = false;
					foreach (string name in selectedNames)
					{
						if (name.CompareTo(childInfo.Name) == 0)
						{
							//found it
							bSelectNode = true;
						}
					}

                    if (bSelectNode == true)
					{
						_AutoSelecting = true;

						// When the focus is still on the first root node, the existing selection
						// is cleared first so it does not stay selected next to the restored
						// layers.
						if (trvLayers.FocusedNode == trvLayers.Nodes[0])
						{
							//clear the original selection
                            trvLayers.Selection.Clear();
                        }

						// Expanding the parent makes the restored child visible before it is added
						// to the selection.
						parentNode.ExpandAll();
						
                        trvLayers.Select();
						trvLayers.Selection.Add(childNode);

						trvLayers.FocusedNode = childNode;

						_AutoSelecting = false;
					}
				}

                if (childInfo.Layers.Count > 0)
                {
                    //drrill down                
					AddLayersToParentNode(childNode);
				}

            }
        }
#endregion

        /// <summary>
        /// Default SRID used by Save until a selection supplies one through SetCommandText.
        /// </summary>
        private int _SRID = 4326;
        /// <summary>
        /// Empty until a selection sets it; Save then skips setting static bounds.
        /// </summary>
        private string _StaticBounds = "";
        private string _WMSServerUri = "";
        private string _SelectedNodeNames = "";
        private string _ServerTitle = "";
        private string _CapabilitiesXML = "";
        /// <summary>
        /// Keyed by the URL text exactly as typed, so differing spellings of one server are cached
        /// separately.
        /// </summary>
        private Dictionary<string, WMSCapabilities> _CapabilitiesList = new Dictionary<string, WMSCapabilities>();
        /// <summary>
        /// Preview images keyed by command text, so they are shared across servers only when the
        /// command text matches.
        /// </summary>
        private Dictionary<string, System.Drawing.Image> _PreviewImageList = new Dictionary<string, System.Drawing.Image>();

#region Component Designer generated code
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblMessage;
        private DevExpress.XtraEditors.SimpleButton btnDraw;
        private System.Windows.Forms.Label label1;
        private DevExpress.XtraEditors.SimpleButton btnGetCapabilities;
        private System.Windows.Forms.ComboBox cmbUrl;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private DevExpress.XtraTreeList.TreeList trvLayers;
        private DevExpress.XtraTreeList.Columns.TreeListColumn LayerInfo;
        private System.Windows.Forms.PictureBox pbxMap;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtUsername;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.ToolTip ttMain;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// trvLayers has MultiSelect enabled, which is what lets the Selection collection hold
        /// several layers; its SelectionChanged event, the URL box TextChanged event and the Load
        /// event are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblMessage = new System.Windows.Forms.Label();
            this.btnDraw = new DevExpress.XtraEditors.SimpleButton();
            this.label1 = new System.Windows.Forms.Label();
            this.btnGetCapabilities = new DevExpress.XtraEditors.SimpleButton();
            this.cmbUrl = new System.Windows.Forms.ComboBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.trvLayers = new DevExpress.XtraTreeList.TreeList();
            this.LayerInfo = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.pbxMap = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtUsername = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trvLayers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxMap)).BeginInit();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMessage.AutoSize = true;
            this.lblMessage.Location = new System.Drawing.Point(421, 10);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(111, 13);
            this.lblMessage.TabIndex = 21;
            this.lblMessage.Text = "Retrieving Capabilities";
            // 
            // btnDraw
            // 
            this.btnDraw.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDraw.Location = new System.Drawing.Point(348, 5);
            this.btnDraw.Name = "btnDraw";
            this.btnDraw.Size = new System.Drawing.Size(67, 23);
            this.btnDraw.TabIndex = 20;
            this.btnDraw.Text = "Preview";
            this.btnDraw.Click += new System.EventHandler(this.btnDraw_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(20, 13);
            this.label1.TabIndex = 18;
            this.label1.Text = "Url";
            // 
            // btnGetCapabilities
            // 
            this.btnGetCapabilities.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGetCapabilities.Location = new System.Drawing.Point(241, 5);
            this.btnGetCapabilities.Name = "btnGetCapabilities";
            this.btnGetCapabilities.Size = new System.Drawing.Size(101, 23);
            this.btnGetCapabilities.TabIndex = 16;
            this.btnGetCapabilities.Text = "Get Capabilities";
            this.btnGetCapabilities.Click += new System.EventHandler(this.btnGetCapabilities_Click);
            // 
            // cmbUrl
            // 
            this.cmbUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbUrl.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cmbUrl.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbUrl.FormattingEnabled = true;
            this.cmbUrl.Location = new System.Drawing.Point(29, 7);
            this.cmbUrl.Name = "cmbUrl";
            this.cmbUrl.Size = new System.Drawing.Size(208, 21);
            this.cmbUrl.TabIndex = 23;
            this.cmbUrl.TextChanged += new System.EventHandler(this.cmbUrl_TextChanged);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 57);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.trvLayers);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.pbxMap);
            this.splitContainer1.Size = new System.Drawing.Size(536, 203);
            this.splitContainer1.SplitterDistance = 236;
            this.splitContainer1.TabIndex = 25;
            // 
            // trvLayers
            // 
            this.trvLayers.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.trvLayers.Appearance.FocusedCell.Options.UseBackColor = true;
            this.trvLayers.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.LayerInfo});
            this.trvLayers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trvLayers.Location = new System.Drawing.Point(0, 0);
            this.trvLayers.Name = "trvLayers";
            this.trvLayers.OptionsSelection.MultiSelect = true;
            this.trvLayers.ShowButtonMode = DevExpress.XtraTreeList.ShowButtonModeEnum.ShowOnlyInEditor;
            this.trvLayers.Size = new System.Drawing.Size(236, 203);
            this.trvLayers.TabIndex = 25;
            this.trvLayers.AfterFocusNode += new DevExpress.XtraTreeList.NodeEventHandler(this.trvLayers_AfterFocusNode);
            this.trvLayers.SelectionChanged += new System.EventHandler(this.trvLayers_SelectionChanged);
            // 
            // LayerInfo
            // 
            this.LayerInfo.Caption = "LayerInfo";
            this.LayerInfo.FieldName = "LayerInfo";
            this.LayerInfo.Name = "LayerInfo";
            this.LayerInfo.OptionsColumn.AllowEdit = false;
            this.LayerInfo.OptionsColumn.AllowMove = false;
            this.LayerInfo.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.LayerInfo.OptionsColumn.AllowSort = false;
            this.LayerInfo.OptionsColumn.ReadOnly = true;
            this.LayerInfo.Visible = true;
            this.LayerInfo.VisibleIndex = 0;
            // 
            // pbxMap
            // 
            this.pbxMap.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbxMap.Location = new System.Drawing.Point(0, 0);
            this.pbxMap.Name = "pbxMap";
            this.pbxMap.Size = new System.Drawing.Size(296, 203);
            this.pbxMap.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbxMap.TabIndex = 20;
            this.pbxMap.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 36);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(58, 13);
            this.label2.TabIndex = 26;
            this.label2.Text = "Username:";
            // 
            // txtUsername
            // 
            this.txtUsername.Location = new System.Drawing.Point(66, 33);
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.Size = new System.Drawing.Size(141, 20);
            this.txtUsername.TabIndex = 27;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(215, 36);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 13);
            this.label3.TabIndex = 28;
            this.label3.Text = "Password:";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(277, 33);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(100, 20);
            this.txtPassword.TabIndex = 29;
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // WMSLayerLoaderUICtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtUsername);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.cmbUrl);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.btnDraw);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnGetCapabilities);
            this.Name = "WMSLayerLoaderUICtl";
            this.Size = new System.Drawing.Size(539, 265);
            this.Load += new System.EventHandler(this.WMSLayerLoaderUICtl_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.trvLayers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxMap)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
#endregion
    }
}
