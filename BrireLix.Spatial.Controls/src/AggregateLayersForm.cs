/*
 * Configures and runs an aggregation that copies values from the features of one layer into the
 * features of another layer that contain them, adding one new column per grid row. The grid edits
 * a BindingList of AggregationDataField rows. The same list is handed to a single LayerAggregator,
 * which runs on a background task. A one-second timer reads its progress, and the Cancel button
 * asks it to stop. When the task ends, a UI-thread callback refreshes any open grid form for the
 * target layer, announces the new columns through the SceneManager and restores the controls. The
 * chosen layers and rows are saved as an XML string in application settings when the form closes,
 * and restored when it loads.
 */
using BrireLix.Spatial.VU;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Repository;
using System.Collections.Generic;
using System;
using System.Windows.Forms;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using BrireLix.Spatial.VU.Aggregation;
using BrireLix.Spatial.LayerLoaders;
using DevExpress.XtraEditors;
using System.ComponentModel;
using System.Xml;

namespace BrireLix.Spatial.Controls
{
   /// <summary>
   /// Manager must be set before the form is shown, because Load restores saved layers through
   /// Manager.LayerSet and both layer pickers take their layer lists from it.
   /// </summary>
   public class AggregateLayersForm : Form
  {
    private SceneManager _Manager;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label LayerFromLabel;
    private System.Windows.Forms.Label LayerToLabel;
    private DevExpress.XtraGrid.GridControl AggregationFieldsGrid;
    private DevExpress.XtraGrid.Views.Grid.GridView gvGridData;
    private DevExpress.XtraGrid.Columns.GridColumn gcGridDataField;
    private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repCBFields;
    private DevExpress.XtraGrid.Columns.GridColumn gcGridDataAggregation;
    private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repCBAggregation;
    private DevExpress.XtraGrid.Columns.GridColumn gcGridDataNewName;
    private System.Windows.Forms.Panel LayerSelectionPanel;
    private System.Windows.Forms.Panel BottomPanel;
    private DevExpress.XtraEditors.SimpleButton AggregateButton;
    private System.Windows.Forms.CheckBox SelectedOnlyCheckBox;
    private System.Windows.Forms.ContextMenuStrip ctxGridData;
    private System.Windows.Forms.ToolStripMenuItem deleteGridDataToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem moveUpGridDataToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem moveDownGridDataToolStripMenuItem;
    private System.Windows.Forms.ProgressBar AggregationProgressBar;
    private DevExpress.XtraEditors.SimpleButton CancelAggregationButton;
    private BrireLix.Spatial.Controls.UserControls.ucLayerChoices LayerToComboBox;
    private BrireLix.Spatial.Controls.UserControls.ucLayerChoices LayerFromComboBox;
    private ToolTip ttMain;
    private GridColumn gcGridDataProportional;
    private Timer progressTimer;
    private ToolStripMenuItem addAllToolStripMenuItem;
    private ToolStripMenuItem clearToolStripMenuItem;
    private GridColumn gcGridDataDirectionCol;
    private GridColumn gcGridDataForwardValue;
    private RepositoryItemMemoEdit repItemWSEdit;
    private RepositoryItemMemoEdit repItemMemoEdit;
    /// <summary>
    /// Keyed by Type.Name, not by the full type name. A type missing from this table is treated as
    /// unknown, so Conformable rejects it. For example, DateTime is neither numeric nor non-numeric
    /// here.
    /// </summary>
    private static Dictionary<string, bool> TypesNumeric = new Dictionary<string, bool>() {
      { "Double"  ,true},
      { "Single"  ,true},
      { "Decimal" ,true},
      { "Int32"   ,true},
      { "Int64"   ,true},
      { "Int16"   ,true},
      { "String"  ,false},
      { "Boolean" ,false},
    };

    // will hold aggregation data fields with binding so that they are automatically reflected in grid
    private BindingList<AggregationDataField> _GridDataFields = new BindingList<AggregationDataField> ();

    // init layer aggregator that the form controls
    private LayerAggregator _LayerAggregator = new LayerAggregator ();

    /// <summary>
    /// The grid is bound directly to _GridDataFields, so edits in cells land on the
    /// AggregationDataField objects themselves. The aggregator later receives this same list. Only
    /// edit controls and working controls are listed, so DisableControls and EnableControls can
    /// swap the form between its idle state and its running state.
    /// </summary>
    public AggregateLayersForm () {
      InitializeComponent ();
      // The Aggregation column offers exactly the enum member names, and its editor allows no free
      // text.
      repCBAggregation.Items.AddRange (Enum.GetNames (typeof (AggregationEnum)));
      AggregationFieldsGrid.DataSource = _GridDataFields;
      _EditControls.AddRange(new Control[] { LayerSelectionPanel,AggregateButton,SelectedOnlyCheckBox,AggregationFieldsGrid});
      _WorkingControls.AddRange(new Control[] { AggregationProgressBar,CancelAggregationButton});
    }

