/*
 * Holds a vehicle routing problem: point and vehicle DataTables read through column-name settings,
 * network distance and time matrices between point rows, and the results. GetSubset and GetPoolSet
 * pick the point and vehicle rows to route, and Solve builds an OR-Tools model from those rows and
 * the matrices, then walks the solution into Result rows that ToDataTable and GetClustersTable
 * export. The cancelled flag, VehicleUsed and SolutionSummaries are shared state that Solve resets
 * or appends to. Write and Read store everything in one fixed sequence of fields, so the two must
 * change together.
 */
using Google.OrTools.ConstraintSolver;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;

namespace BrireLix.Spatial.RoutingDB.QVRW
{
    /// <summary>
    /// A vehicle routing problem: the points to visit (PointTable), the vehicles (VehicleTable), the
    /// travel matrices between the points, and the solution (Results), solved with OR-Tools.
    /// </summary>
    public partial class QvrwProblem
    {
        /// <summary>
        /// Solve raises this with "Solving" at 0 on entry and "Solved" at 100 on success; it is not
        /// raised when Solve returns early with no solution or after a cancel.
        /// </summary>
        public delegate void ProgressDelegate(string action, int perc);
        public event ProgressDelegate Progress;
        public static bool DeepLogging { get; set; }

        /// <summary>
        /// Shared by Pack and Unpack, so a value that itself contains '|' comes back from Unpack as
        /// more than one part.
        /// </summary>
        const char PackSeparator = '|';
        /// <summary>
        /// Set by Cancel and reset at the start of Solve, but checked only after the solver
        /// returns, so a cancel does not shorten the search; it makes Solve return an empty list.
        /// </summary>
        bool cancelled;

        public DataTable PointTable { get; set; }
        public DataTable VehicleTable { get; set; }
        /// <summary>
        /// Solve returns its own new list and leaves this one alone; Read fills this one, Write
        /// saves it and ResultsAsDataTable exports it.
        /// </summary>
        public BindingList<Result> Results { get; } = new BindingList<Result>();
        public ClusterSet Clusters { get; } = new ClusterSet();
        public StrategyItemList StrategyItems { get; } = new StrategyItemList();
        public BindingList<SolutionSummaryItem> SolutionSummaries { get; } = new BindingList<SolutionSummaryItem>();
        public Dictionary<string, string> PropertyBag { get; } = new Dictionary<string, string>();
        public string ProjectGuid { get; set; } = Guid.NewGuid().ToString();
        public string ProjectionWKT { get; set; } = string.Empty;
        public string PointThemeSettings { get; set; } = string.Empty;
        public string RouteThemeSettings { get; set; } = string.Empty;
        public string ClusterThemeSettings { get; set; } = string.Empty;
        /// <summary>
        /// Cleared by Read and Save.
        /// </summary>
        public bool Dirty { get; set; }
        public bool AutoLevel { get; set; }
        public bool HandleAsManyAsPossible { get; set; }
        public int AutoLevelTolerancePercentage { get; set; }
        /// <summary>
        /// Solve repeats each vehicle row this many times, with a minimum of one, and each copy is
        /// a separate solver vehicle, so one copy is one trip.
        /// </summary>
        public int MaxTrips { get; set; } = 1;
        /// <summary>
        /// Solve passes at least one second to the solver even when this is zero or negative.
        /// </summary>
        public int TimeLimitSecs { get; set; } = 10;
        public int WeightsIndex { get; set; }

        // Point table columns
        public string PointKeyColumn { get; set; } = string.Empty;
        /// <summary>
        /// Each of these holds a column name; an empty name, or one the table lacks, makes the
        /// getters fall back to their defaults, such as 0 for coordinates and demand and 1 for
        /// visits.
        /// </summary>
        public string XCoordColumn { get; set; } = string.Empty;
        public string YCoordColumn { get; set; } = string.Empty;
        public string ClusterColumn { get; set; } = string.Empty;
        public string DemandColumn { get; set; } = string.Empty;
        public string DelayColumn { get; set; } = string.Empty;
        public string PointVisitsColumn { get; set; } = string.Empty;
        public string PointPoolColumn { get; set; } = string.Empty;
        public string PointVehicleColumn { get; set; } = string.Empty;
        public string PriorityColumn { get; set; } = string.Empty;
        public string CountColumn { get; set; } = string.Empty;
        public string AllowedVehicleTypesColumn { get; set; } = string.Empty;

