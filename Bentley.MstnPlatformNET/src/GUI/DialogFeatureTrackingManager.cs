/*
 * Implements the dialog feature-tracking interface as a lazily created singleton that registers
 * itself with the shared DialogInformation type when it is created. When a dialog opens, its
 * information is checked, and a usable tracking id is parsed into a Guid and recorded through
 * FeatureTracking.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Bentley.Internal.MstnPlatformNET;

namespace Bentley.MstnPlatformNET.GUI
{
	using IFTM = Bentley.UI.Attributes.IDialogFeatureTrackingManager;

	/// <summary>
	/// Provides implementation of the IDialogFeatureTrackingManager interface.
	/// </summary>
	/// <ingroup Managed_GUI_Management_XAttributes
	/// <ingroup CSHARP_Managed_GUI_Management_XAttributes
	public class DialogFeatureTrackingManager : IFTM, IDisposable
	{
		/// <ignore>
		static DialogFeatureTrackingManager s_instance = null;

		//=======================================================================================
		//! private constructor
		//+===============+===============+===============+===============+===============+======
		private DialogFeatureTrackingManager ()
		{
			// Creating the singleton publishes it as the tracking manager on the shared
			// DialogInformation type, which is why Initialize only needs to touch Instance.
			UI.Attributes.DialogInformation.IDialogFeatureTrackingManager = (IFTM)this;
		}
		//=======================================================================================
		//! protected dispose method
		//+===============+===============+===============+===============+===============+======
		protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}
		//=======================================================================================
		//! public dispose method
		//+===============+===============+===============+===============+===============+======
		public void Dispose ()
		{
			// The protected Dispose does nothing, so disposing only suppresses finalization and
			// leaves the registration in place.
			Dispose (true);
			GC.SuppressFinalize (this);
		}

		#region IFTM members
		/// <summary>
		/// Returns the singleton instance of the Feature Tracking Manager
		/// </summary>
		public static DialogFeatureTrackingManager Instance
		{
			get
			{
				// Created on first access; every later access returns the same object.
				if (s_instance == null)
					s_instance = new DialogFeatureTrackingManager ();
				
				return s_instance;
			}
		}
		/// <summary>
		/// Initializes the Singleton Instance
		/// </summary>
		public static void Initialize ()
		{
			// The local is never used; reading Instance is what forces creation and registration.
			DialogFeatureTrackingManager dummy = Instance;
		}
		//=======================================================================================
		//! public virtual method to track the feature
		//+===============+===============+===============+===============+===============+======
		public virtual void FeatureTrackOpen (object dialog)
		{
			// Wraps the raw dialog in this namespace's DialogInformation and reuses the Info path,
			// so overriding FeatureTrackOpenInfo affects both entry points.
			DialogInformation dlgInfo = new DialogInformation (dialog);
			this.FeatureTrackOpenInfo (dlgInfo);
		}
		//=======================================================================================
		//! public virtual method to track the feature
		//+===============+===============+===============+===============+===============+======
		public virtual void FeatureTrackOpenInfo (Bentley.UI.Attributes.DialogInformation dialogInfo)
		{
			// Unpopulated information, or a null or empty tracking id, records nothing.
			if (dialogInfo.Populated)
			{
				// track the feature
				if (null != dialogInfo.FeatureTrackingId && dialogInfo.FeatureTrackingId.Length > 0)
				{
					try
					{
						// new Guid(string) throws for text not in a GUID format, and the catch
						// swallows that and any MarkFeature failure; for example, an id of "abc"
						// throws FormatException and nothing is recorded.
						System.Guid featureGuid = new System.Guid (dialogInfo.FeatureTrackingId);
						FeatureTracking.MarkFeature (featureGuid);
					}
					catch (Exception ex)
					{ }
				}
			}
		}
		#endregion	
	}
}
