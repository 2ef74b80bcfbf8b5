using System.Collections.Generic;

internal sealed class IndexedNodeTable
{
    /// <summary>
    /// Keyed by SearchNode's own ordering, which never returns 0 for two distinct instances, so
    /// every node gets its own entry.
    /// </summary>
    private SortedList<SearchNode, SearchNode> sortedNodes = new SortedList<SearchNode, SearchNode>();
    private Dictionary<int, SearchNode> nodesById = new Dictionary<int, SearchNode>();
}
