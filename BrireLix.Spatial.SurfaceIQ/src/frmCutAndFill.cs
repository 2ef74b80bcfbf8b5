/*
 * Lets the user choose base and new TIN surfaces, an optional WKT perimeter, elevation levels and
 * a grid cell size, then computes cut and fill volumes between the two surface sets. One
 * synchronous run, started by the Cut and Fill button, does the work. It sizes a GridZ from the
 * combined bounds, samples new and base surfaces into separate NaN-filled variables, optionally
 * clears cells outside the perimeter, computes per-level totals against the shared level list and
 * lists the enclosed fill and cut surfaces. Host must be assigned before the surface lists,
 * perimeter or layer buttons are used, since they go through its scene manager. The last cell size
 * is saved to settings on close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.Controls.Addins;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.Utils;

namespace BrireLix.Spatial.SurfaceIQ
{
	/// <summary>
	/// The form to calculate cut and fill between base and new surfaces.
	/// </summary>
	public partial class frmCutAndFill : System.Windows.Forms.Form
	{
        #region Private objects

		/// <summary>
		/// Null until the Host property is set; every handler that calls host.SceneManager or
		/// host.ShowMessage depends on it having been assigned first.
		/// </summary>
		private BrireLix.Spatial.Controls.Addins.ISpatialUIHost host;
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraTab.XtraTabControl tabMain;
		private DevExpress.XtraTab.XtraTabPage tpBase;
		private DevExpress.XtraTab.XtraTabPage tpNew;
		private DevExpress.XtraEditors.SimpleButton cmdClearBase;
		private DevExpress.XtraEditors.SimpleButton cmdAddBaseSelected;
		/// <summary>
		/// Its Items feed GetExtents and are cast to TinZ during a run, as are the Items of
		/// ctlNewSurfaces.
		/// </summary>
		private BrireLix.Spatial.Controls.ucGeometryCollection ctlBaseSurfaces;
		private DevExpress.XtraEditors.SimpleButton cmdClearNew;
		private DevExpress.XtraEditors.SimpleButton cmdAddNewSelected;
		private BrireLix.Spatial.Controls.ucGeometryCollection ctlNewSurfaces;
		private DevExpress.XtraTab.XtraTabPage tpResults;
		private DevExpress.XtraGrid.GridControl gdResults;
		private DevExpress.XtraGrid.Views.Grid.GridView gvResults;
		private DevExpress.XtraEditors.SimpleButton cmdCreateLayer;
		private System.Windows.Forms.StatusStrip stsMain;
		private System.Windows.Forms.ToolStripContainer tscMain;
		private System.Windows.Forms.ToolStripStatusLabel stsLabelMain;
		private GridColumn gcGeo;
		private GridColumn gcType;
		private GridColumn gcVolume;
		private GridColumn gcClosed;
		private DevExpress.XtraTab.XtraTabPage tpPerimeter;
		private DevExpress.XtraEditors.SimpleButton cmdClearPerimeter;
		private DevExpress.XtraEditors.SimpleButton cmdAddPerimeter;
		private System.Windows.Forms.TextBox txtPerimeter;
		private System.Windows.Forms.Label label1;
		private DevExpress.XtraEditors.SimpleButton cmdZoomPerimeter;
		private System.Windows.Forms.ToolTip toolTip;
		private DevExpress.XtraTab.XtraTabPage tpLevels;
		private System.Windows.Forms.NumericUpDown numCellSize;
		private System.Windows.Forms.Label label2;
		private DevExpress.XtraEditors.SimpleButton cmdAutoSet;
		private DevExpress.XtraEditors.SimpleButton cmdLevelsClear;
		private DevExpress.XtraGrid.GridControl gdLevels;
		private DevExpress.XtraGrid.Views.Grid.GridView gvLevels;
		private GridColumn gcLevelIndex;
		private GridColumn gcLevelFrom;
		private GridColumn gcLevelTo;
		private GridColumn gcLevelCut;
		private GridColumn gcLevelFill;
		private DevExpress.XtraEditors.SimpleButton cmdCutAndFill;

        /// <summary>
        /// One instance shared by the levels grid, the Auto Set dialog and the run, and exposed
        /// unchanged through Levels. After a run the grid is rebound to it so the Cut and Fill
        /// columns show the new totals.
        /// </summary>
        private CutAndFillLevelBindingList levelList = new CutAndFillLevelBindingList();
		/// <summary>
		/// Starts from the saved setting. The constructor copies it into the spin box, and each run
		/// copies the spin box back here.
		/// </summary>
		private double cellSize = Properties.Settings.Default.DefaultCellSize;
        #endregion


		public frmCutAndFill()
		{
			InitializeComponent();
			// Each list excludes the other's items, so one surface cannot be both base and new.
			// Both lists are shared by reference, so later changes to either list are seen by the
			// other.
			ctlBaseSurfaces.ExcludeItems = ctlNewSurfaces.Items;
			ctlNewSurfaces.ExcludeItems = ctlBaseSurfaces.Items;
			numCellSize.Value = (decimal)cellSize;
		}

        #region Public properties

		/// <summary>
		/// Gets a reference to the levels used for cut and fill.
		/// </summary>
		public CutAndFillLevelList Levels { get { return levelList; } }

		public BrireLix.Spatial.Controls.Addins.ISpatialUIHost Host
		{
			get { return host; }
			set
			{
				// Setting the host also wires both surface lists to its layer control and scene
				// manager.
				host = value;
                // Both lists point at the same layer control and scene manager as the host.
                ctlBaseSurfaces.TreeLayerControl = host.LayerControl;
                ctlNewSurfaces.TreeLayerControl = host.LayerControl;
                ctlBaseSurfaces.Manager = host.SceneManager;
                ctlNewSurfaces.Manager = host.SceneManager;
			}
		}
        #endregion

        #region Event handlers

		/// <summary>
		/// Clears the list in place, so the new list, which holds this list as its ExcludeItems,
		/// sees the removal at once.
		/// </summary>
		private void cmdClearBase_Click(object e, EventArgs s)
		{
			// clear
			ctlBaseSurfaces.ClearGeometries();
		}

		private void cmdClearNew_Click(object e, EventArgs s)
		{
			// clear
			ctlNewSurfaces.ClearGeometries();
		}

		/// <summary>
		/// Returns the union of the bounds of every base and new surface. With both lists empty,
		/// the box stays marked Empty.
		/// </summary>
		private BoundingBox GetExtents()
		{
			// work out extents
			BoundingBox extent = new BoundingBox();
			extent.Empty = true;
			// Base and new bounds are unioned together, so the grid also covers areas where only
			// one side exists. This same box gives the Z range used by the default level and by
			// Auto Set.
			foreach (Geometry geometry in ctlBaseSurfaces.Items)
			{
				extent.UnionWithBox(geometry.Bounds());
			}
			foreach (Geometry geometry in ctlNewSurfaces.Items)
			{
				extent.UnionWithBox(geometry.Bounds());
			}
			return extent;
		}

		/// <summary>
		/// Handle the cut and fill.
		/// </summary>
		private void cmdCutAndFill_Click(object e, EventArgs s)
		{
			// The try spans the whole run, so any exception from validation, parsing or the grid
			// calls ends as a Failed status. The finally block restores the cursor and buttons in
			// every case.
			try
			{
				System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
				// SetStatus calls DoEvents, so without this the run's buttons could be clicked
				// again while it is still in progress.
				Enable(false);

				// clear last results
				gdResults.DataSource = null;

				// work out extents
				BoundingBox extent = GetExtents();

                // The value is read into the field before validation, so a rejected size is still
                // saved on close.
                cellSize = (double)numCellSize.Value;
				if (cellSize <= 0)
				{
					// Throwing here skips to the catch below, so the message only appears in the
					// status strip and no dialog is shown.
					throw new SpatialVUException("Invalid cell size for cut and fill");
				}

				// check perimeter
				Geometry perimeter = null;
				// An empty box means no clipping. Any other text must parse as WKT, or the whole
				// run stops with a status message.
				if (txtPerimeter.Text != "")
				{
					try
					{
						// The perimeter is parsed before the grid is built, so a bad perimeter
						// stops the run before any surface is sampled.
						perimeter = Geometry.FromWKT(txtPerimeter.Text);
					}
					catch (Exception exc)
					{
						throw new SpatialVUException("Invalid perimeter geometry: " + exc.Message);
					}
				}

				// create the result surface and add the new surfaces
				GridZ grid = new GridZ();
				grid.Create2DFromBoundsWithCellSize(extent, cellSize);
				// Each variable is set to NaN before any surface is added, so a cell that no
				// surface writes keeps NaN, not 0.
				grid.AddVariable("double", "new");
				((GridVariable<double>)grid.Variables["new"]).SetValue(Double.NaN);
				grid.AddVariable("double", "base");
				((GridVariable<double>)grid.Variables["base"]).SetValue(Double.NaN);
				SetStatus("Adding new surfaces...");
				// Every item is cast to TinZ, so a list item of any other geometry type throws
				// here and the run ends in the failure status.
				foreach (TinZ geometry in ctlNewSurfaces.Items)
				{
					// New surfaces are added before base surfaces. Each surface writes into its
					// own variable, so the order only affects status reporting.
					grid.AddSurfaceSide("new", geometry, true);
				}
				SetStatus("Adding base surfaces...");
				foreach (TinZ geometry in ctlBaseSurfaces.Items)
				{
					grid.AddSurfaceSide("base", geometry, true);
				}

				// check levels
				if (levelList.Count == 0)
				{
					// With no levels defined, one band is built from the lowest Z across the full
					// depth of both surface sets. For example, lower Z 100 and depth 25 give one
					// level covering 100 to 125.
					levelList.CreateFixedWidth(extent.Lower.Z, extent.Depth(), 1);
				}

				// clear outside the perimeter
				if (perimeter != null)
				{
					// This runs after both surfaces are sampled and before CutAndFill, so cells
					// outside the perimeter drop out of every level total. Only the "new" variable
					// is cleared.
					grid.ClearOutsidePerimeter(perimeter, "new");
				}

				// do the cut and fill
				SetStatus("Cutting and filling...");
				// New is passed first and base second, the same order used by GetEnclosedSurface
				// below, whose first result is labelled Fill.
				grid.CutAndFill("new", "base", levelList);

				// update levels
				gdLevels.DataSource = null;
				// Unbinding and rebinding makes the grid reread the list, including a level
				// created above when it was empty.
				gdLevels.DataSource = levelList;

				// work out cut and fill tins
				DataTable dt = new DataTable();
				// These column names must match the FieldName values of the results grid columns,
				// or those columns stay blank.
				dt.Columns.Add("Geometry", typeof(Geometry));
				dt.Columns.Add("Type", typeof(string));
				dt.Columns.Add("Volume", typeof(double));
				dt.Columns.Add("Closed", typeof(bool));
				SetStatus("Getting resultant surfaces...");
				// Index 0 (new above base) is the fill surface and index 1 the cut surface. A result
				// with fewer surfaces adds only the rows that exist.
				GeometryCollection geoTemp = grid.GetEnclosedSurface("new", "base");
				// If the collection is empty the table has no rows but is still bound. Create
				// Layer then goes ahead with an empty table.
				if (geoTemp.Count > 0)
				{
					// IsClosed returns a number, and only 1 counts as closed.
					dt.Rows.Add(new object[] { geoTemp[0], "Fill", geoTemp[0].Volume(), geoTemp[0].IsClosed() == 1 });
				}
				if (geoTemp.Count > 1)
				{
					dt.Rows.Add(new object[] { geoTemp[1], "Cut", geoTemp[1].Volume(), geoTemp[1].IsClosed() == 1 });
				}

				// show results
				gdResults.DataSource = dt;
				SetStatus("Cut and fill complete");
			}
			catch (Exception exc)
			{
				// The results grid stays unbound, because it was cleared at the start, so Create
				// Layer reports no results until a run completes.
				SetStatus("Failed: " + exc.Message);
			}
			finally
			{
				System.Windows.Forms.Cursor.Current = Cursors.Default;
				Enable(true);
			}
		}

		/// <summary>
		/// Handle creating a layer from the result.
		/// </summary>
		private void cmdCreateLayer_Click(object e, EventArgs s)
		{
			// The results grid only gets a data source after a completed run, because it is set to
			// null at the start of every run.
			if (gdResults.DataSource == null)
			{
                host.ShowMessage("No results to create layer from", MessageBoxIcon.Asterisk);
				return;
			}
			// The layer is built before the dialog opens and is added to the scene's layer set
			// only on OK. Cancelling discards it.
			frmLayerProperties layer = new frmLayerProperties();
			layer.Layer = new Layer(host.SceneManager);
            // The result rows hold 3D surface geometries.
            layer.Layer.Dimension = 3;
			// The layer takes the results DataTable itself, with its Geometry, Type, Volume and
			// Closed columns.
			layer.Layer.Data = gdResults.DataSource;
			layer.Layer.Description = "Cut and Fill";
			layer.Text = "New Layer for Cut and fill";

			// The Data tab is hidden because the layer data comes from the result table.
			layer.MakeTabPageInvisible("Data");
			if (layer.ShowDialog(this) == DialogResult.OK)
			{
				// add to layers
                host.SceneManager.LayerSet.Add(layer.Layer, false, true);
            }
		}

		/// <summary>
		/// Update a message on the status strip.
		/// </summary>
		/// <param name="message"></param>
		private void SetStatus(string message)
		{
			stsLabelMain.Text = message;
			// DoEvents lets the status text repaint during the long synchronous run on the UI
			// thread. It also processes other queued input while the run is in progress.
			Application.DoEvents();
		}

		/// <summary>
		/// Enable/disable all controls
		/// </summary>
		/// <param name="enable"></param>
		public void Enable(bool enable)
		{
			// Only these six buttons are toggled. The perimeter, zoom and level buttons and the
			// grids keep their state.
			cmdAddBaseSelected.Enabled = enable;
			cmdAddNewSelected.Enabled = enable;
			cmdClearBase.Enabled = enable;
			cmdClearNew.Enabled = enable;
			cmdCreateLayer.Enabled = enable;
			cmdCutAndFill.Enabled = enable;
		}
		
		/// <summary>
		/// Add geometry to perimeter
		/// </summary>
		private void cmdAddPerimeter_Click(object e, EventArgs s)
		{
            // The current scene selection must contain exactly one geometry; none and more than
            // one are reported separately.
            IList<Geometry> list = host.SceneManager.HighlightedGeometries();
			if (list.Count == 0)
			{
                host.ShowMessage("Nothing selected", MessageBoxIcon.Asterisk);
				return;
			}
			if (list.Count > 1)
			{
                host.ShowMessage("Please select one geometry for the perimeter", MessageBoxIcon.Asterisk);
				return;
			}
			// The perimeter is stored as text, and later parsed back with Geometry.FromWKT.
			txtPerimeter.Text = list[0].ToString();
		}

		/// <summary>
		/// Clear the perimeter
		/// </summary>
		private void cmdClearPerimeter_Click(object e, EventArgs s)
		{
			txtPerimeter.Text = "";
		}

		/// <summary>
		/// Zoom to the perimeter
		/// </summary>
		private void cmdZoomPerimeter_Click(object e, EventArgs s)
		{
			// An empty box has nothing to zoom to, so the method returns without a message.
			if (txtPerimeter.Text == "")
			{
				return;
			}
			try
			{
				// The text is reparsed on every click, so hand edits or pasted WKT take effect
				// right away.
				Geometry geometry = Geometry.FromWKT(txtPerimeter.Text);
                host.SceneManager.ActiveScene.Zoom(geometry.Bounds(), true);
			}
			catch (Exception exc)
			{
				// geometry error, report it
                host.ShowMessage("Invalid perimeter geometry: " + exc.Message, MessageBoxIcon.Asterisk);
			}
		}

		/// <summary>
		/// Set editable attribute for the focus cell
		/// </summary>
		private void SetLevelEditable()
		{
			// The index refers to the data source, not the visible row handle.
			int index = gvLevels.GetDataSourceRowIndex(gvLevels.FocusedRowHandle);
			// From stays editable on every row, because gvLevels_CellValueChanged copies a From
			// edit into the previous level's To. To is locked except on the last row, which has no
			// following level to keep in step.
			if (gvLevels.FocusedColumn == gcLevelTo)
			{
				// only can edit the last row
				gvLevels.OptionsBehavior.Editable = (index == levelList.Count - 1);
			}
			else
			{
				gvLevels.OptionsBehavior.Editable = true;
			}
		}

		/// <summary>
		/// Focus column changed on levels results
		/// </summary>
		private void gvLevels_FocusedColumnChanged(object e, DevExpress.XtraGrid.Views.Base.FocusedColumnChangedEventArgs s)
		{
			// Editability is recomputed whenever focus moves, so it always matches the focused
			// cell.
			SetLevelEditable();
		}
		
		/// <summary>
		/// Focus row changed on levels results
		/// </summary>
		private void gvLevels_FocusedRowChanged(object e, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs s)
		{
			SetLevelEditable();
		}

		/// <summary>
		/// Cell edited on levels
		/// </summary>
		private void gvLevels_CellValueChanged(object e, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs s)
		{
			if (s.Column == gcLevelFrom)
			{
				// to edit, also change the previous level
				int index = gvLevels.GetDataSourceRowIndex(s.RowHandle);
				// Keeps the levels contiguous by moving the previous level's upper bound to the
				// edited lower bound. The first level has no predecessor.
				if (index > 0)
				{
					// For example, changing the second level's From to 150 sets the first level's
					// To to 150.
					Levels[index - 1].To = Convert.ToDouble(s.Value);
					// index - 1 is used as a row handle, relying on the same match between handles
					// and indexes described in RefreshLevels.
					gvLevels.RefreshRow(index - 1);
				}
			}
		}
		
		/// <summary>
		/// Add level
		/// </summary>
		private void cmdAddLevel_Click(object e, EventArgs s)
		{
			int index = gvLevels.GetDataSourceRowIndex(gvLevels.FocusedRowHandle);
			if (index < 0)
			{
				// With no focused row, the new level goes at the top.
				index = 0;
			}
			// The new level is built with its parameterless constructor and inserted before the
			// focused level, so its bounds are entered by hand.
			levelList.Insert(index, new CutAndFillLevel());
			RefreshLevels();
		}

		/// <summary>
		/// Remove level
		/// </summary>
		private void cmdRemoveLevel_Click(object e, EventArgs s)
		{
			int index = gvLevels.GetDataSourceRowIndex(gvLevels.FocusedRowHandle);
			if (index >= 0)
			{
				// The neighbouring levels keep their own From and To values.
				levelList.RemoveAt(index);
				RefreshLevels();
			}
		}
		
		/// <summary>
		/// Update the dataset for the levels grid.
		/// </summary>
		private void RefreshLevels()
		{
			// for some reason updateing the cell is failing so refreh the datasource
			int index = gvLevels.GetDataSourceRowIndex(gvLevels.FocusedRowHandle);
			// Unbinding and rebinding forces the grid to rebuild its rows from levelList after
			// inserts, removals and clears.
			gdLevels.DataSource = null;
			gdLevels.DataSource = levelList;
			// Focus is restored by index, which assumes row handles match data source indexes
			// because sorting and grouping are disabled.
			if (index >= 0)
			{
				gvLevels.FocusedRowHandle = index;
			}
		}

		/// <summary>
		/// Clear all levels
		/// </summary>
		private void cmdLevelsClear_Click(object e, EventArgs s)
		{
			// With the list empty, the next run builds a single band over the full Z range of both
			// surface sets.
			levelList.Clear();
			RefreshLevels();
		}

		/// <summary>
		/// Set levels automatically
		/// </summary>
		private void cmdAutoSet_Click(object e, EventArgs s)
		{
			frmGetLevels levels = new frmGetLevels();
			levels.CalcInterval = true;
			levels.LevelCount = 10;
			// The dialog is seeded with the combined Z range and 10 levels.
			levels.From = GetExtents().Lower.Z;
			levels.To = GetExtents().Upper.Z;
			if (levels.ShowDialog(this) == DialogResult.OK)
			{
				levelList.Clear();
				// Existing levels are replaced, not merged.
				levelList.CreateFixedWidth(levels.From, levels.Interval, levels.LevelCount);
				RefreshLevels();
			}
		}

		/// <summary>
		/// The form is closing.
		/// </summary>
		private void frmCutAndFill_FormClosing(object e, System.Windows.Forms.FormClosingEventArgs s)
		{
			// The last cell size used is kept as the default for the next time the form opens.
			Properties.Settings.Default.DefaultCellSize = cellSize;
			// Writes the changed setting out, so the next form reads it in its field initialiser.
			Properties.Settings.Default.Save();
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// components owns the tooltip created in InitializeComponent, so disposing it also
				// disposes the tooltip.
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.tabMain = new DevExpress.XtraTab.XtraTabControl();
            this.tpBase = new DevExpress.XtraTab.XtraTabPage();
            this.cmdClearBase = new DevExpress.XtraEditors.SimpleButton();
            this.cmdAddBaseSelected = new DevExpress.XtraEditors.SimpleButton();
            this.ctlBaseSurfaces = new BrireLix.Spatial.Controls.ucGeometryCollection();
            this.tpNew = new DevExpress.XtraTab.XtraTabPage();
            this.cmdClearNew = new DevExpress.XtraEditors.SimpleButton();
            this.cmdAddNewSelected = new DevExpress.XtraEditors.SimpleButton();
            this.ctlNewSurfaces = new BrireLix.Spatial.Controls.ucGeometryCollection();
            this.tpPerimeter = new DevExpress.XtraTab.XtraTabPage();
            this.cmdZoomPerimeter = new DevExpress.XtraEditors.SimpleButton();
            this.txtPerimeter = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmdClearPerimeter = new DevExpress.XtraEditors.SimpleButton();
            this.cmdAddPerimeter = new DevExpress.XtraEditors.SimpleButton();
            this.tpLevels = new DevExpress.XtraTab.XtraTabPage();
            this.cmdCutAndFill = new DevExpress.XtraEditors.SimpleButton();
            this.numCellSize = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.cmdAutoSet = new DevExpress.XtraEditors.SimpleButton();
            this.cmdLevelsClear = new DevExpress.XtraEditors.SimpleButton();
            this.gdLevels = new DevExpress.XtraGrid.GridControl();
            this.gvLevels = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcLevelIndex = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcLevelFrom = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcLevelTo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcLevelCut = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcLevelFill = new DevExpress.XtraGrid.Columns.GridColumn();
            this.tpResults = new DevExpress.XtraTab.XtraTabPage();
            this.cmdCreateLayer = new DevExpress.XtraEditors.SimpleButton();
            this.gdResults = new DevExpress.XtraGrid.GridControl();
            this.gvResults = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcGeo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcVolume = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcClosed = new DevExpress.XtraGrid.Columns.GridColumn();
            this.stsMain = new System.Windows.Forms.StatusStrip();
            this.stsLabelMain = new System.Windows.Forms.ToolStripStatusLabel();
            this.tscMain = new System.Windows.Forms.ToolStripContainer();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.tabMain)).BeginInit();
            this.tabMain.SuspendLayout();
            this.tpBase.SuspendLayout();
            this.tpNew.SuspendLayout();
            this.tpPerimeter.SuspendLayout();
            this.tpLevels.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numCellSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gdLevels)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvLevels)).BeginInit();
            this.tpResults.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gdResults)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvResults)).BeginInit();
            this.stsMain.SuspendLayout();
            this.tscMain.BottomToolStripPanel.SuspendLayout();
            this.tscMain.ContentPanel.SuspendLayout();
            this.tscMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabMain
            // 
            this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabMain.Location = new System.Drawing.Point(0, 0);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedTabPage = this.tpBase;
            this.tabMain.Size = new System.Drawing.Size(553, 399);
            this.tabMain.TabIndex = 0;
            this.tabMain.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpBase,
            this.tpNew,
            this.tpPerimeter,
            this.tpLevels,
            this.tpResults});
            // 
            // tpBase
            // 
            this.tpBase.Controls.Add(this.cmdClearBase);
            this.tpBase.Controls.Add(this.cmdAddBaseSelected);
            this.tpBase.Controls.Add(this.ctlBaseSurfaces);
            this.tpBase.Name = "tpBase";
            this.tpBase.Size = new System.Drawing.Size(547, 373);
            this.tpBase.Text = "Base Surfaces";
            // 
            // cmdClearBase
            // 
            this.cmdClearBase.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdClearBase.Location = new System.Drawing.Point(117, 347);
            this.cmdClearBase.Name = "cmdClearBase";
            this.cmdClearBase.Size = new System.Drawing.Size(75, 23);
            this.cmdClearBase.TabIndex = 2;
            this.cmdClearBase.Text = "Clear";
            this.cmdClearBase.Click += new System.EventHandler(this.cmdClearBase_Click);
            // 
            // cmdAddBaseSelected
            // 
            this.cmdAddBaseSelected.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdAddBaseSelected.Location = new System.Drawing.Point(11, 347);
            this.cmdAddBaseSelected.Name = "cmdAddBaseSelected";
            this.cmdAddBaseSelected.Size = new System.Drawing.Size(100, 23);
            this.cmdAddBaseSelected.TabIndex = 1;
            this.cmdAddBaseSelected.Text = "Add Selected";
            this.cmdAddBaseSelected.Click += new System.EventHandler(this.cmdAddBaseSelected_Click);
            // 
            // ctlBaseSurfaces
            // 
            this.ctlBaseSurfaces.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlBaseSurfaces.Location = new System.Drawing.Point(0, 0);
            this.ctlBaseSurfaces.Name = "ctlBaseSurfaces";
            this.ctlBaseSurfaces.Manager = null;
            this.ctlBaseSurfaces.Size = new System.Drawing.Size(540, 341);
            this.ctlBaseSurfaces.TabIndex = 0;
            this.ctlBaseSurfaces.TreeLayerControl = null;
            // 
            // tpNew
            // 
            this.tpNew.Controls.Add(this.cmdClearNew);
            this.tpNew.Controls.Add(this.cmdAddNewSelected);
            this.tpNew.Controls.Add(this.ctlNewSurfaces);
            this.tpNew.Name = "tpNew";
            this.tpNew.Size = new System.Drawing.Size(547, 373);
            this.tpNew.Text = "New Surfaces";
            // 
            // cmdClearNew
            // 
            this.cmdClearNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdClearNew.Location = new System.Drawing.Point(117, 347);
            this.cmdClearNew.Name = "cmdClearNew";
            this.cmdClearNew.Size = new System.Drawing.Size(75, 23);
            this.cmdClearNew.TabIndex = 4;
            this.cmdClearNew.Text = "Clear";
            this.cmdClearNew.Click += new System.EventHandler(this.cmdClearNew_Click);
            // 
            // cmdAddNewSelected
            // 
            this.cmdAddNewSelected.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdAddNewSelected.Location = new System.Drawing.Point(11, 347);
            this.cmdAddNewSelected.Name = "cmdAddNewSelected";
            this.cmdAddNewSelected.Size = new System.Drawing.Size(100, 23);
            this.cmdAddNewSelected.TabIndex = 3;
            this.cmdAddNewSelected.Text = "Add Selected";
            this.cmdAddNewSelected.Click += new System.EventHandler(this.cmdAddNewSelected_Click);
            // 
            // ctlNewSurfaces
            // 
            this.ctlNewSurfaces.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlNewSurfaces.Location = new System.Drawing.Point(0, 1);
            this.ctlNewSurfaces.Name = "ctlNewSurfaces";
            this.ctlNewSurfaces.Manager = null;
            this.ctlNewSurfaces.Size = new System.Drawing.Size(549, 340);
            this.ctlNewSurfaces.TabIndex = 0;
            this.ctlNewSurfaces.TreeLayerControl = null;
            // 
            // tpPerimeter
            // 
            this.tpPerimeter.Controls.Add(this.cmdZoomPerimeter);
            this.tpPerimeter.Controls.Add(this.txtPerimeter);
            this.tpPerimeter.Controls.Add(this.label1);
            this.tpPerimeter.Controls.Add(this.cmdClearPerimeter);
            this.tpPerimeter.Controls.Add(this.cmdAddPerimeter);
            this.tpPerimeter.Name = "tpPerimeter";
            this.tpPerimeter.Size = new System.Drawing.Size(547, 373);
            this.tpPerimeter.Text = "Perimeter";
            // 
            // cmdZoomPerimeter
            // 
            this.cmdZoomPerimeter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdZoomPerimeter.Location = new System.Drawing.Point(201, 345);
            this.cmdZoomPerimeter.Name = "cmdZoomPerimeter";
            this.cmdZoomPerimeter.Size = new System.Drawing.Size(75, 23);
            this.cmdZoomPerimeter.TabIndex = 9;
            this.cmdZoomPerimeter.Text = "Zoom";
            this.cmdZoomPerimeter.Click += new System.EventHandler(this.cmdZoomPerimeter_Click);
            // 
            // txtPerimeter
            // 
            this.txtPerimeter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPerimeter.Location = new System.Drawing.Point(14, 26);
            this.txtPerimeter.Multiline = true;
            this.txtPerimeter.Name = "txtPerimeter";
            this.txtPerimeter.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtPerimeter.Size = new System.Drawing.Size(526, 301);
            this.txtPerimeter.TabIndex = 8;
            this.toolTip.SetToolTip(this.txtPerimeter, "Perimeter geometry. Paste WKT from clipboard, or add from selected geometry");
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(99, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "Perimeter Geometry";
            // 
            // cmdClearPerimeter
            // 
            this.cmdClearPerimeter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdClearPerimeter.Location = new System.Drawing.Point(120, 345);
            this.cmdClearPerimeter.Name = "cmdClearPerimeter";
            this.cmdClearPerimeter.Size = new System.Drawing.Size(75, 23);
            this.cmdClearPerimeter.TabIndex = 6;
            this.cmdClearPerimeter.Text = "Clear";
            this.cmdClearPerimeter.Click += new System.EventHandler(this.cmdClearPerimeter_Click);
            // 
            // cmdAddPerimeter
            // 
            this.cmdAddPerimeter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdAddPerimeter.Location = new System.Drawing.Point(14, 345);
            this.cmdAddPerimeter.Name = "cmdAddPerimeter";
            this.cmdAddPerimeter.Size = new System.Drawing.Size(100, 23);
            this.cmdAddPerimeter.TabIndex = 5;
            this.cmdAddPerimeter.Text = "Add Selected";
            this.cmdAddPerimeter.Click += new System.EventHandler(this.cmdAddPerimeter_Click);
            // 
            // tpLevels
            // 
            this.tpLevels.Controls.Add(this.cmdCutAndFill);
            this.tpLevels.Controls.Add(this.numCellSize);
            this.tpLevels.Controls.Add(this.label2);
            this.tpLevels.Controls.Add(this.cmdAutoSet);
            this.tpLevels.Controls.Add(this.cmdLevelsClear);
            this.tpLevels.Controls.Add(this.gdLevels);
            this.tpLevels.Name = "tpLevels";
            this.tpLevels.Size = new System.Drawing.Size(547, 373);
            this.tpLevels.Text = "Levels";
            // 
            // cmdCutAndFill
            // 
            this.cmdCutAndFill.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdCutAndFill.Location = new System.Drawing.Point(324, 341);
            this.cmdCutAndFill.Name = "cmdCutAndFill";
            this.cmdCutAndFill.Size = new System.Drawing.Size(84, 23);
            this.cmdCutAndFill.TabIndex = 24;
            this.cmdCutAndFill.Text = "Cut and Fill";
            this.cmdCutAndFill.Click += new System.EventHandler(this.cmdCutAndFill_Click);
            // 
            // numCellSize
            // 
            this.numCellSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.numCellSize.DecimalPlaces = 1;
            this.numCellSize.Location = new System.Drawing.Point(69, 344);
            this.numCellSize.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
            this.numCellSize.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numCellSize.Name = "numCellSize";
            this.numCellSize.Size = new System.Drawing.Size(93, 20);
            this.numCellSize.TabIndex = 23;
            this.numCellSize.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 346);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(50, 13);
            this.label2.TabIndex = 22;
            this.label2.Text = "Cell Size:";
            // 
            // cmdAutoSet
            // 
            this.cmdAutoSet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdAutoSet.Location = new System.Drawing.Point(243, 341);
            this.cmdAutoSet.Name = "cmdAutoSet";
            this.cmdAutoSet.Size = new System.Drawing.Size(75, 23);
            this.cmdAutoSet.TabIndex = 21;
            this.cmdAutoSet.Text = "Auto Set";
            this.cmdAutoSet.Click += new System.EventHandler(this.cmdAutoSet_Click);
            // 
            // cmdLevelsClear
            // 
            this.cmdLevelsClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdLevelsClear.Location = new System.Drawing.Point(177, 341);
            this.cmdLevelsClear.Name = "cmdLevelsClear";
            this.cmdLevelsClear.Size = new System.Drawing.Size(60, 23);
            this.cmdLevelsClear.TabIndex = 20;
            this.cmdLevelsClear.Text = "Clear";
            this.toolTip.SetToolTip(this.cmdLevelsClear, "Clear output log");
            this.cmdLevelsClear.Click += new System.EventHandler(this.cmdLevelsClear_Click);
            // 
            // gdLevels
            // 
            this.gdLevels.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gdLevels.Location = new System.Drawing.Point(11, 3);
            this.gdLevels.MainView = this.gvLevels;
            this.gdLevels.Name = "gdLevels";
            this.gdLevels.Size = new System.Drawing.Size(529, 327);
            this.gdLevels.TabIndex = 19;
            this.gdLevels.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvLevels});
            // 
            // gvLevels
            // 
            this.gvLevels.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcLevelIndex,
            this.gcLevelFrom,
            this.gcLevelTo,
            this.gcLevelCut,
            this.gcLevelFill});
            this.gvLevels.GridControl = this.gdLevels;
            this.gvLevels.Name = "gvLevels";
            this.gvLevels.OptionsBehavior.AllowAddRows = DefaultBoolean.True;
            this.gvLevels.OptionsBehavior.AllowDeleteRows = DefaultBoolean.True;
            this.gvLevels.OptionsCustomization.AllowColumnMoving = false;
            this.gvLevels.OptionsCustomization.AllowGroup = false;
            this.gvLevels.OptionsCustomization.AllowSort = false;
            this.gvLevels.OptionsSelection.MultiSelect = true;
            this.gvLevels.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gvLevels.OptionsView.ShowFooter = true;
            this.gvLevels.OptionsView.ShowGroupPanel = false;
            this.gvLevels.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gvLevels_FocusedRowChanged);
            this.gvLevels.FocusedColumnChanged += new DevExpress.XtraGrid.Views.Base.FocusedColumnChangedEventHandler(this.gvLevels_FocusedColumnChanged);
            this.gvLevels.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gvLevels_CellValueChanged);
            // 
            // gcLevelIndex
            // 
            this.gcLevelIndex.AppearanceHeader.Options.UseTextOptions = true;
            this.gcLevelIndex.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.gcLevelIndex.Caption = "ID";
            this.gcLevelIndex.FieldName = "Index";
            this.gcLevelIndex.Name = "gcLevelIndex";
            this.gcLevelIndex.OptionsColumn.AllowEdit = false;
            this.gcLevelIndex.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Count)});
            this.gcLevelIndex.Visible = true;
            this.gcLevelIndex.VisibleIndex = 0;
            this.gcLevelIndex.Width = 35;
            // 
            // gcLevelFrom
            // 
            this.gcLevelFrom.AppearanceHeader.Options.UseTextOptions = true;
            this.gcLevelFrom.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.gcLevelFrom.Caption = "From";
            this.gcLevelFrom.DisplayFormat.FormatString = "0.00";
            this.gcLevelFrom.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.gcLevelFrom.FieldName = "From";
            this.gcLevelFrom.Name = "gcLevelFrom";
            this.gcLevelFrom.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Min, "From", "Min:{0:n2}")});
            this.gcLevelFrom.ToolTip = "Elevation from";
            this.gcLevelFrom.Visible = true;
            this.gcLevelFrom.VisibleIndex = 1;
            this.gcLevelFrom.Width = 106;
            // 
            // gcLevelTo
            // 
            this.gcLevelTo.AppearanceHeader.Options.UseTextOptions = true;
            this.gcLevelTo.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.gcLevelTo.Caption = "To";
            this.gcLevelTo.DisplayFormat.FormatString = "0.00";
            this.gcLevelTo.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.gcLevelTo.FieldName = "To";
            this.gcLevelTo.Name = "gcLevelTo";
            this.gcLevelTo.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Max, "To", "Max:{0:n2}")});
            this.gcLevelTo.ToolTip = "Elevation to";
            this.gcLevelTo.Visible = true;
            this.gcLevelTo.VisibleIndex = 2;
            this.gcLevelTo.Width = 106;
            // 
            // gcLevelCut
            // 
            this.gcLevelCut.AppearanceHeader.Options.UseTextOptions = true;
            this.gcLevelCut.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.gcLevelCut.Caption = "Cut";
            this.gcLevelCut.DisplayFormat.FormatString = "0.00";
            this.gcLevelCut.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.gcLevelCut.FieldName = "Cut";
            this.gcLevelCut.Name = "gcLevelCut";
            this.gcLevelCut.OptionsColumn.AllowEdit = false;
            this.gcLevelCut.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "Cut", "Total:{0:n2}")});
            this.gcLevelCut.Visible = true;
            this.gcLevelCut.VisibleIndex = 3;
            this.gcLevelCut.Width = 106;
            // 
            // gcLevelFill
            // 
            this.gcLevelFill.AppearanceHeader.Options.UseTextOptions = true;
            this.gcLevelFill.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.gcLevelFill.Caption = "Fill";
            this.gcLevelFill.DisplayFormat.FormatString = "0.00";
            this.gcLevelFill.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.gcLevelFill.FieldName = "Fill";
            this.gcLevelFill.Name = "gcLevelFill";
            this.gcLevelFill.OptionsColumn.AllowEdit = false;
            this.gcLevelFill.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "Fill", "Total:{0:n2}")});
            this.gcLevelFill.Visible = true;
            this.gcLevelFill.VisibleIndex = 4;
            this.gcLevelFill.Width = 109;
            // 
            // tpResults
            // 
            this.tpResults.Controls.Add(this.cmdCreateLayer);
            this.tpResults.Controls.Add(this.gdResults);
            this.tpResults.Name = "tpResults";
            this.tpResults.Size = new System.Drawing.Size(547, 373);
            this.tpResults.Text = "Result Surfaces";
            // 
            // cmdCreateLayer
            // 
            this.cmdCreateLayer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdCreateLayer.Location = new System.Drawing.Point(11, 347);
            this.cmdCreateLayer.Name = "cmdCreateLayer";
            this.cmdCreateLayer.Size = new System.Drawing.Size(75, 23);
            this.cmdCreateLayer.TabIndex = 2;
            this.cmdCreateLayer.Text = "Create Layer";
            this.cmdCreateLayer.Click += new System.EventHandler(this.cmdCreateLayer_Click);
            // 
            // gdResults
            // 
            this.gdResults.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gdResults.Location = new System.Drawing.Point(0, 0);
            this.gdResults.MainView = this.gvResults;
            this.gdResults.Name = "gdResults";
            this.gdResults.Size = new System.Drawing.Size(540, 341);
            this.gdResults.TabIndex = 0;
            this.gdResults.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvResults});
            // 
            // gvResults
            // 
            this.gvResults.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcGeo,
            this.gcType,
            this.gcVolume,
            this.gcClosed});
            this.gvResults.GridControl = this.gdResults;
            this.gvResults.Name = "gvResults";
            this.gvResults.OptionsBehavior.Editable = false;
            this.gvResults.OptionsView.EnableAppearanceEvenRow = true;
            this.gvResults.OptionsView.EnableAppearanceOddRow = true;
            this.gvResults.OptionsView.ShowAutoFilterRow = true;
            this.gvResults.OptionsView.ShowFooter = true;
            // 
            // gcGeo
            // 
            this.gcGeo.Caption = "Geometry";
            this.gcGeo.FieldName = "Geometry";
            this.gcGeo.Name = "gcGeo";
            this.gcGeo.Visible = true;
            this.gcGeo.VisibleIndex = 0;
            // 
            // gcType
            // 
            this.gcType.Caption = "Cut/Fill";
            this.gcType.FieldName = "Type";
            this.gcType.Name = "gcType";
            this.gcType.Visible = true;
            this.gcType.VisibleIndex = 1;
            // 
            // gcVolume
            // 
            this.gcVolume.Caption = "Volume";
            this.gcVolume.DisplayFormat.FormatString = "0.000";
            this.gcVolume.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.gcVolume.FieldName = "Volume";
            this.gcVolume.Name = "gcVolume";
            this.gcVolume.Visible = true;
            this.gcVolume.VisibleIndex = 2;
            // 
            // gcClosed
            // 
            this.gcClosed.Caption = "Closed";
            this.gcClosed.FieldName = "Closed";
            this.gcClosed.Name = "gcClosed";
            this.gcClosed.Visible = true;
            this.gcClosed.VisibleIndex = 3;
            // 
            // stsMain
            // 
            this.stsMain.Dock = System.Windows.Forms.DockStyle.None;
            this.stsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.stsLabelMain});
            this.stsMain.Location = new System.Drawing.Point(0, 0);
            this.stsMain.Name = "stsMain";
            this.stsMain.Size = new System.Drawing.Size(553, 22);
            this.stsMain.TabIndex = 3;
            this.stsMain.Text = "statusStrip1";
            // 
            // stsLabelMain
            // 
            this.stsLabelMain.Name = "stsLabelMain";
            this.stsLabelMain.Size = new System.Drawing.Size(0, 17);
            // 
            // tscMain
            // 
            // 
            // tscMain.BottomToolStripPanel
            // 
            this.tscMain.BottomToolStripPanel.Controls.Add(this.stsMain);
            // 
            // tscMain.ContentPanel
            // 
            this.tscMain.ContentPanel.Controls.Add(this.tabMain);
            this.tscMain.ContentPanel.Size = new System.Drawing.Size(553, 399);
            this.tscMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tscMain.Location = new System.Drawing.Point(0, 0);
            this.tscMain.Name = "tscMain";
            this.tscMain.Size = new System.Drawing.Size(553, 446);
            this.tscMain.TabIndex = 1;
            this.tscMain.Text = "toolStripContainer1";
            // 
            // frmCutAndFill
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(553, 446);
            this.Controls.Add(this.tscMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "frmCutAndFill";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Cut and Fill";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmCutAndFill_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.tabMain)).EndInit();
            this.tabMain.ResumeLayout(false);
            this.tpBase.ResumeLayout(false);
            this.tpNew.ResumeLayout(false);
            this.tpPerimeter.ResumeLayout(false);
            this.tpPerimeter.PerformLayout();
            this.tpLevels.ResumeLayout(false);
            this.tpLevels.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numCellSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gdLevels)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvLevels)).EndInit();
            this.tpResults.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gdResults)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvResults)).EndInit();
            this.stsMain.ResumeLayout(false);
            this.stsMain.PerformLayout();
            this.tscMain.BottomToolStripPanel.ResumeLayout(false);
            this.tscMain.BottomToolStripPanel.PerformLayout();
            this.tscMain.ContentPanel.ResumeLayout(false);
            this.tscMain.ResumeLayout(false);
            this.tscMain.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