    // to persist settings (chosen layers and fields)
    private String SettingsString {
      // Builds one root element with fromLayer and toLayer attributes, then one child per grid row
      // in grid order. Layers are saved by Description, and an unselected layer is saved as an
      // empty string.
      get {
      string result;
      var x = new System.Text.StringBuilder();
      var xw=System.Xml.XmlWriter.Create(x);
      xw.WriteStartElement("AggregateLayersForm");
        xw.WriteAttributeString("fromLayer",LayerFromComboBox.SelectedLayer?.Description??"");
        xw.WriteAttributeString("toLayer", LayerToComboBox.SelectedLayer?.Description??"");
      foreach (var dataField in _GridDataFields) {
        // The setter reads these children back by the element name AggregationDataField, so the
        // round trip depends on WriteXML writing elements of that name.
        dataField.WriteXML(xw,true);
      }
      xw.WriteEndElement();
      // The writer buffers its output, so it must be flushed before the StringBuilder is read, or
      // the result can be cut short.
      xw.Flush();
      result=x.ToString();
      return result;
      }
      // All work sits inside one try whose catch discards every exception. Malformed XML fails in
      // LoadXml before anything changes. A failure after Clear, for example a null Manager, leaves
      // the grid empty or only partly restored.
      set {
      var x = new XmlDocument();
      try {
        x.LoadXml(value);
        // Clearing comes after a successful parse, so bad settings text never wipes the current
        // rows.
        _GridDataFields.Clear();
        {
          var layerFromDescOld = XmlHelper.Attribute(x.DocumentElement, "fromLayer","");
          // An empty description skips the lookup and leaves the picker as it is. When several
          // layers share the description, the first match wins. When none match, the picker is set
          // to null.
          if (layerFromDescOld!="") LayerFromComboBox.SelectedLayer = Manager.LayerSet.LookupDescription(layerFromDescOld);
        }
      {
        var layerTodescOld=XmlHelper.Attribute(x.DocumentElement,"toLayer","");
          if (layerTodescOld!="") LayerToComboBox.SelectedLayer = Manager.LayerSet.LookupDescription(layerTodescOld);
      }
        // Rows are rebuilt in saved order, and each is added to the bound list so it shows in the
        // grid at once.
        foreach (System.Xml.XmlNode node in x.DocumentElement.SelectNodes("AggregationDataField")) {
          var dataField= new AggregationDataField(); dataField.ReadXML(node);
          _GridDataFields.Add(dataField);
        }
      } catch {}
      }
    }

    /// <summary>
    /// Controls that are disabled while an aggregation runs. The grid is among them, so the shared
    /// row list cannot be edited during a run.
    /// </summary>
    List<Control> _EditControls = new List<Control> ();
    /// <summary>
    /// Controls that are shown only while an aggregation runs: the progress bar and the Cancel
    /// button.
    /// </summary>
    List<Control> _WorkingControls = new List<Control> ();

