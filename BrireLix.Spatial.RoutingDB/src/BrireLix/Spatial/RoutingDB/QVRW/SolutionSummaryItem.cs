/*
 * Holds six settable values with no logic: cluster and algorithm names, success and timeout flags,
 * a whole-number count of seconds and a comment. Nothing here checks them or keeps them
 * consistent, so success and timeout can both be true.
 */
namespace BrireLix.Spatial.RoutingDB.QVRW
{
    /// <summary>
    /// Summarizes results for individual iterations.
    /// </summary>
    public class SolutionSummaryItem
    {
        private string _Cluster;
        private bool _Success;
        private bool _TimedOut;
        private int _Seconds;
        private string _Algorithm;
        private string _Comment;
        public SolutionSummaryItem()
        {
        }
        public string Cluster { get => _Cluster; set => _Cluster = value; }
        public bool Success { get => _Success; set => _Success = value; }
        public bool TimedOut { get => _TimedOut; set => _TimedOut = value; }
        public int Seconds { get => _Seconds; set => _Seconds = value; }
        public string Algorithm { get => _Algorithm; set => _Algorithm = value; }
        public string Comment { get => _Comment; set => _Comment = value; }
    }
}
