/*
 * A user control that lists survey pegs in a grid and acts on the selected rows through a context
 * menu: it can pan or zoom a graphics view, export, print, plot, start a re-survey, copy pegs to
 * another peg group, trace a backsight chain and delete pegs. The peg table arrives through Data,
 * and everything else (model data, data access, graphics views, the current group and its
 * projection, admin checks) comes from the IEditContainer given to SetContainer, so that call must
 * come before any menu action is used. Several grid columns are unbound and are filled per cell by
 * gridView_CustomUnboundColumnData, from the peg row or from the XML stored on its job row. The
 * grid layout is saved to and restored from the registry under a fixed key.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BrireLix.Survey.MineModellerDAL;
using BrireLix.Survey.MineModellerSurveyCalcs;
using BrireLix.Spatial;
using DevExpress.XtraGrid.Columns;

namespace BrireLix.Survey.MineModeller
{
    public partial class ucPegs : UserControl
    {
        /// <summary>
        /// Stays null until SetContainer runs. Nearly every menu handler dereferences it without a
        /// check.
        /// </summary>
        IEditContainer editContainer = null;
        /// <summary>
        /// Registry key for the saved grid layout. Changing it makes RestoreLayout read a different
        /// location, so layouts saved under the old key are no longer picked up.
        /// </summary>
        string layoutRegistryKey = "ucPegsFormat0.1";

        public ucPegs()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores the container and refreshes the projection text at once, because that text
        /// depends on the container's current group projection.
        /// </summary>
        public void SetContainer(IEditContainer ic)
        {
            editContainer = ic;
            UpdatePegProj();
        }

        /// <summary>
        /// The getter returns null when the grid's data source is anything other than a
        /// PegDataTable. The setter refreshes the projection label after rebinding.
        /// </summary>
        public MineModellerData.PegDataTable Data
        {
            get { return gridControl.DataSource as MineModellerData.PegDataTable; }
            set 
            { 
                gridControl.DataSource = value;
                UpdatePegProj();
            }
        }

        /// <summary>
        /// Shows "&lt;None&gt;" when there is no container, when the WKT is null or empty, when
        /// GetInfo returns null, or when the projection is named "Local Mine Correspondence". In
        /// every other case it shows the projection's name.
        /// </summary>
        public void UpdatePegProj()
        {
            string projectionName = "<None>";
            if (editContainer != null)
            {
                string projectionWkt = editContainer.CurrentGroupProjectionWKT;
                if (!String.IsNullOrEmpty(projectionWkt))
                {
                    CoordinateTransformation.CoordinateSystemData info = BrireLix.Spatial.CoordinateTransformation.GetInfo(projectionWkt);
                    if (info != null && info.Name != "Local Mine Correspondence")
                    {
                        projectionName = info.Name;
                    }
                }
            }
            projectionTextBox.Text = projectionName;
        }

        /// <summary>
        /// Zooms the active view to a box around the selected pegs, after moving each peg into
        /// design coordinates when a peg-to-design transform exists. The active view must already
        /// be open. The message numbers views from 1, so ActiveView 0 is reported as "View 1".
        /// </summary>
        private void zoomToMenuItem_Click(object sender, EventArgs e)
        {
            int activeView = Properties.Settings.GetInstance().ActiveView;
            if (!editContainer.Graphics.IsOpen(activeView))
            {
                System.Windows.Forms.MessageBox.Show("First plot the points to  the current window (View " + (activeView + 1) + ")");
                return;
            }
            int[] selectedRows = gridView.GetSelectedRows();

            // The box starts as BoundingBox.Null and grows by union with each point.
            BoundingBox bounds = BoundingBox.Null;
            CoordinateTransformation transform = editContainer.PegToDesignTransform;
            foreach (int rowHandle in selectedRows)
            {
                DataRowView rowView = gridView.GetRow(rowHandle) as DataRowView;
                SPoint3D point = new SPoint3D(Convert.ToDouble(rowView["SX"]),
                    Convert.ToDouble(rowView["SY"]), Convert.ToDouble(rowView["GradeElevation"]));
                if (transform != null)
                {
                    point = transform.Transform3D(point);
                }

                bounds.UnionWithSPoint3D(point);
            }
            // Two enlargements follow: a fixed Expand(2), then a proportional 0.3 factor.
            bounds = bounds.Expand(2); // for single point zoom
            bounds = bounds.ExpandByFactor(0.3);
            // Sets a floor on the box size. If Size() comes out as 10, the factor passed is 25 /
            // 10 = 2.5.
            if (bounds.Size() < 25)
            {
                bounds = bounds.ExpandByFactor(25 / bounds.Size());
            }
            // The lower Z is passed as 0 rather than bounds.Lower.Z.
            editContainer.Graphics.ZoomTo(activeView, bounds.Lower.X, bounds.Lower.Y, 0, bounds.Upper.X, bounds.Upper.Y, bounds.Upper.Z);
        }

        /// <summary>
        /// Pans the active view to the mean of the selected pegs' SX, SY and GradeElevation. For
        /// two pegs with SX 100 and 110, x becomes 105. With no rows selected, the sums stay 0 and
        /// the pan goes to the origin, passed through the transform if there is one.
        /// </summary>
        private void panToMenuItem_Click(object sender, EventArgs e)
        {
            int[] selectedRows = gridView.GetSelectedRows();
            double x = 0;
            double y = 0;
            double z = 0;
            foreach (int rowHandle in selectedRows)
            {
                DataRowView rowView = gridView.GetRow(rowHandle) as DataRowView;
                x += Convert.ToDouble(rowView["SX"]);
                y += Convert.ToDouble(rowView["SY"]);
                z += Convert.ToDouble(rowView["GradeElevation"]);
            }
            // The length check keeps the division from running on an empty selection.
            if (selectedRows.Length != 0)
            {
                x /= selectedRows.Length;
                y /= selectedRows.Length;
                z /= selectedRows.Length;
            }
            // The averaging happens in peg coordinates, and only the centre point is transformed,
            // in the same way zoomToMenuItem_Click transforms each peg into design coordinates.
            CoordinateTransformation transform = editContainer.PegToDesignTransform;
            if (transform != null)
            {
                SPoint3D centre = new SPoint3D(x, y, z);
                centre = transform.Transform3D(centre);
                x = centre.X;
                y = centre.Y;
                z = centre.Z;
            }
            editContainer.Graphics.PanTo(Properties.Settings.GetInstance().ActiveView, x, y, z);
        }

        /// <summary>
        /// Starts a join job at the single selected peg, using its stored X, Y and Z rather than
        /// the SX and SY columns, and makes a new ucJoin the container's current editor.
        /// </summary>
        private void lookForBacksightMenuItem_Click(object sender, EventArgs e)
        {
            int[] selectedRows = gridView.GetSelectedRows();
            if (selectedRows == null || selectedRows.Length == 0)
            {
                return;
            }
            if (selectedRows.Length > 1)
            {
                System.Windows.Forms.MessageBox.Show("This operation works for single points only");
                return;
            }

            MineModellerData.PegRow pegRow = (gridView.GetRow(selectedRows[0]) as DataRowView).Row as MineModellerData.PegRow;

            JoinJob job = new JoinJob();
            job.StartPointName = pegRow.PegID;
            job.StartX = pegRow.X;
            job.StartY = pegRow.Y;
            job.StartZ = pegRow.Z;

            ucJoin joinEditor = new ucJoin();
            joinEditor.Job = job;
            editContainer.SetCurrentEditor(joinEditor);
        }

        /// <summary>
        /// Collects every job that produced a result for the selected peg and asks the main control
        /// to select those jobs through a filter expression. The dictionary serves as a set, so job
        /// IDs 7, 7 and 12 give "jobid in (7,12)".
        /// </summary>
        private void resurveySelectedMenuItem_Click(object sender, EventArgs e)
        {
            int[] selectedRows = gridView.GetSelectedRows();
            if (selectedRows == null || selectedRows.Length == 0)
            {
                return;
            }
            if (selectedRows.Length > 1)
            {
                System.Windows.Forms.MessageBox.Show("This operation works for single points only");
                return;
            }

            string pegId = ((gridView.GetRow(selectedRows[0]) as DataRowView).Row as MineModellerData.PegRow).PegID;
            Dictionary<int, int> jobIds = new Dictionary<int, int>();
            // Scans every PegJobResult row in the container's data, across all groups, and matches
            // on PegID alone.
            foreach (MineModellerData.PegJobResultRow pjrr in editContainer.Data.PegJobResult.Rows)
            {
                if (pjrr.PegID == pegId)
                {
                    jobIds[pjrr.PegJobID] = 0;// store jobID
                }
            }
            StringBuilder sb = new StringBuilder();
            foreach (int jobId in jobIds.Keys)
            {
                if (sb.Length > 0)
                {
                    sb.Append(',');
                }
                sb.Append(jobId.ToString());
            }

            (editContainer as ucMain).SelectPegJob("jobid in (" + sb.ToString() + ")");
        }

        /// <summary>
        /// Opens the selected peg in the new-edit path as a one-item PegList. The admin prompt
        /// appears only when the OnlyAdminCanResurvey setting is on, and it runs before the
        /// selection is checked.
        /// </summary>
        private void newResurveyMenuItem_Click(object sender, EventArgs e)
        {
            if (editContainer.GetSettings().OnlyAdminCanResurvey && !editContainer.TryAdmin(null))
            {
                return;
            }

            int[] selectedRows = gridView.GetSelectedRows();
            if (selectedRows == null || selectedRows.Length == 0)
            {
                return;
            }
            if (selectedRows.Length > 1)
            {
                System.Windows.Forms.MessageBox.Show("This operation works for single points only");
                return;
            }

            MineModellerData.PegRow pegRow = (gridView.GetRow(selectedRows[0]) as DataRowView).Row as MineModellerData.PegRow;
            PegList pegs = new PegList();
            Peg peg = new Peg();
            pegs.Add(peg);// only 1 value

            // Each nullable column is tested with its Is...Null method before it is read, because
            // a typed DataRow accessor throws on a DBNull value. Null columns become null on the
            // Peg.
            if (pegRow.IsFloorElevationNull())
            {
                peg.FloorElevation = null;
            }
            else
            {
                peg.FloorElevation = pegRow.FloorElevation;
            }
            if (pegRow.IsGradeElevationNull())
            {
                peg.GradeElevation = null;
            }
            else
            {
                peg.GradeElevation = pegRow.GradeElevation;
            }
            if (pegRow.IsReefElevationNull())
            {
                peg.ReefElevation = null;
            }
            else
            {
                peg.ReefElevation = pegRow.ReefElevation;
            }
            if (pegRow.IsBackSightPegIDNull())
            {
                peg.BacksightPegID = null;
            }
            else
            {
                peg.BacksightPegID = pegRow.BackSightPegID;
            }
            peg.Location = new SPoint3D(pegRow.X, pegRow.Y, pegRow.Z);
            peg.Name = pegRow.PegID;
            peg.PegGroup = pegRow.PegGroupCode;
            peg.PegType = pegRow.PegTypeCode;
            // When WorkplaceID is null, Workplace keeps whatever default the new Peg has.
            if (!pegRow.IsWorkplaceIDNull())
            {
                peg.Workplace = pegRow.WorkplaceID;
            }

            (editContainer as ucMain).HandleNewEditPegs(pegs);
        }

        /// <summary>
        /// Sends the grid view, with its current filter and layout, to Export.ExportToExcel.
        /// </summary>
        private void excelWorksheetMenuItem_Click(object sender, EventArgs e)
        {
            Export.ExportToExcel(gridView);
        }

        /// <summary>
        /// Offers every column caption for CSV export, prefilled with the last choices. The choices
        /// are written back to settings and saved only when the dialog returns OK, so Cancel leaves
        /// them unchanged.
        /// </summary>
        private void excelFileMenuItem_Click(object sender, EventArgs e)
        {
            BrireLix.Survey.MineModeller.Forms.frmExportCsv exportForm = new Forms.frmExportCsv();
            List<string> columnCaptions = new List<string>();
            foreach (DevExpress.XtraGrid.Columns.GridColumn gc in gridView.Columns)
            {
                columnCaptions.Add(gc.Caption);
            }
            exportForm.AllowedColumns = columnCaptions;
            exportForm.ChosenColumns = Properties.Settings.GetInstance().LastCsvPegColumns.Cast<string>();
            exportForm.Headers = Properties.Settings.GetInstance().LastCsvPegHeaderOn;
            exportForm.Delimeter = Properties.Settings.GetInstance().LastCsvPegDelimeter;
            exportForm.FileName = Properties.Settings.GetInstance().LastCsvPegFile;
            exportForm.OutputZerosForMissing = Properties.Settings.GetInstance().LastExportZerosIfMissing;
            exportForm.NumBacksights = Properties.Settings.GetInstance().LastNumBacksights;
            if (exportForm.ShowDialog(this) == DialogResult.OK)
            {
                Export.ExportToCsv(gridView, exportForm.ChosenColumns, exportForm.Headers, exportForm.Delimeter, exportForm.FileName,
                   exportForm.OutputZerosForMissing, exportForm.NumBacksights, editContainer);
                // Clears the stored column list before refilling it, so it matches the new choice
                // exactly and does not add to the old one.
                Properties.Settings.GetInstance().LastCsvPegColumns.Clear();
                Properties.Settings.GetInstance().LastCsvPegColumns.AddRange(exportForm.ChosenColumns.ToArray());
                Properties.Settings.GetInstance().LastCsvPegHeaderOn = exportForm.Headers;
                Properties.Settings.GetInstance().LastCsvPegDelimeter = exportForm.Delimeter;
                Properties.Settings.GetInstance().LastCsvPegFile = exportForm.FileName;
                Properties.Settings.GetInstance().LastExportZerosIfMissing = exportForm.OutputZerosForMissing;
                Properties.Settings.GetInstance().LastNumBacksights = exportForm.NumBacksights;
                Properties.Settings.GetInstance().Save();
            }
        }

        /// <summary>
        /// Plots the pegs in the grid view to the screen through the shared helper, passing null
        /// for the last argument.
        /// </summary>
        private void plotToScreenMenuItem_Click(object sender, EventArgs e)
        {
            IEditContainerFunctions.PlotPegs(gridView, editContainer, null);
        }

        private void plotOptionsMenuItem_Click(object sender, EventArgs e)
        {
            SetPlotOptions();
        }

        /// <summary>
        /// Opens plot style settings for the peg type of the first selected row only. A selection
        /// that covers several peg types still edits only that first type.
        /// </summary>
        private void SetPlotOptions()
        {
            int[] selectedRows = gridView.GetSelectedRows();
            if (selectedRows == null || selectedRows.Length == 0)
            {
                System.Windows.Forms.MessageBox.Show("Highlight all rows to plot",
                    "Plot Style Choice", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            object row = gridView.GetRow(selectedRows[0]);

            // The type test skips rows that are not DataRowView, so nothing happens in that case.
            if (row is DataRowView)
            {
                MineModellerData.PegRow pegRow = (row as DataRowView).Row as MineModellerData.PegRow;
                IEditContainerFunctions.SetPegTypePlotPars(pegRow.PegTypeRow, editContainer);
            }
        }

        private void convertCoordinatesMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Rebuilds the conversion submenu each time Export opens, with one item for each peg group
        /// other than the current one. Clearing first keeps items and click handlers from piling up
        /// on every opening. Each item's Tag carries the group code that
        /// convertToGroupMenuItem_Click reads.
        /// </summary>
        private void exportMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            convertCoordinatesMenuItem.DropDownItems.Clear();
            foreach (MineModellerData.PegGroupRow pg in editContainer.Data.PegGroup.Rows)
            {
                if (pg.PegGroupCode != editContainer.CurrentGroup)
                {
                    ToolStripMenuItem groupItem = convertCoordinatesMenuItem.DropDownItems.Add(pg.PegGroupName) as ToolStripMenuItem;
                    groupItem.Tag = pg.PegGroupCode;
                    groupItem.Click += new EventHandler(this.convertToGroupMenuItem_Click);
                }
            }
        }

        /// <summary>
        /// Copies the selected pegs into the group chosen from the submenu, leaving the originals
        /// alone. Only a Yes answer goes ahead; No and Cancel both return.
        /// </summary>
        private void convertToGroupMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem groupItem = sender as ToolStripMenuItem;
            string targetGroup = groupItem.Tag.ToString();
            int[] selectedRows = gridView.GetSelectedRows();
            if (selectedRows == null || selectedRows.Length == 0)
            {
                System.Windows.Forms.MessageBox.Show("You must select some points to convert first");
                return;
            }
            if (System.Windows.Forms.MessageBox.Show("This will create a duplicate of each of the selected points using the " +
                groupItem.Text + " peg group with no efect on the point you selected.  Do you wish to proceed?", string.Empty, MessageBoxButtons.YesNoCancel)
                != DialogResult.Yes)
            {
                return;
            }
            try
            {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                // load data
                MineModellerData targetData = Utilities.CloneWithMetadata(editContainer.Data);
                IMineModellerDataAccess dataAccess = editContainer.GetDAL();
                dataAccess.LoadPegData(targetData, targetGroup);
                // save changes
                List<Peg> pegs = new List<Peg>();
                foreach (int rowHandle in selectedRows)
                {
                    MineModellerData.PegRow pegRow = (gridView.GetRow(rowHandle) as DataRowView).Row as MineModellerData.PegRow;
                    Peg peg = new Peg();
                    if (!pegRow.IsBackSightPegIDNull())
                    {
                        peg.BacksightPegID = pegRow.BackSightPegID;
                    }
                    if (!pegRow.IsFloorElevationNull())
                    {
                        peg.FloorElevation = pegRow.FloorElevation;
                    }
                    if (!pegRow.IsGradeElevationNull())
                    {
                        peg.GradeElevation = pegRow.GradeElevation;
                    }
                    // Uses the stored X, Y and Z, so the copy keeps the peg's raw coordinates.
                    peg.Location = new SPoint3D(pegRow.X, pegRow.Y, pegRow.Z); // NOT SX, SY
                    peg.Name = pegRow.PegID;
                    peg.PegGroup = targetGroup; // give it the new peg group
                    peg.PegType = pegRow.PegTypeCode;
                    if (!pegRow.IsReefElevationNull())
                    {
                        peg.ReefElevation = pegRow.ReefElevation;
                    }
                    if (!pegRow.IsWorkplaceIDNull())
                    {
                        peg.Workplace = pegRow.WorkplaceID;
                    }
                    pegs.Add(peg);
                }
                // The job is filled from the container's defaults and then approved by its own
                // surveyor.
                SurveyJob job = new SurveyJob();
                IEditContainerFunctions.InitJob(job, editContainer);
                job.Approved = job.Surveyor;
                job.Description = "Converted Pegs";
                job.Type = "Converted Pegs";
                // pegs[0] always exists here, because an empty selection returned earlier, and its
                // PegGroup equals targetGroup. Any failure is reported in a message box, and the
                // finally block restores the cursor.
                new BrireLix.Survey.MineModellerBLL.PegServices(targetData, dataAccess).CreateOrUpdatePeg(pegs, job, pegs[0].PegGroup, false);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Unable to save results: " + ex.Message);
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Passes the selected peg rows to the main control's peg variance editor. The container
        /// must be a ucMain for this call.
        /// </summary>
        private void copySelectedMenuItem_Click(object sender, EventArgs e)
        {
            int[] selectedRows = gridView.GetSelectedRows();
            if (selectedRows == null || selectedRows.Length == 0)
            {
                System.Windows.Forms.MessageBox.Show("Please select some points (and only those points) to copy");
                return;
            }
            List<MineModellerData.PegRow> pegRows = new List<MineModellerData.PegRow>();
            foreach (int rowHandle in selectedRows)
            {
                MineModellerData.PegRow pegRow = (gridView.GetRow(rowHandle) as DataRowView).Row as MineModellerData.PegRow;
                pegRows.Add(pegRow);
            }

            (editContainer as ucMain).ShowPegVarianceEditor(pegRows);
        }

        /// <summary>
        /// Filters the grid down to the selected peg plus the pegs reached by following its
        /// backsight links, and labels the group panel with the starting peg.
        /// </summary>
        private void showPegsForJobMenuItem_Click(object sender, EventArgs e)
        {
            int[] selectedRows = gridView.GetSelectedRows();
            if (selectedRows == null || selectedRows.Length == 0)
            {
                return;
            }
            if (selectedRows.Length > 1)
            {
                System.Windows.Forms.MessageBox.Show("This operation works for single points only");
                return;
            }

            MineModellerData.PegRow pegRow = (gridView.GetRow(selectedRows[0]) as DataRowView).Row as MineModellerData.PegRow;
            StringBuilder sb = new StringBuilder();
            // IDs are quoted for the filter expression, with single quotes doubled, so O'Neil
            // becomes 'O''Neil'.
            sb.Append('\'');
            sb.Append(pegRow.PegID.Replace("'", "''"));
            sb.Append('\'');
            // work backwards
            MineModellerData.PegRow current = pegRow;
            // This walks the backsight chain from the chosen peg. The walk stops at a null or
            // blank backsight, or when the backsight is not found in the current group. A chain
            // that loops back on itself stops when it reaches a peg it has already visited.
            HashSet<string> visitedPegIds = new HashSet<string>();
            while (current != null && !current.IsBackSightPegIDNull())
            {
                if (!visitedPegIds.Add(current.PegID))
                {
                    break;
                }
                string backsightId = current.BackSightPegID.Trim();
                if (backsightId == string.Empty)
                {
                    break;
                }
                sb.Append(',');
                sb.Append('\'');
                sb.Append(backsightId.Replace("'", "''"));
                sb.Append('\'');
                // The next peg is looked up in the container's current group only. The lookup uses
                // the untrimmed backsight ID, while the trimmed ID is what went into the filter
                // string.
                current = Data.FindByPegGroupCodePegID(editContainer.CurrentGroup, current.BackSightPegID);
            }

            // now use as filter and group string
            gridView.ActiveFilterString = "PegID in (" + sb.ToString() + ")";
            // Enabling the filter shows only the collected IDs. GroupPanelText is set after the
            // filter, so the reset in gridView_ColumnFilterChanged does not wipe out the caption
            // for this change.
            gridView.ActiveFilterEnabled = true;
            gridView.GroupPanelText = "Pegs for job " + pegRow.PegID;
        }

        /// <summary>
        /// Any later filter edit removes the "Pegs for job" caption, since that caption no longer
        /// describes the rows shown.
        /// </summary>
        private void gridView_ColumnFilterChanged(object sender, EventArgs e)
        {
            gridView.GroupPanelText = string.Empty; // reset on filter change
        }

        /// <summary>
        /// Deletes the selected pegs together with the job they came in with, under a new job
        /// recorded against the logged-in user. Admin rights are required every time, unlike new
        /// re-surveys, which depend on a setting.
        /// </summary>
        private void deleteSelectedMenuItem_Click(object sender, EventArgs e)
        {
            if (!editContainer.TryAdmin(null))
            {
                return;
            }
            int[] selectedRows = gridView.GetSelectedRows();
            if (selectedRows == null || selectedRows.Length == 0)
            {
                return;
            }
            if (System.Windows.Forms.MessageBox.Show("This will delete the selected peg(s) and the job they came in with and will reset all postions and processing in the model! Do you wish to proceed?", "Delete pegs and job", System.Windows.Forms.MessageBoxButtons.YesNoCancel) != System.Windows.Forms.DialogResult.Yes)
            {
                return;
            }
            try
            {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                SurveyJob job;
                job = new SurveyJob();
                job.Description = "Deleted pegs and job";
                job.Type = "Deleted pegs and job";
                job.Surveyor = frmLogin.CurrentFullUserName();
                job.Approved = job.Surveyor;
                BrireLix.Survey.MineModellerBLL.PegServices mos = new BrireLix.Survey.MineModellerBLL.PegServices(editContainer.Data, editContainer.GetDAL());
                List<Peg> pegsToRemove = new List<Peg>();
                // Each row is turned into a Peg through PegServices.FromRow, so DeletePegs gets
                // the same shape of object that the BLL builds elsewhere.
                foreach (int i in selectedRows)
                {
                    var peg = (gridView.GetRow(i) as DataRowView).Row as MineModellerData.PegRow;
                    pegsToRemove.Add(BrireLix.Survey.MineModellerBLL.PegServices.FromRow(peg));
                }
                mos.DeletePegs(pegsToRemove, job);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Delete operation failed: " + ex.Message);
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Supplies values for the unbound columns. Northing and Easting come from a Peg built from
        /// the row, with colNorthing taking peg.SX and colEasting taking peg.SY. The other unbound
        /// columns come from the peg's job row: colType takes JobDate, while colFieldBook, colPage
        /// and colDate take FieldBook, FieldBookPage and Surveyor from the parsed job.
        /// </summary>
        private void gridView_CustomUnboundColumnData(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs e)
        {
            if (e.IsGetData)
            {
                MineModellerData.PegRow pegRow = (e.Row as DataRowView).Row as MineModellerData.PegRow;
                if (e.Column == colNorthing || e.Column == colEasting)
                {
                    Peg peg = BrireLix.Survey.MineModellerBLL.PegServices.FromRow(pegRow);
                    if (e.Column == colNorthing)
                    {
                        e.Value = peg.SX;
                    }
                    else
                    {
                        e.Value = peg.SY;
                    }
                }
                else
                {
                    // When no job row matches the peg's JobID, e.Value is left unset and the cell
                    // shows empty.
                    MineModellerData.PegJobRow jobRow = editContainer.Data.PegJob.FindByJobID(pegRow.JobID);
                    if(jobRow != null)
                    {
                        // The job XML is parsed again for every cell requested. When parsing
                        // yields null, only colType, which reads the row directly, gets a value.
                        SurveyJob job = SurveyJob.FromXmlString(jobRow.JobData);
                        if (e.Column == colType)
                        {
                            e.Value = jobRow.JobDate;
                        }
                        else if (e.Column == colFieldBook)
                        {
                            if (job != null)
                            {
                                e.Value = job.FieldBook;
                            }
                        }
                        else if (e.Column == colPage)
                        {
                            if (job != null)
                            {
                                e.Value = job.FieldBookPage;
                            }
                        }
                        else if (e.Column == colDate)
                        {
                            if (job != null)
                            {
                                e.Value = job.Surveyor;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Call this after the grid has columns. The best fit gives each column a working width
        /// before the saved layout is applied over it.
        /// </summary>
        public void RestoreLayout()
        {
            gridView.BestFitColumns(); // needed to size the column so it will take subsequent resizes
            gridView.RestoreLayoutFromRegistry(layoutRegistryKey);
        }

        /// <summary>
        /// Writes the current column layout under the same registry key that RestoreLayout reads.
        /// </summary>
        public void SaveLayout()
        {
            gridView.SaveLayoutToRegistry(layoutRegistryKey);
        }

        private void printMenuItem_Click(object sender, EventArgs e)
        {
            Print();
        }

        /// <summary>
        /// Builds the printable document from the grid and opens the ribbon preview. The view's
        /// PrintSelectedRowsOnly option limits the output to the selected rows.
        /// </summary>
        public void Print()
        {
            printableComponentLink.CreateDocument();
            printableComponentLink.ShowRibbonPreview(null);
        }

        private void printPreviewMenuItem_Click(object sender, EventArgs e)
        {
            PrintPegJob();
        }

        /// <summary>
        /// Works from the focused row, not the whole selection, and prints the job record of that
        /// peg's parent PegJob row. The message appears when no data row has focus.
        /// </summary>
        private void PrintPegJob()
        {
            DataRow currentRow = gridView.GetFocusedDataRow();
            if (currentRow == null)
            {
                System.Windows.Forms.MessageBox.Show("Highlight the pegs from which you would like a record",
                    "Peg Set", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            MineModellerData.PegRow currentPeg = currentRow as MineModellerData.PegRow;
            if (currentPeg != null && currentPeg.PegJobRow != null)
            {
                IEditContainerFunctions.PrintPegJobFromRow(currentPeg.PegJobRow, editContainer, this);
            }
        }
        /// <summary>
        /// Gives every column a number format with "." as the decimal separator, so the "f" display
        /// format shows a point whatever the system culture is. This runs again each time the data
        /// source changes.
        /// </summary>
        private void gridControl_DataSourceChanged(object sender, EventArgs e)
        {
            foreach (GridColumn col in gridView.Columns)
            {
                col.DisplayFormat.Format = new System.Globalization.NumberFormatInfo() { NumberDecimalSeparator = ".", CurrencyDecimalSeparator = "." };
            }
        }
    }
}
