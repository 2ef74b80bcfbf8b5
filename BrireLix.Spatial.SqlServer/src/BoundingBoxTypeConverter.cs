/*
 * Converts BoundingBox values to and from strings for designers and property grids. Text is parsed
 * by BoundingBox.Parse, and values are turned back into text by calling their own ToString.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace BrireLix.Spatial.SqlServer
{
    public class BoundingBoxTypeConverter :
      TypeConverter
    {
        public BoundingBoxTypeConverter() { }
        #region From
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // A null source gives a box flagged Empty rather than null, while a value that is
            // neither null nor a string gives null.
            if (value == null)
            {
                return new BoundingBox() { Empty = true };
            }
            string s = value as string;
            if (s != null)
            {
                return BoundingBox.Parse(s);
            }
            return null;
        }
        #endregion
        #region To
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // A null value stays null instead of being formatted as an empty box.
                if (value == null)
                {
                    return null;
                }
                return value.ToString();
            }
            return new BoundingBox() { Empty = true };
        }
        #endregion
    }
}
