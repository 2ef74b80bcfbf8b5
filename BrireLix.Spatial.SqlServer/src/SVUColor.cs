/*
 * Represents a colour as one 32-bit unsigned value, with alpha, red, green and blue bytes packed
 * from high to low, and converts it to and from integers, names, hex text and comma lists. The
 * named colour fields initialise first. The two dictionaries and two lists declared after them
 * copy those values, and Name, ToString, IsKnownColor, FromString and FromName read the
 * dictionaries afterwards. Every channel property, constructor and integer conversion reads or
 * writes the same packed field, so a packed value of zero is at once Empty, _Null and the result
 * of unreadable text. Read and Write move that field as four bytes, and Interpolate and
 * GetUniqueContrastColor build new colours from per-channel values.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.ComponentModel;

namespace BrireLix.Spatial.SqlServer
{
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public partial struct SVUColor : IBinarySerialize, INullable
    {
        /// <summary>
        /// Holds the whole colour: alpha in bits 24 to 31, red in 16 to 23, green in 8 to 15 and
        /// blue in 0 to 7. Example: opaque red is 0xFFFF0000. Every member here reads or writes
        /// this one number, so IsNull, IsEmpty, Read, Write and the dictionary keys all depend on
        /// it, and a default instance holds 0.
        /// </summary>
        uint _Value;
        /// <summary>
        /// Each argument is expected in 0 to 255. Larger or negative values spill into neighbouring
        /// channels through the shifts and the OR, for example r = 256 sets the lowest alpha bit.
        /// </summary>
        public SVUColor(int a, int r, int g, int b)
        {
            // Worked example: a 255, r 16, g 32, b 48 gives 0xFF102030. With a at 128 or more, a
            // << 24 sets the int's sign bit and goes negative. In the default unchecked context
            // the cast to uint keeps that bit pattern, so the alpha byte comes through intact. A
            // negative channel such as g = -1 shifts in ones and turns every bit from green upward
            // to 1, so red and alpha become 255 too.
            this._Value = (uint)((a << 24) | (r << 16) | (g << 8) | b);
        }
        /// <summary>
        /// Always opaque. The same 0 to 255 range applies to each channel.
        /// </summary>
        public SVUColor(int r, int g, int b)
        {
            // 0xFF000000 is a uint while the shifted channels are int, so C# widens the OR to long
            // and the cast keeps its low 32 bits. An OR can only set bits, so alpha stays 255
            // whatever r, g and b hold. Example: r 255, g 0, b 0 gives 0xFFFF0000, equal to Red.
            this._Value = (uint)(0xFF000000 | (r << 16) | (g << 8) | b);
        }
        /// <summary>
        /// Copies the colour and replaces only alpha. a is truncated to its low byte, so 256
        /// becomes 0.
        /// </summary>
        public SVUColor(int a, SVUColor color)
        {
            // A struct constructor must assign every field before it calls a member on this.
            // Copying the source value first meets that rule and lets the AlphaChannel setter
            // below replace only the top byte. Example: a 128 with Red, 0xFFFF0000, gives
            // 0x80FF0000.
            this._Value = color._Value;
            AlphaChannel = (byte)a;
        }
        /// <summary>
        /// Stores the bits unchanged, so any uint is accepted and 0 builds a null colour. Every
        /// named colour field from AliceBlue to YellowGreen is built through this overload.
        /// </summary>
        public SVUColor(uint val)
        {
            this._Value = val;
        }
        /// <summary>
        /// The bits are reinterpreted unchanged, so a negative int carries alpha 0x80 or above.
        /// Example: -1 is opaque white.
        /// </summary>
        public SVUColor(int val)
        {
            this._Value = (uint)val; 
        }
        /// <summary>
        /// Zero in every channel. IsEmpty and IsNull both report it.
        /// </summary>
        public static readonly SVUColor Empty = new SVUColor();
        /// <summary>
        /// Some entries use a hex literal and others parse a hex string with HexNumber style. Both
        /// forms yield the same packed ARGB bits, with a leading FF giving alpha 255. The parsing
        /// runs once during type initialisation, so a malformed string here would make every use of
        /// the type fail with TypeInitializationException.
        /// </summary>
        public static readonly SVUColor AliceBlue = new SVUColor(0xFFF0F8FF);
        public static readonly SVUColor AntiqueWhite = new SVUColor(uint.Parse("FFFAEBD7", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Aqua = new SVUColor(0xFF00FFFF);
        public static readonly SVUColor Aquamarine = new SVUColor(uint.Parse("FF7FFFD4", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Azure = new SVUColor(uint.Parse("FFF0FFFF", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Beige = new SVUColor(uint.Parse("FFF5F5DC", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Bisque = new SVUColor(uint.Parse("FFFFE4C4", System.Globalization.NumberStyles.HexNumber));
        /// <summary>
        /// Opaque black packs to 0xFF000000, not 0. Unlike transparent black it is therefore
        /// neither null nor empty, and ToString prints its name.
        /// </summary>
        public static readonly SVUColor Black = new SVUColor(0xFF000000);
        public static readonly SVUColor BlanchedAlmond = new SVUColor(uint.Parse("FFFFEBCD", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Blue = new SVUColor(uint.Parse("FF0000FF", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor BlueViolet = new SVUColor(uint.Parse("FF8A2BE2", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Brown = new SVUColor(0xFFA52A2A);
        public static readonly SVUColor BurlyWood = new SVUColor(uint.Parse("FFDEB887", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor CadetBlue = new SVUColor(uint.Parse("FF5F9EA0", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Chartreuse = new SVUColor(uint.Parse("FF7FFF00", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Chocolate = new SVUColor(uint.Parse("FFD2691E", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Coral = new SVUColor(uint.Parse("FFFF7F50", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor CornflowerBlue = new SVUColor(uint.Parse("FF6495ED", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Cornsilk = new SVUColor(uint.Parse("FFFFF8DC", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Crimson = new SVUColor(uint.Parse("FFDC143C", System.Globalization.NumberStyles.HexNumber));
        /// <summary>
        /// Cyan holds the same packed value as Aqua, so the two fields are equal. Every value-based
        /// member, including IsKnownColor, Name, the dictionaries and both distance methods, treats
        /// them as one colour.
        /// </summary>
        public static readonly SVUColor Cyan = new SVUColor(uint.Parse("FF00FFFF", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor DarkBlue = new SVUColor(uint.Parse("FF00008B", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor DarkCyan = new SVUColor(uint.Parse("FF008B8B", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor DarkGoldenrod = new SVUColor(uint.Parse("FFB8860B", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor DarkGray = new SVUColor(uint.Parse("FFA9A9A9", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor DarkGreen = new SVUColor(uint.Parse("FF006400", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor DarkKhaki = new SVUColor(uint.Parse("FFBDB76B", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor DarkMagenta = new SVUColor(uint.Parse("FF8B008B", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor DarkOliveGreen = new SVUColor(uint.Parse("FF556B2F", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor DarkOrange = new SVUColor(uint.Parse("FFFF8C00", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor DarkOrchid = new SVUColor(uint.Parse("FF9932CC", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor DarkRed = new SVUColor(uint.Parse("FF8B0000", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor DarkSalmon = new SVUColor(uint.Parse("FFE9967A", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor DarkSeaGreen = new SVUColor(uint.Parse("FF8FBC8B", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor DarkSlateBlue = new SVUColor(uint.Parse("FF483D8B", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor DarkSlateGray = new SVUColor(uint.Parse("FF2F4F4F", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor DarkTurquoise = new SVUColor(uint.Parse("FF00CED1", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor DarkViolet = new SVUColor(uint.Parse("FF9400D3", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor DeepPink = new SVUColor(uint.Parse("FFFF1493", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor DeepSkyBlue = new SVUColor(uint.Parse("FF00BFFF", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor DimGray = new SVUColor(uint.Parse("FF696969", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor DodgerBlue = new SVUColor(uint.Parse("FF1E90FF", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Firebrick = new SVUColor(uint.Parse("FFB22222", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor FloralWhite = new SVUColor(uint.Parse("FFFFFAF0", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor ForestGreen = new SVUColor(uint.Parse("FF228B22", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Fuchsia = new SVUColor(uint.Parse("FFFF00FF", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Gainsboro = new SVUColor(uint.Parse("FFDCDCDC", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor GhostWhite = new SVUColor(uint.Parse("FFF8F8FF", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Gold = new SVUColor(uint.Parse("FFFFD700", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Goldenrod = new SVUColor(uint.Parse("FFDAA520", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Gray = new SVUColor(uint.Parse("FF808080", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Green = new SVUColor(uint.Parse("FF008000", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor GreenYellow = new SVUColor(uint.Parse("FFADFF2F", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Honeydew = new SVUColor(uint.Parse("FFF0FFF0", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor HotPink = new SVUColor(uint.Parse("FFFF69B4", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor IndianRed = new SVUColor(uint.Parse("FFCD5C5C", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Indigo = new SVUColor(uint.Parse("FF4B0082", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Ivory = new SVUColor(uint.Parse("FFFFFFF0", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Khaki = new SVUColor(uint.Parse("FFF0E68C", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Lavender = new SVUColor(uint.Parse("FFE6E6FA", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor LavenderBlush = new SVUColor(uint.Parse("FFFFF0F5", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor LawnGreen = new SVUColor(uint.Parse("FF7CFC00", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor LemonChiffon = new SVUColor(uint.Parse("FFFFFACD", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor LightBlue = new SVUColor(uint.Parse("FFADD8E6", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor LightCoral = new SVUColor(uint.Parse("FFF08080", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor LightCyan = new SVUColor(uint.Parse("FFE0FFFF", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor LightGoldenrodYellow = new SVUColor(uint.Parse("FFFAFAD2", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor LightGray = new SVUColor(uint.Parse("FFD3D3D3", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor LightGreen = new SVUColor(uint.Parse("FF90EE90", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor LightPink = new SVUColor(uint.Parse("FFFFB6C1", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor LightSalmon = new SVUColor(uint.Parse("FFFFA07A", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor LightSeaGreen = new SVUColor(uint.Parse("FF20B2AA", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor LightSkyBlue = new SVUColor(uint.Parse("FF87CEFA", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor LightSlateGray = new SVUColor(uint.Parse("FF778899", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor LightSteelBlue = new SVUColor(uint.Parse("FFB0C4DE", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor LightYellow = new SVUColor(uint.Parse("FFFFFFE0", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Lime = new SVUColor(uint.Parse("FF00FF00", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor LimeGreen = new SVUColor(uint.Parse("FF32CD32", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Linen = new SVUColor(uint.Parse("FFFAF0E6", System.Globalization.NumberStyles.HexNumber));
        /// <summary>
        /// Magenta holds the same packed value as Fuchsia, so the same merging applies to this pair
        /// as to Aqua and Cyan.
        /// </summary>
        public static readonly SVUColor Magenta = new SVUColor(uint.Parse("FFFF00FF", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Maroon = new SVUColor(uint.Parse("FF800000", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor MediumAquamarine = new SVUColor(uint.Parse("FF66CDAA", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor MediumBlue = new SVUColor(uint.Parse("FF0000CD", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor MediumOrchid = new SVUColor(uint.Parse("FFBA55D3", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor MediumPurple = new SVUColor(uint.Parse("FF9370DB", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor MediumSeaGreen = new SVUColor(uint.Parse("FF3CB371", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor MediumSlateBlue = new SVUColor(uint.Parse("FF7B68EE", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor MediumSpringGreen = new SVUColor(uint.Parse("FF00FA9A", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor MediumTurquoise = new SVUColor(uint.Parse("FF48D1CC", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor MediumVioletRed = new SVUColor(uint.Parse("FFC71585", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor MidnightBlue = new SVUColor(uint.Parse("FF191970", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor MintCream = new SVUColor(uint.Parse("FFF5FFFA", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor MistyRose = new SVUColor(uint.Parse("FFFFE4E1", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Moccasin = new SVUColor(uint.Parse("FFFFE4B5", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor NavajoWhite = new SVUColor(uint.Parse("FFFFDEAD", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Navy = new SVUColor(uint.Parse("FF000080", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor OldLace = new SVUColor(uint.Parse("FFFDF5E6", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Olive = new SVUColor(uint.Parse("FF808000", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor OliveDrab = new SVUColor(uint.Parse("FF6B8E23", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Orange = new SVUColor(uint.Parse("FFFFA500", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor OrangeRed = new SVUColor(uint.Parse("FFFF4500", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Orchid = new SVUColor(uint.Parse("FFDA70D6", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor PaleGoldenrod = new SVUColor(uint.Parse("FFEEE8AA", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor PaleGreen = new SVUColor(uint.Parse("FF98FB98", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor PaleTurquoise = new SVUColor(uint.Parse("FFAFEEEE", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor PaleVioletRed = new SVUColor(uint.Parse("FFDB7093", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor PapayaWhip = new SVUColor(uint.Parse("FFFFEFD5", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor PeachPuff = new SVUColor(uint.Parse("FFFFDAB9", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Peru = new SVUColor(uint.Parse("FFCD853F", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Pink = new SVUColor(uint.Parse("FFFFC0CB", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Plum = new SVUColor(uint.Parse("FFDDA0DD", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor PowderBlue = new SVUColor(uint.Parse("FFB0E0E6", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Purple = new SVUColor(uint.Parse("FF800080", System.Globalization.NumberStyles.HexNumber));
        /// <summary>
        /// Red packs to 0xFFFF0000. ToArgb turns it into -65536, and WebName prints "#FFFF0000".
        /// </summary>
        public static readonly SVUColor Red = new SVUColor(0xFFFF0000);
        public static readonly SVUColor RosyBrown = new SVUColor(uint.Parse("FFBC8F8F", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor RoyalBlue = new SVUColor(uint.Parse("FF4169E1", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor SaddleBrown = new SVUColor(uint.Parse("FF8B4513", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Salmon = new SVUColor(uint.Parse("FFFA8072", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor SandyBrown = new SVUColor(uint.Parse("FFF4A460", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor SeaGreen = new SVUColor(uint.Parse("FF2E8B57", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor SeaShell = new SVUColor(uint.Parse("FFFFF5EE", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Sienna = new SVUColor(uint.Parse("FFA0522D", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Silver = new SVUColor(uint.Parse("FFC0C0C0", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor SkyBlue = new SVUColor(uint.Parse("FF87CEEB", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor SlateBlue = new SVUColor(uint.Parse("FF6A5ACD", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor SlateGray = new SVUColor(uint.Parse("FF708090", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Snow = new SVUColor(uint.Parse("FFFFFAFA", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor SpringGreen = new SVUColor(uint.Parse("FF00FF7F", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor SteelBlue = new SVUColor(uint.Parse("FF4682B4", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Tan = new SVUColor(uint.Parse("FFD2B48C", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Teal = new SVUColor(uint.Parse("FF008080", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Thistle = new SVUColor(uint.Parse("FFD8BFD8", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Tomato = new SVUColor(uint.Parse("FFFF6347", System.Globalization.NumberStyles.HexNumber));
        /// <summary>
        /// White with alpha 0 is distinct from the zero value, so it is not null.
        /// </summary>
        public static readonly SVUColor Transparent = new SVUColor(uint.Parse("00FFFFFF", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Turquoise = new SVUColor(uint.Parse("FF40E0D0", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Violet = new SVUColor(uint.Parse("FFEE82EE", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Wheat = new SVUColor(uint.Parse("FFF5DEB3", System.Globalization.NumberStyles.HexNumber));
        /// <summary>
        /// White is 0xFFFFFFFF, the largest uint, which AsInt and the implicit int conversion turn
        /// into -1.
        /// </summary>
        public static readonly SVUColor White = new SVUColor(uint.Parse("FFFFFFFF", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor WhiteSmoke = new SVUColor(uint.Parse("FFF5F5F5", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor Yellow = new SVUColor(uint.Parse("FFFFFF00", System.Globalization.NumberStyles.HexNumber));
        public static readonly SVUColor YellowGreen = new SVUColor(uint.Parse("FF9ACD32", System.Globalization.NumberStyles.HexNumber));

        /// <summary>
        /// These maps read the named colour fields when the type initialises, so they must stay
        /// below the colour declarations. Moving them above would fill them with zero-valued
        /// colours.
        /// </summary>
        static readonly Dictionary<SVUColor, string> valueToName = BuildValueToNameMap();
        /// <summary>
        /// FromString and FromName consult this map. Its keys include spaced spellings as well as
        /// joined ones. Any further matching between spellings is decided by the comparer passed in
        /// BuildNameToValueMap, not by this declaration.
        /// </summary>
        static readonly Dictionary<string, SVUColor> nameToValue = BuildNameToValueMap();

        /// <summary>
        /// Both lists hold copies of the named colour fields, so they must be declared after those
        /// fields; static fields initialise in text order and an earlier position would capture
        /// zero values.
        /// </summary>
        static readonly IList<SVUColor> uniqueColours = BuildUniqueColourList();
        /// <summary>
        /// UniqueColours and BoldColours return these List instances directly. A caller that adds,
        /// removes or reorders entries through the returned IList changes what every later caller
        /// sees for the rest of the process.
        /// </summary>
        static readonly IList<SVUColor> boldColours = BuildBoldColourList();

        /// <summary>
        /// Same value as Empty. The Null property returns this, and IsNull treats it as null.
        /// </summary>
        public static readonly SVUColor _Null = new SVUColor();

        /// <summary>
        /// Pairs with ToArgb and AsInt: FromArgb(c.ToArgb()) rebuilds c exactly, because both
        /// directions reinterpret the same 32 bits. Example: -65536 gives 0xFFFF0000, opaque red.
        /// </summary>
        public static SVUColor FromArgb(int val)
        {
            return new SVUColor(val);
        }
        /// <summary>
        /// Works like ChangeOpacity on color but takes an int. Only the low byte of a is kept, so
        /// 300 gives alpha 44.
        /// </summary>
        public static SVUColor FromArgb(int a, SVUColor color)
        {
            return new SVUColor(a, color);
        }
        /// <summary>
        /// Forwards to the four-argument constructor unchanged, so values outside 0 to 255 spill
        /// between channels in the same way.
        /// </summary>
        public static SVUColor FromArgb(int a, int r, int g, int b)
        {
            return new SVUColor(a, r, g, b);
        }
        public static SVUColor FromArgb(int r, int g, int b)
        {
            // Passes alpha 255 to the four-argument constructor, so for channels within 0 to 255
            // the result equals new SVUColor(r, g, b). Example: FromArgb(0, 128, 0) gives
            // 0xFF008000, which equals Green.
            return new SVUColor(255, r, g, b);
        }
        // The channels under the short names that the XML writer and other parts read.
        public byte A { get { return AlphaChannel; } }
        public byte R { get { return RedChannel; } }
        public byte G { get { return GreenChannel; } }
        public byte B { get { return BlueChannel; } }
        /// <summary>
        /// The struct is copied on assignment, so setting a channel changes only the variable it is
        /// called on. FromString builds its result this way, by editing its local ret.
        /// </summary>
        public byte AlphaChannel
        {
            get
            {
                // Shifting a uint right fills with zeros, so the top byte lands in the low eight
                // bits with no mask needed. Example: 0x80102030 gives 128.
                return (byte)(_Value >> 24);
            }
            set
            {
                // The byte is widened to int before shifting, and the mask keeps the other three
                // channels intact.
                _Value = (_Value & 0x00FFFFFF) | (uint)(value << 24);
            }
        }
        public byte RedChannel
        {
            get
            {
                // After the shift, alpha still sits above red, and the byte cast drops it.
                // Example: 0xFF102030 >> 16 is 0xFF10, and the cast gives 0x10, which is 16.
                return (byte)(_Value >> 16);
            }
            set
            {
                // The mask clears only the red byte, and the shifted byte, at most 0x00FF0000,
                // then fills it. Example: red 0x20 on 0xFF102030 gives 0xFF202030.
                _Value = (_Value & 0xFF00FFFF) | (uint)(value << 16);
            }
        }
        public byte GreenChannel
        {
            get
            {
                // The same pattern one byte lower: 0xFF102030 >> 8 is 0xFF1020, and the cast keeps
                // 0x20, which is 32.
                return (byte)(_Value >> 8);
            }
            set
            {
                // Clears bits 8 to 15 and ORs in the new green, leaving alpha, red and blue as
                // they were.
                _Value = (_Value & 0xFFFF00FF) | (uint)(value << 8);
            }
        }
        public byte BlueChannel
        {
            get
            {
                // The low byte needs no shift. The cast alone drops the other three channels, so
                // 0xFF102030 gives 0x30, which is 48.
                return (byte)(_Value);
            }
            set
            {
                // A byte widened to uint can only reach the low eight bits. Masking them off first
                // is all that keeps the old blue bits from merging with the new ones.
                _Value = (_Value & 0xFFFFFF00) | (uint)value;
            }
        }

        /// <summary>
        /// Reinterprets the bits, so opaque colours become negative: Black converts to -16777216.
        /// </summary>
        public static implicit operator int(SVUColor c)
        {
            // Delegates to AsInt, so an SVUColor can be passed wherever an int is expected, with
            // the same bit reinterpretation as ToArgb.
            return c.AsInt();
        }
        public bool IsEmpty
        {
            // Uses the same zero test as IsNull, so the two always agree. Transparent black built
            // from four zero channels is empty even though it did not come from Empty.
            get { return _Value == 0; }
        }
        public int AsInt()
        {
            // An unchecked uint-to-int cast keeps the bits. Red, 0xFFFF0000, becomes -65536, and
            // any colour with alpha 128 or more is negative. In a checked context the cast would
            // throw an OverflowException for those values instead.
            return (int)this._Value;
        }
        public int ToArgb()
        {
            // Returns exactly what AsInt returns, and either result rebuilds the same colour
            // through FromArgb(int).
            return (int)this._Value;
        }
        /// <summary>
        /// Sum of absolute red, green and blue differences, from 0 to 765, ignoring alpha. Example:
        /// white against black is 765.
        /// </summary>
        public int DistanceTo(SVUColor col)
        {
            // Byte operands are promoted to int before the subtraction, so differences go negative
            // instead of wrapping, and Math.Abs sees values from -255 to 255. Unlike
            // ColordistanceTo, blue carries full weight here: Red against Blue gives 255 + 0 + 255
            // = 510.
            return Math.Abs(BlueChannel - col.BlueChannel) + Math.Abs(GreenChannel - col.GreenChannel) + Math.Abs(RedChannel - col.RedChannel);
        }
        public SVUColor ChangeOpacity(byte opacity)
        {
            // Keeps red, green and blue and replaces alpha only.
            return FromArgb(opacity, this);
        }
        public bool IsKnownColor
        {
            // The lookup compares the full packed value, alpha included. Red at alpha 254 is
            // therefore unknown, while Transparent, with alpha 0, is known. No named colour packs
            // to zero, so null colours report false.
            get { return valueToName.ContainsKey(this); }
        }
        /// <summary>
        /// Eight hex digits with alpha first, for example Red gives "#FFFF0000". FromString accepts
        /// this form.
        /// </summary>
        public string WebName
        {
            // X8 writes the uint as exactly eight upper-case hex digits, padded with zeros. The
            // null colour prints "#00000000", and opaque pure green, 0xFF00FF00, prints
            // "#FF00FF00".
            get { return "#" + this._Value.ToString("X8"); }
        }

        /// <summary>
        /// Falls back to WebName rather than a number list, so unnamed colours still yield text
        /// that FromString can read.
        /// </summary>
        public string Name
        {
            get
            {
                string colourName;
                // The value lookup runs first. Aqua.Name gives "Cyan" because both fields share
                // one key, and a colour built from channels that equals a named value gets that
                // name too.
                if (valueToName.TryGetValue(this, out colourName))
                {
                    return colourName;
                }
                // Example: alpha 128, red 10, green 20, blue 30 has no entry, so it returns
                // "#800A141E".
                return WebName;
            }
        }
        /// <summary>
        /// Named colours print their name. Opaque colours print "r,g,b" and others print "a,r,g,b".
        /// Example: alpha 128, red 10, green 20, blue 30 prints "128,10,20,30".
        /// </summary>
        public override string ToString()
        {
            string colourName;
            // Runs the same value lookup as Name, so a named colour prints its name and never
            // numbers, whatever its alpha.
            if (valueToName.TryGetValue(this, out colourName))
            {
                return colourName;
            }
            // Only alpha 255 drops the alpha part, which matches FromString reading a three-part
            // list as alpha 255. Example: opaque red 10, green 20, blue 30 prints "10,20,30".
            if (AlphaChannel == 255) return this.RedChannel.ToString() + "," + this.GreenChannel.ToString() + "," + this.BlueChannel.ToString();
            // Every other alpha, zero included, is printed, so the null colour prints "0,0,0,0".
            // FromString reads a four-part list back with that alpha.
            return this.AlphaChannel.ToString() + "," + this.RedChannel.ToString() + "," + this.GreenChannel.ToString() + "," + this.BlueChannel.ToString();
        }
        public string ToRgbString()
        {
            // Always prints three parts and never a name, so alpha is lost, and FromString on this
            // text returns an opaque colour. Example: Transparent prints "255,255,255".
            return this.RedChannel.ToString() + "," + this.GreenChannel.ToString() + "," + this.BlueChannel.ToString();
        }
        /// <summary>
        /// Splits on every comma, so each piece is parsed alone. Names and hex values come through
        /// as colours, but "255,0,0" yields three single-number pieces, each a zero colour. Throws
        /// on null input.
        /// </summary>
        public IEnumerable<SVUColor> CollectionFromString(string st)
        {
            // This is an iterator, so nothing runs until the sequence is enumerated. A null st
            // therefore throws at the first MoveNext, not at the call. A string with no commas
            // gives one piece and so one colour.
            string[] arr = st.Split(',');
            for (int i = 0; i < arr.Length; ++i)
            {
                // FromString trims each piece, so spaces after the commas do not matter: "Red,
                // #FF0000FF" yields Red and then opaque blue.
                yield return FromString(arr[i]);
            }
        }

        /// <summary>
        /// Tries a named colour first, then a "#" hex value, then a list of three or four
        /// comma-separated numbers. Any other text returns a zero colour, which IsNull reports as
        /// null.
        /// </summary>
        public static SVUColor FromString(string st)
        {
            int result;
            // Trimming first lets padded input match names, hex and lists alike. A null st throws
            // here.
            st = st.Trim();
            // A failed TryGetValue resets ret to the default zero colour, so every later branch
            // starts from alpha 0.
            SVUColor ret = SVUColor.Empty;
            // Names win over every other reading, so text that is a key in nameToValue is never
            // tried as hex or numbers.
            if (nameToValue.TryGetValue(st, out ret))
            {
                return ret;
            }
            // The "#" branch returns whatever the hex parse gives and never falls through to the
            // comma-list reading, so "#1,2,3" fails to parse and returns zero.
            if (st.StartsWith("#"))
            {
                // Only the first "#" is removed. "##FF0000" leaves "#FF0000", which the hex parse
                // rejects, giving the zero colour.
                st = st.Substring(1);
                // The hex digits are read as a whole ARGB value, alpha first. Eight digits
                // round-trip WebName, for example "#FFFF0000" is opaque red. Six digits such as
                // "#FF0000" leave alpha at 0. Invalid digits return the zero colour.
                if (int.TryParse(st, System.Globalization.NumberStyles.HexNumber, null, out result))
                {
                    // HexNumber parsing reads the digits as raw bits, so "FFFF0000" parses to a
                    // negative int, and this cast restores 0xFFFF0000. More than eight significant
                    // digits fail to parse and leave ret at zero.
                    ret._Value = (uint)result;
                }
                return ret;
            }
            // Only lists of exactly three or four parts fill channels. Any other count, such as
            // one part or five, skips both blocks below and returns the zero colour.
            string[] arr = st.Split(',');
            // A three-part list is read as opaque, with alpha 255. Parts that fail to
            // parse stay 0, and numbers outside 0 to 255 keep only their low byte, so 300 becomes
            // 44.
            if (arr.Length == 3)
            {
                // Alpha is set before the channels, so a list such as "a,b,c" whose parts all fail
                // still returns opaque black, not null.
                ret.AlphaChannel = 255;
                // int.TryParse allows surrounding spaces and a leading sign, and the byte cast
                // keeps the low eight bits, so -1 becomes 255.
                if (int.TryParse(arr[0], out result)) ret.RedChannel = (byte)result;
                if (int.TryParse(arr[1], out result)) ret.GreenChannel = (byte)result;
                if (int.TryParse(arr[2], out result)) ret.BlueChannel = (byte)result;
            }
            if (arr.Length == 4)
            {
                // Alpha comes from the text here, so "0,0,0,0" and a list whose four parts all
                // fail both return the zero colour, which IsNull reports as null. Example:
                // "128,10,20,30" gives 0x800A141E.
                if (int.TryParse(arr[0], out result)) ret.AlphaChannel = (byte)result;
                if (int.TryParse(arr[1], out result)) ret.RedChannel = (byte)result;
                if (int.TryParse(arr[2], out result)) ret.GreenChannel = (byte)result;
                if (int.TryParse(arr[3], out result)) ret.BlueChannel = (byte)result;
            }
            // ret is still zero here unless one of the list blocks set a channel.
            return ret;
        }

        public static IList<SVUColor> UniqueColours
        {
            // Returns the shared list built at type initialisation, not a copy.
            get { return uniqueColours; }
        }

        public static IList<SVUColor> BoldColours
        {
            // Shared in the same way as UniqueColours. Every entry in this list is an opaque named
            // colour.
            get { return boldColours; }
        }

        /// <summary>
        /// Lists each distinct value once, so aliases such as Aqua and Fuchsia do not appear
        /// separately.
        /// </summary>
        public static IEnumerable<SVUColor> NamedColours
        {
            get
            {
                // Returns the dictionary's own key view, so no copy is made on each call.
                return valueToName.Keys;
            }
        }
        /// <summary>
        /// Unknown names and trimmed whitespace-only input return the zero colour, which counts as
        /// null. Null input throws on Trim.
        /// </summary>
        public static SVUColor FromName(string str)
        {
            // Unlike FromString, this recognises names only, so "#FFFF0000" and "255,0,0" both
            // return the zero colour here.
            str = str.Trim();
            SVUColor colour = SVUColor.Empty;
            // The bool result is not needed. On a miss, TryGetValue writes the default zero colour
            // into colour, and that zero colour is what this method returns for an unknown name.
            nameToValue.TryGetValue(str, out colour);
            return colour;
        }

        /// <summary>
        /// Holds each colour's joined name and, for most multi-word names, a spaced form such as
        /// "Dark Blue", all pointing at the same field. Papaya Whip appears only in its spaced
        /// form.
        /// </summary>
        static Dictionary<string, SVUColor> BuildNameToValueMap()
        {
            // Initialising through the indexer overwrites on a repeated key instead of throwing,
            // so adding a spaced variant that collides under the comparer does not break type
            // initialisation.
            return new Dictionary<string, SVUColor>(new NameComparer())
            {
                ["AliceBlue"] = SVUColor.AliceBlue,
                ["Alice Blue"] = SVUColor.AliceBlue,
                ["AntiqueWhite"] = SVUColor.AntiqueWhite,
                ["Antique White"] = SVUColor.AntiqueWhite,
                ["Aqua"] = SVUColor.Aqua,
                ["Aquamarine"] = SVUColor.Aquamarine,
                ["Azure"] = SVUColor.Azure,
                ["Beige"] = SVUColor.Beige,
                ["Bisque"] = SVUColor.Bisque,
                ["Black"] = SVUColor.Black,
                ["BlanchedAlmond"] = SVUColor.BlanchedAlmond,
                ["Blanched Almond"] = SVUColor.BlanchedAlmond,
                ["Blue"] = SVUColor.Blue,
                ["BlueViolet"] = SVUColor.BlueViolet,
                ["Blue Violet"] = SVUColor.BlueViolet,
                ["Brown"] = SVUColor.Brown,
                ["BurlyWood"] = SVUColor.BurlyWood,
                ["Burly Wood"] = SVUColor.BurlyWood,
                ["CadetBlue"] = SVUColor.CadetBlue,
                ["Cadet Blue"] = SVUColor.CadetBlue,
                ["Chartreuse"] = SVUColor.Chartreuse,
                ["Chocolate"] = SVUColor.Chocolate,
                ["Coral"] = SVUColor.Coral,
                ["CornflowerBlue"] = SVUColor.CornflowerBlue,
                ["Cornflower Blue"] = SVUColor.CornflowerBlue,
                ["Cornsilk"] = SVUColor.Cornsilk,
                ["Crimson"] = SVUColor.Crimson,
                ["Cyan"] = SVUColor.Cyan,
                ["DarkBlue"] = SVUColor.DarkBlue,
                ["Dark Blue"] = SVUColor.DarkBlue,
                ["DarkCyan"] = SVUColor.DarkCyan,
                ["Dark Cyan"] = SVUColor.DarkCyan,
                ["DarkGoldenrod"] = SVUColor.DarkGoldenrod,
                ["Dark Goldenrod"] = SVUColor.DarkGoldenrod,
                ["DarkGray"] = SVUColor.DarkGray,
                ["Dark Gray"] = SVUColor.DarkGray,
                ["DarkGreen"] = SVUColor.DarkGreen,
                ["Dark Green"] = SVUColor.DarkGreen,
                ["DarkKhaki"] = SVUColor.DarkKhaki,
                ["Dark Khaki"] = SVUColor.DarkKhaki,
                ["DarkMagenta"] = SVUColor.DarkMagenta,
                ["Dark Magenta"] = SVUColor.DarkMagenta,
                ["DarkOliveGreen"] = SVUColor.DarkOliveGreen,
                ["Dark Olive Green"] = SVUColor.DarkOliveGreen,
                ["DarkOrange"] = SVUColor.DarkOrange,
                ["Dark Orange"] = SVUColor.DarkOrange,
                ["DarkOrchid"] = SVUColor.DarkOrchid,
                ["Dark Orchid"] = SVUColor.DarkOrchid,
                ["DarkRed"] = SVUColor.DarkRed,
                ["Dark Red"] = SVUColor.DarkRed,
                ["DarkSalmon"] = SVUColor.DarkSalmon,
                ["Dark Salmon"] = SVUColor.DarkSalmon,
                ["DarkSeaGreen"] = SVUColor.DarkSeaGreen,
                ["Dark Sea Green"] = SVUColor.DarkSeaGreen,
                ["DarkSlateBlue"] = SVUColor.DarkSlateBlue,
                ["Dark Slate Blue"] = SVUColor.DarkSlateBlue,
                ["DarkSlateGray"] = SVUColor.DarkSlateGray,
                ["Dark Slate Gray"] = SVUColor.DarkSlateGray,
                ["DarkTurquoise"] = SVUColor.DarkTurquoise,
                ["Dark Turquoise"] = SVUColor.DarkTurquoise,
                ["DarkViolet"] = SVUColor.DarkViolet,
                ["Dark Violet"] = SVUColor.DarkViolet,
                ["DeepPink"] = SVUColor.DeepPink,
                ["Deep Pink"] = SVUColor.DeepPink,
                ["DeepSkyBlue"] = SVUColor.DeepSkyBlue,
                ["Deep Sky Blue"] = SVUColor.DeepSkyBlue,
                ["DimGray"] = SVUColor.DimGray,
                ["Dim Gray"] = SVUColor.DimGray,
                ["DodgerBlue"] = SVUColor.DodgerBlue,
                ["Dodger Blue"] = SVUColor.DodgerBlue,
                ["Firebrick"] = SVUColor.Firebrick,
                ["FloralWhite"] = SVUColor.FloralWhite,
                ["Floral White"] = SVUColor.FloralWhite,
                ["ForestGreen"] = SVUColor.ForestGreen,
                ["Forest Green"] = SVUColor.ForestGreen,
                ["Fuchsia"] = SVUColor.Fuchsia,
                ["Gainsboro"] = SVUColor.Gainsboro,
                ["GhostWhite"] = SVUColor.GhostWhite,
                ["Ghost White"] = SVUColor.GhostWhite,
                ["Gold"] = SVUColor.Gold,
                ["Goldenrod"] = SVUColor.Goldenrod,
                ["Gray"] = SVUColor.Gray,
                ["Green"] = SVUColor.Green,
                ["GreenYellow"] = SVUColor.GreenYellow,
                ["Green Yellow"] = SVUColor.GreenYellow,
                ["Honeydew"] = SVUColor.Honeydew,
                ["HotPink"] = SVUColor.HotPink,
                ["Hot Pink"] = SVUColor.HotPink,
                ["IndianRed"] = SVUColor.IndianRed,
                ["Indian Red"] = SVUColor.IndianRed,
                ["Indigo"] = SVUColor.Indigo,
                ["Ivory"] = SVUColor.Ivory,
                ["Khaki"] = SVUColor.Khaki,
                ["Lavender"] = SVUColor.Lavender,
                ["LavenderBlush"] = SVUColor.LavenderBlush,
                ["Lavender Blush"] = SVUColor.LavenderBlush,
                ["LawnGreen"] = SVUColor.LawnGreen,
                ["Lawn Green"] = SVUColor.LawnGreen,
                ["LemonChiffon"] = SVUColor.LemonChiffon,
                ["Lemon Chiffon"] = SVUColor.LemonChiffon,
                ["LightBlue"] = SVUColor.LightBlue,
                ["LightCoral"] = SVUColor.LightCoral,
                ["LightCyan"] = SVUColor.LightCyan,
                ["LightGoldenrodYellow"] = SVUColor.LightGoldenrodYellow,
                ["LightGray"] = SVUColor.LightGray,
                ["LightGreen"] = SVUColor.LightGreen,
                ["LightPink"] = SVUColor.LightPink,
                ["LightSalmon"] = SVUColor.LightSalmon,
                ["LightSeaGreen"] = SVUColor.LightSeaGreen,
                ["LightSkyBlue"] = SVUColor.LightSkyBlue,
                ["LightSlateGray"] = SVUColor.LightSlateGray,
                ["LightSteelBlue"] = SVUColor.LightSteelBlue,
                ["LightYellow"] = SVUColor.LightYellow,
                ["Light Blue"] = SVUColor.LightBlue,
                ["Light Coral"] = SVUColor.LightCoral,
                ["Light Cyan"] = SVUColor.LightCyan,
                ["Light Goldenrod Yellow"] = SVUColor.LightGoldenrodYellow,
                ["Light Gray"] = SVUColor.LightGray,
                ["Light Green"] = SVUColor.LightGreen,
                ["Light Pink"] = SVUColor.LightPink,
                ["Light Salmon"] = SVUColor.LightSalmon,
                ["Light Sea Green"] = SVUColor.LightSeaGreen,
                ["Light Sky Blue"] = SVUColor.LightSkyBlue,
                ["Light Slate Gray"] = SVUColor.LightSlateGray,
                ["Light Steel Blue"] = SVUColor.LightSteelBlue,
                ["Light Yellow"] = SVUColor.LightYellow,
                ["Lime"] = SVUColor.Lime,
                ["LimeGreen"] = SVUColor.LimeGreen,
                ["Lime Green"] = SVUColor.LimeGreen,
                ["Linen"] = SVUColor.Linen,
                ["Magenta"] = SVUColor.Magenta,
                ["Maroon"] = SVUColor.Maroon,
                ["MediumAquamarine"] = SVUColor.MediumAquamarine,
                ["MediumBlue"] = SVUColor.MediumBlue,
                ["MediumOrchid"] = SVUColor.MediumOrchid,
                ["MediumPurple"] = SVUColor.MediumPurple,
                ["MediumSeaGreen"] = SVUColor.MediumSeaGreen,
                ["MediumSlateBlue"] = SVUColor.MediumSlateBlue,
                ["MediumSpringGreen"] = SVUColor.MediumSpringGreen,
                ["MediumTurquoise"] = SVUColor.MediumTurquoise,
                ["MediumVioletRed"] = SVUColor.MediumVioletRed,
                ["Medium Aquamarine"] = SVUColor.MediumAquamarine,
                ["Medium Blue"] = SVUColor.MediumBlue,
                ["Medium Orchid"] = SVUColor.MediumOrchid,
                ["Medium Purple"] = SVUColor.MediumPurple,
                ["Medium Sea Green"] = SVUColor.MediumSeaGreen,
                ["Medium Slate Blue"] = SVUColor.MediumSlateBlue,
                ["Medium Spring Green"] = SVUColor.MediumSpringGreen,
                ["Medium Turquoise"] = SVUColor.MediumTurquoise,
                ["Medium Violet Red"] = SVUColor.MediumVioletRed,
                ["MidnightBlue"] = SVUColor.MidnightBlue,
                ["Midnight Blue"] = SVUColor.MidnightBlue,
                ["MintCream"] = SVUColor.MintCream,
                ["Mint Cream"] = SVUColor.MintCream,
                ["MistyRose"] = SVUColor.MistyRose,
                ["Misty Rose"] = SVUColor.MistyRose,
                ["Moccasin"] = SVUColor.Moccasin,
                ["NavajoWhite"] = SVUColor.NavajoWhite,
                ["Navajo White"] = SVUColor.NavajoWhite,
                ["Navy"] = SVUColor.Navy,
                ["OldLace"] = SVUColor.OldLace,
                ["Old Lace"] = SVUColor.OldLace,
                ["Olive"] = SVUColor.Olive,
                ["OliveDrab"] = SVUColor.OliveDrab,
                ["Olive Drab"] = SVUColor.OliveDrab,
                ["Orange"] = SVUColor.Orange,
                ["OrangeRed"] = SVUColor.OrangeRed,
                ["Orange Red"] = SVUColor.OrangeRed,
                ["Orchid"] = SVUColor.Orchid,
                ["PaleGoldenrod"] = SVUColor.PaleGoldenrod,
                ["PaleGreen"] = SVUColor.PaleGreen,
                ["PaleTurquoise"] = SVUColor.PaleTurquoise,
                ["PaleVioletRed"] = SVUColor.PaleVioletRed,
                ["Pale Goldenrod"] = SVUColor.PaleGoldenrod,
                ["Pale Green"] = SVUColor.PaleGreen,
                ["Pale Turquoise"] = SVUColor.PaleTurquoise,
                ["Pale Violet Red"] = SVUColor.PaleVioletRed,
                ["Papaya Whip"] = SVUColor.PapayaWhip,
                ["PeachPuff"] = SVUColor.PeachPuff,
                ["Peach Puff"] = SVUColor.PeachPuff,
                ["Peru"] = SVUColor.Peru,
                ["Pink"] = SVUColor.Pink,
                ["Plum"] = SVUColor.Plum,
                ["PowderBlue"] = SVUColor.PowderBlue,
                ["Powder Blue"] = SVUColor.PowderBlue,
                ["Purple"] = SVUColor.Purple,
                ["Red"] = SVUColor.Red,
                ["RosyBrown"] = SVUColor.RosyBrown,
                ["Rosy Brown"] = SVUColor.RosyBrown,
                ["RoyalBlue"] = SVUColor.RoyalBlue,
                ["Royal Blue"] = SVUColor.RoyalBlue,
                ["SaddleBrown"] = SVUColor.SaddleBrown,
                ["Saddle Brown"] = SVUColor.SaddleBrown,
                ["Salmon"] = SVUColor.Salmon,
                ["SandyBrown"] = SVUColor.SandyBrown,
                ["Sandy Brown"] = SVUColor.SandyBrown,
                ["SeaGreen"] = SVUColor.SeaGreen,
                ["Sea Green"] = SVUColor.SeaGreen,
                ["SeaShell"] = SVUColor.SeaShell,
                ["Sea Shell"] = SVUColor.SeaShell,
                ["Sienna"] = SVUColor.Sienna,
                ["Silver"] = SVUColor.Silver,
                ["SkyBlue"] = SVUColor.SkyBlue,
                ["Sky Blue"] = SVUColor.SkyBlue,
                ["SlateBlue"] = SVUColor.SlateBlue,
                ["Slate Blue"] = SVUColor.SlateBlue,
                ["SlateGray"] = SVUColor.SlateGray,
                ["Slate Gray"] = SVUColor.SlateGray,
                ["Snow"] = SVUColor.Snow,
                ["SpringGreen"] = SVUColor.SpringGreen,
                ["Spring Green"] = SVUColor.SpringGreen,
                ["SteelBlue"] = SVUColor.SteelBlue,
                ["Steel Blue"] = SVUColor.SteelBlue,
                ["Tan"] = SVUColor.Tan,
                ["Teal"] = SVUColor.Teal,
                ["Thistle"] = SVUColor.Thistle,
                ["Tomato"] = SVUColor.Tomato,
                ["Transparent"] = SVUColor.Transparent,
                ["Turquoise"] = SVUColor.Turquoise,
                ["Violet"] = SVUColor.Violet,
                ["Wheat"] = SVUColor.Wheat,
                ["White"] = SVUColor.White,
                ["WhiteSmoke"] = SVUColor.WhiteSmoke,
                ["White Smoke"] = SVUColor.WhiteSmoke,
                ["Yellow"] = SVUColor.Yellow,
                ["YellowGreen"] = SVUColor.YellowGreen,
                ["Yellow Green"] = SVUColor.YellowGreen,
            };
        }

        /// <summary>
        /// Aqua and Cyan share one value, as do Fuchsia and Magenta, so the later assignment wins
        /// here: Aqua.Name and Aqua.ToString() return "Cyan", and Fuchsia returns "Magenta".
        /// Reordering these lines changes which name is printed.
        /// </summary>
        static Dictionary<SVUColor, string> BuildValueToNameMap()
        {
            // Keys use the struct's default equality, which compares the packed value, so any
            // colour with the same ARGB matches a named entry whatever way it was built.
            Dictionary<SVUColor, string> invertedDictionary = new Dictionary<SVUColor, string>();
            // Every name written here is the joined form, so Name and ToString never return a
            // spaced spelling, even though FromString accepts one.
            invertedDictionary[SVUColor.AliceBlue] = "AliceBlue";
            invertedDictionary[SVUColor.AntiqueWhite] = "AntiqueWhite";
            invertedDictionary[SVUColor.Aqua] = "Aqua";
            invertedDictionary[SVUColor.Aquamarine] = "Aquamarine";
            invertedDictionary[SVUColor.Azure] = "Azure";
            invertedDictionary[SVUColor.Beige] = "Beige";
            invertedDictionary[SVUColor.Bisque] = "Bisque";
            // Black's key is 0xFF000000. The zero colour has no entry, so transparent black falls
            // through to numbers in ToString.
            invertedDictionary[SVUColor.Black] = "Black";
            invertedDictionary[SVUColor.BlanchedAlmond] = "BlanchedAlmond";
            invertedDictionary[SVUColor.Blue] = "Blue";
            invertedDictionary[SVUColor.BlueViolet] = "BlueViolet";
            invertedDictionary[SVUColor.Brown] = "Brown";
            invertedDictionary[SVUColor.BurlyWood] = "BurlyWood";
            invertedDictionary[SVUColor.CadetBlue] = "CadetBlue";
            invertedDictionary[SVUColor.Chartreuse] = "Chartreuse";
            invertedDictionary[SVUColor.Chocolate] = "Chocolate";
            invertedDictionary[SVUColor.Coral] = "Coral";
            invertedDictionary[SVUColor.CornflowerBlue] = "CornflowerBlue";
            invertedDictionary[SVUColor.Cornsilk] = "Cornsilk";
            invertedDictionary[SVUColor.Crimson] = "Crimson";
            invertedDictionary[SVUColor.Cyan] = "Cyan";
            invertedDictionary[SVUColor.DarkBlue] = "DarkBlue";
            invertedDictionary[SVUColor.DarkCyan] = "DarkCyan";
            invertedDictionary[SVUColor.DarkGoldenrod] = "DarkGoldenrod";
            invertedDictionary[SVUColor.DarkGray] = "DarkGray";
            invertedDictionary[SVUColor.DarkGreen] = "DarkGreen";
            invertedDictionary[SVUColor.DarkKhaki] = "DarkKhaki";
            invertedDictionary[SVUColor.DarkMagenta] = "DarkMagenta";
            invertedDictionary[SVUColor.DarkOliveGreen] = "DarkOliveGreen";
            invertedDictionary[SVUColor.DarkOrange] = "DarkOrange";
            invertedDictionary[SVUColor.DarkOrchid] = "DarkOrchid";
            invertedDictionary[SVUColor.DarkRed] = "DarkRed";
            invertedDictionary[SVUColor.DarkSalmon] = "DarkSalmon";
            invertedDictionary[SVUColor.DarkSeaGreen] = "DarkSeaGreen";
            invertedDictionary[SVUColor.DarkSlateBlue] = "DarkSlateBlue";
            invertedDictionary[SVUColor.DarkSlateGray] = "DarkSlateGray";
            invertedDictionary[SVUColor.DarkTurquoise] = "DarkTurquoise";
            invertedDictionary[SVUColor.DarkViolet] = "DarkViolet";
            invertedDictionary[SVUColor.DeepPink] = "DeepPink";
            invertedDictionary[SVUColor.DeepSkyBlue] = "DeepSkyBlue";
            invertedDictionary[SVUColor.DimGray] = "DimGray";
            invertedDictionary[SVUColor.DodgerBlue] = "DodgerBlue";
            invertedDictionary[SVUColor.Firebrick] = "Firebrick";
            invertedDictionary[SVUColor.FloralWhite] = "FloralWhite";
            invertedDictionary[SVUColor.ForestGreen] = "ForestGreen";
            invertedDictionary[SVUColor.Fuchsia] = "Fuchsia";
            invertedDictionary[SVUColor.Gainsboro] = "Gainsboro";
            invertedDictionary[SVUColor.GhostWhite] = "GhostWhite";
            invertedDictionary[SVUColor.Gold] = "Gold";
            invertedDictionary[SVUColor.Goldenrod] = "Goldenrod";
            invertedDictionary[SVUColor.Gray] = "Gray";
            invertedDictionary[SVUColor.Green] = "Green";
            invertedDictionary[SVUColor.GreenYellow] = "GreenYellow";
            invertedDictionary[SVUColor.Honeydew] = "Honeydew";
            invertedDictionary[SVUColor.HotPink] = "HotPink";
            invertedDictionary[SVUColor.IndianRed] = "IndianRed";
            invertedDictionary[SVUColor.Indigo] = "Indigo";
            invertedDictionary[SVUColor.Ivory] = "Ivory";
            invertedDictionary[SVUColor.Khaki] = "Khaki";
            invertedDictionary[SVUColor.Lavender] = "Lavender";
            invertedDictionary[SVUColor.LavenderBlush] = "LavenderBlush";
            invertedDictionary[SVUColor.LawnGreen] = "LawnGreen";
            invertedDictionary[SVUColor.LemonChiffon] = "LemonChiffon";
            invertedDictionary[SVUColor.LightBlue] = "LightBlue";
            invertedDictionary[SVUColor.LightCoral] = "LightCoral";
            invertedDictionary[SVUColor.LightCyan] = "LightCyan";
            invertedDictionary[SVUColor.LightGoldenrodYellow] = "LightGoldenrodYellow";
            invertedDictionary[SVUColor.LightGray] = "LightGray";
            invertedDictionary[SVUColor.LightGreen] = "LightGreen";
            invertedDictionary[SVUColor.LightPink] = "LightPink";
            invertedDictionary[SVUColor.LightSalmon] = "LightSalmon";
            invertedDictionary[SVUColor.LightSeaGreen] = "LightSeaGreen";
            invertedDictionary[SVUColor.LightSkyBlue] = "LightSkyBlue";
            invertedDictionary[SVUColor.LightSlateGray] = "LightSlateGray";
            invertedDictionary[SVUColor.LightSteelBlue] = "LightSteelBlue";
            invertedDictionary[SVUColor.LightYellow] = "LightYellow";
            invertedDictionary[SVUColor.Lime] = "Lime";
            invertedDictionary[SVUColor.LimeGreen] = "LimeGreen";
            invertedDictionary[SVUColor.Linen] = "Linen";
            invertedDictionary[SVUColor.Magenta] = "Magenta";
            invertedDictionary[SVUColor.Maroon] = "Maroon";
            invertedDictionary[SVUColor.MediumAquamarine] = "MediumAquamarine";
            invertedDictionary[SVUColor.MediumBlue] = "MediumBlue";
            invertedDictionary[SVUColor.MediumOrchid] = "MediumOrchid";
            invertedDictionary[SVUColor.MediumPurple] = "MediumPurple";
            invertedDictionary[SVUColor.MediumSeaGreen] = "MediumSeaGreen";
            invertedDictionary[SVUColor.MediumSlateBlue] = "MediumSlateBlue";
            invertedDictionary[SVUColor.MediumSpringGreen] = "MediumSpringGreen";
            invertedDictionary[SVUColor.MediumTurquoise] = "MediumTurquoise";
            invertedDictionary[SVUColor.MediumVioletRed] = "MediumVioletRed";
            invertedDictionary[SVUColor.MidnightBlue] = "MidnightBlue";
            invertedDictionary[SVUColor.MintCream] = "MintCream";
            invertedDictionary[SVUColor.MistyRose] = "MistyRose";
            invertedDictionary[SVUColor.Moccasin] = "Moccasin";
            invertedDictionary[SVUColor.NavajoWhite] = "NavajoWhite";
            invertedDictionary[SVUColor.Navy] = "Navy";
            invertedDictionary[SVUColor.OldLace] = "OldLace";
            invertedDictionary[SVUColor.Olive] = "Olive";
            invertedDictionary[SVUColor.OliveDrab] = "OliveDrab";
            invertedDictionary[SVUColor.Orange] = "Orange";
            invertedDictionary[SVUColor.OrangeRed] = "OrangeRed";
            invertedDictionary[SVUColor.Orchid] = "Orchid";
            invertedDictionary[SVUColor.PaleGoldenrod] = "PaleGoldenrod";
            invertedDictionary[SVUColor.PaleGreen] = "PaleGreen";
            invertedDictionary[SVUColor.PaleTurquoise] = "PaleTurquoise";
            invertedDictionary[SVUColor.PaleVioletRed] = "PaleVioletRed";
            invertedDictionary[SVUColor.PapayaWhip] = "PapayaWhip";
            invertedDictionary[SVUColor.PeachPuff] = "PeachPuff";
            invertedDictionary[SVUColor.Peru] = "Peru";
            invertedDictionary[SVUColor.Pink] = "Pink";
            invertedDictionary[SVUColor.Plum] = "Plum";
            invertedDictionary[SVUColor.PowderBlue] = "PowderBlue";
            invertedDictionary[SVUColor.Purple] = "Purple";
            invertedDictionary[SVUColor.Red] = "Red";
            invertedDictionary[SVUColor.RosyBrown] = "RosyBrown";
            invertedDictionary[SVUColor.RoyalBlue] = "RoyalBlue";
            invertedDictionary[SVUColor.SaddleBrown] = "SaddleBrown";
            invertedDictionary[SVUColor.Salmon] = "Salmon";
            invertedDictionary[SVUColor.SandyBrown] = "SandyBrown";
            invertedDictionary[SVUColor.SeaGreen] = "SeaGreen";
            invertedDictionary[SVUColor.SeaShell] = "SeaShell";
            invertedDictionary[SVUColor.Sienna] = "Sienna";
            invertedDictionary[SVUColor.Silver] = "Silver";
            invertedDictionary[SVUColor.SkyBlue] = "SkyBlue";
            invertedDictionary[SVUColor.SlateBlue] = "SlateBlue";
            invertedDictionary[SVUColor.SlateGray] = "SlateGray";
            invertedDictionary[SVUColor.Snow] = "Snow";
            invertedDictionary[SVUColor.SpringGreen] = "SpringGreen";
            invertedDictionary[SVUColor.SteelBlue] = "SteelBlue";
            invertedDictionary[SVUColor.Tan] = "Tan";
            invertedDictionary[SVUColor.Teal] = "Teal";
            invertedDictionary[SVUColor.Thistle] = "Thistle";
            invertedDictionary[SVUColor.Tomato] = "Tomato";
            // Gives alpha-0 white a name, so ToString prints "Transparent" rather than
            // "0,255,255,255", and IsKnownColor is true for it.
            invertedDictionary[SVUColor.Transparent] = "Transparent";
            invertedDictionary[SVUColor.Turquoise] = "Turquoise";
            invertedDictionary[SVUColor.Violet] = "Violet";
            invertedDictionary[SVUColor.Wheat] = "Wheat";
            invertedDictionary[SVUColor.White] = "White";
            invertedDictionary[SVUColor.WhiteSmoke] = "WhiteSmoke";
            invertedDictionary[SVUColor.Yellow] = "Yellow";
            invertedDictionary[SVUColor.YellowGreen] = "YellowGreen";
            // The finished map is stored once in valueToName and shared by Name, ToString,
            // IsKnownColor and NamedColours.
            return invertedDictionary;
        }

        private static List<SVUColor> BuildUniqueColourList()
        {
            // UniqueColours exposes the entries in this order. It mostly follows the alphabet, but
            // Aquamarine and Azure sit after DarkRed. Not every named field is included; Black and
            // White, for example, are not.
            return new List<SVUColor>()
            {
                SVUColor.AliceBlue, SVUColor.AntiqueWhite, SVUColor.Aqua, SVUColor.Beige, SVUColor.Bisque, SVUColor.BlanchedAlmond, SVUColor.Blue, SVUColor.BlueViolet, SVUColor.Brown, SVUColor.BurlyWood,
                SVUColor.CadetBlue, SVUColor.Chartreuse, SVUColor.Chocolate, SVUColor.Coral, SVUColor.CornflowerBlue, SVUColor.Cornsilk, SVUColor.Crimson, SVUColor.DarkBlue, SVUColor.DarkCyan, SVUColor.DarkGoldenrod,
                SVUColor.DarkGray, SVUColor.DarkGreen, SVUColor.DarkKhaki, SVUColor.DarkMagenta, SVUColor.DarkOliveGreen, SVUColor.DarkOrange, SVUColor.DarkOrchid, SVUColor.DarkRed, SVUColor.Aquamarine, SVUColor.Azure,
                SVUColor.DarkSalmon, SVUColor.DarkSeaGreen, SVUColor.DarkSlateBlue, SVUColor.DarkSlateGray, SVUColor.DarkTurquoise, SVUColor.DarkViolet, SVUColor.DeepPink, SVUColor.DeepSkyBlue, SVUColor.DimGray, SVUColor.DodgerBlue,
                SVUColor.Firebrick, SVUColor.FloralWhite, SVUColor.ForestGreen, SVUColor.Fuchsia, SVUColor.Gainsboro, SVUColor.GhostWhite, SVUColor.Gold, SVUColor.Goldenrod, SVUColor.Gray, SVUColor.Green,
                SVUColor.GreenYellow, SVUColor.Honeydew, SVUColor.HotPink, SVUColor.IndianRed, SVUColor.Indigo, SVUColor.Ivory, SVUColor.Khaki, SVUColor.Lavender, SVUColor.LavenderBlush, SVUColor.LawnGreen,
                SVUColor.LemonChiffon, SVUColor.LightBlue, SVUColor.LightCoral, SVUColor.LightCyan, SVUColor.LightGoldenrodYellow, SVUColor.LightGray, SVUColor.LightGreen, SVUColor.LightPink, SVUColor.LightSalmon, SVUColor.LightSeaGreen,
                SVUColor.LightSkyBlue, SVUColor.LightSlateGray, SVUColor.LightSteelBlue, SVUColor.LightYellow, SVUColor.Lime, SVUColor.LimeGreen, SVUColor.Linen, SVUColor.Magenta, SVUColor.Maroon, SVUColor.MediumAquamarine,
                SVUColor.MediumBlue, SVUColor.MediumOrchid, SVUColor.MediumPurple, SVUColor.MediumSeaGreen, SVUColor.MediumSlateBlue, SVUColor.MediumSpringGreen, SVUColor.MediumTurquoise, SVUColor.MediumVioletRed, SVUColor.MidnightBlue, SVUColor.MintCream,
                SVUColor.MistyRose, SVUColor.Moccasin, SVUColor.NavajoWhite, SVUColor.Navy, SVUColor.OldLace, SVUColor.Olive, SVUColor.OliveDrab, SVUColor.Orange, SVUColor.OrangeRed, SVUColor.Orchid,
                SVUColor.PaleGoldenrod, SVUColor.PaleGreen, SVUColor.PaleTurquoise, SVUColor.PaleVioletRed, SVUColor.PapayaWhip, SVUColor.PeachPuff, SVUColor.Peru, SVUColor.Pink, SVUColor.Plum, SVUColor.PowderBlue,
                SVUColor.Red, SVUColor.RosyBrown, SVUColor.RoyalBlue, SVUColor.SaddleBrown, SVUColor.Salmon, SVUColor.SandyBrown, SVUColor.SeaGreen, SVUColor.SeaShell, SVUColor.Sienna, SVUColor.Silver,
                SVUColor.SkyBlue, SVUColor.SlateBlue, SVUColor.SlateGray, SVUColor.SpringGreen, SVUColor.SteelBlue, SVUColor.Tan, SVUColor.Teal, SVUColor.Thistle, SVUColor.Tomato, SVUColor.Transparent,
                SVUColor.Turquoise, SVUColor.Violet, SVUColor.Wheat, SVUColor.Yellow, SVUColor.YellowGreen
            };
        }

        private static List<SVUColor> BuildBoldColourList()
        {
            // Every entry is an opaque named colour. Like the unique list, this list is built once
            // and shared through BoldColours.
            return new List<SVUColor>()
            {
                SVUColor.Blue, SVUColor.Brown, SVUColor.Coral, SVUColor.Crimson, SVUColor.DarkBlue, SVUColor.DarkCyan, SVUColor.DarkGoldenrod, SVUColor.DarkGray, SVUColor.DarkGreen, SVUColor.DarkMagenta,
                SVUColor.DarkOliveGreen, SVUColor.DarkOrange, SVUColor.DarkOrchid, SVUColor.DarkRed, SVUColor.DarkSalmon, SVUColor.DarkSeaGreen, SVUColor.DarkSlateBlue, SVUColor.DarkSlateGray, SVUColor.DarkTurquoise, SVUColor.DarkViolet,
                SVUColor.DeepPink, SVUColor.DimGray, SVUColor.ForestGreen, SVUColor.Gold, SVUColor.Gray, SVUColor.Green, SVUColor.HotPink, SVUColor.IndianRed, SVUColor.Indigo, SVUColor.LawnGreen,
                SVUColor.LimeGreen, SVUColor.Magenta, SVUColor.Maroon, SVUColor.Orange, SVUColor.OrangeRed, SVUColor.Red, SVUColor.RosyBrown, SVUColor.RoyalBlue, SVUColor.Salmon, SVUColor.SandyBrown,
                SVUColor.Tomato, SVUColor.Yellow, SVUColor.YellowGreen
            };
        }

        /// <summary>
        /// Maps value from the range valFrom to valTo onto a blend of the two colours per channel,
        /// with each channel truncated toward zero. Example: black to white at the midpoint gives
        /// 127 per channel. valFrom equal to valTo divides by zero and yields NaN or infinity.
        /// </summary>
        public static SVUColor Interpolate(SVUColor from, SVUColor to, double valFrom, double valTo, double value)
        {
            // rx is how far value lies from valFrom toward valTo, as a fraction. Example: valFrom
            // 0, valTo 10 and value 2.5 give 0.25. A reversed range also works: valFrom 10, valTo
            // 0 and value 7.5 give 0.25.
            double rx = (value - valFrom) / (valTo - valFrom);
            // Values outside the range clamp to the nearer colour. When valFrom equals valTo, a
            // value above it gives positive infinity, which clamps to 1, and a value below gives
            // 0. Only a value equal to both yields NaN, which passes both tests because every
            // comparison with NaN is false.
            if (rx < 0.0) rx = 0;
            if (rx > 1.0) rx = 1.0;
            // The two weights sum to 1, so each blended channel stays within the range spanned by
            // the two inputs before truncation.
            double r1x = 1.0 - rx;
            // Each cast truncates toward zero. Example: black to white at rx 0.25 gives 255 * 0.25
            // = 63.75 per channel, stored as 63, while alpha stays 255 because both ends are
            // opaque.
            return SVUColor.FromArgb
            (
                (int)(from.AlphaChannel * r1x + to.AlphaChannel * rx),
                (int)(from.RedChannel * r1x + to.RedChannel * rx),
                (int)(from.GreenChannel * r1x + to.GreenChannel * rx),
                (int)(from.BlueChannel * r1x + to.BlueChannel * rx)
            );
        }

        /// <summary>
        /// Returns the first colour, scanning red upward, green downward and blue upward, that is
        /// at least maximumDistance from every colour given. The limit halves on each pass through
        /// integer division: 638 becomes 319, 159, 79, 39, 19, 9, 4, 2, 1, then 0. At 0 no distance
        /// is smaller than the limit, so the search always ends. With an empty collection the first
        /// candidate, opaque pure green, is returned.
        /// </summary>
        public static SVUColor GetUniqueContrastColor(IEnumerable<SVUColor> currentColors)
        {
            bool found;
            // Only the halved value is ever tested, so the first pass uses 319.
            int maximumDistance = 638;
            // This value is always overwritten inside the loop before it can be returned. The
            // first candidate tried is this same colour.
            SVUColor curr = SVUColor.FromArgb(0, 255, 0);
            found = false;
            while (!found)
            {
                // ColordistanceTo tops out at 255 + 255 + 255 / 2 = 637, so the first limit of 319
                // can be met, and each halving lowers the bar until some candidate passes.
                maximumDistance = maximumDistance / 2;
                // The scan order decides which qualifying colour wins. Red rises slowest, green
                // falls and blue rises fastest, so the candidates run (0,255,0), (0,255,1) up to
                // (0,255,255), then (0,254,0). A full pass tries 256 * 256 * 256 = 16,777,216
                // colours, each checked against the whole collection.
                for (int r = 0; r <= 255; ++r)
                {
                    for (int g = 255; g >= 0; --g)
                    {
                        for (int b = 0; b <= 255; ++b)
                        {
                            // Candidates are always opaque, and ColordistanceTo ignores alpha, so
                            // the alpha of the given colours has no effect on the result.
                            curr = SVUColor.FromArgb(r, g, b);
                            // The collection is enumerated once per candidate, so a lazily built
                            // sequence is re-run each time. Pass a materialised list when it is
                            // costly to produce.
                            if (!IsTooCloseToAny(maximumDistance, currentColors, curr))
                            {
                                found = true;
                            }
                            // Each break leaves only one loop, so found is tested at every level
                            // to exit all three at once. The outer while then stops because found
                            // is true.
                            if (found) break;
                        }
                        if (found) break;
                    }
                    if (found) break;
                }
            }
            return curr;
        }

        /// <summary>
        /// Returns true as soon as one existing colour lies closer than maximumDistance. Equal to
        /// the limit counts as far enough.
        /// </summary>
        private static bool IsTooCloseToAny(int maximumDistance, IEnumerable<SVUColor> currentColors, SVUColor curr)
        {
            // A null collection throws here on the first candidate. An empty one never enters the
            // loop, so every candidate counts as far enough.
            foreach (SVUColor c in currentColors)
            {
                // Each term is an absolute difference, so c's distance to curr equals curr's
                // distance to c, and the call direction does not matter. Example: with limit 319,
                // c as Red and curr as (0,255,0), the distance is 255 + 255 + 0 = 510, which is
                // not below 319.
                if (maximumDistance > c.ColordistanceTo(curr)) return true;
            }
            return false;
        }


        /// <summary>
        /// Alpha is ignored. Because division binds tighter than addition, only the blue difference
        /// is halved. Example: red 10 against 0, green 0 against 0 and blue 20 against 0 gives 10 +
        /// 0 + 10 = 20.
        /// </summary>
        public int ColordistanceTo(SVUColor other)
        {
            // Integer division truncates, so an odd blue difference loses its half: blue 255
            // against 0 adds 127. The sum therefore ranges from 0 to 637, and
            // GetUniqueContrastColor's starting limit of 638 depends on that ceiling.
            return Math.Abs(RedChannel - other.RedChannel) + Math.Abs(GreenChannel - other.GreenChannel) + Math.Abs(BlueChannel - other.BlueChannel) / 2;
        }

        /// <summary>
        /// Reads exactly four bytes in BinaryReader's little-endian order, matching Write. Changing
        /// either side alters the stored database format.
        /// </summary>
        public void Read(System.IO.BinaryReader r)
        {
            // If fewer than four bytes remain, BinaryReader throws EndOfStreamException before the
            // assignment, and _Value keeps its earlier contents.
            _Value = r.ReadUInt32();
        }

        /// <summary>
        /// Writes four bytes, so null and Empty are stored as zero and read back as null.
        /// </summary>
        public void Write(System.IO.BinaryWriter w)
        {
            // Example: opaque red, 0xFFFF0000, goes out as the bytes 00 00 FF FF, the order Read
            // expects.
            w.Write(_Value);
        }

        /// <summary>
        /// A packed value of zero counts as null. Empty, _Null, a default struct and transparent
        /// black (alpha 0, red 0, green 0, blue 0) are therefore all null, and a colour parsed from
        /// unreadable text is null too.
        /// </summary>
        public bool IsNull
        {
            get
            {
                // IsNull keeps no state of its own and reads only the packed value, so setting all
                // four channels of any colour to 0 turns it null.
                return this._Value == 0;
            }
        }

        /// <summary>
        /// Throws if the SqlString is null, because Value is read without a check.
        /// </summary>
        public static SVUColor Parse(SqlString s)
        {
            // Everything FromString accepts works from SQL text too: a name, "#" with eight hex
            // digits, or a three- or four-part number list. Any other text returns the null colour
            // rather than throwing.
            return FromString(s.Value);
        }

        /// <summary>
        /// BrowsableAttribute set to false marks Null to be left out of designer property listings.
        /// </summary>
        [Browsable(false)]
        public static SVUColor Null
        {
            get
            {
                // Returns the zero colour held in _Null, so SVUColor.Null.IsNull is true and the
                // value equals Empty and default(SVUColor).
                return _Null;
            }
        }
    }
}
