/*
 * Hosts a set of routing task panels behind a ribbon and shows one of them in the main panel,
 * chosen by the current mode. One shared Router is handed to every panel through the Router and
 * Scene setters, loaded from or saved to a network file, and licensed through its parameters
 * before a file is opened. On Load the control minimizes the ribbon, checks the licence, reopens
 * the last network under a wait form and starts a half-second timer. Loads run off the UI thread.
 * Meanwhile that timer polls status text, progress and cancel state, taken from the active panel
 * or from the router's progress callback, and disables the ribbon and main panel while cancelling
 * is possible. Opened files go to a most-recently-used list in the settings, and the ribbon's
 * recent-files submenu is rebuilt from that list.
 */
using System;
using System.Runtime;
using System.IO;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.RoutingDB;
using DevExpress.XtraEditors;
using BrireLix.Spatial.Controls.About;
using System.Data;
using System.Drawing;
using BrireLix.Spatial;
using System.Collections.Generic;
using DevExpress.XtraBars;
using System.ComponentModel;
using DevExpress.XtraSplashScreen;
using RoutingDBControls.Properties;
using System.Threading.Tasks;
using System.Diagnostics;

namespace RoutingDBControls {
    public partial class ucRoutingPresentation : UserControl {
        /// <summary>
        /// Application name, used as the message box caption, as the default header text and as the
        /// router's application parameter.
        /// </summary>
        public const string AppName = "RouteXL";
        public static Action<object[,], string> CreateSheet;

        public delegate void RouterSettingsDisplayedDelegate();
        /// <summary>
        /// Raised after the panels have redisplayed router settings, both after a network loads and
        /// when leaving the build-network mode.
        /// </summary>
        public event RouterSettingsDisplayedDelegate RouterSettingsDisplayed;

        Router router = new Router();
        /// <summary>
        /// The setter stores the router and hands it to every panel in Table, so all modes share
        /// one instance. Reassigning the same value is a way to push it to the panels again.
        /// </summary>
        public Router Router {
            get { return router; }
            set {
                router = value;
                foreach (Mode theMode in Table.Keys) {
                    Table[theMode].Router = router;
                }
            }
        }

        SpatialVUScene scene = null;
        /// <summary>
        /// Like Router, the setter passes the scene to every panel in Table.
        /// </summary>
        public SpatialVUScene Scene {
            get { return scene; }
            set {
                scene = value;
                foreach (Mode theMode in Table.Keys) {
                    Table[theMode].Scene = scene;
                }
            }
        }

        /// <summary>
        /// Cached screen DPI. Zero means not yet measured, so only the first call creates a
        /// Graphics to read it.
        /// </summary>
        static float dpi;
        /// <summary>
        /// Sets the image size of every ToolStrip-derived control under the given control, walking
        /// its children recursively. At 120 DPI the test dpi &gt; 96 gives 32x32 images. At 96 DPI
        /// they stay 16x16.
        /// </summary>
        public static void UpdateImageScaling(System.Windows.Forms.Control control) {
            if (dpi == 0) { using (Graphics g = control.CreateGraphics()) { dpi = g.DpiX; } }
            Size size = new Size(16, 16);
            if (dpi > 96) { size = new Size(32, 32); }
            if (control is ToolStrip ts) { ts.ImageScalingSize = size; }
            else if (control is ContextMenuStrip ms) { ms.ImageScalingSize = size; }

            foreach (System.Windows.Forms.Control subControl in control.Controls) { UpdateImageScaling(subControl); }
        }

        /// <summary>
        /// Table has one panel per value except None, so with None selected the main panel stays
        /// empty.
        /// </summary>
        public enum Mode {
            Route, DriveTimeAnalysis, MatrixRouting, Optimize, QVRW, BulkRouting, SetToSet, TransPortationScheduling, BuildNetwork, CalcRoutesPerArea, None
        }
        /// <summary>
        /// True while a long operation can be cancelled. The timer uses it to show the Cancel
        /// button and to disable the rest of the UI.
        /// </summary>
        bool cancelVisible = false;

