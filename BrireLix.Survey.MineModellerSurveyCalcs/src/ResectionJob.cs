/*
 * Locates a free-standing instrument from horizontal angles, vertical angles and distances
 * measured to two, three or four known pegs, together with prism heights and the instrument
 * height. NaN decides how many pegs take part: pegs 3 and 4 start with NaN coordinates. Calculate
 * and Bounds test only the X of peg 3 and then of peg 4 to choose the two-, three- or four-peg
 * path. Set the peg coordinates and observations first, then call Calculate or AllWithinTolerance
 * to fill NewPeg. ReadXML looks up exactly the element and attribute names that WriteXML emits, so
 * a saved job reads back into the same shape.
 */
using System;
using System.Xml;
using System.Runtime.CompilerServices;
using BrireLix.Spatial;
using BrireLix.Survey.TemplateManager;


namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    public class ResectionJob : SurveyJob
    {
        public const String TemplateName = "FreeStationResection";
        public const String JobTypeName = "FreeStation Resection";

        private ErrorTolerances tolerances;
        private String tolerenceMessage;

        /// <summary>
        /// NaN marks an observation that has not been entered. ReadXML overwrites these fields only
        /// when the matching group element exists.
        /// </summary>
        private double distanceToPeg1 = Double.NaN;
        private double distanceToPeg2 = Double.NaN;
        private double distanceToPeg3 = Double.NaN;
        private double distanceToPeg4 = Double.NaN;

        /// <summary>
        /// Angles are held in degrees and converted to radians only inside Calculate.
        /// </summary>
        private double vaPeg1 = Double.NaN;
        private double vaPeg2 = Double.NaN;
        private double vaPeg3 = Double.NaN;
        private double vaPeg4 = Double.NaN;

        private double haPeg1 = Double.NaN;
        private double haPeg2 = Double.NaN;
        private double haPeg3 = Double.NaN;
        private double haPeg4 = Double.NaN;

        /// <summary>
        /// Prism heights and the instrument height are passed to Resections unchanged.
        /// </summary>
        private double peg1PrismHeight = Double.NaN;
        private double peg2PrismHeight = Double.NaN;
        private double peg3PrismHeight = Double.NaN;
        private double peg4PrismHeight = Double.NaN;
        private double instrumentHeight = Double.NaN;


        /// <summary>
        /// A NaN X on peg 3 or peg 4 is what marks that peg as unused.
        /// </summary>
        private Peg peg1 = new Peg { X = Double.NaN, Y = Double.NaN, Z = Double.NaN };
        private Peg peg2 = new Peg { X = Double.NaN, Y = Double.NaN, Z = Double.NaN };
        private Peg peg3 = new Peg { X = Double.NaN, Y = Double.NaN, Z = Double.NaN };
        private Peg peg4 = new Peg { X = Double.NaN, Y = Double.NaN, Z = Double.NaN };
        /// <summary>
        /// Calculate writes the computed position into this same instance rather than replacing it.
        /// ReadXML, however, does replace it with a fresh Peg.
        /// </summary>
        private Peg newPeg = new Peg();


        public static readonly string XmlNodeName = "SetupResection";
        /// <summary>
        /// Sets Type to the job type name and Description to the XML node name, and gives the job a
        /// default set of tolerances.
        /// </summary>
        public ResectionJob() {
            Type = JobTypeName;
            Description = XmlNodeName;
            tolerances = new ErrorTolerances();
        }
        public ErrorTolerances Tolerances {
            get { return tolerances; }
            set { tolerances = value; }
        }
        public String TolerenceMessage
        {
            get { return tolerenceMessage; }
            set { tolerenceMessage = value; }
        }

        public double DistanceToPeg1
        {
            get { return distanceToPeg1; }
            set { distanceToPeg1 = value; }
        }
        public double DistanceToPeg2
        {
            get { return distanceToPeg2; }
            set { distanceToPeg2 = value; }
        }
        public double DistanceToPeg3
        {
            get { return distanceToPeg3; }
            set { distanceToPeg3 = value; }
        }
        public double DistanceToPeg4
        {
            get { return distanceToPeg4; }
            set { distanceToPeg4 = value; }
        }
        public double VAPeg1
        {
            get { return vaPeg1; }
            set { vaPeg1 = value; }
        }
        public double VAPeg2
        {
            get { return vaPeg2; }
            set { vaPeg2 = value; }
        }
        public double VAPeg3
        {
            get { return vaPeg3; }
            set { vaPeg3 = value; }
        }
        public double VAPeg4
        {
            get { return vaPeg4; }
            set { vaPeg4 = value; }
        }


        public double HAPeg1
        {
            get { return haPeg1; }
            set { haPeg1 = value; }
        }
        public double HAPeg2
        {
            get { return haPeg2; }
            set { haPeg2 = value; }
        }
        public double HAPeg3
        {
            get { return haPeg3; }
            set { haPeg3 = value; }
        }
        public double HAPeg4
        {
            get { return haPeg4; }
            set { haPeg4 = value; }
        }
        public double Peg1PrismHeight
        {
            get { return peg1PrismHeight; }
            set { peg1PrismHeight = value; }
        }
        public double Peg2PrismHeight
        {
            get { return peg2PrismHeight; }
            set { peg2PrismHeight = value; }
        }
        public double Peg3PrismHeight
        {
            get { return peg3PrismHeight; }
            set { peg3PrismHeight = value; }
        }
        public double Peg4PrismHeight
        {
            get { return peg4PrismHeight; }
            set { peg4PrismHeight = value; }
        }

        public double InstrumentHeight
        {
            get { return instrumentHeight; }
            set { instrumentHeight = value; }
        }

        [TemplateFiller]
        public Peg Peg1
        {
            get { return peg1; }
            set { peg1 = value; }
        }

        [TemplateFiller]
        public Peg Peg2
        {
            get { return peg2; }
            set { peg2 = value; }
        }

        [TemplateFiller]
        public Peg Peg3
        {
            get { return peg3; }
            set { peg3 = value; }
        }
        [TemplateFiller]
        public Peg Peg4
        {
            get { return peg4; }
            set { peg4 = value; }
        }
        [TemplateFiller]
        public Peg NewPeg
        {
            get { return newPeg; }
            set { newPeg = value; }
        }


        /// <summary>
        /// Uses the same NaN tests as Calculate, so an unused peg's NaN coordinates never enter the
        /// box. With peg 3 unset, the box holds peg 1, peg 2 and the new peg; with only peg 4 unset
        /// it adds peg 3; otherwise it holds all five. Peg 3 is tested first, so a job with peg 4
        /// set but peg 3 unset still takes the first branch.
        /// </summary>
        public BoundingBox Bounds
        {
            get {
                BoundingBox bounds;
                if(Double.IsNaN(peg3.X))
                {
                  bounds =   new BoundingBox(new SPoint3D[] { new SPoint3D(peg1.X, peg1.Y, peg1.Z), new SPoint3D(peg2.X, peg2.Y, peg2.Z), new SPoint3D(newPeg.X, newPeg.Y, newPeg.Z)
                    });
                }
                else if (Double.IsNaN(peg4.X))
                {
                    bounds = new BoundingBox(new SPoint3D[] { new SPoint3D(peg1.X, peg1.Y, peg1.Z), new SPoint3D(peg2.X, peg2.Y, peg2.Z), new SPoint3D(peg3.X, peg3.Y, peg3.Z), new SPoint3D(newPeg.X, newPeg.Y, newPeg.Z)
                    });
                }
                else
                {
                    bounds = new BoundingBox(new SPoint3D[] { new SPoint3D(peg1.X, peg1.Y, peg1.Z), new SPoint3D(peg2.X, peg2.Y, peg2.Z), new SPoint3D(peg3.X, peg3.Y, peg3.Z), new SPoint3D(peg4.X, peg4.Y, peg4.Z), new SPoint3D(newPeg.X, newPeg.Y, newPeg.Z)
                    });
                }
                return bounds;
            }
        }

        /// <summary>
        /// Runs Calculate, so NewPeg is refreshed as a side effect, then clears TolerenceMessage
        /// and returns true.
        /// </summary>
        public bool AllWithinTolerance() {
            Calculate();

            bool result = true;
            tolerenceMessage = string.Empty;
            return result;
        }

        /// <summary>
        /// Builds the known positions from each peg's SX, SY and Z, and converts every horizontal
        /// and vertical angle from degrees to radians. For each peg in use, it passes the angle
        /// pair, distance and prism height, in peg order, to the Resections overload that matches
        /// the peg count, followed by the instrument height. pegC and pegD are always built, even
        /// from NaN, but each is passed only to the overloads that take it.
        /// </summary>
        public void Calculate()
        {
            SPoint3D pegA = new SPoint3D(peg1.SX, peg1.SY, peg1.Z);
            SPoint3D pegB = new SPoint3D(peg2.SX, peg2.SY, peg2.Z);
            SPoint3D pegC = new SPoint3D(peg3.SX, peg3.SY, peg3.Z);
            SPoint3D pegD = new SPoint3D(peg4.SX, peg4.SY, peg4.Z);
            SPoint3D newPegPosition = new SPoint3D();
            // Only X is tested, so a peg with X set but a NaN Y or Z still counts as in use and is
            // passed on with those NaN values.
            if (Double.IsNaN(peg3.X))
            {
                newPegPosition = Resections.Resection(pegA, pegB,
                    SexagesimalToRadians(haPeg1), SexagesimalToRadians(vaPeg1), distanceToPeg1, peg1PrismHeight,
                    SexagesimalToRadians(haPeg2), SexagesimalToRadians(vaPeg2), distanceToPeg2, peg2PrismHeight,
                instrumentHeight);
            }
            else if (Double.IsNaN(peg4.X))
            {
                newPegPosition = Resections.Resection(pegA, pegB, pegC,
                    SexagesimalToRadians(haPeg1), SexagesimalToRadians(vaPeg1), distanceToPeg1, peg1PrismHeight,
                    SexagesimalToRadians(haPeg2), SexagesimalToRadians(vaPeg2), distanceToPeg2, peg2PrismHeight,
                    SexagesimalToRadians(haPeg3), SexagesimalToRadians(vaPeg3), distanceToPeg3, peg3PrismHeight,
                instrumentHeight);
            }
            else
            {
                newPegPosition = Resections.Resection(pegA, pegB, pegC, pegD,
                    SexagesimalToRadians(haPeg1), SexagesimalToRadians(vaPeg1), distanceToPeg1, peg1PrismHeight,
                    SexagesimalToRadians(haPeg2), SexagesimalToRadians(vaPeg2), distanceToPeg2, peg2PrismHeight,
                    SexagesimalToRadians(haPeg3), SexagesimalToRadians(vaPeg3), distanceToPeg3, peg3PrismHeight,
                    SexagesimalToRadians(haPeg4), SexagesimalToRadians(vaPeg4), distanceToPeg4, peg4PrismHeight,
                instrumentHeight);
            }

            // Copies the result field by field, keeping the existing newPeg instance.
            newPeg.SX = newPegPosition.X;
            newPeg.SY = newPegPosition.Y;
            newPeg.Z = newPegPosition.Z;
        }


        /// <summary>
        /// Treats the input as decimal degrees and multiplies by π/180. For example, 90 gives π/2,
        /// about 1.5708, and 45.5 gives about 0.7941.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double SexagesimalToRadians(double degrees)
        {
            return degrees * Math.PI / 180.0;
        }

        /// <summary>
        /// The document element must be the job element itself, because ReadXML looks for each part
        /// as a direct child of the node it is given.
        /// </summary>
        public static ResectionJob FromXml(XmlDocument doc)
        {
            ResectionJob j = new ResectionJob();
            j.ReadXML(doc.DocumentElement);
            return j;
        }

        /// <summary>
        /// Each peg, including the new one, is reset to NaN before its element is looked up. A
        /// missing Peg3 or Peg4 element therefore leaves that peg unused, and Calculate falls back
        /// to fewer pegs. The observation fields are not reset: if a whole group such as Distances
        /// is absent, the values already on the job stay. When a group is present, each of its
        /// attributes is read with 0.0 passed as the fallback.
        /// </summary>
        public override void ReadXML(XmlNode xn)
        {
            // The base job data is read only when its child element exists.
            XmlNode ss = xn.SelectSingleNode(SurveyJob.XmlNodeName);
            {
                if (ss != null)
                    base.ReadXML(ss);
            }
            XmlNode nps = xn.SelectSingleNode(Peg.XmlNodeName);
            newPeg = new Peg { X = Double.NaN, Y = Double.NaN, Z = Double.NaN };
            if (nps != null)
                newPeg.ReadXML(nps);
            peg1 = new Peg { X = Double.NaN, Y = Double.NaN, Z = Double.NaN };
            XmlNode peg1s = xn.SelectSingleNode("Peg1");
            if (peg1s != null)
                peg1.ReadXML(peg1s);
            peg2 = new Peg { X = Double.NaN, Y = Double.NaN, Z = Double.NaN };
            XmlNode peg2s = xn.SelectSingleNode("Peg2");
            if (peg2s != null)
                peg2.ReadXML(peg2s);
            peg3 = new Peg { X = Double.NaN, Y = Double.NaN, Z = Double.NaN };
            XmlNode peg3s = xn.SelectSingleNode("Peg3");
            if (peg3s != null)
                peg3.ReadXML(peg3s);
            peg4 = new Peg { X = Double.NaN, Y = Double.NaN, Z = Double.NaN };
            XmlNode peg4s = xn.SelectSingleNode("Peg4");
            if (peg4s != null)
                peg4.ReadXML(peg4s);
            XmlNode dist = xn.SelectSingleNode("Distances");
            if (dist != null)
            {
                distanceToPeg1 = XmlHelper.AttributeDouble(dist, "DistancetoPeg1", 0.0);
                distanceToPeg2 = XmlHelper.AttributeDouble(dist, "DistancetoPeg2", 0.0);
                distanceToPeg3 = XmlHelper.AttributeDouble(dist, "DistancetoPeg3", 0.0);
                distanceToPeg4 = XmlHelper.AttributeDouble(dist, "DistancetoPeg4", 0.0);
            }
            XmlNode ha = xn.SelectSingleNode("HorizontalAngles");
            if (ha != null)
            {
                haPeg1 = XmlHelper.AttributeDouble(ha, "HAPeg1", 0.0);
                haPeg2 = XmlHelper.AttributeDouble(ha, "HAPeg2", 0.0);
                haPeg3 = XmlHelper.AttributeDouble(ha, "HAPeg3", 0.0);
                haPeg4 = XmlHelper.AttributeDouble(ha, "HAPeg4", 0.0);
            }
            XmlNode va = xn.SelectSingleNode("VerticalAngles");
            if (va != null)
            {
                vaPeg1 = XmlHelper.AttributeDouble(va, "VAPeg1", 0.0);
                vaPeg2 = XmlHelper.AttributeDouble(va, "VAPeg2", 0.0);
                vaPeg3 = XmlHelper.AttributeDouble(va, "VAPeg3", 0.0);
                vaPeg4 = XmlHelper.AttributeDouble(va, "VAPeg4", 0.0);
            }
            XmlNode ph = xn.SelectSingleNode("PrismHeights");
            if (ph != null)
            {
                peg1PrismHeight = XmlHelper.AttributeDouble(ph, "Peg1PrismHeight", 0.0);
                peg2PrismHeight = XmlHelper.AttributeDouble(ph, "Peg2PrismHeight", 0.0);
                peg3PrismHeight = XmlHelper.AttributeDouble(ph, "Peg3PrismHeight", 0.0);
                peg4PrismHeight = XmlHelper.AttributeDouble(ph, "Peg4PrismHeight", 0.0);
                instrumentHeight = XmlHelper.AttributeDouble(ph, "InstrumentHeight", 0.0);
            }
        }
        /// <summary>
        /// Writes, inside a SetupResection element: the base job data, the new peg, Peg1 to Peg4,
        /// and four attribute groups. All four pegs and every observation are written even when
        /// unused, using each double's default ToString text. Element and attribute names,
        /// including the lowercase t in DistancetoPeg, must stay identical to ReadXML's lookups, or
        /// values are lost on reload.
        /// </summary>
        public override void WriteXML(XmlWriter xw)
        {
            xw.WriteStartElement(XmlNodeName);
            base.WriteXML(xw);


            newPeg.WriteXML(xw, Peg.XmlNodeName);
            peg1.WriteXML(xw, "Peg1");
            peg2.WriteXML(xw, "Peg2");
            peg3.WriteXML(xw, "Peg3");
            peg4.WriteXML(xw, "Peg4");

            xw.WriteStartElement("Distances");
            xw.WriteAttributeString("DistancetoPeg1", distanceToPeg1.ToString());
            xw.WriteAttributeString("DistancetoPeg2", distanceToPeg2.ToString());
            xw.WriteAttributeString("DistancetoPeg3", distanceToPeg3.ToString());
            xw.WriteAttributeString("DistancetoPeg4", distanceToPeg4.ToString());
            xw.WriteEndElement();

            xw.WriteStartElement("HorizontalAngles");
            xw.WriteAttributeString("HAPeg1", haPeg1.ToString());
            xw.WriteAttributeString("HAPeg2", haPeg2.ToString());
            xw.WriteAttributeString("HAPeg3", haPeg3.ToString());
            xw.WriteAttributeString("HAPeg4", haPeg4.ToString());
            xw.WriteEndElement();

            xw.WriteStartElement("VerticalAngles");
            xw.WriteAttributeString("VAPeg1", vaPeg1.ToString());
            xw.WriteAttributeString("VAPeg2", vaPeg2.ToString());
            xw.WriteAttributeString("VAPeg3", vaPeg3.ToString());
            xw.WriteAttributeString("VAPeg4", vaPeg4.ToString());
            xw.WriteEndElement();

            xw.WriteStartElement("PrismHeights");
            xw.WriteAttributeString("Peg1PrismHeight", peg1PrismHeight.ToString());
            xw.WriteAttributeString("Peg2PrismHeight", peg2PrismHeight.ToString());
            xw.WriteAttributeString("Peg3PrismHeight", peg3PrismHeight.ToString());
            xw.WriteAttributeString("Peg4PrismHeight", peg4PrismHeight.ToString());
            xw.WriteAttributeString("InstrumentHeight", instrumentHeight.ToString());
            xw.WriteEndElement();

            xw.WriteEndElement();
        }

    }
}
