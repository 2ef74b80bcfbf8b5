/*
 * Backs an About and license dialog. The constructor fills the title, application name, user and
 * machine label, embedded rich-text document and assembly list, then shows either the license
 * reason or the about text from the shared Parameters object. On load, the version is read from
 * the assembly file passed in, and the update check later compares that version with a product
 * table scraped from a web page. A license refresh runs a login dialog, awaits Parameters.Logout,
 * then awaits whatever handler the host attached to RefreshLicense. The two request actions build
 * one URL-encoded block of registry and environment details and hand it to the shell as a mail or
 * web address.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrireLix.Spatial;
using AngleSharp;
using AngleSharp.Dom;
using System.Web;
using System.Threading.Tasks;
using System.IO;
using System.Diagnostics;
using Bentley.General;
using Microsoft.Win32;

namespace BrireLix.MineModeller.Connect.Forms.About
{
    public partial class frmAbout : Form
    {
        #region Fields
        /// <summary>
        /// Assemblies to list on the technical tab; when null or empty, UpdateAssemblies falls back
        /// to every assembly loaded in the current AppDomain.
        /// </summary>
        private Assembly[] assemblies;
        /// <summary>
        /// Shared license state: its Reason and AboutString feed the status box, and it is handed
        /// to the login dialog and logged out during a refresh.
        /// </summary>
        private Parameters parameters;
        private Parameters.LicenseTypeEnum license_type;
        private string password;
        private bool remember_login = true;
        private string username = string.Empty;
        /// <summary>
        /// Path of the assembly whose version the Load handler shows; that label text is what the
        /// update check compares against the web page.
        /// </summary>
        private string file_path;
        #endregion

        #region Constructors
        public frmAbout(Parameters parameters, string assemblyPath, params Assembly[] assemblies)
        {
            InitializeComponent();

            this.parameters = parameters;
            lbl2.Text = parameters.Application;
            Text = "Application license - " + parameters.Application;
            file_path = assemblyPath;
            // Setting Assemblies fills the technical tab at once; a caller passing no assemblies
            // gives an empty params array, so the sorted AppDomain list is shown instead.
            Assemblies = assemblies;
            // Must follow the parameters assignment above, since it reads Reason and AboutString
            // from it.
            RefreshStatus();
            
            lbl5.Text = Environment.UserDomainName + " \\ " + Environment.MachineName + " (" + Environment.UserName + ")";

            // Reads the whole RTF resource by its full manifest name, so renaming the file, its
            // folder or the default namespace breaks this lookup.
            rtbPortable.RtfText = new StreamReader(this.GetType().Assembly.GetManifestResourceStream("BrireLix.MineModeller.Connect.doc.BrireLix.rtf")).ReadToEnd();
        }
        #endregion

        /// <summary>
        /// Shows the license reason if there is one, otherwise the about text.
        /// </summary>
        public void RefreshStatus()
        {
            // A reason that is empty or only whitespace counts as none; StatusText marshals to the
            // UI thread, so this may be called from any thread.
            StatusText = string.IsNullOrWhiteSpace(parameters.Reason) ? parameters.AboutString : parameters.Reason;
        }

        #region Event Handlers
        /// <summary>
        /// Internal event handler for product web page link.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void llProduct_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(llProductLink.Text);
        }

        /// <summary>
        /// Internal event handler for form load.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void frmAbout_Load(object sender, EventArgs e)
        {
            Assembly assembly = Assembly.LoadFrom(file_path);
            lblVersion.Text = assembly.GetName().Version.ToString();
        }

        /// <summary>
        /// Gets or sets the Acknowledgements tab text.
        /// </summary>
        public string Acknowledgements
        {
            get { return rtbAcknowledgements.Text; }
            set
            {
                rtbAcknowledgements.Text = value;
                if (string.IsNullOrWhiteSpace(rtbAcknowledgements.Text))
                {
                    tpPortable.Visible = false;
                }
                else
                {
                    tpPortable.Visible = true;
                }
            }
        }

        /// <summary>
        /// Only an OK from the login dialog continues; cancelling returns before logout, disabling
        /// or the host handler run.
        /// </summary>
        async void cmdRefreshLicense_Click(object sender, EventArgs e)
        {
            using (LoginDialog frmLogin = new LoginDialog())
            {
                frmLogin.SetParameters(parameters);
                if (frmLogin.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
            }

            // Both arguments are passed as null, and the logout completes before the host's
            // refresh starts.
            await parameters.Logout(null, null);

            // Disabling the form blocks a second refresh or menu actions while the awaited handler
            // runs.
            Invoke(new Action(() =>
                {
                    Enabled = false;
                }));

            try
            {
                // With no subscriber this step is skipped, and the form is simply re-enabled with
                // the status redrawn.
                if (RefreshLicense != null)
                {
                    await RefreshLicense();
                } 
            }
            catch (Exception ex)
            {
                // Exceptions from the awaited handler surface here, so a failed refresh still
                // falls through to the re-enable step below.
                MessageBox.Show(this, "An error was encountered refreshing the license: " + ex.Message, "License Refresh", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Runs after success or failure, so the status box shows whatever Reason the refresh
            // left in parameters.
            Invoke(new Action(() =>
                {
                    Enabled = true;
                    RefreshStatus();
                }));
        }

        /// <summary>
        /// Returning a Task lets the dialog await the host's refresh; with several subscribers only
        /// the last one's Task is awaited, because invoking a multicast delegate returns the last
        /// result.
        /// </summary>
        public delegate Task RefreshLicenseDelegate();
        public event RefreshLicenseDelegate RefreshLicense;

        private void rtbAcknowledgements_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(e.LinkText);
        }

        public string ProductLink
        {
            get
            {
                return llProductLink.Text;
            }
            set
            {
                llProductLink.Text = value;
                // Any assigned value, even an empty one, makes the label visible; the designer
                // starts it hidden.
                llProductLink.Visible = true;
            }
        }

        /// <summary>
        /// Hides Control.Invoke for Action arguments: calls from a background thread are marshalled
        /// to the UI thread, and UI-thread calls run inline. The cast to Delegate routes the call
        /// to the base method instead of back into this overload.
        /// </summary>
        private void Invoke(Action action)
        {
            if (this.InvokeRequired)
            {
                this.Invoke((Delegate)action);
            }
            else
            {
                action();
            }
        }
        #endregion

        public string StatusText
        {
            get { return txtReason.Text; }
            set 
            {
                // Going through the Invoke helper is what lets RefreshStatus be called off the UI
                // thread.
                Invoke(new Action(() =>
                {
                    txtReason.Text = value; 
                }));
            }
        }

        public Parameters.LicenseTypeEnum LicenseType
        {
            get { return license_type; }
            set { license_type = value; }
        }

        /// <summary>
        /// Cached username supplied by user (if supplied).
        /// </summary>
        public string UserName
        {
            get { return username; }
            set { username = value; }
        }

        /// <summary>
        /// Cached password supplied by user (if supplied).
        /// </summary>
        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        /// <summary>
        /// Indicates whether the login credentials should be retained for subsequent usage.
        /// </summary>
        public bool SavePassword
        {
            get { return remember_login; }
            set { remember_login = value; }
        }

        string licenseServerURL = string.Empty;
        public string ServerLicenseURL
        {
            get { return licenseServerURL; }
            set { licenseServerURL = value; }
        }

		#region Properties
        /// <summary>
        /// Takes a snapshot of the current AppDomain's assemblies, sorted by FullName with
        /// culture-aware string comparison.
        /// </summary>
        Assembly[] GetAssemblies()
        {
            List<Assembly> assemblies = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            assemblies.Sort((a, b) => { return a.FullName.CompareTo(b.FullName); });
            return assemblies.ToArray();
        }

        /// <summary>
        /// Clears and refills the technical tab, putting each full name on its own CRLF-terminated
        /// line; an explicit list wins over the AppDomain snapshot.
        /// </summary>
        void UpdateAssemblies()
        {
            rtbTechnicalInfo.Text = string.Empty;
            if (assemblies != null && assemblies.Length > 0)
            {
                foreach (Assembly a in assemblies)
                {
                    rtbTechnicalInfo.AppendText(a.FullName);
                    rtbTechnicalInfo.AppendText("\r\n");
                }
            }
            else
            {
                foreach (Assembly a in GetAssemblies())
                {
                    rtbTechnicalInfo.AppendText(a.FullName);
                    rtbTechnicalInfo.AppendText("\r\n");
                }
            }
        }

        /// <summary>
        /// An array of <see cref="Assembly"/> objects to list on the technical information tab.
        /// </summary>
        public Assembly[] Assemblies
        {
            get
            {
                return assemblies;
            }
            set
            {
                assemblies = value;
                // Refills the text on every set, including null, which falls back to the AppDomain
                // list.
                UpdateAssemblies();
            }
        }

        #region Event handler
        /// <summary>
        /// Internal event handler for tab selection change.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void tabPages_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tcSystemInfo.SelectedTab == tpTechnicalInfo)
            {
                // Rebuilds only when the text is empty, so an already filled list is not redone on
                // each visit to the tab.
                if (rtbTechnicalInfo.Text.Length == 0)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    UpdateAssemblies();
                    Cursor.Current = Cursors.Default;
                }
            }
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Internal event handler for close menu item click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void cmdOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Builds the request body from the application name, two values read under HKLM and
        /// environment details, then URL-encodes the whole block so line breaks and reserved
        /// characters can travel in a mailto body or query string.
        /// </summary>
        string getLicenseServerInfo()
        {
            // A missing key or denied access ends in an exception that the calling click handlers
            // catch and report.
            object bpVersion;
            object platVersion;
            using (RegistryKey zdream = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Zdream\Plataforma"))
            {
                // GetValue returns null for an absent value, which string.Format renders as an empty
                // string.
                bpVersion = zdream.GetValue("OmnicientBPVersion");
                platVersion = zdream.GetValue("PlataformaVersion");
            }
            return HttpUtility.UrlEncode("License Server Info:\r\n" + lbl2.Text + "\r\n" + 
                string.Format("Omnicient License Server Version: {0}\r\n", bpVersion) + 
                string.Format("Plataforma Version: {0}\r\n", platVersion) + 
                "\r\n\r\nUser Domain: " + Environment.MachineName + 
                "\r\nMachine Domain: " + Environment.UserDomainName + 
                "\r\nCurrent User: " + Environment.UserName + "\r\n" + 
                string.Format("CLR Version: {0}\r\n", Environment.Version) + 
                string.Format("OS Version: {0}\r\n", Environment.OSVersion) + 
                string.Format("Processor Count: {0}\r\n", Environment.ProcessorCount) + 
                string.Format("Is 64 bit OS: {0}\r\n", Environment.Is64BitOperatingSystem) +
                string.Format("Is 64 bit Process: {0}\r\n", Environment.Is64BitProcess));
        }

        private void cmdRequestLicense_Click(object sender, EventArgs e)
        {
            try
            {
                // The encoded details become the mail body for the default mail handler; the
                // dialog closes only if Process.Start did not throw.
                Process.Start("mailto:licensing@vendor.example?subject=I'd like to request a license&body=" + getLicenseServerInfo());
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("The following error ocurred attempting to open your email client: " + ex.Message);
            }
        }

        private void cmdLicenseOnline_Click(object sender, EventArgs e)
        {
            try
            {
                // Sends the same encoded block as the ss query parameter to the web form in the
                // default browser.
                Process.Start("http://www.vendor.example/license.php?ss=" + getLicenseServerInfo());
                Close();  
            }
            catch (Exception ex)
            {
                MessageBox.Show("The following error ocurred attempting to open your email client: " + ex.Message);
            }
        }

        /// <summary>
        /// Fetches the product page with AngleSharp's default loader and reads one entry per table
        /// under the Content element. The first cell gives the name and link, the second the latest
        /// version, and the third an optional release-notes link. A table with fewer than three
        /// cells, or with no anchor in its first cell, throws; a missing anchor in the third cell
        /// gives a null ReleaseNotesLink.
        /// </summary>
        public async Task<List<ProductInfo>> GetProductInfo()
        {
            List<ProductInfo> retval = new List<ProductInfo>();

            var config = Configuration.Default.WithDefaultLoader();
            var address = "http://www.vendor.example/product-list";
            var context = BrowsingContext.New(config);
            var document = await context.OpenAsync(address);

            IHtmlCollection<IElement> tables = document.QuerySelectorAll("#Content table");

            foreach (IElement tbl in tables)
            {
                var product_ancors = tbl.QuerySelectorAll("td");
                string product_name = product_ancors[0].TextContent;
                string product_link = product_ancors[0].QuerySelector("a").GetAttribute("href");
                string latest_version = product_ancors[1].TextContent;
                string release_notes_link = product_ancors[2].QuerySelector("a")?.GetAttribute("href");
                retval.Add(new ProductInfo { Product = product_name, ProductLink = product_link, LatestVersion = latest_version, ReleaseNotesLink = release_notes_link });
            }

            return retval;
        }

        /// <summary>
        /// Runs from the Check for Updates menu item. It takes the first scraped entry whose name
        /// exactly equals the application name in lbl2 and compares its version text with
        /// lblVersion.
        /// </summary>
        private async void cmdAbout_Click(object sender, EventArgs e)
        {
            try
            {
                var latestReleases = await GetProductInfo();
                bool isFound = false;
                foreach(var lr in latestReleases)
                {
                    if (lr.Product == lbl2.Text)
                    {
                        isFound = true; 
                        Version latest;
                        if (Version.TryParse(lr.LatestVersion.Trim(), out latest) ? latest > new Version(lblVersion.Text) : lr.LatestVersion != lblVersion.Text)
                        {
                            var frmNV = new frmNewVersion(lr.Product, lr.ProductLink, "http://www.vendor.example/product-list");
                            frmNV.ShowDialog();
                        }
                        else
                        {
                            MessageBox.Show("You are running the latest version of " + lr.Product + ".", "All up to date...!", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        break;
                    }
                }

                // Reached when no product cell matched exactly, including any whitespace in the
                // cell text.
                if (!isFound)
                {
                    MessageBox.Show("Cannot find " + lbl2.Text + " product on the Example Software home page.\r\nYou are either running the latest version or\r\nyour are using a customer Example Software product.", "Oops...!", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {   
                // Network and page-structure failures from GetProductInfo land here.
                MessageBox.Show("Unable to check for current version." + ex.Message);
            }
        }

        /// <summary>
        /// Holds one scraped table row; ReleaseNotesLink is null when the third cell has no anchor.
        /// </summary>
        public class ProductInfo
        {
            public string Product { get; set; }

            public string ProductLink { get; set; }

            public string LatestVersion { get; set; }

            public string ReleaseNotesLink { get; set; }
        }
        #endregion
        #endregion
    }
}
