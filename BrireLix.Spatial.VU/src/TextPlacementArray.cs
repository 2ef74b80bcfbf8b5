/*
 * Holds a priority for each of the nine label positions around an anchor.
 */
namespace BrireLix.Spatial.VU
{
	/// <summary>The priority of each of the nine label positions around an anchor.</summary>
	public class TextPlacementArray
	{
		public PositioningPriority TopLeft { get; set; }
		public PositioningPriority TopCenter { get; set; }
		public PositioningPriority TopRight { get; set; }
		public PositioningPriority MiddleLeft { get; set; }
		/// <summary>
		/// Only the centre starts at High; the other eight positions keep the enum's default value.
		/// </summary>
		public PositioningPriority MiddleCenter { get; set; } = PositioningPriority.High;
		public PositioningPriority MiddleRight { get; set; }
		public PositioningPriority BottomLeft { get; set; }
		public PositioningPriority BottomCenter { get; set; }
		public PositioningPriority BottomRight { get; set; }
	}
}
