/*
 * Implements the workspace form's view-state, story-board, layout, thumbnail and OData-service
 * behaviour, together with the handlers for grid, layout, diagram and settings buttons. Every open
 * form that implements IViewState is found through Application.OpenForms and addressed by its view
 * key, and this form answers for the key equal to AppName. GetAppState packs each open view's
 * state string and window position into one PropertyBag string, and SetAppState unpacks that
 * string and applies it to open views, opening tables or dashboards that are missing. The form's
 * own state is the combined bar, tree and dock layout, written and read by SaveLayoutToStream and
 * RestoreLayoutFromStream. The OData service runs as a child process whose output is collected
 * into LogBuffer.
 */
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Extensions;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using BrireLix.QubeXL.Objects;
using BrireLix.QubeXL.Windows.Forms.Controls;
using BrireLix.QubeXL.Windows.Forms.Properties;
using BrireLix.QubeXL.Windows.Forms.Scripting;
using BrireLix.Spatial.StoryBoard;
using BrireLix.Spatial.VU;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Web;
using System.Windows.Forms;
using System.Xml.Serialization;
using IXmlSerializable = System.Xml.Serialization.IXmlSerializable;
using PropertyBag = BrireLix.Spatial.VU.PropertyBag;

namespace BrireLix.QubeXL.Windows.Forms.Forms
{
    /// <summary>
    /// Main application work space form
    /// </summary>
    /// <seealso cref="DevExpress.XtraBars.Ribbon.RibbonForm" />
    /// <seealso cref="IUIUpdate" />
    public partial class frmQubeXLWorkSpace : RibbonForm, IUIUpdate, IStoryBoard, IViewState
    {
        /// <summary>
        /// Occurs when [model loaded].
        /// </summary>
        public event EventHandler ModelLoaded
        {
            // Subscriptions to ModelLoaded are stored in the PendingCalculateHandler delegate, so
            // raising that delegate notifies ModelLoaded subscribers.
            add { PendingCalculateHandler += value; }
            remove { PendingCalculateHandler -= value; }
        }
        /// <summary>
        /// Occurs when [model unloaded].
        /// </summary>
        public event EventHandler ModelUnloaded
        {
            // Subscriptions to ModelUnloaded are stored in the PendingRefreshHandler delegate.
            add { PendingRefreshHandler += value; }
            remove { PendingRefreshHandler -= value; }
        }

        /// <summary>
        /// Cancels closing of the panel only when the first control hosted in DiagramPanel is a
        /// BusyCheckControl whose Isbusy is true; an empty container or a control of another type
        /// leaves e.Cancel unchanged.
        /// </summary>
        private void ValidateTreePanelClose(object sender, DockPanelCancelEventArgs e) {
            if (this.DiagramPanel.ControlContainer.Controls.Count > 0) {
                e.Cancel = ((this.DiagramPanel.ControlContainer.Controls[0] as BusyCheckControl)?.Isbusy ?? false);
            }
            if (e.Cancel) {
                MessageBox.Show("You may not continue this operation while this panel is executing.", "Cancel", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

        }

        /// <summary>
        /// Handles the OnButtonClick event of the results action control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ButtonEventArgs"/> instance containing the event data.</param>
        private void OnGridButtonClick(object sender, ButtonEventArgs e)
        {
            // The action is chosen by the button's caption text, so a caption change in the
            // designer must match these string comparisons or the button does nothing.
            if (e.Button.Properties.Caption == "Copy")
            {
                // Copy the data to the clipboard

                try
                {
                    // Copies the grid view's data to the clipboard; any failure is reported to the
                    // user rather than thrown.
                    this.DataGridView.CopyToClipboard();

                }
                catch (Exception ex) {

                    MessageBox.Show("Unable to copy to clipboard." + FormatExceptionMessages(ex));
                }
            }
            else if (e.Button.Properties.Caption == "Export")
            {
                // Export the results to Excel
                SaveFileDialog saveFileDialog = new SaveFileDialog()
                {
                    Title = "Export Results", 
                    DefaultExt = ".xlsx", 
                    Filter = "Microsoft Excel Workbook (*.xlsx)|*.xlsx|Tab Delimited (Excel) (*.txt)|*.txt|Csv files (*.csv)|*.csv",
                };
                // A cancelled dialog skips the export and writes no file.
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        this.DataGridView.ExportToXlsx(saveFileDialog.FileName);
                    }
                    catch (Exception ex) {
                        MessageBox.Show("Unable to copy to clipboard." + FormatExceptionMessages(ex));
                    }
                }
            }
            else if (e.Button.Properties.Caption == "Clear")
            {
                // Clear the output
                this.DataGrid.DataSource = null;
                // Clearing removes the grid's data source and the notes text together.
                this.NotesMemo.Text = string.Empty;
            }
        }

