using System.Collections.Generic;

internal sealed class IndexedNodeTable
{
    /// <summary>
    /// Keyed by SearchNode's own ordering, which never returns 0 for two distinct instances, so
    /// every node gets its own entry.
    /// </summary>
    private SortedList<SearchNode, SearchNode> sortedNodes = new SortedList<SearchNode, SearchNode>();
    private Dictionary<int, SearchNode> nodesById = new Dictionary<int, SearchNode>();

    public SearchNode this[int nodeId] => nodesById.TryGetValue(nodeId, out var node) ? node : null;

    public void Add(SearchNode node)
    {
        nodesById[node.NodeID] = node;
        sortedNodes.Add(node, node);
    }

    /// <summary>
    /// The open node with the lowest heuristic, left in the table; null when none is open.
    /// </summary>
    public SearchNode Pop() => sortedNodes.Count == 0 ? null : sortedNodes.Keys[0];

    public void Remove(SearchNode node) => sortedNodes.Remove(node);

    /// <summary>
    /// Detach before changing a node's ordering values and Attach after, so the sorted list stays valid.
    /// </summary>
    public void Detach(SearchNode node) => sortedNodes.Remove(node);

    public void Attach(SearchNode node) => sortedNodes[node] = node;

    public void Clear()
    {
        sortedNodes.Clear();
        nodesById.Clear();
    }
}
