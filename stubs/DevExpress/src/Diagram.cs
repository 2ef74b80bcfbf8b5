// Stand-in for DevExpress diagram (WinForms) members that the story board (051) calls: plain, no renderer.
// The document is the items as XML (kind, bounds, text, tag as text, image as PNG, connector ends).
// Own code written from the callers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace DevExpress.XtraDiagram.Bars
{
    public partial class DiagramCommandStatusBarZoomEditorBarEditItem
    {
        public partial class DiagramRepositoryItemZoomTrackBar : XtraEditors.Repository.RepositoryItemZoomTrackBar { }
    }
}
namespace DevExpress.Diagram.Core
{
    public enum BringIntoViewMode { MinimalChange, TopLeft, Center }
    public static partial class DiagramThemeColorId { public const string Dark_1 = "Dark_1", Light_1 = "Light_1", Accent_1 = "Accent_1"; }
    /// <summary>Item sides (held as the anchors of the diagram item).</summary>
    public static partial class Sides { public const AnchorStyles None = AnchorStyles.None, Left = AnchorStyles.Left, Top = AnchorStyles.Top, Right = AnchorStyles.Right, Bottom = AnchorStyles.Bottom; }
}
namespace DevExpress.XtraDiagram
{
    public partial class DiagramControl
    {
        /// <summary>
        /// A Tag that is not a string and every item property beyond those written here, such as
        /// appearance, is dropped in this stub, whereas DevExpress's DiagramControl.SaveDocument
        /// keeps the items' other properties. Connector ends are stored as indices in the order
        /// items are written, with -1 for none.
        /// </summary>
        internal void WriteDocument(Stream s)
        {
            var all = new List<DiagramItem>();
            using (var xw = XmlWriter.Create(s, new XmlWriterSettings { CloseOutput = false }))
            {
                xw.WriteStartElement("Diagram");
                WriteItems(xw, Items, all);
                xw.WriteEndElement();
            }
        }

        static void WriteItems(XmlWriter xw, IEnumerable<DiagramItem> items, List<DiagramItem> all)
        {
            foreach (DiagramItem i in items)
            {
                all.Add(i);
                xw.WriteStartElement(i.GetType().Name);
                xw.WriteAttributeString("Bounds", string.Join(" ", new[] { i.X, i.Y, i.Width, i.Height }.Select(v => v.ToString("R", System.Globalization.CultureInfo.InvariantCulture))));
                if (i.Tag is string tag) xw.WriteAttributeString("Tag", tag);
                if (i is DiagramShape sh && sh.Content != null) xw.WriteAttributeString("Content", sh.Content);
                if (i is DiagramContainer c && c.Header != null) { xw.WriteAttributeString("Header", c.Header); xw.WriteAttributeString("ShowHeader", c.ShowHeader.ToString()); }
                if (i is DiagramConnector cn) xw.WriteAttributeString("Ends", all.IndexOf(cn.BeginItem) + " " + all.IndexOf(cn.EndItem));
                if (i is DiagramImage im && im.Image != null)
                    using (var ms = new MemoryStream()) { im.Image.Save(ms, ImageFormat.Png); xw.WriteAttributeString("Image", Convert.ToBase64String(ms.ToArray())); }
                if (i is DiagramContainer box) WriteItems(xw, box.Items, all);
                xw.WriteEndElement();
            }
        }

        internal void ReadDocument(Stream s)
        {
            Items.Clear();
            var doc = new XmlDocument();
            doc.Load(s);
            var all = new List<DiagramItem>();
            ReadItems(doc.DocumentElement, Items, all);
            Invalidate();
        }

        static void ReadItems(XmlElement parent, DiagramItemCollection into, List<DiagramItem> all)
        {
            foreach (XmlElement e in parent.ChildNodes.OfType<XmlElement>())
            {
                var i = (DiagramItem)Activator.CreateInstance(typeof(DiagramItem).Assembly.GetType("DevExpress.XtraDiagram." + e.Name));
                all.Add(i);
                float[] b = e.GetAttribute("Bounds").Split(' ').Select(v => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                i.X = b[0]; i.Y = b[1]; i.Width = b[2]; i.Height = b[3];
                if (e.HasAttribute("Tag")) i.Tag = e.GetAttribute("Tag");
                if (i is DiagramShape sh && e.HasAttribute("Content")) sh.Content = e.GetAttribute("Content");
                if (i is DiagramContainer c && e.HasAttribute("Header")) { c.Header = e.GetAttribute("Header"); c.ShowHeader = bool.Parse(e.GetAttribute("ShowHeader")); }
                if (i is DiagramConnector cn) { int[] ends = e.GetAttribute("Ends").Split(' ').Select(int.Parse).ToArray(); cn.BeginItem = ends[0] < 0 ? null : all[ends[0]]; cn.EndItem = ends[1] < 0 ? null : all[ends[1]]; }
                if (i is DiagramImage im && e.HasAttribute("Image")) im.Image = Image.FromStream(new MemoryStream(Convert.FromBase64String(e.GetAttribute("Image"))));
                into.Add(i);
                if (i is DiagramContainer box) ReadItems(e, box.Items, all);
            }
        }
    }
}
namespace DevExpress.XtraBars
{
    public partial class TabFormControl : System.ComponentModel.ISupportInitialize { public void BeginInit() { } public void EndInit() { } }
}
namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItem : System.ComponentModel.ISupportInitialize { }
}
