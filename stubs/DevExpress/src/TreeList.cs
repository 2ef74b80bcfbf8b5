// Stand-in for DevExpress.XtraTreeList (WinForms): a tree list shown through a TreeView; each node keeps
// its column values, the node text shows the visible columns. Own code written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace DevExpress.XtraTreeList.Data { /// <summary>The unbound types of tree list columns (the same values as DevExpress.Data.UnboundColumnType).</summary>
    public static partial class UnboundColumnType { public const DevExpress.Data.UnboundColumnType Bound = DevExpress.Data.UnboundColumnType.Bound, Integer = DevExpress.Data.UnboundColumnType.Integer, Decimal = DevExpress.Data.UnboundColumnType.Decimal, DateTime = DevExpress.Data.UnboundColumnType.DateTime, String = DevExpress.Data.UnboundColumnType.String, Boolean = DevExpress.Data.UnboundColumnType.Boolean, Object = DevExpress.Data.UnboundColumnType.Object; } }
namespace DevExpress.XtraTreeList.Menu
{
    public enum TreeListMenuType { User, Column, Footer, RowFooter, Node, Summary }
    public partial class TreeListMenu : Utils.Menu.DXPopupMenu { public TreeListMenu(TreeList t) { TreeList = t; } public TreeList TreeList { get; } public TreeListMenuType MenuType { get; set; } }
}
namespace DevExpress.XtraTreeList.ViewInfo { public partial class TreeListViewInfo { } }

