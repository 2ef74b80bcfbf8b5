// Stand-in for DevExpress.XtraGrid (WinForms): summaries, sort infos and event types of the grid stand-in.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid
{
    public partial class GridColumnSummaryItem : GridSummaryItem
    {
        public GridColumnSummaryItem() { }
        public GridColumnSummaryItem(SummaryItemType type) { SummaryType = type; }
        public GridColumnSummaryItem(SummaryItemType type, string field, string format) { SummaryType = type; FieldName = field; DisplayFormat = format; }
        public GridColumnSummaryItem(SummaryItemType type, string field, string format, object tag) : this(type, field, format) { Tag = tag; }
        public object SummaryValue { get; internal set; }
        public void SetSummary(SummaryItemType type, string format) { SummaryType = type; DisplayFormat = format; }
    }
    public partial class GridColumnSummaryItemCollection : List<GridColumnSummaryItem>
    {
        public GridColumnSummaryItem Add(SummaryItemType type, string field, string format) { var i = new GridColumnSummaryItem(type, field, format); Add(i); return i; }
        public GridColumnSummaryItem Add(SummaryItemType type) { var i = new GridColumnSummaryItem(type); Add(i); return i; }
        public GridColumnSummaryItem Add() => Add(SummaryItemType.None);
        public void AddRange(GridSummaryItem[] items) { foreach (var i in items) Add(i as GridColumnSummaryItem ?? new GridColumnSummaryItem(i.SummaryType, i.FieldName, i.DisplayFormat, i.Tag)); }
    }
    public enum ColumnSortMode { Default, Value, DisplayText, Custom }
    public enum ColumnFilterMode { Value, DisplayText }
    public partial class GridSummaryItem { public SummaryItemType SummaryType { get; set; } public string FieldName { get; set; } public string DisplayFormat { get; set; } public GridColumn ShowInGroupColumnFooter { get; set; } public object Tag { get; set; } }
    public partial class GridGroupSummaryItem : GridSummaryItem { public GridGroupSummaryItem() { } public GridGroupSummaryItem(SummaryItemType t, string f, GridColumn show, string format) { SummaryType = t; FieldName = f; ShowInGroupColumnFooter = show; DisplayFormat = format; } }
    public partial class GridGroupSummaryItemCollection : List<GridSummaryItem> { public void AddRange(GridSummaryItem[] items) => base.AddRange(items); public GridGroupSummaryItem Add(SummaryItemType t, string f, GridColumn show) { var i = new GridGroupSummaryItem(t, f, show, null); Add(i); return i; } public GridGroupSummaryItem Add(SummaryItemType t, string f, GridColumn show, string format) { var i = new GridGroupSummaryItem(t, f, show, format); Add(i); return i; } }
    public partial class GridFormatRule { public GridColumn Column { get; set; } public string Name { get; set; } public object Rule { get; set; } public bool ApplyToRow { get; set; } public GridColumn ColumnApplyTo { get; set; } public bool Enabled { get; set; } = true; public bool StopIfTrue { get; set; } }
    /// <summary>The format rules of a view; CollectionChanged tells of each rule added or removed.</summary>
    public partial class GridFormatRuleCollection : System.Collections.ObjectModel.Collection<GridFormatRule>
    {
        public new event EventHandler<XtraEditors.FormatConditionCollectionChangedEventArgs> CollectionChanged;
        public void AddRange(GridFormatRule[] r) { foreach (var x in r) Add(x); }
        protected override void InsertItem(int index, GridFormatRule item) { base.InsertItem(index, item); CollectionChanged?.Invoke(this, new XtraEditors.FormatConditionCollectionChangedEventArgs(System.ComponentModel.CollectionChangeAction.Add, item)); }
        protected override void RemoveItem(int index) { var item = this[index]; base.RemoveItem(index); CollectionChanged?.Invoke(this, new XtraEditors.FormatConditionCollectionChangedEventArgs(System.ComponentModel.CollectionChangeAction.Remove, item)); }
        protected override void ClearItems() { base.ClearItems(); CollectionChanged?.Invoke(this, new XtraEditors.FormatConditionCollectionChangedEventArgs(System.ComponentModel.CollectionChangeAction.Refresh, null)); }
    }
    public partial class ViewOperationEventArgs : EventArgs { public ViewOperationEventArgs(Views.Base.BaseView v) { View = v; } public Views.Base.BaseView View { get; } }
    public delegate void ViewOperationEventHandler(object sender, ViewOperationEventArgs e);
    /// <summary>A grid with a splitter (the split part is not shown).</summary>
    public partial class GridSplitContainer : Panel { public Panel Panel1 => this; public GridControl Grid { get; set; } public void Initialize() { if (Grid != null && Grid.Parent != this) { Controls.Add(Grid); Grid.Dock = DockStyle.Fill; } } }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public partial class RowCellCustomDrawEventArgs : EventArgs { public int RowHandle { get; set; } public GridColumn Column { get; set; } public object CellValue { get; set; } public string DisplayText { get; set; } public Rectangle Bounds { get; set; } public Graphics Graphics => Cache?.Graphics; public Utils.Drawing.GraphicsCache Cache { get; set; } public AppearanceObject Appearance { get; } = new AppearanceObject(); public bool Handled { get; set; } public void DefaultDraw() { } }
    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);
    public enum GridAnimationType { Default, NeverAnimate, AnimateAllContent, AnimateFocusedItem }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class CustomRowCellEditEventArgs : EventArgs { public CustomRowCellEditEventArgs(int h, GridColumn c, RepositoryItem r) { RowHandle = h; Column = c; RepositoryItem = r; } public int RowHandle { get; } public GridColumn Column { get; } public RepositoryItem RepositoryItem { get; set; } public object CellValue { get; set; } }
    public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);
}

namespace DevExpress.XtraGrid.Columns
{
    public partial class GridColumnSortInfo { public GridColumnSortInfo(GridColumn c, ColumnSortOrder o) { Column = c; SortOrder = o; } public GridColumn Column { get; } public ColumnSortOrder SortOrder { get; } }
    public partial class GridColumnSortInfoCollection : List<GridColumnSortInfo> { public void ClearAndAddRange(GridColumnSortInfo[] s) { Clear(); AddRange(s); } public void ClearAndAddRange(GridColumnSortInfo[] s, int groupCount) => ClearAndAddRange(s); }
}
