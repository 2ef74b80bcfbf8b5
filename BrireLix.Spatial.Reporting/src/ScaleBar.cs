/*
 * Provides a report control that draws a map scale bar for a linked Scene control. The control
 * stores only the scene's name, which is serialized, and finds the Scene by searching the report
 * each time the property is read. At print time CreateBrick returns a ScaleBarBrick that holds the
 * control, and the ScaleBarBrickExporter named on the brick draws it. The exporter takes view
 * settings from the static Scene.SceneManager, moves the drawing origin and applies the scene's
 * view, builds a BrireLix.Spatial.VU.ScaleBar from the control's styling, draws it, and then puts
 * the origin and view state back.
 */
using DevExpress.XtraReports.UI;
using System;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using System.Data;
using DevExpress.XtraPrinting;
using System.ComponentModel;
using System.Reflection.Emit;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using DevExpress.XtraPrinting.BrickExporters;
using System.Drawing;
using BrireLix.Spatial.ViewRenderer;
using DevExpress.Utils.Design;
using DevExpress.Utils.Serializing;
using System.Data.SqlTypes;

namespace BrireLix.Spatial.Reporting
{
    /// <summary>
    /// Scale bar control
    /// </summary>
    [ToolboxBitmap24("BrireLix.Spatial.Reporting.Resources.ScaleBar 24.png, BrireLix.Spatial.Reporting")]
    [ToolboxBitmap32("BrireLix.Spatial.Reporting.Resources.ScaleBar 32.png, BrireLix.Spatial.Reporting")]
    public class ScaleBar : XRControl
    {
        // Backing fields
        string _sceneName = string.Empty;
        /// <summary>
        /// Styling defaults. GetScaleBar copies these, plus BackColor, BorderColor, BorderWidth and
        /// Font, onto the renderer-side scale bar at every draw.
        /// </summary>
        System.Drawing.Color _barColour = System.Drawing.Color.Black;
        /// <summary>
        /// The default printed bar length is 30 mm and is passed to WidthMm of the drawn scale bar.
        /// </summary>
        int _widthMM = 30;
        System.Drawing.Color _textColour = System.Drawing.Color.Black;
        int _barWidth = 3;

        /// <summary>
        /// Default constructor
        /// </summary>
        public ScaleBar()
        {
            // Gives a 2-unit border by default. The exporter also shrinks the drawing area by this
            // width on every side, so a 200 x 50 control renders into 196 x 46.
            BorderWidth = 2;
            BackColor = System.Drawing.Color.Transparent;
        }

        /// <summary>
        /// The Scene object to take the scale bar info from
        /// </summary>
        [Category("Spatial")]
        public Scene Scene
        {
            // Finds the Scene on every read by scanning all report controls for a Scene whose Name
            // equals the stored name and taking the first match. It is null when the control has
            // no parent or report, or when no scene has that name, and the exporter then prints an
            // error text instead of the bar.
            get { return Parent?.Report?.AllControls<XRControl>().Where(ctrl => LookUpScene(ctrl)).FirstOrDefault() as Scene; }

            set
            {
                // Only the name is kept, so renaming the Scene control breaks the link, and
                // assigning null clears the name.
                _sceneName = value?.Name;
            }
        }

        /// <summary>
        /// This property is hidden from the property grid but serialized, so it is what keeps the
        /// Scene link in saved layouts; Scene itself carries no serialization attribute.
        /// </summary>
        [Browsable(false), XtraSerializableProperty]
        public string SceneName
        {
            get
            {
                return _sceneName;
            }

            set
            {
                _sceneName = value;
            }
        }

        /// <summary>
        /// A newly placed control is 200 wide and 50 high.
        /// </summary>
        protected override int DefaultHeight
        {
            get
            {
                return 50;
            }
        }

        protected override int DefaultWidth
        {
            get
            {
                return 200;
            }
        }

        /// <summary>
		/// The brush colour to use
		/// </summary>
		[Category("Styling"), XtraSerializableProperty()]
        public System.Drawing.Color BarColour
        {
            get { return _barColour; }
            set { _barColour = value; }
        }

        /// <summary>
        /// The scale bar width in MM (on the print media)
        /// </summary>
        [Category("Styling"), XtraSerializableProperty()]
        public int ScaleBarWidthMM
        {
            get { return _widthMM; }
            set { _widthMM = value; }
        }

        /// <summary>
        /// The color of the text annotation
        /// </summary>
        [Category("Styling"), XtraSerializableProperty()]
        public System.Drawing.Color TextColour
        {
            get { return _textColour; }
            set { _textColour = value; }
        }

		/// <summary>
		/// The width of the pen that draws the scale bar
		/// </summary>
		[Category("Styling"), XtraSerializableProperty()]
		public int BarWidth
		{
			get { return _barWidth; }
			set { _barWidth = value; }
		}