namespace DevExpress.XtraTreeList.Columns
{
    public partial class TreeListOptionsColumn { public bool AllowEdit { get; set; } = true; public bool ReadOnly { get; set; } public bool AllowFocus { get; set; } = true; public bool AllowSort { get; set; } = true; public bool AllowMove { get; set; } = true; public bool AllowSize { get; set; } = true; public bool FixedWidth { get; set; } public bool ShowInCustomizationForm { get; set; } = true; public bool AllowMoveToCustomizationForm { get; set; } = true; public bool ShowCaption { get; set; } = true; public bool AllowIncrementalSearch { get; set; } = true; public bool TabStop { get; set; } = true; public DefaultBoolean AllowFilter { get; set; } }
    public partial class TreeListOptionsColumnFilter { public bool AllowAutoFilter { get; set; } = true; public bool AllowFilter { get; set; } = true; public XtraGrid.Columns.FilterPopupMode FilterPopupMode { get; set; } }
    /// <summary>A column of a tree list.</summary>
    public partial class TreeListColumn : Component
    {
        string caption, fieldName = "";
        bool visible;
        int visibleIndex = -1;
        internal TreeList owner;
        public TreeList TreeList => owner;
        public string Name { get; set; }
        public string CustomizationCaption { get; set; }
        public string FieldName { get => fieldName; set { fieldName = value ?? ""; owner?.RefreshTexts(); } }
        public string Caption { get => caption ?? fieldName; set => caption = value; }
        public string GetCaption() => Caption;
        public bool Visible { get => visible; set { if (visible == value) return; visible = value; if (value && visibleIndex < 0) visibleIndex = owner?.Columns.Where(c => c.Visible).Select(c => c.visibleIndex).DefaultIfEmpty(-1).Max() + 1 ?? 0; if (!value) visibleIndex = -1; owner?.RefreshTexts(); } }
        public int VisibleIndex { get => visible ? visibleIndex : -1; set { visibleIndex = value; visible = value >= 0; owner?.RefreshTexts(); } }
        public int Width { get; set; } = 75;
        public int MinWidth { get; set; }
        /// <summary>
        /// The setter is ignored in this stub, whereas in DevExpress setting AbsoluteIndex moves
        /// the column to that position in the Columns collection.
        /// </summary>
        public int AbsoluteIndex { get => owner?.Columns.IndexOf(this) ?? -1; set { } }
        public RepositoryItem ColumnEdit { get; set; }
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
        public TreeListOptionsColumnFilter OptionsFilter { get; } = new TreeListOptionsColumnFilter();
        public DevExpress.Data.UnboundColumnType UnboundType { get; set; }
        public Type UnboundDataType { get; set; }
        public string UnboundExpression { get; set; }
        public FormatInfo Format { get; } = new FormatInfo();
        public FormatInfo DisplayFormat => Format;
        public DevExpress.Data.ColumnSortOrder SortOrder { get; set; }
        public int SortIndex { get; set; } = -1;
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public string ToolTip { get; set; }
        public object Tag { get; set; }
        public XtraEditors.BaseImageOptions ImageOptions { get; } = new XtraEditors.BaseImageOptions();
        public SummaryItemType RowFooterSummary { get; set; }
        public SummaryItemType SummaryFooter { get; set; }
        public string SummaryFooterStrFormat { get; set; }
        public bool AllNodesSummary { get; set; }
        public XtraGrid.Columns.FixedStyle Fixed { get; set; }
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        /// <summary>
        /// The type is always object in this stub, whereas DevExpress reports the type of the
        /// column's data.
        /// </summary>
        public Type ColumnType => typeof(object);
        /// <summary>
        /// The body is empty, so the width stays as it is, whereas DevExpress resizes the column to
        /// fit its content.
        /// </summary>
        public void BestFit() { }
        public override string ToString() => Caption;
    }
    public partial class TreeListColumnCollection : CollectionBase, IEnumerable<TreeListColumn>
    {
        readonly TreeList owner;
        internal TreeListColumnCollection(TreeList t) { owner = t; }
        public TreeListColumn this[int i] => (TreeListColumn)List[i];
        public TreeListColumn this[string fieldName] => ColumnByFieldName(fieldName);
        public TreeListColumn ColumnByFieldName(string f) => InnerList.Cast<TreeListColumn>().FirstOrDefault(c => c.FieldName == f);
        public TreeListColumn ColumnByName(string n) => InnerList.Cast<TreeListColumn>().FirstOrDefault(c => c.Name == n);
        public TreeListColumn Add() { var c = new TreeListColumn(); List.Add(c); return c; }
        public void Add(TreeListColumn c) => List.Add(c);
        public TreeListColumn AddField(string f) { var c = new TreeListColumn { FieldName = f, Name = "col" + f }; List.Add(c); return c; }
        public TreeListColumn AddVisible(string f) { var c = AddField(f); c.Visible = true; return c; }
        public TreeListColumn AddVisible(string f, string caption) { var c = AddVisible(f); c.Caption = caption; return c; }
        public void AddRange(TreeListColumn[] cs) { foreach (var c in cs) List.Add(c); }
        public void Remove(TreeListColumn c) => List.Remove(c);
        public int IndexOf(TreeListColumn c) => List.IndexOf(c);
        public bool Contains(TreeListColumn c) => List.Contains(c);
        public int VisibleCount => InnerList.Cast<TreeListColumn>().Count(c => c.Visible);
        public new IEnumerator<TreeListColumn> GetEnumerator() => InnerList.Cast<TreeListColumn>().GetEnumerator();
        protected override void OnInsertComplete(int index, object value) { ((TreeListColumn)value).owner = owner; owner.RefreshTexts(); }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>A node: its column values and children, shown by a TreeNode.</summary>
    public partial class TreeListNode
    {
        internal readonly TreeNode View = new TreeNode();
        internal readonly Dictionary<object, object> Values = new Dictionary<object, object>();
        internal object Record;
        internal bool ChildrenLoaded = true;
        public TreeListNode(int id, TreeListNodes owner) { Id = id; owner2 = owner; Nodes = new TreeListNodes(owner.TreeList, this); View.Tag = this; }
        internal TreeListNodes owner2;
        public int Id { get; }
        public TreeList TreeList => owner2.TreeList;
        public TreeListNodes Nodes { get; }
        public TreeListNodes Owner => owner2;
        public TreeListNode ParentNode => owner2.ParentNode;
        public TreeListNode RootNode => ParentNode?.RootNode ?? this;
        public int Level => ParentNode == null ? 0 : ParentNode.Level + 1;
        /// <summary>
        /// Setting HasChildren is ignored here, so the expand button comes only from real children
        /// or not yet loaded virtual ones; in DevExpress setting it to true shows the button on a
        /// node that has no children.
        /// </summary>
        public bool HasChildren { get => Nodes.Count > 0 || !ChildrenLoaded; set { } }
        public object Tag { get; set; }
        public int ImageIndex { get => View.ImageIndex; set => View.ImageIndex = value; }
        public int SelectImageIndex { get => View.SelectedImageIndex; set => View.SelectedImageIndex = value; }
        /// <summary>
        /// The index is only stored and no state image is drawn from it here, unlike DevExpress,
        /// which shows the state image beside the node.
        /// </summary>
        public int StateImageIndex { get; set; } = -1;
        public bool Expanded { get => View.IsExpanded; set { if (value) Expand(); else Collapse(); } }
        public bool Checked { get => View.Checked; set => View.Checked = value; }
        /// <summary>
        /// Only checked and unchecked exist here, so setting Indeterminate clears the check,
        /// whereas DevExpress keeps a third, indeterminate state.
        /// </summary>
        public CheckState CheckState { get => View.Checked ? CheckState.Checked : CheckState.Unchecked; set => View.Checked = value == CheckState.Checked; }
        public bool Selected { get => TreeList?.FocusedNode == this; set { if (value && TreeList != null) TreeList.FocusedNode = this; } }
        /// <summary>
        /// The value is only stored, so a node set to false stays shown in this stub, whereas
        /// DevExpress hides it.
        /// </summary>
        public bool Visible { get; set; } = true;
        public bool Focused => Selected;
        public int Index => owner2.IndexOf(this);
        public TreeListNode FirstNode => Nodes.FirstOrDefault();
        public TreeListNode LastNode => Nodes.LastOrDefault();
        public TreeListNode NextNode { get { var i = Index; return i + 1 < owner2.Count ? owner2[i + 1] : null; } }
        public TreeListNode PrevNode { get { var i = Index; return i > 0 ? owner2[i - 1] : null; } }
        public TreeListNode NextVisibleNode => (View.NextVisibleNode?.Tag) as TreeListNode;
        public TreeListNode PrevVisibleNode => (View.PrevVisibleNode?.Tag) as TreeListNode;
        public object this[object key] { get => GetValue(key); set => SetValue(key, value); }
        public object GetValue(object key) => TreeList.CellValue(this, key);
        public void SetValue(object key, object value) => TreeList.SetCellValue(this, key, value);
        public string GetDisplayText(object key) { var c = TreeList.ColumnOf(key); var v = GetValue(key); return c?.ColumnEdit != null ? c.ColumnEdit.GetDisplayText(v) : c?.Format.GetDisplayText(v) ?? Convert.ToString(v); }
        public void Expand() { TreeList?.LoadChildren(this); View.Expand(); }
        public void Expand(bool recursive) { if (recursive) ExpandAll(); else Expand(); }
        public void Collapse() => View.Collapse();
        public void ExpandAll() { Expand(); foreach (var n in Nodes) n.ExpandAll(); }
        public void CollapseAll() => View.Collapse(false);
        public bool IsVisible => View.IsVisible;
        public bool HasAsParent(TreeListNode n) { for (var p = ParentNode; p != null; p = p.ParentNode) if (p == n) return true; return false; }
        public void Remove() => owner2.Remove(this);
        public override string ToString() => View.Text;
    }
    /// <summary>The children of a node (or the roots of a tree list).</summary>
    public partial class TreeListNodes : IEnumerable<TreeListNode>
    {
        readonly List<TreeListNode> list = new List<TreeListNode>();
        internal TreeListNodes(TreeList t, TreeListNode parent) { TreeList = t; ParentNode = parent; }
        public TreeList TreeList { get; }
        public TreeListNode ParentNode { get; }
        TreeNodeCollection ViewNodes => ParentNode?.View.Nodes ?? TreeList.View.Nodes;
        public int Count => list.Count;
        public TreeListNode this[int i] => list[i];
        public TreeListNode FirstNode => list.FirstOrDefault();
        public TreeListNode LastNode => list.LastOrDefault();
        public int IndexOf(TreeListNode n) => list.IndexOf(n);
        internal TreeListNode AddNew(object record)
        {
            var n = new TreeListNode(TreeList.NextId(), this) { Record = record };
            list.Add(n); ViewNodes.Add(n.View);
            return n;
        }
        public TreeListNode Add(object[] values) { var n = AddNew(null); TreeList.SetValues(n, values); return n; }
        public TreeListNode Add(object values) => values is object[] a ? Add(a) : Add(new[] { values });
        public void Remove(TreeListNode n) { if (list.Remove(n)) { n.View.Remove(); TreeList.RaiseNodeRemoved(n); } }
        public void Clear() { list.Clear(); ViewNodes.Clear(); }
        public bool Contains(TreeListNode n) => list.Contains(n);
        public void Insert(int i, TreeListNode n) { list.Insert(Math.Min(i, list.Count), n); ViewNodes.Insert(Math.Min(i, ViewNodes.Count), n.View); }
        internal void Move(TreeListNode n, int to) { list.Remove(n); n.View.Remove(); Insert(to, n); }
        public IEnumerator<TreeListNode> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();
    }
    /// <summary>Walks the nodes of a tree list.</summary>
    public partial class TreeListNodesIterator
    {
        readonly TreeList tree;
        internal TreeListNodesIterator(TreeList t) { tree = t; }
        public IEnumerable<TreeListNode> All => Walk(tree.Nodes);
        static IEnumerable<TreeListNode> Walk(IEnumerable<TreeListNode> nodes) { foreach (var n in nodes.ToList()) { yield return n; foreach (var c in Walk(n.Nodes)) yield return c; } }
        public void DoOperation(TreeListOperation op) => Do(op, tree.Nodes);
        public void DoOperation(Action<TreeListNode> op) { foreach (var n in All.ToList()) op(n); }
        public void DoLocalOperation(TreeListOperation op, TreeListNodes nodes) => Do(op, nodes);
        public void DoLocalOperation(Action<TreeListNode> op, TreeListNodes nodes) { foreach (var n in Walk(nodes).ToList()) op(n); }
        bool Do(TreeListOperation op, IEnumerable<TreeListNode> nodes)
        {
            foreach (var n in nodes.ToList())
            {
                if (!op.CanContinueIteration(n)) return false;
                op.Execute(n);
                if (op.NeedsVisitChildren(n) && !Do(op, n.Nodes)) return false;
            }
            // FinalizeOperation runs at the end of each call of Do: once for the top nodes and
            // once more for every node whose children are visited, even when the child list is
            // empty. For two roots A and B, where only A has a child A1, it runs four times, for
            // A1's empty list, A's list, B's empty list and the roots. DevExpress calls it once
            // after the whole walk.
            op.FinalizeOperation();
            return true;
        }
    }
}

namespace DevExpress.XtraTreeList.Nodes.Operations
{
    public abstract partial class TreeListOperation
    {
        public abstract void Execute(TreeListNode node);
        public virtual bool NeedsVisitChildren(TreeListNode node) => true;
        public virtual bool CanContinueIteration(TreeListNode node) => true;
        public virtual void FinalizeOperation() { }
        public virtual bool NeedsFullIteration => true;
    }
    public partial class TreeListOperationAccumulateNodes : TreeListOperation { public List<TreeListNode> Nodes { get; } = new List<TreeListNode>(); public override void Execute(TreeListNode node) => Nodes.Add(node); }
}

namespace DevExpress.XtraTreeList
{
    using DevExpress.XtraTreeList.Menu;
    public enum ColumnFilterPopupMode { Default, Classic, Excel }
    public enum DefaultNodeCheckBoxStyle { Default, Check, Radio }
    public enum DragNodesMode { None, Single, Multiple, Advanced, Standard }
    public enum DropNodesMode { Default, Standard, Advanced }
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }
    public enum FilterMode { Default, Standard, Smart, ParentBranch, EntireBranch, Extended, Matches }
    public enum ScrollVisibility { Never, Always, Auto }
    public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedRow, ShowForFocusedCell, ShowOnlyInEditor }
    public enum SummaryItemType { None, Sum, Min, Max, Count, Average, Custom }
    public enum TreeListAnimationType { Default, NeverAnimate, AnimateAllContent, AnimateFocusedNode }
    public enum TreeListBestFitNodes { Default, All, Visible, VisibleNodes, Display }
    public enum TreeListViewStyle { Default, TreeList, TreeView }
    public enum HitInfoType { None, Cell, Column, Button, Row, RowIndicator, StateImage, SelectImage, Empty, ColumnEdge, NodeCheckBox, RowIndent }

    public partial class TreeListOptionsBehavior : XtraGrid.Views.Base.ColumnViewOptionsBehavior { public XtraGantt.Options.ScheduleMode ScheduleMode { get; set; } public bool AutoChangeParent { get; set; } public bool AllowRecursiveNodeChecking { get; set; } public bool CloseEditorOnLostFocus { get; set; } = true; public bool ImmediateEditor { get; set; } = true; public bool ExpandNodesOnIncrementalSearch { get; set; } public bool ExpandNodeOnDrag { get; set; } = true; public bool ShowToolTips { get; set; } = true; public bool DragNodes { get; set; } public bool AllowCopyToClipboard { get; set; } = true; }
    public partial class TreeListOptionsView : XtraGrid.Views.Base.ColumnViewOptionsView { public new TreeListAnimationType AnimationType { get; set; } public new DrawFocusRectStyle FocusRectStyle { get; set; } }
    public partial class TreeListOptionsSelection : XtraGrid.Views.Base.ColumnViewOptionsSelection { }
    public partial class TreeListOptionsDragAndDrop { public DragNodesMode DragNodesMode { get; set; } public DropNodesMode DropNodesMode { get; set; } public bool AcceptOuterNodes { get; set; } public bool CanCloneNodesOnDrop { get; set; } public bool ExpandNodeOnDrag { get; set; } = true; }
    public partial class TreeListOptionsFilter : XtraGrid.Views.Base.ColumnViewOptionsFilter { public FilterMode FilterMode { get; set; } public new ColumnFilterPopupMode ColumnFilterPopupMode { get; set; } public bool ExpandNodesOnFiltering { get; set; } }
    public partial class TreeListOptionsLayout : OptionsLayoutBase { public bool AddNewColumns { get; set; } = true; public bool RemoveOldColumns { get; set; } = true; public bool StoreFormatRules { get; set; } }

    public partial class NodeEventArgs : EventArgs { public NodeEventArgs(TreeListNode n) { Node = n; } public TreeListNode Node { get; } }
    public delegate void NodeEventHandler(object sender, NodeEventArgs e);
    public partial class FocusedNodeChangedEventArgs : NodeEventArgs { public FocusedNodeChangedEventArgs(TreeListNode old, TreeListNode n) : base(n) { OldNode = old; } public TreeListNode OldNode { get; } }
    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);
    public partial class BeforeExpandEventArgs : NodeEventArgs { public BeforeExpandEventArgs(TreeListNode n) : base(n) { } public bool CanExpand { get; set; } = true; }
    public delegate void BeforeExpandEventHandler(object sender, BeforeExpandEventArgs e);
    public partial class BeforeCollapseEventArgs : NodeEventArgs { public BeforeCollapseEventArgs(TreeListNode n) : base(n) { } public bool CanCollapse { get; set; } = true; }
    public delegate void BeforeCollapseEventHandler(object sender, BeforeCollapseEventArgs e);
    public partial class CheckNodeEventArgs : NodeEventArgs { public CheckNodeEventArgs(TreeListNode n, CheckState prev, CheckState state) : base(n) { PrevState = prev; State = state; } public CheckState PrevState { get; } public CheckState State { get; set; } public bool CanCheck { get; set; } = true; }
    public delegate void CheckNodeEventHandler(object sender, CheckNodeEventArgs e);
    public partial class CellValueChangedEventArgs : NodeEventArgs { public CellValueChangedEventArgs(TreeListNode n, TreeListColumn c, object v) : base(n) { Column = c; Value = v; } public TreeListColumn Column { get; } public object Value { get; } }
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
    public partial class GetCustomNodeCellStyleEventArgs : NodeEventArgs { public GetCustomNodeCellStyleEventArgs(TreeListNode n, TreeListColumn c, AppearanceObject a) : base(n) { Column = c; Appearance = a; } public TreeListColumn Column { get; } public AppearanceObject Appearance { get; } }
    public delegate void GetCustomNodeCellStyleEventHandler(object sender, GetCustomNodeCellStyleEventArgs e);
    public partial class GetStateImageEventArgs : NodeEventArgs { public GetStateImageEventArgs(TreeListNode n) : base(n) { } public int NodeImageIndex { get; set; } = -1; }
    public delegate void GetStateImageEventHandler(object sender, GetStateImageEventArgs e);
    public delegate void GetSelectImageEventHandler(object sender, GetSelectImageEventArgs e);
    public partial class GetSelectImageEventArgs : GetStateImageEventArgs { public GetSelectImageEventArgs(TreeListNode n) : base(n) { } public bool FocusedNode { get; set; } }
    public partial class GetPreviewTextEventArgs : NodeEventArgs { public GetPreviewTextEventArgs(TreeListNode n) : base(n) { } public string PreviewText { get; set; } }
    public delegate void GetPreviewTextEventHandler(object sender, GetPreviewTextEventArgs e);
    public partial class CustomDrawNodeImagesEventArgs : NodeEventArgs { public CustomDrawNodeImagesEventArgs(TreeListNode n) : base(n) { } public int StateImageIndex { get; set; } public int SelectImageIndex { get; set; } public Rectangle StateRect { get; set; } public Rectangle SelectRect { get; set; } public bool Handled { get; set; } public Graphics Graphics { get; set; } public Utils.Drawing.GraphicsCache Cache { get; set; } public Rectangle Bounds { get; set; } }
    public delegate void CustomDrawNodeImagesEventHandler(object sender, CustomDrawNodeImagesEventArgs e);
    public partial class CustomDrawNodeCellEventArgs : NodeEventArgs { public CustomDrawNodeCellEventArgs(TreeListNode n) : base(n) { } public TreeListColumn Column { get; set; } public string CellText { get; set; } public object CellValue { get; set; } public Rectangle Bounds { get; set; } public AppearanceObject Appearance { get; } = new AppearanceObject(); public bool Handled { get; set; } public Graphics Graphics { get; set; } public Utils.Drawing.GraphicsCache Cache { get; set; } }
    public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);
    public partial class BeforeDragNodeEventArgs : NodeEventArgs { public BeforeDragNodeEventArgs(TreeListNode n) : base(n) { } public bool CanDrag { get; set; } = true; }
    public delegate void BeforeDragNodeEventHandler(object sender, BeforeDragNodeEventArgs e);
    public partial class AfterDragNodeEventArgs : NodeEventArgs { public AfterDragNodeEventArgs(TreeListNode n, TreeListNode oldParent, int oldIndex) : base(n) { OldParent = oldParent; OldIndex = oldIndex; } public TreeListNode OldParent { get; } public int OldIndex { get; } }
    public delegate void AfterDragNodeEventHandler(object sender, AfterDragNodeEventArgs e);
    public partial class BeforeDropNodeEventArgs : NodeEventArgs { public BeforeDropNodeEventArgs(TreeListNode source, TreeListNode dest, bool copy) : base(source) { SourceNode = source; DestinationNode = dest; IsCopy = copy; } public TreeListNode SourceNode { get; } public TreeListNode DestinationNode { get; } public bool IsCopy { get; } public bool Cancel { get; set; } }
    public delegate void BeforeDropNodeEventHandler(object sender, BeforeDropNodeEventArgs e);
    public partial class AfterDropNodeEventArgs : NodeEventArgs { public AfterDropNodeEventArgs(TreeListNode n, TreeListNode dest, bool copy) : base(n) { DestinationNode = dest; IsCopy = copy; } public TreeListNode DestinationNode { get; } public bool IsCopy { get; } public bool IsSuccess { get; set; } = true; }
    public delegate void AfterDropNodeEventHandler(object sender, AfterDropNodeEventArgs e);
    public partial class TreeListHitInfo { public TreeListNode Node { get; set; } public TreeListColumn Column { get; set; } public HitInfoType HitInfoType { get; set; } public Point MousePoint { get; set; } public Rectangle Bounds { get; set; } public bool InRow => Node != null; public bool InRowCell => Node != null; public bool InColumn => HitInfoType == HitInfoType.Column; public bool InColumnPanel => InColumn; public bool InChart => false; public bool InTreeList => true; public TreeListHitInfo TreeListHitTest => this; public GanttChartHitTest ChartHitTest { get; } = new GanttChartHitTest(); }
    public partial class GanttChartHitTest { public bool InsideTaskShape { get; set; } public bool InTask { get; set; } }
    public partial class PopupMenuShowingEventArgs : EventArgs { public PopupMenuShowingEventArgs(TreeListMenu m, TreeListHitInfo hit, Point p) { Menu = m; HitInfo = hit; Point = p; } public TreeListMenu Menu { get; set; } public TreeListHitInfo HitInfo { get; } public Point Point { get; } public bool Allow { get; set; } = true; public TreeListMenuType MenuType => Menu.MenuType; }
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);
    public delegate void TreeListMenuEventHandler(object sender, PopupMenuShowingEventArgs e);
    public partial class VirtualTreeGetChildNodesInfo { public VirtualTreeGetChildNodesInfo(object node) { Node = node; } public object Node { get; } public IList Children { get; set; } }
    public delegate void VirtualTreeGetChildNodesEventHandler(object sender, VirtualTreeGetChildNodesInfo e);
    public partial class VirtualTreeGetCellValueInfo { public VirtualTreeGetCellValueInfo(object node, TreeListColumn c) { Node = node; Column = c; } public object Node { get; } public TreeListColumn Column { get; } public object CellData { get; set; } public bool IsCheckState { get; set; } }
    public delegate void VirtualTreeGetCellValueEventHandler(object sender, VirtualTreeGetCellValueInfo e);
    public partial class VirtualTreeSetCellValueInfo { public VirtualTreeSetCellValueInfo(object node, TreeListColumn c, object old, object v) { Node = node; Column = c; OldCellData = old; NewCellData = v; } public object Node { get; } public TreeListColumn Column { get; } public object OldCellData { get; } public object NewCellData { get; } public bool Cancel { get; set; } }
    public delegate void VirtualTreeSetCellValueEventHandler(object sender, VirtualTreeSetCellValueInfo e);
    public partial class TreeListCustomColumnDataEventArgs : EventArgs { public TreeListCustomColumnDataEventArgs(TreeListColumn c, TreeListNode n, object row, object v, bool get) { Column = c; Node = n; Row = row; Value = v; IsGetData = get; } public TreeListColumn Column { get; } public TreeListNode Node { get; } public object Row { get; } public object Value { get; set; } public bool IsGetData { get; } public bool IsSetData => !IsGetData; public int NodeID => Node?.Id ?? -1; }
    public delegate void CustomColumnDataEventHandler(object sender, TreeListCustomColumnDataEventArgs e);
    public partial class TreeListCellToolTipInfo { public TreeListCellToolTipInfo(TreeListNode node, TreeListColumn column, object data) { Node = node; Column = column; Data = data; } public TreeListNode Node { get; } public TreeListColumn Column { get; } public object Data { get; } public override bool Equals(object o) => o is TreeListCellToolTipInfo i && i.Node == Node && i.Column == Column; public override int GetHashCode() => (Node?.GetHashCode() ?? 0) ^ (Column?.GetHashCode() ?? 0); }
    public partial class TreeListMultiSelection : IEnumerable<TreeListNode>
    {
        readonly TreeList tree;
        internal TreeListMultiSelection(TreeList t) { tree = t; }
        /// <summary>
        /// The selection here is at most the focused node. Add and Set move the focus, Clear and
        /// UnselectAll do nothing, and Count is 0 or 1, whereas DevExpress keeps a set of selected
        /// nodes when multiple selection is on.
        /// </summary>
        IEnumerable<TreeListNode> Items() { if (tree.FocusedNode != null) yield return tree.FocusedNode; }
        public int Count => Items().Count();
        public TreeListNode this[int i] => Items().ElementAt(i);
        public void Add(TreeListNode n) => tree.FocusedNode = n;
        public void Set(TreeListNode n) => tree.FocusedNode = n;
        public void Set(IEnumerable<TreeListNode> nodes) => tree.FocusedNode = nodes.FirstOrDefault();
        public void Clear() { }
        public void UnselectAll() { }
        public bool Contains(TreeListNode n) => Items().Contains(n);
        public IEnumerator<TreeListNode> GetEnumerator() => Items().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>The tree list: nodes in a TreeView; unbound (AppendNode), virtual (VirtualTree* events) or bound to a
    /// list with KeyFieldName/ParentFieldName.</summary>
    public partial class TreeList : UserControl, ISupportInitialize
    {
        internal readonly TreeView View = new TreeView { Dock = DockStyle.Fill, HideSelection = false, BorderStyle = BorderStyle.None };
        object dataSource;
        int nextId, updating;
        TreeListNode lastFocused;
        public TreeList()
        {
            Columns = new TreeListColumnCollection(this);
            Nodes = new TreeListNodes(this, null);
            NodesIterator = new TreeListNodesIterator(this);
            Selection = new TreeListMultiSelection(this);
            Controls.Add(View);
            View.AfterSelect += (s, e) => { var n = FocusedNode; if (n != lastFocused) { var old = lastFocused; lastFocused = n; FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, n)); AfterFocusNode?.Invoke(this, new NodeEventArgs(n)); SelectionChanged?.Invoke(this, EventArgs.Empty); } };
            View.BeforeExpand += (s, e) => { var n = (TreeListNode)e.Node.Tag; var a = new BeforeExpandEventArgs(n); BeforeExpand?.Invoke(this, a); e.Cancel = !a.CanExpand; if (!e.Cancel) LoadChildren(n); };
            View.AfterExpand += (s, e) => AfterExpand?.Invoke(this, new NodeEventArgs((TreeListNode)e.Node.Tag));
            View.BeforeCollapse += (s, e) => { var a = new BeforeCollapseEventArgs((TreeListNode)e.Node.Tag); BeforeCollapse?.Invoke(this, a); e.Cancel = !a.CanCollapse; };
            View.AfterCollapse += (s, e) => AfterCollapse?.Invoke(this, new NodeEventArgs((TreeListNode)e.Node.Tag));
            View.BeforeCheck += (s, e) => { if (e.Action == TreeViewAction.Unknown) return; var n = (TreeListNode)e.Node.Tag; var a = new CheckNodeEventArgs(n, n.CheckState, n.Checked ? CheckState.Unchecked : CheckState.Checked); BeforeCheckNode?.Invoke(this, a); e.Cancel = !a.CanCheck; };
            View.AfterCheck += (s, e) => { if (e.Action != TreeViewAction.Unknown) AfterCheckNode?.Invoke(this, new NodeEventArgs((TreeListNode)e.Node.Tag)); };
            View.NodeMouseClick += (s, e) => { if (e.Button == MouseButtons.Right && OptionsSelection.SelectNodesOnRightClick) View.SelectedNode = e.Node; };
            View.MouseUp += (s, e) => { OnMouseUp(e); if (e.Button == MouseButtons.Right) ShowMenu(e.Location); };
            View.MouseDown += (s, e) => OnMouseDown(e);
            View.MouseMove += (s, e) => OnMouseMove(e);
            View.MouseDoubleClick += (s, e) => OnMouseDoubleClick(e);
            View.DoubleClick += (s, e) => OnDoubleClick(e);
            View.Click += (s, e) => OnClick(e);
            View.KeyDown += (s, e) => OnKeyDown(e);
            View.KeyUp += (s, e) => OnKeyUp(e);
            View.ItemDrag += (s, e) => { var n = (TreeListNode)((TreeNode)e.Item).Tag; var a = new BeforeDragNodeEventArgs(n); BeforeDragNode?.Invoke(this, a); if (a.CanDrag && OptionsDragAndDrop.DragNodesMode != DragNodesMode.None) View.DoDragDrop(n, DragDropEffects.Move | DragDropEffects.Copy); };
            View.DragOver += (s, e) => { OnDragOver(e); if (e.Data.GetDataPresent(typeof(TreeListNode)) && e.Effect == DragDropEffects.None && OptionsDragAndDrop.DragNodesMode != DragNodesMode.None) e.Effect = DragDropEffects.Move; };
            View.DragEnter += (s, e) => OnDragEnter(e);
            View.DragDrop += (s, e) => { OnDragDrop(e); DropNode(e); };
            View.GiveFeedback += (s, e) => OnGiveFeedback(e);
        }
        public TreeListColumnCollection Columns { get; }
        public TreeListNodes Nodes { get; }
        public TreeListNodesIterator NodesIterator { get; }
        public TreeListMultiSelection Selection { get; }
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public TreeListOptionsDragAndDrop OptionsDragAndDrop { get; } = new TreeListOptionsDragAndDrop();
        public TreeListOptionsFilter OptionsFilter { get; } = new TreeListOptionsFilter();
        public TreeListOptionsLayout OptionsLayout { get; } = new TreeListOptionsLayout();
        public XtraGrid.Views.Base.ColumnViewOptionsFind OptionsFind { get; } = new XtraGrid.Views.Base.ColumnViewOptionsFind();
        public XtraGrid.Views.Base.ColumnViewOptionsMenu OptionsMenu { get; } = new XtraGrid.Views.Base.ColumnViewOptionsMenu();
        public XtraGrid.Views.Base.ColumnViewOptionsCustomization OptionsCustomization { get; } = new XtraGrid.Views.Base.ColumnViewOptionsCustomization();
        public XtraGrid.Views.Base.ColumnViewOptionsNavigation OptionsNavigation { get; } = new XtraGrid.Views.Base.ColumnViewOptionsNavigation();
        public XtraGrid.Views.Base.OptionsScrollAnnotations OptionsScrollAnnotations { get; } = new XtraGrid.Views.Base.OptionsScrollAnnotations();
        public XtraGrid.Views.Base.ViewPrintOptionsBase OptionsPrint { get; } = new XtraGrid.Views.Base.ViewPrintOptionsBase();
        public XtraGrid.Views.Base.OptionsClipboard OptionsClipboard { get; } = new XtraGrid.Views.Base.OptionsClipboard();
        public XtraGrid.Views.Base.AppearanceCollection Appearance { get; } = new XtraGrid.Views.Base.AppearanceCollection();
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();
        public TreeListViewStyle ViewStyle { get; set; }
        public string KeyFieldName { get; set; } = "";
        public string ParentFieldName { get; set; } = "";
        public string PreviewFieldName { get; set; }
        public string CheckBoxFieldName { get; set; }
        public string ChildListFieldName { get; set; }
        public int MinWidth { get; set; }
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public string ImageIndexFieldName { get; set; }
        public object RootValue { get; set; }
        public string DataMember { get; set; }
        object stateImages, selectImages;
        public object StateImageList { get => stateImages; set { stateImages = value; ApplyImages(); } }
        public object SelectImageList { get => selectImages; set { selectImages = value; ApplyImages(); } }
        public ToolTipController ToolTipController { get; set; }
        public object MenuManager { get; set; }
        /// <summary>
        /// RowHeight, TreeLevelWidth, TopVisibleNodeIndex and the scroll visibility settings below
        /// are only stored in this stub and change nothing on screen. In DevExpress they set the
        /// row height, the indent per level, the scroll position and when scroll bars show.
        /// </summary>
        public int RowHeight { get; set; }
        public int TreeLevelWidth { get; set; }
        public int HorzScrollStep { get; set; }
        public int TopVisibleNodeIndex { get; set; }
        public int FixedLineWidth { get; set; }
        public ScrollVisibility VertScrollVisibility { get; set; }
        public ScrollVisibility HorzScrollVisibility { get; set; }
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public TreeListColumn FocusedColumn { get; set; }
        public object EditingValue { get; set; }
        public int AllNodesCount => NodesIterator.All.Count();
        public bool IsLoading => updating > 0;
        /// <summary>
        /// This is always null here because no in-place editor exists, whereas DevExpress returns
        /// the editor while a cell is being edited.
        /// </summary>
        public XtraEditors.BaseEdit ActiveEditor => null;
        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        public event NodeEventHandler AfterCheckNode, AfterExpand, AfterCollapse, AfterFocusNode;
        public event CheckNodeEventHandler BeforeCheckNode;
        public event BeforeExpandEventHandler BeforeExpand;
        public event BeforeCollapseEventHandler BeforeCollapse;
        public event CellValueChangedEventHandler CellValueChanged, CellValueChanging;
        public event GetCustomNodeCellStyleEventHandler NodeCellStyle;
        public event GetStateImageEventHandler GetStateImage;
        public event GetSelectImageEventHandler GetSelectImage;
        public event GetPreviewTextEventHandler GetPreviewText;
        public event CustomDrawNodeImagesEventHandler CustomDrawNodeImages;
        public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event TreeListMenuEventHandler ShowTreeListMenu;
        public event BeforeDragNodeEventHandler BeforeDragNode;
        public event AfterDragNodeEventHandler AfterDragNode;
        public event BeforeDropNodeEventHandler BeforeDropNode;
        public event AfterDropNodeEventHandler AfterDropNode;
        public event VirtualTreeGetChildNodesEventHandler VirtualTreeGetChildNodes;
        public event VirtualTreeGetCellValueEventHandler VirtualTreeGetCellValue;
        public event VirtualTreeSetCellValueEventHandler VirtualTreeSetCellValue;
        public event CustomColumnDataEventHandler CustomUnboundColumnData;
        public event CancelEventHandler ShowingEditor;
        public event EventHandler ShownEditor, HiddenEditor, SelectionChanged, NodesReloaded;
        public event NodeEventHandler NodeRemoved;
        internal void RaiseNodeRemoved(TreeListNode n) => NodeRemoved?.Invoke(this, new NodeEventArgs(n));
        internal int NextId() => nextId++;
        public void BeginInit() => updating++;
        public void EndInit() { if (--updating <= 0) { updating = 0; ApplyOptions(); } }
        public void BeginUpdate() { updating++; View.BeginUpdate(); }
        public void EndUpdate() { View.EndUpdate(); if (--updating <= 0) { updating = 0; RefreshTexts(); } }
        public void BeginUnboundLoad() => BeginUpdate();
        public void EndUnboundLoad() => EndUpdate();
        public void LockReloadNodes() => BeginUpdate();
        public void UnlockReloadNodes() => EndUpdate();
        void ApplyOptions() { View.CheckBoxes = OptionsView.ShowCheckBoxes; View.ShowLines = OptionsView.ShowTreeLines != DefaultBoolean.False; View.ShowRootLines = OptionsView.ShowRoot; View.AllowDrop |= OptionsDragAndDrop.DragNodesMode != DragNodesMode.None; }
        /// <summary>
        /// The TreeView has a single image list, so the select images are used if they are set and
        /// the state images otherwise, whereas DevExpress draws state and select images from
        /// separate lists side by side.
        /// </summary>
        void ApplyImages() { View.ImageList = (selectImages as ImageCollection)?.ImageList ?? selectImages as ImageList ?? (stateImages as ImageCollection)?.ImageList ?? stateImages as ImageList; }
        public override bool AllowDrop { get => View.AllowDrop; set => View.AllowDrop = value; }
        public override ContextMenuStrip ContextMenuStrip { get => View.ContextMenuStrip; set => View.ContextMenuStrip = value; }

        // nodes
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode) { var n = (parentNode?.Nodes ?? Nodes).AddNew(null); SetValues(n, nodeData as object[] ?? new[] { nodeData }); if (!(nodeData is object[])) n.Record = nodeData; ApplyOptions(); return n; }
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode, object tag) { var n = AppendNode(nodeData, parentNode); n.Tag = tag; return n; }
        public TreeListNode AppendNode(object nodeData, int parentNodeId) => AppendNode(nodeData, FindNodeByID(parentNodeId));
        public TreeListNode AppendNode(object nodeData, int parentNodeId, int imageIndex, int selectImageIndex, int stateImageIndex) { var n = AppendNode(nodeData, parentNodeId); n.ImageIndex = imageIndex; n.SelectImageIndex = selectImageIndex; n.StateImageIndex = stateImageIndex; return n; }
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode, int imageIndex, int selectImageIndex, int stateImageIndex) { var n = AppendNode(nodeData, parentNode); n.ImageIndex = imageIndex; n.SelectImageIndex = selectImageIndex; n.StateImageIndex = stateImageIndex; return n; }
        public void DeleteNode(TreeListNode n) => n?.Owner.Remove(n);
        /// <summary>
        /// Because the selection holds at most the focused node, this deletes at most that one
        /// node.
        /// </summary>
        public void DeleteSelectedNodes() { foreach (var n in Selection.ToList()) DeleteNode(n); }
        public void ClearNodes() { Nodes.Clear(); }
        public void MoveNode(TreeListNode n, TreeListNode dest) => MoveNode(n, dest, false);
        public void MoveNode(TreeListNode n, TreeListNode dest, bool a) { n.Owner.Remove(n); n.owner2 = dest?.Nodes ?? Nodes; n.owner2.Insert(int.MaxValue, n); }
        public void SetNodeIndex(TreeListNode n, int index) => n.Owner.Move(n, index);
        public int GetNodeIndex(TreeListNode n) => n.Index;
        public TreeListNode FocusedNode { get => View.SelectedNode?.Tag as TreeListNode; set => View.SelectedNode = value?.View; }
        public void SetFocusedNode(TreeListNode n) => FocusedNode = n;
        public void SelectNode(TreeListNode n) => FocusedNode = n;
        /// <summary>
        /// These three methods do nothing in this stub, unlike DevExpress, where they change which
        /// nodes are selected.
        /// </summary>
        public void UnselectNode(TreeListNode n) { }
        public void ClearSelection() { }
        public void SelectAll() { }
        public TreeListNode FindNodeByID(int id) => NodesIterator.All.FirstOrDefault(n => n.Id == id);
        /// <summary>Finds a node whatever is collapsed: a virtual node's children are loaded as the walk passes it.</summary>
        public TreeListNode FindNode(Predicate<TreeListNode> match) => NodesIterator.All.FirstOrDefault(n => { if (match(n)) return true; LoadChildren(n); return false; });
        public TreeListNode FindNodeByFieldValue(string field, object value) => NodesIterator.All.FirstOrDefault(n => Equals(n.GetValue(field), value));
        public TreeListNode FindNodeByKeyID(object key) => FindNodeByFieldValue(KeyFieldName, key);
        public object GetDataRecordByNode(TreeListNode n) => n?.Record;
        public TreeListNode GetNodeByVisibleIndex(int i) => NodesIterator.All.Where(n => n.IsVisible).ElementAtOrDefault(i);
        public int GetVisibleIndexByNode(TreeListNode n) => NodesIterator.All.Where(x => x.IsVisible).ToList().IndexOf(n);
        public void MakeNodeVisible(TreeListNode n) => n?.View.EnsureVisible();
        public void ExpandAll() { foreach (var n in Nodes.ToList()) n.ExpandAll(); }
        public void CollapseAll() => View.CollapseAll();
        public void ExpandToLevel(int level) { foreach (var n in NodesIterator.All.ToList()) if (n.Level < level) n.Expand(); }
        public void SetNodeCheckState(TreeListNode n, CheckState s) => n.CheckState = s;
        public void SetNodeCheckState(TreeListNode n, CheckState s, bool recursive) { n.CheckState = s; if (recursive) foreach (var c in n.Nodes) SetNodeCheckState(c, s, true); }
        public void CheckAll() { foreach (var n in NodesIterator.All) n.Checked = true; }
        public void UncheckAll() { foreach (var n in NodesIterator.All) n.Checked = false; }
        public List<TreeListNode> GetAllCheckedNodes() => NodesIterator.All.Where(n => n.Checked).ToList();
        public object GetFocusedRow() => FocusedNode?.Record;
        public object GetFocusedRowCellValue(TreeListColumn c) => FocusedNode?.GetValue(c);
        public string GetFocusedDisplayText() => FocusedNode?.GetDisplayText(FocusedColumn);
        public object GetRow(int id) => FindNodeByID(id)?.Record;
        /// <summary>
        /// The editor methods below have empty bodies, so no value is posted or cancelled here,
        /// whereas DevExpress opens, saves or closes the in-place cell editor with them.
        /// </summary>
        public void PostEditor() { }
        public void CloseEditor() { }
        public void ShowEditor() { }
        public void HideEditor() { }
        public void CancelCurrentEdit() { }
        public void EndCurrentEdit() { }
        public event EventHandler ShowCustomizationForm;
        /// <summary>
        /// The body is empty here, whereas DevExpress resizes the columns to fit their content.
        /// </summary>
        public void BestFitColumns() { }
        public void ForceInitialize() => RefreshDataSource();
        public void InvalidateNodes() => View.Invalidate();
        public void InvalidateNode(TreeListNode n) => RefreshNode(n);
        public void RefreshNode(TreeListNode n) { if (n != null) n.View.Text = NodeText(n); }
        public void RefreshCell(TreeListNode n, TreeListColumn c) => RefreshNode(n);
        public void LayoutChanged() => RefreshTexts();
        public void ExportToText(string path) => File.WriteAllLines(path, NodesIterator.All.Select(n => new string('\t', n.Level) + n.View.Text));
        public void ExportToText(Stream s) { var b = System.Text.Encoding.UTF8.GetBytes(string.Join(Environment.NewLine, NodesIterator.All.Select(n => new string('\t', n.Level) + n.View.Text))); s.Write(b, 0, b.Length); }
        /// <summary>
        /// Both overloads write the same tab-indented plain text as ExportToText, one line per node
        /// with its shown text, and the second ignores its options, whereas DevExpress writes an
        /// XLSX workbook.
        /// </summary>
        public void ExportToXlsx(string path) => ExportToText(path);
        public void ExportToXlsx(string path, XtraPrinting.XlsxExportOptions o) => ExportToText(path);
        /// <summary>
        /// This writes the same plain text, not the comma-separated file that DevExpress produces.
        /// </summary>
        public void ExportToCsv(string path) => ExportToText(path);
        /// <summary>
        /// Printing and its preview do nothing in this stub, whereas DevExpress shows a print
        /// preview and prints the tree list.
        /// </summary>
        public void ShowPrintPreview() { }
        public void Print() { }
        public TreeListHitInfo CalcHitInfo(Point p)
        {
            var h = new TreeListHitInfo { MousePoint = p };
            var t = View.HitTest(p);
            // The column is always the first visible one, whatever the point's horizontal
            // position, since the TreeView has no cells, whereas DevExpress gives the column under
            // the point.
            if (t.Node != null) { h.Node = (TreeListNode)t.Node.Tag; h.Column = Columns.FirstOrDefault(c => c.Visible); h.HitInfoType = t.Location == TreeViewHitTestLocations.StateImage ? HitInfoType.NodeCheckBox : t.Location == TreeViewHitTestLocations.PlusMinus ? HitInfoType.Button : t.Location == TreeViewHitTestLocations.Image ? HitInfoType.SelectImage : HitInfoType.Cell; h.Bounds = t.Node.Bounds; }
            else h.HitInfoType = HitInfoType.Empty;
            return h;
        }
        public TreeListNode GetNodeAt(Point p) => CalcHitInfo(p).Node;
        void ShowMenu(Point p)
        {
            var hit = CalcHitInfo(p);
            var m = new TreeListMenu(this) { MenuType = hit.Node != null ? TreeListMenuType.Node : TreeListMenuType.User };
            var a = new PopupMenuShowingEventArgs(m, hit, p);
            PopupMenuShowing?.Invoke(this, a);
            ShowTreeListMenu?.Invoke(this, a);
            if (a.Allow && a.Menu != null && a.Menu.Items.Count > 0) a.Menu.ShowPopup(View, p);
        }
        void DropNode(DragEventArgs e)
        {
            if (!(e.Data.GetData(typeof(TreeListNode)) is TreeListNode src) || src.TreeList != this) return;
            var target = View.GetNodeAt(View.PointToClient(new Point(e.X, e.Y)))?.Tag as TreeListNode;
            if (target == src || target != null && target.HasAsParent(src)) return;
            var b = new BeforeDropNodeEventArgs(src, target, false); BeforeDropNode?.Invoke(this, b); if (b.Cancel) return;
            var oldParent = src.ParentNode; var oldIndex = src.Index;
            MoveNode(src, target);
            AfterDragNode?.Invoke(this, new AfterDragNodeEventArgs(src, oldParent, oldIndex));
            AfterDropNode?.Invoke(this, new AfterDropNodeEventArgs(src, target, false));
        }

        // values
        internal TreeListColumn ColumnOf(object key) => key as TreeListColumn ?? (key is string s ? Columns.ColumnByFieldName(s) ?? Columns.ColumnByName(s) : key is int i && i >= 0 && i < Columns.Count ? Columns[i] : null);
        internal void SetValues(TreeListNode n, object[] values)
        {
            for (int i = 0; i < values.Length && i < Math.Max(values.Length, Columns.Count); i++) n.Values[i < Columns.Count ? (object)Columns[i] : i] = values[i];
            n.View.Text = NodeText(n);
        }
        internal object CellValue(TreeListNode n, object key)
        {
            var c = ColumnOf(key);
            if (n.Values.TryGetValue((object)c ?? key, out var v)) return v;
            if (n.Record != null && VirtualTreeGetCellValue != null && c != null) { var a = new VirtualTreeGetCellValueInfo(n.Record, c); VirtualTreeGetCellValue(this, a); return a.CellData; }
            var field = c?.FieldName ?? key as string;
            if (n.Record != null && !string.IsNullOrEmpty(field) && XtraGrid.Views.Base.ColumnView.FieldValue(n.Record, field, out v)) return v;
            if (c != null && CustomUnboundColumnData != null) { var a = new TreeListCustomColumnDataEventArgs(c, n, n.Record, null, true); CustomUnboundColumnData(this, a); return a.Value; }
            return null;
        }
        internal void SetCellValue(TreeListNode n, object key, object value)
        {
            var c = ColumnOf(key);
            if (n.Record != null && VirtualTreeSetCellValue != null && c != null) { var a = new VirtualTreeSetCellValueInfo(n.Record, c, CellValue(n, c), value); VirtualTreeSetCellValue(this, a); if (a.Cancel) return; }
            else if (n.Record is DataRowView v && c != null && v.Row.Table.Columns.Contains(c.FieldName)) v.Row[c.FieldName] = value ?? DBNull.Value;
            else if (n.Record is DataRow r && c != null && r.Table.Columns.Contains(c.FieldName)) r[c.FieldName] = value ?? DBNull.Value;
            else if (c != null && CustomUnboundColumnData != null && n.Record != null) CustomUnboundColumnData(this, new TreeListCustomColumnDataEventArgs(c, n, n.Record, value, false));
            else n.Values[(object)c ?? key] = value;
            n.View.Text = NodeText(n);
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(n, c, value));
        }
        /// <summary>The node's text: the visible columns' display texts.</summary>
        internal string NodeText(TreeListNode n)
        {
            var cols = Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();
            if (cols.Count == 0 && Columns.Count > 0) cols.Add(Columns[0]);
            var parts = cols.Select(c => n.GetDisplayText(c)).ToList();
            var first = parts.FirstOrDefault() ?? (n.Values.Values.FirstOrDefault()?.ToString() ?? n.Record?.ToString() ?? "");
            var rest = parts.Skip(1).Where(p => !string.IsNullOrEmpty(p) && p != "Unchecked" && p != "Checked").ToList();
            return rest.Count == 0 ? first : first + "  (" + string.Join(", ", rest) + ")";
        }
        internal void RefreshTexts()
        {
            if (updating > 0) return;
            foreach (var n in NodesIterator.All)
            {
                n.View.Text = NodeText(n);
                if (NodeCellStyle != null) { var a = new GetCustomNodeCellStyleEventArgs(n, Columns.FirstOrDefault(c => c.Visible), new AppearanceObject()); NodeCellStyle(this, a); if (a.Appearance.Options.UseForeColor) n.View.ForeColor = a.Appearance.ForeColor; if (a.Appearance.Options.UseBackColor) n.View.BackColor = a.Appearance.BackColor; if (a.Appearance.Options.UseFont) n.View.NodeFont = a.Appearance.Font; }
                if (GetStateImage != null) { var a = new GetStateImageEventArgs(n); GetStateImage(this, a); n.StateImageIndex = a.NodeImageIndex; }
                if (GetSelectImage != null) { var a = new GetSelectImageEventArgs(n); GetSelectImage(this, a); if (a.NodeImageIndex >= 0) { n.ImageIndex = a.NodeImageIndex; n.SelectImageIndex = a.NodeImageIndex; } }
            }
        }

        // data source
        public object DataSource { get => dataSource; set { dataSource = value; RefreshDataSource(); } }
        /// <summary>Rebuilds the nodes from the data source, keeping the expanded nodes and the focus where the records stay.</summary>
        public void RefreshDataSource()
        {
            if (dataSource == null) { if (VirtualTreeGetChildNodes != null) Nodes.Clear(); RefreshTexts(); return; }
            var expanded = new HashSet<object>(NodesIterator.All.Where(n => n.Expanded && n.Record != null).Select(n => n.Record));
            var focused = FocusedNode?.Record;
            View.BeginUpdate();
            try
            {
                Nodes.Clear();
                if (VirtualTreeGetChildNodes != null)
                {
                    var a = new VirtualTreeGetChildNodesInfo(dataSource); VirtualTreeGetChildNodes(this, a);
                    if (a.Children != null) foreach (var c in a.Children) AddVirtual(Nodes, c);
                }
                else
                {
                    var list = Rows().ToList();
                    if (!string.IsNullOrEmpty(KeyFieldName) && !string.IsNullOrEmpty(ParentFieldName)) AddBound(Nodes, list, RootValue, new HashSet<object>());
                    else foreach (var r in list) Nodes.AddNew(r);
                }
                foreach (var n in NodesIterator.All.ToList()) if (n.Record != null && expanded.Contains(n.Record)) n.Expand();
                var f = focused == null ? null : NodesIterator.All.FirstOrDefault(n => Equals(n.Record, focused));
                if (f != null) FocusedNode = f;
            }
            finally { View.EndUpdate(); }
            ApplyOptions();
            RefreshTexts();
            NodesReloaded?.Invoke(this, EventArgs.Empty);
        }
        void AddVirtual(TreeListNodes into, object record)
        {
            var n = into.AddNew(record);
            n.ChildrenLoaded = false;
            n.View.Nodes.Add(new TreeNode("…"));
        }
        internal void LoadChildren(TreeListNode n)
        {
            if (n.ChildrenLoaded) return;
            n.ChildrenLoaded = true;
            n.View.Nodes.Clear();
            var a = new VirtualTreeGetChildNodesInfo(n.Record); VirtualTreeGetChildNodes?.Invoke(this, a);
            if (a.Children != null) foreach (var c in a.Children) AddVirtual(n.Nodes, c);
            foreach (var c in n.Nodes) c.View.Text = NodeText(c);
        }
        IEnumerable<object> Rows()
        {
            var ds = dataSource;
            if (ds is DataSet set && set.Tables.Count > 0) ds = string.IsNullOrEmpty(DataMember) ? set.Tables[0] : set.Tables[DataMember];
            if (ds is DataTable t) ds = t.DefaultView;
            if (ds is IListSource ls) ds = ls.GetList();
            if (ds is IEnumerable e) foreach (var o in e) yield return o;
        }
        void AddBound(TreeListNodes into, List<object> rows, object parent, HashSet<object> seen)
        {
            foreach (var r in rows)
            {
                XtraGrid.Views.Base.ColumnView.FieldValue(r, ParentFieldName, out var p);
                var isRoot = parent == null ? p == null || p == DBNull.Value || !rows.Any(x => XtraGrid.Views.Base.ColumnView.FieldValue(x, KeyFieldName, out var k) && Equals(k, p)) : Equals(p, parent) || p != null && parent != null && p.ToString() == parent.ToString();
                if (!isRoot) continue;
                XtraGrid.Views.Base.ColumnView.FieldValue(r, KeyFieldName, out var key);
                if (key != null && !seen.Add(key)) continue;
                var n = into.AddNew(r);
                if (key != null) AddBound(n.Nodes, rows, key, seen);
            }
        }

        // layout
        IEnumerable<XElement> LayoutEntries() => Columns.Select(c => new XElement("Column", new XAttribute("Name", c.Name ?? c.FieldName), new XAttribute("Visible", c.Visible), new XAttribute("VisibleIndex", c.VisibleIndex), new XAttribute("Width", c.Width)));
        void ApplyLayout(IEnumerable<XElement> entries)
        {
            foreach (var e in entries)
            {
                var c = Columns.ColumnByName(LayoutStore.Attr(e, "Name")) ?? Columns.ColumnByFieldName(LayoutStore.Attr(e, "Name"));
                if (c == null) continue;
                c.Width = LayoutStore.IntAttr(e, "Width", c.Width);
                var vi = LayoutStore.IntAttr(e, "VisibleIndex", -1);
                if (LayoutStore.BoolAttr(e, "Visible", c.Visible) && vi >= 0) c.VisibleIndex = vi; else c.Visible = false;
            }
            RefreshTexts();
        }
        /// <summary>
        /// Only each column's name, visibility, visible index and width are saved and restored
        /// here, whereas DevExpress layouts also keep other settings, for instance the sort order.
        /// </summary>
        public void SaveLayoutToXml(string path) => LayoutStore.SaveFile(path, "TreeList", LayoutEntries());
        public void RestoreLayoutFromXml(string path) => ApplyLayout(LayoutStore.LoadFile(path));
        public void SaveLayoutToStream(Stream s) => LayoutStore.Save(s, "TreeList", LayoutEntries());
        public void RestoreLayoutFromStream(Stream s) => ApplyLayout(LayoutStore.Load(s).ToList());
        public void SaveLayoutToRegistry(string path) => LayoutStore.SaveRegistry(path, "TreeList", LayoutEntries());
        public void RestoreLayoutFromRegistry(string path) => ApplyLayout(LayoutStore.LoadRegistry(path));
    }
}