        // Vehicle table columns
        public string VehicleKeyColumn { get; set; } = string.Empty;
        /// <summary>
        /// Values in these two columns are point keys, matched against PointKeyColumn by FindPoint.
        /// </summary>
        public string StartPointColumn { get; set; } = string.Empty;
        public string EndPointColumn { get; set; } = string.Empty;
        public string VehiclePoolColumn { get; set; } = string.Empty;
        public string VehicleTypeColumn { get; set; } = string.Empty;
        /// <summary>
        /// A missing capacity means 1e9 inside Solve's model but 0 for the percentage figures of
        /// the results.
        /// </summary>
        public string CapacityColumn { get; set; } = string.Empty;
        public string StartTimeColumn { get; set; } = string.Empty;
        public string EndTimeColumn { get; set; } = string.Empty;
        /// <summary>
        /// Treated like CapacityColumn: 1e9 in the model when missing, 0 for PercentageShift.
        /// </summary>
        public string ShiftTimeColumn { get; set; } = string.Empty;
        public string TravelTimeFactorColumn { get; set; } = string.Empty;
        public string LoadTimeFactorColumn { get; set; } = string.Empty;
        public string VehicleTimeCostFactorColumn { get; set; } = string.Empty;
        public string VehicleDistanceCostFactorColumn { get; set; } = string.Empty;

        /// <summary>
        /// Travel distances and times between the points (by point table row), on the network.
        /// </summary>
        public double[,] Distances { get; set; }
        /// <summary>
        /// Indexed like Distances; Leg adds the NodeTimes legs to it.
        /// </summary>
        public double[,] Times { get; set; }

        /// <summary>
        /// The network node of each point and its off-network distance and time to that node.
        /// </summary>
        public List<string> NodeIDs { get; set; } = new List<string>();
        /// <summary>
        /// Indexed by point row; Leg treats a null array as zero off-network legs.
        /// </summary>
        public double[] NodeDistances { get; set; }
        public double[] NodeTimes { get; set; }

        /// <summary>
        /// Per vehicle row, the number of trips used in the last solution.
        /// </summary>
        public List<int> VehicleUsed { get; } = new List<int>();

        #region Packing

        /// <summary>
        /// Joins values into one key, e.g. {"a","b"} gives "a|b"; null values pack as empty.
        /// </summary>
        public static string Pack(string[] values)
        {
            // A null array and an empty array both give "", and Unpack("") returns an empty array,
            // so {""} does not survive a round trip: it comes back with zero elements.
            return values == null ? string.Empty : string.Join(PackSeparator.ToString(), values.Select(v => v ?? string.Empty));
        }

        public static string[] Unpack(string packed)
        {
            // For example "a|b" gives {"a","b"} and "a||b" gives {"a","","b"}.
            return string.IsNullOrEmpty(packed) ? new string[0] : packed.Split(PackSeparator);
        }

        #endregion

        #region Subsets

        /// <summary>
        /// A selection of point (or vehicle) rows; a row may occur more than once (one per visit).
        /// </summary>
        public partial class Subset
        {
            /// <summary>
            /// items lists row indices in the order added; pointLists[row] lists the positions in
            /// items where that row occurs.
            /// </summary>
            readonly List<int> items = new List<int>();
            readonly List<int>[] pointLists;

            /// <summary>
            /// capacity must exceed the largest row index that will be added; Add with a larger
            /// index, or with -1, throws. A negative capacity gives an empty array.
            /// </summary>
            public Subset(int capacity)
            {
                pointLists = new List<int>[Math.Max(capacity, 0)];
            }

            public int Count => items.Count;

            /// <summary>
            /// For example Add(3), Add(5), Add(3) leave items as {3,5,3} and pointLists[3] as
            /// {0,2}.
            /// </summary>
            public void Add(int index)
            {
                (pointLists[index] ?? (pointLists[index] = new List<int>())).Add(items.Count);
                items.Add(index);
            }

            /// <summary>
            /// A count of zero or less adds nothing.
            /// </summary>
            public void AddMulti(int index, int count)
            {
                for (int i = 0; i < count; i++)
                    Add(index);
            }

            /// <summary>
            /// Hands out the internal list itself, so later Adds show through to an earlier
            /// enumeration.
            /// </summary>
            public IEnumerable<int> AsEnumerable() => items;
        }

        /// <summary>
        /// Each row is added once per visit from GetPointVisits. A row not in the table gets index
        /// -1 from IndexOf, and Add then throws.
        /// </summary>
        public Subset GetSubset(DataTable table, IEnumerable<DataRow> rows)
        {
            var ret = new Subset(table.Rows.Count + 1);
            foreach (var row in rows)
                ret.AddMulti(table.Rows.IndexOf(row), GetPointVisits(row));
            return ret;
        }

        /// <summary>
        /// The vehicle rows of a pool; an empty pool name selects every vehicle.
        /// </summary>
        public Subset GetPoolSet(string pool)
        {
            // Sized to the vehicle rows plus one so every row index fits.
            var ret = new Subset(VehicleTable.Rows.Count + 1);
            for (int i = 0; i < VehicleTable.Rows.Count; i++)
                if (string.IsNullOrEmpty(pool) || GetVehiclePool(i) == pool)
                    ret.Add(i);
            return ret;
        }

        public string[] GetPools()
        {
            // Distinct pool names in first-seen row order; with rows but no pool column the result
            // is one empty name, and with no vehicle table it is an empty array.
            return Enumerable.Range(0, VehicleTable?.Rows.Count ?? 0).Select(GetVehiclePool).Distinct().ToArray();
        }

