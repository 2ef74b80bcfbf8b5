/*
 * Event data naming which edit operation changed an edit object; the operation is fixed at
 * construction and is read-only afterwards.
 */
using System;

namespace BrireLix.Spatial.VU
{
	public sealed class EditObjectChangedEventArgs : EventArgs
	{
		#region Variables
		private EditObjectOperations operation;
		#endregion
		#region Constructors
		public EditObjectChangedEventArgs(EditObjectOperations operation)
		{
			this.operation = operation;
		}
		#endregion
		#region Properties
		public EditObjectOperations Operation { get { return this.operation; } }
		#endregion
	}
}
