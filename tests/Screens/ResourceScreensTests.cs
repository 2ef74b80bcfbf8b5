using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using Xunit;

namespace BrireLix.Tests.Screens
{
    /// <summary>
    /// Screens that read their own embedded resources (designer sets, documents, images, the SRID table), each made as its
    /// caller makes it, on parameters that hold no licence: the About and licence boxes are what the refusal leads to, the
    /// rest lie past the checks (the scene stays behind its licence, so the edit handles are read from its manager).
    /// </summary>
    [Collection("WinForms")]
    public class ResourceScreensTests
    {
        // 011 and 026 both name their licence dialog LicenseDialog, in no namespace: each is reached through its assembly.
        private static Form ResourceScreensLicenseDialog(Type beside, BrireLix.Spatial.Parameters parameters)
        {
            var dialog = (Form)Activator.CreateInstance(beside.Assembly.GetType("LicenseDialog"));
            dialog.GetType().GetMethod("SetParameters").Invoke(dialog, new object[] { parameters });
            return dialog;
        }

        [Fact]
        public void ScreensReadingEmbeddedResourcesOpenAsTheirCallersOpenThem()
        {
            var parameters = new BrireLix.Spatial.Parameters { Application = "QubeXL" };
            string utm33 = CoordinateTransformation.GetdefaultSpatialReferenceSystemsDictionary()[32633];
            var candidates = new DataTable();
            candidates.Columns.Add("Score", typeof(double));
            candidates.Columns.Add("Distance", typeof(double));
            candidates.Rows.Add(90.0, 1.5);
            var scriptParameters = new ParameterSet();
            scriptParameters.Add("Radius", "Number", 2.5);
            scriptParameters.Add("Password", "String", "");

            Form[] screens =
            {
                new BrireLix.QubeXL.Windows.Forms.Forms.About.frmAbout(parameters, typeof(BrireLix.QubeXL.Windows.Forms.Forms.frmQubeXLWorkSpace).Assembly.Location.ToLower()),
                ResourceScreensLicenseDialog(typeof(BrireLix.QubeXL.Windows.Forms.Forms.About.frmAbout), parameters),
                new BrireLix.Spatial.Controls.About.frmLicenseInfo { Parameters = parameters },
                ResourceScreensLicenseDialog(typeof(BrireLix.Spatial.Controls.About.frmLicenseInfo), parameters),
                new BrireLix.Spatial.Controls.frmMatchChoices { Data = candidates },
                new BrireLix.Spatial.Presentation.Forms.ParameterEditor { Text = "Script", Mapper = scriptParameters, Names = new[] { "Radius", "Password" } },
            };
            foreach (Form screen in screens)
                using (screen)
                {
                    screen.Show();
                    Application.DoEvents();
                    Assert.True(screen.Visible, screen.GetType().FullName);
                }

            // The Mine Modeller's projection dialog (ucMain's Proj button) and the scene settings' projection panel list the
            // SRID table's systems.
            using (var dialog = new BrireLix.Survey.MineModeller.frmProjection { ProjectionWKT = utm33 })
            {
                dialog.Show();
                var list = MineModellerScreens.JobScreenTests.Field<DevExpress.XtraEditors.ComboBoxEdit>(MineModellerScreens.JobScreenTests.Field<object>(dialog, "projection"), "combSpatialReference");
                list.ShowPopup();
                Assert.Contains("WGS 84 / UTM zone 33N", list.Properties.Items.Cast<object>().Select(o => o.ToString()));
            }
            using (var panel = new BrireLix.Spatial.Controls.ucProjection())
            {
                panel.ProjectionWKT = utm33;
                Assert.Equal(32633, panel.SelectedSRID);
            }

            // Edit mode's vertex handles, and a layer image whose file is unreadable (ImageWrapper's fallback).
            var manager = new SceneManager();
            Assert.NotNull(manager.EditVertexHandleImage);
            Assert.NotNull(manager.EditVertexSelectedHandleImage);
            string unreadable = Path.GetTempFileName();
            File.WriteAllText(unreadable, "not an image");
            try { Assert.NotNull(new ImageWrapper(unreadable).Image); }
            finally { File.Delete(unreadable); }

            // SpatialXL's ribbon: Create Macro Module adds the module to the active workbook (the add-in started once, shared).
            var addIn = ((Lazy<global::SpatialXL.ThisAddIn>)typeof(BrireLix.Tests.SpatialXL.AddinStartTests)
                .GetField("SharedAddIn", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Value;
            global::SpatialXL.ThisAddIn.ExcelApplication = addIn.Application;
            var book = addIn.Application.Workbooks.Add();
            typeof(global::SpatialXL.SpatialXLRibbon).GetMethod("btnCreateMacroModule_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(global::SpatialXL.SpatialXLRibbon.TheRibbon ?? new global::SpatialXL.SpatialXLRibbon(), new object[] { null, null });
            Assert.StartsWith("'", book.VBProject.VBComponents.Single(c => c.Name == "SpatialXL").CodeModule.Text);
        }
    }
}
