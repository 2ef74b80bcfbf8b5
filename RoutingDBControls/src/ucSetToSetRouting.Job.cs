/*
 * Runs set-to-set routing off the screen's thread. Run groups both tables by location and routes
 * every pair of distinct locations in parallel into one result matrix. It then builds the output
 * rows serially from that matrix and hands the table to the grid through Invoke. Routing is paid
 * once per location pair, not per row pair, and the key lists fill in table order so matrix
 * indices match keys. The owner's cancel flag stops both the parallel loop and the output pass.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using BrireLix.Spatial.RoutingDB;

namespace RoutingDBControls
{
    public partial class ucSetToSetRouting
    {
        /// <summary>
        /// The set-to-set routing run: rows of each source are grouped by their location (latitude
        /// and longitude columns), a route is found from each first location to each second one,
        /// and the output gets, per the action, a row for every pair (All), the nearest or
        /// farthest second row for each first row (Min, Max), or the first row with the average or
        /// sum of its routes (Average, Sum). The chosen variable's value decides.
        /// </summary>
        private sealed partial class RoutingJob
        {
            /// <summary>
            /// Location key: both column values as text joined by a bar, so 51.5 and -0.12 give
            /// "51.5|-0.12"; rows equal in both columns share a key.
            /// </summary>
            static string Key(DataRow row, int lat, int lon) => Convert.ToString(row[lat]) + "|" + Convert.ToString(row[lon]);

            /// <summary>
            /// Appends each row to the list under its key; keys records each new key once, in
            /// first-seen order, and that position is the row or column index in the routes matrix.
            /// </summary>
            static void Group(DataTable table, int lat, int lon, RowGroupMap groups, List<string> keys)
            {
                foreach (DataRow row in table.Rows)
                {
                    string k = Key(row, lat, lon);
                    if (!groups.TryGetValue(k, out var rows))
                    {
                        groups[k] = rows = new List<DataRow>();
                        keys.Add(k);
                    }
                    rows.Add(row);
                }
            }

            /// <summary>
            /// Builds one output row: the checked first-table columns, then the checked
            /// second-table columns from offset firstCheckedCount, then weight and additional
            /// weight at totalCheckedCount and the slot after. When second is null (Average, Sum),
            /// the second-table slots stay null.
            /// </summary>
            object[] Values(DataRow first, DataRow second, double weight, double additionalWeight)
            {
                var values = new object[outputTable.Columns.Count];
                for (int i = 0; i < firstCheckedColumns.Length; i++)
                    values[i] = first[firstCheckedColumns[i]];
                if (second != null)
                    for (int i = 0; i < secondCheckedColumns.Length; i++)
                        values[firstCheckedCount + i] = second[secondCheckedColumns[i]];
                values[totalCheckedCount] = weight;
                values[totalCheckedCount + 1] = additionalWeight;
                return values;
            }

            public void Run()
            {
                try
                {
                    owner.OnCancelVisible(true);
                    Router router = owner.Router;
                    // GetRoute below receives each end's target column value before its source
                    // column value, the reverse of the key order.
                    Group(owner.dtFirst, firstSourceIndex, firstTargetIndex, firstGroups, firstKeys);
                    Group(owner.dtSecond, secondSourceIndex, secondTargetIndex, secondGroups, secondKeys);
                    // One cell per location pair: 3 first locations and 4 second locations need 12
                    // routes, however many rows share them.
                    var routes = new RouteResult[firstKeys.Count, secondKeys.Count];
                    int done = 0;
                    // Each iteration writes only its own matrix row i, so workers never share a
                    // cell; done uses Interlocked because iterations finish out of order.
                    Parallel.For(0, firstKeys.Count, new ParallelOptions { MaxDegreeOfParallelism = degreeOfParallelism }, (i, state) =>
                    {
                        // Stop prevents new iterations from starting; iterations already running
                        // still finish their row.
                        if (owner.cancel) { state.Stop(); return; }
                        // Only the first row of each group is routed, since every row in a group
                        // has the same key text.
                        DataRow a = firstGroups[firstKeys[i]][0];
                        for (int j = 0; j < secondKeys.Count; j++)
                        {
                            DataRow b = secondGroups[secondKeys[j]][0];
                            routes[i, j] = router.GetRoute(Convert.ToDouble(a[firstTargetIndex]), Convert.ToDouble(a[firstSourceIndex]),
                                Convert.ToDouble(b[secondTargetIndex]), Convert.ToDouble(b[secondSourceIndex]), 0, 0, useSecondVariable);
                        }
                        int n = System.Threading.Interlocked.Increment(ref done);
                        // The percentage uses integer division: 7 of 20 done gives 35.
                        owner.SetStatus("Routed " + n + " of " + firstKeys.Count + " locations", 100 * n / firstKeys.Count);
                    });
                    // Output is built on one thread because DataTable is not safe for concurrent
                    // writes; the cancel check ends the pass between location groups.
                    for (int i = 0; i < firstKeys.Count && !owner.cancel; i++)
                    {
                        // found holds the second-location indexes with a usable route; cells stay
                        // null when the parallel loop stopped early.
                        var found = Enumerable.Range(0, secondKeys.Count).Where(j => routes[i, j] != null && routes[i, j].IsRouted).ToList();
                        // Only ranking follows the chosen variable; every output row still carries
                        // both weights.
                        Func<int, double> value = j => useSecondVariable ? routes[i, j].AdditionalWeight : routes[i, j].Weight;
                        foreach (DataRow first in firstGroups[firstKeys[i]])
                        {
                            // All multiplies rows by group sizes: 2 first rows and 3 second rows
                            // at one routed pair give 6 rows.
                            if (actionType == ActionType.All)
                            {
                                foreach (int j in found)
                                    foreach (DataRow second in secondGroups[secondKeys[j]])
                                        outputTable.Rows.Add(Values(first, second, routes[i, j].Weight, routes[i, j].AdditionalWeight));
                            }
                            else if (found.Count > 0 && (actionType == ActionType.Min || actionType == ActionType.Max))
                            {
                                // Ties go to the lowest index because OrderBy is stable, and only
                                // the chosen group's first row is written. A first row with no
                                // routed location gets no row for Min, Max, Average or Sum.
                                int j = actionType == ActionType.Min ? found.OrderBy(value).First() : found.OrderByDescending(value).First();
                                outputTable.Rows.Add(Values(first, secondGroups[secondKeys[j]][0], routes[i, j].Weight, routes[i, j].AdditionalWeight));
                            }
                            else if (found.Count > 0)
                            {
                                // Routes of 10 and 20 give 30 for Sum and 15 for Average.
                                double w = found.Sum(j => (double)routes[i, j].Weight), t = found.Sum(j => (double)routes[i, j].AdditionalWeight);
                                if (actionType == ActionType.Average) { w /= found.Count; t /= found.Count; }
                                outputTable.Rows.Add(Values(first, null, w, t));
                            }
                        }
                    }
                    // Invoke binds the grid on the control's thread and blocks until that is done;
                    // a cancelled run still shows its partial table.
                    owner.Invoke(new Action(() =>
                    {
                        owner.dtData = outputTable;
                        owner.gridControl3.DataSource = outputTable;
                    }));
                    owner.SetStatus(owner.cancel ? "Cancelled" : "Completed: " + outputTable.Rows.Count + " rows", 0);
                }
                catch (Exception ex)
                {
                    // Any failure, including one thrown out of Parallel.For, becomes a status
                    // message; the finally block hides the cancel button in every case.
                    owner.SetStatus("Error: " + ex.Message, 0);
                }
                finally
                {
                    owner.OnCancelVisible(false);
                }
            }
        }
    }
}
