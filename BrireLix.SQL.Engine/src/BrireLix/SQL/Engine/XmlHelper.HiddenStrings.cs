/*
 * Reads typed values from XML settings nodes with fallbacks, and writes and reads single values
 * tagged with their type. The Inner helpers select a child by XPath and parse its text, while the
 * Attribute helpers read a named attribute; both return the supplied default when the item is
 * missing and throw SQLEngineException, naming the node, when present text does not parse.
 * WriteObject and ReadObject form a pair around a type attribute and a value attribute, and
 * LoadAssemblyAnyVersion loads an assembly after removing one part of its comma-separated name.
 */
using System;
using System.Reflection;
using System.Text;
using System.Xml;

namespace BrireLix.SQL.Engine
{
    public static class XmlHelper
    {
        /// <summary>
        /// query is an XPath expression relative to node; only the first match is used, and its
        /// InnerText joins all descendant text.
        /// </summary>
        public static String InnerText(XmlNode node, String query, String deflt)
        {
            XmlNode childNode = node.SelectSingleNode(query);
            if (childNode == null)
                return deflt;
            return childNode.InnerText;
        }

        public static double InnerDouble(XmlNode node, String query, double deflt)
        {
            XmlNode childNode = node.SelectSingleNode(query);
            if (childNode == null)
                return deflt;
            double result;
            // Parsing uses the current culture, so text written under a different decimal
            // separator may fail; an empty element throws instead of falling back to deflt.
            if (! double.TryParse(childNode.InnerText, out result))
                throw new SQLEngineException(Strings.Get(1497955250) + childNode.Name);
            return result;
        }

        public static int InnerInt(XmlNode node, String query, int deflt)
        {
            XmlNode childNode = node.SelectSingleNode(query);
            if (childNode == null)
                return deflt;
            int result;
            if (! int.TryParse(childNode.InnerText, out result))
                throw new SQLEngineException(Strings.Get(1497955224) + childNode.Name);
            return result;
        }

        public static bool InnerBool(XmlNode node, String query, bool deflt)
        {
            XmlNode childNode = node.SelectSingleNode(query);
            if (childNode == null)
                return deflt;
            // Only a case-insensitive match of one fixed text gives true; any other content, empty
            // included, gives false without an error, unlike the numeric helpers.
            return String.Compare(Strings.Get(1497955279), childNode.InnerText, true) == 0;
        }

        public static String Attribute(XmlNode node, String attributeName, String deflt)
        {
            // Expects an element node with a non-null Attributes collection; a missing attribute
            // returns deflt.
            XmlAttribute attribute = node.Attributes[attributeName];
            if (attribute == null)
                return deflt;
            return attribute.Value;
        }

        public static int AttributeInt(XmlNode node, String attributeName, int deflt)
        {
            // Passing null as the default tells a missing attribute apart from one with empty
            // text, which fails to parse and throws.
            String val = Attribute(node, attributeName, null);
            if (val == null)
                return deflt;
            int result;
            if (! int.TryParse(val, out result))
                throw new SQLEngineException(Strings.Get(1497955282) + attributeName + Strings.Get(1497954308) + node.Name);
            return result;
        }

        public static double AttributeDouble(XmlNode node, String attributeName, double deflt)
        {
            String val = Attribute(node, attributeName, null);
            if (val == null)
                return deflt;
            double result;
            if (! double.TryParse(val, out result))
                throw new SQLEngineException(Strings.Get(1497954324) + attributeName + Strings.Get(1497954308) + node.Name);
            return result;
        }

        public static String FormatDateTime(DateTime value)
        {
            // Current-culture text, the same form AttributeDate and ReadObject parse back with
            // DateTime.TryParse.
            return value.ToString();
        }

        public static DateTime AttributeDate(XmlNode node, String attributeName, DateTime deflt)
        {
            String val = Attribute(node, attributeName, null);
            if (val == null)
                return deflt;
            DateTime result;
            if (! DateTime.TryParse(val, out result))
                throw new SQLEngineException(Strings.Get(1497954425) + attributeName + Strings.Get(1497954308) + node.Name);
            return result;
        }
        
