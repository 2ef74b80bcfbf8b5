/*
 * Sets up a settings control for a layer. After the designer creates the controls, the constructor
 * fills the loader and chart-type combo boxes. It adds built-in entries first, then an instance of
 * every exported class that implements ILayerLoader or IChartProvider in assemblies named in the
 * settings or registered with SceneManager. It also fills the label format lookup and wires the
 * tab and drag events. One JavaScript syntax editor is shared by the expression editors and is
 * handed to whichever one sits on the visible page each time the main or thematic tab changes;
 * every main tab change first calls SaveLoader. Any failure during setup after InitializeComponent
 * is logged and shown instead of thrown.
 */
using BrireLix.Spatial.Controls.GridHelpers;
using BrireLix.Spatial.VU;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using static BrireLix.Spatial.VU.LayerTheme;

namespace BrireLix.Spatial.Controls
{
    [ToolboxBitmap(typeof(SpatialVUScene), "LayerProperties.bmp")]
    public partial class ucLayerProperties : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Held in a field so the drag handler created in the constructor stays referenced for as
        /// long as the control does.
        /// </summary>
        GridHelpers.DragDropHandler themeDragDrop;
        /// <summary>
        /// One editor instance serves the whole control; SetSyntaxEditor assigns this same object
        /// to the expression control on the current page, so the expression editors take turns with
        /// it rather than each having their own.
        /// </summary>
        ScriptEditHelpers.JSSyntaxEditor syntaxEditor = new ScriptEditHelpers.JSSyntaxEditor();
        /// <summary>
        /// Separate list filled once in the constructor with the main tab pages the designer built;
        /// later additions to or removals from tabMain.TabPages do not change its contents.
        /// </summary>
        List<DevExpress.XtraTab.XtraTabPage> allTabs = new List<DevExpress.XtraTab.XtraTabPage>();
        private ILayerLoader originalLoader = null;          //for change detection when deciding to reload
        private string originalLoaderName = "";              //ditto
        private string originalGeoColumns = "";              //ditto
        private string originalProjection = "";              //ditto
        private string originalInputTx = "";                //ditto
        private bool wasDisplay = false;
        private string currentCustomConnectionString = "";
     
