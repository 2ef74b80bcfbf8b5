using System.Windows.Forms;


namespace Bentley.MstnPlatformNET.GUI
{
	/// <summary>
	/// Contains information about a .NET Dialog
	/// </summary> 
    /// <ingroup Managed_GUI_Management_XAttributes
	public class DialogInformation : Bentley.UI.Attributes.DialogInformation
	{
		/// <summary>
		/// Constructor that initializes DialogInformation
		/// </summary>
		/// <param name="dialog">The .NET Dialog</param>
		public DialogInformation (object dialog) : base (dialog)
		{
		}
	}
}
