// Stand-in for the fastJSON library (outside code, not served by the registry): ToJSON and
// FillObject as the routing engine calls them, written over Newtonsoft.Json.
using System;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace fastJSON
{
    /// <summary>
    /// Writes an object's public read/write properties of value types and strings as a JSON object,
    /// and sets them back from such an object; other properties (objects, delegates) are left out.
    /// A property that writes or reads the object itself (a settings string) is left out too:
    /// a call for an object already being written or read gives null or does nothing.
    /// </summary>
    public static class JSON
    {
        [ThreadStatic] static System.Collections.Generic.HashSet<object> busy;

        static bool Plain(PropertyInfo p)
        {
            return p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0
                && (p.PropertyType.IsValueType || p.PropertyType == typeof(string));
        }

        /// <summary>Structures are written as objects of their members, also those that can be enumerated (points).</summary>
        sealed class MemberResolver : Newtonsoft.Json.Serialization.DefaultContractResolver
        {
            protected override Newtonsoft.Json.Serialization.JsonContract CreateContract(Type t)
            {
                return t.IsValueType && !t.IsPrimitive && !t.IsEnum && t != typeof(decimal) && t != typeof(DateTime) && Nullable.GetUnderlyingType(t) == null
                    ? CreateObjectContract(t) : base.CreateContract(t);
            }
        }

        static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings { ContractResolver = new MemberResolver() });

        static bool Enter(object obj) => (busy ?? (busy = new System.Collections.Generic.HashSet<object>())).Add(obj);

        public static string ToJSON(object obj)
        {
            if (!Enter(obj)) return null;
            try
            {
                var o = new JObject();
                foreach (var p in obj.GetType().GetProperties().Where(Plain))
                {
                    object v = p.GetValue(obj);
                    if (v != null) o[p.Name] = JToken.FromObject(v, serializer);
                }
                return o.ToString(Formatting.None);
            }
            finally { busy.Remove(obj); }
        }

        public static object FillObject(object input, string json)
        {
            if (!Enter(input)) return input;
            try
            {
                var o = JObject.Parse(json);
                foreach (var p in input.GetType().GetProperties().Where(Plain))
                    if (o.TryGetValue(p.Name, out JToken t))
                        p.SetValue(input, t.Type == JTokenType.Null ? null : t.ToObject(p.PropertyType, serializer));
                return input;
            }
            finally { busy.Remove(input); }
        }
    }
}
