/*
 * Holds a transit-method gyro calibration: two runs of transit time and amplitude readings, one at
 * a left azimuth and one at a right azimuth. Calculate walks each run and fills every row's swing
 * time, time difference and mean amplitude from the row before it. The per-run mean and standard
 * deviation properties then average those derived values, skipping nulls. C combines both runs'
 * means with the azimuth difference, Mean applies C to the left run, and the bearing and azimuth
 * properties build on Mean with values not declared in this class. ReadXML loads only the raw
 * readings and then calls Calculate, so derived values must be recomputed after every load or
 * edit.
 */
using System;
using System.Xml;
using BrireLix.Survey.TemplateManager;
using BrireLix.Spatial;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    /// <summary>
    /// Transit-method calibration job: a run of transit times and amplitudes is taken with the
    /// instrument set at a left azimuth and again at a right azimuth.
    /// </summary>
    public class CalibrateTransitGyroJob : SurveyGyroJob
    {
        /// <summary>
        /// Public identifiers for this job kind. Nothing in this class reads them, and the Type set
        /// in the constructor uses a different string.
        /// </summary>
        public const string TemplateName = "TransitCalibration";

        public const string JobName = "Calibrate Transit Method";

        /// <summary>
        /// Angles are held as decimal values. The DMS properties read and write them as strings.
        /// </summary>
        private double? _leftAzimuth, _rightAzimuth;
        /// <summary>
        /// The two runs are independent. Both lists are created here and never replaced, so a
        /// caller holding LeftItems or RightItems keeps the same list across ReadXML, which clears
        /// and refills it.
        /// </summary>
        private TransitGyroItemList _leftItems = new TransitGyroItemList(), _rightItems = new TransitGyroItemList();

        public CalibrateTransitGyroJob() : base()
        {
            // This is the same string as the element name that WriteXML opens, not TemplateName or
            // JobName.
            Type = "CalibrateGyroJob";
        }

        /// <summary>
        /// LeftAzimuth and LeftAzimuthDMS share one backing field, so setting either one changes
        /// both. C and Mean use the decimal value.
        /// </summary>
        [TemplateFiller]
        public double? LeftAzimuth
        {
            get
            {
                return _leftAzimuth;
            }

            set
            {
                _leftAzimuth = value;
            }
        }

        /// <summary>
        /// Text view of the same field that LeftAzimuth uses, converted by the WriteDMS and ReadDMS
        /// extensions in each direction.
        /// </summary>
        [TemplateFiller]
        public string LeftAzimuthDMS
        {
            get
            {
                return _leftAzimuth.WriteDMS();
            }

            set
            {
                // Parses the string with ReadDMS. An unparseable value follows whatever ReadDMS
                // returns.
                _leftAzimuth = value.ReadDMS();
            }
        }

        /// <summary>
        /// RightAzimuth minus LeftAzimuth is the numerator of C, so both must be set before C can
        /// be non-null.
        /// </summary>
        [TemplateFiller]
        public double? RightAzimuth
        {
            get
            {
                return _rightAzimuth;
            }

            set
            {
                _rightAzimuth = value;
            }
        }

        [TemplateFiller]
        public string RightAzimuthDMS
        {
            get
            {
                return _rightAzimuth.WriteDMS();
            }

            set
            {
                _rightAzimuth = value.ReadDMS();
            }
        }

        /// <summary>
        /// Only the list reference is exposed. Rows are added or edited through it, and no property
        /// here recomputes them, so Calculate must be called afterwards.
        /// </summary>
        [TemplateFiller]
        public TransitGyroItemList LeftItems
        {
            get
            {
                return _leftItems;
            }
        }

        [TemplateFiller]
        public TransitGyroItemList RightItems
        {
            get
            {
                return _rightItems;
            }
        }

        /// <summary>
        /// Applies Math.Abs to a nullable value, so a missing operand stays null instead of failing
        /// on the cast.
        /// </summary>
        private double? absolute(double? a)
        {
            if (a == null)
            {
                return null;
            }
            return Math.Abs((double)a);
        }

        /// <summary>
        /// Fills the derived fields of row i from the row before it. The first row of a run has no
        /// prior and gets only nulls.
        /// </summary>
        private void calcItem(TransitGyroItem i, TransitGyroItem prior)
        {
            if (prior == null)
            {
                i.MeanAmplitude = null;
                i.TimeDifference = null;
                i.SwingTime = null;
            }
            else
            {

                // Example: transit times 12.0 then 15.5 give a swing time of 3.5. If the previous
                // swing time was 3.2, the time difference is |3.5 - 3.2| = 0.3.
                i.SwingTime = i.TransitTime - prior.TransitTime;
                // The prior row's SwingTime is null when the prior is the first row. That makes
                // TimeDifference null for row 2, so a run needs at least three rows before it
                // contributes a time difference.
                i.TimeDifference = absolute((i.SwingTime - prior.SwingTime));
                // Half the absolute change in amplitude between consecutive rows. Example:
                // amplitudes 8 and -6 give |-6 - 8| / 2 = 7.
                i.MeanAmplitude = absolute((i.Amplitude - prior.Amplitude)) / 2;
            }
        }

        /// <summary>
        /// Left and right runs are processed independently, each numbered from 1. This must run
        /// after any edit, because SwingTime must be set on a row before the next row reads it.
        /// </summary>
        public void Calculate()
        {
            // Index 0 gets a null prior, so calcItem clears its derived values. Every later row is
            // paired with its predecessor in the same list.
            for (int i = 0; i < _leftItems.Count; i++)
            {
                TransitGyroItem row = _leftItems[i];
                TransitGyroItem prior = null;
                if (i > 0)
                {
                    prior = _leftItems[i - 1];
                }
                calcItem(row, prior);
                // Number is overwritten on every pass, so after Calculate the row numbers follow
                // list order from 1, even after rows were inserted or removed.
                row.Number = i + 1;
            }

            // The right run repeats the left loop on its own list, and its first row never takes
            // the last left row as its prior.
            for (int i = 0; i < _rightItems.Count; i++)
            {
                TransitGyroItem row = _rightItems[i];
                TransitGyroItem prior = null;
                if (i > 0)
                {
                    prior = _rightItems[i - 1];
                }
                calcItem(row, prior);
                row.Number = i + 1;
            }
        }

        /// <summary>
        /// Only rows with a time difference are averaged, so once Calculate has run, the first two
        /// rows of the run are left out. Example: time differences 0.3 and 0.5 give 0.4. The result
        /// is null when no row has one, which includes an empty list.
        /// </summary>
        [TemplateFiller]
        public double? LeftTimeDifferenceMean
        {
            get
            {
                int n = 0;
                double sum = 0;
                foreach (TransitGyroItem i in _leftItems)
                {
                    if (i.TimeDifference != null)
                    {
                        sum += (double)i.TimeDifference;
                        n++;
                    }
                }
                if (n > 0)
                {
                    return sum / n;
                }
                return null;
            }
        }

        /// <summary>
        /// Read-only because the value is derived. It is null-based whenever the mean is null.
        /// </summary>
        [TemplateFiller]
        public string LeftTimeDifferenceMeanDMS
        {
            get
            {
                return LeftTimeDifferenceMean.WriteDMS();
            }
        }

        /// <summary>
        /// Sample standard deviation with n - 1 as the divisor, taken over the same rows the mean
        /// used. Example: 0.3 and 0.5 around a mean of 0.4 give sqrt((0.01 + 0.01) / 1), about
        /// 0.141.
        /// </summary>
        [TemplateFiller]
        public double? LeftTimeDifferenceStdDev
        {
            get
            {
                double? mean = this.LeftTimeDifferenceMean;
                if (mean == null)
                {
                    return null;
                }

                int n = 0;
                double sumsq = 0;
                foreach (TransitGyroItem i in _leftItems)
                {
                    if (i.TimeDifference != null)
                    {
                        double offset = (double)i.TimeDifference - (double)mean;
                        sumsq += offset * offset;
                        n++;
                    }
                }
                // With a single value the deviation is null here, not 0.
                if (n > 1)
                {
                    return Math.Sqrt(sumsq / (n - 1));
                }
                return null;
            }
        }

        /// <summary>
        /// Same rules as LeftTimeDifferenceMean, applied to the right run.
        /// </summary>
        [TemplateFiller]
        public double? RightTimeDifferenceMean
        {
            get
            {
                int n = 0;
                double sum = 0;
                foreach (TransitGyroItem i in _rightItems)
                {
                    if (i.TimeDifference != null)
                    {
                        sum += (double)i.TimeDifference;
                        n++;
                    }
                }
                if (n > 0)
                {
                    return sum / n;
                }
                return null;
            }
        }

        [TemplateFiller]
        public string RightTimeDifferenceMeanDMS
        {
            get
            {
                return RightTimeDifferenceMean.WriteDMS();
            }
        }

        /// <summary>
        /// The same n - 1 sample deviation, over the right run. It is null unless at least two rows
        /// have a time difference.
        /// </summary>
        [TemplateFiller]
        public double? RightTimeDifferenceStdDev
        {
            get
            {
                double? mean = this.RightTimeDifferenceMean;
                if (mean == null)
                {
                    return null;
                }

                int n = 0;
                double sumsq = 0;
                foreach (TransitGyroItem i in _rightItems)
                {
                    if (i.TimeDifference != null)
                    {
                        double offset = (double)i.TimeDifference - (double)mean;
                        sumsq += offset * offset;
                        n++;
                    }
                }
                if (n > 1)
                {
                    return Math.Sqrt(sumsq / (n - 1));
                }
                return null;
            }
        }

        /// <summary>
        /// A mean amplitude exists from the second row on, one row earlier than a time difference,
        /// so each run contributes one more value here. A row is skipped when its own amplitude or
        /// its prior's is null. Example: mean amplitudes 7 and 5 give 6.
        /// </summary>
        [TemplateFiller]
        public double? LeftAmplitudeMean
        {
            get
            {
                int n = 0;
                double sum = 0;
                foreach (TransitGyroItem i in _leftItems)
                {
                    if (i.MeanAmplitude != null)
                    {
                        sum += (double)i.MeanAmplitude;
                        n++;
                    }
                }
                if (n > 0)
                {
                    return sum / n;
                }
                return null;
            }
        }

        [TemplateFiller]
        public string LeftAmplitudeMeanDMS
        {
            get
            {
                return LeftAmplitudeMean.WriteDMS();
            }
        }

        /// <summary>
        /// Sample deviation of the per-row mean amplitudes. It is null for fewer than two values.
        /// </summary>
        [TemplateFiller]
        public double? LeftAmplitudeStdDev
        {
            get
            {
                double? mean = this.LeftAmplitudeMean;
                if (mean == null)
                {
                    return null;
                }

                int n = 0;
                double sumsq = 0;
                foreach (TransitGyroItem i in _leftItems)
                {
                    if (i.MeanAmplitude != null)
                    {
                        double offset = (double)i.MeanAmplitude - (double)mean;
                        sumsq += offset * offset;
                        n++;
                    }
                }
                if (n > 1)
                {
                    return Math.Sqrt(sumsq / (n - 1));
                }
                return null;
            }
        }

        /// <summary>
        /// Right-run counterpart of LeftAmplitudeMean, with the same null and empty-list rules.
        /// </summary>
        [TemplateFiller]
        public double? RightAmplitudeMean
        {
            get
            {
                int n = 0;
                double sum = 0;
                foreach (TransitGyroItem i in _rightItems)
                {
                    if (i.MeanAmplitude != null)
                    {
                        sum += (double)i.MeanAmplitude;
                        n++;
                    }
                }
                if (n > 0)
                {
                    return sum / n;
                }
                return null;
            }
        }

        [TemplateFiller]
        public string RightAmplitudeMeanDMS
        {
            get
            {
                return RightAmplitudeMean.WriteDMS();
            }
        }

        /// <summary>
        /// Right-run counterpart of LeftAmplitudeStdDev.
        /// </summary>
        [TemplateFiller]
        public double? RightAmplitudeStdDev
        {
            get
            {
                double? mean = this.RightAmplitudeMean;
                if (mean == null)
                {
                    return null;
                }

                int n = 0;
                double sumsq = 0;
                foreach (TransitGyroItem i in _rightItems)
                {
                    if (i.MeanAmplitude != null)
                    {
                        double offset = (double)i.MeanAmplitude - (double)mean;
                        sumsq += offset * offset;
                        n++;
                    }
                }
                if (n > 1)
                {
                    return Math.Sqrt(sumsq / (n - 1));
                }
                return null;
            }
        }

        [TemplateFiller]
        public double? C
        {
            get
            {
                // Calibration constant: the azimuth difference divided by the summed
                // time-difference times amplitude products of both runs. Example: right minus left
                // of 0.5, with products 2 and 3, gives 0.5 / 5 = 0.1. It is null if any term is
                // missing or the divisor is zero.
                double? divisor = RightTimeDifferenceMean * RightAmplitudeMean + LeftTimeDifferenceMean * LeftAmplitudeMean;
                double? leftRightDifference = RightAzimuth - LeftAzimuth;
                // The divisor can be zero only when both products are zero, because time
                // differences and mean amplitudes come from absolute values and cannot be
                // negative. The zero check keeps C from becoming infinite or NaN.
                if (divisor == null || divisor == 0 || leftRightDifference == null)
                {
                    return null;
                }
                return (double)leftRightDifference / (double)divisor;
            }
        }

        [TemplateFiller]
        public double? Mean
        {
            get
            {
                // C is evaluated twice in this getter, and each evaluation rescans both lists.
                // Nothing is cached.
                if (C == null)
                {
                    return null;
                }

                // The left azimuth is corrected by C times the left run's product. Example:
                // LeftAzimuth 10, C 0.1, product 3 gives 10.3.
                double? product = LeftTimeDifferenceMean * LeftAmplitudeMean;
                if (product == null)
                {
                    return null;
                }

                double multiplicand = (double)C * (double)product;

                if (LeftAzimuth == null)
                {
                    return null;
                }

                return (double)LeftAzimuth + multiplicand;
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

        /// <summary>
        /// Null if either ObservervedAzimuth or Mean is null. Example: ObservervedAzimuth 45.5 and
        /// Mean 10.3 give 35.2.
        /// </summary>
        [TemplateFiller]
        public double? MeanGyroAngleToReference
        {
            get
            {
                return this.ObservervedAzimuth - this.Mean;
            }
        }

        /// <summary>
        /// Example: Mean 10.3, CalculatedBearingToReference 120 and ObservervedAzimuth 45.5 give
        /// 84.8. The result is null if any of the three is null.
        /// </summary>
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
                // A negative result is raised by 180, not by 360. Any null operand gives null.
                double? res = this.BearingGyroIndicatedNorth + this.MeridianConvergence - 180;
                // Example: bearing 84.8 with MeridianConvergence 0.5 gives -94.7, which becomes
                // 85.3. Bearing 200 with the same convergence gives 20.5, which is left unchanged.
                // A null result fails this test and is returned as null.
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
            // Azimuths are read before the base job data. A missing attribute leaves them null.
            _leftAzimuth = XmlHelper.AttributeNullableDouble(xn, "LeftAzimuth", null);
            _rightAzimuth = XmlHelper.AttributeNullableDouble(xn, "RightAzimuth", null);
            // Clearing keeps the same list instances, so rows from an earlier load are dropped
            // rather than appended to.
            _leftItems.Clear();
            _rightItems.Clear();
            // The base data sits in a child element. If that element is absent, base.ReadXML is
            // not called and the inherited fields keep their current values.
            XmlNode surveyGyroJob = xn.SelectSingleNode("SurveyGyroJob");
            if (surveyGyroJob != null)
            {
                base.ReadXML(surveyGyroJob);
            }
            // Rows are added in document order. Calculate relies on that order, because each row
            // is computed from the one before it.
            foreach (XmlElement e in xn.SelectNodes("LeftGyroItem"))
            {
                TransitGyroItem item = new TransitGyroItem();
                // A missing transit time reads as 0, unlike amplitude, which stays null.
                item.TransitTime = XmlHelper.AttributeDouble(e, "TransitTime", 0);
                item.Amplitude = XmlHelper.AttributeNullableDouble(e, "Amplitude", null);
                _leftItems.Add(item);
            }
            foreach (XmlElement e in xn.SelectNodes("RightGyroItem"))
            {
                TransitGyroItem item = new TransitGyroItem();
                item.TransitTime = XmlHelper.AttributeDouble(e, "TransitTime", 0);
                item.Amplitude = XmlHelper.AttributeNullableDouble(e, "Amplitude", null);
                _rightItems.Add(item);
            }
            // Swing times, differences and mean amplitudes are not saved, so they are rebuilt
            // here.
            this.Calculate();
        }

        public override void WriteXML(XmlWriter xw)
        {
            // The element name matches the Type set in the constructor.
            xw.WriteStartElement("CalibrateGyroJob");
            // The attributes must be written before base.WriteXML, because it may open child
            // elements, after which attributes can no longer be written on this element.
            xw.WriteAttributeString("LeftAzimuth", _leftAzimuth.ToString());
            xw.WriteAttributeString("RightAzimuth", _rightAzimuth.ToString());
            base.WriteXML(xw);
            // Each row writes only TransitTime and Amplitude, in list order, so reading them back
            // restores the sequence that Calculate needs.
            foreach (TransitGyroItem item in _leftItems)
            {
                xw.WriteStartElement("LeftGyroItem");
                xw.WriteAttributeString("TransitTime", item.TransitTime.ToString());
                xw.WriteAttributeString("Amplitude", item.Amplitude.ToString());
                xw.WriteEndElement();
            }

            foreach (TransitGyroItem item in _rightItems)
            {
                xw.WriteStartElement("RightGyroItem");
                xw.WriteAttributeString("TransitTime", item.TransitTime.ToString());
                xw.WriteAttributeString("Amplitude", item.Amplitude.ToString());
                xw.WriteEndElement();
            }
            // Closes the element opened at the start, after all row elements and the base data
            // have been written inside it.
            xw.WriteEndElement();
        }
    }
}
