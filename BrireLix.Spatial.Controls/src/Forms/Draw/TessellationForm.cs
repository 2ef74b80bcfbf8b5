/*
 * Fills boundary areas in a map scene with a repeating grid of shapes and adds the result as a new
 * labelled, editable layer. Boundaries come either from the scene's highlighted geometries
 * ("Select" mode) or from polygons the user draws with the scene's tracking line ("Draw" mode).
 * Drawn boundaries are stored on the selected tessellator and shown as a filled overlay through
 * the manager's DrawDynamics event. DrawTessellation builds the layer and axes on the UI thread,
 * then generates the geometries on a background task. A timer polls the tessellator's progress,
 * and all UI updates from the task are marshalled back with Invoke.
 */
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using BrireLix.Spatial.IO;
using BrireLix.Spatial.Tesselation;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.Forms.Draw
{
	public partial class TessellationForm : Form
	{
		/// <summary>
		/// Set through the Manager property so that scene event handlers are moved together with
		/// it; most handlers use it without a null check, so it must be assigned before the form is
		/// shown.
		/// </summary>
		SceneManager _Manager;
		/// <summary>
		/// Set while AddBoundary is converting a tracked line, so a second double-click during that
		/// work is ignored.
		/// </summary>
		bool busyProcessing;
		/// <summary>
		/// Layer built by the latest run; cleared when the user deletes that layer from the layer
		/// set.
		/// </summary>
		private Layer _TesselationLayer;
		/// <summary>
		/// The tessellator of the latest run; Cancel and the progress timer act on it, whatever the
		/// combo box shows now.
		/// </summary>
		private BaseTesselator _RunningTesselator;
		/// <summary>
		/// True from a Draw boundary click until the next double-click; AddBoundary ignores
		/// double-clicks while it is false.
		/// </summary>
		private bool _DrawingBoundary;
		
		public TessellationForm()
		{
			InitializeComponent();
			//get the available tessellations from the TesselatorList
			TessellatorShapeComboBox.DataSource = TesselatorList.TesselatorItems;
			TessellatorShapeComboBox.DisplayMember = "Name";
			// Setting the index fires BoundaryModeComboBox_SelectedIndexChanged, which hides the
			// boundaries panel; Manager is still null here, hence the null check in that handler.
			BoundaryModeComboBox.SelectedIndex = 0;
		}

		private void TessellationForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// A user's close only hides the form, so drawn boundaries and the manager subscriptions
			// survive until it is shown again.
			e.Cancel = e.CloseReason == CloseReason.UserClosing;
			this.Visible = false;
		}

		private void TessellationForm_VisibleChanged(object sender, EventArgs e)
		{
			// Repaints the dynamics so the boundary overlay appears or disappears with the form,
			// since DrawDynamics draws nothing while hidden.
			if (Manager != null)
				Manager.RefreshDynamics(null);
		}

        #region Scene Manager

        public SceneManager Manager
		{
			get
			{
				return _Manager;
			}
			set
			{
				// Handlers are removed from the old manager before the swap so an old scene never
				// keeps calling into this form and handlers are never attached twice.
				if (_Manager != null)
				{
                    Manager.MouseDoubleClick -= Manager_MouseDoubleClick;
                    Manager.DrawDynamics -= DrawDynamics;
					Manager.LayerSet.LayerDeleted -= LayerSet_LayerDeleted;

				}
                _Manager = value;
				if (_Manager != null)
				{
					Manager.MouseDoubleClick += Manager_MouseDoubleClick;
                    Manager.DrawDynamics += DrawDynamics;
					Manager.LayerSet.LayerDeleted += LayerSet_LayerDeleted;

				}
			}
		}

		private void LayerSet_LayerDeleted(object sender, LayerEventArgs e)
		{
			if (e.DeletedLayer == _TesselationLayer)
			{
				_TesselationLayer = null;
			}
		}

		#endregion

		#region DYNAMICS
		/// <summary>
		/// Called on each scene repaint; it fills drawn boundaries only when the form is visible,
		/// the mode is Draw, Show Boundaries is checked and the selected tessellator has at least
		/// one boundary.
		/// </summary>
		private void DrawDynamics(SpatialVUScene scene, System.Drawing.Graphics g)
		{
			if (!Visible)
				return;

			var tesselator = TessellatorShapeComboBox.SelectedItem as ITesselator;
			if (tesselator != null && BoundaryModeComboBox.SelectedIndex == 1  &&  ShowBoundariesCheckBox.Checked &&  tesselator.BoundaryGeometries.Count >0)
			{
				foreach(Geometry boundaryGeometry in tesselator.BoundaryGeometries)
				{
					// Geometries without 2D vertices are skipped, and a shape needs at least two
					// screen points before it is filled.
					if (boundaryGeometry is IVertexEnumerable2D vertexEnumerable2D)
					{
						var polyLine2d = vertexEnumerable2D.Vertices2D.ToList();
						var screenPoints2d = Manager.ActiveScene.WorldCoordsToScreen(polyLine2d);
                        if (screenPoints2d.Count() > 1)
                        {
							var end1 = screenPoints2d[0];
							var end2 = screenPoints2d[screenPoints2d.Count()-1];

                            g.FillPolygon(Manager.EditBrush, screenPoints2d);

						}
                    }
                }
			}
		}

		#endregion
		
		private void Manager_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			AddBoundary();
		}

		/// <summary>
		/// Turns the line tracked since the Draw boundary click into a closed 2D polygon and stores
		/// it on the selected tessellator, so each tessellator item keeps its own boundary list.
		/// </summary>
		private void AddBoundary()
		{
			if (!this._DrawingBoundary)
				return;

			if (this.busyProcessing)
				return;

			ITesselator tesselator = TessellatorShapeComboBox.SelectedItem as ITesselator;
			if (tesselator != null)
			{
				this.busyProcessing = true;
				//Do the adding work here.
				try
				{
					Manager.Cursor = Cursors.WaitCursor;
                    #region Boundary handling
                    // Any exception from projecting, closing or building the polygon is caught
                    // below and reported in a message box.
                    var  trackedLineString2D = DrawCommandBase.GetTrackedLineStringFromManager(Manager).Project2D() as LineString;
					trackedLineString2D.CloseInPlace();
                    // Tracking is switched off and reset so later clicks do not extend the
                    // finished boundary.
                    Manager.TrackingLineStringActive = false;
                    Manager.TrackedLineString = new LineStringZ();

                    tesselator.BoundaryGeometries.Add(new Polygon(trackedLineString2D));
                    #endregion
                    Manager.Prompt("Boundary added");
				}
				catch (Exception)
				{
					MessageBox.Show("Unable to select. Check View depth or choose a valid polygon");
					Manager.RefreshScenes();
				}
				finally
				{
					// The drawing flag is always cleared, so each Draw boundary click yields at
					// most one polygon.
					busyProcessing = false;
					_DrawingBoundary = false;
					Manager.Cursor = this.DefaultCursor;
					Manager.RefreshScenes();
				}
            }
		}
		/// <summary>
		/// The overlay depends on the selected tessellator's boundaries, so the scenes are redrawn.
		/// </summary>
		private void TessellatorShapeComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (Manager != null)
				Manager.RefreshScenes();
		}

		private void DrawTessellationButton_Click(object sender, EventArgs e)
		{
			DrawTessellation();
		}

		private void DrawTessellation()
		{
			if (Manager.LayerSet.IsReadOnly)
			{
				MessageBox.Show("Unable to draw tessellation when in readonly mode. ", "Layerset is readonly", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// Cast to BaseTesselator because Cancel and PercentageProgress are used from it; an
			// item of another type makes the button do nothing.
			var tesselator = TessellatorShapeComboBox.SelectedItem as BaseTesselator;
			if (tesselator != null)
			{
				// In Select mode the boundary list is replaced by the current highlight on every
				// run, which discards any polygons drawn for this tessellator.
				if (BoundaryModeComboBox.SelectedIndex == 0)
				{
					if (_Manager.HighlightedGeometries().Count == 0)
					{
                        MessageBox.Show("Please select the elements that form the boundaries.",  "No boundaries selected", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
					}
					tesselator.BoundaryGeometries.Clear();
					foreach(Geometry geom in _Manager.HighlightedGeometries())
					{
						tesselator.BoundaryGeometries.Add(geom);
					}
                }
				else if (BoundaryModeComboBox.SelectedIndex == 1)
				{
					if(tesselator.BoundaryGeometries.Count == 0)
					{
                        MessageBox.Show("Please add some boundaries to the selected tessellation.", "No boundaries added" , MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
					
                }
                // The axes panel, which holds the Draw Tessellation button, is disabled during the
                // run; the timer then updates the progress bar on each tick.
                AxesPanel.Enabled = false;
                ProgressPanel.Visible = true;
				tmrProgress.Enabled = true;
                // The flag is reset because a Cancel from an earlier run would otherwise stop this
                // one.
                tesselator.Cancel = false;
                _RunningTesselator = tesselator;
				// Lets the progress panel paint before the layer is set up.
				Application.DoEvents();
                // A new layer is made for every run, so earlier results stay as separate layers.
                _TesselationLayer = new Layer(Manager);
				_TesselationLayer.Description = "Tesselation";
                var dataTable = new DataTable();
                dataTable.Columns.Add("Geometry", typeof(Geometry));
				dataTable.Columns.Add("Name", typeof(string));
                dataTable.Columns.Add("ID", typeof(string));

                _TesselationLayer.AllowGraphicEditing = true;
				// Labels come from the ID column; only the centre position is required, and the
				// others are optional fallbacks.
				_TesselationLayer.TextColumn = "Row['ID']";
				_TesselationLayer.TextPlacements.BottomCenter = PositioningPriority.Low;
				_TesselationLayer.TextPlacements.BottomLeft = PositioningPriority.Low;
				_TesselationLayer.TextPlacements.BottomRight = PositioningPriority.Low;
				_TesselationLayer.TextPlacements.MiddleCenter = PositioningPriority.High;
				_TesselationLayer.TextPlacements.MiddleLeft = PositioningPriority.Low;
				_TesselationLayer.TextPlacements.MiddleRight = PositioningPriority.Low;
				_TesselationLayer.TextPlacements.TopLeft = PositioningPriority.Low;
				_TesselationLayer.TextPlacements.TopCenter = PositioningPriority.Low;
				_TesselationLayer.TextPlacements.TopRight = PositioningPriority.Low;

			
                _TesselationLayer.Data = dataTable;
				// Axes are read from the controls here on the UI thread, before the background
				// task starts.
				UpdateTessellationAxes(tesselator);

				Task.Factory.StartNew(() =>
				{
					CreateTessellation(tesselator, _TesselationLayer);
				});
			}
		}

		/// <summary>
		/// Runs on a worker thread. Exceptions are turned into a prompt, and the finally block adds
		/// the layer to the layer set even after a failure, keeping any rows already added.
		/// </summary>
		private void CreateTessellation(ITesselator tesselator, Layer  tessellationLayer)
        {
			try
			{
				var boundaryAddedItems = AddTessellationGeometries(tesselator, tessellationLayer);
				// Registers all added geometries as one undo step labelled "Tessellation".
				Manager.SetUndoRows(UndoItem.State.Added, boundaryAddedItems, "Tessellation");
				this.Invoke(new Action(() =>
				{
					Manager.Prompt("Tessellation complete");
				}));
			}
			catch
			{
				this.Invoke(new Action(() =>
				{
					Manager.Prompt("Tessellation failed");
				}));
			}
			finally
			{
				this.Invoke(new Action(() =>
				{
					AxesPanel.Enabled = true;
					ProgressPanel.Visible = false;
					tmrProgress.Enabled = false;
					Manager.LayerSet.Add(_TesselationLayer, false, true);
					Manager.RefreshScenes();
				}));
			}
		}

		/// <summary>
		/// Enumerates the tessellator's output and adds each geometry to the layer. Each geometry's
		/// Tag carries its ID string, which is moved into the ID column and cleared from the Tag.
		/// Returns the added geometries for the undo record.
		/// </summary>
		private IList<Geometry> AddTessellationGeometries(ITesselator tesselator, Layer  tessellationLayer)
		{
			List<Geometry> boundaryAddedItems = new List<Geometry>();
			int counter = 0;
			foreach (Geometry  geometry in ((BaseTesselator)tesselator).GetEnumerator())
			{
				counter++;
				var layer_id = geometry.Tag as string;
				geometry.Tag = null;
				// If AddGeometry does not return a DataRow, the ID is not stored, but the geometry
				// is still listed for undo.
				var row = _TesselationLayer.AddGeometry(geometry) as DataRow;
				if (row != null && row.Table.Columns.Contains("ID"))
					row["ID"] = layer_id;
				boundaryAddedItems.Add(geometry);
            }
			return boundaryAddedItems;
        }

        private void DrawBoundaryButton_Click(object sender, EventArgs e)
		{
			if (_DrawingBoundary)
			{
				return;
			}
			// Clears the active command so scene clicks go to the tracked line, which ends on the
			// double-click handled by AddBoundary.
			Manager.CurrentCommand = null;
			Manager.TrackingLineStringActive = true;
			Manager.TrackedLineString = new LineStringZ();
			Manager.FillTrackLineString = true;
			Manager.Prompt("Click vertices of polygon. Double click to end");
			Manager.Cursor = Cursors.Cross;
			_DrawingBoundary = true;
		}

		private void ClearBoundariesButton_Click(object sender, EventArgs e)
		{
			var tesselator = TessellatorShapeComboBox.SelectedItem as ITesselator;
			if(tesselator!=null)
			{
				// Only the selected tessellator's boundaries are cleared; other items keep theirs.
				tesselator.BoundaryGeometries.Clear();
            }
            Manager.RefreshScenes();
        }

		private void BoundaryModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The draw and clear boundary buttons are shown only in Draw mode.
			if (BoundaryModeComboBox.SelectedIndex ==0)
			{
				BoundariesPanel.Visible = false;

			}else if (BoundaryModeComboBox.SelectedIndex ==1)
			{
				BoundariesPanel.Visible=true;
			}
			if (Manager != null)
				Manager.RefreshScenes();
		}

		private void ShowBoundariesCheckBox_CheckedChanged(object sender, EventArgs e)
		{
            Manager.RefreshScenes();
        }

		private void RefreshAxesButton_Click(object sender, EventArgs e)
		{
			RefreshSceneAxes();
		}

		/// <summary>
		/// Copies the active scene's view vectors into the axis controls; a component outside a
		/// control's Minimum or Maximum makes the Value setter throw.
		/// </summary>
		private void RefreshSceneAxes()
		{
			XAxisXNumericUpDown.Value =  Convert.ToDecimal(Manager.ActiveScene.ViewXVector.X);
            XAxisYNumericUpDown.Value = Convert.ToDecimal(Manager.ActiveScene.ViewXVector.Y);
            XAxisZNumericUpDown.Value = Convert.ToDecimal(Manager.ActiveScene.ViewXVector.Z);

            YAxisXNumericUpDown.Value = Convert.ToDecimal(Manager.ActiveScene.ViewYVector.X);
            YAxisYNumericUpDown.Value = Convert.ToDecimal(Manager.ActiveScene.ViewYVector.Y);
            YAxisZNumericUpDown.Value = Convert.ToDecimal(Manager.ActiveScene.ViewYVector.Z);

            ZAxisXNumericUpDown.Value = Convert.ToDecimal(Manager.ActiveScene.ViewZVector.X);
            ZAxisYNumericUpDown.Value = Convert.ToDecimal(Manager.ActiveScene.ViewZVector.Y);
            ZAxisZNumericUpDown.Value = Convert.ToDecimal(Manager.ActiveScene.ViewZVector.Z);
        }
        /// <summary>
        /// The X and Y directions are scaled by the cell width and height, so each axis vector is
        /// one grid step. For example, a width of 100 with X axis (1,0,0) gives (100,0,0). In an
        /// unprojected scene the metre sizes are first divided by MetersPerDegree. The Z axis is
        /// used unscaled.
        /// </summary>
        private void UpdateTessellationAxes(ITesselator tessellator)
		{
            #region Get the origin, x and y vectors
            SPoint3D origin = new SPoint3D(Convert.ToDouble(OriginXNumericUpDown.Value),
										   Convert.ToDouble(OriginYNumericUpDown.Value),
										   Convert.ToDouble(OriginZNumericUpDown.Value));

            SPoint3D xVector = new SPoint3D(Convert.ToDouble(XAxisXNumericUpDown.Value),
                                            Convert.ToDouble(XAxisYNumericUpDown.Value),
                                            Convert.ToDouble(XAxisZNumericUpDown.Value));

            SPoint3D yVector = new SPoint3D(Convert.ToDouble(YAxisXNumericUpDown.Value),
                                            Convert.ToDouble(YAxisYNumericUpDown.Value),
                                            Convert.ToDouble(YAxisZNumericUpDown.Value));

			SPoint3D zVector = new SPoint3D(Convert.ToDouble(ZAxisXNumericUpDown.Value),
								Convert.ToDouble(ZAxisYNumericUpDown.Value),
								Convert.ToDouble(ZAxisZNumericUpDown.Value));

			var deltaX = Convert.ToDouble(WidthNumericUpDown.Value);
			var deltaY = Convert.ToDouble(HeightNumericUpDown.Value);

			var metersPerDegree = CoordinateTransformation.MetersPerDegree;
			if (!Manager.ProjectionData.IsProjected)
			{
                deltaX = deltaX / metersPerDegree;
                deltaY = deltaY / metersPerDegree;
            }

            #endregion

            #region Set the axes in the tessellator
            tessellator.Axes.Origin = origin;
            tessellator.Axes.XAxis = xVector * deltaX;
            tessellator.Axes.YAxis = yVector * deltaY;
            tessellator.Axes.ZAxis = zVector;
            #endregion
        }

        /// <summary>
        /// Fills the axis controls from the active scene, so Manager must be set before the form
        /// first loads.
        /// </summary>
        private void TessellationForm_Load(object sender, EventArgs e)
        {
			RefreshSceneAxes();
        }

        /// <summary>
        /// Sets the flag that DrawTessellation resets at the start of each run.
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            var tesselator = _RunningTesselator;
            if (tesselator != null)
            {
                tesselator.Cancel = true;
            }
        }

        /// <summary>
        /// Runs each timer interval during a run; ProgressBar.Value throws if PercentageProgress
        /// leaves the bar's default 0 to 100 range.
        /// </summary>
        private void tmrProgress_Tick(object sender, EventArgs e)
        {
			var tesselator = _RunningTesselator;
			if (tesselator != null)
			{
				TessellationProgressBar.Value =  tesselator.PercentageProgress();
			}
        }
    }
}
