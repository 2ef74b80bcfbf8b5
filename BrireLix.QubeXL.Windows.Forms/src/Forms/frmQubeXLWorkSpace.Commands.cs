/*
 * Backs the main workspace window's commands and its model tree, which is filled on demand:
 * FillTreeCellValue supplies each cell's text or flag from the node object, and the data column
 * returns the node object itself. The SelectedItem helpers read that object back, and most command
 * handlers start from it. Auxiliary windows (search, dependencies, table row sets, scratchpad,
 * errors) are created once and then reactivated, and each is wired back to navigation handlers on
 * this form. Logging and result callbacks may arrive off the UI thread, so they are marshalled
 * through CaptureToString before touching controls.
 */
using DevExpress.Utils.Extensions;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using BrireLix.QubeXL.Objects;
using StringComparer = System.StringComparer;
using BrireLix.QubeXL.Windows.Forms.Properties;
using BrireLix.QubeXL.Windows.Forms.Scripting;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;


namespace BrireLix.QubeXL.Windows.Forms.Forms
{
    public partial class frmQubeXLWorkSpace : RibbonForm, IUIUpdate, BrireLix.Spatial.StoryBoard.IStoryBoard, BrireLix.Spatial.VU.IViewState
    {
        #region Form events

        /// <summary>
        /// Virtual-tree callback that computes each cell on request. Every branch leaves CellData
        /// unset for node types it does not list. Within a column the type checks run in order and
        /// the first match wins, so a node that matches several types gets the earlier label.
        /// </summary>
        private void FillTreeCellValue(object sender, VirtualTreeGetCellValueInfo e)
        {
            // The data column carries the node object itself; SelectedItem, SelectItem and the
            // parent lookups read it back through GetValue(dataColumn).
            if (e.Column == this.dataColumn)
            {
                e.CellData = e.Node;
                return;
            }

            if (e.Column == this.NameColumn)
            {
                // o is needed because KeyValuePair is a struct and must be unboxed from the node
                // object before its Key and Value can be read.
                object o;

                if (e.Node is Model)
                    e.CellData = (e.Node as Model).FileName;

                else if (e.Node is BrireLix.QubeXL.Objects.Annotations)
                    e.CellData = "Annotations";

                else if (e.Node is List<QubeXLObject>)
                    e.CellData = "Items";

                else if (e.Node is ObjectCollection)
                    e.CellData = "All";

                else if (e.Node is QubeXLObject.TableCollection)
                    e.CellData = "Tables";

                else if (e.Node is QubeXLObject.DashboardCollection)
                    e.CellData = "Dashboards";

                else if (e.Node is ArrayStringDictionary<Formula>)
                    e.CellData = "Formulas";

                else if (e.Node is ArrayStringDictionary<ALModel>)
                    e.CellData = "Models";

                else if (e.Node is QubeXLObject)
                    e.CellData = (e.Node as QubeXLObject).Name;

                else if (e.Node is BrireLix.QubeXL.Objects.Table)
                    e.CellData = (e.Node as BrireLix.QubeXL.Objects.Table).Name;

                else if (e.Node is BrireLix.QubeXL.Objects.Dashboard)
                    e.CellData = (e.Node as BrireLix.QubeXL.Objects.Dashboard).Name;

                else if (e.Node is BrireLix.QubeXL.Objects.Formula)
                    e.CellData = (e.Node as BrireLix.QubeXL.Objects.Formula).Name;

                else if (e.Node is ALModel)
                    e.CellData = (e.Node as ALModel).Name;

                else if ((o = e.Node) is KeyValuePair<string, string>)
                {
                    // A pair with key "a" and value "b" is shown as "a -> b".
                    var pair = (KeyValuePair<string, string>)o;
                    e.CellData = pair.Key + " -> " + pair.Value;
                }

                else if (e.Node is ArrayStringDictionary<Column>)
                    e.CellData = "Columns";

                else if (e.Node is Column)
                    e.CellData = (e.Node as Column).Name + " [" + (e.Node as Column).TypeName + "]";
            }

            // Model nodes show their display name here, a few object types show their description,
            // and every grouping collection shows an empty string.
            if (e.Column == this.ColorColumn)
            {
                if (e.Node is Model)
                    e.CellData = (e.Node as Model).DisplayName;

                else if (e.Node is Annotations)
                    e.CellData = string.Empty;

                else if (e.Node is List<QubeXLObject>)
                    e.CellData = string.Empty;

                else if (e.Node is ObjectCollection)
                    e.CellData = string.Empty;

                else if (e.Node is QubeXLObject.TableCollection)
                    e.CellData = string.Empty;

                else if (e.Node is QubeXLObject.DashboardCollection)
                    e.CellData = string.Empty;

                else if (e.Node is ArrayStringDictionary<Formula>)
                    e.CellData = string.Empty;

                else if (e.Node is ArrayStringDictionary<ALModel>)
                    e.CellData = string.Empty;

                else if (e.Node is QubeXLObject)
                    e.CellData = (e.Node as QubeXLObject).Description;

                else if (e.Node is BrireLix.QubeXL.Objects.Table)
                    e.CellData = (e.Node as BrireLix.QubeXL.Objects.Table).Description;

                else if (e.Node is BrireLix.QubeXL.Objects.Dashboard)
                    e.CellData = string.Empty;

                else if (e.Node is BrireLix.QubeXL.Objects.Formula)
                    e.CellData = string.Empty;

                else if (e.Node is ALModel)
                    e.CellData = string.Empty;

                else if ((object)e.Node is KeyValuePair<string, string>)
                {
                    e.CellData = string.Empty;
                }

                else if (e.Node is ArrayStringDictionary<Column>)
                    e.CellData = string.Empty;

                else if (e.Node is Column)
                    e.CellData = (e.Node as Column).Description;

                return;
            }

            if (e.Column == this.LineColumn)
            {
                // True when the item's script has any non-whitespace code; non-dependency nodes
                // get no value.
                var dep = e.Node as IDependencyItem;
                if (dep != null) e.CellData = !string.IsNullOrWhiteSpace(dep.Script.Code);

                return;
            }

            // Table and Dashboard are tested before the general QubeXLObject branch, so those two
            // get their own labels if they also match the general type.
            if (e.Column == this.ScriptTypeColumn)
            {
                if (e.Node is BrireLix.QubeXL.Objects.Table)
                    e.CellData = "Table";

                else if (e.Node is BrireLix.QubeXL.Objects.Dashboard)
                    e.CellData = "Visualization";

                else if (e.Node is QubeXLObject)
                    e.CellData = "Data Element";

                else if (e.Node is BrireLix.QubeXL.Objects.Column)
                    e.CellData = "Data Column";

                else if (e.Node is BrireLix.QubeXL.Objects.Formula)
                    e.CellData = "Data Formula";

                else if (e.Node is BrireLix.QubeXL.Objects.ALModel)
                    e.CellData = "Analytical Model";

                return;
            }

            if (e.Column == this.ScriptNameColumn)
            {
                var dep = e.Node as IDependencyItem;
                if (dep != null) e.CellData = dep.ReadOnly;

                return;
            }

            if (e.Column == this.ValueColumn)
            {
                var dep = e.Node as IDependencyItem;
                if (dep != null) e.CellData = dep.Index;

                return;
            }

            if (e.Column == this.FormulaColumn)
            {
                var dep = e.Node as IDependencyItem;
                if (dep != null) e.CellData = dep.Changed;

                return;
            }

            // Dependency items show their full parent name. An ALModel that is not a dependency
            // item shows its parent's FullName() followed by its own name in square brackets.
            if (e.Column == this.UnitsColumn)
            {
                var dep = e.Node as IDependencyItem;
                if (dep != null) e.CellData = dep.FullParentName;
                else
                {
                    var alModel = e.Node as ALModel;
                    if (alModel != null) e.CellData = alModel.Parent.FullName() + "[" + alModel.Name + "]";
                }

                return;
            }
        }

