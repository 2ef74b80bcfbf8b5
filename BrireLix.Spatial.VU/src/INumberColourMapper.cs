/*
 * Maps a nullable number to a colour or a theme item, enumerates LayerThemeItems, persists itself
 * as XML, regenerates descriptions and icons, and draws per-item thumbnails for its Layer.
 */
using BrireLix.Spatial.VU;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Xml;
namespace BrireLix.Spatial.VU
{
	public interface INumberColourMapper : IEnumerable<LayerThemeItem>
	{
		SVUColor Map(double? value);
		LayerThemeItem MapItem(double? value);

		void WriteXML(XmlWriter xw);
		void ReadXML(XmlNode xn, bool isForLayerTheme);

		NumberThemeList Items
		{
			get;
			set;
		}
		void RegenerateDescriptions();
		void RegenerateIcons();
		void DrawThumbnail(Graphics g, int index, int left, int top, int width, int heigth);
		Layer Layer
		{
			get;
		}
	}
}
