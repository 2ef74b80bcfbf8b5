/*
 * Reads typed values from XML, either from the text of the first node that matches an XPath query
 * or from a named attribute. Each reader returns the supplied default when the node or attribute
 * is absent, and throws with the offending XML when a present value cannot be parsed. The
 * attribute readers all go through Attribute, passing null as its default to detect absence. The
 * nullable variants also treat a blank value as absent.
 */
namespace BrireLix.Instruments;

using System;
using System.Xml;

public static class XmlHelper
{
    public static string InnerText(XmlNode node, string query, string deflt)
    {
        // The query is evaluated relative to node, and InnerText joins all text beneath the match.
        XmlNode n = node.SelectSingleNode(query);
        if (n == null)
        {
            return deflt;
        }

        return n.InnerText;
    }

    public static double InnerDouble(XmlNode node, string query, double deflt)
    {
        XmlNode n = node.SelectSingleNode(query);
        if (n == null)
        {
            return deflt;
        }
        // Parses with the current culture, unlike AttributeDouble, which hands the text to
        // NumberFormatter.
        if (!double.TryParse(n.InnerText, out double result))
        {
            throw new Exception("Invalid number in " + n.Name + ". Inside " + n.OuterXml);
        }

        return result;
    }

    public static int InnerInt(XmlNode node, string query, int deflt)
    {
        XmlNode n = node.SelectSingleNode(query);
        if (n == null)
        {
            return deflt;
        }
        if (!int.TryParse(n.InnerText, out int result))
        {
            throw new Exception("Invalid number in " + n.Name + ". Inside " + n.OuterXml);
        }
        return result;
    }

    public static bool InnerBool(XmlNode node, string query, bool deflt)
    {
        XmlNode n = node.SelectSingleNode(query);
        if (n == null)
        {
            return deflt;
        }
        // The comparison ignores case, and any other text, including "1", yields false rather than
        // throwing.
        return String.Compare("true", n.InnerText, true) == 0;
    }

    public static string Attribute(XmlNode node, string attributeName, string deflt)
    {
        // Attributes is null for node types that cannot carry attributes, such as text nodes, so
        // node should be an element.
        XmlAttribute n = node.Attributes[attributeName];
        if (n == null)
        {
            return deflt;
        }

        return n.Value;
    }


    public static int AttributeInt(XmlNode node, string attributeName, int deflt)
    {
        string val = Attribute(node, attributeName, null);
        if (val == null)
        {
            return deflt;
        }

        // Here a blank value is not treated as absent, so it throws, unlike in
        // AttributeNullableInt.
        if (!int.TryParse(val, out int result))
        {
            throw new Exception("Invalid number in " + attributeName + ". Inside " + node.Name + ". " + node.OuterXml);
        }
        return result;
    }

    public static int? AttributeNullableInt(XmlNode node, string attributeName, int? deflt)
    {
        string val = Attribute(node, attributeName, null);
        if (val == null)
        {
            return deflt;
        }
        // A value of only whitespace counts as absent and returns the default.
        if (val.Trim() == String.Empty)
        {
            return deflt;
        }
        if (!int.TryParse(val, out int result))
        {
            throw new Exception("Invalid number in " + attributeName + ". Inside " + node.Name + ". " + node.OuterXml);
        }
        return result;
    }


    public static double AttributeDouble(XmlNode node, string attributeName, double deflt)
    {
        string val = Attribute(node, attributeName, null);
        if (val == null)
        {
            return deflt;
        }
        try
        {
            return NumberFormatter.StringToDouble(val);
        }
        catch (Exception)
        {
            // Any failure inside StringToDouble is rethrown as a new exception that names the
            // attribute and node and includes the raw value.
            throw new Exception("Invalid number in " + attributeName + ". Inside " + node.Name + ". " + node.OuterXml + ". Value = " + val);
        }
    }

    public static double? AttributeNullableDouble(XmlNode node, string attributeName, double? deflt)
    {
        string val = Attribute(node, attributeName, null);
        if (val == null)
        {
            return deflt;
        }
        if (val.Trim() == String.Empty)
        {
            return deflt;
        }
        try
        {
            return NumberFormatter.StringToDouble(val);
        }
        catch (Exception)
        {
            throw new Exception("Invalid number in " + attributeName + ". Inside " + node.Name + ". " + node.OuterXml + ". Value = " + val);
        }
    }

    public static double? AttributeNullableDMS(XmlNode node, string attributeName, double? deflt)
    {
        string val = Attribute(node, attributeName, null);
        if (val == null)
        {
            return deflt;
        }
        if (val.Trim() == String.Empty)
        {
            return deflt;
        }
        // Whatever ParseDms throws propagates unwrapped, unlike in the numeric readers.
        return AngleConversion.ParseDms(val);
    }


    public static float AttributeSingle(XmlNode node, string attributeName, float deflt)
    {
        string val = Attribute(node, attributeName, null);
        if (val == null)
        {
            return deflt;
        }
        // Parses with the current culture, like InnerDouble and InnerInt.
        if (!float.TryParse(val, out float result))
        {
            throw new Exception("Invalid number in " + attributeName + ". Inside " + node.Name + ". " + node.OuterXml);
        }

        return result;
    }

    public static bool AttributeBool(XmlNode node, string attributeName, bool deflt)
    {
        string val = Attribute(node, attributeName, null);
        if (val == null)
        {
            return deflt;
        }
        // Uses the same case-insensitive test as InnerBool.
        return String.Compare("true", val, true) == 0;
    }

}
