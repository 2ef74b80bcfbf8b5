/*
 * Shows peg type rows in a DevExpress grid, with a right-click menu to export the grid to CSV or
 * Excel, open plot parameters for the focused row, and delete the selected rows after a
 * confirmation and an admin check. The table is bound and read back through Data. AllowEdits
 * switches the grid between editable and filtered read-only, and enables or disables the delete
 * and plot-parameter items with it. The host supplies the edit container through SetContainer; the
 * delete, plot-parameter and pan handlers call into it, while the export items need only the grid
 * view.
 */
namespace BrireLix.Survey.MineModeller
{
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Grid;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Windows.Forms;

    public class ucPegTypes : UserControl
    {
        /// <summary>
        /// Set only by SetContainer; it provides the admin check, the graphics used for panning and
        /// the target for plot parameter edits.
        /// </summary>
        private IEditContainer editContainer;
        private IContainer components;
        private DevExpress.XtraGrid.GridControl gridControl;
        private GridView gridView;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem exportMenuItem;
        private ToolStripMenuItem exportCsvMenuItem;
        private ToolStripMenuItem exportExcelMenuItem;
        private GridColumn nameColumn;
        private GridColumn descriptionColumn;
        private ToolStripSeparator separator;
        private ToolStripMenuItem deleteMenuItem;
        private ToolStripMenuItem plotParsMenuItem;

        public ucPegTypes()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Must be called before panning, deleting or setting plot parameters, since those handlers
        /// use the container without a null check.
        /// </summary>
        public void SetContainer(IEditContainer ic)
        {
            this.editContainer = ic;
        }

        /// <summary>
        /// The getter returns null when the grid is bound to anything other than a peg type table.
        /// </summary>
        public BrireLix.Survey.MineModellerDAL.MineModellerData.PegTypeDataTable Data
        {
            get
            {
                return this.gridControl.DataSource as BrireLix.Survey.MineModellerDAL.MineModellerData.PegTypeDataTable;
            }
            set
            {
                this.gridControl.DataSource = value;
            }
        }
        /// <summary>
        /// Pans the active view to the mean of three numeric columns over the selected rows. For
        /// two rows holding 10 and 20 in the first column, the sum of 30 is divided by 2 to give
        /// 15.
        /// </summary>
        private void PanToSelection_Click(object sender, EventArgs e)
        {
            int[] selectedRows = ((DevExpress.XtraGrid.Views.Base.ColumnView)this.gridView).GetSelectedRows();
            double num = 0.0;
            double num2 = 0.0;
            double num3 = 0.0;
            foreach (int rowHandle in selectedRows)
            {
                DataRowView view = ((DevExpress.XtraGrid.Views.Base.BaseView)this.gridView).GetRow(rowHandle) as DataRowView;
                num += Convert.ToDouble(view[StringTable.ip(-1571688186)]);
                num2 += Convert.ToDouble(view[StringTable.ip(-1571688142)]);
                num3 += Convert.ToDouble(view[StringTable.ip(-1571687937)]);
            }
            // With nothing selected the sums stay 0, so the pan still runs and goes to the origin
            // rather than dividing by zero.
            if (selectedRows.Length != 0)
            {
                num /= (double)selectedRows.Length;
                num2 /= (double)selectedRows.Length;
                num3 /= (double)selectedRows.Length;
            }
            // The active view comes from the shared settings instance rather than from this
            // control, so the pan goes to whichever view is current when the item is clicked.
            this.editContainer.Graphics.PanTo(global::BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().ActiveView, num, num2, num3);
        }

        private void ExportExcel_Click(object sender, EventArgs e)
        {
            Export.ExportToExcel(this.gridView);
        }

        private void ExportCsv_Click(object sender, EventArgs e)
        {
            Export.ExportToCsv(this.gridView);
        }

