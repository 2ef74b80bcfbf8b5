/*
 * Edits one tape-offset survey job: a grid of offset entries, the job's two end points and tape
 * positions, and preview graphics drawn into the host container's view. The job comes in through
 * the OffsetJob property, which binds the numeric inputs to it, and SetContainer then supplies the
 * graphics, peg data and tolerances; UpdateDrawing does nothing until both are present. Every edit
 * calls UpdateDrawing, which keeps one graphic element per drawn item, stored in private fields or
 * in each entry's Tag and HeightTag, and replaces it in place. EraseBaseline removes all of those
 * elements when the editor is dismissed, while btnOK_Click and btnEndJoinPeg_Click write points to
 * a chosen layer or store the job through PegServices.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Survey.MineModellerSurveyCalcs;
using BrireLix.Spatial;
using BrireLix.Survey.MineModellerGAL;
using BrireLix.Survey.MineModellerDAL;
using BrireLix.Survey.MineModellerBLL;
using DevExpress.XtraPrinting;
using DevExpress.LookAndFeel;

namespace BrireLix.Survey.MineModeller
{
	public partial class ucOffsets : UserControl, IEditorDocument
    {
        /// <summary>
        /// The job being edited. Most handlers read it without a null check, so it must be assigned
        /// before the control is shown or used.
        /// </summary>
        OffsetJob _job;
        /// <summary>
        /// Host editor container; stays null until SetContainer, and UpdateDrawing and
        /// CheckTolerance test for that.
        /// </summary>
        IEditContainer _container;
        DevExpress.XtraGrid.GridControl gridControl1;
        DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        DevExpress.XtraGrid.Columns.GridColumn colStationID;
        DevExpress.XtraGrid.Columns.GridColumn colLeft;
        DevExpress.XtraGrid.Columns.GridColumn colRight;
        DevExpress.XtraGrid.Columns.GridColumn colTapeMeasured;
        DevExpress.XtraGrid.Columns.GridColumn colCumulativeDist;
        DevExpress.XtraGrid.Columns.GridColumn colSlope;
        DevExpress.XtraGrid.Columns.GridColumn colAzimuth;
        DevExpress.XtraGrid.Columns.GridColumn colHeight;
        DevExpress.XtraGrid.Columns.GridColumn colPlainX;
        DevExpress.XtraGrid.Columns.GridColumn colPlainY;
        DevExpress.XtraGrid.Columns.GridColumn colPlainZ;
        /// <summary>
        /// Preview elements owned by this editor, created lazily by UpdateGraphicElement and
        /// removed and disposed by EraseBaseline.
        /// </summary>
        IGraphicElement _startMarkerFixed;
        IGraphicElement _endMarkerFixed;
        IGraphicElement _startMarkerTape;
        IGraphicElement _endMarkerTape;
        /// <summary>
        /// Line from the tape start point to the tape end point, redrawn on every UpdateDrawing.
        /// </summary>
        IGraphicElement _baseline;
        System.ComponentModel.IContainer components;
        Panel panel3;
        Button button1;
        Label label4;
        TableLayoutPanel tableLayoutPanel1;
        Label label17;
        Label label16;
        Label label15;
        NumericUpDown numEndX;
        NumericUpDown numEndY;
        NumericUpDown numEndZ;
        NumericUpDown numEndJoinY;
        NumericUpDown numEndJoinX;
        NumericUpDown numEndJoinZ;
        NumericUpDown numEndJoinTape;
        NumericUpDown numEndTape;
        Label label10;
        Label label9;
        Label label8;
        Label label7;
        DateTimePicker dateTimeJob;
        Label label18;
        TextBox txtSurveyor;
        Label label19;
        Button btnEndJoinPeg;
        DevExpress.XtraGrid.Columns.GridColumn colTapeError;
        DevExpress.XtraEditors.ComboBoxEdit txtEndTapeJoinPeg;
        DevExpress.XtraEditors.ComboBoxEdit txtEndXYZJoinPeg;
        CheckBox chkCheckError;
        CheckBox chkComments;
        DevExpress.XtraGrid.Columns.GridColumn colIndex;
        DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        Button btnCalculate;
        CheckBox chkSelectStart;
        CheckBox chkSelectEnd;
        Label label1;
        ComboBox cmbMeasureFrom;
        Label label5;
        ComboBox cmbLayer;
        PrintingSystem printingSystem1;
        PrintableComponentLink printableComponentLink1;
        Button btnPrint;
        CheckBox chkShowHeight;
        Button btnOK;
        DevExpress.XtraTab.XtraTabControl tabControl1;
        DevExpress.XtraTab.XtraTabPage tabPage1;
        DevExpress.XtraTab.XtraTabPage tabPage2;
        TextBox txtComments;

		public ucOffsets()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            numEndJoinTape.ValueChanged += new EventHandler(Control_ValueChanged);
            numEndTape.ValueChanged += new EventHandler(numEndTape_ValueChanged);
            // Shows the layer name last saved by btnOK_Click or btnEndJoinPeg_Click before
            // SetLayers fills the list.
            cmbLayer.Text = BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().TapeOffsetLayer;
		}

        public BrireLix.Survey.MineModellerSurveyCalcs.OffsetJob OffsetJob
        {
            get
            {
                return _job;
            }
            set
            {
                // Assigning reruns the full grid binding, input binding and redraw in
                // OffsetJobChanged.
                _job = value;
                OffsetJobChanged();
            }
        }

        void OffsetJobChanged()
        {
            // The grid edits the job's Offsets list directly, so pasted or removed rows change the
            // job itself.
            gridControl1.DataSource = _job.Offsets;

            // Restoring the saved index fires cmbMeasureFrom_SelectedIndexChanged when the index
            // changes, and that is how the job gets its MeasureSide here; _job must already be
            // set.
            cmbMeasureFrom.SelectedIndex = BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().OffsetsMeasureFrom;
            // OnPropertyChanged writes each spinner change straight into the job. The upper row of
            // spinners feeds StartX/Y/Z and the lower row feeds EndX/Y/Z.
            numEndX.DataBindings.Add("Value", _job, "StartX", true, DataSourceUpdateMode.OnPropertyChanged);
            numEndY.DataBindings.Add("Value", _job, "StartY", true, DataSourceUpdateMode.OnPropertyChanged);
            numEndZ.DataBindings.Add("Value", _job, "StartZ", true, DataSourceUpdateMode.OnPropertyChanged);
            numEndJoinX.DataBindings.Add("Value", _job, "EndX", true, DataSourceUpdateMode.OnPropertyChanged);
            numEndJoinY.DataBindings.Add("Value", _job, "EndY", true, DataSourceUpdateMode.OnPropertyChanged);
            numEndJoinZ.DataBindings.Add("Value", _job, "EndZ", true, DataSourceUpdateMode.OnPropertyChanged);
            numEndJoinTape.DataBindings.Add("Value", _job, "StartPos", true, DataSourceUpdateMode.OnPropertyChanged);
            numEndTape.DataBindings.Add("Value", _job, "EndPos", true, DataSourceUpdateMode.OnPropertyChanged);

            // A job without a JobID has not been stored yet; only such jobs get editable inputs,
            // pick boxes and an editable grid, and a stored job opens read-only.
            bool newJob = !_job.JobID.HasValue;
            numEndX.Enabled = newJob;
            numEndY.Enabled = newJob;
            numEndZ.Enabled = newJob;
            numEndTape.Enabled = newJob;
            numEndJoinX.Enabled = newJob;
            numEndJoinY.Enabled = newJob;
            numEndJoinZ.Enabled = newJob;
            numEndJoinTape.Enabled = newJob;

            chkSelectStart.Enabled = newJob;
            chkSelectEnd.Enabled = newJob;

            gridView1.OptionsBehavior.ReadOnly = !newJob;
            cmbMeasureFrom.Enabled = newJob;
            txtEndXYZJoinPeg.Enabled = newJob;
            txtEndTapeJoinPeg.Enabled = newJob;

            txtComments.Text = _job.SurveyorComments;

            // Column layout and drawing depend on the checkbox states and the job values just
            // bound, so they run last.
            UpdateColumnVisibility();
            UpdateDrawing();
        }

        private void numEndTape_ValueChanged(object sender, EventArgs e)
        {
            // Passing false only updates the grid caption; the message box is kept for the save
            // buttons.
            CheckTolerance(false);
            UpdateDrawing();
        }

        private void Control_ValueChanged(object sender, EventArgs e)
        {
            CheckTolerance(false);
            UpdateDrawing();
        }

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        public bool Close()
        {
            // Removes every preview element from the view. Close always reports success.
            EraseBaseline();
            return true;
        }

        public bool Save()
        {
            return true;
        }

        public bool CanClose()
        {
            // Only unsaved jobs prompt. Both No and Cancel keep the editor open.
            if (_job.JobID == null)
            {
                if (MessageBox.Show("Unsaved job changes will be lost.\r\nDo you want to close this editor?", "Unsaved changes", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning) != DialogResult.Yes)
                    return false;
            }
            return true;
        }

        void btnPrint_Click(object sender, EventArgs e)
        {
            Print();
        }

        public void Print()
        {
            // The link prints gridControl1 as set in the designer, so the preview shows the grid's
            // current rows and visible columns.
            printableComponentLink1.CreateDocument();
            printableComponentLink1.ShowRibbonPreviewDialog(default(UserLookAndFeel));
        }

        void gridView1_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            UpdateDrawing();
        }

        void gridView1_PopupMenuShowing(object sender, DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventArgs e)
        {
            // Extra items appear only on the row menu and only while the job is unsaved, which
            // matches the grid being read-only for stored jobs.
            if (e.MenuType == DevExpress.XtraGrid.Views.Grid.GridMenuType.Row)
            {
                if (!_job.JobID.HasValue)
                {
                    e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("&Paste Data", new EventHandler(PasteData_Click), ImageResources.GetBitmap69()));
                    e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("&Reverse Selections", new EventHandler(ReverseData_Click), ImageResources.GetBitmap13()));
                }
            }
        }

        void PasteData_Click(object sender, EventArgs e)
        {
            try
            {
                // Designer PasteMode is Append, so clipboard rows are added after the existing
                // entries. Parse or clipboard failures are shown and the grid stays as it was.
                gridView1.PasteFromClipboard();
            }
            catch (Exception exc)
            {
                MessageBox.Show("Error reading from clipboard.\r\n" + exc.Message);
            }
        }

        void ReverseData_Click(object sender, EventArgs e)
        {
            try
            {
                if (MessageBox.Show("Reverse the selected offset entries?", "Reverse Entries", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // Removes every selected row from the job. Indexes are removed from highest to
                    // lowest so each removal leaves the pending lower indexes valid: for selected
                    // rows {1, 3}, 3 goes first and 1 still names the same entry, whereas removing
                    // 1 first would shift the old row 3 to 2.
                    List<int> selectedRows = gridView1.GetSelectedRows().ToList();
                    selectedRows.Sort();
                    selectedRows.Reverse();
                    foreach (int row in selectedRows)
                    {
                        // Each entry's line and height label are taken off the view before the
                        // entry goes, or they would stay drawn with no owner.
                        IGraphicElement ge = (_job.Offsets[row].Tag as IGraphicElement);
                        DeleteGraphicElement(ref ge);
                        IGraphicElement hge = (_job.Offsets[row].HeightTag as IGraphicElement);
                        DeleteGraphicElement(ref hge);

                        _job.Offsets.RemoveAt(row);
                    }
                    UpdateDrawing();
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show("Error reading from clipboard.\r\n" + exc.Message);
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // The preview is erased only if the container agrees to clear its current editor.
            if (_container != null && _container.SetCurrentEditor(null))
            {
                EraseBaseline();
            }
        }

        /// <summary>
        /// Must run after OffsetJob is set, because InitJob and UpdateDrawing both read _job.
        /// </summary>
        public void SetContainer(IEditContainer container)
        {
            _container = container;
            Cursor.Current = Cursors.WaitCursor;
            // The approved-peg list is built once and kept in the shared cache under a fixed key;
            // later editors copy the cached editor properties with Assign instead of scanning
            // every peg row again.
            if (!Cacheing.Cache.ContainsKey(StringTable.ip(-1571684365)))
            {
                // Sorting is off while the items are added and on after, so the list is sorted
                // once rather than on every Add.
                txtEndXYZJoinPeg.Properties.Sorted = false;
                foreach (MineModellerData.PegRow peg in container.Data.Peg.Rows)
                {
                    if (_container.IsPegApproved(peg))
                    {
                        txtEndXYZJoinPeg.Properties.Items.Add(peg.PegID.Trim());
                    }
                }
                txtEndXYZJoinPeg.Properties.Sorted = true;
                Cacheing.Cache[StringTable.ip(-1571684365)] = txtEndXYZJoinPeg.Properties;
            }
            else
            {
                txtEndXYZJoinPeg.Properties.Assign(Cacheing.Cache[StringTable.ip(-1571684365)] as DevExpress.XtraEditors.Repository.RepositoryItem);
            }
            // Both peg boxes offer the same approved pegs.
            txtEndTapeJoinPeg.Properties.Assign(txtEndXYZJoinPeg.Properties);
            IEditContainerFunctions.InitJob(_job, _container);
            txtSurveyor.Text = _job.Surveyor;
            UpdateDrawing();
            Cursor.Current = Cursors.Default;
        }

        private void txtEndXYZJoinPeg_Leave(object sender, EventArgs e)
        {
            // An approved peg fills the upper XYZ spinners, converted by PegToDesignTransform when
            // one exists, and locks them. Unknown or empty text unlocks them for manual or picked
            // entry. Coordinates beyond ±1,000,000,000 exceed the designer's spinner range, and
            // the Value setter throws for them.
            MineModellerData.PegRow peg = _container.LookupApprovedPeg(txtEndXYZJoinPeg.Text.Trim());
            if (peg != null)
            {
                CoordinateTransformation transform = _container.PegToDesignTransform;
                SPoint3D point = new SPoint3D(peg.X, peg.Y, peg.Z);
                if (transform != null)
                {
                    point = transform.Transform3D(point);
                }
                numEndX.Value = (decimal)point.X;
                numEndY.Value = (decimal)point.Y;
                numEndZ.Value = (decimal)point.Z;
                numEndX.Enabled = false;
                numEndY.Enabled = false;
                numEndZ.Enabled = false;
            }
            else
            {
                numEndX.Enabled = true;
                numEndY.Enabled = true;
                numEndZ.Enabled = true;
            }
            UpdateDrawing();
        }

        private void txtEndTapeJoinPeg_Leave(object sender, EventArgs e)
        {
            // Same lookup as txtEndXYZJoinPeg_Leave, but the result goes to the lower EndX/Y/Z
            // spinners.
            MineModellerData.PegRow peg = _container.LookupApprovedPeg(txtEndTapeJoinPeg.Text.Trim());
            if (peg != null)
            {
                CoordinateTransformation transform = _container.PegToDesignTransform;
                SPoint3D point = new SPoint3D(peg.X, peg.Y, peg.Z);
                if (transform != null)
                {
                    point = transform.Transform3D(point);
                }
                numEndJoinX.Value = (decimal)point.X;
                numEndJoinY.Value = (decimal)point.Y;
                numEndJoinZ.Value = (decimal)point.Z;
                numEndJoinX.Enabled = false;
                numEndJoinY.Enabled = false;
                numEndJoinZ.Enabled = false;
            }
            else
            {
                numEndJoinX.Enabled = true;
                numEndJoinY.Enabled = true;
                numEndJoinZ.Enabled = true;
            }
            UpdateDrawing();
        }

        private void numEndJoinTape_Leave(object sender, EventArgs e)
        {
            UpdateDrawing();
        }

        private void numEndTape_Leave(object sender, EventArgs e)
        {
            UpdateDrawing();
        }

        void UpdateColumnVisibility()
        {
            // Visible indexes are given out in order and -1 hides a column. With both boxes
            // unchecked the order is colIndex 1, Cumulative 2, Azimuth 3, Slope 4. With both
            // checked it runs colIndex 1, Station 2, Left 3, Right 4, Tape 5, Cumulative 6,
            // Azimuth 7, Slope 8, Tape Error 9, Local E/N/RL 10 to 12.
            int index = 1;
            colIndex.VisibleIndex = index++;
            // chkCheckError controls the Station, Left, Right and local coordinate columns.
            if (chkCheckError.Checked)
            {
                colStationID.VisibleIndex = index++;
                colLeft.VisibleIndex = index++;
                colRight.VisibleIndex = index++;
            }
            else
            {
                colStationID.VisibleIndex = -1;
                colLeft.VisibleIndex = -1;
                colRight.VisibleIndex = -1;
            }
            // chkComments controls the measured tape and tape error columns.
            if (chkComments.Checked)
            {
                colTapeMeasured.VisibleIndex = index++;
            }
            else
            {
                colTapeMeasured.VisibleIndex = -1;
            }
            colCumulativeDist.VisibleIndex = index++;
            colAzimuth.VisibleIndex = index++;
            colSlope.VisibleIndex = index++;
            if (chkComments.Checked)
            {
                colTapeError.VisibleIndex = index++;
            }
            else
            {
                colTapeError.VisibleIndex = -1;
            }
            if (chkCheckError.Checked)
            {
                colPlainX.VisibleIndex = index++;
                colPlainY.VisibleIndex = index++;
                colPlainZ.VisibleIndex = index++;
            }
            else
            {
                colPlainX.VisibleIndex = -1;
                colPlainY.VisibleIndex = -1;
                colPlainZ.VisibleIndex = -1;
            }
        }

        private void chkComments_CheckedChanged(object sender, EventArgs e)
        {
            UpdateColumnVisibility();
        }

        private void chkCheckError_CheckedChanged(object sender, EventArgs e)
        {
            UpdateColumnVisibility();
        }

        Geometry StartMarkerFixedGeometry()
        {
            // A full circle (0 to 2π) around the fixed start point, with axes 0.05 times the side
            // and line vectors, turned into a line string for drawing.
            Geometry arc = new ArcZ(_job.StartPoint, _job.SideVector * 0.05, _job.UnitLineVector * 0.05, 0d, 2 * Math.PI, false);
            return arc.ToLineString();
        }

        Geometry StartMarkerTapeGeometry()
        {
            // A closed triangle at the tape start: two corners across the line and a tip 0.05
            // along it. The first point is repeated at the end to close it.
            return new LineStringZ(new SPoint3D[]
            {
                _job.TapeStartPoint - _job.SideVector * 0.05,
                _job.TapeStartPoint + _job.SideVector * 0.05,
                _job.TapeStartPoint + _job.UnitLineVector * 0.05,
                _job.TapeStartPoint - _job.SideVector * 0.05
            });
        }

        Geometry EndMarkerFixedGeometry()
        {
            // Same circle as the start marker, around the fixed end point.
            Geometry arc = new ArcZ(_job.EndPoint, _job.SideVector * 0.05, _job.UnitLineVector * 0.05, 0d, 2 * Math.PI, false);
            return arc.ToLineString();
        }

        Geometry EndMarkerTapeGeometry()
        {
            // A closed square of half-size 0.05 along both vectors around the tape end point, so
            // start and end tape markers can be told apart.
            return new LineStringZ(new SPoint3D[]
            {
                _job.TapeEndPoint - _job.SideVector * 0.05 - _job.UnitLineVector * 0.05,
                _job.TapeEndPoint + _job.SideVector * 0.05 - _job.UnitLineVector * 0.05,
                _job.TapeEndPoint + _job.SideVector * 0.05 + _job.UnitLineVector * 0.05,
                _job.TapeEndPoint - _job.SideVector * 0.05 + _job.UnitLineVector * 0.05,
                _job.TapeEndPoint - _job.SideVector * 0.05 - _job.UnitLineVector * 0.05
            });
        }

        void UpdateDrawing()
        {
            // Before SetContainer there is nothing to draw into. Every change handler relies on
            // this early return.
            if (_container == null)
                return;

            UpdateGraphicElement(ref _baseline, new LineStringZ(new SPoint3D[] { _job.TapeStartPoint, _job.TapeEndPoint }));

            bool showHeight = chkShowHeight.Checked;
            // Height labels are created with the inverse of the active view's transform, computed
            // once for all entries.
            AffineTransform textTransform = _container.Graphics.ViewTransform(BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().ActiveView).Inverse();
            foreach (OffsetEntry entry in _job.Offsets)
            {
                // Each entry keeps its own offset-line element in Tag, so a redraw replaces it
                // rather than adding another copy.
                IGraphicElement element = entry.Tag as IGraphicElement;
                UpdateGraphicElement(ref element, entry.OffsetLine());
                entry.Tag = element;

                if (showHeight && entry.Height.HasValue)
                {
                    IGraphicElement heightElement = entry.HeightTag as IGraphicElement;
                    // Only positive heights get a label. A zero or negative height removes any
                    // existing label and clears HeightTag.
                    if (entry.Height.Value > 0)
                    {
                        IGraphicElement textElement = _container.Graphics.CreateTextElement(entry.TapePoint, entry.Height.Value.ToString("0.000"), textTransform);
                        if (heightElement == null)
                        {
                            _container.Graphics.AddElement(textElement);
                        }
                        else
                        {
                            // If the old label cannot be replaced, the new one is added anyway so
                            // the view still shows the current height.
                            bool replaceFailed = false;
                            try
                            {
                                _container.Graphics.ReplaceElement(heightElement, textElement);
                            }
                            catch (Exception)
                            {
                                replaceFailed = true;
                            }
                            if (replaceFailed)
                            {
                                _container.Graphics.AddElement(textElement);
                            }
                        }
                        entry.HeightTag = textElement;
                    }
                    else if (heightElement != null)
                    {
                        _container.Graphics.RemoveElement(heightElement);
                        entry.HeightTag = null;
                    }
                }
                else
                {
                    // With heights hidden or not set, any old label is removed and disposed.
                    IGraphicElement staleHeight = entry.HeightTag as IGraphicElement;
                    DeleteGraphicElement(ref staleHeight);
                    entry.HeightTag = null;
                }
            }

            // Markers are drawn after the entries, and one Refresh at the end redraws the view for
            // all the changes.
            UpdateGraphicElement(ref _startMarkerFixed, StartMarkerFixedGeometry());
            UpdateGraphicElement(ref _endMarkerFixed, EndMarkerFixedGeometry());
            UpdateGraphicElement(ref _startMarkerTape, StartMarkerTapeGeometry());
            UpdateGraphicElement(ref _endMarkerTape, EndMarkerTapeGeometry());
            _container.Graphics.Refresh(BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().ActiveView);
        }

        void DeleteGraphicElement(ref IGraphicElement element)
        {
            // Setting the reference to null makes repeat calls harmless and lets
            // UpdateGraphicElement create a fresh element next time.
            if (element != null)
            {
                _container.Graphics.RemoveElement(element);
                ((IDisposable)element).Dispose();
                element = null;
            }
        }

        void EraseBaseline()
        {
            // Any failure while clearing is swallowed, so closing the editor cannot be stopped by
            // it. Clearing Tag and HeightTag means a later UpdateDrawing starts from new elements.
            try
            {
                DeleteGraphicElement(ref _baseline);
                foreach (OffsetEntry entry in _job.Offsets)
                {
                    IGraphicElement element = entry.Tag as IGraphicElement;
                    DeleteGraphicElement(ref element);
                    entry.Tag = null;

                    IGraphicElement heightElement = entry.HeightTag as IGraphicElement;
                    DeleteGraphicElement(ref heightElement);
                    entry.HeightTag = null;
                }
                DeleteGraphicElement(ref _startMarkerFixed);
                DeleteGraphicElement(ref _endMarkerFixed);
                DeleteGraphicElement(ref _startMarkerTape);
                DeleteGraphicElement(ref _endMarkerTape);
                _container.Graphics.Refresh(BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().ActiveView);
            }
            catch
            {
            }
        }

        void UpdateGraphicElement(ref IGraphicElement element, Geometry geometry)
        {
            // A null geometry leaves the existing element untouched rather than removing it.
            if (geometry.IsNull)
                return;

            if (element == null)
            {
                element = _container.Graphics.CreateElement(geometry, null);
                _container.Graphics.AddElement(element);
                return;
            }

            // A replacement is tried first. If it throws, the new element is added instead; the
            // old one is disposed in both cases and the reference then points to the new one.
            IGraphicElement newElement = _container.Graphics.CreateElement(geometry, null);
            bool replaceFailed = false;
            try
            {
                _container.Graphics.ReplaceElement(element, newElement);
            }
            catch (Exception)
            {
                replaceFailed = true;
            }
            if (replaceFailed)
            {
                _container.Graphics.AddElement(newElement);
            }
            ((IDisposable)element).Dispose();
            element = newElement;
        }

        private void btnCalculate_Click(object sender, EventArgs e)
        {
            ZoomToJob();
        }

        void ZoomToJob()
        {
            // An empty job has nothing to show, so the view is left as it is.
            BoundingBox bounds = _job.Bounds;
            if (bounds.Empty)
                return;

            // The box is grown by a fixed 2 and then by a factor of 0.3 before zooming, so the job
            // does not fill the view edge to edge.
            bounds.Expand(2d);
            bounds = bounds.ExpandByFactor(0.3);
            _container.Graphics.ZoomTo(BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().ActiveView, bounds.Lower.X, bounds.Lower.Y, bounds.Lower.Z, bounds.Upper.X, bounds.Upper.Y, bounds.Upper.Z);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Checks run in order: at least one offset, then tape tolerance, then a layer name.
            // The first failure shows a message and stops.
            if (_job.Offsets.Count == 0)
            {
                MessageBox.Show(StringTable.ip(-1571742592), StringTable.ip(-1571741880), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            if (!CheckTolerance(true))
                return;

            if (string.IsNullOrEmpty(cmbLayer.Text))
            {
                MessageBox.Show(StringTable.ip(-1571741869), StringTable.ip(-1571697063), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The chosen layer is saved as the default for the next offset editor.
            BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().TapeOffsetLayer = cmbLayer.Text;
            BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().Save();

            IGraphicLayer layer = IEditContainerFunctions.GetGraphicsLayer(_container.Graphics, BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().TapeOffsetLayer);
            bool showHeight = chkShowHeight.Checked;
            AffineTransform textTransform = _container.Graphics.ViewTransform(BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().ActiveView).Inverse();
            // Each entry's left and right points become yellow point elements on the chosen layer;
            // entries with neither add nothing. A height label is added only when heights are
            // shown and the height is positive.
            foreach (OffsetEntry entry in _job.Offsets)
            {
                if (entry.LeftPoint.HasValue)
                {
                    IGraphicElement element = _container.Graphics.CreateElement(new PointZ(entry.LeftPoint.Value), null);
                    element.Layer = layer;
                    element.Color = System.Drawing.Color.Yellow;
                    _container.Graphics.AddElement(element);
                    ((IDisposable)element).Dispose();
                }
                if (entry.RightPoint.HasValue)
                {
                    IGraphicElement element = _container.Graphics.CreateElement(new PointZ(entry.RightPoint.Value), null);
                    element.Layer = layer;
                    element.Color = System.Drawing.Color.Yellow;
                    _container.Graphics.AddElement(element);
                    ((IDisposable)element).Dispose();
                }
                if (showHeight && entry.Height.HasValue && entry.Height.Value > 0)
                {
                    IGraphicElement textElement = _container.Graphics.CreateTextElement(entry.TapePoint, entry.Height.Value.ToString("0.000"), textTransform);
                    textElement.Layer = layer;
                    _container.Graphics.AddElement(textElement);
                }
            }
        }

        private void btnEndJoinPeg_Click(object sender, EventArgs e)
        {
            if (_job.Offsets.Count == 0)
            {
                MessageBox.Show(StringTable.ip(-1571741921), StringTable.ip(-1571741880), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            if (!CheckTolerance(true))
                return;

            if (string.IsNullOrEmpty(cmbLayer.Text))
            {
                MessageBox.Show(StringTable.ip(-1571741869), StringTable.ip(-1571697063), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().TapeOffsetLayer = cmbLayer.Text;
            BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().Save();

            try
            {
                // Stores the job with the container's current group. On failure the message is
                // shown and the editor stays open with its preview.
                new PegServices(_container.Data, _container.GetDAL()).CreateOrUpdateOffsetJob(_job, _container.CurrentGroup);
            }
            catch (Exception exc)
            {
                MessageBox.Show(StringTable.ip(-1571741751) + exc.Message);
                return;
            }

            // After a successful store, the editor is dismissed and its preview erased, as with
            // button1.
            if (_container.SetCurrentEditor(null))
            {
                EraseBaseline();
            }
        }

        bool CheckTolerance(bool showMessage)
        {
            // With no container or no tolerances the check passes. The job fails only when
            // checking is enabled and TapeError is strictly greater than the limit: with a limit
            // of 0.1, an error of 0.1 passes and 0.12 fails.
            ErrorTolerances tolerances = _container != null ? _container.GetErrorTolerances() : null;
            if (tolerances != null && tolerances.CheckTapeOffsetTolerance && _job.TapeError > tolerances.TapeOffsetTolerance)
            {
                // A failing job shows its tape error in the grid caption. A passing one clears the
                // caption, so the caption always reflects the last check.
                gridView1.OptionsView.ShowViewCaption = true;
                gridView1.ViewCaption = StringTable.ip(-1571741721) + _job.TapeError.ToString(StringTable.ip(-1571686803));
                if (showMessage)
                {
                    MessageBox.Show(StringTable.ip(-1571741801) + Environment.NewLine
                        + StringTable.ip(-1571742200) + _job.PointDistance.ToString(StringTable.ip(-1571686803)) + Environment.NewLine
                        + StringTable.ip(-1571742192) + _job.TapeDistance.ToString(StringTable.ip(-1571686803)) + Environment.NewLine
                        + StringTable.ip(-1571692417) + _job.TapeError.ToString(StringTable.ip(-1571686803)) + Environment.NewLine
                        + StringTable.ip(-1571742150) + tolerances.TapeOffsetTolerance.ToString(StringTable.ip(-1571686803)),
                        StringTable.ip(-1571742008), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }
            gridView1.OptionsView.ShowViewCaption = false;
            gridView1.ViewCaption = string.Empty;
            return true;
        }

        private void chkSelectStart_CheckedChanged(object sender, EventArgs e)
        {
            // The two pick boxes exclude each other. Unchecking the other box first runs its
            // handler, which turns point events off, and the EnablePointEvents call below then
            // turns them back on for this box, so the last call wins.
            if (chkSelectStart.Checked && chkSelectEnd.Checked)
                chkSelectEnd.Checked = false;

            if (chkSelectStart.Checked)
            {
                _container.Graphics.EnablePointEvents(StringTable.ip(-1571741983), new PointEventDelegate(Graphics_PointPicked), null);
                return;
            }
            // Unchecking, by hand or after a pick, stops point events.
            _container.Graphics.EnablePointEvents(string.Empty, null, null);
        }

        private void chkSelectEnd_CheckedChanged(object sender, EventArgs e)
        {
            if (chkSelectEnd.Checked && chkSelectStart.Checked)
                chkSelectStart.Checked = false;

            if (chkSelectEnd.Checked)
            {
                _container.Graphics.EnablePointEvents(StringTable.ip(-1571742060), new PointEventDelegate(Graphics_PointPicked), null);
                return;
            }
            _container.Graphics.EnablePointEvents(string.Empty, null, null);
        }

        void Graphics_PointPicked(IGraphics graphics, PointEventArgs e)
        {
            // A picked point fills the upper XYZ spinners when the start box is ticked, or the
            // lower ones when the end box is ticked. Unticking the box afterwards turns point
            // events off through its CheckedChanged handler, so each tick allows one pick.
            if (chkSelectStart.Checked)
            {
                numEndX.Value = Convert.ToDecimal(e.X);
                numEndY.Value = Convert.ToDecimal(e.Y);
                numEndZ.Value = Convert.ToDecimal(e.Z);
                txtEndXYZJoinPeg.Text = StringTable.ip(-1571732770);
                chkSelectStart.Checked = false;
                return;
            }
            if (chkSelectEnd.Checked)
            {
                numEndJoinX.Value = Convert.ToDecimal(e.X);
                numEndJoinY.Value = Convert.ToDecimal(e.Y);
                numEndJoinZ.Value = Convert.ToDecimal(e.Z);
                txtEndTapeJoinPeg.Text = StringTable.ip(-1571732781);
                chkSelectEnd.Checked = false;
            }
        }

        private void cmbMeasureFrom_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The list index is cast directly to the enum, so the order of the items Job, Start of
            // Job and Closest Survey must match MeasureSideEnum. The grid is refreshed because its
            // computed values depend on the side.
            _job.MeasureSide = (OffsetJob.MeasureSideEnum)cmbMeasureFrom.SelectedIndex;
            gridView1.RefreshData();
            BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().OffsetsMeasureFrom = cmbMeasureFrom.SelectedIndex;
            BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().Save();
        }
        
        public void SetLayers(IGraphics graphics)
        {
            // The list is rebuilt from the graphics layers each time, then the saved layer name is
            // put back as text even if no such layer exists.
            cmbLayer.Items.Clear();
            for (int i = 0; i < graphics.Layers.Count; i++)
            {
                cmbLayer.Items.Add(graphics.Layers[i].Name);
            }
            cmbLayer.Text = BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().TapeOffsetLayer;
        }

        private void chkShowHeight_CheckedChanged(object sender, EventArgs e)
        {
            // Only the grid column changes here; labels in the drawing follow on the next
            // UpdateDrawing.
            colHeight.Visible = chkShowHeight.Checked;
        }

        private void ucJob_Load(object sender, EventArgs e)
        {
            // Frames the job in the active view when the control is first shown.
            ZoomToJob();
        }

        #region Comments

        private void txtComments_TextChanged(object sender, EventArgs e)
        {
            // Comments go straight into the job on each keystroke; no separate save step copies
            // them.
            _job.SurveyorComments = txtComments.Text;
        }

        #endregion
    }
}
