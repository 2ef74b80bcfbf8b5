/*
 * Shows a borderless, top-most splash form that, as soon as it loads, asks a web service to
 * release the current licence key, then closes itself with a result code. The call uses the
 * client's Begin/End asynchronous pair, and its completion callback marshals back to the form with
 * Invoke. The result is OK on success, Abort on any error (the text is kept for GetErrorMessage),
 * or Cancel when the user confirms cancelling.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.ServiceModel;
using System.Text;
using System.Windows.Forms;
using BrireLix.MineModeller.Connect;
using BrireLix.MineModeller.Connect.Properties;

internal sealed class ActivationForm : Form
{
    /// <summary>
    /// Created in the Load handler. Every exit path closes it through CloseClient.
    /// </summary>
    private RequestServiceClient client;
    private string errorMessage;
    private IContainer components;
    private PictureBox logoPictureBox;
    private Label statusLabel;
    private Panel borderPanel;
    private Button cancelButton;

    public ActivationForm()
    {
        InitializeComponent();
    }

    private void CancelButton_Click(object sender, EventArgs e)
    {
        if (MessageBox.Show(StringResources.GetString(438630150), string.Empty, MessageBoxButtons.YesNoCancel) == System.Windows.Forms.DialogResult.Yes)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            CloseClient();
            this.Close();
        }
    }

    private void CloseClient()
    {
        // A faulted channel cannot be closed gracefully, so it is aborted; otherwise Close ends
        // the session normally.
        if (client.State == CommunicationState.Faulted)
            client.Abort();
        else
            client.Close();
    }

    /// <summary>
    /// The request carries the saved key and the application name. A failure while creating the
    /// client, opening it or starting the call goes to Fail with up to two levels of
    /// inner-exception messages appended. For example, an outer and an inner exception give the
    /// outer message, then the resource separator, then the inner message.
    /// </summary>
    private void ActivationForm_Load(object sender, EventArgs e)
    {
        try
        {
            client = KeyRequestDialog.CreateServiceClient();
            client.Open();

            var request = new ReleaseKeyRequest();
            request.key = BrireLix.Spatial.Parameters.TheParameters.Key;
            request.product = StringResources.GetString(438627248);
            client.BeginReleaseKey(request, new AsyncCallback(ReleaseKeyCompleted), null);
        }
        catch (Exception exception)
        {
            string ex = exception.Message;
            if (exception.InnerException != null)
            {
                ex = ex + StringResources.GetString(438628173) + exception.InnerException.Message;
                if (exception.InnerException.InnerException != null)
                    ex = ex + StringResources.GetString(438628173) + exception.InnerException.InnerException.Message;
            }
            Fail(ex);
        }
    }

    private void ReleaseKeyCompleted(IAsyncResult result)
    {
        try
        {
            client.EndReleaseKey(result);
        }
        catch (Exception exception)
        {
            // The completion callback may run on a worker thread, so Invoke runs Fail on the
            // form's UI thread, where the form's properties may be changed.
            this.Invoke(new ErrorCallback(Fail), new object[] { exception.Message });
            return;
        }
        this.Invoke(new SuccessCallback(OnReleaseSucceeded));
    }

    private void OnReleaseSucceeded()
    {
        this.DialogResult = System.Windows.Forms.DialogResult.OK;
        CloseClient();
        this.Close();
    }

    private void Fail(string message)
    {
        errorMessage = message;
        this.DialogResult = System.Windows.Forms.DialogResult.Abort;
        CloseClient();
        this.Close();
    }

    /// <summary>
    /// Null unless Fail has run.
    /// </summary>
    public string GetErrorMessage()
    {
        return errorMessage;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        statusLabel = new Label();
        logoPictureBox = new PictureBox();
        borderPanel = new Panel();
        cancelButton = new Button();
        ((ISupportInitialize)logoPictureBox).BeginInit();
        borderPanel.SuspendLayout();
        this.SuspendLayout();
        statusLabel.AutoSize = true;
        statusLabel.Location = new Point(11, 82);
        statusLabel.Name = StringResources.GetString(438625961);
        statusLabel.Size = new Size(99, 13);
        statusLabel.TabIndex = 1;
        statusLabel.Text = StringResources.GetString(438630046);
        logoPictureBox.Image = Resources.MineModellerLogo;
        logoPictureBox.Location = new Point(10, 3);
        logoPictureBox.Name = StringResources.GetString(438629288);
        logoPictureBox.Size = new Size(262, 64);
        logoPictureBox.SizeMode = PictureBoxSizeMode.Zoom;
        logoPictureBox.TabIndex = 0;
        logoPictureBox.TabStop = false;
        borderPanel.BorderStyle = BorderStyle.FixedSingle;
        borderPanel.Controls.Add(cancelButton);
        borderPanel.Controls.Add(logoPictureBox);
        borderPanel.Controls.Add(statusLabel);
        borderPanel.Dock = DockStyle.Fill;
        borderPanel.Location = new Point(0, 0);
        borderPanel.Name = StringResources.GetString(438630069);
        borderPanel.Size = new Size(281, 105);
        borderPanel.TabIndex = 2;
        cancelButton.Location = new Point(190, 77);
        cancelButton.Name = StringResources.GetString(438630055);
        cancelButton.Size = new Size(75, 23);
        cancelButton.TabIndex = 2;
        cancelButton.Text = StringResources.GetString(438626259);
        cancelButton.UseVisualStyleBackColor = true;
        cancelButton.Click += new EventHandler(CancelButton_Click);
        this.AutoScaleDimensions = new SizeF(6f, 13f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.BackColor = Color.White;
        this.ClientSize = new Size(281, 105);
        this.Controls.Add(borderPanel);
        this.FormBorderStyle = FormBorderStyle.None;
        this.MaximizeBox = false;
        this.Name = StringResources.GetString(438629975);
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.CenterScreen;
        this.Text = StringResources.GetString(438627248);
        this.TopMost = true;
        this.Load += new EventHandler(ActivationForm_Load);
        ((ISupportInitialize)logoPictureBox).EndInit();
        borderPanel.ResumeLayout(false);
        borderPanel.PerformLayout();
        this.ResumeLayout(false);
    }

    private delegate void ErrorCallback(string message);

    private delegate void SuccessCallback();
}
