/*
 * Context-menu and drag-and-drop handlers of the workspace form that change the model shown in the
 * tree list, then keep the tree and the diagram in step. Menu handlers read their target from the
 * clicked DXMenuItem's Tag, while tree handlers read it from column 0 of the node under the
 * pointer or being dragged. Both paste routes, the clipboard menu and a drop of text or a file
 * from outside, work out a table collection and an insert index and then hand off to PasteTable,
 * which runs the import dialog in a retry loop. Node drags are gated by AllowNodeDrag and
 * ValidateNodeDrop, and then MoveDroppedNode applies the tree move to the model collections. Most
 * edits end with treeList.RefreshDataSource followed by GenerateDiagram, and navigation goes
 * through a shared history list with a current SelectionIndex.
 */
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using BrireLix.QubeXL.Objects;
using BrireLix.QubeXL.Windows.Forms.Controls;
using BrireLix.Spatial.StoryBoard;
using BrireLix.Spatial.VU;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace BrireLix.QubeXL.Windows.Forms.Forms
{
    public partial class frmQubeXLWorkSpace : DevExpress.XtraBars.Ribbon.RibbonForm, IUIUpdate, IStoryBoard, IViewState
    {
        /// <summary>
        /// Adds a named entry to the Annotations collection carried in the menu item's Tag; any
        /// other Tag type makes the handler do nothing.
        /// </summary>
        void AddAnnotation(object sender, EventArgs e)
        {
            DevExpress.Utils.Menu.DXMenuItem menuItem = sender as DevExpress.Utils.Menu.DXMenuItem;

            var tag = menuItem.Tag;

            var annotations = tag as Annotations;

            if (annotations != null)
            {
                // The existing annotation keys go to the prompt along with the caption; a null
                // result skips the add entirely.
                var s = frmPromptName.Prompt(ResourceStrings.fu(-550221944), string.Empty, annotations.Select(ko => ko.Key));

                if (s != null)
                {
                    try
                    {
                        // The new annotation starts with an empty string value.
                        annotations.Add(s, string.Empty);
                        // The data source is refreshed before the node search so that the tree
                        // already contains a node for the new entry.
                        treeList.RefreshDataSource();
                        // Finds the tree node whose column 0 value equals this Annotations object.
                        var node = treeList.FindNode(n => Equals((n as TreeListNode).GetValue(0), annotations));
                        node.Expand();
                        // Focuses the child at Count - 1, which is the last child; with 3
                        // annotations after the add, the third child node is focused.
                        treeList.FocusedNode = node.Nodes[annotations.Count - 1];
                        // The diagram is rebuilt after the tree so it shows the new entry. Any
                        // exception from the add through this call is shown in a message box
                        // instead of propagating.
                        GenerateDiagram(DiagramControl.Diagram);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ResourceStrings.fu(-550183586) + FormatExceptionMessages(ex));
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same prompt, add and refresh flow as AddAnnotation, but creates an empty
        /// Table with the entered name in the Tag's QubeXLObject.Tables. The existing table names
        /// go to the prompt.
        /// </summary>
        void AddTable(object sender, EventArgs e)
        {
            DevExpress.Utils.Menu.DXMenuItem menuItem = sender as DevExpress.Utils.Menu.DXMenuItem;

            var tag = menuItem.Tag;

            var cMod = tag as QubeXLObject;

            if (cMod != null)
            {
                var s = frmPromptName.Prompt(ResourceStrings.fu(-550186775), string.Empty, cMod.Tables.Select(ko => ko.Name));

                if (s != null)
                {
                    try
                    {
                        Table tInput = new Table(s);

                        cMod.Tables.Add(tInput);

                        treeList.RefreshDataSource();

                        GenerateDiagram(DiagramControl.Diagram);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ResourceStrings.fu(-550183586) + FormatExceptionMessages(ex));
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors AddTable for dashboards: a new Dashboard named from the prompt is added to the
        /// object's Dashboards, then the tree and the diagram are refreshed.
        /// </summary>
        void AddDashboard(object sender, EventArgs e)
        {
            DevExpress.Utils.Menu.DXMenuItem menuItem = sender as DevExpress.Utils.Menu.DXMenuItem;

            var tag = menuItem.Tag;

            var cMod = tag as QubeXLObject;

            if (cMod != null)
            {
                var s = frmPromptName.Prompt(ResourceStrings.fu(-550222734), string.Empty, cMod.Dashboards.Select(ko => ko.Name));

                if (s != null)
                {
                    try
                    {
                        Dashboard dInput = new Dashboard(s);

                        cMod.Dashboards.Add(dInput);

                        treeList.RefreshDataSource();

                        GenerateDiagram(DiagramControl.Diagram);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ResourceStrings.fu(-550183586) + FormatExceptionMessages(ex));
                    }
                }
            }
        }

        /// <summary>
        /// Opens a row-set view for whatever the Tag points at, trying Table, then Column, then a
        /// column dictionary, in that order.
        /// </summary>
        void OpenSelectedObject(object sender, EventArgs e)
        {
            DevExpress.Utils.Menu.DXMenuItem menuItem = sender as DevExpress.Utils.Menu.DXMenuItem;

            Table t = menuItem.Tag as Table;

            if (t != null)
            {
                OpenTableRowSet(t, null, null);
            }
            else
            {
                Column f = menuItem.Tag as Column;

                if (f != null)
                {
                    // For a column, the owning table is opened with that column passed as the
                    // second argument.
                    OpenTableRowSet(f.Parent, f, null);
                }
                else
                {
                    ArrayStringDictionary<Column> coll = menuItem.Tag as ArrayStringDictionary<Column>;

                    // An empty or absent dictionary opens nothing; otherwise the first column's
                    // parent table is opened with no column passed.
                    if (coll != null && coll.Count > 0)
                    {
                        OpenTableRowSet(coll[0].Parent, null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the Tag's Table to a CSV file chosen in a save dialog, suggesting the table name
        /// as the file name.
        /// </summary>
        void ExportTableCsv(object sender, EventArgs e)
        {
            DevExpress.Utils.Menu.DXMenuItem menuItem = sender as DevExpress.Utils.Menu.DXMenuItem;

            Table t = menuItem.Tag as Table;

            if (t != null)
            {
                SaveFileDialog fd = new SaveFileDialog()
                {
                    Title = ResourceStrings.fu(-550222747),
                    FileName = t.Name,
                    Filter = ResourceStrings.fu(-550222784)
                };

                if (fd.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // The wait caption appears only after the dialog closes with OK, and the
                        // finally block hides it whether the save succeeds or throws.
                        ShowWaitCaption(t, ResourceStrings.fu(-550222826));

                        // The separator is fixed to a semicolon here, whereas imports take their
                        // separator from the paste dialog.
                        t.SaveCsv(fd.FileName , ';');
                    }
                    catch (Exception ex) 
                    {
                        // The formatted message is coalesced to an empty string so MessageBox
                        // never receives null text.
                        MessageBox.Show(FormatExceptionMessages(ex) ?? string.Empty, ResourceStrings.fu(-550222842), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    finally
                    {
                        HideWaitForm(model, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Parquet counterpart of ExportTableCsv, with the same dialog flow, wait caption and error
        /// handling; only the save call and the dialog strings differ.
        /// </summary>
        void ExportTableParquet(object sender, EventArgs e)
        {
            DevExpress.Utils.Menu.DXMenuItem menuItem = sender as DevExpress.Utils.Menu.DXMenuItem;

            Table t = menuItem.Tag as Table;

            if (t != null)
            {
                SaveFileDialog fd = new SaveFileDialog()
                {
                    Title = ResourceStrings.fu(-550222621),
                    FileName = t.Name,
                    Filter = ResourceStrings.fu(-550222654)
                };

                if (fd.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        ShowWaitCaption(t, ResourceStrings.fu(-550222826));

                        t.SaveParquet(fd.FileName);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(FormatExceptionMessages(ex) ?? string.Empty, ResourceStrings.fu(-550222842), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    finally
                    {
                        HideWaitForm(model, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Opens, or brings forward, the viewer for the Tag's Dashboard with no saved window
        /// position.
        /// </summary>
        void ViewDashboard(object sender, EventArgs e)
        {
            DevExpress.Utils.Menu.DXMenuItem menuItem = sender as DevExpress.Utils.Menu.DXMenuItem;

            Dashboard d = menuItem.Tag as Dashboard;

            if (d != null)
            {
                try
                {
                    ShowDashboardViewer(d, null);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ResourceStrings.fu(-550183586) + FormatExceptionMessages(ex));
                }
            }
        }

        /// <summary>
        /// Keeps at most one viewer per dashboard among the open forms. An existing viewer whose
        /// Dashboard is the same reference is repositioned, when a position is given, and activated
        /// instead of opening another.
        /// </summary>
        void ShowDashboardViewer(Dashboard d, WindowPosition position)
        {
            foreach (Form form in Application.OpenForms)
            {
                if (form is frmDashboardViewer viewer && viewer.Dashboard == d)
                {
                    position?.Apply(viewer);
                    viewer.Activate();

                    return;
                }
            }

            // A new viewer receives the position through its constructor and is shown modeless,
            // owned by this form.
            var viewerForm = new frmDashboardViewer(position) { Model = model, Dashboard = d };

            viewerForm.Show(this);
        }

        /// <summary>
        /// Opens or activates the designer for the Tag's Dashboard.
        /// </summary>
        void EditDashboard(object sender, EventArgs e)
        {
            DevExpress.Utils.Menu.DXMenuItem menuItem = sender as DevExpress.Utils.Menu.DXMenuItem;

            Dashboard d = menuItem.Tag as Dashboard;

            if (d != null)
            {
                ShowDashboardDesigner(d);
            }
        }

        /// <summary>
        /// Uses the same single-instance search as ShowDashboardViewer, matching designers by
        /// Dashboard reference; a new designer is shown modeless and owned by this form.
        /// </summary>
        void ShowDashboardDesigner(Dashboard d)
        {
            foreach (Form form in Application.OpenForms)
            {
                if (form is frmDashboardDesigner designer && designer.Dashboard == d)
                {
                    form.Activate();
                    return;
                }
            }

            var designForm = new frmDashboardDesigner()
            {
                Model = model,
                Dashboard = d
            };
            designForm.Show(this);
        }

        /// <summary>
        /// Imports a table from a file path or from clipboard text into tc at index, with the path
        /// taking priority when both are given. The dialog reopens in a loop: a duplicate name or a
        /// failed import shows an error and loops back with the last entered settings and name.
        /// Success returns, and cancelling breaks out to the final log line.
        /// </summary>
        void PasteTable(string path, string txt, QubeXLObject.TableCollection tc, int index)
        {
            // ClipboardImportSettings is a struct, since its fields are assigned without
            // construction. It carries the five remembered dialog values between loop passes and
            // into SaveClipSettings by reference.
            ClipboardImportSettings settings;
            string tableName = string.Empty;

            // Name holds the clipboard separator, Start the clipboard guess-row count, Value the
            // CSV separator, Length the CSV guess-row count and Kind the Excel guess-row count,
            // each seeded from the last saved user settings.
            settings.Name = BrireLix.QubeXL.Windows.Forms.Properties.Settings.Default.LastClipSeperator;
            settings.Start = BrireLix.QubeXL.Windows.Forms.Properties.Settings.Default.LastClipGuessRows;

            settings.Value = BrireLix.QubeXL.Windows.Forms.Properties.Settings.Default.LastCsvSeperator;
            settings.Length = BrireLix.QubeXL.Windows.Forms.Properties.Settings.Default.LastCsvGuessRows;

            settings.Kind = BrireLix.QubeXL.Windows.Forms.Properties.Settings.Default.LastExcelGuessRows;

            // A fresh dialog is created and disposed on each pass; only tableName and settings
            // survive from one pass to the next.
            while (true)
            using (frmPasteTable pt = new frmPasteTable())
            {

                pt.TableName = tableName;

                pt.ClipSeparator = settings.Name;
                pt.ClipGuessRows = settings.Start;

                pt.CsvSeparator = settings.Value;
                pt.CsvGuessRows = settings.Length;

                pt.ExcelGuessRows = settings.Kind;

                // The import type follows the lower-cased file extension; an unrecognised
                // extension shows an error and returns without writing the closing log line.
                if (!string.IsNullOrWhiteSpace(path))
                {
                    string extension = Path.GetExtension(path).ToLower();

                    if (extension == ResourceStrings.fu(-550222708))
                    {
                        pt.Type = frmPasteTable.PasteTypeEnum.Csv;
                    }
                    else if (extension == ResourceStrings.fu(-550222471))
                    {
                        pt.Type = frmPasteTable.PasteTypeEnum.Parquet;
                    }
                    else if (extension == ResourceStrings.fu(-550222486) || extension == ResourceStrings.fu(-550185677))
                    {
                        pt.Type = frmPasteTable.PasteTypeEnum.Excel;
                    }
                    else
                    {
                        MessageBox.Show(ResourceStrings.fu(-550222489), ResourceStrings.fu(-550218845), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // For a file, the suggested table name is the file name without its extension,
                    // replacing any name kept from an earlier pass.
                    pt.TableName = Path.GetFileNameWithoutExtension(path);
                }
                else if (!string.IsNullOrWhiteSpace(txt))
                {
                    // The clipboard type is chosen only when no path is given and the text has
                    // non-whitespace content.
                    pt.Type = frmPasteTable.PasteTypeEnum.Clipboard;
                }

                if (pt.ShowDialog() == DialogResult.OK)
                {
                    tableName = pt.TableName;

                    // A tab separator is stored as the word "tab" rather than the tab character;
                    // the other values are stored as entered.
                    settings.Name = pt.ClipSeparator == "\t" ? "tab" : pt.ClipSeparator;
                    settings.Start = pt.ClipGuessRows;

                    settings.Value = pt.CsvSeparator;
                    settings.Length = pt.CsvGuessRows;

                    settings.Kind = pt.ExcelGuessRows;

                    // Settings are saved as soon as the dialog is accepted and before the name
                    // check, so they persist even if the import later fails.
                    SaveClipSettings(ref settings);

                    // Duplicate names are rejected before any loading. The message names the owner
                    // and the table, and the loop then shows the dialog again.
                    if (tc.Contains(tableName))
                    {
                        MessageBox.Show(ResourceStrings.fu(-550222572) + tc.Owner.FullName() + ResourceStrings.fu(-550222586) + tableName, ResourceStrings.fu(-550222364), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        try
                        {
                            // The wait caption is raised on the owning object and always hidden in
                            // the finally block, including on the early return for Excel.
                            ShowWaitCaption(tc.Owner, ResourceStrings.fu(-550222390));

                            switch (pt.Type)
                            {
                                case frmPasteTable.PasteTypeEnum.Clipboard:
                                    Table t = new Table(tableName);

                                    // Clipboard tables get a Source string from resources, while
                                    // CSV tables record their file path as Source.
                                    t.Source = ResourceStrings.fu(-550219240);
                                    // Only the first character of the separator string is used.
                                    t.LoadCsv(new MemoryStream(Encoding.UTF8.GetBytes(txt)), pt.ClipSeparator[0], pt.ClipGuessRows);

                                    // Insert places the new table at index and shifts later tables
                                    // down; an index equal to the count appends it.
                                    tc.Insert(index, t);
                                    break;

                                case frmPasteTable.PasteTypeEnum.Csv:
                                    Table t2 = new Table(tableName);

                                    // The file is opened with File.OpenRead and passed straight to
                                    // LoadCsv, using the first character of the CSV separator and
                                    // the CSV guess-row setting.
                                    t2.LoadCsv(File.OpenRead(path), pt.CsvSeparator[0], pt.CsvGuessRows);

                                    t2.Source = path;

                                    tc.Insert(index, t2);
                                    break;

                                case frmPasteTable.PasteTypeEnum.Excel:
                                    // Excel is recognised as a type but not imported: an error is
                                    // shown and the method returns without changing tc.
                                    MessageBox.Show(ResourceStrings.fu(-550222415), ResourceStrings.fu(-550222364), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return;

                                case frmPasteTable.PasteTypeEnum.Parquet:
                                    Table t3 = new Table(tableName);

                                    // Parquet loads straight from the path with null and true as
                                    // its extra arguments, and no Source is set for this type.
                                    t3.LoadParquet(path, null, true);

                                    tc.Insert(index, t3);
                                    break;
                            }

                            // After a successful insert, the tree, the diagram and the log are
                            // updated, and the return ends the loop.
                            treeList.RefreshDataSource();

                            GenerateDiagram(DiagramControl.Diagram);

                            AppendLogLine(ResourceStrings.fu(-550222443), 0);

                            return;
                        }
                        catch (Exception ex)
                        {
                            // On failure the error is shown and the loop continues, so the user
                            // can change the settings and try again.
                            MessageBox.Show(FormatExceptionMessages(ex) ?? string.Empty, ResourceStrings.fu(-550223240), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        finally
                        {
                            HideWaitForm(tc.Owner, EventArgs.Empty);
                        }
                    }
                }
                else
                {
                    break;
                }
            }

            // Reached only when the dialog is cancelled, through the break above.
            AppendLogLine(ResourceStrings.fu(-550223252), 0);
        }

        /// <summary>
        /// Works out the target table collection and insert position from the menu Tag, then reads
        /// the clipboard and passes its content to PasteTable.
        /// </summary>
        void PasteFromClipboard(object sender, EventArgs e)
        {
            DevExpress.Utils.Menu.DXMenuItem menuItem = sender as DevExpress.Utils.Menu.DXMenuItem;

            QubeXLObject.TableCollection tc = null;
            int index = -1;

            var t = menuItem.Tag as QubeXLObject;

            // An object or a table collection means appending at the end, with index equal to
            // Count. A table means inserting before it: pasting on the table at position 2 puts
            // the new table at 2 and moves the old one to 3.
            if (t != null)
            {
                tc = t.Tables;
                index = tc.Count;
            }
            else
            {
                QubeXLObject.TableCollection tc1 = menuItem.Tag as QubeXLObject.TableCollection;

                if (tc1 != null)
                {
                    tc = tc1;
                    index = tc.Count;
                }
                else
                {
                    Table t1 = menuItem.Tag as Table;

                    if (t1 != null)
                    {
                        tc = t1.Parent.Tables;
                        index = tc.IndexOf(t1);
                    }
                }
            }

            // Any other Tag leaves tc null, and nothing happens.
            if (tc != null)
            {
                string path = null, txt = null;

                // File lists are checked before text, so a clipboard holding both is treated as a
                // file paste, and exactly one file is accepted.
                if (Clipboard.ContainsFileDropList())
                {
                    var coll = Clipboard.GetFileDropList();

                    if (coll.Count != 1)
                    {
                        MessageBox.Show(ResourceStrings.fu(-550223286), ResourceStrings.fu(-550218845), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    path = coll[0];
                }
                else if (Clipboard.ContainsText())
                {
                    txt = Clipboard.GetText();
                }
                else
                {
                    MessageBox.Show(ResourceStrings.fu(-550223321), ResourceStrings.fu(-550218845), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                PasteTable(path, txt, tc, index);
            }
        }

        /// <summary>
        /// The drop target follows the node under the pointer; the event's screen coordinates are
        /// converted to tree client coordinates before the hit test.
        /// </summary>
        void DropOnTree(object sender, System.Windows.Forms.DragEventArgs e)
        {
            var pt = treeList.PointToClient(new Point(e.X, e.Y));

            var hit = treeList.CalcHitInfo(pt);

            // When no node is under the pointer, the value is null, which matches none of the
            // cases below and leaves index at -1.
            object mo = hit.Node?.GetValue(0);

            QubeXLObject.TableCollection tc = null;
            int index = -1;

            if (mo is QubeXLObject MO)
            {
                tc = MO.Tables;
                index = tc.Count;
            }
            else
            {
                QubeXLObject.TableCollection tc1 = mo as QubeXLObject.TableCollection;

                if (tc1 != null)
                {
                    tc = tc1;
                    index = tc.Count;
                }
                else
                {
                    Table t1 = mo as Table;

                    if (t1 != null)
                    {
                        tc = t1.Parent.Tables;
                        // Dropping on a table inserts after it, unlike the clipboard menu, which
                        // inserts before it: a drop on the table at position 2 inserts at 3.
                        index = tc.IndexOf(t1) + 1;
                    }
                }
            }
            
            // index stays -1 when no branch matched, and that blocks the paste.
            if (index >= 0)
            {
                string path = null, txt = null;

                // The text format is checked before the file format, so a drag carrying both is
                // pasted as text; for files, only the first entry of the dropped list is used.
                if (e.Data.GetDataPresent(ResourceStrings.fu(-550223110)))
                {
                    txt = e.Data.GetData(ResourceStrings.fu(-550223110))?.ToString();
                }
                else if (e.Data.GetDataPresent(ResourceStrings.fu(-550223113)))
                {
                    var coll = e.Data.GetData(ResourceStrings.fu(-550223113)) as string[];

                    if (coll.Length == 0)
                    {
                        return;
                    }

                    path = coll[0];
                }
                else
                {
                    return;
                }

                PasteTable(path, txt, tc, index);
            }
        }

        /// <summary>
        /// A drag can start only from a node whose column 0 value is a column, table, object,
        /// formula or dashboard; other nodes, such as collection nodes, cannot be dragged.
        /// </summary>
        void AllowNodeDrag(object sender, DevExpress.XtraTreeList.BeforeDragNodeEventArgs e)
        {
            var underlyingTag = e.Node.GetValue(0);

            e.CanDrag = underlyingTag is Column || underlyingTag is Table || underlyingTag is QubeXLObject || underlyingTag is Formula || underlyingTag is Dashboard;
        }

        /// <summary>
        /// Accepts a tree drop only when the destination node's value is a container of the same
        /// kind as the dragged item; every other combination is cancelled.
        /// </summary>
        void ValidateNodeDrop(object sender, DevExpress.XtraTreeList.BeforeDropNodeEventArgs e)
        {
            // Destination underlying object
            var dstOb = e.DestinationNode.GetValue(0);
            var srcOb = e.SourceNode.GetValue(0);

            // Starts from allowed, and each branch below only sets Cancel to true on a mismatch.
            e.Cancel = false;

            var dc = dstOb as ArrayStringDictionary<Column>;

            if (dc != null)
            {
                var c = srcOb as Column;

                if (c != null)
                {
                    // Columns may be dropped only into the dictionary that already contains them,
                    // so they can be reordered but not moved between tables.
                    e.Cancel = !dc.Contains(c);
                }
                else
                {
                    e.Cancel = true;
                }

                return;
            }

            // Model and object-list destinations take only QubeXLObject items.
            if (dstOb is Model || dstOb is ObjectCollection || dstOb is IList<QubeXLObject>)
            {
                if (!(srcOb is QubeXLObject))
                {
                    e.Cancel = true;
                }
            }
            else if (dstOb is QubeXLObject.TableCollection)
            {
                if (!(srcOb is Table))
                {
                    e.Cancel = true;
                }
            }
            else if (dstOb is QubeXLObject.DashboardCollection)
            {
                if (!(srcOb is Dashboard))
                {
                    e.Cancel = true;
                }
            }
            else if (dstOb is ArrayStringDictionary<Formula>)
            {
                if (!(srcOb is Formula))
                {
                    e.Cancel = true;
                }
            }
            else if (dstOb is ArrayStringDictionary<ALModel>)
            {
                if (!(srcOb is ALModel))
                {
                    e.Cancel = true;
                }
            }
            else
            {
                e.Cancel = true; // No drags at any other level.
            }
        }

        /// <summary>
        /// Applies an accepted tree move to the model by matching the destination value's type,
        /// then rebuilds the diagram. Within the same collection the item is moved by index; across
        /// collections it is removed from its old owner and inserted into the destination.
        /// </summary>
        void MoveDroppedNode(object sender, DevExpress.XtraTreeList.AfterDropNodeEventArgs e)
        {
            // Destination underlying object
            var dstOb = e.DestinationNode.GetValue(0);

            // Source underlying object
            var srcOb = e.Node.GetValue(0);

            var dc = dstOb as ArrayStringDictionary<Column>;

            if (dc != null)
            {
                var c = srcOb as Column;

                if (c != null)
                {
                    // A column that is not in this dictionary is ignored, matching the check in
                    // ValidateNodeDrop.
                    if (!dc.Contains(c))
                        return;

                    // The target index is the position the dropped node now holds among the
                    // destination node's children, for example 1 when it ends up second; the
                    // source index comes from the column's own table.
                    int dstIndex = e.DestinationNode.Nodes.IndexOf(e.Node);
                    int srcIndex = c.Parent.Columns.IndexOf(c);

                    c.Parent.MoveColumn(srcIndex, dstIndex);
                }
                else
                    return;
            }
            else if (dstOb is Model || dstOb is ObjectCollection || dstOb is IList<QubeXLObject>)
            {
                var o1 = srcOb as QubeXLObject;

                if (o1 != null)
                {
                    // A Model destination, an ObjectCollection destination and any other IList of
                    // objects are each handled separately below.
                    var MO = dstOb as Model;

                    if (MO != null)
                    {
                        var dstIndex = e.DestinationNode.Nodes.IndexOf(e.Node);
                        var srcIndex = MO.Objects.IndexOf(o1);

                        var item = e.DestinationNode.GetValue(0) as ObjectCollection;

                        // The same-collection test compares references, so a reorder uses Move and
                        // only a different collection leads to a remove followed by an insert.
                        if (item == MO.Objects)
                        {
                            o1.Parent.Children.Move(srcIndex, dstIndex);
                        }
                        else
                        {
                            // Remove from existing location
                            o1.Parent.Children.Remove(o1);

                            // Insert in new location
                            MO.Objects.Insert(dstIndex, o1);
                        }
                    }
                    else if (dstOb is ObjectCollection d)
                    {
                        var dstIndex = e.DestinationNode.Nodes.IndexOf(e.Node);
                        var srcIndex = o1.Parent.Children.IndexOf(o1);

                        var item = e.DestinationNode.GetValue(0) as ObjectCollection;

                        if (item == o1.Parent.Children)
                        {
                            o1.Parent.Children.Move(srcIndex, dstIndex);
                        }
                        else
                        {
                            // Remove from existing location
                            o1.Parent.Children.Remove(o1);

                            // Insert in new location
                            item.Insert(dstIndex, o1);
                        }
                    }
                    else if (dstOb is IList<QubeXLObject> c)
                    {
                        var dstIndex = e.DestinationNode.Nodes.IndexOf(e.Node);
                        // In this branch the source index is read from Model.Objects rather than
                        // from the item's parent.
                        var srcIndex = Model.Objects.IndexOf(o1);

                        var item = dstOb as ObjectCollection;

                        if (item != null)
                        {
                            if (item == o1.Parent.Children)
                            {
                                o1.Parent.Children.Move(srcIndex, dstIndex);
                            }
                            else
                            {
                                // Remove from existing location
                                o1.Parent.Children.Remove(o1);

                                // Insert in new location
                                item.Insert(dstIndex, o1);
                            }
                        }
                        else
                        {
                            // For a plain list that is not an ObjectCollection, the move happens
                            // only when the destination's parent node holds a Model. An item
                            // without a parent is moved within Model.Objects, while one with a
                            // parent is removed from it and inserted there.
                            var parent = e.DestinationNode.ParentNode?.GetValue(0) as Model;

                            if (parent != null)
                            {
                                if (o1.Parent == null)
                                {
                                    Model.Objects.Move(srcIndex, dstIndex);
                                }
                                else
                                {
                                    // Remove from existing location
                                    o1.Parent.Children.Remove(o1);

                                    // Insert in new location
                                    Model.Objects.Insert(dstIndex, o1);
                                }
                            }
                        }
                    }
                }
            }
            else if (dstOb is QubeXLObject.TableCollection)
            {
                var t1 = srcOb as Table;

                if (t1 != null)
                {
                    var dstIndex = e.DestinationNode.Nodes.IndexOf(e.Node);
                    var srcIndex = t1.Parent.Tables.IndexOf(t1);

                    var item = e.DestinationNode.GetValue(0) as QubeXLObject.TableCollection;

                    // Tables and dashboards are removed from their old collection by name, while
                    // formulas and AL models are removed by instance.
                    if (item == t1.Parent.Tables)
                    {
                        t1.Parent.Tables.Move(srcIndex, dstIndex);
                    }
                    else
                    {
                        // Remove from existing location
                        t1.Parent.Tables.Remove(t1.Name);

                        // Insert in new location
                        item.Insert(dstIndex, t1);
                    }
                }
            }
            else if (dstOb is QubeXLObject.DashboardCollection)
            {
                var d1 = srcOb as Dashboard;

                if (d1 != null)
                {
                    var dstIndex = e.DestinationNode.Nodes.IndexOf(e.Node);
                    var srcIndex = d1.Parent.Dashboards.IndexOf(d1);

                    var item = e.DestinationNode.GetValue(0) as QubeXLObject.DashboardCollection;

                    if (item == d1.Parent.Dashboards)
                    {
                        d1.Parent.Dashboards.Move(srcIndex, dstIndex);
                    }
                    else
                    {
                        // Remove from existing location
                        d1.Parent.Dashboards.Remove(d1.Name);

                        // Insert in new location
                        item.Insert(dstIndex, d1);
                    }
                }
            }
            else if (dstOb is ArrayStringDictionary<Formula>)
            {
                var f1 = srcOb as Formula;

                if (f1 != null)
                {
                    var dstIndex = e.DestinationNode.Nodes.IndexOf(e.Node);
                    var srcIndex = f1.Parent.Formulae.IndexOf(f1);

                    var item = e.DestinationNode.GetValue(0) as ArrayStringDictionary<Formula>;

                    if (item == f1.Parent.Formulae)
                    {
                        f1.Parent.Formulae.Move(srcIndex, dstIndex);
                    }
                    else
                    {
                        // Remove from existing location
                        f1.Parent.Formulae.Remove(f1);

                        // Insert in new location
                        item.Insert(dstIndex, f1);
                    }
                }
            }
            else if (dstOb is ArrayStringDictionary<ALModel>)
            {
                var m1 = srcOb as ALModel;

                if (m1 != null)
                {
                    var dstIndex = e.DestinationNode.Nodes.IndexOf(e.Node);
                    var srcIndex = m1.Parent.ALModels.IndexOf(m1);

                    var item = e.DestinationNode.GetValue(0) as ArrayStringDictionary<ALModel>;

                    if (item == m1.Parent.ALModels)
                    {
                        m1.Parent.ALModels.Move(srcIndex, dstIndex);
                    }
                    else
                    {
                        // Remove from existing location
                        m1.Parent.ALModels.Remove(m1);

                        // Insert in new location
                        item.Insert(dstIndex, m1);
                    }
                }
            }

            // Every path reaches this line except the column cases that return early, so the
            // diagram reflects whatever was moved.
            GenerateDiagram(DiagramControl.Diagram);
        }

        /// <summary>
        /// Sets a Copy effect only while the pointer is over an object, table collection or table
        /// node and the drag carries one of the two formats DropOnTree reads; otherwise Effect is
        /// left unchanged.
        /// </summary>
        void UpdateDragEffect(object sender, System.Windows.Forms.DragEventArgs e)
        {
            var d = e.Data.GetFormats();

            var pt = treeList.PointToClient(new Point(e.X, e.Y));

            var hit = treeList.CalcHitInfo(pt);

            object mo = hit.Node?.GetValue(0);

            bool dataExists = false;

            if (mo is QubeXLObject CMO)
            {
                dataExists = true;
            }
            else if (mo is QubeXLObject.TableCollection tc)
            {
                dataExists = true;
            }
            else if (mo is Table t)
            {
                dataExists = true;
            }

            if (dataExists)
            {
                if (e.Data.GetDataPresent(ResourceStrings.fu(-550223113)) || e.Data.GetDataPresent(ResourceStrings.fu(-550223110)))
                    e.Effect = System.Windows.Forms.DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// Shows the details display for the focused node through the navigation history.
        /// </summary>
        void ShowDetails(object sender, EventArgs e)
        {
            ShowDisplay(DisplayType.Details);
        }

        void OnFocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
        }

        /// <summary>
        /// Refreshes only the first control docked in the diagram panel, and only when that control
        /// is a BusyCheckControl.
        /// </summary>
        void RefreshDockedControl()
        {
            var pp = DiagramPanel;

            if (pp.ControlContainer.Controls.Count > 0)
            {
                (pp.ControlContainer.Controls[0] as BusyCheckControl)?.RefreshData();
            }
        }

        /// <summary>
        /// Does nothing when no node is focused; otherwise records a navigation entry with no
        /// filter, pattern or caption.
        /// </summary>
        void ShowDisplay(DisplayType dt)
        {
            var node = treeList.FocusedNode;
            if (node != null)
            {
                PushNavigation(node, dt, null, null, null);
            }
        }

        /// <summary>
        /// Returns the PendingItems list itself, so additions and removals made through it change
        /// the shared history.
        /// </summary>
        List<frmQubeXLWorkSpace.NavigationEntry> GetHistory() => PendingItems;

        /// <summary>
        /// Records a navigation entry for the node, storing mode, filter text, pattern and caption,
        /// then shows the node.
        /// </summary>
        void PushNavigation(DevExpress.XtraTreeList.Nodes.TreeListNode node, DisplayType dt,
            string filter, Regex regex, string variable)
        {
            NavigationEntry point = new NavigationEntry();
            point.SetNode(node);
            point.SetMode(dt);
            point.SetText(filter);
            point.SetPattern(regex);
            point.SetCaption(variable);

            // We wish to minimize breadcrumb footprint, so whenever we land on a new
            // node we will get rid of all forward entries.
            SelectionIndex = Math.Min(SelectionIndex, GetHistory().Count - 1);
            // With 5 entries and SelectionIndex 2, the loop drops entries 3 and 4, the new entry
            // becomes index 3 and SelectionIndex moves to 3. With SelectionIndex at 0 or more, an
            // empty history clamps it to -1, so the first entry lands at 0.
            while (GetHistory().Count > SelectionIndex + 1)
            {
                GetHistory().RemoveAt(GetHistory().Count - 1);
            }

            GetHistory().Add(point);

            SelectionIndex++;

            // The node is shown only after the history is updated, so the current entry already
            // points at it.
            ShowNode(node, dt, filter, regex, variable );
        }
    }
}
