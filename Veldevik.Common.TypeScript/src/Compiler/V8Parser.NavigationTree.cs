using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Veldevik.Common.TypeScript.Types;
using Microsoft.ClearScript;
using Microsoft.ClearScript.V8;

#pragma warning disable 1591

namespace Veldevik.Common.TypeScript.Compiler
{
    /// <summary>
    /// This class is a wrapper around typescript parser.
    /// </summary>
    public partial class V8Parser : IDisposable
    {
        /// <summary>
        /// Gets a guide node which is used for displaying document outline and code folding.
        /// </summary>
        public System.Collections.Generic.IList<NodeData> GetStructureGuideNode(string fileName)
        {
            var sf = parser.getStructureGuideNode(fileName);
            // The script call can hand back either null or the engine's Undefined marker when
            // there is no guide data; both are treated as absent and give a null list rather than
            // an empty one.
            if (sf != null && !(sf is Undefined))
            {
                var result = new System.Collections.Generic.List<NodeData>();
                for (int i = 0; i < sf.length; i++)
                    result.Add(GetNodeData(sf[i], false));
                return result;
            }
            return null;
        }

        /// <summary>
        /// Gets a navigation tree which is used for displaying document members.
        /// </summary>
        public async Task<NavigationTree> GetNavigationTreeAsync(string fileName)
        {
            // This runs synchronously on the calling thread and contains no await, so the returned
            // task is already complete.
            var sf = parser.getNavigationTree(fileName);
            var result = GetNavigationTree(sf);
            return result;
        }

        /// <summary>
        /// Gets a navigation tree which is used for displaying document members.
        /// </summary>
        public NavigationTree GetNavigationTree(string fileName)
        {
            var sf = parser.getNavigationTree(fileName);
            var result = GetNavigationTree(sf);
            return result;
        }

        /// <summary>
        /// Returns all syntactic tree data starting from the root.
        /// </summary>
        public Node GetSyntaxTreeData(string fileName)
        {
            var root = parser.getSyntaxTreeData(fileName);
            Node result = MakeNodeFromData(root);
            // The root is detached explicitly so callers can walk up the Parent chain and stop at
            // null.
            result.Parent = null;
            return result;
        }

        /// <summary>
        /// Gets source text of the specified file.
        /// </summary>
        public string GetText(string fileName)
        {
            var sf = parser.getSourceFile(fileName);
            // The dynamic text property is cast to string, so a non-string value throws at
            // runtime.
            var result = (string)sf.text;
            return result;
        }
    }
}
