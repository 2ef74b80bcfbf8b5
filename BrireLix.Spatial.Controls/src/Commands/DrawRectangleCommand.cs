/*
 * Draws an offset rectangle between two mouse clicks in the scene and adds it as a new geometry.
 * The first left click fixes the start point, mouse moves drag the end point, and a second left
 * click places the result; a right click during the drag cancels it. BuildGeometry turns the two
 * points and the left and right offsets into a five-corner closed line string, which DrawDynamics
 * previews and OnMouseDown converts to a polygon, a closed line or separate side lines. Every
 * option setter rebuilds the geometry and refreshes the view, so changes show at once during a
 * drag.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.VU.DynamicTrees;
using BrireLix.Spatial.Controls.Forms;
using BrireLix.Spatial.VU.Extraction;
namespace BrireLix.Spatial.Controls.Commands
{
	public class DrawRectangleCommand : DrawCommandBase
	{
		/// <summary>
		/// Outline pen for the preview, the centre line and the start marker; the Pen property can
		/// replace it.
		/// </summary>
		Pen pen = new Pen(Color.Gray, 2.0f);
		/// <summary>
		/// Half-transparent white fill, used only when DrawPolygon is on.
		/// </summary>
		Brush br = new SolidBrush(Color.FromArgb(128, Color.White));
		/// <summary>
		/// Click state: 0 means waiting for the first point, 1 means the start is fixed and the end
		/// follows the mouse.
		/// </summary>
		int   stage = 0;
		bool is3D = true;
		SPoint3D startPoint;
		SPoint3D endPoint;
		/// <summary>
		/// Cartesian length of the centre line, computed from the mouse unless FixedLength is on,
		/// in which case it is set through Length.
		/// </summary>
		double length;
		int  markerSize = 10;
		/// <summary>
		/// Current preview ring; null whenever there is nothing valid to draw or place.
		/// </summary>
		LineStringZ   geometry;
		bool fixedLength = false;
		bool drawPolygon = false;
		bool drawClosed = false;
		bool draw2Lines = false;
		bool draw3Lines = false;
		double leftOffset = 0.0;
		double rightOffset = 0.0;
		public override string Name
		{
			get { return "DrawRectangle"; }
		}

		public Pen Pen
		{
			get { return pen; }
			set { pen = value; }
		}
		public double Length
		{
			get { return length; }
			// The value is ignored unless FixedLength is on, because otherwise BuildGeometry
			// recomputes length from the mouse position.
			set
			{
				if (fixedLength)
				{
					length = value; BuildGeometry(); Refresh();
				}
			}
		}
		public bool FixedLength
		{
			get { return fixedLength; }
			set { fixedLength = value; BuildGeometry(); Refresh(); }
		}
		public bool Is3D
		{
			get { return is3D; }
			set { is3D = value; BuildGeometry(); Refresh(); }
		}
		public bool DrawPolygon
		{
			get { return drawPolygon; }
			set { drawPolygon = value; BuildGeometry(); Refresh(); }
		}
		public bool DrawClosed
		{
			get { return drawClosed; }
			set { drawClosed = value; BuildGeometry(); Refresh(); }
		}
		public bool Draw2Lines
		{
			get { return draw2Lines; }
			set { draw2Lines = value; BuildGeometry(); Refresh(); }
		}
		public bool Draw3Lines
		{
			get { return draw3Lines; }
			set { draw3Lines = value; BuildGeometry(); Refresh(); }
		}
		public double LeftOffset
		{
			get { return leftOffset; }
			set { leftOffset = value; BuildGeometry(); Refresh(); }
		}
		public double RightOffset
		{
			get { return rightOffset; }
			set { rightOffset = value; BuildGeometry(); Refresh(); }
		}
		public event EventHandler LengthChanged;
		
		/// <summary>
		/// The ring always has six vertices: 0 and 5 are the start point, 1 and 2 lie on the right
		/// side, and 3 and 4 lie on the left side. OnMouseDown relies on these indices.
		/// </summary>
		protected void BuildGeometry()
		{
			if (Manager == null || stage == 0)
			{
				geometry = null;
				return;
			}
			// In free mode the length follows the mouse and listeners are told on every rebuild,
			// even when the length has not changed.
			if (FixedLength == false)
			{
				length = (Manager.ProjectionData.PointToCartesian(endPoint) - Manager.ProjectionData.PointToCartesian(startPoint)).Length();
				LengthChanged?.Invoke(this, EventArgs.Empty);
				// Coincident points, such as right after the first click when end equals start,
				// give no geometry.
				if (length < 0.00001)
				{
					geometry = null;
					return;
				}
			}
			// The cross product with the view's Z axis gives a direction across the centre line in
			// the view plane, so the offsets are perpendicular to the line as seen on screen.
			SPoint3D difference = (endPoint - startPoint).Cross(Manager.ActiveScene.ViewZVector);
			var normal = difference.Normalize() * -1.0;
			// A centre line running along the view axis has no usable side direction, so nothing
			// is drawn.
			if (normal.Length() < 0.0001)
			{
				geometry = null;
				return;
			}
			// Measures how many cartesian units one world unit along the normal covers. Dividing
			// by it makes the offsets cartesian distances; for example, with a ratio of 2 the
			// normal shrinks to 0.5 world units, and a right offset of 3 moves 1.5 world units,
			// which is 3 cartesian units.
			double lengthRatio = (Manager.ProjectionData.PointToCartesian(startPoint + normal) - Manager.ProjectionData.PointToCartesian(startPoint)).Length();
			normal /= lengthRatio;

			// Moves endPoint along the drag direction so that its cartesian distance from the
			// start equals length. For example, with a world gap of 10, a cartesian gap of 20 and
			// a length of 5, the end lands 2.5 world units out. The next mouse move resets
			// endPoint.
			if (fixedLength)
			{
				difference = endPoint - startPoint;
				var cartesianDiff = Manager.ProjectionData.PointToCartesian(endPoint) - Manager.ProjectionData.PointToCartesian(startPoint);
				double difflen = difference.Length();
				double cartlen = cartesianDiff.Length();
				difference /= difflen;
				endPoint = startPoint + difference * length / cartlen * difflen;
			}
			geometry = new LineStringZ(new SPoint3D[]
			{
				startPoint,
				startPoint + normal*rightOffset,
				endPoint + normal*rightOffset,
				endPoint - normal*leftOffset,
				startPoint - normal*leftOffset,
				startPoint
			});
		}
		protected void SetPrompt()
		{
			if (Manager == null)
				return;
			switch (stage)
			{
				case 0: Manager.Prompt("Click on first point"); break;
				case 1: Manager.Prompt("Click on second point"); break;
			}
		}
		/// <summary>
		/// Shows the first prompt and turns on dynamic drawing so DrawDynamics is called on
		/// refresh.
		/// </summary>
		protected override void OnStartup()
		{
			if (br == null)
				br = new SolidBrush(Color.FromArgb(128, Color.White));
			SetPrompt();
			UseDynamics();
		}
		protected override void OnCleanup()
		{
			base.OnCleanup();
			br?.Dispose();
			br = null;
		}
		protected override void DrawDynamics(SpatialVUScene scene, Graphics g)
		{
			if (Manager == null)
				return;
			if (geometry == null)
				return;
			g.SmoothingMode = SmoothingMode.HighQuality;

			// The ring is projected to screen points every paint, so the preview follows view
			// changes without a rebuild.
			var pts = scene.WorldCoordsToScreenF(geometry.LineVertices);
			if (pts.Length > 1)
			{
				if (DrawPolygon)
				{
					g.FillPolygon(br, pts);
					g.DrawLines(pen, pts);
				}
				else
				{
					g.DrawLines(pen, pts);
				}
				// The centre line from start to end is drawn on top in every mode.
				g.DrawLine(pen, scene.WorldCoordsToScreenF(startPoint), scene.WorldCoordsToScreenF(endPoint));
			}
			DrawEffects(scene, g);
		}
		protected override void OnMouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				if (stage == 0)
				{
					// Start and end coincide after the first click, so BuildGeometry yields no
					// geometry until the mouse moves.
					startPoint = Manager.MouseWorldLocation();
					endPoint = startPoint;
					stage++;
					BuildGeometry();
					Refresh();
					SetPrompt();
				}
				else
				{
					// If the second click comes while no valid geometry exists, nothing is added
					// but the command still resets to the first-point stage.
					if (geometry != null)
					{
						// Only one mode applies, checked in this order: polygon, closed ring, two
						// side lines, three lines. With none of them set, nothing is added.
						if (DrawPolygon)
						{
							if (!Is3D)
							{
								// In 2D mode the Z values are dropped by Project2D before the
								// geometry is added.
								AddNewGeometry(new Polygon(new[] { geometry.Project2D() as LineString }), "Place rectangle");
							}
							else
							{
								AddNewGeometry(new PolygonZ(new[] { geometry }), "Place rectangle");
							}
						}
						else if (DrawClosed)
						{

							if (!Is3D)
							{
								AddNewGeometry(geometry.Project2D(), "Place rectangle");
							}
							else
							{
								AddNewGeometry(geometry, "Place rectangle");
							}
						}
						else if (Draw2Lines)
						{
							if (Is3D)
							{
								// Two side lines, right (vertices 1 to 2) and left (vertices 4 to
								// 3), both running from the start end toward the end point.
								AddNewGeometries
								(
									new Geometry[]
									{
									new LineStringZ
									(
										new SPoint3D[]
										{
											geometry.LineVertices[1],
											geometry.LineVertices[2],
										}
									),
									new LineStringZ
									(
										new SPoint3D[]
										{
											geometry.LineVertices[4],
											geometry.LineVertices[3],
										}
									)
									},
									"Place Rectangle"
								);
							}
							else
							{
								AddNewGeometries
								(
									new Geometry[]
									{
									new LineStringZ
									(
										new SPoint3D[]
										{
											geometry.LineVertices[1],
											geometry.LineVertices[2],
										}
									).Project2D(),
									new LineStringZ
									(
										new SPoint3D[]
										{
											geometry.LineVertices[4],
											geometry.LineVertices[3],
										}
									).Project2D()
									},
									"Place Rectangle"
								);
							}
						}
						else if (Draw3Lines)
						{
							if (Is3D)
							{
								// Like the two-line mode, but the centre line from start to end is
								// placed between the side lines.
								AddNewGeometries
								(
									new Geometry[]
									{
									new LineStringZ
									(
										new SPoint3D[]
										{
											geometry.LineVertices[1],
											geometry.LineVertices[2],
										}
									),
									new LineStringZ
									(
										new SPoint3D[]
										{
											startPoint,
											endPoint
										}
									),
									new LineStringZ
									(
										new SPoint3D[]
										{
											geometry.LineVertices[4],
											geometry.LineVertices[3],
										}
									)
									},
									"Place Rectangle"
								);
							}
							else
							{
								AddNewGeometries
								(
									new Geometry[]
									{
									new LineStringZ
									(
										new SPoint3D[]
										{
											geometry.LineVertices[1],
											geometry.LineVertices[2],
										}
									).Project2D(),
									new LineStringZ
									(
										new SPoint3D[]
										{
											startPoint,
											endPoint,
										}
									).Project2D(),
									new LineStringZ
									(
										new SPoint3D[]
										{
											geometry.LineVertices[4],
											geometry.LineVertices[3],
										}
									).Project2D()
									},
									"Place Rectangle"
								);
							}
						}
					}
					// Going back to stage 0 clears the geometry through BuildGeometry, so the next
					// click starts a new rectangle.
					stage = 0;
					SetPrompt();
					BuildGeometry();
				}
			}	
			else if (e.Button == MouseButtons.Right)
			{
				// Right click only acts while dragging. It drops the start point and lets the
				// start follow the mouse again; in stage 0 it does nothing.
				if (stage == 1)
				{
					stage = 0;
					startPoint = Manager.MouseWorldLocation();
					BuildGeometry();
					Refresh();
					SetPrompt();
				}
			}
		}

		/// <summary>
		/// Marks the fixed start point while the second point is being chosen.
		/// </summary>
		void DrawEffects(SpatialVUScene scene, Graphics g)
		{
			if (stage == 1)
			{
				DrawPointMarker(scene, g, startPoint);
			}
		}
		protected override void OnMouseMove(object sender, MouseEventArgs e)
		{
			// Before the first click only the start tracks the mouse, and BuildGeometry returns no
			// geometry in stage 0. After it, only the end moves.
			if (stage == 0)
			{
				startPoint = Manager.MouseWorldLocation();
			}
			else
			{
				endPoint = Manager.MouseWorldLocation();
			}
			BuildGeometry();
			Refresh();
		}
		/// <summary>
		/// Draws an X whose arms reach markerSize pixels from the point in each direction, so 20
		/// pixels across by default. The 2D overload below does the same.
		/// </summary>
		protected void DrawPointMarker(SpatialVUScene scene, Graphics g, SPoint3D point)
		{
			var worldCoords = scene.WorldCoordsToScreen(point);
			g.DrawLine(Pen, new Point(worldCoords.X - markerSize, worldCoords.Y - markerSize), new Point(worldCoords.X + markerSize, worldCoords.Y + markerSize));
			g.DrawLine(Pen, new Point(worldCoords.X - markerSize, worldCoords.Y + markerSize), new Point(worldCoords.X + markerSize, worldCoords.Y - markerSize));
		}
		protected void DrawPointMarker(SpatialVUScene scene, Graphics g, SPoint2D point)
		{
			var worldCoords = scene.WorldCoordsToScreen(point);
			g.DrawLine(Pen, new Point(worldCoords.X - markerSize, worldCoords.Y - markerSize), new Point(worldCoords.X + markerSize, worldCoords.Y + markerSize));
			g.DrawLine(Pen, new Point(worldCoords.X - markerSize, worldCoords.Y + markerSize), new Point(worldCoords.X + markerSize, worldCoords.Y - markerSize));
		}

	}

}
