using System.Xml;

namespace BrireLix.SQL.Engine
{
/// <summary>
/// An interface definition for classes that are to be serialized from/to
/// XML nodes and written to XML files.
/// </summary>
public interface IXmlAccessible
{
    /// <summary>
    /// Populates the contents of an object with a class that will
    /// deserialize the contents of an XML Node.
    /// </summary>
    void ReadXML( XmlNode xn );

    /// <summary>
    /// Writes the contents of the object using an XML writer.
    /// </summary>
    void WriteXML( XmlWriter xw );
}
}
