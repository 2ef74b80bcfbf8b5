/*
 * Exposes variogram buckets, variogram specifications, workplaces and workplace sets to SQL Server
 * as user-defined types, each a thin wrapper that forwards its properties, methods, binary
 * Read/Write, text form and null test to the native object held in its public BaseObject field.
 * SQL Server rebuilds a wrapper by calling the parameterless constructor and then Read, which is
 * why each Read creates BaseObject on demand. The Stope part holds stope dimensions, name
 * patterns, perimeter and access geometries and two workplace sets, and round-trips them through
 * binary, XML and a "Stope(name=value,...)" text form. Calculate offsets two road edges from the
 * access line, lays the left and right workplace sets out against them, and cuts the access into
 * closed polygon segments. Changes in either workplace set surface as the Stope's Changed event.
 */
using Microsoft.SqlServer.Server;
using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.IO;
using System.Xml.Serialization;

namespace BrireLix.Spatial.SqlServer
{
	#region Variogram Bucket

	/// <summary>
	/// SQL Server user-defined type. This is a UDT that wraps the native VariogramBucket.
	/// </summary>
	/// 
	/// <remarks>Implements serialization / deserialization, and supports the 
	/// SqlFacet attribute for schema generation.</remarks>
	/// 
	[Serializable]
	[SqlUserDefinedType(Format.UserDefined,
		MaxByteSize = -1)]
	[Description("Experimental variogram bucket")]
	[XmlSchemaProvider("MySchema")]
	[SpatialType(IsMining = true)]
	public class SqlVariogramBucket : IBinarySerialize, INullable, Microsoft.SqlServer.Server.IBinarySerialize
	{
		#region Data Members

		/// <summary>
		/// Exposes the base variogram bucket object.
		/// </summary>
		public VariogramBucket BaseObject;

		#endregion

		#region Constructors

		/// <summary>
		/// The parameterless constructor leaves BaseObject null; SQL Server creates the instance
		/// this way and then calls Read, and any member other than Read used before that throws
		/// NullReferenceException.
		/// </summary>
		public SqlVariogramBucket() { }

		public SqlVariogramBucket(VariogramBucket bkt)
		{
			// Stores the reference itself, so changes made through this wrapper reach the same
			// VariogramBucket the caller passed in.
			BaseObject = bkt;
		}

		#endregion

		#region SQL Specific Overrides and Operators

		/// <summary>
		/// Built once; the Null property hands out this same instance every time, so a mutation
		/// made through it, such as Clear, is seen by every later caller of Null.
		/// </summary>
		private static readonly SqlVariogramBucket _Null = new SqlVariogramBucket(VariogramBucket.Null);

		#endregion

		#region Properties

		/// <summary>
		/// Numvars, Count, Lag, Direction and Dip read and write straight through to BaseObject
		/// with no checks of their own.
		/// </summary>
		public int Numvars { get => BaseObject.Numvars; set => BaseObject.Numvars = value; }

		public int Count { get => BaseObject.Count; set => BaseObject.Count = value; }

		/// <summary>
		/// GetSum2 and GetSum2Avg pass the variable index on unchanged, so any range checking is
		/// left to VariogramBucket.
		/// </summary>
		public double GetSum2(int var)
		{
			return BaseObject.GetSum2(var);
		}

		public double GetSum2Avg(int var)
		{
			return BaseObject.GetSum2Avg(var);
		}

		public double Lag { get => BaseObject.Lag; set => BaseObject.Lag = value; }

		public double Direction { get => BaseObject.Direction; set => BaseObject.Direction = value; }

		public double Dip { get => BaseObject.Dip; set => BaseObject.Dip = value; }

		/// <summary>
		/// IsMutator lets SQL Server call Clear in an UPDATE ... SET column.Clear() statement so
		/// the cleared value is written back to the column.
		/// </summary>
		[SqlMethod(IsMutator = true)]
		public void Clear()
		{
			BaseObject.Clear();
		}

		#endregion

		#region Reading and Writing

		/// <summary>
		/// Creates BaseObject when it is null, the state the parameterless constructor leaves it
		/// in, then lets it consume its own bytes; this must read exactly what Write produced.
		/// </summary>
		public void Read(BinaryReader r)
		{
			if (BaseObject == null)
			{
				BaseObject = new VariogramBucket();
			}
			BaseObject.Read(r);
		}

		/// <summary>
		/// BaseObject must already be set; MaxByteSize -1 lets the serialized bucket grow past 8000
		/// bytes, up to the large-object limit.
		/// </summary>
		public void Write(BinaryWriter w)
		{
			BaseObject.Write(w);
		}

		/// <summary>
		/// Null-ness is decided wholly by the wrapped bucket, so the wrapper around
		/// VariogramBucket.Null reports whatever that object reports.
		/// </summary>
		public bool IsNull
		{
			get
			{
				return BaseObject.IsNull;
			}
		}

		#endregion

		public override string ToString()
		{
			return BaseObject.ToString();
		}

		/// <summary>
		/// SQL Server calls Parse when a string is cast to this type and ToString for the reverse,
		/// so both rely on VariogramBucket agreeing with itself on one text form.
		/// </summary>
		public static SqlVariogramBucket Parse(SqlString s)
		{
			return new SqlVariogramBucket(VariogramBucket.Parse(s));
		}

		[Browsable(false)]
		public static SqlVariogramBucket Null
		{
			get
			{
				return _Null;
			}
		}
	}

	#endregion

	#region Variogram Specification

