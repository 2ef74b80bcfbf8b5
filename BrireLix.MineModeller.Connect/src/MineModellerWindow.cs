/*
 * Hosts a Windows Forms main control inside a dockable WPF window of the CAD host, and keeps at
 * most one open window in a static field. ShowOrActivate creates that window, and OnClosed clears
 * the field so the next call builds a fresh one. The constructor wires the control's licence,
 * usage-tracking and about callbacks to the add-in. It also installs process-wide handlers that
 * resolve two helper assemblies from the add-in's folder and log unhandled exceptions.
 * SaveAllAsync saves parameters and then checks the licence, looping on a key-download dialog
 * while the licence is limited.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms.Integration;
using Bentley.MstnPlatformNET.WPF;
using BrireLix.MineModeller.Connect;
using BrireLix.MineModeller.Connect.MSGAL;
using BrireLix.MineModeller.Connect.Properties;
using BrireLix.MineModeller.Connect.Views;
using BrireLix.Spatial;
using BrireLix.Survey.MineModeller;

internal sealed class MineModellerWindow : DockableWindow
{
    /// <summary>
    /// The one open window: null until ShowOrActivate creates it, and null again after OnClosed.
    /// </summary>
    private static MineModellerWindow instance;
    /// <summary>
    /// Static, so the AssemblyResolve handler is added only once per process even when the window
    /// is closed and reopened.
    /// </summary>
    private static bool assemblyResolveHooked;

    public MineModellerWindow()
    {
        AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);
        if (!assemblyResolveHooked)
        {
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);
            assemblyResolveHooked = true;
        }
        // WinHost carries the Windows Forms control as the WPF window's content. The guest control
        // is assigned only after all its callbacks are set.
        var host = new WinHost();
        Content = host;
        var mainForm = new ucMainForm(new MSGraphics());
        // These lambdas ask the add-in each time they are called, so licence and usage state are
        // read at that moment rather than captured now.
        mainForm.IsLicensedHandler = () => AddinApp.TheAddin.IsLicensed();
        mainForm.StartUsageTracking = feature => AddinApp.TheAddin.StartUsageTracking(feature);
        mainForm.StopUsageTracking = feature => AddinApp.TheAddin.StopUsageTracking(feature);
        var executablePath = typeof(MineModellerWindow).Assembly.Location.ToLower();
        mainForm.AboutHandler = () =>
        {
            var about = new BrireLix.MineModeller.Connect.Forms.About.frmAbout(Parameters.TheParameters, executablePath);
            about.ShowDialog();
            about.StatusText = GetLicenseReason();
        };
        mainForm.AppName = StringResources.GetString(438627248);
        host.GuestControl = mainForm;
        Title = StringResources.GetString(438631890);
        // Registers the window with the host add-in under the application name, with a 600 by 500
        // starting size. OnClosed undoes this with Detach.
        Attach(AddinApp.GetAddin(), StringResources.GetString(438627248), new System.Drawing.Size(600, 500));
    }

    /// <summary>
    /// Runs when the runtime cannot find an assembly, and handles only two resource-named
    /// libraries. The file path is the requested simple name plus a resource suffix, inside the
    /// folder of this assembly's code base (converted from a URI to a local path). It returns null
    /// for any other name or a missing file, so resolution fails as it would without the handler.
    /// </summary>
    private static System.Reflection.Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
    {
        var requested = new AssemblyName(args.Name);
        if (requested.Name == StringResources.GetString(438631881) || requested.Name == StringResources.GetString(438631838))
        {
            var path = System.IO.Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            path = System.IO.Path.Combine(path, requested.Name + StringResources.GetString(438631866));
            if (File.Exists(path))
            {
                return System.Reflection.Assembly.LoadFrom(path);
            }
        }
        return null;
    }

    public static async Task SaveAllAsync()
    {
        // Parameters are written before the licence check, so they are saved even when
        // EnsureLicenseAsync throws.
        Parameters.TheParameters.SaveParameters(Parameters.TheParameters.ToString());
        await EnsureLicenseAsync();
    }

    /// <summary>
    /// Checks the stored licence, and only when it is Limited prompts for a key. A null downloaded
    /// key offers a retry: Yes loops back to a new dialog. Every other outcome either sets licensed
    /// or throws, so the loop ends only by success or by an exception.
    /// </summary>
    private static async Task EnsureLicenseAsync()
    {
        await Parameters.TheParameters.CheckLicense();
        if (Parameters.TheParameters.LicenseType == Parameters.LicenseTypeEnum.File)
        {
            var licensed = false;
            while (!licensed)
            {
                try
                {
                    var keyDialog = new KeyRequestDialog();
                    var result = keyDialog.ShowDialog();
                    if (result == System.Windows.Forms.DialogResult.OK)
                    {
                        var licenseKey = keyDialog.GetLicenseKey();
                        if (licenseKey == null)
                        {
                            if (MessageBox.Show("We were not able to download your license.  Check your internet connection or click 'No' to enter a key manually.", "", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                            {
                                continue;
                            }
                            else
                            {
                                throw new LicenseException("Failed to retrieve a valid license.");
                            }
                        }
                        try
                        {
                            Parameters.TheParameters.CheckLicense(licenseKey, null);
                            licensed = true;
                        }
                        catch (Exception verifyException)
                        {
                            throw new LicenseException("A valid license was downloaded, but there was a problem verifying it.  " + verifyException.Message);
                        }
                    }
                    else
                    {
                        throw new LicenseException("User cancelled license retrieval.  " + keyDialog.GetErrorMessage());
                    }
                }
                catch (Exception exception)
                {
                    // Every exception from an attempt, including the LicenseExceptions thrown
                    // above, is caught here and rethrown as a LicenseException carrying this
                    // prefix and the caught message.
                    throw new LicenseException("User cancelled license retrieval.  " + exception.Message);
                }
            }
        }
    }

    public static string GetLicenseReason()
    {
        // Returns an empty string instead of null, so callers can show it directly as text.
        return Parameters.TheParameters.Reason ?? string.Empty;
    }

    protected override void OnInitialized(EventArgs e)
    {
        base.OnInitialized(e);
        // CheckExpiry runs only when IsLicensed(true) returns true.
        if (AddinApp.TheAddin.IsLicensed(true))
            AddinApp.CheckExpiry();
    }

    protected override void OnClosed(EventArgs e)
    {
        base.OnClosed(e);
        Detach();
        // Clearing the static field lets the next ShowOrActivate build a new window instead of
        // using a closed one.
        instance = null;
    }

    /// <summary>
    /// Creates and shows the window on the first call. Later calls only maximise it, and only when
    /// the argument matches a resource string after lower-casing, with null treated as empty.
    /// </summary>
    public static void ShowOrActivate(string argument)
    {
        if (MineModellerWindow.instance == null)
        {
            MineModellerWindow.instance = new MineModellerWindow();
            MineModellerWindow.instance.Show();
        }
        else if ((argument ?? string.Empty).ToLower() == StringResources.GetString(438631841))
            MineModellerWindow.instance.WindowState = System.Windows.WindowState.Maximized;
    }

    public static void CloseWindow(string argument)
    {
        if (MineModellerWindow.instance != null)
            MineModellerWindow.instance.Close();
    }

    /// <summary>
    /// Appends a line with the current time and the exception to a log file in the roaming
    /// application data folder, then shows the error report dialog. The exception object is cast
    /// with "as", so an object that is not an Exception reaches both the log and the dialog as
    /// null.
    /// </summary>
    private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
        string logPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), StringResources.GetString(438631855));
        using (StreamWriter writer = File.AppendText(logPath))
            writer.WriteLine(String.Format(StringResources.GetString(438631750), DateTime.Now, (e.ExceptionObject as Exception)));

        var errorReport = new frmErrorReport();
        errorReport.Exception = (e.ExceptionObject as Exception);
        errorReport.ShowDialog();
    }
}
