/*
 * Starts the add-in inside the host and then manages product licensing. Run records the instance,
 * creates a named mutex, points the shared parameter store at the window application's settings,
 * and then either loads common tables or opens the main window. The three licence entry points
 * (blocking, async and the sign-in dialog) all funnel into LicenseCheck. LicenseCheck keeps its
 * outcome in the shared Parameters object and reports failure either with a non-empty Reason or by
 * throwing LicenseException. Callers read Reason after LicenseCheck returns, so its result decides
 * what the user sees.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

using Application = System.Windows.Application;
using BrireLix.Spatial;
using System.Runtime.InteropServices;

namespace BrireLix.MineModeller.Connect
{
    [Bentley.MstnPlatformNET.AddIn(MdlTaskID = "MineModeller")]
    public partial class AddinApp : Bentley.MstnPlatformNET.AddIn
    {
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern IntPtr CreateMutex(IntPtr lpMutexAttributes, bool bInitialOwner, string lpName);

        #region Members

        /// <summary>
        /// Set in Run and returned by both TheAddin and GetAddin, so both return null until the
        /// host has called Run.
        /// </summary>
        private static AddinApp addin;
        private static System.Resources.ResourceManager resourceManager;
        
        /// <summary>
        /// Cached login dialog, reused across ConfigureLicenseAsync calls until it is disposed,
        /// when Register_Disposed clears it.
        /// </summary>
        private LoginDialog register;

        #endregion

        #region Constructors

        /// <summary>
        /// Private because only the host creates the add-in, passing its module descriptor; the
        /// static instance is set in Run, not here.
        /// </summary>
        private AddinApp(IntPtr mdlDesc)
            : base(mdlDesc)
        {
        }

        #endregion

        #region Methods

        public static AddinApp TheAddin
        {
            get
            {
                return addin;
            }
        }


        protected override int Run(string[] commandLine)
        {
            addin = this;
            resourceManager = Properties.Resources.ResourceManager;

            // The returned handle is discarded and never closed, so the named mutex lasts until
            // the host process exits.
            CreateMutex(IntPtr.Zero, false, "MineModeller");

            // The parameter store loads and saves through WindowApp.MineModellerParameters, so
            // settings it persists are read from and written to that property.
            Spatial.Parameters.TheParameters.Application = "MineModeller";
            Spatial.Parameters.TheParameters.LoadParameters = () => WindowApp.MineModellerParameters;
            Spatial.Parameters.TheParameters.SaveParameters = (s) => WindowApp.MineModellerParameters = s;

            // When a WPF application already exists, common tables load on its dispatcher thread
            // and no window is opened; otherwise the main window is shown or activated with an
            // empty argument.
            if (System.Windows.Application.Current != null)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() => SingletonClass.LoadCommonTables());
            }
            else
            {
                MineModellerWindow.ShowOrActivate(string.Empty);
            }

            return 0;
        }

        internal static AddinApp GetAddin()
        {
            return addin;
        }

        internal static System.Resources.ResourceManager GetResourceManager()
        {
            return resourceManager;
        }

        public bool IsLicensed(bool refresh = false)
        {
            // Disposed in finally, so the cursor is restored on every exit path, including
            // exceptions.
            WaitCursor waitCursor = new WaitCursor();
            try
            {
                // Runs the check on a pool thread and blocks until it finishes; with refresh
                // false, the result of an earlier check is reused.
                Task.Run(() => AddinApp.LicenseCheck(refresh)).Wait();
                // An empty Reason means the check passed; any other text is the failure cause
                // shown to the user.
                if (Spatial.Parameters.TheParameters.Reason != string.Empty)
                {
                    // The message box is owned by the most recently opened WPF window, so it
                    // appears over it.
                    System.Windows.MessageBox.Show(Application.Current.Windows[Application.Current.Windows.Count - 1], "License check error : " + Spatial.Parameters.TheParameters.Reason + "\nMineModeller cannot be loaded", "MineModeller", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Stop);
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(Application.Current.Windows[Application.Current.Windows.Count - 1], "License check error : " + ex.Message + "\nMineModeller cannot be loaded", "MineModeller", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Stop);
            }
            finally
            {
                waitCursor.Dispose();
            }
            return false;
        }

        public async Task<bool> IsLicensedAsync()
        {
            WaitCursor waitCursor = new WaitCursor();
            try
            {
                // Unlike IsLicensed, this awaits instead of blocking, never forces a refresh, and
                // shows its messages without an owner window.
                await AddinApp.LicenseCheck();

                if (Spatial.Parameters.TheParameters.Reason != string.Empty)
                {
                    System.Windows.MessageBox.Show("License check error : " + Spatial.Parameters.TheParameters.Reason + "\nMineModeller cannot be loaded", "MineModeller");
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("License check error : " + ex.Message + "\nMineModeller cannot be loaded", "MineModeller");
            }
            finally
            {
                waitCursor.Dispose();
            }

            return false;
        }

        public static void CheckExpiry()
        {
            // Expiry warnings apply only when no licence server URL is set.
            if (string.IsNullOrEmpty(Spatial.Parameters.TheParameters.ServerUrl))
            {
                // Days keeps only whole days, truncated toward zero: an expiry 10.5 days ahead
                // gives 10, and one 12 hours past gives 0, which shows the "today" message.
                int days = (Spatial.Parameters.TheParameters.Expiry - DateTime.Now).Days;

                // Together these branches warn for 29 down to 0 days; 30 or more, or a negative
                // count, shows nothing.
                if (days < 30 && days > 1)
                {
                    System.Windows.MessageBox.Show("License expires in " + days.ToString() + " Days, please speak to your MineModeller supplier", "License Check", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                }

                if (days == 1)
                {
                    System.Windows.MessageBox.Show("License expires tomorrow, please speak to your MineModeller supplier", "License Check", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                }

                if (days == 0)
                {
                    System.Windows.MessageBox.Show("License expires today, please speak to your MineModeller supplier", "License Check", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                }

            }
        }

        internal async Task<bool> ConfigureLicenseAsync()
        {
            if (register == null)
            {
                register = new LoginDialog();
                register.Disposed += new EventHandler(this.Register_Disposed);
            }


            // A cancelled sign-in returns false without touching the licence state.
            if (register.ShowDialog() != DialogResult.OK)
            {
                return false;
            }

            try
            {
                // Forces a fresh check after sign-in; a failure is only reported, and the method
                // still returns true because the dialog was accepted.
                await AddinApp.LicenseCheck(true);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("License check error : " + ex.Message);
            }

            return true;
        }

        private void Register_Disposed(object sender, EventArgs e)
        {
            // Clearing the field makes the next ConfigureLicenseAsync call build a new dialog.
            register = null;
        }

        public static async Task LicenseCheck(bool refresh = false)
        {

            // Without refresh, a completed earlier check is replayed: a stored Reason is thrown
            // again, and otherwise the method returns at once.
            if (!refresh)
            {
                if (Spatial.Parameters.TheParameters.Checked)
                {
                    if (Spatial.Parameters.TheParameters.Reason != string.Empty)
                    {
                        throw new LicenseException("License check error: " + Spatial.Parameters.TheParameters.Reason);
                    }
                    return;
                }
            }


            await Spatial.Parameters.TheParameters.CheckLicense();

            // A registration-type licence needs a key from the user before it can be used.
            if (Spatial.Parameters.TheParameters.LicenseType == Spatial.Parameters.LicenseTypeEnum.File)
            {
               
                while (true)
                {
                    try
                    {
                        // Each pass of the loop creates a new dialog instance.
                        KeyRequestDialog registration = new KeyRequestDialog();

                        var result = registration.ShowDialog();

                        if (result == System.Windows.Forms.DialogResult.OK)
                        {
                            if (registration.GetLicenseKey() == null)
                            {                                    
                                // Answering Yes shows the dialog again; No ends registration with
                                // an exception.
                                if (System.Windows.MessageBox.Show("Please input your regisration string, try again?",string.Empty , System.Windows.MessageBoxButton.YesNo)==System.Windows.MessageBoxResult.Yes)
                                {
                                    continue;
                                }
                                throw new LicenseException("User cancelled registration");
                            }
                            else
                            {
                                try
                                {
                                    // A key that CheckLicense accepts ends the loop; any failure
                                    // becomes a registration LicenseException.
                                    Spatial.Parameters.TheParameters.CheckLicense(registration.GetLicenseKey(), null);
                                    break;
                                }
                                catch (Exception ex)
                                {
                                    throw new LicenseException("License registration failed: " + ex.Message);
                                }

                            }

                        }
                        else
                        {
                            throw new LicenseException("User cancelled registration: " + registration.GetErrorMessage());
                        }
                    }
                    catch (Exception ex)
                    {
                        // Every exception raised in this try, including the LicenseExceptions
                        // thrown above, is wrapped again here with this prefix, so the message
                        // that reaches callers holds both texts.
                        throw new LicenseException("User cancelled registration: " + ex.Message);
                    }
                }

            }
        }

        #endregion


    }
}
