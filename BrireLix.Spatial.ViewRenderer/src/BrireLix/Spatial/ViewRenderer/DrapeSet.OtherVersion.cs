/*
 * Holds an ordered, bindable list of drape images, reads and writes them as one XML element, and
 * chooses which image to drape for a view. GetDrapeItem filters by scale and keeps the image with
 * the largest overlap with the view box.
 */
using System.Xml;
using BrireLix.Math.Double;
using DevExpress.Data;

namespace BrireLix.Spatial.ViewRenderer
{
    public class DrapeSet : System.ComponentModel.BindingList<DrapeItem>
    {
        public DrapeSet() { }

        #region Methods

        public void ReadXML(XmlNode xn)
        {
            // Every child node is read as a DrapeItem, so the node passed in is the DrapeItems
            // element that WriteXML produces.
            foreach (XmlNode node in xn.ChildNodes)
            {
                DrapeItem item = new DrapeItem();
                item.ReadXML(node);
                this.Add(item);
            }
        }

        public void WriteXML(XmlWriter xw, bool serializeData = true)
        {
            xw.WriteStartElement("DrapeItems");
            foreach (DrapeItem item in this)
            {
                item.WriteXML(xw, serializeData);
            }
            xw.WriteEndElement();
        }

        public DrapeItem GetDrapeItem(BoundingBox bounds, double scale)
        {
            DrapeItem drapeItemRet = null;
            double num = 0;
            foreach (DrapeItem dataLayer in this)
            {               
                // A MaximumScale of 0 means no scale limit.
                if (dataLayer.MaximumScale >= scale || dataLayer.MaximumScale == 0)
                {

                    if (drapeItemRet == null)
                    {
                        double num2 = dataLayer.AreaMatch(bounds);
                        // Don't include layers that don't intersect
                        if (num2 > 0)
                        {
                            drapeItemRet = dataLayer;
                            num = num2;
                        }
                    }
                    else
                    {
                        double num3 = dataLayer.AreaMatch(bounds);
                        // Strict comparison, so on equal overlap the earlier item in the list is
                        // kept. For example, at scale 5000, items with limits 10000 (area 40), 0
                        // (area 60) and 2000 give the second one. When nothing overlaps, the
                        // result is null.
                        if (num3 > num)
                        {
                            drapeItemRet = dataLayer;
                            num = num3;
                        }
                    }
                }
            }
            return drapeItemRet;
        }
        #endregion
    }
}
