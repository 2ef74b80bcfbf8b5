/*
 * Defines a report control that draws a map scale bar for a Scene control on the same report. It
 * stores the linked scene by name and looks it up on each read, like NorthArrow. Its styling
 * properties (bar and text colours, bar pen width, and bar length in millimetres) are copied into
 * a scale bar object by ScaleBarBrickExporter.GetScaleBar during printing. Printing creates a
 * ScaleBarBrick that keeps this control for the exporter.
 */
using System.Data;
using System.Linq;
using DevExpress.XtraEditors;
using System.Drawing;
using System.Drawing.Imaging;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.BrickExporters;
using DevExpress.XtraReports.UI;
using AuxLibrary;
using Instrumentation;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using DevExpress.Utils.Design;

namespace BrireLix.Spatial.Reporting
{
    [ToolboxBitmap24("BrireLix.Spatial.Reporting.Resources.ScaleBar 24.png, BrireLix.Spatial.Reporting")]
    [ToolboxBitmap32("BrireLix.Spatial.Reporting.Resources.ScaleBar 32.png, BrireLix.Spatial.Reporting")]
    public class ScaleBar : XRControl
    {
        /// <summary>
        /// The link to the scene is kept by name only. Empty means no scene is chosen.
        /// </summary>
        private string _SceneName = "";
        private Color _BarColour = Color.Black;
        /// <summary>
        /// Target bar length in millimetres, passed to the scale bar's WidthMm.
        /// </summary>
        private int _ScaleBarWidthMM=30;
        private Color _TextColour = Color.Black;
        /// <summary>
        /// Pen width of the bar line, passed to the scale bar's BarPen.
        /// </summary>
        private int _BarWidth=3;
        public ScaleBar() : base()
        {
            // A 2-unit border by default, which also insets the area given to the scale bar. The
            // background is transparent.
            BorderWidth = 2;
            BackColor = Color.Transparent;
        }

        [Category("Spatial")]
        public Scene? Scene
        {
            // Returns the first Scene on the parent's report whose Name equals the stored name, or
            // null when there is no parent, report or match.
            get => Parent?.Report?.AllControls<XRControl>().Where((XRControl e) => e is Scene @event && @event.Name == _SceneName).FirstOrDefault() as Scene;
            set => _SceneName = value?.Name;
        }

        [Browsable(false)]
        public string SceneName
        {
            get => _SceneName;
            set => _SceneName = value;
        }

        /// <summary>
        /// Default size of a newly placed control, in report units: 200 wide and 50 high.
        /// </summary>
        protected override int DefaultHeight => 50;

        protected override int DefaultWidth => 200;

        [Category("Styling")]
        public Color BarColour
        {
            get => _BarColour;
            set => _BarColour = value;
        }

        [Category("Styling")]
        public int ScaleBarWidthMM
        {
            get => _ScaleBarWidthMM;
            set => _ScaleBarWidthMM = value;
        }

        [Category("Styling")]
        public Color TextColour
        {
            get => _TextColour;
            set => _TextColour = value;
        }

        [Category("Styling")]
        public int BarWidth
        {
            get => _BarWidth;
            set => _BarWidth = value;
        }

        protected override VisualBrick CreateBrick(VisualBrick[] childrenBricks)
        {
            return new ScaleBarBrick(this);
        }

        protected override void PutStateToBrick(VisualBrick brick, PrintingSystemBase ps)
        {
            // Only a SceneBrick receives the current data row, and the row is cleared to null when
            // the report's current row is not a DataRowView.
            if (brick is SceneBrick b)
                if (Report.GetCurrentRow() is DataRowView rv)
                    b.CurrentRow = rv.Row;
                else
                    b.CurrentRow = null;

            base.PutStateToBrick(brick, ps);
        }
    }
}
