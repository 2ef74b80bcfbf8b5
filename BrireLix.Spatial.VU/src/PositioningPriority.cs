/*
 * Four byte-sized priority levels, from None (0) up to High (3).
 */
namespace BrireLix.Spatial.VU
{
	public enum PositioningPriority : byte
	{
		None = 0,
		Low = 1,
		Medium = 2,
		High = 3
	}
}
