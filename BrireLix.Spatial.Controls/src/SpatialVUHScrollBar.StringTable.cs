/*
 * Horizontal scrollbar that pans an attached SpatialVUScene sideways and follows the scene's
 * position. Scroll events from the bar become Pan calls on the scene, and the scene's
 * ClientSizeChanged and OnViewChanged events recompute the thumb from the scene centre projected
 * on ViewXVector. The double Minimum and Maximum give the world range the thumb maps over, while
 * the integer range of the base bar is left alone. Value holds only the last projection computed,
 * so it changes only when the thumb is recomputed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
    /// <summary>
    /// Horizontal scrollbar that is bwhind this 3d control.
    /// </summary>
    [ToolboxBitmap(typeof(SpatialVUScene), "SpatialVUHScrollBar.bmp")]
    public class SpatialVUHScrollBar : HScrollBar
    {
        /// <summary>
        /// Scene being driven; while it is null, scroll events are ignored and the thumb position
        /// is computed as 0.
        /// </summary>
        SpatialVUScene spatialViewControl = null;


        double valueD = 0;
        /// <summary>
        /// InitializeComponent replaces this default with -100, because this.Minimum there binds to
        /// the double property below, not the base integer one.
        /// </summary>
        double minimumD = -1000;
        double maximumD = 1000;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public SpatialVUHScrollBar():base()
        {
            this.InitializeComponent();
            this.Tag = StringTable.alp(-136061034);
        }

        /// <summary>
        /// The old scene is detached before the new one is stored, so a replaced scene no longer
        /// moves this thumb; removing a freshly built delegate works because delegates compare
        /// equal on target and method.
        /// </summary>
        public SpatialVUScene View
        {
            get { return spatialViewControl; }
            set
            {
                if (spatialViewControl != null)
                {
                    spatialViewControl.ClientSizeChanged -= new EventHandler(InvalidateScrollValues);
                    spatialViewControl.OnViewChanged -= new SpatialVUScene.ViewEventDelegate(InvalidateScrollValues);
                }

                spatialViewControl = value;
                
                if (spatialViewControl != null)
                {
                    spatialViewControl.ClientSizeChanged += new EventHandler(InvalidateScrollValues);
                    spatialViewControl.OnViewChanged += new SpatialVUScene.ViewEventDelegate(InvalidateScrollValues);
                }
               

            }
        }

        /// <summary>
        /// Overload matching the scene's ViewEventDelegate; this one and the EventHandler overload
        /// below both resync base.Value the same way.
        /// </summary>
        private void InvalidateScrollValues(SpatialVUScene e)
        {
            base.Value = CurrentScrollValue;
        }
        

        private void InvalidateScrollValues(object e, EventArgs g)
        {
            base.Value = CurrentScrollValue;
        }

        /// <summary>
        /// The minimum value of scroll world space.
        /// </summary>
        public new double Minimum
        {
            get { return minimumD; }
            // Each end of the world range recomputes the thumb at once; a briefly inverted range
            // while both ends are set is caught by the diff guard in CurrentScrollValue.
            set { minimumD = value; base.Value = CurrentScrollValue; }
        }

        /// <summary>
        /// The maximum value of scroll world space.
        /// </summary>
        public new double Maximum
        {
            get { return maximumD; }
            set { maximumD = value; base.Value = CurrentScrollValue; }
        }

        /// <summary>
        /// The current value in world space one or -1 to 1
        /// </summary>
        public new double Value
        {
            get { return valueD; }
        }

        /// <summary>
        /// Generated code
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Minimum = -100;
            this.Scroll += new ScrollEventHandler(this.InnerScroll);
            this.ResumeLayout(false);
        }

        
        /// <summary>
        /// Returns the current scroll value
        /// </summary>
        private int CurrentScrollValue
        {
            // Example with a base range of 0 to 100, minimumD -100, maximumD 1000, WorldWidth 100
            // and ViewScale 1: diff is 1000, and a position of 400 gives (400+100)/1000*100 = 50.
            get
            {
                if (spatialViewControl == null)
                    return 0;

                double currentPos = spatialViewControl.Center.Dot(spatialViewControl.ViewXVector);
                valueD = currentPos;
                double diff = (maximumD - minimumD - spatialViewControl.WorldWidth) * spatialViewControl.ViewScale;


                // If the world range is no wider than the visible width, diff is forced to 1 so
                // there is no division by zero or by a negative span.
                if (diff <= 0)
                    diff = 1;

                int outPos = (int)((currentPos-minimumD) / diff * (base.Maximum - base.Minimum));

                // Clamping keeps the base.Value assignment in range: a result at or below the
                // minimum becomes one above it, one past the maximum becomes one below it, and
                // exactly the maximum is kept.
                if (outPos <= base.Minimum)
                    outPos = base.Minimum + 1;
                if (outPos > base.Maximum)
                    outPos = base.Maximum-1;

                return outPos;
            }
        }

        /// <summary>
        /// Catches any messages from the scroll bar.
        /// </summary>
        /// <param name="t"></param>
        /// <param name="r"></param>
        private void InnerScroll(object t, ScrollEventArgs r)
        {
            if (spatialViewControl == null)
                return;

            // A small step is a twentieth of the visible width; large steps pan one whole width.
            double smallchange = spatialViewControl.WorldWidth / 20;

            switch (r.Type)
            {
                case ScrollEventType.LargeDecrement:
                    {
                        spatialViewControl.Pan(-spatialViewControl.WorldWidth, 0, 0);
                        break;
                    }
                case ScrollEventType.LargeIncrement:
                    {
                        spatialViewControl.Pan(spatialViewControl.WorldWidth, 0, 0);
                        break;
                    }
                case ScrollEventType.SmallDecrement:
                    {
                        spatialViewControl.Pan(-smallchange, 0, 0);
                        break;
                    }
                case ScrollEventType.SmallIncrement:
                    {
                        spatialViewControl.Pan(smallchange, 0, 0);
                        break;
                    }
                case ScrollEventType.ThumbTrack:
                    {
                        // Dragging pans by the thumb's travel in small steps: moving from 40 to 43
                        // with WorldWidth 200 pans 3*10 = 30.
                        int change = r.NewValue - r.OldValue;
                        spatialViewControl.Pan(change * smallchange, 0, 0);
                        break;
                    }
                case ScrollEventType.First:
                    {
                        break;
                    }
                case ScrollEventType.Last:
                    {
                        break;
                    }
                case ScrollEventType.EndScroll:
                    {
                        break;
                    }
                default:
                    break;
            }

            // Focus goes back to the scene so that keyboard input reaches the view, not the bar.
            spatialViewControl.Focus();
        }


    }

}
