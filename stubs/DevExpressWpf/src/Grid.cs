// Stand-in for DevExpress WPF's grid and tree list (outside code, not served): GridControl on DataGrid
// (its rows auto-generated; the GridColumn list only describes them), TreeListControl on TreeView.
// It raises the edit events the window handles; cell appearance is never asked for.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using DevExpress.XtraEditors.DXErrorProvider;

namespace DevExpress.Xpf.Grid
{
    [RuntimeNameProperty("Name")]
    public partial class GridColumn
    {
        public string Name { get; set; }
        public string FieldName { get; set; }
        public object Header { get; set; }
        public bool Visible { get; set; } = true;
        public int VisibleIndex { get; set; }
    }

    public class TreeListColumn : GridColumn { }

    public enum ExceptionMode { NoAction, DisplayError }

    public enum TreeDerivationMode { ChildNodesSelector }

    public class CurrentItemChangedEventArgs : EventArgs
    {
        public object OldItem { get; set; }
        public object NewItem { get; set; }
    }

    public class CellValueChangedEventArgs : EventArgs
    {
        public object Row { get; set; }
        public object OldValue { get; set; }
        public object Value { get; set; }
    }

    public class GridRowValidationEventArgs : EventArgs
    {
        public object Row { get; set; }
        public bool IsValid { get; set; } = true;
        public object ErrorContent { get; set; }
        public ErrorType ErrorType { get; set; }
    }

    public class InvalidRowExceptionEventArgs : EventArgs
    {
        public object Row { get; set; }
        public string ErrorText { get; set; }
        public ExceptionMode ExceptionMode { get; set; }
    }

    public class CustomCellAppearanceEventArgs : EventArgs
    {
        public int RowHandle { get; set; }
        public GridColumn Column { get; set; }
        public DependencyProperty Property { get; set; }
        public object Result { get; set; }
        public bool Handled { get; set; }
    }

    public class RowDoubleClickEventArgs : EventArgs { }

    /// <summary>A DataGrid whose edits go through its TableView's events.</summary>
    public class GridControl : DataGrid
    {
        private TableView view;

        public new ObservableCollection<GridColumn> Columns { get; } = new ObservableCollection<GridColumn>();
        public event EventHandler<CurrentItemChangedEventArgs> CurrentItemChanged;

        public TableView View
        {
            get => view;
            set { view = value; if (value != null) value.Grid = this; }
        }

        public object GetFocusedRow() => SelectedItem;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            CurrentItemChanged?.Invoke(this, new CurrentItemChangedEventArgs { OldItem = e.RemovedItems.Count > 0 ? e.RemovedItems[0] : null, NewItem = SelectedItem });
        }

        protected override void OnCellEditEnding(DataGridCellEditEndingEventArgs e)
        {
            base.OnCellEditEnding(e);
            if (!e.Cancel && e.EditAction == DataGridEditAction.Commit && view != null)
            {
                object oldValue = e.Row.Item?.GetType().GetProperty(e.Column.SortMemberPath ?? string.Empty)?.GetValue(e.Row.Item);
                // This runs as the DataGrid ends the cell edit, before the binding writes the new
                // value, so the row still holds the old value. Value is the editor's text, or null
                // when the editor is not a TextBox, and no column is passed. DevExpress raises
                // CellValueChanged after the value is posted.
                view.RaiseCellValueChanged(new CellValueChangedEventArgs { Row = e.Row.Item, OldValue = oldValue, Value = (e.EditingElement as TextBox)?.Text });
            }
        }

