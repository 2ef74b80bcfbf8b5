// The window DynamicAggregationCommand opens (exists nowhere else): the aggregation grid (ucDynamicAggregation)
// on the manager, whose sums follow the view: each view change recounts the visible geometries within the view's bounds.
using System.Windows.Forms;
using BrireLix.Spatial.Controls.UserControls;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
    public class frmDynamicAggregation : Form
    {
        private readonly ucDynamicAggregation ctlAggregation = new ucDynamicAggregation { Dock = DockStyle.Fill };
        private SceneManager _Manager;

        public frmDynamicAggregation()
        {
            Text = "Dynamic Aggregation";
            Width = 420;
            Height = 320;
            Controls.Add(ctlAggregation);
            FormClosed += (s, e) => Manager = null;
        }

        public SceneManager Manager
        {
            get { return _Manager; }
            set
            {
                if (_Manager != null) _Manager.OnViewChanged -= Manager_OnViewChanged;
                _Manager = value;
                ctlAggregation.Manager = value;
                if (_Manager != null) _Manager.OnViewChanged += Manager_OnViewChanged;
            }
        }

        public ucDynamicAggregation.LayerAggregationSet Aggregations => ctlAggregation.Aggregations;

        private void Manager_OnViewChanged(SpatialVUScene scene)
        {
            if (scene == null || IsDisposed) return;
            Aggregations.Calculate(g => true, scene.ViewBounds);
            ctlAggregation.RefreshData();
        }
    }
}
