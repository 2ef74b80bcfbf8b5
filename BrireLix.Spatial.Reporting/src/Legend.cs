/*
 * Report control that prints a map legend for a scene control placed in the same report. The
 * Legend control keeps the scene only by name and keeps its styling as serialized properties.
 * CreateBrick returns a LegendBrick that points back to the control, and LegendBrickExporter draws
 * that brick. Drawing borrows the SceneSettings of the view that the scene's ViewIndex selects in
 * the static scene manager. It moves the drawing origin to the brick's rectangle, switches to the
 * scene's view, builds a VU.Legend styled from the control and renders it, then restores the
 * origin and the view. Two Draw overloads do this for GDI+ Graphics and for DevExpress IGraphics.
 */
using DevExpress.Utils.Design;
using DevExpress.Utils.Serializing;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.BrickExporters;
using DevExpress.XtraReports.UI;
using BrireLix.Spatial.ViewRenderer;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;

namespace BrireLix.Spatial.Reporting
{
    [ToolboxBitmap24("BrireLix.Spatial.Reporting.Resources.Legend 24.png, BrireLix.Spatial.Reporting")]
    [ToolboxBitmap32("BrireLix.Spatial.Reporting.Resources.Legend 32.png, BrireLix.Spatial.Reporting")]
    public class Legend : XRControl
    {
        /// <summary>
        /// Name of the linked Scene control; the Scene property resolves it again on each read.
        /// </summary>
        private string _sceneName = string.Empty;
        [Category("Spatial")]
        public Scene Scene
        {
            // Searches every control in the parent's report for a Scene whose Name equals the
            // stored name; with no parent, no report or no match it returns null, which the
            // exporter shows as a notice instead of a legend.
            get
            {
                XtraReportBase reportBase = Parent?.Report;
                XRControl scene = reportBase?.AllControls<XRControl>().Where( p => p is Scene s && s.Name == _sceneName).FirstOrDefault();

                return scene as Scene;
            }
            set
            {
                // Only the name is kept, so the link follows the name: a scene control renamed
                // later is no longer found, and a null scene stores null.
                _sceneName = value?.Name;
            }
        }
        /// <summary>
        /// Gets or sets the name of the current <see cref="Scene">Scene</see>.
        /// </summary>
        /// <value>
        /// The name of the current <see cref="Scene">Scene</see>.
        /// </value>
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
        /// Returns the default height of the <see cref="Legend">Legend</see> control.
        /// </summary>
        protected override int DefaultHeight => 500;
        /// <summary>
        /// Returns the default width of the <see cref="Legend">Legend</see> control.
        /// </summary>
        protected override int DefaultWidth => 500;

        private Color _legendColour = System.Drawing.Color.Gray;
        [Category("Styling"), XtraSerializableProperty]
        public Color LegendColour
        {
            get
            {
                return _legendColour;
            }
            set
            {
                _legendColour = value;
            }
        }

        /// <summary>
        /// Passed unchanged to VU.Legend.LegendItemWidth by GetLegend; no unit conversion happens
        /// in this code.
        /// </summary>
        private Int32 _legendItemWidth = 10;
        [Category("Styling"), XtraSerializableProperty]
        public Int32 LegendItemWidthMM
        {
            get
            {
                return _legendItemWidth;
            }
            set
            {
                _legendItemWidth = value;
            }
        }

        private Int32 _levelIndent = 5;
        [Category("Styling"), XtraSerializableProperty]
        public Int32 LevelIndentMM
        {
            get
            {
                return _levelIndent;
            }
            set
            {
                _levelIndent = value;
            }
        }

        private Color _themeColour = System.Drawing.Color.Gray;
        [Category("Styling"), XtraSerializableProperty]
        public Color ThemeColour
        {
            get
            {
                return _themeColour;
            }
            set
            {
                _themeColour = value;
            }
        }

        private String _legendTitle = "Legend";
        [Category("Styling"), XtraSerializableProperty]
        public String LegendTitle
        {
            get
            {
                return _legendTitle;
            }
            set
            {
                _legendTitle = value;
            }
        }

        private Color _titleColour = System.Drawing.Color.Gray;
        [Category("Styling"), XtraSerializableProperty]
        public Color TitleColour
        {
            get
            {
                return _titleColour;
            }
            set
            {
                _titleColour = value;
            }
        }

        private Font _titleFont = new Font("Arial", 12);
        [Category("Styling"), XtraSerializableProperty]
        public Font TitleFont
        {
            get
            {
                return _titleFont;
            }
            set
            {
                _titleFont = value;
            }
        }
        private int _itemWidthBorder1 = 2;
        [Category("Styling"), XtraSerializableProperty]
        public int ItemBorderWidth1
        {
            get
            {
                return _itemWidthBorder1;
            }
            set
            {
                _itemWidthBorder1 = value;
            }
        }

