// FastXml members the Vulcan drawing reader (VDraw, DcfFileAccessor) calls: a first find, values read as
// numbers, paths taken along indexed steps, and the "shades" of a .dcf stream (the XML documents that
// follow one another in it, each read into its own document).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace BrireLix.Spatial.SqlServer.FastXml
{
    public partial class Document
    {
        public partial class MatchResult
        {
            /// <summary>The matched node (the bottom node of the match).</summary>
            public Node Node { get { return BottomNode; } }
        }

        /// <summary>
        /// Reads each top-level element of the stream (one after another, as written by Save) into a shade.
        /// </summary>
        public IEnumerable<DocumentShade> ScanShade(Stream stream)
        {
            XmlReader rdr = XmlReader.Create(stream, new XmlReaderSettings { CheckCharacters = false, ConformanceLevel = ConformanceLevel.Fragment });
            while (!rdr.EOF)
            {
                if (rdr.NodeType != XmlNodeType.Element) { rdr.Read(); continue; }
                DocumentShade shade = new DocumentShade(new Node(null));
                using (XmlReader sub = rdr.ReadSubtree())
                    shade.Load(sub);
                rdr.Read();
                yield return shade;
            }
        }

        /// <summary>
        /// Writes this document to the stream, with no XML declaration, leaving the stream open for the next.
        /// </summary>
        public void Save(Stream stream)
        {
            using (XmlWriter xw = XmlWriter.Create(stream, new XmlWriterSettings { OmitXmlDeclaration = true, CloseOutput = false }))
                Write(xw);
        }
    }

    /// <summary>
    /// One document of a stream that holds several, as Document.ScanShade reads them.
    /// </summary>
    public class DocumentShade : Document
    {
        public DocumentShade(Node root) : base(root) { }
    }

    public partial class Node
    {
        /// <summary>The first child node, or null.</summary>
        public Node Child { get { return HasChildren() && Children.Count > 0 ? Children[0] : null; } }

        /// <summary>The text the node holds.</summary>
        public string ContentBits { get { return value; } }

        /// <summary>The value of the named attribute, or null.</summary>
        public string GetAttribute(string name)
        {
            Attribute attr = LookupAttribute(name);
            return attr == null ? null : attr.Value;
        }
    }

    public partial class DocumentMatch
    {
        /// <summary>
        /// The nodes along the path where step k takes only the index[k]-th (from 0) of its matching
        /// children; the steps past the indexes take every match.
        /// </summary>
        public IEnumerable<Node> NavigateMulti(Node node, params int[] index)
        {
            return IndexedSteps(node, rootMatch, index, 0);
        }

        static IEnumerable<Node> IndexedSteps(Node node, NodeMatch step, int[] index, int k)
        {
            if (step == null) { yield return node; yield break; }
            if (node == null || !node.HasChildren()) yield break;
            int n = 0;
            foreach (Node child in node.Children)
            {
                if (!step.Matches(child)) continue;
                if (k < index.Length && n++ != index[k]) continue;
                foreach (Node result in IndexedSteps(child, step.Child, index, k + 1))
                    yield return result;
            }
        }
    }

    public partial class NodeNavigator
    {
        /// <summary>The first node where this path begins, searching down from start (null when start is null).</summary>
        public Node FindFirst(Node start)
        {
            return start == null ? null : Find(start);
        }

        /// <summary>The first node along the indexed path (see DocumentMatch.NavigateMulti), or null.</summary>
        public Node Navigate(Node start, params int[] index)
        {
            return matchPath.NavigateMulti(start, index).FirstOrDefault();
        }

        public IEnumerable<Node> NavigateMulti(Node start, params int[] index)
        {
            return matchPath.NavigateMulti(start, index);
        }

        /// <summary>
        /// The value along the indexed path read as an integer, or defaultValue when there is none or it is no number.
        /// </summary>
        public int Value(Node start, int defaultValue, params int[] index)
        {
            Node node = Navigate(start, index);
            if (node == null) return defaultValue;
            Node cdata = node.LookupChild("");
            string text = string.IsNullOrEmpty(targetAttribute) ? (cdata != null ? cdata.Value : node.Value) : node.GetAttribute(targetAttribute);
            int result;
            return int.TryParse(text, out result) ? result : defaultValue;
        }
    }
}