        /// <summary>
        /// Panel of the current mode, or null when the mode has no entry in Table. The timer reads
        /// its status when it is set.
        /// </summary>
        IRoutingControl routingController;

        /// <summary>
        /// One panel is created for each mode when the control is constructed, and each is reused
        /// whenever its mode is selected again. Field initializers run before the constructor body,
        /// so the Router setter can already iterate this table.
        /// </summary>
        Dictionary<Mode, IRoutingControl> Table = new Dictionary<Mode, IRoutingControl>(){
            { Mode.Route, new ucRouting(){Dock=DockStyle.Fill}},
            { Mode.DriveTimeAnalysis, new ucDriveTimeAnalysis(){Dock=DockStyle.Fill}},
            { Mode.MatrixRouting, new ucMatrixRouting(){Dock=DockStyle.Fill}},
            { Mode.Optimize, new ucRoundRobin(){Dock=DockStyle.Fill}},
            { Mode.QVRW, new QvrwClusterControl(){Dock=DockStyle.Fill}},
            { Mode.BulkRouting, new ucBulkRouting(){Dock=DockStyle.Fill}},
            { Mode.SetToSet, new ucSetToSetRouting(){Dock=DockStyle.Fill}},
            { Mode.CalcRoutesPerArea, new ucCalcRoutesPerArea(){Dock=DockStyle.Fill}},
            { Mode.TransPortationScheduling, new ucTransportationScheduling(){Dock=DockStyle.Fill}},
            { Mode.BuildNetwork, new ucBuildNetwork(){Dock=DockStyle.Fill}}
        };

        /// <summary>
        /// Last status text and progress, written by OnSetStatusText and displayed by the timer.
        /// </summary>
        string progressStatus = string.Empty;
        Mode currentMode = Mode.None;

        public ucRoutingPresentation() {
            InitializeComponent();

            // The setter runs here, so every panel receives this new router before its progress
            // event and licence callbacks are wired.
            Router = new Router();
            Router.MapIds = true;
            // Router progress feeds progressStatus and currentProgress. The timer shows them,
            // unless a mode panel is active and supplies its own values.
            Router.OnProgress += OnSetStatusText;

            UpdateImageScaling(this);

            Router.TheParameters.Application = AppName;
            // Licence settings are kept as a string in the settings singleton. The router loads
            // and saves them through these delegates.
            Router.TheParameters.LoadParameters = () => Settings.GetInstance().LicenseSettings;
            Router.TheParameters.SaveParameters = (p) => Settings.GetInstance().LicenseSettings = p;
            // The router can ask for a password through a Login dialog. The prompt succeeds only
            // when the dialog returns OK.
            Router.TheParameters.PromptPassword = (p) => { Login lo = new Login(p); return lo.ShowDialog() == DialogResult.OK; };
        }

        /// <summary>
        /// Typed views of the Table entries. They return null if an entry is not of the expected
        /// type.
        /// </summary>
        public ucTransportationScheduling TransportSchedulingControl { get { return Table[Mode.TransPortationScheduling] as ucTransportationScheduling; } }
        public QvrwClusterControl QVRWControl { get { return Table[Mode.QVRW] as QvrwClusterControl; } }
        public ucCalcRoutesPerArea RoutesPerAreaControl { get { return Table[Mode.CalcRoutesPerArea] as ucCalcRoutesPerArea; } }
        public ucRouting RoutingControl { get { return Table[Mode.Route] as ucRouting; } }
        public ucDriveTimeAnalysis DTAControl { get { return Table[Mode.DriveTimeAnalysis] as ucDriveTimeAnalysis; } }
        ucMatrixRouting MatrixRoutingControl { get { return Table[Mode.MatrixRouting] as ucMatrixRouting; } }
        public ucRoundRobin OptimizeControl { get { return Table[Mode.Optimize] as ucRoundRobin; } }
        ucBulkRouting BulkRoutingControl { get { return Table[Mode.BulkRouting] as ucBulkRouting; } }
        public ucBuildNetwork BuildNetworkControl { get { return Table[Mode.BuildNetwork] as ucBuildNetwork; } }

