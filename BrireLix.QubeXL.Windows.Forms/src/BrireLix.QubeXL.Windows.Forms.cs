/*
 * Provides a parser subclass that installs a WinForms synchronization context before each reparse
 * or completion request, and a modal dialog that edits the license settings held in a Parameters
 * object. The caller loads the dialog through SetParameters, which pushes each stored value into
 * its controls. The user picks a license type by tab and fills in the matching fields.
 * OkButton_Click validates only that type's fields, copies the type, username, save-password flag,
 * server URL and key back into the stored object, and closes with OK. The caller reads the result
 * through GetParameters. The password is written into the object as it is typed rather than on OK.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Veldevik.Syntax.Parsers.TypeScript;
using Veldevik.Common.TypeScript;

internal sealed class UiJavaScriptParser : JavaScriptParser
{
	public UiJavaScriptParser(ITypeScriptProject project) : base(project)
	{
	}

	/// <summary>
	/// Installs a WinForms synchronization context on the calling thread first, so any
	/// continuations captured by the base parser are posted back to this thread's message loop.
	/// </summary>
	public override void ReparseText(bool background, int first, int last)
	{
		// A fresh context is created and set on every call, replacing whatever context the calling
		// thread had; the base method then gets the arguments unchanged.
		SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
		base.ReparseText(background, first, last);
	}

	/// <summary>
	/// Same context setup as ReparseText, for completion requests.
	/// </summary>
	public override void CodeCompletion(string text, Veldevik.Syntax.StringItemInfo[] textData, Point position, bool internalRequest, Veldevik.Syntax.CodeCompletionArgs args)
	{
		SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
		base.CodeCompletion(text, textData, position, internalRequest, args);
	}
}

internal sealed class LicenseDialog : Form
{
	/// <summary>
	/// Holds the object passed to SetParameters. OkButton_Click and
	/// PasswordTextEdit_EditValueChanged write into it, so it must be set before the dialog is
	/// used, and GetParameters returns it.
	/// </summary>
	private BrireLix.Spatial.Parameters parameters;
	private System.ComponentModel.IContainer components;
	private TextBox licenseTextBox;
	private DevExpress.XtraEditors.SimpleButton loadLicenseButton;
	private DevExpress.XtraEditors.SimpleButton okButton;
	private DevExpress.XtraEditors.SimpleButton cancelButton;
	private ToolTip toolTip;
	private DevExpress.XtraEditors.PanelControl buttonPanel;
	private DevExpress.XtraRichEdit.RichEditControl licenseRichEdit;
	private DevExpress.XtraTab.XtraTabControl licenseTypeTabControl;
	private DevExpress.XtraTab.XtraTabPage offlineLicenseTabPage;
	private DevExpress.XtraTab.XtraTabPage selfHostedServerTabPage;
	private TextBox serverUrlTextBox;
	private Label serverUrlLabel;
	private DevExpress.XtraTab.XtraTabPage floatingServerTabPage;
	private TableLayoutPanel credentialsTableLayout;
	private DevExpress.XtraEditors.LabelControl usernameLabel;
	private DevExpress.XtraEditors.TextEdit usernameTextEdit;
	private DevExpress.XtraEditors.LabelControl passwordLabel;
	private DevExpress.XtraEditors.TextEdit passwordTextEdit;
	private DevExpress.XtraEditors.CheckEdit savePasswordCheckEdit;

	public LicenseDialog()
	{
		// InitializeComponent must run first because it creates licenseRichEdit, which the next
		// line fills.
		this.InitializeComponent();
		// The resource name must match the embedded file exactly; a wrong name yields a null
		// stream and the constructor throws.
		this.licenseRichEdit.RtfText = new System.IO.StreamReader(this.GetType().Assembly.GetManifestResourceStream("BrireLix.QubeXL.Windows.Forms.License.rtf")).ReadToEnd();
	}

	public BrireLix.Spatial.Parameters GetParameters()
	{
		return this.parameters;
	}

	/// <summary>
	/// Must be called before the password field is edited, since that edit writes straight into
	/// these parameters.
	/// </summary>
	public void SetParameters(BrireLix.Spatial.Parameters value)
	{
		this.parameters = value;
		// Order matters: a non-blank URL first switches to the self-hosted tab, then
		// SetLicenseType restores the stored type, so the stored type always wins.
		this.SetServerUrl(value.ServerUrl);
		this.SetLicenseType(value.LicenseType);
		this.SetLicenseKey(value.LicenseKey);
		this.SetUsername(value.Username);
		this.SetSavePassword(value.SavePassword);
	}

	public string GetServerUrl()
	{
		return this.serverUrlTextBox.Text;
	}

	public void SetServerUrl(string value)
	{
		this.serverUrlTextBox.Text = value;
		// A blank or null URL leaves the selected tab unchanged.
		if (!string.IsNullOrWhiteSpace(value))
		{
			this.SetLicenseType(BrireLix.Spatial.Parameters.LicenseTypeEnum.Server);
		}
	}

	public BrireLix.Spatial.Parameters.LicenseTypeEnum GetLicenseType()
	{
		// The cast relies on the tab order in InitializeComponent (floating server, offline file,
		// self-hosted server) matching the enum's numeric values; reordering the tabs changes
		// which license type is returned.
		return (BrireLix.Spatial.Parameters.LicenseTypeEnum)this.licenseTypeTabControl.SelectedTabPageIndex;
	}

	public void SetLicenseType(BrireLix.Spatial.Parameters.LicenseTypeEnum value)
	{
		this.licenseTypeTabControl.SelectedTabPageIndex = (int)value;
	}

	public string GetLicenseKey()
	{
		return this.licenseTextBox.Text;
	}

	public void SetLicenseKey(string value)
	{
		this.licenseTextBox.Text = value;
	}

	private void LoadLicenseButton_Click(object sender, EventArgs e)
	{
		OpenFileDialog openFileDialog = new OpenFileDialog();
		openFileDialog.Title = "Open License File";
		openFileDialog.Filter = "License File (*.lic)|*.lic|All files (*.*)|*.*";
		// Cancelling the file picker returns without touching the license text.
		if (openFileDialog.ShowDialog() != DialogResult.OK)
		{
			return;
		}
		// A failed read leaves the current license text unchanged and only reports the error.
		try
		{
			// The whole file, line breaks included, replaces the box contents; the box is
			// multiline, so it shows the text unchanged.
			string text = System.IO.File.ReadAllText(openFileDialog.FileName);
			this.licenseTextBox.Text = text;
		}
		catch (Exception ex)
		{
			MessageBox.Show("Error loading license file: " + ex.Message);
		}
	}

	public string GetUsername()
	{
		// Leading and trailing spaces are dropped on read, so "  bob " is saved as "bob"; the OK
		// check tests the untrimmed text, but IsNullOrWhiteSpace still rejects a name made only of
		// spaces.
		return this.usernameTextEdit.Text.Trim();
	}

	public void SetUsername(string value)
	{
		this.usernameTextEdit.Text = value;
	}

	public string GetPassword()
	{
		return this.passwordTextEdit.Text;
	}

	public void SetPassword(string value)
	{
		this.passwordTextEdit.Text = value;
	}

	public bool GetSavePassword()
	{
		return this.savePasswordCheckEdit.Checked;
	}

	public void SetSavePassword(bool value)
	{
		this.savePasswordCheckEdit.Checked = value;
	}

	private void OkButton_Click(object sender, EventArgs e)
	{
		// Only the fields for the selected license type are checked; the other fields are saved as
		// they are.
		switch (this.GetLicenseType())
		{
		case BrireLix.Spatial.Parameters.LicenseTypeEnum.Cloud:
			if (string.IsNullOrWhiteSpace(this.usernameTextEdit.Text))
			{
				MessageBox.Show("Please specify Username.", "Input error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}
			if (string.IsNullOrWhiteSpace(this.passwordTextEdit.Text))
			{
				MessageBox.Show("Please specify password.", "Input error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}
			break;
		case BrireLix.Spatial.Parameters.LicenseTypeEnum.Server:
			if (string.IsNullOrWhiteSpace(this.serverUrlTextBox.Text))
			{
				MessageBox.Show("Please specify server Url.", "Input error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}
			break;
		case BrireLix.Spatial.Parameters.LicenseTypeEnum.File:
			if (string.IsNullOrWhiteSpace(this.licenseTextBox.Text))
			{
				MessageBox.Show("License file is empty. Please Load License File.", "Input error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}
			break;
		}
		// These copies run only after validation passes; a rejected OK returns early, so the
		// parameters stay untouched and the dialog stays open. The password is not copied here
		// because the edit handler has already stored it.
		this.parameters.LicenseType = this.GetLicenseType();
		this.parameters.Username = this.GetUsername();
		this.parameters.SavePassword = this.savePasswordCheckEdit.Checked;
		this.parameters.ServerUrl = this.GetServerUrl();
		this.parameters.LicenseKey = this.GetLicenseKey();
		// The dialog result set here is the value ShowDialog returns to the caller.
		this.DialogResult = DialogResult.OK;
		this.Close();
	}

	private void CancelButton_Click(object sender, EventArgs e)
	{
		// The cancel button also has DialogResult.Cancel set in InitializeComponent and is the
		// form's CancelButton, so pressing Escape gives the same result.
		this.DialogResult = DialogResult.Cancel;
		this.Close();
	}

	private void LicenseDialog_Load(object sender, EventArgs e)
	{
		// Replaces the fixed designer title when the form loads; Application.ProductName comes
		// from the entry assembly's product attribute.
		this.Text = Application.ProductName + " License Management";
	}

	/// <summary>
	/// The password reaches the parameters on every edit rather than in OkButton_Click, so closing
	/// with Cancel keeps the typed value.
	/// </summary>
	private void PasswordTextEdit_EditValueChanged(object sender, EventArgs e)
	{
		this.parameters.Password = this.passwordTextEdit.Text;
	}

	protected override void Dispose(bool disposing)
	{
		// components owns only the tooltip. The form's child controls are disposed through
		// base.Dispose.
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Builds the layout. The rich edit is docked to the top, the button panel to the bottom, and
	/// the tab control fills the rest. Layout is suspended during setup and resumed at the end, so
	/// it runs once. The offline tab is selected by default, which is what GetLicenseType reports
	/// until SetParameters changes it.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseDialog));
		this.licenseTextBox = new TextBox();
		this.loadLicenseButton = new DevExpress.XtraEditors.SimpleButton();
		this.okButton = new DevExpress.XtraEditors.SimpleButton();
		this.cancelButton = new DevExpress.XtraEditors.SimpleButton();

		this.toolTip = new ToolTip(this.components);
		this.licenseRichEdit = new DevExpress.XtraRichEdit.RichEditControl();
		this.buttonPanel = new DevExpress.XtraEditors.PanelControl();
		this.licenseTypeTabControl = new DevExpress.XtraTab.XtraTabControl();
		this.offlineLicenseTabPage = new DevExpress.XtraTab.XtraTabPage();
		this.floatingServerTabPage = new DevExpress.XtraTab.XtraTabPage();
		this.credentialsTableLayout = new TableLayoutPanel();
		this.usernameLabel = new DevExpress.XtraEditors.LabelControl();
		this.usernameTextEdit = new DevExpress.XtraEditors.TextEdit();
		this.passwordLabel = new DevExpress.XtraEditors.LabelControl();
		this.passwordTextEdit = new DevExpress.XtraEditors.TextEdit();
		this.savePasswordCheckEdit = new DevExpress.XtraEditors.CheckEdit();
		this.selfHostedServerTabPage = new DevExpress.XtraTab.XtraTabPage();
		this.serverUrlTextBox = new TextBox();
		this.serverUrlLabel = new Label();
		((System.ComponentModel.ISupportInitialize)this.buttonPanel).BeginInit();
		this.buttonPanel.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)this.licenseTypeTabControl).BeginInit();
		this.licenseTypeTabControl.SuspendLayout();
		this.offlineLicenseTabPage.SuspendLayout();

		this.floatingServerTabPage.SuspendLayout();
		this.credentialsTableLayout.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)this.usernameTextEdit.Properties).BeginInit();
		((System.ComponentModel.ISupportInitialize)this.passwordTextEdit.Properties).BeginInit();
		((System.ComponentModel.ISupportInitialize)this.savePasswordCheckEdit.Properties).BeginInit();
		this.selfHostedServerTabPage.SuspendLayout();
		this.SuspendLayout();
		// 
		// textBox3
		// 
		this.licenseTextBox.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
		this.licenseTextBox.BackColor = Color.White;
		this.licenseTextBox.Location = new Point(3, 3);
		this.licenseTextBox.Multiline = true;
		this.licenseTextBox.Name = "textBox3";
		this.licenseTextBox.Size = new Size(331, 88);
		this.licenseTextBox.TabIndex = 0;
		this.toolTip.SetToolTip(this.licenseTextBox, "Paste license file contents here");
		// 
		// button3
		// 
		this.loadLicenseButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
		this.loadLicenseButton.Location = new Point(3, 98);
		this.loadLicenseButton.Name = "button3";
		this.loadLicenseButton.Size = new Size(145, 23);
		this.loadLicenseButton.TabIndex = 1;
		this.loadLicenseButton.Text = "Load Offline License File...";
		this.loadLicenseButton.Click += new EventHandler(this.LoadLicenseButton_Click);
		// 
		// button1
		// 
		this.okButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
		this.okButton.Location = new Point(164, 6);
		this.okButton.Name = "button1";
		this.okButton.Size = new Size(75, 23);
		this.okButton.TabIndex = 2;
		this.okButton.Text = "OK";
		this.okButton.Click += new EventHandler(this.OkButton_Click);
		// 
		// button2
		// 
		this.cancelButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
		this.cancelButton.DialogResult = DialogResult.Cancel;
		this.cancelButton.Location = new Point(248, 6);
		this.cancelButton.Name = "button2";
		this.cancelButton.Size = new Size(75, 23);
		this.cancelButton.TabIndex = 3;
		this.cancelButton.Text = "Cancel";
		this.cancelButton.Click += new EventHandler(this.CancelButton_Click);
		// 
		// richTextBox1
		// 
		this.licenseRichEdit.ActiveViewType = DevExpress.XtraRichEdit.RichEditViewType.Simple;
		this.licenseRichEdit.Dock = DockStyle.Top;
		this.licenseRichEdit.LayoutUnit = DevExpress.XtraRichEdit.DocumentLayoutUnit.Pixel;
		this.licenseRichEdit.Location = new Point(0, 0);
		this.licenseRichEdit.Name = "richTextBox1";
		this.licenseRichEdit.Options.HorizontalRuler.ShowLeftIndent = false;
		this.licenseRichEdit.Options.HorizontalRuler.ShowRightIndent = false;
		this.licenseRichEdit.Options.HorizontalRuler.ShowTabs = false;
		this.licenseRichEdit.Options.HorizontalRuler.Visibility = DevExpress.XtraRichEdit.RichEditRulerVisibility.Hidden;
		this.licenseRichEdit.Options.VerticalRuler.Visibility = DevExpress.XtraRichEdit.RichEditRulerVisibility.Hidden;
		this.licenseRichEdit.ReadOnly = true;
		this.licenseRichEdit.Size = new Size(335, 190);
		this.licenseRichEdit.TabIndex = 7;
		// 
		// panelControl1
		// 
		this.buttonPanel.Controls.Add(this.cancelButton);
		this.buttonPanel.Controls.Add(this.okButton);
		this.buttonPanel.Dock = DockStyle.Bottom;
		this.buttonPanel.Location = new Point(0, 341);
		this.buttonPanel.Name = "panelControl1";
		this.buttonPanel.Size = new Size(335, 34);
		this.buttonPanel.TabIndex = 10;
		// 
		// tabControl1
		// 
		this.licenseTypeTabControl.Dock = DockStyle.Fill;
		this.licenseTypeTabControl.Location = new Point(0, 190);
		this.licenseTypeTabControl.Name = "tabControl1";
		this.licenseTypeTabControl.SelectedTabPage = this.offlineLicenseTabPage;
		this.licenseTypeTabControl.Size = new Size(335, 151);
		this.licenseTypeTabControl.TabIndex = 2;
		this.licenseTypeTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
		this.floatingServerTabPage,
		this.offlineLicenseTabPage,
		this.selfHostedServerTabPage});
		// 
		// tabPage1
		// 
		this.offlineLicenseTabPage.Controls.Add(this.licenseTextBox);
		this.offlineLicenseTabPage.Controls.Add(this.loadLicenseButton);
		this.offlineLicenseTabPage.Name = "Offline License File";
		this.offlineLicenseTabPage.Size = new Size(333, 126);
		this.offlineLicenseTabPage.Text = "Offline License File";

		this.floatingServerTabPage.Controls.Add(this.credentialsTableLayout);
		this.floatingServerTabPage.Margin = new Padding(1);
		this.floatingServerTabPage.Name = "Offline License Key";
		this.floatingServerTabPage.Size = new Size(333, 126);
		this.floatingServerTabPage.Text = "Fixed Server With Username";

		// 
		// tableLayoutPanel1
		// 
		this.credentialsTableLayout.ColumnCount = 2;
		this.credentialsTableLayout.ColumnStyles.Add(new ColumnStyle());
		this.credentialsTableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
		this.credentialsTableLayout.Controls.Add(this.usernameLabel, 0, 0);
		this.credentialsTableLayout.Controls.Add(this.usernameTextEdit, 1, 0);
		this.credentialsTableLayout.Controls.Add(this.passwordLabel, 0, 1);
		this.credentialsTableLayout.Controls.Add(this.passwordTextEdit, 1, 1);
		this.credentialsTableLayout.Controls.Add(this.savePasswordCheckEdit, 0, 2);
		this.credentialsTableLayout.Dock = DockStyle.Fill;
		this.credentialsTableLayout.Location = new Point(0, 0);
		this.credentialsTableLayout.Margin = new Padding(2);
		this.credentialsTableLayout.Name = "tableLayoutPanel1";
		this.credentialsTableLayout.RowCount = 4;
		this.credentialsTableLayout.RowStyles.Add(new RowStyle());
		this.credentialsTableLayout.RowStyles.Add(new RowStyle());
		this.credentialsTableLayout.RowStyles.Add(new RowStyle());
		this.credentialsTableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
		this.credentialsTableLayout.Size = new Size(333, 126);
		this.credentialsTableLayout.TabIndex = 0;
		// 
		// labelControl1
		// 
		this.usernameLabel.Location = new Point(3, 3);
		this.usernameLabel.Name = "labelControl1";
		this.usernameLabel.Size = new Size(52, 13);
		this.usernameLabel.TabIndex = 0;
		this.usernameLabel.Text = "Username";
		// 
		// textEdit1
		// 
		this.usernameTextEdit.Location = new Point(103, 1);
		this.usernameTextEdit.Margin = new Padding(1);
		this.usernameTextEdit.Name = "textEdit1";
		this.usernameTextEdit.Size = new Size(99, 20);
		this.usernameTextEdit.TabIndex = 1;
		// 
		// labelControl2
		// 
		this.passwordLabel.Location = new Point(3, 25);
		this.passwordLabel.Name = "labelControl2";
		this.passwordLabel.Size = new Size(50, 13);
		this.passwordLabel.TabIndex = 2;
		this.passwordLabel.Text = "Password";
		// 
		// textEdit2
		// 
		this.passwordTextEdit.Location = new Point(103, 23);
		this.passwordTextEdit.Margin = new Padding(1);
		this.passwordTextEdit.Name = "textEdit2";
		this.passwordTextEdit.Properties.PasswordChar = '*';
		this.passwordTextEdit.Size = new Size(99, 20);
		this.passwordTextEdit.TabIndex = 3;
		this.passwordTextEdit.EditValueChanged += new EventHandler(this.PasswordTextEdit_EditValueChanged);
		// 
		// checkEdit1
		// 
		this.savePasswordCheckEdit.AutoSizeInLayoutControl = true;
		this.savePasswordCheckEdit.Location = new Point(3, 47);
		this.savePasswordCheckEdit.Name = "checkEdit1";
		this.savePasswordCheckEdit.Properties.AutoWidth = true;
		this.savePasswordCheckEdit.Properties.Caption = "Remeber this password";
		this.savePasswordCheckEdit.Size = new Size(96, 20);
		this.savePasswordCheckEdit.TabIndex = 4;
		// 
		// tabPage3
		// 
		this.selfHostedServerTabPage.Controls.Add(this.serverUrlTextBox);
		this.selfHostedServerTabPage.Controls.Add(this.serverUrlLabel);
		this.selfHostedServerTabPage.Name = "Floating License";
		this.selfHostedServerTabPage.Size = new Size(333, 126);
		this.selfHostedServerTabPage.Text = "Self Hosted Floating Server";
		// 
		// txtTsGeneratorServerUrl
		// 
		this.serverUrlTextBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
		this.serverUrlTextBox.Location = new Point(132, 28);
		this.serverUrlTextBox.Name = "txtTsGeneratorServerUrl";
		this.serverUrlTextBox.Size = new Size(149, 21);
		this.serverUrlTextBox.TabIndex = 1;
		// 
		// label1
		// 
		this.serverUrlLabel.AutoSize = true;
		this.serverUrlLabel.Location = new Point(27, 31);
		this.serverUrlLabel.Name = "label1";
		this.serverUrlLabel.Size = new Size(103, 13);
		this.serverUrlLabel.TabIndex = 0;
		this.serverUrlLabel.Text = "Server Url (Optional)";
		// 
		// LicenseForm
		// 
		this.AcceptButton = this.okButton;
		this.AutoScaleDimensions = new SizeF(6f, 13f);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.BackColor = Color.FromArgb(220, 220, 255);
		this.CancelButton = this.cancelButton;
		this.ClientSize = new Size(335, 375);
		this.Controls.Add(this.licenseTypeTabControl);
		this.Controls.Add(this.licenseRichEdit);
		this.Controls.Add(this.buttonPanel);
		this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
		this.Icon = (Icon)resources.GetObject("$this.Icon");
		this.Name = "LicenseForm";
		this.StartPosition = FormStartPosition.CenterParent;
		this.Text = "License Management";
		this.Load += new EventHandler(this.LicenseDialog_Load);
		((System.ComponentModel.ISupportInitialize)this.buttonPanel).EndInit();
		this.buttonPanel.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)this.licenseTypeTabControl).EndInit();
		this.licenseTypeTabControl.ResumeLayout(false);
		this.offlineLicenseTabPage.ResumeLayout(false);
		this.offlineLicenseTabPage.PerformLayout();
		this.floatingServerTabPage.ResumeLayout(false);
		this.credentialsTableLayout.ResumeLayout(false);
		this.credentialsTableLayout.PerformLayout();
		((System.ComponentModel.ISupportInitialize)this.usernameTextEdit.Properties).EndInit();
		((System.ComponentModel.ISupportInitialize)this.passwordTextEdit.Properties).EndInit();
		((System.ComponentModel.ISupportInitialize)this.savePasswordCheckEdit.Properties).EndInit();
		this.selfHostedServerTabPage.ResumeLayout(false);
		this.selfHostedServerTabPage.PerformLayout();
		this.ResumeLayout(false);
	}
}
