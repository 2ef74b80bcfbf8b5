/*
 * Launcher form that looks for the executable in the update folder and compares its assembly
 * version with the launcher's own. It then either runs that program with the launcher's arguments
 * and exits, or offers to download a fresh copy. The download goes through a WebClient to an
 * address read from the registry or to a default, with DownloadState handlers reporting progress.
 * The downloaded program starts with a --dir argument, and when it exits the launcher looks for
 * the executable again and runs what it finds. UpdateProgress writes two fields that a 500 ms
 * timer copies to the label and bar, and every message is also appended to a log file.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public sealed partial class MainForm : Form
{
	/// <summary>
	/// Kept as a field so the close button can cancel a running download.
	/// </summary>
	private WebClient wc;
	/// <summary>
	/// Written by UpdateProgress and read by PaintTimer_Tick; the bar is shown only while the value
	/// lies in 1..99.
	/// </summary>
	private int ActionProgressValue;
	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.ProgressBar progressBar1;
	private System.Windows.Forms.Button xButton;
	private System.Windows.Forms.PictureBox pictureBox2;
	private string ActionProgressMessage = string.Empty;

	public MainForm()
	{
		InitializeComponent();

		// A Windows Forms timer, so its ticks run on the form's thread and repaint progress every
		// 500 ms.
		var timer = new Timer()
		{
			Interval = 500,
		};
		timer.Tick += PaintTimer_Tick;
		timer.Start();
	}

	/// <summary>
	/// Folders searched for the executable and deleted by CleanupFolders; the list holds only the
	/// update folder.
	/// </summary>
	public static List<string> searchFolders = new List<string>() { GetUpdateFolder() };

	/// <summary>
	/// Fallback download address, used when neither registry hive gives a value.
	/// </summary>
	private string BriefcaseExecutableUri = @"https://downloads.example/updates/Client.exe";

	/*
	 * The string array that is passed to this program will be passed to the invoked program's arguments.
	 */
	private string[] arguments;
	public string[] GetArguments()
	{
		return arguments;
	}

	/// <summary>
	/// Must be called before RunBriefcase, which loops over these arguments.
	/// </summary>
	public void SetArguments(string[] passedArgs)
	{
		arguments = passedArgs;
	}

	/// <summary>
	/// Wired to the form's Load event in InitializeComponent, so the whole check-and-launch
	/// sequence runs from Load.
	/// </summary>
	private void OnShown(object sender, EventArgs e)
	{
		LoadBriefcase();
	}

	/// <summary>
	/// Opens SOFTWARE, then the CompanyName and ProductName subkeys under the given hive, disposing
	/// each parent key as it goes. Returns the BriefcaseDirectoryUri value as text, or null when
	/// any key is missing.
	/// </summary>
	private string TryRegMachine(RegistryKey rootRegKey)
	{
		var key = rootRegKey.OpenSubKey(@"SOFTWARE\");
		if (key == null)
		{
			return null;
		}

		var parentKey = key;
		key = key.OpenSubKey(CompanyName);
		parentKey.Dispose();
		if (key == null)
		{
			return null;
		}

		parentKey = key;
		key = key.OpenSubKey(ProductName);
		parentKey.Dispose();
		if (key == null)
		{
			return null;
		}

		var uri = key.GetValue("BriefcaseDirectoryUri", string.Empty);
		key.Dispose();
		if (uri == null || uri == (object)string.Empty)
		{
			return null;
		}

		return uri.ToString();
	}

	/// <summary>
	/// The current-user value wins over the machine-wide one, and blank values fall through. A
	/// malformed string makes the Uri constructor throw, which the catch in DownloadExeAsync
	/// handles.
	/// </summary>
	private Uri GetBriefcaseDirectoryUri()
	{
		var registryValue = TryRegMachine(Registry.CurrentUser);
		if (string.IsNullOrWhiteSpace(registryValue))
		{
			registryValue = TryRegMachine(Registry.LocalMachine);
		}

		if (string.IsNullOrWhiteSpace(registryValue))
		{
			registryValue = BriefcaseExecutableUri;
		}

		return new Uri(registryValue);
	}

	public static string GetAppDataFolder()
	{
		return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Spatial Briefcase");
	}

	public static string GetLogFilePath()
	{
		return Path.Combine(GetAppDataFolder(), $"Error Log.txt");
	}

	public static void WriteLog(string message)
	{
		var appDataDir = GetAppDataFolder();
		if (!Directory.Exists(appDataDir))
		{
			Directory.CreateDirectory(appDataDir);
		}
		// Appends one tab-separated line per message, starting with a local timestamp.
		File.AppendAllText(GetLogFilePath(), $"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}\t{message}\r\n");
	}

	public static string GetUpdateFolder()
	{
		return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TempDLL");
	}

	public void DeleteFolder(string directoryPath)
	{
		// A missing folder is not an error; a failed delete is shown to the user and otherwise
		// ignored.
		if (!Directory.Exists(directoryPath))
		{
			return;
		}

		try
		{
			Directory.Delete(directoryPath, true);
		}
		catch (Exception ex)
		{
			System.Windows.Forms.MessageBox.Show(string.Format("Failed to clear out existing briefcase data at: {0}", directoryPath), ex.Message);
		}
	}

	/*
	 * Cleans up any temp directories this application had been using.
	 */
	public void CleanupFolders()
	{
		foreach (var pathRoot in searchFolders)
		{
			DeleteFolder(pathRoot);
		}
	}

	/*
	 * Scans the various roots directories to see if the executable exists in either.
	 */
	public static string FindInstaller()
	{
		foreach (var pathRoot in searchFolders)
		{
			// Returns the first search folder that holds the executable, or null.
			var path = Path.Combine(pathRoot, "Client.exe");
			
			if (File.Exists(path))
			{
				return path;
			}
		}
		return null;
	}

	public string GetAssemblyVersion(string exePath)
	{
		try
		{
			// Reads the version from the file's assembly metadata; a file that is not a .NET
			// assembly throws, which yields an empty string.
			var assemblyName = AssemblyName.GetAssemblyName(exePath);
			if (assemblyName != null)
			{
				return assemblyName.Version.ToString();
			}
		}
		catch { }

		return string.Empty;
	}

	public string GetCurrentVersion()
	{
		return this.GetType().Assembly.GetName().Version.ToString();
	}

	public int[] ParseVersion(string versionString)
	{
		// Takes up to four dot-separated parts; missing or non-numeric parts become 0, so "2.1"
		// gives [2,1,0,0] and an empty string gives [0,0,0,0].
		var versionElementStrings = versionString.Split('.');
		var versionElementInts = new int[4];

		for (var x = 0; x < Math.Min(versionElementStrings.Length, 4); x++)
		{
			int parseIt;
			int.TryParse(versionElementStrings[x], out parseIt);
			versionElementInts[x] = parseIt;
		}

		return versionElementInts;
	}

	public bool IsOlderThan(int[] versionOne, int[] versionTwo)
	{
		// Compares parts from the most significant: [1,2,0,0] against [1,3,0,0] returns true at
		// the second part, and equal arrays return false.
		for (var x = 0; x < Math.Min(versionOne.Length, versionTwo.Length); x++)
		{
			if (versionOne[x] > versionTwo[x])
			{
				return false;
			}
			else if (versionOne[x] < versionTwo[x])
			{
				return true;
			}
		}

		// Reached only when all shared parts are equal; the shorter array then counts as older.
		if (versionOne.Length < versionTwo.Length)
		{
			return true;
		}
		return false;
	}

	public bool IsOlderThan(string versionOne, string versionTwo)
	{
		return IsOlderThan(ParseVersion(versionOne), ParseVersion(versionTwo));
	}

	private void LoadBriefcase()
	{
		UpdateProgress("Starting...", 0);

		var downloadPath = Path.Combine(GetUpdateFolder(), "Client.exe");

		var path = FindInstaller();

		// With no executable in the search folders, a copy at downloadPath can be used on request;
		// otherwise the user is asked to download.
		if (string.IsNullOrWhiteSpace(path))
		{
			Application.DoEvents();
			var message = "Please contact Briefcase Support at support@vendor.example" + Environment.NewLine + "Briefcase tool is unable to be downloaded to obtain the latest version.";
			if (File.Exists(downloadPath))
			{
				if (MessageBox.Show("This application will not run without the Spatial Briefcase utility." + Environment.NewLine +
					"A copy was found. Would you like to use this version?", "Missing Briefcase Utility", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					StartBriefcase(GetUpdateFolder(), downloadPath);
				}
				else
				{
					NotifyAndExit(downloadPath, message);
				}
			}
			else
			{
				NotifyAndExit(downloadPath, message);
			}
		}
		else
		{
			var localVersion = GetAssemblyVersion(path);
			if (IsOlderThan(localVersion, GetCurrentVersion()))
			{
				var message = "A local copy of the Briefcase Utility is an earlier version than the version that matches this application. Would you like to delete it and download a current copy? Required version: " + GetCurrentVersion() + ", local version: " + localVersion + Environment.NewLine + "If no, this application will shut down.";
				NotifyAndExit(downloadPath, message);
			}
			else
			{
				RunBriefcase(path);
			}
		}
	}

	/// <summary>
	/// Yes starts a download, which first deletes the update folder; No exits the application.
	/// </summary>
	private void NotifyAndExit(string downloadPath, string message)
	{
		Application.DoEvents();
		if (MessageBox.Show(message, "Spatially Enabled Application", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
		{
			DownloadExeAsync(GetUpdateFolder(), downloadPath);
		}
		else
		{
			Application.Exit();
		}
	}

	/*
	 * Sets up the progress bar and starts downloading the main executable file from the network.
	 */
	private void DownloadExeAsync(string destinationDirectory, string destinationFile)
	{
		// The handlers get their owner, target paths and start time through this state object.
		var state = new DownloadState();
		state.owner = this;
		state.targetFolder = destinationDirectory;
		state.destinationFile = destinationFile;

		// Deletes the search folders first; the target folder is then recreated below, so no old
		// copy is left when the new file is written.
		CleanupFolders();

		state.startTime = DateTime.Now;
		wc = new WebClient();
		wc.DownloadProgressChanged += state.WebClient_DownloadProgressChangedClass;
		wc.DownloadFileCompleted += state.WebClient_DownloadFileCompletedClass;
		try
		{
			Cursor = Cursors.WaitCursor;
			{
				if (!Directory.Exists(state.targetFolder))
				{
					Directory.CreateDirectory(state.targetFolder);
				}

				var uri = GetBriefcaseDirectoryUri();
				UpdateProgress(string.Format("Contacting server {0}...", uri), 1);
				// The system proxy and the current user's Windows credentials are used for both
				// the proxy and the server.
				wc.Proxy = WebRequest.GetSystemWebProxy();
				wc.Proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
				wc.Credentials = CredentialCache.DefaultNetworkCredentials;
				// Returns at once: progress, completion and download errors arrive later through
				// the DownloadState handlers, and only setup errors reach the catch below.
				wc.DownloadFileAsync(uri, state.destinationFile);
			}
			Cursor = Cursors.Default;
		}
		catch (Exception ex)
		{
			MessageBox.Show("Unable to download required utility:"+ex.Message, "Spatially Enabled Application", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			CleanupFolders();
			Application.Exit();
		}
	}

	/*
	 * Starts the main program under the passed executable path.
	 */
	private void StartBriefcase(string directory, string exePath)
	{
		UpdateProgress("Initializing...", 0);
		Application.DoEvents();

		var proc = new Process();
		// Exited fires only with EnableRaisingEvents set; Proc_Exited then searches for the
		// executable again.
		proc.EnableRaisingEvents = true;
		proc.StartInfo.FileName = exePath;
		// Passes the folder to the started program as a quoted --dir value.
		proc.StartInfo.Arguments = string.Format(@"--dir ""{0}""", directory);
		proc.StartInfo.UseShellExecute = false;
		// Standard error is redirected and read line by line, and each non-null line is shown in a
		// message box.
		proc.StartInfo.RedirectStandardError = true;
		proc.ErrorDataReceived += (s, e) =>
		{
			// The end of the stream comes with null data, when nothing more was written.
			if (e.Data == null)
			{
				return;
			}
			var msg = "An unexpected error occurred." + Environment.NewLine;
			if(e.Data != null)
			{
				msg += e.Data + Environment.NewLine;
			}
			MessageBox.Show(msg, "Unexpected Error on Extracted Program", MessageBoxButtons.OK, MessageBoxIcon.Error);
		};
		proc.Exited += Proc_Exited;

		try
		{
			proc.Start();
			// BeginErrorReadLine must come after Start, because the redirected stream exists only
			// once the process is running.
			proc.BeginErrorReadLine();
		}
		catch(Exception ex)
		{
			var message = "An error occurred while launching briefcase. Please make sure the required .NET framework is up to date or contact support.";
			message += string.Format("{0}Error Message: {1}", Environment.NewLine, ex.Message);

			if (ex.InnerException != null)
			{
				message += string.Format("{0}Inner Exception: {1}", Environment.NewLine, ex.InnerException.Message);
			}

			message += string.Format("{0}Stack Trace: {1}", Environment.NewLine, ex.StackTrace);

			MessageBox.Show(message, "Spatially Enabled Application", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}

	/*
	 * Singular argument version of the run executable function.
	 */
	private void RunBriefcase(string exePath)
	{
		UpdateProgress("Starting Briefcase...", 0);

		var proc = new Process();
		proc.StartInfo.FileName = string.Format(@"{0}", exePath);

		proc.StartInfo.Arguments = string.Empty;
		// Each argument is escaped and quoted, so a value with spaces stays one argument;
		// SetArguments must have been called, because a null array throws here.
		foreach (var arg in arguments)
		{
			proc.StartInfo.Arguments += string.Format(@" ""{0}""", EscapeArgument(arg));
		}

		proc.Start();

		// The launcher exits right after starting the program and does not wait for it.
		Application.Exit();
	}

	private static string EscapeArgument(string value)
	{
		if (value == null)
		{
			return string.Empty;
		}
		// Backslashes before a quote are doubled and the quote is escaped, so a\"b becomes a\\\"b.
		// Trailing backslashes are also doubled so they cannot escape the closing quote that
		// RunBriefcase adds.
		var escaped = Regex.Replace(value, @"(\\*)""", @"$1$1\""");
		return Regex.Replace(escaped, @"(\\+)$", @"$1$1");
	}

	/*
	 * Update the label and progress bar.
	 */
	private void UpdateProgress(string message, int progressValue)
	{
		// Only logs and stores the values; controls change on the next PaintTimer_Tick.
		WriteLog(message);
		this.ActionProgressValue = progressValue;
		this.ActionProgressMessage = message;
	}

	private void PaintTimer_Tick(object sender, EventArgs e)
	{
		label1.Text = ActionProgressMessage;
		progressBar1.Value = ActionProgressValue;
		// Values 0 and 100 hide the bar, which is how the start and completion states appear.
		progressBar1.Visible = ActionProgressValue >= 1 && ActionProgressValue <= 99;
		Application.DoEvents();
	}

	/*
	 * Cancel the download, or close the window, when the red x is clicked.
	 */
	private void XButton_Click(object sender, EventArgs e)
	{
		var confirm = MessageBox.Show("This application will not run without the Spatial Briefcase utility. Are you sure you want to close it?", "Spatially Enabled Application", MessageBoxButtons.YesNoCancel);
		if (confirm == DialogResult.Yes)
		{
			try
			{
				// While a download is running, Yes cancels it and the completion handler then logs
				// and exits; otherwise Yes closes the form, and No or Cancel does nothing.
				if (wc != null && wc.IsBusy)
				{
					wc.CancelAsync();
				}
				else
				{
					this.Close();
				}
			}
			catch { }
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	#region Windows Form Designer generated code

	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		var resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
		this.label1 = new System.Windows.Forms.Label();
		this.progressBar1 = new System.Windows.Forms.ProgressBar();
		this.xButton = new System.Windows.Forms.Button();
		this.pictureBox2 = new System.Windows.Forms.PictureBox();
		((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
		this.SuspendLayout();
		// 
		// label1
		// 
		this.label1.AutoSize = true;
		this.label1.Location = new System.Drawing.Point(0, 72);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(46, 13);
		this.label1.TabIndex = 2;
		this.label1.Text = "Starting";
		// 
		// progressBar1
		// 
		this.progressBar1.Location = new System.Drawing.Point(12, 93);
		this.progressBar1.Name = "progressBar1";
		this.progressBar1.Size = new System.Drawing.Size(237, 11);
		this.progressBar1.TabIndex = 3;
		// 
		// xButton
		// 
		this.xButton.Image = ImageResources.GetButtonImage();
		this.xButton.Location = new System.Drawing.Point(236, 0);
		this.xButton.Name = "xButton";
		this.xButton.Size = new System.Drawing.Size(25, 23);
		this.xButton.TabIndex = 4;
		this.xButton.TabStop = false;
		this.xButton.UseVisualStyleBackColor = true;
		this.xButton.Click += new System.EventHandler(this.XButton_Click);
		// 
		// pictureBox2
		// 
		this.pictureBox2.Dock = System.Windows.Forms.DockStyle.Top;
		this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
		this.pictureBox2.Location = new System.Drawing.Point(0, 0);
		this.pictureBox2.Name = "pictureBox2";
		this.pictureBox2.Size = new System.Drawing.Size(261, 69);
		this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
		this.pictureBox2.TabIndex = 1;
		this.pictureBox2.TabStop = false;
		// 
		// MainForm
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(261, 111);
		this.Controls.Add(this.xButton);
		this.Controls.Add(this.progressBar1);
		this.Controls.Add(this.label1);
		this.Controls.Add(this.pictureBox2);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
		this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
		this.Name = "MainForm";
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = "Spatially Enabled Application";
		this.Load += new System.EventHandler(this.OnShown);
		((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	#endregion

	/// <summary>
	/// Runs after the downloaded program exits: if the executable is found it runs with the
	/// launcher's arguments, otherwise the folders are deleted and the launcher exits.
	/// </summary>
	private void Proc_Exited(object sender, EventArgs e)
	{
		var assemblyPath = FindInstaller();
		if (!string.IsNullOrWhiteSpace(assemblyPath))
		{
			RunBriefcase(assemblyPath);
		}
		else
		{
			MessageBox.Show(@"Could not locate Client.exe, contact support", "Spatially Enabled Application", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			CleanupFolders();
			Application.Exit();
		}
	}

	private sealed partial class DownloadState
	{
		/// <summary>
		/// Set by DownloadExeAsync before the download starts; startTime feeds the KB/s figure.
		/// </summary>
		public MainForm owner;
		public DateTime startTime;
		public string targetFolder;
		public string destinationFile;
	}
}
