using System;
using System.ComponentModel;
using System.IO;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;
using System.Xml;


namespace BrireLix.Spatial.SqlServer;

/// <summary>
/// SQL type for a set of rendering attributes
/// </summary>
[SqlUserDefinedType(Format.UserDefined,MaxByteSize=-1)]
[Serializable()]
[TypeConverter(typeof(ExpandableObjectConverter))]
public class        SqlRenderAttributesSet:IBinarySerialize,INullable,Microsoft.SqlServer.Server.IBinarySerialize
{
    /// <summary>
    /// 
    /// </summary>
    public RenderAttributesSet BaseObject;
    /// <summary>
    /// This field is never read or written in this class.
    /// </summary>
    private RenderAttributes _SourceBorder;

    /// <summary>
    /// 
    /// </summary>
    public SqlRenderAttributesSet()
    {
        BaseObject=new RenderAttributesSet();
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="ra"></param>
    public SqlRenderAttributesSet(RenderAttributesSet ra)
    {
        // The set is held by reference, so changes made through mutator methods also affect the
        // passed object.
        BaseObject=ra;
    }

    /// <summary>
    /// Shared null instance, returned by Null.
    /// </summary>
    private static readonly SqlRenderAttributesSet _Null = new(RenderAttributesSet.Null);
    /// <summary>
    /// Empty is built with the parameterless constructor, so it holds a new default wrapped set.
    /// </summary>
    private static readonly SqlRenderAttributesSet _Empty = new();
		
    /// <summary>
    /// source attributes
    /// </summary>
    [Category("Misc")]
    [Description("Source attributes if any, or null")]
    public SqlRenderAttributes Source
    {
        // Each read makes a new wrapper; the wrapped value may itself be absent, as the
        // description says.
        get { return new SqlRenderAttributes(BaseObject.Source); }
    }
		
    /// <summary>
    /// set source attributes
    /// </summary>
    /// <param name="src"></param>
    [SqlMethod(IsMutator=true)]
    public void SetSource(SqlRenderAttributes src)
    {
        // Setting stores the inner attributes of the argument; a null wrapper argument throws.
        BaseObject.SetSource(src.BaseObject);
    }
		
    /// <summary>
    /// set source border attributes
    /// </summary>
    /// <param name="src"></param>
    [SqlMethod(IsMutator=true)]
    public void SetSourceBorder(SqlRenderAttributes src)
    {
        BaseObject.SetSourceBorder(src.BaseObject);
    }
		
    /// <summary>
    /// set working attributes
    /// </summary>
    /// <param name="src"></param>
    [SqlMethod(IsMutator=true)]
    public void SetWorking(SqlRenderAttributes src)
    {
        BaseObject.SetWorking(src.BaseObject);
    }
		
    /// <summary>
    /// 
    /// </summary>
    /// <param name="src"></param>
    [SqlMethod(IsMutator=true)]
    public void SetWorkingBorder(SqlRenderAttributes src)
    {
        BaseObject.SetWorkingBorder(src.BaseObject);
    }
		
    /// <summary>
    /// souce border attributes
    /// </summary>
    [Category("Misc")]
    [Description("Source border attributes if any, or null")]
    public SqlRenderAttributes SourceBorder
    {
        get { return new SqlRenderAttributes(BaseObject.SourceBorder); }
    }
		
    /// <summary>
    /// 
    /// </summary>
    [Category("Misc")]
    [Description("Working attributes if any, or null for none")]
    public SqlRenderAttributes Working
    {
        get { return new SqlRenderAttributes(BaseObject.Working); }
    }
		
    /// <summary>
    /// working border attributes
    /// </summary>
    [Category("Misc")]
    [Description("Working border attributes if any, or null for none")]
    public SqlRenderAttributes WorkingBorder
    {
        get { return new SqlRenderAttributes(BaseObject.WorkingBorder); }
    }
		
    /// <summary>
    /// current attributes (Working is nonnull, else Source)
    /// </summary>
    [Category("Misc")]
    [Description("Current attributes, working if there else source")]
    public SqlRenderAttributes Current
    {
        // Current takes the working attributes when present, else the source ones, as decided by
        // the wrapped set.
        get { return new SqlRenderAttributes(BaseObject.Current); }
    }
		
    /// <summary>
    /// current border attributes (Working is nonnull, else Source)
    /// </summary>
    [Category("Misc")]
    [Description("Current border attributes, working if there else source")]
    public SqlRenderAttributes CurrentBorder
    {
        // Same choice as Current but for border attributes.
        get { return new SqlRenderAttributes(BaseObject.CurrentBorder); }
    }
    
    /// <summary>
    /// 
    /// </summary>
    /// <param name="r"></param>
    public void Read(BinaryReader r)
    {
        // Binary form is defined by the wrapped set; changes there break stored rows.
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
    public static SqlRenderAttributesSet Null =>
        _Null;

    /// <summary>
    /// 
    /// </summary>
    public bool IsNull => BaseObject.IsNull;

    /// <summary>
    /// 
    /// </summary>
    public static SqlRenderAttributesSet Empty =>
        _Empty;

    #region Xml support
    /// <summary>
    /// 
    /// </summary>
    /// <param name="xw"></param>
    public void WriteXML(XmlWriter xw)
    {
        BaseObject.WriteXML(xw);
    }
		
    /// <summary>
    /// 
    /// </summary>
    /// <param name="xn"></param>
    public void ReadXML(XmlNode xn)
    {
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
    public static SqlRenderAttributesSet Parse(SqlString s)
    {
        // Parsing is delegated; the result is wrapped without further checks.
        return new SqlRenderAttributesSet(RenderAttributesSet.Parse(s));
    }

    /// <summary>
    /// 
    /// </summary>
    /// <returns></returns>
    public SqlRenderAttributesSet Clone()
    {
        // Clone wraps a copy made by the wrapped set, so changing the clone does not touch this
        // instance through this wrapper.
        return new SqlRenderAttributesSet(BaseObject.Clone());
    }
}
