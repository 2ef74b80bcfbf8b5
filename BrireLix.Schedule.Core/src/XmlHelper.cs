using System;
using System.Xml;

namespace BrireLix.Schedule.Core
{
	/// <summary>
	/// Contains several useful methods for reading XML elements
	/// </summary>
	public static class XmlHelper
	{
		/// <summary>
		/// Read the inner text of a node.  If the node is null, it will
		/// return the default value of inner text
		/// </summary>
		/// <param name="node">Node to act upon</param>
		/// <param name="query">Query to locate sub element</param>
		/// <param name="deflt">Returned default if not found</param>
		/// <returns>Inner text</returns>
		public static string InnerText(XmlNode node, string query, string deflt)
		{
			// query is an XPath relative to node; node itself must not be null, unlike the
			// Attribute helpers.
			XmlNode elt = node.SelectSingleNode(query);
			if (elt == null)
			{
				return deflt;
			}
			return elt.InnerText;
		}

		/// <summary>
		/// Read the inner text of a node and convert to a double.  Return the default if null.
		/// </summary>
		/// <param name="node"></param>
		/// <param name="query"></param>
		/// <param name="deflt"></param>
		/// <returns>Inner text as a double</returns>
		public static double InnerDouble(XmlNode node, string query, double deflt)
		{
			XmlNode elt = node.SelectSingleNode(query);
			if (elt == null)
			{
				return deflt;
			}
			// Parsing goes through NumberFormatter, so the accepted number format is whatever that
			// type accepts.
			if (!NumberFormatter.TryParse(elt.InnerText, out double v))
			{
				throw new Exception("Unable to parse a number from " + elt.Name);
			}
			return (v);
		}

		/// <summary>
		/// Read the inner text of a node and convert to an Int32.  Return the default if null.  Throw an exception if the
		/// parsing fails
		/// </summary>
		/// <param name="node"></param>
		/// <param name="query"></param>
		/// <param name="deflt"></param>
		/// <returns>Inner text converted to an Int32</returns>
		public static int InnerInt(XmlNode node, string query, int deflt)
		{
			XmlNode elt = node.SelectSingleNode(query);
			if (elt == null)
			{
				return deflt;
			}
			// int.TryParse uses the current culture; text that is present but not an integer
			// throws instead of returning the default.
			if (!int.TryParse(elt.InnerText, out int v))
			{
				throw new Exception("Unable to parse an integer from " + elt.Name);
			}
			return (v);
		}

		/// <summary>
		/// Read the inner text of a node and convert to a boolean.  Return the default if null.  If the node is set to true, return true, otherwise
		/// false
		/// </summary>
		/// <param name="node">XML node to work with</param>
		/// <param name="query">Query for sub node to read</param>
		/// <param name="deflt">Default value to be returned</param>
		/// <returns>Inner text as a boolean</returns>
		public static bool InnerBool(XmlNode node, string query, bool deflt)
		{
			XmlNode elt = node.SelectSingleNode(query);
			if (elt == null)
			{
				return deflt;
			}
			// Case-insensitive match on "True" only; "1", "yes" or any other text give false,
			// never the default.
			return string.Compare("True", elt.InnerText, true) == 0;
		}

		/// <summary>
		/// Convert a delimited date into a DateTime object.
		/// </summary>
		/// <param name="node">XML node to work with</param>
		/// <param name="query">Query for sub node to read</param>
		/// <param name="deflt">Default date if element doesn't exist</param>
		/// <returns>Inner text as a DateTime</returns>
		public static DateTime InnerDate(XmlNode node, string query, DateTime deflt)
		{
			XmlNode elt = node.SelectSingleNode(query);
			if (elt == null)
			{
				return deflt;
			}
			// A present element is always converted; no default is used if the text does not
			// parse.
			return NumberFormatter.StringToDate(elt.InnerText);
		}

		/// <summary>
		/// Read the value for an attribute from within an element
		/// </summary>
		/// <param name="node">XML element to read against</param>
		/// <param name="attributeName">Name of the attribute</param>
		/// <param name="deflt">Default value to return if not found</param>
		/// <returns>Attribute value</returns>
		public static string Attribute(XmlNode node, string attributeName, string deflt)
		{
			if (node == null)
			{
				return deflt;
			}
			// Missing attributes and nodes with no attribute collection both fall back to the
			// default only if Attributes is not null; a non-element node may return null here.
			XmlAttribute ma = node.Attributes[attributeName];
			if (ma == null)
			{
				return deflt;
			}
			return ma.Value;
		}

