using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Veldevik.Editor;
using DevExpress.Utils;
using DevExpress.Utils.Animation;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraDiagram.Bars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using BrireLix.QubeXL.Windows.Forms.Controls;

namespace BrireLix.QubeXL.Windows.Forms.Forms
{
    partial class frmQubeXLWorkSpace
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer Components = null;
        #region Windows Form Designer generated code

        private void BuildWorkspaceUi()
        {
            this.Components = new System.ComponentModel.Container();
            DevExpress.XtraSplashScreen.SplashScreenManager splashScreenManager1 = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(SplashScreen), true, true);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrireLix.QubeXL.Windows.Forms.Forms.frmQubeXLWorkSpace));
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip5 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip6 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip7 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip8 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip9 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip10 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip11 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip12 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip13 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip14 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip15 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip16 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip17 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip18 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip19 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip20 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip21 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip22 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip23 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip24 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip25 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip26 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip27 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip28 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip29 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip30 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip31 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip32 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip33 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip34 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip35 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip36 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip37 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip38 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip39 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip40 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTip superToolTip41 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem4 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem4 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem5 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem5 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem6 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem6 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem7 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem7 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem8 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem8 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipItem toolTipItem9 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem10 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem10 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem11 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem11 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem12 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem12 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem13 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem13 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem14 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem14 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem15 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem15 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem16 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem16 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem17 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem17 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem18 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem18 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem19 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem19 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem20 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem20 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem21 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem21 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem22 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem22 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem23 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem23 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem24 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem24 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem25 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem25 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipItem toolTipItem26 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem27 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem27 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem28 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem28 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipItem toolTipItem29 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipItem toolTipItem30 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipItem toolTipItem31 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem32 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem32 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem33 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem33 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem34 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem34 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem35 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem35 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem36 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem36 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem37 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem37 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipItem toolTipItem38 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipItem toolTipItem39 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipItem toolTipItem40 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipItem toolTipItem41 = new DevExpress.Utils.ToolTipItem();
            DevExpress.XtraBars.Docking.CustomHeaderButtonImageOptions customHeaderButtonImageOptions1 = new DevExpress.XtraBars.Docking.CustomHeaderButtonImageOptions();
            DevExpress.XtraBars.Docking.CustomHeaderButtonImageOptions customHeaderButtonImageOptions2 = new DevExpress.XtraBars.Docking.CustomHeaderButtonImageOptions();
            DevExpress.XtraBars.Docking.CustomHeaderButtonImageOptions customHeaderButtonImageOptions3 = new DevExpress.XtraBars.Docking.CustomHeaderButtonImageOptions();
            DevExpress.XtraBars.Docking.CustomHeaderButtonImageOptions customHeaderButtonImageOptions4 = new DevExpress.XtraBars.Docking.CustomHeaderButtonImageOptions();
            DevExpress.XtraBars.Docking.CustomHeaderButtonImageOptions customHeaderButtonImageOptions5 = new DevExpress.XtraBars.Docking.CustomHeaderButtonImageOptions();
            DevExpress.XtraBars.Docking.CustomHeaderButtonImageOptions customHeaderButtonImageOptions6 = new DevExpress.XtraBars.Docking.CustomHeaderButtonImageOptions();
            DevExpress.XtraBars.Docking.CustomHeaderButtonImageOptions customHeaderButtonImageOptions7 = new DevExpress.XtraBars.Docking.CustomHeaderButtonImageOptions();
            DevExpress.XtraBars.Docking.CustomHeaderButtonImageOptions customHeaderButtonImageOptions8 = new DevExpress.XtraBars.Docking.CustomHeaderButtonImageOptions();
            DevExpress.XtraBars.Docking.CustomHeaderButtonImageOptions customHeaderButtonImageOptions9 = new DevExpress.XtraBars.Docking.CustomHeaderButtonImageOptions();
            DevExpress.XtraBars.Docking.CustomHeaderButtonImageOptions customHeaderButtonImageOptions10 = new DevExpress.XtraBars.Docking.CustomHeaderButtonImageOptions();
            DevExpress.XtraBars.Docking.CustomHeaderButtonImageOptions customHeaderButtonImageOptions11 = new DevExpress.XtraBars.Docking.CustomHeaderButtonImageOptions();
            DevExpress.XtraBars.Docking.CustomHeaderButtonImageOptions customHeaderButtonImageOptions12 = new DevExpress.XtraBars.Docking.CustomHeaderButtonImageOptions();
            DevExpress.XtraBars.Docking.CustomHeaderButtonImageOptions customHeaderButtonImageOptions13 = new DevExpress.XtraBars.Docking.CustomHeaderButtonImageOptions();
            DevExpress.XtraBars.Docking.CustomHeaderButtonImageOptions customHeaderButtonImageOptions14 = new DevExpress.XtraBars.Docking.CustomHeaderButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject5 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject6 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject7 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject8 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject9 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject10 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject11 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject12 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject13 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject14 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.Animation.PushTransition pushTransition1 = new DevExpress.Utils.Animation.PushTransition();
            this.ribbonControl = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.ApplicationMenu = new DevExpress.XtraBars.Ribbon.ApplicationMenu(this.Components);
            this.NewFileButton = new DevExpress.XtraBars.BarButtonItem();
            this.OpenFileButton = new DevExpress.XtraBars.BarButtonItem();
            this.btnSave = new DevExpress.XtraBars.BarButtonItem();
            this.BarController = new DevExpress.XtraBars.BarAndDockingController(this.Components);
            this.ExportButton = new DevExpress.XtraBars.BarButtonItem();
            this.RefreshButton = new DevExpress.XtraBars.BarButtonItem();
            this.CollapseButton = new DevExpress.XtraBars.BarButtonItem();
            this.ExpandButton = new DevExpress.XtraBars.BarButtonItem();
            this.WorkspaceMenuItem = new DevExpress.XtraBars.BarWorkspaceMenuItem();
            this.WorkspaceRegistry = new DevExpress.Utils.WorkspaceManager(this.Components);
            this.LayoutButton = new DevExpress.XtraBars.BarButtonItem();
            this.AlignButton = new DevExpress.XtraBars.BarButtonItem();
            this.ProgressItem = new DevExpress.XtraBars.BarEditItem();
            this.ProgressBarRepository = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
            this.CancelButton = new DevExpress.XtraBars.BarButtonItem();
            this.ScriptMenu = new DevExpress.XtraBars.BarSubItem();
            this.RunScriptButton = new DevExpress.XtraBars.BarButtonItem();
            this.ShowLineNumbersItem = new DevExpress.XtraBars.BarCheckItem();
            this.WordWrapItem = new DevExpress.XtraBars.BarCheckItem();
            this.AutoCompleteItem = new DevExpress.XtraBars.BarCheckItem();
            this.HighlightItem = new DevExpress.XtraBars.BarCheckItem();
            this.UndoButton = new DevExpress.XtraBars.BarButtonItem();
            this.RedoButton = new DevExpress.XtraBars.BarButtonItem();
            this.FindButton = new DevExpress.XtraBars.BarButtonItem();
            this.SaveFileButton = new DevExpress.XtraBars.BarButtonItem();
            this.CloseFileButton = new DevExpress.XtraBars.BarButtonItem();
            this.fontSize = new DevExpress.XtraBars.BarSubItem();
            this.WrapLinesItem = new DevExpress.XtraBars.BarCheckItem();
            this.FontSizeItem = new DevExpress.XtraBars.BarEditItem();
            this.FontSizeRepository = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.LayoutOptionsButton = new DevExpress.XtraBars.BarButtonItem();
            this.ThemeButton = new DevExpress.XtraBars.BarButtonItem();
            this.SkinMenu = new DevExpress.XtraBars.SkinDropDownButtonItem();
            this.ResetSkinButton = new DevExpress.XtraBars.BarButtonItem();
            this.DarkSkinItem = new DevExpress.XtraBars.BarCheckItem();
            this.MaxParallelismItem = new DevExpress.XtraBars.BarEditItem();
            this.MaxParallelismRepository = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.NumBackupsItem = new DevExpress.XtraBars.BarEditItem();
            this.NumBackupsRepository = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.DarkModeInScriptItem = new DevExpress.XtraBars.BarCheckItem();
            this.SaveLayoutButton = new DevExpress.XtraBars.BarButtonItem();
            this.ResetLayoutButton = new DevExpress.XtraBars.BarButtonItem();
            this.AboutButton = new DevExpress.XtraBars.BarButtonItem();
            this.ToolbarVisibleItem = new DevExpress.XtraBars.BarCheckItem();
            this.OdataBasePathItem = new DevExpress.XtraBars.BarEditItem();
            this.OdataBasePathRepository = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.BrowseOdataButton = new DevExpress.XtraBars.BarButtonItem();
            this.RunButton = new DevExpress.XtraBars.BarButtonItem();
            this.ClearOdataButton = new DevExpress.XtraBars.BarButtonItem();
            this.ColorItem = new DevExpress.XtraBars.BarEditItem();
            this.ColorNameRepository = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.ShowHelpButton = new DevExpress.XtraBars.BarButtonItem();
            this.CheckUpdatesButton = new DevExpress.XtraBars.BarButtonItem();
            this.HomePage = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.HomePageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.OptionsPageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ViewPageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.DiagramPageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ToolsPageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.SettingsPage = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.SettingsPageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.DiagramPage = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.DiagramViewGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.OdataTimeRepository = new DevExpress.XtraEditors.Repository.RepositoryItemTimeEdit();
            this.ColorCodeRepository = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.MainStatusBar = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
            this.FormatButton = new DevExpress.XtraBars.BarButtonItem();
            this.CommentButton = new DevExpress.XtraBars.BarButtonItem();
            this.CollapseRegionsItem = new DevExpress.XtraBars.BarCheckItem();
            this.dockManager = new DevExpress.XtraBars.Docking.DockManager(this.Components);
            this.TreePanel = new DevExpress.XtraBars.Docking.DockPanel();
            this.TreePanelContainer = new DevExpress.XtraBars.Docking.ControlContainer();
            this.ColorFlyout = new DevExpress.Utils.FlyoutPanel();
            this.ColorFlyoutControl = new DevExpress.Utils.FlyoutPanelControl();
            this.ColorFlyoutLayout = new System.Windows.Forms.TableLayoutPanel();
            this.ColorNameLabel = new System.Windows.Forms.Label();
            this.ColorCodeLabel = new System.Windows.Forms.Label();
            this.ColorPreviewLabel = new System.Windows.Forms.Label();
            this.ColorNameEdit = new DevExpress.XtraEditors.TextEdit();
            this.ForeColorEdit = new DevExpress.XtraEditors.ColorEdit();
            this.BackColorEdit = new DevExpress.XtraEditors.ColorEdit();
            this.ColorOkButton = new DevExpress.XtraEditors.SimpleButton();
            this.ColorCancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.treeList = new DevExpress.XtraTreeList.TreeList();
            this.dataColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.NameColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ColorColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.LineColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ValueColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.FormulaColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.UnitsColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ScriptNameColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ScriptTypeColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.SvgImages = new DevExpress.Utils.SvgImageCollection(this.Components);
            this.ToolTips = new DevExpress.Utils.ToolTipController(this.Components);
            this.ScriptPanel = new DevExpress.XtraBars.Docking.DockPanel();
            this.ScriptPanelContainer = new DevExpress.XtraBars.Docking.ControlContainer();
            this.DiagramControl = new BrireLix.QubeXL.Windows.Forms.Controls.ucDiagram();
            this.GridPanel = new DevExpress.XtraBars.Docking.DockPanel();
            this.GridPanelContainer = new DevExpress.XtraBars.Docking.ControlContainer();
            this.ContentTabs = new DevExpress.XtraTab.XtraTabControl();
            this.NotesTabPage = new DevExpress.XtraTab.XtraTabPage();
            this.NotesMemo = new DevExpress.XtraEditors.MemoEdit();
            this.ScriptTabPage = new DevExpress.XtraTab.XtraTabPage();
            this.DataGrid = new DevExpress.XtraGrid.GridControl();
            this.DataGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.LogPanel = new DevExpress.XtraBars.Docking.DockPanel();
            this.LogPanelContainer = new DevExpress.XtraBars.Docking.ControlContainer();
            this.MainScriptEditor = new Veldevik.Editor.SyntaxEdit(this.Components);
            this.EditorPanel = new DevExpress.XtraBars.Docking.DockPanel();
            this.EditorPanelContainer = new DevExpress.XtraBars.Docking.ControlContainer();
            this.SideScriptEditor = new Veldevik.Editor.SyntaxEdit(this.Components);
            this.DiagramPanel = new DevExpress.XtraBars.Docking.DockPanel();
            this.DiagramPanelContainer = new DevExpress.XtraBars.Docking.ControlContainer();
            this.SplashManager = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(WaitMain), true, true);
            this.TreeLayoutGroupA = new DevExpress.XtraDiagram.Bars.DiagramTreeLayoutRibbonPageGroup();
            this.TreeLayoutGroupB = new DevExpress.XtraDiagram.Bars.DiagramTreeLayoutRibbonPageGroup();
            this.TreeLayoutGroupC = new DevExpress.XtraDiagram.Bars.DiagramTreeLayoutRibbonPageGroup();
            this.TreeLayoutGroupD = new DevExpress.XtraDiagram.Bars.DiagramTreeLayoutRibbonPageGroup();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ApplicationMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BarController)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProgressBarRepository)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FontSizeRepository)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MaxParallelismRepository)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumBackupsRepository)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OdataBasePathRepository)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ColorNameRepository)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OdataTimeRepository)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ColorCodeRepository)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).BeginInit();
            this.TreePanel.SuspendLayout();
            this.TreePanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ColorFlyout)).BeginInit();
            this.ColorFlyout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ColorFlyoutControl)).BeginInit();
            this.ColorFlyoutControl.SuspendLayout();
            this.ColorFlyoutLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ColorNameEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ForeColorEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BackColorEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SvgImages)).BeginInit();
            this.ScriptPanel.SuspendLayout();
            this.ScriptPanelContainer.SuspendLayout();
            this.GridPanel.SuspendLayout();
            this.GridPanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ContentTabs)).BeginInit();
            this.ContentTabs.SuspendLayout();
            this.NotesTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NotesMemo.Properties)).BeginInit();
            this.ScriptTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DataGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DataGridView)).BeginInit();
            this.LogPanel.SuspendLayout();
            this.LogPanelContainer.SuspendLayout();
            this.EditorPanel.SuspendLayout();
            this.EditorPanelContainer.SuspendLayout();
            this.DiagramPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // splashScreenManager1
            // 
            splashScreenManager1.ClosingDelay = 500;
            // 
            // ribbonControl
            // 
            this.ribbonControl.AllowCustomization = true;
            this.ribbonControl.ApplicationButtonDropDownControl = this.ApplicationMenu;
            this.ribbonControl.AutoSaveLayoutToXmlPath = "";
            this.ribbonControl.CaptionBarItemLinks.Add(this.btnSave);
            this.ribbonControl.ColorScheme = DevExpress.XtraBars.Ribbon.RibbonControlColorScheme.Orange;
            this.ribbonControl.Controller = this.BarController;
            // 
            // 
            // 
            this.ribbonControl.EmptyAreaImageOptions.ImagePadding = new System.Windows.Forms.Padding(2917, 2922, 2917, 2922);
            this.ribbonControl.ExpandCollapseItem.Id = 0;
            this.ribbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.btnSave,
            this.ribbonControl.ExpandCollapseItem,
            this.ExportButton,
            this.RefreshButton,
            this.CollapseButton,
            this.ExpandButton,
            this.WorkspaceMenuItem,
            this.LayoutButton,
            this.AlignButton,
            this.ProgressItem,
            this.CancelButton,
            this.ScriptMenu,
            this.RunScriptButton,
            this.ShowLineNumbersItem,
            this.WordWrapItem,
            this.AutoCompleteItem,
            this.HighlightItem,
            this.UndoButton,
            this.RedoButton,
            this.FindButton,
            this.NewFileButton,
            this.OpenFileButton,
            this.SaveFileButton,
            this.CloseFileButton,
            this.fontSize,
            this.WrapLinesItem,
            this.FontSizeItem,
            this.LayoutOptionsButton,
            this.ThemeButton,
            this.SkinMenu,
            this.ResetSkinButton,
            this.DarkSkinItem,
            this.MaxParallelismItem,
            this.NumBackupsItem,
            this.DarkModeInScriptItem,
            this.SaveLayoutButton,
            this.ResetLayoutButton,
            this.AboutButton,
            this.ToolbarVisibleItem,
            this.OdataBasePathItem,
            this.BrowseOdataButton,
            this.RunButton,
            this.ClearOdataButton,
            this.ColorItem,
            this.ShowHelpButton,
            this.CheckUpdatesButton});
            this.ribbonControl.LayoutVersion = "18.1";
            this.ribbonControl.Location = new System.Drawing.Point(0, 0);
            this.ribbonControl.Margin = new System.Windows.Forms.Padding(470, 492, 470, 492);
            this.ribbonControl.MaxItemId = 64;
            this.ribbonControl.Name = "ribbonControl";
            this.ribbonControl.OptionsMenuMinWidth = 80542;
            this.ribbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.HomePage,
            this.SettingsPage,
            this.DiagramPage});
            this.ribbonControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.ProgressBarRepository,
            this.FontSizeRepository,
            this.MaxParallelismRepository,
            this.NumBackupsRepository,
            this.OdataBasePathRepository,
            this.OdataTimeRepository,
            this.ColorCodeRepository,
            this.ColorNameRepository});
            this.ribbonControl.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonControlStyle.Microsoft365;
            this.ribbonControl.ShowQatLocationSelector = false;
            this.ribbonControl.ShowSearchItem = true;
            this.ribbonControl.Size = new System.Drawing.Size(1263, 158);
            this.ribbonControl.StatusBar = this.MainStatusBar;
            this.ribbonControl.ShowCustomizationMenu += new DevExpress.XtraBars.Ribbon.RibbonCustomizationMenuEventHandler(this.OnCustomizationMenuOpening);
            // 
            // ApplicationMenu
            // 
            this.ApplicationMenu.ItemLinks.Add(this.NewFileButton);
            this.ApplicationMenu.ItemLinks.Add(this.OpenFileButton);
            this.ApplicationMenu.Name = "applicationMenu";
            this.ApplicationMenu.Ribbon = this.ribbonControl;
            // 
            // NewFileButton
            // 
            this.NewFileButton.Caption = "Credits";
            this.NewFileButton.Id = 30;
            this.NewFileButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnCredits.ImageOptions.SvgImage")));
            this.NewFileButton.Name = "btnCredits";
            this.NewFileButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnLicenseItemClicked);
            // 
            // OpenFileButton
            // 
            this.OpenFileButton.Caption = "Open";
            this.OpenFileButton.Id = 31;
            this.OpenFileButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnOpen.ImageOptions.SvgImage")));
            this.OpenFileButton.Name = "btnOpen";
            this.OpenFileButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnAboutClicked);
            // 
            // btnSave
            // 
            this.btnSave.Caption = "Save";
            this.btnSave.Id = 33;
            this.btnSave.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnSave.ImageOptions.SvgImage")));
            this.btnSave.Name = "btnSave";
            toolTipTitleItem1.Text = "Save";
            toolTipItem1.Text = ResourceStrings.fu(-550220825);
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.btnSave.SuperTip = superToolTip1;
            this.btnSave.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OpenWorkspaceFolder);
            // 
            // BarController
            // 
            this.BarController.PropertiesBar.AllowLinkLighting = false;
            // 
            // ExportButton
            // 
            this.ExportButton.Caption = "Open Class";
            this.ExportButton.Id = 1;
            this.ExportButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnOpenClass.ImageOptions.SvgImage")));
            this.ExportButton.Name = "btnOpenClass";
            this.ExportButton.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(((DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText) 
            | DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large)));
            toolTipTitleItem2.Text = "Open Class";
            toolTipItem2.Text = ResourceStrings.fu(-550221708);
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem2);
            this.ExportButton.SuperTip = superToolTip2;
            this.ExportButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OpenFileFromDialog);
            // 
            // RefreshButton
            // 
            this.RefreshButton.Caption = "Save Class";
            this.RefreshButton.Id = 2;
            this.RefreshButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnSaveClass.ImageOptions.SvgImage")));
            this.RefreshButton.Name = "btnSaveClass";
            this.RefreshButton.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(((DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText) 
            | DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large)));
            toolTipTitleItem3.Text = "Save Class";
            toolTipItem3.Text = ResourceStrings.fu(-550221794);
            superToolTip3.Items.Add(toolTipTitleItem3);
            superToolTip3.Items.Add(toolTipItem3);
            this.RefreshButton.SuperTip = superToolTip3;
            this.RefreshButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.HandleItemClickAsync);
            // 
            // CollapseButton
            // 
            this.CollapseButton.Caption = "Splash Screen";
            this.CollapseButton.Id = 3;
            this.CollapseButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnSplashScreen.ImageOptions.SvgImage")));
            this.CollapseButton.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E));
            this.CollapseButton.Name = "btnSplashScreen";
            this.CollapseButton.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.CollapseButton.ShowItemShortcut = DevExpress.Utils.DefaultBoolean.True;
            toolTipTitleItem4.Text = ResourceStrings.fu(-550221463);
            toolTipItem4.Text = ResourceStrings.fu(-550221476);
            superToolTip4.Items.Add(toolTipTitleItem4);
            superToolTip4.Items.Add(toolTipItem4);
            this.CollapseButton.SuperTip = superToolTip4;
            this.CollapseButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.RunSelectedScript);
            // 
            // ExpandButton
            // 
            this.ExpandButton.Caption = "Create class";
            this.ExpandButton.Id = 4;
            this.ExpandButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnViewClass.ImageOptions.SvgImage")));
            this.ExpandButton.Name = "btnViewClass";
            this.ExpandButton.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(((DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText) 
            | DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large)));
            toolTipTitleItem5.Text = ResourceStrings.fu(-550209951);
            toolTipItem5.Text = ResourceStrings.fu(-550209965);
            superToolTip5.Items.Add(toolTipTitleItem5);
            superToolTip5.Items.Add(toolTipItem5);
            this.ExpandButton.SuperTip = superToolTip5;
            this.ExpandButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.RunCommandAsync);
            // 
            // WorkspaceMenuItem
            // 
            this.WorkspaceMenuItem.Caption = "Workspaces";
            this.WorkspaceMenuItem.Id = 8;
            this.WorkspaceMenuItem.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("workspaceMenuItem1.ImageOptions.SvgImage")));
            this.WorkspaceMenuItem.Name = "workspaceMenuItem1";
            this.WorkspaceMenuItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem6.Text = "Workspaces";
            toolTipItem6.Text = "Manages your workspaces: creates, updates, and deletes workspaces.";
            superToolTip6.Items.Add(toolTipTitleItem6);
            superToolTip6.Items.Add(toolTipItem6);
            this.WorkspaceMenuItem.SuperTip = superToolTip6;
            this.WorkspaceMenuItem.WorkspaceManager = this.WorkspaceRegistry;
            this.WorkspaceRegistry.TargetControl = this;
            this.WorkspaceRegistry.TransitionType = pushTransition1;
            // 
            // LayoutButton
            // 
            this.LayoutButton.Caption = "Exit";
            this.LayoutButton.Id = 12;
            this.LayoutButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnExit.ImageOptions.SvgImage")));
            this.LayoutButton.Name = "btnExit";
            this.LayoutButton.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(((DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText) 
            | DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large)));
            toolTipTitleItem7.Text = "Exit";
            toolTipItem7.Text = "Close the application.";
            superToolTip7.Items.Add(toolTipTitleItem7);
            superToolTip7.Items.Add(toolTipItem7);
            this.LayoutButton.SuperTip = superToolTip7;
            this.LayoutButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ClearWorkspace);
            // 
            // AlignButton
            // 
            this.AlignButton.Caption = "Help";
            this.AlignButton.Id = 13;
            this.AlignButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnHelp.ImageOptions.SvgImage")));
            this.AlignButton.Name = "btnHelp";
            this.AlignButton.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(((DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText) 
            | DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large)));
            toolTipTitleItem8.Text = ResourceStrings.fu(-550209583);
            toolTipItem8.Text = "The QubeXL help documentation.";
            superToolTip8.Items.Add(toolTipTitleItem8);
            superToolTip8.Items.Add(toolTipItem8);
            this.AlignButton.SuperTip = superToolTip8;
            this.AlignButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.HandleScriptActionAsync);
            // 
            // ProgressItem
            // 
            this.ProgressItem.Caption = "Progress";
            this.ProgressItem.CaptionAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.ProgressItem.Edit = this.ProgressBarRepository;
            this.ProgressItem.Id = 14;
            this.ProgressItem.Name = "beProgress";
            toolTipItem9.Text = "Progress";
            superToolTip9.Items.Add(toolTipItem9);
            this.ProgressItem.SuperTip = superToolTip9;
            this.ProgressItem.ItemDoubleClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ShowErrorListFromMenu);
            // 
            // ProgressBarRepository
            // 
            this.ProgressBarRepository.Name = "repositoryItemProgressBar1";
            // 
            // CancelButton
            // 
            this.CancelButton.Caption = "Create method";
            this.CancelButton.Id = 15;
            this.CancelButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnCreateMethod.ImageOptions.SvgImage")));
            this.CancelButton.Name = "btnCreateMethod";
            this.CancelButton.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem10.Text = ResourceStrings.fu(-550210553);
            toolTipItem10.Text = ResourceStrings.fu(-550210314);
            superToolTip10.Items.Add(toolTipTitleItem10);
            superToolTip10.Items.Add(toolTipItem10);
            this.CancelButton.SuperTip = superToolTip10;
            this.CancelButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OpenSelectedTable);
            // 
            // ScriptMenu
            // 
            this.ScriptMenu.Caption = "Method";
            this.ScriptMenu.Id = 16;
            this.ScriptMenu.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("subMethod.ImageOptions.SvgImage")));
            this.ScriptMenu.Name = "subMethod";
            this.ScriptMenu.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem11.Text = ResourceStrings.fu(-550210195);
            toolTipItem11.Text = ResourceStrings.fu(-550210222);
            superToolTip11.Items.Add(toolTipTitleItem11);
            superToolTip11.Items.Add(toolTipItem11);
            this.ScriptMenu.SuperTip = superToolTip11;
            this.ScriptMenu.GetItemData += new System.EventHandler(this.RebuildRecentMenu);
            // 
            // RunScriptButton
            // 
            this.RunScriptButton.Caption = ResourceStrings.fu(-550220133);
            this.RunScriptButton.Id = 17;
            this.RunScriptButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnCommentBlock.ImageOptions.SvgImage")));
            this.RunScriptButton.Name = "btnCommentBlock";
            this.RunScriptButton.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem12.Text = ResourceStrings.fu(-550220133);
            toolTipItem12.Text = "Generates a comment block to place the begining of the class.";
            superToolTip12.Items.Add(toolTipTitleItem12);
            superToolTip12.Items.Add(toolTipItem12);
            this.RunScriptButton.SuperTip = superToolTip12;
            this.RunScriptButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.RefreshTree);
            // 
            // ShowLineNumbersItem
            // 
            this.ShowLineNumbersItem.Caption = ResourceStrings.fu(-550218373);
            this.ShowLineNumbersItem.Id = 18;
            this.ShowLineNumbersItem.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("checkClassView.ImageOptions.SvgImage")));
            this.ShowLineNumbersItem.Name = "checkClassView";
            this.ShowLineNumbersItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem13.Text = ResourceStrings.fu(-550218373);
            toolTipItem13.Text = "Show or hide the class explorer.";
            superToolTip13.Items.Add(toolTipTitleItem13);
            superToolTip13.Items.Add(toolTipItem13);
            this.ShowLineNumbersItem.SuperTip = superToolTip13;
            this.ShowLineNumbersItem.Tag = "Toolbars";
            this.ShowLineNumbersItem.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.ToggleDetailPanel);
            // 
            // WordWrapItem
            // 
            this.WordWrapItem.Caption = ResourceStrings.fu(-550196925);
            this.WordWrapItem.Id = 19;
            this.WordWrapItem.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("checkOutputView.ImageOptions.SvgImage")));
            this.WordWrapItem.Name = "checkOutputView";
            this.WordWrapItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem14.Text = ResourceStrings.fu(-550196925);
            toolTipItem14.Text = "Show or hide the with the generated code.";
            superToolTip14.Items.Add(toolTipTitleItem14);
            superToolTip14.Items.Add(toolTipItem14);
            this.WordWrapItem.SuperTip = superToolTip14;
            this.WordWrapItem.Tag = "Toolbars";
            this.WordWrapItem.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.ToggleExplorerPanel);
            // 
            // AutoCompleteItem
            // 
            this.AutoCompleteItem.Caption = ResourceStrings.fu(-550210610);
            this.AutoCompleteItem.Id = 20;
            this.AutoCompleteItem.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("checkFindView.ImageOptions.SvgImage")));
            this.AutoCompleteItem.Name = "checkFindView";
            this.AutoCompleteItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem15.Text = ResourceStrings.fu(-550210610);
            toolTipItem15.Text = "Allows user to search for key words in the generated zdoe.";
            superToolTip15.Items.Add(toolTipTitleItem15);
            superToolTip15.Items.Add(toolTipItem15);
            this.AutoCompleteItem.SuperTip = superToolTip15;
            this.AutoCompleteItem.Tag = "Toolbars";
            this.AutoCompleteItem.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.ToggleOverviewPanel);
            // 
            // HighlightItem
            // 
            this.HighlightItem.Caption = ResourceStrings.fu(-550205935);
            this.HighlightItem.Id = 21;
            this.HighlightItem.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("checkErrorView.ImageOptions.SvgImage")));
            this.HighlightItem.Name = "checkErrorView";
            this.HighlightItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem16.Text = ResourceStrings.fu(-550205935);
            toolTipItem16.Text = "Show or hide the errors.";
            superToolTip16.Items.Add(toolTipTitleItem16);
            superToolTip16.Items.Add(toolTipItem16);
            this.HighlightItem.SuperTip = superToolTip16;
            this.HighlightItem.Tag = "Toolbars";
            this.HighlightItem.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.ToggleMessagesPanel);
            // 
            // UndoButton
            // 
            this.UndoButton.Caption = "New Class";
            this.UndoButton.Id = 26;
            this.UndoButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnNewClass.ImageOptions.SvgImage")));
            this.UndoButton.Name = "btnNewClass";
            this.UndoButton.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem17.Text = "New Class";
            toolTipItem17.Text = "Creates a new class and writes a C# hello world solution in the editor.";
            superToolTip17.Items.Add(toolTipTitleItem17);
            superToolTip17.Items.Add(toolTipItem17);
            this.UndoButton.SuperTip = superToolTip17;
            this.UndoButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ShowSelectedDependencies);
            // 
            // RedoButton
            // 
            this.RedoButton.Caption = "Class View";
            this.RedoButton.Id = 27;
            this.RedoButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnEditorView.ImageOptions.SvgImage")));
            this.RedoButton.Name = "btnEditorView";
            this.RedoButton.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem18.Text = "Class View";
            toolTipItem18.Text = ResourceStrings.fu(-550207880);
            superToolTip18.Items.Add(toolTipTitleItem18);
            superToolTip18.Items.Add(toolTipItem18);
            this.RedoButton.SuperTip = superToolTip18;
            this.RedoButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ShowSelectedDependents);
            // 
            // FindButton
            // 
            this.FindButton.Caption = "Output View";
            this.FindButton.Id = 29;
            this.FindButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnOutputView.ImageOptions.SvgImage")));
            this.FindButton.Name = "btnOutputView";
            this.FindButton.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem19.Text = ResourceStrings.fu(-550207781);
            toolTipItem19.Text = ResourceStrings.fu(-550207796);
            superToolTip19.Items.Add(toolTipTitleItem19);
            superToolTip19.Items.Add(toolTipItem19);
            this.FindButton.SuperTip = superToolTip19;
            this.FindButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.NewDependencyView);
            // 
            // SaveFileButton
            // 
            this.SaveFileButton.Caption = ResourceStrings.fu(-550190506);
            this.SaveFileButton.Id = 32;
            this.SaveFileButton.ItemAppearance.Normal.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.SaveFileButton.ItemAppearance.Normal.Options.UseBackColor = true;
            this.SaveFileButton.Name = ResourceStrings.fu(-550207637);
            this.SaveFileButton.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.SaveFileButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnUnlockItemClicked);
            // 
            // CloseFileButton
            // 
            this.CloseFileButton.Caption = "Error View";
            this.CloseFileButton.Id = 34;
            this.CloseFileButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnErrorView.ImageOptions.SvgImage")));
            this.CloseFileButton.Name = "btnErrorView";
            this.CloseFileButton.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem20.Text = "Error View";
            toolTipItem20.Text = ResourceStrings.fu(-550207740);
            superToolTip20.Items.Add(toolTipTitleItem20);
            superToolTip20.Items.Add(toolTipItem20);
            this.CloseFileButton.SuperTip = superToolTip20;
            this.CloseFileButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OpenScratchpad);
            // 
            // fontSize
            // 
            this.fontSize.Caption = "Font Size";
            this.fontSize.Id = 37;
            this.fontSize.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("fontSize.ImageOptions.SvgImage")));
            this.fontSize.Name = "fontSize";
            this.fontSize.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem21.Text = "Font Size";
            toolTipItem21.Text = ResourceStrings.fu(-550208434);
            superToolTip21.Items.Add(toolTipTitleItem21);
            superToolTip21.Items.Add(toolTipItem21);
            this.fontSize.SuperTip = superToolTip21;
            this.fontSize.Popup += new System.EventHandler(this.OnScriptTextChanged);
            this.fontSize.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnRebuildScriptClicked);
            // 
            // WrapLinesItem
            // 
            this.WrapLinesItem.Caption = ResourceStrings.fu(-550208284);
            this.WrapLinesItem.Id = 38;
            this.WrapLinesItem.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnFind.ImageOptions.SvgImage")));
            this.WrapLinesItem.Name = "btnFind";
            this.WrapLinesItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem22.Text = ResourceStrings.fu(-550208384);
            toolTipItem22.Text = resources.GetString(ResourceStrings.fu(-550208150));
            superToolTip22.Items.Add(toolTipTitleItem22);
            superToolTip22.Items.Add(toolTipItem22);
            this.WrapLinesItem.SuperTip = superToolTip22;
            this.WrapLinesItem.Tag = "Toolbars";
            this.WrapLinesItem.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.ToggleScriptPanel);
            // 
            // FontSizeItem
            // 
            this.FontSizeItem.Caption = ResourceStrings.fu(-550208175);
            this.FontSizeItem.Edit = this.FontSizeRepository;
            this.FontSizeItem.EditValue = ResourceStrings.fu(-550208192);
            this.FontSizeItem.Id = 39;
            this.FontSizeItem.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Immediate;
            this.FontSizeItem.Name = "beFontSize";
            toolTipTitleItem23.Text = ResourceStrings.fu(-550208175);
            toolTipItem23.Text = ResourceStrings.fu(-550208223);
            superToolTip23.Items.Add(toolTipTitleItem23);
            superToolTip23.Items.Add(toolTipItem23);
            this.FontSizeItem.SuperTip = superToolTip23;
            this.FontSizeItem.Tag = "Toolbars";
            this.FontSizeItem.EditValueChanged += new System.EventHandler(this.CollapseTree);
            // 
            // FontSizeRepository
            // 
            this.FontSizeRepository.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.FontSizeRepository.AutoHeight = false;
            this.FontSizeRepository.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.FontSizeRepository.EditValueChangedDelay = 1;
            this.FontSizeRepository.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.FontSizeRepository.IsFloatValue = false;
            this.FontSizeRepository.MaskSettings.Set(ResourceStrings.fu(-550201893), "N00");
            this.FontSizeRepository.MaxValue = new decimal(new int[] {
            64,
            0,
            0,
            0});
            this.FontSizeRepository.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.FontSizeRepository.Name = "spinFontSize";
            // 
            // LayoutOptionsButton
            // 
            this.LayoutOptionsButton.Caption = "Compile";
            this.LayoutOptionsButton.Id = 40;
            this.LayoutOptionsButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnCompile.ImageOptions.SvgImage")));
            this.LayoutOptionsButton.Name = "btnCompile";
            this.LayoutOptionsButton.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem24.Text = "Compile";
            toolTipItem24.Text = ResourceStrings.fu(-550208122);
            superToolTip24.Items.Add(toolTipTitleItem24);
            superToolTip24.Items.Add(toolTipItem24);
            this.LayoutOptionsButton.SuperTip = superToolTip24;
            this.LayoutOptionsButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnRefreshIntellisenseClick);
            // 
            // ThemeButton
            // 
            this.ThemeButton.Caption = "Qube Help";
            this.ThemeButton.Id = 41;
            this.ThemeButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem12.ImageOptions.SvgImage")));
            this.ThemeButton.Name = "barButtonItem12";
            this.ThemeButton.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem25.Text = "QubeXL Help";
            toolTipItem25.Text = "The help for the QubeXL site.";
            superToolTip25.Items.Add(toolTipTitleItem25);
            superToolTip25.Items.Add(toolTipItem25);
            this.ThemeButton.SuperTip = superToolTip25;
            this.ThemeButton.Tag = "Toolbars";
            this.ThemeButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OpenSearch);
            // 
            // SkinMenu
            // 
            this.SkinMenu.Id = 43;
            this.SkinMenu.Name = "skinDropDownButtonItem2";
            this.SkinMenu.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.SkinMenu.Tag = "Toolbars";
            // 
            // ResetSkinButton
            // 
            this.ResetSkinButton.Caption = ResourceStrings.fu(-550186504);
            this.ResetSkinButton.Id = 44;
            this.ResetSkinButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject(ResourceStrings.fu(-550208680))));
            this.ResetSkinButton.Name = ResourceStrings.fu(-550208724);
            toolTipItem26.Text = ResourceStrings.fu(-550208754);
            superToolTip26.Items.Add(toolTipItem26);
            this.ResetSkinButton.SuperTip = superToolTip26;
            this.ResetSkinButton.Tag = "Toolbars";
            this.ResetSkinButton.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.ResetSkinButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.CancelCalculation);
            // 
            // DarkSkinItem
            // 
            this.DarkSkinItem.Caption = ResourceStrings.fu(-550208523);
            this.DarkSkinItem.Id = 45;
            this.DarkSkinItem.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject(ResourceStrings.fu(-550208550))));
            this.DarkSkinItem.Name = ResourceStrings.fu(-550208589);
            this.DarkSkinItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem27.Text = ResourceStrings.fu(-550208606);
            toolTipItem27.Text = ResourceStrings.fu(-550208626);
            superToolTip27.Items.Add(toolTipTitleItem27);
            superToolTip27.Items.Add(toolTipItem27);
            this.DarkSkinItem.SuperTip = superToolTip27;
            this.DarkSkinItem.Tag = "Toolbars";
            this.DarkSkinItem.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.ToggleTreePanel);
            // 
            // MaxParallelismItem
            // 
            this.MaxParallelismItem.Caption = "Tone";
            this.MaxParallelismItem.Edit = this.MaxParallelismRepository;
            this.MaxParallelismItem.Id = 46;
            this.MaxParallelismItem.Name = "beBackgroundTone";
            toolTipTitleItem28.Text = ResourceStrings.fu(-550209511);
            toolTipItem28.Text = "Sets the tone of the background.";
            superToolTip28.Items.Add(toolTipTitleItem28);
            superToolTip28.Items.Add(toolTipItem28);
            this.MaxParallelismItem.SuperTip = superToolTip28;
            this.MaxParallelismItem.EditValueChanged += new System.EventHandler(this.OnMaxConcurrencyChanged);
            // 
            // MaxParallelismRepository
            // 
            this.MaxParallelismRepository.AutoHeight = false;
            this.MaxParallelismRepository.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.MaxParallelismRepository.IsFloatValue = false;
            this.MaxParallelismRepository.MaskSettings.Set(ResourceStrings.fu(-550201893), "N00");
            this.MaxParallelismRepository.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.MaxParallelismRepository.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.MaxParallelismRepository.Name = "spinBackgroundTone";
            // 
            // NumBackupsItem
            // 
            this.NumBackupsItem.Caption = "Hue";
            this.NumBackupsItem.Edit = this.NumBackupsRepository;
            this.NumBackupsItem.EditValue = ResourceStrings.fu(-550208192);
            this.NumBackupsItem.Id = 47;
            this.NumBackupsItem.Name = "beHue";
            toolTipItem29.Text = resources.GetString(ResourceStrings.fu(-550209177));
            superToolTip29.Items.Add(toolTipItem29);
            this.NumBackupsItem.SuperTip = superToolTip29;
            this.NumBackupsItem.EditValueChanged += new System.EventHandler(this.SaveBackupCount);
            // 
            // NumBackupsRepository
            // 
            this.NumBackupsRepository.AutoHeight = false;
            this.NumBackupsRepository.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.NumBackupsRepository.IsFloatValue = false;
            this.NumBackupsRepository.MaskSettings.Set(ResourceStrings.fu(-550201893), "N00");
            this.NumBackupsRepository.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.NumBackupsRepository.Name = "spinBackgroundHue";
            // 
            // DarkModeInScriptItem
            // 
            this.DarkModeInScriptItem.Caption = ResourceStrings.fu(-550209240);
            this.DarkModeInScriptItem.CheckBoxVisibility = DevExpress.XtraBars.CheckBoxVisibility.AfterText;
            this.DarkModeInScriptItem.Id = 48;
            this.DarkModeInScriptItem.Name = ResourceStrings.fu(-550209256);
            toolTipItem30.Text = ResourceStrings.fu(-550209279);
            superToolTip30.Items.Add(toolTipItem30);
            this.DarkModeInScriptItem.SuperTip = superToolTip30;
            this.DarkModeInScriptItem.Tag = "Toolbars";
            this.DarkModeInScriptItem.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.SaveDarkModeSetting);
            // 
            // SaveLayoutButton
            // 
            this.SaveLayoutButton.Caption = ResourceStrings.fu(-550209065);
            this.SaveLayoutButton.Id = 49;
            this.SaveLayoutButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject(ResourceStrings.fu(-550209082))));
            this.SaveLayoutButton.Name = ResourceStrings.fu(-550209134);
            this.SaveLayoutButton.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipItem31.Text = ResourceStrings.fu(-550209148);
            superToolTip31.Items.Add(toolTipItem31);
            this.SaveLayoutButton.SuperTip = superToolTip31;
            this.SaveLayoutButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ShowErrorListFromButton);
            // 
            // ResetLayoutButton
            // 
            this.ResetLayoutButton.Caption = ResourceStrings.fu(-550214034);
            this.ResetLayoutButton.Id = 50;
            this.ResetLayoutButton.ImageOptions.SvgImage = ImageResources.GetSvgImage03();
            this.ResetLayoutButton.Name = ResourceStrings.fu(-550214053);
            toolTipTitleItem32.Text = ResourceStrings.fu(-550219802);
            toolTipItem32.Text = ResourceStrings.fu(-550214080);
            superToolTip32.Items.Add(toolTipTitleItem32);
            superToolTip32.Items.Add(toolTipItem32);
            this.ResetLayoutButton.SuperTip = superToolTip32;
            this.ResetLayoutButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnPresentStoryBoardClick);
            // 
            // AboutButton
            // 
            this.AboutButton.Caption = ResourceStrings.fu(-550217510);
            this.AboutButton.Id = 51;
            this.AboutButton.ImageOptions.SvgImage = ImageResources.GetSvgImage02();
            this.AboutButton.Name = ResourceStrings.fu(-550214142);
            this.AboutButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnShowStoryBoardClick);
            // 
            // ToolbarVisibleItem
            // 
            this.ToolbarVisibleItem.Caption = ResourceStrings.fu(-550213907);
            this.ToolbarVisibleItem.CheckBoxVisibility = DevExpress.XtraBars.CheckBoxVisibility.AfterText;
            this.ToolbarVisibleItem.Id = 52;
            this.ToolbarVisibleItem.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject(ResourceStrings.fu(-550213934))));
            this.ToolbarVisibleItem.Name = ResourceStrings.fu(-550213980);
            this.ToolbarVisibleItem.Tag = "Toolbars";
            this.ToolbarVisibleItem.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.OnShowOnOpenChanged);
            // 
            // OdataBasePathItem
            // 
            this.OdataBasePathItem.Caption = ResourceStrings.fu(-550214012);
            this.OdataBasePathItem.Edit = this.OdataBasePathRepository;
            this.OdataBasePathItem.EditWidth = 120;
            this.OdataBasePathItem.Id = 53;
            this.OdataBasePathItem.Name = ResourceStrings.fu(-550213771);
            toolTipTitleItem33.Text = ResourceStrings.fu(-550213799);
            toolTipItem33.Text = resources.GetString(ResourceStrings.fu(-550213812));
            superToolTip33.Items.Add(toolTipTitleItem33);
            superToolTip33.Items.Add(toolTipItem33);
            this.OdataBasePathItem.SuperTip = superToolTip33;
            // 
            // OdataBasePathRepository
            // 
            this.OdataBasePathRepository.AutoHeight = false;
            this.OdataBasePathRepository.Name = ResourceStrings.fu(-550213845);
            // 
            // BrowseOdataButton
            // 
            this.BrowseOdataButton.Caption = ResourceStrings.fu(-550213858);
            this.BrowseOdataButton.Id = 56;
            this.BrowseOdataButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject(ResourceStrings.fu(-550213873))));
            this.BrowseOdataButton.Name = ResourceStrings.fu(-550213672);
            this.BrowseOdataButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnShowOdataLogClick);
            // 
            // RunButton
            // 
            this.RunButton.Caption = ResourceStrings.fu(-550213689);
            this.RunButton.Id = 59;
            this.RunButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject(ResourceStrings.fu(-550213714))));
            this.RunButton.Name = ResourceStrings.fu(-550214535);
            this.RunButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnStartServerClick);
            // 
            // ClearOdataButton
            // 
            this.ClearOdataButton.Caption = ResourceStrings.fu(-550214558);
            this.ClearOdataButton.Enabled = false;
            this.ClearOdataButton.Id = 60;
            this.ClearOdataButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject(ResourceStrings.fu(-550214582))));
            this.ClearOdataButton.Name = ResourceStrings.fu(-550214618);
            this.ClearOdataButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnStopServerClick);
            // 
            // ColorItem
            // 
            this.ColorItem.Caption = ResourceStrings.fu(-550214648);
            this.ColorItem.Edit = this.ColorNameRepository;
            this.ColorItem.EditWidth = 240;
            this.ColorItem.Id = 61;
            this.ColorItem.Name = ResourceStrings.fu(-550214401);
            // 
            // ColorNameRepository
            // 
            this.ColorNameRepository.AutoHeight = false;
            this.ColorNameRepository.Name = ResourceStrings.fu(-550214430);
            this.ColorNameRepository.ReadOnly = true;
            // 
            // ShowHelpButton
            // 
            this.ShowHelpButton.Caption = ResourceStrings.fu(-550214454);
            this.ShowHelpButton.Id = 62;
            this.ShowHelpButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject(ResourceStrings.fu(-550214467))));
            this.ShowHelpButton.Name = ResourceStrings.fu(-550214515);
            this.ShowHelpButton.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem34.Text = ResourceStrings.fu(-550214454);
            toolTipItem34.Text = ResourceStrings.fu(-550214293);
            superToolTip34.Items.Add(toolTipTitleItem34);
            superToolTip34.Items.Add(toolTipItem34);
            this.ShowHelpButton.SuperTip = superToolTip34;
            this.ShowHelpButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.HandleErrorListAsync);
            // 
            // CheckUpdatesButton
            // 
            this.CheckUpdatesButton.Caption = ResourceStrings.fu(-550214201);
            this.CheckUpdatesButton.Id = 63;
            this.CheckUpdatesButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject(ResourceStrings.fu(-550214226))));
            this.CheckUpdatesButton.Name = ResourceStrings.fu(-550215054);
            this.CheckUpdatesButton.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem35.Text = ResourceStrings.fu(-550215076);
            toolTipItem35.Text = ResourceStrings.fu(-550215109);
            superToolTip35.Items.Add(toolTipTitleItem35);
            superToolTip35.Items.Add(toolTipItem35);
            this.CheckUpdatesButton.SuperTip = superToolTip35;
            this.CheckUpdatesButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.HandleScratchpadAsync);
            // 
            // HomePage
            // 
            this.HomePage.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.HomePageGroup,
            this.OptionsPageGroup,
            this.ViewPageGroup,
            this.DiagramPageGroup,
            this.ToolsPageGroup});
            this.HomePage.Name = "homeRibbonPage";
            this.HomePage.Text = "Home";
            // 
            // HomePageGroup
            // 
            this.HomePageGroup.ItemLinks.Add(this.ExportButton);
            this.HomePageGroup.ItemLinks.Add(this.RefreshButton);
            this.HomePageGroup.ItemLinks.Add(this.ExpandButton);
            this.HomePageGroup.ItemLinks.Add(this.LayoutButton);
            this.HomePageGroup.ItemLinks.Add(this.ScriptMenu);
            this.HomePageGroup.ItemLinks.Add(this.FontSizeItem);
            this.HomePageGroup.Name = "applicationRibbonPageGroup";
            this.HomePageGroup.Text = "Application";
            // 
            // OptionsPageGroup
            // 
            this.OptionsPageGroup.ItemLinks.Add(this.ResetLayoutButton);
            this.OptionsPageGroup.ItemLinks.Add(this.AboutButton);
            this.OptionsPageGroup.ItemLinks.Add(this.ToolbarVisibleItem);
            this.OptionsPageGroup.Name = ResourceStrings.fu(-550214988);
            this.OptionsPageGroup.Text = ResourceStrings.fu(-550219802);
            // 
            // ViewPageGroup
            // 
            this.ViewPageGroup.ItemLinks.Add(this.CollapseButton);
            this.ViewPageGroup.ItemLinks.Add(this.fontSize);
            this.ViewPageGroup.ItemLinks.Add(this.ThemeButton);
            this.ViewPageGroup.ItemLinks.Add(this.DarkModeInScriptItem);
            this.ViewPageGroup.Name = "viewRibbonPageGroup";
            this.ViewPageGroup.Text = ResourceStrings.fu(-550196925);
            // 
            // DiagramPageGroup
            // 
            this.DiagramPageGroup.ItemLinks.Add(this.AlignButton);
            this.DiagramPageGroup.ItemLinks.Add(this.CheckUpdatesButton);
            this.DiagramPageGroup.ItemLinks.Add(this.ShowHelpButton);
            this.DiagramPageGroup.ItemLinks.Add(this.UndoButton);
            this.DiagramPageGroup.ItemLinks.Add(this.RedoButton);
            this.DiagramPageGroup.ItemLinks.Add(this.FindButton);
            this.DiagramPageGroup.ItemLinks.Add(this.SaveLayoutButton);
            this.DiagramPageGroup.Name = ResourceStrings.fu(-550215026);
            this.DiagramPageGroup.Text = ResourceStrings.fu(-550214787);
            // 
            // ToolsPageGroup
            // 
            this.ToolsPageGroup.ItemLinks.Add(this.WorkspaceMenuItem);
            this.ToolsPageGroup.ItemLinks.Add(this.CancelButton);
            this.ToolsPageGroup.ItemLinks.Add(this.RunScriptButton);
            this.ToolsPageGroup.ItemLinks.Add(this.DarkSkinItem);
            this.ToolsPageGroup.ItemLinks.Add(this.ShowLineNumbersItem);
            this.ToolsPageGroup.ItemLinks.Add(this.WordWrapItem);
            this.ToolsPageGroup.ItemLinks.Add(this.WrapLinesItem);
            this.ToolsPageGroup.ItemLinks.Add(this.AutoCompleteItem);
            this.ToolsPageGroup.ItemLinks.Add(this.HighlightItem);
            this.ToolsPageGroup.ItemLinks.Add(this.CloseFileButton);
            this.ToolsPageGroup.ItemLinks.Add(this.SkinMenu);
            this.ToolsPageGroup.Name = ResourceStrings.fu(-550214801);
            this.ToolsPageGroup.Text = ResourceStrings.fu(-550217491);
            // 
            // SettingsPage
            // 
            this.SettingsPage.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.SettingsPageGroup});
            this.SettingsPage.Name = "ribbonPage1";
            this.SettingsPage.Text = "Visuals";
            // 
            // SettingsPageGroup
            // 
            this.SettingsPageGroup.ItemLinks.Add(this.OdataBasePathItem);
            this.SettingsPageGroup.ItemLinks.Add(this.ColorItem);
            this.SettingsPageGroup.ItemLinks.Add(this.RunButton);
            this.SettingsPageGroup.ItemLinks.Add(this.ClearOdataButton);
            this.SettingsPageGroup.ItemLinks.Add(this.BrowseOdataButton);
            this.SettingsPageGroup.Name = "ribbonPageGroup1";
            this.SettingsPageGroup.Text = "Embellishments";
            // 
            // DiagramPage
            // 
            this.DiagramPage.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.DiagramViewGroup});
            this.DiagramPage.Name = "ribbonPage2";
            this.DiagramPage.Text = "Security";
            // 
            // DiagramViewGroup
            // 
            this.DiagramViewGroup.ItemLinks.Add(this.LayoutOptionsButton);
            this.DiagramViewGroup.ItemLinks.Add(this.MaxParallelismItem);
            this.DiagramViewGroup.ItemLinks.Add(this.NumBackupsItem);
            this.DiagramViewGroup.Name = "ribbonPageGroup2";
            this.DiagramViewGroup.Text = "Global Options";
            // 
            // OdataTimeRepository
            // 
            this.OdataTimeRepository.AutoHeight = false;
            this.OdataTimeRepository.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.OdataTimeRepository.MaskSettings.Set(ResourceStrings.fu(-550201893), "");
            this.OdataTimeRepository.Name = "repositoryItemTimeEdit1";
            this.OdataTimeRepository.ReadOnly = true;
            this.OdataTimeRepository.ShowDropDown = DevExpress.XtraEditors.Controls.ShowDropDown.Never;
            // 
            // ColorCodeRepository
            // 
            this.ColorCodeRepository.AutoHeight = false;
            this.ColorCodeRepository.Name = "repositoryItemTextEdit2";
            // 
            // MainStatusBar
            // 
            this.MainStatusBar.ItemLinks.Add(this.ResetSkinButton);
            this.MainStatusBar.ItemLinks.Add(this.SaveFileButton);
            this.MainStatusBar.ItemLinks.Add(this.ProgressItem);
            this.MainStatusBar.Location = new System.Drawing.Point(0, 622);
            this.MainStatusBar.Margin = new System.Windows.Forms.Padding(470, 492, 470, 492);
            this.MainStatusBar.Name = "ribbonStatusBar";
            this.MainStatusBar.Ribbon = this.ribbonControl;
            this.MainStatusBar.Size = new System.Drawing.Size(1263, 24);
            // 
            // FormatButton
            // 
            this.FormatButton.Caption = ResourceStrings.fu(-550214774);
            this.FormatButton.Id = 22;
            this.FormatButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject(ResourceStrings.fu(-550214778))));
            this.FormatButton.Name = ResourceStrings.fu(-550215600);
            this.FormatButton.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem36.Text = ResourceStrings.fu(-550215624);
            toolTipItem36.Text = ResourceStrings.fu(-550215635);
            superToolTip36.Items.Add(toolTipTitleItem36);
            superToolTip36.Items.Add(toolTipItem36);
            this.FormatButton.SuperTip = superToolTip36;
            // 
            // CommentButton
            // 
            this.CommentButton.Caption = ResourceStrings.fu(-550215471);
            this.CommentButton.Id = 23;
            this.CommentButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject(ResourceStrings.fu(-550215474))));
            this.CommentButton.Name = ResourceStrings.fu(-550215527);
            this.CommentButton.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem37.Text = ResourceStrings.fu(-550215550);
            toolTipItem37.Text = ResourceStrings.fu(-550215312);
            superToolTip37.Items.Add(toolTipTitleItem37);
            superToolTip37.Items.Add(toolTipItem37);
            this.CommentButton.SuperTip = superToolTip37;
            // 
            // CollapseRegionsItem
            // 
            this.CollapseRegionsItem.Caption = "Context";
            this.CollapseRegionsItem.CheckBoxVisibility = DevExpress.XtraBars.CheckBoxVisibility.AfterText;
            this.CollapseRegionsItem.Id = 24;
            this.CollapseRegionsItem.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("checkContext.ImageOptions.SvgImage")));
            this.CollapseRegionsItem.Name = "checkContext";
            this.CollapseRegionsItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            // 
            // dockManager
            // 
            this.dockManager.Controller = this.BarController;
            // 
            // 
            // 
            this.dockManager.DockingOptions.FloatPanelsAlwaysOnTop = DevExpress.Utils.DefaultBoolean.True;
            this.dockManager.Form = this;
            this.dockManager.LayoutVersion = "18.1";
            this.dockManager.RootPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] {
            this.TreePanel,
            this.ScriptPanel,
            this.GridPanel,
            this.LogPanel,
            this.EditorPanel,
            this.DiagramPanel});
            this.dockManager.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "DevExpress.XtraBars.StandaloneBarDockControl",
            "System.Windows.Forms.StatusBar",
            "System.Windows.Forms.MenuStrip",
            "System.Windows.Forms.StatusStrip",
            "DevExpress.XtraBars.Ribbon.RibbonStatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonControl",
            "DevExpress.XtraBars.Navigation.OfficeNavigationBar",
            "DevExpress.XtraBars.Navigation.TileNavPane",
            "DevExpress.XtraBars.TabFormControl",
            "DevExpress.XtraBars.FluentDesignSystem.FluentDesignFormControl",
            "DevExpress.XtraBars.ToolbarForm.ToolbarFormControl"});
            // 
            // TreePanel
            // 
            this.TreePanel.Controls.Add(this.TreePanelContainer);
            customHeaderButtonImageOptions1.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("customHeaderButtonImageOptions1.SvgImage")));
            customHeaderButtonImageOptions1.SvgImageSize = new System.Drawing.Size(16, 16);
            customHeaderButtonImageOptions2.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("customHeaderButtonImageOptions2.SvgImage")));
            customHeaderButtonImageOptions2.SvgImageSize = new System.Drawing.Size(16, 16);
            customHeaderButtonImageOptions3.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("customHeaderButtonImageOptions3.SvgImage")));
            customHeaderButtonImageOptions3.SvgImageSize = new System.Drawing.Size(16, 16);
            this.TreePanel.CustomHeaderButtons.AddRange(new DevExpress.XtraBars.Docking2010.IButton[] {
            new DevExpress.XtraBars.Docking.CustomHeaderButton("invertbites", false, customHeaderButtonImageOptions1, DevExpress.XtraBars.Docking2010.ButtonStyle.PushButton, "Invert Selection", -1, true, null, true, false, true, serializableAppearanceObject1, null, -1),
            new DevExpress.XtraBars.Docking.CustomHeaderButton("expand-all", false, customHeaderButtonImageOptions2, DevExpress.XtraBars.Docking2010.ButtonStyle.PushButton, "Expand All", -1, true, null, true, false, true, serializableAppearanceObject2, null, -1),
            new DevExpress.XtraBars.Docking.CustomHeaderButton(ResourceStrings.fu(-550220133), false, customHeaderButtonImageOptions3, DevExpress.XtraBars.Docking2010.ButtonStyle.PushButton, "Check All Filtered", -1, true, null, true, false, true, serializableAppearanceObject3, null, -1)});
            this.TreePanel.Dock = DevExpress.XtraBars.Docking.DockingStyle.Left;
            this.TreePanel.ID = new System.Guid("a03a138f-d60c-416b-afe2-b14fdba71b62");
            this.TreePanel.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("dockPanelContext.ImageOptions.SvgImage")));
            this.TreePanel.Location = new System.Drawing.Point(0, 158);
            this.TreePanel.Name = "dockPanelContext";
            this.TreePanel.Options.ShowCloseButton = false;
            this.TreePanel.OriginalSize = new System.Drawing.Size(400, 200);
            this.TreePanel.Size = new System.Drawing.Size(400, 464);
            this.TreePanel.Text = "Class Explorer";
            this.TreePanel.VisibilityChanged += new DevExpress.XtraBars.Docking.VisibilityChangedEventHandler(this.OnPanelVisibilityChanged);
            this.TreePanel.CustomButtonClick += new DevExpress.XtraBars.Docking2010.ButtonEventHandler(this.OnLayoutButtonClick);
            // 
            // TreePanelContainer
            // 
            this.TreePanelContainer.Controls.Add(this.ColorFlyout);
            this.TreePanelContainer.Controls.Add(this.treeList);
            this.TreePanelContainer.Location = new System.Drawing.Point(3, 32);
            this.TreePanelContainer.Name = "dockPanel1_Container";
            this.TreePanelContainer.Size = new System.Drawing.Size(393, 429);
            this.TreePanelContainer.TabIndex = 0;
            // 
            // ColorFlyout
            // 
            this.ColorFlyout.Controls.Add(this.ColorFlyoutControl);
            this.ColorFlyout.Location = new System.Drawing.Point(78, 153);
            this.ColorFlyout.Name = "flyoutPanelEditFont";
            this.ColorFlyout.Size = new System.Drawing.Size(236, 101);
            this.ColorFlyout.TabIndex = 4;
            // 
            // ColorFlyoutControl
            // 
            this.ColorFlyoutControl.Controls.Add(this.ColorFlyoutLayout);
            this.ColorFlyoutControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ColorFlyoutControl.FlyoutPanel = this.ColorFlyout;
            this.ColorFlyoutControl.Location = new System.Drawing.Point(0, 0);
            this.ColorFlyoutControl.Name = "flyoutPanelControl";
            this.ColorFlyoutControl.Size = new System.Drawing.Size(236, 101);
            this.ColorFlyoutControl.TabIndex = 0;
            // 
            // ColorFlyoutLayout
            // 
            this.ColorFlyoutLayout.ColumnCount = 3;
            this.ColorFlyoutLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.ColorFlyoutLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.ColorFlyoutLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.ColorFlyoutLayout.Controls.Add(this.ColorNameLabel, 0, 0);
            this.ColorFlyoutLayout.Controls.Add(this.ColorCodeLabel, 0, 1);
            this.ColorFlyoutLayout.Controls.Add(this.ColorPreviewLabel, 0, 2);
            this.ColorFlyoutLayout.Controls.Add(this.ColorNameEdit, 1, 0);
            this.ColorFlyoutLayout.Controls.Add(this.ForeColorEdit, 1, 1);
            this.ColorFlyoutLayout.Controls.Add(this.BackColorEdit, 1, 2);
            this.ColorFlyoutLayout.Controls.Add(this.ColorOkButton, 2, 1);
            this.ColorFlyoutLayout.Controls.Add(this.ColorCancelButton, 2, 2);
            this.ColorFlyoutLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ColorFlyoutLayout.Location = new System.Drawing.Point(2, 2);
            this.ColorFlyoutLayout.Name = "tableLayoutPanel1";
            this.ColorFlyoutLayout.RowCount = 4;
            this.ColorFlyoutLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.ColorFlyoutLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.ColorFlyoutLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.ColorFlyoutLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.ColorFlyoutLayout.Size = new System.Drawing.Size(232, 97);
            this.ColorFlyoutLayout.TabIndex = 0;
            // 
            // ColorNameLabel
            // 
            this.ColorNameLabel.AutoSize = true;
            this.ColorNameLabel.Location = new System.Drawing.Point(3, 0);
            this.ColorNameLabel.Name = "label1";
            this.ColorNameLabel.Size = new System.Drawing.Size(64, 13);
            this.ColorNameLabel.TabIndex = 0;
            this.ColorNameLabel.Text = "Edit Context";
            // 
            // ColorCodeLabel
            // 
            this.ColorCodeLabel.AutoSize = true;
            this.ColorCodeLabel.Location = new System.Drawing.Point(3, 26);
            this.ColorCodeLabel.Name = "label2";
            this.ColorCodeLabel.Size = new System.Drawing.Size(67, 13);
            this.ColorCodeLabel.TabIndex = 1;
            this.ColorCodeLabel.Text = "Foreground";
            // 
            // ColorPreviewLabel
            // 
            this.ColorPreviewLabel.AutoSize = true;
            this.ColorPreviewLabel.Location = new System.Drawing.Point(3, 54);
            this.ColorPreviewLabel.Name = "label3";
            this.ColorPreviewLabel.Size = new System.Drawing.Size(67, 13);
            this.ColorPreviewLabel.TabIndex = 2;
            this.ColorPreviewLabel.Text = "Background";
            // 
            // ColorNameEdit
            // 
            this.ColorFlyoutLayout.SetColumnSpan(this.ColorNameEdit, 2);
            this.ColorNameEdit.Location = new System.Drawing.Point(76, 3);
            this.ColorNameEdit.Name = "txtFontFamily";
            this.ColorNameEdit.Size = new System.Drawing.Size(153, 20);
            this.ColorNameEdit.TabIndex = 3;
            this.ColorNameEdit.ToolTip = "This is the font name that is required to edit the context classes. I do not reco" +
    "mmend changing this ever.";
            this.ColorNameEdit.Leave += new System.EventHandler(this.ApplyDescriptionEdit);
            // 
            // ForeColorEdit
            // 
            this.ForeColorEdit.EditValue = System.Drawing.Color.Empty;
            this.ForeColorEdit.Location = new System.Drawing.Point(76, 29);
            this.ForeColorEdit.Name = "colorComboBoxForeground";
            this.ForeColorEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ForeColorEdit.Size = new System.Drawing.Size(67, 20);
            this.ForeColorEdit.TabIndex = 4;
            this.ForeColorEdit.ToolTip = "The color/hue to use when displaying the code in the context window";
            this.ForeColorEdit.EditValueChanged += new System.EventHandler(this.ApplyForeColorEdit);
            // 
            // BackColorEdit
            // 
            this.BackColorEdit.EditValue = System.Drawing.Color.Empty;
            this.BackColorEdit.Location = new System.Drawing.Point(76, 57);
            this.BackColorEdit.Name = "colorComboBoxBackground";
            this.BackColorEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.BackColorEdit.Size = new System.Drawing.Size(67, 20);
            this.BackColorEdit.TabIndex = 5;
            this.BackColorEdit.ToolTip = "The color/hue to use when highlighting the context";
            this.BackColorEdit.EditValueChanged += new System.EventHandler(this.ApplyBackColorEdit);
            // 
            // ColorOkButton
            // 
            this.ColorOkButton.AutoSize = true;
            this.ColorOkButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnApplyFontProperties.ImageOptions.SvgImage")));
            this.ColorOkButton.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.ColorOkButton.Location = new System.Drawing.Point(149, 29);
            this.ColorOkButton.Name = "btnApplyFontProperties";
            this.ColorOkButton.Size = new System.Drawing.Size(22, 22);
            this.ColorOkButton.TabIndex = 6;
            this.ColorOkButton.ToolTip = "Apply the font properties changes.";
            this.ColorOkButton.Click += new System.EventHandler(this.ResetForeColor);
            // 
            // ColorCancelButton
            // 
            this.ColorCancelButton.AutoSize = true;
            this.ColorCancelButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnCloseFontProperties.ImageOptions.SvgImage")));
            this.ColorCancelButton.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.ColorCancelButton.Location = new System.Drawing.Point(149, 57);
            this.ColorCancelButton.Name = "btnCloseFontProperties";
            this.ColorCancelButton.Size = new System.Drawing.Size(22, 22);
            this.ColorCancelButton.TabIndex = 7;
            this.ColorCancelButton.ToolTip = "Apply the font properties changes.";
            this.ColorCancelButton.Click += new System.EventHandler(this.ResetBackColor);
            // 
            // treeList
            // 
            this.treeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.dataColumn,
            this.NameColumn,
            this.ColorColumn,
            this.LineColumn,
            this.ValueColumn,
            this.FormulaColumn,
            this.UnitsColumn,
            this.ScriptNameColumn,
            this.ScriptTypeColumn});
            this.treeList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeList.Location = new System.Drawing.Point(0, 0);
            this.treeList.MenuManager = this.ribbonControl;
            this.treeList.Name = "contextTreeList";
            this.treeList.OptionsBehavior.AllowExpandOnDblClick = false;
            this.treeList.OptionsCustomization.AllowChangeColumnParent = true;
            this.treeList.OptionsCustomization.CustomizationFormSearchBoxVisible = true;
            this.treeList.OptionsCustomization.UseAdvancedCustomizationForm = DevExpress.Utils.DefaultBoolean.True;
            this.treeList.OptionsDragAndDrop.DragNodesMode = DevExpress.XtraTreeList.DragNodesMode.Single;
            this.treeList.OptionsDragAndDrop.DropNodesMode = DevExpress.XtraTreeList.DropNodesMode.Advanced;
            this.treeList.OptionsFilter.ColumnFilterPopupMode = DevExpress.XtraTreeList.ColumnFilterPopupMode.Excel;
            this.treeList.OptionsFilter.ExpandNodesOnFiltering = true;
            this.treeList.OptionsFilter.FilterMode = DevExpress.XtraTreeList.FilterMode.EntireBranch;
            this.treeList.OptionsFind.AllowIncrementalSearch = true;
            this.treeList.OptionsLayout.LayoutVersion = ResourceStrings.fu(-550211840);
            this.treeList.OptionsLayout.RemoveOldColumns = true;
            this.treeList.OptionsLayout.StoreAllOptions = true;
            this.treeList.OptionsLayout.StoreAppearance = true;
            this.treeList.OptionsMenu.ShowAddNodeItems = DevExpress.Utils.DefaultBoolean.False;
            this.treeList.OptionsMenu.ShowConditionalFormattingItem = true;
            this.treeList.OptionsMenu.ShowExpandCollapseItems = false;
            this.treeList.OptionsMenu.ShowFooterItem = true;
            this.treeList.OptionsNavigation.AutoMoveRowFocus = true;
            this.treeList.OptionsScrollAnnotations.ShowCustomAnnotations = DevExpress.Utils.DefaultBoolean.True;
            this.treeList.OptionsScrollAnnotations.ShowErrors = DevExpress.Utils.DefaultBoolean.True;
            this.treeList.OptionsScrollAnnotations.ShowFocusedRow = DevExpress.Utils.DefaultBoolean.True;
            this.treeList.OptionsScrollAnnotations.ShowSelectedRows = DevExpress.Utils.DefaultBoolean.True;
            this.treeList.OptionsSelection.KeepSelectedOnClick = true;
            this.treeList.OptionsSelection.MultiSelect = true;
            this.treeList.OptionsSelection.SelectNodesOnRightClick = true;
            this.treeList.OptionsSelection.UseIndicatorForSelection = true;
            this.treeList.OptionsView.AnimationType = DevExpress.XtraTreeList.TreeListAnimationType.NeverAnimate;
            this.treeList.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.RowFocus;
            this.treeList.OptionsView.ShowAutoFilterRow = true;
            this.treeList.OptionsView.ShowHierarchyIndentationLines = DevExpress.Utils.DefaultBoolean.True;
            this.treeList.OptionsView.ShowHorzLines = false;
            this.treeList.Size = new System.Drawing.Size(393, 429);
            this.treeList.StateImageList = this.SvgImages;
            this.treeList.TabIndex = 0;
            this.treeList.ToolTipController = this.ToolTips;
            this.treeList.ViewStyle = DevExpress.XtraTreeList.TreeListViewStyle.TreeView;
            this.treeList.GetStateImage += new DevExpress.XtraTreeList.GetStateImageEventHandler(this.SetNodeImage);
            this.treeList.NodeCellStyle += new DevExpress.XtraTreeList.GetCustomNodeCellStyleEventHandler(this.ApplyNodeCellStyle);
            this.treeList.BeforeDragNode += new DevExpress.XtraTreeList.BeforeDragNodeEventHandler(this.AllowNodeDrag);
            this.treeList.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.OnFocusedNodeChanged);
            this.treeList.BeforeDropNode += new DevExpress.XtraTreeList.BeforeDropNodeEventHandler(this.ValidateNodeDrop);
            this.treeList.AfterDropNode += new DevExpress.XtraTreeList.AfterDropNodeEventHandler(this.MoveDroppedNode);
            this.treeList.PopupMenuShowing += new DevExpress.XtraTreeList.PopupMenuShowingEventHandler(this.BuildContextMenu);
            this.treeList.VirtualTreeGetChildNodes += new DevExpress.XtraTreeList.VirtualTreeGetChildNodesEventHandler(this.LoadChildNodes);
            this.treeList.VirtualTreeGetCellValue += new DevExpress.XtraTreeList.VirtualTreeGetCellValueEventHandler(this.FillTreeCellValue);
            this.treeList.DragDrop += new System.Windows.Forms.DragEventHandler(this.DropOnTree);
            this.treeList.DragOver += new System.Windows.Forms.DragEventHandler(this.UpdateDragEffect);
            this.treeList.DoubleClick += new System.EventHandler(this.ShowDetails);
            // 
            // dataColumn
            // 
            this.dataColumn.Caption = "Text";
            this.dataColumn.FieldName = ResourceStrings.fu(-550211595);
            this.dataColumn.Name = "treeListColumnTextContext";
            this.dataColumn.OptionsColumn.AllowEdit = false;
            this.dataColumn.OptionsColumn.AllowSort = false;
            this.dataColumn.OptionsColumn.ReadOnly = true;
            this.dataColumn.OptionsColumn.ShowInCustomizationForm = false;
            this.dataColumn.OptionsFilter.AllowAutoFilter = false;
            this.dataColumn.OptionsFilter.AllowFilter = false;
            // 
            // NameColumn
            // 
            this.NameColumn.Caption = "Description";
            this.NameColumn.FieldName = "Description";
            this.NameColumn.FilterMode = DevExpress.XtraGrid.ColumnFilterMode.DisplayText;
            this.NameColumn.Name = "treeListColumn11";
            this.NameColumn.OptionsColumn.AllowEdit = false;
            this.NameColumn.OptionsColumn.AllowSort = false;
            this.NameColumn.OptionsColumn.ReadOnly = true;
            this.NameColumn.Visible = true;
            this.NameColumn.VisibleIndex = 0;
            // 
            // ColorColumn
            // 
            this.ColorColumn.Caption = "Order";
            this.ColorColumn.FieldName = "Order";
            this.ColorColumn.Name = "treeListColumnSort";
            this.ColorColumn.OptionsColumn.AllowEdit = false;
            this.ColorColumn.OptionsColumn.AllowSort = false;
            this.ColorColumn.OptionsColumn.ReadOnly = true;
            // 
            // LineColumn
            // 
            this.LineColumn.Caption = "Line";
            this.LineColumn.FieldName = ResourceStrings.fu(-550211670);
            this.LineColumn.Name = "treeListColumnLine";
            this.LineColumn.OptionsColumn.AllowEdit = false;
            this.LineColumn.OptionsColumn.AllowSort = false;
            this.LineColumn.OptionsColumn.ReadOnly = true;
            this.LineColumn.ToolTip = "The line number in the text this context starts at.";
            this.LineColumn.UnboundDataType = typeof(bool);
            // 
            // ValueColumn
            // 
            this.ValueColumn.Caption = "Column";
            this.ValueColumn.FieldName = "Column";
            this.ValueColumn.Name = "treeListColumnColumn";
            this.ValueColumn.OptionsColumn.AllowEdit = false;
            this.ValueColumn.OptionsColumn.AllowSort = false;
            this.ValueColumn.OptionsColumn.ReadOnly = true;
            this.ValueColumn.ToolTip = "The column number in the text this context starts at.";
            this.ValueColumn.UnboundDataType = typeof(int);
            // 
            // FormulaColumn
            // 
            this.FormulaColumn.Caption = "Scope";
            this.FormulaColumn.FieldName = "Scope";
            this.FormulaColumn.Name = "treeListColumnDepth";
            this.FormulaColumn.OptionsColumn.AllowEdit = false;
            this.FormulaColumn.OptionsColumn.AllowSort = false;
            this.FormulaColumn.OptionsColumn.ReadOnly = true;
            this.FormulaColumn.ToolTip = "Syntax scope is a syntax category of source code, such as \"comment\", \"number\" o" +
    "r \"type\". If token has an empty string as a scope then this is a plain text sou" +
    "rce.";
            this.FormulaColumn.UnboundDataType = typeof(bool);
            // 
            // UnitsColumn
            // 
            this.UnitsColumn.Caption = "Expand";
            this.UnitsColumn.FieldName = ResourceStrings.fu(-550229661);
            this.UnitsColumn.Name = "treeListColumnExpand";
            this.UnitsColumn.OptionsColumn.AllowEdit = false;
            this.UnitsColumn.OptionsColumn.AllowSort = false;
            this.UnitsColumn.OptionsColumn.ReadOnly = true;
            this.UnitsColumn.UnboundDataType = typeof(string);
            // 
            // ScriptNameColumn
            // 
            this.ScriptNameColumn.Caption = "Shaded";
            this.ScriptNameColumn.FieldName = "Shaded";
            this.ScriptNameColumn.Name = "treeListColumnShaded";
            this.ScriptNameColumn.OptionsColumn.AllowEdit = false;
            this.ScriptNameColumn.OptionsColumn.AllowSort = false;
            this.ScriptNameColumn.OptionsColumn.ReadOnly = true;
            this.ScriptNameColumn.UnboundDataType = typeof(bool);
            // 
            // ScriptTypeColumn
            // 
            this.ScriptTypeColumn.Caption = "ImageIndex";
            this.ScriptTypeColumn.FieldName = "ImageIndex";
            this.ScriptTypeColumn.Name = "treeListColumnImgIndex";
            this.ScriptTypeColumn.OptionsColumn.AllowEdit = false;
            this.ScriptTypeColumn.OptionsColumn.AllowSort = false;
            this.ScriptTypeColumn.OptionsColumn.ReadOnly = true;
            this.ScriptTypeColumn.UnboundDataType = typeof(string);
            // 
            // SvgImages
            // 
            this.SvgImages.Add("tas_render_as_table", "image://svgimages/spreadsheet/tas_render_as_table.svg");
            this.SvgImages.Add("tas_collapse_outline_group", "image://svgimages/spreadsheet/tas_collapse_outline_group.svg");
            this.SvgImages.Add("tas_expand_outline_group", "image://svgimages/spreadsheet/tas_expand_outline_group.svg");
            this.SvgImages.Add("advanced/iconbuilderattributevalue_16x16", "image://svgimages/icon builder/advanced_iconbuilderattributevalue_16x16.svg");
            this.SvgImages.Add("advanced/iconbuilderdeletevalue_16x16", "image://svgimages/icon builder/advanced_iconbuilderdeletevalue_16x16.svg");
            this.SvgImages.Add("advanced/iconbuilderupdatevalue_16x16", "image://svgimages/icon builder/advanced_iconbuilderupdatevalue_16x16.svg");
            this.SvgImages.Add("other/mediaamr_16x16", "image://svgimages/icon builder/other_mediaamr_16x16.svg");
            this.SvgImages.Add("other/medialibrary_16x16", "image://svgimages/icon builder/other_medialibrary_16x16.svg");
            this.SvgImages.Add("other/mediatape_16x16", "image://svgimages/icon builder/other_mediatape_16x16.svg");
            this.SvgImages.Add("media/albumlink_16x16", "image://svgimages/icon builder/media_albumlink_16x16.svg");
            this.SvgImages.Add("media/musiccalendar_16x16", "image://svgimages/icon builder/media_musiccalendar_16x16.svg");
            this.SvgImages.Add("media/musicradio_16x16", "image://svgimages/icon builder/media_musicradio_16x16.svg");
            this.SvgImages.Add("media/recentlyadded_16x16", "image://svgimages/icon builder/media_recentlyadded_16x16.svg");
            this.SvgImages.Add("lock_16x16", "image://svgimages/security/lock_16x16.svg");
            this.SvgImages.Add(ResourceStrings.fu(-550213252), ResourceStrings.fu(-550213285));
            this.SvgImages.Add(ResourceStrings.fu(-550213344), ResourceStrings.fu(-550213354));
            this.SvgImages.Add(ResourceStrings.fu(-550213157), ResourceStrings.fu(-550213169));
            this.SvgImages.Add(ResourceStrings.fu(-550216228), ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject(ResourceStrings.fu(-550213219)))));
            this.SvgImages.Add(ResourceStrings.fu(-550136197), ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject(ResourceStrings.fu(-550136215)))));
            // 
            // ToolTips
            // 
            this.ToolTips.KeepWhileHovered = true;
            this.ToolTips.ToolTipType = DevExpress.Utils.ToolTipType.Standard;
            this.ToolTips.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.ShowCellToolTip);
            // 
            // ScriptPanel
            // 
            this.ScriptPanel.Controls.Add(this.ScriptPanelContainer);
            customHeaderButtonImageOptions4.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("customHeaderButtonImageOptions4.SvgImage")));
            customHeaderButtonImageOptions4.SvgImageSize = new System.Drawing.Size(16, 16);
            customHeaderButtonImageOptions5.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("customHeaderButtonImageOptions5.SvgImage")));
            customHeaderButtonImageOptions5.SvgImageSize = new System.Drawing.Size(16, 16);
            customHeaderButtonImageOptions6.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("customHeaderButtonImageOptions6.SvgImage")));
            customHeaderButtonImageOptions6.SvgImageSize = new System.Drawing.Size(16, 16);
            this.ScriptPanel.CustomHeaderButtons.AddRange(new DevExpress.XtraBars.Docking2010.IButton[] {
            new DevExpress.XtraBars.Docking.CustomHeaderButton("view-in-pptx", true, customHeaderButtonImageOptions4, DevExpress.XtraBars.Docking2010.ButtonStyle.PushButton, "View in PPTX", -1, true, null, true, false, true, serializableAppearanceObject4, null, -1),
            new DevExpress.XtraBars.Docking.CustomHeaderButton("clearOutput", true, customHeaderButtonImageOptions5, DevExpress.XtraBars.Docking2010.ButtonStyle.CheckButton, "Clear Output", -1, true, null, true, false, true, serializableAppearanceObject5, null, -1),
            new DevExpress.XtraBars.Docking.CustomHeaderButton("executeSafeScript", true, customHeaderButtonImageOptions6, DevExpress.XtraBars.Docking2010.ButtonStyle.CheckButton, "Show Script Output", -1, true, null, true, true, true, serializableAppearanceObject6, null, -1)});
            this.ScriptPanel.Dock = DevExpress.XtraBars.Docking.DockingStyle.Bottom;
            this.ScriptPanel.FloatVertical = true;
            this.ScriptPanel.ID = new System.Guid("b0da3d2d-8dd3-42d8-8b65-0eb2ae450f52");
            this.ScriptPanel.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("dockPanelOutput.ImageOptions.SvgImage")));
            this.ScriptPanel.Location = new System.Drawing.Point(400, 587);
            this.ScriptPanel.Name = "dockPanelOutput";
            this.ScriptPanel.Options.FloatOnDblClick = false;
            this.ScriptPanel.OriginalSize = new System.Drawing.Size(338, 35);
            this.ScriptPanel.Size = new System.Drawing.Size(863, 35);
            this.ScriptPanel.Text = ResourceStrings.fu(-550205935);
            this.ScriptPanel.VisibilityChanged += new DevExpress.XtraBars.Docking.VisibilityChangedEventHandler(this.OnPanelVisibilityChanged);
            this.ScriptPanel.CustomButtonClick += new DevExpress.XtraBars.Docking2010.ButtonEventHandler(this.OnZoomFitClick);
            this.ScriptPanel.CustomButtonUnchecked += new DevExpress.XtraBars.Docking2010.ButtonEventHandler(this.DisableDiagramOption);
            this.ScriptPanel.CustomButtonChecked += new DevExpress.XtraBars.Docking2010.ButtonEventHandler(this.EnableDiagramOption);
            // 
            // ScriptPanelContainer
            // 
            this.ScriptPanelContainer.Controls.Add(this.DiagramControl);
            this.ScriptPanelContainer.Location = new System.Drawing.Point(3, 33);
            this.ScriptPanelContainer.Name = "dockPanel2_Container";
            this.ScriptPanelContainer.Size = new System.Drawing.Size(857, 0);
            this.ScriptPanelContainer.TabIndex = 0;
            // 
            // DiagramControl
            // 
            this.DiagramControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DiagramControl.Location = new System.Drawing.Point(0, 0);
            this.DiagramControl.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.DiagramControl.Name = "ucDiagram1";
            this.DiagramControl.Size = new System.Drawing.Size(857, 0);
            this.DiagramControl.TabIndex = 0;
            // 
            // GridPanel
            // 
            this.GridPanel.Controls.Add(this.GridPanelContainer);
            customHeaderButtonImageOptions7.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("customHeaderButtonImageOptions7.SvgImage")));
            customHeaderButtonImageOptions7.SvgImageSize = new System.Drawing.Size(16, 16);
            customHeaderButtonImageOptions8.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("customHeaderButtonImageOptions9.SvgImage")));
            customHeaderButtonImageOptions8.SvgImageSize = new System.Drawing.Size(16, 16);
            customHeaderButtonImageOptions9.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("customHeaderButtonImageOptions10.SvgImage")));
            customHeaderButtonImageOptions9.SvgImageSize = new System.Drawing.Size(16, 16);
            this.GridPanel.CustomHeaderButtons.AddRange(new DevExpress.XtraBars.Docking2010.IButton[] {
            new DevExpress.XtraBars.Docking.CustomHeaderButton("errors", true, customHeaderButtonImageOptions7, DevExpress.XtraBars.Docking2010.ButtonStyle.PushButton, "Errors", -1, true, null, true, false, true, serializableAppearanceObject7, null, -1),
            new DevExpress.XtraBars.Docking.CustomHeaderButton("errorasjson", true, customHeaderButtonImageOptions8, DevExpress.XtraBars.Docking2010.ButtonStyle.PushButton, "Show Error Json", -1, true, null, true, false, true, serializableAppearanceObject8, null, -1),
            new DevExpress.XtraBars.Docking.CustomHeaderButton("clearErrors", true, customHeaderButtonImageOptions9, DevExpress.XtraBars.Docking2010.ButtonStyle.PushButton, ResourceStrings.fu(-550136813), -1, true, null, true, false, true, serializableAppearanceObject9, null, -1)});
            this.GridPanel.Dock = DevExpress.XtraBars.Docking.DockingStyle.Bottom;
            this.GridPanel.FloatVertical = true;
            this.GridPanel.ID = new System.Guid("69df93b3-7101-4b4f-924b-0f21c489d9dc");
            this.GridPanel.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("dockPanelError.ImageOptions.SvgImage")));
            this.GridPanel.Location = new System.Drawing.Point(400, 427);
            this.GridPanel.Name = "dockPanelError";
            this.GridPanel.OriginalSize = new System.Drawing.Size(200, 160);
            this.GridPanel.Size = new System.Drawing.Size(863, 160);
            this.GridPanel.Tag = "Toolbars";
            this.GridPanel.Text = ResourceStrings.fu(-550210610);
            this.GridPanel.VisibilityChanged += new DevExpress.XtraBars.Docking.VisibilityChangedEventHandler(this.OnPanelVisibilityChanged);
            this.GridPanel.CustomButtonClick += new DevExpress.XtraBars.Docking2010.ButtonEventHandler(this.OnGridButtonClick);
            // 
            // GridPanelContainer
            // 
            this.GridPanelContainer.Controls.Add(this.ContentTabs);
            this.GridPanelContainer.Location = new System.Drawing.Point(3, 33);
            this.GridPanelContainer.Name = "dockPanel3_Container";
            this.GridPanelContainer.Size = new System.Drawing.Size(857, 124);
            this.GridPanelContainer.TabIndex = 0;
            // 
            // ContentTabs
            // 
            this.ContentTabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ContentTabs.Location = new System.Drawing.Point(0, 0);
            this.ContentTabs.Name = "xtraTabControl1";
            this.ContentTabs.SelectedTabPage = this.NotesTabPage;
            this.ContentTabs.Size = new System.Drawing.Size(857, 124);
            this.ContentTabs.TabIndex = 1;
            this.ContentTabs.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.NotesTabPage,
            this.ScriptTabPage});
            // 
            // NotesTabPage
            // 
            this.NotesTabPage.Controls.Add(this.NotesMemo);
            this.NotesTabPage.Name = "xtraTabOutput";
            this.NotesTabPage.Size = new System.Drawing.Size(855, 99);
            this.NotesTabPage.Text = "Feedback";
            // 
            // NotesMemo
            // 
            this.NotesMemo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.NotesMemo.Location = new System.Drawing.Point(0, 0);
            this.NotesMemo.MenuManager = this.ribbonControl;
            this.NotesMemo.Name = "txtOutput";
            this.NotesMemo.Properties.ReadOnly = true;
            this.NotesMemo.Properties.UseReadOnlyAppearance = false;
            this.NotesMemo.Size = new System.Drawing.Size(855, 99);
            this.NotesMemo.TabIndex = 0;
            // 
            // ScriptTabPage
            // 
            this.ScriptTabPage.Controls.Add(this.DataGrid);
            this.ScriptTabPage.Name = "xtraTabClasses";
            this.ScriptTabPage.Size = new System.Drawing.Size(855, 99);
            this.ScriptTabPage.Text = "Class Media";
            // 
            // DataGrid
            // 
            this.DataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DataGrid.Location = new System.Drawing.Point(0, 0);
            this.DataGrid.MainView = this.DataGridView;
            this.DataGrid.MenuManager = this.ribbonControl;
            this.DataGrid.Name = "gridClasses";
            this.DataGrid.Size = new System.Drawing.Size(855, 99);
            this.DataGrid.TabIndex = 0;
            this.DataGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.DataGridView});
            // 
            // DataGridView
            // 
            this.DataGridView.ColumnPanelRowHeight = 0;
            this.DataGridView.FooterPanelHeight = 0;
            this.DataGridView.GridControl = this.DataGrid;
            this.DataGridView.GroupRowHeight = 0;
            this.DataGridView.LevelIndent = 0;
            this.DataGridView.Name = "gridViewClasses";
            this.DataGridView.OptionsBehavior.Editable = false;
            this.DataGridView.OptionsCustomization.CustomizationFormSearchBoxVisible = true;
            this.DataGridView.OptionsMenu.EnableGroupRowMenu = true;
            this.DataGridView.OptionsMenu.ShowConditionalFormattingItem = true;
            this.DataGridView.OptionsMenu.ShowFooterItem = true;
            this.DataGridView.OptionsMenu.ShowGroupSummaryEditorItem = true;
            this.DataGridView.OptionsScrollAnnotations.ShowFocusedRow = DevExpress.Utils.DefaultBoolean.True;
            this.DataGridView.OptionsScrollAnnotations.ShowSelectedRows = DevExpress.Utils.DefaultBoolean.True;
            this.DataGridView.OptionsSelection.MultiSelect = true;
            this.DataGridView.OptionsView.ColumnAutoWidth = false;
            this.DataGridView.OptionsView.ShowFooter = true;
            this.DataGridView.PreviewIndent = 0;
            this.DataGridView.RowHeight = 0;
            this.DataGridView.ViewCaptionHeight = 0;
            // 
            // LogPanel
            // 
            this.LogPanel.Controls.Add(this.LogPanelContainer);
            this.LogPanel.Dock = DevExpress.XtraBars.Docking.DockingStyle.Bottom;
            this.LogPanel.FloatVertical = true;
            this.LogPanel.ID = new System.Guid("49a13bbf-98b5-4cdb-9b29-1055fee3f293");
            this.LogPanel.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("dockPanelClassView.ImageOptions.SvgImage")));
            this.LogPanel.Location = new System.Drawing.Point(400, 360);
            this.LogPanel.Name = "dockPanelClassView";
            this.LogPanel.OriginalSize = new System.Drawing.Size(200, 67);
            this.LogPanel.Size = new System.Drawing.Size(863, 67);
            this.LogPanel.Text = ResourceStrings.fu(-550196925);
            this.LogPanel.VisibilityChanged += new DevExpress.XtraBars.Docking.VisibilityChangedEventHandler(this.OnPanelVisibilityChanged);
            // 
            // LogPanelContainer
            // 
            this.LogPanelContainer.Controls.Add(this.MainScriptEditor);
            this.LogPanelContainer.Location = new System.Drawing.Point(3, 27);
            this.LogPanelContainer.Name = "dockPanel4_Container";
            this.LogPanelContainer.Size = new System.Drawing.Size(857, 37);
            this.LogPanelContainer.TabIndex = 0;
            // 
            // MainScriptEditor
            // 
            this.MainScriptEditor.BackColor = System.Drawing.SystemColors.Window;
            this.MainScriptEditor.CodeCompletionChars = new char[] {
        '.',
        '(',
        '['};
            this.MainScriptEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainScriptEditor.Gutter.Options = ((Veldevik.Editor.GutterOptions)(((Veldevik.Editor.GutterOptions.PaintLineNumbers | Veldevik.Editor.GutterOptions.PaintLineModificators) 
            | Veldevik.Editor.GutterOptions.PaintBookMarks)));
            this.MainScriptEditor.Location = new System.Drawing.Point(0, 0);
            this.MainScriptEditor.Name = "txtEditor";
            this.MainScriptEditor.Size = new System.Drawing.Size(857, 37);
            this.MainScriptEditor.TabIndex = 0;
            this.MainScriptEditor.Text = "";
            // 
            // EditorPanel
            // 
            this.EditorPanel.Controls.Add(this.EditorPanelContainer);
            this.EditorPanel.Dock = DevExpress.XtraBars.Docking.DockingStyle.Bottom;
            this.EditorPanel.FloatSize = new System.Drawing.Size(300, 200);
            this.EditorPanel.ID = new System.Guid("b0f1fdbf-cb8b-4a77-929c-99cc3f726c04");
            this.EditorPanel.Location = new System.Drawing.Point(400, 276);
            this.EditorPanel.Name = "dockPanelUsingIntellisense";
            this.EditorPanel.OriginalSize = new System.Drawing.Size(200, 84);
            this.EditorPanel.Size = new System.Drawing.Size(863, 84);
            this.EditorPanel.Text = ResourceStrings.fu(-550208284);
            // 
            // EditorPanelContainer
            // 
            this.EditorPanelContainer.Controls.Add(this.SideScriptEditor);
            this.EditorPanelContainer.Location = new System.Drawing.Point(3, 27);
            this.EditorPanelContainer.Name = "dockPanel1_Container2";
            this.EditorPanelContainer.Size = new System.Drawing.Size(857, 54);
            this.EditorPanelContainer.TabIndex = 0;
            // 
            // SideScriptEditor
            // 
            this.SideScriptEditor.BackColor = System.Drawing.SystemColors.Window;
            this.SideScriptEditor.Braces.BracesOptions = Veldevik.Editor.TextSource.BracesOptions.Highlight;
            this.SideScriptEditor.CodeCompletionChars = new char[] {
        '.',
        '(',
        '[',
        '\''};
            this.SideScriptEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SideScriptEditor.Gutter.Options = ((Veldevik.Editor.GutterOptions)(((Veldevik.Editor.GutterOptions.PaintLineNumbers | Veldevik.Editor.GutterOptions.PaintLineModificators) 
            | Veldevik.Editor.GutterOptions.PaintBookMarks)));
            this.SideScriptEditor.Location = new System.Drawing.Point(0, 0);
            this.SideScriptEditor.Name = "txtSourceMin";
            this.SideScriptEditor.Size = new System.Drawing.Size(857, 54);
            this.SideScriptEditor.TabIndex = 1;
            this.SideScriptEditor.Text = "";
            // 
            // DiagramPanel
            // 
            this.DiagramPanel.Controls.Add(this.DiagramPanelContainer);
            customHeaderButtonImageOptions10.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject(ResourceStrings.fu(-550137286))));
            customHeaderButtonImageOptions10.SvgImageSize = new System.Drawing.Size(16, 16);
            customHeaderButtonImageOptions11.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject(ResourceStrings.fu(-550137334))));
            customHeaderButtonImageOptions11.SvgImageSize = new System.Drawing.Size(16, 16);
            toolTipItem38.Text = ResourceStrings.fu(-550137126);
            superToolTip38.Items.Add(toolTipItem38);
            customHeaderButtonImageOptions12.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject(ResourceStrings.fu(-550137142))));
            customHeaderButtonImageOptions12.SvgImageSize = new System.Drawing.Size(16, 16);
            toolTipItem39.Text = ResourceStrings.fu(-550137190);
            superToolTip39.Items.Add(toolTipItem39);
            customHeaderButtonImageOptions13.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject(ResourceStrings.fu(-550137202))));
            customHeaderButtonImageOptions13.SvgImageSize = new System.Drawing.Size(16, 16);
            toolTipItem40.Text = ResourceStrings.fu(-550136994);
            superToolTip40.Items.Add(toolTipItem40);
            customHeaderButtonImageOptions14.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject(ResourceStrings.fu(-550137018))));
            customHeaderButtonImageOptions14.SvgImageSize = new System.Drawing.Size(16, 16);
            toolTipItem41.Text = ResourceStrings.fu(-550137066);
            superToolTip41.Items.Add(toolTipItem41);
            this.DiagramPanel.CustomHeaderButtons.AddRange(new DevExpress.XtraBars.Docking2010.IButton[] {
            new DevExpress.XtraBars.Docking.CustomHeaderButton(ResourceStrings.fu(-550205744), true, customHeaderButtonImageOptions10, DevExpress.XtraBars.Docking2010.ButtonStyle.PushButton, ResourceStrings.fu(-550136846), -1, true, null, true, false, true, serializableAppearanceObject10, null, -1),
            new DevExpress.XtraBars.Docking.CustomHeaderButton(ResourceStrings.fu(-550223369), false, customHeaderButtonImageOptions11, DevExpress.XtraBars.Docking2010.ButtonStyle.PushButton, string.Empty, -1, true, superToolTip38, true, false, true, serializableAppearanceObject11, null, -1),
            new DevExpress.XtraBars.Docking.CustomHeaderButton(ResourceStrings.fu(-550223380), false, customHeaderButtonImageOptions12, DevExpress.XtraBars.Docking2010.ButtonStyle.PushButton, string.Empty, -1, true, superToolTip39, true, false, true, serializableAppearanceObject12, null, -1),
            new DevExpress.XtraBars.Docking.CustomHeaderButton(ResourceStrings.fu(-550223395), true, customHeaderButtonImageOptions13, DevExpress.XtraBars.Docking2010.ButtonStyle.PushButton, string.Empty, -1, true, superToolTip40, true, false, true, serializableAppearanceObject13, null, -1),
            new DevExpress.XtraBars.Docking.CustomHeaderButton(ResourceStrings.fu(-550223421), true, customHeaderButtonImageOptions14, DevExpress.XtraBars.Docking2010.ButtonStyle.PushButton, string.Empty, -1, true, superToolTip41, true, false, true, serializableAppearanceObject14, null, -1)});
            this.DiagramPanel.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.DiagramPanel.FloatSize = new System.Drawing.Size(729, 31);
            this.DiagramPanel.FloatVertical = true;
            this.DiagramPanel.Footer = ResourceStrings.fu(-550218373);
            this.DiagramPanel.Header = ResourceStrings.fu(-550218373);
            this.DiagramPanel.ID = new System.Guid("3a932519-7056-41a3-9272-ae213a46766c");
            this.DiagramPanel.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("dockPanelFind.ImageOptions.SvgImage")));
            this.DiagramPanel.Location = new System.Drawing.Point(400, 158);
            this.DiagramPanel.Name = "dockPanelFind";
            this.DiagramPanel.OriginalSize = new System.Drawing.Size(610, 75);
            this.DiagramPanel.Size = new System.Drawing.Size(863, 118);
            this.DiagramPanel.TabText = ResourceStrings.fu(-550218373);
            this.DiagramPanel.Text = ResourceStrings.fu(-550218373);
            this.DiagramPanel.VisibilityChanged += new DevExpress.XtraBars.Docking.VisibilityChangedEventHandler(this.OnPanelVisibilityChanged);
            this.DiagramPanel.ClosingPanel += new DevExpress.XtraBars.Docking.DockPanelCancelEventHandler(this.ValidateTreePanelClose);
            this.DiagramPanel.CustomButtonClick += new DevExpress.XtraBars.Docking2010.ButtonEventHandler(this.OnNavigationButtonClicked);
            // 
            // DiagramPanelContainer
            // 
            this.DiagramPanelContainer.Location = new System.Drawing.Point(3, 32);
            this.DiagramPanelContainer.Name = "dockPanel6_Container";
            this.DiagramPanelContainer.Size = new System.Drawing.Size(857, 83);
            this.DiagramPanelContainer.TabIndex = 0;
            // 
            // SplashManager
            // 
            this.SplashManager.ClosingDelay = 500;
            // 
            // TreeLayoutGroupA
            // 
            this.TreeLayoutGroupA.AllowTextClipping = false;
            this.TreeLayoutGroupA.CaptionButtonVisible = DevExpress.Utils.DefaultBoolean.True;
            this.TreeLayoutGroupA.Name = "diagramTreeLayoutRibbonPageGroupLeftToRight1";
            this.TreeLayoutGroupA.Text = "Scheme \"Left to right\"";
            // 
            // TreeLayoutGroupB
            // 
            this.TreeLayoutGroupB.AllowTextClipping = false;
            this.TreeLayoutGroupB.CaptionButtonVisible = DevExpress.Utils.DefaultBoolean.True;
            this.TreeLayoutGroupB.Name = "diagramTreeLayoutRibbonPageGroup1";
            this.TreeLayoutGroupB.Text = "Scheme \"Right to left\"";
            // 
            // TreeLayoutGroupC
            // 
            this.TreeLayoutGroupC.AllowTextClipping = false;
            this.TreeLayoutGroupC.CaptionButtonVisible = DevExpress.Utils.DefaultBoolean.True;
            this.TreeLayoutGroupC.Name = "diagramTreeLayoutRibbonPageGroup2";
            this.TreeLayoutGroupC.Text = "Scheme \"Top to bottom\"";
            // 
            // TreeLayoutGroupD
            // 
            this.TreeLayoutGroupD.AllowTextClipping = false;
            this.TreeLayoutGroupD.CaptionButtonVisible = DevExpress.Utils.DefaultBoolean.True;
            this.TreeLayoutGroupD.Name = "diagramTreeLayoutRibbonPageGroup3";
            this.TreeLayoutGroupD.Text = "Scheme \"Bottom to top\"";
            // 
            // frmQubeXLWorkSpace
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1263, 646);
            this.Controls.Add(this.EditorPanel);
            this.Controls.Add(this.LogPanel);
            this.Controls.Add(this.GridPanel);
            this.Controls.Add(this.ScriptPanel);
            this.Controls.Add(this.TreePanel);
            this.Controls.Add(this.DiagramPanel);
            this.Controls.Add(this.MainStatusBar);
            this.Controls.Add(this.ribbonControl);
            this.HelpButton = true;
            this.IconOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("frmQubeXLWorkSpace.IconOptions.SvgImage")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "frmQubeXLWorkSpace";
            this.Ribbon = this.ribbonControl;
            this.StatusBar = this.MainStatusBar;
            this.Text = "BrireLix QubeXL";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OpenHelpOnClose);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HandleFormClosing);
            this.Load += new System.EventHandler(this.frmQubeXLWorkSpace_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ApplicationMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BarController)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProgressBarRepository)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FontSizeRepository)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MaxParallelismRepository)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumBackupsRepository)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OdataBasePathRepository)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ColorNameRepository)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OdataTimeRepository)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ColorCodeRepository)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).EndInit();
            this.TreePanel.ResumeLayout(false);
            this.TreePanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ColorFlyout)).EndInit();
            this.ColorFlyout.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ColorFlyoutControl)).EndInit();
            this.ColorFlyoutControl.ResumeLayout(false);
            this.ColorFlyoutLayout.ResumeLayout(false);
            this.ColorFlyoutLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ColorNameEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ForeColorEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BackColorEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SvgImages)).EndInit();
            this.ScriptPanel.ResumeLayout(false);
            this.ScriptPanelContainer.ResumeLayout(false);
            this.GridPanel.ResumeLayout(false);
            this.GridPanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ContentTabs)).EndInit();
            this.ContentTabs.ResumeLayout(false);
            this.NotesTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.NotesMemo.Properties)).EndInit();
            this.ScriptTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DataGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DataGridView)).EndInit();
            this.LogPanel.ResumeLayout(false);
            this.LogPanelContainer.ResumeLayout(false);
            this.EditorPanel.ResumeLayout(false);
            this.EditorPanelContainer.ResumeLayout(false);
            this.DiagramPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private RibbonControl ribbonControl;
        private ApplicationMenu ApplicationMenu;
        private RibbonStatusBar MainStatusBar;
        private BarButtonItem NewFileButton;
        private BarButtonItem OpenFileButton;
        private BarButtonItem btnSave;
        private BarAndDockingController BarController;
        private BarButtonItem ExportButton;
        private BarButtonItem RefreshButton;
        private BarButtonItem CollapseButton;
        private BarButtonItem ExpandButton;
        private BarWorkspaceMenuItem WorkspaceMenuItem;
        private WorkspaceManager WorkspaceRegistry;
        private BarButtonItem LayoutButton;
        private BarButtonItem AlignButton;
        private BarEditItem ProgressItem;
        private RepositoryItemProgressBar ProgressBarRepository;
        private BarButtonItem CancelButton;
        private BarSubItem ScriptMenu;
        private BarButtonItem RunScriptButton;
        private BarCheckItem ShowLineNumbersItem;
        private BarCheckItem WordWrapItem;
        private BarCheckItem AutoCompleteItem;
        private BarCheckItem HighlightItem;
        private BarButtonItem UndoButton;
        private BarButtonItem RedoButton;
        private BarButtonItem FindButton;
        private BarButtonItem SaveFileButton;
        private BarButtonItem CloseFileButton;
        private BarSubItem fontSize;
        private BarCheckItem WrapLinesItem;
        private BarEditItem FontSizeItem;
        private RepositoryItemSpinEdit FontSizeRepository;
        private BarButtonItem LayoutOptionsButton;
        private BarButtonItem ThemeButton;
        private SkinDropDownButtonItem SkinMenu;
        private BarButtonItem ResetSkinButton;
        private BarCheckItem DarkSkinItem;
        private BarEditItem MaxParallelismItem;
        private RepositoryItemSpinEdit MaxParallelismRepository;
        private BarEditItem NumBackupsItem;
        private RepositoryItemSpinEdit NumBackupsRepository;
        private BarCheckItem DarkModeInScriptItem;
        private BarButtonItem SaveLayoutButton;
        private BarButtonItem ResetLayoutButton;
        private BarButtonItem AboutButton;
        private BarCheckItem ToolbarVisibleItem;
        private BarEditItem OdataBasePathItem;
        private RepositoryItemTextEdit OdataBasePathRepository;
        private BarButtonItem BrowseOdataButton;
        private BarButtonItem RunButton;
        private BarButtonItem ClearOdataButton;
        private BarEditItem ColorItem;
        private RepositoryItemTextEdit ColorNameRepository;
        private BarButtonItem ShowHelpButton;
        private BarButtonItem CheckUpdatesButton;
        private RibbonPage HomePage;
        private RibbonPageGroup HomePageGroup;
        private RibbonPageGroup OptionsPageGroup;
        private RibbonPageGroup ViewPageGroup;
        private RibbonPageGroup DiagramPageGroup;
        private RibbonPageGroup ToolsPageGroup;
        private RibbonPage SettingsPage;
        private RibbonPageGroup SettingsPageGroup;
        private RibbonPage DiagramPage;
        private RibbonPageGroup DiagramViewGroup;
        private RepositoryItemTimeEdit OdataTimeRepository;
        private RepositoryItemTextEdit ColorCodeRepository;
        private BarButtonItem FormatButton;
        private BarButtonItem CommentButton;
        private BarCheckItem CollapseRegionsItem;
        private DockManager dockManager;
        private DockPanel TreePanel;
        private ControlContainer TreePanelContainer;
        private FlyoutPanel ColorFlyout;
        private FlyoutPanelControl ColorFlyoutControl;
        private TableLayoutPanel ColorFlyoutLayout;
        private Label ColorNameLabel;
        private Label ColorCodeLabel;
        private Label ColorPreviewLabel;
        private TextEdit ColorNameEdit;
        private ColorEdit ForeColorEdit;
        private ColorEdit BackColorEdit;
        private SimpleButton ColorOkButton;
        private SimpleButton ColorCancelButton;
        private TreeList treeList;
        private TreeListColumn dataColumn;
        private TreeListColumn NameColumn;
        private TreeListColumn ColorColumn;
        private TreeListColumn LineColumn;
        private TreeListColumn ValueColumn;
        private TreeListColumn FormulaColumn;
        private TreeListColumn UnitsColumn;
        private TreeListColumn ScriptNameColumn;
        private TreeListColumn ScriptTypeColumn;
        private SvgImageCollection SvgImages;
        private ToolTipController ToolTips;
        private DockPanel ScriptPanel;
        private ControlContainer ScriptPanelContainer;
        private ucDiagram DiagramControl;
        private DockPanel GridPanel;
        private ControlContainer GridPanelContainer;
        private XtraTabControl ContentTabs;
        private XtraTabPage NotesTabPage;
        private MemoEdit NotesMemo;
        private XtraTabPage ScriptTabPage;
        private GridControl DataGrid;
        private GridView DataGridView;
        private DockPanel LogPanel;
        private ControlContainer LogPanelContainer;
        private SyntaxEdit MainScriptEditor;
        private DockPanel EditorPanel;
        private ControlContainer EditorPanelContainer;
        private SyntaxEdit SideScriptEditor;
        private DockPanel DiagramPanel;
        private ControlContainer DiagramPanelContainer;
        private SplashScreenManager SplashManager;
        private DiagramTreeLayoutRibbonPageGroup TreeLayoutGroupA;
        private DiagramTreeLayoutRibbonPageGroup TreeLayoutGroupB;
        private DiagramTreeLayoutRibbonPageGroup TreeLayoutGroupC;
        private DiagramTreeLayoutRibbonPageGroup TreeLayoutGroupD;
        #endregion
    }
}