        /// <summary>
        /// Asks before discarding unsaved changes, and nothing happens if the user declines.
        /// Otherwise the chosen path is handed to LoadFileAsync; cancelling the dialog loads
        /// nothing.
        /// </summary>
        private void OpenFileFromDialog(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (!ConfirmDiscardChanges())
                return;

            using (var openFileDialog = new OpenFileDialog()
            {
                Title = "Select a QubeXL Model",
                DefaultExt = Model.QubeXLCompressedFileExtension,
                Filter = model.FilenameFilter
            })
            {
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    LoadFileAsync(openFileDialog.FileName);
                }
            }
        }

        /// <summary>
        /// A clean model returns true without prompting. For a dirty model only Yes continues; No
        /// and Cancel both return false.
        /// </summary>
        private bool ConfirmDiscardChanges()
        {
            return !model.Dirty || MessageBox.Show("The current model has unsaved changes. Do you wish to continue?", "QubeXL",
                MessageBoxButtons.YesNoCancel) == DialogResult.Yes;
        }

        /// <summary>
        /// The flag is inverted before it is passed on, so the search form receives a
        /// case-sensitivity value rather than an insensitivity value.
        /// </summary>
        public void DoSearch(string text, bool caseInssensitive, bool useRegexp = false)
        {
            EnsureSearchForm();
            SearchForm.Search(text, !caseInssensitive, useRegexp);
        }