        /// <summary>
        /// Layer whose settings this control edits; the theme drag callback reads _Layer.Themes
        /// when a drop happens, so this must be assigned before the user can drag a theme row.
        /// </summary>
        private Layer _Layer;
        private bool autoSelecting = false;
        private IChartProvider currentChartProvider = null;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraTab.XtraTabControl tabMain;
        private DevExpress.XtraTab.XtraTabPage tpGeneral;
        private DevExpress.XtraTab.XtraTabPage tpText;
        private System.Windows.Forms.NumericUpDown numScaleTo;
        private System.Windows.Forms.Label lblDisplayTo;
        private System.Windows.Forms.NumericUpDown numScaleFrom;
        private System.Windows.Forms.Label lblDisplayFrom;
        private System.Windows.Forms.Label lblFontExample;
        private System.Windows.Forms.NumericUpDown numTextScaleTo;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.NumericUpDown numTextScaleFrom;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ToolTip ttMain;
        private DevExpress.XtraTab.XtraTabPage tpData;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label lblDimension;
        private System.Windows.Forms.NumericUpDown numDimension;
        private System.Windows.Forms.ComboBox cbLoader;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.NumericUpDown numericUpDown1;
        private System.Windows.Forms.Label label34;
        private DevExpress.XtraEditors.SimpleButton button10;
        private DevExpress.XtraEditors.SimpleButton button11;
        private DevExpress.XtraEditors.SimpleButton button12;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.ComboBox comboBox2;
        private System.Windows.Forms.Label label37;
        private DevExpress.XtraEditors.SimpleButton button13;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.NumericUpDown numBW;
        private System.Windows.Forms.Label label56;
        private System.Windows.Forms.Label label55;
        private System.Windows.Forms.Label label57;
        private System.Windows.Forms.NumericUpDown numPadding;
        private System.Windows.Forms.Label label58;
        private System.Windows.Forms.GroupBox gbLoaderProperties;
        private System.Windows.Forms.ComboBox cbPredefinedConnections;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.CheckBox cbDynamicLoad;
        private System.Windows.Forms.CheckBox cbFitOnAutoLoad;
        private System.Windows.Forms.CheckBox cbAutoLoad;
        private DevExpress.XtraTab.XtraTabPage tpStyling;
        private System.Windows.Forms.Label label1;
        private DevExpress.XtraTab.XtraTabPage tpThematics;
        private System.Windows.Forms.Label label15;
        private DevExpress.XtraTab.XtraTabControl tabThematics;
        private DevExpress.XtraTab.XtraTabPage tpColours;
        private DevExpress.XtraTab.XtraTabPage tpImages;
        private DevExpress.XtraTab.XtraTabPage tpThemeCharts;
        private System.Windows.Forms.Panel pnlSettings;
        private System.Windows.Forms.CheckBox chkChartVisible;
        private System.Windows.Forms.NumericUpDown numChartHeight;
        private System.Windows.Forms.Label label53;
        private System.Windows.Forms.NumericUpDown numChartWidth;
        private System.Windows.Forms.Label label52;
        private System.Windows.Forms.ComboBox cbChartType;
        private System.Windows.Forms.Label label54;
        private System.Windows.Forms.CheckBox chkSnapable;
        private System.Windows.Forms.CheckBox cbSelectable;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label50;
        private DevExpress.XtraEditors.SimpleButton btnImageAutoFill;
        private System.Windows.Forms.DataGridView dgImageMap;
        private DevExpress.XtraTab.XtraTabControl tabColourMaps;
        private DevExpress.XtraTab.XtraTabPage tpColourMapNumbers;
        private System.Windows.Forms.NumericUpDown numAutoFillNumberCount;
        private System.Windows.Forms.Label label30;
        private DevExpress.XtraEditors.SimpleButton cmdAutoFillNumbers;
        private System.Windows.Forms.ComboBox cbMapType;
        private System.Windows.Forms.Label label12;
        private DevExpress.XtraTab.XtraTabPage tpColourMapStrings;
        private DevExpress.XtraEditors.SimpleButton cmdUniqueStringValues;
        private DevExpress.XtraTab.XtraTabControl tabStyling;
        private DevExpress.XtraTab.XtraTabPage tpStylingBasic;
        private DevExpress.XtraTab.XtraTabPage tpStylingLineImages;
        private DevExpress.XtraTab.XtraTabPage tpStylingImages;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.CheckBox chkUseImageAsFill;
        private System.Windows.Forms.CheckBox chkAlignImageAlongObject;
        private System.Windows.Forms.NumericUpDown numImageGap;
        private System.Windows.Forms.Label label33;
        private DevExpress.XtraEditors.SimpleButton cmdSelectedImageChar;
        private DevExpress.XtraEditors.SimpleButton cmdDefaultImageChar;
        private DevExpress.XtraEditors.SimpleButton cmdSelectedImage;
        private System.Windows.Forms.TextBox txtSelectedImage;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.ComboBox cbVertical;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.ComboBox cbHorizontal;
        private System.Windows.Forms.Label label20;
        private DevExpress.XtraEditors.SimpleButton cmdDefaultImage;
        private System.Windows.Forms.TextBox txtDefaultImage;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.PictureBox pbSelectedImage;
        private System.Windows.Forms.PictureBox pbDefaultImage;
        private System.Windows.Forms.TextBox txtErrorText;
        private System.Windows.Forms.Label lblLastError;
        private System.Windows.Forms.Label label46;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.CheckBox chkAlignStart;
        private System.Windows.Forms.CheckBox chkAlignEnd;
        private System.Windows.Forms.CheckBox chkShowEndImage;
        private DevExpress.XtraEditors.SimpleButton btnEndImageChar;
        private DevExpress.XtraEditors.SimpleButton btnStartImageChar;
        private DevExpress.XtraEditors.SimpleButton btnEndImage;
        private DevExpress.XtraEditors.SimpleButton btnStartImage;
        private System.Windows.Forms.TextBox txtEndImage;
        private System.Windows.Forms.TextBox txtStartImage;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.PictureBox pbEndImage;
        private System.Windows.Forms.PictureBox pbStartImage;
        private System.Windows.Forms.NumericUpDown numSelectedThickness;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown numLineWidth;
        private DevExpress.XtraTab.XtraTabControl tabTextSettings;
        private DevExpress.XtraTab.XtraTabPage tpTextBasic;
        private DevExpress.XtraTab.XtraTabPage tpTextEffects;
        private System.Windows.Forms.NumericUpDown numAnnotationPriority;
        private DevExpress.XtraTab.XtraTabPage tpThemes;
        private System.Windows.Forms.Label label51;
        private DevExpress.XtraEditors.SimpleButton cmdReload;
        private DevExpress.XtraEditors.SimpleButton cmdConnections;
        private DevExpress.XtraTab.XtraTabPage tpProjection;
        private ucLayerProjection projMain;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.CheckBox chkEditable;
        private DevExpress.XtraEditors.SimpleButton cmdClearNumMap;
        private DevExpress.XtraEditors.SimpleButton cmdClearStringColourMap;
        private DevExpress.XtraEditors.SimpleButton cmdClearImageMap;
        private DevExpress.XtraEditors.ZoomTrackBarControl zcTransparency;
        private System.Windows.Forms.Label lblTransparency;
        private System.Windows.Forms.NumericUpDown numUpDownThemTo;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.NumericUpDown numUpDownThemFrom;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.CheckBox chkDynamicLoadTheme;
        private System.Windows.Forms.Label label59;
        private DevExpress.XtraEditors.SimpleButton cmdDataMineColours;
        private System.Windows.Forms.CheckBox chkVisibility;
        private System.Windows.Forms.NumericUpDown numUDMaxDynamicRecs;
        private System.Windows.Forms.Label lblMaxDynamicRec;
        private DevExpress.XtraTab.XtraTabPage tpInputTransform;
        private ucTransformGroup ucTxGroup;
        private DevExpress.XtraTab.XtraTabPage tabSceneTips;
        private System.Windows.Forms.CheckBox chkShowSceneTips;
        private DevExpress.XtraEditors.LookUpEdit luTextFormat;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtTextFormat;
        private System.Windows.Forms.CheckBox chkIncludeInLegend;
        private DevExpress.XtraTab.XtraTabPage tpImageSizes;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.NumericUpDown numMinImageScalingValue;
        private System.Windows.Forms.Label label24;
        private DevExpress.XtraEditors.SimpleButton cmdAutoSetImageScaleRange;
        private System.Windows.Forms.NumericUpDown numScaleImageTo;
        private System.Windows.Forms.Label label62;
        private System.Windows.Forms.NumericUpDown numScaleImageFrom;
        private System.Windows.Forms.Label label61;
        private System.Windows.Forms.NumericUpDown numMaxImageScalingValue;
        private System.Windows.Forms.Label label60;
        private DevExpress.XtraEditors.SimpleButton btnNewTheme;
        private DevExpress.XtraEditors.SimpleButton cmdEditSceneTip;
        private DevExpress.XtraEditors.ColorPickEdit cpSelected;
        private DevExpress.XtraEditors.ColorPickEdit cpDefault;
        private DevExpress.XtraEditors.ColorPickEdit cpTextBorderColour;
        private DevExpress.XtraEditors.ColorPickEdit cpTextBackColour;
        private DevExpress.XtraGrid.GridControl gcStringTheme;
        private DevExpress.XtraGrid.Views.Grid.GridView gvStringTheme;
        private DevExpress.XtraGrid.Columns.GridColumn gcStringThemeValue;
        private DevExpress.XtraGrid.Columns.GridColumn gcStringThemeColour;
        private DevExpress.XtraEditors.Repository.RepositoryItemColorPickEdit repColorPick;
        private DevExpress.XtraGrid.GridControl gcNumberTheme;
        private DevExpress.XtraGrid.Views.Grid.GridView gvNumberTheme;
        private DevExpress.XtraGrid.Columns.GridColumn gcNumberValue;
        private DevExpress.XtraGrid.Columns.GridColumn gcNumberColour;
        private DevExpress.XtraEditors.Repository.RepositoryItemColorPickEdit repNumberColour;
        private DevExpress.XtraEditors.SimpleButton cmdStringSortDescending;
        private DevExpress.XtraEditors.SimpleButton cmdStringSortAscending;
        private DevExpress.XtraEditors.SimpleButton cmdNumberBestFill;
        private DevExpress.XtraEditors.SimpleButton cmdNumbersFlipColours;
        private DevExpress.XtraEditors.SimpleButton cmdNumbersSortDsc;
        private DevExpress.XtraEditors.SimpleButton cmdNumbersSortAsc;
        private System.Windows.Forms.GroupBox groupBox1;
        private DevExpress.XtraEditors.SimpleButton cmdChangeLayerImage;
        private System.Windows.Forms.PictureBox picLayerImage;
        private System.Windows.Forms.Label label64;
        private DevExpress.XtraEditors.SimpleButton cmdLayerImageClear;
        private DevExpress.XtraTab.XtraTabPage tpEventScripts;
        private ucEventScripts ctlEventScripts;
        private System.Windows.Forms.Panel EffectsPanel;
        private System.Windows.Forms.CheckBox TextBackgroundUseThemeColourCheckBox;
        private System.Windows.Forms.CheckBox chkDisplay;
        private DevExpress.XtraTab.XtraTabPage tpEditing;
        private System.Windows.Forms.NumericUpDown numEditColumns;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox chkShowDialogWhenAdding;
        private DevExpress.XtraTab.XtraTabPage tabHeatMap;
        private System.Windows.Forms.ComboBox cmbHeatMapAggregation;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown numHeatMapYCells;
        private System.Windows.Forms.Label label65;
        private System.Windows.Forms.NumericUpDown numHeatMapXCells;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label66;
        private System.Windows.Forms.CheckBox chkHeatMapAdvanced;
        private System.Windows.Forms.Panel pnlHeatMapAdvanced;
        private DevExpress.XtraGrid.GridControl gdHeatMapColours;
        private DevExpress.XtraGrid.Views.Grid.GridView gvHeatMapColours;
        private DevExpress.XtraEditors.Repository.RepositoryItemColorPickEdit repHeatMapColourEdit;
        private DevExpress.XtraGrid.Columns.GridColumn gcHeatMapColour;
        private DevExpress.XtraEditors.SimpleButton cmdClearColourColumn;
        private DevExpress.XtraEditors.SimpleButton cmdHeatMapClearColumn;
        private DevExpress.XtraEditors.SimpleButton cmdClearHeatMapColours;
        private DevExpress.XtraEditors.SimpleButton cmdHeatMapFlipColours;
        private DevExpress.XtraEditors.SimpleButton cmdClearImageColumn;
        private DevExpress.XtraEditors.SimpleButton cmdClearImageSizeColumn;
        private DevExpress.XtraEditors.SimpleButton cmdHeatMapDefaultColours;
        private System.Windows.Forms.ComboBox cmbThemeNumberFormat;
        private System.Windows.Forms.Label label67;
        private System.Windows.Forms.CheckBox chkIsBackground;
        private DevExpress.XtraSplashScreen.SplashScreenManager splashMain;
        private DevExpress.XtraEditors.SimpleButton cmdDeleteImageMapItems;
        private DevExpress.XtraEditors.ColorPickEdit cpTextHaloColour;
        private System.Windows.Forms.Label label68;
        private System.Windows.Forms.NumericUpDown numHaloWidth;
        private System.Windows.Forms.Label label69;
        private DevExpress.XtraEditors.SimpleButton cmdThematicColoursPallette;
        private DevExpress.XtraEditors.SimpleButton cmdHeatColoursPallette;
        private DevExpress.XtraEditors.SimpleButton cmdThemeImageMapPallette;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label lblFontDesc;
        private DevExpress.XtraEditors.SimpleButton cmdFont;
        private System.Windows.Forms.GroupBox groupBox3;
        private DevExpress.XtraEditors.SimpleButton button1;
        private DevExpress.XtraEditors.SimpleButton button9;
        private DevExpress.XtraEditors.SimpleButton button2;
        private DevExpress.XtraEditors.SimpleButton button8;
        private DevExpress.XtraEditors.SimpleButton button4;
        private DevExpress.XtraEditors.SimpleButton button6;
        private DevExpress.XtraEditors.SimpleButton button3;
        private DevExpress.XtraEditors.SimpleButton button5;
        private DevExpress.XtraEditors.SimpleButton button7;
        private System.Windows.Forms.CheckBox chkAlineAlong;
        private System.Windows.Forms.CheckBox chkUniquelbl;
        private DevExpress.XtraEditors.SimpleButton cmdThemeTextEffectsPallette;
        private System.Windows.Forms.GroupBox groupBox2;
        private DevExpress.XtraEditors.ColorPickEdit cpBorderColour;
        internal System.Windows.Forms.Label label48;
        internal System.Windows.Forms.NumericUpDown numBorderDash;
        private System.Windows.Forms.NumericUpDown numLineBorderWidth;
        private System.Windows.Forms.Label label49;
        private System.Windows.Forms.ComboBox cbBorderPattern;
        private System.Windows.Forms.NumericUpDown numBorderSpace;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.ComboBox cbLinePattern;
        internal System.Windows.Forms.Label lblPatternLength;
        internal System.Windows.Forms.NumericUpDown numDashLength;
        private System.Windows.Forms.Label label47;
        private System.Windows.Forms.NumericUpDown numSpaceLength;
        private System.Windows.Forms.Label lblGeometryExample;
        private DevExpress.XtraTab.XtraTabPage tpStylingGrid;
        private System.Windows.Forms.ComboBox cbSelectedGridDisplay;
        private System.Windows.Forms.Label label63;
        private System.Windows.Forms.ComboBox cbGridDisplay;
        private System.Windows.Forms.Label label11;
        private DevExpress.XtraEditors.SimpleButton cmdStylingPallette;
        private DevExpress.XtraEditors.SimpleButton cmdThemesPallette;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemValueEdit;
        private System.Windows.Forms.ContextMenuStrip ctxColourMap;
        private System.Windows.Forms.ToolStripMenuItem tsColourMapMenuInsert;
        private System.Windows.Forms.ToolStripMenuItem tsColourMapMenudelete;
        private DevExpress.XtraGrid.GridControl gridThemes;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewThemes;
        private DevExpress.XtraGrid.Columns.GridColumn gcThemeName;
        private System.Windows.Forms.Label lblCurrentTheme;
        private DevExpress.XtraEditors.SimpleButton cmdMakeThemeCurrent;
        private UserControls.ucDataExpressionEdit ctlDataExpressionColourColumn;
        private UserControls.ucDataExpressionEdit ctlDataExpressionImageColumn;
        private UserControls.ucDataExpressionEdit ctlDataExpressionImageSizeColumn;
        private UserControls.ucDataExpressionEdit ctlDataExpressionTextColumn;
        private DevExpress.XtraTab.XtraTabPage tabThickness;
        private UserControls.ucDataExpressionEdit ctlExpressionThickness;
        private DevExpress.XtraEditors.SimpleButton cmdClearThicknessColumn;
        private DevExpress.XtraEditors.SimpleButton cmdAutosetThickmessRange;
        private System.Windows.Forms.NumericUpDown numMaxThickness;
        private System.Windows.Forms.Label label70;
        private System.Windows.Forms.NumericUpDown numMinThickness;
        private System.Windows.Forms.Label label71;
        private System.Windows.Forms.NumericUpDown numMaxThicknessValue;
        private System.Windows.Forms.Label label72;
        private System.Windows.Forms.NumericUpDown numMinThicknessValue;
        private System.Windows.Forms.Label label73;
        private System.Windows.Forms.Label label74;
        private DevExpress.XtraEditors.SimpleButton cmdImagesAndIconsPallette;
        private DevExpress.XtraEditors.SimpleButton cmdLineImagesPallette;
        private System.Windows.Forms.NumericUpDown numSelImageScale;
        private System.Windows.Forms.NumericUpDown numDefltImageScale;
        private System.Windows.Forms.NumericUpDown numEndImageScale;
        private System.Windows.Forms.NumericUpDown numStartImageScale;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.DataGridViewImageColumn dgImage_ImaceColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgImageMap_Path;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgImageMap_Scale;
        private System.Windows.Forms.CheckBox chkPublishDataReadOnly;
        private System.Windows.Forms.CheckBox chkDataReadOnly;
        private System.Windows.Forms.CheckBox chkPublishSettingsReadonly;
        private System.Windows.Forms.CheckBox chkSettingsReadOnly;
        private System.Windows.Forms.CheckBox chkPublish;
        private DevExpress.XtraTab.XtraTabPage tpAllProperties;
        private DevExpress.XtraVerticalGrid.PropertyGridControl pgMain;
        private DevExpress.XtraVerticalGrid.PropertyDescriptionControl pgDescMain;
        private System.Windows.Forms.CheckBox chkFillSelected;
        private UserControls.ucDataExpressionEdit cmbHeatMapColumn;
        private DevExpress.XtraTab.XtraTabPage tpSurfaces;
        private DevExpress.XtraTab.XtraTabControl tabSurfaces;
        private DevExpress.XtraTab.XtraTabPage tpSurfaceImages;
        private DevExpress.XtraGrid.GridControl gdDrapeImages;
        private DevExpress.XtraGrid.Views.Grid.GridView gvDrapeImages;
        private DevExpress.XtraGrid.Columns.GridColumn gcDrapeImageName;
        private DevExpress.XtraGrid.Columns.GridColumn gcDrapeImageBp;
        private DevExpress.XtraGrid.Columns.GridColumn gcDrapeImageVx;
        private DevExpress.XtraGrid.Columns.GridColumn gcDrapeImageVy;
        private DevExpress.XtraGrid.Columns.GridColumn gcDrapeImageScale;
        private DevExpress.XtraGrid.Columns.GridColumn gcDrapeImageProjectionWKT;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repItemDrapeImageProjWKT;

