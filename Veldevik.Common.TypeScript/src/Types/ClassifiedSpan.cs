/*
 * Pairs a classification name with the text span it covers; both are set once in the constructor
 * and exposed through read-only properties.
 */
using Veldevik.Common.TypeScript.Helpers;

namespace Veldevik.Common.TypeScript.Types
{
    public class ClassifiedSpan
    {
        public ClassifiedSpan(
            ClassifiedTypeName classificationType,
            TextSpan span)
        {
            ClassificationType = classificationType;
            Span = span;
        }

        public ClassifiedTypeName ClassificationType { get; }

        public TextSpan Span { get; }
    }
}