        /// <summary>
        /// Keeps a single search window: the first call creates it, binds it to the model, routes
        /// its close and navigation events back here and shows it owned by this form. Later calls
        /// only activate the existing one.
        /// </summary>
        private void EnsureSearchForm()
        {
            if (SearchForm == null)
            {
                SearchForm = new frmSearch();
                SearchForm.Model = Model;
                SearchForm.FormClosed += new FormClosedEventHandler(ClearSearchForm);
                SearchForm.ItemNavigate += new EventHandler<IDependencyItem>(ShowSearchResults);
                SearchForm.Show(this);
                return;
            }

            SearchForm.Activate();
        }

        private void OpenSearch(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            EnsureSearchForm();
        }

        /// <summary>
        /// Only items and panels accepted by the IsToggleable filters change; all others keep their
        /// current Enabled state.
        /// </summary>
        private void SetBarsEnabled(bool enabled)
        {
            foreach (BarItem item in ribbonControl.Items.Cast<BarItem>().Where(IsToggleableBarItem).ToArray())
                item.Enabled = enabled;

            foreach (DockPanel panel in dockManager.Panels.Where(IsToggleablePanel))
                panel.Enabled = enabled;
        }

        /// <summary>
        /// Log entries from LastSelectedIndex + 1 up to LogCount − 1 are appended to the memo, and
        /// the index then advances so the next call adds only newer entries. For example, with
        /// LastSelectedIndex 4 and LogCount 7, entries 5 and 6 are appended and LastSelectedIndex
        /// becomes 6.
        /// </summary>
        private void AppendNewLogLines(object sender, EventArgs e)
        {
            AppendLogLine(model.LastLogLine(), -1);
            int count = model.LogCount;
            for (int i = LastSelectedIndex + 1; i < count; i++)
                NotesMemo.Text += model.GetLogEntry(i) + Environment.NewLine;
            LastSelectedIndex = count - 1;
        }

        private void CancelCalculation(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            model.CancelCalculation();
        }

        /// <summary>
        /// Reads the dependency item from the focused node's data column; a missing focus or a
        /// non-dependency node ends in the prompt instead.
        /// </summary>
        private void ShowSelectedDependencies(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (treeList.FocusedNode != null)
            {
                var item = treeList.FocusedNode.GetValue(this.dataColumn) as IDependencyItem;
                if (item != null)
                {
                    this.ShowDependencies(item);
                    return;
                }
            }
            MessageBox.Show("Please select an object to run this dependency report.");
        }

        private void ShowDependencies(IDependencyItem item)
        {
            // The final argument is false here and true for dependents. That flag chooses the
            // direction of the report, and each direction wires a different navigation handler.
            var f = new frmDependencies(model, item, false);
            f.SetSelectItemHandler(new Action<object>(this.SelectItem));
            f.ItemNavigate += new EventHandler<Pair<IDependencyItem, DisplayType>>(ShowDependencyItem);
            f.Show(this);
        }

        /// <summary>
        /// Opens an empty dependency view (no starting item, flag true) whose navigation goes to
        /// ShowDependencyItemSource.
        /// </summary>
        private void NewDependencyView(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var f = new frmDependencies(model, null, true);
            f.SetSelectItemHandler(new Action<object>(this.SelectItem));
            f.ItemNavigate += new EventHandler<Pair<IDependencyItem, DisplayType>>(ShowDependencyItemSource);
            f.Show(this);
        }

        private void ShowSelectedDependents(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (treeList.FocusedNode != null)
            {
                var item = treeList.FocusedNode.GetValue(this.dataColumn) as IDependencyItem;
                if (item != null)
                {
                    this.ShowDependents(item);
                    return;
                }
            }
            MessageBox.Show("Please select an object to run this dependency report.");
        }

