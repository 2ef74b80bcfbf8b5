using System;

namespace BrireLix.Spatial.SqlServer
{
	/// <summary>
	/// Represents a pair of items of the same type.
	/// </summary>
	/// <typeparam name="T">The class of the items in the pair.</typeparam>
	public class Pair<T>
	{
		/// <summary>
		/// Equality and hash code depend on these fields, so changing them after the pair is used
		/// as a dictionary key loses it.
		/// </summary>
		private T left, right;

		/// <summary>
		/// Construct a pair of items.
		/// </summary>
		/// <param name="left">The left item.</param>
		/// <param name="right">The right item.</param>
		public Pair(T left, T right)
		{
			this.left = left;
			this.right = right;
		}

		/// <summary>
		/// Get or set the left item.
		/// </summary>
		public T Left
		{
			get { return left; }
			set { left = value; }
		}

		/// <summary>
		/// Get or set the right item.
		/// </summary>
		public T Right
		{
			get { return right; }
			set { right = value; }
		}

		/// <summary>
		/// Returns the hashcode of the combined items.
		/// </summary>
		/// <returns>The has code.</returns>
		public override int GetHashCode()
		{ return left.GetHashCode() ^ right.GetHashCode(); }

		/// <summary>
		/// Returns true if the items are the same.
		/// </summary>
		/// <param name="obj">Instance to compare.</param>
		/// <returns>True or false.</returns>
		public override bool Equals(object obj)
		{
			Pair<T> pair = obj as Pair<T>;

			if (pair == null) return false;

			// Throws if the left or right item of this pair is null; items of the other pair may
			// be null.
			return left.Equals(pair.Left) && right.Equals(pair.Right);
		}
	}

	/// <summary>
	/// Represents a pair of items of different types
	/// </summary>
	/// <typeparam name="T">The class of the left item.</typeparam>
	/// <typeparam name="Q">The class of the right item.</typeparam>
	public class Pair<T, Q>
	{
		private T left2;
		private Q right2;

		/// <summary>
		/// Construct a pair of items.
		/// </summary>
		/// <param name="left">The left item.</param>
		/// <param name="right">The right item.</param>
		public Pair(T left, Q right)
		{
			this.left2 = left;
			this.right2 = right;
		}

		/// <summary>
		/// Get or set the left item.
		/// </summary>
		public T Left
		{
			get { return left2; }
			set { left2 = value; }
		}

		/// <summary>
		/// Get or set the right item.
		/// </summary>
		public Q Right
		{
			get { return right2; }
			set { right2 = value; }
		}

		/// <summary>
		/// Returns the hashcode of the combined items.
		/// </summary>
		/// <returns>The hash code.</returns>
		public override int GetHashCode()
		{ return left2.GetHashCode() ^ right2.GetHashCode(); }

		/// <summary>
		/// Returns true if the items are the same.
		/// </summary>
		/// <param name="obj">Instance to compare.</param>
		/// <returns>True or false.</returns>
		public override bool Equals(object obj)
		{
			Pair<T, Q> pair = obj as Pair<T, Q>;

			if (pair == null) return false;

			// Only an instance of exactly Pair<T, Q> (or a subclass) can be equal; a null item of
			// this pair throws.
			return left2.Equals(pair.Left) && right2.Equals(pair.Right);
		}
	}
}