    // aggregate 'from' layer onto 'to' layer
    // need to start this in another thread because this can take time to run and the UI
    // then becomes frozen so that a cancel button can't be pressed
    private void AggregateButton_Click (object sender, EventArgs e) {
      var layerFrom=LayerFromComboBox.SelectedLayer;
      var layerTo=LayerToComboBox.SelectedLayer;
      // The click does nothing, with no message, when either layer is missing or both pickers name
      // the same layer.
      if (layerFrom==null||layerTo==null||layerFrom==layerTo) return;

      var dtTo = layerTo.Data as DataTable; // wants to be a table or null - event if the "To" layer is a dbloader (no table)
      // Holds the new names already seen during the loop, so a repeated name fails the check at
      // the next row that uses it.
      var neww = new Dictionary<string, string> (new CaseInsensitiveComparer ());
      // Validation stops at the first bad row, focuses that row and returns before any work
      // starts. For example, with new names "A", "B", "A", row 2 is focused and the blank-name
      // message is shown.
      for (var i = 0; i < _GridDataFields.Count; i++) {
        if (String.IsNullOrWhiteSpace (_GridDataFields [i].Field)) {
          gvGridData.FocusedRowHandle = i;
          MessageBox.Show ("Please choose a field name and aggregation");
          return;
        }
        // A blank name and a duplicate name share the same message.
        if (String.IsNullOrWhiteSpace (_GridDataFields [i].NewName) || neww.ContainsKey (_GridDataFields [i].NewName)) {
          gvGridData.FocusedRowHandle = i;
          MessageBox.Show ("Please choose a nonblank new field name");
          return;
        }
        neww.Add (_GridDataFields [i].NewName, "");
        // This type check runs only when the target table has a column with the row's Field name.
        // When dtTo is null, the check is skipped entirely.
        if (dtTo != null && dtTo.Columns [_GridDataFields [i].Field] != null) {
          // A negative result from TypeNumberFromType is treated as an unsupported column type.
          var check = GridVariable<int>.TypeNumberFromType (dtTo.Columns [_GridDataFields [i].Field].DataType);
          if (check < 0) {
            gvGridData.FocusedRowHandle = i;
            MessageBox.Show ("Column " + _GridDataFields [i].Field + " has an unsupported type.");
            return;
          }
        }
      }

      // Disabling the edit controls keeps the grid rows, which the aggregator reads on its own
      // thread, from changing during the run.
      DisableControls ();

      // Progress is polled on the UI thread by this timer rather than pushed from the task.
      progressTimer.Enabled = true;
      // Paired with the call with false in the finally block below, so every start is matched by
      // an end, whether the run succeeds or fails.
      frmGrid.BeginUpdateAllSources (dtTo, true);
      // The task body touches controls only through Invoke. The aggregator itself runs off the UI
      // thread, so the form stays responsive and Cancel can be clicked.
      Task.Factory.StartNew (() => {
        bool error = false;
        try {
          _LayerAggregator.SourceLayer = layerFrom;
          _LayerAggregator.TargetLayer = layerTo;
          _LayerAggregator.Aggregations=_GridDataFields;
          // The aggregator is reused across runs. Its source, target and row list are set again on
          // every run, so values from an earlier run do not carry over.
          _LayerAggregator.PerformAggregation (SelectedOnlyCheckBox.Checked);

        } catch (Exception ex) {
          error = true;
          // Invoke marshals the message box onto the UI thread. The error flag then keeps the form
          // open so the user can change the settings and retry.
          this.Invoke ((Action)(() => MessageBox.Show ("An error occured during aggregation: " + ex.Message, "Aggregation error", MessageBoxButtons.OK, MessageBoxIcon.Error)));

        } finally {

          // Cleanup runs on the UI thread after both success and failure, because it touches
          // controls and other open forms.
          this.Invoke ((Action)(() => {


            frmGrid.BeginUpdateAllSources (dtTo, false);
            frmGrid frm = null;
            // Only the first open grid form showing the target layer is refreshed. Assigning its
            // Data again makes it pick up the columns the aggregation added.
            foreach (object openForm in Application.OpenForms) {
              if (openForm is frmGrid && (openForm as frmGrid).Layer == layerTo) {
                frm = openForm as frmGrid;
                break;
              }
            }
            if (frm != null) frm.Data = layerTo.Data;

            // Passes the new column names, one per row, so listeners learn which columns changed
            // on the target layer.
            Manager.FireLayerColumnDataChanged (layerTo, from a in _LayerAggregator.Aggregations select a.NewName);

            EnableControls ();
            progressTimer.Enabled = false;
            // On success the form closes, which saves the settings through the FormClosing
            // handler. On error it stays open.
            if (!error) {
              MessageBox.Show ("Aggregation complete");
              Close ();
            }
          }));
        }

      });

    }
    /// <summary>
    /// Returns the form to its idle state. DoEvents lets the change repaint at once instead of
    /// waiting for the next message-loop pass.
    /// </summary>
    void EnableControls () {
      _EditControls.ForEach (ec => ec.Enabled = true);
      _WorkingControls.ForEach (wc => wc.Visible = false);
      Application.DoEvents ();
    }
    /// <summary>
    /// Switches the form to its running state before the task starts. DoEvents lets the disabled
    /// controls and the now-visible progress bar paint right away.
    /// </summary>
    void DisableControls () {
      _EditControls.ForEach (ec => ec.Enabled = false);
      _WorkingControls.ForEach (wc => wc.Visible = true);
      Application.DoEvents ();
    }


    public SceneManager Manager {
      get {
        return _Manager;
      }
      // Both pickers get the same manager, so they draw their layer lists from the same layer set.
      set {
        _Manager = value;
        LayerFromComboBox.Manager = value;
        LayerToComboBox.Manager = value;
      }
    }

    // when the 'from' layer changes, update the fields in the grid to enable aggregation in the new 'from' layer
    private void UpdateLayerChoicesInGrid () {

      // The list is cleared first, so with no source layer, or on an error, the Field and
      // Direction Column editors offer nothing.
      repCBFields.Items.Clear ();
      Cursor.Current = Cursors.WaitCursor;
      try {
        var fromLayer = LayerFromComboBox.SelectedLayer;

        if (fromLayer != null) {
          var iflLoader = fromLayer.Loader as ImageFileLayerLoader;
          if (iflLoader != null) {
            // For an image layer, the choices are synthetic band names numbered from 1, using the
            // band count from index 0. For example, a count of 3 gives Band_1, Band_2 and Band_3.
            for (int i = 1; i <= iflLoader.BandCount (0); i++) {
              repCBFields.Items.Add (String.Format ("Band_{0}", i));
            }

          } else {
            // A layer whose Data is not a DataTable adds no choices.
            var dt = fromLayer.Data as DataTable;
            if (dt != null) {
              foreach (DataColumn dc in dt.Columns) {

                repCBFields.Items.Add (dc.ColumnName);
              }
            }
          }
        }
      } catch (Exception ex) {
        MessageBox.Show ("Unable to retrieve allowable columns: " + ex.Message);
      } finally {
        Cursor.Current = Cursors.Default;
      }

    }
    private void LayerFromComboBox_SelectedIndexChanged (object sender, EventArgs e) {
      UpdateLayerChoicesInGrid ();
    }

    private void deleteGridDataToolStripMenuItem_Click (object sender, EventArgs e) {
      // ToList resolves every selected row handle to its object before any removal. Removing from
      // the bound list shifts the row handles, so resolving them during the loop would hit the
      // wrong rows.
      foreach (var gridDataField in gvGridData.GetSelectedRows ().Select(s=>gvGridData.GetRow(s) as AggregationDataField).ToList()) {
        _GridDataFields.Remove (gridDataField);
      }
    }

