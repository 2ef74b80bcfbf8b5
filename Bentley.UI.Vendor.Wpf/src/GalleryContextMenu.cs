/*
 * Declares a content control that looks up its default style by its own type instead of
 * ContentControl's, so a theme must supply that style.
 */
using System.Windows;
using System.Windows.Controls;

namespace Bentley.UI.Vendor.Wpf
{
	public class GalleryContextMenu : ContentControl
	{
		static GalleryContextMenu()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(GalleryContextMenu), new FrameworkPropertyMetadata(typeof(GalleryContextMenu)));
		}
	}
}
