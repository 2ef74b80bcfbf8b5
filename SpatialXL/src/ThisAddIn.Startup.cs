using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraBars;
using BrireLix.Spatial.Controls;
using Excel = Microsoft.Office.Interop.Excel;
using Office = Microsoft.Office.Core;

namespace SpatialXL
{
    // The add-in's start (hooked in InternalStartup) and the members its other parts use that the first commit lacks.
    public sealed partial class ThisAddIn
    {
        /// <summary>The pane of the active workbook, once created (LoadControl).</summary>
        private Microsoft.Office.Tools.CustomTaskPane spatialPane;
        /// <summary>The identify window's handler, for its "Select in Excel" button.</summary>
        private IGeometryPropertiesHandler geoPropsHandler;
        private BarManagerCategory category;
        /// <summary>The namespace of the add-in's custom XML part in a workbook (the scene, settings and launch items).</summary>
        private const string customXMLNamespace = "urn:brirelix:spatialxl:configuration";

        // Window capture for the view source's thumbnail (Windows only).
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool GetWindowRect(IntPtr hWnd, out System.Drawing.Rectangle rect);
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool PrintWindow(IntPtr hWnd, IntPtr hdcBlt, uint nFlags);

        /// <summary>Excel's main window as the owner of the add-in's message boxes.</summary>
        private IWin32Window ExcelWindow => new ExtWindow(ExcelWindowHandle);

        /// <summary>
        /// Makes this instance the add-in that the ribbon and the worksheet functions reach, takes
        /// Excel's application and window, hooks Excel's workbook and sheet events and the
        /// unhandled-error reports, starts the filter-change poll, and shows the saved pane mode on the ribbon.
        /// The map itself is created later, on the first ShowSpatial.
        /// </summary>
        private void ThisAddIn_Startup(object sender, System.EventArgs e)
        {
            Log.Write("Startup", Log.LevelType.Info);
            SpatialAddin = this;
            ExcelApplication = this.Application;
            ExcelWindowHandle = new IntPtr(ExcelApplication.Hwnd);
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            System.Windows.Forms.Application.ThreadException += Application_ThreadException;
            ExcelApplication.NewWorkbook += ExcelApplication_NewWorkbook;
            ExcelApplication.WorkbookOpen += ExcelApplication_WorkbookOpen;
            ExcelApplication.WorkbookActivate += ExcelApplication_WorkbookActivate;
            ExcelApplication.WorkbookDeactivate += ExcelApplication_WorkbookDeactivate;
            ExcelApplication.WorkbookBeforeClose += ExcelApplication_WorkbookBeforeClose;
            ExcelApplication.WorkbookBeforeSave += ExcelApplication_WorkbookBeforeSave;
            ExcelApplication.WorkbookAfterSave += ExcelApplication_WorkbookAfterSave;
            ExcelApplication.SheetSelectionChange += ExcelApplication_SheetSelectionChange;
            ExcelApplication.SheetCalculate += ExcelApplication_SheetCalculate;
            ExcelApplication.SheetPivotTableUpdate += ExcelApplication_SheetPivotTableUpdate;
            // A filter change raises no event: it is polled.
            clTimer.Tick += clTimer_Tick;
            clTimer.Interval = 1000;
            clTimer.Start();
            if (SpatialXLRibbon.TheRibbon != null)
                SpatialXLRibbon.TheRibbon.TaskPaneFloating = Properties.Settings.Default.TaskPanePoppedOut;
        }

        /// <summary>
        /// Puts the add-in's items at the end of a right-click menu, after removing the ones it put
        /// there before (each workbook opened builds them again). The cell menu also gets "Add Excel layer".
        /// </summary>
        private void AddRangeContextMenu(Office.CommandBar bar, List<Office.CommandBarControl> items, bool withAddLayer = false)
        {
            foreach (var item in items)
                item.Delete(true);
            items.Clear();
            void Add(string caption, Office._CommandBarButtonEvents_ClickEventHandler handler)
            {
                var button = (Office.CommandBarButton)bar.Controls.Add(Office.MsoControlType.msoControlButton, Type.Missing, Type.Missing, Type.Missing, true);
                button.Caption = caption;
                button.Tag = "SpatialXL";
                button.BeginGroup = items.Count == 0;
                button.Click += handler;
                items.Add(button);
            }
            if (withAddLayer)
                Add("SpatialXL: Add Excel layer", addLayerMenuButton_Click);
            Add("SpatialXL: Zoom selected", zoomSelectedMenuButton_Click);
            Add("SpatialXL: Zoom and highlight", zoomAndHighlightMenuButton_Click);
            Add("SpatialXL: Highlight selected", highlightSelectedMenuButton_Click);
            Add("SpatialXL: Add selected to highlights", addSelectedToHighlightsMenuButton_Click);
            Add("SpatialXL: Remove selected from highlights", removeSelectedToHighlightsMenuButton_Click);
            Add("SpatialXL: Clear all highlights", clearAllHighlightsMenuButton_Click);
            Add("SpatialXL: Update extents", updateExtentsMenuButton_Click);
            Add("SpatialXL: Classify sheet", classifyMenuButton_Click);
        }
    }
}
