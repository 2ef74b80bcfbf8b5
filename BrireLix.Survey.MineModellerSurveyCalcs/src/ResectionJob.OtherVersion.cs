/*
 * Works out an instrument position from sightings to two, three or four known pegs, and reads and
 * writes the job as XML. Each peg has a horizontal angle, vertical angle, slope distance and prism
 * height, all starting as NaN. Calculate chooses how many pegs to use by checking whether Peg3 and
 * Peg4 have a NaN X. It passes the angles to Resections.Resection in radians and copies the result
 * into NewPeg. Bounds uses the same test to pick its points, so NewPeg only holds a computed
 * position once Calculate, or AllWithinTolerance, has run.
 */
using System;
using System.Linq;
using System.Xml;

using BrireLix.Spatial;
using BrireLix.Instruments;
using BrireLix.Survey.TemplateManager;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    /// <summary>
    /// Describes a 2, 3 or 4 peg resection job
    /// </summary>
    public class ResectionJob : SurveyJob
    {
        public const string TemplateName = "FreeStationResection";
        /// <summary>
        /// The constructor copies this value into the base Type property.
        /// </summary>
        public const string JobTypeName = "FreeStation Resection";
        /// <summary>
        /// Construct a new ResectionJob
        /// </summary>
        public ResectionJob()
        {
            Type = JobTypeName;
            Description = "Predicts common instrument position for 2 or 3 pegs";
            // Created here so Tolerances is not null on a new job; the setter can still assign
            // null.
            _tolerances = new ErrorTolerances();
        }
        /// <summary>
        /// Name of the outer element WriteXML opens. ReadXML does not check it and expects the
        /// caller to pass that element, as FromXml does with the document root.
        /// </summary>
        public static readonly string XmlNodeName = "Resection";
        /// <summary>
        /// Tolerance description for this job
        /// </summary>
        public ErrorTolerances Tolerances { get { return _tolerances; } set { _tolerances = value; } }
        private ErrorTolerances _tolerances;
        /// <summary>
        /// Message describing tolerance results
        /// </summary>
        public string TolerenceMessage { get { return _tolerenceMessage; } set { _tolerenceMessage = value; } }
        string _tolerenceMessage;

        // Observations used in this Job
        public double DistanceToPeg1 { get { return _distancePeg1; } set { _distancePeg1 = value; } }
        /// <summary>
        /// NaN marks an observation that has not been entered or read; Calculate passes these
        /// values on unchanged.
        /// </summary>
        private double _distancePeg1 = Double.NaN;
        public double DistanceToPeg2 { get { return _distancePeg2; } set { _distancePeg2 = value; } }
        private double _distancePeg2 = Double.NaN;
        public double DistanceToPeg3 { get { return _distancePeg3; } set { _distancePeg3 = value; } }
        private double _distancePeg3 = Double.NaN;
        public double DistanceToPeg4 { get { return _distancePeg4; } set { _distancePeg4 = value; } }
        private double _distancePeg4 = Double.NaN;
        /// <summary>
        /// Angles are held in degrees and only converted to radians inside Calculate.
        /// </summary>
        public double VAPeg1 { get { return _vaPeg1; } set { _vaPeg1 = value; } }
        private double _vaPeg1 = Double.NaN;
        public double VAPeg2 { get { return _vaPeg2; } set { _vaPeg2 = value; } }
        private double _vaPeg2 = Double.NaN;
        public double VAPeg3 { get { return _vaPeg3; } set { _vaPeg3 = value; } }
        private double _vaPeg3 = Double.NaN;
        public double VAPeg4 { get { return _vaPeg4; } set { _vaPeg4 = value; } }
        private double _vaPeg4 = Double.NaN;
        public double HAPeg1 { get { return _haPeg1; } set { _haPeg1 = value; } }
        private double _haPeg1 = Double.NaN;
        public double HAPeg2 { get { return _haPeg2; } set { _haPeg2 = value; } }
        private double _haPeg2 = Double.NaN;
        public double HAPeg3 { get { return _haPeg3; } set { _haPeg3 = value; } }
        private double _haPeg3 = Double.NaN;
        public double HAPeg4 { get { return _haPeg4; } set { _haPeg4 = value; } }
        private double _haPeg4 = Double.NaN;
        public double Peg1PrismHeight { get { return _peg1PrismHeight; } set { _peg1PrismHeight = value; } }
        private double _peg1PrismHeight = Double.NaN;
        public double Peg2PrismHeight { get { return _peg2PrismHeight; } set { _peg2PrismHeight = value; } }
        private double _peg2PrismHeight = Double.NaN;
        public double Peg3PrismHeight { get { return _peg3PrismHeight; } set { _peg3PrismHeight = value; } }
        private double _peg3PrismHeight = Double.NaN;
        public double Peg4PrismHeight { get { return _peg4PrismHeight; } set { _peg4PrismHeight = value; } }
        private double _peg4PrismHeight = Double.NaN;
        /// <summary>
        /// A single instrument height is shared by every peg's observation and is passed last to
        /// each Resection call.
        /// </summary>
        public double InstrumentHeight { get { return _instrumentHeight; } set { _instrumentHeight = value; } }
        private double _instrumentHeight = Double.NaN;

        // Pegs used in this Job
        [TemplateFiller]
        public Peg Peg1 { get { return _peg1; } set { _peg1 = value; } }
        /// <summary>
        /// A NaN X on Peg3 or Peg4 is what Calculate and Bounds take to mean that peg is absent, so
        /// it must stay NaN for unused pegs.
        /// </summary>
        private Peg _peg1 = new Peg { X = Double.NaN, Y = Double.NaN, Z = Double.NaN };
        [TemplateFiller]
        public Peg Peg2 { get { return _peg2; } set { _peg2 = value; } }
        private Peg _peg2 = new Peg { X = Double.NaN, Y = Double.NaN, Z = Double.NaN };
        [TemplateFiller]
        public Peg Peg3 { get { return _peg3; } set { _peg3 = value; } }
        private Peg _peg3 = new Peg { X = Double.NaN, Y = Double.NaN, Z = Double.NaN };
        [TemplateFiller]
        public Peg Peg4 { get { return _peg4; } set { _peg4 = value; } }
        private Peg _peg4 = new Peg { X = Double.NaN, Y = Double.NaN, Z = Double.NaN };
        [TemplateFiller]
        public Peg NewPeg { get { return _newPeg; } set { _newPeg = value; } }
        /// <summary>
        /// Unlike the reference pegs, this one is not NaN-filled at construction; ReadXML resets it
        /// to NaN, and Calculate overwrites its coordinates.
        /// </summary>
        private Peg _newPeg = new Peg();
        /// <summary>
        /// Return the bounding box of the calculation
        /// </summary>
        public BoundingBox Bounds
        {
            get
            {
                BoundingBox bb;
                // Uses the same peg-count test as Calculate, so the box spans exactly the pegs
                // used plus NewPeg. If Peg4 is set but Peg3 is NaN, only Peg1, Peg2 and NewPeg are
                // included.
                if (Double.IsNaN(_peg3.X))
                {
                    bb = new BoundingBox(new SPoint3D[] {
                        new SPoint3D(_peg1.X, _peg1.Y, _peg1.Z),
                        new SPoint3D(_peg2.X, _peg2.Y, _peg2.Z),
                        new SPoint3D(_newPeg.X, _newPeg.Y, _newPeg.Z) });
                }
                else if (Double.IsNaN(_peg4.X))
                {
                    bb = new BoundingBox(new SPoint3D[] {
                        new SPoint3D(_peg1.X, _peg1.Y, _peg1.Z),
                        new SPoint3D(_peg2.X, _peg2.Y, _peg2.Z),
                        new SPoint3D(_peg3.X, _peg3.Y, _peg3.Z),
                        new SPoint3D(_newPeg.X, _newPeg.Y, _newPeg.Z) });
                }
                else
                {
                    bb = new BoundingBox(new SPoint3D[] {
                        new SPoint3D(_peg1.X, _peg1.Y, _peg1.Z),
                        new SPoint3D(_peg2.X, _peg2.Y, _peg2.Z),
                        new SPoint3D(_peg3.X, _peg3.Y, _peg3.Z),
                        new SPoint3D(_peg4.X, _peg4.Y, _peg4.Z),
                        new SPoint3D(_newPeg.X, _newPeg.Y, _newPeg.Z) });
                }
                return bb;
            }
        }
        /// <summary>
        /// Are calculations all within tolerance
        /// </summary>
        /// <returns></returns>
        public bool AllWithinTolerance()
        {
            // NewPeg is recalculated as a side effect; Tolerances is not read and the returned
            // value is true whatever the observations are.
            Calculate();
            bool ret = true;
            _tolerenceMessage = string.Empty;
            return ret;
        }
        /// <summary>
        /// Calculate the position of the new peg
        /// </summary>
        public void Calculate()
        {
            // Horizontal coordinates come from SX and SY with Z for height, while the branch tests
            // below check X.
            SPoint3D pt1 = new SPoint3D(_peg1.SX, _peg1.SY, _peg1.Z);
            SPoint3D pt2 = new SPoint3D(_peg2.SX, _peg2.SY, _peg2.Z);
            SPoint3D pt3, pt4, result;
            // Built even in the two-peg case; unused NaN points are simply not passed on.
            pt3 = new SPoint3D(_peg3.SX, _peg3.SY, _peg3.Z);
            pt4 = new SPoint3D(_peg4.SX, _peg4.SY, _peg4.Z);
            result = new SPoint3D();
            // Two pegs when Peg3 has no X, three when only Peg4 lacks one, otherwise four. The
            // order of the tests means Peg4 is ignored whenever Peg3 is missing.
            if (Double.IsNaN(_peg3.X))
            {
                // For each peg the arguments go horizontal angle, vertical angle, slope distance,
                // prism height; the instrument height comes after all pegs.
                result = Resections.Resection(pt1, pt2, SexagesimalToRadians(_haPeg1), SexagesimalToRadians(_vaPeg1),
                    _distancePeg1, _peg1PrismHeight,
                    SexagesimalToRadians(_haPeg2), SexagesimalToRadians(_vaPeg2), _distancePeg2, _peg2PrismHeight, _instrumentHeight);
            }
            else if (Double.IsNaN(_peg4.X))
            {
                result = Resections.Resection(pt1, pt2, pt3, SexagesimalToRadians(_haPeg1), SexagesimalToRadians(_vaPeg1),
                    _distancePeg1, _peg1PrismHeight,
                    SexagesimalToRadians(_haPeg2), SexagesimalToRadians(_vaPeg2), _distancePeg2, _peg2PrismHeight,
                    SexagesimalToRadians(_haPeg3), SexagesimalToRadians(_vaPeg3), _distancePeg3, _peg3PrismHeight, _instrumentHeight);
            }
            else
            {
                result = Resections.Resection(pt1, pt2, pt3, pt4, SexagesimalToRadians(_haPeg1), SexagesimalToRadians(_vaPeg1),
                    _distancePeg1, _peg1PrismHeight,
                    SexagesimalToRadians(_haPeg2), SexagesimalToRadians(_vaPeg2), _distancePeg2, _peg2PrismHeight,
                    SexagesimalToRadians(_haPeg3), SexagesimalToRadians(_vaPeg3), _distancePeg3, _peg3PrismHeight,
                    SexagesimalToRadians(_haPeg4), SexagesimalToRadians(_vaPeg4), _distancePeg4, _peg4PrismHeight, _instrumentHeight);
            }
            // The coordinates are written into the existing NewPeg object rather than a new one,
            // so anyone holding that reference sees the result.
            _newPeg.X = result.X; _newPeg.Y = result.Y; _newPeg.Z = result.Z;
        }
        /// <summary>
        /// Convert an angle in degrees to radians
        /// </summary>
        /// <param name="degrees"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static Double SexagesimalToRadians(double degrees)
        {
            // Plain decimal degrees times pi over 180, e.g. 90 gives about 1.5708. A value such as
            // 45.30 is treated as 45.3 degrees, not as degrees and minutes.
            return degrees * Math.PI / 180.0;
        }
        /// <summary>
        /// Return a new resection read from an XmlDocument
        /// </summary>
        /// <param name="doc"></param>
        public static ResectionJob FromXml(XmlDocument doc)
        {
            ResectionJob j = new ResectionJob();
            // The document's root element is taken as the Resection node itself.
            j.ReadXML(doc.DocumentElement);
            return j;
        }
        /// <summary>
        /// Read data from Xml node
        /// </summary>
        /// <param name="xn"></param>
        public override void ReadXML(XmlNode xn)
        {
            // Job preamble
            XmlNode job = xn.SelectSingleNode(SurveyJob.XmlNodeName);
            // Base job fields are read from the child element that base.WriteXML produces; if that
            // child is missing they keep their defaults.
            if (job != null) { base.ReadXML(job); }
            // New peg
            XmlNode xd = xn.SelectSingleNode(NewPeg.XmlNodeName);
            // Each peg is replaced with a NaN-filled one before reading, so a missing element
            // leaves the peg absent for Calculate and Bounds instead of keeping old values.
            _newPeg = new Peg { X = Double.NaN, Y = Double.NaN, Z = Double.NaN };
            if (xd != null) { _newPeg.ReadXML(xd); }
            // Read pegs
            _peg1 = new Peg { X = Double.NaN, Y = Double.NaN, Z = Double.NaN };
            // Peg1 to Peg4 are stored under the PegOnMap, PegOffMap, PegOnMapGrid and
            // PegOffMapGrid node names, in that order. WriteXML must use the same mapping or pegs
            // would swap on reload.
            XmlNode tn = xn.SelectSingleNode(PegOnMap.XmlNodeName);
            if (tn != null) { _peg1.ReadXML(tn); }
            _peg2 = new Peg { X = Double.NaN, Y = Double.NaN, Z = Double.NaN };
            XmlNode p2 = xn.SelectSingleNode(PegOffMap.XmlNodeName);
            if (p2 != null) { _peg2.ReadXML(p2); }
            _peg3 = new Peg { X = Double.NaN, Y = Double.NaN, Z = Double.NaN };
            XmlNode p3 = xn.SelectSingleNode(PegOnMapGrid.XmlNodeName);
            if (p3 != null) { _peg3.ReadXML(p3); }
            _peg4 = new Peg { X = Double.NaN, Y = Double.NaN, Z = Double.NaN };
            XmlNode p4 = xn.SelectSingleNode(PegOffMapGrid.XmlNodeName);
            if (p4 != null) { _peg4.ReadXML(p4); }
            // Read Slope lengths
            XmlNode st = xn.SelectSingleNode("Distances");
            // If the whole element is absent, the four distances keep their current values (NaN on
            // a fresh job); 0.0 is the fallback passed for each attribute.
            if (st != null)
            {
                _distancePeg1 = XmlHelper.AttributeDouble(st, "Peg1", 0.0);
                _distancePeg2 = XmlHelper.AttributeDouble(st, "Peg2", 0.0);
                _distancePeg3 = XmlHelper.AttributeDouble(st, "Peg3", 0.0);
                _distancePeg4 = XmlHelper.AttributeDouble(st, "Peg4", 0.0);
            }
            // Read horizontal angles
            XmlNode hn = xn.SelectSingleNode("HorizontalAngles");
            // Same pattern as the distances: values are in degrees, as WriteXML stores them, and
            // an absent element leaves the fields untouched.
            if (hn != null)
            {
                _haPeg1 = XmlHelper.AttributeDouble(hn, "Peg1", 0.0);
                _haPeg2 = XmlHelper.AttributeDouble(hn, "Peg2", 0.0);
                _haPeg3 = XmlHelper.AttributeDouble(hn, "Peg3", 0.0);
                _haPeg4 = XmlHelper.AttributeDouble(hn, "Peg4", 0.0);
            }
            // Read vertical angles
            XmlNode vn = xn.SelectSingleNode("VerticalAngles");
            if (vn != null)
            {
                _vaPeg1 = XmlHelper.AttributeDouble(vn, "Peg1", 0.0);
                _vaPeg2 = XmlHelper.AttributeDouble(vn, "Peg2", 0.0);
                _vaPeg3 = XmlHelper.AttributeDouble(vn, "Peg3", 0.0);
                _vaPeg4 = XmlHelper.AttributeDouble(vn, "Peg4", 0.0);
            }
            // Target heights read as scalars
            XmlNode hts = xn.SelectSingleNode("TargetHeights");
            // The instrument height is read from the same element as the prism heights, under the
            // "Instrument" attribute.
            if (hts != null)
            {
                _peg1PrismHeight = XmlHelper.AttributeDouble(hts, "Peg1", 0.0);
                _peg2PrismHeight = XmlHelper.AttributeDouble(hts, "Peg2", 0.0);
                _peg3PrismHeight = XmlHelper.AttributeDouble(hts, "Peg3", 0.0);
                _peg4PrismHeight = XmlHelper.AttributeDouble(hts, "Peg4", 0.0);
                // Without a TargetHeights element the instrument height stays as it was, which is
                // NaN on a new job.
                _instrumentHeight = XmlHelper.AttributeDouble(hts, "Instrument", 0.0);
            }
        }
        /// <summary>
        /// Write out XML for this job
        /// </summary>
        /// <param name="xw">XmlWriter to write to</param>
        public override void WriteXML(XmlWriter xw)
        {
            // All job content goes inside this element. ReadXML finds children by name, so their
            // order here does not matter when reading back.
            xw.WriteStartElement(ResectionJob.XmlNodeName);
            // Job preamble
            base.WriteXML(xw);
            // New peg
            _newPeg.WriteXML(xw, NewPeg.XmlNodeName);
            // Pegs read from template
            _peg1.WriteXML(xw, PegOnMap.XmlNodeName);
            // Keeps the same peg-to-node-name mapping that ReadXML uses.
            _peg2.WriteXML(xw, PegOffMap.XmlNodeName);
            _peg3.WriteXML(xw, PegOnMapGrid.XmlNodeName);
            _peg4.WriteXML(xw, PegOffMapGrid.XmlNodeName);
            // Out slope distances
            xw.WriteStartElement("Distances");
            // Values are formatted with double.ToString(), so an unset observation is written as
            // the culture's NaN text and reads back through the same attribute names.
            xw.WriteAttributeString("Peg1", _distancePeg1.ToString());
            xw.WriteAttributeString("Peg2", _distancePeg2.ToString());
            xw.WriteAttributeString("Peg3", _distancePeg3.ToString());
            xw.WriteAttributeString("Peg4", _distancePeg4.ToString());
            xw.WriteEndElement();
            // Out horizontal angles
            xw.WriteStartElement("HorizontalAngles");
            xw.WriteAttributeString("Peg1", _haPeg1.ToString());
            xw.WriteAttributeString("Peg2", _haPeg2.ToString());
            xw.WriteAttributeString("Peg3", _haPeg3.ToString());
            xw.WriteAttributeString("Peg4", _haPeg4.ToString());
            xw.WriteEndElement();
            // Out vertical angles
            xw.WriteStartElement("VerticalAngles");
            xw.WriteAttributeString("Peg1", _vaPeg1.ToString());
            xw.WriteAttributeString("Peg2", _vaPeg2.ToString());
            xw.WriteAttributeString("Peg3", _vaPeg3.ToString());
            xw.WriteAttributeString("Peg4", _vaPeg4.ToString());
            xw.WriteEndElement();
            // Out instrument and reflector heights
            xw.WriteStartElement("TargetHeights");
            // Prism heights and the instrument height share one element, matching the single
            // TargetHeights node ReadXML looks for.
            xw.WriteAttributeString("Peg1", _peg1PrismHeight.ToString());
            xw.WriteAttributeString("Peg2", _peg2PrismHeight.ToString());
            xw.WriteAttributeString("Peg3", _peg3PrismHeight.ToString());
            xw.WriteAttributeString("Peg4", _peg4PrismHeight.ToString());
            xw.WriteAttributeString("Instrument", _instrumentHeight.ToString());
            xw.WriteEndElement();
            // Closes the Resection element opened at the start of this method.
            xw.WriteEndElement();
        }
    }
}
