using System;
using System.Drawing;
using System.Collections.Generic;
using System.IO.Compression;
using System.Windows.Forms;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraBars;

using BrireLix.Spatial.VU;
using BrireLix.Spatial;
using BrireLix.Spatial.ColourArrays;
using BrireLix.Spatial.Tabular;

using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.Controls.Tools;
using BrireLix.Spatial.Controls.UserControls;
using BrireLix.Spatial.Controls.Helpers;

using ColorMine.ColorSpaces;
using BrireLix.Spatial.Controls.DataSourceDialogs;

using System.Linq;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Printing;
using DevExpress.XtraPrinting;
using System.ComponentModel;

namespace BrireLix.Spatial.Controls
{
    public partial class ucLayerProperties : System.Windows.Forms.UserControl
    {
		#region Component Designer generated code
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            this.tabMain = new DevExpress.XtraTab.XtraTabControl();
            this.tpGeneral = new DevExpress.XtraTab.XtraTabPage();
            this.chkPublish = new System.Windows.Forms.CheckBox();
            this.chkPublishDataReadOnly = new System.Windows.Forms.CheckBox();
            this.chkDataReadOnly = new System.Windows.Forms.CheckBox();
            this.chkPublishSettingsReadonly = new System.Windows.Forms.CheckBox();
            this.chkSettingsReadOnly = new System.Windows.Forms.CheckBox();
            this.chkIsBackground = new System.Windows.Forms.CheckBox();
            this.chkDisplay = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cmdLayerImageClear = new DevExpress.XtraEditors.SimpleButton();
            this.cmdChangeLayerImage = new DevExpress.XtraEditors.SimpleButton();
            this.picLayerImage = new System.Windows.Forms.PictureBox();
            this.label64 = new System.Windows.Forms.Label();
            this.lblDimension = new System.Windows.Forms.Label();
            this.numDimension = new System.Windows.Forms.NumericUpDown();
            this.chkIncludeInLegend = new System.Windows.Forms.CheckBox();
            this.zcTransparency = new DevExpress.XtraEditors.ZoomTrackBarControl();
            this.lblTransparency = new System.Windows.Forms.Label();
            this.chkEditable = new System.Windows.Forms.CheckBox();
            this.cmdReload = new DevExpress.XtraEditors.SimpleButton();
            this.txtErrorText = new System.Windows.Forms.TextBox();
            this.lblLastError = new System.Windows.Forms.Label();
            this.chkSnapable = new System.Windows.Forms.CheckBox();
            this.cbSelectable = new System.Windows.Forms.CheckBox();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.label28 = new System.Windows.Forms.Label();
            this.numScaleTo = new System.Windows.Forms.NumericUpDown();
            this.lblDisplayTo = new System.Windows.Forms.Label();
            this.numScaleFrom = new System.Windows.Forms.NumericUpDown();
            this.lblDisplayFrom = new System.Windows.Forms.Label();
            this.tpData = new DevExpress.XtraTab.XtraTabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.numUDMaxDynamicRecs = new System.Windows.Forms.NumericUpDown();
            this.lblMaxDynamicRec = new System.Windows.Forms.Label();
            this.cbDynamicLoad = new System.Windows.Forms.CheckBox();
            this.cbPredefinedConnections = new System.Windows.Forms.ComboBox();
            this.cbFitOnAutoLoad = new System.Windows.Forms.CheckBox();
            this.cbAutoLoad = new System.Windows.Forms.CheckBox();
            this.label10 = new System.Windows.Forms.Label();
            this.cmdConnections = new DevExpress.XtraEditors.SimpleButton();
            this.cbLoader = new System.Windows.Forms.ComboBox();
            this.label31 = new System.Windows.Forms.Label();
            this.gbLoaderProperties = new System.Windows.Forms.GroupBox();
            this.tpStyling = new DevExpress.XtraTab.XtraTabPage();
            this.tabStyling = new DevExpress.XtraTab.XtraTabControl();
            this.tpStylingBasic = new DevExpress.XtraTab.XtraTabPage();
            this.chkFillSelected = new System.Windows.Forms.CheckBox();
            this.cmdStylingPallette = new DevExpress.XtraEditors.SimpleButton();
            this.lblGeometryExample = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cpBorderColour = new DevExpress.XtraEditors.ColorPickEdit();
            this.label48 = new System.Windows.Forms.Label();
            this.numBorderDash = new System.Windows.Forms.NumericUpDown();
            this.numLineBorderWidth = new System.Windows.Forms.NumericUpDown();
            this.label49 = new System.Windows.Forms.Label();
            this.cbBorderPattern = new System.Windows.Forms.ComboBox();
            this.numBorderSpace = new System.Windows.Forms.NumericUpDown();
            this.label40 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label39 = new System.Windows.Forms.Label();
            this.cbLinePattern = new System.Windows.Forms.ComboBox();
            this.lblPatternLength = new System.Windows.Forms.Label();
            this.numDashLength = new System.Windows.Forms.NumericUpDown();
            this.label47 = new System.Windows.Forms.Label();
            this.numSpaceLength = new System.Windows.Forms.NumericUpDown();
            this.cpSelected = new DevExpress.XtraEditors.ColorPickEdit();
            this.cpDefault = new DevExpress.XtraEditors.ColorPickEdit();
            this.numSelectedThickness = new System.Windows.Forms.NumericUpDown();
            this.label32 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.numLineWidth = new System.Windows.Forms.NumericUpDown();
            this.label25 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tpStylingImages = new DevExpress.XtraTab.XtraTabPage();
            this.numSelImageScale = new System.Windows.Forms.NumericUpDown();
            this.numDefltImageScale = new System.Windows.Forms.NumericUpDown();
            this.cmdImagesAndIconsPallette = new DevExpress.XtraEditors.SimpleButton();
            this.label44 = new System.Windows.Forms.Label();
            this.label43 = new System.Windows.Forms.Label();
            this.chkUseImageAsFill = new System.Windows.Forms.CheckBox();
            this.chkAlignImageAlongObject = new System.Windows.Forms.CheckBox();
            this.numImageGap = new System.Windows.Forms.NumericUpDown();
            this.label33 = new System.Windows.Forms.Label();
            this.cmdSelectedImageChar = new DevExpress.XtraEditors.SimpleButton();
            this.cmdDefaultImageChar = new DevExpress.XtraEditors.SimpleButton();
            this.cmdSelectedImage = new DevExpress.XtraEditors.SimpleButton();
            this.txtSelectedImage = new System.Windows.Forms.TextBox();
            this.label27 = new System.Windows.Forms.Label();
            this.cbVertical = new System.Windows.Forms.ComboBox();
            this.label19 = new System.Windows.Forms.Label();
            this.cbHorizontal = new System.Windows.Forms.ComboBox();
            this.label20 = new System.Windows.Forms.Label();
            this.cmdDefaultImage = new DevExpress.XtraEditors.SimpleButton();
            this.txtDefaultImage = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.pbSelectedImage = new System.Windows.Forms.PictureBox();
            this.pbDefaultImage = new System.Windows.Forms.PictureBox();
            this.tpStylingLineImages = new DevExpress.XtraTab.XtraTabPage();
            this.numEndImageScale = new System.Windows.Forms.NumericUpDown();
            this.numStartImageScale = new System.Windows.Forms.NumericUpDown();
            this.cmdLineImagesPallette = new DevExpress.XtraEditors.SimpleButton();
            this.label46 = new System.Windows.Forms.Label();
            this.label45 = new System.Windows.Forms.Label();
            this.chkAlignStart = new System.Windows.Forms.CheckBox();
            this.chkAlignEnd = new System.Windows.Forms.CheckBox();
            this.chkShowEndImage = new System.Windows.Forms.CheckBox();
            this.btnEndImageChar = new DevExpress.XtraEditors.SimpleButton();
            this.btnStartImageChar = new DevExpress.XtraEditors.SimpleButton();
            this.btnEndImage = new DevExpress.XtraEditors.SimpleButton();
            this.btnStartImage = new DevExpress.XtraEditors.SimpleButton();
            this.txtEndImage = new System.Windows.Forms.TextBox();
            this.txtStartImage = new System.Windows.Forms.TextBox();
            this.label42 = new System.Windows.Forms.Label();
            this.label41 = new System.Windows.Forms.Label();
            this.pbEndImage = new System.Windows.Forms.PictureBox();
            this.pbStartImage = new System.Windows.Forms.PictureBox();
            this.tpStylingGrid = new DevExpress.XtraTab.XtraTabPage();
            this.cbSelectedGridDisplay = new System.Windows.Forms.ComboBox();
            this.label63 = new System.Windows.Forms.Label();
            this.cbGridDisplay = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.tpSurfaces = new DevExpress.XtraTab.XtraTabPage();
            this.tabSurfaces = new DevExpress.XtraTab.XtraTabControl();
            this.tpSurfaceImages = new DevExpress.XtraTab.XtraTabPage();
            this.gdDrapeImages = new DevExpress.XtraGrid.GridControl();
            this.gvDrapeImages = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcDrapeImageName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcDrapeImageBp = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcDrapeImageVx = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcDrapeImageVy = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcDrapeImageScale = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcDrapeImageProjectionWKT = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repItemDrapeImageProjWKT = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this.tpText = new DevExpress.XtraTab.XtraTabPage();
            this.tabTextSettings = new DevExpress.XtraTab.XtraTabControl();
            this.tpTextBasic = new DevExpress.XtraTab.XtraTabPage();
            this.ctlDataExpressionTextColumn = new BrireLix.Spatial.Controls.UserControls.ucDataExpressionEdit();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.button1 = new DevExpress.XtraEditors.SimpleButton();
            this.button9 = new DevExpress.XtraEditors.SimpleButton();
            this.button2 = new DevExpress.XtraEditors.SimpleButton();
            this.button8 = new DevExpress.XtraEditors.SimpleButton();
            this.button4 = new DevExpress.XtraEditors.SimpleButton();
            this.button6 = new DevExpress.XtraEditors.SimpleButton();
            this.button3 = new DevExpress.XtraEditors.SimpleButton();
            this.button5 = new DevExpress.XtraEditors.SimpleButton();
            this.button7 = new DevExpress.XtraEditors.SimpleButton();
            this.chkAlineAlong = new System.Windows.Forms.CheckBox();
            this.chkUniquelbl = new System.Windows.Forms.CheckBox();
            this.txtTextFormat = new System.Windows.Forms.TextBox();
            this.luTextFormat = new DevExpress.XtraEditors.LookUpEdit();
            this.label3 = new System.Windows.Forms.Label();
            this.chkVisibility = new System.Windows.Forms.CheckBox();
            this.numAnnotationPriority = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.numTextScaleFrom = new System.Windows.Forms.NumericUpDown();
            this.numTextScaleTo = new System.Windows.Forms.NumericUpDown();
            this.label26 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.tpTextEffects = new DevExpress.XtraTab.XtraTabPage();
            this.EffectsPanel = new System.Windows.Forms.Panel();
            this.cmdThemeTextEffectsPallette = new DevExpress.XtraEditors.SimpleButton();
            this.label7 = new System.Windows.Forms.Label();
            this.lblFontDesc = new System.Windows.Forms.Label();
            this.cmdFont = new DevExpress.XtraEditors.SimpleButton();
            this.cpTextHaloColour = new DevExpress.XtraEditors.ColorPickEdit();
            this.TextBackgroundUseThemeColourCheckBox = new System.Windows.Forms.CheckBox();
            this.label68 = new System.Windows.Forms.Label();
            this.numPadding = new System.Windows.Forms.NumericUpDown();
            this.numHaloWidth = new System.Windows.Forms.NumericUpDown();
            this.label58 = new System.Windows.Forms.Label();
            this.label69 = new System.Windows.Forms.Label();
            this.cpTextBackColour = new DevExpress.XtraEditors.ColorPickEdit();
            this.cpTextBorderColour = new DevExpress.XtraEditors.ColorPickEdit();
            this.label56 = new System.Windows.Forms.Label();
            this.label55 = new System.Windows.Forms.Label();
            this.numBW = new System.Windows.Forms.NumericUpDown();
            this.label57 = new System.Windows.Forms.Label();
            this.lblFontExample = new System.Windows.Forms.Label();
            this.tpThematics = new DevExpress.XtraTab.XtraTabPage();
            this.tabThematics = new DevExpress.XtraTab.XtraTabControl();
            this.tpThemes = new DevExpress.XtraTab.XtraTabPage();
            this.cmdMakeThemeCurrent = new DevExpress.XtraEditors.SimpleButton();
            this.lblCurrentTheme = new System.Windows.Forms.Label();
            this.gridThemes = new DevExpress.XtraGrid.GridControl();
            this.gridViewThemes = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcThemeName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.cmdThemesPallette = new DevExpress.XtraEditors.SimpleButton();
            this.btnNewTheme = new DevExpress.XtraEditors.SimpleButton();
            this.chkDynamicLoadTheme = new System.Windows.Forms.CheckBox();
            this.label59 = new System.Windows.Forms.Label();
            this.numUpDownThemTo = new System.Windows.Forms.NumericUpDown();
            this.label18 = new System.Windows.Forms.Label();
            this.numUpDownThemFrom = new System.Windows.Forms.NumericUpDown();
            this.label21 = new System.Windows.Forms.Label();
            this.label51 = new System.Windows.Forms.Label();
            this.tpColours = new DevExpress.XtraTab.XtraTabPage();
            this.ctlDataExpressionColourColumn = new BrireLix.Spatial.Controls.UserControls.ucDataExpressionEdit();
            this.cmdThematicColoursPallette = new DevExpress.XtraEditors.SimpleButton();
            this.cmdClearColourColumn = new DevExpress.XtraEditors.SimpleButton();
            this.tabColourMaps = new DevExpress.XtraTab.XtraTabControl();
            this.tpColourMapStrings = new DevExpress.XtraTab.XtraTabPage();
            this.cmdStringSortDescending = new DevExpress.XtraEditors.SimpleButton();
            this.cmdStringSortAscending = new DevExpress.XtraEditors.SimpleButton();
            this.gcStringTheme = new DevExpress.XtraGrid.GridControl();
            this.ctxColourMap = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsColourMapMenuInsert = new System.Windows.Forms.ToolStripMenuItem();
            this.tsColourMapMenudelete = new System.Windows.Forms.ToolStripMenuItem();
            this.gvStringTheme = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcStringThemeValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcStringThemeColour = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repColorPick = new DevExpress.XtraEditors.Repository.RepositoryItemColorPickEdit();
            this.cmdClearStringColourMap = new DevExpress.XtraEditors.SimpleButton();
            this.cmdUniqueStringValues = new DevExpress.XtraEditors.SimpleButton();
            this.tpColourMapNumbers = new DevExpress.XtraTab.XtraTabPage();
            this.cmbThemeNumberFormat = new System.Windows.Forms.ComboBox();
            this.label67 = new System.Windows.Forms.Label();
            this.cmdNumbersFlipColours = new DevExpress.XtraEditors.SimpleButton();
            this.cmdNumbersSortDsc = new DevExpress.XtraEditors.SimpleButton();
            this.cmdNumbersSortAsc = new DevExpress.XtraEditors.SimpleButton();
            this.cmdNumberBestFill = new DevExpress.XtraEditors.SimpleButton();
            this.gcNumberTheme = new DevExpress.XtraGrid.GridControl();
            this.gvNumberTheme = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcNumberValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemValueEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.gcNumberColour = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repNumberColour = new DevExpress.XtraEditors.Repository.RepositoryItemColorPickEdit();
            this.cmdDataMineColours = new DevExpress.XtraEditors.SimpleButton();
            this.cmdClearNumMap = new DevExpress.XtraEditors.SimpleButton();
            this.cmdAutoFillNumbers = new DevExpress.XtraEditors.SimpleButton();
            this.numAutoFillNumberCount = new System.Windows.Forms.NumericUpDown();
            this.label30 = new System.Windows.Forms.Label();
            this.cbMapType = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.tabThickness = new DevExpress.XtraTab.XtraTabPage();
            this.ctlExpressionThickness = new BrireLix.Spatial.Controls.UserControls.ucDataExpressionEdit();
            this.cmdClearThicknessColumn = new DevExpress.XtraEditors.SimpleButton();
            this.cmdAutosetThickmessRange = new DevExpress.XtraEditors.SimpleButton();
            this.numMaxThickness = new System.Windows.Forms.NumericUpDown();
            this.label70 = new System.Windows.Forms.Label();
            this.numMinThickness = new System.Windows.Forms.NumericUpDown();
            this.label71 = new System.Windows.Forms.Label();
            this.numMaxThicknessValue = new System.Windows.Forms.NumericUpDown();
            this.label72 = new System.Windows.Forms.Label();
            this.numMinThicknessValue = new System.Windows.Forms.NumericUpDown();
            this.label73 = new System.Windows.Forms.Label();
            this.label74 = new System.Windows.Forms.Label();
            this.tabHeatMap = new DevExpress.XtraTab.XtraTabPage();
            this.cmbHeatMapColumn = new BrireLix.Spatial.Controls.UserControls.ucDataExpressionEdit();
            this.cmdHeatColoursPallette = new DevExpress.XtraEditors.SimpleButton();
            this.cmdHeatMapDefaultColours = new DevExpress.XtraEditors.SimpleButton();
            this.cmdHeatMapClearColumn = new DevExpress.XtraEditors.SimpleButton();
            this.cmdClearHeatMapColours = new DevExpress.XtraEditors.SimpleButton();
            this.cmdHeatMapFlipColours = new DevExpress.XtraEditors.SimpleButton();
            this.gdHeatMapColours = new DevExpress.XtraGrid.GridControl();
            this.gvHeatMapColours = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcHeatMapColour = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repHeatMapColourEdit = new DevExpress.XtraEditors.Repository.RepositoryItemColorPickEdit();
            this.chkHeatMapAdvanced = new System.Windows.Forms.CheckBox();
            this.pnlHeatMapAdvanced = new System.Windows.Forms.Panel();
            this.numHeatMapXCells = new System.Windows.Forms.NumericUpDown();
            this.label29 = new System.Windows.Forms.Label();
            this.label65 = new System.Windows.Forms.Label();
            this.numHeatMapYCells = new System.Windows.Forms.NumericUpDown();
            this.label66 = new System.Windows.Forms.Label();
            this.cmbHeatMapAggregation = new System.Windows.Forms.ComboBox();
            this.label17 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.tpImages = new DevExpress.XtraTab.XtraTabPage();
            this.ctlDataExpressionImageColumn = new BrireLix.Spatial.Controls.UserControls.ucDataExpressionEdit();
            this.cmdThemeImageMapPallette = new DevExpress.XtraEditors.SimpleButton();
            this.cmdDeleteImageMapItems = new DevExpress.XtraEditors.SimpleButton();
            this.cmdClearImageColumn = new DevExpress.XtraEditors.SimpleButton();
            this.cmdClearImageMap = new DevExpress.XtraEditors.SimpleButton();
            this.btnImageAutoFill = new DevExpress.XtraEditors.SimpleButton();
            this.dgImageMap = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgImage_ImaceColumn = new System.Windows.Forms.DataGridViewImageColumn();
            this.dgImageMap_Path = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgImageMap_Scale = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label50 = new System.Windows.Forms.Label();
            this.tpImageSizes = new DevExpress.XtraTab.XtraTabPage();
            this.ctlDataExpressionImageSizeColumn = new BrireLix.Spatial.Controls.UserControls.ucDataExpressionEdit();
            this.cmdClearImageSizeColumn = new DevExpress.XtraEditors.SimpleButton();
            this.cmdAutoSetImageScaleRange = new DevExpress.XtraEditors.SimpleButton();
            this.numScaleImageTo = new System.Windows.Forms.NumericUpDown();
            this.label62 = new System.Windows.Forms.Label();
            this.numScaleImageFrom = new System.Windows.Forms.NumericUpDown();
            this.label61 = new System.Windows.Forms.Label();
            this.numMaxImageScalingValue = new System.Windows.Forms.NumericUpDown();
            this.label60 = new System.Windows.Forms.Label();
            this.numMinImageScalingValue = new System.Windows.Forms.NumericUpDown();
            this.label24 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.tpThemeCharts = new DevExpress.XtraTab.XtraTabPage();
            this.pnlSettings = new System.Windows.Forms.Panel();
            this.chkChartVisible = new System.Windows.Forms.CheckBox();
            this.numChartHeight = new System.Windows.Forms.NumericUpDown();
            this.label53 = new System.Windows.Forms.Label();
            this.numChartWidth = new System.Windows.Forms.NumericUpDown();
            this.label52 = new System.Windows.Forms.Label();
            this.cbChartType = new System.Windows.Forms.ComboBox();
            this.label54 = new System.Windows.Forms.Label();
            this.tabSceneTips = new DevExpress.XtraTab.XtraTabPage();
            this.cmdEditSceneTip = new DevExpress.XtraEditors.SimpleButton();
            this.chkShowSceneTips = new System.Windows.Forms.CheckBox();
            this.tpProjection = new DevExpress.XtraTab.XtraTabPage();
            this.projMain = new BrireLix.Spatial.Controls.ucLayerProjection();
            this.tpInputTransform = new DevExpress.XtraTab.XtraTabPage();
            this.ucTxGroup = new BrireLix.Spatial.Controls.ucTransformGroup();
            this.tpEventScripts = new DevExpress.XtraTab.XtraTabPage();
            this.ctlEventScripts = new BrireLix.Spatial.Controls.ucEventScripts();
            this.tpEditing = new DevExpress.XtraTab.XtraTabPage();
            this.chkShowDialogWhenAdding = new System.Windows.Forms.CheckBox();
            this.numEditColumns = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.tpAllProperties = new DevExpress.XtraTab.XtraTabPage();
            this.pgMain = new DevExpress.XtraVerticalGrid.PropertyGridControl();
            this.pgDescMain = new DevExpress.XtraVerticalGrid.PropertyDescriptionControl();
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.label34 = new System.Windows.Forms.Label();
            this.button10 = new DevExpress.XtraEditors.SimpleButton();
            this.button11 = new DevExpress.XtraEditors.SimpleButton();
            this.button12 = new DevExpress.XtraEditors.SimpleButton();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label35 = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.label36 = new System.Windows.Forms.Label();
            this.comboBox2 = new System.Windows.Forms.ComboBox();
            this.label37 = new System.Windows.Forms.Label();
            this.button13 = new DevExpress.XtraEditors.SimpleButton();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.label38 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.splashMain = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(BrireLix.Spatial.Controls.LayerLoaders.WaitForm1), true, true, typeof(System.Windows.Forms.UserControl));
            ((System.ComponentModel.ISupportInitialize)(this.tabMain)).BeginInit();
            this.tabMain.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLayerImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDimension)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zcTransparency)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zcTransparency.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numScaleTo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numScaleFrom)).BeginInit();
            this.tpData.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUDMaxDynamicRecs)).BeginInit();
            this.tpStyling.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabStyling)).BeginInit();
            this.tabStyling.SuspendLayout();
            this.tpStylingBasic.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cpBorderColour.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBorderDash)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLineBorderWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBorderSpace)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDashLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSpaceLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cpSelected.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cpDefault.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSelectedThickness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLineWidth)).BeginInit();
            this.tpStylingImages.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numSelImageScale)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDefltImageScale)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numImageGap)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSelectedImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbDefaultImage)).BeginInit();
            this.tpStylingLineImages.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numEndImageScale)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numStartImageScale)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbEndImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbStartImage)).BeginInit();
            this.tpStylingGrid.SuspendLayout();
            this.tpSurfaces.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabSurfaces)).BeginInit();
            this.tabSurfaces.SuspendLayout();
            this.tpSurfaceImages.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gdDrapeImages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvDrapeImages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemDrapeImageProjWKT)).BeginInit();
            this.tpText.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabTextSettings)).BeginInit();
            this.tabTextSettings.SuspendLayout();
            this.tpTextBasic.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.luTextFormat.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numAnnotationPriority)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTextScaleFrom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTextScaleTo)).BeginInit();
            this.tpTextEffects.SuspendLayout();
            this.EffectsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cpTextHaloColour.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPadding)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHaloWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cpTextBackColour.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cpTextBorderColour.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBW)).BeginInit();
            this.tpThematics.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabThematics)).BeginInit();
            this.tabThematics.SuspendLayout();
            this.tpThemes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridThemes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewThemes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownThemTo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownThemFrom)).BeginInit();
            this.tpColours.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabColourMaps)).BeginInit();
            this.tabColourMaps.SuspendLayout();
            this.tpColourMapStrings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcStringTheme)).BeginInit();
            this.ctxColourMap.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvStringTheme)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repColorPick)).BeginInit();
            this.tpColourMapNumbers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcNumberTheme)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvNumberTheme)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemValueEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repNumberColour)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numAutoFillNumberCount)).BeginInit();
            this.tabThickness.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxThickness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMinThickness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxThicknessValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMinThicknessValue)).BeginInit();
            this.tabHeatMap.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gdHeatMapColours)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvHeatMapColours)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repHeatMapColourEdit)).BeginInit();
            this.pnlHeatMapAdvanced.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numHeatMapXCells)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHeatMapYCells)).BeginInit();
            this.tpImages.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgImageMap)).BeginInit();
            this.tpImageSizes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numScaleImageTo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numScaleImageFrom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxImageScalingValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMinImageScalingValue)).BeginInit();
            this.tpThemeCharts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numChartHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numChartWidth)).BeginInit();
            this.tabSceneTips.SuspendLayout();
            this.tpProjection.SuspendLayout();
            this.tpInputTransform.SuspendLayout();
            this.tpEventScripts.SuspendLayout();
            this.tpEditing.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numEditColumns)).BeginInit();
            this.tpAllProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pgMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // tabMain
            // 
            serializableAppearanceObject1.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Palette16x16;
            serializableAppearanceObject1.Options.UseImage = true;
            toolTipTitleItem1.Text = "Colour Palette";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "ShowColour Palette";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.tabMain.CustomHeaderButtons.AddRange(new DevExpress.XtraTab.Buttons.CustomHeaderButton[] {
            new DevExpress.XtraTab.Buttons.CustomHeaderButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "Colour Palette", -1, true, true, editorButtonImageOptions1, serializableAppearanceObject1, "", null, superToolTip1)});
            this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabMain.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Top;
            this.tabMain.HeaderOrientation = DevExpress.XtraTab.TabOrientation.Horizontal;
            this.tabMain.Location = new System.Drawing.Point(0, 0);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedTabPage = this.tpGeneral;
            this.tabMain.Size = new System.Drawing.Size(686, 453);
            this.tabMain.TabIndex = 0;
            this.tabMain.TabPages.Add(this.tpGeneral);
            this.tabMain.TabPages.Add(this.tpData);
            this.tabMain.TabPages.Add(this.tpStyling);
            this.tabMain.TabPages.Add(this.tpText);
            this.tabMain.TabPages.Add(this.tpThematics);
            this.tabMain.TabPages.Add(this.tpProjection);
            this.tabMain.TabPages.Add(this.tpInputTransform);
            this.tabMain.TabPages.Add(this.tpEventScripts);
            this.tabMain.TabPages.Add(this.tpEditing);
            this.tabMain.TabPages.Add(this.tpAllProperties);
            this.tabMain.Tag = "";
            this.tabMain.CustomHeaderButtonClick += new DevExpress.XtraTab.ViewInfo.CustomHeaderButtonEventHandler(this.tabMain_CustomHeaderButtonClick);
            // 
            // tpGeneral
            // 
            this.tpGeneral.Controls.Add(this.chkPublish);
            this.tpGeneral.Controls.Add(this.chkPublishDataReadOnly);
            this.tpGeneral.Controls.Add(this.chkDataReadOnly);
            this.tpGeneral.Controls.Add(this.chkPublishSettingsReadonly);
            this.tpGeneral.Controls.Add(this.chkSettingsReadOnly);
            this.tpGeneral.Controls.Add(this.chkIsBackground);
            this.tpGeneral.Controls.Add(this.chkDisplay);
            this.tpGeneral.Controls.Add(this.groupBox1);
            this.tpGeneral.Controls.Add(this.chkIncludeInLegend);
            this.tpGeneral.Controls.Add(this.zcTransparency);
            this.tpGeneral.Controls.Add(this.lblTransparency);
            this.tpGeneral.Controls.Add(this.chkEditable);
            this.tpGeneral.Controls.Add(this.cmdReload);
            this.tpGeneral.Controls.Add(this.txtErrorText);
            this.tpGeneral.Controls.Add(this.lblLastError);
            this.tpGeneral.Controls.Add(this.chkSnapable);
            this.tpGeneral.Controls.Add(this.cbSelectable);
            this.tpGeneral.Controls.Add(this.txtDescription);
            this.tpGeneral.Controls.Add(this.label28);
            this.tpGeneral.Controls.Add(this.numScaleTo);
            this.tpGeneral.Controls.Add(this.lblDisplayTo);
            this.tpGeneral.Controls.Add(this.numScaleFrom);
            this.tpGeneral.Controls.Add(this.lblDisplayFrom);
            this.tpGeneral.Name = "tpGeneral";
            this.tpGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tpGeneral.Size = new System.Drawing.Size(591, 451);
            this.tpGeneral.Tag = "Common";
            this.tpGeneral.Text = "General";
            // 
            // chkPublish
            // 
            this.chkPublish.AutoSize = true;
            this.chkPublish.Location = new System.Drawing.Point(9, 158);
            this.chkPublish.Name = "chkPublish";
            this.chkPublish.Size = new System.Drawing.Size(59, 17);
            this.chkPublish.TabIndex = 17;
            this.chkPublish.Text = "Publish";
            this.ttMain.SetToolTip(this.chkPublish, "Publish this layer when publishing to Geoscope\r\n");
            this.chkPublish.UseVisualStyleBackColor = true;
            // 
            // chkPublishDataReadOnly
            // 
            this.chkPublishDataReadOnly.AutoSize = true;
            this.chkPublishDataReadOnly.Location = new System.Drawing.Point(220, 159);
            this.chkPublishDataReadOnly.Name = "chkPublishDataReadOnly";
            this.chkPublishDataReadOnly.Size = new System.Drawing.Size(133, 17);
            this.chkPublishDataReadOnly.TabIndex = 19;
            this.chkPublishDataReadOnly.Text = "Publish Data Readonly";
            this.ttMain.SetToolTip(this.chkPublishDataReadOnly, "Publish layer data as readonly");
            this.chkPublishDataReadOnly.UseVisualStyleBackColor = true;
            // 
            // chkDataReadOnly
            // 
            this.chkDataReadOnly.AutoSize = true;
            this.chkDataReadOnly.Location = new System.Drawing.Point(88, 136);
            this.chkDataReadOnly.Name = "chkDataReadOnly";
            this.chkDataReadOnly.Size = new System.Drawing.Size(102, 17);
            this.chkDataReadOnly.TabIndex = 16;
            this.chkDataReadOnly.Text = "Data Read Only";
            this.ttMain.SetToolTip(this.chkDataReadOnly, "Is the layer data read only");
            this.chkDataReadOnly.UseVisualStyleBackColor = true;
            // 
            // chkPublishSettingsReadonly
            // 
            this.chkPublishSettingsReadonly.AutoSize = true;
            this.chkPublishSettingsReadonly.Location = new System.Drawing.Point(91, 159);
            this.chkPublishSettingsReadonly.Name = "chkPublishSettingsReadonly";
            this.chkPublishSettingsReadonly.Size = new System.Drawing.Size(107, 17);
            this.chkPublishSettingsReadonly.TabIndex = 18;
            this.chkPublishSettingsReadonly.Text = "Publish Readonly";
            this.ttMain.SetToolTip(this.chkPublishSettingsReadonly, "Publish layer settings as readonly");
            this.chkPublishSettingsReadonly.UseVisualStyleBackColor = true;
            // 
            // chkSettingsReadOnly
            // 
            this.chkSettingsReadOnly.AutoSize = true;
            this.chkSettingsReadOnly.Location = new System.Drawing.Point(10, 135);
            this.chkSettingsReadOnly.Name = "chkSettingsReadOnly";
            this.chkSettingsReadOnly.Size = new System.Drawing.Size(76, 17);
            this.chkSettingsReadOnly.TabIndex = 15;
            this.chkSettingsReadOnly.Text = "Read Only";
            this.ttMain.SetToolTip(this.chkSettingsReadOnly, "Are the layer settings read only");
            this.chkSettingsReadOnly.UseVisualStyleBackColor = true;
            // 
            // chkIsBackground
            // 
            this.chkIsBackground.AutoSize = true;
            this.chkIsBackground.Location = new System.Drawing.Point(342, 112);
            this.chkIsBackground.Name = "chkIsBackground";
            this.chkIsBackground.Size = new System.Drawing.Size(109, 17);
            this.chkIsBackground.TabIndex = 14;
            this.chkIsBackground.Text = "Background layer";
            this.ttMain.SetToolTip(this.chkIsBackground, "Is this a background layer");
            this.chkIsBackground.UseVisualStyleBackColor = true;
            // 
            // chkDisplay
            // 
            this.chkDisplay.AutoSize = true;
            this.chkDisplay.Location = new System.Drawing.Point(9, 32);
            this.chkDisplay.Name = "chkDisplay";
            this.chkDisplay.Size = new System.Drawing.Size(318, 17);
            this.chkDisplay.TabIndex = 2;
            this.chkDisplay.Text = "Display Layer (Will render on Map, otherwise just holds data)";
            this.chkDisplay.UseVisualStyleBackColor = true;
            this.chkDisplay.CheckedChanged += new System.EventHandler(this.chkDisplay_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cmdLayerImageClear);
            this.groupBox1.Controls.Add(this.cmdChangeLayerImage);
            this.groupBox1.Controls.Add(this.picLayerImage);
            this.groupBox1.Controls.Add(this.label64);
            this.groupBox1.Controls.Add(this.lblDimension);
            this.groupBox1.Controls.Add(this.numDimension);
            this.groupBox1.Location = new System.Drawing.Point(10, 181);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(367, 50);
            this.groupBox1.TabIndex = 20;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Mnemonic Display";
            // 
            // cmdLayerImageClear
            // 
            this.cmdLayerImageClear.Location = new System.Drawing.Point(176, 16);
            this.cmdLayerImageClear.Name = "cmdLayerImageClear";
            this.cmdLayerImageClear.Size = new System.Drawing.Size(75, 23);
            this.cmdLayerImageClear.TabIndex = 2;
            this.cmdLayerImageClear.Text = "Clear";
            this.cmdLayerImageClear.Click += new System.EventHandler(this.cmdLayerImageClear_Click);
            // 
            // cmdChangeLayerImage
            // 
            this.cmdChangeLayerImage.Location = new System.Drawing.Point(95, 16);
            this.cmdChangeLayerImage.Name = "cmdChangeLayerImage";
            this.cmdChangeLayerImage.Size = new System.Drawing.Size(75, 23);
            this.cmdChangeLayerImage.TabIndex = 1;
            this.cmdChangeLayerImage.Text = "Change";
            this.ttMain.SetToolTip(this.cmdChangeLayerImage, "Change layer imge");
            this.cmdChangeLayerImage.Click += new System.EventHandler(this.cmdChangeLayerImage_Click);
            // 
            // picLayerImage
            // 
            this.picLayerImage.Location = new System.Drawing.Point(54, 19);
            this.picLayerImage.Name = "picLayerImage";
            this.picLayerImage.Size = new System.Drawing.Size(21, 19);
            this.picLayerImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picLayerImage.TabIndex = 9;
            this.picLayerImage.TabStop = false;
            this.ttMain.SetToolTip(this.picLayerImage, "Image displayed in layer list");
            // 
            // label64
            // 
            this.label64.AutoSize = true;
            this.label64.Location = new System.Drawing.Point(9, 21);
            this.label64.Name = "label64";
            this.label64.Size = new System.Drawing.Size(41, 13);
            this.label64.TabIndex = 0;
            this.label64.Text = "Image:";
            // 
            // lblDimension
            // 
            this.lblDimension.AutoSize = true;
            this.lblDimension.Location = new System.Drawing.Point(264, 21);
            this.lblDimension.Name = "lblDimension";
            this.lblDimension.Size = new System.Drawing.Size(59, 13);
            this.lblDimension.TabIndex = 3;
            this.lblDimension.Text = "Dimension:";
            // 
            // numDimension
            // 
            this.numDimension.Location = new System.Drawing.Point(326, 19);
            this.numDimension.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.numDimension.Name = "numDimension";
            this.numDimension.Size = new System.Drawing.Size(32, 21);
            this.numDimension.TabIndex = 4;
            this.ttMain.SetToolTip(this.numDimension, "Dimension to assume for data in this layer. used to generate appropriate layer im" +
        "age mnemonic");
            this.numDimension.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // chkIncludeInLegend
            // 
            this.chkIncludeInLegend.AutoSize = true;
            this.chkIncludeInLegend.Location = new System.Drawing.Point(230, 112);
            this.chkIncludeInLegend.Name = "chkIncludeInLegend";
            this.chkIncludeInLegend.Size = new System.Drawing.Size(107, 17);
            this.chkIncludeInLegend.TabIndex = 13;
            this.chkIncludeInLegend.Text = "Include in legend";
            this.ttMain.SetToolTip(this.chkIncludeInLegend, "Is this layer included in the legend in printing");
            this.chkIncludeInLegend.UseVisualStyleBackColor = true;
            // 
            // zcTransparency
            // 
            this.zcTransparency.EditValue = null;
            this.zcTransparency.Location = new System.Drawing.Point(93, 85);
            this.zcTransparency.Name = "zcTransparency";
            this.zcTransparency.Properties.Middle = 5;
            this.zcTransparency.Properties.ShowValueToolTip = true;
            this.zcTransparency.Size = new System.Drawing.Size(284, 16);
            this.zcTransparency.TabIndex = 9;
            // 
            // lblTransparency
            // 
            this.lblTransparency.AutoSize = true;
            this.lblTransparency.Location = new System.Drawing.Point(10, 85);
            this.lblTransparency.Name = "lblTransparency";
            this.lblTransparency.Size = new System.Drawing.Size(77, 13);
            this.lblTransparency.TabIndex = 8;
            this.lblTransparency.Text = "Transparency:";
            // 
            // chkEditable
            // 
            this.chkEditable.AutoSize = true;
            this.chkEditable.Location = new System.Drawing.Point(164, 112);
            this.chkEditable.Name = "chkEditable";
            this.chkEditable.Size = new System.Drawing.Size(64, 17);
            this.chkEditable.TabIndex = 12;
            this.chkEditable.Text = "Editable";
            this.ttMain.SetToolTip(this.chkEditable, "Can graphics in this layer be edited");
            this.chkEditable.UseVisualStyleBackColor = true;
            // 
            // cmdReload
            // 
            this.cmdReload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdReload.Location = new System.Drawing.Point(507, 35);
            this.cmdReload.Name = "cmdReload";
            this.cmdReload.Size = new System.Drawing.Size(75, 23);
            this.cmdReload.TabIndex = 3;
            this.cmdReload.Text = "Reload";
            this.ttMain.SetToolTip(this.cmdReload, "Cause data for this layer to be reloaded");
            this.cmdReload.Click += new System.EventHandler(this.cmdReload_Click);
            // 
            // txtErrorText
            // 
            this.txtErrorText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtErrorText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtErrorText.ForeColor = System.Drawing.Color.Red;
            this.txtErrorText.Location = new System.Drawing.Point(9, 251);
            this.txtErrorText.Multiline = true;
            this.txtErrorText.Name = "txtErrorText";
            this.txtErrorText.ReadOnly = true;
            this.txtErrorText.Size = new System.Drawing.Size(579, 195);
            this.txtErrorText.TabIndex = 22;
            this.ttMain.SetToolTip(this.txtErrorText, "Last error if any that occurred during loading data");
            // 
            // lblLastError
            // 
            this.lblLastError.AutoSize = true;
            this.lblLastError.Location = new System.Drawing.Point(9, 235);
            this.lblLastError.Name = "lblLastError";
            this.lblLastError.Size = new System.Drawing.Size(58, 13);
            this.lblLastError.TabIndex = 21;
            this.lblLastError.Text = "Last Error:";
            // 
            // chkSnapable
            // 
            this.chkSnapable.AutoSize = true;
            this.chkSnapable.Location = new System.Drawing.Point(88, 112);
            this.chkSnapable.Name = "chkSnapable";
            this.chkSnapable.Size = new System.Drawing.Size(70, 17);
            this.chkSnapable.TabIndex = 11;
            this.chkSnapable.Text = "Snapable";
            this.ttMain.SetToolTip(this.chkSnapable, "Can vertices be snapped to in this layer");
            this.chkSnapable.UseVisualStyleBackColor = true;
            // 
            // cbSelectable
            // 
            this.cbSelectable.AutoSize = true;
            this.cbSelectable.Location = new System.Drawing.Point(9, 112);
            this.cbSelectable.Name = "cbSelectable";
            this.cbSelectable.Size = new System.Drawing.Size(75, 17);
            this.cbSelectable.TabIndex = 10;
            this.cbSelectable.Text = "Selectable";
            this.ttMain.SetToolTip(this.cbSelectable, "Are items in this layer selectable");
            this.cbSelectable.UseVisualStyleBackColor = true;
            // 
            // txtDescription
            // 
            this.txtDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDescription.Location = new System.Drawing.Point(74, 6);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(511, 21);
            this.txtDescription.TabIndex = 1;
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(6, 9);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(64, 13);
            this.label28.TabIndex = 0;
            this.label28.Text = "Description:";
            // 
            // numScaleTo
            // 
            this.numScaleTo.Increment = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numScaleTo.Location = new System.Drawing.Point(261, 55);
            this.numScaleTo.Maximum = new decimal(new int[] {
            1316134912,
            2328,
            0,
            0});
            this.numScaleTo.Name = "numScaleTo";
            this.numScaleTo.Size = new System.Drawing.Size(116, 21);
            this.numScaleTo.TabIndex = 7;
            this.numScaleTo.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numScaleTo.ThousandsSeparator = true;
            // 
            // lblDisplayTo
            // 
            this.lblDisplayTo.AutoSize = true;
            this.lblDisplayTo.Location = new System.Drawing.Point(237, 56);
            this.lblDisplayTo.Name = "lblDisplayTo";
            this.lblDisplayTo.Size = new System.Drawing.Size(21, 13);
            this.lblDisplayTo.TabIndex = 6;
            this.lblDisplayTo.Text = "to:";
            // 
            // numScaleFrom
            // 
            this.numScaleFrom.Increment = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numScaleFrom.Location = new System.Drawing.Point(114, 55);
            this.numScaleFrom.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.numScaleFrom.Name = "numScaleFrom";
            this.numScaleFrom.Size = new System.Drawing.Size(102, 21);
            this.numScaleFrom.TabIndex = 5;
            this.numScaleFrom.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numScaleFrom.ThousandsSeparator = true;
            // 
            // lblDisplayFrom
            // 
            this.lblDisplayFrom.AutoSize = true;
            this.lblDisplayFrom.Location = new System.Drawing.Point(10, 57);
            this.lblDisplayFrom.Name = "lblDisplayFrom";
            this.lblDisplayFrom.Size = new System.Drawing.Size(98, 13);
            this.lblDisplayFrom.TabIndex = 4;
            this.lblDisplayFrom.Text = "Display from Scale:";
            // 
            // tpData
            // 
            this.tpData.Controls.Add(this.panel1);
            this.tpData.Name = "tpData";
            this.tpData.Size = new System.Drawing.Size(591, 451);
            this.tpData.Tag = "Common";
            this.tpData.Text = "Data";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.cbLoader);
            this.panel1.Controls.Add(this.label31);
            this.panel1.Controls.Add(this.gbLoaderProperties);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(591, 451);
            this.panel1.TabIndex = 10;
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.Controls.Add(this.numUDMaxDynamicRecs);
            this.panel2.Controls.Add(this.lblMaxDynamicRec);
            this.panel2.Controls.Add(this.cbDynamicLoad);
            this.panel2.Controls.Add(this.cbPredefinedConnections);
            this.panel2.Controls.Add(this.cbFitOnAutoLoad);
            this.panel2.Controls.Add(this.cbAutoLoad);
            this.panel2.Controls.Add(this.label10);
            this.panel2.Controls.Add(this.cmdConnections);
            this.panel2.Location = new System.Drawing.Point(6, 373);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(569, 62);
            this.panel2.TabIndex = 9;
            // 
            // numUDMaxDynamicRecs
            // 
            this.numUDMaxDynamicRecs.Increment = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.numUDMaxDynamicRecs.Location = new System.Drawing.Point(402, 6);
            this.numUDMaxDynamicRecs.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
            this.numUDMaxDynamicRecs.Name = "numUDMaxDynamicRecs";
            this.numUDMaxDynamicRecs.Size = new System.Drawing.Size(133, 21);
            this.numUDMaxDynamicRecs.TabIndex = 21;
            this.numUDMaxDynamicRecs.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numUDMaxDynamicRecs.ThousandsSeparator = true;
            this.ttMain.SetToolTip(this.numUDMaxDynamicRecs, "Maximum number of records loaded for this layer when loading in dynamic mode");
            this.numUDMaxDynamicRecs.Visible = false;
            // 
            // lblMaxDynamicRec
            // 
            this.lblMaxDynamicRec.AutoSize = true;
            this.lblMaxDynamicRec.Location = new System.Drawing.Point(282, 8);
            this.lblMaxDynamicRec.Name = "lblMaxDynamicRec";
            this.lblMaxDynamicRec.Size = new System.Drawing.Size(119, 13);
            this.lblMaxDynamicRec.TabIndex = 20;
            this.lblMaxDynamicRec.Text = "Max Dynamic Records: ";
            this.lblMaxDynamicRec.Visible = false;
            // 
            // cbDynamicLoad
            // 
            this.cbDynamicLoad.AutoSize = true;
            this.cbDynamicLoad.Location = new System.Drawing.Point(186, 7);
            this.cbDynamicLoad.Name = "cbDynamicLoad";
            this.cbDynamicLoad.Size = new System.Drawing.Size(92, 17);
            this.cbDynamicLoad.TabIndex = 5;
            this.cbDynamicLoad.Text = "Dynamic Load";
            this.ttMain.SetToolTip(this.cbDynamicLoad, "Only load data for area being viewed dynamically. \r\nUsed to browse otherwise too" +
        " large data sets.\r\nNote that for database layers the query will need to be cons" +
        "tructed appropriately.");
            this.cbDynamicLoad.UseVisualStyleBackColor = true;
            this.cbDynamicLoad.CheckedChanged += new System.EventHandler(this.cbDynamicLoad_CheckedChanged);
            // 
            // cbPredefinedConnections
            // 
            this.cbPredefinedConnections.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbPredefinedConnections.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPredefinedConnections.FormattingEnabled = true;
            this.cbPredefinedConnections.Location = new System.Drawing.Point(286, 32);
            this.cbPredefinedConnections.Name = "cbPredefinedConnections";
            this.cbPredefinedConnections.Size = new System.Drawing.Size(280, 21);
            this.cbPredefinedConnections.TabIndex = 8;
            this.cbPredefinedConnections.SelectionChangeCommitted += new System.EventHandler(this.cbPredefinedConnections_SelectionChangeCommitted);
            // 
            // cbFitOnAutoLoad
            // 
            this.cbFitOnAutoLoad.AutoSize = true;
            this.cbFitOnAutoLoad.Location = new System.Drawing.Point(83, 7);
            this.cbFitOnAutoLoad.Name = "cbFitOnAutoLoad";
            this.cbFitOnAutoLoad.Size = new System.Drawing.Size(99, 17);
            this.cbFitOnAutoLoad.TabIndex = 4;
            this.cbFitOnAutoLoad.Text = "Fit on Autoload";
            this.ttMain.SetToolTip(this.cbFitOnAutoLoad, "Fit to all data in this layer when data is automatically loaded.\r\nNot Fit on Auto" +
        "load layers are not loaded in the background");
            this.cbFitOnAutoLoad.UseVisualStyleBackColor = true;
            this.cbFitOnAutoLoad.CheckedChanged += new System.EventHandler(this.cbFitOnAutoLoad_CheckedChanged);
            // 
            // cbAutoLoad
            // 
            this.cbAutoLoad.AutoSize = true;
            this.cbAutoLoad.Location = new System.Drawing.Point(4, 7);
            this.cbAutoLoad.Name = "cbAutoLoad";
            this.cbAutoLoad.Size = new System.Drawing.Size(69, 17);
            this.cbAutoLoad.TabIndex = 3;
            this.cbAutoLoad.Text = "Autoload";
            this.ttMain.SetToolTip(this.cbAutoLoad, "Load all data in this layer automatically when layer becomes visible.\r\nNote the" +
        " layer is only loaded when the current zoom level is in the display from and to" +
        " zoom levels of this layer.");
            this.cbAutoLoad.UseVisualStyleBackColor = true;
            this.cbAutoLoad.CheckedChanged += new System.EventHandler(this.cbAutoLoad_CheckedChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(86, 35);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(198, 13);
            this.label10.TabIndex = 7;
            this.label10.Text = "Choose predefined connection settings:";
            // 
            // cmdConnections
            // 
            this.cmdConnections.Location = new System.Drawing.Point(2, 30);
            this.cmdConnections.Name = "cmdConnections";
            this.cmdConnections.Size = new System.Drawing.Size(75, 23);
            this.cmdConnections.TabIndex = 6;
            this.cmdConnections.Text = "Connections";
            this.ttMain.SetToolTip(this.cmdConnections, "Manage shared connections for sub layers");
            this.cmdConnections.Click += new System.EventHandler(this.cmdConnections_Click);
            // 
            // cbLoader
            // 
            this.cbLoader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbLoader.DisplayMember = "Name";
            this.cbLoader.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLoader.FormattingEnabled = true;
            this.cbLoader.Location = new System.Drawing.Point(69, 21);
            this.cbLoader.Name = "cbLoader";
            this.cbLoader.Size = new System.Drawing.Size(505, 21);
            this.cbLoader.Sorted = true;
            this.cbLoader.TabIndex = 1;
            this.cbLoader.SelectedValueChanged += new System.EventHandler(this.cbLoader_SelectionChangeCommitted);
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(4, 24);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(63, 13);
            this.label31.TabIndex = 0;
            this.label31.Text = "Layer type:";
            // 
            // gbLoaderProperties
            // 
            this.gbLoaderProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbLoaderProperties.Location = new System.Drawing.Point(6, 61);
            this.gbLoaderProperties.Name = "gbLoaderProperties";
            this.gbLoaderProperties.Size = new System.Drawing.Size(569, 305);
            this.gbLoaderProperties.TabIndex = 2;
            this.gbLoaderProperties.TabStop = false;
            this.gbLoaderProperties.Text = "Settings";
            // 
            // tpStyling
            // 
            this.tpStyling.Controls.Add(this.tabStyling);
            this.tpStyling.Name = "tpStyling";
            this.tpStyling.Padding = new System.Windows.Forms.Padding(3);
            this.tpStyling.Size = new System.Drawing.Size(591, 451);
            this.tpStyling.Text = "Styling";
            this.tpStyling.Tooltip = "Colouring and styling";
            // 
            // tabStyling
            // 
            this.tabStyling.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabStyling.Location = new System.Drawing.Point(3, 3);
            this.tabStyling.Name = "tabStyling";
            this.tabStyling.SelectedTabPage = this.tpStylingBasic;
            this.tabStyling.Size = new System.Drawing.Size(585, 445);
            this.tabStyling.TabIndex = 0;
            this.tabStyling.TabPages.Add(this.tpStylingBasic);
            this.tabStyling.TabPages.Add(this.tpStylingImages);
            this.tabStyling.TabPages.Add(this.tpStylingLineImages);
            this.tabStyling.TabPages.Add(this.tpStylingGrid);
            this.tabStyling.TabPages.Add(this.tpSurfaces);
            // 
            // tpStylingBasic
            // 
            this.tpStylingBasic.Controls.Add(this.chkFillSelected);
            InitializeComponentPart2();
            InitializeComponentPart3();
            InitializeComponentPart4();
            InitializeComponentPart5();
        }

        #endregion
    }
}
