/*
 * Indexes items by their rectangular bounds on a uniform grid of cells over a fixed area. Add
 * stores an entry in the committed list and in every cell its bounds span. Coordinates are clamped
 * to the grid edges, so items outside the area land in the border cells. TouchingBounds walks the
 * cells a query rectangle spans and stamps each entry with a per-query serial number, so an item
 * spanning several cells is yielded once. Bounds are captured when an item is added, but Remove
 * finds the cells from the item's current bounds.
 */
namespace BrireLix.Spatial.VU {
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Collections.Generic;
	using BrireLix.Spatial;

	public class RectangleIndexer<T>
		where T : IRectBoundable {
		#region Nested type: IndexEntry

		/// <summary>
		/// Caches the item's bounds at construction time. lastQueryId holds the serial number of
		/// the last TouchingBounds call that yielded this entry.
		/// </summary>
		private sealed class IndexEntry {
			private readonly T tag;
			private readonly RectangleF fRect;
			public long lastQueryId;

			public IndexEntry(T Value) {
				fRect = Value.Bounds();
				tag = Value;
			}

			public T GetItem() {
				return tag;
			}

			public RectangleF GetBounds() {
				return fRect;
			}
		}

		#endregion

		/// <summary>
		/// Cell lists are created lazily on first insert; a null cell means no entry was ever
		/// placed there.
		/// </summary>
		private List<IndexEntry>[,] cells;
		private readonly RectangleF clientBounds;
		private readonly List<IndexEntry> committed = new List<IndexEntry>();
		/// <summary>
		/// Union of all added bounds, starting from an empty rectangle at the origin. With
		/// RectangleF.Union the origin is included, so a first item at (10,10,5,5) gives
		/// (0,0,15,15).
		/// </summary>
		private RectangleF actualBounds;

		private long serialNo;

		/// <summary>
		/// nx and ny must be at least 1; with a count of zero, the clamping in Coords produces
		/// index -1.
		/// </summary>
		public RectangleIndexer(RectangleF bounds, int nx, int ny) {
			clientBounds = bounds;
			cells = new List<IndexEntry>[nx, ny];
		}

		public void Clear() {
			actualBounds = new RectangleF();
			committed.Clear();
			// Rebuilds the grid with the same dimensions. serialNo is kept, which does no harm
			// because no entries remain to carry old stamps.
			cells = new List<IndexEntry>[cells.GetLength(0), cells.GetLength(1)];
		}

		private void addloc(IndexEntry loc) {
			int ix, iy;
			List<IndexEntry> cell;

			RectangleF r = loc.GetBounds();
			actualBounds = RectangleF.Union(actualBounds, r);
			int ixmin, ixmax, iymin, iymax;
			// Both index ranges are inclusive, so the entry goes into every cell from the near
			// corner's cell to the far corner's cell.
			Coords(r, out ixmin, out iymin, out ixmax, out iymax);
			for (ix = ixmin; ix <= ixmax; ix++) {
				for (iy = iymin; iy <= iymax; iy++) {
					cell = cells[ix, iy];
					if (cell == null) {
						cell = new List<IndexEntry>();
						cells[ix, iy] = cell;
					}
					cell.Add(loc);
				}
			}
		}

		/// <summary>
		/// Recomputes cells from the item's current Bounds(); if the bounds changed since Add, the
		/// entry may not be found. Removes the entry from every cell it overlapped.
		/// </summary>
		private IndexEntry removeloc(T i) {
			int ix, iy;
			List<IndexEntry> cell;
			IndexEntry found = null;

			int ixmin, ixmax, iymin, iymax;
			Coords(i.Bounds(), out ixmin, out iymin, out ixmax, out iymax);
			for (ix = ixmin; ix <= ixmax; ix++) {
				for (iy = iymin; iy <= iymax; iy++) {
					cell = cells[ix, iy];
					if (cell != null) {
						for (int j = 0; j < cell.Count; j++) {
							// The first match is found with Equals. After that, only the same
							// entry object is removed from the remaining cells, and at most one
							// per cell because of the break.
							if (found == null ? cell[j].GetItem().Equals(i) : cell[j] == found) {
								found = cell[j];
								cell.RemoveAt(j);
								break;
							}
						}
					}
				}
			}
			return found;
		}

		public void Add(T tg) {
			IndexEntry loc = new IndexEntry(tg);
			committed.Add(loc);
			addloc(loc);
		}

		public void Remove(T tg) {
			IndexEntry loc = removeloc(tg);
			if (loc != null) {
				// The list entry is dropped only if some cell held the item. actualBounds is left
				// as it was.
				committed.Remove(loc);
			}
		}

		public IEnumerable<T> Items {
			get {
				foreach (IndexEntry locs in committed) {
					yield return locs.GetItem();
				}
			}
		}

		public RectangleF ActualBounds {
			get { return actualBounds; }
		}

		/// <summary>
		/// Maps one coordinate to a cell index. For min 0, max 100 and cnt 10, the value 25 gives
		/// floor(0.25*10) = 2, values at or above 100 give 9, and values below 0 give 0. The final
		/// check catches rounding that reaches cnt.
		/// </summary>
		public void Coords(float xVal, float min, float max, int cnt, out int x) {
			if (xVal < min) {
				x = 0;
			} else if (xVal >= max) {
				x = cnt - 1;
			} else {
				x = (int)Math.Floor((double)(xVal - min) / (double)(max - min) * cnt);
			}
			if (x >= cnt) {
				x = cnt - 1;
			}
		}

		public void Coords(PointF pt, out int x, out int y) {
			Coords(pt.X, clientBounds.Left, clientBounds.Right, cells.GetLength(0), out x);
			// Row 0 is taken at clientBounds.Bottom and the last row at clientBounds.Top.
			Coords(pt.Y, clientBounds.Bottom, clientBounds.Top, cells.GetLength(1), out y);
		}

		public void Coords(RectangleF bounds, out int xMin, out int yMin, out int xMax, out int yMax) {
			Coords(bounds.Location, out xMin, out yMin);
			// The far corner is Location plus size. For x from 20 to 30 on a 0..100 grid of 10
			// columns, the columns are 2 through 3, so a rectangle ending exactly on a cell
			// boundary also enters the next cell.
			Coords(bounds.Location + new SizeF(bounds.Width, bounds.Height), out xMax, out yMax);
		}

		public void Coords(float xMin, float yMin, float xmax, float yMax, out int ixMin, out int iyMin, out int ixMax, out int iyMax) {
			Coords(xMin, yMin, out ixMin, out iyMin);
			Coords(xmax, yMax, out ixMax, out iyMax);
		}

		public void Coords(float x, float y, out int ix, out int iy) {
			Coords(x, clientBounds.Left, clientBounds.Right, cells.GetLength(0), out ix);
			Coords(y, clientBounds.Bottom, clientBounds.Top, cells.GetLength(1), out iy);
		}

		/// <summary>
		/// Matches are found per cell, without a per-item intersection test, so an item sharing a
		/// cell with the query is yielded even when its own bounds miss the query rectangle.
		/// </summary>
		public IEnumerable<T> TouchingBounds(RectangleF bounds) {
			RectangleF bounds1 = bounds;
			// If the query misses everything ever added, nothing is yielded and serialNo is not
			// advanced.
			if (!bounds1.IntersectsWith(actualBounds)) {
				yield break;
			}
			// Because the iterator is lazy, the new stamp is taken when enumeration starts. An
			// entry found again in a later cell already carries it and is skipped.
			serialNo++;
			long ssn = serialNo;

			int xmax, xmin, ymin, ymax;
			Coords(bounds1, out xmin, out ymin, out xmax, out ymax);

			for (int ix = xmin; ix <= xmax; ix++) {
				for (int iy = ymin; iy <= ymax; iy++) {
					List<IndexEntry> cell = cells[ix, iy];
					if (cell != null) {
						for (int ic = 0; ic < cell.Count; ic++) {
							if (cell[ic].lastQueryId != ssn) {
								cell[ic].lastQueryId = ssn;
								yield return cell[ic].GetItem();
							}
						}
					}
				}
			}
		}
	}
}