	/// <summary>
	/// MaxByteSize 108 caps the serialized spec: whatever VariogramSpec.Write emits must fit in 108
	/// bytes or SQL Server rejects the value.
	/// </summary>
	[Serializable]
	[SqlUserDefinedType(Format.UserDefined,
		MaxByteSize = 108)]
	[Description("Experimental variagram spec")]
	[XmlSchemaProvider("MySchema")]
	[SpatialType(IsMining = true)]
	public class SqlVariogramSpec : IBinarySerialize, INullable, Microsoft.SqlServer.Server.IBinarySerialize
	{
		#region Data Members

		/// <summary>
		/// Exposes the underlying variogram spec as a publicly accessible member.
		/// </summary>
		public VariogramSpec BaseObject;

		#endregion

		#region Constructors

		/// <summary>
		/// Leaves BaseObject null until Read fills it, as with the other wrappers here.
		/// </summary>
		public SqlVariogramSpec()
		{
		}

		public SqlVariogramSpec(VariogramSpec spec)
		{
			BaseObject = spec;
		}

		#endregion

		#region SQL Specific Overrides And Operators

		/// <summary>
		/// Shared instance returned by the Null property; the forwarding setters below would change
		/// it for every caller.
		/// </summary>
		private static readonly SqlVariogramSpec _Null = new SqlVariogramSpec(VariogramSpec.Null);

		#endregion

		#region Properties

		public double StartDirection { get => BaseObject.StartDirection; set => BaseObject.StartDirection = value; }

		public double StartDip { get => BaseObject.StartDip; set => BaseObject.StartDip = value; }

		/// <summary>
		/// NumFirstLags, NumSecondLags, NumDirections, NumDips, TotalLags and Range have only
		/// getters here, so SQL callers cannot set them through this wrapper.
		/// </summary>
		public int NumFirstLags { get => BaseObject.NumFirstLags; }

		public double FirstLagInterval { get => BaseObject.FirstLagInterval; set => BaseObject.FirstLagInterval = value; }

		public double FirstLagTolerance { get => BaseObject.FirstLagTolerance; set => BaseObject.FirstLagTolerance = value; }

		public int NumSecondLags { get => BaseObject.NumSecondLags; }

		public double SecondLagInterval { get => BaseObject.SecondLagInterval; set => BaseObject.SecondLagInterval = value; }

		public double SecondLagTolerance { get => BaseObject.SecondLagTolerance; set => BaseObject.SecondLagTolerance = value; }

		public int NumDirections { get => BaseObject.NumDirections; }

		public double DirectionTolerance { get => BaseObject.DirectionTolerance; set => BaseObject.DirectionTolerance = value; }

		public double DirectionInterval { get => BaseObject.DirectionInterval; set => BaseObject.DirectionInterval = value; }

		public int NumDips { get => BaseObject.NumDips; }

		public double DipTolerance { get => BaseObject.DipTolerance; set => BaseObject.DipTolerance = value; }

		public double DipInterval { get => BaseObject.DipInterval; set => BaseObject.DipInterval = value; }

		public double CylinderRadius { get => BaseObject.CylinderRadius; set => BaseObject.CylinderRadius = value; }

		public int TotalLags { get => BaseObject.TotalLags; }

		/// <summary>
		/// Direction, Dip and Lag forward the index unchanged, so the valid range is whatever
		/// VariogramSpec enforces.
		/// </summary>
		public double Direction(int index)
		{
			return BaseObject.Direction(index);
		}

		public double Dip(int index)
		{
			return BaseObject.Dip(index);
		}

		public double Range { get => BaseObject.Range; }

		public double Lag(int index)
		{
			return BaseObject.Lag(index);
		}

		#endregion

		#region Serialization

		/// <summary>
		/// Virtual, unlike the other wrappers' Read, so a subclass can override it; an override
		/// must still read back exactly what its Write wrote.
		/// </summary>
		public virtual void Read(BinaryReader r)
		{
			if (BaseObject == null)
			{
				BaseObject = new VariogramSpec();
			}
			BaseObject.Read(r);
		}

		public virtual void Write(BinaryWriter w)
		{
			BaseObject.Write(w);
		}

		public byte[] AsBinary()
		{
			return BaseObject.AsBinary();
		}

		[Browsable(false)]
		public virtual bool IsNull
		{
			get
			{
				return BaseObject.IsNull;
			}
		}

		#endregion

		public static SqlVariogramSpec Parse(SqlString s)
		{
			return new SqlVariogramSpec(VariogramSpec.Parse(s));
		}

		[Browsable(false)]
		public static SqlVariogramSpec Null
		{
			get
			{
				return _Null;
			}
		}

		public override string ToString()
		{
			return BaseObject.ToString();
		}
	}
	#endregion

	#region Workplace

	/// <summary>
	/// Like the bucket and set wrappers, MaxByteSize -1 allows serialized workplaces larger than
	/// 8000 bytes.
	/// </summary>
	[Serializable]
	[SqlUserDefinedType(Format.UserDefined,
		MaxByteSize = -1)]
	[XmlSchemaProvider("MySchema")]
	[Description("Workplace object")]
	[SpatialType(IsMining = true)] 
	public class SqlWorkplace : IBinarySerialize, INullable, Microsoft.SqlServer.Server.IBinarySerialize
	{
		#region Data Members

		/// <summary>
		/// Public accessor for internal workplace object
		/// </summary>
		public Workplace BaseObject;

		#endregion

		#region Constructors

		/// <summary>
		/// Parameterless for SQL Server, which follows it with Read; BaseObject stays null until
		/// then.
		/// </summary>
		public SqlWorkplace()
		{
		}

		public SqlWorkplace(Workplace wp)
		{
			BaseObject = wp;
		}

		#endregion

		#region SQL Specific Overrides

		private static readonly SqlWorkplace _Null = new SqlWorkplace(Workplace.Null);


		#endregion

		#region Workplace Properties

