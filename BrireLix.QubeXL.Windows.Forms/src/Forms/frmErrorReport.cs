/*
 * Builds a plain-text crash report from an exception chain and shows it in a read-only multiline
 * text box, with buttons to copy it, open an issue page in the browser, or end the application.
 * The constructor lays out the controls, and callers then assign the Exception property to fill
 * the report before showing the form.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace BrireLix.QubeXL.Windows.Forms.Forms
{
  /// <summary>
  /// Dialog that shows an exception chain plus machine details and offers copy, bug report and
  /// quit.
  /// </summary>
  public class frmErrorReport : Form
  {
    #region Fields

    private System.ComponentModel.IContainer components = null;
    private Label lblInfo;
    private TextBox txtError;
    private Label lblError;
    private Button btnCopy;
    private Button btnBugLink;
    private Button btnExit2;

    #endregion

    #region Constructors

    public frmErrorReport()
    {
      InitializeComponent();
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// The property is write-only: each set walks from the given exception through every
    /// InnerException until one is null, and replaces the whole report. A null value skips the
    /// loop, leaving only a leading line break and the machine details.
    /// </summary>
    public Exception Exception
    {
      set
      {
        var message = new System.Text.StringBuilder();

        Exception ex = value;

        while (ex != null)
        {
          // A separator goes before every exception after the first, so the outermost one has
          // none.
          if (message.Length > 0) message.Append("\r\n\r\nInner Exception\r\n");

          // Each field is appended on its own line.
          message.Append("Message : " + ex.Message + "\r\n");
          message.Append("Source : " + ex.Source + "\r\n");
          // TargetSite can be null, for example for an exception that was never thrown; the
          // null-conditional then adds an empty value instead of throwing.
          message.Append("Target : " + ex.TargetSite?.ToString() + "\r\n");
          message.Append("Stack : " + ex.StackTrace);

          if (ex.Data != null)
          {
            // Data keys may be of any type; each is written using its string form.
            foreach (object key in ex.Data.Keys)
            {
              message.Append("\r\n\r\n");
              message.Append(key);
              message.Append(" : ");
              message.Append(ex.Data[key]);
            }
          }

          ex = ex.InnerException;
        }

        // Environment details are added once, after the whole inner-exception chain.
        message.Append("\r\n");
        message.Append("Machine name : " + Environment.MachineName + "\r\n");
        message.Append("Domain : " + Environment.UserDomainName + "\r\n");
        message.Append("User name : " + Environment.UserName + "\r\n");
        message.Append("OS version : " + Environment.OSVersion.ToString() + "\r\n");
        // This is the stack at the moment the setter runs, not where the exception was thrown.
        message.Append("Stack : " + Environment.StackTrace);

        txtError.Text = message.ToString();
      }
    }

    #endregion

    #region Event Handlers

    private void btnBugLink_Click(object sender, EventArgs e)
    {
      try
      {
        // Disabling the form blocks repeated clicks while the browser is launched; finally
        // re-enables it even if the launch fails.
        this.Enabled = false;

        Process.Start("https://issues.example/");
      }
      catch (Exception ex)
      {
        MessageBox.Show("Unknown Error: " + ex.Message);
      }
      finally
      {
        this.Enabled = true;
      }
    }

    private void btnCopy_Click(object sender, EventArgs e)
    {
      // SetText throws when the text is empty, so copying an empty report fails.
      Clipboard.Clear();
      Clipboard.SetText(txtError.Text);
    }

    private void btnExit_Click(object sender, EventArgs e)
    {
      Close();
    }

    private void btnExit2_Click(object sender, EventArgs e)
    {
      // Ends the whole application, not just this dialog.
      Application.Exit();
    }

    #endregion

    /// <summary>
    /// Designer components are released only on an explicit Dispose, not from the finalizer path;
    /// base disposal runs in both cases.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null)) components.Dispose();
      base.Dispose(disposing);
    }

    #region Designer

    /// <summary>
    /// txtError is anchored on all four sides, so it is the only control that grows or shrinks when
    /// the tool window is resized.
    /// </summary>
    private void InitializeComponent()
    {
      lblInfo = new Label();
      txtError = new TextBox();
      lblError = new Label();
      btnCopy = new Button();
      btnBugLink = new Button();
      btnExit2 = new Button();
      SuspendLayout();
      // 
      // lblInfo
      // 
      lblInfo.AutoSize = true;
      lblInfo.Location = new System.Drawing.Point(24, 17);
      lblInfo.Margin = new Padding(6, 0, 6, 0);
      lblInfo.Name = "lblInfo";
      lblInfo.Size = new System.Drawing.Size(799, 75);
      lblInfo.TabIndex = 0;
      lblInfo.Text = "";
      // 
      // txtError
      // 
      txtError.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      txtError.Location = new System.Drawing.Point(24, 200);
      txtError.Margin = new Padding(6, 6, 6, 6);
      txtError.Multiline = true;
      txtError.Name = "txtError";
      txtError.ReadOnly = true;
      txtError.ScrollBars = ScrollBars.Both;
      txtError.Size = new System.Drawing.Size(800, 321);
      txtError.TabIndex = 6;
      // 
      // lblError
      // 
      lblError.AutoSize = true;
      lblError.Location = new System.Drawing.Point(18, 171);
      lblError.Margin = new Padding(6, 0, 6, 0);
      lblError.Name = "lblError";
      lblError.Size = new System.Drawing.Size(84, 25);
      lblError.TabIndex = 5;
      lblError.Text = "";
      // 
      // btnCopy
      // 
      btnCopy.Location = new System.Drawing.Point(24, 121);
      btnCopy.Margin = new Padding(6, 6, 6, 6);
      btnCopy.Name = "btnCopy";
      btnCopy.Size = new System.Drawing.Size(258, 44);
      btnCopy.TabIndex = 2;
      btnCopy.Text = "";
      btnCopy.UseVisualStyleBackColor = true;
      btnCopy.Click += new EventHandler(btnCopy_Click);
      // 
      // btnBugLink
      // 
      btnBugLink.Location = new System.Drawing.Point(294, 121);
      btnBugLink.Margin = new Padding(6, 6, 6, 6);
      btnBugLink.Name = "btnBugLink";
      btnBugLink.Size = new System.Drawing.Size(150, 44);
      btnBugLink.TabIndex = 3;
      btnBugLink.Text = "";
      btnBugLink.UseVisualStyleBackColor = true;
      btnBugLink.Click += new EventHandler(btnBugLink_Click);
      // 
      // btnExit2
      // 
      btnExit2.Location = new System.Drawing.Point(456, 121);
      btnExit2.Margin = new Padding(6, 6, 6, 6);
      btnExit2.Name = "btnExit2";
      btnExit2.Size = new System.Drawing.Size(198, 44);
      btnExit2.TabIndex = 4;
      btnExit2.Text = "";
      btnExit2.UseVisualStyleBackColor = true;
      btnExit2.Click += new EventHandler(btnExit2_Click);
      // 
      // frmErrorReport
      // 
      AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new System.Drawing.Size(852, 548);
      Controls.Add(btnExit2);
      Controls.Add(btnBugLink);
      Controls.Add(btnCopy);
      Controls.Add(lblError);
      Controls.Add(txtError);
      Controls.Add(lblInfo);
      FormBorderStyle = FormBorderStyle.SizableToolWindow;
      Margin = new Padding(6, 6, 6, 6);
      Name = "frmErrorReport";
      StartPosition = FormStartPosition.CenterScreen;
      Text = "";
      TopMost = true;
      ResumeLayout(false);
      PerformLayout();
    }

    #endregion
  }
}
