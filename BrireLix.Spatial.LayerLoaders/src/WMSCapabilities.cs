using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace BrireLix.Spatial.LayerLoaders
{
    /// <summary>
    /// A WMS capabilities document (versions 1.1.1 and 1.3.0) as the WMS functions and the layer editor read it: the GetMap
    /// address and image formats, and the layer tree with each layer's title, coordinate systems and bounding boxes.
    /// </summary>
    public class WMSCapabilities
    {
        private static readonly XNamespace XLink = "http://www.w3.org/1999/xlink";

        public WMSCapabilities(string fileName) : this(XDocument.Load(fileName)) { }

        public WMSCapabilities(Stream stream) : this(XDocument.Load(stream)) { }

        private WMSCapabilities(XDocument document)
        {
            XElement root = document.Root;
            XMLString = document.ToString();
            XElement getMap = Descendants(root, "Request").Elements().FirstOrDefault(e => e.Name.LocalName == "GetMap");
            GetMapRequestFormats = getMap == null ? new List<string>() : getMap.Elements().Where(e => e.Name.LocalName == "Format").Select(e => e.Value.Trim()).ToList();
            XElement resource = getMap == null ? null : Descendants(getMap, "OnlineResource").FirstOrDefault();
            GetMapRequestUri = (string)resource?.Attribute(XLink + "href") ?? string.Empty;
            XElement capability = Child(root, "Capability");
            Layers = capability == null ? new List<WMSLayerInfo>() : capability.Elements().Where(e => e.Name.LocalName == "Layer").Select(l => new WMSLayerInfo(l)).ToList();
        }

        /// <summary>The capabilities document as text (the layer editor keeps it with the layer).</summary>
        public string XMLString { get; }
        public string GetMapRequestUri { get; }
        public List<string> GetMapRequestFormats { get; }
        /// <summary>The top layers (usually one root); named layers lie in their Layers.</summary>
        public List<WMSLayerInfo> Layers { get; }

        internal static IEnumerable<XElement> Descendants(XElement e, string name) => e.Descendants().Where(d => d.Name.LocalName == name);
        internal static XElement Child(XElement e, string name) => e.Elements().FirstOrDefault(c => c.Name.LocalName == name);
    }

    /// <summary>
    /// A layer of a WMS server (Name empty for a layer that only groups others) with its child layers; coordinate systems
    /// and the geographic box are inherited from parent layers.
    /// </summary>
    public class WMSLayerInfo
    {
        internal WMSLayerInfo(XElement layer)
        {
            Name = WMSCapabilities.Child(layer, "Name")?.Value.Trim() ?? string.Empty;
            Title = WMSCapabilities.Child(layer, "Title")?.Value.Trim() ?? Name;
            Transparent = (string)layer.Attribute("opaque") == "1" ? "FALSE" : "TRUE";
            var srs = new List<string>();
            for (XElement l = layer; l != null && l.Name.LocalName == "Layer"; l = l.Parent)
            {
                srs.AddRange(l.Elements().Where(e => e.Name.LocalName == "CRS" || e.Name.LocalName == "SRS").Select(e => e.Value.Trim()).Where(s => !srs.Contains(s)));
                if (LatLonBoundingBox == null)
                    LatLonBoundingBox = WMSBoundingBox.Geographic(l);
            }
            Srs = srs;
            BoundingBoxes = layer.Elements().Where(e => e.Name.LocalName == "BoundingBox")
                .Select(e => new WMSBoundingBox((string)e.Attribute("CRS") ?? (string)e.Attribute("SRS"), Number(e, "minx"), Number(e, "miny"), Number(e, "maxx"), Number(e, "maxy"))).ToArray();
            Layers = layer.Elements().Where(e => e.Name.LocalName == "Layer").Select(l => new WMSLayerInfo(l)).ToList();
        }

        public string Name { get; }
        public string Title { get; }
        /// <summary>TRANSPARENT value of a GetMap request: "FALSE" for an opaque layer.</summary>
        public string Transparent { get; }
        public List<string> Srs { get; }
        public WMSBoundingBox[] BoundingBoxes { get; }
        /// <summary>The layer's longitude/latitude box (EPSG:4326, longitude first); null when the server gives none.</summary>
        public WMSBoundingBox LatLonBoundingBox { get; }
        public List<WMSLayerInfo> Layers { get; }

        public override string ToString() => Title;

        internal static double Number(XElement e, string attribute) => double.Parse((string)e.Attribute(attribute), CultureInfo.InvariantCulture);
    }

    /// <summary>A bounding box of a WMS layer in one coordinate system.</summary>
    public class WMSBoundingBox
    {
        public WMSBoundingBox(string srs, double minX, double minY, double maxX, double maxY)
        {
            Srs = srs; MinX = minX; MinY = minY; MaxX = maxX; MaxY = maxY;
        }

        public string Srs { get; }
        public double MinX { get; }
        public double MinY { get; }
        public double MaxX { get; }
        public double MaxY { get; }

        /// <summary>The BBOX value of a request: "minx,miny,maxx,maxy".</summary>
        public string BBoxQueryString() => string.Join(",", new[] { MinX, MinY, MaxX, MaxY }.Select(v => v.ToString(CultureInfo.InvariantCulture)));

        internal static WMSBoundingBox Geographic(XElement layer)
        {
            XElement ex = WMSCapabilities.Child(layer, "EX_GeographicBoundingBox");
            if (ex != null)
                return new WMSBoundingBox("EPSG:4326", double.Parse(WMSCapabilities.Child(ex, "westBoundLongitude").Value, CultureInfo.InvariantCulture),
                    double.Parse(WMSCapabilities.Child(ex, "southBoundLatitude").Value, CultureInfo.InvariantCulture),
                    double.Parse(WMSCapabilities.Child(ex, "eastBoundLongitude").Value, CultureInfo.InvariantCulture),
                    double.Parse(WMSCapabilities.Child(ex, "northBoundLatitude").Value, CultureInfo.InvariantCulture));
            XElement ll = WMSCapabilities.Child(layer, "LatLonBoundingBox");
            return ll == null ? null : new WMSBoundingBox("EPSG:4326", WMSLayerInfo.Number(ll, "minx"), WMSLayerInfo.Number(ll, "miny"), WMSLayerInfo.Number(ll, "maxx"), WMSLayerInfo.Number(ll, "maxy"));
        }
    }
}
