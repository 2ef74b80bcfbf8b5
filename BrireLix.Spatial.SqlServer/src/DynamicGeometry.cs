/*
 * Wraps a script reference and its parameter values, and builds a concrete geometry by running the
 * script's CreateGeometry function. Setting ScriptName or ScriptParameters calls Regenerate at
 * once, and reading from binary or text calls it too when no usable stored geometry comes with the
 * data. Almost every geometric query, transform and conversion is forwarded to the generated
 * geometry, with a fixed fallback answer when there is none. The binary form holds the DYNAMIC
 * type code, the script name, the parameter list, and then either the generated geometry or a
 * GEOMETRY code. The text form holds the same three parts in the same order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlTypes;
using System.Xml.Schema;
using System.Data.SqlClient;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using ProjNet;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

using System.Collections;
using BrireLix.Spatial.SqlServer.Scripting;
using BrireLix.Spatial.SqlServer.Scripting;

namespace BrireLix.Spatial.SqlServer
{
[Serializable]
[System.ComponentModel.Description("Dynamic Geometry object")]
public partial class DynamicGeometry : Geometry, IVertexEnumerable, IVertexSnapable
{
    /// <summary>
    /// Null until Regenerate succeeds or a read restores a stored geometry; every forwarding member
    /// checks for null before using it.
    /// </summary>
    private Geometry _GeneratedGeometry = null;

    /// <summary>
    /// One instance is shared by every read of Null, rather than a new one per call.
    /// </summary>
    private static readonly DynamicGeometry _Null = new DynamicGeometry();

    /// <summary>
    /// Null means no values were given; Regenerate then fills in the scriptlet's default values the
    /// first time it runs.
    /// </summary>
    private ParameterValueList _ScriptParameters = null;
    /// <summary>
    /// Either the inline text of a scriptlet, starting with "ScriptLet(", or a name looked up in
    /// ScriptletList.Cache; an empty value makes Regenerate do nothing.
    /// </summary>
    private String _ScriptName = "";

    public DynamicGeometry() : base()
    {
    }

    public override Geometry GeneratedGeometry { get { return _GeneratedGeometry; } }

    public override string ScriptName
    {
        get { return _ScriptName; }
        set
        {
            // Changing the name keeps the current parameter values, so values filled in for one
            // script are passed to the next one unless ScriptParameters is also set.
            _ScriptName = value; Regenerate();
        }
    }

    /// <summary>
    /// Setting the list to null makes the following Regenerate fill in the defaults again, as long
    /// as a script name is set.
    /// </summary>
    public override ParameterValueList ScriptParameters { get { return _ScriptParameters; } set { _ScriptParameters = value; Regenerate(); } }
    public override ParameterDefinitionList ScriptParameterDefinitions
    {
		get
		{
            Scriptlet scriptlet;
            if (!ReferencedScript())
		    {
		        // Inline scriptlet text is parsed again on each call, while Regenerate takes its
		        // scriptlet from ExecutionCache.Default.
		        scriptlet = Scriptlet.FromStringParser(new StringParser(_ScriptName));
		    }
		    else
		    {
		        // A referenced name that is not in the cache throws, so the cache must be loaded
		        // before the definitions are read.
		        if (!ScriptletList.Cache.TryGetValue(_ScriptName, out scriptlet))
		        {
		            throw new SpatialVUException("Referenced scriptlet '" + _ScriptName + "' not found in cache. make sure cache is loaded and contains all needed scripts");
		        }
		    }

		    return scriptlet.Parameters;
		}
    }

	public bool ReferencedScript()
	{
	    // The prefix test ignores case, and any other name, including an empty one, counts as a
	    // reference into the cache.
	    return !_ScriptName.StartsWith("ScriptLet(", StringComparison.CurrentCultureIgnoreCase);
	}

    /// <summary>
    /// Looks up the scriptlet, fills in default parameters if none are set, runs CreateGeometry and
    /// keeps its result; an empty script name leaves any existing generated geometry in place.
    /// </summary>
    public override void Regenerate()
    {
        if (String.IsNullOrEmpty(_ScriptName))
        {
            return;
        }

        Scriptlet scriptlet;
	    if (!ReferencedScript())
	    {
            scriptlet = ExecutionCache.Default.Lookup(_ScriptName);
	    }
	    else
	    {
		    if (!ScriptletList.Cache.TryGetValue(_ScriptName, out scriptlet))
		    {
		        throw new SpatialVUException("Referenced scriptlet '" + _ScriptName + "' not found in cache. make sure cache is loaded and contains all needed scripts");
		    }
	    }

        // Defaults are filled in only while the list is null; after that they are kept and reused
        // by later regenerations.
        if (_ScriptParameters == null)
        {
            _ScriptParameters = scriptlet.Parameters.GetValues();
        }

        // The function must return a Geometry; any other type of result is treated below as a
        // failure.
        Object o =  scriptlet.ExecuteFunction("CreateGeometry", _ScriptParameters);
        
        // The field is assigned before the check, so a failed run leaves no generated geometry,
        // even if an earlier run had produced one.
        _GeneratedGeometry = o as Geometry;

        if (_GeneratedGeometry == null)
        {
            // A null result is reported as "Unknown"; anything else is reported by its own
            // ToString text.
            if (o == null) o = "Unknown";
            throw new SpatialVUException("Unable to generate geometry for '" + _ScriptName + "': " + o.ToString());
        }
    }

        #region ISQLGeometry Members

        [System.ComponentModel.Category("Misc")]
        [System.ComponentModel.Description("Return number of 'Vertices' in this geometry if it has vertices.Used as a size measurement or to actually get the number of vertices")]
        public override int VertexCount
        {
            // From here on, each member forwards to the generated geometry, and without one it
            // returns a fixed value such as 0, null or an empty geometry.
            get { return (_GeneratedGeometry == null)?0:_GeneratedGeometry.VertexCount; }
        }

        [System.ComponentModel.Category("Open GIS")]
        [System.ComponentModel.Description("Dimension of this geometry")]
        public override int Dimension
        {
            // Returns -1 when nothing is generated, which also sends Envelope down its projected
            // branch.
            get { return (_GeneratedGeometry == null)?(-1):_GeneratedGeometry.Dimension; }
        }

        [System.ComponentModel.Category("Open GIS")]
        [System.ComponentModel.Description("Geometry Type")]
        public override string GeometryType
        {
            // Turns the code name into display text by replacing underscores with spaces.
            get { return GeometryCode.ToString().Replace('_',' '); }
        }

        [System.ComponentModel.Browsable(false)]
        public override GeometryTypeCode GeometryCode
        {
            get { return GeometryTypeCode.DYNAMIC; }
        }

        [System.ComponentModel.Browsable(false)]
        public override int GeometryTypeID { get { return (_GeneratedGeometry == null)?0:(short)_GeneratedGeometry.GeometryCode; } }

        public override BoundingBox Bounds()
        {
            return (_GeneratedGeometry == null)?(BoundingBox.Null):_GeneratedGeometry.Bounds();
        }

        public override double Area()
        {
            return (_GeneratedGeometry == null) ? (0) : _GeneratedGeometry.Area();
        }

        public override double Length()
        {
            return (_GeneratedGeometry == null) ? (0) : _GeneratedGeometry.Length();
        }

        public override double Volume()
        {
            return (_GeneratedGeometry == null) ? (0) : _GeneratedGeometry.Volume();
        }

        public override int IsClosed()
        {
            return (_GeneratedGeometry == null) ? (0) : _GeneratedGeometry.IsClosed();
        }

        public override int IsRing()
        {
            return (_GeneratedGeometry == null)?(0):_GeneratedGeometry.IsRing();
        }

        public override Geometry ToLineString()
        {
            return (_GeneratedGeometry == null)?null:_GeneratedGeometry.ToLineString();
        }

        public override Geometry ToMultiPolygon()
        {
            return (_GeneratedGeometry == null)?null:_GeneratedGeometry.ToMultiPolygon();
        }

        [System.ComponentModel.Category("Open GIS")]
        [System.ComponentModel.Description("Is the geometry simple per OGC specification")]
        public override int IsSimple()
        {
            return (_GeneratedGeometry == null)?1:_GeneratedGeometry.IsSimple();
        }

        [System.ComponentModel.Category("Open GIS")]
        [System.ComponentModel.Description("Is the empty")]
        public override int IsEmpty()
        {
            return (_GeneratedGeometry == null) ? 1 : _GeneratedGeometry.IsEmpty();
        }

        [System.ComponentModel.Category("Open GIS")]
        [System.ComponentModel.Description("Envelope of this geometry")]
        [System.ComponentModel.Browsable(false)]
        public override Geometry Envelope
        {
            get
            {
                // Geometries below three dimensions, and the -1 of the empty case, get their box
                // projected before the envelope is built; 3D ones use the full box.
                if (Dimension < 3)
                {
                    return Bounds().Project().Envelope();
                }
                else
                {
                    return Bounds().Envelope();
                }
            }
        }

        [System.ComponentModel.Category("Open GIS")]
        [System.ComponentModel.Description("Boundary of this geometry")]
        [System.ComponentModel.Browsable(false)]
        public override Geometry Boundary()
        {
            return (_GeneratedGeometry == null)?Geometry.Null:_GeneratedGeometry.Boundary();
        }

        [System.ComponentModel.Category("Open GIS")]
        [System.ComponentModel.Description("Centre of gravity of this geometry")]
        public override Geometry Centroid()
        {
            return (_GeneratedGeometry == null) ? PointZ.Null : _GeneratedGeometry.Centroid();
        }

        /// <summary>
        /// Writes only the OGC geometry form, without attributes; AsBinaryWithSRID below uses the
        /// Extended form and appends the attributes.
        /// </summary>
        public byte[] AsBinary()
        {
            MemoryStream mstm = new MemoryStream();
            BinaryWriter w = new System.IO.BinaryWriter(mstm);
            OGCBinaryWriter oc = new OGCBinaryWriter(w);
            WriteOGC(oc);
            w.Flush();
            return mstm.ToArray();
        }

        public SqlBytes ToWKB()
        {
            return new SqlBytes(AsBinary());
        }

        public byte[] AsBinaryWithSRID()
        {
            MemoryStream mstm = new MemoryStream();
            BinaryWriter w = new System.IO.BinaryWriter(mstm);
            OGCBinaryWriter oc = new OGCBinaryWriter(w, OGCBinaryWriter.RepresentationType.Extended);
            WriteOGC(oc);
            oc.WriteAttributes(this);
            w.Flush();
            return mstm.ToArray();
        }

        public SqlChars AsText()
        {
            return new SqlChars(ToString());
        }


        public override Geometry Intersection(Geometry rhs)
        {
            return (_GeneratedGeometry == null)?Geometry.Null:_GeneratedGeometry.Intersection(rhs);
        }

        public override Geometry Difference(Geometry rhs)
        {
            return (_GeneratedGeometry == null) ? Geometry.Null : _GeneratedGeometry.Difference(rhs);
        }

        public override Geometry Union(Geometry rhs)
        {
            if (_GeneratedGeometry != null)
            {
                return _GeneratedGeometry.Union(rhs);
            }
            else
            {
                // IsNull is true whenever there is no generated geometry, so in that case the
                // union is a copy of rhs.
                if (IsNull)
                {
                    return rhs.Clone();
                }
                else
                {
                    GeometryCollection gc = new GeometryCollection();
                    gc.Add(Clone());
                    gc.Add(rhs.Clone());
                    return MakeSame(gc);
                }
            }
        }

        public override Geometry SymmetricDifference(Geometry rhs)
        {
            return (_GeneratedGeometry == null) ? Geometry.Null : _GeneratedGeometry.SymmetricDifference(rhs);
        }

        public override Geometry Buffer(double d)
        {
            return (_GeneratedGeometry == null) ? Geometry.Null : _GeneratedGeometry.Buffer(d);
        }

        public override Geometry ConvexHull()
        {
            if (_GeneratedGeometry != null)
            {
                return _GeneratedGeometry.ConvexHull();
            }
            else
            {
                IVertexEnumerable v = this;
                if (v != null)
                {
                    ComplexZ cpx = new ComplexZ();
                    cpx.TriangulateVertices(v, false);
                    TinZ t = cpx.Boundary() as TinZ;
                    t.FillIndentations();
                    return MakeSame(t);
                }
                return this;
            }
        }

        public override int Equals(Geometry rhs)
        {
            // rhs is unwrapped first, so a wrapped geometry is compared by what it holds.
            rhs = rhs.BaseObject();
            if (_GeneratedGeometry != null)
            {
                return _GeneratedGeometry.Equals(rhs);
            }
            // With nothing generated, the result is 1 only when rhs has the same runtime type.
            return (GetType() == rhs.GetType())?1:0;
        }
        
        public override int Disjoint(Geometry rhs)
        {
            // With nothing generated, Intersects returns 0, so Disjoint returns 1.
            return (_GeneratedGeometry == null) ? 1-Intersects(rhs) : _GeneratedGeometry.Disjoint(rhs);
        }

        public override int Touches(Geometry rhs)
        {
            rhs = rhs.BaseObject();
            if (_GeneratedGeometry != null)
            {
                return _GeneratedGeometry.Touches(rhs);
            }

            // Reports touching when any one of the three DE-9IM patterns matches through Relate.
            return (Relate(rhs, "FT*******") == 1 ||
                    Relate(rhs, "F**T*****") == 1 ||
                    Relate(rhs, "F***T****") == 1)
                ? 1
                : 0;
        }

        public override int Within(Geometry rhs)
        {
            // Passes the question to rhs as Contains, with this as the argument, so rhs decides.
            return rhs.Contains(this);
        }

        public override int Overlaps(Geometry rhs)
        {
            rhs = rhs.BaseObject();
            if (_GeneratedGeometry != null)
            {
                return _GeneratedGeometry.Overlaps(rhs);
            }

            // In the fallback, the pattern depends on the types of both sides: point or polygon
            // pairs use T*T***T**, line pairs use 1*T***T**, and any other pair gives 0.
            bool aa = (GetType() == typeof(Polygon) || GetType() == typeof(MultiPolygon)) &&
            (rhs.GetType() == typeof(Polygon) || rhs.GetType() == typeof(MultiPolygon));

            bool bb = (GetType() == typeof(LineString) || GetType() == typeof(MultiLineString) || GetType() == typeof(Arc)) &&
                (rhs.GetType() == typeof(LineString) || rhs.GetType() == typeof(MultiLineString));

            if (((GetType() == typeof(Point) || GetType() == typeof(MultiPoint)) && (rhs.GetType() == typeof(Point) || rhs.GetType() == typeof(MultiPoint))) || aa)
            {
                return Relate(rhs, "T*T***T**");
            }
            else
            {
                if (bb)
                {
                    return Relate(rhs, "1*T***T**");
                }
            }
            return 0;
        }

        public override int Crosses(Geometry rhs)
        {
            rhs = rhs.BaseObject();
            if (_GeneratedGeometry != null)
            {
                return _GeneratedGeometry.Crosses(rhs);
            }

            bool aa = (GetType() == typeof(Point) || GetType() == typeof(MultiPoint));
            bool bb = (rhs.GetType() == typeof(Polygon) || rhs.GetType() == typeof(MultiPolygon));
            bool cc = (GetType() == typeof(LineString) || GetType() == typeof(MultiLineString) || GetType() == typeof(Arc));
            bool dd = (rhs.GetType() == typeof(LineString) || rhs.GetType() == typeof(MultiLineString) || GetType() == typeof(Arc));

            if ((aa && dd) || (aa && bb) || (cc && bb))
            {
                // Point against line or polygon, and line against polygon, use T*T******; two
                // lines use 0********.
                return Relate(rhs, "T*T******");
            }
            else
            {
                if (cc && dd)
                {
                    return Relate(rhs, "0********");
                }
            }
            return 0;

        }

        public override int Intersects(Geometry rhs)
        {
            return (_GeneratedGeometry == null) ? 0 : _GeneratedGeometry.Intersects(rhs);
        }

        public override int Contains(Geometry rhs)
         {
             // The fallback uses the DE-9IM pattern T*****FF*, which is the usual pattern for
             // Contains.
             return (_GeneratedGeometry == null) ? Relate(rhs, "T*****FF*") : _GeneratedGeometry.Contains(rhs);
        }

        public override int Relate(Geometry rhs, string patternMatrix)
        {
            if (_GeneratedGeometry != null)
            {
                return _GeneratedGeometry.Relate(rhs,patternMatrix);
            }
            // rhs is moved into this geometry's SRID before the relation is computed, and the
            // resulting matrix string is then tested against the pattern.
            rhs = rhs.TransformCoordinates(this.SRID);
            return new GeometryRelation(Relation(rhs)).Satisfies(new GeometryRelation(patternMatrix)) == true ? 1 : 0;
        }

        public override string Relation(Geometry rhs)
        {
            // An all-F matrix means no part of either geometry meets the other.
            return (_GeneratedGeometry == null) ? "FFFFFFFFF" : _GeneratedGeometry.Relation(rhs);
        }

        public override double Distance(Geometry rhs)
        {
            return (_GeneratedGeometry == null) ? 0 : _GeneratedGeometry.Distance(rhs);
        }
        #endregion

        #region  IBinarySerialize interface functions

        public override void Read(System.IO.BinaryReader rr)
        {
            OGCBinaryReader bi = new OGCBinaryReader(rr, false);
            ReadOGC(bi);
            // The attributes follow the geometry in the stream, so they must be read after
            // ReadOGC.
            bi.ReadAttributes(this);//Now we have read the stuff added to the format for attributes
        }

        public override void Write(System.IO.BinaryWriter ww)
        {
            OGCBinaryWriter bo = new OGCBinaryWriter(ww);
            WriteOGC(bo);
            bo.WriteAttributes(this);
        }

        /// <summary>
        /// The field order here must match ReadOGC: type code, script name, parameters, then the
        /// generated geometry or a GEOMETRY marker.
        /// </summary>
        public override void WriteOGC(OGCBinaryWriter w)
        {
            w.WriteGeometryTypeCode(GeometryCode);//Type code
            w.Write(_ScriptName);
            (_ScriptParameters ?? new ParameterValueList()).Write(w.Writer);
            if (_GeneratedGeometry != null)
            {
                _GeneratedGeometry.WriteOGC(w);
            }
            else
            {
                // This marker stands for "no generated geometry"; ReadGeometry turns it into
                // Geometry.Null.
                w.WriteGeometryTypeCode(GeometryTypeCode.GEOMETRY);// " NULL";
            }
        }

        public override void ReadOGC(OGCBinaryReader r)
        {
            r.ExpectGeometryTypeCode(GeometryCode);

            _ScriptName = r.ReadString();
            // A fresh list is always read, because WriteOGC writes an empty list in place of null.
            _ScriptParameters = new ParameterValueList();
            _ScriptParameters.Read(r.Reader);

            // The nested geometry is read by its own type code, so any supported type can be
            // stored here.
            _GeneratedGeometry = ReadGeometry(r);

            // When the stored geometry is missing or null, it is rebuilt from the script, which
            // must then be available, in the cache for a referenced name.
            if (_GeneratedGeometry == null || _GeneratedGeometry.IsNull)
            {
                Regenerate();
            }
        }
        #endregion

        #region IGeometry
        public static Geometry FromBinary(byte[] buffer)
        {
            // A null buffer gives Geometry.Null instead of an exception.
            return (buffer == null) ? Geometry.Null : Geometry.FromBinary(new BinaryReader(new MemoryStream(buffer)));
        }

        public static Geometry FromBinary(BinaryReader r)
        {
            OGCBinaryReader bi = new OGCBinaryReader(r, false);
            Geometry result = ReadGeometry(bi);
            bi.ReadAttributes(result);//Now we have read the stuff added to the format for attributes
            return result;
        }

        internal static Geometry ReadGeometry(OGCBinaryReader r)
        {
            // The code is only peeked, not consumed, so the concrete type's ReadOGC can check it
            // again itself.
            GeometryTypeCode code = r.PeekGeometryTypeCode();
            if (code == GeometryTypeCode.GEOMETRY)
            {
                return Geometry.Null;
            }

            Geometry.VerifyLicense(null);

            if (Geometry.SupportedGeometries.ContainsKey(code))
            {
                // Creates the registered type with its parameterless constructor and lets it read
                // its own fields; codes that are not registered throw.
                Geometry result = (Geometry)Activator.CreateInstance(Geometry.SupportedGeometries[code]);
                result.ReadOGC(r);
                return result;
            }

            throw new SpatialVUException("Unable to Read unknown geometry type: " + code.ToString());
        }

        /// <summary>
        /// True when nothing is generated or when the generated geometry is itself null.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override bool IsNull { get { return (_GeneratedGeometry == null || _GeneratedGeometry.IsNull); } }

        public override void ToStringBuilder(StringBuilder sb)
        {
            // Produces GeometryType(name,parameters,geometry), which is the layout FromString
            // reads; GEOMETRY() stands in when nothing is generated.
            sb.Append(GeometryType + "(");
            sb.Append(_ScriptName);
            sb.Append(',');
            
            (_ScriptParameters ?? new ParameterValueList()).ToStringBuilder(sb);
            
            sb.Append(',');
            if (_GeneratedGeometry != null)
            {
                _GeneratedGeometry.ToStringBuilder(sb);
            }
            else
            {
                sb.Append("GEOMETRY()");
            }
            sb.Append (')');
        }

        public static DynamicGeometry Parse
        (System.Data.SqlTypes.SqlString s)
        {
            StringParser sp = new StringParser(s.Value);
            DynamicGeometry result = new DynamicGeometry();

            result.FromString(sp);

            return result;
        }

        /// <summary>
        /// Accepts an empty form, just the type code and "()", as well as the full name, parameters
        /// and geometry form; the parameters and geometry parts are optional.
        /// </summary>
        public override void FromString(StringParser sp)
        {
            if (!sp.PassGeoCode(GeometryType))
            {
                throw new SpatialVUException("Expected '" + GeometryType + "' in Dynamic geometry representation");
            }

            if (!sp.Pass("("))
            {
                throw new SpatialVUException("Expected '(' after '" + GeometryType + "' in Dynamic geometry representation");
            }

            // An empty body returns at once, without setting a name or regenerating.
            if (sp.Pass(")"))
            {//GEOMETRY()
                return;
            }

            int posA = sp.Position;
            if (sp.Pass("Scriptlet("))
            {
                // Rewinds so the scriptlet parser sees its own "Scriptlet(" prefix; the name
                // stored is the parsed scriptlet's text form.
                sp.Position = posA;
                Scriptlet s = Scriptlet.FromStringParser(sp);
                _ScriptName = s.ToString();
            }
            else
            {
                if (!sp.PassVariableName(ref _ScriptName))
                {
                    throw new SpatialVUException("Expected valid script name after '" + GeometryType + "(' in Dynamic geometry representation");
                }
            }

            // A geometry can follow only after a parameter list, since its comma is tested only
            // inside this branch.
            if (sp.Pass(","))
            {
                _ScriptParameters = ParameterValueList.FromStringParser(sp);
                if (sp.Pass(","))
                {
                    _GeneratedGeometry = Geometry.CreateFromParser(sp);
                }
            }

            if (!sp.Pass(")"))
            {
                throw new SpatialVUException("Expected ')' in Dynamic geometry representation");
            }

            // The script runs only when no usable geometry was parsed, so stored text does not
            // trigger a new run of the script.
            if (_GeneratedGeometry == null || _GeneratedGeometry.IsNull)
            {
                Regenerate();
            }
        }

        [System.ComponentModel.Browsable(false)]
        public static DynamicGeometry Null { get { return _Null; } }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            ToStringBuilder(sb);

            // Text longer than MAX_TOSTRING_SIZE characters is cut at that length and marked
            // "<<Incomplete>>", so output cut this way does not parse back.
            if (sb.Length < Parameters.TheParameters.MAX_TOSTRING_SIZE)
            {
                return sb.ToString();
            }
            else
            {
                return sb.ToString(0, Parameters.TheParameters.MAX_TOSTRING_SIZE) + "<<Incomplete>>";
            }

        }

        #endregion

        public override Geometry Clone()
        {
            if (_GeneratedGeometry != null)
            {
                // The copy is of the generated geometry alone, not a DynamicGeometry, so the
                // script name and parameters are not carried over; a plain Geometry is returned
                // when nothing is generated.
                return _GeneratedGeometry.Clone();
            }
            else
            {
                return new Geometry();
            }
        }

        public override void TransformInPlace(AffineTransform tx)
        {
            if (_GeneratedGeometry != null)
            {
                _GeneratedGeometry.TransformInPlace(tx);
            }
        }
        public override Geometry Transform(AffineTransform tx)
        {
            // Works on that copy, so this object is left unchanged and the result is a plain
            // geometry.
            Geometry result = Clone();
            result.TransformInPlace(tx);
            return result.BaseObject();
        }

        public override bool Hook(double px, double py, PerspectiveTransform tx, double tolerance, HookList list)
        {
            if (_GeneratedGeometry != null)
            {
                bool result = _GeneratedGeometry.Hook(px, py, tx, tolerance, list);
                // Hook entries that point at the generated geometry are replaced by ones that
                // point at this wrapper, keeping their distance and position, so callers get the
                // dynamic object back.
                for (int i = 0; i < list.Count; i++)
                {
                    if (_GeneratedGeometry == list[i].Geometry)
                    {
                        list[i] = new HookDescriptor(this, list[i].Distance, list[i].HookPosition);
                    }
                }
                return result;
            }
            else
            {
                return false;
            }
        }


        public override Geometry TransformCoordinates(int newSrid)
        {
            // Returns the converted generated geometry, or this same object when nothing is
            // generated.
            return (_GeneratedGeometry == null) ? this : _GeneratedGeometry.TransformCoordinates(newSrid);
        }

        public override void TransformCoordinatesInPlace(int newSrid)
        {
            if (_GeneratedGeometry != null)
            {
                _GeneratedGeometry.TransformCoordinatesInPlace(newSrid);
            }
        }

        public override Geometry TransformCoordinateSystem(CoordinateTransformation tx)
        {
            return (_GeneratedGeometry == null) ? this : _GeneratedGeometry.TransformCoordinateSystem(tx);
        }

        public override void TransformCoordinateSystemInPlace(CoordinateTransformation tx)
        {
            if (_GeneratedGeometry != null)
            {
                _GeneratedGeometry.TransformCoordinateSystemInPlace(tx);
            }
        }

        public static System.Xml.XmlQualifiedName MySchema(XmlSchemaSet xs)
        {
            // Loads the embedded XSD resource into the given schema set and names the element type
            // DynamicGeometry.
            XmlSerializer xser = new XmlSerializer(typeof(XmlSchema));

            XmlSchema x;
            using (System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(typeof(Geometry).Assembly.GetManifestResourceStream("BrireLix.Spatial." +
                                                                                                "DynamicGeometry.xsd")))
            {
                x = (XmlSchema)xser.Deserialize(reader, null);
            }

            xs.XmlResolver = new System.Xml.XmlUrlResolver();
            xs.Add(x);
            return new System.Xml.XmlQualifiedName("DynamicGeometry");
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        private static byte HexDigitValue(char c)
        {
            // Any character that is not a hex digit counts as 0; for example, 'B' gives 11 and 'x'
            // gives 0.
            if ((c >= '0') && (c <= '9')) return (byte)(c - '0');
            if ((c >= 'a') && (c <= 'f')) return (byte)(c - 'a' + 10);
            if ((c >= 'A') && (c <= 'F')) return (byte)(c - 'A' + 10);
            return 0;
        }

        private static byte HexPairToByte(char a, char b)
        {
            // The first character is the high nibble; for example, '4' and 'F' give 16*4+15 = 79.
            return (byte)(16 * HexDigitValue(a) + HexDigitValue(b));
        }


        public void ReadXml(System.Xml.XmlReader reader)
        {
            string s = "";
            // Reads a single node, which must be a "binary" element; any other node name throws.
            for (int i = 0; i < 1; i++)
            {
                if (!reader.Read()) break;
                if (reader.Name == "binary")
                {
                    s = reader.ReadString().Trim();
                    // Two characters make one byte, so an odd last character is dropped; for
                    // example, a text of 9 characters gives 4 bytes.
                    byte[] bb = new byte[s.Length / 2];
                    for (int j = 0; j < s.Length / 2; j++)
                    {
                        bb[j] = HexPairToByte(s[2 * j], s[2 * j + 1]);
                    }
                    if (GetType() == typeof(Geometry))
                    {
                        _GeneratedGeometry = FromBinary(bb);
                        return;
                    }
                    else
                    {
                        // Reads the bytes the same way Read does: the geometry first, then the
                        // attributes.
                        OGCBinaryReader bi = new OGCBinaryReader(new BinaryReader(new MemoryStream(bb)), false);
                        ReadOGC(bi);
                        bi.ReadAttributes(this);//Now we have read the stuff added to the format for attributes
                    }
                }
                else
                {
                    throw new SpatialVUException("Unexpected node encountered in XML deserialization: " + reader.Name);
                }
            }

        }

        public void WriteXml(XmlWriter writer)
        {
            // Writes the object as hex text in a "binary" element, which ReadXml decodes back.
            writer.WriteElementString("binary", ToHexadecimal());
        }

        public Geometry GetVertices()
        {
            // Returns MultiPointZ.Null when nothing is generated.
            return (_GeneratedGeometry == null)?MultiPointZ.Null:_GeneratedGeometry.GetVertices();
        }

        public IEnumerable<SPoint3D> Vertices
        {
            // Goes through the explicit IVertexEnumerable implementation, which yields the
            // generated geometry's vertices, or nothing when there are none.
            get { return ((IVertexEnumerable)this).Vertices; }
        }

        public IEnumerable<IEnumerable<SPoint3D>> SnapableVertices
        {
            get { return ((IVertexSnapable)this).SnapableVertices; }
        }
   }//class DynamicGeometry
}
