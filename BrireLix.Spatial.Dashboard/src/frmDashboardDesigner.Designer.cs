namespace BrireLix.Spatial.Dashboard
{
    using System.Windows.Forms;
    using BrireLix.Spatial.VU;
    using BrireLix.Spatial.VU.DashBoard;
    using DevExpress.XtraBars;

    /// <summary>
    /// The window's fields and layout (its designer part is not in the sources): written plainly from what the
    /// form's code uses. The dashboard designer fills the window under a ribbon page holding the two data
    /// source commands.
    /// </summary>
    public partial class frmDashboardDesigner
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.DashboardWin.DashboardDesigner dashboardDesigner;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl;
        private BarButtonItem applyToSelectedItem;
        private BarButtonItem applyToAllItem;
        private SceneManager sceneManager;
        private DashBoardItem dashboardItem;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ribbonControl = new DevExpress.XtraBars.Ribbon.RibbonControl();
            dashboardDesigner = new DevExpress.DashboardWin.DashboardDesigner { Dock = DockStyle.Fill };
            applyToSelectedItem = new BarButtonItem { Caption = "Apply To Selected" };
            applyToAllItem = new BarButtonItem { Caption = "Apply To All" };
            var dataSourceGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup("Data Source");
            var dataPage = new DevExpress.XtraBars.Ribbon.RibbonPage("Data");

            SuspendLayout();
            dataSourceGroup.ItemLinks.Add(applyToSelectedItem);
            dataSourceGroup.ItemLinks.Add(applyToAllItem);
            dataPage.Groups.Add(dataSourceGroup);
            ribbonControl.Pages.Add(dataPage);
            applyToSelectedItem.ItemClick += OnApplyToSelectedClick;
            applyToAllItem.ItemClick += OnApplyToAllClick;

            dashboardDesigner.DashboardLoaded += OnDashboardLoaded;
            dashboardDesigner.DataLoading += OnDataLoading;
            dashboardDesigner.DashboardSaving += OnDashboardSaving;
            dashboardDesigner.DashboardOpening += OnDashboardOpening;

            Controls.Add(dashboardDesigner);
            Controls.Add(ribbonControl);
            ClientSize = new System.Drawing.Size(1200, 800);
            Name = "frmDashboardDesigner";
            Text = "Dashboard Designer";
            FormClosing += OnFormClosing;
            ResumeLayout(false);
        }
    }
}
