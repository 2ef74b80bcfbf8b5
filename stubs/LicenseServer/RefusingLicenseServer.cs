// Stand-in for the cloud licence server (a sign-in service, not rebuilt): an HTTP endpoint on this
// machine that reads each request and always refuses it, as a ManagementResponse in JSON.
// Start: mono LicenseServer.exe http://127.0.0.1:8085/   (point Parameters.ServerUrl at it)
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace LicenseServer
{
    public sealed class RefusingLicenseServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public RefusingLicenseServer(string prefix)
        {
            _listener.Prefixes.Add(prefix);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                try
                {
                    var context = _listener.GetContext();
                    new StreamReader(context.Request.InputStream).ReadToEnd();
                    var body = Encoding.UTF8.GetBytes("{\"error\":\"Licence refused by server\",\"usageGranted\":false}");
                    context.Response.StatusCode = 403;
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
                catch (Exception) when (!_listener.IsListening)
                {
                }
                catch (HttpListenerException)
                {
                }
            }
        }

        public void Dispose() => _listener.Close();

        public static void Main(string[] args)
        {
            using (new RefusingLicenseServer(args.Length > 0 ? args[0] : "http://127.0.0.1:8085/"))
            {
                Console.WriteLine("Licence server stand-in refusing every request; Enter stops it.");
                Console.ReadLine();
            }
        }
    }
}
