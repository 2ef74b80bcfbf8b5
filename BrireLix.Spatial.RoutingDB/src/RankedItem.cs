/*
 * Orders items by NodeID. The constructor stores its arguments through properties and starts each
 * item with Active set to false.
 */
using System;

internal sealed partial class RankedItem : IComparable<RankedItem>
{
    private bool usedInCurrentPlan;
    private int nodeNumber;
    private int vehicleCount;
    private int planIndex;
    private float weight;
    private float additionalWeight;
    private float cost;

    public RankedItem(int nodeNumber, float weight, float additionalWeight, int vehicleCount, bool ExcludedFromPlan)
    {
        NodeID = nodeNumber;
        Weight = weight;
        AdditionalWeight = additionalWeight;
        PrevNodeID = vehicleCount;
        Active = false;
        OptimizeAdditionalWeight = ExcludedFromPlan;
    }

    public int CompareTo(RankedItem other)
    {
        int ret = NodeID.CompareTo(other.NodeID);
        if (ret == 0)
        {
            // Items with the same NodeID fall back to AdditionalWeight, in ascending order.
            ret = AdditionalWeight.CompareTo(other.AdditionalWeight);
        }
        return ret;
    }
}
