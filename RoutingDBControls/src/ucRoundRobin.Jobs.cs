/*
 * Background work for the round-robin screen's two optimiser runs. Run executes off the UI thread,
 * stores any failure and then sets finished. OnTimerTick polls that flag on each tick and, once it
 * is set, stops and disposes the timer and pushes the results into the grids and the status bar. A
 * failed optimisation goes to ShowCalculationError, and a successful one is displayed through
 * CrowsFlightJob.ShowResults.
 */
using System;

namespace RoutingDBControls
{
    /// <summary>
    /// The work of the round-robin screen's background jobs: each runs the optimiser on a task and
    /// its UI timer shows progress, then the results, on the screen's thread.
    /// </summary>
    public partial class ucRoundRobin
    {
        private sealed partial class RouteWeightJob
        {
            public void Run()
            {
                // Any exception is caught here so the worker cannot end unnoticed; its message
                // replaces the timing text shown at the end.
                try
                {
                    owner.optimizer.CalcRouteWeights(!weightByNode);
                }
                catch (Exception ex)
                {
                    statusText = ex.Message;
                }
                // finished is set only after any error text is stored, so the tick that sees it
                // true also sees the final status.
                finished = true;
            }

            public void OnTimerTick(object sender, EventArgs e)
            {
                if (!finished)
                {
                    // Until the job ends, each tick only refreshes the progress display from
                    // GetProgress.
                    owner.SetWeightProgress(owner.GetProgress());
                    return;
                }
                progressTimer.Stop();
                progressTimer.Dispose();
                // Closes the grid's update batch before refreshing it, then rebinds the arc grid
                // to the optimiser's current ArcList.
                owner.gcData.EndUpdate();
                owner.gcData.RefreshDataSource();
                owner.gcArcs.DataSource = owner.optimizer.ArcList;
                owner.SetCalculating(false);
                // statusText stays null unless Run caught an exception, so an error message wins;
                // otherwise 12.34 s elapsed shows as "12.3 s".
                owner.SetStatus(statusText ?? "Weights calculated in " + stopwatch.Elapsed.TotalSeconds.ToString("0.0") + " s", 0);
                owner.OnRouteChanged();
            }
        }

        private sealed partial class RouteCalcJob
        {
            public void Run()
            {
                try
                {
                    owner.optimizer.Optimise(useSelectedMethod, iterations);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                finished = true;
            }

            public void OnTimerTick(object sender, EventArgs e)
            {
                // Unlike the weight job, this tick shows no progress and just waits for Run to set
                // finished.
                if (!finished)
                    return;
                progressTimer.Stop();
                progressTimer.Dispose();
                // An error skips the result display entirely and hands the exception to
                // ShowCalculationError.
                if (error != null)
                {
                    owner.ShowCalculationError(error);
                    return;
                }
                // A fresh CrowsFlightJob shares this job's owner and stopwatch, so the shown time
                // covers the whole optimisation.
                new CrowsFlightJob { owner = owner, stopwatch = stopwatch }.ShowResults();
            }
        }

        private sealed partial class CrowsFlightJob
        {
            public void ShowResults()
            {
                owner.gcData.RefreshDataSource();
                owner.gcArcs.DataSource = owner.optimizer.ArcList;
                owner.SetCalculating(false);
                owner.SetStatus("Optimised in " + stopwatch.Elapsed.TotalSeconds.ToString("0.0") + " s", 0);
                owner.OnRouteChanged();
            }
        }
    }
}
