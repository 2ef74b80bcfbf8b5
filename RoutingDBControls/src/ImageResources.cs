/*
 * Supplies the images that the routing screens and menus ask for by number. Each bitmap accessor
 * returns a freshly made 16x16 bitmap, each byte accessor returns a UTF-8 encoding of the same
 * empty 16x16 SVG document, and each SVG accessor returns a new SvgImage. No instance is cached,
 * so every caller owns and may dispose what it receives.
 */
using System.Drawing;

/// <summary>
/// The assembly's images. The image resources are not in the sources, so each is a blank
/// placeholder of the usual icon size (bitmaps) or an empty vector image (SVG and bytes).
/// </summary>
internal static class ImageResources
{
	/// <summary>
	/// A new Bitmap is allocated on each call, so disposing one caller's image never affects
	/// another caller's image.
	/// </summary>
	private static Image Blank() => new Bitmap(16, 16);

	internal static Image BitmapResource02() => Blank();
	internal static Image BitmapResource10() => Blank();
	/// <summary>
	/// Functions.SetEditorMenus uses several of these for its editor menu: 13 for Cut, 37 for Copy,
	/// 14 for Paste, 51 for Select All, 45 for Open Script and 33 for Save Script.
	/// </summary>
	internal static Image BitmapResource13() => Blank();
	internal static Image BitmapResource14() => Blank();
	internal static Image BitmapResource15() => Blank();
	internal static Image BitmapResource16() => Blank();
	internal static Image BitmapResource21() => Blank();
	internal static Image BitmapResource33() => Blank();
	internal static Image BitmapResource34() => Blank();
	internal static Image BitmapResource37() => Blank();
	internal static Image BitmapResource41() => Blank();
	internal static Image BitmapResource45() => Blank();
	internal static Image BitmapResource47() => Blank();
	internal static Image BitmapResource51() => Blank();
	internal static Image BitmapResource54() => Blank();
	internal static Image BitmapResource57() => Blank();
	/// <summary>
	/// The string is encoded again on every call, so each caller gets its own array and may change
	/// it safely.
	/// </summary>
	internal static byte[] BytesResource01() => System.Text.Encoding.UTF8.GetBytes("<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"16\" height=\"16\"/>");
	internal static byte[] BytesResource02() => System.Text.Encoding.UTF8.GetBytes("<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"16\" height=\"16\"/>");
	internal static byte[] BytesResource03() => System.Text.Encoding.UTF8.GetBytes("<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"16\" height=\"16\"/>");
	internal static byte[] BytesResource04() => System.Text.Encoding.UTF8.GetBytes("<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"16\" height=\"16\"/>");
	/// <summary>
	/// Each call constructs an empty SvgImage, so no two callers share one instance.
	/// </summary>
	internal static DevExpress.Utils.Svg.SvgImage SvgResource01() => new DevExpress.Utils.Svg.SvgImage();
	internal static DevExpress.Utils.Svg.SvgImage SvgResource02() => new DevExpress.Utils.Svg.SvgImage();
	internal static DevExpress.Utils.Svg.SvgImage SvgResource03() => new DevExpress.Utils.Svg.SvgImage();
	internal static DevExpress.Utils.Svg.SvgImage SvgResource04() => new DevExpress.Utils.Svg.SvgImage();
	internal static DevExpress.Utils.Svg.SvgImage SvgResource05() => new DevExpress.Utils.Svg.SvgImage();
	internal static DevExpress.Utils.Svg.SvgImage SvgResource06() => new DevExpress.Utils.Svg.SvgImage();
	internal static DevExpress.Utils.Svg.SvgImage SvgResource07() => new DevExpress.Utils.Svg.SvgImage();
	internal static DevExpress.Utils.Svg.SvgImage SvgResource08() => new DevExpress.Utils.Svg.SvgImage();
	internal static DevExpress.Utils.Svg.SvgImage SvgResource09() => new DevExpress.Utils.Svg.SvgImage();
}
