using System.Xml;

namespace BrireLix.Spatial.VU
{
	/// <summary>Attribute reading in the form the layer's persisted pieces call it.</summary>
	internal static class XmlNodeExtensions
	{
		public static string Attribute(this XmlNode node, string attributeName, string deflt) => XmlHelper.Attribute(node, attributeName, deflt);
	}
}
