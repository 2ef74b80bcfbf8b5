/*
 * Exposes a list of doubles to SQL Server as a user-defined type, with instance members forwarding
 * to the wrapped NumberList in BaseObject. Methods that change the list are marked as mutators so
 * SQL Server allows them on stored values. SubList and the static Parse and Null return new
 * wrappers. When no list is held, Read creates an empty NumberList and then reads into it.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using Microsoft.SqlServer.Server;

namespace BrireLix.Spatial.SqlServer
{
	/// <summary>
	/// Class for serialisation of the Number list datatype in Sql Server
	/// </summary>
	[Serializable()]
	[SqlUserDefinedType(Format.UserDefined, MaxByteSize = -1)]
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class SqlNumberList : INullable, Microsoft.SqlServer.Server.IBinarySerialize
	{
		public NumberList BaseObject;
		public SqlNumberList() { }
		public SqlNumberList(NumberList lst) { BaseObject = lst; }
		public double MinGap() { return BaseObject.MinGap(); }
		[SqlMethod(IsMutator = true)]
		public void Sort() { BaseObject.Sort(); }
		[SqlMethod(IsMutator = true)]
		public void Reverse() { BaseObject.Reverse(); }
		/// <summary>
		/// Appends the other wrapper's BaseObject; that argument must hold a list.
		/// </summary>
		[SqlMethod(IsMutator = true)]
		public void Append(SqlNumberList lst) { BaseObject.Append(lst.BaseObject); }
		/// <summary>
		/// startIndex and count go to NumberList.SubList unchanged, and the result is wrapped anew.
		/// </summary>
		public SqlNumberList SubList(int startIndex, int count)
		{
			return new SqlNumberList(BaseObject.SubList(startIndex, count));
		}
		public override string ToString()
		{
			return BaseObject.ToString();
		}
		public Boolean IsNull { get { return BaseObject.IsNull; } }
		/// <summary>
		/// Each access creates a new wrapper around NumberList.Null.
		/// </summary>
		public static SqlNumberList Null { get { return new SqlNumberList(NumberList.Null); } }
		public static SqlNumberList Parse(SqlString s)
		{
			return new SqlNumberList(NumberList.Parse(s));
		}
		/// <summary>
		/// An existing list is filled in place rather than replaced.
		/// </summary>
		public void Read(System.IO.BinaryReader r)
		{
			if (BaseObject == null) BaseObject = new NumberList();
			BaseObject.Read(r);
		}

		public void Write(System.IO.BinaryWriter w)
		{
			BaseObject.Write(w);
		}
		public int IndexOf(double item)
		{
			return BaseObject.IndexOf(item);
		}
		[SqlMethod(IsMutator = true)]
		public void Insert(int index, double item)
		{
			BaseObject.Insert(index, item);
		}
		/// <summary>
		/// Removes by position; Remove below takes a value instead.
		/// </summary>
		[SqlMethod(IsMutator = true)]
		public void RemoveAt(int index)
		{
			BaseObject.RemoveAt(index);
		}
		[SqlMethod(IsMutator = true)]
		public void Add(double item)
		{
			BaseObject.Add(item);
		}
		[SqlMethod(IsMutator = true)]
		public void Clear()
		{
			BaseObject.Clear();
		}
		public bool Contains(double item)
		{
			return BaseObject.Contains(item);
		}
		public int Count
		{
			get { return BaseObject.Count; }
		}
		[SqlMethod(IsMutator = true)]
		public void Remove(double item)
		{
			BaseObject.Remove(item);
		}
	}
}
