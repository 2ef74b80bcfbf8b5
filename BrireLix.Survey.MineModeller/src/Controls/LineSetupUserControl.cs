/*
 * Edits a line-setup peg job and saves its new pegs. SetContainer fills the setup, backsight,
 * workplace and peg-type lists from the host's data, sharing the peg and workplace lists through a
 * cache. Setting Job binds its item list to the grid and loads the editors through InitView. When
 * a peg is picked or an input editor loses focus, the values go into the job and InitView(true)
 * reads the derived backsight checks back. Save copies the view into the job, validates it,
 * creates and approves the pegs, clears the cache and closes the editor. The endInit flag mutes
 * the combo handlers while a job is being loaded.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using BrireLix.Survey.MineModellerBLL;
using BrireLix.Survey.MineModellerDAL;
using BrireLix.Survey.MineModellerSurveyCalcs;

#endregion

namespace BrireLix.Survey.MineModeller.Controls
{
    /// <summary>
    /// Close, Save and CanClose all return true at once. The host can therefore always close this
    /// editor, and no data is written through these calls. Pegs are written only by the Save
    /// button's click handler.
    /// </summary>
    public class LineSetupUserControl : System.Windows.Forms.UserControl, IEditorDocument
    {
        /// <summary>
        /// Set by SetContainer. It supplies the data tables, the approved-peg lookup, the current
        /// peg group, the data access layer and the graphics view, and it closes this editor. The
        /// peg handlers, save and print use it directly.
        /// </summary>
        private IEditContainer editContainer;
        /// <summary>
        /// Null until Job is set. The grid, delete, zoom and save handlers use it without a null
        /// check, so a job must be assigned before the user can work on the screen.
        /// </summary>
        private LineSetupPegJob _job;
        /// <summary>
        /// True only while InitView(false) writes the job into the combo boxes. At any other time
        /// the selection handlers run.
        /// </summary>
        private bool endInit;

        public LineSetupUserControl()
        {
            // Builds and lays out the controls and wires their events. The combo lists stay empty
            // until SetContainer runs.
            InitializeComponent();
        }

        public bool Close()
        {
            return true;
        }

        /// <summary>
        /// Returns true without writing anything. Persisting happens in _saveToolStripButton_Click.
        /// </summary>
        public bool Save()
        {
            return true;
        }

        public bool CanClose()
        {
            return true;
        }

        public void SetContainer(IEditContainer ic)
        {
            // The container is stored even when it is null. In that case the lists are left as
            // they are and the cursor is not changed.
            editContainer = ic;

            if (ic != null)
            {
                // The wait cursor covers the table scans. It is put back only at the end of this
                // branch.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                // The approved setup-peg list is built once and kept in the shared cache under
                // this key, so later instances copy it with Assign instead of rescanning every peg
                // row. Clearing the cache after a save forces a rebuild that includes the new
                // pegs.
                if (!Cacheing.Cache.ContainsKey("Grid.PegComboBox"))
                {
                    // Sorting is off while items are added one by one and turned back on at the
                    // end, so the list is sorted once rather than on every insert.
                    _setupPegIDComboBox.Properties.Sorted = false;
                    // Only pegs the container reports as approved are offered, and their IDs are
                    // trimmed before they are added.
                    foreach (MineModellerData.PegRow pegRow in ic.Data.Peg.Rows)
                        if (editContainer.IsPegApproved(pegRow)) _setupPegIDComboBox.Properties.Items.Add(pegRow.PegID.Trim());
                    _setupPegIDComboBox.Properties.Sorted = true;
                    // The cache holds this control's own repository item. Later instances take
                    // their list from it.
                    Cacheing.Cache["Grid.PegComboBox"] = _setupPegIDComboBox.Properties;
                }
                else
                {
                    // Assign takes the cached item's list into this combo's own Properties, so no
                    // peg rows are scanned.
                    _setupPegIDComboBox.Properties.Assign(Cacheing.Cache["Grid.PegComboBox"] as DevExpress.XtraEditors.Repository.RepositoryItem);
                }
                // The backsight list always mirrors the setup list, whether that list was just
                // built or came from the cache, so both offer the same approved pegs.
                _backSightPegIDComboBox.Properties.Assign(_setupPegIDComboBox.Properties);

                // Workplaces are cached the same way as pegs, under their own key, and are
                // refreshed only when the cache is cleared.
                if (!Cacheing.Cache.ContainsKey("WorkplaceComboBox"))
                {
                    _workplaceComboBox.Properties.Sorted = false;
                    // Unlike pegs, every workplace row is listed, with no approval filter.
                    foreach (MineModellerData.WorkplaceRow workplaceRow in ic.Data.Workplace.Rows)
                        _workplaceComboBox.Properties.Items.Add(workplaceRow.WorkPlaceID.Trim());
                    _workplaceComboBox.Properties.Sorted = true;
                    Cacheing.Cache["WorkplaceComboBox"] = _workplaceComboBox.Properties;
                }
                else
                {
                    _workplaceComboBox.Properties.Assign(Cacheing.Cache["WorkplaceComboBox"] as DevExpress.XtraEditors.Repository.RepositoryItem);
                }

                // Peg types are not cached and are appended on every call, so calling this more
                // than once with a container adds the codes again.
                foreach (MineModellerData.PegTypeRow pt in ic.Data.PegType.Rows)
                {
                    // Codes are trimmed so that the preselection and the saved type match the list
                    // text.
                    _pegTypeComboBox.Properties.Items.Add(pt.PegTypeCode.Trim());
                }
                // The peg type last saved in the user settings is preselected. A value that is not
                // in the list leaves no selection, which CheckPegType later rejects.
                _pegTypeComboBox.SelectedItem = Properties.Settings.GetInstance().LastSingleButtonSetupPegType;
                // The cursor is reset here only because it was changed only inside this branch.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        public void Print()
        {
            // Reads _job.Description, so a job must be set before printing. The job, container,
            // template name and this control go to the shared Word-document printer.
            IEditContainerFunctions.PrintJobAsWordDoc(_job, editContainer, LineSetupPegJob.TemplateName, _job.Description, this);
        }

        /// <summary>
        /// Assigning a job rebinds the grid and fully reloads the editors.
        /// </summary>
        public LineSetupPegJob Job
        {
            get { return _job; }
            set
            {
                _job = value;
                if (_job != null)
                {
                    // The grid is bound to the job's own list, so rows edited, added or deleted in
                    // the grid change _job.List directly.
                    _pegList.DataSource = _job.List;
                }
                else
                {
                    // With a null job the grid is cleared, but InitView returns at once, so the
                    // header editors keep the previous job's values.
                    _pegList.DataSource = null;
                }
                // false makes InitView also load the pegs, workplace and peg type, not just the
                // values.
                InitView(false);
            }
        }

        /// <summary>
        /// Copies the job into the controls. With valuesOnly false it also sets the pegs, workplace
        /// and peg type. With true it only refreshes the text fields and the backsight check values
        /// that the job derives. Returns at once when there is no job.
        /// </summary>
        private void InitView(bool valuesOnly)
        {
            if (Job == null) return;

            if (!valuesOnly)
            {
                // endInit stays true while the combo boxes are filled from the job. The
                // SelectedIndexChanged handlers return early during this, so loading a job does
                // not look pegs up again or overwrite the job's pegs.
                endInit = true;

                if (Job.BackSightPeg == null)
                {
                    // Both the index and the text are cleared, so no peg from an earlier job stays
                    // shown.
                    _backSightPegIDComboBox.SelectedIndex = -1;
                    _backSightPegIDComboBox.Text = string.Empty;
                }
                else
                {
                    // Setting the text can select a matching item and raise the backsight handler.
                    // endInit makes that handler return without a lookup.
                    _backSightPegIDComboBox.Text = _job.BackSightPeg.Name;
                }

                _dateCreatedEdit.Value = _job.DateCreated;

                _workplaceComboBox.Text = _job.Workplace;

                if (_job.SetupPeg == null)
                {
                    _setupPegIDComboBox.SelectedIndex = -1;
                    _setupPegIDComboBox.Text = string.Empty;
                }
                else
                {
                    // The setup handler is muted the same way, so loading does not rewrite every
                    // item's backsight peg ID.
                    _setupPegIDComboBox.Text = _job.SetupPeg.Name;
                }

                // The peg type is read from the first item only. UpdateJobFromView writes one type
                // to every item, so the first item speaks for them all. An empty list leaves the
                // combo box as it is.
                if (_job.List.Count > 0)
                {
                    _pegTypeComboBox.Text = _job.List[0].NewPeg.PegType;
                }

                // Cleared so that selections the user makes from now on run the handlers.
                endInit = false;
            }

            // The surveyor box is read-only and is only shown. UpdateJobFromView never writes it
            // back.
            _surveyorTextBox.Text = _job.Surveyor;
            _dateCreatedEdit.Value = _job.DateCreated;

            _fieldBookTextBox.Text = _job.FieldBook;
            _fieldBookPageTextBox.Text = _job.FieldBookPage;

            // A null comment is shown as empty text. This mirrors UpdateJobFromView, which stores
            // empty text as null.
            _surveyorCommentsTextBox.Text = _job.SurveyorComments != null ? _job.SurveyorComments : string.Empty;
            // The workplace is written here too, so a values-only refresh also shows it.
            _workplaceComboBox.Text = _job.Workplace;

            // These values are derived by the job from the pegs, heights, slope distance and
            // vertical angles, so they are read back after every change.
            _backsightCheckELEdit.WriteValue(_job.BackCheckDBElevation);
            _backsightCheckHDEdit.WriteValue(_job.BackCheckDBHD);
            _backsightCheckHDCorrectedEdit.WriteValue(_job.BackCheckHDCorrected);
            _backsightCheckELDelta.WriteValue(_job.BackCheckElevation);

            _backCheckELTDelta.WriteValue(_job.BackCheckElevationDelta);
            _backCheckHDDELTEdit.WriteValue(_job.BackCheckHDDelta);

            // The mean vertical angle is a degree box, so it takes SetValue rather than
            // WriteValue.
            _backsightCheckVAMeanEdit.SetValue(_job.BackCheckMeanVA);

            // Runs on every refresh and reads _job.JobID, which is safe here only because Job was
            // checked above.
            EnableDisableControls();
        }

        /// <summary>
        /// Walks the control tree and enables or disables every editor found. Only containers are
        /// searched further, because editors are leaf controls.
        /// </summary>
        private void EnableDisableControls(System.Windows.Forms.Control control, bool enabled)
        {
            // Only direct children are checked at each level. For example, a text box in the
            // header is reached through _headerPanel and then _headerTableLayoutPanel.
            foreach (System.Windows.Forms.Control c in control.Controls)
            {
                // Buttons, labels, the grid and the RichTextBox comment box match none of these
                // types. They are never disabled by this walk; RichTextBox derives from
                // TextBoxBase, not TextBox.
                if (c is DegreeTextBox || c is System.Windows.Forms.TextBox || c is NumericTextBox || c is DevExpress.XtraEditors.ComboBoxEdit || c is System.Windows.Forms.DateTimePicker)
                {
                    c.Enabled = enabled;
                }
                else
                {
                    // A matched editor is not searched further. Any other control is searched
                    // whether or not it has children.
                    EnableDisableControls(c, enabled);
                }
            }
        }

        /// <summary>
        /// A job with a JobID counts as saved, so the whole screen turns read-only and Save is
        /// disabled. A new job keeps the editors enabled.
        /// </summary>
        private void EnableDisableControls()
        {
            // Neither block here re-enables anything. A job without a JobID leaves the editors in
            // whatever state they are already in.
            if (_job.JobID.HasValue)
            {
                _pegTypeComboBox.Enabled = false;
                _workplaceComboBox.Enabled = false;
                // The grid is not one of the walked editor types, so row editing is stopped
                // through its read-only option.
                _gridView1.OptionsBehavior.ReadOnly = true;
                _saveButton.Enabled = false;
                _fieldBookTextBox.Enabled = false;
                _fieldBookPageTextBox.Enabled = false;
                _dateCreatedEdit.Enabled = false;
                // The RichTextBox is skipped by the control walk, so it is made read-only
                // directly.
                _surveyorCommentsTextBox.ReadOnly = true;
            }

            if (_job.JobID.HasValue)
            {
                // The walk also disables the setup and backsight combos and the backsight input
                // editors, which are not listed above.
                EnableDisableControls(this, false);
                _saveButton.Enabled = false;
                _surveyorCommentsTextBox.ReadOnly = true;
            }
        }

        /// <summary>
        /// Copies the editor values into the job. It always returns true. The real checks happen in
        /// UpdateJob. The field book and page are also stored in the user settings so the next job
        /// can start from them.
        /// </summary>
        private bool UpdateJobFromView()
        {
            if (Job == null) return true;

            // The type is always set to the line-setup job type name, whatever the job held
            // before.
            _job.Type = LineSetupPegJob.JobTypeName;
            _job.Description = _descriptionLabel.Text;
            _job.FieldBook = _fieldBookTextBox.Text;
            _job.FieldBookPage = _fieldBookPageTextBox.Text;
            // The typed text is stored, even text that matches no list item. The save handler
            // reads SelectedItem instead.
            _job.Workplace = _workplaceComboBox.Text;

            // With no peg type selected, each item keeps its own type.
            if (_pegTypeComboBox.SelectedItem != null)
            {
                foreach (PolarPegItem pegItem in _job.List)
                {
                    pegItem.NewPeg.PegType = _pegTypeComboBox.SelectedItem.ToString();
                }
            }

            _job.Description = _descriptionLabel.Text;
            // Inputs for the derived backsight checks. They are read on every call, so the job
            // always computes from the current editor values.
            _job.BackCheckBtnHeight = _backsightCheckBtnHeightEdit.ReadValue();
            _job.InstrumentHeight = _instrumentHeightEdit.ReadValue();

            // The face-left and face-right vertical angles come from the degree boxes. The job
            // derives BackCheckMeanVA from them.
            _job.BackCheckLeftVA = _backsightCheckLeftVA.GetValue();
            _job.BackCheckRightVA = _backsightCheckRightVA.GetValue();
            _job.BackCheckSD = _backsightCheckSDEdit.ReadValue();

            // An empty comment box is stored as null rather than an empty string.
            if (!string.IsNullOrEmpty(_surveyorCommentsTextBox.Text))
            {
                _job.SurveyorComments = _surveyorCommentsTextBox.Text;
            }
            else
            {
                _job.SurveyorComments = null;
            }

            // The settings are written on every call, which includes every Leave event routed
            // through CalculateAverage.
            Properties.Settings.GetInstance().LastFieldBook = _job.FieldBook;
            Properties.Settings.GetInstance().LastFieldBookPage = _job.FieldBookPage;
            Properties.Settings.GetInstance().Save();

            return true;
        }

        /// <summary>
        /// Runs when a height, distance or angle editor loses focus. It pushes the inputs into the
        /// job and refreshes only the values, so the derived backsight checks update without
        /// resetting the combo boxes.
        /// </summary>
        private void CalculateAverage(object sender, EventArgs e)
        {
            // The job must take the inputs before the view reads the derived values back. In the
            // other order the check fields would show the previous results.
            UpdateJobFromView();
            InitView(true);
        }

        #region Setup Peg Combo Box

        private void _setupPegIDComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (endInit) return;

            if (_setupPegIDComboBox.SelectedIndex >= 0)
            {
                // SelectedIndex is at least zero here, so SelectedItem is not null.
                string setupPegID = _setupPegIDComboBox.SelectedItem.ToString();

                // Choosing the peg that is already set does nothing, so the backsight and item
                // links are not rebuilt.
                if (_job.SetupPeg != null && setupPegID == _job.SetupPeg.Name)
                    return;

                // The list was built only from pegs reported as approved. The row is then used
                // without a null check.
                MineModellerData.PegRow pegRow = editContainer.LookupApprovedPeg(setupPegID);
                Peg peg = new Peg();
                peg.Name = pegRow.PegID;
                peg.Location = new BrireLix.Spatial.SqlServer.SPoint3D(pegRow.X, pegRow.Y, pegRow.Z);
                // Floor and grade elevations are copied only when the row has them. Otherwise the
                // new Peg keeps its own defaults.
                if (!pegRow.IsFloorElevationNull())
                {
                    peg.FloorElevation = pegRow.FloorElevation;
                }
                if (!pegRow.IsGradeElevationNull())
                {
                    peg.GradeElevation = pegRow.GradeElevation;
                }
                _job.SetupPeg = peg;

                // Every listed item takes the new setup peg as its backsight peg ID, so all new
                // pegs refer to this setup.
                foreach (PolarPegItem ppi in _job.List)
                {
                    // For example, picking setup peg S1 with three items sets all three items'
                    // BacksightPegID to S1. UpdateJob later overwrites this with each item's
                    // SetupPegName.
                    ppi.NewPeg.BacksightPegID = peg.Name;
                }

                // When the setup peg holds a backsight ID that names an approved peg, that peg
                // becomes the job's backsight. If it does not, the current backsight is kept.
                if (!pegRow.IsBackSightPegIDNull())
                {
                    MineModellerData.PegRow bspeg = editContainer.LookupApprovedPeg(pegRow.BackSightPegID);
                    if (bspeg != null)
                    {
                        Peg backsightPeg = new Peg();
                        backsightPeg.Name = bspeg.PegID;
                        backsightPeg.Location = new BrireLix.Spatial.SqlServer.SPoint3D(bspeg.X, bspeg.Y, bspeg.Z);

                        _job.BackSightPeg = backsightPeg;
                        // Setting the text can select an item and raise the backsight handler.
                        // That handler looks the same peg up again and refreshes the view.
                        _backSightPegIDComboBox.Text = backsightPeg.Name; // triggers anc event
                    }
                }

                // Refreshes only the values, so the derived checks use the new setup peg without
                // reloading the combos.
                InitView(true);
            }
        }
        #endregion

        #region Backsight Combo Box
        private void _backSightPegIDComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (endInit) return;
            if (_backSightPegIDComboBox.SelectedIndex >= 0)
            {
                string backsightPegID = _backSightPegIDComboBox.SelectedItem.ToString();
                // The backsight list mirrors the approved setup list, so the lookup is for an
                // approved ID.
                MineModellerData.PegRow pegRow = editContainer.LookupApprovedPeg(backsightPegID);
                // The backsight peg carries only its name and location. Floor and grade are not
                // copied, unlike the setup peg.
                Peg backsightPeg = new Peg();
                backsightPeg.Name = pegRow.PegID;
                backsightPeg.Location = new BrireLix.Spatial.SqlServer.SPoint3D(pegRow.X, pegRow.Y, pegRow.Z);

                _job.BackSightPeg = backsightPeg;
                // Recomputes the displayed backsight checks against the new backsight peg.
                InitView(true);
            }
        }
        #endregion

        #region _pegList

        private void deleteItemToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only the first selected row is deleted, even when several are selected.
            int[] r = _gridView1.GetSelectedRows();
            if (r.Length == 0) return;
            // A negative handle means a non-data row, such as the new-item row, is selected.
            // Nothing is deleted then.
            if (r[0] < 0) return;

            // Only Yes deletes. No and Cancel both leave the list unchanged.
            if (System.Windows.Forms.MessageBox.Show("Sure?", string.Empty, System.Windows.Forms.MessageBoxButtons.YesNoCancel) != System.Windows.Forms.DialogResult.Yes)
                return;

            // The row handle is used as the list index. The view turns off sorting and grouping,
            // so data-row handles follow the list order.
            _job.List.RemoveAt(r[0]);
            // Repaints the grid so that the removed item disappears.
            _gridView1.RefreshData();
        }

        /// <summary>
        /// Checks the job before saving: a workplace and peg type must be chosen, and every item
        /// needs a calculated location and a name. The first failing row is selected and false is
        /// returned. The location, backsight and floor are copied onto each new peg only for rows
        /// that pass the checks.
        /// </summary>
        private bool UpdateJob()
        {
            // With no job there is nothing to check, so saving proceeds.
            if (Job == null)
                return true;

            // SelectedIndex is -1 when the typed text matches no item. Free text is therefore
            // rejected here even though UpdateJobFromView stored it.
            if (_workplaceComboBox.SelectedIndex == -1)
            {
                System.Windows.Forms.MessageBox.Show("You must select a workplace");
                _workplaceComboBox.Focus();
                return false;
            }

            if (!CheckPegType())
                return false;

            // Checks stop at the first failing row. Rows before it have already had their
            // location, backsight and floor copied when false is returned.
            for (int rowId = 0; rowId < _job.List.Count; rowId++)
            {
                PolarPegItem p = _job.List[rowId];

                // Both a known setup peg and a computed location are needed, because the location
                // is unwrapped below.
                if (!p.SetupPegKnown || !p.NewPegLocation.HasValue)
                {
                    System.Windows.Forms.MessageBox.Show("Some records still don't have a calculated location.  All records must be calculated before saving", "Validation", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    _gridView1.Focus();
                    _gridView1.SelectRow(rowId);
                    return false;
                }

                if (string.IsNullOrEmpty(p.NewPegName))
                {
                    System.Windows.Forms.MessageBox.Show("Some records do not have a Peg Name", "Validation", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    _gridView1.Focus();
                    _gridView1.SelectRow(rowId);
                    return false;
                }

                // The calculated values move onto the Peg object that the save handler collects
                // for PegServices.
                p.NewPeg.Location = p.NewPegLocation.Value;
                p.NewPeg.BacksightPegID = p.SetupPegName;
                p.NewPeg.FloorElevation = p.NewFloor;
            }
            return true;
        }

        private bool CheckPegType()
        {
            // A typed type that is not in the list also gives -1 and fails.
            if (_pegTypeComboBox.SelectedIndex == -1)
            {
                System.Windows.Forms.MessageBox.Show("You have to specify a PegType");
                _pegTypeComboBox.Focus();
                return false;
            }
            return true;
        }

        private void _pegList_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            // The row handle is changed into a list index, because the handle follows the view
            // order rather than the list order.
            int rowId = _gridView1.GetDataSourceRowIndex(e.RowHandle);

            // Handles for the new-item row map to no list index. The bounds check keeps those
            // edits from reaching the list.
            if (rowId >= 0 && rowId < _job.List.Count)
            {
                PolarPegItem p = _job.List[rowId];

                // Items added in the grid have no setup peg until their first edit, so they take
                // the job's setup peg.
                if (p.SetupPeg == null) p.SetupPeg = _job.SetupPeg;

                // Only edits to the new-peg-name column are checked against existing pegs.
                if (e.Column == _newPegName)
                {
                    // A cleared cell is looked up as an empty name.
                    string newName = e.Value == null ? string.Empty : e.Value.ToString();
                    // NewPegKnown records whether the typed name already exists in the current peg
                    // group. RowCellStyle uses it to color the name cell.
                    if (editContainer.Data.Peg.FindByPegGroupCodePegID(editContainer.CurrentGroup, newName) == null)
                    {
                        // NewPegKnown is reset on every name edit. Changing the name to one not
                        // found in the group removes the red color.
                        p.NewPegKnown = false;
                        return;
                    }
                    p.NewPegKnown = true;
                }
            }
        }

        private void _gridView1_RowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
        {
            // The cell's row handle is turned into a list index, as in CellValueChanged.
            int rowId = _gridView1.GetDataSourceRowIndex(e.RowHandle);
            PolarPegItem p = null;

            // Negative indexes, such as the new-item row's, are not styled.
            if (rowId >= 0)
            {
                p = _job.List[rowId];
                // Names that already exist in the group are shown in red.
                if (e.Column == _newPegName && p.NewPegKnown)
                {
                    {
                        var st = new DevExpress.Utils.AppearanceObject();
                        st.ForeColor = System.Drawing.Color.Red;
                        // CombineAppearance merges only the red text color into the cell's
                        // existing appearance.
                        e.CombineAppearance(st);
                    }
                }
            }
        }
        #endregion

        #region ToolBar Buttons
        private void _calculateToolStripButton_Click(object sender, EventArgs e)
        {
            // get the widest extents of the survey
            BrireLix.Spatial.SqlServer.BoundingBox s = _job.Bounds;
            // A job whose points all coincide has a zero-size box. Growing it by 10 first gives
            // the zoom an area to show. After that, ExpandByFactor(0.3) adds a margin around the
            // job.
            if (s.Width() == 0 && s.Height() == 0 && s.Depth() == 0)
            {
                s = s.Expand(10);
            }
            // ExpandByFactor(0.3) then adds a margin around the job. For example, the zero-size
            // box grown by 10 gets the same margin.
            s = s.ExpandByFactor(0.3);

            // The zoom applies to the view stored in the user settings as active, using the box's
            // lower and upper corners.
            editContainer.Graphics.ZoomTo(Properties.Settings.GetInstance().ActiveView, s.Lower.X, s.Lower.Y, s.Lower.Z, s.Upper.X, s.Upper.Y, s.Upper.Z);
        }

        private void _saveToolStripButton_Click(object sender, EventArgs e)
        {
            // The view is copied into the job before validation, so UpdateJob checks the values
            // the user can see.
            UpdateJobFromView();

            // When validation fails, the editor stays open and nothing is written.
            if (!UpdateJob())
                return;

            // The list takes the container's current peg group. This is the same group the name
            // check in CellValueChanged used.
            _job.List.PegGroup = editContainer.CurrentGroup;
            // These reads of SelectedItem rely on UpdateJob having already rejected a missing peg
            // type and workplace.
            _job.List.PegType = _pegTypeComboBox.SelectedItem.ToString();
            _job.List.Workplace = _workplaceComboBox.SelectedItem.ToString();

            try
            {
                // The service works against the container's data set and data access layer.
                PegServices ps = new PegServices(editContainer.Data, editContainer.GetDAL());

                List<Peg> plist = new List<Peg>();
                foreach (PolarPegItem item in _job.List)
                {
                    // These are the Peg objects that UpdateJob filled with location, backsight and
                    // floor.
                    plist.Add(item.NewPeg);
                }

                // With no items, nothing is written or approved, but the cache is still cleared
                // and the editor still closes.
                if (plist.Count > 0)
                {
                    // All pegs are created under the group of the first peg and then approved
                    // together as one job.
                    ps.CreateOrUpdatePeg(plist, _job, plist[0].PegGroup, false);
                    // Approval is recorded under the full name of the logged-in user.
                    ps.ApprovePeg(_job, frmLogin.CurrentFullUserName());
                }

                // remove all cached lists so the newly added pegs are included
                Cacheing.Cache.Clear();
            }
            catch (Exception ex)
            {
                // On failure the editor stays open with its data, so the user can correct the
                // problem and save again.
                System.Windows.Forms.MessageBox.Show("Error saving peg:" + ex.Message);
                return;
            }

            // Passing null to SetCurrentEditor closes this editor after a successful save. Cancel
            // does the same without saving.
            editContainer.SetCurrentEditor(null);
        }

        private void _printToolStripButton_Click(object sender, EventArgs e)
        {
            // The Print button uses the same path as the interface's Print.
            Print();
        }

        private void _cancelToolStripButton_Click(object sender, EventArgs e)
        {
            // Without a container there is no host to close this editor, so nothing happens.
            if (editContainer != null)
                editContainer.SetCurrentEditor(null);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Owns the context menu strip and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Panel _headerPanel;
        private Label _descriptionLabel;
        private Label _surveyorLabel;
        private TextBox _surveyorTextBox;
        private Label _dateCreatedLabel;
        private DateTimePicker _dateCreatedEdit;
        /// <summary>
        /// Its selection is the single peg type written to every item. It has no change handler, so
        /// a change is read only at refresh or save time.
        /// </summary>
        private DevExpress.XtraEditors.ComboBoxEdit _pegTypeComboBox;
        private Label _pegTypeLabel;
        private Label _setupPegLabel;
        /// <summary>
        /// Must have a list item selected for UpdateJob to pass. The save handler reads its
        /// SelectedItem.
        /// </summary>
        private DevExpress.XtraEditors.ComboBoxEdit _workplaceComboBox;
        private DevExpress.XtraEditors.ComboBoxEdit _setupPegIDComboBox;
        private Label _workplaceLabel;
        private Label _backSightPegLabel;
        /// <summary>
        /// Its items are copied from the setup combo in SetContainer.
        /// </summary>
        private DevExpress.XtraEditors.ComboBoxEdit _backSightPegIDComboBox;
        private TextBox _fieldBookPageTextBox;
        private Label _fieldBookPageLabel;
        private TextBox _fieldBookTextBox;
        private Label _fieldBookLabel;
        private Panel _buttonPanel;
        /// <summary>
        /// Wired to _saveToolStripButton_Click. It is disabled for jobs that already have a JobID.
        /// </summary>
        private Button _saveButton;
        private Button _cancelButton;
        /// <summary>
        /// Its click handler does no calculation. It only zooms the graphics view to the job's
        /// extent.
        /// </summary>
        private Button _calculateButton;
        private Button _printButton;
        private TabPage _commentsTabPage;
        private RichTextBox _surveyorCommentsTextBox;
        private TabPage _backsightTabPage;
        private TableLayoutPanel _backsightCheckTableLayoutPanel;
        /// <summary>
        /// This and the five check edits below are read-only outputs. InitView writes them from
        /// values the job derives.
        /// </summary>
        private NumericTextBox _backCheckELTDelta;
        private NumericTextBox _backCheckHDDELTEdit;
        private NumericTextBox _backsightCheckELEdit;
        private NumericTextBox _backsightCheckELDelta;
        private NumericTextBox _backsightCheckHDEdit;
        private NumericTextBox _backsightCheckHDCorrectedEdit;
        private Label _instrumentHeightLabel;
        private Label _btnHeightLabel;
        private Label _slopeDistanceLabel;
        private Label _horizontalDistanceLabel;
        private Label _elevationLabel;
        /// <summary>
        /// Instrument height, slope distance and button height are inputs. Leaving any of them runs
        /// CalculateAverage.
        /// </summary>
        private NumericTextBox _instrumentHeightEdit;
        private NumericTextBox _backsightCheckSDEdit;
        private Label _databaseLabel;
        private Label _deltaLabel;
        private NumericTextBox _backsightCheckBtnHeightEdit;
        private TableLayoutPanel _verticalAngleTableLayoutPanel;
        /// <summary>
        /// Leaving the left or right angle box runs CalculateAverage. The mean box below is
        /// read-only and is filled by InitView.
        /// </summary>
        private DegreeTextBox _backsightCheckLeftVA;
        private DegreeTextBox _backsightCheckRightVA;
        private DegreeTextBox _backsightCheckVAMeanEdit;
        private Label _leftVALabel;
        private Label _rightVALabel;
        private Label _meanVALabel;
        private Label _verticalAngleTitleLabel;
        private Label _verticalAngleSubtitleLabel;
        private TabControl _tabControl;
        private TabPage _pegsTabPage;
        private DevExpress.XtraGrid.GridControl _pegList;
        /// <summary>
        /// Grid view over _job.List. Its RowCellStyle and CellValueChanged events drive the name
        /// coloring and the known-name check.
        /// </summary>
        private DevExpress.XtraGrid.Views.Grid.GridView _gridView1;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox _repositoryItemComboBox1;
        private GridColumn _gridColumn1;
        private GridColumn _gridColumn2;
        private GridColumn _gridColumn3;
        private GridColumn _gridColumn4;
        private GridColumn _gridColumn5;
        private GridColumn _gridColumn6;
        private GridColumn _gridColumn7;
        /// <summary>
        /// The handlers compare against this column to detect name edits and to color existing
        /// names.
        /// </summary>
        private GridColumn _newPegName;
        private GridColumn _gridColumn8;
        private GridColumn _gridColumn9;
        private GridColumn _gridColumn10;
        private GridColumn _gridColumn11;
        private TableLayoutPanel _headerTableLayoutPanel;
        private ContextMenuStrip _pegListContextMenuStrip;
        /// <summary>
        /// Its click deletes the first selected item after a Yes answer.
        /// </summary>
        private ToolStripMenuItem deleteItemToolStripMenuItem;
        private ToolStripSeparator _toolStripSeparator1;
        /// <summary>
        /// No click handler is wired to these menu items in InitializeComponent.
        /// </summary>
        private ToolStripMenuItem _toolStripMenuItem1;
        private ToolStripMenuItem _toolStripMenuItem2;
        private ToolStripMenuItem _toolStripMenuItem3;
        private ToolStripMenuItem _toolStripMenuItem4;

        /// <summary>
        /// Disposes the component container, and with it the context menu, before the base
        /// disposal.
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
        /// Lays out the header, button panel and three tabs, and wires the events. Only the setup
        /// and backsight combos get SelectedIndexChanged handlers. Five input editors route Leave
        /// to CalculateAverage, the four buttons route to their click handlers, and the grid view
        /// routes cell style and value changes. The view allows adding and deleting rows but blocks
        /// sorting, grouping and column moving. The derived backsight and mean-angle editors are
        /// made read-only and are skipped in tab order.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _headerPanel = new Panel();
            _headerTableLayoutPanel = new TableLayoutPanel();
            _surveyorLabel = new Label();
            _fieldBookPageTextBox = new TextBox();
            _surveyorTextBox = new TextBox();
            _dateCreatedLabel = new Label();
            _fieldBookPageLabel = new Label();
            _dateCreatedEdit = new DateTimePicker();
            _fieldBookTextBox = new TextBox();
            _setupPegLabel = new Label();
            _fieldBookLabel = new Label();
            _setupPegIDComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
            _pegTypeComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
            _backSightPegLabel = new Label();
            _pegTypeLabel = new Label();
            _backSightPegIDComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
            _workplaceComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
            _workplaceLabel = new Label();
            _descriptionLabel = new Label();
            _buttonPanel = new Panel();
            _saveButton = new Button();
            _cancelButton = new Button();
            _calculateButton = new Button();
            _printButton = new Button();
            _commentsTabPage = new TabPage();
            _surveyorCommentsTextBox = new RichTextBox();
            _backsightTabPage = new TabPage();
            _backsightCheckTableLayoutPanel = new TableLayoutPanel();
            _backCheckELTDelta = new NumericTextBox();
            _backCheckHDDELTEdit = new NumericTextBox();
            _backsightCheckELEdit = new NumericTextBox();
            _backsightCheckELDelta = new NumericTextBox();
            _backsightCheckHDEdit = new NumericTextBox();
            _backsightCheckHDCorrectedEdit = new NumericTextBox();
            _instrumentHeightLabel = new Label();
            _btnHeightLabel = new Label();
            _slopeDistanceLabel = new Label();
            _horizontalDistanceLabel = new Label();
            _elevationLabel = new Label();
            _instrumentHeightEdit = new NumericTextBox();
            _backsightCheckSDEdit = new NumericTextBox();
            _databaseLabel = new Label();
            _deltaLabel = new Label();
            _backsightCheckBtnHeightEdit = new NumericTextBox();
            _verticalAngleTableLayoutPanel = new TableLayoutPanel();
            _backsightCheckLeftVA = new DegreeTextBox();
            _backsightCheckRightVA = new DegreeTextBox();
            _backsightCheckVAMeanEdit = new DegreeTextBox();
            _leftVALabel = new Label();
            _rightVALabel = new Label();
            _meanVALabel = new Label();
            _verticalAngleTitleLabel = new Label();
            _verticalAngleSubtitleLabel = new Label();
            _tabControl = new TabControl();
            _pegsTabPage = new TabPage();
            _pegList = new DevExpress.XtraGrid.GridControl();
            _pegListContextMenuStrip = new ContextMenuStrip(components);
            deleteItemToolStripMenuItem = new ToolStripMenuItem();
            _toolStripSeparator1 = new ToolStripSeparator();
            _toolStripMenuItem1 = new ToolStripMenuItem();
            _toolStripMenuItem2 = new ToolStripMenuItem();
            _toolStripMenuItem3 = new ToolStripMenuItem();
            _toolStripMenuItem4 = new ToolStripMenuItem();
            _gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            _newPegName = new GridColumn();
            _gridColumn1 = new GridColumn();
            _gridColumn2 = new GridColumn();
            _gridColumn3 = new GridColumn();
            _gridColumn4 = new GridColumn();
            _gridColumn5 = new GridColumn();
            _gridColumn6 = new GridColumn();
            _gridColumn7 = new GridColumn();
            _gridColumn8 = new GridColumn();
            _gridColumn9 = new GridColumn();
            _gridColumn10 = new GridColumn();
            _gridColumn11 = new GridColumn();
            _repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            _headerPanel.SuspendLayout();
            _headerTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_setupPegIDComboBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_pegTypeComboBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_backSightPegIDComboBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_workplaceComboBox.Properties)).BeginInit();
            _buttonPanel.SuspendLayout();
            _commentsTabPage.SuspendLayout();
            _backsightTabPage.SuspendLayout();
            _backsightCheckTableLayoutPanel.SuspendLayout();
            _verticalAngleTableLayoutPanel.SuspendLayout();
            _tabControl.SuspendLayout();
            _pegsTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_pegList)).BeginInit();
            _pegListContextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_repositoryItemComboBox1)).BeginInit();
            SuspendLayout();
            //
            // _headerPanel
            //
            _headerPanel.Controls.Add(_headerTableLayoutPanel);
            _headerPanel.Controls.Add(_descriptionLabel);
            _headerPanel.Dock = DockStyle.Top;
            _headerPanel.Location = new Point(0, 0);
            _headerPanel.Margin = new Padding(6);
            _headerPanel.Name = StringTable.GetString(-1571684667);
            _headerPanel.Size = new Size(1084, 249);
            _headerPanel.TabIndex = 29;
            //
            // _headerTableLayoutPanel
            //
            _headerTableLayoutPanel.ColumnCount = 5;
            _headerTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 138F));
            _headerTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 275F));
            _headerTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 156F));
            _headerTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 275F));
            _headerTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _headerTableLayoutPanel.Controls.Add(_surveyorLabel, 0, 0);
            _headerTableLayoutPanel.Controls.Add(_fieldBookPageTextBox, 3, 3);
            _headerTableLayoutPanel.Controls.Add(_surveyorTextBox, 1, 0);
            _headerTableLayoutPanel.Controls.Add(_dateCreatedLabel, 2, 0);
            _headerTableLayoutPanel.Controls.Add(_fieldBookPageLabel, 2, 3);
            _headerTableLayoutPanel.Controls.Add(_dateCreatedEdit, 3, 0);
            _headerTableLayoutPanel.Controls.Add(_fieldBookTextBox, 1, 3);
            _headerTableLayoutPanel.Controls.Add(_setupPegLabel, 0, 1);
            _headerTableLayoutPanel.Controls.Add(_fieldBookLabel, 0, 3);
            _headerTableLayoutPanel.Controls.Add(_setupPegIDComboBox, 1, 1);
            _headerTableLayoutPanel.Controls.Add(_pegTypeComboBox, 3, 2);
            _headerTableLayoutPanel.Controls.Add(_backSightPegLabel, 2, 1);
            _headerTableLayoutPanel.Controls.Add(_pegTypeLabel, 2, 2);
            _headerTableLayoutPanel.Controls.Add(_backSightPegIDComboBox, 3, 1);
            _headerTableLayoutPanel.Controls.Add(_workplaceComboBox, 1, 2);
            _headerTableLayoutPanel.Controls.Add(_workplaceLabel, 0, 2);
            _headerTableLayoutPanel.Dock = DockStyle.Fill;
            _headerTableLayoutPanel.Location = new Point(0, 41);
            _headerTableLayoutPanel.Margin = new Padding(6);
            _headerTableLayoutPanel.Name = StringTable.GetString(-1571684653);
            _headerTableLayoutPanel.RowCount = 5;
            _headerTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 46F));
            _headerTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 46F));
            _headerTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 46F));
            _headerTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 46F));
            _headerTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 46F));
            _headerTableLayoutPanel.Size = new Size(1084, 208);
            _headerTableLayoutPanel.TabIndex = 15;
            //
            // _surveyorLabel
            //
            _surveyorLabel.AutoSize = true;
            _surveyorLabel.Dock = DockStyle.Fill;
            _surveyorLabel.Location = new Point(4, 0);
            _surveyorLabel.Margin = new Padding(4, 0, 4, 0);
            _surveyorLabel.Name = StringTable.GetString(-1571684622);
            _surveyorLabel.Size = new Size(130, 46);
            _surveyorLabel.TabIndex = 3;
            _surveyorLabel.Text = StringTable.GetString(-1571684732);
            _surveyorLabel.TextAlign = ContentAlignment.MiddleLeft;
            //
            // _fieldBookPageTextBox
            //
            _fieldBookPageTextBox.Dock = DockStyle.Fill;
            _fieldBookPageTextBox.Location = new Point(573, 142);
            _fieldBookPageTextBox.Margin = new Padding(4);
            _fieldBookPageTextBox.Name = StringTable.GetString(-1571684716);
            _fieldBookPageTextBox.Size = new Size(267, 29);
            _fieldBookPageTextBox.TabIndex = 3;
            //
            // _surveyorTextBox
            //
            _surveyorTextBox.Dock = DockStyle.Fill;
            _surveyorTextBox.Location = new Point(142, 4);
            _surveyorTextBox.Margin = new Padding(4);
            _surveyorTextBox.Name = StringTable.GetString(-1571684673);
            _surveyorTextBox.ReadOnly = true;
            _surveyorTextBox.Size = new Size(267, 29);
            _surveyorTextBox.TabIndex = 4;
            _surveyorTextBox.TabStop = false;
            //
            // _dateCreatedLabel
            //
            _dateCreatedLabel.AutoSize = true;
            _dateCreatedLabel.Dock = DockStyle.Fill;
            _dateCreatedLabel.Location = new Point(417, 0);
            _dateCreatedLabel.Margin = new Padding(4, 0, 4, 0);
            _dateCreatedLabel.Name = StringTable.GetString(-1571686067);
            _dateCreatedLabel.Size = new Size(148, 46);
            _dateCreatedLabel.TabIndex = 5;
            _dateCreatedLabel.Text = StringTable.GetString(-1571686049);
            _dateCreatedLabel.TextAlign = ContentAlignment.MiddleLeft;
            //
            // _fieldBookPageLabel
            //
            _fieldBookPageLabel.AutoSize = true;
            _fieldBookPageLabel.Dock = DockStyle.Fill;
            _fieldBookPageLabel.Location = new Point(417, 138);
            _fieldBookPageLabel.Margin = new Padding(4, 0, 4, 0);
            _fieldBookPageLabel.Name = StringTable.GetString(-1571686061);
            _fieldBookPageLabel.Size = new Size(148, 46);
            _fieldBookPageLabel.TabIndex = 2;
            _fieldBookPageLabel.Text = StringTable.GetString(-1571686043);
            _fieldBookPageLabel.TextAlign = ContentAlignment.MiddleLeft;
            //
            // _dateCreatedEdit
            //
            _dateCreatedEdit.CustomFormat = StringTable.GetString(-1571686023);
            _dateCreatedEdit.Dock = DockStyle.Fill;
            _dateCreatedEdit.Format = DateTimePickerFormat.Custom;
            _dateCreatedEdit.Location = new Point(573, 4);
            _dateCreatedEdit.Margin = new Padding(4);
            _dateCreatedEdit.Name = StringTable.GetString(-1571686144);
            _dateCreatedEdit.Size = new Size(267, 29);
            _dateCreatedEdit.TabIndex = 6;
            //
            // _fieldBookTextBox
            //
            _fieldBookTextBox.Dock = DockStyle.Fill;
            _fieldBookTextBox.Location = new Point(142, 142);
            _fieldBookTextBox.Margin = new Padding(4);
            _fieldBookTextBox.Name = StringTable.GetString(-1571686099);
            _fieldBookTextBox.Size = new Size(267, 29);
            _fieldBookTextBox.TabIndex = 1;
            //
            // _setupPegLabel
            //
            _setupPegLabel.AutoSize = true;
            _setupPegLabel.Dock = DockStyle.Fill;
            _setupPegLabel.Location = new Point(4, 46);
            _setupPegLabel.Margin = new Padding(4, 0, 4, 0);
            _setupPegLabel.Name = StringTable.GetString(-1571686088);
            _setupPegLabel.Size = new Size(130, 46);
            _setupPegLabel.TabIndex = 7;
            _setupPegLabel.Text = StringTable.GetString(-1571685939);
            _setupPegLabel.TextAlign = ContentAlignment.MiddleLeft;
            //
            // _fieldBookLabel
            //
            _fieldBookLabel.AutoSize = true;
            _fieldBookLabel.Dock = DockStyle.Fill;
            _fieldBookLabel.Location = new Point(4, 138);
            _fieldBookLabel.Margin = new Padding(4, 0, 4, 0);
            _fieldBookLabel.Name = StringTable.GetString(-1571685926);
            _fieldBookLabel.Size = new Size(130, 46);
            _fieldBookLabel.TabIndex = 0;
            _fieldBookLabel.Text = StringTable.GetString(-1571685908);
            _fieldBookLabel.TextAlign = ContentAlignment.MiddleLeft;
            //
            // _setupPegIDComboBox
            //
            _setupPegIDComboBox.Dock = DockStyle.Fill;
            _setupPegIDComboBox.Location = new Point(142, 50);
            _setupPegIDComboBox.Margin = new Padding(4);
            _setupPegIDComboBox.Name = StringTable.GetString(-1571685891);
            _setupPegIDComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            _setupPegIDComboBox.Size = new Size(267, 36);
            _setupPegIDComboBox.TabIndex = 8;
            _setupPegIDComboBox.SelectedIndexChanged += new EventHandler(_setupPegIDComboBox_SelectedIndexChanged);
            //
            // _pegTypeComboBox
            //
            _pegTypeComboBox.Dock = DockStyle.Fill;
            _pegTypeComboBox.Location = new Point(573, 96);
            _pegTypeComboBox.Margin = new Padding(4);
            _pegTypeComboBox.Name = StringTable.GetString(-1571686006);
            _pegTypeComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            _pegTypeComboBox.Size = new Size(267, 36);
            _pegTypeComboBox.TabIndex = 14;
            //
            // _backSightPegLabel
            //
            _backSightPegLabel.AutoSize = true;
            _backSightPegLabel.Dock = DockStyle.Fill;
            _backSightPegLabel.Location = new Point(417, 46);
            _backSightPegLabel.Margin = new Padding(4, 0, 4, 0);
            _backSightPegLabel.Name = StringTable.GetString(-1571685990);
            _backSightPegLabel.Size = new Size(148, 46);
            _backSightPegLabel.TabIndex = 9;
            _backSightPegLabel.Text = StringTable.GetString(-1571685969);
            _backSightPegLabel.TextAlign = ContentAlignment.MiddleLeft;
            //
            // _pegTypeLabel
            //
            _pegTypeLabel.AutoSize = true;
            _pegTypeLabel.Dock = DockStyle.Fill;
            _pegTypeLabel.Location = new Point(417, 92);
            _pegTypeLabel.Margin = new Padding(4, 0, 4, 0);
            _pegTypeLabel.Name = StringTable.GetString(-1571685960);
            _pegTypeLabel.Size = new Size(148, 46);
            _pegTypeLabel.TabIndex = 13;
            _pegTypeLabel.Text = StringTable.GetString(-1571686326);
            _pegTypeLabel.TextAlign = ContentAlignment.MiddleLeft;
            //
            // _backSightPegIDComboBox
            //
            _backSightPegIDComboBox.Dock = DockStyle.Fill;
            _backSightPegIDComboBox.Location = new Point(573, 50);
            _backSightPegIDComboBox.Margin = new Padding(4);
            _backSightPegIDComboBox.Name = StringTable.GetString(-1571686310);
            _backSightPegIDComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            _backSightPegIDComboBox.Size = new Size(267, 36);
            _backSightPegIDComboBox.TabIndex = 10;
            _backSightPegIDComboBox.SelectedIndexChanged += new EventHandler(_backSightPegIDComboBox_SelectedIndexChanged);
            //
            // _workplaceComboBox
            //
            _workplaceComboBox.Dock = DockStyle.Fill;
            _workplaceComboBox.Location = new Point(142, 96);
            _workplaceComboBox.Margin = new Padding(4);
            _workplaceComboBox.Name = StringTable.GetString(-1571686297);
            _workplaceComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            _workplaceComboBox.Size = new Size(267, 36);
            _workplaceComboBox.TabIndex = 12;
            //
            // _workplaceLabel
            //
            _workplaceLabel.AutoSize = true;
            _workplaceLabel.Dock = DockStyle.Fill;
            _workplaceLabel.Location = new Point(4, 92);
            _workplaceLabel.Margin = new Padding(4, 0, 4, 0);
            _workplaceLabel.Name = StringTable.GetString(-1571686283);
            _workplaceLabel.Size = new Size(130, 46);
            _workplaceLabel.TabIndex = 11;
            _workplaceLabel.Text = StringTable.GetString(-1571686394);
            _workplaceLabel.TextAlign = ContentAlignment.MiddleLeft;
            //
            // _descriptionLabel
            //
            _descriptionLabel.Dock = DockStyle.Top;
            _descriptionLabel.Font = new Font(StringTable.GetString(-1571686377), 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            _descriptionLabel.Location = new Point(0, 0);
            _descriptionLabel.Margin = new Padding(4, 0, 4, 0);
            _descriptionLabel.Name = StringTable.GetString(-1571686342);
            _descriptionLabel.Size = new Size(1084, 41);
            _descriptionLabel.TabIndex = 0;
            _descriptionLabel.Text = StringTable.GetString(-1571686195);
            _descriptionLabel.TextAlign = ContentAlignment.TopCenter;
            //
            // _buttonPanel
            //
            _buttonPanel.Controls.Add(_saveButton);
            _buttonPanel.Controls.Add(_cancelButton);
            _buttonPanel.Controls.Add(_calculateButton);
            _buttonPanel.Controls.Add(_printButton);
            _buttonPanel.Dock = DockStyle.Bottom;
            _buttonPanel.Location = new Point(0, 766);
            _buttonPanel.Margin = new Padding(6);
            _buttonPanel.Name = StringTable.GetString(-1571686186);
            _buttonPanel.Size = new Size(1084, 61);
            _buttonPanel.TabIndex = 31;
            //
            // _saveButton
            //
            _saveButton.Image = ImageResources.GetBitmap78();
            _saveButton.Location = new Point(9, 6);
            _saveButton.Margin = new Padding(4);
            _saveButton.Name = StringTable.GetString(-1571686172);
            _saveButton.Size = new Size(110, 42);
            _saveButton.TabIndex = 19;
            _saveButton.Text = StringTable.GetString(-1571686154);
            _saveButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            _saveButton.UseVisualStyleBackColor = true;
            _saveButton.Click += new EventHandler(_saveToolStripButton_Click);
            //
            // _cancelButton
            //
            _cancelButton.Image = ImageResources.GetBitmap34();
            _cancelButton.Location = new Point(361, 6);
            _cancelButton.Margin = new Padding(4);
            _cancelButton.Name = StringTable.GetString(-1571686259);
            _cancelButton.Size = new Size(110, 42);
            _cancelButton.TabIndex = 21;
            _cancelButton.Text = StringTable.GetString(-1571686244);
            _cancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            _cancelButton.UseVisualStyleBackColor = true;
            _cancelButton.Click += new EventHandler(_cancelToolStripButton_Click);
            //
            // _calculateButton
            //
            _calculateButton.Image = ImageResources.GetBitmap89();
            _calculateButton.Location = new Point(127, 6);
            _calculateButton.Margin = new Padding(4);
            _calculateButton.Name = StringTable.GetString(-1571686256);
            _calculateButton.Size = new Size(110, 42);
            _calculateButton.TabIndex = 20;
            _calculateButton.Text = StringTable.GetString(-1571686238);
            _calculateButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            _calculateButton.UseVisualStyleBackColor = true;
            _calculateButton.Click += new EventHandler(_calculateToolStripButton_Click);
            //
            // _printButton
            //
            _printButton.Image = ImageResources.GetBitmap76();
            _printButton.Location = new Point(244, 6);
            _printButton.Margin = new Padding(4);
            _printButton.Name = StringTable.GetString(-1571686215);
            _printButton.Size = new Size(110, 42);
            _printButton.TabIndex = 22;
            _printButton.Text = StringTable.GetString(-1571685560);
            _printButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            _printButton.UseVisualStyleBackColor = true;
            _printButton.Click += new EventHandler(_printToolStripButton_Click);
            //
            // _commentsTabPage
            //
            _commentsTabPage.Controls.Add(_surveyorCommentsTextBox);
            _commentsTabPage.Location = new Point(4, 33);
            _commentsTabPage.Margin = new Padding(6);
            _commentsTabPage.Name = StringTable.GetString(-1571685540);
            _commentsTabPage.Padding = new Padding(6);
            _commentsTabPage.Size = new Size(1076, 480);
            _commentsTabPage.TabIndex = 8;
            _commentsTabPage.Text = StringTable.GetString(-1571685526);
            _commentsTabPage.UseVisualStyleBackColor = true;
            //
            // _surveyorCommentsTextBox
            //
            _surveyorCommentsTextBox.Dock = DockStyle.Fill;
            _surveyorCommentsTextBox.Location = new Point(6, 6);
            _surveyorCommentsTextBox.Margin = new Padding(6);
            _surveyorCommentsTextBox.Name = StringTable.GetString(-1571685518);
            _surveyorCommentsTextBox.Size = new Size(1064, 468);
            _surveyorCommentsTextBox.TabIndex = 0;
            _surveyorCommentsTextBox.Text = string.Empty;
            //
            // _backsightTabPage
            //
            _backsightTabPage.Controls.Add(_backsightCheckTableLayoutPanel);
            _backsightTabPage.Controls.Add(_verticalAngleTableLayoutPanel);
            _backsightTabPage.Location = new Point(4, 33);
            _backsightTabPage.Margin = new Padding(4);
            _backsightTabPage.Name = StringTable.GetString(-1571685607);
            _backsightTabPage.Padding = new Padding(4);
            _backsightTabPage.Size = new Size(1076, 480);
            _backsightTabPage.TabIndex = 5;
            _backsightTabPage.Text = StringTable.GetString(-1571685593);
            _backsightTabPage.UseVisualStyleBackColor = true;
            //
            // _backsightCheckTableLayoutPanel
            //
            _backsightCheckTableLayoutPanel.ColumnCount = 5;
            _backsightCheckTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _backsightCheckTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _backsightCheckTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _backsightCheckTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _backsightCheckTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _backsightCheckTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 28F));
            _backsightCheckTableLayoutPanel.Controls.Add(_backCheckELTDelta, 4, 3);
            _backsightCheckTableLayoutPanel.Controls.Add(_backCheckHDDELTEdit, 3, 3);
            _backsightCheckTableLayoutPanel.Controls.Add(_backsightCheckELEdit, 4, 2);
            _backsightCheckTableLayoutPanel.Controls.Add(_backsightCheckELDelta, 4, 1);
            _backsightCheckTableLayoutPanel.Controls.Add(_backsightCheckHDEdit, 3, 2);
            _backsightCheckTableLayoutPanel.Controls.Add(_backsightCheckHDCorrectedEdit, 3, 1);
            _backsightCheckTableLayoutPanel.Controls.Add(_instrumentHeightLabel, 0, 0);
            _backsightCheckTableLayoutPanel.Controls.Add(_btnHeightLabel, 1, 0);
            _backsightCheckTableLayoutPanel.Controls.Add(_slopeDistanceLabel, 2, 0);
            _backsightCheckTableLayoutPanel.Controls.Add(_horizontalDistanceLabel, 3, 0);
            _backsightCheckTableLayoutPanel.Controls.Add(_elevationLabel, 4, 0);
            _backsightCheckTableLayoutPanel.Controls.Add(_instrumentHeightEdit, 0, 1);
            _backsightCheckTableLayoutPanel.Controls.Add(_backsightCheckSDEdit, 2, 1);
            _backsightCheckTableLayoutPanel.Controls.Add(_databaseLabel, 1, 2);
            _backsightCheckTableLayoutPanel.Controls.Add(_deltaLabel, 2, 3);
            _backsightCheckTableLayoutPanel.Controls.Add(_backsightCheckBtnHeightEdit, 1, 1);
            _backsightCheckTableLayoutPanel.Location = new Point(227, 33);
            _backsightCheckTableLayoutPanel.Margin = new Padding(4);
            _backsightCheckTableLayoutPanel.Name = StringTable.GetString(-1571685580);
            _backsightCheckTableLayoutPanel.RowCount = 5;
            _backsightCheckTableLayoutPanel.RowStyles.Add(new RowStyle());
            _backsightCheckTableLayoutPanel.RowStyles.Add(new RowStyle());
            _backsightCheckTableLayoutPanel.RowStyles.Add(new RowStyle());
            _backsightCheckTableLayoutPanel.RowStyles.Add(new RowStyle());
            _backsightCheckTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 28F));
            _backsightCheckTableLayoutPanel.Size = new Size(512, 174);
            _backsightCheckTableLayoutPanel.TabIndex = 19;
            //
            // _backCheckELTDelta
            //
            _backCheckELTDelta.SetAutoSelect(true);
            _backCheckELTDelta.SetDecimalPlaces(3);
            _backCheckELTDelta.Location = new Point(396, 103);
            _backCheckELTDelta.Margin = new Padding(4);
            _backCheckELTDelta.SetMaxValue(0D);
            _backCheckELTDelta.SetMinValue(0D);
            _backCheckELTDelta.Name = StringTable.GetString(-1571685412);
            _backCheckELTDelta.ReadOnly = true;
            _backCheckELTDelta.Size = new Size(96, 29);
            _backCheckELTDelta.TabIndex = 15;
            _backCheckELTDelta.TabStop = false;
            _backCheckELTDelta.WriteValue(null);
            //
            // _backCheckHDDELTEdit
            //
            _backCheckHDDELTEdit.SetAutoSelect(true);
            _backCheckHDDELTEdit.SetDecimalPlaces(3);
            _backCheckHDDELTEdit.Location = new Point(301, 103);
            _backCheckHDDELTEdit.Margin = new Padding(4);
            _backCheckHDDELTEdit.SetMaxValue(0D);
            _backCheckHDDELTEdit.SetMinValue(0D);
            _backCheckHDDELTEdit.Name = StringTable.GetString(-1571685406);
            _backCheckHDDELTEdit.ReadOnly = true;
            _backCheckHDDELTEdit.Size = new Size(87, 29);
            _backCheckHDDELTEdit.TabIndex = 14;
            _backCheckHDDELTEdit.TabStop = false;
            _backCheckHDDELTEdit.WriteValue(null);
            //
            // _backsightCheckELEdit
            //
            _backsightCheckELEdit.SetAutoSelect(true);
            _backsightCheckELEdit.SetDecimalPlaces(3);
            _backsightCheckELEdit.Location = new Point(396, 66);
            _backsightCheckELEdit.Margin = new Padding(4);
            _backsightCheckELEdit.SetMaxValue(0D);
            _backsightCheckELEdit.SetMinValue(0D);
            _backsightCheckELEdit.Name = StringTable.GetString(-1571685391);
            _backsightCheckELEdit.ReadOnly = true;
            _backsightCheckELEdit.Size = new Size(96, 29);
            _backsightCheckELEdit.TabIndex = 12;
            _backsightCheckELEdit.TabStop = false;
            _backsightCheckELEdit.WriteValue(null);
            //
            // _backsightCheckELDelta
            //
            _backsightCheckELDelta.SetAutoSelect(true);
            _backsightCheckELDelta.SetDecimalPlaces(3);
            _backsightCheckELDelta.Location = new Point(396, 29);
            _backsightCheckELDelta.Margin = new Padding(4);
            _backsightCheckELDelta.SetMaxValue(0D);
            _backsightCheckELDelta.SetMinValue(0D);
            _backsightCheckELDelta.Name = StringTable.GetString(-1571685480);
            _backsightCheckELDelta.ReadOnly = true;
            _backsightCheckELDelta.Size = new Size(96, 29);
            _backsightCheckELDelta.TabIndex = 9;
            _backsightCheckELDelta.TabStop = false;
            _backsightCheckELDelta.WriteValue(null);
            //
            // _backsightCheckHDEdit
            //
            _backsightCheckHDEdit.SetAutoSelect(true);
            _backsightCheckHDEdit.SetDecimalPlaces(3);
            _backsightCheckHDEdit.Location = new Point(301, 66);
            _backsightCheckHDEdit.Margin = new Padding(4);
            _backsightCheckHDEdit.SetMaxValue(0D);
            _backsightCheckHDEdit.SetMinValue(0D);
            _backsightCheckHDEdit.Name = StringTable.GetString(-1571685467);
            _backsightCheckHDEdit.ReadOnly = true;
            _backsightCheckHDEdit.Size = new Size(87, 29);
            _backsightCheckHDEdit.TabIndex = 11;
            _backsightCheckHDEdit.TabStop = false;
            _backsightCheckHDEdit.WriteValue(null);
            //
            // _backsightCheckHDCorrectedEdit
            //
            _backsightCheckHDCorrectedEdit.SetAutoSelect(true);
            _backsightCheckHDCorrectedEdit.SetDecimalPlaces(3);
            _backsightCheckHDCorrectedEdit.Location = new Point(301, 29);
            _backsightCheckHDCorrectedEdit.Margin = new Padding(4);
            _backsightCheckHDCorrectedEdit.SetMaxValue(0D);
            _backsightCheckHDCorrectedEdit.SetMinValue(0D);
            _backsightCheckHDCorrectedEdit.Name = StringTable.GetString(-1571685798);
            _backsightCheckHDCorrectedEdit.ReadOnly = true;
            _backsightCheckHDCorrectedEdit.Size = new Size(87, 29);
            _backsightCheckHDCorrectedEdit.TabIndex = 8;
            _backsightCheckHDCorrectedEdit.TabStop = false;
            _backsightCheckHDCorrectedEdit.WriteValue(null);
            //
            // _instrumentHeightLabel
            //
            _instrumentHeightLabel.AutoSize = true;
            _instrumentHeightLabel.Dock = DockStyle.Fill;
            _instrumentHeightLabel.Location = new Point(4, 0);
            _instrumentHeightLabel.Margin = new Padding(4, 0, 4, 0);
            _instrumentHeightLabel.Name = StringTable.GetString(-1571685780);
            _instrumentHeightLabel.Size = new Size(88, 25);
            _instrumentHeightLabel.TabIndex = 0;
            _instrumentHeightLabel.Text = StringTable.GetString(-1571685762);
            _instrumentHeightLabel.TextAlign = ContentAlignment.MiddleLeft;
            //
            // _btnHeightLabel
            //
            _btnHeightLabel.AutoSize = true;
            _btnHeightLabel.Dock = DockStyle.Fill;
            _btnHeightLabel.Location = new Point(100, 0);
            _btnHeightLabel.Margin = new Padding(4, 0, 4, 0);
            _btnHeightLabel.Name = StringTable.GetString(-1571685775);
            _btnHeightLabel.Size = new Size(79, 25);
            _btnHeightLabel.TabIndex = 1;
            _btnHeightLabel.Text = StringTable.GetString(-1571685885);
            _btnHeightLabel.TextAlign = ContentAlignment.MiddleLeft;
            //
            // _slopeDistanceLabel
            //
            _slopeDistanceLabel.AutoSize = true;
            _slopeDistanceLabel.Dock = DockStyle.Fill;
            _slopeDistanceLabel.Location = new Point(187, 0);
            _slopeDistanceLabel.Margin = new Padding(4, 0, 4, 0);
            _slopeDistanceLabel.Name = StringTable.GetString(-1571685868);
            _slopeDistanceLabel.Size = new Size(106, 25);
            _slopeDistanceLabel.TabIndex = 2;
            _slopeDistanceLabel.Text = StringTable.GetString(-1571685850);
            _slopeDistanceLabel.TextAlign = ContentAlignment.MiddleLeft;
            //
            // _horizontalDistanceLabel
            //
            _horizontalDistanceLabel.AutoSize = true;
            _horizontalDistanceLabel.Dock = DockStyle.Fill;
            _horizontalDistanceLabel.Location = new Point(301, 0);
            _horizontalDistanceLabel.Margin = new Padding(4, 0, 4, 0);
            _horizontalDistanceLabel.Name = StringTable.GetString(-1571685833);
            _horizontalDistanceLabel.Size = new Size(87, 25);
            _horizontalDistanceLabel.TabIndex = 3;
            _horizontalDistanceLabel.Text = StringTable.GetString(-1571685687);
            _horizontalDistanceLabel.TextAlign = ContentAlignment.MiddleLeft;
            //
            // _elevationLabel
            //
            _elevationLabel.AutoSize = true;
            _elevationLabel.Dock = DockStyle.Fill;
            _elevationLabel.Location = new Point(396, 0);
            _elevationLabel.Margin = new Padding(4, 0, 4, 0);
            _elevationLabel.Name = StringTable.GetString(-1571685671);
            _elevationLabel.Size = new Size(112, 25);
            _elevationLabel.TabIndex = 4;
            _elevationLabel.Text = StringTable.GetString(-1571685653);
            _elevationLabel.TextAlign = ContentAlignment.MiddleLeft;
            //
            // _instrumentHeightEdit
            //
            _instrumentHeightEdit.SetAutoSelect(true);
            _instrumentHeightEdit.SetDecimalPlaces(3);
            _instrumentHeightEdit.Location = new Point(4, 29);
            _instrumentHeightEdit.Margin = new Padding(4);
            _instrumentHeightEdit.SetMaxValue(0D);
            _instrumentHeightEdit.SetMinValue(0D);
            _instrumentHeightEdit.Name = StringTable.GetString(-1571685637);
            _instrumentHeightEdit.Size = new Size(88, 29);
            _instrumentHeightEdit.TabIndex = 5;
            _instrumentHeightEdit.WriteValue(null);
            _instrumentHeightEdit.Leave += new EventHandler(CalculateAverage);
            //
            // _backsightCheckSDEdit
            //
            _backsightCheckSDEdit.SetAutoSelect(true);
            _backsightCheckSDEdit.SetDecimalPlaces(3);
            _backsightCheckSDEdit.Location = new Point(187, 29);
            _backsightCheckSDEdit.Margin = new Padding(4);
            _backsightCheckSDEdit.SetMaxValue(0D);
            _backsightCheckSDEdit.SetMinValue(0D);
            _backsightCheckSDEdit.Name = StringTable.GetString(-1571685751);
            _backsightCheckSDEdit.Size = new Size(105, 29);
            _backsightCheckSDEdit.TabIndex = 7;
            _backsightCheckSDEdit.WriteValue(null);
            _backsightCheckSDEdit.Leave += new EventHandler(CalculateAverage);
            //
            // _databaseLabel
            //
            _databaseLabel.AutoSize = true;
            _backsightCheckTableLayoutPanel.SetColumnSpan(_databaseLabel, 2);
            _databaseLabel.Dock = DockStyle.Fill;
            _databaseLabel.Location = new Point(100, 62);
            _databaseLabel.Margin = new Padding(4, 0, 4, 0);
            _databaseLabel.Name = StringTable.GetString(-1571685733);
            _databaseLabel.Size = new Size(193, 37);
            _databaseLabel.TabIndex = 10;
            _databaseLabel.Text = StringTable.GetString(-1571685715);
            _databaseLabel.TextAlign = ContentAlignment.MiddleRight;
            //
            // _deltaLabel
            //
            _deltaLabel.AutoSize = true;
            _deltaLabel.Dock = DockStyle.Fill;
            _deltaLabel.Location = new Point(187, 99);
            _deltaLabel.Margin = new Padding(4, 0, 4, 0);
            _deltaLabel.Name = StringTable.GetString(-1571685706);
            _deltaLabel.Size = new Size(106, 37);
            _deltaLabel.TabIndex = 13;
            _deltaLabel.Text = StringTable.GetString(-1571687096);
            _deltaLabel.TextAlign = ContentAlignment.MiddleRight;
            //
            // _backsightCheckBtnHeightEdit
            //
            _backsightCheckBtnHeightEdit.SetAutoSelect(true);
            _backsightCheckBtnHeightEdit.SetDecimalPlaces(3);
            _backsightCheckBtnHeightEdit.Location = new Point(100, 29);
            _backsightCheckBtnHeightEdit.Margin = new Padding(4);
            _backsightCheckBtnHeightEdit.SetMaxValue(0D);
            _backsightCheckBtnHeightEdit.SetMinValue(0D);
            _backsightCheckBtnHeightEdit.Name = StringTable.GetString(-1571687082);
            _backsightCheckBtnHeightEdit.Size = new Size(79, 29);
            _backsightCheckBtnHeightEdit.TabIndex = 6;
            _backsightCheckBtnHeightEdit.WriteValue(null);
            _backsightCheckBtnHeightEdit.Leave += new EventHandler(CalculateAverage);
            //
            // _verticalAngleTableLayoutPanel
            //
            _verticalAngleTableLayoutPanel.ColumnCount = 2;
            _verticalAngleTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _verticalAngleTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _verticalAngleTableLayoutPanel.Controls.Add(_backsightCheckLeftVA, 1, 2);
            _verticalAngleTableLayoutPanel.Controls.Add(_backsightCheckRightVA, 1, 3);
            _verticalAngleTableLayoutPanel.Controls.Add(_backsightCheckVAMeanEdit, 1, 4);
            _verticalAngleTableLayoutPanel.Controls.Add(_leftVALabel, 0, 2);
            _verticalAngleTableLayoutPanel.Controls.Add(_rightVALabel, 0, 3);
            _verticalAngleTableLayoutPanel.Controls.Add(_meanVALabel, 0, 4);
            _verticalAngleTableLayoutPanel.Controls.Add(_verticalAngleTitleLabel, 0, 0);
            _verticalAngleTableLayoutPanel.Controls.Add(_verticalAngleSubtitleLabel, 0, 1);
            _verticalAngleTableLayoutPanel.Location = new Point(7, 9);
            _verticalAngleTableLayoutPanel.Margin = new Padding(4);
            _verticalAngleTableLayoutPanel.Name = StringTable.GetString(-1571687065);
            _verticalAngleTableLayoutPanel.RowCount = 6;
            _verticalAngleTableLayoutPanel.RowStyles.Add(new RowStyle());
            _verticalAngleTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 28F));
            _verticalAngleTableLayoutPanel.RowStyles.Add(new RowStyle());
            _verticalAngleTableLayoutPanel.RowStyles.Add(new RowStyle());
            _verticalAngleTableLayoutPanel.RowStyles.Add(new RowStyle());
            _verticalAngleTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 28F));
            _verticalAngleTableLayoutPanel.Size = new Size(211, 198);
            _verticalAngleTableLayoutPanel.TabIndex = 1;
            //
            // _backsightCheckLeftVA
            //
            _backsightCheckLeftVA.SetAllowNegative(true);
            _backsightCheckLeftVA.SetNumberFormat(StringTable.GetString(-1571687153));
            _backsightCheckLeftVA.Location = new Point(80, 57);
            _backsightCheckLeftVA.Margin = new Padding(4);
            _backsightCheckLeftVA.Name = StringTable.GetString(-1571687165);
            _backsightCheckLeftVA.Size = new Size(125, 29);
            _backsightCheckLeftVA.TabIndex = 3;
            _backsightCheckLeftVA.Text = StringTable.GetString(-1571687151);
            _backsightCheckLeftVA.SetUseDms(true);
            _backsightCheckLeftVA.SetValue(0D);
            _backsightCheckLeftVA.Leave += new EventHandler(CalculateAverage);
            //
            // _backsightCheckRightVA
            //
            _backsightCheckRightVA.SetAllowNegative(true);
            _backsightCheckRightVA.SetNumberFormat(StringTable.GetString(-1571687153));
            _backsightCheckRightVA.Location = new Point(80, 94);
            _backsightCheckRightVA.Margin = new Padding(4);
            _backsightCheckRightVA.Name = StringTable.GetString(-1571687135);
            _backsightCheckRightVA.Size = new Size(125, 29);
            _backsightCheckRightVA.TabIndex = 5;
            _backsightCheckRightVA.Text = StringTable.GetString(-1571687151);
            _backsightCheckRightVA.SetUseDms(true);
            _backsightCheckRightVA.SetValue(0D);
            _backsightCheckRightVA.Leave += new EventHandler(CalculateAverage);
            //
            // _backsightCheckVAMeanEdit
            //
            _backsightCheckVAMeanEdit.SetAllowNegative(true);
            _backsightCheckVAMeanEdit.SetNumberFormat(StringTable.GetString(-1571687153));
            _backsightCheckVAMeanEdit.Location = new Point(80, 131);
            _backsightCheckVAMeanEdit.Margin = new Padding(4);
            _backsightCheckVAMeanEdit.Name = StringTable.GetString(-1571686964);
            _backsightCheckVAMeanEdit.ReadOnly = true;
            _backsightCheckVAMeanEdit.Size = new Size(125, 29);
            _backsightCheckVAMeanEdit.TabIndex = 7;
            _backsightCheckVAMeanEdit.TabStop = false;
            _backsightCheckVAMeanEdit.Text = StringTable.GetString(-1571687151);
            _backsightCheckVAMeanEdit.SetUseDms(true);
            _backsightCheckVAMeanEdit.SetValue(0D);
            //
            // _leftVALabel
            //
            _leftVALabel.AutoSize = true;
            _leftVALabel.Dock = DockStyle.Fill;
            _leftVALabel.Location = new Point(4, 53);
            _leftVALabel.Margin = new Padding(4, 0, 4, 0);
            _leftVALabel.Name = StringTable.GetString(-1571686950);
            _leftVALabel.Size = new Size(68, 37);
            _leftVALabel.TabIndex = 2;
            _leftVALabel.Text = StringTable.GetString(-1571686932);
            _leftVALabel.TextAlign = ContentAlignment.MiddleRight;
            //
            // _rightVALabel
            //
            _rightVALabel.AutoSize = true;
            _rightVALabel.Dock = DockStyle.Fill;
            _rightVALabel.Location = new Point(4, 90);
            _rightVALabel.Margin = new Padding(4, 0, 4, 0);
            _rightVALabel.Name = StringTable.GetString(-1571686944);
            _rightVALabel.Size = new Size(68, 37);
            _rightVALabel.TabIndex = 4;
            _rightVALabel.Text = StringTable.GetString(-1571686926);
            _rightVALabel.TextAlign = ContentAlignment.MiddleRight;
            //
            // _meanVALabel
            //
            _meanVALabel.AutoSize = true;
            _meanVALabel.Dock = DockStyle.Fill;
            _meanVALabel.Location = new Point(4, 127);
            _meanVALabel.Margin = new Padding(4, 0, 4, 0);
            _meanVALabel.Name = StringTable.GetString(-1571687033);
            _meanVALabel.Size = new Size(68, 37);
            _meanVALabel.TabIndex = 6;
            _meanVALabel.Text = StringTable.GetString(-1571687015);
            _meanVALabel.TextAlign = ContentAlignment.MiddleRight;
            //
            // _verticalAngleTitleLabel
            //
            _verticalAngleTitleLabel.AutoSize = true;
            _verticalAngleTableLayoutPanel.SetColumnSpan(_verticalAngleTitleLabel, 2);
            _verticalAngleTitleLabel.Dock = DockStyle.Fill;
            _verticalAngleTitleLabel.Font = new Font(StringTable.GetString(-1571686377), 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            _verticalAngleTitleLabel.Location = new Point(4, 0);
            _verticalAngleTitleLabel.Margin = new Padding(4, 0, 4, 0);
            _verticalAngleTitleLabel.Name = StringTable.GetString(-1571686995);
            _verticalAngleTitleLabel.Size = new Size(203, 25);
            _verticalAngleTitleLabel.TabIndex = 0;
            _verticalAngleTitleLabel.Text = StringTable.GetString(-1571686977);
            _verticalAngleTitleLabel.TextAlign = ContentAlignment.MiddleCenter;
            //
            // _verticalAngleSubtitleLabel
            //
            _verticalAngleSubtitleLabel.AutoSize = true;
            _verticalAngleTableLayoutPanel.SetColumnSpan(_verticalAngleSubtitleLabel, 2);
            _verticalAngleSubtitleLabel.Dock = DockStyle.Fill;
            _verticalAngleSubtitleLabel.Location = new Point(4, 25);
            _verticalAngleSubtitleLabel.Margin = new Padding(4, 0, 4, 0);
            _verticalAngleSubtitleLabel.Name = StringTable.GetString(-1571687351);
            _verticalAngleSubtitleLabel.Size = new Size(203, 28);
            _verticalAngleSubtitleLabel.TabIndex = 1;
            _verticalAngleSubtitleLabel.Text = StringTable.GetString(-1571687333);
            _verticalAngleSubtitleLabel.TextAlign = ContentAlignment.MiddleCenter;
            //
            // _tabControl
            //
            _tabControl.Controls.Add(_backsightTabPage);
            _tabControl.Controls.Add(_pegsTabPage);
            _tabControl.Controls.Add(_commentsTabPage);
            _tabControl.Dock = DockStyle.Fill;
            _tabControl.Location = new Point(0, 249);
            _tabControl.Margin = new Padding(4);
            _tabControl.Name = StringTable.GetString(-1571687326);
            _tabControl.SelectedIndex = 0;
            _tabControl.Size = new Size(1084, 517);
            _tabControl.TabIndex = 30;
            //
            // _pegsTabPage
            //
            _pegsTabPage.Controls.Add(_pegList);
            _pegsTabPage.Location = new Point(4, 33);
            _pegsTabPage.Margin = new Padding(6);
            _pegsTabPage.Name = StringTable.GetString(-1571687308);
            _pegsTabPage.Padding = new Padding(6);
            _pegsTabPage.Size = new Size(1076, 480);
            _pegsTabPage.TabIndex = 9;
            _pegsTabPage.Text = StringTable.GetString(-1571687394);
            _pegsTabPage.UseVisualStyleBackColor = true;
            //
            // _pegList
            //
            _pegList.ContextMenuStrip = _pegListContextMenuStrip;
            _pegList.Dock = DockStyle.Fill;
            _pegList.EmbeddedNavigator.Margin = new Padding(6);
            _pegList.Location = new Point(6, 6);
            _pegList.MainView = _gridView1;
            _pegList.Margin = new Padding(6);
            _pegList.Name = StringTable.GetString(-1571687403);
            _pegList.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
                _repositoryItemComboBox1});
            _pegList.Size = new Size(1064, 468);
            _pegList.TabIndex = 24;
            _pegList.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
                _gridView1});
            //
            // _pegListContextMenuStrip
            //
            _pegListContextMenuStrip.ImageScalingSize = new Size(28, 28);
            _pegListContextMenuStrip.Items.AddRange(new ToolStripItem[] {
                deleteItemToolStripMenuItem,
                _toolStripSeparator1,
                _toolStripMenuItem1,
                _toolStripMenuItem2});
            _pegListContextMenuStrip.Name = StringTable.GetString(-1571687386);
            _pegListContextMenuStrip.Size = new Size(219, 118);
            //
            // deleteItemToolStripMenuItem
            //
            deleteItemToolStripMenuItem.Image = ImageResources.GetBitmap81();
            deleteItemToolStripMenuItem.Name = StringTable.GetString(-1571687368);
            deleteItemToolStripMenuItem.Size = new Size(218, 36);
            deleteItemToolStripMenuItem.Text = StringTable.GetString(-1571687206);
            deleteItemToolStripMenuItem.Click += new EventHandler(deleteItemToolStripMenuItem_Click);
            //
            // _toolStripSeparator1
            //
            _toolStripSeparator1.Name = StringTable.GetString(-1571687185);
            _toolStripSeparator1.Size = new Size(215, 6);
            //
            // _toolStripMenuItem1
            //
            _toolStripMenuItem1.Name = StringTable.GetString(-1571687180);
            _toolStripMenuItem1.Size = new Size(218, 36);
            _toolStripMenuItem1.Text = StringTable.GetString(-1571687280);
            //
            // _toolStripMenuItem2
            //
            _toolStripMenuItem2.DropDownItems.AddRange(new ToolStripItem[] {
                _toolStripMenuItem3,
                _toolStripMenuItem4});
            _toolStripMenuItem2.Name = StringTable.GetString(-1571687236);
            _toolStripMenuItem2.Size = new Size(218, 36);
            _toolStripMenuItem2.Text = StringTable.GetString(-1571686562);
            //
            // _toolStripMenuItem3
            //
            _toolStripMenuItem3.Name = StringTable.GetString(-1571686573);
            _toolStripMenuItem3.Size = new Size(178, 40);
            _toolStripMenuItem3.Text = StringTable.GetString(-1571686540);
            //
            // _toolStripMenuItem4
            //
            _toolStripMenuItem4.Name = StringTable.GetString(-1571686648);
            _toolStripMenuItem4.Size = new Size(178, 40);
            _toolStripMenuItem4.Text = StringTable.GetString(-1571686609);
            //
            // _gridView1
            //
            _gridView1.Columns.AddRange(new GridColumn[] {
                _newPegName,
                _gridColumn1,
                _gridColumn2,
                _gridColumn3,
                _gridColumn4,
                _gridColumn5,
                _gridColumn6,
                _gridColumn7,
                _gridColumn8,
                _gridColumn9,
                _gridColumn10,
                _gridColumn11});
            _gridView1.DetailHeight = 646;
            _gridView1.FixedLineWidth = 4;
            _gridView1.GridControl = _pegList;
            _gridView1.Name = StringTable.GetString(-1571686619);
            _gridView1.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            _gridView1.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            _gridView1.OptionsCustomization.AllowColumnMoving = false;
            _gridView1.OptionsCustomization.AllowGroup = false;
            _gridView1.OptionsCustomization.AllowSort = false;
            _gridView1.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            _gridView1.OptionsView.ShowGroupPanel = false;
            _gridView1.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(_gridView1_RowCellStyle);
            _gridView1.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(_pegList_CellValueChanged);
            //
            // _newPegName
            //
            _newPegName.Caption = StringTable.GetString(-1571686602);
            _newPegName.FieldName = StringTable.GetString(-1571686451);
            _newPegName.MinWidth = 37;
            _newPegName.Name = StringTable.GetString(-1571686438);
            _newPegName.ToolTip = StringTable.GetString(-1571686419);
            _newPegName.Visible = true;
            _newPegName.VisibleIndex = 0;
            _newPegName.Width = 137;
            //
            // _gridColumn1
            //
            _gridColumn1.Caption = StringTable.GetString(-1571686408);
            _gridColumn1.DisplayFormat.FormatString = StringTable.GetString(-1571687153);
            _gridColumn1.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            _gridColumn1.FieldName = StringTable.GetString(-1571686408);
            _gridColumn1.MinWidth = 37;
            _gridColumn1.Name = StringTable.GetString(-1571686415);
            _gridColumn1.ToolTip = StringTable.GetString(-1571686501);
            _gridColumn1.Visible = true;
            _gridColumn1.VisibleIndex = 3;
            _gridColumn1.Width = 137;
            //
            // _gridColumn2
            //
            _gridColumn2.Caption = StringTable.GetString(-1571686492);
            _gridColumn2.FieldName = StringTable.GetString(-1571686474);
            _gridColumn2.MinWidth = 37;
            _gridColumn2.Name = StringTable.GetString(-1571686838);
            _gridColumn2.Visible = true;
            _gridColumn2.VisibleIndex = 1;
            _gridColumn2.Width = 137;
            //
            // _gridColumn3
            //
            _gridColumn3.Caption = StringTable.GetString(-1571686825);
            _gridColumn3.DisplayFormat.FormatString = StringTable.GetString(-1571686803);
            _gridColumn3.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            _gridColumn3.FieldName = StringTable.GetString(-1571686786);
            _gridColumn3.MinWidth = 37;
            _gridColumn3.Name = StringTable.GetString(-1571686793);
            _gridColumn3.ToolTip = StringTable.GetString(-1571686907);
            _gridColumn3.Width = 137;
            //
            // _gridColumn4
            //
            _gridColumn4.Caption = StringTable.GetString(-1571686891);
            _gridColumn4.FieldName = StringTable.GetString(-1571686870);
            _gridColumn4.MinWidth = 37;
            _gridColumn4.Name = StringTable.GetString(-1571686850);
            _gridColumn4.Visible = true;
            _gridColumn4.VisibleIndex = 2;
            _gridColumn4.Width = 137;
            //
            // _gridColumn5
            //
            _gridColumn5.Caption = StringTable.GetString(-1571686891);
            _gridColumn5.DisplayFormat.FormatString = StringTable.GetString(-1571686803);
            _gridColumn5.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            _gridColumn5.FieldName = StringTable.GetString(-1571686891);
            _gridColumn5.MinWidth = 37;
            _gridColumn5.Name = StringTable.GetString(-1571686713);
            _gridColumn5.ToolTip = StringTable.GetString(-1571686703);
            _gridColumn5.Width = 137;
            //
            // _gridColumn6
            //
            _gridColumn6.Caption = StringTable.GetString(-1571686662);
            _gridColumn6.DisplayFormat.FormatString = StringTable.GetString(-1571686775);
            _gridColumn6.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            _gridColumn6.FieldName = StringTable.GetString(-1571686756);
            _gridColumn6.MinWidth = 37;
            _gridColumn6.Name = StringTable.GetString(-1571686746);
            _gridColumn6.Visible = true;
            _gridColumn6.VisibleIndex = 5;
            _gridColumn6.Width = 137;
            //
            // _gridColumn7
            //
            _gridColumn7.Caption = StringTable.GetString(-1571688114);
            _gridColumn7.DisplayFormat.FormatString = StringTable.GetString(-1571687153);
            _gridColumn7.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            _gridColumn7.FieldName = StringTable.GetString(-1571688100);
            _gridColumn7.MinWidth = 37;
            _gridColumn7.Name = StringTable.GetString(-1571688083);
            _gridColumn7.ToolTip = StringTable.GetString(-1571688072);
            _gridColumn7.Visible = true;
            _gridColumn7.VisibleIndex = 4;
            _gridColumn7.Width = 137;
            //
            // _gridColumn8
            //
            _gridColumn8.Caption = StringTable.GetString(-1571688186);
            _gridColumn8.DisplayFormat.FormatString = StringTable.GetString(-1571687153);
            _gridColumn8.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            _gridColumn8.FieldName = StringTable.GetString(-1571688162);
            _gridColumn8.MinWidth = 37;
            _gridColumn8.Name = StringTable.GetString(-1571688174);
            _gridColumn8.OptionsColumn.AllowEdit = false;
            _gridColumn8.OptionsColumn.ReadOnly = true;
            _gridColumn8.ToolTip = StringTable.GetString(-1571688153);
            _gridColumn8.Visible = true;
            _gridColumn8.VisibleIndex = 7;
            _gridColumn8.Width = 137;
            //
            // _gridColumn9
            //
            _gridColumn9.Caption = StringTable.GetString(-1571688142);
            _gridColumn9.DisplayFormat.FormatString = StringTable.GetString(-1571687153);
            _gridColumn9.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            _gridColumn9.FieldName = StringTable.GetString(-1571687990);
            _gridColumn9.MinWidth = 37;
            _gridColumn9.Name = StringTable.GetString(-1571687970);
            _gridColumn9.OptionsColumn.AllowEdit = false;
            _gridColumn9.OptionsColumn.ReadOnly = true;
            _gridColumn9.ToolTip = StringTable.GetString(-1571687981);
            _gridColumn9.Visible = true;
            _gridColumn9.VisibleIndex = 6;
            _gridColumn9.Width = 137;
            //
            // _gridColumn10
            //
            _gridColumn10.Caption = StringTable.GetString(-1571687937);
            _gridColumn10.DisplayFormat.FormatString = StringTable.GetString(-1571687153);
            _gridColumn10.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            _gridColumn10.FieldName = StringTable.GetString(-1571687945);
            _gridColumn10.MinWidth = 37;
            _gridColumn10.Name = StringTable.GetString(-1571688054);
            _gridColumn10.OptionsColumn.AllowEdit = false;
            _gridColumn10.OptionsColumn.ReadOnly = true;
            _gridColumn10.ToolTip = StringTable.GetString(-1571688033);
            _gridColumn10.Visible = true;
            _gridColumn10.VisibleIndex = 8;
            _gridColumn10.Width = 137;
            //
            // _gridColumn11
            //
            _gridColumn11.Caption = StringTable.GetString(-1571688030);
            _gridColumn11.DisplayFormat.FormatString = StringTable.GetString(-1571687153);
            _gridColumn11.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            _gridColumn11.FieldName = StringTable.GetString(-1571688010);
            _gridColumn11.MinWidth = 37;
            _gridColumn11.Name = StringTable.GetString(-1571688375);
            _gridColumn11.OptionsColumn.AllowEdit = false;
            _gridColumn11.OptionsColumn.ReadOnly = true;
            _gridColumn11.ToolTip = StringTable.GetString(-1571688337);
            _gridColumn11.Visible = true;
            _gridColumn11.VisibleIndex = 9;
            _gridColumn11.Width = 137;
            //
            // _repositoryItemComboBox1
            //
            _repositoryItemComboBox1.AutoHeight = false;
            _repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            _repositoryItemComboBox1.Name = StringTable.GetString(-1571688331);
            //
            // LineSetupUserControl
            //
            AutoScaleDimensions = new SizeF(11F, 24F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_tabControl);
            Controls.Add(_headerPanel);
            Controls.Add(_buttonPanel);
            Margin = new Padding(6);
            Name = StringTable.GetString(-1571688443);
            Size = new Size(1084, 827);
            _headerPanel.ResumeLayout(false);
            _headerTableLayoutPanel.ResumeLayout(false);
            _headerTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(_setupPegIDComboBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_pegTypeComboBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_backSightPegIDComboBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_workplaceComboBox.Properties)).EndInit();
            _buttonPanel.ResumeLayout(false);
            _commentsTabPage.ResumeLayout(false);
            _backsightTabPage.ResumeLayout(false);
            _backsightCheckTableLayoutPanel.ResumeLayout(false);
            _backsightCheckTableLayoutPanel.PerformLayout();
            _verticalAngleTableLayoutPanel.ResumeLayout(false);
            _verticalAngleTableLayoutPanel.PerformLayout();
            _tabControl.ResumeLayout(false);
            _pegsTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(_pegList)).EndInit();
            _pegListContextMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(_gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_repositoryItemComboBox1)).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
