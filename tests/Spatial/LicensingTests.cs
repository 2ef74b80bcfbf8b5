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

        [Fact]
        public async Task CloudLicenceIsRefusedByTheLicenceServer()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
            listener.Stop();

            using (new LicenseServer.RefusingLicenseServer(url))
            {
                var p = new Parameters { LicenseType = Parameters.LicenseTypeEnum.Cloud, ServerUrl = url };
                await p.Login("someone@example.com", "secret", "SpatialVU");
                Assert.False(p.IsLicensed());
                // "Access denied" comes only from an answer of the server, not from a failed connection.
                Assert.Contains("Access denied", p.Reason);
            }
        }
    }
}
