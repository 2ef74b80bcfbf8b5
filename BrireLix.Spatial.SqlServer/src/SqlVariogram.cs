using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.IO;
using System.Xml.Serialization;
using Microsoft.SqlServer.Server;

namespace BrireLix.Spatial.SqlServer;

/// <summary>
/// Simple experimental variogram
/// </summary>
[SqlUserDefinedType(Format.UserDefined,MaxByteSize=-1)]
[Serializable()]
[XmlSchemaProvider("MySchema")]
[Description("Experimental variogram object")]
[SpatialType(IsMining=true)]
public class SqlVariogram:IBinarySerialize,INullable,Microsoft.SqlServer.Server.IBinarySerialize
{
    /// <summary>
    /// 
    /// </summary>
    public Variogram BaseObject;
    /// <summary>
    /// 
    /// </summary>
    public SqlVariogram()
    {
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="v"></param>
    public SqlVariogram(Variogram v)
    {
        // Held by reference; no copy is made.
        BaseObject=v;
    }

    /// <summary>
    /// Shared null instance, returned by Null.
    /// </summary>
    private static readonly SqlVariogram _Null = new(Variogram.Null);
		
    /// <summary>
    /// 
    /// </summary>
    public SqlVariogramSpec Spec
    {
        // Each get wraps the spec anew; the setter stores the argument's inner spec, so a null
        // wrapper throws.
        get { return new SqlVariogramSpec(BaseObject.Spec); }
        set { BaseObject.Spec=value.BaseObject; }
    }
		
    /// <summary>
    /// 
    /// </summary>
    public int NumVars
    {
        // The variable count can be set, while the lag count is read-only here.
        get { return BaseObject.NumVars; }
        set { BaseObject.NumVars = value; }
    }
		
    /// <summary>
    /// 
    /// </summary>
    public int NumLags
    {
        get { return BaseObject.NumLags; }
    }

    /// <summary>
    /// 
    /// </summary>
    public double Range => BaseObject.Range;

    /// <summary>
    /// 
    /// </summary>
    public int NumDirections => BaseObject.NumDirections;

    /// <summary>
    /// 
    /// </summary>
    public int NumDips => BaseObject.NumDips;

    /// <summary>
    /// 
    /// </summary>
    /// <param name="lag"></param>
    /// <param name="dir"></param>
    /// <param name="dip"></param>
    /// <param name="var"></param>
    /// <returns></returns>
    public double Value(int lag, int dir, int dip, int var) =>
        BaseObject.Value(lag, dir, dip, var);

    /// <summary>
    /// 
    /// </summary>
    [SqlMethod(IsMutator=true)]
    public void Clear()=>BaseObject.Clear();

    /// <summary>
    /// 
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public double Direction(int index)=>BaseObject.Direction(index);

    /// <summary>
    /// 
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public double Dip(int index)=>BaseObject.Dip(index);

    /// <summary>
    /// 
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public double Lag(int index)=>BaseObject.Lag(index);

    /// <summary>
    /// 
    /// </summary>
    [Category("Open GIS")]
    [Description("Spatial Reference System ID")]
    public virtual int SRID
    {
        // SRID is virtual, so derived types may replace this pass-through.
        get { return BaseObject.SRID; }
        set { BaseObject.SRID = value; }
    }

    /// <summary>
    /// Extra data associated with this variogram
    /// </summary>
    [Category("Misc")]
    [Description("Data associated with this variogram")]
    [Browsable(false)]
    public object Tag
    {
        // Tag can hold any object and is hidden from property browsers.
        get { return BaseObject.Tag; }
        set { BaseObject.Tag = value; }
    }
		
    /// <summary>
    /// Read persisted form
    /// </summary>
    /// <param name="r"></param>
    public virtual void Read(BinaryReader r)
    {
        // Read, Write and IsNull are virtual so derived types can change persistence; the default
        // forwards to the wrapped variogram, whose layout defines stored rows.
        BaseObject ??= new Variogram();
        BaseObject.Read(r);
    }
		
    /// <summary>
    /// Write persisted form
    /// </summary>
    /// <param name="w"></param>
    public virtual void Write(BinaryWriter w)
    {
        BaseObject.Write(w);
    }

    /// <summary>
    /// 
    /// </summary>
    [Browsable(false)]
    public virtual bool IsNull => BaseObject.IsNull;

    /// <summary>
    /// 
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public static SqlVariogram Parse(SqlString s)
    {
        // Parsing is delegated entirely to the wrapped type.
        return new SqlVariogram(Variogram.Parse(s));
    }
		
    /// <summary>
    /// 
    /// </summary>
    [Browsable(false)]
    public static SqlVariogram Null =>
        _Null;

    /// <summary>
    /// 
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        return BaseObject.ToString();
    }
		

}