    // move up 1 field
    private void moveUpGridDataToolStripMenuItem_Click (object sender, EventArgs e) {
      // Row handles match indexes in _GridDataFields because sorting, grouping and column moving
      // are turned off in the designer. Negative handles, such as the one for the new-item row,
      // fail the check below.
      var rowIndex = gvGridData.FocusedRowHandle;
      // The first row, at index 0, cannot move up. For example, focus on row 2 swaps it with row
      // 1, and the focus follows the row to index 1.
      if (rowIndex > 0) {
        var rowData = _GridDataFields [rowIndex];
        _GridDataFields.RemoveAt (rowIndex);
        _GridDataFields.Insert (rowIndex - 1, rowData);
        gvGridData.FocusedRowHandle = rowIndex - 1;
      }
    }
    // move down 1 field
    private void moveDownGridDataToolStripMenuItem_Click (object sender, EventArgs e) {
      var rowIndex = gvGridData.FocusedRowHandle;
      // The last row cannot move down, and negative handles are excluded.
      if (rowIndex >= 0 && rowIndex < _GridDataFields.Count - 1) {
        var rowData = _GridDataFields [rowIndex];
        _GridDataFields.RemoveAt (rowIndex);
        _GridDataFields.Insert (rowIndex + 1, rowData);
        gvGridData.FocusedRowHandle = rowIndex + 1;
      }
    }

    // if for some reason you don't like your choices and want to give up part way through
    private void CancelAggregationButton_Click (object sender, EventArgs e) {
      // This only asks the aggregator to stop. The cleanup in the task's finally block restores
      // the controls, and the error path is taken only if PerformAggregation throws.
      if (_LayerAggregator != null) _LayerAggregator.CancelAggregation ();
    }

    // just for showing progress of aggregation
    private void progressTimer_Tick (object sender, EventArgs e) {
      // Runs every 1000 ms while enabled. The bar keeps its default 0 to 100 range, so the value
      // must stay within it, or the assignment throws.
      if (_LayerAggregator != null) AggregationProgressBar.Value=_LayerAggregator.PercentProgress ();
    }

    // whichever one you set up as you like - will copy all remaining columns with whatever settings you choose
    private void addAllToolStripMenuItem_Click (object sender, EventArgs e) {
      // The focused row is the template. Its Aggregation and Proportional values are copied to
      // each added row, but its NewName and direction settings are not.
      var rowIndex = gvGridData.FocusedRowHandle;
      if (rowIndex >= 0) {
        var rowData = _GridDataFields [rowIndex];
        Cursor.Current = Cursors.WaitCursor;
        try {
          var fromLayer = LayerFromComboBox.SelectedLayer;
          if (fromLayer != null) {
            var iflLoader = fromLayer.Loader as ImageFileLayerLoader;
            if (iflLoader != null) {
              for (int i = 1; i <= iflLoader.BandCount (0); i++) {
                var fldname = String.Format ("Band_{0}", i);
                // A band already used by any row is skipped, so repeated clicks add nothing new.
                // Image bands are added without any type check.
                if(_GridDataFields.FirstOrDefault(f=>f.Field==fldname)==null) {
                  var nextRow = new AggregationDataField {Field  =fldname ,Aggregation= rowData.Aggregation,Proportional = rowData.Proportional}; 
                  _GridDataFields.Add (nextRow);
                }
              }

            } else {
              var dt = fromLayer.Data as DataTable;
              if (dt != null) {
                foreach (DataColumn dc in dt.Columns) {
                  // A column is added only when no row uses it yet and its type is in the same
                  // category as the template's column. For example, with a Double template, Int32
                  // and Int64 columns are added, while String columns and columns of types outside
                  // TypesNumeric are skipped. The template's own column is always skipped because
                  // it is already a row. If the template's Field is not a column of the table, the
                  // lookup throws and the catch below shows its message.
                  if(_GridDataFields.FirstOrDefault(f=>f.Field==dc.ColumnName)==null&&Conformable(dt.Columns[rowData.Field].DataType, dc.DataType)) {
                    // The added rows have no NewName, so AggregateButton_Click stops at each of
                    // them until the user names it.
                    var nextRow = new AggregationDataField {Field = dc.ColumnName,Aggregation= rowData.Aggregation ,Proportional = rowData.Proportional}; 
                      _GridDataFields.Add(nextRow);
                  }
                }
              }
            }
          }
        } catch (Exception ex) {
          MessageBox.Show ("Unable to retrieve allowable columns: " + ex.Message);
        } finally {
          Cursor.Current = Cursors.Default;
        }


      } else {
        // Reached when no data row has focus, for example on an empty grid or when the new-item
        // row is focused.
        MessageBox.Show ("Please choose first field and its settings then click Add All to add based on this");
      }
    }
    /// <summary>
    /// Returns true for numeric types, false for known non-numeric types, and null for any type
    /// name missing from TypesNumeric.
    /// </summary>
    private bool? IsNumeric(Type type) {
      if (TypesNumeric.TryGetValue(type.Name, out var value)) return value; return null;
    }
    /// <summary>
    /// Double with Int16 gives true, String with Boolean gives true, Double with String gives
    /// false, and any pair that includes an unlisted type gives false.
    /// </summary>
    private bool Conformable(Type a,Type b) {
        var isNumericA = IsNumeric(a);
        var isNumericB = IsNumeric(b);
        if (!isNumericA.HasValue||!isNumericB.HasValue) return false; // at least one is unknown
        return isNumericA==isNumericB; // conformable if same category numeric or non-numeric
    }

