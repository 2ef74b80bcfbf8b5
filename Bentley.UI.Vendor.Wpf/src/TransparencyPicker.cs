/*
 * Edits a Transparency value with a slider and text box shown inside an ancestor RadDropDownButton
 * or Popup. When the drop-down opens, the control stores the current value and focuses the text
 * box. Return or Tab closes it, and Escape restores the stored value first. On close, an empty
 * text box restores the stored value, and TransparencyChanged is raised once for each open.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Telerik.Windows.Controls;
using System.Globalization;

namespace Bentley.UI.Vendor.Wpf
{
	/// <summary>
	/// Interaction logic for TransparencyPicker.xaml
	/// </summary>
	public partial class TransparencyPicker : UserControl
	{
		/// <summary>
		/// The default is cast to double because a dependency property's default must match its
		/// registered type; an int 0 would make registration throw.
		/// </summary>
		public static readonly DependencyProperty TransparencyProperty = DependencyProperty.Register("Transparency", typeof(double), typeof(TransparencyPicker), new FrameworkPropertyMetadata((double)0));
		public static readonly DependencyProperty ImageProperty = DependencyProperty.Register("Image", typeof(ImageSource), typeof(TransparencyPicker));
		public static readonly DependencyProperty BackgroundImageProperty = DependencyProperty.Register("BackgroundImage", typeof(ImageSource), typeof(TransparencyPicker));

		private double _originalValue;
		private Popup _popup;
		private RadDropDownButton _dropDownButton;

		/// <summary>
		/// Reset when the drop-down opens and set on the first close, so later Closed events for
		/// the same open are ignored.
		/// </summary>
		bool m_closeProcessed = false;

		public TransparencyPicker()
		{
			InitializeComponent();

			Binding transBinding = new Binding("Transparency");
			transBinding.Source = this;
			transBinding.Converter = new RoundConverter();

			// The slider value follows Transparency through RoundConverter, with this control as
			// the binding source.
			Slider.SetBinding(RangeBase.ValueProperty, transBinding);

			Binding imageBinding = new Binding("Image");
			imageBinding.Source = this;
			image.SetBinding(System.Windows.Controls.Image.SourceProperty, imageBinding);

            Binding backgroundImageBinding = new Binding("BackgroundImage");
			backgroundImageBinding.Source = this;
			imageBackground.SetBinding(System.Windows.Controls.Image.SourceProperty, backgroundImageBinding);

            ImageSourceConverter converter = new ImageSourceConverter();
            // Default images; assigning Image or BackgroundImage later updates the bound image
            // elements.
            Image = (ImageSource)converter.ConvertFromString("pack://application:,,,/Bentley.UI.Vendor.WPF;component/Themes/Images/transparency.ico");
            BackgroundImage = (ImageSource)converter.ConvertFromString("pack://application:,,,/Bentley.UI.Vendor.WPF;component/Themes/Images/transparencybackground.ico");

            // The ancestor drop-down button and popup can only be found once the control is in the
            // tree, so the lookup runs on Loaded.
            this.Loaded += TransparencyPicker_Loaded;
            this.PreviewKeyDown += TransparencyPicker_PreviewKeyDown;
        }

		public double Transparency
		{
			get { return (double)GetValue(TransparencyProperty); }
			set { SetValue(TransparencyProperty, value); }
		}


		public ImageSource Image
		{
			get { return (ImageSource)GetValue(ImageProperty); }
			set { SetValue(ImageProperty, value); }
		}


		public ImageSource BackgroundImage
		{
			get { return (ImageSource)GetValue(BackgroundImageProperty); }
			set { SetValue(BackgroundImageProperty, value); }
		}

		private void SetTextBoxFocus()
		{
			textBox.Focus();
			textBox.SelectAll();
		}

		/// <summary>
		/// Loaded can fire more than once; the null checks stop duplicate subscriptions. On the
		/// first load, handlers can attach to both a drop-down button and a popup; m_closeProcessed
		/// keeps the close handling to one run.
		/// </summary>
		private void TransparencyPicker_Loaded(object sender, RoutedEventArgs e)
		{
			if (null != _dropDownButton)
			{
				return;
			}

			_dropDownButton = this.ParentOfType<RadDropDownButton>();
			if (_dropDownButton != null)
			{
				_dropDownButton.DropDownOpened += popup_Opened;
				_dropDownButton.DropDownClosed += popup_Closed;
			}

			if (null != _popup)
			{
				return;
			}

			_popup = this.ParentOfType<Popup>();
			if (null != _popup)
			{
				_popup.Opened += popup_Opened;
				_popup.Closed += popup_Closed;
			}
		}

		private void TransparencyPicker_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			// The key is not marked handled, so it keeps routing after the drop-down closes.
			if (e.Key == Key.Return || e.Key == Key.Tab || e.Key == Key.Escape)
			{
				if (e.Key == Key.Escape)
				{
					RevertTransparency();
				}

				ClosePopup();	
			}
		}

		/// <summary>
		/// The drop-down button is closed in preference to the popup when both were found.
		/// </summary>
		private void ClosePopup()
		{
			if (null != _dropDownButton)
			{
				_dropDownButton.IsOpen = false;
			}
			else if (null != _popup)
			{
				_popup.IsOpen = false;
			}

		}

		private void RevertTransparency()
		{
			textBox.Text = _originalValue.ToString(CultureInfo.CurrentCulture);
			Transparency = _originalValue;
		}

		/// <summary>
		/// TransparencyChanged is raised on every first close, even if the value did not change.
		/// </summary>
		private void popup_Closed(object sender, EventArgs e)
		{
			if (m_closeProcessed) // can be called multiple times for DropDownButton control on every focus change
				return;
			m_closeProcessed = true;

			if (string.IsNullOrWhiteSpace(textBox.Text))
			{
				RevertTransparency();
			}

			this.OnTransparencyChanged();
		}

		/// <summary>
		/// Runs on each open, so Escape and empty-text reverts go back to the value shown when this
		/// drop-down opened.
		/// </summary>
		private void popup_Opened(object sender, EventArgs e)
		{
			m_closeProcessed = false;

			_originalValue = this.Transparency;
			this.SetTextBoxFocus();
		}

		public event EventHandler TransparencyChanged;

		protected virtual void OnTransparencyChanged()
		{
			if (null != this.TransparencyChanged)
			{
				this.TransparencyChanged(this, EventArgs.Empty);
			}
		}
	}
}
