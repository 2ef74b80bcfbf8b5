/*
 * Holds one image placed at a point for drawing, with optional unit direction vectors so it can be
 * moved in a rotated frame; items sort by their layer's Index.
 */
using System;
using BrireLix.Spatial;

namespace BrireLix.Spatial.VU
{
    public class ImageItem : IComparable<ImageItem>
    {
        private ImageWrapper image;
        private System.Drawing.PointF pt;
        private System.Drawing.PointF vx;
        private System.Drawing.PointF vy;
        private System.Drawing.Color color;

        private float scale = 1f;

        private Layer layer;
        public ImageItem(System.Drawing.PointF pt, ImageWrapper img, Layer layer, float scale = 1.0f)
        {
            this.pt = pt;
            this.image = img;
            this.layer = layer;
            this.scale = scale;
        }

        public float Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        public ImageWrapper Image
        {
            get { return image; }
            set { image = value; }
        }
        public System.Drawing.PointF Position
        {
            get { return pt; }
            set { pt = value; }
        }
        public System.Drawing.PointF Vx
        {
            get { return vx; }
            set { vx = value; }
        }
        public System.Drawing.PointF Vy
        {
            get { return vy; }
            set { vy = value; }
        }
        public System.Drawing.Color Color
        {
            get { return color; }
            set { color = value; }
        }
        /// <summary>
        /// While vx is empty, dx and dy are plain offsets. Otherwise dx runs along vx and dy along
        /// vy: with vx (0,1) and vy (-1,0), Shift(2,3) moves the point by (-3,2).
        /// </summary>
        public void Shift(float dx, float dy)
        {
            if (vx.IsEmpty)
            {
                pt.X = pt.X + dx;
                pt.Y = pt.Y + dy;
            }
            else
            {
                pt.X += vx.X * dx + vy.X * dy;
                pt.Y += vx.Y * dx + vy.Y * dy;
            }
        }
        /// <summary>
        /// Normalises (dx,dy) into vx and sets vy to vx turned a quarter turn, so (3,4) gives vx
        /// (0.6,0.8) and vy (-0.8,0.6). With (0,0), vx keeps its previous value.
        /// </summary>
        public void SetDirection(int dx, int dy)
        {
            var dist = (float)(Math.Sqrt(dx * dx + dy * dy));
            if (dist > 0)
            {
                vx.X = dx / dist;
                vx.Y = dy / dist;
            }
            vy.X = -vx.Y;
            vy.Y = vx.X;
        }
        public Layer Layer
        {
            get
            {
                return layer;
            }
            set { layer = value; }
        }


        /// <summary>
        /// Only the layers' Index values are compared, so items on one layer compare equal. Both
        /// items must have a layer.
        /// </summary>
        public int CompareTo(ImageItem other)
        {
            if (layer.Index < other.layer.Index) return -1;
            if (layer.Index > other.layer.Index) return 1;
            return 0;
        }
    }
}