        /// <summary>
        /// Enables enterprise-only features when the router's edition string contains "enterprise",
        /// compared in lower case.
        /// </summary>
        internal static bool IsQvrwEnabled() {
            return Router.TheParameters.Edition.ToLower().Contains("enterprise");
        }

        /// <summary>
        /// Handles the control's Load event and runs the startup sequence.
        /// </summary>
        private async void bStartup_Click(object sender, EventArgs e) {
            BuildMRUList();
            // Reassigning the router pushes it to each panel again, after any host code that ran
            // between construction and Load.
            Router = Router;
            this.ribbonControl.Minimized = true;
            Task license = Router.TheParameters.CheckLicense();
            await license;
            // If the awaited check still leaves the router unlicensed, the About dialog is shown
            // so a licence can be entered.
            if (!Router.TheParameters.IsLicensed()) { this.Invoke((Action)ShowAbout); }
            QVRWControl.Enabled = IsQvrwEnabled();
            try {
                StartWaitForm();
                cancelVisible = true;
                // An empty or whitespace last-network path makes OpenDatabase return at once. The
                // finally block closes the wait form and clears the cancel flag even if the open
                // throws.
                await OpenDatabase(Settings.GetInstance().LastNetwork);
            } finally {
                EndWaitForm();
                cancelVisible = false;
            }
            // The timer is already enabled in the Designer code. This call only makes sure it runs
            // after startup.
            timerStatus.Start();
        }

        /// <summary>
        /// Rebuilds the recent-files submenu from the settings list, in list order, so the most
        /// recent file comes first.
        /// </summary>
        private void BuildMRUList() {
            barSubsMRU.ItemLinks.Clear();
            foreach (string s in Settings.GetInstance().MRUFiles) {
                BarButtonItem item = new BarButtonItem() { Caption = s, Tag = s };
                // Each item captures its own path. After opening it, the handler rebuilds the
                // list, because UpdateAfterOpen has moved that path to the front.
                item.ItemClick += async (p, x) => {
                    this.StartWaitForm();
                    cancelVisible = true;
                    await OpenDatabase(s);
                    BuildMRUList();
                    this.EndWaitForm();
                    cancelVisible = false;
                };
                barSubsMRU.ItemLinks.Add(item);
            }
        }

        /// <summary>
        /// Writes the loaded network to a user-chosen file and records that file as the last
        /// network. Returns false only when saving throws. Cancelling the dialog returns true.
        /// </summary>
        private bool SaveNetworkAsFile() {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Title = "Save Map As";
            saveFileDialog1.Filter = "Routing Database files and BrireLix network files (*.gr; *.RoutingDB*)|*.gr;*.RoutingDB*";

            if (saveFileDialog1.ShowDialog() == DialogResult.OK) {
                try {
                    string fullname = saveFileDialog1.FileName;
                    StartWaitForm();
                    bySplashControl.SetWaitFormDescription("Saving " + Path.GetFileName(fullname));
                    using (FileStream os = File.Create(fullname)) {
                        // A name ending in .RoutingDB, in any letter case, is written in the
                        // router's compressed form. Every other name is written with a
                        // BinaryWriter through router.Save.
                        if (fullname.EndsWith(".RoutingDB", StringComparison.InvariantCultureIgnoreCase)) {
                            router.SaveCompressed(os);
                        } else {
                            BinaryWriter writer = new BinaryWriter(os);
                            router.Save(writer);
                            writer.Flush();
                            writer.Close();
                        }
                        os.Close();
                    }
                    // Saving makes this file the one that is reopened at the next startup.
                    Settings.GetInstance().LastNetwork = fullname;
                    Settings.GetInstance().Save();
                } catch (Exception e) {
                    MessageBox.Show("ERROR saving Road Network, message \"" + e.Message);
                    return false;
                } finally { EndWaitForm(); }
            }
            return true;
        }

