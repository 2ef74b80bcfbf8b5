/*
 * Exposes a three-dimensional grid of cells that carry named variables to SQL Server as a
 * user-defined type. Its instance members forward to the wrapped GridZ held in BaseObject.
 * Arguments of related types (SqlPoint3D, SqlBoundingBox, SqlAffineTransform, SqlGeometry) are
 * unwrapped to their underlying objects before the call, and results are wrapped again in new Sql*
 * objects. SQL Server stores a value through Write and restores it by constructing an empty
 * instance and calling Read. It converts the value to text through ToString and from text through
 * Parse. Methods marked IsMutator change the stored grid in place, which is what lets SQL Server
 * call them on a column in an UPDATE statement.
 */
using System;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using Microsoft.SqlServer.Server;

namespace BrireLix.Spatial.SqlServer
{
	/// <summary>
	/// Class for serialisation of the GridZ datatype in Sql Server
	/// </summary>
	[Serializable()]
	[SqlUserDefinedType(Format.UserDefined, MaxByteSize = -1)]
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public sealed class SqlGridZ : Microsoft.SqlServer.Server.IBinarySerialize, INullable
	{
		/// <summary>
		/// Every member forwards to this wrapped object, so it must be set before any property
		/// or method other than Read is used. The parameterless constructor leaves it null.
		/// </summary>
		public GridZ BaseObject;
		private String _ColourVariableName = "$Colour";
		/// <summary>
		/// SQL Server creates the type through this parameterless constructor before calling Read.
		/// BaseObject is still null at that point, so Read creates it before reading.
		/// </summary>
		public SqlGridZ()
		{
		}
		/// <summary>
		/// Keeps the given grid as BaseObject; a null argument leaves the wrapper unusable until
		/// Read runs.
		/// </summary>
		public SqlGridZ(GridZ gz)
		{
			BaseObject = gz;
		}
		public String Name
		{
			get { return BaseObject.Name; }
		}
		public String ColourVariableName
		{
			get { return BaseObject.ColourVariableName; }
		}
		/// <summary>
		/// Each read builds a fresh SqlPoint3D around the grid's point, so repeated reads give
		/// distinct wrapper objects.
		/// </summary>
		public SqlPoint3D UnderlyingPoint
		{
			get { return new SqlPoint3D(BaseObject.UnderlyingPoint); }
		}
		/// <summary>
		/// The getter wraps the grid's point in a new SqlPoint3D; the setter passes the incoming
		/// wrapper's BaseObject to the grid, so value must not be a null reference.
		/// </summary>
		public SqlPoint3D BasePoint3D
		{
			get { return new SqlPoint3D(BaseObject.BasePoint3D); }
			set { BaseObject.BasePoint3D = value.BaseObject; }
		}
		public int SRID
		{
			get { return BaseObject.SRID; }
			set { BaseObject.SRID = value; }
		}
		public String GeometryType
		{
			get { return BaseObject.GeometryType; }
		}
		public int GeometryTypeID
		{
			get { return BaseObject.GeometryTypeID; }
		}
		public SqlRenderAttributesSet RenderAttributesSet
		{
			get { return new SqlRenderAttributesSet(BaseObject.RenderAttributesSet); }
		}
		public double VxLength
		{
			get { return BaseObject.VxLength; }
		}
		public double VyLength
		{
			get { return BaseObject.VyLength; }
		}
		public double VzLength
		{
			get { return BaseObject.VzLength; }
		}
		/// <summary>
		/// Like BasePoint3D, reads wrap and writes unwrap; Vy3D and Vz3D below work the same way.
		/// </summary>
		public SqlPoint3D Vx3D
		{
			get { return new SqlPoint3D(BaseObject.Vx3D); }
			set { BaseObject.Vx3D = value.BaseObject; }
		}
		public SqlPoint3D Vy3D
		{
			get { return new SqlPoint3D(BaseObject.Vy3D); }
			set { BaseObject.Vy3D = value.BaseObject; }
		}
		public SqlPoint3D Vz3D
		{
			get { return new SqlPoint3D(BaseObject.Vz3D); }
			set { BaseObject.Vz3D = value.BaseObject; }
		}
		public int NX
		{
			get { return BaseObject.NX; }
			set { BaseObject.NX = value; }
		}
		public int NY
		{
			get { return BaseObject.NY; }
			set { BaseObject.NY = value; }
		}
		public int NZ
		{
			get { return BaseObject.NZ; }
			set { BaseObject.NZ = value; }
		}
		/// <summary>
		/// Typed as Object, so whatever the grid holds is handed in and out without conversion.
		/// </summary>
		public Object Image
		{
			get { return BaseObject.Image; }
			set { BaseObject.Image = value; }
		}
		public SqlGeometry Image3D
		{
			get { return new SqlGeometry(BaseObject.Image3D); }
		}
		/// <summary>
		/// Rebuilds the grid in place from the unwrapped bounding box and the cell size; the method
		/// below does the same through the grid's non-2D builder.
		/// </summary>
		[SqlMethod(IsMutator = true)]
		public void Create2DFromBoundsWithCellSize(SqlBoundingBox bounds, double cellSize)
		{
			BaseObject.Create2DFromBoundsWithCellSize(bounds.BaseObject, cellSize);
		}
		[SqlMethod(IsMutator = true)]
		public void CreateFromBoundsWithCellSize(SqlBoundingBox bounds, double cellSize)
		{
			BaseObject.CreateFromBoundsWithCellSize(bounds.BaseObject, cellSize);
		}
		public int Dimension
		{
			get { return BaseObject.Dimension; }
		}
		/// <summary>
		/// Returns the grid's int result directly; the spatial predicates further down follow the
		/// same int convention.
		/// </summary>
		public int IsEmpty()
		{
			return BaseObject.IsEmpty();
		}
		public int IsSimple()
		{
			return BaseObject.IsSimple();
		}
		public double Area()
		{
			return BaseObject.Area();
		}
		public SqlGeometry Centroid()
		{
			return new SqlGeometry(BaseObject.Centroid());
		}
		public GeometryTypeCode SqlGeometryCode
		{
			get { return BaseObject.GeometryCode; }
		}
		/// <summary>
		/// When BaseObject already exists, Read fills that same object instead of replacing it.
		/// </summary>
		public void Read(BinaryReader rr)
		{
			if (BaseObject == null)
				BaseObject = new GridZ();
			BaseObject.Read(rr);
		}
		/// <summary>
		/// Requires BaseObject to be set; the byte layout is whatever GridZ.Write produces, and
		/// Read must consume exactly that layout.
		/// </summary>
		public void Write(BinaryWriter ww)
		{
			BaseObject.Write(ww);
		}
		/// <summary>
		/// SQL Server checks nullness through INullable; this reads the grid's own flag, so
		/// BaseObject must exist.
		/// </summary>
		public Boolean IsNull
		{
			get { return BaseObject.IsNull; }
		}
		/// <summary>
		/// SQL Server uses ToString for the text form, so a grid converted to a string comes out as
		/// GeoJSON from ToGeoJSON.
		/// </summary>
		public override string ToString()
		{
			return BaseObject.ToGeoJSON();
		}
		public SqlGeometry Envelope
		{
			get { return new SqlGeometry(BaseObject.Envelope); }
		}
		/// <summary>
		/// Text input goes to GridZ.Parse and the resulting grid is wrapped.
		/// </summary>
		public static SqlGridZ Parse(SqlString s)
		{
			return new SqlGridZ(GridZ.Parse(s));
		}
		/// <summary>
		/// Each access creates a new wrapper around GridZ.Null.
		/// </summary>
		public static SqlGridZ Null
		{
			get { return new SqlGridZ(GridZ.Null); }
		}
		public SqlGeometry Boundary()
		{
			return new SqlGeometry(BaseObject.Boundary());
		}
		public bool Highlighted
		{
			get { return BaseObject.Highlighted; }
		}
		public void TransformInPlace(SqlAffineTransform tx)
		{
			BaseObject.TransformInPlace(tx.BaseObject);
		}
		public SqlGeometry Transform(SqlAffineTransform tx)
		{
			return new SqlGeometry(BaseObject.Transform(tx.BaseObject));
		}
		public SqlGeometry GetVariableSurface(String varName)
		{
			return new SqlGeometry(BaseObject.GetVariableSurface(varName));
		}
		/// <summary>
		/// The explicit cast to Geometry converts the result so the SqlGeometry constructor taking
		/// a Geometry can wrap it.
		/// </summary>
		public SqlGeometry GetEnclosedSurface(String topVar, String bottomVar)
		{
			return new SqlGeometry((Geometry)BaseObject.GetEnclosedSurface(topVar, bottomVar));
		}
		/// <summary>
		/// SqlGeometry exposes its underlying object through the method call BaseObject(), unlike
		/// the BaseObject fields of the other wrappers; the set operations below all unwrap their
		/// argument this way and wrap the result in a new SqlGeometry.
		/// </summary>
		public SqlGeometry Intersection(SqlGeometry rhs)
		{
			return new SqlGeometry(BaseObject.Intersection(rhs.BaseObject()));
		}
		public SqlGeometry Difference(SqlGeometry rhs)
		{
			return new SqlGeometry(BaseObject.Difference(rhs.BaseObject()));
		}
		public SqlGeometry Union(SqlGeometry rhs)
		{
			return new SqlGeometry(BaseObject.Union(rhs.BaseObject()));
		}
		public SqlGeometry SymmetricDifference(SqlGeometry rhs)
		{
			return new SqlGeometry(BaseObject.SymmetricDifference(rhs.BaseObject()));
		}
		public SqlGeometry Buffer(double d)
		{
			return new SqlGeometry(BaseObject.Buffer(d));
		}
		public SqlGeometry ConvexHull()
		{
			return new SqlGeometry(BaseObject.ConvexHull());
		}
		/// <summary>
		/// This takes SqlGeometry and returns int, so it is an overload beside object.Equals and
		/// does not override it.
		/// </summary>
		public int Equals(SqlGeometry rhs)
		{
			return BaseObject.Equals(rhs.BaseObject());
		}
		/// <summary>
		/// Compares against another grid, unwrapping its BaseObject field rather than calling a
		/// method.
		/// </summary>
		public bool ConformsWith(SqlGridZ rhs)
		{
			return BaseObject.ConformsWith(rhs.BaseObject);
		}
		public int Disjoint(SqlGeometry rhs)
		{
			return BaseObject.Disjoint(rhs.BaseObject());
		}
		public int Touches(SqlGeometry rhs)
		{
			return BaseObject.Touches(rhs.BaseObject());
		}
		public int Within(SqlGeometry rhs)
		{
			return BaseObject.Within(rhs.BaseObject());
		}
		public int Overlaps(SqlGeometry rhs)
		{
			return BaseObject.Overlaps(rhs.BaseObject());
		}
		public int Crosses(SqlGeometry rhs)
		{
			return BaseObject.Crosses(rhs.BaseObject());
		}
		public int Intersects(SqlGeometry rhs)
		{
			return BaseObject.Intersects(rhs.BaseObject());
		}
		/// <summary>
		/// Casting the argument to object selects the grid's Contains overload that takes object;
		/// its bool result is mapped to 1 for true and 0 for false to match the other int
		/// predicates.
		/// </summary>
		public int Contains(SqlGeometry rhs)
		{
			return BaseObject.Contains((object)rhs.BaseObject()) ? 1 : 0;
		}
		/// <summary>
		/// The pattern string is passed to the grid unchanged together with the unwrapped geometry.
		/// </summary>
		public int Relate(SqlGeometry rhs, String patternMatrix)
		{
			return BaseObject.Relate(rhs.BaseObject(), patternMatrix);
		}
		public String Relation(SqlGeometry rhs)
		{
			return BaseObject.Relation(rhs.BaseObject());
		}
		public double Distance(SqlGeometry rhs)
		{
			return BaseObject.Distance(rhs.BaseObject());
		}
		/// <summary>
		/// The three integers go to the grid unchanged and the returned point is wrapped;
		/// GetBottomLeftCornerPoint below follows the same path.
		/// </summary>
		public SqlPoint3D GetPoint(int xn, int yn, int zn)
		{
			return new SqlPoint3D(BaseObject.GetPoint(xn, yn, zn));
		}
		public SqlPoint3D GetBottomLeftCornerPoint(int xn, int yn, int zn)
		{
			return new SqlPoint3D(BaseObject.GetBottomLeftCornerPoint(xn, yn, zn));
		}
		/// <summary>
		/// DataAccess = Read declares to SQL Server that the method may read data through the
		/// context connection; the in-place variant below carries the same declaration and is also
		/// a mutator.
		/// </summary>
		[SqlMethod(DataAccess = DataAccessKind.Read)]
		public SqlGeometry TransformCoordinates(int newSrid)
		{
			return new SqlGeometry(BaseObject.TransformCoordinates(newSrid));
		}
		[SqlMethod(IsMutator = true, DataAccess = DataAccessKind.Read)]
		public void TransformCoordinatesInPlace(int newSrid)
		{
			BaseObject.TransformCoordinatesInPlace(newSrid);
		}
		/// <summary>
		/// Static factory: GridZ.LoadSurferGRD builds the grid from the file name, and the result
		/// is wrapped.
		/// </summary>
		public static SqlGridZ LoadSurferGRD(String fileName)
		{
			return new SqlGridZ(GridZ.LoadSurferGRD(fileName));
		}
		public int VariableCount
		{
			get { return BaseObject.VariableCount; }
		}
		/// <summary>
		/// Adds a variable by type name and name; VariableName and RemoveVariable below address
		/// variables by their int position instead.
		/// </summary>
		[SqlMethod(IsMutator = true)]
		public void AddVariable(String typeName, String name)
		{
			BaseObject.AddVariable(typeName, name);
		}
		public String VariableName(int i)
		{
			return BaseObject.VariableName(i);
		}
		[SqlMethod(IsMutator = true)]
		public void RemoveVariable(int index)
		{
			BaseObject.RemoveVariable(index);
		}
		/// <summary>
		/// Removes a variable by name, where RemoveVariable above takes its position.
		/// </summary>
		[SqlMethod(IsMutator = true)]
		public void RemoveVariableName(String name)
		{
			BaseObject.RemoveVariableName(name);
		}
		/// <summary>
		/// The bool top is passed through with the variable name and the unwrapped surface.
		/// </summary>
		[SqlMethod(IsMutator = true)]
		public void AddSurfaceSide(String varName, SqlGeometry surface, bool top)
		{
			BaseObject.AddSurfaceSide(varName, surface.BaseObject(), top);
		}
		[SqlMethod(IsMutator = true)]
		public void AddSurface(String topVarName, String bottomVarName, SqlGeometry surface)
		{
			BaseObject.AddSurface(topVarName, bottomVarName, surface.BaseObject());
		}
		/// <summary>
		/// This variant names the variable; ClearOutsidePerimeterVNo below takes its number instead
		/// and is otherwise forwarded the same way.
		/// </summary>
		[SqlMethod(IsMutator = true, IsDeterministic = true)]
		public void ClearOutsidePerimeter(SqlGeometry perimeter, string variable)
		{
			BaseObject.ClearOutsidePerimeter(perimeter.BaseObject(), variable);
		}
		[SqlMethod(IsMutator = true, IsDeterministic = true)]
		public void ClearOutsidePerimeterVNo(SqlGeometry perimeter, int variableNo)
		{
			BaseObject.ClearOutsidePerimeterVNo(perimeter.BaseObject(), variableNo);
		}
		/// <summary>
		/// Sets the named variable's value on the grid; ClearVariableValue below clears it by the
		/// same name.
		/// </summary>
		[SqlMethod(IsMutator = true, IsDeterministic = true)]
		public void SetVariableValue(String varName, double value)
		{
			BaseObject.SetVariableValue(varName, value);
		}
		[SqlMethod(IsMutator = true, IsDeterministic = true)]
		public void ClearVariableValue(String varName)
		{
			BaseObject.ClearVariableValue(varName);
		}
		public int ColourVariableIndex
		{
			get
			{
				return BaseObject.ColourVariableIndex;
			}
		}
	}
}
