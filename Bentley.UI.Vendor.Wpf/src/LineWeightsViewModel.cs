/*
 * Holds a CollectionViewSource of line weights and the selected weight, notifying on every set,
 * even when unchanged.
 */
using System.Windows.Data;

namespace Bentley.UI.Vendor.Wpf
{
	public class LineWeightsViewModel : Bentley.UI.Mvvm.ObservableObject
	{
		private System.Windows.Data.CollectionViewSource m_lineWeights;
		private LinePickerItemViewModel m_selectedWeight;


		public LineWeightsViewModel()
		{
			m_lineWeights = new System.Windows.Data.CollectionViewSource();
		}

		public CollectionViewSource LineWeights
		{
			get { return m_lineWeights; }
			set { m_lineWeights = value; }
		}
		public LinePickerItemViewModel SelectedWeight
		{
			get { return m_selectedWeight; }
			set
			{
				m_selectedWeight = value;
				NotifyOfPropertyChange(() => SelectedWeight);
			}
		}
		/// <summary>
		/// Returns the first weight in the view whose Value, unboxed as int, equals value, or null;
		/// a Value that is not a boxed int throws InvalidCastException.
		/// </summary>
		public LinePickerItemViewModel GetViewModelFromValue(int value)
		{
			foreach (LinePickerItemViewModel weight in m_lineWeights.View)
			{
				if ((int)weight.Value == value)
					return weight;
			}

			return null;
		}
	}
}
