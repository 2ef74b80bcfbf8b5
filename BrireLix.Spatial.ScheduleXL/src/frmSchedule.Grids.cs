/*
 * Builds and formats the grids of the schedule form, and routes its ribbon, menu and editor events
 * to the rebuild, export, dependency and drawing routines. RebuildResourceGrid regenerates every
 * column and band of bandedView from a fresh ProjectSchedule.ResourceTable, grouping columns into
 * bands by the category code of each property descriptor. Column header menus store the clicked
 * column in TemplateColumn, and the formatting handlers then copy the detail editors' tooltip,
 * colours and format string onto that column. The dependency commands read direction, duration and
 * lag from the ribbon editors, change project.DataTable and then refresh the scene.
 * DrawDependencyArrows paints predecessor arrows with the shared arrowPen and arrowSize.
 */
using DevExpress.Utils.Extensions;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.BandedGrid.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGantt;
using DevExpress.XtraPrinting;
using DevExpress.XtraTab;
using BrireLix.Schedule.Core;
using BrireLix.Spatial.VU;
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BrireLix.Spatial.ScheduleXL
{
    public partial class frmSchedule : RibbonForm
    {
        #region UI Events.

        /// <summary>
        /// Rebuilds bandedView from scratch on every call, so any column formatting applied by hand
        /// since the last rebuild is lost.
        /// </summary>
        private void RebuildResourceGrid()
        {
            // The grid is unbound and its columns and bands are cleared first, so no old column
            // stays bound to a field of the new table.
            bandedGrid.DataSource = null;
            bandedView.Columns.Clear();
            bandedView.Bands.Clear();

            BandedGridColumn column;
            GridBand band = null;

            // The table is built from the current schedule plus five lists of chosen field and
            // attribute names. Its property descriptors, read below, decide which columns exist
            // and in what order.
            ProjectSchedule.ResourceTable dataSource = new ProjectSchedule.ResourceTable(
                project.CurrentSchedule,
                GetCalendarFieldNames(),
                GetCalendarAttributeNames(),
                GetResourceFieldNames(),
                GetResourceAttributeNames(),
                GetTaskFieldNames());
            // BeginUpdate holds layout and redraw until the EndUpdate after binding, so the view
            // lays out once rather than once per added column.
            bandedView.BeginUpdate();
            band = null;
            // band tracks the band created most recently. A new band is added only when a
            // descriptor's category differs from that band's caption, so one category shares a
            // band only across consecutive descriptors. Descriptors in the order Resource,
            // Resource, Task, Resource give three bands: Resource, Task and a second Resource.
            foreach (ProjectSchedule.ResourceTablePropertyDescriptor pd in dataSource.GetItemProperties(null))
            {
                column = bandedView.Columns.Add();
                column.Visible = true;
                column.FieldName = pd.PropertyName;
                column.AbsoluteIndex = bandedView.Columns.Count;

                // Floating-point and decimal properties get a four-decimal numeric format and a
                // Sum summary on the same field. For example, 1234.5 shows as 1,234.5000 under an
                // English culture.
                if (pd.PropertyType == typeof(double) || pd.PropertyType == typeof(float) || pd.PropertyType == typeof(decimal))
                {
                    column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                    column.DisplayFormat.FormatString = "n4";

                    GridColumnSummaryItem summaryItem = column.Summary.Add();
                    summaryItem.SetSummary(DevExpress.Data.SummaryItemType.Sum, "Sum={0}");
                    summaryItem.FieldName = pd.PropertyName;
                }

                // pd.Column carries the category code: -3 for resource fields, -2 for calendar
                // attributes, -1 for task fields, and any other value for a time-span column whose
                // band caption comes from pd.BandName. The differing name prefixes keep column
                // names apart when two categories expose the same property name.
                if (pd.Column == -3)
                {
                    column.Name = "Resource_" + pd.PropertyName;
                    if (band == null || band.Caption != "Resource")
                    {
                        band = bandedView.Bands.Add();
                        band.Caption = "Resource";
                    }
                    column.OwnerBand = band;
                    column.Caption = pd.PropName;
                    column.Tag = "Resource";
                }
                else if (pd.Column == -2)
                {
                    column.Name = "Assignment_" + pd.PropertyName;
                    if (band == null || band.Caption != "Calendar")
                    {
                        band = bandedView.Bands.Add();
                        band.Caption = "Calendar";
                    }

                    column.OwnerBand = band;
                    // Calendar columns are captioned by attribute name, unlike resource and task
                    // columns, which use the property name.
                    column.Caption = pd.AttrName;
                    column.Tag = "Assignment";
                }
                else if (pd.Column == -1)
                {
                    column.Name = "TaskAssignment_" + pd.PropertyName;
                    if (band == null || band.Caption != "Task")
                    {
                        band = bandedView.Bands.Add();
                        band.Caption = "Task";
                    }

                    column.OwnerBand = band;
                    column.Caption = pd.PropName;
                    column.Tag = "TaskAssignment";
                }
                else
                {
                    // Time-span columns take the property name as caption and fall back to the
                    // attribute name. When both are empty, the default caption is left in place.
                    column.Name = "TimeSpan_" + pd.PropertyName;
                    if (pd.PropName != string.Empty)
                    {
                        column.Caption = pd.PropName;
                    }
                    else if (pd.AttrName != string.Empty)
                    {
                        column.Caption = pd.AttrName;
                    }

                    // Here the comparison is with pd.BandName, so every change of band name
                    // between consecutive descriptors opens a new band, even when the name was
                    // used earlier.
                    if (band == null || band.Caption != pd.BandName)
                    {
                        band = bandedView.Bands.Add();
                        band.Caption = pd.BandName;
                    }

                    column.OwnerBand = band;
                }
            }

            // Binding happens after all columns exist, so their FieldName values map onto the
            // table's properties when the view loads. EndUpdate then triggers the single layout.
            bandedGrid.DataSource = dataSource;
            bandedView.EndUpdate();

            // Runs after the view is rebound, so it sees the new columns and their Sum items.
            UpdateSummaryCaption();
        }

        /// <summary>
        /// Each of the four resource-change handlers rebuilds the schedule grid, not the banded
        /// resource grid that the handlers further down rebuild.
        /// </summary>
        private void OnResourceChangedA(object sender, EventArgs e)
        {
            RebuildScheduleGrid();
        }

        private void OnResourceChangedB(object sender, EventArgs e)
        {
            RebuildScheduleGrid();
        }

        private void OnResourceChangedC(object sender, EventArgs e)
        {
            RebuildScheduleGrid();
        }

        private void OnResourceChangedD(object sender, EventArgs e)
        {
            RebuildScheduleGrid();
        }

        /// <summary>
        /// Each of these rebuild handlers regenerates the banded resource grid from the current
        /// schedule and discards its existing columns.
        /// </summary>
        private void OnRebuildRequested(object sender, EventArgs e)
        {
            RebuildResourceGrid();
        }

        private void OnRebuildRequestedAlt(object sender, EventArgs e)
        {
            RebuildResourceGrid();
        }

        /// <summary>
        /// Reloading the grid here also resets any column formats back to the defaults set in
        /// RebuildResourceGrid.
        /// </summary>
        private void OnRebuildAfterChange(object sender, EventArgs e)
        {
            // Reload the grid
            RebuildResourceGrid();
        }

        private void OnRebuildAfterChangeAlt(object sender, EventArgs e)
        {
            RebuildResourceGrid();
        }

        /// <summary>
        /// A column format change rebuilds the whole resource grid, so every column returns to the
        /// defaults set in RebuildResourceGrid.
        /// </summary>
        private void OnRefreshColumnFormat(object sender, EventArgs e)
        {
            RebuildResourceGrid();
        }

        /// <summary>
        /// Header format edits only reapply the detail editors to TemplateColumn; no grid is
        /// rebuilt.
        /// </summary>
        private void OnRefreshHeaderFormat(object sender, EventArgs e)
        {
            RefreshSelectedColumn();
        }

        private void OnRefreshHeaderFormatAlt(object sender, EventArgs e)
        {
            RefreshSelectedColumn();
        }

        private void OnRefreshHeaderFormatB(object sender, EventArgs e)
        {
            RefreshSelectedColumn();
        }

        /// <summary>
        /// The editor is cleared before reapplying, so the cleared foreground colour is pushed onto
        /// the column header.
        /// </summary>
        private void OnHeaderForeColorReset(object sender, EventArgs e)
        {
            detailColourEdit.Clear();
            RefreshSelectedColumn();
        }

        /// <summary>
        /// The same pattern as the foreground reset, applied to the header back colour editor.
        /// </summary>
        private void OnHeaderBackColorReset(object sender, EventArgs e)
        {
            detailSecondColourEdit.Clear();
            RefreshSelectedColumn();
        }

        /// <summary>
        /// Reapplies the format, then refreshes bandedGridView's data so its cells are redrawn with
        /// the new display format.
        /// </summary>
        private void OnRefreshBandedView(object sender, EventArgs e)
        {
            RefreshSelectedColumn();
            bandedGridView.RefreshData();
        }

        /// <summary>
        /// Works on TemplateColumn, which the column header menus set. A menu opened on a band
        /// header sets it to null, and then nothing changes here.
        /// </summary>
        private void RefreshSelectedColumn()
        {
            ApplyColumnFormat(TemplateColumn);
        }

        /// <summary>
        /// Copies the detail panel onto the column. The name text becomes the tooltip, and the two
        /// colour editors set the header fore and back colours. The format editor's value becomes
        /// the display format string, or an empty string when no format is chosen.
        /// </summary>
        private void ApplyColumnFormat(GridColumn focusedGridColumn)
        {
            if (focusedGridColumn == null)
                return;

            focusedGridColumn.ToolTip = detailNameEdit.Text;
            focusedGridColumn.AppearanceHeader.ForeColor = detailColourEdit.Color;
            focusedGridColumn.AppearanceHeader.BackColor = detailSecondColourEdit.Color;
            focusedGridColumn.DisplayFormat.FormatString = formatLookUpEdit.EditValue?.ToString() ?? string.Empty;
        }

        /// <summary>
        /// Raised by the flyout panel. Removes each column of TemplateColumn's view for which
        /// IsDuplicateColumn returns true. BeginUpdate and EndUpdate bracket the removals so the
        /// view relays out once, and the finally block keeps EndUpdate paired with BeginUpdate even
        /// if a removal throws.
        /// </summary>
        private void ApplyToMatchingColumns(object sender, DevExpress.Utils.FlyoutPanelEventArgs e)
        {
            if (TemplateColumn != null)
            {
                try
                {
                    TemplateColumn.View.BeginUpdate();
                    TemplateColumn.View.Columns.Where(IsDuplicateColumn).ForEach(RemoveColumn);
                }
                finally
                {
                    TemplateColumn.View.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Column header menu for the grid view. The clicked column becomes TemplateColumn and gets
        /// an Edit Column item at the top. Column freeze items are added only for non-banded hit
        /// info. When no column is hit, the band under the cursor is offered its own freeze items
        /// instead.
        /// </summary>
        private void OnGridPopupMenu(object sender, PopupMenuShowingEventArgs e)
        {
            if (e.MenuType == GridMenuType.Column)
            {
                TemplateColumn = e.HitInfo.Column;
                if (TemplateColumn != null)
                {
                    e.Menu.Items.Insert(0, new DevExpress.Utils.Menu.DXMenuItem("Edit Column", new EventHandler(On_GridView_Config)));
                    if (!(e.HitInfo is BandedGridHitInfo))
                    {
                        // A frozen column offers only Unfreeze, and an unfrozen one offers a
                        // Freeze submenu with Left, Right and Far. BeginGroup puts a separator
                        // before the item.
                        if (TemplateColumn.Fixed != DevExpress.XtraGrid.Columns.FixedStyle.None)
                        {
                            e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Unfreeze", new EventHandler(mnu_grd_Unfreeze)) { BeginGroup = true });
                        }
                        else
                        {
                            DevExpress.Utils.Menu.DXSubMenuItem fix_menu = new DevExpress.Utils.Menu.DXSubMenuItem("Freeze") { BeginGroup = true };
                            fix_menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Left", new EventHandler(mnu_grd_FreezeLeft)));
                            fix_menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Right", new EventHandler(mnu_grd_FreezeRight)));
                            fix_menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Far", new EventHandler(mnu_grd_FreezeFar)));
                            e.Menu.Items.Add(fix_menu);
                        }
                    }
                }
                else
                {
                    // Reached when no column was hit, so TemplateColumn is now null. If the hit
                    // info is not banded or names no band, the menu gets no extra items.
                    GridBand computer = (e.HitInfo as BandedGridHitInfo)?.Band;
                    if (computer == null)
                        return;

                    if (computer.Fixed != DevExpress.XtraGrid.Columns.FixedStyle.None)
                    {
                        // The lambda captures the band, so the handler acts on the band that was
                        // under the cursor when the menu opened. That band reaches the handler as
                        // a third argument.
                        e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Unfreeze", new EventHandler((s, ev) =>
                        {
                            mnu_grd_BandUnfreeze(s, ev, computer);
                        })) { BeginGroup = true });
                    }
                    else
                    {
                        DevExpress.Utils.Menu.DXSubMenuItem fix_menu = new DevExpress.Utils.Menu.DXSubMenuItem("Freeze") { BeginGroup = true };
                        fix_menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Left", new EventHandler((s, ev) =>
                        {
                            mnu_grd_BandFreezeLeft(s, ev, computer);
                        })));
                        fix_menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Right", new EventHandler((s, ev) =>
                        {
                            mnu_grd_BandFreezeRight(s, ev, computer);
                        })));
                        fix_menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Far", new EventHandler((s, ev) =>
                        {
                            mnu_grd_BandFreezeFar(s, ev, computer);
                        })));
                        e.Menu.Items.Add(fix_menu);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same menu logic as OnGridPopupMenu, attached to the banded view. Both handlers
        /// write the shared TemplateColumn, so the menu opened last decides which column later
        /// format edits apply to.
        /// </summary>
        private void OnBandedPopupMenu(object sender, PopupMenuShowingEventArgs e)
        {
            if (e.MenuType == GridMenuType.Column)
            {
                TemplateColumn = e.HitInfo.Column;
                if (TemplateColumn != null)
                {
                    e.Menu.Items.Insert(0, new DevExpress.Utils.Menu.DXMenuItem("Edit Column", new EventHandler(On_GridView_Config)));
                    if (!(e.HitInfo is BandedGridHitInfo))
                    {
                        if (TemplateColumn.Fixed != DevExpress.XtraGrid.Columns.FixedStyle.None)
                        {
                            e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Unfreeze", new EventHandler(mnu_grd_Unfreeze)) { BeginGroup = true });
                        }
                        else
                        {
                            DevExpress.Utils.Menu.DXSubMenuItem fix_menu = new DevExpress.Utils.Menu.DXSubMenuItem("Freeze") { BeginGroup = true };
                            fix_menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Left", new EventHandler(mnu_grd_FreezeLeft)));
                            fix_menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Right", new EventHandler(mnu_grd_FreezeRight)));
                            fix_menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Far", new EventHandler(mnu_grd_FreezeFar)));
                            e.Menu.Items.Add(fix_menu);
                        }
                    }
                }
                else
                {
                    GridBand computer = (e.HitInfo as BandedGridHitInfo)?.Band;
                    if (computer == null)
                        return;

                    if (computer.Fixed != DevExpress.XtraGrid.Columns.FixedStyle.None)
                    {
                        e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Unfreeze", new EventHandler((s, ev) =>
                        {
                            mnu_grd_BandUnfreeze(s, ev, computer);
                        })) { BeginGroup = true });
                    }
                    else
                    {
                        DevExpress.Utils.Menu.DXSubMenuItem fix_menu = new DevExpress.Utils.Menu.DXSubMenuItem("Freeze") { BeginGroup = true };
                        fix_menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Left", new EventHandler((s, ev) =>
                        {
                            mnu_grd_BandFreezeLeft(s, ev, computer);
                        })));
                        fix_menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Right", new EventHandler((s, ev) =>
                        {
                            mnu_grd_BandFreezeRight(s, ev, computer);
                        })));
                        fix_menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Far", new EventHandler((s, ev) =>
                        {
                            mnu_grd_BandFreezeFar(s, ev, computer);
                        })));
                        e.Menu.Items.Add(fix_menu);
                    }
                }
            }
        }

        /// <summary>
        /// Asks for a file name, then exports the view on the selected tab. The Gantt branch casts
        /// exportOptions with as to the class for target, so callers pair the two, as the four
        /// click handlers below do.
        /// </summary>
        private void ExportActiveView(ExportTarget target, ExportOptionsBase exportOptions)
        {
            // Ask user for file name
            SaveFileDialog saveFrm = null;
            string titleCaption = string.Empty;
            string defaultExtension = string.Empty;
            string titleFilter = string.Empty;
            // The CSV and All files entries are appended to every filter. For Xlsx the filter
            // becomes Xlsx (*.xlsx)|*.xlsx|CSV files (*.csv)|*.csv|All files (*.*)|*.*. Choosing
            // another entry changes only the file name; the format written still follows target.
            string cvsFilter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*";

            switch (target)
            {
                case ExportTarget.Csv:
                    {
                        titleCaption = "Export Table To Csv";
                        defaultExtension = "csv";
                        titleFilter = "Csv";
                        break;
                    }
                case ExportTarget.Xlsx:
                    {
                        titleCaption = "Export Table To Xlsx";
                        defaultExtension = "xlsx";
                        titleFilter = "Xlsx";
                        break;
                    }
                case ExportTarget.Pdf:
                    {
                        titleCaption = "Export Table To Pdf";
                        defaultExtension = "pdf";
                        titleFilter = "PDF 97 - 2003 files";
                        break;
                    }
                case ExportTarget.Docx:
                    {
                        titleCaption = "Export Table To Docx";
                        defaultExtension = "docx";
                        titleFilter = "Microsoft Word Document";
                        break;
                    }
            }
            saveFrm = new SaveFileDialog { Title = titleCaption, DefaultExt = defaultExtension, Filter = titleFilter + " (*." + defaultExtension + ")|*." + defaultExtension + "|" + cvsFilter };
            // Nothing is exported when the dialog is cancelled.
            if (saveFrm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    // The Gantt control has its own typed export methods, while the grid tabs all
                    // go through each view's Export call with target and the base options. A
                    // selected tab that matches none of these pages writes nothing and shows no
                    // message.
                    if (mainTabs.SelectedTabPage == ganttTabPage)
                    {
                        switch (target)
                        {
                            case ExportTarget.Csv:
                                {
                                    ganttControl.ExportToCsv(saveFrm.FileName, exportOptions as CsvExportOptions);
                                    break;
                                }
                            case ExportTarget.Xlsx:
                                {
                                    ganttControl.ExportToXlsx(saveFrm.FileName, exportOptions as XlsxExportOptions);
                                    break;
                                }
                            case ExportTarget.Pdf:
                                {
                                    ganttControl.ExportToPdf(saveFrm.FileName, exportOptions as PdfExportOptions);
                                    break;
                                }
                            case ExportTarget.Docx:
                                {
                                    ganttControl.ExportToDocx(saveFrm.FileName, exportOptions as DocxExportOptions);
                                    break;
                                }
                        }
                    }
                    else if (mainTabs.SelectedTabPage == dataPage)
                    {
                        calendarView.Export(target, saveFrm.FileName, exportOptions);
                    }
                    else if (mainTabs.SelectedTabPage == tasksPage)
                    {
                        calendarGridView2.Export(target, saveFrm.FileName, exportOptions);
                    }
                    else if (mainTabs.SelectedTabPage == bandedGridTabPage)
                    {
                        bandedGridView.Export(target, saveFrm.FileName, exportOptions);
                    }
                    else if (mainTabs.SelectedTabPage == discountPage)
                    {
                        resourceView.Export(target, saveFrm.FileName, exportOptions);
                    }
                    else if (mainTabs.SelectedTabPage == bandedPage)
                    {
                        bandedView.Export(target, saveFrm.FileName, exportOptions);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the export is shown with its message in an error box and
                    // does not propagate to the ribbon.
                    System.Windows.Forms.MessageBox.Show(ex.Message, "Export Table", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Each ribbon button pairs its target with a new options object of the matching class.
        /// </summary>
        private void OnExportXlsxClicked(object sender, ItemClickEventArgs e) => ExportActiveView(ExportTarget.Xlsx, new XlsxExportOptions());
        private void OnExportCsvClicked(object sender, ItemClickEventArgs e) => ExportActiveView(ExportTarget.Csv, new CsvExportOptions());
        private void OnExportPdfClicked(object sender, ItemClickEventArgs e) => ExportActiveView(ExportTarget.Pdf, new PdfExportOptions());
        private void OnExportDocxClicked(object sender, ItemClickEventArgs e) => ExportActiveView(ExportTarget.Docx, new DocxExportOptions());

        /// <summary>
        /// Adds the item only to row context menus and leaves column and other menus as they are.
        /// Clicking it runs DeleteSelectedTaskTypes.
        /// </summary>
        private void AddExtraMenuItem(object sender, PopupMenuShowingEventArgs e)
        {
            if (e.MenuType == GridMenuType.Row)
            {
                e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Export Resource Table", new EventHandler(DeleteSelectedTaskTypes), ResourceImages.GetBitmapResourceFive()));
            }
        }

        /// <summary>
        /// Clearing first keeps repeated loads from duplicating entries. The items are the task
        /// type IDs, in project.TaskTypes order.
        /// </summary>
        private void LoadTaskTypes()
        {
            arrowStyleRepository.Items.Clear();
            var tt = project.TaskTypes.Select(x => x.ID).ToArray();
            arrowStyleRepository.Items.AddRange(tt);
        }

        /// <summary>
        /// Custom draw for Gantt task bars. The node's row object is used as an index into
        /// project.Tasks only when it is an int. Other row objects, tasks with no type and an empty
        /// colour are left to the control's default drawing.
        /// </summary>
        private void ColourTaskBars(object sender, CustomDrawTaskEventArgs e)
        {
            var taskId = ganttControl.GetRow(e.Node.Id);
            if (taskId is int t)
            {
                var task = project.Tasks[t];
                if (task?.TaskType?.Colour != null)
                {
                    if (task.TaskType.Colour != Color.Empty)
                    {
                        // DefaultDraw paints the bar with the changed back colour, and Handled
                        // stops the control from drawing it again over the result.
                        e.Appearance.BackColor = task.TaskType.Colour;
                        e.DefaultDraw();
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// On Yes, copies the text of the active scene's ViewYVector into coordinateEdit, which
        /// ParseCoordinateEdit later reads as the direction. No or Cancel leaves the editor
        /// unchanged.
        /// </summary>
        private void OnResetViewClicked(object sender, ItemClickEventArgs e)
        {
            if (MessageBox.Show("This command will update the status of all selected activities in the 3D model. Do you wish to proceed?", "Update Status", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning) == DialogResult.Yes)
                coordinateEdit.EditValue = addin.Host.SceneManager.ActiveScene.ViewYVector.ToString();
        }

        /// <summary>
        /// Reads the direction from coordinateEdit. It throws on empty or whitespace text and on
        /// text that SPoint3D.FromString rejects. OnCreateDependenciesClicked calls it inside its
        /// try block, so the message appears in that method's error box.
        /// </summary>
        private SPoint3D ParseCoordinateEdit()
        {
            var dir = coordinateEdit.EditValue?.ToString();
            if (string.IsNullOrWhiteSpace(dir))
                throw new Exception("Node direction approach is not defined.");

            var pos = new SPoint3D();
            if (!pos.FromString(new StringParser(dir)))
                throw new Exception("Node direction approach is not valid.");

            return pos;
        }

        /// <summary>
        /// Stores the point as its ToString text in the same editor that ParseCoordinateEdit reads.
        /// </summary>
        private void SetCoordinateEdit(SPoint3D spd)
        {
            coordinateEdit.EditValue = spd.ToString();
        }

        private double GetDurationValue()
        {
            return Convert.ToDouble(durationEdit.EditValue);
        }

        private void SetDurationValue(double duration)
        {
            durationEdit.EditValue = duration;
        }

        private double GetLagValue()
        {
            return Convert.ToDouble(lagEdit.EditValue);
        }

        private void SetLagValue(double lag)
        {
            lagEdit.EditValue = lag;
        }

        /// <summary>
        /// Clears predecessors on the selected geometries. It first checks that a table is loaded,
        /// that at least one geometry is selected and that the user answers Yes. FirstOrDefault
        /// only tests for a first element, and SelectedGeometries is called again to do the work.
        /// </summary>
        private void OnApplyGeometryFlagsClicked(object sender, ItemClickEventArgs e)
        {
            if (project.DataTable == null)
            {
                MessageBox.Show("No schedule loaded.", "Update Node Predecessors", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (project.DataTable.SelectedGeometries().FirstOrDefault() == null)
            {
                MessageBox.Show("No selected activity rows.", "Update Predecessors", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (MessageBox.Show("This command will clear the predecessors of all selected activities in the 3D model. Do you wish to proceed?", "Clear Predecessors", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning) != DialogResult.Yes)
                return;

            try
            {
                // The wait cursor is restored in finally, whether the work succeeds or throws.
                Cursor.Current = Cursors.WaitCursor;

                // ClearGeometryPredecessors runs once per selected geometry, and then the scene's
                // dynamics are refreshed so the view redraws from the changed data. The null
                // checks skip the refresh when there is no host scene manager.
                project.DataTable.SelectedGeometries().ForEach(ClearGeometryPredecessors);

                if (addin?.Host?.SceneManager != null)
                {
                    addin.Host.SceneManager.RefreshDynamics(null);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Precedence Relationship Failure", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Uses the same checks and confirmation as the clear command, then builds dependencies for
        /// the predecessors column from the direction, duration and lag editors.
        /// </summary>
        private void OnCreateDependenciesClicked(object sender, ItemClickEventArgs e)
        {
            if (project.DataTable == null)
            {
                MessageBox.Show("No schedule loaded.", "Update Node Predecessors", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (project.DataTable.SelectedGeometries().FirstOrDefault() == null)
            {
                MessageBox.Show("No selected activity rows.", "Update Predecessors", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (MessageBox.Show("This command will update the predecessors of all selected activities in the 3D model. Do you wish to proceed?", "Update Predecessors", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning) != DialogResult.Yes)
                return;

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // Arguments are evaluated left to right before CreateDependencies runs. A bad
                // direction or a non-numeric duration or lag therefore throws before the table is
                // touched and lands in the catch below.
                project.DataTable.CreateDependencies(project.PredecessorsColumn, ParseCoordinateEdit(), GetDurationValue(), GetLagValue(), true);

                if (addin?.Host?.SceneManager != null)
                {
                    addin.Host.SceneManager.RefreshDynamics(null);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Precedence Relationship Failure", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Draws predecessor arrows in screen space, but only when printGridlinesItem is checked
        /// and a table is loaded. Each row's predecessors column holds space-separated IDs, each
        /// looked up with Rows.Find, so the table needs a primary key. IDs with no matching row or
        /// no geometry are skipped. Only the dependent row's geometry must be visible.
        /// </summary>
        private void DrawDependencyArrows(SpatialVUScene s, Graphics gr)
        {
            if (printGridlinesItem.Checked && project.DataTable != null)
            {
                // Used for drawing the Predecessor relationship lines
                foreach (DataRow row in project.DataTable.AsEnumerable())
                {
                    object o = row[project.PredecessorsColumn];
                    if (o != DBNull.Value)
                    {
                        Geometry gThis = row.GetGeometry();

                        if (gThis != null && gThis.Visible)
                        {
                            Point pntThis = s.WorldCoordsToScreen(gThis.Centroid().UnderlyingPoint);
                            // Splitting on single spaces yields empty entries for doubled or
                            // leading spaces, and the IsNullOrEmpty check skips them.
                            string[] children = o.ToString().Split(new char[] { ' ' }) as string[];
                            foreach (string gId in children)
                            {
                                if (!string.IsNullOrEmpty(gId))
                                {
                                    DataRow rowPred = project.DataTable.Rows.Find(gId);

                                    if (rowPred != null)
                                    {
                                        Geometry gPred = rowPred.GetGeometry();

                                        if (gPred != null)
                                        {
                                            Point pntPred = s.WorldCoordsToScreen(gPred.Centroid().UnderlyingPoint);

                                            // The line runs from this row's centroid to the
                                            // predecessor's centroid, and the head is drawn at the
                                            // predecessor end.
                                            gr.DrawLine(arrowPen, pntThis, pntPred);

                                            // The unit vector from the predecessor toward this
                                            // node is scaled to arrowSize, rotated 45 degrees each
                                            // way and added to the predecessor point to give the
                                            // two barb ends. With the predecessor at (100,100),
                                            // this node at (200,100) and arrowSize 10, the vector
                                            // is (10,0), so the barbs end near (107,107) and
                                            // (107,93).
                                            SPoint2D vRelationPrepr = new SPoint2D(pntThis.X - pntPred.X, pntThis.Y - pntPred.Y).Normalize() * arrowSize;
                                            SPoint2D vHeadR = vRelationPrepr.RotateDegrees(45) + new SPoint2D(pntPred.X, pntPred.Y);
                                            SPoint2D vHeadL = vRelationPrepr.RotateDegrees(-45) + new SPoint2D(pntPred.X, pntPred.Y);

                                            // Barb ends are truncated to whole pixels by the int
                                            // casts.
                                            gr.DrawLine(arrowPen, pntPred, new Point((int)vHeadR.X, (int)vHeadR.Y));
                                            gr.DrawLine(arrowPen, pntPred, new Point((int)vHeadL.X, (int)vHeadL.Y));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the scene's dynamics on request, when a host scene manager exists.
        /// </summary>
        private void OnRefreshSceneClicked(object sender, ItemClickEventArgs e)
        {
            if(addin?.Host?.SceneManager != null)
            {
                addin.Host.SceneManager.RefreshDynamics(null);
            }
        }

        private void OnLineColorChanged(object sender, EventArgs e)
        {
            // arrowPen and arrowSize are shared with DrawDependencyArrows, and each change
            // refreshes the scene so the next drawing uses the new value.
            arrowPen.Color = (Color)arrowColourEdit.EditValue;

            if (addin?.Host?.SceneManager != null)
            {
                addin.Host.SceneManager.RefreshDynamics(null);
            }
        }

        private void OnLineWidthChanged(object sender, EventArgs e)
        {
            // Convert.ToSingle gives 0 for a null editor value and throws on text that is not a
            // number.
            arrowPen.Width = Convert.ToSingle(arrowThicknessEdit.EditValue);

            if (addin?.Host?.SceneManager != null)
            {
                addin.Host.SceneManager.RefreshDynamics(null);
            }
        }

        private void OnArrowSizeChanged(object sender, EventArgs e)
        {
            arrowSize = Convert.ToDouble(arrowSizeEdit.EditValue);

            if (addin?.Host?.SceneManager != null)
            {
                addin.Host.SceneManager.RefreshDynamics(null);
            }
        }

        /// <summary>
        /// Keeps the ribbon on the page that belongs to the visible tab. dataPage and bandedPage
        /// share bandedRibbonPage, and the tasks and discount tabs leave the ribbon page as it was.
        /// </summary>
        private void OnTabPageChanged(object sender, TabPageChangedEventArgs e)
        {
            if(mainTabs.SelectedTabPage == ganttTabPage)
            {
                ribbon.SelectedPage = ganttPage;
            }
            else if(mainTabs.SelectedTabPage == dataPage)
            {
                ribbon.SelectedPage = bandedRibbonPage;
            }
            else if(mainTabs.SelectedTabPage == bandedGridTabPage)
            {
                ribbon.SelectedPage = bandedGridRibbonPage;
            }
            else if(mainTabs.SelectedTabPage == bandedPage)
            {
                ribbon.SelectedPage = bandedRibbonPage;
            }
        }

        #endregion

        /// <summary>
        /// Designer disposal pattern: the components container is disposed only on an explicit
        /// Dispose, not from a finalizer, and then the base form releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