        private void Delete_Click(object sender, EventArgs e)
        {
            // Deletion needs a Yes answer and then a passing admin check; No, Cancel or a failed
            // check leaves the rows untouched.
            if (MessageBox.Show(StringTable.ip(-1571744091), string.Empty, MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
            {
            }
            else if (!this.editContainer.TryAdmin(null))
            {
            }
            else
            {
                // A failure while deleting is shown to the user instead of escaping the menu
                // handler.
                try
                {
                    // Multi-select is turned on for this view, so every selected row is removed in
                    // one call, not only the focused one.
                    this.gridView.DeleteSelectedRows();
                }
                catch (Exception exception)
                {
                    MessageBox.Show(StringTable.ip(-1571745429) + exception.Message);
                }
            }
        }

        public bool AllowEdits
        {
            get
            {
                // Reads the grid's own Editable flag, so it reports the read-only state set in
                // InitializeComponent until the setter is first called.
                return ((DevExpress.XtraGrid.Views.Base.ColumnViewOptionsBehavior)this.gridView.OptionsBehavior).Editable;
            }
            // The auto-filter row is shown only while the grid is read-only, and delete and
            // plot-parameter actions follow the same flag, so they are unavailable when edits are
            // off.
            set
            {
                ((DevExpress.XtraGrid.Views.Base.ColumnViewOptionsBehavior)this.gridView.OptionsBehavior).Editable = value;
                if (value)
                {
                    this.gridView.OptionsView.ShowAutoFilterRow = false;
                }
                else
                {
                    this.gridView.OptionsView.ShowAutoFilterRow = true;
                }
                this.deleteMenuItem.Enabled = value;
                this.plotParsMenuItem.Enabled = value;
            }
        }

        private void PlotPars_Click(object sender, EventArgs e)
        {
            BrireLix.Survey.MineModellerDAL.MineModellerData.PegTypeRow row;
            // A negative focused handle means no data row is focused, so nothing is opened.
            int rowHandle = ((DevExpress.XtraGrid.Views.Base.ColumnView)this.gridView).FocusedRowHandle;
            // Nothing happens when no peg type table is bound, which is the same case in which the
            // Data getter returns null.
            BrireLix.Survey.MineModellerDAL.MineModellerData.PegTypeDataTable dataSource = this.gridControl.DataSource as BrireLix.Survey.MineModellerDAL.MineModellerData.PegTypeDataTable;
            if ((dataSource != null) && (rowHandle >= 0))
            {
                // The data row is cast to the typed peg type row that the plot parameter call
                // needs; a row of any other type is skipped.
                row = this.gridView.GetDataRow(rowHandle) as BrireLix.Survey.MineModellerDAL.MineModellerData.PegTypeRow;
                if (row != null)
                {
                    IEditContainerFunctions.SetPegTypePlotPars(row, this.editContainer);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposing the components container also releases the context menu, because the menu
            // was created with that container as its owner.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the grid with a single view of two columns, and a context menu holding an export
        /// submenu, a separator and the plot-parameter and delete items, each wired to its handler.
        /// The grid and view are wrapped in BeginInit and EndInit, and layout is suspended, so all
        /// property settings take effect together. The view starts read-only with multi-select,
        /// incremental search and the auto-filter row, the same grid state that setting AllowEdits
        /// to false produces.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.gridControl = new DevExpress.XtraGrid.GridControl();
            this.contextMenu = new ContextMenuStrip(this.components);
            this.exportMenuItem = new ToolStripMenuItem();
            this.exportCsvMenuItem = new ToolStripMenuItem();
            this.exportExcelMenuItem = new ToolStripMenuItem();
            this.separator = new ToolStripSeparator();
            this.plotParsMenuItem = new ToolStripMenuItem();
            this.deleteMenuItem = new ToolStripMenuItem();
            this.gridView = new GridView();
            this.nameColumn = new GridColumn();
            this.descriptionColumn = new GridColumn();
            ((ISupportInitialize)this.gridControl).BeginInit();
            this.contextMenu.SuspendLayout();
            ((ISupportInitialize)this.gridView).BeginInit();
            base.SuspendLayout();
            ((System.Windows.Forms.Control)this.gridControl).ContextMenuStrip = this.contextMenu;
            ((System.Windows.Forms.Control)this.gridControl).Dock = DockStyle.Fill;
            ((System.Windows.Forms.Control)this.gridControl).Location = new System.Drawing.Point(0, 0);
            this.gridControl.MainView = this.gridView;
            ((System.Windows.Forms.Control)this.gridControl).Name = StringTable.ip(-1571746476);
            ((System.Windows.Forms.Control)this.gridControl).Size = new System.Drawing.Size(0x1d1, 0x112);
            ((System.Windows.Forms.Control)this.gridControl).TabIndex = 0;
            this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { this.gridView });
            this.contextMenu.Items.AddRange(new ToolStripItem[] { this.exportMenuItem, this.separator, this.plotParsMenuItem, this.deleteMenuItem });
            this.contextMenu.Name = StringTable.ip(-1571738465);
            this.contextMenu.Size = new System.Drawing.Size(0xe5, 0x62);
            this.exportMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.exportCsvMenuItem, this.exportExcelMenuItem });
            this.exportMenuItem.Image = ImageResources.GetBitmap30();
            this.exportMenuItem.Name = StringTable.ip(-1571687236);
            this.exportMenuItem.Size = new System.Drawing.Size(0xe4, 0x16);
            this.exportMenuItem.Text = StringTable.ip(-1571686562);
            this.exportCsvMenuItem.Image = ImageResources.GetBitmap29();
            this.exportCsvMenuItem.Name = StringTable.ip(-1571737737);
            this.exportCsvMenuItem.Size = new System.Drawing.Size(100, 0x16);
            this.exportCsvMenuItem.Text = StringTable.ip(-1571703700);
            this.exportCsvMenuItem.Click += new EventHandler(this.ExportCsv_Click);
            this.exportExcelMenuItem.Image = ImageResources.GetBitmap33();
            this.exportExcelMenuItem.Name = StringTable.ip(-1571686573);
            this.exportExcelMenuItem.Size = new System.Drawing.Size(100, 0x16);
            this.exportExcelMenuItem.Text = StringTable.ip(-1571686540);
            this.exportExcelMenuItem.Click += new EventHandler(this.ExportExcel_Click);
            this.separator.Name = StringTable.ip(-1571704266);
            this.separator.Size = new System.Drawing.Size(0xe1, 6);
            this.plotParsMenuItem.Image = ImageResources.GetBitmap27();
            this.plotParsMenuItem.Name = StringTable.ip(-1571746459);
            this.plotParsMenuItem.Size = new System.Drawing.Size(0xe4, 0x16);
            this.plotParsMenuItem.Text = StringTable.ip(-1571746539);
            this.plotParsMenuItem.Click += new EventHandler(this.PlotPars_Click);
            this.deleteMenuItem.Image = ImageResources.GetBitmap80();
            this.deleteMenuItem.Name = StringTable.ip(-1571687368);
            this.deleteMenuItem.Size = new System.Drawing.Size(0xe4, 0x16);
            this.deleteMenuItem.Text = StringTable.ip(-1571687206);
            this.deleteMenuItem.Click += new EventHandler(this.Delete_Click);
            this.gridView.Columns.AddRange(new GridColumn[] { this.nameColumn, this.descriptionColumn });
            ((DevExpress.XtraGrid.Views.Base.BaseView)this.gridView).GridControl = this.gridControl;
            ((DevExpress.XtraGrid.Views.Base.BaseView)this.gridView).Name = StringTable.ip(-1571746512);
            this.gridView.OptionsBehavior.AllowIncrementalSearch = true;
            ((DevExpress.XtraGrid.Views.Base.ColumnViewOptionsBehavior)this.gridView.OptionsBehavior).Editable = false;
            this.gridView.OptionsDetail.AllowExpandEmptyDetails = true;
            this.gridView.OptionsDetail.AllowOnlyOneMasterRowExpanded = true;
            this.gridView.OptionsDetail.EnableDetailToolTip = true;
            this.gridView.OptionsDetail.SmartDetailHeight = true;
            ((DevExpress.XtraGrid.Views.Base.ColumnViewOptionsFilter)this.gridView.OptionsFilter).UseNewCustomFilterDialog = true;
            this.gridView.OptionsNavigation.EnterMoveNextColumn = true;
            ((DevExpress.XtraGrid.Views.Base.ColumnViewOptionsSelection)this.gridView.OptionsSelection).MultiSelect = true;
            this.gridView.OptionsView.EnableAppearanceEvenRow = true;
            this.gridView.OptionsView.EnableAppearanceOddRow = true;
            this.gridView.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
            this.gridView.OptionsView.ShowAutoFilterRow = true;
            ((DevExpress.XtraGrid.Views.Base.BaseView)this.gridView).ViewCaption = StringTable.ip(-1571687394);
            this.nameColumn.Caption = StringTable.ip(-1571690849);
            this.nameColumn.FieldName = StringTable.ip(-1571690849);
            this.nameColumn.Name = StringTable.ip(-1571746367);
            this.nameColumn.Visible = true;
            this.nameColumn.VisibleIndex = 0;
            this.descriptionColumn.Caption = StringTable.ip(-1571746323);
            this.descriptionColumn.FieldName = StringTable.ip(-1571746320);
            this.descriptionColumn.Name = StringTable.ip(-1571746407);
            this.descriptionColumn.Visible = true;
            this.descriptionColumn.VisibleIndex = 1;
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.gridControl);
            base.Name = StringTable.ip(-1571746372);
            base.Size = new System.Drawing.Size(0x1d1, 0x112);
            ((ISupportInitialize)this.gridControl).EndInit();
            this.contextMenu.ResumeLayout(false);
            ((ISupportInitialize)this.gridView).EndInit();
            base.ResumeLayout(false);
        }
    }
}
