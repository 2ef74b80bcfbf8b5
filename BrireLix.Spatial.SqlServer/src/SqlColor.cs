/*
 * Wraps an SVUColor as a SQL Server CLR user-defined type whose serialized form is at most 4
 * bytes, and holds a table of named colour constants. Static factories such as FromInt, FromArgb,
 * FromRgb, FromName, FromString, Parse and Interpolate each call the matching SVUColor method and
 * wrap the result. Instance members read channels, names, distances and integer forms from
 * BaseObject. The named constants are SVUColor values, not SqlColor, so a caller wraps one with
 * new SqlColor(...) before using it as this type. Null, by contrast, always hands out the single
 * shared _Null instance.
 */
using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// MaxByteSize 4 means Write may emit at most 4 bytes, the size of one Int32 such as the value
    /// AsInt returns.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [Microsoft.SqlServer.Server.SqlUserDefinedType(Microsoft.SqlServer.Server.Format.UserDefined, MaxByteSize = 4)]
    public class SqlColor : IBinarySerialize, INullable
    {
        /// <summary>
        /// Public so FromColour, Interpolate and the distance methods can reach the inner colour of
        /// their arguments.
        /// </summary>
        public SVUColor BaseObject;
        /// <summary>
        /// SQL Server calls this parameterless constructor before Read when it loads a stored
        /// value; until then BaseObject keeps its default.
        /// </summary>
        public SqlColor() { }
        public SqlColor(SVUColor col) { BaseObject = col; }

        /// <summary>
        /// Empty uses the parameterless SVUColor constructor, while each of the other named
        /// constants passes a hexadecimal literal to SVUColor's constructor.
        /// </summary>
        public static readonly SVUColor Empty = new SVUColor();
        /// <summary>
        /// The literals go to SVUColor unchanged, and SVUColor decides how their bits map to
        /// channels, so read channels back through A, R, G and B. This literal has no U suffix, but
        /// C# still types it as uint because it exceeds int's range.
        /// </summary>
        public static readonly SVUColor AliceBlue = new SVUColor(0xFFF0F8FF);
        public static readonly SVUColor AntiqueWhite = new SVUColor(0xFFFAEBD7U);
        public static readonly SVUColor Aqua = new SVUColor(0xFF00FFFFU);
        public static readonly SVUColor Aquamarine = new SVUColor(0xFF7FFFD4U);
        public static readonly SVUColor Azure = new SVUColor(0xFFF0FFFFU);
        public static readonly SVUColor Beige = new SVUColor(0xFFF5F5DCU);
        public static readonly SVUColor Bisque = new SVUColor(0xFFFFE4C4U);
        public static readonly SVUColor Black = new SVUColor(0xFF000000U);
        public static readonly SVUColor BlanchedAlmond = new SVUColor(0xFFFFEBCDU);
        public static readonly SVUColor Blue = new SVUColor(0xFF0000FFU);
        public static readonly SVUColor BlueViolet = new SVUColor(0xFF8A2BE2U);
        public static readonly SVUColor Brown = new SVUColor(0xFFA52A2AU);
        public static readonly SVUColor BurlyWood = new SVUColor(0xFFDEB887U);
        public static readonly SVUColor CadetBlue = new SVUColor(0xFF5F9EA0U);
        public static readonly SVUColor Chartreuse = new SVUColor(0xFF7FFF00U);
        public static readonly SVUColor Chocolate = new SVUColor(0xFFD2691EU);
        public static readonly SVUColor Coral = new SVUColor(0xFFFF7F50U);
        public static readonly SVUColor CornflowerBlue = new SVUColor(0xFF6495EDU);
        public static readonly SVUColor Cornsilk = new SVUColor(0xFFFFF8DCU);
        public static readonly SVUColor Crimson = new SVUColor(0xFFDC143CU);
        /// <summary>
        /// Uses the same literal as Aqua, so the two fields hold equal values.
        /// </summary>
        public static readonly SVUColor Cyan = new SVUColor(0xFF00FFFFU);
        public static readonly SVUColor DarkBlue = new SVUColor(0xFF00008BU);
        public static readonly SVUColor DarkCyan = new SVUColor(0xFF008B8BU);
        public static readonly SVUColor DarkGoldenrod = new SVUColor(0xFFB8860BU);
        public static readonly SVUColor DarkGray = new SVUColor(0xFFA9A9A9U);
        public static readonly SVUColor DarkGreen = new SVUColor(0xFF006400U);
        public static readonly SVUColor DarkKhaki = new SVUColor(0xFFBDB76BU);
        public static readonly SVUColor DarkMagenta = new SVUColor(0xFF8B008BU);
        public static readonly SVUColor DarkOliveGreen = new SVUColor(0xFF556B2FU);
        public static readonly SVUColor DarkOrange = new SVUColor(0xFFFF8C00U);
        public static readonly SVUColor DarkOrchid = new SVUColor(0xFF9932CCU);
        public static readonly SVUColor DarkRed = new SVUColor(0xFF8B0000U);
        public static readonly SVUColor DarkSalmon = new SVUColor(0xFFE9967AU);
        public static readonly SVUColor DarkSeaGreen = new SVUColor(0xFF8FBC8FU);
        public static readonly SVUColor DarkSlateBlue = new SVUColor(0xFF483D8BU);
        public static readonly SVUColor DarkSlateGray = new SVUColor(0xFF2F4F4FU);
        public static readonly SVUColor DarkTurquoise = new SVUColor(0xFF00CED1U);
        public static readonly SVUColor DarkViolet = new SVUColor(0xFF9400D3U);
        public static readonly SVUColor DeepPink = new SVUColor(0xFFFF1493U);
        public static readonly SVUColor DeepSkyBlue = new SVUColor(0xFF00BFFFU);
        public static readonly SVUColor DimGray = new SVUColor(0xFF696969U);
        public static readonly SVUColor DodgerBlue = new SVUColor(0xFF1E90FFU);
        public static readonly SVUColor Firebrick = new SVUColor(0xFFB22222U);
        public static readonly SVUColor FloralWhite = new SVUColor(0xFFFFFAF0U);
        public static readonly SVUColor ForestGreen = new SVUColor(0xFF228B22U);
        public static readonly SVUColor Fuchsia = new SVUColor(0xFFFF00FFU);
        public static readonly SVUColor Gainsboro = new SVUColor(0xFFDCDCDCU);
        public static readonly SVUColor GhostWhite = new SVUColor(0xFFF8F8FFU);
        public static readonly SVUColor Gold = new SVUColor(0xFFFFD700U);
        public static readonly SVUColor Goldenrod = new SVUColor(0xFFDAA520U);
        public static readonly SVUColor Gray = new SVUColor(0xFF808080U);
        public static readonly SVUColor Green = new SVUColor(0xFF008000U);
        public static readonly SVUColor GreenYellow = new SVUColor(0xFFADFF2FU);
        public static readonly SVUColor Honeydew = new SVUColor(0xFFF0FFF0U);
        public static readonly SVUColor HotPink = new SVUColor(0xFFFF69B4U);
        public static readonly SVUColor IndianRed = new SVUColor(0xFFCD5C5CU);
        public static readonly SVUColor Indigo = new SVUColor(0xFF4B0082U);
        public static readonly SVUColor Ivory = new SVUColor(0xFFFFFFF0U);
        public static readonly SVUColor Khaki = new SVUColor(0xFFF0E68CU);
        public static readonly SVUColor Lavender = new SVUColor(0xFFE6E6FAU);
        public static readonly SVUColor LavenderBlush = new SVUColor(0xFFFFF0F5U);
        public static readonly SVUColor LawnGreen = new SVUColor(0xFF7CFC00U);
        public static readonly SVUColor LemonChiffon = new SVUColor(0xFFFFFACDU);
        public static readonly SVUColor LightBlue = new SVUColor(0xFFADD8E6U);
        public static readonly SVUColor LightCoral = new SVUColor(0xFFF08080U);
        public static readonly SVUColor LightCyan = new SVUColor(0xFFE0FFFFU);
        public static readonly SVUColor LightGoldenrodYellow = new SVUColor(0xFFFAFAD2U);
        public static readonly SVUColor LightGray = new SVUColor(0xFFD3D3D3U);
        public static readonly SVUColor LightGreen = new SVUColor(0xFF90EE90U);
        public static readonly SVUColor LightPink = new SVUColor(0xFFFFB6C1U);
        public static readonly SVUColor LightSalmon = new SVUColor(0xFFFFA07AU);
        public static readonly SVUColor LightSeaGreen = new SVUColor(0xFF20B2AAU);
        public static readonly SVUColor LightSkyBlue = new SVUColor(0xFF87CEFAU);
        public static readonly SVUColor LightSlateGray = new SVUColor(0xFF778899U);
        public static readonly SVUColor LightSteelBlue = new SVUColor(0xFFB0C4DEU);
        public static readonly SVUColor LightYellow = new SVUColor(0xFFFFFFE0U);
        public static readonly SVUColor Lime = new SVUColor(0xFF00FF00U);
        public static readonly SVUColor LimeGreen = new SVUColor(0xFF32CD32U);
        public static readonly SVUColor Linen = new SVUColor(0xFFFAF0E6U);
        /// <summary>
        /// Uses the same literal as Fuchsia, so the two fields hold equal values.
        /// </summary>
        public static readonly SVUColor Magenta = new SVUColor(0xFFFF00FFU);
        public static readonly SVUColor Maroon = new SVUColor(0xFF800000U);
        public static readonly SVUColor MediumAquamarine = new SVUColor(0xFF66CDAAU);
        public static readonly SVUColor MediumBlue = new SVUColor(0xFF0000CDU);
        public static readonly SVUColor MediumOrchid = new SVUColor(0xFFBA55D3U);
        public static readonly SVUColor MediumPurple = new SVUColor(0xFF9370DBU);
        public static readonly SVUColor MediumSeaGreen = new SVUColor(0xFF3CB371U);
        public static readonly SVUColor MediumSlateBlue = new SVUColor(0xFF7B68EEU);
        public static readonly SVUColor MediumSpringGreen = new SVUColor(0xFF00FA9AU);
        public static readonly SVUColor MediumTurquoise = new SVUColor(0xFF48D1CCU);
        public static readonly SVUColor MediumVioletRed = new SVUColor(0xFFC71585U);
        public static readonly SVUColor MidnightBlue = new SVUColor(0xFF191970U);
        public static readonly SVUColor MintCream = new SVUColor(0xFFF5FFFAU);
        public static readonly SVUColor MistyRose = new SVUColor(0xFFFFE4E1U);
        public static readonly SVUColor Moccasin = new SVUColor(0xFFFFE4B5U);
        public static readonly SVUColor NavajoWhite = new SVUColor(0xFFFFDEADU);
        public static readonly SVUColor Navy = new SVUColor(0xFF000080U);
        public static readonly SVUColor OldLace = new SVUColor(0xFFFDF5E6U);
        public static readonly SVUColor Olive = new SVUColor(0xFF808000U);
        public static readonly SVUColor OliveDrab = new SVUColor(0xFF6B8E23U);
        public static readonly SVUColor Orange = new SVUColor(0xFFFFA500U);
        public static readonly SVUColor OrangeRed = new SVUColor(0xFFFF4500U);
        public static readonly SVUColor Orchid = new SVUColor(0xFFDA70D6U);
        public static readonly SVUColor PaleGoldenrod = new SVUColor(0xFFEEE8AAU);
        public static readonly SVUColor PaleGreen = new SVUColor(0xFF98FB98U);
        public static readonly SVUColor PaleTurquoise = new SVUColor(0xFFAFEEEEU);
        public static readonly SVUColor PaleVioletRed = new SVUColor(0xFFDB7093U);
        public static readonly SVUColor PapayaWhip = new SVUColor(0xFFFFEFD5U);
        public static readonly SVUColor PeachPuff = new SVUColor(0xFFFFDAB9U);
        public static readonly SVUColor Peru = new SVUColor(0xFFCD853FU);
        public static readonly SVUColor Pink = new SVUColor(0xFFFFC0CBU);
        public static readonly SVUColor Plum = new SVUColor(0xFFDDA0DDU);
        public static readonly SVUColor PowderBlue = new SVUColor(0xFFB0E0E6U);
        public static readonly SVUColor Purple = new SVUColor(0xFF800080U);
        public static readonly SVUColor Red = new SVUColor(0xFFFF0000U);
        public static readonly SVUColor RosyBrown = new SVUColor(0xFFBC8F8FU);
        public static readonly SVUColor RoyalBlue = new SVUColor(0xFF4169E1U);
        public static readonly SVUColor SaddleBrown = new SVUColor(0xFF8B4513U);
        public static readonly SVUColor Salmon = new SVUColor(0xFFFA8072U);
        public static readonly SVUColor SandyBrown = new SVUColor(0xFFF4A460U);
        public static readonly SVUColor SeaGreen = new SVUColor(0xFF2E8B57U);
        public static readonly SVUColor SeaShell = new SVUColor(0xFFFFF5EEU);
        public static readonly SVUColor Sienna = new SVUColor(0xFFA0522DU);
        public static readonly SVUColor Silver = new SVUColor(0xFFC0C0C0U);
        public static readonly SVUColor SkyBlue = new SVUColor(0xFF87CEEBU);
        public static readonly SVUColor SlateBlue = new SVUColor(0xFF6A5ACDU);
        public static readonly SVUColor SlateGray = new SVUColor(0xFF708090U);
        public static readonly SVUColor Snow = new SVUColor(0xFFFFFAFAU);
        public static readonly SVUColor SpringGreen = new SVUColor(0xFF00FF7FU);
        public static readonly SVUColor SteelBlue = new SVUColor(0xFF4682B4U);
        public static readonly SVUColor Tan = new SVUColor(0xFFD2B48CU);
        public static readonly SVUColor Teal = new SVUColor(0xFF008080U);
        public static readonly SVUColor Thistle = new SVUColor(0xFFD8BFD8U);
        public static readonly SVUColor Tomato = new SVUColor(0xFFFF6347U);
        /// <summary>
        /// This literal has no U suffix and fits in int, so C# types it as int, unlike the uint
        /// literals around it.
        /// </summary>
        public static readonly SVUColor Transparent = new SVUColor(0x00FFFFFF);
        public static readonly SVUColor Turquoise = new SVUColor(0xFF40E0D0U);
        public static readonly SVUColor Violet = new SVUColor(0xFFEE82EEU);
        public static readonly SVUColor Wheat = new SVUColor(0xFFF5DEB3U);
        public static readonly SVUColor White = new SVUColor(0xFFFFFFFFU);
        public static readonly SVUColor WhiteSmoke = new SVUColor(0xFFF5F5F5U);
        public static readonly SVUColor Yellow = new SVUColor(0xFFFFFF00U);
        public static readonly SVUColor YellowGreen = new SVUColor(0xFF9ACD32U);
        /// <summary>
        /// Built once when the class is initialised, and the Null property returns this same object
        /// every time. Changing its BaseObject would therefore change the Null value that every
        /// caller sees.
        /// </summary>
        public static readonly SqlColor _Null = new SqlColor(SVUColor.Null);

        /// <summary>
        /// Takes a signed Int32, the same type that AsInt, ToArgb and the implicit conversion
        /// return, and hands it to the one-argument SVUColor.FromArgb.
        /// </summary>
        public static SqlColor FromInt(int val)
        {
            return new SqlColor(SVUColor.FromArgb(val));
        }
        /// <summary>
        /// Passes the alpha value together with the other colour's inner SVUColor to the
        /// two-argument SVUColor.FromArgb; a null color throws NullReferenceException when its
        /// BaseObject is read.
        /// </summary>
        public static SqlColor FromColour(int a, SqlColor color)
        {
            return new SqlColor(SVUColor.FromArgb(a, color.BaseObject));
        }

        /// <summary>
        /// Passes four ints to the four-argument SVUColor.FromArgb; FromRgb below uses the
        /// three-argument overload, which takes no alpha.
        /// </summary>
        public static SqlColor FromArgb(int a, int r, int g, int b)
        {
            return new SqlColor(SVUColor.FromArgb(a, r, g, b));
        }

        public static SqlColor FromRgb(int r, int g, int b)
        {
            return new SqlColor(SVUColor.FromArgb(r, g, b));
        }

        /// <summary>
        /// A, R, G and B each return one channel byte from BaseObject, so their values lie between
        /// 0 and 255.
        /// </summary>
        public byte A
        {
            get
            {
                return BaseObject.AlphaChannel;
            }
        }

        public byte R
        {
            get
            {
                return BaseObject.RedChannel;
            }
        }

        public byte G
        {
            get
            {
                return BaseObject.GreenChannel;
            }
        }

        public byte B
        {
            get
            {
                return BaseObject.BlueChannel;
            }
        }

        /// <summary>
        /// Lets a SqlColor stand wherever an Int32 is expected without a cast, and gives the same
        /// value as AsInt and ToArgb. A null SqlColor reference throws NullReferenceException here
        /// instead of converting.
        /// </summary>
        public static implicit operator Int32(SqlColor c)
        {
            return c.BaseObject.AsInt();
        }

        /// <summary>
        /// IsEmpty comes from BaseObject and is a different test from IsNull below, which SQL
        /// Server uses to detect NULL.
        /// </summary>
        public bool IsEmpty
        {
            get { return BaseObject.IsEmpty; }
        }

        public Int32 AsInt()
        {
            return BaseObject.AsInt();
        }

        /// <summary>
        /// Gives the same result as AsInt, because both call BaseObject.AsInt.
        /// </summary>
        public Int32 ToArgb()
        {
            return BaseObject.AsInt();
        }

        /// <summary>
        /// DistanceTo and ColordistanceTo below call two different SVUColor methods, so the result
        /// of one cannot be assumed to equal the other.
        /// </summary>
        public Int32 DistanceTo(SqlColor col)
        {
            return BaseObject.DistanceTo(col.BaseObject);
        }

        /// <summary>
        /// The Byte parameter limits opacity to 0 to 255 before it reaches SVUColor.ChangeOpacity,
        /// and the result comes back in a new SqlColor.
        /// </summary>
        public SqlColor ChangeOpacity(Byte opacity)
        {
            return new SqlColor(BaseObject.ChangeOpacity(opacity));
        }

        /// <summary>
        /// IsKnownColor, WebName and Name are read-only and forward straight to BaseObject;
        /// FromName is the static path that goes from a name to a colour.
        /// </summary>
        public bool IsKnownColor
        {
            get
            {
                return BaseObject.IsKnownColor;

            }
        }

        public string WebName
        {
            get
            {
                return BaseObject.WebName;
            }
        }

        public string Name
        {
            get
            {
                return BaseObject.Name;
            }
        }

        /// <summary>
        /// SQL Server uses ToString to turn the value into text and Parse to read it back, so
        /// BaseObject.ToString and SVUColor.Parse must accept each other's format for a round trip.
        /// </summary>
        public override string ToString()
        {
            return BaseObject.ToString();
        }

        /// <summary>
        /// FromString, FromName and Parse each call a different SVUColor method, so SVUColor sets
        /// the input format each one accepts.
        /// </summary>
        public static SqlColor FromString(string st)
        {
            return new SqlColor(SVUColor.FromString(st));
        }

        public static SqlColor FromName(string str)
        {
            return new SqlColor(SVUColor.FromName(str));
        }

        /// <summary>
        /// Passes from, to, valFrom, valTo and value to SVUColor.Interpolate in that order. With
        /// valFrom 0, valTo 10 and value 5, value sits halfway along the range, and SVUColor
        /// decides how the colour is blended from that.
        /// </summary>
        public static SqlColor Interpolate(SqlColor from, SqlColor to, double valFrom, double valTo, double value)
        {
            return new SqlColor(SVUColor.Interpolate(from.BaseObject, to.BaseObject, valFrom, valTo, value));
        }

        public Int32 ColordistanceTo(SqlColor other)
        {
            return BaseObject.ColordistanceTo(other.BaseObject);
        }

        /// <summary>
        /// SQL Server calls Read after the parameterless constructor when it loads a stored value,
        /// and Write when it saves one. Both hand the reader or writer straight to BaseObject,
        /// which must keep the data within the 4-byte MaxByteSize.
        /// </summary>
        public void Read(System.IO.BinaryReader r) { BaseObject.Read(r); }
        public void Write(System.IO.BinaryWriter w) { BaseObject.Write(w); }

        /// <summary>
        /// SQL Server reads this to detect NULL, and the answer comes only from BaseObject.IsNull.
        /// </summary>
        public Boolean IsNull
        {
            get { return BaseObject.IsNull; }
        }

        /// <summary>
        /// SQL Server calls this static Parse for string-to-type conversion, and the SqlString goes
        /// to SVUColor.Parse unchanged.
        /// </summary>
        public static SqlColor Parse(SqlString s)
        {
            return new SqlColor(SVUColor.Parse(s));
        }

        /// <summary>
        /// Returns the shared _Null rather than creating a new instance on each read as
        /// SqlBoundingBox.Null does; Browsable(false) keeps it out of property grids.
        /// </summary>
        [Browsable(false)]
        public static SqlColor Null { get { return _Null; } }
    }
}
