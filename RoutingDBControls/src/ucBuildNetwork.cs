/*
 * Lets a user edit a routing network's settings and choose a source to build the network from.
 * Assigning Router subscribes to its events, points any existing loaders at it, and copies its
 * values into the settings controls through loadRouterSettings. SaveRouterSettings copies the
 * values back. Choosing an entry in cmbLoader creates the matching builder control on first use,
 * adds it to pnlMain and shows only that one. Loaders report status, progress and cancel state
 * through setProgress and setCancelVisibility, and the host polls these through the Get methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BrireLix.Spatial;
using BrireLix.Spatial.RoutingDB;
using BrireLix.Spatial.VU;
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Wizard;
using BrireLix.Spatial.Controls;
using RoutingDBControls.Build_Network;

namespace RoutingDBControls
{
    /// <summary>
    /// Settings panel that edits a Router's cost variables, weight factors, off-network speed,
    /// projection and protection. It also hosts one lazily created loader control per data source
    /// in pnlMain.
    /// </summary>
    public class ucBuildNetwork : UserControl, IRoutingControl
    {


        #region Private Variables

        /// <summary>
        /// The settings, projection and table methods dereference _router without a null check, so
        /// they expect a router to have been assigned first.
        /// </summary>
        private Router _router;
        private SpatialVUScene _scene;
        /// <summary>
        /// These hold the latest values reported by a loader. _status starts empty, so
        /// GetStatusText returns an empty string rather than null before the first report.
        /// </summary>
        private Int32 _progress;
        private Boolean _cancelVisible;
        private String _status = string.Empty;

        /// <summary>
        /// One field per loader kind. Each stays null until that loader is first shown, or, for the
        /// layer loader, until SetLayerSet runs. Once created, each stays in pnlMain as a child.
        /// </summary>
        private ucSqlNetworkBuilder _loaderSql;
        private ucShapeFileNetworkBuilder _LoaderShapeFile;
        private ucLayerNetworkBuilder _loaderLayers;
        private ucOsmNetworkBuilder _loaderOsm;

        #endregion

        #region Public Inteface


        /// <summary>
        /// No router exists yet, so the settings controls show their initial values until Router is
        /// assigned.
        /// </summary>
        public ucBuildNetwork()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fixed title for the host. It does not depend on the router.
        /// </summary>
        public string Heading
        {
            get { return "Build Router"; }
        }

        public BrireLix.Spatial.RoutingDB.Router Router
        {
            get { return _router; }
            set
            {
                // Unhook the previous router first, so a replaced router no longer raises
                // refreshes into this panel.
                if (_router != null)
                {
                    _router.ProjectionWKTChanged -= Router_ProjectionWKTChanged;
                    _router.RouterLoaded -= Router_ProjectionWKTChanged;
                }

                // Assigning null only unhooks the old router. The controls keep its values and the
                // existing loaders keep their previous Router.
                _router = value;

                if(_router != null)
                {
                    // Both events bind to a method named Router_ProjectionWKTChanged. The compiler
                    // picks whichever overload matches each event's delegate signature, so
                    // changing one overload's parameters can silently rebind an event to the
                    // other.
                    _router.ProjectionWKTChanged += Router_ProjectionWKTChanged;
                    _router.RouterLoaded += Router_ProjectionWKTChanged;

                    // Only loaders that already exist are updated here. Loaders created later read
                    // _router when they are constructed.
                    if (_loaderSql != null)
                        _loaderSql.Router = _router;

                    if (_LoaderShapeFile != null)
                        _LoaderShapeFile.Router = Router;

                    if (_loaderLayers != null)
                        _loaderLayers.Router = Router;

                    if(_loaderOsm != null) 
                        _loaderOsm.Router = Router;

                    // The controls are refreshed before the loader selection is restored, so the
                    // settings tab shows the new router's values even if the restore throws.
                    loadRouterSettings();
                    // Setting SelectedIndex raises cmbLoader_SelectedIndexChanged, which builds
                    // and shows the remembered loader and saves the selection again. An
                    // out-of-range stored index throws, and the throw is swallowed, so no loader
                    // is shown.
                    try { cmbLoader.SelectedIndex = RoutingDBControls.Properties.Settings.GetInstance().LastLoaderSelection; } catch { }                          
                }
            }
        }

        /// <summary>
        /// Invoke blocks the raising thread until loadRouterSettings has run on the UI thread.
        /// </summary>
        private void Router_ProjectionWKTChanged(Object p, EventArgs x)
        {
            // InvokeRequired is true when the event is raised off the UI thread. Touching the
            // controls directly from there is not allowed, so the reload is marshalled.
            if (InvokeRequired)
                Invoke(new Action(loadRouterSettings));
            else
                loadRouterSettings();
        }

        /// <summary>
        /// This overload refreshes only the projection text box. The names, weights and protection
        /// fields are left as they are.
        /// </summary>
        private void Router_ProjectionWKTChanged(String s)
        {            
            loadProjection();
        }

        /// <summary>
        /// DateTime.MaxValue stands for "no expiry", both when reading and when writing. Writing
        /// MaxValue only unchecks chkExpiry and leaves dtpExpiry holding its old date.
        /// </summary>
        DateTime mExpiry
        {
            get
            {
                // With chkExpiry unchecked, SaveRouterSettings stores MaxValue even if a date was
                // picked in dtpExpiry.
                return chkExpiry.Checked ? dtpExpiry.DateTime : DateTime.MaxValue;
            }
            set
            {
                if (value == DateTime.MaxValue)
                {
                    chkExpiry.Checked = false;
                    return;
                }

                // Any value other than MaxValue, including DateTime.MinValue, counts as a real
                // expiry and checks the box.
                chkExpiry.Checked = true;
                this.dtpExpiry.DateTime = value;
            }
        }

        #endregion



        #region Event Handling


        /// <summary>
        /// Copies the router's values into the controls. _router must be non-null.
        /// </summary>
        private void loadRouterSettings()
        {
            
            // Null and whitespace-only names both become empty text. For example, a name of three
            // spaces is shown as empty, and saving then writes "" back in its place.
            txtFirstVariableName.Text = string.IsNullOrWhiteSpace(_router.FirstVariableName) ? string.Empty : _router.FirstVariableName;
            cmbFirstVariableUnits.Text = string.IsNullOrWhiteSpace(_router.FirstVariableUnits) ? string.Empty : _router.FirstVariableUnits;

            txtSecondVariableName.Text = string.IsNullOrWhiteSpace(_router.SecondVariableName) ? string.Empty : _router.SecondVariableName;
            cmbSecondVariableUnits.Text = string.IsNullOrWhiteSpace(_router.SecondVariableUnits) ? string.Empty : _router.SecondVariableUnits;

            // NumericUpDown.Value throws if the value is outside Minimum..Maximum. Minimum
            // defaults to 0. Maximum is 10,000,000,000 for both weight factors (the designer's
            // int[] {1410065408, 2, ...} is 2 × 2^32 + 1410065408) and 10000 for the off-network
            // speed.
            pwFirstVariableWeightFactor.Value = (decimal)_router.WeightDistanceFactor;
            // Using _router or Router makes no difference here, because the Router getter returns
            // _router.
            pwAdditionalWeightFactor.Value = (decimal)Router.AdditionalWeightDistanceFactor;

            // A negative speed, or one above 10000, throws at this line. The protection fields and
            // the projection below are then not loaded.
            pwOffNetworkSpeed.Value = (decimal)Router.OffNetworkSpeedMetresPerSecond;

            // Copyright and ownership group box
            txtAttribution.Text = _router.Protection.Attribution ?? string.Empty;
            // Null protection strings are shown as empty, so a later save writes empty strings
            // where the router held nulls.
            txtLicence.Text = _router.Protection.MachineLock ?? string.Empty;
            chkProtect.Checked = _router.Protection.IsProtected;
            mExpiry = _router.Protection.Expiry;
            chkProtect.Checked = _router.Protection.IsProtected;
            // For a protected router the whole ownership group is read-only, so attribution,
            // licence and expiry can be edited only while IsProtected is false.
            grpCopyright.Enabled = !_router.Protection.IsProtected;

            // The projection name is refreshed last, by the same method that the string-typed
            // event handler calls on its own.
            loadProjection();
        }

        /// <summary>
        /// Shows only the projection's display name. The full WKT stays on the router.
        /// </summary>
        private void loadProjection()
        {
            // txtBoundaryProjection is disabled, so this line and the projection dialog are the
            // only ways its text changes.
            var p = CoordinateTransformation.GetInfo(_router.ProjectionWKT);
            txtBoundaryProjection.Text = p.Name;
        }


        public BrireLix.Spatial.VU.SpatialVUScene Scene
        {
            get
            {
                return _scene;
            }
            set
            {
                _scene = value;
            }
        }

        /// <summary>
        /// The three Get methods only return cached values. They do no work and never call a
        /// loader.
        /// </summary>
        public string GetStatusText()
        {
            return _status;
        }

        public int GetProgress()
        {
            return _progress;
        }

        /// <summary>
        /// Receives StatusAlert from the loaders. The values are held until the host polls
        /// GetStatusText and GetProgress.
        /// </summary>
        private void setProgress(String status, Int32 progress)
        {
            // These are plain field writes with no marshalling. The host sees whatever a loader
            // last reported the next time it polls.
            _status = status;
            _progress = progress;
        }

        public bool GetCancelVisibility()
        {
            return _cancelVisible;
        }

        /// <summary>
        /// The loader combo is disabled while a loader reports that a cancellable job is running,
        /// so the visible loader cannot be switched mid-run.
        /// </summary>
        private void setCancelVisibility(Boolean cancelVisible)
        {
            cmbLoader.Enabled = !cancelVisible;
            _cancelVisible = cancelVisible;
        }

        #endregion

        #region Router Settings

        /// <summary>
        /// Nothing reaches the router until Save is clicked. If a new Router is assigned first,
        /// loadRouterSettings overwrites any unsaved edits.
        /// </summary>
        private void saveMode_Click(object sender, EventArgs e)
        {
            SaveRouterSettings();
        }

        /// <summary>
        /// Writes the controls back to the router. Public so the host can save without the button.
        /// </summary>
        public void SaveRouterSettings()
        {
            // Text is copied exactly as entered, including empty text. The unit combos are
            // editable, so a typed unit that is not in the list is also accepted.
            Router.FirstVariableName = this.txtFirstVariableName.Text;
            Router.FirstVariableUnits = this.cmbFirstVariableUnits.Text;
            Router.SecondVariableName = this.txtSecondVariableName.Text;
            Router.SecondVariableUnits = this.cmbSecondVariableUnits.Text;


            // The decimal-to-Single cast keeps about 7 significant digits, so a factor entered
            // with all 8 decimal places may be rounded. For example, 1234.56789012 is stored as
            // about 1234.568.
            Router.WeightDistanceFactor = (Single)this.pwFirstVariableWeightFactor.Value;
            Router.AdditionalWeightDistanceFactor = (Single)this.pwAdditionalWeightFactor.Value;
            Router.OffNetworkSpeedMetresPerSecond = (Single)this.pwOffNetworkSpeed.Value;

            // Ownership
            Router.Protection.Attribution = this.txtAttribution.Text;
            Router.Protection.Expiry = mExpiry;
            Router.Protection.MachineLock = this.txtLicence.Text;
        }

        #endregion

        #region Project Locations Loader

        /// <summary>
        /// The router's projection changes only when the dialog returns OK. Cancelling leaves the
        /// router and the text box untouched.
        /// </summary>
        private void loadProjectionFromGrid(object sender, EventArgs e)
        {
            // The using block disposes the dialog after it closes, whatever result it returns.
            using (var nSimple = new frmProjection())
            {
                nSimple.ProjectionWKT = _router.ProjectionWKT;
                
                if (nSimple.ShowDialog() ==  DialogResult.OK)
                {
                    // loadProjection is called directly rather than waiting on any change event
                    // from the router.
                    _router.ProjectionWKT = nSimple.ProjectionWKT;
                    loadProjection();
                }
            }
        }

        #endregion

        #region Data Loader

        /// <summary>
        /// The index order must match the order of cmbLoader.Items: 0 = SQL, 1 = shape file, 2 =
        /// layers, 3 = coordinate service.
        /// </summary>
        private void cmbLoader_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any other index does not change which loader is shown. This includes -1, when
            // nothing is selected, and -1 is still stored. Restoring -1 later is valid and selects
            // nothing.
            if (cmbLoader.SelectedIndex == 0)
                loadSqlLoader();
            else if (cmbLoader.SelectedIndex == 1)
                loadShapeFileLoader();
            else if (cmbLoader.SelectedIndex == 2)
                loadLayerLoader();
            else if (cmbLoader.SelectedIndex == 3)
                loadCoordinateServiceLoader();

            // The selection is persisted on every change so the next Router assignment restores
            // it.
            RoutingDBControls.Properties.Settings.GetInstance().LastLoaderSelection = cmbLoader.SelectedIndex;
            // The settings are saved on every selection change, including the change raised while
            // the Router setter restores the selection.
            RoutingDBControls.Properties.Settings.GetInstance().Save();
        }
        
        /// <summary>
        /// Each loader is created once, added to pnlMain and kept. Switching loaders hides every
        /// child of pnlMain and then shows the chosen one, so only one loader is ever visible.
        /// </summary>
        private void loadSqlLoader()
        {
            if (_loaderSql == null)
            {
                _loaderSql = new ucSqlNetworkBuilder();
                _loaderSql.Router = _router;
                // The loader's events are subscribed once, at creation, so showing the loader
                // again does not wire its handlers a second time.
                _loaderSql.StatusAlert += setProgress;
                _loaderSql.CancelVisible += setCancelVisibility;
                _loaderSql.Dock = DockStyle.Fill;
                this.pnlMain.Controls.Add(_loaderSql);
            }
                        
            // pnlMain holds nothing but loaders, so hiding all of its children hides whichever
            // loader was shown before.
            foreach (Control x in pnlMain.Controls)
                x.Visible = false;
            
            _loaderSql.Visible = true;            
        }

        /// <summary>
        /// Does nothing if the SQL loader has never been shown.
        /// </summary>
        public void SaveSql()
        {
            if (_loaderSql == null) return;
            _loaderSql.SaveSqlScripts();
        }

        /// <summary>
        /// Follows the same pattern as loadSqlLoader: create the loader once, hide every child,
        /// then show this one.
        /// </summary>
        private void loadShapeFileLoader()
        {
            if (_LoaderShapeFile == null)
            {
                _LoaderShapeFile = new ucShapeFileNetworkBuilder();
                _LoaderShapeFile.Router = _router;
                _LoaderShapeFile.StatusAlert += setProgress;
                _LoaderShapeFile.CancelVisible += setCancelVisibility;
                _LoaderShapeFile.Dock = DockStyle.Fill;
                this.pnlMain.Controls.Add(_LoaderShapeFile);
            }

            foreach (Control x in pnlMain.Controls)
                x.Visible = false;
            _LoaderShapeFile.Visible = true;
        }

        private void loadLayerLoader()
        {
            // Creation is shared with SetLayerSet through loadOpenLayers, which adds the layer
            // loader to pnlMain but does not show it.
            if(_loaderLayers==null)
                loadOpenLayers();

            foreach (Control x in pnlMain.Controls)
                x.Visible = false;
            _loaderLayers.Visible = true;
        }

        /// <summary>
        /// Creates the layer loader if needed but does not make it visible. The loader combo still
        /// decides what is shown.
        /// </summary>
        public void SetLayerSet(LayerSet layers)
        {
            if (_loaderLayers == null)
                loadOpenLayers();

            // Replaces any earlier layer set. showNetworkTable later adds its network layer to
            // whichever set is held here.
            _loaderLayers.Layers = layers;
        }


        /// <summary>
        /// Callers check _loaderLayers for null first. Calling this again would add a second layer
        /// loader to pnlMain while the first stays subscribed.
        /// </summary>
        private void loadOpenLayers()
        {
            _loaderLayers = new ucLayerNetworkBuilder();
            _loaderLayers.StatusAlert += setProgress;
            _loaderLayers.Router = _router;
            _loaderLayers.CancelVisible += setCancelVisibility;
            _loaderLayers.Dock = DockStyle.Fill;

            this.pnlMain.Controls.Add(_loaderLayers);            
        }

        private void loadCoordinateServiceLoader()
        {
            if (_loaderOsm == null)
            {
                _loaderOsm = new ucOsmNetworkBuilder();
                _loaderOsm.Router = _router;
                _loaderOsm.StatusAlert += setProgress;
                _loaderOsm.CancelVisible += setCancelVisibility;
                _loaderOsm.Dock = DockStyle.Fill;
                this.pnlMain.Controls.Add(_loaderOsm);
            }

            foreach (Control x in pnlMain.Controls)
                x.Visible = false;
            _loaderOsm.Visible = true;
        }

        /// <summary>
        /// Only the shape-file and layer loaders are sent Cancel.
        /// </summary>
        public void Cancel()
        {
            // A loader that was never created is skipped, so calling Cancel before any loader
            // exists does nothing.
            if(_LoaderShapeFile!=null)
                _LoaderShapeFile.Cancel();
            if (_loaderLayers != null)
                _loaderLayers.Cancel();
        }

        #endregion

        /// <summary>
        /// Uses the layer loader's layer set and engine, so the layer loader must exist and hold a
        /// layer set before this runs.
        /// </summary>
        private void showNetworkTable(Object p, EventArgs x)
        {
            // Gated on the edition string containing "Pro", as a case-sensitive substring match.
            if (!Router.TheParameters.Edition.Contains("Pro"))
            {
                // The edition check runs before the layer check, so a non-Pro edition shows this
                // message even when no layers are loaded.
                MessageBox.Show("A feature table cannot be displayed in the given edition of the software. It requires the proffeesional version of the RoutingDB libraries.");
                return;
            }

            // Without a layer loader or a layer set there is nowhere to add the layer, so the
            // click ends here with no message.
            if (_loaderLayers == null || _loaderLayers.Layers == null)
                return;

            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            // Each click builds a new table from the router and adds one more layer described as
            // "Network".
            var nTable = _router.ToDataTable();

            var nLayer = new BrireLix.Spatial.VU.Layer(_loaderLayers.Layers.Engine);
            nLayer.Description = "Network";

            // The layer is added to the set before its Data is assigned.
            _loaderLayers.Layers.Add(nLayer, false, true);
            nLayer.Data = nTable;

            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        private void NetworkConnectivityAnalysis_Click(object sender, EventArgs e)
        {
            try
            {
                // ShowDialog is modal, so the router is not changed from this panel while the
                // dialog is open.
                using (var nConnectivity = new frmNetworkConnectivity() { Router = _router })
                    nConnectivity.ShowDialog();
            }
            catch (Exception ex)
            {
                // The null-coalesce guarantees the message box always gets a string, even if the
                // exception's Message is null.
                MessageBox.Show(ex.Message ?? "", "Analyse Network Connectivity", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                // Reset in finally so a failed analysis does not leave a wait cursor behind.
                Cursor.Current = Cursors.Default;
            }

        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            // Router.Clear runs only on an explicit Yes. Any other answer leaves the network data
            // intact.
            if (MessageBox.Show("This will remove all network data. Are you sure?", "Reset Network", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // The settings controls are not reloaded after the clear.
                Router.Clear();
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// components holds non-visual parts such as the tooltip, which Dispose releases. The child
        /// controls are released by base.Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucBuildNetwork));
            this.pnlMain = new System.Windows.Forms.Panel();
            this.cmbLoader = new System.Windows.Forms.ComboBox();
            this.pnlSettings = new System.Windows.Forms.Panel();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnConnectivity = new System.Windows.Forms.Button();
            this.grpCopyright = new System.Windows.Forms.GroupBox();
            this.tblCopyright = new DevExpress.Utils.Layout.TablePanel();
            this.chkProtect = new DevExpress.XtraEditors.CheckEdit();
            this.txtLicence = new DevExpress.XtraEditors.TextEdit();
            this.txtAttribution = new DevExpress.XtraEditors.TextEdit();
            this.dtpExpiry = new DevExpress.XtraEditors.DateEdit();
            this.lblAttribution = new System.Windows.Forms.Label();
            this.chkExpiry = new System.Windows.Forms.CheckBox();
            this.lblLicence = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.cmbSecondVariableUnits = new System.Windows.Forms.ComboBox();
            this.cmbFirstVariableUnits = new System.Windows.Forms.ComboBox();
            this.pwOffNetworkSpeed = new System.Windows.Forms.NumericUpDown();
            this.lblOffNetworkSpeed = new System.Windows.Forms.Label();
            this.btnShowTable = new System.Windows.Forms.Button();
            this.btnProjection = new System.Windows.Forms.Button();
            this.txtSecondVariableName = new System.Windows.Forms.TextBox();
            this.pwAdditionalWeightFactor = new System.Windows.Forms.NumericUpDown();
            this.lblFirstVariableName = new System.Windows.Forms.Label();
            this.pwFirstVariableWeightFactor = new System.Windows.Forms.NumericUpDown();
            this.lblFirstVariableUnits = new System.Windows.Forms.Label();
            this.lblWeightFactor = new System.Windows.Forms.Label();
            this.lblSecondVariableName = new System.Windows.Forms.Label();
            this.lblSecondVariableUnits = new System.Windows.Forms.Label();
            this.lblProjection = new System.Windows.Forms.Label();
            this.txtFirstVariableName = new System.Windows.Forms.TextBox();
            this.txtBoundaryProjection = new System.Windows.Forms.TextBox();
            this.tabMain = new DevExpress.XtraTab.XtraTabControl();
            this.tabLoader = new DevExpress.XtraTab.XtraTabPage();
            this.tabSettings = new DevExpress.XtraTab.XtraTabPage();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnlSettings.SuspendLayout();
            this.grpCopyright.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tblCopyright)).BeginInit();
            this.tblCopyright.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkProtect.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLicence.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAttribution.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpExpiry.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpExpiry.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pwOffNetworkSpeed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pwAdditionalWeightFactor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pwFirstVariableWeightFactor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabMain)).BeginInit();
            this.tabMain.SuspendLayout();
            this.tabLoader.SuspendLayout();
            this.tabSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlMain.Location = new System.Drawing.Point(7, 30);
            this.pnlMain.Name = StringTable.gf(-1931721906);
            this.pnlMain.Size = new System.Drawing.Size(457, 386);
            this.pnlMain.TabIndex = 0;
            // 
            // cmbLoader
            // 
            this.cmbLoader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbLoader.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLoader.FormattingEnabled = true;
            this.cmbLoader.Items.AddRange(new object[] {
            StringTable.gf(-1931721862),
            StringTable.gf(-1931721888),
            StringTable.gf(-1931719535),
            StringTable.gf(-1931719541)});
            this.cmbLoader.Location = new System.Drawing.Point(3, 3);
            this.cmbLoader.Name = StringTable.gf(-1931719514);
            this.cmbLoader.Size = new System.Drawing.Size(461, 21);
            this.cmbLoader.TabIndex = 0;
            this.cmbLoader.SelectedIndexChanged += new System.EventHandler(this.cmbLoader_SelectedIndexChanged);
            // 
            // pnlSettings
            // 
            this.pnlSettings.Controls.Add(this.btnReset);
            this.pnlSettings.Controls.Add(this.btnConnectivity);
            this.pnlSettings.Controls.Add(this.grpCopyright);
            this.pnlSettings.Controls.Add(this.btnSave);
            this.pnlSettings.Controls.Add(this.cmbSecondVariableUnits);
            this.pnlSettings.Controls.Add(this.cmbFirstVariableUnits);
            this.pnlSettings.Controls.Add(this.pwOffNetworkSpeed);
            this.pnlSettings.Controls.Add(this.lblOffNetworkSpeed);
            this.pnlSettings.Controls.Add(this.btnShowTable);
            this.pnlSettings.Controls.Add(this.btnProjection);
            this.pnlSettings.Controls.Add(this.txtSecondVariableName);
            this.pnlSettings.Controls.Add(this.pwAdditionalWeightFactor);
            this.pnlSettings.Controls.Add(this.lblFirstVariableName);
            this.pnlSettings.Controls.Add(this.pwFirstVariableWeightFactor);
            this.pnlSettings.Controls.Add(this.lblFirstVariableUnits);
            this.pnlSettings.Controls.Add(this.lblWeightFactor);
            this.pnlSettings.Controls.Add(this.lblSecondVariableName);
            this.pnlSettings.Controls.Add(this.lblSecondVariableUnits);
            this.pnlSettings.Controls.Add(this.lblProjection);
            this.pnlSettings.Controls.Add(this.txtFirstVariableName);
            this.pnlSettings.Controls.Add(this.txtBoundaryProjection);
            this.pnlSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSettings.Location = new System.Drawing.Point(0, 0);
            this.pnlSettings.Margin = new System.Windows.Forms.Padding(2);
            this.pnlSettings.Name = StringTable.gf(-1931707686);
            this.pnlSettings.Size = new System.Drawing.Size(467, 419);
            this.pnlSettings.TabIndex = 0;
            // 
            // btnReset
            // 
            this.btnReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnReset.Location = new System.Drawing.Point(150, 383);
            this.btnReset.Name = StringTable.gf(-1931719470);
            this.btnReset.Size = new System.Drawing.Size(86, 24);
            this.btnReset.TabIndex = 20;
            this.btnReset.Text = "Reset Network";
            this.toolTip.SetToolTip(this.btnReset, StringTable.gf(-1931719476));
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // btnConnectivity
            // 
            this.btnConnectivity.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnConnectivity.Location = new System.Drawing.Point(11, 354);
            this.btnConnectivity.Name = StringTable.gf(-1931719446);
            this.btnConnectivity.Size = new System.Drawing.Size(130, 23);
            this.btnConnectivity.TabIndex = 17;
            this.btnConnectivity.Text = StringTable.gf(-1931719680);
            this.btnConnectivity.UseVisualStyleBackColor = true;
            this.btnConnectivity.Click += new System.EventHandler(this.NetworkConnectivityAnalysis_Click);
            // 
            // grpCopyright
            // 
            this.grpCopyright.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpCopyright.Controls.Add(this.tblCopyright);
            this.grpCopyright.Location = new System.Drawing.Point(11, 193);
            this.grpCopyright.Name = StringTable.gf(-1931719624);
            this.grpCopyright.Size = new System.Drawing.Size(450, 137);
            this.grpCopyright.TabIndex = 16;
            this.grpCopyright.TabStop = false;
            this.grpCopyright.Text = StringTable.gf(-1931719593);
            // 
            // tblCopyright
            // 
            this.tblCopyright.Columns.AddRange(new DevExpress.Utils.Layout.TablePanelColumn[] {
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 40F),
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 60F)});
            this.tblCopyright.Controls.Add(this.chkProtect);
            this.tblCopyright.Controls.Add(this.txtLicence);
            this.tblCopyright.Controls.Add(this.txtAttribution);
            this.tblCopyright.Controls.Add(this.dtpExpiry);
            this.tblCopyright.Controls.Add(this.lblAttribution);
            this.tblCopyright.Controls.Add(this.chkExpiry);
            this.tblCopyright.Controls.Add(this.lblLicence);
            this.tblCopyright.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblCopyright.Location = new System.Drawing.Point(3, 17);
            this.tblCopyright.Name = StringTable.gf(-1931719612);
            this.tblCopyright.Rows.AddRange(new DevExpress.Utils.Layout.TablePanelRow[] {
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F)});
            this.tblCopyright.ShowGrid = DevExpress.Utils.DefaultBoolean.False;
            this.tblCopyright.Size = new System.Drawing.Size(444, 117);
            this.tblCopyright.TabIndex = 1;
            // 
            // chkProtect
            // 
            this.tblCopyright.SetColumn(this.chkProtect, 0);
            this.chkProtect.Location = new System.Drawing.Point(3, 3);
            this.chkProtect.Name = StringTable.gf(-1931719564);
            this.chkProtect.Properties.Caption = StringTable.gf(-1931719581);
            this.tblCopyright.SetRow(this.chkProtect, 0);
            this.chkProtect.Size = new System.Drawing.Size(74, 20);
            this.chkProtect.TabIndex = 0;
            this.chkProtect.ToolTip = StringTable.gf(-1931719277);
            // 
            // txtLicence
            // 
            this.tblCopyright.SetColumn(this.txtLicence, 1);
            this.txtLicence.Location = new System.Drawing.Point(83, 29);
            this.txtLicence.Name = StringTable.gf(-1931719380);
            this.tblCopyright.SetRow(this.txtLicence, 1);
            this.txtLicence.Size = new System.Drawing.Size(358, 20);
            this.txtLicence.TabIndex = 2;
            this.txtLicence.ToolTip = resources.GetString(StringTable.gf(-1931719335));
            // 
            // txtAttribution
            // 
            this.tblCopyright.SetColumn(this.txtAttribution, 1);
            this.txtAttribution.Location = new System.Drawing.Point(83, 81);
            this.txtAttribution.Name = StringTable.gf(-1931719302);
            this.tblCopyright.SetRow(this.txtAttribution, 3);
            this.txtAttribution.Size = new System.Drawing.Size(358, 20);
            this.txtAttribution.TabIndex = 6;
            this.txtAttribution.ToolTip = StringTable.gf(-1931719319);
            // 
            // dtpExpiry
            // 
            this.tblCopyright.SetColumn(this.dtpExpiry, 1);
            this.dtpExpiry.EditValue = null;
            this.dtpExpiry.Location = new System.Drawing.Point(83, 55);
            this.dtpExpiry.Name = StringTable.gf(-1931719006);
            this.dtpExpiry.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dtpExpiry.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.tblCopyright.SetRow(this.dtpExpiry, 2);
            this.dtpExpiry.Size = new System.Drawing.Size(358, 20);
            this.dtpExpiry.TabIndex = 4;
            // 
            // lblAttribution
            // 
            this.lblAttribution.AutoSize = true;
            this.tblCopyright.SetColumn(this.lblAttribution, 0);
            this.lblAttribution.Location = new System.Drawing.Point(3, 84);
            this.lblAttribution.Name = StringTable.gf(-1931707367);
            this.tblCopyright.SetRow(this.lblAttribution, 3);
            this.lblAttribution.Size = new System.Drawing.Size(62, 13);
            this.lblAttribution.TabIndex = 5;
            this.lblAttribution.Text = StringTable.gf(-1931718955);
            // 
            // chkExpiry
            // 
            this.chkExpiry.AutoSize = true;
            this.tblCopyright.SetColumn(this.chkExpiry, 0);
            this.chkExpiry.Location = new System.Drawing.Point(3, 56);
            this.chkExpiry.Name = StringTable.gf(-1931718976);
            this.tblCopyright.SetRow(this.chkExpiry, 2);
            this.chkExpiry.Size = new System.Drawing.Size(56, 17);
            this.chkExpiry.TabIndex = 3;
            this.chkExpiry.Text = StringTable.gf(-1931718928);
            this.chkExpiry.UseVisualStyleBackColor = true;
            // 
            // lblLicence
            // 
            this.lblLicence.AutoSize = true;
            this.tblCopyright.SetColumn(this.lblLicence, 0);
            this.lblLicence.Location = new System.Drawing.Point(3, 32);
            this.lblLicence.Name = StringTable.gf(-1931714549);
            this.tblCopyright.SetRow(this.lblLicence, 1);
            this.lblLicence.Size = new System.Drawing.Size(74, 13);
            this.lblLicence.TabIndex = 1;
            this.lblLicence.Text = StringTable.gf(-1931718939);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSave.Location = new System.Drawing.Point(11, 383);
            this.btnSave.Margin = new System.Windows.Forms.Padding(2);
            this.btnSave.Name = StringTable.gf(-1931719151);
            this.btnSave.Size = new System.Drawing.Size(94, 23);
            this.btnSave.TabIndex = 19;
            this.btnSave.Text = StringTable.gf(-1931719157);
            this.toolTip.SetToolTip(this.btnSave, StringTable.gf(-1931719129));
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.saveMode_Click);
            // 
            // cmbSecondVariableUnits
            // 
            this.cmbSecondVariableUnits.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbSecondVariableUnits.FormattingEnabled = true;
            this.cmbSecondVariableUnits.Items.AddRange(new object[] {
            StringTable.gf(-1931719075),
            StringTable.gf(-1931719090),
            StringTable.gf(-1931719044),
            StringTable.gf(-1931719071)});
            this.cmbSecondVariableUnits.Location = new System.Drawing.Point(124, 88);
            this.cmbSecondVariableUnits.Margin = new System.Windows.Forms.Padding(2);
            this.cmbSecondVariableUnits.Name = StringTable.gf(-1931718764);
            this.cmbSecondVariableUnits.Size = new System.Drawing.Size(338, 21);
            this.cmbSecondVariableUnits.TabIndex = 7;
            // 
            // cmbFirstVariableUnits
            // 
            this.cmbFirstVariableUnits.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbFirstVariableUnits.FormattingEnabled = true;
            this.cmbFirstVariableUnits.Items.AddRange(new object[] {
            StringTable.gf(-1931718769),
            StringTable.gf(-1931718733),
            StringTable.gf(-1931718752),
            StringTable.gf(-1931718703),
            StringTable.gf(-1931718719),
            StringTable.gf(-1931718668),
            StringTable.gf(-1931718661),
            StringTable.gf(-1931718674)});
            this.cmbFirstVariableUnits.Location = new System.Drawing.Point(125, 36);
            this.cmbFirstVariableUnits.Margin = new System.Windows.Forms.Padding(2);
            this.cmbFirstVariableUnits.Name = StringTable.gf(-1931718891);
            this.cmbFirstVariableUnits.Size = new System.Drawing.Size(336, 21);
            this.cmbFirstVariableUnits.TabIndex = 3;
            // 
            // pwOffNetworkSpeed
            // 
            this.pwOffNetworkSpeed.DecimalPlaces = 2;
            this.pwOffNetworkSpeed.Location = new System.Drawing.Point(184, 167);
            this.pwOffNetworkSpeed.Margin = new System.Windows.Forms.Padding(2);
            this.pwOffNetworkSpeed.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.pwOffNetworkSpeed.Name = StringTable.gf(-1931718897);
            this.pwOffNetworkSpeed.Size = new System.Drawing.Size(65, 21);
            this.pwOffNetworkSpeed.TabIndex = 15;
            this.toolTip.SetToolTip(this.pwOffNetworkSpeed, StringTable.gf(-1931718876));
            // 
            // lblOffNetworkSpeed
            // 
            this.lblOffNetworkSpeed.AutoSize = true;
            this.lblOffNetworkSpeed.Location = new System.Drawing.Point(8, 169);
            this.lblOffNetworkSpeed.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblOffNetworkSpeed.Name = StringTable.gf(-1931706902);
            this.lblOffNetworkSpeed.Size = new System.Drawing.Size(165, 13);
            this.lblOffNetworkSpeed.TabIndex = 14;
            this.lblOffNetworkSpeed.Text = StringTable.gf(-1931718800);
            // 
            // btnShowTable
            // 
            this.btnShowTable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnShowTable.Location = new System.Drawing.Point(150, 354);
            this.btnShowTable.Margin = new System.Windows.Forms.Padding(2);
            this.btnShowTable.Name = StringTable.gf(-1931720550);
            this.btnShowTable.Size = new System.Drawing.Size(103, 23);
            this.btnShowTable.TabIndex = 18;
            this.btnShowTable.Text = StringTable.gf(-1931720521);
            this.toolTip.SetToolTip(this.btnShowTable, StringTable.gf(-1931720541));
            this.btnShowTable.UseVisualStyleBackColor = true;
            this.btnShowTable.Click += new System.EventHandler(this.showNetworkTable);
            // 
            // btnProjection
            // 
            this.btnProjection.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnProjection.Location = new System.Drawing.Point(422, 110);
            this.btnProjection.Name = StringTable.gf(-1931720686);
            this.btnProjection.Size = new System.Drawing.Size(39, 23);
            this.btnProjection.TabIndex = 10;
            this.btnProjection.Text = StringTable.gf(-1931707888);
            this.btnProjection.UseVisualStyleBackColor = true;
            this.btnProjection.Click += new System.EventHandler(this.loadProjectionFromGrid);
            // 
            // txtSecondVariableName
            // 
            this.txtSecondVariableName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSecondVariableName.Location = new System.Drawing.Point(125, 60);
            this.txtSecondVariableName.Name = StringTable.gf(-1931720690);
            this.txtSecondVariableName.Size = new System.Drawing.Size(336, 21);
            this.txtSecondVariableName.TabIndex = 5;
            // 
            // pwAdditionalWeightFactor
            // 
            this.pwAdditionalWeightFactor.DecimalPlaces = 8;
            this.pwAdditionalWeightFactor.Location = new System.Drawing.Point(233, 140);
            this.pwAdditionalWeightFactor.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
            this.pwAdditionalWeightFactor.Name = StringTable.gf(-1931720647);
            this.pwAdditionalWeightFactor.Size = new System.Drawing.Size(89, 21);
            this.pwAdditionalWeightFactor.TabIndex = 13;
            // 
            // lblFirstVariableName
            // 
            this.lblFirstVariableName.AutoSize = true;
            this.lblFirstVariableName.Location = new System.Drawing.Point(8, 11);
            this.lblFirstVariableName.Name = StringTable.gf(-1931713928);
            this.lblFirstVariableName.Size = new System.Drawing.Size(103, 13);
            this.lblFirstVariableName.TabIndex = 0;
            this.lblFirstVariableName.Text = StringTable.gf(-1931720621);
            // 
            // pwFirstVariableWeightFactor
            // 
            this.pwFirstVariableWeightFactor.DecimalPlaces = 8;
            this.pwFirstVariableWeightFactor.Location = new System.Drawing.Point(125, 140);
            this.pwFirstVariableWeightFactor.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
            this.pwFirstVariableWeightFactor.Name = StringTable.gf(-1931720586);
            this.pwFirstVariableWeightFactor.Size = new System.Drawing.Size(93, 21);
            this.pwFirstVariableWeightFactor.TabIndex = 12;
            this.toolTip.SetToolTip(this.pwFirstVariableWeightFactor, StringTable.gf(-1931720605));
            // 
            // lblFirstVariableUnits
            // 
            this.lblFirstVariableUnits.AutoSize = true;
            this.lblFirstVariableUnits.Location = new System.Drawing.Point(8, 37);
            this.lblFirstVariableUnits.Name = StringTable.gf(-1931717347);
            this.lblFirstVariableUnits.Size = new System.Drawing.Size(100, 13);
            this.lblFirstVariableUnits.TabIndex = 2;
            this.lblFirstVariableUnits.Text = StringTable.gf(-1931720231);
            // 
            // lblWeightFactor
            // 
            this.lblWeightFactor.AutoSize = true;
            this.lblWeightFactor.Location = new System.Drawing.Point(8, 142);
            this.lblWeightFactor.Name = StringTable.gf(-1931713959);
            this.lblWeightFactor.Size = new System.Drawing.Size(107, 13);
            this.lblWeightFactor.TabIndex = 11;
            this.lblWeightFactor.Text = StringTable.gf(-1931720195);
            // 
            // lblSecondVariableName
            // 
            this.lblSecondVariableName.AutoSize = true;
            this.lblSecondVariableName.Location = new System.Drawing.Point(8, 63);
            this.lblSecondVariableName.Name = StringTable.gf(-1931720432);
            this.lblSecondVariableName.Size = new System.Drawing.Size(117, 13);
            this.lblSecondVariableName.TabIndex = 4;
            this.lblSecondVariableName.Text = StringTable.gf(-1931720443);
            // 
            // lblSecondVariableUnits
            // 
            this.lblSecondVariableUnits.AutoSize = true;
            this.lblSecondVariableUnits.Location = new System.Drawing.Point(8, 89);
            this.lblSecondVariableUnits.Name = StringTable.gf(-1931720391);
            this.lblSecondVariableUnits.Size = new System.Drawing.Size(114, 13);
            this.lblSecondVariableUnits.TabIndex = 6;
            this.lblSecondVariableUnits.Text = StringTable.gf(-1931720406);
            // 
            // lblProjection
            // 
            this.lblProjection.AutoSize = true;
            this.lblProjection.Location = new System.Drawing.Point(8, 114);
            this.lblProjection.Name = StringTable.gf(-1931720369);
            this.lblProjection.Size = new System.Drawing.Size(84, 13);
            this.lblProjection.TabIndex = 8;
            this.lblProjection.Text = StringTable.gf(-1931720336);
            // 
            // txtFirstVariableName
            // 
            this.txtFirstVariableName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFirstVariableName.Location = new System.Drawing.Point(125, 8);
            this.txtFirstVariableName.Name = StringTable.gf(-1931720342);
            this.txtFirstVariableName.Size = new System.Drawing.Size(336, 21);
            this.txtFirstVariableName.TabIndex = 1;
            // 
            // txtBoundaryProjection
            // 
            this.txtBoundaryProjection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBoundaryProjection.Enabled = false;
            this.txtBoundaryProjection.Location = new System.Drawing.Point(125, 112);
            this.txtBoundaryProjection.Name = StringTable.gf(-1931720060);
            this.txtBoundaryProjection.Size = new System.Drawing.Size(291, 21);
            this.txtBoundaryProjection.TabIndex = 9;
            // 
            // tabMain
            // 
            this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabMain.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Left;
            this.tabMain.HeaderOrientation = DevExpress.XtraTab.TabOrientation.Horizontal;
            this.tabMain.Location = new System.Drawing.Point(0, 0);
            this.tabMain.Margin = new System.Windows.Forms.Padding(2);
            this.tabMain.Name = StringTable.gf(-1931720001);
            this.tabMain.SelectedTabPage = this.tabSettings;
            this.tabMain.Size = new System.Drawing.Size(558, 421);
            this.tabMain.TabIndex = 0;
            this.tabMain.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabLoader,
            this.tabSettings});
            // 
            // tabLoader
            // 
            this.tabLoader.Controls.Add(this.pnlMain);
            this.tabLoader.Controls.Add(this.cmbLoader);
            this.tabLoader.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.gf(-1931720018))));
            this.tabLoader.Margin = new System.Windows.Forms.Padding(2);
            this.tabLoader.Name = StringTable.gf(-1931719948);
            this.tabLoader.Size = new System.Drawing.Size(467, 419);
            this.tabLoader.Text = StringTable.gf(-1931719953);
            // 
            // tabSettings
            // 
            this.tabSettings.Controls.Add(this.pnlSettings);
            this.tabSettings.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.gf(-1931720176))));
            this.tabSettings.Margin = new System.Windows.Forms.Padding(2);
            this.tabSettings.Name = StringTable.gf(-1931720134);
            this.tabSettings.Size = new System.Drawing.Size(467, 419);
            this.tabSettings.Text = StringTable.gf(-1931720151);
            // 
            // ucBuildNetwork
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabMain);
            this.Name = StringTable.gf(-1931720104);
            this.Size = new System.Drawing.Size(558, 421);
            this.pnlSettings.ResumeLayout(false);
            this.pnlSettings.PerformLayout();
            this.grpCopyright.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tblCopyright)).EndInit();
            this.tblCopyright.ResumeLayout(false);
            this.tblCopyright.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkProtect.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLicence.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAttribution.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpExpiry.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpExpiry.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pwOffNetworkSpeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pwAdditionalWeightFactor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pwFirstVariableWeightFactor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabMain)).EndInit();
            this.tabMain.ResumeLayout(false);
            this.tabLoader.ResumeLayout(false);
            this.tabSettings.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Settings-tab editors that loadRouterSettings fills from the router and
        /// SaveRouterSettings writes back.
        /// </summary>
        private System.Windows.Forms.TextBox txtSecondVariableName;
        private System.Windows.Forms.TextBox txtBoundaryProjection;
        private System.Windows.Forms.TextBox txtFirstVariableName;
        private System.Windows.Forms.Label lblProjection;
        private System.Windows.Forms.Label lblSecondVariableUnits;
        private System.Windows.Forms.Label lblSecondVariableName;
        private System.Windows.Forms.Label lblFirstVariableUnits;
        private System.Windows.Forms.Label lblFirstVariableName;
        private System.Windows.Forms.Label lblWeightFactor;
        private System.Windows.Forms.NumericUpDown pwAdditionalWeightFactor;
        private System.Windows.Forms.NumericUpDown pwFirstVariableWeightFactor;
        private System.Windows.Forms.Button btnProjection;
        /// <summary>
        /// The index of cmbLoader decides which builder control pnlMain shows.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbLoader;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Panel pnlSettings;
        private System.Windows.Forms.Button btnShowTable;
        private DevExpress.XtraTab.XtraTabControl tabMain;
        private DevExpress.XtraTab.XtraTabPage tabLoader;
        private DevExpress.XtraTab.XtraTabPage tabSettings;
        /// <summary>
        /// The off-network speed is shown with two decimal places. Both weight factors are shown
        /// with eight.
        /// </summary>
        private System.Windows.Forms.NumericUpDown pwOffNetworkSpeed;
        private System.Windows.Forms.Label lblOffNetworkSpeed;
        private System.Windows.Forms.ComboBox cmbSecondVariableUnits;
        private System.Windows.Forms.ComboBox cmbFirstVariableUnits;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.ToolTip toolTip;
        /// <summary>
        /// Disabling grpCopyright for a protected router also disables every editor inside
        /// tblCopyright.
        /// </summary>
        private System.Windows.Forms.GroupBox grpCopyright;
        private DevExpress.Utils.Layout.TablePanel tblCopyright;
        private DevExpress.XtraEditors.CheckEdit chkProtect;
        private DevExpress.XtraEditors.TextEdit txtLicence;
        private DevExpress.XtraEditors.TextEdit txtAttribution;
        private DevExpress.XtraEditors.DateEdit dtpExpiry;
        private System.Windows.Forms.Label lblAttribution;
        /// <summary>
        /// chkExpiry decides whether the date in dtpExpiry is treated as an expiry at all.
        /// </summary>
        private System.Windows.Forms.CheckBox chkExpiry;
        private System.Windows.Forms.Label lblLicence;
        private System.Windows.Forms.Button btnConnectivity;
        /// <summary>
        /// Both buttons are anchored to the bottom left, so they stay at the foot of the settings
        /// tab when it is resized.
        /// </summary>
        private System.Windows.Forms.Button btnReset;

        #endregion
    }
}
