using Microsoft.SqlServer.Server;
using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.IO;
using System.Xml.Serialization;

namespace BrireLix.Spatial.SqlServer;

/// <summary>
/// CSScript scriptlet
/// </summary>
[SqlUserDefinedType(Format.UserDefined,MaxByteSize=-1)]
[Serializable()]
[XmlSchemaProvider("MySchema")]
[Description("Scriptlet object")]

public class SqlScriptlet:IBinarySerialize,INullable,Microsoft.SqlServer.Server.IBinarySerialize
{
    /// <summary>
    /// 
    /// </summary>
    public Scriptlet BaseObject;

    /// <summary>
    /// 
    /// </summary>
    public SqlScriptlet()
    {
    }

    /// <summary>
    /// constructor
    /// </summary>
    /// <param name="sc"></param>
    public SqlScriptlet(Scriptlet sc)
    {
        // Held by reference; no copy is made.
        BaseObject = sc;
    }

    /// <summary>
    /// Shared null instance, returned by Null.
    /// </summary>
    private static readonly SqlScriptlet _Null = new(Scriptlet.Null);
		
    /// <summary>
    /// 
    /// </summary>
    public SqlParameterDefinitionList Parameters 
    {
        // Each read wraps the parameter list anew.
        get { return new SqlParameterDefinitionList(BaseObject.Parameters); }
    }

    /// <summary>
    /// 
    /// </summary>
    public string Name => BaseObject.Name;
    /// <summary>
    /// 
    /// </summary>
    public string Script {
        get => BaseObject.Script;
        set
        {
            // Writing the script is skipped silently when nothing is wrapped, while the getter has
            // no such guard.
            if (BaseObject!=null)
            {
                BaseObject.Script = value;
            }
        }
    }
		
    /// <summary>
    /// 
    /// </summary>
    /// <param name="r"></param>
    public void Read(BinaryReader r)
    {
        // Read creates the wrapped object when none is present, as after the parameterless constructor.
        BaseObject ??= new Scriptlet();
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
    public bool IsNull =>
        BaseObject.IsNull;

    /// <summary>
    /// 
    /// </summary>
    [Browsable(false)]
    public static SqlScriptlet Null => _Null;

    /// <summary>
    /// 
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // Returns null rather than throwing when nothing is wrapped.
        return BaseObject?.ToString();
    }

    /// <summary>
    /// 
    /// </summary>
    /// <returns></returns>
    public SqlChars AsText() =>
        BaseObject?.AsText();

    /// <summary>
    /// 
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public static SqlScriptlet Parse(SqlString s)
    {
        return new SqlScriptlet(Scriptlet.Parse(s));
    }

    /// <summary>
    /// Execute a scriptlet function, returns the result, might be a SQL type or an object or null
    ///
    /// </summary>
    /// <param name="functionName"></param>
    /// <param name="pars"></param>
    /// <returns>mixed</returns>
    public object ExecuteFunction(string functionName, SqlParameterValueList pars)
    {
        // The result type is not fixed: it may be a SQL type, another object or null. A null
        // parameter list throws before the call.
        return BaseObject?.ExecuteFunction(functionName, pars.BaseObject);
    }

    /// <summary>
    /// Execute a scriptlet function returning a geometry
    /// </summary>
    /// <param name="functionName"></param>
    /// <param name="pars"></param>
    /// <returns></returns>
    public SqlGeometry ExecuteFunctionGeometry(string functionName, SqlParameterValueList pars)
    {
        // Without a wrapped scriptlet the geometry wrapper is built around null.
        return new SqlGeometry(BaseObject?.ExecuteFunctionGeometry(functionName, pars.BaseObject));
    }
}
