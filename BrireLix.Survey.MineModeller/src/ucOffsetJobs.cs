/*
 * Shows point job rows in a DevExpress grid and fills a surveyor-comments column by parsing each
 * row's job data on demand. It also opens the first selected job through an edit container. The
 * Data property binds the table, and SetContainer supplies the container that viewing needs. The
 * context menu sends export requests for the grid view to Export and view requests to
 * ViewSelectedJob.
 */
namespace BrireLix.Survey.MineModeller
{
    public class ucOffsetJobs : System.Windows.Forms.UserControl
    {
        private IEditContainer editContainer;
        public ucOffsetJobs() { InitializeComponent(); }
        public void SetContainer(IEditContainer ic) { editContainer = ic; }
        /// <summary>
        /// The getter returns null when the grid's source is anything other than a
        /// PointJobDataTable.
        /// </summary>
        public BrireLix.Survey.MineModellerDAL.MineModellerData.PointJobDataTable Data { get { return gridControl.DataSource as BrireLix.Survey.MineModellerDAL.MineModellerData.PointJobDataTable; } set { gridControl.DataSource = value; } }
        /// <summary>
        /// This handler only supplies values for the column whose FieldName uses the same string
        /// key as colSurveyorComments. It reads Data.Rows at ListSourceRowIndex, which is the row's
        /// position in the data table rather than its sorted or filtered position on screen. The
        /// job text is parsed again on every request.
        /// </summary>
        private void gridViewJobs_CustomUnboundColumnData(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs e)
        {
            if (e.Column.FieldName == StringTable.ip(-1571740692) && e.IsGetData)
            {
                var row = Data.Rows[e.ListSourceRowIndex] as BrireLix.Survey.MineModellerDAL.MineModellerData.PointJobRow;
                var job = new BrireLix.Survey.MineModellerSurveyCalcs.OffsetJob (); job.FromString(row.JobData); e.Value = job.SurveyorComments;
            }
        }

        private void menuExportExcel_Click(object sender, System.EventArgs e) { Export.ExportToExcel(gridViewJobs); }
        private void menuExportCsv_Click(object sender, System.EventArgs e) { Export.ExportToCsv(gridViewJobs); }
        private void menuViewJob_Click(object sender, System.EventArgs e) { ViewSelectedJob(); }

