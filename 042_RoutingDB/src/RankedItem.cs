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
        NodeNumber = nodeNumber;
        Weight = weight;
        AdditionalWeight = additionalWeight;
        VehicleCount = vehicleCount;
        UsedInCurrentPlan = false;
        this.ExcludedFromPlan = ExcludedFromPlan;
    }

    /// <summary>
    /// Orders by node number first, then by additional weight, so two items for the same node sort
    /// by that weight ascending. Other fields never affect the order.
    /// </summary>
    public int CompareTo(RankedItem other)
    {
        int ret = NodeNumber.CompareTo(other.NodeNumber);
        if (ret == 0)
        {
            ret = AdditionalWeight.CompareTo(other.AdditionalWeight);
        }
        return ret;
    }
}
