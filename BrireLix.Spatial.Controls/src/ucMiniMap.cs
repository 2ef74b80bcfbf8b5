/*
 * Shows a small second view on the same scene engine as a main map and outlines where the main map
 * is looking. Assigning MainScene shares its engine and background colour and subscribes to its
 * view changes. Those changes only set a flag, which a half-second timer turns into one refit.
 * After every redraw of the small view, the main view's near and far corners are drawn into it as
 * a box, and a click recentres the main map.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
	public class ucMiniMap : System.Windows.Forms.UserControl
	{
		#region Local Members
		private System.ComponentModel.IContainer components;
		private SpatialVUScene svuMap;
		private BrireLix.Spatial.VU.SpatialVUScene _MainScene;
		private Timer timer = new Timer();
		private Brush fill = new SolidBrush(Color.FromArgb(128, Color.White));
		private Pen penOut = new Pen(Color.White, 3);
		private Pen penIn = new Pen(Color.Black, 1);
		/// <summary>
		/// Set by main-scene view changes and cleared by the timer once the copy succeeds.
		/// </summary>
		private bool dirty = false;
		#endregion
		#region ctor
		/// <summary>
		/// Initializes a new instance of the ucMiniMap class.
		/// </summary>
		public ucMiniMap()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			svuMap.OnDrawingComplete += new EventHandler(SVUMap_OnDrawingComplete);
			svuMap.IsMiniMap = true;
            // At 500 ms, any number of view changes within half a second end in a single
            // CopyViewOrientation call.
            timer.Interval = 500;
            timer.Tick += new EventHandler(timer_Tick);
            timer.Start();
		}
		void timer_Tick(object sender, EventArgs e)
		{
			if (dirty)
			{
				try
				{
					CopyViewOrientation();
					// Cleared only after the copy returns, so a copy that throws leaves the flag
					// set and is retried on the next tick.
					dirty = false;
				}
				catch
				{}
			}
		}
		#endregion
		#region Properties
		public SpatialVUScene MainScene
		{
			get { return _MainScene; }
			set
			{
				if (_MainScene != null)
				{
					// Detach from the previous scene first, so a reassigned mini-map leaves the
					// old engine's scene list and stops reacting to its events.
					_MainScene.Engine.SceneList.Remove(svuMap);
					_MainScene.OnViewChanged -= new BrireLix.Spatial.VU.SpatialVUScene.ViewEventDelegate(_MainScene_OnViewChanged);
					_MainScene.BackColorChanged -= new EventHandler(_MainScene_BackColorChanged);
				}
				_MainScene = value;
				if (_MainScene != null)
				{
					svuMap.Engine = _MainScene.Engine;
					_MainScene.OnViewChanged += new BrireLix.Spatial.VU.SpatialVUScene.ViewEventDelegate(_MainScene_OnViewChanged);
					_MainScene.BackColorChanged += new EventHandler(_MainScene_BackColorChanged);
					svuMap.BackColor = _MainScene.BackColor;
					// Copy at once rather than waiting for a tick, so the new view shows without
					// delay.
					CopyViewOrientation();
				}
			}
		}		
		#endregion
		#region Private Methods
		private void SVUMap_OnDrawingComplete(object sender, EventArgs e)
		{
			if (_MainScene == null)
				return;
			try
			{
				using (Graphics G = svuMap.CreateGraphics())
				{
					if (G == null)
						return;
					G.ResetClip();
					// The main scene maps its client corners to world coordinates and the mini-map
					// maps them back to its own screen; the fifth point repeats the first so
					// DrawLines closes the outline.
					Point[] Points = new Point[5];
					Points[0] = svuMap.WorldCoordsToScreen(_MainScene.ScreenCoordsToWorld(0, 0));
					Points[1] = svuMap.WorldCoordsToScreen(_MainScene.ScreenCoordsToWorld(_MainScene.ClientRectangle.Width, 0));
					Points[2] = svuMap.WorldCoordsToScreen(_MainScene.ScreenCoordsToWorld(_MainScene.ClientRectangle.Width, _MainScene.ClientRectangle.Height));
					Points[3] = svuMap.WorldCoordsToScreen(_MainScene.ScreenCoordsToWorld(0, _MainScene.ClientRectangle.Height));
					Points[4] = svuMap.WorldCoordsToScreen(_MainScene.ScreenCoordsToWorld(0, 0));
					Point[] BackPoints;
					// The same corners are shifted along the view direction by the view depth,
					// giving the far face; the loop below joins matching corners into a box.
					SPoint3D vDelt = _MainScene.ViewZVector * _MainScene.ViewDepth;
					BackPoints = new Point[5];
					BackPoints[0] = svuMap.WorldCoordsToScreen(_MainScene.ScreenCoordsToWorld(0, 0) + vDelt);
					BackPoints[1] = svuMap.WorldCoordsToScreen(_MainScene.ScreenCoordsToWorld(_MainScene.ClientRectangle.Width, 0) + vDelt);
					BackPoints[2] = svuMap.WorldCoordsToScreen(_MainScene.ScreenCoordsToWorld(_MainScene.ClientRectangle.Width, _MainScene.ClientRectangle.Height) + vDelt);
					BackPoints[3] = svuMap.WorldCoordsToScreen(_MainScene.ScreenCoordsToWorld(0, _MainScene.ClientRectangle.Height) + vDelt);
					BackPoints[4] = svuMap.WorldCoordsToScreen(_MainScene.ScreenCoordsToWorld(0, 0) + vDelt);
					
					// Each line is drawn 3 px white, then 1 px black on top, so it shows over
					// light and dark areas alike.
					G.DrawLines(penOut, BackPoints);
					G.DrawLines(penIn, BackPoints);
					G.DrawLines(penOut, Points);
					G.DrawLines(penIn, Points);
					for (int i = 0; i < 4; i++)
					{
						G.DrawLine(penOut, Points[i], BackPoints[i]);
						G.DrawLine(penIn, Points[i], BackPoints[i]);
					}
					// Integer division runs before the float conversion, e.g. X values 3 and 6
					// give 4. From the top edge's midpoint a line runs straight up to the border,
					// and the next three do the same for the bottom, right and left edges.
					PointF pt = new PointF((Points[0].X + Points[1].X) / 2, (Points[0].Y + Points[1].Y) / 2);
					G.DrawLine(penOut, pt, new PointF(pt.X, 0));
					G.DrawLine(penIn, pt, new PointF(pt.X, 0));
					
					pt = new PointF((Points[2].X + Points[3].X) / 2, (Points[2].Y + Points[3].Y) / 2);
					G.DrawLine(penOut, pt, new PointF(pt.X, svuMap.Height));
					G.DrawLine(penIn, pt, new PointF(pt.X, svuMap.Height));
					
					pt = new PointF((Points[1].X + Points[2].X) / 2, (Points[1].Y + Points[2].Y) / 2);
					G.DrawLine(penOut, pt, new PointF(svuMap.Width, pt.Y));
					G.DrawLine(penIn, pt, new PointF(svuMap.Width, pt.Y));
					
					pt = new PointF((Points[3].X + Points[4].X) / 2, (Points[3].Y + Points[4].Y) / 2);
					G.DrawLine(penOut, pt, new PointF(0, pt.Y));
					G.DrawLine(penIn, pt, new PointF(0, pt.Y));
				}
			}
			catch {}
		}
		private void _MainScene_BackColorChanged(object sender, EventArgs e)
		{
			svuMap.BackColor = _MainScene.BackColor;
		}
		private void _MainScene_OnViewChanged(BrireLix.Spatial.VU.SpatialVUScene sender)
		{
			dirty = true;
		}
		private void CopyViewOrientation()
		{
			if (_MainScene == null)
				return;
			svuMap.ViewDepth = _MainScene.ViewDepth;
			svuMap.ZoomFit();
		}
		private void svuMap_Click(object sender, EventArgs e)
		{
			if (_MainScene == null)
				return;
			// Recentres the main map on the world point under the cursor in the mini-map.
			_MainScene.Center = svuMap.MouseWorldLocation();
		}
		#endregion
		#region Designer Generated Code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				timer.Stop();
				timer.Dispose();
				MainScene = null;
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucMiniMap));
			BrireLix.Spatial.VU.SceneManager sceneManager = new BrireLix.Spatial.VU.SceneManager();
			this.svuMap = new BrireLix.Spatial.VU.SpatialVUScene();
			this.SuspendLayout();
			// 
			// svuMap
			// 
			this.svuMap.ActiveDepth = 0D;
			this.svuMap.AllowSaveState = true;
			this.svuMap.AmbientColour = System.Drawing.Color.White;
			this.svuMap.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.svuMap.ClickedMarker = null;
			this.svuMap.Cursor = System.Windows.Forms.Cursors.Cross;
			this.svuMap.DisplayCrossHair = false;
			this.svuMap.Dock = System.Windows.Forms.DockStyle.Fill;
			this.svuMap.DynamicLoadBufferFactor = 0.4D;
			this.svuMap.EnableContextMenu = true;
			this.svuMap.EnableGrid = false;
			sceneManager.ProjectionWKT = "";
			this.svuMap.Engine = sceneManager;
			this.svuMap.Fillmode = BrireLix.Spatial.ViewRenderer.FillMode.Solid;
			this.svuMap.FillTrackLineString = false;
			this.svuMap.HookedEditVertex = -1;
			this.svuMap.HookResolution = 3;
			this.svuMap.Location = new System.Drawing.Point(0, 0);
			this.svuMap.MaxAnnotations = 1000;
			this.svuMap.MaxGeometriesPerArea = 1000;
			this.svuMap.MaxImages = 100;
			this.svuMap.MaxSavedViewStates = 20;
			this.svuMap.Name = "svuMap";
			this.svuMap.NewObjectlayer = null;
			this.svuMap.RendererType = BrireLix.Spatial.ViewRenderer.RendererType.GDIPlus;
			this.svuMap.SelectedEditVertex = -1;
			this.svuMap.ShowAxes = true;
			this.svuMap.Size = new System.Drawing.Size(296, 245);
			this.svuMap.SkeletonEditing = true;
			this.svuMap.SnapResolution = 3;
			this.svuMap.TabIndex = 0;
			this.svuMap.Text = "spatialVUScene1";
			this.svuMap.UpdateLocked = false;
			this.svuMap.UseBackgroundLayerLoading = true;
			this.svuMap.UseDefaultKeystrokeHandling = true;
			this.svuMap.ViewDepth = 1000D;
			this.svuMap.ViewDistance = 0D;
			this.svuMap.ViewScale = 100D;
			this.svuMap.Click += new System.EventHandler(this.svuMap_Click);
			// 
			// ucMiniMap
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.svuMap);
			this.Name = "ucMiniMap";
			this.Size = new System.Drawing.Size(296, 245);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
