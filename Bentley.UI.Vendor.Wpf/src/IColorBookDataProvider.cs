using System.Collections.Generic;
using System.Collections.ObjectModel;
using Bentley.Helpers;

namespace Bentley.UI.Vendor.Wpf
{
    /// <summary>
    /// Interface definition for color book data provider.
    /// </summary>
    public interface IColorBookDataProvider
    {
        /// <summary>
        /// Returns the list of all color books.
        /// </summary>
        /// <returns>List of ColorBookViewModel objects</returns>
        ObservableCollection<ColorBookViewModel> GetBookCollection();

        /// <summary>
        /// Checks if the book list is dirty.
        /// </summary>
        bool ColorBookDataIsDirty { get; set; }
    }
}
