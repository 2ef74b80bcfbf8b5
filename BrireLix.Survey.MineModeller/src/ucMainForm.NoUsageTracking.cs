/*
 * Hosts ucMain1 under a DevExpress ribbon and routes every ribbon, hidden menu and hidden
 * tool-strip item through a small private method, which usually asks IsLicensed and then calls one
 * ucMain1 handler. The host supplies the licence check and the About action through two delegate
 * fields. Start-up runs in stages: the constructor sets the title, graphics and ribbon state, Load
 * restores layouts and starts a one-second timer, and the first tick loads metadata, templates and
 * then the current peg group. The settings dialog reruns that same data-then-group load when the
 * connection or DAL changes, and SaveLayouts writes layouts and then settings when the host shuts
 * down.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using BrireLix.Survey.MineModeller.Properties;
using System.Diagnostics;
using DevExpress.Utils;
using DevExpress.Utils.Svg;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;

namespace BrireLix.Survey.MineModeller
{
    /// <summary>
    /// Host control for the main window. Every action below reaches ucMain1 through one private
    /// method, so the ribbon, the hidden menu strip and the hidden tool strip all behave the same.
    /// Most of these methods check the licence first.
    /// </summary>
    public class ucMainForm : UserControl
    {
		/// <summary>
		/// Set by the host. When it is null, the About items do nothing.
		/// </summary>
		public Action AboutHandler;
        /// <summary>
        /// Set by the host. When it is null, IsLicensed shows the no-licence message and every
        /// licensed action is refused.
        /// </summary>
        public Func<bool> IsLicensedHandler;

		private IContainer components;
		private MenuStrip menuStrip1;
		private ToolStripMenuItem fileToolStripMenuItem;
		private ToolStripMenuItem helpToolStripMenuItem;
		private ToolStripMenuItem documentationToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator4;
		private ToolStripMenuItem aboutToolStripMenuItem;
		private ToolStripMenuItem closeToolStripMenuItem;
		private ToolStripMenuItem calculationsToolStripMenuItem;
		private ToolStripMenuItem traverseToolStripMenuItem;
		private ToolStripMenuItem reservedCalculationToolStripMenuItem;
		private ToolStripMenuItem settingsToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem toolsToolStripMenuItem;
		private ToolStripMenuItem reservedToolToolStripMenuItem;
		private ToolStrip toolStrip1;
		private ToolStripButton btnTraverse;
		/// <summary>
		/// The editor that receives every action; it is created in InitializeComponent and placed
		/// inside panel1.
		/// </summary>
		private ucMain ucMain1;
		private ToolStripButton btnReservedCalculation;
		private ToolStripButton btnReservedTool;
		private ToolStripButton btnJoin;
		private ToolStripMenuItem joinToolStripMenuItem;
		private ToolStripMenuItem offsetsToolStripMenuItem;
		private ToolStripButton btnOffsets;
		private ToolStripMenuItem setupToolStripMenuItem;
		private ToolStripMenuItem setupMethodsToolStripMenuItem;
		private ToolStripMenuItem doubleSetupToolStripMenuItem;
		private ToolStripMenuItem doubleButtonToolStripMenuItem;
		private ToolStripMenuItem reservedSetupToolStripMenuItem;
		private ToolStripMenuItem setupImportToolStripMenuItem;
		private ToolStripMenuItem setupImportCsvToolStripMenuItem;
		private ToolStripMenuItem setupImportOtherToolStripMenuItem;
		private ToolStripButton btnLineFromStart;
		private ToolStripMenuItem surfacesToolStripMenuItem;
		private ToolStripMenuItem editPegsToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripButton btnPillars;
		private ToolStripButton btnOfflineMining;
		private ToolStripMenuItem polarSetupToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator3;
		private ToolStripMenuItem createSurfaceToolStripMenuItem;
		private ToolStripMenuItem contoursToolStripMenuItem;
		private ToolStripMenuItem cutAndFillToolStripMenuItem;
		private ToolStripButton btnCreateSurface;
		private ToolStripButton btnContours;
		private ToolStripButton btnCutAndFill;
		private ToolStripMenuItem singleButtonSetupToolStripMenuItem;
		private ToolStripMenuItem importToolStripMenuItem;
		private ToolStripMenuItem importPointsCsvToolStripMenuItem;
		private ToolStripMenuItem importFromInstrumentToolStripMenuItem;
		private ToolStripMenuItem importOtherToolStripMenuItem;
		private ToolStripMenuItem importDatamineToolStripMenuItem;
		private ToolStripMenuItem importSurpacToolStripMenuItem;
		private ToolStripMenuItem plotToolStripMenuItem;
		private ToolStripMenuItem plotControlGridToolStripMenuItem;
		private ToolStripButton btnMeasure;
		private ToolStripMenuItem measureToolStripMenuItem;
		private ToolStripMenuItem importModelMakerToolStripMenuItem;
		private ToolStripMenuItem surfaceFromStringsToolStripMenuItem;
		private ToolStripButton btnSurfaceFromStrings;
		private ToolStripButton btnLine;
		private ToolStripMenuItem importXyzToolStripMenuItem;
		private ToolStripMenuItem gyroToolStripMenuItem;
		private ToolStripMenuItem gyroCalibrateToolStripMenuItem;
		private ToolStripMenuItem calibrateSchulerMeansToolStripMenuItem;
		private ToolStripMenuItem calibrateTransitMethodToolStripMenuItem;
		private ToolStripMenuItem gyroCalculateToolStripMenuItem;
		private ToolStripMenuItem calculateSchulerMeansToolStripMenuItem;
		private ToolStripMenuItem calculateTransitMethodToolStripMenuItem;
		private ToolStripMenuItem areaReportToolStripMenuItem;
		private ToolStripButton btnAreaReport;
		private ToolStripButton btnPrint;
		private ToolStripMenuItem printToolStripMenuItem;
		/// <summary>
		/// Its Minimized state is read from Settings in the constructor and written back in
		/// SaveSettings.
		/// </summary>
		private RibbonControl ribbonControl1;
		private RibbonPage ribbonPage1;
		private RibbonPageGroup ribbonPageGroup1;
		private BarButtonItem barButtonItem4;
		private BarButtonItem barButtonItem5;
		private BarButtonItem barButtonItem6;
		private BarButtonItem barButtonItem7;
		private BarButtonItem barButtonItem8;
		private BarButtonItem barButtonItem9;
		private BarButtonItem barButtonItem11;
		private RibbonPage ribbonPage3;
		private RibbonPage ribbonPage4;
		private RibbonPage ribbonPage5;
		private RibbonPage ribbonPage6;
		private RibbonPage ribbonPage7;
		private BarButtonItem barButtonItem12;
		private BarButtonItem barButtonItem13;
		private BarButtonItem barButtonItem14;
		private BarButtonItem barButtonItem15;
		private BarButtonItem barButtonItem16;
		private BarButtonItem barButtonItem17;
		private BarButtonItem barButtonItem18;
		private RibbonPageGroup ribbonPageGroup4;
		private Panel panel1;
		private BarButtonItem barButtonItem19;
		private BarButtonItem barButtonItem20;
		private BarButtonItem barButtonItem21;
		private BarButtonItem barButtonItem22;
		private BarButtonItem barButtonItem23;
		private BarButtonItem barButtonItem24;
		private BarButtonItem barButtonItem25;
		private RibbonPageGroup ribbonPageGroup3;
		private ApplicationMenu applicationMenu1;
		private BarButtonItem barButtonItem26;
		private BarButtonItem barButtonItem27;
		private BarButtonItem barButtonItem28;
		private BarButtonItem barButtonItem29;
		private BarButtonItem barButtonItem30;
		private BarButtonItem barButtonItem31;
		private BarButtonItem barButtonItem32;
		private BarButtonItem barButtonItem33;
		private BarButtonItem barButtonItem34;
		private BarButtonItem barButtonItem35;
		private BarButtonItem barButtonItem36;
		private RibbonPageGroup ribbonPageGroup2;
		private RibbonPageGroup ribbonPageGroup5;
		private RibbonPageGroup ribbonPageGroup6;
		private RibbonPageGroup ribbonPageGroup7;
		private BarButtonItem barButtonItem37;
		private RibbonPageGroup ribbonPageGroup8;
		private RibbonPageGroup ribbonPageGroup9;
		private BarButtonItem barButtonItem38;
		private BarButtonItem barButtonItem39;
		private BarButtonItem barButtonItem40;
		private BarButtonItem barButtonItem41;
		private BarButtonItem barButtonItem42;
		private BarButtonItem barButtonItem43;
		private BarButtonItem barButtonItem44;
		private BarButtonItem barButtonItem45;
		private BarButtonItem barButtonItem46;
		private BarButtonItem barButtonItem47;
		private BarButtonItem barButtonItem48;
		/// <summary>
		/// A check item with no click handler of its own; makeLine reads its Checked state each
		/// time a line is made.
		/// </summary>
		private BarCheckItem barButtonItem49;

		/// <summary>
		/// Starts from the resource name; the constructor then pushes it through the AppName setter
		/// to ucMain1 and the title.
		/// </summary>
		private string _appName = Resources.AppName;
        /// <summary>
        /// Windows Forms timer, so Tick runs on the UI thread and can touch ucMain1 and show
        /// message boxes directly.
        /// </summary>
        private Timer timer1 = new Timer();

        public ucMainForm(BrireLix.Survey.MineModellerGAL.IGraphics graphics)
		{
			// Must run first, because the AppName setter and the Graphics assignment below both
			// use ucMain1, which is created here.
			InitializeComponent();

			// Assigns the field to its own property so the setter runs and replaces the null
			// AppName that InitializeComponent gave ucMain1.
			AppName = _appName;
            // Sets the title once before Load, so it is already there when the control first
            // appears.
            loadingToolStripMenuItem_Click();
			// InitializeComponent set Graphics to null, so the host's graphics are set only after
			// it.
			ucMain1.Graphics = graphics;

            // Restores the ribbon state that SaveSettings stored, so the ribbon reopens minimised
            // or expanded as the user left it.
            ribbonControl1.Minimized = Settings.GetInstance().RibbonMinimised;
        }

		/// <summary>
		/// Setting the name also updates ucMain1 and rebuilds the title, so the title never shows a
		/// stale name.
		/// </summary>
		public string AppName
		{
			get => _appName;
			set
			{
				_appName = value;
				// ucMain1 gets the new name before the title is rebuilt, so both show the same
				// value.
				ucMain1.AppName = _appName;
				loadingToolStripMenuItem_Click();
			}
		}

		/// <summary>
		/// Display the application name and version number
		/// </summary>
		void loadingToolStripMenuItem_Click()
		{
			Text = _appName + " - Version " + GetType().Assembly.GetName().Version.ToString();
		}

        /// <summary>
        /// Load handler. It starts a one-second timer instead of loading data here, so the window
        /// can appear before the database is read. Layouts are restored at once.
        /// </summary>
        void loadingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The interval is in milliseconds, so the first tick comes about one second after
            // Load.
            timer1.Interval = 1000;
            timer1.Start();
            // Subscribing after Start still catches the first tick, because ticks are raised on
            // the UI thread and cannot run before this handler returns.
            timer1.Tick += new EventHandler(timer1_Tick);

			// This runs before the timer fires, so layouts are already in place when data and
			// groups arrive.
			ucMain1.RestoreLayouts();
        }

        void timer1_Tick(object sender, EventArgs e)
        {
            // Stops the timer first so the tick runs only once; otherwise data would reload every
            // second.
            timer1.Stop();
            // Data must load before groups, because loadGroups reads ucMain1.Data.PegGroup.
            reloadData();
            loadGroups();
        }

		/// <summary>
		/// Close the current groups, to allow the closing of the database
		/// caused by application closing this usercontrol
		/// </summary>
		public void CloseForm()
		{
			// Clears ucMain1's data so the host can close the database after this call.
			ucMain1.ClearData();
		}

        /// <summary>
        /// Is user data dirty?
        /// </summary>
        public bool DataDirty()
        {
            // Passes ucMain1's answer straight to the host.
            return ucMain1.DataDirty();
        }

		/// <summary>
		/// Save user layouts, and other things before closing
		/// </summary>
		public void SaveLayouts()
		{
			// Layouts are saved before settings, and SaveSettings also writes the ribbon state.
			ucMain1.SaveLayouts();
			SaveSettings();
		}

		void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
			btnAbout_Click();
        }

        void btnAbout_Click()
        {
			AboutHandler?.Invoke();
        }

		void join_Click(object sender, EventArgs e)
		{
			join();
		}

		void cutAndFill_Click(object sender, EventArgs e)
		{
			cutAndFillTools();
		}

        void btnCloseFile_Click(object sender, EventArgs e)
        {
			btnClose_Click();
        }

        void btnClose_Click()
        {
            // Closing needs two separate Yes answers. No or Cancel on either prompt leaves
            // everything open.
            if (ShowMessage(Resources.ConfirmCloseFiles, MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
                return;
            if (ShowMessage(Resources.TheseWillCloseTheUCM, MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
                return;
			
			// Only ucMain1's data is cleared here; the host is left to close the database.
			CloseForm();
        }

		void traverseToolStripMenuItem_Click(object sender, EventArgs e)
		{
			TraverseCalcs();
		}

		void reservedCalculationToolStripMenuItem_Click(object sender, EventArgs e)
		{
			showCalculationNotAvailable();
		}

		void btnReservedCalculation_Click(object sender, EventArgs e)
		{
			// Like the menu item and barButtonItem22, this entry is hidden, yet it still checks
			// the licence before showing the not-available message.
			showCalculationNotAvailable();
		}

        void singleButtonSetupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            managerTemplates();
        }

        /// <summary>
        /// Reached from the single-button setup menu item and barButtonItem8, and calls
        /// ucMain1.HandleSingleButtonSetup.
        /// </summary>
        void managerTemplates()
        {
            if (!IsLicensed())
                return;

            ucMain1.HandleSingleButtonSetup();
        }

        void showCalculationNotAvailable()
        {
            if (!IsLicensed())
                return;

            // Passing null picks the Exception overload of ShowMessage, because null cannot
            // convert to the MessageBoxButtons enum, so the plain message is shown.
            ShowMessage(Resources.NotAvaliableThisVersion, null);
        }

		void polarSetup()
		{
			if (!IsLicensed())
				return;

			ucMain1.HandlePolar();
		}

		/// <summary>
		/// Only barButtonItem43 reaches this line-setup action.
		/// </summary>
		void lineWorkSetup()
        {
            if (!IsLicensed())
                return;

            ucMain1.HandleLineSetup();
        }

        /// <summary>
        /// Shared by the Surfaces menu item, the tool-strip button and barButtonItem30.
        /// </summary>
        void cutAndFillTools()
        {
            if (!IsLicensed())
                return;

            ucMain1.HandleCutAndFill();
        }

		/// <summary>
		/// Only the licence check runs, and its result is not used. Without a licence the user
		/// still sees the no-licence message.
		/// </summary>
		void reservedTool()
		{
			IsLicensed();
		}

		void reservedToolToolStripMenuItem_Click(object sender, EventArgs e)
		{
			reservedTool();
		}

		void btnReservedTool_Click(object sender, EventArgs e)
		{
			reservedTool();
		}

		void documentationToolStripMenuItem_Click(object sender, EventArgs e)
		{
			DocOptions();
		}

		void polarSetupToolStripMenuItem_Click(object sender, EventArgs e)
		{
			polarSetup();
		}

		void btnTraverse_Click(object sender, EventArgs e)
		{
			TraverseCalcs();
		}

		/// <summary>
		/// Exact, case-sensitive match on the application name picks which manual page opens. Any
		/// other name gets the general page. No licence check is made here.
		/// </summary>
		void DocOptions()
		{
			if (_appName == @"MineModeller for Contoso")
			{
				Process.Start(
					"http://downloads.example/index.php?act=viewdownload&email=manuals@downloads.example&component=manuals&dl_project=Mine%20Modeller%20for%20Contoso");
			}
			else
			{
				Process.Start(
					"http://downloads.example/index.php?act=viewdownload&email=manuals@downloads.example&component=manuals&dl_project=Mine%20Modeller");
			}
		}

		/// <summary>
		/// Reached from the hidden menu item, the hidden tool-strip button and barButtonItem20.
		/// </summary>
		void TraverseCalcs()
		{
			if (!IsLicensed())
				return;

			ucMain1.HandleTraverse();
		}

		void OffsetCalcs()
		{
			if (!IsLicensed())
				return;

			ucMain1.HandleOffsets();
		}

		/// <summary>
		/// Only barButtonItem44 reaches this; the tool-strip button captioned with the tape-offset
		/// text calls OffsetCalcs instead.
		/// </summary>
		void TapeOffset()
		{
			if (!IsLicensed())
				return;

			ucMain1.HandleTapeOffsetting();
		}

		void offsetsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			OffsetCalcs();
		}

		void btnOffsets_Click(object sender, EventArgs e)
		{
			OffsetCalcs();
		}

		void settingsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			showSettings();
		}

		void doubleSetupToolStripMenuItem_Click(object sender, EventArgs e)
		{
			doubleSetup();
		}

		void doubleButtonToolStripMenuItem_Click(object sender, EventArgs e)
		{
			doubleButton();
		}

		void reservedSetupToolStripMenuItem_Click(object sender, EventArgs e)
		{
			showSetupNotAvailable();
		}

		void btnLineFromStart_Click(object sender, EventArgs e)
		{
			makeLine(true);
		}

		void btnLine_Click(object sender, EventArgs e)
		{
			makeLine(false);
		}

        void editPegsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            btnEditPegs_Click();
        }

		void btnPillars_Click(object sender, EventArgs e)
		{
			makePillar();
		}

		void surfaceFromStrings_Click(object sender, EventArgs e)
		{
			HandleCreateSurfaceStrings();
		}

		void createSurface_Click(object sender, EventArgs e)
		{
			createSurface();
		}

		void contours_Click(object sender, EventArgs e)
		{
			btnContour_ButtonClick();
		}

		void measureToolStripMenuItem_Click(object sender, EventArgs e)
		{
			measure2();
		}

		void calibrateSchulerMeansToolStripMenuItem_Click(object sender, EventArgs e)
		{
			calibrateSchulerMeans();
		}

		void calibrateTransitMethodToolStripMenuItem_Click(object sender, EventArgs e)
		{
			calibrateTransitMethod();
		}

		void calculateSchulerMeansToolStripMenuItem_Click(object sender, EventArgs e)
		{
			calculateSchulerMeans();
		}

		void calculateTransitMethodToolStripMenuItem_Click(object sender, EventArgs e)
		{
			calculateTransitMethod();
		}

		void areaReport_Click(object sender, EventArgs e)
		{
			areaReport();
		}

		/// <summary>
		/// With an exception, the message gets the inner-exception chain appended. Without one,
		/// only the text is shown.
		/// </summary>
		void ShowMessage(string text, Exception ex)
		{
			if (ex == null)
			{
				// Both overloads use the same application name as caption and this control as
				// owner, so the box stays over the main window.
				MessageBox.Show(this, text, _appName);
				return;
			}

			// With an outer exception "A" wrapping "B", the text is followed by the details
			// resource and then "A - B".
			MessageBox.Show(this, text + Resources.ExceptionDetails + ExceptionList(ex), AppName);
		}

		DialogResult ShowMessage(string text, MessageBoxButtons buttons)
		{
			// Returns the user's choice so that btnClose_Click can test for Yes.
			return MessageBox.Show(this, text, _appName, buttons);
		}

		/// <summary>
		/// The old connection string and DAL are captured before the dialog, because the dialog may
		/// change the shared Settings instance.
		/// </summary>
		void showSettings()
		{
			if (!IsLicensed())
				return;

			frmSettings settingsForm = new frmSettings();
			// The dialog gets ucMain1 as its edit container.
			settingsForm.EditContainer = ucMain1;
			string connectionString = Settings.GetInstance().ConnectionString;
			string dal = Settings.GetInstance().DAL;
			if (settingsForm.ShowDialog() == DialogResult.OK)
			{
				// Compared case-insensitively, so a change in letter case alone does not trigger a
				// reload. Data and groups reload only after OK and a real change.
				if (string.Compare(connectionString, Settings.GetInstance().ConnectionString, true) != 0 ||
					string.Compare(dal, Settings.GetInstance().DAL, true) != 0)
				{
					reloadData();
					loadGroups();
				}
			}
			// Both reload calls catch their own errors, so they cannot skip this Dispose.
			settingsForm.Dispose();
		}

		void createSurface()
		{
			if (!IsLicensed())
				return;

			ucMain1.HandleCreateSurface();
		}

		void HandleCreateSurfaceStrings()
		{
			if (!IsLicensed())
				return;

			ucMain1.HandleCreateSurfaceFromStrings();
		}

		void calibrateSchulerMeans()
		{
			if (!IsLicensed())
				return;

			ucMain1.HandleCalibrateSchulerMeans();
		}

		void calibrateTransitMethod()
		{
			if (!IsLicensed())
				return;

			ucMain1.HandleCalibrateTransitMethod();
		}

		void calculateSchulerMeans()
		{
			if (!IsLicensed())
				return;

			ucMain1.HandleCalculateSchulerMeans();
		}

		void calculateTransitMethod()
		{
			if (!IsLicensed())
				return;

			ucMain1.HandleCalculateTransitMethod();
		}

		void join()
		{
			if (!IsLicensed())
				return;

			ucMain1.HandleJoin();
		}

		/// <summary>
		/// Load failures are reported, not rethrown, so the window stays usable. The finally block
		/// restores the cursor even on error.
		/// </summary>
		void reloadData()
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				// Metadata and templates are loaded in one try block, so a failure in LoadMetaData
				// also skips LoadTemplates.
				ucMain1.LoadMetaData();
				ucMain1.LoadTemplates();
			}
			catch (Exception ex)
			{
				ShowMessage(Resources.ErrorLoadingPegData + AppName + Resources.CheckDatabase, ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

        /// <summary>
        /// Get a message to display, in case of an exception
        /// </summary>
        static string ExceptionList(Exception ex)
        {
            StringBuilder buf = new StringBuilder();
            // Walks from the outer exception inward until InnerException is null; a null argument
            // gives an empty string.
            for (; ex != null; ex = ex.InnerException)
            {
                // The separator goes only between messages, e.g. three nested exceptions give "A -
                // B - C" with no trailing dash.
                if (buf.Length > 0)
                    buf.Append(" - ");
                buf.Append(ex.Message);
            }

            return buf.ToString();
        }

        void loadGroups()
        {
            try
            {
				string s = Settings.GetInstance().LastPegGroup;
                // With no remembered group and exactly one group in the table, that group is
                // chosen. Otherwise the remembered value is used as it stands, even when it is
                // empty.
                if (s == string.Empty && ((DataTable)ucMain1.Data.PegGroup).Rows.Count == 1)
                {
                    // The first and only row of the table supplies the group code when nothing was
                    // remembered.
                    BrireLix.Survey.MineModellerDAL.MineModellerData.PegGroupRow r = ((DataTable)ucMain1.Data.PegGroup).Rows[0] as BrireLix.Survey.MineModellerDAL.MineModellerData.PegGroupRow;
                    s = r.PegGroupCode;
                }

				// Set even when s is still empty, so an empty remembered group reaches ucMain1 as
				// it is.
				ucMain1.CurrentGroup = s;
            }
            catch (Exception ex)
            {
                // This uses the same message as reloadData, because a failure here also comes from
                // reading the peg data.
                ShowMessage(Resources.ErrorLoadingPegData + AppName + Resources.CheckDatabase, ex);
            }
        }

        void btnEditPegs_Click()
        {
			if (!IsLicensed())
                return;

            ucMain1.HandleNewEditPegs();
        }

        /// <summary>
        /// True comes from btnLineFromStart and barButtonItem41, false from btnLine and
        /// barButtonItem40.
        /// </summary>
        void makeLine(bool fromStart)
        {
            if (!IsLicensed())
				return;

            // The check state of barButtonItem49 is passed with each call, so toggling it changes
            // how the next line is made.
            ucMain1.HandleMakeLine(fromStart, barButtonItem49.Checked);
        }

		void makePillar()
		{
			if (!IsLicensed())
				return;

			ucMain1.HandleMakePillarsFromGrid();
		}

		/// <summary>
		/// Only barButtonItem48 reaches the annotation action.
		/// </summary>
		void PopulateAnnotations()
		{
			if (!IsLicensed())
				return;

			ucMain1.HandleAnnotateItems();
		}

		void doubleSetup()
        {
            if (!IsLicensed())
                return;

			ucMain1.HandleDoubleSetup();
        }

        void doubleButton()
		{
			if (!IsLicensed())
				return;

			ucMain1.HandleDoubleButton();
		}

		/// <summary>
		/// Only barButtonItem47 reaches this; barButtonItem46 has the same caption but is not added
		/// to the ribbon and has no handler.
		/// </summary>
		void freeStation()
        {
            if (!IsLicensed())
                return;

			ucMain1.HandleFreeStation();
        }

        void btnOfflineMining_Click(object sender, EventArgs e)
        {
            OffLineMining();
        }

        void OffLineMining()
        {
            if (!IsLicensed())
                return;

			ucMain1.HandleOfflineMining();
        }

        private void btnMeasure_Click(object sender, EventArgs e)
        {
            measure2();
        }

        void btnContour_ButtonClick()
        {
            if (!IsLicensed())
                return;

			ucMain1.HandleContours();
        }

        void HandleProfiles()
        {
            if (!IsLicensed())
                return;

            ucMain1.HandleProfiles();
        }

        /// <summary>
        /// Shared by the menu item, the tool-strip button and barButtonItem24.
        /// </summary>
        void measure2()
        {
            if (!IsLicensed())
                return;

			ucMain1.HandleMeasure();
        }

        /// <summary>
        /// Its two callers, the reservedSetup menu item and barButtonItem7, are both hidden.
        /// </summary>
        void showSetupNotAvailable()
        {
            if (!IsLicensed())
                return;

            ShowMessage(Resources.NotAvaliableThisVersion, null);
        }

        /// <summary>
        /// The import handlers call ucMain1 directly and make no licence check, unlike the
        /// calculation actions.
        /// </summary>
        void importPointsCSVToolStripMenuItem_Click(object sender, EventArgs e)
        {
			ucMain1.HandleImportPointsCSV();
        }

        void importXYZToolStripMenuItem_Click(object sender, EventArgs e)
        {
			ucMain1.HandleImportXYZ();
        }

        void importPointsFromInstrumentToolStripMenuItem_Click(object sender, EventArgs e)
        {
			ucMain1.HandleImportPointsFromInstrument();
        }

        void importDatamineToolStripMenuItem_Click(object sender, EventArgs e)
        {
			ucMain1.ImportDatamine();
        }

        void importSurpacToolStripMenuItem_Click(object sender, EventArgs e)
        {
			ucMain1.ImportSurpac();
        }

        void importModelMakerToolStripMenuItem_Click(object sender, EventArgs e)
        {
			ucMain1.ImportModelMaker();
        }

        /// <summary>
        /// Intentionally empty; the menu item is hidden.
        /// </summary>
        void importOtherToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

		void plotControlGridToolStripMenuItem_Click(object sender, EventArgs e)
		{
			generatePlot();
		}

		/// <summary>
		/// Profiles can only be reached from the ribbon; no menu or tool-strip item calls it.
		/// </summary>
		void barButtonItem45_ItemClick(object sender, ItemClickEventArgs e)
		{
			HandleProfiles();
		}

		void generatePlot()
		{
			if (!IsLicensed())
				return;

			// The plot form is given the same graphics object as ucMain1.
			frmPlotGridParameters f = new frmPlotGridParameters(ucMain1.Graphics);
			// Shown modeless with this control as owner, so the call returns at once and more than
			// one plot form can be open.
			f.Show(this);
		}

		void areaReport()
		{
			if (!IsLicensed())
				return;

			ucMain1.HandleAreaReport();
		}

		void btnPrint_Click(object sender, EventArgs e)
		{
			printDocument();
		}

		void printToolStripMenuItem_Click(object sender, EventArgs e)
		{
			printDocument();
		}

		/// <summary>
		/// Printing makes no licence check. It serves the tool-strip button, the menu item and
		/// barButtonItem19.
		/// </summary>
		void printDocument()
		{
			ucMain1.Print();
		}

		void barButtonItem11_ItemClick(object sender, ItemClickEventArgs e)
		{
			showSettings();
		}

		void barButtonItem19_ItemClick(object sender, ItemClickEventArgs e)
		{
			printDocument();
		}

		void barButtonItem26_ItemClick(object sender, ItemClickEventArgs e)
		{
			// The application menu's Close item goes through the same two Yes/No/Cancel prompts as
			// the hidden menu item.
			btnClose_Click();
		}

		void barButtonItem4_ItemClick(object sender, ItemClickEventArgs e)
		{
			btnEditPegs_Click();
		}

		void barButtonItem5_ItemClick(object sender, ItemClickEventArgs e)
		{
			doubleSetup();
		}

		void barButtonItem6_ItemClick(object sender, ItemClickEventArgs e)
		{
			doubleButton();
		}

		void barButtonItem47_ItemClick(object sender, ItemClickEventArgs e)
		{
			freeStation();
		}

		void barButtonItem7_ItemClick(object sender, ItemClickEventArgs e)
		{
			showSetupNotAvailable();
		}

		void barButtonItem8_ItemClick(object sender, ItemClickEventArgs e)
		{
			managerTemplates();
		}

		void barButtonItem9_ItemClick(object sender, ItemClickEventArgs e)
		{
			polarSetup();
		}

		void barButtonItem43_ItemClick(object sender, ItemClickEventArgs e)
		{
			lineWorkSetup();
		}

		void barButtonItem12_ItemClick(object sender, ItemClickEventArgs e)
		{
			// The ribbon import items, like the menu ones, call ucMain1 without a licence check.
			ucMain1.HandleImportPointsCSV();
		}

		void barButtonItem13_ItemClick(object sender, ItemClickEventArgs e)
		{
			ucMain1.HandleImportXYZ();
		}

		void barButtonItem14_ItemClick(object sender, ItemClickEventArgs e)
		{
			ucMain1.HandleImportPointsFromInstrument();
		}

		void barButtonItem15_ItemClick(object sender, ItemClickEventArgs e)
		{
			ucMain1.ImportDatamine();
		}

		void barButtonItem16_ItemClick(object sender, ItemClickEventArgs e)
		{
			ucMain1.ImportSurpac();
		}

		void barButtonItem17_ItemClick(object sender, ItemClickEventArgs e)
		{
			ucMain1.ImportModelMaker();
		}

		void barButtonItem18_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Only this ribbon item reaches ShowLevels, and it makes no licence check.
			ucMain1.ShowLevels();
		}

		void barButtonItem20_ItemClick(object sender, ItemClickEventArgs e)
		{
			TraverseCalcs();
		}

		void barButtonItem44_ItemClick(object sender, ItemClickEventArgs e)
		{
			TapeOffset();
		}

		void barButtonItem21_ItemClick(object sender, ItemClickEventArgs e)
		{
			OffsetCalcs();
		}

		void barButtonItem22_ItemClick(object sender, ItemClickEventArgs e)
		{
			showCalculationNotAvailable();
		}

		void barButtonItem23_ItemClick(object sender, ItemClickEventArgs e)
		{
			join();
		}

		void barButtonItem24_ItemClick(object sender, ItemClickEventArgs e)
		{
			measure2();
		}

		void barButtonItem25_ItemClick(object sender, ItemClickEventArgs e)
		{
			areaReport();
		}

		void barButtonItem27_ItemClick(object sender, ItemClickEventArgs e)
		{
			createSurface();
		}

		void barButtonItem28_ItemClick(object sender, ItemClickEventArgs e)
		{
			HandleCreateSurfaceStrings();
		}

		void barButtonItem29_ItemClick(object sender, ItemClickEventArgs e)
		{
			btnContour_ButtonClick();
		}

		void barButtonItem30_ItemClick(object sender, ItemClickEventArgs e)
		{
			cutAndFillTools();
		}

		void barButtonItem31_ItemClick(object sender, ItemClickEventArgs e)
		{
			calibrateSchulerMeans();
		}

		void barButtonItem32_ItemClick(object sender, ItemClickEventArgs e)
		{
			calibrateTransitMethod();
		}

		void barButtonItem33_ItemClick(object sender, ItemClickEventArgs e)
		{
			calculateSchulerMeans();
		}

		void barButtonItem34_ItemClick(object sender, ItemClickEventArgs e)
		{
			calculateTransitMethod();
		}

		void barButtonItem37_ItemClick(object sender, ItemClickEventArgs e)
		{
			generatePlot();
		}

		void barButtonItem38_ItemClick(object sender, ItemClickEventArgs e)
		{
			OffLineMining();
		}

		void barButtonItem39_ItemClick(object sender, ItemClickEventArgs e)
		{
			reservedTool();
		}

		void barButtonItem41_ItemClick(object sender, ItemClickEventArgs e)
		{
			makeLine(true);
		}

		void barButtonItem40_ItemClick(object sender, ItemClickEventArgs e)
		{
			makeLine(false);
		}

		void barButtonItem42_ItemClick(object sender, ItemClickEventArgs e)
		{
			makePillar();
		}

		void barButtonItem48_ItemClick(object sender, ItemClickEventArgs e)
		{
			PopulateAnnotations();
		}

		void barButtonItem35_ItemClick(object sender, ItemClickEventArgs e)
		{
			DocOptions();
		}

		void barButtonItem36_ItemClick(object sender, ItemClickEventArgs e)
		{
			btnAbout_Click();
		}

		/// <summary>
		/// A missing handler counts as unlicensed. The message is shown here, so callers only need
		/// to return on false.
		/// </summary>
		public bool IsLicensed()
		{
			// The handler runs on every licensed action, so its answer is never cached; when it is
			// set, this method shows nothing itself and any message is left to the handler.
			if (IsLicensedHandler != null)
				return IsLicensedHandler();

			// Unlike ShowMessage, this box has no owner and no caption.
			MessageBox.Show(Resources.NoLicenseError);
			return false;
		}

		/// <summary>
		/// Writes the ribbon state back and saves the settings. The constructor reads this state on
		/// the next start.
		/// </summary>
		public void SaveSettings()
		{
			// The ribbon state must be copied into Settings before Save, or the next start would
			// restore an older state.
			Settings.GetInstance().RibbonMinimised = ribbonControl1.Minimized;
			Settings.GetInstance().Save();
		}

		/// <summary>
		/// Only an editor that implements IEditorDocument is closed. Any other editor, or none, is
		/// left alone.
		/// </summary>
		public void HandleClose()
		{
			// The bool returned by Close is ignored here.
			IEditorDocument document = ucMain1.CurrentEditor as IEditorDocument;
			if (document != null)
				document.Close();
		}

		/// <summary>
		/// Disposes the designer components, including applicationMenu1 which was created with the
		/// components container.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only the components container is disposed here; the controls in Controls are
			// disposed by base.Dispose.
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		/// <summary>
		/// The menu strip and tool strip are built but hidden, so the ribbon is the visible
		/// interface. Their items share handlers with the ribbon. Controls are added fill panel
		/// first and menu strip last, so the strips and ribbon dock at the top and panel1 fills the
		/// rest.
		/// </summary>
		void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ucMainForm));
			SuperToolTip superToolTip1 = new SuperToolTip();
			ToolTipTitleItem toolTipTitleItem1 = new ToolTipTitleItem();
			ToolTipItem toolTipItem1 = new ToolTipItem();
			menuStrip1 = new MenuStrip();
			fileToolStripMenuItem = new ToolStripMenuItem();
			settingsToolStripMenuItem = new ToolStripMenuItem();
			printToolStripMenuItem = new ToolStripMenuItem();
			toolStripSeparator1 = new ToolStripSeparator();
			closeToolStripMenuItem = new ToolStripMenuItem();
			setupToolStripMenuItem = new ToolStripMenuItem();
			setupMethodsToolStripMenuItem = new ToolStripMenuItem();
			editPegsToolStripMenuItem = new ToolStripMenuItem();
			toolStripSeparator2 = new ToolStripSeparator();
			doubleSetupToolStripMenuItem = new ToolStripMenuItem();
			doubleButtonToolStripMenuItem = new ToolStripMenuItem();
			reservedSetupToolStripMenuItem = new ToolStripMenuItem();
			toolStripSeparator3 = new ToolStripSeparator();
			singleButtonSetupToolStripMenuItem = new ToolStripMenuItem();
			polarSetupToolStripMenuItem = new ToolStripMenuItem();
			setupImportToolStripMenuItem = new ToolStripMenuItem();
			setupImportCsvToolStripMenuItem = new ToolStripMenuItem();
			setupImportOtherToolStripMenuItem = new ToolStripMenuItem();
			importToolStripMenuItem = new ToolStripMenuItem();
			importPointsCsvToolStripMenuItem = new ToolStripMenuItem();
			importXyzToolStripMenuItem = new ToolStripMenuItem();
			importFromInstrumentToolStripMenuItem = new ToolStripMenuItem();
			importDatamineToolStripMenuItem = new ToolStripMenuItem();
			importSurpacToolStripMenuItem = new ToolStripMenuItem();
			importModelMakerToolStripMenuItem = new ToolStripMenuItem();
			importOtherToolStripMenuItem = new ToolStripMenuItem();
			calculationsToolStripMenuItem = new ToolStripMenuItem();
			traverseToolStripMenuItem = new ToolStripMenuItem();
			offsetsToolStripMenuItem = new ToolStripMenuItem();
			reservedCalculationToolStripMenuItem = new ToolStripMenuItem();
			joinToolStripMenuItem = new ToolStripMenuItem();
			measureToolStripMenuItem = new ToolStripMenuItem();
			areaReportToolStripMenuItem = new ToolStripMenuItem();
			surfacesToolStripMenuItem = new ToolStripMenuItem();
			createSurfaceToolStripMenuItem = new ToolStripMenuItem();
			contoursToolStripMenuItem = new ToolStripMenuItem();
			cutAndFillToolStripMenuItem = new ToolStripMenuItem();
			surfaceFromStringsToolStripMenuItem = new ToolStripMenuItem();
			gyroToolStripMenuItem = new ToolStripMenuItem();
			gyroCalibrateToolStripMenuItem = new ToolStripMenuItem();
			calibrateSchulerMeansToolStripMenuItem = new ToolStripMenuItem();
			calibrateTransitMethodToolStripMenuItem = new ToolStripMenuItem();
			gyroCalculateToolStripMenuItem = new ToolStripMenuItem();
			calculateSchulerMeansToolStripMenuItem = new ToolStripMenuItem();
			calculateTransitMethodToolStripMenuItem = new ToolStripMenuItem();
			plotToolStripMenuItem = new ToolStripMenuItem();
			plotControlGridToolStripMenuItem = new ToolStripMenuItem();
			toolsToolStripMenuItem = new ToolStripMenuItem();
			reservedToolToolStripMenuItem = new ToolStripMenuItem();
			helpToolStripMenuItem = new ToolStripMenuItem();
			documentationToolStripMenuItem = new ToolStripMenuItem();
			toolStripSeparator4 = new ToolStripSeparator();
			aboutToolStripMenuItem = new ToolStripMenuItem();
			toolStrip1 = new ToolStrip();
			btnTraverse = new ToolStripButton();
			btnOffsets = new ToolStripButton();
			btnReservedCalculation = new ToolStripButton();
			btnJoin = new ToolStripButton();
			btnReservedTool = new ToolStripButton();
			btnLineFromStart = new ToolStripButton();
			btnLine = new ToolStripButton();
			btnPillars = new ToolStripButton();
			btnContours = new ToolStripButton();
			btnOfflineMining = new ToolStripButton();
			btnCreateSurface = new ToolStripButton();
			btnSurfaceFromStrings = new ToolStripButton();
			btnCutAndFill = new ToolStripButton();
			btnMeasure = new ToolStripButton();
			btnAreaReport = new ToolStripButton();
			btnPrint = new ToolStripButton();
			ucMain1 = new ucMain();
			ribbonControl1 = new RibbonControl();
			applicationMenu1 = new ApplicationMenu(components);
			barButtonItem11 = new BarButtonItem();
			barButtonItem19 = new BarButtonItem();
			barButtonItem26 = new BarButtonItem();
			barButtonItem4 = new BarButtonItem();
			barButtonItem5 = new BarButtonItem();
			barButtonItem6 = new BarButtonItem();
			barButtonItem7 = new BarButtonItem();
			barButtonItem8 = new BarButtonItem();
			barButtonItem9 = new BarButtonItem();
			barButtonItem12 = new BarButtonItem();
			barButtonItem13 = new BarButtonItem();
			barButtonItem14 = new BarButtonItem();
			barButtonItem15 = new BarButtonItem();
			barButtonItem16 = new BarButtonItem();
			barButtonItem17 = new BarButtonItem();
			barButtonItem18 = new BarButtonItem();
			barButtonItem20 = new BarButtonItem();
			barButtonItem21 = new BarButtonItem();
			barButtonItem22 = new BarButtonItem();
			barButtonItem23 = new BarButtonItem();
			barButtonItem24 = new BarButtonItem();
			barButtonItem25 = new BarButtonItem();
			barButtonItem27 = new BarButtonItem();
			barButtonItem28 = new BarButtonItem();
			barButtonItem29 = new BarButtonItem();
			barButtonItem30 = new BarButtonItem();
			barButtonItem31 = new BarButtonItem();
			barButtonItem32 = new BarButtonItem();
			barButtonItem33 = new BarButtonItem();
			barButtonItem34 = new BarButtonItem();
			barButtonItem35 = new BarButtonItem();
			barButtonItem36 = new BarButtonItem();
			barButtonItem37 = new BarButtonItem();
			barButtonItem38 = new BarButtonItem();
			barButtonItem39 = new BarButtonItem();
			barButtonItem40 = new BarButtonItem();
			barButtonItem41 = new BarButtonItem();
			barButtonItem42 = new BarButtonItem();
			barButtonItem43 = new BarButtonItem();
			barButtonItem44 = new BarButtonItem();
			barButtonItem45 = new BarButtonItem();
			barButtonItem47 = new BarButtonItem();
			ribbonPage1 = new RibbonPage();
			ribbonPageGroup1 = new RibbonPageGroup();
			ribbonPage3 = new RibbonPage();
			ribbonPageGroup4 = new RibbonPageGroup();
			ribbonPage4 = new RibbonPage();
			ribbonPageGroup3 = new RibbonPageGroup();
			ribbonPageGroup5 = new RibbonPageGroup();
			ribbonPageGroup6 = new RibbonPageGroup();
			ribbonPage5 = new RibbonPage();
			ribbonPageGroup2 = new RibbonPageGroup();
			ribbonPage6 = new RibbonPage();
			ribbonPageGroup8 = new RibbonPageGroup();
			ribbonPageGroup9 = new RibbonPageGroup();
			barButtonItem48 = new BarButtonItem();
			ribbonPage7 = new RibbonPage();
			ribbonPageGroup7 = new RibbonPageGroup();
			panel1 = new Panel();
			barButtonItem46 = new BarButtonItem();
			barButtonItem49 = new BarCheckItem();
			menuStrip1.SuspendLayout();
			toolStrip1.SuspendLayout();
			((ISupportInitialize)ribbonControl1).BeginInit();
			((ISupportInitialize)applicationMenu1).BeginInit();
			panel1.SuspendLayout();
			SuspendLayout();
			//
			// menuStrip1
			//
			menuStrip1.ImageScalingSize = new Size(32, 32);
			menuStrip1.Items.AddRange(new ToolStripItem[] {
				fileToolStripMenuItem,
				setupToolStripMenuItem,
				importToolStripMenuItem,
				calculationsToolStripMenuItem,
				surfacesToolStripMenuItem,
				gyroToolStripMenuItem,
				plotToolStripMenuItem,
				toolsToolStripMenuItem,
				helpToolStripMenuItem});
			menuStrip1.Location = new Point(0, 0);
			menuStrip1.Name = "menuStrip1";
			menuStrip1.Size = new Size(531, 24);
			menuStrip1.TabIndex = 1;
			menuStrip1.Text = Resources.MainMenu;
			menuStrip1.Visible = false;
			//
			// fileToolStripMenuItem
			//
			fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				settingsToolStripMenuItem,
				printToolStripMenuItem,
				toolStripSeparator1,
				closeToolStripMenuItem});
			fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			fileToolStripMenuItem.Size = new Size(37, 20);
			fileToolStripMenuItem.Text = Resources.FileMenu;
			//
			// settingsToolStripMenuItem
			//
			settingsToolStripMenuItem.Image = ImageResources.GetBitmap86();
			settingsToolStripMenuItem.ImageTransparentColor = Color.Fuchsia;
			settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
			settingsToolStripMenuItem.Size = new Size(116, 22);
			settingsToolStripMenuItem.Text = Resources.SettingsText;
			settingsToolStripMenuItem.Click += new EventHandler(settingsToolStripMenuItem_Click);
			//
			// printToolStripMenuItem
			//
			printToolStripMenuItem.Image = (Image)resources.GetObject("printToolStripMenuItem.Image");
			printToolStripMenuItem.Name = "printToolStripMenuItem";
			printToolStripMenuItem.Size = new Size(116, 22);
			printToolStripMenuItem.Text = Resources.Print;
			printToolStripMenuItem.Click += new EventHandler(printToolStripMenuItem_Click);
			//
			// toolStripSeparator1
			//
			toolStripSeparator1.Name = "toolStripSeparator1";
			toolStripSeparator1.Size = new Size(113, 6);
			//
			// closeToolStripMenuItem
			//
			closeToolStripMenuItem.Image = ImageResources.GetBitmap34();
			closeToolStripMenuItem.Name = "closeToolStripMenuItem";
			closeToolStripMenuItem.Size = new Size(116, 22);
			closeToolStripMenuItem.Text = Resources.Close;
			closeToolStripMenuItem.Click += new EventHandler(btnCloseFile_Click);
			//
			// setupToolStripMenuItem
			//
			setupToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				setupMethodsToolStripMenuItem,
				setupImportToolStripMenuItem});
			setupToolStripMenuItem.Name = "setupToolStripMenuItem";
			setupToolStripMenuItem.Size = new Size(39, 20);
			setupToolStripMenuItem.Text = Resources.Setup;
			//
			// setupMethodsToolStripMenuItem
			//
			setupMethodsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				editPegsToolStripMenuItem,
				toolStripSeparator2,
				doubleSetupToolStripMenuItem,
				doubleButtonToolStripMenuItem,
				reservedSetupToolStripMenuItem,
				toolStripSeparator3,
				singleButtonSetupToolStripMenuItem,
				polarSetupToolStripMenuItem});
			setupMethodsToolStripMenuItem.Image = ImageResources.GetBitmap62();
			setupMethodsToolStripMenuItem.Name = "setupMethodsToolStripMenuItem";
			setupMethodsToolStripMenuItem.Size = new Size(110, 22);
			setupMethodsToolStripMenuItem.Text = Resources.SetupMethods;
			//
			// editPegsToolStripMenuItem
			//
			editPegsToolStripMenuItem.Image = ImageResources.GetBitmap27();
			editPegsToolStripMenuItem.Name = "editPegsToolStripMenuItem";
			editPegsToolStripMenuItem.Size = new Size(180, 22);
			editPegsToolStripMenuItem.Text = Resources.EditPegs;
			editPegsToolStripMenuItem.Click += new EventHandler(editPegsToolStripMenuItem_Click);
			//
			// toolStripSeparator2
			//
			toolStripSeparator2.Name = "toolStripSeparator2";
			toolStripSeparator2.Size = new Size(177, 6);
			//
			// doubleSetupToolStripMenuItem
			//
			doubleSetupToolStripMenuItem.Image = ImageResources.GetBitmap25();
			doubleSetupToolStripMenuItem.Name = "doubleSetupToolStripMenuItem";
			doubleSetupToolStripMenuItem.Size = new Size(180, 22);
			doubleSetupToolStripMenuItem.Text = Resources.DoubleSetup;
			doubleSetupToolStripMenuItem.Click += new EventHandler(doubleSetupToolStripMenuItem_Click);
			//
			// doubleButtonToolStripMenuItem
			//
			doubleButtonToolStripMenuItem.Image = ImageResources.GetBitmap24();
			doubleButtonToolStripMenuItem.Name = "doubleButtonToolStripMenuItem";
			doubleButtonToolStripMenuItem.Size = new Size(180, 22);
			doubleButtonToolStripMenuItem.Text = Resources.DoubleButton;
			doubleButtonToolStripMenuItem.Click += new EventHandler(doubleButtonToolStripMenuItem_Click);
			//
			// reservedSetupToolStripMenuItem
			//
			reservedSetupToolStripMenuItem.Name = "reservedSetupToolStripMenuItem";
			reservedSetupToolStripMenuItem.Size = new Size(180, 22);
			reservedSetupToolStripMenuItem.Text = Resources.ReservedSetup;
			reservedSetupToolStripMenuItem.Visible = false;
			reservedSetupToolStripMenuItem.Click += new EventHandler(reservedSetupToolStripMenuItem_Click);
			//
			// toolStripSeparator3
			//
			toolStripSeparator3.Name = "toolStripSeparator3";
			toolStripSeparator3.Size = new Size(177, 6);
			//
			// singleButtonSetupToolStripMenuItem
			//
			singleButtonSetupToolStripMenuItem.Image = ImageResources.GetBitmap79();
			singleButtonSetupToolStripMenuItem.Name = "singleButtonSetupToolStripMenuItem";
			singleButtonSetupToolStripMenuItem.Size = new Size(180, 22);
			singleButtonSetupToolStripMenuItem.Text = Resources.SingleButtonSetup;
			singleButtonSetupToolStripMenuItem.Click += new EventHandler(singleButtonSetupToolStripMenuItem_Click);
			//
			// polarSetupToolStripMenuItem
			//
			polarSetupToolStripMenuItem.Image = ImageResources.GetBitmap87();
			polarSetupToolStripMenuItem.Name = "polarSetupToolStripMenuItem";
			polarSetupToolStripMenuItem.Size = new Size(180, 22);
			polarSetupToolStripMenuItem.Text = Resources.PolarSetup;
			polarSetupToolStripMenuItem.Click += new EventHandler(polarSetupToolStripMenuItem_Click);
			//
			// setupImportToolStripMenuItem
			//
			setupImportToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				setupImportCsvToolStripMenuItem,
				setupImportOtherToolStripMenuItem});
			setupImportToolStripMenuItem.Name = "setupImportToolStripMenuItem";
			setupImportToolStripMenuItem.Size = new Size(110, 22);
			setupImportToolStripMenuItem.Text = Resources.Import;
			setupImportToolStripMenuItem.Visible = false;
			//
			// setupImportCsvToolStripMenuItem
			//
			setupImportCsvToolStripMenuItem.Name = "setupImportCsvToolStripMenuItem";
			setupImportCsvToolStripMenuItem.Size = new Size(122, 22);
			setupImportCsvToolStripMenuItem.Text = Resources.ImportPointsCsv;
			//
			// setupImportOtherToolStripMenuItem
			//
			setupImportOtherToolStripMenuItem.Name = "setupImportOtherToolStripMenuItem";
			setupImportOtherToolStripMenuItem.Size = new Size(122, 22);
			setupImportOtherToolStripMenuItem.Text = Resources.ImportOther;
			//
			// importToolStripMenuItem
			//
			importToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				importPointsCsvToolStripMenuItem,
				importXyzToolStripMenuItem,
				importFromInstrumentToolStripMenuItem,
				importDatamineToolStripMenuItem,
				importSurpacToolStripMenuItem,
				importModelMakerToolStripMenuItem,
				importOtherToolStripMenuItem});
			importToolStripMenuItem.Name = "importToolStripMenuItem";
			importToolStripMenuItem.Size = new Size(55, 20);
			importToolStripMenuItem.Text = Resources.Import;
			//
			// importPointsCsvToolStripMenuItem
			//
			importPointsCsvToolStripMenuItem.Image = ImageResources.GetBitmap29();
			importPointsCsvToolStripMenuItem.Name = "importPointsCsvToolStripMenuItem";
			importPointsCsvToolStripMenuItem.Size = new Size(141, 22);
			importPointsCsvToolStripMenuItem.Text = Resources.ImportPointsCsv;
			importPointsCsvToolStripMenuItem.Click += new EventHandler(importPointsCSVToolStripMenuItem_Click);
			//
			// importXyzToolStripMenuItem
			//
			importXyzToolStripMenuItem.Image = ImageResources.GetBitmap45();
			importXyzToolStripMenuItem.Name = "importXyzToolStripMenuItem";
			importXyzToolStripMenuItem.Size = new Size(141, 22);
			importXyzToolStripMenuItem.Text = Resources.ImportXyz;
			importXyzToolStripMenuItem.Click += new EventHandler(importXYZToolStripMenuItem_Click);
			//
			// importFromInstrumentToolStripMenuItem
			//
			importFromInstrumentToolStripMenuItem.Image = ImageResources.GetBitmap83();
			importFromInstrumentToolStripMenuItem.Name = "importFromInstrumentToolStripMenuItem";
			importFromInstrumentToolStripMenuItem.Size = new Size(141, 22);
			importFromInstrumentToolStripMenuItem.Text = Resources.ImportFromInstrument;
			importFromInstrumentToolStripMenuItem.Click += new EventHandler(importPointsFromInstrumentToolStripMenuItem_Click);
			//
			// importDatamineToolStripMenuItem
			//
			importDatamineToolStripMenuItem.Image = ImageResources.GetBitmap23();
			importDatamineToolStripMenuItem.Name = "importDatamineToolStripMenuItem";
			importDatamineToolStripMenuItem.Size = new Size(141, 22);
			importDatamineToolStripMenuItem.Text = Resources.ImportDatamine;
			importDatamineToolStripMenuItem.Click += new EventHandler(importDatamineToolStripMenuItem_Click);
			//
			// importSurpacToolStripMenuItem
			//
			importSurpacToolStripMenuItem.Image = (Image)resources.GetObject("importSurpacToolStripMenuItem.Image");
			importSurpacToolStripMenuItem.Name = "importSurpacToolStripMenuItem";
			importSurpacToolStripMenuItem.Size = new Size(141, 22);
			importSurpacToolStripMenuItem.Text = Resources.ImportSurpac;
			importSurpacToolStripMenuItem.Click += new EventHandler(importSurpacToolStripMenuItem_Click);
			//
			// importModelMakerToolStripMenuItem
			//
			importModelMakerToolStripMenuItem.Image = (Image)resources.GetObject("importModelMakerToolStripMenuItem.Image");
			importModelMakerToolStripMenuItem.Name = "importModelMakerToolStripMenuItem";
			importModelMakerToolStripMenuItem.Size = new Size(141, 22);
			importModelMakerToolStripMenuItem.Text = Resources.ImportModelMaker;
			importModelMakerToolStripMenuItem.Click += new EventHandler(importModelMakerToolStripMenuItem_Click);
			//
			// importOtherToolStripMenuItem
			//
			importOtherToolStripMenuItem.Image = ImageResources.GetBitmap22();
			importOtherToolStripMenuItem.Name = "importOtherToolStripMenuItem";
			importOtherToolStripMenuItem.Size = new Size(141, 22);
			importOtherToolStripMenuItem.Text = Resources.ImportOther;
			importOtherToolStripMenuItem.Visible = false;
			importOtherToolStripMenuItem.Click += new EventHandler(importOtherToolStripMenuItem_Click);
			//
			// calculationsToolStripMenuItem
			//
			calculationsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				traverseToolStripMenuItem,
				offsetsToolStripMenuItem,
				reservedCalculationToolStripMenuItem,
				joinToolStripMenuItem,
				measureToolStripMenuItem,
				areaReportToolStripMenuItem});
			calculationsToolStripMenuItem.Name = "calculationsToolStripMenuItem";
			calculationsToolStripMenuItem.Size = new Size(54, 20);
			calculationsToolStripMenuItem.Text = Resources.Calculations;
			//
			// traverseToolStripMenuItem
			//
			traverseToolStripMenuItem.Image = ImageResources.GetBitmap87();
			traverseToolStripMenuItem.ImageTransparentColor = Color.White;
			traverseToolStripMenuItem.Name = "traverseToolStripMenuItem";
			traverseToolStripMenuItem.Size = new Size(136, 22);
			traverseToolStripMenuItem.Text = Resources.Traverse;
			traverseToolStripMenuItem.Visible = false;
			traverseToolStripMenuItem.Click += new EventHandler(traverseToolStripMenuItem_Click);
			//
			// offsetsToolStripMenuItem
			//
			offsetsToolStripMenuItem.Image = ImageResources.GetBitmap65();
			offsetsToolStripMenuItem.Name = "offsetsToolStripMenuItem";
			offsetsToolStripMenuItem.Size = new Size(136, 22);
			offsetsToolStripMenuItem.Text = Resources.Offsets;
			offsetsToolStripMenuItem.Click += new EventHandler(offsetsToolStripMenuItem_Click);
			//
			// reservedCalculationToolStripMenuItem
			//
			reservedCalculationToolStripMenuItem.Image = ImageResources.GetBitmap77();
			reservedCalculationToolStripMenuItem.Name = "reservedCalculationToolStripMenuItem";
			reservedCalculationToolStripMenuItem.Size = new Size(136, 22);
			reservedCalculationToolStripMenuItem.Text = Resources.ReservedCalculation;
			reservedCalculationToolStripMenuItem.Visible = false;
			reservedCalculationToolStripMenuItem.Click += new EventHandler(reservedCalculationToolStripMenuItem_Click);
			//
			// joinToolStripMenuItem
			//
			joinToolStripMenuItem.Image = ImageResources.GetBitmap50();
			joinToolStripMenuItem.Name = "joinToolStripMenuItem";
			joinToolStripMenuItem.Size = new Size(136, 22);
			joinToolStripMenuItem.Text = Resources.Join;
			joinToolStripMenuItem.Click += new EventHandler(join_Click);
			//
			// measureToolStripMenuItem
			//
			measureToolStripMenuItem.Image = ImageResources.GetBitmap58();
			measureToolStripMenuItem.Name = "measureToolStripMenuItem";
			measureToolStripMenuItem.Size = new Size(136, 22);
			measureToolStripMenuItem.Text = Resources.Measure;
			measureToolStripMenuItem.Click += new EventHandler(measureToolStripMenuItem_Click);
			//
			// areaReportToolStripMenuItem
			//
			areaReportToolStripMenuItem.Image = ImageResources.GetBitmap68();
			areaReportToolStripMenuItem.Name = "areaReportToolStripMenuItem";
			areaReportToolStripMenuItem.Size = new Size(136, 22);
			areaReportToolStripMenuItem.Text = Resources.AreaReport;
			areaReportToolStripMenuItem.Click += new EventHandler(areaReport_Click);
			//
			// surfacesToolStripMenuItem
			//
			surfacesToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				createSurfaceToolStripMenuItem,
				contoursToolStripMenuItem,
				cutAndFillToolStripMenuItem,
				surfaceFromStringsToolStripMenuItem});
			surfacesToolStripMenuItem.Name = "surfacesToolStripMenuItem";
			surfacesToolStripMenuItem.Size = new Size(63, 20);
			surfacesToolStripMenuItem.Text = Resources.Surfaces;
			//
			// createSurfaceToolStripMenuItem
			//
			createSurfaceToolStripMenuItem.Image = ImageResources.GetBitmap09();
			createSurfaceToolStripMenuItem.ImageTransparentColor = Color.Fuchsia;
			createSurfaceToolStripMenuItem.Name = "createSurfaceToolStripMenuItem";
			createSurfaceToolStripMenuItem.Size = new Size(187, 22);
			createSurfaceToolStripMenuItem.Text = Resources.CreateSurface;
			createSurfaceToolStripMenuItem.Click += new EventHandler(createSurface_Click);
			//
			// contoursToolStripMenuItem
			//
			contoursToolStripMenuItem.Image = ImageResources.GetBitmap17();
			contoursToolStripMenuItem.ImageTransparentColor = Color.Fuchsia;
			contoursToolStripMenuItem.Name = "contoursToolStripMenuItem";
			contoursToolStripMenuItem.Size = new Size(187, 22);
			contoursToolStripMenuItem.Text = Resources.Contours;
			contoursToolStripMenuItem.Click += new EventHandler(contours_Click);
			//
			// cutAndFillToolStripMenuItem
			//
			cutAndFillToolStripMenuItem.Image = ImageResources.GetBitmap20();
			cutAndFillToolStripMenuItem.ImageTransparentColor = Color.Fuchsia;
			cutAndFillToolStripMenuItem.Name = "cutAndFillToolStripMenuItem";
			cutAndFillToolStripMenuItem.Size = new Size(187, 22);
			cutAndFillToolStripMenuItem.Text = Resources.CutAndFill;
			cutAndFillToolStripMenuItem.Click += new EventHandler(cutAndFill_Click);
			//
			// surfaceFromStringsToolStripMenuItem
			//
			surfaceFromStringsToolStripMenuItem.Image = ImageResources.GetBitmap19();
			surfaceFromStringsToolStripMenuItem.ImageTransparentColor = Color.Fuchsia;
			surfaceFromStringsToolStripMenuItem.Name = "surfaceFromStringsToolStripMenuItem";
			surfaceFromStringsToolStripMenuItem.Size = new Size(187, 22);
			surfaceFromStringsToolStripMenuItem.Text = Resources.SurfaceFromStrings;
			surfaceFromStringsToolStripMenuItem.Click += new EventHandler(surfaceFromStrings_Click);
			//
			// gyroToolStripMenuItem
			//
			gyroToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				gyroCalibrateToolStripMenuItem,
				gyroCalculateToolStripMenuItem});
			gyroToolStripMenuItem.Name = "gyroToolStripMenuItem";
			gyroToolStripMenuItem.Size = new Size(49, 20);
			gyroToolStripMenuItem.Text = Resources.Gyro;
			//
			// gyroCalibrateToolStripMenuItem
			//
			gyroCalibrateToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				calibrateSchulerMeansToolStripMenuItem,
				calibrateTransitMethodToolStripMenuItem});
			gyroCalibrateToolStripMenuItem.Image = ImageResources.GetBitmap08();
			gyroCalibrateToolStripMenuItem.Name = "gyroCalibrateToolStripMenuItem";
			gyroCalibrateToolStripMenuItem.Size = new Size(123, 22);
			gyroCalibrateToolStripMenuItem.Text = Resources.Calibrate;
			//
			// calibrateSchulerMeansToolStripMenuItem
			//
			calibrateSchulerMeansToolStripMenuItem.Name = "calibrateSchulerMeansToolStripMenuItem";
			calibrateSchulerMeansToolStripMenuItem.Size = new Size(151, 22);
			calibrateSchulerMeansToolStripMenuItem.Text = Resources.SchulerMeans;
			calibrateSchulerMeansToolStripMenuItem.Click += new EventHandler(calibrateSchulerMeansToolStripMenuItem_Click);
			//
			// calibrateTransitMethodToolStripMenuItem
			//
			calibrateTransitMethodToolStripMenuItem.Name = "calibrateTransitMethodToolStripMenuItem";
			calibrateTransitMethodToolStripMenuItem.Size = new Size(151, 22);
			calibrateTransitMethodToolStripMenuItem.Text = Resources.TransitMethod;
			calibrateTransitMethodToolStripMenuItem.Click += new EventHandler(calibrateTransitMethodToolStripMenuItem_Click);
			//
			// gyroCalculateToolStripMenuItem
			//
			gyroCalculateToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				calculateSchulerMeansToolStripMenuItem,
				calculateTransitMethodToolStripMenuItem});
			gyroCalculateToolStripMenuItem.Image = ImageResources.GetBitmap83();
			gyroCalculateToolStripMenuItem.Name = "gyroCalculateToolStripMenuItem";
			gyroCalculateToolStripMenuItem.Size = new Size(123, 22);
			gyroCalculateToolStripMenuItem.Text = Resources.Calculate;
			//
			// calculateSchulerMeansToolStripMenuItem
			//
			calculateSchulerMeansToolStripMenuItem.Name = "calculateSchulerMeansToolStripMenuItem";
			calculateSchulerMeansToolStripMenuItem.Size = new Size(151, 22);
			calculateSchulerMeansToolStripMenuItem.Text = Resources.SchulerMeans;
			calculateSchulerMeansToolStripMenuItem.Click += new EventHandler(calculateSchulerMeansToolStripMenuItem_Click);
			//
			// calculateTransitMethodToolStripMenuItem
			//
			calculateTransitMethodToolStripMenuItem.Name = "calculateTransitMethodToolStripMenuItem";
			calculateTransitMethodToolStripMenuItem.Size = new Size(151, 22);
			calculateTransitMethodToolStripMenuItem.Text = Resources.TransitMethod;
			calculateTransitMethodToolStripMenuItem.Click += new EventHandler(calculateTransitMethodToolStripMenuItem_Click);
			//
			// plotToolStripMenuItem
			//
			plotToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				plotControlGridToolStripMenuItem});
			plotToolStripMenuItem.Name = "plotToolStripMenuItem";
			plotToolStripMenuItem.Size = new Size(40, 20);
			plotToolStripMenuItem.Text = Resources.Plot;
			//
			// plotControlGridToolStripMenuItem
			//
			plotControlGridToolStripMenuItem.Image = (Image)resources.GetObject("plotControlGridToolStripMenuItem.Image");
			plotControlGridToolStripMenuItem.Name = "plotControlGridToolStripMenuItem";
			plotControlGridToolStripMenuItem.Size = new Size(158, 22);
			plotControlGridToolStripMenuItem.Text = Resources.PlotControlGrid;
			plotControlGridToolStripMenuItem.Click += new EventHandler(plotControlGridToolStripMenuItem_Click);
			//
			// toolsToolStripMenuItem
			//
			toolsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				reservedToolToolStripMenuItem});
			toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
			toolsToolStripMenuItem.Size = new Size(46, 20);
			toolsToolStripMenuItem.Text = Resources.Tools;
			toolsToolStripMenuItem.Visible = false;
			//
			// reservedToolToolStripMenuItem
			//
			reservedToolToolStripMenuItem.Image = ImageResources.GetBitmap82();
			reservedToolToolStripMenuItem.Name = "reservedToolToolStripMenuItem";
			reservedToolToolStripMenuItem.Size = new Size(201, 22);
			reservedToolToolStripMenuItem.Text = Resources.ReservedToolMenu;
			reservedToolToolStripMenuItem.Click += new EventHandler(reservedToolToolStripMenuItem_Click);
			//
			// helpToolStripMenuItem
			//
			helpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				documentationToolStripMenuItem,
				toolStripSeparator4,
				aboutToolStripMenuItem});
			helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			helpToolStripMenuItem.Size = new Size(44, 20);
			helpToolStripMenuItem.Text = Resources.Help;
			//
			// documentationToolStripMenuItem
			//
			documentationToolStripMenuItem.Image = ImageResources.GetBitmap37();
			documentationToolStripMenuItem.Name = "documentationToolStripMenuItem";
			documentationToolStripMenuItem.Size = new Size(122, 22);
			documentationToolStripMenuItem.Text = Resources.Documentation;
			documentationToolStripMenuItem.Click += new EventHandler(documentationToolStripMenuItem_Click);
			//
			// toolStripSeparator4
			//
			toolStripSeparator4.Name = "toolStripSeparator4";
			toolStripSeparator4.Size = new Size(119, 6);
			//
			// aboutToolStripMenuItem
			//
			aboutToolStripMenuItem.Image = ImageResources.GetBitmap46();
			aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			aboutToolStripMenuItem.Size = new Size(122, 22);
			aboutToolStripMenuItem.Text = Resources.About;
			aboutToolStripMenuItem.Click += new EventHandler(aboutToolStripMenuItem_Click);
			//
			// toolStrip1
			//
			toolStrip1.ImageScalingSize = new Size(32, 32);
			toolStrip1.Items.AddRange(new ToolStripItem[] {
				btnTraverse,
				btnOffsets,
				btnReservedCalculation,
				btnJoin,
				btnReservedTool,
				btnLineFromStart,
				btnLine,
				btnPillars,
				btnContours,
				btnOfflineMining,
				btnCreateSurface,
				btnSurfaceFromStrings,
				btnCutAndFill,
				btnMeasure,
				btnAreaReport,
				btnPrint});
			toolStrip1.Location = new Point(0, 0);
			toolStrip1.Name = "toolStrip1";
			toolStrip1.Size = new Size(531, 25);
			toolStrip1.TabIndex = 2;
			toolStrip1.Visible = false;
			//
			// btnTraverse
			//
			btnTraverse.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnTraverse.Image = ImageResources.GetBitmap87();
			btnTraverse.ImageTransparentColor = Color.White;
			btnTraverse.Name = "btnTraverse";
			btnTraverse.Size = new Size(36, 22);
			btnTraverse.Text = Resources.Traverse;
			btnTraverse.Click += new EventHandler(btnTraverse_Click);
			//
			// btnOffsets
			//
			btnOffsets.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnOffsets.Image = ImageResources.GetBitmap65();
			btnOffsets.ImageTransparentColor = Color.White;
			btnOffsets.Name = "btnOffsets";
			btnOffsets.Size = new Size(36, 22);
			btnOffsets.Text = Resources.TapeOffset;
			btnOffsets.Click += new EventHandler(btnOffsets_Click);
			//
			// btnReservedCalculation
			//
			btnReservedCalculation.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnReservedCalculation.Image = ImageResources.GetBitmap77();
			btnReservedCalculation.ImageTransparentColor = Color.White;
			btnReservedCalculation.Name = "btnReservedCalculation";
			btnReservedCalculation.Size = new Size(36, 22);
			btnReservedCalculation.Text = Resources.ReservedCalculation;
			btnReservedCalculation.Visible = false;
			btnReservedCalculation.Click += new EventHandler(btnReservedCalculation_Click);
			//
			// btnJoin
			//
			btnJoin.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnJoin.Image = ImageResources.GetBitmap50();
			btnJoin.ImageTransparentColor = Color.White;
			btnJoin.Name = "btnJoin";
			btnJoin.Size = new Size(36, 22);
			btnJoin.Text = Resources.Join;
			btnJoin.Click += new EventHandler(join_Click);
			//
			// btnReservedTool
			//
			btnReservedTool.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnReservedTool.Image = ImageResources.GetBitmap82();
			btnReservedTool.ImageTransparentColor = Color.White;
			btnReservedTool.Name = "btnReservedTool";
			btnReservedTool.Size = new Size(36, 22);
			btnReservedTool.Text = Resources.ReservedTool;
			btnReservedTool.Visible = false;
			btnReservedTool.Click += new EventHandler(btnReservedTool_Click);
			//
			// btnLineFromStart
			//
			btnLineFromStart.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnLineFromStart.Image = ImageResources.GetBitmap52();
			btnLineFromStart.ImageTransparentColor = Color.White;
			btnLineFromStart.Name = "btnLineFromStart";
			btnLineFromStart.Size = new Size(36, 22);
			btnLineFromStart.Text = Resources.LineFromStart;
			btnLineFromStart.Click += new EventHandler(btnLineFromStart_Click);
			//
			// btnLine
			//
			btnLine.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnLine.Image = ImageResources.GetBitmap51();
			btnLine.ImageTransparentColor = Color.Magenta;
			btnLine.Name = "btnLine";
			btnLine.Size = new Size(36, 22);
			btnLine.Text = Resources.MakeLineButton;
			btnLine.Click += new EventHandler(btnLine_Click);
			//
			// btnPillars
			//
			btnPillars.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnPillars.Image = ImageResources.GetBitmap53();
			btnPillars.ImageTransparentColor = Color.Magenta;
			btnPillars.Name = "btnPillars";
			btnPillars.Size = new Size(36, 22);
			btnPillars.Text = Resources.PillarsButton;
			btnPillars.Click += new EventHandler(btnPillars_Click);
			//
			// btnContours
			//
			btnContours.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnContours.Image = ImageResources.GetBitmap17();
			btnContours.ImageTransparentColor = Color.Magenta;
			btnContours.Name = "btnContours";
			btnContours.Size = new Size(36, 22);
			btnContours.Text = Resources.ContoursButton;
			btnContours.Click += new EventHandler(contours_Click);
			//
			// btnOfflineMining
			//
			btnOfflineMining.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnOfflineMining.Image = ImageResources.GetBitmap63();
			btnOfflineMining.ImageTransparentColor = Color.Magenta;
			btnOfflineMining.Name = "btnOfflineMining";
			btnOfflineMining.Size = new Size(36, 22);
			btnOfflineMining.Text = Resources.OfflineMining;
			btnOfflineMining.Click += new EventHandler(btnOfflineMining_Click);
			//
			// btnCreateSurface
			//
			btnCreateSurface.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnCreateSurface.Image = ImageResources.GetBitmap09();
			btnCreateSurface.ImageTransparentColor = Color.Magenta;
			btnCreateSurface.Name = "btnCreateSurface";
			btnCreateSurface.Size = new Size(36, 22);
			btnCreateSurface.Text = Resources.CreateSurfaceButton;
			btnCreateSurface.Click += new EventHandler(createSurface_Click);
			//
			// btnSurfaceFromStrings
			//
			btnSurfaceFromStrings.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnSurfaceFromStrings.Image = ImageResources.GetBitmap19();
			btnSurfaceFromStrings.ImageTransparentColor = Color.Magenta;
			btnSurfaceFromStrings.Name = "btnSurfaceFromStrings";
			btnSurfaceFromStrings.Size = new Size(36, 22);
			btnSurfaceFromStrings.Text = Resources.SurfaceFromStringsButton;
			btnSurfaceFromStrings.Click += new EventHandler(surfaceFromStrings_Click);
			//
			// btnCutAndFill
			//
			btnCutAndFill.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnCutAndFill.Image = ImageResources.GetBitmap20();
			btnCutAndFill.ImageTransparentColor = Color.Magenta;
			btnCutAndFill.Name = "btnCutAndFill";
			btnCutAndFill.Size = new Size(36, 22);
			btnCutAndFill.Text = Resources.CutAndFill;
			btnCutAndFill.Click += new EventHandler(cutAndFill_Click);
			//
			// btnMeasure
			//
			btnMeasure.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnMeasure.Image = (Image)resources.GetObject("btnMeasure.Image");
			btnMeasure.ImageTransparentColor = Color.Magenta;
			btnMeasure.Name = "btnMeasure";
			btnMeasure.Size = new Size(36, 22);
			btnMeasure.Text = Resources.MeasureButton;
			btnMeasure.Click += new EventHandler(btnMeasure_Click);
			//
			// btnAreaReport
			//
			btnAreaReport.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnAreaReport.Image = ImageResources.GetBitmap68();
			btnAreaReport.ImageTransparentColor = Color.Magenta;
			btnAreaReport.Name = "btnAreaReport";
			btnAreaReport.Size = new Size(36, 36);
			btnAreaReport.Text = Resources.AreaReport;
			btnAreaReport.Click += new EventHandler(areaReport_Click);
			//
			// btnPrint
			//
			btnPrint.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnPrint.Image = (Image)resources.GetObject("btnPrint.Image");
			btnPrint.ImageTransparentColor = Color.Magenta;
			btnPrint.Name = "btnPrint";
			btnPrint.Size = new Size(36, 36);
			btnPrint.Text = Resources.Print;
			btnPrint.Click += new EventHandler(btnPrint_Click);
			//
			// ucMain1
			//
			ucMain1.AppName = null;
			ucMain1.CurrentGroup = Resources.DefaultPegGroup;
			ucMain1.Dock = DockStyle.Fill;
			ucMain1.Graphics = null;
			ucMain1.Location = new Point(0, 0);
			ucMain1.Margin = new System.Windows.Forms.Padding(6);
			ucMain1.Name = "ucMain1";
			ucMain1.Size = new Size(719, 347);
			ucMain1.TabIndex = 3;
			//
			// ribbonControl1
			//
			ribbonControl1.ApplicationButtonDropDownControl = applicationMenu1;
			ribbonControl1.ApplicationButtonText = Resources.FileMenu;
			ribbonControl1.ApplicationCaption = Resources.AppName;
			ribbonControl1.ExpandCollapseItem.Id = 0;
			ribbonControl1.Items.AddRange(new BarItem[] {
				ribbonControl1.ExpandCollapseItem,
				ribbonControl1.SearchEditItem,
				barButtonItem4,
				barButtonItem5,
				barButtonItem6,
				barButtonItem7,
				barButtonItem8,
				barButtonItem9,
				barButtonItem11,
				barButtonItem12,
				barButtonItem13,
				barButtonItem14,
				barButtonItem15,
				barButtonItem16,
				barButtonItem17,
				barButtonItem18,
				barButtonItem19,
				barButtonItem20,
				barButtonItem21,
				barButtonItem22,
				barButtonItem23,
				barButtonItem24,
				barButtonItem25,
				barButtonItem26,
				barButtonItem27,
				barButtonItem28,
				barButtonItem29,
				barButtonItem30,
				barButtonItem31,
				barButtonItem32,
				barButtonItem33,
				barButtonItem34,
				barButtonItem35,
				barButtonItem36,
				barButtonItem37,
				barButtonItem38,
				barButtonItem39,
				barButtonItem40,
				barButtonItem41,
				barButtonItem42,
				barButtonItem43,
				barButtonItem44,
				barButtonItem45,
				barButtonItem47,
				barButtonItem49});
			ribbonControl1.Location = new Point(0, 0);
			ribbonControl1.MaxItemId = 48;
			ribbonControl1.Name = "ribbonControl1";
			ribbonControl1.Pages.AddRange(new RibbonPage[] {
				ribbonPage1,
				ribbonPage3,
				ribbonPage4,
				ribbonPage5,
				ribbonPage6,
				ribbonPage7});
			ribbonControl1.RibbonStyle = RibbonControlStyle.MacOffice;
			ribbonControl1.ShowApplicationButton = DefaultBoolean.True;
			ribbonControl1.ShowPageHeadersMode = ShowPageHeadersMode.ShowOnMultiplePages;
			ribbonControl1.ShowToolbarCustomizeItem = false;
			ribbonControl1.Size = new Size(719, 126);
			ribbonControl1.Toolbar.ShowCustomizeItem = false;
			ribbonControl1.ToolbarLocation = RibbonQuickAccessToolbarLocation.Hidden;
			//
			// applicationMenu1
			//
			applicationMenu1.ItemLinks.Add(barButtonItem11);
			applicationMenu1.ItemLinks.Add(barButtonItem19);
			applicationMenu1.ItemLinks.Add(barButtonItem26);
			applicationMenu1.MenuDrawMode = MenuDrawMode.LargeImagesText;
			applicationMenu1.Name = "applicationMenu1";
			applicationMenu1.Ribbon = ribbonControl1;
			//
			// barButtonItem11
			//
			barButtonItem11.Caption = Resources.SettingsText;
			barButtonItem11.Id = 10;
			barButtonItem11.ImageOptions.Image = ImageResources.GetBitmap41();
			barButtonItem11.Name = "barButtonItem11";
			barButtonItem11.RibbonStyle = RibbonItemStyles.SmallWithText;
			barButtonItem11.ItemClick += new ItemClickEventHandler(barButtonItem11_ItemClick);
			//
			// barButtonItem19
			//
			barButtonItem19.Caption = Resources.Print;
			barButtonItem19.Id = 18;
			barButtonItem19.ImageOptions.Image = ImageResources.GetBitmap76();
			barButtonItem19.Name = "barButtonItem19";
			barButtonItem19.RibbonStyle = RibbonItemStyles.SmallWithText;
			barButtonItem19.ItemClick += new ItemClickEventHandler(barButtonItem19_ItemClick);
			//
			// barButtonItem26
			//
			barButtonItem26.Caption = Resources.Close;
			barButtonItem26.Id = 25;
			barButtonItem26.ImageOptions.Image = ImageResources.GetBitmap34();
			barButtonItem26.Name = "barButtonItem26";
			barButtonItem26.RibbonStyle = RibbonItemStyles.SmallWithText;
			barButtonItem26.ItemClick += new ItemClickEventHandler(barButtonItem26_ItemClick);
			//
			// barButtonItem4
			//
			barButtonItem4.Caption = Resources.EditPegs;
			barButtonItem4.Id = 4;
			barButtonItem4.ImageOptions.SvgImage = ImageResources.GetSvgImage16();
			barButtonItem4.Name = "barButtonItem4";
			barButtonItem4.RibbonStyle = RibbonItemStyles.SmallWithText;
			barButtonItem4.ItemClick += new ItemClickEventHandler(barButtonItem4_ItemClick);
			//
			// barButtonItem5
			//
			barButtonItem5.Caption = Resources.DoubleSetup;
			barButtonItem5.Id = 5;
			barButtonItem5.ImageOptions.SvgImage = ImageResources.GetSvgImage14();
			barButtonItem5.Name = "barButtonItem5";
			barButtonItem5.RibbonStyle = RibbonItemStyles.SmallWithText;
			barButtonItem5.ItemClick += new ItemClickEventHandler(barButtonItem5_ItemClick);
			//
			// barButtonItem6
			//
			barButtonItem6.Caption = Resources.DoubleButton;
			barButtonItem6.Id = 6;
			barButtonItem6.ImageOptions.SvgImage = ImageResources.GetSvgImage12();
			barButtonItem6.Name = "barButtonItem6";
			barButtonItem6.RibbonStyle = RibbonItemStyles.SmallWithText;
			barButtonItem6.ItemClick += new ItemClickEventHandler(barButtonItem6_ItemClick);
			//
			// barButtonItem7
			//
			barButtonItem7.Caption = Resources.ReservedSetup;
			barButtonItem7.Id = 7;
			barButtonItem7.Name = "barButtonItem7";
			barButtonItem7.Visibility = BarItemVisibility.Never;
			barButtonItem7.ItemClick += new ItemClickEventHandler(barButtonItem7_ItemClick);
			//
			// barButtonItem8
			//
			barButtonItem8.Caption = Resources.SingleButtonSetup;
			barButtonItem8.Id = 8;
			barButtonItem8.ImageOptions.SvgImage = ImageResources.GetSvgImage10();
			barButtonItem8.Name = "barButtonItem8";
			barButtonItem8.RibbonStyle = RibbonItemStyles.SmallWithText;
			barButtonItem8.ItemClick += new ItemClickEventHandler(barButtonItem8_ItemClick);
			//
			// barButtonItem9
			//
			barButtonItem9.Caption = Resources.PolarSetup;
			barButtonItem9.Id = 9;
			barButtonItem9.ImageOptions.SvgImage = ImageResources.GetSvgImage15();
			barButtonItem9.Name = "barButtonItem9";
			barButtonItem9.RibbonStyle = RibbonItemStyles.SmallWithText;
			barButtonItem9.ItemClick += new ItemClickEventHandler(barButtonItem9_ItemClick);
			//
			// barButtonItem12
			//
			barButtonItem12.Caption = Resources.ImportPointsCsv;
			barButtonItem12.Id = 11;
			barButtonItem12.ImageOptions.Image = ImageResources.GetBitmap29();
			barButtonItem12.Name = "barButtonItem12";
			barButtonItem12.ItemClick += new ItemClickEventHandler(barButtonItem12_ItemClick);
			//
			// barButtonItem13
			//
			barButtonItem13.Caption = Resources.ImportXyz;
			barButtonItem13.Id = 12;
			barButtonItem13.ImageOptions.Image = ImageResources.GetBitmap45();
			barButtonItem13.Name = "barButtonItem13";
			barButtonItem13.ItemClick += new ItemClickEventHandler(barButtonItem13_ItemClick);
			//
			// barButtonItem14
			//
			barButtonItem14.Caption = Resources.ImportFromInstrument;
			barButtonItem14.Id = 13;
			barButtonItem14.ImageOptions.Image = ImageResources.GetBitmap83();
			barButtonItem14.Name = "barButtonItem14";
			barButtonItem14.ItemClick += new ItemClickEventHandler(barButtonItem14_ItemClick);
			//
			// barButtonItem15
			//
			barButtonItem15.Caption = Resources.ImportDatamineCaption;
			barButtonItem15.Id = 14;
			barButtonItem15.ImageOptions.Image = ImageResources.GetBitmap23();
			barButtonItem15.Name = "barButtonItem15";
			barButtonItem15.ItemClick += new ItemClickEventHandler(barButtonItem15_ItemClick);
			//
			// barButtonItem16
			//
			barButtonItem16.Caption = Resources.ImportSurpac;
			barButtonItem16.Id = 15;
			barButtonItem16.ImageOptions.Image = ImageResources.GetBitmap84();
			barButtonItem16.Name = "barButtonItem16";
			barButtonItem16.ItemClick += new ItemClickEventHandler(barButtonItem16_ItemClick);
			//
			// barButtonItem17
			//
			barButtonItem17.Caption = Resources.ImportModelMaker;
			barButtonItem17.Id = 16;
			barButtonItem17.ImageOptions.Image = ImageResources.GetBitmap60();
			barButtonItem17.Name = "barButtonItem17";
			barButtonItem17.ItemClick += new ItemClickEventHandler(barButtonItem17_ItemClick);
			//
			// barButtonItem18
			//
			barButtonItem18.Caption = Resources.ShowLevels;
			barButtonItem18.Id = 17;
			barButtonItem18.ImageOptions.Image = ImageResources.GetBitmap47();
			barButtonItem18.Name = "barButtonItem18";
			barButtonItem18.ItemClick += new ItemClickEventHandler(barButtonItem18_ItemClick);
			//
			// barButtonItem20
			//
			barButtonItem20.Caption = Resources.Traverse;
			barButtonItem20.Id = 19;
			barButtonItem20.ImageOptions.Image = ImageResources.GetBitmap87();
			barButtonItem20.Name = "barButtonItem20";
			barButtonItem20.ItemClick += new ItemClickEventHandler(barButtonItem20_ItemClick);
			//
			// barButtonItem21
			//
			barButtonItem21.Caption = Resources.Offsets;
			barButtonItem21.Id = 20;
			barButtonItem21.ImageOptions.Image = ImageResources.GetBitmap65();
			barButtonItem21.Name = "barButtonItem21";
			barButtonItem21.ItemClick += new ItemClickEventHandler(barButtonItem21_ItemClick);
			//
			// barButtonItem22
			//
			barButtonItem22.Caption = Resources.ReservedCalculation;
			barButtonItem22.Id = 21;
			barButtonItem22.ImageOptions.Image = ImageResources.GetBitmap77();
			barButtonItem22.Name = "barButtonItem22";
			barButtonItem22.Visibility = BarItemVisibility.Never;
			barButtonItem22.ItemClick += new ItemClickEventHandler(barButtonItem22_ItemClick);
			//
			// barButtonItem23
			//
			barButtonItem23.Caption = Resources.Join;
			barButtonItem23.Id = 22;
			barButtonItem23.ImageOptions.Image = ImageResources.GetBitmap50();
			barButtonItem23.Name = "barButtonItem23";
			barButtonItem23.ItemClick += new ItemClickEventHandler(barButtonItem23_ItemClick);
			//
			// barButtonItem24
			//
			barButtonItem24.Caption = Resources.Measure;
			barButtonItem24.Id = 23;
			barButtonItem24.ImageOptions.Image = ImageResources.GetBitmap58();
			barButtonItem24.Name = "barButtonItem24";
			barButtonItem24.ItemClick += new ItemClickEventHandler(barButtonItem24_ItemClick);
			//
			// barButtonItem25
			//
			barButtonItem25.Caption = Resources.AreaReport;
			barButtonItem25.Id = 24;
			barButtonItem25.ImageOptions.Image = ImageResources.GetBitmap68();
			barButtonItem25.Name = "barButtonItem25";
			barButtonItem25.ItemClick += new ItemClickEventHandler(barButtonItem25_ItemClick);
			//
			// barButtonItem27
			//
			barButtonItem27.Caption = Resources.CreateSurface;
			barButtonItem27.Id = 26;
			barButtonItem27.ImageOptions.Image = ImageResources.GetBitmap10();
			barButtonItem27.Name = "barButtonItem27";
			barButtonItem27.ItemClick += new ItemClickEventHandler(barButtonItem27_ItemClick);
			//
			// barButtonItem28
			//
			barButtonItem28.Caption = Resources.SurfaceFromStrings;
			barButtonItem28.Id = 27;
			barButtonItem28.ImageOptions.Image = ImageResources.GetBitmap11();
			barButtonItem28.Name = "barButtonItem28";
			barButtonItem28.ItemClick += new ItemClickEventHandler(barButtonItem28_ItemClick);
			//
			// barButtonItem29
			//
			barButtonItem29.Caption = Resources.Contours;
			barButtonItem29.Id = 28;
			barButtonItem29.ImageOptions.Image = ImageResources.GetBitmap18();
			barButtonItem29.Name = "barButtonItem29";
			barButtonItem29.ItemClick += new ItemClickEventHandler(barButtonItem29_ItemClick);
			//
			// barButtonItem30
			//
			barButtonItem30.Caption = Resources.CutAndFill;
			barButtonItem30.Id = 29;
			barButtonItem30.ImageOptions.Image = ImageResources.GetBitmap21();
			barButtonItem30.Name = "barButtonItem30";
			barButtonItem30.ItemClick += new ItemClickEventHandler(barButtonItem30_ItemClick);
			//
			// barButtonItem31
			//
			barButtonItem31.Caption = Resources.CalibrateSchulerMeans;
			barButtonItem31.Id = 30;
			barButtonItem31.ImageOptions.SvgImage = ImageResources.GetSvgImage09();
			barButtonItem31.Name = "barButtonItem31";
			barButtonItem31.RibbonStyle = RibbonItemStyles.SmallWithText;
			barButtonItem31.ItemClick += new ItemClickEventHandler(barButtonItem31_ItemClick);
			//
			// barButtonItem32
			//
			barButtonItem32.Caption = Resources.CalibrateTransitMethod;
			barButtonItem32.Id = 31;
			barButtonItem32.ImageOptions.SvgImage = ImageResources.GetSvgImage08();
			barButtonItem32.Name = "barButtonItem32";
			barButtonItem32.RibbonStyle = RibbonItemStyles.SmallWithText;
			barButtonItem32.ItemClick += new ItemClickEventHandler(barButtonItem32_ItemClick);
			//
			// barButtonItem33
			//
			barButtonItem33.Caption = Resources.CalculateSchulerMeans;
			barButtonItem33.Id = 32;
			barButtonItem33.ImageOptions.SvgImage = ImageResources.GetSvgImage05();
			barButtonItem33.Name = "barButtonItem33";
			barButtonItem33.RibbonStyle = RibbonItemStyles.SmallWithText;
			barButtonItem33.ItemClick += new ItemClickEventHandler(barButtonItem33_ItemClick);
			//
			// barButtonItem34
			//
			barButtonItem34.Caption = Resources.CalculateTransitMethod;
			barButtonItem34.Id = 33;
			barButtonItem34.ImageOptions.SvgImage = ImageResources.GetSvgImage02();
			barButtonItem34.Name = "barButtonItem34";
			barButtonItem34.RibbonStyle = RibbonItemStyles.SmallWithText;
			barButtonItem34.ItemClick += new ItemClickEventHandler(barButtonItem34_ItemClick);
			//
			// barButtonItem35
			//
			barButtonItem35.Caption = Resources.Documentation;
			barButtonItem35.Id = 34;
			barButtonItem35.ImageOptions.Image = ImageResources.GetBitmap37();
			barButtonItem35.Name = "barButtonItem35";
			barButtonItem35.ItemClick += new ItemClickEventHandler(barButtonItem35_ItemClick);
			//
			// barButtonItem36
			//
			barButtonItem36.Caption = Resources.About;
			barButtonItem36.Id = 35;
			barButtonItem36.ImageOptions.Image = ImageResources.GetBitmap46();
			barButtonItem36.Name = "barButtonItem36";
			barButtonItem36.ItemClick += new ItemClickEventHandler(barButtonItem36_ItemClick);
			//
			// barButtonItem37
			//
			barButtonItem37.Caption = Resources.PlotGrid;
			barButtonItem37.Id = 36;
			barButtonItem37.ImageOptions.Image = ImageResources.GetBitmap71();
			barButtonItem37.Name = "barButtonItem37";
			barButtonItem37.ItemClick += new ItemClickEventHandler(barButtonItem37_ItemClick);
			//
			// barButtonItem38
			//
			barButtonItem38.Caption = Resources.OfflineMining;
			barButtonItem38.Id = 37;
			barButtonItem38.ImageOptions.Image = ImageResources.GetBitmap64();
			barButtonItem38.Name = "barButtonItem38";
			barButtonItem38.ItemClick += new ItemClickEventHandler(barButtonItem38_ItemClick);
			//
			// barButtonItem39
			//
			barButtonItem39.Caption = Resources.ReservedTool;
			barButtonItem39.Id = 38;
			barButtonItem39.ImageOptions.Image = ImageResources.GetBitmap82();
			barButtonItem39.Name = "barButtonItem39";
			barButtonItem39.Visibility = BarItemVisibility.Never;
			barButtonItem39.ItemClick += new ItemClickEventHandler(barButtonItem39_ItemClick);
			//
			// barButtonItem40
			//
			barButtonItem40.Caption = Resources.MakeLine;
			barButtonItem40.Id = 39;
			barButtonItem40.ImageOptions.Image = ImageResources.GetBitmap51();
			barButtonItem40.Name = "barButtonItem40";
			barButtonItem40.ItemClick += new ItemClickEventHandler(barButtonItem40_ItemClick);
			//
			// barButtonItem41
			//
			barButtonItem41.Caption = Resources.LineFromStart;
			barButtonItem41.Id = 40;
			barButtonItem41.ImageOptions.Image = ImageResources.GetBitmap52();
			barButtonItem41.Name = "barButtonItem41";
			barButtonItem41.ItemClick += new ItemClickEventHandler(barButtonItem41_ItemClick);
			//
			// barButtonItem42
			//
			barButtonItem42.Caption = Resources.MakePillars;
			barButtonItem42.Id = 41;
			barButtonItem42.ImageOptions.Image = ImageResources.GetBitmap53();
			barButtonItem42.Name = "barButtonItem42";
			barButtonItem42.ItemClick += new ItemClickEventHandler(barButtonItem42_ItemClick);
			//
			// barButtonItem43
			//
			barButtonItem43.Caption = Resources.LineSetup;
			barButtonItem43.Id = 42;
			barButtonItem43.ImageOptions.SvgImage = ImageResources.GetSvgImage11();
			barButtonItem43.Name = "barButtonItem43";
			barButtonItem43.RibbonStyle = RibbonItemStyles.SmallWithText;
			barButtonItem43.ItemClick += new ItemClickEventHandler(barButtonItem43_ItemClick);
			//
			// barButtonItem44
			//
			barButtonItem44.Caption = Resources.TapeOffset;
			barButtonItem44.Id = 43;
			barButtonItem44.ImageOptions.Image = (Image)resources.GetObject("barButtonItem44.ImageOptions.Image");
			barButtonItem44.ImageOptions.LargeImage = (Image)resources.GetObject("barButtonItem44.ImageOptions.LargeImage");
			barButtonItem44.Name = "barButtonItem44";
			barButtonItem44.RibbonStyle = RibbonItemStyles.SmallWithText;
			barButtonItem44.ItemClick += new ItemClickEventHandler(barButtonItem44_ItemClick);
			//
			// barButtonItem45
			//
			barButtonItem45.Caption = Resources.Profiles;
			barButtonItem45.Id = 44;
			barButtonItem45.ImageOptions.SvgImage = (SvgImage)resources.GetObject("barButtonItem45.ImageOptions.SvgImage");
			barButtonItem45.Name = "barButtonItem45";
			barButtonItem45.RibbonStyle = RibbonItemStyles.SmallWithText;
			barButtonItem45.ItemClick += new ItemClickEventHandler(barButtonItem45_ItemClick);
			//
			// barButtonItem47
			//
			barButtonItem47.Caption = Resources.FreeStation;
			barButtonItem47.Id = 45;
			barButtonItem47.ImageOptions.SvgImage = ImageResources.GetSvgImage13();
			barButtonItem47.Name = "barButtonItem47";
			barButtonItem47.RibbonStyle = RibbonItemStyles.SmallWithText;
			barButtonItem47.ItemClick += new ItemClickEventHandler(barButtonItem47_ItemClick);
			//
			// ribbonPage1
			//
			ribbonPage1.Groups.AddRange(new RibbonPageGroup[] {
				ribbonPageGroup1});
			ribbonPage1.Name = "ribbonPage1";
			ribbonPage1.Text = Resources.Setup;
			//
			// ribbonPageGroup1
			//
			ribbonPageGroup1.ItemLinks.Add(barButtonItem4);
			ribbonPageGroup1.ItemLinks.Add(barButtonItem5);
			ribbonPageGroup1.ItemLinks.Add(barButtonItem6);
			ribbonPageGroup1.ItemLinks.Add(barButtonItem7);
			ribbonPageGroup1.ItemLinks.Add(barButtonItem8);
			ribbonPageGroup1.ItemLinks.Add(barButtonItem9);
			ribbonPageGroup1.ItemLinks.Add(barButtonItem43);
			ribbonPageGroup1.ItemLinks.Add(barButtonItem47);
			ribbonPageGroup1.Name = "ribbonPageGroup1";
			ribbonPageGroup1.Text = Resources.SetupGroup;
			//
			// ribbonPage3
			//
			ribbonPage3.Groups.AddRange(new RibbonPageGroup[] {
				ribbonPageGroup4});
			ribbonPage3.Name = "ribbonPage3";
			ribbonPage3.Text = Resources.ImportPage;
			//
			// ribbonPageGroup4
			//
			ribbonPageGroup4.ItemLinks.Add(barButtonItem12);
			ribbonPageGroup4.ItemLinks.Add(barButtonItem13);
			ribbonPageGroup4.ItemLinks.Add(barButtonItem14);
			ribbonPageGroup4.ItemLinks.Add(barButtonItem15);
			ribbonPageGroup4.ItemLinks.Add(barButtonItem16);
			ribbonPageGroup4.ItemLinks.Add(barButtonItem17);
			ribbonPageGroup4.ItemLinks.Add(barButtonItem18);
			ribbonPageGroup4.Name = "ribbonPageGroup4";
			ribbonPageGroup4.Text = Resources.ImportPage;
			//
			// ribbonPage4
			//
			ribbonPage4.Groups.AddRange(new RibbonPageGroup[] {
				ribbonPageGroup3,
				ribbonPageGroup5,
				ribbonPageGroup6});
			ribbonPage4.Name = "ribbonPage4";
			ribbonPage4.Text = Resources.Calculations;
			//
			// ribbonPageGroup3
			//
			ribbonPageGroup3.ItemLinks.Add(barButtonItem20);
			ribbonPageGroup3.ItemLinks.Add(barButtonItem21);
			ribbonPageGroup3.ItemLinks.Add(barButtonItem22);
			ribbonPageGroup3.ItemLinks.Add(barButtonItem23);
			ribbonPageGroup3.ItemLinks.Add(barButtonItem24);
			ribbonPageGroup3.ItemLinks.Add(barButtonItem25);
			ribbonPageGroup3.ItemLinks.Add(barButtonItem44);
			ribbonPageGroup3.Name = "ribbonPageGroup3";
			ribbonPageGroup3.Text = Resources.Calculations;
			//
			// ribbonPageGroup5
			//
			ribbonPageGroup5.ItemLinks.Add(barButtonItem31);
			ribbonPageGroup5.ItemLinks.Add(barButtonItem32);
			ribbonPageGroup5.Name = "ribbonPageGroup5";
			ribbonPageGroup5.Text = Resources.GyroCalibration;
			//
			// ribbonPageGroup6
			//
			ribbonPageGroup6.ItemLinks.Add(barButtonItem33);
			ribbonPageGroup6.ItemLinks.Add(barButtonItem34);
			ribbonPageGroup6.Name = "ribbonPageGroup6";
			ribbonPageGroup6.Text = Resources.GyroCalculation;
			//
			// ribbonPage5
			//
			ribbonPage5.Groups.AddRange(new RibbonPageGroup[] {
				ribbonPageGroup2});
			ribbonPage5.Name = "ribbonPage5";
			ribbonPage5.Text = Resources.Surfaces;
			//
			// ribbonPageGroup2
			//
			ribbonPageGroup2.ItemLinks.Add(barButtonItem27);
			ribbonPageGroup2.ItemLinks.Add(barButtonItem28);
			ribbonPageGroup2.ItemLinks.Add(barButtonItem29);
			ribbonPageGroup2.ItemLinks.Add(barButtonItem45);
			ribbonPageGroup2.ItemLinks.Add(barButtonItem30);
			ribbonPageGroup2.Name = "ribbonPageGroup2";
			ribbonPageGroup2.Text = Resources.Surfaces;
			//
			// ribbonPage6
			//
			ribbonPage6.Groups.AddRange(new RibbonPageGroup[] {
				ribbonPageGroup8,
				ribbonPageGroup9});
			ribbonPage6.Name = "ribbonPage6";
			ribbonPage6.Text = Resources.PlanPage;
			//
			// ribbonPageGroup8
			//
			ribbonPageGroup8.ItemLinks.Add(barButtonItem37);
			ribbonPageGroup8.ItemLinks.Add(barButtonItem38);
			ribbonPageGroup8.Name = "ribbonPageGroup8";
			ribbonPageGroup8.Text = Resources.Plot;
			//
			// ribbonPageGroup9
			//
			ribbonPageGroup9.ItemLinks.Add(barButtonItem41);
			ribbonPageGroup9.ItemLinks.Add(barButtonItem42);
			ribbonPageGroup9.ItemLinks.Add(barButtonItem49);
			ribbonPageGroup9.ItemLinks.Add(barButtonItem40);
			ribbonPageGroup9.ItemLinks.Add(barButtonItem39);
			ribbonPageGroup9.ItemLinks.Add(barButtonItem48);
			ribbonPageGroup9.Name = "ribbonPageGroup9";
			ribbonPageGroup9.Text = Resources.Tools;
			//
			// barButtonItem48
			//
			barButtonItem48.Caption = Resources.Annotate;
			barButtonItem48.Id = 46;
			barButtonItem48.ImageOptions.SvgImage = (SvgImage)resources.GetObject("barButtonItem48.ImageOptions.SvgImage");
			barButtonItem48.ImageOptions.SvgImageSize = new Size(16, 16);
			barButtonItem48.Name = "barButtonItem48";
			barButtonItem48.ItemClick += new ItemClickEventHandler(barButtonItem48_ItemClick);
			//
			// ribbonPage7
			//
			ribbonPage7.Groups.AddRange(new RibbonPageGroup[] {
				ribbonPageGroup7});
			ribbonPage7.Name = "ribbonPage7";
			ribbonPage7.Text = Resources.Help;
			//
			// ribbonPageGroup7
			//
			ribbonPageGroup7.ItemLinks.Add(barButtonItem35);
			ribbonPageGroup7.ItemLinks.Add(barButtonItem36);
			ribbonPageGroup7.Name = "ribbonPageGroup7";
			ribbonPageGroup7.Text = Resources.Help;
			//
			// panel1
			//
			panel1.Controls.Add(ucMain1);
			panel1.Dock = DockStyle.Fill;
			panel1.Location = new Point(0, 126);
			panel1.Name = "panel1";
			panel1.Size = new Size(719, 347);
			panel1.TabIndex = 5;
			//
			// barButtonItem46
			//
			barButtonItem46.Caption = Resources.FreeStation;
			barButtonItem46.Id = 45;
			barButtonItem46.ImageOptions.SvgImage = ImageResources.GetSvgImage13();
			barButtonItem46.Name = "barButtonItem46";
			barButtonItem46.RibbonStyle = RibbonItemStyles.SmallWithText;
			//
			// barButtonItem49
			//
			barButtonItem49.Caption = Resources.DigOut;
			barButtonItem49.Id = 47;
			barButtonItem49.ImageOptions.SvgImage = (SvgImage)resources.GetObject("barButtonItem49.ImageOptions.SvgImage");
			barButtonItem49.Name = "barButtonItem49";
			barButtonItem49.RibbonStyle = RibbonItemStyles.SmallWithText;
			toolTipTitleItem1.Text = Resources.DigOut;
			toolTipItem1.Text = Resources.DigOutTip;
			superToolTip1.Items.Add(toolTipTitleItem1);
			superToolTip1.Items.Add(toolTipItem1);
			barButtonItem49.SuperTip = superToolTip1;
			//
			// ucMainForm
			//
			AutoScaleMode = AutoScaleMode.None;
			Controls.Add(panel1);
			Controls.Add(ribbonControl1);
			Controls.Add(toolStrip1);
			Controls.Add(menuStrip1);
			Name = "ucMainForm";
			Size = new Size(719, 473);
			Load += new EventHandler(loadingToolStripMenuItem_Click);
			menuStrip1.ResumeLayout(false);
			menuStrip1.PerformLayout();
			toolStrip1.ResumeLayout(false);
			toolStrip1.PerformLayout();
			((ISupportInitialize)ribbonControl1).EndInit();
			((ISupportInitialize)applicationMenu1).EndInit();
			panel1.ResumeLayout(false);
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
