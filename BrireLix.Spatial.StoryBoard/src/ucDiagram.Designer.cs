namespace BrireLix.Spatial.StoryBoard
{
    using System.Windows.Forms;
    using DevExpress.XtraBars;
    using DevExpress.XtraBars.Docking;

    /// <summary>
    /// The control's layout (its designer part is not in the sources): written plainly from the fields
    /// that the control's code uses. The diagram fills the control; the ribbon holds the story board
    /// commands and the diagram and text pages; the item tree and the annotation editor are side panels.
    /// </summary>
    public partial class ucDiagram
    {
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ribbon = new DevExpress.XtraBars.Ribbon.RibbonControl();
            dockManager = new DockManager(components) { Form = this };
            diagramControl = new DevExpress.XtraDiagram.DiagramControl { Dock = DockStyle.Fill, AllowDrop = true };
            toolboxPanel = new DevExpress.XtraDiagram.Docking.DiagramToolboxDockPanel { Text = "Shapes", DiagramControl = diagramControl };
            propertyGridPanel = new DevExpress.XtraDiagram.Docking.DiagramPropertyGridDockPanel { Text = "Properties", DiagramControl = diagramControl };
            sidePanel = new DockPanel { Text = "Views" };
            dockPanel = new DockPanel { Text = "Annotation" };
            itemTree = new DevExpress.XtraTreeList.TreeList { Dock = DockStyle.Fill };
            richEditControl = new DevExpress.XtraRichEdit.RichEditControl { Dock = DockStyle.Fill };
            presentationModeItem = new BarCheckItem { Caption = "Presentation" };
            previousItemButton = new BarButtonItem { Caption = "Previous" };
            nextItemButton = new BarButtonItem { Caption = "Next" };
            primaryButtonItem = new BarButtonItem { Caption = "Save State" };
            secondaryButtonItem = new BarButtonItem { Caption = "Apply State" };
            extraButton = new BarButtonItem { Caption = "Insert View" };
            backgroundImageEditor = new BarEditItem { Caption = "Background", Edit = new DevExpress.XtraEditors.Repository.RepositoryItemImageEdit() };
            backgroundLayoutEditor = new BarEditItem { Caption = "Layout", Edit = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox() };
            diagramPageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup("Story Board");
            diagramHomeRibbonPage = new DevExpress.XtraDiagram.Bars.DiagramHomeRibbonPage { Text = "Home" };
            designRibbonPage = new DevExpress.XtraDiagram.Bars.DiagramDesignRibbonPage { Text = "Design" };
            diagramFormatImageRibbonPage = new DevExpress.XtraDiagram.Bars.DiagramFormatImageRibbonPage { Text = "Format" };
            diagramFormatContainerRibbonPage = new DevExpress.XtraDiagram.Bars.DiagramFormatContainerRibbonPage { Text = "Container" };
            diagramViewRibbonPage = new DevExpress.XtraDiagram.Bars.DiagramViewRibbonPage { Text = "View" };
            homeRibbonPage = new DevExpress.XtraRichEdit.UI.HomeRibbonPage { Text = "Text", Visible = false };
            insertRibbonPage = new DevExpress.XtraRichEdit.UI.InsertRibbonPage { Text = "Insert", Visible = false };
            pageLayoutRibbonPage = new DevExpress.XtraRichEdit.UI.PageLayoutRibbonPage { Text = "Page Layout", Visible = false };
            viewRibbonPage = new DevExpress.XtraRichEdit.UI.ViewRibbonPage { Text = "Text View", Visible = false };

            SuspendLayout();
            foreach (BarItem item in new BarItem[] { presentationModeItem, previousItemButton, nextItemButton, primaryButtonItem, secondaryButtonItem, extraButton, backgroundImageEditor, backgroundLayoutEditor })
                diagramPageGroup.ItemLinks.Add(item);
            diagramHomeRibbonPage.Groups.Add(diagramPageGroup);
            ribbon.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] { diagramHomeRibbonPage, designRibbonPage, diagramFormatImageRibbonPage, diagramFormatContainerRibbonPage, diagramViewRibbonPage, homeRibbonPage, insertRibbonPage, pageLayoutRibbonPage, viewRibbonPage });

            sidePanel.Controls.Add(itemTree);
            dockPanel.Controls.Add(richEditControl);
            Controls.Add(diagramControl);
            foreach (DockPanel panel in new DockPanel[] { toolboxPanel, propertyGridPanel, sidePanel, dockPanel })
            {
                panel.Dock = DockingStyle.Right;
                dockManager.Panels.Add(panel);
                Controls.Add(panel);
            }
            Controls.Add(ribbon);

            presentationModeItem.ItemClick += OnPresentationModeToggled;
            previousItemButton.ItemClick += SelectPreviousItem;
            nextItemButton.ItemClick += SelectNextItem;
            primaryButtonItem.ItemClick += OnSaveStateClick;
            secondaryButtonItem.ItemClick += OnApplyStateClick;
            extraButton.ItemClick += InsertThumbnailItem;
            backgroundImageEditor.EditValueChanged += OnBackgroundImageChanged;
            backgroundLayoutEditor.EditValueChanged += OnBackgroundLayoutChanged;
            diagramControl.SelectionChanged += OnSelectionChanged;
            diagramControl.ItemInitializing += OnItemInitializing;
            diagramControl.ItemCreating += OnItemCreating;
            diagramControl.CustomDrawBackground += OnCustomDrawBackground;
            diagramControl.CustomDrawItem += DrawSelectedItemBorder;
            diagramControl.DragEnter += OnDragEnter;
            diagramControl.DragDrop += OnDragDrop;
            diagramControl.HandleCreated += OnDiagramInitialized;
            diagramControl.Enter += ShowDiagramPages;
            diagramControl.Enter += HideRichEditPages;
            richEditControl.Enter += ShowRichEditPages;
            dockManager.ClosedPanel += OnDockPanelClosed;
            Resize += OnParentResized;

            Name = "ucDiagram";
            Size = new System.Drawing.Size(900, 600);
            ResumeLayout(false);
        }
    }
}