        /// <summary>
        /// Writes one element with a type attribute and, unless obj is null, a value attribute from
        /// ToString. Float and decimal share the double tag, and all four integer types share one
        /// tag, so ReadObject returns them as double and long.
        /// </summary>
        public static void WriteObject(XmlWriter xw, object obj, String name)
        {
            xw.WriteStartElement(name);
            if (obj == null)
            {
                xw.WriteAttributeString(Strings.Get(1497950924), Strings.Get(1497949125));
            }
            else if (obj is double || obj is float || obj is decimal)
            {
                xw.WriteAttributeString(Strings.Get(1497950924), Strings.Get(1497954473));
                xw.WriteAttributeString(Strings.Get(1497954493), obj.ToString());
            }
            else if (obj is int || obj is byte || obj is long || obj is short)
            {
                xw.WriteAttributeString(Strings.Get(1497950924), Strings.Get(1497954433));
                xw.WriteAttributeString(Strings.Get(1497954493), obj.ToString());
            }
            else if (obj is DateTime)
            {
                xw.WriteAttributeString(Strings.Get(1497950924), Strings.Get(1497954451));
                xw.WriteAttributeString(Strings.Get(1497954493), obj.ToString());
            }
            else if (obj is String)
            {
                xw.WriteAttributeString(Strings.Get(1497950924), Strings.Get(1497954530));
                xw.WriteAttributeString(Strings.Get(1497954493), obj.ToString());
            }
            else
                throw new SQLEngineException(Strings.Get(1497954551) + obj.GetType().ToString());
            xw.WriteEndElement();
        }

        public static Object ReadObject(XmlNode xn)
        {
            // A missing type attribute defaults to the string tag, so an untyped element reads
            // back as its value text; a missing value attribute reads as empty.
            String dataType = Attribute(xn, Strings.Get(1497950924), Strings.Get(1497954530));
            String val = Attribute(xn, Strings.Get(1497954493), String.Empty);

            // Tags are compared with ==, an exact, case-sensitive match.
            if (dataType == Strings.Get(1497949125))
            {
                return null;
            }
            else if (dataType == Strings.Get(1497954473))
            {
                double result;
                if (! Double.TryParse(val, out result))
                    throw new SQLEngineException(Strings.Get(1497954513) + val);
                return result;
            }
            else if (dataType == Strings.Get(1497954433))
            {
                // Every integer tag comes back as a long whatever type was written, so a written
                // int reads back boxed as long and will not unbox directly to int.
                long result64;
                if (! Int64.TryParse(val, out result64))
                    throw new SQLEngineException(Strings.Get(1497954621) + val);
                return result64;
            }
            else if (dataType == Strings.Get(1497954451))
            {
                DateTime result2;
                if (! DateTime.TryParse(val, out result2))
                    throw new SQLEngineException(Strings.Get(1497954663) + val);
                return result2;
            }
            else if (dataType == Strings.Get(1497954530))
            {
                return val;
            }
            else
            {
                throw new SQLEngineException(Strings.Get(1497954639) + dataType);
            }
        }


        /// <summary>
        /// Shares the error text of AttributeDouble.
        /// </summary>
        public static float AttributeSingle(XmlNode node, String attributeName, float deflt)
        {
            String val = Attribute(node, attributeName, null);
            if (val == null)
                return deflt;
            float result;
            if (! Single.TryParse(val, out result))
                throw new SQLEngineException(Strings.Get(1497954324) + attributeName + Strings.Get(1497954308) + node.Name);
            return result;
        }


        public static bool AttributeBool(XmlNode node, String attributeName, bool deflt)
        {
            String val = Attribute(node, attributeName, null);
            if (val == null)
                return deflt;
            // Same rule as InnerBool: only the one fixed text, in any letter case, is true.
            return String.Compare(Strings.Get(1497955279), val, true) == 0;
        }

        /// <summary>
        /// Load an assembly by name, leaving out any version part of the name.
        /// </summary>
        /// <param name="name">The name of the assembly to load; a version part in it is ignored.</param>
        public static System.Reflection.Assembly LoadAssemblyAnyVersion(String name)
        {
            // Splits on commas without trimming, so parts keep their leading spaces when rejoined.
            String[] names = name.Split(',');
            int assemblyLoc = -1;
            for (int i = 0; i < names.Length; i++)
            {
                // Picks the first part whose trimmed text starts with a fixed prefix, ignoring
                // case; only that one part is removed.
                if (names[i].Trim().StartsWith(Strings.Get(1497954750), StringComparison.CurrentCultureIgnoreCase))
                {
                    assemblyLoc = i;
                    break;
                }
            };

            StringBuilder sb = new StringBuilder();
            // Example: parts p0, p1, p2 with p1 matching rejoin as "p0, p2"; with no match,
            // assemblyLoc stays -1 and the name is rebuilt unchanged.
            for (int i = 0; i < names.Length; i++)
            {
                if (i != assemblyLoc)
                {
                    if (sb.Length > 0)
                        sb.Append(',');
                    sb.Append(names[i]);
                }
            };

            return Assembly.Load(sb.ToString());
        }

    }
}
