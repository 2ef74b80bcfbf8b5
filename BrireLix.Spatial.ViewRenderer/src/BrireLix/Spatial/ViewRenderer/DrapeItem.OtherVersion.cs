/*
 * Holds one image placed in 3D space by a corner point and two edge vectors, and maps scene points
 * onto it. Setting either edge vector refreshes cached unit vectors, lengths, inverse vectors and
 * the normal, so each later projection is a single dot product. The Extents overloads express the
 * image and a 3D box along the image's own axes, AreaMatch intersects the two, and GetUV or
 * GetPixelPos turn a point into texture or pixel coordinates. ReadXML and WriteXML round-trip the
 * item as an element with attributes and a base64 PNG child.
 */
using System;
using System.Xml;
using BrireLix.Math.Double;
using System.Drawing;
using BrireLix.Spatial.Extensions;
using System.IO;
using System.Drawing.Imaging;

namespace BrireLix.Spatial.ViewRenderer
{
    public class DrapeItem
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string name = string.Empty;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string projectionWkt = string.Empty;
        private System.Drawing.Image image = null;
        /// <summary>
        /// Corner of the image in scene space; GetPixelPos maps it to pixel (0, Height), the
        /// image's bottom-left corner.
        /// </summary>
        private SPoint3D location = null;
        private SPoint3D vx = null;
        private SPoint3D vy = null;
        private SPoint3D vxUnit = null;
        private SPoint3D vyUnit = null; // unit vectors
        private SPoint3D vzUnit; // normal
        private double vxLength = 0; // vx length
        private double vyLength = 0; // vy length
        /// <summary>
        /// Unit vector divided by edge length, so a dot product with an offset gives the fraction
        /// along that edge: 0 at Location, 1 at the far edge.
        /// </summary>
        private SPoint3D vxInverse = null;
        private SPoint3D vyInverse = null;
        private double maximumScale = 0;
        #region Constructors

        public DrapeItem() { }

        #endregion

        #region Properties

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        public string ProjectionWKT
        {
            get
            {
                return this.projectionWkt;
            }
            set
            {
                this.projectionWkt = value;
            }
        }

        public System.Drawing.Image Image
        {
            get
            {
                Image image;
                image = this.image;
                return image;
            }
            set
            {
                this.image = value;
            }
        }
        
        public SPoint3D Location
        {
            get
            {
                SPoint3D location;
                location = this.location;
                return location;
            }
            set
            {
                this.location = value;
            }
        }

        public SPoint3D Vx
        {
            get
            {
                SPoint3D vx;
                vx = this.vx;
                return vx;
            }
            set
            {
                this.vx = value;
                // Derived values are rebuilt on every assignment, so Vx must be set through the
                // property rather than the field.
                this.vxUnit = this.vx.Normalize();
                this.vxLength = this.vx.Length();
                this.vxInverse = this.vxUnit / this.vxLength;
                // Both setters rebuild the normal; once Vy is set after Vx, it reflects the
                // current pair.
                this.vzUnit = this.vxUnit.Cross(this.vyUnit);
            }
        }

        public SPoint3D Vy
        {
            get
            {
                SPoint3D vy;
                vy = this.vy;
                return vy;
            }
            set
            {
                this.vy = value;
                this.vyUnit = this.vy.Normalize();
                this.vyLength = this.vy.Length();
                this.vyInverse = this.vyUnit / this.vyLength;
                this.vzUnit = this.vxUnit.Cross(this.vyUnit);
            }
        }

        public SPoint3D VxUnit
        {
            get
            {
                SPoint3D vxUnit;
                vxUnit = this.vxUnit;
                return vxUnit;
            }
        }

        public SPoint3D VyUnit
        {
            get
            {
                SPoint3D vyUnit;
                vyUnit = this.vyUnit;
                return vyUnit;
            }
        }

        public double MaximumScale
        {
            get
            {
                double maximumScale;
                maximumScale = this.maximumScale;
                return maximumScale;
            }
            set
            {
                this.maximumScale = value;
            }
        }

        public SPoint3D VzUnit
        {
            get
            {
                SPoint3D vzUnit;
                vzUnit = this.vzUnit;
                return vzUnit;
            }
        }

        #endregion

        #region Methods

