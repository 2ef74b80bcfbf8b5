// Stand-in for the licence key request service (the WCF IRequestService that 035's KeyRequestForm and
// KeyReleaseForm call; a licence server, not rebuilt): an HTTP endpoint on this machine that reads each
// SOAP request and always answers with a SOAP 1.2 fault refusing it, so no key is ever handed out.
// Start: mono LicenseRequestService.exe http://127.0.0.1:8086/RequestService.svc/  (the LicenseServerURL setting points there)
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace LicenseRequestService
{
    public sealed class RefusingRequestService : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public RefusingRequestService(string prefix)
        {
            _listener.Prefixes.Add(prefix);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>Number of requests refused so far.</summary>
        public int Refused { get; private set; }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                try
                {
                    var context = _listener.GetContext();
                    new StreamReader(context.Request.InputStream).ReadToEnd();
                    Refused++;
                    var body = Encoding.UTF8.GetBytes(
                        "<s:Envelope xmlns:s=\"http://www.w3.org/2003/05/soap-envelope\"><s:Body><s:Fault>" +
                        "<s:Code><s:Value>s:Receiver</s:Value></s:Code>" +
                        "<s:Reason><s:Text xml:lang=\"en\">Licence refused by server</s:Text></s:Reason>" +
                        "</s:Fault></s:Body></s:Envelope>");
                    context.Response.StatusCode = 500;
                    context.Response.ContentType = "application/soap+xml; charset=utf-8";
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
            using (new RefusingRequestService(args.Length > 0 ? args[0] : "http://127.0.0.1:8086/RequestService.svc/"))
            {
                Console.WriteLine("Licence request service stand-in refusing every request; Enter stops it.");
                Console.ReadLine();
            }
        }
    }
}
