/*
 * Places a printable 3D scene inside a DevExpress report. It keeps a saved view (centre, scale,
 * depth, orientation, axis vectors) plus a scene index and zoom mode, all serialized with the
 * report layout. During layout, CreateBrick makes a SceneBrick for the control, and
 * PutStateToBrick copies the report's current data row into it; the brick turns that row into a
 * geometry. When a page is drawn, SceneBrickExporter finds the scene settings for the control's
 * ViewIndex in the static SceneManager and saves their view state. It then applies the control's
 * view, zooms to fixed bounds if asked, and pans or zooms to the row geometry. Finally it renders
 * inside the border, draws the border and puts the saved view state back. SceneManager must be
 * assigned before printing, or Draw throws.
 */
using System;
using DevExpress.XtraReports.UI;

using System.ComponentModel;
using DevExpress.Utils.Serializing;

using DevExpress.Utils.Design;
using System.Drawing;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Native;


namespace BrireLix.Spatial.Reporting
{
   [ToolboxBitmap24("BrireLix.Spatial.Reporting.Resources.Scene.png, BrireLix.Spatial.Reporting")]
   [ToolboxBitmap32("BrireLix.Spatial.Reporting.Resources.Scene.png, BrireLix.Spatial.Reporting")]
   public class Scene : XRControl
   {
      /// <summary>
      /// Backing store for nearly every view property below, so designer edits go straight into
      /// this bookmark; the exporter applies it with SetViewState.
      /// </summary>
      private BrireLix.Spatial.VU.LocationBookmark m_view = new VU.LocationBookmark();

      public Scene()
      {
      }                        
      private bool m_setOrientation = false;
      private ViewZoomEnum m_setZoom = ViewZoomEnum.None;
      private bool m_useBounds = false;
      private BoundingBox m_setBounds;
      private int m_viewIndex;
      /// <summary>
      /// Shared by every Scene and by the exporter; it is the only source of scene settings for
      /// printing and for the SceneSettings properties.
      /// </summary>
      public static BrireLix.Spatial.VU.SceneManager SceneManager;
      /// <summary>
      /// Fallback zoom box, 100 units on each axis from the origin, used when UseBounds is on but
      /// ViewBounds is null or flat.
      /// </summary>
      public static BoundingBox SceneBounds = new BoundingBox(0, 0, 0, 100, 100, 100);
      
      /// <summary>
      /// Carries over only the Name, the bookmark contents (copied into the new control's own
      /// bookmark) and ViewIndex. OrientTo, ViewZoom, UseBounds and ViewBounds keep their default
      /// values in the copy.
      /// </summary>
      public Scene Clone()
      {
         Scene retVal = new Scene() { Name = this.Name };
         retVal.m_view.Copy(this.m_view);
         retVal.ViewIndex = this.ViewIndex;
         return retVal;
      }

      
      [
      Category("Spatial"),
      XtraSerializableProperty,
      ]
      public bool OrientTo
      {
         get
         {
            return m_setOrientation;
         }
         set
         {
            m_setOrientation = value;
         }
      }

      /// <summary>
      /// Chosen per control and applied after the saved view: None keeps it, Pan moves the centre
      /// to the row geometry's centroid, and Zoom fits the view to that geometry's bounds.
      /// </summary>
      public enum ViewZoomEnum
      {
         None,
         Pan,
         Zoom,
      }

      [
      Category("Spatial"),
      XtraSerializableProperty,
      ]
      public ViewZoomEnum ViewZoom
      {
         get
         {
            return m_setZoom;
         }
         set
         {
            m_setZoom = value;
         }
      }

      [
      Category("Spatial"),
      XtraSerializableProperty,
      ]
      public double ViewCenterX
      {
         get
         {
            return this.m_view.ViewCenter.X;
         }
         set
         {
            // A new point is built from the two unchanged components, so setting X alone keeps the
            // current Y and Z; the Y and Z setters work the same way.
            this.m_view.ViewCenter = new SPoint3D(value,m_view.ViewCenter.Y,m_view.ViewCenter.Z);
         }
      }
      [
      Category("Spatial"),
      XtraSerializableProperty,
      ]
      public double ViewCenterY
      {
         get
         {
            return this.m_view.ViewCenter.Y;
         }
         set
         {
            this.m_view.ViewCenter = new SPoint3D(m_view.ViewCenter.X,value,m_view.ViewCenter.Z);
         }
      }

