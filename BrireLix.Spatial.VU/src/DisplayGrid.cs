/*
 * Describes a planar coordinate grid for a 3D view and snaps picked points onto it. The grid is a
 * base point plus two AxisInfo objects whose vectors span the plane and set the major spacing,
 * with the X and Y subinterval counts dividing that spacing for snapping. Each axis carries its
 * own pen, font, text brush and label format. Both the grid and its axes round-trip through XML,
 * with the grid element holding the X axis and then the Y axis as children that are read back in
 * that order. Assign copies settings into existing instances, and ToString and FromString wrap the
 * XML methods for string storage.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using System.Text;

namespace BrireLix.Spatial.VU
{
    /// <summary>
    /// The expandable converter lets a property grid open the grid's nested settings, such as XAxis
    /// and YAxis, in place.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [Description("Grid Properties")]
    public class DisplayGrid : System.ComponentModel.Component, IXmlPersistable
    {
        #region Axes
        /// <summary>
        /// One grid axis: its direction vector, whose length also sets the spacing along it, plus
        /// the pen, font, brush and format used for its lines and labels.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Description("Coordinate grid axis")]
        public class AxisInfo : IXmlPersistable
        {
            #region Variables
            private SPoint3D vector;
            private System.Drawing.Pen pen = new Pen(Color.FromArgb(255, 128, 128, 128));
            private Font font = new Font("Arial", 7);
            private System.Drawing.Brush textBrush = new SolidBrush(Color.FromArgb(255, 128, 128, 128));
            private string textFormat = "label";
            #endregion
            #region Constructor
            public AxisInfo(SPoint3D v)
            {
                this.vector = v;
            }
            #endregion
            #region Properties
            [Category("Layout"),
            Description("Vector along axis lines. Length determines other axis interval")]
            public SPoint3D Vector
            {
                get { return vector; }
                set { vector = value; }
            }

            /// <summary>
            /// Hidden from the property grid, which edits LineColour instead; changing LineColour
            /// mutates this Pen object itself, so anything else holding the same Pen sees the new
            /// colour.
            /// </summary>
            [Browsable(false)]
            public System.Drawing.Pen Pen
            {
                get { return pen; }
                set { pen = value; }
            }

            [Category("Appearance"), Description("Colour of grid lines")]
            public System.Drawing.Color LineColour
            {
                get { return this.pen.Color; }
                set { this.pen.Color = value; }
            }

            [Category("Appearance"), Description("Font of label text")]
            public Font Font
            {
                get { return font; }
                set { font = value; }
            }

            [Browsable(false)]
            public System.Drawing.Brush TextBrush
            {
                get { return textBrush; }
                set { textBrush = value; }
            }

            /// <summary>
            /// When the brush is not a SolidBrush, the getter reports White and the setter does
            /// nothing, since only a solid brush has a single colour to read or set.
            /// </summary>
            [Category("All properties"), Description("Colour that the label text is rendered in")]
            public System.Drawing.Color TextColour
            {
                get { return (this.textBrush is SolidBrush ? (this.textBrush as SolidBrush).Color : Color.White); }
                set { if (this.textBrush is SolidBrush) (textBrush as SolidBrush).Color = value; }
            }

            [Category("Appearence"), Description("Format string for label text")]
            public string TextFormat
            {
                get { return textFormat; }
                set { textFormat = value; }
            }

            /// <summary>
            /// Replaces this axis's styles with clones of rhs's font, pen and brush, so a later
            /// colour change on one axis's pen or brush does not show through on the other; the
            /// format string and vector are assigned directly.
            /// </summary>
            public void Assign(DisplayGrid.AxisInfo rhs)
            {
                this.font = rhs.font.Clone() as Font;
                this.pen = rhs.pen.Clone() as Pen;
                this.textBrush = rhs.textBrush.Clone() as Brush;
                this.textFormat = rhs.textFormat;
                this.vector = rhs.vector;
            }
            #endregion
            #region IXmlPersistable Members

            /// <summary>
            /// Reads a coordinategridAxis element back into this axis, and any other element name
            /// throws SpatialVUException. Missing attributes fall back to defaults, so with no X, Y
            /// or Z the vector becomes (1,0,0) whichever axis this is.
            /// </summary>
            public void ReadXML(XmlNode xn)
            {
                if (xn.Name != DisplayGrid.XmlNodeName+"Axis")
                    throw new SpatialVUException("Expecting node "+DisplayGrid.XmlNodeName+"Axis");

                textFormat = XmlHelper.Attribute(xn, "Format", "label");
                this.vector.X = XmlHelper.AttributeDouble(xn, "X", 1);
                this.vector.Y = XmlHelper.AttributeDouble(xn, "Y", 0);
                this.vector.Z = XmlHelper.AttributeDouble(xn, "Z", 0);
                // Without a font child the font resets to 7-point Arial but the text brush is kept
                // as it was; with one, both the font and the brush are rebuilt.
                XmlNode xnf = xn.SelectSingleNode("font");
                if (xnf == null)
                {
                    this.font = new Font("Arial", 7);
                }
                else
                {
                    // Style is parsed from the enum's text form, which for combined flags reads
                    // like "Bold, Italic"; Enum.Parse accepts that comma list, so the value
                    // WriteXML writes round-trips, while an unknown style name makes Enum.Parse
                    // throw.
                    this.font = new Font(XmlHelper.Attribute(xnf, "Name", "Arial"), XmlHelper.AttributeSingle(xnf, "Size", 7), (FontStyle)Enum.Parse(typeof(FontStyle), XmlHelper.Attribute(xnf, "Style", System.Drawing.FontStyle.Regular.ToString())));
                    this.textBrush = new SolidBrush(Helpers.AttributeColor(xnf, "Colour", Color.FromArgb(255,128,128,128)));
                }
                // Without a linestyle child the pen becomes a width-1 grey pen; with one, its
                // colour and width come from the child's attributes.
                XmlNode xnl = xn.SelectSingleNode("linestyle");
                if (xnl == null)
                {
                    this.pen = new Pen(Color.Gray, 1);
                }
                else
                {
                    this.pen = new Pen(Helpers.AttributeColor(xnl, "Colour", Color.FromArgb(255, 128, 128, 128)), XmlHelper.AttributeSingle(xnl, "Width", 1));
                }
            }

            /// <summary>
            /// Writes the layout ReadXML expects: format and vector as attributes, then the font
            /// and linestyle children. The text colour is written only for a solid brush, so any
            /// other brush reads back as the mid-grey default.
            /// </summary>
            public void WriteXML(System.Xml.XmlWriter xw, bool serializeData = true)
            {
                xw.WriteStartElement(DisplayGrid.XmlNodeName + "Axis");

                xw.WriteAttributeString("Format", textFormat);
                XmlHelper.WriteAttribute(xw, "X", this.vector.X);
                XmlHelper.WriteAttribute(xw, "Y", this.vector.Y);
                XmlHelper.WriteAttribute(xw, "Z", this.vector.Z);
                xw.WriteStartElement("font");
                xw.WriteAttributeString("Name", this.font.Name);
                XmlHelper.WriteAttribute(xw, "Size", this.font.Size);
                xw.WriteAttributeString("Style", this.font.Style.ToString());
                if (this.textBrush is SolidBrush)
                    xw.WriteAttributeString("Colour", Helpers.ColorToString((this.textBrush as SolidBrush).Color));
                xw.WriteEndElement();

                xw.WriteStartElement("linestyle");
                xw.WriteAttributeString("Colour", Helpers.ColorToString(this.pen.Color));
                XmlHelper.WriteAttribute(xw, "Width", this.pen.Width);
                xw.WriteEndElement();

                xw.WriteEndElement();
            }

            #endregion
        }
        #endregion
        #region Private variables
        /// <summary>
        /// Origin of the grid plane; Hook measures and rebuilds snapped points from here.
        /// </summary>
        private SPoint3D basePoint;

        /// <summary>
        /// Root element name; each axis element uses this name plus "Axis", giving
        /// coordinategridAxis.
        /// </summary>
        public const string XmlNodeName = "coordinategrid";

        /// <summary>
        /// The default axes are the unit X and Y vectors, giving unit spacing in each direction.
        /// </summary>
        private AxisInfo xAxis = new AxisInfo(new SPoint3D(1,0,0));
        private AxisInfo yAxis = new AxisInfo(new SPoint3D(0,1,0));

        /// <summary>
        /// Hook divides each axis vector's length by its subinterval count, so 4 snaps at every
        /// quarter of the axis vector.
        /// </summary>
        private int xSubIntervals = 1;
        private int ySubIntervals = 1;
        private System.Drawing.Pen subintervalPen = new Pen(Color.FromArgb(255, 128, 128, 128));
        private int subIntervalSize = 1;

        /// <summary>
        /// FixedOrientation and FixedBase are only stored, copied and persisted by this class.
        /// </summary>
        private bool fixedOrientation = true;
        private bool fixedBase = true;
        #endregion
        #region Constructor
        public DisplayGrid()
        {}
        #endregion
        #region Properties
        #region Colours and Dimensions
        [Category("Layout"), Description("Base point of grid (Origin)")]
        public SPoint3D Base { get { return this.basePoint; } set { this.basePoint = value; } }

        [Category("Axes"), Description("Grid X Axis properties")]
        public AxisInfo XAxis { get { return this.xAxis; } set { this.xAxis = value; } }

        [Category("Axes"), Description("Grid Y Axis properties")]
        public AxisInfo YAxis { get { return this.yAxis; } set { this.yAxis = value; } }

        [Category("Subintervals"), Description("Number of subintervals in X direction")]
        public int XSubIntervals { get { return this.xSubIntervals; } set { this.xSubIntervals = value; } }

        [Category("Subintervals"), Description("Number of subintervals in Y direction")]
        public int YSubIntervals { get { return this.ySubIntervals; } set { this.ySubIntervals = value; } }

        [Browsable(false)]
        public System.Drawing.Pen SubintervalPen { get { return this.subintervalPen; } set { this.subintervalPen = value; } }

        [Category("Subintervals"), Description("Subinterval colour")]
        public System.Drawing.Color SubintervalColour { get { return this.subintervalPen.Color; } set { this.subintervalPen.Color = value; } }

        [Category("Subintervals"), Description("Size of subinterval crosses")]
        public int SubIntervalSize { get { return this.subIntervalSize; } set { this.subIntervalSize = value; } }
        #endregion
        #region Rules
        [Category("Axes"), Description("Is orientation fixed")]
        public bool FixedOrientation { get { return this.fixedOrientation; } set { this.fixedOrientation = value; } }

        [Category("Axes"), Description("Is base fixed")]
        public bool FixedBase { get { return this.fixedBase; } set { this.fixedBase = value; } }
        #endregion
        #endregion
        #region Copy/Assignment operations
        /// <summary>
        /// Copies rhs into this grid, and a null rhs leaves it unchanged. The axes are assigned in
        /// place, so AxisInfo references already taken from XAxis and YAxis stay attached to this
        /// grid, and the subinterval pen is cloned rather than shared.
        /// </summary>
        public void Assign(DisplayGrid rhs)
        {
            if (rhs != null)
            {
                this.basePoint = rhs.basePoint;
                this.xAxis.Assign(rhs.xAxis);
                this.yAxis.Assign(rhs.yAxis);
                this.subintervalPen = rhs.SubintervalPen.Clone() as Pen;
                this.SubIntervalSize = rhs.SubIntervalSize;
                this.XSubIntervals = rhs.XSubIntervals;
                this.YSubIntervals = rhs.YSubIntervals;
                this.fixedOrientation = rhs.fixedOrientation;
                this.fixedBase = rhs.fixedBase;
            }
        }
        #endregion
        #region IXmlPersistable Members
        /// <summary>
        /// Reads a coordinategrid element, and any other name throws SpatialVUException. Absent
        /// attributes default to a base of (0,0,0), one subinterval each way, a cross size of 1 and
        /// both fixed flags true.
        /// </summary>
        public void ReadXML(XmlNode xn)
        {
            if (xn.Name != XmlNodeName)
                throw new SpatialVUException("Expecting node "+XmlNodeName);

            basePoint.X = XmlHelper.AttributeDouble(xn, "X", 0);
            basePoint.Y = XmlHelper.AttributeDouble(xn, "Y", 0);
            basePoint.Z = XmlHelper.AttributeDouble(xn, "Z", 0);
            xSubIntervals = XmlHelper.AttributeInt(xn, "XSubIntervals", 1);
            ySubIntervals = XmlHelper.AttributeInt(xn, "YSubIntervals", 1);
            subIntervalSize = XmlHelper.AttributeInt(xn, "SubIntervalSize", 1);
            fixedOrientation = XmlHelper.AttributeBool(xn, "FixedOrientation", true);
            fixedBase = XmlHelper.AttributeBool(xn, "FixedBase", true);

            XmlNode xnp = xn.SelectSingleNode("subintervallinestyle");
            if( xnp == null )
            {
                subintervalPen = new Pen(System.Drawing.Color.Gray, 1);
            }
            else
            {
                subintervalPen = new Pen(Helpers.AttributeColor(xnp, "Colour", Color.FromArgb(255, 128, 128, 128)), XmlHelper.AttributeSingle(xnp, "Width", 1));
            }

            // Axes are matched by position: the first coordinategridAxis child is X and the second
            // is Y, the order WriteXML emits. A missing axis is replaced by a new default AxisInfo
            // rather than reset in place, so earlier references to the old axis no longer reach
            // the grid.
            XmlNodeList xnl = xn.SelectNodes(DisplayGrid.XmlNodeName+"Axis");
            if (xnl.Count > 0)
                xAxis.ReadXML(xnl[0]);
            else
                xAxis = new AxisInfo(new SPoint3D(1, 0, 0));

            if (xnl.Count > 1)
                yAxis.ReadXML(xnl[1]);
            else
                yAxis = new AxisInfo(new SPoint3D(0, 1, 0));
        }

        /// <summary>
        /// Emits the element ReadXML expects, with the booleans as "True" or "False" text, followed
        /// by the subinterval line style and then the X and Y axis elements.
        /// </summary>
        public void WriteXML(XmlWriter xw, bool serializeData = true)
        {
            xw.WriteStartElement("coordinategrid");

            XmlHelper.WriteAttribute(xw, "X", this.basePoint.X);
            XmlHelper.WriteAttribute(xw, "Y", this.basePoint.Y);
            XmlHelper.WriteAttribute(xw, "Z", this.basePoint.Z);
            XmlHelper.WriteAttribute(xw, "XSubIntervals", this.xSubIntervals);
            XmlHelper.WriteAttribute(xw, "YSubIntervals", this.ySubIntervals);
            XmlHelper.WriteAttribute(xw, "SubIntervalSize", this.subIntervalSize);
            XmlHelper.WriteAttribute(xw, "FixedOrientation", this.fixedOrientation.ToString());
            XmlHelper.WriteAttribute(xw, "FixedBase", fixedBase.ToString());

            xw.WriteStartElement("subintervallinestyle");
            xw.WriteAttributeString("Colour", Helpers.ColorToString(this.subintervalPen.Color));
            XmlHelper.WriteAttribute(xw, "Width", this.subintervalPen.Width);
            xw.WriteEndElement();

            this.xAxis.WriteXML(xw);
            this.yAxis.WriteXML(xw);
            xw.WriteEndElement();
        }

        /// <summary>
        /// Serializes the grid to an XML string through the same WriteXML path that FromString
        /// reverses.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            XmlWriter xw = XmlWriter.Create(sb);
            WriteXML(xw);
            // Closing flushes the buffered output into the StringBuilder; reading sb before this
            // point could return incomplete XML.
            xw.Close();
            return sb.ToString();
        }

        /// <summary>
        /// Parses st as a whole XML document and reads its root element, which must be
        /// coordinategrid; malformed text makes LoadXml throw XmlException.
        /// </summary>
        public void FromString(string st)
        {
            System.Xml.XmlDocument xd = new System.Xml.XmlDocument();
            xd.LoadXml(st);
            ReadXML(xd.DocumentElement);
        }
        #endregion
        #region Hooking
        /// <summary>
        /// Casts the ray from p along dir onto the grid plane and snaps the hit to the nearest
        /// subinterval point. If dir is nearly parallel to the plane it returns false with hookedPt
        /// set to SPoint3D.Null. If the axes give a degenerate basis it returns false with hookedPt
        /// left at the unsnapped intersection.
        /// </summary>
        public bool Hook(SPoint3D p, SPoint3D dir, out SPoint3D hookedPt)
        {
            // The product of the two axis vectors serves as the plane normal, and a den below
            // 0.001 in magnitude means the ray barely meets the plane.
            SPoint3D normal = (this.xAxis.Vector*this.yAxis.Vector);
            double den = dir.Dot(normal);
            if( Math.Abs(den) < 0.001 )
            {
                hookedPt = SPoint3D.Null;
                return false;
            }
            SPoint3D diff = (this.basePoint-p);
            // Ray–plane parameter t = ((base − p)·n)/(dir·n), so p + dir*t lies on the plane
            // through base; for example, base at the origin, n = (0,0,1), p = (0,0,5) and dir =
            // (0,0,−1) give t = −5/−1 = 5 and a hit at (0,0,0).
            double dist = ((diff).Dot(normal)) / den;
            hookedPt = (p+dir*dist);

            // dist2 expresses the hit's offset from base along clook in units of the Y vector, and
            // a near-zero denominator returns false.
            SPoint3D clook = this.xAxis.Vector*normal;
            diff = (this.yAxis.Vector);
            double den2 = diff.Dot(clook);
            if( Math.Abs(den2) < 0.001 )
            {
                return false;
            }
            diff = (hookedPt-this.basePoint);
            double dist2 = (diff).Dot(clook)/den2;

            // The same projection with the Y vector's product with the normal gives dist3, the
            // hit's coordinate in X-vector lengths.
            SPoint3D cnorm = this.yAxis.Vector*normal;
            diff = (this.xAxis.Vector);
            double den3 = diff.Dot(cnorm);
            if( Math.Abs(den3) < 0.001 )
            {
                return false;
            }
            diff = (hookedPt-this.basePoint);
            double dist3 = (diff).Dot(cnorm)/den3;
            
            // Rounds each coordinate to the nearest 1/n step. For example, dist3 = 1.37 with 4 X
            // subintervals gives round(5.48) = 5, which is 1.25 axis lengths, and with an X vector
            // of (2,0,0) that lands 2.5 units from base. Math.Round sends exact halves to the even
            // neighbour.
            double xsnap = Math.Round((dist3)*this.xSubIntervals)/this.xSubIntervals;
            double ysnap = Math.Round((dist2)*this.ySubIntervals)/this.ySubIntervals;
            // The snapped point is rebuilt from base and the scaled axis vectors, so it lies on
            // the grid plane.
            hookedPt = basePoint+this.xAxis.Vector*xsnap+this.yAxis.Vector*ysnap;
            return true;
        }
        #endregion
    }
}
