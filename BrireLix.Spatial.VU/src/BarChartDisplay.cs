/*
 * Draws a simple bar chart into a rectangle for one data object, with one bar per configured item,
 * and saves or restores its look and items as XML. For each item, ComputeDataValue compiles the
 * item's column expression against the layer found for the data object, reads a number, and
 * ScaleToHeight turns it into a clamped bar height. When no data object is given, random mid-range
 * values are drawn instead. The legend is rebuilt from the item list whenever that list changes,
 * and after ReadXML.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using BrireLix.Spatial.ViewRenderer;

namespace BrireLix.Spatial.VU
{
    /// <summary>
    /// Both Render overloads share the same layout arithmetic and differ only in the drawing
    /// surface and in bar height.
    /// </summary>
    public class BarChartDisplay : IChartProvider
    {
        /// <summary>
        /// Horizontal gap in pixels between neighbouring bars; it is subtracted from each bar's
        /// share of the width.
        /// </summary>
        private int _itemSpace;
        private Brush _background = new SolidBrush(Color.Silver);
        private Pen _pen = new Pen(Color.Black);
        private ChartItemList _items = new ChartItemList();
        private int _bottomMargin = 3;
        private int _topMargin = 3;
        private int _sidemargin = 4;
        /// <summary>
        /// Shared by all instances and used only for the placeholder values drawn when Render gets
        /// no data object.
        /// </summary>
        private static Random Random = new Random();
        private ChartLegend _legend = new ChartLegend();

        [TypeConverter(typeof(ExpandableObjectConverter))]
        public class ChartDisplayItem
        {
            private string _columnName;
            private Brush _fillColor = new SolidBrush(Color.Pink);
            private Pen _borderColor = new Pen(Color.Red);
            private double _rangeMaximum = 100;
            private double _rangeMinimum = 0;
            private DataSourceComputedValue _computer;

            public string ColumnName { get => _columnName; set => _columnName = value; }
            public Brush Brush { get => _fillColor; }
            /// <summary>
            /// The getter casts the brush back to SolidBrush, and the setter always creates a new
            /// SolidBrush, so the cast holds.
            /// </summary>
            public Color FillColor { get => ((_fillColor as SolidBrush).Color); set => _fillColor = new SolidBrush(value); }
            public Pen Pen { get => _borderColor; }
            /// <summary>
            /// Pens are replaced rather than changed: setting the colour keeps the current width,
            /// and setting the width keeps the current colour.
            /// </summary>
            public Color BorderColor { get => _borderColor.Color; set => _borderColor = new Pen(value, _borderColor.Width); }
            public float BorderWidth { get => _borderColor.Width; set => _borderColor = new Pen(_borderColor.Color, value); }
            public double RangeMaximum { get => _rangeMaximum; set => _rangeMaximum = value; }
            public double RangeMinimum { get => _rangeMinimum; set => _rangeMinimum = value; }

            internal int ScaleToHeight(double v, int maxHeight)
            {
                // Maps v linearly from the item's range onto 0..maxHeight and clamps it; with
                // range 0..100 and maxHeight 40, a value of 25 gives 10, 150 gives 60 and is cut
                // to 40, and -5 gives -2 and is raised to 0.
                return Math.Min(Math.Max((int) (maxHeight * (v - _rangeMinimum) / (_rangeMaximum - _rangeMinimum)), 0), maxHeight);
            }
            public DataSourceComputedValue ComputedValue { get => _computer; }

            internal void SetComputedValue(DataSourceComputedValue dataSourceComputedValue)
            {
                _computer = dataSourceComputedValue;
            }
        }

        [TypeConverter(typeof(ExpandableObjectConverter))]
        public class ChartItemList : BindingList<ChartDisplayItem> { }

        public BarChartDisplay()
        {
            // Every add, remove, clear or reset of the list rebuilds the legend. BindingList
            // raises ListChanged for an item's own property changes only when the item implements
            // INotifyPropertyChanged, which ChartDisplayItem does not, so changing an existing
            // item's FillColor alone does not refresh the legend.
            _items.ListChanged += _itemList_ListChanged;
        }

        private void _itemList_ListChanged(object sender, ListChangedEventArgs e)
        {
            ReBuildLegend();
        }

        public string Name { get { return "Bar Chart"; } }

        public Color BackgroundColor { get => ((_background as SolidBrush).Color); set => _background = new SolidBrush(value); }
        public Color BorderColor { get => _pen.Color; set => _pen = new Pen(value, _pen.Width); }
        public float BorderWidth { get => _pen.Width; set => _pen = new Pen(_pen.Color, value); }

        public ChartItemList Items { get => _items; }
        public int BottomMargin { get => _bottomMargin; set => _bottomMargin = value; }
        public int TopMargin { get => _topMargin; set => _topMargin = value; }
        public int Sidemargin { get => _sidemargin; set => _sidemargin = value; }
        public int ItemSpace { get => _itemSpace; set => _itemSpace = value; }

        private double ComputeDataValue(ChartDisplayItem cd, object dataRow)
        {
            // A new computed value is built only for a real data object, and only when none exists
            // yet or its expression no longer matches ColumnName; otherwise the compiled one is
            // reused across calls.
            if ((cd.ComputedValue == null && dataRow != null) || (cd.ComputedValue != null && cd.ComputedValue.Expression != cd.ColumnName && dataRow != null))
            {
                Layer l = Layer.FromObject(dataRow);

                // A data object that maps to no layer, or an expression that fails to compile,
                // yields NaN, and Render skips NaN bars.
                if (l == null) return double.NaN;

                cd.SetComputedValue(new DataSourceComputedValue(l));
                cd.ComputedValue.Expression = cd.ColumnName;
                if (!cd.ComputedValue.Compile()) return double.NaN;
            }
            if (dataRow == null)
            {
                // The placeholder lies in the middle half of the range: with range 0..100 it is 25
                // plus up to 50, so between 25 and 75.
                return cd.RangeMinimum + (cd.RangeMaximum - cd.RangeMinimum) / 4 + (Random.NextDouble() * (cd.RangeMaximum - cd.RangeMinimum)/2);
            }
            object value = cd.ComputedValue.GetValue(dataRow);
            // Null or DBNull becomes NaN, as does any value the conversion below rejects, so no
            // bar is drawn for it.
            if (value == null || value == DBNull.Value) return double.NaN;

            try
            {
                return NumberFormatter.ObjectToDouble(value);
            }
            catch (Exception)
            {
                return double.NaN;
            }
        }

        public void Render(Graphics g, Rectangle rect, object dr)
        {
            g.FillRectangle(_background, rect);
            g.DrawRectangle(_pen, rect);

            // Draw in the bars

            if (_items.Count == 0) return;

            // The top margin only shortens the usable height; bars are placed from the bottom.
            int netHeight = rect.Height - _topMargin - _bottomMargin;

            // Integer division shares the inner width equally among the bars; with width 100, side
            // margin 4, three items and a spacing of 2, (100 - 8) / 3 - 2 = 28, and bar i starts 4
            // + i * 30 pixels from the left edge.
            int barWidthNet = (rect.Width - 2 * _sidemargin) / _items.Count - _itemSpace;
            
            for (int i = 0; i < _items.Count; i++)
            {
                ChartDisplayItem cd = _items[i];

                double v = ComputeDataValue(cd, dr);

                if (!double.IsNaN(v))
                {
                    // Compute the percentage of the max value

                    int height = cd.ScaleToHeight(v, netHeight);
                    // Bars are drawn relative to rect.X and rect.Y, and the top offset
                    // equals rect.Y + rect.Height - height - bottom margin, so the bars stand on
                    // the bottom margin.
                    Rectangle r = new Rectangle(rect.X + _sidemargin + (i * (barWidthNet + _itemSpace)), rect.Y + rect.Height - height - _bottomMargin, barWidthNet, height);
                    g.FillRectangle(cd.Brush, r);
                    g.DrawRectangle(cd.Pen, r);
                }
            }
        }
        public void Render(IViewRenderer ivr, Rectangle rect, object dr)
        {
            ivr.FillRectangle(_background, rect);
            ivr.DrawRectangle(_pen, rect);

            // Draw in the bars

            if (_items.Count == 0) return;

            int netHeight = rect.Height - _topMargin - _bottomMargin;

            // Same width split as the Graphics overload; with many items or a wide spacing the
            // result can reach zero or below.
            int barWidthNet = (rect.Width - 2 * _sidemargin) / _items.Count - _itemSpace;

            for (int i = 0; i < _items.Count; i++)
            {
                ChartDisplayItem cd = _items[i];

                double v = ComputeDataValue(cd, dr);

                if (!double.IsNaN(v))
                {
                    // Compute the percentage of the max value

                    int height = cd.ScaleToHeight(v, netHeight);
                    // Unlike the Graphics overload, this one draws one pixel shorter.
                    Rectangle r = new Rectangle(rect.X + _sidemargin + (i * (barWidthNet + _itemSpace)), rect.Y + rect.Height - height - _bottomMargin, barWidthNet, height-1);
                    ivr.FillRectangle(cd.Brush, r);
                    ivr.DrawRectangle(cd.Pen, r);
                }
            }
        }

        public System.Collections.Generic.IList<string> ColumnExpressions
        {
            get
            {
                // A new list is built on each call, with one entry per item in item order, and
                // duplicates kept.
                System.Collections.Generic.List<string> cols = new System.Collections.Generic.List<string>();

                foreach (var item in _items)
                {
                    cols.Add(item.ColumnName);
                }
                return cols;
            }
        }

        public void WriteXML(XmlWriter xw)
        {
            xw.WriteStartElement(Strings.VU_ChartDisplay);

            // The assembly and type names are written as attributes next to the layout values.
            xw.WriteAttributeString("AssemblyFullName", GetType().Assembly.FullName);
            xw.WriteAttributeString("ChartProviderTypeName", GetType().FullName);
            // Margins, spacing and ranges use plain ToString, so the text follows the current
            // culture's number format.
            xw.WriteAttributeString("topMargin", _topMargin.ToString());
            xw.WriteAttributeString("bottomMargin", _bottomMargin.ToString());
            xw.WriteAttributeString("sidemargin", _sidemargin.ToString());

            xw.WriteStartElement(Strings.VU_ChartDisplayBackground);
            xw.WriteAttributeString("Color", Helpers.ColorToString((_background as SolidBrush).Color));
            xw.WriteEndElement();

            xw.WriteStartElement(Strings.VU_ChartDisplayBorder);
            xw.WriteAttributeString("Color", Helpers.ColorToString(_pen.Color));
            xw.WriteAttributeString("Width", _pen.Width.ToString());
            xw.WriteEndElement();

            xw.WriteStartElement(Strings.VU_ChartDisplayBarSpacer);
            xw.WriteAttributeString("Width", _itemSpace.ToString());
            xw.WriteEndElement();

            // Items are wrapped in an Items element; ReadXML accepts this layout as well as items
            // placed directly under the chart element.
            xw.WriteStartElement(Strings.VU_Items);

            foreach (ChartDisplayItem cd in _items)
            {
                xw.WriteStartElement(Strings.VU_Item);
                xw.WriteAttributeString("ColumnName", cd.ColumnName);
                xw.WriteAttributeString("RangeMaximum", cd.RangeMaximum.ToString());
                xw.WriteAttributeString("RangeMinimum", cd.RangeMinimum.ToString());

                xw.WriteStartElement(Strings.VU_ChartDisplayBackground);
                xw.WriteAttributeString("Color", Helpers.ColorToString(cd.FillColor));
                xw.WriteEndElement();

                xw.WriteStartElement(Strings.VU_ChartDisplayBorder);
                xw.WriteAttributeString("Color", Helpers.ColorToString(cd.BorderColor));
                xw.WriteAttributeString("Width", cd.BorderWidth.ToString());
                xw.WriteEndElement();

                xw.WriteEndElement();
            }

            xw.WriteEndElement();

            xw.WriteEndElement();
        }

        public void ReadXML(XmlNode xn)
        {
            _topMargin = XmlHelper.AttributeInt(xn, "topMargin", 3);
            _bottomMargin = XmlHelper.AttributeInt(xn, "bottomMargin", 3);
            // The side margin defaults to 3 here, although a new instance starts with 4.
            _sidemargin = XmlHelper.AttributeInt(xn, "sidemargin", 3);

            XmlNode xn2 = xn.SelectSingleNode(Strings.VU_ChartDisplayBackground);
            // The background colour is changed only when its element exists; otherwise the current
            // colour stays.
            if (xn2 != null)
            {
                BackgroundColor = Helpers.AttributeColor(xn2, "Color", Color.Silver);
            }

            xn2 = xn.SelectSingleNode(Strings.VU_ChartDisplayBorder);
            BorderColor = Helpers.AttributeColor(xn2, "Color", Color.Black);
            BorderWidth = XmlHelper.AttributeSingle(xn2, "Width", 0);

            xn2 = xn.SelectSingleNode(Strings.VU_ChartDisplayBarSpacer);
            _itemSpace = XmlHelper.AttributeInt(xn2, "Width", 0);

            // The XPath union selects Item nodes directly under the chart node and those inside an
            // Items element, in document order.
            XmlNodeList xn3 = xn.SelectNodes(Strings.VU_Item + " | " + Strings.VU_Items + "/" + Strings.VU_Item);
            // Clearing and each later Add raise ListChanged, so the legend is rebuilt repeatedly
            // while reading, and once more at the end.
            _items.Clear();
            foreach (XmlNode xn4 in xn3)
            {
                ChartDisplayItem cdi = new ChartDisplayItem();

                cdi.ColumnName = XmlHelper.Attribute(xn4, "ColumnName", string.Empty);
                cdi.RangeMaximum = XmlHelper.AttributeDouble(xn4, "RangeMaximum", 100);
                cdi.RangeMinimum = XmlHelper.AttributeDouble(xn4, "RangeMinimum", 0);

                xn2 = xn4.SelectSingleNode(Strings.VU_ChartDisplayBackground);
                // An item without a background element keeps the pink fill it is created with.
                if (xn2 != null)
                {
                    cdi.FillColor = Helpers.AttributeColor(xn2, "Color", Color.Pink);
                }
                xn2 = xn4.SelectSingleNode(Strings.VU_ChartDisplayBorder);
                // An item without a border element keeps the default red pen.
                if (xn2 != null)
                {
                    cdi.BorderColor = Helpers.AttributeColor(xn2, "Color", Color.Red);
                    cdi.BorderWidth = XmlHelper.AttributeSingle(xn2, "Width", 0);
                }

                _items.Add(cdi);
            }

            ReBuildLegend();
        }

        public IChartProvider CloneType()
        {
            // Returns a new chart with default settings and no items; nothing of this instance is
            // copied.
            return new BarChartDisplay();
        }

        public ChartLegend Legend()
        {
            // The legend is built on first request if no list change or read has built it yet.
            if (_legend.Items.Count == 0) ReBuildLegend();
            return _legend;
        }

        public void ReBuildLegend()
        {
            // The legend always holds exactly one set named after the chart, with one entry per
            // item in item order, coloured by the item's fill.
            _legend.Items.Clear();

            ChartLegend.ChartLegendSet cls = new ChartLegend.ChartLegendSet() { Name = "Bar Chart" };
            _legend.Items.Add(cls);
            foreach (var item in _items)
            {
                cls.Items.Add(new ChartLegend.ChartLegendItem() { Name = item.ColumnName, Color = item.FillColor });
            }
        }
    }
}