        /// <summary>
        /// Ribbon "open" action. After a licence check it opens a file chosen by the user,
        /// refreshes the status and panel settings, then rebuilds the recent-files submenu.
        /// </summary>
        private async Task OpenNetwork() {
            if (await EnsureLicensed()) {
                if (await OpenDatabase()) { onProgress(); }
                BuildMRUList();
            }
        }

        /// <summary>
        /// Shows the open dialog and loads the chosen file under a wait form, with the Cancel
        /// button enabled for the duration of the load.
        /// </summary>
        private async Task<bool> OpenDatabase() {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Title = "Open Map";
            openFileDialog1.Filter = "Routing Database files and BrireLix network files (*.gr; *.RoutingDB*)|*.gr;*.RoutingDB*";
            if (openFileDialog1.ShowDialog() == DialogResult.OK) {
                string fileName = openFileDialog1.FileName;
                try {
                    StartWaitForm();
                    cancelVisible = true;
                    await OpenDatabase(fileName);
                    UpdateAfterOpen(fileName);
                    return true;
                } catch {
                    return false;
                } finally {
                    EndWaitForm();
                    cancelVisible = false;
                }
            }
            // A cancelled dialog also returns true.
            return true;
        }

        /// <summary>
        /// Checks the licence only when the router is not already licensed. Returns false only when
        /// the check throws, after showing an error and the About dialog. A check that completes
        /// but leaves the router unlicensed still returns true.
        /// </summary>
        private async Task<bool> EnsureLicensed() {
            try {
                if (!Router.TheParameters.IsLicensed()) {
                    await Router.TheParameters.CheckLicense();
                }
            } catch {
                ShowError(StringTable.gf(-1931654587) + Environment.NewLine + StringTable.gf(-1931654548));
                ShowAbout();
                return false;
            }
            return true;
        }

        void OnSetCancelVisibility(bool canCancel) {
            cancelVisible = canCancel;
        }

        /// <summary>
        /// Router progress callback. It only stores the values, and the timer tick copies them to
        /// the status strip.
        /// </summary>
        void OnSetStatusText(string text, int progress) {
            progressStatus = text;
            currentProgress = progress;
        }

        int currentProgress = 0;

