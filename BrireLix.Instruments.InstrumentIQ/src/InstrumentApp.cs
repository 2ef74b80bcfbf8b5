using System;
using System.Windows;
using BrireLix.Instruments.InstrumentIQ;

public sealed class InstrumentApp : Application
{
    private bool finishedWithoutError;
    private bool HaveActiveInstance()
    {
        try
        {
            // If someone already running us, then acquiring the process 
            // is not possible and we clean up and exit this instance of the app.
            // Otherwise, we cleanup in OnExit.
            return !ExternalInterface.AppMutex.WaitOne(TimeSpan.Zero, true);
        }
        catch (Exception)
        {
            return false;
        }
    }

    protected override void OnStartup(StartupEventArgs e) {
        // Ultimate Exception Catching
        AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        if (HaveActiveInstance()) {
            finishedWithoutError = true;
            // another instance is running, so ask it to show itself
            ExternalInterface.PostMessage(
                (IntPtr)ExternalInterface.HWND_BROADCAST,
                ExternalInterface.WM_PTDEVINTSHOW,
                IntPtr.Zero,
                IntPtr.Zero);
            Current.Shutdown();
        } else
            base.OnStartup(e); }

    void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e) {
        try {
            ExternalInterface.AppMutex.ReleaseMutex();
        } catch {
        }
        var message = "Sorry, there was an unrecoveralbe error: ";
        if (e.ExceptionObject is Exception ee) {
            message += ee.Message;
            if (ee.InnerException != null) {
                message += " -> " + ee.InnerException.Message;
                message += ee.StackTrace;
            }
        }
        MessageBox.Show(message);
    }

    protected override void OnExit(ExitEventArgs e) {
        base.OnExit(e);
        if (!finishedWithoutError) {
            ExternalInterface.AppMutex.ReleaseMutex();
        }
    }

    /// <summary>
    /// InitializeComponent
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public void InitializeComponent() {
        this.StartupUri = new System.Uri("MainWindow.xaml", System.UriKind.Relative);
    }

    /// <summary>
    /// Application Entry Point.
    /// </summary>
    [System.STAThreadAttribute()]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public static void Main() {
        InstrumentApp app = new InstrumentApp();
        app.InitializeComponent();
        app.Run();
    }
}
