using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;

namespace BrireLix.Spatial.VU
{
	/// <summary>
	/// The rest of Layer that no other piece holds: change tracking, disposal, XML persistence,
	/// bounds and the geometry enumeration the view draws from.
	/// </summary>
	public partial class Layer
	{
		/// <summary>Sets a layer or theme field and marks the layer changed when the value differs.</summary>
		public void SetValue<T>(ref T field, T value)
		{
			if (!EqualityComparer<T>.Default.Equals(field, value))
			{
				field = value;
				isDirty = true;
				isThemeDirty = true;
			}
		}

		public bool IsModified() => isDirty || (childSet != null && childSet.IsModified());

		public void SetBaseline(bool recursive)
		{
			isDirty = false;
			if (recursive)
			{
				childSet?.SetBaseline(true);
			}
		}

		public void Dispose()
		{
			thumbNail?.Dispose();
			lastThumbNail?.Dispose();
			ClearData();
		}

		/// <summary>The geometries of the layer's data (a table's geometry columns, a row set, a list, a grid).</summary>
		public IEnumerable<Geometry> AllGeometries => GetGeometries(Data).Where(g => g != null);

		/// <summary>Union of the bounds of the layer's geometries; Empty when it has none.</summary>
		public BoundingBox Bounds()
		{
			BoundingBox b = new BoundingBox { Empty = true };
			foreach (Geometry g in AllGeometries)
			{
				BoundingBox gb = g.Bounds();
				if (gb.Empty) continue;
				if (b.Empty) b = gb;
				else b.UnionWithBox(gb);
			}
			return b;
		}

		public void WriteXML(XmlWriter xw, bool serializeData)
		{
			xw.WriteStartElement("layer");
			xw.WriteAttributeString("key", Key ?? string.Empty);
			xw.WriteAttributeString("visible", Visible.ToString());
			xw.WriteAttributeString("selectable", Selectable.ToString());
			xw.WriteAttributeString("snapable", Snapable.ToString());
			xw.WriteAttributeString("showInLegend", ShowInLegend.ToString());
			Themes.WriteXML(xw, serializeData);
			if (childSet != null && childSet.Count > 0)
			{
				childSet.WriteXML(xw, serializeData);
			}
			xw.WriteEndElement();
		}

		public void ReadXML(XmlNode xn)
		{
			Visible = XmlHelper.AttributeBool(xn, "visible", true);
			Selectable = XmlHelper.AttributeBool(xn, "selectable", true);
			Snapable = XmlHelper.AttributeBool(xn, "snapable", true);
			ShowInLegend = XmlHelper.AttributeBool(xn, "showInLegend", true);
			XmlNode themes = xn.SelectSingleNode("LayerThemeSet");
			if (themes != null)
			{
				Themes.ReadXML(themes);
			}
			XmlNode children = xn.SelectSingleNode("layers");
			if (children != null)
			{
				childSet.ReadXML(children);
			}
		}
	}
}
