/*
 * Derives gyro calibration figures from a sequence of west and east readings. Calculate fills in
 * two means for each item after the first, using that item and the one before it. The numeric
 * properties average those means and combine the average with the job's observed azimuth,
 * calculated bearing and meridian convergence, recomputing on every read. ReadXML rebuilds the
 * item list and then runs Calculate. Any later edit to West or East needs another Calculate call
 * before the properties reflect it.
 */
using BrireLix.Instruments;
using BrireLix.Spatial;
using BrireLix.Survey.TemplateManager;
using System;
using System.Xml;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    public class CalibrateSchulerMeansGyroJob : SurveyGyroJob
    {
        public const string JobName = "Calibrate Schuler Means";
        public const string TemplateName = "SchulerMeansCalibration";

        /// <summary>
        /// Items are kept in reading order, because each item's means depend on the item before it.
        /// </summary>
        private SchulerMeansItemList _items = new SchulerMeansItemList();

        public CalibrateSchulerMeansGyroJob() : base()
        {
            Type = "CalibrateSchulerJob";
        }

        [TemplateFiller]
        public SchulerMeansItemList Items
        {
            get
            {
                return _items;
            }
        }

        public void Calculate()
        {
            // Numbering is 1-based and is rewritten on every run, so it follows the current list
            // order.
            for (int i = 0; i < _items.Count; i++)
            {
                _items[i].Number = i + 1;
                // The first item has no predecessor, so it contributes no means.
                if (i == 0)
                {
                    _items[i].MeanLeft = null;
                    _items[i].MeanRight = null;
                }
                else
                {
                    // Worked example: previous West 10 and East 20, current West 12 and East 22
                    // give MeanLeft ((10+12)/2+20)/2 = 15.5 and MeanRight ((20+22)/2+12)/2 = 16.5.
                    // If any operand is null, the lifted nullable arithmetic makes the result
                    // null.
                    _items[i].MeanLeft = ((_items[i - 1].West + _items[i].West) / 2 + _items[i - 1].East) / 2;
                    _items[i].MeanRight = ((_items[i - 1].East + _items[i].East) / 2 + _items[i].West) / 2;
                }
            }
        }

        [TemplateFiller]
        public double? Mean
        {
            get
            {
                // Left and right means are counted separately, so an item with both adds two
                // values to the average.
                int n = 0;
                double sum = 0;
                foreach (SchulerMeansItem i in _items)
                {
                    if (i.MeanLeft != null)
                    {
                        n++;
                        sum += (double)i.MeanLeft;
                    }

                    if (i.MeanRight != null)
                    {
                        n++;
                        sum += (double)i.MeanRight;
                    }
                }

                // This happens, for example, when the list holds fewer than two items.
                if (n == 0)
                {
                    return null;
                }

                return sum / n;
            }
        }

        [TemplateFiller]
        public string MeanDMS
        {
            get
            {
                return Mean.WriteDMS();
            }
        }

        [TemplateFiller]
        public double? StdDev
        {
            get
            {
                // Mean walks the whole list again here, so the deviation is taken about the
                // current average.
                double? mean = this.Mean;

                if (mean == null)
                {
                    return null;
                }

                int n = 0;
                double sumsq = 0;
                foreach (SchulerMeansItem i in _items)
                {
                    if (i.MeanLeft != null)
                    {
                        n++;
                        double offset = (double)i.MeanLeft - (double)mean;
                        sumsq += offset * offset;
                    }

                    if (i.MeanRight != null)
                    {
                        n++;
                        double offset = (double)i.MeanRight - (double)mean;
                        sumsq += offset * offset;
                    }
                }

                // A single value has no spread, and this guard also avoids dividing by zero in n -
                // 1.
                if(n <= 1)
                {
                    return 0;
                }

                // Sample standard deviation, using n - 1 as the divisor.
                return Math.Sqrt(sumsq / (n - 1));
            }
        }

        [TemplateFiller]
        public double? MeanGyroAngleToReference
        {
            get
            {
                // Nullable subtraction gives null when either side is null.
                return this.ObservervedAzimuth - this.Mean;
            }
        }

        [TemplateFiller]
        public double? BearingGyroIndicatedNorth
        {
            get
            {
                return this.Mean + this.CalculatedBearingToReference - this.ObservervedAzimuth;
            }
        }

        [TemplateFiller]
        public string BearingGyroIndicatedNorthDMS
        {
            get
            {
                return this.BearingGyroIndicatedNorth.WriteDMS();
            }
        }

        [TemplateFiller]
        public double? AzimuthGyroIndicatedNorth
        {
            get
            {
                double? res = this.BearingGyroIndicatedNorth + this.MeridianConvergence - 180;
                // A null result compares false, so it passes through unchanged. Example: bearing
                // 100, convergence 1 gives 100+1-180 = -79, which becomes 101. Only one 180 is
                // added back.
                if (res < 0)
                {
                    res = res + 180;
                }
                return res;
            }
        }

        [TemplateFiller]
        public string AzimuthGyroIndicatedNorthDMS
        {
            get
            {
                return AzimuthGyroIndicatedNorth.WriteDMS();
            }
        }
        public override void ReadXML(XmlNode xn)
        {
            // Clearing first makes a reload replace the items rather than append to them.
            _items.Clear();
            XmlNode surveyGyroJob = xn.SelectSingleNode("SurveyGyroJob");
            if (surveyGyroJob != null)
            {
                base.ReadXML(surveyGyroJob);
            }

            foreach (XmlElement e in xn.SelectNodes("GyroItem"))
            {
                SchulerMeansItem item = new SchulerMeansItem();
                item.West = XmlHelper.AttributeNullableDouble(e, "West", null);
                item.East = XmlHelper.AttributeNullableDouble(e, "East", null);
                _items.Add(item);
            }
            // The means are derived, not stored, so they are rebuilt right after loading.
            this.Calculate();
        }

        public override void WriteXML(XmlWriter xw)
        {
            xw.WriteStartElement("CalibrateSchulerJob");
            base.WriteXML(xw);
            foreach (SchulerMeansItem item in _items)
            {
                xw.WriteStartElement("GyroItem");
                // Only the raw readings are written; MeanLeft, MeanRight and Number are recomputed
                // when the job is read back.
                xw.WriteAttributeString("West", item.West.ToString());
                xw.WriteAttributeString("East", item.East.ToString());
                xw.WriteEndElement();
            }
            xw.WriteEndElement();
        }
    }
}
