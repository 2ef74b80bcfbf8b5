using System.Collections.ObjectModel;
using Bentley.UI.Drawing;

namespace Bentley.UI.Vendor.Wpf
{
    /// <summary>
    /// Generic view model interface for the color picker.
    /// </summary>
    public interface IColorPickerViewModel
    {
        /// <summary>
        /// Color index of the background onto which the index colors are drawn.
        /// This is used to decide which the best color to draw the no-color cross on index colors.
        /// </summary>
        byte BackgroundColorIndex { get; }

        /// <summary>
        /// Color that when selected signifies 'By level' color assignment.
        /// </summary>
        DgnColor ByLevelColor { get; }

        /// <summary>
        /// Collection of index colors.
        /// </summary>
        ObservableCollection<DgnColor> IndexColors { get; }

        /// <summary>
        /// Provider for color books.
        /// </summary>
        IColorBookDataProvider ColorBookDataProvider { get; }
    }
}
