using System;
using System.Collections.Generic;
using System.Text;

namespace BrireLix.Spatial.SqlServer.FastXml
{
    /// <summary>
    /// A node matcher on the path to a node within the xml doc.
    /// </summary>
    public partial class NodeMatch
    {
        AttributeListMatch attributeMatches;
        NodeMatch childMatch;
        NodeMatch parentMatch;
        string nodeName;
        string nodeNamespace;
        string nodeValue;

        public NodeMatch(NodeMatch parent)
        {
            this.parentMatch = parent;
            if (this.parentMatch != null) this.parentMatch.childMatch = this;
        }

        /// <summary>
        /// A list of attribute matches supporting this node match component.
        /// </summary>
        public AttributeListMatch Attributes
        {
            get { return attributeMatches; }
        }

        /// <summary>
        /// A child path match specification for navigating down the hierarchy
        /// </summary>
        public NodeMatch Child
        {
            get { return childMatch; }
        }

        /// <summary>
        /// A parent path match specification for navigating up to the root of the hierarchy
        /// </summary>
        public NodeMatch Parent
        {
            get { return parentMatch; }
        }

        /// <summary>
        /// Navigate up to the top level parentless node.
        /// </summary>
        /// <returns>A parentless node</returns>
        public NodeMatch TopNode()
        {
            NodeMatch elem;
            for (elem = this; elem.Parent != null; elem = elem.Parent);
            return elem;
        }

        public NodeMatch BottomNode()
        {
            NodeMatch elem;
            for (elem = this; elem.Child != null; elem = elem.Child) ;
            return elem;
        }

        /// <summary>
        /// The name of the element to match
        /// </summary>
        public string Name
        {
            get { return nodeName; }
            set { nodeName = value; }
        }

        /// <summary>
        /// The namespace of the elemment match
        /// </summary>
        public string NameSpace
        {
            get { return nodeNamespace; }
            set { nodeNamespace = value; }
        }

        /// <summary>
        /// The optional match value.
        /// </summary>
        public string Value { get { return nodeValue; } set { this.nodeValue = value; } }

        public bool HasAttributes()
        {
            return attributeMatches != null;
        }

        public void Clear()
        {
            childMatch = null;
            attributeMatches = null;
        }

        public void AddAttributes()
        {
            if (attributeMatches == null) attributeMatches = new AttributeListMatch();
        }

        /// <summary>
        /// Generate a string representation of this node match
        /// </summary>
        /// <returns>A path string</returns>
        public override string ToString()
        {
            StringBuilder st = new StringBuilder();
            st.Append(nodeName);
            if (attributeMatches != null)
                foreach (AttributeMatch attr in attributeMatches)
                {
                    st.Append(attr.ToString());
                }
            if (this.nodeValue != null)
            {
                if (st.Length > 0) st.Append(' ');
                st.Append('\"');
                st.Append(this.nodeValue);
                st.Append('\"');
            }
            if (this.childMatch != null)
            {
                st.Append('/');
                st.Append(childMatch.ToString());
            }

            return st.ToString();
        }

