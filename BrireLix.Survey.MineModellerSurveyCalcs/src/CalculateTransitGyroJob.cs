/*
 * Reduces gyro transit observations, each a transit time and an amplitude, to mean swing
 * statistics and a mean gyro reading, then derives the angle, azimuth and bearing to the
 * reference. Calculate works through the stations in order and fills each station's swing time,
 * time difference and mean amplitude from that station and the one before it. The aggregate
 * properties average those per-station values on every read and combine them with Azimuth, C,
 * AzimuthGyroIndicatedNorth and the base job's ObservervedAzimuth and MeridianConvergence. ReadXML
 * loads the stored inputs and then runs Calculate; WriteXML stores only those inputs.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using BrireLix.Spatial;
using BrireLix.Survey.TemplateManager;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    public class CalculateTransitGyroJob : SurveyGyroJob
    {
        // Name of the template used to generate the report/calc sheet.
        public const string TemplateName = "TransitCalculation";
        public const string JobName = "Calculate Transit Method";

        private double? azimuth = null;
        private double? azimuthGyroIndicatedNorth = null;
        private TransitGyroItemList items = new TransitGyroItemList();
        /// <summary>
        /// Used only as a multiplier in MeanGyroTheodolitReading, and persisted as the C attribute.
        /// </summary>
        private double? c = null;

        public CalculateTransitGyroJob()
        {
            Type = TemplateName;
        }

        [TemplateFiller]
        public double? Azimuth
        {
            get { return azimuth; }
            set { azimuth = value; }
        }

        [TemplateFiller]
        public string AzimuthDMS
        {
            get { return azimuth.WriteDMS(); }
            set { azimuth = value.ReadDMS(); }
        }

        [TemplateFiller]
        public double? AzimuthGyroIndicatedNorth
        {
            get { return azimuthGyroIndicatedNorth; }
            set { azimuthGyroIndicatedNorth = value; }
        }

        [TemplateFiller]
        public string AzimuthGyroIndicatedNorthDMS
        {
            get { return AzimuthGyroIndicatedNorth.WriteDMS(); }
            set { AzimuthGyroIndicatedNorth = value.ReadDMS(); }
        }

        [TemplateFiller]
        public TransitGyroItemList Items { get { return items; } }

        [TemplateFiller]
        public double? C
        {
            get { return c; }
            set { c = value; }
        }

        /// <summary>
        /// Null-propagating absolute value, so a missing operand upstream gives null instead of
        /// throwing.
        /// </summary>
        private double? ABS(double? x)
        {
            if (x == null) return null;
            return Math.Abs((double)x);
        }

        /// <summary>
        /// The order matters because CalcItem reads prev.SwingTime, which the previous pass of this
        /// loop has just set. Running it out of order would use stale or null swing times.
        /// </summary>
        public void Calculate()
        {
            for (int i = 0; i < items.Count; i++)
            {
                TransitGyroItem cur = items[i];
                TransitGyroItem prev = null;
                if (i > 0)
                    prev = items[i - 1];

                CalcItem(cur, prev);
                cur.Number = i + 1;
            }
        }

        [TemplateFiller]
        public double? TimeDifferenceMean
        {
            get
            {
                int n = 0;
                double sum = 0;
                foreach (TransitGyroItem item in items)
                {
                    if (item.TimeDifference != null)
                    {
                        sum += (double)item.TimeDifference;
                        n++;
                    }
                }
                // Null when no station has a time difference. With the transit times in the
                // example on CalcItem, fewer than three stations gives null.
                if (n > 0)
                    return sum / n;
                return null;
            }
        }

        [TemplateFiller]
        public string TimeDifferenceMeanDMS => TimeDifferenceMean.WriteDMS();

        [TemplateFiller]
        public double? TimeDifferenceStdDev
        {
            get
            {
                var mean = TimeDifferenceMean;
                if (mean == null)
                    return null;
                int n = 0;
                var sumOfSquares = 0d;
                foreach (TransitGyroItem item in items)
                {
                    if (item.TimeDifference != null)
                    {
                        var d = (double)item.TimeDifference - (double)mean;
                        sumOfSquares += d * d;
                        n++;
                    }
                }
                // Fewer than two values gives null here, where the Schuler job returns 0 in the
                // same case.
                if (n > 1)
                    return Math.Sqrt(sumOfSquares / (n - 1));
                return null;
            }
        }

        [TemplateFiller]
        public double? AmplitudeMean
        {
            get
            {
                int n = 0;
                double sum = 0;
                foreach (TransitGyroItem item in items)
                {
                    if (item.MeanAmplitude != null)
                    {
                        sum += (double)item.MeanAmplitude;
                        n++;
                    }
                }
                // Null when no station has a mean amplitude, for example a list of zero or one
                // stations.
                if (n > 0)
                    return sum / n;
                return null;
            }
        }

        [TemplateFiller]
        public string AmplitudeMeanDMS => AmplitudeMean.WriteDMS();

        [TemplateFiller]
        public double? AmplitudeStdDev
        {
            get
            {
                var mean = AmplitudeMean;
                if (mean == null)
                    return null;
                int n = 0;
                var sumOfSquares = 0d;
                foreach (TransitGyroItem item in items)
                {
                    if (item.MeanAmplitude != null)
                    {
                        var d = (double)item.MeanAmplitude - (double)mean;
                        sumOfSquares += d * d;
                        n++;
                    }
                }
                if (n > 1)
                    return Math.Sqrt(sumOfSquares / (n - 1));
                return null;
            }
        }

        [TemplateFiller]
        public double? MeanGyroTheodolitReading
        {
            get
            {
                // Lifted nullable arithmetic, so a null mean, C or Azimuth makes the result null.
                // For example, amplitude mean 9, time difference mean 7.5 and C 0.02 give 1.35,
                // and with Azimuth 120 the result is 121.35.
                var rotations = AmplitudeMean * TimeDifferenceMean * C;
                return Azimuth + rotations;
            }
        }

        [TemplateFiller]
        public string MeanGyroTheodolityReadingDMS => MeanGyroTheodolitReading.WriteDMS();

        [TemplateFiller]
        public double? MeanGyroAngleToReference
        {
            get
            {
                // Uses the stored Azimuth directly; MeanGyroTheodolitReading is not part of this
                // chain. The difference is not wrapped into 0 to 360.
                if (ObservervedAzimuth == null || Azimuth == null)
                    return null;
                return (double)ObservervedAzimuth - (double)Azimuth;
            }
        }


        [TemplateFiller]
        public double? AzimuthToReference
        {
            get
            {
                if (AzimuthGyroIndicatedNorth == null || MeanGyroAngleToReference == null)
                    return null;
                return (double)AzimuthGyroIndicatedNorth + (double)MeanGyroAngleToReference;
            }
        }

        [TemplateFiller]
        public string AzimuthToReferenceDMS => AzimuthToReference.WriteDMS();

        [TemplateFiller]
        public double? BearingToReference
        {
            get
            {
                var azimuth = AzimuthToReference;
                if (azimuth == null)
                    return null;
                // Adds only the meridian convergence, with no 180 offset and no wrapping.
                return (double)azimuth + MeridianConvergence;
            }
        }

        [TemplateFiller]
        public string BearingToReferenceDMS => BearingToReference.WriteDMS();

        /// <summary>
        /// Transit times 0, 100, 210 and 315 give swing times null, 100, 110 and 105. The time
        /// differences are then null, null (100 minus a null swing), 10 and 5. Amplitudes 10
        /// followed by -8 give a mean amplitude of |-8-10|/2 = 9.
        /// </summary>
        private void CalcItem(TransitGyroItem item, TransitGyroItem prev)
        {
            // The first station has nothing to compare with, so every derived value is cleared.
            // This also clears values left over from an earlier Calculate.
            if (prev == null)
            {
                item.MeanAmplitude = null;
                item.TimeDifference = null;
                item.SwingTime = null;
                return;
            }
            var deltaT = item.TransitTime - prev.TransitTime;
            item.SwingTime = deltaT;
            item.TimeDifference = ABS(item.SwingTime - prev.SwingTime);

            item.MeanAmplitude = ABS(item.Amplitude - prev.Amplitude) / 2;
        }

        public override void ReadXML(XmlNode xn)
        {
            // Steps in order: read the attributes, empty the list, load base data from an optional
            // SurveyGyroJob child, then add the Station children in document order. Calculate runs
            // last.
            c = XmlHelper.AttributeNullableDouble(xn, "C", null);
            azimuth = XmlHelper.AttributeNullableDouble(xn, "Azimuth", null);
            azimuthGyroIndicatedNorth = XmlHelper.AttributeNullableDouble(xn, "AzimuthGyroIndicatedNorth", null);
            items.Clear();

            XmlNode xndata = xn.SelectSingleNode("SurveyGyroJob");
            if (xndata != null)
                base.ReadXML(xndata);
            
            foreach (XmlElement xe in xn.SelectNodes("Station"))
            {
                // A missing TransitTime reads as 0, which then gives a real swing time against its
                // neighbours. A missing Amplitude reads as null and nulls that station's mean
                // amplitude.
                TransitGyroItem item = new TransitGyroItem()
                {
                    TransitTime = XmlHelper.AttributeDouble(xe, "TransitTime", 0D),
                    Amplitude = XmlHelper.AttributeNullableDouble(xe, "Amplitude", null),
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
            // Only the inputs are written; derived values are rebuilt by Calculate when the job is
            // read back.
            xw.WriteStartElement("Transit");

            xw.WriteAttributeString("Azimuth", azimuth.ToString());
            xw.WriteAttributeString("C", c.ToString());
            xw.WriteAttributeString("AzimuthGyroIndicatedNorth", azimuthGyroIndicatedNorth.ToString());

            base.WriteXML(xw);

            foreach (TransitGyroItem item in items)
            {
                xw.WriteStartElement("Station");
                xw.WriteAttributeString("TransitTime", item.TransitTime.ToString());
                xw.WriteAttributeString("Amplitude", item.Amplitude.ToString());
                xw.WriteEndElement();
            }
            xw.WriteEndElement();
        }
    }

}
