/*
 * Shows a modal options dialog that edits a shared Parameters object. SetParameters copies its
 * values into controls spread over three tab pages, and the selected page stands for the licence
 * type. OK checks only the fields on the selected page, writes every field back into the same
 * object and closes with DialogResult.OK. The password takes a separate route: the edit handler
 * copies it into the object on each change, so SetParameters must be called before the password
 * field is touched.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.OleDb;
using System.IO;
using DevExpress.XtraEditors;
using BrireLix.Spatial;
using BrireLix.Spatial.Controls.LayerLoaders;

internal sealed class LicenseDialog : Form
{
    #region Fields

    /// <summary>
    /// Null until SetParameters runs. The dialog edits this same instance in place, so the caller
    /// sees the changes through its own reference even without calling GetParameters.
    /// </summary>
    Parameters _Parameters;

    IContainer components;
    TextBox _ConnStrTextBox;
    SimpleButton _BrowseBtn;
    SimpleButton _OKBtn;
    SimpleButton _CancelBtn;
    ToolTip _ToolTip;
    DevExpress.XtraEditors.PanelControl panelControl1;
    DevExpress.XtraRichEdit.RichEditControl richEditControl1;
    private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
    private DevExpress.XtraTab.XtraTabPage _SpatialTabPage;
    private DevExpress.XtraTab.XtraTabPage _LocalSourcePage;
    private System.Windows.Forms.TextBox _UrlTextBox;
    private System.Windows.Forms.Label label1;
    private DevExpress.XtraTab.XtraTabPage _ManagementTabPage;
    private System.Windows.Forms.TableLayoutPanel _ManagementTableLayoutPanel;
    private DevExpress.XtraEditors.LabelControl labelControl1;
    private DevExpress.XtraEditors.TextEdit _UsernameTextEdit;
    private DevExpress.XtraEditors.LabelControl labelControl2;
    private DevExpress.XtraEditors.TextEdit _PasswordTextEdit;
    private DevExpress.XtraEditors.CheckEdit _SavePasswordCheckEdit;

    #endregion

    #region "Constructors" 

    /// <summary>
    /// The about text is read from an embedded RTF resource; when that resource is missing, the
    /// null stream makes the constructor throw.
    /// </summary>
    public LicenseDialog()
    {
        // This must run first, because the designer method creates richEditControl1, which the
        // next statement fills.
        InitializeComponent();

        // 2dm readme web page
        this.richEditControl1.RtfText = new StreamReader(
            GetType().Assembly.GetManifestResourceStream(typeof(ILayerLoaderUI).Namespace + ".2dmAboutPage.rtf")).ReadToEnd();
    }
    #endregion

    #region "Methods" 

    /// <summary>
    /// Returns the instance given to SetParameters, or null if that was never called. After OK it
    /// holds the edited values.
    /// </summary>
    public Parameters GetParameters()
    {
        return _Parameters;
    }

    /// <summary>
    /// The server address is applied before the licence type, so a non-blank address first selects
    /// the online tab and the stored licence type then overrides that choice.
    /// </summary>
    public void SetParameters(Parameters p)
    {
        _Parameters = p;

        // Display values.

        SetServerUrl(_Parameters.ServerUrl);

        SetLicenseType(_Parameters.LicenseType);

        SetLicenseKey(_Parameters.LicenseKey);

        SetUsername(_Parameters.Username);

        // No password is loaded into the field here, so the password box keeps whatever text it
        // already had.
        SetSavePassword(_Parameters.SavePassword);
    }

    public string GetServerUrl()
    {
        return _UrlTextBox.Text;
    }

    public void SetServerUrl(string url)
    {
        _UrlTextBox.Text = url;

        // Any non-blank address switches the selected tab to online access, so calling this after
        // SetLicenseType replaces the type already chosen.
        if (!string.IsNullOrWhiteSpace(url))
            SetLicenseType(Parameters.LicenseTypeEnum.Server);
    }

    public Parameters.LicenseTypeEnum GetLicenseType()
    {
        // The licence type equals the tab index, so the enum order must match the order of the
        // pages added in InitializeComponent.
        return (Parameters.LicenseTypeEnum)xtraTabControl1.SelectedTabPageIndex;
    }

    public void SetLicenseType(Parameters.LicenseTypeEnum type)
    {
        // Setting the index selects that page. The page order comes from the AddRange call in
        // InitializeComponent: management page at 0, spatial page at 1, local source page at 2.
        xtraTabControl1.SelectedTabPageIndex = (int)type;
    }

    public string GetLicenseKey()
    {
        return _ConnStrTextBox.Text;
    }

    public void SetLicenseKey(string licenseKey)
    {
        _ConnStrTextBox.Text = licenseKey;
    }

    public string GetUsername()
    {
        // The username is trimmed, so "  bob " is returned and saved as "bob". The OK check reads
        // the untrimmed text, but whitespace-only input fails that check either way.
        return _UsernameTextEdit.Text.Trim();
    }

    public void SetUsername(string username)
    {
        _UsernameTextEdit.Text = username;
    }

    public string GetPassword()
    {
        // The password is not trimmed, so leading and trailing spaces are kept.
        return _PasswordTextEdit.Text;
    }

    public void SetPassword(string password)
    {
        _PasswordTextEdit.Text = password;
    }

    public bool GetSavePassword()
    {
        return _SavePasswordCheckEdit.Checked;
    }

    public void SetSavePassword(bool savePassword)
    {
        _SavePasswordCheckEdit.Checked = savePassword;
    }

    #endregion

    #region "Event Handlers" 

    void OnBrowseButtonClick(object sender, System.EventArgs e)
    {
        OpenFileDialog aOpenFileDialog = new OpenFileDialog();

        aOpenFileDialog.Title = "2dm Connection String";

        aOpenFileDialog.Filter = "2dm files (*.2dm)|*.2dm|All files (*.*)|*.*";

        if (aOpenFileDialog.ShowDialog() != DialogResult.OK)
            return;

        try
        {
            // The whole file text replaces the box content. If the read throws, the message box
            // below appears and the previous text stays.
            string aConnStr = File.ReadAllText(aOpenFileDialog.FileName);

            _ConnStrTextBox.Text = aConnStr;
        }
        catch (Exception ex)
        {
            MessageBox.Show("Error reading file:" + ex.Message);
        }

    }

    void OnOKButtonClick(object sender, System.EventArgs e)
    {
        // Each failed check returns before DialogResult is set, so the dialog stays open for the
        // user to correct the field.
        switch (GetLicenseType())
        {
            // Each case checks only the fields on the chosen tab; the fields of the other tabs may
            // stay blank.
            case Parameters.LicenseTypeEnum.Cloud:

                if (string.IsNullOrWhiteSpace(_UsernameTextEdit.Text))
                {
                    MessageBox.Show("Enter your account username.", "Username required", MessageBoxButtons.OK, MessageBoxIcon.Information);

                    return;
                }

                if (string.IsNullOrWhiteSpace(_PasswordTextEdit.Text))
                {
                    MessageBox.Show("Enter your account password.", "Password required", MessageBoxButtons.OK, MessageBoxIcon.Information);

                    return;
                }

                break;

            case Parameters.LicenseTypeEnum.Server:

                if (string.IsNullOrWhiteSpace(_UrlTextBox.Text))
                {
                    MessageBox.Show("Required to complete a hosted service operation. Connect to hosted service and complete action.", "Network connection required", MessageBoxButtons.OK, MessageBoxIcon.Information);

                    return;
                }

                break;

            case Parameters.LicenseTypeEnum.File:

                if (string.IsNullOrWhiteSpace(_ConnStrTextBox.Text))
                {
                    MessageBox.Show("Select a default connection or enter a .2dm file connection string.", "Data connection required.", MessageBoxButtons.OK, MessageBoxIcon.Information);

                    return;
                }

                break;

        }

        // All fields are written back whatever the chosen type, so values left on the other tabs
        // are saved as well.
        _Parameters.LicenseType = GetLicenseType();

        // Uses the trimmed value from GetUsername, unlike the raw text that the Cloud check reads.
        _Parameters.Username = GetUsername();
        // Reads the checkbox directly, which gives the same value as GetSavePassword.
        _Parameters.SavePassword = _SavePasswordCheckEdit.Checked;

        _Parameters.ServerUrl = GetServerUrl();

        _Parameters.LicenseKey = GetLicenseKey();

        // For a dialog opened with ShowDialog, this becomes the value ShowDialog returns to the
        // caller.
        DialogResult = DialogResult.OK;

        Close();
    }

    // ***********************************************************************
    // Caller (Menu.Params) decides what to save.
    // ***********************************************************************
    void OnCancelButtonClick(object sender, EventArgs e)
    {
        // Only the Password property may already have changed by this point; the other Parameters
        // values keep what they held before the dialog opened.
        DialogResult = DialogResult.Cancel;

        Close();
    }

    // ***********************************************************************
    // Call when form loads.
    // ***********************************************************************
    void OnLoad(object sender, System.EventArgs e)
    {
        // Product
        this.Text = Application.ProductName + " Properties";
    }

    private void _PasswordTextEdit_EditValueChanged(object sender, EventArgs e)
    {
        // The password goes to the parameters on every edit, before OK is pressed, so Cancel does
        // not undo it. This also runs when SetPassword fills the field, and then throws if
        // SetParameters has not yet been called.
        _Parameters.Password = _PasswordTextEdit.Text;
    }
    #endregion

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            // The components container holds only the tooltip; the other controls are released
            // through the form's Controls collection.
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The form adds the tab control before the rich edit and the panel. WinForms docks controls in
    /// reverse z-order, so the top and bottom docked controls claim their space first and the
    /// Fill-docked tabs take what remains.
    /// </summary>
    void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseDialog));
        this._ConnStrTextBox = new System.Windows.Forms.TextBox();
        this._BrowseBtn = new DevExpress.XtraEditors.SimpleButton();
        this._OKBtn = new DevExpress.XtraEditors.SimpleButton();
        this._CancelBtn = new DevExpress.XtraEditors.SimpleButton();
        this._ToolTip = new System.Windows.Forms.ToolTip(this.components);
        this.richEditControl1 = new DevExpress.XtraRichEdit.RichEditControl();
        this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
        this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
        this._SpatialTabPage = new DevExpress.XtraTab.XtraTabPage();
        this._ManagementTabPage = new DevExpress.XtraTab.XtraTabPage();
        this._ManagementTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
        this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
        this._UsernameTextEdit = new DevExpress.XtraEditors.TextEdit();
        this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
        this._PasswordTextEdit = new DevExpress.XtraEditors.TextEdit();
        this._SavePasswordCheckEdit = new DevExpress.XtraEditors.CheckEdit();
        this._LocalSourcePage = new DevExpress.XtraTab.XtraTabPage();
        this._UrlTextBox = new System.Windows.Forms.TextBox();
        this.label1 = new System.Windows.Forms.Label();
        ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
        this.panelControl1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
        this.xtraTabControl1.SuspendLayout();
        this._SpatialTabPage.SuspendLayout();
        this._ManagementTabPage.SuspendLayout();
        this._ManagementTableLayoutPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this._UsernameTextEdit.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this._PasswordTextEdit.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this._SavePasswordCheckEdit.Properties)).BeginInit();
        this._LocalSourcePage.SuspendLayout();
        this.SuspendLayout();
        // 
        // _ConnStrTextBox
        // 
        this._ConnStrTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                    | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this._ConnStrTextBox.BackColor = System.Drawing.Color.White;
        this._ConnStrTextBox.Location = new System.Drawing.Point(3, 3);
        this._ConnStrTextBox.Multiline = true;
        this._ConnStrTextBox.Name = "_ConnStrTextBox";
        this._ConnStrTextBox.Size = new System.Drawing.Size(331, 88);
        this._ConnStrTextBox.TabIndex = 0;
        this._ToolTip.SetToolTip(this._ConnStrTextBox, "User name and password used on the Spatial Data Transfer service\r\nSave the passwo" +
    "rd to update/refresh server after a SDT account upgrade or action\r\n");
        // 
        // _BrowseBtn
        // 
        this._BrowseBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this._BrowseBtn.Location = new System.Drawing.Point(3, 98);
        this._BrowseBtn.Name = "_BrowseBtn";
        this._BrowseBtn.Size = new System.Drawing.Size(145, 23);
        this._BrowseBtn.TabIndex = 1;
        this._BrowseBtn.Text = "Open 2dm File";
        this._BrowseBtn.Click += new System.EventHandler(this.OnBrowseButtonClick);
        // 
        // _OKBtn
        // 
        this._OKBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this._OKBtn.Location = new System.Drawing.Point(164, 6);
        this._OKBtn.Name = "_OKBtn";
        this._OKBtn.Size = new System.Drawing.Size(75, 23);
        this._OKBtn.TabIndex = 2;
        this._OKBtn.Text = "OK";
        this._OKBtn.Click += new System.EventHandler(this.OnOKButtonClick);
        // 
        // _CancelBtn
        // 
        this._CancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this._CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this._CancelBtn.Location = new System.Drawing.Point(248, 6);
        this._CancelBtn.Name = "_CancelBtn";
        this._CancelBtn.Size = new System.Drawing.Size(75, 23);
        this._CancelBtn.TabIndex = 3;
        this._CancelBtn.Text = "Cancel";
        this._CancelBtn.Click += new System.EventHandler(this.OnCancelButtonClick);
        // 
        // richEditControl1
        // 
        this.richEditControl1.ActiveViewType = DevExpress.XtraRichEdit.RichEditViewType.Simple;
        this.richEditControl1.Dock = System.Windows.Forms.DockStyle.Top;
        this.richEditControl1.LayoutUnit = DevExpress.XtraRichEdit.DocumentLayoutUnit.Pixel;
        this.richEditControl1.Location = new System.Drawing.Point(0, 0);
        this.richEditControl1.Name = "richEditControl1";
        this.richEditControl1.Options.HorizontalRuler.ShowLeftIndent = false;
        this.richEditControl1.Options.HorizontalRuler.ShowRightIndent = false;
        this.richEditControl1.Options.HorizontalRuler.ShowTabs = false;
        this.richEditControl1.Options.HorizontalRuler.Visibility = DevExpress.XtraRichEdit.RichEditRulerVisibility.Hidden;
        this.richEditControl1.Options.VerticalRuler.Visibility = DevExpress.XtraRichEdit.RichEditRulerVisibility.Hidden;
        this.richEditControl1.ReadOnly = true;
        this.richEditControl1.Size = new System.Drawing.Size(335, 190);
        this.richEditControl1.TabIndex = 7;
        // 
        // panelControl1
        // 
        this.panelControl1.Controls.Add(this._CancelBtn);
        this.panelControl1.Controls.Add(this._OKBtn);
        this.panelControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.panelControl1.Location = new System.Drawing.Point(0, 341);
        this.panelControl1.Name = "panelControl1";
        this.panelControl1.Size = new System.Drawing.Size(335, 34);
        this.panelControl1.TabIndex = 10;
        // 
        // xtraTabControl1
        // 
        this.xtraTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.xtraTabControl1.Location = new System.Drawing.Point(0, 190);
        this.xtraTabControl1.Name = "xtraTabControl1";
        this.xtraTabControl1.SelectedTabPage = this._SpatialTabPage;
        this.xtraTabControl1.Size = new System.Drawing.Size(335, 151);
        this.xtraTabControl1.TabIndex = 2;
        this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
        this._ManagementTabPage,
        this._SpatialTabPage,
        this._LocalSourcePage});
        // 
        // _SpatialTabPage
        // 
        this._SpatialTabPage.Controls.Add(this._ConnStrTextBox);
        this._SpatialTabPage.Controls.Add(this._BrowseBtn);
        this._SpatialTabPage.Name = "_SpatialTabPage";
        this._SpatialTabPage.Size = new System.Drawing.Size(333, 126);
        this._SpatialTabPage.Text = "Spatial Data Transfer account";
        // 
        // _ManagementTabPage
        // 
        this._ManagementTabPage.Controls.Add(this._ManagementTableLayoutPanel);
        this._ManagementTabPage.Margin = new System.Windows.Forms.Padding(1);
        this._ManagementTabPage.Name = "_ManagementTabPage";
        this._ManagementTabPage.Size = new System.Drawing.Size(333, 126);
        this._ManagementTabPage.Text = "2dm hosted service or portal";
        // 
        // _ManagementTableLayoutPanel
        // 
        this._ManagementTableLayoutPanel.ColumnCount = 2;
        this._ManagementTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this._ManagementTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this._ManagementTableLayoutPanel.Controls.Add(this.labelControl1, 0, 0);
        this._ManagementTableLayoutPanel.Controls.Add(this._UsernameTextEdit, 1, 0);
        this._ManagementTableLayoutPanel.Controls.Add(this.labelControl2, 0, 1);
        this._ManagementTableLayoutPanel.Controls.Add(this._PasswordTextEdit, 1, 1);
        this._ManagementTableLayoutPanel.Controls.Add(this._SavePasswordCheckEdit, 0, 2);
        this._ManagementTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        this._ManagementTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
        this._ManagementTableLayoutPanel.Margin = new System.Windows.Forms.Padding(2);
        this._ManagementTableLayoutPanel.Name = "_ManagementTableLayoutPanel";
        this._ManagementTableLayoutPanel.RowCount = 4;
        this._ManagementTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this._ManagementTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this._ManagementTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this._ManagementTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        this._ManagementTableLayoutPanel.Size = new System.Drawing.Size(333, 126);
        this._ManagementTableLayoutPanel.TabIndex = 0;
        // 
        // labelControl1
        // 
        this.labelControl1.Location = new System.Drawing.Point(3, 3);
        this.labelControl1.Name = "labelControl1";
        this.labelControl1.Size = new System.Drawing.Size(52, 13);
        this.labelControl1.TabIndex = 0;
        this.labelControl1.Text = "Username";
        // 
        // _UsernameTextEdit
        // 
        this._UsernameTextEdit.Location = new System.Drawing.Point(103, 1);
        this._UsernameTextEdit.Margin = new System.Windows.Forms.Padding(1);
        this._UsernameTextEdit.Name = "_UsernameTextEdit";
        this._UsernameTextEdit.Size = new System.Drawing.Size(99, 20);
        this._UsernameTextEdit.TabIndex = 1;
        // 
        // labelControl2
        // 
        this.labelControl2.Location = new System.Drawing.Point(3, 25);
        this.labelControl2.Name = "labelControl2";
        this.labelControl2.Size = new System.Drawing.Size(50, 13);
        this.labelControl2.TabIndex = 2;
        this.labelControl2.Text = "Password";
        // 
        // _PasswordTextEdit
        // 
        this._PasswordTextEdit.Location = new System.Drawing.Point(103, 23);
        this._PasswordTextEdit.Margin = new System.Windows.Forms.Padding(1);
        this._PasswordTextEdit.Name = "_PasswordTextEdit";
        this._PasswordTextEdit.Properties.PasswordChar = '*';
        this._PasswordTextEdit.Size = new System.Drawing.Size(99, 20);
        this._PasswordTextEdit.TabIndex = 3;
        this._PasswordTextEdit.EditValueChanged += new System.EventHandler(this._PasswordTextEdit_EditValueChanged);
        // 
        // _SavePasswordCheckEdit
        // 
        this._SavePasswordCheckEdit.AutoSizeInLayoutControl = true;
        this._SavePasswordCheckEdit.Location = new System.Drawing.Point(3, 47);
        this._SavePasswordCheckEdit.Name = "_SavePasswordCheckEdit";
        this._SavePasswordCheckEdit.Properties.AutoWidth = true;
        this._SavePasswordCheckEdit.Properties.Caption = "Save Password";
        this._SavePasswordCheckEdit.Size = new System.Drawing.Size(96, 20);
        this._SavePasswordCheckEdit.TabIndex = 4;
        // 
        // _LocalSourcePage
        // 
        this._LocalSourcePage.Controls.Add(this._UrlTextBox);
        this._LocalSourcePage.Controls.Add(this.label1);
        this._LocalSourcePage.Name = "_LocalSourcePage";
        this._LocalSourcePage.Size = new System.Drawing.Size(333, 126);
        this._LocalSourcePage.Text = "Local file source";
        // 
        // _UrlTextBox
        // 
        this._UrlTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this._UrlTextBox.Location = new System.Drawing.Point(132, 28);
        this._UrlTextBox.Name = "_UrlTextBox";
        this._UrlTextBox.Size = new System.Drawing.Size(149, 21);
        this._UrlTextBox.TabIndex = 1;
        // 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.Location = new System.Drawing.Point(27, 31);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(103, 13);
        this.label1.TabIndex = 0;
        this.label1.Text = "Hosted Service URL";
        // 
        // LicenseDialog
        // 
        this.AcceptButton = this._OKBtn;
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(220)))), ((int)(((byte)(255))))); 
        this.CancelButton = this._CancelBtn;
        this.ClientSize = new System.Drawing.Size(335, 375);
        this.Controls.Add(this.xtraTabControl1);
        this.Controls.Add(this.richEditControl1);
        this.Controls.Add(this.panelControl1);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.Name = "LicenseDialog";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "2DMAppendixApp - General Options";
        this.Load += new System.EventHandler(this.OnLoad);
        ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
        this.panelControl1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
        this.xtraTabControl1.ResumeLayout(false);
        this._SpatialTabPage.ResumeLayout(false);
        this._SpatialTabPage.PerformLayout();
        this._ManagementTabPage.ResumeLayout(false);
        this._ManagementTableLayoutPanel.ResumeLayout(false);
        this._ManagementTableLayoutPanel.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this._UsernameTextEdit.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this._PasswordTextEdit.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this._SavePasswordCheckEdit.Properties)).EndInit();
        this._LocalSourcePage.ResumeLayout(false);
        this._LocalSourcePage.PerformLayout();
        this.ResumeLayout(false);

    }
}
