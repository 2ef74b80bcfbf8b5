/// <summary>
/// The two glyph getters the control calls under hidden names (ajx: no snap filter set, afl: a filter set). Which
/// resource entries they name is hidden and not decoded; the images are not in the sources: blank placeholders.
/// </summary>
internal sealed partial class IconSource
{
    internal static System.Drawing.Bitmap ajx() => new System.Drawing.Bitmap(16, 16);

    internal static System.Drawing.Bitmap afl() => new System.Drawing.Bitmap(16, 16);
}
