// The viewer control's dashboard window: dxSpatialScene.ShowDashboard and the layout restore open one per DashBoardItem.
// Not in the sources: written from those callers, beside 048's frmDashboardDesigner, whose data sources (the scene's layers
// and its image) it shows without editing.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using BrireLix.Spatial.Dashboard;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.DashBoard;
using DevExpress.DashboardCommon;
using DevExpress.DashboardWin;
using DevExpress.Utils;

namespace BrireLix.Spatial.Presentation
{
    /// <summary>
    /// Shows a saved dashboard read-only, one window per DashBoardItem. FindOrCreate reuses an open
    /// window whose DashboardItem equals the given item; otherwise it creates one, sets Manager,
    /// loads the item's XML and shows it. The viewer fetches each data source on demand through its
    /// DataLoading event from frmDashboardDesigner.GetDataFromSource. The manager's FilteredChanged
    /// event triggers a reload, so the dashboard follows the scene's filter. Closing the window
    /// sets Manager to null, which detaches that event. As an IViewState, the window keys itself by
    /// item name and restores only its position.
    /// </summary>
    public class frmDashboardViewer : Form, IViewState
    {
        private readonly DashboardViewer dashboardViewer = new DashboardViewer { Dock = DockStyle.Fill };
        private SceneManager manager;

        public frmDashboardViewer()
        {
            Controls.Add(dashboardViewer);
            ClientSize = new Size(1000, 700);
            dashboardViewer.DataLoading += OnDataLoading;
            // Without this, the manager's event would keep reloading a closed form and holding a
            // reference to it.
            FormClosing += (s, e) => Manager = null;
        }

        public DashBoardItem DashboardItem { get; private set; }

        public SceneManager Manager
        {
            get => manager;
            set
            {
                // The handler is removed first, so it is never attached twice or left on a
                // previous manager.
                if (manager != null)
                    manager.FilteredChanged -= OnFilteredChanged;
                manager = value;
                if (manager != null)
                    manager.FilteredChanged += OnFilteredChanged;
            }
        }

        /// <summary>The open viewer of the item, else a new one shown with it.</summary>
        public static frmDashboardViewer FindOrCreate(SceneManager manager, DashBoardItem item)
        {
            var form = Application.OpenForms.OfType<frmDashboardViewer>().FirstOrDefault(f => f.DashboardItem == item);
            if (form == null)
            {
                // Manager is set before LoadItem, so the DataLoading handler has a manager for any
                // load that assigning the dashboard starts.
                form = new frmDashboardViewer { Manager = manager };
                form.LoadItem(item);
                form.Show();
            }
            return form;
        }

        private void LoadItem(DashBoardItem item)
        {
            DashboardItem = item;
            var dashboard = new DevExpress.DashboardCommon.Dashboard();
            // Malformed XML throws here, before the viewer's dashboard is replaced.
            var xDoc = XDocument.Parse(item.Xml);
            DeserializationSettings.InvokeTrusted(() => { dashboard.LoadFromXDocument(xDoc); });
            // The title is set after loading, so the item's name overrides any title stored in the
            // XML.
            dashboard.Title.Text = item.Name;
            dashboardViewer.Dashboard = dashboard;
            Text = "Dashboard : " + item.Name;
        }

        /// <summary>
        /// Each reload raises DataLoading again, which fetches data filtered by the manager's
        /// current state.
        /// </summary>
        private void OnFilteredChanged(object sender, EventArgs e) => dashboardViewer.ReloadData(false);

        private void OnDataLoading(object sender, DataLoadingEventArgs e)
        {
            e.Data = frmDashboardDesigner.GetDataFromSource(e.DataSourceComponentName, manager, false);
        }

        /// <summary>
        /// With no item loaded, the name concatenates as empty, giving just "DashBoard:".
        /// </summary>
        public string GetViewKey() => "DashBoard:" + DashboardItem?.Name;

        public string GetViewDescription() => "Dashboard - " + DashboardItem?.Name;

        public string GetViewType() => "DashBoard";

        /// <summary>The dashboard's layout stays in its item; the view adds nothing but its position.</summary>
        public string GetViewStateString(ViewStateItem item) => string.Empty;

        /// <summary>
        /// The state string is ignored, and a null position leaves the window where it is.
        /// </summary>
        public void SetViewStateString(string state, WindowPosition pos = null)
        {
            SetPosition(pos);
            Activate();
        }

        public Image GetThumbnail(bool useTransparentBg)
        {
            // The bitmap covers the whole form, including its border, and the caller owns it.
            var bm = new Bitmap(Width, Height);
            DrawToBitmap(bm, new Rectangle(0, 0, Width, Height));
            return bm;
        }

        public WindowPosition GetPosition()
        {
            var pos = new WindowPosition();
            pos.GetFrom(this);
            return pos;
        }

        public void SetPosition(WindowPosition pos) => pos?.Apply(this);
    }
}
