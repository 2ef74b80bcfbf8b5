/*
 * Implements the About dialog, filling its labels from a shared Parameters object, an assembly
 * file path and an optional list of assemblies, and offering license renewal, mail requests and an
 * online update check. The constructor must run first: it stores parameters, which RefreshStatus
 * and the license button both read. The Assemblies setter fills the Versions box at once, and the
 * tab handler fills it later only if it is still empty. The update check downloads the vendor's
 * product table with AngleSharp and compares it with the version text that the Load handler writes
 * into lblVersion.
 */
using BrireLix.Spatial.Controls.Forms.About;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Web;
using Microsoft.Win32;
using System.Linq;
using System.Threading.Tasks;
using AngleSharp.Html.Parser;
using AngleSharp;


namespace BrireLix.Spatial.Controls.About
{
    public partial class frmAbout : Form
    {
        /// <summary>
        /// These three credential fields are only stored and returned through the public properties
        /// below; no shown method reads them.
        /// </summary>
        string userName = "";
        string password;
        bool savePassword = true;
        string _AssemblyPath;
        /// <summary>
        /// Shared by RefreshStatus and the license-update handler, so it must be set before either
        /// runs.
        /// </summary>
        Parameters parameters;
        /// <summary>
        /// Order matters: parameters is assigned before RefreshStatus reads it, and setting
        /// Assemblies already fills the Versions box.
        /// </summary>
        public frmAbout(Parameters parameters, string assemblyPath, params Assembly[] assemblies)
        {
            InitializeComponent();
            this.parameters = parameters;
            lblAppName.Text = parameters.Application;
            Text = "About " + parameters.Application;
            _AssemblyPath = assemblyPath;
            Assemblies = assemblies;
            RefreshStatus();
            // Produces text such as "CORP\PC01@jsmith", which is domain, then machine, then user.
            lblMachine.Text = Environment.UserDomainName + @"\" + System.Environment.MachineName + "@" + System.Environment.UserName;
            // Reads the embedded RTF resource under its full manifest name; if that name changes,
            // the stream returned is null and construction fails.
            rePTSS.RtfText = new StreamReader(GetType().Assembly.GetManifestResourceStream("BrireLix.Spatial.Controls.AboutPTSS.rtf")).ReadToEnd();
        }

        public void RefreshStatus()
        {
            // A non-blank Reason takes priority over the normal about string, so a license problem
            // replaces the status text.
            StatusText = String.IsNullOrWhiteSpace(parameters.Reason) ? parameters.AboutString : parameters.Reason;
        }

        private void linkSXLWeb_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(linkProductWeb.Text);
        }

        /// <summary>
        /// The version shown comes from the assembly file at _AssemblyPath, not from the Assemblies
        /// list; the update check compares against this text.
        /// </summary>
        private void frmAbout_Load(object sender, EventArgs e)
        {
            var ass = Assembly.LoadFrom(_AssemblyPath);
            lblVersion.Text = ass.GetName().Version.ToString();
        }

        /// <summary>
        /// Setting blank or whitespace-only text hides the Credits tab, and any other text shows
        /// it.
        /// </summary>
        public String Acknowledgements
        {
            get
            {
                return rtAck.Text;
            }
            set
            {
                rtAck.Text = value;
                if (String.IsNullOrWhiteSpace(rtAck.Text))
                {
                    tpCredits.Visible = false;
                }
                else
                {
                    tpCredits.Visible = true;
                }
            }
        }

