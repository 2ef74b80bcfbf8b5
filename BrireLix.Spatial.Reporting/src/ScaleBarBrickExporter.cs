/*
 * Draws ScaleBarBrick instances to a GDI+ Graphics or a DevExpress IGraphics. Both Draw methods
 * borrow the shared scene settings for the linked view: they move the drawing origin to the
 * brick's rectangle and apply the report scene's view state. They then build a configured scale
 * bar from the control, draw it through a renderer, and put the origin and view state back. The
 * order matters, because the settings are shared and must be restored for other users of the same
 * view.
 */
using System;
using System.Drawing;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.BrickExporters;
using DevExpress.XtraReports.UI;
using AuxLibrary;
using Instrumentation;
using BrireLix.Spatial.VU.Scene;
using BrireLix.Spatial.ViewRenderer;
using DevExpress.Drawing;

namespace BrireLix.Spatial.Reporting
{
    public class ScaleBarBrickExporter : BrickExporter
    {
        public ScaleBarBrickExporter()
        {

        }
        /// <summary>
        /// Returns the brick being exported, or null when it is not a ScaleBarBrick.
        /// </summary>
        private ScaleBarBrick brick() => Brick as ScaleBarBrick;

        private VU.ScaleBar GetScaleBar()
        {
            // Uses the view at the scene's ViewIndex, or index 0 when no scene is linked; the
            // scene manager's GetByIndexOrActive chooses which settings are returned. New pens are
            // created on each call, and the Draw methods dispose them.
            var sb = new VU.ScaleBar(Scene.SceneManager.GetByIndexOrActive(brick().ScaleBar.Scene?.ViewIndex??0).SceneSettings);
            var ps = brick().ScaleBar;

            sb.BackgroundColour = ps.BackColor;
            sb.BorderPen = new System.Drawing.Pen(ps.BorderColor, ps.BorderWidth);
            sb.BarPen = new System.Drawing.Pen(ps.BarColour, ps.BarWidth);
            sb.WidthMm = ps.ScaleBarWidthMM;
            sb.TextColour = ps.TextColour;
            sb.Font = (System.Drawing.Font)ps.Font;

            return sb;

        }

        /// <summary>
        /// Draw the brick on the specified graphics
        /// </summary>
        /// <param name="gr">The graphics context</param>
        /// <param name="rect">The bounds in which to render</param>
        [Obsolete]
        public override void Draw(System.Drawing.Graphics gr, System.Drawing.RectangleF rect)
        {
            if (Scene.SceneManager == null)
                throw new SpatialVUException("SceneManager is null. Printing failed");

            var br = brick();
            var geom = br.CurrentGeometry;

            // The same settings that GetScaleBar uses, so the view state changes below affect the
            // scale bar that is built afterwards.
            var settings = Scene.SceneManager.GetByIndexOrActive(brick().ScaleBar.Scene?.ViewIndex ?? 0).SceneSettings;

            var props = settings.RenderProps;

            // The original view state and origin are saved before they are changed, so that they
            // can be restored at the end.
            var origState = settings.GetViewState();

            var origX = props.DrawingOriginX;
            var origY = props.DrawingOriginY;

            // Moves the drawing origin to the brick's top-left corner, truncated to whole units.
            props.DrawingOriginX = (int)rect.Left;
            props.DrawingOriginY = (int)rect.Top;


            // Applies the report scene's view so that the scale reflects that view rather than the
            // shared view's current state.
            if (brick().ScaleBar.Scene != null)            
                settings.SetViewState(brick().ScaleBar.Scene.View);

            System.Drawing.RectangleF r = rect;
            r.Inflate(-brick().BorderWidth, -brick().BorderWidth);

            var scaleBar = GetScaleBar();
            // The scale bar is given the inset area. For example, a 200 by 50 rect with
            // BorderWidth 2 gives a 196 by 46 area.
            scaleBar.PrintAreaSize = System.Drawing.Rectangle.Round(r).Size;

            if (brick().ScaleBar.Scene != null)
            {

                var renderer = new GDIRenderer(props, gr, props.Control.BackColor);
                // The renderer is switched to annotation drawing before the scale bar draws
                // through it.
                renderer.StartAnnotation();

                scaleBar.Draw(renderer);
            }
            else
            {
                using (var font = new Font("Microsoft Sans Serif", 14))
                using (var textBrush = new SolidBrush(System.Drawing.Color.Red))
                    gr.DrawString("No Scene Selected", font, textBrush, r);
            }


            // Clears the scale bar's scene reference and releases the two pens that GetScaleBar
            // created.
            scaleBar.Scene = null;
            scaleBar.BorderPen.Dispose();
            scaleBar.BarPen.Dispose();

            // Restores the shared settings in the reverse of the order they were changed.
            props.DrawingOriginX = origX;
            props.DrawingOriginY = origY;
            settings.SetViewState(origState);
        }

        public override void Draw(IGraphics gr, System.Drawing.RectangleF rect)
        {
            if (Scene.SceneManager == null)
                throw new SpatialVUException("SceneManager is null. Printing failed");

            var br = brick();

            var settings = Scene.SceneManager.GetByIndexOrActive(brick().ScaleBar.Scene?.ViewIndex ?? 0).SceneSettings;
            var props = settings.RenderProps;
            // Saved before the origin and view are changed, so that the shared settings can be
            // restored after drawing.
            var origState = settings.GetViewState();


            var origX = props.DrawingOriginX;
            var origY = props.DrawingOriginY;

            props.DrawingOriginX = (int)rect.Left;
            props.DrawingOriginY = (int)rect.Top;

            // Without a linked scene, the view state stays unchanged and only the message below is
            // drawn.
            if (brick().ScaleBar.Scene != null)
                settings.SetViewState(brick().ScaleBar.Scene.View);

            System.Drawing.RectangleF r = rect;
            r.Inflate(-brick().BorderWidth, -brick().BorderWidth);

            var scaleBar = GetScaleBar();
            scaleBar.PrintAreaSize = System.Drawing.Rectangle.Round(r).Size;

            if (brick().ScaleBar.Scene != null)
            {

                // Unlike the GDI+ overload, this renderer is given the inset rectangle as its
                // bounds.
                var renderer = new XtraPrintingRenderer(props, gr, r, props.Control.BackColor);
                renderer.StartAnnotation();

                scaleBar.Draw(renderer);
            }
            else
            {
                gr.DrawString("No Scene Selected", new DXFont("Microsoft Sans Serif", 14), new DXSolidBrush(System.Drawing.Color.Red), r, new DXStringFormat { Alignment = DXStringAlignment.Near });
            }


            // Releases the pens created in GetScaleBar and clears the scale bar's scene reference.
            scaleBar.Scene = null;
            scaleBar.BorderPen.Dispose();
            scaleBar.BarPen.Dispose();

            // The origin and view state are restored.
            props.DrawingOriginX = origX;
            props.DrawingOriginY = origY;
            settings.SetViewState(origState);
        }


    }
}
