namespace BrireLix.Spatial.VU
{
	/// <summary>
	/// is the item modified
	/// </summary>
	public interface IModifyDetectable
	{
		/// <summary>
		/// Compares current state against the baseline set by SetBaseline.
		/// </summary>
		bool IsModified();
		void SetBaseline(bool recursive);
	}
}
