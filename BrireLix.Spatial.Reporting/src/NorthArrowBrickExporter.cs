/*
 * Draws NorthArrowBrick instances, either to a GDI+ Graphics or to a DevExpress IGraphics. A
 * static constructor loads the symbol font once for all exporters, and the symbol editor also uses
 * that font. Each Draw method needs the static scene manager, then chooses one of three outputs:
 * the control's Image rotated by the scene's view rotation, a single glyph from the loaded font,
 * or a red message when no scene is linked. A border inset by BorderWidth is drawn last.
 */
using System;
using System.IO;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.BrickExporters;
using DevExpress.XtraReports.UI;
using AuxLibrary;
using Instrumentation;
using BrireLix.Spatial.ViewRenderer;
using BrireLix.Spatial.VU.Scene;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using DevExpress.Drawing;

namespace BrireLix.Spatial.Reporting
{
    public class NorthArrowBrickExporter : BrickExporter
    {
        /// <summary>
        /// Shared by all exporters and by NorthArrow.SymbolEditor. It is left without families when
        /// the font file is missing or fails to load.
        /// </summary>
        public static PrivateFontCollection FontCollection;
        static NorthArrowBrickExporter()
        {
            try
            {
                FontCollection = new PrivateFontCollection();
                // Looks for arcgis.ttf in the folder that holds this assembly's file.
                string filepath = Path.Combine(new FileInfo(new Uri(typeof(NorthArrowBrickExporter).Assembly.CodeBase).LocalPath).DirectoryName,"arcgis.ttf");

                if (!File.Exists(filepath))
                {
                    // A missing file is reported in a message box rather than thrown, so printing
                    // continues without the symbol font.
                    MessageBox.Show("Font file not found: " + filepath);                    
                    return;
                }

                FontCollection.AddFontFile(filepath);
            }
            catch (Exception ex)
            {
                // Any other load failure is also only reported. The type stays usable, and glyph
                // drawing is skipped.
                System.Windows.Forms.MessageBox.Show("Exception initialising arcgis fonts: " + ex.Message);
            }
        }
        public NorthArrowBrickExporter()
        {

        }
        /// <summary>
        /// Returns the brick being exported, or null when it is not a NorthArrowBrick.
        /// </summary>
        private NorthArrowBrick brick() => Brick as NorthArrowBrick;

        /// <summary>
        /// Draw the brick on the specified graphics
        /// </summary>
        /// <param name="gr">The graphics context</param>
        /// <param name="rect">The bounds in which to render</param>
        public override void Draw(System.Drawing.Graphics gr, System.Drawing.RectangleF rect)
        {
            if (Scene.SceneManager == null)
                throw new SpatialVUException("SceneManager is null. Printing failed");

            var br = brick();
            var geom = br.CurrentGeometry;

            System.Drawing.RectangleF r = rect;
            // The inset rectangle is used for the message and the border, while the arrow itself
            // uses the full rect. For example, a 100 by 100 rect with BorderWidth 2 gives a 96 by
            // 96 rectangle offset by 2 on each side.
            r.Inflate(-brick().BorderWidth, -brick().BorderWidth);

            if (brick().NorthArrow.Scene != null)
            {
                // The scene's view rotation is passed to RotateTransform, which takes degrees
                // clockwise.
                float Rotation = (float)brick().NorthArrow.Scene.ViewRotation;

                //Draw and rotate the image
                var Centre = new System.Drawing.PointF(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);

                // A space or the null character selects image mode, and any other character
                // selects glyph mode.
                if (brick().NorthArrow.Symbol == ' ' || brick().NorthArrow.Symbol == 0)
                {
                    // Saves the current transform so that it can be restored after the image is
                    // drawn.
                    var t = gr.Transform;

                    float scaleFactor = 1.0f;
                    if (brick().NorthArrow.Image is Metafile mf)
                    {
                        var h = mf.GetMetafileHeader();
                        // Metafile images are drawn at twice the size of the rect. Other images
                        // fill the rect exactly.
                        scaleFactor = 2f;
                    }
                    // GDI+ prepends each transform, so the image is first rotated about the rect's
                    // centre and then scaled about its top-left corner. With scale 2, a 100 by 100
                    // rect at the origin covers 0 to 200 on both axes.
                    gr.TranslateTransform(rect.Left, rect.Top);
                    gr.ScaleTransform(scaleFactor, scaleFactor);
                    gr.TranslateTransform(-rect.Left, -rect.Top);

                    gr.TranslateTransform(Centre.X, Centre.Y);
                    gr.RotateTransform(Rotation);
                    gr.TranslateTransform(-Centre.X, -Centre.Y);

                    gr.DrawImage(brick().NorthArrow.Image, rect);

                    // Restoring the saved transform keeps the scale and rotation from affecting
                    // later drawing on the same Graphics, including the border.
                    gr.Transform = t;
                }
                else if (FontCollection.Families.Length > 0)
                {
                    // The glyph height follows the control width: a width of 300 units gives a
                    // 1-inch font. Nothing is drawn when no family was loaded.
                    using (var font = new Font(FontCollection.Families[0], rect.Width / 300, GraphicsUnit.Inch))
                    using (var brush = new SolidBrush(brick().NorthArrow.ForeColor))
                    {
                        var symbol = new string(brick().NorthArrow.Symbol, 1);
                        gr.DrawString(symbol, font, brush, rect.Location);
                    }
                }
            }
            else
            {
                // Shown when the control's scene name matches no Scene on the report.
                using (var font = new Font("Microsoft Sans Serif", 14))
                using (var brush = new SolidBrush(System.Drawing.Color.Red))
                    gr.DrawString("No Scene selected.", font, brush, r);
            }
            // The border is drawn last, on top of the arrow, using the inset rectangle rounded to
            // whole units.
            if (brick().BorderWidth > 0)
                using (var pen = new Pen(brick().BorderColor, brick().BorderWidth))
                    gr.DrawRectangle(pen, System.Drawing.Rectangle.Round(r));
        }

