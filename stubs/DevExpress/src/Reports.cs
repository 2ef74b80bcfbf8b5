// Stand-in for DevExpress reports (XtraReports) members that the print designer (047) calls: plain, no designer surface.
// A report layout is XML of its page settings and bands; each control is written with its type, name, text, bounds
// and its [XtraSerializableProperty] properties (as invariant text through their type converter, or ToString/Parse).
// Own code written from the callers.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using DevExpress.Utils.Serializing;

namespace DevExpress.XtraReports.UI
{
    public partial class ChangeEventArgs : EventArgs { public ChangeEventArgs(string propName, object oldValue, object newValue) { PropName = propName; OldValue = oldValue; NewValue = newValue; } public string PropName { get; } public object OldValue { get; } public object NewValue { get; } }
    public delegate void ChangeEventHandler(object sender, ChangeEventArgs e);

    public partial class XtraReport
    {
        internal void WriteLayout(Stream s)
        {
            var root = new XElement("XtraReport", new XAttribute("DisplayName", DisplayName ?? ""), new XAttribute("Landscape", Landscape),
                new XAttribute("PageWidth", PageWidth), new XAttribute("PageHeight", PageHeight), new XAttribute("PaperKind", PaperKind),
                new XAttribute("Margins", string.Join(" ", Margins.Left, Margins.Right, Margins.Top, Margins.Bottom)));
            foreach (Band band in Bands)
                root.Add(WriteControl(band));
            root.Save(s);
        }

        internal void ReadLayout(Stream s)
        {
            XElement root = XElement.Load(s, LoadOptions.PreserveWhitespace);
            DisplayName = (string)root.Attribute("DisplayName");
            Landscape = (bool?)root.Attribute("Landscape") ?? false;
            PageWidth = (int?)root.Attribute("PageWidth") ?? PageWidth;
            PageHeight = (int?)root.Attribute("PageHeight") ?? PageHeight;
            if (root.Attribute("PaperKind") != null) PaperKind = (global::DevExpress.Drawing.Printing.DXPaperKind)Enum.Parse(typeof(global::DevExpress.Drawing.Printing.DXPaperKind), (string)root.Attribute("PaperKind"));
            // Margins are kept as four numbers in Left Right Top Bottom order, which is the order
            // of the Margins constructor: "10 20 30 40" gives Left 10, Right 20, Top 30 and Bottom
            // 40.
            if (root.Attribute("Margins") != null) { int[] m = ((string)root.Attribute("Margins")).Split(' ').Select(int.Parse).ToArray(); Margins = new System.Drawing.Printing.Margins(m[0], m[1], m[2], m[3]); }
            Bands.Clear();
            foreach (XElement e in root.Elements("Control"))
            {
                var band = (Band)ReadControl(e, this);
                band.Report = this;
                Bands.Add(band);
            }
        }

        static XElement WriteControl(XRControl c)
        {
            var e = new XElement("Control", new XAttribute("Type", c.GetType().AssemblyQualifiedName), new XAttribute("Name", c.Name ?? ""),
                new XAttribute("Text", c.Text ?? ""), new XAttribute("Bounds", ToText(c.BoundsF)));
            foreach (PropertyInfo p in SerializableProperties(c.GetType()))
            {
                string text = ToText(p.GetValue(c));
                if (text != null) e.Add(new XElement("Property", new XAttribute("Name", p.Name), text));
            }
            foreach (XRControl child in c.Controls)
                e.Add(WriteControl(child));
            return e;
        }

        static XRControl ReadControl(XElement e, XtraReport report)
        {
            var c = (XRControl)Activator.CreateInstance(Type.GetType((string)e.Attribute("Type"), true));
            c.Name = (string)e.Attribute("Name");
            c.Text = (string)e.Attribute("Text");
            c.BoundsF = (RectangleF)FromText(typeof(RectangleF), (string)e.Attribute("Bounds"));
            foreach (XElement pe in e.Elements("Property"))
            {
                PropertyInfo p = c.GetType().GetProperty((string)pe.Attribute("Name"));
                if (p != null && p.CanWrite) p.SetValue(c, FromText(p.PropertyType, pe.Value));
            }
            foreach (XElement ce in e.Elements("Control"))
            {
                XRControl child = ReadControl(ce, report);
                child.Parent = c;
                child.Report = report;
                child.RootReport = report;
                c.Controls.Add(child);
            }
            return c;
        }

        static System.Collections.Generic.IEnumerable<PropertyInfo> SerializableProperties(Type t) =>
            t.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && p.IsDefined(typeof(XtraSerializablePropertyAttribute), true));

