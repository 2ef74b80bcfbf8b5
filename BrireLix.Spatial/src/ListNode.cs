/// <summary>
/// Doubly linked list node with a long Timestamp and neighbour links.
/// </summary>
internal sealed class ListNode
{
	public ListNode()
	{
	}

	internal long Timestamp;

	internal ListNode Next;

	internal ListNode Previous;
}
