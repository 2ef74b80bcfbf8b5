/*
 * Holds one survey peg: its name, group and type, a 3D location, three optional elevations, a
 * backsight reference and a workplace, with XML read and write. The location is kept in Cartesian
 * form in _Location. X, Y and Z read and write it directly, while SX and SY pass it through the
 * shared static CartesianToSurvey transform in both directions. ReadXML and WriteXML use the same
 * attribute names, so a peg written by one can be read back by the other.
 */
namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    public class Peg
    {
        #region Static

        /// <summary>
        /// Shared by every peg and by PolarPegItem when it converts computed points, so replacing
        /// or changing it alters SX and SY for all pegs at once.
        /// </summary>
        public static FlipTransform CartesianToSurvey { get; set; } = new FlipTransform()
        {
            Swap = true,
            XFactor = -1,
            YFactor = -1
        };

        #endregion Static

        #region Attributes

        /// <summary>
        /// Name, group and type start as null, while the backsight ID and workplace start empty;
        /// ReadXML passes string.Empty as the fallback for all five.
        /// </summary>
        private string _Name;
        private string _PegGroup;
        private string _PegType;
        /// <summary>
        /// SPoint3D is a value type, since it is used as SPoint3D? elsewhere, so this field holds
        /// the coordinates themselves and Location hands out copies.
        /// </summary>
        private Spatial.SPoint3D _Location;
        private double? _FloorElevation;
        private double? _GradeElevation;
        private double? _ReefElevation;
        private string _BacksightPegID = string.Empty;
        private string _Workplace = string.Empty;

        #endregion Attributes

        #region Properties

        public string Name
        {
            get
            {
                return _Name;
            }

            set
            {
                _Name = value;
            }
        }

        public string PegGroup
        {
            get
            {
                return _PegGroup;
            }

            set
            {
                _PegGroup = value;
            }
        }

        public string PegType
        {
            get
            {
                return _PegType;
            }

            set
            {
                _PegType = value;
            }
        }

        public Spatial.SPoint3D Location
        {
            get
            {
                return _Location;
            }

            set
            {
                _Location = value;
            }
        }

        /// <summary>
        /// Location returns a copy, so single coordinates are changed through X, Y and Z, which
        /// write the field itself.
        /// </summary>
        public double X
        {
            get
            {
                return _Location.X;
            }
            set
            {
                _Location.X = value;
            }
        }

        /// <summary>
        /// Reads X and Y together through CartesianToSurvey, so the result can depend on both
        /// Cartesian coordinates. The setter passes the current X and Y to ReverseApplyX by ref and
        /// stores both back, so setting SX may move Y as well as X.
        /// </summary>
        public double SX
        {
            get
            {
                return CartesianToSurvey.AppliedX(_Location.X, _Location.Y);
            }

            set
            {
                double xx = _Location.X;
                double yy = _Location.Y;
                CartesianToSurvey.ReverseApplyX(value, ref xx, ref yy);
                _Location.X = xx;
                _Location.Y = yy;
            }
        }

        public double Y
        {
            get
            {
                return _Location.Y;
            }

            set
            {
                _Location.Y = value;
            }
        }

        /// <summary>
        /// Mirrors SX: the current pair goes to ReverseApplyY by ref and both results are stored,
        /// so setting SY may change X too.
        /// </summary>
        public double SY
        {
            get
            {
                return CartesianToSurvey.AppliedY(_Location.X, _Location.Y);
            }

            set
            {
                double xx = _Location.X;
                double yy = _Location.Y;
                CartesianToSurvey.ReverseApplyY(value, ref xx, ref yy);
                _Location.X = xx;
                _Location.Y = yy;
            }
        }

        public double Z
        {
            get
            {
                return _Location.Z;
            }
            set
            {
                _Location.Z = value;
            }

        }

        /// <summary>
        /// Null means no value, and WriteXML writes a null elevation as an empty attribute, since a
        /// null double? formats as empty text.
        /// </summary>
        public double? FloorElevation
        {
            get
            {
                return _FloorElevation;
            }

            set
            {
                _FloorElevation = value;
            }
        }

        public double? GradeElevation
        {
            get
            {
                return _GradeElevation;
            }

            set
            {
                _GradeElevation = value;
            }
        }

        public double? ReefElevation
        {
            get
            {
                return _ReefElevation;
            }

            set
            {
                _ReefElevation = value;
            }
        }

        public string BacksightPegID
        {
            get
            {
                return _BacksightPegID;
            }

            set
            {
                _BacksightPegID = value;
            }
        }

        public string Workplace
        {
            get
            {
                return _Workplace;
            }

            set
            {
                _Workplace = value;
            }
        }

        #endregion Properties

        #region Functions

        /// <summary>
        /// Copies field by field. Strings are immutable and the location is a value, so later edits
        /// to either peg do not reach the other.
        /// </summary>
        public Peg Clone()
        {
            return new Peg()
            {
                _BacksightPegID = _BacksightPegID,
                _FloorElevation = _FloorElevation,
                _GradeElevation = _GradeElevation,
                _Location = _Location,
                _Name = _Name,
                _PegGroup = _PegGroup,
                _PegType = _PegType,
                _ReefElevation = _ReefElevation,
                _Workplace = _Workplace
            };
        }

        /// <summary>
        /// Reads only attributes of xn itself, by name, so their order in the XML does not matter.
        /// Each read supplies a fallback: empty text, 0 for coordinates and null for the
        /// elevations.
        /// </summary>
        public void ReadXML(System.Xml.XmlNode xn)
        {
            _Name = XmlHelper.Attribute(xn, "Name", string.Empty);
            _PegType = XmlHelper.Attribute(xn, "PegType", string.Empty);
            _PegGroup = XmlHelper.Attribute(xn, "PegGroup", string.Empty);
            _Workplace = XmlHelper.Attribute(xn, "Workplace", string.Empty);
            _Location.X = XmlHelper.AttributeDouble(xn, "X", 0);
            _Location.Y = XmlHelper.AttributeDouble(xn, "Y", 0);
            _Location.Z = XmlHelper.AttributeDouble(xn, "Z", 0);
            _BacksightPegID = XmlHelper.Attribute(xn, "BacksightPegID", string.Empty);
            _FloorElevation = XmlHelper.AttributeNullableDouble(xn, "FloorElevation", null);
            _GradeElevation = XmlHelper.AttributeNullableDouble(xn, "GradeElevation", null);
            _ReefElevation = XmlHelper.AttributeNullableDouble(xn, "ReefElevation", null);
        }

        /// <summary>
        /// The element name comes from the caller, so PolarPegItem can store the same kind of peg
        /// as NewPeg or SetupPeg. Null elevations come out as empty attribute values.
        /// </summary>
        public void WriteXML(System.Xml.XmlWriter xw, string nodeName)
        {
            xw.WriteStartElement(nodeName);
            xw.WriteAttributeString("Name", _Name);
            xw.WriteAttributeString("X", _Location.X.ToString());
            xw.WriteAttributeString("Y", _Location.Y.ToString());
            xw.WriteAttributeString("Z", _Location.Z.ToString());
            xw.WriteAttributeString("PegType", _PegType);
            xw.WriteAttributeString("PegGroup", _PegGroup);
            xw.WriteAttributeString("BacksightPegID", _BacksightPegID);
            xw.WriteAttributeString("Workplace", _Workplace);
            xw.WriteAttributeString("FloorElevation", _FloorElevation.ToString());
            xw.WriteAttributeString("GradeElevation", _GradeElevation.ToString());
            xw.WriteAttributeString("ReefElevation", _ReefElevation.ToString());
            xw.WriteEndElement();
        }

        #endregion Functions
    }
}
