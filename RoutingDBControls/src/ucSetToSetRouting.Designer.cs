namespace RoutingDBControls
{
	partial class ucSetToSetRouting
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucSetToSetRouting));
			this.cbOneToMany = new System.Windows.Forms.ComboBox();
			this.numThreadSelect = new System.Windows.Forms.NumericUpDown();
			this.lblThreads = new System.Windows.Forms.Label();
			this.btnProcess = new System.Windows.Forms.Button();
			this.cbLonFirst = new System.Windows.Forms.ComboBox();
			this.lblFirstInfo = new System.Windows.Forms.Label();
			this.cbLatFirst = new System.Windows.Forms.ComboBox();
			this.lblFirstSource = new System.Windows.Forms.Label();
			this.gridControl2 = new DevExpress.XtraGrid.GridControl();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.loadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.copyDataMenuTsi = new System.Windows.Forms.ToolStripMenuItem();
			this.copyOnlyMenuTsi = new System.Windows.Forms.ToolStripMenuItem();
			this.saveCsvToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.pivotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.cbLonSecond = new System.Windows.Forms.ComboBox();
			this.lblSecondInfo = new System.Windows.Forms.Label();
			this.cbLatSecond = new System.Windows.Forms.ComboBox();
			this.lblSecondSource = new System.Windows.Forms.Label();
			this.gridCtrlSecond = new DevExpress.XtraGrid.GridControl();
			this.gridViewSecond = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridControl3 = new DevExpress.XtraGrid.GridControl();
			this.gridViewResutls = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.checkedComboBoxEdit1 = new DevExpress.XtraEditors.CheckedComboBoxEdit();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.lblLatHeading = new System.Windows.Forms.Label();
			this.checkedComboBoxEdit2 = new DevExpress.XtraEditors.CheckedComboBoxEdit();
			this.lblLonHeading = new System.Windows.Forms.Label();
			this.lblColumns = new System.Windows.Forms.Label();
			this.lblAction = new System.Windows.Forms.Label();
			this.cbActionType = new System.Windows.Forms.ComboBox();
			this.tabMultiple = new DevExpress.XtraTab.XtraTabControl();
			this.tabSourceOne = new DevExpress.XtraTab.XtraTabPage();
			this.tabSourceTwo = new DevExpress.XtraTab.XtraTabPage();
			this.tabSummary = new DevExpress.XtraTab.XtraTabPage();
			((System.ComponentModel.ISupportInitialize)(this.numThreadSelect)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl2)).BeginInit();
			this.contextMenuStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridCtrlSecond)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewSecond)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewResutls)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkedComboBoxEdit1.Properties)).BeginInit();
			this.tableLayoutPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkedComboBoxEdit2.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tabMultiple)).BeginInit();
			this.tabMultiple.SuspendLayout();
			this.tabSourceOne.SuspendLayout();
			this.tabSourceTwo.SuspendLayout();
			this.tabSummary.SuspendLayout();
			this.SuspendLayout();
			// 
			// cbOneToMany
			// 
			this.cbOneToMany.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cbOneToMany.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbOneToMany.FormattingEnabled = true;
			this.cbOneToMany.Items.AddRange(new object[] {
			"First Variable",
			"Second Variable"});
			this.cbOneToMany.Location = new System.Drawing.Point(371, 96);
			this.cbOneToMany.Name = "cbOneToMany";
			this.cbOneToMany.Size = new System.Drawing.Size(262, 21);
			this.cbOneToMany.TabIndex = 50;
			// 
			// numThreadSelect
			// 
			this.numThreadSelect.Location = new System.Drawing.Point(103, 96);
			this.numThreadSelect.Maximum = new decimal(new int[] {
			32,
			0,
			0,
			0});
			this.numThreadSelect.Name = "numThreadSelect";
			this.numThreadSelect.Size = new System.Drawing.Size(41, 20);
			this.numThreadSelect.TabIndex = 49;
			this.numThreadSelect.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			// 
			// lblThreads
			// 
			this.lblThreads.AutoSize = true;
			this.lblThreads.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblThreads.Location = new System.Drawing.Point(3, 93);
			this.lblThreads.Name = "lblThreads";
			this.lblThreads.Size = new System.Drawing.Size(94, 27);
			this.lblThreads.TabIndex = 48;
			this.lblThreads.Text = "Threads:";
			this.lblThreads.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnProcess
			// 
			this.btnProcess.Dock = System.Windows.Forms.DockStyle.Fill;
			this.btnProcess.Location = new System.Drawing.Point(371, 123);
			this.btnProcess.Name = "btnProcess";
			this.btnProcess.Size = new System.Drawing.Size(262, 33);
			this.btnProcess.TabIndex = 47;
			this.btnProcess.Text = "Process";
			this.btnProcess.UseVisualStyleBackColor = true;
			this.btnProcess.Click += new System.EventHandler(this.btnProcess_Click);
			// 
			// cbLonFirst
			// 
			this.cbLonFirst.DisplayMember = "ColumnName";
			this.cbLonFirst.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cbLonFirst.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbLonFirst.FormattingEnabled = true;
			this.cbLonFirst.Location = new System.Drawing.Point(371, 16);
			this.cbLonFirst.Name = "cbLonFirst";
			this.cbLonFirst.Size = new System.Drawing.Size(262, 21);
			this.cbLonFirst.TabIndex = 46;
			// 
			// lblFirstInfo
			// 
			this.lblFirstInfo.AutoSize = true;
			this.lblFirstInfo.Location = new System.Drawing.Point(169, 20);
			this.lblFirstInfo.Name = "lblFirstInfo";
			this.lblFirstInfo.Size = new System.Drawing.Size(0, 13);
			this.lblFirstInfo.TabIndex = 45;
			// 
			// cbLatFirst
			// 
			this.cbLatFirst.DisplayMember = "ColumnName";
			this.cbLatFirst.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cbLatFirst.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbLatFirst.FormattingEnabled = true;
			this.cbLatFirst.Location = new System.Drawing.Point(103, 16);
			this.cbLatFirst.Name = "cbLatFirst";
			this.cbLatFirst.Size = new System.Drawing.Size(262, 21);
			this.cbLatFirst.TabIndex = 44;
			// 
			// lblFirstSource
			// 
			this.lblFirstSource.AutoSize = true;
			this.lblFirstSource.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblFirstSource.Location = new System.Drawing.Point(3, 13);
			this.lblFirstSource.Name = "lblFirstSource";
			this.lblFirstSource.Size = new System.Drawing.Size(94, 27);
			this.lblFirstSource.TabIndex = 43;
			this.lblFirstSource.Text = "First Source:";
			this.lblFirstSource.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// gridControl2
			// 
			this.gridControl2.ContextMenuStrip = this.contextMenuStrip1;
			this.gridControl2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridControl2.Location = new System.Drawing.Point(0, 0);
			this.gridControl2.MainView = this.gridView1;
			this.gridControl2.Name = "gridControl2";
			this.gridControl2.Size = new System.Drawing.Size(581, 265);
			this.gridControl2.TabIndex = 42;
			this.gridControl2.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.gridView1});
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.pasteToolStripMenuItem,
			this.loadToolStripMenuItem,
			this.toolStripSeparator2,
			this.copyToolStripMenuItem,
			this.saveCsvToolStripMenuItem,
			this.toolStripSeparator1,
			this.pivotToolStripMenuItem});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(203, 206);
			this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
			// 
			// pasteToolStripMenuItem
			// 
			this.pasteToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("pasteToolStripMenuItem.Image")));
			this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
			this.pasteToolStripMenuItem.Size = new System.Drawing.Size(202, 38);
			this.pasteToolStripMenuItem.Text = "Paste";
			this.pasteToolStripMenuItem.Click += new System.EventHandler(this.btnPaste_Click);
			// 
			// loadToolStripMenuItem
			// 
			this.loadToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("loadToolStripMenuItem.Image")));
			this.loadToolStripMenuItem.Name = "loadToolStripMenuItem";
			this.loadToolStripMenuItem.Size = new System.Drawing.Size(202, 38);
			this.loadToolStripMenuItem.Text = "Load CSV";
			this.loadToolStripMenuItem.Click += new System.EventHandler(this.btnLoad_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(199, 6);
			// 
			// copyToolStripMenuItem
			// 
			this.copyToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.copyDataMenuTsi,
			this.copyOnlyMenuTsi});
			this.copyToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("copyToolStripMenuItem.Image")));
			this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
			this.copyToolStripMenuItem.Size = new System.Drawing.Size(202, 38);
			this.copyToolStripMenuItem.Text = "Copy";
			// 
			// copyDataMenuTsi
			// 
			this.copyDataMenuTsi.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.copyDataMenuTsi.Name = "copyDataMenuTsi";
			this.copyDataMenuTsi.Size = new System.Drawing.Size(163, 22);
			this.copyDataMenuTsi.Text = "With Headers";
			this.copyDataMenuTsi.Click += new System.EventHandler(this.copyDataMenuTsi_Click);
			// 
			// copyOnlyMenuTsi
			// 
			this.copyOnlyMenuTsi.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.copyOnlyMenuTsi.Name = "copyOnlyMenuTsi";
			this.copyOnlyMenuTsi.Size = new System.Drawing.Size(163, 22);
			this.copyOnlyMenuTsi.Text = "Data Only";
			this.copyOnlyMenuTsi.Click += new System.EventHandler(this.copyOnlyMenuTsi_Click);
			// 
			// saveCsvToolStripMenuItem
			// 
			this.saveCsvToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("saveCsvToolStripMenuItem.Image")));
			this.saveCsvToolStripMenuItem.Name = "saveCsvToolStripMenuItem";
			this.saveCsvToolStripMenuItem.Size = new System.Drawing.Size(202, 38);
			this.saveCsvToolStripMenuItem.Text = "Save CSV";
			this.saveCsvToolStripMenuItem.Click += new System.EventHandler(this.btnSaveCsv_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(199, 6);
			// 
			// pivotToolStripMenuItem
			// 
			this.pivotToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("pivotToolStripMenuItem.Image")));
			this.pivotToolStripMenuItem.Name = "pivotToolStripMenuItem";
			this.pivotToolStripMenuItem.Size = new System.Drawing.Size(202, 38);
			this.pivotToolStripMenuItem.Text = "Pivot";
			this.pivotToolStripMenuItem.Click += new System.EventHandler(this.btnViewResult_Click);
			// 
			// gridView1
			// 
			this.gridView1.DetailHeight = 182;
			this.gridView1.FixedLineWidth = 1;
			this.gridView1.GridControl = this.gridControl2;
			this.gridView1.Name = "gridView1";
			this.gridView1.OptionsBehavior.Editable = false;
			this.gridView1.OptionsCustomization.AllowGroup = true;
			this.gridView1.OptionsCustomization.AllowSort = false;
			this.gridView1.OptionsSelection.MultiSelect = true;
			this.gridView1.OptionsView.ShowAutoFilterRow = true;
			this.gridView1.OptionsView.ShowFooter = true;
			this.gridView1.PreviewIndent = 0;
			this.gridView1.DataSourceChanged += new System.EventHandler(this.gridView1_DataSourceChanged);
			// 
			// cbLonSecond
			// 
			this.cbLonSecond.DisplayMember = "ColumnName";
			this.cbLonSecond.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cbLonSecond.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbLonSecond.FormattingEnabled = true;
			this.cbLonSecond.Location = new System.Drawing.Point(371, 43);
			this.cbLonSecond.Name = "cbLonSecond";
			this.cbLonSecond.Size = new System.Drawing.Size(262, 21);
			this.cbLonSecond.TabIndex = 54;
			// 
			// lblSecondInfo
			// 
			this.lblSecondInfo.AutoSize = true;
			this.lblSecondInfo.Location = new System.Drawing.Point(169, 47);
			this.lblSecondInfo.Name = "lblSecondInfo";
			this.lblSecondInfo.Size = new System.Drawing.Size(0, 13);
			this.lblSecondInfo.TabIndex = 53;
			// 
			// cbLatSecond
			// 
			this.cbLatSecond.DisplayMember = "ColumnName";
			this.cbLatSecond.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cbLatSecond.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbLatSecond.FormattingEnabled = true;
			this.cbLatSecond.Location = new System.Drawing.Point(103, 43);
			this.cbLatSecond.Name = "cbLatSecond";
			this.cbLatSecond.Size = new System.Drawing.Size(262, 21);
			this.cbLatSecond.TabIndex = 52;
			// 
			// lblSecondSource
			// 
			this.lblSecondSource.AutoSize = true;
			this.lblSecondSource.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblSecondSource.Location = new System.Drawing.Point(3, 40);
			this.lblSecondSource.Name = "lblSecondSource";
			this.lblSecondSource.Size = new System.Drawing.Size(94, 27);
			this.lblSecondSource.TabIndex = 51;
			this.lblSecondSource.Text = "Second Source:";
			this.lblSecondSource.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// gridCtrlSecond
			// 
			this.gridCtrlSecond.ContextMenuStrip = this.contextMenuStrip1;
			this.gridCtrlSecond.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridCtrlSecond.Location = new System.Drawing.Point(0, 0);
			this.gridCtrlSecond.MainView = this.gridViewSecond;
			this.gridCtrlSecond.Name = "gridCtrlSecond";
			this.gridCtrlSecond.Size = new System.Drawing.Size(581, 265);
			this.gridCtrlSecond.TabIndex = 43;
			this.gridCtrlSecond.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.gridViewSecond});
			// 
			// gridViewSecond
			// 
			this.gridViewSecond.DetailHeight = 182;
			this.gridViewSecond.FixedLineWidth = 1;
			this.gridViewSecond.GridControl = this.gridCtrlSecond;
			this.gridViewSecond.Name = "gridViewSecond";
			this.gridViewSecond.OptionsBehavior.Editable = false;
			this.gridViewSecond.OptionsCustomization.AllowGroup = false;
			this.gridViewSecond.OptionsCustomization.AllowSort = false;
			this.gridViewSecond.OptionsSelection.MultiSelect = true;
			this.gridViewSecond.OptionsView.ShowAutoFilterRow = true;
			this.gridViewSecond.OptionsView.ShowFooter = true;
			this.gridViewSecond.PreviewIndent = 0;
			this.gridViewSecond.DataSourceChanged += new System.EventHandler(this.gridView1_DataSourceChanged);
			// 
			// gridControl3
			// 
			this.gridControl3.ContextMenuStrip = this.contextMenuStrip1;
			this.gridControl3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridControl3.Location = new System.Drawing.Point(0, 0);
			this.gridControl3.MainView = this.gridViewResutls;
			this.gridControl3.Name = "gridControl3";
			this.gridControl3.Size = new System.Drawing.Size(581, 265);
			this.gridControl3.TabIndex = 43;
			this.gridControl3.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.gridViewResutls});
			// 
			// gridViewResutls
			// 
			this.gridViewResutls.DetailHeight = 182;
			this.gridViewResutls.FixedLineWidth = 1;
			this.gridViewResutls.GridControl = this.gridControl3;
			this.gridViewResutls.Name = "gridViewResutls";
			this.gridViewResutls.OptionsBehavior.Editable = false;
			this.gridViewResutls.OptionsCustomization.AllowGroup = false;
			this.gridViewResutls.OptionsCustomization.AllowSort = false;
			this.gridViewResutls.OptionsSelection.MultiSelect = true;
			this.gridViewResutls.OptionsView.ShowAutoFilterRow = true;
			this.gridViewResutls.OptionsView.ShowFooter = true;
			this.gridViewResutls.PreviewIndent = 0;
			this.gridViewResutls.DataSourceChanged += new System.EventHandler(this.gridView1_DataSourceChanged);
			// 
			// checkedComboBoxEdit1
			// 
			this.checkedComboBoxEdit1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.checkedComboBoxEdit1.Location = new System.Drawing.Point(103, 70);
			this.checkedComboBoxEdit1.Name = "checkedComboBoxEdit1";
			this.checkedComboBoxEdit1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.checkedComboBoxEdit1.Size = new System.Drawing.Size(262, 20);
			this.checkedComboBoxEdit1.TabIndex = 56;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tableLayoutPanel1.ColumnCount = 3;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.Controls.Add(this.lblLatHeading, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.checkedComboBoxEdit2, 2, 3);
			this.tableLayoutPanel1.Controls.Add(this.checkedComboBoxEdit1, 1, 3);
			this.tableLayoutPanel1.Controls.Add(this.lblLonHeading, 2, 0);
			this.tableLayoutPanel1.Controls.Add(this.cbLatFirst, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.btnProcess, 2, 5);
			this.tableLayoutPanel1.Controls.Add(this.cbLonSecond, 2, 2);
			this.tableLayoutPanel1.Controls.Add(this.cbLonFirst, 2, 1);
			this.tableLayoutPanel1.Controls.Add(this.cbOneToMany, 2, 4);
			this.tableLayoutPanel1.Controls.Add(this.cbLatSecond, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.numThreadSelect, 1, 4);
			this.tableLayoutPanel1.Controls.Add(this.lblThreads, 0, 4);
			this.tableLayoutPanel1.Controls.Add(this.lblSecondSource, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.lblFirstSource, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.lblColumns, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.lblAction, 0, 5);
			this.tableLayoutPanel1.Controls.Add(this.cbActionType, 1, 5);
			this.tableLayoutPanel1.Location = new System.Drawing.Point(7, 3);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 7;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(636, 164);
			this.tableLayoutPanel1.TabIndex = 57;
			// 
			// lblLatHeading
			// 
			this.lblLatHeading.AutoSize = true;
			this.lblLatHeading.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblLatHeading.Location = new System.Drawing.Point(103, 0);
			this.lblLatHeading.Name = "lblLatHeading";
			this.lblLatHeading.Size = new System.Drawing.Size(262, 13);
			this.lblLatHeading.TabIndex = 44;
			this.lblLatHeading.Text = "Latitude";
			// 
			// checkedComboBoxEdit2
			// 
			this.checkedComboBoxEdit2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.checkedComboBoxEdit2.Location = new System.Drawing.Point(371, 70);
			this.checkedComboBoxEdit2.Name = "checkedComboBoxEdit2";
			this.checkedComboBoxEdit2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.checkedComboBoxEdit2.Size = new System.Drawing.Size(262, 20);
			this.checkedComboBoxEdit2.TabIndex = 58;
			// 
			// lblLonHeading
			// 
			this.lblLonHeading.AutoSize = true;
			this.lblLonHeading.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblLonHeading.Location = new System.Drawing.Point(371, 0);
			this.lblLonHeading.Name = "lblLonHeading";
			this.lblLonHeading.Size = new System.Drawing.Size(262, 13);
			this.lblLonHeading.TabIndex = 45;
			this.lblLonHeading.Text = "Longitude";
			// 
			// lblColumns
			// 
			this.lblColumns.AutoSize = true;
			this.lblColumns.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblColumns.Location = new System.Drawing.Point(3, 67);
			this.lblColumns.Name = "lblColumns";
			this.lblColumns.Size = new System.Drawing.Size(94, 26);
			this.lblColumns.TabIndex = 59;
			this.lblColumns.Text = "Output Columns:";
			this.lblColumns.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblAction
			// 
			this.lblAction.AutoSize = true;
			this.lblAction.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblAction.Location = new System.Drawing.Point(3, 120);
			this.lblAction.Name = "lblAction";
			this.lblAction.Size = new System.Drawing.Size(94, 39);
			this.lblAction.TabIndex = 60;
			this.lblAction.Text = "Action:";
			this.lblAction.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cbActionType
			// 
			this.cbActionType.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cbActionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbActionType.FormattingEnabled = true;
			this.cbActionType.Location = new System.Drawing.Point(103, 123);
			this.cbActionType.Name = "cbActionType";
			this.cbActionType.Size = new System.Drawing.Size(262, 21);
			this.cbActionType.TabIndex = 61;
			// 
			// tabMultiple
			// 
			this.tabMultiple.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tabMultiple.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Left;
			this.tabMultiple.HeaderOrientation = DevExpress.XtraTab.TabOrientation.Horizontal;
			this.tabMultiple.Location = new System.Drawing.Point(7, 172);
			this.tabMultiple.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this.tabMultiple.Name = "tabMultiple";
			this.tabMultiple.SelectedTabPage = this.tabSourceOne;
			this.tabMultiple.Size = new System.Drawing.Size(636, 271);
			this.tabMultiple.TabIndex = 58;
			this.tabMultiple.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
			this.tabSourceOne,
			this.tabSourceTwo,
			this.tabSummary});
			// 
			// tabSourceOne
			// 
			this.tabSourceOne.Controls.Add(this.gridControl2);
			this.tabSourceOne.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this.tabSourceOne.Name = "tabSourceOne";
			this.tabSourceOne.Size = new System.Drawing.Size(581, 265);
			this.tabSourceOne.Text = "Source 1";
			// 
			// tabSourceTwo
			// 
			this.tabSourceTwo.Controls.Add(this.gridCtrlSecond);
			this.tabSourceTwo.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this.tabSourceTwo.Name = "tabSourceTwo";
			this.tabSourceTwo.Size = new System.Drawing.Size(581, 265);
			this.tabSourceTwo.Text = "Source 2";
			// 
			// tabSummary
			// 
			this.tabSummary.Controls.Add(this.gridControl3);
			this.tabSummary.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this.tabSummary.Name = "tabSummary";
			this.tabSummary.Size = new System.Drawing.Size(581, 265);
			this.tabSummary.Text = "Results";
			// 
			// ucSetToSetRouting
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tabMultiple);
			this.Controls.Add(this.tableLayoutPanel1);
			this.Controls.Add(this.lblSecondInfo);
			this.Controls.Add(this.lblFirstInfo);
			this.Name = "ucSetToSetRouting";
			this.Size = new System.Drawing.Size(650, 444);
			this.Load += new System.EventHandler(this.ucSetToSetRouting_Load);
			((System.ComponentModel.ISupportInitialize)(this.numThreadSelect)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl2)).EndInit();
			this.contextMenuStrip1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridCtrlSecond)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewSecond)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewResutls)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkedComboBoxEdit1.Properties)).EndInit();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkedComboBoxEdit2.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tabMultiple)).EndInit();
			this.tabMultiple.ResumeLayout(false);
			this.tabSourceOne.ResumeLayout(false);
			this.tabSourceTwo.ResumeLayout(false);
			this.tabSummary.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private System.Windows.Forms.ComboBox cbOneToMany;
		private System.Windows.Forms.NumericUpDown numThreadSelect;
		private System.Windows.Forms.Label lblThreads;
		private System.Windows.Forms.Button btnProcess;
		private System.Windows.Forms.ComboBox cbLonFirst;
		private System.Windows.Forms.Label lblFirstInfo;
		private System.Windows.Forms.ComboBox cbLatFirst;
		private System.Windows.Forms.Label lblFirstSource;
		private DevExpress.XtraGrid.GridControl gridControl2;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
		private System.Windows.Forms.ComboBox cbLonSecond;
		private System.Windows.Forms.Label lblSecondInfo;
		private System.Windows.Forms.ComboBox cbLatSecond;
		private System.Windows.Forms.Label lblSecondSource;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem pasteToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem loadToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem copyDataMenuTsi;
		private System.Windows.Forms.ToolStripMenuItem copyOnlyMenuTsi;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem pivotToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem saveCsvToolStripMenuItem;
		private DevExpress.XtraGrid.GridControl gridCtrlSecond;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewSecond;
		private DevExpress.XtraGrid.GridControl gridControl3;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewResutls;
		private DevExpress.XtraEditors.CheckedComboBoxEdit checkedComboBoxEdit1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Label lblLatHeading;
		private System.Windows.Forms.Label lblLonHeading;
		private DevExpress.XtraEditors.CheckedComboBoxEdit checkedComboBoxEdit2;
		private System.Windows.Forms.Label lblColumns;
		private System.Windows.Forms.Label lblAction;
		private System.Windows.Forms.ComboBox cbActionType;
		private DevExpress.XtraTab.XtraTabControl tabMultiple;
		private DevExpress.XtraTab.XtraTabPage tabSourceOne;
		private DevExpress.XtraTab.XtraTabPage tabSourceTwo;
		private DevExpress.XtraTab.XtraTabPage tabSummary;
	}
}