        /// <summary>
        /// Handles the OnButtonClick event of the structure action control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ButtonEventArgs"/> instance containing the event data.</param>
        private void OnLayoutButtonClick(object sender, ButtonEventArgs e)
        {
            // Load and Save read and write only the tree list's layout, to a file the user picks;
            // Reset reloads the tree from its data source without restoring a file.
            if (e.Button.Properties.Caption == "Load")
            {
                // Load from the selected file
                OpenFileDialog openFileDialog = new OpenFileDialog()
                {
                    Title = "Open Layout",
                    DefaultExt = ".bin",
                    Filter = "Layout files (*.bin)|*.bin"
                };
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    try {
                        // The using block disposes the stream even if RestoreLayoutFromStream
                        // throws, and the catch turns any failure into a message box.
                        using (var s = File.OpenRead(openFileDialog.FileName)) {
                            this.treeList.RestoreLayoutFromStream(s);
                            s.Close();
                        }
                    }
                    catch (Exception ex) {
                        MessageBox.Show("Unable to copy to clipboard." + FormatExceptionMessages(ex));
                    }
                }
            }
            else if (e.Button.Properties.Caption == "Save")
            {
                // Save to the selected file
                SaveFileDialog saveFileDialog = new SaveFileDialog()
                {
                    Title = "Save Layout",
                    DefaultExt = ".bin",
                    Filter = "Layout files (*.bin)|*.bin"
                };
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    try {
                        // File.Create overwrites any existing file at the chosen path before the
                        // layout is written.
                        using (var s = File.Create(saveFileDialog.FileName)) {
                            this.treeList.SaveLayoutToStream(s);
                            s.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Unable to copy to clipboard." + FormatExceptionMessages(ex));
                    }
                }
            }
            else if (e.Button.Properties.Caption == "Reset")
            {
                this.treeList.RefreshDataSource();
            }
        }

        /// <summary>
        /// Zooms the diagram so its whole content fits the visible area.
        /// </summary>
        private void OnZoomFitClick(object sender, ButtonEventArgs e) {
            DiagramControl.ZoomFit();
        }

        /// <summary>
        /// Turning an option on sets the matching flag (IsDirty for "Make All Discreet",
        /// IsCalculating for "Make All Analog") and rebuilds the diagram so the change is drawn at
        /// once.
        /// </summary>
        private void EnableDiagramOption(object sender, ButtonEventArgs e) {
            if (e.Button.Properties.Caption == "Make All Discreet") {
                this.IsDirty = true;
                GenerateDiagram(DiagramControl.Diagram);
            }
            else if (e.Button.Properties.Caption == "Make All Analog") {
                this.IsCalculating = true;
                GenerateDiagram(DiagramControl.Diagram);
            }
        }

        /// <summary>
        /// Mirror of EnableDiagramOption: it clears the same flag for the same caption and rebuilds
        /// the diagram.
        /// </summary>
        private void DisableDiagramOption(object sender, ButtonEventArgs e) {
            if (e.Button.Properties.Caption == "Make All Discreet") {
                this.IsDirty = false;
                GenerateDiagram(DiagramControl.Diagram);
            }
            else if (e.Button.Properties.Caption == "Make All Analog") {
                this.IsCalculating = false;
                GenerateDiagram(DiagramControl.Diagram);
            }
        }

