// Stand-in for Excel's object model (Microsoft.Office.Interop.Excel): the application's events that an add-in hooks,
// the right-click command bars, the COM add-in list, and the members the add-in reads. Events are raised where the
// stand-in does what Excel does: a workbook added (NewWorkbook), activated (WorkbookActivate/Deactivate), a range
// selected (SheetSelectionChange), Open/Close/Save called by the host.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    public delegate void AppEvents_NewWorkbookEventHandler(Workbook Wb);
    public delegate void AppEvents_WorkbookOpenEventHandler(Workbook Wb);
    public delegate void AppEvents_WorkbookActivateEventHandler(Workbook Wb);
    public delegate void AppEvents_WorkbookDeactivateEventHandler(Workbook Wb);
    public delegate void AppEvents_WorkbookBeforeCloseEventHandler(Workbook Wb, ref bool Cancel);
    public delegate void AppEvents_WorkbookBeforeSaveEventHandler(Workbook Wb, bool SaveAsUI, ref bool Cancel);
    public delegate void AppEvents_WorkbookAfterSaveEventHandler(Workbook Wb, bool Success);
    public delegate void AppEvents_SheetSelectionChangeEventHandler(object Sh, Range Target);
    public delegate void AppEvents_SheetCalculateEventHandler(object Sh);
    public delegate void AppEvents_SheetPivotTableUpdateEventHandler(object Sh, PivotTable Target);

    public partial class Application
    {
        public event AppEvents_NewWorkbookEventHandler NewWorkbook;
        public event AppEvents_WorkbookOpenEventHandler WorkbookOpen;
        public event AppEvents_WorkbookActivateEventHandler WorkbookActivate;
        public event AppEvents_WorkbookDeactivateEventHandler WorkbookDeactivate;
        public event AppEvents_WorkbookBeforeCloseEventHandler WorkbookBeforeClose;
        public event AppEvents_WorkbookBeforeSaveEventHandler WorkbookBeforeSave;
        public event AppEvents_WorkbookAfterSaveEventHandler WorkbookAfterSave;
        public event AppEvents_SheetSelectionChangeEventHandler SheetSelectionChange;
        public event AppEvents_SheetCalculateEventHandler SheetCalculate;
        public event AppEvents_SheetPivotTableUpdateEventHandler SheetPivotTableUpdate;

        internal void OnNewWorkbook(Workbook wb) => NewWorkbook?.Invoke(wb);
        internal void OnSelectionChange(Worksheet sh, Range target) => SheetSelectionChange?.Invoke(sh, target);
        internal void OnActivate(Workbook old, Workbook wb)
        {
            if (old == wb) return;
            if (old != null) WorkbookDeactivate?.Invoke(old);
            WorkbookActivate?.Invoke(wb);
        }

        /// <summary>The host opened a workbook (its data already in place): WorkbookOpen is raised.</summary>
        public void RaiseWorkbookOpen(Workbook wb) => WorkbookOpen?.Invoke(wb);

        /// <summary>The user saves: BeforeSave (which may cancel), then AfterSave; nothing is written to disk.</summary>
        public bool SaveWorkbook(Workbook wb)
        {
            bool cancel = false;
            WorkbookBeforeSave?.Invoke(wb, false, ref cancel);
            if (cancel) return false;
            WorkbookAfterSave?.Invoke(wb, true);
            return true;
        }

        /// <summary>The user closes a workbook: BeforeClose may cancel it.</summary>
        public bool CloseWorkbook(Workbook wb)
        {
            bool cancel = false;
            WorkbookBeforeClose?.Invoke(wb, ref cancel);
            if (cancel) return false;
            Workbooks.Remove(wb);
            return true;
        }

        public Microsoft.Office.Core.CommandBars CommandBars { get; } = new Microsoft.Office.Core.CommandBars();
        public Microsoft.Office.Core.COMAddIns COMAddIns { get; } = new Microsoft.Office.Core.COMAddIns();
        /// <summary>No Excel window here: 0 (dialogs get no owner).</summary>
        public int Hwnd => 0;
        private Window _window;
        public Window ActiveWindow => _window ?? (_window = new Window { App = this });
        public Range ActiveCell => Selection is Range r ? r.Cells[1, 1] : null;
        /// <summary>No chart is ever selected here.</summary>
        public Chart ActiveChart => null;
        public Sheets Worksheets => ActiveWorkbook?.Worksheets;

        /// <summary>Selects the range (its sheet activated).</summary>
        public void Goto(object Reference = null, object Scroll = null)
        {
            if (Reference is Range r) { r.Worksheet.Activate(); r.Select(); }
        }

        /// <summary>One range of the areas of both (in the order given).</summary>
        public Range Union(Range Arg1, Range Arg2) => Range.Union(Arg1, Arg2);
    }

    /// <summary>Excel's window (nothing is shown).</summary>
    public partial class Window
    {
        public string Caption { get; set; } = "Excel";
        public bool Visible { get; set; } = true;
    }
}
