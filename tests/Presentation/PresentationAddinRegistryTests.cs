using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using BrireLix.Spatial.Controls.Addins;
using BrireLix.Spatial.Presentation;
using BrireLix.Spatial.SurfaceIQ;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using Microsoft.Win32;
using Xunit;

namespace BrireLix.Tests.Presentation
{
    // An add-in the viewer control finds in the registry (its Location is this test assembly).
    public sealed class PresentationRegistryAddin : ISpatialVUAddin
    {
        public static readonly List<ISpatialUIHost> StartedWith = new List<ISpatialUIHost>();
        public string Name => "PresentationRegistryAddin";
        public bool Startup(ISpatialUIHost host) { StartedWith.Add(host); return true; }
        public bool AllStartedUp(ISpatialUIHost host) => true;
        public void ShutDown() { }
    }

    // The viewer control (044 dxSpatialScene): its scene views refuse without a licence, so the control is never made here.
    // The add-in loading runs behind that check: on a control whose constructor has not run (no view exists), as LoadAddins
    // reads HKCU|HKLM\SOFTWARE\<CompanyName>\<ProductName>\Addins\<key> (value Location) through Mono's registry.
    [Collection("WinForms")]
    public class PresentationAddinRegistryTests
    {
        static dxSpatialScene PresentationUnviewedScene()
        {
            var scene = (dxSpatialScene)FormatterServices.GetUninitializedObject(typeof(dxSpatialScene));
            typeof(UserControl).GetConstructor(Type.EmptyTypes).Invoke(scene, null);
            typeof(dxSpatialScene).GetField("addinEntries", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(scene, new List<AddinEntry>());
            return scene;
        }

        static string PresentationAddinsKey(dxSpatialScene scene) => @"SOFTWARE\" + scene.CompanyName + @"\" + scene.ProductName + @"\Addins";

        // Runs the job while a timer closes each message box it shows, and gives back their texts.
        static List<string> PresentationAnsweringBoxes(Action job)
        {
            var texts = new List<string>();
            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                    {
                        // The box's message is one of its string fields (Mono draws it; no child control holds it).
                        texts.Add(string.Join(" ", box.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                            .Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(box))));
                        box.Close();
                    }
                };
                timer.Start();
                job();
            }
            return texts;
        }

        [Fact]
        public void TheControlRefusesWithoutALicence()
        {
            Assert.Throws<LicenseException>(() => new dxSpatialScene());
        }

        [Fact]
        public void AnAddinRegisteredUnderTheControlsKeyIsLoadedAndStartedWithTheControlAsHost()
        {
            var scene = PresentationUnviewedScene();
            string key = PresentationAddinsKey(scene);
            Registry.CurrentUser.DeleteSubKeyTree(key, false);
            using (var addin = Registry.CurrentUser.CreateSubKey(key + @"\PresentationTest"))
                addin.SetValue("Location", typeof(PresentationRegistryAddin).Assembly.Location);
            using (var missing = Registry.CurrentUser.CreateSubKey(key + @"\PresentationMissing"))
                missing.SetValue("Location", "/nonexistent/PresentationMissing.dll");
            try
            {
                PresentationRegistryAddin.StartedWith.Clear();
                List<string> boxes = PresentationAnsweringBoxes(scene.LoadAddins);

                AddinEntry entry = Assert.Single(scene.Addins);
                Assert.Equal("PresentationRegistryAddin", entry.Name);
                Assert.True(entry.Enabled);
                Assert.True(entry.Loaded);
                Assert.Same(scene, Assert.Single(PresentationRegistryAddin.StartedWith));
                Assert.Contains(boxes, t => t.IndexOf("error occurred while loading the addins in PresentationMissing", StringComparison.OrdinalIgnoreCase) >= 0);
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(key);
            }
        }

        // 045's SurfaceIQ add-in, registered by its assembly's location, is loaded and started by the control itself; its Startup
        // puts its commands and tools on the control's ribbon. MainRibbon is set here as the designer part sets it: the views,
        // made before it there, refuse without a licence and stay unmade.
        [Fact]
        public void TheSurfaceIQAddinRegisteredByItsAssemblyIsStartedAndPutsItsCommandsOnTheControlsRibbon()
        {
            var scene = PresentationUnviewedScene();
            scene.MainRibbon = new RibbonControl();
            string key = PresentationAddinsKey(scene);
            Registry.CurrentUser.DeleteSubKeyTree(key, false);
            using (var addin = Registry.CurrentUser.CreateSubKey(key + @"\SurfaceIQ"))
                addin.SetValue("Location", typeof(SurfaceIQAddin).Assembly.Location);
            try
            {
                List<string> boxes = PresentationAnsweringBoxes(scene.LoadAddins);

                Assert.Empty(boxes);
                AddinEntry entry = Assert.Single(scene.Addins);
                Assert.IsType<SurfaceIQAddin>(entry.Addin);
                Assert.True(entry.Loaded);
                RibbonPage page = Assert.Single(scene.MainRibbon.Pages, p => p.Text == "Surfaces");
                var groups = page.Groups.ToDictionary(g => g.Text, g => g.ItemLinks.Select(l => l.Item).ToList());
                Assert.Equal(new[] { "Build", "Operations", "Edit", "Extract" }, groups.Keys);
                Assert.Superset(new HashSet<string> { "Between strings", "Between closed strings", "Build wall", "Build dump", "From Point Cloud" },
                    new HashSet<string>(groups["Build"].Select(i => i.Caption)));
                Assert.Superset(new HashSet<string> { "Contour/Section", "Cut and Fill", "Clean" }, new HashSet<string>(groups["Operations"].Select(i => i.Caption)));
                Assert.Superset(new HashSet<string> { "Boundary", "Split equal volumes", "Split" }, new HashSet<string>(groups["Extract"].Select(i => i.Caption)));
                Assert.Equal(new[] { "Delete Connected Facets", "Delete Facets", "Delete Vertex", "Flip Edge" },
                    groups["Edit"].OfType<BarCheckItem>().Select(i => i.Caption));
                Assert.Contains(groups["Edit"], i => i.Caption == "Copy Connected Facets");
                Assert.All(groups.Values.SelectMany(v => v), i => Assert.Contains(i, scene.MainRibbon.Manager.Items.Cast<BarItem>()));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(key, false);
            }
        }
    }
}
