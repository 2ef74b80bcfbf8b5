/*
 * Borderless dialog that releases the current licence key back to the server as soon as it loads.
 * The load handler builds a client through KeyRequestForm.CreateClient and sends the stored key
 * and product ID with an asynchronous ReleaseKey call. The callback then marshals back to the UI
 * thread to close the form. The caller reads DialogResult afterwards: OK on success, Abort on
 * failure with GetErrorMessage holding the text, or Cancel if the user confirms leaving early.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Survey.MineModeller.LicenseService;
using System.ServiceModel;

internal sealed partial class KeyReleaseForm : Form
{

	#region private members

	private BrireLix.Survey.MineModeller.LicenseService.RequestServiceClient m_client;
	/// <summary>
	/// Stays null unless DisplayError runs, so a null value after closing means no error was
	/// recorded.
	/// </summary>
	private string m_sError = null;

	private string m_sProductID = "Log In";

	#endregion

	#region constructors

	public KeyReleaseForm(string sProductID)
	{
		// set product ID
		m_sProductID = sProductID;

		InitializeComponent();

	}

	#endregion

	#region privates

	#region private event handlers

	/// <summary>
	/// Asks for confirmation first; only Yes closes the form, while No and Cancel leave it open
	/// with the release call still pending.
	/// </summary>
	private void CloseButtonClick(object sender, EventArgs e)
	{
		// display warning
		if (System.Windows.Forms.MessageBox.Show("WARNING\n\nClosing the application without releasing your licence can result in a denial of service for other users.\n\nClose down, without releasing licence?", string.Empty, MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
		{
			// cancel download
			this.DialogResult = DialogResult.Cancel;

			AbortService();

			// close down the form
			this.Close();
		}

	}

	#endregion

	#region private functions

	private void AbortService()
	{
		// A faulted channel cannot be closed gracefully, so it is aborted instead.
		if (m_client.State == CommunicationState.Faulted)
			m_client.Abort();
		else
			m_client.Close();

	}

	#endregion

	#endregion

	#region publics

	#region public events

	private void ReleaseLicenseFormLoad(object sender, EventArgs e)
	{
		try
		{
			// create client
			m_client = KeyRequestForm.CreateClient();
			m_client.Open();

			// create a service request
			// release key
			BrireLix.Survey.MineModeller.LicenseService.ReleaseKeyRequest request = new BrireLix.Survey.MineModeller.LicenseService.ReleaseKeyRequest();

			request.key = BrireLix.Spatial.Parameters.TheParameters.Key;
			request.product = m_sProductID;

			// call the service
			m_client.BeginReleaseKey(request, this.ReleaseKeyResponseReceived, null);

		}
		catch (Exception ex)
		{
			// build error
			string ex_loc = ex.Message;
			// Joins the message with up to two inner exception messages, for example "Outer :
			// Inner : Innermost"; deeper levels are dropped.
			if (ex.InnerException != null)
			{
				ex_loc += " : " + ex.InnerException.Message;
				if (ex.InnerException.InnerException != null)
					ex_loc += " : " + ex.InnerException.InnerException.Message;
			}

			this.DisplayError(ex_loc);
		}

	}

	private void ReleaseKeyResponseReceived(IAsyncResult result)
	{
		// The callback may run off the UI thread, so both outcomes below go through Invoke before
		// touching the form.
		try
		{
			//Call the end iasync method and the response returned from the async call.
			m_client.EndReleaseKey(result);
		}
		catch (Exception ex)
		{
			// handle the error
			this.Invoke(new ShowErrorDelegate(this.DisplayError), new object[] { ex.Message });

			return;
		}

		// update form
		this.Invoke(new CompleteDelegate(this.FormUpdate));

	}

	private delegate void ShowErrorDelegate(string sError);

	private void DisplayError(string sError)
	{
		// set the error
		m_sError = sError;

		// close
		this.DialogResult = DialogResult.Abort;

		// close down the service
		AbortService();

		this.Close();

	}

	private delegate void CompleteDelegate();

	private void FormUpdate()
	{
		// close out with ok result
		this.DialogResult = DialogResult.OK;

		// close down
		AbortService();

		this.Close();

	}

	#endregion

	#region public properties

	public string GetErrorMessage()
	{
		return m_sError;
	}

	#endregion

	#endregion
}
