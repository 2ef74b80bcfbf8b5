/*
 * Draws a ring chart. Each RingDisplayItem is a concentric ring, and each of its PieDisplayItems
 * is a slice sized by the value its column expression yields for the record being drawn. Both
 * Render overloads walk the rings from the last, outermost one inward, shrink the bounds by each
 * ring's share of the summed ring widths, and get every slice value from GetLayerValue. WriteXML
 * and ReadXML store the rings and the slices' columns, colours and widths. ReadXML and Legend
 * rebuild the legend from the rings, with one legend set per ring that has slices. With no record,
 * slice values are random to give a preview.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using BrireLix.Spatial.ViewRenderer;
using System.Xml;
using System.ComponentModel;
using System.Linq;
using BrireLix.Spatial.VU.Colours;

namespace BrireLix.Spatial.VU
{
	public class PieChartDisplay : IChartProvider
    {
		/// <summary>
		/// ExpandableObjectConverter lets a property grid expand the rings and slices in place.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public class ChartItemList : BindingList<RingDisplayItem>
		{
		}

        [TypeConverter(typeof(ExpandableObjectConverter))]
        public class PieDisplayItem
        {
            string m_columnName;
            DataSourceComputedValue m_computedValue;
            Brush m_brush = new SolidBrush(Color.Salmon);
            Brush m_negBrush = new SolidBrush(Color.Yellow);
            Pen m_pen = new Pen(Color.Black);

            public string ColumnName
            {
                get { return m_columnName; }
                set { m_columnName = value; }
            }
            public Brush Brush
            {
                get { return m_brush; }
            }
            public Color FillColor
            {
                get { return (m_brush as SolidBrush).Color; }
                set { m_brush = new SolidBrush(value); }
            }
            public Brush NegativeBrush
            {
                get { return m_negBrush; }
            }
            public Color NegativeFillColor
            {
                get { return (m_negBrush as SolidBrush).Color; }
                set { m_negBrush = new SolidBrush(value); }
            }
            public Pen Pen
            {
                get { return m_pen; }
            }
            /// <summary>
            /// Pens and brushes are replaced rather than changed. Setting the colour keeps the
            /// width, and setting the width keeps the colour.
            /// </summary>
            public Color BorderColor
            {
                get { return m_pen.Color; }
                set { m_pen = new Pen(value, m_pen.Width); }
            }
            public float BorderWidth
            {
                get { return m_pen.Width; }
                set { m_pen = new Pen(m_pen.Color, value); }
            }

            public DataSourceComputedValue ComputedValue
            {
                get { return m_computedValue; }
            }

            /// <summary>
            /// GetLayerValue caches the compiled expression here and replaces it when it no longer
            /// matches ColumnName.
            /// </summary>
            internal void SetComputedValue(DataSourceComputedValue dscv)
            {
                m_computedValue = dscv;
            }
        }

        [TypeConverter(typeof(ExpandableObjectConverter))]
        public class RingDisplayItem
        {
            float m_ringWidth = 20;
            Pen m_pen = new Pen(Color.Black);
            BindingList<PieDisplayItem> m_items = new BindingList<PieDisplayItem>();
            ColorSet m_colors = ColorSet.BoldColours(); // Color sets to use
            public RingDisplayItem()
            {
                this.m_items.AddingNew += new AddingNewEventHandler(OnItemAdding);
            }

            public float RingWidth
            {
                get { return m_ringWidth; }
                set { m_ringWidth = value; }
            }
            public Pen Pen
            {
                get { return m_pen; }
            }
            public Color BorderColor
            {
                get { return m_pen.Color; }
                set { m_pen = new Pen(value, m_pen.Width); }
            }
            public float BorderWidth
            {
                get { return m_pen.Width; }
                set { m_pen = new Pen(m_pen.Color, value); }
            }
            public BindingList<PieDisplayItem> Items
            {
                get { return m_items; }
            }

            void OnItemAdding(object sender, AddingNewEventArgs e)
            {
                // This handler runs for BindingList.AddNew, such as a grid's new row. The new
                // slice takes the palette colour at its index, so the third slice added gets
                // m_colors[2]. Slices added with Add, as ReadXML does, keep the salmon default
                // until FillColor is set.
                e.NewObject = new PieDisplayItem() { FillColor = this.m_colors[m_items.Count] };
            }
        }

        /// <summary>
        /// Rings are stored innermost first, and Render draws the last one outermost.
        /// </summary>
        ChartItemList m_items = new ChartItemList();
        /// <summary>
        /// Legend builds this lazily and ReadXML rebuilds it; edits to Items do not update it.
        /// </summary>
        ChartLegend m_legend = new ChartLegend();

        public PieChartDisplay()
        {
            ;
        }

        public string Name {
            get { return StringTable.apa(-488117240); }
        }

        public ChartItemList Items
        {
            get { return m_items; }
        }

        /// <summary>
        /// Shared by all instances and used only for preview values.
        /// </summary>
        static Random rand = new Random();

        /// <summary>
        /// Returns the slice's value for Record, or NaN when there is none. The Render methods skip
        /// NaN slices and leave them out of the total.
        /// </summary>
        double GetLayerValue(PieDisplayItem sd, object Record)
        {
            // The expression is rebuilt only when a record is present, because the layer is found
            // from that record.
            if ((sd.ComputedValue == null && Record != null) || (sd.ComputedValue != null && sd.ComputedValue.Expression != sd.ColumnName && Record != null))
            {
                Layer ds = Layer.FromObject(Record);
                // A record that does not map to a layer yields NaN, as does an expression that
                // fails to compile below.
                if (ds == null)
                {
                    return double.NaN;
                }
                sd.SetComputedValue(new DataSourceComputedValue(ds));
                sd.ComputedValue.Expression = sd.ColumnName;
                if (!sd.ComputedValue.Compile())
                {
                    return double.NaN;
                }
            }
            if (Record == null)
            {
                // With no record (preview mode) this returns a random value from 0 to 10, so the
                // preview changes on each paint.
                return rand.NextDouble() * 10; // random pie for preview mode
            }
            object value = sd.ComputedValue.GetValue(Record);
            // Missing and database-null values count as absent slices.
            if (value == null || value == DBNull.Value)
            {
                return double.NaN;
            }

            try
            {
                // A value that cannot be converted to a number yields NaN instead of an exception.
                return NumberFormatter.ObjectToDouble(value);
            }
            catch (Exception)
            {
                return double.NaN;
            }
        }

        /// <summary>
        /// Ring widths are relative, not pixels. With a 200-wide rect and two rings of width 20,
        /// ringMax is 40. The outer ring spans diameters 200 to 100 (ratio 20/40), and the inner
        /// ring spans 100 down to 0.
        /// </summary>
        public void Render(System.Drawing.Graphics g, System.Drawing.Rectangle rect, object dr)
        {
            if (m_items.Count == 0)
            {
                return;
            }
            System.Drawing.Drawing2D.GraphicsPath gp;
            int n;
            RingDisplayItem rd;
            int index;
            float start, sweep; // sizes, in angles
            float ringMax = m_items.Sum(delegate(RingDisplayItem x) { return x.RingWidth; });
            float ringInner = ringMax;

            Rectangle lastRect = rect;
            // The outermost ring is drawn first, and each pass's inner rectangle becomes the next
            // pass's outer one.
            for (n = m_items.Count - 1; n >= 0; n--)
            {
                rd = m_items[n];
                g.DrawEllipse(rd.Pen, lastRect);

                // Values are computed once per ring, so the total and each sweep use the same
                // numbers even when preview values are random.
                double[] values = rd.Items.Select(delegate(PieDisplayItem x) { return GetLayerValue(x, dr); }).ToArray();

                // NaN slices are left out, and absolute values are summed. A negative value
                // therefore takes a share of the circle with a negative sweep. Example: values 3,
                // NaN, 1 give a total of 4 and sweeps of 270 and 90 degrees.
                double total = values.Where(x => !double.IsNaN(x)).Sum(x => Math.Abs(x)); // total of all values

                index = 0;
                start = 0; sweep = 0;
                ringInner -= rd.RingWidth;
                // This is the fraction of the full size left inside this ring; it reaches 0 for
                // the first ring.
                float ringRatio = ringInner / ringMax;
                PointF center = new PointF(rect.X + (rect.Width / 2), rect.Y + (rect.Height / 2));

                float w = rect.Width * ringRatio;
                float h = rect.Height * ringRatio;
                var inner = new Rectangle((int)(center.X - w/2), (int) (center.Y - h/2), (int)w, (int)h);

                foreach (PieDisplayItem sd in rd.Items)
                {
                    if (!double.IsNaN(values[index]))
                    {
                        // When the total is 0, slices get a zero sweep instead of dividing by
                        // zero.
                        sweep = total == 0 ? 0 : (float)((values[index] / total) * 360);
                        gp = new System.Drawing.Drawing2D.GraphicsPath();
                        // The outer arc runs forward and the inner arc runs back over the same
                        // angles, so the closed path is a ring segment.
                        gp.AddArc(lastRect, start, sweep);
                        // When the inner rectangle is 1 pixel or less, as for the innermost ring,
                        // the path closes at the centre instead and forms a plain pie wedge.
                        if (inner.Width > 1 && inner.Height > 1)
                        {
                            gp.AddArc(inner, start + sweep, -sweep);
                        } else
                        {
                            gp.AddLine(center, center);
                        }
                        g.FillPath(sd.Brush, gp);
                        g.DrawPath(sd.Pen, gp);
                        gp.Dispose();
                        // Slices follow each other from angle 0 in Items order, and skipped slices
                        // do not advance the start angle.
                        start += sweep;
                    }
                    index++;
                }
                lastRect = inner;
            }
        }

        /// <summary>
        /// Uses the same layout as the Graphics overload, but the renderer draws each segment from
        /// the outer and inner rectangles directly, with no centre case. The outline is skipped
        /// once the bounds have shrunk to nothing.
        /// </summary>
        public void Render(IViewRenderer ivr, System.Drawing.Rectangle rect, object dr)
        {
            if (m_items.Count == 0)
            {
                return;
            }
            Rectangle lastRect = rect;
            int n;
            RingDisplayItem rd;
            int index;
            float start, sweep; // sizes, in angles
            float ringMax = m_items.Sum(delegate(RingDisplayItem x) { return x.RingWidth; });
            float ringInner = ringMax;

            for (n = m_items.Count - 1; n >= 0; n--)
            {
                rd = m_items[n];
                if (lastRect.Width > 0 && lastRect.Height > 0)
                {
                    ivr.DrawPie(rd.Pen, lastRect, 0, 360);
                }

                double[] values = rd.Items.Select(delegate(PieDisplayItem x) { return GetLayerValue(x, dr); }).ToArray();

                double total = values.Where(x => !double.IsNaN(x)).Sum(x => Math.Abs(x)); // total of all values

                index = 0;
                start = 0; sweep = 0;
                ringInner -= rd.RingWidth;
                float ringRatio = ringInner / ringMax;
                {
                    PointF center = new PointF(rect.X + (rect.Width / 2), rect.Y + (rect.Height / 2));
                    float w = rect.Width * ringRatio;
                    float h = rect.Height * ringRatio;
                    var inside = new Rectangle((int)(center.X - w / 2), (int)(center.Y - h / 2), (int)w, (int)h);

                    foreach (PieDisplayItem sd in rd.Items)
                    {
                        if (!double.IsNaN(values[index]))
                        {
                            sweep = total == 0 ? 0 : (float)((values[index] / total) * 360);

                            ivr.FillDonut(sd.Brush, lastRect, inside, start, sweep);
                            ivr.DrawDonut(sd.Pen, lastRect, inside, start, sweep);

                            start += sweep;
                        }
                        index++;
                    }
                    lastRect = inside;
                }
            }
        }

        /// <summary>
        /// Lists every slice's column name ring by ring, keeping duplicates and empty names.
        /// </summary>
        public IList<string> ColumnExpressions
        {
            get {
                List<string> l = new List<string>();
                foreach (RingDisplayItem rd in m_items)
                {
                    foreach (PieDisplayItem d in rd.Items)
                    {
                        l.Add(d.ColumnName);
                    }
                }
                return l; 
            }
        }

        /// <summary>
        /// Writes an element that records this provider's assembly and type names, then a ring list
        /// with one element per ring and one child per slice.
        /// </summary>
        public void WriteXML(XmlWriter xw)
        {
            xw.WriteStartElement(StringTable.apa(-488129159));
            xw.WriteAttributeString(StringTable.apa(-488129179), this.GetType().Assembly.FullName);
            xw.WriteAttributeString(StringTable.apa(-488129194), this.GetType().FullName);

            xw.WriteStartElement(StringTable.apa(-488117128));
            foreach (RingDisplayItem rd in m_items)
            {
                xw.WriteStartElement(StringTable.apa(-488117141));
                xw.WriteAttributeString(StringTable.apa(-488117163), NumberFormatter.ToString(rd.BorderWidth));
                xw.WriteAttributeString(StringTable.apa(-488117181), Helpers.ColorToString(rd.BorderColor));

                xw.WriteAttributeString(StringTable.apa(-488117071), NumberFormatter.ToString(rd.RingWidth));
                foreach (PieDisplayItem sd in rd.Items)
                {
                    xw.WriteStartElement(StringTable.apa(-488117087));
                    xw.WriteAttributeString(StringTable.apa(-488129483), sd.ColumnName);
                    xw.WriteAttributeString(StringTable.apa(-488129130), Helpers.ColorToString(sd.FillColor));
                    xw.WriteAttributeString(StringTable.apa(-488117108), Helpers.ColorToString(sd.BorderColor));
                    xw.WriteAttributeString(StringTable.apa(-488116998), sd.BorderWidth.ToString());
                    xw.WriteEndElement();
                }
                xw.WriteEndElement();
            }
            xw.WriteEndElement();
            xw.WriteEndElement();
        }

        /// <summary>
        /// Replaces all rings with those in xn. Missing attributes default to border width 1, black
        /// borders, ring width 20, white fill and an empty column name. The legend is then rebuilt
        /// to match.
        /// </summary>
        public void ReadXML(XmlNode xn)
        {
            Items.Clear();
            foreach (XmlNode cc in xn.SelectNodes(StringTable.apa(-488117016)))
            {
                RingDisplayItem rd = new RingDisplayItem();
                Items.Add(rd);
                rd.BorderWidth = XmlHelper.AttributeSingle(cc, StringTable.apa(-488117163), 1);
                rd.BorderColor = Helpers.AttributeColor(cc, StringTable.apa(-488117181), Color.Black);
                rd.RingWidth = XmlHelper.AttributeSingle(cc, StringTable.apa(-488117071), 20);

                foreach (XmlNode ii in cc.SelectNodes(StringTable.apa(-488117087)))
                {
                    PieDisplayItem sd = new PieDisplayItem();
                    rd.Items.Add(sd);
                    sd.ColumnName = XmlHelper.Attribute(ii, StringTable.apa(-488129483), string.Empty);
                    sd.FillColor = Helpers.AttributeColor(ii, StringTable.apa(-488129130), Color.White);
                    sd.BorderColor = Helpers.AttributeColor(ii, StringTable.apa(-488117108), Color.Black);
                    sd.BorderWidth = XmlHelper.AttributeSingle(ii, StringTable.apa(-488116998), 1);
                }
            }
            RebuildLegend();
        }

        /// <summary>
        /// Returns a fresh, empty chart of the same type; rings and slices are not copied.
        /// </summary>
        public IChartProvider CloneType()
        {
            return new PieChartDisplay();
        }

        /// <summary>
        /// The legend is rebuilt here only when it is empty, so after editing Items call
        /// RebuildLegend. A chart whose rings all lack slices rebuilds on every call.
        /// </summary>
        public ChartLegend Legend()
        {
            if (m_legend.Items.Count == 0)
            {
                RebuildLegend();
            }
            return m_legend;
        }

        public void RebuildLegend()
        {
            m_legend.Items.Clear();
            int index = 1;
            foreach (RingDisplayItem rd in m_items)
            {
                if (rd.Items.Count > 0)
                {
                    string title;
                    // The single-title case counts all rings, empty ones included. Otherwise
                    // numbering counts only rings with slices, so rings holding 2, 0 and 1 slices
                    // give sets numbered 1 and 2.
                    if (m_items.Count == 1)
                    {
                        title = StringTable.apa(-488117240); // Only One - so limit title
                    }
                    else
                    {
                        title = string.Format(StringTable.apa(-488117045), index);
                        index++;
                    }
                    ChartLegend.ChartLegendSet cls = new ChartLegend.ChartLegendSet() { Name = title };
                    m_legend.Items.Add(cls);

                    foreach (PieDisplayItem sd in rd.Items)
                    {
                        // Each legend entry pairs a slice's column name with its fill colour.
                        ChartLegend.ChartLegendItem cli = new ChartLegend.ChartLegendItem() { Name = sd.ColumnName, Color = sd.FillColor };
                        cls.Items.Add(cli);
                    }
                }
            }
        }
	}
}