        protected override void OnRowEditEnding(DataGridRowEditEndingEventArgs e)
        {
            base.OnRowEditEnding(e);
            if (!e.Cancel && e.EditAction == DataGridEditAction.Commit && view != null)
                e.Cancel = !view.ValidateRowItem(e.Row.Item);
        }
    }

    public partial class TableView
    {
        internal GridControl Grid { get; set; }

        public event EventHandler<CustomCellAppearanceEventArgs> CustomCellAppearance;
        public event EventHandler<CellValueChangedEventArgs> CellValueChanged;
        public event EventHandler<GridRowValidationEventArgs> ValidateRow;
        public event EventHandler<InvalidRowExceptionEventArgs> InvalidRowException;

        /// <summary>
        /// This works only after the view has been set as a GridControl's View, because that is
        /// what fills Grid.
        /// </summary>
        public bool AllowEditing { get => !Grid.IsReadOnly; set => Grid.IsReadOnly = !value; }

        public bool ClipboardCopyWithHeaders
        {
            get => Grid.ClipboardCopyMode == DataGridClipboardCopyMode.IncludeHeader;
            set => Grid.ClipboardCopyMode = value ? DataGridClipboardCopyMode.IncludeHeader : DataGridClipboardCopyMode.ExcludeHeader;
        }

        public object FocusedRow
        {
            get => Grid.SelectedItem;
            set { Grid.SelectedItem = value; Grid.CurrentItem = value; }
        }

        public void CopyToClipboard() => ApplicationCommands.Copy.Execute(null, Grid);

        public bool IsRowSelected(int rowHandle) => rowHandle >= 0 && rowHandle < Grid.Items.Count && Grid.SelectedItems.Contains(Grid.Items[rowHandle]);

        internal void RaiseCellValueChanged(CellValueChangedEventArgs e) => CellValueChanged?.Invoke(Grid, e);

        /// <summary>A row found invalid is reported through InvalidRowException and, in DisplayError mode, shown.</summary>
        internal bool ValidateRowItem(object row)
        {
            var args = new GridRowValidationEventArgs { Row = row };
            ValidateRow?.Invoke(Grid, args);
            if (args.IsValid)
                return true;
            var error = new InvalidRowExceptionEventArgs { Row = row, ErrorText = args.ErrorContent?.ToString(), ExceptionMode = ExceptionMode.DisplayError };
            InvalidRowException?.Invoke(Grid, error);
            // Unless a handler changes ExceptionMode, a plain message box shows ErrorText. The row
            // stays in edit mode, since the caller then cancels the row commit.
            if (error.ExceptionMode == ExceptionMode.DisplayError)
                MessageBox.Show(error.ErrorText);
            return false;
        }
    }

    /// <summary>A TreeView whose children come from each item's ChildNodesPath, shown by the first column's field.</summary>
    public class TreeListControl : TreeView
    {
        private TreeListView view;

        public Collection<TreeListColumn> Columns { get; } = new Collection<TreeListColumn>();

        public TreeListView View
        {
            get => view;
            set { view = value; if (value != null) value.Tree = this; }
        }

        public TreeListControl() => AddHandler(TreeViewItem.SelectedEvent, new RoutedEventHandler((s, e) => view?.Focus(e.OriginalSource as TreeViewItem)));

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            var text = new FrameworkElementFactory(typeof(TextBlock));
            if (Columns.Count > 0)
                text.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding(Columns[0].FieldName));
            // The template is built once, here, from the first column and ChildNodesPath. Other
            // columns never show, and later changes to either are not picked up.
            ItemTemplate = new HierarchicalDataTemplate { ItemsSource = new System.Windows.Data.Binding(view?.ChildNodesPath ?? string.Empty), VisualTree = text };
        }

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            view?.RaiseRowDoubleClick();
        }
    }

    public class FocusedRowData
    {
        public object Row { get; set; }
    }

    public class TreeListNode
    {
        private readonly TreeViewItem item;
        internal TreeListNode(TreeViewItem item) => this.item = item;

        public bool IsExpanded
        {
            get => item != null && item.IsExpanded;
            set { if (item != null) item.IsExpanded = value; }
        }
    }

    public class TreeListView
    {
        internal TreeListControl Tree { get; set; }

        public TreeDerivationMode TreeDerivationMode { get; set; }
        public string ChildNodesPath { get; set; }
        public bool AllowEditing { get; set; }
        public event EventHandler<RowDoubleClickEventArgs> RowDoubleClick;

        public FocusedRowData FocusedRowData { get; } = new FocusedRowData();
        public TreeListNode FocusedNode { get; private set; } = new TreeListNode(null);

        internal void Focus(TreeViewItem item)
        {
            FocusedRowData.Row = item?.DataContext;
            FocusedNode = new TreeListNode(item);
        }

        internal void RaiseRowDoubleClick() => RowDoubleClick?.Invoke(Tree, new RowDoubleClickEventArgs());
    }
}
