/*
 * Hosts a tabbed storyboard window in which each tab page wraps one ucDiagram bound to one
 * StoryBoard from the StoryBoardList held in vl. Assigning StoryBoardApp loads the saved list and
 * LoadData turns it into tabs. Save does the reverse, rebuilding the list from the tabs in order
 * and taking each name from its tab text; it runs on closing before the state goes back to the
 * app. Single pages can also be loaded from or saved to XML files, and presentation mode, window
 * collapse and saving and restoring the diagram position are driven from the ribbon items.
 */
using DevExpress.Utils;
using DevExpress.Utils.Animation;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BrireLix.Spatial.StoryBoard
{
    public partial class frmStoryBoard : DevExpress.XtraBars.TabForm, IStoryboardHost
    {
        /// <summary>
        /// App object that supplies and stores the storyboard state; the form subscribes to its
        /// ViewsChanged event while it is assigned.
        /// </summary>
        private IStoryBoard vm;
        /// <summary>
        /// Working list of storyboards, also holding PresentationMode and WindowPosition; Save
        /// clears and refills it from the tabs.
        /// </summary>
        private StoryBoardList vl = new StoryBoardList();
        /// <summary>
        /// Client height saved before the window is collapsed by ToggleFullscreenPresentation; 0
        /// means it has not been collapsed yet.
        /// </summary>
        private int vo;
        /// <summary>
        /// Client height the window actually got after the collapse, used to tell whether it is
        /// still collapsed.
        /// </summary>
        private int vp;
        /// <summary>
        /// Backing value for AllowChangePresentationMode, true by default.
        /// </summary>
        private bool vk = true;
        /// <summary>
        /// One-shot timer started in Load that reapplies PresentationMode once the form is visible.
        /// </summary>
        private Timer vq = new Timer();

        public frmStoryBoard()
        {
            InitializeComponent();
        }

        public IStoryBoard StoryBoardApp
        {
            get { return vm; }
            set
            {
                // Unhooks the old app first so replacing it leaves no stale handler on an object
                // the form no longer uses.
                if (vm != null)
                    vm.ViewsChanged -= vm_ViewsChanged;

                vm = value;

                try
                {
                    if (vm!=null)
                    {
                        // Replaces the working list with the app's saved state before the tabs are
                        // rebuilt from it.
                        vl = vm.LoadStoryBoardState() as StoryBoardList;
                        vm.ViewsChanged += vm_ViewsChanged;
                    }

                    // Runs even when the value is null, rebuilding the tabs from whatever vl
                    // currently holds.
                    LoadData();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Failed to load storyboard design." + ex.Message);
                }
            }
        }

        private void TestApp_ViewsChanged()
        {
            foreach (TabFormPage proposedPage in TabFormControl.Pages)
            {
                var diagram = proposedPage;
            }
        }

        private void vm_ViewsChanged(object sender, EventArgs e)
        {
            TestApp_ViewsChanged();
        }

        private void LoadData()
        {
            // An empty list still gets one default page, so the form always opens with at least
            // one tab.
            if (vl.Count == 0) { vl.Add(new StoryBoard() { Name = "Site Plan" }); }

            // Clears the tabs and adds one per storyboard in list order, so tab order matches list
            // order.
            TabFormControl.Pages.Clear();
            foreach (StoryBoard sb in vl)
            {
                var page = new TabFormPage();
                InitializePage(page, sb);

                TabFormControl.Pages.Add(page);
            }

            if (TabFormControl.Pages.Count > 0)
                TabFormControl.SelectedPage = TabFormControl.Pages[0];

            // The setter returns early while the form is not yet visible; Vq_Tick reapplies the
            // value later.
            PresentationMode = vl.PresentationMode;

            TestApp_ViewsChanged();
        }

        private ucDiagram UcDiagramFromPage(TabFormPage page)
        {
            // Relies on InitializePage having placed the ucDiagram as the first control of the
            // page's content container; a null page or container gives null.
            return page?.ContentContainer?.Controls[0] as ucDiagram;
        }

        private ucDiagram ActiveUcDiagram()
        { return UcDiagramFromPage(TabFormControl.SelectedPage); }
      
        private void Save()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // Rebuilds the list from scratch, so pages removed or added in the UI are
                // reflected without separate bookkeeping.
                vl.Clear();
                vl.PresentationMode = PresentationMode;
                vl.WindowPosition.GetFrom(this);

                foreach (TabFormPage page in TabFormControl.Pages)
                {
                    var uc = UcDiagramFromPage(page);
                    // Each diagram saves into its own StoryBoard first, then the tab text
                    // overwrites the name, so renames made on the tab are kept.
                    uc.Save();
                    uc.StoryBoard.Name = page.Text;
                    vl.Add(uc.StoryBoard);
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }


        /// <summary>
        /// Saves first so the returned list matches the current tabs.
        /// </summary>
        public IXmlSerializable StoryBoardData()
        {
            Save();
            return vl;
        }

        private void frmStoryBoard_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Order matters: Save fills vl from the tabs before the app stores it, then the
            // handler is removed and each diagram's Cleanup runs.
            Save();

            if (vm != null)
                vm.SaveStoryBoardState(vl);

            if (vm != null)
                vm.ViewsChanged -= vm_ViewsChanged;
            vm = null;

            foreach (TabFormPage page in TabFormControl.Pages)
            {
                UcDiagramFromPage(page).Cleanup();
            }
        }

        private void TabFormControl_PageClosing(object sender, DevExpress.XtraBars.PageClosingEventArgs e)
        {
            // Only an explicit Yes removes the page; No and Cancel both cancel the close.
            if (MessageBox.Show("Do you really want to remove this page from the storyboard?",
                     "SPRING Question", MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
            {
                e.Cancel = true;
                return;
            }

            // Drops the page's storyboard from the list right away; Save would also leave it out
            // because it rebuilds from the remaining tabs.
            vl.Remove(UcDiagramFromPage(e.Page)?.StoryBoard);
        }

        /// <summary>
        /// Raised for a page the tab control creates itself, giving it a fresh storyboard named
        /// "New Page".
        /// </summary>
        private void TabFormControl_PageCreated(object sender, DevExpress.XtraBars.PageCreatedEventArgs e)
        {
            var page = e.Page;
            var sb = new StoryBoard();
            sb.Name = "New Page";

            InitializePage(page, sb);

            TestApp_ViewsChanged();
        }
     
        /// <summary>
        /// Builds the page content: a ucDiagram filling a non-scrolling container set as the page's
        /// content container, which UcDiagramFromPage depends on.
        /// </summary>
        private void InitializePage(TabFormPage page, StoryBoard sb)
        {
            page.Text = sb.Name;
            var ucd = new ucDiagram();
            // When the diagram reports ready it is zoomed, node information is shown and it is
            // centered, in that order.
            ucd.DiagramReady += (s, e) => { ucd.ZoomDiagram(); ucd.ShowNodeInformation(); ucd.CenterDiagram(); };
            ucd.StoryBoardApp = vm;
            ucd.Dock = System.Windows.Forms.DockStyle.Fill;

            var container = new TabFormContentContainer() { AutoScroll = false };
            container.Dock = DockStyle.Fill;
            container.Controls.Add(ucd);

            page.ContentContainer = container;

            ucd.StoryBoard = sb;
            ucd.Host = this;
        }

        /// <summary>
        /// Reads one StoryBoard from the chosen XML file into a new tab and selects it; it joins vl
        /// only when Save next rebuilds the list.
        /// </summary>
        private void ItemLoadPage_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog() { Title = "Load storyboard", DefaultExt = "xml", Filter = "XML Files|*.xml" };
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    
                    TabFormPage proposedPage = new TabFormPage();
                    StoryBoard newStoryBoard = new StoryBoard();
                    using (Stream stream = File.OpenRead(dlg.FileName))
                    using (XmlReader reader = XmlReader.Create(stream))
                        newStoryBoard.ReadXml(reader);
                    InitializePage(proposedPage, newStoryBoard);
                    TabFormControl.Pages.Add(proposedPage);
                    TabFormControl.SelectedPage = proposedPage;

                    TestApp_ViewsChanged();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Failed to load storyboard." + ex.Message);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        private ucDiagram GetSelectedDiagram()
        {
            var page = TabFormControl.SelectedPage;
            if (page != null)
                return UcDiagramFromPage(page);

            return null;
        }

        /// <summary>
        /// Writes only the selected page's storyboard to the chosen file, after the diagram saves
        /// and the tab name is copied in; with no selected page nothing is written.
        /// </summary>
        private void ItemSavePage_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog() { Title = "Save storyboard", DefaultExt = "xml", Filter = "XML Files|*.xml" };
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    var page = TabFormControl.SelectedPage;

                    if (page != null)
                        using (XmlWriter writer = XmlWriter.Create(dlg.FileName, new XmlWriterSettings()))
                        {
                            var uc = UcDiagramFromPage(page);
                            uc.Save();
                            uc.StoryBoard.Name = page.Text;
                            uc.StoryBoard.WriteXml(writer);
                            writer.Close();
                        }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Failed to load storyboard." + ex.Message);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Wired to the tab context menu item; when the prompt returns null, the name stays
        /// unchanged; otherwise both the tab text and the storyboard name are updated so Save keeps
        /// them in step.
        /// </summary>
        private void ItemRenamePage_ItemClick(object sender, EventArgs e)
        {
            TabFormPage page = TabFormControl.SelectedPage;
            if (page != null)
            {
                var name = frmPromptText.GetText(Cursor.Position, this,"Rename Page", "Page Name", page.Text, false);
                if (name != null)
                {
                    page.Text = name;
                    UcDiagramFromPage(page).StoryBoard.Name = name;
                }
            }
        }

        /// <summary>
        /// Value is stored in vl so it is saved with the storyboard state; while in presentation
        /// mode the add-page and tab-close buttons are hidden.
        /// </summary>
        public bool PresentationMode
        {
            get
            {
                return vl.PresentationMode;
            }
            set {
                vl.PresentationMode = value;
                
                if (!Visible) return;

                ActiveUcDiagram()?.RefreshPresentationMode();

                TabFormControl.ShowAddPageButton = !value;
                TabFormControl.ShowTabCloseButtons = !value;
            }
        }
        /// <summary>
        /// Each change refreshes the active diagram's presentation mode.
        /// </summary>
        public bool AllowChangePresentationMode { get { return vk; } set { vk = value; ActiveUcDiagram()?.RefreshPresentationMode();} }

        /// <summary>
        /// First click stores the client height in vo, collapses the client area to height 0 and
        /// moves the window to the top-left corner, recording the height the window actually took
        /// in vp.
        /// </summary>
        private void ToggleFullscreenPresentation(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (vo == 0)
            {
                vo = ClientSize.Height;
                ClientSize = new Size(ClientSize.Width, 0);
                vp = ClientSize.Height;
                Top = 0;
                Left = 0;
            }
            else
            {
                // If the height still equals vp the window is still collapsed, so it is restored
                // to vo; if the user resized it meanwhile, it is collapsed again and both heights
                // are recorded anew.
                if (vp == ClientSize.Height) 
                    ClientSize = new Size(ClientSize.Width, vo);
                else
                {
                    vo = ClientSize.Height;
                    ClientSize = new Size(ClientSize.Width, 0);
                    vp = ClientSize.Height;
                    Top = 0;
                    Left = 0;
                }
            }
        }

        private void frmStoryBoard_Load(object sender, EventArgs e)
        {
            // Restores the saved window position only when one was recorded.
            if (!vl.WindowPosition.IsEmpty)
                vl.WindowPosition.Apply(this);

            // Fires once after 500 ms, by which time the form is visible and the PresentationMode
            // setter is no longer skipped.
            vq.Interval = 500;
            vq.Tick += Vq_Tick;
            vq.Start();
        }

        private void frmStoryBoard_Activated(object sender, EventArgs e)
        {
            TopMost = true;
        }

        /// <summary>
        /// Raised before the position popup opens (the bar item's ShowingEditor); stores the active
        /// diagram's position so closing the popup can restore it via PreviousPosition_ItemClick.
        /// </summary>
        private void ucDiagram_ShowingEditor(object sender, DevExpress.XtraBars.ItemCancelEventArgs e)
        {
            BarEditItem item = sender as BarEditItem;
            var ucd = ActiveUcDiagram();

            if (ucd == null)
                return;

            ucd.SavePosition();

            RepositoryItemPopupContainerEdit edit = (item.Edit as RepositoryItemPopupContainerEdit);
            // The popup grid is built once, on first use, with its size taken from a third of the
            // form width and two thirds of its height; later openings only swap in the current
            // diagram's items.
            if (edit.PopupControl == null)
            {
                edit.PopupControl = new PopupContainerControl();
                edit.CloseOnOuterMouseClick = true;

                GridControl control = new GridControl { Dock = DockStyle.Fill, DataSource = ucd.Items().ToList() };
                control.Load += new EventHandler((s, args) =>
                {
                    var view = control.DefaultView as GridView;

                    view.BestFitColumns();
                    
                    // Key, Type and Group columns are hidden, rows are grouped by Group, and
                    // Location then Name are shown first, each at least 200 wide.
                    var keyColumn = view.Columns.ColumnByFieldName("Key");
                    keyColumn.Visible = false;

                    var typeColumn = view.Columns.ColumnByFieldName("Type");
                    typeColumn.Visible =false;

                    var groupColumn = view.Columns.ColumnByFieldName("Group");
                    groupColumn.Visible =false;
                    groupColumn.GroupIndex = 0;

                    var locationColumn = view.Columns.ColumnByFieldName("Location");
                    locationColumn.VisibleIndex =0;
                    locationColumn.MinWidth = 200;

                    var nameColumn = view.Columns.ColumnByFieldName("Name");
                    nameColumn.VisibleIndex = 1;
                    nameColumn.MinWidth = 200;
                });

                edit.PopupFormSize = new Size(Width / 3, Height * 2 / 3);
                edit.PopupControl.Controls.Add(control);
            }
            else
            {
                (edit.PopupControl.Controls[0] as GridControl).DataSource = ucd.Items();
            }
        }

        /// <summary>
        /// Wired to the bar item's HiddenEditor event, so closing the popup returns the diagram to
        /// the position saved when it opened.
        /// </summary>
        private void PreviousPosition_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var ucd = ActiveUcDiagram();

            if (ucd == null)
                return;

            ucd.RestorePosition();
        }

        private void ContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var ucd = ActiveUcDiagram();

            if (ucd == null)
            {
                // With no active diagram the publish item shows an indeterminate state instead of
                // a stale value.
                itemPublish.CheckState = CheckState.Indeterminate;
                return;
            }

            // Shows the active storyboard's Publish flag; itemPublish_CheckedChanged then writes
            // the checked state back to it.
            itemPublish.Checked = ucd.StoryBoard.Publish;
        }

        private void itemPublish_CheckedChanged(object sender, EventArgs e)
        {
            var ucd = ActiveUcDiagram();

            if (ucd != null)
                ucd.StoryBoard.Publish = itemPublish.Checked;
        }

        private void itemColorConections_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ActiveUcDiagram()?.RefreshPresentationMode();
        }

        private void frmStoryBoard_FormClosed(object sender, FormClosedEventArgs e)
        {

        }

        /// <summary>
        /// True only when the given diagram is the one on the selected tab.
        /// </summary>
        public bool Active(ucDiagram diagram)
        {
            return ActiveUcDiagram() == diagram;
        }

        private void TabFormControl_SelectedPageChanged(object sender, DevExpress.XtraBars.TabFormSelectedPageChangedEventArgs e)
        {
            ActiveUcDiagram()?.RefreshPresentationMode();
        }

        /// <summary>
        /// Assigning the property to itself reapplies its side effects now that the form is
        /// visible; the timer is then stopped so this happens once.
        /// </summary>
        private void Vq_Tick(object sender, EventArgs e)
        {
            PresentationMode = PresentationMode;

            vq.Stop();
        }
    }
}
