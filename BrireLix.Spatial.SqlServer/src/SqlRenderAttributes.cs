/*
 * Exposes a RenderAttributes value to SQL Server as a user-defined type whose binary format is
 * produced entirely by the wrapped object. Every member forwards to the single BaseObject field:
 * the properties only read its values, Colour is wrapped in a new SqlColor on each read, and Read,
 * Write, the XML methods, ToString and Parse hand off to it. An instance made by the parameterless
 * constructor has no wrapped object until Read supplies one.
 */
using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.IO;
using Microsoft.SqlServer.Server;
using System.Xml;

namespace BrireLix.Spatial.SqlServer;

/// <summary>
/// SQL type for Rendering
/// </summary>
[SqlUserDefinedType(Format.UserDefined,MaxByteSize=-1)]
[Serializable()]
[TypeConverter(typeof(ExpandableObjectConverter))]
public class        SqlRenderAttributes:IBinarySerialize,INullable,Microsoft.SqlServer.Server.IBinarySerialize
{
    /// <summary>
    /// 
    /// </summary>
    public RenderAttributes BaseObject;

    /// <summary>
    /// 
    /// </summary>
    public SqlRenderAttributes()
    {
    }

    /// <summary>
    /// 
    /// </summary>
    public SqlRenderAttributes(RenderAttributes ra)
    {
        // The wrapper holds whatever is passed, including RenderAttributes.Null, which is how the
        // shared Null instance below is built.
        BaseObject=ra;
    }

    /// <summary>
    /// This single shared instance stands for SQL NULL of this type, and its IsNull answer comes
    /// from RenderAttributes.Null.
    /// </summary>
    private static readonly SqlRenderAttributes _Null = new(RenderAttributes.Null);
		
    /// <summary>
    /// Transparency
    /// </summary>
    [Category("Colour")]
    [Description("Transparency, 0 Opaque, 1 fully transparent")]
    public float Transparency 
    {
        // The properties here have no setters, so values change only through the public BaseObject
        // field, Read or ReadXML.
        get => BaseObject.Transparency;
    }
		
    /// <summary>
    /// 
    /// </summary>
    [Category("Colour")]
    [Description("Colour for rendering")]
    public SqlColor Colour
    {
        // A new SqlColor wrapper is built on every read, so two reads give two distinct objects.
        get { return new SqlColor(BaseObject.Colour); }
    }
		
    /// <summary>
    /// 
    /// </summary>
    [Category("Line")]
    [Description("Scale applied to rendered lines")]
    public float PatternScale
    {
        get { return BaseObject.PatternScale; }
    }
		
    /// <summary>
    /// 
    /// </summary>
    [Category("Line")]
    [Description("Line width")]
    public float Width
    {
        get { return BaseObject.Width; }
    }
		
    /// <summary>
    /// 
    /// </summary>
    [Category("Line")]
    [Description("Line pattern")]
    public LinePattern Pattern
    {
        get { return BaseObject.Pattern; }
    }
		
    /// <summary>
    /// 
    /// </summary>
    [Category("Line")]
    [Description("Length of line dashes")]
    public float DashLength
    {
        get { return BaseObject.DashLength; }
    }
		
    /// <summary>
    /// 
    /// </summary>
    [Category("Line")]
    [Description("Length of line spaces")]
    public float LineSpaceLength
    {
        get { return BaseObject.LineSpaceLength; }
    }
    
    /// <summary>
    /// 
    /// </summary>
    [Category("Fill")]
    [Description("Fill texture")]
    public object Texture
    {
        get { return BaseObject.Texture; }
    }
		

    /// <summary>
    /// Presentation style for grid surface
    /// </summary>
    [Category("Grid")]
    [Description("Grid Display Style")]
    public GridZ.PresentationStyles GridDisplay
    {
        get { return BaseObject.GridDisplay; }
    }


    /// <summary>
    /// Read from binary form
    /// </summary>
    /// <param name="r"></param>
    public void Read(BinaryReader r)
    {
        // Read can run on an instance from the parameterless constructor, which has no wrapped
        // object yet; the null-coalescing assignment creates one only then, and an existing object
        // is read into in place.
        BaseObject ??= new RenderAttributes();
        // The byte layout belongs wholly to the wrapped object, so what its Write emits must be
        // what this Read consumes.
        BaseObject.Read(r);
    }
		
    /// <summary>
    /// Write to binary form
    /// </summary>
    /// <param name="w"></param>
    public void Write(BinaryWriter w)
    {
        BaseObject.Write(w);
    }
		
    /// <summary>
    /// 
    /// </summary>
    public static SqlRenderAttributes Null =>
        _Null;

    /// <summary>
    /// 
    /// </summary>
    public bool IsNull => BaseObject.IsNull;

    #region Xml support
    /// <summary>
    /// 
    /// </summary>
    /// <param name="xw"></param>
    public void WriteXML(XmlWriter xw)
    {
        // XML output is produced entirely by the wrapped object.
        BaseObject.WriteXML(xw);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="xn"></param>
    public void ReadXML(XmlNode xn)
    {
        // The wrapped object's ReadXML is what reads the node; this method does not create a
        // wrapped object first, as Read does.
        BaseObject.ReadXML(xn);
    }
    #endregion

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
    /// <param name="s"></param>
    /// <returns></returns>
    public static SqlRenderAttributes Parse(SqlString s)
    {
        // Parsing is done by RenderAttributes.Parse and its result is wrapped without further
        // checks.
        return new SqlRenderAttributes(RenderAttributes.Parse(s));
    }
}
