using System;
using System.Xml;
using System.Text;
using System.Reflection;
using System.Globalization;

namespace BrireLix.SQL.Engine
{

/// <summary>
/// Utility methods for accessing XML documents.
/// </summary>
public static class XmlHelper
{
    /// <summary>
    /// Gets the inner text of a document node.
    /// </summary>
    public static string InnerText( XmlNode node, string query, string deflt )
    {
        // find the node
        XmlNode n2 = node.SelectSingleNode( query );
        if ( n2 == null )
            return deflt;

        // test it
        return n2.InnerText;
    }

    /// <summary>
    /// Gets an double attribute value of a document node, returning a default if the
    /// documetn node could not be found.
    /// </summary>
    public static double InnerDouble( XmlNode node, string query, double deflt )
    {
        // find the node
        XmlNode n2 = node.SelectSingleNode( query );
        if ( n2 == null )
            return deflt;

        // test it
        double val;
        // A node that is found but not numeric throws instead of returning the default; only a
        // missing node gives the default. TryParse uses the current culture.
        if ( !double.TryParse( n2.InnerText, out val ) )
            throw new SQLEngineException( "could not parse inner double of element: " + n2.Name );
        return val;
    }

    /// <summary>
    /// Gets an integer attribute value of a document node, returning a default if the
    /// documetn node could not be found.
    /// </summary>
    public static int InnerInt( XmlNode node, string query, int deflt )
    {
        // find the node
        XmlNode n2 = node.SelectSingleNode( query );
        if ( n2 == null )
            return deflt;

        // test it
        int val;
        if ( !int.TryParse( n2.InnerText, out val ) )
            throw new SQLEngineException( "could not parse inner int of element: " + n2.Name );
        return val;
    }

    /// <summary>
    /// Gets a boolean attribute value of a document node, returning a default if the
    /// documetn node could not be found.
    /// </summary>
    public static bool InnerBool( XmlNode node, string query, bool deflt )
    {
        // find the node
        XmlNode n2 = node.SelectSingleNode( query );
        if ( n2 == null )
            return deflt;

        // test it
        return ( string.Compare( "true", n2.InnerText, true ) == 0 );
    }

    /// <summary>
    /// Gets a string attribute value of a document node, returning a default if the
    /// attribute could not be found.
    /// </summary>
    public static string Attribute( XmlNode node, string attributeName, string deflt )
    {
        // look for the attribute
        XmlAttribute attr = node.Attributes[ attributeName ];
        // Attributes may be null for nodes that carry none, such as text nodes, and this line
        // would then throw.
        if ( attr == null )
            return deflt;

        // return the value
        return attr.Value;
    }

    /// <summary>
    /// Gets an integer attribute value of a document node, returning a default if the
    /// attribute could not be found.
    /// </summary>
    public static int AttributeInt( XmlNode node, string attributeName, int deflt )
    {
        // find the attribute
        string s = Attribute( node, attributeName, null );
        if ( s == null )
            return deflt;

        // convert to an int
        int ret;
        if ( !int.TryParse( s, out ret ) )
            throw new SQLEngineException( "could not parse integer attribute: " + attributeName +
                "of element: " + node.Name );

        // return it
        return ret;
    }

    /// <summary>
    /// Gets a double attribute value of a document node, returning a default if the
    /// attribute could not be found.
    /// </summary>
    public static double AttributeDouble( XmlNode node, string attributeName, double deflt )
    {
        // find the attribute
        string s = Attribute( node, attributeName, null );
        if ( s == null )
            return deflt;

        // convert to an double
        double ret;
        if ( !double.TryParse( s, out ret ) )
            throw new SQLEngineException( "could not parse double attribute: " + attributeName +
                "of element: " + node.Name );

        // return it
        return ret;
    }

    /// <summary>
    /// Gets a single attribute value of a document node, returning a default if the
    /// attribute could not be found.
    /// </summary>
    public static float AttributeSingle( XmlNode node, string attributeName, float deflt )
    {
        // find the attribute
        string s = Attribute( node, attributeName, null );
        if ( s == null )
            return deflt;

        // convert to an double
        float ret;
        if ( !float.TryParse( s, out ret ) )
            throw new SQLEngineException( "could not parse double attribute: " + attributeName +
                "of element: " + node.Name );

        // return it
        return ret;
    }

    /// <summary>
    /// Converts a DateTime into a format that TryParse can parse from strings.
    /// </summary>
    public static string FormatDateTime( DateTime value )
    {
        // Both ToString here and the later TryParse use the current culture, so a value written
        // under one culture may fail to parse or read differently under another.
        return value.ToString();
    }

