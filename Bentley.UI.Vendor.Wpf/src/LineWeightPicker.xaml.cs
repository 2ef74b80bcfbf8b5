/*
 * Lets the user choose a line weight from a list box and publishes it as the integer
 * SelectedWeight. Selecting an item copies its Value into SelectedWeight, and a changed value
 * raises SelectedWeightChanged. Clicking the item that is already selected changes nothing in the
 * list, so the mouse handler raises SelectedWeightChanged directly for that case.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Bentley.UI.Vendor.Wpf
{
	/// <summary>
	/// User control to pick the line weight
	/// </summary>
	public partial class LineWeightPicker : UserControl
	{
		/// <summary>
		/// No default is given, so SelectedWeight starts at 0 until an item is picked.
		/// </summary>
		public static readonly DependencyProperty SelectedWeightProperty =
		DependencyProperty.Register("SelectedWeight", typeof(int), typeof(LineWeightPicker),
				new FrameworkPropertyMetadata(OnSelectedWeightPropertyChanged));

		/// <summary>
		/// Occurs after the selected weight has been changed
		/// </summary>
		public event EventHandler SelectedWeightChanged;

		/// <summary>
		/// Constructor
		/// </summary>
		public LineWeightPicker()
		{
			this.InitializeComponent();

			// Register for the events
			this.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(HandleMouseLeftButtonDown), true);
		}

		#region Public properties
		public int SelectedWeight
		{
			get { return (int)GetValue(SelectedWeightProperty); }
			set { SetValue(SelectedWeightProperty, value); }
		} 
		#endregion

		#region Event Handlers and supporting methods
		
		private void RadListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (e.AddedItems.Count > 0)
			{
				var selectedItemModel = e.AddedItems[0] as LinePickerItemViewModel;
				if (selectedItemModel != null)
				{
					// Value is unboxed straight to int, so each item's Value must be a boxed int.
					SelectedWeight = (int)selectedItemModel.Value;
				}
			}
		}

		private static void OnSelectedWeightPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			LineWeightPicker sender = d as LineWeightPicker;
			if (sender != null && e.OldValue != null)
			{
				sender.OnSelectedWeightChanged();
			}
		}

		protected virtual void OnSelectedWeightChanged()
		{
			if (SelectedWeightChanged != null)
			{
				SelectedWeightChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Registered with handled events included. ContainerFromElement maps the clicked element
		/// to its list box item, and the ParentSelector check rejects items owned by any other
		/// list. The event is raised only when that item's content is already selected.
		/// </summary>
		void HandleMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			var source = e.OriginalSource as DependencyObject;
			if (source == null)
				return;

			var pickerItem = ItemsControl.ContainerFromElement(this.listBox, source) as Telerik.Windows.Controls.RadListBoxItem;
			if (pickerItem == null)
				return;

			if (pickerItem.ParentSelector != this.listBox)
				return;

			if (listBox.SelectedItems.Contains(pickerItem.Content))
			{
				OnSelectedWeightChanged();
			}

		}

		#endregion
	}
}
