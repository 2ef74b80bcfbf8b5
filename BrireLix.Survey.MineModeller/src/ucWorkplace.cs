/*
 * Grid control that shows a workplace table and offers a context menu to pan the active view to
 * the selected rows, export the grid to CSV or Excel, and delete rows. The container passed to
 * SetContainer supplies the graphics and the admin check, so it must be set before the pan or
 * delete handlers run. AllowEdits switches the grid between editing and filtering and enables
 * Delete only while editing.
 */
using System.Windows.Forms;
using BrireLix.Survey.MineModellerDAL;

namespace BrireLix.Survey.MineModeller
{
    public class ucWorkplace : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Host container; it stays null until SetContainer is called, and the pan and delete
        /// handlers dereference it.
        /// </summary>
        MineModeller.IEditContainer ic;

        public ucWorkplace()
        {
            InitializeComponent();
        }

        public void SetContainer(MineModeller.IEditContainer ic)
        {
            this.ic = ic;
        }
        
        /// <summary>
        /// Reads the grid's data source back as a workplace table, giving null if it is bound to
        /// anything else.
        /// </summary>
        public MineModellerData.WorkplaceDataTable Data
        {
            get
            {
                return this.gridControl1.DataSource as MineModellerData.WorkplaceDataTable;
            }
            set
            {
                this.gridControl1.DataSource = value;
            }
        }
		private void WhereMenuItem_Click(System.Object sender, System.EventArgs e)
		{
            // Averages the easting, northing and elevation of the selected rows; for example, two
            // rows at easting 100 and 200 give 150.
            int[] selected = this.gridView1.GetSelectedRows();
            double x = 0, y = 0, z = 0;
			foreach (int rh in selected)
            {
                System.Data.DataRowView drv = this.gridView1.GetRow(rh) as System.Data.DataRowView;
                x += System.Convert.ToDouble(drv["Easting"]);
                y += System.Convert.ToDouble(drv["Northing"]);
                z += System.Convert.ToDouble(drv["Elevation"]);

            }
            // With nothing selected, the division is skipped and x, y and z stay zero for the pan.
            if(selected.Length > 0)
            {
                x /= selected.Length;
                y /= selected.Length;
                z /= selected.Length;
            }

            this.ic.Graphics.PanTo(Properties.Settings.GetInstance().ActiveView, x, y, z);
		}
        
		private void mnuExport_Click(object sender, System.EventArgs e)
		{
			Export.ExportToCsv(this.gridView1);

		}
		private void ExportMenuItem_Click(System.Object sender, System.EventArgs e)
		{
			Export.ExportToExcel(this.gridView1);
		}

