namespace SpatialXL
{
    // The ribbon's designer part: its controls (one tab; Lite-edition controls tagged "Lite"), their handlers, and the
    // ribbon collection Globals.Ribbons hands out.
    partial class SpatialXLRibbon : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>The add-in's ribbon once Office has created it.</summary>
        public static SpatialXLRibbon TheRibbon { get; private set; }

        public SpatialXLRibbon()
            : base(Globals.Factory.GetRibbonFactory())
        {
            InitializeComponent();
            TheRibbon = this;
        }

        internal Microsoft.Office.Tools.Ribbon.RibbonTab tabSpatialXL;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup grpSpatialXL;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnOpen;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnAddRangeLayer;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnRefresh;
        internal Microsoft.Office.Tools.Ribbon.RibbonCheckBox chkAutoRefresh;
        internal Microsoft.Office.Tools.Ribbon.RibbonCheckBox chkFloating;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnUnload;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup grpSelection;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnZoomSelected;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnCentreSelected;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnHighlightSelection;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnAddSTH;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnRSFH;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnClearAll;
        internal Microsoft.Office.Tools.Ribbon.RibbonCheckBox chkAutoZoom;
        internal Microsoft.Office.Tools.Ribbon.RibbonCheckBox chkAutoSelect;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup grpTools;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnUpdateExtents;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnClassify;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnCluster;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnCreateMacroModule;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup grpPublish;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnPublish;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnPublishBriefcase;
        internal Microsoft.Office.Tools.Ribbon.RibbonMenu mnuLauncher;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup grpHelp;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnAbout;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnHelp;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnLog;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnManageLauncher;

