using System.Collections.Generic;

namespace Veldevik.Common.TypeScript.Types
{
    /// <summary>
    /// A syntax node as read out of the engine: name, span, kind, text and (when read recursively) children.
    /// </summary>
    public class NodeData
    {
        public NodeData(string name, int start, int end, SyntaxKind kind, string text, NodeData[] children)
        {
            Name = name;
            Start = start;
            End = end;
            Kind = kind;
            Text = text;
            Children = children;
        }

        public string Name { get; }

        public int Start { get; }

        public int End { get; }

        public SyntaxKind Kind { get; }

        public string Text { get; }

        /// <summary>Null when the node was read without its children.</summary>
        public IReadOnlyList<NodeData> Children { get; }
    }

    public class NavigationBarItem
    {
        public NavigationBarItem(string text, ScriptElementKind kind, string kindModifiers, TextSpan[] spans,
            NavigationBarItem[] childItems, int indent, bool bolded, bool grayed)
        {
            Text = text;
            Kind = kind;
            KindModifiers = kindModifiers;
            Spans = spans;
            ChildItems = childItems;
            Indent = indent;
            Bolded = bolded;
            Grayed = grayed;
        }

        public string Text { get; }

        public ScriptElementKind Kind { get; }

        public string KindModifiers { get; }

        public IReadOnlyList<TextSpan> Spans { get; }

        public IReadOnlyList<NavigationBarItem> ChildItems { get; }

        public int Indent { get; }

        public bool Bolded { get; }

        public bool Grayed { get; }
    }

    /// <summary>
    /// A region that can be collapsed (Span) and the text shown when it is (DisplayName, the compiler's banner text).
    /// </summary>
    public class OutliningSpan
    {
        public OutliningSpan(string bannerText, TextSpan textSpan)
        {
            DisplayName = bannerText;
            Span = textSpan;
        }

        public string DisplayName { get; }

        public TextSpan Span { get; }
    }
}
