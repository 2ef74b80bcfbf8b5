/*
 * Chooses the template for a line-style item. Items whose ObjectType is Custom get
 * CustomStyleTemplate, every other LinePickerItemViewModel gets BuiltInStyleTemplate, and any
 * other item gets null.
 */
using System.Windows;
using System.Windows.Controls;

namespace Bentley.UI.Vendor.Wpf
{
	/// <summary>
	/// Template selector for Line Styles
	/// </summary>
	public class LineStyleTemplateSelector : DataTemplateSelector
	{
		public DataTemplate BuiltInStyleTemplate { get; set; }
		public DataTemplate CustomStyleTemplate { get; set; }

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			LinePickerItemViewModel stylesItem = item as LinePickerItemViewModel;
			if (stylesItem != null)
			{
				if (stylesItem.ObjectType == LinePickerObjectType.Custom)
				{
					return CustomStyleTemplate;
				}
				else
				{
					return BuiltInStyleTemplate;
				}
			}

			return null;
		}
	}
}
