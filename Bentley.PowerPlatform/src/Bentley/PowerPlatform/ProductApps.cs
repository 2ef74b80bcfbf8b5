/*
 * Keeps a process-wide list of application IDs and answers whether a given ID is in it. Callers
 * add entries through InnerList. On the first query the list is sorted once, and each query then
 * binary-searches it by ID. Finding an entry is the only test IsApplicationVerified applies.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


namespace Bentley.PowerPlatform
{
    /// <summary>
    /// Identity and ordering both depend only on applicationId.
    /// </summary>
    public struct ProductApp : IEquatable<ProductApp>, IComparable<ProductApp>
    {
        public int applicationId;

        internal ProductApp(int applicationIdArg)
        {
            this.applicationId     = applicationIdArg;
        }

        public bool Equals(ProductApp other)
        {
            return (this.applicationId == other.applicationId);
        }

        public int CompareTo(ProductApp other)
        {
            int first = this.applicationId;
            int second = other.applicationId;
            if (first == second)
            {
                return 0;
            }

            int result = -1;
            // Comparing instead of subtracting avoids int overflow, as in int.MinValue minus 1.
            // For example, 3 against 7 gives -1 and 7 against 3 gives 1.
            if (first >= second)
                result = -result;

            return result;
        }
    }

    public static class ProductApps
    {
        private static List<ProductApp> s_InnerList;
        private static bool IsSorted { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }

        /// <summary>
        /// The list is created on first access. Entries added after the first lookup are not
        /// re-sorted, because IsSorted is never cleared in this class.
        /// </summary>
        public static List<ProductApp> InnerList
        {
            get
            {
                if (null == s_InnerList)
                {
                    s_InnerList = new List<ProductApp>();
                }

                return s_InnerList;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private static bool LookupApplication(out ProductApp applicationArg, int applicationId)
        {
            if (!IsSorted)
            {
                InnerList.Sort();
                IsSorted = true;
            }

            // Assigning the struct's only field makes the local definitely assigned without
            // calling a constructor.
            ProductApp lookupRecord;
            lookupRecord.applicationId     = applicationId;
            int indexOfLongest = InnerList.BinarySearch(lookupRecord);
            if (0 > indexOfLongest)
            {
                applicationArg = new ProductApp();
                return false;
            }

            applicationArg = InnerList[indexOfLongest];
            return true;
        }
        
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsApplicationVerified(int applicationId)
        {
            ProductApp productApp;
            // With duplicate IDs, any matching index counts as found.
            bool foundApplication = LookupApplication(out productApp, applicationId);
            return foundApplication;
        }
    }
}