      [
      Category("Spatial"),
      XtraSerializableProperty,
      ]
      public double ViewCenterZ
      {
         get
         {
            return this.m_view.ViewCenter.Z;
         }
         set
         {
            this.m_view.ViewCenter = new SPoint3D(m_view.ViewCenter.X,m_view.ViewCenter.Y,value);
         }
      }

      [
      Category("Spatial"),
      XtraSerializableProperty,
      ]
      public double ViewScale
      {
         get
         {
            return this.m_view.ViewScale;
         }
         set
         {
            m_view.ViewScale = value;
         }
      }

      [
      Category("Spatial"),
      XtraSerializableProperty,
      ]
      public bool UseScale
      {
         get
         {
            return this.m_view.UseScale;
         }
         set
         {
            m_view.UseScale = value;
         }
         
      }

      [
      Category("Spatial"),
      XtraSerializableProperty,
      ]
      public bool UseCenter
      {
         get
         {
            return this.m_view.UseCenter;
         }
         set
         {
            m_view.UseCenter = value;
         }
      }
      /// <summary>
      /// Applied before ViewZoom, so with ViewZoom set to Zoom and a row geometry present, the
      /// later zoom replaces this one.
      /// </summary>
      [
      Description("If true, dont use centre or scale, but the ViewBounds specified"),
      Category("Spatial"),
      XtraSerializableProperty,
      ]
      public bool UseBounds
      {
         get
         {
            return m_useBounds;
         }
         set
         {
            m_useBounds = value;
         }
      }
      
      /// <summary>
      /// Read only when UseBounds is true. A null box, or one with zero width or height, makes the
      /// exporter use SceneBounds instead.
      /// </summary>
      [
      Description("Bounds to zoom to. If empty then bounds are set automatically"),
      Category("Spatial"),
      XtraSerializableProperty,
      ]
      public BoundingBox ViewBounds
      {
         get
         {
            return this.m_setBounds;
         }
         set
         {
            this.m_setBounds = value;
         }
      }

      [
      Category("Spatial"),
      XtraSerializableProperty,
      ]
      public double ViewDepth
      {
         get
         {
            return this.m_view.ViewDepth;
         }
         set
         {
            m_view.ViewDepth = value;
         }
      }

      [
      Category("Spatial"),
      XtraSerializableProperty,
      ]
      public bool UseDepth
      {
         get
         {
            return this.m_view.UseDepth;
         }
         set
         {
            m_view.UseDepth = value;
         }
      }

      [
      Category("Spatial"),
      XtraSerializableProperty,
      ]
      public bool UseOrientation
      {
         get
         {
            return this.m_view.UseOrientation;
         }
         set
         {
            m_view.UseOrientation = value;
         }
      }

      [
      Category("Spatial"),
      XtraSerializableProperty,
      ]
      public double ViewDip
      {
         get
         {
            return this.m_view.ViewDip;
         }
         set
         {
            m_view.ViewDip = value;
         }
      }
      [
      Category("Spatial"),
      XtraSerializableProperty,
      ]
      public double ViewDirection
      {
         get
         {
            return this.m_view.ViewDirection;
         }
         set
         {
            m_view.ViewDirection = value;
         }
      }

      [
      Category("Spatial"),
      XtraSerializableProperty,
      ]
      public double ViewRotation
      {
         get
         {
            return this.m_view.ViewRotation;
         }
         set
         {
            m_view.ViewRotation = value;
         }
      }


      #region View State

      /// <summary>
      /// Passed to SceneManager.GetByIndexOrActive to choose which scene's settings print this
      /// control and the SceneSettings property.
      /// </summary>
      [
      Category("Spatial"),
      XtraSerializableProperty,
      ]
      public int ViewIndex
      {
         get
         {
            return m_viewIndex;
         }
         set
         {
            m_viewIndex = value;
         }
      }

      /// <summary>
      /// Hidden from the property grid but still serialized, so the view's axis vectors are saved
      /// and restored with the layout along with the visible settings.
      /// </summary>
      [
      Browsable(false),
      XtraSerializableProperty,
      ]
      public SPoint3D Vx
      {
         get
         {
            return m_view.Vx;
         }
         set
         {
            m_view.Vx = value;
         }
      }

