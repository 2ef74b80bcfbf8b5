/*
 * Fills the form's detail dock panel with an editor that matches the value of the selected tree
 * node, and draws the model's object hierarchy as a diagram. It also runs the recent-files menu,
 * the panel toggles, the license and About screens, the script function menu and history
 * navigation. ShowNode is the central step: it swaps the panel's single child control unless that
 * control reports it is busy, and the forward and back buttons call it directly for history
 * entries. Recent-file paths stored in application settings feed the recent menu, and the
 * customization menu reads the buttons' tags back. Script text from the side editor goes to the
 * model, and the function names the model returns become menu buttons that run those functions and
 * log the results.
 */
using DevExpress.Diagram.Core;
using DevExpress.Utils;
using DevExpress.XtraBars.Docking2010.Customization;
using DevExpress.XtraDiagram;
using DevExpress.XtraTreeList.Nodes;
using BrireLix.QubeXL.Objects;
using BrireLix.QubeXL.Windows.Forms.Controls;
using BrireLix.QubeXL.Windows.Forms.Forms.About;
using BrireLix.QubeXL.Windows.Forms.Properties;
using QubeXL.Objects;
using Column = BrireLix.QubeXL.Objects.Column;
using QubeXLObject = BrireLix.QubeXL.Objects.QubeXLObject;
using Table = BrireLix.QubeXL.Objects.Table;
using Formula = BrireLix.QubeXL.Objects.Formula;
using IDependencyItem = BrireLix.QubeXL.Objects.IDependencyItem;
using Annotations = BrireLix.QubeXL.Objects.Annotations;
using Model = BrireLix.QubeXL.Objects.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;

