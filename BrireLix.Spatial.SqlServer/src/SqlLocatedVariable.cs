/*
 * Exposes a location with one or more numeric variable values to SQL Server as a user-defined
 * type, forwarding instance members to a private LocatedVariable. A value can be built from a
 * point with one to four values through Create1 to Create4, from text through Parse, from bytes
 * through FromBinary, or from hexadecimal through FromHex. It is read back through ToString,
 * AsBinary and ToHexadecimal. Unlike the other wrappers here, Read replaces the held object with
 * one decoded from the reader instead of filling an existing one.
 */
using System;
using System.Data.SqlTypes;
using System.IO;
using System.Xml.Serialization;
using Microsoft.SqlServer.Server;
using BrireLix.Spatial;

namespace BrireLix.Spatial.SqlServer
{
	/// <summary>
	/// Class for serialisation of the LocatedVariable datatype in Sql Server
	/// </summary>
	[Serializable()]
	[SqlUserDefinedType(Format.UserDefined, MaxByteSize = -1)]
	[System.ComponentModel.Description("Variable values at a location")]
	[System.Xml.Serialization.XmlSchemaProvider("MySchema")]
	[SpatialType(IsMining = true)]
	public class SqlLocatedVariable : IBinarySerialize, INullable, Microsoft.SqlServer.Server.IBinarySerialize
	{
		/// <summary>
		/// Private, so other code reaches the value only through these members; the parameterless
		/// constructor leaves it null until Read runs.
		/// </summary>
		private LocatedVariable BaseObject;

		public SqlLocatedVariable() { }
		public SqlLocatedVariable(LocatedVariable var) { BaseObject = var; }

		/// <summary>
		/// A single instance built once; Null returns this same object on every access instead of a
		/// new wrapper.
		/// </summary>
		private static readonly SqlLocatedVariable _Null = new SqlLocatedVariable(LocatedVariable.Null);

		public SqlPoint3D Location
		{
			get { return new SqlPoint3D(BaseObject.Location); }
			set { BaseObject.Location = value.BaseObject; }
		}
		public Int32 Numvars
		{
			get { return BaseObject.Numvars; }
			set { BaseObject.Numvars = value; }
		}
		/// <summary>
		/// Each factory unwraps the SqlPoint3D and passes the values in order; the digit in the
		/// name is how many values it takes.
		/// </summary>
		public static SqlLocatedVariable Create1(SqlPoint3D location, double val)
		{
			return new SqlLocatedVariable(LocatedVariable.Create1(location.BaseObject, val));
		}
		public static SqlLocatedVariable Create2(SqlPoint3D location, double val1, double val2)
		{
			return new SqlLocatedVariable(LocatedVariable.Create2(location.BaseObject, val1, val2));
		}
		public static SqlLocatedVariable Create3(SqlPoint3D location, double val1, double val2, double val3)
		{
			return new SqlLocatedVariable(LocatedVariable.Create3(location.BaseObject, val1, val2, val3));
		}
		public static SqlLocatedVariable Create4(SqlPoint3D location, double val1, double val2, double val3, double val4)
		{
			return new SqlLocatedVariable(LocatedVariable.Create4(location.BaseObject, val1, val2, val3, val4));
		}
		/// <summary>
		/// The index is passed unchanged, the same kind of position that SetValue takes as ind.
		/// </summary>
		public double GetValue(int var)
		{
			return BaseObject.GetValue(var);
		}
		[SqlMethod(IsMutator = true)]
		public void SetValue(int ind, double value)
		{
			BaseObject.SetValue(ind, value);
		}
		#region IBinarySerialize Members

		/// <summary>
		/// Decodes a new LocatedVariable from the reader, discarding any object already held.
		/// </summary>
		public void Read(BinaryReader r)
		{
			BaseObject = LocatedVariable.FromBinary(r);
		}

		public void Write(BinaryWriter w)
		{
			BaseObject.Write(w);
		}

		#endregion
		/// <summary>
		/// Byte-array counterpart to Write; FromBinary(byte[]) below decodes such an array, while
		/// FromBinary(BinaryReader) decodes as Read does but returns a new wrapper.
		/// </summary>
		public Byte[] AsBinary()
		{
			return BaseObject.AsBinary();
		}
		public static SqlLocatedVariable FromBinary(Byte[] buffer)
		{
			return new SqlLocatedVariable(LocatedVariable.FromBinary(buffer));
		}
		public static SqlLocatedVariable FromBinary(BinaryReader r)
		{
			return new SqlLocatedVariable(LocatedVariable.FromBinary(r));
		}

		#region INullable Members

		public bool IsNull { get { return BaseObject.IsNull; } }
		/// <summary>
		/// Hex text goes to LocatedVariable.FromHex; ToHexadecimal below gives the text form back.
		/// </summary>
		public static SqlLocatedVariable FromHex(String iHexString)
		{
			return new SqlLocatedVariable(LocatedVariable.FromHex(iHexString));
		}

		#endregion
			public override string ToString()
			{
			return BaseObject.ToString();
		}
							public String ToHexadecimal()
						{
		return BaseObject.ToHexadecimal();
		}
		public static SqlLocatedVariable Parse(SqlString s)
		{
			return new SqlLocatedVariable(LocatedVariable.Parse(s));
		}
		[System.ComponentModel.Browsable(false)]
		public static SqlLocatedVariable Null
		{
			get { return _Null; }
		}
		/// <summary>
		/// Read-only, and a new SqlPoint3D is made on each access, unlike the settable Location.
		/// </summary>
		public SqlPoint3D Position
		{
			get { return new SqlPoint3D(BaseObject.Position); }
		}
	}
}
