/*
 * Returns the row numbers stored in the index for one value: a non-null value is first converted
 * to the parent column's actual data type so it matches the stored keys, and null yields the rows
 * recorded as missing.
 */
using System.Collections.Generic;


namespace BrireLix.QubeXL.Objects
{
    public partial class ColumnIndex
    {
        public IEnumerable<int> SelectRows(string op, object value)
        {
            if (value != null)
            {
                value = ConvertForIndex(value, Parent.ActualDataType);
                HashSet<int> set;
                if (_valuesLookup.TryGetValue(value, out set))
                {
                    foreach (var item in set)
                    {
                        yield return item;
                    }
                }
            }
            else
            {
                foreach (var item in _missingValuesLookup)
                {
                    yield return item;
                }
            }
        }
    }
}
