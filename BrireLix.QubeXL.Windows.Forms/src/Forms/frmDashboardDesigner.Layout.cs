using System.Windows.Forms;
using DevExpress.DashboardCommon;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;

namespace BrireLix.QubeXL.Windows.Forms.Forms
{
    /// <summary>
    /// The dashboard designer window's layout (its InitializeComponent is not in the first commit), in its plainest working
    /// form: the designer control under a ribbon page holding the two data source commands; the other command fields stay
    /// unset. Also the name predicate HasDataSource asks for.
    /// </summary>
    public partial class frmDashboardDesigner
    {
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ribbonControl = new RibbonControl();
            dashboardDesigner = new DevExpress.DashboardWin.DashboardDesigner { Dock = DockStyle.Fill };
            firstBarButtonItem = new BarButtonItem { Caption = "Apply To Selected" };
            secondBarButtonItem = new BarButtonItem { Caption = "Apply To All" };
            var group = new RibbonPageGroup("Data Source");
            var page = new RibbonPage("Data");
            SuspendLayout();
            group.ItemLinks.Add(firstBarButtonItem);
            group.ItemLinks.Add(secondBarButtonItem);
            page.Groups.Add(group);
            ribbonControl.Pages.Add(page);
            firstBarButtonItem.ItemClick += OnApplyDataSourceClick;
            secondBarButtonItem.ItemClick += OnApplyAllDataSourcesClick;
            dashboardDesigner.DashboardLoaded += OnDashboardLoaded;
            dashboardDesigner.DataLoading += OnDataLoading;
            dashboardDesigner.DashboardSaving += OnDashboardSaving;
            dashboardDesigner.DashboardOpening += OnDashboardOpening;
            Controls.Add(dashboardDesigner);
            Controls.Add(ribbonControl);
            ClientSize = new System.Drawing.Size(1200, 800);
            Name = "frmDashboardDesigner";
            Text = "Dashboard Designer";
            ResumeLayout(false);
        }

        private static bool HasDataSource(string name, Dashboard dashboard)
        {
            var holder = new DashboardHolder { Dashboard3 = dashboard };
            return HasDataSource(name, ref holder);
        }

        private sealed partial class NameFilter
        {
            internal bool HasSearchName(IDashboardDataSource source) => source.Name == SearchName;
        }
    }
}
