using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace BrireLix.Instruments.InstrumentIQ
{
    public static class ExternalInterface
    {
        const string MutexName = "{1801E87C-B465-44C7-B57F-7EF9979180C6}";
        public const int HWND_BROADCAST = 0xffff; // sends messages to all top-level windows, instead of restricting
        [DllImport("user32")]
        public static extern bool PostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);

        [DllImport("user32")]
        public static extern int RegisterWindowMessage(string message);

        /// <summary>
        /// Shared with the app's startup code, which holds it for the running instance's lifetime.
        /// </summary>
        public static Mutex AppMutex = new Mutex(false, MutexName);
        public static readonly int WM_PTDEVINTSHOW = RegisterWindowMessage("WM_PTDEVINTSHOW");

        /// <summary>
        /// The mutex is held by the running instance for its whole life, so a zero-timeout wait
        /// succeeds only when no instance is running; it is released at once so this probe never
        /// takes ownership.
        /// </summary>
        public static bool IsActive()
        {
            bool active = true;
            if (AppMutex.WaitOne(TimeSpan.Zero, true))
            {
                active = false;
                AppMutex.ReleaseMutex();
            }

            return active;
        }

        /// <summary>
        /// Launches this assembly's own executable only when no instance holds the mutex.
        /// </summary>
        public static void Start()
        {
            if (!IsActive())
                Process.Start(typeof(ExternalInterface).Assembly.Location);
        }

        /// <summary>
        /// Returns null when no instance is running; otherwise sends the request to the loopback
        /// port from settings and parses the whole reply.
        /// </summary>
        public static MeasurementSet Get()
        {
            if (!IsActive())
                return null;

            MeasurementSet dataSet = new MeasurementSet();
            using var client = new TcpClient();
            var endpoint = new IPEndPoint(IPAddress.Loopback, BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.ListenerPort);
            client.Connect(endpoint);
            NetworkStream networkStream = client.GetStream();
            var requestData = Encoding.ASCII.GetBytes("GetInstrumentData");
            networkStream.Write(requestData, 0, requestData.Length);
            var stringBuilder = new StringBuilder(); // incoming message may be large, so we'll use a builder to assemble the packets.
            var readBuffer = new byte[10000]; // receiving 10,000 each time

            // We may get chunked data, so we have to keep reading until we have at least one chunk.
            var numberOfBytesRead = networkStream.Read(readBuffer, 0, readBuffer.Length);
            stringBuilder.Append(Encoding.ASCII.GetString(readBuffer, 0, numberOfBytesRead));

            // If we have more data to send (that did not all fit in the buffer, keep going and appending until we get it all.
            while (numberOfBytesRead > 0)
            {
                // Each Read blocks until more data arrives; the server closes the connection after
                // its reply, which ends the loop.
                numberOfBytesRead = networkStream.Read(readBuffer, 0, readBuffer.Length);
                stringBuilder.Append(Encoding.ASCII.GetString(readBuffer, 0, numberOfBytesRead));
            }

            dataSet.FromString(stringBuilder.ToString());
            client.Close();
            return dataSet;
        }
    }

    public class FolderEntry
    {
        private readonly string parent;
        private readonly string fullName;
        private readonly bool isFolder;
        private readonly System.Collections.Generic.List<FolderEntry> folders = new System.Collections.Generic.List<FolderEntry>();

        /// <summary>
        /// Folder entries enumerate their whole subtree eagerly in the constructor, so building one
        /// for a large tree walks every subfolder; an unreadable directory throws from here.
        /// </summary>
        public FolderEntry(string parent, string fullName, bool isFolder) {
            this.fullName = fullName;
            this.isFolder = isFolder;
            this.parent = parent;
            if (this.isFolder)
            {
                foreach (string subDir in System.IO.Directory.EnumerateDirectories(fullName)) {
                    if (OkToList(File.GetAttributes(subDir)))
                                 folders.Add(new  FolderEntry(fullName, subDir, true));    }
                foreach (string file in System.IO.Directory.EnumerateFiles(fullName)) {
                    if (OkToList(File.GetAttributes(file)))
                                folders.Add(new FolderEntry(fullName, file, false)); } } }

        /// <summary>
        /// Normal is the only value meaning no other bits are set; any value with the Hidden bit is
        /// skipped.
        /// </summary>
        bool OkToList(FileAttributes attr) {
            // paranoia: if Windows puts another bit in attributes, we
            // don't want to restrict view to the existing FileAttribute types
            if (attr == FileAttributes.Normal)
                return true;
            // dont mess with hidden files.
            if ((attr & FileAttributes.Hidden) != 0)
                return false;
            // else, ok!
            return true; }

        public string Parent { get { return parent; } }
        public string Name { get { return System.IO.Path.GetFileName(FullName); } }
        public string FullName { get { return fullName; } }
        public string Extension { get { return System.IO.Path.GetExtension(FullName); } }
        public DateTime CreationTime { get { return System.IO.File.GetCreationTime(fullName); } }
        public DateTime ModifiedTime { get { return System.IO.File.GetLastWriteTime(fullName); } }
        /// <summary>
        /// Folders report size 0; for files Size, CreationTime and ModifiedTime hit the file system
        /// on every read.
        /// </summary>
        public long Size { get { return isFolder ? 0 : new System.IO.FileInfo(fullName).Length; } }
        public bool IsFolder { get { return isFolder; } }
        public System.Collections.Generic.IList<FolderEntry> Folders { get { return folders; } } } }
