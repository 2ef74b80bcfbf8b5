/*
 * Lets the user pick a source and a target layer from a scene, build a list of field aggregation
 * rows in a grid, and run a LayerAggregator over the two layers' tables on a background task. The
 * Manager setter feeds both layer pickers. Choosing a source layer refills the field choices, with
 * band names for image layers and column names otherwise. The Ok button checks every row, locks
 * the controls, starts the task and a one-second timer that copies progress into the bar, and the
 * task restores the controls through Invoke when it ends. The layer names and field rows are
 * written as XML to the settings on close and passed to recoverConfig on load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using BrireLix.Spatial.Controls.UserControls;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Aggregation;
using Point = System.Drawing.Point;
using Color = System.Drawing.Color;
using GridColumn = DevExpress.XtraGrid.Columns.GridColumn;
using Rectangle = System.Drawing.Rectangle;
using MessageBox = System.Windows.Forms.MessageBox;
using Control = System.Windows.Forms.Control;
using Cursor = System.Windows.Forms.Cursor;
using Settings = BrireLix.Spatial.Controls.Properties.Settings;
namespace BrireLix.Spatial.Controls
{
    public partial class AggregateLayersForm : Form
    {
        /// <summary>
        /// Backing store for Manager. It is only assigned through the setter, which also hands the
        /// value to both pickers.
        /// </summary>
        private SceneManager _manager;
        /// <summary>
        /// The grid's data source. Sorting and grouping are turned off in the designer, so a grid
        /// row handle of 0 or more is also the index of the same item here, which the move and add
        /// handlers rely on.
        /// </summary>
        private BindingList<AggregationDataField> _fields = new BindingList<AggregationDataField>();
        /// <summary>
        /// One aggregator for the life of the form, shared by the background task (Aggregate), the
        /// timer (PercentProgress) and the stop handler (CancelAggregation).
        /// </summary>
        private LayerAggregator _aggregator = new LayerAggregator();
        /// <summary>
        /// Disabled during a run so the layers, options and field rows cannot change while the task
        /// reads them.
        /// </summary>
        private List<Control> _controlsForLock = new List<Control>();
        private List<Control> _controlsForCancel = new List<Control>();
        /// <summary>
        /// Keyed by Type.Name. The value splits the known types into two groups, and types not
        /// listed here count as unknown.
        /// </summary>
        private static Dictionary<string, bool> _validTypes = new Dictionary<string, bool>()
        {
            {"String", true},
            {  "Byte", true },
            {  "Char", true },
            {  "Int16", true },
            {  "UInt16", true },
            {  "Int32", true },
            {   "Int64", false },
            {  "UInt64", false }
        };

        public AggregateLayersForm()
        {
            InitializeComponent();
            this._gcAgg.DataSource = _fields;
            // The aggregation editor offers every AggregationEnum member by name, as plain
            // strings.
            _ricAggFunction.Items.AddRange(Enum.GetNames(typeof(AggregationEnum)));

            // controls to lock while locked.
            _controlsForLock.AddRange(new Control[] {
                _pControls,
                _cmdClose,
                _chkRemoveAggType,
                _gcAgg});

            // These controls are enabled only while a run is in progress. UI_Locked and UI_Default
            // always switch them opposite to _controlsForLock.
            _controlsForCancel.AddRange(new Control[] {
                _pgbProgress,
                _sbCancel });
        }
        /// <summary>
        /// Writes one root element with both layer descriptions, using an empty string when no
        /// layer is chosen, followed by one child per field row.
        /// </summary>
        private string getSerializedForm()
        {
            StringBuilder sb = new StringBuilder();

            // No XmlWriterSettings are passed, so the writer uses its defaults and writes into sb.
            XmlWriter xw = XmlWriter.Create(sb);

            xw.WriteStartElement("AggregateLayersForm");
            xw.WriteAttributeString("SourceLayer", this._cbSrcLayerName.SelectedLayer?.Description ?? string.Empty);
            xw.WriteAttributeString("TargetLayer", this._cbDstLayerName.SelectedLayer?.Description ?? string.Empty);

            foreach (AggregationDataField field in this._fields)
            {
                // Each field row writes its own child element into the open root.
                field.WriteXML(xw, true);
            }
            xw.WriteEndElement();
            // The XmlWriter buffers its output, so without Flush the StringBuilder could be left
            // incomplete.
            xw.Flush();
            return sb.ToString();
        }
        /// <summary>
        /// Attached to the Ok button (_cmdClose). It starts a run and does not close the form.
        /// </summary>
        private void _sbGo_Click(object sender, EventArgs e)
        {
            // Validate we have valid layers
            Layer pSrcLayer = this._cbSrcLayerName.SelectedLayer;
            Layer pDstLayer = this._cbDstLayerName.SelectedLayer;
            // The run quietly does nothing when either layer is missing or both pickers name the
            // same layer.
            if (pSrcLayer == null || pDstLayer == null || pSrcLayer == pDstLayer)
                return;
            // Validate we have a selected field.
            DataTable dt = pDstLayer.Data as DataTable;
            // Collects the new names already used, so two rows cannot write to the same output
            // name. Equality is decided by the supplied comparer.
            Dictionary<string, string> usednames = new Dictionary<string, string>(new CaseInsensitiveComparer());

            // Rows are checked in grid order and the first failing row stops the whole run, so
            // nothing is locked or started.
            for (int i = 0; i < this._fields.Count; i++)
            {
                if (string.IsNullOrWhiteSpace(this._fields[i].Field))
                {
                    // Focusing the offending row before the message shows the user which entry to
                    // fix. The run stops at the first bad row.
                    this._gvAggFields.FocusedRowHandle = i;
                    MessageBox.Show("All fields must have a value.");
                    return;
                }
                else if (string.IsNullOrWhiteSpace(this._fields[i].NewName) || usednames.ContainsKey(this._fields[i].NewName))
                {
                    this._gvAggFields.FocusedRowHandle = i;
                    MessageBox.Show("All fields must have a valid new file name.  Check for unique names, no spaces, etc.");
                    return;
                }
                else
                {
                    // A name is recorded only after its row passes, so with new names "A", "B",
                    // "A" the third row (handle 2) is the one reported.
                    usednames.Add(this._fields[i].NewName, string.Empty);
                }
                // A negative type number marks a non-numeric column. The check looks at the column
                // of that name in the target table and is skipped when the target has no table or
                // no such column.
                if (dt != null && dt.Columns[this._fields[i].Field] != null && GridVariable<int>.TypeNumberFromType(dt.Columns[this._fields[i].Field].DataType) < 0)
                {
                    this._gvAggFields.FocusedRowHandle = i;
                    MessageBox.Show("All fields must be numeric for this operation.  " + this._fields[i].Field + " is type string.");
                    return;
                }
            }

            // Update form UI
            UI_Locked();
            // Starts progress polling. It is stopped again in the Invoke callback below, after
            // UI_Default.
            this._timerGUI.Enabled = true;
            //Do the work
            frmGrid.BeginUpdateAllSources(dt, true);
            // The work runs on a thread-pool task so the dialog stays responsive. Any exception is
            // kept in xerr and shown later through Invoke, because a message box and control
            // changes must run on the UI thread.
            Task.Factory.StartNew(() =>
            {
                // Set only when Aggregate throws, and read on the UI thread after the finally
                // block has run.
                Exception xerr = null;
                try
                {
                    // When the source data is not a DataTable, nothing is aggregated and no
                    // message is shown, but the controls are still restored.
                    DataTable source = pSrcLayer.Data as DataTable;
                    if (source != null)
                    {
                        // ToList takes a copy of the field list, so rows added or removed in the
                        // grid during the run do not change the list being processed.
                        this._aggregator.Aggregate(this.Manager, source, dt, this._fields.ToList(), this._chkRemoveAggType.Checked);
                    }
                }
                catch(Exception x)
                {
                    // The exception is held rather than rethrown, because an unobserved exception
                    // on the task would not reach the user.
                    xerr = x;
                }
                finally
                {
                    // This is in finally so every BeginUpdateAllSources above gets its matching
                    // end call, even when Aggregate throws or the source data is not a table.
                    frmGrid.EndUpdateAllSources(dt, true);
                }
                //Restore
                this.Invoke(new Action(() =>
                    {
                        // Only the exception's Message is shown. The stack and any inner exception
                        // are dropped.
                        if(xerr != null)
                            MessageBox.Show("An error has occurred while processing:  " + xerr.Message);
                        // This runs after every run, whether it finished, failed or was stopped.
                        UI_Default();
                        this._timerGUI.Enabled = false;
                    }));
                
            });
        }
        /// <summary>
        /// DoEvents lets the enabled states repaint before the background work starts.
        /// </summary>
        private void UI_Locked()
        {
            _controlsForLock.ForEach(c => c.Enabled = false);
            _controlsForCancel.ForEach(c => { c.Enabled = true; c.Visible = true; });
            Application.DoEvents();
        }
        /// <summary>
        /// Reverses UI_Locked. It is reached from the task's Invoke callback, so it runs on the UI
        /// thread.
        /// </summary>
        private void UI_Default()
        {
            _controlsForLock.ForEach(c => c.Enabled = true);
            // Hiding the bar and Cancel button here means the last progress value stays on the bar
            // until the next run.
            _controlsForCancel.ForEach(c => { c.Enabled = false; c.Visible = false; });
            Application.DoEvents();
        }
        /// <summary>
        /// Setting the manager passes it on to both layer pickers, so they list layers from the
        /// same scene.
        /// </summary>
        public SceneManager Manager
        {
            get { return _manager; }
            set
            {
                // The field is stored before the pickers are updated, so the getter already
                // returns the new manager if a picker reads it back.
                _manager = value;
                this._cbSrcLayerName.Manager = value;
                this._cbDstLayerName.Manager = value;
            }
        }
        private void updateFields()
        {
            // The choices are rebuilt from the new source layer. An image layer lists its bands,
            // and any other layer lists its table columns.
            this._ricFields.Items.Clear();
            // The try and finally below restore the cursor even when listing the bands or columns
            // throws.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // Validate we have valid layers
                Layer pLayer = this._cbSrcLayerName.SelectedLayer;            // Get selected source layer
                // With no source layer chosen, the choice list stays empty after the Clear above.
                if (pLayer != null)
                {
                    ImageFileLayerLoader pIfLayer = pLayer.Loader as ImageFileLayerLoader;
                    // Image files are associated by columns named by band...
                    if (pIfLayer != null)
                    {
                        // Bands are numbered from 1, so a three-band image gives Band_1, Band_2
                        // and Band_3.
                        for (int band = 1; band <= pIfLayer.BandCount(0); band++)
                        {
                            this._ricFields.Items.Add($"Band_{band}");
                        }
                    }
                    else
                    {
                        DataTable dt = pLayer.Data as DataTable;
                        if (dt != null)
                        {
                            foreach (DataColumn dc in dt.Columns)
                            {
                                this._ricFields.Items.Add(dc.ColumnName);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure leaves whatever choices were added before the exception.
                MessageBox.Show("An error has occurred processing you request:  " + ex.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// Attached only to the source picker's SelectedLayerChanged. Changing the target layer
        /// leaves the field choices as they are.
        /// </summary>
        private void _cbIntLayerName_SelectedLayerChanged(object sender, EventArgs e)
        {
            updateFields();
        }
        /// <summary>
        /// Selected row handles are mapped to their AggregationDataField items first, so each
        /// Remove finds its item by reference and not by a shifting index.
        /// </summary>
        private void _miDelete_Click(object sender, EventArgs e)
        {
            // The selection is copied to a list before removing, because each Remove shifts the
            // row handles of the rows after it.
            foreach (AggregationDataField field in this._gvAggFields.GetSelectedRows().Select(GetFieldFromRow).ToList())
            {
                this._fields.Remove(field);
            }
        }
        private void _miUp_Click(object sender, EventArgs e)
        {
            // The focused handle is used directly as an index into _fields. This works because the
            // grid cannot be sorted or grouped.
            int row = this._gvAggFields.FocusedRowHandle;
            // Row 0 cannot move up. Negative handles are never moved either.
            if (row > 0)
            {
                // Example: with focus on row 2, the item is taken out, put back at index 1, and
                // the focus moves to row 1 with it.
                AggregationDataField fd = this._fields[row];
                this._fields.RemoveAt(row);
                this._fields.Insert(row - 1, fd);
                this._gvAggFields.FocusedRowHandle = row - 1;
            }
        }
        private void _miDown_Click(object sender, EventArgs e)
        {
            int row = this._gvAggFields.FocusedRowHandle;
            // The last row cannot move down. The focus follows the moved row, so repeated clicks
            // keep moving the same item.
            if (row >= 0 && row < this._fields.Count - 1)
            {
                // Example: with four rows, focus on row 1 moves the item to index 2, and row 3 is
                // refused by the check above.
                AggregationDataField fd = this._fields[row];
                this._fields.RemoveAt(row);
                this._fields.Insert(row + 1, fd);
                this._gvAggFields.FocusedRowHandle = row + 1;
            }
        }
        /// <summary>
        /// Shared by the Stop Processing menu item and the Cancel button.
        /// </summary>
        private void _miStop_Click(object sender, EventArgs e)
        {
            // This asks the aggregator to stop. The controls are restored by the task's completion
            // callback, not here.
            if (_aggregator != null)
            {
                // Only asks for a stop. The running task still ends through its finally block and
                // Invoke callback.
                this._aggregator.CancelAggregation();
            }
        }
        /// <summary>
        /// Called by the timer every 1000 ms while a run is active, to copy the aggregator's
        /// progress into the bar.
        /// </summary>
        private void _timerFormRefresh(object sender, EventArgs e)
        {
            if (_aggregator != null)
            {
                // The value must lie between the bar's Minimum and Maximum, which are 0 and 100
                // unless set elsewhere, or the ProgressBar throws.
                this._pgbProgress.Value = _aggregator.PercentProgress();
            }
        }

        /// <summary>
        /// Adds every source column not yet listed, copying the aggregation and proportional
        /// settings from the focused row. Columns already in the list are never added twice.
        /// </summary>
        private void _miAdd_Click(object sender, EventArgs e)
        {
            // Negative handles, such as when no row is focused or the new-item row at the bottom
            // has focus, lead to the message in the else branch.
            int index = this._gvAggFields.FocusedRowHandle;
            if (index >= 0)
            {
                // The focused row is the template. Only its Aggregation and Proportional values
                // are copied, and NewName is left for the user to fill in.
                AggregationDataField fdSelected = this._fields[index];
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    Layer pLayer = this._cbSrcLayerName.SelectedLayer;            // Get selected source layer
                    if (pLayer != null)
                    {
                        ImageFileLayerLoader pIfLayer = pLayer.Loader as ImageFileLayerLoader;
                        // Image files are associated by columns named by band...
                        if (pIfLayer != null)
                        {
                            // Bands are numbered from 1, so a three-band image gives Band_1,
                            // Band_2 and Band_3, matching the names listed by updateFields.
                            for (int band = 1; band <= pIfLayer.BandCount(0); band++)
                            {
                                string newfield = $"Band_{band}";
                                // Matching is exact and case-sensitive, so this only skips fields
                                // spelled the same way.
                                if (_fields.FirstOrDefault(p => p.Field == newfield) == null)
                                {
                                    // The new row is added at the end of the list, so it appears
                                    // at the bottom of the grid.
                                    AggregationDataField newFD = new AggregationDataField() { Field = newfield, Aggregation = fdSelected.Aggregation, Proportional = fdSelected.Proportional };
                                    _fields.Add(newFD);
                                }
                            }
                        }
                        else
                        {
                            DataTable dt = pLayer.Data as DataTable;
                            if (dt != null)
                            {
                                foreach (DataColumn dc in dt.Columns)
                                {
                                    // The check is repeated for each column, so a table with n
                                    // columns and m rows costs about n times m comparisons.
                                    if (_fields.FirstOrDefault(p => p.Field == dc.ColumnName) == null)
                                    {
                                        // A column is offered only when its type falls in the same
                                        // group as the focused row's field.
                                        if (IsValidType(dt.Columns[fdSelected.Field].DataType, dc.DataType) == true)
                                        {
                                            AggregationDataField newFD = new AggregationDataField() { Field = dc.ColumnName, Aggregation = fdSelected.Aggregation, Proportional = fdSelected.Proportional };
                                            _fields.Add(newFD);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("An error has occurred processing you request:  " + ex.Message);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
            else
            {
                // This message is shown without touching the cursor, because the try block is
                // never entered.
                MessageBox.Show("You must select a row for this operation.");
            }
        }
        /// <summary>
        /// Returns null for a type not in the table, so callers can tell an unknown type apart from
        /// either group.
        /// </summary>
        private bool? IsNumberType(Type type)
        {
            // The lookup uses Type.Name only, so typeof(int) gives "Int32" and true, while a
            // Nullable<int> column is named "Nullable`1" and counts as unknown.
            bool result;
            if (AggregateLayersForm._validTypes.TryGetValue(type.Name, out result))
            {
                return result;
            }
            return null;
        }
        /// <summary>
        /// Both types must be known and in the same group. If either type is unknown, the result is
        /// false.
        /// </summary>
        private bool IsValidType(Type source, Type target)
        {
            bool? srcIsNumber = IsNumberType(source);
            bool? tgtIsNumber = IsNumberType(target);
            // Example: Int32 and UInt16 give true == true, so true. Int32 and Int64 give true and
            // false, so false. Int32 and Double give false because Double is unknown.
            if (!srcIsNumber.HasValue || !tgtIsNumber.HasValue)
                return false;
            return srcIsNumber == tgtIsNumber;
        }
        private void _miClear_Click(object sender, EventArgs e)
        {
            // The list is only cleared on Yes. No, Cancel and closing the box keep every row.
            if (MessageBox.Show("Are you sure?  This will remove all items in the list.", "Aggregation Fields", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation) == DialogResult.Yes)
            {
                this._fields.Clear();
            }
        }
        
        /// <summary>
        /// The settings are saved on every close, including after a cancelled or failed run, and
        /// are read back in the Load handler.
        /// </summary>
        private void AggregateLayersForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Save form configurations
            Settings.Default.LastAggregationSettings = this.getSerializedForm();
        }

        /// <summary>
        /// The string saved by the closing handler is passed back on the next load, so the dialog
        /// reopens with the previous layers and rows.
        /// </summary>
        private void AggregateLayersForm_Load(object sender, EventArgs e)
        {
            this.recoverConfig(Settings.Default.LastAggregationSettings);
        }

        /// <summary>
        /// Disposes the designer container, which owns the context menu, tooltip and timer created
        /// with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Container passed to the context menu, tooltip and timer in InitializeComponent, so that
        /// Dispose releases them together.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private DevExpress.XtraGrid.GridControl _gcAgg;
        private DevExpress.XtraGrid.Views.Grid.GridView _gvAggFields;
        private DevExpress.XtraGrid.Columns.GridColumn _gcField;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox _ricFields;
        private DevExpress.XtraGrid.Columns.GridColumn _gcAggFunction;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox _ricAggFunction;
        private DevExpress.XtraGrid.Columns.GridColumn _gcNewName;
        private System.Windows.Forms.Panel _pControls;
        private System.Windows.Forms.Panel _pButtons;
        private DevExpress.XtraEditors.SimpleButton _cmdClose;
        private System.Windows.Forms.CheckBox _chkRemoveAggType;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        /// <summary>
        /// Captioned "Add Same Field" and runs _miAdd_Click.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem _miAdd;
        private System.Windows.Forms.ToolStripMenuItem _miUp;
        private System.Windows.Forms.ToolStripMenuItem _miDown;
        private System.Windows.Forms.ProgressBar _pgbProgress;
        private DevExpress.XtraEditors.SimpleButton _sbCancel;
        /// <summary>
        /// Layer pickers set to OnlyWithData and ExcludeBackground. Only the source picker raises a
        /// handler here.
        /// </summary>
        private UserControls.ucLayerChoices _cbSrcLayerName;
        private UserControls.ucLayerChoices _cbDstLayerName;
        private System.Windows.Forms.ToolTip toolTip1;
        /// <summary>
        /// This column shows the Proportional property and uses the same _ricFields editor as the
        /// Field column, so its drop-down lists field names.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn _gcNewFileName;
        /// <summary>
        /// Ticks every 1000 ms into _timerFormRefresh, and only while a run has enabled it.
        /// </summary>
        private System.Windows.Forms.Timer _timerGUI;
        private System.Windows.Forms.ToolStripMenuItem _miClear;
        /// <summary>
        /// Shares _miStop_Click with the Cancel button in the bottom panel.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem _miStop;
        private DevExpress.XtraGrid.Columns.GridColumn _gcToolTip;
        private DevExpress.XtraGrid.Columns.GridColumn _gcPhonetic;
        private RepositoryItemMemoEdit repositoryItemMemoEdit1;
        private RepositoryItemMemoEdit repositoryItemMemoEdit2;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AggregateLayersForm));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this._gcAgg = new DevExpress.XtraGrid.GridControl();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._miAdd = new System.Windows.Forms.ToolStripMenuItem();
            this._miUp = new System.Windows.Forms.ToolStripMenuItem();
            this._miDown = new System.Windows.Forms.ToolStripMenuItem();
            this._miClear = new System.Windows.Forms.ToolStripMenuItem();
            this._miStop = new System.Windows.Forms.ToolStripMenuItem();
            this._gvAggFields = new DevExpress.XtraGrid.Views.Grid.GridView();
            this._gcField = new DevExpress.XtraGrid.Columns.GridColumn();
            this._ricFields = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this._gcAggFunction = new DevExpress.XtraGrid.Columns.GridColumn();
            this._ricAggFunction = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this._gcNewName = new DevExpress.XtraGrid.Columns.GridColumn();
            this._gcPhonetic = new DevExpress.XtraGrid.Columns.GridColumn();
            this._gcNewFileName = new DevExpress.XtraGrid.Columns.GridColumn();
            this._gcToolTip = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemMemoEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this.repositoryItemMemoEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this._pControls = new System.Windows.Forms.Panel();
            this._cbDstLayerName = new BrireLix.Spatial.Controls.UserControls.ucLayerChoices();
            this._cbSrcLayerName = new BrireLix.Spatial.Controls.UserControls.ucLayerChoices();
            this._chkRemoveAggType = new System.Windows.Forms.CheckBox();
            this._pButtons = new System.Windows.Forms.Panel();
            this._pgbProgress = new System.Windows.Forms.ProgressBar();
            this._sbCancel = new DevExpress.XtraEditors.SimpleButton();
            this._cmdClose = new DevExpress.XtraEditors.SimpleButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this._timerGUI = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this._gcAgg)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gvAggFields)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._ricFields)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._ricAggFunction)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit2)).BeginInit();
            this._pControls.SuspendLayout();
            this._pButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Source To:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(15, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(45, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Target:";
            //             
            // _gcAgg 
            // 
            this._gcAgg.ContextMenuStrip = this.contextMenuStrip1;
            this._gcAgg.Cursor = System.Windows.Forms.Cursors.Default;
            this._gcAgg.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gcAgg.Location = new System.Drawing.Point(0, 72);
            this._gcAgg.MainView = this._gvAggFields;
            this._gcAgg.Name = "_gcAgg";
            this._gcAgg.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this._ricAggFunction,
            this._ricFields,
            this.repositoryItemMemoEdit1,
            this.repositoryItemMemoEdit2});
            this._gcAgg.Size = new System.Drawing.Size(736, 273);
            this._gcAgg.TabIndex = 4;
            this._gcAgg.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._gvAggFields});
            // 
            // contextMenuStrip1 
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._miAdd,
            this._miUp,
            this._miDown,
            this._miClear,
            this._miStop});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(197, 216);
            // 
            // _miAdd 
            // 
            this._miAdd.Image = global::ImageResources.GetBitmap062();
            this._miAdd.Name = "_miAdd";
            this._miAdd.Size = new System.Drawing.Size(196, 38);
            this._miAdd.Text = "Add Same Field";
            this._miAdd.Click += new System.EventHandler(this._miAdd_Click);
            // 
            // _miUp 
            // 
            this._miUp.Image = global::ImageResources.GetBitmap094();
            this._miUp.Name = "_miUp";
            this._miUp.Size = new System.Drawing.Size(196, 38);
            this._miUp.Text = "Move Up";
            this._miUp.Click += new System.EventHandler(this._miUp_Click);
            // 
            // _miDown 
            // 
            this._miDown.Image = global::ImageResources.GetBitmap091();
            this._miDown.Name = "_miDown";
            this._miDown.Size = new System.Drawing.Size(196, 38);
            this._miDown.Text = "Move Down";
            this._miDown.Click += new System.EventHandler(this._miDown_Click);
            // 
            // _miClear 
            // 
            this._miClear.Image = global::ImageResources.GetBitmap004();
            this._miClear.Name = "_miClear";
            this._miClear.Size = new System.Drawing.Size(196, 38);
            this._miClear.Text = "Clear Fields";
            this._miClear.Click += new System.EventHandler(this._miClear_Click);
            // 
            // _miStop 
            // 
            this._miStop.Image = global::ImageResources.GetBitmap042();
            this._miStop.Name = "_miStop";
            this._miStop.Size = new System.Drawing.Size(196, 38);
            this._miStop.Text = "Stop Processing";
            this._miStop.Click += new System.EventHandler(this._miStop_Click);
            // 
            // _gvAggFields 
            // 
            this._gvAggFields.ColumnPanelRowHeight = 0;
            this._gvAggFields.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this._gcField,
            this._gcAggFunction,
            this._gcNewName,
            this._gcPhonetic,
            this._gcNewFileName,
            this._gcToolTip});
            this._gvAggFields.DetailHeight = 182;
            this._gvAggFields.FooterPanelHeight = 0;
            this._gvAggFields.GridControl = this._gcAgg;
            this._gvAggFields.GroupPanelText = "Field Aggregation Definition";
            this._gvAggFields.GroupRowHeight = 0;
            this._gvAggFields.LevelIndent = 0;
            this._gvAggFields.Name = "_gvAggFields";
            this._gvAggFields.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            this._gvAggFields.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            this._gvAggFields.OptionsCustomization.AllowColumnMoving = false;
            this._gvAggFields.OptionsCustomization.AllowGroup = false;
            this._gvAggFields.OptionsCustomization.AllowSort = false;
            this._gvAggFields.OptionsSelection.MultiSelect = true;
            this._gvAggFields.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this._gvAggFields.PreviewIndent = 0;
            this._gvAggFields.RowHeight = 0;
            this._gvAggFields.ViewCaptionHeight = 0;
            // 
            // _gcField 
            // 
            this._gcField.Caption = "Field";
            this._gcField.ColumnEdit = this._ricFields;
            this._gcField.FieldName = "Field";
            this._gcField.MinWidth = 10;
            this._gcField.Name = "_gcField";
            this._gcField.Visible = true;
            this._gcField.VisibleIndex = 0;
            this._gcField.Width = 37;
            // 
            // _ricFields 
            // 
            this._ricFields.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this._ricFields.AutoHeight = false;
            this._ricFields.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._ricFields.Name = "_ricFields";
            this._ricFields.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // _gcAggFunction 
            // 
            this._gcAggFunction.Caption = "Aggregation";
            this._gcAggFunction.ColumnEdit = this._ricAggFunction;
            this._gcAggFunction.FieldName = "Aggregation";
            this._gcAggFunction.MinWidth = 10;
            this._gcAggFunction.Name = "_gcAggFunction";
            this._gcAggFunction.Visible = true;
            this._gcAggFunction.VisibleIndex = 1;
            this._gcAggFunction.Width = 37;
            // 
            // _ricAggFunction 
            // 
            this._ricAggFunction.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this._ricAggFunction.AutoHeight = false;
            this._ricAggFunction.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._ricAggFunction.Name = "_ricAggFunction";
            this._ricAggFunction.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // _gcNewName 
            // 
            this._gcNewName.Caption = "New Name";
            this._gcNewName.FieldName = "NewName";
            this._gcNewName.MinWidth = 10;
            this._gcNewName.Name = "_gcNewName";
            this._gcNewName.Visible = true;
            this._gcNewName.VisibleIndex = 2;
            this._gcNewName.Width = 37;
            // 
            // _gcPhonetic
            // 
            this._gcPhonetic.Caption = "Phonetic";
            this._gcPhonetic.FieldName = "Phonetic";
            this._gcPhonetic.Name = "_gcPhonetic";
            this._gcPhonetic.Visible = true;
            this._gcPhonetic.VisibleIndex = 3;
            this._gcPhonetic.Width = 37;
            // 
            // _gcNewFileName 
            // 
            this._gcNewFileName.Caption = "Proportional";
            this._gcNewFileName.ColumnEdit = this._ricFields;
            this._gcNewFileName.FieldName = "Proportional";
            this._gcNewFileName.Name = "_gcNewFileName";
            this._gcNewFileName.Visible = true;
            this._gcNewFileName.VisibleIndex = 4;
            this._gcNewFileName.Width = 28;
            // 
            // _gcToolTip
            // 
            this._gcToolTip.Caption = "Tool Tip";
            this._gcToolTip.FieldName = "ToolTip";
            this._gcToolTip.Name = "gridColumn1";
            this._gcToolTip.Visible = true;
            this._gcToolTip.VisibleIndex = 5;
            this._gcToolTip.Width = 28;
            // 
            // repositoryItemMemoEdit1
            // 
            this.repositoryItemMemoEdit1.Name = "repositoryItemMemoEdit1";
            // 
            // repositoryItemMemoEdit2
            // 
            this.repositoryItemMemoEdit2.Name = "repositoryItemMemoEdit2";
            // 
            // _pControls 
            // 
            this._pControls.Controls.Add(this._cbDstLayerName);
            this._pControls.Controls.Add(this._cbSrcLayerName);
            this._pControls.Controls.Add(this._chkRemoveAggType);
            this._pControls.Controls.Add(this.label1);
            this._pControls.Controls.Add(this.label2);
            this._pControls.Dock = System.Windows.Forms.DockStyle.Top;
            this._pControls.Location = new System.Drawing.Point(0, 0);
            this._pControls.Name = "_pControls";
            this._pControls.Size = new System.Drawing.Size(736, 72);
            this._pControls.TabIndex = 5;
            // 
            // _cbDstLayerName 
            // 
            this._cbDstLayerName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._cbDstLayerName.ExcludeBackground = true;
            this._cbDstLayerName.Location = new System.Drawing.Point(77, 39);
            this._cbDstLayerName.Manager = null;
            this._cbDstLayerName.Margin = new System.Windows.Forms.Padding(6);
            this._cbDstLayerName.Name = "_cbDstLayerName";
            this._cbDstLayerName.OnlyWithData = true;
            this._cbDstLayerName.SelectedLayer = null;
            this._cbDstLayerName.Size = new System.Drawing.Size(518, 21);
            this._cbDstLayerName.TabIndex = 5;
            this.toolTip1.SetToolTip(this._cbDstLayerName, "Can\'t aggregate if layer data is not a table.");
            // 
            // _cbSrcLayerName 
            // 
            this._cbSrcLayerName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._cbSrcLayerName.ExcludeBackground = true;
            this._cbSrcLayerName.Location = new System.Drawing.Point(77, 12);
            this._cbSrcLayerName.Manager = null;
            this._cbSrcLayerName.Margin = new System.Windows.Forms.Padding(6);
            this._cbSrcLayerName.Name = "_cbSrcLayerName";
            this._cbSrcLayerName.OnlyWithData = true;
            this._cbSrcLayerName.SelectedLayer = null;
            this._cbSrcLayerName.Size = new System.Drawing.Size(518, 21);
            this._cbSrcLayerName.TabIndex = 4;
            this.toolTip1.SetToolTip(this._cbSrcLayerName, "Can\'t aggregate if layer data is not a table.");
            this._cbSrcLayerName.SelectedLayerChanged += new System.EventHandler(this._cbIntLayerName_SelectedLayerChanged);
            // 
            // _chkRemoveAggType 
            // 
            this._chkRemoveAggType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._chkRemoveAggType.AutoSize = true;
            this._chkRemoveAggType.Location = new System.Drawing.Point(634, 14);
            this._chkRemoveAggType.Name = "_chkRemoveAggType";
            this._chkRemoveAggType.Size = new System.Drawing.Size(90, 17);
            this._chkRemoveAggType.TabIndex = 1;
            this._chkRemoveAggType.Text = "Remove Using";
            this._chkRemoveAggType.UseVisualStyleBackColor = true;
            // 
            // _pButtons 
            // 
            this._pButtons.Controls.Add(this._pgbProgress);
            this._pButtons.Controls.Add(this._sbCancel);
            this._pButtons.Controls.Add(this._cmdClose);
            this._pButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._pButtons.Location = new System.Drawing.Point(0, 345);
            this._pButtons.Name = "_pButtons";
            this._pButtons.Size = new System.Drawing.Size(736, 37);
            this._pButtons.TabIndex = 6;
            // 
            // _pgbProgress 
            // 
            this._pgbProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._pgbProgress.Location = new System.Drawing.Point(103, 6);
            this._pgbProgress.MarqueeAnimationSpeed = 40;
            this._pgbProgress.Name = "_pgbProgress";
            this._pgbProgress.Size = new System.Drawing.Size(549, 23);
            this._pgbProgress.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this._pgbProgress.TabIndex = 3;
            this._pgbProgress.Visible = false;
            // 
            // _sbCancel
            // 
            this._sbCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._sbCancel.ImageOptions.Image = global::ImageResources.GetBitmap183();
            this._sbCancel.Location = new System.Drawing.Point(658, 6);
            this._sbCancel.Name = "_sbCancel";
            this._sbCancel.Size = new System.Drawing.Size(75, 25);
            this._sbCancel.TabIndex = 2;
            this._sbCancel.Text = "Cancel";
            this._sbCancel.Visible = false;
            this._sbCancel.Click += new System.EventHandler(this._miStop_Click);
            // 
            // _cmdClose
            // 
            this._cmdClose.Location = new System.Drawing.Point(12, 6);
            this._cmdClose.Name = "_cmdClose";
            this._cmdClose.Size = new System.Drawing.Size(75, 23);
            this._cmdClose.TabIndex = 0;
            this._cmdClose.Text = "&Ok";
            this.toolTip1.SetToolTip(this._cmdClose, "Start aggregation.");
            this._cmdClose.Click += new System.EventHandler(this._sbGo_Click);
            // 
            // _timerGUI 
            // 
            this._timerGUI.Interval = 1000;
            this._timerGUI.Tick += new System.EventHandler(this._timerFormRefresh);
            // 
            // AggregateLayersForm 
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(736, 382);
            this.Controls.Add(this._gcAgg);
            this.Controls.Add(this._pButtons);
            this.Controls.Add(this._pControls);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "AggregateLayersForm";
            this.Text = "Attribute Aggregation";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AggregateLayersForm_FormClosing);
            this.Load += new System.EventHandler(this.AggregateLayersForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this._gcAgg)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._gvAggFields)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._ricFields)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._ricAggFunction)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit2)).EndInit();
            this._pControls.ResumeLayout(false);
            this._pControls.PerformLayout();
            this._pButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Returns the bound item for a grid row handle, or null when that handle has no
        /// AggregationDataField row. In that case the delete handler's Remove finds nothing to
        /// remove.
        /// </summary>
        private AggregationDataField GetFieldFromRow(int r)
        {
            return this._gvAggFields.GetRow(r) as AggregationDataField;
        }

        #endregion
    }
}
