/*
 * Averages repeated readings of one target point and computes its coordinates from a known station
 * position. Each reading is sorted as normal or transit by its vertical angle, with 180 or more
 * counting as transit. Horizontal angles are summed per face in this class, while vertical angles
 * and slope distances go into a VMeasList that keeps one VMeas group per reflector height.
 * Calculate combines the averaged horizontal angle with the list's averaged horizontal and
 * vertical distances. Add must be called at least once before the averages are read, and Clear
 * resets everything for reuse.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.Instruments
{
	public class PointCalculation
	{
		public PointCalculation()
		{
		}

		String _pointName = String.Empty;
		public String PointName
		{
			get
			{
				return _pointName;
			}
			set
			{
				_pointName = value;
			}
		}

		/// <summary>
		/// Accumulates readings taken with one reflector height. Transit angles are stored already
		/// converted, so 280 is summed as 80 and both faces are on the same scale.
		/// </summary>
		public class VMeas
		{
			public VMeas()
			{
			}

			Double _reflectorHeight;
			public Double ReflectorHeight
			{
				get
				{
					return _reflectorHeight;
				}
				set
				{
					_reflectorHeight = value;
				}
			}

			double _vaTransitSum = 0;
			public double VATransitSum
			{
				get
				{
					return _vaTransitSum;
				}
			}

			double _vaNormalSum = 0;
			public double VANormalSum
			{
				get
				{
					return _vaNormalSum;
				}
			}

			int _transitCount = 0;
			public int TransitCount
			{
				get
				{
					return _transitCount;
				}
			}

			int _normalCount = 0;
			public int NormalCount
			{
				get
				{
					return _normalCount;
				}
			}

			/// <summary>
			/// This and the other per-face averages use double division, so with no readings on
			/// that face they give NaN (0/0), which spreads into every value derived from them.
			/// </summary>
			public double VANormalAvg
			{
				get
				{
					return _vaNormalSum / _normalCount;
				}
			}

			public double VATransitAvg
			{
				get
				{
					return _vaTransitSum / _transitCount;
				}
			}

			public double VADiff
			{
				get
				{
					return VANormalAvg - VATransitAvg;
				}
			}

			public double VAAvg
			{
				get
				{
					// Weighted by reading count rather than by face: two normal readings of 80 and
					// one transit stored as 83 give (160 + 83) / 3 = 81.
					return (_vaNormalSum + _vaTransitSum) / (_normalCount + _transitCount);
				}
			}

			double _sdNormalSum = 0;
			public double SDNormalSum
			{
				get
				{
					return _sdNormalSum;
				}
			}

			public double SDNormalAvg
			{
				get
				{
					return _sdNormalSum / _normalCount;
				}
			}

			double _sdTransitSum = 0;
			public double SDTransitSum
			{
				get
				{
					return _sdTransitSum;
				}
			}

			public double SDTransitAvg
			{
				get
				{
					return _sdTransitSum / _transitCount;
				}
			}

			public double SDAvg
			{
				get
				{
					return (_sdNormalSum + _sdTransitSum) / (_normalCount + _transitCount);
				}
			}

			public double VDNormalAvg
			{
				get
				{
					// The angle is measured from the zenith, so 90 less it gives elevation; VA
					// 80, SD 100 gives sin(10 degrees)*100 = about 17.36.
					return Math.Sin((90 - VANormalAvg) * Math.PI / 180) * SDNormalAvg;
				}
			}

			public double HDNormalAvg
			{
				get
				{
					// Equal to sin(VA) times SD: VA 80 and SD 100 give cos(-10 degrees) * 100,
					// about 98.48.
					return Math.Cos((VANormalAvg - 90) * Math.PI / 180) * SDNormalAvg;
				}
			}

			public double VDTransitAvg
			{
				get
				{
					return Math.Sin((90 - VATransitAvg) * Math.PI / 180) * SDTransitAvg;
				}
			}

			public double HDTransitAvg
			{
				get
				{
					return Math.Cos((VATransitAvg - 90) * Math.PI / 180) * SDTransitAvg;
				}
			}

			public double HDAvg
			{
				get
				{
					return Math.Cos((VAAvg - 90) * Math.PI / 180) * SDAvg;
				}
			}

			public double VDAvg
			{
				get
				{
					return Math.Sin((90 - VAAvg) * Math.PI / 180) * SDAvg;
				}
			}

			public void Clear()
			{
				_normalCount = 0;
				_vaNormalSum = 0;
				_transitCount = 0;
				_vaTransitSum = 0;
				_sdNormalSum = 0;
				_sdTransitSum = 0;
			}

			public void Add(Double va, Double sd)
			{
				// A reading at or above 180 degrees is face right; face-left and face-right readings
				// add up to 360, so 360 minus it puts it on the face-left scale before it is summed.
				if (va >= 180)
				{
					_transitCount++;
					_sdTransitSum += sd;
					_vaTransitSum += (360 - va);
				}
				else
				{
					_normalCount++;
					_sdNormalSum += sd;
					_vaNormalSum += va;
				}
			}
		}

		public class VMeasList
		{
			private List<VMeas> _items = new List<VMeas>();

			public VMeasList()
			{
			}

			public int Count
			{
				get
				{
					return _items.Count;
				}
			}

			public VMeas this[int index]
			{
				get
				{
					return _items[index];
				}
			}

			/// <summary>
			/// Uses exact double equality, so heights such as 1.5 and 1.5000001 form separate
			/// groups.
			/// </summary>
			public VMeas Lookup(double reflHeight)
			{
				foreach (VMeas vm in _items)
				{
					if (vm.ReflectorHeight == reflHeight)
					{
						return vm;
					}
				}
				return null;
			}

			public IEnumerable<VMeas> Items
			{
				get
				{
					return _items;
				}
			}

			/// <summary>
			/// Each group's vertical distance plus its reflector height is averaged with equal
			/// weight per group: VD 17.36 at height 1.5 and VD 17.0 at height 2.0 give (18.86 +
			/// 19.0) / 2 = 18.93. An empty list gives 0.
			/// </summary>
			public Double VDAvg
			{
				get
				{
					Double d = 0;
					foreach (VMeas vm in _items)
					{
						d += vm.VDAvg + vm.ReflectorHeight;
					}
					if (_items.Count > 0)
					{
						d /= _items.Count;
					}
					return d;
				}
			}

			/// <summary>
			/// Equal weight per reflector-height group, not per reading; an empty list gives 0.
			/// </summary>
			public Double HDAvg
			{
				get
				{
					Double d = 0;
					foreach (VMeas vm in _items)
					{
						d += vm.HDAvg;
					}
					if (_items.Count > 0)
					{
						d /= _items.Count;
					}
					return d;
				}
			}

			public void Clear()
			{
				_items.Clear();
			}

			/// <summary>
			/// A new height creates its group on first use; later readings with the same height
			/// join it.
			/// </summary>
			public void Add(Double reflHeight, Double va, Double sd)
			{
				VMeas vm = Lookup(reflHeight);
				if (vm == null)
				{
					vm = new VMeas { ReflectorHeight = reflHeight };
					_items.Add(vm);
				}

				vm.Add(va, sd);
			}
		}

		VMeasList _verticalMeasurements = new VMeasList();

		double _haTransitSum = 0;
		double _haNormalSum = 0;
		int _haTransitCount = 0;
		int _haNormalCount = 0;

		public double HATransitAvg
		{
			get
			{
				return _haTransitSum / _haTransitCount;
			}
		}

		public double HANormalAvg
		{
			get
			{
				return _haNormalSum / _haNormalCount;
			}
		}

		public double HAAvg
		{
			get
			{
				return (_haNormalSum + _haTransitSum) / (_haNormalCount + _haTransitCount);
			}
		}

		/// <summary>
		/// Transit horizontal angles are summed as given, without the 360-minus conversion used for
		/// vertical angles.
		/// </summary>
		public double HADiff
		{
			get
			{
				return HANormalAvg - HATransitAvg;
			}
		}

		public Double VDAvg
		{
			get
			{
				return _verticalMeasurements.VDAvg;
			}
		}

		public Double HDAvg
		{
			get
			{
				return _verticalMeasurements.HDAvg;
			}
		}

		public Double HATransitSum
		{
			get
			{
				return _haTransitSum;
			}
		}

		public Double HANormalSum
		{
			get
			{
				return _haNormalSum;
			}
		}

		public Int32 HATransitCount
		{
			get
			{
				return _haTransitCount;
			}
		}

		public Int32 HANormalCount
		{
			get
			{
				return _haNormalCount;
			}
		}

		public void Clear()
		{
			_verticalMeasurements.Clear();

			_haNormalSum = 0;
			_haNormalCount = 0;
			_haTransitSum = 0;
			_haTransitCount = 0;
		}

		/// <summary>
		/// The vertical angle alone decides the face for the horizontal angle too: va 275 puts ha
		/// into the transit sum.
		/// </summary>
		public void Add(double reflHeight, double ha, double va, double sd)
		{
			_verticalMeasurements.Add(reflHeight, va, sd);

			if (va >= 180)
			{
				_haTransitCount++;
				_haTransitSum += ha;
			}
			else
			{
				_haNormalCount++;
				_haNormalSum += ha;
			}
		}

		/// <summary>
		/// HA 0 points along +Y and HA 90 along +X, so the angle is taken clockwise from +Y. For
		/// example HAAvg 30 gives d 60, and with HDAvg 10 the point lies 5 along X and about 8.66
		/// along Y from the base. HAAvg 120 gives d -30, which becomes 330. The result is always
		/// true, even when the averages are NaN.
		/// </summary>
		public bool Calculate(Double Xbase, Double YBase, Double ZBase, out Double X, out Double Y, out Double Z)
		{
			Double d = 90 - HAAvg;
			
			if (d < 0)
			{
				d += 360;
			}
			
			d = d / 180 * Math.PI;

			X = Xbase + Math.Cos(d) * HDAvg;
			Y = YBase + Math.Sin(d) * HDAvg;
			Z = ZBase + VDAvg;
			return true;
		}
	}
}
