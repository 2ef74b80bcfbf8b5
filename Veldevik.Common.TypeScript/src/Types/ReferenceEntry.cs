/*
 * Holds the results of reference searches and highlighting: each reference's span, file and access
 * flags, the spans to highlight in one file, and a referenced symbol's definition together with
 * its display parts. The highlight spans and display parts are copied into arrays, so a null
 * sequence throws there, while ReferenceEntry stores its values as given.
 */
using System.Collections.Generic;
using System.Linq;

namespace Veldevik.Common.TypeScript.Types
{
    /// <summary>
    /// One place a symbol is referenced.
    /// </summary>
    public class ReferenceEntry
    {
        public ReferenceEntry(TextSpan textSpan, string fileName, bool isWriteAccess, bool? isInString)
        {
            TextSpan = textSpan;
            FileName = fileName;
            IsWriteAccess = isWriteAccess;
            IsInString = isInString;
        }

        public TextSpan TextSpan { get; }

        public string FileName { get; }

        public bool IsWriteAccess { get; }

        /// <summary>
        /// Null means the script gave no value, which is distinct from false.
        /// </summary>
        public bool? IsInString { get; }
    }

    /// <summary>
    /// The spans of one file to highlight for the symbol at a position.
    /// </summary>
    public class DocumentHighlights
    {
        public DocumentHighlights(string fileName, IEnumerable<TextSpan> highlightSpans)
        {
            FileName = fileName;
            HighlightSpans = highlightSpans.ToArray();
        }

        public string FileName { get; }

        public IReadOnlyCollection<TextSpan> HighlightSpans { get; }
    }

    public class ReferencedSymbolDefinitionInfo : DefinitionInfo
    {
        /// <summary>
        /// Everything except the display parts goes to the DefinitionInfo base constructor; the
        /// parts are copied after it returns.
        /// </summary>
        public ReferencedSymbolDefinitionInfo(string fileName, TextSpan textSpan, ScriptElementKind kind, string name,
            ScriptElementKind containerKind, string containerName, IEnumerable<SymbolDisplayPart> displayParts)
            : base(fileName, textSpan, kind, name, containerKind, containerName)
        {
            DisplayParts = displayParts.ToArray();
        }

        public IReadOnlyCollection<SymbolDisplayPart> DisplayParts { get; }
    }
}
