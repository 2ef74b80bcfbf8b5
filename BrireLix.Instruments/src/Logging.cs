//Logging
using System;
using System.IO;

namespace BrireLix.Instruments
{
	public class Logging
	{
		public Logging()
		{
		}

		/// <summary>
		/// Both paths sit under the user's Personal folder, and the file name comes from the
		/// application settings.
		/// </summary>
		public static String _LogFileFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "GDS Logs");

		public static String _LogFileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "GDS Logs//" + Properties.Settings.Default.LogFileName);

		public static String LogFileName
		{
			get
			{
				return _LogFileName;
			}
		}

		/// <summary>
		/// Read once when the class is first used, so changing the setting later has no effect on a
		/// running process.
		/// </summary>
		private static Boolean _active = Properties.Settings.Default.Logging;

		public static Boolean Active
		{
			get
			{
				return _active;
			}
		}

		public static void Log(string txt)
		{
			if (!Active)
			{
				return;
			}
			// Any failure in creating the folder or appending is swallowed, so Log never throws to
			// its caller.
			try
			{
				if (!Directory.Exists(_LogFileFolder))
				{
					Directory.CreateDirectory(_LogFileFolder);
				}
				// Each line starts with the local short date and time, formatted by the current
				// culture.
				File.AppendAllText(_LogFileName, DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + ": " + txt + "\r\n");
			}
			catch { }
		}
	}
}
