/*
 * Recursively turns a dynamic tree of script-side node objects into Node objects, converting
 * children depth-first before their parent and then pointing each child's Parent back at it.
 */
using System;
using Microsoft.ClearScript;
using System.Collections.Generic;
using Veldevik.Common.TypeScript.Types;

namespace Veldevik.Common.TypeScript.Compiler
{
    public partial class V8Parser : IDisposable
    {
        static Node MakeNodeFromData(dynamic data)
        {
            var cc = new List<Node>();
            // Recursion depth equals the tree's depth, since each child is fully built before its
            // parent.
            foreach (var c in data.children)
            {
                cc.Add(MakeNodeFromData(c));
            }

            Node.NodeName name = null;
            dynamic nameobj = data.name;
            // A missing name can come back as null or as the script engine's Undefined, and either
            // one leaves name null.
            if (nameobj != null && !(nameobj is Undefined))
            {
                name = new Node.NodeName(nameobj);
            }

            var node = new Node(
                data.text,
                data.start,
                data.end,
                (SyntaxKind)data.kind,
                cc,
                name);
            // Parent can only be set here because the parent Node does not exist until its
            // children are built.
            foreach (var c in cc)
            {
                c.Parent = node;
            }

            return node;
        }
    }
}
