/*
 * Holds the settings for plotting pegs (symbol size, circle count, borders, layer, thicknesses,
 * colours, font) and two lists of named, layered columns for left and right annotations, and turns
 * them into and out of an XML string. Serialize writes most settings as attributes of one root
 * element, with Column and RightColumn child elements. Deserialize reads them back and fills
 * defaults for missing attributes. SaveToFile and LoadFromFile move that string through a text
 * file. Overloads with out parameters turn exceptions into a false return.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Globalization;
using System.IO;

namespace BrireLix.Survey.MineModellerDAL
{
    public class PegPlotTypeParameters
    {
        /// <summary>
        /// data bound to the peg records
        /// </summary>
        [Serializable]
        public class ColumnData
        {
            /// <summary>
            /// Only Name and Layer are written to XML; Tag is never serialized, so it is empty
            /// after a load.
            /// </summary>
            public ColumnData() { }
            public string Name { get; set; }
            public string Layer { get; set; }
            public object Tag { get; set; }
        }

        List<ColumnData> leftColumns;
        List<ColumnData> rightColumns;
        double symbolSize;
        int numCircles;
        bool leftBorder;
        bool rightBorder;
        bool plotAtFloorElevation;
        string layer;
        int dotThickness;
        int circleThickness;
        int layerColour;
        int leftAnnoColour;
        int rightAnnoColour;
        double annotationTextSize;
        /// <summary>
        /// Deserialize falls back to this same font name when the FontFamily attribute is absent.
        /// </summary>
        string fontFamily = "Microsoft Sans Serif";
        /// <summary>
        /// Held only at runtime; Serialize never writes it.
        /// </summary>
        object tag = null;

        /// <summary>
        /// Colours start at -1, while Deserialize uses 0 for a missing colour attribute, so a fresh
        /// object and one loaded from sparse XML differ.
        /// </summary>
        public PegPlotTypeParameters()
        {
            rightColumns = new List<ColumnData>();
            leftColumns = new List<ColumnData>();
            symbolSize = 1.0;
            numCircles = 1;
            leftBorder = false;
            rightBorder = false;
            plotAtFloorElevation = false;
            layer = string.Empty;
            dotThickness = 1;
            circleThickness = 1;
            layerColour = -1;
            leftAnnoColour = -1;
            rightAnnoColour = -1;
            annotationTextSize = 1.0f;
        }

        /// <summary>
        /// Fixes the decimal point so symbolSize round-trips under any culture; 2.5 is written and
        /// read as "2.5" even where the current culture uses a comma.
        /// </summary>
        static NumberFormatInfo numberFormat = new NumberFormatInfo() { NumberDecimalSeparator = "." };

        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        public List<ColumnData> LeftColumns
        {
            get { return leftColumns; }
            set { leftColumns = value; }
        }

        public List<ColumnData> RightColumns
        {
            get { return rightColumns; }
            set { rightColumns = value; }
        }

        public double SymbolSize
        {
            get { return symbolSize; }
            set { symbolSize = value; }
        }

        public int NumCircles
        {
            get { return numCircles; }
            set { numCircles = value; }
        }

        public bool LeftBorder
        {
            get { return leftBorder; }
            set { leftBorder = value; }
        }

        public bool RightBorder
        {
            get { return rightBorder; }
            set { rightBorder = value; }
        }

        public bool PlotAtFloorElevation
        {
            get { return plotAtFloorElevation; }
            set { plotAtFloorElevation = value; }
        }

        public string Layer
        {
            get { return layer; }
            set { layer = value; }
        }

        public int DotThickness
        {
            get { return dotThickness; }
            set { dotThickness = value; }
        }

        public int CircleThickness
        {
            get { return circleThickness; }
            set { circleThickness = value; }
        }

        public int LayerColour
        {
            get { return layerColour; }
            set { layerColour = value; }
        }

        public int LeftAnnoColour
        {
            get { return leftAnnoColour; }
            set { leftAnnoColour = value; }
        }

        public int RightAnnoColour
        {
            get { return rightAnnoColour; }
            set { rightAnnoColour = value; }
        }

        public double AnnotationTextSize
        {
            get { return annotationTextSize; }
            set { annotationTextSize = value; }
        }

        public string FontFamily
        {
            get { return fontFamily; }
            set { fontFamily = value; }
        }

        public string Serialize()
        {
            // create a XML string from this object
            var sb = new StringBuilder();
            // The writer buffers its output, so the Flush before reading sb is what makes the text
            // appear.
            var xml = XmlWriter.Create(sb);

            // The child elements inherit this default namespace; Deserialize reads the namespace
            // back from the root element rather than repeating the URI.
            xml.WriteStartElement("PegPlotTypeParameters", @"http://www.brirelix.com.au/mineModeller/version1/pegPlotType.xsd");
            xml.WriteAttributeString("numCircles", NumCircles.ToString());
            xml.WriteAttributeString("leftBorder", LeftBorder.ToString());
            xml.WriteAttributeString("rightBorder", RightBorder.ToString());
            xml.WriteAttributeString("layer", Layer);
            xml.WriteAttributeString("dotThickness", DotThickness.ToString());
            xml.WriteAttributeString("layerColour", LayerColour.ToString());
            xml.WriteAttributeString("LeftAnnoColour", LeftAnnoColour.ToString());
            xml.WriteAttributeString("RightAnnoColour", RightAnnoColour.ToString());
            // CircleThickness and AnnotationTextSize are not written, so after a round trip they
            // hold their constructor defaults.
            xml.WriteAttributeString("FontFamily", FontFamily.ToString());
            xml.WriteAttributeString("plotAtFloorElevation", PlotAtFloorElevation.ToString());
            xml.WriteAttributeString("symbolSize", SymbolSize.ToString(numberFormat));

            // Left columns become Column elements and right columns become RightColumn elements,
            // with the name as element text and the layer as an attribute, each in list order.
            foreach (var col in LeftColumns)
            {
                xml.WriteStartElement("Column");
                xml.WriteAttributeString("layer", col.Layer);
                xml.WriteValue(col.Name);
                xml.WriteEndElement();
            }
            foreach (var col in RightColumns)
            {
                xml.WriteStartElement("RightColumn");
                xml.WriteAttributeString("layer", col.Layer);
                xml.WriteValue(col.Name);
                xml.WriteEndElement();
            }

            xml.WriteEndElement();
            xml.Flush();
            return sb.ToString();
        }

        /// <summary>
        /// obj is assigned before the try, so on failure it holds whatever fields were filled
        /// before the exception; check the return value before using it.
        /// </summary>
        public static bool Deserialize(String xml, out PegPlotTypeParameters obj, out Exception exception)
        {
            exception = null;
            obj = new PegPlotTypeParameters();
            try
            {
                var doc = new XmlDocument();
                // With no resolver, the parser does not fetch any external resource named in the
                // document.
                doc.XmlResolver = null;
                doc.LoadXml(xml);

                var e = doc.DocumentElement;
                // Name includes any prefix, so a root written as p:PegPlotTypeParameters is
                // rejected even in the right namespace.
                if (e.Name != "PegPlotTypeParameters")
                {
                    throw new Exception("Expected PegPlotTypeParametgers element");
                }
                // Defaults here differ from the constructor: a missing numCircles gives 0, not 1.
                // bool.Parse accepts the "True"/"False" text that ToString writes.
                obj.NumCircles = e.HasAttribute("numCircles") ? int.Parse(e.GetAttribute("numCircles")) : 0;
                obj.LeftBorder = e.HasAttribute("leftBorder") ? bool.Parse(e.GetAttribute("leftBorder")) : false;
                obj.RightBorder = e.HasAttribute("rightBorder") ? bool.Parse(e.GetAttribute("rightBorder")) : false;
                // GetAttribute returns an empty string for a missing attribute, so Layer is never
                // null after a successful load.
                obj.Layer = e.GetAttribute("layer");
                obj.DotThickness = e.HasAttribute("dotThickness") ? int.Parse(e.GetAttribute("dotThickness")) : 1;
                obj.LayerColour = e.HasAttribute("layerColour") ? int.Parse(e.GetAttribute("layerColour")) : 0;
                obj.LeftAnnoColour = e.HasAttribute("LeftAnnoColour") ? int.Parse(e.GetAttribute("LeftAnnoColour")) : 0;
                obj.RightAnnoColour = e.HasAttribute("RightAnnoColour") ? int.Parse(e.GetAttribute("RightAnnoColour")) : 0;
                obj.FontFamily = e.HasAttribute("FontFamily") ? e.GetAttribute("FontFamily") : "Microsoft Sans Serif";
                obj.PlotAtFloorElevation = e.HasAttribute("plotAtFloorElevation") ? bool.Parse(e.GetAttribute("plotAtFloorElevation")) : false;
                obj.SymbolSize = e.HasAttribute("symbolSize") ? double.Parse(e.GetAttribute("symbolSize"), numberFormat) : 1.0;

                // XPath only matches namespaced elements through a prefix, so x is bound to the
                // root's namespace; only direct children of the root are selected.
                var nsmgr = new XmlNamespaceManager(doc.NameTable);
                nsmgr.AddNamespace("x", e.NamespaceURI);
                foreach (XmlElement col in e.SelectNodes("x:Column", nsmgr))
                {
                    obj.LeftColumns.Add(new ColumnData()
                    {
                        Name = col.InnerText,
                        Layer = col.GetAttribute("layer"),
                    });
                }
                foreach (XmlElement col in e.SelectNodes("x:RightColumn", nsmgr))
                {
                    obj.RightColumns.Add(new ColumnData()
                    {
                        Name = col.InnerText,
                        Layer = col.GetAttribute("layer"),
                    });
                }
                return true;
            }
            catch (Exception err)
            {
                // Parse errors, a wrong root name and malformed numbers all end up here rather
                // than propagating.
                exception = err;
                return false;
            }
        }

        /// <summary>
        /// Same as the three-argument form but discards the exception.
        /// </summary>
        public static bool Deserialize(String xml, out PegPlotTypeParameters obj)
        {
            Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }

        /// <summary>
        /// Unlike the out overloads, returns null on any failure instead of the partly filled
        /// object.
        /// </summary>
        public static PegPlotTypeParameters Deserialize(string xml)
        {
            PegPlotTypeParameters obj;
            Exception exception;
            if (Deserialize(xml, out obj, out exception))
            {
                return obj;
            }
            return null;
        }

        /// <summary>
        /// Reports I/O failures through the return value and exception instead of throwing.
        /// </summary>
        public virtual bool SaveToFile(string fileName, out Exception exception)
        {
            exception = null;
            try
            {
                SaveToFile(fileName);
                return true;
            }
            catch (Exception err)
            {
                exception = err;
                return false;
            }
        }

        public virtual void SaveToFile(string fileName)
        {
            StreamWriter writer = null;
            try
            {
                var xml = Serialize();
                var fi = new FileInfo(fileName);
                // CreateText creates the file or overwrites an existing one; WriteLine adds a
                // trailing newline, which LoadXml accepts as trailing whitespace.
                writer = fi.CreateText();
                writer.WriteLine(xml);
                writer.Close();
            }
            finally
            {
                if (writer != null) writer.Dispose();
            }
        }

        /// <summary>
        /// Only exceptions from opening or reading the file give false here; unparsable content
        /// reaches LoadFromFile's Deserialize call, which returns null, so this returns true with
        /// obj null.
        /// </summary>
        public static bool LoadFromFile(string fileName, out PegPlotTypeParameters obj, out Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = LoadFromFile(fileName);
                return true;
            }
            catch (Exception err)
            {
                exception = err;
                return false;
            }
        }

        public static bool LoadFromFile(string fileName, out PegPlotTypeParameters obj)
        {
            Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }

        /// <summary>
        /// Throws on I/O errors but returns null for content that fails to deserialize.
        /// </summary>
        public static PegPlotTypeParameters LoadFromFile(string fileName)
        {
            FileStream fs = null;
            StreamReader reader = null;
            try
            {
                fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                reader = new StreamReader(fs);
                var xml = reader.ReadToEnd();
                reader.Close();
                fs.Close();
                return Deserialize(xml);
            }
            finally
            {
                if (fs != null) fs.Dispose();
                if (reader != null) reader.Dispose();
            }
        }

    }
}
