using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BrireLix.Spatial.RoutingDB.QVRW
{
    /// <summary>
    /// Implements a clustering strategy for radially arranged points.
    /// </summary>
    public class RadialAutoCluster : IAutoCluster
    {
        #region Members

        /// <summary>
        /// The problem description.
        /// </summary>
        private QvrwProblem _Problem;

        /// <summary>
        /// The name of the column to store the cluster in.
        /// </summary>
        private string _ClusterColumn;

        /// <summary>
        /// The name of the column containing the categories.
        /// </summary>
        private string _CategoryColumn;

        /// <summary>
        /// The name of the pool to use.
        /// </summary>
        private string _Pool;

        /// <summary>
        /// The vehicles in the pool.
        /// </summary>
        private QvrwProblem.Subset _PoolSet;

        /// <summary>
        /// The point around which the clustering will center.
        /// </summary>
        private SPoint2D _Center;

        /// <summary>
        /// Shared clustering engine; Load clears and refills it, so one instance holds only the
        /// most recent point set.
        /// </summary>
        private GeneralAutoCluster<DataRow> _AutoCluster = new GeneralAutoCluster<DataRow>();
        #endregion

        #region Interface

        /// <summary>
        /// The number of rings used to divide the area into clusters
        /// </summary>
        private int _NumRings = 1;

        /// <summary>
        /// The number of sectors used to divide the area into clusters
        /// </summary>
        private int _NumSectors = 1;

        /// <summary>
        /// Performs clustering.
        /// </summary>
        /// <param name="set">A subset of input points.</param>
        /// <returns></returns>
        public QvrwProblem.Subset Process(QvrwProblem.Subset set)
        {
            // Progress is optional; every report goes through the null-conditional call so an
            // unset handler is simply skipped.
            Progress?.Invoke("Radial clustering", 0);

            // Load must run before the indexer is built, because ComputeRadius works from the
            // items that Load adds.
            Load(set);

            // The pool subset is resolved once here and reused by every feasibility test below.
            _PoolSet = _Problem.GetPoolSet(_Pool);

            double TotalCapacity = _Problem.GetTotalCapacity(_PoolSet);

            // The radial indexer splits the area into NumRings by NumSectors buckets around
            // Center, so 2 rings and 4 sectors give up to 8 buckets.
            var Indexer = new GeneralAutoCluster<DataRow>.RadialBucketIndexer();
            Indexer.Center = Center;
            _AutoCluster.Indexer = Indexer;
            // The radius is computed after the items are loaded, so the outermost ring reaches the
            // farthest point from Center.
            Indexer.CreateGaps(_AutoCluster.ComputeRadius(), NumRings, NumSectors);
            _AutoCluster.Progress = (pct) =>
            {
                // The scale by 100 then divide by 100 leaves pct unchanged, apart from the cast
                // that truncates it to an int.
                Progress?.Invoke("Generating Clusters", (int)((pct / 100F) * 100F));
            };

            Progress?.Invoke("Generating Item Summaries", 0);
            _AutoCluster.GenerateItems();
            // A candidate cluster is kept only when the callback returns true, meaning the pool
            // could produce at least one route for its points.
            _AutoCluster.Process(TotalCapacity, (Clusters) =>
            {
                // A temporary subset of the candidate points is solved against the pool set.
                QvrwProblem.Subset CandidateSet = Problem.GetSubset(_Problem.PointTable, Clusters.Select(x => x.Tag));
                // Any exception from the solver counts as a failed candidate rather than stopping
                // the whole clustering run.
                try
                {
                    Progress?.Invoke($"Testing {CandidateSet.Count} vehicles", 0);
                    return _Problem.Solve(CandidateSet, _PoolSet).Count > 0;
                }
                catch
                {
                    return false;
                }
            }, 0);

            // The capacity is one more than the point table row count, so every row index fits
            // even when all points are returned.
            QvrwProblem.Subset Ret = new QvrwProblem.Subset(_Problem.PointTable.Rows.Count + 1);
            // Clusters are numbered from 1 in list order; the numbers are written into the cluster
            // column next.
            for(int i = 0; i < _AutoCluster.Clusters.Count; i++)
            {
                _AutoCluster.Clusters[i].Number = i + 1;
            }
            // This assumes every item has a Parent cluster by now; an item without one would fail
            // here.
            _AutoCluster.Items.ForEach((item) => { item.Tag[ClusterColumn] = item.Cluster.Number; });
            _AutoCluster.Items.ForEach((item) => { Ret.Add(item.Tag.Table.Rows.IndexOf(item.Tag)); });

            return Ret;
        }

        /// <summary>
        /// Returns the value of a column of a row as text, or an empty string if it is missing.
        /// </summary>
        /// <param name="row">A database row.</param>
        /// <param name="columnName">The name of the column.</param>
        /// <returns></returns>
        private static string IndexValue(DataRow row, string columnName)
        {
            // A null or absent category column yields an empty category, so every point then lands
            // in one shared category.
            if (columnName == null || !row.Table.Columns.Contains(columnName))
            {
                return string.Empty;
            }
            object Ret = row[columnName];
            if (Ret == System.DBNull.Value)
            {
                return string.Empty;
            }
            return Ret.ToString();
        }

        /// <summary>
        /// Loads the processor with a set of points and their demand properties.
        /// </summary>
        /// <param name="set">A vector/subset of point data table indices into the problem.</param>
        public void Load(QvrwProblem.Subset set)
        {
            // Clearing first keeps items from an earlier Load out of this run.
            _AutoCluster.Clear();

            // Create an item for each point.
            foreach (DataRow Point in set.AsEnumerable().Select(x => PointRef(x)))
            {
                // The cluster column is cleared first so a point that is never assigned shows an
                // empty value, not a stale one from an earlier run.
                Point[_ClusterColumn] = string.Empty; // Initialize cluster
                _AutoCluster.Add(Point, Problem.GetPointGeometry(Point, _ProjectionWKT).UnderlyingPoint.Project(), IndexValue(Point, _CategoryColumn), Problem.GetDemand(Point));
            }
        }

        /// <summary>
        /// The items to be clustered.
        /// </summary>
        public IEnumerable<GeneralAutoCluster<DataRow>.Item> Items => _AutoCluster.Items;

        /// <summary>
        /// The number of rings used to divide the area into clusters
        /// </summary>
        public int NumRings { get => _NumRings; set => _NumRings = value; }

        /// <summary>
        /// The number of sectors used to divide the area into clusters
        /// </summary>
        public int NumSectors { get => _NumSectors; set => _NumSectors = value; }

        /// <summary>
        /// Reports progress with a message and a percentage.
        /// </summary>
        public Action<string, int> Progress { get; set; }

        /// <summary>
        /// Encoded string for saving the settings.
        /// </summary>
        public string SettingsString { get => fastJSON.JSON.ToJSON(this); set => fastJSON.JSON.FillObject(this, value); }
        #endregion

        #region Properties

        /// <summary>
        /// The friendly name for the strategy.
        /// </summary>
        public string Name => "Radial Network Clustering";

        /// <summary>
        /// The problem description.
        /// </summary>
        public QvrwProblem Problem
        {
            get
            {
                return _Problem;
            }
            set
            {
                _Problem = value;
                // Setting the problem also overwrites ProjectionWKT, so a custom projection has to
                // be set after Problem.
                _ProjectionWKT = _Problem.ProjectionWKT;
            }
        }

        /// <summary>
        /// The Well Known Text representation of the current coordinate system.
        /// </summary>
        public string ProjectionWKT
        {
            get => _ProjectionWKT;
            set => _ProjectionWKT = value;
                
        }

        /// <summary>
        /// The name of the column to store the cluster in.
        /// </summary>
        public string ClusterColumn
        {
            get
            {
                return _ClusterColumn;
            }
            set
            {
                _ClusterColumn = value;
            }
        }

        /// <summary>
        /// The name of the column containing the categories.
        /// </summary>
        public string CategoryColumn
        {
            get
            {
                return _CategoryColumn;
            }
            set
            {
                _CategoryColumn = value;
            }
        }

        /// <summary>
        /// The name of the pool to use.
        /// </summary>
        public string Pool
        {
            get
            {
                return _Pool;
            }
            set
            {
                _Pool = value;
            }
        }

        /// <summary>
        /// The point around which the clustering will center.
        /// </summary>
        public SPoint2D Center { get => _Center; set => _Center = value; }
        #endregion

        /// <summary>
        /// Returns the point table row at the specified index.
        /// </summary>
        /// <param name="index">The index of the row in the point table.</param>
        /// <returns></returns>
        private DataRow PointRef(int index)
        {
            return _Problem.PointTable.Rows[index];
        }

        /// <summary>
        /// Empty until Problem or ProjectionWKT is set; Load passes it to GetPointGeometry.
        /// </summary>
        private string _ProjectionWKT = string.Empty;
    }
}