        public double GetTotalCapacity(Subset vehicles)
        {
            // A row that occurs twice in the subset counts twice; a row with no capacity value
            // counts as 0 here, unlike Solve's 1e9.
            return vehicles.AsEnumerable().Sum(v => GetDouble(VehicleTable.Rows[v], CapacityColumn, 0));
        }

        #endregion

        #region Values

        /// <summary>
        /// False both for an unset name and for a name the row's table lacks.
        /// </summary>
        static bool HasColumn(DataRow row, string column) => !string.IsNullOrEmpty(column) && row.Table.Columns.Contains(column);

        static double GetDouble(DataRow row, string column, double defaultValue)
        {
            // Invariant culture makes a text value such as "2.5" parse the same on every machine;
            // text that is not a number throws a FormatException.
            if (!HasColumn(row, column) || row[column] == DBNull.Value) return defaultValue;
            return Convert.ToDouble(row[column], System.Globalization.CultureInfo.InvariantCulture);
        }

        static string GetText(DataRow row, string column)
        {
            return HasColumn(row, column) ? Convert.ToString(row[column]) : string.Empty;
        }

        public object GetColumnValue(DataRow row, string column) => HasColumn(row, column) ? row[column] : null;

        public string GetPointKey(int point) => GetText(PointTable.Rows[point], PointKeyColumn);
        public double GetX(int point) => GetDouble(PointTable.Rows[point], XCoordColumn, 0);
        public double GetY(int point) => GetDouble(PointTable.Rows[point], YCoordColumn, 0);
        public double GetDemand(DataRow row) => GetDouble(row, DemandColumn, 0);
        public double GetDemand(int point) => GetDemand(PointTable.Rows[point]);
        public double GetDelay(int point) => GetDouble(PointTable.Rows[point], DelayColumn, 0);
        /// <summary>
        /// The value is truncated and then raised to at least one: 2.7 gives 2, and 0, a negative
        /// value or a missing column gives 1.
        /// </summary>
        public int GetPointVisits(DataRow row) => Math.Max(1, (int)GetDouble(row, PointVisitsColumn, 1));
        public int GetPointVisits(int point) => GetPointVisits(PointTable.Rows[point]);
        public string GetPointPool(int point) => GetText(PointTable.Rows[point], PointPoolColumn);
        public string GetPointVehicle(int point) => GetText(PointTable.Rows[point], PointVehicleColumn);
        public string GetVehiclePool(int vehicle) => GetText(VehicleTable.Rows[vehicle], VehiclePoolColumn);

        /// <summary>
        /// The key setting may name several columns separated by commas or semicolons;
        /// GetVehicleKeys reads one value per column.
        /// </summary>
        public string[] GetVehicleIDColumns() => SplitColumns(VehicleKeyColumn);
        public string[] GetVehicleKeys(int vehicle) => GetVehicleIDColumns().Select(c => GetText(VehicleTable.Rows[vehicle], c)).ToArray();

        /// <summary>
        /// Returns null when the name is absent rather than throwing.
        /// </summary>
        public string SafegetProperty(string name) => PropertyBag.TryGetValue(name, out var value) ? value : null;

        public Point GetPointGeometry(DataRow row, string projWkt)
        {
            var pt = new SPoint2D(GetDouble(row, XCoordColumn, 0), GetDouble(row, YCoordColumn, 0));
            // Transforms only when both projections are set and differ; otherwise the stored
            // coordinates are used as they are.
            if (!string.IsNullOrEmpty(projWkt) && !string.IsNullOrEmpty(ProjectionWKT) && projWkt != ProjectionWKT)
                pt = new CoordinateTransformation(ProjectionWKT, projWkt).Transform2D(pt);
            return new Point(pt);
        }

        public Point GetPointGeometry(int point, string projWkt) => GetPointGeometry(PointTable.Rows[point], projWkt);

        /// <summary>
        /// Rows of the points that are the start or end of a vehicle.
        /// </summary>
        public HashSet<int> DepotRowIndices()
        {
            // Each vehicle contributes its start and end key; every point row whose key is in this
            // set is returned, so rows sharing a depot key all count.
            var keys = new HashSet<string>();
            foreach (DataRow v in VehicleTable.Rows)
            {
                keys.Add(GetText(v, StartPointColumn));
                keys.Add(GetText(v, EndPointColumn));
            }
            return new HashSet<int>(Enumerable.Range(0, PointTable.Rows.Count).Where(i => keys.Contains(GetPointKey(i))));
        }

        /// <summary>
        /// Linear scan returning the first row with the key, or -1; Solve calls it twice per solver
        /// vehicle and UpdateDemands once per source row.
        /// </summary>
        int FindPoint(string key)
        {
            for (int i = 0; i < PointTable.Rows.Count; i++)
                if (GetPointKey(i) == key) return i;
            return -1;
        }

        #endregion

        #region Clusters

        static string[] SplitColumns(string columns)
        {
            // For example "A, B;C" gives {"A","B","C"}, and null or "" gives an empty array.
            return (columns ?? string.Empty).Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(c => c.Trim()).ToArray();
        }