		/// <summary>
		/// Read the value for an attribute from within an element and convert it to
		/// an Int32 in the process.  Throw an exception if the 
		/// conversion fails.
		/// </summary>
		/// <param name="node">XML element to read against</param>
		/// <param name="attributeName">Name of the attribute</param>
		/// <param name="deflt">Default value to return if not found</param>
		/// <returns>Attribute value as an Int32</returns>
		public static int AttributeInt(XmlNode node, string attributeName, int deflt)
		{
			if (node == null)
			{
				return deflt;
			}
			// Passing null as the default lets a missing attribute be told apart from an empty
			// one; an empty value fails to parse and throws.
			string s = Attribute(node, attributeName, null);
			if (s == null)
			{
				return deflt;
			}
			if (!Int32.TryParse(s, out int i))
			{
				throw new Exception("Unable to compute " + attributeName + " to an integer on " + node.Name);
			}
			return (i);
		}

		/// <summary>
		/// Read the value for an attribute from within an element and convert it to
		/// a Double in the process.  Throw an exception if the 
		/// conversion fails.
		/// </summary>
		/// <param name="node">XML element to read against</param>
		/// <param name="attributeName">Name of the attribute</param>
		/// <param name="deflt">Default value to return if not found</param>
		/// <returns>Attribute value as a Double</returns>
		public static double AttributeDouble(XmlNode node, string attributeName, double deflt)
		{
			if (node == null)
			{
				return deflt;
			}
			string s = Attribute(node, attributeName, null);
			if (s == null)
			{
				return deflt;
			}
			if (!NumberFormatter.TryParse(s, out double d))
			{
				throw new Exception("Unable to compute " + attributeName + " to a double on " + node.Name);
			}
			return (d);
		}

		/// <summary>
		/// Read the value for an attribute from within an element and convert it to
		/// a float in the process.  Throw an exception if the 
		/// conversion fails.
		/// </summary>
		/// <param name="node">XML element to read against</param>
		/// <param name="attributeName">Name of the attribute</param>
		/// <param name="deflt">Default value to return if not found</param>
		/// <returns>Attribute value as a float</returns>
		public static float AttributeSingle(XmlNode node, string attributeName, float deflt)
		{
			if (node == null)
			{
				return deflt;
			}
			string s = Attribute(node, attributeName, null);
			if (s == null)
			{
				return deflt;
			}
			if (!NumberFormatter.TryParse(s, out float d))
			{
				// The message says double although the target is float.
				throw new Exception("Unable to compute " + attributeName + " to a double on " + node.Name);
			}
			return (d);
		}

		/// <summary>
		/// Read the value for an attribute from within an element and convert it to
		/// a boolean in the process.  Any value other than true gives false.
		/// </summary>
		/// <param name="node">XML element to read against</param>
		/// <param name="attributeName">Name of the attribute</param>
		/// <param name="deflt">Default value to return if not found</param>
		/// <returns>Attribute value as a boolean</returns>
		public static bool AttributeBool(XmlNode node, string attributeName, bool deflt)
		{
			if (node == null)
			{
				return deflt;
			}
			string s = Attribute(node, attributeName, null);
			if (s == null)
			{
				return deflt;
			}
			// Same rule as InnerBool: only a case-insensitive "True" yields true.
			return string.Compare("True", s, true) == 0;
		}

		/// <summary>
		/// Read the value for an attribute from within an element and convert it to
		/// a DateTime value in the process.
		/// </summary>
		/// <param name="node">XML element to read against</param>
		/// <param name="attributeName">Name of the attribute</param>
		/// <param name="deflt">Default value to return if not found</param>
		/// <returns>Attribute value as a DateTime</returns>
		public static DateTime AttributeDate(XmlNode node, string attributeName, DateTime deflt)
		{
			if (node == null)
			{
				return deflt;
			}
			string s = Attribute(node, attributeName, null);
			if (s == null)
			{
				return deflt;
			}
			return NumberFormatter.StringToDate(s);
		}
	}
}
