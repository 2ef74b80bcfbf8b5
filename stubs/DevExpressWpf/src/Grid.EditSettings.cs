// Stand-in for DevExpress WPF's grid (outside code, not served): the column editor settings and new-row line that 026's
// scriptlet editor (WPF/ucScriptlet.xaml) sets. As the rest of this grid, the columns only describe the DataGrid's rows.
using DevExpress.Utils;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Grid
{
    public enum NewItemRowPosition { None, Top, Bottom }

    /// <summary>A lookup cell's settings: the list its value is picked from.</summary>
    public class LookUpEditSettings : BaseEditSettings
    {
        public object ItemsSource { get; set; }
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
    }

    public partial class GridColumn
    {
        public BaseEditSettings EditSettings { get; set; }
        public DefaultBoolean AllowEditing { get; set; } = DefaultBoolean.Default;
    }

    public partial class TableView
    {
        private NewItemRowPosition newItemRowPosition = NewItemRowPosition.None;

        /// <summary>Where the new-row line stands; with None no row can be added in the grid.</summary>
        public NewItemRowPosition NewItemRowPosition
        {
            get => newItemRowPosition;
            set { newItemRowPosition = value; if (Grid != null) Grid.CanUserAddRows = value != NewItemRowPosition.None; }
        }

        public bool ShowGroupPanel { get; set; } = true;
    }
}
