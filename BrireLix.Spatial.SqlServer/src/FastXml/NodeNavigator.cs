using System;
using System.Text; 

namespace BrireLix.Spatial.SqlServer.FastXml
{
    public partial class NodeNavigator
    {
        string targetAttribute;
        string targetName = "";
        DocumentMatch matchPath = new DocumentMatch();

        char[] delimiters = new char[] { '/', '@', '?' };

        public NodeNavigator() { }

        public NodeNavigator(string text)
        {
            TextValue = text;
        }

        /// <summary>
        /// The name of this navigator is set to some useful label. The name can be used to provide
        /// labels for forms, etc.
        /// </summary>
        public string Name { get { return targetName; } set { targetName = value; } }

        public DocumentMatch Match { get { return matchPath; } }

        public string AttributeName { get { return targetAttribute; } set { targetAttribute = value; } }

        public string TextValue { get { return ToString(); } set { FromString(value); } }

        public Node Navigate(Node start)
        {
            return matchPath.Navigate(start);
        }

        public Node Find(Node start)
        {
            return matchPath.Find(start);
        }

        public System.Collections.Generic.IEnumerable<Node> NavigateMulti(Node start)
        {
            return matchPath.NavigateMulti(start);
        }


        /// <summary>
        /// An easier way to navigate directly to the value found on a node rather 
        /// than pas the value navigator and the start node.
        /// </summary>
        /// <param name="start">the start node</param>
        /// <param name="attrName">the attribute name to navigate to</param>
        /// <returns>The value found, or null</returns>
        public string Value(Node start, string attrName = null)
        {
            start = Navigate(start);
            if (start == null) return null; 
            attrName = attrName ?? targetAttribute;
            if (attrName == null || attrName == "")
            {
                Node cdata = start.LookupChild("");
                if (cdata != null) return cdata.Value;
                return start.Value;
            }
            else if (start.HasAttributes())
            {
                Attribute attr = start.Attributes.Lookup(attrName);
                if (attr == null) return null; 
                return attr.Value;
            }
            else return null;
        }

        public System.Collections.Generic.IEnumerable<string> Values(Node start)
        {
            foreach (Node node in matchPath.NavigateMulti(start))
            {
                if (targetAttribute == null || targetAttribute == "")
                {
                    Node cdata = node.LookupChild("");
                    if (cdata != null) yield return cdata.Value;
                    else yield return node.Value;
                }
                else if (node.HasAttributes())
                {
                    Attribute attr = node.Attributes.Lookup(targetAttribute);
                    if (attr != null) yield return attr.Value;
                }
            }
            yield break;
        }

        public override string ToString()
        {
            StringBuilder st = new StringBuilder();
            st.Append(matchPath.ToString());
            if (!string.IsNullOrEmpty(targetAttribute))
            {
                st.Append("?@");
                st.Append(targetAttribute);
            }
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
            matchPath.FromStringParser(sp);
            targetAttribute = null; 
            if (sp.CurrChar() == '?')
            {
                sp.NextChar();
                while (!sp.EOS)
                {
                    if (!sp.Pass("@")) break; 
                    this.targetAttribute = sp.PassStringWoDelim(delimiters);
                    break;
                }
            }
        }
    }
}
