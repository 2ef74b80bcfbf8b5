using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using BrireLix.Spatial;
using Xunit;

namespace BrireLix.Tests.Spatial
{
    public class LicensingTests
    {
        [Fact]
        public async Task LicenceFileMissingOrMalformedIsRefused()
        {
            // No licence file stands beside the test host.
            var p = new Parameters { LicenseType = Parameters.LicenseTypeEnum.File };
            await p.CheckLicense();
            Assert.False(p.IsLicensed());
            Assert.Equal("License code not found", p.Reason);

            // The bytes of a malformed licence file, as CheckLicense reads them from the file.
            p.CheckLicense(Encoding.Default.GetBytes("not a licence"), null);
            Assert.False(p.IsLicensed());
            Assert.Equal("Invalid license code", p.Reason);
        }

        private static string FreeLoopbackUrl()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
            listener.Stop();
            return url;
        }

        [Fact]
        public async Task CloudLicenceIsRefusedByTheLicenceServer()
        {
            var url = FreeLoopbackUrl();

            using (new LicenseServer.RefusingLicenseServer(url))
            {
                var p = new Parameters { LicenseType = Parameters.LicenseTypeEnum.Cloud, ServerUrl = url };
                await p.Login("someone@example.com", "secret", "SpatialVU");
                Assert.False(p.IsLicensed());
                // "Access denied" comes only from an answer of the server, not from a failed connection.
                Assert.Contains("Access denied", p.Reason);
            }
        }

        [Fact]
        public void CloudLicenceCheckAsksTheServerAtServerUrl()
        {
            var url = FreeLoopbackUrl();
            // The check looks for a licence file beside the program (the entry assembly), which a test host lacks: it runs in
            // a domain that has run a program (the self-extractor listing its empty bundle).
            var domain = AppDomain.CreateDomain("CloudLicenceCheck", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.ExecuteAssembly(typeof(BrireLix.SelfExtractor.SelfExtractorUtils).Assembly.Location, new[] { "--list" });
                domain.SetData("url", url);

                // Nothing listens there yet: the connection error is the reason.
                domain.DoCallBack(CloudLicenceCheck);
                Assert.Equal("Authentication Error!\r\nConnection refused", domain.GetData("reason"));

                using (new LicenseServer.RefusingLicenseServer(url))
                {
                    domain.DoCallBack(CloudLicenceCheck);
                    Assert.Equal("Authentication Error!\r\nLicence refused by server", domain.GetData("reason"));
                }
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        private static void CloudLicenceCheck()
        {
            var domain = AppDomain.CurrentDomain;
            // ServerUrl is set after the client was made: the check reads it when it logs in.
            var p = new Parameters { LicenseType = Parameters.LicenseTypeEnum.Cloud, ServerUrl = (string)domain.GetData("url"), Username = "someone@example.com", Password = "secret", Application = "SpatialVU" };
            Task.Run(() => p.CheckLicense()).Wait();
            domain.SetData("reason", p.IsLicensed() ? null : p.Reason);
        }
    }
}
