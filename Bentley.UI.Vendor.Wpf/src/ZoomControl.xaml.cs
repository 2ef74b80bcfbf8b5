using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

namespace Bentley.UI.Vendor.Wpf
{
    /// <summary>
    /// Represents a zoom control whose zoom buttons and slider are shown in a popup that slides in the direction given by <see cref="ExpandDirection"/>.
    /// </summary>
    [TemplateVisualState(GroupName = "ExpandStateGroup", Name = ExpandedLeftStateName)]
    [TemplateVisualState(GroupName = "GroupExpandDirection", Name = DirectionDownStateName)]
    [TemplateVisualState(GroupName = "GroupExpandDirection", Name = DirectionUpStateName)]
    [TemplateVisualState(GroupName = "GroupExpandDirection", Name = DirectionRightStateName)]
    [TemplateVisualState(GroupName = "ExpandStateGroup", Name = ExpandedUpStateName)]
    [TemplateVisualState(GroupName = "ExpandStateGroup", Name = CollapsedUpStateName)]
    [TemplateVisualState(GroupName = "ExpandStateGroup", Name = ExpandedDownStateName)]
    [TemplateVisualState(GroupName = "ExpandStateGroup", Name = CollapsedDownStateName)]
    [TemplateVisualState(GroupName = "ExpandStateGroup", Name = CollapsedLeftStateName)]
    [TemplateVisualState(GroupName = "ExpandStateGroup", Name = ExpandedRightStateName)]
    [TemplateVisualState(GroupName = "ExpandStateGroup", Name = CollapsedRightStateName)]
    [TemplateVisualState(GroupName = "GroupExpandDirection", Name = DirectionLeftStateName)]
    public partial class ZoomControl : UserControl
    {
        #region Fields

        /// <summary>
        /// These names must match the VisualState names in the XAML. GoToState returns false
        /// without error when a state is missing, so a typo fails silently.
        /// </summary>
        private const string DirectionDownStateName = "DirectionDown";
        private const string DirectionUpStateName = "DirectionUp";
        private const string DirectionLeftStateName = "DirectionLeft";
        private const string DirectionRightStateName = "DirectionRight";
        private const string ExpandedUpStateName = "ExpandedUp";
        private const string CollapsedUpStateName = "CollapsedUp";
        private const string ExpandedDownStateName = "ExpandedDown";
        private const string CollapsedDownStateName = "CollapsedDown";
        private const string ExpandedLeftStateName = "ExpandedLeft";
        private const string CollapsedLeftStateName = "CollapsedLeft";
        private const string ExpandedRightStateName = "ExpandedRight";
        private const string CollapsedRightStateName = "CollapsedRight";
        private const string GroupExpandDirectionName = "GroupExpandDirection";
        private const string ExpandStateGroupName = "ExpandStateGroup";
        /// <summary>
        /// Both timers are created lazily by the Timer and CloseTimer properties. Use those
        /// properties rather than the fields.
        /// </summary>
        private DispatcherTimer _timer;
        private DispatcherTimer _closeTimer;

        /// <summary>
        /// Identifies the IsSliderVisible dependency property.
        /// </summary>
        public static readonly DependencyProperty IsSliderVisibleProperty =
            DependencyProperty.Register("IsSliderVisible", typeof(bool), typeof(ZoomControl), new PropertyMetadata(false, OnSliderVisibleChanged));

        /// <summary>
        /// Identifies the PopupLocation dependency property.
        /// </summary>
        public static readonly DependencyProperty PopupLocationProperty =
            DependencyProperty.Register("PopupLocation", typeof(ExpandDirection), typeof(ZoomControl), new PropertyMetadata(ExpandDirection.Left));

        /// <summary>
        /// Identifies the SlideDirection dependency property.
        /// </summary>
        public static readonly DependencyProperty SlideDirectionProperty =
            DependencyProperty.Register("SlideDirection", typeof(ExpandDirection), typeof(ZoomControl),
            new PropertyMetadata(ExpandDirection.Down, OnSlideDirectionChanged));


        /// <summary>
        /// Routed event indicating a zoom in button was clicked
        /// </summary>
        public static readonly RoutedEvent ZoomInEvent = EventManager.RegisterRoutedEvent("ZoomInClicked", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ZoomControl));

