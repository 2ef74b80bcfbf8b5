using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Telerik.Windows.Controls;

namespace Bentley.UI.Vendor.Wpf
{
    /// <summary>
    /// Represents an AutoCompleteBox with search support
    /// </summary>
    public class SearchAutoCompleteBox: RadAutoCompleteBox
    {
        /// <summary>
        /// Right-clicks on this list are swallowed in both preview phases, so they never reach the
        /// items; the field is unhooked before a new template is applied.
        /// </summary>
        private RadListBox _listBox;
        /// <summary>
        /// Re-read from the template on each OnApplyTemplate; Opened and Closed are moved to the
        /// new instance so handlers are never left on an old popup.
        /// </summary>
        private Popup _popup;

        #region Dependency Properties
        /// <summary>
        /// Identifies the <see cref="SearchImage"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SearchImageProperty = DependencyProperty.Register(
            "SearchImage", typeof(ImageSource), typeof(SearchAutoCompleteBox));

        /// <summary>
        /// Identifies the <see cref="ClearImage"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ClearImageProperty = DependencyProperty.Register(
            "ClearImage", typeof(ImageSource), typeof(SearchAutoCompleteBox));

        /// <summary>
        /// Identifies the <see cref="ToolTipSearch"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ToolTipSearchProperty = DependencyProperty.Register(
            "ToolTipSearch", typeof(string), typeof(SearchAutoCompleteBox), new PropertyMetadata());

        /// <summary>
        /// Identifies the <see cref="ToolTipClear"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ToolTipClearProperty = DependencyProperty.Register(
            "ToolTipClear", typeof(string), typeof(SearchAutoCompleteBox), new PropertyMetadata());

        /// <summary>
        /// Identifies the <see cref="HasText"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HasTextProperty = DependencyProperty.Register(
             "HasText", typeof(bool), typeof(SearchAutoCompleteBox), new PropertyMetadata());

        /// <summary>
        /// Identifies the <see cref="DropDownStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DropDownStyleProperty = DependencyProperty.Register(
            "DropDownStyle", typeof(Style), typeof(SearchAutoCompleteBox), new PropertyMetadata());

        /// <summary>
        /// Identifies the <see cref="FooterContent"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FooterContentProperty = DependencyProperty.Register(
            "FooterContent", typeof(object), typeof(SearchAutoCompleteBox), new PropertyMetadata());

        /// <summary>
        /// Identifies the <see cref="MinDropDownHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinDropDownHeightProperty = DependencyProperty.Register(
            "MinDropDownHeight", typeof(double), typeof(SearchAutoCompleteBox), new PropertyMetadata());

        /// <summary>
        /// Identifies the <see cref="HorizontalOffset"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HorizontalOffsetProperty = DependencyProperty.Register(
            "HorizontalOffset", typeof(double), typeof(SearchAutoCompleteBox), new PropertyMetadata());
        #endregion

        /// <summary>
        /// Identifies the PopupWidth dependency property.
        /// </summary>
        public static readonly DependencyProperty PopupWidthProperty = DependencyProperty.Register(
            "PopupWidth", typeof(double), typeof(SearchAutoCompleteBox),
            new FrameworkPropertyMetadata(OnPopupWidthPropertyChanged));

        /// <summary>
        /// Identifies the PopupHeight dependency property.
        /// </summary>
        public static readonly DependencyProperty PopupHeightProperty = DependencyProperty.Register(
            "PopupHeight", typeof(double), typeof(SearchAutoCompleteBox));

        #region RoutedEvents
        /// <summary>
        /// Identifies the <see cref="DropDownOpened"/> routed event.
        /// </summary>
        public static readonly RoutedEvent DropDownOpenedEvent =
            EventManager.RegisterRoutedEvent("DropDownOpened", RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(SearchAutoCompleteBox));

        /// <summary>
        /// Identifies the <see cref="DropDownClosed"/> routed event.
        /// </summary>
        public static readonly RoutedEvent DropDownClosedEvent =
            EventManager.RegisterRoutedEvent("DropDownClosed", RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(SearchAutoCompleteBox));

        /// <summary>
        /// Identifies the <see cref="Search"/> routed event.
        /// </summary>
        public static readonly RoutedEvent SearchEvent =
            EventManager.RegisterRoutedEvent("Search", RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(SearchAutoCompleteBox));
        /// <summary>
        /// Identifies the Clear routed event.
        /// </summary>
        public static readonly RoutedEvent ClearEvent =
            EventManager.RegisterRoutedEvent("Clear", RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(SearchAutoCompleteBox));

        /// <summary>
        /// Occurs when the dropdown is opened.
        /// </summary>
        public event EventHandler DropDownOpened;

        /// <summary>
        /// Occurs when the dropdown is closed.
        /// </summary>
        public event EventHandler DropDownClosed;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets whether the text is not null or empty.
        /// </summary>
        public bool HasText
        {
            // Only written by the SearchTextChanged handler, so it always tracks whether
            // SearchText is non-empty; templates can bind to it to show the clear button.
            get { return (bool)GetValue(HasTextProperty); }
            private set { SetValue(HasTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the search image.
        /// </summary>
        public ImageSource SearchImage
        {
            get { return (ImageSource)GetValue(SearchImageProperty); }
            set { SetValue(SearchImageProperty, value); }
        }

        /// <summary>
        /// Gets or sets the clear image.
        /// </summary>
        public ImageSource ClearImage
        {
            get { return (ImageSource)GetValue(ClearImageProperty); }
            set { SetValue(ClearImageProperty, value); }
        }

        /// <summary>
        /// Gets or sets the search button tooltip.
        /// </summary>
        public string ToolTipSearch
        {
            get { return (string)GetValue(ToolTipSearchProperty); }
            set { SetValue(ToolTipSearchProperty, value); }
        }

        /// <summary>
        /// Gets or sets the clear button tooltip.
        /// </summary>
        public string ToolTipClear
        {
            get { return (string)GetValue(ToolTipClearProperty); }
            set { SetValue(ToolTipClearProperty, value); }
        }

        /// <summary>
        /// Gets the style applied to the drop-down control when use in Popup mode
        /// </summary>
        public Style DropDownStyle
        {
            get { return (Style)GetValue(DropDownStyleProperty); }
            set { SetValue(DropDownStyleProperty, value); }
        }

        /// <summary>
        /// Gets the Content of the Popup footer.
        /// </summary>
        public object FooterContent
        {
            get { return (object)GetValue(FooterContentProperty); }
            set { SetValue(FooterContentProperty, value); }
        }

        /// <summary>
        /// Gets the MinDropDownHeight of the Popup.
        /// </summary>
        public double MinDropDownHeight
        {
            get { return (double)GetValue(MinDropDownHeightProperty); }
            set { SetValue(MinDropDownHeightProperty, value); }
        }

        /// <summary>
        /// Gets the PopupWidth.
        /// </summary>
        public double PopupWidth
        {
            get { return (double)GetValue(PopupWidthProperty); }
            set { SetValue(PopupWidthProperty, value); }
        }

        /// <summary>
        /// Gets the PopupHeight.
        /// </summary>
        public double PopupHeight
        {
            get { return (double)GetValue(PopupHeightProperty); }
            set { SetValue(PopupHeightProperty, value); }
        }

        /// <summary>
        /// Gets the HorizontalOffset.
        /// </summary>
        public double HorizontalOffset
        {
            get { return (double)GetValue(HorizontalOffsetProperty); }
            set { SetValue(HorizontalOffsetProperty, value); }
        }
        #endregion

        #region RoutedCommands
        /// <summary>
        /// Identifies the Search routed command.
        /// </summary>
        public static readonly RoutedCommand SearchCommand = new RoutedCommand("SearchCommand", typeof(SearchAutoCompleteBox));

        /// <summary>
        /// Identifies the Clear routed command.
        /// </summary>
        public static readonly RoutedCommand ClearCommand = new RoutedCommand("ClearCommand", typeof(SearchAutoCompleteBox));

        /// <summary>
        /// Occurs when the search command is executed.
        /// </summary>
        public event RoutedEventHandler Search
        {
            add { this.AddHandler(SearchEvent, value); }
            remove { this.RemoveHandler(SearchEvent, value); }
        }

        /// <summary>
        /// Occurs when the clear command is executed.
        /// </summary>
        public event RoutedEventHandler Cancel
        {
            add { this.AddHandler(ClearEvent, value); }
            remove { this.RemoveHandler(ClearEvent, value); }
        }
        #endregion


        /// <summary>
        /// Initializes a new instance of the <see cref="SearchAutoCompleteBox"/> class.
        /// </summary>
        public SearchAutoCompleteBox()
        {
            // Both commands are bound on the control itself, so template buttons reach them only
            // if they sit inside this box's element tree.
            this.CommandBindings.Add(new CommandBinding(SearchCommand, ExecutedSearchCommand, CanExecuteSearchCommand));
            this.CommandBindings.Add(new CommandBinding(ClearCommand, ExecutedClearCommand, CanExecuteClearCommand));
            // Keeps HasText in step with typing; nothing else sets it.
            this.SearchTextChanged += SearchAutoCompleteBox_SearchTextChanged;
        }

        static SearchAutoCompleteBox()
        {
            // Reuses the RadAutoCompleteBox default style, so the template must still name
            // PART_Popup and PART_ListBox for the hooks in OnApplyTemplate to attach.
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(SearchAutoCompleteBox), new FrameworkPropertyMetadata(typeof(RadAutoCompleteBox)));
        }

        #region command handlers

        /// <summary>
        /// SearchCommand.Executed event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExecutedSearchCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // Focus returns to the box first, so Search handlers see the box focused even when a
            // button raised the command.
            Keyboard.Focus(this);
            RaiseEvent(new RoutedEventArgs(SearchEvent));
        }

        /// <summary>
        /// ClearCommand.Executed event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExecutedClearCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // The list is closed before the text is emptied, and focus comes back before Clear is
            // raised, so handlers see an empty, focused box with no open list.
            IsDropDownOpen = false;
            SearchText = string.Empty;
            Keyboard.Focus(this);
            RaiseEvent(new RoutedEventArgs(ClearEvent));
        }

        /// <summary>
        /// CommandBinding.CanExecute event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void CanExecuteSearchCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            // Search is always available, even with empty text; handlers have to cope with an
            // empty query.
            e.CanExecute = true;
        }

        /// <summary>
        /// CommandBinding.CanExecute event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void CanExecuteClearCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            // Clear is always available, even when there is no text to clear.
            e.CanExecute = true;
        }
        #endregion

        /// <summary>
        /// AutoCompleteBox.SearchTextChanged event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SearchAutoCompleteBox_SearchTextChanged(object sender, EventArgs e)
        {
            // Assumes SearchText is never null when the text changes; a null value would throw
            // here.
            HasText = (SearchText.Length > 0);
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Detaches from the popup of a previous template so a reapplied template does not
            // raise DropDownOpened or DropDownClosed twice.
            if (this._popup != null)
            {
                this._popup.Opened -= popup_Opened;
                this._popup.Closed -= popup_Closed;
            }

            this._popup = (Popup)this.GetTemplateChild("PART_Popup");

            if (this._popup != null)
            {
                // Applies the offset at once using PopupWidth, because a PopupWidth set
                // before the template loaded found no popup to adjust.
                this.OnPopupWidthChanged(this.PopupWidth);
                this._popup.Opened += popup_Opened;
                this._popup.Closed += popup_Closed;
            }

            if (this._listBox != null)
            {
                this._listBox.PreviewMouseRightButtonDown -= _listBox_PreviewMouseRightButtonDown;
                // The same handler serves both button phases, so it has to be removed from both to
                // match the two subscriptions below.
                this._listBox.PreviewMouseRightButtonUp -= _listBox_PreviewMouseRightButtonDown;
            }

            this._listBox = (RadListBox)this.GetTemplateChild("PART_ListBox");

            if (this._listBox != null)
            {
                // Both the down and the up preview events are marked handled, so no right-click
                // reaches the list items.
                this._listBox.PreviewMouseRightButtonDown += _listBox_PreviewMouseRightButtonDown;
                this._listBox.PreviewMouseRightButtonUp += _listBox_PreviewMouseRightButtonDown;
            }
        }

        private void SearchAutoCompleteBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                e.Handled = true;
            }
        }

        private void popup_Opened(object sender, EventArgs e)
        {
            // Forwards the popup's own event with this box as sender, so listeners do not need
            // access to the template part.
            if (this.DropDownOpened != null)
            {
                this.DropDownOpened(this, e);
            }
        }

        private void popup_Closed(object sender, EventArgs e)
        {
            if (this.DropDownClosed != null)
            {
                this.DropDownClosed(this, e);
            }
        }

        private void _listBox_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Coerces a static property callback into the instance's virtual handler; other
        /// DependencyObjects are ignored.
        /// </summary>
        private static void OnPopupWidthPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var autoCompleteBox = d as SearchAutoCompleteBox;
            if (autoCompleteBox != null)
            {
                autoCompleteBox.OnPopupWidthChanged((double)e.NewValue);
            }
        }

        /// <summary>
        /// Called when PopupWidth property is changed.
        /// </summary>
        /// <param name="popupWidth">New value of the property.</param>
        protected virtual void OnPopupWidthChanged(double popupWidth)
        {
            // Before the template is applied there is no popup to move, so the change is dropped.
            if (this._popup != null)
            {
                // Lines the popup's right edge up with the box's right edge, then adds
                // HorizontalOffset. For example, Width 200, popupWidth 300 and HorizontalOffset 10
                // give -90. If Width is unset it is NaN, and the offset becomes NaN too.
                this._popup.HorizontalOffset = this.Width - popupWidth + HorizontalOffset;
            }
        }
    }
}
