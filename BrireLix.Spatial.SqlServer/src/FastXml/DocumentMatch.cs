using System;
using System.Collections.Generic;
using System.Text;

namespace BrireLix.Spatial.SqlServer.FastXml
{
    /// <summary>
    /// A match specification for XML nodes.   The match is a XPath like specification which can be applied
    /// to an XMLNode structure. 
    /// 
    /// <p>A match consists of a series of node match sequences.   The last node matching specification
    /// in a match sequenceis the one that gets navigated to.  A match consists of a list of either node element matches
    /// or attribute matches. An attribute match applies to the prior node element
    /// in the list (example root/elem@attrib).   An element match is separated from the prior element
    /// by a /.  </p>
    /// 
    /// <p>A node element match with no attribute match will match a node element with any attributes. A node element
    /// match can be a wild card (e.g. root/*/node). This matches any element matched by the wild card. A 
    /// node match can match an attribute or not. The attribute match functions the same way but matching
    /// attribute names against attribute values.</p>
    /// 
    /// <p> The format of an attribute list is @name[="value"][@name[="value"] ...</p>
    /// <p> A node element match is name[@name[="value"]...], or a double quoted value matching the text of a node.</p>
    /// 
    /// <p>Example: 'services/plan@plan="ins"/message/text' navigates to the text node within
    /// the message node, that is within the plan node which is within the services node which
    /// is a child of the current node;  The plan attribute must be equal to "ins".</p>
    /// 
    /// <p>If a match starts with ../ the match begins at the parent of the current node.</p>
    /// 
    /// Attribute values are wrapped in double quotes.   "*" denotes a wild card element.
    /// </summary>
    public partial class DocumentMatch
    {
        bool matchRoot = false;
        NodeMatch rootMatch = new NodeMatch(null);

        char[] cdataDelims = new char[] { '/', '@', '"', '?' };
        char[] pathDelims = new char[] { '/', '@', '=', '?' };
        public DocumentMatch() { }

        /// <summary>
        /// Constructor where the path is specified.
        /// If the match begins at the root node.  The initial match ,e.g. "/book/author", 
        /// starts at the root node,, e.g. would not match the XML document {&lt;xml&gt;&lt;book...&lt;/book&gt;&lt;/xml&gt;}.
        /// A match path with no leading slash starts at the document root or current node.
        /// </summary>
        /// <param name="text">the path</param>
        public DocumentMatch(string text)
        {
            FromString(text);
        }


        /// <summary>
        /// If set, the match begins at the root node.  The initial match ,e.g. "/book/author", 
        /// starts at the root node,, e.g. would not match the XML document {&lt;xml&gt;&lt;book...&lt;/book&gt;&lt;/xml&gt;}.
        /// A match path with no leading slash starts at the document root or current node.
        /// </summary>
        public bool MatchRoot
        {
            get { return matchRoot; }
            set { matchRoot = value; }
        }

        /// <summary>
        /// Generate the path as a string.
        /// </summary>
        public override string ToString()
        {
            StringBuilder st = new StringBuilder();
            if (matchRoot) st.Append('/');
            st.Append(rootMatch.ToString());

            return st.ToString();
        }

        /// <summary>
        /// Convert from a path string to a parsed match path.
        /// </summary>
        public void FromString(string st)
        {
            StringParser sp = new StringParser(st);
            FromStringParser(sp);
            if (!sp.EOS)
                throw new SpatialVUException("Unexpected characters at end of string");
        }

        /// <summary>
        /// Construct the query path from a string parser
        /// </summary>
        public void FromStringParser(StringParser sp)
        {
            matchRoot= false; 
            rootMatch.Clear();

            if (sp.Pass("/")) matchRoot = true;

            rootMatch = ReadMatch(sp, null);

            for (NodeMatch node = rootMatch; node != null && !sp.EOS; node = ReadMatch(sp, node))
            {
                if (!sp.Pass("/") && !sp.Pass("?/")) break;
            }
        }

        private NodeMatch ReadMatch(StringParser sp, NodeMatch parent)
        {
            if (sp.EOS) return null;
            sp.PassSpace();
            string elem; 
            NodeMatch node, childNode; 
            AttributeMatch attr;
            if (sp.CurrChar() == '\"')
            {
                // Read a value match
                childNode = new NodeMatch(parent);
                childNode.Name = "";
                string v = "";
                if (sp.PassQuotedString(ref v)) childNode.Value = v;
                return childNode;
            }

            elem = sp.PassStringWoDelim(cdataDelims);
            node = new NodeMatch(parent);
            if (elem == "")
                node.Name = "*";
            else 
                node.Name = elem;

            sp.PassSpace();

            while(!sp.EOS && sp.CurrChar() != '/' && sp.CurrChar() != '?')
            {
                if (!sp.Pass("@")) throw new SpatialVUException("Expected an attribute match");
                elem = sp.PassStringWoDelim(pathDelims);
                attr = new AttributeMatch(node);
                attr.Name = elem;
                if (sp.Pass("="))
                {
                    string v = "";
                    if (sp.PassQuotedString(ref v)) attr.Value = v;
                }
            }

            return node;
        }

        public bool MatchFromTop(Node node)
        {
            return rootMatch.MatchesWithDescendants(node);
        }

        public bool MatchFromBottom(Node node)
        {
            return rootMatch.BottomNode().MatchesWithAscendants(node);
        }

        /// <summary>
        /// Navigate this match specification to a node
        /// </summary>
        /// <param name="node">The node to navigate from</param>
        /// <returns>(node is not null and path matches) a node with at least this match level of depth</returns>
        public Node Navigate(Node node)
        {
            return rootMatch.Navigate(node);
        }

        /// <summary>
        /// Find a first instance of this node match from the start node.
        /// 
        /// The first node, searching downwards from the start node, where this match begins is returned.
        /// </summary>
        /// <param name="start">The node to search from</param>
        /// <returns>The node where the match begins, or null</returns>
        public Node Find(Node start)
        {
            return rootMatch.Find(start);
        }

        /// <summary>
        /// Generate an enumerable list of all matching nodes.
        /// </summary>
        /// <param name="node">the node from which to start searching.</param>
        /// <returns>An enumerable set of Node.</returns>
        public IEnumerable<Node> NavigateMulti(Node node)
        {
            return rootMatch.NavigateMulti(node);
        }

        /// <summary>
        /// The string representation of the match path.
        /// </summary>
        public string Path { get { return ToString(); } set { FromString(value); } }

    }
}
