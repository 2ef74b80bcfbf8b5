using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;

namespace Bentley.UI.Vendor.Wpf
{
    /// <summary>
    /// Interaction logic for ViewingControl.xaml
    /// </summary>
    public partial class ViewingControl : UserControl
    {
        #region Fields

        /// <summary>
        /// Registered without a change callback, so setting this from code raises no event.
        /// DisplayModeChanged is raised only when an item in the display-mode list is clicked. The
        /// default is Solid.
        /// </summary>
        public static readonly DependencyProperty SelectedDisplayModeProperty = DependencyProperty.Register("SelectedDisplayMode", typeof(DisplayMode), typeof(ViewingControl),
                                                                                              new PropertyMetadata(DisplayMode.Solid));

        /// <summary>
        /// Like SelectedDisplayMode, there is no change callback, so RotationChanged fires only
        /// from a list click. The default is Isometric.
        /// </summary>
        public static readonly DependencyProperty SelectedRotationProperty = DependencyProperty.Register("SelectedRotation", typeof(Rotation), typeof(ViewingControl),
                                                                                              new PropertyMetadata(Rotation.Isometric));

        /// <summary>
        /// All tool visibility flags default to true, so every tool shows unless the host turns it
        /// off.
        /// </summary>
        public static readonly DependencyProperty IsZoomToolsVisibleProperty = DependencyProperty.Register("IsZoomToolsVisible", typeof(bool), typeof(ViewingControl),
                                                                                              new PropertyMetadata(true));

        public static readonly DependencyProperty IsPanToolVisibleProperty = DependencyProperty.Register("IsPanToolVisible", typeof(bool), typeof(ViewingControl),
                                                                                              new PropertyMetadata(true));

        public static readonly DependencyProperty IsFitToolVisibleProperty = DependencyProperty.Register("IsFitToolVisible", typeof(bool), typeof(ViewingControl),
                                                                                              new PropertyMetadata(true));

        public static readonly DependencyProperty IsRotationToolVisibleProperty = DependencyProperty.Register("IsRotationToolVisible", typeof(bool), typeof(ViewingControl),
                                                                                              new PropertyMetadata(true));

        public static readonly DependencyProperty IsDisplayModeToolVisibleProperty = DependencyProperty.Register("IsDisplayModeToolVisible", typeof(bool), typeof(ViewingControl),
                                                                                              new PropertyMetadata(true));

