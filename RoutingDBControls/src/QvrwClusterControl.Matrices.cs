using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BrireLix.Spatial.RoutingDB;
using BrireLix.Spatial.RoutingDB.QVRW;

namespace RoutingDBControls
{
    public partial class QvrwClusterControl
    {
        /// <summary>A leg the router cannot route: costly enough that the solver avoids it.</summary>
        const double UnroutedLeg = 1e9;

        /// <summary>Rebuilds the router's node index before the batch of point lookups.</summary>
        private void PrepareRouter()
        {
            if (Router.NodeCount > 0)
                Router.RewarmCache();
        }

        /// <summary>
        /// The background run of CalculateWeights: each point goes to its nearest network node (its
        /// off-network distance and time kept per point), and the problem's distance and time
        /// matrices are filled from the router's matrix between those nodes (routed on the chosen
        /// weight, Attempts routes at a time). The UI timer shows progress and then the result.
        /// </summary>
        private sealed class CalculationRun
        {
            public QvrwClusterControl Owner;
            public Stopwatch Clock;
            public int Attempts;
            public bool Succeeded;
            public Exception Error;
            volatile bool finished;

            public void Run()
            {
                try
                {
                    QvrwProblem problem = Owner.Problem;
                    Router router = Owner.Router;
                    int n = problem.PointTable.Rows.Count;
                    var nodes = new string[n];
                    var nodeDistances = new double[n];
                    var nodeTimes = new double[n];
                    for (int i = 0; i < n; i++)
                    {
                        var pt = problem.GetPointGeometry(i, router.ProjectionWKT);
                        var near = router.GetNodeIdAndWeights(router.ProjectionWKT, pt.X, pt.Y);
                        nodes[i] = near.id;
                        nodeDistances[i] = near.dist;
                        nodeTimes[i] = near.time;
                    }
                    var legs = new Dictionary<(string, string), RouteResult>();
                    foreach (RouteResult r in router.FindRoutesMatrix(nodes.Distinct(), problem.WeightsIndex == 1, Attempts, true))
                        if (r.IsRouted)
                            legs[(r.StartNodeID, r.EndNodeID)] = r;
                    var distances = new double[n, n];
                    var times = new double[n, n];
                    for (int i = 0; i < n; i++)
                        for (int j = 0; j < n; j++)
                        {
                            if (nodes[i] == nodes[j])
                                continue;
                            bool found = legs.TryGetValue((nodes[i], nodes[j]), out RouteResult leg);
                            distances[i, j] = found ? leg.Weight : UnroutedLeg;
                            times[i, j] = found ? leg.AdditionalWeight : UnroutedLeg;
                        }
                    problem.Distances = distances;
                    problem.Times = times;
                    problem.NodeDistances = nodeDistances;
                    problem.NodeTimes = nodeTimes;
                    Succeeded = true;
                }
                catch (Exception ex)
                {
                    Error = ex;
                }
                finished = true;
            }

            public void OnTimerTick(object sender, EventArgs e)
            {
                Owner.SetStatus(Owner.calcStatusText, Owner.clusterProgressValue);
                if (!finished)
                    return;
                Owner.refreshTimer.Stop();
                Owner.Router.OnProgress -= Owner.SetCalcStatus;
                if (!Succeeded)
                {
                    Owner.ShowException(Error);
                    return;
                }
                Owner.SetBusy(false);
                Owner.SetStatus("Matrices calculated in " + Clock.Elapsed.TotalSeconds.ToString("0.0") + " s", 0);
                Owner.pointGrid.DataSource = Owner.Problem.PointTable;
            }
        }
    }
}