        /// <summary>
        /// Converts a GDI+ image to a DXImage by saving it in its own format to memory and reading
        /// it back.
        /// </summary>
        private DXImage DXImageFromImage(System.Drawing.Image img)
        {
            var stream = new System.IO.MemoryStream();
            img.Save(stream, img.RawFormat);
            // Rewinds the stream so that DXImage reads from the first byte written.
            stream.Position = 0;

            return DXImage.FromStream(stream);
        }

        /// <summary>
        /// Draw the brick on the specified interface
        /// </summary>
        /// <param name="gr">The graphics interface</param>
        /// <param name="rect">The bounds in which to render</param>
        public override void Draw(IGraphics gr, System.Drawing.RectangleF rect)
        {
            if (Scene.SceneManager == null)
                throw new SpatialVUException("SceneManager is null. Printing failed");

            var br = brick();
            var geom = br.CurrentGeometry;

            System.Drawing.RectangleF r = rect;
            r.Inflate(-brick().BorderWidth, -brick().BorderWidth);

            if (brick().NorthArrow.Scene != null)
            {
                float rotation = (float)brick().NorthArrow.Scene.ViewRotation;

                //Draw and rotate the image                
                var Centre = new System.Drawing.PointF(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);

                if (brick().NorthArrow.Symbol == ' ' || brick().NorthArrow.Symbol == 0)
                {
                    float scaleFactor = 1.0f;
                    if (brick().NorthArrow.Image is Metafile mf)
                    {
                        var h = mf.GetMetafileHeader();
                        scaleFactor = 2f;
                    }
                    // The same transform sequence as the Graphics overload: the image is rotated
                    // about the centre, then scaled about the top-left corner.
                    gr.TranslateTransform(rect.Left, rect.Top);
                    gr.ScaleTransform(scaleFactor, scaleFactor);
                    gr.TranslateTransform(-rect.Left, -rect.Top);

                    gr.TranslateTransform(Centre.X, Centre.Y);
                    gr.RotateTransform(rotation);
                    gr.TranslateTransform(-Centre.X, -Centre.Y);

                    // The image is converted to a DXImage each time it is drawn.
                    gr.DrawImage(DXImageFromImage(brick().NorthArrow.Image), rect);

                    // IGraphics is not given a saved transform here. Instead, the rotation and
                    // then the scale are undone in reverse order, for example scale 2 followed by
                    // 1/2. This order matters, because later drawing, including the border, must
                    // not be transformed.
                    gr.TranslateTransform(Centre.X, Centre.Y);
                    gr.RotateTransform(-rotation);
                    gr.TranslateTransform(-Centre.X, -Centre.Y);

                    gr.TranslateTransform(rect.Left, rect.Top);
                    gr.ScaleTransform(1/scaleFactor, 1/scaleFactor);
                    gr.TranslateTransform(-rect.Left, -rect.Top);
                }

                else if (FontCollection.Families.Length > 0)
                {
                    // The font size follows the control width, as in the Graphics overload.
                    var font = new Font(FontCollection.Families[0], rect.Width / 300, GraphicsUnit.Inch);
                    var symbol = new string(brick().NorthArrow.Symbol, 1);
                    gr.DrawString(symbol, font, new DXSolidBrush(brick().NorthArrow.ForeColor), rect.Location, new DXStringFormat { Alignment = DXStringAlignment.Near });
                }
            }
            else
            {
                gr.DrawString("No Scene selected.", new DXFont("Microsoft Sans Serif", 14), new DXSolidBrush(System.Drawing.Color.Red), r, new DXStringFormat { Alignment = DXStringAlignment.Near });
            }
            if (brick().BorderWidth > 0)
                gr.DrawRectangle(new DXPen(brick().BorderColor, brick().BorderWidth), System.Drawing.Rectangle.Round(r));
        }


    }
}
