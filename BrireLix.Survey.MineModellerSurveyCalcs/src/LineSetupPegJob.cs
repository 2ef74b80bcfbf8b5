/*
 * Checks a total-station setup against known pegs. The stored left and right backsight vertical
 * readings, slope distance, button height and instrument height are reduced to a horizontal
 * distance and an elevation for the backsight. These are then compared with the distance and
 * height taken from the backsight and setup pegs' own coordinates. Every derived value is
 * recomputed on each property read from nullable raw fields, so a missing input makes the
 * dependent results null rather than throwing. Properties marked TemplateFiller feed the printed
 * report, and PegListPrintout adds the polar peg list as text. ReadXML and WriteXML move the raw
 * fields, both pegs and the list to and from a LineSetupPegJob element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using BrireLix.Survey.TemplateManager;
using BrireLix.Spatial;
using System.Text;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    public class LineSetupPegJob : SurveyJob
    {
        #region Constants

        /// <summary>
        /// The name of this job as expected by the template manager. Must be unique.
        /// </summary>
        public static readonly string JobTypeName = "LineSetupPegJob";
        /// <summary>
        /// The TemplateManager template file that this class can print.
        /// </summary>
        public static readonly string TemplateName = "LineSetupPeg.xml";
        /// <summary>
        /// The rootnode for the xml of this class that the TemplateManager expects.
        /// </summary>
        public static readonly string XmlNodeName = "LineSetupPegJob";

        #endregion


        #region Job Fields

        // Persistent fields:
        private Peg backSight;
        private Peg setupPeg;
        /// <summary>
        /// The SetupPeg setter pushes the new setup peg only into the items present at the moment
        /// of assignment; items added afterwards are not updated by it.
        /// </summary>
        private PolarPegItemList points = new PolarPegItemList();
        /// <summary>
        /// Raw backsight observations, each null until set or loaded; every derived check below
        /// returns null while a value it needs is null.
        /// </summary>
        private double? backLeft;
        private double? backRight;
        private double? backSD;
        private double? backBtnHeight;
        private double? instrumentHeight;
        
        #endregion

        #region BackSight Calculations

        /// <summary>
        /// Survey peg of the backsight measurements.
        /// </summary>
        [TemplateFiller]
        public Peg BackSightPeg { get { return backSight; } set { backSight = value; } }
        /// <summary>
        /// Survey peg of the location where the total station measured the backsight.
        /// </summary>
        [TemplateFiller]
        public Peg SetupPeg { get { return setupPeg; } set { setupPeg = value; foreach (var item in points) item.SetupPeg = setupPeg; } }
        /// <summary>
        /// List of side measurements.
        /// </summary>
        public PolarPegItemList List { get { return points; } }

        /// <summary>
        /// The horizontal distance between the measured backsight and the total station position. Output in 3 decimals.
        /// </summary>
        [TemplateFiller(Decimals = 3, RenderType = RenderType.Decimal)]
        public double? BackCheckDBHD { get { return (backSight == null || setupPeg == null) ? (double?)null : (BackSightPeg.Location.Project() - SetupPeg.Location.Project()).Length(); } }
        /// <summary>
        /// The survey grid height of the backsight measurements. Output in 3 decimals.
        /// </summary>
        [TemplateFiller(Decimals = 3, RenderType = RenderType.Decimal)]
        public double? BackCheckDBElevation { get { return (backSight == null) ? (double?)null : BackSightPeg.Location.Z; } }
  
        /// <summary>
        /// Corrects an angle to ensure it is between 0 and 360.  Any negative angles are translated into a positive angle and any angle over 360 are translated to a positive angle less than 360.
        /// </summary>
        /// <param name="angle">Angle to correct</param>
        /// <returns>Value corrected to 0 - 360.</returns>
        private double? correctVerticalAngle(double? angle)
        {
            // Comparisons with a null angle are false, so null passes through both loops and comes
            // back null. Results fall in 0 to 360 inclusive: -30 becomes 330, 725 becomes 5, and
            // exactly 360 is left as 360.
            while (angle < 0)
            {
                angle += 360;
            }

            while (angle > 360)
            {
                angle -= 360;
            }

            return angle;
        }

        /// <summary>
        ///  Corrects an angle to ensure it is between -180 and 180. Any negative angles below -180 are translated to a positive angle, any positive angles greater than 180 are translated to a negative angle.
        /// </summary>
        /// <param name="angle"></param>
        /// <returns></returns>
        private double? correctHorizontalAngle(double? angle)
        {
            // Same pattern for -180 to 180 inclusive: 270 becomes -90 and -200 becomes 160; null
            // passes through unchanged.
            while (angle > 180)
            {
                angle -= 360;
            }

            while (angle < -180)
            {
                angle += 360;
            }
            return angle;
        }
        /// <summary>
        /// The left backsight vertical angle. Output in 0 decimals.
        /// </summary>
        [TemplateFiller(RenderType = RenderType.Degrees)]
        public double? BackCheckLeftVA { get { return backLeft; } set { backLeft = value; } }
        /// <summary>
        /// The right backsight vertical angle. Output in 0 decimals.
        /// </summary>
        [TemplateFiller(RenderType = RenderType.Degrees)]
        public double? BackCheckRightVA { get { return backRight; } set { backRight = value; } }
        /// <summary>
        /// The mean of the left and right backsights. Output in 0 decimals.
        /// </summary>
        [TemplateFiller(RenderType = RenderType.Degrees)]
        public double? BackCheckMeanVA
        {
            get
            {
                // Each reading is turned into an angle from horizontal: the left reading is
                // subtracted from 90 and the right is added to 90, then both are wrapped to 0-360.
                // Readings of 85 and 275 both give 5.
                double? vertAngle = 90.0 - BackCheckLeftVA;

                double? leftVertAngle = correctVerticalAngle(vertAngle);

                vertAngle = 90.0 + BackCheckRightVA;

                double? rightVertAngle = correctVerticalAngle(vertAngle);

                // The sum is wrapped to -180..180 before halving, so two small negative angles
                // stored near 360 still average correctly: readings 95 and 265 give 355 and 355,
                // the sum 710 wraps to -10 and the mean is -5. A null reading makes the mean null
                // through lifted arithmetic.
                double? meanVertAngle = correctHorizontalAngle(leftVertAngle + rightVertAngle);

                double divisor = 2.0;

                return meanVertAngle / divisor;
            }
        }
        /// <summary>
        /// The slope distance to the backsight. Output in 3 decimals.
        /// </summary>
        [TemplateFiller(Decimals = 3, RenderType = RenderType.Decimal)]
        public double? BackCheckSD { get { return backSD; } set { backSD = value; } }
        /// <summary>
        /// The horizontal distance to the backsight. Output in 3 decimals.
        /// </summary>
        [TemplateFiller(Decimals = 3, RenderType = RenderType.Decimal)]
        public double? BackCheckHD
        {
            get
            {
                // Horizontal distance is slope distance times the cosine of the mean vertical
                // angle, converted from degrees to radians; 100.000 at 5° gives 99.619. Null if
                // either input is missing.
                double? bcv = BackCheckMeanVA;
                if (!bcv.HasValue) return null;
                var cv = Math.Cos((double)bcv.Value / 180.0 * Math.PI);
                var sd = BackCheckSD;
                if (!sd.HasValue) return null;
                return sd * cv;
            }
        }


        /// <summary>
        /// Elevation handed to the sea-level correction: the setup peg's Z when a setup peg exists,
        /// otherwise the backsight peg's Z, otherwise 0.0.
        /// </summary>
        private double backsightSetupPegElev() 
        {
            if (SetupPeg != null)
            {
                return SetupPeg.Z;
            }

            if (BackSightPeg != null)
            {
                return BackSightPeg.Z;
            }
            
            return 0.0;
        }

        /// <summary>
        /// The horizontal distance to the backsight corrected for sea level. Output in 3 decimals.
        /// </summary>
        [TemplateFiller(Decimals = 3, RenderType = RenderType.Decimal)]
        public double? BackCheckHDCorrected
        {
            get
            {
                // Null only when BackCheckHD is null; the elevation never makes it null, because
                // backsightSetupPegElev falls back to 0.0.
                var bh = BackCheckHD; // Reduce to sea level:
                var cf = Corrections.SeaLevelCorrectionFactor(backsightSetupPegElev());
                if (!bh.HasValue) return null;
                return bh * cf;
            }
        }
        /// <summary>
        /// The button height of the backsight measurement.
        /// </summary>
        public double? BackCheckBtnHeight { get { return backBtnHeight; } set { backBtnHeight = value; } }
        /// <summary>
        /// The height of the instrument above the setup peg. Output in 3 decimals.
        /// </summary>
        [TemplateFiller(Decimals = 3, RenderType = RenderType.Decimal)]
        public double? InstrumentHeight { get { return instrumentHeight; } set { instrumentHeight = value; } }
        /// <summary>
        /// The elevation of the backsight peg. Output in 3 decimals.
        /// </summary>
        [TemplateFiller(Decimals = 3, RenderType = RenderType.Decimal)]
        public double? BackCheckElevation
        {
            get
            {
                // Backsight elevation is setup peg Z plus sin(mean vertical angle) times slope
                // distance, plus button height, plus instrument height. Each step passes null on,
                // so a missing angle, setup peg, slope distance, button height or instrument
                // height gives null. Example: Z 100.000 with 5° and a 100.000 slope gives a rise
                // of 8.716; adding 1.500 and 1.600 gives 111.816.
                double? myvert = BackCheckMeanVA;
                if (!myvert.HasValue) return null;

                if (setupPeg == null) return null;

                var z1 = setupPeg.Location.Z;
                var sin = Math.Sin((double)myvert.Value / 180.0 * Math.PI);
                var sd = BackCheckSD;

                var dZ = sd == null ? null : sin * sd;
                var z2 = dZ == null ? null : z1 + dZ;
                var z3 = z2 == null || backBtnHeight == null ? null : z2 + backBtnHeight;
                var z = z3;

                var z4 = z == null || InstrumentHeight == null ? null : z + InstrumentHeight;

                return z4;
            }

        }
        /// <summary>
        /// The difference in backsight elevation. Output in 3 decimals.
        /// </summary>
        [TemplateFiller(Decimals = 3, RenderType = RenderType.Decimal)]
        public double? BackCheckElevationDelta { get { var r1 = BackCheckDBElevation; var r2 = BackCheckElevation; return (r1 != null && r2 != null) ? r1 - r2 : null; } }
        /// <summary>
        /// The difference in the horizontal distance to the backsight. Output in 3 decimals.
        /// </summary>
        [TemplateFiller(Decimals = 3, RenderType = RenderType.Decimal)]
        public double? BackCheckHDDelta { get { var r1 = BackCheckDBHD; var r2 = BackCheckHDCorrected; return (r1 != null && r2 != null) ? r1 - r2 : null; } }
        #endregion

        /// <summary>
        /// The setup peg points listing as a peg report.
        /// </summary>
        [TemplateFiller]
        public string PegListPrintout
        {
            get
            {
                // Builds the header, one line break, then the points with line breaks only between
                // them. There is no trailing line break, and an empty list yields just the header
                // and one line break. Header and rows share the same label width.
                var labelWidth = 14;
                var sb = new StringBuilder();
                sb.Append(PolarPegItem.GetPrintOutHeaderString(labelWidth));
                sb.Append(Environment.NewLine);
                for (int i = 0; i < points.Count; i++)
                {
                    if (i > 0) sb.Append(Environment.NewLine);
                    sb.Append(points[i].GetPrintOutString(labelWidth));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Loads the Xml structure into this job.
        /// </summary>
        /// <param name="doc">Xml structure to read from.</param>
        /// <returns>An instance of this class that was serialized by the Xml.</returns>
        public static LineSetupPegJob FromXml(XmlDocument doc)
        {
            // Reads from the document's root element, which ReadXML expects to be the
            // LineSetupPegJob node.
            var res = new LineSetupPegJob();
            res.ReadXML(doc.DocumentElement);
            return res;
        }

        #region Xml Loading / saving functions
        /// <summary>
        /// Override function to read the Xml data to this class instance
        /// </summary>
        /// <param name="xn">Xml node to read from. Should be rooted with the XmlNodeName (LineSetupPegJob).</param>
        public override void ReadXML(XmlNode xn)
        {
            // Read base class parameters:
            var baseNode = xn.SelectSingleNode(SurveyJob.XmlNodeName);
            // The Base child is optional; without it the base class keeps its current values.
            if (baseNode != null) base.ReadXML(baseNode);

            // Read the peg:
            setupPeg = new Peg();
            // The new Peg assigned above is kept with its default contents when there is no
            // SetupPeg node. The field is set directly, so unlike the SetupPeg setter this does
            // not touch the point items.
            var pegNode = xn.SelectSingleNode("SetupPeg");
            if (pegNode != null) setupPeg.ReadXML(pegNode);

            // Read the backsight:
            backSight = new Peg();
            // As with the setup peg, a missing Backsight node leaves a new default Peg rather than
            // null.
            var bsnode = xn.SelectSingleNode("Backsight");
            if (bsnode != null) backSight.ReadXML(bsnode);

            // Read all the backsight data:
            var blnode = xn.SelectSingleNode("BackSightData");
            // Without a BackSightData node the five observation fields keep their current values.
            // With one, each attribute is read with null as its default.
            if (blnode != null)
            {
                backLeft = XmlHelper.AttributeNullableDouble(blnode, "BackLeft", null);
                backRight = XmlHelper.AttributeNullableDouble(blnode, "BackRight", null);
                backBtnHeight = XmlHelper.AttributeNullableDouble(blnode, "BackBtnHeight", null);
                backSD = XmlHelper.AttributeNullableDouble(blnode, "BackSD", null);
                instrumentHeight = XmlHelper.AttributeNullableDouble(blnode, "InstrHeight", null);
            }

            // Read the points from the list:
            var pntNodes = xn.SelectNodes("PolarItem");
            // Clearing first makes a load into an existing job replace its points. Items are added
            // in document order, which is the order PegListPrintout prints them.
            points.Clear();
            foreach (XmlNode pn in pntNodes)
            {
                var pp = new PolarPegItem();
                pp.ReadXML(pn);
                points.Add(pp);
            }
        }

        /// <summary>
        /// Writes an Xml node using XmlWriter sent into this function.
        /// </summary>
        /// <param name="xw">XmlWriter to write the Xml node to. Note this function writes to to the current node position.</param>
        public override void WriteXML(XmlWriter xw)
        {
            // Everything is written inside one LineSetupPegJob element. Both pegs are dereferenced
            // below, so they must be non-null; a load through ReadXML always leaves them set.
            xw.WriteStartElement(XmlNodeName);

            // Write base class parameters:
            base.WriteXML(xw);

            // Write the peg:
            setupPeg.WriteXML(xw, "SetupPeg");
            backSight.WriteXML (xw, "Backsight");

            xw.WriteStartElement("BackSightData");

            // A null field writes an empty attribute value, because Nullable<T>.ToString returns
            // an empty string when there is no value.
            xw.WriteAttributeString("BackLeft", backLeft.ToString());
            xw.WriteAttributeString("BackRight", backRight.ToString());
            xw.WriteAttributeString("BackBtnHeight", backBtnHeight.ToString());
            xw.WriteAttributeString("BackSD", backSD.ToString());
            xw.WriteAttributeString("InstrHeight", instrumentHeight.ToString());

            xw.WriteEndElement();

            // Point items sit directly under the job element after BackSightData, where ReadXML's
            // PolarItem lookup finds them.
            foreach (var pp in points)
                pp.WriteXML(xw);

            xw.WriteEndElement();
        }
        #endregion

        /// <summary>
        /// Gets the coordinate bounding box for the setup peg job.
        /// </summary>
        public BoundingBox Bounds
        {
            get
            {
                // Covers only the point items; the setup and backsight pegs are not included, and
                // an empty list returns BoundingBox.Null.
                var res = BoundingBox.Null;
                foreach (var pp in points) res.UnionWithBox(pp.Bounds);
                return res;
            }
        }

    }
}