        private void ShowDependents(IDependencyItem item)
        {
            var f = new frmDependencies(model, item, true);
            f.SetSelectItemHandler(new Action<object>(this.SelectItem));
            f.ItemNavigate += new EventHandler<Pair<IDependencyItem, DisplayType>>(ShowDependencyItemDetails);
            f.Show(this);
        }

        /// <summary>
        /// The depth is stored in and read from FontSizeItem's edit value, converted to an int on
        /// each read, so a non-numeric edit value makes the getter throw.
        /// </summary>
        public int TreeDepth
        {
            get
            {
                return Convert.ToInt32(this.FontSizeItem.EditValue);
            }
            set
            {
                this.FontSizeItem.EditValue = value;
            }
        }

        /// <summary>
        /// Collapsing first makes the result independent of the previous expansion state: the tree
        /// ends with exactly TreeDepth levels open.
        /// </summary>
        private void CollapseTree(object sender, EventArgs e)
        {
            treeList.CollapseAll();
            treeList.ExpandToLevel(this.TreeDepth);
        }

        /// <summary>
        /// Any conversion failure is swallowed and leaves the previous numBackups value in place.
        /// </summary>
        private void SaveBackupCount(object sender, EventArgs e)
        {
            try
            {
                int val = Convert.ToInt32(this.NumBackupsItem.EditValue);
                model.numBackups = val;
            }
            catch
            { }
        }

        #endregion

        #region Grid Events

        /// <summary>
        /// Unlike the generic overload, this reads FocusedNode without a null check and returns the
        /// raw node object.
        /// </summary>
        public object SelectedItem()
        {
            return treeList.FocusedNode.GetValue(this.dataColumn);
        }

        public T SelectedItem<T>() where T : class
        {
            if (treeList.FocusedNode != null)
                return treeList.FocusedNode.GetValue(this.dataColumn) as T;

            return default(T);
        }

        /// <summary>
        /// Matches the target in one of four ways: the same reference; QubeXLObject equality; for a
        /// Model, a root node whose model file name matches, ignoring case; or, for a
        /// DictionaryEntry, a string pair whose Value equals the entry's Key and whose Key equals
        /// the entry's Value. The first matching node is focused, scrolled into view and selected,
        /// and nothing changes when no node matches.
        /// </summary>
        public void SelectItem(object item)
        {
            this.treeList.ExpandAll();

            var node = treeList.NodesIterator.All.Where(e =>
            {
                object o;
                if (e.GetValue(this.dataColumn) == item)
                    return true;
                else if (e.GetValue(this.dataColumn) is QubeXLObject && item is QubeXLObject &&
                    item.Equals(e.GetValue(this.dataColumn)))
                    return true;
                else if (item is Model && e.ParentNode == null)
                {
                    var m = item as Model;
                    var myNode = e.GetValue(this.dataColumn);
                    var myNodeM = myNode as Model;
                    if (myNodeM != null && StringComparer.InvariantCultureIgnoreCase.Equals(myNodeM.FileName, m.FileName))
                        return true;
                }
                else if ((o = e.GetValue(this.dataColumn)) is KeyValuePair<string, string>)
                {
                    var myItem = (KeyValuePair<string, string>)o;
                    var p = item as System.Collections.DictionaryEntry?;
                    if (p != null &&
                        StringComparer.InvariantCultureIgnoreCase.Equals(myItem.Value, p.Value.Key as string) &&
                        StringComparer.InvariantCultureIgnoreCase.Equals(myItem.Key, p.Value.Value as string))
                        return true;
                }
                return false;
            }).FirstOrDefault();

            if (node != null)
            {
                this.treeList.FocusedNode = node;
                treeList.MakeNodeVisible(node);
                treeList.SelectNode(node);
            }
        }

        /// <summary>
        /// Returns null when nothing is focused, the focused node is a root, or the parent's object
        /// is not a T.
        /// </summary>
        public T SelectedItemParent<T>() where T : class
        {
            if (treeList.FocusedNode != null && treeList.FocusedNode.ParentNode != null)
                return treeList.FocusedNode.ParentNode.GetValue(this.dataColumn) as T;

            return default(T);
        }

        /// <summary>
        /// Same as SelectedItemParent but two levels up, so it needs both a parent and a
        /// grandparent.
        /// </summary>
        public T SelectedItemParentsParent<T>() where T : class
        {
            if (treeList.FocusedNode != null && treeList.FocusedNode.ParentNode != null && treeList.FocusedNode.ParentNode.ParentNode != null)
                return treeList.FocusedNode.ParentNode.ParentNode.GetValue(this.dataColumn) as T;

            return default(T);
        }

