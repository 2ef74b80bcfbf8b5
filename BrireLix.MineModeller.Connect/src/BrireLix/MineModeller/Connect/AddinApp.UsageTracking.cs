// Missing members of AddinApp that the main window hands to 035's ucMainForm: a feature's use starts and stops around each run.
// Usage is reported to the host's feature-usage service, which is not here: the add-in keeps the features in use.
using System;
using System.Collections.Generic;

namespace BrireLix.MineModeller.Connect
{
    public partial class AddinApp
    {
        private readonly Dictionary<string, DateTime> featuresInUse = new Dictionary<string, DateTime>();

        /// <summary>The features whose use has started and not stopped, with the time each started.</summary>
        internal IReadOnlyDictionary<string, DateTime> FeaturesInUse => featuresInUse;

        public void StartUsageTracking(string feature)
        {
            featuresInUse[feature] = DateTime.Now;
        }

        public void StopUsageTracking(string feature)
        {
            featuresInUse.Remove(feature);
        }
    }
}