    // just for clearing all the grid rows
    private void clearToolStripMenuItem_Click (object sender, EventArgs e) {
      // Only Yes clears the rows. No and Cancel both leave them unchanged.
      if (MessageBox.Show ("Are you sure you want to clear all fields?", "Clear fields", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation) == DialogResult.Yes) {
        _GridDataFields.Clear ();
      }
    }

    // persist changes for next time
    private void AggregateLayersForm_FormClosing (object sender, FormClosingEventArgs e) {
      // Assigned on every close, including after a successful run, so the last layers and rows are
      // offered again next time.
      Properties.Settings.Default.LastAggregationSettings = SettingsString;
    }

    // initialize from last time
    private void AggregateLayersForm_Load (object sender, EventArgs e) {
      // Restored on Load rather than in the constructor, because restoring looks layers up through
      // Manager, which the caller sets after construction.
      SettingsString=Properties.Settings.Default.LastAggregationSettings;
    }
    /// <summary>
    /// The components container owns the tooltip, the timer and the context menu, so disposing it
    /// releases them with the form.
    /// </summary>
    protected override void Dispose (bool disposing) {
    if (disposing && (components != null)) {
      components.Dispose ();
    }
    base.Dispose (disposing);
  }
    # region Windows Form Designer generated code
    /// <summary>
    /// Designer layout. Layout and ISupportInitialize are suspended while properties are set and
    /// resumed at the end, so the grid and the panels lay out once.
    /// </summary>
    private void InitializeComponent () {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AggregateLayersForm));
      this.LayerFromLabel = new System.Windows.Forms.Label();
      this.LayerToLabel = new System.Windows.Forms.Label();
      this.AggregationFieldsGrid = new DevExpress.XtraGrid.GridControl();
      this.ctxGridData = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.deleteGridDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.moveUpGridDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.moveDownGridDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.addAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.clearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.gvGridData = new DevExpress.XtraGrid.Views.Grid.GridView();
      this.gcGridDataField = new DevExpress.XtraGrid.Columns.GridColumn();
      this.repCBFields = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
      this.gcGridDataAggregation = new DevExpress.XtraGrid.Columns.GridColumn();
      this.repCBAggregation = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
      this.gcGridDataNewName = new DevExpress.XtraGrid.Columns.GridColumn();
      this.gcGridDataProportional = new DevExpress.XtraGrid.Columns.GridColumn();
      this.gcGridDataDirectionCol = new DevExpress.XtraGrid.Columns.GridColumn();
      this.gcGridDataForwardValue = new DevExpress.XtraGrid.Columns.GridColumn();
      this.repItemWSEdit = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
      this.repItemMemoEdit = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
      this.LayerSelectionPanel = new System.Windows.Forms.Panel();
      this.LayerToComboBox = new BrireLix.Spatial.Controls.UserControls.ucLayerChoices();
      this.LayerFromComboBox = new BrireLix.Spatial.Controls.UserControls.ucLayerChoices();
      this.SelectedOnlyCheckBox = new System.Windows.Forms.CheckBox();
      this.BottomPanel = new System.Windows.Forms.Panel();
      this.AggregationProgressBar = new System.Windows.Forms.ProgressBar();
      this.CancelAggregationButton = new DevExpress.XtraEditors.SimpleButton();
      this.AggregateButton = new DevExpress.XtraEditors.SimpleButton();
      this.ttMain = new System.Windows.Forms.ToolTip(this.components);
      this.progressTimer = new System.Windows.Forms.Timer(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.AggregationFieldsGrid)).BeginInit();
      this.ctxGridData.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gvGridData)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repCBFields)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repCBAggregation)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repItemWSEdit)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repItemMemoEdit)).BeginInit();
      this.LayerSelectionPanel.SuspendLayout();
      this.BottomPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // LayerFromLabel
      // 
      this.LayerFromLabel.AutoSize = true;
      this.LayerFromLabel.Location = new System.Drawing.Point(15, 15);
      this.LayerFromLabel.Name = "LayerFromLabel";
      this.LayerFromLabel.Size = new System.Drawing.Size(56, 13);
      this.LayerFromLabel.TabIndex = 2;
      this.LayerFromLabel.Text = "Layer from";
      // 
      // LayerToLabel
      // 
      this.LayerToLabel.AutoSize = true;
      this.LayerToLabel.Location = new System.Drawing.Point(15, 42);
      this.LayerToLabel.Name = "LayerToLabel";
      this.LayerToLabel.Size = new System.Drawing.Size(45, 13);
      this.LayerToLabel.TabIndex = 3;
      this.LayerToLabel.Text = "Layer to";
      // 
      // AggregationFieldsGrid
      // 
      this.AggregationFieldsGrid.ContextMenuStrip = this.ctxGridData;
      this.AggregationFieldsGrid.Cursor = System.Windows.Forms.Cursors.Default;
      this.AggregationFieldsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.AggregationFieldsGrid.Location = new System.Drawing.Point(0, 72);
      this.AggregationFieldsGrid.MainView = this.gvGridData;
      this.AggregationFieldsGrid.Name = "AggregationFieldsGrid";
      // These editors must be registered with the grid before columns can use them as ColumnEdit.
      this.AggregationFieldsGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repCBAggregation,
            this.repCBFields,
            this.repItemWSEdit,
            this.repItemMemoEdit});
      this.AggregationFieldsGrid.Size = new System.Drawing.Size(736, 273);
      this.AggregationFieldsGrid.TabIndex = 4;
      this.AggregationFieldsGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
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
      this.ctxGridData.Size = new System.Drawing.Size(197, 216);
      // 
      // deleteGridDataToolStripMenuItem
      // 
      this.deleteGridDataToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Cross;
      this.deleteGridDataToolStripMenuItem.Name = "deleteGridDataToolStripMenuItem";
      this.deleteGridDataToolStripMenuItem.Size = new System.Drawing.Size(196, 38);
      this.deleteGridDataToolStripMenuItem.Text = "Delete";
      this.deleteGridDataToolStripMenuItem.Click += new System.EventHandler(this.deleteGridDataToolStripMenuItem_Click);
      // 
      // moveUpGridDataToolStripMenuItem
      // 
      this.moveUpGridDataToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Grey_Up;
      this.moveUpGridDataToolStripMenuItem.Name = "moveUpGridDataToolStripMenuItem";
      this.moveUpGridDataToolStripMenuItem.Size = new System.Drawing.Size(196, 38);
      this.moveUpGridDataToolStripMenuItem.Text = "MoveUp";
      this.moveUpGridDataToolStripMenuItem.Click += new System.EventHandler(this.moveUpGridDataToolStripMenuItem_Click);
      // 
      // moveDownGridDataToolStripMenuItem
      // 
      this.moveDownGridDataToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Grey_Down;
      this.moveDownGridDataToolStripMenuItem.Name = "moveDownGridDataToolStripMenuItem";
      this.moveDownGridDataToolStripMenuItem.Size = new System.Drawing.Size(196, 38);
      this.moveDownGridDataToolStripMenuItem.Text = "MoveDown";
      this.moveDownGridDataToolStripMenuItem.Click += new System.EventHandler(this.moveDownGridDataToolStripMenuItem_Click);
      // 
      // addAllToolStripMenuItem
      // 
      this.addAllToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.AddFile_32x32;
      this.addAllToolStripMenuItem.Name = "addAllToolStripMenuItem";
      this.addAllToolStripMenuItem.Size = new System.Drawing.Size(196, 38);
      this.addAllToolStripMenuItem.Text = "Add All";
      this.addAllToolStripMenuItem.Click += new System.EventHandler(this.addAllToolStripMenuItem_Click);
      // 
      // clearToolStripMenuItem
      // 
      this.clearToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Clear_32x32;
      this.clearToolStripMenuItem.Name = "clearToolStripMenuItem";
      this.clearToolStripMenuItem.Size = new System.Drawing.Size(196, 38);
      this.clearToolStripMenuItem.Text = "Clear";
      this.clearToolStripMenuItem.Click += new System.EventHandler(this.clearToolStripMenuItem_Click);
      // 
      // gvGridData
      // 
      this.gvGridData.ColumnPanelRowHeight = 0;
      // The column order here sets each row's cell order. The FieldName values must match the
      // property names on AggregationDataField, or the bound cells stay empty.
      this.gvGridData.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcGridDataField,
            this.gcGridDataAggregation,
            this.gcGridDataNewName,
            this.gcGridDataProportional,
            this.gcGridDataDirectionCol,
            this.gcGridDataForwardValue});
      this.gvGridData.DetailHeight = 182;
      this.gvGridData.FooterPanelHeight = 0;
      this.gvGridData.GridControl = this.AggregationFieldsGrid;
      this.gvGridData.GroupPanelText = "Choose the fields you want in the grid";
      this.gvGridData.GroupRowHeight = 0;
      this.gvGridData.LevelIndent = 0;
      this.gvGridData.Name = "gvGridData";
      // New rows are added through the new-item row at the bottom. Each one becomes a new
      // AggregationDataField in the bound list.
      this.gvGridData.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
      this.gvGridData.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
      this.gvGridData.OptionsCustomization.AllowColumnMoving = false;
      this.gvGridData.OptionsCustomization.AllowGroup = false;
      this.gvGridData.OptionsCustomization.AllowSort = false;
      // Multi-select lets the Delete menu item remove several rows at once.
      this.gvGridData.OptionsSelection.MultiSelect = true;
      this.gvGridData.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
      this.gvGridData.PreviewIndent = 0;
      this.gvGridData.RowHeight = 0;
      this.gvGridData.ViewCaptionHeight = 0;
      // 
      // gcGridDataField
      // 
      this.gcGridDataField.Caption = "Field";
      // The Field cell uses the shared field list that UpdateLayerChoicesInGrid fills from the
      // source layer.
      this.gcGridDataField.ColumnEdit = this.repCBFields;
      this.gcGridDataField.FieldName = "Field";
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
      // With the text editor disabled, a cell value can only be picked from the list, never typed
      // in.
      this.repCBFields.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      // 
      // gcGridDataAggregation
      // 
      this.gcGridDataAggregation.Caption = "Aggregation";
      this.gcGridDataAggregation.ColumnEdit = this.repCBAggregation;
      this.gcGridDataAggregation.FieldName = "Aggregation";
      this.gcGridDataAggregation.MinWidth = 10;
      this.gcGridDataAggregation.Name = "gcGridDataAggregation";
      this.gcGridDataAggregation.Visible = true;
      this.gcGridDataAggregation.VisibleIndex = 1;
      this.gcGridDataAggregation.Width = 37;
      // 
      // repCBAggregation
      // 
      this.repCBAggregation.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
      this.repCBAggregation.AutoHeight = false;
      this.repCBAggregation.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.repCBAggregation.Name = "repCBAggregation";
      this.repCBAggregation.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      // 
      // gcGridDataNewName
      // 
      this.gcGridDataNewName.Caption = "New Name";
      this.gcGridDataNewName.FieldName = "NewName";
      this.gcGridDataNewName.MinWidth = 10;
      this.gcGridDataNewName.Name = "gcGridDataNewName";
      this.gcGridDataNewName.Visible = true;
      this.gcGridDataNewName.VisibleIndex = 2;
      this.gcGridDataNewName.Width = 37;
      // 
      // gcGridDataProportional
      // 
      this.gcGridDataProportional.Caption = "Proportional";
      this.gcGridDataProportional.FieldName = "Proportional";
      this.gcGridDataProportional.Name = "gcGridDataProportional";
      this.gcGridDataProportional.Visible = true;
      this.gcGridDataProportional.VisibleIndex = 3;
      this.gcGridDataProportional.Width = 37;
      // 
      // gcGridDataDirectionCol
      // 
      this.gcGridDataDirectionCol.Caption = "Direction Column";
      // The same editor as the Field column, so direction columns are chosen from the source
      // layer's fields too.
      this.gcGridDataDirectionCol.ColumnEdit = this.repCBFields;
      this.gcGridDataDirectionCol.FieldName = "DirectionColumnName";
      this.gcGridDataDirectionCol.Name = "gcGridDataDirectionCol";
      this.gcGridDataDirectionCol.Visible = true;
      this.gcGridDataDirectionCol.VisibleIndex = 4;
      this.gcGridDataDirectionCol.Width = 28;
      // 
      // gcGridDataForwardValue
      // 
      this.gcGridDataForwardValue.Caption = "Forward Value";
      this.gcGridDataForwardValue.FieldName = "DirectionForwardValue";
      this.gcGridDataForwardValue.Name = "gcGridDataForwardValue";
      this.gcGridDataForwardValue.Visible = true;
      this.gcGridDataForwardValue.VisibleIndex = 5;
      this.gcGridDataForwardValue.Width = 28;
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
      this.LayerSelectionPanel.Controls.Add(this.LayerToComboBox);
      this.LayerSelectionPanel.Controls.Add(this.LayerFromComboBox);
      this.LayerSelectionPanel.Controls.Add(this.SelectedOnlyCheckBox);
      this.LayerSelectionPanel.Controls.Add(this.LayerFromLabel);
      this.LayerSelectionPanel.Controls.Add(this.LayerToLabel);
      this.LayerSelectionPanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.LayerSelectionPanel.Location = new System.Drawing.Point(0, 0);
      this.LayerSelectionPanel.Name = "LayerSelectionPanel";
      this.LayerSelectionPanel.Size = new System.Drawing.Size(736, 72);
      this.LayerSelectionPanel.TabIndex = 5;
      // 
      // LayerToComboBox
      // 
      this.LayerToComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      // Both pickers share these filter settings, so the source and target pickers list the same
      // set of layers.
      this.LayerToComboBox.ExcludeBackground = true;
      this.LayerToComboBox.Location = new System.Drawing.Point(77, 39);
      this.LayerToComboBox.Manager = null;
      this.LayerToComboBox.Margin = new System.Windows.Forms.Padding(6);
      this.LayerToComboBox.Name = "LayerToComboBox";
      this.LayerToComboBox.OnlyWithData = true;
      this.LayerToComboBox.SelectedLayer = null;
      this.LayerToComboBox.Size = new System.Drawing.Size(518, 21);
      this.LayerToComboBox.TabIndex = 5;
      this.ttMain.SetToolTip(this.LayerToComboBox, "Layer with containing elements");
      // 
      // LayerFromComboBox
      // 
      this.LayerFromComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.LayerFromComboBox.ExcludeBackground = true;
      this.LayerFromComboBox.Location = new System.Drawing.Point(77, 12);
      this.LayerFromComboBox.Manager = null;
      this.LayerFromComboBox.Margin = new System.Windows.Forms.Padding(6);
      this.LayerFromComboBox.Name = "LayerFromComboBox";
      this.LayerFromComboBox.OnlyWithData = true;
      this.LayerFromComboBox.SelectedLayer = null;
      this.LayerFromComboBox.Size = new System.Drawing.Size(518, 21);
      this.LayerFromComboBox.TabIndex = 4;
      this.ttMain.SetToolTip(this.LayerFromComboBox, "Layer with items to aggregate into containing elements in layer to");
      // Only the source picker is wired to a handler, because the field choices come from the
      // source layer alone. Changing the target picker refreshes nothing.
      this.LayerFromComboBox.SelectedLayerChanged += new System.EventHandler(this.LayerFromComboBox_SelectedIndexChanged);
      // 
      // SelectedOnlyCheckBox
      // 
      this.SelectedOnlyCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.SelectedOnlyCheckBox.AutoSize = true;
      this.SelectedOnlyCheckBox.Location = new System.Drawing.Point(634, 14);
      this.SelectedOnlyCheckBox.Name = "SelectedOnlyCheckBox";
      this.SelectedOnlyCheckBox.Size = new System.Drawing.Size(90, 17);
      this.SelectedOnlyCheckBox.TabIndex = 1;
      this.SelectedOnlyCheckBox.Text = "Selected only";
      this.SelectedOnlyCheckBox.UseVisualStyleBackColor = true;
      // 
      // BottomPanel
      // 
      this.BottomPanel.Controls.Add(this.AggregationProgressBar);
      this.BottomPanel.Controls.Add(this.CancelAggregationButton);
      this.BottomPanel.Controls.Add(this.AggregateButton);
      this.BottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.BottomPanel.Location = new System.Drawing.Point(0, 345);
      this.BottomPanel.Name = "BottomPanel";
      this.BottomPanel.Size = new System.Drawing.Size(736, 37);
      this.BottomPanel.TabIndex = 6;
      // 
      // AggregationProgressBar
      // 
      this.AggregationProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.AggregationProgressBar.Location = new System.Drawing.Point(103, 6);
      this.AggregationProgressBar.MarqueeAnimationSpeed = 40;
      this.AggregationProgressBar.Name = "AggregationProgressBar";
      this.AggregationProgressBar.Size = new System.Drawing.Size(549, 23);
      this.AggregationProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
      this.AggregationProgressBar.TabIndex = 3;
      // Hidden until DisableControls shows it for a run. The same applies to the Cancel button.
      this.AggregationProgressBar.Visible = false;
      // 
      // CancelAggregationButton
      // 
      this.CancelAggregationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.CancelAggregationButton.ImageOptions.Image = global::BrireLix.Spatial.Controls.Properties.Resources.smallfail;
      this.CancelAggregationButton.Location = new System.Drawing.Point(658, 6);
      this.CancelAggregationButton.Name = "CancelAggregationButton";
      this.CancelAggregationButton.Size = new System.Drawing.Size(75, 25);
      this.CancelAggregationButton.TabIndex = 2;
      this.CancelAggregationButton.Text = "Cancel";
      this.CancelAggregationButton.Visible = false;
      this.CancelAggregationButton.Click += new System.EventHandler(this.CancelAggregationButton_Click);
      // 
      // AggregateButton
      // 
      this.AggregateButton.Location = new System.Drawing.Point(12, 6);
      this.AggregateButton.Name = "AggregateButton";
      this.AggregateButton.Size = new System.Drawing.Size(75, 23);
      this.AggregateButton.TabIndex = 0;
      this.AggregateButton.Text = "Aggregate";
      this.ttMain.SetToolTip(this.AggregateButton, "Add columns to \'Layer to\' with aggregations of elemenst in \'Layer From\' that are" +
        " contained");
      this.AggregateButton.Click += new System.EventHandler(this.AggregateButton_Click);
      // 
      // progressTimer
      // 
      this.progressTimer.Interval = 1000;
      // The timer starts disabled and is switched on and off only by AggregateButton_Click and its
      // cleanup.
      this.progressTimer.Tick += new System.EventHandler(this.progressTimer_Tick);
      // 
      // AggregateLayersForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(736, 382);
      // WinForms docks controls in reverse order of adding. The grid, added first with Fill,
      // therefore takes the space left after the bottom panel and the top panel are placed.
      this.Controls.Add(this.AggregationFieldsGrid);
      this.Controls.Add(this.BottomPanel);
      this.Controls.Add(this.LayerSelectionPanel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "AggregateLayersForm";
      this.Text = "Aggregate Layer";
      // These two handlers save the settings on close and restore them on load.
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AggregateLayersForm_FormClosing);
      this.Load += new System.EventHandler(this.AggregateLayersForm_Load);
      ((System.ComponentModel.ISupportInitialize)(this.AggregationFieldsGrid)).EndInit();
      this.ctxGridData.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.gvGridData)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repCBFields)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repCBAggregation)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repItemWSEdit)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repItemMemoEdit)).EndInit();
      this.LayerSelectionPanel.ResumeLayout(false);
      this.LayerSelectionPanel.PerformLayout();
      this.BottomPanel.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion
  }
}