        private void InitializeComponent()
        {
            this.tabSpatialXL = this.Factory.CreateRibbonTab();
            this.grpSpatialXL = this.Factory.CreateRibbonGroup();
            this.btnOpen = this.Factory.CreateRibbonButton();
            this.btnAddRangeLayer = this.Factory.CreateRibbonButton();
            this.btnRefresh = this.Factory.CreateRibbonButton();
            this.chkAutoRefresh = this.Factory.CreateRibbonCheckBox();
            this.chkFloating = this.Factory.CreateRibbonCheckBox();
            this.btnUnload = this.Factory.CreateRibbonButton();
            this.grpSelection = this.Factory.CreateRibbonGroup();
            this.btnZoomSelected = this.Factory.CreateRibbonButton();
            this.btnCentreSelected = this.Factory.CreateRibbonButton();
            this.btnHighlightSelection = this.Factory.CreateRibbonButton();
            this.btnAddSTH = this.Factory.CreateRibbonButton();
            this.btnRSFH = this.Factory.CreateRibbonButton();
            this.btnClearAll = this.Factory.CreateRibbonButton();
            this.chkAutoZoom = this.Factory.CreateRibbonCheckBox();
            this.chkAutoSelect = this.Factory.CreateRibbonCheckBox();
            this.grpTools = this.Factory.CreateRibbonGroup();
            this.btnUpdateExtents = this.Factory.CreateRibbonButton();
            this.btnClassify = this.Factory.CreateRibbonButton();
            this.btnCluster = this.Factory.CreateRibbonButton();
            this.btnCreateMacroModule = this.Factory.CreateRibbonButton();
            this.grpPublish = this.Factory.CreateRibbonGroup();
            this.btnPublish = this.Factory.CreateRibbonButton();
            this.btnPublishBriefcase = this.Factory.CreateRibbonButton();
            this.mnuLauncher = this.Factory.CreateRibbonMenu();
            this.grpHelp = this.Factory.CreateRibbonGroup();
            this.btnAbout = this.Factory.CreateRibbonButton();
            this.btnHelp = this.Factory.CreateRibbonButton();
            this.btnLog = this.Factory.CreateRibbonButton();
            this.btnManageLauncher = this.Factory.CreateRibbonButton();
            this.tabSpatialXL.Label = "SpatialXL";
            this.tabSpatialXL.Name = "tabSpatialXL";
            this.grpSpatialXL.Label = "SpatialXL";
            this.grpSpatialXL.Name = "grpSpatialXL";
            this.btnOpen.Label = "Show Map";
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Tag = "Lite";
            this.btnOpen.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnOpen_Click);
            this.grpSpatialXL.Items.Add(this.btnOpen);
            this.btnAddRangeLayer.Label = "Add Range Layer";
            this.btnAddRangeLayer.Name = "btnAddRangeLayer";
            this.btnAddRangeLayer.Tag = "Lite";
            this.btnAddRangeLayer.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnAddRangeLayer_Click);
            this.grpSpatialXL.Items.Add(this.btnAddRangeLayer);
            this.btnRefresh.Label = "Refresh Excel Layers";
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Tag = "Lite";
            this.btnRefresh.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnRefresh_Click);
            this.grpSpatialXL.Items.Add(this.btnRefresh);
            this.chkAutoRefresh.Label = "Auto Refresh";
            this.chkAutoRefresh.Name = "chkAutoRefresh";
            this.chkAutoRefresh.Tag = "Lite";
            this.chkAutoRefresh.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.chkAutoRefresh_Click);
            this.grpSpatialXL.Items.Add(this.chkAutoRefresh);
            this.chkFloating.Label = "Floating Window";
            this.chkFloating.Name = "chkFloating";
            this.chkFloating.Tag = "Lite";
            this.chkFloating.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.chkFloating_Click);
            this.grpSpatialXL.Items.Add(this.chkFloating);
            this.btnUnload.Label = "Unload";
            this.btnUnload.Name = "btnUnload";
            this.btnUnload.Tag = "Lite";
            this.btnUnload.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.BtnUnload_Click);
            this.grpSpatialXL.Items.Add(this.btnUnload);
            this.tabSpatialXL.Groups.Add(this.grpSpatialXL);
            this.grpSelection.Label = "Selection";
            this.grpSelection.Name = "grpSelection";
            this.btnZoomSelected.Label = "Zoom Selected";
            this.btnZoomSelected.Name = "btnZoomSelected";
            this.btnZoomSelected.Tag = "Lite";
            this.btnZoomSelected.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnZoomSelected_Click);
            this.grpSelection.Items.Add(this.btnZoomSelected);
            this.btnCentreSelected.Label = "Zoom and Highlight";
            this.btnCentreSelected.Name = "btnCentreSelected";
            this.btnCentreSelected.Tag = "Lite";
            this.btnCentreSelected.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnCentreSelected_Click);
            this.grpSelection.Items.Add(this.btnCentreSelected);
            this.btnHighlightSelection.Label = "Highlight Selection";
            this.btnHighlightSelection.Name = "btnHighlightSelection";
            this.btnHighlightSelection.Tag = "Lite";
            this.btnHighlightSelection.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnHighlightSelection_Click);
            this.grpSelection.Items.Add(this.btnHighlightSelection);
            this.btnAddSTH.Label = "Add to Highlights";
            this.btnAddSTH.Name = "btnAddSTH";
            this.btnAddSTH.Tag = "Lite";
            this.btnAddSTH.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnAddSTH_Click);
            this.grpSelection.Items.Add(this.btnAddSTH);
            this.btnRSFH.Label = "Remove from Highlights";
            this.btnRSFH.Name = "btnRSFH";
            this.btnRSFH.Tag = "Lite";
            this.btnRSFH.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnRSFH_Click);
            this.grpSelection.Items.Add(this.btnRSFH);
            this.btnClearAll.Label = "Clear Highlights";
            this.btnClearAll.Name = "btnClearAll";
            this.btnClearAll.Tag = "Lite";
            this.btnClearAll.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnClearAll_Click);
            this.grpSelection.Items.Add(this.btnClearAll);
            this.chkAutoZoom.Label = "Auto Zoom";
            this.chkAutoZoom.Name = "chkAutoZoom";
            this.chkAutoZoom.Tag = "Lite";
            this.grpSelection.Items.Add(this.chkAutoZoom);
            this.chkAutoSelect.Label = "Auto Select";
            this.chkAutoSelect.Name = "chkAutoSelect";
            this.chkAutoSelect.Tag = "Lite";
            this.grpSelection.Items.Add(this.chkAutoSelect);
            this.tabSpatialXL.Groups.Add(this.grpSelection);
            this.grpTools.Label = "Tools";
            this.grpTools.Name = "grpTools";
            this.btnUpdateExtents.Label = "Update Extents";
            this.btnUpdateExtents.Name = "btnUpdateExtents";
            this.btnUpdateExtents.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnUpdateExtents_Click);
            this.grpTools.Items.Add(this.btnUpdateExtents);
            this.btnClassify.Label = "Classify Sheet";
            this.btnClassify.Name = "btnClassify";
            this.btnClassify.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnClassify_Click);
            this.grpTools.Items.Add(this.btnClassify);
            this.btnCluster.Label = "Cluster";
            this.btnCluster.Name = "btnCluster";
            this.btnCluster.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnCluster_Click);
            this.grpTools.Items.Add(this.btnCluster);
            this.btnCreateMacroModule.Label = "Create Macro Module";
            this.btnCreateMacroModule.Name = "btnCreateMacroModule";
            this.btnCreateMacroModule.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnCreateMacroModule_Click);
            this.grpTools.Items.Add(this.btnCreateMacroModule);
            this.tabSpatialXL.Groups.Add(this.grpTools);
            this.grpPublish.Label = "Publish";
            this.grpPublish.Name = "grpPublish";
            this.btnPublish.Label = "Publish";
            this.btnPublish.Name = "btnPublish";
            this.btnPublish.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnPublish_Click);
            this.grpPublish.Items.Add(this.btnPublish);
            this.btnPublishBriefcase.Label = "Publish Briefcase";
            this.btnPublishBriefcase.Name = "btnPublishBriefcase";
            this.btnPublishBriefcase.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnPublishBriefcase_Click);
            this.grpPublish.Items.Add(this.btnPublishBriefcase);
            this.mnuLauncher.Label = "Launch";
            this.mnuLauncher.Name = "mnuLauncher";
            this.grpPublish.Items.Add(this.mnuLauncher);
            this.tabSpatialXL.Groups.Add(this.grpPublish);
            this.grpHelp.Label = "Help";
            this.grpHelp.Name = "grpHelp";
            this.btnAbout.Label = "About";
            this.btnAbout.Name = "btnAbout";
            this.btnAbout.Tag = "Lite";
            this.btnAbout.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnAbout_Click);
            this.grpHelp.Items.Add(this.btnAbout);
            this.btnHelp.Label = "Help";
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Tag = "Lite";
            this.btnHelp.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnHelp_Click);
            this.grpHelp.Items.Add(this.btnHelp);
            this.btnLog.Label = "Log";
            this.btnLog.Name = "btnLog";
            this.btnLog.Tag = "Lite";
            this.btnLog.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnLog_Click);
            this.grpHelp.Items.Add(this.btnLog);
            this.tabSpatialXL.Groups.Add(this.grpHelp);
            this.chkAutoRefresh.Checked = true;
            this.chkAutoSelect.Checked = true;
            this.btnManageLauncher.Label = "Manage Launch Items";
            this.btnManageLauncher.Name = "btnManageLauncher";
            this.btnManageLauncher.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnManageLauncher_Click);
            this.mnuLauncher.Items.Add(this.btnManageLauncher);
            this.Name = "SpatialXLRibbon";
            this.RibbonType = "Microsoft.Excel.Workbook";
            this.Tabs.Add(this.tabSpatialXL);
            this.Load += new Microsoft.Office.Tools.Ribbon.RibbonUIEventHandler(this.SpatialXLRibbon_Load);
        }
    }

    partial class ThisRibbonCollection : Microsoft.Office.Tools.Ribbon.RibbonCollectionBase
    {
        internal ThisRibbonCollection(Microsoft.Office.Tools.Ribbon.RibbonFactory factory) : base(factory) { }

        internal SpatialXLRibbon SpatialXLRibbon => this.GetRibbon<SpatialXLRibbon>();
    }

    internal sealed partial class Globals
    {
        private static ThisAddIn _ThisAddIn;
        private static ThisRibbonCollection _ThisRibbonCollection;
    }
}