namespace BrireLix.QubeXL.Windows.Forms.Forms
{
    public partial class frmQubeXLWorkSpace : RibbonForm, IUIUpdate, BrireLix.Spatial.StoryBoard.IStoryBoard, BrireLix.Spatial.VU.IViewState
    {
        private void ShowNode(TreeListNode node, DisplayType displayType, string highlightText, Regex searchPattern, string calculationGroup)
        {
            // The wait cursor is set inside the try so the finally restores the default cursor on
            // every exit, including the early returns for a null node or a busy editor.
            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                if (node == null)
                {
                    return;
                }

                // The node's value in dataColumn decides which editor is built below, and it is
                // read before the old controls are disposed.
                object value = node.GetValue(dataColumn);
                DockPanel pnl = DiagramPanel;
                pnl.Text = ResourceStrings.fu(-550218373);
                // Only the first child of the container is checked, because each branch below adds
                // exactly one editor.
                if (pnl.ControlContainer.Controls.Count > 0)
                {
                    // A busy editor stops the switch with a message and stays in place, although
                    // the panel title set just above has already changed.
                    if (pnl.ControlContainer.Controls[0] is BusyCheckControl busyControl && busyControl.Isbusy)
                    {
                        System.Windows.Forms.MessageBox.Show(ResourceStrings.fu(-550223136), ResourceStrings.fu(-550223192), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }

                    // A table editor saves its layout here because it is disposed a few lines
                    // below.
                    if (pnl.ControlContainer.Controls[0] is ucTable previousTable)
                    {
                        previousTable.SaveLayout();
                    }
                }

                // The children are copied to an array before Clear so each one can be disposed
                // after it leaves the container; disposing a child while enumerating the live
                // collection would change that collection mid-loop.
                Control[] previousControls = pnl.ControlContainer.Controls.Cast<Control>().ToArray();
                pnl.ControlContainer.Controls.Clear();
                foreach (Control previousControl in previousControls)
                {
                    previousControl.Dispose();
                }
                // An annotation entry is recognised when the parent node holds an Annotations
                // object and the node itself holds a key/value pair. The branches run in order and
                // the first match wins, so this case is tested before the type checks.
                Annotations annotations = node.ParentNode?.GetValue(dataColumn) as Annotations;
                if (annotations != null && value is KeyValuePair<string, string> pair)
                {
                    pnl.Text = ResourceStrings.fu(-550223212);
                    // Editing is disabled only when the grandparent node holds an IDependencyItem
                    // whose ReadOnly is true. A missing grandparent or a value that is not a
                    // dependency item leaves the editor enabled through the ?? false default.
                    pnl.ControlContainer.Controls.Add(new ucAnnotation()
                    {
                        Annotations = annotations,
                        AnnotationName = pair.Key,
                        AnnotationValue = pair.Value,
                        Dock = DockStyle.Fill,
                        TreeNode = node,
                        Enabled = !((node.ParentNode?.ParentNode?.GetValue(dataColumn) as IDependencyItem)?.ReadOnly ?? false)
                    });
                }
                else if (value is Model theModel)
                {
                    pnl.Text = ResourceStrings.fu(-550222991) + theModel.Name;
                    pnl.ControlContainer.Controls.Add(new ucModel() { TheModel = theModel, Dock = DockStyle.Fill, TreeNode = node, DisplayType = displayType });
                }
                else if (value is QubeXLObject theObject)
                {
                    pnl.Text = ResourceStrings.fu(-550223013) + theObject.Name + ResourceStrings.fu(-550223028) + theObject.FullParentName;
                    pnl.ControlContainer.Controls.Add(new ucObject() { TheObject = theObject, Dock = DockStyle.Fill, TreeNode = node, DisplayType = displayType });
                }
                else if (value is Dashboard dashboard)
                {
                    pnl.Text = ResourceStrings.fu(-550223047) + dashboard.FullName();
                    pnl.ControlContainer.Controls.Add(new ucDashboard() { Dashboard = dashboard, Dock = DockStyle.Fill, TreeNode = node, DisplayType = displayType });
                }
                else if (value is Table table)
                {
                    pnl.Text = ResourceStrings.fu(-550223066) + table.FullName();
                    // Only the table editor receives calculationGroup; history navigation passes
                    // null for it.
                    ucTable tableControl = new ucTable() { Table = table, Dock = DockStyle.Fill, TreeNode = node, DisplayType = displayType, CalculationGroup = calculationGroup };
                    pnl.ControlContainer.Controls.Add(tableControl);
                }
                else if (value is Column column)
                {
                    // The column editor's test record index comes from node.Tag through
                    // Convert.ToInt32 and stays 0 when the tag is null; a tag that cannot be
                    // converted throws, and the catch below reports it.
                    int recordIndex = 0;
                    if (node.Tag != null)
                    {
                        recordIndex = Convert.ToInt32(node.Tag);
                    }

                    pnl.Text = ResourceStrings.fu(-550223089) + column.Name + ResourceStrings.fu(-550222857) + column.Parent?.FullName();
                    pnl.ControlContainer.Controls.Add(new ucColumnEdit() { Column = column, Dock = DockStyle.Fill, TreeNode = node, DisplayType = displayType, TestRecordIndex = recordIndex });
                }
                else if (value is Formula formula)
                {
                    pnl.Text = ResourceStrings.fu(-550222880) + formula.Name + ResourceStrings.fu(-550222857) + formula.Parent?.FullName();
                    pnl.ControlContainer.Controls.Add(new ucFormulaEdit() { Formula = formula, Dock = DockStyle.Fill, TreeNode = node, DisplayType = displayType });
                }
                else if (value is ALModel alModel)
                {
                    pnl.Text = ResourceStrings.fu(-550222897) + alModel.Name + ResourceStrings.fu(-550222857) + alModel.Parent?.FullName();
                    // This branch alone passes the SelectedItem method as a delegate, so the
                    // editor can ask for the current selection whenever it needs it.
                    pnl.ControlContainer.Controls.Add(new ucALModelEdit() { ALModel = alModel, Dock = DockStyle.Fill, TreeNode = node, DisplayType = displayType, GetSelectedObject = SelectedItem });
                }

                // Highlighting runs only when a highlight text or a search pattern is given, and
                // only if the new first child is a BusyCheckControl. A value that matched no
                // branch leaves the container empty, so highlighting is skipped.
                if (highlightText != null || searchPattern != null)
                {
                    if (pnl.ControlContainer.Controls.Count > 0)
                    {
                        if (pnl.ControlContainer.Controls[0] is BusyCheckControl highlightControl)
                        {
                            highlightControl.Highlight(highlightText, searchPattern);
                        }
                    }
                }

                // A hidden panel is made visible first because EnsurePanelHeight does nothing for
                // hidden panels.
                if (pnl.Visibility == DockVisibility.Hidden)
                {
                    pnl.Visibility = DockVisibility.Visible;
                }

                EnsurePanelHeight(pnl);
            }
            catch (System.Exception ex)
            {
                // The message includes the whole inner-exception chain joined by
                // FormatExceptionMessages.
                System.Windows.Forms.MessageBox.Show(ResourceStrings.fu(-550222923) + FormatExceptionMessages(ex));
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        private void OnColumnSelected(object sender, Column column)
        {
        }

        private void OnColumnChanged(object sender, Column column)
        {
        }

        /// <summary>
        /// Grows a visible panel that has a parent to at least one third of the parent's client
        /// height, using integer division. For example, with a parent 900 pixels high, a 200-pixel
        /// panel becomes 300 and a 400-pixel panel is left alone.
        /// </summary>
        private static void EnsurePanelHeight(DockPanel pnl)
        {
            if (pnl.Parent != null && pnl.Visibility != DockVisibility.Hidden)
            {
                if (pnl.ClientSize.Height < pnl.Parent.ClientSize.Height / 3)
                {
                    pnl.Height = pnl.Parent.ClientSize.Height / 3;
                }
            }
        }

        /// <summary>
        /// Removes any existing copy of the path before inserting it at the front, so each path
        /// appears once; for example, adding a to [b, a] gives [a, b]. The settings are saved at
        /// once.
        /// </summary>
        private void AddRecentFile(string fileName)
        {
            if (Settings.Default.MostRecentlyUsed.Contains(fileName))
            {
                Settings.Default.MostRecentlyUsed.Remove(fileName);
            }

            Settings.Default.MostRecentlyUsed.Insert(0, fileName);
            Settings.Default.Save();
        }

        /// <summary>
        /// Removes the path if present and saves the settings whether or not anything changed.
        /// </summary>
        private void RemoveRecentFile(string fileName)
        {
            if (Settings.Default.MostRecentlyUsed.Contains(fileName))
            {
                Settings.Default.MostRecentlyUsed.Remove(fileName);
            }

            Settings.Default.Save();
        }

        /// <summary>
        /// Rebuilds the recent-files menu from scratch in list order, so the most recent file comes
        /// first. Each button shows only the file name, with the full path in its tooltip title and
        /// in its Tag, which OnCustomizationMenuOpening reads back.
        /// </summary>
        private void RebuildRecentMenu(object sender, System.EventArgs e)
        {
            ScriptMenu.ClearLinks();
            foreach (string fileName in Settings.Default.MostRecentlyUsed)
            {
                BarButtonItem btn = new BarButtonItem(ScriptMenu.Manager, System.IO.Path.GetFileName(fileName));
                btn.Tag = fileName;
                btn.SuperTip = new SuperToolTip();
                btn.SuperTip.Items.AddTitle(fileName);
                ScriptMenu.AddItem(btn);
                btn.ItemClick += OpenRecentFile;
            }
        }

        /// <summary>
        /// Clears and redraws the diagram from the model's top-level objects between BeginUpdate
        /// and EndUpdate. EndUpdate sits in the finally, so a failure during shape creation or
        /// layout still ends the update. The Sugiyama layout then arranges the items left to right,
        /// and the view is fitted to them.
        /// </summary>
        public void GenerateDiagram(DiagramControl dgm)
        {
            try
            {
                dgm.BeginUpdate();
                dgm.Items.Clear();
                // Passing null as prev gives top-level objects no incoming connector.
                AddObjectShapes(dgm, null, model.Objects);
                dgm.ApplySugiyamaLayout(DevExpress.Diagram.Core.Direction.Right, null);
                dgm.FitToItems(dgm.Items);
            }
            catch (System.Exception e)
            {
                System.Windows.Forms.MessageBox.Show("UNEXPECTED ERROR\n\n" + FormatExceptionMessages(e));
            }
            finally
            {
                dgm.EndUpdate();
            }
        }

        /// <summary>
        /// Adds a shape for each object, then for each of its tables, and for each column only
        /// while IsDirty is set. Every shape is tagged with its model item, and the method recurses
        /// into children with the object's shape as prev. When IsCalculating is false, connectors
        /// follow the containment hierarchy; when it is true, those connectors are skipped and
        /// dependency connectors are drawn instead.
        /// </summary>
        private void AddObjectShapes(DiagramControl dgm, DevExpress.XtraDiagram.DiagramItem? prev, IEnumerable<QubeXLObject> objects)
        {
            // dog holds the current object's shape and dt the current table's shape; both are
            // reused across loop iterations.
            DevExpress.XtraDiagram.DiagramShape dog, dt;
            foreach (QubeXLObject o in objects)
            {
                dog = CreateShape(DevExpress.Diagram.Core.SDLDiagramShapes.Decision1, o.Name);
                dog.Appearance.BackColor = Color.Coral;
                dog.Appearance.ForeColor = Color.Black;
                dog.Appearance.BorderColor = Color.Black;
                dog.Tag = o;
                dgm.Items.Add(dog);
                // Only child objects get a connector from their parent object's shape, because
                // top-level calls pass null.
                if (prev != null && !IsCalculating)
                {
                    DevExpress.XtraDiagram.DiagramConnector con = CreateConnector(prev, dog);
                    dgm.Items.Add(con);
                }

                foreach (Table t in o.Tables)
                {
                    dt = CreateShape(DevExpress.Diagram.Core.SDLDiagramShapes.DividedProcess, t.Name);
                    dt.Appearance.BorderColor = Color.Black;
                    dt.Tag = t;
                    dt.CanHideSubordinates = true;
                    dt.CollapseButtonVisibilityMode = CollapseButtonVisibilityMode.Never;
                    dgm.Items.Add(dt);
                    if (!IsCalculating)
                    {
                        dgm.Items.Add(CreateConnector(dog, dt));
                    }

                    if (this.IsDirty)
                    {
                        foreach (Column c in t.Columns)
                        {
                            DevExpress.XtraDiagram.DiagramShape dce = CreateShape(DevExpress.Diagram.Core.SDLDiagramShapes.DividedEvent, c.Name);
                            dce.Appearance.BorderColor = Color.Black;
                            dce.Tag = c;
                            dgm.Items.Add(dce);
                            if (!IsCalculating)
                            {
                                dgm.Items.Add(CreateConnector(dt, dce));
                            }
                        }
                    }
                }

                // Subordinate hiding is enabled on the object shape with its collapse button never
                // shown, just before its children are added beneath it.
                dog.CanHideSubordinates = true;
                dog.CollapseButtonVisibilityMode = CollapseButtonVisibilityMode.Never;
                AddObjectShapes(dgm, dog, o.Children);
                // In calculating mode, after each object's subtree is added, every item whose Tag
                // is an IDependencyItem is mapped to its shape. Then each such item gets a
                // connector to each of its precedents that already has a shape, and precedents not
                // yet drawn are skipped. The map is rebuilt on each pass because the diagram grows
                // as objects are added.
                if (IsCalculating)
                {
                    Dictionary<IDependencyItem, DevExpress.XtraDiagram.DiagramShape> dependencyMap = new Dictionary<IDependencyItem, DevExpress.XtraDiagram.DiagramShape>();
                    foreach (DevExpress.XtraDiagram.DiagramItem item in dgm.Items)
                    {
                        if (item.Tag is IDependencyItem dependencyItem)
                        {
                            // The cast relies on only shapes carrying an IDependencyItem tag; a
                            // later item with the same dependency item replaces the earlier entry.
                            dependencyMap[dependencyItem] = (DevExpress.XtraDiagram.DiagramShape)item;
                        }
                    }

                    // Iterate over a snapshot of current items to avoid modifying the collection while enumerating.
                    foreach (DevExpress.XtraDiagram.DiagramItem fromItem in dgm.Items.ToArray())
                    {
                        if (fromItem.Tag is IDependencyItem fromDependencyItem)
                        {
                            IEnumerable<IDependencyItem> precedents = model.GetPrecedents(fromDependencyItem);
                            foreach (IDependencyItem precedent in precedents)
                            {
                                if (dependencyMap.TryGetValue(precedent, out DevExpress.XtraDiagram.DiagramShape? toItem))
                                {
                                    dgm.Items.Add(CreateConnector(fromItem, toItem));
                                }
                            }
                        }
                    }
                }
            }
        }

        private void OnPanelVisibilityChanged(object? sender, VisibilityChangedEventArgs e)
        {
            // If I am toggling visibility, toggle my visibility menu item
            UpdateDockMenuChecks();
        }

        #region Menu items
        /// <summary>
        /// ForceInitialize makes the dock manager set up its panels before visibility changes. The
        /// tree panel then follows DarkSkinItem's check state, and its height is enforced. Each
        /// toggle below uses the same pattern with its own check item and panel.
        /// </summary>
        private void ToggleTreePanel(object? sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.dockManager.ForceInitialize();
            this.TreePanel.Visibility = this.DarkSkinItem.Checked ? DockVisibility.Visible : DockVisibility.Hidden;
            EnsurePanelHeight(this.TreePanel);
        }

        private void ToggleDetailPanel(object? sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.dockManager.ForceInitialize();
            // The diagram panel follows ShowLineNumbersItem's check state.
            DiagramPanel.Visibility = ShowLineNumbersItem.Checked ? DockVisibility.Visible : DockVisibility.Hidden;
            EnsurePanelHeight(DiagramPanel);
        }

        private void ToggleExplorerPanel(object? sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.dockManager.ForceInitialize();
            // The log panel follows WordWrapItem's check state.
            LogPanel.Visibility = WordWrapItem.Checked ? DockVisibility.Visible : DockVisibility.Hidden;
            EnsurePanelHeight(LogPanel);
        }

        private void ToggleScriptPanel(object? sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.dockManager.ForceInitialize();
            EditorPanel.Visibility = WrapLinesItem.Checked ? DockVisibility.Visible : DockVisibility.Hidden;
            EnsurePanelHeight(EditorPanel);
        }

        private void ToggleOverviewPanel(object? sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.dockManager.ForceInitialize();
            GridPanel.Visibility = AutoCompleteItem.Checked ? DockVisibility.Visible : DockVisibility.Hidden;
            EnsurePanelHeight(GridPanel);
        }

        private void ToggleMessagesPanel(object? sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.dockManager.ForceInitialize();
            ScriptPanel.Visibility = HighlightItem.Checked ? DockVisibility.Visible : DockVisibility.Hidden;
            EnsurePanelHeight(ScriptPanel);
        }

        /// <summary>
        /// With showAbout true, the About screen opens whether or not a license is found. With
        /// showAbout false, an unlicensed state shows a warning that includes BlankValue, and a
        /// licensed state does nothing.
        /// </summary>
        public void CheckLicenseStatus(bool showAbout)
        {
            if (!IsLicensed())
            {
                if (showAbout)
                {
                    ShowAbout();
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("No license found, please choose one of the following options\n" + BlankValue + System.Environment.NewLine + "Use About screen from Help menu", "License Expired", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            else if (showAbout)
            {
                ShowAbout();
            }
        }

        private static string GetLicenseMessage()
        {
            return Model.TheParameters.Reason;
        }

        private bool IsLicensed()
        {
            return Model.TheParameters.IsLicensed();
        }

        /// <summary>
        /// Runs the About check and then refreshes the UI state. ShowDialog is modal, so any
        /// license change made in the dialog is reflected once it closes.
        /// </summary>
        private void OnLicenseItemClicked(object? sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            CheckLicenseStatus(true);
            UpdateLicenseState();
        }

        /// <summary>
        /// When licensed, this enables the tree panel, hides SaveFileButton and shows "Licensed".
        /// When unlicensed, it disables the tree panel, shows the button and puts the license
        /// Reason in the caption. DoEvents lets the changes repaint before the handler returns.
        /// </summary>
        private void UpdateLicenseState()
        {
            bool b = IsLicensed();
            TreePanel.Enabled = b;
            SaveFileButton.Visibility = b ? BarItemVisibility.Never : BarItemVisibility.Always;
            ProgressItem.Caption = b ? "Licensed" : GetLicenseMessage();
            Application.DoEvents();
        }

        /// <summary>
        /// Same steps as OnLicenseItemClicked.
        /// </summary>
        private void OnUnlockItemClicked(object? sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            CheckLicenseStatus(true);
            UpdateLicenseState();
        }

        /// <summary>
        /// Passes the lowercased assembly path and the license parameters to the About form. The
        /// using declaration disposes the form after the modal dialog returns.
        /// </summary>
        public void ShowAbout()
        {
            string current = typeof(frmQubeXLWorkSpace).Assembly.Location.ToLower();
            using frmAbout frm = new frmAbout(Model.TheParameters, current);
            frm.Acknowledgements = "BrireLix QubeXL Copyright " + DateTime.Today.Year.ToString() + System.Environment.NewLine + "The DevEx XtraCharts and XtraGauges components are subject to DevEx proprietary license included in the license folder in this installation.\r\nPlease note that these can be distributed with any RUNTIME application, but not in source code form or the motion graphics library." + System.Environment.NewLine + "	DevEx licensing can be found at https://www.devexpress.com/Buy/Licensing-and-Pricing/software-license-agreement.xml" + System.Environment.NewLine + System.Environment.NewLine;
            frm.QubleXLStatusText = Model.TheParameters.AboutString;
            // The RefreshLicense handler rebuilds the status text as AboutString followed by the
            // current license Reason; it contains no await, so it runs synchronously when raised.
            frm.RefreshLicense += async () =>
                {
                    string text = Model.TheParameters.AboutString;
                    frm.QubleXLStatusText = text + System.Environment.NewLine + GetLicenseMessage();
                };
            frm.ShowDialog();
        }

        private void OnAboutClicked(object? sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ShowAbout();
        }
        #endregion

        /// <summary>
        /// Rebuilds the script function menu on every edit of the script text; errors that escape
        /// RebuildScriptMenu's own handlers are shown here.
        /// </summary>
        private void OnScriptTextChanged(object? sender, System.EventArgs e)
        {
            try
            {
                RebuildScriptMenu();
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("UNEXPECTED ERROR\n\n" + FormatExceptionMessages(ex));
            }
        }

        private void OnRebuildScriptClicked(object? sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            RebuildScriptMenu();
        }

        /// <summary>
        /// Splits a name into words by putting a space where a lowercase letter is followed by an
        /// uppercase one and by turning each underscore into a space. For example, "TotalSales_ytd"
        /// becomes "Total Sales ytd".
        /// </summary>
        private string ToWords(string theText)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            bool lastWasUpper = false;
            foreach (char aChar in theText)
            {
                if (lastWasUpper)
                {
                    if (char.IsUpper(aChar))
                    {
                        sb.Append(' ');
                    }
                }

                if (aChar == '_')
                {
                    sb.Append(' ');
                }
                else
                {
                    sb.Append(aChar);
                }

                // Despite its name, lastWasUpper records whether the previous character was
                // lowercase, so a run of capitals such as "ABC" stays joined.
                lastWasUpper = char.IsLower(aChar);
            }

            return sb.ToString();
        }

        private void RebuildScriptMenu()
        {
            try
            {
                fontSize.ItemLinks.Clear();
                // The editor text is assigned before MenuScriptFunctions is called so the list
                // reflects the current script; a ParseErrorException raised anywhere in this block
                // goes to the handler below.
                model.ActionScriptCode = SideScriptEditor.Text;
                foreach (string functionName in model.MenuScriptFunctions())
                {
                    // The last five characters of each function name are dropped before ToWords;
                    // for example, a 12-character name keeps its first 7 characters. A name
                    // shorter than five characters makes Substring throw, and the general catch
                    // reports it.
                    BarButtonItem btn = new BarButtonItem()
                    {
                        Caption = ToWords(
                    functionName.Substring(0, functionName.Length - 5))
                    };
                    // Each click calls the function by its full name. The foreach variable is new
                    // on each iteration, so each lambda keeps its own name. Errors are written to
                    // the log at level 1 instead of opening a dialog.
                    btn.ItemClick += (s, e) => { try { LogResults(model.CallScriptFunction(functionName)); } catch (Exception ex) { AppendLogLine(FormatExceptionMessages(ex), 1); } };
                    this.fontSize.AddItem(btn);
                }
            }
            catch (Acornima.ParseErrorException e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message ?? string.Empty, "Script Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                EditorPanel.Visibility = DockVisibility.Visible;
                // The one-based line number is reduced by one to a zero-based row, with the column
                // as X and the row as Y. The panel is shown first, and then the caret is moved and
                // scrolled into view.
                SideScriptEditor.Position = new Point(e.Column, e.LineNumber - 1);
                SideScriptEditor.MakeVisible(new Point(e.Column, e.LineNumber - 1));
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(FormatExceptionMessages(ex) ?? string.Empty, "Script Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Joins the messages from the outer exception inward with " &lt;-- "; for example, an
        /// outer "A" wrapping an inner "B" gives "A &lt;-- B". A null exception gives an empty
        /// string.
        /// </summary>
        private string FormatExceptionMessages(System.Exception e)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            while (e != null)
            {
                if (sb.Length > 0)
                {
                    sb.Append(" <-- ");
                }

                sb.Append(e.Message);
                e = e.InnerException;
            }

            return sb.ToString();
        }

        /// <summary>
        /// Buttons are matched by exact caption text, so changing a caption in the designer stops
        /// its action here.
        /// </summary>
        private void OnNavigationButtonClicked(object? sender, DevExpress.XtraBars.Docking2010.ButtonEventArgs e)
        {
            if (((DevExpress.XtraEditors.ButtonPanel.IBaseButton)e.Button).Properties.Caption == "Quit")
            {
                // Looks up the tree node for the object held in column 0 of the shown editor's
                // node.
                DockPanel pnl = this.DiagramPanel;
                if (pnl.ControlContainer.Controls.Count > 0)
                {
                    BusyCheckControl view = pnl.ControlContainer.Controls[0] as BusyCheckControl;
                    GetNodeForObject(view.TreeNode.GetValue(0), true, 0);
                }
            }
            else if (((DevExpress.XtraEditors.ButtonPanel.IBaseButton)e.Button).Properties.Caption == "Move forwards")
            {
                // Forward and back move SelectionIndex within the bounds of the history list. Each
                // replays the entry read at the index after it changes, with no calculation
                // group.
                if (SelectionIndex < GetHistory().Count - 1)
                {
                    SelectionIndex++;
                    NavigationEntry item = GetHistory()[SelectionIndex];
                    ShowNode(item.GetNode(), item.GetMode(), item.GetText(), item.GetPattern(), null);
                }
            }
            else if (((DevExpress.XtraEditors.ButtonPanel.IBaseButton)e.Button).Properties.Caption == "Move back")
            {
                if (SelectionIndex > 0)
                {
                    SelectionIndex--;
                    NavigationEntry item = GetHistory()[SelectionIndex];
                    ShowNode(item.GetNode(), item.GetMode(), item.GetText(), item.GetPattern(), null);
                }
            }
            else if (((DevExpress.XtraEditors.ButtonPanel.IBaseButton)e.Button).Properties.Caption == "Next ->")
            {
                // Next and Prev act only while a column editor with a tree node is shown, and they
                // push the neighbouring sibling under the same parent in Code mode. For example,
                // at index 2 of 5, Next pushes index 3; at index 4 nothing happens, and Prev at
                // index 0 does nothing.
                DockPanel pnl = this.DiagramPanel;
                if (pnl.ControlContainer.Controls.Count > 0)
                {
                    if (pnl.ControlContainer.Controls[0] is ucColumnEdit ucAnnot)
                    {
                        if (ucAnnot.TreeNode != null)
                        {
                            TreeListNode parent = ucAnnot.TreeNode.ParentNode;
                            int i = parent.Nodes.IndexOf(ucAnnot.TreeNode);
                            if (i < parent.Nodes.Count - 1)
                            {
                                PushNavigation(parent.Nodes[i + 1], DisplayType.Code, null, null, null);
                            }
                        }
                    }
                }
            }
            else if (((DevExpress.XtraEditors.ButtonPanel.IBaseButton)e.Button).Properties.Caption == "<- Prev")
            {
                DockPanel pnl = this.DiagramPanel;
                if (pnl.ControlContainer.Controls.Count > 0)
                {
                    if (pnl.ControlContainer.Controls[0] is ucColumnEdit ucAnnot)
                    {
                        if (ucAnnot.TreeNode != null)
                        {
                            TreeListNode parent = ucAnnot.TreeNode.ParentNode;
                            int i = parent.Nodes.IndexOf(ucAnnot.TreeNode);
                            if (i > 0)
                            {
                                PushNavigation(parent.Nodes[i - 1], DisplayType.Code, null, null, null);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a "See what depends on this" item to the ribbon's right-click menu, only for
        /// recent-file entries.
        /// </summary>
        private void OnCustomizationMenuOpening(object sender, DevExpress.XtraBars.Ribbon.RibbonCustomizationMenuEventArgs e) 
        { 
            if (OpenButton == null)
            { 
                // The button is created on the first opening and reused afterwards, so
                // SaveLastFile is attached only once.
                OpenButton = new DevExpress.XtraBars.BarButtonItem() { Caption = "See what depends on this" }; 
                OpenButton.ItemClick += SaveLastFile; 
            }

            // Any link left from an earlier opening is removed each time, so the item never
            // carries over to other bar items.
            BarItemLink fst = e.CustomizationMenu.ItemLinks.FirstOrDefault(n => n.OwnerItem == OpenButton);
            if (fst != null)
            {
                e.CustomizationMenu.RemoveLink(fst);
            }

            if (e.Link?.OwnerItem == ScriptMenu)
            {
                // The Tag holds the full path set in RebuildRecentMenu and is stored in
                // LastFilePath before the button is shown, so SaveLastFile can use it when the
                // button is clicked.
                LastFilePath = e.Link.Item?.Tag.ToString();
                e.CustomizationMenu.AddItem(OpenButton);
            }
        }
    }
}
