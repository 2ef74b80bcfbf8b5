/*
 * Starts the Windows Forms program: it passes the command-line arguments to the main form, reports
 * unhandled exceptions in a message box, then runs the form.
 */
using System;
using System.Windows.Forms;

internal sealed class Startup
{
	public Startup()
	{
	}

	[STAThread]
	private static void Main(string[] args)
	{
		Application.EnableVisualStyles();
		// This must be called before any window is created, so it comes before MainForm is
		// constructed.
		Application.SetCompatibleTextRenderingDefault(false);
		var form = new MainForm();
		form.SetArguments(args);
		AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);
		Application.Run(form);
	}

	private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
	{
		MessageBox.Show("An unexpected error occurred: " + e.ExceptionObject.ToString());
	}
}
