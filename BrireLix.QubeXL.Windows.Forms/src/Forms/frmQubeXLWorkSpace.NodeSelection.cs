/*
 * Links model objects to the workspace tree and routes navigation requests from search,
 * dependency, error and tagged-item events into PushNavigation. It also handles recent files,
 * async loading and Save As, clipboard copying, layout capture to strings, external process output
 * and diagram shape and connector creation. SelectObjectNode turns a QubeXLObject, Table, TableRow
 * or Column into its tree node by expanding the nodes on the way down from the root before
 * searching for the item itself. Most event handlers resolve an item with GetNodeForObject and
 * pass the node on with a DisplayType. LoadFileAsync disables the bars and shows a wait caption
 * before awaiting the model load, then refreshes editors, tree, diagram and story board, and
 * restores the bars in finally. Character offsets are converted to a line counted from 1 and a
 * column by scanning for CR, LF and CRLF breaks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Text.RegularExpressions;

using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraTreeList.Nodes;

using DevExpress.XtraDiagram;

using DevExpress.Diagram.Core;

using BrireLix.QubeXL.Objects;
using DevExpress.XtraBars;
using BrireLix.QubeXL.Windows.Forms.Properties;
using BrireLix.Spatial.StoryBoard;

namespace BrireLix.QubeXL.Windows.Forms.Forms
{
    using BrireLix.Spatial.VU;

    /// <summary>
    /// WorkSpace form that hosts QubeXL Objects.  Uses DevExpress Diagramming controls.
    /// </summary>
    public partial class frmQubeXLWorkSpace : RibbonForm, IUIUpdate, IStoryBoard, IViewState
    {
        /// <summary>
        /// Status text is written to the log, and errorCount is passed through unchanged;
        /// SetStatusMessage below does the same with an error count of zero.
        /// </summary>
        void SetStatusText(string text, int errorCount)
        {
            AppendLogLine(text, errorCount);
        }

        void SetStatusMessage(string text)
        {
            AppendLogLine(text, 0);
        }

        void HandleBeginUpdate(object sender, EventArgs e)
        {
            // The error form is closed before BeginUpdateData runs; HandleEndUpdate makes the
            // matching EndUpdateData call.
            CloseErrorForm();
            BeginUpdateData();
        }

        void HandleEndUpdate(object sender, EventArgs e)
        {
            EndUpdateData();
        }

        /// <summary>
        /// Selects the item in the tree.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private DevExpress.XtraTreeList.Nodes.TreeListNode SelectObjectNode(object e, bool focus = false)
        {
            // The ancestor chain is pushed onto a stack, so popping yields the root first and the
            // nodes are expanded top-down. For a chain A > B > C, A is expanded, then B, then C.
            if (e is QubeXLObject)
            {
                // Select the container object - if this isn't visible - expand.
                // First, walk the parent's
                {
                    var parents = new Stack<QubeXLObject>();

                    // The loop starts with the object itself, so its own node is expanded as well
                    // as its ancestors.
                    for (QubeXLObject p = ((QubeXLObject)e); p != null; p = p.Parent) parents.Push(p);

                    while (parents.Count > 0)
                    {
                        var p = parents.Pop();

                        // Nodes are matched by reference against the data column value, and n1 is
                        // used without a null check, so every ancestor must already have a node in
                        // the tree.
                        var n1 = treeList.FindNode((n) => p == n.GetValue(dataColumn));

                        n1.Expand();

                        // Also expand objects/tables etc - this may not work on dashboards - so be specific.
                        foreach (TreeListNode n in n1.Nodes)
                        {
                            // Only the first child that holds an ObjectCollection is expanded, and
                            // then the loop stops.
                            if (n.GetValue(dataColumn) is ObjectCollection)
                            {
                                n.Expand();
                                break;
                            }
                        }
                    }
                }

                {
                    // With the ancestors open, the object's own node is looked up. focus decides
                    // whether it also becomes the focused and selected node, and the node is
                    // returned either way.
                    var tn = treeList.FindNode(n => e == n.GetValue(dataColumn));
                    
                    if(focus)
                    {
                        treeList.FocusedNode = tn;
                        treeList.SelectNode(tn);
                    } 

                    return tn;
                }
            }

            // For a Table, the parent object is opened first without focus. Then the node holding
            // the parent's Tables collection is expanded so the table node sits under an open
            // branch.
            if (e is Table)
            {
                Table t = (Table)e;

                if (t.Parent != null) SelectObjectNode(t.Parent, false);
                treeList.FindNode((n) => ((TreeListNode)n).GetValue(dataColumn) == (object)t.Parent?.Tables).Expand();

                var tn = treeList.FindNode(n => e == n.GetValue(dataColumn));

                if (focus)
                {
                    treeList.FocusedNode = tn;
                    treeList.SelectNode(tn);
                }

                return tn;
            }

            if (e is TableRow)
            {
                TableRow tr = (TableRow)e;

                // A TableRow has no node of its own, so it maps to its table's node, which is
                // always focused here whatever focus was passed. A row with no table falls through
                // to the later checks.
                if (tr.Table != null) return SelectObjectNode(tr.Table, true);

            }

            // A Column lives under its parent table node, inside the child that holds an
            // ArrayStringDictionary<Column>. The table node and that child are both expanded
            // before the column is searched for.
            if (e is Column)
            {
                Column c = (Column)e;
                if (c.Parent != null) SelectObjectNode(c.Parent, false);

                var colcol = treeList.FindNode((n) => ((TreeListNode)n).GetValue(dataColumn) == (c.Parent as Table));
                colcol.Expand();
                foreach (TreeListNode n in (colcol).Nodes)
                {
                    if (n.GetValue(dataColumn) is ArrayStringDictionary<Column>)
                    {
                        n.Expand();
                        break;
                    }
                }

                var tn =  treeList.FindNode(n => e == n.GetValue(dataColumn));

                if (focus)
                {
                    treeList.FocusedNode = tn;
                    treeList.SelectNode(tn);
                }

                return tn;
            }

            // Any other type ends here with null, as does a TableRow without a table.
            return null;
        }

        void ClearSearchForm(object sender, FormClosedEventArgs e)
        {
            SearchForm = null;
        }

        void ShowSearchResults(object sender, IDependencyItem e)
        {
            // Search hits always open in the Code view, with the search form's match string and
            // regex passed on. GetNodeForObject gets false as its second argument here, while the
            // dependency handlers pass true.
            PushNavigation(GetNodeForObject(e, false, 0), DisplayType.Code, SearchForm.MatchString, SearchForm.Regex, null);
        }

        private void CalculateModel()
        {
            this.model.Calculate(false);
        }

        private void CalculateModelForItem()
        {
            // Calls the item overload with a null item and the flags false and true, while
            // CalculateModel uses the single-flag overload.
            this.model.Calculate((IDependencyItem)null, false, true);
        }

        private void ShowDependencyItem(object sender, Pair<IDependencyItem, DisplayType> e)
        {
            // The three dependency handlers behave the same way: resolve e.Left to a node and
            // navigate in the requested DisplayType with no search text, regex or group.
            PushNavigation(GetNodeForObject(e.Left, true, 0), e.Right, null, null, null);
        }

        private void ShowDependencyItemSource(object sender, Pair<IDependencyItem, DisplayType> e)
        {
            PushNavigation(GetNodeForObject(e.Left, true, 0), e.Right, null, null, null);
        }

        private void ShowDependencyItemDetails(object sender, Pair<IDependencyItem, DisplayType> e)
        {
            PushNavigation(GetNodeForObject(e.Left, true, 0), e.Right, null, null, null);
        }

        private void ShowTaggedItem(object sender, Tuple<object, DisplayType, int> e)
        {
            // A default DisplayType means no particular view was asked for, so the whole tuple
            // goes to SelectItem instead of to navigation.
            if (e.Item2 == default(DisplayType))
            {
                SelectItem(e);
                return;
            }

            var node = GetNodeForObject(e.Item1, true, 0);

            // Objects that don't resolve to a node are ignored.
            if (node == null)
                return;

            // Item3 is stored in the node's Tag before navigating, which replaces whatever Tag the
            // node had.
            node.Tag = e.Item3;
            PushNavigation(node, e.Item2, null, null, null);
        }

        private void ShowDependencyItemFromObject(object sender, object e)
        {
             // The FromObject handler shows dependents and the FromValue handler shows
             // dependencies. An e that is not an IDependencyItem reaches them as null.
             ShowDependents(e as IDependencyItem);
        }

        private void ShowDependencyItemFromValue(object sender, object e)
        {
            ShowDependencies(e as IDependencyItem);
        }

        private static (int, int) GetLineAndColumn(int length, ref DocumentName document)
        {
            int line = 1, column = 0;

            int charIndex = 0;

            while (charIndex <= length)
            {
                if (document.Path[charIndex] == '\r')
                {
                    // The charIndex < length test keeps the LF lookahead within the scanned range,
                    // so a CR at exactly index length counts as a lone CR.
                    if (charIndex < length && document.Path[charIndex + 1] == '\n')
                    {
                        charIndex += 2;
                        line++;
                        column = 0;
                    }
                    else
                    {
                        charIndex++;
                        line++;
                        column = 0;
                    }
                }
                else
                if (document.Path[charIndex] == '\n')
                {
                    charIndex++;
                    line++;
                    column = 0;
                }
                else
                {
                    column++;
                    charIndex++;
                }
            }

            return (line, column);
        }

        void ClearErrorsForm(object sender, FormClosedEventArgs e)
        {
            ErrorsForm = null;
        }

        private void ShowErrorInstance(object sender, BrireLix.QubeXL.Objects.Model.ErrorInstance e)
        {
            // Error navigation always opens the Code view and passes the error instance's
            // calculation group.
            PushNavigation(GetNodeForObject(e.DependencyItem, true, 0), DisplayType.Code, null, null, e.CalculationGroup);
        }

        private void ShowErrorGroupItem(object sender, Pair<IDependencyItem, DisplayType> e)
        {
            // Here the calculation group is derived from the item's name rather than read from an
            // error instance.
            PushNavigation(GetNodeForObject(e.Left, true, 0), e.Right, null, null, BrireLix.QubeXL.Objects.Model.ErrorInstance.GetCalculationGroup(e.Left.Name));
        }

        private bool IsColumnNode(TreeListNode n)
        {
            return n.GetValue(dataColumn) is Column;
        }

        private void CopySelectedNames(object sender, EventArgs e)
        {
            // Each selected name is wrapped in the same resource string on both sides, and the
            // results are joined with another resource string. Aggregate without a seed needs at
            // least one selected node.
            Clipboard.SetText(treeList.Selection.Select(n=>ResourceStrings.fu(-550137696) + (n.GetValue(dataColumn) as IDependencyItem).Name + ResourceStrings.fu(-550137696)).Aggregate((a, b) => a + ResourceStrings.fu(-550195085) + b));
        }

        private void CopySelectedScripts(object sender, EventArgs e)
        {
            // Nodes with no item, script or code contribute an empty string. The scripts are
            // joined with the model's nested-object name separator.
            Clipboard.SetText(treeList.Selection.Select(n => ((n.GetValue(dataColumn) as IDependencyItem)?.Script?.Code ?? string.Empty)).Aggregate((a, b) => a + BrireLix.QubeXL.Objects.Model.NestedObjectNameSeparator + b));
        }

        private object GetNodeValue(TreeListNode n)
        {
            return n.GetValue(dataColumn);
        }

        private void ShowStoryBoardOn(object sender, EventArgs e)
        {
            // The on, off and reset handlers call SetSelectedReadOnly with true, false and null in
            // turn.
            SetSelectedReadOnly(true);
        }

        private void ShowStoryBoardOff(object sender, EventArgs e)
        {
            SetSelectedReadOnly(false);
        }

        private void ResetStoryBoardVisibility(object sender, EventArgs e)
        {
            SetSelectedReadOnly(null);
        }

        internal static void CopySerializedToClipboard(IBinarySerialize save, string type)
        {
            // The object writes itself to an in-memory stream, which is then placed on the
            // clipboard under the given format name. The writer is flushed first so its buffered
            // bytes reach the stream.
            MemoryStream output = new MemoryStream();

            BinaryWriter bw = new BinaryWriter(output);
            save.Write(bw);
            bw.Flush();
            Clipboard.SetData(type, output.GetBuffer());
        }

        private static void SaveClipSettings(ref ClipboardImportSettings o)
        {
            // Five fields of the settings record are copied to application settings and then saved
            // together.
            Settings.Default.LastClipSeperator = o.Name;
            Settings.Default.LastClipGuessRows = o.Start;
            Settings.Default.LastCsvSeperator =  o.Value;
            Settings.Default.LastCsvGuessRows =  o.Length;
            Settings.Default.LastExcelGuessRows = o.Kind;
            Settings.Default.Save();
        }

        private void OpenRecentFile(object sender, ItemClickEventArgs e)
        {
            // Nothing loads when ConfirmDiscardChanges returns false. The path comes from the
            // clicked item's Tag.
            if (!ConfirmDiscardChanges())
                return;

            // LoadFileAsync is async void, so this returns before loading finishes; failures are
            // reported by LoadFileAsync's own catch.
            LoadFileAsync(e.Item.Tag.ToString());
        }

        private void SaveLastFile(object sender, ItemClickEventArgs e)
        {
            // Removes LastFilePath from the recent-file list.
            RemoveRecentFile(LastFilePath);
        }

        private bool IsSelectButtonLink(BarItemLink e)
        {
            return e.Item == OpenButton;
        }

        private void ClearStoryBoardForm(object sender, FormClosingEventArgs e)
        {
            StoryBoardForm = null;
        }

        private void SaveGridLayout(Stream stream)
        {
            // These three savers match the Action<Stream> shape that CaptureToString accepts.
            ribbonControl.Manager.SaveLayoutToStream(stream);
        }

        private void SaveTreeLayout(Stream stream)
        {
            treeList.SaveLayoutToStream(stream);
        }

        private void SaveDockLayout(Stream stream)
        {
            dockManager.SaveLayoutToStream(stream);
        }

        internal static string CaptureToString(Action<Stream> action)
        {
            MemoryStream outputStream = new MemoryStream();

            action(outputStream);
            // The writer leaves the position at the end, where ReadToEnd would return an empty
            // string, so the stream is rewound first.
            outputStream.Position = 0;

            return new StreamReader(outputStream).ReadToEnd();
        }

        internal static Stream CreateStreamFromString(string data)
        {
            MemoryStream outputStream = new MemoryStream();
            StreamWriter sw = new StreamWriter(outputStream);
            sw.Write(data);
            // Flush moves the buffered characters into the stream before it is rewound. The writer
            // is left undisposed because disposing it would close the returned stream.
            sw.Flush();

            outputStream.Position = 0;
            return outputStream;
        }

        private void ClearLogForm(object sender, FormClosingEventArgs e)
        {
            ODataLogForm = null;
        }

        private void OnProcessExited(object sender, EventArgs e)
        {
            // When the external process exits, its reference is dropped, Run is enabled again and
            // the OData clear button is disabled.
            ExternalProcess = null;
            RunButton.Enabled = true;
            ClearOdataButton.Enabled = false;
        }

        private void AppendOutputLine(object sender, DataReceivedEventArgs e)
        {
            // Each stdout line is wrapped between two resource strings in the shared LogBuffer,
            // and then the whole buffer is pushed to the log form as HTML. DataReceived is raised
            // off the UI thread, so the form update goes through Invoke.
            LogBuffer.Append(ResourceStrings.fu(-550137704));
            LogBuffer.Append(e.Data);
            LogBuffer.Append(ResourceStrings.fu(-550137478));

            if (ODataLogForm != null)
                ODataLogForm.Invoke(new Action(() => ODataLogForm.HtmlText = LogBuffer.ToString()));
        }

        private void AppendErrorLine(object sender, DataReceivedEventArgs e)
        {
            // Error lines use a different opening string from output lines but the same closing
            // string.
            LogBuffer.Append(ResourceStrings.fu(-550137481));
            LogBuffer.Append(e.Data);
            LogBuffer.Append(ResourceStrings.fu(-550137478));

            if (ODataLogForm != null)
                ODataLogForm.Invoke(new Action(() => ODataLogForm.HtmlText = LogBuffer.ToString()));
        }

        private async Task ProcessWorkspaceAsync()
        {
            // The Save As dialog proposes the compressed workspace extension and the model's
            // filename filter.
            SaveFileDialog dialog = new SaveFileDialog
            {
                Title = ResourceStrings.fu(-550215976),
                DefaultExt = BrireLix.QubeXL.Objects.Model.QubeXLCompressedFileExtension,
                Filter = model.FilenameFilter
            };

            if (dialog.ShowDialog() != DialogResult.OK)
                return;

            // The new name is set on the model before SaveDataFile runs and restored if it returns
            // false. Only a successful save is added to the recent list.
            string previousFileName = model.FileName;
            model.FileName = dialog.FileName;

            if (!await SaveDataFile())
                model.FileName = previousFileName;
            else
                AddRecentFile(dialog.FileName);
        }

        private async void LoadFileAsync(string fileName)
        {
            try
            {
                // The wait caption and the disabled bars are set up before the await, and the
                // finally block undoes both whether loading succeeds or throws.
                ShowWaitCaption(model, ResourceStrings.fu(-550216094));
                PendingRefreshHandler?.Invoke(model, EventArgs.Empty);
                SetBarsEnabled(false);

                await model.LoadFileAsync(fileName);

                // After the load, the file name, both script editors, the tree and the ribbon
                // caption are refreshed from the model. The tree is then expanded to TreeDepth
                // levels.
                model.FileName = fileName;
                MainScriptEditor.Text = model.ScriptCode;
                SideScriptEditor.Text = model.ActionScriptCode;
                treeList.RefreshDataSource();
                treeList.Refresh();
                treeList.ExpandToLevel(TreeDepth);
                ribbonControl.ApplicationDocumentCaption = Path.GetFileName(fileName);
                ToolbarVisibleItem.Checked = StoryBoards?.ShowOnOpen == true;
                AddRecentFile(fileName);

                // Script files open with the log panel active. Any other file gets its diagram
                // generated.
                if (fileName.EndsWith(BrireLix.QubeXL.Objects.Model.QubeXLScriptFileExtension))
                    dockManager.ActivePanel = LogPanel;
                else
                    GenerateDiagram(DiagramControl.Diagram);

                // The log line reports the file name and the model's error count after loading.
                AppendLogLine(string.Format(ResourceStrings.fu(-550216100), Path.GetFileName(fileName), model.Errors.Count), 0);
                PendingCalculateHandler?.Invoke(model, EventArgs.Empty);
                SideScriptEditor.ReadOnly = model.ReadOnly;
                StoryBoardItems = model.StoryboardData as StoryBoardList;

                // StoryboardData is cast with as, so missing data or a value that is not a
                // StoryBoardList leaves StoryBoardItems null, and no story board is shown.
                if (StoryBoardItems?.ShowOnOpen == true)
                    ShowStoryBoard(true);
            }
            catch (Exception ex)
            {
                // Any exception from loading or refreshing is shown in a message box, since an
                // exception escaping this async void method could not be caught by the caller.
                MessageBox.Show(ResourceStrings.fu(-550216151) + FormatExceptionMessages(ex));
            }
            finally
            {
                SetBarsEnabled(true);
                HideWaitForm(model, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Empties a directory but keeps the directory itself. Files go first, then each
        /// subdirectory is emptied recursively and removed, because a non-recursive
        /// DirectoryInfo.Delete needs an empty directory.
        /// </summary>
        internal static void ClearDirectory(string temp )
        {
            DirectoryInfo di = new DirectoryInfo(temp);

            foreach (FileInfo fi in di.GetFiles())
            {
                fi.Delete();

            }
            foreach (DirectoryInfo dir in di.GetDirectories())
            {
                ClearDirectory(dir.FullName);
                dir.Delete();
            }
        }

        /// <summary>
        /// This function places the required connector between the diagram items.
        /// </summary>
        /// <param name="baseShape">'From' diagram item</param>
        /// <param name="connectorTargetShape"> 'Target' diagram item</param>
        /// <returns>A connector object.</returns>
        DiagramConnector CreateConnector(DiagramItem baseShape, DiagramShape connectorTargetShape)
        {
            // Connectors use the shared DiagramConnectorStyle, with selecting, editing, deleting,
            // moving and end-point dragging all turned off so the user cannot change them.
            DiagramConnector connector = new DiagramConnector(DiagramConnectorStyle, baseShape, connectorTargetShape)
            {
                CanSelect = false,
                CanEdit = false,
                CanDelete = false,
                CanMove = false,
                CanDragBeginPoint = false,
                CanDragEndPoint = false
            };
            return connector;
        }

        /// <summary>
        /// Creates a generic diagram shape with the given shape definition and the given size.
        /// </summary>
        /// <param name="d">The shape decription</param>
        /// <param name="description">Shape description</param>
        /// <returns></returns>
        DiagramShape CreateShape(ShapeDescription d, string description)
        {
            DiagramShape shape;
            // Every shape starts at the origin with size DiagramScaleX by DiagramScaleY, so the
            // caller places it. Editing, resizing, rotating and deleting are turned off.
            shape = new DiagramShape(d, new RectangleF(0, 0, DiagramScaleX, DiagramScaleY), description)
            {
                CanEdit = false,
                CanResize = false,
                CanRotate = false,
                CanDelete = false
            };
            return shape;
        }

        private (int, int) GetCursorPosition(int length)
        {
            int line = 1, column = 0;

            int charIndex = 0;

            string script = model.ScriptCode;

            while (charIndex <= length)
            {
                if (script[charIndex] == '\r'  )
                {
                    if (charIndex < length && script[charIndex + 1] == '\n')
                    {
                        // Found CrLf pair - Test for next char ( length +1 ) is Lf
                        charIndex += 2;
                        line++;
                        column = 0;
                    }
                    else
                    {
                        charIndex++;
                        line++;
                        column = 0;
                    }
                }
                else
                if (script[charIndex] == '\n')
                {
                    charIndex++;
                    line++;
                    column = 0;
                }
                else
                {
                    column++;
                    charIndex++;
                }
            }

            return (line, column);
        }

    }
}
