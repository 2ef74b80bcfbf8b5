/*
 * Renders one frame of a layered spatial scene and then paints interactive editing graphics over
 * it. Draw computes the view, and DrawScene walks every layer in the engine's layer set. It starts
 * loads for volatile, dynamic and auto-loading layers, then passes each loaded layer's data to the
 * table, geometry-list or grid drawer. Those drawers draw geometries through the IViewRenderer and
 * fill the shared annotation, image and chart queues, which DrawOverlays places, de-overlaps and
 * draws once every highlighted geometry has been redrawn. Attributions, legend, scale bar and logo
 * follow, EndDraw presents the frame, and edit handles, tracked geometries and markers are then
 * painted straight onto the control. The cancel flag, the queues and the edit handle list are
 * instance state reused by every paint, and the three events are kept in delegate fields updated
 * without locks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using BrireLix.Spatial.ViewRenderer;
using BrireLix.Spatial;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Scene;
using BrireLix.Spatial.Hoops;
using System.Data;
using BrireLix.Spatial.Tabular;

/// <summary>
/// Draws the layers, annotations, images, charts and overlays of a scene.
/// </summary>
internal sealed partial class SceneDrawer
{
	/// <summary>
	/// Starts with a single white, scene-relative light pointing along +Z with black ambient.
	/// Because it is scene-relative, UpdateLights re-maps it onto the current view axes and centre
	/// before every paint.
	/// </summary>
	public SceneDrawer()
	{
		this.GetLights().Add( new BrireLix.Spatial.Light() { Direction = new BrireLix.Spatial.SPoint3D( 0, 0, 1 ), Enabled = true, Ambient = System.Drawing.Color.Black, Diffuse = System.Drawing.Color.White, SceneRelative = true } );
	}

	/// <summary>
	/// Reports the flag that the drawing loops poll. DrawScene resets it to false when it starts,
	/// so a value set before a paint begins is discarded.
	/// </summary>
	public bool GetCancelled()
	{
		return cancelled;
	}

	/// <summary>
	/// Setting true during a paint stops the layer loop before its next layer and makes the
	/// geometry loops of DrawGeometryList and DrawDataLayer stop at their next check. The highlight
	/// pass, overlays, EndDraw and the completion event still run afterwards.
	/// </summary>
	public void SetCancelled( bool value )
	{
		cancelled = value;
	}

	/// <summary>
	/// Exposes the live list built by the most recent DrawScene. It holds every visible, in-scale
	/// layer that has data or a load mode, in layer-set order, plus the work layer when it is set
	/// up. The list is cleared at the start of each paint, so a reference held across paints sees
	/// its contents change.
	/// </summary>
	public System.Collections.Generic.IList<BrireLix.Spatial.VU.Layer> GetDrawLayers()
	{
		return drawLayers;
	}

	/// <summary>
	/// Returns the cached renderer snapshot. It is null after each DrawScene until
	/// GetDetachedGraphics fetches a new one from the renderer.
	/// </summary>
	public System.Drawing.Image GetSnapshot()
	{
		return snapshot;
	}

	/// <summary>
	/// Gives the caller a Graphics for drawing on a copy of the last rendered frame, leaving the
	/// cached snapshot untouched. The previous Graphics and copy are disposed first, so any
	/// Graphics returned earlier becomes unusable. Null comes back when the renderer has no
	/// snapshot, when the clone is not a Bitmap, or when a step throws before the Graphics exists,
	/// because every exception is swallowed.
	/// </summary>
	public System.Drawing.Graphics GetDetachedGraphics( BrireLix.Spatial.ViewRenderer.IViewRenderer viewRenderer )
	{
		try
		{
			if ( detachedGraphics != null )
			{
				detachedGraphics.Dispose();
				detachedGraphics = null;
			}

			if ( snapshotCopy != null )
			{
				snapshotCopy.Dispose();
				snapshotCopy = null;
			}

			// The snapshot stays cached until DrawScene discards it. Repeated calls between two
			// paints therefore clone the same frame instead of asking the renderer again.
			if ( snapshot == null )
			{
				snapshot = viewRenderer.GetSnapshot();
			}

			if ( snapshot == null )
			{
				return null;
			}

			snapshotCopy = snapshot.Clone() as System.Drawing.Image;

			if ( snapshotCopy == null )
			{
				return null;
			}

			System.Drawing.Bitmap bm = snapshotCopy as System.Drawing.Bitmap;
			if ( bm == null )
			{
				return null;
			}
			// The copy gets the snapshot's horizontal and vertical resolution, so anything drawn
			// through the Graphics scales the same way as on the original.
			bm.SetResolution( ( snapshot as System.Drawing.Bitmap ).HorizontalResolution, ( snapshot as System.Drawing.Bitmap ).VerticalResolution );

			detachedGraphics = System.Drawing.Graphics.FromImage( snapshotCopy );

			if ( detachedGraphics != null )
			{
				detachedGraphics.SmoothingMode = SmoothingMode.HighQuality;
				detachedGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
			}
		}
		catch
		{
		}

		return detachedGraphics;
	}

	/// <summary>
	/// Flushes the detachable Graphics object to the given Control.
	/// </summary>
	/// <param name="target"></param>
	public void FlushDetachedGraphics( System.Windows.Forms.Control target )
	{
		try
		{
			// Does nothing unless GetDetachedGraphics produced a Graphics since the last flush, so
			// a second flush with no new Graphics leaves the control as it is.
			if ( detachedGraphics == null )
			{
				return;
			}

			// Disposing the Graphics ends drawing on the copy before the copy is shown. The copy
			// itself is kept until the next GetDetachedGraphics disposes it.
			detachedGraphics.Dispose();
			detachedGraphics = null;

			if ( snapshotCopy != null )
			{
				// If this was called while exiting the application, 
				// avoid accessing a disposed control.
				if ( !target.IsDisposed )
				{
					// The copy is stretched to the client rectangle, so a snapshot whose size
					// differs from the control is scaled rather than cropped. Any error here is
					// swallowed by the outer catch.
					using ( Graphics g = target.CreateGraphics() )
					{
						g?.DrawImage( snapshotCopy, target.ClientRectangle );
					}
				}
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Public entry point for one paint. A null renderer makes it a no-op. Otherwise the renderer
	/// is validated and the render properties compute the view for the given pixel size before
	/// DrawScene runs, so everything drawn afterwards sees one consistent view, scale and set of
	/// bounds.
	/// </summary>
	public void Draw( int width, int height, BrireLix.Spatial.VU.Scene.SceneSettings settings, BrireLix.Spatial.ViewRenderer.IViewRenderer viewRenderer, bool useStartLoad )
	{
		if ( viewRenderer == null )
		{
			return;
		}

		viewRenderer.ValidateRenderer();

		settings.RenderProps.ComputeView( width, height, viewRenderer );


		wireframeDrawMode = settings.WireframeDrawMode;

		DrawScene( width, height, settings, viewRenderer, useStartLoad );

	}

	private bool CancelRequested()
	{
		return cancelled;
	}

	/// <summary>
	/// The paint runs in a fixed order. It resets cancel and timer, updates lights and clears the
	/// per-paint queues. It then chooses and loads layers, draws each layer's data and redraws
	/// highlighted geometries on top. Overlays and decorations follow, then the frame ends, then
	/// edit, tracking and warning graphics go onto the control. The order matters: layer drawing
	/// fills the queues that DrawOverlays consumes, and the highlight pass reads the
	/// DisplayedGeometries each layer drawer stores.
	/// </summary>
	private void DrawScene( int width, int height, BrireLix.Spatial.VU.Scene.SceneSettings settings, BrireLix.Spatial.ViewRenderer.IViewRenderer viewRenderer, bool useStartLoad )
	{
		BrireLix.Spatial.VU.Layer layer;

		// get these once per paint
		BrireLix.Spatial.VU.Scene.SceneSettings sceneSettings = settings;
		var paintViewRenderer = viewRenderer;

		this.cancelled = false;

		// The stopwatch runs from here to the end of the method, including the draw-completed
		// callbacks, and GetElapsedMilliseconds reads it.
		this.stopwatch.Reset();
		this.stopwatch.Start();

		UpdateLights( settings, paintViewRenderer );

		// The layer drawers fill these queues during this paint and DrawOverlays and DrawCharts
		// drain them. Clearing them first stops items from the previous frame being drawn again at
		// old screen positions.
		annotations.Clear();
		imageItems.Clear();
		chartItems.Clear();

		wireframeDrawMode = settings.WireframeDrawMode;

		OnDrawStarting();

		paintViewRenderer.FlipColoursSameAsBG = settings.FlipColoursSameAsBG;
		// This StartDraw pairs with the EndDraw after the logo, and everything drawn through the
		// renderer in between forms one frame.
		paintViewRenderer.StartDraw( null );
		paintViewRenderer.DepthBias = 0;


		// Figure out which layer are actually to be drawn.
		// Include those where EffectiveVisibility = true and currentExtent > MinimumScale and currentExtent <= MaximumScale
		this.drawLayers.Clear();

		// get all the layers in order and get their geometries
		object data;
		System.Collections.IList geometries;
		int layerCount = 0;

		// Every layer, visible or not, gets a fresh sequential index and has its displayed
		// geometries for this scene cleared. This keeps the highlight pass from seeing geometries
		// left over from an earlier paint of a layer that is skipped this time.
		foreach ( BrireLix.Spatial.VU.Layer layerA in sceneSettings.Engine.LayerSet.ItemsPlusDescendents )
		{
			layerA.DisplayedGeometries[ sceneSettings ] = null;

			layerA.SetIndex( layerCount );
			layerCount++;

			// A layer that auto-loads, is not dynamic, asks to fit on load, has a loader with no
			// error and has no data yet is loaded synchronously here. The view is zoomed to fit
			// the layer when that load succeeded. Headless and initializing scenes skip this step.
			// Once Data is set or the loader records an error the condition fails, so the fit
			// happens only on the first successful load.
			if ( !sceneSettings.HeadLess && !sceneSettings.IsInitializing() && layerA.AutoLoad && !layerA.DynamicLoad && layerA.FitOnAutoLoad && layerA.Loader != null && layerA.Data == null && layerA.Loader.Error == null )
			{
				layerA.SetBaseParameters();
				layerA.Load();

				if ( layerA.Loader.Error == null && layerA.Data != null )
				{
					BrireLix.Spatial.VU.Scene.Functions.ZoomFit( layerA, sceneSettings, width, height );
				}
			}

			// Scale limits are inclusive: with MinimumScale 1000 and MaximumScale 50000, view
			// scales 1000 and 50000 both pass while 999 does not. A layer with no data yet is
			// still kept when it can load itself (dynamic, auto-load or volatile), so the load
			// branches below get a chance to run.
			if ( layerA.EffectiveVisibility == true && !( sceneSettings.RenderProps.ViewScale < layerA.MinimumScale ) && !( sceneSettings.RenderProps.ViewScale > layerA.MaximumScale ) )
			{
				if ( layerA.Data != null || layerA.DynamicLoad || layerA.AutoLoad || layerA.Volatile )
				{
					BrireLix.Spatial.VU.Scene.Functions.ChangeLayerTheme( layerA, sceneSettings );

					if ( !sceneSettings.IsInitializing() )
					{
						// Each drawn layer receives a clone rather than the scene's own parameter
						// object, so afterwards neither the layer nor the scene can change the
						// other's parameter values.
						layerA.GlobalParameters = sceneSettings.Parameters.Clone();
					}

					this.drawLayers.Add( layerA );
				}
			}
		}

		// The work layer is appended after all layer-set layers, so it is drawn last and receives
		// the smallest depth bias.
		if ( sceneSettings.Engine.WorkLayerSetup )
		{
			this.drawLayers.Add( sceneSettings.Engine.WorkLayer );
		}

		// The flag is reset before the layers are drawn because DrawDataLayer only ORs layer flags
		// into it. The warning drawn after EndDraw therefore reflects this paint alone.
		sceneSettings.RenderProps.MaxValues.GeometriesPerAreaExceeded = false;

		// Attributions are collected case-insensitively, so two layers crediting the same source
		// with different capitalisation produce a single line. The first spelling seen is the one
		// kept.
		HashSet<string> attributions = new HashSet<string>( new BrireLix.Spatial.VU.CaseInsensitiveComparer() );

		// draw the layers in their original order
		for ( int layerIndex = 0; layerIndex < this.drawLayers.Count; layerIndex++ )
		{
			// Each layer gets a band of two bias values that falls with draw order. With 3 layers
			// the biases are 6, 4 and 2, and DrawDataLayer subtracts its pass number, giving 6/5,
			// 4/3 and 2/1. No two layers or passes share a value.
			paintViewRenderer.DepthBias = 2 * this.drawLayers.Count - layerIndex * 2;

			if ( this.CancelRequested() )
			{
				break;
			}

			layer = this.drawLayers[ layerIndex ];

			paintViewRenderer.DrapeSet = layer.DrapeSet;

			if ( !sceneSettings.IsInitializing() )
			{
				// During initialization no attribution is recorded and no load is started, so only
				// data already present, or summary data, is drawn.
				if ( !string.IsNullOrWhiteSpace( layer.Attribution ) && !attributions.Contains( layer.Attribution ) )
				{
					attributions.Add( layer.Attribution );
				}

				layer.SetBaseParameters();

				if ( layer.Volatile )
				{
					// A volatile layer is reloaded on every paint for the exact current view
					// bounds whenever its loader is idle. A load still running is left alone, and
					// the BusyLoading check below decides whether the layer is drawn.
					if ( !layer.Loader.Busy )
					{
						// first load for the first time or give them the accurately display bounds,

						BrireLix.Spatial.SPoint3D loadCenter = sceneSettings.RenderProps.View.Center;

						BoundingBox loadBounds = settings.RenderProps.View.Bounds;
						layer.CurrentlyCoveredBounds = loadBounds;
						layer.InitTransformation();

						// invert the bounds if it has an invertible transformation
						if ( layer.CoordinateTransformation != null )
						{
							// The loader is handed bounds in the layer's own coordinates, so the
							// view bounds are mapped back through the inverse of the layer's
							// transformation first.
							layer.CoordinateTransformation.InversTransform( ref loadBounds );
						}

						layer.SetDrawParameters( ref loadBounds, ref loadCenter );

						layer.BoundsToLoad = loadBounds;
						// Removing before adding keeps exactly one subscription per loader however
						// many paints run. Delegates built from the same instance method compare
						// equal, so the removal finds the earlier subscription.
						layer.Loader.Loaded -= new EventHandler( LayerLoader_Loaded );
						layer.Loader.Loaded += new EventHandler( LayerLoader_Loaded );

						if ( useStartLoad )
						{
							layer.StartLoad();
						}
						else
						{
							layer.Load();
						}
					}
				}
				else if ( layer.DynamicLoad )
				{
					BoundingBox currentCoveredBounds = settings.RenderProps.View.Bounds;
					// The requested area is the view bounds grown by DynamicLoadBufferFactor,
					// giving a margin around the visible region.
					BoundingBox loadBounds = currentCoveredBounds.ExpandByFactor( settings.DynamicLoadBufferFactor );

					// Dynamic reloads are triggered only for the engine's main scene or for a
					// headless scene, and never after a loader error.
					if ( layer.Loader.Error == null && ( sceneSettings.HeadLess || sceneSettings.Engine.MainScene.SceneSettings == sceneSettings ) )
					{
						currentCoveredBounds = layer.CurrentlyCoveredBounds;
						// A reload starts when the view is no longer inside the area last covered,
						// or when the layer holds at least MaxDynamicRecords records. It also
						// requires that the new buffered area differs from the current one. Any
						// running load is cancelled first.
						if ( ( !currentCoveredBounds.Contains( sceneSettings.RenderProps.View.Bounds ) || layer.RecordCount() >= layer.MaxDynamicRecords ) && loadBounds != layer.CurrentlyCoveredBounds )
						{
							layer.CancelLoad();

							BrireLix.Spatial.SPoint3D loadCenter = sceneSettings.RenderProps.View.Center;

							layer.CurrentlyCoveredBounds = loadBounds;
							Frustrum frustrum = sceneSettings.RenderProps.View.Frustrum;
							layer.InitTransformation();
							if ( layer.CoordinateTransformation != null )
							{
								layer.CoordinateTransformation.InversTransform( ref loadBounds );
								loadCenter = layer.CoordinateTransformation.InverseTransform3D( sceneSettings.RenderProps.View.Center );
								// The frustum is inverse-transformed together with the bounds and
								// centre, so all three describe the same region in layer
								// coordinates.
								frustrum.InverseTransform( layer.CoordinateTransformation );

							}
							layer.SetDrawParameters( ref loadBounds, ref loadCenter );

							layer.BoundsToLoad = loadBounds;
							layer.FrustrumToLoad = frustrum;

							layer.Loader.Loaded -= new EventHandler( LayerLoader_Loaded );
							layer.Loader.Loaded += new EventHandler( LayerLoader_Loaded );

							if ( useStartLoad )
							{
								layer.StartLoad();
							}
							else
							{
								layer.Load();
							}
						}
					}
				}
				else if ( !layer.DynamicLoad && layer.AutoLoad && layer.Data == null && layer.Loader != null && layer.Loader.Error == null && !layer.Loader.Busy )
				{
					// This is a one-shot load for a plain auto-load layer that has no data, an
					// error-free loader and no load in progress. Once Data is set this branch no
					// longer applies.
					BoundingBox loadBounds = settings.RenderProps.View.Bounds;
					BrireLix.Spatial.SPoint3D loadCenter = sceneSettings.RenderProps.View.Center;

					layer.CurrentlyCoveredBounds = loadBounds;
					layer.InitTransformation();
					if ( layer.CoordinateTransformation != null )
					{
						layer.CoordinateTransformation.InversTransform( ref loadBounds );
						loadCenter = layer.CoordinateTransformation.InverseTransform3D( sceneSettings.RenderProps.View.Center );
					}
					layer.SetDrawParameters( ref loadBounds, ref loadCenter );

					layer.Loader.Loaded -= new EventHandler( LayerLoader_Loaded );
					layer.Loader.Loaded += new EventHandler( LayerLoader_Loaded );

					if ( useStartLoad )
					{
						layer.StartLoad();
					}
					else
					{
						layer.Load();
					}
				}
			}

			// Layers that are still loading are skipped for this paint. Completion of their load
			// is forwarded through the layer-loaded event by LayerLoader_Loaded.
			if ( !layer.BusyLoading() )
			{
				paintViewRenderer.Transparency = layer.Transparency;
				data = layer.Data;

				// While the scene initializes, a layer's summary data is drawn instead of its full
				// data whenever the layer has some.
				if ( sceneSettings.IsInitializing() && layer.SummaryData != null )
				{
					data = layer.SummaryData;
				}

				if ( data != null )
				{
					// Dispatch is by the runtime type of the data. DataTable and DataView (or
					// subclasses) and IRowSet go to DrawDataLayer, any other IList to
					// DrawGeometryList, and GridZ to DrawGridLayer. The IList test comes before
					// GridZ and IRowSet, so an object that is both goes down the geometry-list
					// path. Any other type throws SpatialVUException naming the layer key, which
					// ends the paint before EndDraw.
					if ( data.GetType().IsSubclassOf( typeof( System.Data.DataTable ) ) || data.GetType() == typeof( System.Data.DataTable ) )
					{
						this.DrawDataLayer( layer, width, height, sceneSettings, paintViewRenderer );

					}
					else if ( data.GetType().IsSubclassOf( typeof( System.Data.DataView ) ) || data.GetType() == typeof( System.Data.DataView ) )
					{
						this.DrawDataLayer( layer, width, height, sceneSettings, paintViewRenderer );
					}
					else if ( ( geometries = data as IList ) != null )
					{
						this.DrawGeometryList( layer, geometries, width, height, sceneSettings, paintViewRenderer );
					}
					else
					{
						BrireLix.Spatial.GridZ grid = data as BrireLix.Spatial.GridZ;
						if ( grid != null )
						{
							this.DrawGridLayer( layer, grid, sceneSettings, paintViewRenderer, width, height );
						}
						else if ( data is IRowSet )
						{
							DrawDataLayer( layer, width, height, sceneSettings, paintViewRenderer );
						}
						else
						{
							throw new SpatialVUException( string.Format( Resources.SIDGRE_1346_HOW_TO_RENDER_THE_DATA_OF_LAYER, layer.Key ) );
						}
					}
				}

				// Transparency is reset after each layer so the next layer, the highlight pass and
				// the overlays start opaque.
				paintViewRenderer.Transparency = 0;
			}
		}

		// Highlighted geometries are redrawn after every layer has been drawn, so they appear
		// above all layer content. The source is each layer's DisplayedGeometries as stored by its
		// drawer during this paint. An entry is null when DrawDataLayer discarded it as out of
		// view.
		for ( int i = 0; i < this.drawLayers.Count; i++ )
		{
			layer = this.drawLayers[ i ];
			IList<BrireLix.Spatial.Geometry> layerGeometries = layer.DisplayedGeometries[ sceneSettings ];
			if ( layerGeometries == null )
			{
				continue;
			}

			int geometriesToDrawCount = layerGeometries.Count;

			if ( geometriesToDrawCount == 0 )
			{
				continue;
			}

			int highlightedCount = 0;

			for ( int geometryIndex = 0; geometryIndex < layerGeometries.Count; geometryIndex++ )
			{
				BrireLix.Spatial.Geometry shp = layerGeometries[ geometryIndex ];

				if ( shp == null || !shp.Highlighted )
				{
					continue;
				}

				// The selected render attributes are set once, at the layer's first highlighted
				// geometry, and stay in force for the rest of that layer's highlighted geometries.
				if ( highlightedCount == 0 )
				{
					BrireLix.Spatial.RenderAttributes renderAttrib = layer.SelectedRenderAttributes;
					paintViewRenderer.RenderAttributes = renderAttrib;
				}
				highlightedCount++;
				// With FillSelected the geometry is drawn through the renderer with the selected
				// attributes; the layer drawers skip such geometries in their own passes.
				// Otherwise the geometry was already drawn normally and is handed to
				// DrawHighlighted.
				if ( layer.FillSelected )
				{
					paintViewRenderer.Draw( shp );
				}
				else
				{
					this.DrawHighlighted( paintViewRenderer, shp );
				}

			}
		}

		// From here on everything is annotation-level drawing, stacked in this order: overlays,
		// attributions, legend, scale bar and logo.
		paintViewRenderer.StartAnnotation();

		// draw markers
		DrawOverlays( sceneSettings, paintViewRenderer, width, height );


		// The returned value is the height of the attribution block, plus the scale bar when
		// visible, plus a 10-pixel gap. It is used to lift the logo clear of them.
		float bottomMargin = DrawAttributions( attributions, sceneSettings, paintViewRenderer, width, height );
		if ( sceneSettings.Legend.Visible )
		{
			sceneSettings.Legend.PrintAreaSize = new System.Drawing.Size( width, height );
			sceneSettings.Legend.Draw( paintViewRenderer );
		}

		if ( sceneSettings.ScaleBar.Visible )
		{
			sceneSettings.ScaleBar.PrintAreaSize = new System.Drawing.Size( width, height );
			sceneSettings.ScaleBar.Draw( paintViewRenderer );
		}

		if ( sceneSettings.Engine.LayerSet.ClientLogo != null )
		{
			System.Drawing.Image logo = sceneSettings.Engine.LayerSet.ClientLogo;
			// The logo's pixel size is its image size scaled by UPIX over its own resolution. It
			// sits 16 pixels in from the right edge and 16 pixels above the attribution block.
			// Example: a 100-pixel-wide logo at 96 dpi with UPIX 192 becomes 200 pixels wide, so
			// on an 800-wide view its left edge is at 800 - 200 - 16 = 584.
			paintViewRenderer.DrawImageUnscaled( logo, width - ( int )( logo.Width * ( sceneSettings.RenderProps.UPIX / logo.HorizontalResolution ) ) - 16, height - ( int )( logo.Height * ( sceneSettings.RenderProps.UPIY / logo.VerticalResolution ) ) - 16 - ( int )bottomMargin );
		}

		// The cached snapshot belongs to the previous frame, so it is dropped here and the next
		// GetDetachedGraphics fetches the new one from the renderer.
		if ( snapshot != null )
		{
			snapshot.Dispose();
		}

		snapshot = null;

		// With a non-empty clip rectangle and a renderer that supports partial drawing, only that
		// rectangle is presented. This matches the RedrawBounds the layer drawers used.
		if ( !sceneSettings.RenderProps.ClipRectangle.IsEmpty && paintViewRenderer.SupportsPartialDraw )
		{
			paintViewRenderer.EndDraw( sceneSettings.RenderProps.ClipRectangle );
		}
		else
		{
			paintViewRenderer.EndDraw();
		}

		// draw the markers and edit geometry in the destination window
		if ( sceneSettings.Markers.Count > 0 || sceneSettings.Engine.EditGeometry != null || sceneSettings.Engine.TrackingLineStringActive || sceneSettings.Engine.TrackingGeometryActive )
		{
			// Markers, edit geometry and tracked geometry are painted with GDI directly on the
			// control after the frame is presented, so they are not part of the renderer's frame.
			// The edit skeleton is drawn only in skeleton-editing mode, while edit handles are
			// drawn whenever an edit geometry exists.
			Graphics graph = sceneSettings.RenderProps.Control.CreateGraphics();
			try
			{

				DrawTrackedGeometries( graph, sceneSettings );

				if ( sceneSettings.Engine.EditGeometry != null && graph != null )
				{
					if ( sceneSettings.Engine.SkeletonEditing )
					{
						DrawEditGeometry( sceneSettings.Engine.EditGeometry, graph, sceneSettings );
					}
					DrawEditHandles( graph, sceneSettings, width, height );

				}

				// Markers are relocated with the same Graphics, after the tracked and edit
				// graphics have been drawn.
				foreach ( BrireLix.Spatial.VU.Marker marker in sceneSettings.Markers )
				{
					marker.Relocate( graph );
				}

			}
			finally
			{
				if ( graph != null )
				{
					graph.Dispose();
				}
			}
		}

		// When any data layer hit the per-area geometry limit, two red, half-transparent messages
		// are centred horizontally. The first starts at mid-height and the second sits directly
		// below it, offset by the first line's measured height.
		if ( sceneSettings.RenderProps.MaxValues.GeometriesPerAreaExceeded )
		{
			Graphics g = sceneSettings.RenderProps.Control.CreateGraphics();
			try
			{
				string text = Resources.SIDGRE_1126_THE_NUMBER_OF_GEOMETRIES_TO;
				Font fnt = new System.Drawing.Font( Resources.SIDGRE_2265_TAHOMA, 24, FontStyle.Bold );
				System.Drawing.SolidBrush brush = new SolidBrush( Color.FromArgb( 128, Color.Red ) );
				var size0 = g.MeasureString( text, fnt );

				g.DrawString( text, fnt, brush, ( width - size0.Width )/2, height/2 );
				fnt.Dispose();
				brush.Dispose();

				text = Resources.SIDGRE_1127_THE_MAXIMUM_SETTING_FOR_THE;
				fnt = new System.Drawing.Font( Resources.SIDGRE_2265_TAHOMA, 12, FontStyle.Regular );
				brush = new SolidBrush( Color.FromArgb( 128, Color.Red ) );
				var size1 = g.MeasureString( text, fnt );

				g.DrawString( text, fnt, brush, ( width - size1.Width )/2, height/2+size0.Height );
				fnt.Dispose();
				brush.Dispose();
			}
			finally
			{
				if ( g != null )
				{
					g.Dispose();
				}
			}
		}

		// Completion callbacks run before the stopwatch stops, so their time is included in
		// GetElapsedMilliseconds.
		OnDrawCompleted();

		this.stopwatch.Stop();
	}

	/// <summary>
	/// Forwards loader completion as the layer-loaded event, with the loader as sender.
	/// </summary>
	private void LayerLoader_Loaded( object sender, EventArgs e )
	{
		this.OnLayerLoaded( sender );
	}

	/// <summary>
	/// Widens the grid range so that it includes the given point.
	/// </summary>
	private void UpdateGridRange( ref double minX, ref double maxX, ref double minY, ref double maxY, double a01, double a02, double b01, double b02, ref BrireLix.Spatial.SPoint3D pt, BrireLix.Spatial.VU.Scene.SceneSettings sceneSettings )
	{
		// scalar product to find new X and Y  in View Coordinated
		double x;
		double y;

		// find base points x and y
		BrireLix.Spatial.SPoint3D baseVector = sceneSettings.RenderProps.Axes.X;
		// x and y are the offset's components along the view's screen X and Y axes; DrawGrid
		// passes offsets measured from the grid origin.
		x = pt.Dot( baseVector );

		baseVector = sceneSettings.RenderProps.Axes.Y;
		y = pt.Dot( baseVector );
		// scalar product to calculate new x,y Coordinates from the old based on the original

		// find and store Min and Max
		var position = a01 * x + b01 * y;
		// The coefficients are the inverse grid matrix, so this converts view-axis components into
		// grid units. Example: with a01 = b02 = 0.1 and a02 = b01 = 0, an offset with x = 250 and
		// y = 40 becomes grid (25, 4), and the ranges widen to include it.
		minX = Math.Min( minX, position );
		maxX = Math.Max( maxX, position );
		// ditto for Y 
		position = a02 * x + b02 * y;
		minY = Math.Min( minY, position );
		maxY = Math.Max( maxY, position );

	}

	/// <summary>
	/// Method to add a numbered grid to the ground reference object.
	/// </summary>
	/// <param name="graphics"></param>
	private void DrawGrid( BrireLix.Spatial.VU.Scene.SceneSettings sceneSettings, IViewRenderer graphics, int viewWidth, int viewHeight )
	{
		// Draws only when a display grid exists and the grid is enabled. The grid is labelled in
		// its own units. The four view corners are converted to grid coordinates to find the
		// integer range of lines crossing the view, then each line is drawn and labelled where it
		// meets the view's edges.
		if ( sceneSettings.DisplayGrid == null || !sceneSettings.EnableGrid )
		{
			return;
		}

		System.Drawing.PointF tickLoc;
		System.Drawing.PointF txtLoc;
		System.Drawing.PointF txtSize;

		// World base vector i,j
		BrireLix.Spatial.SPoint3D i = sceneSettings.RenderProps.Axes.X;
		BrireLix.Spatial.SPoint3D j;

		double a11;
		double a12;
		double a21;
		double a22;

		double det;
		double minX;
		double maxX;
		double minY;
		double maxY;
		double a;
		double b;
		double c;
		double d;
		double flr;
		double flt;

		BrireLix.Spatial.SPoint3D firstPt;
		BrireLix.Spatial.SPoint3D secondPt;

		// for loop vars
		double chk;
		double dub;
		int z;

		// for labels
		string valueString;

		// compute the vectors representing the grid vectors
		BrireLix.Spatial.SPoint3D xAxis;

		// Without fixed orientation the grid axes turn with the view. The view's screen axes are
		// scaled to the configured axis lengths, so grid lines stay parallel to the screen edges
		// while keeping their spacing.
		if ( !sceneSettings.DisplayGrid.FixedOrientation )
		{
			BrireLix.Spatial.SPoint3D viewXAxis = sceneSettings.RenderProps.Axes.X;
			BrireLix.Spatial.SPoint3D gridXAxis = sceneSettings.DisplayGrid.XAxis.V;
			xAxis = viewXAxis * gridXAxis.Length();
		}
		else
		{
			xAxis = sceneSettings.DisplayGrid.XAxis.V;
		}

		BrireLix.Spatial.SPoint3D yAxis;

		if ( !sceneSettings.DisplayGrid.FixedOrientation )
		{
			BrireLix.Spatial.SPoint3D viewYAxis = sceneSettings.RenderProps.Axes.Y;
			BrireLix.Spatial.SPoint3D gridYAxis = sceneSettings.DisplayGrid.YAxis.V;
			yAxis = viewYAxis * gridYAxis.Length();
		}
		else
		{
			yAxis = sceneSettings.DisplayGrid.YAxis.V;
		}


		// compute the dot products that form the base of the transformation matrix
		a11 = xAxis.Dot( i );
		// a11, a21, a12 and a22 are the grid axes' components along the view's X and Y axes. Their
		// matrix maps grid units to view-axis offsets.
		a21 = yAxis.Dot( i );
		j = sceneSettings.RenderProps.Axes.Y;
		a12 = xAxis.Dot( j );
		a22 = yAxis.Dot( j );

		// compute the determinant to produce the inverted transform matrix
		det = ( a11 * a22 ) - ( a21 * a12 );

		// bail out if this matrix is nearly singular
		if ( System.Math.Abs( det ) < 0.001 )
		{
			// A near-zero determinant means the two grid axes project onto nearly the same
			// direction, or to almost nothing, in this view, so the inverse would be huge and no
			// grid is drawn.
			return;
		}

		// Initialize values the range used for the for loop on max and min.
		minX = double.MaxValue;
		maxX = double.MinValue;
		minY = double.MaxValue;
		maxY = double.MinValue;

		// Compute al the inverse matrix values relative to the origin in viewCoordinates
		a = a22 / det;
		// These are the entries of the inverse matrix. With a11 = a22 = 10 and a12 = a21 = 0, det
		// = 100, a = d = 0.1 and b = c = 0.
		b = -a21 / det;
		c = -a12 / det;
		d = a11 / det;

		double wv;
		double wh;

		// wh and wv receive the view's extent in world units for the given pixel size.
		BrireLix.Spatial.ViewRenderer.RenderPropertyFunctions.GetViewWorldSize( out wh, out wv, viewWidth, viewHeight, sceneSettings.RenderProps );

		// The origin is the configured base when FixedBase is set. Otherwise it is the view corner
		// at minus half the world width along i and minus half the height along j, so an unfixed
		// grid counts from that corner.
		BrireLix.Spatial.SPoint3D worldOrigin = sceneSettings.DisplayGrid.FixedBase ? sceneSettings.DisplayGrid.Base
			: sceneSettings.RenderProps.View.Center - i * wh / 2 - j * wv / 2;

		// Compute MaxX, MaxY, MinX, and MinY based on the 4 corners of the world window and the box example of finding max and min for boxes.
		BrireLix.Spatial.SPoint3D pt = sceneSettings.RenderProps.View.Center - worldOrigin - i * wh / 2 - j * wv / 2;

		// The four corners are expressed relative to the grid origin before conversion. With an
		// unfixed base the first corner is the origin itself and maps to (0, 0).
		this.UpdateGridRange( ref minX, ref maxX, ref minY, ref maxY, a, c, b, d, ref pt, sceneSettings );
		pt = sceneSettings.RenderProps.View.Center - worldOrigin - i * wh / 2 + j * wv / 2;
		this.UpdateGridRange( ref minX, ref maxX, ref minY, ref maxY, a, c, b, d, ref pt, sceneSettings );
		pt = sceneSettings.RenderProps.View.Center - worldOrigin + i * wh / 2 - j * wv / 2;
		this.UpdateGridRange( ref minX, ref maxX, ref minY, ref maxY, a, c, b, d, ref pt, sceneSettings );
		pt = sceneSettings.RenderProps.View.Center - worldOrigin + i * wh / 2 + j * wv / 2;
		this.UpdateGridRange( ref minX, ref maxX, ref minY, ref maxY, a, c, b, d, ref pt, sceneSettings );

		// Set values for the for loop with maxX, MinX, MaxY and MinY.
		minX = Math.Floor( minX );
		// Rounding outward puts the first and last lines at or beyond the view edges, so the view
		// is fully covered; for example, a range of 2.3 to 7.6 becomes 2 to 8.
		maxX = Math.Ceiling( maxX );
		minY = Math.Floor( minY );
		maxY = Math.Ceiling( maxY );

		double increment = 1;
		// The range and the step, which starts at one grid unit, are passed by reference so the
		// helper can adjust both before the loops run.
		BrireLix.Spatial.VU.Scene.Functions.GetDecimalRange( ref minX, ref maxX, ref minY, ref maxY, ref increment );

		chk = minX;

		// Draws one vertical line per x value, spanning the y range, labelled where it meets the
		// top edge (screen y 0) and the bottom edge (screen y viewHeight).
		while ( chk <= maxX )
		{
			BrireLix.Spatial.SPoint3D grdPoint = worldOrigin + xAxis * chk;

			// Vertical lines
			firstPt = grdPoint + yAxis * minY;
			secondPt = grdPoint + yAxis * maxY;

			System.Drawing.PointF t1 = sceneSettings.RenderProps.WorldCoordsToScreenF( firstPt );
			System.Drawing.PointF t2 = sceneSettings.RenderProps.WorldCoordsToScreenF( secondPt );

			graphics.DrawLine( sceneSettings.DisplayGrid.YAxis.Pen, t1, t2 );

			// Annotate the grid with x values, passed to it a string represention of the value and the x,y screen points where drawing is to begin
			valueString = chk.ToString( sceneSettings.DisplayGrid.YAxis.TextFormat );
			// Left part
			flr = -t1.Y / ( t2.Y - t1.Y );
			// flr is the fraction along the line at which screen y is 0, and flt is the x there.
			// Example: t1 = (100, -50) and t2 = (120, 350) give flr = 50 / 400 = 0.125 and flt =
			// 102.5.
			flt = t1.X + flr * ( t2.X - t1.X );
			tickLoc = new System.Drawing.PointF( ( float )flt, sceneSettings.DisplayGrid.YAxis.Font.Height );

			// The end points are ordered top to bottom. txtSize then serves as the label's x axis
			// along the line, and txtLoc, its perpendicular, as the label's y axis, so labels run
			// in a consistent direction.
			if ( t1.Y > t2.Y )
			{
				System.Drawing.PointF tt = t1;
				t1 = t2;
				t2 = tt;
			}
			txtSize = new System.Drawing.PointF( t2.X - t1.X, t2.Y - t1.Y );
			txtLoc = new System.Drawing.PointF( -txtSize.Y, txtSize.X );

			graphics.DrawString(
				valueString,
				sceneSettings.DisplayGrid.YAxis.Font,
				sceneSettings.DisplayGrid.YAxis.TextColour,
				0,
				0,
				System.Drawing.Color.Transparent,
				System.Drawing.Color.Transparent,
				tickLoc,
				txtSize,
				txtLoc,
				0,
				System.Drawing.Color.Empty );

			// Right part other side of X axis.
			flr = ( viewHeight - t1.Y ) / ( t2.Y - t1.Y );
			// The crossing is computed the same way for the bottom edge. The label is raised by
			// its measured width so that, running along the line, it ends inside the view.
			flt = t1.X + flr * ( t2.X - t1.X );
			System.Drawing.SizeF tsize = graphics.MeasureString( valueString, sceneSettings.DisplayGrid.YAxis.Font );
			tickLoc = new System.Drawing.PointF( ( float )flt, viewHeight - tsize.Width );
			graphics.DrawString(
				valueString,
				sceneSettings.DisplayGrid.YAxis.Font,
				sceneSettings.DisplayGrid.YAxis.TextColour,
				0,
				0,
				System.Drawing.Color.Transparent,
				System.Drawing.Color.Transparent,
				tickLoc,
				txtSize,
				txtLoc,
				0,
				System.Drawing.Color.Empty );
			chk += increment;
		}

		dub = minY;
		// Horizontal lines mirror the vertical ones: one per y value across the x range. Each is
		// labelled at the left edge, 4 pixels in, and at the right edge, pulled left by the label
		// width.
		while ( dub <= maxY )
		{

			BrireLix.Spatial.SPoint3D grdPoint = worldOrigin + yAxis * dub;

			// Horizontal lines
			firstPt = grdPoint + xAxis * minX;
			secondPt = grdPoint + xAxis * maxX;

			System.Drawing.PointF t1 = sceneSettings.RenderProps.WorldCoordsToScreenF( firstPt );
			System.Drawing.PointF t2 = sceneSettings.RenderProps.WorldCoordsToScreenF( secondPt );

			graphics.DrawLine( sceneSettings.DisplayGrid.XAxis.Pen, t1, t2 );

			// Annotate the grid with y values, passed to it a string represention of the value and the x,y screen points where drawing is to begin
			valueString = dub.ToString( sceneSettings.DisplayGrid.XAxis.TextFormat );

			// Left part
			flr = -t1.X / (t2.X - t1.X);
			flt = t1.Y + flr * (t2.Y - t1.Y);
			tickLoc = new System.Drawing.PointF( 4, ( float )flt - sceneSettings.DisplayGrid.XAxis.Font.Height );
			if ( t1.X > t2.X )
			{
				System.Drawing.PointF tt = t1;
				t1 = t2;
				t2 = tt;
			}
			txtSize = new System.Drawing.PointF( t2.X - t1.X, t2.Y - t1.Y );
			txtLoc = new System.Drawing.PointF( -txtSize.Y, txtSize.X );

			graphics.DrawString(
				valueString,
				sceneSettings.DisplayGrid.XAxis.Font,
				sceneSettings.DisplayGrid.XAxis.TextColour,
				0,
				0,
				System.Drawing.Color.Transparent,
				System.Drawing.Color.Transparent,
				tickLoc,
				txtSize,
				txtLoc,
				0,
				System.Drawing.Color.Empty );

			// Right part other side of Y axis.
			flr = ( viewWidth - t1.X ) / ( t2.X - t1.X );
			flt = t1.Y + flr * ( t2.Y - t1.Y );
			System.Drawing.SizeF tsize = graphics.MeasureString( valueString, sceneSettings.DisplayGrid.XAxis.Font );
			tickLoc = new System.Drawing.PointF( viewWidth - tsize.Width, ( float )flt - sceneSettings.DisplayGrid.XAxis.Font.Height );
			graphics.DrawString(
				valueString,
				sceneSettings.DisplayGrid.XAxis.Font,
				sceneSettings.DisplayGrid.XAxis.TextColour,
				0,
				0,
				System.Drawing.Color.Transparent,
				System.Drawing.Color.Transparent,
				tickLoc,
				txtSize,
				txtLoc,
				0,
				System.Drawing.Color.Empty );
			dub += increment;
		}

		// draw all the subinterval markers
		if ( increment == 1 && sceneSettings.DisplayGrid.XSubIntervals > 1 && sceneSettings.DisplayGrid.YSubIntervals > 1 )
		{
			// Sub-interval markers are drawn only when the step stayed at one unit and both
			// sub-interval counts exceed 1. Each cell gets (XSubIntervals - 1) × (YSubIntervals -
			// 1) markers at the inner sub-grid points. For example, counts of 4 and 2 give 3
			// markers per cell, at fractions 0.25, 0.5 and 0.75 across and 0.5 up.
			int xSubDivisions = sceneSettings.DisplayGrid.XSubIntervals;
			int ySubDivisions = sceneSettings.DisplayGrid.YSubIntervals;

			BrireLix.Spatial.SPoint3D parentOrigin = worldOrigin;
			BrireLix.Spatial.SPoint3D childXaxis = xAxis;
			BrireLix.Spatial.SPoint3D childYaxis = yAxis;

			double incrementX = increment / xSubDivisions;
			double incrementY = increment / ySubDivisions;
			int markerLength = sceneSettings.DisplayGrid.SubIntervalSize;

			for ( double x = minX; x < maxX; x += increment )
			{
				for ( double y = minY; y < maxY; y += increment )
				{
					BrireLix.Spatial.SPoint3D parent = parentOrigin + childXaxis * x + childYaxis * y;

					for ( chk = 1; chk < xSubDivisions; chk++ )
					{
						BrireLix.Spatial.SPoint3D childPt = parent + childXaxis * ( chk * incrementX );

						for ( z = 1; z < ySubDivisions; z++ )
						{
							BrireLix.Spatial.SPoint3D grdPoint = childPt + childYaxis * ( z * incrementY );
							// Each marker is two diagonal strokes through this screen point,
							// reaching SubIntervalSize pixels along each screen axis, drawn with
							// the x-axis pen.
							System.Drawing.PointF markerLoc = sceneSettings.RenderProps.WorldCoordsToScreenF( grdPoint );

							// draw plus signs
							graphics.DrawLine( sceneSettings.DisplayGrid.XAxis.Pen,
								new System.Drawing.PointF( markerLoc.X - markerLength, markerLoc.Y + markerLength ),
								new System.Drawing.PointF( markerLoc.X + markerLength, markerLoc.Y - markerLength ) );
							graphics.DrawLine( sceneSettings.DisplayGrid.XAxis.Pen,
								new System.Drawing.PointF( markerLoc.X - markerLength, markerLoc.Y - markerLength ),
								new System.Drawing.PointF( markerLoc.X + markerLength, markerLoc.Y + markerLength ) );
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns at once when there is nothing to overlay. Otherwise draws, in stacking order,
	/// images, cross hair, grid, charts, the placed annotations and finally the axis gizmo.
	/// </summary>
	private void DrawOverlays( BrireLix.Spatial.VU.Scene.SceneSettings sceneSettings, IViewRenderer viewRenderer, int width, int height )
	{

		if ( this.imageItems.Count == 0 && this.annotations.Count == 0 && sceneSettings.Markers.Count == 0 && !( sceneSettings.EnableGrid && sceneSettings.DisplayGrid != null ) && this.chartItems.Count == 0 && !sceneSettings.DisplayCrossHair && !sceneSettings.ShowAxes )
		{
			return;
		}

		this.DrawImages( sceneSettings, viewRenderer );

		// draw cross hair if wanted
		this.DrawCrossHair( sceneSettings, viewRenderer, width, height );

		// draw the grid if wanted
		this.DrawGrid( sceneSettings, viewRenderer, width, height );

		// draw all the charts
		this.DrawCharts( viewRenderer );

		// Before placement, each annotation's text is measured with its layer font. Every
		// participating layer's unique-label set is cleared so duplicate suppression starts afresh
		// this paint.
		if ( annotations.Count > 0 )
		{
			foreach ( AnnotationItem note in this.annotations )
			{
				if ( note.GetLayer() != null && note.GetText() != null )
				{
					note.GetLayer().GetUniqueLabels().Clear();
					note.SetTextSize( viewRenderer.MeasureString( note.GetText(), note.GetLayer().Font ) );
				}
			}

			// Sorting fixes placement priority: items earlier in the sort order claim space first,
			// and later ones that would overlap them are dropped.
			this.annotations.Sort();

			// A 32 by 32 bucket index over the drawing area keeps overlap checks local. Each
			// candidate is compared only with placed items whose bounds touch its own.
			BrireLix.Spatial.VU.RectangleIndexer<AnnotationItem> spatialIndexX = new BrireLix.Spatial.VU.RectangleIndexer<AnnotationItem>( new System.Drawing.RectangleF( sceneSettings.RenderProps.DrawingOriginX, sceneSettings.RenderProps.DrawingOriginY, width, height ), 32, 32 );

			int count = 0;
			TextPlacementItem tpt = new TextPlacementItem();

			foreach ( AnnotationItem note in this.annotations )
			{
				count++;
				// The cap counts every item reached, including ones skipped for empty text or
				// duplicate labels, so fewer than MaxValues.Annotations items may be drawn.
				if ( count > sceneSettings.RenderProps.MaxValues.Annotations )
				{
					break;
				}

				// Items without a layer or text go into the index as they are, with no placement
				// search. They reserve their bounds so later labels avoid them, but the final draw
				// loop skips them.
				if ( note.GetLayer() == null || note.GetText() == null )
				{
					spatialIndexX.Add( note );
					continue;
				}

				if ( note.GetText() == string.Empty )
				{
					continue;
				}

				// With UniqueTextLabels, only the first occurrence of a text in that layer is
				// tried. Later identical texts are skipped even when the first found no space,
				// because it is recorded before placement.
				if ( note.GetLayer().UniqueTextLabels )
				{
					if ( note.GetLayer().GetUniqueLabels().ContainsKey( note.GetText() ) )
					{
						continue;
					}
					else
					{
						note.GetLayer().GetUniqueLabels().Add( note.GetText(), note.GetText() );
					}
				}

				// The layer's TextPlacements are tried in sorted order, and the first placement
				// that fits wins. Fitting means lying inside the view when that is required and
				// overlapping nothing already placed. An item with no fitting placement is not
				// drawn.
				System.Collections.Generic.List<TextPlacementItem> tpts = tpt.CreateItems( note.GetLayer().TextPlacements );
				tpts.Sort();
				System.Collections.Generic.IEnumerable<AnnotationItem> existingAnnotations;
				System.Drawing.PointF textOrigin;
				foreach ( TextPlacementItem textPlacement in tpts )
				{
					if ( note.GetPath() == null || note.GetPath().GetPoints().Count == 0 )
					{
						note.ResetAxes();

						float shiftX = 0;
						float shiftY = 0;

						switch ( textPlacement.GetHorizontal() )
						{
							case BrireLix.Spatial.HorizontalPlacement.Left:
								shiftX = -note.GetLeftShift();
								break;
							case BrireLix.Spatial.HorizontalPlacement.Right:
								shiftX = note.GetRightShift();
								break;
						}

						switch ( textPlacement.GetVertical() )
						{
							case BrireLix.Spatial.VerticalPlacement.Top:
								shiftY = -note.GetTopShift();
								break;
							case BrireLix.Spatial.VerticalPlacement.Bottom:
								shiftY = note.GetBottomShift();
								break;
						}

						// The point-anchored origin is the anchor moved by the offset for the
						// chosen side, then back by the placement's factors times the text axes.
						// Example: anchor (200, 100) with Right and Middle placement, a right
						// shift of 6, factors 0 and 0.5, x axis (40, 0) and y axis (0, 12) gives
						// origin (206, 94).
						note.SetOrigin( new System.Drawing.PointF( note.GetAnchor().X + shiftX - textPlacement.GetXFactor() * note.GetXAxis().X - textPlacement.GetYFactor() * note.GetYAxis().X, note.GetAnchor().Y + shiftY - textPlacement.GetXFactor() * note.GetXAxis().Y - textPlacement.GetYFactor() * note.GetYAxis().Y ) );
					}
					else
					{


						// For path-following text, the path supplies a start point and a
						// direction. The direction times the text width becomes the label's x
						// axis, and its perpendicular (-y, x) times the text height becomes the
						// label's y axis.
						System.Drawing.PointF headDrawPoint = new System.Drawing.PointF( 0, 0 );
						System.Drawing.PointF textDelta = new System.Drawing.PointF( 0, 0 );
						textOrigin = new System.Drawing.PointF();

						switch ( textPlacement.GetHorizontal() )
						{
							case BrireLix.Spatial.HorizontalPlacement.Left:
								note.GetPath().PlaceLeft( note.GetTextSize().Width, out textOrigin, out headDrawPoint );
								break;
							case BrireLix.Spatial.HorizontalPlacement.Right:
								note.GetPath().PlaceRight( note.GetTextSize().Width, out textOrigin, out headDrawPoint );
								break;
							case BrireLix.Spatial.HorizontalPlacement.Center:
								note.GetPath().PlaceCenter( note.GetTextSize().Width, out textOrigin, out headDrawPoint );
								break;
						}

						textDelta.Y = headDrawPoint.X * note.GetTextSize().Height;
						textDelta.X = -headDrawPoint.Y * note.GetTextSize().Height;

						headDrawPoint.X = headDrawPoint.X * note.GetTextSize().Width;
						headDrawPoint.Y = headDrawPoint.Y * note.GetTextSize().Width;

						// The origin is then set by side. Left starts at the path's first point,
						// Right backs off the text length from the last point, and Center shifts
						// the path-supplied start back by the x factor along the text. All three
						// shift by the y factor across the text.
						switch ( textPlacement.GetHorizontal() )
						{
							case BrireLix.Spatial.HorizontalPlacement.Left:
								textOrigin = note.GetPath().GetPoints()[ 0 ];
								textOrigin.X = textOrigin.X - textPlacement.GetYFactor() * textDelta.X;
								textOrigin.Y = textOrigin.Y - textPlacement.GetYFactor() * textDelta.Y;
								break;
							case BrireLix.Spatial.HorizontalPlacement.Right:
								textOrigin = note.GetPath().GetPoints()[ note.GetPath().GetPoints().Count - 1 ];
								textOrigin.X = textOrigin.X - headDrawPoint.X;
								textOrigin.Y = textOrigin.Y - headDrawPoint.Y;
								textOrigin.X = textOrigin.X - textPlacement.GetYFactor() * textDelta.X;
								textOrigin.Y = textOrigin.Y - textPlacement.GetYFactor() * textDelta.Y;
								break;
							case BrireLix.Spatial.HorizontalPlacement.Center:
								textOrigin.X = textOrigin.X - textPlacement.GetXFactor() * headDrawPoint.X - textPlacement.GetYFactor() * textDelta.X;
								textOrigin.Y = textOrigin.Y - textPlacement.GetXFactor() * headDrawPoint.Y - textPlacement.GetYFactor() * textDelta.Y;
								break;
						}

						note.SetOrigin( textOrigin );
						note.SetXAxis( headDrawPoint );
						note.SetYAxis( textDelta );
						note.UpdatePlacement();
					}

					existingAnnotations = spatialIndexX.TouchingBounds( note.Bounds() );

					// Unless DrawAnnotationOnbounds is set, a placement whose bounds are not
					// wholly inside the world rectangle is rejected and the next placement is
					// tried.
					if ( !sceneSettings.DrawAnnotationOnbounds )
					{
						// ensure the text lies within bounds.
						if ( !sceneSettings.RenderProps.GetWorldRectangleF().Contains( note.Bounds() ) )
						{
							continue;
						}
					}

					bool foundOverlap = false;

					foreach ( AnnotationItem existing in existingAnnotations )
					{
						if ( note.Overlaps( existing ) )
						{
							foundOverlap = true;
							break;
						}
					}

					if ( !foundOverlap )
					{
						spatialIndexX.Add( note );
						break;
					}
				}
			}

			// Only items that hold a layer and text are drawn. Each uses its layer's font,
			// colours, border, padding and halo, and the axes chosen during placement.
			foreach ( AnnotationItem note in spatialIndexX.Items )
			{
				if ( note.GetLayer() != null && note.GetText() != null )
				{
					viewRenderer.DrawString( note.GetText(), note.GetLayer().Font, note.GetLayer().FontColour, note.GetLayer().TextBorderWidth, note.GetLayer().TextPadding, note.GetLayer().TextBorderColor, note.GetBackColour(), note.GetPosition(), note.GetXAxis(), note.GetYAxis(), note.GetLayer().TextHaloWidth, note.GetLayer().TextHaloColour );
				}
			}
		}

		if ( sceneSettings.ShowAxes )
		{
			this.DrawAxes( sceneSettings, viewRenderer, width, height );
		}
	}

	private void DrawAxes( BrireLix.Spatial.VU.Scene.SceneSettings sceneSettings, IViewRenderer viewRenderer, int viewWidth, int viewHeight )
	{
		// Draws an X/Y/Z gizmo 12 mm in from the left and bottom of the drawing area, each arrow 5
		// mm long before projection. Millimetres are scaled by UPIX or UPIY over 25.4, so with
		// UPIX 96, 12 mm becomes about 45 pixels.
		float ToPixelsX( int millimetres ) => ( float )( millimetres * sceneSettings.RenderProps.UPIX / 25.4f );
		float ToPixelsY( int millimetres ) => ( float )( millimetres * sceneSettings.RenderProps.UPIY / 25.4f );

		double ArrowLength = 5.0; // arrow length in millimetres

		Font fnt = tahoma8;

		System.Drawing.PointF origin = new System.Drawing.PointF( sceneSettings.RenderProps.DrawingOriginX + ToPixelsX( 12 ), ( sceneSettings.RenderProps.DrawingOriginY + viewHeight - ToPixelsY( 12 ) ) );

		SPoint3D arrow = new SPoint3D( ArrowLength, 0, 0 );
		DrawAxisArrow( sceneSettings, viewRenderer, fnt, origin, arrow, redPen, Resources.SIDGRE_1270_X );

		arrow = new SPoint3D( 0, ArrowLength, 0 );
		DrawAxisArrow( sceneSettings, viewRenderer, fnt, origin, arrow, greenPen, Resources.SIDGRE_1271_Y );

		arrow = new SPoint3D( 0, 0, ArrowLength );
		DrawAxisArrow( sceneSettings, viewRenderer, fnt, origin, arrow, bluePen, Resources.SIDGRE_1272_Z );
	}

	/// <summary>
	/// Draws the layer attributions in the lower right corner of the view
	/// and returns the height taken by them and the scale bar.
	/// </summary>
	private float DrawAttributions( System.Collections.Generic.HashSet<string> attributions, BrireLix.Spatial.VU.Scene.SceneSettings sceneSettings, IViewRenderer viewRenderer, int viewWidth, int viewHeight )
	{
		// Lines are stacked 2 pixels apart and right-aligned as a block to the widest line, with a
		// 10-pixel margin. Example: two 12-pixel lines and a 20-pixel scale bar give blockHeight
		// 12 + 2 + 12 + 2 + 20 = 48. The block's top is then 58 pixels above the bottom edge, and
		// 58 is returned.
		float textShim = 2;

		Font textFont = tahoma8;

		float bottomMargin = 0;
		float blockHeight = 0;

		foreach ( string attribution in attributions )
		{
			SizeF iSize = viewRenderer.MeasureString( attribution, textFont );
			// Here bottomMargin holds the widest attribution's width, which is used to right-align
			// the block.
			bottomMargin = ( float )Math.Max( iSize.Width, bottomMargin );
			blockHeight += iSize.Height + textShim;
		}

		if ( sceneSettings.ScaleBar.Visible )
		{
			blockHeight += sceneSettings.ScaleBar.ScaleBarHeight( viewRenderer );
		}

		// With no attributions nothing is drawn, but the scale bar height plus the gap is still
		// returned, so the logo clears the scale bar either way.
		if ( attributions.Count == 0 )
		{
			return blockHeight + 10;
		}

		PointF iPt = new System.Drawing.PointF( sceneSettings.RenderProps.DrawingOriginX + viewWidth - bottomMargin - 10, sceneSettings.RenderProps.DrawingOriginY + viewHeight - blockHeight - 10 );

		foreach ( string attribution in attributions )
		{
			viewRenderer.DrawString( attribution, textFont, Color.Gray, 0, ( int )( textShim / 2 ), Color.Transparent, Color.Transparent, iPt, 1, Color.White );
			SizeF iSize = viewRenderer.MeasureString( attribution, textFont );
			iPt.Y += iSize.Height + textShim;
		}

		return blockHeight + 10;
	}

	/// <summary>
	/// Draws one axis arrow with its label, starting at the given origin.
	/// </summary>
	private void DrawAxisArrow( BrireLix.Spatial.VU.Scene.SceneSettings sceneSettings, IViewRenderer viewRenderer, Font font, System.Drawing.PointF origin, BrireLix.Spatial.SPoint3D arrow, Pen pen, string appendage )
	{
		float ToPixelsX( double millimetres ) => ( float )( millimetres * sceneSettings.RenderProps.UPIX / 25.4f );
		float ToPixelsY( double millimetres ) => ( float )( millimetres * sceneSettings.RenderProps.UPIY / 25.4f );

		// The arrow is projected onto the view's screen axes; y is negated because screen y grows
		// downward. Example: arrow (5, 0, 0), with view X along world X and UPIX 96, gives x2 ≈
		// 18.9 and y2 = 0.
		float x2 = ToPixelsX( arrow.Dot( sceneSettings.RenderProps.Axes.X ) );
		float y2 = -ToPixelsY( arrow.Dot( sceneSettings.RenderProps.Axes.Y ) );

		// The shared pen's width is set to 0.3 mm in pixels on every call, so it follows the
		// current resolution.
		pen.Width = ToPixelsX( 0.3f );

		PointF iPt = new System.Drawing.PointF( origin.X + x2, origin.Y + y2 );

		viewRenderer.DrawLine( pen, origin, iPt );

		System.Drawing.SizeF stringSize = viewRenderer.MeasureString( appendage, font );

		float tmp = ( stringSize.Height + stringSize.Width ) / 2;
		float magnitude = ( float )Math.Sqrt( x2 * x2 + y2 * y2 );
		// The label is centred on the tip and pushed outward along the arrow by half its width
		// plus height. A 7 by 13 label has tmp = 10, so on the arrow above it moves to tip.x - 3.5
		// + 10, tip.y - 6.5. An arrow pointing straight at the viewer has zero length, and its
		// label stays at the origin without the push.
		if ( magnitude > 0 )
		{
			iPt.Y -= ( stringSize.Height / 2 ) - ( ( y2 / magnitude ) * tmp );
			iPt.X -= ( stringSize.Width / 2 ) - ( ( x2 / magnitude ) * tmp );
		}
		viewRenderer.DrawString( appendage, font, pen.Color, 0, 0, Color.Black, Color.Transparent, iPt, 0, Color.Empty );
	}

	/// <summary>
	/// Charts are sorted by their own ordering. Each is rendered by its layer's chart provider into
	/// its precomputed pixel rectangle, with its data row.
	/// </summary>
	private void DrawCharts( BrireLix.Spatial.ViewRenderer.IViewRenderer v )
	{
		this.chartItems.Sort();

		foreach ( BrireLix.Spatial.VU.ChartItem ci in this.chartItems )
		{
			ci.Layer.ChartProvider.Render( v, ci.Location, ci.DataRow );
		}
	}

	private void DrawCrossHair( BrireLix.Spatial.VU.Scene.SceneSettings sceneSettings, IViewRenderer viewRenderer, int width, int height )
	{
		if ( !sceneSettings.DisplayCrossHair )
		{
			return;
		}

		int radiusX;
		int radiusY;


		double vw;
		double vh;
		// The cross hair is two lines through the view centre along world X and Y, clipped to the
		// view rectangle, plus a circle at the centre sized in millimetres.
		BrireLix.Spatial.ViewRenderer.RenderPropertyFunctions.GetViewWorldSize( out vw, out vh, width, height, sceneSettings.RenderProps );
		var center = sceneSettings.RenderProps.View.Center;
		var i = sceneSettings.RenderProps.Axes.X;
		var j = sceneSettings.RenderProps.Axes.Y;
		var left = center - i * ( vw / 2 );
		var right = center + i * ( vw / 2 );
		var top = center + j * ( vh / 2 );
		var bottom = center - j * ( vh / 2 );

		// distance along the direction from the center to the view edge through the given point
		double EdgeDistance( SPoint3D direction, SPoint3D edgeNormal, SPoint3D edgePoint )
		{
			// Returns the distance t along the direction at which centre + direction * t reaches
			// the edge line through edgePoint with the given normal. Returns 0 when the direction
			// runs parallel to that edge.
			double denominator = direction.Dot( edgeNormal );
			if ( Math.Abs( denominator ) > BrireLix.Spatial.Parameters.TheParameters.TOLERANCE2D )
			{
				return ( edgePoint - center ).Dot( edgeNormal ) / denominator;
			}

			return 0;
		}

		// end points of a line through the center clipped to the view
		(SPoint3D, SPoint3D) GetLinePoints( SPoint3D direction )
		{
			// For a line through the centre, the four edge distances come in pairs ±a and ±b.
			// Sorted as -b, -a, a, b, the middle two belong to the nearer edges and bound the
			// visible segment. A direction parallel to i gives -vw/2, 0, 0, vw/2 because both j
			// edges are parallel to it, and those zeros trigger the fallback to the outer pair.
			List<double> distances = new List<double>( new double[] { EdgeDistance( direction, i, left ), EdgeDistance( direction, i, right ), EdgeDistance( direction, j, bottom ), EdgeDistance( direction, j, top ) } );
			distances.Sort();
			double first = distances[ 1 ];
			double second = distances[ 2 ];
			if ( first == 0 || second == 0 )
			{
				first = distances[ 0 ];
				second = distances[ 3 ];
			}

			return (center + direction * first, center + direction * second);
		}

		// horizontal line
		var horLinePt = GetLinePoints( SPoint3D.XAxis );
		var horPt0 = horLinePt.Item1;
		var horPt1 = horLinePt.Item2;

		// vertical line
		var vertLinePt = GetLinePoints( SPoint3D.YAxis );
		var vertPt0 = vertLinePt.Item1;
		var vertPt1 = vertLinePt.Item2;

		System.Drawing.PointF intr = sceneSettings.RenderProps.WorldCoordsToScreenF( horPt0 );
		System.Drawing.PointF intr1 = sceneSettings.RenderProps.WorldCoordsToScreenF( horPt1 );
		System.Drawing.PointF intr2 = sceneSettings.RenderProps.WorldCoordsToScreenF( vertPt0 );
		System.Drawing.PointF intr3 = sceneSettings.RenderProps.WorldCoordsToScreenF( vertPt1 );

		// Uses the same millimetre scaling as ToPixelsX: with UPIX 96 and a 5 mm setting, radiusX
		// = (int)18.9 = 18. The value is used as the circle's full bounding size, and the corner
		// is shifted back by half of it to centre the circle.
		radiusX = ( int )( sceneSettings.RenderProps.UPIX / 2.54 / 10 * sceneSettings.CrossHairRadiusmm );
		radiusY = ( int )( sceneSettings.RenderProps.UPIY / 2.54 / 10 * sceneSettings.CrossHairRadiusmm );

		System.Drawing.Point Centeri = sceneSettings.RenderProps.WorldCoordsToScreen( center );

		Centeri.X -= radiusX / 2;
		Centeri.Y -= radiusY / 2;

		viewRenderer.DrawLine( sceneSettings.CrossHairPen, intr, intr1 );
		viewRenderer.DrawLine( sceneSettings.CrossHairPen, intr2, intr3 );
		// A size below one pixel on either axis skips the circle. DrawPie sweeps 359 degrees
		// starting from 0.
		if ( radiusX > 0 && radiusY > 0 )
		{
			viewRenderer.DrawPie( sceneSettings.CrossHairPen, new System.Drawing.Rectangle( Centeri, new System.Drawing.Size( radiusX, radiusY ) ), 0, 359 );
		}
	}

	private void DrawImages( BrireLix.Spatial.VU.Scene.SceneSettings sceneSettings, BrireLix.Spatial.ViewRenderer.IViewRenderer viewRenderer )
	{
		// Set up attributes.
		float sx;
		float sy;
		// The first pass anchors each image according to its layer's placement. Font symbols are
		// sized from their point size, 1/72 inch, times UPIX; bitmaps from their pixel size times
		// UPIX over their resolution. The position moves back by the full size for Right or Top,
		// half for Center or Middle, and not at all for Left or Bottom. Example: a 12-point symbol
		// with UPIX 96 is 16 pixels, so Center shifts it 8 left.
		foreach ( BrireLix.Spatial.VU.ImageItem imageItem in this.imageItems )
		{
			if ( imageItem.Image.IsFont() )
			{
				//Scale font symbols based on DPI
				if ( imageItem.Layer != null )
				{
					Font fnt;
					if ( ( fnt = imageItem.Image.ScaleFont( imageItem.Scale ) ) != null )
					{
						var pointSize = fnt.SizeInPoints / 72;
						sx = ( float )( pointSize * sceneSettings.RenderProps.UPIX );
						sy = ( float )( pointSize * sceneSettings.RenderProps.UPIY );
						switch ( imageItem.Layer.HorizontalPlacement )
						{
							case HorizontalPlacement.Center:
								sx = sx / 2;
								break;
							case HorizontalPlacement.Left:
								sx = 0;
								break;
							case HorizontalPlacement.Right:
								break;
						}

						switch ( imageItem.Layer.VerticalPlacement )
						{
							case VerticalPlacement.Middle:
								sy = sy / 2;
								break;
							case VerticalPlacement.Bottom:
								sy = 0;
								break;
							case VerticalPlacement.Top:
								break;
						}
						imageItem.Shift( -sx, -sy );
					}
				}
			}
			else
			{
				if ( imageItem.Layer != null )
				{
					System.Drawing.Image image;
					if ( ( image = imageItem.Image.ScaleImage( imageItem.Scale ) ) != null ) //Scale image based on DPI
					{
						sx = ( float )( image.Width * ( sceneSettings.RenderProps.UPIX / image.HorizontalResolution ) );
						sy = ( float )( image.Height * ( sceneSettings.RenderProps.UPIY / image.VerticalResolution ) );
						switch ( imageItem.Layer.HorizontalPlacement )
						{
							case HorizontalPlacement.Center:
								sx = sx / 2;
								break;
							case HorizontalPlacement.Left:
								sx = 0;
								break;
							case HorizontalPlacement.Right:
								break;
						}

						switch ( imageItem.Layer.VerticalPlacement )
						{
							case VerticalPlacement.Middle:
								sy = sy / 2;
								break;
							case VerticalPlacement.Bottom:
								sy = 0;
								break;
							case VerticalPlacement.Top:
								break;
						}
						imageItem.Shift( -sx, -sy );
					}
				}
			}
		}

		// reorder by priorty
		this.imageItems.Sort();

		// now draw from lowest priority to highest

		System.Drawing.PointF rotationCenter;

		// Items are drawn in sorted order, so later ones paint over earlier ones. The
		// MaxValues.Images cap counts only drawable items (those with a layer and a non-empty
		// image) and ends the whole method once exceeded.
		int count10 = 0;
		foreach ( BrireLix.Spatial.VU.ImageItem imageItem in this.imageItems )
		{
			if ( imageItem.Layer != null && !imageItem.Image.IsEmpty )
			{
				count10++;
				if ( count10 > sceneSettings.RenderProps.MaxValues.Images )
				{
					return;
				}

				// An empty Vx marks an unrotated item drawn straight at its position. Otherwise Vx
				// and Vy give the axes the symbol or image is drawn along.
				rotationCenter = new System.Drawing.PointF( imageItem.Vx.X, imageItem.Vx.Y );
				if ( rotationCenter.IsEmpty )
				{
					if ( imageItem.Image.IsFont() )
					{
						viewRenderer.DrawString( new string( imageItem.Image.Ch, 1 ), imageItem.Image.ScaleFont( imageItem.Scale ), imageItem.Color, 0, 0, Color.Empty, Color.Empty, imageItem.Position, 0, Color.Empty );
					}
					else if ( imageItem.Image != null )
					{
						viewRenderer.DrawImageUnscaled( imageItem.Image.ScaleImage( imageItem.Scale ), ( int )imageItem.Position.X, ( int )imageItem.Position.Y );
					}
				}
				else
				{
					if ( imageItem.Image.IsFont() )
					{
						viewRenderer.DrawString( new string( imageItem.Image.Ch, 1 ), imageItem.Image.ScaleFont( imageItem.Scale ), imageItem.Color, 0, 0, Color.Empty, Color.Empty, imageItem.Position, imageItem.Vx, imageItem.Vy, 0, Color.Empty );
					}
					else if ( imageItem.Image != null )
					{
						viewRenderer.DrawImageUnscaled( imageItem.Image.ScaleImage( imageItem.Scale ), ( int )imageItem.Position.X, ( int )imageItem.Position.Y, imageItem.Vx, imageItem.Vy );
					}
				}
			}
		}
	}

	/// <summary>
	///  Draws a layer whose data is a list of geometries.
	/// </summary>
	/// <param name="layer"></param>
	/// <param name="geometries"></param>
	/// <param name="width"></param>
	/// <param name="height"></param>
	/// <param name="sceneSettings"></param>
	/// <param name="viewRenderer"></param>
	private void DrawGeometryList( BrireLix.Spatial.VU.Layer layer, System.Collections.IList geometries, int width, int height, BrireLix.Spatial.VU.Scene.SceneSettings sceneSettings, BrireLix.Spatial.ViewRenderer.IViewRenderer viewRenderer )
	{
		BrireLix.Spatial.Geometry shape;
		int pass;
		int geometriesIndex;
		ImageWrapper img;

		// A non-zero BorderWidth adds a second pass, so each visible geometry is handed to
		// DrawShape once with pass 0 and once with pass 1.
		int linePasses = 1;

		if ( layer.BorderWidth != 0 )
		{
			linePasses = 2;
		}

		RenderAttributes borderAttributes = layer.BorderRenderAttributes.Clone();

		borderAttributes.Width = ( float )( layer.LineWidth + 2 * layer.BorderWidth );

		// A clip rectangle on a renderer that supports partial drawing narrows the query to
		// RedrawBounds. Otherwise the whole view bounds are used, and the matching box filter is
		// applied to each geometry below.
		bool useBounds = sceneSettings.RenderProps.ClipRectangle.IsEmpty || !viewRenderer.SupportsPartialDraw;

		BrireLix.Spatial.BoundingBox bounds;

		if ( useBounds )
		{
			bounds = sceneSettings.RenderProps.View.Bounds;
		}
		else
		{
			bounds = sceneSettings.RenderProps.RedrawBounds;
		}

		// max is the larger of the view's world width and height, and serves as the yardstick for
		// the too-small test below.
		double groundSampleDistance = RenderPropertyFunctions.GetWorldWidth( width, sceneSettings.RenderProps.ScreenToWorld );
		double height1 = RenderPropertyFunctions.GetWorldHeight( height, sceneSettings.RenderProps.ScreenToWorld );

		double max = Math.Max( groundSampleDistance, height1 );

		// get all geometries in range
		List<BrireLix.Spatial.Geometry> layerGeometries = new List<BrireLix.Spatial.Geometry>();
		// The query is capped at GeometriesPerArea. The list is stored as this layer's displayed
		// geometries so DrawScene's highlight pass can reuse it.
		layer.AllGeometriesInBounds( layerGeometries, bounds, sceneSettings.RenderProps.MaxValues.GeometriesPerArea );

		// set the displayed geometries of the layer to these

		layer.DisplayedGeometries[ sceneSettings ] = layerGeometries;

		int geometriesToDrawCount = layerGeometries.Count;

		// now render the final display list

		ChartItem chartItem;

		for ( pass = 0; pass < linePasses; pass++ )
		{
			for ( geometriesIndex = 0; geometriesIndex < geometriesToDrawCount; geometriesIndex++ )
			{
				shape = layerGeometries[ geometriesIndex ];

				if ( !shape.Visible )
				{
					continue;
				}

				// geometries too small to be seen are drawn as points
				BoundingBox shpBounds = shape.Bounds();
				// For drawing only, a non-point geometry whose width plus height is below 1e-5 of
				// the view size is replaced through MakeSame by a point at its centre. Example: a
				// 0.05-unit shape in a 10,000-unit view gives 5e-6, so it is drawn as a point.
				if ( shape.GeometryCode != GeometryTypeCode.Point && shape.GeometryCode != GeometryTypeCode.PointZ && ( shpBounds.Width() + shpBounds.Height() ) / max < 1e-05 )
				{
					shape = shape.MakeSame( new BrireLix.Spatial.PointZ( shpBounds.Center() ) );
				}

				if ( this.CancelRequested() )
				{
					// A cancel returns from the whole method, leaving the rest of this layer
					// undrawn.
					return;
				}

				if ( !useBounds && sceneSettings.RenderProps.RedrawBoxFilter.Intersects( shape.Bounds() ) || useBounds && sceneSettings.RenderProps.VisibleBoxFilter.Intersects( shape.Bounds() ) )
				{
					// render the shape, unless it is selcted and se=elect filling is on
					if ( !shape.Highlighted || !layer.FillSelected )
					{
						// A highlighted geometry of a FillSelected layer is not drawn here,
						// because DrawScene's highlight pass draws it later.
						this.DrawShape( layer, pass, shape, viewRenderer, sceneSettings, new Nullable<float>(), false );
					}

					// Charts and images are queued only in pass 0, so a two-pass layer does not
					// queue them twice. The chart box is centred on the annotation location. Its
					// size is ChartWidth and ChartHeight divided by 25.4 and multiplied by UPIX or
					// UPIY, so ChartWidth 20 with UPIX 96 gives a box 75 pixels wide.
					if ( pass == 0 && layer.ChartVisible && layer.ChartProvider != null )
					{
						PointF drawPt = GetAnnotationLocation( sceneSettings, shape, width, height );
						double chartWidthMM = layer.ChartWidth / 10f / 2.54f * sceneSettings.RenderProps.UPIX;
						double chartHeightMM = layer.ChartHeight / 10f / 2.54f * sceneSettings.RenderProps.UPIY;

						var tmpLoc = new System.Drawing.Point( ( int )drawPt.X - ( int )( chartWidthMM / 2 ), ( int )drawPt.Y - ( int )( chartHeightMM / 2 ) );
						chartItem = new BrireLix.Spatial.VU.ChartItem( layer, shape.Tag as DataRow, new System.Drawing.Rectangle( tmpLoc, new System.Drawing.Size( ( int )chartWidthMM, ( int )chartHeightMM ) ) );
						this.chartItems.Add( chartItem );
					}

					// only apply images for the first pass
					if ( pass == 0 && !layer.DefaultImage.IsEmpty && !layer.UseImageAsFill )
					{
						img = layer.DefaultImage;
						// Highlighted geometries use the selected image instead of the default
						// when the layer has one. An image with no colour falls back to the
						// layer's default render colour.
						if ( shape.Highlighted && layer.SelectedImage != null )
						{
							img = layer.SelectedImage;
						}

						// ImageGap 0 puts one image at the geometry's centroid. Any other gap lets
						// GetImagePositions supply the positions.
						if ( layer.ImageGap == 0 )
						{

							ImageItem imageInfo = new ImageItem( sceneSettings.RenderProps.WorldCoordsToScreenF( shape.Centroid().UnderlyingPoint ), img, layer, 1f );

							if ( img.Color.IsEmpty )
							{
								imageInfo.Color = BrireLix.Spatial.ColourExtensions.Color( layer.DefaultRenderAttributes.Colour );
							}
							else
							{
								imageInfo.Color = img.Color;
							}

							this.imageItems.Add( imageInfo );
						}
						else
						{
							this.imageItems.AddRange( BrireLix.Spatial.VU.Scene.DrawerFunctions.GetImagePositions( shape, img, layer, sceneSettings.RenderProps, 1f ) );
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Draws one geometry for one pass. With a positive border width, pass 0 draws line-like types
	/// as a widened underlay, line width plus twice the border (2 + 2 × 1.5 = 5). Area types get
	/// their fill, then every ring outlined with the border attributes. Pass 1 draws line-like
	/// types over their underlay and surface outlines. Without a border only pass 0 draws anything.
	/// </summary>
	internal void DrawGeometry( BrireLix.Spatial.ViewRenderer.IViewRenderer viewRenderer, int passNum, BrireLix.Spatial.Geometry shape, RenderAttributes attributes, RenderAttributes borderAttrib, BrireLix.Spatial.ViewRenderer.RenderProperties renderProps )
	{
		BrireLix.Spatial.GeometryTypeCode gt = shape.GeometryCode;

		if ( borderAttrib.Width > 0 )
		{
			if ( passNum == 0 )
			{
				switch ( gt )
				{
					case GeometryTypeCode.Point:
					case GeometryTypeCode.LineString:
					case GeometryTypeCode.MultiLineString:
					case GeometryTypeCode.Text:
						{
							RenderAttributes borderRenderAttribs = borderAttrib.Clone();
							borderRenderAttribs.Width = ( float )( attributes.Width + 2 * borderAttrib.Width );
							viewRenderer.RenderAttributes = borderRenderAttribs;
							viewRenderer.Draw( shape );
							break;
						}
					case GeometryTypeCode.PointZ:
					case GeometryTypeCode.LineStringZ:
					case GeometryTypeCode.MultiLineStringZ:
					case GeometryTypeCode.TextZ:
						// The Z variants get the border underlay only when the renderer is not a
						// DXRenderer; with a DXRenderer, pass 0 draws nothing for these types.
						if ( !( viewRenderer is DXRenderer ) )
						{
							RenderAttributes borderRenderAttribs = borderAttrib.Clone();
							borderRenderAttribs.Width = ( float )( attributes.Width + 2 * borderAttrib.Width );
							viewRenderer.RenderAttributes = borderRenderAttribs;
							viewRenderer.Draw( shape );
						}
						break;
					case GeometryTypeCode.Ellipse:
						viewRenderer.RenderAttributes = attributes;
						viewRenderer.Draw( shape );
						LineString bi = ( ( shape.BaseObject() as BrireLix.Spatial.Ellipse ).Boundary() as LineString );

						viewRenderer.RenderAttributes = borderAttrib;
						viewRenderer.Draw( bi );
						break;
					case GeometryTypeCode.Polygon:
						viewRenderer.RenderAttributes = attributes;
						viewRenderer.Draw( shape );
						BrireLix.Spatial.Polygon p2D = shape.BaseObject() as BrireLix.Spatial.Polygon;
						LineString outRing = p2D.OuterRing;

						viewRenderer.RenderAttributes = borderAttrib;
						viewRenderer.Draw( outRing );
						foreach ( LineString inRing in p2D.InteriorRings )
						{
							viewRenderer.Draw( inRing );
						}
						break;
					case GeometryTypeCode.MultiPolygon:
						{
							viewRenderer.RenderAttributes = attributes;
							viewRenderer.Draw( shape );
							MultiPolygon mltP3d = shape.BaseObject() as BrireLix.Spatial.MultiPolygon;
							viewRenderer.RenderAttributes = borderAttrib;
							foreach ( object shapez in mltP3d.Objects )
							{
								BrireLix.Spatial.Polygon p2Dx = ( BrireLix.Spatial.Polygon )shapez;
								LineString outRingx = p2Dx.OuterRing;
								viewRenderer.Draw( outRingx );

								foreach ( LineString inRing in p2Dx.InteriorRings )
								{
									viewRenderer.Draw( inRing );
								}
							}
						}
						break;
					case GeometryTypeCode.PolygonZ:
						{
							viewRenderer.RenderAttributes = attributes;
							viewRenderer.Draw( shape );
							BrireLix.Spatial.PolygonZ p3D = shape.BaseObject() as BrireLix.Spatial.PolygonZ;
							LineStringZ outRingz = p3D.OuterRing;
							viewRenderer.RenderAttributes = borderAttrib;
							viewRenderer.Draw( outRingz );

							foreach ( BrireLix.Spatial.LineStringZ inRing in p3D.InteriorRings )
							{
								viewRenderer.Draw( inRing );
							}
							break;
						}
					case GeometryTypeCode.MultiPolygonZ:
						{
							viewRenderer.RenderAttributes = attributes;
							viewRenderer.Draw( shape );
							MultiPolygonZ mltP3d = shape.BaseObject() as BrireLix.Spatial.MultiPolygonZ;
							viewRenderer.RenderAttributes = borderAttrib;
							foreach ( PolygonZ shapez in mltP3d.Objects )
							{
								BrireLix.Spatial.LineStringZ outRingz = shapez.OuterRing;
								viewRenderer.Draw( outRingz );

								foreach ( BrireLix.Spatial.LineStringZ inRing in shapez.InteriorRings )
								{
									viewRenderer.Draw( inRing );
								}
							}

							break;
						}
					case GeometryTypeCode.Image2D:
					case GeometryTypeCode.Image3D:
						viewRenderer.RenderAttributes = attributes;
						viewRenderer.Draw( shape );
						viewRenderer.RenderAttributes = borderAttrib;
						if ( borderAttrib.Width <= 0 )
						{
							break;
						}
						Geometry w = shape.Boundary();
						if ( w == null )
						{
							break;
						}
						else
						{
							viewRenderer.Draw( w );
						}
						break;
					case GeometryTypeCode.TIN:
					case GeometryTypeCode.TINZ:
					case GeometryTypeCode.ModelBackground:
					case GeometryTypeCode.ModelContours:
					case GeometryTypeCode.TerrainFlat:
						viewRenderer.RenderAttributes = attributes;

						// Wireframe mode decides what a surface draws. None draws the surface,
						// ViewPlaneSection draws the surface and its section, and
						// ViewPlaneSectionOnly draws only the section. The section is the TIN's
						// contour on the plane with normal Axes.Z through the view centre, drawn
						// with the border attributes.
						if ( wireframeDrawMode == WireframeDrawModeEnum.None || wireframeDrawMode == WireframeDrawModeEnum.ViewPlaneSection )
						{
							viewRenderer.Draw( shape );
						}

						if ( wireframeDrawMode == WireframeDrawModeEnum.ViewPlaneSectionOnly || wireframeDrawMode == WireframeDrawModeEnum.ViewPlaneSection )
						{
							viewRenderer.RenderAttributes = borderAttrib;

							// Generated Wireframe
							BrireLix.Spatial.TinZ tinShape = shape.BaseObject() as BrireLix.Spatial.TinZ;
							viewRenderer.Draw( tinShape.Contour( renderProps.Axes.Z, renderProps.Axes.Z.Dot( renderProps.View.Center ), false ) );
						}
						break;
					default:
						viewRenderer.RenderAttributes = attributes;
						viewRenderer.Draw( shape );
						break;
				}
			}
			else  // pass 1 draws the geometry over its border
			{
				switch ( gt )
				{
					case GeometryTypeCode.Point:
					case GeometryTypeCode.LineString:
					case GeometryTypeCode.MultiLineString:
					case GeometryTypeCode.Text:
					case GeometryTypeCode.PointZ:
					case GeometryTypeCode.LineStringZ:
					case GeometryTypeCode.MultiLineStringZ:
					case GeometryTypeCode.TextZ:
						viewRenderer.RenderAttributes = attributes;
						viewRenderer.Draw( shape );
						break;
					case GeometryTypeCode.TIN:
					case GeometryTypeCode.TINZ:
					case GeometryTypeCode.ModelBackground:
					case GeometryTypeCode.ModelContours:
					case GeometryTypeCode.TerrainFlat:
						// In pass 1 a surface's boundary is drawn with the border attributes,
						// except in ViewPlaneSectionOnly mode. Area types draw nothing in this
						// pass.
						if ( wireframeDrawMode == WireframeDrawModeEnum.None || wireframeDrawMode == WireframeDrawModeEnum.ViewPlaneSection )
						{
							viewRenderer.RenderAttributes = borderAttrib;
							viewRenderer.Draw( ( shape.BaseObject() as BrireLix.Spatial.TinZ ).Boundary() ); // Independent Border around the surface draw as a regular Rendered object
						}
						break;
				}
			}
		}
		else if ( passNum == 0 )  // not drawing a border - just the single pass
		{
			// Without a border, surfaces follow the same wireframe rules but the section uses the
			// normal attributes. Any pass number other than 0 draws nothing.
			switch ( gt )
			{
				case GeometryTypeCode.TIN:
				case GeometryTypeCode.TINZ:
				case GeometryTypeCode.ModelBackground:
				case GeometryTypeCode.ModelContours:
				case GeometryTypeCode.TerrainFlat:
					viewRenderer.RenderAttributes = attributes;

					if ( wireframeDrawMode == WireframeDrawModeEnum.None || wireframeDrawMode == WireframeDrawModeEnum.ViewPlaneSection )
					{
						viewRenderer.Draw( shape );
					}

					if ( wireframeDrawMode == WireframeDrawModeEnum.ViewPlaneSectionOnly || wireframeDrawMode == WireframeDrawModeEnum.ViewPlaneSection )
					{
						// Generated Wireframe
						BrireLix.Spatial.TinZ tinShape = shape.BaseObject() as BrireLix.Spatial.TinZ;
						viewRenderer.Draw( tinShape.Contour( renderProps.Axes.Z, renderProps.Axes.Z.Dot( renderProps.View.Center ), false ) );
					}
					break;
				default:
					viewRenderer.RenderAttributes = attributes;
					viewRenderer.Draw( shape );
					break;
			}
		}
	}

	private void DrawGridLayer( BrireLix.Spatial.VU.Layer layer, BrireLix.Spatial.GridZ grid, BrireLix.Spatial.VU.Scene.SceneSettings sceneSettings, BrireLix.Spatial.ViewRenderer.IViewRenderer viewRenderer, int width, int height )
	{
		// Draws a gridded data set as one geometry. The grid becomes the layer's only displayed
		// geometry when it meets the drawing bounds, or always while initializing. Otherwise
		// nothing is drawn and the displayed list stays empty. The text and image expressions are
		// compiled from the layer's column settings before that.
		layer.DisplayedGeometries[ sceneSettings ] = null;

		DataSourceComputedValue textExpression = new DataSourceComputedValue( layer );
		textExpression.Expression = layer.TextColumn.Trim();
		textExpression.Compile();

		DataSourceComputedValue imageExpression = new DataSourceComputedValue( layer );
		imageExpression.Expression = layer.ImageColumn.Trim();
		imageExpression.Compile();

		// render the dots, collect location data for texts and images
		BoundingBox bounds;

		if ( sceneSettings.RenderProps.ClipRectangle.IsEmpty || !viewRenderer.SupportsPartialDraw )
		{
			bounds = sceneSettings.RenderProps.View.Bounds;
		}
		else
		{
			bounds = sceneSettings.RenderProps.RedrawBounds;
		}

		BoundingBox gridBounds = grid.Bounds();
		// groundSampleDistance is the larger world extent of the view. A grid smaller than 0.001
		// of it is drawn as a point at its centre; for example, a 5-unit grid in a 10,000-unit
		// view gives 5e-4.
		double groundSampleDistance = Math.Max( sceneSettings.RenderProps.GetWorldWidth( width ), sceneSettings.RenderProps.GetWorldHeight( height ) );

		List<BrireLix.Spatial.Geometry> layerGeometries = new List<BrireLix.Spatial.Geometry>();

		layer.DisplayedGeometries[ sceneSettings ] = layerGeometries;

		if ( sceneSettings.IsInitializing() )
		{
			layerGeometries.Add( grid );
		}
		else if ( bounds.Intersects( gridBounds ) )
		{
			layerGeometries.Add( grid );
		}
		else
		{
			return;
		}

		if ( gridBounds.Size() / groundSampleDistance < 0.001 )
		{
			// make a copy so we don't mess with the original
			BrireLix.Spatial.Geometry geom = grid.MakeSame( new BrireLix.Spatial.PointZ( gridBounds.Center() ) );
			this.DrawShape( layer, 1, geom, viewRenderer, sceneSettings, new Nullable<float>(), false );
		}
		else if ( sceneSettings.IsInitializing() )
		{
			// During initialization the grid's envelope is drawn instead of the grid itself.
			this.DrawShape( layer, 1, grid.Envelope, viewRenderer, sceneSettings, new Nullable<float>(), false );
		}
		else
		{
			if ( grid.Highlighted )
			{
				viewRenderer.RenderAttributes = layer.SelectedRenderAttributes;
			}
			else
			{
				viewRenderer.RenderAttributes = layer.DefaultRenderAttributes;
			}
			viewRenderer.Draw( grid );
		}

		// Point images are generated through ProcessGridImagePoint under three conditions. The
		// layer needs a default image, or an image expression with an image map; images must not
		// be used as fill; and the image cap must not be reached. The expression is looked up as a
		// grid variable, and variable 0 is used when it names none.
		if ( !layer.DefaultImage.IsEmpty || imageExpression.HasData && ( layer.ImageMap.Count > 0 ) )
		{
			if ( !layer.UseImageAsFill && this.imageItems.Count < sceneSettings.RenderProps.MaxValues.Images )
			{
				int imageFieldIndex = grid.Variables.GetIndex( imageExpression.Expression );
				if ( imageFieldIndex < 0 )
				{
					imageFieldIndex = 0;
				}

				grid.ProcessPoints( imageFieldIndex, new GridZ.PointProcessDelegate( this.ProcessGridImagePoint ) );
			}
		}

		if ( this.CancelRequested() )
		{
			return;
		}

		// Suppression is cleared for this layer before labels are generated. Grid point labels go
		// through ProcessGridAnnotationPoint only within the text scale range and below the
		// annotation cap, with the same fallback to variable 0.
		this.annotationSuppressed = false;
		if ( layer.TextVisible && textExpression.HasData && layer.MinimumScaleText <= sceneSettings.RenderProps.ViewScale && sceneSettings.RenderProps.ViewScale <= layer.MaximumScaleText && this.annotations.Count < sceneSettings.RenderProps.MaxValues.Annotations )
		{
			int annotationFieldIndex = grid.Variables.GetIndex( textExpression.Expression );
			if ( annotationFieldIndex < 0 )
			{
				annotationFieldIndex = 0;
			}
			grid.ProcessPoints( annotationFieldIndex, new GridZ.PointProcessDelegate( this.ProcessGridAnnotationPoint ) );
		}
	}

	private void DrawDataLayer( BrireLix.Spatial.VU.Layer layer, int width, int height, BrireLix.Spatial.VU.Scene.SceneSettings sceneSettings, BrireLix.Spatial.ViewRenderer.IViewRenderer viewRenderer )
	{
		// Draws a table-backed layer. It selects geometries in bounds, or the summary geometries
		// while initializing, and may replace them with a heat map. Then it runs two passes that
		// draw shapes and, in pass 0, queue charts, images, start and end images and annotations
		// for DrawOverlays. An empty layer leaves DisplayedGeometries null and returns.
		layer.DisplayedGeometries[ sceneSettings ] = null;

		if ( layer.Count == 0 )
		{
			return;
		}

		AnnotationItem note;

		int pass;
		int geometriesIndex;

		BrireLix.Spatial.Geometry shape;

		// Each per-row expression is compiled once per paint from its column setting, with
		// surrounding spaces trimmed.
		DataSourceComputedValue textExpression = new DataSourceComputedValue( layer );
		textExpression.Expression = layer.TextColumn.Trim();
		textExpression.Compile();

		DataSourceComputedValue imageExpression = new DataSourceComputedValue( layer );
		imageExpression.Expression = layer.ImageColumn.Trim();
		imageExpression.Compile();
		DataSourceComputedValue sizeExpression = new DataSourceComputedValue( layer );
		sizeExpression.Expression = layer.ImageSizeColumn.Trim();
		sizeExpression.Compile();

		DataSourceComputedValue thicknessExpression = new DataSourceComputedValue( layer );
		thicknessExpression.Expression = layer.ThicknessColumn.Trim();
		thicknessExpression.Compile();

		object computedValue;

		ImageWrapper img;
		object imageExpressionValue;

		object scaleExprValue;

		DataRow dataRow;
		object tagObject;

		// Images are wanted when the layer has a default image, or an image expression backed by
		// an image map, and does not use images as fill.
		bool addImage = ( !layer.DefaultImage.IsEmpty || ( imageExpression.HasData && ( layer.ImageMap.Count > 0 ) ) ) && !layer.UseImageAsFill;

		BoundingBox bounds;

		// Labels are generated only inside the inclusive text scale range; for example, with
		// MinimumScaleText 500 and MaximumScaleText 5000, a view scale of 5000 still shows text.
		bool showText = textExpression.HasData && layer.MinimumScaleText <= sceneSettings.RenderProps.ViewScale && sceneSettings.RenderProps.ViewScale <= layer.MaximumScaleText;

		bool charting = layer.ChartVisible && layer.ChartProvider != null;

		float scale;

		// This is the bias DrawScene set for the layer. Each pass subtracts its pass number, so
		// the two passes get distinct, adjacent values.
		int layerLoopBias = viewRenderer.DepthBias;

		int linePasses = 2;

		BrireLix.Spatial.HorizontalPlacement horizontal;
		BrireLix.Spatial.VerticalPlacement vertical;

		bool useBounds = sceneSettings.RenderProps.ClipRectangle.IsEmpty || !viewRenderer.SupportsPartialDraw;

		if ( useBounds )
		{
			bounds = sceneSettings.RenderProps.View.Bounds;
		}
		else
		{
			bounds = sceneSettings.RenderProps.RedrawBounds;
		}

		double groundSampleDistance = RenderPropertyFunctions.GetWorldWidth( width, sceneSettings.RenderProps.ScreenToWorld );
		double height1 = RenderPropertyFunctions.GetWorldHeight( height, sceneSettings.RenderProps.ScreenToWorld );

		// get all geometries in range
		List<BrireLix.Spatial.Geometry> layerGeometries = new List<BrireLix.Spatial.Geometry>();
		layer.DisplayedGeometries[ sceneSettings ] = layerGeometries;

		if ( sceneSettings.IsInitializing() )
		{
			layerGeometries.AddRange( layer.SummaryGeometries );
		}
		else
		{
			layer.AllGeometriesInBounds( layerGeometries, bounds, sceneSettings.RenderProps.MaxValues.GeometriesPerArea );
		}
		// ORed so that one layer over the limit keeps the scene-wide flag set for the warning,
		// even when later layers are under it.
		sceneSettings.RenderProps.MaxValues.GeometriesPerAreaExceeded |= layer.MaxPerAreaExceeded;
		int geometriesToDrawCount = layerGeometries.Count;

		// now render the final display list

		ChartItem chartItem;

		// the heat map replaces the drawing of the original geometries
		bool isHeatmapDraw = false;

		// do the heat map for all geometries
		if ( !string.IsNullOrWhiteSpace( layer.HeatMapColumn ) )
		{
			// A heat map column switches the layer to heat-map drawing. The view is split into
			// HeatMapXCells by HeatMapYCells cells starting at the view corner, with depth
			// covering the view. The grid is built from the selected geometries and drawn once,
			// and per-geometry shape drawing is skipped. Example: a 1,000-unit-wide view with 50
			// x-cells gives cells 20 units wide.
			isHeatmapDraw = true;

			// compute the cell boundaries from the view port
			SPoint3D viewPortOrigin = sceneSettings.RenderProps.View.Center
				- sceneSettings.RenderProps.Axes.X * ( groundSampleDistance / ( 2 ) )
				- sceneSettings.RenderProps.Axes.Y * ( height1 / ( 2 ) );

			SPoint3D xDelta = sceneSettings.RenderProps.Axes.X * groundSampleDistance / layer.HeatMapXCells;
			SPoint3D yDelta = sceneSettings.RenderProps.Axes.Y * height1 / layer.HeatMapYCells;
			SPoint3D zDelta = sceneSettings.RenderProps.Axes.Z * sceneSettings.RenderProps.View.Depth;

			layer.CreateHeatmapGrid( layerGeometries, viewPortOrigin, xDelta, yDelta, zDelta );

			if ( layer.HeatMapGrid != null )
			{
				viewRenderer.RenderAttributes = layer.DefaultRenderAttributes;
				viewRenderer.Draw( layer.HeatMapGrid );
			}
		}

		// Bias the depth buffer so backgrounds are further away than tins, and line weres draw before lines
		for ( pass = 0; pass < linePasses; pass++ )
		{
			viewRenderer.DepthBias = layerLoopBias - pass;

			for ( geometriesIndex = 0; geometriesIndex < geometriesToDrawCount; geometriesIndex++ )
			{
				shape = layerGeometries[ geometriesIndex ];

				if ( shape == null || !shape.Visible )
				{
					continue;
				}

				// A cancel here ends only the current pass; the check after image queuing returns
				// from the whole method.
				if ( this.CancelRequested() )
				{
					break;
				}

				if ( !isHeatmapDraw )
				{
					// remove the geometries that lie outside the bounds being drawn
					if ( pass == 0 )
					{
						BoundingBox shpBounds = shape.Bounds();

						// In pass 0, geometries outside the active filter are set to null in the
						// shared list. The filter is the redraw box for partial draws and the
						// visible box otherwise. Pass 1 and DrawScene's highlight pass then skip
						// these entries without testing them again.
						if ( ( useBounds || !sceneSettings.RenderProps.RedrawBoxFilter.Intersects( shpBounds ) ) && ( !useBounds || !sceneSettings.RenderProps.VisibleBoxFilter.Intersects( shpBounds ) ) )
						{
							layerGeometries[ geometriesIndex ] = null;
							continue;
						}
					}

					// render the shape, unless it is selcted and se=elect filling is on

					if ( !shape.Highlighted || !layer.FillSelected )
					{
						// Point geometries are not drawn as shapes when images are in use, because
						// the queued image stands in for them.
						if ( !addImage || ( shape.GeometryCode != GeometryTypeCode.Point && shape.GeometryCode != GeometryTypeCode.PointZ ) )
						{
							Nullable<float> customLineWidth = new Nullable<float>();

							// A thickness expression gives each row its own line width through
							// ComputeThickness. DBNull or a non-numeric value leaves the layer's
							// own width.
							if ( thicknessExpression.HasData )
							{
								object tmpThickCode = thicknessExpression.GetValue( shape.Tag );
								if ( tmpThickCode == System.DBNull.Value )
								{
									customLineWidth = new Nullable<float>();
								}
								else if ( BrireLix.Spatial.VU.DataSourceComputedValue.IsNumeric( tmpThickCode ) )
								{

									customLineWidth = new Nullable<float>( layer.ComputeThickness( Convert.ToDouble( tmpThickCode ) ) );
								}
							}

							this.DrawShape( layer, pass, shape, viewRenderer, sceneSettings, customLineWidth, false );
						}
					}
				}

				if ( pass == 0 && charting )
				{
					// Charts are skipped when no on-screen location was found, which shows as an
					// empty point.
					PointF drawPt = GetAnnotationLocation( sceneSettings, shape, width, height );
					if ( !drawPt.IsEmpty )
					{
						double chartWidthMM = layer.ChartWidth / 10f / 2.54f * sceneSettings.RenderProps.UPIX;
						double chartHeightMM = layer.ChartHeight / 10f / 2.54f * sceneSettings.RenderProps.UPIY;

						var tmpLoc = new System.Drawing.Point( ( int )drawPt.X - ( int )( chartWidthMM / 2 ), ( int )drawPt.Y - ( int )( chartHeightMM / 2 ) );
						chartItem = new BrireLix.Spatial.VU.ChartItem( layer, shape.Tag as DataRow, new System.Drawing.Rectangle( tmpLoc, new System.Drawing.Size( ( int )chartWidthMM, ( int )chartHeightMM ) ) );
						this.chartItems.Add( chartItem );
					}
				}

				// only apply images, charts for the first pass
				img = null;
				scale = 1.0f;
				// Images are queued only in pass 0 and only while the queue is under
				// MaxValues.Images. The size expression turns a row value into a scale through
				// ImageScale, with DBNull treated as 0.
				if ( pass == 0 && addImage && this.imageItems.Count < sceneSettings.RenderProps.MaxValues.Images )
				{
					img = BrireLix.Spatial.VU.Scene.DrawerFunctions.GetGeometryImage( layer, imageExpression, shape );

					if ( img != null )
					{
						if ( sizeExpression.HasData )
						{
							scaleExprValue = sizeExpression.GetValue( shape.Tag );
							if ( scaleExprValue == System.DBNull.Value )
							{
								scaleExprValue = 0;
							}
							if ( BrireLix.Spatial.VU.DataSourceComputedValue.IsNumeric( scaleExprValue ) )
							{
								scale = layer.ImageScale( Convert.ToDouble( scaleExprValue ) );
							}
						}

						if ( layer.ImageGap == 0 )
						{
							// SetImageItemColour chooses the item's colour from the layer and the
							// geometry.
							var imageInfo = new ImageItem( sceneSettings.RenderProps.WorldCoordsToScreenF( shape.Centroid().UnderlyingPoint ), img, layer, scale );

							BrireLix.Spatial.VU.Scene.Functions.SetImageItemColour( layer, shape, imageInfo );

							this.imageItems.Add( imageInfo );
						}
						else
						{
							this.imageItems.AddRange( BrireLix.Spatial.VU.Scene.DrawerFunctions.GetImagePositions( shape, img, layer, sceneSettings.RenderProps, scale ) );
						}
					}
				}

				if ( this.CancelRequested() )
				{
					return;
				}

				if ( pass == 0 )
				{
					// Start and end images come from GetStartEndImagePositions, each entry holding
					// four points. Points [0] and [1] give the start and its direction point, [2]
					// and [3] the end's. Aligned images point along [1] - [0] at the start and [3]
					// - [2] at the end. The end image is skipped on closed geometries unless
					// ShowEndImageIfClosed is set.
					if ( !layer.StartImage.IsEmpty || !layer.EndImage.IsEmpty )
					{
						List<System.Drawing.Point[]> imagePoints = new List<System.Drawing.Point[]>();

						if ( sizeExpression.HasData )
						{
							imageExpressionValue = sizeExpression.GetValue( shape.Tag );
							if ( imageExpressionValue == DBNull.Value )
							{
								imageExpressionValue = 0;
							}
							if ( BrireLix.Spatial.VU.DataSourceComputedValue.IsNumeric( imageExpressionValue ) )
							{
								scale = layer.ImageScale( Convert.ToDouble( imageExpressionValue ) );
							}
						}

						BrireLix.Spatial.VU.Scene.DrawerFunctions.GetStartEndImagePositions( shape, imagePoints, sceneSettings );

						foreach ( System.Drawing.Point[] imageAndDirPoints in imagePoints )
						{
							if ( !layer.StartImage.IsEmpty )
							{
								var imgItem = new ImageItem( imageAndDirPoints[ 0 ], layer.StartImage, layer, scale );

								BrireLix.Spatial.VU.Scene.Functions.SetImageItemColour( layer, shape, imgItem );

								if ( layer.AlignStartImage )
								{
									imgItem.SetDirection( imageAndDirPoints[ 1 ].X - imageAndDirPoints[ 0 ].X, imageAndDirPoints[ 1 ].Y - imageAndDirPoints[ 0 ].Y );
								}

								this.imageItems.Add( imgItem );
							}

							if ( !layer.EndImage.IsEmpty )
							{
								if ( layer.ShowEndImageIfClosed || shape.IsClosed() == 0 )
								{
									var imgItem = new ImageItem( imageAndDirPoints[ 3 ], layer.EndImage, layer, scale );
									BrireLix.Spatial.VU.Scene.Functions.SetImageItemColour( layer, shape, imgItem );
									if ( layer.AlignEndImage )
									{
										imgItem.SetDirection( imageAndDirPoints[ 3 ].X - imageAndDirPoints[ 2 ].X, imageAndDirPoints[ 3 ].Y - imageAndDirPoints[ 2 ].Y );
									}

									this.imageItems.Add( imgItem );
								}
							}
						}
					}
				}

				// The flag is cleared for every geometry, so a formatting failure affects only the
				// row that failed.
				this.annotationSuppressed = false;
				// add annotations only once per pass
				if ( pass == 0 && showText )
				{
					tagObject = shape.Tag;
					if ( tagObject != null )
					{
						if ( this.annotations.Count < sceneSettings.RenderProps.MaxValues.Annotations )
						{
							dataRow = tagObject as DataRow;
							// Rows that are detached or deleted get no label; tags that are not
							// DataRows are accepted as they are.
							if ( dataRow == null || dataRow.RowState != DataRowState.Detached && dataRow.RowState != DataRowState.Deleted )
							{
								computedValue = textExpression.GetValue( tagObject );

								string valueString = string.Empty;

								if ( computedValue != null && computedValue != DBNull.Value )
								{
									valueString = this.FormatValue( layer, computedValue );
								}

								if ( valueString != string.Empty && layer.TextVisible )
								{
									// Aligned text for a non-point geometry follows a path through
									// the candidate points where view-spanning lines cross the
									// shape; the flag marks 2D polygons. The note starts with an
									// empty anchor and is placed along the path in DrawOverlays.
									if ( layer.AlignText && shape.GeometryCode != GeometryTypeCode.Point && shape.GeometryCode != GeometryTypeCode.PointZ )
									{
										note = new AnnotationItem( System.Drawing.PointF.Empty, new PointF( 1, 0 ), new PointF( 0, 1 ),
													layer, new AnnotationPath( GetCandidateLocations( sceneSettings, shape, width, height ), shape.GeometryCode == GeometryTypeCode.Polygon ) );
										note.SetText( valueString );
										note.SetShape( shape );
										if ( !string.IsNullOrEmpty( note.GetText() ) )
										{
											this.annotations.Add( note );
										}
									}
									else
									{
										// Other labels anchor at the on-screen annotation location
										// and reserve room for the symbol, using the larger of
										// LineWidth and the scaled image size. Example: a 16-pixel
										// image at scale 1.5 with LineWidth 2 gives 24. Center
										// placement then offsets 12 on each side, and Top sets a
										// bottom offset of 24.
										PointF tmpLoc = GetAnnotationLocation( sceneSettings, shape, width, height );
										if ( !tmpLoc.IsEmpty ) // may not be able to find on screen
										{
											System.Drawing.PointF textHeadingXAxis = new PointF( 1, 0 );
											System.Drawing.PointF textHeadingYAxis = new PointF( 0, 1 );

											note = new AnnotationItem( tmpLoc, textHeadingXAxis, textHeadingYAxis, layer );
											note.SetText( valueString );
											note.SetShape( shape );

											float imageWidth;
											float imageHeight;

											imageWidth = ( float )layer.LineWidth;
											imageHeight = ( float )layer.LineWidth;

											if ( img != null )
											{
												System.Drawing.Image imgImage;
												if ( ( imgImage = img.Image ) != null )
												{
													imageWidth = Math.Max( imgImage.Width * scale, imageWidth );
													imageHeight = Math.Max( imgImage.Height * scale, imageHeight );
												}
											}

											horizontal = layer.HorizontalPlacement;
											switch ( horizontal )
											{
												case BrireLix.Spatial.HorizontalPlacement.Center:
													note.SetLeftOffset( imageWidth / 2 );
													note.SetRightOffset( imageWidth / 2 );
													break;
												case BrireLix.Spatial.HorizontalPlacement.Left:
													note.SetLeftOffset( 0 );
													note.SetRightOffset( imageWidth );
													break;
												case BrireLix.Spatial.HorizontalPlacement.Right:
													note.SetLeftOffset( imageWidth );
													note.SetRightOffset( 0 );
													break;
											}

											vertical = layer.VerticalPlacement;
											switch ( vertical )
											{
												case BrireLix.Spatial.VerticalPlacement.Top:
													note.SetTopOffset( 0 );
													note.SetBottomOffset( imageHeight );
													break;
												case BrireLix.Spatial.VerticalPlacement.Bottom:
													note.SetTopOffset( imageHeight );
													note.SetBottomOffset( 0 );
													break;
												case BrireLix.Spatial.VerticalPlacement.Middle:
													note.SetTopOffset( imageHeight / 2 );
													note.SetBottomOffset( imageHeight / 2 );
													break;
											}

											if ( !string.IsNullOrEmpty( note.GetText() ) )
											{
												this.annotations.Add( note );
											}

										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	private static bool IntersectHorizontal( PointF p1, PointF p2, float x, float w, ref PointF i )
	{
		// Intersects segment p1-p2 with the horizontal line at height x (the parameter holds a y
		// value), accepting only hits with 0 ≤ X ≤ w. The first test rejects lines outside the
		// segment's y span, whichever end is higher. A segment lying on the line yields its
		// smaller-x end clamped to 0. Example: p1 (10, -20), p2 (50, 20) and x = 0 give fr = 0.5
		// and i = (30, 0).
		if ( p1.Y < x || x < p2.Y )
		{
			if ( p1.Y > x || x > p2.Y )
			{
				return false;
			}
		}

		i.Y = x;
		if ( p2.Y - p1.Y == 0 )
		{
			if ( p1.X < 0 && p2.X < 0 || p1.X > w && p2.X > w )
			{
				return false;
			}

			if ( p1.X <= p2.X )
			{
				i.X = Math.Max( p1.X, 0 );
			}
			else
			{
				i.X = Math.Max( p2.X, 0 );
			}

			return true;
		}

		float fr = ( x - p1.Y ) / ( p2.Y - p1.Y );

		i.X = p1.X + fr * ( p2.X - p1.X );

		if ( i.X < 0 || i.X > w )
		{
			return false;
		}

		return true;
	}

	private static bool IntersectVertical( PointF p1, PointF p2, float x, float h, ref PointF i )
	{
		// This is the vertical counterpart: the line sits at x, and hits are accepted for 0 ≤ Y ≤
		// h. A segment lying on the line yields its smaller-y end clamped to 0.
		if ( p1.X < x || x < p2.X )
		{
			if ( p1.X > x || x > p2.X )
			{
				return false;
			}
		}

		i.X = x;

		if ( p2.X - p1.X == 0 )
		{
			if ( p1.Y < 0 && p2.Y < 0 || p1.Y > h && p2.Y > h )
			{
				return false;
			}

			if ( p1.Y <= p2.Y )
			{
				i.Y = Math.Max( p1.Y, 0 );
			}
			else
			{
				i.Y = Math.Max( p2.Y, 0 );
			}

			return true;
		}

		float fr = ( x - p1.X ) / ( p2.X - p1.X );

		i.Y = p1.Y + fr * ( p2.Y - p1.Y );

		if ( i.Y < 0 || i.Y > h )
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Find points where parameterized see-through line intersects the rectangle
	/// </summary>
	/// <param name="p1"></param>
	/// <param name="p2"></param>
	/// <param name="r"></param>
	/// <param name="ip1"></param>
	/// <param name="ip2"></param>
	/// <returns></returns>
	private static int IntersectRectangle( PointF p1, PointF p2, RectangleF r, ref PointF ip1, ref PointF ip2 )
	{
		// Only the rectangle's width and height are used, so its corner is taken as (0, 0). Hits
		// on the four edges are collected with exact duplicates dropped, which removes a corner
		// hit found by both adjoining edges. At most the first two are written to ip1 and ip2, and
		// the return value says how many were set; outputs not set keep their incoming values.
		List<PointF> ip = new List<PointF>();

		// find intersection with each edge
		PointF intr = new PointF();

		if ( IntersectHorizontal( p1, p2, 0, r.Width, ref intr ) && !ip.Contains( intr ) )
		{
			ip.Add( intr );
		}

		if ( IntersectHorizontal( p1, p2, r.Height, r.Width, ref intr ) && !ip.Contains( intr ) )
		{
			ip.Add( intr );
		}

		if ( IntersectVertical( p1, p2, 0, r.Height, ref intr ) && !ip.Contains( intr ) )
		{
			ip.Add( intr );
		}

		if ( IntersectVertical( p1, p2, r.Width, r.Height, ref intr ) && !ip.Contains( intr ) )
		{
			ip.Add( intr );
		}

		int n = Math.Min( 2, ip.Count );

		if ( n > 0 )
		{
			ip1 = ip[ 0 ];
		}

		if ( n > 1 )
		{
			ip2 = ip[ 1 ];
		}

		return n;
	}

	/// <summary>
	/// Check whether provided point lies inside the rectangle, with some space around the edges.
	/// </summary>
	/// <param name="r"></param>
	/// <param name="p"></param>
	/// <param name="scrSpace"></param>
	/// <returns></returns>
	private static bool IsInside( RectangleF r, PointF p, float scrSpace )
	{
		// The inequalities are strict, so a point exactly scrSpace from an edge counts as outside.
		// With a 20-pixel inset on an 800 by 600 view at (0, 0), only points with 20 < X < 780 and
		// 20 < Y < 580 pass.
		return p.X > r.Left + scrSpace && p.X < r.Right - scrSpace && p.Y > r.Top + scrSpace && p.Y < r.Bottom - scrSpace;
	}

	/// <summary>
	/// Returns the cross product of two vectors, which is double the signed area of their triangle.
	/// </summary>
	/// <param name="f0"></param>
	/// <param name="f1"></param>
	/// <returns></returns>
	private static float Cross( PointF f0, PointF f1 )
	{
		return f0.X * f1.Y - f0.Y * f1.X;
	}

	/// <summary>
	/// Finds the centroid of a given polygon.
	/// </summary>
	/// <param name="p"></param>
	/// <returns></returns>
	private static PointF Centroid( IEnumerable<PointF> p )
	{
		// Computes an area-weighted centroid by fanning triangles from the first point; each
		// triangle (first, previous, current) adds its centre times its signed area. Example: the
		// square (0,0), (2,0), (2,2), (0,2) gives two triangles of area 2 with centres (4/3, 2/3)
		// and (2/3, 4/3), so the result is (1, 1). Fewer than three points add no triangles,
		// leaving (0, 0), which callers test as PointF.Empty.
		int count = 0;

		// Total sums to be computed
		float totalArea = 0;
		float area;
		PointF f0;
		PointF f1;
		PointF res = new PointF( 0, 0 );

		PointF first;
		first = new PointF();
		f1 = new PointF();
		f0 = new PointF();
		count = 0;
		foreach ( PointF pt in p )
		{
			if ( count == 0 )
			{
				first = pt;
				count++;
				continue;
			}
			else if ( count == 1 )
			{
				f0 = pt;
				count++;
				continue;
			}

			f1 = pt;

			PointF ff0 = new PointF( f0.X - first.X, f0.Y - first.Y );
			PointF ff1 = new PointF( f1.X - first.X, f1.Y - first.Y );

			// Compute the signed area of the triangle
			area = Cross( ff0, ff1 ) / 2;

			PointF center = new PointF( ( first.X + f0.X + f1.X ) / 3, ( first.Y + f0.Y + f1.Y ) / 3 );
			res.X += center.X * area;
			res.Y += center.Y * area;
			totalArea += area;
			count++;

			f0 = f1;
		}

		// With zero total area the sums are returned unscaled, which gives (0, 0) when every
		// triangle is degenerate.
		if ( totalArea != 0 )
		{
			res.X /= totalArea;
			res.Y /= totalArea;
		}

		return res;
	}

	/// <summary>
	/// Returns all reasonable candidates for locations where annotation or chart could be put. Intersections with perimenter on used
	/// in case of no insignificant intersection.
	/// </summary>
	/// <param name="sceneSettings"></param>
	/// <param name="shape"></param>
	/// <param name="width"></param>
	/// <param name="height"></param>
	/// <returns></returns>
	private static IEnumerable<PointF> GetCandidateLocations( BrireLix.Spatial.VU.Scene.SceneSettings sceneSettings, BrireLix.Spatial.Geometry shape, int width, int height )
	{
		// Lazily casts up to four lines from view reference points. The first runs from the bounds
		// centre toward the view centre, the rest from three corners toward their opposite
		// corners. For each hit on the shape it yields the screen position iloc + unit * len2. The
		// first line that misses ends the sequence, so later lines are not tried. Being an
		// iterator, the sequence is recomputed on every enumeration.
		for ( uint i = 0; i < 4; i++ )
		{
			double? len2 = null;
			SPoint3D iloc = new SPoint3D();
			SPoint3D translate = new SPoint3D();

			SPoint3D unit = new SPoint3D();

			switch ( i )
			{
				case 0:
					iloc = sceneSettings.RenderProps.View.Bounds.Center();
					translate = new SPoint3D( -width / 2.0, -height / 2.0, 0 );

					unit = sceneSettings.RenderProps.View.Center - iloc;
					break;
				case 1:
					iloc = sceneSettings.RenderProps.View.Bounds.BottomLeft;
					unit = sceneSettings.RenderProps.View.Bounds.BottomLeft - sceneSettings.RenderProps.View.Bounds.TopRight;
					break;
				case 2:
					iloc = sceneSettings.RenderProps.View.Bounds.TopLeft;
					unit = sceneSettings.RenderProps.View.Bounds.TopLeft - sceneSettings.RenderProps.View.Bounds.BottomRight;
					break;
				case 3:
					iloc = sceneSettings.RenderProps.View.Bounds.TopRight;
					unit = sceneSettings.RenderProps.View.Bounds.TopRight - sceneSettings.RenderProps.View.Bounds.BottomLeft;
					break;
			}

			BrireLix.Spatial.Intersection intrsctn = shape.IntersectLine( iloc, unit, out len2 );

			if ( intrsctn == BrireLix.Spatial.Intersection.Empty )
			{
				break;
			}
			else
			{
				yield return sceneSettings.RenderProps.WorldCoordsToScreenF( iloc + unit * ( double )len2 + translate );
			}
		}
	}

	private static System.Drawing.PointF GetAnnotationLocation( BrireLix.Spatial.VU.Scene.SceneSettings sceneSettings, Geometry shape, int width, int height )
	{
		// Uses the shape's centroid on screen when it lies more than 20 pixels inside the drawing
		// area. Otherwise it falls back to the centroid of the candidate hit points, which is
		// PointF.Empty when fewer than three hits exist.
		PointF tmpLoc = sceneSettings.RenderProps.WorldCoordsToScreenF( shape.Centroid().UnderlyingPoint );

		if ( !IsInside( new RectangleF( sceneSettings.RenderProps.DrawingOriginX, sceneSettings.RenderProps.DrawingOriginY, width, height ), tmpLoc, 20.0f ) )
		{
			tmpLoc = Centroid( GetCandidateLocations( sceneSettings, shape, width, height ) );
		}

		return tmpLoc;
	}

	/// <summary>
	/// Formats a label value with the layer's TextFormat for the listed numeric types and DateTime,
	/// and with ToString for anything else. Null or DBNull give an empty string, which callers
	/// treat as no label. An exception while formatting sets the suppression flag, and both that
	/// case and an already-set flag return the suppressed-annotation resource text.
	/// </summary>
	private string FormatValue( BrireLix.Spatial.VU.Layer layer, object dataItem )
	{
		if ( dataItem == DBNull.Value || dataItem == null )
		{
			return string.Empty;
		}

		if ( this.annotationSuppressed )
		{
			return Resources.SIDGRE_1128_ANNOTATION_SUPPRESSED;
		}

		Type origType = dataItem.GetType();
		string valueString = string.Empty;

		try
		{
			if ( origType == typeof( double ) )
			{
				valueString = Convert.ToDouble( dataItem ).ToString( layer.TextFormat );
			}
			else if ( origType == typeof( System.Single ) )
			{
				valueString = Convert.ToSingle( dataItem ).ToString( layer.TextFormat );
			}
			else if ( origType == typeof( int ) )
			{
				valueString = Convert.ToInt32( dataItem ).ToString( layer.TextFormat );
			}
			else if ( origType == typeof( short ) )
			{
				valueString = Convert.ToInt16( dataItem ).ToString( layer.TextFormat );
			}
			else if ( origType == typeof( byte ) )
			{
				valueString = Convert.ToByte( dataItem ).ToString( layer.TextFormat );
			}
			else if ( origType == typeof( System.Decimal ) )
			{
				valueString = Convert.ToDecimal( dataItem ).ToString( layer.TextFormat );
			}
			else if ( origType == typeof( System.DateTime ) )
			{
				valueString = Convert.ToDateTime( dataItem ).ToString( layer.TextFormat );
			}
			else
			{
				valueString = dataItem.ToString();
			}
		}
		catch ( System.Exception )
		{
			this.annotationSuppressed = true;
			valueString = Resources.SIDGRE_1128_ANNOTATION_SUPPRESSED;
		}

		return valueString;
	}

	public BrireLix.Spatial.ViewRenderer.GDIRenderer GetGdiRenderer()
	{
		return this.gdiRenderer;
	}

	/// <summary>
	/// The GDI renderer is the one DrawTrackedGeometries draws through, so it has to be set before
	/// tracked geometry is drawn.
	/// </summary>
	public void SetGdiRenderer( BrireLix.Spatial.ViewRenderer.GDIRenderer gdiRenderer )
	{
		this.gdiRenderer = gdiRenderer;
	}

	private void DrawVertexNumber( BrireLix.Spatial.VU.Scene.SceneSettings settings, Graphics iGraphics, int count, System.Drawing.PointF point )
	{
		iGraphics.DrawString( count.ToString(), settings.Engine.EditHandleNumberFont, settings.Engine.EditHandleNumberBrush, point );
	}

	/// <summary>
	/// Hit-tests a pixel against the handles stored by the last DrawEditHandles, in stored order:
	/// selected vertex, hooked vertex, then the sampled visible ones. It returns the vertex index
	/// of the first handle within half the handle image size on both axes, or -1 when none matches.
	/// Example: with half sizes 4, a handle at (100, 100) matches a click at (103, 98) but not one
	/// at (105, 100).
	/// </summary>
	public int FindEditVertex( int xPixel, int yPixel )
	{
		// use the image database to find the localtion of the vertex
		for ( int i = 0; i < this.editHandles.Count; i++ )
		{
			EditHandle vi = this.editHandles[ i ];
			float dx = Math.Abs( vi.Location.X - xPixel );
			float dy = Math.Abs( vi.Location.Y - yPixel );

			if ( dx <= this.handleHalfWidth && dy <= this.handleHalfHeight )
			{
				return vi.VertexIndex;
			}
		}

		return -1;
	}

	/// <summary>
	/// Implementation which draws editing geometry - skeleton. 
	/// </summary>
	private void DrawEditHandles( System.Drawing.Graphics graphics, BrireLix.Spatial.VU.Scene.SceneSettings sceneSettings, int width, int height )
	{
		// Image sizes are converted from the image's own resolution to the target Graphics' DPI;
		// for example, a 16-pixel image at 96 dpi drawn on a 144-dpi Graphics is 24 pixels.
		int ImageHeight( System.Drawing.Image image ) => ( int )( image.Height * graphics.DpiY / image.VerticalResolution );
		int ImageWidth( System.Drawing.Image image ) => ( int )( image.Width * graphics.DpiX / image.HorizontalResolution );

		if ( sceneSettings.Engine.EditGeometry == null )
		{
			return;
		}

		// initialization
		BrireLix.Spatial.IVertexEditable vertexEditable = sceneSettings.Engine.EditGeometry != null ?
			sceneSettings.Engine.EditGeometry.BaseObject() as BrireLix.Spatial.IVertexEditable : null;

		if ( vertexEditable == null )
		{
			return;
		}

		System.Drawing.Image editImage = sceneSettings.Engine.EditVertexHandleImage;
		// The half sizes are kept in fields so FindEditVertex hit-tests against the same handle
		// size that was drawn.
		this.handleHalfWidth = ImageWidth( editImage ) / 2;
		this.handleHalfHeight = ImageHeight( editImage ) / 2;

		// editHandles is rebuilt on every call. The selected vertex goes first when its index is
		// valid, the hooked vertex second when valid and different, and a sample of the on-screen
		// vertices after them. count records how many of these special entries lead the list.
		this.editHandles.Clear();
		int count = 0;

		int highlightedVertex = -1;
		int hookedVertex = -1;

		BrireLix.Spatial.ViewRenderer.RenderProperties renderProps = sceneSettings.RenderProps;

		// draw selected and dehighlighted markers along with vertex number

		if ( sceneSettings.Engine.SelectedEditVertex >= 0 && sceneSettings.Engine.SelectedEditVertex < vertexEditable.EditableVertexCount )
		{
			count++;

			highlightedVertex = this.editHandles.Count;
			var renderPoint = vertexEditable.GetEditableVertex( sceneSettings.Engine.SelectedEditVertex );
			renderProps.WorldCoordsToScreen( ref renderPoint );
			editHandles.Add( new EditHandle() { VertexIndex = sceneSettings.Engine.SelectedEditVertex, Location = new System.Drawing.PointF( ( float )renderPoint.X, ( float )renderPoint.Y ) } );
		}

		if ( sceneSettings.Engine.HookedEditVertex >= 0 && sceneSettings.Engine.HookedEditVertex < vertexEditable.EditableVertexCount && sceneSettings.Engine.HookedEditVertex != sceneSettings.Engine.SelectedEditVertex )
		{
			count++;

			hookedVertex = this.editHandles.Count;
			var renderPoint = vertexEditable.GetEditableVertex( sceneSettings.Engine.HookedEditVertex );
			renderProps.WorldCoordsToScreen( ref renderPoint );
			editHandles.Add( new EditHandle() { VertexIndex = sceneSettings.Engine.HookedEditVertex, Location = new System.Drawing.PointF( ( float )renderPoint.X, ( float )renderPoint.Y ) } );
		}

		// collect all visible edit verticies
		var visibleHandles = new List<EditHandle>();
		for ( int i = 0; i < vertexEditable.EditableVertexCount; i++ )
		{
			if ( i == sceneSettings.Engine.SelectedEditVertex || i == sceneSettings.Engine.HookedEditVertex )
			{
				continue;
			}

			var renderPoint = vertexEditable.GetEditableVertex( i );
			renderProps.WorldCoordsToScreen( ref renderPoint );

			// Only vertices inside the view's pixel rectangle, edges included, become candidates.
			if ( renderPoint.X >= 0 && renderPoint.X <= width && renderPoint.Y >= 0 && renderPoint.Y <= height )
			{
				visibleHandles.Add( new EditHandle() { VertexIndex = i, Location = new System.Drawing.PointF( ( float )renderPoint.X, ( float )renderPoint.Y ) } );
			}
		}

		// Vertices are sampled at a fractional stride so that about MaxEditHandles at most are
		// drawn. Example: 250 visible vertices and a limit of 100 give a stride of 2.5, picking
		// indices 0, 2, 5, 7, 10 and so on, 100 handles in all. A stride below 1 is raised to 1,
		// so every vertex is kept. A limit of 0 makes the stride infinite and keeps only the first
		// vertex.
		double stepping = ( ( double )visibleHandles.Count ) / sceneSettings.Engine.MaxEditHandles;

		if ( stepping < 1.0 )
		{
			stepping = 1.0;
		}

		double i1 = 0;


		// add visible edit verticies to draw at a resolution to limit drawn points

		while ( i1 < visibleHandles.Count )
		{
			int i2 = ( int )Math.Truncate( i1 );
			var vi = visibleHandles[ i2 ];
			editHandles.Add( vi );
			i1 += stepping;
		}

		// draw regular editor dots with vertex number

		for ( var index1 = count; index1 < editHandles.Count; index1++ )
		{
			// Regular handles are drawn first, centred on their vertex, with the vertex number to
			// the right when enabled. The special handles are drawn afterwards so they paint on
			// top.
			var vi1 = editHandles[ index1 ];

			System.Drawing.PointF screenPt = vi1.Location;
			graphics.DrawImage( editImage, new System.Drawing.PointF( screenPt.X - this.handleHalfWidth, screenPt.Y - this.handleHalfHeight ) );

			if ( sceneSettings.Engine.DrawEditVertexNumbers )
			{
				this.DrawVertexNumber( sceneSettings, graphics, vi1.VertexIndex, new PointF( screenPt.X + 2 * this.handleHalfWidth, screenPt.Y ) );
			}
		}

		// draw selected editor dots
		if ( highlightedVertex != -1 )
		{
			// The selected handle uses its own image, centred horizontally with its bottom edge on
			// the vertex.
			var ti = highlightedVertex;
			var vi = editHandles[ ti ];

			System.Drawing.PointF screenPt = vi.Location;

			System.Drawing.Image highlightSelectImage = sceneSettings.Engine.EditVertexSelectedHandleImage;

			graphics.DrawImage( highlightSelectImage, new System.Drawing.PointF( screenPt.X - ImageWidth( highlightSelectImage ) / 2, screenPt.Y - ImageHeight( highlightSelectImage ) ) );


			if ( sceneSettings.Engine.DrawEditVertexNumbers )
			{
				this.DrawVertexNumber( sceneSettings, graphics, vi.VertexIndex, new PointF( screenPt.X + ImageWidth( highlightSelectImage ) / 2, screenPt.Y ) );
			}
		}

		// draw hooked editor dots
		if ( hookedVertex != -1 )
		{
			// The hooked vertex uses the regular handle image, drawn after the others so it stays
			// visible.
			var ti = hookedVertex;
			var vi = editHandles[ ti ];

			System.Drawing.PointF screenPt = vi.Location;

			graphics.DrawImage( editImage, new System.Drawing.PointF( screenPt.X - this.handleHalfWidth, screenPt.Y - this.handleHalfHeight ) );


			if ( sceneSettings.Engine.DrawEditVertexNumbers )
			{
				this.DrawVertexNumber( sceneSettings, graphics, vi.VertexIndex, new PointF( screenPt.X + this.handleHalfWidth, screenPt.Y ) );
			}
		}
	}

	/// <summary>
	/// Handles the display of movement for the various tool items.
	/// </summary>
	private void DrawEditGeometry( BrireLix.Spatial.Geometry g, System.Drawing.Graphics graphics, BrireLix.Spatial.VU.Scene.SceneSettings sceneSettings )
	{
		// Draws the edit geometry directly with GDI, recursing into collections and multi-part
		// geometries. Images are drawn into the parallelogram given by their base point and axes.
		// Line strings use the edit pen, and polygons are filled with the edit brush and outlined
		// with the edit pen. Other geometry kinds draw nothing.
		BrireLix.Spatial.ViewRenderer.RenderProperties renderProps = sceneSettings.RenderProps;

		// find geometry type to draw in
		g = g.BaseObject();

		switch ( g.GeometryCode )
		{
			case GeometryTypeCode.GeometryCollection:
				foreach ( Geometry subGeom in ( g as GeometryCollection ).Objects )
				{
					this.DrawEditGeometry( subGeom, graphics, sceneSettings );
				}
				break;
			case GeometryTypeCode.Image2D:
				{
					BrireLix.Spatial.Image2D img = g as BrireLix.Spatial.Image2D;

					PointF[] ptsa = new PointF[ 3 ];
					// DrawImage with three points maps the image's upper-left, upper-right and
					// lower-left corners. BasePoint + Vy therefore becomes the top-left corner and
					// BasePoint the bottom-left.
					ptsa[ 0 ] = renderProps.WorldCoordsToScreenF( img.BasePoint + img.Vy );
					ptsa[ 1 ] = renderProps.WorldCoordsToScreenF( img.BasePoint + img.Vy + img.Vx );
					ptsa[ 2 ] = renderProps.WorldCoordsToScreenF( img.BasePoint );

					if ( !( img.Image is System.Drawing.Image imgg ) )
					{
						break;
					}

					graphics.DrawImage( imgg, ptsa );
				}
				break;
			case GeometryTypeCode.Image3D:
				{
					BrireLix.Spatial.Image3D img = g as BrireLix.Spatial.Image3D;

					PointF[] ptsa = new PointF[ 3 ];
					ptsa[ 0 ] = renderProps.WorldCoordsToScreenF( img.BasePoint3D + img.Vy3D );
					ptsa[ 1 ] = renderProps.WorldCoordsToScreenF( img.BasePoint3D + img.Vy3D + img.Vx3D );
					ptsa[ 2 ] = renderProps.WorldCoordsToScreenF( img.BasePoint3D );

					if ( !( img.Image is System.Drawing.Image imgg ) )
					{
						break;
					}

					graphics.DrawImage( imgg, ptsa );
				}
				break;
			case GeometryTypeCode.LineString:
				{
					BrireLix.Spatial.LineString l = g as BrireLix.Spatial.LineString;
					System.Drawing.Point[] pts = renderProps.WorldCoordsToScreen( l.VertexList );

					// Two or more points draw as a polyline, and a single point is passed as a
					// zero-length line; an empty list draws nothing.
					if ( pts.Length > 1 )
					{
						graphics.DrawLines( sceneSettings.Engine.EditPen, pts );
					}
					else if ( pts.Length == 1 )
					{
						graphics.DrawLine( sceneSettings.Engine.EditPen, pts[ 0 ], pts[ 0 ] );
					}
					break;
				}
			case GeometryTypeCode.LineStringZ:
				{
					BrireLix.Spatial.LineStringZ l = g as BrireLix.Spatial.LineStringZ;
					System.Drawing.Point[] pts = renderProps.WorldCoordsToScreen( l.VertexList );

					if ( pts.Length > 1 )
					{
						graphics.DrawLines( sceneSettings.Engine.EditPen, pts );
					}
					else if ( pts.Length == 1 )
					{
						graphics.DrawLine( sceneSettings.Engine.EditPen, pts[ 0 ], pts[ 0 ] );
					}
				}
				break;
			case GeometryTypeCode.MultiLineString:
				// recurcive call
				foreach ( BrireLix.Spatial.LineString ls in ( g as BrireLix.Spatial.MultiLineString ).Objects )
				{
					this.DrawEditGeometry( ls, graphics, sceneSettings );
				}
				break;
			case GeometryTypeCode.MultiLineStringZ:
				// recurcive call
				foreach ( BrireLix.Spatial.LineStringZ ls in ( g as BrireLix.Spatial.MultiLineStringZ ).Objects )
				{
					this.DrawEditGeometry( ls, graphics, sceneSettings );
				}
				break;
			case GeometryTypeCode.MultiPolygon:
				// recurcive call
				foreach ( BrireLix.Spatial.Polygon p2D in ( g as BrireLix.Spatial.MultiPolygon ).Objects )
				{
					this.DrawEditGeometry( p2D, graphics, sceneSettings );
				}
				break;
			case GeometryTypeCode.MultiPolygonZ:
				// recurcive call
				foreach ( BrireLix.Spatial.PolygonZ p3D in ( g as BrireLix.Spatial.MultiPolygonZ ).Objects )
				{
					this.DrawEditGeometry( p3D, graphics, sceneSettings );
				}
				break;
			case GeometryTypeCode.PolygonZ:
				{
					BrireLix.Spatial.PolygonZ p = g as BrireLix.Spatial.PolygonZ;
					// An outer ring with one vertex or fewer, or one that converts to two screen
					// points or fewer, is skipped because it encloses no area.
					if ( p.OuterRing.VertexCount <= 1 )
					{
						break;
					}

					if ( p.NumInteriorRings() == 0 )
					{
						System.Drawing.Point[] pts = renderProps.WorldCoordsToScreen( p.OuterRing.VertexList );
						if ( pts.Length <= 2 )
						{
							break;
						}

						graphics.FillPolygon( sceneSettings.Engine.EditBrush, pts );
						graphics.DrawPolygon( sceneSettings.Engine.EditPen, pts );
					}
					else
					{
						// for some reason we moved from polypolygon to this.  This function is very expensive in tht;e geometry library
						GraphicsPath gp = new GraphicsPath();
						var pts = renderProps.WorldCoordsToScreen( p.OuterRing.VertexList );
						if ( pts.Length <= 2 )
						{
							gp.Dispose();
							break;
						}

						// Holes are added to the outer ring as further figures of one path, and
						// the path's default alternate fill mode leaves their areas unfilled.
						// Interior rings with two screen points or fewer are left out.
						gp.AddPolygon( renderProps.WorldCoordsToScreen( p.OuterRing.VertexList ) );
						for ( int i = 0; i < p.NumInteriorRings(); i++ )
						{
							pts = renderProps.WorldCoordsToScreen( p.InteriorRings[ i ].VertexList );
							if ( pts.Length > 2 )
							{
								gp.AddPolygon( pts );
							}
						}

						graphics.FillPath( sceneSettings.Engine.EditBrush, gp );
						graphics.DrawPath( sceneSettings.Engine.EditPen, gp );
						gp.Dispose();
					}
				}
				break;
			case GeometryTypeCode.Polygon:  // a polygon may have holes.  draw it in 2 parts as a difference
				{
					BrireLix.Spatial.Polygon p = g as BrireLix.Spatial.Polygon;
					if ( p.OuterRing.VertexCount <= 1 )
					{
						break;
					}

					if ( p.NumInteriorRings() == 0 )
					{
						System.Drawing.Point[] pts = renderProps.WorldCoordsToScreen( p.OuterRing.VertexList );
						if ( pts.Length <= 2 )
						{
							break;
						}

						graphics.FillPolygon( sceneSettings.Engine.EditBrush, pts );
						graphics.DrawPolygon( sceneSettings.Engine.EditPen, pts );
					}
					else
					{
						// for some reason we moved from polypolygon to this.  This function is very expensive in tht;e geometry library
						GraphicsPath gp = new GraphicsPath();
						System.Drawing.Point[] pts = renderProps.WorldCoordsToScreen( p.OuterRing.VertexList );
						if ( pts.Length <= 2 )
						{
							gp.Dispose();
							break;
						}

						// Holes are handled as in the 3D case: outer and inner rings form one
						// path, and interior rings of two points or fewer are left out.
						gp.AddPolygon( renderProps.WorldCoordsToScreen( p.OuterRing.VertexList ) );
						for ( int i = 0; i < p.NumInteriorRings(); i++ )
						{
							pts = renderProps.WorldCoordsToScreen( p.InteriorRings[ i ].VertexList );
							if ( pts.Length > 2 )
							{
								gp.AddPolygon( pts );
							}
						}

						graphics.FillPath( sceneSettings.Engine.EditBrush, gp );
						graphics.DrawPath( sceneSettings.Engine.EditPen, gp );
						gp.Dispose();
					}
				}
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Method to display the tracking of the mouse pointer for the various tool items.
	/// </summary>
	public void DrawTrackedGeometries( System.Drawing.Graphics graphics, BrireLix.Spatial.VU.Scene.SceneSettings sceneSettings )
	{
		// Draws the tracked geometries through the GDI renderer onto the given Graphics, so
		// SetGdiRenderer must have been called first. When the mouse location and the tracked base
		// point are both known, a transform built from their difference is combined with the
		// current one for the duration of the drawing. The original transform is restored at the
		// end.
		if ( !sceneSettings.Engine.TrackingGeometryActive || sceneSettings.Engine.TrackedGeometry == null )
		{
			return;
		}

		var renderProps = sceneSettings.RenderProps;
		var mouseWorldLoc = sceneSettings.Engine.MouseWorldLocation();

		graphics.SmoothingMode = SmoothingMode.HighQuality;

		// The renderer's Graphics is replaced for this call and is not put back afterwards.
		gdiRenderer.Graphics = graphics;
		var currentTransform = renderProps.Transform;

		if ( !mouseWorldLoc.IsNull )
		{
			if ( !sceneSettings.Engine.TrackedGeometryBasePoint.IsNull )
			{
				var transform2 = new BrireLix.Spatial.PerspectiveTransform( mouseWorldLoc - sceneSettings.Engine.TrackedGeometryBasePoint );
				renderProps.Transform = transform2 * renderProps.Transform;
			}
		}

		foreach ( BrireLix.Spatial.Geometry geom in sceneSettings.Engine.TrackedGeometries )
		{
			this.DrawGeometry( gdiRenderer, 0, geom, sceneSettings.Engine.TrackedGeometryRenderSet.Current, sceneSettings.Engine.TrackedGeometryRenderSet.CurrentBorder, renderProps );
		}

		// renderProps is the scene's shared render properties object, so the saved transform is
		// put back; otherwise the offset would apply to everything drawn later.
		renderProps.Transform = currentTransform;
	}

	// include graphics draw when EditGeometry is setup
	// to be displayed in the window in partialdraw
	internal void DrawEditOverlay( 
		System.Drawing.Graphics g, 
		BrireLix.Spatial.VU.Scene.SceneSettings sceneSettings, 
		BrireLix.Spatial.ViewRenderer.IViewRenderer v, 
		Rectangle clipRectangle )
	{
		// Redraws the edit geometry and its handles for a partial redraw, using the clip
		// rectangle's size as the view size for the visible-vertex test. Unlike DrawScene, it
		// draws the geometry without checking SkeletonEditing.
		if ( sceneSettings.Engine.EditGeometry == null )
		{
			return;
		}

		// Draw selected attributes for a geometry in its permanent location
		this.DrawEditGeometry( sceneSettings.Engine.EditGeometry, g, sceneSettings );

		// Draw tool item tracking with mouse movement
		this.DrawEditHandles( g, sceneSettings, clipRectangle.Width, clipRectangle.Height );

	}

	/// <summary>
	/// The list is live: lights added to it are pushed to the renderer, by index, on the next
	/// paint.
	/// </summary>
	public LightList GetLights()
	{
		return this.lights;
	}

	private void UpdateLights( BrireLix.Spatial.VU.Scene.SceneSettings settings, BrireLix.Spatial.ViewRenderer.IViewRenderer viewRenderer )
	{
		// Each paint pushes every light to the renderer's list at the same index, first re-mapping
		// scene-relative lights onto the current view axes and centre. Without a renderer light
		// list nothing is updated.
		if ( viewRenderer == null || viewRenderer.LightList == null )
		{
			return;
		}

		for ( int lIndex = 0; lIndex < this.lights.Count; lIndex++ )
		{
			if ( this.lights[ lIndex ].SceneRelative )
			{
				this.lights[ lIndex ].Map( settings.RenderProps.Axes.X, settings.RenderProps.Axes.Y, settings.RenderProps.Axes.Z, settings.RenderProps.View.Center );
			}

			viewRenderer.LightList.Update( lIndex, this.lights[ lIndex ] );
		}
	}

	/// <summary>
	/// Adds a handler without a lock. The current delegate is read, combined with cb and written
	/// back only if the field still holds what was read. If another thread changed it in between,
	/// CompareExchange returns the newer value and the loop retries with it. Every add and remove
	/// below uses the same pattern.
	/// </summary>
	public void AddDrawCompleted( EventHandler cb )
	{
		EventHandler priorHandler = drawCompleted;
		EventHandler comparisonHandler;

		do
		{
			comparisonHandler = priorHandler;
			EventHandler combinedHandler = System.Delegate.Combine( comparisonHandler, cb ) as EventHandler;
			priorHandler = System.Threading.Interlocked.CompareExchange<EventHandler>( ref drawCompleted, combinedHandler, comparisonHandler );
		} while ( priorHandler != comparisonHandler );
	}

	/// <summary>
	/// Removal uses the same retry loop; removing a handler that is not subscribed leaves the
	/// delegate unchanged.
	/// </summary>
	public void RemoveDrawCompleted( EventHandler cb )
	{
		EventHandler priorHandler = drawCompleted;
		EventHandler comparisonHandler;

		do
		{
			comparisonHandler = priorHandler;
			EventHandler combinedHandler = System.Delegate.Remove( comparisonHandler, cb ) as EventHandler;
			priorHandler = System.Threading.Interlocked.CompareExchange<EventHandler>( ref drawCompleted, combinedHandler, comparisonHandler );
		} while ( priorHandler != comparisonHandler );
	}

	/// <summary>
	/// Raised at the end of DrawScene, before the stopwatch stops, on the thread that called Draw.
	/// </summary>
	protected void OnDrawCompleted()
	{
		if ( drawCompleted != null )
		{
			drawCompleted( this, new EventArgs() );
		}
	}

	public void AddDrawStarting( EventHandler cb )
	{
		EventHandler priorHandler = drawStarting;
		EventHandler comparisonHandler;

		do
		{
			comparisonHandler = priorHandler;
			EventHandler combinedHandler = System.Delegate.Combine( comparisonHandler, cb ) as EventHandler;
			priorHandler = System.Threading.Interlocked.CompareExchange<EventHandler>( ref drawStarting, combinedHandler, comparisonHandler );
		} while ( priorHandler != comparisonHandler );
	}

	public void RemoveDrawStarting( EventHandler cb )
	{
		EventHandler priorHandler = drawStarting;
		EventHandler comparisonHandler;

		do
		{
			comparisonHandler = priorHandler;
			EventHandler combinedHandler = System.Delegate.Remove( comparisonHandler, cb ) as EventHandler;
			priorHandler = System.Threading.Interlocked.CompareExchange<EventHandler>( ref drawStarting, combinedHandler, comparisonHandler );
		} while ( priorHandler != comparisonHandler );
	}

	/// <summary>
	/// Raised after lights are updated and the queues cleared, before the renderer's StartDraw.
	/// </summary>
	protected void OnDrawStarting()
	{
		if ( drawStarting != null )
		{
			drawStarting( this, new EventArgs() );
		}
	}

	public void AddLayerLoaded( EventHandler cb )
	{
		EventHandler priorHandler = layerLoaded;
		EventHandler comparisonHandler;

		do
		{
			comparisonHandler = priorHandler;
			EventHandler combinedHandler = System.Delegate.Combine( comparisonHandler, cb ) as EventHandler;
			priorHandler = System.Threading.Interlocked.CompareExchange<EventHandler>( ref layerLoaded, combinedHandler, comparisonHandler );
		} while ( priorHandler != comparisonHandler );
	}

	public void RemoveLayerLoaded( EventHandler cb )
	{
		EventHandler priorHandler = layerLoaded;
		EventHandler comparisonHandler;

		do
		{
			comparisonHandler = priorHandler;
			EventHandler combinedHandler = System.Delegate.Remove( comparisonHandler, cb ) as EventHandler;
			priorHandler = System.Threading.Interlocked.CompareExchange<EventHandler>( ref layerLoaded, combinedHandler, comparisonHandler );
		} while ( priorHandler != comparisonHandler );
	}

	/// <summary>
	/// Raised from LayerLoader_Loaded with the loader that finished as the sender.
	/// </summary>
	protected void OnLayerLoaded( object sender )
	{
		if ( layerLoaded != null )
		{
			layerLoaded( sender as object, new EventArgs() );
		}
	}

	/// <summary>
	/// Returns the duration of the current or last DrawScene in milliseconds; the stopwatch is
	/// reset at the start of each paint.
	/// </summary>
	public long GetElapsedMilliseconds()
	{
		return this.stopwatch.ElapsedMilliseconds;
	}

	/// <summary>
	/// Polled by the layer and geometry loops and reset to false when each paint starts.
	/// </summary>
	private bool cancelled = false;
	/// <summary>
	/// Copied from the scene settings on each paint; DrawGeometry reads it to choose between
	/// surface, section or both.
	/// </summary>
	private BrireLix.Spatial.VU.Scene.WireframeDrawModeEnum wireframeDrawMode = BrireLix.Spatial.VU.Scene.WireframeDrawModeEnum.None;

	/// <summary>
	/// Holds the layers chosen for the current paint, in draw order, and is exposed through
	/// GetDrawLayers.
	/// </summary>
	private System.Collections.Generic.List<BrireLix.Spatial.VU.Layer> drawLayers = new System.Collections.Generic.List<BrireLix.Spatial.VU.Layer>();
	/// <summary>
	/// The snapshot comes from the renderer and is discarded after each paint. snapshotCopy is the
	/// clone the detached Graphics draws on, kept until the next GetDetachedGraphics call.
	/// </summary>
	private System.Drawing.Image snapshot;
	private System.Drawing.Image snapshotCopy;
	private System.Drawing.Graphics detachedGraphics;

	/// <summary>
	/// Set when FormatValue throws, and cleared for each geometry and each grid layer.
	/// </summary>
	private bool annotationSuppressed;
	private BrireLix.Spatial.ViewRenderer.GDIRenderer gdiRenderer;
	/// <summary>
	/// Per-paint queues filled by the layer drawers and drained by DrawOverlays, DrawImages and
	/// DrawCharts, then cleared at the start of DrawScene.
	/// </summary>
	private System.Collections.Generic.List<AnnotationItem> annotations = new System.Collections.Generic.List<AnnotationItem>();
	private System.Collections.Generic.List<BrireLix.Spatial.VU.ImageItem> imageItems = new List<BrireLix.Spatial.VU.ImageItem>();
	private System.Collections.Generic.List<BrireLix.Spatial.VU.ChartItem> chartItems = new System.Collections.Generic.List<BrireLix.Spatial.VU.ChartItem>();
	/// <summary>
	/// Pens for the axis gizmo; DrawAxisArrow resets their width each time it uses one.
	/// </summary>
	private System.Drawing.Pen redPen = new System.Drawing.Pen( System.Drawing.Color.Red, 3 );
	private System.Drawing.Pen greenPen = new System.Drawing.Pen( System.Drawing.Color.Green, 3 );
	private System.Drawing.Pen bluePen = new System.Drawing.Pen( System.Drawing.Color.Blue, 3 );
	/// <summary>
	/// Font for attributions and axis labels, with its family name taken from a resource string.
	/// </summary>
	private System.Drawing.Font tahoma8 = new System.Drawing.Font( Resources.SIDGRE_2265_TAHOMA, 8, System.Drawing.FontStyle.Regular );
	/// <summary>
	/// Half the edit handle image size in target pixels, kept for FindEditVertex hit-testing.
	/// </summary>
	private int handleHalfWidth;
	private int handleHalfHeight;
	/// <summary>
	/// Event delegates that are changed only through the lock-free Add and Remove methods.
	/// </summary>
	private System.EventHandler drawCompleted;
	private System.EventHandler drawStarting;
	private System.EventHandler layerLoaded;

	/// <summary>
	/// Handles from the last DrawEditHandles call, in hit-test priority order.
	/// </summary>
	private System.Collections.Generic.List<EditHandle> editHandles = new System.Collections.Generic.List<EditHandle>();
	private BrireLix.Spatial.LightList lights = new BrireLix.Spatial.LightList();
	/// <summary>
	/// Times each DrawScene from its reset to the end of the completion callbacks.
	/// </summary>
	private System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
}
