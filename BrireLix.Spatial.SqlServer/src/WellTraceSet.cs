using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlTypes;
using System.Data;

namespace BrireLix.Spatial.SqlServer
{
	/// <summary>
	/// A set of well traces is typically a collection of geological data
	/// generated from multiple holes, drill samples or logs.
	/// </summary>

	public class WellTraceSet
		: IEnumerable<WellTrace>
	{
		/// <summary>
		/// Keys are the text of each trace's key property and match without regard to case. Adding
		/// a trace whose key matches an existing one replaces that trace.
		/// </summary>
		Dictionary<string, WellTrace> wellTraces
			 = new Dictionary<string, WellTrace>(new CaseInsensitiveStringComparer());

		public WellTraceSet()
		{
		}
		private string keyProperty = "Name";

		/// <summary>
		/// In version 3.0 a property of a Well trace was added to differentiate between different traces in the set.
		/// At the default value the key property is the property "Name" for the trace.
		/// In earlier releases there was in effect a hard-coded name  property.
		/// Changing this value, will typically create a new set of keys for the trace with values based on the new key property
		/// </summary>

		public string KeyProperty
		{
			get
			{

				return keyProperty;
			}
			// Changing the key rebuilds the whole map. A trace without the new property throws
			// NullReferenceException before the key or the map is changed, and traces that share a
			// key value collapse into one.
			set
			{

				if (keyProperty != value)
				{
					var rebuilt = new Dictionary<string, WellTrace>(new CaseInsensitiveStringComparer());
					foreach (var u in wellTraces.Values)
					{
						rebuilt[u.Properties[value].ToString()] = u;
					}
					keyProperty = value;
					wellTraces = rebuilt;
				}
			}
		}

		public void Add(WellTrace trace)
		{
			this.wellTraces[trace.Properties[keyProperty].ToString()] = trace;
		}

		/// <summary>
		/// The key is found from the trace's current property value. If that value changed after
		/// Add, the stored trace is not found.
		/// </summary>
		public bool Remove(WellTrace trace)
		{

			return wellTraces.Remove(trace.Properties[keyProperty].ToString());
		}
		/// <summary>
		/// Remove a trace from the traceset using the key obtained from evaluating the property specified
		/// by the key property
		/// </summary>
		/// <param name="key">The key. If case insensitive and culture sensitive matching is to be employed.
		/// The key is set by the string comparer used in the construction of the underlying dictionary object</param>

		public bool Remove(string key)
		{
			return this.wellTraces.Remove(key);
		}

		public bool ContainsKey(string key)
		{

			return wellTraces.ContainsKey(key);
		}

		public void Clear()
		{

			wellTraces.Clear();
		}
		#region IEnumerable<Trace> Members
		public IEnumerator<WellTrace> GetEnumerator()
		{

			return this.wellTraces.Values.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{

			return this.wellTraces.Values.GetEnumerator();
		}

		#endregion

		///<summary>Number of traces in set</summary>

		public int Count
		{
			get
			{
				return this.wellTraces.Count;
			}
		}

		public DataTable ToDataTable()
		{
			var dt = new DataTable();
			dt.Columns.Add(keyProperty, typeof(string));
			dt.Columns.Add("Depth", typeof(double));
			dt.Columns.Add("Length", typeof(double));
			dt.Columns.Add("Density", typeof(double));
			dt.Columns.Add("Recovery", typeof(double));


			// The first pass collects every variable name across all traces, so each trace's rows
			// leave other traces' variable columns empty.
			foreach (var t in this.wellTraces.Values)
			{
				foreach (var v in t.Variables)
				{
					if (!dt.Columns.Contains(v.Name))
						dt.Columns.Add(v.Name, v.ValueType == WellTrace.TraceValueType.Number ? typeof(double) : typeof(object));
				}
			}
			foreach (var t in this.wellTraces.Values)
			{
				foreach (var e in t.Entries)
				{
					var row = dt.NewRow();
					row[keyProperty] = t.Properties[keyProperty].ToString();
					row["depth"] = e.Depth;
					row["length"] = e.Length;
					row["Density"] = e.Density;
					row["Recovery"] = e.Recovery;

					foreach (var v in t.Variables)
					{
						// Missing values and NaN numbers become DBNull.
						var val = e[v.Name];
						if (val == null ||
							(v.ValueType == WellTrace.TraceValueType.Number && Double.IsNaN(Convert.ToDouble(val))))
							row[v.Name] = DBNull.Value;
						else
							row[v.Name] = e[v.Name];
					}
					dt.Rows.Add(row);
				}
			}
			dt.AcceptChanges();
			return dt;
		}
	}
}
