/*
 * Shows, in a DevExpress virtual tree, the items that depend on a given item or that it depends
 * on, fetching each level from the model only when the tree asks for it. The constructor roots the
 * tree at the item, or at a marker object when the item is null. The tree then calls
 * TreeList1_VirtualTreeGetChildNodes for each node's children, which uses GetDependents or
 * GetPrecedents according to the toggle, and TreeList1_VirtualTreeGetCellValue for each cell.
 * SetTitle reloads the data source, so toggling or refreshing rebuilds the whole tree. Toolbar
 * buttons pass the focused row to the select handler or raise ItemNavigate.
 */
using DevExpress.Utils;
using DevExpress.Utils.Svg;
using DevExpress.XtraBars;
using DevExpress.XtraBars.ToolbarForm;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using BrireLix.QubeXL.Objects;
using System;
using System.Linq;

namespace BrireLix.QubeXL.Windows.Forms.Forms
{
    public class frmDependencies : ToolbarForm
    {
        #region Fields

        private Model _model;
        private bool _isDependents = true;
        private IDependencyItem _item;
        private EventHandler<Pair<IDependencyItem, DisplayType>> _itemNavigate;
        private Action<object> _selectItem;

        /// <summary>
        /// Marker root used when there is no item; both tree handlers compare nodes against it by
        /// reference and ask the model with a null item for its children.
        /// </summary>
        private object nullableObject = new object();

        private System.ComponentModel.IContainer components;
        private ToolbarFormControl toolbarFormControl1;
        private ToolbarFormManager toolbarFormManager1;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private BarButtonItem biRefresh;
        private TreeList treeList1;
        private TreeListColumn colName;
        private TreeListColumn colIndex;
        private TreeListColumn colType;
        private TreeListColumn colIsChanged;
        private BarToggleSwitchItem biIsDependents;
        private BarButtonItem biSelectInDesigner;
        private TreeListColumn colFullyQualifiedParent;
        private BarButtonItem biGo;
        private TreeListColumn colExtra;

        #endregion

        #region Constructor

        public frmDependencies(Model model, IDependencyItem item, bool isDependents)
        {
            InitializeComponent();

            _model = model; _isDependents = isDependents;
            _item = item;
            treeList1.DataSource = item ?? nullableObject;

            // Keeps the toggle in step with the direction passed in, since the designer starts it
            // checked.
            biIsDependents.Checked = isDependents;

            SetTitle();
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised by the Go button with the focused item and DisplayType.Code.
        /// </summary>
        public event EventHandler<Pair<IDependencyItem, DisplayType>> ItemNavigate { add { _itemNavigate += value; } remove { _itemNavigate -= value; } }

        #endregion

        #region Members

        private void SetTitle()
        {
            // Refreshing first makes the tree query its children again, so a changed direction or
            // root takes effect; the title then names the root, or "(null)" when there is none.
            treeList1.RefreshDataSource();
            Text = (_isDependents
                                    ? "Dependents of "
                                    : "Precedents of ") + (_item?.Name ?? "(null)");
        }

        private IDependencyItem CurrentItem()
        {
            return treeList1.GetFocusedRow() as IDependencyItem;
        }

        private void BiIsDependents_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            _isDependents = biIsDependents.Checked;
            SetTitle();
        }

        private void BiRefresh_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Drops the current item and re-roots at the marker, so the top level comes from the
            // model queried with null and the title reads "(null)".
            _item = null;
            treeList1.DataSource = nullableObject;
            SetTitle();
        }

