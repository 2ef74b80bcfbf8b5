/*
 * Collects the settings for one spatial operation at a time on a layer and runs a caller-supplied
 * action when they pass validation. The caller sets OperationType, which leaves only the matching
 * tab visible, then Manager, Layer and ProcessAction. OK checks the inputs of the active tab,
 * hides the form, sets DialogResult and calls ProcessAction. That action can read the typed
 * parameter properties; their getters run through DoInvoke, so the controls are read on the UI
 * thread even from a worker. For grid data, GridDataPars keeps a GridDataParameters object and the
 * dimension controls in step: the getter copies controls into the object, and the setter copies
 * the object back into the controls.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Data;
using BrireLix.Spatial.VU;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors;
using BrireLix.Spatial.Controls.UserControls;
using BrireLix.Spatial.Tabular;
using BrireLix.Spatial.VU.Aggregation;

namespace BrireLix.Spatial.Controls
{
	/// <summary>
	/// Summary description for frmLayerOperations.
	/// </summary>
	public partial class frmLayerOperations : Form
	{
		/// <summary>
		/// Layer being operated on; null until the Layer setter runs, and most handlers assume it
		/// is set.
		/// </summary>
		Layer currentLayer;
		SceneManager vm;
		/// <summary>
		/// Clip geometry: the last text that parsed, the last pasted geometry, or one supplied
		/// through ClipGeometry.
		/// </summary>
		Geometry geomWKT;
		Action processAction;
		List<Layer> aggregatingNodes;
		OperationType operationType = OperationType.Buffer;
		/// <summary>
		/// True while code writes txtClipWKT itself, so txtClipWKT_TextChanged skips parsing that
		/// text.
		/// </summary>
		bool populatingWKT;
		/// <summary>
		/// Whether the current clip text parsed to a geometry; OK refuses the clip operation when
		/// false.
		/// </summary>
		bool validWKT;
		/// <summary>
		/// Filled by SaveContourParameters and returned by value through ContourPars.
		/// </summary>
		ContourParameters mContourPars;
		/// <summary>
		/// Shared by the grid-data handlers; the formula grid binds to its GridDataFields list, so
		/// grid edits go straight into it.
		/// </summary>
		GridDataParameters gridDataPars = new GridDataParameters();
		/// <summary>
		/// Grid bounds over all geometries and over the selected ones, both cached so the Selected
		/// geometries check box can switch without recomputing.
		/// </summary>
		BoundingBox rangeBoundingBox;
		BoundingBox selectedBoundingBox;
		/// <summary>
		/// Re-entry guard for SetDataUnit while it rewrites the grid controls.
		/// </summary>
		bool refreshingUnits;

		public frmLayerOperations()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Raises the designer limit on the buffer distance to int.MaxValue.
			nudWorldScale.Maximum = int.MaxValue;
			// The designer limit of one character would block any real WKT, so the limit is raised
			// here.
			txtClipWKT.MaxLength = int.MaxValue;
			// A BindingList lets the formula grid show rows as they are added, removed or moved.
			gridDataPars.GridDataFields = new System.ComponentModel.BindingList<AggregationDataField>();
			gridGridDataFormulas.DataSource = gridDataPars.GridDataFields;
			// Static DevExpress setting, so it affects every grid in the process, not only this
			// form.
			DevExpress.Data.CurrencyDataController.DisableThreadingProblemsDetection = true;
		}

		/// <summary>
		/// Thread safe invocation of a UI action.
		/// </summary> 
		public void DoInvoke(Action action)
		{
			// Invoke blocks until the action has run on the UI thread. The getters below rely on
			// this: they assign a captured local inside the delegate and return it afterwards.
			if (InvokeRequired)
				Invoke((Delegate)action);
			else
				action();
		}

		public Layer Layer
		{
			get => currentLayer; 
			// Set Manager and OperationType first. The grid-data branch reads vm.ActiveScene and
			// the branches are chosen by operationType.
			set
			{
				currentLayer = value;

				if (currentLayer != null)
				{
					Text = "Operations - " + currentLayer.Description;

					// For grid data, fills the field editor with the layer's field names, computes
					// both bounding boxes and resets the grid defaults. An exception is shown to
					// the user and the form stays usable.
					if (operationType == OperationType.GridData)
					{
						cboEvaluate.Items.Clear();
						Cursor.Current = Cursors.WaitCursor;
						try
						{
							DataSourceComputedValue dscv = new DataSourceComputedValue(currentLayer);
							cboEvaluate.Items.AddRange(dscv.FieldNames(true, true, true, true).ToArray());
							CalculateSpatialRangeAndAxes();
							SetDefaultGridParameters();
						}
						catch (Exception ex)
						{
							MessageBox.Show("Error evaluating values - " + ex.Message);
						}
						finally
						{
							Cursor.Current = Cursors.Default;
						}
						// Rebinds the formula grid, because SetDefaultGridParameters may have
						// replaced gridDataPars through the GridDataPars setter.
						gridGridDataFormulas.DataSource = gridDataPars.GridDataFields;
					}
					else if (this.OperationType == OperationType.Buffer)
					{
						layerChoicesBuffer.Manager = currentLayer.Engine;
					}
					else if (this.OperationType == OperationType.GeneralOperation)
					{
						generalOperationsView.Table = currentLayer.Data as DataTable;
					}
				}
			}
		}

		public SceneManager Manager
		{
			get => vm; 
			set
			{
				vm = value;
				clipSurfacesListGeometryCollection.Manager = vm;
			}
		}

		/// <summary>
		/// Should a selector of selected geometries be allowed
		/// </summary>
		public bool AllowChooseSelected
		{
			get { return chkUseSelected.Visible; }
			set { chkUseSelected.Visible = value; }
		}

		public bool SelectedGeometries
		{
			// Reads the check box on the UI thread so a worker can call this property.
			get { bool result = false; DoInvoke(delegate { result = chkUseSelected.Checked; }); return result; }
		}

		public Geometry ClipGeometry
		{
			get => geomWKT; 
			set
			{
				// A null value does not disable the paste menu item once it has been enabled.
				geomWKT = value;
				if (geomWKT != null)
					mnuPasteWKT.Enabled = true;
			}
		}

		public string OperationScript
		{
			get => generalOperationsView.Expression; 
			set => generalOperationsView.Expression = value;
		}

		public IList<Geometry> DrapeSurfaces
		{
			get
			{
				IList<Geometry> drapeGeoms = null;
				// Reads the drape geometry list on the UI thread.
				DoInvoke(delegate { drapeGeoms = clipSurfacesListGeometryCollection.Geometries; });
				return drapeGeoms;
			}
		}

		public Action ProcessAction
		{
			get => processAction; 
			set => processAction = value;
		}

		/// <summary>
		/// Buffer settings, filled by SaveBufferParemeters on the UI thread when BufferPars is
		/// read.
		/// </summary>
		public struct BufferParemeters
		{
			public bool SelectedGeometries;
			public double Distance;
			public Layer AggLayer;
			public double AggValue;
			public int AggColumn;
			public double ToWorldFactor;
		}

		public BufferParemeters BufferPars
		{
			get
			{
				BufferParemeters pars = new BufferParemeters();
				DoInvoke(delegate { SaveBufferParemeters(out pars); });
				return pars;
			}
		}

		#region Buffer
		/// <summary>
		/// Runs when the buffer attribute layer changes. It fills the scaling-field list with that
		/// layer's double, decimal, int and long columns. Other column types are left out, and a
		/// null layer or data that is not a DataTable gives an empty list.
		/// </summary>
		void btnMaxWorldExt_Click(object sender, EventArgs e)
		{
			Layer aggLayer = layerChoicesBuffer.SelectedLayer;
			DataTable aggTable = aggLayer?.Data as DataTable;
			List<DataColumn> numericColumns = new List<DataColumn>();

			if (aggTable != null)
			{
				foreach (DataColumn dc in aggTable.Columns)
				{
					if (dc.DataType == typeof(double) ||
						dc.DataType == typeof(decimal) ||
						dc.DataType == typeof(int) ||
						dc.DataType == typeof(long))
					{
						numericColumns.Add(dc);
					}
				}
			}
			cboRadiusScalingField.DataSource = numericColumns;
			// The items are DataColumn objects shown by name; BtnOkClick requires the selected
			// item to be a DataColumn.
			cboRadiusScalingField.DisplayMember = "ColumnName";
		}
		#endregion Buffer


		public struct VoronoiParameters
		{
			public double VoronoiMaxInternalCellSize;
			public double VoronoiMaxBoundaryCellSize;
			public bool SelectedGeometries;
			public bool DrawBox;
			public double BoxPadding;
		}

		public VoronoiParameters VoronoiPars
		{
			get
			{
				VoronoiParameters result = new VoronoiParameters();
				// The struct is filled on the UI thread and returned as a copy.
				DoInvoke(delegate { SaveVoronoiParameters(out result); });
				return result;
			}
		}


		public struct DistanceJoinParameters
		{
			public bool IncludeDistInRange;
			public bool IncludeDistBottom;
			public bool IncludeDistTop;
			public double JoinDistance;
		}

		public DistanceJoinParameters DistanceJoinPars
		{
			get
			{
				DistanceJoinParameters result = new DistanceJoinParameters();
				DoInvoke(delegate { SaveDistanceJoinParameters(out result); });
				return result;
			}
		}

		public struct IntersectionJoinParameters
		{
			public bool IncludeIntersections;
			public bool IncludeBottomRemainders;
			public bool IncludeTopRemainders;
		}

		public IntersectionJoinParameters IntersectionJoinPars
		{
			get
			{
				IntersectionJoinParameters result = new IntersectionJoinParameters();
				DoInvoke(delegate { SaveIntersectionJoinParameters(out result); });
				return result;
			}
		}

		public List<Layer> Layers
		{
			get => aggregatingNodes; 
			set
			{
				gridLayersToAggregate.DataSource = null;
				// Setting the source to null first makes the grid rebind even when the same list
				// instance is assigned again.
				gridLayersToAggregate.DataSource = value;
				aggregatingNodes = value;
			}
		}

		/// <summary>
		/// Supplies the unbound Layer and Prefix cells for each Layer row. The prefix is read from
		/// the layer's DataTable, and a prefix edited in the grid is written straight back to that
		/// table.
		/// </summary>
		void gvLayersToAggregate_CustomUnboundColumnData(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs e)
		{
			Layer layer = e.Row as Layer;
			if (e.IsGetData)
			{
				if (e.Column == gridFormulaName)
					e.Value = layer.IndentedDescription;
				else if (e.Column == gridFormulaPrefix)
					e.Value = (layer.Data as DataTable).GetColumnPrefix();
			}
			if (e.IsSetData && e.Column == gridFormulaPrefix)
				(layer.Data as DataTable).SetColumnsPrefix((e.Value.ToString()));
		}

		public OperationType OperationType
		{
			get => operationType; 
			set 
			{ 
				operationType = value;

				// Removes every tab and adds back only the one for this operation, so the user
				// sees a single page.
				tcOperations.TabPages.Clear();
				if (operationType == OperationType.Buffer)
				{
					tcOperations.TabPages.Add(tpBuffer);
					tcOperations.SelectedTab = tpBuffer;
				}
				else if (operationType == OperationType.IntersectionJoin)
				{
					tcOperations.TabPages.Add(tpIntersectionJoin);
					tcOperations.SelectedTab = tpIntersectionJoin;
				}
				else if (operationType == OperationType.Distance)
				{
					tcOperations.TabPages.Add(tpDistance);
					tcOperations.SelectedTab = tpDistance;
				}
				else if (operationType == OperationType.Clip)
				{
					tcOperations.TabPages.Add(tpClip);
					tcOperations.SelectedTab = tpClip;
					// Clears leftover clip text; an empty text makes txtClipWKT_TextChanged return
					// without parsing.
					txtClipWKT.Text = string.Empty;
				}
				else if (operationType == OperationType.Contour)
				{
					tcOperations.TabPages.Add(tpContour);
					tcOperations.SelectedTab = tpContour;
				}
				else if (operationType == OperationType.Drape)
				{
					tcOperations.TabPages.Add(tpDrape);
					tcOperations.SelectedTab = tpDrape;
				}
				else if (operationType == OperationType.Voronoi)
				{
					tcOperations.TabPages.Add(tpVoronoi);
					tcOperations.SelectedTab = tpVoronoi;
				}
				else if (operationType == OperationType.GridData)
				{
					tcOperations.TabPages.Add(tpGridData);
					tcOperations.SelectedTab = tpGridData;
				}
				else if (operationType == OperationType.MultiIntersection)
				{
					tcOperations.TabPages.Add(tpLayerTables);
                    tcOperations.SelectedTab = tpLayerTables;
				}
                else if (operationType == OperationType.GeneralOperation)
                {
                    tcOperations.TabPages.Add(tpGeneralOperations);
                    tcOperations.SelectedTab = tpGeneralOperations;
                }
            }
		}

		/// <summary>
		/// Closes as Cancel by hiding the form, without running ProcessAction.
		/// </summary>
		void btnOperate_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Visible = false;
		}

		/// <summary>
		/// Each check shows a message and returns, leaving the dialog open. Only when every check
		/// passes is the form hidden, the result set to OK and ProcessAction called.
		/// </summary>
		void BtnOkClick(object sender, EventArgs e)
		{
			// This test stands apart from the chain below. ContourPars reads the controls, and
			// CheckContourParameters throws SpatialVUException to report bad input.
			if (operationType == OperationType.Contour)
			{
				try
				{
					ContourParameters cp = ContourPars;
					ContourFunctions.CheckContourParameters(cp.ContourFrom, cp.ContourTo, cp.ContourInterval, cp.ContourVariable, currentLayer);
				}
				catch (SpatialVUException spex)
				{
					MessageBox.Show(spex.Message);
					return;
				}
			}
			if (operationType == OperationType.Clip)
			{
				// The length test comes first because clearing the text does not reset validWKT.
				if (txtClipWKT.Text.Length == 0)
				{
					MessageBox.Show(@"No clip polygon specified");
					return;
				}
				if (!validWKT)
				{
					MessageBox.Show(@"Invalid clip WKT", @"Invalid");
					return;
				}
			}
			else if (operationType == OperationType.IntersectionJoin)
			{
				if (!chkRemainingTop.Checked && !chkRemainingBottom.Checked && !chkIfIntersections.Checked)
				{
					MessageBox.Show(@"Must select at least one attrbute formating option");
					return;
				}
			}
			else if (operationType == OperationType.Distance)
			{
				if (!chkAttribToAllWithinDistance.Checked && !chkPropagateItem.Checked && !chkRemainingItems.Checked)
				{
					MessageBox.Show(@"Must select at least one attrbute formating option");
					return;
				}
			}
			else if (operationType == OperationType.GridData)
			{
				if (gridDataPars.GridDataFields.Count == 0)
				{
					MessageBox.Show("Must select at least one variable to process.");
					return;
				}

				// NewName values are checked for uniqueness with the comparer passed here, so two
				// rows may not share a name under that comparer.
				Dictionary<string, string> varCheck = new Dictionary<string, string>(new CaseInsensitiveComparer());
				DataTable dt = currentLayer.Data as DataTable;
				// Stops at the first bad row and focuses it, so the user sees which formula the
				// message refers to.
				for (int i = 0; i < gridDataPars.GridDataFields.Count; i++)
				{
					var gdf = gridDataPars.GridDataFields[i];

					if (string.IsNullOrWhiteSpace(gdf.Aggregation.ToString()) || string.IsNullOrWhiteSpace(gdf.Field))
					{
						gridViewGridDataFormulas.FocusedRowHandle = i;
						MessageBox.Show(@"Must select a valid aggregation method for item.");
						return;
					}

					if (string.IsNullOrWhiteSpace(gdf.NewName) || varCheck.ContainsKey(gdf.NewName))
					{
						gridViewGridDataFormulas.FocusedRowHandle = i;
						MessageBox.Show(@"Must enter a valid and unique new field name for item.");
						return;
					}
					varCheck.Add(gdf.NewName, string.Empty);

					//Check this is not a string value.
					if (GridVariable<int>.TypeNumberFromType(dt.Columns[gdf.Field].DataType) < 0)
					{
						gridViewGridDataFormulas.FocusedRowHandle = i;
						MessageBox.Show(@"Selected column is not a numeric type, cannot process into grid data.");
						return;
					}
				}
			}
			else if (operationType == OperationType.Buffer)
			{
				// Only the Layer Attribute sub-tab needs a layer and field; the Fixed Distance
				// sub-tab needs no check.
				if (tabInformationAggregation.SelectedTab == tpInfoLayerAttributes)
				{
					if (layerChoicesBuffer.SelectedLayer == null)
					{
						MessageBox.Show("Must select a layer for buffer attribute aggregation.");
						return;
					}

					if (!(cboRadiusScalingField.SelectedItem is DataColumn))
					{
						MessageBox.Show("Must select a valid field.");
						return;
					}
				}
			}
            else if (operationType == OperationType.GeneralOperation)
            {
                if (string.IsNullOrWhiteSpace(generalOperationsView.Expression))
                {
                    MessageBox.Show("Must select an operation to perform first.");
                    return;
                }
            }

			Visible = false;
			DialogResult = DialogResult.OK;
			processAction();
		}

		/// <summary>
		/// Check and populate the clip geometry.
		/// </summary>
		void txtClipWKT_TextChanged(object sender, EventArgs e)
		{
			// Skips text written by the menu handlers and skips empty text, so neither changes
			// geomWKT or validWKT.
			if (populatingWKT || txtClipWKT.Text.Length == 0)
				return;

			Geometry geom = null;
			try
			{
				// A parse failure is handled the same way as a null result: geomWKT keeps its
				// value and OK reports the text as invalid.
				geom = Geometry.FromWKT(txtClipWKT.Text);
			}
			catch
			{
				geom = null;
			}

			// On failure geomWKT keeps its previous value, but validWKT goes false, so OK still
			// rejects the text.
			validWKT = geom != null;
			if (geom == null)
			{
				return;
			}
			geomWKT = geom;
		}

		/// <summary>
		/// Paste the clip geometry.
		/// </summary>
		void mnuPasteWKT_Click(object sender, EventArgs e)
		{
			if (geomWKT == null)
				return;

			// The flag stops the text written here from being parsed again; the geometry is known,
			// so validWKT is set directly.
			populatingWKT = true;
			txtClipWKT.Text = geomWKT.ToString();
			populatingWKT = false;
			validWKT = true;
		}

		/// <summary>
		/// Clear the clip geometry text.
		/// </summary>
		void mnuCopyWKT_Click(object sender, EventArgs e)
		{
			// Clears without parsing; OK then rejects the clip because the text is empty.
			populatingWKT = true;
			txtClipWKT.Text = string.Empty;
			populatingWKT = false;
		}

		/// <summary>
		/// Paste the current clipboard data.
		/// </summary>
		void mnuClipboardWKT_Click(object sender, EventArgs e)
		{
			// No guard flag is set, so the pasted text goes through txtClipWKT_TextChanged and is
			// parsed like typed text.
			txtClipWKT.Text = Clipboard.GetText();
		}

		/// <summary>
		/// Contour settings. SelectedGeometries comes from the shared check box rather than the
		/// contour tab.
		/// </summary>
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
		/// Access to the contour parameters.
		/// </summary>
		public ContourParameters ContourPars
		{
			get
			{
				// SaveContourParameters runs on the UI thread and fills mContourPars; the struct
				// is then returned as a copy.
				DoInvoke(SaveContourParameters);
				return mContourPars;
			}
		}

        private void PopulateComboWithNumericTypes(ComboBox cboBox)
        {
            // Items are cleared before the layer check, so with no layer the list ends up empty.
            cboBox.Items.Clear();
            if (currentLayer == null)
                return;

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                DataSourceComputedValue dscv = new DataSourceComputedValue(currentLayer);
                // Lists the base expressions the layer's computed-value source offers; errors are
                // shown instead of thrown.
                cboBox.Items.AddRange(dscv.BaseExpressions().ToArray());
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error evaluating values - " + ex.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }



		#region Contours
		/// <summary>
		/// Refills the variable list each time it drops down, so it follows the current layer.
		/// </summary>
		void btnContourPopulateColumns_DropDown(object sender, EventArgs e)
		{
			PopulateComboWithNumericTypes(cboContourColumn);
		}

		void CalculateContourRange()
		{
			// The variable may be a column name or a formula; it is compiled before its range is
			// read.
			if (cboContourColumn.Text.Trim() == string.Empty)
			{
				MessageBox.Show("Must provide a variable name or formula");
				return;
			}

			DataSourceComputedValue dscv = new DataSourceComputedValue(currentLayer);
			dscv.Expression = cboContourColumn.Text;
			if (!dscv.Compile())
			{
				MessageBox.Show("Error in formula - " + dscv.ErrorString);
				return;
			}

			if (!dscv.HasData)
			{
				MessageBox.Show("There are no values in the column loaded");
				return;
			}

			double min = double.MaxValue;
			double max = double.MinValue;
			int count;
			// GetNumericRange narrows min and max from their extreme starting values, and the
			// result is written to From and To.
			dscv.GetNumericRange(ref min, ref max, out count);

			nudContourFrom.Value = (decimal)min;
			nudContourTo.Value = (decimal)max;
		}

		/// <summary>
		/// Picking a variable sets From and To to that variable's data range at once.
		/// </summary>
		void cboContourColumn_SelectedIndexChanged(object sender, EventArgs e)
		{
			CalculateContourRange();
		}

		/// <summary>
		/// Store the contour settings from the controls.
		/// </summary>
		void SaveContourParameters()
		{
			// Reads the controls into the field; this must run on the UI thread, as ContourPars
			// arranges.
			mContourPars.SelectedGeometries = chkUseSelected.Checked;
			mContourPars.ContourVariable = cboContourColumn.Text;
			mContourPars.ContourFrom = (double)nudContourFrom.Value;
			mContourPars.ContourTo = (double)nudContourTo.Value;
			mContourPars.ContourInterval = (double)nudContourInterval.Value;
			mContourPars.FilledPolygonContours = chkFilledContours.Checked;
		}
		#endregion Contours

		#region Drape
		void btnRemoveSurfaces_Click(object sender, EventArgs e)
		{
			// Empties the drape surface list; DrapeSurfaces then returns whatever the control
			// holds.
			clipSurfacesListGeometryCollection.ClearGeometries();
		}
		#endregion Drape

		#region Grid Data
		/// <summary>
		/// Access to the current grid parameters.
		/// </summary>
		public GridDataParameters GridDataPars
		{
			get
			{
				// Copies the controls into gridDataPars before returning it, so the result shows
				// what is on screen.
				DoInvoke(delegate { SaveGridDataParemeters(); });
				return gridDataPars;
			}
			set
			{
				gridDataPars = value;
				// Replaces the object, then writes all of its values into the controls.
				DoInvoke(delegate { SetTabInformation(); });
			}
		}


		/// <summary>
		/// Establish the spatial range and axes for the data
		/// </summary>
		void CalculateSpatialRangeAndAxes()
		{
			// Both boxes are measured along the active scene's view axes from the origin: the last
			// argument false covers all geometries and true covers the selected ones.
			rangeBoundingBox = currentLayer.OrientedBounds
					(new SPoint3D(0, 0, 0), vm.ActiveScene.ViewXVector, vm.ActiveScene.ViewYVector, vm.ActiveScene.ViewZVector, false);
			selectedBoundingBox = currentLayer.OrientedBounds
					(new SPoint3D(0, 0, 0), vm.ActiveScene.ViewXVector, vm.ActiveScene.ViewYVector, vm.ActiveScene.ViewZVector, true);

			if (SelectedGeometries)
				gridDataPars.GridDataBounds = selectedBoundingBox;
			else
				gridDataPars.GridDataBounds = rangeBoundingBox;
		}

		/// <summary>
		/// Set the default grid parameters on the information tab.
		/// </summary>
		void SetDefaultGridParameters()
		{
			// Turns the lower corner from view-axis coordinates back into world space. With unit
			// axes (1,0,0), (0,1,0) and (0,0,1), the base point equals Lower.
			SPoint3D basePt = vm.ActiveScene.ViewXVector * gridDataPars.GridDataBounds.Lower.X +
				vm.ActiveScene.ViewYVector * gridDataPars.GridDataBounds.Lower.Y +
				vm.ActiveScene.ViewZVector * gridDataPars.GridDataBounds.Lower.Z;

			gridDataPars.GridBasePoint = basePt;
			gridDataPars.GridLengths = new SPoint3D(gridDataPars.GridDataBounds.Width(), gridDataPars.GridDataBounds.Height(), gridDataPars.GridDataBounds.Depth());

			gridDataPars.GridCellsX = 200;
			gridDataPars.GridCellsY = 200;
			gridDataPars.GridCellsZ = 1;

			// For a box 1000 wide, 500 high and 0 deep, the search radius is (1000+500+0)/100 =
			// 15.
			gridDataPars.SearchRadius = (gridDataPars.GridDataBounds.Width() + gridDataPars.GridDataBounds.Height() + gridDataPars.GridDataBounds.Depth()) / 100.0;
			gridDataPars.MinToConsider = 1;
			gridDataPars.MaxToConsider = 10;

			gridDataPars.SmoothingMethod = 0;
			gridDataPars.Exponent = 2;

			// Pushes the defaults into the controls; SetDataUnit then reads them back and derives
			// the third quantity.
			GridDataPars = gridDataPars;

			SetDataUnit();
		}

		/// <summary>
		/// Update cell sizes on radio click, the the units a held constant.
		/// </summary>
		void SetDataUnit()
		{
			// The controls are rewritten through the GridDataPars setter, so a nested call made
			// during that write returns at once.
			if (refreshingUnits)
				return;
			try
			{
				refreshingUnits = true;
				// Reading the property pulls the user's latest entries from the controls before
				// deriving anything.
				gridDataPars = GridDataPars;

				ntxtCellX.Enabled = true;
				ntxtCellY.Enabled = true;
				ntxtCellZ.Enabled = true;
				nudXLength.Enabled = true;
				nudYLength.Enabled = true;
				nudZLength.Enabled = true;
				ntxtDivX.Enabled = true;
				ntxtDivY.Enabled = true;
				ntxtDivZ.Enabled = true;

				// Each option derives one quantity from the other two and disables its controls.
				// Example for cell size: lengths (1000,500,0) with 200, 200 and 1 cells give sizes
				// (5, 2.5, 0).
				if (radCellsFixed.Checked)
				{
					SPoint3D totalLengths = gridDataPars.GridLengths;
					gridDataPars.GridCellSizes = new SPoint3D(totalLengths.X / gridDataPars.GridCellsX, totalLengths.Y / gridDataPars.GridCellsY, totalLengths.Z / gridDataPars.GridCellsZ);

					ntxtCellX.Enabled = false;
					ntxtCellY.Enabled = false;
					ntxtCellZ.Enabled = false;
				}
				else if (radDimensionsFixed.Checked)
				{
					SPoint3D cellSizes = gridDataPars.GridCellSizes;
					// Example for lengths: cell sizes (5, 2.5, 1) with 200, 200 and 1 cells give
					// lengths (1000, 500, 1).
					gridDataPars.GridLengths = new SPoint3D(cellSizes.X * gridDataPars.GridCellsX, cellSizes.Y * gridDataPars.GridCellsY, cellSizes.Z * gridDataPars.GridCellsZ);

					nudXLength.Enabled = false;
					nudYLength.Enabled = false;
					nudZLength.Enabled = false;
				}
				else if (radDivisionsFixed.Checked)
				{
					SPoint3D totalLengths = gridDataPars.GridLengths;
					SPoint3D cellSizes = gridDataPars.GridCellSizes;
					gridDataPars.GridCellsX = AdjustCells(totalLengths.X, cellSizes.X);
					gridDataPars.GridCellsY = AdjustCells(totalLengths.Y, cellSizes.Y);
					gridDataPars.GridCellsZ = AdjustCells(totalLengths.Z, cellSizes.Z);

					ntxtDivX.Enabled = false;
					ntxtDivY.Enabled = false;
					ntxtDivZ.Enabled = false;
				}

				// Writes the derived values back so the disabled controls show them.
				GridDataPars = gridDataPars;
			}
			finally
			{
				refreshingUnits = false;
			}
		}

		/// <summary>
		/// Rounds up so the cells cover the whole length: 1000 / 3 gives 334. A zero or negative
		/// cell size gives 1.
		/// </summary>
		int AdjustCells(double dimension, double cellSize)
		{
			if (cellSize <= 0)
				return 1;

			return (int)Math.Ceiling(dimension / cellSize);
		}

		/// <summary>
		/// Remove a grid aggregation formula.
		/// </summary>
		void btnAdd_Click(object sender, EventArgs e)
		{
			// Removes the focused formula row. Negative handles, which stand for no data row, are
			// ignored.
			int foc = gridViewGridDataFormulas.FocusedRowHandle;
			if (foc >= 0)
			{
				gridDataPars.GridDataFields.RemoveAt(foc);
			}
		}

		/// <summary>
		/// Move formula up a position.
		/// </summary>
		void btnPropMoveUp_Click(object sender, EventArgs e)
		{
			int foc = gridViewGridDataFormulas.FocusedRowHandle;
			// Remove then insert moves the row one place; focus follows it. The top row cannot
			// move up.
			if (foc > 0)
			{
				var oldItem = gridDataPars.GridDataFields[foc];
				gridDataPars.GridDataFields.RemoveAt(foc);
				gridDataPars.GridDataFields.Insert(foc - 1, oldItem);
				gridViewGridDataFormulas.FocusedRowHandle = foc - 1;
			}
		}

		/// <summary>
		/// Move formula down a position.
		/// </summary>
		void btnPropMoveDown_Click(object sender, EventArgs e)
		{
			int foc = gridViewGridDataFormulas.FocusedRowHandle;
			// The last row cannot move down, and a negative handle is ignored.
			if (foc >= 0 && foc < gridDataPars.GridDataFields.Count - 1)
			{
				var oldItem = gridDataPars.GridDataFields[foc];
				gridDataPars.GridDataFields.RemoveAt(foc);
				gridDataPars.GridDataFields.Insert(foc + 1, oldItem);
				gridViewGridDataFormulas.FocusedRowHandle = foc + 1;
			}
		}

		/// <summary>
		/// Switch the grid bounds between the selected and all geometries.
		/// </summary>
		void chkUseSelected_CheckedChanged(object sender, EventArgs e)
		{
			// Only the cached bounds are swapped. Base point, lengths and cells keep their values
			// until Defaults is pressed.
			if (operationType == OperationType.GridData)
			{
				if (SelectedGeometries)
					gridDataPars.GridDataBounds = selectedBoundingBox;
				else
					gridDataPars.GridDataBounds = rangeBoundingBox;
			}
		}

		/// <summary>
		/// Update the data unit on units selection change.
		/// </summary>
		void radCellsFixed_CheckedChanged(object sender, EventArgs e)
		{
			// Shared by all three radio buttons. Each one fires when it is unchecked and again
			// when it is checked.
			SetDataUnit();
		}

		/// <summary>
		/// Update the bounding box coordinate, then set data unit.
		/// </summary>
		void nct_Leave(object sender, EventArgs e)
		{
			// Runs when any dimension box loses focus, so the derived quantity follows each edit.
			SetDataUnit();
		}

		/// <summary>
		/// Restore the default grid parameters.
		/// </summary>
		void btnDefaultGrid_Click(object sender, EventArgs e)
		{
			SetDefaultGridParameters();
		}

		/// <summary>
		/// Store the grid settings from the controls.
		/// </summary>
		void SaveGridDataParemeters()
		{
			// Copies every grid control into gridDataPars; GridDataFields is not touched here,
			// because the grid edits that list directly.
			gridDataPars.SelectedGeometries = chkUseSelected.Checked;
			gridDataPars.GridBasePoint = new SPoint3D(ControlExtensions.GetValue(ntxtMinX), ControlExtensions.GetValue(ntxtMinY), ControlExtensions.GetValue(ntxtMinZ));
			gridDataPars.GridCellsX = ControlExtensions.GetIntValue(ntxtDivX);
			gridDataPars.GridCellsY = ControlExtensions.GetIntValue(ntxtDivY);
			gridDataPars.GridCellsZ = ControlExtensions.GetIntValue(ntxtDivZ);
			gridDataPars.GridLengths = new SPoint3D(ControlExtensions.GetValue(nudXLength), ControlExtensions.GetValue(nudYLength), ControlExtensions.GetValue(nudZLength));
			gridDataPars.GridCellSizes = new SPoint3D(ControlExtensions.GetValue(ntxtCellX), ControlExtensions.GetValue(ntxtCellY), ControlExtensions.GetValue(ntxtCellZ));
			gridDataPars.UseZeroForMissingValues = chkUseZeroForMissing.Checked;
			gridDataPars.SearchRadius = (double)nudSearchRadius.Value;
			gridDataPars.Exponent = (int)nudExponent.Value;
			gridDataPars.MinToConsider = (int)nudMinToConsider.Value;
			gridDataPars.MaxToConsider = (int)nudMaxToConsider.Value;
			gridDataPars.SmoothingMethod = cboSmoothingMethod.SelectedIndex;
		}

		/// <summary>
		/// Show the grid settings in the controls.
		/// </summary>
		void SetTabInformation()
		{
			// Setting this check box can fire chkUseSelected_CheckedChanged, which switches the
			// bounds for grid data.
			chkUseSelected.Checked = gridDataPars.SelectedGeometries;
			gridGridDataFormulas.DataSource = gridDataPars.GridDataFields;
			ControlExtensions.SetValue(ntxtMinX, gridDataPars.GridBasePoint.X);
			ControlExtensions.SetValue(ntxtMinY, gridDataPars.GridBasePoint.Y);
			ControlExtensions.SetValue(ntxtMinZ, gridDataPars.GridBasePoint.Z);
			ControlExtensions.SetIntValue(ntxtDivX, gridDataPars.GridCellsX);
			ControlExtensions.SetIntValue(ntxtDivY, gridDataPars.GridCellsY);
			ControlExtensions.SetIntValue(ntxtDivZ, gridDataPars.GridCellsZ);
			ControlExtensions.SetValue(nudXLength, gridDataPars.GridLengths.X);
			ControlExtensions.SetValue(nudYLength, gridDataPars.GridLengths.Y);
			ControlExtensions.SetValue(nudZLength, gridDataPars.GridLengths.Z);
			ControlExtensions.SetValue(ntxtCellX, gridDataPars.GridCellSizes.X);
			ControlExtensions.SetValue(ntxtCellY, gridDataPars.GridCellSizes.Y);
			ControlExtensions.SetValue(ntxtCellZ, gridDataPars.GridCellSizes.Z);
			chkUseZeroForMissing.Checked = gridDataPars.UseZeroForMissingValues;
			nudSearchRadius.Value = (decimal)gridDataPars.SearchRadius;
			nudExponent.Value = (decimal)gridDataPars.Exponent;
			nudMinToConsider.Value = (decimal)gridDataPars.MinToConsider;
			nudMaxToConsider.Value = (decimal)gridDataPars.MaxToConsider;
			// The index matches the item order: 0 is Inverse Distance and 1 is Nearest Neighbour.
			cboSmoothingMethod.SelectedIndex = gridDataPars.SmoothingMethod;
		}
		#endregion Grid Data
	}
}
