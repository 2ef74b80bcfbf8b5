/*
 * Downloads a single request on a background thread into a file and reports back through two
 * events. Start resets the cancel flag and launches Download, which picks the target file, streams
 * the reply into it and raises throttled Progress events. Every outcome is turned into one
 * RetrieverDoneArgs for Done. Raise decides which thread runs each event, and Cancel or Dispose
 * aborts the shared request field.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace BrireLix.Spatial.LayerLoaders
{
    /// <summary>
    /// Downloads one WMS request (RequestUri) on a background thread into Destination (a file path, or a folder in which a
    /// new file is made), reporting Progress every ProgressInterval and Done once, on the owner control's thread when it
    /// has one. A download running past TimeoutInterval ends TimedOut; Dispose cancels a running download.
    /// </summary>
    public partial class WMSRetriever : IDisposable
    {
        private HttpWebRequest request;
        private volatile bool cancelled;

        public WMSRetriever(Control owner)
        {
            Owner = owner;
        }

        public Control Owner { get; }
        public Uri RequestUri { get; set; }
        public string Destination { get; set; } = string.Empty;
        public TimeSpan TimeoutInterval { get; set; } = TimeSpan.FromMinutes(1);
        public TimeSpan ProgressInterval { get; set; } = TimeSpan.FromMilliseconds(400);
        public string Username { get; set; } = string.Empty;
        public string Password { get; set; } = string.Empty;
        public object Tag { get; set; }

        public event RetrieverDoneEventHandler Done;
        public event RetrieverProgressEventHandler Progress;

        public void Start()
        {
            // Clearing the flag lets the same retriever run again after a Cancel. Each Start gets
            // its own background thread, which does not keep the process alive.
            cancelled = false;
            new Thread(Download) { IsBackground = true, Name = "WMSRetriever" }.Start();
        }

        private void Download()
        {
            // Binary results go to a new temporary file. If Destination is an existing folder, a
            // new file named by a GUID plus ".download" is made inside it. Otherwise Destination
            // itself is used as the file path.
            string file = ResultType == ResultTypes.Binary ? Path.GetTempFileName() : Directory.Exists(Destination) ? Path.Combine(Destination, Guid.NewGuid().ToString("N") + ".download") : Destination;
            RetrieverDoneArgs result;
            try
            {
                request = (HttpWebRequest)WebRequest.Create(RequestUri);
                // Timeout bounds GetResponse and ReadWriteTimeout bounds each read. The default of
                // one minute gives 60000 ms for both.
                request.Timeout = request.ReadWriteTimeout = (int)TimeoutInterval.TotalMilliseconds;
                if (!string.IsNullOrEmpty(Username))
                    request.Credentials = new NetworkCredential(Username, Password);
                using (var response = (HttpWebResponse)request.GetResponse())
                using (Stream input = response.GetResponseStream())
                using (Stream output = File.Create(file))
                {
                    byte[] buffer = new byte[16384];
                    long total = 0;
                    // The first report comes no sooner than one interval after reading starts.
                    // With the default 400 ms, a quick download may raise no Progress at all.
                    DateTime nextProgress = DateTime.Now + ProgressInterval;
                    int n;
                    while ((n = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        output.Write(buffer, 0, n);
                        total += n;
                        if (DateTime.Now >= nextProgress)
                        {
                            nextProgress = DateTime.Now + ProgressInterval;
                            Raise(() => Progress?.Invoke(this, new RetrieverProgressArgs(total)));
                        }
                    }
                    // Keeps only the media type: "image/png; charset=x" becomes "image/png", and a
                    // null ContentType becomes an empty string.
                    result = new RetrieverDoneArgs(RetrieverDoneArgs.CompletionReason.Success, file, (response.ContentType ?? string.Empty).Split(';')[0].Trim(), string.Empty);
                }
            }
            catch (WebException ex) when (cancelled || ex.Status == WebExceptionStatus.RequestCanceled)
            {
                // The filters are checked in order, so an exception after Cancel counts as
                // IgnoredError even when its status is Timeout.
                result = new RetrieverDoneArgs(RetrieverDoneArgs.CompletionReason.IgnoredError, file, null, ex.Message);
            }
            catch (WebException ex) when (ex.Status == WebExceptionStatus.Timeout)
            {
                result = new RetrieverDoneArgs(RetrieverDoneArgs.CompletionReason.TimedOut, file, null, ex.Message);
            }
            catch (Exception ex)
            {
                result = new RetrieverDoneArgs(RetrieverDoneArgs.CompletionReason.Error, file, null, ex.Message);
            }
            // Done is raised once per download with whichever result the try or catch produced.
            Raise(() => Done?.Invoke(this, result));
        }

        private void Raise(Action action)
        {
            // BeginInvoke queues the event on the owner's thread without waiting. With no usable
            // owner, the event runs on the download thread.
            if (Owner != null && Owner.IsHandleCreated && !Owner.IsDisposed)
                Owner.BeginInvoke(action);
            else
                action();
        }

        /// <summary>Stops a running download; Done then reports IgnoredError.</summary>
        public void Cancel()
        {
            cancelled = true;
            // Before Download has created the request, only the flag is set.
            request?.Abort();
        }

        public void Dispose() => Cancel();
    }
}
