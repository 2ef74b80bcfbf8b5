/*
 * Exposes one histogram bucket to SQL Server as a user-defined type, with instance members
 * forwarding to the wrapped HistogramBucket held in BaseObhect. The type's MaxByteSize limits the
 * serialised form to 128 bytes, so HistogramBucket.Write must stay within that size. When no
 * bucket is held, Read starts from HistogramBucket.Null and then fills it from the stored bytes.
 */
using System;
using System.Data.SqlTypes;
using System.IO;
using Microsoft.SqlServer.Server;

namespace BrireLix.Spatial.SqlServer
{
	/// <summary>
	/// Class for serialisation of the HistogramBucket datatype in Sql Server
	/// </summary>
	[Serializable()]
	[SqlUserDefinedType(Format.UserDefined, MaxByteSize = 128)]
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class SqlHistogramBucket : INullable, IBinarySerialize, Microsoft.SqlServer.Server.IBinarySerialize
	{
		/// <summary>
		/// Set by the wrapping constructor or by Read; the parameterless constructor leaves it
		/// null.
		/// </summary>
		public HistogramBucket BaseObhect;
		public SqlHistogramBucket() { }
		public SqlHistogramBucket(HistogramBucket bucket) { BaseObhect = bucket; }
		public override string ToString()
		{
			return BaseObhect.ToString();
		}
		public bool IsNull { get { return BaseObhect.IsNull; } }
		public static SqlHistogramBucket Null { get { return new SqlHistogramBucket(HistogramBucket.Null); } }
		public static SqlHistogramBucket Parse(SqlString s)
		{
			return new SqlHistogramBucket(HistogramBucket.Parse(s));
		}
		/// <summary>
		/// Read-only statistics forwarded from the bucket; Add, Clear and MergeWith are the only
		/// members that change it.
		/// </summary>
		public double From { get { return BaseObhect.From; } }
		public double To { get { return BaseObhect.To; } }
		public int Count { get { return BaseObhect.Count; } }
		public double Minimum { get { return BaseObhect.Minimum; } }
		public double Maximum { get { return BaseObhect.Maximum; } }
		public double Sum { get { return BaseObhect.Sum; } }
		public double SumSquares { get { return BaseObhect.SumSquares; } }
		[SqlMethod(IsMutator = true)]
		public void Add(double value)
		{
			BaseObhect.Add(value);
		}
		public double Average { get { return BaseObhect.Average; } }
		public double Variance { get { return BaseObhect.Variance; } }
		public bool InRange(double value)
		{
			return BaseObhect.InRange(value);
		}
		[SqlMethod(IsMutator = true)]
		public void Clear()
		{
			BaseObhect.Clear();
		}
		/// <summary>
		/// Folds the other wrapper's underlying bucket into this one; rhs must hold a bucket.
		/// </summary>
		[SqlMethod(IsMutator = true)]
		public void MergeWith(SqlHistogramBucket rhs)
		{
			BaseObhect.MergeWith(rhs.BaseObhect);
		}
		/// <summary>
		/// An existing bucket is filled in place; otherwise HistogramBucket.Null is taken as the
		/// object to read into.
		/// </summary>
		public void Read(BinaryReader r)
		{
			if (BaseObhect == null) BaseObhect = HistogramBucket.Null;
			BaseObhect.Read(r);
		}
		public void Write(BinaryWriter w)
		{
			BaseObhect.Write(w);
		}
	}
}
