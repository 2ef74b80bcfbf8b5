/*
 * Internal contract to read from an XmlNode and write to an XmlWriter.
 */
namespace BrireLix.Spatial.VU
{
	internal interface IXmlPersistable
	{
		void ReadXML(System.Xml.XmlNode xn);
		void WriteXML(System.Xml.XmlWriter xw, bool serializeData);
	}
}
