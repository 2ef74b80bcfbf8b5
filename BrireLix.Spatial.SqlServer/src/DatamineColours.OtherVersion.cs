using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlTypes;

namespace BrireLix.Spatial.SqlServer
{
	/// <summary>
	/// Maps colour ids 1 to 64 to render attributes; the id is the order of insertion in CreateMap,
	/// so reordering or removing an Add call renumbers every later colour.
	/// </summary>
	public class DatamineColours
	{
		/// <summary>
		/// Built once when the type is first used; the dictionary is public and mutable, so any
		/// caller can change the shared mapping.
		/// </summary>
		public static System.Collections.Generic.IDictionary<int, RenderAttributes> AttributesMap = CreateMap();

		/// <summary>
		/// Out-of-range ids never throw: 0 or a negative id gives colour 1, and 65 or more gives
		/// colour 64.
		/// </summary>
		public static RenderAttributes Lookup(int id)
		{
			//  Clamp the passed in 'id' to the valid range just in case...
			id = Math.Min(64, Math.Max(1, id));
			//  Return the colour mapping from the pre-populated dictionary...
			return AttributesMap[id];
		}

		/// <summary>
		/// Channels are fractions from 0 to 1 and are truncated, not rounded, so 0.2 gives 51 and
		/// 0.753 gives 192.
		/// </summary>
		private static void Add(double r, double g, double b, Dictionary<int, RenderAttributes> colours)
		{
			// Keys start at 1 because the first call sees an empty dictionary.
			int index = colours.Count + 1;
			colours.Add(index, new RenderAttributes(SVUColor.FromArgb((int)(255.0 * r), (int)(255.0 * g), (int)(255.0 * b)), 0f));
		}

		/// <summary>
		/// This will create a mapping from the integer that represents a datavault colour id to the colour itself.
		/// </summary>
		private static Dictionary<int, RenderAttributes> CreateMap()
		{
			// This returns dictionary translating colours for backward compatibility.
			var m_Colours = new Dictionary<int, RenderAttributes>();

			// Exactly 64 entries must be added, matching the upper clamp in Lookup; fewer would
			// make high ids throw KeyNotFoundException.
			Add(1.0, 1.0, 1.0, m_Colours); //  1
			Add(1.0, 0.2, 0.2, m_Colours); //  2 - Red
			Add(1.0, 0.6, 0.2, m_Colours); //  3 - Orange
			Add(0.9, 0.8, 0.3, m_Colours); //  4 - Yellow
			Add(0.2, 0.8, 0.2, m_Colours); //  5 - Green
			Add(0.2, 0.65, 0.8, m_Colours); //  6 - Blue
			Add(0.4, 0.3, 0.8, m_Colours); //  7 - Indigo
			Add(0.8, 0.2, 0.65, m_Colours); //  8 - Violet
			Add(1.0, 0.0, 0.0, m_Colours); //  9 - Red (9.0)
			Add(0.0, 1.0, 0.0, m_Colours); // 10 - Green
			Add(0.0, 0.0, 1.0, m_Colours); // 11 - Blue
			Add(1.0, 1.0, 1.0, m_Colours); // 12 - White
			Add(0.753, 0.753, 0.753, m_Colours); // 13 - Light Grey
			Add(0.502, 0.502, 0.502, m_Colours); // 14 - Dark Grey
			Add(0.0, 0.0, 0.0, m_Colours); // 15 - Black
			Add(0.45, 0.55, 0.45, m_Colours); // 16 - Dark Green
			Add(1.00, 0.60, 0.66, m_Colours); // 17 - Pink
			Add(1.00, 0.30, 0.30, m_Colours); // 18 - Medium Red
			Add(1.00, 0.00, 0.00, m_Colours); // 19 - Red
			Add(0.75, 0.00, 0.00, m_Colours); // 20 - Dark Red
			Add(0.60, 0.00, 0.00, m_Colours); // 21 - Darker Red
			Add(0.40, 0.00, 0.00, m_Colours); // 22 - Dark Maroon
			Add(1.00, 0.80, 0.50, m_Colours); // 23 - Dark Orange
			Add(1.00, 0.75, 0.40, m_Colours); // 24 - Peach
			Add(1.00, 0.60, 0.20, m_Colours); // 25 - Orange
			Add(0.85, 0.55, 0.15, m_Colours); // 26 - Deep Gold
			Add(0.75, 0.40, 0.12, m_Colours); // 27 - Dark Goldenrod
			Add(0.65, 0.25, 0.10, m_Colours); // 28 - Dark Tan
			Add(1.00, 1.00, 0.60, m_Colours); // 29 - Gold
			Add(1.00, 1.00, 0.30, m_Colours); // 30 - Pale Yellow
			Add(1.00, 1.00, 0.00, m_Colours); // 31 - Yellow
			Add(0.90, 0.90, 0.10, m_Colours); // 32 - Dark Yellow
			Add(0.80, 0.80, 0.10, m_Colours); // 33 - Darker Yellow
			Add(0.70, 0.70, 0.10, m_Colours); // 34 - Dark Amber
			Add(0.70, 1.00, 0.70, m_Colours); // 35 - Medium Light Green
			Add(0.50, 1.00, 0.50, m_Colours); // 36 - Light Green
			Add(0.00, 1.00, 0.00, m_Colours); // 37 - Green
			Add(0.00, 0.70, 0.00, m_Colours); // 38 - Lime Green
			Add(0.00, 0.50, 0.00, m_Colours); // 39 - Dark Medium Green
			Add(0.00, 0.35, 0.00, m_Colours); // 40 - Dark Green
			Add(0.30, 1.00, 0.80, m_Colours); // 41 - Bright Sky Blue
			Add(0.20, 1.00, 0.70, m_Colours); // 42 - Light Sky Blue
			Add(0.00, 1.00, 1.00, m_Colours); // 43 - Blue
			Add(0.00, 0.70, 0.80, m_Colours); // 44 - Medium Blue
			Add(0.00, 0.60, 0.60, m_Colours); // 45 - Dark Blue
			Add(0.00, 0.40, 0.40, m_Colours); // 46 - Dark Medium Blue
			Add(0.60, 0.60, 1.00, m_Colours); // 47 - Light Blue
			Add(0.40, 0.40, 1.00, m_Colours); // 48 - Soft Violet
			Add(0.00, 0.00, 1.00, m_Colours); // 49 - Violet
			Add(0.00, 0.00, 0.75, m_Colours); // 50 - Indigo
			Add(0.00, 0.00, 0.50, m_Colours); // 51
			Add(0.00, 0.00, 0.40, m_Colours); // 52
			Add(1.00, 0.70, 1.00, m_Colours); // 53 - Magenta
			Add(1.00, 0.40, 1.00, m_Colours); // 54 - Medium Magenta
			Add(1.00, 0.00, 1.00, m_Colours); // 55
			Add(0.75, 0.00, 0.75, m_Colours); // 56
			Add(0.50, 0.00, 0.50, m_Colours); // 57
			Add(0.40, 0.00, 0.40, m_Colours); // 58
			Add(1.00, 1.00, 1.00, m_Colours); // 59
			Add(1.00, 1.00, 1.00, m_Colours); // 60
			Add(1.00, 1.00, 1.00, m_Colours); // 61
			Add(1.00, 1.00, 1.00, m_Colours); // 62
			Add(1.00, 1.00, 1.00, m_Colours); // 63
			Add(1.00, 1.00, 1.00, m_Colours); // 64
			return m_Colours;
		}
	}
}
