/*
 * Provides the add-in's entry point and its license handling. Run stores the single instance and
 * the resource manager in static fields, creates a named mutex and opens the main dock window.
 * License checks go through LicenseCheck, which looks for a certificate file or asks for a key
 * from a request form, and passes it to the shared Parameters object. IsLicensed and
 * ShowLicenseDialog report failures in message boxes, and CheckExpiry warns about the expiry date
 * set in Parameters.
 */
using Bentley.MicroStation.WPF;
using Bentley.MstnPlatformNET;
using BrireLix.MineModeller.Connect.Properties;
using BrireLix.Spatial;
using System;
using System.IO;
using System.Resources;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Forms;

namespace BrireLix.MineModeller.Connect
{
    /// <summary>
    /// Summary description for AddinApp.
    /// </summary>
    [Bentley.MstnPlatformNET.AddIn(MdlTaskID = "MineModeller")]
    public class AddinApp : AddIn
    {
        /// <summary>
        /// Set only in Run, so TheAddin and GetInstance return null until the platform has started
        /// the add-in.
        /// </summary>
        static AddinApp theAddinApp;

        /// <summary>
        /// Cached in Run and handed out by GetResourceManager, which likewise returns null before
        /// Run.
        /// </summary>
        static ResourceManager theResources;

        private AddinApp(IntPtr mdlDesc) : base(mdlDesc) { }

        public static AddinApp TheAddin { get { return theAddinApp; } }

        protected override int Run(string[] commandLine)
        {
            // Stored first so that code reached from the dock window below can already get the
            // instance.
            AddinApp.theAddinApp = this;

            var rm = Resources.ResourceManager;
            theResources = rm;

            // The returned handle is not kept; the mutex exists under this name so other processes
            // can see that the add-in is loaded.
            CreateMutex(IntPtr.Zero, false, "MineModeller");
            MainDockWindow.ShowOrMaximize(string.Empty);
            return 0;
        }

        internal static AddinApp GetInstance() { return theAddinApp; }

        internal static ResourceManager GetResourceManager() { return theResources; }

        [DllImport("kernel32.dll", EntryPoint = "CreateMutex", SetLastError = true)]
        static extern IntPtr CreateMutex(IntPtr lpMutexAttributes, bool bInitialOwner, string lpName);

        /// <summary>
        /// Uses the cached result unless no check has run yet, and turns any exception into a
        /// message box and a false result.
        /// </summary>
        public bool IsLicensed()
        {
            using (WaitCursor waitCursor = new WaitCursor())
            {
                try
                {
                    LicenseCheck(false);
                    return true;
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show("Unable to verify license - " + ex.Message, "MineModeller");
                }
            }
            return false;
        }

