/*
 * LinearColourMapper maps numbers to colours using the breakpoints held in a NumberThemeList,
 * walked in key order. A first key without a value works as the slot for missing numbers. Map
 * blends between the colours of neighbouring keys, MapItem returns the band a value falls in, and
 * RegenerateDescriptions, RegenerateIcons and DrawThumbnail build labels and swatches, which
 * Legend uses for its rows. WriteXML and ReadXML store each breakpoint as a Map element.
 */
using System.Xml;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Text;
using System.Collections;

namespace BrireLix.Spatial.VU;

public class LinearColourMapper : INumberColourMapper, IEnumerable<LayerThemeItem>, IEnumerable
{
	private Layer layer;

	private NumberThemeList items;

	public Layer Layer => layer;

	public LinearColourMapper(Layer layer)
	{
		this.layer = layer;
		items = new NumberThemeList(layer);
	}

	/// <summary>
	/// A missing value takes the first item's colour; otherwise the first key above the value is
	/// found and its colour is blended with the previous key's colour. With keys 0 red and 10 blue,
	/// the value 5 passes both keys, the value and both colours to SVUColor.Interpolate.
	/// </summary>
	public SVUColor Map(double? value)
	{
		if (!value.HasValue)
		{
			return items[items.Key(0)].Colour;
		}
		for (int i = 0; i < items.KeyCount; i++)
		{
			// A comparison with a key that has no value is false, so that key is skipped here.
			if (!(value < items.Key(i)))
			{
				continue;
			}
			// Values below the lowest key, or just above the missing-value slot, take that key's
			// colour without blending.
			if (i == 0 || !items.Key(i - 1).HasValue)
			{
				return items.Values[i].Colour;
			}
			SVUColor lowerColour = items.Values[i - 1].Colour;
			SVUColor upperColour = items.Values[i].Colour;
			double lowerKey = items.Key(i - 1).Value;
			double upperKey = items.Key(i).Value;
			return SVUColor.Interpolate(lowerColour, upperColour, lowerKey, upperKey, value.Value);
		}
		// Values at or above the last key take the last colour.
		return items.Values[items.Values.Count - 1].Colour;
	}

	public void WriteXML(XmlWriter xw)
	{
		xw.WriteStartElement("NumberColourMapper");
		// Type holds the simple assembly name, the text of FullName before the first comma.
		xw.WriteAttributeString("Type", GetType().Assembly.FullName.Split(',')[0]);
		xw.WriteAttributeString("Class", GetType().FullName);
		foreach (LayerThemeItem item in items)
		{
			xw.WriteStartElement("Map");
			XmlHelper.WriteAttribute(xw, "Number", item.NumberMapped);
			xw.WriteAttributeString("Visible", item.Visible.ToString());
			xw.WriteAttributeString("Colour", XmlHelper.ColorToString(item.Colour));
			xw.WriteEndElement();
		}
		xw.WriteEndElement();
	}

	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder();
		using XmlWriter xmlWriter = XmlWriter.Create(stringBuilder);
		WriteXML(xmlWriter);
		// Close flushes the writer into the builder before the text is read.
		xmlWriter.Close();
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Replaces every item with the Map children, where Visible defaults to true and Colour to
	/// black; descriptions and icons are rebuilt only when the call is not for a layer theme.
	/// </summary>
	public void ReadXML(XmlNode xn, bool isForLayerTheme)
	{
		XmlNodeList xmlNodeList = xn.SelectNodes("Map");
		items.Clear();
		foreach (XmlNode xmlNode in xmlNodeList)
		{
			LayerThemeItem layerThemeItem = new LayerThemeItem(layer);
			layerThemeItem.Colour = XmlHelper.AttributeSVUColor(xmlNode, "Colour", SVUColor.Black);
			layerThemeItem.Visible = XmlHelper.AttributeBool(xmlNode, "Visible", true);
			layerThemeItem.NumberMapped = XmlHelper.AttributeDouble(xmlNode, "Number");
			items.Add(layerThemeItem);
		}
		if (!isForLayerTheme)
		{
			RegenerateDescriptions();
			RegenerateIcons();
		}
	}