        public string[] GetClusterColumns() => SplitColumns(ClusterColumn);

        public string[] GetClusterValues(DataRow row) => GetClusterColumns().Select(c => GetText(row, c)).ToArray();

        public string[] GetClusterValues(string column)
        {
            // Distinct values in the given column, ordered by the default string comparer, which
            // depends on the current culture.
            return PointTable.Rows.Cast<DataRow>().Select(r => GetText(r, column)).Distinct().OrderBy(v => v).ToArray();
        }

        public HashSet<string> GetPackedClusterValuesSet()
        {
            // One packed key per distinct combination of cluster values, built with Pack so it
            // matches the cluster keys of ToDataTable and GetClustersTable.
            return new HashSet<string>(PointTable.Rows.Cast<DataRow>().Select(r => Pack(GetClusterValues(r))));
        }

        public void SetClusters(DataRow row, string[] values)
        {
            var columns = GetClusterColumns();
            // Writes only as many values as both arrays have; a null value is stored as DBNull,
            // and a column name the table lacks throws.
            for (int i = 0; i < columns.Length && i < values.Length; i++)
                row[columns[i]] = (object)values[i] ?? DBNull.Value;
        }

        public void SetClusters(Result result, string[] values)
        {
            // Stores the array itself, so later changes to values show in the result.
            result.Cluster = values;
        }

        #endregion

        /// <summary>
        /// Checks the column settings against the tables; throws when they do not fit.
        /// </summary>
        public bool Validate(bool disallowEmptyFields)
        {
            // Never returns false: every failed check throws, and only the key, coordinate, start
            // and end columns are checked; an unset column name fails as a missing column.
            if (PointTable == null) throw new RoutingDBException("No points are loaded.");
            if (VehicleTable == null) throw new RoutingDBException("No vehicles are loaded.");
            foreach (var c in new[] { PointKeyColumn, XCoordColumn, YCoordColumn })
                if (!PointTable.Columns.Contains(c)) throw new RoutingDBException("The point table has no column '" + c + "'.");
            foreach (var c in new[] { StartPointColumn, EndPointColumn })
                if (!VehicleTable.Columns.Contains(c)) throw new RoutingDBException("The vehicle table has no column '" + c + "'.");
            // Only point keys are checked for emptiness, and whitespace-only keys count as empty.
            if (disallowEmptyFields)
                foreach (DataRow r in PointTable.Rows)
                    if (string.IsNullOrWhiteSpace(GetText(r, PointKeyColumn))) throw new RoutingDBException("A point has no key.");
            return true;
        }

        public void Cancel()
        {
            cancelled = true;
        }

        public void ClearMatrix()
        {
            // After this Solve throws until both matrices are set again.
            Distances = null;
            Times = null;
            NodeDistances = null;
            NodeTimes = null;
            NodeIDs.Clear();
        }

        public void Clear()
        {
            // Settings, PropertyBag, StrategyItems and SolutionSummaries are kept; Read clears
            // PropertyBag itself.
            ClearMatrix();
            PointTable = null;
            VehicleTable = null;
            Results.Clear();
            Clusters.Clear();
            VehicleUsed.Clear();
        }

        #region Solving

        /// <summary>
        /// Distance and time from point a to point b including the off-network legs at both ends.
        /// </summary>
        double Leg(double[,] matrix, double[] offNetwork, int a, int b)
        {
            // Staying on one point costs nothing, without off-network legs. Otherwise, for
            // example, matrix 5, off-network 0.2 at a and 0.3 at b give 5.5.
            if (a == b) return 0;
            return matrix[a, b] + (offNetwork?[a] ?? 0) + (offNetwork?[b] ?? 0);
        }

