/// <summary>
/// Singly linked node holding a long value and a link to the next node.
/// </summary>
internal sealed class ChainNode
{
    internal long Value;
    internal ChainNode Next;

    public ChainNode()
    {
    }
}
