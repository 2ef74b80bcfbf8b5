/*
 * Reads a string from each node that NavigateMulti reaches. With no targetAttribute, this is the
 * value of the node's unnamed child (the text leaf), or else the node's own value; otherwise it is
 * the named attribute's value.
 */
using System.Collections;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer.FastXml
{
    public partial class NodeNavigator
    {
        
        public IEnumerable<string> EvaluateString(Node start)
        {
            foreach (var node in NavigateMulti(start))
            {
                if (targetAttribute == null || targetAttribute == "")
                {
                    var leaf = node.LookupChild("");
                    if (leaf != null)
                    {
                        yield return leaf.Value as string;
                    }
                    else

                        yield return node.Value as string;

                }
                else if (node.HasAttributes())
                {
                    // Nodes without that attribute are skipped, and `as string` gives null for
                    // values that are not strings.
                    var attr = node.Attributes.Lookup(targetAttribute);
                    if (attr != null)
                        yield return attr.Value as string;
                }

            }
        }
    }
}
