using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// This class encapsulates the logic required for an application which imports XML into a relational database.
    /// </summary>
    public class XmlDataExtractor
    {
        /// <summary>
        /// Provides the XPath to select the nodes to import. 
        /// </summary>
        private BindingList<NodeTypeEntry> nodeTypes = new BindingList<NodeTypeEntry>();

        /// <summary>
        /// Provides the namespace definitions which must go on the above.
        /// </summary>
        private BindingList<NameSpaceEntry> nameSpaces = new BindingList<NameSpaceEntry>();

        /// <summary>
        /// Column order sets both the DataTable column order and the index of each column query in
        /// LoadXmlIntoDataTable.
        /// </summary>
        private BindingList<ColumnEntry> columns = new BindingList<ColumnEntry>();

        /// <summary>
        /// Return the list of <code>NodeTypes</code> to import.
        /// </summary>
        public BindingList<NodeTypeEntry> NodeTypes
        {
            get { return nodeTypes; }
        }

        /// <summary>
        /// Return the list of <code>NameSpaces</code> to associate with the selected nodes.
        /// </summary>
        public BindingList<NameSpaceEntry> NameSpaces
        {
            get { return nameSpaces; }
        }

        /// <summary>
        /// Return the list of <code>Columns</code> to use when writing to a relational database.
        /// </summary>
        public BindingList<ColumnEntry> Columns
        {
            get { return columns; }
        }

        string filter = "";

        /// <summary>
        /// An XPath string used to filter nodes to import. This string is appended to each selected node.
        /// </summary>
        public string Filter
        {
            get { return filter; }
            set { filter = value; }
        }

        string name = "";

        /// <summary>
        /// The human readable name of this extractor.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        string description = "";

        /// <summary>
        /// The description of this extractor.
        /// </summary>
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        //
        // ----------------------------------------------------------------------------------
        //

        /// <summary>
        /// Writes the configuration as XML to the supplied <code>XmlWriter</code>.
        /// </summary>
        /// <param name="xw">An XmlWriter into which the extractor is written</param>
        public void WriteXml(XmlWriter xw)
        {
            // Element and attribute names here must match the names ReadXml selects.
            xw.WriteStartElement("XmlDataExtractor");
            xw.WriteAttributeString("Name", name);
            xw.WriteAttributeString("Description", description);

            xw.WriteStartElement("Filter");
            xw.WriteString(filter);
            xw.WriteEndElement();

            // Name spaces
            foreach (NameSpaceEntry ns in nameSpaces)
            {
                xw.WriteStartElement("NameSpace");
                xw.WriteAttributeString("id", ns.Prefix);
                xw.WriteString(ns.Url);
                xw.WriteEndElement();
            }

            // Node Types
            foreach (NodeTypeEntry nt in nodeTypes)
            {
                xw.WriteStartElement("NodeType");
                xw.WriteString(nt.Query);
                xw.WriteEndElement();
            }

            // Columns
            foreach (ColumnEntry cte in columns)
            {
                xw.WriteStartElement("Column");
                xw.WriteAttributeString("Name", cte.Name);
                xw.WriteAttributeString("IsNumeric", XmlConvert.ToString(cte.IsNumeric));
                xw.WriteString(cte.Query);
                xw.WriteEndElement();
            }

            xw.WriteEndElement();
        }

        /// <summary>
        /// Read the configuration from the supplied <code>XmlNode</code> 
        /// </summary>
        /// <param name="xn">The node which defines the extractor to (re)configure into this</param>
        public void ReadXml(XmlNode xn)
        {
            // Missing attributes become empty strings rather than null.
            name = XmlHelper.Attribute(xn, "Name", "");
            description = XmlHelper.Attribute(xn, "Description", "");

            // Name spaces
            nameSpaces.Clear();
            // The filter is trimmed on read but written untrimmed, so surrounding whitespace does
            // not survive a round trip.
            filter = XmlHelper.InnerText(xn, "Filter", "").Trim();

            foreach (XmlNode ns in xn.SelectNodes("NameSpace"))
            {
                // The prefix comes from the "id" attribute and the namespace URI from the element
                // text.
                nameSpaces.Add(new NameSpaceEntry() { Prefix = XmlHelper.Attribute(ns, "id", ""), Url = ns.InnerText });
            }

            // Node Types
            nodeTypes.Clear();
            foreach (XmlNode nt in xn.SelectNodes("NodeType"))
            {
                nodeTypes.Add(new NodeTypeEntry() { Query = nt.InnerText });
            }

            // Columns
            columns.Clear();
            foreach (XmlNode cte in xn.SelectNodes("Column"))
            {
                columns.Add(new ColumnEntry() { Name = XmlHelper.Attribute(cte, "Name", ""), Query = cte.InnerText, IsNumeric = XmlHelper.Attribute(cte, "IsNumeric", "false") == "true" });
            }
        }

        /// <summary>
        /// A string containg the XML definition of the extractor. The same XmlDataExtractor will return
        /// the same string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // The writer must be flushed before the StringBuilder is read; it is also closed when
            // the using block ends.
            using (XmlWriter xw = XmlWriter.Create(sb))
            {
                WriteXml(xw);
                xw.Flush();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Initialise the extractor with the supplied XML string.
        /// </summary>
        /// <param name="st">An XML string defining how to extract the XML data.</param>
        public void FromString(string st)
        {
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(st);
            ReadXml(xd.DocumentElement);
        }

        /// <summary>
        /// Clears all the nameSpaces, nodeTypes and columns from the extractor.
        /// </summary>
        public void Clear()
        {
            nameSpaces.Clear();
            nodeTypes.Clear();
            columns.Clear();

            name = "";
            description = "";
            filter = "";
        }

        /// <summary>
        /// Query the nodes picked up by the current nodeTypes and namespaces. This will not take
        /// the columns into account.
        /// </summary>
        /// <param name="fileName">The XML file to read the nodes from</param>
        /// <returns>An XmlNodeList of XmlNodes which match the nodeTypes. The XMLNodes can have the column queries applied 
        /// to extract the columns out of the XML.</returns>
        public XmlNodeList GetNodes(string fileName)
        {
            // The document is fully loaded before the stream is closed, so the returned node list
            // still works after disposal.
            using (Stream stream = File.OpenRead(fileName))
            {
                return GetNodes(stream);
            }
        }

        /// <summary>
        /// Query the nodes picked up by the current nodeTypes and namespaces. This will not take
        /// the columns into account.
        /// </summary>
        /// <param name="stream">A stream to read the XML from</param>
        /// <returns>An XmlNodeList of XmlNodes which match the nodeTypes. The XMLNodes can have the column queries applied 
        /// to extract the columns out of the XML.</returns>        
        public XmlNodeList GetNodes(Stream stream)
        {
            XmlDocument xd = new XmlDocument();
            xd.Load(stream);
            XmlNamespaceManager xnm = GetNameSpaceManager(xd);
            StringBuilder sb = new StringBuilder();
            foreach (NodeTypeEntry nte in nodeTypes)
            {
                // Node-type queries are joined as an XPath union, each with the filter appended.
                // For example, queries "a" and "b" with filter "[x]" give "a[x] | b[x]".
                if (sb.Length > 0)
                    sb.Append(" | ");
                sb.Append(nte.Query);
                sb.Append(filter);
            }
            // The union is evaluated relative to the document element, not the document node.
            return xd.DocumentElement.SelectNodes(sb.ToString(), xnm);
        }

        /// <summary>
        /// A utility for building an XmlNamespace using the Namespaces that were added to this extractor.
        /// </summary>
        /// <param name="xd">An XmlDocument from which to generate an XmlNamespaceManager</param>
        /// <returns>An XMLNameSpaceManager built from the current NameSpaces</returns>
        private XmlNamespaceManager GetNameSpaceManager(XmlDocument xd)
        {
            // The manager must be built on the document's own NameTable for the prefixes to
            // resolve against it.
            XmlNamespaceManager xnm = new XmlNamespaceManager(xd.NameTable);
            foreach (NameSpaceEntry nse in nameSpaces)
            {
                xnm.AddNamespace(nse.Prefix, nse.Url);
            }
            return xnm;
        }

        //
        // This section of the class provides code to read an Xml file into a Table using the configuration settings.
        //
        
        /// <summary>
        /// Reads the supplied file as XML (if it can) into the supplied datatable using the nodes and column
        /// query's specified on this extractor.
        /// </summary>
        /// <param name="fileName">File name to read the XML from</param>
        /// <returns></returns>
        public DataTable LoadXmlIntoDataTable(string fileName)
        {
            using (Stream stream = File.OpenRead(fileName))
            {
                return LoadXmlIntoDataTable(stream);
            }
        }

        /// <summary>
        /// Reads the supplied file as XML (if it can) into the supplied datatable using the nodes and column
        /// query's specified on this extractor.
        /// </summary>
        /// <param name="stream">A stream to read the XML from</param>
        /// <returns></returns>
        public DataTable LoadXmlIntoDataTable(Stream stream)
        {
            DataTable dat = new DataTable();
            string[] queries = new string[columns.Count];

            int ia = 0;
            // add columns
            foreach (ColumnEntry col in columns)
            {
                // Numeric columns are typed double. The extracted text is converted to the column
                // type when the row is added, and that add throws if the text cannot be converted.
                dat.Columns.Add(col.Name, col.IsNumeric ? typeof(double) : typeof(string));
                queries[ia] = col.Query;
                ia++;
            }

            // One buffer is reused for every row, because Rows.Add copies the values into the new
            // row.
            object[] queryResults = new object[columns.Count];

            // Load XML

            XmlNodeList xnl = GetNodes(stream);
            // With no matching nodes the table keeps its columns but has no rows.
            if (xnl.Count == 0)
                return dat;

            // A namespace manager is rebuilt for the loaded document, since GetNodes does not
            // return the one it used.
            XmlNamespaceManager xnm = GetNameSpaceManager(xnl[0].OwnerDocument);

            // loop over nodes and add to dat
            foreach (XmlNode xn in xnl)
            {
                for (ia = 0; ia < queries.Length; ia++)
                {
                    // Only the first node matching each column query is used; no match leaves that
                    // cell empty.
                    XmlNode q = xn.SelectSingleNode(queries[ia], xnm);
                    if (q != null)
                        queryResults[ia] = q.InnerText;
                    else
                        queryResults[ia] = null;
                }
                // Values go in by position, so queries must follow the same order as the columns
                // added above.
                dat.Rows.Add(queryResults);
            }
            return dat;
        }

        /// <summary>
        /// Defines the a query on a single node (well, multiple, but we take the first off the top) on the current node to be assigned
        /// to the column with the specified name. This values will get coerced to be the appropriate data type depending on the datatabse backend.
        /// </summary>
        public class ColumnEntry
        {
            private string name;
            private string query;
            private bool isNumeric;

            /// <summary>
            /// Creates a new dynamic column entry
            /// </summary>
            public ColumnEntry()
            {
            }

            /// <summary>
            /// The column name to store the resulting values into
            /// </summary>
            public string Name
            {
                get { return name; }
                set { name = value; }
            }

            /// <summary>
            /// An XPath string to query the XmlNode with to retrieve the value
            /// </summary>
            public string Query
            {
                get { return query; }
                set { query = value; }
            }
            /// <summary>
            /// <code>true</code> if the column should be a numerial value type.
            /// </summary>
            public bool IsNumeric
            {
                get { return isNumeric; }
                set { isNumeric = value; }
            }
        }

        /// <summary>
        /// A namespace declaration for XPath queries, since XPath queries are normally prefixed, not specified using the url.
        /// </summary>
        public class NameSpaceEntry
        {
            private string prefix;
            private string url;

            /// <summary>
            /// Creates a new NameSpace definition.
            /// </summary>
            public NameSpaceEntry()
            {
            }

            /// <summary>
            /// The XPath prefix like "xsd"
            /// </summary>
            public string Prefix
            {
                get { return prefix; }
                set { prefix = value; }
            }
            /// <summary>
            /// The XPath url like "http://www.w3.org/xsd"
            /// </summary>
            public string Url
            {
                get { return url; }
                set { url = value; }
            }
        }

        /// <summary>
        /// A node we wish to pick up when looking for elements to process.
        /// </summary>
        public class NodeTypeEntry
        {
            private string query;

            /// <summary>
            /// Creates a new node type.
            /// </summary>
            public NodeTypeEntry()
            {
            }

            /// <summary>
            /// An XPath string to select the required nodes.
            /// </summary>
            public string Query
            {
                get { return query; }
                set { query = value; }
            }
        }
    }
}
