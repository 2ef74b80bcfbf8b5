// The dialog that fetches the licence key from the licence key service (WCF GetKey) for this product, machine and user, as
// ActivationForm releases it: it names the service client both use (CreateServiceClient, at the address in the settings).
// The result is OK with the key, Abort with the error kept for GetErrorMessage, or Cancel.
using System;
using System.ServiceModel;
using System.Windows.Forms;
using BrireLix.MineModeller.Connect;
using BrireLix.MineModeller.Connect.Properties;

internal sealed class KeyRequestDialog : Form
{
    private RequestServiceClient client;
    private string licenseKey;
    private string errorMessage;

    public KeyRequestDialog()
    {
        Text = StringResources.GetString(438627248);
        FormBorderStyle = FormBorderStyle.None;
        StartPosition = FormStartPosition.CenterScreen;
        ClientSize = new System.Drawing.Size(281, 105);
        var cancel = new Button { Text = "Cancel", Location = new System.Drawing.Point(190, 77) };
        cancel.Click += (s, e) => { DialogResult = DialogResult.Cancel; CloseClient(); Close(); };
        Controls.Add(cancel);
        Load += KeyRequestDialog_Load;
    }

    internal static RequestServiceClient CreateServiceClient()
    {
        return new RequestServiceClient(new WSHttpBinding(SecurityMode.None), new EndpointAddress(Settings.Default.LicenseServerURL));
    }

    private void KeyRequestDialog_Load(object sender, EventArgs e)
    {
        try
        {
            client = CreateServiceClient();
            client.Open();
            var request = new GetKeyRequest(StringResources.GetString(438627248), Environment.MachineName, Environment.UserName);
            client.BeginGetKey(request, GetKeyCompleted, null);
        }
        catch (Exception exception)
        {
            Fail(exception.InnerException == null ? exception.Message : exception.Message + " " + exception.InnerException.Message);
        }
    }

    private void GetKeyCompleted(IAsyncResult result)
    {
        try
        {
            licenseKey = client.EndGetKey(result).GetKeyResult;
        }
        catch (Exception exception)
        {
            Invoke(new Action<string>(Fail), exception.Message);
            return;
        }
        Invoke(new Action(() => { DialogResult = DialogResult.OK; CloseClient(); Close(); }));
    }

    private void Fail(string message)
    {
        errorMessage = message;
        DialogResult = DialogResult.Abort;
        CloseClient();
        Close();
    }

    private void CloseClient()
    {
        if (client == null) return;
        if (client.State == CommunicationState.Faulted) client.Abort(); else client.Close();
    }

    public string GetLicenseKey() { return licenseKey; }

    public string GetErrorMessage() { return errorMessage; }
}
