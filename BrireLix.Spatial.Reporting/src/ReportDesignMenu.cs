/*
 * Adds three custom entries (show grid, hide grid, capture view) to the report designer's context
 * menu for a selection. The constructor creates three command IDs in one shared group.
 * ProcessMenuItems places menu entries carrying those IDs into the item list, and
 * GetCustomMenuCommands binds the same IDs to execute and status handlers. The grid commands
 * toggle the panel report's grid flag through a property descriptor. Capture view copies the view
 * state from Scene.ActiveSceneSettings into a single selected Scene.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraReports.UI;
using System.CodeDom.Compiler;
using System.ComponentModel;
using DevExpress.XtraReports.Configuration;
using System.ComponentModel.Design;
using DevExpress.XtraReports.Design.Commands;
using DevExpress.XtraReports.Design;
using DevExpress.XtraPrinting.Drawing;
using DevExpress.XtraPrinting;
using DevExpress.XtraBars;
using DevExpress.XtraReports.UserDesigner;
using System.Windows.Forms.Design;
internal sealed class ReportDesignMenu : DevExpress.XtraReports.UserDesigner.IMenuCreationService {
    private DevExpress.XtraReports.UserDesigner.XRDesignRibbonController ribbonController;
    private System.ComponentModel.Design.CommandID showGridCommandId;
    private System.ComponentModel.Design.CommandID hideGridCommandId;
    private System.ComponentModel.Design.CommandID captureViewCommandId;
    public ReportDesignMenu(DevExpress.XtraReports.UserDesigner.XRDesignRibbonController controller) {
        ribbonController = controller;
        // A new group GUID is made for each instance, so a menu entry only reaches a handler when
        // both come from the same ReportDesignMenu.
        System.Guid menuGroup = System.Guid.NewGuid();
        showGridCommandId = new System.ComponentModel.Design.CommandID(menuGroup, 0);
        hideGridCommandId = new System.ComponentModel.Design.CommandID(menuGroup, 1);
        captureViewCommandId = new System.ComponentModel.Design.CommandID(menuGroup, 2);
    }
    /// <summary>
    /// Returns null while no design panel is attached, so the grid status handlers disable both
    /// grid commands.
    /// </summary>
    private DevExpress.XtraReports.UI.XtraReport GetReport() {
        if (ribbonController.XRDesignPanel == null) {
            return null;
        }
        return ribbonController.XRDesignPanel.Report;
    }
    public void ProcessMenuItems(DevExpress.XtraReports.UserDesigner.MenuKind menuKind, DevExpress.XtraReports.Design.MenuItemDescriptionCollection items) {
        if (menuKind == DevExpress.XtraReports.UserDesigner.MenuKind.Selection) {
            // The insertion point is the slot just before the entry preceding ReportCommand 75; a
            // negative result, such as when that command is first, leaves the menu unchanged.
            int index = DevExpress.XtraReports.Design.MenuItemDescriptionCollectionExtensions.IndexOf(items, (DevExpress.XtraReports.UserDesigner.ReportCommand)75) - 1;
            if (index < 0) {
                return;
            }
            DevExpress.XtraReports.Design.MenuItemDescription showGridItem = new DevExpress.XtraReports.Design.MenuItemDescription(StringTable.fp(409457177), (DevExpress.XtraPrinting.Drawing.ImageSource)null, showGridCommandId);
            DevExpress.XtraReports.Design.MenuItemDescription hideGridItem = new DevExpress.XtraReports.Design.MenuItemDescription(StringTable.fp(409457161), (DevExpress.XtraPrinting.Drawing.ImageSource)null, hideGridCommandId);
            DevExpress.XtraReports.Design.MenuItemDescription captureViewItem = new DevExpress.XtraReports.Design.MenuItemDescription(StringTable.fp(409457209), (DevExpress.XtraPrinting.Drawing.ImageSource)null, captureViewCommandId);
            // The post-increment keeps the block in order. With command 75 at position 5, the six
            // entries fill positions 4 to 9, and the entry formerly at 4 moves to 10.
            items.Insert(index++, DevExpress.XtraReports.Design.MenuItemDescription.Separator);
            items.Insert(index++, showGridItem);
            items.Insert(index++, hideGridItem);
            items.Insert(index++, DevExpress.XtraReports.Design.MenuItemDescription.Separator);
            items.Insert(index++, captureViewItem);
            items.Insert(index++, DevExpress.XtraReports.Design.MenuItemDescription.Separator);
        }
    }
    /// <summary>
    /// Each description pairs an ID with an execute handler and a status handler; these IDs must be
    /// the ones inserted by ProcessMenuItems.
    /// </summary>
    public DevExpress.XtraReports.Design.MenuCommandDescription[] GetCustomMenuCommands() {
        return new DevExpress.XtraReports.Design.MenuCommandDescription[]{new DevExpress.XtraReports.Design.MenuCommandDescription(showGridCommandId, new System.EventHandler<DevExpress.XtraReports.Design.Commands.CommandExecuteEventArgs>(OnShowGrid), new System.EventHandler(UpdateShowGridStatus)), new DevExpress.XtraReports.Design.MenuCommandDescription(hideGridCommandId, new System.EventHandler<DevExpress.XtraReports.Design.Commands.CommandExecuteEventArgs>(OnHideGrid), new System.EventHandler(UpdateHideGridStatus)), new DevExpress.XtraReports.Design.MenuCommandDescription(captureViewCommandId, new System.EventHandler<DevExpress.XtraReports.Design.Commands.CommandExecuteEventArgs>(OnCaptureView), new System.EventHandler(UpdateCaptureViewStatus))};
    }
    private void OnShowGrid(object sender, DevExpress.XtraReports.Design.Commands.CommandExecuteEventArgs e) {
        SetDrawGrid(true);
    }
    private void OnHideGrid(object sender, DevExpress.XtraReports.Design.Commands.CommandExecuteEventArgs e) {
        SetDrawGrid(false);
    }
    private void OnCaptureView(object sender, DevExpress.XtraReports.Design.Commands.CommandExecuteEventArgs e) {
        object[] selected = ribbonController.XRDesignPanel.GetSelectedComponents();
        // Acts only when exactly one component is selected and it is a Scene; any other selection
        // changes nothing.
        if (selected.Length == 1 && selected[0] is BrireLix.Spatial.Reporting.Scene) {
            (selected[0] as BrireLix.Spatial.Reporting.Scene).View = BrireLix.Spatial.Reporting.Scene.ActiveSceneSettings.GetViewState();
            // Refreshes the panel so the captured view is redrawn at once.
            ribbonController.XRDesignPanel.Refresh();
        }
    }
    private void SetDrawGrid(bool value) {
        // Looks the property up by name in XtraReport's descriptor collection and writes the value
        // onto the panel's current report; the status handlers read the result back through
        // DrawGrid.
        System.ComponentModel.TypeDescriptor.GetProperties(typeof(DevExpress.XtraReports.UI.XtraReport))[StringTable.fp(409457241)].SetValue(ribbonController.XRDesignPanel.Report, value);
    }
    private void UpdateCaptureViewStatus(object sender, System.EventArgs e) {
        bool enabled = false;
        // A missing panel counts as an empty selection, so the command is disabled rather than
        // failing.
        object[] selected = ribbonController.XRDesignPanel == null ? new object[0] : ribbonController.XRDesignPanel.GetSelectedComponents();
        if (selected.Length == 1 && selected[0] is BrireLix.Spatial.Reporting.Scene) {
            enabled = true;
        }
        (sender as System.ComponentModel.Design.MenuCommand).Supported = (sender as System.ComponentModel.Design.MenuCommand).Enabled = enabled;
    }
    /// <summary>
    /// Enabled only when a report exists and its grid is off; the hide handler uses the opposite
    /// test, so at most one of the pair is enabled at a time.
    /// </summary>
    private void UpdateShowGridStatus(object sender, System.EventArgs e) {
        (sender as System.ComponentModel.Design.MenuCommand).Supported = (sender as System.ComponentModel.Design.MenuCommand).Enabled = GetReport() != null && !GetReport().DrawGrid;
    }
    private void UpdateHideGridStatus(object sender, System.EventArgs e) {
        (sender as System.ComponentModel.Design.MenuCommand).Supported = (sender as System.ComponentModel.Design.MenuCommand).Enabled = GetReport() != null && GetReport().DrawGrid;
    }
}
