/*
 * Hosts a spatial scene inside a Windows Forms UserControl, with the ribbon, dock panels, grids
 * and several SpatialVUScene views that the designer part of the class creates. Both constructors
 * first build the designer fields and then hand the startup dictionary to Initialize. Only the
 * overload taking vars also calls View.CreateInstance and points the Manager's focused and active
 * scene at MainScene. A set of navigation commands lives as long as the control and is detached
 * from its Manager either by Cleanup or by the finalizer. Vars and StoryBoards give outside code
 * the startup dictionary and the main scene engine's story board data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraBars.Docking2010.Views.Widget;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraSplashScreen;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.Addins;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.Scripting;
using BrireLix.Spatial.StoryBoard;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using Tabbed = DevExpress.XtraBars.Docking2010.Views.Tabbed;

namespace BrireLix.Spatial.Presentation
{
    public partial class dxSpatialScene : UserControl, ISpatialUIHost, IUINotify, IBusyNotify, IStoryBoard, IViewState
    {
        #region Fields
        /// <summary>
        /// Starts as null; Initialize receives whatever the caller passed, and the parameterless
        /// constructor passes null, so this can stay null.
        /// </summary>
        IDictionary<String, Object> startupArgs = null;

        private BarButtonItem CustomizationButton;
        /// <summary>
        /// No initializer, so this is null rather than an empty string until something assigns it,
        /// and code reading it first must allow for null.
        /// </summary>
        private string LastFilePath;

        /// <summary>
        /// Null until assigned. Invoking a null EventHandler throws NullReferenceException, so any
        /// call through this field needs a null check or ?.Invoke.
        /// </summary>
        private EventHandler changeHandler = null;

        private bool isBusy = false;

        /// <summary>
        /// Typed as object, so the compiler checks nothing about the host. A reader must cast it
        /// and handle both null and a failed cast.
        /// </summary>
        private object externalHost;

        /// <summary>
        /// A public field, not an event. Any caller can replace or clear every subscribed handler
        /// with a plain assignment, and it is null until set, so it must be checked before it is
        /// invoked.
        /// </summary>
        public StatusMessageDelegate StatusMessageHandler;

        private string currentPath;
        private WMSRetriever retriever;
        /// <summary>
        /// No initializer, so it starts at 0, the first index of whatever collection it is later
        /// used against.
        /// </summary>
        private int boldColourIndex;

        private Cursor savedCursor;

        /// <summary>
        /// Both flags start false and are set only by code outside the constructors shown here.
        /// </summary>
        private bool AutoEndDrawing = false;
        private bool isRendering = false;

        /// <summary>
        /// Null until assigned. Its handlers receive IdentifyExtensionArgs rather than plain
        /// EventArgs, so they can read data specific to identify operations.
        /// </summary>
        private EventHandler<IdentifyExtensionArgs> identifyHandler = null;
        /// <summary>
        /// No initializer, so it starts false.
        /// </summary>
        private bool allowPresentationChange;

        private EventHandler idleHandler = null;

        /// <summary>
        /// Null until a form is assigned. If the form was shown modelessly with Show, the Close
        /// call in Cleanup also disposes it, so the same instance cannot be shown again afterwards.
        /// </summary>
        private frmStoryBoard storyBoardForm;
        private bool isUpdatingZoom = false;

        /// <summary>
        /// Created together with the instance, so it starts as an empty list, not null, and items
        /// can be added without a null check.
        /// </summary>
        private List<BarItem> barItems = new List<BarItem>();

        /// <summary>
        /// Holds thirteen entries, read by index 0 to 12. Code stepping through the array sees them
        /// in exactly the order written here, with no sorting applied.
        /// </summary>
        private double[] scaleSteps = new double[] { 100, 1000, 5000, 10000, 50000, 100000, 500000, 100000, 500000, 1000000, 5000000, 10000000, 100000000 };

        /// <summary>
        /// Starts as an empty list created with the instance, so enumerating it before any add-in
        /// is registered yields nothing instead of throwing.
        /// </summary>
        private List<AddinEntry> addinEntries = new List<AddinEntry>();

        // ReSharper disable once IdentifierTypo
        private string defaultText1 = String.Empty;
        /// <summary>
        /// Both start as String.Empty rather than null, so string methods can be called on them
        /// before any layout file or registry key is known.
        /// </summary>
        private string currentLayoutFile = String.Empty;
        private string currentLayoutRegistryKey = String.Empty;

        /// <summary>
        /// Fully qualified because BrireLix.Spatial.Commands is not among the using directives.
        /// </summary>
        private readonly BrireLix.Spatial.Commands.SceneTipCommand sceneTipCommand = new BrireLix.Spatial.Commands.SceneTipCommand();
        /// <summary>
        /// Field initializers run before any constructor body, so all of these command objects
        /// exist before InitializeComponent runs. Readonly stops the references from being
        /// replaced, but their Manager property still changes, as Cleanup and the finalizer show.
        /// </summary>
        private readonly Rotate3DAboutCommand rotateCommand = new Rotate3DAboutCommand();
        private readonly WheelPanInOutCommand wheelPanCommand = new WheelPanInOutCommand();
        private readonly WheelRotate2DCommand wheelRotateCommand = new WheelRotate2DCommand();
        private readonly WheelZoomCommand wheelZoomCommand = new WheelZoomCommand();
        private readonly DefaultPanCommand defaultPanCommand = new DefaultPanCommand();

        /// <summary>
        /// Initial value, used as given until some other code replaces it.
        /// </summary>
        private string scriptText = "Basic";

        /// <summary>
        /// An empty list from the start, so it holds nothing until executors are added and can be
        /// enumerated without a null check.
        /// </summary>
        private List<IScriptExecute> scriptExecutors = new List<IScriptExecute>();

        /// <summary>
        /// Starts as this literal, including its leading dot, and keeps it until something
        /// reassigns it.
        /// </summary>
        private string externalText = ".flooded";

        /// <summary>
        /// Created empty along with the instance, like the other lists in this region.
        /// </summary>
        private List<IExternalViewSource> externalSources = new List<IExternalViewSource>();

        /// <summary>
        /// Static, so one value is shared by every instance of this control in the process.
        /// </summary>
        private static string defaultSkin = String.Empty;

        /// <summary>
        /// Win32 RegisterClipboardFormat returns the same id for the same name for the rest of the
        /// session, or zero on failure. With SetLastError set, Marshal.GetLastWin32Error gives the
        /// cause of a failure.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "RegisterClipboardFormat", SetLastError = true)]
        // ReSharper disable once InconsistentNaming
        private static extern uint RegisterClipboardFormat(string lpszFormat);

        #endregion

        #region Designer Fields

        /// <summary>
        /// Every field in this region is assigned inside InitializeComponent. Until it has run they
        /// are all null, so no field initializer or earlier constructor step may touch them.
        /// </summary>
        private IContainer components;
        private DockManager dockManager;
        private DockPanel layerDockPanel;
        private ControlContainer layerContainer;
        private ucLayerSet layerSetControl;
        private DockPanel miniMapDockPanel;
        private ControlContainer miniMapContainer;
        private ucMiniMap miniMapControl;
        private BarStaticItem StatusItem;
        private BarButtonItem barButton2;
        private BarCheckItem barCheck1;
        private BarCheckItem barCheck2;
        private BarCheckItem applyThemeItem;
        private BarSubItem barSub1;
        private BarCheckItem barCheck4;
        private BarCheckItem barCheck5;
        private BarCheckItem barCheck6;
        private BarCheckItem barCheck7;
        private BarCheckItem barCheck8;
        private BarCheckItem barCheck9;
        private BarCheckItem barCheck10;
        private BarCheckItem barCheck11;
        private BarCheckItem barCheck12;
        private BarCheckItem barCheck13;
        private BarCheckItem barCheck14;
        private BarCheckItem barCheck15;
        private BarButtonItem barButton3;
        private BarButtonItem barButton4;
        private BarButtonItem barButton5;
        private BarButtonItem barButton6;
        private DockPanel dockPanel1;
        private BarSubItem barSub2;
        private BarButtonItem barButton7;
        private BarSubItem barSub3;
        private BarButtonItem barButton8;
        private BarButtonItem barButton9;
        private BarButtonItem barButton10;
        private BarSubItem barSub4;
        private BarButtonItem barButton11;
        private BarButtonItem barButton12;
        /// <summary>
        /// A WinForms ImageList, separate from the DevExpress SvgImageCollection declared further
        /// down, so bar items can draw their images from either source.
        /// </summary>
        private ImageList imageList;
        private BarSubItem barSub5;
        private BarCheckItem GridCheckItem;
        private BarCheckItem barCheck17;
        private BarButtonItem barButton13;
        private BarButtonItem barButton14;
        private BarButtonItem barButton15;
        private BarButtonItem barButton16;
        private BarButtonItem barButton17;
        private BarCheckItem barCheck18;
        private BarCheckItem barCheck19;
        private BarCheckItem barCheck20;
        private BarCheckItem barCheck21;
        private BarCheckItem barCheck22;
        private BarCheckItem barCheck23;
        private BarCheckItem barCheck24;
        private BarCheckItem barCheck25;
        private BarButtonItem barButton18;
        private BarButtonItem UndoItem;
        private BarButtonItem RedoItem;
        private BarCheckItem barCheck26;
        private BarSubItem barSub6;
        private BarButtonItem barButton21;
        private BarButtonItem barButton22;
        private BarButtonItem barButton23;
        private BarButtonItem barButton24;
        private BarButtonItem barButton25;
        private BarButtonItem barButton26;
        private BarButtonItem barButton27;
        private BarButtonItem barButton28;
        private BarButtonItem barButton29;
        private BarButtonItem barButton30;
        private BarButtonItem barButton31;
        private BarCheckItem barCheck27;
        private BarCheckItem barCheck28;
        private BarButtonItem barButton32;
        private BarButtonItem barButton33;
        private BarButtonItem barButton34;
        private BarButtonItem barButton35;
        private BarButtonItem barButton36;
        private BarCheckItem barCheck29;
        private BarCheckItem barCheck30;
        private BarCheckItem barCheck31;
        private BarCheckItem barCheck32;
        private BarCheckItem barCheck33;
        private BarCheckItem barCheck34;
        private BarButtonItem barButton37;
        private BarButtonItem barButton38;
        private BarButtonItem barButton39;
        private BarButtonItem barButton40;
        private BarButtonItem barButton41;
        private BarButtonItem barButton42;
        private BarButtonItem barButton43;
        private BarButtonItem barButton44;
        private BarStaticItem barStatic2;
        private BarCheckItem barCheck35;
        private BarButtonItem barButton45;
        private BarButtonItem barButton46;
        private BarCheckItem barCheck36;
        private BarButtonItem barButton47;
        private BarButtonItem barButton48;
        private BarButtonItem barButton49;
        private BarButtonItem barButton50;
        private BarButtonItem barButton51;
        private BarCheckItem barCheck37;
        private BarButtonItem barButton52;
        private BarButtonItem barButton53;
        private BarCheckItem barCheck38;
        private BarEditItem barEdit1;
        /// <summary>
        /// These SpatialVUScene fields are separate view controls, and the designer places each one
        /// in its own layout slot.
        /// </summary>
        private SpatialVUScene orthoScene;
        private SpatialVUScene bottomScene;
        private SpatialVUScene leftScene;
        private BarButtonItem barButton54;
        private BarCheckItem barCheck39;
        private BarCheckItem barCheck40;
        private BarCheckItem barCheck41;
        private BarCheckItem barCheck42;
        private BarButtonItem barButton55;
        private ApplicationMenu applicationMenu;
        private BarCheckItem SplitInPlaceItem;
        private BarButtonItem barButton56;
        private BarButtonItem barButton57;
        private BarButtonItem barButton58;
        /// <summary>
        /// There are two RibbonStatusBar fields, and each holds its own set of status items.
        /// </summary>
        private RibbonStatusBar ribbonStatusBar;
        private BarButtonItem barButton59;
        private BarButtonItem barButton60;
        private BarCheckItem barCheck44;
        private BarEditItem barEdit2;
        private BarEditItem borderColourEdit;
        private BarEditItem barEdit4;
        private BarEditItem borderWidthEdit;
        private BarButtonItem barButton61;
        private BarButtonItem barButton62;
        private BarButtonItem barButton63;
        private BarButtonItem barButton64;
        private BarStaticItem HighlightCountItem;
        /// <summary>
        /// Column and row definitions come from the Widget view namespace and set up the table
        /// layout that widget documents are placed into.
        /// </summary>
        private ColumnDefinition column1;
        private ColumnDefinition column2;
        private RowDefinition row1;
        private RowDefinition row2;
        private SpatialVUScene SceneView;
        private ColumnDefinition column3;
        private ColumnDefinition column4;
        private RowDefinition row3;
        private RowDefinition row4;
        private BarDockingMenuItem dockingMenuItem;
        private BarLargeButtonItem largeButton1;
        private BarButtonItem barButton65;
        private BarButtonItem barButton66;
        private BarButtonItem barButton67;
        private BarButtonItem barButton68;
        private BarButtonItem barButton69;
        private BarButtonItem barButton70;
        private BarButtonItem barButton71;
        private BarButtonItem barButton72;
        private BarCheckItem barCheck45;
        private BarButtonItem ShowLayerItem;
        private BarButtonItem HideLayerItem;
        private BarButtonItem ZoomLayerItem;
        private BarButtonItem barButton76;
        private BarButtonItem barButton77;
        /// <summary>
        /// The DevExpress SplashScreenManager shows and closes splash or wait forms on its own
        /// thread, which leaves the UI thread free while work runs.
        /// </summary>
        private SplashScreenManager splashManager;
        private BarButtonItem barButton78;
        private BarButtonItem barButton79;
        private BarButtonItem barButton80;
        private BarButtonItem barButton81;
        private BarButtonItem barButton82;
        /// <summary>
        /// A WinForms ContextMenuStrip kept beside the DevExpress PopupMenu contextMenu2, so the
        /// control uses both menu systems.
        /// </summary>
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem contextMenuItem;
        private BarButtonItem barButton83;
        private BarButtonItem barButton84;
        private BarButtonItem barButton85;
        private BarButtonItem barButton86;
        private BarButtonItem barButton87;
        private BarButtonItem barButton88;
        private BarButtonItem barButton89;
        private BarButtonItem barButton90;
        private BarButtonItem barButton91;
        private BarButtonItem barButton92;
        private BarButtonItem barButton93;
        /// <summary>
        /// Repository items set the in-place editor that a BarEditItem shows. One repository item
        /// can be shared by several edit items, so changing its settings affects every item that
        /// uses it.
        /// </summary>
        private RepositoryItemProgressBar progressBarRepo;
        private RepositoryItemColorPickEdit colorPickRepo1;
        private RepositoryItemSpinEdit spinEditRepo;
        private RepositoryItemColorPickEdit colorPickRepo2;
        private RibbonStatusBar ribbonStatusBar2;
        private RibbonPage ribbonPage1;
        private RibbonPageGroup ribbonGroup1;
        private RibbonPageGroup ribbonGroup2;
        private RibbonPageGroup ribbonGroup3;
        private RibbonPage ribbonPage2;
        private RibbonPageGroup ribbonGroup4;
        private RibbonPageGroup ribbonGroup5;
        private RibbonPageGroup ribbonGroup6;
        private RibbonPage ribbonPage3;
        private RibbonPageGroup ribbonGroup7;
        private RibbonPageGroup ribbonGroup8;
        private RibbonPageGroup ribbonGroup9;
        private RibbonPage ribbonPage4;
        private RibbonPageGroup ribbonGroup10;
        private RibbonPageGroup ribbonGroup11;
        private RibbonPageGroup ribbonGroup12;
        private RibbonPage ribbonPage5;
        private RibbonPageGroup ribbonGroup13;
        private RibbonPage ribbonPage6;
        private RibbonPageGroup ribbonGroup14;
        private RibbonPageGroup ribbonGroup15;
        private RibbonPage ribbonPage7;
        private RibbonPageGroup ribbonGroup16;
        private RibbonPageGroup ribbonGroup17;
        private RibbonPageGroup ribbonGroup18;
        private RibbonPageGroup ribbonGroup19;
        private RibbonPageGroup ribbonGroup20;
        private RibbonPageGroup ribbonGroup21;
        /// <summary>
        /// A BarAndDockingController shares look-and-feel and paint settings among the bar and
        /// docking managers that reference it.
        /// </summary>
        private BarAndDockingController dockingController;
        private BarButtonItem barButton94;
        private BarButtonItem barButton95;
        /// <summary>
        /// The only designer field declared public, so code outside the control can reach the
        /// ribbon directly and change it.
        /// </summary>
        public RibbonControl MainRibbon;
        private DockPanel dockPanel2;
        private ControlContainer container1;
        private GridControl dashBoardGrid;
        private GridView gridView1;
        private GridColumn gridColumn1;
        private BarCheckItem barCheck46;
        private BarHeaderItem barHeader1;
        private BarButtonItem barButton96;
        private BarButtonItem barButton97;
        private BarButtonItem barButton98;
        private BarHeaderItem barHeader2;
        private BarHeaderItem barHeader3;
        private BarButtonItem barButton99;
        private BarHeaderItem barHeader4;
        private BarButtonItem barButton100;
        private BarButtonItem barButton101;
        private BarButtonItem barButton102;
        private BarHeaderItem barHeader5;
        private BarButtonItem barButton103;
        private BarButtonItem barButton104;
        private BarButtonItem barButton105;
        private BarButtonItem barButton106;
        private BarButtonItem barButton107;
        private BarButtonItem barButton108;
        private BarButtonItem barButton109;
        private BarCheckItem GeographicCheckItem;
        private PopupMenu contextMenu2;
        private BarButtonItem barButton110;
        private BarButtonItem barButton111;
        private BarStaticItem barStatic4;
        private BarStaticItem barStatic5;
        private BarButtonItem barButton112;
        private BarListItem listItem1;
        private BarButtonItem barButton113;
        private DockPanel dockPanel3;
        private ControlContainer container2;
        private GridControl gridControl2;
        private GridView gridView2;
        private GridColumn gridColumn2;
        private BarCheckItem barCheck48;
        private BarButtonItem barButton114;
        private BarButtonItem barButton115;
        private BarButtonItem barButton116;
        private BarButtonItem barButton117;
        private BarButtonItem barButton118;
        private BarButtonItem barButton119;
        private BarButtonItem barButton120;
        private BarButtonItem barButton121;
        private BarButtonItem barButton122;
        private BarButtonItem barButton123;
        private BarButtonItem barButton124;
        private BarButtonItem barButton125;
        private BarButtonItem barButton126;
        private BarEditItem barEdit6;
        private RepositoryItemComboBox comboRepo1;
        private RibbonPageGroup ribbonGroup22;
        private BarCheckItem barCheck49;
        private BarCheckItem barCheck50;
        private RibbonPageGroup ribbonGroup23;
        private BarCheckItem barCheck51;
        private BarEditItem barEdit7;
        private RepositoryItemComboBox comboRepo2;
        private RibbonPageGroup ribbonGroup24;
        /// <summary>
        /// The DevExpress skin gallery lists the available skins, and the one the user picks is
        /// applied to the whole application, not just to this control.
        /// </summary>
        private SkinRibbonGalleryBarItem skinGallery;
        private DocumentManager documentManager;
        /// <summary>
        /// Tabbed is the alias set in the using directives for
        /// DevExpress.XtraBars.Docking2010.Views.Tabbed, which keeps these declarations short.
        /// </summary>
        private Tabbed.TabbedView tabbedView;
        private BarWorkspaceMenuItem workspaceMenu;
        /// <summary>
        /// The DevExpress WorkspaceManager captures and restores the layout of bars, dock panels
        /// and documents as named workspaces, and workspaceMenu gives the user access to them.
        /// </summary>
        private WorkspaceManager workspaceManager;
        private DockPanel dockPanel4;
        private ControlContainer container3;
        private DockPanel bottomPanel;
        private ControlContainer container4;
        private DockPanel dockPanel6;
        private ControlContainer container5;
        private DockPanel dockPanel7;
        private ControlContainer container6;
        private Tabbed.Document document1;
        private BarCheckItem barCheck52;
        private BarCheckItem barCheck53;
        private BarCheckItem barCheck54;
        private BarCheckItem barCheck55;
        private Tabbed.Document document2;
        private RepositoryItemPopupGalleryEdit galleryRepo;
        private RepositoryItemImageComboBox imageComboRepo;
        /// <summary>
        /// An SvgImageCollection holds vector images that scale with DPI. Bar items and editors
        /// refer to them by index or name.
        /// </summary>
        private SvgImageCollection svgImages;
        private BarButtonItem barButton127;
        private Tabbed.Document document3;
        private Tabbed.DocumentGroup documentGroup;
        private BarButtonItem barButton128;
        private BarButtonItem barButton129;
        private BarSubItem barSub7;
        private BarCheckItem barCheck56;
        private BarCheckItem barCheck57;
        private BarCheckItem barCheck58;
        private BarButtonItem barButton130;
        private BarCheckItem barCheck59;
        private BarButtonItem barButton131;
        private BarButtonItem barButton132;
        private BarButtonItem barButton133;
        private RibbonPageGroup ribbonGroup25;
        private BarButtonItem barButton134;
        private BarCheckItem StoryBoardCheckItem;
        private BarCheckItem barCheck61;
        private BarCheckItem barCheck62;
        private BarCheckItem barCheck63;
        private BarCheckItem axesCheck;
        private RibbonPage ribbonPage8;
        private RibbonPageGroup ribbonGroup26;
        private RibbonPage ribbonPage9;
        private RepositoryItemZoomTrackBar zoomTrackRepo1;
        private RepositoryItemPopupContainerEdit popupContainerRepo;
        /// <summary>
        /// Three track-bar style repository items, two of them zoom track bars, supply the slider
        /// editors for bar edit items.
        /// </summary>
        private RepositoryItemTrackBar trackRepo;
        private BarEditItem barEdit8;
        private RepositoryItemZoomTrackBar zoomTrackRepo2;
        private BarCheckItem barCheck65;
        private BarCheckItem barCheck66;
        private BarCheckItem barCheck67;

        #endregion

        #region Properties

        /// <summary>
        /// Three patterns, one per line, joined with Environment.NewLine ("\r\n" on Windows): "0",
        /// then "0:00", then "0:00:00".
        /// </summary>
        private string angleFormat = $"0{Environment.NewLine}0:00{Environment.NewLine}0:00:00";

        /// <summary>
        /// Format for the angle
        /// </summary>
        public string AngleDisplayFormat
        {
            // The value is stored as given, with no checks, so null or an empty string passes
            // through to readers of this property.
            get => angleFormat;
            set => angleFormat = value;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// A call to new dxSpatialScene() with no argument binds to the parameterless constructor
        /// below, not to this one. C# prefers the overload that needs no default arguments, so the
        /// extra setup here only runs when a caller passes vars, even a null one, explicitly.
        /// </summary>
        public dxSpatialScene(IDictionary<string, object> vars = null)
        {
            // Designer fields are null until InitializeComponent creates them, so it must run
            // before Initialize and before anything below touches MainScene or Manager.
            InitializeComponent();
            Initialize(vars);
            // Runs only after Initialize has received vars, so startupArgs is already set when
            // this call runs.
            View.CreateInstance(this);
            // Focused and active scene are both set to MainScene, so commands and notifications
            // start out aimed at the same view.
            Manager.FocusedScene = MainScene;
            // Set right after FocusedScene, so both properties refer to MainScene once
            // construction finishes.
            Manager.ActiveScene = MainScene;
        }

        /// <summary>
        /// This is the constructor the Windows Forms designer and a plain new dxSpatialScene() use.
        /// It runs the same two setup steps as the constructor above, but skips View.CreateInstance and leaves
        /// Manager's focused and active scene as they are.
        /// </summary>
        public dxSpatialScene()
        {
            // Runs the same InitializeComponent-then-Initialize order as the other constructor.
            // Initialize gets null here, because this overload has no arguments to pass on.
            InitializeComponent();
            Initialize(null);
        }

        /// <summary>
        /// Finalizer
        /// </summary>
        ~dxSpatialScene()
        {
            // Remove commands...
            sceneTipCommand.Manager = null;
            // The GC calls this on its finalizer thread, not the UI thread, at a time it chooses.
            // Cleanup does not call GC.SuppressFinalize, so these assignments can run again after
            // Cleanup has already run.
            rotateCommand.Manager = null;
            wheelPanCommand.Manager = null;
            wheelRotateCommand.Manager = null;
            wheelZoomCommand.Manager = null;
            defaultPanCommand.Manager = null;
        }

        /// <summary>
        /// Cleanup
        /// </summary>
        public void Cleanup()
        {
            // Cleanup does the same detaching as the finalizer, but on the caller's thread at a
            // known time. It also closes the story board form, which the finalizer does not.
            sceneTipCommand.Manager = null;
            // Every one of the six command fields is detached in the same order the finalizer
            // uses, so either path leaves all of them without a Manager.
            rotateCommand.Manager = null;
            wheelPanCommand.Manager = null;
            wheelRotateCommand.Manager = null;
            wheelZoomCommand.Manager = null;
            defaultPanCommand.Manager = null;
            // The null-conditional skips Close when no story board form was ever assigned.
            storyBoardForm?.Close();
        }
        #endregion Constructors

        #region Private Methods

        /// <summary>
        /// Returns the field itself rather than a copy, so changes made through this reference are
        /// seen by the control. It may be null; see startupArgs.
        /// </summary>
        public IDictionary<string, object> Vars => startupArgs;

        /// <summary>
        /// StoryBoards
        /// </summary>
        public StoryBoardList StoryBoards => MainScene?.Engine?.StoryBoardData as StoryBoardList;
        #endregion
    }
}
