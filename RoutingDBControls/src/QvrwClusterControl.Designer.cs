using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraSpreadsheet;
using DevExpress.XtraTab;

namespace RoutingDBControls
{
    // The designer part of the vehicle-routing screen (not in the first commit): the controls the
    // screen's code names, and the ribbon items, menus and events that start its handlers.
    partial class QvrwClusterControl
    {
        private System.ComponentModel.IContainer components = null;

        private RibbonControl ribbonControl;
        private RibbonStatusBar ribbonStatusBar;
        private BarButtonItem ribbonButton13, ribbonButton14;
        private BarCheckItem ribbonCheck1, ribbonCheck2, ribbonCheck3, ribbonCheck4, ribbonCheck5, ribbonCheck6, ribbonCheck7;
        private BarToggleSwitchItem ribbonToggleItem;
        private BarEditItem ribbonEditItem1, ribbonEditItem2, ribbonEditItem3, ribbonEditItem4, ribbonEditItem5, iterationItem, firstVariableItem;
        private BarStaticItem ribbonStaticItem, ribbonStaticItem2;
        private BarSubItem ribbonSubItem;
        private RepositoryItemComboBox comboBoxRepository, chartComboRepository;
        private RepositoryItemLookUpEdit gridLookUpRepository;

        private XtraTabControl mainTabs, detailTabs, formulaTabs;
        private XtraTabPage mainTabPage1, mainTabPage2, mainTabPage3, mainTabPage4, detailTab, pivotTab;
        private SpreadsheetControl spreadsheet;
        private SpreadsheetFormulaBar formulaBar;

        private ComboBox secondFilterCombo, thirdFilterCombo, firstFilterCombo, sixthFilterCombo, seventhFilterCombo, secondActionComboBox,
            detailComboBox, toolbarComboBox, zoomComboBox2, fifthFilterCombo, fourthFilterCombo, eighthFilterCombo;
        private ComboBox gridComboBox1, gridComboBox2, gridComboBox3, gridComboBox4, gridComboBox5, gridComboBox6, gridComboBox7, gridComboBox8,
            zoomComboBox1, loadingComboBox1, loadingComboBox2;
        private CheckedComboBoxEdit checkedComboBox, checkedComboBox2;
        private ComboBox actionComboBox1, actionComboBox2, actionComboBox3, actionComboBox4, firstVariableCombo, secondVariableCombo;
        private Panel actionPanel;

        private GridControl pointGrid, summaryGrid, clusterGrid, historyGrid;
        private GridView pointGridView, vehicleGrid, clusterGridView, gridView;
        private GridColumn keyColumn, distanceColumn, routeColumn3;
        private GridColumn summaryColumn2, summaryColumn4, summaryColumn5, summaryColumn8, routeColumn6, routeColumn7, routeColumn8;
        private PivotGridControl pivotGrid;
        private ContextMenuStrip contextMenu, gridContextMenu;

        private BarButtonItem AddButton(RibbonPageGroup group, string caption, ItemClickEventHandler handler)
        {
            var item = new BarButtonItem(ribbonControl.Manager, caption);
            item.ItemClick += handler;
            group.ItemLinks.Add(item);
            return item;
        }

        private static T AddField<T>(TableLayoutPanel panel, string caption, T editor) where T : Control
        {
            editor.Dock = DockStyle.Fill;
            panel.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
            panel.Controls.Add(editor);
            return editor;
        }

