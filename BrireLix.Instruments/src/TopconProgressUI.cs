/*
 * Shows one status label during a download, which Status updates from any thread.
 */
namespace BrireLix.Instruments;

using System;
using System.Windows.Forms;

public class TopconProgressUI : UserControl
{
    private System.ComponentModel.IContainer components;
    private Label txtStatus;

    public TopconProgressUI() => this.InitializeComponent();

    public void Status(string txt)
    {
        // Status is called from the serial download, which can run on a timer thread, so the
        // update is sent to the label's UI thread with Invoke when the caller is on another
        // thread.
        if (this.txtStatus.InvokeRequired)
        {
            this.txtStatus.Invoke(new Action(() => this.txtStatus.Text = txt));
            return;
        }

        this.txtStatus.Text = txt;
    }

    private void SetStatus(string s) => this.txtStatus.Text = s;

    private void TopconProgressUI_Load(object sender, EventArgs e) { }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.txtStatus = new Label();
        this.SuspendLayout();
        this.txtStatus.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.txtStatus.Location = new System.Drawing.Point(3, 0);
        this.txtStatus.Name = "txtStatus";
        this.txtStatus.Padding = new Padding(5);
        this.txtStatus.Size = new System.Drawing.Size(225, 62);
        this.txtStatus.TabIndex = 0;
        this.txtStatus.Text = "Placeholder Text for Status Readout";


        this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add(this.txtStatus);
        this.Name = "TopconProgressUI";
        this.Size = new System.Drawing.Size(231, 215);
        this.Load += new EventHandler(TopconProgressUI_Load);
        this.ResumeLayout(false);
    }
}
