/*
 * Groups located, valued items into runs, called clusters, whose summed value stays within a limit
 * and which pass a caller-supplied test. Items are added under a category name. GenerateItems,
 * which needs Indexer set, computes each category's centroid, orders categories and items through
 * the IBucketIndexer's bucket numbers and comparisons, and flattens them into one ordered item
 * list. Process then walks that list: for each run it finds an upper end from the value total and
 * shrinks it with the constraint test, records the run as a Cluster, and finally links every item
 * to its cluster. RadialBucketIndexer numbers buckets by ring and angular sector around a centre
 * point.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireLix.Spatial.SqlServer
{
    public class GeneralAutoCluster<T>
    {
        private IBucketIndexer<T> dIndexer;
        private Action<int> dProgress;
        /// <summary>
        /// dCategories keeps categories in first-seen order until GenerateItems re-sorts them,
        /// while dCategoryLookup maps each name to the same Category object for FindCat.
        /// </summary>
        private List<Category> dCategories = new List<Category>();
        private Dictionary<String, Category> dCategoryLookup = new Dictionary<String, Category>();
        private List<Cluster> dClusters = new List<Cluster>();
        /// <summary>
        /// Only GenerateItems fills this, as the flattened, ordered list that Process indexes into;
        /// Add alone never puts items here.
        /// </summary>
        private List<Item> dItems = new List<Item>();

        // An Item is anything with a tag and a location, value and category
        public List<Category> Categories { get { return dCategories; } }
        public IBucketIndexer<T> Indexer
        {
            get { return dIndexer; }
            set { dIndexer = value; }
        }
        /// <summary>
        /// Categories, the name lookup and clusters are emptied, but dItems and the Indexer are
        /// left as they are.
        /// </summary>
        public void Clear()
        {
            dCategories.Clear();
            dCategoryLookup.Clear();
            dClusters.Clear();
        }
        /// <summary>
        /// Gives clusters consecutive numbers in list order and leaves start one past the last. For
        /// example, start = 5 with three clusters numbers them 5, 6 and 7 and sets start to 8.
        /// </summary>
        public void Renumber(ref int start)
        {
            foreach (Cluster c in dClusters)
            {
                c.Number = start;
                start++;
            }
        }
        public void Add(T tag, SPoint2D location, String category, double value)
        {
            // The category is found or created first so the item can be appended to it, which also
            // adds the item's value to the category total.
            Item t = new Item { Tag = tag, Location = location, Value = value, Category = FindCat(category) };
            t.Category.Add(t);
        }
        /// <summary>
        /// Lookup is by exact name, and an unknown name creates a new category appended to
        /// dCategories. A null name makes the Dictionary throw ArgumentNullException.
        /// </summary>
        private Category FindCat(String cn)
        {
            Category ret;
            if (dCategoryLookup.TryGetValue(cn, out ret))
            {
                return (ret);
            }
            Category n = new Category { CategoryName = cn };
            dCategoryLookup.Add(n.CategoryName, n);
            dCategories.Add(n);
            return (n);
        }

        public class Category
        {
            private double dValue;
            private SPoint2D dCentroid;
            private BoundingBox2D dBounds;
            private List<Item> dItems = new List<Item>();
            private int dIndex;
            private string dCat = "";

            public void Clear()
            {
                dValue = 0;
                dItems.Clear();
            }
            public List<Item> Items { get { return dItems; } }
            public double Value { get { return dValue; } set { dValue = value; } }
            public SPoint2D Centroid { get { return dCentroid; } set { dCentroid = value; } }
            public BoundingBox2D Bounds { get { return dBounds; } }
            /// <summary>
            /// Centroid is the plain mean of item locations and Bounds the box around them, both
            /// rebuilt from scratch on each call. The category needs at least one item, because the
            /// sums are divided by the item count.
            /// </summary>
            public void Compute()
            {
                dCentroid = new SPoint2D(0, 0);
                dBounds = BoundingBox2D.Null;
                dBounds.Empty = true;
                foreach (Item i in dItems)
                {
                    dCentroid += i.Location;
                    dBounds.UnionWithSPoint2D(i.Location);
                }
                dCentroid.X /= dItems.Count;
                dCentroid.Y /= dItems.Count;
            }
            public void Add(T tag, SPoint2D location, double value)
            {
                Add(new Item { Tag = tag, Location = location, Value = value });
            }
            /// <summary>
            /// Keeps Value as the running sum of item values but, unlike Cluster.Add, does not set
            /// the item's Cluster.
            /// </summary>
            public void Add(Item item)
            {
                dItems.Add(item);
                dValue += item.Value;
            }
            static int ValCompare(double v1, double v2)
            {
                if (v1 < v2)
                {
                    return (-1);
                }
                if (v1 == v2)
                {
                    return (0);
                }
                return (1);
            }
            public int Index
            {
                get { return dIndex; }
                set { dIndex = value; }
            }
            public String CategoryName { get { return dCat; } set { dCat = value; } }
        }
        public class Cluster
        {
            private double dValue;
            private List<Item> dItems = new List<Item>();
            private int dNumber;
            public void Clear()
            {
                dValue = 0;
                dItems.Clear();
            }
            public List<Item> Items { get { return dItems; } }
            public double Value { get { return dValue; } set { dValue = value; } }
            public void Add(T tag, SPoint2D location, double value)
            {
                Add(new Item { Tag = tag, Location = location, Value = value });
            }
            /// <summary>
            /// Sets the back reference so the item knows its cluster, then adds its value to the
            /// cluster total.
            /// </summary>
            public void Add(Item item)
            {
                dItems.Add(item);
                item.Cluster = this;
                dValue += item.Value;
            }
            static int ValCompare(double v1, double v2)
            {
                if (v1 < v2)
                {
                    return (-1);
                }
                if (v1 == v2)
                {
                    return (0);
                }
                return (1);
            }
            public int Number
            {
                get { return dNumber; }
                set { dNumber = value; }
            }
        }

        /// <summary>
        /// Returns the largest distance from the indexer's Center to any item in any category, or 0
        /// when there are none; Indexer must be set because Center is read from it.
        /// </summary>
        public double ComputeRadius()
        {
            double Max = 0;
            foreach (Category c in Categories)
            {
                foreach (Item i in c.Items)
                {
                    double d = (i.Location - dIndexer.Center).Length();
                    if (d > Max)
                    {
                        Max = d;
                    }
                }
            }
            return (Max);
        }
        public class Item
        {
            public T Tag;
            public double Value;
            public SPoint2D Location;
            public int Index;    // 2D Bucket index I dont know if this is useful for multi dimension indexers
            public Category Category;
            public Cluster Cluster;    // if not null --> the cluster to which this item is assigned
        }
        public List<Item> Items { get { return dItems; } }
        /// <summary>
        /// Must run after all Add calls and before Process, because Process reads only the list
        /// built here.
        /// </summary>
        public void GenerateItems()
        {
            if (dIndexer == null)
            {
                throw new SpatialVUException("Indexer not set in GeneralAutoCluster");
            }
            // Centroids come first because each category's bucket index, assigned next, is taken
            // from its centroid; the per-category sort after that is about dIndexer.Center.
            Categories.ForEach(x => x.Compute());
            // GenerateBuckets
            Categories.ForEach(c => c.Index = dIndexer.Index(c.Centroid));  // allocate the Bucket number for each cat. May be usefull if we need process categories with id locality.
            // sort the items in each category by their angle about the centre of all
            Categories.ForEach(c => dIndexer.Sort(c.Items, dIndexer.Center));
            // Categories are ordered by bucket number, with indexer.Compare breaking ties inside a
            // bucket, so the flattened list walks the categories bucket by bucket.
            Categories.Sort((c1, c2) => BucketCatCompare(c1, c2));
            // With a single category, its items are re-sorted by their own bucket and position,
            // replacing the angle order from the earlier step. With several categories, each keeps
            // its angle order and stays contiguous.
            if (Categories.Count == 1)                                      // special case only need to sort the items
            {
                Categories[0].Items.ForEach(c => c.Index = dIndexer.Index(c.Location));
                Categories[0].Items.Sort((c1, c2) => BucketItemCompare(c1, c2));
            }
            dItems.Clear();
            dClusters.Clear();
            // Items are joined in category order, and every Cluster link is cleared so Process
            // starts with no item assigned.
            Categories.ForEach(c => dItems.AddRange(c.Items));
            dItems.ForEach(i => i.Cluster = null);
        }
        private int BucketCatCompare(Category c1, Category c2)
        {
            if (c1.Index == c2.Index)
            {
                return (dIndexer.Compare(c1.Centroid, c2.Centroid));
            }
            return (c1.Index.CompareTo(c2.Index));
        }
        private int BucketItemCompare(Item c1, Item c2)
        {
            if (c1.Index == c2.Index)
            {
                return (dIndexer.Compare(c1.Location, c2.Location));
            }
            return (c1.Index.CompareTo(c2.Index));
        }
        /// <summary>
        /// Each pass takes the next run starting at j. HeaderBoundValue gives an upper end from the
        /// value limit, and PreferedStart shrinks it to the longest run the constraint accepts. The
        /// run becomes a Cluster whose Value is recomputed with Sum, because items are added to its
        /// list directly rather than through Cluster.Add.
        /// </summary>
        public int Process(double max, Func<IEnumerable<Item>, bool> constraint, int start = 0)                    // max is the maximum cluster value, constraint is a test called with the proposed cluster members, start ID to start sequence
        {
            int j = start;
            while (j < dItems.Count)
            {
                if (dProgress != null)
                {
                    // Reports the percentage of items handled since start; because j is below
                    // dItems.Count inside the loop, the divisor stays positive.
                    dProgress((j - start) * 100 / (dItems.Count - start));
                }
                int hbv = HeaderBoundValue(j, max);
                int k = PreferedStart(j, hbv, constraint);
                // k < j is PreferedStart's signal that even the single item at j failed the
                // constraint. Clusters found so far are linked to their items, and j, the first
                // unassigned index, is returned.
                if (k < j)                              // This happens when there are so many points that are
                {                                       // two far apart that meet the criteria, that there
                    // are so many clusters it adds up to < min, this is not a
                    // desireable condition, we want to give up
                    dClusters.ForEach(d => d.Items.ForEach(i => i.Cluster = d));
                    return (j);
                }
                Cluster c = new Cluster();
                c.Items.AddRange(dItems.Skip(j).Take(k - j + 1));
                c.Value = c.Items.Sum(x => x.Value);
                dClusters.Add(c);
                j = k + 1;                                 // take next run into new cluster
            }
            // Item Cluster links are set only here or at the early return, so during the loop
            // every item still has a null Cluster. Reaching this point means every item was
            // clustered, and the item count is returned.
            dClusters.ForEach(d => d.Items.ForEach(c => c.Cluster = d));
            return (dItems.Count());
        }
        public Action<int> Progress
        {
            get { return dProgress; }
            set { dProgress = value; }
        }
        public List<Cluster> Clusters { get { return dClusters; } }
        /// <summary>
        /// The first loop tests the run from PrevEnd through j, starting at the bound, and halves
        /// the distance to PrevEnd until a run passes; if even the run holding only PrevEnd fails,
        /// it returns PrevEnd - 1. The second loop binary-searches between the passing end j and
        /// the failing end BoundedValue for the last passing end. For example, with PrevEnd = 0,
        /// bound 8 failing and 4 passing, it tests 6 and then 5 or 7. If the bound passes at once,
        /// mid equals j and the bound itself is returned.
        /// </summary>
        int PreferedStart(int PrevEnd, int BoundedValue, Func<IEnumerable<Item>, bool> tester)
        {
            int j = BoundedValue;
            while (true)
            {
                if (tester(Enumerable.Take(Enumerable.Skip(dItems, PrevEnd), j - PrevEnd + 1)))
                {
                    break;
                }
                if (j == PrevEnd) // we gained none on the way down
                {
                    return (PrevEnd - 1);
                }
                j = (PrevEnd + j) / 2;
            }
            // binary search for the point just before test failed (and its most efficient too)
            while (true)
            {
                int mid = (j + BoundedValue) / 2;
                if (mid == j)
                {
                    return (j);
                }
                if (tester(Enumerable.Take(Enumerable.Skip(dItems, PrevEnd), mid - PrevEnd + 1)))
                {
                    j = mid;
                }
                else
                {
                    BoundedValue = mid;
                }
            }
        }
        /// <summary>
        /// Adds item values from PrevEnd until one would push the total over Max, and returns that
        /// item's index, so the bound includes the overflowing item. For example, values 3, 4 and 5
        /// with Max 8 give totals 3, 7 and then 12 &gt; 8, returning the index of the 5. If the
        /// list runs out first, the last index is returned; an item that alone exceeds Max returns
        /// PrevEnd.
        /// </summary>
        int HeaderBoundValue(int PrevEnd, double Max)
        {
            double runningTotal = 0;
            while (PrevEnd < dItems.Count)
            {
                double t = runningTotal + dItems[PrevEnd].Value;
                if (t > Max)
                {
                    return (PrevEnd);
                }
                runningTotal = t;
                PrevEnd++;
            }
            return (PrevEnd - 1);
        }

        /// <summary>
        /// Buckets are numbered ring by ring outward from Center and, within a ring, by angular
        /// sector, so every bucket number of ring r comes after all those of the rings inside it.
        /// </summary>
        public class RadialBucketIndexer : IBucketIndexer<T>
        {
            private SPoint2D dCenter;
            private List<Gap> dGaps = new List<Gap>();

            public class Gap
            {
                private double dSize;
                private int dCount;
                public double Size { get { return dSize; } set { dSize = value; } }
                public int Count { get { return dCount; } set { dCount = value; } }
            }
            public IList<Gap> Gaps { get { return dGaps; } }
            public SPoint2D Center
            {
                get { return dCenter; } set { dCenter = value; }
            }
            /// <summary>
            /// Walks the rings adding their widths and returns the first ring whose outer edge lies
            /// beyond dist. A distance past all rings falls into the last ring, so at least one gap
            /// must exist.
            /// </summary>
            Gap GapOf(double dist)
            {
                double total = 0;
                foreach (Gap g in dGaps)
                {
                    total += g.Size;
                    if (dist < total)
                    {
                        return (g);
                    }
                }
                return (dGaps[dGaps.Count - 1]);
            }
            /// <summary>
            /// Counts the sectors of every ring inside g, which gives the first bucket number of g.
            /// </summary>
            int IndexSum(Gap g)
            {
                int total = 0;
                foreach (Gap tg in dGaps)
                {
                    if (tg == g)
                    {
                        break;
                    }
                    total += tg.Count;
                }
                return (total);
            }
            /// <summary>
            /// Negative azimuths are shifted into 0..2π before the sector is chosen. For example,
            /// with CreateGaps(30, 3, 4) the rings are 10 wide and have 4, 12 and 20 sectors. A
            /// point 15 from Center at azimuth π lies in ring 1, whose numbers start at 4, and
            /// floor(π / 2π × 12) = 6, giving bucket 10.
            /// </summary>
            public int Index(SPoint2D point)
            {
                point -= Center;
                var angle = point.Azimuth();
                if (angle < 0)
                {
                    angle = 2 * Math.PI + angle;
                }
                double length = point.Length();
                var found = GapOf(length);
                int sum = IndexSum(found);
                int angleI = (int)Math.Floor(angle / Math.PI / 2 * found.Count);
                return (sum + angleI);
            }
            public void Sort(List<Item> lst, SPoint2D centroid)
            {
                double angle = (centroid - Center).Azimuth();
                // Subtracting the same angle from every item keeps the order of their raw
                // azimuths, so the list ends up ordered by azimuth about Center; unlike Index and
                // Compare, no shift into 0..2π is applied here.
                lst.Sort((p1, p2) => (AngleRelative(p1, angle).CompareTo(AngleRelative(p2, angle))));
            }
            double AngleRelative(Item p, double angle)
            {
                return ((p.Location - Center).Azimuth() - angle);
            }
            /// <summary>
            /// Orders points by azimuth normalized to 0..2π and, for equal azimuths, by distance
            /// from Center, nearer first.
            /// </summary>
            public int Compare(SPoint2D p1, SPoint2D p2)
            {
                p1 -= Center;
                p2 -= Center;
                double a1 = p1.Azimuth();
                double a2 = p2.Azimuth();
                if (a1 < 0)
                {
                    a1 += 2 * Math.PI;
                }
                if (a2 < 0)
                {
                    a2 += 2 * Math.PI;
                }
                int r = (a1.CompareTo(a2));
                if (r == 0)
                {
                    r = p1.Length().CompareTo(p2.Length());
                }
                return (r);
            }
            /// <summary>
            /// Rings have equal width, maxRadius / numRings, and ring r gets (2r + 1) ×
            /// numInnerSectors sectors. This matches ring area, which grows as (r + 1)² − r² = 2r +
            /// 1 times the inner disc, so all sectors are about equal in area. numRings must be at
            /// least 1 for Gaps[0] to exist.
            /// </summary>
            public void CreateGaps(double maxRadius, int numRings, int numInnerSectors)
            {
                double riSize = (maxRadius) / numRings;
                Gaps.Clear();
                for (int r = 0; r < numRings; r++)
                {
                    Gaps.Add(new Gap { Size = riSize });
                }
                Gaps[0].Count = numInnerSectors;
                for (int r = 1; r < numRings; r++)
                {
                    Gaps[r].Count = (r * 2 + 1) * numInnerSectors;
                }
            }
        }
    }
}
