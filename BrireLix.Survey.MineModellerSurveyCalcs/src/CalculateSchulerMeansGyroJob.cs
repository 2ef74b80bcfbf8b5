/*
 * Reduces a series of West and East gyro turning-point readings to a mean gyro reading, then works
 * out the angle and azimuth to the reference and a projected bearing. Calculate numbers the items
 * and fills each item's MeanLeft and MeanRight from that item and the one before it. Mean, StdDev
 * and the values derived from them are recomputed on every read from those item means, so
 * Calculate must run whenever the items change; ReadXML calls it after loading. ReadXML and
 * WriteXML persist AzimuthGyroIndicatedNorth, the base job data and the raw West/East readings,
 * but none of the derived values.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using BrireLix.Spatial;
using BrireLix.Survey.TemplateManager;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    public class CalculateSchulerMeansGyroJob : SurveyGyroJob
    {
        public const string JobName = "Calculate Schuler Means";
        public const string TemplateName = "SchulerMeansCalculation";

        private double? azimuthGyroIndicatedNorth = null;
        /// <summary>
        /// The Items property returns this same list instance, and ReadXML clears and refills it in
        /// place.
        /// </summary>
        private SchulerMeansItemList items = new SchulerMeansItemList();

        public CalculateSchulerMeansGyroJob()
        {
            Type = TemplateName;
        }

        [TemplateFiller]
        public SchulerMeansItemList Items { get { return items; } }

        [TemplateFiller]
        public double? AzimuthGyroIndicatedNorth
        {
            get { return azimuthGyroIndicatedNorth; }
            set { azimuthGyroIndicatedNorth = value; }
        }

        /// <summary>
        /// Items are processed in list order, and each item's means depend on the item before it.
        /// For example, previous West 10, East 20 and current West 12, East 22 give MeanLeft
        /// ((10+12)/2+20)/2 = 15.5 and MeanRight ((20+22)/2+12)/2 = 16.5. Any null reading makes
        /// the lifted nullable arithmetic produce null.
        /// </summary>
        public void Calculate()
        {
            for (int i = 0; i < items.Count; i++)
            {
                items[i].Number = i + 1;
                // The first reading has no predecessor, so its means stay null and it is left out
                // of Mean and StdDev.
                if (i == 0)
                {
                    items[i].MeanLeft = null;
                    items[i].MeanRight = null;
                }
                else
                {
                    items[i].MeanLeft = ((items[i - 1].West + items[i].West) / 2 + items[i - 1].East) / 2;
                    items[i].MeanRight = ((items[i - 1].East + items[i].East) / 2 + items[i].West) / 2;
                }
            }
        }

        [TemplateFiller]
        public double? Mean
        {
            // Left and right means are pooled into one average, so n counts up to two values per
            // item. The result is null when no item has a mean, which includes a list of zero or
            // one items.
            get
            {
                // Not at all sure this takes into account the angle across due north. 
                int n = 0;
                double sum = 0;
                foreach (var item in items)
                {
                    if (item.MeanLeft != null)
                    {
                        n++;
                        sum += (double)item.MeanLeft;
                    }
                    if (item.MeanRight != null)
                    {
                        n++;
                        sum += (double)item.MeanRight;
                    }
                }
                if (n == 0)
                    return null;
                return sum / n;
            }
        }

        [TemplateFiller]
        public string MeanDMS => Mean.WriteDMS();

        [TemplateFiller]
        public double? StdDev
        {
            get
            {
                // This calls Mean again and goes through the items a second time.
                var mean = Mean;
                if (mean == null)
                    return null;
                int n = 0;
                double sumOfSquares = 0;
                foreach (var item in items)
                {
                    if (item.MeanLeft != null)
                    {
                        n++;
                        var d = (double)item.MeanLeft - (double)mean;
                        sumOfSquares += d * d;
                    }
                    if (item.MeanRight != null)
                    {
                        n++;
                        var d = (double)item.MeanRight - (double)mean;
                        sumOfSquares += d * d;
                    }
                }
                // Mean is non-null here, so n is at least 1. A single value gives 0 rather than
                // null; otherwise this is the sample deviation with n-1 in the divisor.
                if (n <= 1)
                    return 0;
                return Math.Sqrt(sumOfSquares / (n - 1));
            }
        }

        [TemplateFiller]
        public double? MeanGyroAngleToReference
        {
            get
            {
                // ObservervedAzimuth comes from the base job. The difference is not wrapped, so
                // observed 10 and mean 350 give -340.
                if (ObservervedAzimuth == null || Mean == null)
                    return null;
                return (double)ObservervedAzimuth - (double)Mean;
            }
        }

        [TemplateFiller]
        public string BearingGyroIndicatedNorthDMS
        {
            get { return AzimuthGyroIndicatedNorth.WriteDMS(); }
            set { AzimuthGyroIndicatedNorth = value.ReadDMS(); }
        }

        [TemplateFiller]
        public double? AzimuthToReference
        {
            get
            {
                // The sum is not normalised into the 0 to 360 range.
                if (MeanGyroAngleToReference == null || AzimuthGyroIndicatedNorth == null)
                    return null;
                return (double)MeanGyroAngleToReference + (double)AzimuthGyroIndicatedNorth;
            }
        }

        [TemplateFiller]
        public string AzimuthToReferenceDMS => AzimuthToReference.WriteDMS();

        [TemplateFiller]
        public double? ProjectedBearingToReference
        {
            get
            {
                // With lifted arithmetic, a null azimuth or convergence makes p null, and the
                // comparison with 360 is then false. At most one 360 is subtracted, so 200+1+180 =
                // 381 becomes 21, while exactly 360 stays 360.
                var p = AzimuthToReference + MeridianConvergence + 180;
                if (p > 360)
                    p = p - 360;
                return p;
            }
        }

        [TemplateFiller]
        public string ProjectedBearingToReferenceDMS => ProjectedBearingToReference.WriteDMS();

        public override void ReadXML(XmlNode xn)
        {
            // Steps in order: read the attribute, empty the list, load base data from an optional
            // SurveyGyroJob child, then add the Item children in document order. Calculate runs
            // last so the item means are filled before any template reads them.
            azimuthGyroIndicatedNorth = XmlHelper.AttributeNullableDouble(xn, "AzimuthGyroIndicatedNorth", null);
            items.Clear();

            XmlNode xndata = xn.SelectSingleNode("SurveyGyroJob");
            if (xndata != null)
                base.ReadXML(xndata);

            foreach (XmlElement xe in xn.SelectNodes("Item"))
            {
                // A missing West or East attribute gives null, and that null then flows into the
                // neighbouring means.
                SchulerMeansItem item = new SchulerMeansItem()
                {
                    West = XmlHelper.AttributeNullableDouble(xe, "West", null),
                    East = XmlHelper.AttributeNullableDouble(xe, "East", null),
                };
                items.Add(item);
            }
            Calculate();
        }

        /// <summary>
        /// Writes out the object in XML format
        /// </summary>
        /// <param name="xw">The passed in XmlWriter</param>
        /// <returns>No return as it "write out" towards the XmlWriter.</returns>
        public override void WriteXML(XmlWriter xw)
        {
            // The base job data is written inside the Schulers element, before the items.
            xw.WriteStartElement("Schulers");

            xw.WriteAttributeString("AzimuthGyroIndicatedNorth", azimuthGyroIndicatedNorth.ToString());

            base.WriteXML(xw);

            foreach (SchulerMeansItem item in items)
            {
                xw.WriteStartElement("Item");
                xw.WriteAttributeString("West", item.West.ToString());
                xw.WriteAttributeString("East", item.East.ToString());
                xw.WriteEndElement();
            }
            xw.WriteEndElement();
        }

    }

}
