using System;
using System.Text;
using System.ComponentModel;

namespace BrireLix.Spatial.SqlServer.FastXml
{
    /// <summary>
    /// A node in the tree structured XML document.
    /// <br>For more information see <a href="http://www.w3schools.com/dom/dom_nodes.asp" target="_top">W3Schools</a>.</br>
    /// </summary>
    public partial class Node
    {
        AttributeList attributes;
        NodeList children;
        Node parent; 
        string name;
        string ns;
        string value = "";

        public Node(Node parent, string name = "", string ns = null)
        {
            this.parent = parent;
            if (this.parent != null)
            {
                parent.AddChildren();
                parent.Children.Add(this);
            }
            this.name = name;
            this.ns = ns;
        }

        /// <summary>
        /// A list of attributes associated with the node, each having a name and value.
        /// <br>For more information see
        /// <a href="http://www.w3schools.com/dom/dom_attributes.asp" target="_top">W3Schools</a></br>
        /// </summary>
        public AttributeList Attributes
        {
            get { return attributes; }
        }

        public void Clear()
        {
            children = null;
            attributes = null;
        }

        /// <summary>
        /// Node children (if any).   Each is a node describing a nested structure.
        /// </summary>
        public NodeList Children
        {
            get { return children; }
        }

        public void AddChildren()
        {
            if (children == null) children = new NodeList();
        }

        public bool HasChildren()
        {
            return children != null;
        }

        public Node LookupChild(string name)
        {
            if (!HasChildren()) return null;
            foreach (Node node in Children)
                if (node.Name == name) return node;
            return null;
        }
        
        public Node LookupAncestor(string name, string attribute, string attrValue)
        {
            Node node;

            for (node = Parent; node != null; node = node.Parent)
            {
                if (node.Name != name) continue;
                if (attribute != null)
                {
                    Attribute attr = node.LookupAttribute(attribute);
                    if (attr != null && attr.Value == attrValue) break;
                }
                else break;
            }
            return node;
        }

        public Attribute LookupAttribute(string name)
        {
            if (!HasAttributes()) return null;
            foreach (Attribute attr in attributes)
                if (attr.Name == name) return attr;
            return null;
        }

        public bool HasAttributes()
        {
            return attributes != null;
        }

        public void AddAttributes()
        {
            if (attributes == null) attributes = new AttributeList();
        }

        public Node AddAttribute(string name, string value, string ns = null)
        {
            AddAttributes();
            Attribute attr = new Attribute(this);
            attr.Name = name;
            attr.Value = value;
            attr.NameSpace = ns;
            return this;
        }

        public Node AddChild(string name, string ns = null)
        {
            AddChildren();
            return new Node(this, name, ns);
        }

        /// <summary>
        /// Node parent (if any).   
        /// </summary>
        public Node Parent
        {
            get { return parent; }
        }

        /// <summary>
        /// The name of this node.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// The namespace URI of the name of this node.
        /// </summary>
        public string NameSpace
        {
            get { return ns; }
            set { ns = value; }
        }

        /// <summary>
        /// The string representation of this node. 
        /// </summary>
        public override string ToString()
        {
            StringBuilder st = new StringBuilder();
            st.Append(name);
            if (attributes != null)
                foreach (Attribute attr in attributes)
                {
                    st.Append(' ');
                    st.Append(attr.ToString());
                }
            if (this.value != "")
            {
                if (st.Length > 0) st.Append(' ');
                st.Append('\"');
                st.Append(this.value);
                st.Append('\"');
            }

            return st.ToString();
        }

        /// <summary>
        /// The node's string value as read from the XML file, if it existed there.
        /// </summary>
        public string Value
        {
            get { return value; }
            set { this.value = value; }
        }

        /// <summary>
        /// Write this node and its descendants to an existing XmlWriter.
        /// </summary>
        /// <param name="xw">An existing XmlWriter</param>
        public void Write(System.Xml.XmlWriter xw)
        {
            // The name read in holds any prefix, and ns the namespace URI.
            int c = name.IndexOf(':');
            xw.WriteStartElement(c < 0 ? null : name.Substring(0, c), name.Substring(c + 1), ns);
            if (this.HasAttributes())
                foreach (Attribute attr in attributes)
                {
                    c = attr.Name.IndexOf(':');
                    xw.WriteAttributeString(c < 0 ? null : attr.Name.Substring(0, c), attr.Name.Substring(c + 1), attr.NameSpace, attr.Value);
                }
            if (this.value != null)
                xw.WriteString(value);
            if (this.HasChildren())
                foreach (Node node in children)
                    node.Write(xw);
            xw.WriteEndElement();
        }
    }

    /// <summary>
    /// A list of XML nodes.
    /// </summary>
    public class NodeList : BindingList<Node>
    {
        public NodeList() : base() { }
    }
}