      [
      Browsable(false),
      XtraSerializableProperty,
      ]
      public SPoint3D Vy
      {
         get
         {
            return this.m_view.Vy;
         }
         set
         {
            this.m_view.Vy = value;
         }
      }

      [
      Browsable(false),
      XtraSerializableProperty,
      ]
      public SPoint3D Vz
      {
         get
         {
            return this.m_view.Vz;
         }
         set
         {
            this.m_view.Vz = value;
         }
      }

      #endregion View State
      
            
      #region Layout

      protected override int DefaultHeight
      {
         get
         {
            return 400;
         }
      }

      protected override int DefaultWidth
      {
         get
         {
            return 500;
         }
      }

      #endregion Layout

      #region VU View 

      /// <summary>
      /// Excluded from designer serialization because the individual properties above already
      /// persist its contents. Setting it replaces the object that all those properties read and
      /// write.
      /// </summary>
      [
      Browsable(false),
      DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
      ]
      public VU.LocationBookmark View
      {
         get
         {
            return this.m_view;
         }
         set
         {
            this.m_view = value;
         }
      }

      #endregion

      /// <summary>
      /// The brick only holds a reference to this control; the child bricks are ignored because the
      /// scene is drawn as one image.
      /// </summary>
      protected override VisualBrick CreateBrick(VisualBrick[] childrenBricks)
      {
         return new SceneBrick(this);
      }

      protected override void PutStateToBrick(VisualBrick brick, DevExpress.XtraPrinting.PrintingSystemBase ps)
      {
         SceneBrick sceneBrick = brick as SceneBrick;

         if (sceneBrick != null)
         {
                     
            // Only a DataRowView counts as a row. Any other data source, or no current row, leaves
            // CurrentRow null, so Pan and Zoom modes find no geometry and keep the saved view.
            System.Data.DataRowView row = Report.GetCurrentRow() as System.Data.DataRowView;
            if (row != null)
            {                              
               sceneBrick.CurrentRow = row.Row;
            }
            else
            {
               sceneBrick.CurrentRow = null;
            }
         } 
         
         // The base call runs after the row is set, so the brick is fully prepared when its other
         // state is filled in.
         base.PutStateToBrick(brick, ps);
      }

      #region Access to Scene manager


      public BrireLix.Spatial.VU.Scene.SceneSettings SceneSettings
      {
         get
         {
            // The settings are looked up again on every read, so they follow any change to
            // ViewIndex or to the static SceneManager.
            return Scene.SceneManager.GetByIndexOrActive(this.ViewIndex).SceneSettings;
         }
      }

      public static BrireLix.Spatial.VU.Scene.SceneSettings ActiveSceneSettings
      {
         get
         {
            // Passes -1 rather than any control's ViewIndex.
            return Scene.SceneManager.GetByIndexOrActive(-1).SceneSettings;
         }
      }
 
      #endregion Access to Scene manager 

   }

   /// <summary>
   /// The attribute links this brick type to SceneBrickExporter, which does the actual drawing.
   /// </summary>
   [DevExpress.XtraPrinting.BrickExporters.BrickExporter(typeof(SceneBrickExporter))]
   public class SceneBrick : DevExpress.XtraPrinting.VisualBrick
   {
      private Scene m_scene;
      public SceneBrick(Scene scene)  
      {
         m_scene = scene;
      }


      public Scene Scene
      {
         get { return m_scene; }
         set { m_scene = value; }
      }

      private System.Data.DataRow m_currentRow = null;

      public System.Data.DataRow CurrentRow
      {
         get { return m_currentRow; }
         // Setting a row also recomputes CurrentGeometry from it with GetGeometry; a null row
         // clears the geometry.
         set
         {
            m_currentRow = value;
            if (m_currentRow != null)
            {
               m_currentGeometry = m_currentRow.GetGeometry();
            }
            else
               m_currentGeometry = null;
         }
      }

      private Geometry m_currentGeometry;

      public Geometry CurrentGeometry
      {
         get { return m_currentGeometry; }
         // Can be set directly, which replaces the geometry derived from the row until CurrentRow
         // is set again.
         set { m_currentGeometry = value; }
      }
      

   }

   public class SceneBrickExporter : DevExpress.XtraPrinting.BrickExporters.BrickExporter
   {
      public SceneBrickExporter() { }

