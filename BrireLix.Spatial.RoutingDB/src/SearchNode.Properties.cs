/// <summary>
/// Node record of the A* search (IndexedNodeTable), ordered by its heuristic; the fields are in SearchNode.cs.
/// </summary>
internal sealed partial class SearchNode
{
    private bool active;

    public int NodeID { get => id; set => id = value; }
    public float Weight { get => x; set => x = value; }
    public float AdditionalWeight { get => y; set => y = value; }
    public int PrevNodeID { get => layer; set => layer = value; }
    public float Heuristic { get => size; set => size = value; }
    public bool Active { get => active; set => active = value; }

    public bool IsRegion() => isRegion;

    public float GetSize() => size;
}
