/*
 * Reads typed values from XML nodes. Each method takes a fallback that it returns when the thing
 * sought is absent. The Inner methods find a child node by XPath and convert its text, while the
 * Attribute methods look an attribute up by name through Attribute and then convert its value. A
 * failed conversion throws a plain Exception naming the node, except in the boolean readers, which
 * never throw and read any text other than the true string as false. Floating-point text goes
 * through TryParseFloat or TryParseDouble, which retry with comma and dot decimal separators after
 * the current culture fails.
 */
using System;
using System.Xml;
using System.Globalization;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    /// <summary>
    /// Helper class for reading XML.
    /// </summary>
    public static class XmlHelper
    {
        /// <summary>
        /// Utility method for returning the InnerText from a node using an XPath query
        /// returning a default value if the node cannot be found.
        /// </summary>
        /// <param name="node">XmlNode from which to search</param>
        /// <param name="query">XPath query to apply on this<paramref name="node"/></param>
        /// <param name="deflt">Default value to return</param>
        /// <returns>The inner text of the node found, or the default</returns>
        /// <seealso cref="InnerBool(XmlNode,string,bool)"/>
        /// <seealso cref="InnerInt(XmlNode,string,int)"/>
        /// <seealso cref="InnerDouble(XmlNode,string,double)"/>
        /// <seealso cref="XmlNode.SelectSingleNode"/>
        /// <seealso cref="XmlNode.InnerText"/>
        /// <seealso cref="XmlNode"/>
        /// <seealso cref="Attribute(XmlNode,string,string)"/>
        /// <seealso cref="XmlAttribute"/>
        public static string InnerText(XmlNode node, string query, string deflt)
        {
            // SelectSingleNode returns the first match in document order, so when several nodes
            // match only the first is read; the InnerText of an element joins the text of all its
            // descendants.
            XmlNode subnode = node.SelectSingleNode(query);
            if (subnode == null)
            {
                return deflt;
            }
            else
            {
                return subnode.InnerText;
            }
        }
        /// <summary>
        /// Utility method for returning the InnerText converted to a double from a node using an XPath query
        /// returning a default value if the node cannot be found.
        /// </summary>
        /// <param name="node">XmlNode from which to search</param>
        /// <param name="query">XPath query to apply on this<paramref name="node"/></param>
        /// <param name="deflt">Default value to return</param>
        /// <returns>Returns the value as a double if not then throws an exception</returns>
        /// <seealso cref="InnerText(XmlNode,string,string)"/>
        /// <seealso cref="InnerBool(XmlNode,string,bool)"/>
        /// <seealso cref="InnerInt(XmlNode,string,int)"/>
        /// <seealso cref="InnerDouble(XmlNode,string,double)"/>
        /// <seealso cref="XmlNode.SelectSingleNode"/>
        /// <seealso cref="XmlNode.InnerText"/>
        /// <seealso cref="XmlNode"/>
        /// <seealso cref="Attribute(XmlNode,string,string)"/>
        /// <seealso cref="XmlAttribute"/>
        public static double InnerDouble(XmlNode node, string query, double deflt)
        {
            // Only a missing node yields the default. A node that is present but empty, such as an
            // empty element, has text that cannot parse, so it throws rather than falling back.
            XmlNode subnode = node.SelectSingleNode(query);
            if (subnode == null)
            {
                return deflt;
            }
            double dbl;
            // Goes through TryParseDouble, so text written with either a comma or a dot as decimal
            // separator is accepted if the current culture rejects it.
            if (!TryParseDouble(subnode.InnerText, out dbl))
            {
                throw new Exception("Cannot convert inner text of node to double " + subnode.Name);
            }
            return dbl;
        }
        /// <summary>
        /// Utility method for returning the InnerText converted to an int from a node using an XPath query
        /// returning a default value if the node cannot be found.
        /// </summary>
        /// <param name="node">XmlNode from which to search</param>
        /// <param name="query">XPath query to apply on this<paramref name="node"/></param>
        /// <param name="deflt">Default value to return</param>
        /// <returns>Returns the int of if not then throws an exception</returns>
        /// <seealso cref="InnerText(XmlNode,string,string)"/>
        /// <seealso cref="InnerBool(XmlNode,string,bool)"/>
        /// <seealso cref="InnerInt(XmlNode,string,int)"/>
        /// <seealso cref="InnerDouble(XmlNode,string,double)"/>
        /// <seealso cref="XmlNode.SelectSingleNode"/>
        /// <seealso cref="XmlNode.InnerText"/>
        /// <seealso cref="XmlNode"/>
        /// <seealso cref="Int32.MinValue"/>
        /// <seealso cref="Int32.MaxValue"/>
        /// <seealso cref="Int32.Parse"/>
        /// <seealso cref="Int32.TryParse"/>
        /// <seealso cref="Attribute(XmlNode,string,string)"/>
        /// <seealso cref="XmlAttribute"/>
        /// <seealso cref="AttributeInt(XmlNode,string,int)"/>
        public static int InnerInt(XmlNode node, string query, int deflt)
        {
            XmlNode subnode = node.SelectSingleNode(query);
            if (subnode == null)
            {
                return deflt;
            }
            int v;
            // Int32.TryParse uses the current culture with integer style: a sign and surrounding
            // whitespace are allowed, but "12.0", an empty text or a value outside the Int32 range
            // fails and throws.
            if (!Int32.TryParse(subnode.InnerText, out v))
            {
                throw new Exception("Cannot convert inner text of node to int " + subnode.Name);
            }
            return v;
        }
        /// <summary>
        /// Utility method for returning the InnerText converted to a boolean from a node using an XPath query
        /// returning a default value if the node cannot be found.
        /// </summary>
        /// <param name="node">XmlNode from which to search</param>
        /// <param name="query">XPath query to apply on this<paramref name="node"/></param>
        /// <param name="deflt">Default value to return</param>
        /// <returns>Returns the value as a boolean</returns>
        /// <seealso cref="InnerText(XmlNode,string,string)"/>
        /// <seealso cref="InnerBool(XmlNode,string,bool)"/>
        /// <seealso cref="InnerInt(XmlNode,string,int)"/>
        /// <seealso cref="InnerDouble(XmlNode,string,double)"/>
        /// <seealso cref="XmlNode.SelectSingleNode"/>
        /// <seealso cref="XmlNode.InnerText"/>
        /// <seealso cref="XmlNode"/>
        /// <seealso cref="bool"/>
        /// <seealso cref="Boolean"/>
        /// <seealso cref="Boolean.TrueString"/>
        /// <seealso cref="String.Compare(string,string,bool)"/>
        /// <seealso cref="Attribute(XmlNode,string,string)"/>
        /// <seealso cref="XmlAttribute"/>
        public static bool InnerBool(XmlNode node, string query, bool deflt)
        {
            XmlNode subnode = node.SelectSingleNode(query);
            if (subnode == null)
            {
                return deflt;
            }
            else
            {
                // Case-insensitive match against "True": "true" and "TRUE" give true, while "1",
                // "yes", text padded with spaces or an empty element give false. The default is
                // used only when the node is missing.
                return (string.Compare(bool.TrueString, subnode.InnerText, true) == 0);
            }

        }

        /// <summary>
        /// Utility Method for returning a string value of a specified attribute of a node
        /// </summary>
        /// <param name="node">XmlNode from which to return the attribute</param>
        /// <param name="attributeName">Name of the attribute</param>
        /// <param name="deflt">Default value if the attribute is not available on the node</param>
        /// <returns>The attribute value as a string, or the default</returns>
        /// <seealso cref="XmlAttribute"/>
        public static string Attribute(XmlNode node, string attributeName, string deflt)
        {
            // The indexer returns null when no attribute of that name exists. A present but empty
            // attribute returns an empty string, not the default, and the typed readers below
            // decide how to treat it.
            XmlAttribute attribute = node.Attributes[attributeName];
            if (attribute == null)
            {
                return deflt;
            }
            else
            {
                return attribute.Value;
            }
        }
        /// <summary>
        /// Utility Method for returning an attribute of the node that ia a datetime, or throw an exception
        /// </summary>
        /// <param name="node">The node from which to retrieve the value</param>
        /// <param name="attributeName">Name of the attribute to retrieve</param>
        /// <param name="deflt">A default value to return if the attribute does not exist</param>
        /// <returns></returns>
        /// <seealso cref="Attribute(XmlNode,string,string)"/>
        /// <seealso cref="DateTime"/>
        /// <seealso cref="Nullable{DateTime}"/>
        public static DateTime? AttributeDateTime(XmlNode node, string attributeName, DateTime? deflt)
        {
            // Null is passed as the fallback so that an absent attribute can be told apart from an
            // empty one.
            string val = Attribute(node, attributeName, null);
            if (val == null)
            {
                return deflt;
            }
            else
            {
                DateTime d;
                // Parsed with the current culture; unlike the double and bool readers, an empty
                // attribute reaches this parse, fails and throws.
                if (!DateTime.TryParse(val, out d))
                {
                    throw new Exception("Unable to parse DateTime attribute " + attributeName + " of node " + node.Name);
                }
                return d;
            }
        }
        /// <summary>
        /// Utility Method for returning an attribute of the node that ia a int, or throw an exception
        /// </summary>
        /// <param name="node">The node from which to retrieve the value</param>
        /// <param name="attributeName">Name of the attribute to retrieve</param>
        /// <param name="deflt">A default value to return if the attribute does not exist</param>
        /// <returns>The int value stored in the attribute</returns>
        /// <seealso cref="Attribute(XmlNode,string,string)"/>
        public static int AttributeInt(XmlNode node, string attributeName, int deflt)
        {
            string val = Attribute(node, attributeName, null);
            if (val == null)
            {
                return deflt;
            }
            else
            {
                int i;
                // An empty value, a decimal point or a number outside the Int32 range fails here
                // and throws, for example "3000000000".
                if (!int.TryParse(val, out i))
                {
                    throw new Exception("Unable to parse int attribute " + attributeName + " of node " + node.Name);
                }
                return i;
            }
        }
        /// <summary>
        /// Utility Method for returning an attribute of the node that ia a int64, or throw an exception
        /// </summary>
        /// <param name="node">The node from which to retrieve the value</param>
        /// <param name="attributeName">Name of the attribute to retrieve</param>
        /// <param name="deflt">A default value to return if the attribute does not exist</param>
        /// <returns></returns>
        /// <seealso cref="Attribute(XmlNode,string,string)"/>
        /// <seealso cref="Int64"/>
        /// <seealso cref="Int64.MaxValue"/>
        /// <seealso cref="Int64.Parse"/>
        public static long AttributeLong(XmlNode node, string attributeName, long deflt)
        {
            string val = Attribute(node, attributeName, null);
            if (val == null)
            {
                return deflt;
            }
            else
            {
                long j;
                // Accepts the wider Int64 range, so "3000000000" parses here though AttributeInt
                // throws on it.
                if (!Int64.TryParse(val, out j))
                {
                    throw new Exception("Unable to parse int64 attribute " + attributeName + " of node " + node.Name);
                }
                return j;
            }
        }
        /// <summary>
        /// Utility Method for returning an attribute of the node that ia a Nullable int, or throw an exception
        /// </summary>
        /// <param name="node">The node from which to retrieve the value</param>
        /// <param name="attributeName">Name of the attribute to retrieve</param>
        /// <param name="deflt">A default value to return if the attribute does not exist</param>
        /// <returns></returns>
        /// <seealso cref="Attribute(XmlNode,string,string)"/>
        /// <seealso cref="Int32.TryParse"/>
        /// <seealso cref="Int32.Parse"/>
        /// <seealso cref="int"/>
        /// <seealso cref="Int32"/>
        /// <seealso cref="String.Trim()"/>
        public static int? AttributeNullableInt(XmlNode node, string attributeName, int? deflt = null)
        {
            // Absent, empty and whitespace-only values all give the default, so this reader can
            // hand back null for blank input. Only text with other characters is parsed, and it
            // throws when that fails.
            string val = Attribute(node, attributeName, null);
            if (val == null)
            {
                return deflt;
            }
            else if (val.Trim() == string.Empty)
            {
                return deflt;
            }
            else
            {
                int id;
                // Whitespace around the digits is accepted, so " 42 " gives 42.
                if (!int.TryParse(val, out id))
                {
                    throw new Exception("Unable to parse int attribute " + attributeName + " of node " + node.Name);
                }
                return id;
            }
        }
        /// <summary>
        /// Try to convert a string to a floating point value, return a boolean status, and if conversion
        /// succeeded, set result appropriately
        /// </summary>
        /// <param name="s"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public static bool TryParseFloat(string s, out float result)
        {
            // Tries three parses in turn and stops at the first success. On total failure the
            // result is 0 and false is returned, and a null string fails all three.
            if (float.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out result))
            {
                return true;
            }
            // A fresh NumberFormatInfo keeps its neutral settings except the separator set here;
            // with NumberStyles.Float a sign, an exponent and surrounding whitespace are allowed,
            // but group separators are not.
            if (float.TryParse(s, NumberStyles.Float, new NumberFormatInfo() { NumberDecimalSeparator = "," }, out result))
            {
                return true;
            }
            if (float.TryParse(s, NumberStyles.Float, new NumberFormatInfo() { NumberDecimalSeparator = "." }, out result))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Try to convert a string to a double value, return a boolean status, and if conversion
        /// succeeded, set result appropriately
        /// </summary>
        /// <param name="str"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public static bool TryParseDouble(string str, out double result)
        {
            // The current culture is tried first, so the two fallbacks are reached only when that
            // parse fails.
            if (double.TryParse(str, NumberStyles.Float, CultureInfo.CurrentCulture, out result))
            {
                return true;
            }
            // The fallback separators let files written under cultures using a comma or a dot as
            // decimal mark both read back.
            if (double.TryParse(str, NumberStyles.Float, new NumberFormatInfo() { NumberDecimalSeparator = "," }, out result))
            {
                return true;
            }
            if (double.TryParse(str, NumberStyles.Float, new NumberFormatInfo() { NumberDecimalSeparator = "." }, out result))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Utility Method for returning an attribute of the node that ia a double, or throw an exception
        /// </summary>
        /// <param name="node">The node from which to retrieve the value</param>
        /// <param name="attributeName">Name of the attribute to retrieve</param>
        /// <param name="deflt">A default value to return if the attribute does not exist</param>
        /// <returns></returns>
        /// <seealso cref="Double"/>
        /// <seealso cref="Double.MaxValue"/>
        /// <seealso cref="Double.Parse"/>
        /// <seealso cref="Attribute(XmlNode,string,string)"/>
        public static double AttributeDouble(XmlNode node, string attributeName, double deflt)
        {
            string val = Attribute(node, attributeName, null);
            // Null and empty both count as absent here, but whitespace-only text is neither, so it
            // reaches the parse, fails and throws.
            if (String.IsNullOrEmpty(val))
            {
                return deflt;
            }
            else
            {
                double d;
                if (TryParseDouble(val, out d))
                {
                    return d;
                }
                else
                {
                    throw new Exception("Unable to parse double attribute " + attributeName + " of node " + node.Name);
                }
            }
        }
        /// <summary>
        /// Utility Method for returning an attribute of the node that ia a double?, or throw an exception
        /// </summary>
        /// <param name="node">The node from which to retrieve the value</param>
        /// <param name="attributeName">Name of the attribute to retrieve</param>
        /// <param name="deflt">A default value to return if the attribute does not exist</param>
        /// <returns></returns>
        /// <seealso cref="Double.TryParse"/>
        /// <seealso cref="Double"/>
        /// <seealso cref="Double.MaxValue"/>
        /// <seealso cref="Double.Parse"/>
        /// <seealso cref="Attribute(XmlNode,string,string)"/>
        public static double? AttributeNullableDouble(XmlNode node, string attributeName, double? deflt = null)
        {
            string val = Attribute(node, attributeName, null);
            // Same rules as AttributeDouble, except that the fallback may be null, so a blank
            // attribute can produce null.
            if (string.IsNullOrEmpty(val))
            {
                return deflt;
            }
            else
            {
                double d;
                if (!TryParseDouble(val, out d))
                {
                    throw new Exception("Unable to parse double attribute " + attributeName + " of node " + node.Name);
                }
                return d;
            }
        }

        /// <summary>
        /// Reads a float with the same rules as AttributeDouble: null or empty gives the default,
        /// other text goes through TryParseFloat, and a failed parse throws.
        /// </summary>
        public static float AttributeSingle(XmlNode node, string attributeName, float deflt)
        {
            var val = Attribute(node, attributeName, null);
            if (string.IsNullOrEmpty(val))
                return deflt;

            if (TryParseFloat(val, out var f))
                return f;
            throw new Exception("Unable to parse double attribute " + attributeName + " of node " + node.Name);

        }
        /// <summary>
        /// Utility Method for returning an attribute of the node that ia a bool, or throw an exception
        /// </summary>
        /// <param name="node">The node from which to retrieve the value</param>
        /// <param name="attributeName">Name of the attribute to retrieve</param>
        /// <param name="deflt">A default value to return if the attribute does not exist</param>
        /// <returns></returns>
        /// <seealso cref="bool"/>
        /// <seealso cref="Boolean"/>
        /// <seealso cref="Boolean.TrueString"/>
        /// <seealso cref="String.Compare(string,string,bool)"/>
        /// <seealso cref="Attribute(XmlNode,string,string)"/>
        public static bool AttributeBool(XmlNode node, string attributeName, bool deflt)
        {
            string val = Attribute(node, attributeName, null);
            // A missing or empty attribute gives the default.
            if (string.IsNullOrEmpty(val))
            {
                return deflt;
            }
            else
            {
                // Any other value is true only if it matches "True" case-insensitively, so
                // "false", "1" or "yes" all give false and never throw.
                return (string.Compare(bool.TrueString, val, true) == 0);
            }
        }
    }

}
