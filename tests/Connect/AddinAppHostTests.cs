using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using BrireLix.MineModeller.Connect;
using BrireLix.MineModeller.Connect.Forms.About;
using BrireLix.Spatial;
using Xunit;

namespace BrireLix.Tests.Connect
{
    /// <summary>
    /// The MicroStation add-in as the host loads it. Its Run, licence check (AddinApp.LicenseCheck) and main window all reach WPF,
    /// which Mono lacks, so they do not run here; the host's load step, the window adapter's tie to the add-in and the about box that
    /// the window opens do.
    /// </summary>
    [Collection("WinForms")]
    public class AddinAppHostTests
    {
        [Fact]
        public void HostFindsTheAddInClassAndCreatesItWithItsModuleDescriptor()
        {
            Type[] types;
            try { types = typeof(AddinApp).Assembly.GetTypes(); }
            catch (ReflectionTypeLoadException partly) { types = partly.Types.Where(t => t != null).ToArray(); } // WPF window: not in Mono
            var addInType = types.Single(t => t.GetCustomAttribute<Bentley.MstnPlatformNET.AddInAttribute>() != null);
            Assert.Equal("MineModeller", addInType.GetCustomAttribute<Bentley.MstnPlatformNET.AddInAttribute>().MdlTaskID);

            var ctor = addInType.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(IntPtr) }, null);
            var addIn = (Bentley.MstnPlatformNET.AddIn)ctor.Invoke(new object[] { new IntPtr(7) });
            Assert.Equal(new IntPtr(7), addIn.MdlDesc);
            // The add-in is reachable only once the host has run it.
            Assert.Null(AddinApp.GetAddin());
        }

        [Fact]
        public void WindowAdapterLivesWithTheAddInUntilDetached()
        {
            // What DockableWindow.Attach/Detach do for MineModellerWindow, through 005's window adapter (the WPF side does not run here).
            var ctor = typeof(AddinApp).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(IntPtr) }, null);
            var addIn = (AddinApp)ctor.Invoke(new object[] { new IntPtr(1) });
            using (var adapter = new Bentley.MstnPlatformNET.WinForms.Adapter())
            {
                adapter.AttachAsTopLevelForm(addIn, true, "MineModeller");
                Assert.Equal(1, addIn.Disposables.Count);
                adapter.DetachFromMicroStation();
                Assert.Equal(0, addIn.Disposables.Count);
            }
        }

        [Fact]
        public void ErrorReportListsEachDetailOnItsOwnLine()
        {
            // The window's unhandled-exception handler shows this report; exception data may be keyed by any object.
            var ex = new InvalidOperationException("Bad survey");
            ex.Data[42] = "station";
            using (var report = new BrireLix.QubeXL.Windows.Forms.Forms.frmErrorReport { Exception = ex })
            {
                string[] lines = report.Controls.Find("txtError", true)[0].Text.Split(new[] { "\r\n" }, StringSplitOptions.None);
                Assert.Contains("Message : Bad survey", lines);
                Assert.Contains("42 : station", lines);
                Assert.Contains("Machine name : " + Environment.MachineName, lines);
            }
        }

        [Fact]
        public async Task AboutBoxShowsWhyTheLicenceWasRefused()
        {
            var parameters = new Parameters { LicenseType = Parameters.LicenseTypeEnum.File, Application = "MineModeller" };
            await parameters.CheckLicense(); // no licence file here
            using (var about = new frmAbout(parameters, typeof(AddinApp).Assembly.Location.ToLower()))
            {
                about.Show();
                Assert.Equal("License code not found", about.StatusText);
                Assert.Equal("MineModeller", about.Text.Substring(about.Text.Length - "MineModeller".Length));
            }
        }
    }
}
