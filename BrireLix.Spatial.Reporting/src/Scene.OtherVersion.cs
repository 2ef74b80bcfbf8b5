/*
 * Lets a DevExpress report print a spatial scene, plus a small progress wait form. Scene is the
 * report control and stores its view settings in a LocationBookmark. When a row prints, it makes a
 * SceneBrick and passes it that row's data and geometry. SceneBrickExporter draws the brick using
 * the SceneSettings it takes from the static SceneManager, which is shared by all scenes and must
 * be set before drawing. Each Draw applies the control's view, then fits to bounds, pans or zooms,
 * prints, and finally puts the earlier view state back so the shared settings are left as they
 * were found.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using BrireLix.Spatial;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Scene;
using BrireLix.Spatial.ViewRenderer;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting.BrickExporters;
using DevExpress.XtraWaitForm;
using SceneFunctions = BrireLix.Spatial.VU.Scene.Functions;


namespace BrireLix.Spatial.Reporting
{
    /// <summary>
    /// A report control that draws a 3D scene. Both toolbox bitmaps load the same embedded PNG
    /// resource.
    /// </summary>
    [DevExpress.Utils.Design.ToolboxBitmap24("BrireLix.Spatial.Reporting.Resources.Scene.png, BrireLix.Spatial.Reporting")]
    [DevExpress.Utils.Design.ToolboxBitmap32("BrireLix.Spatial.Reporting.Resources.Scene.png, BrireLix.Spatial.Reporting")]
    public class Scene : XRControl
    {
        /// <summary>
        /// Shared by every Scene and every exporter. Draw throws SpatialVUException while it is
        /// null, and the SceneSettings getters fail with a NullReferenceException.
        /// </summary>
        public static SceneManager SceneManager;
        /// <summary>
        /// Holds centre, scale, depth, orientation and axis values. Most Spatial properties below
        /// read and write through it.
        /// </summary>
        private LocationBookmark _view = new LocationBookmark();

        private bool _OrientTo = false;

        /// <summary>
        /// Zoom to either the centre point or the bounding rectangle of the current geometry 
        /// being rendered.
        /// </summary>
        private ViewZoomEnum _ViewZoom = ViewZoomEnum.None;

        /// <summary>
        /// Dont use scale, but the fit the bounds to the printable area
        /// </summary>
        private bool _UseBounds;

        /// <summary>
        /// Bounds to use. Leave empty to use the bounds of the entire scene
        /// </summary>
        private BoundingBox _ViewBounds;

        /// <summary>
        /// Fallback extent used by Draw when UseBounds is on but ViewBounds is null or has zero
        /// width or height. It is static, so changing it affects every Scene.
        /// </summary>
        public static BoundingBox SceneBounds = new BoundingBox(0, 0, 0, 100, 100, 100);

        /// <summary>
        /// The index of the view in the SceneManager to use
        /// </summary>
        private int _ViewIndex;
        
        /// <summary>
        /// The clone gets the same Name, its own bookmark filled by Copy, and the same ViewIndex.
        /// ViewZoom, UseBounds, ViewBounds and OrientTo keep their field defaults.
        /// </summary>
        public Scene Clone()
        {
            var result = new Scene { Name = base.Name};
            result._view.Copy(_view);
            result.ViewIndex = ViewIndex;
            return result;
        }


        [Category("Spatial")]
        public bool OrientTo
        {
            get { return _OrientTo; }
            set { _OrientTo = value; }
        }
        /// <summary>
        /// Draw reads this value. None leaves the view as it is, Pan moves the centre to the row
        /// geometry's centroid, and Zoom fits the geometry's bounds. Pan and Zoom do nothing when
        /// the row has no geometry.
        /// </summary>
        [Category("Spatial")]
        public ViewZoomEnum ViewZoom
        {
            get { return _ViewZoom; }
            set { _ViewZoom = value; }
        }
        /// <summary>
        /// Each centre component setter swaps in a new point made from the new value and the other
        /// two current components.
        /// </summary>
        [Category("Spatial")]
        public double ViewCenterX
        {
            get { return _view.ViewCenter.X; }
            set { _view.ViewCenter = new SPoint3D(value, _view.ViewCenter.Y, _view.ViewCenter.Z); }
        }
        [Category("Spatial")]
        public double ViewCenterY
        {
            get { return _view.ViewCenter.Y; }
            set { _view.ViewCenter = new SPoint3D(_view.ViewCenter.X, value, _view.ViewCenter.Z); }
        }
        [Category("Spatial")]
        public double ViewCenterZ
        {
            get { return _view.ViewCenter.Z; }
            set { _view.ViewCenter = new SPoint3D(_view.ViewCenter.X, _view.ViewCenter.Y, value); }
        }
        [Category("Spatial")]
        public double ViewScale
        {
            get { return _view.ViewScale; }
            set { _view.ViewScale = value; }
        }
        [Category("Spatial")]
        public bool UseScale
        {
            get { return _view.UseScale; }
            set { _view.UseScale = value; }
        }
        [Category("Spatial")]
        public bool UseCenter
        {
            get { return _view.UseCenter; }
            set { _view.UseCenter = value; }
        }

        /// <summary>
        /// This means that the printable area is used as the viewing bounds.
        /// </summary>
        [Category("Spatial")]
        [Description("If true, dont use centre or scale, but the ViewBounds specified")]
        public bool UseBounds
        {
            get { return _UseBounds; }
            set { _UseBounds = value; }
        }
        [Category("Spatial")]
        [Description("Bounds to zoom to. If empty then bounds are set automatically")]
        public BoundingBox ViewBounds
        {
            get { return _ViewBounds; }
            set { _ViewBounds = value; }
        }
        [Category("Spatial")]
        public double ViewDepth
        {
            get { return _view.ViewDepth; }
            set { _view.ViewDepth = value; }
        }
        [Category("Spatial")]
        public bool UseDepth
        {
            get { return _view.UseDepth; }
            set { _view.UseDepth = value; }
        }
        [Category("Spatial")]
        public bool UseOrientation
        {
            get { return _view.UseOrientation; }
            set { _view.UseOrientation = value; }
        }
        [Category("Spatial")]
        public double ViewDip
        {
            get { return _view.ViewDip; }
            set { _view.ViewDip = value; }
        }
        [Category("Spatial")]
        public double ViewDirection
        {
            get { return _view.ViewDirection; }
            set { _view.ViewDirection = value; }
        }
        [Category("Spatial")]
        public double ViewRotation
        {
            get { return _view.ViewRotation; }
            set { _view.ViewRotation = value; }
        }
        /// <summary>
        /// Passed to SceneManager.GetByIndexOrActive both here and in the exporter, so it selects
        /// whose SceneSettings get modified and printed.
        /// </summary>
        [Category("Spatial")]
        public int ViewIndex
        {
            get { return _ViewIndex; }
            set { _ViewIndex = value; }
        }
        /// <summary>
        /// Hidden from the property grid but still serialized by the designer, unlike View.
        /// </summary>
        [Browsable(false)]
        public SPoint3D ViewAxisX
        {
            get { return _view.Vx; }
            set { _view.Vx = value; }
        }
        [Browsable(false)]
        public SPoint3D ViewAxisY
        {
            get { return _view.Vy; }
            set { _view.Vy = value; }
        }
        [Browsable(false)]
        public SPoint3D ViewAxisZ
        {
            get { return _view.Vz; }
            set { _view.Vz = value; }
        }
        protected override int DefaultWidth { get { return 500; } }
        protected override int DefaultHeight { get { return 400; } }
        /// <summary>
        /// Hidden from designer serialization, so the bookmark persists only through the individual
        /// wrapper properties above.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public LocationBookmark View
        {
            get { return _view; }
            set { _view = value; }
        }
        public enum ViewZoomEnum
        {
            None = 0,
            Pan = 1,
            Zoom = 2
        }

        #region Bitmap Generation
        /// <summary>
        /// Ignores any child bricks. Each printed instance is a single SceneBrick that points back
        /// at this control.
        /// </summary>
        protected override VisualBrick CreateBrick(VisualBrick[] childrenBricks)
        {
            return new SceneBrick(this);
        }
        /// <summary>
        /// Runs for each printed occurrence of the control, so each brick captures the data row
        /// current at that moment.
        /// </summary>
        protected override void PutStateToBrick(VisualBrick brick, PrintingSystemBase ps)
        {
            //
            // check if our brick is the right type
            //
            var sceneBrick = brick as SceneBrick;
            if (sceneBrick != null)
            {
                //
                // set the brick's properties
                //
                DataRowView row = Report.GetCurrentRow() as DataRowView;
                // Only DataRowView-backed rows are supported. Any other current row leaves
                // CurrentRow and CurrentGeometry null, which turns Pan and Zoom into no-ops.
                if (row != null)
                    sceneBrick.CurrentRow = row.Row;
                else
                    sceneBrick.CurrentRow = null;
            }

            // Called after the row is set, so the base class sees a fully prepared brick.
            base.PutStateToBrick(brick, ps);
        }
        #endregion
        /// <summary>
        /// The Gizmo properties of the scene - always a "local" copy of the SceneSettings in the  SceneManager.
        /// </summary>
        public SceneSettings SceneSettings
        {
            get
            {
                // Looks up the settings through ViewIndex, the same way Draw does.
                return SceneManager.GetByIndexOrActive(ViewIndex).SceneSettings;
            }
        }
        /// <summary>
        /// The Gizmo properties of the active or current scene - always a "local" copy of the SceneSettings in the  SceneManager.
        /// </summary>
        public static SceneSettings ActiveSceneSettings
        {
            get
            {
                // Passes -1 where the instance property passes ViewIndex.
                return SceneManager.GetByIndexOrActive(-1).SceneSettings;
            }
        }
    }

    /// <summary>
    /// The attribute routes this brick's rendering to SceneBrickExporter.
    /// </summary>
    [BrickExporter(typeof(SceneBrickExporter))]
    public class SceneBrick : VisualBrick
    {
        private Scene _scene;
        private DataRow _CurrentRow;
        /// <summary>
        /// Derived from _CurrentRow whenever that property is set.
        /// </summary>
        private Geometry _CurrentGeometry;
        public SceneBrick(Scene scene)
        {
            _scene = scene;
        }

        /// <summary>
        /// The underlying scene used to create this brick
        /// </summary>
        public Scene Scene
        {
            get { return _scene; }
            set { _scene = value; }
        }

        /// <summary>
        /// The current row that this brick represents. Useful for extending the brick to do mail merging,
        /// delimited lists, etc.
        /// </summary>
        public DataRow CurrentRow{
            get{
                return _CurrentRow;
            }
            // Setting the row also recomputes the geometry with GetGeometry, and a null row clears
            // it.
            set{
                _CurrentRow = value;
                if (_CurrentRow != null)
                    _CurrentGeometry = _CurrentRow.GetGeometry();
                else
                    _CurrentGeometry = null;
            }
        }

        /// <summary>
        /// The geometry of CurrentRow. Just a convenience expression
        /// </summary>
        public Geometry CurrentGeometry{
            get{return _CurrentGeometry;}
            // A geometry set directly here is replaced the next time CurrentRow is assigned.
            set{_CurrentGeometry = value;}
        }
    }

    public class SceneBrickExporter : BrickExporter
    {
        private SceneBrick Brick_()
        {
            // Returns null if the exported brick is some other type.
            return Brick as SceneBrick;
        }

        /// <summary>
        /// Print the scene to the graphics within rect
        /// </summary>
        [Obsolete]
        public override void Draw(Graphics gr, RectangleF rect)
        {
            // Checked first so that nothing in the shared settings is touched when no manager
            // exists.
            if (Scene.SceneManager == null)
                throw new SpatialVUException(Strings.Error_SceneManagerNotSet);
            SceneBrick brick = Brick_();
            SceneSettings sceneSettings = Scene.SceneManager.GetByIndexOrActive(Brick_().Scene.ViewIndex).SceneSettings;
            Geometry geometry = brick.CurrentGeometry;
            // Snapshot taken before any change to the shared settings, and restored as the last
            // step.
            LocationBookmark locBeforeZoom = sceneSettings.GetViewState();

            // Starts from the control's own bookmark, so the later fit, pan and zoom steps adjust
            // that view rather than whatever was last shown.
            sceneSettings.SetViewState(brick.Scene.View);
            if (brick.Scene.UseBounds)
            {
                // use the view bounds if they are available, but if they are all 
                // zero (0) then use the bounds of the entire scene instead.
                var viewBounds = brick.Scene.ViewBounds;
                if (viewBounds.IsNull || viewBounds.Width() == 0 || viewBounds.Height() == 0)
                    viewBounds = Scene.SceneBounds;
                zoom(viewBounds, ref sceneSettings, ref gr, ref rect);
            }

            // Runs after the UseBounds fit. Zoom therefore replaces that fit with the geometry
            // bounds, while Pan only moves the centre and keeps the scale already set.
            switch (brick.Scene.ViewZoom)
            {
                case Scene.ViewZoomEnum.None:
                    break;
                case Scene.ViewZoomEnum.Pan:
                    if (geometry != null)
                        sceneSettings.RenderProps.View.Center = geometry.Centroid().UnderlyingPoint;
                    break;
                case Scene.ViewZoomEnum.Zoom:
                    if (geometry != null)
                        zoom(geometry.Bounds(), ref sceneSettings, ref gr, ref rect);
                    break;
            }

            // A negative inflate shrinks each side by the border width. For example, a 500×400
            // rect with border 2 becomes 496×396, starting 2 units in, so the border drawn
            // afterwards does not cover the scene.
            RectangleF inflated = rect;
            inflated.Inflate(-brick.BorderWidth, -brick.BorderWidth);
            // Looks up the settings again with the same index, which gives the printer the view
            // prepared above. The output uses the PDF renderer type.
            SceneFunctions.PrintScene(gr, Rectangle.Round(inflated), RendererType.PDFOutput, Scene.SceneManager.GetByIndexOrActive(Brick_().Scene.ViewIndex).SceneSettings);
            // The border is drawn after the scene, around the full uninflated rect, with a pen
            // disposed right after use.
            if (brick.BorderWidth > 0)
                using (var pen = new Pen(brick.BorderColor, brick.BorderWidth))
                    gr.DrawRectangle(pen, Rectangle.Round(rect));

            sceneSettings.SetViewState(locBeforeZoom);
        }

        /// <summary>
        /// Follows the same steps as the Graphics overload. Here PrintScene takes no renderer type,
        /// and the border uses a DXPen.
        /// </summary>
        public override void Draw(IGraphics gr, RectangleF rect)
        {
            if (Scene.SceneManager == null)
                throw new SpatialVUException(Strings.Error_SceneManagerNotSet);
            SceneBrick brick = Brick_();
            SceneSettings sceneSettings = Scene.SceneManager.GetByIndexOrActive(Brick_().Scene.ViewIndex).SceneSettings;
            Geometry geometry = brick.CurrentGeometry;
            LocationBookmark locBeforeZoom = sceneSettings.GetViewState();

            sceneSettings.SetViewState(brick.Scene.View);
            if (brick.Scene.UseBounds)
            {
                // use the view bounds if they are available, but if they are all 
                // zero (0) then use the bounds of the entire scene instead.
                var viewBounds = brick.Scene.ViewBounds;
                if (viewBounds.IsNull || viewBounds.Width() == 0 || viewBounds.Height() == 0)
                    viewBounds = Scene.SceneBounds;
                zoom(viewBounds, ref sceneSettings, ref gr, ref rect);
            }
            
            switch (brick.Scene.ViewZoom)
            {
                case Scene.ViewZoomEnum.None:
                    break;
                case Scene.ViewZoomEnum.Pan:
                    if (geometry != null)
                        sceneSettings.RenderProps.View.Center = geometry.Centroid().UnderlyingPoint;
                    break;
                case Scene.ViewZoomEnum.Zoom:
                    if (geometry != null)
                        zoom(geometry.Bounds(), ref sceneSettings, ref gr, ref rect);
                    break;
            }

            RectangleF inflated = rect;
            inflated.Inflate(-brick.BorderWidth, -brick.BorderWidth);
            SceneFunctions.PrintScene(gr, Rectangle.Round(inflated), Scene.SceneManager.GetByIndexOrActive(Brick_().Scene.ViewIndex).SceneSettings);
            if (brick.BorderWidth > 0)
                gr.DrawRectangle(new DevExpress.Drawing.DXPen(brick.BorderColor, brick.BorderWidth), Rectangle.Round(rect));

            // Restores the view captured before the control's bookmark was applied.
            sceneSettings.SetViewState(locBeforeZoom);
        }

        /// <summary>
        /// Swaps UPIX and UPIY for the values from the target Graphics only while Zoom fits the
        /// bounds. The printed size is then measured against the output device, and the stored
        /// values are put back afterwards.
        /// </summary>
        private static void zoom(BoundingBox bounds, ref SceneSettings sceneSettings, ref Graphics gr, ref RectangleF rect)
        {
            double UPIX = sceneSettings.RenderProps.UPIX; //save
            double UPIY = sceneSettings.RenderProps.UPIY; //save

            sceneSettings.RenderProps.UPIX = SceneFunctions.GetUPIX(gr);
            sceneSettings.RenderProps.UPIY = SceneFunctions.GetUPIY(gr);

            // The rect size is truncated to whole units before the fit, so a width of 496.7 is
            // passed as 496.
            SceneFunctions.Zoom(bounds, sceneSettings, (int)rect.Width, (int)rect.Height, true);

            sceneSettings.RenderProps.UPIX = UPIX; //resume
            sceneSettings.RenderProps.UPIY = UPIY; //resume
        }

        /// <summary>
        /// Works like the Graphics version, except that one GetUPI value is used for both axes.
        /// </summary>
        private static void zoom(BoundingBox bounds, ref SceneSettings sceneSettings, ref IGraphics gr, ref RectangleF rect)
        {
            double UPIX = sceneSettings.RenderProps.UPIX; //save
            double UPIY = sceneSettings.RenderProps.UPIY; //save

            sceneSettings.RenderProps.UPIX = SceneFunctions.GetUPI(gr);
            sceneSettings.RenderProps.UPIY = SceneFunctions.GetUPI(gr);

            SceneFunctions.Zoom(bounds, sceneSettings, (int)rect.Width, (int)rect.Height, true);

            sceneSettings.RenderProps.UPIX = UPIX; //resume
            sceneSettings.RenderProps.UPIY = UPIY; //resume
        }
    }

    /// <summary>
    /// A DevExpress wait form showing one ProgressPanel in a single-cell table layout that grows
    /// and shrinks to fit it.
    /// </summary>
    public class WaitForm1 : WaitForm
    {
        private IContainer components;
        private ProgressPanel progressPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        public WaitForm1()
        {
            InitializeComponent();
            // Set after InitializeComponent so the panel's height follows its caption and
            // description text.
            progressPanel1.AutoHeight = true;
        }

        #region Overrides

        /// <summary>
        /// Passes the caption to the base form as well as the visible panel. SetDescription below
        /// does the same for the description.
        /// </summary>
        public override void SetCaption(string caption)
        {
            base.SetCaption(caption);
            this.progressPanel1.Caption = caption;
        }
        public override void SetDescription(string description)
        {
            base.SetDescription(description);
            this.progressPanel1.Description = description;
        }
        /// <summary>
        /// Adds no command handling of its own, so every command goes to the base form.
        /// </summary>
        public override void ProcessCommand(Enum cmd, object arg)
        {
            base.ProcessCommand(cmd, arg);
        }
        #endregion

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, then lets the base form
        /// release its own resources.
        /// </summary>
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
            this.progressPanel1 = new DevExpress.XtraWaitForm.ProgressPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // progressPanel1
            // 
            this.progressPanel1.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.progressPanel1.Appearance.Options.UseBackColor = true;
            this.progressPanel1.AppearanceCaption.Font = new System.Drawing.Font("Tahoma", 12F);
            this.progressPanel1.AppearanceCaption.Options.UseFont = true;
            this.progressPanel1.AppearanceDescription.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.progressPanel1.AppearanceDescription.Options.UseFont = true;
            this.progressPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progressPanel1.ImageHorzOffset = 20;
            this.progressPanel1.Location = new System.Drawing.Point(0, 17);
            this.progressPanel1.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.progressPanel1.Name = "progressPanel1";
            this.progressPanel1.Size = new System.Drawing.Size(246, 39);
            this.progressPanel1.TabIndex = 0;
            this.progressPanel1.Text = "progressPanel1";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.progressPanel1, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(0, 14, 0, 14);
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(246, 73);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // WaitForm1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(246, 73);
            this.Controls.Add(this.tableLayoutPanel1);
            this.DoubleBuffered = true;
            this.Name = "WaitForm1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "WaitForm1";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
