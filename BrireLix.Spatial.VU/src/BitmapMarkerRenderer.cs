/*
 * Each marker is drawn in one of two ways. If an Image is set, it is drawn and also sets the
 * marker's size; if not, a rectangle is filled with FillColour. A marker must be sized with
 * SizeMarker before its Rectangle is used for drawing or hit testing.
 */
using System;
using System.Drawing;
using Point = System.Drawing.Point;

namespace BrireLix.Spatial.VU
{
    public class BitmapMarkerRenderer : IMarkerRenderer
    {
        #region	Fields	------------------------------------------
        private Image fImage;
        /// <summary>
        /// Used only while Image is null; red unless changed.
        /// </summary>
        private Color fFillColour = Color.Red;
        #endregion
        #region	Constructors	------------------------------------------------

        public BitmapMarkerRenderer()
        {
        }

        #endregion

        #region	Properties	----------------------------------------------------

        public Color FillColour
        {
            get
            {
                return fFillColour;
            }

            set
            {
                fFillColour = value;
            }
        }

        public Image Image
        {
            get
            {
                return fImage;
            }

            set
            {
                fImage = value;
            }
        }

        #endregion

        #region	Methods	 -----------------------------------------------------

        public void SizeMarker(Marker marker)
        {
            // With no image the marker's Width and Height are left as they were, so the filled
            // rectangle keeps whatever size the marker already had.
            if (fImage != null)
            {
                marker.Width = fImage.Width;
                marker.Height = fImage.Height;
            }
        }

        public void Draw(Graphics g, Rectangle rect, Marker marker)
        {
            if (fImage != null)
            {
                // DrawImage scales the image to fill rect, so a rect larger than the image
                // stretches it.
                g.DrawImage(fImage, rect);
            }
            else
            {
                // A new brush is created on every draw and disposed after use.
                using (SolidBrush brush = new SolidBrush(fFillColour))
                {
                    g.FillRectangle(brush, rect);
                }
            }
        }

        public bool HitTest(Point pt, Marker marker)
        {
            // The test uses the marker's own Rectangle, not the rect passed to Draw, and counts
            // transparent image pixels as hits.
            return marker.Rectangle.Contains(pt);
        }
        #endregion	
    }
}
