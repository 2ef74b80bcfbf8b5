// The dashboards panel of the viewer control (dxSpatialScene.AllowDashBoards and the panel's header buttons go through it). Not in
// the sources: written from those callers. Turning dashboards off hides the panel and its ribbon toggle; the "Pin" header button
// switches the panel between docked and auto-hide.
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking2010;

namespace BrireLix.Spatial.Presentation
{
    internal sealed class SpatialUIPresenter
    {
        private readonly DockPanel panel;
        private readonly BarItem toggle;
        private bool allowDashBoards = true;

        public SpatialUIPresenter(DockPanel panel, BarItem toggle)
        {
            this.panel = panel;
            this.toggle = toggle;
        }

        public bool AllowDashBoards
        {
            get { return allowDashBoards; }
            set
            {
                allowDashBoards = value;
                toggle.Visibility = value ? BarItemVisibility.Always : BarItemVisibility.Never;
                if (!value)
                    panel.Visibility = DockVisibility.Hidden;
            }
        }

        public void ButtonDashBoardMenuClick(object sender, ButtonEventArgs e)
        {
            if (e.Button.Properties.Caption == "Pin")
                panel.Visibility = panel.Visibility == DockVisibility.AutoHide ? DockVisibility.Visible : DockVisibility.AutoHide;
        }
    }
}