        /// <summary>
        /// Solves the routing of the given points (with repeats for several visits) by the given
        /// vehicles, each leaving from its start point and ending at its end point. Distances are
        /// minimised; the capacity column limits the demand per trip and the shift time column
        /// limits the travel and delay time. Points that cannot be served are left out when
        /// HandleAsManyAsPossible is set, else no solution is returned.
        /// </summary>
        public BindingList<Result> Solve(Subset points, Subset vehicles)
        {
            // Precondition: both matrices must be present; their size is not checked against the
            // point table.
            if (Distances == null || Times == null)
                throw new RoutingDBException("The distance and time matrices have not been calculated.");
            cancelled = false;
            Progress?.Invoke("Solving", 0);

            // Nodes: the vehicles' start and end points first, then one per visit.
            var vehicleRows = vehicles.AsEnumerable().SelectMany(v => Enumerable.Repeat(v, Math.Max(1, MaxTrips))).ToList();
            // Maps each solver node to a point table row; one row can own several nodes, as with a
            // depot shared by vehicles or a point with several visits.
            var nodePoints = new List<int>();
            // One entry per vehicleRows entry, which repeats each vehicle row MaxTrips times (at
            // least once); vehicles {0,2} with MaxTrips 2 give {0,0,2,2}, four solver vehicles.
            var starts = new int[vehicleRows.Count];
            var ends = new int[vehicleRows.Count];
            for (int v = 0; v < vehicleRows.Count; v++)
            {
                DataRow vr = VehicleTable.Rows[vehicleRows[v]];
                starts[v] = nodePoints.Count;
                // Every solver vehicle gets its own start and end node even when both keys name
                // the same point; an unknown key gives -1 and is rejected just below.
                nodePoints.Add(FindPoint(GetText(vr, StartPointColumn)));
                ends[v] = nodePoints.Count;
                nodePoints.Add(FindPoint(GetText(vr, EndPointColumn)));
                if (nodePoints[starts[v]] < 0 || nodePoints[ends[v]] < 0)
                    throw new RoutingDBException("Vehicle " + vehicleRows[v] + " has no valid start or end point.");
            }
            // Nodes below firstVisit are depots; the callbacks use this to give depots no delay
            // and no demand.
            int firstVisit = nodePoints.Count;
            nodePoints.AddRange(points.AsEnumerable());

            // The solver works in whole numbers, so every distance, time, demand and capacity is
            // multiplied by 1000 and truncated, keeping three decimals: 12.3456 becomes 12345.
            const double scale = 1000.0;
            // The manager maps node numbers to solver indices; the callbacks convert back with
            // IndexToNode before looking up nodePoints.
            var manager = new RoutingIndexManager(nodePoints.Count, vehicleRows.Count, starts, ends);
            var model = new RoutingModel(manager);
            int distanceCallback = model.RegisterTransitCallback((long i, long j) =>
                (long)(scale * Leg(Distances, NodeDistances, nodePoints[manager.IndexToNode(i)], nodePoints[manager.IndexToNode(j)])));
            int timeCallback = model.RegisterTransitCallback((long i, long j) =>
            {
                int from = manager.IndexToNode(i);
                // A visit's delay is added to the arc leaving it, so the time at a stop covers
                // travel and the delays of earlier stops but not its own.
                double delay = from >= firstVisit ? GetDelay(nodePoints[from]) : 0;
                return (long)(scale * (delay + Leg(Times, NodeTimes, nodePoints[from], nodePoints[manager.IndexToNode(j)])));
            });
            int demandCallback = model.RegisterUnaryTransitCallback((long i) =>
            {
                int node = manager.IndexToNode(i);
                // Demand is split evenly over the point's visits: demand 10 with 4 visits gives
                // 2.5 per visit, 2500 after scaling.
                return node >= firstVisit ? (long)(scale * GetDemand(nodePoints[node]) / GetPointVisits(nodePoints[node])) : 0;
            });
            // Only distance is minimised; time limits feasibility through the Time dimension but
            // adds no cost.
            model.SetArcCostEvaluatorOfAllVehicles(distanceCallback);

            // A missing capacity becomes 1e9, 1e12 after scaling, so in practice it does not bind.
            var capacities = vehicleRows.Select(v => (long)(scale * GetDouble(VehicleTable.Rows[v], CapacityColumn, 1e9))).ToArray();
            // Zero slack and a start fixed at zero make the load climb from zero along each solver
            // vehicle, so the capacity holds per trip.
            model.AddDimensionWithVehicleCapacity(demandCallback, 0, capacities, true, "Load");
            var shifts = vehicleRows.Select(v => (long)(scale * GetDouble(VehicleTable.Rows[v], ShiftTimeColumn, 1e9))).ToArray();
            // With zero slack no waiting is allowed; the shift limit applies to each trip copy
            // separately because each copy is its own vehicle.
            model.AddDimensionWithVehicleCapacity(timeCallback, 0, shifts, true, "Time");

            // Each visit may be dropped at a penalty of 1e7 (1e10 scaled); without this every
            // visit must be served, and when that is impossible the solver returns no solution.
            if (HandleAsManyAsPossible)
                for (int n = firstVisit; n < nodePoints.Count; n++)
                    model.AddDisjunction(new long[] { manager.NodeToIndex(n) }, (long)(scale * 1e7));

            // Default search parameters, starting from the path-cheapest-arc heuristic and bounded
            // by the time limit.
            var parameters = operations_research_constraint_solver.DefaultRoutingSearchParameters();
            parameters.FirstSolutionStrategy = FirstSolutionStrategy.Types.Value.PathCheapestArc;
            parameters.TimeLimit = new Google.Protobuf.WellKnownTypes.Duration { Seconds = Math.Max(1, TimeLimitSecs) };
            var solution = model.SolveWithParameters(parameters);

            var ret = new BindingList<Result>();
            // Reset to zero per vehicle row before the solution is checked, so a failed or
            // cancelled solve leaves all zeros.
            VehicleUsed.Clear();
            VehicleUsed.AddRange(Enumerable.Repeat(0, VehicleTable.Rows.Count));
            // This early return adds no summary and raises no final Progress event.
            if (solution == null || cancelled)
                return ret;

            var loadDim = model.GetMutableDimension("Load");
            var timeDim = model.GetMutableDimension("Time");
            // Counts the used trip copies of each vehicle row, numbered from 1 in copy order; an
            // unused copy takes no number, so if only the second copy of a row is used, it is
            // instance 1.
            var instances = new Dictionary<int, int>();
            for (int v = 0; v < vehicleRows.Count; v++)
            {
                if (!model.IsVehicleUsed(solution, v)) continue;
                int vehicle = vehicleRows[v];
                instances[vehicle] = instances.TryGetValue(vehicle, out int k) ? k + 1 : 1;
                VehicleUsed[vehicle] = instances[vehicle];
                // Defaults are 0 here, so a missing column gives 0 percent rather than a division
                // by zero.
                double shift = GetDouble(VehicleTable.Rows[vehicle], ShiftTimeColumn, 0);
                double capacity = GetDouble(VehicleTable.Rows[vehicle], CapacityColumn, 0);
                double distance = 0;
                int sequence = 0;
                // Walks the route from the start node to the end node through NextVar, adding one
                // Result per node, depots included.
                long index = model.Start(v);
                while (true)
                {
                    int point = nodePoints[manager.IndexToNode(index)];
                    // The cumulative values at this node, unscaled: load carried so far and time
                    // so far, delays of earlier stops included.
                    double load = solution.Value(loadDim.CumulVar(index)) / scale;
                    double time = solution.Value(timeDim.CumulVar(index)) / scale;
                    ret.Add(new Result
                    {
                        Cluster = GetClusterValues(PointTable.Rows[point]),
                        VehicleIndex = vehicle,
                        VehicalInstance = instances[vehicle],
                        Sequence = sequence++,
                        PointIndex = point,
                        Load = load,
                        Distance = distance,
                        TravelTime = time,
                        ArrivalTime = time,
                        PercentageCapacity = capacity > 0 ? 100 * load / capacity : 0,
                        PercentageShift = shift > 0 ? 100 * time / shift : 0,
                        Cost = distance,
                        DataRow = PointTable.Rows[point]
                    });
                    // The end node is recorded before the loop stops, so each route has its start
                    // and end depot rows.
                    if (model.IsEnd(index)) break;
                    long next = solution.Value(model.NextVar(index));
                    // The arc cost comes from the distance callback and is scaled back, so
                    // Distance and Cost on each row are the totals up to that stop.
                    distance += model.GetArcCostForVehicle(index, next, v) / scale;
                    index = next;
                }
            }
            // Seconds records the configured limit, not the time taken; Success is false when no
            // vehicle was used.
            SolutionSummaries.Add(new SolutionSummaryItem { Success = ret.Count > 0, Algorithm = parameters.FirstSolutionStrategy.ToString(), Seconds = TimeLimitSecs });
            Progress?.Invoke("Solved", 100);
            return ret;
        }

