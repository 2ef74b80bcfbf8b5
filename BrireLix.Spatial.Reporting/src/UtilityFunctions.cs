/*
 * Provides a report control that draws a north arrow, either as an image turned by the view
 * rotation of a linked Scene control or as one character from a private symbol font. Like the
 * scale bar, the control serializes only the scene name and finds the Scene by searching the
 * report. CreateBrick returns a NorthArrowBrick, and NorthArrowBrickExporter draws it to either a
 * GDI+ Graphics or a DevExpress IGraphics. The exporter's static constructor loads the symbol font
 * from a file beside the assembly into FontCollection. Both the exporter and the design-time
 * SymbolEditor drop-down read FontCollection, and each use checks that a family was loaded.
 */
using DevExpress.XtraReports.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using BrireLix.Spatial.VU;
using System.Data;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Drawing;
using DevExpress.Utils.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using DevExpress.XtraReports.UserDesigner;
using System.Reflection.Emit;
using System.Reflection;
using System.Data.SqlTypes;
using BrireLix.Spatial.ViewRenderer;
using System.Drawing;
using System.Drawing.Imaging;
using DevExpress.XtraPrinting.BrickExporters;
using DevExpress.Utils.Serializing;
using DevExpress.Data.Filtering;
using System.IO;
using DevExpress.XtraReports.Design;

namespace BrireLix.Spatial.Reporting
{
    /// <summary>
    /// North Arrow control
    /// </summary>
    [DevExpress.Utils.Design.ToolboxBitmap24("BrireLix.Spatial.Reporting.Resources.NorthArrow 24.png, BrireLix.Spatial.Reporting")]
    [DevExpress.Utils.Design.ToolboxBitmap32("BrireLix.Spatial.Reporting.Resources.NorthArrow 32.png, BrireLix.Spatial.Reporting")]
    public class NorthArrow : XRControl
    {
        string _sceneName = string.Empty;
        /// <summary>
        /// Each new control loads its default image from an embedded resource in this assembly. The
        /// image is drawn only when Symbol is a space or the null character.
        /// </summary>
        Image _image = Image.FromStream(typeof(NorthArrow).Assembly.GetManifestResourceStream("BrireLix.Spatial.Reporting.Resources.Image.png"));

        /// <summary>
        /// Any default symbol other than a space or '\0' selects the font-symbol drawing path.
        /// </summary>
        char _symbol = '5';

        /// <summary>
        /// Default constructor
        /// </summary>
        public NorthArrow()
        {
            // There is no border by default, so the exporter draws no frame unless BorderWidth is
            // set above 0.
            BorderWidth = 0;
        }

        /// <summary>
        /// The Scene object to use to get the rotation of the north arrow
        /// </summary>
        [Category("Spatial")]
        public Scene Scene
        {
            // Finds the Scene on each read by scanning the report's controls for a Scene whose
            // name matches the stored name. It is null when there is no parent, report or match,
            // and the exporter then prints an error text.
            get { return Parent?.Report?.AllControls<XRControl>().Where(ctrl => LookUpScene(ctrl)).FirstOrDefault() as Scene; }
            set
            {
                // Only the name is kept, and SceneName is the serialized form of the link.
                _sceneName = value?.Name;
            }
        }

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
        /// The north arrow image to use
        /// </summary>
        [Category("Appearance"), Description("Image to use. For best resuls use the Symbol option"), XtraSerializableProperty,]
        public Image Image
        {
            get { return _image; }
            set { _image = value; }
        }

        /// <summary>
        /// char to use as symbol
        /// </summary>
        [Category("Appearance"), Description("Symbol to use."), XtraSerializableProperty, Editor(typeof(SymbolEditor), typeof(UITypeEditor))]
        public char Symbol
        {
            get { return _symbol; }
            set { _symbol = value; }
        }


        /// <summary>
        /// A newly placed control is 100 x 100.
        /// </summary>
        protected override int DefaultHeight
        {
            get
            {
                return 100;
            }
        }

        protected override int DefaultWidth
        {
            get
            {
                return 100;
            }
        }

        /// <summary>
        /// The brick references this control, so Symbol, Image, ForeColor and Scene are read at
        /// draw time.
        /// </summary>
        protected override VisualBrick CreateBrick(VisualBrick[] childrenBricks)
        {
            return new NorthArrowBrick(this);
        }

        /// <summary>
        /// The current row reaches the brick only when it is a SceneBrick. A DataRowView gives its
        /// Row and anything else gives null, and the base state is applied afterwards.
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

        /// <summary>
        /// A custom symbol editor
        /// </summary>
        public class SymbolEditor : UITypeEditor
        {
            /// <summary>
            /// List of symbols to use
            /// </summary>
            string[] symbolNames = new string[]
            {
            " ",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            ""
            };

