/*
 * Vertical counterpart of the horizontal scene scroll bar. Scene changes and resizes set the bar's
 * position from the view centre and the world range set by the double Minimum and Maximum, which
 * hide the base integer ones. User scrolling pans the scene through Pan's second argument and
 * gives focus back to the scene.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
    [ToolboxBitmap(typeof(SpatialVUScene), "SpatialVUVScrollBar.bmp")]
    public class SpatialVUVScrollBar : System.Windows.Forms.VScrollBar
    {
        public SpatialVUVScrollBar()
        {
            InitializeComponent();
            this.Tag = "VScrollBar";
        }

        private SpatialVUScene _View = null;
        /// <summary>
        /// Get or Set the view whose locations will be displayed on this control, required
        /// </summary>
        public SpatialVUScene View
        {
            get { return _View; }
            set
            {
                // Handlers leave the old scene before joining the new one, so a replaced scene no
                // longer moves this bar. The position is not recomputed until the new scene raises
                // an event.
                if (_View != null)
                {
                    _View.ClientSizeChanged -= _View_ClientSizeChanged;
                    _View.OnViewChanged -= _View_OnViewChanged;
                }
                _View = value;
                if (_View != null)
                {
                    _View.ClientSizeChanged += _View_ClientSizeChanged;
                    _View.OnViewChanged += _View_OnViewChanged;
                }
            }
        }

        private void _View_OnViewChanged(SpatialVUScene sender)
        {
            base.Value = ComputeScrollBarPosition();
        }

        private void _View_ClientSizeChanged(object sender, EventArgs e)
        {
            base.Value = ComputeScrollBarPosition();
        }

        private double _Minimum = -1000.0;
        public double Minimum
        {
            get { return _Minimum; }
            set { _Minimum = value; base.Value = ComputeScrollBarPosition(); }
        }

        private double _Maximum = 1000.0;
        public double Maximum
        {
            get { return _Maximum; }
            set { _Maximum = value; base.Value = ComputeScrollBarPosition(); }
        }

        private double _Value = 0;
        public double Value
        {
            get { return _Value; }
        }

        /// <summary>
        /// this.Minimum here is the double world minimum, so after construction the world range
        /// runs from -100 to 1000. With no view yet, the setter's recompute gives base.Value 0.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Minimum = -100;
            this.Scroll += new ScrollEventHandler(SpatialVUVScrollBar_Scroll);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Maps the projected centre's distance from the world minimum onto the base range.
        /// Example: a projection of 200, world range -100 to 1000, WorldHeight 100, ViewScale 2 and
        /// base range 0 to 100 give fullSize 2000 and a position of 300 / 2000 × 100 = 15. Results
        /// at or below base.Minimum become base.Minimum + 1, and results above base.Maximum become
        /// base.Maximum - 1.
        /// </summary>
        private int ComputeScrollBarPosition()
        {
            if (_View == null) return 0;

            double viewCenter = _View.Center.Dot(_View.ViewYVector);
            double fullSize = (_Maximum - _Minimum - _View.WorldHeight) * _View.ViewScale;
            // A world range no larger than the view height would give a zero or negative divisor.
            if (fullSize <= 0) fullSize = 1;
            int newValue = (int)((viewCenter - _Minimum) / fullSize * (base.Maximum - base.Minimum));
            if (newValue <= base.Minimum)
                newValue = base.Minimum + 1;

            if (newValue > base.Maximum)
                newValue = base.Maximum - 1;

            _Value = viewCenter;
            return newValue;
        }

        private void SpatialVUVScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            if (_View == null) return;
            // Increments pan by minus a full or a twentieth of the visible height, and decrements
            // by plus. Dragging pans minus the thumb change times the small step, so with
            // WorldHeight 200 a drag of 3 pans -30.
            double increment = _View.WorldHeight / 20.0;
            switch (e.Type)
            {
                case ScrollEventType.LargeDecrement:
                    _View.Pan(0, _View.WorldHeight, 0);
                    break;
                case ScrollEventType.LargeIncrement:
                    _View.Pan(0, -_View.WorldHeight, 0);
                    break;
                case ScrollEventType.SmallDecrement:
                    _View.Pan(0, increment, 0);
                    break;
                case ScrollEventType.SmallIncrement:
                    _View.Pan(0, -increment, 0);
                    break;
                case ScrollEventType.ThumbTrack:
                    double delta = (e.NewValue - e.OldValue);
                    _View.Pan(0, -delta * increment, 0);
                    break;
                case ScrollEventType.First:
                    break;
                case ScrollEventType.Last:
                    break;
                case ScrollEventType.EndScroll:
                    break;
            }
            _View.Focus();
        }
    }
}
