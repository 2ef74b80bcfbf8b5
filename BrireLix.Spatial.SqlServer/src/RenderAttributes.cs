/*
 * Holds one drawing style: a colour with alpha, line width, dash pattern settings, an optional
 * fill texture and a grid display style. It converts that style to and from two forms. One is a
 * fixed-order binary layout for IBinarySerialize. The other is a RenderAttributes XML element,
 * which ToString produces and Parse reads back. Transparency is not stored; it is worked out from
 * the colour's alpha channel. Clone copies every field, while the equality operators compare only
 * some of them.
 */
#region using

using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using System.Xml;

using static BrireLix.Spatial.SqlServer.GridZ;

#endregion

namespace BrireLix.Spatial.SqlServer {
    /// <summary>
    ///     Renderattributes summary
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class RenderAttributes : IBinarySerialize, INullable {
        #region Public Static / Const Fields

        /// <summary>
        /// Shared instance returned by Null. The properties are settable, so any change made
        /// through it is seen by every holder; the same applies to Default.
        /// </summary>
        private static readonly RenderAttributes _Null = new RenderAttributes();

        /// <summary>
        ///     Default attributes
        /// </summary>
        public static readonly RenderAttributes Default = new RenderAttributes();

        #endregion

        #region Instance Fields

        private SVUColor _Colour;
        private float _Width;
        /// <summary>
        /// Declared as object, but only a byte[] survives Write/Read and WriteXML/ReadXML; any
        /// other object is written as absent and comes back as null.
        /// </summary>
        private object _Texture;

        /// <summary>
        /// Initializers run before either constructor body. Both constructors therefore start with
        /// pattern scale 1, a solid pattern, dash and space lengths of 1 and the Blocks grid style.
        /// </summary>
        private float _PatternScale = 1.0f;
        private LinePattern _Pattern = LinePattern.Solid;
        private float _DashLength = 1.0f;
        private float _LineSpaceLength = 1.0f;
        private GridZ.PresentationStyles _GridDisplay = GridZ.PresentationStyles.Blocks;

        #endregion

        #region Constructors

        /// <summary>
        ///     Default constructor
        /// </summary>
        public RenderAttributes() {
            _Colour = SVUColor.Gray;
            _Width = 0;
        }

        /// <summary>
        ///     Constructor for colored render attributes
        /// </summary>
        /// <param name="colour">Colour for rendering</param>
        /// <param name="width">Line width default 0 (minimum width)</param>
        public RenderAttributes(SVUColor colour, float width = 0f) {
            _Colour = colour;
            _Width = width;
        }

        #endregion

        #region Public Properties

        #region Colour

        /// <summary>
        ///     Get/Set transparency 0 - 1 0 Opaque
        /// </summary>
        [Category("Colour")]
        [Description("Transparency, 0 Opaque, 1 fully transparent")]
        public float Transparency {
            // Maps alpha to transparency, where 0 is opaque: alpha 255 gives 0, and alpha 51 gives
            // 1 - 0.2 = 0.8.
            get => 1 - (_Colour.AlphaChannel / 255.0f);
            // Expects a value from 0 to 1 and truncates toward zero: 0.5 gives (byte)127.5 = 127,
            // so reading it back gives about 0.502 rather than exactly 0.5.
            set => _Colour.AlphaChannel = (byte)(255 * (1 - value));
        }

        /// <summary>
        ///     Gets/Sets the colour attribute
        /// </summary>
        [Category("Colour")]
        [Description("Colour for rendering")]
        public SVUColor Colour {
            get => _Colour;
            set => _Colour = value;
        }

        #endregion

        #region Line

        /// <summary>
        ///     Gets/Sets the Pattern Scale property
        /// </summary>
        [Category("Line")]
        [Description("Scale applied to rendered lines")]
        public float PatternScale {
            get => _PatternScale;
            set => _PatternScale = value;
        }

        /// <summary>
        ///     Gets/Sets the Width property
        /// </summary>
        /// <value>The width.</value>
        [Category("Line")]
        [Description("Line width")]
        public float Width {
            get => _Width;
            set => _Width = value;
        }

        /// <summary>
        ///     Gets/Sets the Pattern property
        /// </summary>
        [Category("Line")]
        [Description("Line pattern")]
        public LinePattern Pattern {
            get => _Pattern;
            set => _Pattern = value;
        }

        /// <summary>
        ///     Gets/Sets the Dash Length property
        /// </summary>
        [Category("Line")]
        [Description("Length of line dashes")]
        public float DashLength {
            get => _DashLength;
            set => _DashLength = value;
        }

        /// <summary>
        ///     Gets/Sets the Line Space Length property
        /// </summary>
        [Category("Line")]
        [Description("Length of line spaces")]
        public float LineSpaceLength {
            get => _LineSpaceLength;
            set => _LineSpaceLength = value;
        }

        #endregion

        #region Fill

        /// <summary>
        ///     Gets/Set the renderable texture
        /// </summary>
        [Category("Fill")]
        [Description("Fill texture")]
        public object Texture {
            get => _Texture;
            set => _Texture = value;
        }

        #endregion

        #region Grid

        /// <summary>
        ///     Gets/Sets the GridDisplay property
        /// </summary>
        /// <value>The grid display style.</value>
        [Category("Grid")]
        [Description("Grid Display Style")]
        public GridZ.PresentationStyles GridDisplay {
            get => _GridDisplay;
            set => _GridDisplay = value;
        }

        #endregion

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Clones a RenderAttributes object
        /// </summary>
        /// <returns>A new instance that is a shallow copy of this one</returns>
        public RenderAttributes Clone() {
            // The object initializer can set private fields because it runs inside the class. The
            // Texture reference is shared, so editing the bytes of one instance's array changes
            // the other's.
            return new RenderAttributes {
                _DashLength = _DashLength,
                _LineSpaceLength = _LineSpaceLength,
                _Colour = _Colour,
                _Pattern = _Pattern,
                _PatternScale = _PatternScale,
                _Texture = _Texture,
                _Width = _Width,
                _GridDisplay = _GridDisplay
            };
        }

        public static bool operator ==(RenderAttributes lhs, RenderAttributes rhs) {
            // The casts to object make these null checks use reference comparison and not this
            // operator, which would otherwise recurse. Two nulls are equal, and one null is
            // unequal.
            if ((object)lhs == null) {
                if ((object)rhs == null) {
                    return true;
                }

                return false;
            }

            if ((object)rhs == null) {
                return false;
            }

            // Colour is compared as its int value. DashLength, PatternScale and GridDisplay are
            // not compared, so instances that differ only in those are equal. Texture uses object
            // ==, so two distinct arrays with the same bytes are unequal.
            return (int)lhs._Colour == (int)rhs._Colour
                   && lhs.LineSpaceLength == rhs.LineSpaceLength
                   && lhs.Pattern == rhs.Pattern
                   && (lhs.Texture == rhs.Texture)
                   && lhs.Transparency == rhs.Transparency
                   && lhs.Width == rhs.Width;
        }

        public static bool operator !=(RenderAttributes lhs, RenderAttributes rhs) {
            return !(lhs == rhs);
        }

        #endregion

        #region Implementation of IBinarySerialize

        /// <summary>
        /// Must read in exactly the order Write writes: colour, dash, grid, line space, pattern,
        /// pattern scale, width, then a length-prefixed texture. Changing one method means changing
        /// the other.
        /// </summary>
        public void Read(BinaryReader r) {
            _Colour.Read(r);
            _DashLength = r.ReadSingle();
            _GridDisplay = (PresentationStyles)r.ReadInt32();
            _LineSpaceLength = r.ReadSingle();
            _Pattern = (LinePattern)r.ReadInt32();
            _PatternScale = r.ReadSingle();
            _Width = r.ReadSingle();
            // A length of 0 stands for no texture. An empty byte[] written by Write therefore
            // reads back as null, not as an empty array.
            int bytes = r.ReadInt32();
            if (bytes == 0) {
                _Texture = null;
            } else {
                _Texture = r.ReadBytes(bytes);
            }
        }

        public void Write(BinaryWriter w) {
            w.Write((int)_Colour);
            w.Write(_DashLength);
            w.Write((int)_GridDisplay);
            w.Write(_LineSpaceLength);
            w.Write((int)_Pattern);
            w.Write(_PatternScale);
            w.Write(_Width);
            // The as-cast yields null for anything that is not a byte[], so such a texture is
            // written as length 0.
            byte[] bytes = _Texture as byte[];
            if (bytes == null) {
                w.Write(0);
            } else {
                w.Write(bytes.Length);
                w.Write(bytes);
            }
        }

        #endregion

        #region SqlType requirements

        public static RenderAttributes Null => _Null;

        /// <summary>
        /// True only when the colour is empty and width, dash length, space length and pattern
        /// scale are all exactly 0. Pattern, grid style and texture play no part.
        /// </summary>
        public bool IsNull =>
            _Colour.IsEmpty && _Width == 0.0f && _DashLength == 0.0f && _LineSpaceLength == 0.0f &&
            _PatternScale == 0.0f;

        #endregion

        #region xml serialization

        /// <summary>
        /// The element and attribute names must match those ReadXML looks up. The Texture child is
        /// written only for a byte[] texture, as base64.
        /// </summary>
        public void WriteXML(XmlWriter xw) {
            xw.WriteStartElement("RenderAttributes");
            xw.WriteAttributeString("Color", _Colour.ToString());
            xw.WriteAttributeString("DashLength", _DashLength.ToString());
            xw.WriteAttributeString("GridDisplay", _GridDisplay.ToString());
            xw.WriteAttributeString("LineSpaceLength", _LineSpaceLength.ToString());
            xw.WriteAttributeString("Pattern", _Pattern.ToString());
            xw.WriteAttributeString("PatternScale", _PatternScale.ToString());
            xw.WriteAttributeString("Width", _Width.ToString());
            if (_Texture is byte[] bytes) {
                xw.WriteStartElement("Texture");
                xw.WriteBase64(bytes, 0, bytes.Length);
                xw.WriteEndElement();
            }

            xw.WriteEndElement();
        }

        public void ReadXML(XmlNode xn) {
            // Takes the RenderAttributes element itself, not a wrapper.
            // RenderAttributesSet.ReadXML selects paths such as Source/RenderAttributes for this
            // reason.
            if (xn.Name != "RenderAttributes") {
                throw new SpatialVUException("Expected a RenderAttributes Xml node");
            }

            // Missing attributes take these defaults, which differ from the constructor's: Black
            // rather than Gray, width 1 rather than 0, and the Image grid style rather than
            // Blocks.
            this._Colour = SVUColor.FromString(XmlHelper.Attribute(xn, "Color", "Black"));
            this._DashLength = XmlHelper.AttributeSingle(xn, "DashLength", 1);
            // Enum.Parse is case-sensitive and throws ArgumentException for a name that is not a
            // member of the enum.
            this._GridDisplay = (PresentationStyles)Enum.Parse(typeof(PresentationStyles),
                XmlHelper.Attribute(xn, "GridDisplay", "Image"));
            this._DashLength = XmlHelper.AttributeSingle(xn, "DashLength", 1);
            this._LineSpaceLength = XmlHelper.AttributeSingle(xn, "LineSpaceLength", 1);
            this._Pattern = (LinePattern)Enum.Parse(typeof(LinePattern), XmlHelper.Attribute(xn, "Pattern", "Solid"));
            this._PatternScale = XmlHelper.AttributeSingle(xn, "PatternScale", 1);
            this._Width = XmlHelper.AttributeSingle(xn, "Width", 1);
            // Cleared first, so a reused instance does not keep an earlier texture when the
            // element has no Texture child.
            this._Texture = null;
            if (!xn.HasChildNodes) {
                return;
            }

            // Decoded chunks are gathered in a memory stream, so a texture of any size is joined
            // into one array.
            XmlNodeReader reader = new XmlNodeReader(xn);
            MemoryStream ms = new MemoryStream();
            BinaryWriter bwms = new BinaryWriter(ms);
            byte[] buffer = new byte[32768];
            // Moves the reader onto the RenderAttributes element, then onto its Texture child;
            // ReadElementContentAsBase64 then reads that element's content in chunks of 32768
            // bytes until it returns 0.
            reader.Read();
            reader.ReadToDescendant("Texture");
            int bytes;
            while ((bytes = reader.ReadElementContentAsBase64(buffer, 0, buffer.Length)) > 0) {
                bwms.Write(buffer, 0, bytes);
            }

            // An empty Texture element leaves _Texture null, the same as the zero-length case in
            // Read.
            if (ms.Length > 0) {
                _Texture = ms.ToArray();
            }
        }

        public override string ToString() {
            StringBuilder sb = new StringBuilder();
            // Close flushes the writer into sb; reading sb before Close could return text that is
            // not yet complete.
            XmlWriter xw = XmlWriter.Create(sb);
            WriteXML(xw);
            xw.Close();
            return sb.ToString();
        }

        /// <summary>
        /// SqlString.Value throws SqlNullValueException for a SQL NULL. The new instance is filled
        /// by ReadXML, so absent attributes get ReadXML's defaults and not the constructor's.
        /// </summary>
        public static RenderAttributes Parse(SqlString s) {
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(s.Value);
            RenderAttributes result = new RenderAttributes();
            result.ReadXML(xd.DocumentElement);
            return result;
        }

        #endregion
    }
}