        /// <summary>
        /// Routed event indicating a zoom out button was clicked
        /// </summary>
        public static readonly RoutedEvent ZoomOutEvent = EventManager.RegisterRoutedEvent("ZoomOutClicked", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ZoomControl));

        /// <summary>
        /// Routed event indicating a fit  button was clicked
        /// </summary>
        public static readonly RoutedEvent FitEvent = EventManager.RegisterRoutedEvent("FitClicked", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ZoomControl));
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ZoomControl"/> class.
        /// </summary>
        public ZoomControl()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a Boolean value indicating whether the slider is visible.
        /// </summary>
        /// <value>
        /// <c>true</c> if the slider is visible; otherwise, <c>false</c>. The default value is <c>false</c>.
        /// </value>
        public bool IsSliderVisible
        {
            get
            {
                return (bool)GetValue(IsSliderVisibleProperty);
            }
            set
            {
                SetValue(IsSliderVisibleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the direction that the popup will expand on.
        /// </summary>
        /// <returns>One of the <see cref="System.Windows.Controls.ExpandDirection"/> values. The default is Left.</returns>
        public ExpandDirection PopupLocation
        {
            get
            {
                return (ExpandDirection)GetValue(PopupLocationProperty);
            }
            set
            {
                SetValue(PopupLocationProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the direction from which the slider slides into view when IsSliderVisible is true.
        /// </summary>
        /// <returns>The direction from which the slider slides into view when IsSliderVisible is true. The default is Down.</returns>
        public ExpandDirection SlideDirection
        {
            get
            {
                return (ExpandDirection)GetValue(SlideDirectionProperty);
            }
            set
            {
                SetValue(SlideDirectionProperty, value);
            }
        }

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
        /// Gets the timer.
        /// </summary>
        private DispatcherTimer Timer
        {
            get
            {
                if (_timer == null)
                {
                    // This is the hover delay. The popup opens only if the pointer is still over
                    // the control or popup when the 1 second tick fires.
                    _timer = new DispatcherTimer() { Interval = System.TimeSpan.FromMilliseconds(1000) };
                    _timer.Tick += Timer_Tick;
                }
                return _timer;
            }
        }

        /// <summary>
        /// Gets the close timer.
        /// </summary>
        private DispatcherTimer CloseTimer
        {
            get
            {
                if (_closeTimer == null)
                {
                    // While open, this polls every 50 ms whether the pointer has left both the
                    // control and the popup. Polling lets the pointer move from the control into
                    // the popup, a separate window, without closing it.
                    _closeTimer = new DispatcherTimer() { Interval = System.TimeSpan.FromMilliseconds(50) };
                    _closeTimer.Tick += CloseTimer_Tick;
                }
                return _closeTimer;
            }
        }

        #endregion


        /// <summary>
        /// Event handler for the mouse enter event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguements.</param>
        private void Zoom_MouseEnter(object sender, MouseEventArgs e)
        {
            // While the popup is open, hovering another button does not move it to a new target.
            if (Popup.IsOpen)
                return;

            UIElement element = sender as UIElement;
            // Popup_Opened compares the placement target with ZoomIn to pick the offset, so it
            // must be set before the popup opens.
            Popup.PlacementTarget = element;
            if (IsMouseOver || Popup.IsMouseOver)
            {
                // Restarting the timer on each enter restarts the full 1 second delay.
                Timer.Start();
            }
        }


        #region Handlers

        /// <summary>
        /// Event called when the hyperlink button is clicked.
        /// </summary>
        /// <param name="sender">The object that called the event.</param>
        /// <param name="e">The event arguments.</param>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Toggling this runs OnSliderVisibleChanged, which switches the expand visual state.
            IsSliderVisible = !IsSliderVisible;
        }

        /// <summary>
        /// Zooms out called upon a Button click.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguements.</param>
        private void ZoomOut_Click(object sender, RoutedEventArgs e)
        {
            // The popup is closed and both timers stopped before the event is raised, so handlers
            // run with the popup hidden.
            ClosePopup();
            RaiseEvent(new RoutedEventArgs(ZoomOutEvent));
        }

        /// <summary>
        /// Zooms in called upon a Button click.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguements.</param>
        private void ZoomIn_Click(object sender, RoutedEventArgs e)
        {
            ClosePopup();
            RaiseEvent(new RoutedEventArgs(ZoomInEvent));
        }

        /// <summary>
        /// OnClick event handler for fit button.
        /// </summary>
        /// <param name="sender">Source of the event; this will be the control instance.</param>
        /// <param name="e">Event arguments for use by handlers attaching to this event.</param>
        private void Fit_Click(object sender, RoutedEventArgs e)
        {
            ClosePopup();
            RaiseEvent(new RoutedEventArgs(FitEvent));
        }

        /// <summary>
        /// Event called when close the slider.
        /// </summary>
        /// <param name="sender">The object that called the event.</param>
        /// <param name="e">The event arguments.</param>
        private void Slider_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // This is the Preview event, so it runs before the slider handles the press.
            ClosePopup();
        }
        #endregion

        #region Timers

        /// <summary>
        /// Event that is called when the timer is over.
        /// </summary>
        /// <param name="sender">The object that called the event.</param>
        /// <param name="e">The event arguments.</param>
        private void Timer_Tick(object sender, System.EventArgs e)
        {
            // The timer is stopped inside OpenPopup, so each hover opens the popup at most once.
            OpenPopup();
        }

        /// <summary>
        /// Event called when the close timer is over.
        /// </summary>
        /// <param name="sender">The object that called the event.</param>
        /// <param name="e">The event arguments.</param>
        private void CloseTimer_Tick(object sender, System.EventArgs e)
        {
            // CloseTimer keeps ticking while the pointer stays over the control or popup. It stops
            // only in ClosePopup.
            if (!IsMouseOver && !Popup.IsMouseOver)
            {
                ClosePopup();
            }
        }

        #endregion

        #region Popup

        /// <summary>
        /// Opens the popup.
        /// </summary>
        private void OpenPopup()
        {
            Timer.Stop();
            // The pointer may have left during the delay. In that case nothing opens and the close
            // timer is not started.
            if (IsMouseOver || Popup.IsMouseOver)
            {
                Popup.IsOpen = true;
                CloseTimer.Start();
            }
        }

        /// <summary>
        /// Closes the popup.
        /// </summary>
        private void ClosePopup()
        {
            // Both timers are stopped so that no pending tick can reopen or re-close the popup
            // after this.
            Timer.Stop();
            CloseTimer.Stop();
            Popup.IsOpen = false;
        }

        /// <summary>
        /// Event called when the popup is opened.
        /// </summary>
        /// <param name="sender">The object that called the event.</param>
        /// <param name="e">The event arguments.</param>
        private void Popup_Opened(object sender, System.EventArgs e)
        {
            // Offsets are set after opening because the child's ActualHeight and ActualWidth are
            // only known once it is laid out. For example, with a child height of 200 and ZoomIn
            // height of 40, targeting ZoomIn gives -(100-40) = -60, while any other target gives
            // -100.
            if (SlideDirection == ExpandDirection.Up || SlideDirection == ExpandDirection.Down)
            {
                Popup.VerticalOffset = Popup.PlacementTarget == ZoomIn ? -(((FrameworkElement)Popup.Child).ActualHeight /2 - ZoomIn.ActualHeight) : -((FrameworkElement)Popup.Child).ActualHeight / 2;
            }
            else
            {
                Popup.HorizontalOffset = Popup.PlacementTarget == ZoomIn ? -(((FrameworkElement)Popup.Child).ActualWidth /2 - ZoomIn.ActualWidth) : -((FrameworkElement)Popup.Child).ActualWidth / 2;
            }
        }
        #endregion


        #region Change Events

        /// <summary>
        /// Call when the slide direction property changed.
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnSlideDirectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static, so the instance is recovered from d.
            ZoomControl zoomControl = d as ZoomControl;
            if (zoomControl != null)
            {
                zoomControl.UpdateVisualState();
            }
        }

        /// <summary>
        /// Call when the slider visible property changed.
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnSliderVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ZoomControl zoomControl = d as ZoomControl;
            if (zoomControl != null)
            {
                zoomControl.UpdateVisualState();
            }
        }

        /// <summary>
        /// Lets the zoom control to change the state in the visual state group manager.
        /// </summary>
        private void UpdateVisualState()
        {
            // Two independent state groups are set: direction first, then expanded or collapsed.
            // Any value other than Up, Left or Right falls to the Down states.
            if (SlideDirection == ExpandDirection.Up)
            {
                VisualStateManager.GoToState(this, DirectionUpStateName, false);
            }
            else if (SlideDirection == ExpandDirection.Left)
            {
                VisualStateManager.GoToState(this, DirectionLeftStateName, false);
            }
            else if (SlideDirection == ExpandDirection.Right)
            {
                VisualStateManager.GoToState(this, DirectionRightStateName, false);
            }
            else
            {
                VisualStateManager.GoToState(this, DirectionDownStateName, false);
            }

            // The expand state depends on both SlideDirection and IsSliderVisible, so both
            // property callbacks rerun this whole method.
            if (SlideDirection == ExpandDirection.Up)
            {
                if (IsSliderVisible)
                {
                    VisualStateManager.GoToState(this, ExpandedUpStateName, false);
                }
                else
                {
                    VisualStateManager.GoToState(this, CollapsedUpStateName, false);
                }
            }
            else if (SlideDirection == ExpandDirection.Right)
            {
                if (IsSliderVisible)
                {
                    VisualStateManager.GoToState(this, ExpandedRightStateName, false);
                }
                else
                {
                    VisualStateManager.GoToState(this, CollapsedRightStateName, false);
                }
            }
            else if (SlideDirection == ExpandDirection.Left)
            {
                if (IsSliderVisible)
                {
                    VisualStateManager.GoToState(this, ExpandedLeftStateName, false);
                }
                else
                {
                    VisualStateManager.GoToState(this, CollapsedLeftStateName, false);
                }
            }
            else
            {
                if (IsSliderVisible)
                {
                    VisualStateManager.GoToState(this, ExpandedDownStateName, false);
                }
                else
                {
                    VisualStateManager.GoToState(this, CollapsedDownStateName, false);
                }
            }
        }
        #endregion
    }
}