        public ucLayerProperties()
        {
            // InitializeComponent runs outside the try block, so a designer failure reaches the
            // caller as an exception, while every later step reports through the catch below; a
            // failure there leaves the control constructed with only the steps before it applied.
            InitializeComponent();
            try
            {
                // Taken right after InitializeComponent so it captures exactly the pages created
                // by the designer.
                allTabs.AddRange(tabMain.TabPages);
                // Both tab events end in SetSyntaxEditor, so the shared editor follows both the
                // main page and the nested thematic page; the main handler is attached to
                // SelectedPageChanged despite its name.
                tabMain.SelectedPageChanged += tabMain_SelectedIndexChanged;
                tabThematics.SelectedPageChanged += TabThematics_SelectedPageChanged;

                InitializeTextAlignementOptions();

                // Built-in loaders and chart providers are added before any assembly scan, so they
                // head both combo lists and plug-in entries follow in discovery order.
                LoadStandardLoaders();

                // Paths from the KnownLoaderDlls setting are loaded one at a time, each in its own
                // try, so a missing file, a bad image or a type that cannot be created only stops
                // that assembly; entries it added before the failure stay in the combos and the
                // loop moves on to the next path.
                foreach (string fileName in Properties.Settings.Default.KnownLoaderDlls)
                {
                    try
                    {
                        Assembly assLoader = System.Reflection.Assembly.LoadFrom(fileName);
                        LoadLoaders(assLoader);
                    }
                    catch (Exception)
                    {
                    }

                }

                // Assemblies registered with SceneManager are scanned without a per-assembly
                // guard, so an exception here jumps to the outer catch and the remaining setup
                // steps below do not run. Nothing removes duplicates, so an assembly reached both
                // through the setting and through this list has its types added twice.
                foreach (Assembly ass in Spatial.VU.SceneManager.KnownLayerLoaders)
                    LoadLoaders(ass);

                InitializeTextFormats();

                // Selects the second entry of the designer-defined aggregation list; a list with
                // fewer than two items would throw ArgumentOutOfRangeException and end setup in
                // the catch below.
                this.cmbHeatMapAggregation.SelectedIndex = 1;

                // The callback gets a source index and a target index and reorders _Layer.Themes
                // itself; grid rows match list positions because the grid is bound to that same
                // list.
                themeDragDrop = new DragDropHandler(gridViewThemes, (from, to) =>
                {
                    // reorder the list, not the grid
                    var item = _Layer.Themes[from];
                    _Layer.Themes.RemoveAt(from);
                    // Removing the item shifts every later index down by one, so a target beyond
                    // the source is reduced to keep the item landing before the row that was at
                    // the target. Example: themes A,B,C,D,E with from 1 and to 4; removal gives
                    // A,C,D,E, to becomes 3, insertion gives A,C,D,B,E. A target at or before the
                    // source needs no adjustment.
                    if (to > from) to--;
                    _Layer.Themes.Insert(to, item);

                    // Clearing DataSource before reassigning the same list makes the grid drop and
                    // rebuild its binding, so the rows show the new order even though the list
                    // object itself has not changed.
                    gridThemes.DataSource = null;
                    gridThemes.DataSource = _Layer.Themes;
                });

                // ToolStrip items scale their images to ImageScalingSize, so menu icons in the
                // colour map context menu are drawn at 16 by 16 pixels.
                ctxColourMap.ImageScalingSize = new Size(16,16);

                // The same SetColorDrop setup is applied to each of the six standalone colour
                // pickers; the colour columns inside the grids use repository items and are not
                // passed here.
                SetColorDrop(cpBorderColour);
                SetColorDrop(cpDefault);
                SetColorDrop(cpSelected);
                SetColorDrop(cpTextBackColour);
                SetColorDrop(cpTextBorderColour);
                SetColorDrop(cpTextHaloColour);

                // Called once here so the shared editor is attached for the page selected at
                // start, before any tab-change event has fired.
                SetSyntaxEditor();

            }
            catch (System.Exception eX)
            {
                // Builds one message from the whole InnerException chain, outermost first, one
                // line per exception. For example, a TargetInvocationException wrapping a
                // FileNotFoundException gives the fixed prefix, the wrapper's message, then the
                // file error on the next line.
                StringBuilder sb = new StringBuilder();
                sb.Append("Error Initializing Layer Properties Control: ");
                while (eX != null)
                {
                    sb.Append(eX.Message);
                    sb.Append(Environment.NewLine);
                    eX = eX.InnerException;
                }
                // Logged at Error level first, then shown in a modal box that blocks until
                // dismissed; the constructor then returns normally, so the caller receives the
                // control without an exception.
                Log.Write(sb.ToString(), Log.LevelType.Error);
                MessageBox.Show(sb.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Nine text position buttons, wired in three groups of three, share one button_Click
        /// handler, which receives the clicked button as sender. This runs once from the
        /// constructor, because subscribing again would run the handler twice per click.
        /// </summary>
        private void InitializeTextAlignementOptions()
        {
            button1.Click += new EventHandler(button_Click);
            button2.Click += new EventHandler(button_Click);
            button3.Click += new EventHandler(button_Click);

            button4.Click += new EventHandler(button_Click);
            button5.Click += new EventHandler(button_Click);
            button6.Click += new EventHandler(button_Click);

            button7.Click += new EventHandler(button_Click);
            button8.Click += new EventHandler(button_Click);
            button9.Click += new EventHandler(button_Click);


        }

        /// <summary>
        /// Fills the label format lookup with .NET format strings, each paired with a caption, and
        /// the list order is the display order. Standard codes take an optional precision digit: F4
        /// turns 3.14159 into 3.1416 and E4 turns 1234.5 into 1.2345E+003. Custom patterns fix the
        /// decimal places, so 0.00 turns 3.14159 into 3.14. C follows the current culture's
        /// currency symbol and default decimals. The last entry is a custom date pattern with a
        /// two-digit year, abbreviated month name and day.
        /// </summary>
        private void InitializeTextFormats()
        {
            var textFormats = new List<TextFormatItem>();

            textFormats.Add(new TextFormatItem("C", "Currency"));
            textFormats.Add(new TextFormatItem("C1", "Currency 1 Decimal"));
            textFormats.Add(new TextFormatItem("C2", "Currency 2 Decimals"));
            textFormats.Add(new TextFormatItem("C3", "Currency 3 Decimals"));

            textFormats.Add(new TextFormatItem("0", "No Decimals"));
            textFormats.Add(new TextFormatItem("0.00", "2 Decimals"));
            textFormats.Add(new TextFormatItem("0.0000", "4 Decimals"));
            textFormats.Add(new TextFormatItem("0.000000", "6 Decimals"));

            textFormats.Add(new TextFormatItem("F", "Floating Point"));
            textFormats.Add(new TextFormatItem("F4", "Floating Point 4 Decimals"));
            textFormats.Add(new TextFormatItem("F6", "Floating Point 6 Decimals"));
            textFormats.Add(new TextFormatItem("F8", "Floating Point 8 Decimals"));

            textFormats.Add(new TextFormatItem("E", "Exponential"));
            textFormats.Add(new TextFormatItem("E4", "Exponential width 4"));
            textFormats.Add(new TextFormatItem("E6", "Exponential width 6"));
            textFormats.Add(new TextFormatItem("E8", "Exponential width 8"));

            textFormats.Add(new TextFormatItem("yy-MMM-dd", "Simple Date"));

            // Assigning DataSource replaces any list the lookup held before, so calling this again
            // would not append a second copy of the formats.
            luTextFormat.Properties.DataSource = textFormats;
        }

        /// <summary>
        /// Runs on every main page change, whichever pages are involved; SaveLoader is called
        /// before the editor is re-pointed, so leaving any main page triggers it.
        /// </summary>
        private void tabMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.SaveLoader();
            SetSyntaxEditor();
        }

        /// <summary>
        /// Chooses the expression control from the main page and, only when tpThematics is the main
        /// page, from the nested tabThematics page. On any other main page or thematic sub-page
        /// nothing is assigned, so the editor stays with whichever control received it last.
        /// </summary>
        private void SetSyntaxEditor()
        {
            if (tabMain.SelectedTabPage == this.tpText)
            {
                ctlDataExpressionTextColumn.SyntaxEditor = syntaxEditor;
            }
            else if (tabMain.SelectedTabPage == this.tpThematics)
            {
                if (tabThematics.SelectedTabPage == this.tpColours)
                {
                    ctlDataExpressionColourColumn.SyntaxEditor = syntaxEditor;
                }
                else if (tabThematics.SelectedTabPage == this.tabThickness)
                {
                    ctlExpressionThickness.SyntaxEditor = syntaxEditor;
                }
                else if (tabThematics.SelectedTabPage == this.tabHeatMap)
                {
                    cmbHeatMapColumn.SyntaxEditor = syntaxEditor;
                }
                else if (tabThematics.SelectedTabPage == this.tpImages)
                {
                    ctlDataExpressionImageColumn.SyntaxEditor = syntaxEditor;
                }
                else if (tabThematics.SelectedTabPage == this.tpImageSizes)
                {
                    ctlDataExpressionImageSizeColumn.SyntaxEditor = syntaxEditor;
                }
            }
            else if(tabMain.SelectedTabPage == this.tpEventScripts)
            {
                ctlEventScripts.SyntaxEditor = syntaxEditor;
            }
        }

        /// <summary>
        /// Sub-page changes inside the thematics page only re-point the shared editor; unlike main
        /// tab changes they do not call SaveLoader.
        /// </summary>
        private void TabThematics_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            SetSyntaxEditor();
        }

        private void LoadStandardLoaders()
        {
            // AddRange appends in array order, so the built-in collections keep their own order at
            // the top of each combo.
            cbLoader.Items.AddRange(StandardLoaders);
            cbChartType.Items.AddRange(ChartProviders);
        }

        /// <summary>
        /// Scans only the public types returned by GetExportedTypes and adds a new instance of each
        /// match, created through its public parameterless constructor; the combo displays each
        /// instance through ToString. Interfaces and value types fail the IsClass test and are
        /// ignored, as are abstract classes. A class that Activator cannot create, such as one without a
        /// public parameterless constructor, throws out of the loop, leaving earlier entries in
        /// place and letting the caller's catch decide what happens next.
        /// </summary>
        private void LoadLoaders(Assembly ass)
        {
            foreach (Type t in ass.GetExportedTypes())
            {
                // ILayerLoader is tested first, so a class that implements both interfaces appears
                // only in the loader combo and never among chart types.
                if (typeof(ILayerLoader).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract)
                    cbLoader.Items.Add(System.Activator.CreateInstance(t));
                else if (typeof(IChartProvider).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract)
                    cbChartType.Items.Add(System.Activator.CreateInstance(t));
            }
        }


    }
}