        private void BiSelectInDesigner_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Calls the delegate from SetSelectItemHandler directly, so that handler must be set
            // first; it receives null when the focused row is not an IDependencyItem.
            SelectItem(CurrentItem());
        }

        private void BiGo_ItemClick(object sender, ItemClickEventArgs e)
        {
            var item = CurrentItem();
            // Nothing is raised when no row is focused or the focused row is the marker root.
            if (item != null)
            {
                _itemNavigate?.Invoke(this, new Pair<IDependencyItem, DisplayType>(item, DisplayType.Code));
            }
        }

        public Action<object> SelectItem => _selectItem;

        internal void SetSelectItemHandler(Action<object> selectItem)
        {
            _selectItem = selectItem;
        }

        #endregion

        #region Event Handlers

        private void TreeList1_VirtualTreeGetChildNodes(object sender, VirtualTreeGetChildNodesInfo e)
        {
            try
            {
                // The marker's children are the model's result for a null item.
                if (e.Node == nullableObject)
                {
                    e.Children = _isDependents ? _model.GetDependents(null).ToList() : _model.GetPrecedents(null).ToList();
                }
                else
                if (e.Node is IDependencyItem item)
                {
                    if (_isDependents) e.Children = _model.GetDependents(item).ToList();
                    else e.Children = _model.GetPrecedents(item).ToList();
                }
            }
            catch (Exception ex)
            {
                // Model errors are shown to the user and no children are assigned, so the
                // exception does not escape the tree callback.
                System.Windows.Forms.MessageBox.Show(ex.Message, "Dependencies", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        private void TreeList1_VirtualTreeGetCellValue(object sender, VirtualTreeGetCellValueInfo e)
        {
            if (e.Node == nullableObject)
            {
                // The return runs for every column, so the marker row shows "(Self)" under Name
                // and leaves every other cell empty.
                if (e.Column == colName) e.CellData = "(Self)"; return;
            }

            if (e.Node is IDependencyItem item1)
            {
                if (e.Column == colFullyQualifiedParent)
                {
                    e.CellData = item1.FullParentName;
                }
                else
                if (e.Column == colName)
                {
                    e.CellData = item1.Name;
                }
                else
                if (e.Column == colIndex)
                {
                    e.CellData = item1.Index;
                }
                else
                if (e.Column == colIsChanged)
                {
                    e.CellData = item1.Changed;
                }
                else
                if (e.Column == colType)
                {
                    // The first matching type wins; an item of none of these four types leaves the
                    // Type cell empty.
                    if (item1 is QubeXLObject)
                    {
                        e.CellData = "QubeXL";
                    }
                    else
                    if (item1 is Formula)
                    {
                        e.CellData = "Formula";
                    }
                    else
                    if (item1 is Column)
                    {
                        e.CellData = "Column";
                    }
                    else
                    if (item1 is Table)
                    {
                        e.CellData = "Table";
                    }
                }
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        #region Designer

        /// <summary>
        /// Every column is unbound with an empty field name, so its values come only from
        /// TreeList1_VirtualTreeGetCellValue; colExtra has no branch there and stays empty.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var superToolTip1 = new SuperToolTip();
            var toolTipItem1 = new ToolTipItem();
            var superToolTip2 = new SuperToolTip();
            var toolTipItem2 = new ToolTipItem();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDependencies));
            toolbarFormControl1 = new ToolbarFormControl();
            toolbarFormManager1 = new ToolbarFormManager(components);
            barDockControlTop = new BarDockControl();
            barDockControlBottom = new BarDockControl();
            barDockControlLeft = new BarDockControl();
            barDockControlRight = new BarDockControl();
            biRefresh = new BarButtonItem();
            biIsDependents = new BarToggleSwitchItem();
            biSelectInDesigner = new BarButtonItem();
            biGo = new BarButtonItem();
            treeList1 = new TreeList();
            colFullyQualifiedParent = new TreeListColumn();
            colName = new TreeListColumn();
            colIndex = new TreeListColumn();
            colType = new TreeListColumn();
            colIsChanged = new TreeListColumn();
            colExtra = new TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)toolbarFormControl1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)toolbarFormManager1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)treeList1).BeginInit();
            SuspendLayout();
            // 
            // toolbarFormControl1
            // 
            toolbarFormControl1.Location = new System.Drawing.Point(0, 0);
            toolbarFormControl1.Manager = toolbarFormManager1;
            toolbarFormControl1.Name = "toolbarFormControl1";
            toolbarFormControl1.Size = new System.Drawing.Size(800, 31);
            toolbarFormControl1.TabIndex = 0;
            toolbarFormControl1.TabStop = false;
            toolbarFormControl1.TitleItemLinks.Add(biRefresh);
            toolbarFormControl1.TitleItemLinks.Add(biIsDependents, true);
            toolbarFormControl1.TitleItemLinks.Add(biSelectInDesigner);
            toolbarFormControl1.TitleItemLinks.Add(biGo);
            toolbarFormControl1.ToolbarForm = this;
            // 
            // toolbarFormManager1
            // 
            toolbarFormManager1.DockControls.Add(barDockControlTop);
            toolbarFormManager1.DockControls.Add(barDockControlBottom);
            toolbarFormManager1.DockControls.Add(barDockControlLeft);
            toolbarFormManager1.DockControls.Add(barDockControlRight);
            toolbarFormManager1.Form = this;
            toolbarFormManager1.Items.AddRange(new BarItem[] { biRefresh, biIsDependents, biSelectInDesigner, biGo });
            toolbarFormManager1.MaxItemId = 11;
            // 
            // barDockControlTop
            // 
            barDockControlTop.CausesValidation = false;
            barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            barDockControlTop.Location = new System.Drawing.Point(0, 31);
            barDockControlTop.Manager = toolbarFormManager1;
            barDockControlTop.Size = new System.Drawing.Size(800, 0);
            // 
            // barDockControlBottom
            // 
            barDockControlBottom.CausesValidation = false;
            barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            barDockControlBottom.Location = new System.Drawing.Point(0, 450);
            barDockControlBottom.Manager = toolbarFormManager1;
            barDockControlBottom.Size = new System.Drawing.Size(800, 0);
            // 
            // barDockControlLeft
            // 
            barDockControlLeft.CausesValidation = false;
            barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            barDockControlLeft.Location = new System.Drawing.Point(0, 31);
            barDockControlLeft.Manager = toolbarFormManager1;
            barDockControlLeft.Size = new System.Drawing.Size(0, 419);
            // 
            // barDockControlRight
            // 
            barDockControlRight.CausesValidation = false;
            barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            barDockControlRight.Location = new System.Drawing.Point(800, 31);
            barDockControlRight.Manager = toolbarFormManager1;
            barDockControlRight.Size = new System.Drawing.Size(0, 419);
            // 
            // biRefresh
            // 
            biRefresh.Caption = "";
            biRefresh.Id = 4;
            biRefresh.ImageOptions.SvgImage = (SvgImage)resources.GetObject("");
            biRefresh.ItemShortcut = new BarShortcut(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A);
            biRefresh.Name = "biRefresh";
            toolTipItem1.Text = "";
            superToolTip1.Items.Add(toolTipItem1);
            biRefresh.SuperTip = superToolTip1;
            biRefresh.ItemClick += new ItemClickEventHandler(BiRefresh_ItemClick);
            // 
            // biIsDependents
            // 
            biIsDependents.BindableChecked = true;
            biIsDependents.Caption = "";
            biIsDependents.Checked = true;
            biIsDependents.Id = 7;
            biIsDependents.ItemShortcut = new BarShortcut(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D);
            biIsDependents.Name = "biIsDependents";
            biIsDependents.ShortcutKeyDisplayString = "";
            biIsDependents.CheckedChanged += new ItemClickEventHandler(BiIsDependents_CheckedChanged);
            // 
            // biSelectInDesigner
            // 
            biSelectInDesigner.Caption = "";
            biSelectInDesigner.Id = 9;
            biSelectInDesigner.ImageOptions.SvgImage = (SvgImage)resources.GetObject("");
            biSelectInDesigner.Name = "biSelectInDesigner";
            biSelectInDesigner.ItemClick += new ItemClickEventHandler(BiSelectInDesigner_ItemClick);
            // 
            // biGo
            // 
            biGo.Caption = "";
            biGo.Id = 10;
            biGo.ImageOptions.SvgImage = (SvgImage)resources.GetObject("");
            biGo.ItemShortcut = new BarShortcut(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C);
            biGo.Name = "biGo";
            toolTipItem2.Text = "";
            superToolTip2.Items.Add(toolTipItem2);
            biGo.SuperTip = superToolTip2;
            biGo.ItemClick += new ItemClickEventHandler(BiGo_ItemClick);
            // 
            // treeList1
            // 
            treeList1.Columns.AddRange(new TreeListColumn[] { colFullyQualifiedParent, colName, colType, colExtra, colIndex, colIsChanged });
            treeList1.Dock = System.Windows.Forms.DockStyle.Fill;
            treeList1.Location = new System.Drawing.Point(0, 31);
            treeList1.MenuManager = toolbarFormManager1;
            treeList1.Name = "treeList1";
            treeList1.OptionsBehavior.Editable = false;
            treeList1.OptionsBehavior.ReadOnly = true;
            treeList1.OptionsFilter.ExpandNodesOnFiltering = true;
            treeList1.OptionsFilter.ShowAllValuesInFilterPopup = true;
            treeList1.OptionsFind.AlwaysVisible = true;
            treeList1.OptionsView.FocusRectStyle = DrawFocusRectStyle.RowFocus;
            treeList1.OptionsView.ShowAutoFilterRow = true;
            treeList1.Size = new System.Drawing.Size(800, 419);
            treeList1.TabIndex = 6;
            treeList1.ViewStyle = TreeListViewStyle.TreeView;
            treeList1.VirtualTreeGetChildNodes += new VirtualTreeGetChildNodesEventHandler(TreeList1_VirtualTreeGetChildNodes);
            treeList1.VirtualTreeGetCellValue += new VirtualTreeGetCellValueEventHandler(TreeList1_VirtualTreeGetCellValue);
            // 
            // colFullyQualifiedParent
            // 
            colFullyQualifiedParent.Caption = "";
            colFullyQualifiedParent.FieldName = "";
            colFullyQualifiedParent.Name = "colFullyQualifiedParent";
            colFullyQualifiedParent.UnboundDataType = typeof(string);
            colFullyQualifiedParent.Visible = true;
            colFullyQualifiedParent.VisibleIndex = 0;
            // 
            // colName
            // 
            colName.Caption = "";
            colName.FieldName = "";
            colName.Name = "colName";
            colName.UnboundDataType = typeof(string);
            colName.Visible = true;
            colName.VisibleIndex = 1;
            // 
            // colIndex
            // 
            colIndex.Caption = "";
            colIndex.FieldName = "";
            colIndex.Name = "colIndex";
            colIndex.UnboundDataType = typeof(int);
            colIndex.Visible = true;
            colIndex.VisibleIndex = 4;
            // 
            // colType
            // 
            colType.Caption = "";
            colType.FieldName = "";
            colType.Name = "colType";
            colType.UnboundDataType = typeof(string);
            colType.Visible = true;
            colType.VisibleIndex = 2;
            // 
            // colIsChanged
            // 
            colIsChanged.Caption = "";
            colIsChanged.FieldName = "";
            colIsChanged.Name = "colIsChanged";
            colIsChanged.UnboundDataType = typeof(bool);
            colIsChanged.Visible = true;
            colIsChanged.VisibleIndex = 5;
            // 
            // colExtra
            // 
            colExtra.Caption = "";
            colExtra.FieldName = "";
            colExtra.Name = "colExtra";
            colExtra.UnboundDataType = typeof(string);
            colExtra.Visible = true;
            colExtra.VisibleIndex = 3;
            // 
            // frmDependencies
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(800, 450);
            Controls.Add(treeList1);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            Controls.Add(toolbarFormControl1);
            IconOptions.SvgImage = (SvgImage)resources.GetObject("");
            Name = "frmDependencies";
            Text = "";
            ToolbarFormControl = toolbarFormControl1;
            ((System.ComponentModel.ISupportInitialize)toolbarFormControl1).EndInit();
            ((System.ComponentModel.ISupportInitialize)toolbarFormManager1).EndInit();
            ((System.ComponentModel.ISupportInitialize)treeList1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
