/*
 * Wraps a TypeScript syntax node that lives in a ClearScript engine, or a node built from given
 * values, and exposes its text, span, kind, parent, children, name and decorators as .NET
 * properties. Each property reads from the script object on first access and caches the result in
 * a backing field, so later reads do not call into the engine again. Parent, child and decorator
 * wrappers are created only when first requested, and the source file is fetched from the node
 * itself when none was supplied. Equality is based on kind, text, span and child count, not on the
 * parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.ClearScript;
using Veldevik.Common.TypeScript.Native;

namespace Veldevik.Common.TypeScript.Types
{
    /// <summary>
    /// TypeScript Node structure.
    /// </summary>
    public class Node
    {
        private object jsSourceFile;
        private string text;
        /// <summary>
        /// Null in these nullable fields means the value has not been read from the script node
        /// yet.
        /// </summary>
        private int? start;
        private int? end;
        private SyntaxKind? kind;
        /// <summary>
        /// A null parent is a valid result for a root node, so this flag records that the lookup
        /// already ran and stops it from repeating.
        /// </summary>
        private bool parentEvaluated;
        private Node parent;
        private IReadOnlyCollection<Node> children;
        /// <summary>
        /// Same purpose as parentEvaluated, because a node may have no name.
        /// </summary>
        private bool nameEvaluated;
        private NodeName name;
        private IReadOnlyList<Node> decorators;

        /// <summary>
        /// Initializes a new instance of the <see cref="Node"/> class.
        /// </summary>
        public Node(object jsNode, object jsSourceFile, Node parent)
        {
            this.JsNode = jsNode;
            this.jsSourceFile = jsSourceFile;
            this.parent = parent;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Node"/> class.
        /// </summary>
        public Node(string text, int start, int end, SyntaxKind kind, IEnumerable<Node> children, NodeName name)
        {
            this.text = text;
            this.start = start;
            this.end = end;
            this.kind = kind;
            // Null is kept as null, which leaves Children to be loaded on its first read;
            // otherwise the sequence is copied into an array once.
            this.children = children is null ? null : children.ToArray();
            this.name = name;
            // The supplied name counts as final even when it is null, so Name never reads the
            // script node for this instance.
            nameEvaluated = true;
        }

        /// <summary>
        /// Node's text.
        /// </summary>
        public string Text
        {
            get
            {
                if (text is null)
                {
                    text = JsNode.getText(JsSourceFile);
                }

                return text;
            }
        }

        /// <summary>
        /// Node's start position.
        /// </summary>
        public int Start
        {
            get
            {
                if (start is null)
                {
                    // getStart skips leading trivia, so Start can be greater than the node's raw
                    // position, while End comes from getEnd.
                    start = JsNode.getStart(JsSourceFile, /*includeJsDocComment */ null);
                }

                return start.Value;
            }
        }

        /// <summary>
        /// Node's end position.
        /// </summary>
        public int End
        {
            get
            {
                if (end is null)
                {
                    end = JsNode.getEnd();
                }

                return end.Value;
            }
        }

        /// <summary>
        /// Node's kind.
        /// </summary>
        public SyntaxKind Kind
        {
            get
            {
                if (kind is null)
                {
                    // The script number is converted to int before the enum cast, which assumes
                    // SyntaxKind uses the same numeric values as TypeScript.
                    kind = (SyntaxKind)(int)JsNode.kind;
                }

                return kind.Value;
            }
        }

        /// <summary>
        /// Node's parent.
        /// </summary>
        public Node Parent
        {
            get
            {
                // A parent given to the constructor or the setter takes priority over the script
                // lookup.
                if (parent is not null)
                {
                    return parent;
                }

                if (!parentEvaluated)
                {
                    var jsParent = JsNode.parent;

                    // A root source file has an undefined parent, which ClearScript reports as
                    // Undefined, so parent stays null.
                    if (jsParent is not Undefined)
                    {
                        parent = new Node(jsParent, JsSourceFile, /*parent */ null);
                    }

                    parentEvaluated = true;
                }

                return parent;
            }

            set
            {
                parent = value;
                // Marking the parent as evaluated means that assigning null also blocks any later
                // lookup.
                parentEvaluated = true;
            }
        }

        /// <summary>
        /// Node's children.
        /// </summary>
        public IReadOnlyCollection<Node> Children
        {
            get
            {
                // Each child receives this instance as its parent and shares the same source file,
                // so walking up from a child returns this object.
                return children ??= ((IEnumerable<Node>)ParserProxyHelpers.JsArrayToEnumerable(JsNode.getChildren(JsSourceFile), new Func<dynamic, Node>(x => new Node(x, JsSourceFile, this)))).ToArray();
            }
        }

        /// <summary>
        /// Node's name.
        /// </summary>
        public NodeName Name
        {
            get
            {
                if (!nameEvaluated)
                {
                    var jsName = JsNode.name;

                    if (jsName is not Undefined)
                    {
                        // Only escapedText is kept; a node without a name property leaves name
                        // null.
                        name = new NodeName(jsName.escapedText);
                    }

                    nameEvaluated = true;
                }

                return name;
            }
        }

        /// <summary>
        /// Node's decorators.
        /// </summary>
        public IReadOnlyList<Node> Decorators
        {
            get
            {
                // Decorators get no source file and no parent, so each one resolves both from its
                // own script node when first needed.
                return decorators ??= ((IEnumerable<Node>)ParserProxyHelpers.JsArrayToEnumerable(JsNode.decorators, new Func<dynamic, Node>(x => new Node(x, null, /*parent */ null)))).ToArray();
            }
        }

        internal dynamic JsNode { get; }

        private dynamic JsSourceFile => jsSourceFile ??= JsNode.getSourceFile();

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            // Comparing Children.Count loads the children of both nodes if they have not been
            // loaded yet.
            if (obj is Node node)
            {
                // Don't compare parent to avoid infinite recursion.
                // Assuming that only identical source files are compared, and in that context start + end + kind is sufficient.
                return node.Kind == Kind && node.Text == Text && node.Start == Start && node.End == End && node.Children.Count == Children.Count;
            }

            // For any object that is not a Node, the base reference comparison is used.
            return base.Equals(obj);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // The child count is left out of the hash, which stays consistent because equal nodes
            // already match on text, kind and span.
            return HashCodeHelper.CombineHashCodesForObjects(Text, Kind, Start, End);
        }

        /// <summary>
        /// TypeScript node name structure.
        /// </summary>
        public class NodeName
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="NodeName"/> class.
            /// </summary>
            public NodeName(string escapedText)
            {
                EscapedText = escapedText;
            }

            /// <summary>
            /// TypeScript escaped text.
            /// </summary>
            public string EscapedText { get; }
        }
    }
}
