/*
 * Turns ribbon, menu and toolbar clicks into calls on the embedded ucMain control. Most features
 * go through the same wrapper: IsLicensed asks the host's IsLicensedHandler, StartUsageTracking is
 * called with a feature label, the ucMain handler runs, and StopUsageTracking is called with the
 * same label. The host program sets these delegates and AboutHandler after construction, and any
 * that is null is skipped, except that a null licence handler makes every licence-gated feature
 * return at once. Startup runs in stages: the constructor wires graphics and ribbon state, Load
 * restores layouts and starts a one-second timer, and the first tick checks the data access layer
 * before loading lookups and picking the current peg group. Closing saves layouts and ribbon state
 * to Settings.
 */
using System;
using System.Windows.Forms;
using static BrireLix.Survey.MineModellerDAL.MineModellerData;
using BrireLix.Spatial.VU;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using BrireLix.Survey.MineModeller.Properties;

namespace BrireLix.Survey.MineModeller
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Default application name. It also sets the window title, the message box captions and,
        /// in LaunchHelp, which help page opens. It changes only through the AppName setter.
        /// </summary>
        private string m_AppName = "XYZ Mine Modeller";
        /// <summary>
        /// One-shot timer: MainForm_Load starts it and the first tick stops it, so the deferred
        /// startup in m_Timer_Tick runs once, about a second after Load.
        /// </summary>
        private System.Windows.Forms.Timer m_Timer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Created in the constructor before InitializeComponent, with this form as Parent and a
        /// registry path under the application's key.
        /// </summary>
        private PersistWindowState persist;

        // Delegates that can be set by the container program
        public Action AboutHandler;
        /// <summary>
        /// Licence check supplied by the host. IsLicensed treats a null handler the same as a
        /// refusal, so until the host sets it every licence-gated feature returns without doing
        /// anything.
        /// </summary>
        public Func<bool> IsLicensedHandler;
        /// <summary>
        /// Called with a feature label just before a feature runs. StopUsageTracking gets the
        /// identical label right after the ucMain call returns. Both are optional and are skipped
        /// when null.
        /// </summary>
        public Action<string> StartUsageTracking;
        public Action<string> StopUsageTracking;

        /// <summary>
        /// The graphics object is stored on ucMain only after InitializeComponent, because ucMain
        /// is created there; assigning it earlier would dereference a null field.
        /// </summary>
        public frmMain(BrireLix.Survey.MineModellerGAL.IGraphics graphics)
        {
            persist = new PersistWindowState();
            persist.Parent = this;
            persist.RegistryPath = @"Software\XYZ Mine Modeller";

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Sets the title straight away, so the window shows a name and version even if the
            // host never assigns AppName.
            SetFormTitles();

            ucMain.Graphics = graphics;
            // Restores the collapsed state of the ribbon that SaveSettings stored in the previous
            // session.
            ribbonControl.Minimized = Settings.Default.RibbonMinimised;
        }

        /// <summary>
        /// Get and Set the App's Name.
        /// </summary>
        public string AppName
        {
            get
            {
                return m_AppName;
            }
            set
            {
                m_AppName = value;
                // Keeps ucMain's copy of the name in step. The designer sets ucMain.AppName to
                // null, so ucMain has no name until this setter runs.
                ucMain.AppName = m_AppName;
                SetFormTitles();
            }
        }

        private void SetFormTitles()
        {
            this.Text = m_AppName + " Version " + this.GetType().Assembly.GetName().Version.ToString();
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            //
            // Initialise those controls who's setup routine accesses controls on frmMain that
            // haven't been fully initialised when we get to their Load events
            //
            m_Timer.Interval = 1000;
            m_Timer.Start();
            // Attaching the handler after Start still works, because the first tick can't arrive
            // until Load returns and the message loop runs again.
            m_Timer.Tick += new EventHandler(m_Timer_Tick);

            // Layouts are restored here, before the deferred data load, so the saved arrangement
            // is already in place when the lookups arrive.
            ucMain.RestoreLayouts();
        }

        private void m_Timer_Tick(object sender, EventArgs e)
        {
            // Stopped first so the tick is handled only once, even when the checks below return
            // early or show a blocking message box.
            m_Timer.Stop();

            // When the data access layer can't be found, the user is warned and both lookups and
            // peg group are skipped. Nothing retries. ShowSettings reloads them later, but only if
            // the DAL or connection string is changed there.
            if (ucMain.DalConfigured() == false)
            {
                MessageBox.Show("Can't find the Data Access Layer referenced in \"Edit | Settings\". " +
                                AppName + " will probably Crash before too long\n\n" +
                                "Go to \"Edit | Settings\", and correct the position of the Data Access Layer",
                                "Sorry ...", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Order matters: LoadLookupTables fills ucMain's data, and SetCurrentGroup then reads
            // ucMain.Data.PegGroup to choose a default group.
            LoadLookupTables();
            SetCurrentGroup();
        }

        public void CloseForm()
        {
            // Clears ucMain's data only; the window itself stays open.
            ucMain.ClearData();
        }

        public bool DataDirty()
        {
            // Defers wholly to ucMain; the form keeps no dirty flag of its own.
            return ucMain.DataDirty();
        }

        public void SaveLayouts()
        {
            // Saves ucMain's layouts first, then the ribbon state. MainForm_FormClosing calls this
            // too, so the host calling it earlier only means an extra save.
            ucMain.SaveLayouts();
            SaveSettings();
        }

        private void btnFreeStation_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowFreeStation();
        }

        private void menuItemAbout_Click(object sender, System.EventArgs e)
        {
            ShowAboutDialog();
        }

        private void ShowAboutDialog()
        {
            // With no host handler set, the About menu item and ribbon button do nothing.
            if (this.AboutHandler != null)
            {
                AboutHandler();
            }
        }

        private void menuItemJoin_Click(object sender, EventArgs e)
        {
            ShowJoin();
        }

        private void menuItemCutAndFill_Click(object sender, EventArgs e)
        {
            ShowCutAndFill();
        }

        private void menuItemQuit_Click(object sender, System.EventArgs e)
        {
            AppQuit();
        }

        private void AppQuit()
        {
            // Two questions are asked in turn. Any answer other than Yes to the first, or Cancel
            // to the second, ends the method with nothing changed. Yes to the save question stores
            // ucMain's data first and No leaves it unsaved; then CloseForm clears ucMain's data
            // and the window closes.
            if (MessageAsk("Are you sure you want to exit " + m_AppName + "?",
                           MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
            {
                return;
            }
            DialogResult save = MessageAsk("Do you want to save?", MessageBoxButtons.YesNoCancel);
            if (save == DialogResult.Cancel)
            {
                return;
            }
            if (save == DialogResult.Yes)
            {
                ucMain.GetDAL().Update(ucMain.Data);
            }
            CloseForm();
            Close();
        }

        private void menuItemTraverse_Click(object sender, EventArgs e)
        {
            ShowTraverse();
        }

        private void menuItemSingleButtonSetup_Click(object sender, System.EventArgs e)
        {
            ShowSingleButtonSetup();
        }

        /// <summary>
        /// Every licence-gated Show method follows this shape. The licence check comes first, so a
        /// refused licence records no usage. Then come Start, the ucMain call, and Stop with the
        /// same label. Keep the two labels equal when editing either one.
        /// </summary>
        private void ShowSingleButtonSetup()
        {
            if (IsLicensed() == false)
            {
                return;
            }
            if (StartUsageTracking != null)
            {
                StartUsageTracking("Single Button Setup");
            }
            ucMain.HandleSingleButtonSetup();
            if (StopUsageTracking != null)
            {
                StopUsageTracking("Single Button Setup");
            }
        }

        private void ShowPolar()
        {
            if (IsLicensed() == false)
            {
                return;
            }
            if (StartUsageTracking != null)
            {
                StartUsageTracking("Polar");
            }
            ucMain.HandlePolar();
            if (StopUsageTracking != null)
            {
                StopUsageTracking("Polar");
            }
        }

        private void ShowLineSetup()
        {
            if (IsLicensed() == false)
            {
                return;
            }
            if (StartUsageTracking != null)
            {
                StartUsageTracking("Lines");
            }
            ucMain.HandleLineSetup();
            if (StopUsageTracking != null)
            {
                StopUsageTracking("Lines");
            }
        }

        private void ShowCutAndFill()
        {
            if (IsLicensed() == false)
            {
                return;
            }
            if (StartUsageTracking != null)
            {
                StartUsageTracking("Cut And Fill");
            }
            ucMain.HandleCutAndFill();
            if (StopUsageTracking != null)
            {
                StopUsageTracking("Cut And Fill");
            }
        }

        private void ConstructGrid()
        {
            IsLicensed();
        }

        private void menuItemConstructGrid_Click(object sender, EventArgs e)
        {
            ConstructGrid();
        }

        private void toolBarConstructGrid_Click(object sender, EventArgs e)
        {
            ConstructGrid();
        }

        private void menuItemHelpHelp_Click(object sender, System.EventArgs e)
        {
            LaunchHelp();
        }

        /// <summary>
        /// Help isn't gated by IsLicensed, so it opens even without a licence, but usage is still
        /// reported.
        /// </summary>
        private void LaunchHelp()
        {
            if (StartUsageTracking != null)
            {
                StartUsageTracking("Help");
            }
            // Exact, case-sensitive match against the default name: any other AppName the host
            // sets opens the second help page.
            if (m_AppName == "XYZ Mine Modeller")
            {
                // Process.Start with a web address hands it to the Windows shell, which opens it
                // in the default browser.
                System.Diagnostics.Process.Start("http://help.example/wiki");
            }
            else
            {
                System.Diagnostics.Process.Start("http://help.example/wiki/index.php/XYZ_Survey_Modeller");
            }
            if (StopUsageTracking != null)
            {
                StopUsageTracking("Help");
            }
        }

        private void menuItemPolar_Click(object sender, EventArgs e)
        {
            ShowPolar();
        }

        private void toolBarTraverse_Click(object sender, EventArgs e)
        {
            ShowTraverse();
        }

        private void ShowTraverse()
        {
            if (IsLicensed() == false)
            {
                return;
            }
            if (StartUsageTracking != null)
            {
                StartUsageTracking("Traverse");
            }
            ucMain.HandleTraverse();
            if (StopUsageTracking != null)
            {
                StopUsageTracking("Traverse");
            }
        }

        private void ShowOffsets()
        {
            if (IsLicensed() == false)
            {
                return;
            }
            if (StartUsageTracking != null)
            {
                StartUsageTracking("Offsets");
            }
            ucMain.HandleOffsets();
            if (StopUsageTracking != null)
            {
                StopUsageTracking("Offsets");
            }
        }

        private void ShowTapeOffsetting()
        {
            if (IsLicensed() == false)
            {
                return;
            }
            if (StartUsageTracking != null)
            {
                StartUsageTracking("Tape Offsets");
            }
            ucMain.HandleTapeOffsetting();
            if (StopUsageTracking != null)
            {
                StopUsageTracking("Tape Offsets");
            }
        }

        private void menuItemOffsets_Click(object sender, EventArgs e)
        {
            ShowOffsets();
        }

        private void toolBarOffset_Click(object sender, System.EventArgs e)
        {
            ShowOffsets();
        }

        private void menuItemSettings_Click(object sender, System.EventArgs e)
        {
            ShowSettings();
        }

        private void menuItemSetupDouble_Click(object sender, EventArgs e)
        {
            ShowSetupDouble();
        }

        private void menuItemDoubleButton_Click(object sender, EventArgs e)
        {
            ShowDoubleButton();
        }

        private void menuItemLocked_Click(object sender, EventArgs e)
        {
            ShowLockedMessage();
        }

        private void toolBarSingleButton_Click(object sender, EventArgs e)
        {
            // The toolbar, ribbon single and double buttons all share WorkInSingleButtonMode; true
            // selects single-button line making.
            WorkInSingleButtonMode(true);
        }

        private void toolBarDoubleButton_Click(object sender, EventArgs e)
        {
            WorkInSingleButtonMode(false);
        }

        private void menuItemNewPegGroups_Click(object sender, EventArgs e)
        {
            NewPegs();
        }

        private void toolBarMakePillars_Click(object sender, EventArgs e)
        {
            MakePillarsFromGrid();
        }

        private void menuItemCreateSurfaceFromStrings_Click(object sender, EventArgs e)
        {
            ShowSurfaceFromStrings();
        }

        private void menuItemCreateSurface_Click(object sender, EventArgs e)
        {
            ShowCreateSurface();
        }

        private void menuItemContours_Click(object sender, EventArgs e)
        {
            ShowContours();
        }

        private void menuItemMeasurements_Click(object sender, EventArgs e)
        {
            ShowMeasurements();
        }

        private void menuItemControllerUpload_Click(object sender, EventArgs e)
        {
            ShowControllerUpload();
        }

        private void menuItemControllerDownload_Click(object sender, EventArgs e)
        {
            ShowControllerDownload();
        }

        private void menuItemInstrumentUpload_Click(object sender, EventArgs e)
        {
            ShowInstrumentUpload();
        }

        private void menuItemInstrumentDownload_Click(object sender, EventArgs e)
        {
            ShowInstrumentDownload();
        }

        private void menuItemEditScalePlots_Click(object sender, EventArgs e)
        {
            ShowEditScalePlots();
        }

        #region HandlesError

        /// <summary>
        /// A null exception shows the bare message. Otherwise the whole inner-exception chain is
        /// added after ": ". Both branches caption the box with the application name.
        /// </summary>
        private void InformUser(string sMsg, Exception e)
        {
            if (e == null)
            {
                MessageBox.Show(this, sMsg, m_AppName);
            }
            else
            {
                MessageBox.Show(this, sMsg + ": " + GetFullExceptionMessage(e), AppName);
            }
        }

        private DialogResult MessageAsk(string sMsg, MessageBoxButtons theButtons)
        {
            // Owned by this form, so the box is modal to the main window and is captioned with the
            // application name.
            return MessageBox.Show(this, sMsg, m_AppName, theButtons);
        }

        #endregion

        private void ShowSettings()
        {
            if (IsLicensed() == false)
            {
                return;
            }
            if (StartUsageTracking != null)
            {
                StartUsageTracking("Settings");
            }
            var frm = new frmSettings();
            // EditContainer gives the settings dialog the ucMain instance to work with.
            frm.EditContainer = ucMain;
            // The old values are read before the dialog opens, so a change made while it is open
            // can be detected afterwards.
            var sOldConnect = Settings.Default.ConnectionString;
            var sOldDAL = Settings.Default.DAL;

            if (frm.ShowDialog() == DialogResult.OK)
            {
                // The comparisons ignore case, so a change that only alters letter case triggers
                // no reload. If either value really differs, lookups and peg group reload in the
                // same order as at startup, and the cache is then cleared.
                if (string.Compare(sOldConnect, Settings.Default.ConnectionString, true) != 0 || string.Compare(sOldDAL, Settings.Default.DAL, true) != 0)
                {
                    LoadLookupTables();
                    SetCurrentGroup();
                    Cacheing.Cache.Clear();
                }
            }
            frm.Dispose();
            if (StopUsageTracking != null)
            {
                StopUsageTracking("Settings");
            }
        }

        private void ShowFreeStation()
        {
            if (IsLicensed() == false)
            {
                return;
            }
            if (StartUsageTracking != null)
            {
                StartUsageTracking("Free Station");
            }
            ucMain.HandleFreeStation();
            if (StopUsageTracking != null)
            {
                StopUsageTracking("Free Station");
            }
        }

        private void ShowCreateSurface()
        {
            if (IsLicensed() == false)
            {
                return;
            }
            if (StartUsageTracking != null)
            {
                StartUsageTracking("Create Surface");
            }
            ucMain.HandleCreateSurface();
            if (StopUsageTracking != null)
            {
                StopUsageTracking("Create Surface");
            }
        }

        private void ShowSurfaceFromStrings()
        {
            if (IsLicensed() == false)
            {
                return;
            }
            if (StartUsageTracking != null)
            {
                StartUsageTracking("Surface From Strings");
            }
            ucMain.HandleCreateSurfaceFromStrings();
            if (StopUsageTracking != null)
            {
                StopUsageTracking("Surface From Strings");
            }
        }

        private void ShowControllerUpload()
        {
            if (IsLicensed() == false)
            {
                return;
            }
            if (StartUsageTracking != null)
            {
                StartUsageTracking("Controller Upload");
            }
            ucMain.HandleControllerUpload();
            if (StopUsageTracking != null)
            {
                StopUsageTracking("Controller Upload");
            }
        }

        private void ShowControllerDownload()
        {
            if (IsLicensed() == false)
            {
                return;
            }
            if (StartUsageTracking != null)
            {
                StartUsageTracking("Controller Download");
            }
            ucMain.HandleControllerDownload();
            if (StopUsageTracking != null)
            {
                StopUsageTracking("Controller Download");
            }
        }

        private void ShowInstrumentUpload()
        {
            if (IsLicensed() == false)
            {
                return;
            }
            if (StartUsageTracking != null)
            {
                StartUsageTracking("Total Station Upload");
            }
            ucMain.HandleInstrumentUpload();
            if (StopUsageTracking != null)
            {
                StopUsageTracking("Total Station Upload");
            }
        }

        private void ShowInstrumentDownload()
        {
            if (IsLicensed() == false)
            {
                return;
            }
            if (StartUsageTracking != null)
            {
                StartUsageTracking("Total Station Download");
            }
            ucMain.HandleInstrumentDownload();
            if (StopUsageTracking != null)
            {
                StopUsageTracking("Total Station Download");
            }
        }

        private void ShowJoin()
        {
            if (IsLicensed() == false)
            {
                return;
            }
            if (StartUsageTracking != null)
            {
                StartUsageTracking("Join");
            }
            ucMain.HandleJoin();
            if (StopUsageTracking != null)
            {
                StopUsageTracking("Join");
            }
        }

        private void LoadLookupTables()
        {
            try
            {
                // The wait cursor covers both loads. The finally block restores the default cursor
                // even when a load throws.
                Cursor.Current = Cursors.WaitCursor;
                // Metadata loads before templates; an exception in the first skips the second.
                ucMain.LoadMetaData();
                ucMain.LoadTemplates();
            }
            catch (Exception ex)
            {
                // Errors are shown, not rethrown, so startup still goes on to SetCurrentGroup with
                // whatever data did load.
                InformUser("Unable to read lookups from " + m_AppName + " database", ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Walks the InnerException chain from the outermost exception inwards, joining the
        /// messages with " - ". Example: "Read failed" wrapping "Timeout expired" gives "Read
        /// failed - Timeout expired". A null argument gives an empty string.
        /// </summary>
        private static string GetFullExceptionMessage(Exception ex)
        {
            var sb = new System.Text.StringBuilder();
            while (ex != null)
            {
                if (sb.Length > 0)
                {
                    sb.Append(" - ");
                }
                sb.Append(ex.Message);
                ex = ex.InnerException;
            }
            return sb.ToString();
        }

        private void SetCurrentGroup()
        {
            try
            {
                // A peg group remembered in Settings takes priority over anything in the database.
                var strGroup = Settings.Default.LastPegGroup;
                // The database fallback applies only when no group is remembered and the table
                // holds exactly one row. Example: an empty setting and one group "North" selects
                // "North". With zero or two groups the empty value is passed on. A null setting
                // fails this comparison and is passed through as null.
                if (strGroup == string.Empty && ucMain.Data.PegGroup.Rows.Count == 1)
                {
                    strGroup = ((PegGroupRow)ucMain.Data.PegGroup.Rows[0]).PegGroupCode;
                }
                ucMain.CurrentGroup = strGroup;
            }
            catch (Exception ex)
            {
                // Any failure here leaves CurrentGroup unchanged and is shown to the user with the
                // full exception chain.
                InformUser("Error reading data from " + m_AppName + " database", ex);
            }
        }

        private void NewPegs()
        {
            if (IsLicensed() == false)
            {
                return;
            }
            if (StartUsageTracking != null)
            {
                StartUsageTracking("New/Edit Pegs");
            }
            ucMain.HandleNewEditPegs();
            if (StopUsageTracking != null)
            {
                StopUsageTracking("New/Edit Pegs");
            }
        }

        private void WorkInSingleButtonMode(bool SingleMode)
        {
            if (IsLicensed() == false)
            {
                return;
            }
            if (StartUsageTracking != null)
            {
                // The boolean picks the label: true reports "Single button mode", false "Double
                // button mode", and the Stop call below uses the same choice.
                StartUsageTracking(SingleMode ? "Single button mode" : "Double button mode");
            }
            // The Lock check item is read at click time, so toggling it affects only lines started
            // afterwards.
            ucMain.HandleMakeLine(SingleMode, chkLock.Checked);
            if (StopUsageTracking != null)
            {
                StopUsageTracking(SingleMode ? "Single button mode" : "Double button mode");
            }
        }

        private void MakePillarsFromGrid()
        {
            if (IsLicensed() == false)
            {
                return;
            }
            if (StartUsageTracking != null)
            {
                StartUsageTracking("Make Pillar from grid");
            }
            ucMain.HandleMakePillarsFromGrid();
            if (StopUsageTracking != null)
            {
                StopUsageTracking("Make Pillar from grid");
            }
        }

        private void AnnotateItems()
        {
            if (IsLicensed() == false)
            {
                return;
            }
            if (StartUsageTracking != null)
            {
                StartUsageTracking("Annotate Items");
            }
            ucMain.HandleAnnotateItems();
            if (StopUsageTracking != null)
            {
                StopUsageTracking("Annotate Items");
            }
        }

        private void ShowSetupDouble()
        {
            if (IsLicensed() == false)
            {
                return;
            }
            if (StartUsageTracking != null)
            {
                StartUsageTracking("Show Setup Double");
            }
            ucMain.HandleDoubleSetup();
            if (StopUsageTracking != null)
            {
                StopUsageTracking("Show Setup Double");
            }
        }

        private void ShowDoubleButton()
        {
            if (IsLicensed() == false)
            {
                return;
            }
            if (StartUsageTracking != null)
            {
                StartUsageTracking("Double button");
            }
            ucMain.HandleDoubleButton();
            if (StopUsageTracking != null)
            {
                StopUsageTracking("Double button");
            }
        }

        private void toolBarOfflineMining_Click(object sender, EventArgs e)
        {
            ShowOfflineMining();
        }

        private void ShowOfflineMining()
        {
            if (IsLicensed() == false)
            {
                return;
            }
            if (StartUsageTracking != null)
            {
                StartUsageTracking("Offline Mining");
            }
            ucMain.HandleOfflineMining();
            if (StopUsageTracking != null)
            {
                StopUsageTracking("Offline Mining");
            }
        }

        private void toolBarLinePolar_Click(object sender, EventArgs e)
        {
            ShowPolar();
        }

        private void ShowContours()
        {
            if (IsLicensed() == false)
            {
                return;
            }
            if (StartUsageTracking != null)
            {
                StartUsageTracking("Make Contours");
            }
            ucMain.HandleContours();
            if (StopUsageTracking != null)
            {
                StopUsageTracking("Make Contours");
            }
        }

        private void ShowProfiles()
        {
            if (IsLicensed() == false)
            {
                return;
            }
            if (StartUsageTracking != null)
            {
                StartUsageTracking("Make Sectional View");
            }
            ucMain.HandleProfiles();
            if (StopUsageTracking != null)
            {
                StopUsageTracking("Make Sectional View");
            }
        }

        private void ShowMeasurements()
        {
            if (IsLicensed() == false)
            {
                return;
            }
            if (StartUsageTracking != null)
            {
                StartUsageTracking("Measurements");
            }
            ucMain.HandleMeasure();
            if (StopUsageTracking != null)
            {
                StopUsageTracking("Measurements");
            }
        }

        private void ShowLockedMessage()
        {
            // The licence is checked first, so an unlicensed user sees "Not Licensed" rather than
            // the locked message.
            if (IsLicensed() == false)
            {
                return;
            }
            InformUser("This option is locked", null);
        }

        /// <summary>
        /// The import and export menu items report usage but, unlike most features, don't call
        /// IsLicensed.
        /// </summary>
        private void menuItemImportPointsCSV_Click(object sender, EventArgs e)
        {
            if (StartUsageTracking != null)
            {
                StartUsageTracking("Import Points CSV");
            }
            ucMain.HandleImportPointsCSV();
            if (StopUsageTracking != null)
            {
                StopUsageTracking("Import Points CSV");
            }
        }

        private void menuItemImportPointsXYZ_Click(object sender, EventArgs e)
        {
            if (StartUsageTracking != null)
            {
                StartUsageTracking("Import Points XYZ");
            }
            ucMain.HandleImportXYZ();
            if (StopUsageTracking != null)
            {
                StopUsageTracking("Import Points XYZ");
            }
        }

        private void menuItemImportPoints_Click(object sender, EventArgs e)
        {
            if (StartUsageTracking != null)
            {
                StartUsageTracking("Import Points From Instrument");
            }
            ucMain.HandleImportPointsFromInstrument();
            if (StopUsageTracking != null)
            {
                StopUsageTracking("Import Points From Instrument");
            }
        }

        private void menuItemNewExport_Click(object sender, EventArgs e)
        {
            if (StartUsageTracking != null)
            {
                StartUsageTracking("New Export");
            }
            // The export routines are public methods on ucMain despite their btn prefix.
            ucMain.btnCreateSurfaceExport();
            if (StopUsageTracking != null)
            {
                StopUsageTracking("New Export");
            }
        }

        private void menuItemOldExpot_Click(object sender, EventArgs e)
        {
            if (StartUsageTracking != null)
            {
                StartUsageTracking("Old Export");
            }
            ucMain.btnCreateSurfaceOldExport();
            if (StopUsageTracking != null)
            {
                StopUsageTracking("Old Export");
            }
        }

        private void menuItemGridExport_Click(object sender, EventArgs e)
        {
            if (StartUsageTracking != null)
            {
                StartUsageTracking("Grid Export");
            }
            ucMain.btnCreateSurfaceGridExport();
            if (StopUsageTracking != null)
            {
                StopUsageTracking("Grid Export");
            }
        }

        private void menuItemInstrumnent_Click(object sender, EventArgs e)
        {
        }

        private void menuItemGridPlot_Click(object sender, EventArgs e)
        {
            ShowPlotGridParameters();
        }

        private void ShowPlotGridParameters()
        {
            if (IsLicensed() == false)
            {
                return;
            }
            if (StartUsageTracking != null)
            {
                StartUsageTracking("Grid Plot Parameters");
            }
            // The dialog is built with ucMain's graphics and then attached to ucMain through
            // SetContainer.
            var frm = new frmPlotGridParameters(ucMain.Graphics);
            frm.SetContainer(ucMain);
            // Show is non-modal and returns at once, so the Stop call below fires just after the
            // window opens, not when it closes. Passing this makes the main form its owner.
            frm.Show(this);
            if (StopUsageTracking != null)
            {
                StopUsageTracking("Grid Plot Parameters");
            }
        }

        private void ShowEditScalePlots()
        {
            if (IsLicensed() == false)
            {
                return;
            }
            if (StartUsageTracking != null)
            {
                StartUsageTracking("Edit Scale Plots");
            }
            ucMain.HandleEditScalePlots();
            if (StopUsageTracking != null)
            {
                StopUsageTracking("Edit Scale Plots");
            }
        }

        private void btnProfiles_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowProfiles();
        }

        private void toolBarPrint_Click(object sender, EventArgs e)
        {
            PrintDocument();
        }

        private void menuItemPrint_Click(object sender, System.EventArgs e)
        {
            PrintDocument();
        }

        /// <summary>
        /// Shared by the toolbar, File menu and ribbon Print items, so all three go through the
        /// same licence check and usage label.
        /// </summary>
        private void PrintDocument()
        {
            if (IsLicensed() == false)
            {
                return;
            }
            if (StartUsageTracking != null)
            {
                StartUsageTracking("Print");
            }
            ucMain.Print();
            if (StopUsageTracking != null)
            {
                StopUsageTracking("Print");
            }
        }

        private void btnOptions_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowSettings();
        }

        private void btnPrint_ItemClick(object sender, ItemClickEventArgs e)
        {
            PrintDocument();
        }

        private void btnExit_ItemClick(object sender, ItemClickEventArgs e)
        {
            AppQuit();
        }

        private void btnNewEditPegs_ItemClick(object sender, ItemClickEventArgs e)
        {
            NewPegs();
        }

        private void btnSetupDouble_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowSetupDouble();
        }

        private void btnDoubleButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowDoubleButton();
        }

        private void btnLocked_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowLockedMessage();
        }

        private void btnSingleButtonSetup_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowSingleButtonSetup();
        }

        private void btnLinePolar_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowPolar();
        }

        private void btnLines_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowLineSetup();
        }

        /// <summary>
        /// The ribbon import and export buttons call ucMain directly, with neither a licence check
        /// nor usage tracking, unlike the matching menu items.
        /// </summary>
        private void btnImportPointsCSV_ItemClick(object sender, ItemClickEventArgs e)
        {
            ucMain.HandleImportPointsCSV();
        }

        private void btnImportPointsXYZ_ItemClick(object sender, ItemClickEventArgs e)
        {
            ucMain.HandleImportXYZ();
        }

        private void btnImportPoints_ItemClick(object sender, ItemClickEventArgs e)
        {
            ucMain.HandleImportPointsFromInstrument();
        }

        private void btnNewExport_ItemClick(object sender, ItemClickEventArgs e)
        {
            ucMain.btnCreateSurfaceExport();
        }

        private void btnOldExport_ItemClick(object sender, ItemClickEventArgs e)
        {
            ucMain.btnCreateSurfaceOldExport();
        }

        private void btnGridExport_ItemClick(object sender, ItemClickEventArgs e)
        {
            ucMain.btnCreateSurfaceGridExport();
        }

        private void btnImportLines_ItemClick(object sender, ItemClickEventArgs e)
        {
            ucMain.HandleImportLines();
        }

        private void btnTraverse_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowTraverse();
        }

        private void btnTapeOffset_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowTapeOffsetting();
        }

        private void btnOffset_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowOffsets();
        }

        private void btnJoin_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowJoin();
        }

        private void btnMeasure_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowMeasurements();
        }

        private void btnEditScalePlots_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowEditScalePlots();
        }

        private void btnCreateSurface_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowCreateSurface();
        }

        private void btnSurfaceFromStrings_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowSurfaceFromStrings();
        }

        private void btnContours_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowContours();
        }

        private void btnCutAndFill_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowCutAndFill();
        }

        private void btnControllerUpload_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowControllerUpload();
        }

        private void btnControllerDownload_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowControllerDownload();
        }

        private void btnInstrumentUpload_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowInstrumentUpload();
        }

        private void btnInstrumentDownload_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowInstrumentDownload();
        }

        private void btnGridPlot_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowPlotGridParameters();
        }

        private void btnOfflineMining_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowOfflineMining();
        }

        private void btnConstructGrid_ItemClick(object sender, ItemClickEventArgs e)
        {
            ConstructGrid();
        }

        private void btnSingleMode_ItemClick(object sender, ItemClickEventArgs e)
        {
            WorkInSingleButtonMode(true);
        }

        private void btnDoubleMode_ItemClick(object sender, ItemClickEventArgs e)
        {
            WorkInSingleButtonMode(false);
        }

        private void btnMakePillarsFromGrid_ItemClick(object sender, ItemClickEventArgs e)
        {
            MakePillarsFromGrid();
        }

        private void btnAnnotateItems_ItemClick(object sender, ItemClickEventArgs e)
        {
            AnnotateItems();
        }

        private void btnHelp_ItemClick(object sender, ItemClickEventArgs e)
        {
            LaunchHelp();
        }

        private void btnAbout_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowAboutDialog();
        }

        /// <summary>
        /// Returns true only when a host handler exists and approves. A handler that refuses gets a
        /// "Not Licensed" box. A missing handler returns false without any message.
        /// </summary>
        public bool IsLicensed()
        {
            if (IsLicensedHandler != null)
            {
                if (IsLicensedHandler())
                {
                    return true;
                }

                MessageBox.Show("Not Licensed");

            }
            return false;
        }

        public void SaveSettings()
        {
            // Pairs with the constructor, which reads this value back at the next start. Save
            // writes every Settings.Default value, including ones changed elsewhere such as the
            // connection string.
            Settings.Default.RibbonMinimised = ribbonControl.Minimized;
            Settings.Default.Save();
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Layouts and ribbon state are saved before the active editor is closed.
            SaveLayouts();
            // The pattern match closes the current editor only when it is an IEditorDocument; an
            // editor of any other type, or none, is left alone.
            if (ucMain.CurrentEditor is IEditorDocument form)
            {
                form.Close();
            }
        }
    }
}
