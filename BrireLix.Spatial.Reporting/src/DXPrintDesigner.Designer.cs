namespace BrireLix.Spatial.Reporting
{
    using System.Windows.Forms;
    using DevExpress.XtraBars;
    using DevExpress.XtraReports.UserDesigner;

    /// <summary>
    /// The window's layout (its designer part is not in the sources): written plainly from the fields and handlers
    /// the window's code uses. The design panel fills the window under a ribbon with the report commands, the data
    /// source picker and the preview page; the field list, toolbox and property grid are docked panels.
    /// </summary>
    public partial class DXPrintDesigner
    {
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            designMdiController = new XRDesignMdiController();
            XRDesignPanel designPanel = designMdiController.ActiveDesignPanel;
            designPanel.Dock = DockStyle.Fill;
            ribbonControl = new DevExpress.XtraBars.Ribbon.RibbonControl();
            ribbonController = new XRDesignRibbonController { RibbonControl = ribbonControl, XRDesignPanel = designPanel };
            dockManager = new XRDesignDockManager(components) { Form = this, XRDesignPanel = designPanel };
            designMdiController.XRDesignDockManager = dockManager;
            toolBoxPanel = new ToolBoxDockPanel { Text = "Tool Box", XRDesignPanel = designPanel };
            fieldListPanel = new FieldListDockPanel { Text = "Field List", XRDesignPanel = designPanel };
            propertyGridPanel = new PropertyGridDockPanel { Text = "Properties", XRDesignPanel = designPanel };
            fileOpenItem = new CommandBarItem { Caption = "Open Template", Command = ReportCommand.OpenFile };
            fileSaveItem = new CommandBarItem { Caption = "Save Template", Command = ReportCommand.SaveFile };
            dataSourceComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            dataSourceEditItem = new BarEditItem { Caption = "Data Source", Edit = dataSourceComboBox, EditWidth = 200 };
            designRibbonPage = new XRDesignRibbonPage { Text = "Report Designer" };
            fileGroup = new XRDesignRibbonPageGroup { Text = "Template", Kind = XRDesignRibbonPageGroupKind.Report };
            previewRibbonPage = new DevExpress.XtraPrinting.Preview.PrintPreviewRibbonPage { Text = "Print Preview" };
            waitFormManager = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(WaitForm1), true, true);

            SuspendLayout();
            fileGroup.ItemLinks.Add(fileOpenItem);
            fileGroup.ItemLinks.Add(fileSaveItem);
            fileGroup.ItemLinks.Add(dataSourceEditItem);
            designRibbonPage.Groups.Add(fileGroup);
            ribbonControl.Pages.Add(designRibbonPage);
            ribbonControl.Pages.Add(previewRibbonPage);
            fileOpenItem.ItemClick += OpenReportFile;
            fileSaveItem.ItemClick += SaveReportFile;
            dataSourceEditItem.EditValueChanged += OnReportDataChanged;
            designMdiController.DesignerLoaded += OnDesignerLoaded;

            Controls.Add(designPanel);
            foreach (DevExpress.XtraBars.Docking.DockPanel panel in new DevExpress.XtraBars.Docking.DockPanel[] { toolBoxPanel, fieldListPanel, propertyGridPanel })
            {
                panel.Dock = DevExpress.XtraBars.Docking.DockingStyle.Right;
                dockManager.Panels.Add(panel);
                Controls.Add(panel);
            }
            Controls.Add(ribbonControl);
            ClientSize = new System.Drawing.Size(1200, 800);
            Name = "DXPrintDesigner";
            Text = "Print Template";
            Load += NewReport;
            ResumeLayout(false);
        }
    }
}