        #endregion

        #region Tables

        /// <summary>
        /// Without a projection or geometry, and with distances divided by 1000.
        /// </summary>
        public DataTable ResultsAsDataTable() => ToDataTable(Results, null, false, null, false);

        public DataTable ResultsAsDataTable(string projWkt, bool useMetres, Router router) => ToDataTable(Results, projWkt, useMetres, router, false);

        /// <summary>
        /// One row per stop of the results, with the vehicle, point and the accumulated values.
        /// </summary>
        public DataTable ToDataTable(IEnumerable<Result> results, string projWkt, bool useMetres, Router router, bool includeGeometry)
        {
            var dt = new DataTable("Results");
            dt.Columns.Add("Vehicle", typeof(string));
            dt.Columns.Add("Trip", typeof(int));
            dt.Columns.Add("Sequence", typeof(int));
            dt.Columns.Add("Point", typeof(string));
            dt.Columns.Add("Cluster", typeof(string));
            dt.Columns.Add("Load", typeof(double));
            dt.Columns.Add("Distance", typeof(double));
            dt.Columns.Add("Time", typeof(double));
            dt.Columns.Add("Cost", typeof(double));
            if (includeGeometry) dt.Columns.Add("Geometry", typeof(Geometry));
            foreach (var r in results)
            {
                // Vehicle keys and cluster values are packed with '|'; distances are divided by
                // 1000 unless useMetres is set, e.g. 2500 becomes 2.5.
                var row = dt.Rows.Add(Pack(GetVehicleKeys(r.VehicleIndex)), r.VehicalInstance, r.Sequence, GetPointKey(r.PointIndex),
                    Pack(r.Cluster), r.Load, useMetres ? r.Distance : r.Distance / 1000.0, r.TravelTime, r.Cost);
                if (includeGeometry) row["Geometry"] = GetPointGeometry(r.PointIndex, projWkt);
            }
            return dt;
        }

