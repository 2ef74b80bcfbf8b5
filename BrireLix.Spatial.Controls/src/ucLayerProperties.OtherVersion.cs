/*
 * Builds a layer-properties panel from WinForms and DevExpress controls and fills its selection
 * lists when it is constructed. The loader and chart-type combo boxes get the built-in static
 * instances first, then one new instance of each matching public class found in assemblies named
 * in the application settings and in SceneManager.KnownLayerLoaders. The constructor also fills a
 * lookup of text-format codes, hooks click and tab-change handlers, and sets up drag-drop on a
 * grid view and six colour pickers. One JSSyntaxEditor instance is shared by several expression
 * editors. Each tab change hands it to the editor on the tab now shown. Counter buttons cycle
 * their captions through 0 to 3.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using BrireLix.Spatial.Controls.GridHelpers;
using BrireLix.Spatial.Controls.ScriptEditHelpers;
using BrireLix.Spatial.StoryBoard;
using BrireLix.Spatial.VU;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls
{
    [global::System.Drawing.ToolboxBitmap(typeof(global::BrireLix.Spatial.VU.SpatialVUScene), "LayerProperties.bmp")]
    public partial class ucLayerProperties : UserControl
    {
        /// <summary>
        /// Built in the constructor around filterGridView with MoveTheme as its callback, and kept
        /// in this field after construction.
        /// </summary>
        private global::BrireLix.Spatial.Controls.GridHelpers.DragDropHandler gridDragDropHandler;
        private global::BrireLix.Spatial.VU.ILayerLoader activeLayerLoader;
        /// <summary>
        /// Static, so the array and its loader objects are created once per AppDomain and shared by
        /// every instance of this control. PopulateLoaderLists adds these same objects, not copies,
        /// to each instance's loaderComboBox. Their order here is the order of the first entries in
        /// the combo box. Loaders found later by assembly scanning are appended after all of them.
        /// </summary>
        private static global::BrireLix.Spatial.VU.ILayerLoader[] DefaultLayerLoaders = new BrireLix.Spatial.VU.ILayerLoader[] { new global::BrireLix.Spatial.LayerLoaders.SqlLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.SqliteLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.SqliteTileLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.OracleLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.CsvLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.AvroFileLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.XyzLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.ShapeFileLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.MapFileLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.SurpacFileLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.DataminePointFileLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.DatamineStringFileLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.DatamineWireframeFileLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.DatamineBlockModelLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.DXFLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.DWGFileLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.DGNFileLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.GRDFileLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.MsAccessLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.ImageFileLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.DBaseFileDataLoader(), new global::BrireLix.Spatial.LayerLoaders.OleDBLayerLoader(), new global::BrireLix.Spatial.VU.JSLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.PSLayerLoader(), new global::BrireLix.Spatial.VU.NullLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.SVUFileLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.KmlFileLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.LandXmlLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.BingLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.GoogleLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.WebTileLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.OpenStreetMapsLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.WMSLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.SurferGridLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.ModelMakerPointFileLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.ModelMakerDTMFileLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.ExternalExcelLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.WhittleBlockModelLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.PostgreSQLLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.VDrawLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.OffFileLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.ObjFileLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.HsfFileLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.LasFileLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.LogASCIILayerLoader(), new global::BrireLix.Spatial.LayerLoaders.RowSetLayerLoader(), new global::BrireLix.Spatial.LayerLoaders.GeoJsonFileLayerLoader() };
        private bool suppressEvents = false;
        private global::BrireLix.Spatial.VU.Layer currentLayer = null;
        private bool isLoadingLayer = false;
        /// <summary>
        /// Static and shared like DefaultLayerLoaders. These two provider objects are always the
        /// first entries in chartTypeCombo, ahead of any providers found by scanning assemblies.
        /// </summary>
        private static global::BrireLix.Spatial.VU.IChartProvider[] DefaultChartProviders = new BrireLix.Spatial.VU.IChartProvider[] { new global::BrireLix.Spatial.VU.BarChartDisplay(), new global::BrireLix.Spatial.VU.PieChartDisplay() };
        private global::BrireLix.Spatial.VU.IChartProvider activeChartProvider;
        /// <summary>
        /// One editor instance for the whole control. RefreshSyntaxEditorTarget assigns it to
        /// whichever expression editor sits on the tab now selected. Editors that held it earlier
        /// keep their reference, because nothing clears them.
        /// </summary>
        private global::BrireLix.Spatial.Controls.ScriptEditHelpers.JSSyntaxEditor syntaxEditor = new global::BrireLix.Spatial.Controls.ScriptEditHelpers.JSSyntaxEditor();
        private global::System.ComponentModel.IContainer components;
        /// <summary>
        /// Top-level tab control. Its SelectedTabPage is the first thing RefreshSyntaxEditorTarget
        /// checks, and its SelectedPageChanged event is hooked to OnTabPageChanged in the
        /// constructor.
        /// </summary>
        private global::DevExpress.XtraTab.XtraTabControl mainTabs;
        private global::DevExpress.XtraTab.XtraTabPage generalTabPage;
        private global::DevExpress.XtraTab.XtraTabPage scriptTabPage;
        private global::System.Windows.Forms.NumericUpDown generalSpinOne;
        private global::System.Windows.Forms.Label generalLabelOne;
        private global::System.Windows.Forms.NumericUpDown generalSpinTwo;
        private global::System.Windows.Forms.Label generalLabelTwo;
        private global::System.Windows.Forms.Label generalLabelThree;
        private global::System.Windows.Forms.NumericUpDown generalSpinThree;
        private global::System.Windows.Forms.Label generalLabelFour;
        private global::System.Windows.Forms.NumericUpDown generalSpinFour;
        private global::System.Windows.Forms.Label generalLabelFive;
        private global::System.Windows.Forms.ToolTip tooltipHelper;
        private global::DevExpress.XtraTab.XtraTabPage dataTabPage;
        private global::System.Windows.Forms.Label dataLabelOne;
        private global::System.Windows.Forms.Label dataLabelTwo;
        private global::System.Windows.Forms.TextBox dataNameTextBox;
        private global::System.Windows.Forms.Label dataLabelThree;
        private global::System.Windows.Forms.Label dataLabelFour;
        private global::System.Windows.Forms.NumericUpDown dataSpinOne;
        /// <summary>
        /// Holds loader objects rather than strings. The shared defaults come first, then instances
        /// created by RegisterLoadersFrom, so the same type can appear more than once if it is
        /// registered twice.
        /// </summary>
        private global::System.Windows.Forms.ComboBox loaderComboBox;
        private global::System.Windows.Forms.Label loaderLabel;
        private global::System.Windows.Forms.CheckBox dataVisibleCheck;
        private global::System.Windows.Forms.NumericUpDown dataSpinTwo;
        private global::System.Windows.Forms.Label dataLabelFive;
        private global::DevExpress.XtraEditors.SimpleButton dataSaveButton;
        private global::DevExpress.XtraEditors.SimpleButton dataCancelButton;
        private global::DevExpress.XtraEditors.SimpleButton dataBrowseButton;
        private global::System.Windows.Forms.TextBox dataPathTextBox;
        private global::System.Windows.Forms.Label dataPathLabel;
        private global::System.Windows.Forms.ComboBox dataFormatComboBox;
        private global::System.Windows.Forms.Label dataFormatLabel;
        private global::System.Windows.Forms.ComboBox dataUnitComboBox;
        private global::System.Windows.Forms.Label dataUnitLabel;
        private global::DevExpress.XtraEditors.SimpleButton dataLoadButton;
        private global::System.Windows.Forms.TextBox dataFilterTextBox;
        private global::System.Windows.Forms.Label dataFilterLabel;
        private global::System.Windows.Forms.PictureBox dataPreviewPicture;
        private global::System.Windows.Forms.PictureBox dataIconPicture;
        private global::System.Windows.Forms.NumericUpDown dataSizeSpin;
        private global::System.Windows.Forms.Label dataSizeLabel;
        private global::System.Windows.Forms.Label dataOffsetLabel;
        private global::System.Windows.Forms.Label dataScaleLabel;
        private global::System.Windows.Forms.NumericUpDown dataScaleSpin;
        private global::System.Windows.Forms.Label dataScaleUnitLabel;
        private global::System.Windows.Forms.GroupBox dataOptionsGroup;
        private global::System.Windows.Forms.ComboBox dataOptionsCombo;
        private global::System.Windows.Forms.Label dataOptionsLabel;
        private global::System.Windows.Forms.CheckBox dataOptionOneCheck;
        private global::System.Windows.Forms.CheckBox dataOptionTwoCheck;
        private global::System.Windows.Forms.CheckBox dataOptionThreeCheck;
        private global::DevExpress.XtraTab.XtraTabPage scriptsTabPage;
        private global::System.Windows.Forms.Label scriptsLabel;
        private global::DevExpress.XtraTab.XtraTabPage scriptsSubPage;
        private global::System.Windows.Forms.Label scriptsSubLabel;
        /// <summary>
        /// Nested tab control. RefreshSyntaxEditorTarget checks its selection only when mainTabs is
        /// showing scriptsSubPage. It is hooked to OnTabPageChanged as well, so switching pages at
        /// this level also moves the shared syntax editor.
        /// </summary>
        private global::DevExpress.XtraTab.XtraTabControl scriptsTabControl;
        private global::DevExpress.XtraTab.XtraTabPage scriptsFirstPage;
        private global::DevExpress.XtraTab.XtraTabPage scriptsSecondPage;
        private global::DevExpress.XtraTab.XtraTabPage scriptsThirdPage;
        private global::System.Windows.Forms.Panel scriptsPanel;
        private global::System.Windows.Forms.CheckBox scriptsCheck;
        private global::System.Windows.Forms.NumericUpDown scriptsSpin;
        private global::System.Windows.Forms.Label scriptsLabelOne;
        private global::System.Windows.Forms.NumericUpDown scriptsSpinTwo;
        private global::System.Windows.Forms.Label scriptsLabelTwo;
        /// <summary>
        /// Holds IChartProvider objects: the two static defaults first, then any providers created
        /// by RegisterLoadersFrom.
        /// </summary>
        private global::System.Windows.Forms.ComboBox chartTypeCombo;
        private global::System.Windows.Forms.Label chartTypeLabel;
        private global::System.Windows.Forms.CheckBox chartCheckOne;
        private global::System.Windows.Forms.CheckBox chartCheckTwo;
        private global::System.Windows.Forms.Label chartLabelOne;
        private global::System.Windows.Forms.Label chartLabelTwo;
        private global::DevExpress.XtraEditors.SimpleButton chartButton;
        private global::System.Windows.Forms.DataGridView chartDataGrid;
        private global::DevExpress.XtraTab.XtraTabControl chartTabControl;
        private global::DevExpress.XtraTab.XtraTabPage chartTabPage;
        private global::System.Windows.Forms.NumericUpDown chartSpin;
        private global::System.Windows.Forms.Label chartLabel;
        private global::DevExpress.XtraEditors.SimpleButton chartButtonTwo;
        private global::System.Windows.Forms.ComboBox chartComboTwo;
        private global::System.Windows.Forms.Label chartLabelThree;
        private global::DevExpress.XtraTab.XtraTabPage chartSubPage;
        private global::DevExpress.XtraEditors.SimpleButton chartSubButton;
        private global::DevExpress.XtraTab.XtraTabControl chartNestedTabs;
        private global::DevExpress.XtraTab.XtraTabPage chartNestedPageOne;
        private global::DevExpress.XtraTab.XtraTabPage chartNestedPageTwo;
        private global::DevExpress.XtraTab.XtraTabPage chartNestedPageThree;
        private global::System.Windows.Forms.Label chartLabelFour;
        private global::System.Windows.Forms.Label chartLabelFive;
        private global::System.Windows.Forms.CheckBox chartCheckThree;
        private global::System.Windows.Forms.CheckBox chartCheckFour;
        private global::System.Windows.Forms.NumericUpDown chartSpinThree;
        private global::System.Windows.Forms.Label chartLabelSix;
        private global::DevExpress.XtraEditors.SimpleButton chartButtonThree;
        private global::DevExpress.XtraEditors.SimpleButton chartButtonFour;
        private global::DevExpress.XtraEditors.SimpleButton chartButtonFive;
        private global::System.Windows.Forms.TextBox chartTextBox;
        private global::System.Windows.Forms.Label chartLabelSeven;
        private global::System.Windows.Forms.ComboBox chartComboThree;
        private global::System.Windows.Forms.Label chartLabelEight;
        private global::System.Windows.Forms.ComboBox chartComboFour;
        private global::System.Windows.Forms.Label chartLabelNine;
        private global::DevExpress.XtraEditors.SimpleButton chartButtonSix;
        private global::System.Windows.Forms.TextBox chartTextBoxTwo;
        private global::System.Windows.Forms.Label chartLabelTen;
        private global::System.Windows.Forms.PictureBox chartPictureOne;
        private global::System.Windows.Forms.PictureBox chartPictureTwo;
        private global::System.Windows.Forms.TextBox chartTextBoxThree;
        private global::System.Windows.Forms.Label chartLabelEleven;
        private global::System.Windows.Forms.Label chartLabelTwelve;
        private global::System.Windows.Forms.Label chartLabelThirteen;
        private global::System.Windows.Forms.CheckBox chartCheckFive;
        private global::System.Windows.Forms.CheckBox chartCheckSix;
        private global::System.Windows.Forms.CheckBox chartCheckSeven;
        private global::DevExpress.XtraEditors.SimpleButton chartButtonSeven;
        private global::DevExpress.XtraEditors.SimpleButton chartButtonEight;
        private global::DevExpress.XtraEditors.SimpleButton chartButtonNine;
        private global::DevExpress.XtraEditors.SimpleButton chartButtonTen;
        private global::System.Windows.Forms.TextBox chartTextBoxFour;
        private global::System.Windows.Forms.TextBox chartTextBoxFive;
        private global::System.Windows.Forms.Label chartLabelFourteen;
        private global::System.Windows.Forms.Label chartLabelFifteen;
        private global::System.Windows.Forms.PictureBox chartPictureThree;
        private global::System.Windows.Forms.PictureBox chartPictureFour;
        private global::System.Windows.Forms.NumericUpDown chartSpinFour;
        private global::System.Windows.Forms.Label chartLabelSixteen;
        private global::System.Windows.Forms.Label chartLabelSeventeen;
        private global::System.Windows.Forms.NumericUpDown chartSpinFive;
        private global::DevExpress.XtraTab.XtraTabControl layersTabControl;
        private global::DevExpress.XtraTab.XtraTabPage layersPageOne;
        private global::DevExpress.XtraTab.XtraTabPage layersPageTwo;
        private global::System.Windows.Forms.NumericUpDown layersSpin;
        private global::DevExpress.XtraTab.XtraTabPage layersPageThree;
        private global::System.Windows.Forms.Label layersLabel;
        private global::DevExpress.XtraEditors.SimpleButton layersButtonOne;
        private global::DevExpress.XtraEditors.SimpleButton layersButtonTwo;
        private global::DevExpress.XtraTab.XtraTabPage projectionTabPage;
        private global::BrireLix.Spatial.Controls.ucLayerProjection projectionControl;
        private global::System.Windows.Forms.Panel projectionPanelOne;
        private global::System.Windows.Forms.Panel projectionPanelTwo;
        private global::System.Windows.Forms.CheckBox projectionCheck;
        private global::DevExpress.XtraEditors.SimpleButton projectionButtonOne;
        private global::DevExpress.XtraEditors.SimpleButton projectionButtonTwo;
        private global::DevExpress.XtraEditors.SimpleButton projectionButtonThree;
        private global::DevExpress.XtraEditors.ZoomTrackBarControl projectionZoomTrack;
        private global::System.Windows.Forms.Label projectionLabelOne;
        private global::System.Windows.Forms.NumericUpDown projectionSpinOne;
        private global::System.Windows.Forms.Label projectionLabelTwo;
        private global::System.Windows.Forms.NumericUpDown projectionSpinTwo;
        private global::System.Windows.Forms.Label projectionLabelThree;
        private global::System.Windows.Forms.CheckBox projectionCheckTwo;
        private global::System.Windows.Forms.Label projectionLabelFour;
        private global::DevExpress.XtraEditors.SimpleButton projectionButtonFour;
        private global::System.Windows.Forms.CheckBox projectionCheckThree;
        private global::System.Windows.Forms.NumericUpDown projectionSpinThree;
        private global::System.Windows.Forms.Label projectionLabelFive;
        private global::DevExpress.XtraTab.XtraTabPage transformTabPage;
        private global::BrireLix.Spatial.Controls.ucTransformGroup transformGroupControl;
        private global::DevExpress.XtraTab.XtraTabPage extraTabPage;
        private global::System.Windows.Forms.CheckBox extraCheck;
        /// <summary>
        /// Its DataSource is set by PopulateTextFormats to a list of caption and code pairs.
        /// </summary>
        private global::DevExpress.XtraEditors.LookUpEdit lookUpLayerType;
        private global::System.Windows.Forms.Label extraLabel;
        private global::System.Windows.Forms.TextBox extraTextBox;
        private global::System.Windows.Forms.CheckBox extraCheckTwo;
        private global::DevExpress.XtraTab.XtraTabPage extraSubPage;
        private global::System.Windows.Forms.Label extraSubLabel;
        private global::System.Windows.Forms.NumericUpDown extraSpin;
        private global::System.Windows.Forms.Label extraSubLabelTwo;
        private global::DevExpress.XtraEditors.SimpleButton extraButton;
        private global::System.Windows.Forms.NumericUpDown extraSpinTwo;
        private global::System.Windows.Forms.Label extraLabelThree;
        private global::System.Windows.Forms.NumericUpDown extraSpinThree;
        private global::System.Windows.Forms.Label extraLabelFour;
        private global::System.Windows.Forms.NumericUpDown extraSpinFour;
        private global::System.Windows.Forms.Label extraLabelFive;
        private global::DevExpress.XtraEditors.SimpleButton extraButtonTwo;
        private global::DevExpress.XtraEditors.SimpleButton extraButtonThree;
        private global::DevExpress.XtraEditors.ColorPickEdit colorPickOne;
        private global::DevExpress.XtraEditors.ColorPickEdit colorPickTwo;
        private global::DevExpress.XtraEditors.ColorPickEdit colorPickThree;
        private global::DevExpress.XtraEditors.ColorPickEdit colorPickFour;
        private global::DevExpress.XtraGrid.GridControl colorGrid;
        private global::DevExpress.XtraGrid.Views.Grid.GridView colorGridView;
        private global::DevExpress.XtraGrid.Columns.GridColumn colorColumnOne;
        private global::DevExpress.XtraGrid.Columns.GridColumn colorColumnTwo;
        private global::DevExpress.XtraEditors.Repository.RepositoryItemColorPickEdit colorRepository;
        private global::DevExpress.XtraGrid.GridControl colorGridTwo;
        private global::DevExpress.XtraGrid.Views.Grid.GridView colorGridViewTwo;
        private global::DevExpress.XtraGrid.Columns.GridColumn colorColumnThree;
        private global::DevExpress.XtraGrid.Columns.GridColumn colorColumnFour;
        private global::DevExpress.XtraEditors.Repository.RepositoryItemColorPickEdit colorRepositoryTwo;
        private global::DevExpress.XtraEditors.SimpleButton colorButtonOne;
        private global::DevExpress.XtraEditors.SimpleButton colorButtonTwo;
        private global::DevExpress.XtraEditors.SimpleButton colorButtonThree;
        private global::DevExpress.XtraEditors.SimpleButton colorButtonFour;
        private global::DevExpress.XtraEditors.SimpleButton colorButtonFive;
        private global::DevExpress.XtraEditors.SimpleButton colorButtonSix;
        private global::System.Windows.Forms.GroupBox colorGroup;
        private global::DevExpress.XtraEditors.SimpleButton colorButtonSeven;
        private global::System.Windows.Forms.PictureBox colorPicture;
        private global::System.Windows.Forms.Label colorLabel;
        private global::DevExpress.XtraEditors.SimpleButton colorButtonEight;
        private global::DevExpress.XtraTab.XtraTabPage eventsTabPage;
        /// <summary>
        /// Receives the shared syntaxEditor when mainTabs shows eventsTabPage.
        /// </summary>
        private global::BrireLix.Spatial.Controls.ucEventScripts eventScriptsControl;
        private global::System.Windows.Forms.Panel eventsPanel;
        private global::System.Windows.Forms.CheckBox eventsCheckOne;
        private global::System.Windows.Forms.CheckBox eventsCheckTwo;
        private global::DevExpress.XtraTab.XtraTabPage eventsPage;
        private global::System.Windows.Forms.NumericUpDown eventsSpin;
        private global::System.Windows.Forms.Label eventsLabel;
        private global::System.Windows.Forms.CheckBox eventsCheck;
        private global::DevExpress.XtraTab.XtraTabPage styleTabPage;
        private global::System.Windows.Forms.ComboBox styleCombo;
        private global::System.Windows.Forms.Label styleLabelOne;
        private global::System.Windows.Forms.Label styleLabelTwo;
        private global::System.Windows.Forms.NumericUpDown styleSpinOne;
        private global::System.Windows.Forms.Label styleLabelThree;
        private global::System.Windows.Forms.NumericUpDown styleSpinTwo;
        private global::System.Windows.Forms.Label styleLabelFour;
        private global::System.Windows.Forms.Label styleLabelFive;
        private global::System.Windows.Forms.CheckBox styleCheck;
        private global::System.Windows.Forms.Panel stylePanel;
        private global::DevExpress.XtraGrid.GridControl styleGridControl;
        private global::DevExpress.XtraGrid.Views.Grid.GridView styleGridView;
        private global::DevExpress.XtraEditors.Repository.RepositoryItemColorPickEdit styleColorRepository;
        private global::DevExpress.XtraGrid.Columns.GridColumn styleColumn;
        private global::DevExpress.XtraEditors.SimpleButton styleButtonOne;
        private global::DevExpress.XtraEditors.SimpleButton styleButtonTwo;
        private global::DevExpress.XtraEditors.SimpleButton styleButtonThree;
        private global::DevExpress.XtraEditors.SimpleButton styleButtonFour;
        private global::DevExpress.XtraEditors.SimpleButton styleButtonFive;
        private global::DevExpress.XtraEditors.SimpleButton styleButtonSix;
        private global::DevExpress.XtraEditors.SimpleButton styleButtonSeven;
        private global::System.Windows.Forms.ComboBox styleComboTwo;
        private global::System.Windows.Forms.Label styleLabelSix;
        private global::System.Windows.Forms.CheckBox styleCheckTwo;
        private DevExpress.XtraSplashScreen.SplashScreenManager splashManager;
        private global::DevExpress.XtraEditors.SimpleButton splashButton;
        private global::DevExpress.XtraEditors.ColorPickEdit splashColorPick;
        private global::System.Windows.Forms.Label splashLabelOne;
        private global::System.Windows.Forms.NumericUpDown splashSpin;
        private global::System.Windows.Forms.Label splashLabelTwo;
        private global::DevExpress.XtraEditors.SimpleButton splashButtonTwo;
        private global::DevExpress.XtraEditors.SimpleButton splashButtonThree;
        private global::DevExpress.XtraEditors.SimpleButton splashButtonFour;
        private global::System.Windows.Forms.Label splashLabelThree;
        private global::System.Windows.Forms.Label splashLabelFour;
        private global::DevExpress.XtraEditors.SimpleButton splashButtonFive;
        private global::System.Windows.Forms.GroupBox splashGroup;
        /// <summary>
        /// splashButtonSix through splashButtonFourteen are the nine buttons that
        /// WireNavigationClicks hooks to CycleButtonText, so each caption is treated as a counter.
        /// </summary>
        private global::DevExpress.XtraEditors.SimpleButton splashButtonSix;
        private global::DevExpress.XtraEditors.SimpleButton splashButtonSeven;
        private global::DevExpress.XtraEditors.SimpleButton splashButtonEight;
        private global::DevExpress.XtraEditors.SimpleButton splashButtonNine;
        private global::DevExpress.XtraEditors.SimpleButton splashButtonTen;
        private global::DevExpress.XtraEditors.SimpleButton splashButtonEleven;
        private global::DevExpress.XtraEditors.SimpleButton splashButtonTwelve;
        private global::DevExpress.XtraEditors.SimpleButton splashButtonThirteen;
        private global::DevExpress.XtraEditors.SimpleButton splashButtonFourteen;
        private global::System.Windows.Forms.CheckBox splashCheckOne;
        private global::System.Windows.Forms.CheckBox splashCheckTwo;
        private global::DevExpress.XtraEditors.SimpleButton splashButtonFifteen;
        private global::System.Windows.Forms.GroupBox splashGroupTwo;
        private global::DevExpress.XtraEditors.ColorPickEdit splashColorPickTwo;
        internal global::System.Windows.Forms.Label masterLabel;
        internal global::System.Windows.Forms.NumericUpDown masterSpin;
        private global::System.Windows.Forms.NumericUpDown fontSpinOne;
        private global::System.Windows.Forms.Label fontLabelOne;
        private global::System.Windows.Forms.ComboBox fontComboOne;
        private global::System.Windows.Forms.NumericUpDown fontSpinTwo;
        private global::System.Windows.Forms.Label fontLabelTwo;
        private global::System.Windows.Forms.Label fontLabelThree;
        private global::System.Windows.Forms.Label fontLabelFour;
        private global::System.Windows.Forms.Label fontLabelFive;
        private global::System.Windows.Forms.ComboBox fontComboTwo;
        internal global::System.Windows.Forms.Label fontLabelSix;
        internal global::System.Windows.Forms.NumericUpDown fontSpinThree;
        private global::System.Windows.Forms.Label fontLabelSeven;
        private global::System.Windows.Forms.NumericUpDown fontSpinFour;
        private global::System.Windows.Forms.Label fontLabelEight;
        private global::DevExpress.XtraTab.XtraTabPage fontTabPage;
        private global::System.Windows.Forms.ComboBox fontComboThree;
        private global::System.Windows.Forms.Label fontLabelNine;
        private global::System.Windows.Forms.ComboBox fontComboFour;
        private global::System.Windows.Forms.Label fontLabelTen;
        private global::DevExpress.XtraEditors.SimpleButton fontButtonOne;
        private global::DevExpress.XtraEditors.SimpleButton fontButtonTwo;
        private global::DevExpress.XtraEditors.Repository.RepositoryItemTextEdit fontTextEdit;
        private global::System.Windows.Forms.ContextMenuStrip contextMenu;
        private global::System.Windows.Forms.ToolStripMenuItem contextItemOne;
        private global::System.Windows.Forms.ToolStripMenuItem contextItemTwo;
        private global::DevExpress.XtraGrid.GridControl filterGrid;
        /// <summary>
        /// The view that gridDragDropHandler is built around in the constructor.
        /// </summary>
        private global::DevExpress.XtraGrid.Views.Grid.GridView filterGridView;
        private global::DevExpress.XtraGrid.Columns.GridColumn filterColumn;
        /// <summary>
        /// Used as the only storage for CurrentThemeName. The property reads and writes this
        /// label's Text directly.
        /// </summary>
        private global::System.Windows.Forms.Label currentThemeLabel;
        private global::DevExpress.XtraEditors.SimpleButton themeButton;
        /// <summary>
        /// expressionEditOne to expressionEditFour, expressionEdit and propertyExpressionEdit each
        /// receive the shared syntaxEditor when their tab is the selected one, as mapped in
        /// RefreshSyntaxEditorTarget.
        /// </summary>
        private global::BrireLix.Spatial.Controls.UserControls.ucDataExpressionEdit expressionEditOne;
        private global::BrireLix.Spatial.Controls.UserControls.ucDataExpressionEdit expressionEditTwo;
        private global::BrireLix.Spatial.Controls.UserControls.ucDataExpressionEdit expressionEditThree;
        private global::BrireLix.Spatial.Controls.UserControls.ucDataExpressionEdit expressionEditFour;
        private global::DevExpress.XtraTab.XtraTabPage expressionTabPage;
        private global::BrireLix.Spatial.Controls.UserControls.ucDataExpressionEdit expressionEdit;
        private global::DevExpress.XtraEditors.SimpleButton expressionButtonOne;
        private global::DevExpress.XtraEditors.SimpleButton expressionButtonTwo;
        private global::System.Windows.Forms.NumericUpDown expressionSpinOne;
        private global::System.Windows.Forms.Label expressionLabelOne;
        private global::System.Windows.Forms.NumericUpDown expressionSpinTwo;
        private global::System.Windows.Forms.Label expressionLabelTwo;
        private global::System.Windows.Forms.NumericUpDown expressionSpinThree;
        private global::System.Windows.Forms.Label expressionLabelThree;
        private global::System.Windows.Forms.NumericUpDown expressionSpinFour;
        private global::System.Windows.Forms.Label expressionLabelFour;
        private global::System.Windows.Forms.Label expressionLabelFive;
        private global::DevExpress.XtraEditors.SimpleButton expressionButtonThree;
        private global::DevExpress.XtraEditors.SimpleButton expressionButtonFour;
        private global::System.Windows.Forms.NumericUpDown expressionSpinFive;
        private global::System.Windows.Forms.NumericUpDown expressionSpinSix;
        private global::System.Windows.Forms.NumericUpDown expressionSpinSeven;
        private global::System.Windows.Forms.NumericUpDown expressionSpinEight;
        private global::System.Windows.Forms.DataGridViewTextBoxColumn gridTextColumnOne;
        private global::System.Windows.Forms.DataGridViewImageColumn gridImageColumn;
        private global::System.Windows.Forms.DataGridViewTextBoxColumn gridTextColumnTwo;
        private global::System.Windows.Forms.DataGridViewTextBoxColumn gridTextColumnThree;
        private global::System.Windows.Forms.CheckBox optionCheckOne;
        private global::System.Windows.Forms.CheckBox optionCheckTwo;
        private global::System.Windows.Forms.CheckBox optionCheckThree;
        private global::System.Windows.Forms.CheckBox optionCheckFour;
        private global::System.Windows.Forms.CheckBox optionCheckFive;
        private global::DevExpress.XtraTab.XtraTabPage propertyTabPage;
        private global::DevExpress.XtraVerticalGrid.PropertyGridControl propertyGrid;
        private global::DevExpress.XtraVerticalGrid.PropertyDescriptionControl propertyDescription;
        private global::System.Windows.Forms.CheckBox propertyCheck;
        private global::BrireLix.Spatial.Controls.UserControls.ucDataExpressionEdit propertyExpressionEdit;
        private global::DevExpress.XtraTab.XtraTabPage innerTabPage;
        private global::DevExpress.XtraTab.XtraTabControl innerTabControl;
        private global::DevExpress.XtraTab.XtraTabPage innerTabPageTwo;
        private global::DevExpress.XtraGrid.GridControl innerGrid;
        private global::DevExpress.XtraGrid.Views.Grid.GridView drapeGridView;
        private global::DevExpress.XtraGrid.Columns.GridColumn innerColumnOne;
        private global::DevExpress.XtraGrid.Columns.GridColumn innerColumnTwo;
        private global::DevExpress.XtraGrid.Columns.GridColumn innerColumnThree;
        private global::DevExpress.XtraGrid.Columns.GridColumn innerColumnFour;
        private global::DevExpress.XtraGrid.Columns.GridColumn innerColumnFive;
        private global::DevExpress.XtraGrid.Columns.GridColumn innerColumnSix;
        private global::DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit memoEditor;

        /// <summary>
        /// Copy of mainTabs.TabPages taken once in the constructor. Pages added to or removed from
        /// mainTabs later are not reflected here.
        /// </summary>
        private List<XtraTabPage> tabPages = new List<XtraTabPage>();
        private string storedTextOne = string.Empty;
        private string storedTextTwo = string.Empty;
        private string storedTextThree = string.Empty;
        private string storedTextFour = string.Empty;
        private string storedTextFive = string.Empty;

        /// <summary>
        /// The order of steps matters. The control fields must exist before any event is hooked.
        /// The default loaders must be added before the scanned ones so they lead the lists. The
        /// syntax editor is attached last, once the tab controls are in their initial state.
        /// </summary>
        public ucLayerProperties()
        {
            // Every control field used below must be assigned by this call. Otherwise the first
            // access, mainTabs.TabPages, throws NullReferenceException.
            InitializeComponent();
            // AddRange copies the page references that exist at this moment into the tabPages
            // list.
            tabPages.AddRange(mainTabs.TabPages);

            // Both tab levels share one handler, so a page change at either level re-runs
            // RefreshSyntaxEditorTarget.
            mainTabs.SelectedPageChanged += OnTabPageChanged;
            scriptsTabControl.SelectedPageChanged += OnTabPageChanged;
            // Hooks the counter buttons before any loader scanning, so a failure further down
            // cannot leave these buttons unhooked.
            WireNavigationClicks();

            // Adds the static defaults before any scanned types, so defaults always occupy the
            // first positions in both combo boxes.
            PopulateLoaderLists();

            // Each entry is passed to Assembly.LoadFrom as a path. If the setting itself is null,
            // this foreach throws outside the try block below, and the exception escapes the
            // constructor.
            foreach (string s in global::BrireLix.Spatial.Controls.Properties.Settings.Default.KnownLoaderDlls)
            {
                // Any exception in the try is swallowed: a missing file, a bad image, or a type
                // without a public parameterless constructor. In that last case the scan stops
                // partway, but entries already added to the combo boxes stay. The loop then moves
                // on to the next path.
                try
                {
                    // LoadFrom resolves a relative path against the current working directory.
                    // Listing the same path twice registers its types twice.
                    Assembly a = Assembly.LoadFrom(s);
                    RegisterLoadersFrom(a);
                }
                catch (Exception)
                {
                }
            }
            // Unlike the settings loop, this loop has no try, so an exception from
            // RegisterLoadersFrom here propagates out of the constructor. An assembly that also
            // appears in the settings list contributes its types a second time.
            foreach (Assembly a in global::BrireLix.Spatial.VU.SceneManager.KnownLayerLoaders)
            {
                RegisterLoadersFrom(a);
            }

            // Fills lookUpLayerType's data source. This step does not depend on the loader lists.
            PopulateTextFormats();

            // Requires styleCombo to already hold at least two items. With fewer, setting
            // SelectedIndex to 1 throws ArgumentOutOfRangeException.
            styleCombo.SelectedIndex = 1;
            // Creates the handler once and stores it in gridDragDropHandler.
            gridDragDropHandler = new DragDropHandler(filterGridView, MoveTheme);

            // Item images in contextMenu are scaled to 16 by 16 pixels.
            contextMenu.ImageScalingSize = new System.Drawing.Size(16, 16);

            // Applied to all six ColorPickEdit fields, one call per picker.
            WireColourPickDragDrop(splashColorPickTwo);
            WireColourPickDragDrop(colorPickTwo);
            WireColourPickDragDrop(colorPickOne);
            WireColourPickDragDrop(colorPickFour);
            WireColourPickDragDrop(colorPickThree);
            WireColourPickDragDrop(splashColorPick);

            // No tab change has fired yet, so this call attaches the shared syntax editor to the
            // editor on whichever tabs are selected at startup.
            RefreshSyntaxEditorTarget();
        }

        /// <summary>
        /// Only the nine splash buttons named below are hooked. Each gets the same handler, and the
        /// handler works out which button was clicked from sender.
        /// </summary>
        private void WireNavigationClicks()
        {
            // Each subscription adds a handler. Calling this method a second time would make one
            // click advance a button's counter twice.
            splashButtonSix.Click += CycleButtonText;
            splashButtonEight.Click += CycleButtonText;
            splashButtonTwelve.Click += CycleButtonText;
            splashButtonTen.Click += CycleButtonText;
            splashButtonThirteen.Click += CycleButtonText;
            splashButtonEleven.Click += CycleButtonText;
            splashButtonFourteen.Click += CycleButtonText;
            splashButtonNine.Click += CycleButtonText;
            splashButtonSeven.Click += CycleButtonText;
        }

        /// <summary>
        /// Builds a fresh list of 17 entries each time it runs and replaces the lookup's DataSource
        /// with it. Entries are kept in the order added.
        /// </summary>
        private void PopulateTextFormats()
        {
            // Each TextFormatItem pairs a readable caption with a short code string, such as
            // "Layer Name" with "LN".
            var items = new List<TextFormatItem>();

            items.Add(new TextFormatItem("Extents", "BB"));
            items.Add(new TextFormatItem("Feature Count", "FC"));
            items.Add(new TextFormatItem("Feature Index", "FI"));
            items.Add(new TextFormatItem("Rows", "Row"));
            items.Add(new TextFormatItem("Row Count", "RC"));
            items.Add(new TextFormatItem("Column Count", "CC"));
            items.Add(new TextFormatItem("Layer Name", "LN"));
            items.Add(new TextFormatItem("Layer Data Source", "LS"));
            items.Add(new TextFormatItem("Loader", "Loader"));
            items.Add(new TextFormatItem("Scene Animation Frame Number", "FR"));
            items.Add(new TextFormatItem("Scene Animation Directory", "AD"));
            items.Add(new TextFormatItem("Scene Animation Number of Frames", "NF"));
            // This caption appears twice in the list, with the codes "Variable" and "!". The two
            // entries can be told apart only by their code.
            items.Add(new TextFormatItem("Simulation Variable", "Variable"));
            items.Add(new TextFormatItem("Simulation Year", "Year"));
            items.Add(new TextFormatItem("Simulation Variable", "!"));
            items.Add(new TextFormatItem("Storyboard Date Time", "Date"));
            items.Add(new TextFormatItem("Vector Layer Type", "Type"));

            // Assigning DataSource replaces any earlier list rather than adding to it.
            lookUpLayerType.Properties.DataSource = items;
        }

        /// <summary>
        /// Not hooked to any event in the constructor. When it does run, it applies the loader
        /// selection first and then moves the syntax editor. So the loader selection is already
        /// applied by the time the editor is reattached.
        /// </summary>
        private void OnTabSelectionChanged(object sender, EventArgs e)
        {
            // Runs before RefreshSyntaxEditorTarget, which reads only the tab selection and none
            // of the loader state.
            ApplyLoaderSelection();
            RefreshSyntaxEditorTarget();
        }

        /// <summary>
        /// Checks mainTabs first and, for scriptsSubPage only, the nested scriptsTabControl. It
        /// assigns syntaxEditor to at most one editor per call. When no branch matches, nothing
        /// changes, and the editor stays where it was last attached.
        /// </summary>
        private void RefreshSyntaxEditorTarget()
        {
            // A direct reference comparison against the page fields, so only these exact page
            // objects match.
            if (mainTabs.SelectedTabPage == scriptTabPage)
            {
                expressionEditFour.SyntaxEditor = syntaxEditor;
            }
            else if (mainTabs.SelectedTabPage == scriptsSubPage)
            {
                // Reached only while mainTabs shows scriptsSubPage. The nested pages are tested in
                // this order, and the first match wins.
                if (scriptsTabControl.SelectedTabPage == scriptsFirstPage)
                {
                    // Assigning does not detach syntaxEditor from the editor that last held it.
                    // Several editors can end up holding the same instance.
                    expressionEditOne.SyntaxEditor = syntaxEditor;
                }
                else if (scriptsTabControl.SelectedTabPage == expressionTabPage)
                {
                    // expressionTabPage, styleTabPage and extraSubPage are matched here only when
                    // they are the selected page of scriptsTabControl.
                    expressionEdit.SyntaxEditor = syntaxEditor;
                }
                else if (scriptsTabControl.SelectedTabPage == styleTabPage)
                {
                    propertyExpressionEdit.SyntaxEditor = syntaxEditor;
                }
                else if (scriptsTabControl.SelectedTabPage == scriptsSecondPage)
                {
                    expressionEditTwo.SyntaxEditor = syntaxEditor;
                }
                else if (scriptsTabControl.SelectedTabPage == extraSubPage)
                {
                    expressionEditThree.SyntaxEditor = syntaxEditor;
                }
            }
            else if (mainTabs.SelectedTabPage == eventsTabPage)
            {
                // A page change at the nested level while mainTabs shows this page still lands
                // here, because OnTabPageChanged always re-runs the whole check.
                eventScriptsControl.SyntaxEditor = syntaxEditor;
            }
        }

        /// <summary>
        /// Shared by mainTabs and scriptsTabControl. The event arguments are ignored, and the
        /// target is recomputed from the current selections.
        /// </summary>
        private void OnTabPageChanged(object sender, TabPageChangedEventArgs e)
        {
            RefreshSyntaxEditorTarget();
        }

        /// <summary>
        /// Called once from the constructor, before any assembly scanning.
        /// </summary>
        private void PopulateLoaderLists()
        {
            // Adds the shared static instances themselves, so state kept on a loader object is
            // visible to every ucLayerProperties instance.
            loaderComboBox.Items.AddRange(DefaultLayerLoaders);
            chartTypeCombo.Items.AddRange(DefaultChartProviders);
        }

        /// <summary>
        /// Adds one new instance of each public non-abstract class in the assembly that implements one of the
        /// two interfaces. Every matching type needs a public parameterless constructor, because
        /// Activator.CreateInstance otherwise throws. That exception reaches the caller and stops
        /// the scan of the remaining types.
        /// </summary>
        private void RegisterLoadersFrom(Assembly a)
        {
            // GetExportedTypes returns only types visible outside the assembly, including public
            // nested types of public types.
            foreach (Type t in a.GetExportedTypes())
            {
                // The else-if means a class implementing both interfaces is added only to
                // loaderComboBox. IsClass rules out interfaces and structs, and IsAbstract rules
                // out abstract bases that cannot be instantiated.
                if (typeof(ILayerLoader).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract)
                {
                    // Every call creates a new instance, so the same type found through two
                    // assemblies or two scans appears as separate entries.
                    loaderComboBox.Items.Add(Activator.CreateInstance(t));
                }
                else if (typeof(IChartProvider).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract)
                {
                    chartTypeCombo.Items.Add(Activator.CreateInstance(t));
                }
            }
        }

        /// <summary>
        /// Treats the button caption as a counter that steps through 0, 1, 2, 3 and back to 0. For
        /// example, "3" becomes 4 % 4 = 0, and "1" becomes "2".
        /// </summary>
        private void CycleButtonText(object sender, EventArgs e)
        {
            // A direct cast. It throws InvalidCastException if the handler is ever hooked to
            // something that is not a SimpleButton.
            var btn = (SimpleButton)sender;
            int n = 0;
            // TryParse sets n to 0 when the text is empty or not a number. That text therefore
            // advances to "1" on the first click. The return value is ignored.
            int.TryParse(btn.Text, out n);
            // Pre-increment and then modulo 4. "7" gives 8 % 4 = 0. "2147483647" wraps to
            // int.MinValue in the default unchecked context and gives 0. A negative caption such
            // as "-6" gives -5 % 4 = -1, because C#'s % keeps the sign of the left operand.
            n = ++n % 4;
            // The new value is stored only in the caption. The next click reads it back from
            // there.
            btn.Text = n.ToString();
        }

        /// <summary>
        /// Has no backing field. The value lives entirely in currentThemeLabel.Text, so reading
        /// returns whatever that label is displaying.
        /// </summary>
        public string CurrentThemeName
        {
            get
            {
                // Anything else that changes currentThemeLabel.Text also changes what this getter
                // returns.
                return currentThemeLabel.Text;
            }
            set
            {
                // Setting the name updates the label shown to the user at once.
                currentThemeLabel.Text = value;
            }
        }
    }
}
