/*
 * Extends the Telerik RadSlider with a routed ButtonCommand: a Button inside the slider that
 * raises it sets the slider's Value to the button's Content. The command can always execute.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;

namespace Bentley.UI.Vendor.Wpf
{
	public class DropDownSlider : RadSlider
	{
		public static readonly RoutedCommand ButtonCommand = new RoutedCommand("ButtonCommand", typeof(DropDownSlider));

		static DropDownSlider()
		{
			// Uses RadSlider's own style key, so the slider takes RadSlider's theme style and
			// template.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(DropDownSlider), new FrameworkPropertyMetadata(typeof(RadSlider)));
		}

		public DropDownSlider()
		{
			this.CommandBindings.Add(new CommandBinding(ButtonCommand, ExecutedButtonCommand, CanExecuteButtonCommand));
		}

		private static void ExecutedButtonCommand(object sender, ExecutedRoutedEventArgs e)
		{
			Button button = e.OriginalSource as Button;
			if (null == button)
			{
				return;
			}

			DropDownSlider slider = e.Source as DropDownSlider;
			if (null == slider)
			{
				return;
			}

			// The button's Content must be a boxed double, since an unboxing cast throws for any
			// other type, including int.
			slider.Value = (double)button.Content;
		}


		private static void CanExecuteButtonCommand(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}
	}
}
