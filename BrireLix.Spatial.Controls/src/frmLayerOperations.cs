/*
 * Gathers the settings for one spatial operation on a layer and returns them to the caller in
 * typed parameter objects. Setting OperationType strips the tab control down to the single page
 * for that operation. Setting Layer afterwards fills that page's data-dependent controls, so set
 * OperationType first; for gridding, set Manager before Layer as well. The parameter getters read
 * the controls through DoInvoke, so code on another thread can collect them. OK checks the visible
 * page; when the check passes it hides the form, sets DialogResult to OK and runs ProcessAction on
 * the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Aggregation;

namespace BrireLix.Spatial.Controls
{
    public partial class frmLayerOperations : Form
    {
        /// <summary>
        /// Layer being operated on; its data feeds the field lists, contour ranges, grid bounds and
        /// the grid-data column type check.
        /// </summary>
        private Layer _Layer;
        private SceneManager _Manager;
        /// <summary>
        /// Set by the caller, which also enables "Use Selected Geometry", and replaced each time
        /// the clip text box parses as valid WKT.
        /// </summary>
        private Geometry _ClipGeometry;
        /// <summary>
        /// Called at the end of btnOK_Click with no null check, so it must be assigned before the
        /// user can press OK.
        /// </summary>
        private System.Action _ProcessAction;
        private List<Layer> _Layers;
        /// <summary>
        /// True while the code writes txtClipGeo itself, so that TextChanged does not parse the
        /// text again.
        /// </summary>
        private bool _AutoGeoTextSet;
        /// <summary>
        /// True while the clip text holds a geometry: parsed WKT or the stored geometry's text.
        /// </summary>
        private bool _ClipGeoTextValid;
        /// <summary>
        /// One shared instance that ContourPars refills in place; because the type is a struct,
        /// each read of the property hands out a copy.
        /// </summary>
        private ContourParameters contourPars = new ContourParameters();
        /// <summary>
        /// Layer extents along the active scene's view axes, for all geometries (layerBounds) and
        /// for the selected ones only (layerSelectedBounds); both are computed when Layer is set in
        /// GridData mode.
        /// </summary>
        private BoundingBox layerBounds;
        private BoundingBox layerSelectedBounds;
        /// <summary>
        /// Guard so that a CalculateGrid started while another is running returns at once.
        /// </summary>
        private bool calculatingGrid;
        /// <summary>
        /// Starts as Buffer, but every tab page stays visible until the OperationType setter runs.
        /// </summary>
        private OperationType _OperationType = OperationType.Buffer;
        /// <summary>
        /// Holds all grid settings; its GridDataFields list is the live data source of the
        /// grid-data grid.
        /// </summary>
        private GridDataParameters gridDataPars = new GridDataParameters();

        public frmLayerOperations()
        {
            InitializeComponent();
            // Lifts the designer maximum so larger buffer distances are accepted; the negative
            // minimum from the designer still applies.
            numDistance.Maximum = int.MaxValue;
            // The designer limits the clip box to one character; this raises the limit so that
            // full WKT text fits.
            txtClipGeo.MaxLength = int.MaxValue;
            // A BindingList lets rows that the grid adds, deletes or reorders show up in the grid
            // at once.
            gridDataPars.GridDataFields = new BindingList<AggregationDataField>();
            grdGridData.DataSource = gridDataPars.GridDataFields;
            // Static DevExpress switch that turns off the cross-thread access check for every data
            // controller in the process.
            DevExpress.Data.CurrencyDataController.DisableThreadingProblemsDetection = true;
        }

        /// <summary>
        /// Invoke blocks until the action has run on the UI thread, so a caller can read values the
        /// action captured as soon as DoInvoke returns.
        /// </summary>
        public void DoInvoke(Action action)
        {
            if (InvokeRequired)
            {
                Invoke(action);
            }
            else
            {
                action();
            }
        }

        public Layer Layer
        {
            get => _Layer;
            // A null value is only stored; the title and controls keep their previous content.
            set
            {
                _Layer = value;
                if (_Layer != null)
                {
                    Text = @"Layer Operation - " + _Layer.Description;
                    if (_OperationType == OperationType.GridData)
                    {
                        // Rebuilds the list of field names offered in the grid's Field column. If
                        // anything here throws, the user sees a message and the list may be only
                        // partly filled.
                        repCBFields.Items.Clear();
                        Cursor.Current = Cursors.WaitCursor;
                        try
                        {
                            DataSourceComputedValue dscv = new DataSourceComputedValue(_Layer);
                            repCBFields.Items.AddRange(dscv.FieldNames(true, true, true, true).ConvertAll(f => f.Item1).ToArray());
                            // Needs _Manager to be set, because the bounds and defaults come from
                            // its active scene.
                            UpdateGridBoundsFromScene();
                            SetGridDataDefaults();
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(@"Unable to retrieve allowable columns: " + ex.Message);
                        }
                        finally
                        {
                            Cursor.Current = Cursors.Default;
                        }
                        grdGridData.DataSource = gridDataPars.GridDataFields;
                    }
                    else if (OperationType == OperationType.Buffer)
                    {
                        // The aggregation layer chooser lists layers from this layer's Engine.
                        ctlLayerChoice.Manager = _Layer.Engine;
                    }
                    else if (OperationType == OperationType.GeneralOperation)
                    {
                        // Null when the layer's data is not a DataTable.
                        ctlGeneralOp.Table = _Layer.Data as System.Data.DataTable;
                    }
                }
            }
        }

        public SceneManager Manager
        {
            get => _Manager;
            set
            {
                _Manager = value;
                // The drape surface collection control needs the manager to work with scene
                // geometries.
                ctlDrapeSurfaces.Manager = _Manager;
            }
        }

        public bool AllowChooseSelected
        {
            get => chkSelected.Visible;
            set => chkSelected.Visible = value;
        }

        /// <summary>
        /// Reads the checkbox on the UI thread and hands the captured value back through the local
        /// variable.
        /// </summary>
        public bool SelectedGeometries
        {
            get
            {
                bool rc = false;
                DoInvoke(() =>
                {
                    rc = chkSelected.Checked;
                });
                return rc;
            }
        }

        public Geometry ClipGeometry
        {
            get => _ClipGeometry;
            // Assigning null leaves the menu item in whatever state it already had.
            set
            {
                _ClipGeometry = value;
                if (_ClipGeometry != null)
                {
                    useSelectedGeometryToolStripMenuItem.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Passes straight through to the script control with no DoInvoke, so call it on the UI
        /// thread.
        /// </summary>
        public string OperationScript
        {
            get
            {
                return ctlGeneralOp.Expression;
            }
            set
            {
                ctlGeneralOp.Expression = value;
            }
        }

        public IList<Geometry> DrapeSurfaces
        {
            get
            {
                IList<Geometry> rc = null;
                DoInvoke(() =>
               {
                   rc = ctlDrapeSurfaces.Items;
               });
                return rc;
            }
        }

        public Action ProcessAction
        {
            get => _ProcessAction;
            set => _ProcessAction = value;
        }

        /// <summary>
        /// The active sub-tab picks the buffer mode. In fixed-distance mode the value is in metres.
        /// For unprojected data it is divided by MetersPerDegree to give degrees; if that constant
        /// were 100,000, then 500 m would become 0.005.
        /// </summary>
        public BufferParemeters BufferPars
        {
            get
            {
                var rc = new BufferParemeters();
                DoInvoke(() =>
                {
                    if (tabCtlBufferType.SelectedTab == tabBufferTypeDistance)
                    {
                        if (Manager.ProjectionData.IsProjected)
                        {
                            rc.Distance = Convert.ToDouble(numDistance.Value);
                        }
                        else
                        {
                            rc.Distance = (Convert.ToDouble(numDistance.Value)) / CoordinateTransformation.MetersPerDegree;
                        }
                        rc.AggLayer = null;
                    }
                    else
                    {
                        // Aggregation mode: AggColumn stays 0 when no DataColumn is selected, and
                        // ToWorldFactor tells the caller how to scale metre values into world
                        // units.
                        rc.AggLayer = ctlLayerChoice.SelectedLayer;
                        if (cmbBufferAggColumn.SelectedItem is DataColumn dc)
                        {
                            rc.AggColumn = dc.Ordinal;
                        }
                        rc.AggValue = Convert.ToDouble(numAggBufferValue.Value);
                        if (Manager.ProjectionData.IsProjected)
                        {
                            rc.ToWorldFactor = 1;
                        }
                        else
                        {
                            rc.ToWorldFactor = 1 / CoordinateTransformation.MetersPerDegree;
                        }
                    }
                    rc.SelectedGeometries = chkSelected.Checked;
                });
                return rc;
            }
        }

        /// <summary>
        /// Offers only double, decimal, int and long columns, so float or short columns never
        /// appear. If no layer or DataTable is chosen, the list is empty. Binding DataColumn
        /// objects makes SelectedItem a DataColumn, which BufferPars and btnOK_Click test for.
        /// </summary>
        private void ctlLayerChoice_SelectedLayerChanged(object sender, EventArgs e)
        {
            var dataTable = ctlLayerChoice.SelectedLayer?.Data as DataTable;
            List<DataColumn> cols = new List<DataColumn>();
            if (dataTable != null)
            {
                foreach (DataColumn col in dataTable.Columns)
                {
                    if (col.DataType == typeof(double) ||
                        col.DataType == typeof(decimal) ||
                        col.DataType == typeof(int) ||
                        col.DataType == typeof(long))
                        cols.Add(col);
                }
            }
            cmbBufferAggColumn.DataSource = cols;
            cmbBufferAggColumn.DisplayMember = "ColumnName";
        }

        /// <summary>
        /// Copies the Voronoi controls as they stand, converting each decimal to double.
        /// </summary>
        public VoronoiParameters VoronoiPars
        {
            get
            {
                var rc = new VoronoiParameters();
                DoInvoke(() =>
                {
                    rc.SelectedGeometries = chkSelected.Checked;
                    rc.VoronoiMaxInternalCellSize = Convert.ToDouble(numVorInternalMaxSize.Value);
                    rc.VoronoiMaxBoundaryCellSize = Convert.ToDouble(numVorExternalMaxSize.Value);
                    rc.DrawBox = chkVoronoiBox.Checked;
                    rc.BoxPadding = Convert.ToDouble(numVoronoiBoxPadding.Value);
                });
                return rc;
            }
        }

        /// <summary>
        /// Uses the same metre-to-degree conversion as BufferPars for unprojected data; the test is
        /// written in the opposite order.
        /// </summary>
        public DistanceJoinParameters DistanceJoinPars
        {
            get
            {
                var rc = new DistanceJoinParameters();
                DoInvoke(() =>
                {
                    rc.IncludeDistInRange = chkDistInclude.Checked;
                    rc.IncludeDistBottom = chkDistBottom.Checked;
                    rc.IncludeDistTop = chkDistTop.Checked;
                    if (!Manager.ProjectionData.IsProjected)
                    {
                        rc.JoinDistance = Convert.ToDouble(numDistJoinDist.Value) / CoordinateTransformation.MetersPerDegree;
                    }
                    else
                    {
                        rc.JoinDistance = Convert.ToDouble(numDistJoinDist.Value);
                    }
                });
                return rc;
            }
        }

        /// <summary>
        /// btnOK_Click requires at least one of these three flags to be set.
        /// </summary>
        public IntersectionJoinParameters IntersectionJoinPars
        {
            get
            {
                var rc = new IntersectionJoinParameters();
                DoInvoke(() =>
                {
                    rc.IncludeIntersections = chkIntersection.Checked;
                    rc.IncludeBottomRemainders = chkBottomRemainders.Checked;
                    rc.IncludeTopRemainders = chkTopRemainders.Checked;
                });
                return rc;
            }
        }

        public List<Layer> Layers
        {
            get => _Layers; 
            set
            {
                // Clearing the DataSource first makes the grid rebind even when the same list
                // instance is assigned again.
                gcMultiIntersect.DataSource = null;
                gcMultiIntersect.DataSource = value;
                _Layers = value;
            }
        }

        /// <summary>
        /// Both columns are unbound: Layer shows the row layer's IndentedDescription, and Prefix
        /// shows the column prefix of the layer's DataTable. Edits to Prefix are written straight
        /// back to the layer's table, so they take effect before OK, and Cancel does not undo them.
        /// </summary>
        private void gvMultiIntersect_CustomUnboundColumnData(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs e)
        {
            Layer row = e.Row as Layer;
            if (e.IsGetData)
            {
                if (e.Column == gcLayerName)
                {
                    e.Value = row.IndentedDescription;
                }
                else if (e.Column == gcPrefix)
                {
                    e.Value = (row.Data as DataTable).GetColumnPrefix();
                }
            }
            if (e.IsSetData)
            {
                if (e.Column == gcPrefix)
                {
                    (row.Data as DataTable).SetColumnsPrefix(e.Value.ToString());
                }
            }
        }

        public OperationType OperationType
        {
            get => _OperationType;
            // Removes every page, then adds back only the page that matches the new type; a type
            // with no branch leaves the tab control empty.
            set
            {
                _OperationType = value;
                tabLayerOps.TabPages.Clear();
                if (_OperationType == OperationType.Buffer)
                {
                    tabLayerOps.TabPages.Add(tabBuffer);
                    tabLayerOps.SelectedTab = tabBuffer;
                }
                else if (_OperationType == OperationType.IntersectionJoin)
                {
                    tabLayerOps.TabPages.Add(tabIntersection);
                    tabLayerOps.SelectedTab = tabIntersection;
                }
                else if (_OperationType == OperationType.Distance)
                {
                    tabLayerOps.TabPages.Add(tabDistance);
                    tabLayerOps.SelectedTab = tabDistance;
                }
                else if (_OperationType == OperationType.Clip)
                {
                    tabLayerOps.TabPages.Add(tabClip);
                    tabLayerOps.SelectedTab = tabClip;
                    // Empty text is ignored by txtClipGeo_TextChanged, so this reset does not
                    // trigger a parse.
                    txtClipGeo.Text = "";
                }
                else if (_OperationType == OperationType.Contour)
                {
                    tabLayerOps.TabPages.Add(tabContour);
                    tabLayerOps.SelectedTab = tabContour;
                }
                else if (_OperationType == OperationType.Drape)
                {
                    tabLayerOps.TabPages.Add(tpDrape);
                    tabLayerOps.SelectedTab = tpDrape;
                }
                else if (_OperationType == OperationType.Voronoi)
                {
                    tabLayerOps.TabPages.Add(tpVoronoi);
                    tabLayerOps.SelectedTab = tpVoronoi;
                }
                else if (_OperationType == OperationType.GridData)
                {
                    tabLayerOps.TabPages.Add(tpGridData);
                    tabLayerOps.SelectedTab = tpGridData;
                }
                else if (OperationType == OperationType.MultiIntersection)
                {
                    tabLayerOps.TabPages.Add(tpMultiIntersection);
                    tabLayerOps.SelectedTab = tpMultiIntersection;
                }
                else if (OperationType == OperationType.GeneralOperation)
                {
                    tabLayerOps.TabPages.Add(tpGeneralOperation);
                    tabLayerOps.SelectedTab = tpGeneralOperation;
                }
            }
        }

        #region Events

        /// <summary>
        /// Sets Cancel and hides the form; ProcessAction is not called.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Visible = false;
        }

        /// <summary>
        /// Checks the active operation. Any failure shows a message and returns with the dialog
        /// still open. Drape, Voronoi and MultiIntersection have no case, so they pass straight
        /// through.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            switch (_OperationType)
            {
                case OperationType.Contour:
                    try
                    {
                        // CheckContourParameters reports problems as SpatialVUException;
                        // exceptions of any other type are not caught here.
                        var cp = ContourPars;
                        ContourFunctions.CheckContourParameters(cp.ContourFrom, cp.ContourTo, cp.ContourInterval, cp.ContourVariable, _Layer);
                    }
                    catch (SpatialVUException ex)
                    {
                        MessageBox.Show(ex.Message);
                        return;
                    }
                    break;
                case OperationType.Clip:
                    // The text must be present and hold a geometry; that geometry is _ClipGeometry.
                    if (txtClipGeo.Text.Length == 0)
                    {
                        MessageBox.Show(@"Please enter a geometry to clip with");
                        return;
                    }
                    if (!_ClipGeoTextValid)
                    {
                        MessageBox.Show(@"The entered information was not in the correct WKT format", @"Error");
                        return;
                    }
                    break;
                case OperationType.IntersectionJoin:
                    if (!chkIntersection.Checked && !chkTopRemainders.Checked && !chkBottomRemainders.Checked)
                    {
                        MessageBox.Show(@"Please check at least one of the options");
                        return;
                    }
                    break;
                case OperationType.Distance:
                    if (!chkDistInclude.Checked && !chkDistTop.Checked && !chkDistBottom.Checked)
                    {
                        MessageBox.Show(@"Please check at least one of the options");
                        return;
                    }
                    break;
                case OperationType.GridData:
                    {
                        // Each row needs a field, an aggregation and a non-blank new name that no
                        // earlier row already has, and its source column type must map to a
                        // GridVariable type number of zero or more. The first row that breaks a
                        // rule gets the focus.
                        if (gridDataPars.GridDataFields.Count == 0)
                        {
                            MessageBox.Show(@"Please choose some fields");
                            return;
                        }
                        // Duplicate new names are detected with the comparer passed to this
                        // dictionary.
                        Dictionary<string, string>
                            names = new Dictionary<string, string>(new CaseInsensitiveComparer());
                        DataTable dt = _Layer.Data as DataTable;
                        for (int i = 0; i < gridDataPars.GridDataFields.Count; i++)
                        {
                            if (string.IsNullOrWhiteSpace(gridDataPars.GridDataFields[i].Aggregation.ToString()) ||
                                string.IsNullOrWhiteSpace(gridDataPars.GridDataFields[i].Field))
                            {
                                gvGridData.FocusedRowHandle = i;
                                MessageBox.Show(@"Please choose a field name and aggregation");
                                return;
                            }
                            else if (string.IsNullOrWhiteSpace(gridDataPars.GridDataFields[i].NewName) ||
                                names.ContainsKey(gridDataPars.GridDataFields[i].NewName))
                            {
                                gvGridData.FocusedRowHandle = i;
                                MessageBox.Show(@"Please choose a nonblank new field name");
                                return;
                            }
                            names.Add(gridDataPars.GridDataFields[i].NewName, "");
                            // Looks up the source column by the row's field name in the layer's
                            // DataTable.
                            if (GridVariable<int>.TypeNumberFromType(dt.Columns[gridDataPars.GridDataFields[i].Field].DataType) < 0)
                            {
                                gvGridData.FocusedRowHandle = i;
                                MessageBox.Show(@"Column has unsupported type");
                                return;
                            }
                        }
                        break;
                    }
                case OperationType.Buffer:
                    // Only the aggregation sub-tab is checked; a fixed distance of any value,
                    // including zero or a negative one, is accepted.
                    if (tabCtlBufferType.SelectedTab == tabBufferAggregationValue)
                    {
                        if (ctlLayerChoice.SelectedLayer == null)
                        {
                            MessageBox.Show(@"Please choose a layer");
                            return;
                        }
                        if (!(cmbBufferAggColumn.SelectedItem is DataColumn))
                        {
                            MessageBox.Show(@"Please choose a column");
                            return;
                        }
                    }
                    break;
                case OperationType.GeneralOperation:
                    if (string.IsNullOrWhiteSpace(ctlGeneralOp.Expression))
                    {
                        MessageBox.Show(@"Please enter an expression to execute for the layer");
                        return;
                    }
                    break;
            }
            // Hides the form and sets the result before running ProcessAction synchronously, so
            // the action can read the parameter properties while the dialog is hidden.
            Visible = false;
            DialogResult = DialogResult.OK;
            _ProcessAction.Invoke();
        }

        /// <summary>
        /// Runs on every change of the text. A parse that throws and one that returns null are
        /// treated alike: _ClipGeometry keeps its previous value and OK reports the format.
        /// </summary>
        private void txtClipGeo_TextChanged(object sender, EventArgs e)
        {
            if (_AutoGeoTextSet) return;
            if (txtClipGeo.Text.Length == 0) return;
            Geometry geo = null;
            try
            {
                geo = Geometry.FromWKT(txtClipGeo.Text);
            }
            catch
            {
                geo = null;
            }
            _ClipGeoTextValid = geo != null;
            if (geo == null)
            {
                return;
            }
            else
            {
                _ClipGeometry = geo;
            }
        }

        private void useSelectedGeometryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_ClipGeometry == null) return;
            // The flag stops TextChanged from re-parsing text produced from a geometry that is
            // already stored.
            _AutoGeoTextSet = true;
            txtClipGeo.Text = _ClipGeometry.ToString();
            _AutoGeoTextSet = false;
            _ClipGeoTextValid = true;
        }

        private void clearGeometryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Clearing the text leaves _ClipGeometry as it is; the empty-text check in btnOK_Click
            // still blocks OK.
            _AutoGeoTextSet = true;
            txtClipGeo.Text = "";
            _AutoGeoTextSet = false;
        }

        private void pasteFromClipboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The flag is not set here, so the pasted text is parsed and becomes the clip geometry
            // if it is valid WKT.
            txtClipGeo.Text = Clipboard.GetText();
        }

        /// <summary>
        /// Refills the shared contourPars from the controls on the UI thread, then returns a copy
        /// of it.
        /// </summary>
        public ContourParameters ContourPars
        {
            get
            {
                DoInvoke(() =>
               {
                   contourPars.SelectedGeometries = chkSelected.Checked;
                   contourPars.ContourVariable = cbContourVariable.Text;
                   contourPars.ContourFrom = Convert.ToDouble(numContourFrom.Value);
                   contourPars.ContourTo = Convert.ToDouble(numContourTo.Value);
                   contourPars.ContourInterval = Convert.ToDouble(numContourInterval.Value);
                   contourPars.FilledPolygonContours = chkPolyContours.Checked;
               });
                return contourPars;
            }
        }

        /// <summary>
        /// Runs on every drop-down, so the list always reflects the current layer; with no layer
        /// the list is left empty.
        /// </summary>
        private void LoadColumnsToCombo(ComboBox cb)
        {
            cb.Items.Clear();
            if (_Layer == null) return;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                var dscv = new DataSourceComputedValue(_Layer);
                cb.Items.AddRange(dscv.BaseExpressions().ToArray());
            }
            catch (Exception ex)
            {
                MessageBox.Show(@"Unable to retrieve simple expressions: " + ex.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void cbContourVariable_DropDown(object sender, EventArgs e)
        {
            LoadColumnsToCombo(cbContourVariable);
        }

        /// <summary>
        /// Compiles the typed or chosen expression against the layer and fills From and To with its
        /// numeric range. Seeding with Double.MaxValue and Double.MinValue lets any real value
        /// narrow the range; for values 3.2, 7.5 and 12 the result is From 3.2 and To 12.
        /// </summary>
        private void SetVariableRanges()
        {
            if (cbContourVariable.Text.Trim() == "")
            {
                MessageBox.Show(@"Please choose a contour variable column");
                return;
            }
            var dscv = new DataSourceComputedValue(_Layer);
            dscv.Expression = cbContourVariable.Text;
            if (!dscv.Compile())
            {
                MessageBox.Show(@"Contour variable expression is invalid:" + dscv.ErrorString);
                return;
            }
            if (!dscv.HasData)
            {
                MessageBox.Show(@"No data to work with, or layer does not support this operation");
                return;
            }
            double from = Double.MaxValue;
            double to = Double.MinValue;
            dscv.GetNumericRange(ref from, ref to, out var totalCount);
            if (from > to)
            {
                MessageBox.Show(@"No numeric values found for the contour variable");
                return;
            }

            numContourFrom.Value = (decimal)from;
            numContourTo.Value = (decimal)to;
        }

        /// <summary>
        /// Fires only when an item is picked from the list; text typed into the editable combo does
        /// not recalculate the range.
        /// </summary>
        private void cbContourVariable_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetVariableRanges();
        }

        #endregion


        private void cmdClearDraped_Click(object sender, EventArgs e)
        {
            ctlDrapeSurfaces.ClearGeometries();
        }

        #region Grid data

        /// <summary>
        /// The getter copies every grid and smoothing control into the shared gridDataPars and
        /// returns it. The setter replaces gridDataPars, rebinds the field grid to its list and
        /// writes the values back to the controls. SmoothingMethod is the combo index: 0 is "None"
        /// and 1 is "Inverse Distance Weighting".
        /// </summary>
        public GridDataParameters GridDataPars
        {
            get
            {
                DoInvoke(() =>
                {
                    gridDataPars.SelectedGeometries = chkSelected.Checked;
                    gridDataPars.GridBasePoint = new SPoint3D(numGridBottomLeftX.GetValue(), numGridBottomLeftY.GetValue(),
                        numGridBottomLeftZ.GetValue());
                    gridDataPars.GridCellsX = numGridCellCountsX.GetIntValue();
                    gridDataPars.GridCellsY = numGridCellCountsY.GetIntValue();
                    gridDataPars.GridCellsZ = numGridCellCountsZ.GetIntValue();
                    gridDataPars.GridLengths = new SPoint3D(numGridBoundsX.GetValue(), numGridBoundsY.GetValue(), numGridBoundsZ.GetValue());
                    gridDataPars.GridCellSizes = new SPoint3D(numCellSizeX.GetValue(), numCellSizeY.GetValue(),
                        numCellSizeZ.GetValue());
                    gridDataPars.UseZeroForMissingValues = chkUseZeroForMissing.Checked;
                    gridDataPars.SearchRadius = Convert.ToDouble(numSearchRadius.Value);
                    gridDataPars.Exponent = (int)numExponent.Value;
                    gridDataPars.MinToConsider = (int)numMinimumToConsider.Value;
                    gridDataPars.MaxToConsider = (int)numMaximumToConsider.Value;
                    gridDataPars.SmoothingMethod = cbGridDataSmoothingMethod.SelectedIndex;
                });
                return gridDataPars;
            }
            set
            {
                gridDataPars = value;
                DoInvoke(() =>
                {
                    chkSelected.Checked = gridDataPars.SelectedGeometries;
                    grdGridData.DataSource = gridDataPars.GridDataFields;
                    numGridBottomLeftX.SetValue(gridDataPars.GridBasePoint.X);
                    numGridBottomLeftY.SetValue(gridDataPars.GridBasePoint.Y);
                    numGridBottomLeftZ.SetValue(gridDataPars.GridBasePoint.Z);
                    numGridCellCountsX.SetIntValue(gridDataPars.GridCellsX);
                    numGridCellCountsY.SetIntValue(gridDataPars.GridCellsY);
                    numGridCellCountsZ.SetIntValue(gridDataPars.GridCellsZ);
                    numGridBoundsX.SetValue(gridDataPars.GridLengths.X);
                    numGridBoundsY.SetValue(gridDataPars.GridLengths.Y);
                    numGridBoundsZ.SetValue(gridDataPars.GridLengths.Z);
                    numCellSizeX.SetValue(gridDataPars.GridCellSizes.X);
                    numCellSizeY.SetValue(gridDataPars.GridCellSizes.Y);
                    numCellSizeZ.SetValue(gridDataPars.GridCellSizes.Z);
                    chkUseZeroForMissing.Checked = gridDataPars.UseZeroForMissingValues;
                    numSearchRadius.Value = Convert.ToDecimal(gridDataPars.SearchRadius);
                    numExponent.Value = Convert.ToDecimal(gridDataPars.Exponent);
                    numMinimumToConsider.Value = Convert.ToDecimal(gridDataPars.MinToConsider);
                    numMaximumToConsider.Value = Convert.ToDecimal(gridDataPars.MaxToConsider);
                    cbGridDataSmoothingMethod.SelectedIndex = gridDataPars.SmoothingMethod;
                });
            }
        }

        /// <summary>
        /// Measures the layer along the active scene's view axes from a zero origin; the last
        /// argument selects all geometries (false) or only the selected ones (true).
        /// </summary>
        private void UpdateGridBoundsFromScene()
        {
            layerBounds = _Layer.OrientedBounds(new SPoint3D(), _Manager.ActiveScene.ViewXVector,
                _Manager.ActiveScene.ViewYVector, _Manager.ActiveScene.ViewZVector, false);
            layerSelectedBounds = _Layer.OrientedBounds(new SPoint3D(), _Manager.ActiveScene.ViewXVector,
                _Manager.ActiveScene.ViewYVector, _Manager.ActiveScene.ViewZVector, true);
            if (SelectedGeometries)
            {
                gridDataPars.GridDataBounds = layerSelectedBounds;
            }
            else
            {
                gridDataPars.GridDataBounds = layerBounds;
            }
        }

        /// <summary>
        /// Turns the lower corner of the bounds from view-axis coordinates back into world space by
        /// adding each view axis scaled by its coordinate. With identity axes, a lower corner of
        /// (10,20,0) gives a base point of (10,20,0). The search radius is 1% of width plus height
        /// plus depth: 1000, 500 and 0 give 15.
        /// </summary>
        private void SetGridDataDefaults()
        {
            var gridBasePoint = _Manager.ActiveScene.ViewXVector * gridDataPars.GridDataBounds.Lower.X +
                _Manager.ActiveScene.ViewYVector * gridDataPars.GridDataBounds.Lower.Y +
                _Manager.ActiveScene.ViewZVector * gridDataPars.GridDataBounds.Lower.Z;

            // Update the controls
            gridDataPars.GridBasePoint = gridBasePoint;
            gridDataPars.GridLengths = new SPoint3D(gridDataPars.GridDataBounds.Width(),
                gridDataPars.GridDataBounds.Height(), gridDataPars.GridDataBounds.Depth());
            gridDataPars.GridCellsX = 200;
            gridDataPars.GridCellsY = 200;
            gridDataPars.GridCellsZ = 1;
            gridDataPars.SearchRadius = (gridDataPars.GridDataBounds.Width() +
                gridDataPars.GridDataBounds.Height() +
                gridDataPars.GridDataBounds.Depth()) / 100;
            gridDataPars.MinToConsider = 1;
            gridDataPars.MaxToConsider = 10;
            gridDataPars.SmoothingMethod = 0;
            gridDataPars.Exponent = 2;
            // Pushes the defaults to the controls before CalculateGrid reads them back and derives
            // the dependent values.
            GridDataPars = gridDataPars;
            CalculateGrid();
        }

        /// <summary>
        /// Reads the controls, enables all inputs, then derives the quantity chosen by the radio
        /// buttons, disables its inputs and writes everything back. For cell size, a length of 1000
        /// over 200 cells gives 5. For bounds, size times count gives the length. For cell counts,
        /// SafeDiv is used, so a length of 1000 with cells of 3 gives 334.
        /// </summary>
        private void CalculateGrid()
        {
            if (calculatingGrid) return;
            try
            {
                calculatingGrid = true;
                gridDataPars = GridDataPars;

                numCellSizeX.Enabled = true;
                numCellSizeY.Enabled = true;
                numCellSizeZ.Enabled = true;
                numGridBoundsX.Enabled = true;
                numGridBoundsY.Enabled = true;
                numGridBoundsZ.Enabled = true;
                numGridCellCountsX.Enabled = true;
                numGridCellCountsY.Enabled = true;
                numGridCellCountsZ.Enabled = true;

                if (rbGridCalcCellSize.Checked)
                {
                    var gl = gridDataPars.GridLengths;
                    gridDataPars.GridCellSizes = new SPoint3D(
                        gl.X / (gridDataPars.GridCellsX),
                        gl.Y / (gridDataPars.GridCellsY),
                        gl.Z / (gridDataPars.GridCellsZ));
                    numCellSizeX.Enabled = false;
                    numCellSizeY.Enabled = false;
                    numCellSizeZ.Enabled = false;
                }
                else if (rbGridCalcAreaBounds.Checked)
                {
                    var cs = gridDataPars.GridCellSizes;
                    gridDataPars.GridLengths = new SPoint3D(
                        cs.X * (gridDataPars.GridCellsX),
                        cs.Y * (gridDataPars.GridCellsY),
                        cs.Z * (gridDataPars.GridCellsZ));
                    numGridBoundsX.Enabled = false;
                    numGridBoundsY.Enabled = false;
                    numGridBoundsZ.Enabled = false;
                }
                else if (rbGridCalcNumCells.Checked)
                {
                    var gl = gridDataPars.GridLengths;
                    var cs = gridDataPars.GridCellSizes;
                    gridDataPars.GridCellsX = SafeDiv(gl.X, cs.X);
                    gridDataPars.GridCellsY = SafeDiv(gl.Y, cs.Y); 
                    gridDataPars.GridCellsZ = SafeDiv(gl.Z, cs.Z);
                    numGridCellCountsX.Enabled = false;
                    numGridCellCountsY.Enabled = false;
                    numGridCellCountsZ.Enabled = false;
                }

                GridDataPars = gridDataPars;
            }
            finally
            {
                calculatingGrid = false;
            }
        }

        /// <summary>
        /// Rounds the cell count up so the cells cover the whole length; 10 over 4 gives 3. A zero
        /// or negative divisor yields 1 cell.
        /// </summary>
        private int SafeDiv(double a, double b)
        {
            if (b <= 0) return 1;
            return (int)Math.Ceiling(a / b);
        }

        private void deleteGridDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int rh = gvGridData.FocusedRowHandle;
            // Row handles match list indexes for data rows; negative handles, such as the new-item
            // row, are ignored.
            if (rh >= 0)
            {
                gridDataPars.GridDataFields.RemoveAt(rh);
            }
        }

        private void moveUpGridDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var rh = gvGridData.FocusedRowHandle;
            // The first row cannot move up; focus follows the moved row so that repeated clicks
            // keep moving it.
            if (rh > 0)
            {
                var val = gridDataPars.GridDataFields[rh];
                gridDataPars.GridDataFields.RemoveAt(rh);
                gridDataPars.GridDataFields.Insert(rh - 1, val);
                gvGridData.FocusedRowHandle = rh - 1;
            }
        }

        private void moveDownGridDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int rh = gvGridData.FocusedRowHandle;
            // The last row and negative handles are left in place.
            if (rh >= 0 && rh < gridDataPars.GridDataFields.Count - 1)
            {
                var val = gridDataPars.GridDataFields[rh];
                gridDataPars.GridDataFields.RemoveAt(rh);
                gridDataPars.GridDataFields.Insert(rh + 1, val);
                gvGridData.FocusedRowHandle = rh + 1;
            }
        }
        #endregion

        /// <summary>
        /// Only swaps the bounds used for gridding; the controls change at the next
        /// SetGridDataDefaults, which runs on Reset Defaults.
        /// </summary>
        private void chkSelected_CheckedChanged(object sender, EventArgs e)
        {
            if (_OperationType == OperationType.GridData)
            {
                if (SelectedGeometries)
                {
                    gridDataPars.GridDataBounds = layerSelectedBounds;
                }
                else
                {
                    gridDataPars.GridDataBounds = layerBounds;
                }
            }
        }

        /// <summary>
        /// Shared by all three radio buttons; it fires for the one being cleared and the one being
        /// checked, so a switch recalculates twice.
        /// </summary>
        private void gridCalc_CheckedChanged(object sender, EventArgs e)
        {
            CalculateGrid();
        }

        /// <summary>
        /// Recalculates when focus leaves a grid number box, not on each change of its value.
        /// </summary>
        private void GridPars_Leave(object sender, EventArgs e)
        {
            CalculateGrid();
        }

        private void cmdResetGridDefaults_Click(object sender, EventArgs e)
        {
            SetGridDataDefaults();
        }

        /// <summary>
        /// BufferPars fills Distance for the fixed-distance buffer and the Agg fields plus
        /// ToWorldFactor for the aggregation-value buffer.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        public struct BufferParemeters
        {
            public bool SelectedGeometries;
            
            /// <summary>
            /// Already in world units: metres for projected data, degrees otherwise.
            /// </summary>
            public double Distance;
            
            public Layer AggLayer;
            
            public double AggValue;
            
            /// <summary>
            /// Ordinal of the chosen column in AggLayer's DataTable.
            /// </summary>
            public int AggColumn;
            
            public double ToWorldFactor;
        }

        /// <summary>
        /// ContourVariable holds the combo text, which may be a column name or an expression that
        /// SetVariableRanges compiles.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        public struct ContourParameters
        {
            public string ContourVariable;
            
            public double ContourFrom;
            
            public double ContourTo;
            
            public double ContourInterval;
            
            public bool FilledPolygonContours;
            
            public bool SelectedGeometries;
        }

        /// <summary>
        /// JoinDistance is in world units after BufferPars-style conversion from metres.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        public struct DistanceJoinParameters
        {
            public bool IncludeDistInRange;
            
            public bool IncludeDistBottom;
            
            public bool IncludeDistTop;
            
            public double JoinDistance;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        public struct IntersectionJoinParameters
        {
            public bool IncludeIntersections;
            
            public bool IncludeBottomRemainders;
            
            public bool IncludeTopRemainders;
        }

        /// <summary>
        /// Values come straight from the Voronoi page, converted to double.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        public struct VoronoiParameters
        {
            public double VoronoiMaxInternalCellSize;
            
            public double VoronoiMaxBoundaryCellSize;
            
            public bool SelectedGeometries;
            
            public bool DrawBox;
            
            public double BoxPadding;
        }
    }
}