	public NumberThemeList Items
	{
		get
		{
			return items;
		}
		set
		{
			items = value;
		}
	}

	/// <summary>
	/// Labels each band from its key to the next one: keys 0, 10 and 20 give "0 &lt; Number &lt;=
	/// 10", "10 &lt; Number &lt;= 20" and "Number &gt;= 20"; a leading key without a value is
	/// labelled "&lt;Null&gt;".
	/// </summary>
	public void RegenerateDescriptions()
	{
		int start = 0;
		if (items.KeyCount > 0)
		{
			LayerThemeItem first = items[items.Key(0)];
			if (!first.NumberMapped.HasValue)
			{
				first.Description = "<Null>";
				start = 1;
			}
		}
		for (int i = start; i < items.KeyCount; i++)
		{
			LayerThemeItem item = items[items.Key(i)];
			if (i < items.KeyCount - 1)
			{
				LayerThemeItem next = items[items.Key(i + 1)];
				double value = item.NumberMapped.Value;
				string lowerText = value.ToString(Layer.NumberColourMapperFormatString);
				value = next.NumberMapped.Value;
				item.Description = lowerText + " < Number <= " + value.ToString(Layer.NumberColourMapperFormatString);
			}
			else
			{
				double value = item.NumberMapped.Value;
				item.Description = "Number >= " + value.ToString(Layer.NumberColourMapperFormatString);
			}
		}
	}

	/// <summary>
	/// Builds 16 by 16 icons: a gradient from each band's colour to the next one's, and a solid
	/// fill for the last band and the missing-value slot.
	/// </summary>
	public void RegenerateIcons()
	{
		int start = 0;
		if (items.KeyCount > 0)
		{
			LayerThemeItem first = items[items.Key(0)];
			if (!first.NumberMapped.HasValue)
			{
				first.MakeThumbnailFromColour(first.Colour.Color(), 16, 16);
				start = 1;
			}
		}
		for (int i = start; i < items.KeyCount; i++)
		{
			LayerThemeItem item = items[items.Key(i)];
			if (i < items.KeyCount - 1)
			{
				LayerThemeItem next = items[items.Key(i + 1)];
				item.MakeThumbNailFromColourRange(item.Colour.Color(), next.Colour.Color(), 16, 16);
			}
			else
			{
				item.MakeThumbnailFromColour(item.Colour.Color(), 16, 16);
			}
		}
	}

	/// <summary>
	/// Fills a horizontal gradient towards the next key's colour when the item has a number and is
	/// not last; otherwise it uses a solid fill.
	/// </summary>
	public void DrawThumbnail(Graphics g, int index, int left, int top, int width, int height)
	{
		LayerThemeItem item = items[items.Key(index)];
		if (item.NumberMapped.HasValue && index < items.KeyCount - 1)
		{
			LayerThemeItem next = items[items.Key(index + 1)];
			Rectangle rect = new Rectangle(left, top, width, height);
			using LinearGradientBrush brush = new LinearGradientBrush(rect, item.Colour.Color(), next.Colour.Color(), 0f);
			g.FillRectangle(brush, rect);
		}
		else
		{
			using SolidBrush solidBrush = new SolidBrush(item.Colour.Color());
			g.FillRectangle(solidBrush, new Rectangle(left, top, width, height));
		}
	}

	/// <summary>
	/// Returns the band's lower item rather than a blend: with keys 0, 10 and 20, the value 15
	/// first falls below 20 and yields the item for 10, the value 25 yields the last item, and the
	/// value -5 yields the first.
	/// </summary>
	public LayerThemeItem MapItem(double? value)
	{
		if (items.Count == 0)
		{
			return null;
		}
		if (!value.HasValue)
		{
			return items[items.Key(0)];
		}
		for (int i = 0; i < items.KeyCount; i++)
		{
			if (!(value < items.Key(i)))
			{
				continue;
			}
			if (i == 0)
			{
				return items.Values[i];
			}
			return items.Values[i - 1];
		}
		return items.Values[items.Values.Count - 1];
	}

	public IEnumerator<LayerThemeItem> GetEnumerator()
	{
		return items.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return items.GetEnumerator();
	}
}