    /// <summary>
    /// Gets a single attribute value of a document node, returning a default if the
    /// attribute could not be found.
    /// </summary>
    public static DateTime AttributeDate( XmlNode node, string attributeName, DateTime deflt )
    {
        // find the attribute
        string s = Attribute( node, attributeName, null );
        if ( s == null )
            return deflt;

        // convert to an date
        DateTime ret;
        if ( !DateTime.TryParse( s, out ret ) )
            throw new SQLEngineException( "could not parse date attribute: " + attributeName +
                "of element: " + node.Name );

        // return it
        return ret;
    }

    /// <summary>
    /// Gets a boolean attribute value of a document node, returning a default if the
    /// attribute could not be found.
    /// </summary>
    public static bool AttributeBool( XmlNode node, string attributeName, bool deflt )
    {
        // find the attribute
        string s = Attribute( node, attributeName, null );
        if ( s == null )
            return deflt;

        // return it
        return ( string.Compare( "true", s, true ) == 0 );
    }

    /// <summary>
    /// Writes an object that can only be an int, float, double, date, or string.
    /// </summary>
    public static void WriteObject( XmlWriter xw, object obj, string name )
    {
        xw.WriteStartElement( name );
        // Numbers are written with culture-dependent ToString, so round-tripping through ReadObject
        // relies on the same culture being in effect.
        if ( obj == null )
        {
            xw.WriteAttributeString( "type", "null" );
        }
        else if ( obj is double || obj is float || obj is decimal )
        {
            xw.WriteAttributeString( "type", "double" );
            xw.WriteAttributeString( "value", obj.ToString() );
        }
        else if ( obj is int || obj is byte || obj is long || obj is short )
        {
            xw.WriteAttributeString( "type", "int" );
            xw.WriteAttributeString( "value", obj.ToString() );
        }
        else if ( obj is DateTime )
        {
            xw.WriteAttributeString( "type", "date" );
            xw.WriteAttributeString( "value", ( (DateTime)obj ).ToString( "o", CultureInfo.InvariantCulture ) );
        }
        else if ( obj is string )
        {
            xw.WriteAttributeString( "type", "string" );
            xw.WriteAttributeString( "value", obj.ToString() );
        }
        else
            throw new SQLEngineException( "unsupported type in WriteObject: " + obj.GetType().ToString() );
        xw.WriteEndElement();
    }

    /// <summary>
    /// Reads an object serialized in an XML element.
    /// </summary>
    public static object ReadObject( XmlNode xn )
    {
        // An element with no type attribute is read as a string, and one with no value attribute
        // gives an empty string.
        string type = XmlHelper.Attribute( xn, "type", "string" );
        string value = XmlHelper.Attribute( xn, "value", String.Empty );

        if ( type == "null" )
            return null;
        else if ( type == "double" )
        {
            double d;
            if ( double.TryParse( value, out d ) )
                return d;
            throw new SQLEngineException( "cannot parse double: " + value );
        }
        else if ( type == "int" )
        {
            long l;
            if ( long.TryParse( value, out l ) )
                return l;
            throw new SQLEngineException( "cannot parse int: " + value );
        }
        else if ( type == "date" )
        {
            DateTime dt;
            if ( DateTime.TryParseExact( value, "o", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out dt ) ||
                DateTime.TryParse( value, out dt ) )
                return dt;
            throw new SQLEngineException( "cannot parse date: " + value );
        }
        else if ( type == "string" )
            return value;
        else
            throw new SQLEngineException( "did not serialize a simple type: " + type );
    }

    /// <summary>
    /// Attempt to load the specified assembly, ignoring version
    /// </summary>
    /// <param name="name">The name of the assembly</param>
    public static Assembly LoadAssemblyAnyVersion(string name)
    {
        // strip out the version before loading
        string[] items = name.Split( ',' );
        StringBuilder newParams = new StringBuilder();
        int remove = -1;
        for ( int i = 0; i < items.Length; i++ )
        {
            // Only the first Version= entry is removed; the other parts are kept with their
            // original spacing.
            if ( items[ i ].Trim().StartsWith( "Version=",
                    StringComparison.CurrentCultureIgnoreCase ) )
            {
                remove = i;
                break;
            }
        }
        for ( int i = 0; i < items.Length; i++ )
        {
            if ( i != remove )
            {
                if ( newParams.Length > 0 )
                    newParams.Append( ',' );
                newParams.Append(items[i]);
            }
        }
        return Assembly.Load( newParams.ToString() );
    }
}
}
