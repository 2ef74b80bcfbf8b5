/*
 * Wraps a SlopeRegion as a SQL Server user-defined type, passing an index string, a direction and
 * a slope through to the single BaseObject field. Binary persistence, the NULL test, text output
 * and parsing are all handed to the wrapped object.
 */
using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.IO;
using System.Xml.Serialization;
using Microsoft.SqlServer.Server;

namespace BrireLix.Spatial.SqlServer;

/// <summary>
/// Slope region object
/// </summary>
[SqlUserDefinedType(Format.UserDefined,MaxByteSize=-1)]
[Serializable()]
[XmlSchemaProvider("MySchema")]
[Description("Slope region object")]
[SpatialType(IsMining=true)]
public class SqlSlopeRegion:IBinarySerialize,INullable,Microsoft.SqlServer.Server.IBinarySerialize
{
    /// <summary>
    /// internal object
    /// </summary>
    public SlopeRegion BaseObject;

    /// <summary>
    /// 
    /// </summary>
    public SqlSlopeRegion()
    {
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="reg"></param>
    public SqlSlopeRegion(SlopeRegion reg)
    {
        // The given object is held as passed; SlopeRegion.Null is wrapped this way to form the
        // shared Null instance.
        BaseObject = reg;
    }

    private static readonly SqlSlopeRegion _Null = new(SlopeRegion.Null);
		
    /// <summary>
    /// 
    /// </summary>
    public string Index
    {
        get { return BaseObject.Index; }
        set { BaseObject.Index = value; }
    }
		
    /// <summary>
    /// 0-360
    /// </summary>
    public double Direction
    {
        // The value goes straight through; this wrapper does not check the 0-360 range itself.
        get { return BaseObject.Direction; }
        set { BaseObject.Direction = value; }
    }
		
    /// <summary>
    /// 0-90
    /// </summary>
    public double Slope
    {
        // The value goes straight through; this wrapper does not check the 0-90 range itself.
        get { return BaseObject.Slope; }
        set { BaseObject.Slope = value; }
    }
		
    /// <summary>
    /// 
    /// </summary>
    public bool IsNull => BaseObject.IsNull;

    /// <summary>
    /// 
    /// </summary>
    [Browsable(false)]
    public static SqlSlopeRegion Null => _Null;

    /// <summary>
    /// 
    /// </summary>
    /// <param name="r"></param>
    public void Read(BinaryReader r)
    {
        // Reads into the wrapped object that is already present; no new object is created here.
        BaseObject.Read(r);
    }
		
    /// <summary>
    /// 
    /// </summary>
    /// <param name="w"></param>
    public void Write(BinaryWriter w)
    {
        BaseObject.Write(w);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // The null-conditional call gives null rather than text when no object is wrapped.
        return BaseObject?.ToString();
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public static SqlSlopeRegion Parse(SqlString s)
    {
        return new SqlSlopeRegion(SlopeRegion.Parse(s));
    }
}