        /// <summary>
        /// The brick keeps a reference to this control, so the exporter reads the styling values at
        /// draw time rather than when the brick is created.
        /// </summary>
        protected override VisualBrick CreateBrick(VisualBrick[] childrenBricks)
        {
            return new ScaleBarBrick(this);
        }

        /// <summary>
        /// The report's current data row is passed on only when the brick is a SceneBrick. A
        /// DataRowView sets its Row and any other current row sets null; the base state is applied
        /// afterwards in every case.
        /// </summary>
        protected override void PutStateToBrick(VisualBrick brick, PrintingSystemBase ps)
        {
            if (brick is SceneBrick scb)
            {
                if (Report.GetCurrentRow() is DataRowView drv)
                {
                    scb.CurrentRow = drv.Row;
                }
                else
                {
                    scb.CurrentRow = null;
                }
            }
            base.PutStateToBrick(brick, ps);
        }

        bool LookUpScene(XRControl ctrl)
        {
            // The name comparison is ordinal and case-sensitive.
            return (ctrl is Scene scene) && scene.Name == _sceneName;
        }
    }

    /// <summary>
    /// The brick object. Holds the scale bar, row data and geometry
    /// </summary>
    [BrickExporter(typeof(ScaleBarBrickExporter))]
    public class ScaleBarBrick : VisualBrick
    {
        ScaleBar _scaleBar;
        DataRow _currentRow;
        Geometry _currentGeometry;

        /// <summary>
        /// Constructor for the brick
        /// </summary>
        /// <param name="ScaleBar"></param>
        public ScaleBarBrick(ScaleBar ScaleBar)
        {
            _scaleBar = ScaleBar;
        }

        /// <summary>
        /// Get the scale bar
        /// </summary>
        public ScaleBar ScaleBar
        {
            get { return _scaleBar; }
            set { _scaleBar = value; }
        }

        /// <summary>
        /// The current datarow
        /// </summary>
        public DataRow CurrentRow
        {
            get { return _currentRow; }
            set
            {
                // Setting a row recomputes the cached geometry from it, and a null row clears the
                // geometry, so CurrentGeometry follows the last row unless it is set directly
                // afterwards.
                _currentRow = value;
                if (_currentRow != null)
                {
                    _currentGeometry = _currentRow.GetGeometry();
                }
                else
                {
                    _currentGeometry = null;
                }
            }
        }

        /// <summary>
        /// The geometry as used by the brick renderer
        /// </summary>
        public Geometry CurrentGeometry
        {
            get { return _currentGeometry; }
            set
            {
                _currentGeometry = value;
            }
        }
    }

    /// <summary>
    /// The exporter for the scale bar
    /// </summary>
    public class ScaleBarBrickExporter : BrickExporter
    {
        /// <summary>
        /// Create a new ScaleBarBrickExporter
        /// </summary>
        public ScaleBarBrickExporter()
        {
        }

        /// <summary>
        /// Returns null when the exporter's Brick is not a ScaleBarBrick, and the Draw methods then
        /// fail on their first use of it.
        /// </summary>
        ScaleBarBrick BRICK()
        {
            return Brick as ScaleBarBrick;
        }

        BrireLix.Spatial.VU.ScaleBar GetScaleBar()
        {
            // View settings are looked up by the linked scene's ViewIndex, with 0 used when no
            // scene is linked. The two pens created below belong to the caller, and both Draw
            // methods dispose them after drawing.
            var sb = new BrireLix.Spatial.VU.ScaleBar(Scene.SceneManager.GetByIndexOrActive(BRICK().ScaleBar.Scene?.ViewIndex ?? 0).SceneSettings);

            var scaleBar = BRICK().ScaleBar;
            sb.BackgroundColour = scaleBar.BackColor;
            sb.BorderPen = new System.Drawing.Pen(scaleBar.BorderColor, scaleBar.BorderWidth);
            sb.BarPen = new System.Drawing.Pen(scaleBar.BarColour, scaleBar.BarWidth);
            sb.WidthMm = scaleBar.ScaleBarWidthMM;
            sb.TextColour = scaleBar.TextColour;
            // The control's font is cast to System.Drawing.Font for the renderer.
            sb.Font = (Font)scaleBar.Font;

            return sb;
        }

