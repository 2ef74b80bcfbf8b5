using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public sealed partial class MainForm
{
	/*
	 * Handlers of the download that DownloadExeAsync starts: they report progress and, once the
	 * file is in, start it; a failed or cancelled download is logged and the launcher exits.
	 */
	private sealed partial class DownloadState
	{
		public void WebClient_DownloadProgressChangedClass(object sender, DownloadProgressChangedEventArgs e)
		{
			var seconds = Math.Max((DateTime.Now - startTime).TotalSeconds, 0.001);
			owner.UpdateProgress(string.Format("Downloading... {0:N0} KB ({1:N0} KB/s)", e.BytesReceived / 1024, e.BytesReceived / 1024 / seconds), Math.Min(Math.Max(e.ProgressPercentage, 1), 99));
		}

		public void WebClient_DownloadFileCompletedClass(object sender, AsyncCompletedEventArgs e)
		{
			if (e.Cancelled || e.Error != null)
			{
				var message = e.Cancelled ? "Download cancelled" : e.Error.Message;
				WriteLog("Unable to download required utility: " + message);
				MessageBox.Show("Unable to download required utility:" + message, "Spatially Enabled Application", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				owner.CleanupFolders();
				Application.Exit();
				return;
			}

			owner.UpdateProgress("Download complete", 100);
			owner.StartBriefcase(targetFolder, destinationFile);
		}
	}
}
