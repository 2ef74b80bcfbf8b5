using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using BrireLix.Spatial.VU.Columns;
using DevExpress.XtraGrid.Columns;
using Jint;

namespace BrireLix.Spatial.Controls
{
    public partial class ucEditRecord : System.Windows.Forms.UserControl
    {
        string regLayoutKey = "SpatialVU\\EditRecord";

        BrireLix.Spatial.Tabular.IRowSet rowSet = null;
        SceneManager _Manager;
        Layer _Layer = null;
        int _CurrentRecordIndex;
        bool _AddingMode = false;
        Jint.Engine je = null;

        /// <summary>
        ///  Standard constructor for the ucEditRecord control.
        /// </summary>
        public ucEditRecord()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Data for the ucEditRecord control
        /// </summary>
        public object Data
        {
            get
            {
                return gdMain.DataSource;
            }
            set
            {
                rowSet = null; // assume null.
                if (gdMain.DataSource is DataTable oldTable)
                {
                    oldTable.TableNewRow -= dt_TableNewRow;
                    oldTable.RowChanged -= dt_RowChanged;
                }
                gdMain.BeginUpdate();
                gvMain.Columns.Clear();
                if (null != (value as DataTable))
                {
                    gdMain.DataSource = value;

                    var table = (value as DataTable);

                    table.TableNewRow += dt_TableNewRow;
                    table.RowChanged += dt_RowChanged;
                    foreach (GridColumn col in gvMain.Columns)
                        col.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;

                    foreach (DataColumn dc in ((DataTable)table).Columns)
                    {
                        if (dc.AutoIncrement)
                        {
                            GridColumn aic = gvMain.Columns.ColumnByFieldName(dc.ColumnName);
                            if (aic != null)
                            {
                                aic.OptionsColumn.ReadOnly = true;
                                aic.OptionsColumn.AllowEdit = false;
                            }

                        }
                        GridColumn gc = gvMain.Columns.ColumnByFieldName(dc.ColumnName);

                        if (gc == null)
                        {
                            gc = gvMain.Columns.AddField(dc.ColumnName);
                            gc.Visible = true;
                        }
                        if (dc.DataType == typeof(Geometry))
                            gc.Visible = false;

                        SetupEditorProps(dc.ColumnName, gvMain);
                    }

                }
                else if (null != (value as Tabular.IRowSet))
                {
                    rowSet = (Tabular.IRowSet)(value);
                    gdMain.DataSource = new Spatial.Tabular.BindableRowSet((Tabular.IRowSet)value);

                    foreach (GridColumn col in gvMain.Columns)
                        col.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;

                    foreach (Tabular.IColumn dc in ((Tabular.IRowSet)(value)).Table.Columns)
                    {
                        GridColumn gc = gvMain.Columns.ColumnByFieldName(dc.Name);

                        if (gc == null)
                        {
                            gc = gvMain.Columns.AddField(dc.Name);
                            gc.Visible = true;
                        }
                        if (dc.Type == typeof(Geometry))
                            gc.Visible = false;

                        SetupEditorProps(dc.Name, gvMain);
                    }
                }
                else
                {
                    gdMain.DataSource = null;
                }

                gdMain.EndUpdate();
            }

        }


        /// <summary>
        /// cleans up the ucEditRecord control
        /// </summary>
        public void Cleanup()
        {
            Cancel();
            Data = null;
            var dt = gdMain.DataSource as DataTable;
            if (dt != null)
            {
                dt.TableNewRow -= dt_TableNewRow;
                dt.RowChanged -= dt_RowChanged;
            }

        }

        private void dt_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            var currentBindingContext = tableMain.BindingContext;
            var capturedDataSource = gdMain.DataSource;

            if (currentBindingContext == null || capturedDataSource == null)
            {
                return; // Cannot proceed if essential context is missing
            }

            var bm = currentBindingContext[capturedDataSource];

