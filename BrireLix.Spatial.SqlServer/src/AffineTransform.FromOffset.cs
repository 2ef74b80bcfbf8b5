namespace BrireLix.Spatial.SqlServer
{
	// The offset as one vector, as 031's PasteAtCursorCommand moves pasted geometries by the cursor's offset from their base point.
	public sealed partial class AffineTransform
	{
		public static AffineTransform FromOffset(SPoint3D offset)
		{
			return FromOffset(offset.X, offset.Y, offset.Z);
		}
	}
}
