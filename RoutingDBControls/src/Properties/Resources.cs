namespace RoutingDBControls.Properties
{
	/// <summary>
	/// The editor menu's images. The image resources are not in the sources, so each is a blank
	/// placeholder of its 16 x 16 size.
	/// </summary>
	internal static class Resources
	{
		static System.Drawing.Image Blank() => new System.Drawing.Bitmap(16, 16);

		internal static System.Drawing.Image undo_16x16 => Blank();
		internal static System.Drawing.Image redo_16x16 => Blank();
		internal static System.Drawing.Image cut_16x16 => Blank();
		internal static System.Drawing.Image copy_16x16 => Blank();
		internal static System.Drawing.Image save_16x16 => Blank();
		internal static System.Drawing.Image folder_16x16 => Blank();
	}
}