        /// <summary>
        /// Determine if a given node matches this match.
        /// 
        /// A match is a match if the node element name matches, and all the contained attributes of this
        /// node match, where an attribute match requires the presence of the attributes of the same name in the node
        /// with the same string value. If no value is specified the attribute name is only matched, i.e. the attribute value needs to exist for a match.
        /// 
        /// A node match or attribute match may match the * (wild-card) name.
        /// 
        /// No child matches are tested (if there are child matches).
        /// </summary>
        /// <param name="node">The node to match against the elem item.</param>
        /// <returns>true if the element matches this element match component and false otherwise.</returns>
        public bool Matches(Node node)
        {
            if (nodeName != "*" && nodeName != "." && nodeName != ".." && node.Name != nodeName) return false;
            if (nodeValue != null)
            {
                if (nodeValue != "*" && nodeValue != node.Value) return false;
                if (nodeValue == "*" && node.Value == null) return false;
            }
            if (attributeMatches != null)
            {
                foreach (AttributeMatch attr in attributeMatches)
                {
                    if (attr.Name != "*")
                    {
                        Attribute nodeAttr = node.LookupAttribute(attr.Name);
                        if (nodeAttr == null) return false;
                        if (attr.Value != null && attr.Value != "*" && attr.Value != nodeAttr.Value) return false;
                    }
                    else
                    {
                        if (attr.Value != "*")
                        {
                            bool found = false;
                            if (node.HasAttributes())
                                foreach (Attribute nodeAttr in node.Attributes)
                                {
                                    if (nodeAttr.Value == attr.Value)
                                    {
                                        found = true;
                                        break;
                                    }
                                }
                            if (!found) return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Match a node with this match, and the child match (if any) with one of the node's children.
        /// </summary>
        /// <param name="node">the node to match</param>
        /// <returns>true if the node and match descendents match the same way.</returns>
        public bool MatchesWithDescendants(Node node)
        {
            if (node == null) return false;

            if (!Matches(node)) return false;

            if (Child == null) return true;

            if (!node.HasChildren()) return false;

            foreach (Node child in node.Children)
            {
                if (Child.MatchesWithDescendants(child)) return true;
            }
            return false;
        }

        /// <summary>
        /// From the given node search downwards where a match along this specification begins
        /// and return the node where that match begins.
        /// 
        /// The start of the match is determined by the first node that matches from the start.
        /// 
        /// </summary>
        /// <param name="start">the node to start from</param>
        /// <returns>A node where this match begins, or null</returns>
        public Node Find(Node start)
        {
            if (MatchesWithDescendants(start))
                return start;

            if (start.HasChildren())
                foreach (Node child in start.Children)
                {
                    Node subResult = Find(child);
                    if (subResult != null) return subResult;
                }

            return null;
        }

        /// <summary>
        /// Navigate down in the document.
        /// 
        /// A match starts by examining the first element, and then evaluates each child of the elem structure until a match is found against the node.  If the node is found, the process
        /// continues down the path
        /// </summary>
        /// <param name="node">the node to start from</param>
        /// <returns>The first node matching the end of this match, or null</returns>
        public Node Navigate(Node node)
        {
            if (node == null) return null;

            // The first specification might start with a root node ..
            NodeMatch matchSpec = this;
            if (nodeName == "..")
            {
                node = node.Parent;
                if (node != null)
                {
                    if (!Matches(node)) return null;
                }
                else
                    return null;
                matchSpec = Child;
            }
            else if (nodeName == ".")
            {
                if (!Matches(node)) return null;
                matchSpec = Child;
            }

            if (matchSpec == null) return node;

            if (node.HasChildren())
            {
                foreach (Node child in node.Children)
                {
                    Node subResult = matchSpec.NavigateFrom(child);
                    if (subResult != null) return subResult;
                }
            }

            return null;
        }

        /// <summary>
        /// sub-elem for navigation when a match is found.
        /// 
        /// A match is found when the node element name matches and all the contained attribures match. For an
        /// attribute match to match, the element of the attribute name must be present, and if a value is specified
        /// it must match the attribute value with the same name.
        /// </summary>
        Node NavigateFrom(Node start)
        {
            if (start == null) return null;

            // A .. node navigates up to the parent of the node
            if (nodeName == "..") start = start.Parent;

            if (start == null) return null;

            if (!Matches(start)) return null;

            if (Child == null) return start;

            if (start.HasChildren())
            {
                foreach (Node child in start.Children)
                {
                    Node subResult = Child.NavigateFrom(child);
                    if (subResult != null) return subResult;
                }
            }

            return null;
        }

        /// <summary>
        /// Turn into an enumerable list of nodes returned from the navigation process. 
        /// </summary>
        /// <param name="node">the node to start from</param>
        /// <returns>An enumerable list</returns>
        public IEnumerable<Node> NavigateMulti(Node node)
        {
            if (node == null) yield break;

            // The first specification might start with a root node ..
            NodeMatch matchSpec = this;
            if (nodeName == "..")
            {
                node = node.Parent;
                if (node == null || !Matches(node)) yield break;
                matchSpec = Child;
            }
            else if (nodeName == ".")
            {
                if (!Matches(node)) yield break;
                matchSpec = Child;
            }

            if (matchSpec == null)
            {
                yield return node;
                yield break;
            }

            if (node.HasChildren())
                foreach (Node child in node.Children)
                    foreach (Node childmatch in matchSpec.EnumerateMatches(child))
                        yield return childmatch;
        }

        IEnumerable<Node> EnumerateMatches(Node start)
        {
            if (start == null) yield break;

            // A .. node navigates up to the parent of the node
            if (nodeName == "..") start = start.Parent;

            if (start == null || !Matches(start)) yield break;

            if (Child == null)
            {
                yield return start;
                yield break;
            }

            if (start.HasChildren())
                foreach (Node child in start.Children)
                    foreach (Node childmatch in Child.EnumerateMatches(child))
                        yield return childmatch;
        }

        /// <summary>
        /// Determine whether this node and its parents are matched by this matching specification
        /// </summary>
        public bool MatchesWithAscendants(Node node)
        {
            if (node == null) return false;
            if (!Matches(node)) return false;
            if (Parent == null) return true;
            return Parent.MatchesWithAscendants(node.Parent);
        }
    }
}
