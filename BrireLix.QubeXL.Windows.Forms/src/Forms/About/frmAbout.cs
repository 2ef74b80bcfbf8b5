/*
 * Shows the application name, version and user identity, an embedded licence agreement,
 * acknowledgements, a list of assemblies, and the status of two licences. One licence comes from
 * the Parameters object passed in and the other from the shared Spatial.Parameters.TheParameters.
 * The constructor fills the controls and calls RefreshStatus. Load then reads the version number
 * and checks the shared licence if that has not been done yet. The license button re-enters the
 * licence selected by its tab and calls RefreshStatus again. The File menu checks for updates by
 * parsing an online HTML versions table with AngleSharp, and opens mail messages whose bodies
 * GetUserInfo builds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Microsoft.Win32;
using System.Runtime;
using System.Windows.Forms;
using System.Threading.Tasks;

using BrireLix.Spatial;
using System.Reflection;

using AngleSharp;
using AngleSharp.Dom;
using BrireLix.Spatial.Controls.About;

namespace BrireLix.QubeXL.Windows.Forms.Forms.About
{
    public partial class frmAbout : Form
    {
        #region Fields

        /// <summary>
        /// Path of the assembly whose version Load shows; Load reads it with Assembly.LoadFrom, so
        /// it must point at a file that can be loaded.
        /// </summary>
        private string assemblyPath;
        /// <summary>
        /// Assemblies listed on the Assemblies tab; when this is null or empty, every assembly
        /// loaded in the current AppDomain is listed instead.
        /// </summary>
        private System.Reflection.Assembly[] assemblies;

        /// <summary>
        /// Licence settings for the main application; the second licence always comes from the
        /// static Spatial.Parameters.TheParameters, not from this field.
        /// </summary>
        private Parameters parameters = null;

        // Purpose ... to advise the owner of this form that the LicenseString needs refreshing
        public delegate Task RefreshLicenseDelegate();

        /// <summary>
        /// licenseButton_Click awaits this after the main licence changes, so the form stays
        /// disabled until the owner's handler finishes.
        /// </summary>
        public event RefreshLicenseDelegate RefreshLicense;

        private Parameters.LicenseTypeEnum licenseType;


        private string userName = string.Empty;
        private string password;
        private bool savePassword = true;
        private string serverLicenseURL = string.Empty;

            
        /// <summary>
        /// One row of the online versions table as GetProductInfo reads it: text and link of the
        /// first cell, text of the second, and the optional link of the third.
        /// </summary>
        public class ProductInfo
        {
            public string Product { get; set; }
            public string ProductLink { get; set; }
            public string LatestVersion { get; set; }
            public string ReleaseNotesLink { get; set; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// InitializeComponent must run first, because the assignments below write into controls it
        /// creates; with no extra arguments, assemblies is an empty array and the loaded-assembly
        /// fallback applies.
        /// </summary>
        public frmAbout(Parameters parameters, string assemblyPath, params Assembly[] assemblies)
        {
            InitializeComponent();

            this.parameters = parameters;
            appName.Text = parameters.Application;
            this.Text = "Info_" + parameters.Application;
            this.assemblyPath = assemblyPath;
            // Going through the property fills the Assemblies tab straight away.
            Assemblies = assemblies;

            RefreshStatus();


            // Lastly, show the user ID information
            userIDLabel.Text =
                Environment.UserDomainName + @"\" +
                Environment.MachineName + @"\" +
                Environment.UserName;

            // The resource name must exactly match the embedded file's full manifest name, or no
            // stream is returned.
            richEditControl.RtfText = new System.IO.StreamReader(this.GetType().Assembly.GetManifestResourceStream("BrireLix.QubeXL.Windows.Forms.Forms.About.EULA.rtf")).ReadToEnd();
        }

        #endregion

        #region Public Interface

        /// <summary>
        /// Each box shows Reason when it has non-whitespace text, otherwise AboutString. For
        /// example, Reason "" and AboutString "Licensed" shows "Licensed"; the status setters hide
        /// the box and its label when the chosen text is blank.
        /// </summary>
        public void RefreshStatus()
        {
            QubleXLStatusText = string.IsNullOrWhiteSpace(parameters.Reason) ? parameters.AboutString : parameters.Reason;
            SpatialStatusText = string.IsNullOrWhiteSpace(Spatial.Parameters.TheParameters.Reason) ? Spatial.Parameters.TheParameters.AboutString : Spatial.Parameters.TheParameters.Reason;
        }


        /// <summary>
        /// Starts whatever text was stored through ProductLink, so that text must be something the
        /// shell can open.
        /// </summary>
        private void liProducts_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(liProducts.Text);
        }

        /// <summary>
        /// e.LinkText is the link the RichTextBox detected inside the acknowledgements text.
        /// </summary>
        private void acknowledgements_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            Process.Start(e.LinkText);
        }

        private async void btnCheckVersion_Click(object sender, EventArgs e)
        {
            try
            {
                bool found = false;

                var productInfo = await GetProductInfo();

                foreach (var info in productInfo)
                    if (info.Product == appName.Text)
                    {
                        found = true;
                        // Any difference opens the dialog, including a table version lower than
                        // the installed one.
                        if ( info.LatestVersion != appVersion.Text)
                            // Then there's a newer version available

                            // Here we want to show the users a new version dialog
                            // This way we have more control over what comes next from
                            // this download - such as new instructions)
                            using (frmNewVersion newVersionForm = new frmNewVersion(info.Product, info.ProductLink, "https://downloads.example/qubexl/qubexlversions.html"))
                                newVersionForm.ShowDialog();
                        else
                            MessageBox.Show("There are currently no available updates for " + info.Product + " in our online repository.", "No Updates Available", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // Only the first row whose product name matches is considered.
                        break;
                    }

                // Also reached when the table has no rows at all.
                if (!found)
                    // Not found
                    MessageBox.Show("The current application " + appName.Text + " was not found on our online server.", "Application Not Found", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                // Covers failures while loading or parsing the page, as well as errors thrown
                // while a row is being read.
                MessageBox.Show("Failed to check for updates: " + ex.Message);
            }
        }



        /// <summary>
        /// AngleSharp's default loader fetches the page over HTTP. Each selected row becomes one
        /// ProductInfo, in document order. A row needs at least three td cells and an anchor in the
        /// first one, otherwise indexing or the href lookup throws to the caller.
        /// </summary>
        public async Task<List<ProductInfo>> GetProductInfo()
        {
            var productInfos = new List<ProductInfo>();

            // Use AngleSharp to parse the version file from our website
            var configuration = AngleSharp.Configuration.Default.WithDefaultLoader();
                

            // Load the HTML version file from the website.
            var context = BrowsingContext.New(configuration);
            var document = await context.OpenAsync("https://downloads.example/qubexl/qubexlversions.html");
            
            // The selector "td tr" matches tr elements nested inside a td, that is, rows of a
            // table that sits within a cell.
            var cells = document.QuerySelectorAll("td tr");

            string versionName;
            string release;
            string link;
                
            foreach (var cell in cells)
            {
                var items = cell.QuerySelectorAll("td");

                 versionName = items[0].TextContent;
                // Get the link in the 1st column
                 link = items[0].QuerySelector("a").GetAttribute("href");
                 release = items[1].TextContent;
                // Get the 3rd column data as the release notes link
                var notes = items[2].QuerySelector("a")?.GetAttribute("href");
                productInfos.Add(new ProductInfo
                                    {
                        Product = versionName, 
                        ProductLink = link, 
                        LatestVersion = release, 
                        ReleaseNotesLink = notes,
                    });
                
            }
            return productInfos;
        }

        /// <summary>
        /// The selected licence tab decides which Parameters object the dialog edits. For the main
        /// licence, the re-check is left to the owner's RefreshLicense handler. For the second
        /// licence, this form saves the parameters and calls CheckLicense itself. The form is
        /// disabled around those awaits to block input while they run.
        /// </summary>
        private async void licenseButton_Click(object sender, EventArgs e)
        {
            if (licenseTabControl.SelectedTabPage == tabPageQubleXLLicense)
            {
                var frm = new LicenseDialog();
                frm.SetParameters(parameters);

                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    // qubexl reset
                    await parameters.Logout();

                    Enabled = false;
                    // This form never calls CheckLicense on the main parameters; only the
                    // subscribed owner refreshes that licence.
                    await RefreshLicense?.Invoke();
                    Enabled = true;


                    RefreshStatus();
                }
            }
            else
            {
                var frm = new LicenseDialog();
                frm.SetParameters(Spatial.Parameters.TheParameters);

                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    // spatial reset
                    await Spatial.Parameters.TheParameters.Logout();

                    Enabled = false;
                    // The parameters are saved in their ToString form before CheckLicense runs.
                    Spatial.Parameters.TheParameters?.SaveParameters(Spatial.Parameters.TheParameters.ToString());
                    await Spatial.Parameters.TheParameters.CheckLicense();
                    Enabled = true;

                    RefreshStatus();
                }
            }
        }

        /// <summary>
        /// Runs after the constructor. The licence check here is skipped when Checked is already
        /// true, so later openings of the form show the status as it stands.
        /// </summary>
        private async void frmAbout_Load(object sender, EventArgs e)
        {
            var assembly = Assembly.LoadFrom(assemblyPath);
            appVersion.Text = assembly.GetName().Version.ToString();

            if (!Spatial.Parameters.TheParameters.Checked)
            {
                await Spatial.Parameters.TheParameters.CheckLicense();
                RefreshStatus();
            }
        }

            
        public string   Acknowledgements
        {
            get => acknowledgements.Text;
            // Blank or whitespace text hides the Acknowledgements tab page; any other text shows
            // it.
            set
            { 
                acknowledgements.Text = value;
                if (string.IsNullOrWhiteSpace(acknowledgements.Text))
                    tabPageAcknowledgements.Visible = false;
                else
                    tabPageAcknowledgements.Visible = true;
            }
        }
            
        public string   ProductLink
        {
            get => liProducts.Text;
            // The link becomes visible on any assignment, even an empty string.
            set
            {
                liProducts.Text = value;
                liProducts.Visible = true;
            }
        }

            
        public string   QubleXLStatusText
        {
            get => qubexlLicenseString.Text;
            // The status box and its label are always shown or hidden together, according to
            // whether the value is blank.
            set
            {
                qubexlLicenseString.Text = value;
                if ( string.IsNullOrWhiteSpace(value))
                {
                    label1.Visible = false;
                    qubexlLicenseString.Visible = false;
                }
                else
                {
                    label1.Visible = true;
                    qubexlLicenseString.Visible = true;
                }
            }
        }

        public string SpatialStatusText
        {
            get => qubexlSpatialLicenseString.Text;
            set
            {
                qubexlSpatialLicenseString.Text = value;
                if (string.IsNullOrWhiteSpace(value))
                {
                    licenseStringLabel.Visible = false;
                    qubexlSpatialLicenseString.Visible = false;
                }
                else
                {
                    licenseStringLabel.Visible = true;
                    qubexlSpatialLicenseString.Visible = true;
                }
            }
        }
            
        public Parameters.LicenseTypeEnum LicenseType { get => licenseType;
            set => licenseType = value;
        } 

        public string UserName { get => userName; 
            set => userName = value; 
        }
            
        public string Password
        {
            get => password;
            set => password = value;
        }
            
        public bool SavePassword
        {
            get => savePassword;
            set => savePassword = value;
        }
            
        public string ServerLicenseURL
        {
            get => serverLicenseURL;
            set => serverLicenseURL = value;
        }

        #endregion

        #region Implementation

        /// <summary>
        /// An ordinal sort by full name gives an order that does not depend on culture. For
        /// example, "System.Xml" comes before "mscorlib" because uppercase letters sort before
        /// lowercase ones.
        /// </summary>
        private Assembly[] GetLoadedAssemblies()
        {
            var list = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());

            list.Sort((l, r) => string.CompareOrdinal(l.FullName, r.FullName));

            return list.ToArray(); 
        }

        /// <summary>
        /// The box is cleared first, so repeated calls replace the list instead of appending to it.
        /// </summary>
        private void PopulateAssembliesList()
        {
            acknowledgements2.Text = string.Empty;

            if (assemblies != null && assemblies.Length > 0)
                foreach (var assembly in assemblies)
                {
                    acknowledgements2.AppendText(assembly.FullName);
                    acknowledgements2.AppendText("\r\n"); 
                }
            else
                foreach (var assembly in GetLoadedAssemblies())
                {
                    acknowledgements2.AppendText(assembly.FullName);
                    acknowledgements2.AppendText("\r\n"); 
                }
            }

        public Assembly[]   Assemblies
        {
            get => assemblies;
            // Each assignment rebuilds the list at once.
            set
            {
                assemblies = value;
                PopulateAssembliesList();
            }
        }

        /// <summary>
        /// Fills the list only if the box is still empty when the Assemblies tab is selected,
        /// showing a wait cursor during the work.
        /// </summary>
        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Load the assemblies info into the text box
            if (tabControl.SelectedTab == tabPageAssemblies && acknowledgements2.Text.Length == 0)
            {
                Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                PopulateAssembliesList();
                Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Reads ProductName and ReleaseId from the Windows CurrentVersion key under HKLM;
        /// string.Format writes an absent value as an empty string.
        /// </summary>
        private string GetUserInfo()
        {
            // Get Product version
            RegistryKey rk = Registry.LocalMachine;
            RegistryKey sk1 = rk.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\");

            object productValue = sk1.GetValue("ProductName");
            object releaseIDValue = sk1.GetValue("ReleaseId");

            // URL-encoding keeps the line breaks intact in the mailto body; HttpUtility.UrlEncode
            // writes spaces as '+'.
            return System.Web.HttpUtility.UrlEncode(
                "Application: " + appName.Text + "\r\n" +
                string.Format("ProductName: {0}\r\n", productValue) +
                string.Format("ReleaseId: {0}\r\n", releaseIDValue) +
                "Machine Name: " + Environment.MachineName +
                "\r\nUser Domain: " + Environment.UserDomainName +
                "\r\nUser Name: " + Environment.UserName + "\r\n" +
                string.Format(".Net Version: {0}\r\n", Environment.Version) +
                string.Format("OS Version: {0}\r\n", Environment.OSVersion) +
                string.Format("processor Count: {0}\r\n", Environment.ProcessorCount) +
                string.Format("64 Bit OS: {0}\r\n", Environment.Is64BitOperatingSystem) +
                string.Format("64 Bit Application Process: {0}", Environment.Is64BitProcess));
        }

        /// <summary>
        /// Process.Start hands the mailto link to the default mail handler; the form closes only
        /// when that call succeeds.
        /// </summary>
        private void investigateButton_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(@"mailto: support@product-support.example?subject=QubeXL Please Investigate&body=" + GetUserInfo());
                this.Close();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(@"Failed to send to support@product-support.example: " + ex.Message);
            }
        }

        /// <summary>
        /// Sends the same GetUserInfo body as the investigate item.
        /// </summary>
        private void featureRequestButton_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(@"mailto: features@product-support.example?subject=QubeXL Please Investigate&body=" + GetUserInfo());
                this.Close();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(@"Failed to send to support@product-support.example: " + ex.Message);
            }
        }

        #endregion

    }
}
