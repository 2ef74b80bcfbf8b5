/*
 * Converts a script-engine AST node into a NodeData tree, copying name, span, kind and text, and
 * optionally converting children depth-first.
 */
using Microsoft.ClearScript;
using Veldevik.Common.TypeScript.Types;
using System;
using System.Collections.Generic;

namespace Veldevik.Common.TypeScript.Compiler
{
    /// <summary>
    /// Provides methods to deal with TypeScript AST.
    /// </summary>
    public partial class V8Parser : IDisposable
    {
        static NodeData GetNodeData(dynamic node, bool recursive = true)
        {
            List<NodeData> children = null;
            if (recursive)
            {
                dynamic nodeChildren = node.children;
                // A missing or Undefined children property leaves children null, so NodeData
                // receives null rather than an empty array.
                children = nodeChildren == null || nodeChildren is Undefined ? null : new List<NodeData>();
                if (children != null)
                {
                    foreach (dynamic c in nodeChildren)
                        children.Add(GetNodeData(c, recursive));
                }
            }

            // An Undefined name becomes an empty string, and kind is cast directly to SyntaxKind.
            return new NodeData(
                !(node.name is Undefined) ? node.name : string.Empty,
                node.start, node.end,
                (SyntaxKind)node.kind, node.text, children?.ToArray());
        }
    }
}