            /// <summary>
            /// Constructor for the editor. Not really required
            /// </summary>
            public SymbolEditor()
            {
            }

            /// <summary>
            /// Get the edit style we want
            /// </summary>
            /// <param name="context"></param>
            /// <returns></returns>
            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
                // The property grid shows a drop-down list rather than a modal dialog.
                return UITypeEditorEditStyle.DropDown;
            }

            /// <summary>
            /// Pain the edit form
            /// </summary>
            /// <param name="context"></param>
            /// <param name="provider"></param>
            /// <param name="value"></param>
            /// <returns></returns>
            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                // If we have no selection, use the first one as a default
                if (value == null || value == (object)string.Empty)
                {
                    // A missing value falls back to the first list entry so the list has an item
                    // to select.
                    value = symbolNames[0];
                }

                // Without the Windows Forms editor service no list can be shown, and the value is
                // returned unchanged.
                IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                // If Windows editor service is provided, I will use a ComboBox
                // to show item list
                if (edSvc != null)
                {
                    ComboBox lb = new ComboBox();
                    lb.DropDownStyle = ComboBoxStyle.DropDownList;
                    // The entries are shown in the symbol font set below, so each appears as its
                    // glyph from that font.
                    lb.Items.AddRange(symbolNames);

                    // Select item in value
                    lb.SelectedItem = value.ToString();
                    // Uses the first loaded family when at least one font file has loaded.
                    Font symbolFont = NorthArrowBrickExporter.FontCollection.Families.Length > 0 ? new Font(NorthArrowBrickExporter.FontCollection.Families[0], 32) : null;
                    // If no font family was loaded, the list keeps its default font.
                    if (symbolFont != null)
                        lb.Font = symbolFont;
                    // The drop-down shows at most 10 items at once within a 300-pixel height.
                    lb.MaxDropDownItems = 10;
                    lb.DropDownHeight = 300;
                    // DropDownControl blocks until the user closes the list, so the selection is
                    // read only after it returns.
                    edSvc.DropDownControl(lb);

                    // The first character of the chosen entry becomes the Symbol value, and if
                    // nothing is selected the first entry is used.
                    char selected = (lb.SelectedItem ?? symbolNames[0]).ToString()[0];
                    lb.Dispose();
                    // The list and the font are disposed before the chosen char is returned.
                    symbolFont?.Dispose();
                    return selected;
                }

                return value;
            }

            /// <summary>
            /// Paint the control value
            /// </summary>
            /// <param name="e"></param>
            public override void PaintValue(PaintValueEventArgs e)
            {
            }

