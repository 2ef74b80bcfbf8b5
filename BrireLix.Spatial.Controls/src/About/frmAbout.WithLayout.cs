 /*
  * Shows an About window: the constructor fills the application label, title, status box, user
  * label and a rich-text header read from an embedded resource, and setting Assemblies fills the
  * Libraries tab. On Load, the version label comes from the assembly file at the path the caller
  * passes in. The update check scrapes a downloads page and compares the entry whose name matches
  * the application label against that version. Deactivate runs a license dialog, logs out through
  * Parameters, and awaits the RefreshLicense subscriber before re-reading the status. The Feedback
  * and Report a Bug menu items open a web page carrying URL-encoded machine details.
  */
 using System;
 using System.Collections.Generic;
 using System.ComponentModel;
 using System.Diagnostics;
 using System.IO;
 using System.Reflection;
 using System.Threading;
 using System.Threading.Tasks;
 using System.Web;
 using System.Windows.Forms;
 using BrireLix.Spatial.Controls.Utilities;
 using AngleSharp;

 namespace BrireLix.Spatial.Controls.About
 {
     public class frmAbout : Form
     {
         /// <summary>
         /// File path of the assembly whose version lblVersion shows; it is loaded in
         /// frmAbout_Load.
         /// </summary>
         private string mPathName;
         /// <summary>
         /// Caller-supplied assemblies for the Libraries tab; when null or empty, every assembly
         /// loaded in the current AppDomain is listed instead.
         /// </summary>
         private Assembly[] mAssemblies;
         /// <summary>
         /// Supplies the application name and status text, and the Logout call used by Deactivate.
         /// </summary>
         private Parameters mParameters;
         private Parameters.LicenseTypeEnum mLicenseType;
         private string mUserName = string.Empty;
         private string mPassword;
         private bool mSavePassword = true;
         private string mServerLicenseURL = string.Empty;

         private IContainer components = null;
         private Label lblStatus;
         private Label lblVersion;
         private Label lblSource;
         private DevExpress.XtraEditors.SimpleButton btnDeactivate;
         private RichTextBox txtAcknowledgements;
         private Panel pnlStatus;
         private LinkLabel linkProduct;
         private TabControl tabAssemblies;
         private TabPage tabApplication;
         private TabPage pgeLibraries;
         private RichTextBox txtLibraries;
         private Label lblUser;
         private MenuStrip menuStrip1;
         private ToolStripMenuItem mnuFile;
         private ToolStripMenuItem mnuFeedback;
         private ToolStripMenuItem mnuBugReport;
         private ToolStripMenuItem mnuClose;
         private TextBox txtStatus;
         private DevExpress.XtraRichEdit.RichEditControl rtfHeader;
         private ToolStripMenuItem mnuCheckForUpdates;

         public frmAbout(Parameters parameters, string assemblyPath, params Assembly[] assemblies)
         {
             // Must run first: the control fields are null until it creates them, and every line
             // below writes to a control.
             InitializeComponent();
             mParameters = parameters;
             lblSource.Text = parameters.Application;
             this.Text = "About " + parameters.Application;
             mPathName = assemblyPath;
             // The setter fills the Libraries text at once; an empty params array makes it list
             // all loaded assemblies.
             Assemblies = assemblies;
             // Depends on mParameters being assigned above.
             RefreshStatus();
             lblUser.Text = System.Environment.UserDomainName + "\\" + System.Environment.MachineName + " : " + System.Environment.UserName;
             // The manifest name must match the embedded resource's namespace-qualified name
             // exactly; otherwise no stream is returned and construction fails.
             rtfHeader.RtfText = new StreamReader(this.GetType().Assembly.GetManifestResourceStream("BrireLix.Spatial.Controls.About.AboutHeader.rtf")).ReadToEnd();
         }

         /// <summary>
         /// Whitespace-only Reason counts as absent, so Reason "  " shows AboutString; re-run after
         /// Deactivate so the box reflects the parameters after logout.
         /// </summary>
         public void RefreshStatus()
         {
             StatusText = string.IsNullOrWhiteSpace(mParameters.Reason) ? mParameters.AboutString : mParameters.Reason;
         }

         private void frmAbout_LinkClicked(object e, LinkLabelLinkClickedEventArgs g)
         {
             // Passes the label text straight to Process.Start, so it only works once ProductLink
             // holds something the shell can open.
             Process.Start(linkProduct.Text);
         }

         private void frmAbout_Load(object e, EventArgs g)
         {
             Assembly lxMainExe = Assembly.LoadFrom(mPathName);
             lblVersion.Text = lxMainExe.GetName().Version.ToString();
         }

         public string Acknowledgements
         {
             get => txtAcknowledgements.Text;
             set
             {
                 txtAcknowledgements.Text = value;
                 // Whitespace-only text counts as empty and hides the Acknowledgements tab page.
                 if (string.IsNullOrWhiteSpace(txtAcknowledgements.Text))
                 {
                     tabApplication.Visible = false;
                 }
                 else
                 {
                     tabApplication.Visible = true;
                 }
             }
         }

         /// <summary>
         /// Logout happens only when the license dialog returns OK; the form stays disabled while
         /// the refresh task runs so its controls can't be used meanwhile.
         /// </summary>
         private async void btnDeactivate_Click(object e, EventArgs g)
         {
             var dialog = new LicenseDialog();
             dialog.SetParameters(mParameters);
             if (dialog.ShowDialog(this) == DialogResult.OK)
             {
                 await mParameters.Logout(null, null);
                 this.Enabled = false;
                 // With no subscribers the null-conditional call yields null, and the await is
                 // skipped.
                 var refresh = RefreshLicense?.Invoke();
                 if (refresh != null)
                 {
                     await refresh;
                 }
                 this.Enabled = true;
                 RefreshStatus();
             }
         }

         /// <summary>
         /// The handler returns a Task that Deactivate awaits; with several subscribers a multicast
         /// invoke returns only the last handler's Task.
         /// </summary>
         public event RefreshLicenseDelegate RefreshLicense;

         /// <summary>
         /// Opens links clicked inside the acknowledgements rich text.
         /// </summary>
         private void OnLinkClicked(object e, LinkClickedEventArgs g)
         {
             Process.Start(g.LinkText);
         }

         public delegate Task RefreshLicenseDelegate();

         /// <summary>
         /// Any assigned value, even an empty string, makes the link label visible; the designer
         /// starts it hidden.
         /// </summary>
         public string ProductLink
         {
             get => linkProduct.Text;
             set
             {
                 linkProduct.Text = value;
                 linkProduct.Visible = true;
             }
         }

         public string StatusText
         {
             get => txtStatus.Text;
             set => txtStatus.Text = value;
         }

         public Parameters.LicenseTypeEnum LicenseType
         {
             get => mLicenseType;
             set => mLicenseType = value;
         }

         public string UserName
         {
             get => mUserName;
             set => mUserName = value;
         }

         public string Password
         {
             get => mPassword;
             set => mPassword = value;
         }

         public bool SavePassword
         {
             get => mSavePassword;
             set => mSavePassword = value;
         }

         public string ServerLicenseURL
         {
             get => mServerLicenseURL;
             set => mServerLicenseURL = value;
         }

         /// <summary>
         /// Orders by FullName with string.Compare, so "System.Core, Version=…" comes before
         /// "System.Data, Version=…".
         /// </summary>
         private Assembly[] SortedProcessAssemblies()
         {
             List<Assembly> assemblies = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
             assemblies.Sort(delegate (Assembly assembly1, Assembly assembly2)
             {
                 if (assembly1 is null || assembly2 is null)
                     return 0;
                 return string.Compare(assembly1.FullName, assembly2.FullName);
             });
             return assemblies.ToArray();
         }

         /// <summary>
         /// Clears the box first, then writes one FullName per line; only the AppDomain fallback is
         /// sorted, and caller-supplied assemblies keep the order given.
         /// </summary>
         private void GetAssemblies()
         {
             txtLibraries.Text = string.Empty;
             if (mAssemblies is null || mAssemblies.Length == 0)
             {
                 foreach (Assembly assembly in SortedProcessAssemblies())
                 {
                     txtLibraries.AppendText(assembly.FullName);
                     txtLibraries.AppendText("\n");
                 }
             }
             else
             {
                 foreach (Assembly assembly in mAssemblies)
                 {
                     txtLibraries.AppendText(assembly.FullName);
                     txtLibraries.AppendText("\n");
                 }
             }
         }

         public Assembly[] Assemblies
         {
             get => mAssemblies;
             set
             {
                 mAssemblies = value;
                 GetAssemblies();
             }
         }

         /// <summary>
         /// Rebuilds the list only when the Libraries text is empty, so switching tabs again does
         /// not re-enumerate; a wait cursor shows while it does.
         /// </summary>
         private void OnSelectedTabChanger(object e, EventArgs g)
         {
             if (tabAssemblies.SelectedTab == pgeLibraries)
             {
                 if (txtLibraries.Text.Length == 0)
                 {
                     Cursor.Current = Cursors.WaitCursor;
                     GetAssemblies();
                     Cursor.Current = Cursors.Default;
                 }
             }
         }

         private void btnOk_Click(object e, EventArgs g)
         {
             Close();
         }

         /// <summary>
         /// Reads the first processor's name and identifier from the registry and builds
         /// newline-separated key=value lines, including machine, domain and user names. The whole
         /// block is URL-encoded so it fits one query parameter: "\n" becomes "%0a", "=" becomes
         /// "%3d" and spaces become "+".
         /// </summary>
         private string GetDeviceInformationString()
         {
             var lxKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Hardware\Description\System\CentralProcessor\0");
             var lxProcessor = lxKey.GetValue("ProcessorNameString");
             var lxIdentifier = lxKey.GetValue("Identifier");
             return HttpUtility.UrlEncode(
                 "application[Architecture]=" + lblSource.Text + "\n" +
                 string.Format("hardware[Processor]={0}\n", lxProcessor) +
                 string.Format("hardware[Identifier]={0}\n", lxIdentifier) +
                 "system[MachineName]=" + System.Environment.MachineName +
                 "\nsystem[UserDomain]=" + System.Environment.UserDomainName +
                 "\nsystem[UserName]=" + System.Environment.UserName + "\n" +
                 string.Format("runtime[Version]=Runtime Version : {0}\n", System.Environment.Version) +
                 string.Format("runtime[OSVersion]=Operating System Version : {0}\n", System.Environment.OSVersion) +
                 string.Format("runtime[ProcessorCount]=Processor Count : {0}\n", System.Environment.ProcessorCount) +
                 string.Format("runtime[64BitOperatingSystem]=64Bit Operating System : {0}\n", System.Environment.Is64BitOperatingSystem) +
                 string.Format("runtime[64BitProcess]=64Bit Process : {0}", System.Environment.Is64BitProcess));
         }

         /// <summary>
         /// The form closes only once the page is started; on any exception it shows the message
         /// and stays open.
         /// </summary>
         private void feedbackBuutton_Click(object e, EventArgs g)
         {
            try
            {
                Process.Start("https://support.example/feedback/?info=" + GetDeviceInformationString());
                this.Close();
            }
            catch (Exception exp)
            {
                MessageBox.Show("An error has occurred: " + exp.Message);
            }
         }

         private void btnBugReport_Click(object e, EventArgs g)
         {
            try
            {
                Process.Start("https://support.example/support/?info=" + GetDeviceInformationString());
                this.Close();
            }
            catch (Exception exp)
            {
                MessageBox.Show("An error has occurred: " + exp.Message);
            }
         }

         /// <summary>
         /// Each element matching the selector yields one ProductInfo from its heading paragraphs:
         /// the first gives the name and its anchor's href, the second the version text, and the
         /// third an optional release-notes link, which is null when it has no anchor. An entry
         /// with fewer than three such paragraphs, or with no anchor in the first, throws.
         /// </summary>
         public async Task<List<ProductInfo>> GetProductInfo()
         {
            var products = new List<ProductInfo>();
            var config = Configuration.Default.WithDefaultLoader();
            var context = BrowsingContext.New(config);
            var document = await context.OpenAsync("https://products.example/downloads/", CancellationToken.None);
            foreach (var product in document.QuerySelectorAll("section.elementor-section + .elementor-top-section + .elementor-top-section div.elementor-element[data-settings]"))
            {
                var fields = product.QuerySelectorAll("p.elementor-heading-title");
                var productName = fields[0].TextContent;
                var productLink = fields[0].QuerySelector("a").GetAttribute("href");
                var latestVersion = fields[1].TextContent;
                var releaseNoteLink = fields[2].QuerySelector("a")?.GetAttribute("href");
                products.Add(new ProductInfo { Product = productName, ProductLink = productLink, LatestVersion = latestVersion, ReleaseNotesLink = releaseNoteLink });
            }
            return products;
        }

        private async void btnUpdate_Click(object e, EventArgs g)
         {
            try
            {
                var results = await GetProductInfo();
                bool productFound = false;
                foreach (var product in results)
                {
                    if (product.Product == this.lblSource.Text)
                    {
                        productFound = true;
                        if (product.LatestVersion != this.lblVersion.Text)
                        {
                            var frm = new Forms.About.frmNewVersion(product.Product, product.ProductLink, "https://products.example/downloads/");
                            frm.ShowDialog();

                        }
                        else
                        {
                            MessageBox.Show($"Your version of {product.Product} is up to date", "Version Check", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        break;
                    }
                }
                // Reached when no scraped entry's name equals the application label.
                if (!productFound)
                {
                    MessageBox.Show($"The product {lblSource.Text} is not product of Example Software, or there is no update found", "Version Check", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
                catch(Exception exp)
            {
                MessageBox.Show($"There was a problem checking for updates.  {exp.Message}");
            }
         }

         /// <summary>
         /// Disposes designer components only on explicit disposal, not from the finalizer path.
         /// </summary>
         protected override void Dispose(bool disposing)
         {
             if (disposing && (components != null))
             {
                 components.Dispose();
             }
             base.Dispose(disposing);
         }

         /// <summary>
         /// Builds and lays out the controls and wires their events, such as the Close menu item to
         /// btnOk_Click and Check for Updates to btnUpdate_Click. Layout stays suspended while
         /// properties are set and is resumed at the end, so the positions apply in one pass.
         /// </summary>
         private void InitializeComponent()
         {
             ComponentResourceManager resources = new ComponentResourceManager(typeof(frmAbout));
             this.lblStatus = new Label();
             this.lblVersion = new Label();
             this.lblSource = new Label();
             this.btnDeactivate = new DevExpress.XtraEditors.SimpleButton();
             this.txtAcknowledgements = new RichTextBox();
             this.pnlStatus = new Panel();
             this.txtStatus = new TextBox();
             this.linkProduct = new LinkLabel();
             this.tabAssemblies = new TabControl();
             this.tabApplication = new TabPage();
             this.pgeLibraries = new TabPage();
             this.txtLibraries = new RichTextBox();
             this.lblUser = new Label();
             this.menuStrip1 = new MenuStrip();
             this.mnuFile = new ToolStripMenuItem();
             this.mnuCheckForUpdates = new ToolStripMenuItem();
             this.mnuFeedback = new ToolStripMenuItem();
             this.mnuBugReport = new ToolStripMenuItem();
             this.mnuClose = new ToolStripMenuItem();
             this.rtfHeader = new DevExpress.XtraRichEdit.RichEditControl();
             this.pnlStatus.SuspendLayout();
             this.tabAssemblies.SuspendLayout();
             this.tabApplication.SuspendLayout();
             this.pgeLibraries.SuspendLayout();
             this.menuStrip1.SuspendLayout();
             this.SuspendLayout();
             // 
             // lblStatus
             // 
             this.lblStatus.AutoSize = true;
             this.lblStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
             this.lblStatus.Location = new System.Drawing.Point(5, 10);
             this.lblStatus.Name = "lblStatus";
             this.lblStatus.Size = new System.Drawing.Size(80, 13);
             this.lblStatus.TabIndex = 8;
             this.lblStatus.Text = "Licence Status:";
             // 
             // lblVersion
             // 
             this.lblVersion.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
             this.lblVersion.Location = new System.Drawing.Point(-1, 230);
             this.lblVersion.Name = "lblVersion";
             this.lblVersion.Size = new System.Drawing.Size(450, 14);
             this.lblVersion.TabIndex = 18;
             this.lblVersion.Text = "Version";
             this.lblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
             // 
             // lblSource
             // 
             this.lblSource.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
             this.lblSource.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
             this.lblSource.Location = new System.Drawing.Point(0, 217);
             this.lblSource.Name = "lblSource";
             this.lblSource.Size = new System.Drawing.Size(443, 13);
             this.lblSource.TabIndex = 17;
             this.lblSource.Text = "Application";
             this.lblSource.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
             // 
             // btnDeactivate
             // 
             this.btnDeactivate.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
             this.btnDeactivate.Location = new System.Drawing.Point(2, 447);
             this.btnDeactivate.Name = "btnDeactivate";
             this.btnDeactivate.Size = new System.Drawing.Size(108, 23);
             this.btnDeactivate.TabIndex = 19;
             this.btnDeactivate.Text = "Deactivate";
             this.btnDeactivate.Click += new EventHandler(this.btnDeactivate_Click);
             // 
             // txtAcknowledgements
             // 
             this.txtAcknowledgements.Dock = DockStyle.Fill;
             this.txtAcknowledgements.Location = new System.Drawing.Point(3, 3);
             this.txtAcknowledgements.Name = "txtAcknowledgements";
             this.txtAcknowledgements.ReadOnly = true;
             this.txtAcknowledgements.Size = new System.Drawing.Size(436, 149);
             this.txtAcknowledgements.TabIndex = 21;
             this.txtAcknowledgements.Text = string.Empty;
             this.txtAcknowledgements.LinkClicked += new LinkClickedEventHandler(this.OnLinkClicked);
             // 
             // pnlStatus
             // 
             this.pnlStatus.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
             this.pnlStatus.Controls.Add(this.txtStatus);
             this.pnlStatus.Controls.Add(this.lblStatus);
             this.pnlStatus.Location = new System.Drawing.Point(0, 476);
             this.pnlStatus.Name = "pnlStatus";
             this.pnlStatus.Size = new System.Drawing.Size(450, 100);
             this.pnlStatus.TabIndex = 22;
             // 
             // txtStatus
             // 
             this.txtStatus.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
             this.txtStatus.Location = new System.Drawing.Point(90, 9);
             this.txtStatus.Margin = new Padding(2);
             this.txtStatus.Multiline = true;
             this.txtStatus.Name = "txtStatus";
             this.txtStatus.ReadOnly = true;
             this.txtStatus.ScrollBars = ScrollBars.Both;
             this.txtStatus.Size = new System.Drawing.Size(355, 87);
             this.txtStatus.TabIndex = 9;
             // 
             // linkProduct
             // 
             this.linkProduct.AutoSize = true;
             this.linkProduct.Location = new System.Drawing.Point(101, 97);
             this.linkProduct.Name = "linkProduct";
             this.linkProduct.Size = new System.Drawing.Size(0, 13);
             this.linkProduct.TabIndex = 23;
             this.linkProduct.Visible = false;
             this.linkProduct.LinkClicked += new LinkLabelLinkClickedEventHandler(this.frmAbout_LinkClicked);
             // 
             // tabAssemblies
             // 
             this.tabAssemblies.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
             this.tabAssemblies.Controls.Add(this.tabApplication);
             this.tabAssemblies.Controls.Add(this.pgeLibraries);
             this.tabAssemblies.Location = new System.Drawing.Point(0, 260);
             this.tabAssemblies.Name = "tabAssemblies";
             this.tabAssemblies.SelectedIndex = 0;
             this.tabAssemblies.Size = new System.Drawing.Size(450, 181);
             this.tabAssemblies.TabIndex = 25;
             this.tabAssemblies.SelectedIndexChanged += new EventHandler(this.OnSelectedTabChanger);
             // 
             // tabApplication
             // 
             this.tabApplication.Controls.Add(this.txtAcknowledgements);
             this.tabApplication.Location = new System.Drawing.Point(4, 22);
             this.tabApplication.Name = "tabApplication";
             this.tabApplication.Padding = new Padding(3);
             this.tabApplication.Size = new System.Drawing.Size(442, 155);
             this.tabApplication.TabIndex = 0;
             this.tabApplication.Text = "Acknowledgements";
             this.tabApplication.UseVisualStyleBackColor = true;
             // 
             // pgeLibraries
             // 
             this.pgeLibraries.Controls.Add(this.txtLibraries);
             this.pgeLibraries.Location = new System.Drawing.Point(4, 22);
             this.pgeLibraries.Name = "pgeLibraries";
             this.pgeLibraries.Padding = new Padding(3);
             this.pgeLibraries.Size = new System.Drawing.Size(442, 155);
             this.pgeLibraries.TabIndex = 1;
             this.pgeLibraries.Text = "Libraries";
             this.pgeLibraries.UseVisualStyleBackColor = true;
             // 
             // txtLibraries
             // 
             this.txtLibraries.Dock = DockStyle.Fill;
             this.txtLibraries.Location = new System.Drawing.Point(3, 3);
             this.txtLibraries.Name = "txtLibraries";
             this.txtLibraries.ReadOnly = true;
             this.txtLibraries.Size = new System.Drawing.Size(436, 149);
             this.txtLibraries.TabIndex = 22;
             this.txtLibraries.Text = string.Empty;
             // 
             // lblUser
             // 
             this.lblUser.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
             this.lblUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.875F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
             this.lblUser.Location = new System.Drawing.Point(1, 244);
             this.lblUser.Margin = new Padding(2, 0, 2, 0);
             this.lblUser.Name = "lblUser";
             this.lblUser.Size = new System.Drawing.Size(449, 12);
             this.lblUser.TabIndex = 26;
             this.lblUser.Text = "User";
             this.lblUser.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
             // 
             // menuStrip1
             // 
             this.menuStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
             this.menuStrip1.Items.AddRange(new ToolStripItem[] {
             this.mnuFile});
             this.menuStrip1.Location = new System.Drawing.Point(0, 0);
             this.menuStrip1.Name = "menuStrip1";
             this.menuStrip1.Padding = new Padding(3, 1, 0, 1);
             this.menuStrip1.Size = new System.Drawing.Size(450, 24);
             this.menuStrip1.TabIndex = 27;
             this.menuStrip1.Text = "menuStrip1";
             // 
             // mnuFile
             // 
             this.mnuFile.DropDownItems.AddRange(new ToolStripItem[] {
             this.mnuCheckForUpdates,
             this.mnuFeedback,
             this.mnuBugReport,
             this.mnuClose});
             this.mnuFile.Name = "mnuFile";
             this.mnuFile.Size = new System.Drawing.Size(37, 22);
             this.mnuFile.Text = "File";
             // 
             // mnuCheckForUpdates
             // 
             this.mnuCheckForUpdates.Image = ImageResources.GetBitmap148();
             this.mnuCheckForUpdates.ImageScaling = ToolStripItemImageScaling.None;
             this.mnuCheckForUpdates.Name = "mnuCheckForUpdates";
             this.mnuCheckForUpdates.Size = new System.Drawing.Size(180, 22);
             this.mnuCheckForUpdates.Text = "Check for Updates";
             this.mnuCheckForUpdates.Click += new EventHandler(this.btnUpdate_Click);
             // 
             // mnuFeedback
             // 
             this.mnuFeedback.Image = ImageResources.GetBitmap022();
             this.mnuFeedback.ImageScaling = ToolStripItemImageScaling.None;
             this.mnuFeedback.Name = "mnuFeedback";
             this.mnuFeedback.Size = new System.Drawing.Size(180, 22);
             this.mnuFeedback.Text = "Feedback";
             this.mnuFeedback.Click += new EventHandler(this.feedbackBuutton_Click);
             // 
             // mnuBugReport
             // 
             this.mnuBugReport.Image = ImageResources.GetBitmap182();
             this.mnuBugReport.ImageScaling = ToolStripItemImageScaling.None;
             this.mnuBugReport.Name = "mnuBugReport";
             this.mnuBugReport.Size = new System.Drawing.Size(180, 22);
             this.mnuBugReport.Text = "Report a Bug";
             this.mnuBugReport.Click += new EventHandler(this.btnBugReport_Click);
             // 
             // mnuClose
             // 
             this.mnuClose.Image = ImageResources.GetBitmap046();
             this.mnuClose.ImageScaling = ToolStripItemImageScaling.None;
             this.mnuClose.Name = "mnuClose";
             this.mnuClose.Size = new System.Drawing.Size(180, 22);
             this.mnuClose.Text = "Close";
             this.mnuClose.Click += new EventHandler(this.btnOk_Click);
             // 
             // rtfHeader
             // 
             this.rtfHeader.ActiveViewType = DevExpress.XtraRichEdit.RichEditViewType.Simple;
             this.rtfHeader.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
             this.rtfHeader.LayoutUnit = DevExpress.XtraRichEdit.DocumentLayoutUnit.Pixel;
             this.rtfHeader.Location = new System.Drawing.Point(3, 27);
             this.rtfHeader.Name = "rtfHeader";
             this.rtfHeader.Options.HorizontalRuler.ShowLeftIndent = false;
             this.rtfHeader.Options.HorizontalRuler.ShowRightIndent = false;
             this.rtfHeader.Options.HorizontalRuler.ShowTabs = false;
             this.rtfHeader.Options.HorizontalRuler.Visibility = DevExpress.XtraRichEdit.RichEditRulerVisibility.Hidden;
             this.rtfHeader.Options.VerticalRuler.Visibility = DevExpress.XtraRichEdit.RichEditRulerVisibility.Hidden;
             this.rtfHeader.ReadOnly = true;
             this.rtfHeader.Size = new System.Drawing.Size(450, 180);
             this.rtfHeader.TabIndex = 28;
             // 
             // frmAbout
             // 
             this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
             this.AutoScaleMode = AutoScaleMode.Font;
             this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(220)))), ((int)(((byte)(255)))));
             this.ClientSize = new System.Drawing.Size(450, 576);
             this.Controls.Add(this.rtfHeader);
             this.Controls.Add(this.lblUser);
             this.Controls.Add(this.tabAssemblies);
             this.Controls.Add(this.linkProduct);
             this.Controls.Add(this.pnlStatus);
             this.Controls.Add(this.btnDeactivate);
             this.Controls.Add(this.lblVersion);
             this.Controls.Add(this.lblSource);
             this.Controls.Add(this.menuStrip1);
             this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
             this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
             this.MainMenuStrip = this.menuStrip1;
             this.MaximizeBox = false;
             this.MinimizeBox = false;
             this.Name = "frmAbout";
             this.ShowInTaskbar = false;
             this.StartPosition = FormStartPosition.CenterScreen;
             this.Text = "About";
             this.TopMost = true;
             this.Load += new EventHandler(this.frmAbout_Load);
             this.pnlStatus.ResumeLayout(false);
             this.pnlStatus.PerformLayout();
             this.tabAssemblies.ResumeLayout(false);
             this.tabApplication.ResumeLayout(false);
             this.pgeLibraries.ResumeLayout(false);
             this.menuStrip1.ResumeLayout(false);
             this.menuStrip1.PerformLayout();
             this.ResumeLayout(false);
             this.PerformLayout();
         }

         /// <summary>
         /// One entry scraped from the downloads page; ReleaseNotesLink is null when the entry has
         /// no link.
         /// </summary>
         public class ProductInfo
         {
             public string Product { get; set; }
             public string ProductLink { get; set; }
             public string LatestVersion { get; set; }
             public string ReleaseNotesLink { get; set; }
         }

     }
 }
