namespace BrireLix.Spatial
{
  /// <summary>
  /// Defines the range of Line Patterns specified by bit fields for line drawing
  /// </summary>
  public enum LinePattern : uint
  {
      /// <summary>
      /// Each bit of the 32-bit mask marks whether a pixel in the repeating line pattern is drawn.
      /// Null draws nothing and Solid draws every pixel.
      /// </summary>
      Solid = 0xFFFFFFFF,
      Dash = 0x77777777,
      Dot = 0xAAAAAAAA,
      DashDot = 0xEBAEBAEB,
      DashDotDot = 0x7A7A7A7A,
      Null = 0x00000000,
  }
}
