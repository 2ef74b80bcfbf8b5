/*
 * Holds one node of a document's navigation tree: its text, kind, modifiers, spans and child
 * nodes, nesting recursively through ChildItems.
 */
using System.Collections.Generic;

namespace Veldevik.Common.TypeScript.Types
{
    public class NavigationTree
    {
        public NavigationTree(string text, ScriptElementKind kind, string kindModifiers, TextSpan[] spans, NavigationTree[] childItems)
        {
            Text = text;
            Kind = kind;
            KindModifiers = kindModifiers;
            // The arrays are stored as given rather than copied, so later changes to the caller's
            // array show through Spans and ChildItems, and a null array stays null.
            Spans = spans;
            ChildItems = childItems;
        }

        public string Text { get; }

        public ScriptElementKind Kind { get; }

        public string KindModifiers { get; }

        public IReadOnlyList<TextSpan> Spans { get; }

        /// <summary>Null when the tree was read without its children.</summary>
        public IReadOnlyList<NavigationTree> ChildItems { get; }
    }
}
