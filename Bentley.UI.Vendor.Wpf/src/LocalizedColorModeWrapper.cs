/*
 * Holds a ColorMode as an int, so wrappers compare and hash by that value alone. ToString returns
 * the mode's localized resource name, so a list shows it by that name.
 */
using Telerik.Windows.Controls.ColorEditor;
using Bentley.UI.Vendor.Wpf.Properties;

namespace Bentley.UI.Vendor.Wpf
{
    /// <summary>
    ///  Wraps a color editor color mode so that it is shown by its localized name.
    /// </summary>
    public sealed class LocalizedColorModeWrapper
        {
        /// <summary>
        /// Enum wrapper value
        /// </summary>
        public int EnumValue { get; set; }

        /// <summary>
        /// Equal only to another wrapper that holds the same EnumValue.
        /// </summary>
        public override bool Equals(object obj)
            {
            if (obj == null)
                return false;
            LocalizedColorModeWrapper currObj = obj as LocalizedColorModeWrapper;
            if (currObj == null)
                return false;
            return EnumValue == currObj.EnumValue;
            }

        /// <summary>
        /// Hashing the same int as Equals keeps equal wrappers in the same hash bucket.
        /// </summary>
        public override int GetHashCode()
            {
            return EnumValue.GetHashCode();
            }

        public override string ToString()
            {
            ColorMode modeType = (ColorMode)EnumValue;
            string strEnumValue = "";
            // Any value outside the four listed modes yields an empty string.
            switch (modeType)
                {
                case ColorMode.CMYK:
                    strEnumValue = Resources.ColorEditor_CMYK;
                    break;
                case ColorMode.HLS:
                    strEnumValue = Resources.ColorEditor_HLS;
                    break;
                case ColorMode.HSV:
                    strEnumValue = Resources.ColorEditor_HSV;
                    break;
                case ColorMode.RGB:
                    strEnumValue = Resources.ColorEditor_RGB;
                    break;
                }
            return strEnumValue;
            }
        }
}