        /// <summary>
        /// Empties the directory returned by ScriptEditHelpers.IntellisenseProjectDirectory, then
        /// confirms to the user.
        /// </summary>
        private void OnRefreshIntellisenseClick(object sender, ItemClickEventArgs e) {
            ClearDirectory(ScriptEditHelpers.IntellisenseProjectDirectory());
            MessageBox.Show("Intellisense Updated");
        }

        /// <summary>
        /// Input that Convert.ToInt32 cannot parse leaves mp at 0, so 0 is then applied and saved.
        /// </summary>
        private void OnMaxConcurrencyChanged(object sender, EventArgs e) {
            int mp = 0;
            try {
                mp = Convert.ToInt32(this.MaxParallelismItem.EditValue);
            }
            catch {
                // Not a number
            }
            // The same limit is set on both Column and TableRow and persisted in user settings, so
            // it still holds after a restart.
            Column.MaxParallelism = mp;
            TableRow.MaxParallelism = mp;
            Settings.Default.MaxColumnConcurrency = mp;
            Settings.Default.Save();
        }

        /// <summary>
        /// Launches the help page through Process.Start when the form is about to close.
        /// </summary>
        private void OpenHelpOnClose(object sender, CancelEventArgs e) {
            Process.Start("https://help.example/qubexl");
        }

        #region IUIUpdate Members

        /// <summary>
        /// The array is empty, so the four IUIUpdate methods below reach no targets; views to be
        /// notified are added as elements here.
        /// </summary>
        private IEnumerable<IUIUpdate> GetUpdateTargets() {
           
            return new IUIUpdate[]
            {
            };
        }

    
        /// <summary>
        /// Forwards BeginUpdateData to every target from GetUpdateTargets, in array order.
        /// </summary>
        public void BeginUpdateData()
        {
            this.GetUpdateTargets().ForEach((ds) => ds.BeginUpdateData());
        }

    
        public void EndUpdateData()
        {
            this.GetUpdateTargets().ForEach((ds) => ds.EndUpdateData());
        }

        public void RefreshData()
        {
            this.GetUpdateTargets().ForEach((ds) => ds.RefreshData());
        }

        public void SaveData()
        {
            this.GetUpdateTargets().ForEach((ds) => ds.SaveData());
        }

        #endregion


        #region IStoryBoard Members

        /// <summary>
        /// Subscriptions to ViewsChanged are stored in the PendingCloseHandler delegate.
        /// </summary>
        public event EventHandler ViewsChanged
        {
            add { PendingCloseHandler += value; }
            remove { PendingCloseHandler -= value; }
        }

        /// <summary>
        /// Exposes the StoryBoardItems list directly, so changes made through StoryBoards change
        /// the form's own list.
        /// </summary>
        public StoryBoardList StoryBoards => StoryBoardItems;

        private void OnShowStoryBoardClick(object sender, ItemClickEventArgs e)
        {
            this.ShowStoryBoard(false);
        }

        private void OnPresentStoryBoardClick(object sender, ItemClickEventArgs e)
        {
            this.ShowStoryBoard(true);
        }

        private void OnShowOnOpenChanged(object sender, ItemClickEventArgs e)
        {
            // Stores the toolbar item's checked state on the story-board list, so it travels with
            // the list when the list is saved to the model.
            this.StoryBoards.ShowOnOpen = this.ToolbarVisibleItem.Checked;
        }



        public string AppName => "QubeXL Workspace";

        /// <summary>
        /// Includes this form too, since it implements IViewState, along with every other open form
        /// that does.
        /// </summary>
        public IEnumerable<IViewState> OpenViews {
            get { 
                return Application
                    .OpenForms.OfType<IViewState>();
            }
        }