        /// <summary>
        /// The dialog must return OK before anything happens. The handler then logs out, awaits the
        /// host's refresh handler, and redraws the status from the updated parameters.
        /// </summary>
        private async void btnUpdate_Click(object sender, EventArgs e)
        {
            var frm = new frmLicenseInfo() { Parameters = parameters };
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                await parameters.Logout(null, null);
                // Disabling the form while the refresh runs keeps the user from starting a second
                // update or closing the dialog midway.
                Enabled = false;
                await RefreshLicense?.Invoke();
                Enabled = true;
                RefreshStatus();
            }
        }
        /// <summary>
        /// Subscribers return a Task so that the license handler can wait for the refresh to finish
        /// before it reads the new status.
        /// </summary>
        public delegate Task RefreshLicenseDelegate();
        public event RefreshLicenseDelegate RefreshLicense;

        private void rtAck_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            Process.Start(e.LinkText);
        }

        /// <summary>
        /// The link label starts hidden and becomes visible only after a link is assigned here.
        /// </summary>
        public String ProductLink
        {
            get
            {
                return linkProductWeb.Text;
            }
            set
            {
                linkProductWeb.Text = value;
                linkProductWeb.Visible = true;
            }
        }
        public String StatusText
        {
            get
            {
                return txtLicStatus.Text;
            }
            set
            {
                txtLicStatus.Text = value;
            }
        }

        public Parameters.LicenseTypeEnum LicenseType { get; set; }

        public string UserName { get => userName; set => userName = value; }
        public string Password { get => password; set => password = value; }
        public bool SavePassword { get => savePassword; set => savePassword = value; }

        string _LicenseServerURL = "";
        public string ServerLicenseURL { get => _LicenseServerURL; set => _LicenseServerURL= value; }

        /// <summary>
        /// Returns every assembly loaded in the current AppDomain, ordered by FullName using
        /// string.CompareTo.
        /// </summary>
        Assembly[] GetAssemblies()
        {
            var ass = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            ass.Sort(delegate (Assembly a, Assembly b)
            {
                return a.FullName.CompareTo(b.FullName);
            });
            return ass.ToArray();
        }

        /// <summary>
        /// A supplied list is shown in the order the caller gave, unsorted. A null or empty list
        /// falls back to all loaded assemblies, one FullName per line.
        /// </summary>
        void UpdateAssemblies()
        {
            rtVersions.Text = "";
            if (_Assemblies == null || _Assemblies.Length == 0)
                foreach (var a in GetAssemblies())
                {
                    rtVersions.AppendText(a.FullName);
                    rtVersions.AppendText("\r\n");
                }
            else
                foreach (var a in _Assemblies)
                {
                    rtVersions.AppendText(a.FullName);
                    rtVersions.AppendText("\r\n");
                }
        }

        Assembly[] _Assemblies;

        public Assembly[] Assemblies { get => _Assemblies; set { _Assemblies = value; UpdateAssemblies(); } }

        /// <summary>
        /// Refills the box only when the Versions tab is selected and the box is empty, showing a
        /// wait cursor during the work.
        /// </summary>
        private void tabMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabMain.SelectedTab == tpVersions && rtVersions.Text.Length == 0)
            {
                Cursor.Current = Cursors.WaitCursor;
                UpdateAssemblies();
                Cursor.Current = Cursors.Default;
            }
        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Builds one name:value line per item and URL-encodes the whole block, so CR LF becomes
        /// %0d%0a and the text can be placed in a mailto body parameter.
        /// </summary>
        string MachineDescription()
        {
            var k = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion");
            var organization = k.GetValue("RegisteredOrganization");
            var owner = k.GetValue("RegisteredOwner");

            return HttpUtility.UrlEncode("Application:" + lblAppName.Text + "\r\n" +
                $"Organization:{organization}\r\n" +
                $"Owner:{owner}\r\n" +
                "Machine:" + Environment.MachineName + "\r\n" +
                "Domain:" + Environment.UserDomainName + "\r\n" +
                "User:" + Environment.UserName + "\r\n" +
                $".NET:{Environment.Version}\r\n" +
                $"OS:{Environment.OSVersion}\r\n" +
                $"Processors:{Environment.ProcessorCount}\r\n" +
                $"64bitOS:{Environment.Is64BitOperatingSystem}\r\n" +
                $"64Bit:{Environment.Is64BitProcess}\r\n");

        }

        /// <summary>
        /// The dialog closes only after Process.Start returns; if no mail handler can be launched,
        /// the exception is shown and the form stays open.
        /// </summary>
        private void requestLicenseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start("mailto:clientmanager@vendor.example?subject=License%20Request&body=" + MachineDescription());
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to send mail: " + ex.Message);
            }
        }

        private void sendInfoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start("mailto:clientmanager@vendor.example?subject=Machine%20Info&body=" + MachineDescription());
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to send mail: " + ex.Message);
            }
        }

        /// <summary>
        /// Holds one row of the downloaded product table: name, download link, latest version text
        /// and an optional release-notes link.
        /// </summary>
        public class ProductInfo
        {
            public string Product { get; set; }
            public string ProductLink { get; set; }
            public string LatestVersion { get; set; }
            public string ReleaseNotesLink { get; set; }
        }

        const string ProductInfoUrl = "https://vendor.example/downloads/product-downloads.html";
        /// <summary>
        /// Every tbody row must have at least three cells, and the first cell must contain a link.
        /// The third cell's link may be missing, which gives a null ReleaseNotesLink. Any other
        /// missing part throws, and the caller's catch reports it.
        /// </summary>
        public async Task<List<ProductInfo>> GetProductInfo()
        {
            var lst = new List<ProductInfo>();
            var config = Configuration.Default.WithDefaultLoader();
            var address = ProductInfoUrl;
            var context = BrowsingContext.New(config);
            var document = await context.OpenAsync(address);

            var rows = document.QuerySelectorAll("tbody tr");
            foreach (var r in rows)
            {
                var cells = r.QuerySelectorAll("td");
                var prod = cells[0].TextContent;
                var prodUrl = cells[0].QuerySelector("a").GetAttribute("href");
                var ver = cells[1].TextContent;
                var notes = cells[2].QuerySelector("a")?.GetAttribute("href");
                lst.Add(new ProductInfo() { Product = prod, ProductLink = prodUrl, LatestVersion = ver, ReleaseNotesLink = notes });
            }
            return lst;
        }

        private async void checkForUpdatesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var prods = await GetProductInfo();
                bool found = false;
                foreach (var prod in prods)
                {
                    // Matches by exact, case-sensitive equality with the displayed application
                    // name.
                    if (prod.Product == lblAppName.Text)
                    {
                        found = true;
                        if (prod.LatestVersion != lblVersion.Text)
                        {
                            var frm = new frmNewVersion(prod.Product, prod.ProductLink, ProductInfoUrl);
                            frm.ShowDialog();
                        }
                        else
                            MessageBox.Show("You have the latest version of " + prod.Product + ".", "Up to date", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // Stops at the first matching row, so later duplicate entries are ignored.
                        break;
                    }
                }
                // Reached when no row's name matches, including when the page contains no rows at
                // all.
                if (!found)
                {
                    MessageBox.Show("Product " + lblAppName.Text + " not found in the list of products. Please contact support@vendor.example for more information", "Product not found", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to check for updates: " + ex.Message);
            }
        }
    }
}