        public void ReadXML(XmlNode xn)
        {
            // Location and MaxScale have no derived state, so they go straight to their fields. Vx
            // and Vy go through their properties, and Vy comes second so the normal is built from
            // both.
            this.location = SPoint3D.Parse(xn.Attributes["Location"].Value);
            this.ProjectionWKT = xn.Attributes["ProjectionWKT"].Value;
            this.Vx = SPoint3D.Parse(xn.Attributes["Vx"].Value);
            this.Vy = SPoint3D.Parse(xn.Attributes["Vy"].Value);
            this.maximumScale = NumberFormatter.StringToDouble(xn.Attributes["MaxScale"].Value);
            this.Name = xn.Attributes["Name"].Value;
            XmlNode image = xn.SelectSingleNode("Image");
            byte[] data = Convert.FromBase64String(image.InnerText);
            // The stream is left open because Image.FromStream needs its stream for the life of
            // the image.
            MemoryStream ms = new MemoryStream(data);
            this.image = System.Drawing.Image.FromStream(ms);
        }

        public void WriteXML(XmlWriter xw, bool serializeData = true)
        {
            xw.WriteStartElement("DrapeItem");
            xw.WriteAttributeString("Name", Name);
            xw.WriteAttributeString("ProjectionWKT", ProjectionWKT);
            xw.WriteAttributeString("Location", this.location.ToString());
            xw.WriteAttributeString("Vx", this.vx.ToString());
            xw.WriteAttributeString("Vy", this.vy.ToString());
            xw.WriteAttributeString("MaxScale", NumberFormatter.ToString(this.maximumScale));
            xw.WriteStartElement("Image");
            MemoryStream ms = new MemoryStream();
            // The image is always stored as PNG, whatever its source format, and written as base64
            // into the Image element that ReadXML decodes.
            this.image.Save(ms,ImageFormat.Png);         
            byte[] byteData = ms.ToArray();
            xw.WriteBase64(byteData, 0, byteData.Length);
            xw.WriteEndElement();
            xw.WriteEndElement();
        }

        public BoundingBox2D Extents()
        {
            BoundingBox2D result;
            // Projects both ends of each edge onto that edge's unit vector, giving the image's
            // span in its own axis coordinates.
            result = new BoundingBox2D(this.vxUnit.Dot(this.location), this.vxUnit.Dot(this.location + this.Vx), this.vyUnit.Dot(this.location), this.vyUnit.Dot(this.location + this.Vy));
            return result;
        }

        public BoundingBox2D Extents(BoundingBox bounds)
        {
            BoundingBox2D result;
            double xmin;
            double xmax;
            // The box is projected onto the same unit vectors, so the result can be compared
            // directly with Extents().
            bounds.GetDotExtents(this.vxUnit, out xmin, out xmax);
            double ymin;
            double ymax;
            bounds.GetDotExtents(this.vyUnit, out ymin, out ymax);
            result = new BoundingBox2D(xmax, xmin, ymax, ymin);
            return result;
        }

        /// <summary>
        /// Area of overlap between this DrapeItem and a bounding box
        /// </summary>
        /// <param name="bounds"></param>
        /// <returns></returns>
        public double AreaMatch(BoundingBox bounds)
        {
            BoundingBox2D db;
            db = this.Extents(bounds);
            // Limits our overlap to the bounds of the image
            db = db.Intersection(this.Extents());
            // Zero when the box's projection misses the image; DrapeSet relies on this to reject
            // items.
            return db.Area;
        }

        public bool GetUV(SPoint3D p, out float u, out float v)
        {
            // The offset from the corner dotted with each inverse vector gives the fraction along
            // that edge. With Vx of length 200, a point 50 along Vx gives u = 0.25.
            SPoint3D delta = p - this.location;
            u = (float)delta.Dot(this.vxInverse);
            // v is flipped so that 0 is the top row of the image. Points off the image are not
            // clamped and give values outside 0 to 1, and true is always returned.
            v = 1f - (float)delta.Dot(this.vyInverse);
            return true;
        }

        public bool GetPixelPos(SPoint3D p, ref PointF pt)
        {
            SPoint3D delta = p - this.location;
            // Same fractions as GetUV, scaled by the image size. For a 400-pixel-wide image, u =
            // 0.25 becomes X = 100.
            pt.X = (float)(delta.Dot(this.vxInverse) * this.image.Width);
            pt.Y = (1f - (float)delta.Dot(this.vyInverse)) * this.image.Height;
            return true;
        }
        #endregion
    }
}