        /// <summary>
        /// A null presentationMode keeps the story-board form's current mode; true or false sets it
        /// before the form is shown.
        /// </summary>
        public void ShowStoryBoard(bool? presentationMode = null)
        {
            // Only one story-board form exists at a time: an existing one is shown and brought to
            // the front instead of creating a second.
            if (StoryBoardForm != null)
            {
                if (presentationMode != null)
                    StoryBoardForm.PresentationMode = presentationMode.Value;

                StoryBoardForm.Show();
                StoryBoardForm.Activate();
            }
            else
            {
                try
                {
                    // The wait form covers the creation of the story-board form, and the finally
                    // block hides it even if construction or Show throws.
                    ShowWaitCaption(this.model, "Story Board");
                    UpdateWaitDescription(this.model, "Loading story board...");

                    this.StoryBoardForm = new frmStoryBoard();
                    this.StoryBoardForm.StoryBoardApp = this;

                    if (presentationMode != null)
                        this.StoryBoardForm.PresentationMode = presentationMode.Value;

                    // ClearStoryBoardForm runs on closing, which lets the next call create a fresh
                    // form instead of reusing a closed one.
                    this.StoryBoardForm.FormClosing += this.ClearStoryBoardForm;
                    // Show(this) makes the workspace the owner, so the story board stays above it.
                    this.StoryBoardForm.Show(this);
                }
                finally
                {
                    this.HideWaitForm(model, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Does nothing when no story-board form is open; otherwise the form's current data is
        /// stored through SaveStoryBoardState.
        /// </summary>
        public void SaveStoryBoard()
        {
            if (StoryBoardForm != null)
            {
                SaveStoryBoardState(this.StoryBoardForm.StoryBoardData());
            }
        }

        /// <summary>
        /// Builds a new list on each read with three root items (the application, "Diagram" and
        /// "Icons"), each holding one "Layout" child, which GetAppState uses to choose what state
        /// is captured.
        /// </summary>
        public ViewStateItemList AllViewItems {
            get
            {
                ViewStateItemList viewStateItems = new ViewStateItemList();

                // The Application and all of the children

                viewStateItems.Add(new ViewStateItem() { Name = AppName });
                viewStateItems.Last().Children.Add(new ViewStateItem() { Name = "Layout" });

                // The Diagram

                viewStateItems.Add(new ViewStateItem() { Name = "Diagram" });
                viewStateItems.Last().Children.Add(new ViewStateItem() { Name = "Layout" });

                // The Icons

                viewStateItems.Add(new ViewStateItem() { Name = "Icons" });
                viewStateItems.Last().Children.Add(new ViewStateItem() { Name = "Layout" });

                // Return

                return viewStateItems;
            }
        }

        /// <summary>
        /// The prefix lengths match the skipped characters: "Table: " is 7 characters and
        /// "Dashboard: " is 11, so "Table: Orders" gives "Station Document: Orders". Any key that
        /// matches none of the three cases gives "Unknown".
        /// </summary>
        public string GetViewDescription(string viewKey)
        {
           

            if (viewKey == this.AppName)
            {
                return this.AppName;
            }
            else if (viewKey.StartsWith("Table: "))
            {
                var viewType = viewKey.Substring(7);
                return "Station Document: " + viewType;
            }
            else if (viewKey.StartsWith("Dashboard: "))
            {
                var viewType = viewKey.Substring(11);
                return "Station Dashboard: " + viewType;
            }

            return "Unknown";
        }

        /// <summary>
        /// Applies a saved state string and optional window position string to the view with this
        /// key. A view that is not open but whose key names a table or dashboard in the model is
        /// opened at that position; the state string is applied only when the view was already
        /// open.
        /// </summary>
        private void ApplyViewState(string key, string state, string window)
        {
            IViewState v = this.FindViewByKey(key);
            WindowPosition w = null;

            // An empty or whitespace window string leaves w null, so no position is applied.
            if (!string.IsNullOrWhiteSpace(window))
                w = new WindowPosition(window);

            if (v == null)
            {

                // See if the view is for a table or a dashboard

                if (key.StartsWith("Table: ")) {
                    key = key.Substring(7);

                    var tbl = this.model.Objects.Table(key);
                    if (tbl != null) {
                        this.OpenTableRowSet(tbl, null, w);
                        
                    }
                }
                else if (key.StartsWith("Dashboard: ")) {
                    key = key.Substring(11);
                    var dsh = this.model.Objects.Dashboard(key);
                    if (dsh != null) {
                        this.ShowDashboardViewer(dsh, w);
                    }
                }

            }
            else
            {
                // An open view is moved only when a position was given; its state is still applied
                // below.
                if (w != null)
                    v.SetPosition(w);
            }

            if (v != null)
                v.SetViewStateString(state);
        }

        /// <summary>
        /// The application key maps to this form; any other key returns the first open IViewState
        /// form whose GetViewKey matches, or null when none does.
        /// </summary>
        private IViewState FindViewByKey(string key) {
            if (key == this.AppName)
                return this;

            foreach (var f in Application.OpenForms)
            {
                if (f is IViewState state && state.GetViewKey() == key)
                {
                    return state;
                }
            }

            return null;
        }


        /// <summary>
        /// An unknown view name is ignored through the null-conditional call.
        /// </summary>
        public void SetViewState(string viewName, string state)
        {
            var app = this.FindViewByKey(viewName);
            app?.SetViewStateString(state);
        }

        /// <summary>
        /// Returns null when no open view has this name.
        /// </summary>
        public string GetViewState(string viewName, ViewStateItem stateItem)
        {
            var app = this.FindViewByKey(viewName);
            return (app)?.GetViewStateString(stateItem);
        }

        public IXmlSerializable LoadStoryBoardState()
        {
            return this.StoryBoardItems;
        }

        /// <summary>
        /// A state that is not a StoryBoardList makes the cast produce null, and that null is
        /// stored on both the form and the model.
        /// </summary>
        public void SaveStoryBoardState(IXmlSerializable state)
        {
            this.StoryBoardItems = state as StoryBoardList;
            this.model.StoryboardData = this.StoryBoardItems;
        }

        /// <summary>
        /// Returns null for an unknown view name; the caller owns the returned image.
        /// </summary>
        public Image GetViewThumbnail(string viewName, bool transparentBg = false)
        {
            var app = this.FindViewByKey(viewName);
            return app?.GetThumbnail(transparentBg);
        }

        public void SetViewPosition(string viewName, string positionString)
        {
            var app = this.FindViewByKey(viewName);
            app?.SetPosition(new WindowPosition(positionString));
        }

        public string GetViewPosition(string viewName)
        {
            var app = this.FindViewByKey(viewName);
            // Returns null when the view is not found, otherwise the position's string form as
            // parsed by the WindowPosition string constructor.
            return app?.GetPosition().ToString();
        }

        /// <summary>
        /// Expects the string made by GetAppState: a PropertyBag keyed by view key, whose values
        /// are PropertyList strings holding the state and, optionally, the window position.
        /// </summary>
        public void SetAppState(string state)
        {
            var pg = new PropertyBag(state);
            
            // First pass: each open view whose view type appears as a key gets an empty state
            // string. ToList takes a snapshot of the open forms before any are changed.
            foreach (var v in this.OpenViews.ToList())
            {
                if (pg.ContainsKey(v.GetViewType()))
                {
                    v.SetViewStateString(string.Empty);
                }
            }

            // Then open as needed
            foreach (var kv in pg)
            {
                // Second pass: element 0 of each list is the state string and element 1, when
                // present, the window position; a one-element list is applied with no position.
                var pl = new PropertyList().FromString(kv.Value);

                if (pl.Count > 1)
                    this.ApplyViewState(kv.Key, pl[0], pl[1]);
                else
                    this.ApplyViewState(kv.Key, pl[0], string.Empty);
                
            }
        }

        /// <summary>
        /// Produces the string that SetAppState reads. Each item in viewStateItems is passed to
        /// Mark before the scan and to Delete after it.
        /// </summary>
        public string GetAppState(ViewStateItemList viewStateItems)
        {
            var pg = new PropertyBag();

            viewStateItems.ForEach(new Action<ViewStateItem>(this.Mark));

            foreach (var v in this.OpenViews)
            {
                // Items are found by view type, but entries are keyed by view key, so several open
                // views of one type share one item and each still gets its own entry.
                var vs = viewStateItems.Lookup(v.GetViewType());
                if (vs != null)
                    vs.Marked = true;
                // A view with no matching item is treated as checked with its Layout child
                // present, so its state and position are both captured.
                if (vs?.Checked ?? true)
                {
                    var pl = new PropertyList();
                    pl.Add(v.GetViewStateString(vs));

                    if (vs?.Children.MemberSpecified("Layout") ?? true)
                        pl.Add(v.GetPosition().ToString());

                    // A later view with the same key overwrites an earlier entry.
                    pg[v.GetViewKey()] = pl.ToString();
                }
            }

            viewStateItems.ForEach(new Action<ViewStateItem>(this.Delete));

            return pg.ToString();
        }

        /// <summary>
        /// Reads the position of the form returned by FindForm; when there is none, the new
        /// WindowPosition is returned unchanged.
        /// </summary>
        public WindowPosition GetPosition()
        {
            WindowPosition windowPosition = new WindowPosition();
            if (this.FindForm() is Form f)
                windowPosition.GetFrom(f);
            return windowPosition;
        }

        public void SetPosition(WindowPosition pos)
        {
            if (this.FindForm() is Form f)
                pos?.Apply(f);
        }

        public string GetViewKey()
        {
            return this.AppName;
        }

        public string GetViewDescription()
        {
            return "The QubeXL Workspace appllication.";
        }

        public string GetViewType()
        {
            return this.AppName;
        }

        /// <summary>
        /// The item argument is not used: the state is always the full bar, tree and dock layout,
        /// wrapped in a PropertyBag under the "Layout" key.
        /// </summary>
        public string GetViewStateString(ViewStateItem item)
        {
            var pg = new PropertyBag();
            var ms = new MemoryStream();

            this.SaveLayoutToStream(ms);

            // The stream is rewound after SaveLayoutToStream writes, so ReadToEnd reads the layout
            // from its start.
            ms.Position = 0;

            StreamReader sr = new StreamReader(ms);
            pg["Layout"] = sr.ReadToEnd();

            return pg.ToString();
        }


        /// <summary>
        /// A null or empty state does nothing, and the position is skipped too; SetAppState relies
        /// on this when it passes string.Empty.
        /// </summary>
        public void SetViewStateString(string state, WindowPosition pos = null)
        {
            if (state != null && state != string.Empty)
            {
                if (pos != null)
                {
                    this.SetPosition(pos);
                }

                var pg = new PropertyBag();
                pg.FromString(state);

                var ms = new MemoryStream();
                var sw = new StreamWriter(ms);

                // Writes the "Layout" text back into a memory stream and rewinds it, giving
                // RestoreLayoutFromStream the same text that GetViewStateString read.
                sw.Write(pg["Layout"]);
                sw.Flush();
                ms.Position = 0;

                try
                {
                    // Any error while restoring is caught and discarded, so a damaged state leaves
                    // whatever layout was restored up to the failure.
                    this.RestoreLayoutFromStream(ms);
                }
                catch {
                }
               
            }
        }

        #endregion
        #region Layouts

        /// <summary>
        /// Saves the layout to stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public void SaveLayoutToStream(Stream stream)
        {
            // Each component's layout is captured as a string under its own key, and the whole bag
            // is written as text to the caller's stream, which stays open for the caller.
            var pg = new PropertyBag();

            pg["BarManager"] = CaptureToString(this.SaveGridLayout);
            pg["TreeList"] = CaptureToString(this.SaveTreeLayout);
            pg["DockManager"] = CaptureToString(this.SaveDockLayout);

            StreamWriter sw = new StreamWriter(stream);
            sw.Write(pg.ToString());
            sw.Flush();
        }

        /// <summary>
        /// Restores the layout from stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public void RestoreLayoutFromStream(Stream stream)
        {
            // Reads the stream from its current position to the end, so the caller rewinds it
            // first, as SetViewStateString does.
            StreamReader sr = new StreamReader(stream);
            var fileString = sr.ReadToEnd();

            var pg = new PropertyBag();
            pg.FromString(fileString);

            // Layouts are restored in the order bars, tree, dock; an exception from any one stops
            // the later ones.
            this.ribbonControl.Manager.RestoreLayoutFromStream(CreateStreamFromString(pg["BarManager"]));
            this.treeList.RestoreLayoutFromStream(CreateStreamFromString(pg["TreeList"]));
            this.dockManager.RestoreLayoutFromStream(CreateStreamFromString(pg["DockManager"]));

            // Runs after the dock layout is restored, so the menu check marks follow the panels'
            // restored state.
            this.UpdateDockMenuChecks();
        }

        #endregion
        #region Thumbnails

        /// <summary>
        /// Gets the thumbnail.
        /// </summary>
        /// <param name="useTransparentBg">if set to <c>true</c> [use transparent bg].</param>
        /// <returns></returns>
        public Image GetThumbnail(bool useTransparentBg)
        {
            // Draws the form at its full current size; useTransparentBg is not used here, and the
            // caller owns the bitmap.
            var bm = new Bitmap(this.Width, this.Height);
            
            this.DrawToBitmap(bm, new System.Drawing.Rectangle(0,0, this.Width, this.Height));

            return bm;
        }

        /// <summary>
        /// Gets a thumbnail of the screen with all open views drawn at their positions.
        /// </summary>
        /// <returns></returns>
        public Image GetAppThumbnail() {
            // The canvas is the size of the screen holding this form, and each view's thumbnail is
            // drawn unscaled at its saved position.
            var rect = Screen.FromControl(this).Bounds;

            var bm = new Bitmap(rect.Width, rect.Height);
            using (var g = Graphics.FromImage(bm)) {

                foreach (var view in this.OpenViews) {
                    var thumb = view.GetThumbnail(true);
                    var pos = view.GetPosition();
                    // Left and Top are multiplied by the screen size, so they are read as
                    // fractions of it: Left 0.5 on a 1920-pixel-wide screen draws at x = 960.
                    g.DrawImageUnscaled(thumb, (int)(pos.Left * rect.Width), (int)(pos.Top * rect.Height));
                    // Each view's thumbnail is disposed after drawing; only the combined bitmap is
                    // returned.
                    thumb?.Dispose();
                }
            }

            return bm;
        }
        #endregion
        

        /// <summary>
        /// Only one log form exists at a time: an open one is activated. A new one shows the
        /// buffer's contents when opened, and ClearLogForm runs when it closes.
        /// </summary>
        private void OnShowOdataLogClick(object sender, ItemClickEventArgs e)
        {
            if (ODataLogForm != null)
            {
                ODataLogForm.Activate();
                return;
            }

            ODataLogForm = new frmOdataLog();
            ODataLogForm.HtmlText = LogBuffer.ToString();
            ODataLogForm.Show(this);
            ODataLogForm.FormClosing += ClearLogForm;
        }

        private async void OnStartServerClick(object sender, ItemClickEventArgs e)
        {
            // A new service process is started only when none exists or the previous one has
            // exited, so repeated clicks while it runs do nothing.
            if (this.ExternalProcess == null || ExternalProcess.HasExited) {
                try {
                    if (string.IsNullOrWhiteSpace(model.Name)) {
                        MessageBox.Show("You must specify a model name.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(model.FileName)) {
                        MessageBox.Show("You must save the model before proceeding.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // The service is started with model.FileName, so the model is saved first and
                    // the process reads the current content rather than the last saved copy. It is
                    // saved off this thread, as the Save button does: the save's licence check waits
                    // for a login whose continuation would need this thread.
                    await model.SaveFileAsync();

                    // The log is reset so the log form shows only this run's output.
                    LogBuffer.Clear();
                    LogBuffer.Append("Starting OData Service, please wait!<br><br>");
                    
                    Uri url;
                    var instance = OdataBasePathItem.EditValue?.ToString() ?? string.Empty;
                    var basePath = "http://localhost:8002";

                    // A non-empty path must start with "/" and contain no double quote, since it
                    // is placed inside a quoted argument; "/Chicago/" passes and "Chicago" is
                    // rejected. An empty path is allowed and omits --virtualpath.
                    if (!string.IsNullOrWhiteSpace(instance) && (!instance.StartsWith("/") || instance.Contains("\"")))
                    {
                        MessageBox.Show("The virtual path specified is not valid. It should start and end with a '/' such as '/Chicago/'", "Invalid Path", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // Any process object left by an earlier run that has exited is disposed before
                    // it is replaced.
                    this.ExternalProcess?.Dispose();
                    this.ExternalProcess = new Process();
                    // The service executable is located relative to this assembly's folder, in a
                    // sibling OData folder.
                    this.ExternalProcess.StartInfo.FileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(new Uri(GetType().Assembly.CodeBase).LocalPath),
                        @"..\OData",
                        @"QubeXL.OData.exe");
                    // The model file path is quoted so paths with spaces reach the service as a
                    // single argument.
                    this.ExternalProcess.StartInfo.Arguments = $@"-s ""{model.FileName}""";
                    if (string.IsNullOrEmpty(basePath))
                    {
                        basePath = @"http://localhost:8002";
                    }

                    // The displayed URL leaves out the port when it is the scheme default and
                    // includes it otherwise. With an empty virtual path and a model named Sales,
                    // it ends in "/odata/Sales", taken from PathAndQuery "/" followed by "odata/".
                    url = new Uri(basePath);
                    if (url.IsDefaultPort)
                    {
                        ColorItem.EditValue = $"{url.Scheme}://{url.Host}{instance}{url.PathAndQuery}odata/{model.Name}";
                    }
                    else
                    {
                        ColorItem.EditValue = $"{url.Scheme}://{url.Host}:{url.Port.ToString()}{instance}{url.PathAndQuery}odata/{model.Name}";
                    }
                    this.ExternalProcess.StartInfo.Arguments += $@" --url ""{basePath}""";
                    // Redirecting output requires UseShellExecute to be false, and CreateNoWindow
                    // keeps the service without a console window.
                    this.ExternalProcess.StartInfo.UseShellExecute = false;
                    this.ExternalProcess.StartInfo.RedirectStandardOutput = true;
                    this.ExternalProcess.StartInfo.RedirectStandardError = true;
                    this.ExternalProcess.StartInfo.CreateNoWindow = true;
                    if (!string.IsNullOrWhiteSpace(instance))
                    {
                        this.ExternalProcess.StartInfo.Arguments += $@" --virtualpath ""{ instance }""";
                    }
                    // EnableRaisingEvents is needed for Exited to fire, and OnProcessExited
                    // handles the service ending by itself.
                    this.ExternalProcess.EnableRaisingEvents = true;
                    this.ExternalProcess.Exited += OnProcessExited;
                    this.ExternalProcess.OutputDataReceived += AppendOutputLine;
                    this.ExternalProcess.ErrorDataReceived += AppendErrorLine;

                    // BeginOutputReadLine and BeginErrorReadLine are valid only after Start; from
                    // then on each output or error line goes to AppendOutputLine or
                    // AppendErrorLine.
                    this.ExternalProcess.Start();
                    this.ExternalProcess.BeginOutputReadLine();
                    this.ExternalProcess.BeginErrorReadLine();
                    // While the service runs, the start button is disabled and the clear button
                    // enabled.
                    this.RunButton.Enabled = false;
                    this.ClearOdataButton.Enabled = true;
                }
                catch (Exception exception) {
                    // Any failure during saving, validation-free setup or start lands here; the
                    // buttons are reset and the process reference dropped, so the next click can
                    // try again.
                    MessageBox.Show(FormatExceptionMessages(exception) ?? string.Empty, "Error Starting OData", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.RunButton.Enabled = true;
                    this.ClearOdataButton.Enabled = true;
                    this.ExternalProcess = null;
                }
            }
        }

        private void OnStopServerClick(object sender, ItemClickEventArgs e)
        {
            // Acts only on a running process; an exited or missing one is ignored.
            if (this.ExternalProcess != null && !ExternalProcess.HasExited) {
                try {
                    // Kill ends the service without a shutdown request, and the process object is
                    // then disposed and forgotten so a new one can be started.
                    this.ExternalProcess.Kill();
                    this.ExternalProcess.Dispose();
                    this.ExternalProcess = null;
                    this.RunButton.Enabled = true;
                    this.ClearOdataButton.Enabled = false;
                }
                catch (Exception exception) {
                    // When stopping fails, the process reference is kept and both buttons are
                    // enabled, so the user can try to stop it again.
                    MessageBox.Show(FormatExceptionMessages(exception) ?? string.Empty, "Error Stopping OData", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.RunButton.Enabled = true;
                    this.ClearOdataButton.Enabled = true;
                }
            }
        }
    }
}
