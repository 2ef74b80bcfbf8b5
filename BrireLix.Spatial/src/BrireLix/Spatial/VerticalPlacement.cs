namespace BrireLix.Spatial
{
  /// <summary>
  /// The vertical position around which another text or geometry is placed, with respect to the orientation of that text ot geometry.</summary>
  public enum VerticalPlacement
  {
    Top,
        VCenter,
        Bottom,
  }
}
