/*
 * Presents a Stope to SQL Server as a user-defined type, exposing its naming patterns, panel
 * sizes, perimeter and access geometries, access dimensions and left and right workplace sets.
 * Every member works through the single BaseObject field: numeric and string properties pass
 * values straight through, geometry properties wrap on read and unwrap with BaseObject() on write,
 * and the workplace sets are exposed as read-only wrappers. Persistence, the NULL test, text
 * output, parsing and the panel and access name builders all hand off to the wrapped object.
 */
using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.IO;
using System.Xml.Serialization;
using Microsoft.SqlServer.Server;

namespace BrireLix.Spatial.SqlServer;

/// <summary>
/// Stope object
/// </summary>
[SqlUserDefinedType(Format.UserDefined,MaxByteSize=-1)]
[Serializable()]
[XmlSchemaProvider("MySchema")]
[Description("Stope object")]
[SpatialType(IsMining=true)]
public class SqlStope:IBinarySerialize,INullable,Microsoft.SqlServer.Server.IBinarySerialize
{
    /// <summary>
    /// 
    /// </summary>
    public Stope BaseObject;

    /// <summary>
    /// 
    /// </summary>
    public SqlStope()
    {
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="st"></param>
    public SqlStope(Stope st)
    {
        // The given object is held as passed; Stope.Null is wrapped this way to form the shared
        // Null instance.
        BaseObject = st;
    }

    /// <summary>
    /// This one shared instance stands for SQL NULL of this type.
    /// </summary>
    private static readonly SqlStope _Null = new(Stope.Null);

    /// <summary>
    /// 
    /// </summary>
    public string PanelNamePattern
    {
        get { return BaseObject.PanelNamePattern; }
        set { BaseObject.PanelNamePattern = value; }
    }
		
    /// <summary>
    /// 
    /// </summary>
    public string AccessNamePattern
    {
        get { return BaseObject.AccessNamePattern; }
        set { BaseObject.AccessNamePattern = value; }
    }
		
    /// <summary>
    /// 
    /// </summary>
    public double Height
    {
        // Numeric properties such as this one pass values through with no range check in the
        // wrapper.
        get { return BaseObject.Height; }
        set { BaseObject.Height = value; }
    }
		
    /// <summary>
    /// 
    /// </summary>
    public double Depth
    {
        get { return BaseObject.Depth; }
        set { BaseObject.Depth = value; }
    }
		
    /// <summary>
    /// 
    /// </summary>
    public double PanelSplit
    {
        get { return BaseObject.PanelSplit; }
        set { BaseObject.PanelSplit = value; }
    }
		
    /// <summary>
    /// 
    /// </summary>
    public SqlGeometry Perimeter
    {
        // Reading wraps the stored geometry in a new SqlGeometry each time, while writing stores
        // what the argument's BaseObject() call returns.
        get { return new SqlGeometry(BaseObject.Perimeter); }
        set { BaseObject.Perimeter = value.BaseObject(); }
    }
		
    /// <summary>
    /// 
    /// </summary>
    public SqlGeometry Access
    {
        // Works like Perimeter: a new wrapper on each read, and the argument's BaseObject() result
        // is stored on write.
        get { return new SqlGeometry(BaseObject.Access); }
        set { BaseObject.Access = value.BaseObject(); }
    }
		
    /// <summary>
    /// 
    /// </summary>
    public double AccessHeight
    {
        get { return BaseObject.AccessHeight; }
        set { BaseObject.AccessHeight = value; }
    }
		
    /// <summary>
    /// 
    /// </summary>
    public double AccessDepth
    {
        get { return BaseObject.AccessDepth; }
        set { BaseObject.AccessDepth = value; }
    }
		
    /// <summary>
    /// 
    /// </summary>
    public double AccessWidth
    {
        get { return BaseObject.AccessWidth; }
        set { BaseObject.AccessWidth = value; }
    }
		
    /// <summary>
    /// 
    /// </summary>
    public double AccessSegmentLength
    {
        get { return BaseObject.AccessSegmentLength; }
        set { BaseObject.AccessSegmentLength = value; }
    }
		
    /// <summary>
    /// 
    /// </summary>
    public SqlWorkplaceSet LeftWorkplaces
    {
        // There is no setter, so the set itself cannot be replaced through this property; a new
        // SqlWorkplaceSet wrapper is built on each read.
        get { return new SqlWorkplaceSet(BaseObject.LeftWorkplaces); }
    }
		
    /// <summary>
    /// 
    /// </summary>
    public SqlWorkplaceSet RightWorkplaces 
    {
        // Same as LeftWorkplaces: read-only, with a new wrapper on each read.
        get { return new SqlWorkplaceSet(BaseObject.RightWorkplaces); }
    }
		
    /// <summary>
    /// 
    /// </summary>
    public double ExtraAccessDistance
    {
        get { return BaseObject.ExtraAccessDistance; }
        set { BaseObject.ExtraAccessDistance = value; }
    }
		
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
        // The byte layout belongs wholly to the wrapped Stope, and Read must consume exactly what
        // this writes.
        BaseObject.Write(w);
    }
		
    /// <summary>
    /// 
    /// </summary>
    public bool IsNull 
    {
        get
        {
            // The NULL answer comes from the wrapped object, so the shared Null instance reports
            // whatever Stope.Null reports.
            return BaseObject.IsNull;
        }
    }
		
    /// <summary>
    /// 
    /// </summary>
    [Browsable(false)]
    public static SqlStope Null 
    {
        get{ return _Null;}
    }

    /// <summary>
    /// 
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        return BaseObject.ToString();
    }

    /// <summary>
    /// 
    /// </summary>
    /// <returns></returns>
    public SqlChars AsText()
    {
        // The text form comes from the wrapped Stope and is returned as SqlChars unchanged.
        return BaseObject.AsText();
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public static SqlStope Parse(SqlString s)
    {
        // Parsing is done by Stope.Parse and its result is wrapped without further checks.
        return new SqlStope(Stope.Parse(s));
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="panelName"></param>
    /// <returns></returns>
    public string PanelName(string panelName)
    {
        // The name is built by the wrapped Stope from the given argument.
        return BaseObject.PanelName(panelName);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="segmentNo"></param>
    /// <returns></returns>
    public string AccessName(int segmentNo) 
    {
        // The segment number is passed through unchecked, and the wrapped Stope builds the name.
        return BaseObject.AccessName(segmentNo);
    }
}
