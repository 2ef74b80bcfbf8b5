/*
 * Holds one survey peg: its name, type, group, workplace, backsight peg ID, a 3D location and
 * three optional elevations, and copies them to and from the attributes of an XML element. The
 * location is kept in Cartesian axes. SX and SY read and write the same point through the static
 * CartesianToSurvey transform, which every peg and every polar observation share, so replacing it
 * changes the survey coordinates reported everywhere at once. ReadXML and WriteXML use the same
 * attribute names, and Clone gives an independent copy.
 */
using System;
using System.Xml;
using BrireLix.Spatial;
using BrireLix.Survey.TemplateManager;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    public class Peg
    {
        public static readonly string XmlNodeName = "Peg";
        /// <summary>
        /// Shared by all pegs and by PolarPegItem's survey-coordinate properties; it only affects
        /// SX and SY, never the stored X, Y and Z.
        /// </summary>
        private static FlipTransform cartesianToSurvey = new FlipTransform() { Swap = true, XFactor = -1, YFactor = -1 };
        public static FlipTransform CartesianToSurvey
        {
            get { return cartesianToSurvey; }
            set { cartesianToSurvey = value; }
        }
        private string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private String pegGroup;
        public String PegGroup
        {
            get { return pegGroup; }
            set { pegGroup = value; }
        }
        private String pegType;
        public string PegType
        {
            get { return pegType; }
            set { pegType = value; }
        }
        /// <summary>
        /// SPoint3D is a value type, since it is used as SPoint3D? elsewhere, so the Location
        /// getter hands out a copy; change coordinates through X, Y, Z, SX, SY or by assigning a
        /// whole point.
        /// </summary>
        private SPoint3D location;
        public SPoint3D Location
        {
            get { return location; }
            set { location = value; }
        }
        public double X
        {
            get { return location.X; }
            set { location.X = value; }
        }
        public double SX
        {
            get
            {
                // Survey X is worked out from both Cartesian coordinates, not from X alone.
                return cartesianToSurvey.AppliedX(location.X, location.Y);
            }
            set
            {
                // Starts from the current Cartesian pair and writes both back, because
                // ReverseApplyX receives both by reference and may change either of them.
                double cx = location.X, cy = location.Y;
                cartesianToSurvey.ReverseApplyX(value, ref cx, ref cy);
                location.X = cx;
                location.Y = cy;
            }
        }
        public double Y
        {
            get { return location.Y; }
            set { location.Y = value; }
        }
        public double SY
        {
            get
            {
                return cartesianToSurvey.AppliedY(location.X, location.Y);
            }
            set
            {
                double cx = location.X, cy = location.Y;
                cartesianToSurvey.ReverseApplyY(value, ref cx, ref cy);
                location.X = cx;
                location.Y = cy;
            }
        }
        public double Z
        {
            get { return location.Z; }
            set { location.Z = value; }
        }
        private double? floorElevation;
        public double? FloorElevation
        {
            get { return floorElevation; }
            set { floorElevation = value; }
        }
        private double? gradeElevation;
        public double? GradeElevation
        {
            get { return gradeElevation; }
            set { gradeElevation = value; }
        }
        private double? reefElevation;
        public double? ReefElevation
        {
            get { return reefElevation; }
            set { reefElevation = value; }
        }
        private string backsightPegID = string.Empty;
        public string BacksightPegID
        {
            get { return backsightPegID; }
            set { backsightPegID = value; }
        }
        private string workplace = string.Empty;
        public string Workplace
        {
            get { return workplace; }
            set { workplace = value; }
        }
        /// <summary>
        /// Every field is copied; the location is a struct, so the clone's coordinates can change
        /// without touching this peg.
        /// </summary>
        public Peg Clone()
        {
            return new Peg()
            {
                backsightPegID = backsightPegID,
                floorElevation = floorElevation,
                gradeElevation = gradeElevation,
                location = location,
                name = name,
                pegGroup = pegGroup,
                pegType = pegType,
                reefElevation = reefElevation,
                workplace = workplace
            };
        }
        /// <summary>
        /// Overwrites every field; a missing attribute gives an empty string, 0.0 for a coordinate
        /// or null for an elevation.
        /// </summary>
        public void ReadXML(XmlNode xn)
        {
            name = XmlHelper.Attribute(xn, "Name", string.Empty);
            pegType = XmlHelper.Attribute(xn, "Type", string.Empty);
            pegGroup = XmlHelper.Attribute(xn, "Group", string.Empty);
            workplace = XmlHelper.Attribute(xn, "Workplace", string.Empty);
            location.X = XmlHelper.AttributeDouble(xn, "X", 0.0);
            location.Y = XmlHelper.AttributeDouble(xn, "Y", 0.0);
            location.Z = XmlHelper.AttributeDouble(xn, "Z", 0.0);
            backsightPegID = XmlHelper.Attribute(xn, "BacksightPegID", string.Empty);
            floorElevation = XmlHelper.AttributeNullableDouble(xn, "FloorElevation", default(double?));
            gradeElevation = XmlHelper.AttributeNullableDouble(xn, "GradeElevation", default(double?));
            reefElevation = XmlHelper.AttributeNullableDouble(xn, "ReefElevation", default(double?));
        }
        public void WriteXML(XmlWriter xw, string nodeName)
        {
            xw.WriteStartElement(nodeName);
            xw.WriteAttributeString("Name", name);
            xw.WriteAttributeString("X", location.X.ToString());
            xw.WriteAttributeString("Y", location.Y.ToString());
            xw.WriteAttributeString("Z", location.Z.ToString());
            xw.WriteAttributeString("Type", pegType);
            xw.WriteAttributeString("Group", pegGroup);
            // A null backsight ID, which the property setter allows, is written as an empty
            // string.
            xw.WriteAttributeString("BacksightPegID", (backsightPegID == null) ? string.Empty : backsightPegID);
            xw.WriteAttributeString("Workplace", workplace);
            // A null elevation's ToString() is an empty string, so the attribute is still written,
            // just blank.
            xw.WriteAttributeString("FloorElevation", floorElevation.ToString());
            xw.WriteAttributeString("GradeElevation", gradeElevation.ToString());
            xw.WriteAttributeString("ReefElevation", reefElevation.ToString());
            xw.WriteEndElement();
        }
    }
}
