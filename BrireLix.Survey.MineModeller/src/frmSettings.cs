/*
 * Shows a tabbed dialog for viewing and changing program settings. Machine-level values live in
 * the Settings singleton. Store-level tolerances and app rules live in the first row of the active
 * data set's Settings table. The owner must set EditContainer before the form loads, because the
 * Load handler reads data, admin status and tolerances through it. Choosing a data-access entry
 * swaps in that provider's own UI control and records the connection string as a baseline, which
 * SaveAndClose later uses to decide whether store settings may be written. Other buttons create,
 * upgrade or migrate a database and import or export Word templates held in the data set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Survey.MineModeller.Properties;
using BrireLix.Survey.MineModellerDAL;
using BrireLix.Survey.MineModellerSurveyCalcs;

namespace BrireLix.Survey.MineModeller
{
    /// <summary>
    /// Settings dialog. Machine-level options go to Settings and are saved at once. Tolerances and
    /// app rules go into the Settings table row of the active data store. Which controls can be
    /// edited depends on whether the current user is an admin.
    /// </summary>
    public class frmSettings : Form
    {
        /// <summary>
        /// Source of the data set, DAL, admin checks and status messages. It is set through
        /// EditContainer and used from Load onward, so it has to be assigned before the form is
        /// shown.
        /// </summary>
        private IEditContainer _editSource;
        /// <summary>
        /// Data-access UI last placed in the panel. When a new selection has no registered
        /// provider, it keeps pointing at the detached outgoing UI. SaveAndClose reads its
        /// ConnectionString to tell whether the store was switched.
        /// </summary>
        private IMineModellerDataUI _ui;
        /// <summary>
        /// Starts as a default instance. LoadErrorsDAL replaces it with the store's copy when data
        /// is loaded, and StoreAppSettings overwrites its fields from the controls before it is
        /// serialised into the settings row.
        /// </summary>
        private AppSettings _appSettings = new AppSettings();
        /// <summary>
        /// Stays empty until DisplayCorrectDAL runs with a selection. While it is empty,
        /// SaveAndClose never writes store settings.
        /// </summary>
        private string _originalCS = string.Empty;
        /// <summary>
        /// Tolerance values, filled and saved the same way as _appSettings. StoreErrorsTol writes
        /// into this instance, and its ToString text becomes the row's ErrorSettings.
        /// </summary>
        private ErrorTolerances _errors = new ErrorTolerances();

        /// <summary>
        /// Owns the tooltip component created in InitializeComponent and is released in Dispose.
        /// </summary>
        private IContainer components;
        private Panel pnlButtons;
        private Button btnCancel;
        private Button btnOk;
        private TabControl tabSettings;
        private TabPage tabDataSource;
        private TabPage tabErrorTolerances;
        private ComboBox cboDataAccess;
        private Label lblDataAccess;
        private Panel pnlDataAccess;
        private Label lblAngleTolerance;
        private DegreeTextBox txtAngleTolerance;
        private NumericTextBox nudDistanceToleranceDenominator;
        private Label lblDistanceDivider;
        private Label lblDistancePlus;
        private NumericTextBox nudDistanceToleranceOffset;
        private Label lblDistanceOffset;
        private Label lblDistanceDenominator;
        private Label lblDistanceTolerance;
        private Button btnCreateTables;
        private TabPage tabDisplay;
        private NumericUpDown nudDefaultMap;
        private Label lblDefaultMap;
        private NumericUpDown nudPegVariance;
        private Label lblPegVariance;
        private TabPage tabPillars;
        private CheckBox chkKeepPointsDuringPill;
        private NumericUpDown nudTapeOffset;
        private Label lblTapeOffset;
        private Button btnMigrate;
        private ToolTip toolTip;
        private TabPage tabSecurity;
        private ComboBox cboAllowedBase;
        private Label lblAllowedBase;
        private TextBox txtSurveyAdminsGroup;
        private Label lblSurveyAdminsGroup;
        private Button btnWindowsAdmin;
        private TabPage tabTemplates;
        private Button btnLoadTemplate;
        private Button btnSaveTemplate;
        private ComboBox cboTemplatesName;
        private Label lblTemplateName;
        private Label lblTemplateInfo;
        private Button btnGetTemplateVariables;
        private CheckBox chkAnyWorkplace;
        private CheckBox chkOnlyAdminCanDouble;
        private CheckBox chkAllowManualPegCreation;
        private CheckBox chkCheckOriginalWorkplace;
        private TabPage tabCoordinates;
        private CheckBox chkCartSwapXY;
        private CheckBox chkCartNegY;
        private CheckBox chkCartNegX;
        private Label lblCClassUnit;
        private Label lblCClass;
        private NumericTextBox nudCClassFactor;
        private Label lblBClassUnit;
        private Label lblBClass;
        private NumericTextBox nudBClassFactor;
        private ComboBox cboSurveyClass;
        private Label lblSurveyClass;
        private Button btnUpgrade;
        private Button btnCheckAdmin;
        private CheckBox chkPegPlotParams;
        private CheckBox chkCheckTapeOffset;
        private CheckBox chkAllowSurveyorOverwrite;
        private CheckBox chkChangeInstSign;
        private CheckBox chkChangeRefSign;
        private TabPage tabCorrections;
        private CheckBox chkSeaLevelCorrection;
        private CheckBox chkOnlyAdminEditReadings;

        public frmSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The order of steps matters here. Selecting the stored DAL raises SelectedIndexChanged,
        /// which builds the provider panel. Then the tolerances are displayed. SetEditable runs
        /// last, so the admin rule overrides the tape-offset enabling that the CheckedChanged
        /// handler does while values are being shown.
        /// </summary>
        private void frmSettings_Load(object sender, EventArgs e)
        {
            // The combo lists providers in the dictionary's key order. SelectedItem text is later
            // used both as a DALS key and as the stored DAL name.
            foreach (string name in DALLoader.DALS.Keys)
            {
                cboDataAccess.Items.Add(name);
            }
            // A stored DAL name that is not registered leaves nothing selected and no data-access
            // UI shown.
            if (DALLoader.DALS.ContainsKey(Settings.GetInstance().DAL))
            {
                // Changing the index from -1 raises cbo_DAL_SelectedIndexChanged. That handler
                // docks the provider's UI in the panel and fills it with the saved connection
                // string.
                cboDataAccess.SelectedIndex = cboDataAccess.Items.IndexOf(Settings.GetInstance().DAL);
            }
            else
            {
                cboDataAccess.SelectedIndex = -1;
            }

            chkKeepPointsDuringPill.Checked = Settings.GetInstance().KeepPointsAfterPillarCreation;
            // Runs only when the container already holds data. Otherwise the tolerance and
            // security controls keep their designer values.
            LoadErrorsDAL();
            // At load, editing depends on the current identity being an admin. The Windows admin
            // button can re-evaluate this with other credentials.
            SetEditable(_editSource.IsAdmin(null));
            // ActiveView is zero-based and the control is one-based. For example, ActiveView 0
            // shows as 1. The control's maximum of 8 therefore allows ActiveView values up to 7.
            nudDefaultMap.Value = Settings.GetInstance().ActiveView + 1;
            // The height sign flags are machine-level. They are saved to Settings by
            // SaveMainSettings, not to the store.
            chkChangeInstSign.Checked = Settings.GetInstance().ChangeInstrumentHeightSign;
            chkChangeRefSign.Checked = Settings.GetInstance().ChangeReflectorHeightSign;
            chkKeepPointsDuringPill.Checked = Settings.GetInstance().KeepPointsAfterPillarCreation;
            // The combo is bound to TemplateItem objects sorted by Name. Because no ValueMember is
            // set, SelectedValue returns the TemplateItem itself, and the template handlers cast
            // it to that type.
            cboTemplatesName.DataSource = TemplateItems.Templates.Values.OrderBy(t => t.Name).ToArray();
            // Index 0 assumes at least one template exists. An empty list makes this throw.
            cboTemplatesName.SelectedIndex = 0;
        }

        /// <summary>
        /// Must be assigned by the caller before the form loads. Load, the template buttons, the
        /// admin buttons and the database buttons all read through it.
        /// </summary>
        public IEditContainer EditContainer
        {
            get { return _editSource; }
            set { _editSource = value; }
        }

        /// <summary>
        /// Copies store-level rules into the security and coordinate controls. A null argument
        /// leaves every control unchanged.
        /// </summary>
        private void DisplayAppSettings(AppSettings settings)
        {
            if (settings != null)
            {
                // Casting the index directly requires the combo items to be in the same order as
                // the BaseType values.
                cboAllowedBase.SelectedIndex = (int) settings.AllowedBase;
                txtSurveyAdminsGroup.Text = settings.SurveyAdminsGroup;
                chkAnyWorkplace.Checked = settings.AllowAnyWorkplaces;
                chkCheckOriginalWorkplace.Checked = settings.OnlyAdminCanResurvey;
                chkOnlyAdminCanDouble.Checked = settings.OnlyAdminCanDoubleButton;
                chkAllowManualPegCreation.Checked = settings.OnlyAdminCanManuallyCreatePegs;
                chkPegPlotParams.Checked = settings.OnlyAdminCanSetPegPlotParameters;
                chkAllowSurveyorOverwrite.Checked = settings.AllowSurveyorNameChange;
                chkSeaLevelCorrection.Checked = settings.EnableSeaLevelCorrection;
                chkOnlyAdminEditReadings.Checked = settings.OnlyAdminsCanChangeReadings;
                chkCartSwapXY.Checked = settings.CartesianToSurveyXForm.Swap;
                // Factors are stored as +1 or -1. Any value other than -1 shows as unchecked and
                // is saved back as 1.
                chkCartNegY.Checked = settings.CartesianToSurveyXForm.YFactor == -1;
                chkCartNegX.Checked = settings.CartesianToSurveyXForm.XFactor == -1;
            }
        }

        /// <summary>
        /// Writes the control values into the given instance in place and performs no null check.
        /// The caller always passes _appSettings. If no allowed-base entry is selected, the index
        /// -1 is cast to BaseType as is.
        /// </summary>
        private void StoreAppSettings(AppSettings settings)
        {
            settings.AllowedBase = (AppSettings.BaseType) cboAllowedBase.SelectedIndex;
            settings.SurveyAdminsGroup = txtSurveyAdminsGroup.Text;
            settings.AllowAnyWorkplaces = chkAnyWorkplace.Checked;
            settings.OnlyAdminCanResurvey = chkCheckOriginalWorkplace.Checked;
            settings.OnlyAdminCanDoubleButton = chkOnlyAdminCanDouble.Checked;
            settings.OnlyAdminCanManuallyCreatePegs = chkAllowManualPegCreation.Checked;
            settings.OnlyAdminCanSetPegPlotParameters = chkPegPlotParams.Checked;
            settings.AllowSurveyorNameChange = chkAllowSurveyorOverwrite.Checked;
            settings.EnableSeaLevelCorrection = chkSeaLevelCorrection.Checked;
            settings.OnlyAdminsCanChangeReadings = chkOnlyAdminEditReadings.Checked;
            settings.CartesianToSurveyXForm.Swap = chkCartSwapXY.Checked;
            // A checked box gives a factor of -1, which negates that axis. Unchecked gives 1.
            settings.CartesianToSurveyXForm.XFactor = chkCartNegX.Checked ? -1 : 1;
            settings.CartesianToSurveyXForm.YFactor = chkCartNegY.Checked ? -1 : 1;
        }

        /// <summary>
        /// Enables or disables every store-level tolerance and security control together. Controls
        /// not set here, such as the default map, the pillar option, the sign check boxes and the
        /// template save and variables buttons, stay usable for any user.
        /// </summary>
        private void SetEditable(bool editable)
        {
            nudDistanceToleranceDenominator.Enabled = editable;
            nudDistanceToleranceOffset.Enabled = editable;
            nudCClassFactor.Enabled = editable;
            nudBClassFactor.Enabled = editable;
            cboSurveyClass.Enabled = editable;
            // The tape offset can be edited only when editing is allowed and its check box is
            // ticked.
            nudTapeOffset.Enabled = editable && chkCheckTapeOffset.Checked;
            chkCheckTapeOffset.Enabled = editable;
            txtAngleTolerance.Enabled = editable;
            cboAllowedBase.Enabled = editable;
            txtSurveyAdminsGroup.Enabled = editable;
            btnLoadTemplate.Enabled = editable;
            chkAnyWorkplace.Enabled = editable;
            chkCheckOriginalWorkplace.Enabled = editable;
            chkOnlyAdminCanDouble.Enabled = editable;
            chkAllowManualPegCreation.Enabled = editable;
            chkAllowSurveyorOverwrite.Enabled = editable;
            chkSeaLevelCorrection.Enabled = editable;
            chkOnlyAdminEditReadings.Enabled = editable;
            chkPegPlotParams.Enabled = editable;
            chkCartSwapXY.Enabled = editable;
            chkCartNegY.Enabled = editable;
            chkCartNegX.Enabled = editable;
        }

        /// <summary>
        /// Runs when OK is clicked. It writes machine settings, then possibly store settings, then
        /// reloads all data through the container. The dialog closes with OK only when the reload
        /// also succeeds.
        /// </summary>
        private void SaveAndClose()
        {
            // On failure SaveMainSettings has already shown a message. Nothing else is written and
            // the dialog stays open.
            if (SaveMainSettings())
            {
                // App settings go to the store only when the connection string still matches the
                // one captured when the data-access panel was last built. If the store was
                // switched, the loaded Settings table belongs to the old store, so it is not
                // written. If that save fails, the data is reloaded and the dialog stays open.
                if (_ui != null && !string.IsNullOrEmpty(_originalCS) && _ui.ConnectionString == _originalCS && !SaveAppSettings())
                {
                    LoadData();
                    return;
                }

                // The reload reads from whichever store Settings now names. After a switch, that
                // is the new store, so the caller sees its data after the dialog closes.
                if (!LoadData())
                {
                    return;
                }

                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Returns false after showing a message when any step throws. A true result means the
        /// machine settings and the data-access settings were both saved.
        /// </summary>
        private bool SaveMainSettings()
        {
            try
            {
                Settings.GetInstance().KeepPointsAfterPillarCreation = chkKeepPointsDuringPill.Checked;
                // Converts the one-based display value back to zero-based, so 1 is stored as 0.
                Settings.GetInstance().ActiveView = (int) nudDefaultMap.Value - 1;
                Settings.GetInstance().ChangeInstrumentHeightSign = chkChangeInstSign.Checked;
                Settings.GetInstance().ChangeReflectorHeightSign = chkChangeRefSign.Checked;
                // The main settings are saved before the data-access settings. If
                // SaveDataAccessSettings throws, these values are already stored.
                Settings.GetInstance().Save();
                SaveDataAccessSettings();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error saving Main settings." + Environment.NewLine + "Exception: " + ex.Message,
                    "Save Main Settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Lets the user sign in with other Windows credentials and re-evaluates editability for
        /// that identity. Cancelling the login dialog leaves the current enabled state in place.
        /// </summary>
        private void WindowsAdminClicked(object sender, EventArgs e)
        {
            var login = new frmLogin();
            var result = login.ShowDialog(this);
            if (result == DialogResult.OK)
            {
                // Passes the identity from the login dialog, whereas Load passes null. The result
                // only affects which controls are enabled in this dialog.
                SetEditable(_editSource.IsAdmin(login.Identity));
            }
        }

        /// <summary>
        /// Tests the current Windows user against the group name in the text box, as typed, before
        /// it has been saved. It only reports the outcome and changes no setting or control state.
        /// </summary>
        private void btnCheckAdmin_Click(object sender, EventArgs e)
        {
            var g = txtSurveyAdminsGroup.Text;

            // A name made only of whitespace counts as empty.
            if (string.IsNullOrEmpty(g.Trim()))
            {
                MessageBox.Show($"To check membership of a {Application.ProductName} administration group please enter group name into the text box provided.", string.Empty, MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return;
            }

            try
            {
                // Builds a principal from the process's own identity, not from the login dialog's
                // identity. Any exception from the lookup goes to the catch below, which reports
                // the result as unknown.
                var contextValid = new System.Security.Principal.WindowsPrincipal(System.Security.Principal.WindowsIdentity.GetCurrent()).IsInRole(g);

                // The domain prefix is added only to the name shown in the message. The role check
                // has already used the text as typed.
                if (!contextValid) g = Environment.UserDomainName + @"\" + g;

                if (contextValid)
                {
                    MessageBox.Show(@"Value returned is TRUE." + Environment.NewLine + @"Current user appears to be a member of : " + g + @" on this computer." + Environment.NewLine +
                                    $@"Therefore User appears to have {Application.ProductName} administrator privileges. ",
                        string.Empty,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show(@"Value returned is FALSE." + Environment.NewLine + @"User doesn't appear to be a member of : " + g + @" on this computer." + Environment.NewLine +
                                    @"Therefore User does not appear to have privileges on this computer.",
                        @"Invalid user", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show(@"Value returned is UNKNOWN." + Environment.NewLine + @"An exception was thrown whilst checking for user : " + g + @" on this computer." + Environment.NewLine + exp.Message, @"Exception",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Exports the selected template from the data set to a file the user picks. The default
        /// file name is the template name plus ".dot".
        /// </summary>
        private void btnSaveTemplate_Click(object sender, EventArgs e)
        {
            // Runs outside the try block, so it depends on a template being selected in the combo.
            var selectedTemplateName = (string) ((TemplateItem) cboTemplatesName.SelectedValue).Name;

            var sfd = new SaveFileDialog
            {
                Title = @"Save template", Filter = @"Word 2003 documents|*.dot", FileName = selectedTemplateName + @".dot"
            };
            if (sfd.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    // Fetches the template's stored document through the container and writes it
                    // to the chosen path. Failures in fetching, saving or opening are all reported
                    // by the catch below.
                    TemplateFunctions.GetTemplate(_editSource, selectedTemplateName).Save(sfd.FileName);
                    if (MessageBox.Show(@"The file has been saved :" + sfd.FileName + Environment.NewLine + @"Would you like to open it?", string.Empty, MessageBoxButtons.YesNo) ==
                        DialogResult.Yes)
                    {
                        // Hands the path to the shell, which opens it with the program associated
                        // with the file type.
                        Process.Start(sfd.FileName);
                    }
                }
                catch (Exception exp)
                {
                    MessageBox.Show(@"Unable to open or save template due to:" + Environment.NewLine + exp.Message);
                }
            }
        }

        /// <summary>
        /// Imports a Word file as the stored document for the selected template name. The button is
        /// enabled only while SetEditable allows editing.
        /// </summary>
        private void btnLoadTemplate_Click(object sender, EventArgs e)
        {
            var selectedTemplateName = (string) ((TemplateItem) cboTemplatesName.SelectedValue).Name;

            var ofd = new OpenFileDialog
            {
                Title = @"Load template", Filter = @"Word 2003 documents|*.dot", FileName = selectedTemplateName + @".dot"
            };
            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                MineModellerData.TemplateRow t;
                try
                {
                    Cursor.Current = Cursors.WaitCursor;

                    // The file is opened with DocIO and always re-saved in Doc format, so the
                    // stored bytes are Doc whatever the input format was.
                    var doc = new Syncfusion.DocIO.DLS.WordDocument(ofd.FileName);
                    // The converted document is written to memory, and ToArray gives the byte
                    // array assigned to the row's Document column.
                    MemoryStream m = new MemoryStream();
                    doc.Save(m, Syncfusion.DocIO.FormatType.Doc);
                    var b = m.ToArray();

                    // An existing template row with this name is overwritten; otherwise a new row
                    // is added.
                    t = _editSource.Data.Template.FindByName(selectedTemplateName);

                    if (t == null)
                    {
                        t = _editSource.Data.Template.NewTemplateRow();
                        t.Name = selectedTemplateName;
                        _editSource.Data.Template.Rows.Add(t);
                    }

                    // Assigning the bytes marks an existing row as modified. A new row is already
                    // in the Added state, so Update writes it either way.
                    t.Document = b;

                    // The whole dataset is pushed, so any other pending changes in it are written
                    // too.
                    _editSource.GetDAL().Update(_editSource.Data);
                    MessageBox.Show(@"The " + selectedTemplateName + @" Template has been loaded from :" + Environment.NewLine + ofd.FileName,
                        @"Load Template File", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(@"An exception occured whilst loading template:" + ex.Message, @"Load Template Exception", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Opens a modal list of the variables found in the selected template. The list is built by
        /// TemplateFunctions from the container's copy of that template.
        /// </summary>
        private void btnGetTemplateVariables_Click(object sender, EventArgs e)
        {
            TemplateItem template = (TemplateItem) cboTemplatesName.SelectedValue;
            var items = TemplateFunctions.GetTemplateVariables(_editSource, template.Name);
            var o = new frmTemplateVariables {Text = @"Template Variables for - " + template.Name, Variables = items};
            o.ShowDialog();
        }

        private void btnSettingsOk_Click(object sender, EventArgs e)
        {
            // Closes with Cancel without saving anything.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Click handler of the OK button. All saving is delegated to SaveAndClose.
        /// </summary>
        private void btnSettingsOkApply_Click(object sender, EventArgs e)
        {
            SaveAndClose();
        }

        /// <summary>
        /// Asks first, and only a Yes answer continues. No and Cancel both return without saving or
        /// touching the database.
        /// </summary>
        private void btnCreateTables_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(
                    "To use this feature the datasource and security settings must be correctly set and saved." + Environment.NewLine +
                    "Also please ensure that your firewall has been set to allow access to the sql server if needed." + Environment.NewLine +
                    "Do you wish to continue?", string.Empty, MessageBoxButtons.YesNoCancel) != DialogResult.Yes) return;

            // The current panel settings must be saved first, because GetDAL is expected to use
            // them.
            SaveDataAccessSettings();

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // A null result means the database is not recognised, and table creation is
                // refused.
                if (EditContainer.GetDAL().IsValidMineModellerDatabase() == null)
                {
                    MessageBox.Show("The database isn't a valid MineModeller database." + Environment.NewLine +
                                    "It may have been un-initialised previously." + Environment.NewLine +
                                    "Please ensure the Database has no other tables in it before proceeding.", "Warning",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The DAL is obtained after the panel settings were saved, so the tables are
                // created in the store those settings describe.
                _editSource.GetDAL().CreateTables();
                MessageBox.Show("Database updated");
            }
            catch (Exception exp)
            {
                MessageBox.Show("An exception occured whilst updating database: " + exp.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Same confirmation as table creation. The saved panel settings determine which database
        /// GetDAL upgrades.
        /// </summary>
        private void btnUpgrade_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(
                    "To use this feature the datasource and security settings must be correctly set and saved." + Environment.NewLine +
                    "Also please ensure that your firewall has been set to allow access to the sql server if needed." + Environment.NewLine +
                    "Do you wish to continue?", "Warning - Upgrade", MessageBoxButtons.YesNoCancel) != DialogResult.Yes) return;

            // Set before the try block so that the finally clause restores the default cursor on
            // every path after confirmation.
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // Saved inside the try, so a failure to save is reported as an upgrade error.
                SaveDataAccessSettings();
                // Any exception here, or from the save just before it, is shown as an upgrade
                // error, and the dialog stays open.
                _editSource.GetDAL().Upgrade();
                MessageBox.Show("Upgrade successful");
            }
            catch (Exception exp)
            {
                MessageBox.Show("An exception occured whilst upgrading database: " + exp.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Copies the whole in-memory data set into a SQL Server database chosen in frmMigrateSql.
        /// It then points the program at that database and saves and closes through the normal OK
        /// path.
        /// </summary>
        private void btnMigrate_Click(object sender, EventArgs e)
        {

            frmMigrateSql f = new frmMigrateSql();
            if (f.ShowDialog() == DialogResult.OK)
            {
                // Builds the SQL Server data access directly from the entered connection string
                // instead of going through DALLoader. The current store is not touched until
                // Settings is rewritten below.
                var da = new SSDataAccess { ConnectionString = f.ConnectionString };
                try
                {
                    // Here a null result only asks for confirmation before tables are created in
                    // the target.
                    if (da.IsValidMineModellerDatabase() == null)
                    {
                        if (MessageBox.Show( "Database doesn't appear to be un-initialised." + Environment.NewLine +
                            "Please ensure the Database has no other tables in it before proceeding." + Environment.NewLine +
                                            "If you wish to proceed, this will attempt to create the necessary tables in the Database." + Environment.NewLine +
                            "Do you wish to continue?", string.Empty, MessageBoxButtons.YesNoCancel) != DialogResult.Yes) return;
                    }
                    // Runs after a non-null validity result, or after the user confirms a null
                    // one. Either way the tables are created before any rows are sent.
                    da.CreateTables();
                    // Rows that are Unchanged are marked Added, so that Update inserts the whole
                    // active dataset into the new database. Rows already Added or Modified keep
                    // their state, so modified rows are sent as updates rather than inserts.
                    for (int t = 0; t < _editSource.Data.Tables.Count; t++)
                    {
                        foreach (System.Data.DataRow r in _editSource.Data.Tables[t].Rows)
                        {
                            if (r.RowState == System.Data.DataRowState.Unchanged)
                            {
                                r.SetAdded();
                            }
                        }
                    }
                    // Shows progress through the edit container, because the copy can take a while
                    // on a large data set.
                    _editSource.StatusMsg("Saving active data to database.");

                    // Sent through the new database's access object rather than the container's
                    // DAL. The rows therefore go to the target database.
                    da.Update(_editSource.Data);
                    
                    // The connection string is saved before the SQL Server entry is selected.
                    // Selecting a different entry raises SelectedIndexChanged, which rebuilds the
                    // panel from this saved string and resets _originalCS. SaveAndClose then sees
                    // matching strings and writes the app settings to the new database.
                    Settings.GetInstance().ConnectionString = da.ConnectionString;
                    Settings.GetInstance().Save();
                    // Finds the SQL Server entry by its description text. If no entry matches, the
                    // selection and the panel stay as they were.
                    foreach (var item in cboDataAccess.Items)
                    {
                        if (item.ToString() == SSDataAccess.SqlServerDescription)
                        {
                            cboDataAccess.SelectedItem = item;
                            break;
                        }
                    }
                    // SaveAndClose reloads the data from the newly selected store before closing.
                    SaveAndClose();

                    // Runs after SaveAndClose returns, whether or not the dialog actually closed.
                    _editSource.StatusMsg("Active dataset is now loaded into the database.");
                }
                catch (Exception exp)
                {
                    MessageBox.Show("An exception occured whilst updating database: " + exp.Message);
                }
            }  
        }

        /// <summary>
        /// Reloads everything the container holds from the store currently named in Settings. It
        /// returns false after telling the user, so callers can keep the dialog open.
        /// </summary>
        private bool LoadData()
        {
            try
            {
                // Data is cleared first, so a failure partway leaves the container partly loaded
                // and the user is told to check the data source.
                _editSource.ClearData();
                // Metadata, pegs, settings and templates are loaded in this order after the clear.
                // An exception at any step skips the later steps.
                _editSource.LoadMetaData();
                _editSource.LoadPegData();
                _editSource.LoadSettings();
                _editSource.LoadTemplates();
                return true;
            }
            catch (Exception exp)
            {
                MessageBox.Show("The application was unable to load the required data." + Environment.NewLine + "Please Check the Data Source Settings." + Environment.NewLine + "Exception: " + exp.Message, "Settings Problem", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Writes tolerances and app rules into the store's settings row and pushes the data set.
        /// It returns false only after showing an error.
        /// </summary>
        private bool SaveAppSettings()
        {

            // With no data loaded nothing is written, and the call still returns true.
            if (_editSource.Data != null)
            {
                try
                {
                    // Reading the controls comes first, so a value that cannot be read stops the
                    // save before Peg or the settings row is changed.
                    StoreErrorsTol(_errors);
                    StoreAppSettings(_appSettings);

                    // Peg takes the new transform at once, before the row is written, so it is
                    // already in effect even if Update then fails.
                    Peg.CartesianToSurvey = _appSettings.CartesianToSurveyXForm;

                    // The store keeps a single settings row with ID 1. It is created on first save
                    // and updated in place afterwards.
                    if (_editSource.Data.Settings.Rows.Count == 0)
                    {
                        //Insert New
                        var s = _editSource.Data.Settings.NewSettingsRow();

                        // The row is identified by the text "1". The rest of the program reads
                        // only the first row, which this is.
                        s.SettingsName = "1";
                        // Both groups are stored as their ToString text form.
                        s.ErrorSettings = _errors.ToString();
                        s.AppSettings = _appSettings.ToString();

                        _editSource.Data.Settings.Rows.Add(s);
                    }
                    else
                    {
                        //Update Existing
                        var s = _editSource.Data.Settings.Rows[0] as MineModellerData.SettingsRow;
                        s.ErrorSettings = _errors.ToString();
                        s.AppSettings = _appSettings.ToString();
                    }
                    
                    // Pushes the whole data set, so other pending changes in it are written along
                    // with the settings row.
                    _editSource.GetDAL().Update(_editSource.Data);
                }
                catch (Exception exp)
                {
                    MessageBox.Show("Settings have not been saved due to the Following Error." + Environment.NewLine + "Exception: " + exp.Message, "SettingsNotSaved", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Records the selected provider and its connection string in Settings and saves them.
        /// Table creation, upgrade and SaveMainSettings all call it before using the DAL.
        /// </summary>
        private void SaveDataAccessSettings()
        {
            // With no UI in the panel, both the DAL name and the connection string are cleared.
            if (pnlDataAccess.Controls.Count == 0)
            {
                Settings.GetInstance().ConnectionString = string.Empty;
                Settings.GetInstance().DAL = string.Empty;
            }
            else
            {
                // The panel holds at most the single control that DisplayCorrectDAL placed there,
                // so index 0 is the provider UI.
                var ui = pnlDataAccess.Controls[0] as IMineModellerDataUI;
                if (ui != null)
                {
                    Settings.GetInstance().ConnectionString = ui.ConnectionString;
                }
                else
                {
                    Settings.GetInstance().ConnectionString = string.Empty;
                }
                // The DAL name is taken from the combo whenever a UI is present, even if that UI
                // supplies no connection string.
                Settings.GetInstance().DAL = cboDataAccess.SelectedItem.ToString();
            }
            // Saved here even though SaveMainSettings also saves Settings, because the database
            // buttons call this method alone.
            Settings.GetInstance().Save();
        }

        /// <summary>
        /// Rebuilds the data-access panel for the current combo selection and resets the
        /// _originalCS baseline. It runs whenever the selection changes.
        /// </summary>
        private void DisplayCorrectDAL()
        {
            if (pnlDataAccess.Controls.Count > 0)
            {
                // The outgoing UI is kept in _ui and detached from the panel before Clear. A new
                // UI replaces it only when the selected name is a known DAL.
                _ui = pnlDataAccess.Controls[0] as IMineModellerDataUI;
                // Setting Parent to null removes the control from the panel without disposing it.
                // _ui still refers to it if no new UI is created.
                pnlDataAccess.Controls[0].Parent = null;
            }

            pnlDataAccess.Controls.Clear();
            // With nothing selected the panel stays empty, and both _ui and _originalCS keep their
            // previous values.
            if (cboDataAccess.SelectedIndex != -1)
            {
                var s = cboDataAccess.SelectedItem.ToString();
                // Taken from saved Settings, not from the outgoing UI. Text typed into the old UI
                // but not saved does not carry over to the new one.
                var cs = Settings.GetInstance().ConnectionString;
                // This is the baseline that SaveAndClose compares against to decide whether the
                // store has changed.
                _originalCS = cs;

                if (DALLoader.DALS.ContainsKey(s))
                {
                    // Each registered DAL supplies its own editing control, which is docked to
                    // fill the panel.
                    var ctrl = DALLoader.DALS[s].GetUI();
                    ctrl.Parent = pnlDataAccess;
                    ctrl.Dock = DockStyle.Fill;

                    _ui = ctrl as IMineModellerDataUI;
                    // The new UI is seeded with the same string stored as the baseline.
                    // SaveAndClose therefore sees a match unless the user edits the connection
                    // string afterwards.
                    _ui.ConnectionString = cs;
                }
            }
        }

        /// <summary>
        /// Shows stored tolerances in the controls. A null argument leaves all the controls as they
        /// were.
        /// </summary>
        private void DisplayErrorTolerances(ErrorTolerances tol)
        {
            if (tol != null)
            {
                nudDistanceToleranceOffset.WriteValue(tol.DistanceToleranceOffset);
                nudDistanceToleranceDenominator.WriteValue(tol.DistanceToleranceDenominator);
                txtAngleTolerance.SetValue(tol.AngleTolerance);
                nudCClassFactor.WriteValue(tol.CClassFactor);
                nudBClassFactor.WriteValue(tol.BClassFactor);
                // Casting back from the enum requires the three combo items to follow the
                // SurveyClass order.
                cboSurveyClass.SelectedIndex = (int) tol.CurrentSurveyClass;
                // NumericUpDown throws if the stored value lies outside its range of 0 to 1. The
                // same applies to the tape offset below.
                nudPegVariance.Value = Convert.ToDecimal(tol.PegVarianceTolerance);
                // Setting Checked raises CheckedChanged, which enables the tape offset box without
                // regard to admin status. Load calls SetEditable afterwards to apply the admin
                // rule.
                chkCheckTapeOffset.Checked = tol.CheckTapeOffsetTolerance;
                nudTapeOffset.Value = Convert.ToDecimal(tol.TapeOffsetTolerance);
            }
        }

        /// <summary>
        /// Overwrites the given tolerance object from the controls. Nothing is written to the store
        /// until SaveAppSettings pushes the row.
        /// </summary>
        private void StoreErrorsTol(ErrorTolerances tol)
        {
            // ReadValue and GetValue return nullable values. An empty box makes .Value throw, and
            // SaveAppSettings catches that and reports the settings as not saved.
            tol.DistanceToleranceOffset = nudDistanceToleranceOffset.ReadValue().Value;
            tol.DistanceToleranceDenominator = nudDistanceToleranceDenominator.ReadValue().Value;
            tol.AngleTolerance = txtAngleTolerance.GetValue().Value;
            // The NumericUpDown values are decimals and are converted to the double fields of the
            // tolerance object.
            tol.TapeOffsetTolerance = Convert.ToDouble(nudTapeOffset.Value);
            tol.PegVarianceTolerance = Convert.ToDouble(nudPegVariance.Value);
            tol.CheckTapeOffsetTolerance = chkCheckTapeOffset.Checked;
            // The combo item order must match the SurveyClass enum order, because the index is
            // cast straight to the enum.
            tol.CurrentSurveyClass = (ErrorTolerances.SurveyClass) cboSurveyClass.SelectedIndex;
        }

        /// <summary>
        /// Fetches tolerances and app settings from the container and shows them. It keeps the
        /// fetched objects in the fields, so a later save updates those same instances.
        /// </summary>
        private void LoadErrorsDAL()
        {
            // Without data the fields keep their defaults and the controls keep their designer
            // values.
            if (_editSource.Data != null)
            {
                _errors = _editSource.GetErrorTolerances();
                DisplayErrorTolerances(_errors);

                _appSettings = _editSource.GetSettings();
                DisplayAppSettings(_appSettings);
            }
        }

        /// <summary>
        /// Selection changes, whether from the user, from Load or from migration, all rebuild the
        /// panel through DisplayCorrectDAL.
        /// </summary>
        private void cbo_DAL_SelectedIndexChanged(object sender, EventArgs e)
        {
            DisplayCorrectDAL();
        }

        /// <summary>
        /// Follows the check box alone. For non-admin users the check box itself is disabled, so
        /// they cannot turn the tape offset box on this way.
        /// </summary>
        private void chkCheckTapeOffset_CheckedChanged(object sender, EventArgs e)
        {
            nudTapeOffset.Enabled = chkCheckTapeOffset.Checked;
        }

        /// <summary>
        /// Disposes the component container holding the tooltip before the base form releases its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the eight tabs and their controls and wires the events: OK to
        /// btnSettingsOkApply_Click, Cancel to btnSettingsOk_Click, plus the provider combo,
        /// tape-offset check box and all buttons. It sets the tape offset and peg variance maximums
        /// to 1 and the default map maximum to 8. Names and captions are looked up through
        /// StringTable.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmSettings));
            this.pnlButtons = new Panel();
            this.btnWindowsAdmin = new Button();
            this.btnCancel = new Button();
            this.btnOk = new Button();
            this.btnMigrate = new Button();
            this.tabSettings = new TabControl();
            this.tabDataSource = new TabPage();
            this.btnUpgrade = new Button();
            this.btnCreateTables = new Button();
            this.pnlDataAccess = new Panel();
            this.cboDataAccess = new ComboBox();
            this.lblDataAccess = new Label();
            this.tabErrorTolerances = new TabPage();
            this.chkCheckTapeOffset = new CheckBox();
            this.cboSurveyClass = new ComboBox();
            this.lblSurveyClass = new Label();
            this.lblCClassUnit = new Label();
            this.lblCClass = new Label();
            this.lblBClassUnit = new Label();
            this.lblBClass = new Label();
            this.nudTapeOffset = new NumericUpDown();
            this.lblTapeOffset = new Label();
            this.nudPegVariance = new NumericUpDown();
            this.lblPegVariance = new Label();
            this.lblDistanceTolerance = new Label();
            this.lblDistanceDenominator = new Label();
            this.lblDistanceDivider = new Label();
            this.lblDistancePlus = new Label();
            this.lblDistanceOffset = new Label();
            this.lblAngleTolerance = new Label();
            this.nudCClassFactor = new NumericTextBox();
            this.nudBClassFactor = new NumericTextBox();
            this.nudDistanceToleranceDenominator = new NumericTextBox();
            this.nudDistanceToleranceOffset = new NumericTextBox();
            this.txtAngleTolerance = new DegreeTextBox();
            this.tabCorrections = new TabPage();
            this.chkSeaLevelCorrection = new CheckBox();
            this.tabDisplay = new TabPage();
            this.nudDefaultMap = new NumericUpDown();
            this.lblDefaultMap = new Label();
            this.tabPillars = new TabPage();
            this.chkKeepPointsDuringPill = new CheckBox();
            this.tabSecurity = new TabPage();
            this.chkOnlyAdminEditReadings = new CheckBox();
            this.chkAllowSurveyorOverwrite = new CheckBox();
            this.chkPegPlotParams = new CheckBox();
            this.btnCheckAdmin = new Button();
            this.chkAnyWorkplace = new CheckBox();
            this.chkOnlyAdminCanDouble = new CheckBox();
            this.chkAllowManualPegCreation = new CheckBox();
            this.chkCheckOriginalWorkplace = new CheckBox();
            this.txtSurveyAdminsGroup = new TextBox();
            this.lblSurveyAdminsGroup = new Label();
            this.cboAllowedBase = new ComboBox();
            this.lblAllowedBase = new Label();
            this.tabTemplates = new TabPage();
            this.btnGetTemplateVariables = new Button();
            this.lblTemplateInfo = new Label();
            this.btnLoadTemplate = new Button();
            this.btnSaveTemplate = new Button();
            this.cboTemplatesName = new ComboBox();
            this.lblTemplateName = new Label();
            this.tabCoordinates = new TabPage();
            this.chkChangeInstSign = new CheckBox();
            this.chkChangeRefSign = new CheckBox();
            this.chkCartNegY = new CheckBox();
            this.chkCartNegX = new CheckBox();
            this.chkCartSwapXY = new CheckBox();
            this.toolTip = new ToolTip(this.components);
            this.pnlButtons.SuspendLayout();
            this.tabSettings.SuspendLayout();
            this.tabDataSource.SuspendLayout();
            this.tabErrorTolerances.SuspendLayout();
            ((ISupportInitialize) this.nudTapeOffset).BeginInit();
            ((ISupportInitialize) this.nudPegVariance).BeginInit();
            this.tabCorrections.SuspendLayout();
            this.tabDisplay.SuspendLayout();
            ((ISupportInitialize) this.nudDefaultMap).BeginInit();
            this.tabPillars.SuspendLayout();
            this.tabSecurity.SuspendLayout();
            this.tabTemplates.SuspendLayout();
            this.tabCoordinates.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnWindowsAdmin);
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Controls.Add(this.btnOk);
            this.pnlButtons.Dock = DockStyle.Bottom;
            this.pnlButtons.Location = new Point(0, 269);
            this.pnlButtons.Name = StringTable.ip(-1571714142);
            this.pnlButtons.Size = new Size(504, 42);
            this.pnlButtons.TabIndex = 0;
            // 
            // btnWindowsAdmin
            // 
            this.btnWindowsAdmin.Image = ImageResources.GetBitmap40();
            this.btnWindowsAdmin.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnWindowsAdmin.Location = new Point(12, 9);
            this.btnWindowsAdmin.Name = StringTable.ip(-1571714126);
            this.btnWindowsAdmin.Size = new Size(125, 23);
            this.btnWindowsAdmin.TabIndex = 2;
            this.btnWindowsAdmin.Text = StringTable.ip(-1571714493);
            this.btnWindowsAdmin.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnWindowsAdmin.UseVisualStyleBackColor = true;
            this.btnWindowsAdmin.Click += new EventHandler(this.WindowsAdminClicked);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnCancel.Location = new Point(417, 9);
            this.btnCancel.Name = StringTable.ip(-1571697493);
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = StringTable.ip(-1571697477);
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnSettingsOk_Click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnOk.Location = new Point(336, 9);
            this.btnOk.Name = StringTable.ip(-1571698015);
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = StringTable.ip(-1571697847);
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnSettingsOkApply_Click);
            // 
            // btnMigrate
            // 
            this.btnMigrate.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnMigrate.Location = new Point(333, 209);
            this.btnMigrate.Name = StringTable.ip(-1571714456);
            this.btnMigrate.Size = new Size(155, 23);
            this.btnMigrate.TabIndex = 22;
            this.btnMigrate.Text = StringTable.ip(-1571714444);
            this.toolTip.SetToolTip(this.btnMigrate, StringTable.ip(-1571714536));
            this.btnMigrate.UseVisualStyleBackColor = true;
            this.btnMigrate.Click += new EventHandler(this.btnMigrate_Click);
            // 
            // tabSettings
            // 
            this.tabSettings.Controls.Add(this.tabDataSource);
            this.tabSettings.Controls.Add(this.tabErrorTolerances);
            this.tabSettings.Controls.Add(this.tabCorrections);
            this.tabSettings.Controls.Add(this.tabDisplay);
            this.tabSettings.Controls.Add(this.tabPillars);
            this.tabSettings.Controls.Add(this.tabSecurity);
            this.tabSettings.Controls.Add(this.tabTemplates);
            this.tabSettings.Controls.Add(this.tabCoordinates);
            this.tabSettings.Dock = DockStyle.Fill;
            this.tabSettings.Location = new Point(0, 0);
            this.tabSettings.Name = StringTable.ip(-1571687326);
            this.tabSettings.SelectedIndex = 0;
            this.tabSettings.Size = new Size(504, 269);
            this.tabSettings.TabIndex = 1;
            // 
            // tabDataSource
            // 
            this.tabDataSource.Controls.Add(this.btnUpgrade);
            this.tabDataSource.Controls.Add(this.btnMigrate);
            this.tabDataSource.Controls.Add(this.btnCreateTables);
            this.tabDataSource.Controls.Add(this.pnlDataAccess);
            this.tabDataSource.Controls.Add(this.cboDataAccess);
            this.tabDataSource.Controls.Add(this.lblDataAccess);
            this.tabDataSource.Location = new Point(4, 22);
            this.tabDataSource.Name = StringTable.ip(-1571715761);
            this.tabDataSource.Padding = new Padding(3);
            this.tabDataSource.Size = new Size(496, 238);
            this.tabDataSource.TabIndex = 0;
            this.tabDataSource.Text = StringTable.ip(-1571703781);
            this.tabDataSource.ToolTipText = StringTable.ip(-1571715773);
            this.tabDataSource.UseVisualStyleBackColor = true;
            // 
            // btnUpgrade
            // 
            this.btnUpgrade.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnUpgrade.Location = new Point(172, 209);
            this.btnUpgrade.Name = StringTable.ip(-1571715733);
            this.btnUpgrade.Size = new Size(155, 23);
            this.btnUpgrade.TabIndex = 23;
            this.btnUpgrade.Text = StringTable.ip(-1571715720);
            this.toolTip.SetToolTip(this.btnUpgrade, StringTable.ip(-1571715837));
            this.btnUpgrade.UseVisualStyleBackColor = true;
            this.btnUpgrade.Click += new EventHandler(this.btnUpgrade_Click);
            // 
            // btnCreateTables
            // 
            this.btnCreateTables.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnCreateTables.Location = new Point(11, 209);
            this.btnCreateTables.Name = StringTable.ip(-1571715700);
            this.btnCreateTables.Size = new Size(155, 23);
            this.btnCreateTables.TabIndex = 3;
            this.btnCreateTables.Text = StringTable.ip(-1571715684);
            this.toolTip.SetToolTip(this.btnCreateTables, StringTable.ip(-1571715672));
            this.btnCreateTables.UseVisualStyleBackColor = true;
            this.btnCreateTables.Click += new EventHandler(this.btnCreateTables_Click);
            // 
            // pnlDataAccess
            // 
            this.pnlDataAccess.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlDataAccess.Location = new Point(11, 37);
            this.pnlDataAccess.Name = StringTable.ip(-1571716065);
            this.pnlDataAccess.Size = new Size(477, 165);
            this.pnlDataAccess.TabIndex = 2;
            // 
            // cboDataAccess
            // 
            this.cboDataAccess.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cboDataAccess.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboDataAccess.FormattingEnabled = true;
            this.cboDataAccess.Location = new Point(97, 10);
            this.cboDataAccess.Name = StringTable.ip(-1571716079);
            this.cboDataAccess.Size = new Size(390, 21);
            this.cboDataAccess.TabIndex = 1;
            this.toolTip.SetToolTip(this.cboDataAccess, StringTable.ip(-1571716064));
            this.cboDataAccess.SelectedIndexChanged += new EventHandler(this.cbo_DAL_SelectedIndexChanged);
            // 
            // lblDataAccess
            // 
            this.lblDataAccess.AutoSize = true;
            this.lblDataAccess.Location = new Point(8, 13);
            this.lblDataAccess.Name = StringTable.ip(-1571686283);
            this.lblDataAccess.Size = new Size(83, 13);
            this.lblDataAccess.TabIndex = 0;
            this.lblDataAccess.Text = StringTable.ip(-1571715856);
            // 
            // tabErrorTolerances
            // 
            this.tabErrorTolerances.Controls.Add(this.chkCheckTapeOffset);
            this.tabErrorTolerances.Controls.Add(this.cboSurveyClass);
            this.tabErrorTolerances.Controls.Add(this.lblSurveyClass);
            this.tabErrorTolerances.Controls.Add(this.lblCClassUnit);
            this.tabErrorTolerances.Controls.Add(this.lblCClass);
            this.tabErrorTolerances.Controls.Add(this.lblBClassUnit);
            this.tabErrorTolerances.Controls.Add(this.lblBClass);
            this.tabErrorTolerances.Controls.Add(this.nudTapeOffset);
            this.tabErrorTolerances.Controls.Add(this.lblTapeOffset);
            this.tabErrorTolerances.Controls.Add(this.nudPegVariance);
            this.tabErrorTolerances.Controls.Add(this.lblPegVariance);
            this.tabErrorTolerances.Controls.Add(this.lblDistanceTolerance);
            this.tabErrorTolerances.Controls.Add(this.lblDistanceDenominator);
            this.tabErrorTolerances.Controls.Add(this.lblDistanceDivider);
            this.tabErrorTolerances.Controls.Add(this.lblDistancePlus);
            this.tabErrorTolerances.Controls.Add(this.lblDistanceOffset);
            this.tabErrorTolerances.Controls.Add(this.lblAngleTolerance);
            this.tabErrorTolerances.Controls.Add(this.nudCClassFactor);
            this.tabErrorTolerances.Controls.Add(this.nudBClassFactor);
            this.tabErrorTolerances.Controls.Add(this.nudDistanceToleranceDenominator);
            this.tabErrorTolerances.Controls.Add(this.nudDistanceToleranceOffset);
            this.tabErrorTolerances.Controls.Add(this.txtAngleTolerance);
            this.tabErrorTolerances.Location = new Point(4, 22);
            this.tabErrorTolerances.Name = StringTable.ip(-1571715939);
            this.tabErrorTolerances.Padding = new Padding(3);
            this.tabErrorTolerances.Size = new Size(496, 238);
            this.tabErrorTolerances.TabIndex = 1;
            this.tabErrorTolerances.Text = StringTable.ip(-1571715925);
            this.tabErrorTolerances.UseVisualStyleBackColor = true;
            // 
            // chkCheckTapeOffset
            // 
            this.chkCheckTapeOffset.AutoSize = true;
            this.chkCheckTapeOffset.Location = new Point(253, 33);
            this.chkCheckTapeOffset.Name = StringTable.ip(-1571715915);
            this.chkCheckTapeOffset.Size = new Size(174, 17);
            this.chkCheckTapeOffset.TabIndex = 21;
            this.chkCheckTapeOffset.Text = StringTable.ip(-1571715245);
            this.toolTip.SetToolTip(this.chkCheckTapeOffset, StringTable.ip(-1571715315));
            this.chkCheckTapeOffset.UseVisualStyleBackColor = true;
            this.chkCheckTapeOffset.CheckedChanged += new EventHandler(this.chkCheckTapeOffset_CheckedChanged);
            // 
            // cboSurveyClass
            // 
            this.cboSurveyClass.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboSurveyClass.FormattingEnabled = true;
            this.cboSurveyClass.Items.AddRange(new object[] {
                StringTable.ip(-1571711145),
                StringTable.ip(-1571715073),
                StringTable.ip(-1571715081)});
            this.cboSurveyClass.Location = new Point(94, 180);
            this.cboSurveyClass.Name = StringTable.ip(-1571715185);
            this.cboSurveyClass.Size = new Size(39, 21);
            this.cboSurveyClass.TabIndex = 20;
            this.toolTip.SetToolTip(this.cboSurveyClass, StringTable.ip(-1571715173));
            // 
            // lblSurveyClass
            // 
            this.lblSurveyClass.AutoSize = true;
            this.lblSurveyClass.Location = new Point(14, 183);
            this.lblSurveyClass.Name = StringTable.ip(-1571715138);
            this.lblSurveyClass.Size = new Size(70, 13);
            this.lblSurveyClass.TabIndex = 19;
            this.lblSurveyClass.Text = StringTable.ip(-1571715152);
            // 
            // lblCClassUnit
            // 
            this.lblCClassUnit.AutoSize = true;
            this.lblCClassUnit.Location = new Point(91, 149);
            this.lblCClassUnit.Name = StringTable.ip(-1571715492);
            this.lblCClassUnit.Size = new Size(21, 13);
            this.lblCClassUnit.TabIndex = 18;
            this.lblCClassUnit.Text = StringTable.ip(-1571715474);
            // 
            // lblCClass
            // 
            this.lblCClass.AutoSize = true;
            this.lblCClass.Location = new Point(13, 149);
            this.lblCClass.Name = StringTable.ip(-1571715484);
            this.lblCClass.Size = new Size(26, 13);
            this.lblCClass.TabIndex = 16;
            this.lblCClass.Text = StringTable.ip(-1571715466);
            // 
            // lblBClassUnit
            // 
            this.lblBClassUnit.AutoSize = true;
            this.lblBClassUnit.Location = new Point(91, 123);
            this.lblBClassUnit.Name = StringTable.ip(-1571715571);
            this.lblBClassUnit.Size = new Size(21, 13);
            this.lblBClassUnit.TabIndex = 15;
            this.lblBClassUnit.Text = StringTable.ip(-1571715474);
            // 
            // lblBClass
            // 
            this.lblBClass.AutoSize = true;
            this.lblBClass.Location = new Point(13, 123);
            this.lblBClass.Name = StringTable.ip(-1571715553);
            this.lblBClass.Size = new Size(26, 13);
            this.lblBClass.TabIndex = 13;
            this.lblBClass.Text = StringTable.ip(-1571715567);
            // 
            // nudTapeOffset
            // 
            this.nudTapeOffset.DecimalPlaces = 3;
            this.nudTapeOffset.Enabled = false;
            this.nudTapeOffset.Increment = new decimal(new int[] {1, 0, 0, 196608});
            this.nudTapeOffset.Location = new Point(392, 56);
            this.nudTapeOffset.Maximum = new decimal(new int[] {1, 0, 0, 0});
            this.nudTapeOffset.Name = StringTable.ip(-1571715548);
            this.nudTapeOffset.Size = new Size(67, 20);
            this.nudTapeOffset.TabIndex = 12;
            this.toolTip.SetToolTip(this.nudTapeOffset, StringTable.ip(-1571715536));
            // 
            // lblTapeOffset
            // 
            this.lblTapeOffset.AutoSize = true;
            this.lblTapeOffset.Location = new Point(250, 58);
            this.lblTapeOffset.Name = StringTable.ip(-1571684622);
            this.lblTapeOffset.Size = new Size(128, 13);
            this.lblTapeOffset.TabIndex = 11;
            this.lblTapeOffset.Text = StringTable.ip(-1571715452);
            // 
            // nudPegVariance
            // 
            this.nudPegVariance.DecimalPlaces = 3;
            this.nudPegVariance.Increment = new decimal(new int[] {1, 0, 0, 131072});
            this.nudPegVariance.Location = new Point(392, 7);
            this.nudPegVariance.Maximum = new decimal(new int[] {1, 0, 0, 0});
            this.nudPegVariance.Name = StringTable.ip(-1571715419);
            this.nudPegVariance.Size = new Size(67, 20);
            this.nudPegVariance.TabIndex = 10;
            this.toolTip.SetToolTip(this.nudPegVariance, StringTable.ip(-1571716793));
            // 
            // lblPegVariance
            // 
            this.lblPegVariance.AutoSize = true;
            this.lblPegVariance.Location = new Point(250, 9);
            this.lblPegVariance.Name = StringTable.ip(-1571700190);
            this.lblPegVariance.Size = new Size(120, 13);
            this.lblPegVariance.TabIndex = 9;
            this.lblPegVariance.Text = StringTable.ip(-1571716657);
            // 
            // lblDistanceTolerance
            // 
            this.lblDistanceTolerance.AutoSize = true;
            this.lblDistanceTolerance.Location = new Point(9, 40);
            this.lblDistanceTolerance.Name = StringTable.ip(-1571696872);
            this.lblDistanceTolerance.Size = new Size(99, 13);
            this.lblDistanceTolerance.TabIndex = 8;
            this.lblDistanceTolerance.Text = StringTable.ip(-1571716655);
            // 
            // lblDistanceDenominator
            // 
            this.lblDistanceDenominator.AutoSize = true;
            this.lblDistanceDenominator.Location = new Point(153, 72);
            this.lblDistanceDenominator.Name = StringTable.ip(-1571696820);
            this.lblDistanceDenominator.Size = new Size(91, 13);
            this.lblDistanceDenominator.TabIndex = 7;
            this.lblDistanceDenominator.Text = StringTable.ip(-1571716617);
            // 
            // lblDistanceDivider
            // 
            this.lblDistanceDivider.AutoSize = true;
            this.lblDistanceDivider.Location = new Point(196, 59);
            this.lblDistanceDivider.Name = StringTable.ip(-1571691365);
            this.lblDistanceDivider.Size = new Size(14, 13);
            this.lblDistanceDivider.TabIndex = 5;
            this.lblDistanceDivider.Text = StringTable.ip(-1571716736);
            // 
            // lblDistancePlus
            // 
            this.lblDistancePlus.AutoSize = true;
            this.lblDistancePlus.Location = new Point(128, 71);
            this.lblDistancePlus.Name = StringTable.ip(-1571685990);
            this.lblDistancePlus.Size = new Size(13, 13);
            this.lblDistancePlus.TabIndex = 4;
            this.lblDistancePlus.Text = StringTable.ip(-1571689637);
            // 
            // lblDistanceOffset
            // 
            this.lblDistanceOffset.AutoSize = true;
            this.lblDistanceOffset.Location = new Point(9, 71);
            this.lblDistanceOffset.Name = StringTable.ip(-1571686088);
            this.lblDistanceOffset.Size = new Size(26, 13);
            this.lblDistanceOffset.TabIndex = 2;
            this.lblDistanceOffset.Text = StringTable.ip(-1571716712);
            // 
            // lblAngleTolerance
            // 
            this.lblAngleTolerance.AutoSize = true;
            this.lblAngleTolerance.Location = new Point(9, 7);
            this.lblAngleTolerance.Name = StringTable.ip(-1571691424);
            this.lblAngleTolerance.Size = new Size(93, 13);
            this.lblAngleTolerance.TabIndex = 0;
            this.lblAngleTolerance.Text = StringTable.ip(-1571716689);
            // 
            // nudCClassFactor
            // 
            this.nudCClassFactor.SetAutoSelect(true);
            this.nudCClassFactor.SetDecimalPlaces(1);
            this.nudCClassFactor.Location = new Point(45, 146);
            this.nudCClassFactor.SetMaxValue(100d);
            this.nudCClassFactor.SetMinValue(0d);
            this.nudCClassFactor.Name = StringTable.ip(-1571716684);
            this.nudCClassFactor.Size = new Size(40, 20);
            this.nudCClassFactor.TabIndex = 17;
            this.nudCClassFactor.WriteValue(null);
            // 
            // nudBClassFactor
            // 
            this.nudBClassFactor.SetAutoSelect(true);
            this.nudBClassFactor.SetDecimalPlaces(1);
            this.nudBClassFactor.Location = new Point(45, 120);
            this.nudBClassFactor.SetMaxValue(100d);
            this.nudBClassFactor.SetMinValue(0d);
            this.nudBClassFactor.Name = StringTable.ip(-1571717026);
            this.nudBClassFactor.Size = new Size(40, 20);
            this.nudBClassFactor.TabIndex = 14;
            this.nudBClassFactor.WriteValue(null);
            // 
            // nudDistanceToleranceDenominator
            // 
            this.nudDistanceToleranceDenominator.SetAutoSelect(true);
            this.nudDistanceToleranceDenominator.SetDecimalPlaces(0);
            this.nudDistanceToleranceDenominator.Location = new Point(156, 91);
            this.nudDistanceToleranceDenominator.SetMaxValue(0d);
            this.nudDistanceToleranceDenominator.SetMinValue(0d);
            this.nudDistanceToleranceDenominator.Name = StringTable.ip(-1571717016);
            this.nudDistanceToleranceDenominator.Size = new Size(86, 20);
            this.nudDistanceToleranceDenominator.TabIndex = 6;
            this.nudDistanceToleranceDenominator.WriteValue(null);
            // 
            // nudDistanceToleranceOffset
            // 
            this.nudDistanceToleranceOffset.SetAutoSelect(true);
            this.nudDistanceToleranceOffset.SetDecimalPlaces(3);
            this.nudDistanceToleranceOffset.Location = new Point(45, 68);
            this.nudDistanceToleranceOffset.SetMaxValue(0d);
            this.nudDistanceToleranceOffset.SetMinValue(0d);
            this.nudDistanceToleranceOffset.Name = StringTable.ip(-1571717003);
            this.nudDistanceToleranceOffset.Size = new Size(67, 20);
            this.nudDistanceToleranceOffset.TabIndex = 3;
            this.nudDistanceToleranceOffset.WriteValue(null);
            // 
            // txtAngleTolerance
            // 
            this.txtAngleTolerance.SetAllowNegative(true);
            this.txtAngleTolerance.SetNumberFormat(StringTable.ip(-1571687153));
            this.txtAngleTolerance.Location = new Point(108, 6);
            this.txtAngleTolerance.Name = StringTable.ip(-1571717089);
            this.txtAngleTolerance.Size = new Size(55, 20);
            this.txtAngleTolerance.TabIndex = 1;
            this.txtAngleTolerance.SetUseDms(true);
            this.txtAngleTolerance.SetValue(null);
            // 
            // tabCorrections
            // 
            this.tabCorrections.Controls.Add(this.chkSeaLevelCorrection);
            this.tabCorrections.Location = new Point(4, 22);
            this.tabCorrections.Name = StringTable.ip(-1571717083);
            this.tabCorrections.Padding = new Padding(3);
            this.tabCorrections.Size = new Size(496, 238);
            this.tabCorrections.TabIndex = 7;
            this.tabCorrections.Text = StringTable.ip(-1571717071);
            this.tabCorrections.UseVisualStyleBackColor = true;
            // 
            // chkSeaLevelCorrection
            // 
            this.chkSeaLevelCorrection.AutoSize = true;
            this.chkSeaLevelCorrection.Location = new Point(8, 6);
            this.chkSeaLevelCorrection.Name = StringTable.ip(-1571716897);
            this.chkSeaLevelCorrection.Size = new Size(152, 17);
            this.chkSeaLevelCorrection.TabIndex = 0;
            this.chkSeaLevelCorrection.Text = StringTable.ip(-1571716893);
            this.chkSeaLevelCorrection.UseVisualStyleBackColor = true;
            // 
            // tabDisplay
            // 
            this.tabDisplay.Controls.Add(this.nudDefaultMap);
            this.tabDisplay.Controls.Add(this.lblDefaultMap);
            this.tabDisplay.Location = new Point(4, 22);
            this.tabDisplay.Name = StringTable.ip(-1571716991);
            this.tabDisplay.Padding = new Padding(3);
            this.tabDisplay.Size = new Size(496, 238);
            this.tabDisplay.TabIndex = 2;
            this.tabDisplay.Text = StringTable.ip(-1571716974);
            this.tabDisplay.UseVisualStyleBackColor = true;
            // 
            // nudDefaultMap
            // 
            this.nudDefaultMap.Location = new Point(78, 9);
            this.nudDefaultMap.Maximum = new decimal(new int[] {8, 0, 0, 0});
            this.nudDefaultMap.Name = StringTable.ip(-1571716951);
            this.nudDefaultMap.Size = new Size(35, 20);
            this.nudDefaultMap.TabIndex = 1;
            this.toolTip.SetToolTip(this.nudDefaultMap, StringTable.ip(-1571716935));
            this.nudDefaultMap.Value = new decimal(new int[] {1, 0, 0, 0});
            // 
            // lblDefaultMap
            // 
            this.lblDefaultMap.AutoSize = true;
            this.lblDefaultMap.Location = new Point(6, 11);
            this.lblDefaultMap.Name = StringTable.ip(-1571699725);
            this.lblDefaultMap.Size = new Size(66, 13);
            this.lblDefaultMap.TabIndex = 0;
            this.lblDefaultMap.Text = StringTable.ip(-1571716349);
            // 
            // tabPillars
            // 
            this.tabPillars.Controls.Add(this.chkKeepPointsDuringPill);
            this.tabPillars.Location = new Point(4, 22);
            this.tabPillars.Name = StringTable.ip(-1571716306);
            this.tabPillars.Padding = new Padding(3);
            this.tabPillars.Size = new Size(496, 238);
            this.tabPillars.TabIndex = 3;
            this.tabPillars.Text = StringTable.ip(-1571716290);
            this.tabPillars.UseVisualStyleBackColor = true;
            // 
            // chkKeepPointsDuringPill
            // 
            this.chkKeepPointsDuringPill.AutoSize = true;
            this.chkKeepPointsDuringPill.Location = new Point(9, 7);
            this.chkKeepPointsDuringPill.Name = StringTable.ip(-1571716304);
            this.chkKeepPointsDuringPill.Size = new Size(171, 17);
            this.chkKeepPointsDuringPill.TabIndex = 0;
            this.chkKeepPointsDuringPill.Text = StringTable.ip(-1571716117);
            this.chkKeepPointsDuringPill.UseVisualStyleBackColor = true;
            // 
            // tabSecurity
            // 
            this.tabSecurity.Controls.Add(this.chkOnlyAdminEditReadings);
            this.tabSecurity.Controls.Add(this.chkAllowSurveyorOverwrite);
            this.tabSecurity.Controls.Add(this.chkPegPlotParams);
            this.tabSecurity.Controls.Add(this.btnCheckAdmin);
            this.tabSecurity.Controls.Add(this.chkAnyWorkplace);
            this.tabSecurity.Controls.Add(this.chkOnlyAdminCanDouble);
            this.tabSecurity.Controls.Add(this.chkAllowManualPegCreation);
            this.tabSecurity.Controls.Add(this.chkCheckOriginalWorkplace);
            this.tabSecurity.Controls.Add(this.txtSurveyAdminsGroup);
            this.tabSecurity.Controls.Add(this.lblSurveyAdminsGroup);
            this.tabSecurity.Controls.Add(this.cboAllowedBase);
            this.tabSecurity.Controls.Add(this.lblAllowedBase);
            this.tabSecurity.Location = new Point(4, 22);
            this.tabSecurity.Name = StringTable.ip(-1571716221);
            this.tabSecurity.Padding = new Padding(3);
            this.tabSecurity.Size = new Size(496, 243);
            this.tabSecurity.TabIndex = 4;
            this.tabSecurity.Text = StringTable.ip(-1571716208);
            this.tabSecurity.UseVisualStyleBackColor = true;
            // 
            // chkOnlyAdminEditReadings
            // 
            this.chkOnlyAdminEditReadings.AutoSize = true;
            this.chkOnlyAdminEditReadings.Location = new Point(14, 213);
            this.chkOnlyAdminEditReadings.Name = StringTable.ip(-1571716189);
            this.chkOnlyAdminEditReadings.Size = new Size(167, 17);
            this.chkOnlyAdminEditReadings.TabIndex = 11;
            this.chkOnlyAdminEditReadings.Text = StringTable.ip(-1571716516);
            this.chkOnlyAdminEditReadings.UseVisualStyleBackColor = true;
            // 
            // chkAllowSurveyorOverwrite
            // 
            this.chkAllowSurveyorOverwrite.AutoSize = true;
            this.chkAllowSurveyorOverwrite.Location = new Point(14, 191);
            this.chkAllowSurveyorOverwrite.Name = StringTable.ip(-1571716488);
            this.chkAllowSurveyorOverwrite.Size = new Size(213, 17);
            this.chkAllowSurveyorOverwrite.TabIndex = 10;
            this.chkAllowSurveyorOverwrite.Text = StringTable.ip(-1571716581);
            this.toolTip.SetToolTip(this.chkAllowSurveyorOverwrite, StringTable.ip(-1571716401));
            this.chkAllowSurveyorOverwrite.UseVisualStyleBackColor = true;
            // 
            // chkPegPlotParams
            // 
            this.chkPegPlotParams.AutoSize = true;
            this.chkPegPlotParams.Location = new Point(14, 170);
            this.chkPegPlotParams.Name = StringTable.ip(-1571716458);
            this.chkPegPlotParams.Size = new Size(217, 17);
            this.chkPegPlotParams.TabIndex = 9;
            this.chkPegPlotParams.Text = StringTable.ip(-1571717811);
            this.chkPegPlotParams.UseVisualStyleBackColor = true;
            // 
            // btnCheckAdmin
            // 
            this.btnCheckAdmin.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnCheckAdmin.Location = new Point(413, 4);
            this.btnCheckAdmin.Name = StringTable.ip(-1571717761);
            this.btnCheckAdmin.Size = new Size(75, 23);
            this.btnCheckAdmin.TabIndex = 8;
            this.btnCheckAdmin.Text = StringTable.ip(-1571717879);
            this.btnCheckAdmin.UseVisualStyleBackColor = true;
            this.btnCheckAdmin.Click += new EventHandler(this.btnCheckAdmin_Click);
            // 
            // chkAnyWorkplace
            // 
            this.chkAnyWorkplace.AutoSize = true;
            this.chkAnyWorkplace.Location = new Point(14, 147);
            this.chkAnyWorkplace.Name = StringTable.ip(-1571717860);
            this.chkAnyWorkplace.Size = new Size(157, 17);
            this.chkAnyWorkplace.TabIndex = 7;
            this.chkAnyWorkplace.Text = StringTable.ip(-1571717856);
            this.chkAnyWorkplace.UseVisualStyleBackColor = true;
            // 
            // chkOnlyAdminCanDouble
            // 
            this.chkOnlyAdminCanDouble.AutoSize = true;
            this.chkOnlyAdminCanDouble.Location = new Point(14, 124);
            this.chkOnlyAdminCanDouble.Name = StringTable.ip(-1571717696);
            this.chkOnlyAdminCanDouble.Size = new Size(226, 17);
            this.chkOnlyAdminCanDouble.TabIndex = 6;
            this.chkOnlyAdminCanDouble.Text = StringTable.ip(-1571717664);
            this.chkOnlyAdminCanDouble.UseVisualStyleBackColor = true;
            // 
            // chkAllowManualPegCreation
            // 
            this.chkAllowManualPegCreation.AutoSize = true;
            this.chkAllowManualPegCreation.Location = new Point(14, 101);
            this.chkAllowManualPegCreation.Name = StringTable.ip(-1571717742);
            this.chkAllowManualPegCreation.Size = new Size(207, 17);
            this.chkAllowManualPegCreation.TabIndex = 5;
            this.chkAllowManualPegCreation.Text = StringTable.ip(-1571717711);
            this.chkAllowManualPegCreation.UseVisualStyleBackColor = true;
            // 
            // chkCheckOriginalWorkplace
            // 
            this.chkCheckOriginalWorkplace.AutoSize = true;
            this.chkCheckOriginalWorkplace.Location = new Point(14, 78);
            this.chkCheckOriginalWorkplace.Name = StringTable.ip(-1571718044);
            this.chkCheckOriginalWorkplace.Size = new Size(147, 17);
            this.chkCheckOriginalWorkplace.TabIndex = 4;
            this.chkCheckOriginalWorkplace.Text = StringTable.ip(-1571718137);
            this.chkCheckOriginalWorkplace.UseVisualStyleBackColor = true;
            // 
            // txtSurveyAdminsGroup
            // 
            this.txtSurveyAdminsGroup.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtSurveyAdminsGroup.Location = new Point(176, 6);
            this.txtSurveyAdminsGroup.Name = StringTable.ip(-1571718106);
            this.txtSurveyAdminsGroup.Size = new Size(231, 20);
            this.txtSurveyAdminsGroup.TabIndex = 3;
            this.toolTip.SetToolTip(this.txtSurveyAdminsGroup, StringTable.ip(-1571717943));
            // 
            // lblSurveyAdminsGroup
            // 
            this.lblSurveyAdminsGroup.AutoSize = true;
            this.lblSurveyAdminsGroup.Location = new Point(9, 9);
            this.lblSurveyAdminsGroup.Name = StringTable.ip(-1571685926);
            this.lblSurveyAdminsGroup.Size = new Size(161, 13);
            this.lblSurveyAdminsGroup.TabIndex = 2;
            this.lblSurveyAdminsGroup.Text = StringTable.ip(-1571717280);
            // 
            // cboAllowedBase
            // 
            this.cboAllowedBase.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboAllowedBase.FormattingEnabled = true;
            this.cboAllowedBase.Items.AddRange(new object[] {
                StringTable.ip(-1571717345),
                StringTable.ip(-1571717360),
                StringTable.ip(-1571684412)});
            this.cboAllowedBase.Location = new Point(93, 41);
            this.cboAllowedBase.Name = StringTable.ip(-1571717342);
            this.cboAllowedBase.Size = new Size(121, 21);
            this.cboAllowedBase.TabIndex = 1;
            this.toolTip.SetToolTip(this.cboAllowedBase, StringTable.ip(-1571717170));
            // 
            // lblAllowedBase
            // 
            this.lblAllowedBase.AutoSize = true;
            this.lblAllowedBase.Location = new Point(11, 44);
            this.lblAllowedBase.Name = StringTable.ip(-1571686067);
            this.lblAllowedBase.Size = new Size(74, 13);
            this.lblAllowedBase.TabIndex = 0;
            this.lblAllowedBase.Text = StringTable.ip(-1571717146);
            // 
            // tabTemplates
            // 
            this.tabTemplates.Controls.Add(this.btnGetTemplateVariables);
            this.tabTemplates.Controls.Add(this.lblTemplateInfo);
            this.tabTemplates.Controls.Add(this.btnLoadTemplate);
            this.tabTemplates.Controls.Add(this.btnSaveTemplate);
            this.tabTemplates.Controls.Add(this.cboTemplatesName);
            this.tabTemplates.Controls.Add(this.lblTemplateName);
            this.tabTemplates.Location = new Point(4, 22);
            this.tabTemplates.Name = StringTable.ip(-1571717134);
            this.tabTemplates.Padding = new Padding(3);
            this.tabTemplates.Size = new Size(496, 238);
            this.tabTemplates.TabIndex = 5;
            this.tabTemplates.Text = StringTable.ip(-1571717248);
            this.tabTemplates.UseVisualStyleBackColor = true;
            // 
            // btnGetTemplateVariables
            // 
            this.btnGetTemplateVariables.Location = new Point(230, 63);
            this.btnGetTemplateVariables.Name = StringTable.ip(-1571717232);
            this.btnGetTemplateVariables.Size = new Size(83, 23);
            this.btnGetTemplateVariables.TabIndex = 5;
            this.btnGetTemplateVariables.Text = StringTable.ip(-1571717188);
            this.toolTip.SetToolTip(this.btnGetTemplateVariables, StringTable.ip(-1571717558));
            this.btnGetTemplateVariables.UseVisualStyleBackColor = true;
            this.btnGetTemplateVariables.Click += new EventHandler(this.btnGetTemplateVariables_Click);
            // 
            // lblTemplateInfo
            // 
            this.lblTemplateInfo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lblTemplateInfo.Location = new Point(23, 105);
            this.lblTemplateInfo.Name = StringTable.ip(-1571686061);
            this.lblTemplateInfo.Size = new Size(453, 116);
            this.lblTemplateInfo.TabIndex = 4;
            this.lblTemplateInfo.Text = resources.GetString(StringTable.ip(-1571717517));
            this.lblTemplateInfo.TextAlign = ContentAlignment.TopCenter;
            // 
            // btnLoadTemplate
            // 
            this.btnLoadTemplate.Location = new Point(149, 63);
            this.btnLoadTemplate.Name = StringTable.ip(-1571717602);
            this.btnLoadTemplate.Size = new Size(75, 23);
            this.btnLoadTemplate.TabIndex = 3;
            this.btnLoadTemplate.Text = StringTable.ip(-1571717594);
            this.toolTip.SetToolTip(this.btnLoadTemplate, StringTable.ip(-1571717573));
            this.btnLoadTemplate.UseVisualStyleBackColor = true;
            this.btnLoadTemplate.Click += new EventHandler(this.btnLoadTemplate_Click);
            // 
            // btnSaveTemplate
            // 
            this.btnSaveTemplate.Location = new Point(68, 63);
            this.btnSaveTemplate.Name = StringTable.ip(-1571717388);
            this.btnSaveTemplate.Size = new Size(75, 23);
            this.btnSaveTemplate.TabIndex = 2;
            this.btnSaveTemplate.Text = StringTable.ip(-1571717478);
            this.toolTip.SetToolTip(this.btnSaveTemplate, StringTable.ip(-1571717459));
            this.btnSaveTemplate.UseVisualStyleBackColor = true;
            this.btnSaveTemplate.Click += new EventHandler(this.btnSaveTemplate_Click);
            // 
            // cboTemplatesName
            // 
            this.cboTemplatesName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cboTemplatesName.DisplayMember = StringTable.ip(-1571686602);
            this.cboTemplatesName.FormattingEnabled = true;
            this.cboTemplatesName.Location = new Point(68, 27);
            this.cboTemplatesName.Name = StringTable.ip(-1571718911);
            this.cboTemplatesName.Size = new Size(420, 21);
            this.cboTemplatesName.TabIndex = 1;
            this.toolTip.SetToolTip(this.cboTemplatesName, StringTable.ip(-1571718865));
            // 
            // lblTemplateName
            // 
            this.lblTemplateName.AutoSize = true;
            this.lblTemplateName.Location = new Point(8, 30);
            this.lblTemplateName.Name = StringTable.ip(-1571685960);
            this.lblTemplateName.Size = new Size(54, 13);
            this.lblTemplateName.TabIndex = 0;
            this.lblTemplateName.Text = StringTable.ip(-1571718713);
            // 
            // tabCoordinates
            // 
            this.tabCoordinates.Controls.Add(this.chkChangeInstSign);
            this.tabCoordinates.Controls.Add(this.chkChangeRefSign);
            this.tabCoordinates.Controls.Add(this.chkCartNegY);
            this.tabCoordinates.Controls.Add(this.chkCartNegX);
            this.tabCoordinates.Controls.Add(this.chkCartSwapXY);
            this.tabCoordinates.Location = new Point(4, 22);
            this.tabCoordinates.Name = StringTable.ip(-1571718697);
            this.tabCoordinates.Padding = new Padding(3);
            this.tabCoordinates.Size = new Size(496, 238);
            this.tabCoordinates.TabIndex = 6;
            this.tabCoordinates.Text = StringTable.ip(-1571718659);
            this.tabCoordinates.UseVisualStyleBackColor = true;
            // 
            // chkChangeInstSign
            // 
            this.chkChangeInstSign.AutoSize = true;
            this.chkChangeInstSign.Location = new Point(8, 121);
            this.chkChangeInstSign.Name = StringTable.ip(-1571718782);
            this.chkChangeInstSign.Size = new Size(328, 17);
            this.chkChangeInstSign.TabIndex = 4;
            this.chkChangeInstSign.Text = StringTable.ip(-1571718722);
            this.toolTip.SetToolTip(this.chkChangeInstSign, StringTable.ip(-1571719048));
            this.chkChangeInstSign.UseVisualStyleBackColor = true;
            // 
            // chkChangeRefSign
            // 
            this.chkChangeRefSign.AutoSize = true;
            this.chkChangeRefSign.Location = new Point(8, 98);
            this.chkChangeRefSign.Name = StringTable.ip(-1571719038);
            this.chkChangeRefSign.Size = new Size(318, 17);
            this.chkChangeRefSign.TabIndex = 3;
            this.chkChangeRefSign.Text = StringTable.ip(-1571719007);
            this.toolTip.SetToolTip(this.chkChangeRefSign, StringTable.ip(-1571718278));
            this.chkChangeRefSign.UseVisualStyleBackColor = true;
            // 
            // chkCartNegY
            // 
            this.chkCartNegY.AutoSize = true;
            this.chkCartNegY.Location = new Point(8, 29);
            this.chkCartNegY.Name = StringTable.ip(-1571718225);
            this.chkCartNegY.Size = new Size(212, 17);
            this.chkCartNegY.TabIndex = 2;
            this.chkCartNegY.Text = StringTable.ip(-1571718211);
            this.toolTip.SetToolTip(this.chkCartNegY, StringTable.ip(-1571718576));
            this.chkCartNegY.UseVisualStyleBackColor = true;
            // 
            // chkCartNegX
            // 
            this.chkCartNegX.AutoSize = true;
            this.chkCartNegX.Location = new Point(8, 52);
            this.chkCartNegX.Name = StringTable.ip(-1571718640);
            this.chkCartNegX.Size = new Size(221, 17);
            this.chkCartNegX.TabIndex = 1;
            this.chkCartNegX.Text = StringTable.ip(-1571718594);
            this.toolTip.SetToolTip(this.chkCartNegX, StringTable.ip(-1571718445));
            this.chkCartNegX.UseVisualStyleBackColor = true;
            // 
            // chkCartSwapXY
            // 
            this.chkCartSwapXY.AutoSize = true;
            this.chkCartSwapXY.Location = new Point(8, 6);
            this.chkCartSwapXY.Name = StringTable.ip(-1571718481);
            this.chkCartSwapXY.Size = new Size(118, 17);
            this.chkCartSwapXY.TabIndex = 0;
            this.chkCartSwapXY.Text = StringTable.ip(-1571718469);
            this.toolTip.SetToolTip(this.chkCartSwapXY, StringTable.ip(-1571719841));
            this.chkCartSwapXY.UseVisualStyleBackColor = true;
            // 
            // frmSettings
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(504, 311);
            this.Controls.Add(this.tabSettings);
            this.Controls.Add(this.pnlButtons);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.MinimumSize = new Size(515, 330);
            this.Name = StringTable.ip(-1571719914);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = StringTable.ip(-1571719900);
            this.Load += new EventHandler(this.frmSettings_Load);
            this.pnlButtons.ResumeLayout(false);
            this.tabSettings.ResumeLayout(false);
            this.tabDataSource.ResumeLayout(false);
            this.tabDataSource.PerformLayout();
            this.tabErrorTolerances.ResumeLayout(false);
            this.tabErrorTolerances.PerformLayout();
            ((ISupportInitialize) this.nudTapeOffset).EndInit();
            ((ISupportInitialize) this.nudPegVariance).EndInit();
            this.tabCorrections.ResumeLayout(false);
            this.tabCorrections.PerformLayout();
            this.tabDisplay.ResumeLayout(false);
            this.tabDisplay.PerformLayout();
            ((ISupportInitialize) this.nudDefaultMap).EndInit();
            this.tabPillars.ResumeLayout(false);
            this.tabPillars.PerformLayout();
            this.tabSecurity.ResumeLayout(false);
            this.tabSecurity.PerformLayout();
            this.tabTemplates.ResumeLayout(false);
            this.tabTemplates.PerformLayout();
            this.tabCoordinates.ResumeLayout(false);
            this.tabCoordinates.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
