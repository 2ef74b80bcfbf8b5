/*
 * Shows the vertices of one geometry in a grid, one row per vertex index, lets the user edit,
 * insert, delete and reorder them, and draws index labels over the map. Setting Geometry resolves
 * its vertex-editable base object and its data row, then rebinds the grid. Attaching a
 * SceneManager subscribes to its dynamic drawing and undo events. Each structural edit saves an
 * undo snapshot, changes the vertices, rebinds the grid through GetDataSource and refreshes the
 * scenes. Throughout, a grid row handle is used directly as a vertex index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using BrireLix.Spatial;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraGrid;
using BrireLix.Spatial.VU;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using System.Drawing;

namespace BrireLix.Spatial.Controls.UserControls
{
	public class ucVertexEdit : XtraUserControl
	{
		#region Properties

		private Geometry geometry;
		/// <summary>
		/// Null when no geometry is set or when its base object does not implement IVertexEditable;
		/// the drawing handler and GetDataSource check for this.
		/// </summary>
		private IVertexEditable VertexEditable;
		/// <summary>
		/// Kept so that an undo or redo can fetch the current geometry again through GetGeometry.
		/// </summary>
		private DataRow GeometryRow;

		/// <summary>
		/// These drawing objects are created with the control and released in Dispose.
		/// </summary>
		private Font mainFont = new Font("Arial", 16);
		private Font boldFont = new Font("Arial", 16, FontStyle.Bold);
		private Brush textBrush = new SolidBrush(Color.Black);
		private float labelHeight = 0;

		public Geometry Geometry
		{
			get => geometry;
			set
			{
				geometry = value;
				// A null value clears both the editable object and the row, so the grid binds an
				// empty list and the count reads 0.
				VertexEditable = geometry?.BaseObject() as IVertexEditable;
				GeometryRow = geometry?.GetData();
				var ds = GetDataSource();
				gcView.DataSource = ds;
				barCount.Caption = string.Format("Vertex Count = {0}", ds.Count);
			}
		}

		private SceneManager sceneManager;
		/// <summary>
		/// Must be set before any edit command runs, because those commands call SetUndoRow on it
		/// and read its active scene.
		/// </summary>
		public SceneManager SceneManager
		{
			get => sceneManager;
			set
			{
				// Handlers are taken off the old manager before the new one is attached, so a
				// control that is reassigned receives no duplicate events.
				if (sceneManager is not null)
				{
					sceneManager.DrawDynamics -= new SceneManager.DrawDynamicsDelegate(SceneManager_DrawDynamics);
					sceneManager.UndoStack.StateChanged -= new EventHandler(UndoStack_StateChanged);
				}
				sceneManager = value;
				if (sceneManager is not null)
				{
					sceneManager.DrawDynamics += new SceneManager.DrawDynamicsDelegate(SceneManager_DrawDynamics);
					sceneManager.UndoStack.StateChanged += new EventHandler(UndoStack_StateChanged);
				}
			}
		}

		private void UndoStack_StateChanged(object sender, EventArgs e)
		{
			// Undo or redo replaces the geometry, so the grid is rebuilt from the stored data row
			// and the focused row is put back. With no geometry set there is no row, and the grid
			// stays empty.
			var fr = gvView.FocusedRowHandle;
			this.Geometry = GeometryRow?.GetGeometry();
			gvView.FocusedRowHandle = fr;
		}

		/// <summary>
		/// Runs on each dynamic redraw of a scene in the attached manager, drawing over the map in
		/// screen coordinates.
		/// </summary>
		private void SceneManager_DrawDynamics(SpatialVUScene scene, Graphics g)
		{
			if (this.VertexEditable is null)
			{
				return;
			}

			// The label height is measured once with the bold font, as the larger of the width and
			// height of "0". After that it stays cached for every redraw.
			if (labelHeight == 0)
			{
				var size = g.MeasureString("0", boldFont);
				labelHeight = Math.Max(size.Height, size.Width);
			}

			int vertexCount = VertexEditable.EditableVertexCount;
			var focusedRow = gvView.FocusedRowHandle;
			// Both reference points start at the screen origin. Vertex 0 is therefore compared
			// with (0,0): with a label height of 20 it is drawn at (15,10) but not at (5,5).
			var prevLocation = new PointF();
			var prev0 = new PointF();
			// The check item's CheckedChanged handler refreshes the scenes, so turning labels on
			// or off shows at once.
			if (checkShowAllIndecies.Checked)
			{
				for (int i = 0; i < vertexCount; i++)
				{
					// The focused grid row is drawn in bold so that it can be found on the map.
					// This works because grid row handles match vertex indices, since sorting and
					// grouping are turned off.
					var font = i == focusedRow ? boldFont : mainFont;
					var location = scene.WorldCoordsToScreenF(VertexEditable.GetEditableVertex(i));
					// A label is drawn only if its Manhattan distance in screen pixels, both from
					// the last drawn label and from vertex 0, is greater than one label height.
					// This keeps crowded indices from overlapping, and it keeps the closing vertex
					// of a ring from writing over index 0.
					if (Math.Abs(location.X - prevLocation.X) + Math.Abs(location.Y - prevLocation.Y) > labelHeight &&
						Math.Abs(location.X - prev0.X) + Math.Abs(location.Y - prev0.Y) > labelHeight)
					{
						g.DrawString(i.ToString(), font, textBrush, location);
						prevLocation = location;
					}

					if (i == 0)
					{
						// prev0 is set after the test, so later vertices are measured against
						// vertex 0's real position.
						prev0 = location;
					}
				}
			}

		}

		/// <summary>
		/// This returns an empty list when the geometry does not support vertex editing.
		/// </summary>
		public BindingList<Vertex> GetDataSource()
		{
			var dataSource = new BindingList<Vertex>();
			if (VertexEditable is not null)
			{
				// One row is added per current vertex, and all rows share the same geometry; the
				// count is read again on each pass.
				for (int i = 0; i < VertexEditable.EditableVertexCount; i++)
				{
					dataSource.Add(new Vertex() { Geometry = geometry, Index = i });
				}
			}
			return dataSource;
		}

		/// <summary>
		/// This is a grid row bound to one vertex by index. It holds no coordinates of its own, and
		/// each getter and setter reads or writes the live geometry. A stale Index therefore points
		/// at a different vertex, which is why every structural edit rebuilds the data source.
		/// </summary>
		public class Vertex
		{
			#region Properties

			private Geometry geometry;
			private IVertexEditable VertexEditable;
			private int index;

			public Vertex() { }

			public Geometry Geometry
			{
				get => geometry;
				set
				{
					geometry = value;
					// Index is read against this geometry's vertex list as it stands at the time
					// of each get or set.
					VertexEditable = geometry.BaseObject() as IVertexEditable;
				}
			}

			public int Index
			{
				get => index;
				set => index = value;
			}

			public double X
			{
				get => VertexEditable.GetEditableVertex(index).X;
				// Each setter writes back the whole point, reading the other two axes from their
				// current values.
				set => VertexEditable.SetEditableVertex(new SPoint3D(value, Y, Z), index);
			}

			public double Y
			{
				get => VertexEditable.GetEditableVertex(index).Y;
				set => VertexEditable.SetEditableVertex(new SPoint3D(X, value, Z), index);
			}

			public double Z
			{
				get => VertexEditable.GetEditableVertex(index).Z;
				set => VertexEditable.SetEditableVertex(new SPoint3D(X, Y, value), index);
			}

			#endregion
		}
		#endregion

		#region Construction

		public ucVertexEdit()
		{
			InitializeComponent();
		}

		private void barPrintPreview_ItemClick(object sender, ItemClickEventArgs e)
		{
			gcView.ShowRibbonPrintPreview();
		}

		#endregion

		#region Event Handling

		#region Modification Event Handling

		private void barSimplify_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Multiselect is on, so several vertices can be removed at once; the handles are
			// vertex indices.
			var handles = gvView.GetSelectedRows();
			if (handles.Length == 0)
			{
				return;
			}
			var dialogResult = MessageBox.Show("Delete Points", "This might change the geometry significantly. Continue?", MessageBoxButtons.YesNoCancel);
			// Only Yes deletes; No and Cancel both leave the geometry untouched.
			if (dialogResult == DialogResult.Yes)
			{
				// The undo state is saved once before the loop, so one undo restores every deleted
				// point.
				SceneManager.SetUndoRow(UndoItem.State.Modified, geometry, "Delete Points");
				// Deletes from the highest handle down so each removal leaves the lower, still
				// pending indices in place. Ascending order would shift later rows and delete the
				// wrong points.
				foreach (var handle in handles.OrderByDescending(x => x))
				{
					VertexEditable.DeleteEditableVertex(handle);
				}

				// The grid is rebound because every index after a deleted point has moved down.
				gcView.DataSource = GetDataSource();
				barCount.Caption = string.Format("Vertex Count = {0}", VertexEditable.EditableVertexCount);
				sceneManager?.RefreshScenes();
			}
		}

		private void checkShowAllIndecies_CheckedChanged(object sender, ItemClickEventArgs e)
		{
			sceneManager?.RefreshScenes();
		}

		#endregion

		#region Grid View Events

		private void gvView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
		{
			// Redraws so the bold label moves to the newly focused vertex.
			sceneManager?.RefreshScenes();
		}

		private void barInsertPointBefore_ItemClick(object sender, ItemClickEventArgs e)
		{
			var row = gvView.FocusedRowHandle;
			// A negative handle means no data row is focused, for example when the grid is empty.
			// In that case nothing is inserted.
			if (row < 0)
			{
				return;
			}

			SPoint3D newPoint;
			if (row == 0)
			{
				if (VertexEditable.EditableVertexCount == 0)
				{
					newPoint = sceneManager.MouseWorldLocation();
				}
				else
				{
					newPoint = VertexEditable.GetEditableVertex(row);
					if (VertexEditable.EditableVertexCount > 1)
					{
						// Mirrors the second vertex through the first, so the new point continues
						// the line outward. With first (10,0,0) and second (12,0,0) the new point
						// is (8,0,0).
						newPoint = newPoint + newPoint - VertexEditable.GetEditableVertex(row + 1);
					}
					else
					{
						// With a single vertex there is no direction to follow, so the new point
						// is offset along the view's X axis by a fifth of the visible world width.
						newPoint -= sceneManager.ActiveScene.ViewXVector * sceneManager.ActiveScene.WorldWidth / 5;
					}
				}
			}
			else if (row == VertexEditable.EditableVertexCount - 1)
			{
				newPoint = VertexEditable.GetEditableVertex(row);
				if (VertexEditable.EditableVertexCount > 1)
				{
					// Inserting before the last vertex goes at the midpoint of the final segment,
					// not by extrapolation. With (0,0,0) and (4,2,0) it gives (2,1,0).
					newPoint = (newPoint + VertexEditable.GetEditableVertex(row - 1)) / 2;
				}
				else
				{
					newPoint += sceneManager.ActiveScene.ViewXVector * sceneManager.ActiveScene.WorldWidth / 5;
				}
			}
			else
			{
				// Between two inner vertices the new point is the midpoint of the segment ending
				// at the focused vertex: (0,0,0) and (2,2,0) give (1,1,0).
				newPoint = (VertexEditable.GetEditableVertex(row - 1) + VertexEditable.GetEditableVertex(row)) / 2;
			}

			// The snapshot is taken after the new point is computed but before the insert, so one
			// undo removes the inserted point.
			SceneManager.SetUndoRow(UndoItem.State.Modified, geometry, "Insert Point Before");
			VertexEditable.InsertEditableVertexBefore(newPoint, row);

			gcView.DataSource = GetDataSource();
			barCount.Caption = string.Format("Vertex Count = {0}", VertexEditable.EditableVertexCount);
			sceneManager?.RefreshScenes();
		}

		private void barInsertPointAfter_ItemClick(object sender, ItemClickEventArgs e)
		{
			var row = gvView.FocusedRowHandle;
			if (row < 0)
			{
				return;
			}

			SPoint3D newPoint;
			if (row == 0)
			{
				if (VertexEditable.EditableVertexCount == 0)
				{
					newPoint = sceneManager.MouseWorldLocation();
				}
				else
				{
					newPoint = VertexEditable.GetEditableVertex(row);
					if (VertexEditable.EditableVertexCount > 1)
					{
						// Inserting after the first vertex goes at the midpoint of the first
						// segment.
						newPoint = (newPoint + VertexEditable.GetEditableVertex(row + 1)) / 2;
					}
					else
					{
						// With a single vertex the new point goes a fifth of the visible world
						// width against the view's X axis. With a width of 100 and an X axis of
						// (1,0,0), (50,0,0) becomes (30,0,0).
						newPoint -= sceneManager.ActiveScene.ViewXVector * sceneManager.ActiveScene.WorldWidth / 5;
					}
				}
			}
			else if (row == VertexEditable.EditableVertexCount - 1)
			{
				newPoint = VertexEditable.GetEditableVertex(row);
				if (VertexEditable.EditableVertexCount > 1)
				{
					// Mirrors the second-to-last vertex through the last, extending the line past
					// the end. With (12,0,0) then (10,0,0) the new point is (8,0,0).
					newPoint = newPoint + newPoint - VertexEditable.GetEditableVertex(row - 1);
				}
				else
				{
					newPoint += sceneManager.ActiveScene.ViewXVector * sceneManager.ActiveScene.WorldWidth / 5;
				}
			}
			else
			{
				// Between inner vertices the new point is the midpoint of the segment that starts
				// at the focused vertex.
				newPoint = (VertexEditable.GetEditableVertex(row) + VertexEditable.GetEditableVertex(row + 1)) / 2;
			}

			SceneManager.SetUndoRow(UndoItem.State.Modified, geometry, "Insert Point After");
			VertexEditable.InsertEditableVertexAfter(newPoint, row);

			gcView.DataSource = GetDataSource();
			barCount.Caption = string.Format("Vertex Count = {0}", VertexEditable.EditableVertexCount);
			sceneManager?.RefreshScenes();
		}

		private void barMovePointUp_ItemClick(object sender, ItemClickEventArgs e)
		{
			var row = gvView.FocusedRowHandle;
			// The first row cannot move up, and a negative handle means that no row is focused.
			if (row <= 0)
			{
				return;
			}

			SceneManager.SetUndoRow(UndoItem.State.Modified, geometry, "Move Point Up");
			// Both points are read before either is written, so the swap does not lose a value.
			var temp = VertexEditable.GetEditableVertex(row);
			var temp2 = VertexEditable.GetEditableVertex(row - 1);
			VertexEditable.SetEditableVertex(temp2, row);
			VertexEditable.SetEditableVertex(temp, row - 1);

			// The vertex count does not change on a swap, so the status caption is left as it is.
			gcView.DataSource = GetDataSource();
			sceneManager?.RefreshScenes();

			// The focus is moved after the data source is rebound, so the selection follows the
			// vertex that was moved.
			gvView.FocusedRowHandle = row - 1;
		}

		private void barMovePointDown_ItemClick(object sender, ItemClickEventArgs e)
		{
			var row = gvView.FocusedRowHandle;
			// The last row cannot move down, because there is no vertex after it to swap with.
			if (row < 0 || row == VertexEditable.EditableVertexCount - 1)
			{
				return;
			}

			SceneManager.SetUndoRow(UndoItem.State.Modified, geometry, "Move Point Down");
			var temp = VertexEditable.GetEditableVertex(row + 1);
			var temp2 = VertexEditable.GetEditableVertex(row);
			VertexEditable.SetEditableVertex(temp2, row + 1);
			VertexEditable.SetEditableVertex(temp, row);

			gcView.DataSource = GetDataSource();
			sceneManager?.RefreshScenes();

			gvView.FocusedRowHandle = row + 1;
		}

		private void gvView_RowUpdated(object sender, RowObjectEventArgs e)
		{
			// By this point the Vertex setter has already written the committed cell to the
			// geometry, so only a redraw is needed.
			sceneManager.RefreshScenes();
		}

		private void gvView_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
		{
			// The snapshot is taken while the edited cell is validated, before its value is
			// written to the vertex, so undo restores the earlier coordinate.
			SceneManager.SetUndoRow(UndoItem.State.Modified, geometry, "Change Coord");
		}

		#endregion

		#endregion

		#region Source Code

		protected override void Dispose(bool disposing)
		{
			// Components, fonts and the brush are released only on an explicit dispose, not from a
			// finalizer.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			if (disposing)
			{
				mainFont.Dispose();
				boldFont.Dispose();
				textBrush.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Turns off sorting, grouping and column moving so that row handles stay equal to vertex
		/// indices, and turns on multiselect for deleting. The Index column is read-only, while X,
		/// Y and Z write straight to the geometry through Vertex.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucVertexEdit));
			DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
			DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
			this.gcView = new DevExpress.XtraGrid.GridControl();
			this.gvView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gcIndexFromLeft = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gcX = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gcY = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gcZ = new DevExpress.XtraGrid.Columns.GridColumn();
			this.rcMain = new DevExpress.XtraBars.Ribbon.RibbonControl();
			this.barPrintPreview = new DevExpress.XtraBars.BarButtonItem();
			this.barCount = new DevExpress.XtraBars.BarStaticItem();
			this.barSimplify = new DevExpress.XtraBars.BarButtonItem();
			this.checkShowAllIndecies = new DevExpress.XtraBars.BarCheckItem();
			this.barMovePointDown = new DevExpress.XtraBars.BarButtonItem();
			this.barInsertPointBefore = new DevExpress.XtraBars.BarButtonItem();
			this.barInsertPointAfter = new DevExpress.XtraBars.BarButtonItem();
			this.barMovePointUp = new DevExpress.XtraBars.BarButtonItem();
			this.ribbonPage1 = new DevExpress.XtraBars.Ribbon.RibbonPage();
			this.ribbonPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.ribbonPageGroup2 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.rsbMain = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
			((System.ComponentModel.ISupportInitialize)(this.gcView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gvView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rcMain)).BeginInit();
			this.SuspendLayout();
			// 
			// gcView
			// 
			this.gcView.AllowDrop = true;
			this.gcView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gcView.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(6);
			this.gcView.Location = new System.Drawing.Point(0, 244);
			this.gcView.MainView = this.gvView;
			this.gcView.Margin = new System.Windows.Forms.Padding(6);
			this.gcView.MenuManager = this.rcMain;
			this.gcView.Name = "gcView";
			this.gcView.Size = new System.Drawing.Size(1600, 856);
			this.gcView.TabIndex = 2;
			this.gcView.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvView});
			// 
			// gvView
			// 
			this.gvView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.gvView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcIndexFromLeft,
            this.gcX,
            this.gcY,
            this.gcZ});
			this.gvView.DetailHeight = 673;
			this.gvView.FixedLineWidth = 4;
			this.gvView.GridControl = this.gcView;
			this.gvView.Name = "gvView";
			this.gvView.OptionsClipboard.AllowCopy = DevExpress.Utils.DefaultBoolean.True;
			this.gvView.OptionsClipboard.AllowCsvFormat = DevExpress.Utils.DefaultBoolean.True;
			this.gvView.OptionsClipboard.AllowExcelFormat = DevExpress.Utils.DefaultBoolean.True;
			this.gvView.OptionsClipboard.AllowTxtFormat = DevExpress.Utils.DefaultBoolean.True;
			this.gvView.OptionsCustomization.AllowColumnMoving = false;
			this.gvView.OptionsCustomization.AllowGroup = false;
			this.gvView.OptionsCustomization.AllowSort = false;
			this.gvView.OptionsSelection.MultiSelect = true;
			this.gvView.OptionsView.EnableAppearanceEvenRow = true;
			this.gvView.OptionsView.EnableAppearanceOddRow = true;
			this.gvView.OptionsView.ShowGroupPanel = false;
			this.gvView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gvView_FocusedRowChanged);
			this.gvView.ValidatingEditor += new BaseContainerValidateEditorEventHandler(this.gvView_ValidatingEditor);
			this.gvView.RowUpdated += new DevExpress.XtraGrid.Views.Base.RowObjectEventHandler(this.gvView_RowUpdated);
			// 
			// gcIndexFromLeft
			// 
			this.gcIndexFromLeft.Caption = "Index";
			this.gcIndexFromLeft.FieldName = "Index";
			this.gcIndexFromLeft.MinWidth = 40;
			this.gcIndexFromLeft.Name = "gcIndexFromLeft";
			this.gcIndexFromLeft.OptionsColumn.AllowEdit = false;
			this.gcIndexFromLeft.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.gcIndexFromLeft.OptionsColumn.AllowMove = false;
			this.gcIndexFromLeft.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.gcIndexFromLeft.OptionsColumn.FixedWidth = true;
			this.gcIndexFromLeft.Visible = true;
			this.gcIndexFromLeft.VisibleIndex = 0;
			this.gcIndexFromLeft.Width = 150;
			// 
			// gcX
			// 
			this.gcX.Caption = "X";
			this.gcX.DisplayFormat.FormatString = "n3";
			this.gcX.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.gcX.FieldName = "X";
			this.gcX.MinWidth = 40;
			this.gcX.Name = "gcX";
			this.gcX.Visible = true;
			this.gcX.VisibleIndex = 1;
			this.gcX.Width = 150;
			// 
			// gcY
			// 
			this.gcY.Caption = "Y";
			this.gcY.FieldName = "Y";
			this.gcY.MinWidth = 40;
			this.gcY.Name = "gcY";
			this.gcY.Visible = true;
			this.gcY.VisibleIndex = 2;
			this.gcY.Width = 150;
			// 
			// gcZ
			// 
			this.gcZ.Caption = "Z";
			this.gcZ.FieldName = "Z";
			this.gcZ.MinWidth = 40;
			this.gcZ.Name = "gcZ";
			this.gcZ.Visible = true;
			this.gcZ.VisibleIndex = 3;
			this.gcZ.Width = 150;
			// 
			// rcMain
			// 
			this.rcMain.ExpandCollapseItem.Id = 0;
			this.rcMain.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.rcMain.ExpandCollapseItem,
            this.rcMain.SearchEditItem,
            this.barPrintPreview,
            this.barCount,
            this.barSimplify,
            this.checkShowAllIndecies,
            this.barInsertPointBefore,
            this.barInsertPointAfter,
            this.barMovePointUp,
            this.barMovePointDown});
			this.rcMain.Location = new System.Drawing.Point(0, 0);
			this.rcMain.Margin = new System.Windows.Forms.Padding(6);
			this.rcMain.MaxItemId = 26;
			this.rcMain.Name = "rcMain";
			this.rcMain.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPage1});
			this.rcMain.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonControlStyle.Office2013;
			this.rcMain.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
			this.rcMain.Size = new System.Drawing.Size(1600, 244);
			this.rcMain.StatusBar = this.rsbMain;
			this.rcMain.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Hidden;
			// 
			// barPrintPreview
			// 
			this.barPrintPreview.Caption = "Print Preview";
			this.barPrintPreview.Id = 14;
			this.barPrintPreview.ImageOptions.ImageUri.Uri = "Preview";
			this.barPrintPreview.Name = "barPrintPreview";
			this.barPrintPreview.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barPrintPreview_ItemClick);
			// 
			// barCount
			// 
			this.barCount.Caption = "Points: ";
			this.barCount.Id = 15;
			this.barCount.Name = "barCount";
			// 
			// barSimplify
			// 
			this.barSimplify.Caption = "Smooth";
			this.barSimplify.Id = 18;
			this.barSimplify.ImageOptions.ImageUri.Uri = "Tree";
			this.barSimplify.Name = "barSimplify";
			this.barSimplify.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
			this.barSimplify.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barSimplify_ItemClick);
			// 
			// checkShowAllIndecies
			// 
			this.checkShowAllIndecies.Caption = "Show Indecies";
			this.checkShowAllIndecies.CheckBoxVisibility = DevExpress.XtraBars.CheckBoxVisibility.BeforeText;
			this.checkShowAllIndecies.Id = 20;
			this.checkShowAllIndecies.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("checkShowAllIndecies.ImageOptions.SvgImage")));
			this.checkShowAllIndecies.Name = "checkShowAllIndecies";
			this.checkShowAllIndecies.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
			toolTipTitleItem1.Text = "Show Indecies";
			toolTipItem1.LeftIndent = 6;
			toolTipItem1.Text = "Show all vertex indecies.";
			superToolTip1.Items.Add(toolTipTitleItem1);
			superToolTip1.Items.Add(toolTipItem1);
			this.checkShowAllIndecies.SuperTip = superToolTip1;
			this.checkShowAllIndecies.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.checkShowAllIndecies_CheckedChanged);
			// 
			// barMovePointDown
			// 
			this.barMovePointDown.Caption = "Down";
			this.barMovePointDown.Id = 24;
			this.barMovePointDown.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barMovePointDown.ImageOptions.SvgImage")));
			this.barMovePointDown.Name = "barMovePointDown";
			this.barMovePointDown.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
			this.barMovePointDown.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barMovePointDown_ItemClick);
			// 
			// barInsertPointBefore
			// 
			this.barInsertPointBefore.Caption = "Insert Before";
			this.barInsertPointBefore.Id = 21;
			this.barInsertPointBefore.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barInsertPointBefore.ImageOptions.SvgImage")));
			this.barInsertPointBefore.Name = "barInsertPointBefore";
			this.barInsertPointBefore.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
			this.barInsertPointBefore.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barInsertPointBefore_ItemClick);
			// 
			// barInsertPointAfter
			// 
			this.barInsertPointAfter.Caption = "Insert After";
			this.barInsertPointAfter.Id = 22;
			this.barInsertPointAfter.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barInsertPointAfter.ImageOptions.SvgImage")));
			this.barInsertPointAfter.Name = "barInsertPointAfter";
			this.barInsertPointAfter.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
			this.barInsertPointAfter.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barInsertPointAfter_ItemClick);
			// 
			// barMovePointUp
			// 
			this.barMovePointUp.Caption = "Up";
			this.barMovePointUp.Id = 23;
			this.barMovePointUp.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barMovePointUp.ImageOptions.SvgImage")));
			this.barMovePointUp.Name = "barMovePointUp";
			this.barMovePointUp.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
			this.barMovePointUp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barMovePointUp_ItemClick);
			// 
			// ribbonPage1
			// 
			this.ribbonPage1.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroup1,
            this.ribbonPageGroup2});
			this.ribbonPage1.MergeOrder = 0;
			this.ribbonPage1.Name = "ribbonPage1";
			this.ribbonPage1.Text = "VertexEdit";
			// 
			// ribbonPageGroup1
			// 
			this.ribbonPageGroup1.AllowTextClipping = false;
			this.ribbonPageGroup1.CaptionButtonVisible = DevExpress.Utils.DefaultBoolean.False;
			this.ribbonPageGroup1.ItemLinks.Add(this.barInsertPointBefore);
			this.ribbonPageGroup1.ItemLinks.Add(this.barInsertPointAfter);
			this.ribbonPageGroup1.ItemLinks.Add(this.barSimplify);
			this.ribbonPageGroup1.ItemLinks.Add(this.barMovePointUp);
			this.ribbonPageGroup1.ItemLinks.Add(this.barMovePointDown);
			this.ribbonPageGroup1.ItemLinks.Add(this.checkShowAllIndecies);
			this.ribbonPageGroup1.Name = "ribbonPageGroup1";
			this.ribbonPageGroup1.Text = "VertexEdit";
			// 
			// ribbonPageGroup2
			// 
			this.ribbonPageGroup2.AllowTextClipping = false;
			this.ribbonPageGroup2.CaptionButtonVisible = DevExpress.Utils.DefaultBoolean.False;
			this.ribbonPageGroup2.ItemLinks.Add(this.barPrintPreview);
			this.ribbonPageGroup2.Name = "ribbonPageGroup2";
			this.ribbonPageGroup2.Text = "Print";
			// 
			// rsbMain
			// 
			this.rsbMain.ItemLinks.Add(this.barCount);
			this.rsbMain.Location = new System.Drawing.Point(0, 1100);
			this.rsbMain.Margin = new System.Windows.Forms.Padding(6);
			this.rsbMain.Name = "rsbMain";
			this.rsbMain.Ribbon = this.rcMain;
			this.rsbMain.Size = new System.Drawing.Size(1600, 54);
			// 
			// ucVertexEdit
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gcView);
			this.Controls.Add(this.rsbMain);
			this.Controls.Add(this.rcMain);
			this.Margin = new System.Windows.Forms.Padding(6);
			this.Name = "ucVertexEdit";
			this.Size = new System.Drawing.Size(1600, 1154);
			((System.ComponentModel.ISupportInitialize)(this.gcView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gvView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rcMain)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private System.ComponentModel.IContainer components;
		private DevExpress.XtraGrid.GridControl gcView;
		private DevExpress.XtraGrid.Views.Grid.GridView gvView;
		private DevExpress.XtraBars.Ribbon.RibbonControl rcMain;
		private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage1;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup1;
		private DevExpress.XtraBars.BarButtonItem barPrintPreview;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup2;
		private DevExpress.XtraBars.Ribbon.RibbonStatusBar rsbMain;
		private DevExpress.XtraBars.BarStaticItem barCount;
		private DevExpress.XtraBars.BarButtonItem barSimplify;
		private DevExpress.XtraGrid.Columns.GridColumn gcIndexFromLeft;
		private DevExpress.XtraGrid.Columns.GridColumn gcX;
		private DevExpress.XtraGrid.Columns.GridColumn gcY;
		private DevExpress.XtraGrid.Columns.GridColumn gcZ;
		private DevExpress.XtraBars.BarCheckItem checkShowAllIndecies;
		private DevExpress.XtraBars.BarButtonItem barInsertPointBefore;
		private DevExpress.XtraBars.BarButtonItem barInsertPointAfter;
		private DevExpress.XtraBars.BarButtonItem barMovePointUp;
		private DevExpress.XtraBars.BarButtonItem barMovePointDown;
        #endregion
    }
}
