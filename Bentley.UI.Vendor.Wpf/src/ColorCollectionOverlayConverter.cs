using Bentley.UI.Drawing;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Telerik.Windows.Controls;

namespace Bentley.UI.Vendor.Wpf
{
    /// <summary>
    /// Determines what index label is displayed.  "B" for background index (maximum index). Defaults to color index otherwise.
    /// </summary>
    public class ColorCollectionOverlayConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        /// <summary>
        /// Converts to display text: B  for background color
        /// 0-9 for colors 
        /// Remaining colors in the collection are entired in blank else
        /// </summary>
        /// <remarks>
        /// Converts an object that's bound to each button in the color pallette list
        /// -inputs: values[0] - System.Boolean  - IsDefaultColor property of RadColorPaletteViewItem.  Indicates whether current button is currently selected in color pallette
        ///          values[1] - System.Boolean  - IsMouseOver property of RadColorPaletteViewItem.       Indicates whether mouse is over current button
        ///          values[2] - ObservableCollection<DgnColor> - Collection of colors sorted by index
        ///          values[3] - DgnColor - Current color that this button in the pallette list is bound to
        ///          values[4] - RadColorPaletteViewItem - Currently bound items object. Passed as a parameter so that will be saved as an index to pallete view item control
        ///          values[5] - ColorIndexSelector - Control that holds the palette items
        ///-output: display text for the currently bound RadColorPaletteViewItem
        /// </remarks>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Check that first input is a valid bool
            if (!(values[0] is bool))
                return String.Empty;
            if (!(values[1] is bool))
                return String.Empty;
            if (!(values[3] is DgnColor))
                return String.Empty;

            // values[2] must be an ObservableCollection<DgnColor>; any other type, including null,
            // shows no label.
            ObservableCollection<DgnColor> colors;
            if (values[2] is ObservableCollection<DgnColor>)
                colors = (ObservableCollection<DgnColor>)values[2];
            else
                return String.Empty;


            bool isDefaultIndex = (bool)values[0];
            bool isMouseOver = (bool)values[1];
            DgnColor currentColor = (DgnColor)values[3];
            if (colors == null || currentColor == null)
                return String.Empty;

            int colorIndex = currentColor.ColorIndex;
            string display = String.Empty;

            // values[4] and values[5] are cast without checks. The binding must always supply a
            // RadColorPaletteViewItem and a ColorIndexSelector.
            ColorIndexSelector myContext = (ColorIndexSelector)values[5];
            RadColorPaletteViewItem currentPaletteViewItem = (RadColorPaletteViewItem)values[4];
            if (colorIndex >= 0 && colorIndex < 256)
            {
                // Pads with nulls to 256 entries so that the indexed store below never goes out of
                // range.
                while (myContext.PaletteItems.Count < 256)
                    myContext.PaletteItems.Add(null);

                myContext.PaletteItems[colorIndex] = currentPaletteViewItem;
                // Once the item for index 255 is registered, the selector's initial selection is
                // reset.
                if (colorIndex == 255)
                    myContext.ResetInitialColorSelection();
            }

            // The last index of the collection is labelled "B". With 256 colors, that index is
            // 255.
            if (colorIndex == colors.Count - 1)
                display = "B";
            else
            {

                display = colorIndex.ToString(CultureInfo.CurrentCulture);

                //Add extra spacing to line up indices if the size of the collection > 10
                int totalSize = colors.Count.ToString(CultureInfo.CurrentCulture).Length;
                int currSize = display.Length;
                while (currSize < totalSize)
                {
                    display = ' ' + display + ' ';
                    currSize++;
                }

                // Only the selected or hovered item shows its index. All others get a fixed run of
                // eight spaces.
                if (!isDefaultIndex && !isMouseOver)
                {
                    display = "        ";
                }
            }
            return display;
        }

        /// <summary>
        /// Not implemented. 
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetTypes"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // This converter is one-way only.
            throw new NotImplementedException();
        }
        #endregion
    }
}
