/*
 * Horizontal scroll bar that follows a SpatialVUScene and moves it. When the scene changes or
 * resizes, the bar recomputes its integer position from the view centre and the world range set by
 * the double Minimum and Maximum. When the user scrolls, the bar pans the scene and gives focus
 * back to it. The double Minimum and Maximum hide the base integer ones, which keep the bar's own
 * range.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
    [ToolboxBitmap(typeof(SpatialVUScene), "SpatialVUHScrollBar.bmp")]
    public class SpatialVUHScrollBar : System.Windows.Forms.HScrollBar
    {
        public SpatialVUHScrollBar()
        {
            InitializeComponent();
            this.Tag = "HScrollBar";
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
            this.Scroll += new ScrollEventHandler(SpatialVUHScrollBar_Scroll);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Maps the centre's distance from the world minimum onto the base range. Example: centre
        /// 0, world range -100 to 1000, WorldWidth 100, ViewScale 1 and base range 0 to 100 give
        /// fullSize 1000 and a position of (0 + 100) / 1000 × 100 = 10. Results at or below
        /// base.Minimum become base.Minimum + 1, and results above base.Maximum become base.Maximum
        /// - 1.
        /// </summary>
        private int ComputeScrollBarPosition()
        {
            if (_View == null) return 0;

            double viewCenter = _View.Center.Dot(_View.ViewXVector);
            double fullSize = (_Maximum - _Minimum - _View.WorldWidth) * _View.ViewScale;
            // A world range no wider than the view would give a zero or negative divisor.
            if (fullSize <= 0) fullSize = 1;
            int newValue = (int)((viewCenter - _Minimum) / fullSize * (base.Maximum - base.Minimum));
            if (newValue <= base.Minimum)
                newValue = base.Minimum + 1;

            if (newValue > base.Maximum)
                newValue = base.Maximum - 1;

            _Value = viewCenter;
            return newValue;
        }

        private void SpatialVUHScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            if (_View == null) return;
            // Small steps pan a twentieth of the visible width and large steps a full width.
            // Dragging the thumb pans the change in position times the small step, so with
            // WorldWidth 200 a move of 3 pans 30.
            double increment = _View.WorldWidth / 20.0;
            switch (e.Type)
            {
                case ScrollEventType.LargeDecrement:
                    _View.Pan(-_View.WorldWidth, 0, 0);
                    break;
                case ScrollEventType.LargeIncrement:
                    _View.Pan(_View.WorldWidth, 0, 0);
                    break;
                case ScrollEventType.SmallDecrement:
                    _View.Pan(-increment, 0, 0);
                    break;
                case ScrollEventType.SmallIncrement:
                    _View.Pan(increment, 0, 0);
                    break;
                case ScrollEventType.ThumbTrack:
                    double delta = (e.NewValue - e.OldValue);
                    _View.Pan(delta * increment, 0, 0);
                    break;
                case ScrollEventType.First:
                    break;
                case ScrollEventType.Last:
                    break;
                case ScrollEventType.EndScroll:
                    break;
            }
            // Runs after every event type, including those that do not pan.
            _View.Focus();
        }
    }
}