        private Color _itemBorderColour1 = System.Drawing.Color.LightGray;
        [Category("Styling"), XtraSerializableProperty]
        public Color ItemBorderColour1
        {
            get
            {
                return _itemBorderColour1;
            }
            set
            {
                _itemBorderColour1 = value;
            }
        }
        /// <summary>
        /// Starts with no border and a white background, which GetLegend copies into the legend's
        /// background colour and border pen.
        /// </summary>
        public Legend() : base()
        {
            BorderWidth = 0;
            BackColor = System.Drawing.Color.White;
        }
        /// <summary>
        /// Child bricks are ignored; the single LegendBrick does all drawing through its exporter.
        /// </summary>
        protected override DevExpress.XtraPrinting.VisualBrick CreateBrick(DevExpress.XtraPrinting.VisualBrick[] childrenBricks)
        {
            return new LegendBrick(this);
        }

        protected override void PutStateToBrick(VisualBrick brick, PrintingSystemBase ps)
        {
            // A SceneBrick receives the DataRow behind the report's current row, or null when the
            // current row is not a DataRowView.
            if (brick is SceneBrick sceneBrick)
            {
                if (Report.GetCurrentRow() is DataRowView current)
                {
                    sceneBrick.CurrentRow = current.Row;
                }
                else
                {
                    sceneBrick.CurrentRow = null;
                }

            }
            base.PutStateToBrick(brick, ps);
        }
    }

    /// <summary>
    /// The attribute ties this brick to LegendBrickExporter, which the printing system uses to draw
    /// it.
    /// </summary>
    [BrickExporter(typeof(LegendBrickExporter))]
    public class LegendBrick : VisualBrick
    {
        /// <summary>
        /// The report control whose scene and styling the exporter reads at draw time.
        /// </summary>
        private Legend _legend;
        private DataRow _currentRow;
        private Geometry _currentGeometry;

        public LegendBrick(Legend legend)
        {
            _legend = legend;
        }
        public Legend Legend
        {
            get
            {
                return _legend;
            }
            set
            {
                _legend = value;
            }
        }

