/*
 * Reads and writes an object with streaming XmlReader and XmlWriter.
 */
using System.Xml;
namespace BrireLix.Spatial.VU
{
	public interface IXmlSerializable
	{
		void ReadXml(XmlReader xr);
		void WriteXml(XmlWriter xw);
	}
}
