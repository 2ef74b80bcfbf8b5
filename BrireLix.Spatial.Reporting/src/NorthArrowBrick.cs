/*
 * Carries the per-print state of one NorthArrow: the control it came from, plus an optional data
 * row and the geometry read from that row. The BrickExporter attribute ties the brick to
 * NorthArrowBrickExporter, which reads the NorthArrow property to draw.
 */
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.BrickExporters;
using AuxLibrary;
using Instrumentation;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace BrireLix.Spatial.Reporting
{
    [BrickExporter(typeof(NorthArrowBrickExporter))]
    public class NorthArrowBrick : VisualBrick
    {
        private NorthArrow _NorthArrow;
        private System.Data.DataRow _SceneRow;
        private Geometry? _Geometry;
        public NorthArrowBrick(NorthArrow NorthArrow)
        {            
            _NorthArrow = NorthArrow;
        }
        public NorthArrow NorthArrow
        {
            get => _NorthArrow;
            set => _NorthArrow = value;
        }
        public System.Data.DataRow CurrentRow
        {
            get => _SceneRow;
            set
            {
                // Assigning a row also refreshes the cached geometry from that row, and assigning
                // null clears the geometry, so the two stay in step.
                _SceneRow = value;
                if (_SceneRow != null)
                    _Geometry = _SceneRow.GetGeometry();
                else
                    this._Geometry = null;
            }
        }
        /// <summary>
        /// Can also be set on its own, which replaces the geometry taken from CurrentRow until the
        /// next assignment to CurrentRow.
        /// </summary>
        public Geometry? CurrentGeometry
        {
            get => _Geometry;
            set => _Geometry = value;
        }
    }
}
