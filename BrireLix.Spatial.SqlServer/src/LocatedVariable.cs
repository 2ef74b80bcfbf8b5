/*
 * Holds a 3D point together with a fixed-length array of double values, as a SQL Server
 * user-defined type. Its binary form is the location, then the value count as a 32-bit integer,
 * then each value. The hexadecimal and XML forms are that binary written as two hex digits per
 * byte. Every path that reads data in ends in Read. A count of zero marks the null instance.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;
using System.IO;
using System.Reflection;
using System.Text;
using System.ComponentModel;

namespace BrireLix.Spatial.SqlServer
{
    [Serializable]
    [Description("Variable values at a location")]
    [System.Xml.Serialization.XmlSchemaProvider("MySchema")]
    [SpatialType(IsMining = true)]
    public class LocatedVariable : IBinarySerialize, ILocatable, IXmlSerializable, System.Data.SqlTypes.INullable
    {
        /// <summary>
        /// Starts with one value, so a default-built instance is not null.
        /// </summary>
        public LocatedVariable()
        {
            this._Numvars = 1;
            this._Values = new Double[1];
        }

        public LocatedVariable(int numVars)
        {
            this._Numvars = numVars;
            this._Values = new Double[numVars];
        }

        /// <summary>
        /// Copies the given values into a new array, so later changes to the caller's array do not
        /// reach this instance.
        /// </summary>
        public LocatedVariable(SPoint3D location, params Double[] values)
        {
            this._Numvars = values.Length;
            this._Location = location;
            this._Values = new Double[this._Numvars];
            for (int i = 0; i < this._Numvars; i++)
            {
                this._Values[i] = values[i];
            }
        }

        /// <summary>
        /// Shared null instance with zero values. IsNull is true for it and for any instance whose
        /// count is set to zero.
        /// </summary>
        static private readonly LocatedVariable _Null = new LocatedVariable(0);

        private SPoint3D _Location;
        private int _Numvars;
        private double[] _Values;

        public SPoint3D Location
        {
            get { return _Location; }
            set { _Location = value; }
        }
        /// <summary>
        /// Changing the count allocates a new zero-filled array and drops all current values.
        /// Setting the same count keeps them.
        /// </summary>
        public int Numvars
        {
            get { return _Numvars; }
            set
            {
                if (_Numvars != value)
                {
                    _Numvars = value;
                    _Values = new double[value];
                }
            }
        }

        public static LocatedVariable Create1(SPoint3D location, double val)
        {
            return new LocatedVariable(location, new Double[] { val });
        }

        public static LocatedVariable Create2(SPoint3D location, double val1, double val2)
        {
            return new LocatedVariable(location, new Double[] { val1, val2 });
        }

        public static LocatedVariable Create3(SPoint3D location, double val1, double val2, double val3)
        {
            return new LocatedVariable(location, new Double[] { val1, val2, val3 });
        }

        public static LocatedVariable Create4(SPoint3D location, double val1, double val2, double val3, double val4)
        {
            return new LocatedVariable(location, new Double[] { val1, val2, val3, val4 });
        }

        /// <summary>
        /// Returns the internal array itself, so writes through it change this instance.
        /// </summary>
        public double[] Values { get { return _Values; } }

        public double GetValue(int var)
        {
            return _Values[var];
        }

        /// <example> This sample shows how to call the <see cref="SetValue"/> method.
        /// <code>
        ///     SetValue(ind, value);
        /// </code>
        /// </example>
        public void SetValue(int ind, double value)
        {
            _Values[ind] = value;
        }

        /// <summary>
        /// Reads fields in the order Write produces them. The count is rejected when it is negative
        /// or, on a seekable stream, when it exceeds the number of doubles the remaining bytes can
        /// hold: with 40 bytes left, at most 5 values are accepted. On such a stream the check runs
        /// before Numvars allocates an array for the count.
        /// </summary>
        public void Read(BinaryReader r)
        {
            _Location.Read(r);
            int numVars = r.ReadInt32();
            if (numVars < 0 ||
                (r.BaseStream.CanSeek && numVars > (r.BaseStream.Length - r.BaseStream.Position) / sizeof(double)))
            {
                throw new SpatialVUException("Invalid variable count in binary data: " + numVars);
            }
            this.Numvars = numVars;
            for (int i = 0; i < this._Numvars; i++)
            {
                this._Values[i] = r.ReadDouble();
            }
        }

        public void Write(BinaryWriter w)
        {
            _Location.Write(w);
            w.Write(_Numvars);
            for (int i = 0; i < this._Numvars; i++)
            {
                w.Write(this._Values[i]);
            }
        }


        public byte[] AsBinary()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            this.Write(w);
            return ms.GetBuffer();
        }

        /// <summary>
        /// A null buffer gives a default instance with one value, not the Null instance.
        /// </summary>
        public static LocatedVariable FromBinary(byte[] buffer)
        {
            if (buffer == null)
                return new LocatedVariable();

            return FromBinary(new BinaryReader(new MemoryStream(buffer)));
        }

        ///<exclude/>
        public static LocatedVariable FromBinary(BinaryReader r)
        {
            LocatedVariable ov = new LocatedVariable();
            ov.Read(r);
            return ov;
        }

        /// <summary>
        /// Generates the XML Schema for use in XML serialization and
        /// exposing the type to SQL Server.
        /// </summary>
        public static XmlQualifiedName MySchema(XmlSchemaSet xs)
        {
            // Loads the schema from an XSD embedded in the assembly that defines Geometry and adds
            // it to the given set. The returned name identifies the type within that schema.
            XmlSerializer serial = new XmlSerializer(typeof(XmlSchema));
            XmlSchema s =
                (XmlSchema)serial.Deserialize(
                new XmlTextReader(typeof(Geometry).Assembly.GetManifestResourceStream("BrireLix.Spatial.LocatedVariable.xsd")), null);
            xs.XmlResolver = new XmlUrlResolver();
            xs.Add(s);
            return new XmlQualifiedName("locatedVariable");
        }

        /// <summary>
        /// Returns null because the schema comes from MySchema, which the XmlSchemaProvider
        /// attribute on the class names.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Maps one hex digit of either case to its value; any other character counts as 0.
        /// </summary>
        private static byte ToHexNum(char c)
        {
            if (c >= '0' && c <= '9') return (byte)(c - '0');
            if (c >= 'a' && c <= 'f') return (byte)(c - 'a' + 10);
            if (c >= 'A' && c <= 'F') return (byte)(c - 'A' + 10);
            return 0;
        }

        /// <summary>
        /// Combines two digits, high digit first: 'F','F' gives 255 and '0','A' gives 10.
        /// </summary>
        private static byte ToHexNum(char c1,char c2)
        {
            return (byte)( ToHexNum(c1) * 16 + ToHexNum(c2));
        }

        /// <summary>
        /// Expects a single "binary" element whose text is the hex form WriteXml produces; the loop
        /// body runs at most once. After decoding, it consumes two end tags: the binary element's
        /// and the enclosing element's. Any other first node throws.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            string hexstr="";

            for (int i = 0; i < 1; i++)
            {
                if(!reader.Read())
                {
                    break;
                }
                if (reader.Name == "binary")
                {
                    hexstr = reader.ReadString().Trim();
                    // Halving the length drops an odd trailing hex digit.
                    byte[] xx = new byte[hexstr.Length / 2];
                    for (int j = 0; j < hexstr.Length / 2; j++)
                    {
                        xx[j] = ToHexNum(hexstr[2 * j], hexstr[2 * j + 1]);
                    }
                    Read(new BinaryReader(new MemoryStream(xx)));
                    reader.ReadEndElement();
                    reader.ReadEndElement();
                }
                else
                {
                    throw new SpatialVUException("Unexpected node encountered in XML deserialization: " + reader.Name);
                }
            }

        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteElementString("binary", ToHexadecimal());
        }

        ///<exclude/>
        public bool IsNull
        {
            get { return _Numvars == 0; }
        }

        public virtual void FromString(StringParser sp)
        {
            Geometry.VerifyLicense(null);
        }

        /// <summary>
        /// Decodes the same way as ReadXml, so an odd trailing digit is dropped and non-hex
        /// characters read as 0.
        /// </summary>
        public static LocatedVariable FromHex(string iHexString)
        {
            byte[] binary = new byte[iHexString.Length / 2];
            for (int i = 0; i < iHexString.Length / 2; i++)
            {
                binary[i] = ToHexNum(iHexString[2 * i], iHexString[2 * i + 1]);
            }
            return FromBinary(binary);
        }

        public virtual void ToStringBuilder(StringBuilder sb)
        {
        }

        ///<exclude/>
        public override string ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// Writes two uppercase hex digits for each byte AsBinary returns, so a byte of 10 becomes
        /// "0A".
        /// </summary>
        public string ToHexadecimal()
        {
            byte[] bytes = this.AsBinary();
            StringBuilder result = new StringBuilder(bytes.GetLength(0) * 2);
            foreach (byte b in bytes)
            {
                result.Append(b.ToString("X2"));
            }
            return result.ToString();
        }

        /// <summary>
        /// Builds a default instance and lets FromString fill it from the parser.
        /// </summary>
        public static LocatedVariable Parse(System.Data.SqlTypes.SqlString s)
        {
            StringParser sp = new StringParser(s.Value);
            LocatedVariable locatedVariable = new LocatedVariable();
            locatedVariable.FromString(sp);
            return locatedVariable;
        }

        [Browsable(false)]
        public static LocatedVariable Null
        {
            get { return _Null; }
        }

        public SPoint3D Position
        {
            get { return this.Location; }
        }
    }
}