        public DataRow CurrentRow
        {
            get
            {
                return _currentRow;
            }
            // Setting a row also derives its geometry through GetGeometry, and clearing the row
            // clears the geometry.
            set
            {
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

        public Geometry CurrentGeometry
        {
            get
            {
                return _currentGeometry;
            }
            set
            {
                _currentGeometry = value;
            }
        }
    }

    public class LegendBrickExporter : BrickExporter
    {
        public LegendBrickExporter() : base()
        {
        }

        private LegendBrick GetLegendBrick()
        {
            return Brick as LegendBrick;
        }

        /// <summary>
        /// Builds a new VU.Legend on each call over the settings of the scene's view, or of view 0
        /// when no scene is linked, and copies the control's styling onto it; the border pen takes
        /// the control's border colour and width.
        /// </summary>
        private BrireLix.Spatial.VU.Legend GetLegend()
        {
            BrireLix.Spatial.VU.Legend legend = new BrireLix.Spatial.VU.Legend(
                Scene.SceneManager.GetByIndexOrActive(GetLegendBrick().Legend.Scene?.ViewIndex ?? 0).SceneSettings
                );
            Legend reportLegend = GetLegendBrick().Legend;

            legend.BackgroundColour = reportLegend.BackColor;
            legend.BorderPen = new Pen(reportLegend.BorderColor, (float)reportLegend.BorderWidth);
            legend.LegendColour = reportLegend.LegendColour;
            legend.LegendItemWidth = reportLegend.LegendItemWidthMM;
            legend.LevelIndent = reportLegend.LevelIndentMM;
            legend.ThemeColour = reportLegend.ThemeColour;
            legend.Title = reportLegend.LegendTitle;
            legend.TitleColour = reportLegend.TitleColour;
            legend.TitleFont = reportLegend.TitleFont;
            legend.Font = (Font)reportLegend.Font;
            return legend;
        }

        public override void Draw(Graphics gr, RectangleF rect)
        {
            // Drawing needs the static scene manager; without one a SpatialVUException is thrown
            // before any shared state is changed.
            if (Scene.SceneManager == null)
            {
                throw new SpatialVUException("Građenje statičnih kart ni dovoljno zgodno. Obvezna ReportViewerComponent");
            }
            VU.Scene.SceneSettings settings;
            LegendBrick brick = GetLegendBrick();
            settings = Scene.SceneManager.GetByIndexOrActive((brick.Legend.Scene?.ViewIndex ?? 0)).SceneSettings;
            // View state and drawing origin are saved first because the settings belong to a
            // shared view; they are put back at the end so that view is left as it was.
            VU.LocationBookmark bookmark = settings.GetViewState();
            int x = settings.RenderProps.DrawingOriginX;
            int y = settings.RenderProps.DrawingOriginY;

            // Moving the origin to the brick's top-left makes the renderer draw at the brick's
            // place on the page; fractions are truncated, so 12.7 becomes 12.
            settings.RenderProps.DrawingOriginX = (int)rect.Left;
            settings.RenderProps.DrawingOriginY = (int)rect.Top;
            if (brick.Legend.Scene != null)
            {
                settings.SetViewState(brick.Legend.Scene.View);
            }

            RectangleF drawingRect = rect;
            // Shrinks the area by the border width on each side: a 200 by 100 rectangle with
            // border 2 becomes 196 by 96, offset by 2.
            drawingRect.Inflate(-brick.BorderWidth, -brick.BorderWidth);

            BrireLix.Spatial.VU.Legend legend = GetLegend();
            legend.PrintAreaSize = Rectangle.Round(drawingRect).Size;
            if (brick.Legend.Scene != null)
            {
                // The renderer uses the settings' render properties to draw onto the supplied
                // Graphics, and StartAnnotation is called before the legend draws.
                GDIRenderer renderer = new GDIRenderer(settings.RenderProps, gr, settings.RenderProps.Control.BackColor);
                renderer.StartAnnotation();
                legend.Draw(renderer);
            }
            else
            {
                // With no linked scene a red text notice is drawn in the inner area, and the font
                // and brush are disposed after use.
                using (Font font = new Font("Arial", 14))
                using (SolidBrush brush = new SolidBrush(Color.Red))
                {
                    gr.DrawString("Należy wybrać scenę!", font, brush, drawingRect);
                }
            }
            if (brick.BorderWidth > 0)
            {
                using (Pen pen = new Pen(brick.BorderColor, (float)brick.BorderWidth))
                {
                    // The border starts at the brick's top-left and uses the legend's own computed
                    // width and height rather than the brick rectangle.
                    gr.DrawRectangle(pen, new Rectangle((int)rect.Location.X, (int)rect.Location.Y, (int)legend.LegendWidth, (int)legend.LengendHeight));
                }
            }

            // The legend's scene reference is cleared before the shared settings are restored.
            legend.Scene = null;
            settings.RenderProps.DrawingOriginX = x;
            settings.RenderProps.DrawingOriginY = y;

            // Restores the view state saved before drawing.
            settings.SetViewState(bookmark);


        }

        /// <summary>
        /// Same sequence as the Graphics overload, but drawing goes through DevExpress IGraphics
        /// and an XtraPrintingRenderer, which also receives the inner drawing rectangle.
        /// </summary>
        public override void Draw(DevExpress.XtraPrinting.IGraphics gr, RectangleF rect)
        {
            if (Scene.SceneManager == null)
            {
                throw new SpatialVUException("Građenje statičnih kart ni dovoljno zgodno. Obvezna ReportViewerComponent");
            }
            VU.Scene.SceneSettings settings;
            LegendBrick brick = GetLegendBrick();
            settings = Scene.SceneManager.GetByIndexOrActive(brick.Legend.Scene?.ViewIndex ?? 0).SceneSettings;
            VU.LocationBookmark bookmark = settings.GetViewState();
            int x = settings.RenderProps.DrawingOriginX;
            int y = settings.RenderProps.DrawingOriginY;

            settings.RenderProps.DrawingOriginX = (int)rect.Left;
            settings.RenderProps.DrawingOriginY = (int)rect.Top;
            if (brick.Legend.Scene != null)
            {
                settings.SetViewState(brick.Legend.Scene.View);
            }

            RectangleF drawingRect = rect;
            drawingRect.Inflate(-brick.BorderWidth, -brick.BorderWidth);

            BrireLix.Spatial.VU.Legend legend = GetLegend();
            legend.PrintAreaSize = Rectangle.Round(drawingRect).Size;
            if (brick.Legend.Scene != null)
            {
                XtraPrintingRenderer renderer = new XtraPrintingRenderer(settings.RenderProps, gr, drawingRect, settings.RenderProps.Control.BackColor);
                renderer.StartAnnotation();
                legend.Draw(renderer);
            }
            else
            {
                // Same red notice as the GDI+ path, aligned to the near side of the inner area.
                gr.DrawString("Należy wybrać scenę!", new Font("Arial", 14), new DevExpress.Drawing.DXSolidBrush(Color.Red), drawingRect, new DevExpress.Drawing.DXStringFormat() { Alignment = DevExpress.Drawing.DXStringAlignment.Near });
            }
            if (brick.BorderWidth > 0)
            {
                gr.DrawRectangle(new DevExpress.Drawing.DXPen(brick.BorderColor, (float)brick.BorderWidth), new Rectangle((int)rect.Location.X, (int)rect.Location.Y, (int)legend.LegendWidth, (int)legend.LengendHeight));
            }

            // Restores the drawing origin and view state saved at the start.
            settings.RenderProps.DrawingOriginX = x;
            settings.RenderProps.DrawingOriginY = y;

            settings.SetViewState(bookmark);


        }
    }
}
