namespace Bentley.UI.Vendor.Wpf
{
	/// <summary>
	/// Enum holding possible rotations of the design cube.
	/// </summary>
	public enum Rotation
	{
		/// <summary>
		/// Isometric.
		/// </summary>
		Isometric = 0,

		/// <summary>
		/// Right isometric.
		/// </summary>
		RightIsometric = 1,

		/// <summary>
		/// Left.
		/// </summary>
		Left = 2,

		/// <summary>
		/// Right.
		/// </summary>
		Right = 3,

		/// <summary>
		/// Front.
		/// </summary>
		Front = 4,

		/// <summary>
		/// Back.
		/// </summary>
		Rear = 5,

		/// <summary>
		/// Top.
		/// </summary>
		Top = 6,

		/// <summary>
		/// Bottom.
		/// </summary>
		Bottom = 7,
	}
}
