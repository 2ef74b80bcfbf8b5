/*
 * Holds a bindable list of drape items, loads and saves them inside a DrapeSet element, and picks
 * the item that best covers a requested region at a given scale.
 */
using System.ComponentModel;
using System.Xml;

namespace BrireLix.Spatial.ViewRenderer
{
	public class DrapeSet : BindingList<DrapeItem>
	{
		public void ReadXML(XmlNode xn)
		{
			XmlNodeList childNodes = xn.ChildNodes;
			// Each child node is parsed as a drape item and appended, and any items already in the
			// list are kept.
			foreach (XmlNode item in childNodes)
			{
				DrapeItem drapeItem = new DrapeItem();
				drapeItem.ReadXML(item);
				Add(drapeItem);
			}
		}

		public void WriteXML(XmlWriter xw, bool serializeData = true)
		{
			xw.WriteStartElement("DrapeSet");
            foreach (DrapeItem item in (BindingList<DrapeItem>)this)
            {
                item.WriteXML(xw, serializeData);
            }
            xw.WriteEndElement();
		}

		public DrapeItem GetDrapeItem(BoundingBox bounds, double scale)
		{
			DrapeItem result = null;
			double bestMatch = 0.0;
            foreach (DrapeItem item in (BindingList<DrapeItem>)this)
            {
                // A MaximumScale of zero means no limit; otherwise a limit of 1000 accepts scale
                // 500 but rejects 2000.
                if (item.MaximumScale >= scale || item.MaximumScale == 0.0)
				{
					double match = item.AreaMatch(bounds);
					// The first candidate needs a positive overlap, and a later one replaces it
					// only with a strictly larger area, so ties keep the earlier item and null is
					// returned when nothing overlaps.
					if (result == null)
					{
						if (match > 0.0)
						{
							result = item;
							bestMatch = match;
						}
					}
					else if (match > bestMatch)
					{
						result = item;
						bestMatch = match;
					}
				}
            }
			return result;
		}
	}
}
