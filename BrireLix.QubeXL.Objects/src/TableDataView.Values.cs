using System;
using System.Globalization;

namespace BrireLix.QubeXL.Objects
{
    public partial class TableDataView
    {
        public partial class TableDataViewCursor
        {
            /// <summary>
            /// A cell value as the type the schema gives its column (MapMLType): numbers as Single,
            /// text as ReadOnlyMemory&lt;char&gt;; a missing number is NaN.
            /// </summary>
            private static TValue ToSchemaType<TValue>(object value)
            {
                if (typeof(TValue) == typeof(ReadOnlyMemory<char>))
                    return (TValue)(object)Convert.ToString(value, CultureInfo.InvariantCulture).AsMemory();
                if (value == null || value is DBNull)
                    return typeof(TValue) == typeof(float) ? (TValue)(object)float.NaN : default(TValue);
                return (TValue)Convert.ChangeType(value, typeof(TValue), CultureInfo.InvariantCulture);
            }
        }
    }
}
