namespace RoutingDBControls {
    partial class ucRoutingPresentation {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucRoutingPresentation));
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem4 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem4 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip5 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem5 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem5 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip6 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem6 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem6 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip7 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem7 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem7 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip8 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem8 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem8 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip9 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem9 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem9 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip10 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem10 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem10 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip11 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem11 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem11 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip12 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem12 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem12 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip13 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem13 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem13 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip14 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem14 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem14 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip15 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem15 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem15 = new DevExpress.Utils.ToolTipItem();
            this.timerStatus = new System.Windows.Forms.Timer(this.components);
            this.ribbonControl = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.bOpenNetwork = new DevExpress.XtraBars.BarButtonItem();
            this.barSubsMRU = new DevExpress.XtraBars.BarSubItem();
            this.bSaveNetworkDB = new DevExpress.XtraBars.BarButtonItem();
            this.bBuildNetwork = new DevExpress.XtraBars.BarButtonItem();
            this.bRoute = new DevExpress.XtraBars.BarButtonItem();
            this.bDTA = new DevExpress.XtraBars.BarButtonItem();
            this.bMatrix = new DevExpress.XtraBars.BarButtonItem();
            this.bBulk = new DevExpress.XtraBars.BarButtonItem();
            this.bSetToSet = new DevExpress.XtraBars.BarButtonItem();
            this.bOptimize = new DevExpress.XtraBars.BarButtonItem();
            this.bTruckScheduling = new DevExpress.XtraBars.BarButtonItem();
            this.bQVRW = new DevExpress.XtraBars.BarButtonItem();
            this.bRouteArea = new DevExpress.XtraBars.BarButtonItem();
            this.bAbout = new DevExpress.XtraBars.BarButtonItem();
            this.bSupportPage = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonPageFile = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroupFile = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageRouting = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroupRouting = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroupMulti = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroupArea = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageOptimize = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroupOptimize = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageHelp = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroupHelp = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.headerPanel = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.bySplashControl = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(BusyForm), true, true, typeof(System.Windows.Forms.UserControl));
            this.toolStripPanelBottom = new System.Windows.Forms.ToolStripPanel();
            this.toolStripPanelTop = new System.Windows.Forms.ToolStripPanel();
            this.toolStripPanelRight = new System.Windows.Forms.ToolStripPanel();
            this.toolStripPanelLeft = new System.Windows.Forms.ToolStripPanel();
            this.toolStripContentPanel = new System.Windows.Forms.ToolStripContentPanel();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.slPrompt = new System.Windows.Forms.ToolStripStatusLabel();
            this.bStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.bCancel = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).BeginInit();
            this.contentPanel.SuspendLayout();
            this.headerPanel.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // timerStatus
            // 
            this.timerStatus.Enabled = true;
            this.timerStatus.Interval = 500;
            this.timerStatus.Tick += new System.EventHandler(this.ControlTimerTick);
            // 
            // ribbonControl
            // 
            this.ribbonControl.ExpandCollapseItem.Id = 0;
            this.ribbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbonControl.ExpandCollapseItem,
            this.bOpenNetwork,
            this.barSubsMRU,
            this.bSaveNetworkDB,
            this.bBuildNetwork,
            this.bRoute,
            this.bDTA,
            this.bMatrix,
            this.bBulk,
            this.bSetToSet,
            this.bOptimize,
            this.bTruckScheduling,
            this.bQVRW,
            this.bRouteArea,
            this.bAbout,
            this.bSupportPage});
            this.ribbonControl.Location = new System.Drawing.Point(0, 0);
            this.ribbonControl.Margin = new System.Windows.Forms.Padding(2);
            this.ribbonControl.MaxItemId = 16;
            this.ribbonControl.Name = StringTable.gf(-1931659881);
            this.ribbonControl.OptionsMenuMinWidth = 165;
            this.ribbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPageFile,
            this.ribbonPageRouting,
            this.ribbonPageOptimize,
            this.ribbonPageHelp});
            this.ribbonControl.QuickToolbarItemLinks.Add(this.bAbout);
            this.ribbonControl.QuickToolbarItemLinks.Add(this.bOpenNetwork);
            this.ribbonControl.QuickToolbarItemLinks.Add(this.barSubsMRU);
            this.ribbonControl.QuickToolbarItemLinks.Add(this.bRoute, true);
            this.ribbonControl.QuickToolbarItemLinks.Add(this.bDTA);
            this.ribbonControl.QuickToolbarItemLinks.Add(this.bOptimize);
            this.ribbonControl.QuickToolbarItemLinks.Add(this.bMatrix, true);
            this.ribbonControl.QuickToolbarItemLinks.Add(this.bSetToSet);
            this.ribbonControl.QuickToolbarItemLinks.Add(this.bBulk);
            this.ribbonControl.QuickToolbarItemLinks.Add(this.bTruckScheduling);
            this.ribbonControl.QuickToolbarItemLinks.Add(this.bQVRW);
            this.ribbonControl.QuickToolbarItemLinks.Add(this.bBuildNetwork, true);
            this.ribbonControl.QuickToolbarItemLinks.Add(this.bSaveNetworkDB);
            this.ribbonControl.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
            this.ribbonControl.Size = new System.Drawing.Size(689, 150);
            this.ribbonControl.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Below;
            // 
            // bOpenNetwork
            // 
            this.bOpenNetwork.Caption = StringTable.gf(-1931659880);
            this.bOpenNetwork.Id = 1;
            this.bOpenNetwork.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject(StringTable.gf(-1931659849))));
            this.bOpenNetwork.Name = StringTable.gf(-1931659810);
            this.bOpenNetwork.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem1.Text = StringTable.gf(-1931659825);
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = StringTable.gf(-1931659782);
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.bOpenNetwork.SuperTip = superToolTip1;
            this.bOpenNetwork.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bOpenNetwork_ItemClick);
            // 
            // barSubsMRU
            // 
            this.barSubsMRU.Caption = StringTable.gf(-1931660001);
            this.barSubsMRU.Id = 2;
            this.barSubsMRU.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject(StringTable.gf(-1931736396))));
            this.barSubsMRU.Name = StringTable.gf(-1931736355);
            this.barSubsMRU.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem2.Text = StringTable.gf(-1931660032);
            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = StringTable.gf(-1931659974);
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem2);
            this.barSubsMRU.SuperTip = superToolTip2;
            // 
            // bSaveNetworkDB
            // 
            this.bSaveNetworkDB.Caption = StringTable.gf(-1931659955);
            this.bSaveNetworkDB.Id = 3;
            this.bSaveNetworkDB.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject(StringTable.gf(-1931659912))));
            this.bSaveNetworkDB.Name = StringTable.gf(-1931659638);
            this.bSaveNetworkDB.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem3.Text = StringTable.gf(-1931659955);
            toolTipItem3.LeftIndent = 6;
            toolTipItem3.Text = StringTable.gf(-1931659614);
            superToolTip3.Items.Add(toolTipTitleItem3);
            superToolTip3.Items.Add(toolTipItem3);
            this.bSaveNetworkDB.SuperTip = superToolTip3;
            this.bSaveNetworkDB.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bSaveNetworkDB_ItemClick);
            // 
            // bBuildNetwork
            // 
            this.bBuildNetwork.Caption = StringTable.gf(-1931659771);
            this.bBuildNetwork.Id = 4;
            this.bBuildNetwork.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject(StringTable.gf(-1931659727))));
            this.bBuildNetwork.Name = StringTable.gf(-1931659687);
            this.bBuildNetwork.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem4.Text = StringTable.gf(-1931659657);
            toolTipItem4.LeftIndent = 6;
            toolTipItem4.Text = StringTable.gf(-1931659677);
            superToolTip4.Items.Add(toolTipTitleItem4);
            superToolTip4.Items.Add(toolTipItem4);
            this.bBuildNetwork.SuperTip = superToolTip4;
            this.bBuildNetwork.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bBuildNetwork_ItemClick_1);
            // 
            // bRoute
            // 
            this.bRoute.Caption = StringTable.gf(-1931659298);
            this.bRoute.Id = 5;
            this.bRoute.ImageOptions.SvgImage = ImageResources.SvgResource06();
            this.bRoute.Name = StringTable.gf(-1931659317);
            this.bRoute.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText)));
            toolTipTitleItem5.Text = StringTable.gf(-1931659296);
            toolTipItem5.LeftIndent = 6;
            toolTipItem5.Text = StringTable.gf(-1931659515);
            superToolTip5.Items.Add(toolTipTitleItem5);
            superToolTip5.Items.Add(toolTipItem5);
            this.bRoute.SuperTip = superToolTip5;
            this.bRoute.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bRoute_ItemClick);
            // 
            // bDTA
            // 
            this.bDTA.Caption = StringTable.gf(-1931659401);
            this.bDTA.Id = 6;
            this.bDTA.ImageOptions.SvgImage = ImageResources.SvgResource09();
            this.bDTA.Name = StringTable.gf(-1931659424);
            this.bDTA.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText)));
            toolTipTitleItem6.Text = StringTable.gf(-1931659401);
            toolTipItem6.LeftIndent = 6;
            toolTipItem6.Text = StringTable.gf(-1931661158);
            superToolTip6.Items.Add(toolTipTitleItem6);
            superToolTip6.Items.Add(toolTipItem6);
            this.bDTA.SuperTip = superToolTip6;
            this.bDTA.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bDTA_ItemClick);
            // 
            // bMatrix
            // 
            this.bMatrix.Caption = StringTable.gf(-1931661092);
            this.bMatrix.Id = 7;
            this.bMatrix.ImageOptions.SvgImage = ImageResources.SvgResource07();
            this.bMatrix.Name = StringTable.gf(-1931661111);
            this.bMatrix.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText)));
            toolTipTitleItem7.Text = StringTable.gf(-1931661092);
            toolTipItem7.LeftIndent = 6;
            toolTipItem7.Text = StringTable.gf(-1931661084);
            superToolTip7.Items.Add(toolTipTitleItem7);
            superToolTip7.Items.Add(toolTipItem7);
            this.bMatrix.SuperTip = superToolTip7;
            this.bMatrix.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bMatrix_ItemClick);
            // 
            // bBulk
            // 
            this.bBulk.Caption = StringTable.gf(-1931661225);
            this.bBulk.Id = 8;
            this.bBulk.ImageOptions.SvgImage = ImageResources.SvgResource01();
            this.bBulk.Name = StringTable.gf(-1931661246);
            this.bBulk.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText)));
            toolTipTitleItem8.Text = StringTable.gf(-1931661225);
            toolTipItem8.LeftIndent = 6;
            toolTipItem8.Text = StringTable.gf(-1931661197);
            superToolTip8.Items.Add(toolTipTitleItem8);
            superToolTip8.Items.Add(toolTipItem8);
            this.bBulk.SuperTip = superToolTip8;
            this.bBulk.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bBulk_ItemClick);
            // 
            // bSetToSet
            // 
            this.bSetToSet.Caption = StringTable.gf(-1931660883);
            this.bSetToSet.Id = 9;
            this.bSetToSet.ImageOptions.SvgImage = ImageResources.SvgResource05();
            this.bSetToSet.Name = StringTable.gf(-1931660862);
            this.bSetToSet.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText)));
            toolTipTitleItem9.Text = StringTable.gf(-1931660883);
            toolTipItem9.LeftIndent = 6;
            toolTipItem9.Text = StringTable.gf(-1931660801);
            superToolTip9.Items.Add(toolTipTitleItem9);
            superToolTip9.Items.Add(toolTipItem9);
            this.bSetToSet.SuperTip = superToolTip9;
            this.bSetToSet.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bSetToSet_ItemClick);
            // 
            // bOptimize
            // 
            this.bOptimize.Caption = StringTable.gf(-1931660637);
            this.bOptimize.Id = 10;
            this.bOptimize.ImageOptions.SvgImage = ImageResources.SvgResource02();
            this.bOptimize.Name = StringTable.gf(-1931660591);
            this.bOptimize.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText)));
            toolTipTitleItem10.Text = StringTable.gf(-1931655815);
            toolTipItem10.LeftIndent = 6;
            toolTipItem10.Text = StringTable.gf(-1931660600);
            superToolTip10.Items.Add(toolTipTitleItem10);
            superToolTip10.Items.Add(toolTipItem10);
            this.bOptimize.SuperTip = superToolTip10;
            this.bOptimize.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bOptimize_ItemClick);
            // 
            // bTruckScheduling
            // 
            this.bTruckScheduling.Caption = StringTable.gf(-1931660796);
            this.bTruckScheduling.Id = 11;
            this.bTruckScheduling.ImageOptions.SvgImage = ImageResources.SvgResource03();
            this.bTruckScheduling.Name = StringTable.gf(-1931660764);
            this.bTruckScheduling.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText)));
            toolTipTitleItem11.Text = StringTable.gf(-1931660796);
            toolTipItem11.LeftIndent = 6;
            toolTipItem11.Text = StringTable.gf(-1931660735);
            superToolTip11.Items.Add(toolTipTitleItem11);
            superToolTip11.Items.Add(toolTipItem11);
            this.bTruckScheduling.SuperTip = superToolTip11;
            this.bTruckScheduling.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bTruckScheduling_ItemClick);
            // 
            // bQVRW
            // 
            this.bQVRW.Caption = StringTable.gf(-1931660311);
            this.bQVRW.Id = 12;
            this.bQVRW.ImageOptions.SvgImage = ImageResources.SvgResource08();
            this.bQVRW.Name = StringTable.gf(-1931660492);
            this.bQVRW.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText)));
            toolTipTitleItem12.Text = StringTable.gf(-1931660508);
            toolTipItem12.LeftIndent = 6;
            toolTipItem12.Text = StringTable.gf(-1931660475);
            superToolTip12.Items.Add(toolTipTitleItem12);
            superToolTip12.Items.Add(toolTipItem12);
            this.bQVRW.SuperTip = superToolTip12;
            this.bQVRW.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bQVRW_ItemClick);
            // 
            // bRouteArea
            // 
            this.bRouteArea.Caption = StringTable.gf(-1931658103);
            this.bRouteArea.Id = 13;
            this.bRouteArea.ImageOptions.SvgImage = ImageResources.SvgResource04();
            this.bRouteArea.Name = StringTable.gf(-1931658077);
            this.bRouteArea.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText)));
            toolTipTitleItem13.Text = StringTable.gf(-1931658103);
            toolTipItem13.LeftIndent = 6;
            toolTipItem13.Text = StringTable.gf(-1931658023);
            superToolTip13.Items.Add(toolTipTitleItem13);
            superToolTip13.Items.Add(toolTipItem13);
            this.bRouteArea.SuperTip = superToolTip13;
            this.bRouteArea.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bRouteArea_ItemClick);
            // 
            // bAbout
            // 
            this.bAbout.Caption = StringTable.gf(-1931710816);
            this.bAbout.Id = 14;
            this.bAbout.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject(StringTable.gf(-1931658192))));
            this.bAbout.Name = StringTable.gf(-1931658152);
            toolTipTitleItem14.Text = StringTable.gf(-1931658122);
            toolTipItem14.LeftIndent = 6;
            toolTipItem14.Text = StringTable.gf(-1931658142);
            superToolTip14.Items.Add(toolTipTitleItem14);
            superToolTip14.Items.Add(toolTipItem14);
            this.bAbout.SuperTip = superToolTip14;
            this.bAbout.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bAbout_ItemClick);
            // 
            // bSupportPage
            // 
            this.bSupportPage.Caption = StringTable.gf(-1931657804);
            this.bSupportPage.Description = StringTable.gf(-1931657797);
            this.bSupportPage.Id = 15;
            this.bSupportPage.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject(StringTable.gf(-1931657774))));
            this.bSupportPage.Name = StringTable.gf(-1931657731);
            toolTipTitleItem15.Text = StringTable.gf(-1931657804);
            toolTipItem15.Text = StringTable.gf(-1931657797);
            superToolTip15.Items.Add(toolTipTitleItem15);
            superToolTip15.Items.Add(toolTipItem15);
            this.bSupportPage.SuperTip = superToolTip15;
            this.bSupportPage.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.SupportPage_ItemClick);
            // 
            // ribbonPageFile
            // 
            this.ribbonPageFile.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupFile});
            this.ribbonPageFile.Name = StringTable.gf(-1931657750);
            this.ribbonPageFile.Text = StringTable.gf(-1931646306);
            // 
            // ribbonPageGroupFile
            // 
            this.ribbonPageGroupFile.ItemLinks.Add(this.bOpenNetwork);
            this.ribbonPageGroupFile.ItemLinks.Add(this.barSubsMRU);
            this.ribbonPageGroupFile.ItemLinks.Add(this.bSaveNetworkDB);
            this.ribbonPageGroupFile.ItemLinks.Add(this.bBuildNetwork);
            this.ribbonPageGroupFile.Name = StringTable.gf(-1931657978);
            this.ribbonPageGroupFile.Text = StringTable.gf(-1931646306);
            // 
            // ribbonPageRouting
            // 
            this.ribbonPageRouting.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupRouting,
            this.ribbonPageGroupMulti,
            this.ribbonPageGroupArea});
            this.ribbonPageRouting.Name = StringTable.gf(-1931657921);
            this.ribbonPageRouting.Text = StringTable.gf(-1931712172);
            // 
            // ribbonPageGroupRouting
            // 
            this.ribbonPageGroupRouting.ItemLinks.Add(this.bRoute);
            this.ribbonPageGroupRouting.ItemLinks.Add(this.bDTA);
            this.ribbonPageGroupRouting.Name = StringTable.gf(-1931657941);
            this.ribbonPageGroupRouting.Text = StringTable.gf(-1931712172);
            // 
            // ribbonPageGroupMulti
            // 
            this.ribbonPageGroupMulti.ItemLinks.Add(this.bMatrix);
            this.ribbonPageGroupMulti.ItemLinks.Add(this.bBulk);
            this.ribbonPageGroupMulti.ItemLinks.Add(this.bSetToSet);
            this.ribbonPageGroupMulti.Name = StringTable.gf(-1931657920);
            this.ribbonPageGroupMulti.Text = StringTable.gf(-1931657861);
            // 
            // ribbonPageGroupArea
            // 
            this.ribbonPageGroupArea.ItemLinks.Add(this.bRouteArea);
            this.ribbonPageGroupArea.Name = StringTable.gf(-1931657873);
            this.ribbonPageGroupArea.Text = StringTable.gf(-1931657594);
            // 
            // ribbonPageOptimize
            // 
            this.ribbonPageOptimize.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupOptimize});
            this.ribbonPageOptimize.Name = StringTable.gf(-1931657590);
            this.ribbonPageOptimize.Text = StringTable.gf(-1931646225);
            // 
            // ribbonPageGroupOptimize
            // 
            this.ribbonPageGroupOptimize.ItemLinks.Add(this.bOptimize);
            this.ribbonPageGroupOptimize.ItemLinks.Add(this.bTruckScheduling);
            this.ribbonPageGroupOptimize.ItemLinks.Add(this.bQVRW);
            this.ribbonPageGroupOptimize.Name = StringTable.gf(-1931657561);
            this.ribbonPageGroupOptimize.Text = StringTable.gf(-1931646225);
            // 
            // ribbonPageHelp
            // 
            this.ribbonPageHelp.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupHelp});
            this.ribbonPageHelp.Name = StringTable.gf(-1931657507);
            this.ribbonPageHelp.Text = StringTable.gf(-1931657804);
            // 
            // ribbonPageGroupHelp
            // 
            this.ribbonPageGroupHelp.ItemLinks.Add(this.bAbout);
            this.ribbonPageGroupHelp.ItemLinks.Add(this.bSupportPage);
            this.ribbonPageGroupHelp.Name = StringTable.gf(-1931657526);
            this.ribbonPageGroupHelp.Text = StringTable.gf(-1931657804);
            // 
            // contentPanel
            // 
            this.contentPanel.Controls.Add(this.mainPanel);
            this.contentPanel.Controls.Add(this.headerPanel);
            this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contentPanel.Location = new System.Drawing.Point(0, 150);
            this.contentPanel.Name = StringTable.gf(-1931657499);
            this.contentPanel.Size = new System.Drawing.Size(689, 299);
            this.contentPanel.TabIndex = 5;
            // 
            // mainPanel
            // 
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.Location = new System.Drawing.Point(0, 21);
            this.mainPanel.Margin = new System.Windows.Forms.Padding(2);
            this.mainPanel.Name = StringTable.gf(-1931657697);
            this.mainPanel.Size = new System.Drawing.Size(689, 278);
            this.mainPanel.TabIndex = 1;
            // 
            // headerPanel
            // 
            this.headerPanel.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.headerPanel.Controls.Add(this.label1);
            this.headerPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.headerPanel.Location = new System.Drawing.Point(0, 0);
            this.headerPanel.Name = StringTable.gf(-1931657713);
            this.headerPanel.Size = new System.Drawing.Size(689, 21);
            this.headerPanel.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Font = new System.Drawing.Font(StringTable.gf(-1931714233), 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = StringTable.gf(-1931657668);
            this.label1.Size = new System.Drawing.Size(689, 21);
            this.label1.TabIndex = 0;
            this.label1.Text = AppName;
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // bySplashControl
            // 
            this.bySplashControl.ClosingDelay = 500;
            // 
            // toolStripPanelBottom
            // 
            this.toolStripPanelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolStripPanelBottom.Location = new System.Drawing.Point(0, 661);
            this.toolStripPanelBottom.Name = StringTable.gf(-1931657683);
            this.toolStripPanelBottom.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.toolStripPanelBottom.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.toolStripPanelBottom.Size = new System.Drawing.Size(1027, 25);
            // 
            // toolStripPanelTop
            // 
            this.toolStripPanelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolStripPanelTop.Location = new System.Drawing.Point(0, 0);
            this.toolStripPanelTop.Name = StringTable.gf(-1931657664);
            this.toolStripPanelTop.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.toolStripPanelTop.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.toolStripPanelTop.Size = new System.Drawing.Size(1027, 0);
            // 
            // toolStripPanelRight
            // 
            this.toolStripPanelRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolStripPanelRight.Location = new System.Drawing.Point(1002, 0);
            this.toolStripPanelRight.Name = StringTable.gf(-1931657608);
            this.toolStripPanelRight.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.toolStripPanelRight.RowMargin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.toolStripPanelRight.Size = new System.Drawing.Size(25, 661);
            // 
            // toolStripPanelLeft
            // 
            this.toolStripPanelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.toolStripPanelLeft.Location = new System.Drawing.Point(0, 0);
            this.toolStripPanelLeft.Name = StringTable.gf(-1931657314);
            this.toolStripPanelLeft.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.toolStripPanelLeft.RowMargin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.toolStripPanelLeft.Size = new System.Drawing.Size(0, 661);
            // 
            // toolStripContentPanel
            // 
            this.toolStripContentPanel.Margin = new System.Windows.Forms.Padding(6);
            this.toolStripContentPanel.Size = new System.Drawing.Size(1002, 661);
            // 
            // statusStrip
            // 
            this.statusStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.slPrompt,
            this.bStatus,
            this.progressBar,
            this.bCancel});
            this.statusStrip.Location = new System.Drawing.Point(0, 449);
            this.statusStrip.Name = StringTable.gf(-1931657289);
            this.statusStrip.ShowItemToolTips = true;
            this.statusStrip.Size = new System.Drawing.Size(689, 38);
            this.statusStrip.TabIndex = 3;
            this.statusStrip.Text = StringTable.gf(-1931657287);
            // 
            // slPrompt
            // 
            this.slPrompt.Name = StringTable.gf(-1931657258);
            this.slPrompt.Size = new System.Drawing.Size(434, 33);
            this.slPrompt.Spring = true;
            this.slPrompt.Text = StringTable.gf(-1931729940);
            this.slPrompt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // bStatus
            // 
            this.bStatus.Name = StringTable.gf(-1931657256);
            this.bStatus.Size = new System.Drawing.Size(113, 33);
            this.bStatus.Text = StringTable.gf(-1931657230);
            // 
            // progressBar
            // 
            this.progressBar.AutoSize = false;
            this.progressBar.Name = StringTable.gf(-1931708906);
            this.progressBar.Size = new System.Drawing.Size(125, 32);
            // 
            // bCancel
            // 
            this.bCancel.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.gf(-1931657238))));
            this.bCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bCancel.Name = StringTable.gf(-1931722171);
            this.bCancel.Size = new System.Drawing.Size(79, 36);
            this.bCancel.Text = StringTable.gf(-1931713581);
            this.bCancel.Visible = false;
            this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
            // 
            // ucRoutingPresentation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.ribbonControl);
            this.Controls.Add(this.statusStrip);
            this.Name = StringTable.gf(-1931657468);
            this.Size = new System.Drawing.Size(689, 487);
            this.Load += new System.EventHandler(this.bStartup_Click);
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).EndInit();
            this.contentPanel.ResumeLayout(false);
            this.headerPanel.ResumeLayout(false);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Timer timerStatus;
        private System.Windows.Forms.Panel contentPanel;
        private System.Windows.Forms.Panel headerPanel;
        private System.Windows.Forms.Label label1;
        private DevExpress.XtraSplashScreen.SplashScreenManager bySplashControl;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageFile;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupFile;
        private DevExpress.XtraBars.BarButtonItem bOpenNetwork;
        private DevExpress.XtraBars.BarSubItem barSubsMRU;
        private DevExpress.XtraBars.BarButtonItem bSaveNetworkDB;
        private DevExpress.XtraBars.BarButtonItem bBuildNetwork;
        private DevExpress.XtraBars.BarButtonItem bRoute;
        private DevExpress.XtraBars.BarButtonItem bDTA;
        private DevExpress.XtraBars.BarButtonItem bMatrix;
        private DevExpress.XtraBars.BarButtonItem bBulk;
        private DevExpress.XtraBars.BarButtonItem bSetToSet;
        private DevExpress.XtraBars.BarButtonItem bOptimize;
        private DevExpress.XtraBars.BarButtonItem bTruckScheduling;
        private DevExpress.XtraBars.BarButtonItem bQVRW;
        private DevExpress.XtraBars.BarButtonItem bRouteArea;
        private DevExpress.XtraBars.BarButtonItem bAbout;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageRouting;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupRouting;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupMulti;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupArea;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageOptimize;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupOptimize;
        private System.Windows.Forms.ToolStripPanel toolStripPanelBottom;
        private System.Windows.Forms.ToolStripPanel toolStripPanelTop;
        private System.Windows.Forms.ToolStripPanel toolStripPanelRight;
        private System.Windows.Forms.ToolStripPanel toolStripPanelLeft;
        private System.Windows.Forms.ToolStripContentPanel toolStripContentPanel;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel slPrompt;
        private System.Windows.Forms.ToolStripStatusLabel bStatus;
        private System.Windows.Forms.ToolStripProgressBar progressBar;
        private System.Windows.Forms.ToolStripButton bCancel;
        private System.Windows.Forms.Panel mainPanel;
        private DevExpress.XtraBars.BarButtonItem bSupportPage;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageHelp;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupHelp;
    }
}
