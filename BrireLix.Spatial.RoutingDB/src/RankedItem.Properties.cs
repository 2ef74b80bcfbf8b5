/// <summary>
/// Node record of the Dijkstra searches (RecordIndex); the fields are in RankedItem.cs.
/// </summary>
internal sealed partial class RankedItem
{
    private bool optimizeAdditionalWeight;

    public int NodeID { get => nodeNumber; set => nodeNumber = value; }
    public int PrevNodeID { get => vehicleCount; set => vehicleCount = value; }
    public float Weight { get => weight; set => weight = value; }
    public float AdditionalWeight { get => additionalWeight; set => additionalWeight = value; }
    public bool Active { get => usedInCurrentPlan; set => usedInCurrentPlan = value; }
    public bool OptimizeAdditionalWeight { get => optimizeAdditionalWeight; set => optimizeAdditionalWeight = value; }

    /// <summary>
    /// The weight being minimised.
    /// </summary>
    public float Cost => optimizeAdditionalWeight ? additionalWeight : weight;
}