        /// <summary>
        /// One row per cluster of results: the number of stops, the total demand, and the area of
        /// its points buffered by the given distance.
        /// </summary>
        public DataTable GetClustersTable(string projWkt, double distance, IEnumerable<Result> results)
        {
            var dt = new DataTable("Clusters");
            dt.Columns.Add("Cluster", typeof(string));
            dt.Columns.Add("Stops", typeof(int));
            dt.Columns.Add("Demand", typeof(double));
            dt.Columns.Add("Geometry", typeof(Geometry));
            // Groups by packed cluster; each stop counts its share of demand, so a point with
            // demand 10 and two visits in one cluster adds 5 plus 5. The buffered multipoint gives
            // the area around the stops.
            foreach (var g in results.GroupBy(r => Pack(r.Cluster)))
                dt.Rows.Add(g.Key, g.Count(), g.Sum(r => GetDemand(r.PointIndex) / GetPointVisits(r.PointIndex)),
                    new MultiPoint(g.Select(r => GetPointGeometry(r.PointIndex, projWkt)).ToArray()).Buffer(distance));
            return dt;
        }

        /// <summary>
        /// Copies the demand of matching points (by key) from the given table.
        /// </summary>
        public void UpdateDemands(DataTable table)
        {
            // The source table needs columns with the same key and demand names; a key not found
            // is skipped, and only the first point with that key is updated.
            foreach (DataRow src in table.Rows)
            {
                int point = FindPoint(GetText(src, PointKeyColumn));
                if (point >= 0) PointTable.Rows[point][DemandColumn] = src[DemandColumn];
            }
        }

        /// <summary>
        /// Adds the Geometry column of point geometries to the point table.
        /// </summary>
        public void AddGeometryColumn()
        {
            // The column is added once, but every call recomputes all rows; as ProjectionWKT is
            // passed, no transformation happens.
            if (!PointTable.Columns.Contains("Geometry"))
                PointTable.Columns.Add("Geometry", typeof(Geometry));
            foreach (DataRow row in PointTable.Rows)
                row["Geometry"] = GetPointGeometry(row, ProjectionWKT);
        }

        #endregion

        #region Serialisation

        /// <summary>
        /// A flag for null comes first, then the table as XML with its schema. The Geometry column
        /// is dropped from a copy, so it is not saved and the original keeps it; WriteXml needs a
        /// table name.
        /// </summary>
        static void WriteTable(BinaryWriter bw, DataTable table)
        {
            bw.Write(table != null);
            if (table == null) return;
            var sw = new StringWriter();
            var copy = table.Copy();
            if (copy.Columns.Contains("Geometry")) copy.Columns.Remove("Geometry");
            copy.TableName = string.IsNullOrEmpty(copy.TableName) ? "Table" : copy.TableName;
            copy.WriteXml(sw, XmlWriteMode.WriteSchema);
            bw.Write(sw.ToString());
        }

        static DataTable ReadTable(BinaryReader br)
        {
            if (!br.ReadBoolean()) return null;
            var table = new DataTable();
            table.ReadXml(new StringReader(br.ReadString()));
            return table;
        }

        /// <summary>
        /// Writes the size of the first dimension, -1 for null, then n times n values row by row,
        /// so a 2 by 2 matrix writes four doubles.
        /// </summary>
        static void WriteMatrix(BinaryWriter bw, double[,] m)
        {
            int n = m?.GetLength(0) ?? -1;
            bw.Write(n);
            for (int i = 0; i < n; i++)
                for (int j = 0; j < n; j++)
                    bw.Write(m[i, j]);
        }

        static double[,] ReadMatrix(BinaryReader br)
        {
            int n = br.ReadInt32();
            if (n < 0) return null;
            var m = new double[n, n];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < n; j++)
                    m[i, j] = br.ReadDouble();
            return m;
        }

        /// <summary>
        /// The order here must match ApplySettings exactly, since settings are stored by position
        /// only: thirty values.
        /// </summary>
        string[] Settings()
        {
            return new[] { PointKeyColumn, XCoordColumn, YCoordColumn, ClusterColumn, DemandColumn, DelayColumn, PointVisitsColumn,
                PointPoolColumn, PointVehicleColumn, PriorityColumn, CountColumn, AllowedVehicleTypesColumn, VehicleKeyColumn,
                StartPointColumn, EndPointColumn, VehiclePoolColumn, VehicleTypeColumn, CapacityColumn, StartTimeColumn, EndTimeColumn,
                ShiftTimeColumn, TravelTimeFactorColumn, LoadTimeFactorColumn, VehicleTimeCostFactorColumn, VehicleDistanceCostFactorColumn,
                ProjectGuid, ProjectionWKT, PointThemeSettings, RouteThemeSettings, ClusterThemeSettings };
        }