        /// <summary>
        /// These events bubble, so the host window can handle them on any ancestor with AddHandler.
        /// They are registered with ViewingControl as owner, so they are separate events from the
        /// same-named ones on ZoomControl.
        /// </summary>
        public static readonly RoutedEvent ZoomInEvent = EventManager.RegisterRoutedEvent("ZoomInClicked", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ViewingControl));
        public static readonly RoutedEvent ZoomOutEvent = EventManager.RegisterRoutedEvent("ZoomOutClicked", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ViewingControl));
        public static readonly RoutedEvent FitEvent = EventManager.RegisterRoutedEvent("FitClicked", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ViewingControl));
        public static readonly RoutedEvent PanEvent = EventManager.RegisterRoutedEvent("PanClicked", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ViewingControl));
        public static readonly RoutedEvent RotationChangedEvent = EventManager.RegisterRoutedEvent("RotationChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ViewingControl));
        public static readonly RoutedEvent DisplayModeChangedEvent = EventManager.RegisterRoutedEvent("DisplayModeChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ViewingControl));

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewingControl"/> class.
        /// </summary>
        public ViewingControl()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the selected display mode.
        /// </summary>
        public DisplayMode SelectedDisplayMode
        {
            get
            {
                return (DisplayMode)GetValue(SelectedDisplayModeProperty);
            }
            set
            {
                SetValue(SelectedDisplayModeProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the selected rotation.
        /// </summary>
        public Rotation SelectedRotation
        {
            get
            {
                return (Rotation)GetValue(SelectedRotationProperty);
            }
            set
            {
                SetValue(SelectedRotationProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is zoom tools visible.
        /// </summary>
        public bool IsZoomToolsVisible
        {
            get
            {
                return (bool)GetValue(IsZoomToolsVisibleProperty);
            }
            set
            {
                SetValue(IsZoomToolsVisibleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is pan tool visible.
        /// </summary>
        public bool IsPanToolVisible
        {
            get
            {
                return (bool)GetValue(IsPanToolVisibleProperty);
            }
            set
            {
                SetValue(IsPanToolVisibleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is fit tool visible.
        /// </summary>
        public bool IsFitToolVisible
        {
            get
            {
                return (bool)GetValue(IsFitToolVisibleProperty);
            }
            set
            {
                SetValue(IsFitToolVisibleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is rotation tool visible.
        /// </summary>
        public bool IsRotationToolVisible
        {
            get
            {
                return (bool)GetValue(IsRotationToolVisibleProperty);
            }
            set
            {
                SetValue(IsRotationToolVisibleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is display mode tool visible.
        /// </summary>
        public bool IsDisplayModeToolVisible
        {
            get
            {
                return (bool)GetValue(IsDisplayModeToolVisibleProperty);
            }
            set
            {
                SetValue(IsDisplayModeToolVisibleProperty, value);
            }
        }

        #endregion Properties

        #region Events

        /// <summary>
        /// Occurs when the rotation changed.
        /// </summary>
        public event RoutedEventHandler RotationChanged
        {
            add
            {
                AddHandler(RotationChangedEvent, value);
            }
            remove
            {
                RemoveHandler(RotationChangedEvent, value);
            }
        }

        /// <summary>
        /// Occurs when the display mode changed.
        /// </summary>
        public event RoutedEventHandler DisplayModeChanged
        {
            add
            {
                AddHandler(DisplayModeChangedEvent, value);
            }
            remove
            {
                RemoveHandler(DisplayModeChangedEvent, value);
            }
        }

        #endregion Events

        /// <summary>
        /// Occurs when zoom in clicked.
        /// </summary>
        public event RoutedEventHandler ZoomInClicked
        {
            add
            {
                AddHandler(ZoomInEvent, value);
            }
            remove
            {
                RemoveHandler(ZoomInEvent, value);
            }
        }

        /// <summary>
        /// Occurs when zoom out clicked.
        /// </summary>
        public event RoutedEventHandler ZoomOutClicked
        {
            add
            {
                AddHandler(ZoomOutEvent, value);
            }
            remove
            {
                RemoveHandler(ZoomOutEvent, value);
            }
        }

        /// <summary>
        /// Occurs when fit clicked.
        /// </summary>
        public event RoutedEventHandler FitClicked
        {
            add
            {
                AddHandler(FitEvent, value);
            }
            remove
            {
                RemoveHandler(FitEvent, value);
            }
        }

        /// <summary>
        /// Occurs when pan clicked.
        /// </summary>
        public event RoutedEventHandler PanClicked
        {
            add
            {
                AddHandler(PanEvent, value);
            }
            remove
            {
                RemoveHandler(PanEvent, value);
            }
        }

        #region Implementation
        /// <summary>
        /// Event handler for the zoom in click event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguements.</param>
        private void ZoomIn_Click(object sender, RoutedEventArgs e)
        {
            // Button clicks are raised again as this control's own routed events, so the host
            // handles ZoomInClicked and so on rather than a raw Button.Click.
            RaiseEvent(new RoutedEventArgs(ZoomInEvent));
        }

        /// <summary>
        /// Event handler for the zoom out click event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguements.</param>
        private void ZoomOut_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(ZoomOutEvent));
        }

        /// <summary>
        /// Event handler for the fit click event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguements.</param>
        private void Fit_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(FitEvent));
        }

        /// <summary>
        /// Event handler for the pan click event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguements.</param>
        private void Pan_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(PanEvent));
        }

        /// <summary>
        /// Event that is called when listbox List Item is clicked.
        /// </summary>
        /// <param name="sender">The object that called the event.</param>
        /// <param name="e">The event arguments.</param>
        private void ListBox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The sender is the list box whose MouseLeftButtonUp handler fired.
            FrameworkElement element = sender as FrameworkElement;
            if (element != null)
            {
                // The lists sit inside a popup. Closing the nearest Popup ancestor dismisses the
                // dropdown once a choice is made. ParentOfType is the Telerik helper that walks up
                // the visual tree.
                Popup popup = element.ParentOfType<Popup>();
                if (popup != null)
                {
                    popup.IsOpen = false;
                }
            }

            // This string must match the x:Name of the rotation list in the XAML. Any other list
            // is treated as the display-mode list, so renaming it would send rotation picks out as
            // display-mode changes.
            if (element.Name == "rotationListBox")
            {
                // The event args carry no value. Handlers read SelectedRotation or
                // SelectedDisplayMode to get the choice.
                RaiseEvent(new RoutedEventArgs(RotationChangedEvent));
            }
            else
            {
                RaiseEvent(new RoutedEventArgs(DisplayModeChangedEvent));
            }
        }

        #endregion Implementation
    }
}
