/*
 * Works up one polar observation taken at a known setup peg towards a new peg. The stored readings
 * are instrument and reflector heights, vertical and horizontal angles in degrees, slope distance
 * and roof height. Horizontal distance, height difference, the new peg's position, its survey
 * coordinates and its floor level are all recomputed on each read. They come back null whenever a
 * needed reading is missing or the setup peg is not marked known. The item also saves itself as a
 * PolarItem element and renders the fixed-width rows of the peg report.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using BrireLix.Spatial;
using BrireLix.Survey.TemplateManager;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    public class PolarPegItem
    {
        private enum ColumnAlignment
        {
            Left,
            Right
        }

        private Peg newPeg = new Peg();
        [TemplateFiller()]
        public Peg NewPeg
        {
            get { return newPeg; }
            set { newPeg = value; }
        }

        private bool newPegKnown = false;
        public bool NewPegKnown
        {
            get { return newPegKnown; }
            set { newPegKnown = value; }
        }

        private Peg setupPeg = new Peg();
        [TemplateFiller()]
        public Peg SetupPeg
        {
            get { return setupPeg; }
            set { setupPeg = value; }
        }

        public String SetupPegName
        {
            get { return this.setupPeg.Name; }
            set { this.setupPeg.Name = value; }
        }

        public string NewPegName
        {
            get { return this.newPeg.Name; }
            set { this.newPeg.Name = value; }
        }

        /// <summary>
        /// Starts true; setting it false makes NewPegLocation, the survey-coordinate properties and
        /// NewFloor return null.
        /// </summary>
        private bool setupPegKnown = true;
        public bool SetupPegKnown
        {
            get { return setupPegKnown; }
            set { setupPegKnown = value; }
        }

        private double instrumentHeight;
        public double InstrumentHeight
        {
            get { return instrumentHeight; }
            set { instrumentHeight = value; }
        }

        private double reflectorHeight;
        public double ReflectorHeight
        {
            get { return reflectorHeight; }
            set { reflectorHeight = value; }
        }

        private double? verticalAngle;
        [TemplateFiller(RenderType = RenderType.None)]
        public double? VA
        {
            get { return verticalAngle; }
            set { verticalAngle = value; }
        }

        /// <summary>
        /// Text form of the same stored angle: setting it replaces VA, and changing VA changes what
        /// it shows.
        /// </summary>
        public string VADMS
        {
            get { return verticalAngle.WriteDMS(); }
            set { verticalAngle = value.ReadDMS(); }
        }

        private double? horizontalAngle;
        [TemplateFiller(RenderType = RenderType.None)]
        public double? HA
        {
            get { return horizontalAngle; }
            set { horizontalAngle = value; }
        }

        public string HADMS
        {
            get { return horizontalAngle.WriteDMS(); }
            set { horizontalAngle = value.ReadDMS(); }
        }

        private double? slopeDistance;
        public double? SD
        {
            get { return slopeDistance; }
            set { slopeDistance = value; }
        }

        /// <summary>
        /// cos(VA − 90°) equals sin(VA), so a VA of 90 gives HD equal to SD. With SD 100 and VA 80,
        /// HD = 100 × cos(−10°) ≈ 98.48.
        /// </summary>
        public double? HD
        {
            get
            {
                if (!slopeDistance.HasValue || !verticalAngle.HasValue)
                    return null;

                double va = verticalAngle.Value;
                va = ((va - 90) / 180) * Math.PI;

                return slopeDistance.Value * Math.Cos(va);
            }
        }

        /// <summary>
        /// sin(90° − VA) equals cos(VA), so the rise is zero at VA 90; both instrument and
        /// reflector heights are then added. SD 100, VA 80 and heights 1.5 and 1.2 give 17.36 + 2.7
        /// = 20.06.
        /// </summary>
        public double? VD
        {
            get
            {
                if (!slopeDistance.HasValue || !verticalAngle.HasValue)
                    return null;

                double va = verticalAngle.Value;
                va = ((90 - va) / 180) * Math.PI;

                return slopeDistance.Value * Math.Sin(va) + instrumentHeight + reflectorHeight;
            }
        }

        private double? roofHeight;
        public double? RoofHeight
        {
            get { return roofHeight; }
            set { roofHeight = value; }
        }

        public SPoint3D? NewPegLocation
        {
            get
            {
                double? angle = HA;
                double? distance = HD;
                double? elevation = VD;

                // Needs HA, HD and VD plus a known setup peg; otherwise the result is null.
                if (setupPeg == null || !angle.HasValue || !distance.HasValue || !elevation.HasValue || !setupPegKnown)
                    return null;

                // Location is a struct copy, so moving it never changes the setup peg.
                SPoint3D location = setupPeg.Location;
                location.Z = location.Z + elevation.Value;
                
                // Turns HA into θ = 90° − HA in radians, then steps back from the setup point by
                // HD along θ: HA 0 leaves X alone and lowers Y by HD, while HA 90 lowers X by HD.
                angle = -angle;
                angle = angle + 90d;
                angle = (angle / 180d) * Math.PI;

                location.X = location.X - Math.Cos(angle.Value) * distance.Value;
                location.Y = location.Y - Math.Sin(angle.Value) * distance.Value;

                return location;
            }
        }
        /// <summary>
        /// Same point passed through the shared Peg.CartesianToSurvey, so it matches what a Peg at
        /// that location reports as SX and SY.
        /// </summary>
        public SPoint3D? NewPegLocationSurveyCoordinates
        {
            get
            {
                SPoint3D? loc = this.NewPegLocation;
                if (!loc.HasValue)
                    return null;
                return new SPoint3D(Peg.CartesianToSurvey.AppliedX(loc.Value.X, loc.Value.Y), Peg.CartesianToSurvey.AppliedY(loc.Value.X, loc.Value.Y), loc.Value.Z);
            }
        }
        public double? NewSX
        {
            get
            {
                SPoint3D? loc = this.NewPegLocation;
                if (!loc.HasValue)
                    return null;
                return Peg.CartesianToSurvey.AppliedX(loc.Value.X, loc.Value.Y);
            }
        }
        public double? NewSY
        {
            get
            {
                SPoint3D? loc = this.NewPegLocation;
                if (!loc.HasValue)
                    return null;
                return Peg.CartesianToSurvey.AppliedY(loc.Value.X, loc.Value.Y);
            }
        }
        public double? NewZ
        {
            get
            {
                SPoint3D? loc = this.NewPegLocation;
                if (!loc.HasValue)
                    return null;
                return loc.Value.Z;
            }
        }

        /// <summary>
        /// Setup level plus the rise to the reflector, less the roof height: 500 + 20.06 − 2 =
        /// 518.06. It does not need HA, so it can have a value when NewPegLocation is null.
        /// </summary>
        public double? NewFloor
        {
            get
            {
                double? vd = VD;
                double? heightRoof = roofHeight;
                if (setupPeg == null || !vd.HasValue || !heightRoof.HasValue || !setupPegKnown)
                    return null;

                return setupPeg.Location.Z + vd.Value - heightRoof.Value; 
            }
        }
        
        /// <summary>
        /// Both pegs are always replaced with fresh ones, even when their elements are absent.
        /// Without a Workings element the previous readings are kept, and a missing RoofHeight
        /// becomes null.
        /// </summary>
        public void ReadXML(XmlNode xn)
        {
            roofHeight = XmlHelper.AttributeNullableDouble(xn, "RoofHeight", default(double?));

            XmlNode peg1 = xn.SelectSingleNode("NewPeg");
            newPeg = new Peg();
            if (peg1 != null)
                newPeg.ReadXML(peg1);

            setupPeg = new Peg();
            XmlNode peg2 = xn.SelectSingleNode("SetupPeg");
            if (peg2 != null)
                setupPeg.ReadXML(peg2);

            XmlNode workings = xn.SelectSingleNode("Workings");
            if (workings != null)
            {
                reflectorHeight = XmlHelper.AttributeDouble(workings, "ReflectorHeight", 0.0);
                instrumentHeight = XmlHelper.AttributeDouble(workings, "InstrumentHeight", 0.0);
                verticalAngle = XmlHelper.AttributeNullableDouble(workings, "VA", default(double?));
                horizontalAngle = XmlHelper.AttributeNullableDouble(workings, "HA", default(double?));
                slopeDistance = XmlHelper.AttributeNullableDouble(workings, "SD", default(double?));
            }
        }

        /// <summary>
        /// Null readings and roof height are written as empty attributes, since a null double?'s
        /// ToString() is an empty string.
        /// </summary>
        public void WriteXML(XmlWriter xw)
        {
            xw.WriteStartElement("PolarItem");
            xw.WriteAttributeString("RoofHeight", roofHeight.ToString());
            newPeg.WriteXML(xw, "NewPeg");
            setupPeg.WriteXML(xw, "SetupPeg");
            xw.WriteStartElement("Workings");
            xw.WriteAttributeString("ReflectorHeight", reflectorHeight.ToString());
            xw.WriteAttributeString("InstrumentHeight", instrumentHeight.ToString());
            xw.WriteAttributeString("VA", verticalAngle.ToString());
            xw.WriteAttributeString("HA", horizontalAngle.ToString());
            xw.WriteAttributeString("SD", slopeDistance.ToString());
            xw.WriteEndElement();
            xw.WriteEndElement();
        }

        /// <summary>
        /// Seven labels, each padded or cut to columnSize, then a row of '=' as long as the label
        /// line: 7 × 14 = 98 characters at the report's width of 14.
        /// </summary>
        public static string GetPrintOutHeaderString(int columnSize)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(RenderColumn("NewPeg", columnSize, ColumnAlignment.Left));
            sb.Append(RenderColumn("Northing", columnSize, ColumnAlignment.Right));
            sb.Append(RenderColumn("Easting", columnSize, ColumnAlignment.Right));
            sb.Append(RenderColumn("RL", columnSize, ColumnAlignment.Right));
            sb.Append(RenderColumn("Spec", columnSize, ColumnAlignment.Right));
            sb.Append(RenderColumn("HADMS", columnSize, ColumnAlignment.Right));
            sb.Append(RenderColumn("HD", columnSize, ColumnAlignment.Right));

            int columnWidth = sb.Length;

            sb.Append(Environment.NewLine);

            for (int i = 0; i < columnWidth; i++)
                sb.Append('=');

            return sb.ToString();
        }

        /// <summary>
        /// Columns follow the header order. Northing prints Cartesian Y and Easting prints
        /// Cartesian X of NewPegLocation, not the transformed survey coordinates; a missing
        /// location or HD leaves blank cells.
        /// </summary>
        public string GetPrintOutString(int columnSize)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(RenderColumn(NewPegName, columnSize, ColumnAlignment.Left));
            sb.Append(RenderColumn((this.NewPegLocation == null) ? string.Empty : this.NewPegLocation.Value.Y.ToString("0.000"), columnSize, ColumnAlignment.Right));
            sb.Append(RenderColumn((this.NewPegLocation == null) ? string.Empty : this.NewPegLocation.Value.X.ToString("0.000"), columnSize, ColumnAlignment.Right));
            sb.Append(RenderColumn((this.NewPegLocation == null) ? string.Empty : this.NewPegLocation.Value.Z.ToString("0.000"), columnSize, ColumnAlignment.Right));
            sb.Append(RenderColumn(newPeg.PegType, columnSize, ColumnAlignment.Right));
            sb.Append(RenderColumn(HADMS, columnSize, ColumnAlignment.Right));
            double? a = HD;
            sb.Append(RenderColumn((a == null) ? string.Empty : a.Value.ToString("0.000"), columnSize, ColumnAlignment.Right));
            return sb.ToString();
        }

        /// <summary>
        /// Pads on the left for right alignment and on the right for left alignment, then cuts to
        /// length keeping the start. At length 14, "12.345" gains eight leading spaces, while a
        /// 20-character name loses its last six characters.
        /// </summary>
        private static string RenderColumn(string text, int length, ColumnAlignment alignment)
        {
            if (text == null)
                text = string.Empty;

            if (alignment == ColumnAlignment.Right)
                while (text.Length < length)
                    text = ' ' + text;
            else if (alignment == ColumnAlignment.Left)
                while (text.Length < length)
                    text = text + ' ';

            if (text.Length > length)
                text = text.Substring(0, length);
            return text;
        }

        /// <summary>
        /// Starts empty and always takes in the setup peg's location, whether or not it is marked
        /// known; the new peg is added only when its position can be computed.
        /// </summary>
        public BoundingBox Bounds
        {
            get
            {
                BoundingBox bb = BoundingBox.Null;
                if (this.SetupPeg != null)
                    bb.UnionWithSPoint3D(this.SetupPeg.Location);
                SPoint3D? newPeg = this.NewPegLocation;
                if (newPeg.HasValue)
                    bb.UnionWithSPoint3D(newPeg.Value);
                return bb;
            }
        }

    }
}
