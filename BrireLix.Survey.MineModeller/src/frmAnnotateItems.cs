/*
 * Collects annotation settings (calculation, font, size, value format, text colour, layer, plot
 * mode) plus a table that maps values to colours. The constructor loads every setting from the
 * settings singleton, and OK writes them all back and saves. The colour table is a BindingList
 * bound to the grid, so list changes show in the grid. Fill measures the selected elements of the
 * edit container and spreads colour entries across their range, so SetContainer must be called
 * before Fill. GetColour then maps a value to the first entry whose Value is at or above it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using BrireLix.Spatial;
using DevExpress.XtraGrid.Views.Grid;

namespace BrireLix.Survey.MineModeller
{
#pragma warning disable CS1591
    public partial class frmAnnotateItems : Form
    {
        /// <summary>
        /// One row of the colour table: a threshold value and its colour. The public parameterless
        /// constructor and settable properties let the bound grid create rows from its new-item row
        /// at the bottom.
        /// </summary>
        public class ColourEntry
        {
            private double m_value;
            private Color m_colour;

            public ColourEntry() { }
            public double Value { get { return m_value; } set { m_value = value; } }
            public Color Color { get { return m_colour; } set { m_colour = value; } }
        };

        /// <summary>
        /// The order must match comboBoxPlot's items (None, Annotation, Element, Both), because
        /// PlotValue casts SelectedIndex directly. The number is also saved in settings, so
        /// reordering changes what saved values mean.
        /// </summary>
        public enum PlotValueEnum { None, Annotation, Element, Both}

        /// <summary>
        /// Stays null until SetContainer is called, and GetRange dereferences it without a check.
        /// </summary>
        private IEditContainer m_ic;

        public frmAnnotateItems()
        {
            InitializeComponent();

            // The property setters push the saved values into the controls. TextSize,
            // AutoFillCount and PlotValue throw ArgumentOutOfRangeException if a saved value falls
            // outside the control's range, for example a size above 1000.
            Layer = Properties.Settings.GetInstance().AnnotationLayer;
            Calculation = Properties.Settings.GetInstance().AnnotationCalc;
            Format = Properties.Settings.GetInstance().AnnotationFormat;
            AnnoFont = Properties.Settings.GetInstance().AnnotationFont;
            AnnoColour = Properties.Settings.GetInstance().AnnotationColour;
            TextSize = Properties.Settings.GetInstance().AnnotationSize;
            PlotValue = (PlotValueEnum)Properties.Settings.GetInstance().AnnotationColorApply;
            AutoFillCount = Properties.Settings.GetInstance().AnnotationAutoColoursCount;

            // Binding happens before the saved table is loaded. ColoursFromXml refills this same
            // list instance, so the grid shows the loaded rows.
            gridControlColours.DataSource = m_colours;
            if (!string.IsNullOrWhiteSpace(Properties.Settings.GetInstance().AnnotationColours))
            {
                // A malformed saved string or a wrong root makes ColoursFromXml throw, and that
                // exception leaves the constructor.
                ColoursFromXml(Properties.Settings.GetInstance().AnnotationColours);
            }
        }

        public void SetContainer(IEditContainer ic)
        {
            m_ic = ic;
        }

        public string Layer { get { return comboBoxLayer.Text; } set { comboBoxLayer.Text = value; } }
        public string Format { get { return comboBoxFormat.Text; } set { comboBoxFormat.Text = value; } }
        /// <summary>
        /// An empty editor gives an empty string rather than null.
        /// </summary>
        public string AnnoFont { get { return fontEditAnnotationFont.EditValue?.ToString() ?? string.Empty; } set { fontEditAnnotationFont.EditValue = value; } }
        public Color AnnoColour { get { return colorEditTextColor.Color; } set { colorEditTextColor.Color = value; } }
        public string Calculation { get { return comboBoxCalculation.Text; } set { comboBoxCalculation.Text = value; } }
        public double TextSize { get { return (double)numericUpDownSize.Value; } set { numericUpDownSize.Value = (decimal)value; } }
        public int AutoFillCount { get { return (int)numericUpDownAutoCount.Value; } set { numericUpDownAutoCount.Value = (decimal)value; } }
        /// <summary>
        /// If nothing is selected, SelectedIndex is -1, which casts to a value outside the enum.
        /// </summary>
        public PlotValueEnum PlotValue { get { return (PlotValueEnum)comboBoxPlot.SelectedIndex; } set { comboBoxPlot.SelectedIndex = (int)value; } }

        /// <summary>
        /// Layer names are added in the order the graphics lists them. The saved setting, not the
        /// current Layer text, is restored, so an edit made before this call is replaced.
        /// </summary>
        public void SetLayers(MineModellerGAL.IGraphics graphics)
        {
            comboBoxLayer.Items.Clear();
            for (int s = 0; s < graphics.Layers.Count; ++s)
            {
                comboBoxLayer.Items.Add(graphics.Layers[s].Name);
            }
            // This restores the saved annotation layer after the items are replaced.
            comboBoxLayer.Text = MineModeller.Properties.Settings.GetInstance().AnnotationLayer;
        }

        private void butOK_Click(object sender, EventArgs e)
        {
            // The table is sorted first so that the saved table is ascending, which GetColour
            // relies on.
            SortColours();
            MineModeller.Properties.Settings.GetInstance().AnnotationLayer = Layer;
            MineModeller.Properties.Settings.GetInstance().AnnotationCalc = Calculation;
            MineModeller.Properties.Settings.GetInstance().AnnotationFormat = Format;
            MineModeller.Properties.Settings.GetInstance().AnnotationFont = AnnoFont;
            MineModeller.Properties.Settings.GetInstance().AnnotationColour = AnnoColour;
            MineModeller.Properties.Settings.GetInstance().AnnotationSize = TextSize;
            MineModeller.Properties.Settings.GetInstance().AnnotationColorApply = (int)PlotValue;
            MineModeller.Properties.Settings.GetInstance().AnnotationColours = ColoursToXml();
            MineModeller.Properties.Settings.GetInstance().AnnotationAutoColoursCount = AutoFillCount;
            MineModeller.Properties.Settings.GetInstance().Save();
            // Nothing is saved on Cancel, but edits to the colour list stay in memory for as long
            // as the form exists.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void butCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private BindingList<ColourEntry> m_colours = new BindingList<ColourEntry>();
        /// <summary>
        /// The setter rebinds the grid so that it shows the new list.
        /// </summary>
        public BindingList<ColourEntry> Colours { get { return m_colours; } set { m_colours = value; gridControlColours.DataSource = m_colours; } }

        /// <summary>
        /// Builds a sorted copy and refills the same list instance, so the grid binding and any
        /// reference taken through Colours stay valid. List.Sort is not stable, so rows with equal
        /// values may swap.
        /// </summary>
        private void SortColours()
        {
            var lsNew = m_colours.ToList();
            lsNew.Sort((x, y) => x.Value.CompareTo(y.Value));
            m_colours.Clear();
            lsNew.ForEach(x => m_colours.Add(x));
        }

        /// <summary>
        /// The start and end colours come from the first and last existing rows and default to
        /// green and red. With exactly one row, its colour starts the range and red ends it. The
        /// list is cleared before measuring, so if no selected element has geometry, the table is
        /// left empty.
        /// </summary>
        private void butFillColours_Click(object sender, EventArgs e)
        {
            Color startColour = Color.Green;
            Color endColour = Color.Red;

            if (m_colours.Count > 0) startColour = m_colours[0].Color;
            if (m_colours.Count > 1) endColour = m_colours.Last().Color;

            m_colours.Clear();
            double min;
            double max;
            if (GetRange(out min, out max))
            {
                m_colours.Add(new ColourEntry { Value = min, Color = startColour });
                // The step is (max-min)/(AutoFillCount-1). With min 10, max 40 and a count of 4,
                // the step is 10, giving rows 10 (start), 20 and 30 (interpolated), and 40 (end).
                // Any count of 2 or less skips the loop and gives just the min and max rows.
                double value = min + ((max - min) / (AutoFillCount - 1));
                var colour1 = SVUColor.FromArgb(startColour.ToArgb());
                var colour2 = SVUColor.FromArgb(endColour.ToArgb());
                for (int i = 1; i < AutoFillCount - 1; i++)
                {
                    var ce = new ColourEntry { Value = value, Color = SVUColor.Interpolate(colour1, colour2, min, max, value).Color() };
                    m_colours.Add(ce);
                    value += ((max - min) / (AutoFillCount - 1));
                }
                m_colours.Add(new ColourEntry { Value = max, Color = endColour });
            }
        }

        /// <summary>
        /// Returns the colour of the first entry whose Value is greater than or equal to value, so
        /// the list is assumed ascending. With entries 10, 20 and 30, value 15 gets entry 20's
        /// colour, and 35 falls through to the last entry. An empty table gives red.
        /// </summary>
        public Color GetColour(double value)
        {
            if (m_colours.Count == 0) return Color.Red;
            if (value <= m_colours[0].Value) return m_colours[0].Color;
            for (int i = 0; i < m_colours.Count; i++)
            {
                if (value <= m_colours[i].Value) return m_colours[i].Color;
            }
            return m_colours.Last().Color;
        }

        /// <summary>
        /// Measures each selected element that has geometry with the chosen calculation, and an
        /// unknown calculation counts as 0. When the method returns false, min and max stay at
        /// Double.MaxValue and Double.MinValue.
        /// </summary>
        public bool GetRange(out double min, out double max)
        {
            min = Double.MaxValue;
            max = Double.MinValue;
            double d;
            bool foundSomeSelected = false;
            using (new WaitCursor())
            {
                foreach (MineModellerGAL.IGraphicElement ig in m_ic.Graphics.GetSelectedElements())
                {
                    Geometry gm = ig.AsGeometry();
                    if (gm != null)
                    {
                        foundSomeSelected = true;
                        switch(Calculation)
                        {
                            case "Length": d = gm.Length(); break;
                            case "Area": d = gm.Area(); break;
                            case "Volume": d = gm.Volume(); break;
                            default: d = 0.0; break;
                        }
                        if (d < min) min = d;
                        if (d > max) max = d;
                    }
                }
            }
            // This is true as soon as any selected element has geometry. Elements without geometry add
            // nothing to min and max.
            return foundSomeSelected;
        }

        /// <summary>
        /// Writes a Colours root with one Col element per entry, in list order, with the colour
        /// stored as its ARGB integer.
        /// </summary>
        public string ColoursToXml()
        {
            var xmlSettings = new StringBuilder();
            var xw = XmlWriter.Create(xmlSettings);
            xw.WriteStartElement("Colours");
            foreach (var col in m_colours)
            {
                xw.WriteStartElement("Col");
                xw.WriteAttributeString("Value", col.Value.ToString());
                xw.WriteAttributeString("Colour", col.Color.ToArgb().ToString());
                xw.WriteEndElement();
            }
            xw.WriteEndElement();
            // Flush is needed so the buffered output reaches the StringBuilder before it is read,
            // because the writer is never disposed.
            xw.Flush();
            return xmlSettings.ToString();
        }

        /// <summary>
        /// LoadXml throws on malformed text. The root check runs before Clear, so a wrong root
        /// leaves the current table untouched.
        /// </summary>
        public void ColoursFromXml(string xml)
        {
            var doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            var root = doc.DocumentElement;
            if (root.Name != "Colours") throw new Exception("Root node is not 'Colours'");
            m_colours.Clear();
            foreach (XmlElement xe in root.SelectNodes("Col"))
            {
                var col = new ColourEntry();
                // A missing Value attribute reads as 0.0, and a missing Colour attribute reads as
                // ARGB 0, which is fully transparent black.
                col.Value = XmlHelper.AttributeDouble(xe, "Value", 0.0);
                col.Color = Color.FromArgb(XmlHelper.AttributeInt(xe, "Colour", 0));
                m_colours.Add(col);
            }
        }

        private void gridViewColours_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            // The Insert and Delete items are offered only on row menus, not on column or
            // empty-area menus.
            if (e.MenuType == GridMenuType.Row)
            {
                e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Insert", Insert_Clicked, ImageResources.GetBitmap49()));
                e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Delete", Delete_Clicked, ImageResources.GetBitmap81()));
            }

        }

        private void Insert_Clicked(object sender, EventArgs e)
        {
            int rowIndex = this.gridViewColours.FocusedRowHandle;
            // Negative handles, such as the new-item row, are ignored. The new entry has Value 0
            // and Color.Empty until it is edited.
            if (rowIndex >= 0)
            {
                m_colours.Insert(rowIndex, new ColourEntry());
            }
        }

        private void Delete_Clicked(object sender, EventArgs e)
        {
            int rowIndex = this.gridViewColours.FocusedRowHandle;
            if (rowIndex >= 0)
            {
                // Only Yes deletes. No and Cancel both leave the row in place. The row handle is
                // converted to a list index before removal.
                if (MessageBox.Show("Are you sure you want to delete this row from the data?", "Delete this row", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    m_colours.RemoveAt(this.gridViewColours.GetDataSourceRowIndex(rowIndex));
                }
            }
        }
    }
#pragma warning restore CS1591
}
