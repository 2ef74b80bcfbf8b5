/*
 * Contract for mapping points to bucket indices around a settable centre, and for ordering cluster
 * items and points.
 */
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer {
public interface IBucketIndexer<T> {
    int Index(SPoint2D pt);

    void Sort(List<GeneralAutoCluster<T>.Item> lst, SPoint2D centroid);

    SPoint2D Center { get; set; }

    int Compare(SPoint2D p1, SPoint2D p2);
}
}
