/*
 * Edits one single-setup-button survey job, moving values between the on-screen fields and a
 * SingleSetupButtonJob. Store copies the fields into the job. InitializeForm(bool) writes the
 * job's readings and derived values back, then calls InitializeForm() to set which controls are
 * enabled. Editable reading fields run Store and a partial refresh when they lose focus, so
 * derived angles, distances and coordinates update as the user types. Create validates the job,
 * saves it through PegServices, approves it if it is within tolerance, and starts a new job that
 * keeps some readings. SetContainer must be called before the control loads, because Load and most
 * handlers use the container.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Survey.MineModeller.Properties;
using BrireLix.Survey.MineModellerGAL;
using BrireLix.Survey.MineModellerDAL;
using BrireLix.Survey.MineModellerSurveyCalcs;
using BrireLix.Survey.MineModellerBLL;
using DevExpress.XtraEditors;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
namespace BrireLix.Survey.MineModeller
{
    public partial class ucSingleSetupButton  : UserControl, IEditorDocument
    {
        /// <summary>
        /// Host that supplies the data set, settings, admin checks, peg lookups and graphics. It is
        /// assigned only by SetContainer.
        /// </summary>
        private IEditContainer EditContainer;
        /// <summary>
        /// Job being edited. After a successful create it is replaced by a fresh job that carries
        /// some values over from the saved one.
        /// </summary>
        private SingleSetupButtonJob _Job;
        /// <summary>
        /// Job saved most recently. It is the source of the carried-over values, and printing falls
        /// back to it when the current job has no location yet.
        /// </summary>
        private SingleSetupButtonJob _LastJob;
        /// <summary>
        /// True while InitializeForm(false) writes combo text, so the SelectedIndexChanged handlers
        /// return early instead of looking up pegs and redrawing again.
        /// </summary>
        private bool _IsLoading;
        /// <summary>
        /// Set by GetPegSpatialData when no peg with the typed name exists in the current group. It
        /// controls the name colour and the overwrite prompt in the create handler.
        /// </summary>
        private bool _NameIsNew;

        public ucSingleSetupButton() : base()
        {
            InitializeComponent();
            
        }
        /// <summary>
        /// Backed by Label2's text, which Store also copies into the job's Description. Printing
        /// uses that Description in the document title.
        /// </summary>
        public string Title { get { return Label2.Text; } set { Label2.Text = value; } }
        public string Button1Title
        {
            get { return Label_Button.Text; }
            // Writes the same caption to both labels, so the button-readings table and the
            // setup-to-new table show matching headings.
            set { Label_Button.Text = value; lbl_Button.Text = value; }
        }
        #region Event Handlers

        /// <summary>
        /// Settings and admin rights are applied here rather than in the constructor because
        /// EditContainer is only available after SetContainer.
        /// </summary>
        private void ucSingleSetupButton_Load(object sender, System.EventArgs e)
        {
            if (EditContainer.IsAdmin())
            {
                btnApprove.Enabled = true;
            }
            else
            {
                btnApprove.Enabled = false;
            }
            
            txtNewBtnName.Focus();
            // The surveyor box becomes editable only when the AllowSurveyorNameChange setting
            // permits it.
            this.txtSurveyor.ReadOnly = !EditContainer.GetSettings().AllowSurveyorNameChange;

            // Tagged controls stay enabled unless only admins may change readings and the user is
            // not an admin. For example, with OnlyAdminsCanChangeReadings set and a non-admin
            // user, the value passed is false.
            EnableDisableChildControls(!EditContainer.GetSettings().OnlyAdminsCanChangeReadings || EditContainer.IsAdmin());
        }

        /// <summary>
        /// Closes the editor. The unsaved-job prompt appears only when the job has no JobID, has a
        /// new name, and has both pegs chosen; any answer other than Yes keeps the editor open.
        /// </summary>
        private void cmdOK_Click(object sender, System.EventArgs e)
        {
            if (_Job.JobID == null && _Job.NewPeg.Name != String.Empty)
            {
                if (_Job.BackSightPeg != null && _Job.SetupPeg != null)
                {
                    if (MessageBox.Show("The job has not been saved. Is it OK to Close this job?", "Not Saved", MessageBoxButtons.YesNoCancel) != DialogResult.Yes) return;
                }
            }
            // Passing null as the current editor detaches this control from the host.
            if (EditContainer != null) EditContainer.SetCurrentEditor(null);

            // The peg type is remembered for the next session. With nothing selected, an empty
            // string is saved.
            Settings.GetInstance().LastSingleButtonSetupPegType = (cmbPegType.SelectedItem ?? string.Empty).ToString();
            Settings.GetInstance().Save();
        }
        /// <summary>
        /// Fills the peg and workplace combos, using lists shared through the cache when they
        /// exist, and restores the last peg type. Lists are added to unsorted and sorted once at
        /// the end.
        /// </summary>
        public void SetContainer(IEditContainer ic)
        {
            EditContainer = ic;

            if(ic != null)
            {
                Cursor.Current = Cursors.WaitCursor;
                // Only pegs that the container reports as approved go into the list. The cached
                // list is reused until the cache is cleared, which happens after a create or an
                // approval.
                if (!Cacheing.Cache.ContainsKey("PegIDs"))
                {
                    //Get the Peg IDs...
                    cmbSetupPeg.Properties.Sorted = false;
                    foreach (MineModellerData.PegRow item in ic.Data.Peg.Rows)
                    {
                        if (EditContainer.IsPegApproved(item)) cmbSetupPeg.Properties.Items.Add(item.PegID.Trim());
                    }
                    cmbSetupPeg.Properties.Sorted = true;
                    // The cache holds this combo's Properties object. Later instances copy from it
                    // with Assign instead of rebuilding it from the data rows.
                    Cacheing.Cache["PegIDs"] = cmbSetupPeg.Properties;
                }
                else
                {
                    cmbSetupPeg.Properties.Assign(Cacheing.Cache["PegIDs"] as DevExpress.XtraEditors.Repository.RepositoryItem);
                }

                // The backsight combo offers exactly the same approved peg IDs as the setup combo.
                cmbBackSite.Properties.Assign(cmbSetupPeg.Properties);


                if (!Cacheing.Cache.ContainsKey("WorkPlaces"))
                {
                    //Get the workplaces...
                    cmbWorkPlace.Properties.Sorted = false;
                    foreach (MineModellerData.WorkplaceRow item in ic.Data.Workplace.Rows)
                    {
                        cmbWorkPlace.Properties.Items.Add(item.WorkPlaceID.Trim());
                    }
                    cmbWorkPlace.Properties.Sorted = true;
                    Cacheing.Cache["WorkPlaces"] = cmbWorkPlace.Properties;
                }
                else
                {
                    cmbWorkPlace.Properties.Assign(Cacheing.Cache["WorkPlaces"] as DevExpress.XtraEditors.Repository.RepositoryItem);
                }
                // Checks whether the current name already exists in the group and refreshes the
                // control states.
                GetPegSpatialData();

                // Peg types are not cached; they are added from the data rows on each call.
                foreach (MineModellerData.PegTypeRow item in ic.Data.PegType.Rows)
                {
                    cmbPegType.Properties.Items.Add(item.PegTypeCode.Trim());
                }

                // Restores the last type saved by the OK handler. An empty or unknown value simply
                // leaves the combo without a match.
                cmbPegType.SelectedItem = Settings.GetInstance().LastSingleButtonSetupPegType;

                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// Create handler. Steps: copy the fields into the job, validate, confirm an overwrite or
        /// resurvey, confirm when out of tolerance, save, and approve only when within tolerance.
        /// It then starts a new job on the same setup.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            Store();
            // The group is set after Store and before Validate, so the saved peg belongs to the
            // container's current group.
            _Job.NewPeg.PegGroup = EditContainer.CurrentGroup;
            //Validate
            if (!Validate()) return;

            if (!_NameIsNew)
            {
                // An existing name needs a Yes answer. When OnlyAdminCanResurvey is set, TryAdmin
                // must also succeed before the save goes ahead.
                if (MessageBox.Show(this, "The site name " + _Job.NewPeg.Name + " appears to already exist. \r\nSave anyway?", string.Empty, MessageBoxButtons.YesNoCancel) != DialogResult.Yes) return;

                if (EditContainer.GetSettings().OnlyAdminCanResurvey)
                {
                    if (!EditContainer.TryAdmin()) return;
                }
            }

            // When tolerances fail, Yes stores the data without approval and any other answer
            // aborts. When tolerances pass, the peg is approved immediately after creation.
            bool approve = true;
            if (!_Job.AllWithinTolerance())
            {
                if (MessageBox.Show("Tolerances on this site register an 'out-of-tolerance'. \r\nDo you wish to store the data set as is, but to not Set-up the site for use?", string.Empty, MessageBoxButtons.YesNoCancel) != DialogResult.Yes) return;
                approve = false;
            }

            try
            {
                PegServices ps = new PegServices(EditContainer.Data,EditContainer.GetDAL());
                ps.CreateOrUpdatePeg(new System.Collections.Generic.List<Peg>( new Peg[] { _Job.NewPeg }), _Job, _Job.NewPeg.PegGroup, true);
                if (approve) ps.ApprovePeg(_Job, frmLogin.CurrentFullUserName());
                // Clearing the cache makes the next SetContainer rebuild the peg and workplace
                // lists, so the new peg appears in them.
                Cacheing.Cache.Clear();
            }
            catch (System.Exception eception)
            {
                System.Windows.Forms.MessageBox.Show("An Error has occurred: " + eception.Message);
                // On failure _Job is kept unchanged, so the user can correct the input and press
                // Create again.
                return;
            }
            // The fresh job keeps the tolerances, field book, both pegs, back-check readings,
            // instrument height, workplace, arc-to-back readings and peg type. It does this so the
            // next button can be shot from the same setup.
            _LastJob = _Job;
            _Job = new SingleSetupButtonJob();
            _Job.Tolerances = _LastJob.Tolerances;

            _Job.FieldBook = _LastJob.FieldBook;
            _Job.FieldBookPage = _LastJob.FieldBookPage;
            _Job.SetupPeg = _LastJob.SetupPeg.Clone();
            _Job.BackSightPeg = _LastJob.BackSightPeg.Clone();
            _Job.BackCheckBtnHeight=_LastJob.BackCheckBtnHeight;
            _Job.BackCheckLeftVA = _LastJob.BackCheckLeftVA;
            _Job.BackCheckSD = _LastJob.BackCheckSD;
            _Job.SetupToNewInstHt = _LastJob.SetupToNewInstHt;
            _Job.Workplace = _LastJob.Workplace;
            _Job.BackCheckRightVA = _LastJob.BackCheckRightVA;
            _Job.Button1LeftVA = _LastJob.Button1LeftVA;
            _Job.Button1RightVA = _LastJob.Button1RightVA;
            _Job.Arc1LeftToBack = _LastJob.Arc1LeftToBack;
            _Job.Arc1RightToBack = _LastJob.Arc1RightToBack;
            // The new peg's backsight ID is the name of the setup peg that was just used.
            _Job.NewPeg.BacksightPegID = _Job.SetupPeg.Name;
            _Job.NewPeg.PegType = _LastJob.NewPeg.PegType;
            // The Button1 vertical angles copied above are overwritten with 90 and 270 as starting
            // values for the next job.
            _Job.Button1LeftVA = 90;
            _Job.Button1RightVA = 270;
            // A full redraw, including the combos and the new empty name, which then shows as new.
            InitializeForm(false);
        }

        private void btnZoom_Click(object sender, System.EventArgs e)
        {
            // A box with zero width, height and depth, as produced by a single point, is first
            // grown with Expand(10) so the zoom has an extent. It is then enlarged by a factor of
            // 0.3 for margin.
            BrireLix.Spatial.SqlServer.BoundingBox bounds = _Job.Bounds;
            if (bounds.Width() == 0 && bounds.Height() == 0 && bounds.Depth() == 0)
            {
                bounds = bounds.Expand(10);
            }
            bounds = bounds.ExpandByFactor(0.3);
            // Zooms the host's graphics in the active view from settings, using the lower and
            // upper corners of the box.
            EditContainer.Graphics.ZoomTo(Settings.GetInstance().ActiveView, bounds.Lower.X, bounds.Lower.Y, bounds.Lower.Z, bounds.Upper.X, bounds.Upper.Y, bounds.Upper.Z);
        }
        #endregion
        #region IEditorDocument Members
        /// <summary>
        /// Closes the Form
        /// </summary>
        /// <returns>Always returns True.</returns>
        public bool Close()
        {
            return true;
        }

        /// <summary>
        /// Saving is done through the create button; always succeeds.
        /// </summary>
        public bool Save()
        {
            return true;
        }

        /// <summary>
        /// Determines whether a programme can close safely
        /// </summary>
        public bool CanClose()
        {
            return true;
        }

        /// <summary>
        /// Prints the job as a document
        /// </summary>
        public void Print()
        {
            // Goes through the print button handler, which runs Store first so unsaved field edits
            // are included.
            btnPrintSimpleDoc_Click(null, null);
        }

        #endregion
        #region Private procedures and routines.


        /// <summary>
        /// Enables or disables only the controls tagged "EnableDisable". It recurses through every
        /// child, so tagged editors inside nested table panels are reached.
        /// </summary>
        private void EnableDisableChildControls(bool enable)
        {
            EnableDisableChildControls(this, enable);
        }
        private void EnableDisableChildControls(Control c, bool enable)
        {
            // The null-conditional means untagged controls are skipped, but their children are
            // still visited.
            if (c.Tag?.ToString() == "EnableDisable")
            {
                c.Enabled = enable;
            }
            foreach (Control subC in c.Controls)
            {
                EnableDisableChildControls(subC, enable);
            }
        }

        /// <summary>
        /// Gets or sets the job being edited.
        /// </summary>
        public SingleSetupButtonJob Job
        {
            get
            {
                return _Job;
            }
            // Assigning a job redraws the whole form at once, combos included, under the
            // _IsLoading guard.
            set
            {
                _Job = value;
                InitializeForm(false);
            }
        }

        /// <summary>
        /// Validates the form. Show a suitable message - MessageBox - if the form is invalid
        /// </summary>
        /// <returns>True is the form can be Saved/Valid.</returns>
        private bool Validate()
        {
            // A null job passes. The checks run in order and stop at the first failure after
            // showing its message, with focus moved to the field concerned where there is one.
            if(_Job == null) return true;
            // Only the first arc's left-face pair is required. Right-face and second-arc readings
            // are optional.
            if (!_Job.Arc1LeftToBack.HasValue || !_Job.Arc1LeftToNew.HasValue)
            {
                MessageBox.Show("You must take both an arc left to back and an arc left to the new button.");
                return false;
            }
            if (!_Job.Button1LeftVA.HasValue || !_Job.Button1RightVA.HasValue)
            {
                MessageBox.Show("You must take both button left VA and button right VA.");
                return false;
            }
            if (!_Job.SetupToNewBobHt.HasValue || !_Job.SetupToNewInstHt.HasValue || !_Job.SetupToNewSD.HasValue)
            {
                MessageBox.Show("You must enter Bob's and Instrument height as well as SD.");
                return false;
            }

            // The job derives the new location from the readings. It is absent until enough
            // readings are present.
            if (!_Job.NewPegLocation.HasValue)
            {
                MessageBox.Show("The new button location is missing.");
                return false;
            }
            // SelectedIndex is -1 when nothing is chosen or when typed text matches no list item.
            // That is accepted only when AllowAnyWorkplaces is set.
            if (cmbWorkPlace.SelectedIndex == -1 && !EditContainer.GetSettings().AllowAnyWorkplaces)
            {
                MessageBox.Show("You must select a workplace.");
                cmbWorkPlace.Focus();
                return false;
            }
            if (cmbPegType.SelectedIndex == -1)
            {
                MessageBox.Show("You must select a button type.");
                cmbPegType.Focus();
                return false;
            }

            // The comments required here are those in the lower box (txtNewCommentsOut). Text made
            // only of whitespace counts as missing.
            if (string.IsNullOrWhiteSpace(_Job.SurveyorNewComments))
            {
                MessageBox.Show("You must enter comments about the new site.");
                txtNewCommentsOut.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Stores all the user interface data to the appropriate objects and variables.
        /// </summary>
        /// <returns>True if the operation succeeded.</returns>
        private bool Store()
        {
            // Store data values to their appropriate variables and properties .
            if (_Job == null) return true;
            // Copies every field into _Job without checking it and always returns true. Because it
            // runs on every field Leave, the field book settings are also saved each time.
            _Job.Surveyor = txtSurveyor.Text;
            if (_Job.NewPegLocation != null)
            {
                // The peg location is updated only when the job has computed one; otherwise the
                // new peg keeps its previous location.
                _Job.NewPeg.Location = (BrireLix.Spatial.SqlServer.SPoint3D)_Job.NewPegLocation;
            }
            
            _Job.NewPeg.FloorElevation = _Job.NewFloor;
            _Job.NewPeg.Workplace = cmbWorkPlace.Text;
            _Job.Workplace = cmbWorkPlace.Text;
            _Job.Description = Label2.Text;
            
            if ( cmbPegType.SelectedItem != null) _Job.NewPeg.PegType = cmbPegType.SelectedItem.ToString();

            _Job.Arc1LeftToBack = ucArc1LeftToBack.GetValue();
            _Job.Arc1LeftToNew = this.ucArc1LeftToNew.GetValue();
            _Job.Arc1RightToBack = this.ucArc1RightToBack.GetValue();
            // The right-to-new box of the first arc is named ucArcRightToNew, without the "1".
            _Job.Arc1RightToNew = this.ucArcRightToNew.GetValue();
            _Job.Arc2LeftToBack = this.ucArc2LeftToBack.GetValue();
            _Job.Arc2LeftToNew = this.ucArc2LeftToNew.GetValue();
            _Job.Arc2RightToBack = this.ucArc2RightToBack.GetValue();
            _Job.Arc2RightToNew = this.ucArc2RightToNew.GetValue();
            
            _Job.Button1LeftVA = this.ucButton1LeftVA.GetValue();
            _Job.Button1RightVA = this.ucButton1RightVA.GetValue();
            _Job.SetupToNewBobHt = this.ucBobsHeight.ReadValue();
            _Job.SetupToNewInstHt = this.ucInstHeight.ReadValue();
            _Job.SetupToNewSD = this.ucSlopeDist.ReadValue();
            _Job.RoofHeight = this.ucRoofHeight.ReadValue();
            _Job.FieldBook = txtFieldBook.Text;
            _Job.FieldBookPage = txtFieldBookPage.Text;
           
            _Job.BackCheckBtnHeight = this.ucBackCheckBtnHt.ReadValue();
            // SetupToNewInstHt is assigned twice, and this value from the back-check box is the
            // one kept. ucBackCheckInstrHt_ValueChanged keeps the two instrument height boxes
            // equal.
            _Job.SetupToNewInstHt = this.ucBackCheckInstrHt.ReadValue();
            _Job.BackCheckLeftVA = ucBackCheckLeftVA.GetValue();
            _Job.BackCheckRightVA = this.ucBackCheckRightVA.GetValue();
            _Job.BackCheckSD = ucBackCheckSD.ReadValue();
            _Job.NewPeg.Name = txtNewBtnName.Text;
            _Job.NewPeg.GradeElevation = ucGrade1.NewGradeElevation;

            // Empty comment text is stored as String.Empty rather than null, which Validate relies
            // on when it tests SurveyorNewComments.
            if(!string.IsNullOrEmpty(txtNewComments.Text))
            {
                _Job.SurveyorComments = txtNewComments.Text;
            }
            else
            {
                _Job.SurveyorComments = String.Empty;
            }
            if (!string.IsNullOrEmpty(txtNewCommentsOut.Text))
            {
                _Job.SurveyorNewComments = txtNewCommentsOut.Text;
            }
            else
            {
                _Job.SurveyorNewComments = String.Empty;
            }
            Settings.GetInstance().LastFieldBook = _Job.FieldBook;
            Settings.GetInstance().LastFieldBookPage = _Job.FieldBookPage;
            Settings.GetInstance().Save();

            return true;
        }

        /// <summary>
        /// Insital;izes the form using the 'Objects' provided(Job, etc).
        /// </summary>
        private void InitializeForm(bool forIndustrialSidebar)
        {
            // When forIndustrialSidebar is true, this is a refresh after an edit. It skips the
            // combos, the name, and the fields the user types readings into, so a reading being
            // entered is not overwritten, and rewrites only the derived values. When it is false,
            // every field is written.
            if (_Job == null) return;
            if (!forIndustrialSidebar)
            {
                // Setting combo text can change SelectedIndex and fire the peg handlers. The flag
                // makes those handlers return without doing anything.
                _IsLoading = true;
                
                if (_Job.BackSightPeg == null)
                {
                    cmbBackSite.SelectedIndex = -1;
                    cmbBackSite.Text = String.Empty;
                }
                else
                {
                    cmbBackSite.Text = _Job.BackSightPeg.Name;
                }

                txtNewBtnName.Text = _Job.NewPeg.Name;

                // DateTimePicker.Value throws for dates outside MinDate and MaxDate, so an
                // out-of-range DateCreated leaves the picker's current date in place.
                if (_Job.DateCreated >= dtpDate.MinDate && _Job.DateCreated <= dtpDate.MaxDate)
                    dtpDate.Value = _Job.DateCreated;


                this.cmbWorkPlace.Text = _Job.Workplace;

                if (_Job.SetupPeg == null)
                {
                    cmbSetupPeg.SelectedIndex = -1;
                    cmbSetupPeg.Text = String.Empty;
                }
                else
                {
                    cmbSetupPeg.Text = _Job.SetupPeg.Name;
                }

                this.cmbPegType.Text = _Job.NewPeg.PegType;

                _IsLoading = false;

            }

            txtSurveyor.Text = _Job.Surveyor;
            txtStatus.Text = _Job.Approved;
            if (_Job.DateCreated >= dtpDate.MinDate && _Job.DateCreated <= dtpDate.MaxDate)
                this.dtpDate.Value = _Job.DateCreated;
            txtFieldBook.Text = _Job.FieldBook;
            txtFieldBookPage.Text = _Job.FieldBookPage;

            txtNewComments.Text = _Job.SurveyorComments ?? String.Empty;
            txtNewCommentsOut.Text = _Job.SurveyorNewComments ?? string.Empty;

            ucArc1LeftAngle.SetValue(_Job.Arc1LeftAngle);
            if (!forIndustrialSidebar) this.ucArc1LeftToBack.SetValue(_Job.Arc1LeftToBack);
            if (!forIndustrialSidebar) ucArc1LeftToNew.SetValue(_Job.Arc1LeftToNew);

            ucArc1RightAngle.SetValue(_Job.Arc1RightAngle);
            if (!forIndustrialSidebar) ucArc1RightToBack.SetValue(_Job.Arc1RightToBack);
            if (!forIndustrialSidebar) ucArcRightToNew.SetValue(_Job.Arc1RightToNew);

            ucArc2LeftAngle.SetValue(_Job.Arc2LeftAngle);
            if (!forIndustrialSidebar) ucArc2LeftToBack.SetValue(_Job.Arc2LeftToBack);
            if (!forIndustrialSidebar) ucArc2LeftToNew.SetValue(_Job.Arc2LeftToNew);

            ucArc2RightAngle.SetValue(_Job.Arc2RightAngle);
            if (!forIndustrialSidebar) ucArc2RightToBack.SetValue(_Job.Arc2RightToBack);
            if (!forIndustrialSidebar) ucArc2RightToNew.SetValue(_Job.Arc2RightToNew);

            ucArcDifference.SetValue(_Job.ArcDifferenceAngle);
            ucArcMean.SetValue(_Job.ArcMeanAngle);

            ucSetupToButtonAngle.SetValue(_Job.BackBearing);
            ucButton1MeanAngle.SetValue(_Job.Button1Mean);
            ucVA1.SetValue(_Job.ForwardBearing);

            ucButtonDifference.SetValue(_Job.Button1Diff);
            if (!forIndustrialSidebar) ucButton1LeftVA.SetValue(_Job.Button1LeftVA);
            ucMeanVA1.SetValue(_Job.Button1Mean);
            if (!forIndustrialSidebar) ucButton1RightVA.SetValue(_Job.Button1RightVA);

            if (!forIndustrialSidebar) ucBobsHeight.WriteValue(_Job.SetupToNewBobHt);

            ucHD.WriteValue(_Job.SetupToNewHDCorrected);

            if (!forIndustrialSidebar) ucInstHeight.WriteValue(_Job.SetupToNewInstHt);
            if (!forIndustrialSidebar) ucSlopeDist.WriteValue(_Job.SetupToNewSD);
            ucVD.WriteValue(_Job.SetupToNewVD);
            if (!forIndustrialSidebar) ucNewBtnFloor.WriteValue(_Job.NewFloor);
            // X goes to the northings box and Y to the eastings box. When there is no location,
            // all three boxes are cleared, which also keeps Create disabled.
            BrireLix.Spatial.SqlServer.SPoint3D? pt = _Job.NewPegLocationSurveyCoordinates;
            if (!pt.HasValue)
            {
                txtButtonNorthings.WriteValue(null);
                txtButtonEastings.WriteValue(null);
                txtButtonRL.WriteValue(null);
            }
            else
            {
                txtButtonNorthings.WriteValue(pt.Value.X);
                txtButtonEastings.WriteValue(pt.Value.Y);
                txtButtonRL.WriteValue(pt.Value.Z);
            }
            if (!forIndustrialSidebar) ucRoofHeight.WriteValue(_Job.RoofHeight);
            // The new floor value is written in both modes, so it follows each edit.
            ucNewBtnFloor.WriteValue(_Job.NewFloor);
            if (_Job.SetupPeg != null)
            {
                if (!forIndustrialSidebar) ucSetupPegFloor.WriteValue(_Job.SetupPeg.FloorElevation);
                if (!forIndustrialSidebar) ucSetupPegNorthings.WriteValue(_Job.SetupPeg.SX);
                if (!forIndustrialSidebar) ucSetupPegEastings.WriteValue(_Job.SetupPeg.SY);
                if (!forIndustrialSidebar) ucSetupPegRL.WriteValue(_Job.SetupPeg.Location.Z);
            }
            else
            {
                if (!forIndustrialSidebar) ucSetupPegFloor.WriteValue(null);
                if (!forIndustrialSidebar) ucSetupPegNorthings.WriteValue(null);
                if (!forIndustrialSidebar) ucSetupPegEastings.WriteValue(null);
                if (!forIndustrialSidebar) ucSetupPegRL.WriteValue(null);
            }

            if (!forIndustrialSidebar) ucBackCheckBtnHt.WriteValue(_Job.BackCheckBtnHeight);
            if (!forIndustrialSidebar) ucBackCheckInstrHt.WriteValue(_Job.SetupToNewInstHt);
            if (!forIndustrialSidebar) ucBackCheckLeftVA.SetValue(_Job.BackCheckLeftVA);
            if (!forIndustrialSidebar) ucBackCheckRightVA.SetValue(_Job.BackCheckRightVA);
            if (!forIndustrialSidebar) ucBackCheckSD.WriteValue(_Job.BackCheckSD);

            ucBackCheckDBElevation.WriteValue(_Job.BackCheckDBElevation);
            ucBackCheckDBHD.WriteValue(_Job.BackCheckDBHD);
            ucBackCheckHDCorrected.WriteValue(_Job.BackCheckHDCorrected);
            ucBackCheckElevation.WriteValue(_Job.BackCheckElevation);
            ucBackCheckElevationDelta.WriteValue(_Job.BackCheckElevationDelta);
            ucBackCheckHDDelta.WriteValue(_Job.BackCheckHDDelta);
            ucMeanBackCheckVA.SetValue(_Job.BackCheckMeanVA);
            
            // The grade control is given the corrected horizontal distance only when a setup peg
            // is known. Without a setup peg, its setup grade is cleared.
            if (_Job.SetupPeg != null)
            {
                ucGrade1.SetupGradeElevation = _Job.SetupPeg.GradeElevation;
                ucGrade1.HD = _Job.SetupToNewHDCorrected;
            }
            else
            {
                ucGrade1.SetupGradeElevation = null;
            }
            if (_Job.NewPeg != null)
            {
                ucGrade1.NewGradeElevation = _Job.NewPeg.GradeElevation;
            }

            // Each tolerance check colours its difference box: WhiteSmoke when within tolerance,
            // red when outside.
            SetControlColour(ucButtonDifference, _Job.VA1WithinTolerance());
            SetControlColour(ucBackCheckElevationDelta, _Job.BackCheckelevationWithinTolerance());
            SetControlColour(ucBackCheckHDDelta, _Job.BackCheckHDWithinTolerance());

            // Enable/Disable the buttons and editors according to the job state
            InitializeForm();
        }

        private void SetControlColour(Control c, bool isOk)
        {
            c.BackColor = isOk ? System.Drawing.Color.WhiteSmoke : System.Drawing.Color.Red;
        }

        #endregion

        #region New Site

        /// <summary>
        /// Wired to the Leave event of the editable readings. For example, leaving the slope
        /// distance box stores it, and the partial refresh recomputes HD, VD and the new
        /// coordinates.
        /// </summary>
        void ucNumericUpDown_Leave(object sender, System.EventArgs e)
        {
            Store();
            InitializeForm(true);
        }

        /// <summary>
        /// Unlike the tag-based overload, this disables every editor of the listed types whatever
        /// its tag, and recurses only into other controls. Buttons, labels and the RichTextBox (not
        /// a TextBox subclass) are left as they are.
        /// </summary>
        private void EnableDisableChildControls(ControlCollection c, bool enable)
        {
            foreach (Control subC in c)
            {
                if (subC is DegreeTextBox ||
                    subC is TextBox ||
                    subC is NumericTextBox ||
                    subC is DevExpress.XtraEditors.ComboBoxEdit ||
                    subC is DateTimePicker) subC.Enabled = enable;
                else
                    EnableDisableChildControls(subC.Controls, enable);
            }
        }
    
        /// <summary>
        /// Sets control states from whether the job has been saved. It reads _Job.JobID without a
        /// null check, so _Job must be set before any call.
        /// </summary>
        private void InitializeForm()
        {
            if (!_Job.JobID.HasValue)
            {
                // A name that already exists in the group is shown in red.
                txtNewBtnName.ForeColor = _NameIsNew ? System.Drawing.Color.Black : System.Drawing.Color.Red;
                // Create is enabled only once the northings box has a value, meaning a new
                // location has been computed.
                cmdCreate.Enabled = txtButtonNorthings.ReadValue().HasValue;
                btnExternalInstrument.Enabled = true;
                btnQuickGetValues.Enabled = true;
            }
            if (_Job.JobID.HasValue)
            {
                // Once saved, all editors are locked. The Edit button re-enables only the tagged
                // ones.
                EnableDisableChildControls(this.Controls, false);
                cmdCreate.Enabled = false;
                btnExternalInstrument.Enabled = false;
                btnQuickGetValues.Enabled = false;

            }
        }


        #endregion
        #region The Other Stuff

        /// <summary>
        /// Ignored while loading, when nothing is selected, or when the same peg is selected again.
        /// Otherwise it builds the setup peg from the approved row, adding floor and grade
        /// elevations only when they are not null.
        /// </summary>
        private void cmbSetupPeg_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_IsLoading) return;
            if (cmbSetupPeg.SelectedIndex >= 0 )
            {
  
                string strSP = cmbSetupPeg.SelectedItem.ToString();
                if (_Job.SetupPeg == null || strSP != _Job.SetupPeg.Name)
                {
                    
                    MineModellerData.PegRow pr = EditContainer.LookupApprovedPeg(strSP);
                    Peg p = new Peg();
                    p.Name = pr.PegID;
                    p.Location = new BrireLix.Spatial.SqlServer.SPoint3D(pr.X, pr.Y, pr.Z);
                    if (!pr.IsFloorElevationNull())
                    {
                        p.FloorElevation = pr.FloorElevation;
                    }

                    if (!pr.IsGradeElevationNull())
                    {
                        p.GradeElevation = pr.GradeElevation;
                    }
                    _Job.SetupPeg = p;
                    // The setup peg's name also becomes the new peg's backsight ID.
                    _Job.NewPeg.BacksightPegID = p.Name;
                    ucSetupPegNorthings.WriteValue(p.SX);
                    ucSetupPegEastings.WriteValue(p.SY);
                    ucSetupPegRL.WriteValue(pr.Z);
                    // If the chosen peg's row names its own backsight and that peg is approved, it
                    // becomes the job's backsight and the combo shows it. An unapproved or unknown
                    // backsight is skipped without a message.
                    if (!pr.IsBackSightPegIDNull())
                    {

                        MineModellerData.PegRow omr = EditContainer.LookupApprovedPeg(pr.BackSightPegID);
                        if (omr != null)
                        {
                            Peg bp = new Peg();
                            bp.Name = omr.PegID;
                            bp.Location = new BrireLix.Spatial.SqlServer.SPoint3D(omr.X, omr.Y, omr.Z);
                            _Job.BackSightPeg = bp;
                            cmbBackSite.Text = bp.Name;
                        }

                    }
                    // Partial refresh, so readings already typed are kept while the coordinates
                    // and derived values update for the new setup.
                    InitializeForm(true);
                }
            }

        }

        private void cmbBackSite_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            if (_IsLoading) return;
            if (cmbBackSite.SelectedIndex >= 0)
            {
                // The backsight peg keeps only its name and position; floor and grade are not read
                // for it.
                string bs = cmbBackSite.SelectedItem.ToString();
                MineModellerData.PegRow rp = EditContainer.LookupApprovedPeg(bs);
                Peg p = new Peg();
                p.Name = rp.PegID;
                p.Location = new BrireLix.Spatial.SqlServer.SPoint3D(rp.X, rp.Y, rp.Z);
                _Job.BackSightPeg = p;
                InitializeForm(true);
            }
        }

        /// <summary>
        /// Despite the name, this is wired to the name box's Leave event, not to TextChanged.
        /// </summary>
        private void txtNewSite_TextChanged(object sender, EventArgs e)
        {
            GetPegSpatialData();
        }
        private void GetPegSpatialData()
        {
            // The name is trimmed before the lookup in the current group. For example, typing an
            // ID that is already used makes _NameIsNew false, so the name turns red and Create
            // asks before saving.
            _NameIsNew = EditContainer.Data.Peg.FindByPegGroupCodePegID(EditContainer.CurrentGroup, txtNewBtnName.Text.Trim()) == null;
            if (_Job != null) _Job.NewPeg.Name = txtNewBtnName.Text.Trim();
            InitializeForm();
        }

        /// <summary>
        /// Allows the readings to be edited. Admin credentials are required.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            // A current Windows identity with admin rights enables the tagged controls directly.
            // Otherwise a login dialog asks for admin credentials, and cancelling it returns
            // silently.
            System.Security.Principal.WindowsIdentity identity = System.Security.Principal.WindowsIdentity.GetCurrent();
            if (!EditContainer.IsAdmin(identity))
            {
                frmLogin loginWindow = new frmLogin();
                if (loginWindow.ShowDialog() != DialogResult.OK) return;
                if (EditContainer.IsAdmin(loginWindow.Identity))
                {
                    // Only controls tagged "EnableDisable" are re-enabled. Untagged editors
                    // disabled by the saved-job lock stay disabled.
                    EnableDisableChildControls(true);
                }
                else
                {
                    MessageBox.Show("Edit Rights required!");
                }
            }
            else
            {
                EnableDisableChildControls(true);
            }
        }

        private void btnApprove_Click(object sender, EventArgs e)
        {
            // A job can only be approved after Create has given it a JobID.
            if (_Job.JobID == null)
            {
                MessageBox.Show("Job has not been saved. Save it first.");
                return;
            }
            if (MessageBox.Show("Are you sure you wish to approve this site?", string.Empty, MessageBoxButtons.YesNoCancel) != DialogResult.Yes) return;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                PegServices ps = new PegServices(EditContainer.Data,EditContainer.GetDAL());
                ps.ApprovePeg(_Job, frmLogin.CurrentFullUserName());
                // Clearing the cache lets the newly approved peg appear in the peg lists. The
                // redraw then shows the job's status again.
                Cacheing.Cache.Clear();
                MessageBox.Show("Site has been approved.");
                InitializeForm(false);
            }
            catch (System.Exception err)
            {
                MessageBox.Show("An error occured: " + err.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void ucBackCheckInstrHt_ValueChanged(object sender, System.EventArgs e)
        {
            // Keeps the two instrument height boxes equal, with whichever box has focus as the
            // source. For example, typing 1.500 in the back-check box copies it to ucInstHeight.
            // When ucInstHeight is validated while the back-check box is not focused, the copy
            // runs the other way.
            if (ucBackCheckInstrHt.Focused)
                ucInstHeight.Text = ucBackCheckInstrHt.Text;
            else
                ucBackCheckInstrHt.Text = ucInstHeight.Text;
        }

        private void btnPrintSimpleDoc_Click(object sender, EventArgs e)
        {
            // Storing first makes the printed document reflect the fields as they are on screen.
            Store();
            try
            {
                SingleSetupButtonJob j = _Job;

                // After a save, _Job holds only the carried-over readings and has no location. In
                // that case the job saved last is printed instead, and the title comes from the
                // printed job's description and name.
                if (!j.NewPegLocation.HasValue)
                {
                    if (_LastJob != null)
                    {
                        j = _LastJob;
                    }
                    else
                    {
                        MessageBox.Show("Job is incomplete. Cannot print.");
                        return;
                    }
                }

                // Prints through the SingleButtonSetupDirect.dotx template. The title is built
                // from the printed job's description and new peg name.
                IEditContainerFunctions.PrintJobAsWordDoc(j, EditContainer, "SingleButtonSetupDirect.dotx", j.Description +", " + j.NewPeg.Name, this);

            }
            catch (Exception err)
            {
                MessageBox.Show("An Error has occurred: " + err.Message);
            }
        }
        private void btnExternalInstrument_Click(object sender, EventArgs e)
        {
            // Only starts the interface. Readings are fetched separately by the Quick Get Values
            // button.
            try
            {
                BrireLix.Instruments.InstrumentIQLink.ExternalInterface.Start();
            }
            catch (Exception err)
            {
                MessageBox.Show("The External Instrument Interface could not be started." + System.Environment.NewLine + err.Message, "Instrument Controller", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Fills the job from the instrument's current station. The station name gives the setup
        /// peg, the first sight gives the backsight, and the second sight gives the new peg's name.
        /// The readings to those sights supply angles, heights and distances.
        /// </summary>
        private void btnQuickGetValues_Click(object sender, EventArgs e)
        {
            BrireLix.Instruments.MeasurementSet set = BrireLix.Instruments.InstrumentIQLink.ExternalInterface.Get();
            if (set == null)
            {
                MessageBox.Show("The External Instrument Interface not available.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // CurrentIndex must point inside the set. Then the station must hold at least two
            // measurements, one for the backsight and one for the new button.
            if (set.CurrentIndex < 0 || set.CurrentIndex >= set.Count)
            {
                MessageBox.Show("A measurement set is not available.");
                return;
            }

            BrireLix.Instruments.StationMeasurements sm = set[set.CurrentIndex];
            if (sm.MeasureMents.Count < 2)
            {
                MessageBox.Show("Insufficient readings. A Setup button job cannot be completed with less than 2 readings.");
                return;
            }

            // Only non-admins are checked, and only when the setting is on and the set reports a
            // change. They must answer Yes and then log in as an admin to continue.
            if (!EditContainer.IsAdmin() && EditContainer.GetSettings().OnlyAdminsCanChangeReadings && set.CurrentSetChanged())
            {
                if (MessageBox.Show("It appears the set has been changed.\r\n\r\nRetrieve new readings?",
                    "New Readings", MessageBoxButtons.YesNoCancel) != DialogResult.Yes) return;
                frmLogin login = new frmLogin();
                if (login.ShowDialog(this) != DialogResult.OK) return;
                if (!EditContainer.IsAdmin(login.Identity))
                {
                    MessageBox.Show("You are not an admin so the operation cannot proceed.");
                    return;
                }
            }


            string setup = sm.StationName;
            MineModellerData.PegRow rp = EditContainer.LookupApprovedPeg(setup);

            if (rp != null)
            {
                Peg p = new Peg();
                p.Name = rp.PegID;
                p.Location = new BrireLix.Spatial.SqlServer.SPoint3D(rp.X, rp.Y, rp.Z);
                if (!rp.IsFloorElevationNull())
                {
                    p.FloorElevation = rp.FloorElevation;
                }

                if (!rp.IsGradeElevationNull())
                {
                    p.GradeElevation = rp.GradeElevation;
                }
                _Job.SetupPeg = p;
                _Job.NewPeg.BacksightPegID = p.Name;
                ucSetupPegNorthings.WriteValue(rp.X);
                ucSetupPegEastings.WriteValue(rp.Y);
                ucSetupPegRL.WriteValue(rp.Z);
            }
            else
            {
                // A setup point that is missing from the approved pegs is only reported; the
                // remaining readings are still loaded.
                MessageBox.Show("Point: " + setup + " could not be found in the loaded points file.");
            }

            string backsight = sm.FirstSight();
            rp = EditContainer.LookupApprovedPeg(backsight);

            if (rp != null)
            {
                Peg p = new Peg();
                p.Name = rp.PegID;
                p.Location = new BrireLix.Spatial.SqlServer.SPoint3D(rp.X, rp.Y, rp.Z);

                _Job.BackSightPeg = p;
            }
            else
            {
                MessageBox.Show("Point: " + backsight + " could not be found in the loaded points file.");
            }

            _Job.NewPeg.Name = sm.SecondSight();
            _Job.SetupToNewInstHt = sm.InstrumentHeight;

            // Readings from the true call feed the left-face fields and readings from the false
            // call feed the right-face fields, separately for the backsight and the new button.
            BrireLix.Instruments.Measurement[] arcSightL = sm.MeasurementsFor(backsight, true);
            BrireLix.Instruments.Measurement[] arcSightR = sm.MeasurementsFor(backsight, false);

            BrireLix.Instruments.Measurement[] btnSightL = sm.MeasurementsFor(_Job.NewPeg.Name, true);
            BrireLix.Instruments.Measurement[] btnSightR = sm.MeasurementsFor(_Job.NewPeg.Name, false);

            // If any of the four lists is empty, the method returns. The setup peg, backsight,
            // name and instrument height have already been set on _Job, but the form is not
            // redrawn.
            if (arcSightL.Length == 0 || arcSightR.Length == 0 || btnSightL.Length == 0 || btnSightR.Length == 0)
            {
                MessageBox.Show("Some sight details are missing. This job will not work unless the target heights are entered manually.");
                return;
            }
            _Job.BackCheckLeftVA = arcSightL[0].VA;
            _Job.BackCheckRightVA = arcSightR[0].VA;
            _Job.BackCheckSD = arcSightL[0].SD;
            // Reflector heights are negated when ChangeReflectorHeightSign is set. For example,
            // 1.2 becomes -1.2 for both the back-check button height and the bob height.
            _Job.BackCheckBtnHeight = arcSightL[0].ReflectorHeight * (Settings.GetInstance().ChangeReflectorHeightSign ? -1 : 1);

            _Job.Arc1LeftToBack = arcSightL[0].HA;
            _Job.Arc1LeftToNew = btnSightL[0].HA;
            _Job.Arc1RightToBack = arcSightR[0].HA;
            _Job.Arc1RightToNew = btnSightR[0].HA;
            _Job.Button1LeftVA = btnSightL[0].VA;
            _Job.Button1RightVA = btnSightR[0].VA;

            _Job.SetupToNewBobHt = btnSightL[0].ReflectorHeight * (Settings.GetInstance().ChangeReflectorHeightSign ? -1 : 1);

            // Second-arc angles are filled for a face only when both the backsight and the new
            // button have a second reading on that face.
            if (arcSightL.Length > 1 && btnSightL.Length > 1)
            {
                _Job.Arc2LeftToBack = arcSightL[1].HA;
                _Job.Arc2LeftToNew = btnSightL[1].HA;
            }

            if (arcSightR.Length > 1 && btnSightR.Length > 1)
            {
                _Job.Arc2RightToBack = arcSightR[1].HA;
                _Job.Arc2RightToNew = btnSightR[1].HA;
            }

            _Job.SetupToNewSD = btnSightL[0].SD;

            // The raw station readings are kept on the job only when the index also exists in the
            // original list. The Readings button shows them.
            if (set.CurrentIndex < set.OriginalList.Count)
            {
                _Job.Readings = set.OriginalList[set.CurrentIndex];
            }

            // A full redraw puts the new name into the name box. GetPegSpatialData then reads that
            // box to check whether the name already exists.
            InitializeForm(false);
            GetPegSpatialData();
        }

        private void btnReadings_Click(object sender, EventArgs e)
        {
            // Shows the raw readings saved by Quick Get Values in a modal dialog. They are unset
            // when no readings have been fetched for this job.
            BrireLix.Instruments.StationMeasurements r = _Job.Readings;
            frmReadings frm = new Survey.MineModeller.frmReadings();
            frm.Readings = r;
            frm.ShowDialog(this);
        }

        #endregion
    }



}
