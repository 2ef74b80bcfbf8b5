// Scripting.JSConversion (exists nowhere; JSLayerLoader's engines add it as their object converter): hands database nulls
// (DBNull, as the DataTables the scripts read and build hold them) to scripts as JavaScript null; other values keep Jint's own conversion.
using System;
using Jint;
using Jint.Native;
using Jint.Runtime.Interop;

namespace BrireLix.Spatial.Scripting
{
	public class JSConversion : IObjectConverter
	{
		public bool TryConvert(Engine engine, object value, out JsValue result)
		{
			result = value is DBNull ? JsValue.Null : null;
			return result != null;
		}
	}
}
