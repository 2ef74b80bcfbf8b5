/*
 * Vertical scrollbar that pans an attached SpatialVUScene up and down and follows the scene's
 * position. Scroll events become Pan calls on the scene's second axis, and the scene's
 * ClientSizeChanged and OnViewChanged events recompute the thumb from the centre projected on
 * ViewYVector. The double Minimum and Maximum set the world range the thumb maps over, while the
 * integer range of the base bar is left alone. Value holds only the last projection computed, so
 * it changes only when the thumb is recomputed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
    /// <summary>
    /// Vertical Scrollbar of the spatial view control suitable for placing to the side of the control.
    /// </summary>
    [ToolboxBitmap(typeof(SpatialVUScene), "SpatialVUVScrollBar.bmp")]
    public class SpatialVUVScrollBar : VScrollBar
    {

        /// <summary>
        /// Scene being driven; while it is null, scroll events are ignored and the thumb position
        /// is computed as 0.
        /// </summary>
        SpatialVUScene spatialViewControl = null;
        double valueD=0;
        /// <summary>
        /// InitializeComponent replaces this default with -100, because this.Minimum there binds to
        /// the double property below, not the base integer one.
        /// </summary>
        double minimumD = -1000;
        double maximumD = 1000;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public SpatialVUVScrollBar():base()
        {
            this.InitializeComponent();
            this.Tag = StringTable.alp(-136061023);
        }

        /// <summary>
        /// The view window thats supported by this scrollbar.
        /// </summary>
        public SpatialVUScene View
        {
            // The old scene is detached before the new one is stored, so a replaced scene no
            // longer moves this thumb; removing a fresh delegate works because delegates compare
            // equal on target and method.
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
        /// Called when parent control changed sizee
        /// </summary>
        /// <param name="e"></param>
        private void InvalidateScrollValues(SpatialVUScene e)
        {
            base.Value = CurrentScrollValue;
        }

        /// <summary>
        /// Same resync as the overload above, in the EventHandler shape that ClientSizeChanged
        /// needs.
        /// </summary>
        private void InvalidateScrollValues(object e, EventArgs g)
        {
            base.Value = CurrentScrollValue;
        }

        /// <summary>
        /// Minimum value of scroll 
        /// </summary>
        public new double Minimum
        {
            get { return minimumD; }
            // Each end of the world range recomputes the thumb at once; a briefly inverted range
            // while both ends are set is caught by the diff guard in CurrentScrollValue.
            set { minimumD = value; base.Value = CurrentScrollValue; }
        }

        /// <summary>
        /// Maximum value of scroll
        /// </summary>
        public new double Maximum
        {
            get { return maximumD; }
            set { maximumD = value; base.Value = CurrentScrollValue; }
        }

        /// <summary>
        /// Current value of scrollbar.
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
            get
            {
                if (spatialViewControl == null)
                    return 0;

                // Position is taken along the view's Y vector, matching the world height used
                // by the span below.
                double currentPos = spatialViewControl.Center.Dot(spatialViewControl.ViewYVector);
                valueD = currentPos;
                // Example with a base range of 0 to 100, minimumD -100, maximumD 1000, WorldHeight
                // 200 and ViewScale 1: diff is 900, and a position of 350 gives (350+100)/900*100
                // = 50.
                double diff = (maximumD - minimumD - spatialViewControl.WorldHeight) * spatialViewControl.ViewScale;


                // If the world range is no taller than the visible height, diff is forced to 1 so
                // there is no division by zero or by a negative span.
                if (diff <= 0)
                    diff = 1;

                int outPos = (int)((currentPos - minimumD) / diff * (base.Maximum - base.Minimum));

                // Clamping keeps the base.Value assignment in range: a result at or below the
                // minimum becomes one above it, one past the maximum becomes one below it, and
                // exactly the maximum is kept.
                if (outPos <= base.Minimum)
                    outPos = base.Minimum + 1;
                if (outPos > base.Maximum)
                    outPos = base.Maximum - 1;

                return outPos;
            }
        }


       

        /// <summary>
        /// Invoked when thumb is placed.
        /// </summary>
        /// <param name="t"></param>
        /// <param name="r"></param>
        private void InnerScroll(object t, ScrollEventArgs r)
        {
            if (spatialViewControl == null)
                return;

            // A small step is a twentieth of the visible height; large steps pan one whole height.
            double smallchange = spatialViewControl.WorldHeight / 20;

            switch (r.Type)
            {
                // The signs are inverted against the bar's direction: decrements pan by a positive
                // Y amount and increments by a negative one, so moving the thumb down pans the
                // scene in negative Y.
                case ScrollEventType.LargeDecrement:
                    {
                        spatialViewControl.Pan(0, spatialViewControl.WorldHeight, 0);
                        break;
                    }
                case ScrollEventType.LargeIncrement:
                    {
                        spatialViewControl.Pan(0, -spatialViewControl.WorldHeight, 0);
                        break;
                    }
                case ScrollEventType.SmallDecrement:
                    {
                        spatialViewControl.Pan(0, smallchange, 0);
                        break;
                    }
                case ScrollEventType.SmallIncrement:
                    {
                        spatialViewControl.Pan(0, -smallchange, 0);
                        break;
                    }
                case ScrollEventType.ThumbTrack:
                    {
                        // Dragging keeps the same inversion: moving the thumb from 40 to 43 with
                        // WorldHeight 200 pans by -3*10 = -30 in Y.
                        int change = r.NewValue - r.OldValue;
                        spatialViewControl.Pan(0, -change * smallchange, 0);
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
