/*
 * Code-behind for a settings control that opens and closes its Popup element and reports selection
 * changes in its rotation and display mode lists. SelectedDisplayMode and SelectedRotation are
 * dependency properties that default to Solid and Isometric. The list selection handlers raise the
 * bubbling RotationChanged and DisplayModeChanged events with no payload, so listeners must read
 * the new value from the control's state.
 */
using System.Windows;
using System.Windows.Input;

namespace Bentley.UI.Vendor.Wpf
{
    /// <summary>
    /// Interaction logic for SettingsControl.xaml
    /// </summary>
    public partial class SettingsControl
    {
        public SettingsControl()
        {
            // This must run before any handler touches Popup, because it creates the named
            // elements.
            InitializeComponent();
        }

        #region Properties
        /// <summary>
        /// Changing this property raises no DisplayModeChanged event, because it has no change
        /// callback; only the list handler below raises that event.
        /// </summary>
        public static readonly DependencyProperty SelectedDisplayModeProperty =
            DependencyProperty.Register("SelectedDisplayMode", typeof (DisplayMode), typeof (SettingsControl), new PropertyMetadata(DisplayMode.Solid));

        public DisplayMode SelectedDisplayMode
        {
            get { return (DisplayMode)GetValue(SelectedDisplayModeProperty); }
            set { SetValue(SelectedDisplayModeProperty, value); }
        }

        /// <summary>
        /// Like SelectedDisplayMode, this property has no callback, so setting it does not raise
        /// RotationChanged.
        /// </summary>
        public static readonly DependencyProperty SelectedRotationProperty =
            DependencyProperty.Register("SelectedRotation", typeof(Rotation), typeof(SettingsControl), new PropertyMetadata(Rotation.Isometric));

        public Rotation SelectedRotation
        {
            get { return (Rotation)GetValue(SelectedRotationProperty); }
            set { SetValue(SelectedRotationProperty, value); }
        }
        #endregion

        #region RoutedEvents
        /// <summary>
        /// Identifies the RotationChanged routed event.
        /// </summary>
        public static readonly RoutedEvent RotationChangedEvent =
            EventManager.RegisterRoutedEvent("RotationChanged", RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(SettingsControl));

        /// <summary>
        /// Identifies the DisplayModeChanged routed event.
        /// </summary>
        public static readonly RoutedEvent DisplayModeChangedEvent =
            EventManager.RegisterRoutedEvent("DisplayModeChanged", RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(SettingsControl));

        /// <summary>
        /// Occurs when the Rotation is changed.
        /// </summary>
        public event RoutedEventHandler RotationChanged
        {
            // Handlers are stored by the routed-event system, so RaiseEvent below reaches them
            // before the event bubbles to ancestors.
            add { AddHandler(RotationChangedEvent, value); }
            remove { RemoveHandler(RotationChangedEvent, value); }
        }

        /// <summary>
        /// Occurs when the DisplayMode is changed.
        /// </summary>
        public event RoutedEventHandler DisplayModeChanged
        {
            add { AddHandler(DisplayModeChangedEvent, value); }
            remove { RemoveHandler(DisplayModeChangedEvent, value); }
        }
        #endregion

        /// <summary>
        /// Setting IsOpen to true on an already open popup just leaves it open.
        /// </summary>
        private void Settings_Click(object sender, RoutedEventArgs e)
        {
            Popup.IsOpen = true;
        }

        private void ClosePopup_Click(object sender, RoutedEventArgs e)
        {
            Popup.IsOpen = false;
        }

        /// <summary>
        /// A double-click on an item closes the popup, which gives a second way to close it besides
        /// the close button.
        /// </summary>
        private void DisplayMode2_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Popup.IsOpen = false;
        }

        /// <summary>
        /// This fires on every selection change, including deselection, and the bare
        /// RoutedEventArgs carries neither the old rotation nor the new one.
        /// </summary>
        private void RotationListBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            this.RaiseEvent(new RoutedEventArgs(RotationChangedEvent));
        }

        /// <summary>
        /// The args carry no display mode, so handlers must look up the current selection
        /// themselves.
        /// </summary>
        private void DisplayModeListBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            this.RaiseEvent(new RoutedEventArgs(DisplayModeChangedEvent));
        }
    }
}
