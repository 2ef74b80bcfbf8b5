using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.IO;
using System.Xml.Serialization;
using Microsoft.SqlServer.Server;

namespace BrireLix.Spatial.SqlServer;

/// <summary>
/// Set of regions with minimum slopes
/// </summary>
[SqlUserDefinedType(Format.UserDefined,MaxByteSize=-1)]
[Serializable()]
[XmlSchemaProvider("MySchema")]
[Description("Set of regions defining minimum slopes")]
[SpatialType(IsMining=true)]
public class SqlSlopeRegionSet:IBinarySerialize,INullable,Microsoft.SqlServer.Server.IBinarySerialize
{
    /// <summary>
    /// 
    /// </summary>
    public SlopeRegionSet BaseObject;

    /// <summary>
    /// 
    /// </summary>
    public SqlSlopeRegionSet()
    {
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="set"></param>
    public SqlSlopeRegionSet(SlopeRegionSet set)
    {
        // Held by reference; no copy is made.
        BaseObject = set;
    }

    /// <summary>
    /// Shared null instance, returned by Null.
    /// </summary>
    private static readonly SqlSlopeRegionSet _Null = new(SlopeRegionSet.Null);
		
    /// <summary>
    /// 
    /// </summary>
    public double DefaultSlope
    {
        // Passed through unchecked.
        get { return BaseObject.DefaultSlope; }
        set { BaseObject.DefaultSlope = value; }
    }
		
    /// <summary>
    /// 
    /// </summary>
    /// <param name="r"></param>
    public void Read(BinaryReader r)
    {
        // Binary form is defined by the wrapped set; changes there break stored rows.
        BaseObject ??= new SlopeRegionSet();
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
    public bool IsNull => BaseObject.IsNull;

    /// <summary>
    /// 
    /// </summary>
    [Browsable(false)]
    public static SqlSlopeRegionSet Null =>
        _Null;

    /// <summary>
    /// 
    /// </summary>
    /// <param name="index"></param>
    /// <param name="item"></param>
    [SqlMethod(IsMutator=true)]
    public void Insert(int index,SqlSlopeRegion item)
    {
        // Insert carries the mutator attribute, as Add, RemoveAt and Clear do.
        BaseObject.Insert(index,item.BaseObject);
    }
		
    /// <summary>
    /// 
    /// </summary>
    /// <param name="index"></param>
    [SqlMethod(IsMutator=true)]
    public void RemoveAt(int index)
    {
        BaseObject.RemoveAt(index);
    }
		
    /// <summary>
    /// 
    /// </summary>
    /// <param name="item"></param>
    [SqlMethod(IsMutator=true)]
    public void Add(SqlSlopeRegion item)
    {
        // Adds the inner region; a null wrapper argument throws.
        BaseObject.Add(item.BaseObject);
    }
		
    /// <summary>
    /// 
    /// </summary>
    [SqlMethod(IsMutator=true)]
    public void Clear()
    {
        BaseObject.Clear();
    }
		
    /// <summary>
    /// 
    /// </summary>
    /// <returns></returns>
    public int Count =>
        BaseObject.Count;

    /// <summary>
    /// 
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        return BaseObject?.ToString();
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public static SqlSlopeRegionSet Parse(SqlString s)
    {
        return new SqlSlopeRegionSet(SlopeRegionSet.Parse(s));
    }
}
