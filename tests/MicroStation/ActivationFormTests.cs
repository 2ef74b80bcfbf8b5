using System;
using Xunit;

namespace BrireLix.Tests.MicroStation
{
    [Collection("WinForms")]
    public class ActivationFormTests
    {
        /// <summary>The add-in's key release (ActivationForm over the WCF key service) against the refusing stand-in on this machine.</summary>
        [Fact]
        public void KeyReleaseThatTheServiceDoesNotGrantAbortsWithItsReason()
        {
            var url = "http://127.0.0.1:18087/RequestService.svc/";
            using (var service = new LicenseRequestService.RefusingRequestService(url))
            {
                // Mono's WCF client, once a WSHttpBinding channel has failed, leaves the process's SQLite files locked: own domain.
                var domain = AppDomain.CreateDomain("MicroStationActivation", null, AppDomain.CurrentDomain.SetupInformation);
                try
                {
                    domain.SetData("url", url);
                    domain.DoCallBack(MicroStationReleaseKey);
                    Assert.Equal("Abort", domain.GetData("result"));
                    Assert.Contains("refused", (string)domain.GetData("error"));
                    Assert.Equal(1, service.Refused);
                }
                finally
                {
                    AppDomain.Unload(domain);
                }
            }
        }

        private static void MicroStationReleaseKey()
        {
            var domain = AppDomain.CurrentDomain;
            BrireLix.MineModeller.Connect.Properties.Settings.Default.LicenseServerURL = (string)domain.GetData("url");
            using (var form = new ActivationForm())
            {
                form.Show(); // its Load asks the service to release the key; the answer closes the form with the outcome
                var until = DateTime.Now.AddSeconds(30);
                while (form.DialogResult == System.Windows.Forms.DialogResult.None && DateTime.Now < until)
                {
                    System.Windows.Forms.Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
                domain.SetData("result", form.DialogResult.ToString());
                domain.SetData("error", form.GetErrorMessage());
            }
        }
    }
}
