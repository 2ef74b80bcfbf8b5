/*
 * Holds one completion candidate as values set once in the constructor: its name, kind, text to
 * insert, whether it is recommended, and the span that insertion replaces.
 */
namespace Veldevik.Common.TypeScript.Types
{
    public class CompletionEntry
    {
        public CompletionEntry(string name, string kind, string insertText,
            bool isRecommended, TextSpan replacementSpan)
        {
            Name = name;
            Kind = kind;
            InsertText = insertText;
            IsRecommended = isRecommended;
            ReplacementSpan = replacementSpan;
        }

        public string Name { get; }

        public string Kind { get; }

        public string InsertText { get; }

        public bool IsRecommended { get; }

        public TextSpan ReplacementSpan { get; }
    }
}