        /// <summary>
        /// Reads by position; an array with fewer than thirty entries throws
        /// IndexOutOfRangeException and extra entries are ignored.
        /// </summary>
        void ApplySettings(string[] s)
        {
            int i = 0;
            PointKeyColumn = s[i++]; XCoordColumn = s[i++]; YCoordColumn = s[i++]; ClusterColumn = s[i++]; DemandColumn = s[i++];
            DelayColumn = s[i++]; PointVisitsColumn = s[i++]; PointPoolColumn = s[i++]; PointVehicleColumn = s[i++]; PriorityColumn = s[i++];
            CountColumn = s[i++]; AllowedVehicleTypesColumn = s[i++]; VehicleKeyColumn = s[i++]; StartPointColumn = s[i++];
            EndPointColumn = s[i++]; VehiclePoolColumn = s[i++]; VehicleTypeColumn = s[i++]; CapacityColumn = s[i++];
            StartTimeColumn = s[i++]; EndTimeColumn = s[i++]; ShiftTimeColumn = s[i++]; TravelTimeFactorColumn = s[i++];
            LoadTimeFactorColumn = s[i++]; VehicleTimeCostFactorColumn = s[i++]; VehicleDistanceCostFactorColumn = s[i++];
            ProjectGuid = s[i++]; ProjectionWKT = s[i++]; PointThemeSettings = s[i++]; RouteThemeSettings = s[i++]; ClusterThemeSettings = s[i++];
        }

        /// <summary>
        /// Read consumes these fields in this exact order; adding or moving a field needs the same
        /// change there.
        /// </summary>
        public void Write(BinaryWriter bw)
        {
            // Read skips this value without checking it.
            bw.Write(1); // Version
            var settings = Settings();
            bw.Write(settings.Length);
            // Null settings are saved as empty strings, so they come back as "" rather than null.
            foreach (var s in settings) bw.Write(s ?? string.Empty);
            bw.Write(AutoLevel);
            bw.Write(HandleAsManyAsPossible);
            bw.Write(AutoLevelTolerancePercentage);
            bw.Write(MaxTrips);
            bw.Write(TimeLimitSecs);
            bw.Write(WeightsIndex);
            WriteTable(bw, PointTable);
            WriteTable(bw, VehicleTable);
            Clusters.Write(bw);
            bw.Write(StrategyItems.ToString());
            bw.Write(PropertyBag.Count);
            foreach (var kv in PropertyBag) { bw.Write(kv.Key); bw.Write(kv.Value ?? string.Empty); }
            bw.Write(NodeIDs.Count);
            foreach (var id in NodeIDs) bw.Write(id);
            WriteMatrix(bw, Distances);
            WriteMatrix(bw, Times);
            // Off-network distances then times, each as a length (-1 for null) followed by its
            // values.
            foreach (var offNetwork in new[] { NodeDistances, NodeTimes })
            {
                bw.Write(offNetwork?.Length ?? -1);
                foreach (var d in offNetwork ?? new double[0]) bw.Write(d);
            }
            bw.Write(Results.Count);
            foreach (var r in Results) r.Write(bw);
        }

        public void Read(BinaryReader br)
        {
            // Clears first so no old matrices, tables or results mix with the file's contents; if
            // reading fails part-way, the problem stays partly loaded.
            Clear();
            br.ReadInt32(); // Version
            var settings = new string[br.ReadInt32()];
            for (int i = 0; i < settings.Length; i++) settings[i] = br.ReadString();
            ApplySettings(settings);
            AutoLevel = br.ReadBoolean();
            HandleAsManyAsPossible = br.ReadBoolean();
            AutoLevelTolerancePercentage = br.ReadInt32();
            MaxTrips = br.ReadInt32();
            TimeLimitSecs = br.ReadInt32();
            WeightsIndex = br.ReadInt32();
            PointTable = ReadTable(br);
            VehicleTable = ReadTable(br);
            Clusters.Read(br);
            StrategyItems.FromString(br.ReadString());
            PropertyBag.Clear();
            // A repeated key overwrites the earlier value.
            for (int i = br.ReadInt32(); i > 0; i--) PropertyBag[br.ReadString()] = br.ReadString();
            // Clear has already emptied NodeIDs, so these are the file's IDs only.
            for (int i = br.ReadInt32(); i > 0; i--) NodeIDs.Add(br.ReadString());
            Distances = ReadMatrix(br);
            Times = ReadMatrix(br);
            var offNetwork = new double[2][];
            for (int k = 0; k < 2; k++)
            {
                int n = br.ReadInt32();
                if (n >= 0)
                {
                    offNetwork[k] = new double[n];
                    for (int i = 0; i < n; i++) offNetwork[k][i] = br.ReadDouble();
                }
            }
            NodeDistances = offNetwork[0];
            NodeTimes = offNetwork[1];
            for (int i = br.ReadInt32(); i > 0; i--)
            {
                var r = new Result();
                r.Read(br);
                // Relinks each result to its row in the loaded point table; with no point table
                // the link stays null, and an index beyond the rows throws.
                r.DataRow = PointTable?.Rows[r.PointIndex];
                Results.Add(r);
            }
            Dirty = false;
        }

        public void Save(string fileName)
        {
            // File.Create replaces any existing file of that name.
            using (var bw = new BinaryWriter(File.Create(fileName)))
                Write(bw);
            Dirty = false;
        }

        public void Load(string fileName)
        {
            // Exceptions from Read pass to the caller; Dirty is cleared only when Read finishes.
            using (var br = new BinaryReader(File.OpenRead(fileName)))
                Read(br);
        }

        #endregion
    }
}
