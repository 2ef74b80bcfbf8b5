/*
 * Turns one polar observation from a setup peg into the position of a new peg, and keeps a
 * bindable list of such observations. A PolarPegItem holds the two pegs, instrument and reflector
 * heights, the optional VA, HA and SD readings and an optional roof height. HD, VD, NewPegLocation
 * and the properties built on them are recomputed on each read and return null when a needed
 * reading is missing. PolarPegItemList pushes group, type and workplace onto every new peg it
 * holds.
 */
using System.ComponentModel;
using System.Linq;
using System.Xml;
using BrireLix.Spatial;
using BrireLix.Survey.TemplateManager;
using System;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    public class PolarPegItem
    {
        #region Attributes

        private Peg _NewPeg = new Peg();
        /// <summary>
        /// _SetupPegKnown starts true, so a fresh item can compute locations as soon as readings
        /// are set; neither flag is read or written by the XML methods.
        /// </summary>
        private bool _NewPegKnown = false;
        private Peg _SetupPeg = new Peg();
        private bool _SetupPegKnown = true;
        private double _InstrumentHeight;
        private double _ReflectorHeight;
        private double? _VA;
        private double? _HA;
        private double? _SD;

        private double? _RoofHeight;

        private enum PadMethod
        {
            Left,
            Right
        }

        #endregion

        #region Functions

        public PolarPegItem()
        {

        }
        #endregion Functions

        #region Properties

        [TemplateFiller]
        public Peg NewPeg
        {
            get
            {
                return _NewPeg;
            }

            set
            {
                _NewPeg = value;
            }
        }

        public bool NewPegKnown
        {
            get
            {
                return _NewPegKnown;
            }

            set
            {
                _NewPegKnown = value;
            }
        }

        [TemplateFiller]
        public Peg SetupPeg
        {
            get
            {
                return _SetupPeg;
            }

            set
            {
                _SetupPeg = value;
            }
        }

        /// <summary>
        /// Forwards to the peg object, so the setter renames whatever Peg is in SetupPeg and throws
        /// NullReferenceException if it was set to null; NewPegName works the same way.
        /// </summary>
        public string SetupPegName
        {
            get
            {
                return _SetupPeg.Name;
            }
            set
            {
                _SetupPeg.Name = value;
            }
        }

        public string NewPegName
        {
            get
            {
                return _NewPeg.Name;
            }
            set
            {
                _NewPeg.Name = value;
            }
        }

        public bool SetupPegKnown
        {
            get
            {
                return _SetupPegKnown;
            }

            set
            {
                _SetupPegKnown = value;
            }
        }

        public double InstrumentHeight
        {
            get
            {
                return _InstrumentHeight;
            }

            set
            {
                _InstrumentHeight = value;
            }
        }

        public double ReflectorHeight
        {
            get
            {
                return _ReflectorHeight;
            }

            set
            {
                _ReflectorHeight = value;
            }
        }

        [TemplateFiller(RenderType = RenderType.Raw)]
        public double? VA
        {
            get
            {
                return _VA;
            }

            set
            {
                _VA = value;
            }
        }

        /// <summary>
        /// Both this and VA read and write the same field _VA, so setting either replaces the
        /// stored reading.
        /// </summary>
        public string VADMS
        {
            get
            {
                return _VA.WriteDMS();
            }

            set
            {
                _VA = value.ReadDMS();
            }
        }

        [TemplateFiller(RenderType = RenderType.Raw)]
        public double? HA
        {
            get
            {
                return _HA;
            }

            set
            {
                _HA = value;
            }
        }

        public string HADMS
        {
            get
            {
                return _HA.WriteDMS();
            }

            set
            {
                _HA = value.ReadDMS();
            }
        }

        public double? SD
        {
            get
            {
                return _SD;
            }

            set
            {
                _SD = value;
            }
        }

        /// <summary>
        /// Computes SD × cos(VA − 90°), converting degrees to radians. Example: VA 60 and SD 10
        /// give cos(−30°) × 10 ≈ 8.660; VA 90 gives the full 10.
        /// </summary>
        public double? HD
        {
            get
            {
                if (!_SD.HasValue || !_VA.HasValue) return null;
                double theta = (double)_VA;
                theta = (theta - 90) / 180 * Math.PI;
                return _SD * (Math.Cos(theta));
            }
        }

        /// <summary>
        /// Computes SD × sin(90° − VA) and adds both the instrument and reflector heights. Example:
        /// VA 60, SD 10 and heights 1.5 and 1.2 give 5 + 2.7 = 7.7.
        /// </summary>
        public double? VD
        {
            get
            {
                if (!_SD.HasValue || !_VA.HasValue) return null;
                double theta = (double)_VA;
                theta = (90 - theta) / 180 * Math.PI;
                return _SD * (Math.Sin(theta)) + _InstrumentHeight + _ReflectorHeight;
            }
        }

        public double? RoofHeight
        {
            get
            {
                return _RoofHeight;
            }

            set
            {
                _RoofHeight = value;
            }
        }

        /// <summary>
        /// Returns null unless HA, SD and VA are all present, a setup peg exists and SetupPegKnown
        /// is true. The setup location is a value copy, so changing p leaves the setup peg
        /// untouched.
        /// </summary>
        public SPoint3D? NewPegLocation
        {
            get
            {
                double? angle = HA;
                double? distance = HD;
                double? zVar = VD;
                if (_SetupPeg == null || angle == null || distance == null || zVar == null || _SetupPeg == null || !_SetupPegKnown)
                {
                    return null;
                }

                SPoint3D p = _SetupPeg.Location;
                p.Z += (double)zVar;
                // The direction used is 90° − HA, and HD is subtracted along it. Example: HA 0 and
                // HD 10 give cos 90° = 0 and sin 90° = 1, so X stays and Y drops by 10; HA 90
                // lowers X by 10 instead.
                angle = -angle;
                angle += 90.0;
                angle = angle / 180 * Math.PI;
                p.X -= Math.Cos((double)angle) * (double)distance;
                p.Y -= Math.Sin((double)angle) * (double)distance;
                return p;
            }
        }

        /// <summary>
        /// Passes the point through Peg.CartesianToSurvey, the transform behind Peg.SX and Peg.SY,
        /// and leaves Z as it is. NewSX, NewSY and NewZ each recompute NewPegLocation on every
        /// read.
        /// </summary>
        public SPoint3D? NewPegLocationSurveyCoordinates
        {
            get
            {

                SPoint3D? p = NewPegLocation;
                if (!p.HasValue)
                    return null;
                return new SPoint3D(Peg.CartesianToSurvey.AppliedX(p.Value.X, p.Value.Y), Peg.CartesianToSurvey.AppliedY(p.Value.X, p.Value.Y), p.Value.Z);
            }
        }

        public double? NewSX
        {
            get
            {
                SPoint3D? p = NewPegLocation;
                if (!p.HasValue)
                    return null;
                return Peg.CartesianToSurvey.AppliedX(p.Value.X, p.Value.Y);
            }
        }

        public double? NewSY
        {
            get
            {
                SPoint3D? p = NewPegLocation;
                if (!p.HasValue)
                    return null;
                return Peg.CartesianToSurvey.AppliedY(p.Value.X, p.Value.Y);
            }
        }

        public double? NewZ
        {
            get
            {
                SPoint3D? p = NewPegLocation;
                if (!p.HasValue)
                    return null;
                return p.Value.Z;
            }
        }

        /// <summary>
        /// Gives setup Z plus VD minus roof height. HA is not needed, so this can have a value
        /// while NewPegLocation is null. Example: setup Z 100, VD 7.7 and roof height 2 give 105.7.
        /// </summary>
        public double? NewFloor
        {
            get
            {
                double? zVar = VD;
                double? roofHeight = _RoofHeight;
                if (_SetupPeg == null || zVar == null || roofHeight == null || _SetupPeg == null || !_SetupPegKnown)
                {
                    return null;
                }
                return _SetupPeg.Location.Z + (double)zVar - (double)roofHeight;
            }
        }

        #endregion Properties

        #region Xml Serialisation

        /// <summary>
        /// Both pegs are replaced with fresh Peg objects even when their nodes are missing, so no
        /// earlier peg data survives. Heights and readings are overwritten only when a
        /// PolarMeasurement child exists; otherwise the previous values stay.
        /// </summary>
        public void ReadXML(XmlNode xn)
        {
            _RoofHeight = XmlHelper.AttributeNullableDouble(xn, "RoofHeight", null);

            XmlNode tempNode = xn.SelectSingleNode("NewPeg");
            _NewPeg = new Peg();
            if (tempNode != null)
            {
                _NewPeg.ReadXML(tempNode);
            }

            _SetupPeg = new Peg();
            tempNode = xn.SelectSingleNode("SetupPeg");
            if (tempNode != null)
            {
                _SetupPeg.ReadXML(tempNode);
            }

            tempNode = xn.SelectSingleNode("PolarMeasurement");
            if (tempNode != null)
            {
                _ReflectorHeight = XmlHelper.AttributeDouble(tempNode, "ReflectorHeight", 0);
                _InstrumentHeight = XmlHelper.AttributeDouble(tempNode, "InstrumentHeight", 0);
                _VA = XmlHelper.AttributeNullableDouble(tempNode, "VA", null);
                _HA = XmlHelper.AttributeNullableDouble(tempNode, "HA", null);
                _SD = XmlHelper.AttributeNullableDouble(tempNode, "SD", null);
            }
        }

        /// <summary>
        /// RoofHeight is written before the child elements because XmlWriter takes attributes only
        /// before content. Null readings are written as empty strings.
        /// </summary>
        public void WriteXML(XmlWriter xw)
        {
            xw.WriteStartElement("PolarPeg");
            xw.WriteAttributeString("RoofHeight", _RoofHeight.ToString());
            _NewPeg.WriteXML(xw, "NewPeg");
            _SetupPeg.WriteXML(xw, "SetupPeg");
            xw.WriteStartElement("PolarMeasurement");
            xw.WriteAttributeString("ReflectorHeight", _ReflectorHeight.ToString());
            xw.WriteAttributeString("InstrumentHeight", _InstrumentHeight.ToString());
            xw.WriteAttributeString("VA", _VA.ToString());
            xw.WriteAttributeString("HA", _HA.ToString());
            xw.WriteAttributeString("SD", _SD.ToString());
            xw.WriteEndElement();
            xw.WriteEndElement();
        }
        #endregion Xml Serialisation

        /// <summary>
        /// Builds seven columns of width columnSize, the first left-aligned and the rest
        /// right-aligned, then a row of '=' as long as the header text. With columnSize 14 that is
        /// 98 characters each.
        /// </summary>
        public static string GetPrintOutHeaderString(int columnSize)
        {
            System.Text.StringBuilder headerString = new System.Text.StringBuilder();

            headerString.Append(PadToColumn("PEG NAME", columnSize, PadMethod.Left));
            headerString.Append(PadToColumn("ORDINATE", columnSize));
            headerString.Append(PadToColumn("ABSCISSA", columnSize));
            headerString.Append(PadToColumn("ELEVATION", columnSize));
            headerString.Append(PadToColumn("PEG TYPE", columnSize));
            headerString.Append(PadToColumn("ANGLE DMS", columnSize));
            headerString.Append(PadToColumn("HORZ. DIST.", columnSize));
            var l = headerString.Length;
            headerString.Append(Environment.NewLine);
            for (int i = 0; i < l; i++)
            {
                headerString.Append('=');
            }
            return headerString.ToString();
        }

        /// <summary>
        /// Columns follow the header: ORDINATE gets Y and ABSCISSA gets X, both taken from the
        /// Cartesian NewPegLocation and shown to three decimals, so 1234.5 becomes 1234.500. A
        /// missing location or HD leaves those columns blank.
        /// </summary>
        public string GetPrintOutString(int columnSize)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(PadToColumn(this.NewPegName, columnSize, PadMethod.Left));
            sb.Append(PadToColumn((NewPegLocation == null) ? string.Empty : NewPegLocation.Value.Y.ToString("##0.000"), columnSize));
            sb.Append(PadToColumn((NewPegLocation == null) ? string.Empty : NewPegLocation.Value.X.ToString("##0.000"), columnSize));
            sb.Append(PadToColumn((NewPegLocation == null) ? string.Empty : NewPegLocation.Value.Z.ToString("##0.000"), columnSize));
            sb.Append(PadToColumn(this._NewPeg.PegType, columnSize));
            sb.Append(PadToColumn(HADMS, columnSize));
            sb.Append(PadToColumn((HD == null) ? string.Empty : HD.Value.ToString("##0.000"), columnSize));
            return sb.ToString();

        }

        /// <summary>
        /// Pads one space at a time up to columnSize and then cuts anything longer, so for any
        /// columnSize of 0 or more the result has exactly that length. Example: "PEG NAME" at 14
        /// with Left gains six trailing spaces. A null value prints as blanks, and a negative
        /// columnSize makes Substring throw.
        /// </summary>
        private static string PadToColumn(string value, int columnSize, PadMethod padMeth = PadMethod.Right)
        {
            if (value == null) value = string.Empty;
            if (padMeth == PadMethod.Right)
            {
                while (value.Length < columnSize)
                {
                    value = " " + value;
                }
            }
            else if (padMeth == PadMethod.Left)
            {
                while (value.Length < columnSize)
                {
                    value = value + " ";
                }
            }
            if (value.Length > columnSize)
            {
                value = value.Substring(0, columnSize);
            }
            return value;
        }

        /// <summary>
        /// Adds the setup location whenever a setup peg exists, even if SetupPegKnown is false; the
        /// new peg adds its point only when NewPegLocation can be computed.
        /// </summary>
        public BoundingBox Bounds
        {
            get
            {
                BoundingBox b = BoundingBox.Null;
                if (SetupPeg != null)
                    b.UnionWithSPoint3D(SetupPeg.Location);
                SPoint3D? np = NewPegLocation;
                if (np != null)
                    b.UnionWithSPoint3D(np.Value);
                return b;
            }
        }
    }




    /// <summary>
    /// Each setter is write-only and copies the value onto the NewPeg of every item present at that
    /// moment; items added later and setup pegs are not changed.
    /// </summary>
    public class PolarPegItemList : BindingList<PolarPegItem>
    {

        #region Properties

        public string PegGroup
        {
            set
            {
                foreach (PolarPegItem p in this)
                {
                    p.NewPeg.PegGroup = value;
                }
            }
        }

        public string PegType
        {
            set
            {
                foreach (PolarPegItem p in this)
                {
                    p.NewPeg.PegType = value;
                }
            }
        }

        public string Workplace
        {
            set
            {
                foreach (PolarPegItem p in this)
                {
                    p.NewPeg.Workplace = value;
                }
            }
        }

        #endregion

    }
}
