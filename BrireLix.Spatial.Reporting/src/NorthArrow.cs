/*
 * Defines a report control that draws a north arrow for a Scene control elsewhere on the same
 * report, along with the drop-down editor used to pick its symbol. The control stores only the
 * scene's name and looks the scene up again each time Scene is read, so renaming or removing that
 * scene breaks the link. Printing creates a NorthArrowBrick that holds the control, and
 * NorthArrowBrickExporter later reads the control's Scene, Symbol, Image and ForeColor through
 * that brick to draw. The editor lists characters rendered in the font that
 * NorthArrowBrickExporter loads, and the chosen character is written back as Symbol.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DevExpress.XtraEditors;
using System.Drawing;
using System.Drawing.Imaging;
using DevExpress.XtraPrinting.BrickExporters;
using DevExpress.XtraReports.UI;
using AuxLibrary;
using Instrumentation;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using BrireLix.Spatial.ViewRenderer;
using DevExpress.XtraPrinting;
using DevExpress.Drawing;
using DevExpress.Utils.Design;

namespace BrireLix.Spatial.Reporting
{
    [ToolboxBitmap24("BrireLix.Spatial.Reporting.Resources.NorthArrow 24.png, BrireLix.Spatial.Reporting")]
    [ToolboxBitmap32("BrireLix.Spatial.Reporting.Resources.NorthArrow 32.png, BrireLix.Spatial.Reporting")]
    public class NorthArrow : XRControl
    {
        /// <summary>
        /// The link to the scene is kept by name only, and the Scene getter resolves it. Empty
        /// means no scene is chosen.
        /// </summary>
        private string _SceneName = "";
        /// <summary>
        /// Each instance loads its default image from an embedded resource. The image is drawn only
        /// when Symbol is a space or the null character.
        /// </summary>
        private Image _Image = Image.FromStream(typeof(NorthArrow).Assembly.GetManifestResourceStream("BrireLix.Spatial.Reporting.NorthArrow.gif"));
        /// <summary>
        /// The default symbol character. Any character other than a space or '\0' makes the
        /// exporter draw a glyph instead of Image.
        /// </summary>
        private char _Symbol = '5';
        public NorthArrow() : base()
        {
            // Borders start off. The exporter draws a border only when BorderWidth is greater than
            // zero.
            BorderWidth = 0;
        }

        [Category("Spatial")]
        public Scene? Scene
        {
            // Walks every control in the parent's report and returns the first Scene whose Name
            // equals the stored name. The result is null when the control has no parent or report,
            // or when no scene matches. If two scenes share a name, the first one found wins.
            get => Parent?.Report?.AllControls<XRControl>().Where((XRControl e) => e is Scene @event && @event.Name == _SceneName).FirstOrDefault() as Scene;
            // Only the name is kept. Assigning null stores a null name, which matches no scene.
            set => _SceneName = value?.Name;
        }

        /// <summary>
        /// Hidden from the property grid, but it exposes the same stored name as Scene so that the
        /// link can be saved and loaded as plain text.
        /// </summary>
        [Browsable(false)]
        public string SceneName
        {
            get => _SceneName;
            set => _SceneName = value;
        }
        [Category("Appearance")]
        [Description("Image to use. For best resuls use the Symbol option")]
        public Image Image
        {
            get => _Image;
            set => _Image = value;
        }
        [Category("Appearance"), Description("Symbol to use.")]
        [Editor(typeof(SymbolEditor), typeof(UITypeEditor))]
        public char Symbol
        {
            get => _Symbol;
            set => _Symbol = value;
        }

        /// <summary>
        /// Default size of a newly placed control, in report units: 100 by 100.
        /// </summary>
        protected override int DefaultHeight => 100;

        protected override int DefaultWidth => 100;

        protected override VisualBrick CreateBrick(VisualBrick[] childrenBricks)
        {
            // The brick keeps a reference to this control so the exporter can read its current
            // settings when drawing.
            return new NorthArrowBrick(this);
        }

        protected override void PutStateToBrick(VisualBrick brick, PrintingSystemBase ps)
        {
            // Only a SceneBrick receives the current data row. The row is taken when the report's
            // current row is a DataRowView and is cleared to null otherwise; the base class then
            // copies the standard state.
            if (brick is SceneBrick b)
                if (Report.GetCurrentRow() is DataRowView rv)
                    b.CurrentRow = rv.Row;
                else
                    b.CurrentRow = null;

            base.PutStateToBrick(brick, ps);
        }

        /// <summary>
        /// Property-grid editor for Symbol. It shows a drop-down list of candidate characters drawn
        /// in the loaded symbol font.
        /// </summary>
        public class SymbolEditor : UITypeEditor
        {
            /// <summary>
            /// Candidate symbol characters in display order. Each entry is a one-character string,
            /// and EditValue returns its first character.
            /// </summary>
            private readonly string[] SymbolsList =
            {
            "A",
            "a",
            "H",
            "h",
            "N",
            "n",
            "!",
            "1",
            "O",
            "o",
            "C",
            "c",
            "$",
            "2",
            "I",
            "i",
            "F",
            "f",
            "@",
            "3",
            "J",
            "j",
            "D",
            "d",
            "%",
            "4",
            "K",
            "k",
            "E",
            "e",
            "'",
            "5",
            "L",
            "l",
            "G",
            "g",
            "&",
            "=",
            "B",
            "b",
            "@",
            "/",
            "M",
            "m",
            "P",
            "p",
            "(",
            ")",
            "R",
            "r",
            "V",
            "v",
            "0",
            "+",
            "S",
            "s",
            "W",
            "w",
        };

            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
                return UITypeEditorEditStyle.DropDown;
            }

            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                // With no current value, "A" is preselected in the list.
                if (value == null || value == string.Empty)
                {
                    value = "A";
                }

                // The editor service is present only when the editor runs inside a Windows Forms
                // property grid. Without it, the value is returned unchanged.
                IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                if (edSvc != null)
                {
                    using var listBox = new ComboBox();
                    listBox.DropDownStyle = ComboBoxStyle.DropDownList;

                    listBox.Items.AddRange(SymbolsList);

                    // Preselects the current symbol. A character that is not in the list leaves
                    // nothing selected.
                    listBox.SelectedItem = value.ToString();

                    // The list is drawn at 32 points in the first family of the exporter's private
                    // font collection, so each entry shows its glyph rather than the letter.
                    using var listFont = new Font(NorthArrowBrickExporter.FontCollection.Families[0], 32.0F);
                    listBox.Font = listFont;

                    // At most 10 items are visible in a drop-down of at most 300 pixels, and the
                    // rest scroll.
                    listBox.MaxDropDownItems = 10;
                    listBox.DropDownHeight = 300;

                    // Blocks until the user closes the drop-down.
                    edSvc.DropDownControl(listBox);

                    // Falls back to "A" when the user closes the list without a selection.
                    var A = listBox.SelectedItem ?? "A";

                    // Returns a char, matching the type of the Symbol property.
                    return A.ToString()[0];
                }
                return value;
            }

            public override void PaintValue(PaintValueEventArgs e)
            {
            }

            /// <summary>
            /// No preview is painted next to the value in the property grid.
            /// </summary>
            public override bool GetPaintValueSupported(ITypeDescriptorContext context)
            {
                return false;
            }
        }


    }
}
