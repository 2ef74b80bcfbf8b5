/*
 * Streams an XmlReader into a lightweight Node tree and yields matcher hits as they complete, with
 * helpers that match node patterns and read values from matched nodes. ParseStreamInternal keeps a
 * cursor, current, that moves down on a non-empty start tag and back up on an end tag.
 * Start-element matches wait on a stack until their element closes, so the matched node has its
 * subtree built before it is yielded, while text matches and empty-element matches are yielded at
 * once. NodeMatch chains patterns through Child, where ".." steps to the parent, and NodeNavigator
 * reads either text or a named attribute from the nodes it navigates to.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace BrireLix.Spatial.FastXml
{
    public partial class Document
    {
        IEnumerable<MatchResult> ParseStreamInternal(XmlReader rdr)
        {
            // IsStartElement calls MoveToContent, so a leading declaration, comments or whitespace
            // are skipped before the root element is required.
            if (!rdr.Read() || !rdr.IsStartElement())
                throw new Exception("Invalid XML no main element");

            // nodeStack is reused as the root for every parse, so its old children are dropped
            // first.
            nodeStack.Clear();
            nodeStack.Name = rdr.Name;
            nodeStack.NameSpace = rdr.NamespaceURI;

            Node current = nodeStack;
            int debugCount = 0;
            // Pending start-element matches, innermost on top. Only the top is compared with each
            // closing element.
            var matches = new Stack<MatchResult>();

            while (rdr.Read())
            {
                debugCount++;
                // This skips whitespace, comments and processing instructions, so only content
                // nodes reach the checks below.
                rdr.MoveToContent();
                if (rdr.NodeType == XmlNodeType.Text || rdr.NodeType == XmlNodeType.CDATA)
                {
                    // Text and CDATA become nameless nodes. This empty name is what GetValues
                    // later looks up, and a text match needs no waiting because a text node has no
                    // children.
                    var node = new Node(current, "", null);
                    node.Name = "";
                    node.Value = rdr.Value;
                    // The text stays a child of current. The element's end tag is read by a later
                    // iteration, which pops this element and moves current up to its parent.
                    foreach (var m in matchers)
                    {
                        if (m.MatchFromBottom(node))
                        {
                            yield return new MatchResult { Match = m, BottomNode = node};
                            break;
                        }
                    }
                    continue;
                }

                if (rdr.IsStartElement())
                {
                    var node = new Node(current, "", null);
                    node.Name = rdr.Name;
                    node.NameSpace = rdr.NamespaceURI;
                    // Each MoveToAttribute leaves the reader on an attribute, which is why
                    // MoveToElement is called before IsEmptyElement below.
                    for (int i = 0; i < rdr.AttributeCount; i++)
                    {
                        var att = new Attribute(node);
                        rdr.MoveToAttribute(i);
                        att.Name = rdr.Name;
                        att.NameSpace = rdr.NamespaceURI;
                        att.Value = rdr.Value;
                    }

                    bool matched = false;
                    foreach (var m in matchers)
                    {
                        if (m.MatchFromBottom(node))
                        {
                            matches.Push(new MatchResult { Match = m, BottomNode = node});
                            matched = true;
                            break; // Only one match, if a node match fits multiple matchers then only one matcher is called because it is probably too expensive to call all matchers
                        }
                    }

                    rdr.MoveToElement();
                    // An empty element produces no EndElement, so a match on it has to be yielded
                    // here, and current never moves down into it.
                    if (!rdr.IsEmptyElement)
                    {
                        current = node;
                        // The continue skips the step up to the parent at the end of the loop,
                        // which would undo the descent.
                        continue; // Just continue, save calling rdr.Read()
                    }
                    else if (matched)
                    {
                        yield return matches.Pop();
                    }
                        
                    // For an empty element current was never moved down, so the step up is skipped
                    // here as well.
                    continue;
                }
                else
                {
                    // Any other content type, such as an entity reference, is ignored and current
                    // stays where it is.
                    if (rdr.NodeType != XmlNodeType.EndElement)
                        continue;
                    if (matches.Count > 0)
                    {
                        var m = matches.Peek();
                        // A closing element that is not the top match's node keeps its children,
                        // because an enclosing pending match may still need that subtree.
                        if (m.BottomNode == current)
                        {
                            matches.Pop();
                            yield return m;
                            if (matches.Count == 0 && current.HasChildren())
                                current.Children.Clear(); // Clear sub nodes, because this node is matched from the end only, so no nodes with children
                        }
                    }
                    else if (current.HasChildren())
                        current.Children.Clear();
                }

                // The root has no parent, so at its own end tag current stays on the root.
                if (current.Parent != null)
                    current = current.Parent;
            }
        }
    }

    public partial class NodeMatch
    {
        /// <summary>
        /// Depth-first and in document order, this yields the nodes that the end of the pattern
        /// chain matches below node. Node is tested against this pattern, and each of its children
        /// is then tested against Child. For ".." the test applies to node's parent instead, and
        /// the parent's children go to Child. A pattern with no Child yields the matched node
        /// itself.
        /// </summary>
        IEnumerable<Node> FindMatches(Node node)
        {
            if (node == null)
                yield break;

            if (nodeName == "..")
            {
                node = node.Parent;
                if (node == null)
                    yield break;
            }

            if (!Matches(node))
                yield break;

            if (Child == null)
            {
                yield return node;
                yield break;
            }

            if (!node.HasChildren())
                yield break;

            foreach (var child in node.Children)
            {
                foreach (var n in Child.FindMatches(child))
                {
                    yield return n;
                }
            }
        }

        /// <summary>
        /// Unlike FindMatches, a plain pattern is not tested against node itself but against each
        /// of node's children. For example, pattern "a" with child "b" yields the "b" grandchildren
        /// found under "a" children. Only "." tests node, and ".." tests its parent, before handing
        /// their children to Child.
        /// </summary>
        IEnumerable<Node> DescendMatches(Node node)
        {
            if (node == null)
                yield break;

            NodeMatch pattern = this;
            if (nodeName == "..")
            {
                node = node.Parent;
                if (node == null)
                    yield break;
                if (!Matches(node))
                    yield break;

                pattern = Child;
            }
            else if (nodeName == ".")
            {
                if (!Matches(node))
                    yield break;

                pattern = Child;
            }

            // A bare "." or ".." with no Child yields nothing here, whereas FindMatches would
            // yield the node.
            if (pattern == null)
                yield break;
            if (!node.HasChildren())
                yield break;

            foreach (var child in node.Children)
            {
                foreach (var n in pattern.FindMatches(child))
                {
                    yield return n;
                }
            }
        }
    }

    public partial class NodeNavigator
    {
        IEnumerable<string> GetValues(Node node)
        {
            foreach (var n in NavigateMulti(node))
            {
                // With no attribute name, the value of the first nameless (text) child is
                // preferred, falling back to the node's own Value.
                if (attributeName == null || attributeName == "")
                {
                    var cnode = n.LookupChild("");
                    if (cnode != null)
                    {
                        yield return cnode.Value;
                        continue;
                    }
                    yield return n.Value;
                    continue;
                }

                // Nodes without the named attribute are skipped, so fewer values can come back
                // than nodes were navigated.
                if (!n.HasAttributes())
                    continue;

                var att = n.Attributes.Lookup(attributeName);
                if (att == null)
                    continue;
                yield return att.Value;
            }
        }
    }

}
