namespace BrireLix.Survey.MineModeller
{
    partial class frmMain
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MenuStrip mnuMain;
        private System.Windows.Forms.ToolStripMenuItem menuItemFile;
        private System.Windows.Forms.ToolStripMenuItem menuItemHelp;
        private System.Windows.Forms.ToolStripMenuItem menuItemHelpHelp;
        private System.Windows.Forms.ToolStripSeparator menuItemSep2;
        private System.Windows.Forms.ToolStripMenuItem menuItemAbout;
        private System.Windows.Forms.ToolStripMenuItem menuItemQuit;
        private System.Windows.Forms.ToolStripMenuItem menuItemLines;
        private System.Windows.Forms.ToolStripMenuItem menuItemTraverse;
        private System.Windows.Forms.ToolStripMenuItem menuItemFree;
        private System.Windows.Forms.ToolStripMenuItem menuItemSettings;
        private System.Windows.Forms.ToolStripSeparator menuItemSep;
        private System.Windows.Forms.ToolStripMenuItem menuItemTools;
        private System.Windows.Forms.ToolStripMenuItem menuItemConstructGrid;
        private System.Windows.Forms.ToolStrip toolBar;
        private System.Windows.Forms.ToolStripButton toolBarTraverse;
        private ucMain ucMain;
        private System.Windows.Forms.ToolStripButton toolBarFree;
        private System.Windows.Forms.ToolStripButton toolBarConstructGrid;
        private System.Windows.Forms.ToolStripButton toolBarJoin;
        private System.Windows.Forms.ToolStripMenuItem menuItemJoin;
        private System.Windows.Forms.ToolStripMenuItem menuItemOffsets;
        private System.Windows.Forms.ToolStripButton toolBarOffsets;
        private System.Windows.Forms.ToolStripMenuItem menuItemView;
        private System.Windows.Forms.ToolStripMenuItem menuItemSetup;
        private System.Windows.Forms.ToolStripMenuItem menuItemSetupDouble;
        private System.Windows.Forms.ToolStripMenuItem menuItemDoubleButton;
        private System.Windows.Forms.ToolStripMenuItem menuItemLocked;
        private System.Windows.Forms.ToolStripMenuItem menuItemViewImport;
        private System.Windows.Forms.ToolStripMenuItem menuItemViewImportPoints;
        private System.Windows.Forms.ToolStripMenuItem menuItemViewImportInstrument;
        private System.Windows.Forms.ToolStripButton toolBarSingleButton;
        private System.Windows.Forms.ToolStripMenuItem menuItemSurfaces;
        private System.Windows.Forms.ToolStripMenuItem menuItemNewEditPegs;
        private System.Windows.Forms.ToolStripSeparator menuItemSep3;
        private System.Windows.Forms.ToolStripButton toolBarMakePillars;
        private System.Windows.Forms.ToolStripButton toolBarOfflineMining;
        private System.Windows.Forms.ToolStripMenuItem menuItemPolar;
        private System.Windows.Forms.ToolStripSeparator menuItemSep4;
        private System.Windows.Forms.ToolStripMenuItem menuItemCreateSurface;
        private System.Windows.Forms.ToolStripMenuItem menuItemContours;
        private System.Windows.Forms.ToolStripMenuItem menuItemCutAndFill;
        private System.Windows.Forms.ToolStripButton toolBarCreateSurface;
        private System.Windows.Forms.ToolStripButton toolBarContours;
        private System.Windows.Forms.ToolStripButton toolBarCutAndFill;
        private System.Windows.Forms.ToolStripMenuItem menuItemSingleButtonSetup;
        private System.Windows.Forms.ToolStripMenuItem menuItemImport;
        private System.Windows.Forms.ToolStripMenuItem menuItemImportPointCsv;
        private System.Windows.Forms.ToolStripMenuItem menuItemImportPoints;
        private System.Windows.Forms.ToolStripMenuItem menuItemInstrumnent;
        private System.Windows.Forms.ToolStripMenuItem menuItemNewExport;
        private System.Windows.Forms.ToolStripMenuItem menuItemOldExport;
        private System.Windows.Forms.ToolStripMenuItem menuItemPlot;
        private System.Windows.Forms.ToolStripMenuItem menuItemGridPlot;
        private System.Windows.Forms.ToolStripButton toolBarLinePolar;
        private System.Windows.Forms.ToolStripMenuItem menuItemMeasurements;
        private System.Windows.Forms.ToolStripMenuItem menuItemGridExport;
        private System.Windows.Forms.ToolStripMenuItem menuItemCreateSurfaceFromStrings;
        private System.Windows.Forms.ToolStripButton toolBarSurfaceFromStrings;
        private System.Windows.Forms.ToolStripButton toolBarDoubleButton;
        private System.Windows.Forms.ToolStripMenuItem menuItemImportPointsXYZ;
        private System.Windows.Forms.ToolStripMenuItem menuItemTransfer;
        private System.Windows.Forms.ToolStripMenuItem menuItemController;
        private System.Windows.Forms.ToolStripMenuItem menuItemControllerUpload;
        private System.Windows.Forms.ToolStripMenuItem menuItemControllerDownload;
        private System.Windows.Forms.ToolStripMenuItem menuItemInstrument;
        private System.Windows.Forms.ToolStripMenuItem menuItemInstrumentUpload;
        private System.Windows.Forms.ToolStripMenuItem menuItemInstrumentDownload;
        private System.Windows.Forms.ToolStripMenuItem menuItemEditScalePlots;
        private System.Windows.Forms.ToolStripButton toolBarEditScalePlots;
        private System.Windows.Forms.ToolStripButton toolBarPrint;
        private System.Windows.Forms.ToolStripMenuItem menuItemPrint;

