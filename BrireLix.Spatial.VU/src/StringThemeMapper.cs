/*
 * A bindable list of theme items, each matched to one text, with a case-insensitive dictionary
 * beside it for lookups. Every insert, replace or remove rebuilds the dictionary from the whole
 * list, so the two stay in step. Sorting and XML loading work by clearing the list and adding
 * items back one at a time. WriteXml and ReadXml, and ToString and FromString built on them,
 * round-trip the items as Item elements.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml;

namespace BrireLix.Spatial.VU
{
	/// <summary>
	/// A theme's text-value colouring: one LayerThemeItem per mapped text (LayerThemeItem.StringMapped),
	/// looked up without regard to case.
	/// </summary>
	public class StringThemeMapper : BindingList<LayerThemeItem>
	{
		private readonly Layer layer;
		private Dictionary<string, LayerThemeItem> map = new Dictionary<string, LayerThemeItem>(StringComparer.OrdinalIgnoreCase);

		public StringThemeMapper(Layer layer)
		{
			this.layer = layer;
			// Rows created through AddNew, as a grid does for a new row, are bound to this
			// mapper's layer.
			AddingNew += (s, e) => e.NewObject = new LayerThemeItem(layer);
		}

		public Layer Layer => layer;

		/// <summary>The item mapped to the text, or null.</summary>
		public LayerThemeItem MapItem(string value)
		{
			LayerThemeItem item;
			return value != null && map.TryGetValue(value, out item) ? item : null;
		}

		public void ReIndex()
		{
			map = new Dictionary<string, LayerThemeItem>(StringComparer.OrdinalIgnoreCase);
			foreach (LayerThemeItem l in this)
			{
				// When texts repeat, the earlier item in list order keeps the key, and the
				// comparer treats "Road" and "road" as the same text.
				if (!map.ContainsKey(l.StringMapped)) map.Add(l.StringMapped, l);
			}
		}

		protected override void InsertItem(int index, LayerThemeItem item)
		{
			base.InsertItem(index, item);
			ReIndex();
		}

		protected override void SetItem(int index, LayerThemeItem item)
		{
			base.SetItem(index, item);
			ReIndex();
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			ReIndex();
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			// The list is already empty at this point, so clearing the dictionary has the same
			// effect as a full ReIndex.
			map.Clear();
		}

		/// <summary>Orders the items by their mapped text.</summary>
		public void Sort(Comparison<string> comparison)
		{
			var k = this.ToList();
			k.Sort((a, b) => comparison(a.StringMapped, b.StringMapped));
			// Adding the sorted items back through Add rebuilds the index and raises the
			// list-change events in the new order.
			Clear();
			foreach (var item in k) Add(item);
		}

		protected override bool SupportsSortingCore => true;

		protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
		{
			// The property descriptor is ignored. Descending order swaps the arguments of the same
			// culture-aware comparison.
			Sort(direction == ListSortDirection.Ascending ? (Comparison<string>)string.Compare : (a, b) => string.Compare(b, a));
		}

		public void WriteXml(XmlWriter xw)
		{
			xw.WriteStartElement("StringColourMapping");
			foreach (LayerThemeItem item in this)
			{
				xw.WriteStartElement("Item");
				xw.WriteAttributeString("String", item.StringMapped);
				// The colour is written as a signed ARGB integer. When ReadXml finds no Colour
				// attribute, it uses -1, which gives opaque white.
				xw.WriteAttributeString("Colour", item.Color.ToArgb().ToString());
				xw.WriteAttributeString("Description", item.Description);
				xw.WriteAttributeString("Visible", item.Visible.ToString());
				xw.WriteEndElement();
			}
			xw.WriteEndElement();
		}

		public void ReadXml(XmlNode xn)
		{
			// Loading replaces any existing items rather than merging with them.
			Clear();
			foreach (XmlNode n in xn.SelectNodes("Item"))
			{
				Add(new LayerThemeItem(layer)
				{
					StringMapped = XmlHelper.Attribute(n, "String", string.Empty),
					Color = System.Drawing.Color.FromArgb(XmlHelper.AttributeInt(n, "Colour", -1)),
					Description = XmlHelper.Attribute(n, "Description", string.Empty),
					Visible = XmlHelper.AttributeBool(n, "Visible", true)
				});
			}
		}

		public override string ToString()
		{
			var sw = new StringWriter();
			using (var xw = XmlWriter.Create(sw, new XmlWriterSettings { OmitXmlDeclaration = true })) WriteXml(xw);
			return sw.ToString();
		}

		public void FromString(string st)
		{
			var doc = new XmlDocument();
			doc.LoadXml(st);
			ReadXml(doc.DocumentElement);
		}
	}
}