        static string ToText(object value)
        {
            if (value == null) return null;
            if (value is Color col) return col.ToArgb().ToString(CultureInfo.InvariantCulture);
            if (value is RectangleF rf) return string.Join(" ", new[] { rf.X, rf.Y, rf.Width, rf.Height }.Select(v => v.ToString(CultureInfo.InvariantCulture)));
            if (value is Image img) using (var ms = new MemoryStream()) { img.Save(ms, System.Drawing.Imaging.ImageFormat.Png); return Convert.ToBase64String(ms.ToArray()); }
            TypeConverter tc = TypeDescriptor.GetConverter(value.GetType());
            if (tc.CanConvertTo(typeof(string)) && tc.CanConvertFrom(typeof(string))) return tc.ConvertToInvariantString(value);
            // A value with neither a two-way string converter nor a public static Parse(string) is
            // left out, so after ReadLayout that property keeps its default. DevExpress's own
            // serializer also writes nested objects and collections.
            return value.GetType().GetMethod("Parse", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(string) }, null) != null ? Convert.ToString(value, CultureInfo.InvariantCulture) : null;
        }

        static object FromText(Type t, string text)
        {
            // A colour is read back from its ARGB number only, so a named colour loses its name.
            // Color.Empty is written as 0 and comes back as transparent black, not as Empty.
            if (t == typeof(Color)) return Color.FromArgb(int.Parse(text, CultureInfo.InvariantCulture));
            if (t == typeof(RectangleF)) { float[] v = text.Split(' ').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray(); return new RectangleF(v[0], v[1], v[2], v[3]); }
            if (t == typeof(Image)) return Image.FromStream(new MemoryStream(Convert.FromBase64String(text)));
            TypeConverter tc = TypeDescriptor.GetConverter(t);
            if (tc.CanConvertFrom(typeof(string))) return tc.ConvertFromInvariantString(text);
            return t.GetMethod("Parse", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(string) }, null).Invoke(null, new object[] { text });
        }
    }
}
namespace DevExpress.XtraReports.Design
{
    public partial class WinControlContainerDesigner { public virtual bool CanCutControl => false; }
}
namespace DevExpress.XtraReports.UI
{
    public enum BandKind { TopMargin, ReportHeader, PageHeader, GroupHeader, Detail, DetailReport, GroupFooter, ReportFooter, PageFooter, BottomMargin, SubBand }
    public partial class BandCollection
    {
        /// <summary>The first band of the kind, or null.</summary>
        public Band this[BandKind kind] => this.FirstOrDefault(b => b.GetType().Name == kind + "Band");
    }
}
namespace DevExpress.XtraReports.UserDesigner
{
    public enum DesignDockPanelType { ToolBox, FieldList, PropertyGrid, ReportExplorer, GroupAndSort, ErrorList, ScriptErrors }
    public delegate void DesignerLoadedEventHandler(object sender, DesignerLoadedEventArgs e);
    public partial class XRDesignDockManager
    {
        /// <summary>The first panel of the kind, or null.</summary>
        public XtraBars.Docking.DockPanel this[DesignDockPanelType type] => Panels.Cast<XtraBars.Docking.DockPanel>().FirstOrDefault(p => p.GetType().Name == (type == DesignDockPanelType.ToolBox ? "ToolBox" : type.ToString()) + "DockPanel");
    }
    public partial class XRDesignMdiController { public event DesignerLoadedEventHandler DesignerLoaded; }
    public partial class XRDesignPanel
    {
        System.ComponentModel.Design.DesignSurface surface;
        /// <summary>
        /// In this stub, services come from a DesignSurface made on the first call, which holds
        /// nothing but a DataContextServiceBase. In DevExpress they come from the designer host of
        /// the report opened in the panel.
        /// </summary>
        public new object GetService(Type serviceType)
        {
            if (surface == null) { surface = new System.ComponentModel.Design.DesignSurface(); ((System.ComponentModel.Design.IServiceContainer)surface.GetService(typeof(System.ComponentModel.Design.IDesignerHost))).AddService(typeof(global::DevExpress.Data.Browsing.Design.IDataContextService), new global::DevExpress.XtraReports.Native.Data.DataContextServiceBase()); }
            return surface.GetService(serviceType) ?? base.GetService(serviceType);
        }
    }
}
namespace DevExpress.XtraReports.Design
{
    public static partial class MenuItemDescriptionCollectionExtensions
    {
        /// <summary>Position of the item that runs the command, or -1.</summary>
        public static int IndexOf(MenuItemDescriptionCollection items, UserDesigner.ReportCommand command) => items.FindIndex(i => i.CommandID != null && i.CommandID.ID == (int)command);
    }
}
