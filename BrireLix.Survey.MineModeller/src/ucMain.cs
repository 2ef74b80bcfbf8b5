/*
 * Runs the main survey and mine-modelling screen. One shared MineModellerData set is bound to the
 * peg, job, group, type and workplace controls, and a status strip carries progress and a cancel
 * button. Commands come in through the Handle*, View*, Import* and Show* methods: they either
 * build an editor control and hand it to SetCurrentEditor, which closes the open editor first, or
 * they draw geometry straight into the IGraphics drawing. Data moves through a DAL chosen by name
 * in settings. LoadMetaData, LoadSettings and LoadTemplates fill the shared tables, setting
 * CurrentGroup loads the pegs of one group, and btnSave_Click writes changes back after an admin
 * check. The Datamine, Surpac and ModelMaker imports reproject coordinates when both the source
 * and the drawing projections are known. StatusMsg and SetProgressPercentage pump the message
 * loop, so the label, progress bar and cancel button keep updating during long work.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Security.Principal;
using System.Windows.Forms;
using BrireLix.Survey.MineModellerGAL;
using System.Drawing;
using BrireLix.Spatial;
using BrireLix.Survey.MineModellerSurveyCalcs;
using BrireLix.Survey.MineModeller.Controls;
using BrireLix.Instruments;
using BrireLix.Spatial.VU;
using System.Drawing.Drawing2D;
using BrireLix.Survey.MineModellerDAL;
using System.Data.OleDb;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;

namespace BrireLix.Survey.MineModeller
{
    /// <summary>
    /// Main control for the survey and mine modelling system
    /// </summary>

    public partial class ucMain : UserControl, IEditContainer
    {
        /// <summary>
        /// Shared data set returned by MineModellerData.GetData. The constructor binds its tables
        /// to the child controls, so every tab and editor works on these same rows, and ClearData,
        /// the loads and the saves all act on it in place.
        /// </summary>
        MineModellerData data = MineModellerData.GetData();

        private BrireLix.Survey.MineModellerGAL.IGraphics graphics;
        private string appName;

        /// <summary>
        /// The one editor control docked over the tabs, or null when none is open. Each Handle*
        /// method checks its runtime type to decide whether a new editor is needed, and only
        /// SetCurrentEditor changes it.
        /// </summary>
        private UserControl currentEditor;
        /// <summary>
        /// True while the Functions tab is in edit mode. SetSaveMode keeps it in step with the
        /// Save/Load Settings button text, the Cancel button and the AllowEdits flags of the three
        /// settings grids.
        /// </summary>
        private bool editing;
        /// <summary>
        /// Open Datamine coordinate file used while wireframes are imported. GetDataMineCoordinate
        /// reads from it using the X, Y and Z column ordinals stored in the three fields below, so
        /// DoImportDataMineWireframes must set all four before it looks up any triangle corner.
        /// </summary>
        private DatamineAccessor datamineAccessor;
        private int xColumn = -1;
        private int yColumn = -1;
        private int zColumn = -1;
        /// <summary>
        /// Constructor - initialise the object and create the child controls and link data
        /// </summary>
        public ucMain()
        {
            // Must run first, because the binding and SetContainer calls below use the child
            // controls that the designer code creates.
            InitializeComponent();

            // Each child grid gets its own table of the shared data set. Later loads refill these
            // tables in place, so the bindings never need to be redone.
            peg1.Data = data.Peg;
            ucWorkplace1.Data = data.Workplace;
            pegJobs1.Data = data.PegJob;
            offsetJobs1.Data = data.PointJob;
            ucPegGroups1.Data = data.PegGroup;
            ucPegTypes1.Data = data.PegType;

            // Registers this control as the edit container of every child view, so the views can
            // reach back into it for the DAL, the settings, the status bar and the editor slot.
            peg1.SetContainer(this);
            pegJobs1.SetContainer(this);
            ucWorkplace1.SetContainer(this);
            pegJobs1.SetContainer(this);
            ucPegGroups1.SetContainer(this);
            ucPegTypes1.SetContainer(this);
            offsetJobs1.SetContainer(this);
        }

        /// <summary>
        /// Graphics interface.
        /// </summary>
        public BrireLix.Survey.MineModellerGAL.IGraphics Graphics
        {
            get { return graphics; }
            // Moves the FileChanged subscription from the old drawing to the new one. Assigning
            // null only unsubscribes and leaves the projection label as it was.
            set
            {
                // Unsubscribing with a new delegate instance works because delegates with the same
                // target and method compare equal. Without this step the old drawing would keep
                // updating this control's label.
                if (graphics != null)
                {
                    graphics.FileChanged -= new EventHandler(Graphics_FileChanged);
                }

                graphics = value;

                if (graphics != null)
                {
                    graphics.FileChanged += new EventHandler(Graphics_FileChanged);

                    // Refreshes the "Proj:" label at once, so it shows the new drawing's
                    // projection without waiting for the drawing to raise its first FileChanged
                    // event.
                    Graphics_FileChanged();
                }
            }
        }

        /// <summary>
        /// Application name
        /// </summary>
        public string AppName
        {
            get { return appName; }
            set { appName = value; }
        }

        /// <summary>
        /// The data for the application
        /// </summary>
        public BrireLix.Survey.MineModellerDAL.MineModellerData Data
        {
            get { return data; }
        }

        public void ClearData()
        {
            // Empties every table of the shared data set in memory. The store behind the DAL is
            // untouched.
            data.Clear();
        }

        /// <summary>
        /// Starts from the peg variance and tape offset defaults in application settings, then lets
        /// ErrorTolerances.FromString apply the text saved in the first Settings row. A missing
        /// row, or a null or empty ErrorSettings value, leaves the defaults in place.
        /// </summary>
        public ErrorTolerances GetErrorTolerances()
        {
            ErrorTolerances result = new ErrorTolerances();

            result.PegVarianceToleranceDefault = Properties.Settings.GetInstance().PegVarianceLimit;
            result.TapeOffsetToleranceDefault = Properties.Settings.GetInstance().TapeOffsetTolerance;

            // Only the first Settings row is read. Further rows are ignored.
            if (data.Settings.Rows.Count > 0)
            {
                MineModellerData.SettingsRow sr = data.Settings.Rows[0] as MineModellerData.SettingsRow;

                if ((!sr.IsErrorSettingsNull()) && (sr.ErrorSettings != string.Empty))
                {
                    result.FromString(((data.Settings.Rows[0])as MineModellerData.SettingsRow).ErrorSettings);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns a default AppSettings when there is no Settings row or its AppSettings text is
        /// null or empty. Otherwise the object is filled from that saved text, so every setting
        /// read through here comes from the loaded data, not from the local settings file.
        /// </summary>
        public AppSettings GetSettings()
        {
            AppSettings result = new AppSettings();

            if (data.Settings.Rows.Count > 0)
            {
                MineModellerData.SettingsRow sr = data.Settings.Rows[0] as MineModellerData.SettingsRow;

                if ((!sr.IsAppSettingsNull()) && (sr.AppSettings != string.Empty))
                {
                    result.FromString(sr.AppSettings);
                }
            }

            return result;
        }

        /// <summary>
        /// True only when the DAL name stored in local settings is one of the implementations
        /// registered in DALLoader.DALS.
        /// </summary>
        public bool DalConfigured()
        {
            return DALLoader.DALS.ContainsKey(Properties.Settings.GetInstance().DAL);
        }
        /// <summary>
        /// Returns the DAL to be used - either file, access or SQL
        /// </summary>
        /// <returns></returns>
        public IMineModellerDataAccess GetDAL()
        {
            // Looks the DAL up by its configured name. An unknown name throws, with a message that
            // includes AppName.
            string dalname = Properties.Settings.GetInstance().DAL;

            if (!DALLoader.DALS.ContainsKey(dalname))
            {
                throw new Exception("The DAL is not configured for the " + AppName + " program. You need to configure this.");
            }
            else
            {
                IMineModellerDataAccess result = DALLoader.DALS[dalname];
                // The connection string is copied onto the shared DAL instance on every call, so a
                // change to the setting takes effect the next time any load or save runs.
                result.ConnectionString = Properties.Settings.GetInstance().ConnectionString;

                // Removing the handler before adding it keeps exactly one DALProgress
                // subscription, even though GetDAL is called for every load and save and returns
                // the same dictionary instance each time.
                result.Progress -= new DALLoader.ProgressDelegate(DALProgress);
                result.Progress += new DALLoader.ProgressDelegate(DALProgress);

                return result;
            }
        }

        /// <summary>
        /// A peg counts as approved only when it has a PegJob row whose ApprovedBy is neither null
        /// nor an empty string.
        /// </summary>
        public bool IsPegApproved(BrireLix.Survey.MineModellerDAL.MineModellerData.PegRow pr)
        {
            if( pr.PegJobRow == null)
                return false;
            
            if( pr.PegJobRow.IsApprovedByNull())
                return false;
            
            return ( string.IsNullOrEmpty(pr.PegJobRow.ApprovedBy)? false : true);
        }

       /// <summary>
        /// Looks up for the approved peg row
        /// </summary>
        /// <param name="pegID"></param>
        /// <returns></returns>
       public BrireLix.Survey.MineModellerDAL.MineModellerData.PegRow LookupApprovedPeg( string pegID)
       {
         
        // Returns null when no ID is given or no group is selected. Pegs are found by the pair of
        // current group code and peg ID.
        if( pegID == null )
        return null;

        if( CurrentGroup == null )
        return null;

        // The lookup is limited to the current group, so the same peg ID in another group is never
        // returned.
        BrireLix.Survey.MineModellerDAL.MineModellerData.PegRow pr = data.Peg.FindByPegGroupCodePegID (CurrentGroup ,pegID);

        if( pr != null)
        {
        // need to check it is approved
        if( pr.PegJobRow == null)
        pr = null;
        else
        {
        if( pr.PegJobRow.IsApprovedByNull())
        pr = null;
        }
        }

        return pr;
       }

        /// <summary>
        /// Loads metadata through the DAL, then applies the saved CartesianToSurvey transform,
        /// rebuilds the group list and refreshes the peg view's projection. The tabs stay disabled
        /// until the finally block, so the user can't act on half-loaded tables.
        /// </summary>
        public void LoadMetaData()
        {
            try
            {
                this.tcCentral.Enabled = false;

                StatusMsg("Loading peg metadata");

                GetDAL().LoadMetaData(data);

                // Sets a static on the Peg survey-calc type, so the transform applies to every peg
                // calculation in the process, not just this control.
                BrireLix.Survey.MineModellerSurveyCalcs.Peg.CartesianToSurvey = GetSettings().CartesianToSurveyXForm;

                StatusMsg("Loaded peg metadata");

                // Rebuilds the group drop-down from the PegGroup rows that were just loaded.
                ReloadGroups();

                peg1.UpdatePegProj();
            }
            finally
            {
                // Runs even when the DAL throws, so a failed load never leaves the tabs disabled.
                this.tcCentral.Enabled = true;
            }
        }

        /// <summary>
        /// Reloads the templates through the DAL, with the tabs disabled while it runs.
        /// </summary>
        public void LoadTemplates()
        {
            try
            {
                this.tcCentral.Enabled = false;

                StatusMsg("Loading templates");

                IMineModellerDataAccess dal = GetDAL();

                // Clearing first means a reload replaces the template rows instead of adding to
                // them.
                data.Template.Clear();

                dal.LoadTemplates(data);

                StatusMsg("Loaded templates");
            }
            finally
            {
                this.tcCentral.Enabled = true;
            }
        }

        /// <summary>
        /// Loads the Settings table and applies its CartesianToSurvey transform straight away, so
        /// later peg calculations use the settings just loaded.
        /// </summary>
        public void LoadSettings()
        {
            try
            {
                this.tcCentral.Enabled = false;

                GetDAL().LoadSettings(data);

                // Same static assignment as in LoadMetaData. Whichever of the two runs last
                // decides the transform.
                BrireLix.Survey.MineModellerSurveyCalcs.Peg.CartesianToSurvey = GetSettings().CartesianToSurveyXForm;

                StatusMsg("Loaded settings");

            }
            finally
            {
                this.tcCentral.Enabled = true;
            }
        }

        /// <summary>
        /// Rebuilds the group drop-down with one item per PegGroup row, labelled with the group
        /// code.
        /// </summary>
        public void ReloadGroups()
        {
            cmbGroups.DropDownItems.Clear();

            bool blankNameFound = false;

            // Both branches add the code. A null group name only sets the flag that triggers the
            // warning after the loop, and the group stays selectable.
            foreach (MineModellerData.PegGroupRow pgr in data.PegGroup.Rows)
            {
                if (pgr.IsPegGroupNameNull())
                {
                    blankNameFound = true;
                    cmbGroups.DropDownItems.Add(pgr.PegGroupCode);
                }
                else
                {
                    cmbGroups.DropDownItems.Add(pgr.PegGroupCode);
                }
            }

            // One warning is shown however many names are null.
            if (blankNameFound)
            {
                MessageBox.Show("There was a blank name in the peg grouop name field! Please go in and fix it!");
            }
        }
        /// <summary>
        /// Loads the peg data for the current peg group
        /// </summary>
        public void LoadPegData()
        {
            // Empties the peg-related tables before anything else, so even when no group can be
            // loaded the previous group's pegs are gone.
            ClearPegData();

            // Skips the DAL when the drop-down shows a text starting with "{no peg groups", which
            // is not a real group code.
            if (cmbGroups.Text.StartsWith("{no peg groups"))
            {
                return;
            }

            try
            {
                this.tcCentral.Enabled = false;

                Cursor.Current = Cursors.WaitCursor;

                StatusMsg("Loading Peg Data for " + cmbGroups.Text + "...");

                // The drop-down text is used as the group code. The CurrentGroup setter writes
                // that text before it calls this method.
                GetDAL().LoadPegData(data, cmbGroups.Text);

                peg1.UpdatePegProj();

                StatusMsg("Loaded Peg Data for " + cmbGroups.Text);
            }
            finally
            {
                this.tcCentral.Enabled = true;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Clears down the pegs. Requires the user to click save to make it stick
        /// </summary>
        private void ClearPegData()
        {
            // Clears the point, peg and job tables in memory only. The same rows leave the store
            // only if the user then saves.
            data.Point.Clear();
            data.PointImport.Clear();
            data.PointJob.Clear();
            data.Peg.Clear();
            data.PegJobResult.Clear();
            data.PegImport.Clear();
            data.PegJob.Clear();

            // Lets the peg view refresh its projection data now that the peg tables are empty.
            peg1.UpdatePegProj();
        }

        /// <summary>
        /// Status message updates when reading the current DAL file.
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="val"></param>
        private void DALProgress(string msg, int val)
        {
            // DAL progress callback, hooked up in GetDAL. It forwards the message to the status
            // label and the value to the progress bar, where 0 or 100 hides the bar.
            StatusMsg(msg);
            SetProgressPercentage(val);
        }
        /// <summary>
        /// True when the user has changed the data since the last load/save.
        /// </summary>
        /// <returns></returns>
        public bool DataDirty ()
        {
            // GetChanges returns null when no row has been added, modified or deleted, so a null
            // result or an empty set both mean the data is clean.
            DataSet changes = data.GetChanges();

            return (changes != null) && (changes.Tables.Count > 0);
        }

        /// <summary>
        /// Opens the peg create and edit editor on the caller's list. Returns false when that
        /// editor is already open or the open editor refuses to close.
        /// </summary>
        public bool HandleNewEditPegs(  BrireLix.Survey.MineModellerSurveyCalcs.PegList list)
        {
            if ((currentEditor == null) || !(currentEditor is ucPegEditCreate))
            {
                ucPegEditCreate c = new ucPegEditCreate();

                // Overwrites the PegGroup of the caller's list with the current group, so the pegs
                // are created in the selected group whatever list was passed in.
                list.PegGroup = CurrentGroup;
                c.List = list;

                return SetCurrentEditor(c);
            }


            return false;
        }
        /// <summary>
        /// Same as the overload above, but starts from an empty peg list for the current group.
        /// </summary>
        public bool HandleNewEditPegs()
        {
            if ((currentEditor == null) || !(currentEditor is ucPegEditCreate))
            {
                BrireLix.Survey.MineModellerSurveyCalcs.PegList list = new BrireLix.Survey.MineModellerSurveyCalcs.PegList();

                list.PegGroup = CurrentGroup;

                ucPegEditCreate c = new ucPegEditCreate();
                c.List = list;

                return SetCurrentEditor(c);
            }


            return false;
        }

        /// <summary>
        /// Opens a traverse editor bound to the whole Peg table. An open traverse editor is kept,
        /// and the method returns false.
        /// </summary>
        public bool HandleTraverse()
        {
            if ((currentEditor == null) || !(currentEditor is ucTraverse))
            {
                ucTraverse c = new ucTraverse();

                c.Pegs = data.Peg;

                return SetCurrentEditor(c);
            }


            return false;
        }

        /// <summary>
        /// Opens a double-setup button editor. A button editor that is already open is replaced
        /// only when its job is not a double setup, so one double setup is never swapped for
        /// another.
        /// </summary>
        public bool HandleDoubleSetup()
        {
            if ((currentEditor == null) || (!(currentEditor is ucDoubleSetupButton)) || (!((currentEditor as ucDoubleSetupButton).Job.IsDoubleSetup)))
            {
                ucDoubleSetupButton c = new ucDoubleSetupButton();

                DoubleSetupButtonJob job = new DoubleSetupButtonJob();
                // IEditContainerFunctions.InitJob prepares the new job against this container
                // before the tolerances and field book values are set on it.
                IEditContainerFunctions.InitJob(job, this);

                job.Tolerances = GetLineSetupTolerances();
                job.FieldBook = Properties.Settings.GetInstance().LastFieldBook;
                // Carries on from the last field book used and moves to the next page number, for
                // example "P7" becomes "P8".
                job.FieldBookPage = GetNextFieldBookPage(Properties.Settings.GetInstance().LastFieldBookPage);

                c.Job = job;

                c.Title = "New double setup";

                // Set after Job is assigned. The same control class is used in single-setup mode
                // by HandleDoubleButton.
                c.IsDoubleSetup = true;

                return SetCurrentEditor(c);
            }


            return false;
        }

        /// <summary>
        /// Opens the measure editor and routes its progress reports to the status bar through
        /// c_Progress.
        /// </summary>
        public bool HandleMeasure()
        {
            if ((currentEditor == null) || !(currentEditor is ucMeasure))
            {
                ucMeasure c = new ucMeasure();

                // The handler is attached before the editor is shown. If SetCurrentEditor refuses,
                // the discarded editor still holds this subscription.
                c.Progress += new ucMeasure.ProgressDelegate(c_Progress);

                return SetCurrentEditor(c);
            }

            return false;
        }
        /// <summary>
        /// Progress callback shared by the measure editor and the area report. It updates the label
        /// and the bar, then pumps messages.
        /// </summary>
        void c_Progress(string msg, int progress)
        {
            StatusMsg(msg);
            SetProgressPercentage(progress);
            
            // Lets queued input, including a click on the status-bar cancel button, run while the
            // editor keeps the UI thread busy.
            Application.DoEvents();
        }

        /// <summary>
        /// Opens the offline mining editor unless one is already open.
        /// </summary>
        public bool HandleOfflineMining()
        {
            if ((currentEditor == null) || !(currentEditor is ucOfflineMining))
            {
                ucOfflineMining c = new ucOfflineMining();

                return SetCurrentEditor(c);
            }

            return false;
        }

        /// <summary>
        /// Same as GetErrorTolerances, but without the defaults from application settings: with no
        /// saved ErrorSettings text the result keeps whatever values a new ErrorTolerances has.
        /// </summary>
        ErrorTolerances GetLineSetupTolerances()
        {
            ErrorTolerances result = new ErrorTolerances();

            if (data.Settings.Rows.Count > 0)
            {
                MineModellerData.SettingsRow sr = data.Settings.Rows[0] as MineModellerData.SettingsRow;

                if ((!sr.IsErrorSettingsNull()) && (sr.ErrorSettings != string.Empty))
                {
                    result.FromString(((data.Settings.Rows[0])as MineModellerData.SettingsRow).ErrorSettings);
                } 
            }

            return result;
        }

        /// <summary>
        /// A line setup editor whose job has no JobID yet is left alone, so the shortcut can't
        /// throw away a setup still being entered. In every other case, including an open line
        /// setup with a saved job, a new editor is built and SetCurrentEditor tries to close the
        /// old one.
        /// </summary>
        public bool HandleLineSetup()
        {
            if ((currentEditor != null) && (currentEditor is BrireLix.Survey.MineModeller.Controls.LineSetupUserControl) && ((currentEditor as BrireLix.Survey.MineModeller.Controls.LineSetupUserControl).Job.JobID == null))
            {
                ;
                // don't create a new line setup just because they did a CTRL-L.
            }
            else
            {
                // The new job starts at the page after the last field book page used.
                BrireLix.Survey.MineModeller.Controls.LineSetupUserControl c = new BrireLix.Survey.MineModeller.Controls.LineSetupUserControl();

                LineSetupPegJob job = new LineSetupPegJob();
                IEditContainerFunctions.InitJob(job, this);
              
                job.FieldBook = Properties.Settings.GetInstance().LastFieldBook;
                job.FieldBookPage = GetNextFieldBookPage(Properties.Settings.GetInstance().LastFieldBookPage);

                c.Job = job;

                return SetCurrentEditor(c);
            }

            return false;
        }

        /// <summary>
        /// Same rule as HandleLineSetup: an open polar editor with an unsaved job (JobID null) is
        /// kept, and anything else is replaced with a new polar job.
        /// </summary>
        public bool HandlePolar()
        {
            if ((currentEditor != null) && (currentEditor is ucPolarPegCreate) && ((currentEditor as ucPolarPegCreate).Job.JobID == null))
            {
                ;
                // don't create a new polar setup just because they did a CTRL-L.
            }
            else
            {
                ucPolarPegCreate c = new ucPolarPegCreate();

                PolarPegJob job = new PolarPegJob();
                IEditContainerFunctions.InitJob(job, this);
             
                job.FieldBook = Properties.Settings.GetInstance().LastFieldBook;
                job.FieldBookPage = GetNextFieldBookPage(Properties.Settings.GetInstance().LastFieldBookPage);

                c.Job = job;

                return SetCurrentEditor(c);
            }

            return false;
        }

        /// <summary>
        /// An open single-setup editor whose job has no JobID is kept. Otherwise a new single-setup
        /// job is built with the line-setup tolerances from the loaded Settings row.
        /// </summary>
        public bool HandleSingleButtonSetup()
        {
            if ((currentEditor != null) && (currentEditor is ucSingleSetupButton) && ((currentEditor as ucSingleSetupButton).Job.JobID == null))
            {
                ;
                // don't create a new single setup just because they did a CTRL-S.
            }
            else
            {
                ucSingleSetupButton c = new ucSingleSetupButton();

                SingleSetupButtonJob job = new SingleSetupButtonJob();
                IEditContainerFunctions.InitJob(job, this);

                job.Tolerances = GetLineSetupTolerances();
                job.FieldBook = Properties.Settings.GetInstance().LastFieldBook;
                job.FieldBookPage = GetNextFieldBookPage(Properties.Settings.GetInstance().LastFieldBookPage);

                c.Job = job;

                c.Title = "Single setup, single probe";

                return SetCurrentEditor(c);
            }

            return false;
        }

        /// <summary>
        /// The mirror of HandleDoubleSetup: an open button editor is replaced only when its job is
        /// a double setup. The settings can limit this command to admins.
        /// </summary>
        public bool HandleDoubleButton()
        {
            if ((currentEditor == null) || (!(currentEditor is ucDoubleSetupButton)) || ((currentEditor as ucDoubleSetupButton).Job.IsDoubleSetup))
            {
                // When OnlyAdminCanDoubleButton is set, TryAdmin may show the login dialog.
                // Cancelling it returns false before any editor is built.
                if ((GetSettings().OnlyAdminCanDoubleButton && (!TryAdmin())))
                {
                    return false;
                } 

                ucDoubleSetupButton c = new ucDoubleSetupButton();

                DoubleSetupButtonJob job = new DoubleSetupButtonJob();
                IEditContainerFunctions.InitJob(job, this);

                job.Tolerances = GetLineSetupTolerances();
                job.FieldBook = Properties.Settings.GetInstance().LastFieldBook;
                job.FieldBookPage = GetNextFieldBookPage(Properties.Settings.GetInstance().LastFieldBookPage);

                c.Job = job;

                c.Title = "New double probe, single setup";

                // False puts the shared control in single-setup, double-probe mode, the opposite
                // of HandleDoubleSetup.
                c.IsDoubleSetup = false;

                return SetCurrentEditor(c);
            }


            return false;
        }

        /// <summary>
        /// Finds the first run of digits in the page text and increments it, keeping the text on
        /// either side. A null page throws on the IndexOfAny call.
        /// </summary>
        string GetNextFieldBookPage(string fieldbookPage)
        {
            // A page with no digits gets "A" appended, so "Front" becomes "FrontA".
            int idx = fieldbookPage.IndexOfAny("0123456789".ToCharArray());
            if(idx == -1)
                return fieldbookPage + "A";

            int n = idx;
            // Extends n to the last digit of the first run. Digits after a non-digit are left as
            // they are.
            while ((n < (fieldbookPage.Length - 1)) && (char.IsDigit(fieldbookPage[n + 1])))
            {
                n++;
            }

            int pageNumber;
            // The substring is all digits, so the parse fails only on overflow. pageNumber then stays 0,
            // and the result holds 1.
            int.TryParse(fieldbookPage.Substring(idx, n - idx + 1), out pageNumber);

            pageNumber++;

            // Example: "B12c3" has idx 1 and n 2, so 12 becomes 13 and the result is "B13c3".
            // "A09" becomes "A10", because parsing drops the leading zero.
            return fieldbookPage.Substring(0, idx) + pageNumber.ToString() + fieldbookPage.Substring(n + 1);
        }

        /// <summary>
        /// Peg jobs and offset jobs open through the same dispatch in ViewJob.
        /// </summary>
        public bool ViewPegJob(SurveyJob job)
        {
            return ViewJob(job);
        }


        public bool ViewOffsetJob(SurveyJob job)
        {
            return ViewJob(job);
        }

        /// <summary>
        /// Chooses the editor from the job's runtime type, in the order written, so a job matching
        /// more than one branch gets the first. Returns false when the job type is not listed, when
        /// an editor of that type is already open, or when the open editor won't close.
        /// </summary>
        bool ViewJob(SurveyJob job)
        {

            if (job is DoubleSetupButtonJob)
            {
                if ((currentEditor == null) || (!(currentEditor is ucDoubleSetupButton)))
                {
                    ucDoubleSetupButton c = new ucDoubleSetupButton();

                    DoubleSetupButtonJob cjob = job as DoubleSetupButtonJob;

                    // Tolerances are taken from the current Settings row, replacing whatever the
                    // saved job held.
                    cjob.Tolerances = GetLineSetupTolerances();
                    c.Job = cjob;
                    // ORIENTATION is matched case-sensitively, while OFFSET below ignores case.
                    // Other types keep the editor's default title and button titles.
                    if (job.Type == SurveyJob.ORIENTATION)
                    {
                        c.Title = "Double setup orientation";
                    }
                    else if (job.Type.ToLower() == SurveyJob.OFFSET.ToLower())
                    {
                        // Offset jobs relabel the two buttons as points 2 and 3.
                        c.Title = "Double setup offset";
                        c.Button1Title = "Point 2";
                        c.Button2Title = "Point 3";
                    }

                    return SetCurrentEditor(c);
                }
            }
            else if (job is SingleSetupButtonJob)
            {
                if ((currentEditor == null) || (!(currentEditor is ucSingleSetupButton)))
                {
                    ucSingleSetupButton c = new ucSingleSetupButton();

                    SingleSetupButtonJob cjob = job as SingleSetupButtonJob;

                    cjob.Tolerances = GetLineSetupTolerances();

                    c.Job = cjob;

                    return SetCurrentEditor(c);
                }
            }
            else if (job is PolarPegJob)
            {
                // Polar, line setup, traverse and tape jobs are shown as saved, with no tolerance
                // refresh.
                if ((currentEditor == null) || (!(currentEditor is ucPolarPegCreate)))
                {
                    ucPolarPegCreate c = new ucPolarPegCreate();

                    PolarPegJob cjob = job as PolarPegJob;

                    c.Job = cjob;

                    return SetCurrentEditor(c);
                }
            }
            else if (job is LineSetupPegJob)
            {
                if ((currentEditor == null) || (!(currentEditor is BrireLix.Survey.MineModeller.Controls.LineSetupUserControl)))
                {
                    BrireLix.Survey.MineModeller.Controls.LineSetupUserControl c = new BrireLix.Survey.MineModeller.Controls.LineSetupUserControl();

                    c.Job = job as LineSetupPegJob;

                    return SetCurrentEditor(c);
                }
            }
            else if (job is TraverseJob)
            {
                if ((currentEditor == null) || (!(currentEditor is ucTraverse)))
                {
                    ucTraverse c = new ucTraverse();

                    c.Traverse = job as TraverseJob;
                    return SetCurrentEditor(c);
                }
            }
            else if (job is FreeStationTrilateration)
            {
                // Free station and resection jobs share the ucFreeStation host. The calculator
                // control inside it is created here and given the job.
                if ((currentEditor == null) || (!(currentEditor is ucFreeStation)))
                {
                    
                    ucFreeStation c = new ucFreeStation();
                    c.IsSavedJob = true;
                    // SetCurrentEditor only sets the container on the outer control, so the inner
                    // calculator is registered here directly.
                    c.Calculator = new ucTrilateration();
                    ((IEditorDocument)c.Calculator).SetContainer(this);
                    ((ucTrilateration)c.Calculator).Job = job as FreeStationTrilateration;
               
                    return SetCurrentEditor(c);                    
                }
            }
             else if (job is ResectionJob)
            {
                // Same as the trilateration branch, with a resection calculator.
                if ((currentEditor == null) || (!(currentEditor is ucFreeStation)))
                {

                    ucFreeStation c = new ucFreeStation();
                    c.IsSavedJob = true;
                    c.Calculator = new ucResection();
                    ((IEditorDocument)c.Calculator).SetContainer(this);
                    ((ucResection)c.Calculator).Job = job as ResectionJob;

                    return SetCurrentEditor(c);
                }
            }            
            else if (job is TapeJob )
            {
                if ((currentEditor == null) || (!(currentEditor is ucTapes)))
                {
                    ucTapes c = new ucTapes();

                    c.TapeJob = job as TapeJob;

                    return SetCurrentEditor(c);
                }
            }
            else if (job is OffsetJob)
            {
                if ((currentEditor == null) || (!(currentEditor is ucOffsets)))
                {
                    ucOffsets c = new ucOffsets();

                    c.OffsetJob = job as OffsetJob;
                    // The container is set before SetCurrentEditor, which sets it again if the
                    // control implements IEditorDocument.
                    c.SetContainer(this);

                    return SetCurrentEditor(c);
                }
            }


            // Reached when no branch matched or a matching editor was already open.
            return false;
        }

        /// <summary>
        /// Starts a new, empty offset job in a fresh offsets editor.
        /// </summary>
        public bool HandleOffsets()
        {
            if ((currentEditor == null) || (!(currentEditor is ucOffsets)))
            {
                ucOffsets c = new ucOffsets();

                c.OffsetJob = new OffsetJob();
                // Gives the editor the drawing's layers, so it can offer them for its output.
                c.SetLayers(graphics);

                return SetCurrentEditor(c);
            }


            return false;
        }

        /// <summary>
        /// Tape offsetting, contours and profiles all follow the same pattern: a new editor with
        /// the drawing's layers, unless one of that type is open.
        /// </summary>
        public bool HandleTapeOffsetting()
        {
            if ((currentEditor == null) || (!(currentEditor is ucTapes)))
            {
                ucTapes c = new ucTapes();
                c.SetLayers(graphics);

                return SetCurrentEditor(c);
            }


            return false;
        }

        public bool HandleContours()
        {
            if ((currentEditor == null) || (!(currentEditor is ucContours)))
            {
                ucContours c = new ucContours();
                c.SetLayers(graphics);

                return SetCurrentEditor(c);
            }


            return false;
        }

        public bool HandleProfiles()
        {
            if ((currentEditor == null) || (!(currentEditor is ucProfiles)))
            {
                ucProfiles c = new ucProfiles();
                c.SetLayers(graphics);

                return SetCurrentEditor(c);
            }


            return false;
        }

        /// <summary>
        /// Returns nothing, so the caller can't tell whether SetCurrentEditor accepted the editor.
        /// </summary>
        public void HandleMakePillarsFromGrid()
        {
            if ((currentEditor == null) || (!(currentEditor is ucMakePillars)))
            {
                ucMakePillars c = new ucMakePillars();

                SetCurrentEditor(c);
            }
        }

        /// <summary>
        /// Opens the levels editor on the drawing's layer collection.
        /// </summary>
        internal void ShowLevels()
        {
            if ((currentEditor == null) || (!(currentEditor is ucLevels)))
            {
                ucLevels c = new ucLevels();

                // Reads graphics.Layers directly, so a drawing must be assigned first.
                c.Items = graphics.Layers;

                SetCurrentEditor(c);
            }
        }

        /// <summary>
        /// Join and free-station editors start without any job or data passed in.
        /// </summary>
        public void HandleJoin()
        {
            if ((currentEditor == null) || (!(currentEditor is ucJoin)))
            {
                ucJoin c = new ucJoin();

                SetCurrentEditor(c);
            }
        }

        public void HandleFreeStation()
        {
            if ((currentEditor == null) || (!(currentEditor is ucFreeStation)))
            {
                ucFreeStation c = new ucFreeStation();

                SetCurrentEditor(c);
            }
        }

        public void HandleCreateSurface()
        {
            // Builds a TIN from the selected geometries, trims long edges and adds it to the
            // chosen layer. Any failure is reported to the user.
            if (!Graphics.AreElementsSelected())
            {
                MessageBox.Show("You must select some files to create the surface with! Cure CTRL-F");
                return;
            }

            // The dialog provides the target layer name and the maximum triangle side length used
            // below.
            frmCreateSurface fcs = new frmCreateSurface();
            fcs.SetContainer(this);
            fcs.SetLayers(graphics);

            // Cancelling the dialog leaves the drawing and the selection as they were.
            if (fcs.ShowDialog(this) != DialogResult.OK)
                return;

            // The layer is looked up by the name chosen in the dialog.
            IGraphicLayer designLayer = IEditContainerFunctions.GetGraphicsLayer(graphics, fcs.Layer);

            using (WaitCursor wc = new WaitCursor())
            {
                // The selection is read after the dialog closes, so it is the selection at that
                // moment.
                IList<IGraphicElement> selectedElements = Graphics.GetSelectedElements();

                GeometryCollection gc = new GeometryCollection();
                foreach (IGraphicElement el in selectedElements)
                {
                    // Elements with no geometry are skipped instead of failing the surface.
                    Geometry g = el.AsGeometry();

                    if (g != null)
                    {
                        gc.Add(g);
                    }
                }

                try
                {
                    StatusMsg("Calculating...");

                    // Triangulation progress is a static event, so this handler has to be removed
                    // in the finally block below, or it would stay attached across later surface
                    // builds.
                    BrireLix.Spatial.SqlServer.Triangulation<TinZ.Vertex>.Progress += new BrireLix.Spatial.SqlServer.Triangulation<TinZ.Vertex>.ProgressDelegate(CalculateProgress);

                    TinZ result = gc.BuildSurface(new SPoint3D(0, 0, 1)) as TinZ;


                    // A null or empty TIN adds nothing, but the selection is still released and
                    // "Surface calculated." is still shown.
                    if ((result != null) && (!result.IsNull))
                    {
                        // Trims the TIN by the maximum side length chosen in the dialog before it
                        // is drawn.
                        result.Trim(fcs.MaximumSideLength);

                        Graphics.CreateElement(result, designLayer);

                        Graphics.Refresh(Properties.Settings.GetInstance().ActiveView);
                    }

                    // Releases the element objects returned by GetSelectedElements once the
                    // surface is built. On an exception they are not released here.
                    foreach (IGraphicElement el in selectedElements)
                    {
                        el.Dispose();
                    }

                    StatusMsg("Surface calculated.");
                }
                catch (Exception err)
                {
                    // Both the status line and a message box report the failure. The drawing is
                    // unchanged unless CreateElement had already run.
                    StatusMsg("Surface calculation failed.");
                    MessageBox.Show("Error creating surface:" + err.Message);
                }
                finally
                {
                    // Removes the static progress subscription whether the build worked or failed.
                    BrireLix.Spatial.SqlServer.Triangulation<TinZ.Vertex>.Progress -= new BrireLix.Spatial.SqlServer.Triangulation<TinZ.Vertex>.ProgressDelegate(CalculateProgress);
                }
            }
        }

        /// <summary>
        /// Adds a text label at the centroid of each selected geometry, showing its length, area or
        /// volume. It can also colour the element, the label or both from that value.
        /// </summary>
        public void HandleAnnotateItems()
        {
            if (!Graphics.AreElementsSelected())
            {
                MessageBox.Show("You must select some files annotate! Cure CTRL-F");
                return;
            }

            frmAnnotateItems fai = new frmAnnotateItems();
            fai.SetContainer(this);
            fai.SetLayers(graphics);

            if (fai.ShowDialog(this) != DialogResult.OK)
                return;

            IGraphicLayer designLayer = IEditContainerFunctions.GetGraphicsLayer(graphics, fai.Layer);

            using (WaitCursor wc = new WaitCursor())
            {
                IList<IGraphicElement> selectedElements = Graphics.GetSelectedElements();

                try
                {
                    StatusMsg("Annotating...");

                    // Screen-to-local transform of the active view. It is passed to every text
                    // element so the labels are sized for the current view.
                    AffineTransform screenToloc = graphics.ViewTransform(Properties.Settings.GetInstance().ActiveView).Inverse();

                    foreach (IGraphicElement el in selectedElements)
                    {
                        Geometry g = el.AsGeometry();

                        if (g != null)
                        {
                            String text = string.Empty;
                            Double calc = 0.0;

                            // The calculation name comes from the dialog. An unknown name leaves
                            // calc at 0.0, so the label shows zero in the chosen format.
                            switch (fai.Calculation)
                            {
                                case "Length":
                                    calc = g.Length();
                                    break;
                                case "Area":
                                    calc = g.Area();
                                    break;
                                case "Volume":
                                    calc = g.Volume();
                                    break;
                            }
                            // Uses the .NET numeric format string from the dialog, for example
                            // "0.00" turns 12.345 into "12.35" (in a culture using "." as the
                            // decimal separator).
                            text = calc.ToString(fai.Format);

                            // The label sits at the 3D base point of the geometry's centroid and
                            // is centred on it below.
                            IGraphicElement el2 = Graphics.CreateTextElement(g.Centroid().BasePoint3D, text, screenToloc);

                            el2.TextAlignment = TextAlignment.MiddleCenter;
                            el2.FontFamily = fai.AnnoFont;
                            el2.TextWidth = fai.TextSize;
                            el2.TextHeight = fai.TextSize;
                            el2.Color = fai.AnnoColour;
                            el2.Layer = designLayer;

                            // GetColour maps the calculated value to a colour, which goes on the
                            // element, the label, both, or neither.
                            switch (fai.PlotValue)
                            {
                                case frmAnnotateItems.PlotValueEnum.Element:
                                    el.Color = fai.GetColour(calc);
                                    break;
                                case frmAnnotateItems.PlotValueEnum.Annotation:
                                    el2.Color = fai.GetColour(calc);
                                    break;
                                case frmAnnotateItems.PlotValueEnum.Both:
                                    el2.Color = fai.GetColour(calc);
                                    el.Color = fai.GetColour(calc);
                                    break;
                                case frmAnnotateItems.PlotValueEnum.None:
                                    break;
                            }

                            // Only the new label is added. The source element's colour change is
                            // made on the element object itself.
                            Graphics.AddElement(el2);
                        }
                    }

                    Graphics.Refresh(Properties.Settings.GetInstance().ActiveView);

                    foreach (IGraphicElement el in selectedElements)
                    {
                        el.Dispose();
                    }
                }
                catch
                {
                }
                finally
                {
                    // In the finally block, so "Annotation complete." is shown even when the empty
                    // catch above has swallowed an error.
                    StatusMsg("Annotation complete.");
                }
            }
        }

        /// <summary>
        /// Receives triangulation progress and drives the status-bar progress bar.
        /// </summary>
        void CalculateProgress(object sender, Int32 progress)
        {
            SetProgressPercentage(progress);
        }

        /// <summary>
        /// Builds a TIN from selected 3D line strings only, trims it by the dialog's maximum side
        /// length and adds it to the chosen layer.
        /// </summary>
        public void HandleCreateSurfaceFromStrings()
        {
            if (!Graphics.AreElementsSelected())
            {
                MessageBox.Show("You must select some files to form a surface from!");
                return;
            }

            frmCreateSurface fcs = new frmCreateSurface();
            fcs.SetContainer(this);
            fcs.SetLayers( graphics);

            if (fcs.ShowDialog(this) != DialogResult.OK)
                return;

            IGraphicLayer designLayer = IEditContainerFunctions.GetGraphicsLayer(graphics, fcs.Layer);

            using (WaitCursor wc = new WaitCursor())
            {
                IList<IGraphicElement> selectedElements = Graphics.GetSelectedElements();

                GeometryCollection allStrings = new GeometryCollection();

                foreach (IGraphicElement el in selectedElements)
                {
                    // The "as" cast makes any geometry that is not a LineStringZ null, so such
                    // elements are skipped.
                    Geometry g = el.AsGeometry() as LineStringZ;

                    if (g != null)
                    {
                        allStrings.Add(g);
                    }
                }

                // Checked after the dialog, so the user may choose the layer before learning the
                // selection has too few strings. No triangulation handler is attached yet on this
                // path.
                if (allStrings.Count < 2)
                {
                    MessageBox.Show("You must select at least two strings!");
                    return;
                }


                try
                {
                    StatusMsg("Calculating...");

                    BrireLix.Spatial.SqlServer.Triangulation<TinZ.Vertex>.Progress += new BrireLix.Spatial.SqlServer.Triangulation<TinZ.Vertex>.ProgressDelegate(CalculateProgress);

                    // Unlike HandleCreateSurface, the TIN comes from the strings themselves, not
                    // from a general BuildSurface call.
                    TinZ result = Geometry.BuildTinFromStrings(allStrings) as TinZ;

                    if ((result != null) && (!result.IsNull))
                    {
                        result.Trim(fcs.MaximumSideLength);

                        // Created with no layer, then given the design layer and added explicitly.
                        IGraphicElement el = Graphics.CreateElement(result, null);

                        el.Layer = designLayer;

                        Graphics.AddElement(el);

                        Graphics.Refresh(Properties.Settings.GetInstance().ActiveView);
                    }

                    foreach (IGraphicElement el in selectedElements)
                    {
                        el.Dispose();
                    }
                }
                catch
                {
                }
                finally
                {
                    BrireLix.Spatial.SqlServer.Triangulation<TinZ.Vertex>.Progress -= new BrireLix.Spatial.SqlServer.Triangulation<TinZ.Vertex>.ProgressDelegate(CalculateProgress);

                    // Shown from the finally block, so it appears even when the empty catch has
                    // swallowed a failure.
                    StatusMsg("Surface calculated.");
                }
            }
        }

        /// <summary>
        /// Always returns true, whether or not SetCurrentEditor accepted the new editor.
        /// </summary>
        public bool HandleCutAndFill()
        {
            if ((currentEditor == null) || (!(currentEditor is ucCutAndFill)))
            {
                ucCutAndFill c = new ucCutAndFill();

                SetCurrentEditor(c);
            }

            return true;
        }

        /// <summary>
        /// Joins the selected 3D points into one line string through
        /// Geometry.ShortestLineStringBetweenPoints, closed by default, or into a polygon when poly
        /// is true. The result goes on the active layer.
        /// </summary>
        public bool HandleMakeLine(bool closed = true, bool poly = false)
        {
            // An active layer is required, and the user is told to choose one before the selection
            // is looked at.
            IGraphicLayer graphicsLayer = Graphics.ActiveLayer();

            if (graphicsLayer == null)
            {
                MessageBox.Show("Not sure what layer you want us to use - you need to select an active layer.");
                return false;
            }

            IList<IGraphicElement> selectedElements = Graphics.GetSelectedElements();

            MultiPointZ pegs = new MultiPointZ();
            List<IGraphicElement> graphicsPegs = new List<IGraphicElement>();

            foreach (IGraphicElement el in selectedElements)
            {
                Geometry g = el.AsGeometry();

                // Only POINT_Z geometries count. Their elements are remembered so they can be
                // removed after the line is made.
                if ((g != null) && (g.GeometryCode == GeometryTypeCode.POINT_Z))
                {
                    pegs.AddPoint ( g as PointZ);
                    graphicsPegs.Add(el);
                }
            }

            // At least two points are needed. Other selected element types don't count toward
            // this.
            if (pegs.Count < 2)
            {
                MessageBox.Show("You must select at least two PEGS!");
                return false;
            }

            try
            {
                // The closed flag is passed through to the library call. With the defaults a
                // selection of four pegs yields one closed line string.
                Geometry result = Geometry.ShortestLineStringBetweenPoints(pegs, closed);

                // The polygon wraps the line string as its only ring. A result that is not a
                // LineStringZ is kept as it is.
                if (poly)
                {
                    LineStringZ l = result as LineStringZ;
                    if (l != null)
                    {
                        result = new PolygonZ(new LineStringZ[] { l });

                    }
                }

                // An empty result returns false without adding anything or touching the selected
                // pegs.
                if (result.IsNull)
                    return false;

                IGraphicElement element = Graphics.CreateElement(result, graphicsLayer);

                Graphics.AddElement(element);

                // The source points are removed unless the KeepPointsAfterPillarCreation setting
                // says to keep them.
                if (!Properties.Settings.GetInstance().KeepPointsAfterPillarCreation)
                {
                    foreach (IGraphicElement el in graphicsPegs)
                    {
                        Graphics.RemoveElement(el);
                    }
                }

                Graphics.Refresh(Properties.Settings.GetInstance().ActiveView);

                // Every selected element object is released, including any that were not points.
                foreach (IGraphicElement el in selectedElements)
                {
                    el.Dispose();
                }
            }
            catch (Exception err)
            {
                // Any exception from building or adding the line is shown to the user and reported
                // as false.
                MessageBox.Show("Error creating line:" + err.Message);
                return false;
            }

            // Returns true once the line has been created.
            return true;
        }

        /// <summary>
        /// Updates the Status text box on the status bar
        /// </summary>
        /// <param name="text"></param>
        public void StatusMsg(string text)
        {

            // Guards calls that come before InitializeComponent has created the label.
            if ((lbl == null))
                return;

            lbl.Text = text;
            lbl.Invalidate();
            // Pumps the message loop so the new text paints even when the caller keeps the UI
            // thread busy. Other queued input runs here too.
            Application.DoEvents();
        }

        /// <summary>
        /// Sets the progress bar % and hides/displays the control as necessary.
        /// 
        /// Also controls the Cancel button.
        /// </summary>
        /// <param name="percentage"></param>
        public void SetProgressPercentage(int percentage)
        {
            // Returns early when the strip item has no hosted progress bar control, leaving the
            // cursor and the editor state unchanged.
            if (progressBar.ProgressBar == null)
                return;

           

            // Both 0 and 100 mean idle: the bar is hidden, the cursor restored and the editor
            // enabled again. A loop reporting 0 on its first step, as several imports here do,
            // therefore shows no bar until later steps.
            if ((percentage == 100) || (percentage == 0))
            {
                if (progressBar.Visible)
                    progressBar.Visible = false;

                this.Cursor = Cursors.Default;

                if( currentEditor != null )
                currentEditor.Enabled = true;

                // Ending progress also ends the cancel offer, so ShowCancel must be called again
                // before the next long operation.
                showCancel = false;
            }
            else
            {
                if (!progressBar.Visible)
                    progressBar.Visible = true;

                progressBar.Value = percentage;

                this.Cursor = Cursors.WaitCursor;

                if (currentEditor != null)
                    currentEditor.Enabled = false;
            }

            // The cancel button is visible only while ShowCancel has set showCancel and progress
            // has not yet reached 0 or 100.
            toolCancel.Visible = showCancel;

            progressBar.Invalidate();

            // Pumping messages here is what lets a click on the cancel button reach
            // btnCancel_Click, and so CheckCancel, during a long loop.
            Application.DoEvents();
        }

        /// <summary>
        /// Read-only access to the open editor. Changes go through SetCurrentEditor, so the close
        /// checks always run.
        /// </summary>
        public UserControl CurrentEditor
        {
            get
            {
                return currentEditor;
            }
        }

        /// <summary>
        /// Closes the open editor first. It is removed only if it implements IEditorDocument and
        /// both CanClose and Close return true, so an editor without that interface can never be
        /// replaced. Once the slot is empty, uc, which may be null to just close, becomes the
        /// editor and true is returned. If the old editor stays, false is returned and uc is not
        /// shown.
        /// </summary>
        public bool SetCurrentEditor(UserControl uc)
        {

            if (currentEditor != null)
            {
                IEditorDocument itc = currentEditor as IEditorDocument;
                bool allowClose = false;

                // Close runs only when CanClose returned true, so an editor can refuse without
                // running its close logic.
                if ((itc != null) && itc.CanClose() && itc.Close())
                {
                    allowClose = true;
                }
                if (allowClose)
                {
                    // Taking the control off its parent removes it from the screen. The control
                    // object itself is not disposed here.
                    currentEditor.Parent = null;
                    currentEditor = null;
                }  
            }
                // Also true when no editor was open, so the first call always succeeds.
                if (currentEditor == null)
                {

                    

                    if (uc != null)
                    {
                        IEditorDocument itc = uc as IEditorDocument;

                        if (itc != null)
                        {
                            // Registers the container again for controls that implement
                            // IEditorDocument. Callers that already did this, such as ViewJob for
                            // offsets, just repeat it.
                            itc.SetContainer(this);
                        }
                        uc.Parent = this;
                        uc.BringToFront();
                        // BringToFront puts the editor over the tab control, and docking fills the
                        // whole client area with it.
                        uc.Dock = DockStyle.Fill;
                    }
                    // Set even when uc is null, which leaves the slot empty.
                    currentEditor = uc;
                    return true;
                }
            
            return false;
        }

        /// <summary>
        /// Drop-down handler: changes group only when there are no unsaved changes and no editor is
        /// open.
        /// </summary>
        void cmbGroup_SelectedChange(object sender, ToolStripItemClickedEventArgs e)
        {
            // Blocks the switch because the load would clear the peg tables and lose the unsaved
            // changes.
            if (DataDirty())
            {
                MessageBox.Show("Please save or reset any data you have changed before loading a new group.");
                return;
            }

            if (currentEditor != null)
            {

                MessageBox.Show("Please Finish or Cancel the current peg editing before choosing a new Peg Group");
                return;

            }

            // The clicked item's text is a group code, and the CurrentGroup setter does the
            // loading.
            CurrentGroup = e.ClickedItem.Text;
        }

        /// <summary>
        /// Builds a transformation from the current group's projection to the drawing's projection.
        /// Returns null when either WKT is empty or the transformation can't be built, and a new
        /// object is created on every read.
        /// </summary>
        public BrireLix.Spatial.CoordinateTransformation PegToDesignTransform
        {
            get 
            {
                string WKT = graphics.ProjectionWKT;
                string GroupWKT = CurrentGroupProjectionWKT;

                BrireLix.Spatial.CoordinateTransformation result;
                
                // Either side missing means no conversion is attempted. Callers get null, not an
                // identity transform.
                if (!string.IsNullOrEmpty(WKT) && !string.IsNullOrEmpty(GroupWKT))
                {
                    try
                    {
                        // Source is the group WKT and target the drawing WKT, so pegs are
                        // converted into design coordinates.
                        result = new CoordinateTransformation(GroupWKT, WKT);
                    }
                    catch
                    {
                        result = null;
                    }
                }
                else
                {
                    result = null;
                }
                
                return result;
            }
        }

        /// <summary>
        /// Returns the current group's ProjectionWKT, or an empty string when there is no data, the
        /// group is not found or the field is null.
        /// </summary>
        public string CurrentGroupProjectionWKT
        {
            get
            {
                if (data != null)
                {
                    // The group is looked up by the drop-down text, so this depends on
                    // CurrentGroup matching a PegGroup row.
                    MineModellerData.PegGroupRow row = data.PegGroup.FindByPegGroupCode(CurrentGroup);
                    if (row != null)
                    {
                        if (row.IsProjectionWKTNull())
                            return string.Empty;
                        else
                            return row.ProjectionWKT;
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        
        /// <summary>
        /// Sets or gets the selected peg group
        /// </summary>
        public string CurrentGroup
        {
            // The drop-down text is the source of truth for the selected group code.
            get
            {
                return cmbGroups.Text;
            }
            set
            {
                 string oldvalue = cmbGroups.Text;

                string newValue;

                 // A code that is not in the table falls back to the first group's code. With no
                 // groups at all the value is used as given, so the text can hold a code that is
                 // not in the table.
                 if ((data != null) && (data.PegGroup.FindByPegGroupCode(value) == null) && (data.PegGroup.Rows.Count > 0))
                 {
                     newValue = data.PegGroup[0].PegGroupCode;
                 }
                 else
                 {
                     newValue = value;
                 }

                // Setting the same code again does nothing, so there is no reload and no settings
                // write.
                if (oldvalue != newValue)
                {
                    // The text must be set before LoadPegData, which reads the group code from
                    // cmbGroups.Text.
                    cmbGroups.Text = newValue;
                    LoadPegData();

                    // Saves the chosen group to the local settings at once.
                    Properties.Settings.GetInstance().LastPegGroup = newValue;
                    Properties.Settings.GetInstance().Save();

                    // Drops the "PegRow" cache entry, which may hold rows from the previous group.
                    Cacheing.Cache.Delete("PegRow");
                }
            }
        }

        /// <summary>
        /// Switches to the Pegging Jobs tab and filters its grid to the given peg ID.
        /// </summary>
        internal void SelectPegJob( string pegID )
        {
            tcCentral.SelectedTabPage = xtpPegJobs;
            pegJobs1.ApplyFilter(pegID);
        }

        /// <summary>
        /// Switches the function tab between edit (save) mode and read only mode. Leaving edit mode throws away unsaved changes.
        /// </summary>
        /// <param name="saveMode"></param>
        private void SetSaveMode(bool saveMode)
        {
            // Does nothing when the mode would not change, so leaving edit mode rejects changes
            // only once.
            if (saveMode == editing)
                return;

            if (editing)
            {
                // Leaving edit mode calls RejectChanges on the whole data set, so every unsaved
                // change in any table is rolled back, not just those in the settings grids.
                data.RejectChanges();

                btnSave.Text = "Load Settings";
                btnCancel.Visible = false;
                editing = false;

                ucPegGroups1.AllowEdits = false;
                ucPegTypes1.AllowEdits = false;
                ucWorkplace1.AllowEdits = false;
                return;
            }

            // Entering edit mode makes the three settings grids editable and turns the button into
            // Save with Cancel beside it.
            ucPegGroups1.AllowEdits = true;
            ucPegTypes1.AllowEdits = true;
            ucWorkplace1.AllowEdits = true;

            editing = true;
            btnSave.Text = "Save";
            btnCancel.Visible = true;
        }

        /// <summary>
        /// Wired to the Functions tab's Cancel button: leaves edit mode and rolls back unsaved
        /// changes.
        /// </summary>
        void btnCancelEdit_Click(object sender, EventArgs e)
        {
            SetSaveMode(false);
        }

        /// <summary>
        /// The same button first switches to edit mode and, on the next click, saves. The admin
        /// check comes before both steps.
        /// </summary>
        void btnSave_Click(object sender, EventArgs e)
        {
            // A failed or cancelled login leaves the mode and the data as they are.
            if (!TryAdmin())
                return;

            // The first click only unlocks editing. Nothing is written.
            if (editing == false)
            {
                SetSaveMode(true);

                return;
            }
            else
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    // Writes the whole data set through the DAL. If this throws, the mode stays in
                    // editing, so the user can retry or cancel.
                    GetDAL().Update(data);
                    SetSaveMode(false);

                    ReloadGroups();
                    peg1.UpdatePegProj();

                    // Clears the whole cache after a save, as saved rows may differ from cached
                    // ones.
                    Cacheing.Cache.Clear();
                }
                catch (Exception err)
                {
                    MessageBox.Show("Error saving data:" + err.Message);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        void cmbGroups_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Handler for leaving a tab in the Functions tab control: blocks leaving while there are
        /// unsaved edits, and otherwise quits edit mode.
        /// </summary>
        void tabControlMain_Deselecting(object sender, TabControlCancelEventArgs e)
        {
            if (e.Action == TabControlAction.Deselecting)
            {
                if (editing)
                {
                    // Unsaved changes cancel the tab change until the user saves or cancels.
                    if (this.DataDirty())
                    {
                        MessageBox.Show("Before leaving, you must decide the changes you've made to the data.  Either click SAVE to save the data, or CANCEL to reset the data back.");
                        e.Cancel = true;
                        return;
                    }
                    else
                    {
                        // With no changes, edit mode is turned off silently, so the grids become
                        // read-only again.
                        SetSaveMode(false);
                    }

                }
            }
        }

        /// <summary>
        /// Shows peg variances
        /// </summary>
        /// <param name="pegs"></param>
        internal void ShowPegVarianceEditor(List<MineModellerData.PegRow> pegs)
        {
            // Opens the peg variance editor for the given pegs, unless one is already open.
            if ((currentEditor == null) || (!(currentEditor is ucPegVariance)))
            {
                ucPegVariance c = new ucPegVariance();

                SetCurrentEditor(c);

                // Pegs are assigned after SetCurrentEditor and are set even when the open editor
                // refused to close and the new one was never shown.
                c.Pegs = pegs;

            }
        }

        /// <summary>
        /// Attempts to get Admin rights for a specific windows login (or current user if null is passed in). An open Admin group must be specified for this function to return true all the time.
        /// </summary>
        /// <param name="wi">the current windows identity or null</param>
        /// <returns></returns>
        public bool TryAdmin(WindowsIdentity wi = null)
        {
            // Loops until IsAdmin succeeds. The login dialog comes first, and the Retry/Cancel box
            // appears only from the second failure on. Cancelling either dialog returns false.
            // When the admin group is empty, IsAdmin is true and no dialog appears.
            bool tried = false;
            while (!IsAdmin(wi))
            {
                // Skipped on the first pass, so the user sees the login form straight away instead
                // of an error first.
                if(tried)
                    if (MessageBox.Show("You need to log in as an admin to be able to save data.", AppName, MessageBoxButtons.RetryCancel) != DialogResult.Retry)
                    {
                        return false;
                    }
                
 
                // A new login form for each attempt. After it closes, IsAdmin checks the same
                // identity argument again.
                frmLogin frm = new frmLogin();

                if (frm.ShowDialog(this) != DialogResult.OK)
                {
                    return false;
                }

                tried = true;
            }
            return true;
        }


        /// <summary>
        /// Returns the admin group string [from settings]
        /// </summary>
        public string AdminGroup
        {
            // Admin group name from the loaded AppSettings, trimmed. Null or empty becomes an
            // empty string, and IsAdmin treats that as everyone being an admin.
            get
            {
                string res = GetSettings().SurveyAdminsGroup;

                if (string.IsNullOrEmpty(res))
                    return string.Empty;

                return res.Trim();
            }
        }

        /// <summary>
        /// Returns true if the current user has been allocated the AdminGroup in their list of Windows groups. OR if the AdminGroup is not specified. AND if no error occurs whilst trying.
        /// </summary>
        /// <param name="wi">the windows identity to check - if null then the current user</param>
        /// <returns></returns>
        public bool IsAdmin(WindowsIdentity wi = null)
        {
            // Checks the identity, the current Windows user when wi is null, against the admin
            // group in four forms. Any exception counts as not an admin.
            try
            {
                string admin = AdminGroup;

                // An empty admin group lets everyone through and skips all the Windows checks.
                if (string.IsNullOrEmpty(admin))
                    return true;

                // Sets the principal policy for the whole application domain, not only for this
                // check.
                AppDomain.CurrentDomain.SetPrincipalPolicy(PrincipalPolicy.WindowsPrincipal);

                if (wi == null)
                {
                    wi = WindowsIdentity.GetCurrent();
                }

                WindowsPrincipal wp = new WindowsPrincipal(wi);

                // First try the group name as configured, which may already include a domain.
                bool result = wp.IsInRole(admin);

                if (!result)
                {
                    // Then the name prefixed with the current domain, for example "SITE\Surveyors"
                    // when the setting is "Surveyors".
                    result = wp.IsInRole(Environment.UserDomainName + @"\" + admin);
                }

                if (!result)
                {
                    // Members of the domain's Administrators or Domain Admins groups also pass,
                    // whatever admin group is configured.
                    result = wp.IsInRole(Environment.UserDomainName + @"\Administrators");
                }
                if (!result)
                {
                    result = wp.IsInRole(Environment.UserDomainName + @"\Domain Admins");
                }

                return result;
            }
            catch (Exception)
            {
            }

            // Reached only when the try block threw.
            return false;

        }


        /// <summary>
        /// Approximates a circle by building a full 0 to 2π arc about the point and turning it into
        /// a line string. Both of the X and Y vectors given to ArcZ take the diameter value.
        /// </summary>
        Geometry CreateCircle(double X, double Y, double Z, double diameter)
        {
            Geometry result = new ArcZ(new SPoint3D(X, Y, Z), new SPoint3D(diameter, 0, 0), new SPoint3D(0, diameter, 0), 0, Math.PI * 2, false).ToLineString();
            return result;
        }
        /// <summary>
        /// Picks a CSV or text file, lets frmImportPoints set columns and styling, then draws all
        /// of its points through DoImportPoints.
        /// </summary>
        public void HandleImportPointsCSV()
        {
            // use a standard import of points stuff here.
            OpenFileDialog ofd = new OpenFileDialog();

            ofd.Title = "Select CSV File To Import";
            // The first filter entry accepts .csv, .txt and .ascii files, and the second allows
            // any file.
            ofd.Filter = "CSV|*.csv;*.txt;*.ascii|All Files|*.*";

            if (ofd.ShowDialog(this) != DialogResult.OK)
                return;

            frmImportPoints p = new frmImportPoints();
            p.SetContainer(this);
            p.SetLayers(graphics);

            p.FileName = ofd.FileName;

            // The form's loaded data is released on cancel as well as after the import.
            if (p.ShowDialog(this) != DialogResult.OK)
            {
                p.DisposeData();
                return;
            }

            IEditContainer cont = this;

            // The wait cursor is reset in the finally block, even when the import fails.
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                DoImportPoints(p, cont, false);
            }
            catch (Exception e)
            {
                MessageBox.Show("Unknown error:" + e.Message);
            }
            finally
            {
                // Releases the form's data whether the import succeeded or threw.
                p.DisposeData();
                Cursor.Current = Cursors.Default;
            }
        }


        /// <summary>
        /// Picks an XYZ file, lets frmImportXyz choose the layer, then draws every point through
        /// DoImportXyz.
        /// </summary>
        public void HandleImportXYZ()
        {
            // use a standard import of points stuff here.
            OpenFileDialog ofd = new OpenFileDialog();

            ofd.Title = "Select XYZ Points File To Import";
            ofd.Filter = "XYZ|*.xyz|XYZC|*.xyzc|All Files|*.*";

            if (ofd.ShowDialog(this) != DialogResult.OK)
                return;

            frmImportXyz p = new frmImportXyz();
            p.SetContainer(this);
            p.SetLayers(graphics);

            p.FileName = ofd.FileName;

            // Cancelling after the file was chosen returns without importing.
            if (p.ShowDialog(this) != DialogResult.OK)
                return;

            IEditContainer cont = this;

            Cursor.Current = Cursors.WaitCursor;

            try
            {
                DoImportXyz(p, cont);
            }
            catch (Exception e)
            {
                MessageBox.Show("Unknown error:" + e.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Adds a geometry to the drawing on the given layer, ignoring any failure for that geometry.
        /// </summary>
        private static void AddGeometryToLayer(IEditContainer container, Geometry geometry, IGraphicLayer layer)
        {
            // Wraps one create, add and release sequence. Any failure drops just this geometry, so
            // one bad shape doesn't stop an import.
            try
            {
                // Created with no layer and then assigned one, the same pattern the other imports
                // use.
                IGraphicElement el = container.Graphics.CreateElement(geometry, null);
                el.Layer = layer;
                container.Graphics.AddElement(el);
                // Releases the element object once it has been added to the drawing.
                el.Dispose();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Adds a text label to the drawing at the given position.
        /// </summary>
        private static void AddLabel(IEditContainer container, SPoint3D position, string text, AffineTransform screenToLocal, double size, double spacing, IGraphicLayer layer)
        {
            // Labels are anchored at their top-left corner, with equal text width and height set
            // from the symbol size.
            IGraphicElement label = container.Graphics.CreateTextElement(position, text, screenToLocal);
            label.TextAlignment = TextAlignment.TopLeft;
            label.TextHeight = size;
            label.TextWidth = size;
            label.InterCharacterSpacing = spacing;
            label.Layer = layer;
            container.Graphics.AddElement(label);
            label.Dispose();
        }

        /// <summary>
        /// Returns the text to show for an imported column value - numbers are formatted, empty values become blank.
        /// </summary>
        private static string GetColumnText(frmImportPoints import, string column)
        {
            // Reads the column value for the point being imported from the import form.
            object value = import.GetValue(column);

            // Null and DBNull both become empty text, which counts as zero width in the label
            // layout.
            if ((value == null) || (value == DBNull.Value))
            {
                value = string.Empty;
            }

            // Floating and decimal values are shown to three places, for example 12.3456 becomes
            // "12.346". Other types use their own ToString.
            if ((value is double) || (value is float) || (value is decimal))
            {
                value = Convert.ToDouble(value).ToString("0.000");
            }

            return value.ToString().Trim();
        }

        /// <summary>
        /// Draws the imported points with their symbols, joining lines and the annotation columns either side.
        /// </summary>
        /// <param name="import">the import form holding the points</param>
        /// <param name="container">the container to draw into</param>
        /// <param name="preview">true to only use the preview points</param>
        private void DoImportPoints(frmImportPoints import, IEditContainer container, bool preview)
        {
            // For each point it draws the symbol circles, the labels of the right and left columns
            // with optional borders, and strings that are split wherever NewGeometry is set. It
            // then zooms to the points. Label offsets are laid out in view units and mapped
            // through the inverse view transform, so the spacing follows the current zoom.
            double symbolSize = import.SymbolSize;
            // Extra spacing between characters. It is always zero here, so the label width depends
            // only on the symbol size.
            double spacing = 0.0;

            import.SetTargetProjection(graphics.ProjectionWKT);
            // The line before this one tells the form to convert points into the drawing's
            // projection before they are enumerated below.
            container.StatusMsg("Importing points...");

            BoundingBox bounds = BoundingBox.Null;
            LineStringZ currentString = new LineStringZ();

            IEnumerable<SPoint3D> points;
            // A preview import draws only the form's preview points; otherwise every point is
            // drawn.
            if (preview)
            {
                points = import.PreviewPoints;
            }
            else
            {
                points = import.AllPoints;
            }

            // Main layer for symbols, strings and borders, and the fallback for columns that name
            // no layer.
            IGraphicLayer layer = IEditContainerFunctions.GetGraphicsLayer(graphics, import.Layer);

            List<IGraphicLayer> leftLayers = new List<IGraphicLayer>();
            List<IGraphicLayer> rightLayers = new List<IGraphicLayer>();

            // One layer per column, in column order, so index i below matches column i.
            foreach (PegPlotTypeParameters.ColumnData column in import.LeftColumns)
            {
                if (string.IsNullOrWhiteSpace(column.Layer))
                    leftLayers.Add(layer);
                else
                    leftLayers.Add(IEditContainerFunctions.GetGraphicsLayer(graphics, column.Layer));
            }

            foreach (PegPlotTypeParameters.ColumnData column in import.RightColumns)
            {
                if (string.IsNullOrWhiteSpace(column.Layer))
                    rightLayers.Add(layer);
                else
                    rightLayers.Add(IEditContainerFunctions.GetGraphicsLayer(graphics, column.Layer));
            }

            int count = 0;

            // Each point grows the bounds used for the final zoom, whatever gets drawn for it.
            foreach (SPoint3D point in points)
            {
                bounds.UnionWithSPoint3D(point);

                // Computed again for every point, so the labels follow the active view as it is
                // during the import.
                AffineTransform screenToLocal = container.Graphics.ViewTransform(Properties.Settings.GetInstance().ActiveView).Inverse();

                // NumCircles 1 draws one circle of the symbol size. NumCircles 2 adds a second one
                // two-thirds that size.
                if (import.NumCircles >= 1)
                {
                    AddGeometryToLayer(container, CreateCircle(point.X, point.Y, point.Z, symbolSize), layer);
                }

                if (import.NumCircles == 2)
                {
                    AddGeometryToLayer(container, CreateCircle(point.X, point.Y, point.Z, symbolSize * 0.666666), layer);
                }

                // NewGeometry marks where a new string begins. The string built so far is drawn,
                // as a point when it has one vertex, and a new string starts with this point.
                if (import.NewGeometry)
                {
                    if (currentString.VertexCount > 0)
                    {
                        if (currentString.VertexCount == 1)
                            AddGeometryToLayer(container, new PointZ(currentString[0]), layer);
                        else
                            AddGeometryToLayer(container, currentString, layer);
                    }

                    currentString = new LineStringZ();
                }

                // The point is added after any flush, so it becomes the first vertex of the new
                // string.
                currentString.Add(point);

                if (import.RightColumns.Count > 0)
                {
                    // Centres the column stack on the point. For symbol size 1 and three columns,
                    // top is 2.25 and the rows sit at 2.25, 0.75 and -0.75, each 2 units to the
                    // right.
                    double top = symbolSize * 1.5 * import.RightColumns.Count / 2.0;
                    double width = 0.0;

                    for (int i = 0; i < import.RightColumns.Count; i++)
                    {
                        string text = GetColumnText(import, import.RightColumns[i].Name);
                        width = Math.Max(width, text.Length);

                        // Each row's offset is mapped into local units and added to the point, so
                        // the labels move with it.
                        SPoint3D offset = screenToLocal.Apply(new SPoint3D(2.0 * symbolSize, top - symbolSize * 1.5 * i, 0.0));

                        AddLabel(container, point + offset, text, screenToLocal, symbolSize, spacing, rightLayers[i]);
                    }

                    // Border width is the longest text length plus half a character, times the
                    // character size. A 6-character longest value at size 1 gives 6.5.
                    width = (width + 0.5) * (symbolSize + spacing);

                    if (import.RightBorder)
                    {
                        // With size 1 and three columns: top rises to 2.75, left is 1.5, and
                        // bottom is 2.75 - 4.5 - 0.5 = -2.25, so the border encloses all three
                        // rows.
                        top += symbolSize / 2.0;

                        double left = symbolSize * 1.5;
                        double bottom = top - import.RightColumns.Count * symbolSize * 1.5 - symbolSize / 2.0;

                        LineStringZ border = new LineStringZ();
                        border.Add(point + screenToLocal.Apply(new SPoint3D(left, top, 0.0)));
                        border.Add(point + screenToLocal.Apply(new SPoint3D(left + width, top, 0.0)));
                        border.Add(point + screenToLocal.Apply(new SPoint3D(left + width, bottom, 0.0)));
                        border.Add(point + screenToLocal.Apply(new SPoint3D(left, bottom, 0.0)));
                        border.Add(point + screenToLocal.Apply(new SPoint3D(left, top, 0.0)));

                        AddGeometryToLayer(container, border, layer);
                    }
                }

                // The left column texts are collected first because their width is needed before
                // any label can be placed.
                if (import.LeftColumns.Count > 0)
                {
                    double top = symbolSize * 1.5 * import.LeftColumns.Count / 2.0;
                    double width = 0.0;
                    List<string> texts = new List<string>();

                    for (int i = 0; i < import.LeftColumns.Count; i++)
                    {
                        string text = GetColumnText(import, import.LeftColumns[i].Name);
                        width = Math.Max(width, text.Length);
                        texts.Add(text);
                    }

                    // When every left value is empty, no left labels or border are drawn. The
                    // right side draws its labels even when they are empty.
                    if (width > 0.0)
                    {
                        width = (width + 0.5) * (symbolSize + spacing);
                        // Labels start at -left, so the block, width wide, ends 2 symbol sizes
                        // left of the point. For width 6.5 and size 1 they start at x = -8.5.
                        double left = width + 2.0 * symbolSize;

                        for (int i = 0; i < import.LeftColumns.Count; i++)
                        {
                            SPoint3D offset = screenToLocal.Apply(new SPoint3D(-left, top - symbolSize * 1.5 * i, 0.0));

                            AddLabel(container, point + offset, texts[i], screenToLocal, symbolSize, spacing, leftLayers[i]);
                        }

                        if (import.LeftBorder)
                        {
                            // Grows the box by half a symbol at the top and left, like the
                            // right-hand border.
                            left += symbolSize / 2.0;
                            top += symbolSize / 2.0;

                            double bottom = top - import.LeftColumns.Count * symbolSize * 1.5 - symbolSize / 2.0;

                            LineStringZ border = new LineStringZ();
                            border.Add(point + screenToLocal.Apply(new SPoint3D(-left, top, 0.0)));
                            border.Add(point + screenToLocal.Apply(new SPoint3D(-left + width, top, 0.0)));
                            border.Add(point + screenToLocal.Apply(new SPoint3D(-left + width, bottom, 0.0)));
                            border.Add(point + screenToLocal.Apply(new SPoint3D(-left, bottom, 0.0)));
                            border.Add(point + screenToLocal.Apply(new SPoint3D(-left, top, 0.0)));

                            AddGeometryToLayer(container, border, layer);
                        }
                    }
                }

                count++;

                // Progress is reported every 100 points, and the status label shows the running
                // count.
                if (count % 100 == 0)
                {
                    // Example: 1,000 points give 1, 50,000 give 50, and 100,000 wrap to 0. Any
                    // value under 1,000 gives 0, so SetProgressPercentage keeps the bar hidden for
                    // small files.
                    container.SetProgressPercentage(count * 100 / 100000 % 100);
                    container.StatusMsg("Importing point " + count.ToString());
                }
            }

            // Draws the last string. A single vertex is doubled so it can still be drawn as a
            // two-vertex line string.
            if (currentString.VertexCount > 0)
            {
                if (currentString.VertexCount == 1)
                {
                    currentString.Add(currentString[0]);
                }

                AddGeometryToLayer(container, currentString, layer);
            }

            container.SetProgressPercentage(100);
            container.StatusMsg("Imported " + count.ToString() + " points.");

            container.Graphics.Refresh(Properties.Settings.GetInstance().ActiveView);

            // Pads the zoom box by ten symbol sizes, so the symbols and labels at the edges stay
            // in view.
            bounds.Expand(import.SymbolSize * 10.0);

            container.Graphics.ZoomTo(Properties.Settings.GetInstance().ActiveView, bounds.Lower.X, bounds.Lower.Y, bounds.Lower.Z,
                bounds.Upper.X, bounds.Upper.Y, bounds.Upper.Z);
        }

        /// <summary>
        /// Draws the points of an XYZ file as single point strings.
        /// </summary>
        private void DoImportXyz(frmImportXyz import, IEditContainer container)
        {
            // Draws each XYZ point as a line string whose two vertices are the same point, then
            // zooms to the exact bounds with no padding.
            container.StatusMsg("Importing points...");

            BoundingBox bounds = BoundingBox.Null;

            IGraphicLayer layer = IEditContainerFunctions.GetGraphicsLayer(graphics, import.Layer);

            int count = 0;

            foreach (SPoint3D point in import.AllPoints)
            {
                bounds.UnionWithSPoint3D(point);

                // A two-vertex line string, not a PointZ, is used for each point.
                AddGeometryToLayer(container, new LineStringZ(new SPoint3D[] { point, point }), layer);

                count++;

                if (count % 100 == 0)
                {
                    container.SetProgressPercentage(count * 100 / 100000 % 100);
                    container.StatusMsg("Importing point " + count.ToString());
                }
            }

            container.SetProgressPercentage(100);
            container.StatusMsg("Imported " + count.ToString() + " points.");

            container.Graphics.Refresh(Properties.Settings.GetInstance().ActiveView);

            // Zooms with no padding, unlike the CSV import.
            container.Graphics.ZoomTo(Properties.Settings.GetInstance().ActiveView, bounds.Lower.X, bounds.Lower.Y, bounds.Lower.Z,
                bounds.Upper.X, bounds.Upper.Y, bounds.Upper.Z);
        }


        /// <summary>
        /// Imports from an instrument through frmImportPoints with no file chosen, and draws only
        /// the preview points.
        /// </summary>
        public void HandleImportPointsFromInstrument()
        {
            frmImportPoints p = new frmImportPoints();
            p.SetLayers(graphics);

            if (p.ShowDialog(this) != DialogResult.OK)
            {
                p.DisposeData();
                return;
            }

            IEditContainer cont = this;
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // Passing true limits the drawing to the form's preview points.
                DoImportPoints(p, cont, true);
            }
            catch (Exception e)
            {
                MessageBox.Show("Unknown error:" + e.Message);
            }
            finally
            {
                p.DisposeData();
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Import from datamine note
        /// </summary>
        internal void ImportDatamine()
        {
            // Shows the Datamine dialog, then runs the points, strings or wireframe import it
            // chose. Any exception ends in a message box.
            frmImportDatamine p = new frmImportDatamine();
            p.SetContainer(this);
            p.SetLayers(graphics);
            if (p.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    // get the design layer
                    IGraphicLayer designLayer = IEditContainerFunctions.GetGraphicsLayer(graphics, Properties.Settings.GetInstance().DataMineImportLayer);
                    // The layer comes from the DataMineImportLayer setting, not from the dialog.
                    if (p.ImportType == frmImportDatamine.ImportTypeEnum.Points)
                    {
                        DoImportDataminePoints(p.FileName, designLayer, p.ProjectionWKT);
                    }
                    else if (p.ImportType == frmImportDatamine.ImportTypeEnum.Strings)
                    {
                        DoImportDatamineStrings(p.FileName, designLayer, p.ProjectionWKT);
                    }
                    else if (p.ImportType == frmImportDatamine.ImportTypeEnum.Wireframe)
                    {
                        DoImportDataMineWireframes(p.FileName, p.TriangleFileName, designLayer, p.ProjectionWKT);
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show("Unknown error:" + e.Message);
                }
            }
        }

        /// <summary>
        /// Gets a given datamine row
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        private SPoint3D GetDataMineCoordinate(int row)
        {
            // Triangle files give 1-based point numbers, while the accessor's record numbers start
            // at 0, so row 1 reads record 0.
            datamineAccessor.RecordNumber = row - 1;

            System.Data.DataRow dr = datamineAccessor.CurrentRow;

            // Uses the X, Y and Z ordinals found by DoImportDataMineWireframes, so it only works
            // while that import has the point file open.
            return new SPoint3D(Convert.ToDouble(dr[xColumn]), Convert.ToDouble(dr[yColumn]), Convert.ToDouble(dr[zColumn]));
        }


        /// <summary>
        /// Reads the point file into the shared accessor, then turns each triangle record of the
        /// second file into its own single-facet TIN. Each TIN is coloured from ATR4 or ATR3 when
        /// present, added to the layer, and the view zooms to them all.
        /// </summary>
        private void DoImportDataMineWireframes(string WireFile, string TrianglesFile, IGraphicLayer designLayer, string fromWkt)
        {
            CoordinateTransformation transform = null;
            // Reprojection happens only when both the source WKT and the drawing's WKT are set.
            if (!string.IsNullOrEmpty(graphics.ProjectionWKT) && !string.IsNullOrEmpty(fromWkt))
            {
                transform = new CoordinateTransformation(fromWkt, graphics.ProjectionWKT);
            }

            // Stored in the field so that GetDataMineCoordinate can read it. It is disposed in the
            // outer finally block.
            datamineAccessor = new DatamineAccessor();

            try
            {
                // we'll need to load from two files:

                // 1 - load the coordinates
                int ctr = 0;

                // 2 - load the wire frame file and do the ordinates
                // 3 - then load the color for each wire frame

                BoundingBox allPoints = BoundingBox.Null;

                // The point file stays open through the whole triangle loop, because every corner
                // lookup reads a record from it.
                datamineAccessor.Open(WireFile, true);

                // find indexes for X,Y,Z


                foreach (System.Data.DataColumn dc in datamineAccessor.DataTable.Columns)
                {
                    // Column names are compared without regard to case. When a name repeats, the
                    // last matching column wins.
                    if (string.Compare(dc.ColumnName, "X", true) == 0)
                    {
                        xColumn = dc.Ordinal;
                    }
                    else if (string.Compare(dc.ColumnName, "Y", true) == 0)
                    {
                        yColumn = dc.Ordinal;
                    }
                    else if (string.Compare(dc.ColumnName, "Z", true) == 0)
                    {
                        zColumn = dc.Ordinal;
                    }
                }

                // Disposed in the inner finally block, even when the required columns are missing
                // and an exception is thrown.
                DatamineAccessor daTris = new DatamineAccessor();

                int fromColumn = -1;
                int midColumn = -1;
                int toColumn = -1;
                int tricol = -1;
                try
                {
                    daTris.Open(TrianglesFile, true);

                    foreach (System.Data.DataColumn dc in daTris.DataTable.Columns)
                    {
                        if (string.Compare(dc.ColumnName, "FROM", true) == 0)
                        {
                            fromColumn = dc.Ordinal;
                        }
                        else if (string.Compare(dc.ColumnName, "MID", true) == 0)
                        {
                            midColumn = dc.Ordinal;
                        }
                        else if (string.Compare(dc.ColumnName, "TO", true) == 0)
                        {
                            toColumn = dc.Ordinal;
                        }
                        else if (string.Compare(dc.ColumnName, "ATR4", true) == 0)
                        {
                            // ATR4 and ATR3 both set the colour column, so whichever comes later
                            // in the file's column order is used.
                            tricol = dc.Ordinal;
                        }
                        else if (string.Compare(dc.ColumnName, "ATR3", true) == 0)
                        {
                            tricol = dc.Ordinal;
                        }
                    }

                    // Without all three corner columns the triangles can't be read, so the import
                    // stops here. The outer finally block still disposes the point file.
                    if ((fromColumn == -1) || (midColumn == -1) || (toColumn == -1))
                    {
                        throw new BrireLix.Spatial.SqlServer.SpatialVUException("Could not find From/Mid/To columns!");
                    }

                    // Reads the triangle records in order, one by one.
                    for (int n = 0; n < daTris.RecordCount; n++)
                    {
                        daTris.RecordNumber = n;

                        System.Data.DataRow dr = daTris.CurrentRow;

                        object o1, o2, o3;
                        o1 = dr[fromColumn];
                        o2 = dr[midColumn];
                        o3 = dr[toColumn];

                        // A record with a null corner is skipped entirely: it is not counted,
                        // drawn or added to the bounds.
                        if ((o1 != DBNull.Value) && (o2 != DBNull.Value) && (o3 != DBNull.Value))
                        {
                            TinZ t = new TinZ();

                            int from = Convert.ToInt32(o1);
                            int mid = Convert.ToInt32(o2);
                            int to = Convert.ToInt32(o3);

                            // A corner index below 1 leaves the TIN without vertices, but it is
                            // still counted and added below.
                            if ((from >= 1) && (mid >= 1) && (to >= 1))
                            {
                                // Each corner costs one record seek in the point file.
                                SPoint3D fromS = GetDataMineCoordinate(from);
                                SPoint3D midS = GetDataMineCoordinate(mid);
                                SPoint3D toS = GetDataMineCoordinate(to);

                                if (transform != null)
                                {
                                    fromS = transform.Transform3D(fromS);
                                    midS = transform.Transform3D(midS);
                                    toS = transform.Transform3D(toS);
                                }

                                TinZ.Vertex fromV = t.AddVertex(fromS);
                                TinZ.Vertex midV = t.AddVertex(midS);
                                TinZ.Vertex toV = t.AddVertex(toS);

                                // The facet is added only when AddVertex returned three different
                                // vertex objects, so a triangle with a repeated corner is dropped.
                                if ((fromV != midV) && (midV != toV) && (toV != fromV))
                                {
                                    t.AddFacet(fromV, midV, toV);
                                }
                            }
                            // Counts every triangle record with non-null corners, including those
                            // that produced an empty TIN.
                            ctr++;

                            allPoints.UnionWithBox(t.Bounds());

                            // A null colour value falls back to code 1 before the DatamineColours
                            // lookup.
                            if (tricol != -1)
                            {
                                Object colourO = dr[tricol];
                                if ((colourO == DBNull.Value) || (colourO == null))
                                {
                                    colourO = 1;
                                }

                                int colourI = Convert.ToInt32(colourO);

                                t.SourceRenderAttributes = DatamineColours.Lookup(colourI);
                            }

                            // A failure to create or add one triangle skips just that triangle.
                            try
                            {
                                IGraphicElement el = Graphics.CreateElement(t, null);
                                el.Layer = designLayer;

                                if (t.SourceRenderAttributes != null)
                                {
                                    el.Color = Color.FromArgb(t.SourceRenderAttributes.Colour.ToArgb());
                                }

                                Graphics.AddElement(el);
                                el.Dispose();
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                finally
                {
                    // The triangle file is always disposed, even if an earlier step threw.
                    if (daTris != null)
                    {
                        daTris.Dispose();
                    }
                }

                // No progress is reported during the loop. The bar jumps straight to 100, which
                // hides it.
                datamineAccessor.Close();

                SetProgressPercentage(100);

                StatusMsg("Read " + ctr.ToString() + " wireframes.");

                Graphics.Refresh(Properties.Settings.GetInstance().ActiveView);

                // Pads the zoom box by 10 drawing units.
                allPoints.Expand(10);

                Graphics.ZoomTo(Properties.Settings.GetInstance().ActiveView, allPoints.Lower.X, allPoints.Lower.Y, allPoints.Lower.Z,
                    allPoints.Upper.X, allPoints.Upper.Y, allPoints.Upper.Z);
            }
            finally
            {
                if (datamineAccessor != null)
                {
                    datamineAccessor.Dispose();
                }
            }
        }

        /// <summary>
        /// Reads a Datamine strings file and draws one line string for each run of consecutive
        /// records sharing a FEATURE_ID value. Each string is coloured from the ATR4 value of its
        /// first record.
        /// </summary>
        private void DoImportDatamineStrings(string WireFile, IGraphicLayer designLayer, string fromWkt)
        {
            DatamineAccessor da = null;
            try
            {
                // find the columns
                int xi = -1;
                int yi = -1;
                int zi = -1;
                int ci = -1;

                int atr4 = -1;

                BoundingBox allPoints = BoundingBox.Null;
                
                CoordinateTransformation transform = null;
                if (!string.IsNullOrEmpty(graphics.ProjectionWKT) && !string.IsNullOrEmpty(fromWkt))
                {
                    transform = new CoordinateTransformation(fromWkt, graphics.ProjectionWKT);
                }

                da = new DatamineAccessor();

                da.Open(WireFile, true);

                // For X, Y, Z and FEATURE_ID the first matching column wins. For ATR4 the last one
                // wins.
                foreach (System.Data.DataColumn dc in da.DataTable.Columns)
                {
                    if (string.Compare(dc.ColumnName, "X", true) == 0)
                    {
                        if (xi == -1)
                        {
                            xi = dc.Ordinal;
                        }
                    }
                    else if (string.Compare(dc.ColumnName, "Y", true) == 0)
                    {
                        if (yi == -1)
                        {
                            yi = dc.Ordinal;
                        }
                    }
                    else if (string.Compare(dc.ColumnName, "Z", true) == 0)
                    {
                        if (zi == -1)
                        {
                            zi = dc.Ordinal;
                        }
                    }
                    else if (string.Compare(dc.ColumnName, "FEATURE_ID", true) == 0)
                    {
                        if (ci == -1)
                        {
                            ci = dc.Ordinal;
                        }
                    }
                    else if (string.Compare(dc.ColumnName, "ATR4", true) == 0)
                    {
                        atr4 = dc.Ordinal;
                    }
                }

                // FEATURE_ID is required as well, because strings are split on it.
                if ((xi == -1) || (yi == -1) || (zi == -1) || (ci == -1))
                {
                    throw new BrireLix.Spatial.SqlServer.SpatialVUException("You don't have a datamine file with X,Y and Z for an import. Please fix it!");
                }


                // Starts at double.MaxValue so the first valid record always begins a new string.
                double lastLine = double.MaxValue;
                LineStringZ currentLine = null;


                int ctr = 0;

                for (int n = 0; n < da.RecordCount; n++)
                {
                    da.RecordNumber = n;

                    System.Data.DataRow dr = da.CurrentRow;

                    object o1, o2, o3, o4;
                    o1 = dr[xi];
                    o2 = dr[yi];
                    o3 = dr[zi];
                    o4 = dr[ci];

                    // Records with any null coordinate or FEATURE_ID are skipped and don't break
                    // the current string.
                    if ((o1 != DBNull.Value) && (o2 != DBNull.Value) && (o3 != DBNull.Value) && (o4 != DBNull.Value))
                    {
                        SPoint3D p = new SPoint3D(Convert.ToDouble(o1), Convert.ToDouble(o2), Convert.ToDouble(o3));

                        if (transform != null)
                        {
                            p = transform.Transform3D(p);
                        }

                        double lineno = Convert.ToDouble(o4);


                        // A change of FEATURE_ID ends the current string. The same ID appearing
                        // again later starts another, separate string.
                        if (lineno != lastLine)
                        {
                            // new line

                            if (currentLine != null)
                            {
                                if (currentLine.VertexCount > 0)
                                {
                                    ctr++;

                                    allPoints.UnionWithBox(currentLine.Bounds());

                                    try
                                    {

                                        IGraphicElement el = Graphics.CreateElement(currentLine, null);
                                        el.Layer = designLayer;

                                        if (currentLine.SourceRenderAttributes != null)
                                        {
                                            el.Color = Color.FromArgb(currentLine.SourceRenderAttributes.Colour.ToArgb());
                                        }

                                        Graphics.AddElement(el);
                                        el.Dispose();
                                    }
                                    catch
                                    {
                                    }
                                }
                            }

                            // The new string starts with this record's point.
                            lastLine = lineno;

                            currentLine = new LineStringZ(new SPoint3D[] { p });

                            // The colour is taken once per string, from its first record. A null
                            // value falls back to code 1.
                            if (atr4 != -1)
                            {

                                Object colourO = dr[atr4];
                                if ((colourO == DBNull.Value) || (colourO == null))
                                {
                                    colourO = 1;
                                }

                                int colourI = Convert.ToInt32(colourO);

                                currentLine.SourceRenderAttributes = DatamineColours.Lookup(colourI);
                            }
                        }
                        else
                        {
                            // Same FEATURE_ID as the previous valid record, so the point goes on
                            // the current string.
                            currentLine.Add(p);
                        }

                        // n is the record index, which is always below RecordCount, so this never
                        // reports 100. Record 0 reports 0, which keeps the bar hidden.
                        if (n % 10 == 0)
                            SetProgressPercentage(n * 100 / da.RecordCount);
                    }
                }

                // The last string has no following ID change to trigger it, so it is drawn here.
                if ((currentLine != null) && (currentLine.VertexCount > 0))
                {
                    allPoints.UnionWithBox(currentLine.Bounds());

                    ctr++;

                    try
                    {
                        IGraphicElement el = Graphics.CreateElement(currentLine, null);
                        el.Layer = designLayer;

                        if (currentLine.SourceRenderAttributes != null)
                        {
                            el.Color = Color.FromArgb(currentLine.SourceRenderAttributes.Colour.ToArgb());
                        }

                        Graphics.AddElement(el);
                        el.Dispose();
                    }
                    catch
                    {
                    }
                }

                da.Close();

                SetProgressPercentage(100);

                StatusMsg("Read " + ctr.ToString() + " string lines.");

                Graphics.Refresh(Properties.Settings.GetInstance().ActiveView);

                allPoints.Expand(10);

                Graphics.ZoomTo(Properties.Settings.GetInstance().ActiveView, allPoints.Lower.X, allPoints.Lower.Y, allPoints.Lower.Z,
                    allPoints.Upper.X, allPoints.Upper.Y, allPoints.Upper.Z);

            }
            finally
            {
                if (da != null)
                {
                    da.Dispose();
                }
            }
        }

        /// <summary>
        /// Imports the points of a datamine points file, colouring each point from its ATR4 column when present.
        /// </summary>
        private void DoImportDataminePoints(string pointFile, IGraphicLayer designLayer, string fromWkt)
        {
            // Reads a Datamine points file with flexible column names and adds one coloured point
            // element per valid record. It then zooms to the points with 10 units of padding.
            CoordinateTransformation transform = null;
            if (!string.IsNullOrEmpty(graphics.ProjectionWKT) && !string.IsNullOrEmpty(fromWkt))
            {
                transform = new CoordinateTransformation(fromWkt, graphics.ProjectionWKT);
            }

            DatamineAccessor da = new DatamineAccessor();
            try
            {
                da.Open(pointFile, true);

                int xi = -1;
                int yi = -1;
                int zi = -1;
                int colourColumn = -1;

                int ctr = 0;
                BoundingBox allPoints = BoundingBox.Null;

                // Looks for common names for each axis: EASTING, X, XPT or XC for X, and matching
                // names for Y and Z.
                foreach (System.Data.DataColumn dc in da.DataTable.Columns)
                {
                    string name = dc.ColumnName;

                    // Names are compared without regard to case, and the first matching column for
                    // each axis wins.
                    if ((string.Compare(name, "EASTING", true) == 0) || (string.Compare(name, "X", true) == 0) || (string.Compare(name, "XPT", true) == 0) || (string.Compare(name, "XC", true) == 0))
                    {
                        if (xi == -1)
                        {
                            xi = dc.Ordinal;
                        }
                    }
                    else if ((string.Compare(name, "NORTHING", true) == 0) || (string.Compare(name, "Y", true) == 0) || (string.Compare(name, "YPT", true) == 0) || (string.Compare(name, "YC", true) == 0))
                    {
                        if (yi == -1)
                        {
                            yi = dc.Ordinal;
                        }
                    }
                    else if ((string.Compare(name, "ELEVATION", true) == 0) || (string.Compare(name, "Z", true) == 0) || (string.Compare(name, "ZPT", true) == 0) || (string.Compare(name, "ZC", true) == 0))
                    {
                        if (zi == -1)
                        {
                            zi = dc.Ordinal;
                        }
                    }
                    else if (string.Compare(name, "ATR4", true) == 0)
                    {
                        colourColumn = dc.Ordinal;
                    }
                }

                // Stops before any record is read when an axis is missing. The finally block still
                // disposes the file.
                if ((xi == -1) || (yi == -1) || (zi == -1))
                {
                    throw new Exception("You don't have a datamine file with X,Y and Z for an import. Please fix it!");
                }

                StatusMsg("Loading...");

                for (int n = 0; n < da.RecordCount; n++)
                {
                    da.RecordNumber = n;

                    System.Data.DataRow dr = da.CurrentRow;

                    object o1 = dr[xi];
                    object o2 = dr[yi];
                    object o3 = dr[zi];

                    // Records with a null coordinate are skipped but still count toward the
                    // progress index.
                    if ((o1 != DBNull.Value) && (o2 != DBNull.Value) && (o3 != DBNull.Value))
                    {
                        SPoint3D p = new SPoint3D(Convert.ToDouble(o1), Convert.ToDouble(o2), Convert.ToDouble(o3));

                        if (transform != null)
                        {
                            p = transform.Transform3D(p);
                        }

                        PointZ point = new PointZ(p);

                        ctr++;

                        allPoints.UnionWithPoint3D(point);

                        try
                        {
                            IGraphicElement el = Graphics.CreateElement(point, null);
                            el.Layer = designLayer;

                            // ATR4, when present, colours each point. A null value falls back to
                            // code 1.
                            if (colourColumn != -1)
                            {
                                Object colourO = dr[colourColumn];
                                if ((colourO == DBNull.Value) || (colourO == null))
                                {
                                    colourO = 1;
                                }

                                int colourI = Convert.ToInt32(colourO);

                                el.Color = Color.FromArgb(DatamineColours.Lookup(colourI).Colour.ToArgb());
                            }

                            Graphics.AddElement(el);
                            el.Dispose();
                        }
                        catch
                        {
                        }
                    }

                    // Progress is based on the record index, so it reaches 100 only through the
                    // call after the loop.
                    if (n % 10 == 0)
                        SetProgressPercentage(n * 100 / da.RecordCount);
                }

                da.Close();

                SetProgressPercentage(100);

                StatusMsg("Read " + ctr.ToString() + " points.");

                Graphics.Refresh(Properties.Settings.GetInstance().ActiveView);

                allPoints.Expand(10);

                Graphics.ZoomTo(Properties.Settings.GetInstance().ActiveView, allPoints.Lower.X, allPoints.Lower.Y, allPoints.Lower.Z,
                    allPoints.Upper.X, allPoints.Upper.Y, allPoints.Upper.Z);
            }
            finally
            {
                if (da != null)
                {
                    da.Dispose();
                }
            }
        }

        /// <summary>
        /// Import from Surpac note
        /// </summary>
        internal void ImportSurpac()
        {
            // Shows the Surpac dialog, imports DTM, point, string or multi-string data into the
            // layer set in SurpacImportLayer, then zooms when anything was read.
            frmImportSurpac p = new frmImportSurpac();

            p.SetContainer(this);
            p.SetLayers(graphics);

            if (p.ShowDialog(this) != DialogResult.OK)
            {
                StatusMsg("Surpac Import cancelled.");
                return;
            }

            string fileName = p.FileName;
            SurpacFile.DataTypeEnum type = p.ImportType;
 
            BoundingBox allPoints = BoundingBox.Null;
            // The layer comes from the SurpacImportLayer setting, not from the dialog.
            IGraphicLayer designLayer = IEditContainerFunctions.GetGraphicsLayer(graphics, Properties.Settings.GetInstance().SurpacImportLayer);

            StatusMsg("Loading...");

            // Strings and multi-strings share the same drawing code. Only the type passed to the
            // file loader differs.
            switch (type)
            {
                case SurpacFile.DataTypeEnum.DTM:
                    DoImportSurpacWireframe(fileName, designLayer, out allPoints, p.ProjectionWKT);
                    break;
                case SurpacFile.DataTypeEnum.Points:
                    DoImportSurpacPointsFromSSD(LoadSurpacFile(SurpacFile.DataTypeEnum.Points, fileName), designLayer, out allPoints, p.ProjectionWKT);
                    break;
                case SurpacFile.DataTypeEnum.Strings:
                    DoImportSurpacStringsFromSSD(LoadSurpacFile(SurpacFile.DataTypeEnum.Strings, fileName), designLayer, out allPoints, p.ProjectionWKT);
                    break;
                case SurpacFile.DataTypeEnum.MultiStrings:
                    DoImportSurpacStringsFromSSD(LoadSurpacFile(SurpacFile.DataTypeEnum.MultiStrings, fileName), designLayer, out allPoints, p.ProjectionWKT);
                    break;
            }

            SetProgressPercentage(100);

            Graphics.Refresh(Properties.Settings.GetInstance().ActiveView);

            // An empty import keeps the current view, because a null box can't be zoomed to.
            if (!allPoints.IsNull)
            {
                allPoints.Expand(10);

                Graphics.ZoomTo(Properties.Settings.GetInstance().ActiveView, allPoints.Lower.X, allPoints.Lower.Y, allPoints.Lower.Z,
                    allPoints.Upper.X, allPoints.Upper.Y, allPoints.Upper.Z);
            }
        }

        /// <summary>
        /// Groups the loaded points by object number and builds line strings for each object,
        /// starting a new string every 700 vertices. The strings are then drawn and added to the
        /// bounds.
        /// </summary>
        private void DoImportSurpacStringsFromSSD(DataTable TriInfo, IGraphicLayer designLayer, out BoundingBox allPoints, string fromWkt)
        {
            List<LineStringZ> strings = null;
            Dictionary<int, List<LineStringZ>> stringsByEntity = new Dictionary<int, List<LineStringZ>>();

            BrireLix.Spatial.SqlServer.CoordinateTransformation transform = null;
            if (!string.IsNullOrEmpty(graphics.ProjectionWKT) && !string.IsNullOrEmpty(fromWkt))
            {
                transform = new BrireLix.Spatial.SqlServer.CoordinateTransformation(fromWkt, graphics.ProjectionWKT);
            }

            allPoints = BoundingBox.Null;
            int ctr = 0;
            // Example: object 5 with 1,500 points becomes three strings of 700, 700 and 100
            // vertices.
            int maxFeaturesPerString = 700;

            int TotalRowCount = 0;

            // Rows are expected to hold the geometry in column 0 and the object number in column
            // 1, as LoadSurpacFile builds them.
            foreach (DataRow row in TriInfo.Rows)
            {
                object o1 = row[0];
                object o2 = row[1];

                // Rows with a null geometry or object number, or whose geometry is not a PointZ,
                // are ignored.
                if ((o1 != DBNull.Value) && (o2 != DBNull.Value))
                {

                    PointZ p1 = o1 as PointZ;

                    if (p1 != null)
                    {
                        if (transform != null)
                        {
                            p1 = p1.TransformCoordinateSystem(transform) as PointZ;
                        }

                            int objNo = Convert.ToInt32(o2);

                            // Each object number gets its own list of strings, created the first
                            // time the number is seen.
                            if (!stringsByEntity.ContainsKey(objNo))
                            {
                                stringsByEntity.Add(objNo, new List<LineStringZ>());
                            }

                            strings = stringsByEntity[objNo];

                            // A new string starts when the object has none yet or its last string
                            // already holds 700 vertices.
                            if ((strings.Count == 0) || (strings[strings.Count - 1].VertexCount >= maxFeaturesPerString))
                            {
                                strings.Add(new LineStringZ());
                            }

                            // Only the underlying 3D point is stored. The points carry no colour,
                            // so these strings have no source render attributes.
                            strings[strings.Count - 1].Add(p1.UnderlyingPoint);

                            TotalRowCount++;
                    }
                }

            }


            int n = 0;

            // When no points were collected there are no strings, so the division by TotalRowCount
            // below never runs with zero.
            foreach (List<LineStringZ> strobj in stringsByEntity.Values)
            {
                foreach (LineStringZ l in strobj)
                {
                    // Reported every tenth string, using the string count against the number of
                    // points read.
                    if (n % 10 == 0)
                        SetProgressPercentage(n * 100 / TotalRowCount);
                    n++;

                    // Every string here has at least one vertex, so each one is counted and drawn.
                    if ((l != null) && (l.VertexCount > 0))
                    {
                        ctr++;

                        allPoints.UnionWithBox(l.Bounds());

                        try
                        {
                            IGraphicElement el = Graphics.CreateElement(l, null);
                            el.Layer = designLayer;
                            if (l.SourceRenderAttributes != null)
                            {
                                el.Color = Color.FromArgb(l.SourceRenderAttributes.Colour.ToArgb());
                            }

                            Graphics.AddElement(el);
                            el.Dispose();
                        }
                        catch
                        {
                        }
                    }
                }
            }


            StatusMsg("Read " + ctr.ToString() + " strings.");
        }

        /// <summary>
        /// Draws each PointZ in column 0 of the table as a point element. The ModelMaker import
        /// uses this too, and a null table yields empty bounds.
        /// </summary>
        private void DoImportSurpacPointsFromSSD(DataTable TriInfo, IGraphicLayer designLayer, out BoundingBox allPoints, string fromWkt)
        {
            BrireLix.Spatial.SqlServer.CoordinateTransformation transform = null;
            if (!string.IsNullOrEmpty(graphics.ProjectionWKT) && !string.IsNullOrEmpty(fromWkt))
            {
                transform = new BrireLix.Spatial.SqlServer.CoordinateTransformation(fromWkt, graphics.ProjectionWKT);
            }


            allPoints = BoundingBox.Null;

            // An empty bounding box tells the callers not to zoom.
            if (TriInfo == null)
            {
                return;
            }

            int ctr = 0;

            IGraphicElement el;
            for (int i = 0; i < TriInfo.Rows.Count; i++)
            {
                if (i % 10 == 0)
                    SetProgressPercentage(i * 100 / TriInfo.Rows.Count);

                // The status text changes for every row, and each change pumps the message loop,
                // which slows down large files.
                StatusMsg("Point  " + i.ToString() + " of " + TriInfo.Rows.Count.ToString());

                DataRow row = TriInfo.Rows[i];
                object o1 = row[0];
                object o2 = row[1];

                // Column 1 must be non-null too, even though only the geometry is used.
                if ((o1 != DBNull.Value) && (o2 != DBNull.Value))
                {

                    PointZ point = o1 as PointZ;

                    if (point != null)
                    {
                        if (transform != null)
                        {
                            point = point.TransformCoordinateSystem(transform) as PointZ;
                        }

                        ctr++;

                        allPoints.UnionWithPoint3D(point);
                        try
                        {
                            el = Graphics.CreateElement(point, null);
                            el.Layer = designLayer;
                            Graphics.AddElement(el);
                            el.Dispose();
                        }
                        catch
                        {
                        }
                    }
                }
            }

            StatusMsg("Read " + ctr.ToString() + " points.");
        }
        /// <summary>
        /// processes a surpac wire frame file linestring
        /// </summary>
        /// <param name="file"></param>
        /// <param name="designLayer"></param>
        /// <param name="allPoints"></param>
        /// <param name="fromWkt"></param>
        private void DoImportSurpacWireframe(string file, IGraphicLayer designLayer, out BoundingBox allPoints, string fromWkt)
        {
            // Reads the matching .str file of a Surpac DTM into a table of geometry, object and
            // trisolation numbers. It then draws every TinZ row as a coloured element and grows
            // the bounds with it.
            BrireLix.Spatial.SqlServer.CoordinateTransformation transform = null;
            if (!string.IsNullOrEmpty(graphics.ProjectionWKT) && !string.IsNullOrEmpty(fromWkt))
            {
                transform = new BrireLix.Spatial.SqlServer.CoordinateTransformation(fromWkt, graphics.ProjectionWKT);
            }


            allPoints = BoundingBox.Null;
            
            DataTable TriInfo = new DataTable();

            SurpacFile set = new SurpacFile();

            try
            {
                // Replaces the file's extension, so "pit.dtm" is opened as "pit.str".
                set.Open(System.IO.Path.ChangeExtension(file, ".str"), SurpacFile.DataTypeEnum.DTM);

                // The table is built here with three columns, separate from LoadSurpacFile's
                // two-column layout.
                TriInfo.Columns.Add("Geometry", typeof(BrireLix.Spatial.SqlServer.Geometry));
                TriInfo.Columns.Add("ObjectNumber", typeof(int));
                TriInfo.Columns.Add("Trisolation", typeof(int));
                // One array is reused for every row, because DataRowCollection.Add copies the
                // values into a new row.
                object[] dr = new object[3];

                // Reprojection is done on each geometry as it is read, before it is stored.
                while (set.Read())
                {
                    Geometry g = set.Geometry;
                    if (transform != null)
                    {
                        g = g.TransformCoordinateSystem(transform);
                    }

                    dr[0] = g;
                    dr[1] = set.ObjectNumber;
                    dr[2] = set.TrisolationNumber;

                    TriInfo.Rows.Add(dr);
                }

                set.Close();
            }
            finally
            {
                set.Dispose();
            }

            // The file is disposed before drawing starts, so only the in-memory table is used
            // below.
            int ctr = 0;
            for (int i = 0; i < TriInfo.Rows.Count; i++)
            {
                if (i % 10 == 0)
                    SetProgressPercentage(i * 100 / TriInfo.Rows.Count);

                DataRow row = TriInfo.Rows[i];
                object o1 = row[0];
                object o2 = row[1];
                object o3 = row[2];

                // All three values must be non-null, and only TinZ geometries are drawn.
                if ((o1 != DBNull.Value) && (o2 != DBNull.Value) && (o3 != DBNull.Value))
                {

                    TinZ t = o1 as TinZ;

                    if (t != null)
                    {
                        ctr++;

                        allPoints.UnionWithBox(t.Bounds());

                        try
                        {
                            IGraphicElement el = Graphics.CreateElement(t, null);
                            el.Layer = designLayer;

                            if (t.SourceRenderAttributes != null)
                            {
                                el.Color = Color.FromArgb(t.SourceRenderAttributes.Colour.ToArgb());
                            }

                            Graphics.AddElement(el);
                            el.Dispose();
                        }
                        catch
                        {
                        }
                    }
                }

            }

            StatusMsg("Read " + ctr.ToString() + " wireframes.");
        }

        /// <summary>
        /// Fills an in memory datatable with the data from Surpac files at the passed in path that match the datatype.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="file"></param>
        /// <returns></returns>
        static DataTable LoadSurpacFile(SurpacFile.DataTypeEnum type, string file)
        {
            // Reads every record of the given type into a two-column table of geometry and object
            // number, closing and disposing the reader even on failure.
            DataTable result = new DataTable();

            SurpacFile set = new SurpacFile();

            try
            {
                set.Open(file, type);

                result.Columns.Add("Geometry", typeof(BrireLix.Spatial.SqlServer.Geometry));
                result.Columns.Add("ObjectNumber", typeof(int));
                // The same array is reused for every record, since Rows.Add copies its values.
                object[] dr = new object[2];

                while (set.Read())
                {
                    dr[0] = set.Geometry;
                    dr[1] = set.ObjectNumber;

                    result.Rows.Add(dr);
                }

                set.Close();
            }
            finally
            {
                set.Dispose();
            }

            return result;
        }



        /// <summary>
        /// Import from ModelMaker note.
        /// </summary>
        internal void ImportModelMaker()
        {
            // Shows the ModelMaker dialog and imports either points, through the Surpac points
            // drawer, or a single DTM. The layer comes from the ModelMakerImportLayer setting, and
            // the view zooms when anything was read.
            frmImportModelMaker p = new frmImportModelMaker();

            p.SetContainer(this);
            p.SetLayers(graphics);

            if (p.ShowDialog(this) != DialogResult.OK)
            {
                StatusMsg("Model Maker Import cancelled.");
                return;
            }

            string fileName = p.FileName;

            frmImportModelMaker.ModelMakerDatatype type = p.ImportType;

            BoundingBox allPoints = BoundingBox.Null;
            IGraphicLayer designLayer = IEditContainerFunctions.GetGraphicsLayer(graphics, Properties.Settings.GetInstance().ModelMakerImportLayer);

            StatusMsg("Loading...");

            DataTable TriInfo = null;

            // Any type other than Points or DTM reads nothing and leaves the view as it was.
            if (type == frmImportModelMaker.ModelMakerDatatype.Points)
            {
                // The returned table must use the geometry-then-object-number layout that
                // DoImportSurpacPointsFromSSD reads.
                TriInfo = new ModelMakerTotFile().LoadPoints(fileName);

                DoImportSurpacPointsFromSSD(TriInfo, designLayer, out allPoints, p.ProjectionWKT);
            }
            else if (type == frmImportModelMaker.ModelMakerDatatype.DTM)
            {
                // The whole DTM is loaded as one TIN and drawn as one element.
                TinZ dtm = new ModelMakerTotFile().LoadDTM(fileName);

                BrireLix.Spatial.SqlServer.CoordinateTransformation transform = null;
                if (!string.IsNullOrEmpty(graphics.ProjectionWKT) && !string.IsNullOrEmpty(p.ProjectionWKT))
                {
                    transform = new BrireLix.Spatial.SqlServer.CoordinateTransformation(p.ProjectionWKT, graphics.ProjectionWKT);
                }

                // Reprojected only when both the drawing and the dialog give a WKT.
                if (transform != null)
                {
                    dtm = dtm.TransformCoordinateSystem(transform) as TinZ;
                }

                try
                {
                    IGraphicElement el = Graphics.CreateElement(dtm, null);
                    el.Layer = designLayer;
                    if (dtm.SourceRenderAttributes != null)
                    {
                        el.Color = Color.FromArgb(dtm.SourceRenderAttributes.Colour.ToArgb());
                    }
                    Graphics.AddElement(el);
                    el.Dispose();
                }
                catch
                {
                }


                // Runs after the try block, so the bounds include the DTM even when adding it
                // failed.
                allPoints.UnionWithBox(dtm.Bounds());

                StatusMsg("Read DTM.");

            }

            


            SetProgressPercentage(100);

            Graphics.Refresh(Properties.Settings.GetInstance().ActiveView);

            // Zooms with 10 units of padding, and only when something was read.
            if (!allPoints.IsNull)
            {
                allPoints.Expand(10);
                Graphics.ZoomTo(Properties.Settings.GetInstance().ActiveView, allPoints.Lower.X, allPoints.Lower.Y, allPoints.Lower.Z,
                    allPoints.Upper.X, allPoints.Upper.Y, allPoints.Upper.Z);
            }
        }

        /// <summary>
        /// Only the peg details view saves and restores a layout.
        /// </summary>
        public void RestoreLayouts()
        {
            peg1.RestoreLayout();
        }

        public void SaveLayouts()
        {
            peg1.SaveLayout();
        }

        /// <summary>
        /// Set by ShowCancel and cleared when progress reaches 0 or 100. SetProgressPercentage
        /// reads it to show or hide the status-bar cancel button.
        /// </summary>
        bool showCancel;
        /// <summary>
        /// Set when the status-bar cancel button is clicked and cleared only by ResetCancel, so a
        /// long operation must reset it before it starts polling.
        /// </summary>
        bool userCancel;
        /// <summary>
        /// Programs should poll this occasionally to see if user has clicked cancel in the middle of a long operation
        /// </summary>
        /// <returns></returns>
        public bool CheckCancel()
        {
            // Stays true after a click until ResetCancel runs, so a later operation that doesn't
            // reset first sees an old cancel.
            return userCancel;
        }
        /// <summary>
        /// Programs should call this to clear the cancelled status before starting
        /// </summary>
        public void ResetCancel()
        {
            // Call before the operation and before ShowCancel, so an earlier click doesn't cancel
            // new work.
            userCancel = false;
        }
        /// <summary>
        /// Shows the cancel button on the status bar - put back to false when the SetProgress finishes.
        /// </summary>
        public void ShowCancel()
        {
            // Takes effect at the next progress update that is not 0 or 100. That same update also
            // hides the button again when it is 0 or 100.
            showCancel = true;
        }
        
        /// <summary>
        /// Wired to the status-bar cancel button. The Functions tab's Cancel button uses
        /// btnCancelEdit_Click instead.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            userCancel = true;
        }

        /// <summary>
        /// Prints the current tab - the "CurrentEditor" control must implement the IEditorDocument interface
        /// </summary>
        public void Print()
        {
            // An open editor that implements IEditorDocument prints itself. Otherwise only the Peg
            // Details and Pegging Jobs tabs can print, and other tabs do nothing.
            IEditorDocument iod = currentEditor as IEditorDocument;

            if (iod != null)
            {
                iod.Print();
            }

            else if (tcCentral.SelectedTabPage == xtpPegDetails)
            {
                peg1.Print();
            }
            else if (tcCentral.SelectedTabPage == xtpPegJobs)
            {
                pegJobs1.Print();
            }

        }


        /// <summary>
        /// These four calibration and calculation commands always return true, whether or not the
        /// editor was shown.
        /// </summary>
        internal bool HandleCalibrateSchulerMeans()
        {
            if ((currentEditor == null) || (!(currentEditor is ucCalibrateSchulerMeans)))
            {
                ucCalibrateSchulerMeans c = new ucCalibrateSchulerMeans();

                SetCurrentEditor(c);
            }

            return true;
        }

        internal bool HandleCalibrateTransitMethod()
        {
            if ((currentEditor == null) || (!(currentEditor is ucCalibrateTransitMethod)))
            {
                ucCalibrateTransitMethod c = new ucCalibrateTransitMethod();

                SetCurrentEditor(c);
            }

            return true;
        }

        internal bool HandleCalculateSchulerMeans()
        {
            if ((currentEditor == null) || (!(currentEditor is ucCalculateSchulerMeans)))
            {
                ucCalculateSchulerMeans c = new ucCalculateSchulerMeans();

                SetCurrentEditor(c);
            }

            return true;
        }

        internal bool HandleCalculateTransitMethod()
        {
            if ((currentEditor == null) || (!(currentEditor is ucCalculateTransitMethod)))
            {
                ucCalculateTransitMethod c = new ucCalculateTransitMethod();

                SetCurrentEditor(c);
            }

            return true;
        }


        /// <summary>
        /// Returns the result of SetCurrentEditor when a new report is opened, and true when one is
        /// already open. Its progress goes through c_Progress.
        /// </summary>
        internal bool HandleAreaReport()
        {
            if ((currentEditor == null) || (!(currentEditor is ucAreaReport)))
            {
                ucAreaReport c = new ucAreaReport();

                c.Progress += new ucAreaReport.ProgressDelegate(c_Progress);

                return SetCurrentEditor(c);
            }

            // True here means an area report is already the current editor.
            return true;
        }

        /// <summary>
        /// Event form of the refresh, subscribed to the drawing in the Graphics setter.
        /// </summary>
        void Graphics_FileChanged(object sender, EventArgs e)
        {
            Graphics_FileChanged();
        }

        /// <summary>
        /// Rebuilds the "Proj:" label from the drawing's projection WKT. It reads graphics
        /// directly, so a drawing must be set.
        /// </summary>
        void Graphics_FileChanged()
        {
            String wkt = graphics.ProjectionWKT;

            String name;

            // No WKT shows "unknown", the same text used when the system can't be identified.
            if (String.IsNullOrEmpty(wkt))
            {
                name = "unknown";
            }
            else
            {
                BrireLix.Spatial.CoordinateTransformation.CoordinateSystemData csd = BrireLix.Spatial.CoordinateTransformation.GetInfo(wkt);

                // GetInfo may return null or a name of "unknown". Both show as "unknown".
                if ((csd == null) || (csd.Name == "unknown"))
                {
                    name = "unknown";
                }
                else
                {
                    name = csd.Name;
                }
            }

            // The label is written even when the name did not change.
            toolStripDropDownButton16.Text = "Proj:" + name;
        }

        /// <summary>
        /// Opens the projection dialog preset with the drawing's WKT, and on OK writes the chosen
        /// WKT back to the drawing.
        /// </summary>
        void proj_Click(object sender, EventArgs e)
        {
            frmProjection p = new frmProjection();
            p.ProjectionWKT = graphics.ProjectionWKT;
            if (p.ShowDialog(this) == DialogResult.OK)
            {
                // The label is refreshed directly after setting the WKT, so it is right even if
                // the drawing raises no FileChanged event for this change.
                graphics.ProjectionWKT = p.ProjectionWKT;
                Graphics_FileChanged();
            }
        }
    }
}
