namespace Veldevik.Common.TypeScript.Types
{
    /// <summary>
    /// A span of a document: offset of its first character and its length.
    /// </summary>
    public class TextSpan
    {
        public TextSpan(int start, int length)
        {
            Start = start;
            Length = length;
        }

        public int Start { get; }

        public int Length { get; }

        public int End => Start + Length;

        public static TextSpan FromJs(dynamic o)
        {
            return new TextSpan((int)o.start, (int)o.length);
        }

        public override string ToString() => Start + ";" + Length;
    }

    /// <summary>
    /// An edit: the span to replace and its new text.
    /// </summary>
    public class TextChange
    {
        public TextChange(TextSpan span, string newText)
        {
            Span = span;
            NewText = newText;
        }

        public TextSpan Span { get; }

        public string NewText { get; }
    }

    public class TextChangeRange
    {
        public TextChangeRange(TextSpan span, int newLength)
        {
            Span = span;
            NewLength = newLength;
        }

        public TextSpan Span { get; }

        public int NewLength { get; }
    }

    /// <summary>
    /// Text to insert (a doc comment template) and where the caret goes in it.
    /// </summary>
    public class TextInsertion
    {
        public TextInsertion(string newText, int caretOffset)
        {
            NewText = newText;
            CaretOffset = caretOffset;
        }

        public string NewText { get; }

        public int CaretOffset { get; }
    }
}