        private static ComboBox NewCombo()
        {
            return new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            SuspendLayout();

            // Ribbon: files, solving, clusters, map layers and options.
            ribbonControl = new RibbonControl { Dock = DockStyle.Top };
            ribbonStatusBar = new RibbonStatusBar { Ribbon = ribbonControl };
            ribbonControl.StatusBar = ribbonStatusBar;
            BarManager m = ribbonControl.Manager;
            comboBoxRepository = new RepositoryItemComboBox();
            chartComboRepository = new RepositoryItemComboBox();
            gridLookUpRepository = new RepositoryItemLookUpEdit { DisplayMember = "Right", ValueMember = "Left" };
            ribbonControl.RepositoryItems.Add(comboBoxRepository);
            ribbonControl.RepositoryItems.Add(chartComboRepository);
            ribbonControl.RepositoryItems.Add(gridLookUpRepository);

            var page = new RibbonPage("QVRW");
            var fileGroup = new RibbonPageGroup("Problem");
            var solveGroup = new RibbonPageGroup("Solve");
            var clusterGroup = new RibbonPageGroup("Clusters");
            var mapGroup = new RibbonPageGroup("Map");
            var optionsGroup = new RibbonPageGroup("Options");
            page.Groups.AddRange(new[] { fileGroup, solveGroup, clusterGroup, mapGroup, optionsGroup });
            ribbonControl.Pages.Add(page);

            AddButton(fileGroup, "New", NewDocument);
            AddButton(fileGroup, "Open", OpenProblem);
            ribbonSubItem = new BarSubItem(m, "Recent");
            fileGroup.ItemLinks.Add(ribbonSubItem);
            AddButton(fileGroup, "Save", SaveProblem);
            AddButton(fileGroup, "Save As", SaveProblemAsItem);
            AddButton(fileGroup, "Refresh input", refreshButton_ItemClick);
            AddButton(fileGroup, "Points table from selection", RefreshWithWaitForm);
            AddButton(fileGroup, "Vehicles table from selection", RefreshWithWaitCursor);
            AddButton(fileGroup, "Validate", ValidateAndReport);
            AddButton(fileGroup, "Import demands (clipboard)", ImportDemandsFromClipboard);
            AddButton(fileGroup, "Import demands (CSV)", ImportDemandsFromCsv);
            AddButton(fileGroup, "Export points CSV", barExportToCSV_ItemClick);
            AddButton(fileGroup, "Export results CSV", ExportResultsCsv);
            AddButton(fileGroup, "GPX settings", ShowGpxSettingsClick);
            AddButton(fileGroup, "Export GPX", ExportGpxRoutes);

            iterationItem = new BarEditItem(m) { Caption = "Weight", Edit = gridLookUpRepository, EditWidth = 120, EditValue = 0 };
            firstVariableItem = new BarEditItem(m) { Caption = "Routes at a time", Edit = new RepositoryItemSpinEdit(), EditValue = 1 };
            solveGroup.ItemLinks.Add(iterationItem);
            solveGroup.ItemLinks.Add(firstVariableItem);
            AddButton(solveGroup, "Calculate matrices", RunWeightCalculation);
            AddButton(solveGroup, "Clear matrices", ClearMatrix);
            ribbonEditItem2 = new BarEditItem(m) { Caption = "Pool", Edit = comboBoxRepository, EditWidth = 120 };
            ribbonEditItem3 = new BarEditItem(m) { Caption = "Max trips", Edit = new RepositoryItemSpinEdit(), EditValue = 1 };
            ribbonEditItem5 = new BarEditItem(m) { Caption = "Time limit (s)", Edit = new RepositoryItemSpinEdit(), EditValue = 0m };
            ribbonEditItem3.EditValueChanged += OnMaxTripsChanged;
            solveGroup.ItemLinks.Add(ribbonEditItem2);
            solveGroup.ItemLinks.Add(ribbonEditItem3);
            solveGroup.ItemLinks.Add(ribbonEditItem5);
            AddButton(solveGroup, "Solve", SolveAll);
            AddButton(solveGroup, "Solve visible clusters", SolveUniqueClusters);
            AddButton(solveGroup, "Solve selection", OnSolveClicked);
            ribbonCheck1 = new BarCheckItem(m, false) { Caption = "Dynamic optimise" };
            ribbonCheck1.ItemClick += ToggleDynamicOptimize;
            solveGroup.ItemLinks.Add(ribbonCheck1);
            AddButton(solveGroup, "Clear results", ClearResultsOnConfirm);
            AddButton(solveGroup, "Advanced", ShowAdvancedOptions);

            ribbonCheck6 = new BarCheckItem(m, false) { Caption = "Auto level" };
            ribbonCheck6.ItemClick += qvrw_checkAutoLevel_ItemClick;
            ribbonCheck7 = new BarCheckItem(m, false) { Caption = "As many as possible" };
            ribbonCheck7.ItemClick += qvrw_checkAsManyAsPossible_ItemClick;
            ribbonEditItem4 = new BarEditItem(m) { Caption = "Tolerance %", Edit = new RepositoryItemSpinEdit(), EditValue = 0 };
            ribbonEditItem4.EditValueChanged += qvrw_spinAutoPctTolerance_EditValueChanged;
            clusterGroup.ItemLinks.Add(ribbonCheck6);
            clusterGroup.ItemLinks.Add(ribbonCheck7);
            clusterGroup.ItemLinks.Add(ribbonEditItem4);
            AddButton(clusterGroup, "Assign selection", AssignSelectedToCluster);
            AddButton(clusterGroup, "Clear clusters", ClearClusters);
            ribbonButton13 = AddButton(clusterGroup, "Back", barBackButton_ItemClick);
            ribbonButton14 = AddButton(clusterGroup, "Forward", barForwardButton_ItemClick);
            ribbonButton13.Enabled = ribbonButton14.Enabled = false;

            ribbonCheck2 = new BarCheckItem(m, false) { Caption = "Geographic units" };
            ribbonCheck3 = new BarCheckItem(m, false) { Caption = "Routes layer" };
            ribbonCheck3.ItemClick += ToggleResultsLayer;
            ribbonCheck4 = new BarCheckItem(m, false) { Caption = "Points layer" };
            ribbonCheck4.ItemClick += ToggleClustersLayer;
            ribbonCheck5 = new BarCheckItem(m, false) { Caption = "Clusters layer" };
            ribbonCheck5.ItemClick += ToggleClusterLayer;
            ribbonEditItem1 = new BarEditItem(m) { Caption = "Cluster distance (m)", Edit = new RepositoryItemSpinEdit(), EditValue = 100 };
            ribbonEditItem1.EditValueChanged += OnClusterLayerChanged;
            mapGroup.ItemLinks.Add(ribbonCheck2);
            mapGroup.ItemLinks.Add(ribbonCheck3);
            mapGroup.ItemLinks.Add(ribbonCheck4);
            mapGroup.ItemLinks.Add(ribbonCheck5);
            mapGroup.ItemLinks.Add(ribbonEditItem1);
            AddButton(mapGroup, "Refresh routes", OnRefreshResultsLayer);
            AddButton(mapGroup, "Results layer", AddResultsLayer);
            AddButton(mapGroup, "Projection", ChooseProjection);

            ribbonToggleItem = new BarToggleSwitchItem { Caption = "Deep logging" };
            m.Items.Add(ribbonToggleItem);
            optionsGroup.ItemLinks.Add(ribbonToggleItem);
            AddButton(optionsGroup, "Save settings", SaveSettings);

            ribbonStaticItem = new BarStaticItem { Caption = string.Empty };
            ribbonStaticItem2 = new BarStaticItem { Caption = string.Empty };
            m.Items.Add(ribbonStaticItem);
            m.Items.Add(ribbonStaticItem2);
            ribbonStatusBar.ItemLinks.Add(ribbonStaticItem);
            ribbonStatusBar.ItemLinks.Add(ribbonStaticItem2);

            // Page 1: the input workbook.
            mainTabs = new XtraTabControl { Dock = DockStyle.Fill };
            mainTabPage1 = new XtraTabPage("Input");
            mainTabPage2 = new XtraTabPage("Columns");
            mainTabPage3 = new XtraTabPage("Matrix");
            mainTabPage4 = new XtraTabPage("Results");
            mainTabs.TabPages.AddRange(new[] { mainTabPage1, mainTabPage2, mainTabPage3, mainTabPage4 });
            mainTabs.SelectedPageChanged += xtraTabControl1_SelectedPageChanged;
            mainTabs.CustomHeaderButtonClick += ToggleFormulaBarVisibility;
            spreadsheet = new SpreadsheetControl { Dock = DockStyle.Fill };
            spreadsheet.PopupMenuShowing += AddTableContextMenuItems;
            spreadsheet.CustomCellEdit += SetPointLookupEditor;
            formulaBar = new SpreadsheetFormulaBar { Dock = DockStyle.Top, Height = 24, SpreadsheetControl = spreadsheet };
            formulaTabs = new XtraTabControl { Dock = DockStyle.Top, Height = 24 };
            mainTabPage1.Controls.Add(spreadsheet);
            mainTabPage1.Controls.Add(formulaTabs);
            mainTabPage1.Controls.Add(formulaBar);

            // Page 2: which columns of the points and vehicles tables hold what, and the clusters.
            var columns = new TableLayoutPanel { Dock = DockStyle.Left, Width = 360, ColumnCount = 2, AutoScroll = true };
            secondFilterCombo = AddField(columns, "Point key", NewCombo());
            thirdFilterCombo = AddField(columns, "X", NewCombo());
            firstFilterCombo = AddField(columns, "Y", NewCombo());
            checkedComboBox = AddField(columns, "Cluster columns", new CheckedComboBoxEdit());
            sixthFilterCombo = AddField(columns, "Demand", NewCombo());
            seventhFilterCombo = AddField(columns, "Delay", NewCombo());
            secondActionComboBox = AddField(columns, "Visits", NewCombo());
            detailComboBox = AddField(columns, "Point pool", NewCombo());
            toolbarComboBox = AddField(columns, "Point vehicle", NewCombo());
            zoomComboBox2 = AddField(columns, "Allowed vehicle types", NewCombo());
            fifthFilterCombo = AddField(columns, "Start time", NewCombo());
            fourthFilterCombo = AddField(columns, "End time", NewCombo());
            eighthFilterCombo = AddField(columns, "Load time factor", NewCombo());
            checkedComboBox2 = AddField(columns, "Vehicle key columns", new CheckedComboBoxEdit());
            gridComboBox2 = AddField(columns, "Capacity", NewCombo());
            gridComboBox4 = AddField(columns, "Travel time factor", NewCombo());
            gridComboBox5 = AddField(columns, "Start point", NewCombo());
            gridComboBox6 = AddField(columns, "End point", NewCombo());
            gridComboBox3 = AddField(columns, "Shift time", NewCombo());
            gridComboBox7 = AddField(columns, "Vehicle pool", NewCombo());
            zoomComboBox1 = AddField(columns, "Vehicle type", NewCombo());
            gridComboBox8 = AddField(columns, "Priority", NewCombo());
            gridComboBox1 = AddField(columns, "Count", NewCombo());
            loadingComboBox1 = AddField(columns, "Time cost factor", NewCombo());
            loadingComboBox2 = AddField(columns, "Distance cost factor", NewCombo());
            checkedComboBox.EditValueChanged += OnClusterColumnChanged;
            checkedComboBox2.EditValueChanged += OnVehicleKeyChanged;
            gridComboBox7.SelectedIndexChanged += OnVehiclePoolChanged;

            var clusterTools = new TableLayoutPanel { Dock = DockStyle.Top, Height = 120, ColumnCount = 2 };
            actionComboBox1 = AddField(clusterTools, "Auto cluster", NewCombo());
            actionComboBox1.DisplayMember = "Item1";
            actionComboBox2 = AddField(clusterTools, "Pool", NewCombo());
            actionComboBox3 = AddField(clusterTools, "Cluster column", NewCombo());
            actionComboBox4 = AddField(clusterTools, "Group column", NewCombo());
            actionComboBox1.SelectedIndexChanged += OnAutoClusterSelected;
            var runCluster = new Button { Text = "Run auto cluster", AutoSize = true };
            runCluster.Click += RunAutoCluster;
            var clearCluster = new Button { Text = "Clear cluster column", AutoSize = true };
            clearCluster.Click += ClearClusterColumnValues;
            clusterTools.Controls.Add(runCluster);
            clusterTools.Controls.Add(clearCluster);
            actionPanel = new Panel { Dock = DockStyle.Top, Height = 160 };
            clusterGrid = new GridControl { Dock = DockStyle.Fill };
            clusterGridView = new GridView(clusterGrid);
            clusterGrid.MainView = clusterGridView;
            clusterGridView.OptionsSelection.MultiSelect = true;
            clusterGridView.CustomUnboundColumnData += PopulateClusterValue;
            clusterGridView.Columns.AddVisible("Key", "Cluster");
            clusterGridView.Columns.AddVisible("Pool", "Pool").ColumnEdit = chartComboRepository;
            clusterGrid.Enter += LoadPoolItems;
            var clusterMenu = new ContextMenuStrip(components);
            clusterMenu.Items.Add("Copy", null, CopyGridToClipboard);
            clusterMenu.Items.Add("Paste", null, PasteGridFromClipboard);
            clusterMenu.Items.Add("Add missing clusters", null, AddMissingClusters);
            clusterMenu.Items.Add("Pool of focused to selected", null, AssignFocusedPoolToSelected);
            clusterMenu.Items.Add("Delete selected", null, DeleteSelectedClusters);
            clusterGrid.ContextMenuStrip = clusterMenu;
            var clusterPanel = new Panel { Dock = DockStyle.Fill };
            clusterPanel.Controls.Add(clusterGrid);
            clusterPanel.Controls.Add(actionPanel);
            clusterPanel.Controls.Add(clusterTools);
            mainTabPage2.Controls.Add(clusterPanel);
            mainTabPage2.Controls.Add(columns);

            // Page 3: the points with their distance and time from the chosen point.
            var matrixTools = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 30 };
            firstVariableCombo = NewCombo();
            secondVariableCombo = NewCombo();
            matrixTools.Controls.Add(new Label { Text = "Key column", AutoSize = true });
            matrixTools.Controls.Add(firstVariableCombo);
            matrixTools.Controls.Add(new Label { Text = "From", AutoSize = true });
            matrixTools.Controls.Add(secondVariableCombo);
            firstVariableCombo.SelectedIndexChanged += cbAll_CheckedChanged;
            secondVariableCombo.SelectedIndexChanged += RefreshResultsGrid;
            pointGrid = new GridControl { Dock = DockStyle.Fill };
            pointGridView = new GridView(pointGrid);
            pointGrid.MainView = pointGridView;
            keyColumn = pointGridView.Columns.AddVisible("Key", "Key");
            distanceColumn = pointGridView.Columns.AddVisible("Distance", "Distance");
            routeColumn3 = pointGridView.Columns.AddVisible("Time", "Time");
            foreach (GridColumn c in new[] { keyColumn, distanceColumn, routeColumn3 })
                c.UnboundType = DevExpress.Data.UnboundColumnType.Object;
            pointGridView.CustomUnboundColumnData += FillUnboundColumn;
            pointGridView.CustomUnboundColumnData += PopulateGeometryHighlight;
            pointGridView.SelectionChanged += gridView1_SelectionChanged;
            pointGridView.DataSourceChanged += gridView2_DataSourceChanged;
            pointGridView.RowUpdated += OnRowChanged;
            gridContextMenu = new ContextMenuStrip(components);
            gridContextMenu.Items.Add("Copy with headers", null, barButtonItem1_ItemClick);
            gridContextMenu.Items.Add("Copy", null, barButtonItem3_ItemClick);
            gridContextMenu.Items.Add("Zoom to route", null, ZoomToRoute);
            gridContextMenu.Items.Add("Centre on route", null, CenterOnRoute);
            gridContextMenu.Items.Add("Highlight selected", null, HighlightSelectedRows);
            pointGrid.ContextMenuStrip = gridContextMenu;
            mainTabPage3.Controls.Add(pointGrid);
            mainTabPage3.Controls.Add(matrixTools);

