/*
 * Main ribbon workspace window for editing a model. The constructor builds the UI, hands model
 * progress and busy events to the status bar and a nested wait form, and gives both script editors
 * the same script globals. It also applies saved settings to the UI and to process-wide statics.
 * The object tree is virtual: it starts from the RootNode sentinel, and LoadChildNodes expands
 * each node into the model, its grouped collections and their items. SetNodeImage picks an icon by
 * the runtime type of each node's value. ShowWaitCaption and HideWaitForm must be called in pairs
 * because they share the WaitFormDepth counter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Ribbon;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.StoryBoard;
using BrireLix.QubeXL.Windows.Forms.Controls;
using BrireLix.QubeXL.Windows.Forms.Scripting;

namespace BrireLix.QubeXL.Windows.Forms.Forms
{
    public partial class frmQubeXLWorkSpace : DevExpress.XtraBars.Ribbon.RibbonForm, IUIUpdate, IStoryBoard, IViewState
    {
        /// <summary>
        /// Static handle to the workspace; the constructor sets it only after setup has got past
        /// the settings steps, so a constructor that throws earlier leaves any earlier value in
        /// place.
        /// </summary>
        public static frmQubeXLWorkSpace TheWorkSpace;

        /// <summary>
        /// Sentinel used as the tree's data source; LoadChildNodes recognises it by reference and
        /// answers with the model as the single top-level child.
        /// </summary>
        readonly object RootNode = new object();

        /// <summary>Tabular model root object</summary>
        BrireLix.QubeXL.Objects.Model model = new BrireLix.QubeXL.Objects.Model();

        /// <summary>
        /// Timer for timer events
        /// </summary>
        System.Windows.Forms.Timer RefreshTimer = new System.Windows.Forms.Timer();

        int LastSelectedIndex = -1;

        readonly List<NavigationEntry> PendingItems = new List<NavigationEntry>();

        /// <summary>
        /// Number of StartingBusyProcess notifications not yet matched by EndingBusyProcess; the
        /// wait form is shown at the first and closed when this returns to zero.
        /// </summary>
        int WaitFormDepth;

        /// <summary>Class for view state save and restore</summary>
        PersistWindowState WindowStatePersister;

        public string[] Args;

        bool HasPendingChanges;

        private frmSearch SearchForm;

        frmErrors ErrorsForm;

        int SelectionIndex;

        BarButtonItem OpenButton;

        string LastFilePath;

        float DiagramScaleX = 100f;

        float DiagramScaleY = 100f;

        DevExpress.Diagram.Core.ConnectorType DiagramConnectorStyle = DevExpress.Diagram.Core.ConnectorType.Straight;

        bool IsDirty;

        bool IsCalculating;

        System.EventHandler PendingCalculateHandler;

        System.EventHandler PendingRefreshHandler;

        System.EventHandler PendingCloseHandler;

        StoryBoardList StoryBoardItems = new StoryBoardList();

        frmStoryBoard StoryBoardForm;

        Process ExternalProcess;

        private frmOdataLog ODataLogForm;

        private StringBuilder LogBuffer = new StringBuilder();

        private object SelectedObject;

        private Rectangle anchorBounds;

        private static string BlankValue = string.Empty;

        private BarButtonItem SaveAsFileButton;
        private BarSubItem RecentFilesMenu;

        public frmQubeXLWorkSpace()
        {
            // Any exception during setup is caught and reported in a message box, so the form can
            // still open with some of its wiring incomplete.
            try
            {
                // Holding Shift while the form is created skips window-state persistence, leaving
                // WindowStatePersister null for this session.
                if (Control.ModifierKeys != Keys.Shift)
                {
                    WindowStatePersister = new PersistWindowState();
                    WindowStatePersister.Parent = this;
                    WindowStatePersister.RegistryPath = ResourceStrings.fu(-550216686);
                }

                // The controls must exist before the tree, editors and ribbon items below are
                // configured.
                BuildWorkspaceUi();
                // Binding to the sentinel makes the tree ask LoadChildNodes for every level,
                // starting with the RootNode branch.
                treeList.DataSource = RootNode;
                // The caption is a format string filled with the assembly version.
                Text = string.Format(ResourceStrings.fu(-550216457), typeof(frmQubeXLWorkSpace).Assembly.GetName().Version);
                // The storyboard list is handed to the model through a cast; if the cast fails,
                // the exception goes to the catch below.
                model.StoryboardData = (System.Xml.Serialization.IXmlSerializable)StoryBoardItems;
                model.ProgressNotify += SetStatusText;
                model.ScriptProgressNotify += SetStatusMessage;
                model.BeforeCalculate += HandleBeginUpdate;
                model.AfterCalculate += HandleEndUpdate;
                DiagramControl.ShowRequested += ShowObject;

                var host = new Host(this);
                var fileSystem = new BrireLix.QubeXL.Objects.FileSystem();

                // The lexer gets fresh, separate object instances under each global name so that
                // the editor can parse and complete against their types. The live objects are
                // registered with the model further down.
                MainScriptEditor.Lexer = (Veldevik.Syntax.Lexer.ILexer)ScriptEditHelpers.GetJSParser(new Dictionary<string, object>
                {
                    [ResourceStrings.fu(-550201790)] = new global::QubeXL.Objects.Model(),
                    [ResourceStrings.fu(-550216475)] = new global::QubeXL.Objects.Host(),
                    [ResourceStrings.fu(-550190242)] = new global::QubeXL.Objects.FileSystem()
                });
                ScriptEditHelpers.SetEditorMenus(MainScriptEditor, ResourceStrings.fu(-550201692), ResourceStrings.fu(-550201715), ResourceStrings.fu(-550216494), null);
                ScriptEditHelpers.SetEditorCompletions(MainScriptEditor, model, null, null, null);

                SideScriptEditor.Lexer = (Veldevik.Syntax.Lexer.ILexer)ScriptEditHelpers.GetJSParser(new Dictionary<string, object>
                {
                    [ResourceStrings.fu(-550201790)] = new global::QubeXL.Objects.Model(),
                    [ResourceStrings.fu(-550216475)] = new global::QubeXL.Objects.Host(),
                    [ResourceStrings.fu(-550190242)] = new global::QubeXL.Objects.FileSystem()
                });
                // Same lexer and completion setup as the main editor; only the third menu argument
                // differs.
                ScriptEditHelpers.SetEditorMenus(SideScriptEditor, ResourceStrings.fu(-550201692), ResourceStrings.fu(-550201715), ResourceStrings.fu(-550216505), null);
                ScriptEditHelpers.SetEditorCompletions(SideScriptEditor, model, null, null, null);

                // These keys match the Host and FileSystem keys given to the lexers, so the names
                // the editors complete are the ones scripts receive at run time.
                model.SetScriptVariable(ResourceStrings.fu(-550216475), host);
                model.SetScriptVariable(ResourceStrings.fu(-550190242), fileSystem);
                ScriptEditHelpers.EnableCodeDragDrop(SideScriptEditor, model);
                ScriptEditHelpers.EnableCodeDragDrop(MainScriptEditor, model);

                treeList.OptionsCustomization.ShowBandsInCustomizationForm = true;
                treeList.OptionsCustomization.UseAdvancedCustomizationForm = DevExpress.Utils.DefaultBoolean.True;

                // One saved setting drives the ribbon value and two static limits, so the limits
                // apply to every Column and TableRow in the process, not just this model.
                MaxParallelismItem.EditValue = BrireLix.QubeXL.Windows.Forms.Properties.Settings.Default.MaxColumnConcurrency;
                BrireLix.QubeXL.Objects.Column.MaxParallelism = BrireLix.QubeXL.Windows.Forms.Properties.Settings.Default.MaxColumnConcurrency;
                BrireLix.QubeXL.Objects.TableRow.MaxParallelism = BrireLix.QubeXL.Windows.Forms.Properties.Settings.Default.MaxColumnConcurrency;
                TheWorkSpace = this;
                model.numBackups = BrireLix.QubeXL.Windows.Forms.Properties.Settings.Default.NumBackups;
                NumBackupsItem.EditValue = model.numBackups;
                DarkModeInScriptItem.Checked = BrireLix.QubeXL.Windows.Forms.Properties.Settings.Default.UseDarkModeInScript;
                ucColumnEdit.ObjectInspector = LogResults;
                // Allows DevExpress layout deserialization to accept types from the model objects
                // assembly.
                DevExpress.Utils.DeserializationSettings.RegisterTrustedAssembly(typeof(BrireLix.QubeXL.Objects.Table).Assembly);
                // Password prompts for the model and spatial layers are static callbacks, so the
                // last constructed workspace handles prompts for the whole process.
                BrireLix.QubeXL.Objects.Model.TheParameters.PromptPassword = PromptModelPassword;
                BrireLix.Spatial.Parameters.TheParameters.PromptPassword = PromptSpatialPassword;
                OdataBasePathItem.EditValue = BrireLix.QubeXL.Windows.Forms.Properties.Settings.Default.OdataBasePath;
                // Busy-process notifications drive the nested wait form through ShowWaitCaption,
                // UpdateWaitDescription and HideWaitForm.
                model.StartingBusyProcess += ShowWaitCaption;
                model.NotifyBusyProcess += UpdateWaitDescription;
                model.EndingBusyProcess += HideWaitForm;
            }
            catch (Exception ex)
            {
                // The resource prefix is followed by the formatted messages of the exception.
                MessageBox.Show(ResourceStrings.fu(-550216524) + FormatExceptionMessages(ex));
            }
        }

        private void ShowObject(object sender, object obj)
        {
            // The requested object's node is looked up and selected.
            GetNodeForObject(obj, true, 0);
        }

        private TreeListNode GetNodeForObject(object obj, bool select, int depth)
        {
            // The depth argument is not used; the lookup and selection go straight to
            // SelectObjectNode.
            return SelectObjectNode(obj, select);
        }

        private void ShowWaitCaption(object sender, string caption)
        {
            // Only the outermost start opens the wait form, and it is not reopened if a splash
            // form is already showing. Inner starts just replace the caption.
            if (WaitFormDepth == 0 && !SplashManager.IsSplashFormVisible)
            {
                SplashManager.ShowWaitForm();
            }

            SplashManager.SetWaitFormCaption(caption);

            // The depth counts every start, even one that found a splash form already visible, so
            // each start needs its own matching end.
            WaitFormDepth++;
        }

        private void UpdateWaitDescription(object sender, string message)
        {
            // Description updates are dropped when no splash form is visible.
            if (SplashManager.IsSplashFormVisible)
            {
                SplashManager.SetWaitFormDescription(message);
            }
        }

        private void HideWaitForm(object sender, EventArgs e)
        {
            // The guard keeps an unmatched end from driving the depth below zero.
            if (WaitFormDepth > 0)
            {
                WaitFormDepth--;
            }

            // Two starts raise the depth to 2. The first end lowers it to 1 and the form stays;
            // the second lowers it to 0 and closes it.
            if (WaitFormDepth == 0 && SplashManager.IsSplashFormVisible)
            {
                SplashManager.CloseWaitForm();
            }
        }

        private string GetTitleText()
        {
            return ResourceStrings.fu(-550216553);
        }

        private string GetStatusText()
        {
            return ResourceStrings.fu(-550216330);
        }

        public BrireLix.QubeXL.Objects.Model Model
        {
            get
            {
                return model;
            }
        }

        /// <summary>
        /// Supplies the children of each virtual node. Tests run in order and the first match wins,
        /// so a value that fits several branches takes the earliest one; a value matching none,
        /// such as an annotation KeyValuePair, gets no children and stays a leaf.
        /// </summary>
        private void LoadChildNodes(object sender, VirtualTreeGetChildNodesInfo e)
        {
            if (e.Node == RootNode)
            {
                e.Children = new BrireLix.QubeXL.Objects.Model[] { model };
                return;
            }

            if (e.Node is BrireLix.QubeXL.Objects.Model rootModel)
            {
                // The model has one child: a List copied from Objects at expand time. The List
                // branch below expands that copy, so objects added later appear only when the node
                // is loaded again.
                e.Children = new object[] { rootModel.Objects.ToList<BrireLix.QubeXL.Objects.QubeXLObject>() };
                return;
            }

            if (e.Node is BrireLix.QubeXL.Objects.Annotations annotations)
            {
                // Annotations expand into their key/value pairs, which then show as leaves.
                e.Children = annotations.ToArray<KeyValuePair<string, string>>();
                return;
            }

            if (e.Node is List<BrireLix.QubeXL.Objects.QubeXLObject> objectList)
            {
                e.Children = objectList.ToArray();
                return;
            }

            if (e.Node is BrireLix.QubeXL.Objects.ObjectCollection objects)
            {
                e.Children = objects.ToArray<BrireLix.QubeXL.Objects.QubeXLObject>();
                return;
            }

            if (e.Node is BrireLix.QubeXL.Objects.QubeXLObject.TableCollection tables)
            {
                e.Children = tables.ToArray<BrireLix.QubeXL.Objects.Table>();
                return;
            }

            if (e.Node is BrireLix.QubeXL.Objects.QubeXLObject.DashboardCollection dashboards)
            {
                e.Children = dashboards.ToArray<BrireLix.QubeXL.Objects.Dashboard>();
                return;
            }

            if (e.Node is BrireLix.QubeXL.Objects.QubeXLObject qubeObject)
            {
                // Only non-empty groups are added, in the order annotations, tables, dashboards,
                // children, so an object with nothing in it shows no expand arrow. Each group
                // becomes a node that a later call expands.
                var children = new List<object>();
                if (((Dictionary<string, string>)qubeObject.Annotations).Count > 0)
                {
                    children.Add(qubeObject.Annotations);
                }

                if (qubeObject.Tables.Count > 0)
                {
                    children.Add(qubeObject.Tables);
                }

                if (qubeObject.Dashboards.Count > 0)
                {
                    children.Add(qubeObject.Dashboards);
                }

                if (qubeObject.Children.Count > 0)
                {
                    children.Add(qubeObject.Children);
                }

                e.Children = children.ToArray();
                return;
            }

            if (e.Node is BrireLix.QubeXL.Objects.Table table)
            {
                var children = new List<object>();
                // Table annotations are checked for null before the count is read; a table without
                // annotations simply has no annotations group.
                if (table.Annotations != null && ((Dictionary<string, string>)table.Annotations).Count > 0)
                {
                    children.Add(table.Annotations);
                }

                if (table.Columns.Count > 0)
                {
                    children.Add(table.Columns);
                }

                if (table.Formulae.Count > 0)
                {
                    children.Add(table.Formulae);
                }

                if (table.ALModels.Count > 0)
                {
                    children.Add(table.ALModels);
                }

                e.Children = children.ToArray();
                return;
            }

            if (e.Node is BrireLix.QubeXL.Objects.ArrayStringDictionary<BrireLix.QubeXL.Objects.Column> columns)
            {
                // Column, formula and AL model dictionaries are given to the tree directly through
                // their IList view rather than copied.
                e.Children = (IList)columns;
                return;
            }

            if (e.Node is BrireLix.QubeXL.Objects.ArrayStringDictionary<BrireLix.QubeXL.Objects.Formula> formulae)
            {
                e.Children = (IList)formulae;
                return;
            }

            if (e.Node is BrireLix.QubeXL.Objects.ArrayStringDictionary<BrireLix.QubeXL.Objects.ALModel> alModels)
            {
                e.Children = (IList)alModels;
            }
        }

        /// <summary>
        /// Chooses the icon by testing the node's value in order; the first match wins. Some types
        /// share an icon: a column dictionary uses the table icon 13, and both object-list kinds
        /// use 12.
        /// </summary>
        private void SetNodeImage(object sender, GetStateImageEventArgs e)
        {
            // The node's underlying object is read from dataColumn, not from the node tag.
            object value = e.Node.GetValue(dataColumn);
            if (value is BrireLix.QubeXL.Objects.Model)
            {
                e.NodeImageIndex = 0;
                return;
            }

            if (value is BrireLix.QubeXL.Objects.Annotations)
            {
                e.NodeImageIndex = 10;
                return;
            }

            if (value is List<BrireLix.QubeXL.Objects.QubeXLObject>)
            {
                e.NodeImageIndex = 12;
                return;
            }

            if (value is BrireLix.QubeXL.Objects.ObjectCollection)
            {
                e.NodeImageIndex = 12;
                return;
            }

            if (value is BrireLix.QubeXL.Objects.QubeXLObject.TableCollection)
            {
                e.NodeImageIndex = 8;
                return;
            }

            if (value is BrireLix.QubeXL.Objects.QubeXLObject)
            {
                e.NodeImageIndex = 11;
                return;
            }

            if (value is KeyValuePair<string, string>)
            {
                e.NodeImageIndex = 9;
                return;
            }

            if (value is BrireLix.QubeXL.Objects.Table)
            {
                e.NodeImageIndex = 13;
                return;
            }

            if (value is BrireLix.QubeXL.Objects.Column)
            {
                e.NodeImageIndex = 14;
                return;
            }

            if (value is BrireLix.QubeXL.Objects.ArrayStringDictionary<BrireLix.QubeXL.Objects.Column>)
            {
                e.NodeImageIndex = 13;
                return;
            }

            if (value is BrireLix.QubeXL.Objects.ArrayStringDictionary<BrireLix.QubeXL.Objects.Formula>)
            {
                e.NodeImageIndex = 2;
                return;
            }

            if (value is BrireLix.QubeXL.Objects.ArrayStringDictionary<BrireLix.QubeXL.Objects.ALModel>)
            {
                e.NodeImageIndex = 18;
                return;
            }

            if (value is BrireLix.QubeXL.Objects.Formula)
            {
                e.NodeImageIndex = 1;
                return;
            }

            if (value is BrireLix.QubeXL.Objects.QubeXLObject.DashboardCollection)
            {
                e.NodeImageIndex = 16;
                return;
            }

            if (value is BrireLix.QubeXL.Objects.Dashboard)
            {
                e.NodeImageIndex = 15;
                return;
            }

            if (value is BrireLix.QubeXL.Objects.ALModel)
            {
                // A value that matches none of the tests keeps whatever image index the event
                // already held.
                e.NodeImageIndex = 17;
            }
        }
    }
}
