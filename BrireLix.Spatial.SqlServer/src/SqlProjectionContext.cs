using System;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.ComponentModel;
using System.IO;

namespace BrireLix.Spatial.SqlServer;

/// <summary>
/// Projection context
/// </summary>
[SqlUserDefinedType(Format.UserDefined,MaxByteSize=-1)]
[Serializable()]
[XmlSchemaProvider("MySchema")]
[Description("Projection context for operations in 2.5D")]
public class SqlProjectionContext: INullable,Microsoft.SqlServer.Server.IBinarySerialize
{
    /// <summary>
    /// Every member forwards to this wrapped object; the parameterless constructor leaves it unset,
    /// so members that dereference it throw until a constructor with a context has been used.
    /// </summary>
    private ProjectionContext BaseObject;
    /// <summary>
    /// Constructor
    /// </summary>
    public SqlProjectionContext()
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public SqlProjectionContext(ProjectionContext ctx)
    {
        BaseObject=ctx;
    }

    /// <summary>
    /// Shared null instance built once; all callers of Null get this same object, so mutating it
    /// through a mutator method would change it for every later caller.
    /// </summary>
    private static readonly SqlProjectionContext _Null = new(ProjectionContext.Null);
    /// <summary>
    /// Accuracy of the projection
    /// </summary>
    public int Precision
    {
        // Precision is read and written straight through to the wrapped context; no range check is
        // made here.
        get { return BaseObject.Precision; }
        set { BaseObject.Precision = value; }
    }
        
    /// <summary>
    /// Vector to be taken as (1,0) in the projected coordinate system
    /// </summary>
    public SqlPoint3D Vx
    {
        // Each get builds a new wrapper around the wrapped vector, so changing the returned
        // point's wrapper does not alter this context unless assigned back through the setter.
        get { return new SqlPoint3D(BaseObject.Vx); }
        // The setter stores the point's inner object, so a null wrapper argument throws here.
        set { BaseObject.Vx = value.BaseObject; }
    }

    /// <summary>
    /// Vector to be taken as (0,1)
    /// </summary>
    public SqlPoint3D Vy
    {
        get { return new SqlPoint3D(BaseObject.Vy); }
        set { BaseObject.Vy = value.BaseObject; }
    }

    /// <summary>
    /// Centroid, ie the point whose projection is taken as (0,0)
    /// </summary>
    public SqlPoint3D Centroid
    {
        get { return new SqlPoint3D(BaseObject.Centroid); }
        set { BaseObject.Centroid = value.BaseObject; }
    }

    /// <summary>
    /// for a saved geometry, get the projected geometry
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public SqlGeometry GetSavedGeometry(int index)
    {
        // The index is passed through unchecked; range handling is left to the wrapped context.
        return new SqlGeometry(BaseObject.GetSavedGeometry(index));
    }

    /// <summary>
    /// Clear all saved geometries
    /// </summary>
    [SqlMethod(IsMutator=true)]
    public void ClearSavedGeometries()
    {
        BaseObject.ClearSavedGeometries();
    }

    /// <summary>
    /// Clear the projection
    /// </summary>
    [SqlMethod(IsMutator=true)]
    public void Clear()
    {
        BaseObject.Clear();
    }
        
    /// <summary>
    /// Clear the model points
    /// </summary>
    [SqlMethod(IsMutator=true)]
    public void ClearPoints()
    {
        BaseObject.ClearPoints();
    }

    /// <summary>
    /// Clear the projection map
    /// </summary>
    [SqlMethod(IsMutator=true)]
    public void ClearMap()
    {
        BaseObject.ClearMap();
    }

    /// <summary>
    /// Add a model point
    /// </summary>
    /// <param name="pt"></param>
    [SqlMethod(IsMutator=true)]
    public void AddPoint(SqlPoint3D pt)
    {
        BaseObject.AddPoint(pt.BaseObject);
    }

    /// <summary>
    /// Add a model geometry
    /// </summary>
    [SqlMethod(IsMutator=true)]
    public void Add(SqlGeometry geo)
    {
        // The geometry's inner object is taken through a method call, unlike points, which expose
        // a field.
        BaseObject.Add(geo.BaseObject());
    }

    /// <summary>
    /// Project a 3D point
    /// </summary>
    public SqlPoint2D ProjectPoint(SqlPoint3D pt)
    {
        return new SqlPoint2D(BaseObject.ProjectPoint(pt.BaseObject));
    }

    /// <summary>
    /// Project and save a geometry
    /// </summary>
    /// <param name="geo"></param>
    [SqlMethod(IsMutator=true)]
    public void ProjectAndSave(SqlGeometry geo)
    {
        // Marked as a mutator because the projected geometry is stored in the context, later
        // readable through GetSavedGeometry.
        BaseObject.ProjectAndSave(geo.BaseObject());
    }

    /// <summary>
    /// Project a geometry in 2.5D or ignore Z if in 2D
    /// </summary>
    /// <param name="geo"></param>
    /// <returns></returns>
    public SqlGeometry Project(SqlGeometry geo)
    {
        return new SqlGeometry(BaseObject.Project(geo.BaseObject()));
    }

    /// <summary>
    /// Reverse projection of a point
    /// </summary>
    /// <param name="pt"></param>
    /// <returns></returns>
    public SqlPoint3D ReverseProjectPoint(SqlPoint2D pt)
    {
        return new SqlPoint3D(BaseObject.ReverseProjectPoint(pt.BaseObject));
    }

    /// <summary>
    /// Reverse project a geometry
    /// </summary>
    /// <param name="geo"></param>
    /// <returns></returns>
    public SqlGeometry ReverseProject(SqlGeometry geo)
    {
        return new SqlGeometry(BaseObject.ReverseProject(geo.BaseObject()));
    }

    /// <summary>
    /// Read from persisted form
    /// </summary>
    /// <param name="r"></param>
    public void Read(BinaryReader r)
    {
        // Binary read and write delegate entirely to the wrapped object, so the stored column
        // format is whatever it writes; changing its layout breaks rows already stored.
        BaseObject ??= new ProjectionContext();
        BaseObject.Read(r);
    }
        
    /// <summary>
    /// Write to persisted form
    /// </summary>
    /// <param name="w"></param>
    public void Write(BinaryWriter w)
    {
        BaseObject.Write(w);
    }

    /// <summary>
    /// Is it null
    /// </summary>
    public bool IsNull
    {
        get
        {
            // Null state comes from the wrapped object, so a wrapper without one throws rather
            // than reporting null.
            return BaseObject.IsNull;
        }
    }

    /// <summary>
    /// Object that is null
    /// </summary>
    [Browsable(false)]
    public static SqlProjectionContext Null=>_Null;

    /// <summary>
    /// Convert to a string
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        return BaseObject.ToString();
    }

    /// <summary>
    /// Get this as text
    /// </summary>
    /// <returns></returns>
    public SqlChars AsText()
    {
        return BaseObject.AsText();
    }

    /// <summary>
    /// Construct a projection context from a string
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public static SqlProjectionContext Parse(SqlString s)
    {
        // Parsing is delegated; a null SQL string reaches the wrapped parser unchanged.
        return new SqlProjectionContext(ProjectionContext.Parse(s));
    }
}
