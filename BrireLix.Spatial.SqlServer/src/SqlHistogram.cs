/*
 * Exposes a histogram of numeric values to SQL Server as a user-defined type, with instance
 * members forwarding to the wrapped Histogram in BaseObject. Buckets come back as new
 * SqlHistogramBucket wrappers and even intervals as a SqlNumberList. The static members
 * CreateRange, CreateList, Parse and Null build a Histogram first and then wrap it. SQL Server
 * restores stored values by constructing an empty instance and calling Read.
 */
using System;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using Microsoft.SqlServer.Server;

namespace BrireLix.Spatial.SqlServer
{
	/// <summary>
	/// Class for serialisation of the Histogram datatype in Sql Server
	/// </summary>
	[Serializable()]
	[SqlUserDefinedType(Format.UserDefined, MaxByteSize = -1)]
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class SqlHistogram : INullable, IBinarySerialize, Microsoft.SqlServer.Server.IBinarySerialize
	{
		/// <summary>
		/// Every member forwards here. The parameterless constructor used for deserialisation
		/// leaves it null until Read creates an instance.
		/// </summary>
		public Histogram BaseObject;
		public SqlHistogram() { }
		public SqlHistogram(Histogram hist) { BaseObject = hist; }
		/// <summary>
		/// BucketCount and Count both read BaseObject.Count, so they return the same number.
		/// </summary>
		public int BucketCount { get { return BaseObject.Count; } }
		/// <summary>
		/// Each call wraps the bucket at index in a new SqlHistogramBucket; index is passed
		/// unchanged.
		/// </summary>
		public SqlHistogramBucket Bucket(int index)
		{
			return new SqlHistogramBucket(BaseObject.Bucket(index));
		}
		public int FindIndex(double value)
		{
			return BaseObject.FindIndex(value);
		}
		/// <summary>
		/// Looks up the bucket for value through the histogram and wraps it; FindIndex above
		/// returns its position instead.
		/// </summary>
		public SqlHistogramBucket Find(double value)
		{
			return new SqlHistogramBucket(BaseObject.Find(value));
		}
		[SqlMethod(IsMutator = true)]
		public void Add(double value)
		{
			BaseObject.Add(value);
		}
		public int UniqueCount
		{
			get { return BaseObject.UniqueCount; }
		}
		public int Count { get { return BaseObject.Count; } }
		public double Minimum { get { return BaseObject.Minimum; } }
		public double Maximum { get { return BaseObject.Maximum; } }
		public double StdDev { get { return BaseObject.StdDev; } }
		public double Variance { get { return BaseObject.Variance; } }
		public double Average { get { return BaseObject.Average; } }
		public double Sum { get { return BaseObject.Sum; } }
		[SqlMethod(IsMutator = true)]
		public void AddBucket(double boundary)
		{
			BaseObject.AddBucket(boundary);
		}
		[SqlMethod(IsMutator = true)]
		public void ClearValues()
		{
			BaseObject.ClearValues();
		}
		[SqlMethod(IsMutator = true)]
		public void Clear()
		{
			BaseObject.Clear();
		}
		/// <summary>
		/// Static factory: from, to and numSplits go to Histogram.CreateRange unchanged.
		/// </summary>
		public static SqlHistogram CreateRange(double from, double to, int numSplits)
		{
			return new SqlHistogram(Histogram.CreateRange(from, to, numSplits));
		}
		public double Median { get { return BaseObject.Median; } }
		public double GetPercentile(double percent) { return BaseObject.GetPercentile(percent); }
		public SqlNumberList GetEvenIntervals(int count)
		{
			return new SqlNumberList(BaseObject.GetEvenIntervals(count));
		}
		/// <summary>
		/// Takes a NumberList rather than the SqlNumberList wrapper, and wraps the histogram built
		/// from it.
		/// </summary>
		public static SqlHistogram CreateList(NumberList items)
		{
			return new SqlHistogram(Histogram.CreateList(items));
		}
		public override string ToString()
		{
			return BaseObject.ToString();
		}
		public bool IsNull { get { return BaseObject.IsNull; } }
		public static SqlHistogram Null { get { return new SqlHistogram(Histogram.Null); } }
		public static SqlHistogram Parse(SqlString s)
		{
			return new SqlHistogram(Histogram.Parse(s));
		}
		/// <summary>
		/// An existing BaseObject is filled in place rather than replaced.
		/// </summary>
		public void Read(BinaryReader r)
		{
			if (BaseObject == null) BaseObject = new Histogram();
			BaseObject.Read(r);
		}
		/// <summary>
		/// Requires BaseObject; Read must consume exactly what Histogram.Write produces.
		/// </summary>
		public void Write(BinaryWriter w)
		{
			BaseObject.Write(w);
		}
	}
}