        private void menuDelete_Click(object sender, System.EventArgs e)
        {
            // Only an explicit Yes continues, so No and Cancel both end the delete.
            if (MessageBox.Show("Are you sure you want to delete the selected row(s)?", string.Empty, MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
                return;

            // The admin check runs only after confirmation, and a failed check returns without a
            // message from this handler.
            if (!this.ic.TryAdmin())
                return;

            try
            {
                this.gridView1.DeleteSelectedRows();
            }
            catch (System.Exception ex)
            {
                // Delete errors are shown in a message box instead of being thrown further.
                MessageBox.Show("Error deleting rows: " + ex.Message);
            }
        }

        public bool AllowEdits
        {
            get
            {
                return this.gridView1.OptionsBehavior.Editable;
            }
            set
            {
                this.gridView1.OptionsBehavior.Editable = value;
                // Editing hides the auto filter row and read-only mode shows it, so this setter
                // never leaves both on.
                if (value)
                {
                    this.gridView1.OptionsView.ShowAutoFilterRow = false;
                }
                else
                {
                    this.gridView1.OptionsView.ShowAutoFilterRow = true;
                }

                // Delete is offered only while the grid is editable.
                this.deleteToolStripMenuItem.Enabled = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The components container owns the context menu, so it is released only on an
            // explicit Dispose and not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid fills the control and starts read-only with the auto filter row and
        /// multi-select on. Its two columns bind to the Workplace and Prefix fields. The To CSV, To
        /// Excel and Delete items are wired to mnuExport_Click, ExportMenuItem_Click and
        /// menuDelete_Click, so the Excel item, not the parent Export item, uses
        /// ExportMenuItem_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.ctxMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ExportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ExportToCsvMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ExportToExcelMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.WorkplaceCol = new DevExpress.XtraGrid.Columns.GridColumn();
            this.PrefixCol = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            this.ctxMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl1
            // 
            this.gridControl1.ContextMenuStrip = this.ctxMenu;
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl1.Location = new System.Drawing.Point(0, 0);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new System.Drawing.Size(465, 274);
            this.gridControl1.TabIndex = 0;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // ctxMenu
            // 
            this.ctxMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ExportMenuItem,
            this.toolStripSeparator1,
            this.deleteToolStripMenuItem});
            this.ctxMenu.Name = "ctxMenu";
            this.ctxMenu.Size = new System.Drawing.Size(153, 76);
            // 
            // ExportMenuItem
            // 
            this.ExportMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ExportToCsvMenuItem,
            this.ExportToExcelMenuItem});
            this.ExportMenuItem.Image = ImageResources.GetBitmap30();
            this.ExportMenuItem.Name = "ExportMenuItem";
            this.ExportMenuItem.Size = new System.Drawing.Size(152, 22);
            this.ExportMenuItem.Text = "Export";
            // 
            // ExportToCsvMenuItem
            // 
            this.ExportToCsvMenuItem.Image = ImageResources.GetBitmap29();
            this.ExportToCsvMenuItem.Name = "ExportToCsvMenuItem";
            this.ExportToCsvMenuItem.Size = new System.Drawing.Size(152, 22);
            this.ExportToCsvMenuItem.Text = "To CSV";
            this.ExportToCsvMenuItem.Click += new System.EventHandler(this.mnuExport_Click);
            // 
            // ExportToExcelMenuItem
            // 
            this.ExportToExcelMenuItem.Image = ImageResources.GetBitmap33();
            this.ExportToExcelMenuItem.Name = "ExportToExcelMenuItem";
            this.ExportToExcelMenuItem.Size = new System.Drawing.Size(152, 22);
            this.ExportToExcelMenuItem.Text = "To Excel";
            this.ExportToExcelMenuItem.Click += new System.EventHandler(this.ExportMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(149, 6);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Image = ImageResources.GetBitmap80();
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.menuDelete_Click);
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.WorkplaceCol,
            this.PrefixCol});
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.AllowIncrementalSearch = true;
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsDetail.AllowExpandEmptyDetails = true;
            this.gridView1.OptionsDetail.AllowOnlyOneMasterRowExpanded = true;
            this.gridView1.OptionsDetail.EnableDetailToolTip = true;
            this.gridView1.OptionsDetail.SmartDetailHeight = true;
            this.gridView1.OptionsFilter.UseNewCustomFilterDialog = true;
            this.gridView1.OptionsNavigation.EnterMoveNextColumn = true;
            this.gridView1.OptionsSelection.MultiSelect = true;
            this.gridView1.OptionsView.EnableAppearanceEvenRow = true;
            this.gridView1.OptionsView.EnableAppearanceOddRow = true;
            this.gridView1.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gridView1.OptionsView.ShowAutoFilterRow = true;
            this.gridView1.ViewCaption = "Workplaces";
            // 
            // WorkplaceCol
            // 
            this.WorkplaceCol.Caption = "Workplace";
            this.WorkplaceCol.FieldName = "Workplace";
            this.WorkplaceCol.Name = "WorkplaceCol";
            this.WorkplaceCol.Visible = true;
            this.WorkplaceCol.VisibleIndex = 0;
            // 
            // PrefixCol
            // 
            this.PrefixCol.Caption = "Prefix";
            this.PrefixCol.FieldName = "Prefix";
            this.PrefixCol.Name = "PrefixCol";
            this.PrefixCol.Visible = true;
            this.PrefixCol.VisibleIndex = 1;
            // 
            // ucWorkplace
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridControl1);
            this.Name = "ucWorkplace";
            this.Size = new System.Drawing.Size(465, 274);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            this.ctxMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private System.Windows.Forms.ContextMenuStrip ctxMenu;
        private System.Windows.Forms.ToolStripMenuItem ExportMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ExportToCsvMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ExportToExcelMenuItem;
        private DevExpress.XtraGrid.Columns.GridColumn PrefixCol;
        private DevExpress.XtraGrid.Columns.GridColumn WorkplaceCol;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
    }
}