        public static void CheckExpiry()
        {
            if (string.IsNullOrEmpty(Parameters.TheParameters.ServerUrl))
            {
                // TimeSpan.Days truncates toward zero, so an expiry 1.9 days away gives 1 and one
                // 0.5 days away gives 0.
                var daysToExpiry = (Parameters.TheParameters.Expiry - DateTime.Now).Days;

                // For example, 10 days left shows the renewal warning, while 30 or more days, or a
                // date already past by a full day or more, shows nothing.
                if (daysToExpiry < 30 && daysToExpiry > 1)
                {
                    System.Windows.MessageBox.Show("License is about to expire - Please renew within the next " + daysToExpiry.ToString() + " days to avoid disruption to service!", "MineModeller", MessageBoxButton.OK, MessageBoxImage.Warning);
                }

                if (daysToExpiry == 1)
                {
                    System.Windows.MessageBox.Show("License is about to expire - Please renew within the next day to avoid disruption to service!", "MineModeller", MessageBoxButton.OK, MessageBoxImage.Warning);
                }

                if (daysToExpiry == 0)
                {
                    System.Windows.MessageBox.Show("Your license has expired - Please contact BrireLix Engineering Pty Ltd on license@licensing.example or on +61 000 000 000!", "MineModeller", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        /// <summary>
        /// Keeps one dialog alive between calls until it is disposed. Cancelling returns false
        /// without a check; after OK it always returns true, and a failed check appears only as a
        /// message box.
        /// </summary>
        internal bool ShowLicenseDialog()
        {
            if (licensing == null)
            {
                licensing = new LicenseDialog();
                licensing.Disposed += Licensing_Disposed;
            }

            if (licensing.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return false;

            try
            {
                LicenseCheck(true);
            }
            catch (Exception ex) 
            {
                System.Windows.MessageBox.Show("Unable to verify license - " + ex.Message);
            }
            return true;
        }

        /// <summary>
        /// Clearing the field makes the next ShowLicenseDialog call build a new dialog.
        /// </summary>
        void Licensing_Disposed(object sender, EventArgs e)
        {
            licensing = null;
        }

        LicenseDialog licensing;

        public static void LicenseCheck(bool refresh = false)
        {
            // A stored result is reused unless refresh is set: an empty Reason means valid, and
            // any other Reason is thrown.
            if (!refresh && Parameters.TheParameters.Checked)
            {
                if (Parameters.TheParameters.Reason != string.Empty) throw new LicenseException("Your license has expired: " + Parameters.TheParameters.Reason);
                else return;
            }

            // For a build at c:\proj\bin\debug\brirelix.minemodeller.connect.dll this gives
            // c:\proj\bin\brirelix.minemodeller.connect.dll.cer, and the next line gives
            // c:\proj\bin\<machine name>\ with the same file name. Lowering the case first lets
            // Replace match regardless of the path's casing.
            var certPath = typeof(AddinApp).Assembly.Location.ToLower().Replace(@"bin\debug\brirelix.minemodeller.connect.dll", @"bin\brirelix.minemodeller.connect.dll.cer");
            var debugPath = typeof(AddinApp).Assembly.Location.ToLower().Replace(@"bin\debug\brirelix.minemodeller.connect.dll", @"bin\" + Environment.MachineName +  @"\brirelix.minemodeller.connect.dll.cer");

            // Lookup order is the machine-specific file, then the shared bin file, then the common
            // application data folder.
            if (!File.Exists(debugPath)) debugPath = certPath;
            if (!File.Exists(debugPath)) debugPath = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "\\brirelix.minemodeller.connect.dll.cer";

            if (!File.Exists(debugPath))
            {
                // With no certificate file, a key can only come from the request form, which needs
                // a configured server URL.
                if (Settings.Default.LicenseServerURL.Trim() == string.Empty) throw new LicenseException("No license available or server details supplied");
                else
                {
                    // Only a Yes answer to the retry prompt loops again; every other path returns
                    // or throws.
                    while (true)
                    {
                        try
                        {
                            LicenseRequestForm licensing = new LicenseRequestForm();
                            if (licensing.ShowDialog() == DialogResult.OK)
                            {
                                if (licensing.GetLicenseKey() == null)
                                {
                                    if (System.Windows.MessageBox.Show("Licensing information not set - would you like to try again?", string.Empty, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                                        continue;
                                    else throw new LicenseException("Licensing information not set");
                                }

                                try
                                {
                                    Parameters.TheParameters.CheckLicense(licensing.GetLicenseKey());
                                    return;
                                }
                                catch (Exception ex)
                                {
                                    throw new LicenseException("License invalid: " + ex.Message);
                                }
                            }

                            throw new LicenseException("Unable to locate or use license: " + licensing.GetErrorMessage());
                        }
                        catch (Exception ex)
                        {
                            throw new LicenseException("Unable to locate or use license: " + ex.Message);
                        }
                    }
                }
            }

            // Only a FormatException from CheckLicense is wrapped as a LicenseException; other
            // exceptions pass to the caller unchanged.
            var licenseCode = File.ReadAllText(debugPath);

            try
            {
                Parameters.TheParameters.CheckLicense(licenseCode);
            }
            catch (FormatException ex) { throw new LicenseException("License invalid: " + ex.Message); }
        }
    }
}
