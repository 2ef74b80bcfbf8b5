using System;

namespace Bentley.UI.Vendor.Wpf
{
    /// <summary>
    /// Enum holding possible colormodes in color palette.
    /// </summary>
    public enum ColorMode
    {
        /// <summary>
        /// Regular color table of the current design file.
        /// </summary>
        Table = 0,

        /// <summary>
        /// Color editor for the current color selected in the colormap tab.
        /// </summary>
        Editor = 1,

        /// <summary>
        /// Color books.
        /// </summary>
        Book = 2,

        /// <summary>
        /// Color gradient.
        /// </summary>
        Gradient = 3,
    }
}
