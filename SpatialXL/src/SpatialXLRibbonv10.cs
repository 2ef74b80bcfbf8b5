/*
 * Event handlers and visibility helpers for the add-in's Excel ribbon. Most buttons forward to the
 * static ThisAddIn.SpatialAddin. Most commands first await ShowSpatial, either here or inside the
 * add-in method, so the map pane exists and the licence has been checked before the action runs; a
 * false result ends the handler. The ribbon owns two toggles, auto-zoom and auto-select, which the
 * add-in reads on every worksheet selection change. The launch-item menu is rebuilt from the
 * add-in's list through ClearLaunchItems and AddLaunchItem, and the licence check calls the Enable
 * and Disable methods.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Ribbon;
using BrireLix.Spatial;
using SpatialXL.Launcher;
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace SpatialXL
{
    [ComVisible(true)]
    public partial class SpatialXLRibbon
    {    
         
        /// <summary>
        /// Excel reports its version as text such as 14.0. It is parsed with the invariant culture
        /// so that a comma decimal separator in the user's locale cannot break it. An unparsable
        /// version leaves the tab as designed.
        /// </summary>
        private void SpatialXLRibbon_Load(object sender, RibbonUIEventArgs e)
        {
            //hide tabXL for versions before 2010
            if (!double.TryParse(ThisAddIn.ExcelApplication.Version, NumberStyles.Float, CultureInfo.InvariantCulture, out double ver))
                return;

            // For example, 12.0 hides the tab, while 14.0 and later leave it visible.
            if (ver<14)
            {
                this.tabXL.Visible = false;
            }
        }
 

        /// <summary>
        /// Walks every tab, group and control and hides each control whose Tag is not exactly the
        /// given string. A null or non-string Tag counts as different. It never sets Visible back
        /// to true.
        /// </summary>
        internal void HideNonSpecifiedItems(string tag)
        {
            foreach (RibbonTab tab in this.Tabs)
            {
                foreach (RibbonGroup group in tab.Groups)
                {
                    foreach (RibbonControl item in group.Items)
                    {
                        if ((item.Tag as string) != tag)
                        {
                            item.Visible = false;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Called from the add-in's licence check, which calls EnablePlusItems instead when the
        /// edition contains Plus.
        /// </summary>
        internal void DisablePlusItems()
        {
            this.modifysheettg.Visible = false;
            this.structuregroup.Visible = false;
            this.modify.Visible = false;
        }
        internal void EnablePlusItems()
        {
            this.modifysheettg.Visible = true;
            this.structuregroup.Visible = true;
            this.modify.Visible = true;
        }

        /// <summary>
        /// Switched by the licence check according to whether the edition contains Briefcase in any
        /// letter case.
        /// </summary>
        internal void DisableBriefcaseItems()
        {
            this.groupPublish.Visible = false; 
        }
        internal void EnableBriefcaseItems()
        {
            this.groupPublish.Visible = true; 
        }

        /// <summary>
        /// Toggles owned by the ribbon. Auto zoom starts off and auto select starts on.
        /// SheetSelectionChange reads both through the properties below, and when both are on, zoom
        /// wins and highlights as well.
        /// </summary>
        bool autoZoom = false;
        internal bool IsAutoZoomSelected { get { return autoZoom; } }

        bool autoSelect = true;
        internal bool IsAutoSelectSelected { get { return autoSelect; } }

        /// <summary>
        /// The getter asks the add-in, so it reflects the active workbook's pane. The setter keeps
        /// the check button and the pane host in step.
        /// </summary>
        internal bool TaskPaneFloating
        {
            get
            {
                return ThisAddIn.SpatialAddin.TaskPaneFloating;
            }
            set
            {
                btnTaskpaneFloating.Checked = value;
                ThisAddIn.SpatialAddin.TaskPaneFloating = value;
            }
        }

        /// <summary>
        /// Always removes the first item until none remain; each removal shifts the rest down, so
        /// index 0 is the next one.
        /// </summary>
        public void ClearLaunchItems()
        {
            while(mnuLaunchItems.Items.Count>0)
            {
                var itm = mnuLaunchItems.Items[0];
                mnuLaunchItems.Items.RemoveAt(0);
            }
        }
        /// <summary>
        /// The url is stored in Tag, but clicks are resolved by the button's position in the menu.
        /// Buttons must therefore be added in the same order as the add-in's launch list. A null
        /// image falls back to the default launch icon.
        /// </summary>
        public void AddLaunchItem(System.Drawing.Image image, string label, string description, string url)
        {
            RibbonButton rb = this.Factory.CreateRibbonButton();
            ((RibbonButton)rb).Image = image != null ? image : Properties.Resources.LaunchURLLarge;
            ((RibbonButton)rb).Label = label;
            rb.Tag = url;
            rb.Description = description; 
            rb.ScreenTip = description;
            rb.Click += mnuLaunchItem_Click;
            mnuLaunchItems.Items.Add(rb);
        }

        /// <summary>
        /// The button's position in the menu selects the launch item. An index of -1 means the
        /// button is no longer in the menu, and the click is ignored.
        /// </summary>
        private async void mnuLaunchItem_Click(object sender, RibbonControlEventArgs e)
        {
            RibbonButton btn = sender as RibbonButton;
            if (btn != null)
            {
                var index = mnuLaunchItems.Items.IndexOf(btn);
                if (index != -1)
                {
                    await ThisAddIn.SpatialAddin.HandleLaunchItem(index);
                }
            }
        }

        async private void mnuManageLaunchers_Click(object sender, RibbonControlEventArgs e)
        {
            await ThisAddIn.SpatialAddin.ManageLaunchItems();
        }

        private async void startupwb_Click(object sender, RibbonControlEventArgs e)
        {
            await ThisAddIn.SpatialAddin.ShowSpatial();
        }

        private async void refreshExcel_Click(object sender, RibbonControlEventArgs e)
        {
            await ThisAddIn.SpatialAddin.RefreshExcelLayers();
        } 

        /// <summary>
        /// The checked state becomes the auto-zoom flag. Zooming runs at once only when the button
        /// is now checked, and it also highlights when auto select is on.
        /// </summary>
        private async void radviewzoom_Click(object sender, RibbonControlEventArgs e)
        {
             autoZoom = (sender as RibbonRadioButton).Checked;

            if ((sender as RibbonRadioButton).Checked)
            {
                await ThisAddIn.SpatialAddin.ZoomSelected(IsAutoSelectSelected);
            }
        } 

        /// <summary>
        /// Each of the four view radio handlers shows the pane first and sets ViewUpFromScreenXY
        /// only if its own button ended up checked. Top-left and bottom-right use (0,0,1);
        /// bottom-left and right-right use (0,0,-1).
        /// </summary>
        private async void radViewsTopLeft_Click(object sender, RibbonControlEventArgs e)
        {
            bool val = await ThisAddIn.SpatialAddin.ShowSpatial();
            if (!val)
                return;
            if (radViewsTopLeft.Checked)
            { 
                ThisAddIn.SpatialAddin.ucSpatial.MainScene.SceneSettings.ViewUpFromScreenXY = new SPoint3D(0,0,1);
            }
        }

        private async void radioButton3_Click(object sender, RibbonControlEventArgs e)
        {
            bool val = await ThisAddIn.SpatialAddin.ShowSpatial();
            if (!val)
                return;
            if (radViewsBottomLeft.Checked)
            { 
                ThisAddIn.SpatialAddin.ucSpatial.MainScene.SceneSettings.ViewUpFromScreenXY = new SPoint3D(0,0,-1);
            }
        }

        private async void radioButton4_Click(object sender, RibbonControlEventArgs e)
        {
            bool val = await ThisAddIn.SpatialAddin.ShowSpatial();
            if (!val)
                return;
            if (radViewsRightRight.Checked)
            {
                ThisAddIn.SpatialAddin.ucSpatial.MainScene.SceneSettings.ViewUpFromScreenXY = new SPoint3D(0, 0, -1);
            }
        }

        private async void radioButton5_Click(object sender, RibbonControlEventArgs e)
        {
            bool val = await ThisAddIn.SpatialAddin.ShowSpatial();
            if (!val)
                return;
            if (radViewsBottomRight.Checked)
            {
                ThisAddIn.SpatialAddin.ucSpatial.MainScene.SceneSettings.ViewUpFromScreenXY = new SPoint3D(0,0,1);
            }
        }

        private async void modkeysdata_Click(object sender, RibbonControlEventArgs e)
        {
            var res = await ThisAddIn.SpatialAddin.ShowSpatial();
            if (!res)
                return;
             
        }

        private async void radzoomhigh_Click(object sender, RibbonControlEventArgs e)
        {
            autoZoom = (sender as RibbonRadioButton).Checked;
            if ((sender as RibbonRadioButton).Checked)
            {
                 await ThisAddIn.SpatialAddin.ZoomSelected(IsAutoSelectSelected);
            }
        } 

        /// <summary>
        /// The checked state becomes the auto-select flag, and the rows are highlighted at once
        /// only when it was turned on.
        /// </summary>
        private async void radhighlight_Click(object sender, RibbonControlEventArgs e)
        {
             autoSelect = (sender as RibbonRadioButton).Checked;

            if ((sender as RibbonRadioButton).Checked)
            {
                await ThisAddIn.SpatialAddin.HighLightSelected();
            }
        }

        private async void button3_Click(object sender, RibbonControlEventArgs e)
        {
            var res = await ThisAddIn.SpatialAddin.ShowSpatial();
            if (!res)
                return;
        }

        private void helpdevel_Click(object sender, RibbonControlEventArgs e)
        {
            ThisAddIn.SpatialAddin.ShowHelp();
        }

        private void about_Click(object sender, RibbonControlEventArgs e)
        {
            ThisAddIn.SpatialAddin.ShowAbout();
        }

         

        /// <summary>
        /// The pane must exist first. Setting AutoRefresh to true also runs an immediate filter
        /// check in the add-in.
        /// </summary>
        private async void autoRefresh_Click(object sender, RibbonControlEventArgs e)
        {
            var ret = await ThisAddIn.SpatialAddin.ShowSpatial();
            if (!ret)
                return;

            ThisAddIn.SpatialAddin.AutoRefresh = (sender as RibbonCheckBox).Checked;
        }

        private async void btnClusterer_Click(object sender, RibbonControlEventArgs e)
        {
            await ThisAddIn.SpatialAddin.ClusterData();
        }

        private async void btvClassifyByInclusion_Click(object sender, RibbonControlEventArgs e)
        {
            await ThisAddIn.SpatialAddin.ClassifyByContains();
        }

        private async void btnAddSelection_Click(object sender, RibbonControlEventArgs e)
        {
            await ThisAddIn.SpatialAddin.AddSelected();
        }

        private async void btnRemoveSelection_Click(object sender, RibbonControlEventArgs e)
        {
            await ThisAddIn.SpatialAddin.RemoveSelected();
        }

        private async void btnUpdateExtent_Click(object sender, RibbonControlEventArgs e)
        {
            await ThisAddIn.SpatialAddin.UpdateExtents();
        }

        private async void btnSelectSelected_Click(object sender, RibbonControlEventArgs e)
        {
            var ret = await ThisAddIn.SpatialAddin.ShowSpatial();
            if (!ret)
                return; 
        }

        /// <summary>
        /// Goes through the property so that the button, the add-in's pane and the saved setting
        /// all follow the new value.
        /// </summary>
        private void btnTaskpaneFloating_Click(object sender, RibbonControlEventArgs e)
        {
            TaskPaneFloating = btnTaskpaneFloating.Checked;
        }

        private async void SpatialXLRibbon_Close(object sender, EventArgs e)
        {
            var ret = await ThisAddIn.SpatialAddin.ShowSpatial();
            if (!ret)
                return;

        }

        /// <summary>
        /// Shown modally; the using block disposes the form when it closes.
        /// </summary>
        private void btnErrorLog_Click(object sender, RibbonControlEventArgs e)
        {
            using (SpatialXL.Error.frmErrorLog frm = new Error.frmErrorLog())
                frm.ShowDialog();
        }
    }
}