            if (bm != null)
            {
                int bindingManagerPosition = bm.Position;

                int rowHandleForCurrentPosition = gvMain.GetRowHandle(bindingManagerPosition);

                gvMain.ExpandMasterRow(rowHandleForCurrentPosition);

                if (gvMain.IsMasterRow(rowHandleForCurrentPosition))
                {
                    gdMain.Visible = true;
                }
                else
                {
                    gdMain.Visible = false;
                }
            }
        }

        /// <summary>
        /// The SceneManager that owns this control.
        /// </summary>
        public SceneManager Manager
        {
            get { return _Manager; }
            set
            {
                _Manager = value;
            }
        }

        /// <summary>
        /// The Layer from which this control displays data in an editing form. 
        /// Determines the data as well as the behavior of the data in terms of editing, visibility, etc.
        /// </summary>
        public Layer Layer
        {
            get { return _Layer; }
            set
            {
                _Layer = value;
                if (value != null)
                {
                    Data = value.Data;
                    gvMain.OptionsBehavior.Editable = _Layer.AllowGraphicEditing && !_Layer.IsDataReadOnly;
                    if (_Layer.AllowGraphicEditing == true)
                    {
                        if (_Layer.Display)
                            gvMain.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Top;
                        else
                            gvMain.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.None;
                    }
                    else
                        gvMain.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Top;
                }
                else
                {
                    Data = null;
                }
                SetEditForm();
            }
        }

        /// <summary>
        /// Selects current record.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int CurrentRecordIndex
        {
            get { return _CurrentRecordIndex; }
            set
            {
                _CurrentRecordIndex = value;
                RefreshCurrentindex();
            }
        }

        private void RefreshCurrentindex()
        {
            if (gdMain.DataSource != null)
            {
                if (_CurrentRecordIndex != -1)
                {
                    tableMain.BindingContext[gdMain.DataSource].Position = _CurrentRecordIndex;
                    gvMain.ExpandMasterRow(gvMain.GetRowHandle(_CurrentRecordIndex));
                    if (gvMain.IsMasterRow(gvMain.GetRowHandle(_CurrentRecordIndex)))
                    {
                        gdMain.Visible = true;
                    }
                    else
                    {
                        gdMain.Visible = false;
                    }
                }
                else
                {
                    tableMain.BindingContext[gdMain.DataSource].CancelCurrentEdit();
                    tableMain.BindingContext[gdMain.DataSource].AddNew();
                    if (ModifyableColumnCount() == 0)
                        tableMain.BindingContext[gdMain.DataSource].EndCurrentEdit();
                    gdMain.Visible = false;
                }
            }

            if (ModifyableColumnCount() == 0 && _AddingMode)
                tabMain.SelectedTab = tpDetails;
            else
                tabMain.SelectedTab = tpMaster;
        }

        /// <summary>
        /// Refreshes the data in the control.
        /// </summary>
        public void RefreshData()
        {
            gdMain.RefreshDataSource();
        }

        /// <summary>
        /// Restores the layout of the control.
        /// </summary>
        public void RestoreLayout()
        {
            gvMain.RestoreLayoutFromRegistry(regLayoutKey);
            gvMain.ClearColumnsFilter();
        }

        /// <summary>
        /// Saves the layout of the control.
        /// </summary>
        public void SaveLayout()
        {
            gvMain.SaveLayoutToRegistry(regLayoutKey);
        }

        public delegate void NewRowDelegate(DataRow dr);
        public event NewRowDelegate NewRow;

        private void dt_TableNewRow(object sender, DataTableNewRowEventArgs e)
        {
            if (NewRow != null)
            {
                NewRow.Invoke(e.Row);
            }
        }