		/// <summary>
		/// Each get wraps the owning WorkplaceSet in a fresh SqlWorkplaceSet holding the same
		/// reference, so edits through the returned wrapper change the owner itself; the setter
		/// stores the given wrapper's BaseObject.
		/// </summary>
		public SqlWorkplaceSet Owner
		{
			get
			{
				return new SqlWorkplaceSet(BaseObject.Owner);
			}
			set
			{
				BaseObject.Owner = value.BaseObject;
			}
		}

		public int Number
		{
			get
			{
				return BaseObject.Number;
			}
		}
		public double StartOffset
		{
			get
			{
				return BaseObject.StartOffset;
			}
			set
			{
				BaseObject.StartOffset = value;
			}
		}
		public double Width
		{
			get
			{
				return BaseObject.Width;
			}
			set
			{
				BaseObject.Width = value;
			}
		}

		public double Height
		{
			get
			{
				return BaseObject.Height;
			}
			set
			{
				BaseObject.Height = value;
			}
		}

		public double Depth
		{
			get
			{
				return BaseObject.Depth;
			}
			set
			{
				BaseObject.Depth = value;
			}
		}

		public double PanelLengths
		{
			get
			{
				return BaseObject.PanelLengths;
			}
			set
			{
				BaseObject.PanelLengths = value;
			}
		}

		/// <summary>
		/// LeftBoundary and RightBoundary wrap the native geometry in a new SqlGeometry on each
		/// get; the setters unwrap through SqlGeometry.BaseObject(), a method rather than the field
		/// the other wrappers expose.
		/// </summary>
		public SqlGeometry LeftBoundary
		{
			get
			{
				return new SqlGeometry(BaseObject.LeftBoundary);
			}
			set
			{
				BaseObject.LeftBoundary = value.BaseObject();
			}
		}

		public SqlGeometry RightBoundary
		{
			get
			{
				return new SqlGeometry(BaseObject.RightBoundary);
			}
			set
			{
				BaseObject.RightBoundary = value.BaseObject();
			}
		}

		public SqlScriptlet SplitScript
		{
			get
			{
				return new SqlScriptlet(BaseObject.SplitScript);
			}
			set
			{
				BaseObject.SplitScript = value.BaseObject;
			}
		}

		public string SplitScriptText
		{
			get
			{
				return BaseObject.SplitScriptText;
			}
			set
			{
				BaseObject.SplitScriptText = value;
			}
		}

		/// <summary>
		/// Boundary has only a getter and wraps a fresh SqlGeometry each time.
		/// </summary>
		public SqlGeometry Boundary { get => new SqlGeometry(BaseObject.Boundary); }

		public double ActualOffsetFromStart { get => BaseObject.ActualOffsetFromStart; set => BaseObject.ActualOffsetFromStart = value; }


		#endregion

		#region Serialization Members

		/// <summary>
		/// Same lazy creation as the other wrappers: a null BaseObject is replaced by a new
		/// Workplace before reading.
		/// </summary>
		public void Read(BinaryReader r)
		{
			if (BaseObject == null)
			{
				BaseObject = new Workplace();
			}
			BaseObject.Read(r);
		}

		public void Write(BinaryWriter w)
		{
			BaseObject.Write(w);
		}

		#endregion

		#region SQL Specific properties / Methods

		public bool IsNull
		{
			get
			{
				return BaseObject.IsNull;
			}
		}

		[Browsable(false)]
		public static SqlWorkplace Null
		{
			get
			{
				return _Null;
			}
		}

		#endregion

		public override string ToString()
		{
			return BaseObject.ToString();
		}

		/// <summary>
		/// AsText hands back the workplace's own SqlChars text, while ToString returns a plain
		/// string.
		/// </summary>
		public SqlChars AsText()
		{
			return BaseObject.AsText();
		}

		/// <summary>
		/// Counterpart of ToString for string casts in SQL.
		/// </summary>
		public static SqlWorkplace Parse(SqlString s)
		{
			return new SqlWorkplace(Workplace.Parse(s));
		}
	}
	#endregion

	#region WorkplaceSet
	/// <summary>
	/// The list mutators in this wrapper carry IsMutator so SQL UPDATE statements can call them and
	/// have the changed set written back.
	/// </summary>
	[Serializable]
	[SqlUserDefinedType(Format.UserDefined,
		MaxByteSize = -1)]
	[XmlSchemaProvider("MySchema")]
	[Description("WorkplaceSet object")]
	[SpatialType(IsMining = true)]
	public class SqlWorkplaceSet : IBinarySerialize, INullable, Microsoft.SqlServer.Server.IBinarySerialize
	{
		#region Data Members

		/// <summary>
		/// Internal member that is exposed publicly to other parts of the assembly
		/// </summary>
		public WorkplaceSet BaseObject;

		#endregion

		#region Constructors

		public SqlWorkplaceSet()
		{
		}

		public SqlWorkplaceSet(WorkplaceSet workplaces)
		{
			BaseObject = workplaces;
		}

		#endregion

		#region SQL Specific Overrides (and operators)

		private static readonly SqlWorkplaceSet _Null = new SqlWorkplaceSet(WorkplaceSet.Null);
		#endregion

		#region Properties

		/// <summary>
		/// Owner wraps the owning native stope in a new SqlStope on each get; the setter takes the
		/// stope held by the given wrapper.
		/// </summary>
		public SqlStope Owner
		{
			get
			{
				return new SqlStope(BaseObject.Owner);
			}
			set
			{
				BaseObject.Owner = value.BaseObject;
			}
		}

		#region Panel Names
		
		public string NamePattern
		{
			get
			{
				return BaseObject.NamePattern;
			}
			set
			{
				BaseObject.NamePattern = value;
			}
		}

		#endregion

		#endregion

		#region Serialization Members