        /// <summary>
        /// Only the first selected row is opened, even though the grid allows multiple selection.
        /// The method returns silently when nothing is selected, when the row is not a bound
        /// PointJobRow, or when it has no job data.
        /// </summary>
        private void ViewSelectedJob()
        {
            var selectedRows = gridViewJobs.GetSelectedRows();
            if (selectedRows == null || selectedRows.Length == 0)
                return;
            var rowView = gridViewJobs.GetRow(selectedRows[0]) as System.Data.DataRowView;
            if (rowView == null)
                return;
            var row = rowView.Row as BrireLix.Survey.MineModellerDAL.MineModellerData.PointJobRow;
            if (row == null || row.JobData == null)
                return;
            var job = BrireLix.Survey.MineModellerSurveyCalcs.SurveyJob.FromXmlString(row.JobData);
            // The row's JobID is copied onto the parsed job so the viewer receives the job's ID.
            if (job != null)
                job.JobID = new int?(row.JobID);
            // When parsing returns null, the check stops early and never touches editContainer.
            // Otherwise SetContainer must already have been called. The message appears when
            // parsing fails or when the container returns false.
            if (job == null || !editContainer.ViewOffsetJob(job))
                System.Windows.Forms.MessageBox.Show (StringTable.ip(-1571740681), StringTable.ip(-1571741116), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
        }

        private void gridViewJobs_MasterRowExpanding(object sender, DevExpress.XtraGrid.Views.Grid.MasterRowCanExpandEventArgs e) { }
        private void gridViewJobs_MasterRowGetChildList(object sender, DevExpress.XtraGrid.Views.Grid.MasterRowGetChildListEventArgs e) { }
        private void gridViewJobs_MasterRowGetRelationName(object sender, DevExpress.XtraGrid.Views.Grid.MasterRowGetRelationNameEventArgs e) { }
        private void gridViewJobs_MasterRowGetRelationDisplayCaption(object sender, DevExpress.XtraGrid.Views.Grid.MasterRowGetRelationNameEventArgs e) { }
        private void gridViewJobs_MasterRowGetLevelDefaultView(object sender, DevExpress.XtraGrid.Views.Grid.MasterRowGetLevelDefaultViewEventArgs e) { }
        /// <summary>
        /// Enabling the filter after setting it makes the new filter apply even if the user had
        /// turned the active filter off.
        /// </summary>
        internal void ApplyFilter(string filter) { gridViewJobs.ActiveFilterString = filter; gridViewJobs.ActiveFilterEnabled = true; }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The components container owns contextMenu, because contextMenu was constructed with
            // it, so disposing the container also disposes the menu.
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.gridViewDetail = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colDetail1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDetail2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDetail3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDetail4 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDetail5 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDetail6 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridControl = new DevExpress.XtraGrid.GridControl();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuExport = new System.Windows.Forms.ToolStripMenuItem();
            this.menuExportCsv = new System.Windows.Forms.ToolStripMenuItem();
            this.menuExportExcel = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.menuViewJob = new System.Windows.Forms.ToolStripMenuItem();
            this.gridViewJobs = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colJob1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colJob2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colJob3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colJob4 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colJob5 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSurveyorComments = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridViewChild = new DevExpress.XtraGrid.Views.Grid.GridView();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDetail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            this.contextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewJobs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewChild)).BeginInit();
            this.SuspendLayout();
            // 
            // gridViewDetail
            // 
            this.gridViewDetail.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colDetail1,
            this.colDetail2,
            this.colDetail3,
            this.colDetail4,
            this.colDetail5,
            this.colDetail6});
            this.gridViewDetail.DetailHeight = 835;
            this.gridViewDetail.GridControl = this.gridControl;
            this.gridViewDetail.Name = StringTable.ip(-1571741083);
            // 
            // colDetail1
            // 
            this.colDetail1.Caption = StringTable.ip(-1571690869);
            this.colDetail1.FieldName = StringTable.ip(-1571690869);
            this.colDetail1.MinWidth = 53;
            this.colDetail1.Name = StringTable.ip(-1571741069);
            this.colDetail1.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colDetail1.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colDetail1.OptionsFilter.AllowAutoFilter = false;
            this.colDetail1.OptionsFilter.AllowFilter = false;
            this.colDetail1.Visible = true;
            this.colDetail1.VisibleIndex = 0;
            this.colDetail1.Width = 200;
            // 
            // colDetail2
            // 
            this.colDetail2.Caption = StringTable.ip(-1571688186);
            this.colDetail2.DisplayFormat.FormatString = StringTable.ip(-1571687153);
            this.colDetail2.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.colDetail2.FieldName = StringTable.ip(-1571741179);
            this.colDetail2.MinWidth = 53;
            this.colDetail2.Name = StringTable.ip(-1571711313);
            this.colDetail2.Visible = true;
            this.colDetail2.VisibleIndex = 1;
            this.colDetail2.Width = 200;
            // 
            // colDetail3
            // 
            this.colDetail3.Caption = StringTable.ip(-1571688142);
            this.colDetail3.DisplayFormat.FormatString = StringTable.ip(-1571687153);
            this.colDetail3.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.colDetail3.FieldName = StringTable.ip(-1571741158);
            this.colDetail3.MinWidth = 53;
            this.colDetail3.Name = StringTable.ip(-1571711323);
            this.colDetail3.Visible = true;
            this.colDetail3.VisibleIndex = 2;
            this.colDetail3.Width = 200;
            // 
            // colDetail4
            // 
            this.colDetail4.Caption = StringTable.ip(-1571687937);
            this.colDetail4.DisplayFormat.FormatString = StringTable.ip(-1571687153);
            this.colDetail4.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.colDetail4.FieldName = StringTable.ip(-1571687937);
            this.colDetail4.MinWidth = 53;
            this.colDetail4.Name = StringTable.ip(-1571711301);
            this.colDetail4.Visible = true;
            this.colDetail4.VisibleIndex = 3;
            this.colDetail4.Width = 200;
            // 
            // colDetail5
            // 
            this.colDetail5.Caption = StringTable.ip(-1571741165);
            this.colDetail5.FieldName = StringTable.ip(-1571712516);
            this.colDetail5.MinWidth = 53;
            this.colDetail5.Name = StringTable.ip(-1571712633);
            this.colDetail5.Visible = true;
            this.colDetail5.VisibleIndex = 4;
            this.colDetail5.Width = 200;
            // 
            // colDetail6
            // 
            this.colDetail6.Caption = StringTable.ip(-1571741151);
            this.colDetail6.FieldName = StringTable.ip(-1571741151);
            this.colDetail6.MinWidth = 53;
            this.colDetail6.Name = StringTable.ip(-1571741131);
            this.colDetail6.Visible = true;
            this.colDetail6.VisibleIndex = 5;
            this.colDetail6.Width = 200;
            // 
            // gridControl
            // 
            this.gridControl.ContextMenuStrip = this.contextMenu;
            this.gridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.gridControl.Location = new System.Drawing.Point(0, 0);
            this.gridControl.MainView = this.gridViewJobs;
            this.gridControl.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.gridControl.Name = StringTable.ip(-1571740985);
            this.gridControl.Size = new System.Drawing.Size(1240, 653);
            this.gridControl.TabIndex = 0;
            this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewJobs,
            this.gridViewChild,
            this.gridViewDetail});
            // 
            // contextMenu
            // 
            this.contextMenu.ImageScalingSize = new System.Drawing.Size(40, 40);
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuExport,
            this.menuSeparator,
            this.menuViewJob});
            this.contextMenu.Name = StringTable.ip(-1571738465);
            this.contextMenu.Size = new System.Drawing.Size(206, 106);
            // 
            // menuExport
            // 
            this.menuExport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuExportCsv,
            this.menuExportExcel});
            this.menuExport.Image = ImageResources.GetBitmap30();
            this.menuExport.Name = StringTable.ip(-1571687236);
            this.menuExport.Size = new System.Drawing.Size(205, 48);
            this.menuExport.Text = StringTable.ip(-1571686562);
            // 
            // menuExportCsv
            // 
            this.menuExportCsv.Image = ImageResources.GetBitmap29();
            this.menuExportCsv.Name = StringTable.ip(-1571737737);
            this.menuExportCsv.Size = new System.Drawing.Size(250, 54);
            this.menuExportCsv.Text = StringTable.ip(-1571703700);
            this.menuExportCsv.Click += new System.EventHandler(this.menuExportCsv_Click);
            // 
            // menuExportExcel
            // 
            this.menuExportExcel.Image = ImageResources.GetBitmap33();
            this.menuExportExcel.Name = StringTable.ip(-1571686573);
            this.menuExportExcel.Size = new System.Drawing.Size(250, 54);
            this.menuExportExcel.Text = StringTable.ip(-1571686540);
            this.menuExportExcel.Click += new System.EventHandler(this.menuExportExcel_Click);
            // 
            // menuSeparator
            // 
            this.menuSeparator.Name = StringTable.ip(-1571704266);
            this.menuSeparator.Size = new System.Drawing.Size(202, 6);
            // 
            // menuViewJob
            // 
            this.menuViewJob.Image = ImageResources.GetBitmap27();
            this.menuViewJob.Name = StringTable.ip(-1571740974);
            this.menuViewJob.Size = new System.Drawing.Size(205, 48);
            this.menuViewJob.Text = StringTable.ip(-1571716974);
            this.menuViewJob.Click += new System.EventHandler(this.menuViewJob_Click);
            // 
            // gridViewJobs
            // 

            this.gridViewJobs.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colJob1,
            this.colJob2,
            this.colJob3,
            this.colJob4,
            this.colJob5,
            this.colSurveyorComments});
            this.gridViewJobs.DetailHeight = 835;
            this.gridViewJobs.GridControl = this.gridControl;
            this.gridViewJobs.Name = StringTable.ip(-1571740938);
            this.gridViewJobs.OptionsBehavior.AllowIncrementalSearch = true;
            this.gridViewJobs.OptionsBehavior.Editable = false;
            this.gridViewJobs.OptionsDetail.AllowExpandEmptyDetails = true;
            this.gridViewJobs.OptionsDetail.AllowOnlyOneMasterRowExpanded = true;
            this.gridViewJobs.OptionsDetail.EnableDetailToolTip = true;
            this.gridViewJobs.OptionsDetail.SmartDetailHeight = true;
            this.gridViewJobs.OptionsFilter.UseNewCustomFilterDialog = true;
            this.gridViewJobs.OptionsNavigation.EnterMoveNextColumn = true;
            this.gridViewJobs.OptionsSelection.MultiSelect = true;
            this.gridViewJobs.OptionsView.EnableAppearanceEvenRow = true;
            this.gridViewJobs.OptionsView.EnableAppearanceOddRow = true;
            this.gridViewJobs.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gridViewJobs.OptionsView.ShowAutoFilterRow = true;
            this.gridViewJobs.ViewCaption = StringTable.ip(-1571687394);
            this.gridViewJobs.MasterRowExpanding += new DevExpress.XtraGrid.Views.Grid.MasterRowCanExpandEventHandler(this.gridViewJobs_MasterRowExpanding);
            this.gridViewJobs.MasterRowGetLevelDefaultView += new DevExpress.XtraGrid.Views.Grid.MasterRowGetLevelDefaultViewEventHandler(this.gridViewJobs_MasterRowGetLevelDefaultView);
            this.gridViewJobs.MasterRowGetChildList += new DevExpress.XtraGrid.Views.Grid.MasterRowGetChildListEventHandler(this.gridViewJobs_MasterRowGetChildList);
            this.gridViewJobs.MasterRowGetRelationName += new DevExpress.XtraGrid.Views.Grid.MasterRowGetRelationNameEventHandler(this.gridViewJobs_MasterRowGetRelationName);
            this.gridViewJobs.MasterRowGetRelationDisplayCaption += new DevExpress.XtraGrid.Views.Grid.MasterRowGetRelationNameEventHandler(this.gridViewJobs_MasterRowGetRelationDisplayCaption);
            this.gridViewJobs.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.gridViewJobs_CustomUnboundColumnData);
            // 
            // colJob1
            // 
            this.colJob1.Caption = StringTable.ip(-1571741051);
            this.colJob1.FieldName = StringTable.ip(-1571741036);
            this.colJob1.MinWidth = 53;
            this.colJob1.Name = StringTable.ip(-1571741018);
            this.colJob1.Visible = true;
            this.colJob1.VisibleIndex = 0;
            this.colJob1.Width = 200;
            // 
            // colJob2
            // 
            this.colJob2.Caption = StringTable.ip(-1571690405);
            this.colJob2.FieldName = StringTable.ip(-1571690405);
            this.colJob2.MinWidth = 53;
            this.colJob2.Name = StringTable.ip(-1571712596);
            this.colJob2.Visible = true;
            this.colJob2.VisibleIndex = 1;
            this.colJob2.Width = 200;
            // 
            // colJob3
            // 
            this.colJob3.Caption = StringTable.ip(-1571741002);
            this.colJob3.FieldName = StringTable.ip(-1571742396);
            this.colJob3.MinWidth = 53;
            this.colJob3.Name = StringTable.ip(-1571742379);
            this.colJob3.Visible = true;
            this.colJob3.VisibleIndex = 2;
            this.colJob3.Width = 200;
            // 
            // colJob4
            // 
            this.colJob4.Caption = StringTable.ip(-1571742368);
            this.colJob4.FieldName = StringTable.ip(-1571742348);
            this.colJob4.MinWidth = 53;
            this.colJob4.Name = StringTable.ip(-1571742461);
            this.colJob4.Visible = true;
            this.colJob4.VisibleIndex = 3;
            this.colJob4.Width = 200;
            // 
            // colJob5
            // 
            this.colJob5.Caption = StringTable.ip(-1571742420);
            this.colJob5.FieldName = StringTable.ip(-1571742420);
            this.colJob5.MinWidth = 53;
            this.colJob5.Name = StringTable.ip(-1571742432);
            this.colJob5.Visible = true;
            this.colJob5.VisibleIndex = 4;
            this.colJob5.Width = 200;
            // 
            // colSurveyorComments
            // 
            this.colSurveyorComments.Caption = StringTable.ip(-1571742414);
            this.colSurveyorComments.FieldName = StringTable.ip(-1571740692);
            this.colSurveyorComments.MinWidth = 53;
            this.colSurveyorComments.Name = StringTable.ip(-1571742267);
            this.colSurveyorComments.UnboundType = DevExpress.Data.UnboundColumnType.String;
            this.colSurveyorComments.Visible = true;
            this.colSurveyorComments.VisibleIndex = 5;
            this.colSurveyorComments.Width = 200;
            // 
            // gridViewChild
            // 
            this.gridViewChild.DetailHeight = 835;
            this.gridViewChild.GridControl = this.gridControl;
            this.gridViewChild.Name = StringTable.ip(-1571742230);
            // 
            // ucOffsetJobs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridControl);
            this.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.Name = StringTable.ip(-1571742214);
            this.Size = new System.Drawing.Size(1240, 653);
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDetail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            this.contextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridViewJobs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewChild)).EndInit();
            this.ResumeLayout(false);
		}
		#endregion

		private DevExpress.XtraGrid.GridControl gridControl;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewJobs;
		private DevExpress.XtraGrid.Columns.GridColumn colJob4;
		private System.Windows.Forms.ContextMenuStrip contextMenu;
		private System.Windows.Forms.ToolStripMenuItem menuExport;
		private System.Windows.Forms.ToolStripMenuItem menuExportCsv;
		private System.Windows.Forms.ToolStripMenuItem menuExportExcel;
		private DevExpress.XtraGrid.Columns.GridColumn colJob5;
		private DevExpress.XtraGrid.Columns.GridColumn colJob1;
		private DevExpress.XtraGrid.Columns.GridColumn colJob2;
		private DevExpress.XtraGrid.Columns.GridColumn colJob3;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewDetail;
		private DevExpress.XtraGrid.Columns.GridColumn colDetail1;
		private DevExpress.XtraGrid.Columns.GridColumn colDetail2;
		private DevExpress.XtraGrid.Columns.GridColumn colDetail3;
		private DevExpress.XtraGrid.Columns.GridColumn colDetail4;
		private DevExpress.XtraGrid.Columns.GridColumn colDetail5;
		private DevExpress.XtraGrid.Columns.GridColumn colDetail6;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewChild;
		private System.Windows.Forms.ToolStripMenuItem menuViewJob;
		/// <summary>
		/// This is an unbound string column with no data field behind it, so its cell values come
		/// only from gridViewJobs_CustomUnboundColumnData.
		/// </summary>
		private DevExpress.XtraGrid.Columns.GridColumn colSurveyorComments;
        private System.Windows.Forms.ToolStripSeparator menuSeparator;

        #endregion
    }
}
