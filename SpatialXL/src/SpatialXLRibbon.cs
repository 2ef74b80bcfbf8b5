/*
 * Connects each Excel ribbon control to the add-in object reached through ThisAddIn.SpatialAddin,
 * so nearly every handler is a single forwarding call. Some handlers await the add-in's tasks,
 * while others block on them with Wait(). Public properties and Enable/Disable methods let the
 * add-in read and set checkbox states and switch groups of buttons on or off. The launcher menu is
 * rebuilt at run time, and each added button carries its zero-based position as its Tag. One
 * handler writes a VBA standard module into the active workbook from an embedded resource.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using Microsoft.Office.Tools.Ribbon;
using Excel = Microsoft.Office.Interop.Excel;

namespace SpatialXL
{
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]

    public partial class SpatialXLRibbon : RibbonBase
    {
        /// <summary>
        /// As an async void event handler, control returns to the ribbon at the first incomplete
        /// await, and the rest runs when the add-in's task finishes.
        /// </summary>
        async private void btnOpen_Click(object sender, RibbonControlEventArgs e)
        {
            await ThisAddIn.SpatialAddin.ShowSpatial();
        }

        async private void btnAddRangeLayer_Click(object sender, RibbonControlEventArgs e)
        {
            await ThisAddIn.SpatialAddin.CreateLayerFromRange();
        }


        private void SpatialXLRibbon_Load(object sender, RibbonUIEventArgs e)
        {
            // Version.ToString() gives all four parts (major.minor.build.revision), so the group
            // label shows the full assembly version.
            grpSpatialXL.Label = "SpatialXL Version " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        async private void btnRefresh_Click(object sender, RibbonControlEventArgs e)
        {
            await ThisAddIn.SpatialAddin.RefreshExcelLayers();
        }
        async private void btnZoomSelected_Click(object sender, RibbonControlEventArgs e)
        {
            // Zoom and Centre share ZoomSelected: this button passes false and the Centre button
            // passes true.
            await ThisAddIn.SpatialAddin.ZoomSelected(false);
        }

        async private void btnCentreSelected_Click(object sender, RibbonControlEventArgs e)
        {
            await ThisAddIn.SpatialAddin.ZoomSelected(true);
        }

        async private void btnHighlightSelection_Click(object sender, RibbonControlEventArgs e)
        {
            await ThisAddIn.SpatialAddin.HighLightSelected();
        }

        private void btnClearAll_Click(object sender, RibbonControlEventArgs e)
        {
            ThisAddIn.SpatialAddin.ucSpatial.MainScene.Engine.UnSelectAll();
            // The scenes are refreshed after the selection is cleared, so the display shows the
            // empty selection.
            ThisAddIn.SpatialAddin.ucSpatial.MainScene.Engine.RefreshScenes();
        }

        async private void btnAddSTH_Click(object sender, RibbonControlEventArgs e)
        {
            await ThisAddIn.SpatialAddin.AddSelected();
        }

        async private void btnRSFH_Click(object sender, RibbonControlEventArgs e)
        {
            await ThisAddIn.SpatialAddin.RemoveSelected();
        }

        private void btnAbout_Click(object sender, RibbonControlEventArgs e)
        {
            ThisAddIn.SpatialAddin.ShowAbout();
        }

        private void btnHelp_Click(object sender, RibbonControlEventArgs e)
        {
            ThisAddIn.SpatialAddin.ShowHelp();
        }

        private void chkAutoRefresh_Click(object sender, RibbonControlEventArgs e)
        {
            // The handler relies on its sender being a RibbonCheckBox, because the "as" cast gives
            // null for any other sender.
            ThisAddIn.SpatialAddin.AutoRefresh = (sender as RibbonCheckBox).Checked;
        }

        private void chkFloating_Click(object sender, RibbonControlEventArgs e)
        {
            // The value is read back through the TaskPaneFloating property, which returns
            // chkFloating.Checked.
            ThisAddIn.SpatialAddin.TaskPaneFloating = TaskPaneFloating;
        }

        public bool TaskPaneFloating
        {
            get
            {
                return (chkFloating.Checked);
            }
            set
            {
                chkFloating.Checked = value;
            }
        }


        private void btnPublish_Click(object sender, RibbonControlEventArgs e)
        {
            // Unlike the awaited handlers, this one blocks the click until the task completes, and
            // a failure comes back wrapped in an AggregateException.
            ThisAddIn.SpatialAddin.PublishScene().Wait();
        }

        public bool IsAutoZoomSelected {
            get
            {
                return chkAutoZoom.Checked;
            }
            set
            {
                chkAutoZoom.Checked = value; 
            }
        }

        public bool IsAutoSelectSelected
        {
            get
            {
                return chkAutoSelect.Checked;
            }
            set
            {
                chkAutoSelect.Checked = value;
            }
        }

        private void btnPublishBriefcase_Click(object sender, RibbonControlEventArgs e)
        {
            ThisAddIn.SpatialAddin.PublishBriefcase().Wait();
        }

        private void btnUpdateExtents_Click(object sender, RibbonControlEventArgs e)
        {
            ThisAddIn.SpatialAddin.UpdateExtents().Wait();
        }

        private void btnClassify_Click(object sender, RibbonControlEventArgs e)
        {
            ThisAddIn.SpatialAddin.ClassifyByContains().Wait();
        }

        private void btnCluster_Click(object sender, RibbonControlEventArgs e)
        {
            ThisAddIn.SpatialAddin.ClusterData().Wait();
        }

        public void EnablePlusItems()
        {
            btnClassify.Enabled = true;
            btnCluster.Enabled = true;
        }
        public void DisablePlusItems()
        {
            btnClassify.Enabled = false;
            btnCluster.Enabled = false;
        }

        /// <summary>
        /// Only controls directly inside a group's Items are checked, so items nested inside a menu
        /// such as mnuLauncher keep their visibility. A control whose Tag is null or differs from
        /// tag is hidden. Passing null shows only the controls with a null Tag.
        /// </summary>
        public void HideNonSpecifiedItems(string tag)
        {
            foreach (RibbonTab t in this.Tabs)
            {
                foreach (RibbonGroup g in t.Groups)
                {
                    foreach (RibbonControl c in g.Items)
                    {
                        if ((string)c.Tag != tag)
                        {
                            c.Visible = false;
                        }
                        else
                        {
                            c.Visible = true;
                        }

                    }
                }
            }
        }

        public void EnableBriefcaseItems()
        {
            btnPublishBriefcase.Enabled = true;
        }
        public void DisableBriefcaseItems()
        {
            btnPublishBriefcase.Enabled = false;
        }

        private void btnCreateMacroModule_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                var newMod="SpatialXL";

                var proj =  ThisAddIn.SpatialAddin.Application.ActiveWorkbook.VBProject;
                // The module is created first and renamed afterwards. If the rename throws, the
                // new unnamed module is removed before the exception is rethrown, so a failed
                // attempt leaves nothing behind and the outer handlers report the error.
                var vbComp = proj.VBComponents.Add(Microsoft.Vbe.Interop.vbext_ComponentType.vbext_ct_StdModule);
                try
                {
                    vbComp.Name = newMod;
                }
                catch
                {
                    proj.VBComponents.Remove(vbComp);
                    throw;
                }

                string moduleSource = "";

                // The resource is looked up by its exact manifest name. If no resource has that
                // name, the stream is null, the StreamReader constructor throws
                // ArgumentNullException, and the general catch reports it.
                using (var stream = this.GetType().Assembly.GetManifestResourceStream("SpatialXL.SpatialXL.bas"))
                using (var sr = new System.IO.StreamReader(stream))
                {
                    moduleSource = sr.ReadToEnd();
                }

                // The source is added only after the rename has succeeded, so the code always goes
                // into a module already named SpatialXL.
                vbComp.CodeModule.AddFromString(moduleSource);
            }
            catch (System.Runtime.InteropServices.COMException com)
            {
                // Two specific COM HResults get explanatory messages, and any other COM failure
                // shows its own message.
                if (com.HResult == -2146795475)
                {
                    MessageBox.Show("A Module names 'SpatialXL' already exists. If you want to replace it, then delete it before performing this operation");
                }
                else if (com.HResult == -2146827284)
                {
                    MessageBox.Show("You need to enable programmatic access to the VBA object model. Go to Excel Options->Trust center->Trust center Settings->Macro Settings->Trust access to VBA project object model");
                }
                else
                {
                    MessageBox.Show("Failed: " + com.Message);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed: " + ex.Message);
            }
        }

        private void BtnUnload_Click(object sender, RibbonControlEventArgs e)
        {
            ThisAddIn.SpatialAddin.UnloadAddin();
        }

        public void ClearLaunchItems()
        {
            // The first menu item is always kept. For example, with four items the loop removes
            // indices 3, 2 and 1, leaving index 0.
            while (mnuLauncher.Items.Count > 1)
            {
                mnuLauncher.Items.RemoveAt(mnuLauncher.Items.Count - 1);
            }
        }

        public void AddLaunchItem(System.Drawing.Image image, string label, string description, string url)
        {
            RibbonButton btn = this.Factory.CreateRibbonButton();
            btn.Description = description;
            btn.SuperTip = description;
            btn.Label = label;
            // Count is read before the add, so the fixed first item makes the first launch button
            // get Tag 0, the next 1, and so on in the order they are added after ClearLaunchItems.
            btn.Tag = mnuLauncher.Items.Count - 1;
            btn.Image = image;
            btn.Click += delegate (object s, RibbonControlEventArgs ee)
            {
                // The delegate captures btn and reads its Tag at click time, turning the stored
                // index into an int for the add-in.
                ThisAddIn.SpatialAddin.HandleLaunchItem(Convert.ToInt32(btn.Tag));
            };

            mnuLauncher.Items.Add(btn);
        }

        async private void btnManageLauncher_Click(object sender, RibbonControlEventArgs e)
        {
            await ThisAddIn.SpatialAddin.ManageLaunchItems();
        }

        private void btnLog_Click(object sender, RibbonControlEventArgs e)
        {
            ThisAddIn.SpatialAddin.ShowErrorLog();
        }

        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only during explicit disposal, not from a
            // finalizer, and the base class is always given the chance to clean up.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