        private void gvMain_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            
        }

        #region Grid Specific
        private void gvMain_CustomRowCellEdit(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
        {
            if (e.Column.ColumnEdit == null)
            {
                string fieldName = e.Column.FieldName;
                var grid = sender as GridView;
                SetupEditorProps(fieldName, grid);
            }
        }

        void SetupEditorProps(string fieldName, GridView gv)
        {
            var dt = (gv.DataSource as DataView)?.Table;
            if (dt != null)
            {
                var dc = dt.Columns[fieldName];
                var layer = Layer.FromObject(dt);
                if (layer != null)
                {
                    var propertyi = layer.ColumnProperties[fieldName];

                    GridColumn gc = gv.Columns.ColumnByFieldName(propertyi.ColumnName);
                    if (propertyi != null && gc != null)
                    {
                        if (propertyi.LookupLayer != null)
                        {
                            var editor = new DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit();
                            editor.DataSource = propertyi.LookupLayer.Data;
                            editor.DisplayMember = propertyi.DisplayColumnName;
                            editor.ValueMember = propertyi.ValueColumnName;
                            editor.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFitResizePopup;
                            editor.NullText = "";
                            editor.AllowNullInput = dc.AllowDBNull ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
                            this.gdMain.RepositoryItems.Add(editor);
                            gc.ColumnEdit = editor;
                        }
                        else if (propertyi.LookupList.Count > 0)
                        {
                            var editor = new DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit();
                            editor.DataSource = propertyi.LookupList;
                            editor.DisplayMember = "Display";
                            editor.ValueMember = "Value";
                            editor.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFitResizePopup;
                            editor.NullText = "";
                            editor.AllowNullInput = dc.AllowDBNull ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
                            this.gdMain.RepositoryItems.Add(editor);
                            gc.ColumnEdit = editor;
                        }
                        else
                        {
                            if (propertyi.Format != "")
                            {
                                if (gc.ColumnType == typeof(double) ||
                                    gc.ColumnType == typeof(float) ||
                                    gc.ColumnType == typeof(int) ||
                                    gc.ColumnType == typeof(long) ||
                                    gc.ColumnType == typeof(decimal) ||
                                    gc.ColumnType == typeof(short))
                                {
                                    gc.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                                    gc.DisplayFormat.FormatString = propertyi.Format;
                                }
                            }
                            else
                            {
                                if (gc.ColumnType == typeof(double) ||
                                    gc.ColumnType == typeof(float))
                                {
                                    gc.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                                    gc.DisplayFormat.FormatString = "0.000";
                                }

                            }
                            gc.OptionsColumn.ReadOnly = dc.ReadOnly;
                            gc.Visible = propertyi.Visible;
                        }
                        foreach (var r in dt.ParentRelations)
                        {
                            foreach (var dcl in ((DataRelation)r).ChildColumns)
                            {
                                if (string.Compare(dcl.ColumnName, propertyi.ColumnName, true) == 0)
                                {
                                    gc.OptionsColumn.ReadOnly = true;
                                }
                            }
                        }
                    }
                }
            }
            else if (rowSet != null)
            {
                var dc = rowSet.Table.Columns.FirstOrDefault(f => f.Name == fieldName);
                var layer = Layer.FromObject(rowSet);
                if (layer != null)
                {
                    var propertyi = layer.ColumnProperties[fieldName];

                    GridColumn gc = gv.Columns.ColumnByFieldName(propertyi.ColumnName);
                    if (propertyi != null && gc != null)
                    {
                        if (propertyi.LookupLayer != null)
                        {
                            var editor = new DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit();
                            editor.DataSource = propertyi.LookupLayer.Data;
                            editor.DisplayMember = propertyi.DisplayColumnName;
                            editor.ValueMember = propertyi.ValueColumnName;
                            editor.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFitResizePopup;
                            editor.NullText = "";
                            this.gdMain.RepositoryItems.Add(editor);
                            gc.ColumnEdit = editor;
                        }
                        else if (propertyi.LookupList.Count > 0)
                        {
                            var editor = new DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit();
                            editor.DataSource = propertyi.LookupList;
                            editor.DisplayMember = "Display";
                            editor.ValueMember = "Value";
                            editor.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFitResizePopup;
                            editor.NullText = "";
                            this.gdMain.RepositoryItems.Add(editor);
                            gc.ColumnEdit = editor;
                        }
                        else
                        {
                            if (propertyi.Format != "")
                            {
                                if (gc.ColumnType == typeof(double) ||
                                    gc.ColumnType == typeof(float) ||
                                    gc.ColumnType == typeof(int) ||
                                    gc.ColumnType == typeof(long) ||
                                    gc.ColumnType == typeof(decimal) ||
                                    gc.ColumnType == typeof(short))
                                {
                                    gc.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                                    gc.DisplayFormat.FormatString = propertyi.Format;
                                }
                            }
                            else
                            {
                                if (gc.ColumnType == typeof(double) ||
                                    gc.ColumnType == typeof(float))
                                {
                                    gc.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                                    gc.DisplayFormat.FormatString = "0.000";
                                }

                            }
                            gc.OptionsColumn.ReadOnly = dc.HasScript;
                            gc.Visible = propertyi.Visible;
                        }
                    }
                }
            }
        }

        private void gvMain_MasterRowGetLevelDefaultView(object sender, DevExpress.XtraGrid.Views.Grid.MasterRowGetLevelDefaultViewEventArgs e)
        {
            gvMain.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.None;
            e.DefaultView = gvMain;
        }

        private void gvMain_CustomRowCellEditForEditing(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
        {
            if (e.Column.ColumnEdit == null)
            {
                string fieldName = e.Column.FieldName;
                var grid = sender as GridView;
                SetupEditorProps(fieldName, grid);
            }
        }
        #endregion

        private string MakePretty(string str)
        {
            StringBuilder sb = new StringBuilder(str);
            for (int i = 0; i < sb.Length; i++)
            {
                if (sb[i] == '_' || sb[i] == '.')
                {
                    sb[i] = ' ';
                }
                // Set first letter and letters following a space to uppercase
                if ((i > 0 && sb[i - 1] == ' ') || i == 0)
                {
                    sb[i] = Char.ToUpper(sb[i]);
                }
                else
                {
                    sb[i] = Char.ToLower(sb[i]);
                }
            }
            return sb.ToString();
        }

        private bool IsModifyable(GridColumn gc)
        {
            if (!IsEditable(gc))
                return false;

            var propertyi = _Layer.ColumnProperties[gc.FieldName];
            var dt = (gc.View.GridControl.DataSource as DataTable);

            if (dt != null)
            {
                var dc = dt.Columns[gc.FieldName];
                if (dc.ReadOnly)
                    return false;

            }
            else if (rowSet != null)
            {
                var dc = rowSet.Table.Columns.FirstOrDefault(c => c.Name == gc.FieldName);
                if (dc?.HasScript == true)
                    return false;
            }

            return true;

        }

        private bool IsEditable(GridColumn gc)
        {
            if (gc.UnboundType != DevExpress.Data.UnboundColumnType.Bound)
                return false;

            if (gc.ColumnType == typeof(Geometry) ||
                gc.ColumnType == typeof(byte[]))
                return false;

            var propertyi = _Layer.ColumnProperties[gc.FieldName];

            var dt = (gc.View.GridControl.DataSource as DataTable);
            if (dt != null)
            {
                // Hidden and autoincrement columns can't be edited.
                if (propertyi != null && (propertyi.Visible == false || dt.Columns[gc.FieldName].AutoIncrement == true))
                    return false;
            }
            else if (rowSet != null)
            {
                var dc = rowSet.Table.Columns.FirstOrDefault(c => c.Name == gc.FieldName);
                if (dc.HasScript)
                    return false;
                if (propertyi != null && propertyi.Visible == false)
                    return false;
            }
            return true;
        }

        private int EditableColumnCount()
        {
            int ec = 0;
            foreach (GridColumn gc in gvMain.Columns)
            {
                if (IsEditable(gc))
                    ec++;
            }
            return ec;
        }


        private int ModifyableColumnCount()
        {
            int ec = 0;
            foreach (GridColumn gc in gvMain.Columns)
            {
                if (IsModifyable(gc))
                    ec++;
            }
            return ec;
        }

        private void SetEditForm()
        {
            int editableColumnCount = EditableColumnCount();

            TableLayoutPanel tp = this.tableMain;
            try
            {
                tp.Visible = false;
                tp.SuspendLayout();
                foreach (Control c in tp.Controls)
                    c.DataBindings.Clear();

                var oldControls = tp.Controls.Cast<Control>().ToList();
                tp.Controls.Clear();
                foreach (Control c in oldControls)
                    c.Dispose();
                tp.RowStyles.Clear();
                tp.ColumnStyles.Clear();

                if (_Layer != null)
                {
                    tp.ColumnCount = _Layer.EditorColumns * 2;
                    tp.RowCount = ((int)Math.Ceiling(
                        ((double)editableColumnCount) / _Layer.EditorColumns)) + 1;

                    for (int cnt = 0; cnt < _Layer.EditorColumns; cnt++)
                    {
                        tp.ColumnStyles.Add(
                            new ColumnStyle(SizeType.AutoSize)
                            );
                        tp.ColumnStyles.Add(
                            new ColumnStyle(SizeType.Percent, 70)
                            );
                    }
                    tp.Padding = new Padding(6);

                    int row = 0; int col = 0;

                    var dt = _Layer.Data as DataTable;

                    foreach (GridColumn gc in gvMain.Columns)
                    {
                        if (IsEditable(gc))
                        {
                            ColumnProperties cpi = _Layer.ColumnProperties[gc.FieldName];

                            Label l = new Label()
                            {
                                Text = MakePretty(gc.Caption != "" ? gc.Caption : gc.FieldName) + ":",
                                Dock = DockStyle.Fill,
                                AutoSize = true,
                                TextAlign = System.Drawing.ContentAlignment.MiddleLeft
                            };
                            tp.Controls.Add(l);
                            tp.SetCellPosition(l, new TableLayoutPanelCellPosition(col * 2, row));

                            if (gc.RealColumnEdit != null)
                            {
                                var rc = gc.RealColumnEdit.CreateEditor();
                                rc.Properties.Assign(gc.RealColumnEdit);
                                rc.DataBindings.Add("EditValue", gdMain.DataSource, cpi.ColumnName);

                                if (dt != null)
                                {
                                    rc.Properties.ReadOnly = (dt.Columns[gc.FieldName].ReadOnly || this.Layer.AllowGraphicEditing == false);
                                    if (dt.Columns.Contains(cpi.ColumnName) && dt.Columns[cpi.ColumnName].AutoIncrement == true)
                                        rc.Properties.ReadOnly = true;
                                }
                                else if (rowSet != null)
                                {
                                    rc.Properties.ReadOnly = rowSet.Table.Columns.FirstOrDefault(c => c.Name == gc.FieldName).HasScript;
                                }


                                rc.Properties.AutoHeight = true;
                                rc.Dock = DockStyle.Fill;
                                if (cpi.Format != "")
                                {
                                    if (gc.ColumnType == typeof(double) ||
                                        gc.ColumnType == typeof(float) ||
                                        gc.ColumnType == typeof(int) ||
                                        gc.ColumnType == typeof(long) ||
                                        gc.ColumnType == typeof(decimal) ||
                                        gc.ColumnType == typeof(short))
                                    {
                                        rc.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                                        rc.Properties.DisplayFormat.FormatString = cpi.Format;
                                    }
                                    else if (gc.ColumnType == typeof(DateTime) ||
                                        gc.ColumnType == typeof(TimeSpan))
                                    {
                                        rc.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
                                        rc.Properties.DisplayFormat.FormatString = cpi.Format;
                                    }
                                }
                                else
                                {
                                    if (gc.ColumnType == typeof(double) ||
                                        gc.ColumnType == typeof(float))
                                    {
                                        rc.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                                        rc.Properties.DisplayFormat.FormatString = "G";
                                    }
                                    else if (gc.ColumnType == typeof(DateTime) ||
                                        gc.ColumnType == typeof(TimeSpan))
                                    {
                                        rc.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
                                        rc.Properties.DisplayFormat.FormatString = "g";
                                    }

                                }
                                tp.Controls.Add(rc);
                                tp.SetCellPosition(rc, new TableLayoutPanelCellPosition(col * 2 + 1, row));
                            }
                            col++;
                            if (col == this._Layer.EditorColumns)
                            {
                                col = 0;
                                row++;
                            }
                        }
                    }
                }
            }
            finally
            {
                tp.ResumeLayout();
                tp.Visible = true;
                tp.Enabled = true;
            }

        }


        /// <summary>
        /// Sets adding mode for the control
        /// </summary>
        public bool AddingMode
        {
            get
            {
                return this._AddingMode;
            }
            set
            {
                _AddingMode = value;
            }
        }

        /// <summary>
        /// Saves current edits for the ucEditRecord control.
        /// </summary>
        /// <returns>True if new record, else false</returns>
        public bool Save()
        {
            if (gdMain.DataSource != null)
            {
                if ((tableMain.BindingContext[gdMain.DataSource].Current as DataRowView).IsNew)
                {
                    tableMain.BindingContext[gdMain.DataSource].EndCurrentEdit();
                    CurrentRecordIndex = tableMain.BindingContext[gdMain.DataSource].Position;
                    if (gvMain.IsMasterRow(gvMain.GetRowHandle(_CurrentRecordIndex)))
                    {
                        tabMain.SelectedTab = tpDetails;
                        return true;
                    }
                }
                else
                {
                    tableMain.BindingContext[gdMain.DataSource].EndCurrentEdit();
                }
            }
            return false;
        }

        /// <summary>
        /// Cancels current edits.
        /// </summary>
        public void Cancel()
        {
            if (gdMain.DataSource != null)
            {
                tableMain.BindingContext[gdMain.DataSource].CancelCurrentEdit();
            }
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GridView gv = gdMain.FocusedView as GridView;
            DataRow dr = gv.GetFocusedDataRow();
            if (dr != null)
            {
                if (MessageBox.Show("Are you sure?", "Delete row", MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
                    return;

                dr.Delete();

            }
        }

        private void gdMain_ViewRegistered(object sender, DevExpress.XtraGrid.ViewOperationEventArgs e)
        {
            var dt = (e.View.DataSource as DataView).Table;
            if (dt != null)
            {
                foreach (DataColumn dc in dt.Columns)
                {
                    SetupEditorProps(dc.ColumnName, e.View as GridView);
                }
            }
        }

        private void gvMain_ValidateRow(object sender, DevExpress.XtraGrid.Views.Base.ValidateRowEventArgs e)
        {
            var dr = e.Row as DataRow;
            if (dr != null)
            {
                try
                {
                    Validate(dr);
                }
                catch (Exception ex)
                {
                    e.Valid = false;
                    e.ErrorText = ex.Message;
                }
            }
        }

        private void Validate(DataRow dr)
        {
            var layer = Layer.FromObject(dr);
            if (!string.IsNullOrWhiteSpace(layer.RowChangedScript))
            {
                //Flow for js scripting
                if (je == null)
                    je = Layer.CreateScriptEngine();
                try
                {
                    je.SetValue("Row", new Layer.DataRowWrapper(dr));
                    je.SetValue("Manager", layer?.Engine);
                    je.Execute(layer.RowChangedScript);
                }
                catch (Jint.Runtime.JavaScriptException ex)
                {
                    throw new Exception(ex.ToString());
                }
            }

        }


        private void tableMain_Validating(object sender, CancelEventArgs e)
        {
            var bm = tableMain.BindingContext[gdMain.DataSource];
            if (bm != null)
            {
                var dr = (bm.Current as DataRowView)?.Row;
                if (dr != null)
                    try
                    {
                        Validate(dr);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                        e.Cancel = true;
                    }
            }
        }

        private void gvMain_MasterRowExpanded(object sender, DevExpress.XtraGrid.Views.Grid.CustomMasterRowEventArgs e)
        {
            var detailGrid = gvMain.GetVisibleDetailView(e.RowHandle) as GridView;
            detailGrid.BestFitColumns();
        }
        #region Code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gdMain = new DevExpress.XtraGrid.GridControl();
            this.ctxMnuLayerData = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gvMain = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tpMaster = new System.Windows.Forms.TabPage();
            this.tableMain = new System.Windows.Forms.TableLayoutPanel();
            this.tpDetails = new System.Windows.Forms.TabPage();
            ((System.ComponentModel.ISupportInitialize)(this.gdMain)).BeginInit();
            this.ctxMnuLayerData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvMain)).BeginInit();
            this.tabMain.SuspendLayout();
            this.tpMaster.SuspendLayout();
            this.tpDetails.SuspendLayout();
            this.SuspendLayout();
            // 
            // gdMain
            // 
            this.gdMain.ContextMenuStrip = this.ctxMnuLayerData;
            this.gdMain.Cursor = System.Windows.Forms.Cursors.Default;
            this.gdMain.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // 
            // 
            this.gdMain.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(6);
            this.gdMain.Location = new System.Drawing.Point(6, 6);
            this.gdMain.MainView = this.gvMain;
            this.gdMain.Margin = new System.Windows.Forms.Padding(6);
            this.gdMain.Name = "gdMain";
            this.gdMain.Size = new System.Drawing.Size(1210, 674);
            this.gdMain.TabIndex = 1;
            this.gdMain.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvMain});
            this.gdMain.ViewRegistered += new DevExpress.XtraGrid.ViewOperationEventHandler(this.gdMain_ViewRegistered);
            // 
            // ctxMnuLayerData
            // 
            this.ctxMnuLayerData.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.ctxMnuLayerData.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem});
            this.ctxMnuLayerData.Name = "ctxMnuLayerData";
            this.ctxMnuLayerData.Size = new System.Drawing.Size(177, 42);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.smallfail;
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(176, 38);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // gvMain
            // 
            this.gvMain.Appearance.EvenRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.gvMain.Appearance.EvenRow.Options.UseBackColor = true;
            this.gvMain.GridControl = this.gdMain;
            this.gvMain.Name = "gvMain";
            this.gvMain.OptionsBehavior.AllowIncrementalSearch = true;
            this.gvMain.OptionsBehavior.AllowPixelScrolling = DevExpress.Utils.DefaultBoolean.False;
            this.gvMain.OptionsBehavior.Editable = false;
            this.gvMain.OptionsBehavior.EditingMode = DevExpress.XtraGrid.Views.Grid.GridEditingMode.Inplace;
            this.gvMain.OptionsCustomization.AllowColumnMoving = false;
            this.gvMain.OptionsCustomization.AllowFilter = false;
            this.gvMain.OptionsCustomization.AllowGroup = false;
            this.gvMain.OptionsCustomization.AllowQuickHideColumns = false;
            this.gvMain.OptionsCustomization.AllowSort = false;
            this.gvMain.OptionsDetail.AllowExpandEmptyDetails = true;
            this.gvMain.OptionsDetail.AllowOnlyOneMasterRowExpanded = true;
            this.gvMain.OptionsDetail.AutoZoomDetail = true;
            this.gvMain.OptionsDetail.EnableDetailToolTip = true;
            this.gvMain.OptionsFilter.AllowColumnMRUFilterList = false;
            this.gvMain.OptionsFilter.AllowFilterEditor = false;
            this.gvMain.OptionsFilter.AllowFilterIncrementalSearch = false;
            this.gvMain.OptionsFilter.AllowMRUFilterList = false;
            this.gvMain.OptionsFilter.AllowMultiSelectInCheckedFilterPopup = false;
            this.gvMain.OptionsFilter.ShowAllTableValuesInCheckedFilterPopup = false;
            this.gvMain.OptionsFilter.UseNewCustomFilterDialog = true;
            this.gvMain.OptionsFind.AllowFindPanel = false;
            this.gvMain.OptionsFind.FindMode = DevExpress.XtraEditors.FindMode.Always;
            this.gvMain.OptionsMenu.EnableColumnMenu = false;
            this.gvMain.OptionsMenu.EnableFooterMenu = false;
            this.gvMain.OptionsMenu.EnableGroupPanelMenu = false;
            this.gvMain.OptionsMenu.ShowGroupSummaryEditorItem = true;
            this.gvMain.OptionsView.ColumnAutoWidth = false;
            this.gvMain.OptionsView.EnableAppearanceEvenRow = true;
            this.gvMain.OptionsView.EnableAppearanceOddRow = true;
            this.gvMain.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.Hidden;
            this.gvMain.OptionsView.ShowGroupPanel = false;
            this.gvMain.MasterRowExpanded += new DevExpress.XtraGrid.Views.Grid.CustomMasterRowEventHandler(this.gvMain_MasterRowExpanded);
            this.gvMain.MasterRowGetLevelDefaultView += new DevExpress.XtraGrid.Views.Grid.MasterRowGetLevelDefaultViewEventHandler(this.gvMain_MasterRowGetLevelDefaultView);
            this.gvMain.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gvMain_CustomRowCellEdit);
            this.gvMain.CustomRowCellEditForEditing += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gvMain_CustomRowCellEditForEditing);
            this.gvMain.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gvMain_CellValueChanged);
            this.gvMain.ValidateRow += new DevExpress.XtraGrid.Views.Base.ValidateRowEventHandler(this.gvMain_ValidateRow);
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.tpMaster);
            this.tabMain.Controls.Add(this.tpDetails);
            this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabMain.Location = new System.Drawing.Point(0, 0);
            this.tabMain.Margin = new System.Windows.Forms.Padding(6);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(1238, 733);
            this.tabMain.TabIndex = 2;
            // 
            // tpMaster
            // 
            this.tpMaster.AutoScroll = true;
            this.tpMaster.Controls.Add(this.tableMain);
            this.tpMaster.Location = new System.Drawing.Point(8, 39);
            this.tpMaster.Margin = new System.Windows.Forms.Padding(6);
            this.tpMaster.Name = "tpMaster";
            this.tpMaster.Padding = new System.Windows.Forms.Padding(6);
            this.tpMaster.Size = new System.Drawing.Size(1222, 686);
            this.tpMaster.TabIndex = 0;
            this.tpMaster.Text = "Main";
            this.tpMaster.UseVisualStyleBackColor = true;
            // 
            // tableMain
            // 
            this.tableMain.AutoScroll = true;
            this.tableMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableMain.BackColor = System.Drawing.Color.Transparent;
            this.tableMain.ColumnCount = 2;
            this.tableMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableMain.Location = new System.Drawing.Point(6, 6);
            this.tableMain.Margin = new System.Windows.Forms.Padding(6);
            this.tableMain.Name = "tableMain";
            this.tableMain.RowCount = 2;
            this.tableMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableMain.Size = new System.Drawing.Size(1210, 674);
            this.tableMain.TabIndex = 0;
            this.tableMain.Validating += new System.ComponentModel.CancelEventHandler(this.tableMain_Validating);
            // 
            // tpDetails
            // 
            this.tpDetails.Controls.Add(this.gdMain);
            this.tpDetails.Location = new System.Drawing.Point(8, 39);
            this.tpDetails.Margin = new System.Windows.Forms.Padding(6);
            this.tpDetails.Name = "tpDetails";
            this.tpDetails.Padding = new System.Windows.Forms.Padding(6);
            this.tpDetails.Size = new System.Drawing.Size(1222, 686);
            this.tpDetails.TabIndex = 1;
            this.tpDetails.Text = "Details";
            this.tpDetails.UseVisualStyleBackColor = true;
            // 
            // ucEditRecord
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabMain);
            this.Margin = new System.Windows.Forms.Padding(6);
            this.Name = "ucEditRecord";
            this.Size = new System.Drawing.Size(1238, 733);
            ((System.ComponentModel.ISupportInitialize)(this.gdMain)).EndInit();
            this.ctxMnuLayerData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gvMain)).EndInit();
            this.tabMain.ResumeLayout(false);
            this.tpMaster.ResumeLayout(false);
            this.tpDetails.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
        ContextMenuStrip ctxMnuLayerData;
        ToolStripMenuItem deleteToolStripMenuItem;
        DevExpress.XtraGrid.GridControl gdMain;
        DevExpress.XtraGrid.Views.Grid.GridView gvMain;
        TabControl tabMain;
        TabPage tpMaster;
        TabPage tpDetails;
        TableLayoutPanel tableMain;
        System.ComponentModel.IContainer components;
        #endregion

    }
}
