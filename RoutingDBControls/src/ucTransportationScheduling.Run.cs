using System;
using BrireLix.Routing.Network.Optimize;

namespace RoutingDBControls
{
    public partial class ucTransportationScheduling
    {
        sealed partial class OptimizationContext
        {
            /// <summary>The background run of a loaded model; the results are shown on the screen's thread.</summary>
            public void Run()
            {
                owner.OnCancelVisible(true);
                OptimizeTransportation.Run(depots, owner.router, useAlternateMode, costWeight, timeWeight, () => owner.cancelled);
                owner.OnCancelVisible(false);
                owner.Invoke(new Action(() => owner.DisplayDepots(depots)));
                if (!string.IsNullOrEmpty(depots.Error))
                    LogFailure(depots);
            }
        }
    }
}
