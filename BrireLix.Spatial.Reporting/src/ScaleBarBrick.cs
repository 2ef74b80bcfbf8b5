/*
 * Carries the per-print state of one ScaleBar: the control it came from, plus an optional data row
 * and the geometry read from that row. The BrickExporter attribute ties the brick to
 * ScaleBarBrickExporter.
 */
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.BrickExporters;
using AuxLibrary;
using Instrumentation;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace BrireLix.Spatial.Reporting
{
    [BrickExporter(typeof(ScaleBarBrickExporter))]
    public class ScaleBarBrick : VisualBrick
    {
        private ScaleBar _ScaleBar;
        private System.Data.DataRow _SceneRow;
        private Geometry? _Geometry;
        public ScaleBarBrick(ScaleBar ScaleBar)
        {            
            _ScaleBar = ScaleBar;
        }
        public ScaleBar ScaleBar
        {
            get => _ScaleBar;
            set => _ScaleBar = value;
        }
        public System.Data.DataRow CurrentRow
        {
            get => _SceneRow;
            set
            {
                // Keeps the cached geometry in step with the row, and clears it when the row is
                // null.
                _SceneRow = value;
                if (_SceneRow != null)
                    _Geometry = _SceneRow.GetGeometry();
                else
                    this._Geometry = null;
            }
        }
        /// <summary>
        /// Setting this on its own replaces the geometry taken from CurrentRow until the next
        /// assignment to CurrentRow.
        /// </summary>
        public Geometry? CurrentGeometry
        {
            get => _Geometry;
            set => _Geometry = value;
        }
    }
}