        // Update the UI while we build the network or we route.
        void ControlTimerTick(object sender, EventArgs e) {
            // Nothing is updated while the host form is missing or hidden.
            if (this.ParentForm != null && this.ParentForm.Visible) {

                // An active panel's cancel flag, status and progress replace the values set by the
                // router callback.
                if (routingController != null) {
                    cancelVisible = routingController.GetCancelVisibility();
                    progressStatus = routingController.GetStatusText();
                    currentProgress = routingController.GetProgress();
                }

                bCancel.Visible = cancelVisible;

                // Put the UI into wait mode by dosabling certain areas.
                mainPanel.Enabled = !cancelVisible;
                // With both areas disabled, the Cancel button on the status strip is the only
                // control left to click during a long task.
                ribbonControl.Enabled = !cancelVisible;

                Cursor = cancelVisible ? Cursors.WaitCursor : Cursor = Cursors.Default;
                slPrompt.Text = progressStatus;
                // Progress is clamped to the bar's range, so 150 shows as 100 and -5 as 0.
                progressBar.Value = Math.Min(Math.Max(currentProgress, 0), 100);
                // The bar is hidden at 0 and at 100, that is, when no operation is running or one
                // has just finished.
                progressBar.Visible = currentProgress != 0 && currentProgress != 100;
                // Pumps pending window messages so the updated status paints during long work on
                // the UI thread.
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Shows the About and licence dialog as a modal window.
        /// </summary>
        public void ShowAbout() {
            string dllFile = new Uri(GetType().Assembly.Location).LocalPath.ToLower();
            // frmAbout takes 016's Parameters, the router holds 022's: the dialog edits a copy of the router's licence settings,
            // which go back to the router before it checks again; the status shown is the router's.
            var parameters = new BrireLix.Spatial.Parameters { Application = Router.TheParameters.Application, LicenseType = (BrireLix.Spatial.Parameters.LicenseTypeEnum)Router.TheParameters.LicenseType, LicenseKey = Router.TheParameters.LicenseKey, Username = Router.TheParameters.Username, SavePassword = Router.TheParameters.SavePassword, ServerUrl = Router.TheParameters.ServerUrl };
            // The dialog's status line shows the licence reason when one is set, and otherwise the
            // router's about string.
            var about = new frmAbout(parameters, dllFile) { StatusText = string.IsNullOrWhiteSpace(Router.TheParameters.Reason) ? Router.TheParameters.AboutString : Router.TheParameters.Reason };
            about.Acknowledgements = "© 2009-" + DateTime.Now.Year + Environment.NewLine
            + "Licensed Databases use openstreetmap.org data under the Open DB license" + Environment.NewLine
            + "Geocoding © OpenCage licensed under the Apache License Version 0.2." + Environment.NewLine
            + "Address sample data courtesy of openaddresses.io and licensed under Open DB Licence";

            // When the dialog asks for a refresh, the edited licence values go back to the router,
            // are saved to settings as a string, and the licence is checked again.
            about.RefreshLicense += async () => {
                Router.TheParameters.LicenseType = (Parameters.LicenseTypeEnum)parameters.LicenseType; Router.TheParameters.LicenseKey = parameters.LicenseKey; Router.TheParameters.Username = parameters.Username; Router.TheParameters.SavePassword = parameters.SavePassword; Router.TheParameters.ServerUrl = parameters.ServerUrl;
                Settings.GetInstance().LicenseSettings = Router.TheParameters.ToString();
                Settings.GetInstance().Save();
                await Router.TheParameters.CheckLicense();
            };
            about.ShowDialog();
        }

        /// <summary>
        /// Asks each listed panel to cancel its work, then cancels routing on the shared router.
        /// </summary>
        private void bCancel_Click(object sender, EventArgs e) {
            BuildNetworkControl.Cancel();
            RoutingControl.Cancel();
            DTAControl.Cancel();
            MatrixRoutingControl.Cancel();
            BulkRoutingControl.Cancel();
            OptimizeControl.Cancel();
            RoutesPerAreaControl.Cancel();
            QVRWControl.Cancel();
            Router.CancelRouting();
        }

        public delegate void ModeChangedDelegate(Mode currentMode);
        public event ModeChangedDelegate ModeChanged;
        /// <summary>
        /// Switching mode swaps the panel inside mainPanel. Assigning the current mode again does
        /// nothing.
        /// </summary>
        public Mode CurrentMode {
            get { return currentMode; }
            set {
                if (currentMode != value) {
                    // Leaving build-network mode saves that panel's router settings and SQL, then
                    // refreshes the settings shown by the other panels and raises
                    // RouterSettingsDisplayed before the switch.
                    if (currentMode == Mode.BuildNetwork) { BuildNetworkControl.SaveRouterSettings(); BuildNetworkControl.SaveSql(); DisplayRouterSettings(); RouterSettingsDisplayed?.Invoke(); }
                    currentMode = value;

                    // The old panel is removed and the reference is cleared first, so a mode
                    // without a panel leaves no controller for the timer to poll.
                    mainPanel.Controls.Clear();
                    routingController = null;
                    // The header text takes the panel's heading. For None it keeps its previous
                    // text.
                    if (Table.TryGetValue(currentMode, out routingController)) {
                        label1.Text = routingController.Heading;
                        mainPanel.Controls.Add(routingController as Control);
                    }
                    if (ModeChanged != null) { ModeChanged(currentMode); }
                }
            }
        }

        /// <summary>
        /// Runs after a network loads. For 1234567 nodes the "#,##0" format gives "Network:
        /// 1,234,567 nodes". Progress 0 hides the bar.
        /// </summary>
        void onProgress() {
            OnSetStatusText("Network: " + Router.Nodes.Count.ToString("#,##0") + " nodes", 0);
            DisplayRouterSettings();

            if (RouterSettingsDisplayed != null) { RouterSettingsDisplayed(); }
        }

        /// <summary>
        /// Asks each routing panel to redisplay the settings of the shared router.
        /// </summary>
        void DisplayRouterSettings() {
            RoutingControl.DisplayRouterSettings();
            DTAControl.DisplayRouterSettings();
            MatrixRoutingControl.DisplayRouterSettings();
            BulkRoutingControl.DisplayRouterSettings();
            OptimizeControl.DisplayRouterSettings();
            QVRWControl.DisplayRouterSettings();
            RoutesPerAreaControl.DisplayRouterSettings();
        }

        /// <summary>
        /// Records the path as the last network and moves it to the front of the recent-files list,
        /// then saves the settings and rebuilds the submenu.
        /// </summary>
        void UpdateAfterOpen(string p) {
            Settings.GetInstance().LastNetwork = p;

            // Make latest Opened file the first on our Most Recently Used file (MRU) list.
            Settings.GetInstance().MRUFiles.Remove(p);
            // With NumMRUFiles = 4 and the list a,b,c,d,e, opening f removes e, and the insert
            // below gives f,a,b,c,d. Reopening b from a,b,c,d removes it first, giving b,a,c,d
            // with no duplicate.
            if (Settings.GetInstance().MRUFiles.Count > Settings.GetInstance().NumMRUFiles) { Settings.GetInstance().MRUFiles.RemoveAt(Settings.GetInstance().MRUFiles.Count - 1); }
            Settings.GetInstance().MRUFiles.Insert(0, p);

            Settings.GetInstance().Save();

            BuildMRUList();
        }

        /// <summary>
        /// Only show a wait form if one is not already showing so that we don't stack wait forms.
        /// </summary>
        void StartWaitForm() {
            if (!bySplashControl.IsSplashFormVisible) {
                bySplashControl.ShowWaitForm();
            }
        }

        /// <summary>
        /// Only dismiss a wait form if one is showing.
        /// <see cref="StartWaitForm"/>
        /// </summary>
        void EndWaitForm() {
            if (bySplashControl.IsSplashFormVisible) {
                bySplashControl.CloseWaitForm();
            }
        }

        /// <summary>
        /// Loads a network file into the shared router. Load errors are reported in a message box
        /// and not rethrown, so callers continue as if the load had completed.
        /// </summary>
        private async Task OpenDatabase(string fileName) {
            string fn = string.Empty;
            // An empty or whitespace name, or a failed licence check, returns without touching the
            // router.
            if (string.IsNullOrWhiteSpace(fileName)) { return; }
            if (!await EnsureLicensed()) { return; }
            try {
                fn= Path.GetFileName(fileName);
                bySplashControl.SetWaitFormDescription("Opening " + fn);
                using (FileStream fs = File.OpenRead(fileName)) {
                    if (fileName.EndsWith(".RoutingDB", StringComparison.InvariantCultureIgnoreCase)) {
                        // The load runs on a thread-pool thread so the UI stays responsive and the
                        // status timer keeps ticking. The stream stays open until the awaited load
                        // finishes, because the using block encloses the await.
                        await Task.Run(() => router.LoadCompressed(fs));
                    } else {
                        BinaryReader reader = new BinaryReader(fs);
                        await Task.Run(() => router.Load(reader));
                    }
                    fs.Close();
                }
                // The status strip and recent-files list are updated only after a successful load.
                onProgress();

                // Update our info with the open was successfull
                bStatus.Text = fn;
                bStatus.ToolTipText = fileName;
                UpdateAfterOpen(fileName);
            } catch (Exception e) {
                ShowError(StringTable.gf(-1931654159) + e.Message);
            }
        }

        /// <summary>
        /// Shows a modal warning with no owner window and the application name as caption.
        /// </summary>
        public static void ShowError(string msg) {
            System.Windows.Forms.MessageBox.Show(null, msg, AppName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// Switches to Route mode so the routing panel is displayed, then hands the table and
        /// options to it.
        /// </summary>
        public void BulkRoute(bool useFirstWeight, bool useSecondWeight, bool calcFrom, DataTable dt, bool drawRoutes = false, bool selectedGeometries = false) {
            CurrentMode = Mode.Route;
            RoutingControl.BulkRoute(useFirstWeight, useSecondWeight, calcFrom, dt, drawRoutes, selectedGeometries);
        }

        private void bAbout_ItemClick(object sender, ItemClickEventArgs e) {
            ShowAbout();
        }

        private async void bOpenNetwork_ItemClick(object sender, ItemClickEventArgs e) {
            await OpenNetwork();
        }

        private void bSaveNetworkDB_ItemClick(object sender, ItemClickEventArgs e) {
            // In build-network mode, the build panel's settings are applied to the router before
            // the network is written.
            if (currentMode == Mode.BuildNetwork) { BuildNetworkControl.SaveRouterSettings(); }
            SaveNetworkAsFile();
        }

        private void bBuildNetwork_ItemClick_1(object sender, ItemClickEventArgs e) {
            CurrentMode = Mode.BuildNetwork;
        }

        private void bRoute_ItemClick(object sender, ItemClickEventArgs e) {
            CurrentMode = Mode.Route;
        }

        private void bDTA_ItemClick(object sender, ItemClickEventArgs e) {
            CurrentMode = Mode.DriveTimeAnalysis;
        }

        private void bMatrix_ItemClick(object sender, ItemClickEventArgs e) {
            CurrentMode = Mode.MatrixRouting;
        }

        private void bBulk_ItemClick(object sender, ItemClickEventArgs e) {
            CurrentMode = Mode.BulkRouting;
        }

        private void bSetToSet_ItemClick(object sender, ItemClickEventArgs e) {
            CurrentMode = Mode.SetToSet;
        }

        private void bRouteArea_ItemClick(object sender, ItemClickEventArgs e) {
            CurrentMode = Mode.CalcRoutesPerArea;
        }

        private void bOptimize_ItemClick(object sender, ItemClickEventArgs e) {
            CurrentMode = Mode.Optimize;
        }

        private void bTruckScheduling_ItemClick(object sender, ItemClickEventArgs e) {
            // Enterprise check for transport scheduling. The edition is searched for "enterprise",
            // ignoring case, and without it the mode stays unchanged.
            if (Router.TheParameters.Edition.IndexOf("enterprise", StringComparison.CurrentCultureIgnoreCase) < 0) {
                System.Windows.Forms.MessageBox.Show("Transport Scheduling requires the Enterprise edition");
                return;
            }
            CurrentMode = Mode.TransPortationScheduling;
        }

        /// <summary>
        /// The edition is re-checked on each click. The QVRW panel is enabled and shown only for
        /// the enterprise edition.
        /// </summary>
        private void bQVRW_ItemClick(object sender, ItemClickEventArgs e) {
            if (IsQvrwEnabled()) {
                QVRWControl.Enabled = true;
                CurrentMode = Mode.QVRW;
            } else {
                QVRWControl.Enabled = false;
                System.Windows.Forms.MessageBox.Show("QVRW Requires the Enterprise version of BrireLix Routing DB Studio");
            }
        }

        /// <summary>
        /// Opens the help page through the shell's default handler.
        /// </summary>
        private void SupportPage_ItemClick(object sender, ItemClickEventArgs e) {
            System.Diagnostics.Process.Start(@"https://help.example/wiki/How-to-Use-the-RouteXL-user-interface");
        }
    }
}
