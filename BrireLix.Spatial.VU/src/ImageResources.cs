using System.Drawing;

/// <summary>
/// The assembly's images. The image resources are not in the sources, so each is a blank
/// placeholder of the usual icon size.
/// </summary>
internal static class ImageResources
{
	private static Image Blank() => new Bitmap(16, 16);

	internal static Image uf() => Blank();
	internal static Image va() => Blank();
	internal static Image GetDataImage() => Blank();
	internal static Image GetEmptyLayerImage() => Blank();
	internal static Image GetTopBookMark() => Blank();
	internal static Image GetBottomBookMark() => Blank();
	internal static Image GetLeftBookMark() => Blank();
	internal static Image GetRightBookMark() => Blank();
	internal static Image GetFrontBookMark() => Blank();
	internal static Image GetBackBookMark() => Blank();
}
