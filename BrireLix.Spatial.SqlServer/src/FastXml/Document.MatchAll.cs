/*
 * Streams matches from XML in one forward pass, building Node objects under the shared rootNode as
 * it goes. Each text or CDATA value becomes an unnamed leaf and each element a named node with its
 * attributes, and the first entry in matchList that accepts the node wins. Text matches are
 * yielded at once. Element matches wait on a stack until the element closes, so the yielded
 * BottomNode has its whole subtree.
 */
namespace BrireLix.Spatial.SqlServer.FastXml
{
    using System;
    using System.Collections.Generic;
    using System.Xml;

    public partial class Document
    {
        public IEnumerable<MatchResult> MatchAll(XmlReader reader)
        {
            // The root element's name is kept, but the root is never tested against matchList and
            // its attributes are not read.
            if (!reader.Read() || !reader.IsStartElement())
                throw new Exception("Invalid XML no main element");

            // Every call reuses rootNode, so starting a new enumeration wipes the tree that an
            // earlier one built.
            rootNode.Clear();
            rootNode.Name = reader.Name;
            rootNode.NameSpace = reader.NamespaceURI;
            var node = rootNode;
            var idx = 0;
            var parentstack = new Stack<MatchResult>();

            while (reader.Read())
            {
                idx++;

                {
                    #region match leaf
                    // Skips comments, whitespace and processing instructions so the checks below
                    // see content nodes only.
                    reader.MoveToContent();
                    if (reader.NodeType == XmlNodeType.Text || reader.NodeType == XmlNodeType.CDATA)
                    {
                        // The current node stays unchanged, so text does not move the position in
                        // the tree.
                        var leafnode = new Node(node, "", null);
                        leafnode.Name = "";
                        leafnode.Value = reader.Value;

                        foreach (var match in matchList)
                        {
                            if (match.MatchFromBottom(leafnode))
                            {
                                yield return (new MatchResult { Match = match, BottomNode = leafnode });
                                break;
                            }
                        }
                        // The element's end tag is read by a later iteration.
                        continue;
                    }
                    #endregion

                    #region match
                    if (reader.IsStartElement())
                    {
                        var n = new Node(node, "", null);
                        n.Name = reader.Name;
                        n.NameSpace = reader.NamespaceURI;

                        for (int i = 0; i < reader.AttributeCount; i++)
                        {
                            var attr = new Attribute(n);
                            reader.MoveToAttribute(i); //test below when we come back up to the element.
                            attr.Name = reader.Name;
                            attr.NameSpace = reader.NamespaceURI;
                            attr.Value = reader.Value;
                        }

                        bool parenthadmatch = false;

                        foreach (var match in matchList)
                            if (match.MatchFromBottom(n))
                            {
                                parentstack.Push(new MatchResult { Match = match, BottomNode = n });
                                parenthadmatch = true;

                                break;

                            }

                        // IsEmptyElement must be read on the element node, not on the last
                        // attribute the loop moved to.
                        reader.MoveToElement();
                        if (!reader.IsEmptyElement)
                        {
                            node = n;
                            continue;
                        }
                        // A self-closing element has no EndElement, so its pending match is popped
                        // and yielded here.
                        if (parenthadmatch)
                        {
                            var res = parentstack.Pop();
                            yield return res;
                        }
                    }
                    else
                    #endregion

                    #region bottom match
                    {
                        // Only end tags move back up the tree; other node types are skipped.
                        if (reader.NodeType != XmlNodeType.EndElement)
                            continue;
                        if (parentstack.Count > 0)
                        {

                            var bottommatch = parentstack.Peek();
                            // Only the top entry is checked, and only when its bottom node is the
                            // element now closing.
                            if (bottommatch.BottomNode == node)
                            {
                                parentstack.Pop();
                                yield return bottommatch;
                            }
                        }
                        // With no match pending, the children of the closing element are dropped,
                        // which keeps the tree small.
                        if (parentstack.Count == 0)
                        {
                            if (node.HasChildren())
                                node.Children.Clear();
                        }
                        // The root has no parent, so the position stays on it.
                        if (node.Parent != null)
                            node = node.Parent;
                        else
                            continue;
                    }
                    #endregion
                }
            }

            yield break;
        }


    }
}
