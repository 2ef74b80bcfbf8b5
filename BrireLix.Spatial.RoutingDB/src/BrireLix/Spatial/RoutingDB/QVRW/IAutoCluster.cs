/*
 * Describes a named clustering step that takes one subset of a QvrwProblem and returns another,
 * using projection, cluster-column and pool settings, and reports progress through a callback.
 */
using System;

namespace BrireLix.Spatial.RoutingDB.QVRW
{
    public interface IAutoCluster
    {
        string Name { get; }
        QvrwProblem Problem { get; set; }
        string ProjectionWKT { get; set; }
        string ClusterColumn { get; set; }
        string Pool { get; set; }

        QvrwProblem.Subset Process(QvrwProblem.Subset set);

        Action<string, int> Progress { get; set; }
        string SettingsString { get; set; }
    }
}