        /// <summary>
        /// Looks for a table at the focused node, then its parent, then its grandparent. For
        /// example, a focused column under a "Columns" group under a table finds the table at the
        /// grandparent. The focused column, if any, is passed on so that column is shown.
        /// </summary>
        private void OpenSelectedTable(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Table myTable = this.SelectedItem<Table>();
            if (myTable == null)
            {
                myTable = this.SelectedItemParent<Table>();
                if (myTable == null)
                {
                    myTable = this.SelectedItemParentsParent<Table>();
                    if (myTable == null)
                    {
                        MessageBox.Show("Please select a table to edit first.");
                        return;
                    }
                }
            }

            OpenTableRowSet(myTable, this.SelectedItem<Column>(), null);

        }

        /// <summary>
        /// Reuses an open row-set window whose Table is the same reference, restoring it if
        /// minimized, and otherwise creates one wired to the show, precedents and dependents
        /// handlers. The wait form opened at the start is hidden in the finally block on every
        /// path, including the early return. Any exception is reported and null is returned.
        /// </summary>
        private frmTableRowSet OpenTableRowSet(Table table, Column myColumn, BrireLix.Spatial.VU.WindowPosition f)
        {
            try
            {
                this.ShowWaitCaption(this, "Retrieving rows for " + table.Name);

                foreach (Form z in Application.OpenForms)
                {
                    frmTableRowSet y = z as frmTableRowSet;
                    if (y != null && y.Table == table)
                    {
                        if (y.IsFormMinimized())
                            y.WindowState = FormWindowState.Normal;
                        y.Activate();

                        if (myColumn != null)
                            y.ShowColumn(myColumn.Name, f);

                        return y;
                    }
                }

                // The new window receives the position through its constructor, which is why its
                // ShowColumn call below passes null instead of f.
                var g = new frmTableRowSet(f);
                g.Table = table;
                g.ShowRequested += new EventHandler<Tuple<object, DisplayType, int>>(ShowTaggedItem);
                g.PrecedentsRequested += new EventHandler<object>(ShowDependencyItemFromObject);
                g.DependentsRequested += new EventHandler<object>(ShowDependencyItemFromValue);
                g.Show(this);

                if (myColumn != null)
                    g.ShowColumn(myColumn.Name, null);

                return g;
            }
            catch (Exception e)
            {
                MessageBox.Show(FormatExceptionMessages(e), "QubeXL", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                this.HideWaitForm(this, EventArgs.Empty);
            }
            return null;
        }

        /// <summary>
        /// Single-instance like the other tools: an existing scratchpad is activated, otherwise a
        /// new one is bound to the model and shown.
        /// </summary>
        private void OpenScratchpad(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            foreach (Form z in Application.OpenForms)
            {
                frmScratchpad y = z as frmScratchpad;
                if (y != null)
                {
                    y.Activate();
                    return;
                }
            }

            var f = new frmScratchpad();
            f.Model = model;
            f.Show(this);
        }

        /// <summary>
        /// A prompt is shown only when the model has objects or annotations and is dirty; declining
        /// leaves everything as it was. The clean or empty path also clears both script editors. In
        /// every case the side editor's ReadOnly is synced to the model afterwards.
        /// </summary>
        private void ClearWorkspace(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if ((model.Objects.Count() > 0 || model.Annotations.Count > 0) && model.Dirty)
            {
                if (ConfirmDiscardChanges())
                {
                    model.Clear();
                    treeList.RefreshDataSource();
                    GenerateDiagram(DiagramControl.Diagram);
                }
            }
            else
            {
                model.Clear();
                treeList.RefreshDataSource();

                this.SideScriptEditor.Text = string.Empty;
                this.MainScriptEditor.Text = string.Empty;
            }

            SideScriptEditor.ReadOnly = model.ReadOnly;
        }

        private void RefreshTree(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            treeList.RefreshDataSource();
        }

        /// <summary>
        /// The setting is saved first and then applied again to both editors so their colouring
        /// follows the new choice.
        /// </summary>
        private void SaveDarkModeSetting(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Settings.Default.UseDarkModeInScript = this.DarkModeInScriptItem.Checked;
            Settings.Default.Save();

            // Update colorings of text boxes
            ScriptEditHelpers.SetDarkMode(this.SideScriptEditor);
            ScriptEditHelpers.SetDarkMode(this.MainScriptEditor);
        }

        private void RunSelectedScript(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The selection is run only when it is non-empty and LogPanel has focus; in every
            // other case the whole editor text is run.
            string script = this.MainScriptEditor.Selection.SelectedText;
            if (script.Length == 0 || !this.LogPanel.Focused)
                script = this.MainScriptEditor.Text;

            RunScript(script);
        }

        private void OpenWorkspaceFolder(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // A missing folder does nothing. The path is wrapped in quotes so a folder
                // containing spaces reaches Explorer as one argument.
                if (Directory.Exists(model.FileFolder))
                    System.Diagnostics.Process.Start("explorer.exe", "\"" + model.FileFolder + "\"");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to open up the local storage. Error: " + FormatExceptionMessages(ex));
            }

        }

