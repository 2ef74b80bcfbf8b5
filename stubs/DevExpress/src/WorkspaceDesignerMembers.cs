// Stand-in for outside code (DevExpress WinForms): the members QubeXL's workspace designer sets (011 frmQubeXLWorkSpace).
namespace DevExpress.XtraBars.Docking
{
    public partial class DockingOptions { public Utils.DefaultBoolean FloatPanelsAlwaysOnTop { get; set; } }
    public partial class DockPanel { public string Header { get; set; } public string Footer { get; set; } }
}
namespace DevExpress.XtraBars.Ribbon
{
    public partial class RibbonControl { public string LayoutVersion { get; set; } }
}
namespace DevExpress.Utils
{
    public partial class WorkspaceManager { public object TransitionType { get; set; } }
}
namespace DevExpress.XtraTreeList.Columns
{
    public partial class TreeListColumn { public XtraGrid.ColumnFilterMode FilterMode { get; set; } }
}
namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemMemoEdit { public bool UseReadOnlyAppearance { get; set; } = true; }
}