        // Ribbon Controls
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageHome;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupMainButtons;
        private DevExpress.XtraBars.BarButtonItem btnNewEditPegs;
        private DevExpress.XtraBars.BarButtonItem btnSetupDouble;
        private DevExpress.XtraBars.BarButtonItem btnDoubleButton;
        private DevExpress.XtraBars.BarButtonItem btnLocked;
        private DevExpress.XtraBars.BarButtonItem btnSingleButtonSetup;
        private DevExpress.XtraBars.BarButtonItem btnLinePolar;
        private DevExpress.XtraBars.BarButtonItem btnOptions;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageImport;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageSurvey;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageSurfaces;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageUtilities;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageHelp;
        private DevExpress.XtraBars.BarButtonItem btnImportPointsCSV;
        private DevExpress.XtraBars.BarButtonItem btnImportPointsXYZ;
        private DevExpress.XtraBars.BarButtonItem btnImportPoints;
        private DevExpress.XtraBars.BarButtonItem btnNewExport;
        private DevExpress.XtraBars.BarButtonItem btnOldExport;
        private DevExpress.XtraBars.BarButtonItem btnGridExport;
        private DevExpress.XtraBars.BarButtonItem btnImportLines;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupImport;
        private System.Windows.Forms.Panel panelMain;
        private DevExpress.XtraBars.BarButtonItem btnPrint;
        private DevExpress.XtraBars.BarButtonItem btnTraverse;
        private DevExpress.XtraBars.BarButtonItem btnOffset;
        private DevExpress.XtraBars.BarButtonItem btnJoin;
        private DevExpress.XtraBars.BarButtonItem btnMeasure;
        private DevExpress.XtraBars.BarButtonItem btnEditScalePlots;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupSurvey;
        private DevExpress.XtraBars.Ribbon.ApplicationMenu applicationMenu;
        private DevExpress.XtraBars.BarButtonItem btnExit;
        private DevExpress.XtraBars.BarButtonItem btnCreateSurface;
        private DevExpress.XtraBars.BarButtonItem btnSurfaceFromStrings;
        private DevExpress.XtraBars.BarButtonItem btnContours;
        private DevExpress.XtraBars.BarButtonItem btnCutAndFill;
        private DevExpress.XtraBars.BarButtonItem btnControllerUpload;
        private DevExpress.XtraBars.BarButtonItem btnControllerDownload;
        private DevExpress.XtraBars.BarButtonItem btnInstrumentUpload;
        private DevExpress.XtraBars.BarButtonItem btnInstrumentDownload;
        private DevExpress.XtraBars.BarButtonItem btnHelp;
        private DevExpress.XtraBars.BarButtonItem btnAbout;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupSurfaces;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupController;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupInstrument;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupHelp;
        private DevExpress.XtraBars.BarButtonItem btnGridPlot;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupPlot;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupTools;
        private DevExpress.XtraBars.BarButtonItem btnOfflineMining;
        private DevExpress.XtraBars.BarButtonItem btnConstructGrid;
        private DevExpress.XtraBars.BarButtonItem btnDoubleMode;
        private DevExpress.XtraBars.BarButtonItem btnSingleMode;
        private DevExpress.XtraBars.BarButtonItem btnMakePillarsFromGrid;
        private DevExpress.XtraBars.BarButtonItem btnLines;
        private DevExpress.XtraBars.BarButtonItem btnTapeOffset;
        private DevExpress.XtraBars.BarButtonItem btnProfiles;
        private DevExpress.XtraBars.BarButtonItem btnFreeStation;
        private DevExpress.XtraBars.BarButtonItem btnAnnotateItems;
        private DevExpress.XtraBars.BarCheckItem chkLock;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            this.mnuMain = new System.Windows.Forms.MenuStrip();
            this.menuItemFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemPrint = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSep = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemQuit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemView = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSetup = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemNewEditPegs = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSep3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemSetupDouble = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemDoubleButton = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemLocked = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSep4 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemSingleButtonSetup = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemPolar = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemViewImport = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemViewImportPoints = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemViewImportInstrument = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemImport = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemImportPointCsv = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemImportPointsXYZ = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemImportPoints = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemNewExport = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemOldExport = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemGridExport = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemInstrumnent = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemLines = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemTraverse = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemOffsets = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemFree = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemJoin = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemMeasurements = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemEditScalePlots = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSurfaces = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemCreateSurface = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemContours = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemCutAndFill = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemCreateSurfaceFromStrings = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemTransfer = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemController = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemControllerUpload = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemControllerDownload = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemInstrument = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemInstrumentUpload = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemInstrumentDownload = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemPlot = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemGridPlot = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemTools = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemConstructGrid = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemHelpHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSep2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.toolBar = new System.Windows.Forms.ToolStrip();
            this.toolBarTraverse = new System.Windows.Forms.ToolStripButton();
            this.toolBarOffsets = new System.Windows.Forms.ToolStripButton();
            this.toolBarFree = new System.Windows.Forms.ToolStripButton();
            this.toolBarJoin = new System.Windows.Forms.ToolStripButton();
            this.toolBarConstructGrid = new System.Windows.Forms.ToolStripButton();
            this.toolBarSingleButton = new System.Windows.Forms.ToolStripButton();
            this.toolBarDoubleButton = new System.Windows.Forms.ToolStripButton();
            this.toolBarMakePillars = new System.Windows.Forms.ToolStripButton();
            this.toolBarContours = new System.Windows.Forms.ToolStripButton();
            this.toolBarOfflineMining = new System.Windows.Forms.ToolStripButton();
            this.toolBarCreateSurface = new System.Windows.Forms.ToolStripButton();
            this.toolBarSurfaceFromStrings = new System.Windows.Forms.ToolStripButton();
            this.toolBarCutAndFill = new System.Windows.Forms.ToolStripButton();
            this.toolBarLinePolar = new System.Windows.Forms.ToolStripButton();
            this.toolBarEditScalePlots = new System.Windows.Forms.ToolStripButton();
            this.toolBarPrint = new System.Windows.Forms.ToolStripButton();
            this.ucMain = new BrireLix.Survey.MineModeller.ucMain();
            this.ribbonControl = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.applicationMenu = new DevExpress.XtraBars.Ribbon.ApplicationMenu(this.components);
            this.btnOptions = new DevExpress.XtraBars.BarButtonItem();
            this.btnPrint = new DevExpress.XtraBars.BarButtonItem();
            this.btnExit = new DevExpress.XtraBars.BarButtonItem();
            this.btnNewEditPegs = new DevExpress.XtraBars.BarButtonItem();
            this.btnSetupDouble = new DevExpress.XtraBars.BarButtonItem();
            this.btnDoubleButton = new DevExpress.XtraBars.BarButtonItem();
            this.btnLocked = new DevExpress.XtraBars.BarButtonItem();
            this.btnSingleButtonSetup = new DevExpress.XtraBars.BarButtonItem();
            this.btnLinePolar = new DevExpress.XtraBars.BarButtonItem();
            this.btnImportPointsCSV = new DevExpress.XtraBars.BarButtonItem();
            this.btnImportPointsXYZ = new DevExpress.XtraBars.BarButtonItem();
            this.btnImportPoints = new DevExpress.XtraBars.BarButtonItem();
            this.btnNewExport = new DevExpress.XtraBars.BarButtonItem();
            this.btnOldExport = new DevExpress.XtraBars.BarButtonItem();
            this.btnGridExport = new DevExpress.XtraBars.BarButtonItem();
            this.btnImportLines = new DevExpress.XtraBars.BarButtonItem();
            this.btnTraverse = new DevExpress.XtraBars.BarButtonItem();
            this.btnOffset = new DevExpress.XtraBars.BarButtonItem();
            this.btnJoin = new DevExpress.XtraBars.BarButtonItem();
            this.btnMeasure = new DevExpress.XtraBars.BarButtonItem();
            this.btnEditScalePlots = new DevExpress.XtraBars.BarButtonItem();
            this.btnCreateSurface = new DevExpress.XtraBars.BarButtonItem();
            this.btnSurfaceFromStrings = new DevExpress.XtraBars.BarButtonItem();
            this.btnContours = new DevExpress.XtraBars.BarButtonItem();
            this.btnCutAndFill = new DevExpress.XtraBars.BarButtonItem();
            this.btnControllerUpload = new DevExpress.XtraBars.BarButtonItem();
            this.btnControllerDownload = new DevExpress.XtraBars.BarButtonItem();
            this.btnInstrumentUpload = new DevExpress.XtraBars.BarButtonItem();
            this.btnInstrumentDownload = new DevExpress.XtraBars.BarButtonItem();
            this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
            this.btnAbout = new DevExpress.XtraBars.BarButtonItem();
            this.btnGridPlot = new DevExpress.XtraBars.BarButtonItem();
            this.btnOfflineMining = new DevExpress.XtraBars.BarButtonItem();
            this.btnConstructGrid = new DevExpress.XtraBars.BarButtonItem();
            this.btnDoubleMode = new DevExpress.XtraBars.BarButtonItem();
            this.btnSingleMode = new DevExpress.XtraBars.BarButtonItem();
            this.btnMakePillarsFromGrid = new DevExpress.XtraBars.BarButtonItem();
            this.btnLines = new DevExpress.XtraBars.BarButtonItem();
            this.btnTapeOffset = new DevExpress.XtraBars.BarButtonItem();
            this.btnProfiles = new DevExpress.XtraBars.BarButtonItem();
            this.btnFreeStation = new DevExpress.XtraBars.BarButtonItem();
            this.btnAnnotateItems = new DevExpress.XtraBars.BarButtonItem();
            this.chkLock = new DevExpress.XtraBars.BarCheckItem();
            this.ribbonPageHome = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroupMainButtons = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageImport = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroupImport = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageSurvey = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroupSurvey = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroupController = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroupInstrument = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageSurfaces = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroupSurfaces = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageUtilities = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroupPlot = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroupTools = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageHelp = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroupHelp = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.panelMain = new System.Windows.Forms.Panel();
            this.mnuMain.SuspendLayout();
            this.toolBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.applicationMenu)).BeginInit();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // mnuMain
            // 
            this.mnuMain.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.mnuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemFile,
            this.menuItemView,
            this.menuItemImport,
            this.menuItemLines,
            this.menuItemSurfaces,
            this.menuItemTransfer,
            this.menuItemPlot,
            this.menuItemTools,
            this.menuItemHelp});
            this.mnuMain.Location = new System.Drawing.Point(0, 0);
            this.mnuMain.Name = "mnuMain";
            this.mnuMain.Padding = new System.Windows.Forms.Padding(8, 2, 0, 2);
            this.mnuMain.Size = new System.Drawing.Size(708, 30);
            this.mnuMain.TabIndex = 1;
            this.mnuMain.Text = "MenuStrip1";
            this.mnuMain.Visible = false;
            // 
            // menuItemFile
            // 
            this.menuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemSettings,
            this.menuItemPrint,
            this.menuItemSep,
            this.menuItemQuit});
            this.menuItemFile.Name = "menuItemFile";
            this.menuItemFile.Size = new System.Drawing.Size(46, 26);
            this.menuItemFile.Text = "&File";
            // 
            // menuItemSettings
            // 
            this.menuItemSettings.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.MenuSettings;
            this.menuItemSettings.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.menuItemSettings.Name = "menuItemSettings";
            this.menuItemSettings.Size = new System.Drawing.Size(145, 26);
            this.menuItemSettings.Text = "Settings";
            this.menuItemSettings.Click += new System.EventHandler(this.menuItemSettings_Click);
            // 
            // menuItemPrint
            // 
            this.menuItemPrint.Image = ((System.Drawing.Image)(resources.GetObject("menuItemPrint.Image")));
            this.menuItemPrint.Name = "menuItemPrint";
            this.menuItemPrint.Size = new System.Drawing.Size(145, 26);
            this.menuItemPrint.Text = "Print";
            this.menuItemPrint.Click += new System.EventHandler(this.menuItemPrint_Click);
            // 
            // menuItemSep
            // 
            this.menuItemSep.Name = "menuItemSep";
            this.menuItemSep.Size = new System.Drawing.Size(142, 6);
            // 
            // menuItemQuit
            // 
            this.menuItemQuit.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Exit;
            this.menuItemQuit.Name = "menuItemQuit";
            this.menuItemQuit.Size = new System.Drawing.Size(145, 26);
            this.menuItemQuit.Text = "Exit";
            this.menuItemQuit.Click += new System.EventHandler(this.menuItemQuit_Click);
            // 
            // menuItemView
            // 
            this.menuItemView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemSetup,
            this.menuItemViewImport});
            this.menuItemView.Name = "menuItemView";
            this.menuItemView.Size = new System.Drawing.Size(47, 26);
            this.menuItemView.Text = "View";
            // 
            // menuItemSetup
            // 
            this.menuItemSetup.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemNewEditPegs,
            this.menuItemSep3,
            this.menuItemSetupDouble,
            this.menuItemDoubleButton,
            this.menuItemLocked,
            this.menuItemSep4,
            this.menuItemSingleButtonSetup,
            this.menuItemPolar});
            this.menuItemSetup.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Setup;
            this.menuItemSetup.Name = "menuItemSetup";
            this.menuItemSetup.Size = new System.Drawing.Size(137, 26);
            this.menuItemSetup.Text = "Setup";
            // 
            // menuItemNewEditPegs
            // 
            this.menuItemNewEditPegs.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Pegs;
            this.menuItemNewEditPegs.Name = "menuItemNewEditPegs";
            this.menuItemNewEditPegs.Size = new System.Drawing.Size(225, 26);
            this.menuItemNewEditPegs.Text = "New / Edit Pegs";
            this.menuItemNewEditPegs.Click += new System.EventHandler(this.menuItemNewPegGroups_Click);
            // 
            // menuItemSep3
            // 
            this.menuItemSep3.Name = "menuItemSep3";
            this.menuItemSep3.Size = new System.Drawing.Size(222, 6);
            // 
            // menuItemSetupDouble
            // 
            this.menuItemSetupDouble.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.SetupDouble;
            this.menuItemSetupDouble.Name = "menuItemSetupDouble";
            this.menuItemSetupDouble.Size = new System.Drawing.Size(225, 26);
            this.menuItemSetupDouble.Text = "Show Setup Double";
            this.menuItemSetupDouble.Click += new System.EventHandler(this.menuItemSetupDouble_Click);
            // 
            // menuItemDoubleButton
            // 
            this.menuItemDoubleButton.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.DoubleButton;
            this.menuItemDoubleButton.Name = "menuItemDoubleButton";
            this.menuItemDoubleButton.Size = new System.Drawing.Size(225, 26);
            this.menuItemDoubleButton.Text = "Double button";
            this.menuItemDoubleButton.Click += new System.EventHandler(this.menuItemDoubleButton_Click);
            // 
            // menuItemLocked
            // 
            this.menuItemLocked.Name = "menuItemLocked";
            this.menuItemLocked.Size = new System.Drawing.Size(225, 26);
            this.menuItemLocked.Text = "Locked";
            this.menuItemLocked.Visible = false;
            this.menuItemLocked.Click += new System.EventHandler(this.menuItemLocked_Click);
            // 
            // menuItemSep4
            // 
            this.menuItemSep4.Name = "menuItemSep4";
            this.menuItemSep4.Size = new System.Drawing.Size(222, 6);
            // 
            // menuItemSingleButtonSetup
            // 
            this.menuItemSingleButtonSetup.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.SingleButtonSetup;
            this.menuItemSingleButtonSetup.Name = "menuItemSingleButtonSetup";
            this.menuItemSingleButtonSetup.Size = new System.Drawing.Size(225, 26);
            this.menuItemSingleButtonSetup.Text = "Single Button Setup";
            this.menuItemSingleButtonSetup.Click += new System.EventHandler(this.menuItemSingleButtonSetup_Click);
            // 
            // menuItemPolar
            // 
            this.menuItemPolar.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Traverse;
            this.menuItemPolar.Name = "menuItemPolar";
            this.menuItemPolar.Size = new System.Drawing.Size(225, 26);
            this.menuItemPolar.Text = "Polar";
            this.menuItemPolar.Click += new System.EventHandler(this.menuItemPolar_Click);
            // 
            // menuItemViewImport
            // 
            this.menuItemViewImport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemViewImportPoints,
            this.menuItemViewImportInstrument});
            this.menuItemViewImport.Name = "menuItemViewImport";
            this.menuItemViewImport.Size = new System.Drawing.Size(137, 26);
            this.menuItemViewImport.Text = "Import";
            this.menuItemViewImport.Visible = false;
            // 
            // menuItemViewImportPoints
            // 
            this.menuItemViewImportPoints.Name = "menuItemViewImportPoints";
            this.menuItemViewImportPoints.Size = new System.Drawing.Size(155, 26);
            this.menuItemViewImportPoints.Text = "Points CSV";
            // 
            // menuItemViewImportInstrument
            // 
            this.menuItemViewImportInstrument.Name = "menuItemViewImportInstrument";
            this.menuItemViewImportInstrument.Size = new System.Drawing.Size(155, 26);
            this.menuItemViewImportInstrument.Text = "Instrument";
            // 
            // menuItemImport
            // 
            this.menuItemImport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemImportPointCsv,
            this.menuItemImportPointsXYZ,
            this.menuItemImportPoints,
            this.menuItemNewExport,
            this.menuItemOldExport,
            this.menuItemGridExport,
            this.menuItemInstrumnent});
            this.menuItemImport.Name = "menuItemImport";
            this.menuItemImport.Size = new System.Drawing.Size(68, 26);
            this.menuItemImport.Text = "Import";
            // 
            // menuItemImportPointCsv
            // 
            this.menuItemImportPointCsv.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.ImportCsv;
            this.menuItemImportPointCsv.Name = "menuItemImportPointCsv";
            this.menuItemImportPointCsv.Size = new System.Drawing.Size(176, 26);
            this.menuItemImportPointCsv.Text = "Points CSV";
            this.menuItemImportPointCsv.Click += new System.EventHandler(this.menuItemImportPointsCSV_Click);
            // 
            // menuItemImportPointsXYZ
            // 
            this.menuItemImportPointsXYZ.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.ImportXyz;
            this.menuItemImportPointsXYZ.Name = "menuItemImportPointsXYZ";
            this.menuItemImportPointsXYZ.Size = new System.Drawing.Size(176, 26);
            this.menuItemImportPointsXYZ.Text = "Points XYZ";
            this.menuItemImportPointsXYZ.Click += new System.EventHandler(this.menuItemImportPointsXYZ_Click);
            // 
            // menuItemImportPoints
            // 
            this.menuItemImportPoints.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Instrument;
            this.menuItemImportPoints.Name = "menuItemImportPoints";
            this.menuItemImportPoints.Size = new System.Drawing.Size(176, 26);
            this.menuItemImportPoints.Text = "Points";
            this.menuItemImportPoints.Click += new System.EventHandler(this.menuItemImportPoints_Click);
            // 
            // menuItemNewExport
            // 
            this.menuItemNewExport.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.NewExport;
            this.menuItemNewExport.Name = "menuItemNewExport";
            this.menuItemNewExport.Size = new System.Drawing.Size(176, 26);
            this.menuItemNewExport.Text = "New Export";
            this.menuItemNewExport.Click += new System.EventHandler(this.menuItemNewExport_Click);
            // 
            // menuItemOldExport
            // 
            this.menuItemOldExport.Image = ((System.Drawing.Image)(resources.GetObject("menuItemOldExport.Image")));
            this.menuItemOldExport.Name = "menuItemOldExport";
            this.menuItemOldExport.Size = new System.Drawing.Size(176, 26);
            this.menuItemOldExport.Text = "Old Export";
            this.menuItemOldExport.Click += new System.EventHandler(this.menuItemOldExpot_Click);
            // 
            // menuItemGridExport
            // 
            this.menuItemGridExport.Image = ((System.Drawing.Image)(resources.GetObject("menuItemGridExport.Image")));
            this.menuItemGridExport.Name = "menuItemGridExport";
            this.menuItemGridExport.Size = new System.Drawing.Size(176, 26);
            this.menuItemGridExport.Text = "Grid Export";
            this.menuItemGridExport.Click += new System.EventHandler(this.menuItemGridExport_Click);
            // 
            // menuItemInstrumnent
            // 
            this.menuItemInstrumnent.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.ImportInstrument;
            this.menuItemInstrumnent.Name = "menuItemInstrumnent";
            this.menuItemInstrumnent.Size = new System.Drawing.Size(176, 26);
            this.menuItemInstrumnent.Text = "Instrument";
            this.menuItemInstrumnent.Visible = false;
            this.menuItemInstrumnent.Click += new System.EventHandler(this.menuItemInstrumnent_Click);
            // 
            // menuItemLines
            // 
            this.menuItemLines.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemTraverse,
            this.menuItemOffsets,
            this.menuItemFree,
            this.menuItemJoin,
            this.menuItemMeasurements,
            this.menuItemEditScalePlots});
            this.menuItemLines.Name = "menuItemLines";
            this.menuItemLines.Size = new System.Drawing.Size(66, 26);
            this.menuItemLines.Text = "Surveys";
            // 
            // menuItemTraverse
            // 
            this.menuItemTraverse.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Traverse;
            this.menuItemTraverse.ImageTransparentColor = System.Drawing.Color.White;
            this.menuItemTraverse.Name = "menuItemTraverse";
            this.menuItemTraverse.Size = new System.Drawing.Size(172, 26);
            this.menuItemTraverse.Text = "Traverse";
            this.menuItemTraverse.Visible = false;
            this.menuItemTraverse.Click += new System.EventHandler(this.menuItemTraverse_Click);
            // 
            // menuItemOffsets
            // 
            this.menuItemOffsets.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Offsets;
            this.menuItemOffsets.Name = "menuItemOffsets";
            this.menuItemOffsets.Size = new System.Drawing.Size(172, 26);
            this.menuItemOffsets.Text = "Offsets";
            this.menuItemOffsets.Click += new System.EventHandler(this.menuItemOffsets_Click);
            // 
            // menuItemFree
            // 
            this.menuItemFree.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.FreeStation;
            this.menuItemFree.Name = "menuItemFree";
            this.menuItemFree.Size = new System.Drawing.Size(172, 26);
            this.menuItemFree.Text = "Free Station";
            this.menuItemFree.Visible = false;
            // 
            // menuItemJoin
            // 
            this.menuItemJoin.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Join;
            this.menuItemJoin.Name = "menuItemJoin";
            this.menuItemJoin.Size = new System.Drawing.Size(172, 26);
            this.menuItemJoin.Text = "Join";
            this.menuItemJoin.Click += new System.EventHandler(this.menuItemJoin_Click);
            // 
            // menuItemMeasurements
            // 
            this.menuItemMeasurements.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Measure;
            this.menuItemMeasurements.Name = "menuItemMeasurements";
            this.menuItemMeasurements.Size = new System.Drawing.Size(172, 26);
            this.menuItemMeasurements.Text = "Measurements";
            this.menuItemMeasurements.Click += new System.EventHandler(this.menuItemMeasurements_Click);
            // 
            // menuItemEditScalePlots
            // 
            this.menuItemEditScalePlots.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.ScalePlots;
            this.menuItemEditScalePlots.Name = "menuItemEditScalePlots";
            this.menuItemEditScalePlots.Size = new System.Drawing.Size(172, 26);
            this.menuItemEditScalePlots.Text = "Edit Scale Plots";
            this.menuItemEditScalePlots.Click += new System.EventHandler(this.menuItemEditScalePlots_Click);
            // 
            // menuItemSurfaces
            // 
            this.menuItemSurfaces.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemCreateSurface,
            this.menuItemContours,
            this.menuItemCutAndFill,
            this.menuItemCreateSurfaceFromStrings});
            this.menuItemSurfaces.Name = "menuItemSurfaces";
            this.menuItemSurfaces.Size = new System.Drawing.Size(78, 26);
            this.menuItemSurfaces.Text = "Surfaces";
            // 
            // menuItemCreateSurface
            // 
            this.menuItemCreateSurface.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.CreateSurface;
            this.menuItemCreateSurface.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.menuItemCreateSurface.Name = "menuItemCreateSurface";
            this.menuItemCreateSurface.Size = new System.Drawing.Size(234, 26);
            this.menuItemCreateSurface.Text = "Create Surface";
            this.menuItemCreateSurface.Click += new System.EventHandler(this.menuItemCreateSurface_Click);
            // 
            // menuItemContours
            // 
            this.menuItemContours.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Contours;
            this.menuItemContours.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.menuItemContours.Name = "menuItemContours";
            this.menuItemContours.Size = new System.Drawing.Size(234, 26);
            this.menuItemContours.Text = "Make Contours";
            this.menuItemContours.Click += new System.EventHandler(this.menuItemContours_Click);
            // 
            // menuItemCutAndFill
            // 
            this.menuItemCutAndFill.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.CutAndFill;
            this.menuItemCutAndFill.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.menuItemCutAndFill.Name = "menuItemCutAndFill";
            this.menuItemCutAndFill.Size = new System.Drawing.Size(234, 26);
            this.menuItemCutAndFill.Text = "Cut And Fill";
            this.menuItemCutAndFill.Click += new System.EventHandler(this.menuItemCutAndFill_Click);
            // 
            // menuItemCreateSurfaceFromStrings
            // 
            this.menuItemCreateSurfaceFromStrings.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.SurfaceFromStrings;
            this.menuItemCreateSurfaceFromStrings.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.menuItemCreateSurfaceFromStrings.Name = "menuItemCreateSurfaceFromStrings";
            this.menuItemCreateSurfaceFromStrings.Size = new System.Drawing.Size(234, 26);
            this.menuItemCreateSurfaceFromStrings.Text = "Surface From Strings";
            this.menuItemCreateSurfaceFromStrings.Click += new System.EventHandler(this.menuItemCreateSurfaceFromStrings_Click);
            // 
            // menuItemTransfer
            // 
            this.menuItemTransfer.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemController,
            this.menuItemInstrument});
            this.menuItemTransfer.Name = "menuItemTransfer";
            this.menuItemTransfer.Size = new System.Drawing.Size(60, 26);
            this.menuItemTransfer.Text = "Transfer";
            // 
            // menuItemController
            // 
            this.menuItemController.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemControllerUpload,
            this.menuItemControllerDownload});
            this.menuItemController.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Controller;
            this.menuItemController.Name = "menuItemController";
            this.menuItemController.Size = new System.Drawing.Size(153, 26);
            this.menuItemController.Text = "Controller";
            // 
            // menuItemControllerUpload
            // 
            this.menuItemControllerUpload.Name = "menuItemControllerUpload";
            this.menuItemControllerUpload.Size = new System.Drawing.Size(187, 26);
            this.menuItemControllerUpload.Text = "Upload";
            this.menuItemControllerUpload.Click += new System.EventHandler(this.menuItemControllerUpload_Click);
            // 
            // menuItemControllerDownload
            // 
            this.menuItemControllerDownload.Name = "menuItemControllerDownload";
            this.menuItemControllerDownload.Size = new System.Drawing.Size(187, 26);
            this.menuItemControllerDownload.Text = "Download";
            this.menuItemControllerDownload.Click += new System.EventHandler(this.menuItemControllerDownload_Click);
            // 
            // menuItemInstrument
            // 
            this.menuItemInstrument.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemInstrumentUpload,
            this.menuItemInstrumentDownload});
            this.menuItemInstrument.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Instrument;
            this.menuItemInstrument.Name = "menuItemInstrument";
            this.menuItemInstrument.Size = new System.Drawing.Size(153, 26);
            this.menuItemInstrument.Text = "Total Station";
            // 
            // menuItemInstrumentUpload
            // 
            this.menuItemInstrumentUpload.Name = "menuItemInstrumentUpload";
            this.menuItemInstrumentUpload.Size = new System.Drawing.Size(187, 26);
            this.menuItemInstrumentUpload.Text = "Upload";
            this.menuItemInstrumentUpload.Click += new System.EventHandler(this.menuItemInstrumentUpload_Click);
            // 
            // menuItemInstrumentDownload
            // 
            this.menuItemInstrumentDownload.Name = "menuItemInstrumentDownload";
            this.menuItemInstrumentDownload.Size = new System.Drawing.Size(187, 26);
            this.menuItemInstrumentDownload.Text = "Download";
            this.menuItemInstrumentDownload.Click += new System.EventHandler(this.menuItemInstrumentDownload_Click);
            // 
            // menuItemPlot
            // 
            this.menuItemPlot.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemGridPlot});
            this.menuItemPlot.Name = "menuItemPlot";
            this.menuItemPlot.Size = new System.Drawing.Size(49, 26);
            this.menuItemPlot.Text = "Plot";
            // 
            // menuItemGridPlot
            // 
            this.menuItemGridPlot.Image = ((System.Drawing.Image)(resources.GetObject("menuItemGridPlot.Image")));
            this.menuItemGridPlot.Name = "menuItemGridPlot";
            this.menuItemGridPlot.Size = new System.Drawing.Size(198, 26);
            this.menuItemGridPlot.Text = "Grid Plot";
            this.menuItemGridPlot.Click += new System.EventHandler(this.menuItemGridPlot_Click);
            // 
            // menuItemTools
            // 
            this.menuItemTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemConstructGrid});
            this.menuItemTools.Name = "menuItemTools";
            this.menuItemTools.Size = new System.Drawing.Size(58, 26);
            this.menuItemTools.Text = "Tools";
            this.menuItemTools.Visible = false;
            // 
            // menuItemConstructGrid
            // 
            this.menuItemConstructGrid.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Grid;
            this.menuItemConstructGrid.Name = "menuItemConstructGrid";
            this.menuItemConstructGrid.Size = new System.Drawing.Size(249, 26);
            this.menuItemConstructGrid.Text = "Construct Grid";
            this.menuItemConstructGrid.Click += new System.EventHandler(this.menuItemConstructGrid_Click);
            // 
            // menuItemHelp
            // 
            this.menuItemHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemHelpHelp,
            this.menuItemSep2,
            this.menuItemAbout});
            this.menuItemHelp.Name = "menuItemHelp";
            this.menuItemHelp.Size = new System.Drawing.Size(55, 26);
            this.menuItemHelp.Text = "Help";
            // 
            // menuItemHelpHelp
            // 
            this.menuItemHelpHelp.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Help;
            this.menuItemHelpHelp.Name = "menuItemHelpHelp";
            this.menuItemHelpHelp.Size = new System.Drawing.Size(150, 26);
            this.menuItemHelpHelp.Text = "Help Contents";
            this.menuItemHelpHelp.Click += new System.EventHandler(this.menuItemHelpHelp_Click);
            // 
            // menuItemSep2
            // 
            this.menuItemSep2.Name = "menuItemSep2";
            this.menuItemSep2.Size = new System.Drawing.Size(147, 6);
            // 
            // menuItemAbout
            // 
            this.menuItemAbout.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.About;
            this.menuItemAbout.Name = "menuItemAbout";
            this.menuItemAbout.Size = new System.Drawing.Size(150, 26);
            this.menuItemAbout.Text = "About";
            this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
            // 
            // toolBar
            // 
            this.toolBar.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolBarTraverse,
            this.toolBarOffsets,
            this.toolBarFree,
            this.toolBarJoin,
            this.toolBarConstructGrid,
            this.toolBarSingleButton,
            this.toolBarDoubleButton,
            this.toolBarMakePillars,
            this.toolBarContours,
            this.toolBarOfflineMining,
            this.toolBarCreateSurface,
            this.toolBarSurfaceFromStrings,
            this.toolBarCutAndFill,
            this.toolBarLinePolar,
            this.toolBarEditScalePlots,
            this.toolBarPrint});
            this.toolBar.Location = new System.Drawing.Point(0, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Padding = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.toolBar.Size = new System.Drawing.Size(708, 31);
            this.toolBar.TabIndex = 2;
            this.toolBar.Visible = false;
            // 
            // toolBarTraverse
            // 
            this.toolBarTraverse.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBarTraverse.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Traverse;
            this.toolBarTraverse.ImageTransparentColor = System.Drawing.Color.White;
            this.toolBarTraverse.Name = "toolBarTraverse";
            this.toolBarTraverse.Size = new System.Drawing.Size(36, 28);
            this.toolBarTraverse.Text = "Traverse";
            this.toolBarTraverse.Click += new System.EventHandler(this.toolBarTraverse_Click);
            // 
            // toolBarOffsets
            // 
            this.toolBarOffsets.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBarOffsets.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Offsets;
            this.toolBarOffsets.ImageTransparentColor = System.Drawing.Color.White;
            this.toolBarOffsets.Name = "toolBarOffsets";
            this.toolBarOffsets.Size = new System.Drawing.Size(36, 28);
            this.toolBarOffsets.Text = "Tape Offsets";
            this.toolBarOffsets.Click += new System.EventHandler(this.toolBarOffset_Click);
            // 
            // toolBarFree
            // 
            this.toolBarFree.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBarFree.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.FreeStation;
            this.toolBarFree.ImageTransparentColor = System.Drawing.Color.White;
            this.toolBarFree.Name = "toolBarFree";
            this.toolBarFree.Size = new System.Drawing.Size(36, 28);
            this.toolBarFree.Text = "Free Station";
            this.toolBarFree.Visible = false;
            // 
            // toolBarJoin
            // 
            this.toolBarJoin.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBarJoin.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Join;
            this.toolBarJoin.ImageTransparentColor = System.Drawing.Color.White;
            this.toolBarJoin.Name = "toolBarJoin";
            this.toolBarJoin.Size = new System.Drawing.Size(36, 28);
            this.toolBarJoin.Text = "Join";
            this.toolBarJoin.Click += new System.EventHandler(this.menuItemJoin_Click);
            // 
            // toolBarConstructGrid
            // 
            this.toolBarConstructGrid.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBarConstructGrid.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Grid;
            this.toolBarConstructGrid.ImageTransparentColor = System.Drawing.Color.White;
            this.toolBarConstructGrid.Name = "toolBarConstructGrid";
            this.toolBarConstructGrid.Size = new System.Drawing.Size(36, 28);
            this.toolBarConstructGrid.Text = "Construct Grid";
            this.toolBarConstructGrid.Visible = false;
            this.toolBarConstructGrid.Click += new System.EventHandler(this.toolBarConstructGrid_Click);
            // 
            // toolBarSingleButton
            // 
            this.toolBarSingleButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBarSingleButton.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.SingleMode;
            this.toolBarSingleButton.ImageTransparentColor = System.Drawing.Color.White;
            this.toolBarSingleButton.Name = "toolBarSingleButton";
            this.toolBarSingleButton.Size = new System.Drawing.Size(36, 28);
            this.toolBarSingleButton.Text = "Single button mode";
            this.toolBarSingleButton.Click += new System.EventHandler(this.toolBarSingleButton_Click);
            // 
            // toolBarDoubleButton
            // 
            this.toolBarDoubleButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBarDoubleButton.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.DoubleMode;
            this.toolBarDoubleButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBarDoubleButton.Name = "toolBarDoubleButton";
            this.toolBarDoubleButton.Size = new System.Drawing.Size(36, 28);
            this.toolBarDoubleButton.Text = "Double Button";
            this.toolBarDoubleButton.Click += new System.EventHandler(this.toolBarDoubleButton_Click);
            // 
            // toolBarMakePillars
            // 
            this.toolBarMakePillars.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBarMakePillars.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.PillarsFromGrid;
            this.toolBarMakePillars.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBarMakePillars.Name = "toolBarMakePillars";
            this.toolBarMakePillars.Size = new System.Drawing.Size(36, 28);
            this.toolBarMakePillars.Text = "Make Pillars From Grid";
            this.toolBarMakePillars.Click += new System.EventHandler(this.toolBarMakePillars_Click);
            // 
            // toolBarContours
            // 
            this.toolBarContours.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBarContours.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Contours;
            this.toolBarContours.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBarContours.Name = "toolBarContours";
            this.toolBarContours.Size = new System.Drawing.Size(36, 28);
            this.toolBarContours.Text = "Contours";
            this.toolBarContours.Click += new System.EventHandler(this.menuItemContours_Click);
            // 
            // toolBarOfflineMining
            // 
            this.toolBarOfflineMining.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBarOfflineMining.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.OfflineMining;
            this.toolBarOfflineMining.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBarOfflineMining.Name = "toolBarOfflineMining";
            this.toolBarOfflineMining.Size = new System.Drawing.Size(36, 28);
            this.toolBarOfflineMining.Text = "Offline Mining";
            this.toolBarOfflineMining.Click += new System.EventHandler(this.toolBarOfflineMining_Click);
            // 
            // toolBarCreateSurface
            // 
            this.toolBarCreateSurface.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBarCreateSurface.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.CreateSurface;
            this.toolBarCreateSurface.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBarCreateSurface.Name = "toolBarCreateSurface";
            this.toolBarCreateSurface.Size = new System.Drawing.Size(36, 28);
            this.toolBarCreateSurface.Text = "Create Surface";
            this.toolBarCreateSurface.Click += new System.EventHandler(this.menuItemCreateSurface_Click);
            // 
            // toolBarSurfaceFromStrings
            // 
            this.toolBarSurfaceFromStrings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBarSurfaceFromStrings.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.SurfaceFromStrings;
            this.toolBarSurfaceFromStrings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBarSurfaceFromStrings.Name = "toolBarSurfaceFromStrings";
            this.toolBarSurfaceFromStrings.Size = new System.Drawing.Size(36, 28);
            this.toolBarSurfaceFromStrings.Text = "Create Surface from Strings";
            this.toolBarSurfaceFromStrings.Click += new System.EventHandler(this.menuItemCreateSurfaceFromStrings_Click);
            // 
            // toolBarCutAndFill
            // 
            this.toolBarCutAndFill.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBarCutAndFill.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.CutAndFill;
            this.toolBarCutAndFill.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBarCutAndFill.Name = "toolBarCutAndFill";
            this.toolBarCutAndFill.Size = new System.Drawing.Size(36, 28);
            this.toolBarCutAndFill.Text = "Cut And Fill";
            this.toolBarCutAndFill.Click += new System.EventHandler(this.menuItemCutAndFill_Click);
            // 
            // toolBarLinePolar
            // 
            this.toolBarLinePolar.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBarLinePolar.Image = ((System.Drawing.Image)(resources.GetObject("toolBarLinePolar.Image")));
            this.toolBarLinePolar.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBarLinePolar.Name = "toolBarLinePolar";
            this.toolBarLinePolar.Size = new System.Drawing.Size(36, 28);
            this.toolBarLinePolar.Text = "Line Polar";
            this.toolBarLinePolar.Click += new System.EventHandler(this.toolBarLinePolar_Click);
            // 
            // toolBarEditScalePlots
            // 
            this.toolBarEditScalePlots.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBarEditScalePlots.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.ScalePlots;
            this.toolBarEditScalePlots.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBarEditScalePlots.Name = "toolBarEditScalePlots";
            this.toolBarEditScalePlots.Size = new System.Drawing.Size(36, 28);
            this.toolBarEditScalePlots.Text = "Edit Scale Plots";
            this.toolBarEditScalePlots.Click += new System.EventHandler(this.menuItemEditScalePlots_Click);
            // 
            // toolBarPrint
            // 
            this.toolBarPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBarPrint.Image = ((System.Drawing.Image)(resources.GetObject("toolBarPrint.Image")));
            this.toolBarPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBarPrint.Name = "toolBarPrint";
            this.toolBarPrint.Size = new System.Drawing.Size(36, 28);
            this.toolBarPrint.Text = "Print";
            this.toolBarPrint.Click += new System.EventHandler(this.toolBarPrint_Click);
            // 
            // ucMain
            // 
            this.ucMain.AppName = null;
            this.ucMain.CurrentGroup = "Set Up Surface";
            this.ucMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucMain.Graphics = null;
            this.ucMain.Location = new System.Drawing.Point(0, 0);
            this.ucMain.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.ucMain.Name = "ucMain";
            this.ucMain.Size = new System.Drawing.Size(925, 401);
            this.ucMain.TabIndex = 3;
            // 
            // ribbonControl
            // 
            this.ribbonControl.ApplicationButtonDropDownControl = this.applicationMenu;
            this.ribbonControl.ApplicationButtonText = "&File";
            this.ribbonControl.ApplicationCaption = "XYZ Mine Modeller";
            this.ribbonControl.EmptyAreaImageOptions.ImagePadding = new System.Windows.Forms.Padding(40, 37, 40, 37);
            this.ribbonControl.ExpandCollapseItem.Id = 0;
            this.ribbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbonControl.ExpandCollapseItem,
            this.btnNewEditPegs,
            this.btnSetupDouble,
            this.btnDoubleButton,
            this.btnLocked,
            this.btnSingleButtonSetup,
            this.btnLinePolar,
            this.btnOptions,
            this.btnImportPointsCSV,
            this.btnImportPointsXYZ,
            this.btnImportPoints,
            this.btnNewExport,
            this.btnOldExport,
            this.btnGridExport,
            this.btnImportLines,
            this.btnPrint,
            this.btnTraverse,
            this.btnOffset,
            this.btnJoin,
            this.btnMeasure,
            this.btnEditScalePlots,
            this.btnExit,
            this.btnCreateSurface,
            this.btnSurfaceFromStrings,
            this.btnContours,
            this.btnCutAndFill,
            this.btnControllerUpload,
            this.btnControllerDownload,
            this.btnInstrumentUpload,
            this.btnInstrumentDownload,
            this.btnHelp,
            this.btnAbout,
            this.btnGridPlot,
            this.btnOfflineMining,
            this.btnConstructGrid,
            this.btnDoubleMode,
            this.btnSingleMode,
            this.btnMakePillarsFromGrid,
            this.btnLines,
            this.btnTapeOffset,
            this.btnProfiles,
            this.btnFreeStation,
            this.btnAnnotateItems,
            this.chkLock});
            this.ribbonControl.Location = new System.Drawing.Point(0, 0);
            this.ribbonControl.Margin = new System.Windows.Forms.Padding(4);
            this.ribbonControl.MaxItemId = 49;
            this.ribbonControl.Name = "ribbonControl";
            this.ribbonControl.OptionsMenuMinWidth = 440;
            this.ribbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPageHome,
            this.ribbonPageImport,
            this.ribbonPageSurvey,
            this.ribbonPageSurfaces,
            this.ribbonPageUtilities,
            this.ribbonPageHelp});
            this.ribbonControl.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonControlStyle.Office2013;
            this.ribbonControl.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.True;
            this.ribbonControl.ShowPageHeadersMode = DevExpress.XtraBars.Ribbon.ShowPageHeadersMode.ShowOnMultiplePages;
            this.ribbonControl.ShowToolbarCustomizeItem = false;
            this.ribbonControl.Size = new System.Drawing.Size(925, 153);
            this.ribbonControl.Toolbar.ShowCustomizeItem = false;
            this.ribbonControl.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Hidden;
            // 
            // applicationMenu
            // 
            this.applicationMenu.ItemLinks.Add(this.btnOptions);
            this.applicationMenu.ItemLinks.Add(this.btnPrint);
            this.applicationMenu.ItemLinks.Add(this.btnExit);
            this.applicationMenu.MenuDrawMode = DevExpress.XtraBars.MenuDrawMode.LargeImagesText;
            this.applicationMenu.Name = "applicationMenu";
            this.applicationMenu.Ribbon = this.ribbonControl;
            // 
            // btnOptions
            // 
            this.btnOptions.Caption = "Settings";
            this.btnOptions.Id = 10;
            this.btnOptions.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Options;
            this.btnOptions.Name = "btnOptions";
            this.btnOptions.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.btnOptions.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnOptions_ItemClick);
            // 
            // btnPrint
            // 
            this.btnPrint.Caption = "Print";
            this.btnPrint.Id = 18;
            this.btnPrint.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Print;
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.btnPrint.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnPrint_ItemClick);
            // 
            // btnExit
            // 
            this.btnExit.Caption = "Exit";
            this.btnExit.Id = 25;
            this.btnExit.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Exit;
            this.btnExit.Name = "btnExit";
            this.btnExit.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.btnExit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnExit_ItemClick);
            // 
            // btnNewEditPegs
            // 
            this.btnNewEditPegs.Caption = "New / Edit Pegs";
            this.btnNewEditPegs.Id = 4;
            this.btnNewEditPegs.ImageOptions.SvgImage = global::BrireLix.Survey.MineModeller.Properties.Resources.NewEditPegsSvg;
            this.btnNewEditPegs.Name = "btnNewEditPegs";
            this.btnNewEditPegs.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.btnNewEditPegs.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnNewEditPegs_ItemClick);
            // 
            // btnSetupDouble
            // 
            this.btnSetupDouble.Caption = "Show Setup Double";
            this.btnSetupDouble.Id = 5;
            this.btnSetupDouble.ImageOptions.SvgImage = global::BrireLix.Survey.MineModeller.Properties.Resources.SetupDoubleSvg;
            this.btnSetupDouble.Name = "btnSetupDouble";
            this.btnSetupDouble.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.btnSetupDouble.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnSetupDouble_ItemClick);
            // 
            // btnDoubleButton
            // 
            this.btnDoubleButton.Caption = "Double button";
            this.btnDoubleButton.Id = 6;
            this.btnDoubleButton.ImageOptions.SvgImage = global::BrireLix.Survey.MineModeller.Properties.Resources.DoubleButtonSvg;
            this.btnDoubleButton.Name = "btnDoubleButton";
            this.btnDoubleButton.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.btnDoubleButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDoubleButton_ItemClick);
            // 
            // btnLocked
            // 
            this.btnLocked.Caption = "Locked";
            this.btnLocked.Id = 7;
            this.btnLocked.Name = "btnLocked";
            this.btnLocked.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.btnLocked.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnLocked_ItemClick);
            // 
            // btnSingleButtonSetup
            // 
            this.btnSingleButtonSetup.Caption = "Single Button Setup";
            this.btnSingleButtonSetup.Id = 8;
            this.btnSingleButtonSetup.ImageOptions.SvgImage = global::BrireLix.Survey.MineModeller.Properties.Resources.SingleButtonSetupSvg;
            this.btnSingleButtonSetup.Name = "btnSingleButtonSetup";
            this.btnSingleButtonSetup.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.btnSingleButtonSetup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnSingleButtonSetup_ItemClick);
            // 
            // btnLinePolar
            // 
            this.btnLinePolar.Caption = "Polar";
            this.btnLinePolar.Id = 9;
            this.btnLinePolar.ImageOptions.SvgImage = global::BrireLix.Survey.MineModeller.Properties.Resources.PolarSvg;
            this.btnLinePolar.Name = "btnLinePolar";
            this.btnLinePolar.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.btnLinePolar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnLinePolar_ItemClick);
            // 
            // btnImportPointsCSV
            // 
            this.btnImportPointsCSV.Caption = "Points CSV";
            this.btnImportPointsCSV.Id = 11;
            this.btnImportPointsCSV.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.ImportCsv;
            this.btnImportPointsCSV.Name = "btnImportPointsCSV";
            this.btnImportPointsCSV.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnImportPointsCSV_ItemClick);
            // 
            // btnImportPointsXYZ
            // 
            this.btnImportPointsXYZ.Caption = "Points XYZ";
            this.btnImportPointsXYZ.Id = 12;
            this.btnImportPointsXYZ.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.ImportXyz;
            this.btnImportPointsXYZ.Name = "btnImportPointsXYZ";
            this.btnImportPointsXYZ.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnImportPointsXYZ_ItemClick);
            // 
            // btnImportPoints
            // 
            this.btnImportPoints.Caption = "Points";
            this.btnImportPoints.Id = 13;
            this.btnImportPoints.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Instrument;
            this.btnImportPoints.Name = "btnImportPoints";
            this.btnImportPoints.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnImportPoints_ItemClick);
            // 
            // btnNewExport
            // 
            this.btnNewExport.Caption = "New Format Export";
            this.btnNewExport.Id = 14;
            this.btnNewExport.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.NewExport;
            this.btnNewExport.Name = "btnNewExport";
            this.btnNewExport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnNewExport_ItemClick);
            // 
            // btnOldExport
            // 
            this.btnOldExport.Caption = "Old Export";
            this.btnOldExport.Id = 15;
            this.btnOldExport.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.OldExport;
            this.btnOldExport.Name = "btnOldExport";
            this.btnOldExport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnOldExport_ItemClick);
            // 
            // btnGridExport
            // 
            this.btnGridExport.Caption = "Grid Export";
            this.btnGridExport.Id = 16;
            this.btnGridExport.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.GridExport;
            this.btnGridExport.Name = "btnGridExport";
            this.btnGridExport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnGridExport_ItemClick);
            // 
            // btnImportLines
            // 
            this.btnImportLines.Caption = "Import Lines";
            this.btnImportLines.Id = 17;
            this.btnImportLines.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.ImportLines;
            this.btnImportLines.Name = "btnImportLines";
            this.btnImportLines.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnImportLines_ItemClick);
            // 
            // btnTraverse
            // 
            this.btnTraverse.Caption = "Traverse";
            this.btnTraverse.Id = 19;
            this.btnTraverse.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Traverse;
            this.btnTraverse.Name = "btnTraverse";
            this.btnTraverse.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnTraverse_ItemClick);
            // 
            // btnOffset
            // 
            this.btnOffset.Caption = "Offsets";
            this.btnOffset.Id = 20;
            this.btnOffset.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Offsets;
            this.btnOffset.Name = "btnOffset";
            this.btnOffset.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnOffset_ItemClick);
            // 
            // btnJoin
            // 
            this.btnJoin.Caption = "Join";
            this.btnJoin.Id = 22;
            this.btnJoin.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Join;
            this.btnJoin.Name = "btnJoin";
            this.btnJoin.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnJoin_ItemClick);
            // 
            // btnMeasure
            // 
            this.btnMeasure.Caption = "Measurements";
            this.btnMeasure.Id = 23;
            this.btnMeasure.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Measure;
            this.btnMeasure.Name = "btnMeasure";
            this.btnMeasure.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnMeasure_ItemClick);
            // 
            // btnEditScalePlots
            // 
            this.btnEditScalePlots.Caption = "Edit Scale Plots";
            this.btnEditScalePlots.Id = 24;
            this.btnEditScalePlots.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.ScalePlots;
            this.btnEditScalePlots.Name = "btnEditScalePlots";
            this.btnEditScalePlots.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnEditScalePlots_ItemClick);
            // 
            // btnCreateSurface
            // 
            this.btnCreateSurface.Caption = "Create Surface";
            this.btnCreateSurface.Id = 26;
            this.btnCreateSurface.ImageOptions.SvgImage = global::BrireLix.Survey.MineModeller.Properties.Resources.CreateSurfaceSvg;
            this.btnCreateSurface.Name = "btnCreateSurface";
            this.btnCreateSurface.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.btnCreateSurface.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCreateSurface_ItemClick);
            // 
            // btnSurfaceFromStrings
            // 
            this.btnSurfaceFromStrings.Caption = "Surface From Strings";
            this.btnSurfaceFromStrings.Id = 27;
            this.btnSurfaceFromStrings.ImageOptions.SvgImage = global::BrireLix.Survey.MineModeller.Properties.Resources.SurfaceFromStringsSvg;
            this.btnSurfaceFromStrings.Name = "btnSurfaceFromStrings";
            this.btnSurfaceFromStrings.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.btnSurfaceFromStrings.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnSurfaceFromStrings_ItemClick);
            // 
            // btnContours
            // 
            this.btnContours.Caption = "Make Contours";
            this.btnContours.Id = 28;
            this.btnContours.ImageOptions.SvgImage = global::BrireLix.Survey.MineModeller.Properties.Resources.ContoursSvg;
            this.btnContours.Name = "btnContours";
            this.btnContours.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.btnContours.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnContours_ItemClick);
            // 
            // btnCutAndFill
            // 
            this.btnCutAndFill.Caption = "Cut And Fill";
            this.btnCutAndFill.Id = 29;
            this.btnCutAndFill.ImageOptions.SvgImage = global::BrireLix.Survey.MineModeller.Properties.Resources.CutAndFillSvg;
            this.btnCutAndFill.Name = "btnCutAndFill";
            this.btnCutAndFill.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.btnCutAndFill.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCutAndFill_ItemClick);
            // 
            // btnControllerUpload
            // 
            this.btnControllerUpload.Caption = "Upload To Controller";
            this.btnControllerUpload.Id = 30;
            this.btnControllerUpload.ImageOptions.SvgImage = global::BrireLix.Survey.MineModeller.Properties.Resources.ControllerUploadSvg;
            this.btnControllerUpload.Name = "btnControllerUpload";
            this.btnControllerUpload.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.btnControllerUpload.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnControllerUpload_ItemClick);
            // 
            // btnControllerDownload
            // 
            this.btnControllerDownload.Caption = "Download From Controller";
            this.btnControllerDownload.Id = 31;
            this.btnControllerDownload.ImageOptions.SvgImage = global::BrireLix.Survey.MineModeller.Properties.Resources.ControllerDownloadSvg;
            this.btnControllerDownload.Name = "btnControllerDownload";
            this.btnControllerDownload.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.btnControllerDownload.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnControllerDownload_ItemClick);
            // 
            // btnInstrumentUpload
            // 
            this.btnInstrumentUpload.Caption = "Upload To Total Station";
            this.btnInstrumentUpload.Id = 32;
            this.btnInstrumentUpload.ImageOptions.SvgImage = global::BrireLix.Survey.MineModeller.Properties.Resources.InstrumentUploadSvg;
            this.btnInstrumentUpload.Name = "btnInstrumentUpload";
            this.btnInstrumentUpload.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.btnInstrumentUpload.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnInstrumentUpload_ItemClick);
            // 
            // btnInstrumentDownload
            // 
            this.btnInstrumentDownload.Caption = "Download From Total Station";
            this.btnInstrumentDownload.Id = 33;
            this.btnInstrumentDownload.ImageOptions.SvgImage = global::BrireLix.Survey.MineModeller.Properties.Resources.InstrumentDownloadSvg;
            this.btnInstrumentDownload.Name = "btnInstrumentDownload";
            this.btnInstrumentDownload.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.btnInstrumentDownload.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnInstrumentDownload_ItemClick);
            // 
            // btnHelp
            // 
            this.btnHelp.Caption = "Help Contents";
            this.btnHelp.Id = 34;
            this.btnHelp.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Help;
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnHelp_ItemClick);
            // 
            // btnAbout
            // 
            this.btnAbout.Caption = "About";
            this.btnAbout.Id = 35;
            this.btnAbout.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.About;
            this.btnAbout.Name = "btnAbout";
            this.btnAbout.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnAbout_ItemClick);
            // 
            // btnGridPlot
            // 
            this.btnGridPlot.Caption = "Grid Plot";
            this.btnGridPlot.Id = 36;
            this.btnGridPlot.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.GridPlot;
            this.btnGridPlot.Name = "btnGridPlot";
            this.btnGridPlot.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnGridPlot_ItemClick);
            // 
            // btnOfflineMining
            // 
            this.btnOfflineMining.Caption = "Offline Mining";
            this.btnOfflineMining.Id = 37;
            this.btnOfflineMining.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.OfflineMiningSmall;
            this.btnOfflineMining.Name = "btnOfflineMining";
            this.btnOfflineMining.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnOfflineMining_ItemClick);
            // 
            // btnConstructGrid
            // 
            this.btnConstructGrid.Caption = "Construct Grid";
            this.btnConstructGrid.Id = 38;
            this.btnConstructGrid.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Grid;
            this.btnConstructGrid.Name = "btnConstructGrid";
            this.btnConstructGrid.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.btnConstructGrid.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnConstructGrid_ItemClick);
            // 
            // btnDoubleMode
            // 
            this.btnDoubleMode.Caption = "Double button mode";
            this.btnDoubleMode.Id = 39;
            this.btnDoubleMode.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.DoubleMode;
            this.btnDoubleMode.Name = "btnDoubleMode";
            this.btnDoubleMode.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDoubleMode_ItemClick);
            // 
            // btnSingleMode
            // 
            this.btnSingleMode.Caption = "Single button mode";
            this.btnSingleMode.Id = 40;
            this.btnSingleMode.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.SingleMode;
            this.btnSingleMode.Name = "btnSingleMode";
            this.btnSingleMode.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnSingleMode_ItemClick);
            // 
            // btnMakePillarsFromGrid
            // 
            this.btnMakePillarsFromGrid.Caption = "Points From Grid";
            this.btnMakePillarsFromGrid.Id = 41;
            this.btnMakePillarsFromGrid.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.PillarsFromGrid;
            this.btnMakePillarsFromGrid.Name = "btnMakePillarsFromGrid";
            this.btnMakePillarsFromGrid.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnMakePillarsFromGrid_ItemClick);
            // 
            // btnLines
            // 
            this.btnLines.Caption = "Lines";
            this.btnLines.Id = 42;
            this.btnLines.ImageOptions.SvgImage = global::BrireLix.Survey.MineModeller.Properties.Resources.LinesSvg;
            this.btnLines.Name = "btnLines";
            this.btnLines.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.btnLines.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnLines_ItemClick);
            // 
            // btnTapeOffset
            // 
            this.btnTapeOffset.Caption = "Tape Offsets";
            this.btnTapeOffset.Id = 43;
            this.btnTapeOffset.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnTapeOffset.ImageOptions.Image")));
            this.btnTapeOffset.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("btnTapeOffset.ImageOptions.LargeImage")));
            this.btnTapeOffset.Name = "btnTapeOffset";
            this.btnTapeOffset.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.btnTapeOffset.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnTapeOffset_ItemClick);
            // 
            // btnProfiles
            // 
            this.btnProfiles.Caption = "Make Sectional View";
            this.btnProfiles.Id = 44;
            this.btnProfiles.ImageOptions.SvgImage = global::BrireLix.Survey.MineModeller.Properties.Resources.ProfilesSvg;
            this.btnProfiles.Name = "btnProfiles";
            this.btnProfiles.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem1.Text = "Make Sectional View";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "Create a sectional view through the surfaces";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.btnProfiles.SuperTip = superToolTip1;
            this.btnProfiles.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnProfiles_ItemClick);
            // 
            // btnFreeStation
            // 
            this.btnFreeStation.Caption = "Free Station";
            this.btnFreeStation.Id = 45;
            this.btnFreeStation.ImageOptions.SvgImage = global::BrireLix.Survey.MineModeller.Properties.Resources.FreeStationSvg;
            this.btnFreeStation.Name = "btnFreeStation";
            this.btnFreeStation.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.btnFreeStation.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnFreeStation_ItemClick);
            // 
            // btnAnnotateItems
            // 
            this.btnAnnotateItems.Caption = "Annotate Items";
            this.btnAnnotateItems.Id = 46;
            this.btnAnnotateItems.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnAnnotateItems.ImageOptions.SvgImage")));
            this.btnAnnotateItems.Name = "btnAnnotateItems";
            this.btnAnnotateItems.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.btnAnnotateItems.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnAnnotateItems_ItemClick);
            // 
            // chkLock
            // 
            this.chkLock.Caption = "Lock";
            this.chkLock.Id = 47;
            this.chkLock.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("chkLock.ImageOptions.SvgImage")));
            this.chkLock.Name = "chkLock";
            this.chkLock.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem2.Text = "Lock Scale";
            toolTipItem2.Text = "Keep the plot scale fixed while making lines";
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem2);
            this.chkLock.SuperTip = superToolTip2;
            // 
            // ribbonPageHome
            // 
            this.ribbonPageHome.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupMainButtons});
            this.ribbonPageHome.Name = "ribbonPageHome";
            this.ribbonPageHome.Text = "View";
            // 
            // ribbonPageGroupMainButtons
            // 
            this.ribbonPageGroupMainButtons.ItemLinks.Add(this.btnNewEditPegs);
            this.ribbonPageGroupMainButtons.ItemLinks.Add(this.btnSetupDouble);
            this.ribbonPageGroupMainButtons.ItemLinks.Add(this.btnDoubleButton);
            this.ribbonPageGroupMainButtons.ItemLinks.Add(this.btnLocked);
            this.ribbonPageGroupMainButtons.ItemLinks.Add(this.btnSingleButtonSetup);
            this.ribbonPageGroupMainButtons.ItemLinks.Add(this.btnLinePolar);
            this.ribbonPageGroupMainButtons.ItemLinks.Add(this.btnLines);
            this.ribbonPageGroupMainButtons.ItemLinks.Add(this.btnFreeStation);
            this.ribbonPageGroupMainButtons.Name = "ribbonPageGroupMainButtons";
            this.ribbonPageGroupMainButtons.Text = "Setup";
            // 
            // ribbonPageImport
            // 
            this.ribbonPageImport.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupImport});
            this.ribbonPageImport.Name = "ribbonPageImport";
            this.ribbonPageImport.Text = "Import / Export";
            // 
            // ribbonPageGroupImport
            // 
            this.ribbonPageGroupImport.ItemLinks.Add(this.btnImportPointsCSV);
            this.ribbonPageGroupImport.ItemLinks.Add(this.btnImportPointsXYZ);
            this.ribbonPageGroupImport.ItemLinks.Add(this.btnImportPoints);
            this.ribbonPageGroupImport.ItemLinks.Add(this.btnNewExport);
            this.ribbonPageGroupImport.ItemLinks.Add(this.btnOldExport);
            this.ribbonPageGroupImport.ItemLinks.Add(this.btnGridExport);
            this.ribbonPageGroupImport.ItemLinks.Add(this.btnImportLines);
            this.ribbonPageGroupImport.Name = "ribbonPageGroupImport";
            this.ribbonPageGroupImport.Text = "Import / Export";
            // 
            // ribbonPageSurvey
            // 
            this.ribbonPageSurvey.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupSurvey,
            this.ribbonPageGroupController,
            this.ribbonPageGroupInstrument});
            this.ribbonPageSurvey.Name = "ribbonPageSurvey";
            this.ribbonPageSurvey.Text = "Surveys";
            // 
            // ribbonPageGroupSurvey
            // 
            this.ribbonPageGroupSurvey.ItemLinks.Add(this.btnTraverse);
            this.ribbonPageGroupSurvey.ItemLinks.Add(this.btnOffset);
            this.ribbonPageGroupSurvey.ItemLinks.Add(this.btnJoin);
            this.ribbonPageGroupSurvey.ItemLinks.Add(this.btnMeasure);
            this.ribbonPageGroupSurvey.ItemLinks.Add(this.btnEditScalePlots);
            this.ribbonPageGroupSurvey.ItemLinks.Add(this.btnTapeOffset);
            this.ribbonPageGroupSurvey.Name = "ribbonPageGroupSurvey";
            this.ribbonPageGroupSurvey.Text = "Surveys";
            // 
            // ribbonPageGroupController
            // 
            this.ribbonPageGroupController.ItemLinks.Add(this.btnControllerUpload);
            this.ribbonPageGroupController.ItemLinks.Add(this.btnControllerDownload);
            this.ribbonPageGroupController.Name = "ribbonPageGroupController";
            this.ribbonPageGroupController.Text = "Controller";
            // 
            // ribbonPageGroupInstrument
            // 
            this.ribbonPageGroupInstrument.ItemLinks.Add(this.btnInstrumentUpload);
            this.ribbonPageGroupInstrument.ItemLinks.Add(this.btnInstrumentDownload);
            this.ribbonPageGroupInstrument.Name = "ribbonPageGroupInstrument";
            this.ribbonPageGroupInstrument.Text = "Total Station";
            // 
            // ribbonPageSurfaces
            // 
            this.ribbonPageSurfaces.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupSurfaces});
            this.ribbonPageSurfaces.Name = "ribbonPageSurfaces";
            this.ribbonPageSurfaces.Text = "Surfaces";
            // 
            // ribbonPageGroupSurfaces
            // 
            this.ribbonPageGroupSurfaces.ItemLinks.Add(this.btnCreateSurface);
            this.ribbonPageGroupSurfaces.ItemLinks.Add(this.btnSurfaceFromStrings);
            this.ribbonPageGroupSurfaces.ItemLinks.Add(this.btnContours);
            this.ribbonPageGroupSurfaces.ItemLinks.Add(this.btnProfiles);
            this.ribbonPageGroupSurfaces.ItemLinks.Add(this.btnCutAndFill);
            this.ribbonPageGroupSurfaces.Name = "ribbonPageGroupSurfaces";
            this.ribbonPageGroupSurfaces.Text = "Surfaces";
            // 
            // ribbonPageUtilities
            // 
            this.ribbonPageUtilities.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupPlot,
            this.ribbonPageGroupTools});
            this.ribbonPageUtilities.Name = "ribbonPageUtilities";
            this.ribbonPageUtilities.Text = "Utilities";
            // 
            // ribbonPageGroupPlot
            // 
            this.ribbonPageGroupPlot.ItemLinks.Add(this.btnGridPlot);
            this.ribbonPageGroupPlot.ItemLinks.Add(this.btnOfflineMining);
            this.ribbonPageGroupPlot.Name = "ribbonPageGroupPlot";
            this.ribbonPageGroupPlot.Text = "Plot";
            // 
            // ribbonPageGroupTools
            // 
            this.ribbonPageGroupTools.ItemLinks.Add(this.btnSingleMode);
            this.ribbonPageGroupTools.ItemLinks.Add(this.chkLock);
            this.ribbonPageGroupTools.ItemLinks.Add(this.btnMakePillarsFromGrid);
            this.ribbonPageGroupTools.ItemLinks.Add(this.btnDoubleMode);
            this.ribbonPageGroupTools.ItemLinks.Add(this.btnConstructGrid);
            this.ribbonPageGroupTools.ItemLinks.Add(this.btnAnnotateItems);
            this.ribbonPageGroupTools.Name = "ribbonPageGroupTools";
            this.ribbonPageGroupTools.Text = "Tools";
            // 
            // ribbonPageHelp
            // 
            this.ribbonPageHelp.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupHelp});
            this.ribbonPageHelp.Name = "ribbonPageHelp";
            this.ribbonPageHelp.Text = "Help";
            // 
            // ribbonPageGroupHelp
            // 
            this.ribbonPageGroupHelp.ItemLinks.Add(this.btnHelp);
            this.ribbonPageGroupHelp.ItemLinks.Add(this.btnAbout);
            this.ribbonPageGroupHelp.Name = "ribbonPageGroupHelp";
            this.ribbonPageGroupHelp.Text = "Help";
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.ucMain);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 153);
            this.panelMain.Margin = new System.Windows.Forms.Padding(4);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(925, 401);
            this.panelMain.TabIndex = 5;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(925, 554);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.ribbonControl);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.mnuMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.mnuMain;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "XYZ Mine Modeller";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.mnuMain.ResumeLayout(false);
            this.mnuMain.PerformLayout();
            this.toolBar.ResumeLayout(false);
            this.toolBar.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.applicationMenu)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
