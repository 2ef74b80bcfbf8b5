/*
 * Implements a pop-up editor for a double Priority value that lives inside a RadDropDownButton or
 * a Popup found among its ancestors. When the host opens, the control records the current value
 * and focuses and selects the text box. Enter, Tab and Escape close the host, with Escape first
 * restoring the recorded value. When the host closes, blank text also restores that value, and
 * PriorityChanged is raised once per opening, guarded by m_closeProcessed. Three image properties
 * hold default icons that can be replaced.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

using Telerik.Windows.Controls;

namespace Bentley.UI.Vendor.Wpf
{
    /// <summary>
    /// Interaction logic for PriorityPicker.xaml
    /// </summary>
    public partial class PriorityPicker : UserControl
    {
        /// <summary>
        /// Priority defaults to 0.0; the image properties are only stored here and cause a
        /// re-render when changed.
        /// </summary>
        public static readonly DependencyProperty PriorityProperty =
            DependencyProperty.Register("Priority", typeof(double), typeof(PriorityPicker), new FrameworkPropertyMetadata(0.0));
        public static readonly DependencyProperty BackImageProperty =
            DependencyProperty.Register("BackImage", typeof(ImageSource), typeof(PriorityPicker), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty FrontImageProperty =
           DependencyProperty.Register("FrontImage", typeof(ImageSource), typeof(PriorityPicker), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty EqualImageProperty =
           DependencyProperty.Register("EqualImage", typeof(ImageSource), typeof(PriorityPicker), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        private double _originalValue;
        private Popup _popup;
        private RadDropDownButton _dropDownButton;
        private bool m_closeProcessed;

        public PriorityPicker()
        {
            InitializeComponent();
           
            // The slider's Value is bound to Priority through RoundConverter, so the slider shows
            // and edits the same value.
            Binding binding = new Binding("Priority") { Source = this, Converter = new RoundConverter() };
            Slider.SetBinding(RangeBase.ValueProperty, binding);

            ImageSourceConverter imageSourceConvert = new ImageSourceConverter();
            // Default icons are loaded from the assembly's resources by pack URI; assigning the
            // properties later replaces them.
            EqualImage = (ImageSource)imageSourceConvert.ConvertFromString("pack://application:,,,/Bentley.UI.Vendor.WPF;component/Themes/Images/PrioritySame.ico");
            FrontImage = (ImageSource)imageSourceConvert.ConvertFromString("pack://application:,,,/Bentley.UI.Vendor.WPF;component/Themes/Images/PriorityFront.ico");
            BackImage = (ImageSource)imageSourceConvert.ConvertFromString("pack://application:,,,/Bentley.UI.Vendor.WPF;component/Themes/Images/PriorityBack.ico");

            Loaded += new RoutedEventHandler(PriorityPicker_Loaded);
            PreviewKeyDown += new KeyEventHandler(PriorityPicker_PreviewKeyDown);
        }

        public double Priority
        {
            get { return (Double)GetValue(PriorityProperty); }
            set { SetValue(PriorityProperty, value); }
        }

        public ImageSource BackImage
        {
            get { return (ImageSource)GetValue(BackImageProperty); }
            set { SetValue(BackImageProperty, value); }
        }

        public ImageSource FrontImage
        {
            get { return (ImageSource)GetValue(FrontImageProperty); }
            set { SetValue(FrontImageProperty, value); }
        }

        public ImageSource EqualImage
        {
            get { return (ImageSource)GetValue(EqualImageProperty); }
            set { SetValue(EqualImageProperty, value); }
        }

        private void SetTextBoxFocus()
        {
            this.textBox.Focus();
            this.textBox.SelectAll();
        }       

        void PriorityPicker_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the control re-enters the tree, and these checks stop
            // handlers being attached twice; a host not found now is searched for again on the
            // next Loaded.
            if (_dropDownButton != null)
                return;

            //If Parent is RadDropDownButton
            _dropDownButton = this.ParentOfType<RadDropDownButton>();
            // Both a RadDropDownButton and a Popup ancestor can be hooked at once, which is why
            // popup_Closed guards against running twice.
            if (_dropDownButton != null)
            {
                _dropDownButton.DropDownOpened += popup_Opened;
                _dropDownButton.DropDownClosed += popup_Closed;
            }

            if (_popup != null)
                return;

            //Check For Popup Closed using the 'Popup'
            _popup = this.ParentOfType<Popup>();
            if (_popup != null)
            {
                _popup.Opened += popup_Opened;
                _popup.Closed += popup_Closed;
            }
        }

        void PriorityPicker_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter and Tab keep the edited value, while Escape puts back the opening value; all
            // three close the host, which then raises its closed handler.
            if (e.Key == Key.Enter || e.Key == Key.Tab || e.Key == Key.Escape)
            {
                if (e.Key == Key.Escape)
                    RevertTransparency();

                ClosePopup();           
            }
        }

        private void ClosePopup()
        {
            // The drop-down button takes precedence when both hosts exist.
            if (_dropDownButton != null)
            {
                _dropDownButton.IsOpen = false;
            }
            else if (_popup != null)
            {
                _popup.IsOpen = false;
            }
        }

        void RevertTransparency()
        {
            // Restores both the text and Priority to the snapshot taken in popup_Opened.
            this.textBox.Text = _originalValue.ToString(CultureInfo.CurrentCulture);
            this.Priority = _originalValue;
        }

        private void popup_Closed(object sender, EventArgs e)
        {
            // Workaround to process both PreviewKeyDown {Escape,Enter,Tab} and LostFocus scenarios appropriately with Popup
            // PreviewKeyDown -> Popup Closed
            // LosetFocus -> Popup Closed
            if (m_closeProcessed)
                return;
            else
                m_closeProcessed = true;

            //Uses Max validation to show L as TextBox.Text.
            //When user enters L[whitespace] then TextBox.Text.Max is cleared out, but internally, the 'Priority' still maintains 'L'
            if (string.IsNullOrWhiteSpace(this.textBox.Text))
            {
                RevertTransparency();
            }

            // Raised on every processed close, whether or not Priority actually changed.
            OnPriorityChanged();
        }

        private void popup_Opened(object sender, EventArgs e)
        {
            m_closeProcessed = false;
            // Snapshot that Escape or blank text reverts to.
            _originalValue = this.Priority;
            SetTextBoxFocus();
        }

        public event EventHandler PriorityChanged;

        protected virtual void OnPriorityChanged()
        {
            if (PriorityChanged != null)
                PriorityChanged(this, EventArgs.Empty);
        }
    }
}
