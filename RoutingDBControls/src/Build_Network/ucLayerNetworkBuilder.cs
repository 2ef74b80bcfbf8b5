/*
 * Lets the user pick a layer from a LayerSet, map its table columns to feature name, arc begin and
 * end, one-way column and value, and two cost weights, and then build a routing network from that
 * layer's DataTable. Assigning Layers subscribes to the set's add and delete events, and each
 * event rebinds the layer combo box on the UI thread. A layer selection then refills every column
 * list from the layer's table before restoring any saved settings into those lists. The Go button
 * copies the choices into _NetworkSettings, checks them with Verify and saves them to application
 * settings. It then hands _Data and the settings to _NetworkBuilder, so it depends on a layer
 * selection having already filled _Data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using BrireLix.Spatial;
using BrireLix.Spatial.VU;
using BrireLix.Routing.Network;

namespace RoutingDBControls.Build_Network
{
    /// <summary>
    /// Control that allows the user to add layers to the network contained within the specified layerset.
    /// </summary>
    public class ucLayerNetworkBuilder : RoutingDBControls.NetworkBuilderControl
    {
        #region Private Fields

        /// <summary>
        /// Designer container that owns toolTip1. Dispose releases it.
        /// </summary>
        IContainer components;
        /// <summary>
        /// Container. Holds all layers available in the map.
        /// </summary>
        private LayerSet _LayerSet;
        /// <summary>
        /// The data of the layer presently in question.
        /// </summary>
        private DataTable _Data;
        /// <summary>
        /// Container. Contains information on how to build the network.
        /// </summary>
        private NetworkColumns _NetworkSettings = new NetworkColumns();

        /// <summary>
        /// Designer-created controls. The six column lists (cboRoadName, cboEnd, cboBegin,
        /// cboOneWayColumn, cboFirstWeight, cboSecondWeight) are emptied and refilled on every
        /// layer selection, so their indexes only have meaning against the current _Data.
        /// </summary>
        private TabControl tabAll;
        private TabPage tabMainPage;
        private Panel panel1;
        private Label label4;
        private ComboBox cboFeatureLayer;
        private Label label5;
        private TextBox txtOneWayValue;
        private Label label6;
        private ComboBox cboOneWayColumn;
        private TabPage tabPage1;
        private Button cmdBuildNetwork;
        private ucJscriptEditor jFirstWeight;
        private CheckBox chkFirstWeightUseScript;
        private ComboBox cboFirstWeight;
        private TabPage tabPage2;
        private ucJscriptEditor jSecondWeight;
        private CheckBox chkSecondWeightUseScript;
        private ComboBox cboSecondWeight;
        private CheckBox chkOneDigitize;
        private CheckBox chkTwoDigitized;
        private Label label7;
        private ComboBox cboRoadName;
        private Button btnAutoColumns;
        private CheckBox chkMakeRoutable;
        private Panel pnlRoutingColumns;
        private ComboBox cboEnd;
        private Label label9;
        private ComboBox cboBegin;
        private Label label8;
        /// <summary>
        /// Its value is cast to double and passed as the last argument of
        /// BuildNetworkFromDataTable.
        /// </summary>
        private NumericUpDown numMaxSnapDistance;
        private Label label3;
        private ToolTip toolTip1;
        #endregion

        #region Constructor
        /// <summary>
        /// ctor
        /// </summary>
        public ucLayerNetworkBuilder()
        {
            // Builds and wires the controls only. The layer list stays empty until Layers is
            // assigned.
            InitializeComponent();
        }
        #endregion

        #region Public Properties. Events

        /// <summary>
        /// Collection of Layers (and fixed layers) in this map.
        /// </summary>
        public LayerSet Layers
        {
            // The value must not be null, because the subscriptions below dereference it.
            set
            {
                // Detach from the previous set so its events stop refreshing this control.
                if(_LayerSet != null)
                {
                    _LayerSet.LayerAdded -= _LayerSet_LayerAdded;
                    _LayerSet.LayerDeleted -= _LayerSet_LayerDeleted;
                }

                _LayerSet = value;

                _LayerSet.LayerAdded += _LayerSet_LayerAdded;
                _LayerSet.LayerDeleted += _LayerSet_LayerDeleted;
                // Fill the layer list right away rather than waiting for the first add or delete
                // event.
                _LayerSet_LayerDeleted(null, null);
            }

            get
            {
                // Null until the setter has run once.
                return _LayerSet;
            }
        }

        /// <summary>
        /// Adds and deletes both end in the same full rebuild of the layer list, and the event
        /// arguments are ignored.
        /// </summary>
        private void _LayerSet_LayerDeleted(object sender, LayerEventArgs e)
        {
            _LayerSet_LayerDeleted();
        }
        private void _LayerSet_LayerAdded(object sender, LayerEventArgs e)
        {
            _LayerSet_LayerDeleted();
        }

        /// <summary>
        /// Common refresh entry for both layer events, the Layers setter and btnAutoColumns_Click.
        /// </summary>
        private void _LayerSet_LayerDeleted()
        {
            // Layer events may be raised off the UI thread, so the refresh is posted to the
            // control's thread.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(delegate { _LayerSet_LayerDeleted(); }));
                return;
            }

            // Reached only on the UI thread, either directly or through the posted delegate above.
            _LayerSet_LayerAdded();
        }

        private void _LayerSet_LayerAdded()
        {
            // Clearing DataSource first forces the combo box to rebind to the new list.
            cboFeatureLayer.DataSource = null;
            // Copied into a new list, so the combo box binds to a snapshot rather than to the
            // LayerSet's own enumeration.
            List<Layer> layers = new List<Layer>(Layers.ItemsPlusDescendentsReverse);
            // DisplayMember is set before DataSource so the list shows each layer's Name instead
            // of its type name.
            cboFeatureLayer.DisplayMember = "Name";
            cboFeatureLayer.DataSource = layers;
            // Null when the set has no layers, and then no columns or settings are loaded.
            Layer lo = cboFeatureLayer.SelectedItem as Layer;

            if (lo != null)
            {
                // Loads the columns and saved settings of whichever layer ends up selected after
                // rebinding.
                cboFeatureLayer_SelectedIndexChanged();
            }
        }
        #endregion

        #region Private Events
        /// <summary>
        /// Wired to the layer combo box's SelectedIndexChanged event in InitializeComponent.
        /// </summary>
        private void cboFeatureLayer_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Marshals to the UI thread the same way as the layer refresh above.
            if(this.InvokeRequired)
            {               
                this.BeginInvoke(new Action(delegate { cboFeatureLayer_SelectedIndexChanged(); }));
                return;
            }

            // The column lists must be filled before saved settings are restored, because the
            // restore sets indexes into those lists.
            cboFeatureLayer_SelectedIndexChanged(cboFeatureLayer.SelectedItem as Layer);
            cboFeatureLayer_SelectedIndexChanged(cboFeatureLayer.Text);
        }

        /// <summary>
        /// Parameterless form used by the refresh path and by the delegate posted above. It runs
        /// the same two steps in the same order.
        /// </summary>
        private void cboFeatureLayer_SelectedIndexChanged()
        {
            cboFeatureLayer_SelectedIndexChanged(cboFeatureLayer.SelectedItem as Layer);
            cboFeatureLayer_SelectedIndexChanged(cboFeatureLayer.Text);
        }

        /// <summary>
        /// Resets every column list to its placeholders and empties the one-way value and both
        /// scripts. It then fills the lists from the layer's table. A null layer leaves everything
        /// as it was.
        /// </summary>
        private void cboFeatureLayer_SelectedIndexChanged(Layer layer)
        {
            if (layer == null)
                return;

            // The placeholder counts here fix the offsets used in buildnetwork and in the restore:
            // one "<None>" for name, begin and end, and two entries for the one-way list.
            cboRoadName.Items.Clear();
            cboRoadName.Items.Add("<None>");

            cboEnd.Items.Clear();
            cboEnd.Items.Add("<None>");

            cboBegin.Items.Clear();
            cboBegin.Items.Add("<None>");

            cboOneWayColumn.Items.Clear();
            cboOneWayColumn.Items.Add("<Not Designated>");
            cboOneWayColumn.Items.Add("<Both Directions>");

            txtOneWayValue.Text = string.Empty;

            // The weight lists get no placeholder, so their index 0 is the table's first column.
            cboFirstWeight.Items.Clear();
            jFirstWeight.Script = string.Empty;
            chkFirstWeightUseScript.Checked = false;

            cboSecondWeight.Items.Clear();
            jSecondWeight.Script = string.Empty;
            chkSecondWeightUseScript.Checked = false;

            List<string> columndata = new List<string>();
            // The cast with as yields null for any data object that is not a DataTable, and then
            // only the placeholders remain.
            DataTable table = layer.Data as DataTable;
            if (table != null)
            {
                // _Data holds the layer's table, or null when the layer's data is not a DataTable.
                _Data = table;

                // Columns are added in ordinal order, so a list index equals the ordinal plus that
                // list's placeholder count. For example, column 2 sits at index 3 in cboRoadName
                // and at index 4 in cboOneWayColumn.
                for (int n = 0; n < table.Columns.Count; n++)
                {
                    DataColumn column = table.Columns[n];

                    cboRoadName.Items.Add(column.ColumnName);
                    cboEnd.Items.Add(column.ColumnName);
                    cboBegin.Items.Add(column.ColumnName);
                    cboOneWayColumn.Items.Add(column.ColumnName);
                    cboFirstWeight.Items.Add(column.ColumnName);
                    cboSecondWeight.Items.Add(column.ColumnName);
                    columndata.Add(column.ColumnName);
                }
            }
            else
                _Data = null;
            // The script editors receive the column names even when the list is empty, so they
            // never keep columns from an earlier layer.
            jFirstWeight.SetColumns(columndata);
            jSecondWeight.SetColumns(columndata);
        }


        /// <summary>
        /// Receives cboFeatureLayer.Text, which is the selected layer's display Name.
        /// </summary>
        private void cboFeatureLayer_SelectedIndexChanged(string name)
        {
            try
            {
                // LastLayerSettings holds a single serialized string, and each successful
                // buildnetwork overwrites it, so only the most recently built layer's settings can
                // be restored.
                string laysettings = Properties.Settings.GetInstance().LastLayerSettings;

                // Saved settings are applied only when the serialized text contains the layer name
                // as a substring. Any exception during the restore is swallowed, and the lists
                // keep their reset state.
                if (laysettings.Contains(name))
                {
                    // Overwrites every field of _NetworkSettings that the lines below read.
                    _NetworkSettings.Deserialize(laysettings);
                    // This is the reverse of the offsets applied in buildnetwork(). Math.Min caps
                    // a saved index that is past the end of the current list. For example, a saved
                    // NameColumn of 7 on a layer with 3 columns gives Min(8, 3) = 3.
                    cboRoadName.SelectedIndex = Math.Min(_NetworkSettings.NameColumn + 1, cboRoadName.Items.Count - 1);
                    chkMakeRoutable.Checked = _NetworkSettings.MakeRoutable;

                    // Same one-placeholder offset as the name list. For example, a saved -1
                    // selects index 0, "<None>".
                    cboEnd.SelectedIndex = Math.Min(_NetworkSettings.EndNode + 1, cboEnd.Items.Count - 1);
                    cboBegin.SelectedIndex = Math.Min(_NetworkSettings.StartNode + 1, cboBegin.Items.Count - 1);

                    // Two placeholders, so a saved -2 selects "<Not Designated>" and a saved 0
                    // selects the first column at index 2.
                    cboOneWayColumn.SelectedIndex = Math.Min(_NetworkSettings.OneWayColumn + 2, cboOneWayColumn.Items.Count - 1);
                    txtOneWayValue.Text = _NetworkSettings.OneWayValue;

                    // No offset for weights. A saved -1 gives Min(-1, n-1) = -1, which clears the
                    // selection, and an empty list also yields -1.
                    cboFirstWeight.SelectedIndex = Math.Min(_NetworkSettings.FirstWeight, cboFirstWeight.Items.Count - 1);
                    jFirstWeight.Script = _NetworkSettings.FirstWeightScript;
                    chkFirstWeightUseScript.Checked = _NetworkSettings.FirstWeightUseScript;

                    cboSecondWeight.SelectedIndex = Math.Min(_NetworkSettings.SecondWeight, cboSecondWeight.Items.Count - 1);
                    jSecondWeight.Script = _NetworkSettings.SecondWeightScript;
                    chkSecondWeightUseScript.Checked = _NetworkSettings.SecondWeightUseScript;
                }
            }
            catch { }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Creates a new network based upon the current selections.
        /// </summary>
        private void cmdBuildNetwork_Click(object sender, EventArgs e)
        {
            // Make sure selections are correct.
            if (!buildnetwork())
                return;

            // The second argument is 0 here and 100 after the build, bracketing the work.
            OnStatusAlert("Building Network...", 0);
            
            // The rest of this handler runs on the UI thread.
            DisableControls(this);

            // Started after the controls are disabled, so the reported time covers the DoEvents
            // pass and the build.
            System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();

            this.Cursor = Cursors.WaitCursor;
            // Lets the wait cursor and status message paint before the build blocks the thread.
            Application.DoEvents();

            // The two-directional checkbox is passed before the one-way checkbox. The snap
            // distance is converted from decimal to double.
            _NetworkBuilder.BuildNetworkFromDataTable(_Data, _NetworkSettings, 
                chkTwoDigitized.Checked, chkOneDigitize.Checked, chkMakeRoutable.Checked, (double)numMaxSnapDistance.Value);

            // With the format "#,###,###,##0", 1234567 shows as "1,234,567" and 0 shows as "0".
            OnStatusAlert("Created Network with " + Router.Nodes.Count.ToString("#,###,###,##0") +
                    " vertices and " + Router.LinkCount.ToString("#,###,###,##0") + " links. In " + sw.ElapsedMilliseconds.ToString("#,###,###,##0") +
                    " milliseconds", 100);
            
            // Restored only after the result message has been posted.
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Copies the UI choices into _NetworkSettings and returns false when there is no data or
        /// Verify fails. Settings are saved only after they pass Verify.
        /// </summary>
        private bool buildnetwork()
        {
            // Null until a layer whose data is a DataTable has been selected.
            if (_Data == null)
            {
                MessageBox.Show("Specify a layer, with actual data, for building the routable layer.", "Build Network",
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }

            _NetworkSettings.MakeRoutable = chkMakeRoutable.Checked;
            // The column lists start with placeholder entries, so the stored values are offset
            // from the list indexes. The one-way list has two placeholders: index 0 is stored as
            // -2 ("<Not Designated>"), index 1 as -1 ("<Both Directions>"), and index 2 as column
            // 0.
            _NetworkSettings.OneWayColumn = cboOneWayColumn.SelectedIndex - 2;
            // Stored as typed, including an empty string.
            _NetworkSettings.OneWayValue = txtOneWayValue.Text;
            // These lists have one "<None>" entry, so index 0 is stored as -1 and index 3 as
            // column 2.
            _NetworkSettings.StartNode = cboBegin.SelectedIndex - 1;
            _NetworkSettings.EndNode = cboEnd.SelectedIndex - 1;
            _NetworkSettings.NameColumn = cboRoadName.SelectedIndex - 1;
            
            // The weight lists have no placeholder, so the index is stored unchanged as the column
            // number.
            _NetworkSettings.FirstWeight = cboFirstWeight.SelectedIndex;
            // Both the column index and the script are stored whichever way the checkbox is set,
            // so either can be restored later.
            _NetworkSettings.FirstWeightScript = jFirstWeight.Script;
            _NetworkSettings.FirstWeightUseScript = chkFirstWeightUseScript.Checked;

            _NetworkSettings.SecondWeight = cboSecondWeight.SelectedIndex;
            _NetworkSettings.SecondWeightScript = jSecondWeight.Script;
            _NetworkSettings.SecondWeightUseScript = chkSecondWeightUseScript.Checked;

            // A failed check leaves _NetworkSettings filled but does not save it, so the previous
            // saved settings stay in place.
            if (!_NetworkSettings.Verify())
            {
                MessageBox.Show("Please verify that at least one cost field is selected, " +
                    "all necessary columns in the layer for creating a network have been selected, and " +
                    "Make Routable has been checked.", "Build Network",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // Save these settings.
            Properties.Settings.GetInstance().LastLayerSettings = _NetworkSettings.Serialize();
            // Persists the serialized settings so the next selection of this layer can restore
            // them.
            Properties.Settings.GetInstance().Save();

            // Only this path lets cmdBuildNetwork_Click go on to build.
            return true;
        }

        /// <summary>
        /// With a script, the editor is enabled and the column list is hidden. Without one, the
        /// reverse applies.
        /// </summary>
        private void trueFirstWeightScript_Click(object sender, EventArgs e)
        {
            // Wired to the first checkbox's CheckedChanged event. The designer starts jFirstWeight
            // disabled, which matches the unchecked default.
            if (chkFirstWeightUseScript.Checked)
            {
                jFirstWeight.Enabled = true;
                cboFirstWeight.Visible = false;
                return;
            }

            jFirstWeight.Enabled = false;
            cboFirstWeight.Visible = true;
        }

        private void chkSecondWeightUseScript_CheckedChanged(object sender, EventArgs e)
        {
            // Unlike the first weight, the second column list is disabled rather than hidden while
            // the script is in use.
            if (chkSecondWeightUseScript.Checked)
            {
                cboSecondWeight.Enabled = false;
                jSecondWeight.Enabled = true;
                return;
            }

            cboSecondWeight.Enabled = true;
            jSecondWeight.Enabled = false;
        }

        private void chkMakeRoutable_CheckedChanged(object sender, EventArgs e)
        {
            // The begin and end column panel is shown only while Make Routable is unchecked.
            pnlRoutingColumns.Visible = !chkMakeRoutable.Checked;
        }
        #endregion

        #region IDisposable override

        /// <summary>
        /// Disposes of this object.
        /// </summary>
        /// <param name="disposing">True to dispose</param>
        protected override void Dispose(bool disposing)
        {
            // Only designer-created components are disposed here. Controls are disposed by the
            // base class.
            if (disposing && (components != null))
                components.Dispose();

            // Unsubscribing stops later layer events from calling into the disposed control.
            if (disposing && _LayerSet != null)
            {
                _LayerSet.LayerAdded -= _LayerSet_LayerAdded;
                _LayerSet.LayerDeleted -= _LayerSet_LayerDeleted;
            }

            // The base class then disposes the child controls.
            base.Dispose(disposing);
        }
        #endregion

        #region Private, Windows Form Designer generated code

        /// <summary>
        /// Designer layout. It wires six handlers: CheckedChanged for chkMakeRoutable and both Use
        /// Script boxes, Click for btnAutoColumns and cmdBuildNetwork, and SelectedIndexChanged for
        /// cboFeatureLayer.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabAll = new System.Windows.Forms.TabControl();
            this.tabMainPage = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.numMaxSnapDistance = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.pnlRoutingColumns = new System.Windows.Forms.Panel();
            this.cboEnd = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.cboBegin = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.chkMakeRoutable = new System.Windows.Forms.CheckBox();
            this.btnAutoColumns = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.cboRoadName = new System.Windows.Forms.ComboBox();
            this.chkTwoDigitized = new System.Windows.Forms.CheckBox();
            this.chkOneDigitize = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cboFeatureLayer = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtOneWayValue = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cboOneWayColumn = new System.Windows.Forms.ComboBox();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.jFirstWeight = new ucJscriptEditor();
            this.chkFirstWeightUseScript = new System.Windows.Forms.CheckBox();
            this.cboFirstWeight = new System.Windows.Forms.ComboBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.jSecondWeight = new ucJscriptEditor();
            this.chkSecondWeightUseScript = new System.Windows.Forms.CheckBox();
            this.cboSecondWeight = new System.Windows.Forms.ComboBox();
            this.cmdBuildNetwork = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tabAll.SuspendLayout();
            this.tabMainPage.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxSnapDistance)).BeginInit();
            this.pnlRoutingColumns.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabAll
            // 
            this.tabAll.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabAll.Controls.Add(this.tabMainPage);
            this.tabAll.Controls.Add(this.tabPage1);
            this.tabAll.Controls.Add(this.tabPage2);
            this.tabAll.Location = new System.Drawing.Point(3, 3);
            this.tabAll.Name = "tabAll";
            this.tabAll.SelectedIndex = 0;
            this.tabAll.Size = new System.Drawing.Size(682, 313);
            this.tabAll.TabIndex = 0;
            // 
            // tabMainPage
            // 
            this.tabMainPage.Controls.Add(this.panel1);
            this.tabMainPage.Location = new System.Drawing.Point(4, 22);
            this.tabMainPage.Name = "tabMainPage";
            this.tabMainPage.Padding = new System.Windows.Forms.Padding(3);
            this.tabMainPage.Size = new System.Drawing.Size(674, 287);
            this.tabMainPage.TabIndex = 1;
            this.tabMainPage.Text = "Cost Functions";
            this.tabMainPage.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.numMaxSnapDistance);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.pnlRoutingColumns);
            this.panel1.Controls.Add(this.chkMakeRoutable);
            this.panel1.Controls.Add(this.btnAutoColumns);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.cboRoadName);
            this.panel1.Controls.Add(this.chkTwoDigitized);
            this.panel1.Controls.Add(this.chkOneDigitize);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.cboFeatureLayer);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.txtOneWayValue);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.cboOneWayColumn);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(668, 281);
            this.panel1.TabIndex = 0;
            // 
            // numMaxSnapDistance
            // 
            this.numMaxSnapDistance.DecimalPlaces = 8;
            this.numMaxSnapDistance.Location = new System.Drawing.Point(139, 247);
            this.numMaxSnapDistance.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
            this.numMaxSnapDistance.Name = "numMaxSnapDistance";
            this.numMaxSnapDistance.Size = new System.Drawing.Size(107, 20);
            this.numMaxSnapDistance.TabIndex = 65;
            this.toolTip1.SetToolTip(this.numMaxSnapDistance, "Specify the max distance between nodes. If the distance between nodes is greater" +
        " than this specified distance, then they will not be snapped.");
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(5, 249);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(129, 13);
            this.label3.TabIndex = 64;
            this.label3.Text = "Nodes Max Snap Distance";
            // 
            // pnlRoutingColumns
            // 
            this.pnlRoutingColumns.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlRoutingColumns.Controls.Add(this.cboEnd);
            this.pnlRoutingColumns.Controls.Add(this.label9);
            this.pnlRoutingColumns.Controls.Add(this.cboBegin);
            this.pnlRoutingColumns.Controls.Add(this.label8);
            this.pnlRoutingColumns.Location = new System.Drawing.Point(2, 99);
            this.pnlRoutingColumns.Margin = new System.Windows.Forms.Padding(2);
            this.pnlRoutingColumns.Name = "pnlRoutingColumns";
            this.pnlRoutingColumns.Size = new System.Drawing.Size(663, 56);
            this.pnlRoutingColumns.TabIndex = 63;
            // 
            // cboEnd
            // 
            this.cboEnd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboEnd.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboEnd.FormattingEnabled = true;
            this.cboEnd.Location = new System.Drawing.Point(137, 7);
            this.cboEnd.Name = "cboEnd";
            this.cboEnd.Size = new System.Drawing.Size(525, 21);
            this.cboEnd.TabIndex = 60;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(3, 9);
            this.label9.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(58, 13);
            this.label9.TabIndex = 62;
            this.label9.Text = "Center Line";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cboBegin
            // 
            this.cboBegin.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboBegin.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBegin.FormattingEnabled = true;
            this.cboBegin.Location = new System.Drawing.Point(137, 35);
            this.cboBegin.Name = "cboBegin";
            this.cboBegin.Size = new System.Drawing.Size(525, 21);
            this.cboBegin.TabIndex = 61;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(3, 37);
            this.label8.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(55, 13);
            this.label8.TabIndex = 59;
            this.label8.Text = "Arc Begin";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkMakeRoutable
            // 
            this.chkMakeRoutable.AutoSize = true;
            this.chkMakeRoutable.Location = new System.Drawing.Point(139, 83);
            this.chkMakeRoutable.Margin = new System.Windows.Forms.Padding(2);
            this.chkMakeRoutable.Name = "chkMakeRoutable";
            this.chkMakeRoutable.Size = new System.Drawing.Size(99, 17);
            this.chkMakeRoutable.TabIndex = 58;
            this.chkMakeRoutable.Text = "Make Routable";
            this.chkMakeRoutable.UseVisualStyleBackColor = true;
            this.chkMakeRoutable.CheckedChanged += new System.EventHandler(this.chkMakeRoutable_CheckedChanged);
            // 
            // btnAutoColumns
            // 
            this.btnAutoColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAutoColumns.Image = ImageResources.BitmapResource41();
            this.btnAutoColumns.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAutoColumns.Location = new System.Drawing.Point(546, 30);
            this.btnAutoColumns.Name = "btnAutoColumns";
            this.btnAutoColumns.Size = new System.Drawing.Size(117, 23);
            this.btnAutoColumns.TabIndex = 10;
            this.btnAutoColumns.Text = "Auto-Complete";
            this.btnAutoColumns.UseVisualStyleBackColor = true;
            this.btnAutoColumns.Click += new System.EventHandler(this.btnAutoColumns_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(4, 171);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(75, 13);
            this.label7.TabIndex = 4;
            this.label7.Text = "Feature Name";
            // 
            // cboRoadName
            // 
            this.cboRoadName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboRoadName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboRoadName.FormattingEnabled = true;
            this.cboRoadName.Location = new System.Drawing.Point(139, 168);
            this.cboRoadName.Name = "cboRoadName";
            this.cboRoadName.Size = new System.Drawing.Size(524, 21);
            this.cboRoadName.TabIndex = 5;
            // 
            // chkTwoDigitized
            // 
            this.chkTwoDigitized.AutoSize = true;
            this.chkTwoDigitized.Location = new System.Drawing.Point(139, 60);
            this.chkTwoDigitized.Margin = new System.Windows.Forms.Padding(2);
            this.chkTwoDigitized.Name = "chkTwoDigitized";
            this.chkTwoDigitized.Size = new System.Drawing.Size(116, 17);
            this.chkTwoDigitized.TabIndex = 3;
            this.chkTwoDigitized.Text = "Two-directional arcs";
            this.chkTwoDigitized.UseVisualStyleBackColor = true;
            // 
            // chkOneDigitize
            // 
            this.chkOneDigitize.AutoSize = true;
            this.chkOneDigitize.Location = new System.Drawing.Point(139, 34);
            this.chkOneDigitize.Margin = new System.Windows.Forms.Padding(2);
            this.chkOneDigitize.Name = "chkOneDigitize";
            this.chkOneDigitize.Size = new System.Drawing.Size(92, 17);
            this.chkOneDigitize.TabIndex = 2;
            this.chkOneDigitize.Text = "One-way arcs";
            this.chkOneDigitize.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(4, 6);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(33, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Layer";
            // 
            // cboFeatureLayer
            // 
            this.cboFeatureLayer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboFeatureLayer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFeatureLayer.FormattingEnabled = true;
            this.cboFeatureLayer.Location = new System.Drawing.Point(139, 3);
            this.cboFeatureLayer.Name = "cboFeatureLayer";
            this.cboFeatureLayer.Size = new System.Drawing.Size(524, 21);
            this.cboFeatureLayer.TabIndex = 1;
            this.cboFeatureLayer.SelectedIndexChanged += new System.EventHandler(this.cboFeatureLayer_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(4, 196);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(111, 13);
            this.label5.TabIndex = 6;
            this.label5.Text = "Oneway Column Data";
            // 
            // txtOneWayValue
            // 
            this.txtOneWayValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOneWayValue.Location = new System.Drawing.Point(139, 219);
            this.txtOneWayValue.Name = "txtOneWayValue";
            this.txtOneWayValue.Size = new System.Drawing.Size(524, 20);
            this.txtOneWayValue.TabIndex = 9;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(4, 222);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(123, 13);
            this.label6.TabIndex = 8;
            this.label6.Text = "Oneway Column Value";
            // 
            // cboOneWayColumn
            // 
            this.cboOneWayColumn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboOneWayColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboOneWayColumn.FormattingEnabled = true;
            this.cboOneWayColumn.Location = new System.Drawing.Point(139, 192);
            this.cboOneWayColumn.Name = "cboOneWayColumn";
            this.cboOneWayColumn.Size = new System.Drawing.Size(524, 21);
            this.cboOneWayColumn.TabIndex = 7;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.jFirstWeight);
            this.tabPage1.Controls.Add(this.chkFirstWeightUseScript);
            this.tabPage1.Controls.Add(this.cboFirstWeight);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(845, 287);
            this.tabPage1.TabIndex = 2;
            this.tabPage1.Text = "Cost Function 1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // jFirstWeight
            // 
            this.jFirstWeight.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.jFirstWeight.Enabled = false;
            this.jFirstWeight.Location = new System.Drawing.Point(-1, 34);
            this.jFirstWeight.Margin = new System.Windows.Forms.Padding(6);
            this.jFirstWeight.Name = "jFirstWeight";
            this.jFirstWeight.Size = new System.Drawing.Size(838, 237);
            this.jFirstWeight.TabIndex = 3;
            // 
            // chkFirstWeightUseScript
            // 
            this.chkFirstWeightUseScript.AutoSize = true;
            this.chkFirstWeightUseScript.Location = new System.Drawing.Point(3, 9);
            this.chkFirstWeightUseScript.Name = "chkFirstWeightUseScript";
            this.chkFirstWeightUseScript.Size = new System.Drawing.Size(75, 17);
            this.chkFirstWeightUseScript.TabIndex = 4;
            this.chkFirstWeightUseScript.Text = "Use Script";
            this.chkFirstWeightUseScript.UseVisualStyleBackColor = true;
            this.chkFirstWeightUseScript.CheckedChanged += new System.EventHandler(this.trueFirstWeightScript_Click);
            // 
            // cboFirstWeight
            // 
            this.cboFirstWeight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboFirstWeight.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFirstWeight.FormattingEnabled = true;
            this.cboFirstWeight.Location = new System.Drawing.Point(129, 7);
            this.cboFirstWeight.Name = "cboFirstWeight";
            this.cboFirstWeight.Size = new System.Drawing.Size(696, 21);
            this.cboFirstWeight.TabIndex = 5;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.jSecondWeight);
            this.tabPage2.Controls.Add(this.chkSecondWeightUseScript);
            this.tabPage2.Controls.Add(this.cboSecondWeight);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(845, 287);
            this.tabPage2.TabIndex = 3;
            this.tabPage2.Text = "Cost Function 2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // jSecondWeight
            // 
            this.jSecondWeight.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.jSecondWeight.Location = new System.Drawing.Point(-1, 34);
            this.jSecondWeight.Margin = new System.Windows.Forms.Padding(6);
            this.jSecondWeight.Name = "jSecondWeight";
            this.jSecondWeight.Size = new System.Drawing.Size(839, 234);
            this.jSecondWeight.TabIndex = 3;
            // 
            // chkSecondWeightUseScript
            // 
            this.chkSecondWeightUseScript.AutoSize = true;
            this.chkSecondWeightUseScript.Location = new System.Drawing.Point(3, 9);
            this.chkSecondWeightUseScript.Name = "chkSecondWeightUseScript";
            this.chkSecondWeightUseScript.Size = new System.Drawing.Size(75, 17);
            this.chkSecondWeightUseScript.TabIndex = 4;
            this.chkSecondWeightUseScript.Text = "Use Script";
            this.chkSecondWeightUseScript.UseVisualStyleBackColor = true;
            this.chkSecondWeightUseScript.CheckedChanged += new System.EventHandler(this.chkSecondWeightUseScript_CheckedChanged);
            // 
            // cboSecondWeight
            // 
            this.cboSecondWeight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboSecondWeight.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSecondWeight.FormattingEnabled = true;
            this.cboSecondWeight.Location = new System.Drawing.Point(129, 7);
            this.cboSecondWeight.Name = "cboSecondWeight";
            this.cboSecondWeight.Size = new System.Drawing.Size(696, 21);
            this.cboSecondWeight.TabIndex = 5;
            // 
            // cmdBuildNetwork
            // 
            this.cmdBuildNetwork.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdBuildNetwork.Location = new System.Drawing.Point(7, 322);
            this.cmdBuildNetwork.Name = "cmdBuildNetwork";
            this.cmdBuildNetwork.Size = new System.Drawing.Size(75, 23);
            this.cmdBuildNetwork.TabIndex = 0;
            this.cmdBuildNetwork.Text = "Go";
            this.cmdBuildNetwork.UseVisualStyleBackColor = true;
            this.cmdBuildNetwork.Click += new System.EventHandler(this.cmdBuildNetwork_Click);
            // 
            // ucLayerNetworkBuilder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabAll);
            this.Controls.Add(this.cmdBuildNetwork);
            this.Name = "ucLayerNetworkBuilder";
            this.Size = new System.Drawing.Size(688, 348);
            this.tabAll.ResumeLayout(false);
            this.tabMainPage.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxSnapDistance)).EndInit();
            this.pnlRoutingColumns.ResumeLayout(false);
            this.pnlRoutingColumns.PerformLayout();
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Layers must already be assigned, because the refresh reads
        /// Layers.ItemsPlusDescendentsReverse.
        /// </summary>
        private void btnAutoColumns_Click(object sender, EventArgs e)
        {
            // Rebuilds the layer list and re-applies any saved settings for the selected layer.
            _LayerSet_LayerDeleted();
        }
        #endregion
    }
}
