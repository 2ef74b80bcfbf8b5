/*
 * Locates, launches and queries a companion IQLink process. IsActive probes a shared named mutex
 * to tell whether the companion is running. Start either launches the companion's executable from
 * the first install location found or brings the running instance to the front. Get sends one
 * ASCII command over a loopback TCP connection on the configured listener port and parses the
 * reply into a MeasurementSet. Get returns null while the companion is not running.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Net.Sockets;
using System.Threading;
using System.Net;
using System.Diagnostics;

using BrireLix.Instruments.InstrumentIQLink.Properties;

namespace BrireLix.Instruments.InstrumentIQLink
{
    public static class ExternalInterface
    {
        private const string MutexName = "{1801E87C-B465-44C7-B57F-7EF9979180C6}";
        public const int HWND_BROADCAST = 65535;
        
        [DllImport("user32.dll", SetLastError = true)] private static extern bool SetForegroundWindow(IntPtr hWnd);
        [DllImport("user32")] public static extern bool PostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);
        [DllImport("user32")] public static extern int RegisterWindowMessage(string message);

        /// <summary>
        /// The mutex is created without initial ownership, so this process holds it only briefly
        /// inside IsActive.
        /// </summary>
        public static Mutex AppMutex = new Mutex(false, MutexName);
        /// <summary>
        /// Each read of this property calls RegisterWindowMessage again, and the system returns the
        /// same id for the same string.
        /// </summary>
        public static int WM_PTDEVINTSHOW => RegisterWindowMessage("WM_PTDEVINTSHOW");

        public static bool IsActive()
        {
            var active = true;
            // If a zero-timeout wait succeeds, no other process holds the mutex, so the companion
            // is taken as not running and the mutex is released at once. Any exception also yields
            // false.
            try { if (AppMutex.WaitOne(TimeSpan.Zero, true)) { active = false; AppMutex.ReleaseMutex(); } }
            catch (Exception) { active = false; }
            return active;
        }

        public static void Start()
        {
            const string FileName = "IQLink";
            const string exDirectory = @"BrireLix Electronics";

            if (!IsActive()) 
            {
                string file = FileName + ".exe";
                // Candidates are probed in order: local app data, Program Files, Program Files
                // (x86), an IQLink subfolder beside this assembly, then the assembly's own folder,
                // which is started without an existence check.
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\" + exDirectory, file);
                if (!File.Exists(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\" + exDirectory, file);
                if (!File.Exists(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\" + exDirectory, file);
                if (!File.Exists(path)) path = Path.Combine(Path.GetDirectoryName(typeof(ExternalInterface).Assembly.Location) + @"\" + FileName + @"\", file);
                if (!File.Exists(path)) path = Path.Combine(Path.GetDirectoryName(typeof(ExternalInterface).Assembly.Location), file);
                Process.Start(path);
            }
            else
            {
                var processes = Process.GetProcessesByName(FileName);
                // Only the first process with the matching name is brought to the front.
                if (processes != null && processes.Length != 0) SetForegroundWindow(processes[0].MainWindowHandle);
            }
        }

        public static MeasurementSet Get()
        {
            if (!IsActive()) return null;

            var ms = new MeasurementSet();
            using (var client = new TcpClient())
            {
                // The port comes from the ListenerPort setting, which is 31415 unless configured
                // otherwise.
                client.Connect(new IPEndPoint(IPAddress.Loopback, Settings.Default.ListenerPort));
                NetworkStream stream = client.GetStream();

                byte[] text = Encoding.ASCII.GetBytes("GetInstrumentData");
                stream.Write(text, 0, text.Length);

                StringBuilder buff = new StringBuilder();
                byte[] read = new byte[10000];

                // Reads block until data arrives; the loop stops when the companion closes the
                // connection, so a reply split across segments is taken whole.
                int n = stream.Read(read, 0, read.Length);
                buff.Append(Encoding.ASCII.GetString(read, 0, n));

                while (n > 0) 
                {
                    n = stream.Read(read, 0, read.Length);
                    buff.Append(Encoding.ASCII.GetString(read, 0, n));
                }
                client.Close();
                
                // An empty reply returns the MeasurementSet as constructed, not null.
                if (buff.ToString() != string.Empty) ms.FromString(buff.ToString());
                return ms;
            }
        }
    }
}