            /// <summary>
            /// Claim we don't support the paint valu3es function, as we don't
            /// </summary>
            /// <param name="context"></param>
            /// <returns></returns>
            public override bool GetPaintValueSupported(ITypeDescriptorContext context)
            {
                // PaintValue is empty, so the grid is told there is no preview to paint.
                return false;
            }
        }
    }

    /// <summary>
    /// The brick object. Holds the north arrow, row data and geometry
    /// </summary>
    [BrickExporter(typeof(NorthArrowBrickExporter))]
    public class NorthArrowBrick : VisualBrick
    {
        NorthArrow _northArrow;
        DataRow _currentRow;
        Geometry _currentGeometry;

        /// <summary>
        /// Constructor for the brick
        /// </summary>
        /// <param name="NorthArrow"></param>
        public NorthArrowBrick(NorthArrow NorthArrow)
        {
            _northArrow = NorthArrow;
        }

        /// <summary>
        /// Get the north arrow Form
        /// </summary>
        public NorthArrow NorthArrow
        {
            get { return _northArrow; }
            set { _northArrow = value; }
        }

        /// <summary>
        /// The current datarow
        /// </summary>
        public DataRow CurrentRow
        {
            get { return _currentRow; }
            set
            {
                // Assigning a row recomputes the cached geometry from it, and a null row clears
                // the geometry.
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
    /// The exporter for the north arrow
    /// </summary>
    public class NorthArrowBrickExporter : BrickExporter
    {
        /// <summary>
        /// The font collection needed to render the north arrow symbosl
        /// </summary>
        public static System.Drawing.Text.PrivateFontCollection FontCollection;

        /// <summary>
        /// Runs once before the type is first used, which includes the first SymbolEditor read of
        /// FontCollection. A missing font is therefore reported once, and the collection then stays
        /// without families.
        /// </summary>
        static NorthArrowBrickExporter()
        {
            try
            {
                FontCollection = new System.Drawing.Text.PrivateFontCollection();

                // The font file is expected in the directory of the assembly's CodeBase location.
                var fontPath = Path.Combine(Path.GetDirectoryName(new Uri(typeof(NorthArrowBrickExporter).Assembly.CodeBase).LocalPath) , "NorthArrow_Polk.ttf");
                if (!File.Exists(fontPath))
                {
                    // A message box reports the missing file and loading stops. Every symbol draw
                    // then skips drawing because no family is present.
                    System.Windows.Forms.MessageBox.Show("The libary is dependent on a font that is not present and needs installing. The font could not be loaded from: " + fontPath);
                    return;
                }
                FontCollection.AddFontFile(fontPath);
            }
            catch (Exception e)
            {
                // Any failure while creating the collection or adding the file is shown in a
                // message box rather than thrown, so the type still initializes.
                System.Windows.Forms.MessageBox.Show("The north arrow symbol font could not be initialised and will not be shown." + e.Message);
            }
        }

        /// <summary>
        /// Create a new NorthArrowBrickExporter
        /// </summary>
        public NorthArrowBrickExporter()
        {
        }

        /// <summary>
        /// Returns null when Brick is not a NorthArrowBrick.
        /// </summary>
        NorthArrowBrick BRICK()
        {
            return Brick as NorthArrowBrick;
        }

        /// <summary>
        /// Draw the north arrow onto the graphics object. From the BrickExporter
        /// interface implementation
        /// </summary>
        /// <param name="gr"></param>
        /// <param name="rect"></param>
        public override void Draw(System.Drawing.Graphics gr, RectangleF rect)
        {
            // SceneManager is checked here but not used afterwards, so drawing still requires it
            // to be initialized.
            if (Scene.SceneManager == null)
            {
                throw new SpatialVUException("The SceneManager has not been initialized");
            }

            var brick = BRICK();
            var geom = brick.CurrentGeometry;
            float deltaRotation;

            RectangleF renderRect = rect;
            // The inner rectangle, shrunk by the border width on each side, holds the error text
            // and the border; the arrow itself is drawn into the full rectangle.
            renderRect.Inflate(-brick.BorderWidth, -brick.BorderWidth);

            if (brick.NorthArrow.Scene != null)
            {
                // The scene's view rotation is used as the RotateTransform angle, in degrees.
                var rotation = (float)brick.NorthArrow.Scene.ViewRotation;

                // The image turns about the centre of the full rectangle; for example, the
                // rectangle (10, 20, 100, 100) turns about (60, 70).
                var centre = new PointF(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);

                // Draw with image
                if (brick.NorthArrow.Symbol == ' ' || brick.NorthArrow.Symbol == '\0')
                {
                    // The whole transform is saved so it can be put back in one step after the
                    // image is drawn.
                    var orig = gr.Transform;

                    // deltaRotation is used as the zoom factor: 1 for raster images and 2 for a
                    // Metafile.
                    deltaRotation = 1;

                    if (brick.NorthArrow.Image is Metafile meta)
                    {
                        var info = meta.GetMetafileHeader();
                        deltaRotation = 2;
                    }

                    // Zoom
                    gr.TranslateTransform(rect.Left, rect.Top);
                    // The zoom is anchored at the rectangle's top-left by translating there,
                    // scaling, and translating back.
                    gr.ScaleTransform(deltaRotation, deltaRotation);
                    gr.TranslateTransform(-rect.Left, -rect.Top);

                    // Rotate
                    gr.TranslateTransform(centre.X, centre.Y);
                    // The rotation is then pivoted on the centre in the same way.
                    gr.RotateTransform(rotation);
                    gr.TranslateTransform(-centre.X, -centre.Y);

                    gr.DrawImage(brick.NorthArrow.Image, rect);

                    // Restoring the saved transform keeps the rotation and zoom off the border
                    // drawn below.
                    gr.Transform = orig;

                }
                else
                {                    // Symbol version
                    // With no loaded font family, nothing is drawn for the symbol.
                    if (FontCollection.Families.Length > 0)
                    {
                        // The font size in inches is the rectangle width divided by 300, so a
                        // width of 150 gives a 0.5-inch glyph.
                        using (var font = new Font(FontCollection.Families[0], rect.Width / 300f, GraphicsUnit.Inch))
                        using (var brush = new SolidBrush(brick.NorthArrow.ForeColor))
                        {
                            string symbol = new String(brick.NorthArrow.Symbol, 1);
                            // The glyph is drawn at the rectangle's top-left without the rotation
                            // transform.
                            gr.DrawString(symbol, font, brush, rect.Location);
                        }
                    }
                }
            }
            else
            {
                // Without a linked scene, a red message is drawn in the inner rectangle.
                using (var font = new Font("Arial", 14))
                using (var brush = new SolidBrush(Color.Red))
                    gr.DrawString("No Scene specified", font, brush, renderRect);
            }

            // Draw the border
            if (brick.BorderWidth > 0)
            {
                // The border is drawn around the inner rectangle, rounded to whole units, after
                // the content so that it sits on top.
                using (var pen = new System.Drawing.Pen(brick.BorderColor, brick.BorderWidth))
                    gr.DrawRectangle(pen, Rectangle.Round(renderRect));
            }
        }


        private DevExpress.Drawing.DXImage ConvertImage(Image image)
        {
            // Convert to Drawing.DXImage as required by new XtraPrinting 
            MemoryStream ms = new MemoryStream();
            // The image is written in its own raw format and the stream is rewound, because Save
            // leaves the position at the end and the stream must be read from the start.
            image.Save(ms, image.RawFormat);
            ms.Position = 0;
            return DevExpress.Drawing.DXImage.FromStream(ms);
        }

        /// <summary>
        /// Draw the north arrow in different device context. From the BrickExporter
        /// implementation
        /// </summary>
        /// <param name="gr"></param>
        /// <param name="rect"></param>
        public override void Draw(IGraphics gr, RectangleF rect)
        {
            // This uses the same checks and layout as the Graphics overload, but the transforms
            // are undone step by step instead of being saved.
            if (Scene.SceneManager == null)
            {
                throw new SpatialVUException("The SceneManager has not been initialized");
            }

            var brick = BRICK();
            var geom = brick.CurrentGeometry;
            float deltaRotation;

            RectangleF renderRect = rect;
            renderRect.Inflate(-brick.BorderWidth, -brick.BorderWidth);

            if (brick.NorthArrow.Scene != null)
            {
                var rotation = (float)brick.NorthArrow.Scene.ViewRotation;

                var centre = new PointF(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);

                // Draw with image
                if (brick.NorthArrow.Symbol == ' ' || brick.NorthArrow.Symbol == '\0')
                {
                    deltaRotation = 1;

                    if (brick.NorthArrow.Image is Metafile meta)
                    {
                        var info = meta.GetMetafileHeader();
                        deltaRotation = 2;
                    }

                    // Zoom
                    gr.TranslateTransform(rect.Left, rect.Top);
                    gr.ScaleTransform(deltaRotation, deltaRotation);
                    gr.TranslateTransform(-rect.Left, -rect.Top);

                    // Rotate
                    gr.TranslateTransform(centre.X, centre.Y);
                    gr.RotateTransform(rotation);
                    gr.TranslateTransform(-centre.X, -centre.Y);

                    // The image is converted to a DXImage on every draw.
                    gr.DrawImage(ConvertImage(brick.NorthArrow.Image), rect);

                    //Unrotate
                    gr.TranslateTransform(centre.X, centre.Y);
                    // The rotation is undone first and then the zoom, the reverse of the order in
                    // which they were applied, so the border below is drawn with the original
                    // transform. A zoom factor of 2 is undone by scaling with 0.5.
                    gr.RotateTransform(-rotation);
                    gr.TranslateTransform(-centre.X, -centre.Y);

                    // Unzoom
                    gr.TranslateTransform(rect.Left, rect.Top);
                    gr.ScaleTransform(1f / deltaRotation, 1f / deltaRotation);
                    gr.TranslateTransform(-rect.Left, -rect.Top);

                }
                else
                {                    // Symbol version

                    if (FontCollection.Families.Length > 0)
                    {
                        // The size rule matches the Graphics overload: the rectangle width divided
                        // by 300, in inches.
                        var font = new Font(FontCollection.Families[0], rect.Width / 300f, GraphicsUnit.Inch);
                        string symbol = new String(brick.NorthArrow.Symbol, 1);
                        // The symbol is drawn left-aligned at the top-left of the full rectangle
                        // in the control's ForeColor, without rotation.
                        gr.DrawString(symbol, font, new DevExpress.Drawing.DXSolidBrush(brick.NorthArrow.ForeColor), rect.Location, new DevExpress.Drawing.DXStringFormat() { Alignment = DevExpress.Drawing.DXStringAlignment.Near });

                    }
                }
            }
            else
            {
                // The error text is drawn in the inner rectangle when no scene is linked.
                gr.DrawString("No Scene specified", new Font("Arial", 14), new DevExpress.Drawing.DXSolidBrush(Color.Red), renderRect, new DevExpress.Drawing.DXStringFormat() { Alignment = DevExpress.Drawing.DXStringAlignment.Near });
            }

            // Draw the border
            if (brick.BorderWidth > 0)
            {
                // The border is drawn around the inner rectangle only when its width is above 0.
                gr.DrawRectangle(new DevExpress.Drawing.DXPen(brick.BorderColor, brick.BorderWidth), Rectangle.Round(renderRect));
            }
        }
    }
}
