/*
 * Maps 2D points to integer bucket indexes around a settable center, and compares points and sorts
 * cluster items against a centroid.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.Spatial
{
    public interface IBucketIndexer<T>
    {
        int Index(SPoint2D pt);
        void Sort(List<GeneralAutoCluster<T>.Item> lst, SPoint2D centroid);
        SPoint2D Center { get; set; }
        int Compare(SPoint2D p1, SPoint2D p2);
    }
}
