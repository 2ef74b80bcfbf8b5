namespace BrireLix.Spatial.SqlServer
{
    public static partial class JoinProcedures
    {
        /// <summary>
        /// A geometry filed in an Octree by the join procedures with its row index: gji() is the
        /// geometry, bru() the row index, and brv()/bru(g) read and set what is left of it (or, in the
        /// distance join, the geometry it was matched to; null while unmatched).
        /// </summary>
        private sealed class IndexedGeometry
        {
            readonly Geometry geometry;
            readonly int index;
            Geometry remainder;

            public IndexedGeometry(Geometry geometry, int index)
            {
                this.geometry = geometry;
                this.index = index;
            }

            public Geometry gji() { return geometry; }
            public int bru() { return index; }
            public void bru(Geometry g) { remainder = g; }
            public Geometry brv() { return remainder; }
        }

        private sealed partial class IntersectionCache
        {
            bool rightDone;

            /// <summary>
            /// Joins the next left entry as the uncached intersection join does, and once the left
            /// entries are used up, adds the right remainders and unmatched right geometries.
            /// </summary>
            void FillPending()
            {
                while (pending.Count == 0 && leftPosition < LeftEntries.Count)
                {
                    LeftEntry left = LeftEntries[leftPosition++];
                    Geometry leftRemainder = null;
                    bool hasIntersections = false;
                    foreach (GeometryIndexer<string>.TaggedGeometry right in Index.TouchingBounds(left.Shape.Bounds()))
                    {
                        Geometry ing = left.Shape.Intersection(right.Geometry);
                        if (ing.IsEmpty() == 1)
                            continue;
                        hasIntersections = true;
                        pending.Add(new IntersectionItem { Geometry = ing, LeftID = left.Key, RightID = right.Tag });
                        if (LeftRemainders)
                            leftRemainder = (leftRemainder ?? left.Shape.Clone()).Difference(ing);
                        if (RightRemainders)
                            right.Remainder = (right.Remainder ?? right.Geometry.Clone()).Difference(ing);
                    }
                    if (LeftRemainders && leftRemainder != null && leftRemainder.IsEmpty() == 0)
                        pending.Add(new IntersectionItem { Geometry = leftRemainder, LeftID = left.Key });
                    if (!hasIntersections & FullLeft)
                        pending.Add(new IntersectionItem { Geometry = left.Shape, LeftID = left.Key });
                }
                if (pending.Count > 0 || rightDone || leftPosition < LeftEntries.Count)
                    return;
                rightDone = true;
                if (!(RightRemainders | FullRight))
                    return;
                foreach (GeometryIndexer<string>.TaggedGeometry right in Index.TaggedGeometries)
                {
                    if (RightRemainders && right.Remainder != null && right.Remainder.IsEmpty() == 0)
                        pending.Add(new IntersectionItem { Geometry = right.Remainder, RightID = right.Tag });
                    if (right.Remainder == null & FullRight)
                        pending.Add(new IntersectionItem { Geometry = right.Geometry, RightID = right.Tag });
                }
            }
        }
    }
}