      private SceneBrick GetBrick() 
      { 
         // Returns null when the exported brick is not a SceneBrick.
         return Brick as SceneBrick; 
      }

      [System.Obsolete]
      public override void Draw(System.Drawing.Graphics gr, System.Drawing.RectangleF rect)
      {
         if (Scene.SceneManager == null)
            throw new SpatialVUException("Scene manager not set, cannot print a spatial scene");

         SceneBrick brick = GetBrick();

         // These are the live scene settings, so every view change below must be undone at the end
         // of the method or it would leak into the next brick and the on-screen scene.
         BrireLix.Spatial.VU.Scene.SceneSettings settings = Scene.SceneManager.GetByIndexOrActive(GetBrick().Scene.ViewIndex).SceneSettings;
         SceneExportData data = new SceneExportData() { settings = settings, gr = gr, rect = rect };
         
         Geometry totalBounds = brick.CurrentGeometry;
         
         // Snapshot of the current view, restored as the last step of the method.
         VU.LocationBookmark viewState = settings.GetViewState();
         
         // first use the specified view zoom
         settings.SetViewState(brick.Scene.View);
         
         if (brick.Scene.UseBounds)
         {
            BoundingBox initBounds = brick.Scene.ViewBounds;
            // Example: a ViewBounds of (0,0,0)-(50,0,10) has zero height, so the 100-unit
            // SceneBounds is used instead.
            if (initBounds.IsNull || initBounds.Width() == 0 || initBounds.Height() == 0)
            {
               initBounds = Scene.SceneBounds;
            }
            Zoom(initBounds, ref data);
         }
         

         switch (brick.Scene.ViewZoom)
         {
            case Scene.ViewZoomEnum.Pan:
               if (totalBounds != null)
               {
                  // Only the centre moves here; scale and depth stay as set by the saved view or
                  // by the UseBounds zoom.
                  settings.RenderProps.View.Center = totalBounds.Centroid().UnderlyingPoint;
               }
               break;

            case Scene.ViewZoomEnum.Zoom:

               if (totalBounds != null)
               {
                  Zoom(totalBounds.Bounds(), ref data);
               }
               break;

            default:
            case Scene.ViewZoomEnum.None:
               break;
         }

         RectangleF rectMod = rect;
         // Inflating by minus the border width shrinks each side by that amount. A 500×400 rect
         // with a 2-unit border becomes 496×396, offset by 2, so the scene does not cover the
         // border.
         rectMod.Inflate(-brick.BorderWidth, -brick.BorderWidth);
         BrireLix.Spatial.VU.Scene.Functions.PrintScene(
            gr,
            System.Drawing.Rectangle.Round(rectMod),
            ViewRenderer.RendererType.GDIPlus,
            Scene.SceneManager.GetByIndexOrActive(GetBrick().Scene.ViewIndex).SceneSettings
            );
         
         if (brick.BorderWidth > 0)
         {
            using (System.Drawing.Pen borderPen = new System.Drawing.Pen(brick.BorderColor, brick.BorderWidth))
            {
               // Drawn after the scene on the full, unshrunk rect, so the border frames the
               // rendered area.
               gr.DrawRectangle(
                  borderPen,
                  System.Drawing.Rectangle.Round(rect)
                  );
            }
         }

         settings.SetViewState(viewState);
      }      
      
      