		/// <summary>
		/// Lazily creates the WorkplaceSet, as the other wrappers do, before delegating.
		/// </summary>
		public void Read(BinaryReader r)
		{
			if (BaseObject == null)
			{
				BaseObject = new WorkplaceSet();
			}
			BaseObject.Read(r);
		}

		public void Write(BinaryWriter w)
		{
			BaseObject.Write(w);
		}
		#endregion

		#region SQL Specific Properties & Methods

		public bool IsNull
		{
			get
			{
				return BaseObject.IsNull;
			}
		}

		[Browsable(false)]
		public static SqlWorkplaceSet Null
		{
			get
			{
				return _Null;
			}
		}

		public override string ToString()
		{
			return BaseObject.ToString();
		}

		public SqlChars AsText()
		{
			return BaseObject.AsText();
		}

		public static SqlWorkplaceSet Parse(SqlString s)
		{
			return new SqlWorkplaceSet(WorkplaceSet.Parse(s));
		}

		/// <summary>
		/// Insert, RemoveAt and Add unwrap the SqlWorkplace and forward to the native set; a null
		/// item throws NullReferenceException before the set is reached.
		/// </summary>
		[SqlMethod(IsMutator = true)]
		public void Insert(int index, SqlWorkplace item)
		{
			BaseObject.Insert(index, item.BaseObject);
		}

		[SqlMethod(IsMutator = true)]
		public void RemoveAt(int index)
		{
			BaseObject.RemoveAt(index);
		}

		[SqlMethod(IsMutator = true)]
		public void Add(SqlWorkplace item)
		{
			BaseObject.Add(item.BaseObject);
		}

		[SqlMethod(IsMutator = true)]
		public void Clear()
		{
			BaseObject.Clear();
		}
		public int Count { get => BaseObject.Count; }

		/// <summary>
		/// Returns a new wrapper sharing the set's workplace at that index, so changes through it
		/// land in the set.
		/// </summary>
		public SqlWorkplace Bench(int index)
		{
			return new SqlWorkplace(BaseObject.Bench(index));
		}

		#endregion

		/// <summary>
		/// AddPanel is forwarded separately from Add; how the two differ is decided by the native
		/// set.
		/// </summary>
		[SqlMethod(IsMutator = true)]
		public void AddPanel(SqlWorkplace p)
		{
			BaseObject.AddPanel(p.BaseObject);
		}

		/// <summary>
		/// Both numbers go to the native set unchanged, which builds the name.
		/// </summary>
		public string PanelName(int wpNo, int panelNo)
		{
			return BaseObject.PanelName(wpNo, panelNo);
		}

	}
	#endregion

	#region Stope Implementation

	public partial class Stope : IBinarySerialize, IXmlSerializable, INullable
	{
		#region Data Members

		/// <summary>
		/// The numeric fields default to 0, and ReadXml and FromStringParser fall back to these
		/// same defaults when an item is missing.
		/// </summary>
		private double height;
		private double depth;
		private double panelSplit;
		private Geometry perimeter = null;
		private Geometry access = null;
		private double accessHeight;
		private double accessDepth;
		private double accessWidth;
		private double extraAccessDistance;
		/// <summary>
		/// "%p" is the placeholder PanelName replaces, so with the default pattern a panel name
		/// comes back unchanged.
		/// </summary>
		private string panelNamePattern = "%p";
		/// <summary>
		/// "%w" is replaced by AccessName with a two-digit, one-based segment number.
		/// </summary>
		private string accessNamePattern = "%w";
		/// <summary>
		/// Length of each access segment built by Calculate, which resets values at or below 0.001
		/// to 1.0.
		/// </summary>
		private double accessSegmentLength = 1;
		/// <summary>
		/// Both sets are created once here and filled in place by Read and ReadXml, so the
		/// ListChanged handlers attached in the constructor stay connected after deserialization.
		/// </summary>
		private WorkplaceSet leftWorkplaces = new WorkplaceSet();
		private WorkplaceSet rightWorkplaces = new WorkplaceSet();
		/// <summary>
		/// Filled only by Calculate, which clears it first; it is not written by Write, WriteXml or
		/// ToStringBuilder.
		/// </summary>
		private System.Collections.Generic.List<Geometry> accessSegments = new System.Collections.Generic.List<Geometry>();

		#endregion

		#region Constructors

		/// <summary>
		/// Forwards any ListChanged on either workplace set to this stope's Changed event.
		/// </summary>
		public Stope()
		{
			leftWorkplaces.ListChanged += OnLeftWorkplacesChanged;
			rightWorkplaces.ListChanged += OnRightWorkplacesChanged;
		}

		#endregion


		#region SQL Specific Overrides

		/// <summary>
		/// A new Stope has empty workplace sets and no perimeter, so IsNull is true for this shared
		/// instance.
		/// </summary>
		private static readonly Stope _Null = new Stope();
		#endregion

		public string PanelNamePattern { get => panelNamePattern; set => panelNamePattern = value; }

		public string AccessNamePattern { get => accessNamePattern; set => accessNamePattern = value; }

		public double Height { get => height; set => height = value; }

		public double Depth { get => depth; set => depth = value; }

		public double PanelSplit { get => panelSplit; set => panelSplit = value; }

		public Geometry Perimeter { get => perimeter; set => perimeter = value; }

		public Geometry Access { get => access; set => access = value; }

		public double AccessHeight { get => accessHeight; set => accessHeight = value; }

		public double AccessDepth { get => accessDepth; set => accessDepth = value; }

		public double AccessWidth { get => accessWidth; set => accessWidth = value; }

		public double AccessSegmentLength { get => accessSegmentLength; set => accessSegmentLength = value; }

