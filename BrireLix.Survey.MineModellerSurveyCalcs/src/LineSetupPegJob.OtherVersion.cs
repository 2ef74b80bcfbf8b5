/*
 * Holds the inputs of a line setup check against a backsight peg and a setup peg, derives
 * back-check results from them, and reads and writes them as XML. The stored pegs give the
 * expected horizontal distance and elevation. The left and right vertical angles, slope distance,
 * button height and instrument height give the measured ones, and the delta properties subtract
 * measured from expected. Each derived property is recomputed on every read from the current
 * fields and returns null when an input it needs is missing. The setup peg is also pushed into
 * each PolarPegItem in the list, and the list feeds the printout and the bounding box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using BrireLix.Survey.TemplateManager;
using BrireLix.Survey;
using BrireLix.Spatial;


namespace BrireLix.Survey.MineModellerSurveyCalcs
{

    public class LineSetupPegJob : SurveyJob
    {
        /// <summary>
        /// Job type, template and XML element names; XmlNodeName is the element that WriteXML opens
        /// around the whole job.
        /// </summary>
        public static readonly string JobTypeName = "LineSetupPegJob";
        public static readonly string TemplateName = "LineSetupPegJobTemplate";
        public static readonly string XmlNodeName = "LineSetupPegJob";



        // Input parameters
        // Back sight Peg. Combined with the Setup Peg we get the expected
        // horizontal distance to the backsight peg.
        // Setup Peg, Usually the backsight survey peg itself or close to it.
        // After entering the Backsight peg and Setup Peg we make a note of the deviaion distance and the corrected elevation. We can
        // then measure the same points with the total station as it is setup where we intend to orient. 


        private Peg backSightPeg;
        [TemplateFiller()]
        public Peg BackSightPeg
        {
            get { return backSightPeg; }
            set { backSightPeg = value; }
        }

        private Peg setupPeg;
        [TemplateFiller()]
        public Peg SetupPeg
        {
            get { return setupPeg; }
            set
            {
                // Each item in the list keeps its own reference to the setup peg, so replacing the
                // peg here updates every existing item. Items added later are not updated by this
                // setter.
                setupPeg = value;
                // Re-do bearings for all the peg items to ensure they are right.
                foreach (PolarPegItem p in this.list)
                {
                    p.SetupPeg = setupPeg;
                }
            }
        }

        /// <summary>
        /// Created once and never replaced; ReadXML clears and refills this same instance.
        /// </summary>
        private PolarPegItemList list = new PolarPegItemList();
        public PolarPegItemList List { get { return list; } }



        /// <summary>
        /// Expected horizontal distance from the setup peg to the backsight peg, using the distance
        /// between the two pegs' projected locations. It is null until both pegs are set.
        /// </summary>
        [TemplateFiller(Decimals = 3, RenderType = RenderType.Metric)]
        public double? BackCheckDBHD
        {
            get
            {
                if (backSightPeg == null || setupPeg == null) { return null; }
                else { return (backSightPeg.Location.Project() - setupPeg.Location.Project()).Length(); }
            }
        }

        [TemplateFiller(Decimals = 3, RenderType = RenderType.Metric)]
        public double? BackCheckDBElevation
        {
            get
            {
                if (backSightPeg == null) { return null; }
                else { return backSightPeg.Location.Z; }
            }
        }



        /// <summary>
        /// Values below 0 or above 360 are wrapped back in steps of 360, and 360 itself is kept. A
        /// null input fails both comparisons and is returned as null.
        /// </summary>
        private double? NormalizeAngle(double? angle)
        {
            while (angle < 0) { angle += 360; }
            while (angle > 360) { angle -= 360; }
            return angle;
        }

        /// <summary>
        /// Wraps into the range -180 to 180 with both ends kept. This lets the sum of the two
        /// reduced angles in BackCheckMeanVA be halved without a wrap-around jump.
        /// </summary>
        private double? NormalizeSignedAngle(double? angle)
        {
            while (angle > 180) { angle -= 360; }
            while (angle < -180) { angle += 360; }
            return angle;
        }





        private double? backCheckLeftVA = null;
        [TemplateFiller(RenderType = RenderType.Angle)]
        public double? BackCheckLeftVA
        {
            get { return backCheckLeftVA; }
            set { backCheckLeftVA = value; }
        }

        private double? backCheckRightVA = null;
        [TemplateFiller(RenderType = RenderType.Angle)]
        public double? BackCheckRightVA
        {
            get { return backCheckRightVA; }
            set { backCheckRightVA = value; }
        }



        /// <summary>
        /// Each face reading is reduced against 90 and the two are averaged. Example: left 85 and
        /// right 275 give v1 = 5 and v2 = 365, which wraps to 5, so v3 = 10 and the mean is 5
        /// degrees. If either reading is null, the lifted arithmetic makes the result null.
        /// </summary>
        [TemplateFiller(RenderType = RenderType.Angle)]
        public double? BackCheckMeanVA
        {
            get
            {
                var hftva = 90.0;
                var v1 = NormalizeAngle(hftva - backCheckLeftVA);
                var v2 = NormalizeAngle(hftva + backCheckRightVA);
                var v3 = NormalizeSignedAngle(v1 + v2);
                var val = v3 / 2.0;
                return val;
            }
        }



        private double? backCheckSD;
        [TemplateFiller(Decimals = 3, RenderType = RenderType.Metric)]
        public double? BackCheckSD
        {
            get { return backCheckSD; }
            set { backCheckSD = value; }
        }

        /// <summary>
        /// Horizontal component of the slope distance, SD times cos(mean VA). Example: SD 20 at 5
        /// degrees gives about 19.924.
        /// </summary>
        [TemplateFiller(Decimals = 3, RenderType = RenderType.Metric)]
        public double? BackCheckHD
        {
            get
            {
                var va = BackCheckMeanVA;
                if (!va.HasValue) { return null; }
                double angle = (double)va.Value;
                double radAngle = angle * Math.PI / 180;
                var sdv = this.backCheckSD;
                if (!sdv.HasValue) { return null; }
                return Math.Cos(radAngle) * sdv.Value;
            }
        }

        /// <summary>
        /// Setup peg elevation for the sea level correction. It falls back to the backsight peg's
        /// Z, and then to 0 when neither peg is set.
        /// </summary>
        private double GetSetupPegElevation()
        {
            if (setupPeg != null) { return this.SetupPeg.Z; }
            if (backSightPeg != null) { return backSightPeg.Z; }
            return 0.0;
        }

        /// <summary>
        /// Scales the horizontal distance by the sea level factor for the setup elevation, so it
        /// can be compared with BackCheckDBHD in BackCheckHDDelta.
        /// </summary>
        [TemplateFiller(Decimals = 3, RenderType = RenderType.Metric)]
        public double? BackCheckHDCorrected
        {
            get
            {
                var hdv = BackCheckHD;
                double factor = Corrections.SeaLevelCorrectionFactor(GetSetupPegElevation());
                if (!hdv.HasValue) { return null; }
                return (hdv * factor);
            }
        }

        private double? backCheckBtnHeight;

        public double? BackCheckBtnHeight
        {
            get { return backCheckBtnHeight; }
            set { backCheckBtnHeight = value; }
        }

        private double? instrumentHeight;
        [TemplateFiller(Decimals = 3, RenderType = RenderType.Metric)]
        public double? InstrumentHeight
        {
            get { return instrumentHeight; }
            set { instrumentHeight = value; }
        }

        /// <summary>
        /// Setup Z plus SD times sin(mean VA), plus button height, plus instrument height. Example:
        /// Z 100, 5 degrees, SD 20, button 0.1 and instrument 1.5 give about 103.343. A null slope
        /// distance, button height or instrument height makes the result null through lifted
        /// arithmetic.
        /// </summary>
        [TemplateFiller(Decimals = 3, RenderType = RenderType.Metric)]
        public double? BackCheckElevation
        {
            get
            {
                if (BackCheckMeanVA == null) { return null; }
                if (this.SetupPeg == null) { return null; }
                var setupElevation = this.SetupPeg.Location.Z;
                var va = (double)BackCheckMeanVA;
                double rad = va * Math.PI / 180.0;
                double sinVa = Math.Sin(rad);
                var sdv = this.backCheckSD;
                var deltaZv = (sinVa * sdv);
                var sde = (setupElevation + deltaZv);
                var bbh = this.BackCheckBtnHeight;
                var bspLoc = sde + bbh;
                var ih = InstrumentHeight;
                var re = bspLoc + ih;
                return re;


            }
        }


        /// <summary>
        /// Database elevation minus the measured back-check elevation, so a positive value means
        /// the measured elevation is lower.
        /// </summary>
        [TemplateFiller(Decimals = 3, RenderType = RenderType.Metric)]
        public double? BackCheckElevationDelta
        {
            get
            {
                double? deviationElev = this.BackCheckDBElevation;
                double? bc = this.BackCheckElevation;
                if (deviationElev == null || bc == null) { return null; }
                return deviationElev - bc;

            }
        }

        /// <summary>
        /// Expected horizontal distance minus the sea-level-corrected measured one. It is null when
        /// either is null.
        /// </summary>
        [TemplateFiller(Decimals = 3, RenderType = RenderType.Metric)]
        public double? BackCheckHDDelta
        {
            get
            {
                var bch = this.BackCheckDBHD;
                var bchc = this.BackCheckHDCorrected;
                if (bch == null || bchc == null) { return null; }
                return bch - bchc;
            }
        }

        /// <summary>
        /// The header comes first, then one line per item at a column width of 14, with newlines
        /// only between lines, so there is no trailing newline. An empty list gives the header and
        /// a single newline.
        /// </summary>
        [TemplateFiller()]
        public string PegListPrintout
        {
            get
            {
                int width = 14;
                StringBuilder sb = new StringBuilder();
                sb.Append(PolarPegItem.GetPrintOutHeaderString(width));
                sb.Append(Environment.NewLine);
                for (int i = 0; i < list.Count; i++)
                {
                    if (i > 0) { sb.Append(Environment.NewLine); }
                    sb.Append(list[i].GetPrintOutString(width));
                }
                return sb.ToString();
            }
        }




        /// <summary>
        /// Parsing starts from the document's root element, which is expected to be the
        /// LineSetupPegJob element.
        /// </summary>
        public static LineSetupPegJob FromXml(XmlDocument doc)
        {
            LineSetupPegJob job = new LineSetupPegJob();
            job.ReadXML(doc.DocumentElement);
            return job;
        }

        /// <summary>
        /// The fields are assigned directly, so the SetupPeg setter's loop over the list does not
        /// run while reading.
        /// </summary>
        public override void ReadXML(XmlNode xn)
        {
            var jobNode = xn.SelectSingleNode("Job");
            if (jobNode != null) { base.ReadXML(jobNode); }

            // Both pegs are always replaced with new instances, even when their element is
            // missing. This leaves them non-null afterwards, which WriteXML depends on.
            setupPeg = new Peg();
            XmlNode setupPegNode = xn.SelectSingleNode("SetupPeg");
            if (setupPegNode != null) { setupPeg.ReadXML(setupPegNode); }



            backSightPeg = new Peg();
            XmlNode backSightPegNode = xn.SelectSingleNode("BackSightPeg");
            if (backSightPegNode != null) { backSightPeg.ReadXML(backSightPegNode); }

            // When the BackCheckInputs element is absent, the back-check inputs keep their
            // previous values rather than being reset.
            var backCheckInputsNode = xn.SelectSingleNode("BackCheckInputs");
            if (backCheckInputsNode != null)
            {
                backCheckLeftVA = XmlHelper.AttributeNullableDouble(backCheckInputsNode, "LeftVA", null);
                backCheckRightVA = XmlHelper.AttributeNullableDouble(backCheckInputsNode, "RightVA", null);
                backCheckBtnHeight = XmlHelper.AttributeNullableDouble(backCheckInputsNode, "BtnHeight", null);
                backCheckSD = XmlHelper.AttributeNullableDouble(backCheckInputsNode, "SD", null);
                instrumentHeight = XmlHelper.AttributeNullableDouble(backCheckInputsNode, "InstHeight", null);
            }

            XmlNodeList nodes = xn.SelectNodes("LineSetupPegJobItem");
            // Cleared before reading so that loading into an existing job replaces the items
            // instead of appending to them.
            list.Clear();
            foreach (XmlNode n in nodes)
            {
                PolarPegItem item = new PolarPegItem();
                item.ReadXML(n);
                list.Add(item);
            }
        }




        /// <summary>
        /// Both pegs must be non-null before writing, since their WriteXML is called
        /// unconditionally.
        /// </summary>
        public override void WriteXML(XmlWriter xw)
        {
            xw.WriteStartElement(XmlNodeName);
            base.WriteXML(xw);

            setupPeg.WriteXML(xw, "SetupPeg");
            backSightPeg.WriteXML(xw, "BackSightPeg");
            xw.WriteStartElement("BackCheckInputs");
            // A null value's ToString is an empty string, so unset inputs are written as empty
            // attributes.
            xw.WriteAttributeString("LeftVA", this.backCheckLeftVA.ToString());
            xw.WriteAttributeString("RightVA", this.backCheckRightVA.ToString());
            xw.WriteAttributeString("BtnHeight", this.backCheckBtnHeight.ToString());
            xw.WriteAttributeString("SD", this.backCheckSD.ToString());
            xw.WriteAttributeString("InstHeight", this.instrumentHeight.ToString());
            xw.WriteEndElement();

            foreach (PolarPegItem item in list) { item.WriteXML(xw); }

            xw.WriteEndElement();
        }



        /// <summary>
        /// Starts from BoundingBox.Null and unions each item's bounds, so an empty list returns
        /// BoundingBox.Null.
        /// </summary>
        public BoundingBox Bounds
        {
            get
            {
                var box = BoundingBox.Null;
                foreach (PolarPegItem item in this.List)
                {
                    box.UnionWithBox(item.Bounds);
                }
                return box;
            }
        }
    }
}
