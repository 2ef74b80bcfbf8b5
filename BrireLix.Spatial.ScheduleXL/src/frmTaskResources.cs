/*
 * Shows a task's resource usages in an editable grid with Name, Application and Rate columns and a
 * new-item row at the bottom. Callers set Project to fill the Name column's dropdown with the
 * project's resources, and set Task to bind the grid. A row context menu adds a Delete item that
 * removes the focused usage from the task after confirmation.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using BrireLix.Properties;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid.EditForm.Helpers;
using BrireLix.Schedule.Core;
using BrireLix.Spatial.ScheduleXL.Properties;

namespace BrireLix.Spatial.ScheduleXL
{
    public class frmTaskResources : Form
    {
        Project fProject;
        Task fTask;
        IContainer fCnr;
        GridControl gridControl;
        GridView gridView;
        GridColumn colName;
        GridColumn colApplication;
        GridColumn colRate;
        RepositoryItemComboBox cbResources;

        public frmTaskResources()
        {
            InitializeComponent();
        }

        public Project Project
        {
            get
            {
                return fProject;
            }
            set
            {
                // A null value throws here, because the next line reads its Resources.
                fProject = value;
                // Items are appended, so assigning Project again duplicates the resource list.
                cbResources.Items.AddRange(fProject.Resources);
            }
        }

        public Task Task
        {
            get
            {
                return fTask;
            }
            set
            {
                // A null value throws on the next line when ResourceUsages is read.
                fTask = value;
                // The grid binds to the task's own collection, so edits and deletes change the
                // task at once. Closing the form does not undo them.
                gridControl.DataSource = fTask.ResourceUsages;
            }
        }

        void OnGridPopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            // Delete is offered only on the row menu, not on column or group menus.
            if (e.MenuType == GridMenuType.Row)
                e.Menu.Items.Add(new DXMenuItem("Delete", OnPopupDeleteClick, ResourceImages.GetBitmapResourceFive()));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (fCnr != null))
                fCnr.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The BeginInit/EndInit and SuspendLayout/ResumeLayout pairs hold back initialization and
        /// layout until every property below is set. The Name column edits the usage's Resource
        /// property through cbResources, so its dropdown holds whatever the Project setter added.
        /// </summary>
        private void InitializeComponent()
        {
            gridControl = new GridControl();
            gridView = new GridView();
            colName = new GridColumn();
            cbResources = new RepositoryItemComboBox();
            colApplication = new GridColumn();
            colRate = new GridColumn();
            ((ISupportInitialize)gridControl).BeginInit();
            ((ISupportInitialize)gridView).BeginInit();
            ((ISupportInitialize)cbResources).BeginInit();
            SuspendLayout();
            // 
            // gridControl
            // 
            gridControl.Dock = DockStyle.Fill;
            gridControl.EmbeddedNavigator.Margin = new Padding(1);
            gridControl.Location = new System.Drawing.Point(0, 0);
            gridControl.MainView = gridView;
            gridControl.Margin = new Padding(1);
            gridControl.Name = "gridControl";
            gridControl.RepositoryItems.AddRange(new RepositoryItem[] { cbResources });
            gridControl.Size = new System.Drawing.Size(456, 145);
            gridControl.TabIndex = 0;
            gridControl.ViewCollection.AddRange(new BaseView[] { gridView });
            // 
            // gridView
            // 
            gridView.ColumnPanelRowHeight = 0;
            gridView.Columns.AddRange(new GridColumn[] { colName, colApplication, colRate });
            gridView.DetailHeight = 147;
            gridView.FooterPanelHeight = 0;
            gridView.GridControl = gridControl;
            gridView.GroupRowHeight = 0;
            gridView.LevelIndent = 0;
            gridView.Name = "gridView";
            gridView.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
            gridView.OptionsView.ShowGroupPanel = false;
            gridView.PopupMenuShowing += OnGridPopupMenuShowing;
            gridView.PreviewIndent = 0;
            gridView.RowHeight = 0;
            gridView.ViewCaptionHeight = 0;
            // 
            // colName
            // 
            colName.Caption = "Name";
            colName.ColumnEdit = cbResources;
            colName.FieldName = "Resource";
            colName.MinWidth = 19;
            colName.Name = "colName";
            colName.Visible = true;
            colName.VisibleIndex = 0;
            colName.Width = 70;
            // 
            // cbResources
            // 
            cbResources.AutoHeight = false;
            cbResources.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            cbResources.Name = "cbResources";
            // 
            // colApplication
            // 
            colApplication.Caption = "Application";
            colApplication.FieldName = "Application";
            colApplication.MinWidth = 19;
            colApplication.Name = "colApplication";
            colApplication.Visible = true;
            colApplication.VisibleIndex = 1;
            colApplication.Width = 70;
            // 
            // colRate
            // 
            colRate.Caption = "Rate";
            colRate.FieldName = "Rate";
            colRate.MinWidth = 19;
            colRate.Name = "colRate";
            colRate.Visible = true;
            colRate.VisibleIndex = 2;
            colRate.Width = 70;
            // 
            // frmTaskResources
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(456, 145);
            Controls.Add(gridControl);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Margin = new Padding(1);
            Name = "frmTaskResources";
            Text = "Task Resources";
            ((ISupportInitialize)gridControl).EndInit();
            ((ISupportInitialize)gridView).EndInit();
            ((ISupportInitialize)cbResources).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// Runs from the Delete item that OnGridPopupMenuShowing adds, and acts on the focused row
        /// rather than the row that was right-clicked.
        /// </summary>
        void OnPopupDeleteClick(object sender, EventArgs e)
        {
            // The focused row may not hold a ResourceUsage, for example on the new-item row, so
            // there is nothing to delete.
            ResourceUsage usage = gridView.FocusedRowObject as ResourceUsage;
            if (usage == null)
            {
                return;
            }
            // Only Yes deletes. No and Cancel both keep the usage.
            if (MessageBox.Show(Resources.ConfirmDeleteResourceUsage, Resources.Confirmation, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning) == DialogResult.Yes)
                fTask.ResourceUsages.Remove(usage);
        }
    }
}
