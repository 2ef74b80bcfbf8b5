/*
 * Builds a fixed 64-entry palette once, when the type is first used, by appending RGB fractions in
 * call order so that each entry's key is its position in that order. Lookup clamps any id into
 * 1..64 before indexing, so ids out of range resolve to the first or last entry instead of
 * throwing.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer;
//! Colour palette lookup.
public class DatamineColours {
	public DatamineColours() { }

	//! Map of colour descriptors.
	public static IDictionary<int, RenderAttributes>
	AttributesMap = BuildAttributesMap();

	//! Lookup interface.
	public static RenderAttributes Lookup(int id) {
		// Example: 0 or -5 become 1, and 100 becomes 64. The upper bound must match the number of
		// AddN calls, or ids near the top stop resolving.
		id = Math.Min(64, Math.Max(1, id));
		return AttributesMap[id];
	}
	//! Internal: create item here for sanity
	private static void AddN(double r, double g, double b, Dictionary<int, RenderAttributes> attributesMap) {
		// The key comes from the current count, so the first call gets 1, the second 2, and so on;
		// keys can't repeat, so Add never sees a duplicate.
		var id = attributesMap.Count + 1;
		// Fractions are scaled to 0..255 and truncated, not rounded: .65 gives 165.75, which
		// becomes 165.
		attributesMap.Add(id,
			new RenderAttributes(SVUColor.FromArgb((int)(255 * r), (int)(255 * g), (int)(255 * b)), 0));
	}
	//! Build the colour lookup table.
	private static Dictionary<int, RenderAttributes> BuildAttributesMap() {
		var attributesMap = new Dictionary<int, RenderAttributes> { };
		// The order of these calls is the id order, so inserting a line shifts every later id.
		// Entries with the same fractions are allowed because keys come from position, not colour.
		AddN(1, 1, 1, attributesMap);
		AddN(1, .2, .2, attributesMap);
		AddN(1, .6, .2, attributesMap);
		AddN(.9, .8, .3, attributesMap);
		AddN(.2, .8, .2, attributesMap);
		AddN(.2, .65, .8, attributesMap);
		AddN(.4, .3, .8, attributesMap);
		AddN(.8, .2, .65, attributesMap);
		AddN(1.0, 0.0, 0.0, attributesMap);
		AddN(0.0, 1.0, 0.0, attributesMap);
		AddN(0.0, 0.0, 1.0, attributesMap);
		AddN(1.0, 1.0, 1.0, attributesMap);
		AddN(0.753, 0.753, 0.753, attributesMap);
		AddN(0.502, 0.502, 0.502, attributesMap);
		AddN(0.0, 0.0, 0.0, attributesMap);
		AddN(0.45, 0.55, 0.45, attributesMap);
		AddN(1.0, 0.60, 0.66, attributesMap);
		AddN(1.0, 0.30, 0.30, attributesMap);
		AddN(1.0, 0.0, 0.0, attributesMap);
		AddN(0.75, 0.0, 0.00, attributesMap);
		AddN(0.60, 0.0, 0.00, attributesMap);
		AddN(0.40, 0.0, 0.00, attributesMap);
		AddN(1.0, 0.80, 0.50, attributesMap);
		AddN(1.0, 0.75, 0.40, attributesMap);
		AddN(1.0, 0.60, 0.20, attributesMap);
		AddN(0.85, 0.55, 0.15, attributesMap);
		AddN(0.75, 0.40, 0.12, attributesMap);
		AddN(0.65, 0.25, 0.10, attributesMap);
		AddN(1.00, 1.00, 0.60, attributesMap);
		AddN(1.00, 1.00, 0.30, attributesMap);
		AddN(1.00, 1.00, 0.00, attributesMap);
		AddN(0.90, 0.90, 0.10, attributesMap);
		AddN(0.80, 0.80, 0.10, attributesMap);
		AddN(0.70, 0.70, 0.10, attributesMap);
		AddN(0.70, 1.00, 0.70, attributesMap);
		AddN(0.50, 1.00, 0.50, attributesMap);
		AddN(0.00, 1.00, 0.00, attributesMap);
		AddN(0.00, 0.70, 0.00, attributesMap);
		AddN(0.00, 0.50, 0.00, attributesMap);
		AddN(0.00, 0.35, 0.00, attributesMap);
		AddN(0.30, 1.00, 0.80, attributesMap);
		AddN(0.20, 1.00, 0.70, attributesMap);
		AddN(0.00, 1.00, 1.00, attributesMap);
		AddN(0.00, 0.70, 0.80, attributesMap);
		AddN(0.00, 0.60, 0.60, attributesMap);
		AddN(0.00, 0.40, 0.40, attributesMap);
		AddN(0.60, 0.60, 1.00, attributesMap);
		AddN(0.40, 0.40, 1.00, attributesMap);
		AddN(0.00, 0.00, 1.00, attributesMap);
		AddN(0.00, 0.00, 0.75, attributesMap);
		AddN(0.00, 0.00, 0.50, attributesMap);
		AddN(0.00, 0.00, 0.40, attributesMap);
		AddN(1.00, 0.70, 1.00, attributesMap);
		AddN(1.00, 0.40, 1.00, attributesMap);
		AddN(1.00, 0.00, 1.00, attributesMap);
		AddN(0.75, 0.00, 0.75, attributesMap);
		AddN(0.50, 0.00, 0.50, attributesMap);
		AddN(0.40, 0.00, 0.40, attributesMap);
		AddN(1.00, 1.00, 1.00, attributesMap);
		AddN(1.00, 1.00, 1.00, attributesMap);
		AddN(1.00, 1.00, 1.00, attributesMap);
		AddN(1.00, 1.00, 1.00, attributesMap);
		AddN(1.00, 1.00, 1.00, attributesMap);
		AddN(1.00, 1.00, 1.00, attributesMap);
		// Exactly 64 entries are returned, matching the clamp in Lookup.
		return attributesMap;
	}
}
