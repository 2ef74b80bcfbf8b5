namespace Veldevik.Common.TypeScript.Native
{
    internal static class HashCodeHelper
    {
        /// <summary>
        /// Combines the hash codes of the values (null counts as 0), in order.
        /// </summary>
        public static int CombineHashCodesForObjects(params object[] values)
        {
            unchecked
            {
                int hash = 17;
                foreach (var value in values)
                {
                    hash = hash * 31 + (value == null ? 0 : value.GetHashCode());
                }

                return hash;
            }
        }
    }
}
