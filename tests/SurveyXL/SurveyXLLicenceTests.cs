using System;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using BrireLix.Spatial.SurveyXL;
using Xunit;

namespace BrireLix.Tests.SurveyXL
{
    [Collection("WinForms")]
    public class SurveyXLLicenceTests
    {
        /// <summary>The add-in's key request (frmGetServerKey over the WCF key service) against the refusing stand-in on this machine.</summary>
        [Fact]
        public void KeyRequestRefusedByTheLicenceServerAbortsWithoutAKey()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string url = "http://127.0.0.1:" + port + "/RequestService.svc/";
            using (new LicenseRequestService.RefusingRequestService(url))
            {
                // Mono's WCF client, once a WSHttpBinding channel has failed, leaves the process's SQLite files locked: own domain.
                var domain = AppDomain.CreateDomain("SurveyXLKeyRequest", null, AppDomain.CurrentDomain.SetupInformation);
                try
                {
                    domain.SetData("url", url);
                    domain.DoCallBack(SurveyXLRequestKey);
                    Assert.Equal("Abort", domain.GetData("result"));
                    Assert.Null(domain.GetData("key"));
                    Assert.False(string.IsNullOrEmpty((string)domain.GetData("error")));
                }
                finally
                {
                    AppDomain.Unload(domain);
                }
            }
        }

        private static void SurveyXLRequestKey()
        {
            var domain = AppDomain.CurrentDomain;
            // The add-in sets this from the licence parameters' server address before it shows the form.
            frmGetServerKey.LicenseServerURL = (string)domain.GetData("url");
            using (var form = new frmGetServerKey())
            {
                form.Show(); // its Load asks the service for a key; the answer closes the form with the outcome
                var until = DateTime.Now.AddSeconds(30);
                while (form.DialogResult == DialogResult.None && DateTime.Now < until)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
                domain.SetData("result", form.DialogResult.ToString());
                domain.SetData("key", form.Key);
                domain.SetData("error", form.Error);
            }
        }
    }
}
