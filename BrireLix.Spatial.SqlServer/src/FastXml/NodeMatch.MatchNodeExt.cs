/*
 * Applies one path step to node n and yields the matches found among children. For "..", it tests
 * n's parent and passes the parent's children to Child. For ".", it tests n and passes its
 * children to Child. Any other name passes n's children to this match itself.
 */
using System.Collections;
using System.Collections.Generic;


namespace BrireLix.Spatial.SqlServer.FastXml
{
    public partial class NodeMatch
    {
        public IEnumerable<Node> MatchNodeExt(Node n)
        {
            if (n == null)
                yield break;


            NodeMatch nm;
            if (nodeName == "..")
            {
                n = n.Parent;
                if (n == null)
                    yield break;
                if (!Matches(n))
                    yield break;
                nm = Child;
            }
            else
                if (nodeName == ".")
            {
                if (!Matches(n))
                    yield break;
                nm = Child;
            }
            else
            {
                nm = this;
            }

            if (nm == null)
                yield break;

            // A node without children yields nothing, even when the step matched.
            if (!n.HasChildren())
                yield break;

            foreach (var child in n.Children)
                foreach (var res in nm.EnumerateMatches(child))
                    yield return res;
            yield break;
        }
    }
}
