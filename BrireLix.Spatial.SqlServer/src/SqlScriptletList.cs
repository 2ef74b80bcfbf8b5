using BrireLix.Algorithms;
using System;
using System.Data.SqlTypes;
using System.IO;
using System.Xml.Serialization;
using Microsoft.SqlServer.Server;
using System.ComponentModel;

namespace BrireLix.Spatial.SqlServer;

/// <summary>
/// CSScript scriptlet list
/// </summary>
[SqlUserDefinedType(Format.UserDefined,MaxByteSize=-1)]
[Serializable()]
[XmlSchemaProvider("MySchema")]
[Description("Scriptlet list object")]

public class SqlScriptletList:IBinarySerialize,INullable,Microsoft.SqlServer.Server.IBinarySerialize
{
    /// <summary>
    /// 
    /// </summary>
    public ScriptletList BaseObject;

    /// <summary>
    /// 
    /// </summary>
    public SqlScriptletList()
    {
    }

    /// <summary>
    /// constructor
    /// </summary>
    /// <param name="lst"></param>
    public SqlScriptletList(ScriptletList lst)
    {
        // Held by reference; no copy is made.
        BaseObject = lst;
    }

    /// <summary>
    /// Shared null instance, returned by Null.
    /// </summary>
    private static readonly SqlScriptletList _Null = new(ScriptletList.Null);
		
    /// <summary>
    /// 
    /// </summary>
    /// <param name="index"></param>
    /// <param name="item"></param>
    [SqlMethod(IsMutator=true)]
    public void Insert(int index,SqlScriptlet item)
    {
        // Every list operation is skipped silently when nothing is wrapped.
        BaseObject?.Insert(index,item.BaseObject);
    }
		
    /// <summary>
    /// 
    /// </summary>
    /// <param name="index"></param>
    [SqlMethod(IsMutator=true)]
    public void RemoveAt(int index)
    {
        BaseObject?.RemoveAt(index);
    }
		
    /// <summary>
    /// 
    /// </summary>
    /// <param name="item"></param>
    [SqlMethod(IsMutator=true)]
    public void Add(SqlScriptlet item)
    {
        BaseObject?.Add(item.BaseObject);
    }
		
    /// <summary>
    /// 
    /// </summary>
    [SqlMethod(IsMutator=true)]
    public void Clear()
    {
        BaseObject?.Clear();
    }
		
    /// <summary>
    /// 
    /// </summary>
    public int Count => BaseObject?.Count??0;

    /// <summary>
    /// 
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public bool ContainsName(string key)
    {
        // Reports false when nothing is wrapped.
        return BaseObject?.ContainsName(key)??false;
    }
		
    /// <summary>
    /// 
    /// </summary>
    /// <param name="key"></param>
    [SqlMethod(IsMutator=true)]
    public void Remove(string key)
    {
        BaseObject?.Remove(key);
    }
		
    /// <summary>
    /// 
    /// </summary>
    /// <param name="r"></param>
    public void Read(BinaryReader r)
    {
        // Read creates the wrapped list when none is present, as after the parameterless
        // constructor. Write does nothing without one, but such an instance reports NULL.
        BaseObject ??= new ScriptletList();
        BaseObject.Read(r);
    }
    
    /// <summary>
    /// 
    /// </summary>
    /// <param name="w"></param>
    public void Write(BinaryWriter w)
    {
        BaseObject?.Write(w);
    }
    
    /// <summary>
    /// 
    /// </summary>
    public static SqlScriptletList Cache
    {
        // Cache wraps the shared list held by the wrapped type; each read makes a new wrapper
        // around it.
        get { return new SqlScriptletList(ScriptletList.Cache); }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="fileName"></param>
    public static void LoadCacheFromBinaryFile(string fileName)
    {
        // The static cache loaders and savers act on the shared cache, not on any instance.
        ScriptletList.LoadCacheFromBinaryFile(fileName);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="fileName"></param>
    public static void LoadCacheFromXmlFile(string fileName)
    {
        ScriptletList.LoadCacheFromXmlFile(fileName);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="buffer"></param>
    public static void LoadCacheFromBinary(SqlBytes buffer)
    {
        ScriptletList.LoadCacheFromBinary(buffer);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="fileName"></param>
    public static void SaveCacheBinaryFile(string fileName)
    {
        ScriptletList.SaveCacheBinaryFile(fileName);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="fileName"></param>
    public static void SaveCacheXmlFile(string fileName)
    {
        ScriptletList.SaveCacheXmlFile(fileName);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <returns></returns>
    public SqlBytes SavecacheBinary() => BaseObject?.SavecacheBinary();

    /// <summary>
    /// 
    /// </summary>
    public bool IsNull => BaseObject?.IsNull??true;

    /// <summary>
    /// 
    /// </summary>
    [Browsable(false)]
    public static SqlScriptletList Null => _Null;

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
    /// <returns></returns>
    public SqlChars AsText() =>  BaseObject?.AsText();

    /// <summary>
    /// 
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public static SqlScriptletList Parse(SqlString s)
    {
        // Parsing is delegated entirely to the wrapped list type.
        return new SqlScriptletList(ScriptletList.Parse(s));
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="fileName"></param>
    [SqlMethod(IsMutator=true)]
    public void LoadFromBinaryFile(string fileName)
    {
        // Instance loaders replace or extend this list's contents, as the wrapped list decides,
        // and are skipped silently when nothing is wrapped.
        BaseObject?.LoadFromBinaryFile(fileName);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="fileName"></param>
    [SqlMethod(IsMutator=true)]
    public void LoadFromXmlFile(string fileName)
    {
        BaseObject?.LoadFromXmlFile(fileName);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="buffer"></param>
    [SqlMethod(IsMutator=true)]
    public void LoadFromBinary(SqlBytes buffer)
    {
        BaseObject?.LoadFromBinary(buffer);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="fileName"></param>
    public void SaveBinaryFile(string fileName)
    {
        BaseObject?.SaveBinaryFile(fileName);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="fileName"></param>
    public void SaveXmlFile(string fileName)
    {
        BaseObject?.SaveXmlFile(fileName);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <returns></returns>
    public SqlBytes SaveBinary() => BaseObject?.SaveBinary();
}
