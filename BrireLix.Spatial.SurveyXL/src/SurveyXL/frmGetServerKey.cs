/*
 * Shows a borderless, topmost dialog that asks a WCF license service for a key and closes itself
 * with the outcome. On load it builds a client against the static LicenseServerURL, opens it and
 * starts an asynchronous GetKey call with the machine name, user name and a fixed product name.
 * The completion callback returns to the UI thread through Invoke and calls SetKey or SetError.
 * Like the Cancel button, these set DialogResult, close the client and close the form. Callers set
 * LicenseServerURL before showing the dialog and read Key or Error afterwards.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.ServiceModel;

namespace BrireLix.Spatial.SurveyXL
{
    [ComVisible(false)]
    public class frmGetServerKey : Form
    {
        /// <summary>
        /// Shared by every instance and read by InitClient when the form loads, so it must hold the
        /// service address before the dialog is shown.
        /// </summary>
        private static string _licenseServerURL;
        /// <summary>
        /// Created and opened in the Load handler, used by the completion callback, and closed by
        /// CloseClient on each exit path.
        /// </summary>
        private LicenseService.RequestServiceClient _client;
        private string _error;
        private string _key;

        public frmGetServerKey()
        {
            InitializeComponent();
        }


        public static string LicenseServerURL
        {
            get { return _licenseServerURL; }
            set { _licenseServerURL = value; }
        }

        /// <summary>
        /// Cancelling leaves Key unset and does not wait for a pending GetKey call; it only closes
        /// the client.
        /// </summary>
        void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;

            this.CloseClient();

            this.Close();
        }

        /// <summary>
        /// Close throws on a faulted channel, so a faulted client is aborted instead. Any other
        /// exception, including the one from a null _client when InitClient threw, is swallowed so
        /// the form still closes.
        /// </summary>
        private void CloseClient()
        {
            try
            {
                if (_client.State == System.ServiceModel.CommunicationState.Faulted)
                    _client.Abort();
                else
                    _client.Close();
            }
            catch { }
        }

        /// <summary>
        /// Only starts the request, and the reply arrives in CompleteGetKey. A failure while
        /// building, opening or calling the client closes the dialog with Abort through SetError.
        /// </summary>
        void frmGetServerKey_Load(object sender, EventArgs e)
        {
            try
            {

                _client = InitClient();
                _client.Open();

                LicenseService.GetKeyRequest request = new LicenseService.GetKeyRequest();
                request.machine = System.Environment.MachineName;
                request.userName = System.Environment.UserName;
                request.product = "Prime-Len Survey XL";

                // No async state is passed because CompleteGetKey ends the call through the shared
                // _client field.
                _client.BeginGetKey(request, CompleteGetKey, null);

            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                if (ex.InnerException != null)
                {
                    msg += "\r\n" + ex.InnerException.Message;
                    if (ex.InnerException.InnerException != null)
                        msg += "\r\n" + ex.InnerException.InnerException.Message;
                }

                this.SetError(ex.Message);
            }
        }

        /// <summary>
        /// Uses text messages in UTF-8 and a one-minute limit on open, send and close. A null or
        /// malformed LicenseServerURL makes the EndpointAddress constructor throw, which the Load
        /// handler reports as an error.
        /// </summary>
        public static LicenseService.RequestServiceClient InitClient()
        {
            var httpLicenseBindingWithEncoding = new WSHttpBinding
                                                     {
                                                         SendTimeout = TimeSpan.FromMinutes(1),
                                                         // Max time to wait for a sent message to be received by the service.
                                                         OpenTimeout = TimeSpan.FromMinutes(1), // Max time to wait for a client to connect with the service.
                                                         CloseTimeout = TimeSpan.FromMinutes(1), // Max time to wait for a client to receive close confirmation.
                                                         ReceiveTimeout = TimeSpan.FromMinutes(10),
                                                         // Max time to wait for any reply from the WCF service.
                                                         AllowCookies = false,
                                                         // Do not allow cookies.
                                                         BypassProxyOnLocal = false,
                                                         HostNameComparisonMode = HostNameComparisonMode.StrongWildcard,
                                                         MessageEncoding = WSMessageEncoding.Text,
                                                         // Send messages as text rather than binary.
                                                         UseDefaultWebProxy = true,
                                                         // Use the default proxy if defined.
                                                         TextEncoding = System.Text.Encoding.UTF8
                                                     };
            var licenseServiceClient = new LicenseService.RequestServiceClient(httpLicenseBindingWithEncoding, new EndpointAddress(LicenseServerURL));
            licenseServiceClient.Endpoint.Contract = System.ServiceModel.Description.ContractDescription.GetContract(typeof(LicenseService.IRequestService));
            return licenseServiceClient;
        }
    


        /// <summary>
        /// Runs on a thread chosen by WCF, not the UI thread, so both outcomes go through Invoke
        /// before the form is touched. If EndGetKey throws, the method returns after reporting the
        /// error and skips the key path.
        /// </summary>
        void CompleteGetKey(IAsyncResult ar)
        {
            LicenseService.GetKeyResponse response = null;
            try
            {
                response = _client.EndGetKey(ar);
            }
            catch (Exception ex)
            {
                this.Invoke(new ErrorCallback(SetError), new object[] { ex.Message });
                return;
            }

            object[] args = new object[] { response.GetKeyResult };
            this.Invoke(new KeyCallback(SetKey), args);
        }

        delegate void KeyCallback(string value);

        /// <summary>
        /// Closes the dialog with OK, and Key then holds GetKeyResult as the service returned it.
        /// </summary>
        private void SetKey(string value)
        {
            _key = value;
            DialogResult = DialogResult.OK;
            this.CloseClient();
            this.Close();
        }

        delegate void ErrorCallback(string error);

        /// <summary>
        /// Closes the dialog with Abort and keeps the message for the Error property, while Key
        /// stays unset.
        /// </summary>
        private void SetError(string error)
        {
            _error = error;
            DialogResult = DialogResult.Abort;
            this.CloseClient();
            this.Close();
        }

        public string Error
        {
            get { return _error; }
        }

        public string Key
        {
            get { return _key; }
        }

        #region Windows Forms Designer generated code


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox pictureBoxHeader;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panelClient;
        private System.Windows.Forms.Button btnCancel;


        private void InitializeComponent()
        {
            this.label2 = new System.Windows.Forms.Label();
            this.panelClient = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pictureBoxHeader = new System.Windows.Forms.PictureBox();
            this.panelClient.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHeader)).BeginInit();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(11, 82);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(86, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Requesting a Key";
            // 
            // panelClient
            // 
            this.panelClient.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelClient.Controls.Add(this.btnCancel);
            this.panelClient.Controls.Add(this.pictureBoxHeader);
            this.panelClient.Controls.Add(this.label2);
            this.panelClient.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelClient.Location = new System.Drawing.Point(0, 0);
            this.panelClient.Name = "panelClient";
            this.panelClient.Size = new System.Drawing.Size(281, 105);
            this.panelClient.TabIndex = 2;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(190, 77);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // pictureBoxHeader
            // 
            this.pictureBoxHeader.Image = (System.Drawing.Image)global::Images.GetBitmapSeven();
            this.pictureBoxHeader.Location = new System.Drawing.Point(3, 3);
            this.pictureBoxHeader.Name = "pictureBoxHeader";
            this.pictureBoxHeader.Size = new System.Drawing.Size(274, 72);
            this.pictureBoxHeader.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxHeader.TabIndex = 0;
            this.pictureBoxHeader.TabStop = false;
            // 
            // frmGetServerKey
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(281, 105);
            this.Controls.Add(this.panelClient);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.Name = "frmGetServerKey";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Prime-Len Survey XL";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmGetServerKey_Load);
            this.panelClient.ResumeLayout(false);
            this.panelClient.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHeader)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
