// Stand-in for Oracle.ManagedDataAccess.Types (see Client.cs): the custom-type (UDT) mapping that callers implement for
// object types such as MDSYS.SDO_GEOMETRY. An object's attribute values live in a dictionary keyed by attribute index or name,
// which is what the driver would read from or write to the server.
using System;
using System.Collections.Generic;
using Oracle.ManagedDataAccess.Client;

namespace Oracle.ManagedDataAccess.Types
{
    public interface INullable { bool IsNull { get; } }

    public interface IOracleCustomType
    {
        void FromCustomObject(OracleConnection con, object udt);
        void ToCustomObject(OracleConnection con, object udt);
    }

    public interface IOracleCustomTypeFactory { IOracleCustomType CreateObject(); }

    public interface IOracleArrayTypeFactory
    {
        Array CreateArray(int numElems);
        Array CreateStatusArray(int numElems);
    }

    public enum OracleUdtStatus { Null = 0, NotNull = 1 }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public sealed class OracleCustomTypeMappingAttribute : Attribute
    {
        public OracleCustomTypeMappingAttribute(string udtTypeName) { UdtTypeName = udtTypeName; }
        public string UdtTypeName { get; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class OracleObjectMappingAttribute : Attribute
    {
        public OracleObjectMappingAttribute(int attributeIndex) { AttributeIndex = attributeIndex; }
        public OracleObjectMappingAttribute(string attributeName) { AttributeName = attributeName; AttributeIndex = -1; }
        public int AttributeIndex { get; }
        public string AttributeName { get; }
    }

    /// <summary>Reads and writes the attributes of an object value (udt: an IDictionary&lt;object, object&gt;).</summary>
    public static class OracleUdt
    {
        public static object GetValue(OracleConnection con, object udt, int attrIndex) { return Get(udt, attrIndex); }
        public static object GetValue(OracleConnection con, object udt, string attrName) { return Get(udt, attrName); }
        public static void SetValue(OracleConnection con, object udt, int attrIndex, object value) { ((IDictionary<object, object>)udt)[attrIndex] = value; }
        public static void SetValue(OracleConnection con, object udt, string attrName, object value) { ((IDictionary<object, object>)udt)[attrName] = value; }

        private static object Get(object udt, object key)
        {
            object value;
            return ((IDictionary<object, object>)udt).TryGetValue(key, out value) ? value : null;
        }
    }
}
