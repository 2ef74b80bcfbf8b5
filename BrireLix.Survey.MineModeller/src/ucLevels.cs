/*
 * Lists the graphic layers of the container's graphics file in a multi-select grid and lets the
 * user pull each layer's contents again from the database source recorded on that layer.
 * SetContainer must run first, because it hooks the graphics' LayersChanged and FileChanged
 * events. Those handlers, like the Items setter, rebuild the grid's data list from _layers. The
 * Synchronise and Refresh actions walk the selected rows and build a source object, chosen by name
 * through GetEntry from the static Sources table. They copy each layer's connection settings onto
 * it and write any failure back onto the layer. Progress runs from the source through
 * ShowPercentage into the status strip, bracketed by ShowProgress and ShowNormal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using BrireLix.Survey.MineModellerBLL;
using BrireLix.Survey.MineModellerDAL;
using BrireLix.Survey.MineModellerGAL;
using Syncfusion.Windows.Forms.Tools;
using System.Linq;

namespace BrireLix.Survey.MineModeller
{
    // A user control that has the job of managing the graphic data layers in a graphics file
    public class ucLevels : UserControl, IEditorDocument
    {
        #region Private Members

        /// <summary>
        /// Set by SetContainer; the synchronise, refresh and filter handlers dereference it to
        /// reach Graphics without a check, so it must be set before those actions run.
        /// </summary>
        private IEditContainer _container = null;
        /// <summary>
        /// Holds the list last given to Items; the event handlers reassign it to themselves to
        /// rebuild the grid.
        /// </summary>
        private IGraphicLayerList _layers;

        private IContainer components;
        private Button buttonClose;
        private GridControl gridLayerList;
        private GridView gridViewLayers;
        private ContextMenuStrip contextMenuLayers;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private Panel panelGrid;
        private Panel panel1;
        private GridColumn gridColumn1;
        private GridColumn gridColumn2;
        private GridColumn gridColumn3;
        private Button buttonEditLayer;
        private Button buttonSynchronise;
        private Button buttonSource;
        /// <summary>
        /// This is the only way to reach button_Refresh_Click, since no button in panel1 is wired
        /// to that handler.
        /// </summary>
        private ToolStripMenuItem menuRefresh;
        private ToolStripMenuItem menuSynchronise;
        private ToolStripMenuItem menuEditLayer;
        private ToolStripMenuItem menuSource;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel barState;
        private ToolStripProgressBar barProgress;
        private StatusStripButton barBusy;
        private GridColumn gridColumn4;
        private Button buttonApplyFilter;
        private ToolTip toolTip1;

        #endregion

        #region Constructor

        public ucLevels()
        {
            // Wires every child control, but no DataSource is set here, so the grid stays empty
            // until Items is assigned.
            InitializeComponent();
        }

        // Defines an interface to a graphics source
        public class SourceEntry
        {
            // Name of the source, "SQLServer", "Oracle"
            public string Name { get; set; }
            // Type of a connection class
            public Type Source { get; set; }
            // Type of a control that manages the connection UI
            public Type UIControl { get; set; }
        }

        // A list of all the sources we support
        public static SourceEntry[] Sources = new SourceEntry[] {
            new SourceEntry(){Name="<Other>",Source=null,UIControl=null},
            // The two Oracle sources are out of 025's build (their SDO_GEOMETRY decoder is not there): not offered.
            // new SourceEntry(){Name="Oracle",Source=typeof(OracleGraphicSource),UIControl=typeof(ucOracleUI)},
            new SourceEntry(){Name="SQLServer",Source=typeof(SqlServerGraphicSource),UIControl=typeof(ucSSUI)},
            // new SourceEntry(){Name="Oracle WKB",Source=typeof(OracleWKBGraphicSource),UIControl=typeof(ucOracleUI)},
            new SourceEntry(){Name="SQLServer WKB",Source=typeof(SqlServerWKBGraphicSource),UIControl=typeof(ucSSUI)},
            new SourceEntry(){Name="Spatial SQLServer",Source=typeof(SpatialBaseGraphicsSource),UIControl=typeof(ucSSUI)}
        };

        #endregion

        #region Public Methods

        // To report progress on any operation in the control
        public delegate void ProgressDelegate(String status, int percentage);

        // Events that can be subscribed to
        public event ProgressDelegate Progress;

        #endregion

        #region Private Methods

        private void OnProgress(string a, int b)
        {
            // The null check skips the call when Progress has no subscribers.
            if (Progress != null)
                Progress(a, b);
        }

        // In IEditorDocument. The main window will ask if ok to close, we are always ok, nothing to save
        public bool Close() { return true; }

        // In IEditorDocument. We don't do any saving
        public bool Save() { return true; }

        // In IEditorDocument. The main window will ask if ok to close, we are always ok, nothing to save
        public bool CanClose() { return true; }

        // IEditorDocument that has got control
        public void SetContainer(IEditContainer ic)
        {
            _container = ic;
            // Each handler below is removed before it is added, so a repeated call with the same
            // container leaves one subscription rather than two. Removing a handler that was never
            // attached does nothing.
            if (_container != null)
            {
                // Refresh the list whenever the layers or the file change
                _container.Graphics.LayersChanged -= new EventHandler(this.OnLayersChanged);
                _container.Graphics.LayersChanged += new EventHandler(this.OnLayersChanged);
                // FileChanged goes to the (object, EventArgs) overload of OnProgress, which
                // rebuilds the grid the same way OnLayersChanged does.
                _container.Graphics.FileChanged -= new EventHandler(this.OnProgress);
                _container.Graphics.FileChanged += new EventHandler(this.OnProgress);
            }
        }

        /// <summary>
        /// Handles FileChanged. _layers is not reloaded from the container, so the grid shows the
        /// members of whatever list Items last received.
        /// </summary>
        private void OnProgress(object sender, EventArgs e)
        {
            // Update list of layers (but just reassigning it to show user change)
            Items = _layers;
        }

        /// <summary>
        /// Handles LayersChanged. Because Items gets the same list object back, only the grid's
        /// copy is rebuilt, which picks up changes made to that list in place.
        /// </summary>
        private void OnLayersChanged(object sender, EventArgs e)
        {
            // Update list of layers (but just reassigning it to show user change)
            Items = _layers;
        }

        /// <summary>
        /// Wired to the close button, so closing the control detaches it from the container's
        /// events.
        /// </summary>
        private void cContainer_OnBecameInactive(object sender, EventArgs e)
        {
            CloseDown();
        }

        // In IEditorDocument. This control is done with
        public void CloseDown()
        {
            // Switch off event handler
            if (_container != null)
            {
                // Both LayersChanged and FileChanged are removed here.
                _container.Graphics.LayersChanged -= new EventHandler(this.OnLayersChanged);
                _container.Graphics.FileChanged -= new EventHandler(this.OnProgress);
                // Runs only when a container is attached; without one, CloseDown does nothing.
                // _container keeps its reference afterwards.
                _container.SetCurrentEditor(null);
            }
        }

        // In IEditorDocument. Nothing to print
        public void Print()
        {
        }

        #endregion

        #region Public Properties

        // The layers to display
        public IGraphicLayerList Items
        {
            get { return _layers; }
            set
            {
                // Stored even when null, so the getter and later rebuilds see the same value.
                _layers = value;
                // Wrap all the layers in another list that the grid control can use
                if (_layers != null)
                {
                    // A new list is built on every set, so even reassigning the same layer list
                    // gives the grid a fresh source with the list's current members. For example,
                    // a list that grew from 4 to 5 layers shows 5 rows.
                    List<IGraphicLayer> lBindingData = new List<IGraphicLayer>();
                    for (int lLayer = 0; lLayer < value.Count; lLayer++)
                    {
                        lBindingData.Add(value[lLayer]);
                    }
                    gridLayerList.DataSource = lBindingData;
                }
                else
                {
                    // Null empties the grid rather than leaving the previous rows in place.
                    gridLayerList.DataSource = null;
                }
            }
        }

        #endregion

        // Busy message
        private void ShowProgress(string s)
        {
            // Disabling the grid and the button panel stops another action from starting while
            // DoEvents in ShowPercentage lets user input through mid-run.
            gridLayerList.Enabled = false;
            panel1.Enabled = false;
            barBusy.Visible = true;
            barProgress.Visible = true;
            barProgress.Value = 0;
            barState.Text = s;
        }

        // Ready message after progress looping
        private void ShowNormal(string s)
        {
            // Re-enables what ShowProgress disabled. Every synchronise run reaches this point,
            // even when all layers fail, because per-layer exceptions are caught inside the loop.
            gridLayerList.Enabled = true;
            panel1.Enabled = true;
            barBusy.Visible = false;
            barProgress.Visible = false;
            barProgress.Value = 0;
            barState.Text = s;
            // Re-reads the bound layers so values changed during the run are redrawn.
            gridViewLayers.RefreshData();
        }

        private void ShowPercentage(string s, int p)
        {
            barState.Text = s;
            // p must lie within the bar's Minimum and Maximum, which are left at their defaults of
            // 0 and 100; a value outside that range makes the assignment throw
            // ArgumentOutOfRangeException.
            barProgress.Value = p;
            // Pumps the message queue so the status strip repaints while the Synchronize call
            // keeps the UI thread busy.
            Application.DoEvents();
        }

        #region Common Methods

        /// <summary>
        /// Differs from button_Refresh_Click only in passing false as Synchronize's last argument.
        /// Rows whose SourceConnectionType is null or empty are skipped and counted in neither
        /// total. For example, with three rows selected, one untyped and one failing, the status
        /// reads "1 synchronised, 1 errors".
        /// </summary>
        private void button_Synchronise_Click(object sender, EventArgs e)
        {
            // Get a list of the items selected in the grid
            int[] selected = gridViewLayers.GetSelectedRows();

            // Process a set of layers from the grid
            IGraphicLayer layer;
            IGraphicsSource source;
            int count = 0;
            int errors = 0;
            ShowProgress("Sychronising..");
            foreach (int i in selected)
            {
                // Row handles from GetSelectedRows map back to the IGraphicLayer objects in the
                // list built by Items.
                layer = gridViewLayers.GetRow(i) as IGraphicLayer;

                if (layer != null && !String.IsNullOrEmpty(layer.SourceConnectionType))
                {
                    try
                    {
                        // An unknown name comes back as the "<Other>" entry, whose Source is null.
                        // CreateInstance then throws ArgumentNullException, and the catch stores
                        // that message on the layer.
                        SourceEntry entry = GetEntry(layer.SourceConnectionType);
                        if (entry == null)
                            throw new Exception("Data source class not recognised:" + layer.SourceConnectionType);
                        // Needs a public parameterless constructor; the as-cast gives null for a
                        // type that does not implement IGraphicsSource.
                        source = Activator.CreateInstance(entry.Source) as IGraphicsSource;
                        if (source == null)
                            throw new Exception("Unable to create a data source of class:" + layer.SourceConnectionType);              
                        // Each source gets its layer's own connection string, ID column and query,
                        // so layers in one file can read from different databases.
                        source.ConnectionString = layer.SourceConnectionString;
                        source.IDColumn = layer.SourceIDColumn;
                        source.QueryString = layer.SourceQuery;
                        source.OnProgress += this.ShowPercentage;
                        // The layer's current elements come from the container's graphics and are
                        // passed in alongside the layer itself.
                        source.Synchronize(_container.Graphics, layer, _container.Graphics.GetElementsInLayer(layer), false);
                        // Overwrites the value left by the previous run on every pass.
                        layer.SourceLastError = source.LastError;
                        if (source.LastError != String.Empty)
                            errors++;
                        else
                            count++;
                    }
                    catch (Exception ex)
                    {
                        // Failures in lookup, construction or Synchronize all end up as the
                        // layer's SourceLastError and are counted like a reported error.
                        layer.SourceLastError = ex.Message;
                        errors++;
                    }
                }
            }

            // Tell the user we are done
            ShowNormal(String.Format("{0} synchronised, {1} errors", count, errors));
        }

        /// <summary>
        /// Uses the same loop as button_Synchronise_Click but passes true as Synchronize's last
        /// argument; the busy text and the final count format are identical.
        /// </summary>
        private void button_Refresh_Click(object sender, EventArgs e)
        {
            // Get a list of the items selected in the grid
            int[] selected = gridViewLayers.GetSelectedRows();

            // Process a set of layers from the grid
            IGraphicLayer layer;
            IGraphicsSource source;
            int count = 0;
            int errors = 0;
            ShowProgress("Sychronising..");
            foreach (int i in selected)
            {
                layer = gridViewLayers.GetRow(i) as IGraphicLayer;

                if (layer != null && !String.IsNullOrEmpty(layer.SourceConnectionType))
                {
                    try
                    {
                        SourceEntry entry = GetEntry(layer.SourceConnectionType);
                        if (entry == null)
                            throw new Exception("Data source class not recognised:" + layer.SourceConnectionType);
                        source = Activator.CreateInstance(entry.Source) as IGraphicsSource;
                        if (source == null)
                            throw new Exception("Unable to create a data source of class:" + layer.SourceConnectionType);
                        source.ConnectionString = layer.SourceConnectionString;
                        source.IDColumn = layer.SourceIDColumn;
                        source.QueryString = layer.SourceQuery;
                        source.OnProgress += this.ShowPercentage;
                        source.Synchronize(_container.Graphics, layer, _container.Graphics.GetElementsInLayer(layer), true);
                        layer.SourceLastError = source.LastError;
                        if (source.LastError != String.Empty)
                            errors++;
                        else
                            count++;
                    }
                    catch (Exception ex)
                    {
                        layer.SourceLastError = ex.Message;
                        errors++;
                    }
                }
            }

            // Tell the user we are done
            ShowNormal(String.Format("{0} synchronised, {1} errors", count, errors));
        }

        /// <summary>
        /// Acts on the focused row only, even when several rows are selected. frmLevelData.Show
        /// also receives this control and the container.
        /// </summary>
        private void button_editLayer_Click(object sender, EventArgs e)
        {
            // See if we have a selected layer
            IGraphicLayer graphicLayer = gridViewLayers.GetFocusedRow() as IGraphicLayer;
            // With no focused layer row, such as in an empty grid, the method stops here with a
            // message.
            if (graphicLayer == null)
            {
                MessageBox.Show("Please select a level to edit its data.");
                return;
            }

            // Show the level data editor
            frmLevelData.Show(graphicLayer, this, _container);
        }

        /// <summary>
        /// Also works from the focused row. The dialog gets the layer through its Layer property
        /// and shows the layer name in its title.
        /// </summary>
        private void button_Source_Click(object sender, EventArgs e)
        {
            // See if we have a selected layer
            IGraphicLayer graphicLayer = gridViewLayers.GetFocusedRow() as IGraphicLayer;
            if (graphicLayer == null)
            {
                MessageBox.Show("Please select a level to edit its data.");
                return;
            }

            // Setup the form
            frmGraphicsSourceProperties f = new frmGraphicsSourceProperties();
            f.Text = "SQL Source Connection Settings : " + graphicLayer.Name;
            f.Layer = graphicLayer;
            // ShowDialog blocks until the dialog closes.
            f.ShowDialog(this);
        }

        #endregion Commmon Methods

        // Helper method with a common interface to the source setttings
        public static SourceEntry GetEntry(string name)
        {
            // A null name skips the search and, like a name with no match, gets Sources[0], so
            // callers receive the "<Other>" entry rather than null. For example, "sqlserver wkb"
            // matches "SQLServer WKB".
            if (name != null)
            {
                foreach (SourceEntry entry in Sources)
                {
                    // The comparison ignores case and the first match wins.
                    if (String.Compare(name, entry.Name, true) == 0)
                        return entry;
                }
            }
            return Sources[0];
        }

        /// <summary>
        /// Each open level data form receives the Link values, cast to int, of only those selected
        /// elements on its own layer number. With selected elements on layers 3, 3 and 5 holding
        /// links 10, 11 and 20, the layer 3 form gets [10, 11], the layer 5 form gets [20], and a
        /// form for any other layer gets an empty array.
        /// </summary>
        private void button_ApplyFilter_Click(object sender, EventArgs e)
        {
            // Get the selected elements
            IList<IGraphicElement> selection = _container.Graphics.GetSelectedElements();

            // Give them to each child form to review
            foreach (frmLevelData childForm in frmLevelData.ActiveForms)
            {
                var layerNumber = childForm.Layer.Number;
                var f = selection.Where(el => el.Layer.Number == layerNumber).Select(el => (int)el.Link).ToArray();
                childForm.Filter(f);
            }
        }

        /// <summary>
        /// The components container owns the context menu and the tooltip; the child controls are
        /// disposed by base.Dispose through the Controls collection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Grid initialisation and layout are suspended until every property is set. The context
        /// menu items reuse the button click handlers, and the close button reaches CloseDown
        /// through cContainer_OnBecameInactive. The view allows multi-row selection, which the
        /// synchronise loops walk. Only gridColumn4 keeps the default edit options; the first three
        /// are read-only. The progress bar and busy icon start hidden until ShowProgress.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.buttonClose = new Button();
            this.gridLayerList = new GridControl();
            this.contextMenuLayers = new ContextMenuStrip(this.components);
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.menuEditLayer = new ToolStripMenuItem();
            this.menuSynchronise = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.menuRefresh = new ToolStripMenuItem();
            this.menuSource = new ToolStripMenuItem();
            this.gridViewLayers = new GridView();
            this.gridColumn1 = new GridColumn();
            this.gridColumn2 = new GridColumn();
            this.gridColumn3 = new GridColumn();
            this.gridColumn4 = new GridColumn();
            this.panelGrid = new Panel();
            this.panel1 = new Panel();
            this.buttonEditLayer = new Button();
            this.buttonSynchronise = new Button();
            this.buttonSource = new Button();
            this.statusStrip1 = new StatusStrip();
            this.barState = new ToolStripStatusLabel();
            this.barProgress = new ToolStripProgressBar();
            this.barBusy = new StatusStripButton();
            this.buttonApplyFilter = new Button();
            this.toolTip1 = new ToolTip(this.components);
            ((ISupportInitialize)this.gridLayerList).BeginInit();
            this.contextMenuLayers.SuspendLayout();
            ((ISupportInitialize)this.gridViewLayers).BeginInit();
            this.panelGrid.SuspendLayout();
            this.panel1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonClose
            // 
            this.buttonClose.Image = ImageResources.GetBitmap34();
            this.buttonClose.Location = new Point(6, 6);
            this.buttonClose.Margin = new Padding(6);
            this.buttonClose.Name = StringTable.ip(-1571686259);
            this.buttonClose.Size = new Size(119, 46);
            this.buttonClose.TabIndex = 20;
            this.buttonClose.Text = StringTable.ip(-1571686244);
            this.buttonClose.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new EventHandler(this.cContainer_OnBecameInactive);
            // 
            // gridLayerList
            // 
            this.gridLayerList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.gridLayerList.ContextMenuStrip = this.contextMenuLayers;
            this.gridLayerList.EmbeddedNavigator.Margin = new Padding(6);
            this.gridLayerList.Location = new Point(0, 0);
            this.gridLayerList.MainView = this.gridViewLayers;
            this.gridLayerList.Margin = new Padding(6);
            this.gridLayerList.Name = StringTable.ip(-1571733977);
            this.gridLayerList.Size = new Size(905, 592);
            this.gridLayerList.TabIndex = 0;
            this.gridLayerList.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { this.gridViewLayers });
            // 
            // contextMenuLayers
            // 
            this.contextMenuLayers.Items.AddRange(new ToolStripItem[] { this.toolStripSeparator2, this.menuEditLayer, this.menuSynchronise, this.toolStripSeparator1, this.menuRefresh, this.menuSource });
            this.contextMenuLayers.Name = StringTable.ip(-1571687386);
            this.contextMenuLayers.Size = new Size(327, 212);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = StringTable.ip(-1571702055);
            this.toolStripSeparator2.Size = new Size(323, 6);
            // 
            // menuEditLayer
            // 
            this.menuEditLayer.Image = ImageResources.GetBitmap36();
            this.menuEditLayer.Name = StringTable.ip(-1571733962);
            this.menuEditLayer.Size = new Size(326, 38);
            this.menuEditLayer.Text = StringTable.ip(-1571733802);
            this.menuEditLayer.Click += new EventHandler(this.button_editLayer_Click);
            // 
            // menuSynchronise
            // 
            this.menuSynchronise.Image = ImageResources.GetBitmap16();
            this.menuSynchronise.Name = StringTable.ip(-1571733786);
            this.menuSynchronise.Size = new Size(326, 38);
            this.menuSynchronise.Text = StringTable.ip(-1571733883);
            this.menuSynchronise.Click += new EventHandler(this.button_Synchronise_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = StringTable.ip(-1571704266);
            this.toolStripSeparator1.Size = new Size(323, 6);
            // 
            // menuRefresh
            // 
            this.menuRefresh.Image = ImageResources.GetBitmap03();
            this.menuRefresh.Name = StringTable.ip(-1571733869);
            this.menuRefresh.Size = new Size(326, 38);
            this.menuRefresh.Text = StringTable.ip(-1571735221);
            this.menuRefresh.Click += new EventHandler(this.button_Refresh_Click);
            // 
            // menuSource
            // 
            this.menuSource.Image = ImageResources.GetBitmap27();
            this.menuSource.Name = StringTable.ip(-1571735216);
            this.menuSource.Size = new Size(326, 38);
            this.menuSource.Text = StringTable.ip(-1571701813);
            this.menuSource.Click += new EventHandler(this.button_Source_Click);
            // 
            // gridViewLayers
            // 
            this.gridViewLayers.Columns.AddRange(new GridColumn[] { this.gridColumn1, this.gridColumn2, this.gridColumn3, this.gridColumn4 });
            this.gridViewLayers.GridControl = this.gridLayerList;
            this.gridViewLayers.GroupFooterShowMode = GroupFooterShowMode.VisibleAlways;
            this.gridViewLayers.Name = StringTable.ip(-1571727808);
            this.gridViewLayers.OptionsSelection.MultiSelect = true;
            this.gridViewLayers.OptionsView.EnableAppearanceEvenRow = true;
            this.gridViewLayers.OptionsView.EnableAppearanceOddRow = true;
            this.gridViewLayers.OptionsView.ShowAutoFilterRow = true;
            this.gridViewLayers.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.ShowAlways;
            this.gridViewLayers.OptionsView.ShowViewCaption = true;
            this.gridViewLayers.ViewCaption = StringTable.ip(-1571735184);
            // 
            // gridColumn1
            // 
            this.gridColumn1.AppearanceCell.Options.UseTextOptions = true;
            this.gridColumn1.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.gridColumn1.Caption = StringTable.ip(-1571723163);
            this.gridColumn1.FieldName = StringTable.ip(-1571723163);
            this.gridColumn1.Name = StringTable.ip(-1571735268);
            this.gridColumn1.OptionsColumn.AllowEdit = false;
            this.gridColumn1.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.gridColumn1.OptionsColumn.FixedWidth = true;
            this.gridColumn1.OptionsColumn.ReadOnly = true;
            this.gridColumn1.ToolTip = StringTable.ip(-1571735279);
            this.gridColumn1.Visible = true;
            this.gridColumn1.VisibleIndex = 0;
            this.gridColumn1.Width = 59;
            // 
            // gridColumn2
            // 
            this.gridColumn2.Caption = StringTable.ip(-1571686602);
            this.gridColumn2.FieldName = StringTable.ip(-1571686602);
            this.gridColumn2.Name = StringTable.ip(-1571735236);
            this.gridColumn2.OptionsColumn.AllowEdit = false;
            this.gridColumn2.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.gridColumn2.OptionsColumn.ReadOnly = true;
            this.gridColumn2.ToolTip = StringTable.ip(-1571735089);
            this.gridColumn2.Visible = true;
            this.gridColumn2.VisibleIndex = 1;
            this.gridColumn2.Width = 358;
            // 
            // gridColumn3
            // 
            this.gridColumn3.Caption = StringTable.ip(-1571719388);
            this.gridColumn3.FieldName = StringTable.ip(-1571735076);
            this.gridColumn3.Name = StringTable.ip(-1571735069);
            this.gridColumn3.OptionsColumn.AllowEdit = false;
            this.gridColumn3.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.gridColumn3.OptionsColumn.ReadOnly = true;
            this.gridColumn3.ToolTip = StringTable.ip(-1571735054);
            this.gridColumn3.Visible = true;
            this.gridColumn3.VisibleIndex = 2;
            this.gridColumn3.Width = 361;
            // 
            // gridColumn4
            // 
            this.gridColumn4.Caption = StringTable.ip(-1571735142);
            this.gridColumn4.FieldName = StringTable.ip(-1571735122);
            this.gridColumn4.Name = StringTable.ip(-1571735112);
            this.gridColumn4.Visible = true;
            this.gridColumn4.VisibleIndex = 3;
            // 
            // panelGrid
            // 
            this.panelGrid.Controls.Add(this.gridLayerList);
            this.panelGrid.Controls.Add(this.panel1);
            this.panelGrid.Dock = DockStyle.Fill;
            this.panelGrid.Location = new Point(0, 0);
            this.panelGrid.Margin = new Padding(6);
            this.panelGrid.Name = StringTable.ip(-1571707392);
            this.panelGrid.Size = new Size(905, 704);
            this.panelGrid.TabIndex = 22;
            // 
            // panel1
            // 
            this.panel1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel1.Controls.Add(this.buttonApplyFilter);
            this.panel1.Controls.Add(this.buttonEditLayer);
            this.panel1.Controls.Add(this.buttonSynchronise);
            this.panel1.Controls.Add(this.buttonSource);
            this.panel1.Controls.Add(this.buttonClose);
            this.panel1.Location = new Point(0, 600);
            this.panel1.Margin = new Padding(6);
            this.panel1.Name = StringTable.ip(-1571735480);
            this.panel1.Size = new Size(905, 60);
            this.panel1.TabIndex = 23;
            // 
            // buttonEditLayer
            // 
            this.buttonEditLayer.Image = ImageResources.GetBitmap36();
            this.buttonEditLayer.Location = new Point(334, 6);
            this.buttonEditLayer.Margin = new Padding(6);
            this.buttonEditLayer.Name = StringTable.ip(-1571735465);
            this.buttonEditLayer.Size = new Size(162, 46);
            this.buttonEditLayer.TabIndex = 23;
            this.buttonEditLayer.Text = StringTable.ip(-1571733802);
            this.buttonEditLayer.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.buttonEditLayer.UseVisualStyleBackColor = true;
            this.buttonEditLayer.Click += new EventHandler(this.button_editLayer_Click);
            // 
            // buttonSynchronise
            // 
            this.buttonSynchronise.Image = ImageResources.GetBitmap16();
            this.buttonSynchronise.Location = new Point(133, 6);
            this.buttonSynchronise.Margin = new Padding(6);
            this.buttonSynchronise.Name = StringTable.ip(-1571735451);
            this.buttonSynchronise.Size = new Size(192, 46);
            this.buttonSynchronise.TabIndex = 22;
            this.buttonSynchronise.Text = StringTable.ip(-1571733883);
            this.buttonSynchronise.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.buttonSynchronise.UseVisualStyleBackColor = true;
            this.buttonSynchronise.Click += new EventHandler(this.button_Synchronise_Click);
            // 
            // buttonSource
            // 
            this.buttonSource.Image = ImageResources.GetBitmap27();
            this.buttonSource.Location = new Point(508, 8);
            this.buttonSource.Margin = new Padding(6);
            this.buttonSource.Name = StringTable.ip(-1571735538);
            this.buttonSource.Size = new Size(147, 46);
            this.buttonSource.TabIndex = 21;
            this.buttonSource.Text = StringTable.ip(-1571701813);
            this.buttonSource.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.buttonSource.UseVisualStyleBackColor = true;
            this.buttonSource.Click += new EventHandler(this.button_Source_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.ImageScalingSize = new Size(32, 32);
            this.statusStrip1.Items.AddRange(new ToolStripItem[] { this.barState, this.barProgress, this.barBusy });
            this.statusStrip1.Location = new Point(0, 667);
            this.statusStrip1.Name = StringTable.ip(-1571735524);
            this.statusStrip1.Size = new Size(905, 37);
            this.statusStrip1.TabIndex = 24;
            this.statusStrip1.Text = StringTable.ip(-1571735506);
            // 
            // barState
            // 
            this.barState.Name = StringTable.ip(-1571735491);
            this.barState.Size = new Size(79, 32);
            this.barState.Text = StringTable.ip(-1571735348);
            // 
            // barProgress
            // 
            this.barProgress.AutoSize = false;
            this.barProgress.Name = StringTable.ip(-1571735360);
            this.barProgress.Size = new Size(100, 32);
            this.barProgress.Visible = false;
            // 
            // barBusy
            // 
            this.barBusy.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.barBusy.Image = ImageResources.GetBitmap81();
            this.barBusy.ImageAlign = ContentAlignment.MiddleLeft;
            this.barBusy.ImageScaling = ToolStripItemImageScaling.None;
            this.barBusy.ImageTransparentColor = Color.Magenta;
            this.barBusy.Margin = new Padding(0, 4, 0, 2);
            this.barBusy.Name = StringTable.ip(-1571735343);
            this.barBusy.Size = new Size(23, 31);
            this.barBusy.StatusString = StringTable.ip(-1571697477);
            this.barBusy.Text = StringTable.ip(-1571697477);
            this.barBusy.TextAlign = ContentAlignment.MiddleRight;
            this.barBusy.Visible = false;
            // 
            // buttonApplyFilter
            // 
            this.buttonApplyFilter.Image = ImageResources.GetBitmap27();
            this.buttonApplyFilter.Location = new Point(667, 8);
            this.buttonApplyFilter.Margin = new Padding(6);
            this.buttonApplyFilter.Name = StringTable.ip(-1571735328);
            this.buttonApplyFilter.Size = new Size(124, 46);
            this.buttonApplyFilter.TabIndex = 24;
            this.buttonApplyFilter.Text = StringTable.ip(-1571735312);
            this.buttonApplyFilter.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.buttonApplyFilter, StringTable.ip(-1571735419));
            this.buttonApplyFilter.UseVisualStyleBackColor = true;
            this.buttonApplyFilter.Click += new EventHandler(this.button_ApplyFilter_Click);
            // 
            // ucLevels
            // 
            this.AutoScaleDimensions = new SizeF(12F, 25F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.panelGrid);
            this.Margin = new Padding(6);
            this.Name = StringTable.ip(-1571735367);
            this.Size = new Size(905, 704);
            ((ISupportInitialize)this.gridLayerList).EndInit();
            this.contextMenuLayers.ResumeLayout(false);
            ((ISupportInitialize)this.gridViewLayers).EndInit();
            this.panelGrid.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