        #endregion

        #region VU Event Handlers

        private void RefreshDiagram()
        {
            treeList.RefreshDataSource();
            GenerateDiagram(DiagramControl.Diagram);
        }

        /// <summary>
        /// From a worker thread the action runs on the UI thread through Invoke, which blocks until
        /// it finishes; on the UI thread it runs directly.
        /// </summary>
        private void CaptureToString(Action action)
        {
            if (InvokeRequired)
            {
                this.Invoke(action);
                return;
            }

            action();
        }

        /// <summary>
        /// The lock serializes concurrent callers, so result sets are applied one at a time.
        /// </summary>
        public void LogResults(object res)
        {
            lock (this)
            {
                CaptureToString(() => ApplyRowSet(res));
            }
        }

        /// <summary>
        /// Forwards progress text to the wait form's description line.
        /// </summary>
        public void LogProgress(string text)
        {
            SplashManager.SetWaitFormDescription(text);
        }

        /// <summary>
        /// Routed through CaptureToString so the caption update is made on the UI thread.
        /// </summary>
        private void AppendLogLine(string text, int type)
        {
            CaptureToString(() => UpdateCaption(text, type));
        }

        #endregion

        #region Diagnostics Panel

        private void UpdateDockMenuChecks()
        {
            // Each menu check mirrors one dock panel: it is checked unless that panel's visibility
            // is Hidden.
            this.ShowLineNumbersItem.Checked = !(this.DiagramPanel.Visibility == DockVisibility.Hidden);
            this.HighlightItem.Checked = !(this.ScriptPanel.Visibility == DockVisibility.Hidden);
            this.AutoCompleteItem.Checked = !(this.GridPanel.Visibility == DockVisibility.Hidden);
            this.WordWrapItem.Checked = !(this.LogPanel.Visibility == DockVisibility.Hidden);
            this.WrapLinesItem.Checked = !(this.EditorPanel.Visibility == DockVisibility.Hidden);
            this.DarkSkinItem.Checked = !(this.TreePanel.Visibility == DockVisibility.Hidden);
        }

        #endregion

        #region Error

        /// <summary>
        /// Clearing the reference makes the next ShowErrorList build a fresh form.
        /// </summary>
        private void CloseErrorForm()
        {
            if (ErrorsForm != null)
            {
                ErrorsForm.Close();
                ErrorsForm = null;
            }
        }

        private void ShowErrorListFromButton(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ShowErrorList();
        }

        private void ShowErrorListFromMenu(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ShowErrorList();
        }

        /// <summary>
        /// Keeps a single error window. The error list is assigned only when the form is created,
        /// so activating an existing form leaves its contents as they were. Its close, click and
        /// navigation events route back to this form.
        /// </summary>
        private void ShowErrorList()
        {
            try
            {
                if (ErrorsForm == null)
                {
                    ErrorsForm = new frmErrors();
                    ErrorsForm.FormClosed += new FormClosedEventHandler(ClearErrorsForm);
                    ErrorsForm.ErrorClicked += new EventHandler<Model.ErrorInstance>(ShowErrorInstance);
                    ErrorsForm.Errors = model.Errors;
                    ErrorsForm.ItemNavigate += new EventHandler<Pair<IDependencyItem, DisplayType>>(ShowErrorGroupItem);
                    ErrorsForm.Show(this);
                }
                else
                {
                    ErrorsForm.Activate();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Failed to show log.  Error: " + FormatExceptionMessages(e));
            }
        }

        #endregion

    }
}
