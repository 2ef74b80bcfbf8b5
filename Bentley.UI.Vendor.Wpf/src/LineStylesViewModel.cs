/*
 * Backs a line style picker with two CollectionViewSources, built-in and custom, that share one
 * text filter, plus a selected style and a recent-styles collection built with 3. Setting
 * FilterText refreshes both views. Lookup by value searches the filtered views, built-in first.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Globalization;
using Bentley.Helpers;

namespace Bentley.UI.Vendor.Wpf
{
	public class LineStylesViewModel : Bentley.UI.Mvvm.ObservableObject
	{
		private System.Windows.Data.CollectionViewSource	m_stylesBuiltIn;
		private System.Windows.Data.CollectionViewSource	m_stylesCustom;
		protected LinePickerItemViewModel					m_selectedStyle;
		private RecentObservableCollection<LinePickerItemViewModel> m_stylesRecent;

		private string m_filterText = string.Empty;

		public LineStylesViewModel()
		{
			m_stylesBuiltIn = new System.Windows.Data.CollectionViewSource();
			// One handler serves both sources, so the filter text hides built-in and custom styles
			// the same way.
			m_stylesBuiltIn.Filter += new FilterEventHandler(Filter);
			m_stylesCustom = new System.Windows.Data.CollectionViewSource();
			m_stylesCustom.Filter += new FilterEventHandler(Filter);
			m_stylesRecent = new RecentObservableCollection<LinePickerItemViewModel>(3);
		}

		public LinePickerItemViewModel SelectedStyle 
		{
			get  { return m_selectedStyle; }
			set 
			{
				// Change notification is raised only when a different reference is assigned.
				if (m_selectedStyle != value)
				{
					m_selectedStyle = value;
					NotifyOfPropertyChange(() => SelectedStyle);
				}
			}
		}

		public string FilterText
		{
			get { return m_filterText; }
			set
			{
				// Every assignment refreshes both views, even for unchanged text; View stays null
				// until a Source is set, so both sources need one before the filter text is set.
				m_filterText = value;
				NotifyOfPropertyChange(() => FilterText);
				BuiltInStyles.View.Refresh();
				CustomStyles.View.Refresh();
			}
		}

		public System.Windows.Data.CollectionViewSource BuiltInStyles
		{
			get { return m_stylesBuiltIn; }
			// A replacement source does not get the Filter handler attached by the constructor.
			set { m_stylesBuiltIn = value; }
		}

		public System.Windows.Data.CollectionViewSource CustomStyles
		{
			get { return m_stylesCustom; }
			set { m_stylesCustom = value; }
		}

		public RecentObservableCollection<LinePickerItemViewModel> RecentStyles
		{
			get { return m_stylesRecent; }
		}

		private void Filter(object sender, FilterEventArgs e)
		{
			e.Accepted = Filter(e.Item);
		}

		/// <summary>
		/// Case-insensitive substring match under the current UI culture, so "dash" accepts
		/// "DASHED", and an empty filter accepts every item; anything that is not a
		/// LinePickerItemViewModel is rejected.
		/// </summary>
		private bool Filter(object item)
		{
			var lineItem = item as LinePickerItemViewModel;
			return (lineItem != null) && lineItem.Name.ToLower(CultureInfo.CurrentUICulture).Contains(FilterText.ToLower(CultureInfo.CurrentUICulture));
		}

		/// <summary>
		/// Returns the first item whose string Value equals value under a case-sensitive
		/// current-culture comparison, or null; items hidden by FilterText are not found.
		/// </summary>
		public LinePickerItemViewModel LinePickerItemViewModelFromValue(string value)
		{
			foreach (LinePickerItemViewModel lineStyle in m_stylesBuiltIn.View)
			{
				var name = lineStyle.Value as string;
				if (name != null && string.Compare(name, value, StringComparison.CurrentCulture) == 0)
				{
					return lineStyle;
				}
			}

			foreach (LinePickerItemViewModel lineStyle in m_stylesCustom.View)
			{
				var name = lineStyle.Value as string;
				if (name != null && string.Compare(name, value, StringComparison.CurrentCulture) == 0)
				{
					return lineStyle;
				}
			}

			return null;
		}
	}
}