		/// <summary>
		/// LeftWorkplaces and RightWorkplaces have no setter; callers change the sets' contents
		/// rather than replacing them.
		/// </summary>
		public WorkplaceSet LeftWorkplaces { get => leftWorkplaces; }

		public WorkplaceSet RightWorkplaces { get => rightWorkplaces; }

		public System.Collections.Generic.List<Geometry> AccessSegments { get => accessSegments; }

		#region Serialization

		/// <summary>
		/// Stored, serialized and parsed, but not read by Calculate.
		/// </summary>
		public double ExtraAccessDistance { get => extraAccessDistance; set => extraAccessDistance = value; }

		#endregion

		#region Xml Serialization
		/// <summary>
		/// Loads the embedded Stope.xsd resource from the assembly that holds Geometry,
		/// deserializes it into an XmlSchema, adds it to the schema set and names the type "Stope"
		/// with no namespace; GetManifestResourceStream returns null when the resource name does
		/// not match.
		/// </summary>
		public static System.Xml.XmlQualifiedName MySchema(System.Xml.Schema.XmlSchemaSet xs)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(System.Xml.Schema.XmlSchema));
			System.Xml.Schema.XmlSchema s;
			using (Stream stream = typeof(Geometry).Assembly.GetManifestResourceStream(
				"BrireLix.Spatial.Underground.Stope.xsd"))
			using (System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(stream))
			{
				s = (System.Xml.Schema.XmlSchema)serializer.Deserialize(reader);
			}
			// The resolver lets the schema set fetch any schemas the loaded XSD imports or
			// includes.
			xs.XmlResolver = new System.Xml.XmlUrlResolver();
			xs.Add(s);
			return new System.Xml.XmlQualifiedName("Stope");
		}

		/// <summary>
		/// Returns null, as IXmlSerializable expects when the schema comes from an
		/// XmlSchemaProvider method.
		/// </summary>
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Loads the element into an XmlDocument so the XmlNode overload can navigate it with
		/// SelectSingleNode.
		/// </summary>
		public void ReadXml(System.Xml.XmlReader reader)
		{
			System.Xml.XmlDocument xdoc = new System.Xml.XmlDocument();
			xdoc.Load(reader);
			// We don't include the XML header in the file definition, so the root node is our node
			System.Xml.XmlElement elt = xdoc.DocumentElement;
			ReadXml(elt);
		}

		/// <summary>
		/// Each attribute is read with a default matching the field initializers; geometry child
		/// elements hold text passed to Geometry.FromWKT and become null when absent.
		/// </summary>
		public void ReadXml(System.Xml.XmlNode elt)
		{
			// The name check is case-sensitive; any element other than "Stope" throws.
			if (elt.Name != "Stope")
			{
				throw new SpatialVUException("Invalid Stope XML node");
			}
			panelNamePattern = XmlHelper.Attribute(elt, "panelNamePattern", "%p");
			accessNamePattern = XmlHelper.Attribute(elt, "accessNamePattern", "%w");
			height = XmlHelper.AttributeDouble(elt, "height", 0);
			depth = XmlHelper.AttributeDouble(elt, "depth", 0);
			accessWidth = XmlHelper.AttributeDouble(elt, "accesswidth", 0);
			accessHeight = XmlHelper.AttributeDouble(elt, "accessheight", 0);
			accessDepth = XmlHelper.AttributeDouble(elt, "accessdepth", 0);
			accessSegmentLength = XmlHelper.AttributeDouble(elt, "accesssegmentlength", 1.0);
			extraAccessDistance = XmlHelper.AttributeDouble(elt, "extraaccessdistance", 0);
			panelSplit = XmlHelper.AttributeDouble(elt, "panelsplit", 0);
			// Read the geometries
			access = ReadGeometryNode(elt, "access");
			perimeter = ReadGeometryNode(elt, "perimeter");

			// Left+Right Workplaces
			System.Xml.XmlNode workplacesNode = elt.SelectSingleNode("leftworkplaces");

			// The set's own XML is the first child of the wrapper element; an absent or empty
			// wrapper clears the existing set so old workplaces are not left behind.
			if (workplacesNode != null && workplacesNode.ChildNodes.Count > 0)
			{
				leftWorkplaces.ReadXml(workplacesNode.FirstChild);
			}
			else
			{
				leftWorkplaces.Clear();
			}
			workplacesNode = elt.SelectSingleNode("rightworkplaces");

			if (workplacesNode != null && workplacesNode.ChildNodes.Count > 0)
			{
				rightWorkplaces.ReadXml(workplacesNode.FirstChild);
			}
			else
			{
				rightWorkplaces.Clear();
			}
		}

		private static Geometry ReadGeometryNode(System.Xml.XmlNode n, string p)
		{
			System.Xml.XmlNode gnode = n.SelectSingleNode(p);
			// WriteXml writes this text with Geometry.ToString, so that output must be something
			// FromWKT accepts.
			return (gnode == null) ? null : Geometry.FromWKT(gnode.InnerText);
		}

		/// <summary>
		/// Writes attributes, then optional access and perimeter elements, then leftworkplaces and
		/// rightworkplaces wrappers that are always present even when empty, matching what ReadXml
		/// looks for.
		/// </summary>
		public void WriteXml(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("Stope");
			writer.WriteAttributeString("panelNamePattern", panelNamePattern);
			writer.WriteAttributeString("accessNamePattern", accessNamePattern);
			writer.WriteAttributeString("height", height.ToString());
			writer.WriteAttributeString("depth", depth.ToString());
			writer.WriteAttributeString("accesswidth", accessWidth.ToString());
			writer.WriteAttributeString("accessheight", accessHeight.ToString());
			writer.WriteAttributeString("accessdepth", accessDepth.ToString());
			writer.WriteAttributeString("accesssegmentlength", accessSegmentLength.ToString());
			writer.WriteAttributeString("extraaccessdistance", extraAccessDistance.ToString());
			writer.WriteAttributeString("panelsplit", panelSplit.ToString());
			if( access != null)
			{
				writer.WriteStartElement("access");
				writer.WriteString(access.ToString());
				writer.WriteEndElement(); // access
			}
			if( perimeter != null)
			{
				writer.WriteStartElement("perimeter");
				writer.WriteString(perimeter.ToString());
				writer.WriteEndElement(); // perimeter
			}
			// Left Workplaces are a separate element
			writer.WriteStartElement("leftworkplaces");
			// The set writes its own element inside the wrapper, which ReadXml reads back as the
			// wrapper's first child.
			leftWorkplaces.WriteXml(writer);
			writer.WriteEndElement(); // leftworkplaces
			// Right workplaces
			writer.WriteStartElement("rightworkplaces");
			rightWorkplaces.WriteXml(writer);
			writer.WriteEndElement(); // rightworkplaces
			writer.WriteEndElement(); // Stope
		}

		#region Serialization Operation
		/// <summary>
		/// Field order must match Write exactly; the leading version number is read but does not
		/// change how the rest is read.
		/// </summary>
		public void Read(BinaryReader r)
		{
			int version = r.ReadInt32();
			panelNamePattern = r.ReadString();
			accessNamePattern = r.ReadString();
			height = r.ReadDouble();
			depth = r.ReadDouble();
			accessWidth = r.ReadDouble();
			accessHeight = r.ReadDouble();
			accessDepth = r.ReadDouble();
			accessSegmentLength = r.ReadDouble();
			extraAccessDistance = r.ReadDouble();
			panelSplit = r.ReadDouble();
			// Each geometry is preceded by the boolean flag WriteOptionalGeometry writes.
			access = this.ReadOptionalGeometry(r);
			perimeter = this.ReadOptionalGeometry(r);
			// Fills the existing sets in place, keeping their event subscriptions.
			leftWorkplaces.Read(r);
			rightWorkplaces.Read(r);
		}

		/// <summary>
		/// Writes false for a missing geometry, or true followed by the geometry's own bytes, so
		/// ReadOptionalGeometry can restore null.
		/// </summary>
		private void WriteOptionalGeometry(BinaryWriter w, Geometry g)
		{
			if (g == null)
			{
				w.Write(false);
			}
			else
			{
				w.Write(true);
				g.Write(w);
			}
		}

		private Geometry ReadOptionalGeometry(BinaryReader r)
		{
			if (r.ReadBoolean() == false)
			{
				return null;
			}
			return Geometry.FromBinary(r);
		}

		public void Write(BinaryWriter w)
		{
			// The stream starts with an Int32 version of 0, which Read consumes first.
			w.Write(0); // version
			// BinaryWriter length-prefixes strings, which is how ReadString in Read finds where
			// each pattern ends.
			w.Write(panelNamePattern);
			w.Write(accessNamePattern);
			w.Write(height);
			w.Write(depth);
			w.Write(accessWidth);
			w.Write(accessHeight);
			w.Write(accessDepth);
			w.Write(accessSegmentLength);
			w.Write(extraAccessDistance);
			w.Write(panelSplit);
			this.WriteOptionalGeometry(w, access);
			this.WriteOptionalGeometry(w, perimeter);
			leftWorkplaces.Write(w);
			rightWorkplaces.Write(w);
		}

		#endregion

		#region SQL Specific Properties & Methods

		/// <summary>
		/// A stope counts as null when both workplace sets are empty and the perimeter is absent or
		/// itself null; access and the numeric fields play no part, so a stope with only dimensions
		/// set still reports null.
		/// </summary>
		public bool IsNull
		{
			get
			{
				return leftWorkplaces.Count == 0
					&& rightWorkplaces.Count == 0
					&& (perimeter == null || perimeter.IsNull);
			}
		}

		[Browsable(false)]
		public static Stope Null
		{
			get
			{
				return _Null;
			}
		}
		/// <summary>
		/// Produces the text form that Parse reads back.
		/// </summary>
		public override string ToString()
		{
			var sb = new System.Text.StringBuilder();
			ToStringBuilder(sb);
			return sb.ToString();
		}

		/// <summary>
		/// Converts the string through SqlString into SqlChars for SQL callers.
		/// </summary>
		public SqlChars AsText()
		{
			return new SqlChars((SqlString)ToString());
		}

		public void ToStringBuilder(System.Text.StringBuilder sb)
		{
			sb.Append("Stope(");
			sb.Append("panelNamePattern=\"");
			// Double quotes inside a pattern are doubled, so a"b is written as "a""b".
			sb.Append(panelNamePattern.Replace("\"", "\"\""));
			sb.Append("\",");
			sb.Append("accessNamePattern=\"");
			sb.Append(accessNamePattern.Replace("\"", "\"\""));
			sb.Append("\",");
			sb.Append("height=");
			// Invariant culture keeps '.' as the decimal point, so 2.5 prints as "2.5" in any
			// locale.
			sb.Append(height.ToString(System.Globalization.CultureInfo.InvariantCulture));
			sb.Append(',');
			sb.Append("depth=");
			sb.Append(depth.ToString(System.Globalization.CultureInfo.InvariantCulture));
			sb.Append(',');
			sb.Append("accesswidth=");
			sb.Append(accessWidth.ToString(System.Globalization.CultureInfo.InvariantCulture));
			sb.Append(',');
			sb.Append("accessheight=");
			sb.Append(accessHeight.ToString(System.Globalization.CultureInfo.InvariantCulture));
			sb.Append(',');
			sb.Append("accessdepth=");
			sb.Append(accessDepth.ToString(System.Globalization.CultureInfo.InvariantCulture));
			sb.Append(',');
			sb.Append("accesssegmentlength=");
			sb.Append(accessSegmentLength.ToString(System.Globalization.CultureInfo.InvariantCulture));
			sb.Append(',');
			sb.Append("extraaccessdistance=");
			sb.Append(extraAccessDistance.ToString(System.Globalization.CultureInfo.InvariantCulture));
			sb.Append(',');
			sb.Append("panelSplit=");
			sb.Append(panelSplit.ToString(System.Globalization.CultureInfo.InvariantCulture));
			// A comma already follows panelSplit and each optional part below adds its own leading
			// comma, so the text can hold ",," or end in ",)"; FromStringParser skips any run of
			// commas and accepts both.
			sb.Append(',');
			if( access != null)
			{
				sb.Append(',');
				sb.Append("access=");
				access.ToStringBuilder(sb);
			}
			if( perimeter != null)
			{
				sb.Append(',');
				sb.Append("perimeter=");
				perimeter.ToStringBuilder(sb);
			}
			// Workplace sets appear only when non-empty; parsing text without them leaves the new
			// stope's empty sets.
			if (leftWorkplaces.Count > 0)
			{
				sb.Append(',');
				sb.Append("leftworkplaces=");
				this.leftWorkplaces.ToStringBuilder(sb);
			}
			if (rightWorkplaces.Count > 0)
			{
				sb.Append(',');
				sb.Append("rightworkplaces=");
				this.rightWorkplaces.ToStringBuilder(sb);
			}
			sb.Append(')');
		}

		/// <summary>
		/// Casting SqlString.Null to string throws SqlNullValueException before the parser runs.
		/// </summary>
		public static Stope Parse(SqlString s)
		{
			return FromStringParser(new StringParser((string)s));
		}

		/// <summary>
		/// Expects "Stope(" then name=value items in any order, then ")"; names match
		/// case-insensitively, a repeated name overwrites the earlier value, and missing items keep
		/// a new Stope's defaults. For example Stope(Height=3,,depth=2) gives height 3, depth 2,
		/// panelNamePattern "%p" and accessSegmentLength 1. An unknown name, missing '=' or bad
		/// value throws SpatialVUException.
		/// </summary>
		public static Stope FromStringParser(StringParser sp)
		{
			if (!sp.Pass("Stope"))
			{
				throw new SpatialVUException("Expected 'Stope'");
			}
			if (!sp.Pass("("))
			{
				throw new SpatialVUException("Expected '(' after 'Stope'");
			}
			Stope result = new Stope();
			while (true)
			{
				// Skipping any number of commas allows one or several separators and a trailing
				// comma before ')'.
				while (sp.Pass(",")) { } // This is optional!
				if (sp.Pass(")"))
				{
					break;
				}
				string item = "";
				if (!sp.PassVariableName(ref item))
				{
					throw new SpatialVUException("Expected an item name in 'Stope'");
				}
				if (!sp.Pass("="))
				{
					throw new SpatialVUException("Expected '=' after item name in 'Stope'");
				}
				switch (item.ToLower())
				{
					case "panelnamepattern":
						// The quoted-string and double parsers write straight into the result's
						// private fields through ref.
						if (!sp.PassQuotedString(ref result.panelNamePattern))
						{
							throw new SpatialVUException("Expected a double quoted string for panel name pattern in 'Stope'");
						}
						break;
					case "accessnamepattern":
						if (!sp.PassQuotedString(ref result.accessNamePattern))
						{
							throw new SpatialVUException("Expected a double quoted string for access name pattern in 'Stope'");
						}
						break;
					case "height":
						if (!sp.PassDouble(ref result.height))
						{
							throw new SpatialVUException("Invalid height in 'Stope'");
						}
						break;
					case "depth":
						if (!sp.PassDouble(ref result.depth))
						{
							throw new SpatialVUException("Invalid depth in 'Stope'");
						}
						break;
					case "accesswidth":
						if (!sp.PassDouble(ref result.accessWidth))
						{
							throw new SpatialVUException("Invalid accesswidth in 'Stope'");
						}
						break;
					case "accessheight":
						if (!sp.PassDouble(ref result.accessHeight))
						{
							throw new SpatialVUException("Invalid accessheight in 'Stope'");
						}
						break;
					case "accessdepth":
						if (!sp.PassDouble(ref result.accessDepth))
						{
							throw new SpatialVUException("Invalid accessdepth in 'Stope'");
						}
						break;
					case "accesssegmentlength":
						if (!sp.PassDouble(ref result.accessSegmentLength))
						{
							throw new SpatialVUException("Invalid accesssegmentlength in 'Stope'");
						}
						break;
					case "extraaccessdistance":
						if (!sp.PassDouble(ref result.extraAccessDistance))
						{
							throw new SpatialVUException("Invalid extraaccessdistance in 'Stope'");
						}
						break;
					case "panelsplit":
						if (!sp.PassDouble(ref result.panelSplit))
						{
							throw new SpatialVUException("Invalid panelsplit in 'Stope'");
						}
						break;
					// Geometry values are parsed by Geometry.CreateFromParser and unwrapped with
					// BaseObject().
					case "access":
						result.access = Geometry.CreateFromParser(sp).BaseObject();
						break;
					case "perimeter":
						result.perimeter = Geometry.CreateFromParser(sp).BaseObject();
						break;
					// Replaces the set object created by the Stope constructor with the freshly
					// parsed one.
					case "leftworkplaces":
						result.leftWorkplaces = WorkplaceSet.FromStringParser(sp);
						break;
					case "rightworkplaces":
						result.rightWorkplaces = WorkplaceSet.FromStringParser(sp);
						break;
					default:
						throw new SpatialVUException("Unknown item name in 'Stope': " + item);
				}
			}

			return result;
		}

		#endregion
		#endregion

		#region Change Events Handling

		/// <summary>
		/// Called when the left workplaces change.
		/// </summary>
		private void OnLeftWorkplacesChanged(object sender, ListChangedEventArgs args)
		{
			RaiseChanged();
		}

		/// <summary>
		/// Called when the right workplaces change.
		/// </summary>
		private void OnRightWorkplacesChanged(object sender, ListChangedEventArgs args)
		{
			RaiseChanged();
		}

		public event EventHandler Changed;

		/// <summary>
		/// Called to fire our own event when a property or subordinate changes.
		/// </summary>
		/// <remarks>Define an event handler on this class to monitor changes.</remarks>
		internal void RaiseChanged()
		{
			// Handlers receive this stope as sender and a fresh empty EventArgs.
			if (Changed != null)
			{
				Changed(this, new EventArgs());
			}
		}

		#endregion

		#region Calculate Method



		public void Calculate()
		{
			// Both geometries are required; with either missing, Calculate returns without
			// touching the workplace sets or accessSegments.
			if (perimeter == null || access == null)
			{
				// Nothing to do - we need a perimeter and access to work
				return;
			}

			// Normal is outward facing
			var mn = perimeter.PlaneNormal();
			// Flipping makes the normal's Z non-negative, so the side picked by the cross product
			// below does not depend on the sign PlaneNormal returns.
			if (mn.Z < 0)
			{
				mn = mn * -1;
			}

			// Work only on 3d lines or polygons, the outcome is 3d too
			var ea = access.EndPoint3D().UnderlyingPoint - access.StartPoint3D().UnderlyingPoint;

			// access normal is the cross product of the normal by the access direction: a normal to both
			var en = (mn * ea).Normalize(); // Pointing to the right looking inwards
			// Half the access width; for example accessWidth 4 gives ew 2, so each road edge lies
			// 2 units either side of the access line along en.
			var ew = accessWidth / 2.0;
			var offs = en * ew;
			// roadRight is the access shifted by +offs and roadLeft by -offs; the as casts yield
			// null if Transform returns anything other than a LineStringZ.
			var roadRight = (access.Transform(AffineTransform.FromOffset(offs.X, offs.Y, offs.Z)) as LineStringZ);
			var roadLeft = (access.Transform(AffineTransform.FromOffset(-offs.X, -offs.Y, -offs.Z)) as LineStringZ);

			// These set the start origins for each workplace set
			leftWorkplaces.Calculate((perimeter as LineStringZ), roadRight, en.AzimuthDegrees());
			// Left workplaces are laid out from roadRight facing along en, right workplaces from
			// roadLeft facing the opposite azimuth.
			rightWorkplaces.Calculate((perimeter as LineStringZ), roadLeft, (en * -1).AzimuthDegrees());

			// Cleared on each run so repeated Calculate calls do not pile up old segments.
			accessSegments.Clear();
			int totalSegments;

			// Validate the access segment length
			if (accessSegmentLength <= 0.001)
			{
				// The corrected length is stored back in the field, so it is also what Write and
				// ToString emit afterwards.
				accessSegmentLength = 1.0;
			}

			// Rounded up so a short final stretch still gets a segment; for example access length
			// 10.5 and segment length 2 gives ceil(5.25) = 6 segments, the last spanning 10 to 12.
			totalSegments = (int)Math.Ceiling(access.Length() / accessSegmentLength);

			// Segment i covers the access from i * accessSegmentLength to (i + 1) *
			// accessSegmentLength, offset both ways like the full road edges.
			for (int i = 0; i < totalSegments; i++)
			{
				// Create a polygon - this will be a closed 'hexagon' representing access way
				var seg = access.SegmentAtLocation(i * accessSegmentLength, (i + 1) * accessSegmentLength);
				// Right side
				roadRight = (seg.Transform(AffineTransform.FromOffset(offs.X, offs.Y, offs.Z)) as LineStringZ);
				roadLeft = (seg.Transform(AffineTransform.FromOffset(-offs.X, -offs.Y, -offs.Z)) as LineStringZ);
				var ls = new LineStringZ();
				// Reversing the right edge before appending makes the vertices run down the left
				// edge and back along the right, so closing them gives a ring that does not cross
				// itself.
				roadRight.Reverse();
				ls.LineVertices.AddRange(roadLeft.LineVertices);
				ls.LineVertices.AddRange(roadRight.LineVertices);
				// Joins the last vertex back to the first, turning the outline into a ring for
				// PolygonZ.
				ls.CloseInPlace();
				accessSegments.Add(
					new PolygonZ(new[] { ls })
					);
			}
		}
		#endregion

		#region Name Functions

		/// <summary>
		/// Replaces every "%p"; a pattern without "%p" returns the same text for every panel.
		/// </summary>
		public string PanelName(string panelName)
		{
			return panelNamePattern.Replace("%p", panelName);
		}

		/// <summary>
		/// Adds one and pads to at least two digits: segment 0 becomes "01", 9 becomes "10", 120
		/// becomes "121".
		/// </summary>
		public string AccessName(int segmentNo)
		{
			// Plus one for display purposes only (attributes start at zero)
			return accessNamePattern.Replace("%w", (segmentNo + 1).ToString("00"));
		}

		#endregion

		#region Dependencies

		/// <summary>
		/// Yields one pair, perimeter and access, the two geometries Calculate needs before it does
		/// any work.
		/// </summary>
		public System.Collections.Generic.IEnumerable<Pair<string>> Dependencies { get { yield return new Pair<string>("perimeter", "access"); } }

		#endregion
	}

	#endregion
}
