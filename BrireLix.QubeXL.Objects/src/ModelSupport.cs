using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireLix.QubeXL.Objects
{
    public partial class RowSet
    {
        /// <summary>The column type that a mapped source column gets when the map names none.</summary>
        public static readonly Type SystemType = typeof(string);

        /// <summary>The rows of the set.</summary>
        public IEnumerable<Row> Rows => this;

        /// <summary>The set's first selected column (else the table's first column).</summary>
        public string Column => ColumnSelectors?.Keys.FirstOrDefault() ?? Table.Columns[0].Name;
    }

    public partial class Model
    {
        /// <summary>First string of a model file.</summary>
        public const string BinaryMagic = "QubeXL Model";
    }

    /// <summary>The Source a calculated column carries.</summary>
    public static class ColumnSourceEnum
    {
        public const string Calculate = "Calculate";
    }

    public partial class SecurityDescriptor
    {
        /// <summary>The owner's account name (its SID when it does not resolve).</summary>
        public string OwnerName => ACL.NameOf(Owner);
    }

    public partial class ACL
    {
        /// <summary>The account name of the entry.</summary>
        public string PrincipalName => NameOf(_aclSID);

        internal static string NameOf(System.Security.Principal.SecurityIdentifier sid)
        {
            try
            {
                return sid.Translate(typeof(System.Security.Principal.NTAccount)).Value;
            }
            catch (Exception)
            {
                return sid?.Value ?? string.Empty;
            }
        }
    }

    /// <summary>Comparisons of cell values of any comparable type.</summary>
    public static class ValueComparisons
    {
        public static bool IsGreaterThanOrEqual(this object value, object other) => Compare(value, other) >= 0;

        public static bool IsLessThanOrEqual(this object value, object other) => Compare(value, other) <= 0;

        private static int Compare(object value, object other)
        {
            if (value is IConvertible && other is IConvertible && !(value is string) && !(other is string) && !(value is DateTime))
                return Convert.ToDouble(value).CompareTo(Convert.ToDouble(other));
            return ((IComparable)value).CompareTo(other);
        }
    }
}