      /// <summary>
      /// IGraphics drawing path. It matches the GDI+ overload, with a DXPen for the border and
      /// GetUPI used for both axes while zooming.
      /// </summary>
      public override void Draw(DevExpress.XtraPrinting.IGraphics gr, System.Drawing.RectangleF rect)
      {
         if (Scene.SceneManager == null)
            throw new SpatialVUException("Scene manager not set, cannot print a spatial scene");

         SceneBrick brick = GetBrick();

         BrireLix.Spatial.VU.Scene.SceneSettings settings = Scene.SceneManager.GetByIndexOrActive(GetBrick().Scene.ViewIndex).SceneSettings;
         DevExpressExportData data = new DevExpressExportData() { settings = settings, gr = gr, rect = rect };

         Geometry totalBounds = brick.CurrentGeometry;

         VU.LocationBookmark viewState = settings.GetViewState();

         // first use the specified view zoom
         settings.SetViewState(brick.Scene.View);

         if (brick.Scene.UseBounds)
         {
            BoundingBox initBounds = brick.Scene.ViewBounds;
            if (initBounds.IsNull || initBounds.Width() == 0 || initBounds.Height() == 0)
            {
               initBounds = Scene.SceneBounds;
            }
            Zoom(initBounds, ref data);
         }


         switch (brick.Scene.ViewZoom)
         {
            case Scene.ViewZoomEnum.Pan:
               if (totalBounds != null)
               {
                  settings.RenderProps.View.Center = totalBounds.Centroid().UnderlyingPoint;
               }
               break;

            case Scene.ViewZoomEnum.Zoom:

               if (totalBounds != null)
               {
                  Zoom(totalBounds.Bounds(), ref data);
               }
               break;

            default:
            case Scene.ViewZoomEnum.None:
               break;
         }

         RectangleF rectMod = rect;
         rectMod.Inflate(-brick.BorderWidth, -brick.BorderWidth);
         BrireLix.Spatial.VU.Scene.Functions.PrintScene(
            gr,
            System.Drawing.Rectangle.Round(rectMod),
            Scene.SceneManager.GetByIndexOrActive(GetBrick().Scene.ViewIndex).SceneSettings
            );

         if (brick.BorderWidth > 0)
         {
            gr.DrawRectangle(
               new DevExpress.Drawing.DXPen(brick.BorderColor, brick.BorderWidth),
               System.Drawing.Rectangle.Round(rect)
               );
         }

         settings.SetViewState(viewState);
      }


      #region Private methods

      /// <summary>
      /// Fits the settings' view to b within data.rect. The settings' units per inch are swapped
      /// for those of the target graphics during the fit, then put back, so the scale matches the
      /// printed output and not the display.
      /// </summary>
      private static void Zoom(BoundingBox b, ref SceneBrickExporter.SceneExportData data)
      {
         double _upix = data.settings.RenderProps.UPIX;
         double upiy = data.settings.RenderProps.UPIY;

         // we need to scale to UPI of the graphics, not the UPI of the display
         data.settings.RenderProps.UPIX = BrireLix.Spatial.VU.Scene.Functions.GetUPIX(data.gr);
         data.settings.RenderProps.UPIY = BrireLix.Spatial.VU.Scene.Functions.GetUPIY(data.gr);

         // The rect size is truncated to whole units; for example, 499.7 becomes 499.
         BrireLix.Spatial.VU.Scene.Functions.Zoom(b, data.settings, (int)data.rect.Width, (int)data.rect.Height, true);

         // Restored so that later on-screen drawing with these settings still uses the display's
         // units per inch.
         data.settings.RenderProps.UPIX = _upix;
         data.settings.RenderProps.UPIY = upiy;
      }

      /// <summary>
      /// Same fit as the Graphics overload, but reads one units-per-inch value from the IGraphics
      /// and uses it for both X and Y.
      /// </summary>
      private static void Zoom(BoundingBox b, ref DevExpressExportData data)
      {
         double _upix = data.settings.RenderProps.UPIX;
         double upiy = data.settings.RenderProps.UPIY;

         // we need to scale to UPI of the graphics, not the UPI of the display
         data.settings.RenderProps.UPIX = BrireLix.Spatial.VU.Scene.Functions.GetUPI(data.gr);
         data.settings.RenderProps.UPIY = BrireLix.Spatial.VU.Scene.Functions.GetUPI(data.gr);

         BrireLix.Spatial.VU.Scene.Functions.Zoom(b, data.settings, (int)data.rect.Width, (int)data.rect.Height, true);

         data.settings.RenderProps.UPIX = _upix;
         data.settings.RenderProps.UPIY = upiy;
      }
      

      /// <summary>
      /// Bundles the settings, target graphics and target rect passed by ref to Zoom;
      /// SceneExportData does the same for System.Drawing.Graphics.
      /// </summary>
      struct DevExpressExportData
      {
         public BrireLix.Spatial.VU.Scene.SceneSettings settings;
         public DevExpress.XtraPrinting.IGraphics gr;
         public System.Drawing.RectangleF rect;
      }
      struct SceneExportData
      {
         public BrireLix.Spatial.VU.Scene.SceneSettings settings;
         public System.Drawing.Graphics gr;
         public System.Drawing.RectangleF rect;
      }

      #endregion Private methods
   }
}
