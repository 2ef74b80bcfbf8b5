/*
 * Groups point calculations by point name, keeping insertion order in a list and finding entries
 * by key through a dictionary built with CaseInsensitiveStringComparer. Add with a key returns the
 * existing calculation or creates one whose PointName is that key, and the five-argument Add
 * passes one reading to it. Both removal methods take the entry out of the list and the dictionary
 * together.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.Instruments
{
	public class PointCalculationList : IEnumerable<PointCalculation>
	{
		private Dictionary<String, PointCalculation> _lookup = new Dictionary<String, PointCalculation>(new CaseInsensitiveStringComparer());
		private List<PointCalculation> _items = new List<PointCalculation>();

		public PointCalculationList()
		{
		}

		public int Count
		{
			get
			{
				return _items.Count;
			}
		}

		public void Clear()
		{
			_lookup.Clear();
			_items.Clear();
		}

		/// <summary>
		/// Repeated keys return the same instance, so readings for one point accumulate in one
		/// calculation.
		/// </summary>
		public PointCalculation Add(string key)
		{
			PointCalculation calculation;
			if (_lookup.TryGetValue(key, out calculation))
			{
				return calculation;
			}
			calculation = new PointCalculation
			{
				PointName = key
			};
			_items.Add(calculation);
			_lookup.Add(key, calculation);
			return calculation;
		}

		public void Add(String key, double reflHeight, double ha, double va, double sd)
		{
			Add(key).Add(reflHeight, ha, va, sd);
		}

		public PointCalculation Lookup(String key)
		{
			PointCalculation calculation;
			if (_lookup.TryGetValue(key, out calculation))
			{
				return calculation;
			}
			return null;
		}

		public void RemoveAt(String key)
		{
			PointCalculation calculation = Lookup(key);
			if (calculation != null)
			{
				_items.Remove(calculation);
				_lookup.Remove(key);
			}
		}

		/// <summary>
		/// The dictionary entry is found through PointName, so that name must still match the key
		/// used in Add; an index out of range throws before either collection changes.
		/// </summary>
		public void RemoveAt(Int32 index)
		{
			PointCalculation calculation = _items[index];
			_items.RemoveAt(index);
			_lookup.Remove(calculation.PointName);
		}

		public PointCalculation this[int index]
		{
			get
			{
				return _items[index];
			}
		}

		public IEnumerator<PointCalculation> GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _items.GetEnumerator();
		}
	}
}
