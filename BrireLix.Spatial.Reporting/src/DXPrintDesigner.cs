/*
 * Hosts a DevExpress ribbon report designer for editing a print template, whose layout is kept as
 * XML text on the template item. ShowForm is the entry point: it asks for a new template or reuses
 * the open designer for the same item. When the form closes, DesignerXml serialises the layout
 * into Item.Xml. When the designer loads, the toolbox is rebuilt around the Scene, Legend,
 * NorthArrow, ScaleBar and Grid controls, and component events keep each Legend, NorthArrow and
 * ScaleBar tied to a Scene by name. The report's data source is the DataTable of the layer picked
 * in a ribbon combo box, which is filled from the scene manager's layer set.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Preview;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraReports.UserDesigner;
using DevExpress.XtraReports.UI;
using System;
using System.Data.SqlClient;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.Linq.Expressions;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Data.Common;
using DevExpress.XtraEditors;
using DevExpress.Utils;
using DevExpress.Utils.Extensions;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars.Ribbon.ViewInfo;
using DevExpress.XtraReports.UserDesigner.Native;
using System.Xml;
using DevExpress.LookAndFeel;
using System.Drawing.Design;
using DevExpress.Data.Browsing;
using DevExpress.XtraEditors.Repository;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Printing;

namespace BrireLix.Spatial.Reporting {
	public partial class DXPrintDesigner : Form
    {
        /// <summary>
        /// Display names of the standard toolbox items that OnDesignerLoaded puts back after
        /// clearing the toolbox; every other original item stays removed. Matching uses exact,
        /// case-sensitive comparison against each item's DisplayName.
        /// </summary>
        static string[] toolboxFilterNames = new[] { "Background Worker", "Clipboard", "Input Queue", "Queue", "Serial Port", "Share Read Lock", "Wait Sleep Join", "Waiting for I/O" };
        /// <summary>
        /// Starts as an empty template, so Item and the closing save have an object to work on
        /// before ShowForm assigns the real one.
        /// </summary>
        PrintTemplateItem templateItem = new PrintTemplateItem();
        SceneManager sceneManager;
        /// <summary>
        /// Registry key used both when the constructor restores the docking layout and when
        /// OnFormClosing saves it; changing it in only one place would lose the saved layout.
        /// </summary>
        String layoutRegistryKey = "DXPrintDesigner";
        Type[] extraToolboxItemTypes;
        /// <summary>
        /// Last Legend, NorthArrow or ScaleBar added in OnComponentAdded. Because it is static,
        /// every open designer form shares it, so an add in one form overwrites the value set by
        /// another.
        /// </summary>
        static XRControl selectedSceneControl;
        /// <summary>
        /// Orientation for a new template; it stays true unless ShowForm passes the dialog's choice
        /// through DefaultPortrait.
        /// </summary>
        bool portrait = true;
        /// <summary>
        /// Paper size from the new-template dialog, stored through DefaultpaperSize.
        /// </summary>
        DevExpress.Drawing.Printing.DXPaperSize paperSize;
        /// <summary>
        /// Host of the loaded report designer, captured in OnDesignerLoaded; it stays null until
        /// the designer has loaded.
        /// </summary>
        IDesignerHost designerHost;

        System.ComponentModel.IContainer components;
        DevExpress.XtraReports.UserDesigner.XRDesignMdiController designMdiController;
        DevExpress.XtraReports.UserDesigner.XRDesignRibbonController ribbonController;
        DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl;
        DevExpress.XtraBars.Ribbon.ApplicationMenu applicationMenu;
        DevExpress.XtraReports.UserDesigner.CommandBarItem fileNewItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem fileOpenItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem fileSaveItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem fileSaveAsItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem fileCloseItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem undoItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem redoItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem cutItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem copyItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem pasteItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem deleteItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem selectAllItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem boldItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem italicItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem underlineItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem alignLeftItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem alignCenterItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem alignRightItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem alignTopItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem alignMiddleItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem alignBottomItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem groupItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem ungroupItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem bringToFrontItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem sendToBackItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem snapToGridItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem showGridItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem pageSetupItem;
        DevExpress.XtraReports.UserDesigner.CommandColorBarItem fontColorItem;
        DevExpress.XtraReports.UserDesigner.CommandColorBarItem backColorItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem fontItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem fontSizeItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem zoomInItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem zoomOutItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem zoomItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem addPageItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem deletePageItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem reportWizardItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem previewItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem borderItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem borderWidthItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem borderColorItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem lineItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem shapeItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem imageItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem chartItem;
        DevExpress.XtraBars.BarEditItem fontNameEditItem;
        DevExpress.XtraReports.UserDesigner.RecentlyUsedItemsComboBox recentlyUsedFontsComboBox;
        DevExpress.XtraBars.BarEditItem fontSizeEditItem;
        DevExpress.XtraReports.UserDesigner.DesignRepositoryItemComboBox designRepositoryComboBox;
        DevExpress.XtraReports.UserDesigner.BarDockPanelsListItem dockPanelsListItem;
        DevExpress.XtraReports.UserDesigner.ScriptsCommandBarItem scriptsItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem viewMenuItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem toolsMenuItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem helpItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem optionsItem;
        DevExpress.XtraReports.UserDesigner.CommandBarItem exitItem;
        DevExpress.XtraReports.UserDesigner.XRDesignBarButtonGroup alignmentButtonGroup;
        DevExpress.XtraReports.UserDesigner.XRDesignBarButtonGroup sizeButtonGroup;
        DevExpress.XtraReports.UserDesigner.XRDesignBarButtonGroup arrangeButtonGroup;
        DevExpress.XtraReports.UserDesigner.XRDesignBarButtonGroup formatButtonGroup;
        DevExpress.XtraReports.UserDesigner.XRDesignBarButtonGroup borderButtonGroup;
        DevExpress.XtraReports.UserDesigner.XRDesignBarButtonGroup textButtonGroup;
        DevExpress.XtraReports.UserDesigner.XRDesignBarButtonGroup toolboxButtonGroup;
        DevExpress.XtraReports.UserDesigner.XRDesignBarButtonGroup exportButtonGroup;
        DevExpress.XtraReports.UserDesigner.XRDesignBarButtonGroup viewButtonGroup;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewPrintItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewPrintDirectItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewPageSetupItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewEditPageItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewFirstPageItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewPreviousPageItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewNextPageItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewLastPageItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewZoomOutItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewZoomInItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewFitWidthItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewFitPageItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewExportItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewEmailItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewSearchItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewFindItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewCheckPagesItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewRefreshItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewDocumentMapItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewParametersItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewBookmarksItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewHandToolItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewSelectToolItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewWatermarkItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewPageMarginsItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewPageLayoutItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewScaleItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewPrinterItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewShellItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewSinglePageItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewContinuousItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewFacingItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewDocumentHeaderItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewShowPageBorderItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewGoToPageItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewPageNumberItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewHighlightItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewSaveDocumentItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewOpenDocumentItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewLoadFromItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewLayoutItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewRulerItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewStatusBarItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewMarginsItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewHeaderFooterItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewPaperSourceItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewDuplexItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewCopiesItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewStaticItem previewStatusTextItem;
        DevExpress.XtraBars.BarStaticItem statusTextItem;
        DevExpress.XtraPrinting.Preview.ProgressBarEditItem progressItem;
        DevExpress.XtraEditors.Repository.RepositoryItemProgressBar progressRepositoryItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewBarItem previewStopItem;
        DevExpress.XtraBars.BarButtonItem customizeItem;
        DevExpress.XtraPrinting.Preview.PrintPreviewStaticItem previewPageInfoItem;
        DevExpress.XtraPrinting.Preview.ZoomTrackBarEditItem zoomTrackBarItem;
        DevExpress.XtraEditors.Repository.RepositoryItemZoomTrackBar zoomTrackBarRepository;
        DevExpress.XtraReports.UserDesigner.XRToolboxPageCategory toolboxPageCategory;
        DevExpress.XtraReports.UserDesigner.XRToolboxRibbonPage toolboxRibbonPage;
        DevExpress.XtraReports.UserDesigner.XRDesignRibbonPage designRibbonPage;
        DevExpress.XtraReports.UserDesigner.XRDesignRibbonPageGroup homeGroup;
        DevExpress.XtraReports.UserDesigner.XRDesignRibbonPageGroup formatGroup;
        DevExpress.XtraReports.UserDesigner.XRDesignRibbonPageGroup arrangeGroup;
        DevExpress.XtraReports.UserDesigner.XRDesignRibbonPageGroup fileGroup;
        DevExpress.XtraReports.UserDesigner.XRDesignRibbonPageGroup editGroup;
        DevExpress.XtraReports.UserDesigner.XRDesignRibbonPageGroup viewGroup;
        DevExpress.XtraReports.UserDesigner.XRDesignRibbonPageGroup toolsGroup;
        DevExpress.XtraReports.UserDesigner.XRDesignRibbonPageGroup insertGroup;
        DevExpress.XtraPrinting.Preview.PrintPreviewRibbonPage previewRibbonPage;
        DevExpress.XtraPrinting.Preview.PrintPreviewRibbonPageGroup previewFileGroup;
        DevExpress.XtraPrinting.Preview.PrintPreviewRibbonPageGroup previewPrintGroup;
        DevExpress.XtraPrinting.Preview.PrintPreviewRibbonPageGroup previewZoomGroup;
        DevExpress.XtraPrinting.Preview.PrintPreviewRibbonPageGroup previewPagesGroup;
        DevExpress.XtraPrinting.Preview.PrintPreviewRibbonPageGroup previewNavigationGroup;
        DevExpress.XtraPrinting.Preview.PrintPreviewRibbonPageGroup previewEditGroup;
        DevExpress.XtraPrinting.Preview.PrintPreviewRibbonPageGroup previewExportGroup;
        DevExpress.XtraPrinting.Preview.PrintPreviewRibbonPageGroup previewViewGroup;
        DevExpress.XtraBars.Ribbon.RibbonStatusBar statusBar;
        DevExpress.XtraReports.UserDesigner.XRDesignDockManager dockManager;
        DevExpress.XtraReports.UserDesigner.ErrorListDockPanel errorListPanel;
        DevExpress.XtraReports.UserDesigner.DesignControlContainer errorListContainer;
        DevExpress.XtraReports.UserDesigner.GroupAndSortDockPanel groupAndSortPanel;
        DevExpress.XtraReports.UserDesigner.DesignControlContainer groupAndSortContainer;
        DevExpress.XtraReports.UserDesigner.ToolBoxDockPanel toolBoxPanel;
        DevExpress.XtraReports.UserDesigner.DesignControlContainer toolBoxContainer;
        DevExpress.XtraReports.UserDesigner.FieldListDockPanel fieldListPanel;
        DevExpress.XtraReports.UserDesigner.DesignControlContainer fieldListContainer;
        DevExpress.XtraReports.UserDesigner.ReportExplorerDockPanel reportExplorerPanel;
        DevExpress.XtraReports.UserDesigner.DesignControlContainer reportExplorerContainer;
        DevExpress.XtraReports.UserDesigner.PropertyGridDockPanel propertyGridPanel;
        DevExpress.XtraReports.UserDesigner.DesignControlContainer propertyGridContainer;
        /// <summary>
        /// Its EditValue is the selected LayerDataItem, which CreateReportDataSource reads and
        /// RefreshLayerItems keeps across rebuilds of the list.
        /// </summary>
        DevExpress.XtraBars.BarEditItem dataSourceEditItem;
        DevExpress.XtraEditors.Repository.RepositoryItemComboBox dataSourceComboBox;
        /// <summary>
        /// Wait form shown by OnFormClosing while the layout and template are saved; it is separate
        /// from the temporary managers that ShowForm creates.
        /// </summary>
        DevExpress.XtraSplashScreen.SplashScreenManager waitFormManager;
        DevExpress.XtraBars.Docking.DockPanel placeholderDockPanel;
        DevExpress.XtraBars.BarButtonItem refreshItem;
        DevExpress.XtraBars.BarButtonItem resetLayoutItem;

        public DXPrintDesigner()
        {
            InitializeComponent();
            // Holding Shift while the form is created skips restoring the saved docking layout, so
            // the panels open as InitializeComponent arranged them.
            if ((Control.ModifierKeys & Keys.Shift) != Keys.Shift)
            dockManager.RestoreLayoutFromRegistry(layoutRegistryKey);
            // Handlers already attached to FormClosing are removed before OnFormClosing is
            // attached. When the reflection lookup succeeds, OnFormClosing is then the only
            // closing handler and the save runs once.
            DetachFormClosingHandlers();
            FormClosing += OnFormClosing;
        }

        
        /// <summary>
        /// Returns the open designer that edits exactly this template instance, or null. The object
        /// casts force a reference comparison, so a different PrintTemplateItem with the same name
        /// or content does not match; the first match in Application.OpenForms wins.
        /// </summary>
        public static DXPrintDesigner GetForm(PrintTemplateItem item)
        {
            foreach (Form frm in Application.OpenForms)
            {
                if ((frm is DXPrintDesigner) && ((object)(frm as DXPrintDesigner).Item == (object)item))
                    return frm as DXPrintDesigner;
            }
            return null;
        }
    
        /// <summary>
        /// With no item, it asks for a new template through the dialog and returns null on Cancel;
        /// otherwise it reuses or opens the designer for that item. It returns the item being
        /// edited, either the one passed in or the new one. The preview flag only acts for an
        /// existing item; a new template always opens in design view.
        /// </summary>
        public static PrintTemplateItem ShowForm(SceneManager mgr, PrintTemplateItem item = null, bool preview = false)
        {
            if (item == null)
            {
                frmNewTemplate f = new frmNewTemplate();
                if (f.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                    return null;

                // The new template gets only its name here; its Xml stays unset until the form
                // closes and OnFormClosing writes the layout.
                item = new PrintTemplateItem
                {
                    Name = f.TemplateName,
                };
                // The wait form covers the designer's construction and first Show, and is closed
                // as soon as Show returns.
                var splashScreenManager = CreateWaitForm();
                splashScreenManager.ShowWaitForm();
                // Manager is assigned first in the initializer, which fills the layer combo box;
                // Item then sets the window title. Paper size and orientation come from the
                // dialog.
                DXPrintDesigner form = new DXPrintDesigner
                {
                    Manager = mgr,
                    Item = item,
                    DefaultpaperSize = f.PaperSize,
                    DefaultPortrait = f.Portrait
                };
                // The form is shown with the manager's active scene as its owner, so it stays
                // above that window.
                form.Show(mgr.ActiveScene);
                splashScreenManager.CloseWaitForm();
            }
            else
            {
                // Looking up an open form first keeps ShowForm from opening a second designer for
                // the same template instance.
                DXPrintDesigner form = GetForm(item);
                if (form == null)
                {
                    var splashScreenManager = CreateWaitForm();
                    splashScreenManager.ShowWaitForm();
                    form = new DXPrintDesigner();
                    form.Manager = mgr;
                    form.Item = item;
                    form.Show(mgr.ActiveScene);
                    splashScreenManager.CloseWaitForm();
                }
                // ShowPreview runs the panel's print preview command; otherwise the existing or
                // newly shown form is just brought to the front.
                if (preview)
                    form.ShowPreview();
                else
                    form.Activate();
            }
            return item;
        }
        /// <summary>
        /// Each call makes a new manager, with no parent form, that shows WaitForm1 with fade-in
        /// and fade-out; callers show and close it themselves.
        /// </summary>
        private static DevExpress.XtraSplashScreen.SplashScreenManager CreateWaitForm()
        {
            return new DevExpress.XtraSplashScreen.SplashScreenManager(null, typeof(WaitForm1), true, true);
        }

        /// <summary>
        /// Walks the form's private EventHandlerList by reflection: it reads the Form.EventClosing
        /// key, then follows the linked list's head/next entries until the entry with that key is
        /// found. It depends on the private field and method names "EventClosing", "get_Events",
        /// "head", "handler", "next" and "key". Where the "EventClosing" key is absent (Mono names
        /// it otherwise) nothing is detached: no handler is attached to FormClosing at this point.
        /// </summary>
        void DetachFormClosingHandlers()
        {
            object result;
            // The same flag set is used for every field lookup, so static and instance members,
            // public or not, are found regardless of case.
            const BindingFlags flags = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase;
            //look for the event hook
            object o = typeof(Form).GetField("EventClosing", flags)?.GetValue(this);
            // Without the closing key there is nothing to compare entries against, so the method
            // returns before touching the handler list.
            if (o == null) return;
            //obtain the event hooks
            EventHandlerList ehList = typeof(Form).GetMethod("get_Events", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this, new object[0]) as EventHandlerList;

            FieldInfo headField = typeof(EventHandlerList).GetField("head", flags);

            result = headField.GetValue(ehList);
            // The field accessors are taken from the head entry's runtime type and reused for
            // every entry, since each node in the list has that same type.
            var handlerField = result.GetType().GetField("handler", flags);
            var nextField = result.GetType().GetField("next", flags);

            var keyField = result.GetType().GetField("key", flags);

            while (result != null)
            {
                // Keys are compared by reference, which is how EventHandlerList itself identifies
                // an event by its static key object.
                if (keyField.GetValue(result) == o)
                {
                    var handler = handlerField.GetValue(result);
                    var del = (handler as Delegate);
                    var invkes = del.GetInvocationList();
                    // Each delegate in the multicast invocation list is removed through the public
                    // FormClosing event, which rewrites the stored entry. The loop stops after the
                    // first matching entry because EventHandlerList keeps one entry per key.
                    foreach (FormClosingEventHandler item in invkes)
                        FormClosing -= item;
                    break;
                }
                result = nextField.GetValue(result);
            }
        }
        /// <summary>
        /// When no report is open, the panel command is skipped, but the ribbon still switches to
        /// the preview page.
        /// </summary>
        public void ShowPreview()
        {
            ribbonController.XRDesignPanel?.ExecCommand(ReportCommand.PrintPreview);
            ribbonControl.SelectedPage = previewRibbonPage;
        }
        /// <summary>
        /// Setting it also retitles the window as "Print Template: " plus the template name. The
        /// name is read only at assignment, so a later rename does not change the title.
        /// </summary>
        public PrintTemplateItem Item
        {
            get { return templateItem; }
            set
            {
                templateItem = value;
                this.Text = "Print Template: " + templateItem.Name;
            }
        }

        /// <summary>
        /// Serialises the current report layout as the text that SaveLayout writes, without its XML
        /// declaration, as the scene file holds it raw. It is null when
        /// no design panel is open. The setter loads a layout from such text. A null, empty or
        /// whitespace value starts a new blank report instead, and the setter does nothing when
        /// there is no panel.
        /// </summary>
        public string DesignerXml
        {
            get
            {
                XRDesignPanel panel = this.ribbonController.XRDesignPanel;
                if (panel != null)
                {
                    System.IO.MemoryStream writeToMem = new System.IO.MemoryStream();
                    panel.Report.SaveLayout(writeToMem);
                    // Rewinding after SaveLayout is needed; otherwise the reader would start at
                    // the end of the stream and return an empty string.
                    writeToMem.Position = 0;
                    return StripXmlHeader(new System.IO.StreamReader(writeToMem).ReadToEnd());
                }
                return null;
            }
            set
            {
                XRDesignPanel panel = this.ribbonController.XRDesignPanel;
                if (panel != null)
                {
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        System.IO.MemoryStream writeToMem = new System.IO.MemoryStream();
                        var writer = new System.IO.StreamWriter(writeToMem);
                        writer.Write(value);
                        // Flush pushes the buffered text into the stream before rewinding, so
                        // OpenReport reads the whole layout from position zero. The StreamWriter
                        // default encodes the text as UTF-8.
                        writer.Flush();
                        writeToMem.Position = 0;
                        panel.OpenReport(writeToMem);

                    }
                    else
                    {
                        panel.ExecCommand(ReportCommand.NewReport);
                    }
                }
            }
        }

        /// <summary>
        /// Removes a leading XML declaration up to and including the first "?&gt;". For example,
        /// "&lt;?xml version="1.0"?&gt;\r\n&lt;Root/&gt;" becomes "\r\n&lt;Root/&gt;", so the line
        /// break after the declaration is kept. Text that does not start with "&lt;?xml" is
        /// returned unchanged.
        /// </summary>
        private static string StripXmlHeader(string xml)
        {
            if (xml.StartsWith("<?xml"))
            {
                xml = xml.Substring(xml.IndexOf("?>") + 2);
            }
            return xml;
        }




        /// <summary>
        /// Runs when a report designer is ready and adapts it for print templates: commands, menu
        /// service, data source, component hooks, drag-drop service and toolbox contents.
        /// </summary>
        private void OnDesignerLoaded(object sender, DesignerLoadedEventArgs e)
        {
            XRDesignPanel panel = this.ribbonController.XRDesignPanel;
            if (panel != null)
            {
                // The right-to-left layout, style change and new report commands are hidden from
                // the user in this designer.
                panel.SetCommandVisibility(ReportCommand.RightToLeftLayout, CommandVisibility.None);
                panel.SetCommandVisibility(ReportCommand.ChangeStyle, CommandVisibility.None);
                panel.SetCommandVisibility(ReportCommand.NewReport, CommandVisibility.None);
                // Context menus come from ReportDesignMenu, which is built around the ribbon
                // controller.
                panel.AddService(typeof(IMenuCreationService), new ReportDesignMenu(ribbonController));
                panel.Report.DisplayName = templateItem.Name;
                // The report binds to the table of the layer currently picked in the combo box, or
                // to null when nothing is picked.
                panel.Report.DataSource = CreateReportDataSource();

                // These hooks keep the scene names of Legend, NorthArrow and ScaleBar controls in
                // step as components are added or removed; they are attached to this panel only.
                panel.ComponentAdding += OnComponentAdding;
                panel.ComponentAdded += OnComponentAdded;
                panel.ComponentRemoved += OnComponentRemoved;
                panel.Report.DesignerOptions.ShowExportWarnings = false;
            }
            designerHost = e.DesignerHost;
            // The existing drag-drop service is fetched before it is removed, so
            // CustomDragDropService can wrap it; the replacement is registered only after the old
            // registration is gone.
            var dragDropService = (DevExpress.XtraReports.Design.IDragDropService)designerHost.GetService(typeof(DevExpress.XtraReports.Design.IDragDropService));

            designerHost.RemoveService(typeof(DevExpress.XtraReports.Design.IDragDropService));
            designerHost.AddService(typeof(DevExpress.XtraReports.Design.IDragDropService), new CustomDragDropService(designerHost, dragDropService, panel));


            var toolBoxService = (IToolboxService)e.DesignerHost.GetService(typeof(IToolboxService));

            // The full list of original items is fetched before they are removed, and the same
            // list is walked again at the end to re-add the names in toolboxFilterNames.
            var tool_box_items = toolBoxService.GetToolboxItems();
            foreach (ToolboxItem item in tool_box_items)
            {
                toolBoxService.RemoveToolboxItem(item);
            }
            // Extra types are added before the built-in print controls; a null array adds none.
            if (ExtraToolboxItems != null)
            {
                foreach (var item in ExtraToolboxItems)
                {
                    toolBoxService.AddToolboxItem(new ToolboxItem(item));
                }
            }

            toolBoxService.AddToolboxItem(new ToolboxItem(typeof(Scene)));
            toolBoxService.AddToolboxItem(new ToolboxItem(typeof(Legend)));
            toolBoxService.AddToolboxItem(new ToolboxItem(typeof(NorthArrow)));
            toolBoxService.AddToolboxItem(new ToolboxItem(typeof(ScaleBar)));

            var grid = new ToolboxItem(typeof(Grid));

            toolBoxService.AddToolboxItem(grid);
            // Only originals whose display name appears in toolboxFilterNames come back, and they
            // are added after the custom controls and Grid.
            foreach (ToolboxItem item in tool_box_items)
            {
                if (toolboxFilterNames.Contains(item.DisplayName))
                {
                    toolBoxService.AddToolboxItem(item);
                }
            }
        }



        /// <summary>
        /// When a Scene is deleted, any Legend, NorthArrow or ScaleBar whose SceneName equals the
        /// removed scene's name is cleared to an empty string, so no control keeps pointing at a
        /// missing scene. Each control type is found in its own pass over every control in the
        /// report; removing any other component changes nothing.
        /// </summary>
        private void OnComponentRemoved(object sender, System.ComponentModel.Design.ComponentEventArgs e)
        {
            if (e.Component is Scene)
            {
                var _Scene = e.Component as Scene;
                foreach (Legend cntrl in from xrControl in ((XRControl)this.ribbonController.XRDesignPanel.Report).AllControls<XRControl>()
                                         where xrControl is Legend
                                         select xrControl)
                {
                    if (cntrl.SceneName == _Scene.Name)
                    {
                        cntrl.SceneName = string.Empty;
                    }
                }
                foreach (NorthArrow cntrl in from xrControl in ((XRControl)this.ribbonController.XRDesignPanel.Report).AllControls<XRControl>()
                                         where xrControl is NorthArrow
                                         select xrControl)
                {
                    if (cntrl.SceneName == _Scene.Name)
                    {
                        cntrl.SceneName = string.Empty;
                    }
                }
                foreach (ScaleBar cntrl in from xrControl in ((XRControl)this.ribbonController.XRDesignPanel.Report).AllControls<XRControl>()
                                         where xrControl is ScaleBar
                                         select xrControl)
                {
                    if (cntrl.SceneName == _Scene.Name)
                    {
                        cntrl.SceneName = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Data containers dropped on the report get the selected layer's table, each through its
        /// own call to CreateReportDataSource. The scene binding is set next. A newly added Legend,
        /// NorthArrow or ScaleBar then becomes selectedSceneControl; other components leave it as
        /// it was.
        /// </summary>
        private void OnComponentAdded(object sender, System.ComponentModel.Design.ComponentEventArgs e)
        {
            if (e.Component is DevExpress.XtraReports.Native.IDataContainer)
            {
                var c = e.Component as DevExpress.XtraReports.Native.IDataContainer;
                c.DataSource = CreateReportDataSource();
            }
            UpdateSceneBinding(e.Component);
            if (e.Component is Legend)
            {
                selectedSceneControl = e.Component as Legend;
            }
            else if (e.Component is NorthArrow)
            {
                selectedSceneControl = e.Component as NorthArrow;

            }
            else if (e.Component is ScaleBar)
            {
                selectedSceneControl = e.Component as ScaleBar;
            }

        }
        /// <summary>
        /// The binding is also applied before the component joins the report, so its scene name or
        /// view is already set while the add is in progress. OnComponentAdded applies it again.
        /// </summary>
        private void OnComponentAdding(object sender, System.ComponentModel.Design.ComponentEventArgs e)
        {
            UpdateSceneBinding(e.Component);
        }
        /// <summary>
        /// A new Scene takes the focused scene's view state and that scene's position in SceneList.
        /// A Legend, NorthArrow or ScaleBar takes the name of the last Scene found in the report's
        /// control tree. For example, with scenes Scene1 and Scene2 in that order, a new ScaleBar
        /// is bound to Scene2; with no Scene at all, its SceneName becomes null.
        /// </summary>
        void UpdateSceneBinding(IComponent component)
        {
            var encompassingScene = ((XRControl)ribbonController.XRDesignPanel.Report).AllControls<XRControl>().Where(x => x is Scene).Select(x => x.Name).LastOrDefault();

            if (component is Scene)
            {
                var _Scene = component as Scene;
                _Scene.View = Manager.FocusedScene.GetViewState();
                _Scene.ViewIndex = Manager.SceneList.IndexOf(Manager.FocusedScene);
            }
            else if (component is Legend)
            {
                (component as Legend).SceneName = encompassingScene;
            }
            else if (component is NorthArrow)
            {
                (component as NorthArrow).SceneName = encompassingScene;
            }
            else if (component is ScaleBar)
            {
                (component as ScaleBar).SceneName = encompassingScene;
            }
        }

        /// <summary>
        /// Setting a non-null manager also sets the static Scene.SceneManager, which is shared by
        /// all scenes; assigning null leaves that static value as it was. In both cases the layer
        /// combo box is rebuilt, and a null manager leaves it empty.
        /// </summary>
        public BrireLix.Spatial.VU.SceneManager Manager
        {
            get { return sceneManager; }
            set {
                sceneManager = value;
                if (sceneManager != null)
                {
                    Scene.SceneManager = sceneManager;
                }
                RefreshLayerItems(); }
        }

        /// <summary>
        /// Read in OnDesignerLoaded, where each type becomes a toolbox item; types set after the
        /// designer has loaded do not reach the toolbox already built.
        /// </summary>
        public Type[] ExtraToolboxItems
        {
            get { return extraToolboxItemTypes; }
            set { extraToolboxItemTypes = value; }
        }
             /// <summary>
             /// Rebuilds the data-source combo box from the layers whose data is a table, in reverse
             /// order including descendants. The current selection is restored afterwards. If the
             /// selected item is no longer among the new items, the edit value is still put back
             /// unchanged.
             /// </summary>
             void RefreshLayerItems()
        {
            var editValue = dataSourceEditItem.EditValue;
            dataSourceComboBox.Items.Clear();
            if (sceneManager != null)
            {
                // Only layers whose Data is a DataTable are listed, each wrapped in a
                // LayerDataItem that later leads CreateReportDataSource back to its table.
                dataSourceComboBox.Items.AddRange(sceneManager.LayerSet.FilterItemsPlusDescendentsReverse(l => l.Data is DataTable).Select(l => new LayerDataItem(l)).ToArray());
            }
            dataSourceEditItem.EditValue = editValue;
        }
        /// <summary>
        /// Returns the DataTable of the scene behind the selected combo item, or null when nothing
        /// is selected or that data is not a table. Each call reads the selection at that moment.
        /// </summary>
        System.Data.DataTable CreateReportDataSource()
        {
            var item = dataSourceEditItem.EditValue as LayerDataItem;
            if (item != null)
            {
                return item.GetScene().Data as DataTable;
            }
            return null;
        }
        /// <summary>
        /// Disposes the designer's current data-context service, then has the field list panel
        /// reload from the designer host, so the panel shows fields of the newly assigned data
        /// source. It uses the design panel without a null check, so callers check for a panel
        /// first.
        /// </summary>
        void RefreshFieldList()
        {
            FieldListDockPanel fieldListDockPanel = (FieldListDockPanel)this.dockManager[DesignDockPanelType.FieldList];
            IDesignerHost designerHost = (IDesignerHost)ribbonController.XRDesignPanel.GetService(typeof(IDesignerHost));
            ((DevExpress.XtraReports.Native.Data.DataContextServiceBase)designerHost.GetService(typeof(DevExpress.Data.Browsing.Design.IDataContextService))).Dispose();
            fieldListDockPanel.UpdateDataSource(designerHost);
        }

        /// <summary>
        /// Only the report's own DataSource is reassigned to the newly selected table; data
        /// containers keep the table they received when they were added.
        /// </summary>
        private void OnReportDataChanged(object sender, EventArgs e)
        {
            XRDesignPanel panel = this.ribbonController.XRDesignPanel;
            if (panel != null)
            {
                panel.Report.DataSource = CreateReportDataSource();
                RefreshFieldList();
            }
        }
        /// <summary>
        /// Saves the docking layout under the same key the constructor reads, then stores the
        /// serialised report in Item.Xml; with no design panel open, Item.Xml becomes null. The
        /// finally block closes the wait form even if saving throws, and the exception is not
        /// caught here.
        /// </summary>
        private void OnFormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            waitFormManager.ShowWaitForm();
            waitFormManager.SetWaitFormCaption("Save");
            waitFormManager.SetWaitFormDescription("Saving Settings, this may take a few minutes");
            try
            {
                dockManager.SaveLayoutToRegistry(layoutRegistryKey);
                Item.Xml = DesignerXml;
            }
            finally
            {
                waitFormManager.CloseWaitForm();
            }
        }
        /// <summary>
        /// Paper size from the new-template dialog, set by ShowForm when it creates a new template.
        /// </summary>
        public DevExpress.Drawing.Printing.DXPaperSize DefaultpaperSize
        {
            get { return paperSize; }
            set
            {
                paperSize = value;
            }
        }

        public bool DefaultPortrait
        {
            get { return portrait; }
            set
            {
                portrait = value;
            }
        }
    }




}
