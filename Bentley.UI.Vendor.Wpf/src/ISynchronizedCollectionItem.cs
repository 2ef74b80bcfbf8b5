namespace Bentley.UI.Vendor.Wpf
{
	/// <summary>
	/// Interface for objects that need to know when they are added to and
	/// removed from collections that use SynchronizedCollectionItem.
	/// </summary>
	public interface ISynchronizedCollectionItem
	{
		/// <summary>
		/// Called when the item joins a synchronized collection.
		/// </summary>
		void OnAddedToCollection ();
		void OnRemovedFromCollection ();
	}
}
