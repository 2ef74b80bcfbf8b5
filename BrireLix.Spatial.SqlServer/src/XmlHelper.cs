using System;
using System.IO;
using System.Xml;

namespace BrireLix.Spatial.SqlServer {
    /// <summary>
    /// Assist in loading and saving data in XML files.
    /// 
    /// Returns default values if a node or attribute could not be found.
    /// </summary>
    public static class XmlHelper {
        /* Node stuff */

        /// <summary>
        /// Return a node's inner text
        /// </summary>
        /// <param name="node">The node with the inner text</param>
        /// <param name="query">Optional query to use to access the text - defaults to the node</param>
        /// <param name="deflt">Default value to use if the text is not found</param>
        /// <returns>The text of the node, or the default if not found</returns>
        public static string InnerText(XmlNode node, string query, string deflt) {
            // A null or empty query reads the node itself; a missing match returns the default
            // rather than throwing.
            XmlNode nd = query != null && !String.IsNullOrEmpty(query) ? node.SelectSingleNode(query) : node;
            return nd == null ? deflt : nd.InnerText;
        }

        /// <summary>
        /// Return a Geometry object from the node
        /// </summary>
        /// <param name="node">Node to search</param>
        /// <param name="query">Optional query to select the inner node holding the geometry</param>
        /// <returns>A Geometry object, or null if not found</returns>
        public static Geometry InnerGeometry(XmlNode node, string query) {
            XmlNode nd = query != null && !String.IsNullOrEmpty(query) ? node.SelectSingleNode(query) : node;

            // The inner text is parsed as WKT, so a node that exists but holds bad text fails
            // inside the parser rather than returning null.
            return nd == null ? null : Geometry.FromWKT(nd.InnerText);
        }
        /// <summary>
        /// Return the base64 encoded binary data inside a node
        /// </summary>
        /// <param name="node">node to search</param>
        /// <param name="query">Optional query to select inner node</param>
        /// <returns>binary data or null</returns>
        public static byte[] InnerBinary(XmlNode node, string query) {
            MemoryStream nob = InnerBinaryStream(node, query);

            // An empty decoded stream is returned as null, so callers never see a zero-length
            // array.
            return nob != null && nob.Length > 0 ? nob.ToArray() : null;
        }
        /// <summary>
        /// Decodes the base64 content of a node into a stream; returns null when the node is
        /// missing or has no children.
        /// </summary>
        public static MemoryStream InnerBinaryStream(XmlNode node, string query) {
            XmlNode nd = query != null && !String.IsNullOrEmpty(query) ? node.SelectSingleNode(query) : node;

            if(nd == null)
                return null;
            if(nd.HasChildNodes) {
                XmlNodeReader rdr = new XmlNodeReader(nd);
                MemoryStream ms = new MemoryStream();
                BinaryWriter wrt = new BinaryWriter(ms);

                const int SIZE = 32768;
                var buffer = new byte[SIZE];

                // The reader starts before the node, so one Read moves it onto the element before
                // its content can be decoded.
                rdr.Read();
                int count;
                // Decodes in 32768-byte chunks until no more bytes come back, so large payloads
                // never need one big buffer.
                while((count = rdr.ReadElementContentAsBase64(buffer, 0, buffer.Length)) > 0) {
                    wrt.Write(buffer, 0, count);
                }
                // The stream is returned positioned at its end; callers reading from it must
                // rewind first, though ToArray ignores position.
                return ms;
            } else
                return null;
        }
        public static void WriteBinary(XmlWriter xw, byte[] buffer) {
            // A null buffer writes nothing, so the element is left empty and reads back as null
            // through InnerBinary.
            if(buffer != null)
                xw.WriteBase64(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Return a node's inner double
        /// </summary>
        /// <param name="node">The node with the inner double</param>
        /// <param name="query">Optional query to use to access the double - defaults to the node</param>
        /// <param name="deflt">Default value to use if the double is not found</param>
        /// <returns>The double inside the node, or the default if not found</returns>
        public static double InnerDouble(XmlNode node, string query, double deflt) {
            // Unlike InnerText, the query is always applied here; a null query is not treated as
            // the node itself.
            XmlNode nd = node.SelectSingleNode(query);
            if(nd == null)
                return deflt;

            double d;
            // A node that is present but empty or malformed throws instead of returning the
            // default; only a missing node gives the default.
            if(!NumberFormatter.TryParse(nd.InnerText, out d)) {
                throw new SpatialVUException("Expected a valid double in element " + nd.Name);
            }
            return d;
        }

        /// <summary>
        /// Return a node's inner double
        /// </summary>
        /// <param name="node">The node with the inner double</param>
        /// <param name="query">Optional query to use to access the double - defaults to the node</param>
        /// <returns>The double inside the node, or Null if not found</returns>
        public static double? InnerDouble(XmlNode node, string query) {
            XmlNode nd = node.SelectSingleNode(query);
            if(nd == null)
                return null;

            // An empty element counts as absent here, so writing a null double as empty text reads
            // back as null.
            if(String.IsNullOrEmpty(nd.InnerText))
                return null;

            double d;
            if(!NumberFormatter.TryParse(nd.InnerText, out d)) {
                throw new SpatialVUException("Expected a valid double in element " + nd.Name);
            }
            return d;
        }

        /// <summary>
        /// Return a node's inner integer
        /// </summary>
        /// <param name="node">The node with the inner integer</param>
        /// <param name="query">Optional query to use to access the iinteger - defaults to the node</param>
        /// <param name="deflt">Default value to use if the integer is not found</param>
        /// <returns>The integer inside the node, or the default if not found</returns>
        public static int InnerInt(XmlNode node, string query, int deflt) {
            XmlNode nd = node.SelectSingleNode(query);
            if(nd == null)
                return deflt;

            int n;
            // Parsed with the current culture's integer rules; present but invalid text throws
            // rather than falling back.
            if(!Int32.TryParse(nd.InnerText, out n)) {
                throw new SpatialVUException("Expected a valid integer in element " + nd.Name);
            }
            return n;
        }

        /// <summary>
        /// Return a node's inner integer
        /// </summary>
        /// <param name="node">The node with the inner integer</param>
        /// <param name="query">Optional query to use to access the iinteger - defaults to the node</param>
        /// <returns>The integer inside the node, or Null if not found</returns>
        public static int? InnerInt(XmlNode node, string query) {
            XmlNode nd = node.SelectSingleNode(query);
            if(nd == null)
                return null;

            if(String.IsNullOrEmpty(nd.InnerText))
                return null;

            int n;
            if(!Int32.TryParse(nd.InnerText, out n)) {
                throw new SpatialVUException("Expected a valid integer in element " + nd.Name);
            }
            return n;
        }

        /// <summary>
        /// Return a node's inner boolean value
        /// </summary>
        /// <param name="node">The node whose inner node is checked for boolean value</param>
        /// <param name="query">Optional query to get inner node</param>
        /// <param name="deflt">Default value to use if the specified node is not found</param>
        /// <returns>The value inside the node, or the default if not found</returns>
        public static bool InnerBool(XmlNode node, string query, bool deflt) {
            XmlNode nd = node.SelectSingleNode(query);
            // Only "true" in any case counts as true; any other text, including "1" or "yes", is
            // false.
            return nd == null ? deflt : 0 == String.Compare("true", nd.InnerText, true);
        }

        /// <summary>
        /// Return a SVUColor inner color
        /// </summary>
        /// <param name="node">The node whose innner text is expected to be a color</param>
        /// <param name="query">Optional query to get inner node</param>
        /// <param name="deflt">Default value if node or inner is not found</param>
        /// <returns>The color or deflt</returns>
        public static SVUColor InnerSVUColor(XmlNode node, string query, SVUColor deflt) {
            XmlNode nd = node.SelectSingleNode(query);
            return nd == null ? deflt : SVUColorFromString(nd.InnerText);
        }

        /* Attribute stuff */

        /// <summary>
        /// Return an attribute
        /// </summary>
        /// <param name="node">The node with the attribute</param>
        /// <param name="attributeName">Name of the attribute to retrieve</param>
        /// <param name="deflt">Value to use if the attribute is not found</param>
        /// <returns></returns>
        public static string Attribute(XmlNode node, string attributeName, string deflt = null) {
            if(node == null) return deflt;

            // Assumes the node has an attribute collection; nodes without one, such as text nodes,
            // are not handled here.
            XmlAttribute attrib = node.Attributes[attributeName];
            return attrib == null ? deflt : attrib.Value;
        }

        /// <summary>
        /// Return a node's attribute integer value
        /// </summary>
        /// <param name="node">The node with the attribute</param>
        /// <param name="attributeName">Name of the attribute to retrieve</param>
        /// <param name="deflt">Value to use if the attribute is not found</param>
        /// <returns>The integer from the attribute, or the default if not found</returns>
        public static int AttributeInt(XmlNode node, string attributeName, int deflt) {
            if(node == null)
                return deflt;

            string str = Attribute(node, attributeName);
            // Only a missing attribute gives the default; an empty attribute fails to parse and
            // throws.
            if(str == null)
                return deflt;

            int n;
            if(!Int32.TryParse(str, out n)) {
                throw new SpatialVUException("Expected a valid integer for attribute " + attributeName + " of node " + node.Name);
            }
            return n;
        }

        /// <summary>
        /// Return a node's attribute integer value
        /// </summary>
        /// <param name="node">The node with the attribute</param>
        /// <param name="attributeName">Name of the attribute to retrieve</param>
        /// <returns>The integer from the attribute, Nullif not found</returns>
        public static int? AttributeInt(XmlNode node, string attributeName) {
            if(node == null)
                return null;

            string str = Attribute(node, attributeName);
            // Empty counts as absent here, matching the empty string the nullable WriteAttribute
            // overloads write for null.
            if(string.IsNullOrEmpty(str))
                return null;

            int n;
            if(!Int32.TryParse(str, out n)) {
                throw new SpatialVUException("Expected a valid integer for attribute " + attributeName + " of node " + node.Name);
            }
            return n;
        }

        /// <summary>
        /// Same rules as AttributeInt, widened to 64 bits.
        /// </summary>
        public static long Attributelong(XmlNode node, string attributeName, long deflt) {
            if(node == null)
                return deflt;

            string str = Attribute(node, attributeName);
            if(str == null)
                return deflt;

            long n;
            if(!long.TryParse(str, out n)) {
                throw new SpatialVUException("Expected a valid long integer for attribute " + attributeName + " of node " + node.Name);
            }
            return n;
        }

        /// <summary>
        /// An empty attribute returns null, pairing with WriteAttribute for a null long.
        /// </summary>
        public static long? Attributelong(XmlNode node, string attributeName) {
            if(node == null)
                return null;

            string str = Attribute(node, attributeName);
            if(string.IsNullOrEmpty(str))
                return null;

            long n;
            if(!long.TryParse(str, out n)) {
                throw new SpatialVUException("Expected a valid long integer for attribute " + attributeName + " of node " + node.Name);
            }
            return n;
        }

        /// <summary>
        /// Return a node's attribute double value
        /// </summary>
        /// <param name="node">The node with the attribute</param>
        /// <param name="attributeName">Name of the attribute to retrieve</param>
        /// <returns>The double from the attribute, or null if not found</returns>
        public static double? AttributeDouble(XmlNode node, string attributeName) {
            if(node == null)
                return null;

            string str = Attribute(node, attributeName);
            if(string.IsNullOrEmpty(str))
                return null;

            double d;
            if(!NumberFormatter.TryParse(str, out d)) {
                throw new SpatialVUException("Expected a valid double for attribute " + attributeName + " of node " + node.Name);
            }
            return d;
        }

        /// <summary>
        /// Return a node's attribute double value
        /// </summary>
        /// <param name="node">The node with the attribute</param>
        /// <param name="attributeName">Name of the attribute to retrieve</param>
        /// <param name="deflt">Value to use if the attribute is not found</param>
        /// <returns>The double from the attribute, or the default if not found</returns>
        public static double AttributeDouble(XmlNode node, string attributeName, double deflt) {
            if(node == null)
                return deflt;

            string str = Attribute(node, attributeName);
            if(str == null)
                return deflt;

            double d;
            if(!NumberFormatter.TryParse(str, out d)) {
                throw new SpatialVUException("Expected a valid double for attribute " + attributeName + " of node " + node.Name);
            }
            return d;
        }


        /// <summary>
        /// Parsed through the same formatter as doubles, so the error text names a double.
        /// </summary>
        public static float AttributeSingle(XmlNode node, string attributeName, float deflt) {
            if(node == null)
                return deflt;

            string str = Attribute(node, attributeName);
            if(str == null)
                return deflt;

            float d;
            if(!NumberFormatter.TryParse(str, out d)) {
                throw new SpatialVUException("Expected a valid double for attribute " + attributeName + " of node " + node.Name);
            }
            return d;
        }

        /// <summary>
        /// Return a SVUColor attribute
        /// </summary>
        /// <param name="node">The node to search</param>
        /// <param name="attributeName">Name of the attribute (expected to contain a color representation)</param>
        /// <param name="deflt">Optional default value if node or attribute is not found</param>
        /// <returns>The color or deflt</returns>
        public static SVUColor AttributeSVUColor(XmlNode node, string attributeName, SVUColor deflt) {
            if(node == null)
                return deflt;

            string str = Attribute(node, attributeName);
            if(str == null)
                return deflt;

            return SVUColorFromString(str);
        }

        /// <summary>
        /// Return a LinePattern attribute
        /// </summary>
        /// <param name="node">The node to search</param>
        /// <param name="attributeName">Name of the attribute (expected to contain a LinePattern representation)</param>
        /// <param name="deflt">Optional default value if node or attribute is not found</param>
        /// <returns>The LinePattern or deflt</returns>
        public static LinePattern AttributeLinePattern(XmlNode node, string attributeName, LinePattern deflt) {
            if(node == null)
                return deflt;

            string str = Attribute(node, attributeName);
            if(str == null)
                return deflt;

            return LinePatternFromString(str);
        }

        /// <summary>
        /// Return a bool stored as an attribute
        /// </summary>
        /// <param name="node">Node to check for attribute</param>
        /// <param name="attributeName">Name of the attribute to check against 'true'</param>
        /// <param name="deflt">Default value to use if the attribute is not found</param>
        /// <returns>A boolean value of the attribute</returns>
        public static bool AttributeBool(XmlNode node, string attributeName, bool deflt) {
            if(node == null)
                return deflt;

            string str = Attribute(node, attributeName);
            // Same rule as InnerBool: only a case-insensitive "true" is true.
            return str == null ? deflt : 0 == String.Compare("true", str, true);
        }

        /* Utility Stuff */
        public static LinePattern LinePatternFromString(string str) {
            // All whitespace, including inner spaces, is removed before parsing, so "Dash Dot"
            // matches DashDot.
            str = str.Replace(" ", "");
            str = str.Replace("\t", "");
            str = str.Replace("\r", "");
            str = str.Replace("\n", "");
            // Blank text means a solid line rather than an error.
            if(str == "") return LinePattern.Solid;
            if(str.StartsWith("0x", StringComparison.CurrentCultureIgnoreCase)) {
                int v;
                // Hex is parsed into a signed int and then cast, so "0xFFFFFFFF" becomes -1 and
                // casts back to 0xFFFFFFFF, Solid.
                if(int.TryParse(str.Substring(2), System.Globalization.NumberStyles.HexNumber, null, out v)) {
                    return (LinePattern)(uint)v;
                }
            }

            // Any other text must be an enum member name in any case; unknown names throw from
            // Enum.Parse.
            return (LinePattern)Enum.Parse(typeof(LinePattern), str, true);
        }

        public static string LinePatternToString(LinePattern lp) {
            switch (lp) {
                case LinePattern.Solid:
                case LinePattern.Dash:
                case LinePattern.Dot:
                case LinePattern.DashDot:
                case LinePattern.DashDotDot:
                    return lp.ToString();
                default:
                    // Unnamed patterns are written as hex, e.g. 0x0F0F0F0F gives "0xF0F0F0F",
                    // which LinePatternFromString reads back.
                    return "0x" + ((int)lp).ToString("X");
            }
        }

        /// <summary>
        /// Accepts a colour name, a single packed ARGB integer, or 3 or 4 comma-separated
        /// components.
        /// </summary>
        public static SVUColor SVUColorFromString(string str) {
            str = str.Replace(" ", "");
            str = str.Replace("\t", "");
            str = str.Replace("\r", "");
            str = str.Replace("\n", "");
            // Blank text gives black rather than an error.
            if(str == "")
                return SVUColor.Black;
            SVUColor color;
            try {
                // A leading digit or minus sign selects the numeric forms; anything else is
                // treated as a colour name.
                if(Char.IsDigit(str[0]) || str[0] == '-') {
                    if(str.IndexOf(',') == -1) {
                        int clrn;
                        uint uclrn;
                        if(uint.TryParse(str, out uclrn)) {
                            clrn = unchecked((int)uclrn);
                        } else if(!int.TryParse(str, out clrn)) {
                            throw new SpatialVUException("Invalid colour number or name in color string");
                        }
                        color = SVUColor.FromArgb(clrn);
                    } else {
                        string[] parts = str.Split(',');
                        if(parts.GetLength(0) == 4) {
                            int alpha, red, green, blue;
                            if(!int.TryParse(parts[0], out alpha)) {
                                throw new SpatialVUException("Invalid number for alpha component");
                            }
                            if(!int.TryParse(parts[1], out red)) {
                                throw new SpatialVUException("Invalid number for red component");
                            }
                            if(!int.TryParse(parts[2], out green)) {
                                throw new SpatialVUException("Invalid number for green component");
                            }
                            if(!int.TryParse(parts[3], out blue)) {
                                throw new SpatialVUException("Invalid number for blue component");
                            }
                            // With four parts the order is alpha, red, green, blue, matching
                            // ColorToString's output.
                            color = SVUColor.FromArgb(alpha, red, green, blue);
                        } else if(parts.GetLength(0) == 3) {
                            int red, green, blue;
                            if(!int.TryParse(parts[0], out red)) {
                                throw new SpatialVUException("Invalid number for red component");
                            }
                            if(!int.TryParse(parts[1], out green)) {
                                throw new SpatialVUException("Invalid number for green component");
                            }
                            if(!int.TryParse(parts[2], out blue)) {
                                throw new SpatialVUException("Invalid number for blue component");
                            }
                            color = SVUColor.FromArgb(red, green, blue);
                        } else {
                            throw new SpatialVUException("Invalid number of components in a color spec");
                        }
                    }
                } else {
                    color = SVUColor.FromName(str);
                }
            } catch(Exception e) {
                // Every failure, including its own component errors, is rewrapped so callers get
                // one exception type with the cause kept inside.
                throw new SpatialVUException("Unable to determine colour: " + e.Message, e);
            }
            return color;
        }

        public static string ColorToString(SVUColor c) {
            // Known colours are written by name; all others as "A,R,G,B", which SVUColorFromString
            // reads back.
            return c.IsKnownColor ? c.Name : (c.A.ToString() + "," + c.R.ToString() + "," + c.G.ToString() + "," + c.B.ToString());
        }

        public static HorizontalPlacement HorizontalPlacementFromString(string str) {
            str = str.Trim();
            // Matching ignores case and surrounding whitespace; any other text throws.
            if(0 == String.Compare(HorizontalPlacement.Left.ToString(), str, true)) return HorizontalPlacement.Left;
            if(0 == String.Compare(HorizontalPlacement.Right.ToString(), str, true)) return HorizontalPlacement.Right;
            if(0 == String.Compare(HorizontalPlacement.Center.ToString(), str, true)) return HorizontalPlacement.Center;
            throw new SpatialVUException("Invalid HorizontalPlacement specified");
        }

        public static VerticalPlacement VerticalPlacementFromString(string str) {
            str = str.Trim();
            if(0 == String.Compare(VerticalPlacement.Bottom.ToString(), str, true)) return VerticalPlacement.Bottom;
            if(0 == String.Compare(VerticalPlacement.Top.ToString(), str, true)) return VerticalPlacement.Top;
            if(0 == String.Compare(VerticalPlacement.VCenter.ToString(), str, true)) return VerticalPlacement.VCenter;
            throw new SpatialVUException("Invalid VerticalPlacement specified");
        }
        /* Writing stuff */

        public static void WriteAttribute(XmlWriter xw, string attributeName, long number) {
            xw.WriteAttributeString(attributeName, number.ToString());
        }
        public static void WriteAttribute(XmlWriter xw, string attributeName, long? number) {
            // A null value is written as an empty attribute, which the nullable readers turn back
            // into null.
            string v = number != null ? number.ToString() : "";
            xw.WriteAttributeString(attributeName, v);
        }
        public static void WriteAttribute(XmlWriter xw, string attributeName, int number) {
            xw.WriteAttributeString(attributeName, number.ToString());
        }

        public static void WriteAttribute(XmlWriter xw, string attributeName, string s) {
            xw.WriteAttributeString(attributeName, s);
        }

        public static void WriteAttribute(XmlWriter xw, string attributeName, int? number) {
            string v = number != null ? number.ToString() : "";
            xw.WriteAttributeString(attributeName, v);
        }

        public static void WriteAttribute(XmlWriter xw, string attributeName, double number) {
            // Doubles go through NumberFormatter so the text round-trips through the matching
            // TryParse readers.
            xw.WriteAttributeString(attributeName, NumberFormatter.ToString(number));
        }

        public static void WriteAttribute(XmlWriter xw, string attributeName, double? number) {
            xw.WriteAttributeString(attributeName, NumberFormatter.ToString(number));
        }

        public static void WriteAttribute(XmlWriter xw, string attributeName, float number) {
            xw.WriteAttributeString(attributeName, NumberFormatter.ToString((double)number));
        }
    }
}
