using System;

namespace BrireLix.Schedule.Core
{
	/// <summary>
	/// Called before an item's ID is changed; return false to refuse the change
	/// </summary>
	/// <param name="me">Item whose ID changes</param>
	/// <param name="newID">The proposed ID</param>
	/// <returns>True if the change is allowed</returns>
	public delegate bool ChangeIDDelegate(IIdentified me, string newID);

	/// <summary>
	/// Used to provide uniform access to item IDs
	/// </summary>
	public interface IIdentified
	{
		/// <summary>
		/// ID of the item.  If you set this, check the ChangeID
		/// delegate first.
		/// </summary>
		string ID
		{
			get;
			set;
		}

		/// <summary>
		/// Delegate to be called if we are changing the ID
		/// </summary>
		ChangeIDDelegate ChangeID
		{
			get;
			set;
		}
	}
}
