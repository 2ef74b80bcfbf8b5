/*
 * Borderless dialog that asks the licence server for a key as soon as it loads. The load handler
 * builds a client with CreateClient and sends the machine name, user name and product ID through
 * an asynchronous GetKey call. The callback marshals back to the UI thread. Success stores the
 * returned key and closes with OK, any failure stores an error message and closes with Abort, and
 * Cancel closes with Cancel. Callers read GetLicenseKey or GetErrorMessage once the dialog has
 * closed.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BrireLix.Survey.MineModeller.LicenseService;
using System.ServiceModel;


internal sealed partial class KeyRequestForm : Form
{

	#region private members

	private BrireLix.Survey.MineModeller.LicenseService.RequestServiceClient m_client;
	private string m_sError = null;
	private string m_sKey = null;

	private string m_sProductID = "Log In";

	#endregion

	#region constructors

	public KeyRequestForm(string sProductID)
	{
		// set product ID
		m_sProductID = sProductID;

		InitializeComponent();

	}

	#endregion

	#region privates

	#region private event handlers

	private void CloseButtonClick(object sender, EventArgs e)
	{
		// cancel download
		this.DialogResult = DialogResult.Cancel;

		// Cancel closes without confirmation, shutting the channel whether or not the call has
		// finished.
		AbortService();

		// close down the form
		this.Close();

	}

	#endregion

	#region private functions

	private void AbortService()
	{
		// Exceptions from closing are swallowed so shutting the form never fails here, including
		// when no client was created.
		try
		{
			if (m_client.State == CommunicationState.Faulted)
				m_client.Abort();
			else
				m_client.Close();
		}
		catch
		{
		}

	}

	#endregion

	#endregion

	#region publics

	#region public events

	private void CheckLicenseFormLoad(object sender, EventArgs e)
	{
		try
		{
			// create client
			m_client = KeyRequestForm.CreateClient();
			m_client.Open();

			BrireLix.Survey.MineModeller.LicenseService.GetKeyRequest request = new BrireLix.Survey.MineModeller.LicenseService.GetKeyRequest();

			request.machine = System.Environment.MachineName;
			request.userName = System.Environment.UserName;
			request.product = m_sProductID;

			// call the service
			m_client.BeginGetKey(request, this.GetKeyResponseReceived, null);

		}
		catch (Exception ex)
		{
			// build error
			string ex_loc = ex.Message;
			// Joins up to two inner exception messages with " : ", so a three-level chain reads
			// "Outer : Inner : Innermost".
			if (ex.InnerException != null)
			{
				ex_loc += " : " + ex.InnerException.Message;
				if (ex.InnerException.InnerException != null)
					ex_loc += " : " + ex.InnerException.InnerException.Message;
			}

			this.DisplayError(ex_loc);
		}

	}

	/// <summary>
	/// Static and also used by KeyReleaseForm. It builds a text-encoded UTF-8 WSHttpBinding with
	/// one-minute open, close and send timeouts and a ten-minute receive timeout, pointed at the
	/// LicenseServerURL setting.
	/// </summary>
	public static BrireLix.Survey.MineModeller.LicenseService.RequestServiceClient CreateClient()
	{
		// create binding
		WSHttpBinding binding = new WSHttpBinding();
		binding.CloseTimeout = System.TimeSpan.FromMinutes(1);
		binding.OpenTimeout = System.TimeSpan.FromMinutes(1);
		binding.ReceiveTimeout = System.TimeSpan.FromMinutes(10);
		binding.SendTimeout = System.TimeSpan.FromMinutes(1);
		binding.AllowCookies = false;
		binding.BypassProxyOnLocal = false;
		binding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
		binding.MessageEncoding = WSMessageEncoding.Text;
		binding.UseDefaultWebProxy = true;
		binding.TextEncoding = System.Text.Encoding.UTF8;

		// create the client
		RequestServiceClient client = new RequestServiceClient(binding, new EndpointAddress(BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().LicenseServerURL));
		return client;
	}

	private void GetKeyResponseReceived(IAsyncResult result)
	{
		BrireLix.Survey.MineModeller.LicenseService.GetKeyResponse response = null;
		// The callback may arrive off the UI thread, so both outcomes below go through Invoke
		// before touching the form.
		try
		{
			//Call the end iasync method and the response returned from the async call.
			response = m_client.EndGetKey(result);
		}
		catch (Exception ex)
		{
			// handle the error
			this.Invoke(new ShowErrorDelegate(this.DisplayError), new object[] { ex.Message });

			return;
		}

		// Invoke takes its arguments as an object array, here holding only the key string.
		object[] objs = new object[1];
		objs[0] = response.GetKeyResult;

		// update form
		this.Invoke(new SetKeyDelegate(this.SetKey), objs);

	}

	private void SetKey(string key)
	{
		// set the key
		m_sKey = key;

		this.DialogResult = DialogResult.OK;

		// close down
		AbortService();

		this.Close();

	}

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

	#endregion

	#region public properties

	public string GetErrorMessage()
	{
		return m_sError;
	}

	public string GetLicenseKey()
	{
		return m_sKey;
	}

	#endregion

	#endregion

	private delegate void SetKeyDelegate(string key);

	private delegate void ShowErrorDelegate(string sError);
}
