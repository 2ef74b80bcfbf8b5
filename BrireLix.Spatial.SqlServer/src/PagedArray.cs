using System;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer
{
	/// <summary>
	/// Represents an array that is stored in pages allowing arrays to be created
	/// that are larger than 2Gb.
	/// </summary>
	/// <typeparam name="T">The type of element in the array.</typeparam>
	public class PagedArray<T> : IEnumerable<T>
	{
		private T[][] pages;			// Our array of pages
		private int pageCount;			// Number of pages in the array
		private int length;				// Length of the array in number of elements
		private int remainder;			// Size of the last page
		private int itemSize = 10000;	// Size of a full page (last page may be smaller)

		/// <summary>
		/// Construct a paged array.
		/// </summary>
		/// <param name="length">Length of the array in number of elements.</param>
		/// <param name="itemSize">Size of a page in number of elements (last page may be smaller).</param>
		public PagedArray(int length, int itemSize = 10000)
		{
			// Pages are not allocated here; each page is created on its first write, so unwritten
			// ranges cost no memory.
			this.itemSize	= itemSize;
			this.length		= length;
			// Example: length 25000 with page size 10000 gives two full pages plus a last page of
			// 5000, so three pages.
			remainder		= length % this.itemSize;
			pageCount		= length / this.itemSize;

			// An exact multiple leaves no partial page, so the last page counts as full (remainder
			// equals page size). A length of zero gives no pages at all.
			if (remainder > 0)
				pageCount++;
			else
				remainder = this.itemSize;

			pages = new T[pageCount][];
		}

		/// <summary>
		/// Array indexer providing access to elements in the array.
		/// </summary>
		/// <param name="index">Index of the element of interest.</param>
		/// <returns>Reference to the item in the array.</returns>
		public T this[int index]
		{ 
			get 
			{
				// No bounds check against Length; an index past the last page throws from the page
				// array, but an index inside the last page beyond Length is accepted.
				int page = index / itemSize;		//Determine index of place where the item is located
				T[] array = pages[page];			// Get the array containing the item

				// Reading from a page never written returns the default value rather than
				// allocating it.
				if (array == null)					// No array allocated?
					return default(T);				// Return an empty item

				int offset = index % itemSize;		// Determine index of item in the array
				return array[offset];				// Return the item
			}
			set 
			{
				int page = index / itemSize;		// Determine index of place where the item is located
				T[] array = pages[page];			// Get the array containing the item

				if (array == null)					// No page allocated?
				{
					// Every page, including the last, is allocated at full page size, so the last
					// page may hold slots past Length.
					array = new T[itemSize];		// Allocate a new page
					pages[page] = array;			// Save the page in the page list
				}
				int offset = index % itemSize;
				array[offset] = value;				// Save the item
			}
		}

		/// <summary>
		/// Get the length of the array in number of elements.
		/// </summary>
		public int Length
		{ get { return length; } }

		/// <summary>
		/// Instance of the enumerator class to allow enumeration of the array contents.
		/// </summary>
		/// <returns>Instance of the array enumerator.</returns>
		public IEnumerator<T> GetEnumerator()
		{ return new PagedEnumerator(this); }

		/// <summary>
		/// Instance of the enumerator class to allow enumeration of the array contents.
		/// </summary>
		/// <returns>Instance of the array enumerator.</returns>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{ return new PagedEnumerator(this); }

		/// <summary>
		/// Enumerator class used to enumerate the items in the array.
		/// </summary>
		private sealed class PagedEnumerator : IEnumerator<T>
		{
			private PagedArray<T> array;
			private int itemIndex, pageIndex;
			private T[] currentpage;
			private int itemSize, remainder, pageCount;

			/// <summary>
			/// Construct the enumerator.
			/// </summary>
			/// <param name="array"></param>
			public PagedEnumerator(PagedArray<T> array)
			{
				this.array = array;
				// Page geometry is copied at construction, so the enumerator assumes the array
				// shape does not change while enumerating.
				itemSize = array.itemSize;
				pageCount = array.pageCount;
				remainder = array.remainder;
				Reset();
			}

			/// <summary>
			/// Get the current item.
			/// </summary>
			public T Current
			{
				get 
				{ 
					// A page never written is null; Current then yields the default value for each
					// of its positions, matching the indexer.
					if (currentpage != null)
						return currentpage[itemIndex];

					return default(T);
				}
			}

			/// <summary>
			/// Dummy.
			/// </summary>
			public void Dispose()
			{
				
			}

			/// <summary>
			/// Returns the current item.
			/// </summary>
			object System.Collections.IEnumerator.Current
			{ get { return Current; } }

			/// <summary>
			/// Move to the next item in the array.
			/// </summary>
			/// <returns>True if there are any more items.</returns>
			public bool MoveNext()
			{
				// On every page but the last, the index runs to the full page size before moving
				// to the next page.
				if (pageIndex < pageCount - 1)									// Not on the last page
				{
					itemIndex++;												// Increment the item index

					if (itemIndex >= itemSize)									// If the item index exceeds the page length
					{
						pageIndex++;											// Go to the next page index
						currentpage = array.pages[pageIndex];					// Get the page
						itemIndex = 0;											// Go to the first item
					}
				}
				else if (itemIndex < remainder - 1)								// On the last page
					itemIndex++;												// Go to the next item
				else															// On the last page, and on the last item of the page
					return false;												// Nothing more to go

				return true;
			}

			/// <summary>
			/// Reset the enumerator back to before the first item.
			/// </summary>
			public void Reset()
			{
				itemIndex = -1;
				pageIndex = 0;
				// An array built with length zero has no pages; the index is then placed at the end
				// so that enumeration yields nothing.
				if (pageCount > 0)
					currentpage = array.pages[0];
				else
				{
					currentpage = null;
					itemIndex = remainder - 1;
				}
			}
		}
	}

}
