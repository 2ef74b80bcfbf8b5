/*
 * Mutable holder of two ClipVertex references and an IntPoint named Crossing.
 */
using ClipperLib;

internal sealed class ClipEdgePair
{
	public ClipEdgePair()
	{
	}

	internal ClipVertex Start;

	internal ClipVertex End;

	internal IntPoint Crossing;
}
