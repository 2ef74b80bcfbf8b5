/*
 * Holds the readings for a survey leg from a setup peg to a new peg, with a backsight peg for
 * orientation and a back-check toward the backsight. From these it derives the new peg's
 * coordinates, distances, elevations, grade and tolerance results on demand. Nothing is cached:
 * every computed property recomputes from the stored readings and pegs, so setters and ReadXML
 * take effect at once. Left and right vertical angles are averaged into mean angles that split
 * slope distances into horizontal and vertical parts. Four horizontal arcs are averaged into one
 * turned angle, which is added to the backsight bearing to give the forward bearing. Missing
 * readings flow through as null via nullable arithmetic, and ReadXML and WriteXML share one
 * element layout.
 */
using System;
using System.Text;
using System.Xml;
using BrireLix.Survey.TemplateManager;
using BrireLix.Spatial;
using BrireLix.Instruments;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    /// <summary>
    /// Inputs are plain settable fields loaded by ReadXML; every other numeric member is a getter
    /// chain over them, so changing one reading changes every result that depends on it.
    /// </summary>
    public class DoubleSetupButtonJob : SurveyJob
    {
        /// <summary>
        /// Used as Type by the constructor, and again by the IsDoubleSetup setter whenever the flag
        /// is turned off.
        /// </summary>
        public const string TemplateName = "DoubleSetupButton";

        /// <summary>
        /// Name of the outer element that WriteXML opens; FromXml reads whatever the document
        /// element is without checking this name.
        /// </summary>
        public static readonly string XmlNodeName = "DoubleSetupButtonJob";

        /// <summary>
        /// Type starts at this job's own template and only changes through the IsDoubleSetup
        /// setter.
        /// </summary>
        public DoubleSetupButtonJob()
        {
            Type = TemplateName;
        }

        /// <summary>
        /// ReadXML resets this to null unless a Tolerances element with a child is present; every
        /// tolerance check and tolerance property below dereferences it once its input value
        /// exists.
        /// </summary>
        private ErrorTolerances tolerances;

        [TemplateFiller()]
        public ErrorTolerances Tolerances
        {
            get { return tolerances; }
            set { tolerances = value; }
        }

        /// <summary>
        /// A null ArcDifferenceAngle counts as passing. Otherwise the largest deviation of the four
        /// arcs from their mean is handed to the angle tolerance check.
        /// </summary>
        public bool HAWithinTolerance()
        {
            if (ArcDifferenceAngle == null) return true;

            return Tolerances.AngleWithinTolerance((double)ArcDifferenceAngle.Value);


        }

        /// <summary>
        /// Absolute gap between the two vertical differences, always zero or positive. With
        /// IsDoubleSetup the new-to-setup value has already had its sign flipped, so the gap
        /// compares the flipped value. It is null if either side is null.
        /// </summary>
        [TemplateFiller()]
        public double? VDDifference
        {
            get
            {
                double? x = SetupToNewVD;
                double? y = NewToSetupVD;

                if (x == null || y == null)
                    return null;

                return Math.Abs(x.Value - y.Value);
            }
        }

        /// <summary>
        /// Vertical component of the back-check slope distance: sin(mean vertical angle) times the
        /// slope distance. Example: a mean of 5 degrees and a slope distance of 100 give 0.08716 ×
        /// 100 = 8.716. The mean angle is converted from degrees to radians first.
        /// </summary>
        [TemplateFiller(RenderType = RenderType.Number, Decimals = 3)]
        public double? VerticalDiff
        {
            get
            {
                double? vm = BackCheckMeanVA;
                double? hd = BackCheckSD;

                if (vm == null)
                    return null;

                double sinVM = Math.Sin(vm.Value / 180 * Math.PI);

                if (hd == null)
                    return null;

                return sinVM * hd.Value;
            }
        }

        /// <summary>
        /// The signed difference (not the absolute one) is passed along with the setup-to-new value
        /// as the reference distance. A missing value on either side counts as passing, unlike the
        /// back-check checks.
        /// </summary>
        public bool VDWithinTolerance()
        {
            double? x = SetupToNewVD;
            double? y = NewToSetupVD;

            if (x == null || y == null)
                return true;

            return Tolerances.DistanceWithinTolerance(x.Value - y.Value, x.Value);

        }

        /// <summary>
        /// Uses the sea-level corrected horizontal distances from both directions. The setup-to-new
        /// value is the reference distance, and a missing side counts as passing.
        /// </summary>
        public bool HDWithinTolerance()
        {
            double? x = SetupToNewHDCorrected;
            double? y = NewToSetupHDCorrected;

            if (x == null || y == null)
                return true;

            return Tolerances.DistanceWithinTolerance(x.Value - y.Value, x.Value);

        }

        /// <summary>
        /// Absolute gap between the corrected horizontal distances of the two directions.
        /// TolerenceMessage appends it with default number formatting rather than F3.
        /// </summary>
        [TemplateFiller()]
        public double? HDDifference
        {
            get
            {
                double? x = SetupToNewHDCorrected;
                double? y = NewToSetupHDCorrected;

                if (x == null || y == null)
                    return null;

                return Math.Abs(x.Value - y.Value);
            }
        }

        /// <summary>
        /// Allowed horizontal distance error for the setup-to-new corrected distance. It exists
        /// only when both directions have a distance, matching HDDifference.
        /// </summary>
        [TemplateFiller()]
        public double? HDTolerance
        {
            get
            {
                double? x = SetupToNewHDCorrected;
                double? y = NewToSetupHDCorrected;

                if (x == null || y == null)
                    return null;

                return Tolerances.DistanceTolerance(x.Value);
            }
        }

        /// <summary>
        /// Checks the difference between the two computed angles of the first vertical-angle set. A
        /// missing reading counts as passing.
        /// </summary>
        public bool VA1WithinTolerance()
        {
            if (Button1Diff == null)
                return true;

            return tolerances.AngleWithinTolerance((double)Button1Diff.Value);
        }

        /// <summary>
        /// Same check as VA1WithinTolerance, for the second vertical-angle set.
        /// </summary>
        public bool VA2WithinTolerance()
        {
            if (Button2Diff == null)
                return true;

            return tolerances.AngleWithinTolerance((double)Button2Diff.Value);
        }

        /// <summary>
        /// Compares the corrected back-check distance with the distance between the stored peg
        /// coordinates. Unlike the leg checks, missing data makes this fail. A non-null delta
        /// implies BackCheckHDCorrected is non-null, which is why the .Value read is reached only
        /// after the null test.
        /// </summary>
        public bool BackCheckHDWithinTolerance()
        {
            if (BackCheckHDCorrectedDelta == null)
            {
                return false;
            }

            return tolerances.DistanceWithinTolerance(BackCheckHDCorrectedDelta.Value, BackCheckHDCorrected.Value);

        }

        /// <summary>
        /// Null whenever BackCheckHDDelta is null. A non-null delta needs BackCheckHD, and so
        /// BackCheckHDCorrected, to exist, so the .Value read then has a value.
        /// </summary>
        [TemplateFiller()]
        public double? BackCheckHDTolerance
        {
            get
            {
                if (BackCheckHDDelta == null)
                    return null;

                return tolerances.DistanceTolerance(BackCheckHDCorrected.Value);


            }
        }

        /// <summary>
        /// Elevation counterpart of the back-check distance check. It fails when the delta is
        /// missing, and a non-null delta guarantees BackCheckElevation has a value.
        /// </summary>
        public bool BackCheckelevationWithinTolerance()
        {
            if (BackCheckElevationDelta == null)
            {
                return false;

            }

            return tolerances.DistanceWithinTolerance(BackCheckElevationDelta.Value, BackCheckElevation.Value);

        }

        /// <summary>
        /// The allowed error is based on the computed back-check elevation itself, not on a
        /// distance.
        /// </summary>
        [TemplateFiller()]
        public double? BackCheckelevationTolerance
        {
            get
            {
                if (BackCheckElevationDelta == null)
                    return null;


                return tolerances.DistanceTolerance(BackCheckElevation.Value);


            }
        }

        /// <summary>
        /// Both back-check parts must pass. Because each fails on missing data, a job without a
        /// usable back-check never passes this.
        /// </summary>
        public bool BackCheckWithinTolerance()
        {
            return BackCheckelevationWithinTolerance() && BackCheckHDWithinTolerance();
        }

        /// <summary>
        /// Back-check runs first and &amp;&amp; short-circuits, so the leg checks are only
        /// evaluated when the back-check passes. The back-check fails on missing data, so the whole
        /// result is false without it.
        /// </summary>
        public bool AllWithinTolerance()
        {
            return BackCheckWithinTolerance()
                && HAWithinTolerance()
                && HDWithinTolerance()
                && VA1WithinTolerance()
                && VA2WithinTolerance()
                && VDWithinTolerance();
        }

        /// <summary>
        /// Builds a one-line summary naming each failing check with its value. The first item has
        /// no leading space and later ones do, so if HA passes the text starts with a space. An
        /// empty string means nothing failed, or the failing back-check had no data.
        /// </summary>
        [TemplateFiller()]
        public string TolerenceMessage
        {
            get
            {

                StringBuilder sb = new StringBuilder();

                // ArcDifferenceAngle is never null here, because a null value passes the HA check.
                if (!HAWithinTolerance())
                {
                    sb.Append("HA: ");
                    sb.Append(ArcDifferenceAngleDMS);
                }

                if (!HDWithinTolerance())
                {
                    sb.Append(" HD: ");
                    sb.Append(HDDifference);
                }

                if (!VA1WithinTolerance())
                {
                    sb.Append(" VA1: ");
                    sb.Append(Button1DiffDMS);
                }

                if (!VA2WithinTolerance())
                {
                    sb.Append(" VA2: ");
                    sb.Append(Button2DiffDMS);

                }

                // VDWithinTolerance already passes when either value is missing, so this guard
                // only matters if the two getters disagree. It keeps a bare label out of the text.
                if (!VDWithinTolerance())
                {
                    if (VDDifference.HasValue)
                    {
                        sb.Append(" VD: ");
                        sb.Append(VDDifference.Value.ToString("F3"));
                    }
                }

                // The back-check checks return false when data is missing; this guard stops a
                // label with no value being appended in that case.
                if (!BackCheckelevationWithinTolerance()  )
                {
                    if (BackCheckElevationDelta.HasValue)
                    {
                            sb.Append(" Backcheck Elevation Delta: ");
                            sb.Append(BackCheckElevationDelta.Value.ToString("F3"));
                    }
                }

                // The message shows the uncorrected delta while the check tests the corrected one.
                // Both are null in the same cases, so the guard lines up with the failure
                // condition.
                if (!BackCheckHDWithinTolerance())
                {
                    if (BackCheckHDDelta.HasValue)
                    {
                        sb.Append(" Backcheck HD Delta: ");
                        sb.Append(BackCheckHDDelta.Value.ToString("F3"));
                    }
                }


                return sb.ToString();

            }
        }



        /// <summary>
        /// Starts as an empty Peg so GradeSlope, GradeDegrees and WriteXML have something to read
        /// before ReadXML runs; ReadXML replaces it with a fresh Peg on every call.
        /// </summary>
        private Peg newPeg = new Peg();

        [TemplateFiller()]
        public Peg NewPeg
        {
            get { return newPeg; }
            set { newPeg = value; }
        }

        /// <summary>
        /// Null until set or until ReadXML runs. ReadXML always assigns a new Peg, so after a read
        /// this is non-null even when the XML had no Setup element.
        /// </summary>
        private Peg setupPeg;

        [TemplateFiller()]
        public Peg SetupPeg
        {
            get { return setupPeg; }
            set { setupPeg = value; }
        }

        /// <summary>
        /// Treated the same way as setupPeg by ReadXML. WriteXML is the only writer that tolerates
        /// it being null.
        /// </summary>
        private Peg backSightPeg;

        [TemplateFiller()]
        public Peg BackSightPeg
        {
            get { return backSightPeg; }
            set { backSightPeg = value; }
        }

        /// <summary>
        /// False when the setup peg names this backsight as its own backsight, and true when the
        /// backsight names the setup peg. If neither holds, or either peg is missing, it returns
        /// null. The first test wins when both are true.
        /// </summary>
        public bool? ReverseBase
        {
            get
            {
                if (setupPeg == null || backSightPeg == null)
                    return null;

                if (setupPeg.BacksightPegID == backSightPeg.Name)
                {
                    return false;
                }
                else if (backSightPeg.BacksightPegID == setupPeg.Name)
                {
                    return true;
                }
                else
                {
                    return null;
                }
            }
        }


        /// <summary>
        /// The four button fields below hold two vertical-angle pairs in degrees. Set 1 feeds the
        /// setup-to-new distances and set 2 the new-to-setup ones.
        /// </summary>
        private double? button1LeftVA;

        [TemplateFiller(RenderType = RenderType.Ignore)]
        public double? Button1LeftVA
        {
            get { return button1LeftVA; }
            set { button1LeftVA = value; }
        }

        private double? button1RightVA;

        [TemplateFiller(RenderType = RenderType.Ignore)]
        public double? Button1RightVA
        {
            get { return button1RightVA; }
            set { button1RightVA = value; }
        }

        private double? button2LeftVA;

        [TemplateFiller(RenderType = RenderType.Ignore)]
        public double? Button2LeftVA
        {
            get { return button2LeftVA; }
            set { button2LeftVA = value; }
        }


        private double? button2RightVA;


        [TemplateFiller(RenderType = RenderType.Ignore)]
        public double? Button2RightVA
        {
            get { return button2RightVA; }
            set { button2RightVA = value; }
        }

        /// <summary>
        /// Lifts an angle into the 0 to 360 range by whole turns, keeping 360 itself. Examples: -20
        /// gives 340, and 725 gives 5. A null input makes both comparisons false, so null comes
        /// straight back.
        /// </summary>
        private double? GetPositiveAngle(double? angle)
        {
            while (angle < 0)
            {
                angle = angle + 360;
            }

            while (angle > 360)
            {
                angle = angle - 360;
            }
            return angle;
        }

        /// <summary>
        /// Maps an angle into the -180 to 180 range by whole turns. Examples: 350 gives -10, and
        /// -190 gives 170. Null passes through unchanged.
        /// </summary>
        private double? GetNonReflexAngle(double? angle)
        {
            while (angle > 180)
            {
                angle = angle - 360;
            }

            while (angle < -180)
            {
                angle = angle + 360;
            }
            return angle;
        }

        /// <summary>
        /// Averages two directions along the shorter arc between them, so angles either side of
        /// north do not average to south. If one input is null the other is returned as is, without
        /// normalising.
        /// </summary>
        private double? GetMeanAngle(double? angle1, double? angle2)
        {
            if (angle1 == null)
                return angle2;
            if (angle2 == null)
                return angle1;

            // Example: angle1 = 358 and angle2 = 4 give 4 - 358 = -354, which normalises to 6.
            // Half of that is 3, and 358 + 3 = 361 becomes 1.
            double? delta = GetNonReflexAngle(GetPositiveAngle(angle2) - GetPositiveAngle(angle1));
            double two = 2;

            double? avg = delta == null ? null : delta / two;

            // angle1 is added unnormalised; the final GetPositiveAngle brings the sum back into 0
            // to 360.
            double? mean = angle1 == null || avg == null ? null : angle1.Value + avg.Value;

            return GetPositiveAngle(mean);
        }

        /// <summary>
        /// Turns each reading of the pair into a common direction: 90 minus the left angle, and 90
        /// plus the right angle, both wrapped to 0 to 360. It returns their normalised difference.
        /// Example: left 85.01 and right 275 give 4.99 and 365, which wraps to 5, so the difference
        /// is -0.01.
        /// </summary>
        [TemplateFiller(RenderType = RenderType.Ignore)]
        public double? Button1Diff
        {
            get
            {
                double? ninety = 90;
                double? hzAz1 = ninety - button1LeftVA;
                hzAz1 = GetPositiveAngle(hzAz1);
                double? hzAz2 = ninety + button1RightVA;
                hzAz2 = GetPositiveAngle(hzAz2);
                double? diff2 = hzAz1 == null || hzAz2 == null ? null : hzAz1 - hzAz2;

                return GetNonReflexAngle(diff2);
            }

        }

        [TemplateFiller()]
        public string Button1DiffDMS
        {
            get { return this.Button1Diff.WriteDMS(); }
        }

        /// <summary>
        /// Mean of the pair after the same transform as Button1Diff. The two directions are summed,
        /// normalised to -180 to 180, then halved. Example: left 85 and right 275 give 5 + 5 = 10,
        /// so the mean is 5. Left 95 and right 265 give 355 + 355 = 710, which normalises to -10,
        /// so the mean is -5.
        /// </summary>
        [TemplateFiller(RenderType = RenderType.Ignore)]
        public double? Button1Mean
        {
            get
            {

                double? ninety = 90;
                double? hzAz1 = ninety - button1LeftVA;
                hzAz1 = GetPositiveAngle(hzAz1);
                double? hzAz2 = ninety + button1RightVA;
                hzAz2 = GetPositiveAngle(hzAz2);
                // Normalising the sum before halving is what makes readings just below zero
                // average to a small negative angle instead of something near 355.
                double? diff2 = hzAz1 == null || hzAz2 == null ? null : hzAz1.Value + hzAz2.Value;
                double? diff = GetNonReflexAngle(diff2);

                double two = 2;
                return diff == null ? null : diff / two;


            }
        }

        /// <summary>
        /// Converts the mean back into the measured-angle convention. Example: a mean of 5 gives
        /// 85.
        /// </summary>
        [TemplateFiller(RenderType = RenderType.Ignore)]
        public double? Button1Mean90
        {
            get
            {
                double? ninety = 90;
                double? btnMean = this.Button1Mean;

                return btnMean == null ? null : ninety - btnMean;
            }
        }

        /// <summary>
        /// Same transform as Button1Diff for the second pair. VA2WithinTolerance and
        /// TolerenceMessage use it.
        /// </summary>
        [TemplateFiller(RenderType = RenderType.Ignore)]
        public double? Button2Diff
        {
            get
            {
                double? ninety = 90;
                double? hzAz1 = ninety - button2LeftVA;
                hzAz1 = GetPositiveAngle(hzAz1);
                double? hzAz2 = ninety + button2RightVA;
                hzAz2 = GetPositiveAngle(hzAz2);
                double? diff2 = hzAz1 == null || hzAz2 == null ? null : hzAz1 - hzAz2;

                return GetNonReflexAngle(diff2);



            }
        }

        [TemplateFiller()]
        public string Button2DiffDMS
        {
            get { return this.Button2Diff.WriteDMS(); }
        }

        /// <summary>
        /// Same averaging as Button1Mean for the second pair. NewToSetupHD and NewToSetupVD use it
        /// as the angle for splitting the slope distance.
        /// </summary>
        [TemplateFiller(RenderType = RenderType.Ignore)]
        public double? Button2Mean
        {
            get
            {



                double? ninety = 90;
                double? hzAz1 = ninety - button2LeftVA;
                hzAz1 = GetPositiveAngle(hzAz1);
                double? hzAz2 = ninety + button2RightVA;
                hzAz2 = GetPositiveAngle(hzAz2);
                double? diff2 = hzAz1 == null || hzAz2 == null ? null : hzAz1.Value + hzAz2.Value;
                double? diff = GetNonReflexAngle(diff2);
                double two = 2;
                return diff == null ? null : diff / two;



            }
        }

        [TemplateFiller(RenderType = RenderType.Ignore)]
        public double? Button2Mean90
        {
            get
            {
                double? ninety = 90;
                double? btnMean = this.Button2Mean;

                return btnMean == null ? null : ninety - btnMean;
            }
        }

        /// <summary>
        /// The eight arc fields below are horizontal circle readings in degrees toward the
        /// backsight and the new peg. There are two arcs, each with a left and a right reading.
        /// </summary>
        private Double? arc1LeftToBack;

        [TemplateFiller(RenderType = RenderType.Ignore)]
        public double? Arc1LeftToBack
        {
            get { return arc1LeftToBack; }
            set { arc1LeftToBack = value; }
        }


        private Double? arc1RightToBack;

        [TemplateFiller(RenderType = RenderType.Ignore)]
        public double? Arc1RightToBack
        {
            get { return arc1RightToBack; }
            set { arc1RightToBack = value; }
        }


        private Double? arc1LeftToNew;

        [TemplateFiller(RenderType = RenderType.Ignore)]
        public double? Arc1LeftToNew
        {
            get { return arc1LeftToNew; }
            set { arc1LeftToNew = value; }
        }


        private Double? arc1RightToNew;

        [TemplateFiller(RenderType = RenderType.Ignore)]
        public double? Arc1RightToNew
        {
            get { return arc1RightToNew; }
            set { arc1RightToNew = value; }
        }


        private Double? arc2LeftToBack;

        [TemplateFiller(RenderType = RenderType.Ignore)]
        public double? Arc2LeftToBack
        {
            get { return arc2LeftToBack; }
            set { arc2LeftToBack = value; }
        }


        private Double? arc2RightToBack;

        [TemplateFiller(RenderType = RenderType.Ignore)]
        public double? Arc2RightToBack
        {
            get { return arc2RightToBack; }
            set { arc2RightToBack = value; }
        }


        private Double? arc2LeftToNew;

        [TemplateFiller(RenderType = RenderType.Ignore)]
        public double? Arc2LeftToNew
        {
            get { return arc2LeftToNew; }
            set { arc2LeftToNew = value; }
        }


        private Double? arc2RightToNew;

        [TemplateFiller(RenderType = RenderType.Ignore)]
        public double? Arc2RightToNew
        {
            get { return arc2RightToNew; }
            set { arc2RightToNew = value; }
        }

        /// <summary>
        /// Angle turned from backsight to new peg within one arc, wrapped into 0 to 360. Example:
        /// back 350 and new 20 give -330, which wraps to 30. The result is null if either reading
        /// is missing.
        /// </summary>
        [TemplateFiller(RenderType = RenderType.Ignore)]
        public double? Arc1LeftAngle
        {
            get
            {
                double? hzAz1 = arc1LeftToNew - arc1LeftToBack;

                return GetPositiveAngle(hzAz1);
            }
        }


        [TemplateFiller(RenderType = RenderType.Ignore)]
        public double? Arc1RightAngle
        {
            get
            {
                double? hzAz1 = arc1RightToNew - arc1RightToBack;

                return GetPositiveAngle(hzAz1);
            }
        }

        [TemplateFiller(RenderType = RenderType.Ignore)]
        public double? Arc2LeftAngle
        {
            get
            {
                double? hzAz1 = arc2LeftToNew - arc2LeftToBack;

                return GetPositiveAngle(hzAz1);
            }
        }


        [TemplateFiller(RenderType = RenderType.Ignore)]
        public double? Arc2RightAngle
        {
            get
            {
                double? hzAz1 = arc2RightToNew - arc2RightToBack;

                return GetPositiveAngle(hzAz1);
            }
        }

        /// <summary>
        /// Averages the two left-reading arcs along the shorter arc. If one of them is missing, the
        /// other is used alone.
        /// </summary>
        [TemplateFiller(RenderType = RenderType.Ignore)]
        public double? ArcLeftMeanAngle
        {
            get
            {
                return GetMeanAngle(Arc2LeftAngle, Arc1LeftAngle);
            }
        }

        [TemplateFiller(RenderType = RenderType.Ignore)]
        public double? ArcRightMeanAngle
        {
            get
            {
                return GetMeanAngle(Arc2RightAngle, Arc1RightAngle);
            }
        }

        /// <summary>
        /// Overall turned angle: the shorter-arc mean of the right-reading mean and the
        /// left-reading mean. ForwardBearing adds it to the backsight bearing.
        /// </summary>
        [TemplateFiller(RenderType = RenderType.Ignore)]
        public double? ArcMeanAngle
        {
            get
            {
                return GetMeanAngle(ArcRightMeanAngle, ArcLeftMeanAngle);
            }
        }

        /// <summary>
        /// A null input makes the comparison false and comes back through the else branch, so null
        /// stays null.
        /// </summary>
        internal static double? AbsoluteAngle(double? alpha)
        {
            if (alpha < 0)
            {
                return alpha == null ? null : -alpha;
            }
            else
            {
                return alpha;
            }

        }

        /// <summary>
        /// Largest absolute deviation of any single arc angle from ArcMeanAngle, in degrees.
        /// Example: left arcs 30.00 and 30.02 and right arcs 30.01 and 30.03 give means of 30.01
        /// and 30.02, and an overall mean of 30.015. The deviations are 0.015, 0.005, 0.005 and
        /// 0.015, so the result is 0.015.
        /// </summary>
        [TemplateFiller(RenderType = RenderType.Ignore)]
        public double? ArcDifferenceAngle
        {
            get
            {
                double? a1L = GetNonReflexAngle(Arc1LeftAngle) - ArcMeanAngle;

                double? a2L = GetNonReflexAngle(Arc2LeftAngle) - ArcMeanAngle;

                double? a1R = GetNonReflexAngle(Arc1RightAngle) - ArcMeanAngle;

                double? a2R = GetNonReflexAngle(Arc2RightAngle) - ArcMeanAngle;


                // The second normalisation keeps a wrap across 0/360 from looking like a 360
                // degree error. Example: an arc of 190 normalises to -170, and -170 - 190 = -360
                // normalises back to 0.
                a1L = AbsoluteAngle(GetNonReflexAngle(a1L));
                a2L = AbsoluteAngle(GetNonReflexAngle(a2L));
                a1R = AbsoluteAngle(GetNonReflexAngle(a1R));
                a2R = AbsoluteAngle(GetNonReflexAngle(a2R));


                // The search starts from the first-arc left value. If that is null the result
                // stays null, because a comparison with null is false. Other null deviations are
                // simply skipped.
                double? rslt = a1L;

                if (a2L > rslt)
                {
                    rslt = a2L;
                }

                if (a1R > rslt)
                {
                    rslt = a1R;
                }

                if (a2R > rslt)
                {
                    rslt = a2R;
                }

                return rslt;
            }
        }

        [TemplateFiller()]
        public string ArcDifferenceAngleDMS
        {
            get { return ArcDifferenceAngle.WriteDMS(); }
        }

        private Double? backCheckLeftVA;

        [TemplateFiller(RenderType = RenderType.Ignore)]
        public double? BackCheckLeftVA
        {
            get { return backCheckLeftVA; }
            set { backCheckLeftVA = value; }
        }


        private Double? backCheckRightVA;

        [TemplateFiller(RenderType = RenderType.Ignore)]
        public double? BackCheckRightVA
        {
            get { return backCheckRightVA; }
            set { backCheckRightVA = value; }
        }


        private Double? backCheckBtnHeight;

        [TemplateFiller(RenderType = RenderType.Number, Decimals = 4)]
        public double? BackCheckBtnHeight
        {
            get { return backCheckBtnHeight; }
            set { backCheckBtnHeight = value; }
        }


        private Double? backCheckSD;

        [TemplateFiller(RenderType = RenderType.Number, Decimals = 4)]
        public double? BackCheckSD
        {
            get { return backCheckSD; }
            set { backCheckSD = value; }
        }


        /// <summary>
        /// Mean vertical angle of the back-check pair, computed the same way as Button1Mean.
        /// VerticalDiff and BackCheckHD split the back-check slope distance with it.
        /// </summary>
        [TemplateFiller(RenderType = RenderType.Ignore)]
        public double? BackCheckMeanVA
        {
            get
            {


                double? ninety = 90;
                double? hzAz1 = ninety - backCheckLeftVA;
                hzAz1 = GetPositiveAngle(hzAz1);
                double? hzAz2 = ninety + backCheckRightVA;
                hzAz2 = GetPositiveAngle(hzAz2);
                double? diff2 = hzAz1 == null || hzAz2 == null ? null : hzAz1.Value + hzAz2.Value;
                double? diff = GetNonReflexAngle(diff2);
                double two = 2;
                return diff == null ? null : diff / two;


            }
        }

        /// <summary>
        /// Back-check mean in the measured-angle convention, 90 minus the mean.
        /// </summary>
        [TemplateFiller(RenderType = RenderType.Ignore)]
        public double? BackCheckMeanVA90
        {
            get
            {
                double? ninety = 90;
                double? btnMean = this.BackCheckMeanVA;

                return btnMean == null ? null : ninety - btnMean;
            }
        }

        /// <summary>
        /// Horizontal distance between the stored backsight and setup coordinates. It is compared
        /// against the measured BackCheckHD to get the back-check deltas.
        /// </summary>
        [TemplateFiller(RenderType = RenderType.Number, Decimals = 4)]
        public double? BackCheckDBHD
        {
            get
            {
                if (backSightPeg == null || setupPeg == null) return null;

                return (backSightPeg.Location.Project() - setupPeg.Location.Project()).Length();

            }
        }

        /// <summary>
        /// Stored backsight elevation, the reference for BackCheckElevationDelta.
        /// </summary>
        [TemplateFiller(RenderType = RenderType.Number, Decimals = 4)]
        public double? BackCheckDBElevation
        {
            get
            {
                if (backSightPeg == null) return null;

                return backSightPeg.Location.Z;

            }
        }

        /// <summary>
        /// Elevation given to the sea-level correction: the setup peg's Z if present, else the
        /// backsight's, else 0.
        /// </summary>
        private double SeaLevelCorrectionElevation()
        {
            if (setupPeg != null) return SetupPeg.Z;

            if (backSightPeg != null) return backSightPeg.Z;

            return 0;
        }


        /// <summary>
        /// The same correction factor, based on SeaLevelCorrectionElevation, scales this and both
        /// leg distances, so they stay comparable.
        /// </summary>
        [TemplateFiller(RenderType = RenderType.Number, Decimals = 4)]
        public double? BackCheckHDCorrected
        {
            get
            {
                double? hd = this.BackCheckHD;

                double scf = Corrections.SeaLevelCorrectionFactor(SeaLevelCorrectionElevation());

                return hd == null ? null : hd.Value * scf;
            }
        }

        /// <summary>
        /// Horizontal component of the back-check slope distance: cos(mean vertical angle) times
        /// the slope distance. Example: 5 degrees and 100 give 99.619.
        /// </summary>
        [TemplateFiller(RenderType = RenderType.Number, Decimals = 4)]
        public double? BackCheckHD
        {
            get
            {


                double? vm = BackCheckMeanVA;

                if (vm == null)
                    return null;

                double cosVM = Math.Cos(vm.Value / 180 * Math.PI);

                if (BackCheckSD == null)
                    return null;

                return cosVM * BackCheckSD.Value;

            }
        }

        /// <summary>
        /// Elevation reached by the back-check: setup Z + VerticalDiff + BackCheckBtnHeight +
        /// setupToNewInstHt. Example: 100 + 8.716 + 1.2 + 1.5 = 111.416. Through nullable
        /// arithmetic, a missing button height or instrument height makes the result null.
        /// </summary>
        [TemplateFiller(RenderType = RenderType.Number, Decimals = 4)]
        public double? BackCheckElevation
        {
            get
            {
                double? elv;

                if (setupPeg == null)
                {
                    elv = null;
                    return elv;
                }

                double? vd = this.VerticalDiff;
                if (vd == null)
                {
                    elv = null;
                    return elv;
                }

                elv = setupPeg.Location.Z + vd + BackCheckBtnHeight;
                return elv + setupToNewInstHt;
            }
        }


        /// <summary>
        /// Runs the back-check in reverse from the stored backsight elevation. It subtracts
        /// VerticalDiff, the button height and the setup instrument height, giving the elevation
        /// the setup would need for the two to agree.
        /// </summary>
        [TemplateFiller(RenderType = RenderType.Number, Decimals = 3)]
        public double? BackCheckElevationBacksight
        {
            get
            {
                double? elv;

                if (setupPeg == null)
                {
                    elv = null;
                    return elv;
                }

                double? vd = this.VerticalDiff;
                if (vd == null)
                {
                    elv = null;
                    return elv;
                }

                elv = backSightPeg.Z - vd - BackCheckBtnHeight;
                return elv - setupToNewInstHt;
            }
        }

        /// <summary>
        /// Stored-coordinate distance minus the uncorrected measured distance. A positive value
        /// means the measurement came out short.
        /// </summary>
        [TemplateFiller(RenderType = RenderType.Number, Decimals = 4)]
        public double? BackCheckHDDelta
        {
            get
            {
                double? dbhd = BackCheckDBHD;
                double? bchd = BackCheckHD;


                if (dbhd == null || bchd == null)
                    return null;
                else
                    return dbhd.Value - bchd.Value;


            }

        }

        /// <summary>
        /// Same as BackCheckHDDelta but against the sea-level corrected distance; this is what
        /// BackCheckHDWithinTolerance tests.
        /// </summary>
        [TemplateFiller(RenderType = RenderType.Number, Decimals = 4)]
        public double? BackCheckHDCorrectedDelta
        {
            get
            {
                double? dbhd = BackCheckDBHD;
                double? bchd = BackCheckHDCorrected;


                if (dbhd == null || bchd == null)
                    return null;
                else
                    return dbhd.Value - bchd.Value;


            }

        }

        /// <summary>
        /// Stored backsight elevation minus the elevation computed by the back-check.
        /// </summary>
        [TemplateFiller(RenderType = RenderType.Number, Decimals = 4)]
        public double? BackCheckElevationDelta
        {
            get
            {
                double? dbelv = BackCheckDBElevation;
                double? bcelv = BackCheckElevation;

                if (dbelv == null || bcelv == null)
                    return null;
                else
                    return dbelv.Value - bcelv.Value;
            }
        }


        /// <summary>
        /// Setup elevation minus the reverse-computed setup elevation from
        /// BackCheckElevationBacksight, rounded to three places when rendered.
        /// </summary>
        [TemplateFiller(RenderType = RenderType.Number, Decimals = 3)]
        public double? BackSightElevationDeltaStation
        {
            get
            {

                if (backSightPeg == null || setupPeg == null || backSightPeg.Location == null || setupPeg.Location == null)
                {
                    return null;
                }

                double stn = setupPeg.Location.Z;

                double? elv = this.BackCheckElevationBacksight;

                if (elv == null)
                    return null;
                else
                    return stn - elv;

            }
        }

        /// <summary>
        /// The six leg fields below come from the SetupToNew XML element. The setup-side fields
        /// feed the setup-to-new direction and the new-side fields the new-to-setup direction.
        /// </summary>
        private double? setupToNewInstHt;

        public double? SetupToNewInstHt
        {
            get { return setupToNewInstHt; }
            set { setupToNewInstHt = value; }
        }


        private double? setupToNewBobHt;

        public double? SetupToNewBobHt
        {
            get { return setupToNewBobHt; }
            set { setupToNewBobHt = value; }
        }

        private double? setupToNewSD;

        public double? SetupToNewSD
        {
            get { return setupToNewSD; }
            set { setupToNewSD = value; }
        }

        private double? newToSetupInstHt;

        public double? NewToSetupInstHt
        {
            get { return newToSetupInstHt; }
            set { newToSetupInstHt = value; }
        }

        private double? newToSetupBobHt;

        public double? NewToSetupBobHt
        {
            get { return newToSetupBobHt; }
            set { newToSetupBobHt = value; }
        }

        private double? newToSetupSD;

        public double? NewTosetupSD
        {
            get { return newToSetupSD; }
            set { newToSetupSD = value; }
        }

        /// <summary>
        /// Sea-level corrected setup-to-new distance. HDWithinTolerance, HDDifference and
        /// MeanHDCorrected use it.
        /// </summary>
        public double? SetupToNewHDCorrected
        {
            get
            {
                double? hd = SetupToNewHD;

                double scf = Corrections.SeaLevelCorrectionFactor(SeaLevelCorrectionElevation());

                return hd == null ? null : hd.Value * scf;
            }
        }

        /// <summary>
        /// Slope distance times cos(Button1Mean). The angle is null when the first button pair is
        /// incomplete, and the result is then null.
        /// </summary>
        public double? SetupToNewHD
        {
            get
            {
                double? angleRad = Button1Mean / 180 * Math.PI;
                if (angleRad == null)
                {
                    return null;
                }

                if (setupToNewSD == null)
                {
                    return null;
                }

                return setupToNewSD.Value * Math.Cos(angleRad.Value);
            }
        }

        /// <summary>
        /// Vertical difference from setup to new peg: SD × sin(Button1Mean) + bob height +
        /// instrument height. Example: 50 × sin 5° = 4.358, plus 1.1 and 1.4, gives 6.858. Any
        /// missing part gives null.
        /// </summary>
        public double? SetupToNewVD
        {
            get
            {
                double? angleRad = Button1Mean / 180 * Math.PI;

                if (angleRad == null)
                {
                    return null;
                }

                // The nulls are chained one step at a time, so a missing slope distance, bob
                // height or instrument height each end the calculation as null.
                double? hz = setupToNewSD == null ? null : setupToNewSD.Value * Math.Sin(angleRad.Value);
                double? hzBob = hz == null || setupToNewBobHt == null ? null : hz.Value + setupToNewBobHt.Value;

                return hzBob == null || setupToNewInstHt == null ? null : hzBob.Value + setupToNewInstHt.Value;
            }
        }

        /// <summary>
        /// Reads SetupPeg.Z without a null test, so it needs a setup peg; ReadXML always creates
        /// one.
        /// </summary>
        public double? SetupToNewElevation
        {
            get
            {

                double stnElv = SetupPeg.Z;
                double? vd = SetupToNewVD;

                return vd == null ? null : stnElv + vd.Value;


            }
        }

        public double? NewToSetupHDCorrected
        {
            get
            {
                double? hd = NewToSetupHD;

                double scf = Corrections.SeaLevelCorrectionFactor(SeaLevelCorrectionElevation());

                return hd == null ? null : hd.Value * scf;
            }
        }

        /// <summary>
        /// Horizontal distance of the return direction, using the second button pair's mean angle
        /// and the new-side slope distance.
        /// </summary>
        public double? NewToSetupHD
        {
            get
            {
                double? angleRad = Button2Mean / 180 * Math.PI;

                if (angleRad == null)
                {
                    return null;
                }

                if (newToSetupSD == null)
                {
                    return null;
                }

                return newToSetupSD.Value * Math.Cos(angleRad.Value);
            }
        }

        /// <summary>
        /// Return-direction vertical difference, built the same way as SetupToNewVD from the
        /// new-side readings.
        /// </summary>
        public double? NewToSetupVD
        {
            get
            {
                double? angleRad = Button2Mean / 180 * Math.PI;

                if (angleRad == null)
                {
                    return null;
                }

                double? hz = newToSetupSD == null ? null : newToSetupSD.Value * Math.Sin(angleRad.Value);
                double? hzBob = hz == null || newToSetupBobHt == null ? null : hz.Value + newToSetupBobHt.Value;

                double? rslt = hzBob == null || newToSetupInstHt == null ? null : hzBob.Value + newToSetupInstHt.Value;

                // With IsDoubleSetup the sign is flipped, so VDDifference, VDWithinTolerance,
                // MeanVD and NewToSetupElevation all see the negated value. NewToSetupVDNoReverse
                // keeps the unflipped one.
                if (IsDoubleSetup && rslt != null)
                {
                    rslt = -rslt.Value;
                }

                return rslt;
            }
        }

        /// <summary>
        /// Same as NewToSetupVD without the IsDoubleSetup sign flip.
        /// </summary>
        public double? NewToSetupVDNoReverse
        {
            get
            {
                double? angleRad = Button2Mean / 180 * Math.PI;

                if (angleRad == null)
                {
                    return null;
                }

                double? hz = newToSetupSD == null ? null : newToSetupSD.Value * Math.Sin(angleRad.Value);
                double? hzBob = hz == null || newToSetupBobHt == null ? null : hz.Value + newToSetupBobHt.Value;

                return hzBob == null || newToSetupInstHt == null ? null : hzBob.Value + newToSetupInstHt.Value;

            }
        }

        /// <summary>
        /// Adds the possibly sign-flipped return VD to the setup elevation. Like
        /// SetupToNewElevation, it needs a setup peg.
        /// </summary>
        public double? NewToSetupElevation
        {
            get
            {

                double stnElv = SetupPeg.Z;
                double? vd = NewToSetupVD;

                return vd == null ? null : stnElv + vd.Value;


            }
        }

        /// <summary>
        /// Average of the two corrected leg distances. The lifted + makes it null if either
        /// direction is missing, rather than falling back to one side.
        /// </summary>
        public double? MeanHDCorrected
        {
            get
            {

                double? x = NewToSetupHDCorrected + SetupToNewHDCorrected;
                double two = 2;
                return x == null ? null : x / two;



            }
        }


        public double? MeanHD
        {
            get
            {

                double? x = NewToSetupHD + SetupToNewHD;
                double two = 2;
                return x == null ? null : x / two;



            }
        }

        /// <summary>
        /// Average of the two vertical differences after any IsDoubleSetup flip. NewPegLocation and
        /// NewFloor take their height from it.
        /// </summary>
        public double? MeanVD
        {
            get
            {

                double? x = SetupToNewVD + NewToSetupVD;
                double two = 2;
                return x == null ? null : x / two;



            }
        }

        /// <summary>
        /// Only NewFloor reads it. It is stored as an attribute by WriteXML and ReadXML.
        /// </summary>
        private double? roofHeight;

        public double? RoofHeight
        {
            get { return roofHeight; }
            set { roofHeight = value; }
        }

        /// <summary>
        /// The compass bearing (the library azimuth) of the backsight-to-setup vector, in the 0 to
        /// 360 range. Example: a backsight due south of the setup gives 0.
        /// </summary>
        [TemplateFiller(RenderType = RenderType.Ignore)]
        public double? BackBearing
        {
            get
            {
                if (setupPeg == null || backSightPeg == null)
                    return null;

                double az = (setupPeg.Location - backSightPeg.Location).AzimuthDegrees();

                if (az < 0)
                {
                    az = az + 360;
                }

                return az;

            }
        }

        /// <summary>
        /// Adds 180 without wrapping, so the result can exceed 360. Example: 200 gives 380.
        /// </summary>
        [TemplateFiller(RenderType = RenderType.Ignore)]
        public double? BackBearing180
        {
            get
            {
                double? z = BackBearing;

                if (z == null)
                    return z;

                z = BackBearing + 180;

                return z;
            }
        }

        /// <summary>
        /// Backsight bearing plus the mean turned angle, with no wrap. Example: 200 + 190 = 390;
        /// the cos and sin in NewPegLocation treat that the same as 30.
        /// </summary>
        [TemplateFiller(RenderType = RenderType.Ignore)]
        public double? ForwardBearing
        {
            get
            {

                double? bk = BackBearing;
                double? hz = ArcMeanAngle;


                return bk == null || hz == null ? null : bk.Value + hz.Value;


            }
        }

        /// <summary>
        /// Reverse of ForwardBearing, again without wrapping.
        /// </summary>
        [TemplateFiller(RenderType = RenderType.Ignore)]
        public double? ForwardBearing180
        {
            get
            {
                double? z = ForwardBearing;

                if (z == null)
                    return z;

                z = ForwardBearing + 180;

                return z;
            }
        }

        /// <summary>
        /// Moves from the setup peg by the mean corrected distance along ForwardBearing, and raises
        /// it by MeanVD. It is null if any of these or the setup peg is missing.
        /// </summary>
        public SPoint3D? NewPegLocation
        {
            get
            {

                double? fw = ForwardBearing;
                double? hdt = MeanHDCorrected;
                double? vdt = MeanVD;

                if (setupPeg == null || fw == null || hdt == null || vdt == null)
                {
                    return null;
                }


                // SPoint3D is a value type (it is used as SPoint3D?), so pt is a copy and the
                // edits below leave the setup peg's location unchanged.
                SPoint3D pt = setupPeg.Location;

                pt.Z = pt.Z + vdt.Value;



                //Convert to Mine Survey Coords
                fw = -fw;
                // Turns the compass bearing into the mathematical angle 90 - bearing before the
                // cos and sin.
                fw = fw + 90;
                // Converts to radians. Example with distance 10: bearing 0 gives an angle of 90,
                // so X is unchanged and Y drops by 10. Bearing 90 gives an angle of 0, so X drops
                // by 10 and Y is unchanged.
                fw = fw / 180 * Math.PI;

                pt.X = pt.X - Math.Cos(fw.Value) * hdt.Value;
                pt.Y = pt.Y - Math.Sin(fw.Value) * hdt.Value;

                return pt;

            }
        }

        /// <summary>
        /// Takes the computed location through the static Peg.CartesianToSurvey transform for X and
        /// Y, keeping Z as is.
        /// </summary>
        public SPoint3D? NewPegLocationSurveyCoordinates
        {
            get
            {
                SPoint3D? unsurveyedCoords = NewPegLocation;

                if (unsurveyedCoords == null)
                    return null;

                return new SPoint3D(

                   Peg.CartesianToSurvey.AppliedX(unsurveyedCoords.Value.X, unsurveyedCoords.Value.Y),
                   Peg.CartesianToSurvey.AppliedY(unsurveyedCoords.Value.X, unsurveyedCoords.Value.Y),
                   unsurveyedCoords.Value.Z
               );
            }




        }

        /// <summary>
        /// Uses the setup peg's stored SX and SY rather than transforming its location, so it sits
        /// in the same coordinate system as NewPegLocationSurveyCoordinates.
        /// </summary>
        public SPoint3D? SetupPegLocationSurveyCoordinates
        {
            get
            {


                if (setupPeg == null) return null;

                return new SPoint3D(setupPeg.SX, setupPeg.SY, setupPeg.Z);
            }




        }

        /// <summary>
        /// Setup elevation plus MeanVD minus RoofHeight. Example: 100 + 6.858 - 3 = 103.858.
        /// </summary>
        public double? NewFloor
        {
            get
            {
                double? vdt = MeanVD;
                double? rh = RoofHeight;

                if (setupPeg == null || vdt == null || rh == null)
                {
                    return null;
                }

                return setupPeg.Location.Z + vdt.Value - rh.Value;

            }
        }


        /// <summary>
        /// Changes the sign convention of NewToSetupVD and, through the setter, which template name
        /// Type holds.
        /// </summary>
        private bool isDoubleSetup;

        public bool IsDoubleSetup
        {
            get { return isDoubleSetup; }
            set
            {
                isDoubleSetup = value;

                // Type follows the flag: the other job's template name when true, this job's when
                // false.
                Type = IsDoubleSetup ? DoubleSetupMineReverseFaceThroughJob.TemplateName : TemplateName;
            }
        }


        /// <summary>
        /// Starts empty so WriteXML can always write it. ReadXML clears it and refills it from the
        /// first child of Measurements.
        /// </summary>
        private StationMeasurements readings = new StationMeasurements();

        public StationMeasurements Readings
        {
            get { return readings; }
            set { readings = value; }
        }

        /// <summary>
        /// Builds a fresh job and loads it from the document's root element, which must hold the
        /// layout ReadXML expects.
        /// </summary>
        public static DoubleSetupButtonJob FromXml(XmlDocument doc)
        {
            DoubleSetupButtonJob job = new DoubleSetupButtonJob();
            job.ReadXML(doc.DocumentElement);
            return job;
        }


        /// <summary>
        /// Every field is reset, either by reassignment or by new Pegs. The exceptions are the
        /// grouped readings, which are only overwritten when their element is present. Reading into
        /// an existing job therefore keeps old button, arc, leg and back-check values when those
        /// elements are absent.
        /// </summary>
        public override void ReadXML(XmlNode xn)
        {
            // These two attributes are read before the base data. Assigning the field does not go
            // through the IsDoubleSetup setter.
            roofHeight = XmlHelper.AttributeNullableDouble(xn, "RoofHeight", null);
            isDoubleSetup = XmlHelper.AttributeBool(xn, "IsDoubleSetup", false);

            // The base job data sits in a child element, matching where WriteXML calls
            // base.WriteXML.
            XmlNode xnC = xn.SelectSingleNode(SurveyJob.XmlNodeName);
            if (xnC != null)
            {
                base.ReadXML(xnC);
            }

            XmlNode xnNP = xn.SelectSingleNode("NewPeg");
            // The peg is replaced before checking for its element, so a missing element leaves an
            // empty Peg rather than null or the previous peg.
            this.newPeg = new Peg();

            if (xnNP != null)
            {
                newPeg.ReadXML(xnNP);
            }


            // Same replace-then-fill order as NewPeg. This is why setupPeg is non-null after any
            // read.
            this.setupPeg = new Peg();
            XmlNode xnSU = xn.SelectSingleNode("Setup");

            if (xnSU != null)
            {
                setupPeg.ReadXML(xnSU);
            }

            this.backSightPeg = new Peg();
            XmlNode xnBS = xn.SelectSingleNode("Backsight");

            if (xnBS != null)
            {
                backSightPeg.ReadXML(xnBS);
            }

            // One Button1 element holds both vertical-angle pairs; the second pair uses the
            // Button2-prefixed attribute names.
            XmlNode xnB1 = xn.SelectSingleNode("Button1");
            if (xnB1 != null)
            {
                button1LeftVA = XmlHelper.AttributeNullableDouble(xnB1, "LeftVA", null);
                button1RightVA = XmlHelper.AttributeNullableDouble(xnB1, "RightVA", null);
                button2LeftVA = XmlHelper.AttributeNullableDouble(xnB1, "Button2LeftVA", null);
                button2RightVA = XmlHelper.AttributeNullableDouble(xnB1, "Button2RightVA", null);
            }

            XmlNode xnAngles = xn.SelectSingleNode("Angles");

            if (xnAngles != null)
            {
                arc1LeftToBack = XmlHelper.AttributeNullableDouble(xnAngles, "Arc1LeftToBack", null);
                arc1LeftToNew = XmlHelper.AttributeNullableDouble(xnAngles, "Arc1LeftToNew", null);
                arc1RightToBack = XmlHelper.AttributeNullableDouble(xnAngles, "Arc1RightToBack", null);
                arc1RightToNew = XmlHelper.AttributeNullableDouble(xnAngles, "Arc1RightToNew", null);
                arc2LeftToBack = XmlHelper.AttributeNullableDouble(xnAngles, "Arc2LeftToBack", null);
                arc2LeftToNew = XmlHelper.AttributeNullableDouble(xnAngles, "Arc2LeftToNew", null);

                arc2RightToBack = XmlHelper.AttributeNullableDouble(xnAngles, "Arc2RightToBack", null);
                arc2RightToNew = XmlHelper.AttributeNullableDouble(xnAngles, "Arc2RightToNew", null);
            }

            // One SetupToNew element holds both directions. New-prefixed attributes fill the
            // new-to-setup fields and Setup-prefixed ones the setup-to-new fields.
            XmlNode xnSL = xn.SelectSingleNode("SetupToNew");

            if (xnSL != null)
            {
                newToSetupBobHt = XmlHelper.AttributeNullableDouble(xnSL, "NewBobHt", null);
                newToSetupInstHt = XmlHelper.AttributeNullableDouble(xnSL, "NewInstHt", null);
                newToSetupSD = XmlHelper.AttributeNullableDouble(xnSL, "NewSD", null);


                setupToNewBobHt = XmlHelper.AttributeNullableDouble(xnSL, "SetupBobHt", null);
                setupToNewInstHt = XmlHelper.AttributeNullableDouble(xnSL, "SetupInstHt", null);
                setupToNewSD = XmlHelper.AttributeNullableDouble(xnSL, "SetupSD", null);
            }

            XmlNode xnBC = xn.SelectSingleNode("BackCheck");

            if (xnBC != null)
            {
                backCheckLeftVA = XmlHelper.AttributeNullableDouble(xnBC, "BackCheckLeftVA", null);
                backCheckRightVA = XmlHelper.AttributeNullableDouble(xnBC, "BackCheckRightVA", null);
                backCheckBtnHeight = XmlHelper.AttributeNullableDouble(xnBC, "BackCheckBtnHeight", null);
                backCheckSD = XmlHelper.AttributeNullableDouble(xnBC, "BackCheckSD", null);
            }

            XmlNode xnReadings = xn.SelectSingleNode("Measurements");

            // Cleared first, so a job read without measurements has none. Only the first child of
            // Measurements is passed on.
            readings.MeasureMents.Clear();
            if (xnReadings != null && xnReadings.ChildNodes.Count > 0)
            {
                readings.FromXml(xnReadings.ChildNodes[0]);
            }


            XmlNode xnTolerances = xn.SelectSingleNode("Tolerances");

            // Reset before reading, so a missing or empty Tolerances element leaves the job
            // without tolerances.
            tolerances = null;

            if (xnTolerances != null && xnTolerances.ChildNodes.Count > 0)
            {
                tolerances = new ErrorTolerances();
                tolerances.ReadXml(xnTolerances.FirstChild);
            }
        }

        /// <summary>
        /// Writes the same element and attribute names that ReadXML reads. Nullable fields are
        /// written through ToString, one attribute each.
        /// </summary>
        public override void WriteXML(XmlWriter xw)
        {
            xw.WriteStartElement(XmlNodeName);
            xw.WriteAttributeString("RoofHeight", this.roofHeight.ToString());
            xw.WriteAttributeString("IsDoubleSetup", this.isDoubleSetup.ToString());

            // The base data is written as a child element here, and ReadXML finds it again by
            // SurveyJob.XmlNodeName.
            base.WriteXML(xw);


            // newPeg and setupPeg are written without a null test, unlike the backsight, so both
            // must be set.
            newPeg.WriteXML(xw, "NewPeg");
            setupPeg.WriteXML(xw, "Setup");
            // Skipped when absent. ReadXML then creates an empty backsight peg instead of null.
            if (backSightPeg != null)
                backSightPeg.WriteXML(xw, "Backsight");

            // The element name is Button1, but it carries both pairs, matching ReadXML.
            xw.WriteStartElement("Button1");

            xw.WriteAttributeString("LeftVA", button1LeftVA.ToString());
            xw.WriteAttributeString("RightVA", button1RightVA.ToString());

            xw.WriteAttributeString("Button2LeftVA", button2LeftVA.ToString());
            xw.WriteAttributeString("Button2RightVA", button2RightVA.ToString());
            xw.WriteEndElement();

            xw.WriteStartElement("Angles");
            xw.WriteAttributeString("Arc1LeftToBack", arc1LeftToBack.ToString());
            xw.WriteAttributeString("Arc1LeftToNew", arc1LeftToNew.ToString());
            xw.WriteAttributeString("Arc1RightToBack", arc1RightToBack.ToString());
            xw.WriteAttributeString("Arc1RightToNew", arc1RightToNew.ToString());
            xw.WriteAttributeString("Arc2LeftToBack", arc2LeftToBack.ToString());
            xw.WriteAttributeString("Arc2LeftToNew", arc2LeftToNew.ToString());
            xw.WriteAttributeString("Arc2RightToBack", arc2RightToBack.ToString());
            xw.WriteAttributeString("Arc2RightToNew", arc2RightToNew.ToString());
            xw.WriteEndElement();

            // Attribute names follow ReadXML: New-prefixed for the new-to-setup fields,
            // Setup-prefixed for the setup-to-new fields.
            xw.WriteStartElement("SetupToNew");
            xw.WriteAttributeString("NewBobHt", newToSetupBobHt.ToString());
            xw.WriteAttributeString("NewInstHt", newToSetupInstHt.ToString());
            xw.WriteAttributeString("NewSD", newToSetupSD.ToString());


            xw.WriteAttributeString("SetupBobHt", setupToNewBobHt.ToString());
            xw.WriteAttributeString("SetupInstHt", setupToNewInstHt.ToString());
            xw.WriteAttributeString("SetupSD", setupToNewSD.ToString());
            xw.WriteEndElement();

            xw.WriteStartElement("BackCheck");
            xw.WriteAttributeString("BackCheckLeftVA", backCheckLeftVA.ToString());
            xw.WriteAttributeString("BackCheckRightVA", backCheckRightVA.ToString());
            xw.WriteAttributeString("BackCheckBtnHeight", backCheckBtnHeight.ToString());
            xw.WriteAttributeString("BackCheckSD", backCheckSD.ToString());
            xw.WriteEndElement();

            xw.WriteStartElement("Measurements");
            readings.ToXml(xw);
            xw.WriteEndElement();

            // Written only when set, so a job without tolerances reads back with tolerances null.
            if (tolerances != null)
            {
                xw.WriteStartElement("Tolerances");
                tolerances.WriteXml(xw);
                xw.WriteEndElement();
            }


            xw.WriteEndElement();
        }

        /// <summary>
        /// Grows an empty box to cover the setup, the backsight and the computed new peg location.
        /// The new peg is included only when its location can be computed.
        /// </summary>
        public BoundingBox Bounds
        {
            get
            {
                BoundingBox bb = BoundingBox.Null;

                if (SetupPeg != null)
                {
                    bb.UnionWithSPoint3D(SetupPeg.Location);
                }

                if (BackSightPeg != null)
                {
                    bb.UnionWithSPoint3D(BackSightPeg.Location);
                }

                SPoint3D? p = this.NewPegLocation;

                if (p.HasValue)
                {
                    bb.UnionWithSPoint3D(p.Value);
                }

                return bb;
            }
        }

        /// <summary>
        /// Ratio of corrected mean horizontal distance to grade elevation difference (run over
        /// rise). Example: hd 100 and dz 2 give 50. A zero difference returns 0 instead of dividing
        /// by zero.
        /// </summary>
        public double? GradeSlope
        {
            get
            {
                double? dz = NewPeg.GradeElevation - SetupPeg.GradeElevation;
                double? hd = MeanHDCorrected;
                if (dz == null || hd == null)
                {
                    return null;
                }

                if (dz == 0)
                {
                    return 0;
                }

                return hd / dz;
            }
        }

        /// <summary>
        /// Grade angle in degrees: atan(dz / hd). Example: 2 / 100 gives about 1.146. A zero
        /// distance returns 0. Like GradeSlope, it reads NewPeg and SetupPeg without null tests.
        /// </summary>
        [TemplateFiller(RenderType = RenderType.Ignore)]
        public double? GradeDegrees
        {
            get
            {
                double? dz = NewPeg.GradeElevation - SetupPeg.GradeElevation;
                double? hd = MeanHDCorrected;
                if (dz == null || hd == null)
                {
                    return null;
                }

                if (hd == 0)
                {
                    return 0;
                }

                return Math.Atan(dz.Value / hd.Value) * 180 / Math.PI;
            }
        }

        /// <summary>
        /// Raw difference of the two grade elevations: positive when the new peg's grade is higher.
        /// </summary>
        public double? GradeOffset
        {
            get
            {
                return NewPeg.GradeElevation - SetupPeg.GradeElevation;
            }
        }



    }
}
