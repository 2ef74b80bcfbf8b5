namespace BrireLix.Survey.MineModeller
{
    partial class ucMainForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.MenuStrip UcMainFormMenu;
        private System.Windows.Forms.ToolStripMenuItem TsmFile;
        private System.Windows.Forms.ToolStripMenuItem TsmHelp;
        private System.Windows.Forms.ToolStripMenuItem TsmHelpContents;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem TsmHelpAbout;
        private System.Windows.Forms.ToolStripMenuItem TsmExit;
        private System.Windows.Forms.ToolStripMenuItem TsmEdit;
        private System.Windows.Forms.ToolStripMenuItem TsmSurvey;
        private System.Windows.Forms.ToolStripMenuItem TsmTraverse;
        private System.Windows.Forms.ToolStripMenuItem TsmBreakdown;
        private System.Windows.Forms.ToolStripMenuItem TsmSettings;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem TsmTools;
        private System.Windows.Forms.ToolStripMenuItem TsmOptions;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton BtnTraverse;
        private ucMain cMainControl;
        private System.Windows.Forms.ToolStripButton BtnBreakdown;
        private System.Windows.Forms.ToolStripButton BtnCheck;
        private System.Windows.Forms.ToolStripButton BtnJoin;
        private System.Windows.Forms.ToolStripMenuItem TsmJoin;
        private System.Windows.Forms.ToolStripMenuItem TsmOffsets;
        private System.Windows.Forms.ToolStripButton BtnOffsets;
        private System.Windows.Forms.ToolStripMenuItem TsmImport;
        private System.Windows.Forms.ToolStripMenuItem TsmSetup;
        private System.Windows.Forms.ToolStripMenuItem TsmDoubleSetup;
        private System.Windows.Forms.ToolStripMenuItem TsmDoubleButton;
        private System.Windows.Forms.ToolStripMenuItem TsmHistory;
        private System.Windows.Forms.ToolStripMenuItem TsmEditImport;
        private System.Windows.Forms.ToolStripMenuItem TsmEditImportCSV;
        private System.Windows.Forms.ToolStripMenuItem TsmEditImportOther;
        private System.Windows.Forms.ToolStripButton BtnMakeLine;
        private System.Windows.Forms.ToolStripMenuItem TsmSurface;
        private System.Windows.Forms.ToolStripMenuItem TsmEditPegs;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton BtnMakePillars;
        private System.Windows.Forms.ToolStripButton BtnOfflineMining;
        private System.Windows.Forms.ToolStripMenuItem TsmPolar;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem TsmCreateSurface;
        private System.Windows.Forms.ToolStripMenuItem TsmContours;
        private System.Windows.Forms.ToolStripMenuItem TsmCutAndFill;
        private System.Windows.Forms.ToolStripButton BtnCreateSurface;
        private System.Windows.Forms.ToolStripButton BtnContours;
        private System.Windows.Forms.ToolStripButton BtnCutAndFill;
        private System.Windows.Forms.ToolStripMenuItem TsmSingleButton;
        private System.Windows.Forms.ToolStripMenuItem TsmImportCSV;
        private System.Windows.Forms.ToolStripMenuItem TsmImportInstrument;
        private System.Windows.Forms.ToolStripMenuItem TsmImportOther;
        private System.Windows.Forms.ToolStripMenuItem TsmImportGis;
        private System.Windows.Forms.ToolStripMenuItem TsmImportDxf;
        private System.Windows.Forms.ToolStripMenuItem TsmViews;
        private System.Windows.Forms.ToolStripMenuItem TsmPlotGrid;
        private System.Windows.Forms.ToolStripButton BtnMeasure;
        private System.Windows.Forms.ToolStripMenuItem TsmMeasure;
        private System.Windows.Forms.ToolStripMenuItem TsmImportLandXml;
        private System.Windows.Forms.ToolStripMenuItem TsmCreateSurfaceFromStrings;
        private System.Windows.Forms.ToolStripButton BtnCreateSurfaceFromStrings;
        private System.Windows.Forms.ToolStripButton BtnMakePolygon;
        private System.Windows.Forms.ToolStripMenuItem TsmImportXYZ;
        private System.Windows.Forms.ToolStripMenuItem TsmTransfer;
        private System.Windows.Forms.ToolStripMenuItem TsmTransferFile;
        private System.Windows.Forms.ToolStripMenuItem TsmTransferFileImport;
        private System.Windows.Forms.ToolStripMenuItem TsmTransferFileExport;
        private System.Windows.Forms.ToolStripMenuItem TsmTransferInstrument;
        private System.Windows.Forms.ToolStripMenuItem TsmTransferInstrumentImport;
        private System.Windows.Forms.ToolStripMenuItem TsmTransferInstrumentExport;
        private System.Windows.Forms.ToolStripMenuItem TsmSetOut;
        private System.Windows.Forms.ToolStripButton BtnSetOut;
        private System.Windows.Forms.ToolStripButton BtnPrint;
        private System.Windows.Forms.ToolStripMenuItem TsmPrint;
        private DevExpress.XtraBars.Ribbon.RibbonControl ucRibbonControl;
        private DevExpress.XtraBars.Ribbon.RibbonPage EditRibbonPage;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ucRibbonGroupSetup;
        private DevExpress.XtraBars.BarButtonItem BtnEditPegs;
        private DevExpress.XtraBars.BarButtonItem BtnDoubleSetup;
        private DevExpress.XtraBars.BarButtonItem BtnDoubleButton;
        private DevExpress.XtraBars.BarButtonItem BtnHistory;
        private DevExpress.XtraBars.BarButtonItem BtnSingleButton;
        private DevExpress.XtraBars.BarButtonItem BtnPolar;
        private DevExpress.XtraBars.BarButtonItem BtnSettings;
        private DevExpress.XtraBars.Ribbon.RibbonPage ImportRibbonPage;
        private DevExpress.XtraBars.Ribbon.RibbonPage SurveyRibbonPage;
        private DevExpress.XtraBars.Ribbon.RibbonPage SurfaceRibbonPage;
        private DevExpress.XtraBars.Ribbon.RibbonPage ToolsRibbonPage;
        private DevExpress.XtraBars.Ribbon.RibbonPage HelpRibbonPage;
        private DevExpress.XtraBars.BarButtonItem BtnImportCSV;
        private DevExpress.XtraBars.BarButtonItem BtnImportXYZ;
        private DevExpress.XtraBars.BarButtonItem BtnImportInstrument;
        private DevExpress.XtraBars.BarButtonItem BtnImportGis;
        private DevExpress.XtraBars.BarButtonItem BtnImportDxf;
        private DevExpress.XtraBars.BarButtonItem BtnImportLandXml;
        private DevExpress.XtraBars.BarButtonItem BtnImportGps;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ucRibbonGroupImport;
        private System.Windows.Forms.Panel ucControlHolder;
        private DevExpress.XtraBars.BarButtonItem BtnPrintItem;
        private DevExpress.XtraBars.BarButtonItem BtnTraverseItem;
        private DevExpress.XtraBars.BarButtonItem BtnOffsetsItem;
        private DevExpress.XtraBars.BarButtonItem BtnBreakdownItem;
        private DevExpress.XtraBars.BarButtonItem BtnJoinItem;
        private DevExpress.XtraBars.BarButtonItem BtnMeasureItem;
        private DevExpress.XtraBars.BarButtonItem BtnSetOutItem;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ucRibbonGroupSurvey;
        private DevExpress.XtraBars.Ribbon.ApplicationMenu UcApplicationMenu;
        private DevExpress.XtraBars.BarButtonItem BtnExit;
        private DevExpress.XtraBars.BarButtonItem BtnCreateSurfaceItem;
        private DevExpress.XtraBars.BarButtonItem BtnCreateSurfaceFromStringsItem;
        private DevExpress.XtraBars.BarButtonItem BtnContoursItem;
        private DevExpress.XtraBars.BarButtonItem BtnCutAndFillItem;
        private DevExpress.XtraBars.BarButtonItem BtnTransferFileImport;
        private DevExpress.XtraBars.BarButtonItem BtnTransferFileExport;
        private DevExpress.XtraBars.BarButtonItem BtnTransferInstrumentImport;
        private DevExpress.XtraBars.BarButtonItem BtnTransferInstrumentExport;
        private DevExpress.XtraBars.BarButtonItem BtnHelpContents;
        private DevExpress.XtraBars.BarButtonItem BtnHelpAbout;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ucRibbonGroupSurface;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ucRibbonGroupTransferFile;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ucRibbonGroupTransferInstrument;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ucRibbonGroupHelp;
        private DevExpress.XtraBars.BarButtonItem BtnPlotGrid;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ucRibbonGroupView;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ucRibbonGroupTools;
        private DevExpress.XtraBars.BarButtonItem BtnOfflineMiningItem;
        private DevExpress.XtraBars.BarButtonItem BtnCheckItem;
        private DevExpress.XtraBars.BarButtonItem BtnMakePolygonItem;
        private DevExpress.XtraBars.BarButtonItem BtnMakeLineItem;
        private DevExpress.XtraBars.BarButtonItem BtnMakePillarsItem;
        private DevExpress.XtraBars.BarButtonItem BtnLineSetup;
        private DevExpress.XtraBars.BarButtonItem BtnTapeOffsetting;
        private DevExpress.XtraBars.BarButtonItem BtnProfiles;
        private DevExpress.XtraBars.BarButtonItem BtnFreeStationSpare;
        private DevExpress.XtraBars.BarButtonItem BtnFreeStation;
        private DevExpress.XtraBars.BarButtonItem BtnAnnotate;
        private DevExpress.XtraBars.BarCheckItem ChkClosed;
        private DevExpress.XtraBars.BarCheckItem ChkMeshBoolean;
        /// <summary> 
        /// Clean up any resources being used.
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucMainForm));
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            this.UcMainFormMenu = new System.Windows.Forms.MenuStrip();
            this.TsmFile = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmPrint = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.TsmExit = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmSetup = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmEditPegs = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.TsmDoubleSetup = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmDoubleButton = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmHistory = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.TsmSingleButton = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmPolar = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmEditImport = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmEditImportCSV = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmEditImportOther = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmImport = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmImportCSV = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmImportXYZ = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmImportInstrument = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmImportGis = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmImportDxf = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmImportLandXml = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmImportOther = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmSurvey = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmTraverse = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmOffsets = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmBreakdown = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmJoin = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmMeasure = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmSetOut = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmSurface = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmCreateSurface = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmContours = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmCutAndFill = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmCreateSurfaceFromStrings = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmTransfer = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmTransferFile = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmTransferFileImport = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmTransferFileExport = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmTransferInstrument = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmTransferInstrumentImport = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmTransferInstrumentExport = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmViews = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmPlotGrid = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmTools = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.TsmHelpContents = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.TsmHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.BtnTraverse = new System.Windows.Forms.ToolStripButton();
            this.BtnOffsets = new System.Windows.Forms.ToolStripButton();
            this.BtnBreakdown = new System.Windows.Forms.ToolStripButton();
            this.BtnJoin = new System.Windows.Forms.ToolStripButton();
            this.BtnCheck = new System.Windows.Forms.ToolStripButton();
            this.BtnMakeLine = new System.Windows.Forms.ToolStripButton();
            this.BtnMakePolygon = new System.Windows.Forms.ToolStripButton();
            this.BtnMakePillars = new System.Windows.Forms.ToolStripButton();
            this.BtnContours = new System.Windows.Forms.ToolStripButton();
            this.BtnOfflineMining = new System.Windows.Forms.ToolStripButton();
            this.BtnCreateSurface = new System.Windows.Forms.ToolStripButton();
            this.BtnCreateSurfaceFromStrings = new System.Windows.Forms.ToolStripButton();
            this.BtnCutAndFill = new System.Windows.Forms.ToolStripButton();
            this.BtnMeasure = new System.Windows.Forms.ToolStripButton();
            this.BtnSetOut = new System.Windows.Forms.ToolStripButton();
            this.BtnPrint = new System.Windows.Forms.ToolStripButton();
            this.cMainControl = new ucMain();
            this.ucRibbonControl = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.UcApplicationMenu = new DevExpress.XtraBars.Ribbon.ApplicationMenu(this.components);
            this.BtnSettings = new DevExpress.XtraBars.BarButtonItem();
            this.BtnPrintItem = new DevExpress.XtraBars.BarButtonItem();
            this.BtnExit = new DevExpress.XtraBars.BarButtonItem();
            this.BtnEditPegs = new DevExpress.XtraBars.BarButtonItem();
            this.BtnDoubleSetup = new DevExpress.XtraBars.BarButtonItem();
            this.BtnDoubleButton = new DevExpress.XtraBars.BarButtonItem();
            this.BtnHistory = new DevExpress.XtraBars.BarButtonItem();
            this.BtnSingleButton = new DevExpress.XtraBars.BarButtonItem();
            this.BtnPolar = new DevExpress.XtraBars.BarButtonItem();
            this.BtnImportCSV = new DevExpress.XtraBars.BarButtonItem();
            this.BtnImportXYZ = new DevExpress.XtraBars.BarButtonItem();
            this.BtnImportInstrument = new DevExpress.XtraBars.BarButtonItem();
            this.BtnImportGis = new DevExpress.XtraBars.BarButtonItem();
            this.BtnImportDxf = new DevExpress.XtraBars.BarButtonItem();
            this.BtnImportLandXml = new DevExpress.XtraBars.BarButtonItem();
            this.BtnImportGps = new DevExpress.XtraBars.BarButtonItem();
            this.BtnTraverseItem = new DevExpress.XtraBars.BarButtonItem();
            this.BtnOffsetsItem = new DevExpress.XtraBars.BarButtonItem();
            this.BtnBreakdownItem = new DevExpress.XtraBars.BarButtonItem();
            this.BtnJoinItem = new DevExpress.XtraBars.BarButtonItem();
            this.BtnMeasureItem = new DevExpress.XtraBars.BarButtonItem();
            this.BtnSetOutItem = new DevExpress.XtraBars.BarButtonItem();
            this.BtnCreateSurfaceItem = new DevExpress.XtraBars.BarButtonItem();
            this.BtnCreateSurfaceFromStringsItem = new DevExpress.XtraBars.BarButtonItem();
            this.BtnContoursItem = new DevExpress.XtraBars.BarButtonItem();
            this.BtnCutAndFillItem = new DevExpress.XtraBars.BarButtonItem();
            this.BtnTransferFileImport = new DevExpress.XtraBars.BarButtonItem();
            this.BtnTransferFileExport = new DevExpress.XtraBars.BarButtonItem();
            this.BtnTransferInstrumentImport = new DevExpress.XtraBars.BarButtonItem();
            this.BtnTransferInstrumentExport = new DevExpress.XtraBars.BarButtonItem();
            this.BtnHelpContents = new DevExpress.XtraBars.BarButtonItem();
            this.BtnHelpAbout = new DevExpress.XtraBars.BarButtonItem();
            this.BtnPlotGrid = new DevExpress.XtraBars.BarButtonItem();
            this.BtnOfflineMiningItem = new DevExpress.XtraBars.BarButtonItem();
            this.BtnCheckItem = new DevExpress.XtraBars.BarButtonItem();
            this.BtnMakePolygonItem = new DevExpress.XtraBars.BarButtonItem();
            this.BtnMakeLineItem = new DevExpress.XtraBars.BarButtonItem();
            this.BtnMakePillarsItem = new DevExpress.XtraBars.BarButtonItem();
            this.BtnLineSetup = new DevExpress.XtraBars.BarButtonItem();
            this.BtnTapeOffsetting = new DevExpress.XtraBars.BarButtonItem();
            this.BtnProfiles = new DevExpress.XtraBars.BarButtonItem();
            this.BtnFreeStation = new DevExpress.XtraBars.BarButtonItem();
            this.ChkClosed = new DevExpress.XtraBars.BarCheckItem();
            this.EditRibbonPage = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ucRibbonGroupSetup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ImportRibbonPage = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ucRibbonGroupImport = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.SurveyRibbonPage = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ucRibbonGroupSurvey = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ucRibbonGroupTransferFile = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ucRibbonGroupTransferInstrument = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.SurfaceRibbonPage = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ucRibbonGroupSurface = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ToolsRibbonPage = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ucRibbonGroupView = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ucRibbonGroupTools = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.BtnAnnotate = new DevExpress.XtraBars.BarButtonItem();
            this.HelpRibbonPage = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ucRibbonGroupHelp = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ucControlHolder = new System.Windows.Forms.Panel();
            this.BtnFreeStationSpare = new DevExpress.XtraBars.BarButtonItem();
            this.ChkMeshBoolean = new DevExpress.XtraBars.BarCheckItem();
            this.UcMainFormMenu.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ucRibbonControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UcApplicationMenu)).BeginInit();
            this.ucControlHolder.SuspendLayout();
            this.SuspendLayout();
            // 
            // UcMainFormMenu
            // 
            this.UcMainFormMenu.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.UcMainFormMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TsmFile,
            this.TsmEdit,
            this.TsmImport,
            this.TsmSurvey,
            this.TsmSurface,
            this.TsmTransfer,
            this.TsmViews,
            this.TsmTools,
            this.TsmHelp});
            this.UcMainFormMenu.Location = new System.Drawing.Point(0, 0);
            this.UcMainFormMenu.Name = "UcMainFormMenu";
            this.UcMainFormMenu.Size = new System.Drawing.Size(531, 24);
            this.UcMainFormMenu.TabIndex = 1;
            this.UcMainFormMenu.Text = "menuStrip1";
            this.UcMainFormMenu.Visible = false;
            // 
            // TsmFile
            // 
            this.TsmFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TsmSettings,
            this.TsmPrint,
            this.toolStripSeparator1,
            this.TsmExit});
            this.TsmFile.Name = "TsmFile";
            this.TsmFile.Size = new System.Drawing.Size(46, 20);
            this.TsmFile.Text = "File";
            // 
            // TsmSettings
            // 
            this.TsmSettings.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.SettingsSmall;
            this.TsmSettings.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.TsmSettings.Name = "TsmSettings";
            this.TsmSettings.Size = new System.Drawing.Size(145, 26);
            this.TsmSettings.Text = "Settings";
            this.TsmSettings.Click += new System.EventHandler(this.TsmSettings_Click);
            // 
            // TsmPrint
            // 
            this.TsmPrint.Image = ((System.Drawing.Image)(resources.GetObject("TsmPrint.Image")));
            this.TsmPrint.Name = "TsmPrint";
            this.TsmPrint.Size = new System.Drawing.Size(145, 26);
            this.TsmPrint.Text = "Print";
            this.TsmPrint.Click += new System.EventHandler(this.TsmPrint_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(142, 6);
            // 
            // TsmExit
            // 
            this.TsmExit.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Exit;
            this.TsmExit.Name = "TsmExit";
            this.TsmExit.Size = new System.Drawing.Size(145, 26);
            this.TsmExit.Text = "Exit";
            this.TsmExit.Click += new System.EventHandler(this.TsmExit_Click);
            // 
            // TsmEdit
            // 
            this.TsmEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TsmSetup,
            this.TsmEditImport});
            this.TsmEdit.Name = "TsmEdit";
            this.TsmEdit.Size = new System.Drawing.Size(47, 20);
            this.TsmEdit.Text = "Edit";
            // 
            // TsmSetup
            // 
            this.TsmSetup.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TsmEditPegs,
            this.toolStripSeparator2,
            this.TsmDoubleSetup,
            this.TsmDoubleButton,
            this.TsmHistory,
            this.toolStripSeparator3,
            this.TsmSingleButton,
            this.TsmPolar});
            this.TsmSetup.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Setup;
            this.TsmSetup.Name = "TsmSetup";
            this.TsmSetup.Size = new System.Drawing.Size(137, 26);
            this.TsmSetup.Text = "Setup";
            // 
            // TsmEditPegs
            // 
            this.TsmEditPegs.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.EditPegs;
            this.TsmEditPegs.Name = "TsmEditPegs";
            this.TsmEditPegs.Size = new System.Drawing.Size(225, 26);
            this.TsmEditPegs.Text = "Edit Pegs";
            this.TsmEditPegs.Click += new System.EventHandler(this.TsmEditPegs_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(222, 6);
            // 
            // TsmDoubleSetup
            // 
            this.TsmDoubleSetup.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.DoubleSetup;
            this.TsmDoubleSetup.Name = "TsmDoubleSetup";
            this.TsmDoubleSetup.Size = new System.Drawing.Size(225, 26);
            this.TsmDoubleSetup.Text = "Double Setup";
            this.TsmDoubleSetup.Click += new System.EventHandler(this.TsmDoubleSetup_Click);
            // 
            // TsmDoubleButton
            // 
            this.TsmDoubleButton.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.DoubleButton;
            this.TsmDoubleButton.Name = "TsmDoubleButton";
            this.TsmDoubleButton.Size = new System.Drawing.Size(225, 26);
            this.TsmDoubleButton.Text = "Double Button";
            this.TsmDoubleButton.Click += new System.EventHandler(this.TsmDoubleButton_Click);
            // 
            // TsmHistory
            // 
            this.TsmHistory.Name = "TsmHistory";
            this.TsmHistory.Size = new System.Drawing.Size(225, 26);
            this.TsmHistory.Text = "History";
            this.TsmHistory.Visible = false;
            this.TsmHistory.Click += new System.EventHandler(this.TsmHistory_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(222, 6);
            // 
            // TsmSingleButton
            // 
            this.TsmSingleButton.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.SingleButton;
            this.TsmSingleButton.Name = "TsmSingleButton";
            this.TsmSingleButton.Size = new System.Drawing.Size(225, 26);
            this.TsmSingleButton.Text = "Single Button";
            this.TsmSingleButton.Click += new System.EventHandler(this.TsmSingleButton_Click);
            // 
            // TsmPolar
            // 
            this.TsmPolar.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Traverse;
            this.TsmPolar.Name = "TsmPolar";
            this.TsmPolar.Size = new System.Drawing.Size(225, 26);
            this.TsmPolar.Text = "Polar";
            this.TsmPolar.Click += new System.EventHandler(this.TsmPolar_Click);
            // 
            // TsmEditImport
            // 
            this.TsmEditImport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TsmEditImportCSV,
            this.TsmEditImportOther});
            this.TsmEditImport.Name = "TsmEditImport";
            this.TsmEditImport.Size = new System.Drawing.Size(137, 26);
            this.TsmEditImport.Text = "Import";
            this.TsmEditImport.Visible = false;
            // 
            // TsmEditImportCSV
            // 
            this.TsmEditImportCSV.Name = "TsmEditImportCSV";
            this.TsmEditImportCSV.Size = new System.Drawing.Size(155, 26);
            this.TsmEditImportCSV.Text = "CSV";
            // 
            // TsmEditImportOther
            // 
            this.TsmEditImportOther.Name = "TsmEditImportOther";
            this.TsmEditImportOther.Size = new System.Drawing.Size(155, 26);
            this.TsmEditImportOther.Text = "Other";
            // 
            // TsmImport
            // 
            this.TsmImport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TsmImportCSV,
            this.TsmImportXYZ,
            this.TsmImportInstrument,
            this.TsmImportGis,
            this.TsmImportDxf,
            this.TsmImportLandXml,
            this.TsmImportOther});
            this.TsmImport.Name = "TsmImport";
            this.TsmImport.Size = new System.Drawing.Size(68, 20);
            this.TsmImport.Text = "Import";
            // 
            // TsmImportCSV
            // 
            this.TsmImportCSV.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.ImportCsv;
            this.TsmImportCSV.Name = "TsmImportCSV";
            this.TsmImportCSV.Size = new System.Drawing.Size(176, 26);
            this.TsmImportCSV.Text = "CSV";
            this.TsmImportCSV.Click += new System.EventHandler(this.TsmImportCSV_Click);
            // 
            // TsmImportXYZ
            // 
            this.TsmImportXYZ.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.ImportXyz;
            this.TsmImportXYZ.Name = "TsmImportXYZ";
            this.TsmImportXYZ.Size = new System.Drawing.Size(176, 26);
            this.TsmImportXYZ.Text = "XYZ";
            this.TsmImportXYZ.Click += new System.EventHandler(this.TsmImportXYZ_Click);
            // 
            // TsmImportInstrument
            // 
            this.TsmImportInstrument.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Instrument;
            this.TsmImportInstrument.Name = "TsmImportInstrument";
            this.TsmImportInstrument.Size = new System.Drawing.Size(176, 26);
            this.TsmImportInstrument.Text = "From Instrument";
            this.TsmImportInstrument.Click += new System.EventHandler(this.TsmImportInstrument_Click);
            // 
            // TsmImportGis
            // 
            this.TsmImportGis.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.ImportGis;
            this.TsmImportGis.Name = "TsmImportGis";
            this.TsmImportGis.Size = new System.Drawing.Size(176, 26);
            this.TsmImportGis.Text = "GIS";
            this.TsmImportGis.Click += new System.EventHandler(this.TsmImportGis_Click);
            // 
            // TsmImportDxf
            // 
            this.TsmImportDxf.Image = ((System.Drawing.Image)(resources.GetObject("TsmImportDxf.Image")));
            this.TsmImportDxf.Name = "TsmImportDxf";
            this.TsmImportDxf.Size = new System.Drawing.Size(176, 26);
            this.TsmImportDxf.Text = "DXF";
            this.TsmImportDxf.Click += new System.EventHandler(this.TsmImportDxf_Click);
            // 
            // TsmImportLandXml
            // 
            this.TsmImportLandXml.Image = ((System.Drawing.Image)(resources.GetObject("TsmImportLandXml.Image")));
            this.TsmImportLandXml.Name = "TsmImportLandXml";
            this.TsmImportLandXml.Size = new System.Drawing.Size(176, 26);
            this.TsmImportLandXml.Text = "LandXML";
            this.TsmImportLandXml.Click += new System.EventHandler(this.TsmImportLandXml_Click);
            // 
            // TsmImportOther
            // 
            this.TsmImportOther.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.ImportOther;
            this.TsmImportOther.Name = "TsmImportOther";
            this.TsmImportOther.Size = new System.Drawing.Size(176, 26);
            this.TsmImportOther.Text = "Other";
            this.TsmImportOther.Visible = false;
            this.TsmImportOther.Click += new System.EventHandler(this.TsmImportOther_Click);
            // 
            // TsmSurvey
            // 
            this.TsmSurvey.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TsmTraverse,
            this.TsmOffsets,
            this.TsmBreakdown,
            this.TsmJoin,
            this.TsmMeasure,
            this.TsmSetOut});
            this.TsmSurvey.Name = "TsmSurvey";
            this.TsmSurvey.Size = new System.Drawing.Size(66, 20);
            this.TsmSurvey.Text = "Survey";
            // 
            // TsmTraverse
            // 
            this.TsmTraverse.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Traverse;
            this.TsmTraverse.ImageTransparentColor = System.Drawing.Color.White;
            this.TsmTraverse.Name = "TsmTraverse";
            this.TsmTraverse.Size = new System.Drawing.Size(172, 26);
            this.TsmTraverse.Text = "Traverse";
            this.TsmTraverse.Visible = false;
            this.TsmTraverse.Click += new System.EventHandler(this.TsmTraverse_Click);
            // 
            // TsmOffsets
            // 
            this.TsmOffsets.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Offsets;
            this.TsmOffsets.Name = "TsmOffsets";
            this.TsmOffsets.Size = new System.Drawing.Size(172, 26);
            this.TsmOffsets.Text = "Offsets";
            this.TsmOffsets.Click += new System.EventHandler(this.TsmOffsets_Click);
            // 
            // TsmBreakdown
            // 
            this.TsmBreakdown.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Breakdown;
            this.TsmBreakdown.Name = "TsmBreakdown";
            this.TsmBreakdown.Size = new System.Drawing.Size(172, 26);
            this.TsmBreakdown.Text = "Breakdown";
            this.TsmBreakdown.Visible = false;
            this.TsmBreakdown.Click += new System.EventHandler(this.TsmBreakdown_Click);
            // 
            // TsmJoin
            // 
            this.TsmJoin.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Join;
            this.TsmJoin.Name = "TsmJoin";
            this.TsmJoin.Size = new System.Drawing.Size(172, 26);
            this.TsmJoin.Text = "Join";
            this.TsmJoin.Click += new System.EventHandler(this.TsmJoin_Click);
            // 
            // TsmMeasure
            // 
            this.TsmMeasure.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Measure;
            this.TsmMeasure.Name = "TsmMeasure";
            this.TsmMeasure.Size = new System.Drawing.Size(172, 26);
            this.TsmMeasure.Text = "Measure";
            this.TsmMeasure.Click += new System.EventHandler(this.TsmMeasure_Click);
            // 
            // TsmSetOut
            // 
            this.TsmSetOut.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.SetOut;
            this.TsmSetOut.Name = "TsmSetOut";
            this.TsmSetOut.Size = new System.Drawing.Size(172, 26);
            this.TsmSetOut.Text = "Set Out";
            this.TsmSetOut.Click += new System.EventHandler(this.TsmSetOut_Click);
            // 
            // TsmSurface
            // 
            this.TsmSurface.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TsmCreateSurface,
            this.TsmContours,
            this.TsmCutAndFill,
            this.TsmCreateSurfaceFromStrings});
            this.TsmSurface.Name = "TsmSurface";
            this.TsmSurface.Size = new System.Drawing.Size(78, 20);
            this.TsmSurface.Text = "Surface";
            // 
            // TsmCreateSurface
            // 
            this.TsmCreateSurface.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.CreateSurface;
            this.TsmCreateSurface.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.TsmCreateSurface.Name = "TsmCreateSurface";
            this.TsmCreateSurface.Size = new System.Drawing.Size(234, 26);
            this.TsmCreateSurface.Text = "Create Surface";
            this.TsmCreateSurface.Click += new System.EventHandler(this.TsmCreateSurface_Click);
            // 
            // TsmContours
            // 
            this.TsmContours.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Contours;
            this.TsmContours.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.TsmContours.Name = "TsmContours";
            this.TsmContours.Size = new System.Drawing.Size(234, 26);
            this.TsmContours.Text = "Contours";
            this.TsmContours.Click += new System.EventHandler(this.TsmContours_Click);
            // 
            // TsmCutAndFill
            // 
            this.TsmCutAndFill.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.CutAndFill;
            this.TsmCutAndFill.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.TsmCutAndFill.Name = "TsmCutAndFill";
            this.TsmCutAndFill.Size = new System.Drawing.Size(234, 26);
            this.TsmCutAndFill.Text = "Cut and Fill";
            this.TsmCutAndFill.Click += new System.EventHandler(this.TsmCutAndFill_Click);
            // 
            // TsmCreateSurfaceFromStrings
            // 
            this.TsmCreateSurfaceFromStrings.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.SurfaceFromStrings;
            this.TsmCreateSurfaceFromStrings.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.TsmCreateSurfaceFromStrings.Name = "TsmCreateSurfaceFromStrings";
            this.TsmCreateSurfaceFromStrings.Size = new System.Drawing.Size(234, 26);
            this.TsmCreateSurfaceFromStrings.Text = "Surface from Strings";
            this.TsmCreateSurfaceFromStrings.Click += new System.EventHandler(this.TsmCreateSurfaceFromStrings_Click);
            // 
            // TsmTransfer
            // 
            this.TsmTransfer.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TsmTransferFile,
            this.TsmTransferInstrument});
            this.TsmTransfer.Name = "TsmTransfer";
            this.TsmTransfer.Size = new System.Drawing.Size(60, 20);
            this.TsmTransfer.Text = "Transfer";
            // 
            // TsmTransferFile
            // 
            this.TsmTransferFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TsmTransferFileImport,
            this.TsmTransferFileExport});
            this.TsmTransferFile.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.TransferFile;
            this.TsmTransferFile.Name = "TsmTransferFile";
            this.TsmTransferFile.Size = new System.Drawing.Size(153, 26);
            this.TsmTransferFile.Text = "File";
            // 
            // TsmTransferFileImport
            // 
            this.TsmTransferFileImport.Name = "TsmTransferFileImport";
            this.TsmTransferFileImport.Size = new System.Drawing.Size(187, 26);
            this.TsmTransferFileImport.Text = "Import";
            this.TsmTransferFileImport.Click += new System.EventHandler(this.TsmTransferFileImport_Click);
            // 
            // TsmTransferFileExport
            // 
            this.TsmTransferFileExport.Name = "TsmTransferFileExport";
            this.TsmTransferFileExport.Size = new System.Drawing.Size(187, 26);
            this.TsmTransferFileExport.Text = "Export";
            this.TsmTransferFileExport.Click += new System.EventHandler(this.TsmTransferFileExport_Click);
            // 
            // TsmTransferInstrument
            // 
            this.TsmTransferInstrument.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TsmTransferInstrumentImport,
            this.TsmTransferInstrumentExport});
            this.TsmTransferInstrument.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Instrument;
            this.TsmTransferInstrument.Name = "TsmTransferInstrument";
            this.TsmTransferInstrument.Size = new System.Drawing.Size(153, 26);
            this.TsmTransferInstrument.Text = "Instrument";
            // 
            // TsmTransferInstrumentImport
            // 
            this.TsmTransferInstrumentImport.Name = "TsmTransferInstrumentImport";
            this.TsmTransferInstrumentImport.Size = new System.Drawing.Size(187, 26);
            this.TsmTransferInstrumentImport.Text = "Import";
            this.TsmTransferInstrumentImport.Click += new System.EventHandler(this.TsmTransferInstrumentImport_Click);
            // 
            // TsmTransferInstrumentExport
            // 
            this.TsmTransferInstrumentExport.Name = "TsmTransferInstrumentExport";
            this.TsmTransferInstrumentExport.Size = new System.Drawing.Size(187, 26);
            this.TsmTransferInstrumentExport.Text = "Export";
            this.TsmTransferInstrumentExport.Click += new System.EventHandler(this.TsmTransferInstrumentExport_Click);
            // 
            // TsmViews
            // 
            this.TsmViews.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TsmPlotGrid});
            this.TsmViews.Name = "TsmViews";
            this.TsmViews.Size = new System.Drawing.Size(49, 20);
            this.TsmViews.Text = "View";
            // 
            // TsmPlotGrid
            // 
            this.TsmPlotGrid.Image = ((System.Drawing.Image)(resources.GetObject("TsmPlotGrid.Image")));
            this.TsmPlotGrid.Name = "TsmPlotGrid";
            this.TsmPlotGrid.Size = new System.Drawing.Size(198, 26);
            this.TsmPlotGrid.Text = "Plot Grid...";
            this.TsmPlotGrid.Click += new System.EventHandler(this.TsmPlotGrid_Click);
            // 
            // TsmTools
            // 
            this.TsmTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TsmOptions});
            this.TsmTools.Name = "TsmTools";
            this.TsmTools.Size = new System.Drawing.Size(58, 20);
            this.TsmTools.Text = "Tools";
            this.TsmTools.Visible = false;
            // 
            // TsmOptions
            // 
            this.TsmOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Tools;
            this.TsmOptions.Name = "TsmOptions";
            this.TsmOptions.Size = new System.Drawing.Size(249, 26);
            this.TsmOptions.Text = "Options";
            this.TsmOptions.Click += new System.EventHandler(this.TsmOptions_Click);
            // 
            // TsmHelp
            // 
            this.TsmHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TsmHelpContents,
            this.toolStripSeparator4,
            this.TsmHelpAbout});
            this.TsmHelp.Name = "TsmHelp";
            this.TsmHelp.Size = new System.Drawing.Size(55, 20);
            this.TsmHelp.Text = "Help";
            // 
            // TsmHelpContents
            // 
            this.TsmHelpContents.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.HelpContents;
            this.TsmHelpContents.Name = "TsmHelpContents";
            this.TsmHelpContents.Size = new System.Drawing.Size(150, 26);
            this.TsmHelpContents.Text = "Contents";
            this.TsmHelpContents.Click += new System.EventHandler(this.TsmHelpContents_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(147, 6);
            // 
            // TsmHelpAbout
            // 
            this.TsmHelpAbout.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.About;
            this.TsmHelpAbout.Name = "TsmHelpAbout";
            this.TsmHelpAbout.Size = new System.Drawing.Size(150, 26);
            this.TsmHelpAbout.Text = "About";
            this.TsmHelpAbout.Click += new System.EventHandler(this.TsmHelpAbout_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.BtnTraverse,
            this.BtnOffsets,
            this.BtnBreakdown,
            this.BtnJoin,
            this.BtnCheck,
            this.BtnMakeLine,
            this.BtnMakePolygon,
            this.BtnMakePillars,
            this.BtnContours,
            this.BtnOfflineMining,
            this.BtnCreateSurface,
            this.BtnCreateSurfaceFromStrings,
            this.BtnCutAndFill,
            this.BtnMeasure,
            this.BtnSetOut,
            this.BtnPrint});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(531, 25);
            this.toolStrip1.TabIndex = 2;
            this.toolStrip1.Visible = false;
            // 
            // BtnTraverse
            // 
            this.BtnTraverse.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BtnTraverse.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Traverse;
            this.BtnTraverse.ImageTransparentColor = System.Drawing.Color.White;
            this.BtnTraverse.Name = "BtnTraverse";
            this.BtnTraverse.Size = new System.Drawing.Size(36, 22);
            this.BtnTraverse.Text = "Traverse";
            this.BtnTraverse.Click += new System.EventHandler(this.BtnTraverse_Click);
            // 
            // BtnOffsets
            // 
            this.BtnOffsets.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BtnOffsets.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Offsets;
            this.BtnOffsets.ImageTransparentColor = System.Drawing.Color.White;
            this.BtnOffsets.Name = "BtnOffsets";
            this.BtnOffsets.Size = new System.Drawing.Size(36, 22);
            this.BtnOffsets.Text = "Tape Offsets";
            this.BtnOffsets.Click += new System.EventHandler(this.BtnOffsets_Click);
            // 
            // BtnBreakdown
            // 
            this.BtnBreakdown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BtnBreakdown.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Breakdown;
            this.BtnBreakdown.ImageTransparentColor = System.Drawing.Color.White;
            this.BtnBreakdown.Name = "BtnBreakdown";
            this.BtnBreakdown.Size = new System.Drawing.Size(36, 22);
            this.BtnBreakdown.Text = "Breakdown";
            this.BtnBreakdown.Visible = false;
            this.BtnBreakdown.Click += new System.EventHandler(this.BtnBreakdown_Click);
            // 
            // BtnJoin
            // 
            this.BtnJoin.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BtnJoin.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Join;
            this.BtnJoin.ImageTransparentColor = System.Drawing.Color.White;
            this.BtnJoin.Name = "BtnJoin";
            this.BtnJoin.Size = new System.Drawing.Size(36, 22);
            this.BtnJoin.Text = "Join";
            this.BtnJoin.Click += new System.EventHandler(this.TsmJoin_Click);
            // 
            // BtnCheck
            // 
            this.BtnCheck.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BtnCheck.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Tools;
            this.BtnCheck.ImageTransparentColor = System.Drawing.Color.White;
            this.BtnCheck.Name = "BtnCheck";
            this.BtnCheck.Size = new System.Drawing.Size(36, 22);
            this.BtnCheck.Text = "Check";
            this.BtnCheck.Visible = false;
            this.BtnCheck.Click += new System.EventHandler(this.BtnCheck_Click);
            // 
            // BtnMakeLine
            // 
            this.BtnMakeLine.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BtnMakeLine.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.MakeLine;
            this.BtnMakeLine.ImageTransparentColor = System.Drawing.Color.White;
            this.BtnMakeLine.Name = "BtnMakeLine";
            this.BtnMakeLine.Size = new System.Drawing.Size(36, 22);
            this.BtnMakeLine.Text = "Make Line";
            this.BtnMakeLine.Click += new System.EventHandler(this.BtnMakeLine_Click);
            // 
            // BtnMakePolygon
            // 
            this.BtnMakePolygon.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BtnMakePolygon.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.MakePolygon;
            this.BtnMakePolygon.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BtnMakePolygon.Name = "BtnMakePolygon";
            this.BtnMakePolygon.Size = new System.Drawing.Size(36, 22);
            this.BtnMakePolygon.Text = "Make Polygon";
            this.BtnMakePolygon.Click += new System.EventHandler(this.BtnMakePolygon_Click);
            // 
            // BtnMakePillars
            // 
            this.BtnMakePillars.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BtnMakePillars.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.MakePillars;
            this.BtnMakePillars.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BtnMakePillars.Name = "BtnMakePillars";
            this.BtnMakePillars.Size = new System.Drawing.Size(36, 22);
            this.BtnMakePillars.Text = "Make Pillars";
            this.BtnMakePillars.Click += new System.EventHandler(this.BtnMakePillars_Click);
            // 
            // BtnContours
            // 
            this.BtnContours.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BtnContours.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Contours;
            this.BtnContours.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BtnContours.Name = "BtnContours";
            this.BtnContours.Size = new System.Drawing.Size(36, 22);
            this.BtnContours.Text = "Plot Contours";
            this.BtnContours.Click += new System.EventHandler(this.TsmContours_Click);
            // 
            // BtnOfflineMining
            // 
            this.BtnOfflineMining.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BtnOfflineMining.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.OfflineMining;
            this.BtnOfflineMining.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BtnOfflineMining.Name = "BtnOfflineMining";
            this.BtnOfflineMining.Size = new System.Drawing.Size(36, 22);
            this.BtnOfflineMining.Text = "Offline Mining";
            this.BtnOfflineMining.Click += new System.EventHandler(this.BtnOfflineMining_Click);
            // 
            // BtnCreateSurface
            // 
            this.BtnCreateSurface.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BtnCreateSurface.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.CreateSurface;
            this.BtnCreateSurface.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BtnCreateSurface.Name = "BtnCreateSurface";
            this.BtnCreateSurface.Size = new System.Drawing.Size(36, 22);
            this.BtnCreateSurface.Text = "New Surface";
            this.BtnCreateSurface.Click += new System.EventHandler(this.TsmCreateSurface_Click);
            // 
            // BtnCreateSurfaceFromStrings
            // 
            this.BtnCreateSurfaceFromStrings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BtnCreateSurfaceFromStrings.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.SurfaceFromStrings;
            this.BtnCreateSurfaceFromStrings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BtnCreateSurfaceFromStrings.Name = "BtnCreateSurfaceFromStrings";
            this.BtnCreateSurfaceFromStrings.Size = new System.Drawing.Size(36, 22);
            this.BtnCreateSurfaceFromStrings.Text = "Strings to Surface";
            this.BtnCreateSurfaceFromStrings.Click += new System.EventHandler(this.TsmCreateSurfaceFromStrings_Click);
            // 
            // BtnCutAndFill
            // 
            this.BtnCutAndFill.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BtnCutAndFill.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.CutAndFill;
            this.BtnCutAndFill.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BtnCutAndFill.Name = "BtnCutAndFill";
            this.BtnCutAndFill.Size = new System.Drawing.Size(36, 22);
            this.BtnCutAndFill.Text = "Cut and Fill";
            this.BtnCutAndFill.Click += new System.EventHandler(this.TsmCutAndFill_Click);
            // 
            // BtnMeasure
            // 
            this.BtnMeasure.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BtnMeasure.Image = ((System.Drawing.Image)(resources.GetObject("BtnMeasure.Image")));
            this.BtnMeasure.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BtnMeasure.Name = "BtnMeasure";
            this.BtnMeasure.Size = new System.Drawing.Size(36, 36);
            this.BtnMeasure.Text = "Measure Line";
            this.BtnMeasure.Click += new System.EventHandler(this.BtnMeasure_Click);
            // 
            // BtnSetOut
            // 
            this.BtnSetOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BtnSetOut.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.SetOut;
            this.BtnSetOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BtnSetOut.Name = "BtnSetOut";
            this.BtnSetOut.Size = new System.Drawing.Size(36, 36);
            this.BtnSetOut.Text = "Set Out";
            this.BtnSetOut.Click += new System.EventHandler(this.TsmSetOut_Click);
            // 
            // BtnPrint
            // 
            this.BtnPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BtnPrint.Image = ((System.Drawing.Image)(resources.GetObject("BtnPrint.Image")));
            this.BtnPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BtnPrint.Name = "BtnPrint";
            this.BtnPrint.Size = new System.Drawing.Size(36, 36);
            this.BtnPrint.Text = "Print";
            this.BtnPrint.Click += new System.EventHandler(this.BtnPrint_Click);
            // 
            // cMainControl
            // 
            this.cMainControl.AppName = null;
            this.cMainControl.CurrentGroup = "";
            this.cMainControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cMainControl.Graphics = null;
            this.cMainControl.Location = new System.Drawing.Point(0, 0);
            this.cMainControl.Margin = new System.Windows.Forms.Padding(6);
            this.cMainControl.Name = "cMainControl";
            this.cMainControl.Size = new System.Drawing.Size(719, 320);
            this.cMainControl.TabIndex = 3;
            // 
            // ucRibbonControl
            // 
            this.ucRibbonControl.ApplicationButtonDropDownControl = this.UcApplicationMenu;
            this.ucRibbonControl.ApplicationButtonText = "File";
            this.ucRibbonControl.ApplicationCaption = "Mine Modeller";
            // 
            // 
            // 
            this.ucRibbonControl.ExpandCollapseItem.Id = 0;
            this.ucRibbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ucRibbonControl.ExpandCollapseItem,
            this.BtnEditPegs,
            this.BtnDoubleSetup,
            this.BtnDoubleButton,
            this.BtnHistory,
            this.BtnSingleButton,
            this.BtnPolar,
            this.BtnSettings,
            this.BtnImportCSV,
            this.BtnImportXYZ,
            this.BtnImportInstrument,
            this.BtnImportGis,
            this.BtnImportDxf,
            this.BtnImportLandXml,
            this.BtnImportGps,
            this.BtnPrintItem,
            this.BtnTraverseItem,
            this.BtnOffsetsItem,
            this.BtnBreakdownItem,
            this.BtnJoinItem,
            this.BtnMeasureItem,
            this.BtnSetOutItem,
            this.BtnExit,
            this.BtnCreateSurfaceItem,
            this.BtnCreateSurfaceFromStringsItem,
            this.BtnContoursItem,
            this.BtnCutAndFillItem,
            this.BtnTransferFileImport,
            this.BtnTransferFileExport,
            this.BtnTransferInstrumentImport,
            this.BtnTransferInstrumentExport,
            this.BtnHelpContents,
            this.BtnHelpAbout,
            this.BtnPlotGrid,
            this.BtnOfflineMiningItem,
            this.BtnCheckItem,
            this.BtnMakePolygonItem,
            this.BtnMakeLineItem,
            this.BtnMakePillarsItem,
            this.BtnLineSetup,
            this.BtnTapeOffsetting,
            this.BtnProfiles,
            this.BtnFreeStation,
            this.ChkClosed,
            this.ChkMeshBoolean});
            this.ucRibbonControl.Location = new System.Drawing.Point(0, 0);
            this.ucRibbonControl.MaxItemId = 49;
            this.ucRibbonControl.Name = "ucRibbonControl";
            this.ucRibbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.EditRibbonPage,
            this.ImportRibbonPage,
            this.SurveyRibbonPage,
            this.SurfaceRibbonPage,
            this.ToolsRibbonPage,
            this.HelpRibbonPage});
            this.ucRibbonControl.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonControlStyle.MacOffice;
            this.ucRibbonControl.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.True;
            this.ucRibbonControl.ShowPageHeadersMode = DevExpress.XtraBars.Ribbon.ShowPageHeadersMode.ShowOnMultiplePages;
            this.ucRibbonControl.ShowToolbarCustomizeItem = false;
            this.ucRibbonControl.Size = new System.Drawing.Size(719, 153);
            this.ucRibbonControl.Toolbar.ShowCustomizeItem = false;
            this.ucRibbonControl.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Hidden;
            // 
            // UcApplicationMenu
            // 
            this.UcApplicationMenu.ItemLinks.Add(this.BtnSettings);
            this.UcApplicationMenu.ItemLinks.Add(this.BtnPrintItem);
            this.UcApplicationMenu.ItemLinks.Add(this.BtnExit);
            this.UcApplicationMenu.MenuDrawMode = DevExpress.XtraBars.MenuDrawMode.LargeImagesText;
            this.UcApplicationMenu.Name = "UcApplicationMenu";
            this.UcApplicationMenu.Ribbon = this.ucRibbonControl;
            // 
            // BtnSettings
            // 
            this.BtnSettings.Caption = "Settings";
            this.BtnSettings.Id = 10;
            this.BtnSettings.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.SettingsLarge;
            this.BtnSettings.Name = "BtnSettings";
            this.BtnSettings.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.BtnSettings.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnSettings_ItemClick);
            // 
            // BtnPrintItem
            // 
            this.BtnPrintItem.Caption = "Print";
            this.BtnPrintItem.Id = 18;
            this.BtnPrintItem.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Print;
            this.BtnPrintItem.Name = "BtnPrintItem";
            this.BtnPrintItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.BtnPrintItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnPrintItem_ItemClick);
            // 
            // BtnExit
            // 
            this.BtnExit.Caption = "Exit";
            this.BtnExit.Id = 25;
            this.BtnExit.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Exit;
            this.BtnExit.Name = "BtnExit";
            this.BtnExit.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.BtnExit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnExit_ItemClick);
            // 
            // BtnEditPegs
            // 
            this.BtnEditPegs.Caption = "Edit Pegs";
            this.BtnEditPegs.Id = 4;
            this.BtnEditPegs.ImageOptions.SvgImage = global::BrireLix.Survey.MineModeller.Properties.Resources.EditPegsSvg;
            this.BtnEditPegs.Name = "BtnEditPegs";
            this.BtnEditPegs.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.BtnEditPegs.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnEditPegs_ItemClick);
            // 
            // BtnDoubleSetup
            // 
            this.BtnDoubleSetup.Caption = "Double Setup";
            this.BtnDoubleSetup.Id = 5;
            this.BtnDoubleSetup.ImageOptions.SvgImage = global::BrireLix.Survey.MineModeller.Properties.Resources.DoubleSetupSvg;
            this.BtnDoubleSetup.Name = "BtnDoubleSetup";
            this.BtnDoubleSetup.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.BtnDoubleSetup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnDoubleSetup_ItemClick);
            // 
            // BtnDoubleButton
            // 
            this.BtnDoubleButton.Caption = "Double Button";
            this.BtnDoubleButton.Id = 6;
            this.BtnDoubleButton.ImageOptions.SvgImage = global::BrireLix.Survey.MineModeller.Properties.Resources.DoubleButtonSvg;
            this.BtnDoubleButton.Name = "BtnDoubleButton";
            this.BtnDoubleButton.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.BtnDoubleButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnDoubleButton_ItemClick);
            // 
            // BtnHistory
            // 
            this.BtnHistory.Caption = "History";
            this.BtnHistory.Id = 7;
            this.BtnHistory.Name = "BtnHistory";
            this.BtnHistory.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.BtnHistory.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnHistory_ItemClick);
            // 
            // BtnSingleButton
            // 
            this.BtnSingleButton.Caption = "Single Button";
            this.BtnSingleButton.Id = 8;
            this.BtnSingleButton.ImageOptions.SvgImage = global::BrireLix.Survey.MineModeller.Properties.Resources.SingleButtonSvg;
            this.BtnSingleButton.Name = "BtnSingleButton";
            this.BtnSingleButton.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.BtnSingleButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnSingleButton_ItemClick);
            // 
            // BtnPolar
            // 
            this.BtnPolar.Caption = "Polar";
            this.BtnPolar.Id = 9;
            this.BtnPolar.ImageOptions.SvgImage = global::BrireLix.Survey.MineModeller.Properties.Resources.PolarSvg;
            this.BtnPolar.Name = "BtnPolar";
            this.BtnPolar.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.BtnPolar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnPolar_ItemClick);
            // 
            // BtnImportCSV
            // 
            this.BtnImportCSV.Caption = "CSV";
            this.BtnImportCSV.Id = 11;
            this.BtnImportCSV.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.ImportCsv;
            this.BtnImportCSV.Name = "BtnImportCSV";
            this.BtnImportCSV.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnImportCSV_ItemClick);
            // 
            // BtnImportXYZ
            // 
            this.BtnImportXYZ.Caption = "XYZ";
            this.BtnImportXYZ.Id = 12;
            this.BtnImportXYZ.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.ImportXyz;
            this.BtnImportXYZ.Name = "BtnImportXYZ";
            this.BtnImportXYZ.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnImportXYZ_ItemClick);
            // 
            // BtnImportInstrument
            // 
            this.BtnImportInstrument.Caption = "From Instrument";
            this.BtnImportInstrument.Id = 13;
            this.BtnImportInstrument.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Instrument;
            this.BtnImportInstrument.Name = "BtnImportInstrument";
            this.BtnImportInstrument.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnImportInstrument_ItemClick);
            // 
            // BtnImportGis
            // 
            this.BtnImportGis.Caption = "GIS File";
            this.BtnImportGis.Id = 14;
            this.BtnImportGis.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.ImportGis;
            this.BtnImportGis.Name = "BtnImportGis";
            this.BtnImportGis.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnImportGis_ItemClick);
            // 
            // BtnImportDxf
            // 
            this.BtnImportDxf.Caption = "DXF";
            this.BtnImportDxf.Id = 15;
            this.BtnImportDxf.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.ImportDxf;
            this.BtnImportDxf.Name = "BtnImportDxf";
            this.BtnImportDxf.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnImportDxf_ItemClick);
            // 
            // BtnImportLandXml
            // 
            this.BtnImportLandXml.Caption = "LandXML";
            this.BtnImportLandXml.Id = 16;
            this.BtnImportLandXml.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.ImportLandXml;
            this.BtnImportLandXml.Name = "BtnImportLandXml";
            this.BtnImportLandXml.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnImportLandXml_ItemClick);
            // 
            // BtnImportGps
            // 
            this.BtnImportGps.Caption = "GPS";
            this.BtnImportGps.Id = 17;
            this.BtnImportGps.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.ImportGps;
            this.BtnImportGps.Name = "BtnImportGps";
            this.BtnImportGps.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnImportGps_ItemClick);
            // 
            // BtnTraverseItem
            // 
            this.BtnTraverseItem.Caption = "Traverse";
            this.BtnTraverseItem.Id = 19;
            this.BtnTraverseItem.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Traverse;
            this.BtnTraverseItem.Name = "BtnTraverseItem";
            this.BtnTraverseItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnTraverseItem_ItemClick);
            // 
            // BtnOffsetsItem
            // 
            this.BtnOffsetsItem.Caption = "Offsets";
            this.BtnOffsetsItem.Id = 20;
            this.BtnOffsetsItem.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Offsets;
            this.BtnOffsetsItem.Name = "BtnOffsetsItem";
            this.BtnOffsetsItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnOffsetsItem_ItemClick);
            // 
            // BtnBreakdownItem
            // 
            this.BtnBreakdownItem.Caption = "Breakdown";
            this.BtnBreakdownItem.Id = 21;
            this.BtnBreakdownItem.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Breakdown;
            this.BtnBreakdownItem.Name = "BtnBreakdownItem";
            this.BtnBreakdownItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.BtnBreakdownItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnBreakdownItem_ItemClick);
            // 
            // BtnJoinItem
            // 
            this.BtnJoinItem.Caption = "Join";
            this.BtnJoinItem.Id = 22;
            this.BtnJoinItem.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Join;
            this.BtnJoinItem.Name = "BtnJoinItem";
            this.BtnJoinItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnJoinItem_ItemClick);
            // 
            // BtnMeasureItem
            // 
            this.BtnMeasureItem.Caption = "Measure";
            this.BtnMeasureItem.Id = 23;
            this.BtnMeasureItem.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Measure;
            this.BtnMeasureItem.Name = "BtnMeasureItem";
            this.BtnMeasureItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnMeasureItem_ItemClick);
            // 
            // BtnSetOutItem
            // 
            this.BtnSetOutItem.Caption = "Set Out";
            this.BtnSetOutItem.Id = 24;
            this.BtnSetOutItem.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.SetOut;
            this.BtnSetOutItem.Name = "BtnSetOutItem";
            this.BtnSetOutItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnSetOutItem_ItemClick);
            // 
            // BtnCreateSurfaceItem
            // 
            this.BtnCreateSurfaceItem.Caption = "Create Surface";
            this.BtnCreateSurfaceItem.Id = 26;
            this.BtnCreateSurfaceItem.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.CreateSurfaceLarge;
            this.BtnCreateSurfaceItem.Name = "BtnCreateSurfaceItem";
            this.BtnCreateSurfaceItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnCreateSurfaceItem_ItemClick);
            // 
            // BtnCreateSurfaceFromStringsItem
            // 
            this.BtnCreateSurfaceFromStringsItem.Caption = "Surface from Strings";
            this.BtnCreateSurfaceFromStringsItem.Id = 27;
            this.BtnCreateSurfaceFromStringsItem.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.SurfaceFromStringsLarge;
            this.BtnCreateSurfaceFromStringsItem.Name = "BtnCreateSurfaceFromStringsItem";
            this.BtnCreateSurfaceFromStringsItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnCreateSurfaceFromStringsItem_ItemClick);
            // 
            // BtnContoursItem
            // 
            this.BtnContoursItem.Caption = "Contours";
            this.BtnContoursItem.Id = 28;
            this.BtnContoursItem.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.ContoursLarge;
            this.BtnContoursItem.Name = "BtnContoursItem";
            this.BtnContoursItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnContoursItem_ItemClick);
            // 
            // BtnCutAndFillItem
            // 
            this.BtnCutAndFillItem.Caption = "Cut and Fill";
            this.BtnCutAndFillItem.Id = 29;
            this.BtnCutAndFillItem.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.CutAndFillLarge;
            this.BtnCutAndFillItem.Name = "BtnCutAndFillItem";
            this.BtnCutAndFillItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnCutAndFillItem_ItemClick);
            // 
            // BtnTransferFileImport
            // 
            this.BtnTransferFileImport.Caption = "Import File";
            this.BtnTransferFileImport.Id = 30;
            this.BtnTransferFileImport.ImageOptions.SvgImage = global::BrireLix.Survey.MineModeller.Properties.Resources.FileImportSvg;
            this.BtnTransferFileImport.Name = "BtnTransferFileImport";
            this.BtnTransferFileImport.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.BtnTransferFileImport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnTransferFileImport_ItemClick);
            // 
            // BtnTransferFileExport
            // 
            this.BtnTransferFileExport.Caption = "Export File";
            this.BtnTransferFileExport.Id = 31;
            this.BtnTransferFileExport.ImageOptions.SvgImage = global::BrireLix.Survey.MineModeller.Properties.Resources.FileExportSvg;
            this.BtnTransferFileExport.Name = "BtnTransferFileExport";
            this.BtnTransferFileExport.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.BtnTransferFileExport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnTransferFileExport_ItemClick);
            // 
            // BtnTransferInstrumentImport
            // 
            this.BtnTransferInstrumentImport.Caption = "Receive";
            this.BtnTransferInstrumentImport.Id = 32;
            this.BtnTransferInstrumentImport.ImageOptions.SvgImage = global::BrireLix.Survey.MineModeller.Properties.Resources.InstrumentImportSvg;
            this.BtnTransferInstrumentImport.Name = "BtnTransferInstrumentImport";
            this.BtnTransferInstrumentImport.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.BtnTransferInstrumentImport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnTransferInstrumentImport_ItemClick);
            // 
            // BtnTransferInstrumentExport
            // 
            this.BtnTransferInstrumentExport.Caption = "Send";
            this.BtnTransferInstrumentExport.Id = 33;
            this.BtnTransferInstrumentExport.ImageOptions.SvgImage = global::BrireLix.Survey.MineModeller.Properties.Resources.InstrumentExportSvg;
            this.BtnTransferInstrumentExport.Name = "BtnTransferInstrumentExport";
            this.BtnTransferInstrumentExport.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.BtnTransferInstrumentExport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnTransferInstrumentExport_ItemClick);
            // 
            // BtnHelpContents
            // 
            this.BtnHelpContents.Caption = "Contents";
            this.BtnHelpContents.Id = 34;
            this.BtnHelpContents.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.HelpContents;
            this.BtnHelpContents.Name = "BtnHelpContents";
            this.BtnHelpContents.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnHelpContents_ItemClick);
            // 
            // BtnHelpAbout
            // 
            this.BtnHelpAbout.Caption = "About";
            this.BtnHelpAbout.Id = 35;
            this.BtnHelpAbout.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.About;
            this.BtnHelpAbout.Name = "BtnHelpAbout";
            this.BtnHelpAbout.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnHelpAbout_ItemClick);
            // 
            // BtnPlotGrid
            // 
            this.BtnPlotGrid.Caption = "Plot Grid";
            this.BtnPlotGrid.Id = 36;
            this.BtnPlotGrid.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.PlotGrid;
            this.BtnPlotGrid.Name = "BtnPlotGrid";
            this.BtnPlotGrid.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnPlotGrid_ItemClick);
            // 
            // BtnOfflineMiningItem
            // 
            this.BtnOfflineMiningItem.Caption = "Offline Mining";
            this.BtnOfflineMiningItem.Id = 37;
            this.BtnOfflineMiningItem.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.OfflineMiningLarge;
            this.BtnOfflineMiningItem.Name = "BtnOfflineMiningItem";
            this.BtnOfflineMiningItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnOfflineMiningItem_ItemClick);
            // 
            // BtnCheckItem
            // 
            this.BtnCheckItem.Caption = "Check";
            this.BtnCheckItem.Id = 38;
            this.BtnCheckItem.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Tools;
            this.BtnCheckItem.Name = "BtnCheckItem";
            this.BtnCheckItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.BtnCheckItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnCheckItem_ItemClick);
            // 
            // BtnMakePolygonItem
            // 
            this.BtnMakePolygonItem.Caption = "Polygon";
            this.BtnMakePolygonItem.Id = 39;
            this.BtnMakePolygonItem.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.MakePolygon;
            this.BtnMakePolygonItem.Name = "BtnMakePolygonItem";
            this.BtnMakePolygonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnMakePolygonItem_ItemClick);
            // 
            // BtnMakeLineItem
            // 
            this.BtnMakeLineItem.Caption = "Make Line";
            this.BtnMakeLineItem.Id = 40;
            this.BtnMakeLineItem.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.MakeLine;
            this.BtnMakeLineItem.Name = "BtnMakeLineItem";
            this.BtnMakeLineItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnMakeLineItem_ItemClick);
            // 
            // BtnMakePillarsItem
            // 
            this.BtnMakePillarsItem.Caption = "Pillars from Grid";
            this.BtnMakePillarsItem.Id = 41;
            this.BtnMakePillarsItem.ImageOptions.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.MakePillars;
            this.BtnMakePillarsItem.Name = "BtnMakePillarsItem";
            this.BtnMakePillarsItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnMakePillarsItem_ItemClick);
            // 
            // BtnLineSetup
            // 
            this.BtnLineSetup.Caption = "Line Setup";
            this.BtnLineSetup.Id = 42;
            this.BtnLineSetup.ImageOptions.SvgImage = global::BrireLix.Survey.MineModeller.Properties.Resources.LineSetupSvg;
            this.BtnLineSetup.Name = "BtnLineSetup";
            this.BtnLineSetup.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.BtnLineSetup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnLineSetup_ItemClick);
            // 
            // BtnTapeOffsetting
            // 
            this.BtnTapeOffsetting.Caption = "Tape Offsets";
            this.BtnTapeOffsetting.Id = 43;
            this.BtnTapeOffsetting.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("BtnTapeOffsetting.ImageOptions.Image")));
            this.BtnTapeOffsetting.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("BtnTapeOffsetting.ImageOptions.LargeImage")));
            this.BtnTapeOffsetting.Name = "BtnTapeOffsetting";
            this.BtnTapeOffsetting.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.BtnTapeOffsetting.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnTapeOffsetting_ItemClick);
            // 
            // BtnProfiles
            // 
            this.BtnProfiles.Caption = "Profiles";
            this.BtnProfiles.Id = 44;
            this.BtnProfiles.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("BtnProfiles.ImageOptions.SvgImage")));
            this.BtnProfiles.Name = "BtnProfiles";
            this.BtnProfiles.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.BtnProfiles.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ShowProfiles_ItemClick);
            // 
            // BtnFreeStation
            // 
            this.BtnFreeStation.Caption = "Free Station";
            this.BtnFreeStation.Id = 45;
            this.BtnFreeStation.ImageOptions.SvgImage = global::BrireLix.Survey.MineModeller.Properties.Resources.FreeStationSvg;
            this.BtnFreeStation.Name = "BtnFreeStation";
            this.BtnFreeStation.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.BtnFreeStation.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnFreeStation_ItemClick);
            // 
            // ChkClosed
            // 
            this.ChkClosed.Caption = "Closed";
            this.ChkClosed.Id = 47;
            this.ChkClosed.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("ChkClosed.ImageOptions.SvgImage")));
            this.ChkClosed.Name = "ChkClosed";
            this.ChkClosed.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem1.Text = "Closed";
            toolTipItem1.Text = "Close the line back to its first point.";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.ChkClosed.SuperTip = superToolTip1;
            // 
            // EditRibbonPage
            // 
            this.EditRibbonPage.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ucRibbonGroupSetup});
            this.EditRibbonPage.Name = "EditRibbonPage";
            this.EditRibbonPage.Text = "Edit";
            // 
            // ucRibbonGroupSetup
            // 
            this.ucRibbonGroupSetup.ItemLinks.Add(this.BtnEditPegs);
            this.ucRibbonGroupSetup.ItemLinks.Add(this.BtnDoubleSetup);
            this.ucRibbonGroupSetup.ItemLinks.Add(this.BtnDoubleButton);
            this.ucRibbonGroupSetup.ItemLinks.Add(this.BtnHistory);
            this.ucRibbonGroupSetup.ItemLinks.Add(this.BtnSingleButton);
            this.ucRibbonGroupSetup.ItemLinks.Add(this.BtnPolar);
            this.ucRibbonGroupSetup.ItemLinks.Add(this.BtnLineSetup);
            this.ucRibbonGroupSetup.ItemLinks.Add(this.BtnFreeStation);
            this.ucRibbonGroupSetup.Name = "ucRibbonGroupSetup";
            this.ucRibbonGroupSetup.Text = "Station Setup";
            // 
            // ImportRibbonPage
            // 
            this.ImportRibbonPage.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ucRibbonGroupImport});
            this.ImportRibbonPage.Name = "ImportRibbonPage";
            this.ImportRibbonPage.Text = "Import Data";
            // 
            // ucRibbonGroupImport
            // 
            this.ucRibbonGroupImport.ItemLinks.Add(this.BtnImportCSV);
            this.ucRibbonGroupImport.ItemLinks.Add(this.BtnImportXYZ);
            this.ucRibbonGroupImport.ItemLinks.Add(this.BtnImportInstrument);
            this.ucRibbonGroupImport.ItemLinks.Add(this.BtnImportGis);
            this.ucRibbonGroupImport.ItemLinks.Add(this.BtnImportDxf);
            this.ucRibbonGroupImport.ItemLinks.Add(this.BtnImportLandXml);
            this.ucRibbonGroupImport.ItemLinks.Add(this.BtnImportGps);
            this.ucRibbonGroupImport.Name = "ucRibbonGroupImport";
            this.ucRibbonGroupImport.Text = "Import Data";
            // 
            // SurveyRibbonPage
            // 
            this.SurveyRibbonPage.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ucRibbonGroupSurvey,
            this.ucRibbonGroupTransferFile,
            this.ucRibbonGroupTransferInstrument});
            this.SurveyRibbonPage.Name = "SurveyRibbonPage";
            this.SurveyRibbonPage.Text = "Survey";
            // 
            // ucRibbonGroupSurvey
            // 
            this.ucRibbonGroupSurvey.ItemLinks.Add(this.BtnTraverseItem);
            this.ucRibbonGroupSurvey.ItemLinks.Add(this.BtnOffsetsItem);
            this.ucRibbonGroupSurvey.ItemLinks.Add(this.BtnBreakdownItem);
            this.ucRibbonGroupSurvey.ItemLinks.Add(this.BtnJoinItem);
            this.ucRibbonGroupSurvey.ItemLinks.Add(this.BtnMeasureItem);
            this.ucRibbonGroupSurvey.ItemLinks.Add(this.BtnSetOutItem);
            this.ucRibbonGroupSurvey.ItemLinks.Add(this.BtnTapeOffsetting);
            this.ucRibbonGroupSurvey.Name = "ucRibbonGroupSurvey";
            this.ucRibbonGroupSurvey.Text = "Survey";
            // 
            // ucRibbonGroupTransferFile
            // 
            this.ucRibbonGroupTransferFile.ItemLinks.Add(this.BtnTransferFileImport);
            this.ucRibbonGroupTransferFile.ItemLinks.Add(this.BtnTransferFileExport);
            this.ucRibbonGroupTransferFile.Name = "ucRibbonGroupTransferFile";
            this.ucRibbonGroupTransferFile.Text = "File Transfer";
            // 
            // ucRibbonGroupTransferInstrument
            // 
            this.ucRibbonGroupTransferInstrument.ItemLinks.Add(this.BtnTransferInstrumentImport);
            this.ucRibbonGroupTransferInstrument.ItemLinks.Add(this.BtnTransferInstrumentExport);
            this.ucRibbonGroupTransferInstrument.Name = "ucRibbonGroupTransferInstrument";
            this.ucRibbonGroupTransferInstrument.Text = "Instrument Transfer";
            // 
            // SurfaceRibbonPage
            // 
            this.SurfaceRibbonPage.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ucRibbonGroupSurface});
            this.SurfaceRibbonPage.Name = "SurfaceRibbonPage";
            this.SurfaceRibbonPage.Text = "Surface";
            // 
            // ucRibbonGroupSurface
            // 
            this.ucRibbonGroupSurface.ItemLinks.Add(this.BtnCreateSurfaceItem);
            this.ucRibbonGroupSurface.ItemLinks.Add(this.BtnCreateSurfaceFromStringsItem);
            this.ucRibbonGroupSurface.ItemLinks.Add(this.BtnContoursItem);
            this.ucRibbonGroupSurface.ItemLinks.Add(this.BtnProfiles);
            this.ucRibbonGroupSurface.ItemLinks.Add(this.BtnCutAndFillItem);
            this.ucRibbonGroupSurface.ItemLinks.Add(this.ChkMeshBoolean);
            this.ucRibbonGroupSurface.Name = "ucRibbonGroupSurface";
            this.ucRibbonGroupSurface.Text = "Surface";
            // 
            // ToolsRibbonPage
            // 
            this.ToolsRibbonPage.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ucRibbonGroupView,
            this.ucRibbonGroupTools});
            this.ToolsRibbonPage.Name = "ToolsRibbonPage";
            this.ToolsRibbonPage.Text = "Utilities";
            // 
            // ucRibbonGroupView
            // 
            this.ucRibbonGroupView.ItemLinks.Add(this.BtnPlotGrid);
            this.ucRibbonGroupView.ItemLinks.Add(this.BtnOfflineMiningItem);
            this.ucRibbonGroupView.Name = "ucRibbonGroupView";
            this.ucRibbonGroupView.Text = "View";
            // 
            // ucRibbonGroupTools
            // 
            this.ucRibbonGroupTools.ItemLinks.Add(this.BtnMakeLineItem);
            this.ucRibbonGroupTools.ItemLinks.Add(this.BtnMakePillarsItem);
            this.ucRibbonGroupTools.ItemLinks.Add(this.ChkClosed);
            this.ucRibbonGroupTools.ItemLinks.Add(this.BtnMakePolygonItem);
            this.ucRibbonGroupTools.ItemLinks.Add(this.BtnCheckItem);
            this.ucRibbonGroupTools.ItemLinks.Add(this.BtnAnnotate);
            this.ucRibbonGroupTools.Name = "ucRibbonGroupTools";
            this.ucRibbonGroupTools.Text = "Tools";
            // 
            // BtnAnnotate
            // 
            this.BtnAnnotate.Caption = "Annotate";
            this.BtnAnnotate.Id = 46;
            this.BtnAnnotate.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("BtnAnnotate.ImageOptions.SvgImage")));
            this.BtnAnnotate.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.BtnAnnotate.Name = "BtnAnnotate";
            this.BtnAnnotate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnAnnotate_ItemClick);
            // 
            // HelpRibbonPage
            // 
            this.HelpRibbonPage.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ucRibbonGroupHelp});
            this.HelpRibbonPage.Name = "HelpRibbonPage";
            this.HelpRibbonPage.Text = "Help";
            // 
            // ucRibbonGroupHelp
            // 
            this.ucRibbonGroupHelp.ItemLinks.Add(this.BtnHelpContents);
            this.ucRibbonGroupHelp.ItemLinks.Add(this.BtnHelpAbout);
            this.ucRibbonGroupHelp.Name = "ucRibbonGroupHelp";
            this.ucRibbonGroupHelp.Text = "Help";
            // 
            // ucControlHolder
            // 
            this.ucControlHolder.Controls.Add(this.cMainControl);
            this.ucControlHolder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucControlHolder.Location = new System.Drawing.Point(0, 153);
            this.ucControlHolder.Name = "ucControlHolder";
            this.ucControlHolder.Size = new System.Drawing.Size(719, 320);
            this.ucControlHolder.TabIndex = 5;
            // 
            // BtnFreeStationSpare
            // 
            this.BtnFreeStationSpare.Caption = "Free Station";
            this.BtnFreeStationSpare.Id = 45;
            this.BtnFreeStationSpare.ImageOptions.SvgImage = global::BrireLix.Survey.MineModeller.Properties.Resources.FreeStationSvg;
            this.BtnFreeStationSpare.Name = "BtnFreeStationSpare";
            this.BtnFreeStationSpare.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            // 
            // ChkMeshBoolean
            // 
            this.ChkMeshBoolean.Caption = "Mesh Boolean";
            this.ChkMeshBoolean.Id = 48;
            this.ChkMeshBoolean.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("ChkMeshBoolean.ImageOptions.SvgImage")));
            this.ChkMeshBoolean.Name = "ChkMeshBoolean";
            this.ChkMeshBoolean.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem2.Text = "Mesh Boolean";
            toolTipItem2.Text = "Combine meshes using boolean operations.";
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem2);
            this.ChkMeshBoolean.SuperTip = superToolTip2;
            this.ChkMeshBoolean.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.ChkMeshBoolean_CheckedChanged);
            // 
            // ucMainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.ucControlHolder);
            this.Controls.Add(this.ucRibbonControl);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.UcMainFormMenu);
            this.Name = "ucMainForm";
            this.Size = new System.Drawing.Size(719, 473);
            this.Load += new System.EventHandler(this.ucMainForm_Load);
            this.UcMainFormMenu.ResumeLayout(false);
            this.UcMainFormMenu.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ucRibbonControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UcApplicationMenu)).EndInit();
            this.ucControlHolder.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
