namespace BrireLix.Spatial
{
  /// <summary>
  /// The horizontal position around which another text or geometry is placed, with respect to the orientation of that text or geometry.</summary>
  public enum HorizontalPlacement
  {
    Left,
      Center,
      Right,
  }
}
