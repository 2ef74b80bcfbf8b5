/*
 * Holds a named color book as an ObservableCollection of DgnColor and exposes it through a
 * CollectionViewSource for binding. Assigning BookEntryCollection raises its change notification
 * and then points the view source at the new collection. ToString returns the name.
 */
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows.Data;
using Bentley.UI.Drawing;
using Bentley.UI.Mvvm;

namespace Bentley.UI.Vendor.Wpf
{
	public class ColorBookViewModel : ViewModelBase
	{
		private string m_name;
		private ObservableCollection<DgnColor> m_bookEntryCollection;
		/// <summary>
		/// Created by the constructor, so the BookEntryCollection setter can assign Source without
		/// a null check unless Entries is later set to null.
		/// </summary>
		private CollectionViewSource m_collectionViewSource;

		public ColorBookViewModel()
		{
			m_collectionViewSource = new CollectionViewSource();
		}

		public CollectionViewSource Entries
		{
			get { return m_collectionViewSource; }
            // Replacing the view source does not copy the current collection into it; Source is
            // set only when BookEntryCollection is later assigned a different reference.
            set
            {
                if (m_collectionViewSource != value)
                {
                    m_collectionViewSource = value;
                    OnPropertyChanged(() => Entries);
                }
            }
		}

		public ObservableCollection<DgnColor> BookEntryCollection
		{
			get { return m_bookEntryCollection; }
            set
            {
                if (m_bookEntryCollection != value)
                {
                    m_bookEntryCollection = value;
                    OnPropertyChanged(() => BookEntryCollection);
                    Entries.Source = m_bookEntryCollection;
                }
            }
		}

		public string Name
		{
			get { return m_name; }
            set
            {
                if (m_name != value)
                {
                    m_name = value;
                    OnPropertyChanged(() => Name);
                }
            }
		}

        public override string ToString()
        {
            return m_name;
        }
	}
}
