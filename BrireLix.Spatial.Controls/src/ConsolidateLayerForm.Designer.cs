namespace BrireLix.Spatial.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Data;
    using System.Linq;
    using System.Text;
    using System.Xml;

    using VU = BrireLix.Spatial.VU;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraEditors.Repository;
    using BrireLix.Spatial.Consolidation;

    public class ConsolidateLayerForm : Form
    {
        private VU.SceneManager _Manager = null;
        private System.ComponentModel.IContainer components = null;
        private Label LayerFromLabel;

        private GridControl ConsolidationFieldsGrid;
        private GridView gvGridData;
        private GridColumn gcGridDataField;
        private RepositoryItemComboBox repCBFields;
        private GridColumn gcGridDataConsolidation;
        private RepositoryItemComboBox repCBConsolidation;
        private GridColumn gcGridDataNewName;
        private Panel LayerSelectionPanel;
        private Panel BottomPanel;
        private DevExpress.XtraEditors.SimpleButton ConsolidateButton;
        private System.Windows.Forms.ContextMenuStrip ctxGridData;
        private System.Windows.Forms.ToolStripMenuItem deleteGridDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveUpGridDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveDownGridDataToolStripMenuItem;
        private ProgressBar AggregationProgressBar;
        private DevExpress.XtraEditors.SimpleButton CancelAggregationButton;
        private UserControls.ucLayerChoices LayerFromComboBox;
        private DataTableConsolidator _LayerConsolidator = new DataTableConsolidator();
        private ToolTip ttMain;
        private Timer progressTimer;
        private ToolStripMenuItem addAllToolStripMenuItem;
        private ToolStripMenuItem clearToolStripMenuItem;

        // Status Controls
        private List<Control> _EditControls = new List<Control>();
        private List<Control> _WorkingControls = new List<Control>();
        private RepositoryItemMemoEdit repItemWSEdit;
        private RepositoryItemMemoEdit repItemMemoEdit;
        private DevExpress.XtraEditors.ComboBoxEdit cmbKey;
        private Label label1;
        private Label lblStatus;
        private static Dictionary<string, bool> TypesNumeric = new Dictionary<string, bool> { { "Double", true }, { "Single", true }, { "Decimal", true }, 
        { "Int32", true }, { "Int64", true }, { "Int16", true }, { "String", false }, {"Boolean", false} };

        public ConsolidateLayerForm()
        {
            InitializeComponent();
            this.repCBConsolidation.Items.AddRange(Enum.GetNames(typeof(DataTableConsolidationTypeEnum)));
            ConsolidationFieldsGrid.DataSource = _LayerConsolidator.Items;

            // Add the items to modify on disable and highlight on complete
            _EditControls.AddRange(new Control[] { LayerSelectionPanel, ConsolidateButton, ConsolidationFieldsGrid, cmbKey });
            _WorkingControls.AddRange(new Control[] { AggregationProgressBar, CancelAggregationButton });
        }

        private string SettingsString
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                XmlWriter xml = XmlWriter.Create(builder);
                xml.WriteStartElement("ConsolidateLayerForm");
                xml.WriteAttributeString("Layer", LayerFromComboBox.SelectedLayer?.Description ?? "");
                xml.WriteAttributeString("KeyColumn", _LayerConsolidator.KeyColumnName);
                foreach (DataTableConsolidatorItem item in _LayerConsolidator.Items)
                {
                    item.WriteXML(xml);
                }
                xml.WriteEndElement();
                xml.Flush();
                return builder.ToString();
            }
            set
            {
                XmlDocument doc = new XmlDocument();
                try
                {
                    doc.LoadXml(value);

                    _LayerConsolidator.Items.Clear();

                    var layerName = XmlHelper.Attribute(doc.DocumentElement, "Layer", "");
                    if (layerName != "")
                    {
                        LayerFromComboBox.SelectedLayer = Manager.LayerSet.LookupDescription(layerName);
                    }

                    _LayerConsolidator.KeyColumnName = XmlHelper.Attribute(doc.DocumentElement, "KeyColumn", "");
                    cmbKey.SelectedItem = _LayerConsolidator.KeyColumnName;

                    foreach (XmlNode node in doc.DocumentElement.SelectNodes("DataTableConsolidatorItem"))
                    {
                        var item = new DataTableConsolidatorItem();
                        item.ReadXML(node);
                        _LayerConsolidator.Items.Add(item);
                    }
                }
                catch { }
            }
        }

        private void StatusMsg(string msg)
        {
            lblStatus.Text = msg;
        }

        private async void ConsolidateButton_Click(object sender, EventArgs e)
        {
            var fromLayer = LayerFromComboBox.SelectedLayer;
            if (fromLayer == null)
                return;
            if (fromLayer.Data == null || !(fromLayer.Data is System.Data.DataTable))
            {
                System.Windows.Forms.MessageBox.Show("Selected layer does not have tabular data");
                return;
            }

            StatusMsg("Consolidating...");
            DisableControls();
            this.progressTimer.Enabled = true;

            DataTable consTable = null;
            try
            {
                await System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    _LayerConsolidator.Table = fromLayer.Data as DataTable;
                    consTable = _LayerConsolidator.Consolidate();
                });
                if (consTable == null)
                    return; // cancelled

                // Ok now we have a new datatable, add as a layer and open it
                var layer = new VU.Layer(Manager) { Description = fromLayer.Description + " - Consolidated", Display = false };
                layer.Display = false;
                layer.Data = consTable;

                // Now go through all the columns and set the formatting option appropriately
                foreach (DataTableConsolidatorItem item in _LayerConsolidator.Items)
                {
                    for (int ncol = 0; ncol < item.ColumnCount; ncol++)
                    {
                        var colProperties = layer.ColumnProperties[consTable.Columns[1 + item.BaseColumnIndex + ncol].ColumnName];
                        switch (item.Type)
                        {
                            case DataTableConsolidationTypeEnum.Earliest:
                            case DataTableConsolidationTypeEnum.Latest: colProperties.Format = "d"; break;
                            case DataTableConsolidationTypeEnum.VariabilityScore: colProperties.Format = "p1"; break;    // Show as percentages
                            default: colProperties.Format = "n3"; break;
                        }
                    }
                }

                // Pop up the properties dialog to allow layer customization
                using (var layerDlg = new frmLayerProperties())
                {
                    layerDlg.Layer = layer;
                    layerDlg.Text = fromLayer.Description + " - Consolidation";
                    if (layerDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        fromLayer.ParentSet.Add(layerDlg.Layer, false, true);
                        Manager.RefreshScenes();        // Reload the scene, as this cannot happen automatically after change
                    }
                }
                StatusMsg("Created layer " + layer.Description);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("An error occured starting consolidation: " + ex.Message, "Consolidation error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                StatusMsg("Failed: " + ex.Message);
            }
            finally
            {
                EnableControls();
                this.progressTimer.Enabled = false;
            }
        }

        private void EnableControls()
        {
            _EditControls.ForEach(ec => ec.Enabled = true);
            _WorkingControls.ForEach(wc => wc.Visible = false);
            Application.DoEvents();
        }

        private void DisableControls()
        {
            _EditControls.ForEach(ec => ec.Enabled = false);
            _WorkingControls.ForEach(wc => wc.Visible = true);
            Application.DoEvents();
        }

        public VU.SceneManager Manager
        {
            get { return _Manager; }
            set
            {
                _Manager = value;
                LayerFromComboBox.Manager = value;
            }
        }

        // Update the dropdowns based on the layer
        private void UpdateLayerChoicesInGrid()
        {
            // Get the types contained by this layer
            repCBFields.Items.Clear();
            cmbKey.Properties.Items.Clear();
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // Choose the layer which we wish to create (changes choices of fields)
                var layer = LayerFromComboBox.SelectedLayer;
                if (layer != null)
                {
                    if (layer.Data is System.Data.DataTable)
                    {
                        // Setup the consolidation fields based on the data table columns in the from
                        foreach (System.Data.DataColumn dc in (layer.Data as System.Data.DataTable).Columns)
                        {
                            repCBFields.Items.Add(dc.ColumnName);
                            cmbKey.Properties.Items.Add(dc.ColumnName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to retrieve allowable columns: " + ex.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        // Events that we handle, so we know when to update the list of available columns (when the layer selection changes)
        private void LayerFromComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateLayerChoicesInGrid();
        }


        private void deleteGridDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (var lsi in gvGridData.GetSelectedRows().Select(s => gvGridData.GetRow(s) as DataTableConsolidatorItem).ToList())
            {
                _LayerConsolidator.Items.Remove(lsi);
            }
        }

        // Changes the order of the consolidation items
        private void moveUpGridDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var row = gvGridData.FocusedRowHandle;
            if (row > 0)    // can't be first
            {
                var item = _LayerConsolidator.Items[row];
                _LayerConsolidator.Items.RemoveAt(row);
                _LayerConsolidator.Items.Insert(row - 1, item);
                gvGridData.FocusedRowHandle = row - 1;
            }
        }

        private void moveDownGridDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var row = gvGridData.FocusedRowHandle;
            if (row >= 0 && row < _LayerConsolidator.Items.Count - 1)    // can't be last
            {
                var item = _LayerConsolidator.Items[row];
                _LayerConsolidator.Items.RemoveAt(row);
                _LayerConsolidator.Items.Insert(row + 1, item);
                gvGridData.FocusedRowHandle = row + 1;
            }
        }

        // Events for progress etc
        private void CancelAggregationButton_Click(object sender, EventArgs e)
        {
            if (_LayerConsolidator != null)
            {
                _LayerConsolidator.CancelConsolidation();
            }
        }

        private void progressTimer_Tick(object sender, EventArgs e)
        {
            if (_LayerConsolidator != null)
            {
                AggregationProgressBar.Value = _LayerConsolidator.PercentProgress();
            }
        }

        // Add all other fields based on this one to the list with the same, including aggregations attributes that can be shared  
        private void addAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var row = gvGridData.FocusedRowHandle;
            if (row >= 0) 
            {
                var item = _LayerConsolidator.Items[row];
                Cursor.Current = Cursors.WaitCursor;

                try
                {
                    // Choose the layer which we wish to create (changes choices of fields)
                    var layer = LayerFromComboBox.SelectedLayer;
                    if (layer != null)
                    {
                        if (layer.Data is System.Data.DataTable)
                        {
                            foreach (System.Data.DataColumn dc in (layer.Data as System.Data.DataTable).Columns)
                            {
                                // If this type already exists, don't add it again, or if its not the same type ass
                                if (_LayerConsolidator.Items.FirstOrDefault(f => f.ColumnName == dc.ColumnName) == null &&
                                        Conformable((layer.Data as System.Data.DataTable).Columns[item.ColumnName].DataType, dc.DataType))
                                {
                                    var newItem = new DataTableConsolidatorItem() { ColumnName = dc.ColumnName, Type = item.Type };
                                    _LayerConsolidator.Items.Add(newItem);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Unable to retrieve allowable columns: " + ex.Message);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
            else
            {
                MessageBox.Show("Please choose first field and its settings then click Add All to add based on this");
            }
        }

        private bool? IsNumeric(Type type)
        {
            // Categorise the type we are passed into either a string or a numeric one. Only numeric can be aggregated
            bool numericType;
            if (TypesNumeric.TryGetValue(type.Name, out numericType))
            {
                return numericType;
            }
            return null;
        }

        // Check that this type can be aggregated
        private bool Conformable(Type a, Type b)
        {
            var t0 = IsNumeric(a);
            var t1 = IsNumeric(b);
            return t0.HasValue && t1.HasValue && t0.GetValueOrDefault() == t1.GetValueOrDefault();
        }

        private void clearToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (System.Windows.Forms.MessageBox.Show("Are you sure you want to clear all fields?", "Clear fields", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
            {
                _LayerConsolidator.Items.Clear();
            }
        }

        private void ConsolidateLayerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Properties.Settings.Default.LastConsolidationSettings = SettingsString;
        }

        private void ConsolidateLayerForm_Load(object sender, EventArgs e)
        {
            SettingsString = Properties.Settings.Default.LastConsolidationSettings;
        }

        private void cmbKey_SelectedIndexChanged(object sender, EventArgs e)
        {
            _LayerConsolidator.KeyColumnName = ((Control)cmbKey).Text;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConsolidateLayerForm));
            this.LayerFromLabel = new System.Windows.Forms.Label();
            this.ConsolidationFieldsGrid = new DevExpress.XtraGrid.GridControl();
            this.ctxGridData = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteGridDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveUpGridDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveDownGridDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gvGridData = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcGridDataField = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repCBFields = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.gcGridDataConsolidation = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repCBConsolidation = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.gcGridDataNewName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repItemWSEdit = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this.repItemMemoEdit = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this.LayerSelectionPanel = new System.Windows.Forms.Panel();
            this.cmbKey = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label1 = new System.Windows.Forms.Label();
            this.LayerFromComboBox = new BrireLix.Spatial.Controls.UserControls.ucLayerChoices();
            this.BottomPanel = new System.Windows.Forms.Panel();
            this.lblStatus = new System.Windows.Forms.Label();
            this.AggregationProgressBar = new System.Windows.Forms.ProgressBar();
            this.CancelAggregationButton = new DevExpress.XtraEditors.SimpleButton();
            this.ConsolidateButton = new DevExpress.XtraEditors.SimpleButton();
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            this.progressTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.ConsolidationFieldsGrid)).BeginInit();
            this.ctxGridData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvGridData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repCBFields)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repCBConsolidation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemWSEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemMemoEdit)).BeginInit();
            this.LayerSelectionPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbKey.Properties)).BeginInit();
            this.BottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // LayerFromLabel
            // 
            this.LayerFromLabel.AutoSize = true;
            this.LayerFromLabel.Location = new System.Drawing.Point(15, 15);
            this.LayerFromLabel.Name = "LayerFromLabel";
            this.LayerFromLabel.Size = new System.Drawing.Size(33, 13);
            this.LayerFromLabel.TabIndex = 0;
            this.LayerFromLabel.Text = "Layer";
            // 
            // ConsolidationFieldsGrid
            // 
            this.ConsolidationFieldsGrid.ContextMenuStrip = this.ctxGridData;
            this.ConsolidationFieldsGrid.Cursor = System.Windows.Forms.Cursors.Default;
            this.ConsolidationFieldsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ConsolidationFieldsGrid.Location = new System.Drawing.Point(0, 77);
            this.ConsolidationFieldsGrid.MainView = this.gvGridData;
            this.ConsolidationFieldsGrid.Name = "ConsolidationFieldsGrid";
            this.ConsolidationFieldsGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repCBConsolidation,
            this.repCBFields,
            this.repItemWSEdit,
            this.repItemMemoEdit});
            this.ConsolidationFieldsGrid.Size = new System.Drawing.Size(628, 268);
            this.ConsolidationFieldsGrid.TabIndex = 1;
            this.ConsolidationFieldsGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvGridData});
            // 
            // ctxGridData
            // 
            this.ctxGridData.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.ctxGridData.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteGridDataToolStripMenuItem,
            this.moveUpGridDataToolStripMenuItem,
            this.moveDownGridDataToolStripMenuItem,
            this.addAllToolStripMenuItem,
            this.clearToolStripMenuItem});
            this.ctxGridData.Name = "ctxGridData";
            this.ctxGridData.Size = new System.Drawing.Size(152, 194);
            // 
            // deleteGridDataToolStripMenuItem
            // 
            this.deleteGridDataToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Cross;
            this.deleteGridDataToolStripMenuItem.Name = "deleteGridDataToolStripMenuItem";
            this.deleteGridDataToolStripMenuItem.Size = new System.Drawing.Size(151, 38);
            this.deleteGridDataToolStripMenuItem.Text = "Delete";
            this.deleteGridDataToolStripMenuItem.Click += new System.EventHandler(this.deleteGridDataToolStripMenuItem_Click);
            // 
            // moveUpGridDataToolStripMenuItem
            // 
            this.moveUpGridDataToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Grey_Up;
            this.moveUpGridDataToolStripMenuItem.Name = "moveUpGridDataToolStripMenuItem";
            this.moveUpGridDataToolStripMenuItem.Size = new System.Drawing.Size(151, 38);
            this.moveUpGridDataToolStripMenuItem.Text = "MoveUp";
            this.moveUpGridDataToolStripMenuItem.Click += new System.EventHandler(this.moveUpGridDataToolStripMenuItem_Click);
            // 
            // moveDownGridDataToolStripMenuItem
            // 
            this.moveDownGridDataToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Grey_Down;
            this.moveDownGridDataToolStripMenuItem.Name = "moveDownGridDataToolStripMenuItem";
            this.moveDownGridDataToolStripMenuItem.Size = new System.Drawing.Size(151, 38);
            this.moveDownGridDataToolStripMenuItem.Text = "MoveDown";
            this.moveDownGridDataToolStripMenuItem.Click += new System.EventHandler(this.moveDownGridDataToolStripMenuItem_Click);
            // 
            // addAllToolStripMenuItem
            // 
            this.addAllToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.AddFile_32x32;
            this.addAllToolStripMenuItem.Name = "addAllToolStripMenuItem";
            this.addAllToolStripMenuItem.Size = new System.Drawing.Size(151, 38);
            this.addAllToolStripMenuItem.Text = "Add All";
            this.addAllToolStripMenuItem.Click += new System.EventHandler(this.addAllToolStripMenuItem_Click);
            // 
            // clearToolStripMenuItem
            // 
            this.clearToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Clear_32x32;
            this.clearToolStripMenuItem.Name = "clearToolStripMenuItem";
            this.clearToolStripMenuItem.Size = new System.Drawing.Size(151, 38);
            this.clearToolStripMenuItem.Text = "Clear";
            this.clearToolStripMenuItem.Click += new System.EventHandler(this.clearToolStripMenuItem_Click);
            // 
            // gvGridData
            // 
            this.gvGridData.ColumnPanelRowHeight = 0;
            this.gvGridData.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcGridDataField,
            this.gcGridDataConsolidation,
            this.gcGridDataNewName});
            this.gvGridData.DetailHeight = 182;
            this.gvGridData.FooterPanelHeight = 0;
            this.gvGridData.GridControl = this.ConsolidationFieldsGrid;
            this.gvGridData.GroupPanelText = "Choose the fields you want in the grid";
            this.gvGridData.GroupRowHeight = 0;
            this.gvGridData.LevelIndent = 0;
            this.gvGridData.Name = "gvGridData";
            this.gvGridData.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            this.gvGridData.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            this.gvGridData.OptionsCustomization.AllowColumnMoving = false;
            this.gvGridData.OptionsCustomization.AllowGroup = false;
            this.gvGridData.OptionsCustomization.AllowSort = false;
            this.gvGridData.OptionsSelection.MultiSelect = true;
            this.gvGridData.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gvGridData.PreviewIndent = 0;
            this.gvGridData.RowHeight = 0;
            this.gvGridData.ViewCaptionHeight = 0;
            // 
            // gcGridDataField
            // 
            this.gcGridDataField.Caption = "Field";
            this.gcGridDataField.ColumnEdit = this.repCBFields;
            this.gcGridDataField.FieldName = "ColumnName";
            this.gcGridDataField.MinWidth = 10;
            this.gcGridDataField.Name = "gcGridDataField";
            this.gcGridDataField.Visible = true;
            this.gcGridDataField.VisibleIndex = 0;
            this.gcGridDataField.Width = 37;
            // 
            // repCBFields
            // 
            this.repCBFields.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.repCBFields.AutoHeight = false;
            this.repCBFields.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repCBFields.Name = "repCBFields";
            this.repCBFields.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // gcGridDataConsolidation
            // 
            this.gcGridDataConsolidation.Caption = "Consolidation";
            this.gcGridDataConsolidation.ColumnEdit = this.repCBConsolidation;
            this.gcGridDataConsolidation.FieldName = "Type";
            this.gcGridDataConsolidation.MinWidth = 10;
            this.gcGridDataConsolidation.Name = "gcGridDataConsolidation";
            this.gcGridDataConsolidation.Visible = true;
            this.gcGridDataConsolidation.VisibleIndex = 1;
            this.gcGridDataConsolidation.Width = 37;
            // 
            // repCBConsolidation
            // 
            this.repCBConsolidation.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.repCBConsolidation.AutoHeight = false;
            this.repCBConsolidation.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repCBConsolidation.Name = "repCBConsolidation";
            this.repCBConsolidation.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // gcGridDataNewName
            // 
            this.gcGridDataNewName.Caption = "New Name";
            this.gcGridDataNewName.FieldName = "NewColumnName";
            this.gcGridDataNewName.MinWidth = 10;
            this.gcGridDataNewName.Name = "gcGridDataNewName";
            this.gcGridDataNewName.ToolTip = "Name of output column. Use a ? caracter to specify where the value item is placed in the item... consolidation types. If no ? specified it will be appended as -?";
            this.gcGridDataNewName.Visible = true;
            this.gcGridDataNewName.VisibleIndex = 2;
            this.gcGridDataNewName.Width = 37;
            // 
            // repItemWSEdit
            // 
            this.repItemWSEdit.Name = "repItemWSEdit";
            // 
            // repItemMemoEdit
            // 
            this.repItemMemoEdit.Name = "repItemMemoEdit";
            // 
            // LayerSelectionPanel
            // 
            this.LayerSelectionPanel.Controls.Add(this.cmbKey);
            this.LayerSelectionPanel.Controls.Add(this.label1);
            this.LayerSelectionPanel.Controls.Add(this.LayerFromComboBox);
            this.LayerSelectionPanel.Controls.Add(this.LayerFromLabel);
            this.LayerSelectionPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.LayerSelectionPanel.Location = new System.Drawing.Point(0, 0);
            this.LayerSelectionPanel.Name = "LayerSelectionPanel";
            this.LayerSelectionPanel.Size = new System.Drawing.Size(628, 77);
            this.LayerSelectionPanel.TabIndex = 0;
            // 
            // cmbKey
            // 
            this.cmbKey.Location = new System.Drawing.Point(95, 44);
            this.cmbKey.Name = "cmbKey";
            this.cmbKey.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbKey.Size = new System.Drawing.Size(327, 20);
            this.cmbKey.TabIndex = 4;
            this.cmbKey.SelectedIndexChanged += new System.EventHandler(this.cmbKey_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 47);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(66, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Key Column:";
            // 
            // LayerFromComboBox
            // 
            this.LayerFromComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LayerFromComboBox.ExcludeBackground = true;
            this.LayerFromComboBox.Location = new System.Drawing.Point(95, 12);
            this.LayerFromComboBox.Manager = null;
            this.LayerFromComboBox.Margin = new System.Windows.Forms.Padding(6);
            this.LayerFromComboBox.Name = "LayerFromComboBox";
            this.LayerFromComboBox.OnlyWithData = true;
            this.LayerFromComboBox.SelectedLayer = null;
            this.LayerFromComboBox.Size = new System.Drawing.Size(409, 21);
            this.LayerFromComboBox.TabIndex = 1;
            this.ttMain.SetToolTip(this.LayerFromComboBox, "Layer with items to aggregate into containing elements in layer to");
            this.LayerFromComboBox.SelectedLayerChanged += new System.EventHandler(this.LayerFromComboBox_SelectedIndexChanged);
            // 
            // BottomPanel
            // 
            this.BottomPanel.Controls.Add(this.lblStatus);
            this.BottomPanel.Controls.Add(this.AggregationProgressBar);
            this.BottomPanel.Controls.Add(this.CancelAggregationButton);
            this.BottomPanel.Controls.Add(this.ConsolidateButton);
            this.BottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.BottomPanel.Location = new System.Drawing.Point(0, 345);
            this.BottomPanel.Name = "BottomPanel";
            this.BottomPanel.Size = new System.Drawing.Size(628, 37);
            this.BottomPanel.TabIndex = 6;
            // 
            // lblStatus
            // 
            this.lblStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblStatus.Location = new System.Drawing.Point(203, 9);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(341, 20);
            this.lblStatus.TabIndex = 3;
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // AggregationProgressBar
            // 
            this.AggregationProgressBar.Location = new System.Drawing.Point(95, 6);
            this.AggregationProgressBar.MarqueeAnimationSpeed = 40;
            this.AggregationProgressBar.Name = "AggregationProgressBar";
            this.AggregationProgressBar.Size = new System.Drawing.Size(102, 23);
            this.AggregationProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.AggregationProgressBar.TabIndex = 1;
            this.AggregationProgressBar.Visible = false;
            // 
            // CancelAggregationButton
            // 
            this.CancelAggregationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CancelAggregationButton.ImageOptions.Image = global::BrireLix.Spatial.Controls.Properties.Resources.smallfail;
            this.CancelAggregationButton.Location = new System.Drawing.Point(550, 6);
            this.CancelAggregationButton.Name = "CancelAggregationButton";
            this.CancelAggregationButton.Size = new System.Drawing.Size(75, 25);
            this.CancelAggregationButton.TabIndex = 2;
            this.CancelAggregationButton.Text = "Cancel";
            this.CancelAggregationButton.Visible = false;
            this.CancelAggregationButton.Click += new System.EventHandler(this.CancelAggregationButton_Click);
            // 
            // ConsolidateButton
            // 
            this.ConsolidateButton.Location = new System.Drawing.Point(12, 6);
            this.ConsolidateButton.Name = "ConsolidateButton";
            this.ConsolidateButton.Size = new System.Drawing.Size(75, 23);
            this.ConsolidateButton.TabIndex = 0;
            this.ConsolidateButton.Text = "Consolidate";
            this.ttMain.SetToolTip(this.ConsolidateButton, "Create a new data layer from a key column and specified columns with the consolidation options chosen");
            this.ConsolidateButton.Click += new System.EventHandler(this.ConsolidateButton_Click);
            // 
            // progressTimer
            // 
            this.progressTimer.Interval = 1000;
            this.progressTimer.Tick += new System.EventHandler(this.progressTimer_Tick);
            // 
            // ConsolidateLayerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(628, 382);
            this.Controls.Add(this.ConsolidationFieldsGrid);
            this.Controls.Add(this.BottomPanel);
            this.Controls.Add(this.LayerSelectionPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ConsolidateLayerForm";
            this.Text = "Consolidate Layer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConsolidateLayerForm_FormClosing);
            this.Load += new System.EventHandler(this.ConsolidateLayerForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ConsolidationFieldsGrid)).EndInit();
            this.ctxGridData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gvGridData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repCBFields)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repCBConsolidation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemWSEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemMemoEdit)).EndInit();
            this.LayerSelectionPanel.ResumeLayout(false);
            this.LayerSelectionPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbKey.Properties)).EndInit();
            this.BottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
