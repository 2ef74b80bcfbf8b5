using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.ComponentModel;

namespace BrireLix.Spatial.SqlServer.FastXml
{
    /// <summary>
    /// An XML document.   This is a basic wrapper for the XML document with a simple set of interfaces supporting reading
    /// and writing the XML document. 
    /// </summary>
    public partial class Document
    {
        LoadProgressDelegate loadProgressHandler;
        Node rootNode = new Node(null, "", null);
        string fileName = "";
        BindingList<DocumentMatch> matchList = new BindingList<DocumentMatch>();

        public Document() { }
        public Document(Node root) { this.rootNode = root; }

        /// <summary>
        /// The root (first) node of the XML document.
        /// </summary>
        public Node Root
        {
            get { return rootNode; }
        }

        /// <summary>
        /// The name of the XML document file read from.
        /// </summary>
        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public delegate bool LoadProgressDelegate(string node, int depth);

        public event LoadProgressDelegate LoadProgress
        {
            add { loadProgressHandler += value; }
            remove { loadProgressHandler -= value; }
        }

        private bool ReportProgress(string node, int x)
        {
            if (loadProgressHandler == null) return true;
            return loadProgressHandler.Invoke(node, x);
        }

        /// <summary>
        /// Load an XML document from file.
        /// </summary>
        /// <param name="fileName">Filename</param>
        public void LoadFile(string fileName)
        {
            rootNode.Clear();

            this.fileName = fileName;

            using (FileStream str = File.OpenRead(fileName))
                Load(str);
        }

        /// <summary>
        /// Load an XML document from a stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public void Load(Stream stream)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.CheckCharacters = false;
            XmlReader rdr = XmlReader.Create(stream, settings);
            Load(rdr);
        }

        /// <summary>
        /// Load an XML document from an XML reader.
        /// </summary>
        /// <param name="rdr">The XML stream reader.</param>
        public void Load(XmlReader rdr)
        {
            if (!rdr.Read() || !rdr.IsStartElement())
                throw new Exception("Invalid XML no main element");

            rootNode.Clear();
            rootNode.Name = rdr.Name;
            rootNode.NameSpace = rdr.NamespaceURI;

            Node currNode = rootNode;
            int j = 0; 

            while (rdr.Read())
            {
                j++;
                rdr.MoveToContent();
                if (rdr.NodeType == XmlNodeType.Text || rdr.NodeType == XmlNodeType.CDATA)
                {
                    // this is an element with a single child that contains the node value.
                    Node recContent = new Node(currNode);
                    recContent.Name = "";
                    recContent.Value = rdr.Value;
                    // The element's end tag is read by a later iteration.
                    continue;
                }

                if (rdr.IsStartElement())
                {
                    Node subNode = new Node(currNode);
                    subNode.Name = rdr.Name;
                    subNode.NameSpace = rdr.NamespaceURI;

                    for (int i = 0; i < rdr.AttributeCount; i++)
                    {
                        Attribute attr = new Attribute(subNode);
                        rdr.MoveToAttribute(i);
                        attr.Name = rdr.Name;
                        attr.NameSpace = rdr.NamespaceURI;
                        attr.Value = rdr.Value;
                    }
                    rdr.MoveToElement();

                    if ((j%1000)==1)
                    if (!ReportProgress(subNode.Name, rdr.Depth)) return;

                    if (!rdr.IsEmptyElement)
                        currNode = subNode;
                }
                else if (rdr.NodeType == XmlNodeType.EndElement)
                {
                    if (currNode.Parent != null)
                        currNode = currNode.Parent;
                }
            }
        }

        /// <summary>
        /// The set match of match tests to use.  The set is a list of node path expressions.
        /// These can be tested against a known node structure, and the last position of matching node
        /// read for the match result.
        /// </summary>
        public BindingList<DocumentMatch> MatchTests
        {
            get { return matchList; }
        }

        /// <summary>
        /// A result of matching a node path specification of success, that the path exists in the target file.
        /// </summary>
        public partial class MatchResult
        {
            DocumentMatch resultMatch;
            Node resultBottomNode;

            public MatchResult() { }

            /// <summary>
            /// The match that was successful.
            /// </summary>
            public DocumentMatch Match
            {
                get { return resultMatch; }
                set { resultMatch = value; }
            }

            /// <summary>
            /// The bottom node that this successful match was in the matched path.
            /// The node and its ancestors match the match, from the last match element upwards.
            /// </summary>
            public Node BottomNode
            {
                get { return resultBottomNode; }
                set { resultBottomNode = value; }
            }
        }
    
        /// <summary>
        /// Read and scan the user provided tests against the XML file, result is a set of IEnumerable nodes.
        /// </summary>
        /// <param name="path">The target filename to scan.</param>
        /// <returns>An enurable sequence of nodes.</returns>
        public IEnumerable<MatchResult> Scan(string path)
        {
            using (FileStream str = File.OpenRead(path))
                foreach (MatchResult result in Scan(str))
                    yield return result;
        }

        /// <summary>
        /// Scan a stream for matches
        /// </summary>
        public IEnumerable<MatchResult> Scan(Stream str)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.CheckCharacters = false;
            XmlReader rdr = XmlReader.Create(str, settings);

            return Scan(rdr);
        }

        /// <summary>
        /// Scan an existing XmlReader for matches.
        /// </summary>
        /// <param name="rdr">An existing XmlReader positioned at the root.</param>
        /// <returns>An enumerable over a set of nodes that match the match paths.</returns>
        public IEnumerable<MatchResult> Scan(XmlReader rdr)
        {
            if (!rdr.Read() || !rdr.IsStartElement())
                throw new SpatialVUException("Invalid XML: no main element");

            Node currNode = null;

            do
            {
                Node closedNode = null;

                if (rdr.NodeType == XmlNodeType.Element)
                {
                    Node node = new Node(currNode, rdr.Name);

                    node.NameSpace = rdr.NamespaceURI;

                    for (int i = 0; i < rdr.AttributeCount; i++)
                    {
                        Attribute attr = new Attribute(node);

                        rdr.MoveToAttribute(i);
                        attr.Name = rdr.Name;
                        attr.NameSpace = rdr.NamespaceURI;
                        attr.Value = rdr.Value;
                    }
                    rdr.MoveToElement();

                    if (rdr.IsEmptyElement)
                        closedNode = node;
                    else
                        currNode = node;
                }
                else if (rdr.NodeType == XmlNodeType.Text && currNode != null)
                {
                    // the element value is held in a nameless child node.
                    Node recContent = new Node(currNode);
                    recContent.Value = rdr.Value;
                    closedNode = recContent;
                }
                else if (rdr.NodeType == XmlNodeType.EndElement && currNode != null)
                {
                    closedNode = currNode;
                    currNode = currNode.Parent;
                }

                if (closedNode != null)
                {
                    foreach (DocumentMatch test in matchList)
                    {
                        if (test.MatchFromBottom(closedNode))
                        {
                            MatchResult matchResult = new MatchResult();
                            matchResult.Match = test;
                            matchResult.BottomNode = closedNode;
                            yield return matchResult;
                        }
                    }
                }
            }
            while (rdr.Read());
        }

        /// <summary>
        /// Write this document to an existing XmlWriter stream.
        /// </summary>
        /// <param name="xw">The XmlWriter</param>
        public void Write(XmlWriter xw)
        {
            xw.WriteStartDocument();
            rootNode.Write(xw);
        }
    }
}
