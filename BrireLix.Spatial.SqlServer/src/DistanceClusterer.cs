/*
 * Groups tagged 2D points whose triangulation edges are shorter than a distance limit, and returns
 * the tags of each group. Process flattens the points into an x,y array, triangulates them through
 * TinZ's native handle, and unions the two ends of every short edge into groups, merging groups
 * when a triangle touches several. Points left with no group are collected in one final group,
 * which is always last even when empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireLix.Spatial.SqlServer;

//! Cluster by connectivity from (T)ag in the planar coordinate list.
//! If a neibourgh is within our threshold it will be joined to us.
//! Do not cluster geodetic coordinates unless you always project them!!
public class DistanceClusterer<T> {
	//! Entry tests if provided point is within distance from any of our points.
	class Entry {
		public SPoint2D PC;
		public T C;
		public List<Entry> Group;
	}
	//! Collection of groups
	List<Entry> _Clusters = new List<Entry>();
	// Ctors
	public DistanceClusterer() { }

	public void Clear() {
		_Clusters.Clear();
	}

	//! Add coordinates to the clusterer with specified tag.
	public void Add(SPoint2D pt, T tag) {
		_Clusters.Add(new Entry {PC = pt, C = tag});
	}

	//! Process the data given the specified configuration
	public List<List<T>> Process(double maxDist, CoordinateTransformation.CoordinateSystemData projectionData) {
		var groups = new List<List<Entry>>();
		// Triangulate all the points
		var doubles = new List<double>();
		foreach (var c in _Clusters) {
			doubles.Add(c.PC.X);
			doubles.Add(c.PC.Y);
		}
		// Points are flattened in _Clusters order, so the facet indices returned below index
		// straight back into _Clusters.
		var vd = TinZ.Triangulate2DPoints(doubles.Count, doubles.ToArray());
		if (vd == IntPtr.Zero) throw new SpatialVUException("Triangulation error: " + TinZ.TriangulateError());
		try
		{
			// Three vertex indices are stored per facet.
			var indicies = new int[TinZ.TriangulateFacetCount(vd)*3];
			var fdims = indicies.Length;
			TinZ.TriangulateFacets(vd, fdims, indicies);
			// Merge groups that are connected within the radius
			for (var i = 0; i < fdims; i += 3)
			{
				var set = new HashSet<Entry>();
				for (var j = 0; j < 3; j++)
				{
					var a = _Clusters[indicies[i + j]];
					// Using (j+1)%3 visits the edges 0-1, 1-2 and 2-0.
					var b = _Clusters[indicies[i + ((j + 1)%3)]];
					// The limit is strict, so an edge exactly maxDist long does not join; the
					// negated test also skips NaN distances.
					if (!(projectionData.DistanceEarth(a.PC, b.PC) < maxDist)) continue;
					set.Add(a);
					set.Add(b);
				}
				// A triangle with no short edge contributes nothing.
				if (set.Count <= 0) continue;
				// ElectWinner returns null when none of the touched entries has a group yet, and a
				// new group is then started.
				var target = ElectWinner(groups, set.Select(xx => xx.Group));
				if (target == null)
				{
					target = new List<Entry>();
					groups.Add(target);
				}
				// Ungrouped entries join the target. The Contains check stops an entry moved from
				// another group from being listed twice.
				foreach (var s in set)
				{
					if (s.Group == null)
					{
						target.Add(s);
						s.Group = target;
					}
					else if (!ReferenceEquals(s.Group, target))
					{
						if (!target.Contains(s))
							target.Add(s);
						s.Group = target;
					}
				}
			}
		}
		finally
		{
			// The native triangulation is released even when indexing or merging throws.
			TinZ.TriangulateRelease(vd);
		}
		// Search for lone group members
		var other = new List<Entry>();
		groups.Add(other);
		foreach (var c in _Clusters)
		{
			if (c.Group != null) continue;
			c.Group = other;
			other.Add(c);
		}
		// Return our actual output
		var @out = new List<List<T>>();
		foreach (var group in groups)
		{
			var next = new List<T>();
			@out.Add(next);
			next.AddRange(group.Select(xx => xx.C));
		}
		return @out;
	}

	//! Merge multiple groups into the biggest group as winner.
	//! all other groups are merged into a big grouip now winner.
	List<Entry> ElectWinner(List<List<Entry>> groups, IEnumerable<List<Entry>> sets) {
		// Groups are compared by reference, and null stands for ungrouped entries, so it is
		// dropped.
		var arrp = sets.Distinct().Where(xx => xx != null).ToList();
		if (arrp.Count == 0) return null;
		if (arrp.Count == 1) return arrp[0];
		// The largest group wins, and ties go to the first one met. Example: groups of 5 and 2
		// leave one group of 7.
		var winner = arrp.OrderByDescending(xx => xx.Count).First();
		foreach (var set in arrp)
		{
			if (ReferenceEquals(set, winner)) continue;
			// Merge this set into winner
			foreach (var each in set) { each.Group = winner; }
			winner.AddRange(set);
			// A losing group is removed from the output list and emptied, so it can't be returned
			// a second time.
			groups.Remove(set);
			set.Clear();
		}
		return winner;
	}
}