            // Page 4: the results per stop, as a pivot, and the history of solves.
            detailTabs = new XtraTabControl { Dock = DockStyle.Fill };
            detailTab = new XtraTabPage("Stops");
            pivotTab = new XtraTabPage("Pivot");
            var historyTab = new XtraTabPage("History");
            detailTabs.TabPages.AddRange(new[] { detailTab, pivotTab, historyTab });
            summaryGrid = new GridControl { Dock = DockStyle.Fill };
            vehicleGrid = new GridView(summaryGrid);
            summaryGrid.MainView = vehicleGrid;
            vehicleGrid.Columns.AddVisible("VehicleIndex", "Vehicle");
            vehicleGrid.Columns.AddVisible("Sequence", "Sequence");
            summaryColumn2 = vehicleGrid.Columns.AddVisible("PointKey", "Point key");
            summaryColumn4 = vehicleGrid.Columns.AddVisible("Demand", "Demand");
            summaryColumn5 = vehicleGrid.Columns.AddVisible("Delay", "Delay");
            summaryColumn8 = vehicleGrid.Columns.AddVisible("Distance", "Distance");
            routeColumn6 = vehicleGrid.Columns.AddVisible("Pool", "Vehicle pool");
            routeColumn7 = vehicleGrid.Columns.AddVisible("X", "X");
            routeColumn8 = vehicleGrid.Columns.AddVisible("Y", "Y");
            foreach (GridColumn c in new[] { summaryColumn2, summaryColumn4, summaryColumn5, summaryColumn8, routeColumn6, routeColumn7, routeColumn8 })
                c.UnboundType = DevExpress.Data.UnboundColumnType.Object;
            vehicleGrid.CustomUnboundColumnData += PopulateCustomColumn;
            contextMenu = new ContextMenuStrip(components);
            contextMenu.Items.Add("Copy with headers", null, OnEnableAnyFilter);
            contextMenu.Items.Add("Copy", null, OnDisableAnyFilter);
            summaryGrid.ContextMenuStrip = contextMenu;
            detailTab.Controls.Add(summaryGrid);
            pivotGrid = new PivotGridControl { Dock = DockStyle.Fill };
            pivotTab.Controls.Add(pivotGrid);
            historyGrid = new GridControl { Dock = DockStyle.Fill };
            gridView = new GridView(historyGrid);
            historyGrid.MainView = gridView;
            historyTab.Controls.Add(historyGrid);
            mainTabPage4.Controls.Add(detailTabs);
            mainTabPage4.VisibleChanged += xtraTabPage2_PageVisibleChanged;

            // The control.
            Controls.Add(mainTabs);
            Controls.Add(ribbonStatusBar);
            Controls.Add(ribbonControl);
            Name = "QvrwClusterControl";
            Size = new System.Drawing.Size(1000, 700);
            Load += OnLoadSettings;
            ParentChanged += OnParentFormChanged;
            ResumeLayout(false);
        }
    }
}