        [Obsolete]
        /// <summary>
        /// Draw the scale bar onto the graphics object. From the BrickExporter
        /// interface implementation
        /// </summary>
        /// <param name="gr"></param>
        /// <param name="rect"></param>
        public override void Draw(System.Drawing.Graphics gr, RectangleF rect)
        {
            // The check runs before any view state is changed, so throwing here leaves nothing to
            // restore.
            if (Scene.SceneManager == null)
            {
                throw new SpatialVUException("The SceneManager has not been initialized");
            }

            var brick = BRICK();
            var geom = brick.CurrentGeometry;

            // The current view state and drawing origin are captured first so that the shared view
            // can be put back after this brick is printed.
            var view = Scene.SceneManager.GetByIndexOrActive(BRICK().ScaleBar.Scene?.ViewIndex ?? 0).SceneSettings;

            var viewState = view.GetViewState();

            int xOrigin = view.RenderProps.DrawingOriginX;
            int yOrigin = view.RenderProps.DrawingOriginY;
            // Moving the origin to the brick's top-left makes the renderer draw inside this
            // brick's rectangle; the int cast drops any fractional part of the position.
            view.RenderProps.DrawingOriginX = (int)rect.Left;
            view.RenderProps.DrawingOriginY = (int)rect.Top;

            // Adjust for border
            RectangleF renderRect = rect;
            // The negative inflate shrinks each side by the border width. For example, a 200 x 50
            // rectangle with border 2 becomes 196 x 46 at an offset of (2, 2).
            renderRect.Inflate(-brick.BorderWidth, -brick.BorderWidth);

            if (brick.ScaleBar.Scene != null)
            {
                // The shared view takes on the linked scene's view so the scale matches that
                // scene. With no scene, the view keeps its current state.
                view.SetViewState(brick.ScaleBar.Scene.View);
            }

            BrireLix.Spatial.VU.ScaleBar sb = GetScaleBar();
            // The bar lays itself out in this print area, the inner size rounded to whole units.
            sb.PrintAreaSize = Rectangle.Round(renderRect).Size;

            if (brick.ScaleBar.Scene != null)
            {
                // The renderer uses the view's render properties and the back colour of the view's
                // control, and StartAnnotation is called before the bar is drawn.
                var renderer = new GDIRenderer(view.RenderProps, gr, view.RenderProps.Control.BackColor);
                renderer.StartAnnotation();
                sb.Draw(renderer);
            }
            else
            {
                // With no linked scene, a red error message is drawn in the inner rectangle
                // instead of the bar.
                using (var font = new Font("Arial", 14))
                using (var brush = new SolidBrush(Color.Red))
                {
                    gr.DrawString("No Scene specified", font, brush, renderRect);
                }
            }

            // Cleanup and restore run after either branch. The origin and view state must be put
            // back so that later drawing of the shared view is not offset or left in this report's
            // view.
            sb.Scene = null;
            sb.BorderPen.Dispose();
            sb.BarPen.Dispose();
            view.RenderProps.DrawingOriginX = xOrigin;
            view.RenderProps.DrawingOriginY = yOrigin;
            view.SetViewState(viewState);
        }

        /// <summary>
        /// Draw the scale bar in a different device context. From the BrickExporter
        /// implementation
        /// </summary>
        /// <param name="gr"></param>
        /// <param name="rect"></param>
        public override void Draw(IGraphics gr, RectangleF rect)
        {
            if (Scene.SceneManager == null)
            {
                throw new SpatialVUException("The SceneManager has not been initialized");
            }

            var brick = BRICK();

            // This follows the same flow as the Graphics overload, but drawing goes through an
            // XtraPrintingRenderer that also receives the inner rectangle.
            var view = Scene.SceneManager.GetByIndexOrActive(BRICK().ScaleBar.Scene?.ViewIndex ?? 0).SceneSettings;
            var viewState = view.GetViewState();

            int xOrigin = view.RenderProps.DrawingOriginX;
            int yOrigin = view.RenderProps.DrawingOriginY;
            // The drawing origin and view state are changed here, and both are restored at the end.
            view.RenderProps.DrawingOriginX = (int)rect.Left;
            view.RenderProps.DrawingOriginY = (int)rect.Top;

            // Adjust for border
            RectangleF renderRect;
            renderRect = rect;
            renderRect.Inflate(-brick.BorderWidth, -brick.BorderWidth);

            if (brick.ScaleBar.Scene != null)
            {
                view.SetViewState(brick.ScaleBar.Scene.View);
            }

            BrireLix.Spatial.VU.ScaleBar sb = GetScaleBar();
            sb.PrintAreaSize = Rectangle.Round(renderRect).Size;

            if (brick.ScaleBar.Scene != null)
            {
                var renderer = new XtraPrintingRenderer(view.RenderProps, gr, renderRect, view.RenderProps.Control.BackColor);
                renderer.StartAnnotation();
                sb.Draw(renderer);
            }
            else
            {
                // The error text is drawn with DevExpress drawing types, left-aligned in the inner
                // rectangle.
                gr.DrawString("No Scene specified", new Font("Arial", 14), new DevExpress.Drawing.DXSolidBrush(Color.Red), renderRect, new DevExpress.Drawing.DXStringFormat() { Alignment = DevExpress.Drawing.DXStringAlignment.Near });
            }

            sb.Scene = null;
            sb.BorderPen.Dispose();
            sb.BarPen.Dispose();
            view.RenderProps.DrawingOriginX = xOrigin;
            view.RenderProps.DrawingOriginY = yOrigin;
            view.SetViewState(viewState);
        }
    }
}
