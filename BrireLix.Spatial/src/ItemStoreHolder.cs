/// <summary>
/// Owns one TreeNode&lt;T&gt;, created with the holder, and exposes it through GetItems.
/// </summary>
internal class ItemStoreHolder<T>
{
	public ItemStoreHolder()
	{
	}

	public TreeNode<T> GetItems()
	{
		return this.items;
	}

	private TreeNode<T> items = new TreeNode<T>();
}
