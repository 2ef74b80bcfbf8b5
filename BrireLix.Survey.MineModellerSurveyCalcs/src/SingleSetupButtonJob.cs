/*
 * Holds the raw readings from one instrument setup and derives results from them on demand. The
 * readings are paired left and right vertical readings to the new point, two rounds of horizontal
 * readings between the backsight and the new point, and a back-check shot to the backsight. From
 * these, nullable getters chain into slope angles, horizontal and vertical distances, elevations,
 * bearings and finally the new peg's coordinates. A missing input usually turns every value that
 * depends on it into null rather than an error. Tolerance checks compare the derived errors
 * against an ErrorTolerances object that must be assigned beforehand. ReadXML and WriteXML move
 * the raw fields to and from nested XML elements.
 */
using BrireLix.Spatial;
using BrireLix.Survey.TemplateManager;
using System;
using System.Text;
using System.Xml;
using BrireLix.Instruments;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    
    
    
    /// <summary>
    /// Every getter recomputes from the stored fields on each access and nothing is cached, so
    /// changing one reading changes every dependent value at once. A template that reads many
    /// members repeats the same calculation chain.
    /// </summary>
    public class SingleSetupButtonJob : SurveyJob
    {
        
        public const string TemplateName = "SingleSetupButton";
        
        /// <summary>
        /// Holds the same text that the constructor assigns to Type, but the constructor uses its
        /// own literal, so the two must be changed together.
        /// </summary>
        public const string JobTypeName = "Single Setup";
        
        /// <summary>
        /// Name of the element that WriteXML opens for this job. FromXml reads whatever the
        /// document's root element is and does not check it against this name.
        /// </summary>
        public static readonly string XmlNodeName = "SingleSetupButtonJob";
        
        /// <summary>
        /// Null until assigned. The four tolerance checks dereference it whenever their error value
        /// is present, so it must be set before they run on a job with data.
        /// </summary>
        private ErrorTolerances tolerances;
        
        /// <summary>
        /// Null until SetupPeg is set or ReadXML runs. ReadXML always replaces it with a new Peg,
        /// which stays empty when the Setup element is missing.
        /// </summary>
        private Peg setupPeg;
        
        /// <summary>
        /// Null until set. ReadXML replaces it only when a Backsight element exists, so most
        /// back-check results stay null without one.
        /// </summary>
        private Peg backsightPeg;
        
        /// <summary>
        /// Left reading of the pair to the new point. Button1Diff, Button1Mean and, through the
        /// mean, both setup-to-new distances derive from this pair.
        /// </summary>
        private double? button1LeftVA;
        
        private double? button1RightVA;
        
        /// <summary>
        /// First-round horizontal readings. Each turned angle is the ToNew reading minus the ToBack
        /// reading on one side.
        /// </summary>
        private double? arc1LeftToBack;
        
        private double? arc1RightToBack;
        
        private double? arc1LeftToNew;
        
        private double? arc1RightToNew;
        
        /// <summary>
        /// Second-round readings. These are averaged with the first round in ArcLeftMeanAngle and
        /// ArcRightMeanAngle.
        /// </summary>
        private double? arc2LeftToBack;
        
        private double? arc2RightToBack;
        
        private double? arc2LeftToNew;
        
        private double? arc2RightToNew;
        
        /// <summary>
        /// Back-check reading pair, converted into a mean slope angle by BackCheckMeanVA in the
        /// same way as the button pair.
        /// </summary>
        private double? backCheckLeftVA;
        
        private double? backCheckRightVA;
        
        private double? backCheckSD;
        
        /// <summary>
        /// Added into SetupToNewVD and also into both back-check elevation calculations, not only
        /// into the new-point line.
        /// </summary>
        private double? setupToNewInstHt;
        
        /// <summary>
        /// Added into SetupToNewVD, so it also shifts the new peg's Z and NewFloor.
        /// </summary>
        private double? setupToNewBobHt;
        
        private double? setupToNewSD;
        
        /// <summary>
        /// Read only by NewFloor.
        /// </summary>
        private double? roofHeight;
        
        /// <summary>
        /// Starts as an empty Peg, so WriteXML and the grade members can use it before anything has
        /// been read.
        /// </summary>
        private Peg newPeg = new Peg();

        /// <summary>
        /// Written under the Measurements element. ReadXML clears it before loading.
        /// </summary>
        private StationMeasurements stationMeasurements = new StationMeasurements();
        
        public ErrorTolerances Tolerances{
            get {
                return this.tolerances;
            }
            set {
                this.tolerances = value;
            }
        }
        
        public SingleSetupButtonJob()
        {
            this.Type = "Single Setup";
        }
        
        /// <summary>
        /// Missing arc data counts as passing: a null ArcDifferenceAngle returns true without
        /// touching the tolerances.
        /// </summary>
        public bool HAWithinTolerance()
        {
            if ((this.ArcDifferenceAngle == null))
            {
                return true;
            }
            return this.Tolerances.AngleWithinTolerance(((double)(this.ArcDifferenceAngle.Value)));
        }
        
        /// <summary>
        /// As with the arc check, a null Button1Diff passes. That happens when either vertical
        /// reading is missing.
        /// </summary>
        public bool VA1WithinTolerance()
        {
            if ((this.Button1Diff == null))
            {
                return true;
            }
            return this.tolerances.AngleWithinTolerance(((double)(this.Button1Diff.Value)));
        }
        
        /// <summary>
        /// Unlike the arc and button checks, missing back-check data counts as failing. A non-null
        /// delta can only come from a non-null BackCheckHDCorrected, so the Value read on it always
        /// has a value here. The delta is passed together with the corrected measured HD.
        /// </summary>
        public bool BackCheckHDWithinTolerance()
        {
            if ((this.BackCheckHDDelta == null))
            {
                return false;
            }
            return this.tolerances.DistanceWithinTolerance(((double)(this.BackCheckHDDelta.Value)), ((double)(this.BackCheckHDCorrected.Value)));
        }
        
        /// <summary>
        /// Returns false on missing data. A non-null delta implies BackCheckElevation is non-null,
        /// and that computed elevation is passed alongside the delta.
        /// </summary>
        public bool BackCheckelevationWithinTolerance()
        {
            if ((this.BackCheckElevationDelta == null))
            {
                return false;
            }
            return this.tolerances.DistanceWithinTolerance(((double)(this.BackCheckElevationDelta.Value)), ((double)(this.BackCheckElevation.Value)));
        }
        
        /// <summary>
        /// Both back-check parts must pass, so a missing distance or a missing elevation makes the
        /// whole back check fail.
        /// </summary>
        public bool BackCheckWithinTolerance()
        {
            return (this.BackCheckelevationWithinTolerance() 
                        && this.BackCheckHDWithinTolerance());
        }
        
        /// <summary>
        /// The arc and button checks pass on missing data but the back check does not, so a job
        /// without back-check data never passes overall.
        /// </summary>
        public bool AllWithinTolerance()
        {
            return ((this.HAWithinTolerance() 
                        && this.VA1WithinTolerance()) 
                        && this.BackCheckWithinTolerance());
        }
        
        /// <summary>
        /// Builds one line listing each failing check with its error, and returns an empty string
        /// when every check passes. Each item after the arc item starts with ", ", even when the
        /// arc item is absent, so the text can begin with a comma. Back-check items are added only
        /// when their delta exists, so a back check that fails only because data is missing adds no
        /// text.
        /// </summary>
        [TemplateFiller()]
        public string TolerenceMessage
        {
            get {
                StringBuilder res = new StringBuilder();
                if ((this.HAWithinTolerance() == false))
                {
                    res.Append("Problem with Arc Reading, Error=");
                    res.Append(this.ArcDifferenceAngleDMS);
                }
                if ((this.VA1WithinTolerance() == false))
                {
                    res.Append(", Problem with Button One Reading, Error=");
                    res.Append(this.Button1DiffDMS);
                }
                if (((this.BackCheckelevationWithinTolerance() == false) 
                            && this.BackCheckElevationDelta.HasValue))
                {
                    res.Append(", Problem with Back Check Elevation, Error=");
                    res.Append(this.BackCheckElevationDelta.Value.ToString("0.000"));
                }
                if (((this.BackCheckHDWithinTolerance() == false) 
                            && this.BackCheckHDDelta.HasValue))
                {
                    res.Append(", Problem with Back Check HD, Error=");
                    res.Append(this.BackCheckHDDelta.Value.ToString("0.000"));
                }
                return res.ToString();
            }
        }
        
        [TemplateFiller()]
        public Peg NewPeg{
            get {
                return this.newPeg;
            }
            set {
                this.newPeg = value;
            }
        }
        
        [TemplateFiller()]
        public Peg SetupPeg{
            get {
                return this.setupPeg;
            }
            set {
                this.setupPeg = value;
            }
        }
        
        [TemplateFiller()]
        public Peg BackSightPeg{
            get {
                return this.backsightPeg;
            }
            set {
                this.backsightPeg = value;
            }
        }
        
        [TemplateFiller(RenderType=RenderType.Angle)]
        public double? Button1LeftVA{
            get {
                return this.button1LeftVA;
            }
            set {
                this.button1LeftVA = value;
            }
        }
        
        [TemplateFiller(RenderType=RenderType.Angle)]
        public double? Button1RightVA{
            get {
                return this.button1RightVA;
            }
            set {
                this.button1RightVA = value;
            }
        }
        
        /// <summary>
        /// Wraps into 0 to 360, inclusive at both ends, by repeated steps of 360, so 360 itself
        /// stays 360. A comparison with null is false, so null passes through unchanged. Example:
        /// -725 needs three additions, -365, then -5, then 355.
        /// </summary>
        double? ClampPlus360(double? f)
        {
            while ((f < 0))
            {
                f = (f + 360);
            }
            while ((f > 360))
            {
                f = (f - 360);
            }
            return f;
        }
        
        /// <summary>
        /// Wraps into -180 to 180, inclusive at both ends. Example: 540 takes one step to 180, and
        /// the loop stops because 180 is not greater than 180. Null passes through.
        /// </summary>
        double? ClampPlusMinus180(double? f)
        {
            while ((f > 180))
            {
                f = (f - 360);
            }
            while ((f < -180))
            {
                f = (f + 360);
            }
            return f;
        }
        
        /// <summary>
        /// Turns each reading into an angle from horizontal, 90 minus left and 90 plus right, wraps
        /// both to 0 to 360, and returns their difference wrapped to ±180. Example: left 85 and
        /// right 275 give 5 and 365, which wraps to 5, so the difference is 0. A left reading of
        /// 85.01 instead gives 4.99 and a difference of -0.01. The result is null if either reading
        /// is missing.
        /// </summary>
        [TemplateFiller(RenderType=RenderType.Angle)]
        public double? Button1Diff
        {
            get {
                double? btn1r = this.ClampPlus360((90 - this.Button1LeftVA));
                double? btn2r = this.ClampPlus360((90 + this.Button1RightVA));
                return this.ClampPlusMinus180((btn1r - btn2r));
            }
        }
        
        public string Button1DiffDMS
        {
            get {
                return this.Button1Diff.WriteDMS();
            }
        }
        
        /// <summary>
        /// Adds the two converted readings, wraps the sum to ±180 and halves it. This keeps pairs
        /// that straddle zero together. Example: 355 and 355 sum to 710, which wraps to -10, giving
        /// -5 rather than 355. Likewise 359 and 1 sum to 360, which wraps to 0, giving 0.
        /// SetupToNewHD and SetupToNewVD use this value as the slope angle.
        /// </summary>
        [TemplateFiller(RenderType=RenderType.Angle)]
        public double? Button1Mean
        {
            get {
                double? sum = this.ClampPlus360((90 - this.Button1LeftVA));
                double? sum2 = this.ClampPlus360((90 + this.Button1RightVA));
                double? mean = this.ClampPlusMinus180((sum + sum2));
                double div = 2;
                if ((mean == null))
                {
                    return null;
                }
                return (mean.Value / div);
            }
        }
        
        /// <summary>
        /// Example: a mean of 5 gives 85. The result is null whenever the mean is.
        /// </summary>
        [TemplateFiller(RenderType=RenderType.Angle)]
        public double? Button1Mean90{
            get {
                double rightAngle = 90;
                double? meanVal = this.Button1Mean;
                if ((meanVal == null))
                {
                    return null;
                }
                return (rightAngle - meanVal.Value);
            }
        }
        
        [TemplateFiller(RenderType=RenderType.Angle)]
        public double? Arc1LeftToBack{
            get {
                return this.arc1LeftToBack;
            }
            set {
                this.arc1LeftToBack = value;
            }
        }
        
        [TemplateFiller(RenderType=RenderType.Angle)]
        public double? Arc1RightToBack{
            get {
                return this.arc1RightToBack;
            }
            set {
                this.arc1RightToBack = value;
            }
        }
        
        [TemplateFiller(RenderType=RenderType.Angle)]
        public double? Arc1LeftToNew{
            get {
                return this.arc1LeftToNew;
            }
            set {
                this.arc1LeftToNew = value;
            }
        }
        
        [TemplateFiller(RenderType=RenderType.Angle)]
        public double? Arc1RightToNew{
            get {
                return this.arc1RightToNew;
            }
            set {
                this.arc1RightToNew = value;
            }
        }
        
        [TemplateFiller(RenderType=RenderType.Angle)]
        public double? Arc2LeftToBack{
            get {
                return this.arc2LeftToBack;
            }
            set {
                this.arc2LeftToBack = value;
            }
        }
        
        [TemplateFiller(RenderType=RenderType.Angle)]
        public double? Arc2RightToBack{
            get {
                return this.arc2RightToBack;
            }
            set {
                this.arc2RightToBack = value;
            }
        }
        
        [TemplateFiller(RenderType=RenderType.Angle)]
        public double? Arc2LeftToNew{
            get {
                return this.arc2LeftToNew;
            }
            set {
                this.arc2LeftToNew = value;
            }
        }
        
        [TemplateFiller(RenderType=RenderType.Angle)]
        public double? Arc2RightToNew{
            get {
                return this.arc2RightToNew;
            }
            set {
                this.arc2RightToNew = value;
            }
        }
        
        /// <summary>
        /// Turned angle from back to new, wrapped to 0 to 360. Example: back 350 and new 10 give
        /// -340, which wraps to 20. The result is null if either reading is missing.
        /// </summary>
        [TemplateFiller(RenderType=RenderType.Angle)]
        public double? Arc1LeftAngle
        {
            get {
                return this.ClampPlus360((this.Arc1LeftToNew - this.Arc1LeftToBack));
            }
        }
        
        [TemplateFiller(RenderType=RenderType.Angle)]
        public double? Arc1RightAngle
        {
            get {
                return this.ClampPlus360((this.Arc1RightToNew - this.Arc1RightToBack));
            }
        }
        
        [TemplateFiller(RenderType=RenderType.Angle)]
        public double? Arc2LeftAngle
        {
            get {
                return this.ClampPlus360((this.Arc2LeftToNew - this.Arc2LeftToBack));
            }
        }
        
        [TemplateFiller(RenderType=RenderType.Angle)]
        public double? Arc2RightAngle
        {
            get {
                return this.ClampPlus360((this.Arc2RightToNew - this.Arc2RightToBack));
            }
        }
        
        /// <summary>
        /// Circular mean of the two rounds, taken with the two-argument ClampPlus360 overload. If
        /// one round is missing, the other round is returned alone.
        /// </summary>
        [TemplateFiller(RenderType=RenderType.Angle)]
        public double? ArcLeftMeanAngle
        {
            get {
                return this.ClampPlus360(this.Arc2LeftAngle, this.Arc1LeftAngle);
            }
        }
        
        [TemplateFiller(RenderType=RenderType.Angle)]
        public double? ArcRightMeanAngle
        {
            get {
                return this.ClampPlus360(this.Arc2RightAngle, this.Arc1RightAngle);
            }
        }
        
        /// <summary>
        /// Mean of the left and right means. ForwardBearing adds this value to BackBearing.
        /// </summary>
        [TemplateFiller(RenderType=RenderType.Angle)]
        public double? ArcMeanAngle
        {
            get {
                return this.ClampPlus360(this.ArcRightMeanAngle, this.ArcLeftMeanAngle);
            }
        }
        
        /// <summary>
        /// Subtracts the overall mean from each of the four turned angles, without wrapping, and
        /// keeps the largest signed value, so a negative result appears only when all four
        /// deviations are negative. A comparison with null is false, so a null later deviation is
        /// skipped, but a null first deviation leaves the result null. Example: Arc1Left 20.01,
        /// Arc2Left 19.99 and both right angles 20.00 give a mean of 20. The deviations are 0.01,
        /// -0.01, 0 and 0, and 0.01 is returned.
        /// </summary>
        [TemplateFiller(RenderType=RenderType.Angle)]
        public double? ArcDifferenceAngle
        {
            get {
                double? diff = null;
                double? leftDiff1 = (this.Arc1LeftAngle - this.ArcMeanAngle);
                double? leftDiff2 = (this.Arc2LeftAngle - this.ArcMeanAngle);
                double? rightDiff1 = (this.Arc1RightAngle - this.ArcMeanAngle);
                double? rightDiff2 = (this.Arc2RightAngle - this.ArcMeanAngle);
                diff = leftDiff1;
                if ((leftDiff2 > diff))
                {
                    diff = leftDiff2;
                }
                if ((rightDiff1 > diff))
                {
                    diff = rightDiff1;
                }
                if ((rightDiff2 > diff))
                {
                    diff = rightDiff2;
                }
                return diff;
            }
        }
        
        [TemplateFiller()]
        public string ArcDifferenceAngleDMS
        {
            get {
                return this.ArcDifferenceAngle.WriteDMS();
            }
        }
        
        [TemplateFiller(RenderType=RenderType.Angle)]
        public double? BackCheckLeftVA{
            get {
                return this.backCheckLeftVA;
            }
            set {
                this.backCheckLeftVA = value;
            }
        }
        
        [TemplateFiller(RenderType=RenderType.Angle)]
        public double? BackCheckRightVA{
            get {
                return this.backCheckRightVA;
            }
            set {
                this.backCheckRightVA = value;
            }
        }

        /// <summary>
        /// Read and written as the Height attribute of BackCheck. A null value makes both
        /// back-check elevation results null.
        /// </summary>
        public double? BackCheckBtnHeight { get; set; } = null;

        [TemplateFiller(Decimals = 3, RenderType = RenderType.Number)]
        public double? BackCheckSD{
            get {
                return this.backCheckSD;
            }
            set {
                this.backCheckSD = value;
            }
        }
        
        /// <summary>
        /// Same conversion and circular halving as Button1Mean, applied to the back-check pair.
        /// BackCheckHD, VerticalDiff and BackCheckElevation use it as the angle from horizontal.
        /// </summary>
        [TemplateFiller(RenderType=RenderType.Angle)]
        public double? BackCheckMeanVA
        {
            get {
                double? sum = ClampPlus360((90 - this.BackCheckLeftVA));
                double? sum2 = ClampPlus360((90 + this.BackCheckRightVA));
                double? mean = ClampPlusMinus180((sum + sum2));
                double div = 2;
                if ((mean == null)) {
                    return null;
                }
                return (mean.Value / div);
            }
        }

        /// <summary>
        /// Repeats the BackCheckMeanVA calculation inline and returns 90 minus that mean.
        /// </summary>
        [TemplateFiller(RenderType = RenderType.Angle)]
        public double? BackCheckMeanVA90
        {
            get {
                double rightAngle = 90;
                double? sum = this.ClampPlus360((rightAngle - this.BackCheckLeftVA));
                double? sum2 = this.ClampPlus360((rightAngle + this.BackCheckRightVA));
                double? mean = this.ClampPlusMinus180((sum + sum2));
                double div = 2;
                double? meanVal = (mean / div);
                if ((meanVal == null))
                {
                    return null;
                }
                return (rightAngle - meanVal.Value);
            }
        }
        
        /// <summary>
        /// Horizontal distance between the stored backsight and setup coordinates, taken as the
        /// length of the difference of their Project() results. The result is null unless both pegs
        /// exist. BackCheckHDDelta compares it with the measured HD.
        /// </summary>
        [TemplateFiller(Decimals=3, RenderType=RenderType.Number)]
        public double? BackCheckDBHD
        {
            get {
                if (((this.backsightPeg == null) 
                            || (this.setupPeg == null)))
                {
                    return null;
                }
                return (this.BackSightPeg.Location.Project() - this.setupPeg.Location.Project()).Length();
            }
        }
        
        [TemplateFiller(Decimals=3, RenderType=RenderType.Number)]
        public double? BackCheckDBElevation
        {
            get {
                if ((this.backsightPeg == null))
                {
                    return null;
                }
                return this.backsightPeg.Location.Z;
            }
        }

        /// <summary>
        /// Elevation passed to the sea-level factor. It is the setup Z when a setup peg exists,
        /// otherwise the backsight Z, otherwise 0.
        /// </summary>
        double SetupElevation()
        {
            if (this.setupPeg != null)
                return this.SetupPeg.Z;
            else if (this.backsightPeg != null)
                return this.backsightPeg.Z;
            else
                return 0;
        }
        
        /// <summary>
        /// Measured HD times Corrections.SeaLevelCorrectionFactor at SetupElevation. The factor is
        /// computed before the null check, so it runs even when there is no HD.
        /// </summary>
        [TemplateFiller(Decimals=3, RenderType=RenderType.Number)]
        public double? BackCheckHDCorrected
        {
            get {
                double? res = this.BackCheckHD;
                double mult = Corrections.SeaLevelCorrectionFactor(this.SetupElevation());
                if ((res == null))
                {
                    return null;
                }
                return (res.Value * mult);
            }
        }
        
        /// <summary>
        /// Treats the mean vertical angle as an angle from horizontal, so HD equals SD times the
        /// cosine of that angle. Example: an angle of 5 degrees and an SD of 100 give 100 × 0.99619
        /// = 99.619. The result is null if the angle or the SD is missing.
        /// </summary>
        [TemplateFiller(Decimals=3, RenderType=RenderType.Number)]
        public double? BackCheckHD
        {
            get {
                double? meanVA = this.BackCheckMeanVA;
                if ((meanVA == null))
                {
                    return null;
                }
                // Converts degrees to radians before the cosine.
                double calcAngle = Math.Cos((((double)(meanVA.Value)) / 180) * Math.PI);
                if ((this.backCheckSD == null))
                {
                    return null;
                }
                return (calcAngle * this.backCheckSD);
            }
        }
        
        /// <summary>
        /// Setup Z plus SD times the sine of the mean angle, plus the back-check height, plus the
        /// setup instrument height. Each step is null when its input is, so a missing SD, height or
        /// instrument height gives null. Example: setup Z 100, angle 5 degrees and SD 100 give an
        /// offset of 8.716; adding height 0.5 and instrument height 1.5 gives 110.716.
        /// BackCheckElevationDelta compares this value with the stored backsight Z.
        /// </summary>
        [TemplateFiller(Decimals=3, RenderType=RenderType.Number)]
        public double? BackCheckElevation
        {
            get {
                double? meanVA = this.BackCheckMeanVA;
                if ((meanVA == null))
                {
                    return null;
                }
                if ((this.setupPeg == null))
                {
                    return null;
                }
                double setupZ = this.setupPeg.Location.Z;
                double mult = Math.Sin((((double)(meanVA.Value)) / 180) * Math.PI);
                double? offset = null;
                if ((this.backCheckSD != null))
                {
                    offset = (mult * this.backCheckSD);
                }
                double? elevationWithOffset = null;
                if ((offset != null))
                {
                    elevationWithOffset = (setupZ + offset);
                }
                double? elevationWithInstHt = null;
                if ((elevationWithOffset != null))
                {
                    elevationWithInstHt = (elevationWithOffset + this.BackCheckBtnHeight);
                }
                double? res = null;
                if (((elevationWithInstHt != null) 
                            && (this.setupToNewInstHt != null)))
                {
                    res = (elevationWithInstHt + this.setupToNewInstHt);
                }
                return res;
            }
        }
        
        /// <summary>
        /// Runs BackCheckElevation in reverse from the stored backsight. Backsight Z minus
        /// VerticalDiff, minus the back-check height, minus the instrument height gives the setup
        /// elevation implied by the backsight. Continuing the example: 110.716 - 8.716 - 0.5 - 1.5
        /// = 100. The result is null when a peg or any of these inputs is missing.
        /// </summary>
        [TemplateFiller(Decimals=3, RenderType=RenderType.Number)]
        public double? BackCheckElevationBacksight
        {
            get {
                if (((this.setupPeg == null) 
                            || (this.backsightPeg == null)))
                {
                    return null;
                }
                double? withMult = this.VerticalDiff;
                if ((withMult == null))
                {
                    return null;
                }
                double? hDCorr = null;
                double hdTop = this.backsightPeg.Z;
                double? vd = withMult;
                double? hdBottom = null;
                if ((vd != null))
                {
                    hdBottom = (hdTop - vd);
                }
                hDCorr = hdBottom;
                double? elevationWithInstHt = null;
                if (((hDCorr != null) 
                    && (this.BackCheckBtnHeight != null)))
                {
                    elevationWithInstHt = (hDCorr - this.BackCheckBtnHeight);
                }
                double? res = null;

                if (((elevationWithInstHt != null)
                    && this.setupToNewInstHt != null))
                {
                    res = (elevationWithInstHt - this.setupToNewInstHt);
                }
                return res;
            }
        }
        
        /// <summary>
        /// SD times the sine of the mean back-check angle, which gives 8.716 for 5 degrees and 100.
        /// BackCheckElevation computes the same vertical component inline.
        /// </summary>
        [TemplateFiller(Decimals=3, RenderType=RenderType.Number)]
        public double? VerticalDiff
        {
            get {
                double? meanVA = this.BackCheckMeanVA;
                if ((meanVA == null))
                {
                    return null;
                }
                double second = Math.Sin((((double)(meanVA.Value)) / 180) * Math.PI);
                if ((this.backCheckSD == null))
                {
                    return null;
                }
                return (second * this.backCheckSD);
            }
        }
        
        /// <summary>
        /// Stored HD minus corrected measured HD, so the result is positive when the measured
        /// distance comes out shorter. It feeds BackCheckHDWithinTolerance and TolerenceMessage.
        /// </summary>
        [TemplateFiller(Decimals=3, RenderType=RenderType.Number)]
        public double? BackCheckHDDelta
        {
            get {
                double? unCorr = this.BackCheckDBHD;
                double? corrVal = this.BackCheckHDCorrected;
                if (((unCorr == null) 
                            || (corrVal == null)))
                {
                    return null;
                }
                return (unCorr.Value - corrVal.Value);
            }
        }
        
        /// <summary>
        /// Stored backsight Z minus computed back-check elevation. In the worked example above this
        /// is 110.716 - 110.716 = 0.
        /// </summary>
        [TemplateFiller(Decimals=3, RenderType=RenderType.Number)]
        public double? BackCheckElevationDelta
        {
            get {
                double? dbElv = this.BackCheckDBElevation;
                double? inElv = this.BackCheckElevation;
                if (((dbElv == null) 
                            || (inElv == null)))
                {
                    return null;
                }
                return (dbElv.Value - inElv.Value);
            }
        }
        
        /// <summary>
        /// Stored setup Z minus the setup elevation worked back from the backsight. A result
        /// near zero means the two height routes agree.
        /// </summary>
        [TemplateFiller(Decimals=3, RenderType=RenderType.Number)]
        public double? BackSightElevationDeltaStation
        {
            get {
                if (((this.backsightPeg == null) 
                            || (this.setupPeg == null)))
                {
                    return null;
                }
                double backsightElevation = this.setupPeg.Location.Z;
                // Null when VerticalDiff, the back-check height or the instrument height is
                // missing.
                double? backCheckBacksightElevation = this.BackCheckElevationBacksight;
                if ((backCheckBacksightElevation == null))
                {
                    return null;
                }
                return (backsightElevation - backCheckBacksightElevation);
            }
        }
        
        /// <summary>
        /// Setup Z plus SetupToNewVD. SetupPeg is read without a null check, so it must be set
        /// before this getter runs.
        /// </summary>
        [TemplateFiller(Decimals=3, RenderType=RenderType.Number)]
        public double? SetupToNewElevation
        {
            get {
                double setupZ = this.SetupPeg.Z;
                double? vd = this.SetupToNewVD;
                if ((vd == null))
                {
                    return null;
                }
                return (setupZ + vd);
            }
        }
        
        [TemplateFiller(Decimals=3, RenderType=RenderType.Number)]
        public double? SetupToNewInstHt{
            get {
                return this.setupToNewInstHt;
            }
            set {
                this.setupToNewInstHt = value;
            }
        }
        
        [TemplateFiller(Decimals=3, RenderType=RenderType.Number)]
        public double? SetupToNewBobHt{
            get {
                return this.setupToNewBobHt;
            }
            set {
                this.setupToNewBobHt = value;
            }
        }
        
        [TemplateFiller(Decimals=3, RenderType=RenderType.Number)]
        public double? SetupToNewSD{
            get {
                return this.setupToNewSD;
            }
            set {
                this.setupToNewSD = value;
            }
        }
        
        /// <summary>
        /// Same sea-level factor as BackCheckHDCorrected, also taken at SetupElevation and also
        /// computed before the null check.
        /// </summary>
        [TemplateFiller(Decimals=3, RenderType=RenderType.Number)]
        public double? SetupToNewHDCorrected
        {
            get {
                double? withoutCorr = this.SetupToNewHD;
                double corr = Corrections.SeaLevelCorrectionFactor(this.SetupElevation());
                if ((withoutCorr == null))
                {
                    return null;
                }
                return (withoutCorr.Value * corr);
            }
        }
        
        /// <summary>
        /// Uses Button1Mean, not Button1Mean90, as the angle from horizontal, so HD equals SD times
        /// the cosine of the mean. Example: a mean of 5 degrees and an SD of 50 give 49.810. The
        /// result is null if the mean or the SD is missing.
        /// </summary>
        [TemplateFiller(Decimals=3, RenderType=RenderType.Number)]
        public double? SetupToNewHD
        {
            get {
                double? mean90 = this.Button1Mean;
                double mult900 = 180;
                double? newAngle = ((mean90 / mult900) * Math.PI);
                if ((newAngle == null))
                {
                    return null;
                }
                double? sd = this.setupToNewSD;
                double calcAngle = Math.Cos(((double)(newAngle.Value)));
                if ((sd == null))
                {
                    return null;
                }
                return (sd.Value * calcAngle);
            }
        }
        
        /// <summary>
        /// SD times the sine of the mean, plus the bob height, plus the instrument height. Example:
        /// a mean of 5 degrees and an SD of 50 give 4.358; adding bob 0.3 and instrument 1.5 gives
        /// 6.158. A missing SD, bob height or instrument height gives null. NewPegLocation and
        /// NewFloor both use this value.
        /// </summary>
        [TemplateFiller(Decimals=3, RenderType=RenderType.Number)]
        public double? SetupToNewVD
        {
            get {
                double? mean90 = this.Button1Mean;
                double mult900 = 180;
                double? newAngle = ((mean90 / mult900) * Math.PI);
                if ((newAngle == null))
                {
                    return null;
                }
                double? sd = this.setupToNewSD;
                double calcAngle = Math.Sin(((double)(newAngle.Value)));
                double? intermidate = null;
                if ((sd != null))
                {
                    intermidate = (sd * calcAngle);
                }
                double? bobHt = this.setupToNewBobHt;
                double? beforeInstHt = null;
                if (((intermidate != null) 
                            && (bobHt != null)))
                {
                    beforeInstHt = (intermidate + bobHt);
                }
                double? instHt = this.setupToNewInstHt;
                if (((instHt == null) 
                            || (beforeInstHt == null)))
                {
                    return null;
                }
                return (beforeInstHt + instHt);
            }
        }
        
        public double? RoofHeight{
            get {
                return this.roofHeight;
            }
            set {
                this.roofHeight = value;
            }
        }
        
        /// <summary>
        /// Averages two angles on the circle. If one is null, the other is returned. Otherwise the
        /// result steps from one toward two by half their signed difference and is then wrapped.
        /// Example: one 355 and two 15 give 15 - 355 = -340, which wraps to 20; half is 10, and 355
        /// + 10 = 365 wraps to 5. Because the one-argument wrap keeps 360, the pair 350 and 10
        /// gives 360 rather than 0.
        /// </summary>
        double? ClampPlus360(double? one, double? two)
        {
            if ((one == null))
            {
                return two;
            }
            if ((two == null))
            {
                return one;
            }
            // Both inputs are wrapped into 0 to 360 before the difference is taken. The difference
            // is wrapped to ±180, and the final result is wrapped again.
            double? res = this.ClampPlusMinus180((this.ClampPlus360(two) - this.ClampPlus360(one)));
            double div = 2;
            double? firstAngle = null;
            if ((res != null))
            {
                firstAngle = (res.Value / div);
            }
            double? clampPlus360 = (one + firstAngle);
            return this.ClampPlus360(clampPlus360);
        }
        
        [TemplateFiller(RenderType=RenderType.Angle)]
        public double? BackBearing
        {
            get {
                if (((this.setupPeg == null) 
                            || (this.backsightPeg == null)))
                {
                    return null;
                }
                // The direction runs from the backsight to the setup, taken as its compass bearing
                // (the library azimuth, clockwise from north).
                double bearing = (this.setupPeg.Location - this.backsightPeg.Location).AzimuthDegrees();
                // A negative azimuth is shifted once by 360, so -90 becomes 270.
                if ((bearing < 0))
                {
                    bearing += 360;
                }
                return bearing;
            }
        }
        
        /// <summary>
        /// Adds 180 without wrapping, so results can reach 540. Example: 270 becomes 450.
        /// </summary>
        [TemplateFiller(RenderType=RenderType.Angle)]
        public double? BackBearing180
        {
            get {
                if ((this.BackBearing == null))
                {
                    return null;
                }
                return (this.BackBearing + 180);
            }
        }
        
        /// <summary>
        /// Back bearing plus the mean turned angle, left unwrapped. Example: 300 + 100 = 400.
        /// NewPegLocation only uses the value through cosine and sine, so values past 360 still
        /// give the same direction.
        /// </summary>
        [TemplateFiller(RenderType=RenderType.Angle)]
        public double? ForwardBearing
        {
            get {
                if (((this.BackBearing == null) 
                            || (this.ArcMeanAngle == null)))
                {
                    return null;
                }
                return (this.BackBearing + this.ArcMeanAngle);
            }
        }
        
        /// <summary>
        /// Adds 180 without wrapping, like BackBearing180.
        /// </summary>
        [TemplateFiller(RenderType=RenderType.Angle)]
        public double? ForwardBearing180
        {
            get {
                if ((this.ForwardBearing == null))
                {
                    return null;
                }
                return (this.ForwardBearing + 180);
            }
        }

        /// <summary>
        /// Starts from a copy of the setup location, since SPoint3D is a value type (it is used as
        /// Nullable with .Value), so the setup peg itself is not moved. Z rises by SetupToNewVD.
        /// The angle used is 90 minus ForwardBearing in radians, so X drops by HD times the sine of
        /// the bearing and Y drops by HD times its cosine. Example: bearing 0 and HD 10 leave X
        /// unchanged and lower Y by 10, while bearing 90 lowers X by 10. The result is null when
        /// the setup peg, bearing, HD or VD is missing.
        /// </summary>
        public SPoint3D? NewPegLocation
        {
            get
            {
                double? newAngle = this.ForwardBearing;
                double multiplyBy180 = 180;
                double? hd = this.SetupToNewHDCorrected;
                double? vd = this.SetupToNewVD;
                if (((((this.setupPeg == null) 
                            || (newAngle == null)) 
                            || (hd == null)) 
                            || (vd == null)))
                {
                    return null;
                }
                SPoint3D themelap = this.setupPeg.Location;
                themelap.Z = (themelap.Z + ((double)(vd.Value)));
                newAngle = -newAngle;
                newAngle = (newAngle + 90);
                newAngle = ((newAngle / multiplyBy180) * Math.PI);
                themelap.X = (themelap.X - (Math.Cos(((double)(newAngle.Value))) * ((double)(hd.Value))));
                themelap.Y = (themelap.Y - (Math.Sin(((double)(newAngle.Value))) * ((double)(hd.Value))));
                return themelap;
            }
        }
        
        /// <summary>
        /// Passes both local X and Y to each axis of Peg.CartesianToSurvey and keeps Z as it is.
        /// </summary>
        public SPoint3D? NewPegLocationSurveyCoordinates
        {
            get {
                SPoint3D? localPoint = this.NewPegLocation;
                if ((localPoint == null))
                {
                    return null;
                }
                return new SPoint3D(Peg.CartesianToSurvey.AppliedX(localPoint.Value.X, localPoint.Value.Y), 
                    Peg.CartesianToSurvey.AppliedY(localPoint.Value.X, localPoint.Value.Y), 
                    localPoint.Value.Z);
            }
        }
        
        /// <summary>
        /// Setup Z plus SetupToNewVD minus RoofHeight. With the VD example and a roof height of 3,
        /// 100 + 6.158 - 3 = 103.158. The result is null when the setup peg, VD or roof height is
        /// missing.
        /// </summary>
        public double? NewFloor
        {
            get {
                if ((this.setupPeg == null))
                {
                    return null;
                }
                double setupZ = this.setupPeg.Location.Z;
                double? vd = this.SetupToNewVD;
                double? newRoof = null;
                if ((vd != null))
                {
                    newRoof = (setupZ + vd);
                }
                if (((newRoof == null) 
                            || (this.RoofHeight == null)))
                {
                    return null;
                }
                return (newRoof.Value - this.RoofHeight.Value);
            }
        }
        
        /// <summary>
        /// Reads from the document's root element without checking its name.
        /// </summary>
        public static SingleSetupButtonJob FromXml(XmlDocument doc)
        {
            SingleSetupButtonJob res = new SingleSetupButtonJob();
            res.ReadXML(doc.DocumentElement);
            return res;
        }
        
        /// <summary>
        /// Fields are overwritten only for elements that exist. On a reused instance, an absent
        /// Button_1, Arc1, NewToSetup or BackCheck element leaves the earlier readings in place.
        /// RoofHeight is read from this element's own attribute, before the nested base element.
        /// </summary>
        public override void ReadXML(XmlNode xn)
        {
            XmlNode arcTag;
            XmlNode backCheckTag;
            XmlNode btnTag;
            XmlNode newTag;
            XmlNode backsightTag;
            this.roofHeight = XmlHelper.AttributeNullableDouble(xn, "RoofHeight", null);
            // Base job fields are read from the nested SurveyJob element. If that element is absent,
            // the base fields are left as they were.
            XmlNode baseTag = xn.SelectSingleNode(SurveyJob.XmlNodeName);
            if ((baseTag != null))
            {
                base.ReadXML(baseTag);
            }
            XmlNode pgTag_1 = xn.SelectSingleNode("NewPeg");
            // NewPeg and Setup are always replaced, with an empty Peg when their element is
            // absent. Backsight is replaced only when its element is present.
            this.newPeg = new Peg();
            if ((pgTag_1 != null))
            {
                this.newPeg.ReadXML(pgTag_1);
            }
            this.setupPeg = new Peg();
            XmlNode upPg = xn.SelectSingleNode("Setup");
            if ((upPg != null))
            {
                this.setupPeg.ReadXML(upPg);
            }
            backsightTag = xn.SelectSingleNode("Backsight");
            if ((backsightTag != null))
            {
                this.backsightPeg = new Peg();
                this.backsightPeg.ReadXML(backsightTag);
            }
            btnTag = xn.SelectSingleNode("Button_1");
            if ((btnTag != null))
            {
                this.button1LeftVA = XmlHelper.AttributeNullableDouble(btnTag, "LeftVA", null);
                this.button1RightVA = XmlHelper.AttributeNullableDouble(btnTag, "RightVA", null);
            }
            // Both rounds are stored in the one Arc1 element, and the second round uses the
            // Second-prefixed attribute names.
            arcTag = xn.SelectSingleNode("Arc1");
            if ((arcTag != null))
            {
                this.arc1LeftToBack = XmlHelper.AttributeNullableDouble(arcTag, "LeftToBack", null);
                this.arc1LeftToNew = XmlHelper.AttributeNullableDouble(arcTag, "LeftToNew", null);
                this.arc1RightToBack = XmlHelper.AttributeNullableDouble(arcTag, "RightToBack", null);
                this.arc1RightToNew = XmlHelper.AttributeNullableDouble(arcTag, "RightToNew", null);
                this.arc2LeftToBack = XmlHelper.AttributeNullableDouble(arcTag, "SecondLeftToBack", null);
                this.arc2LeftToNew = XmlHelper.AttributeNullableDouble(arcTag, "SecondLeftToNew", null);
                this.arc2RightToBack = XmlHelper.AttributeNullableDouble(arcTag, "SecondRightToBack", null);
                this.arc2RightToNew = XmlHelper.AttributeNullableDouble(arcTag, "SecondRightToNew", null);
            }
            newTag = xn.SelectSingleNode("NewToSetup");
            if ((newTag != null))
            {
                this.setupToNewBobHt = XmlHelper.AttributeNullableDouble(newTag, "BobHeight", null);
                this.setupToNewInstHt = XmlHelper.AttributeNullableDouble(newTag, "InstrumentHeight", null);
                this.setupToNewSD = XmlHelper.AttributeNullableDouble(newTag, "SetupToNewSD", null);
            }
            backCheckTag = xn.SelectSingleNode("BackCheck");
            if ((backCheckTag != null))
            {
                this.backCheckLeftVA = XmlHelper.AttributeNullableDouble(backCheckTag, "LeftVA", null);
                this.backCheckRightVA = XmlHelper.AttributeNullableDouble(backCheckTag, "RightVA", null);
                this.BackCheckBtnHeight = XmlHelper.AttributeNullableDouble(backCheckTag, "Height", null);
                this.backCheckSD = XmlHelper.AttributeNullableDouble(backCheckTag, "BackCheckSD", null);
            }
            XmlNode measurements = xn.SelectSingleNode("Measurements");
            // Cleared first so that a reload does not add to old entries. Only the first child of
            // Measurements is loaded.
            this.stationMeasurements.MeasureMents.Clear();
            if ((measurements != null) 
                        && measurements.ChildNodes.Count > 0)
                stationMeasurements.FromXml(measurements.ChildNodes[0]);            
        }
        
        /// <summary>
        /// Writes the same element and attribute names that ReadXML reads, with the base job nested
        /// inside this element. Nullable doubles go through ToString, which gives an empty string
        /// for null and formats numbers in the current culture. setupPeg must be non-null here, and
        /// it is assigned only by ReadXML or the SetupPeg setter.
        /// </summary>
        public override void WriteXML(XmlWriter xw)
        {
            xw.WriteStartElement(XmlNodeName);
            xw.WriteAttributeString("RoofHeight", this.roofHeight.ToString());
            base.WriteXML(xw);
            this.newPeg.WriteXML(xw, "NewPeg");
            this.setupPeg.WriteXML(xw, "Setup");
            if ((this.backsightPeg != null))
            {
                this.backsightPeg.WriteXML(xw, "Backsight");
            }
            xw.WriteStartElement("Button_1");
            xw.WriteAttributeString("LeftVA", this.button1LeftVA.ToString());
            xw.WriteAttributeString("RightVA", this.button1RightVA.ToString());
            xw.WriteEndElement();
            xw.WriteStartElement("Arc1");
            xw.WriteAttributeString("LeftToBack", this.arc1LeftToBack.ToString());
            xw.WriteAttributeString("LeftToNew", this.arc1LeftToNew.ToString());
            xw.WriteAttributeString("RightToBack", this.arc1RightToBack.ToString());
            xw.WriteAttributeString("RightToNew", this.arc1RightToNew.ToString());
            xw.WriteAttributeString("SecondLeftToBack", this.arc2LeftToBack.ToString());
            xw.WriteAttributeString("SecondLeftToNew", this.arc2LeftToNew.ToString());
            xw.WriteAttributeString("SecondRightToBack", this.arc2RightToBack.ToString());
            xw.WriteAttributeString("SecondRightToNew", this.arc2RightToNew.ToString());
            xw.WriteEndElement();
            xw.WriteStartElement("NewToSetup");
            xw.WriteAttributeString("BobHeight", this.setupToNewBobHt.ToString());
            xw.WriteAttributeString("InstrumentHeight", this.setupToNewInstHt.ToString());
            xw.WriteAttributeString("SetupToNewSD", this.setupToNewSD.ToString());
            xw.WriteEndElement();
            xw.WriteStartElement("BackCheck");
            xw.WriteAttributeString("LeftVA", this.backCheckLeftVA.ToString());
            xw.WriteAttributeString("RightVA", this.backCheckRightVA.ToString());
            xw.WriteAttributeString("Height", BackCheckBtnHeight.ToString());
            xw.WriteAttributeString("BackCheckSD", this.backCheckSD.ToString());
            xw.WriteEndElement();
            // stationMeasurements writes its content inside this element, and ReadXML reads back
            // only the first child.
            xw.WriteStartElement("Measurements");
            stationMeasurements.ToXml(xw);
            xw.WriteEndElement();
            xw.WriteEndElement();
        }
        
        /// <summary>
        /// Starts from BoundingBox.Null and adds the setup location, the backsight location and,
        /// when it can be computed, the new peg location. Null pegs are skipped.
        /// </summary>
        public BoundingBox Bounds
        {
            get {
                BoundingBox res = BoundingBox.Null;
                if ((this.SetupPeg != null))
                {
                    res.UnionWithSPoint3D(SetupPeg.Location);
                }
                if ((this.BackSightPeg != null))
                {
                    res.UnionWithSPoint3D(this.BackSightPeg.Location);
                }
                SPoint3D? val = this.NewPegLocation;
                if ((val != null))
                {
                    res.UnionWithSPoint3D(val.Value);
                }
                return res;
            }
        }
        
        /// <summary>
        /// Corrected HD divided by the change in grade elevation from SetupPeg to NewPeg, which is
        /// run per unit of rise. Example: HD 50 and a rise of 2 give 25. A zero rise returns 0.
        /// Both pegs are read without null checks.
        /// </summary>
        public double? GradeSlope
        {
            get {
                double? delta = null;
                double? ngElev = this.NewPeg.GradeElevation;
                double? sgElev = this.SetupPeg.GradeElevation;
                delta = (ngElev - sgElev);        
                double? hd = this.SetupToNewHDCorrected;
                if (((delta == null) 
                            || (hd == null)))
                {
                    return null;
                }
                if (delta == 0)
                {
                    return 0;
                }
                if ((hd == null))
                {
                    return null;
                }
                return (hd / delta);
            }
        }
        
        /// <summary>
        /// Arc tangent of rise over corrected HD, converted from radians to degrees for the Angle
        /// render type. A zero HD returns 0.
        /// </summary>
        [TemplateFiller(RenderType=RenderType.Angle)]
        public double? GradeDegrees
        {
            get {
                double? delta = null;
                double? ngElev = NewPeg.GradeElevation;
                double? sgElev = SetupPeg.GradeElevation;
                delta = (ngElev - sgElev);
                double? hd = SetupToNewHDCorrected;
                if (((delta == null) 
                            || (hd == null)))
                {
                    return null;
                }
                if ((hd == 0))
                {
                    return 0;
                }
                // Example: a rise of 2 over an HD of 50 gives atan(0.04), about 2.29 degrees.
                return (Math.Atan(((double)(delta.Value / hd.Value))) * 180 / Math.PI);
            }
        }
        
        /// <summary>
        /// Rise between the two pegs' grade elevations, the same delta that GradeSlope and
        /// GradeDegrees use. The result is null if either elevation is missing.
        /// </summary>
        public double? GradeOffset
        {
            get {
                double? ngElev = this.NewPeg.GradeElevation;
                double? sgElev = this.SetupPeg.GradeElevation;
                if (((ngElev == null) 
                            || (sgElev == null)))
                {
                    return null;
                }
                return (ngElev - sgElev);
            }
        }

        /// <summary>
        /// Exposes the same object that ReadXML fills and WriteXML writes, so setting it replaces
        /// what gets serialized.
        /// </summary>
        public StationMeasurements Readings
        {
            get { return stationMeasurements; }
            set { stationMeasurements = value; }
        }
    }
}
