/*
 * Keeps an ordered list of affine transforms and caches their combined transform and its inverse.
 * Every mutating method here ends by calling ComputeResult, so Result and InverseResult stay in
 * step with the list. Edits made straight through the Items list skip that step and need a
 * ComputeResult call afterwards. The index-based methods use 1-based positions, and an empty group
 * counts as null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
namespace BrireLix.Spatial.SqlServer
{
	[Serializable]
	public sealed class AffineTransformGroup : IBinarySerialize, System.Data.SqlTypes.INullable
	{
		private List<AffineTransform> _Items = new List<AffineTransform>();

		/// <summary>
		/// Starts as the shared AffineTransform.Identity instance and goes back to it whenever the
		/// list is empty, so callers should not edit Result in place.
		/// </summary>
		private AffineTransform _Result = AffineTransform.Identity;

		private AffineTransform _InverseResult = AffineTransform.Identity;

		public AffineTransformGroup()
		{
		}

		public static readonly AffineTransformGroup _Null = new AffineTransformGroup();

		public List<AffineTransform> Items
		{
			get
			{
				return _Items;
			}
		}

		public int Count
		{
			get
			{
				return _Items.Count;
			}
		}

		public void Clear()
		{
			_Items.Clear();
			ComputeResult();
		}

		/// <summary>
		/// index is 1-based: TransformN(1) returns the first item, and 0 throws
		/// ArgumentOutOfRangeException from the list.
		/// </summary>
		public AffineTransform TransformN(int index)
		{
			return _Items[index - 1];
		}

		public void SetTransformN(int index, AffineTransform tx)
		{
			_Items[index - 1] = tx;
			ComputeResult();
		}

		public void Add(AffineTransform tx)
		{
			_Items.Add(tx);
			ComputeResult();
		}

		/// <summary>
		/// Insert(1, tx) puts tx at the front, so it is applied before all the other items in
		/// Result.
		/// </summary>
		public void Insert(int index, AffineTransform tx)
		{
			_Items.Insert(index - 1, tx);
			ComputeResult();
		}

		public void Remove(int index)
		{
			_Items.RemoveAt(index - 1);
			ComputeResult();
		}

		public AffineTransform Result
		{
			get
			{
				return _Result;
			}
		}

		public AffineTransform InverseResult
		{
			get
			{
				return _InverseResult;
			}
		}

		/// <summary>
		/// Item 0 is applied first: each step composes the next item on the left, so Result =
		/// item[n-1] · … · item[0]. The inverse walks the items from last to first and composes
		/// each inverse on the left, giving inv(item[0]) · … · inv(item[n-1]). When an item cannot
		/// be inverted, the running inverse becomes AffineTransform.Null and later steps compose
		/// onto that value.
		/// </summary>
		public void ComputeResult()
		{
			_Result = AffineTransform.Identity;
			_InverseResult = AffineTransform.Identity;
			for (int i = 0; i < _Items.Count; i++)
			{
				_Result = _Items[i] * _Result;
				AffineTransform rc;
				if (_Items[_Items.Count - i - 1].TryInvert(out rc))
				{
					_InverseResult = rc * _InverseResult;
				}
				else
				{
					_InverseResult = AffineTransform.Null;
				}
			}
		}

		/// <summary>
		/// The rhs items come first, so the product applies rhs and then lhs, matching
		/// AffineTransform's lhs * rhs order; the item objects are shared with both operands, not
		/// copied.
		/// </summary>
		public static AffineTransformGroup operator *(AffineTransformGroup lhs, AffineTransformGroup rhs)
		{
			AffineTransformGroup affineTransformGroup = new AffineTransformGroup();
			affineTransformGroup.Items.AddRange(rhs.Items);
			affineTransformGroup.Items.AddRange(lhs.Items);
			affineTransformGroup.ComputeResult();
			return affineTransformGroup;
		}

		/// <summary>
		/// Reads a 32-bit count followed by that many transforms, the layout Write produces, and
		/// recomputes the cached results once at the end.
		/// </summary>
		public void Read(BinaryReader r)
		{
			Clear();
			int count = r.ReadInt32();
			for (int num = 0; num < count; num++)
			{
				AffineTransform affineTransform = new AffineTransform();
				affineTransform.Read(r);
				_Items.Add(affineTransform);
			}
			ComputeResult();
		}

		public void Write(BinaryWriter w)
		{
			w.Write(_Items.Count);
			for (int i = 0; i < _Items.Count; i++)
			{
				_Items[i].Write(w);
			}
		}

		public static AffineTransformGroup Parse(System.Data.SqlTypes.SqlString s)
		{
			StringParser stringParser = new StringParser(s.Value);
			AffineTransformGroup result = new AffineTransformGroup();
			result.ParseItems(stringParser);
			return result;
		}

		public void FromString(string st)
		{
			StringParser pars = new StringParser(st);
			ParseItems(pars);
		}

		/// <summary>
		/// Accepts "(t),(t),..." where each t is the AffineTransform text form. Text that does not
		/// start with '(' leaves the group empty without an error, while a missing ')' or a ',' not
		/// followed by '(' throws.
		/// </summary>
		private void ParseItems(StringParser pars)
		{
			Clear();
			if (pars.Pass("("))
			{
				while (true)
				{
					AffineTransform affineTransform = new AffineTransform();
					affineTransform.ParseComponents(pars);
					_Items.Add(affineTransform);
					if (!pars.Pass(")"))
					{
						throw new SpatialVUException("Expected ')' after transform in AffineTransformGroup");
					}
					if (!pars.Pass(","))
					{
						break;
					}
					if (!pars.Pass("("))
					{
						throw new SpatialVUException("Expected '(' before transform in AffineTransformGroup");
					}
				}
			}
			ComputeResult();
		}

		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			ToStringBuilder(stringBuilder);
			return stringBuilder.ToString();
		}

		public void ToStringBuilder(StringBuilder sb)
		{
			for (int i = 0; i < _Items.Count; i++)
			{
				if (i > 0)
				{
					sb.Append(',');
				}
				sb.Append('(');
				_Items[i].ToStringBuilder(sb);
				sb.Append(')');
			}
		}

		public static AffineTransformGroup Null
		{
			get
			{
				return _Null;
			}
		}

		public bool IsNull
		{
			get
			{
				return Count == 0;
			}
		}

		public override bool Equals(object obj)
		{
			AffineTransformGroup affineTransformGroup = obj as AffineTransformGroup;
			if (affineTransformGroup == null)
			{
				return false;
			}
			if (affineTransformGroup.Count != Count)
			{
				return false;
			}
			for (int i = 0; i < Count; i++)
			{
				// Items are compared by value through AffineTransform.Equals, so equal but distinct
				// transforms count as the same.
				if (!Equals(_Items[i], affineTransformGroup.Items[i]))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Builds an order-sensitive combination seeded with the count, from the hashes of the
		/// items that Equals compares by value.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int hash = Count;
				for (int i = 0; i < Count; i++)
				{
					hash = hash * 31 + (_Items[i] == null ? 0 : _Items[i].GetHashCode());
				}
				return hash;
			}
		}

		/// <summary>
		/// Makes a shallow copy: the new list holds the same AffineTransform objects, so editing an
		/// item's rows affects both groups.
		/// </summary>
		public AffineTransformGroup Clone()
		{
			AffineTransformGroup affineTransformGroup = new AffineTransformGroup();
			affineTransformGroup._Items.AddRange(_Items);
			affineTransformGroup.ComputeResult();
			return affineTransformGroup;
		}
	}
}
