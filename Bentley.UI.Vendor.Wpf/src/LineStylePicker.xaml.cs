/*
 * Hosts a line-style picker that keeps its built-in and custom list boxes, its menu toggles and
 * the data context in step through two linked properties. Selecting in either list sets
 * SelectedItem. A SelectedItem change raises SelectedItemChanged, mirrors the selection into both
 * lists and copies the item's Value into SelectedStyle. A SelectedStyle change raises
 * SelectedStyleChanged and looks the style up in the built-in list, then the custom list, and sets
 * SelectedItem to the match or to null. The loop between them stops because a dependency property
 * reports a change only when its value differs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interactivity;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Primitives;

namespace Bentley.UI.Vendor.Wpf
{
	/// <summary>
	/// User control to pick line styles.
	/// </summary>
	public partial class LineStylePicker : UserControl
	{
		#region Dependency properties

		public static readonly DependencyProperty SelectedStyleProperty =
			DependencyPropertyExtensions.Register("SelectedStyle", typeof(string), typeof(LineStylePicker),
				new FrameworkPropertyMetadata(OnSelectedStylePropertyChanged));

		public static readonly DependencyProperty SelectedItemProperty =
			DependencyPropertyExtensions.Register("SelectedItem", typeof(object), typeof(LineStylePicker),
				new FrameworkPropertyMetadata(OnSelectedItemPropertyChanged));

		/// <summary>
		/// Defaults: the search box is hidden, the menu is shown, custom and recent styles are
		/// enabled, and all styles are displayed.
		/// </summary>
		public static readonly DependencyProperty IsSearchBoxVisibleProperty =
			DependencyProperty.Register("IsSearchBoxVisible", typeof(bool), typeof(LineStylePicker),
			new FrameworkPropertyMetadata(false));

		public static readonly DependencyProperty IsMenuVisibleProperty =
			DependencyProperty.Register("IsMenuVisible", typeof(bool), typeof(LineStylePicker), new PropertyMetadata(true));

		public static readonly DependencyProperty IsCustomStylesEnabledProperty =
			DependencyProperty.Register("IsCustomStylesEnabled", typeof(bool), typeof(LineStylePicker), new PropertyMetadata(true));

		public static readonly DependencyProperty IsRecentStylesEnabledProperty =
			DependencyProperty.Register("IsRecentStylesEnabled", typeof(bool), typeof(LineStylePicker), new PropertyMetadata(true));

		public static readonly DependencyProperty DisplayModeProperty =
			DependencyProperty.Register("DisplayMode", typeof(LineStyleDisplayMode), typeof(LineStylePicker),
			new PropertyMetadata(LineStyleDisplayMode.All));

		#endregion

		#region Public properties

		public string SelectedStyle
		{
			get { return (string)GetValue(SelectedStyleProperty); }
			set { SetValue(SelectedStyleProperty, value); }
		}

		public object SelectedItem
		{
			get { return GetValue(SelectedItemProperty); }
			set { SetValue(SelectedItemProperty, value); }
		}

		public bool IsSearchBoxVisible
		{
			get { return (bool)GetValue(IsSearchBoxVisibleProperty); }
			set { SetValue(IsSearchBoxVisibleProperty, value); }
		}

		public bool IsMenuVisible
		{
			get { return (bool)GetValue(IsMenuVisibleProperty); }
			set { SetValue(IsMenuVisibleProperty, value); }
		}

		public bool IsCustomStylesEnabled
		{
			get { return (bool)GetValue(IsCustomStylesEnabledProperty); }
			set { SetValue(IsCustomStylesEnabledProperty, value); }
		}

		public bool IsRecentStylesEnabled
		{
			get { return (bool)GetValue(IsRecentStylesEnabledProperty); }
			set { SetValue(IsRecentStylesEnabledProperty, value); }
		}

		public LineStyleDisplayMode DisplayMode
		{
			get { return (LineStyleDisplayMode)GetValue(DisplayModeProperty); }
			set { SetValue(DisplayModeProperty, value); }
		}

		#endregion

		#region Public Events

		/// <summary>
		/// Occurs after the selected item has been changed
		/// </summary>
		public event EventHandler SelectedItemChanged;

		/// <summary>
		/// Occurs after the selected style has been changed.
		/// </summary>
		public event EventHandler SelectedStyleChanged;

		/// <summary>
		/// Occurs after the selected item has been changed from User Interface.
		/// </summary>
		public event EventHandler SelectionChangedWithClick;
		#endregion

	   

		#region Constructor(s)

		/// <summary>
		/// Every binding is built in code with this control as source, so it must run after
		/// InitializeComponent has created the named menu items.
		/// </summary>
		public LineStylePicker()
		{
			this.InitializeComponent();

			// Two-way, so checking the search menu item toggles IsSearchBoxVisible, and setting
			// the property updates the check mark.
			Binding bin = new Binding("IsSearchBoxVisible");
			bin.Source = this;
			bin.Mode = BindingMode.TwoWay;
			menuSearch.SetBinding(RadMenuItem.IsCheckedProperty, bin);

			Binding binCustom = new Binding("IsCustomStylesEnabled");
			binCustom.Source = this;
			binCustom.Mode = BindingMode.TwoWay;
			// One binding object serves four menu entries, so the display-mode items and their
			// separator are hidden together when IsCustomStylesEnabled is false.
			binCustom.Converter = new Telerik.Windows.Controls.BooleanToVisibilityConverter();

			menuAll.SetBinding(RadMenuItem.VisibilityProperty, binCustom);
			menuBuiltIn.SetBinding(RadMenuItem.VisibilityProperty, binCustom);
			menuCustom.SetBinding(RadMenuItem.VisibilityProperty, binCustom);
			menuSeperator.SetBinding(RadMenuItem.VisibilityProperty, binCustom);

			// Each display-mode item gets its own binding whose converter parameter is that item's
			// LineStyleDisplayMode, so the three items read and write the single DisplayMode
			// value.
			Binding binAll = new Binding("DisplayMode");
			binAll.Source = this;
			binAll.Mode = BindingMode.TwoWay;
			binAll.Converter = new Bentley.UI.Mvvm.GenericEnumConverter();
			binAll.ConverterParameter = LineStyleDisplayMode.All;
			menuAll.SetBinding(RadMenuItem.IsCheckedProperty, binAll);

			Binding binBuiltIn = new Binding("DisplayMode");
			binBuiltIn.Source = this;
			binBuiltIn.Mode = BindingMode.TwoWay;
			binBuiltIn.Converter = new Bentley.UI.Mvvm.GenericEnumConverter();
			binBuiltIn.ConverterParameter = LineStyleDisplayMode.BuiltIn;
			menuBuiltIn.SetBinding(RadMenuItem.IsCheckedProperty, binBuiltIn);

			Binding binCustomDisplay = new Binding("DisplayMode");
			binCustomDisplay.Source = this;
			binCustomDisplay.Mode = BindingMode.TwoWay;
			binCustomDisplay.Converter = new Bentley.UI.Mvvm.GenericEnumConverter();
			binCustomDisplay.ConverterParameter = LineStyleDisplayMode.Custom;
			menuCustom.SetBinding(RadMenuItem.IsCheckedProperty, binCustomDisplay);

			// Checked and Unchecked bubble up from any toggle button inside the control, so one
			// handler here serves them all.
			this.AddHandler(ToggleButton.CheckedEvent, new RoutedEventHandler(OnToggleButtonCheckedStateChanged));
			this.AddHandler(ToggleButton.UncheckedEvent, new RoutedEventHandler(OnToggleButtonCheckedStateChanged));
			// The true argument delivers the press even when an inner element has already marked
			// it handled.
			this.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(OnMouseLeftButtonDown), true);

			// SelectedItem is rebound on every DataContext change, so the binding always follows
			// the current context.
			this.DataContextChanged += new DependencyPropertyChangedEventHandler(LineStylePicker_DataContextChanged);
		}

		#endregion

		#region private Event handler(s)

		/// <summary>
		/// Clicking an unchecked item checks it, and clicking a checked item leaves it checked, so
		/// a click never clears a choice.
		/// </summary>
		private void RadContextMenu_ItemClick(object sender, RadRoutedEventArgs e)
		{
			RadMenuItem menuItem = e.OriginalSource as RadMenuItem;
			if (!menuItem.IsChecked)
				menuItem.IsChecked = true;
		}

		/// <summary>
		/// While a toggle button inside a drop-down button is checked, the drop-down stays open,
		/// and unchecking lets it close again. Toggle buttons outside any RadDropDownButton are
		/// ignored.
		/// </summary>
		private void OnToggleButtonCheckedStateChanged(object sender, RoutedEventArgs e)
		{
			RadToggleButton toggleButton = e.OriginalSource as RadToggleButton;
			RadDropDownButton dropDownButton = toggleButton.ParentOfType<RadDropDownButton>();
			if (toggleButton == null || dropDownButton == null)
			{
				return;
			}

			dropDownButton.KeepOpen = toggleButton.IsChecked.Value;
		}

		/// <summary>
		/// Only the first newly added item is taken. A change that only removes items leaves
		/// SelectedItem as it was.
		/// </summary>
		private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (e.AddedItems.Count > 0)
			{
				SelectedItem = e.AddedItems[0];
			}
		}

		#endregion

		#region Dependency Property Change Event Handlers

		/// <summary>
		/// The static callbacks forward to the virtual instance methods, so subclasses can override
		/// the reaction.
		/// </summary>
		private static void OnSelectedStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			LineStylePicker sender = d as LineStylePicker;
			if (sender != null)
			{
				sender.OnSelectedStyleChanged();
			}
		}

		private static void OnSelectedItemPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			LineStylePicker sender = d as LineStylePicker;
			if (sender != null)
			{
				sender.OnSelectedItemChanged();
			}
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// The event is raised before the lists and SelectedStyle are updated, so handlers see the
		/// new SelectedItem but the old SelectedStyle.
		/// </summary>
		protected virtual void OnSelectedItemChanged()
		{
			if (SelectedItemChanged != null)
			{
				SelectedItemChanged(this, EventArgs.Empty);
			}

			// Each list box selects the item only if it holds it, and a list without the item is
			// cleared.
			listBoxBuiltIn.SelectedItem = listBoxBuiltIn.Items.Contains(SelectedItem) ? SelectedItem : null;
			listBoxCustom.SelectedItem = listBoxCustom.Items.Contains(SelectedItem) ? SelectedItem : null;

			if (SelectedItem == null)
			{
				SelectedStyle = null;
				return;
			}

			// An item that is not a LinePickerItemViewModel leaves SelectedStyle unchanged, and a
			// non-string Value sets it to null.
			LinePickerItemViewModel selectedItemModel = SelectedItem as LinePickerItemViewModel;
			if (selectedItemModel != null)
			{
				SelectedStyle = selectedItemModel.Value as string;
			}
		}

		/// <summary>
		/// As in OnSelectedItemChanged, the event fires before the lookup changes SelectedItem.
		/// </summary>
		protected virtual void OnSelectedStyleChanged()
		{
			if (SelectedStyleChanged != null)
			{
				SelectedStyleChanged(this, EventArgs.Empty);
			}

			// Built-in styles are searched first, so a value present in both lists selects the
			// built-in item.
			if (InternalSelectValue(SelectedStyle, listBoxBuiltIn.ItemsSource))
				return;
			if (InternalSelectValue(SelectedStyle, listBoxCustom.ItemsSource))
				return;

			// With no match, SelectedItem becomes null, and that in turn sets SelectedStyle to
			// null. So a style "X" found in neither list is reset to null if an item was selected.
			// It is kept if SelectedItem was already null, since setting null again raises no
			// change.
			SelectedItem = null;
		}

		#endregion

		#region Event Handlers and supporting methods

		/// <summary>
		/// Handles every left-button press in the control, handled ones included. Only a press on a
		/// list box item while SelectedItem is set counts as a pick.
		/// </summary>
		private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Get the LineStylePicker that contains the clicked element
			LineStylePicker stylePicker = (e.OriginalSource as FrameworkElement).ParentOfType<LineStylePicker>();
			if (stylePicker == null)
				return;

			// Get the listBoxItem that was clicked
			RadListBoxItem itemBox = (e.OriginalSource as FrameworkElement).ParentOfType<RadListBoxItem>();

			if ((itemBox as RadListBoxItem) != null)
			{
				if (SelectedItem != null)
				{
					//Inform LineStyles View Model to move item to Recent Styles
					if (SelectionChangedWithClick != null)
					{
						SelectionChangedWithClick(this, EventArgs.Empty);
					}

					// When the data context is a LineStylesViewModel, the current SelectedItem is
					// also appended to its RecentStyles.
					var viewModel = this.DataContext as LineStylesViewModel;
					if (viewModel != null)
						viewModel.RecentStyles.Add(SelectedItem as LinePickerItemViewModel);
				}
			}
		}

		/// <summary>
		/// Binds this control's SelectedItem, not SelectedStyle, to the SelectedStyle path of the
		/// new context.
		/// </summary>
		void LineStylePicker_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			Binding binding = new Binding("SelectedStyle");
			binding.Source = this.DataContext; ;
			binding.Mode = BindingMode.TwoWay;
			this.SetBinding(SelectedItemProperty, binding);
		}

		/// <summary>
		/// Returns true for the first item whose string Value equals value under a current-culture
		/// comparison, and sets SelectedItem to that item. A null list or no match returns false.
		/// The foreach casts every element to LinePickerItemViewModel, so the lists must hold only
		/// that type.
		/// </summary>
		private bool InternalSelectValue(string value, System.Collections.IEnumerable list)
		{
			if (list != null)
			{
				foreach (LinePickerItemViewModel item in list)
				{
					string itemValue = item.Value as string;
					if (itemValue != null && String.Compare(itemValue, value,
						System.StringComparison.CurrentCulture) == 0)
					{
						SelectedItem = item;
						return true;
					}
				}
			}

			return false;
		}

		#endregion        
	}
}
