/*
 * Holds the full details of one completion entry as the compiler reports them: name, kind,
 * modifiers string, and its display, documentation and tag parts. The constructor snapshots each
 * sequence into an array, so a null sequence throws and the collections stay fixed after
 * construction.
 */
using System.Collections.Generic;
using System.Linq;

namespace Veldevik.Common.TypeScript.Types
{
    public class CompletionEntryDetails
    {
        public CompletionEntryDetails(string name, ScriptElementKind kind, string kindModifiers,
            IEnumerable<SymbolDisplayPart> displayParts, IEnumerable<SymbolDisplayPart> documentation,
            IEnumerable<JsDocTagInfo> tags)
        {
            Name = name;
            Kind = kind;
            KindModifiers = kindModifiers;
            DisplayParts = displayParts.ToArray();
            Documentation = documentation.ToArray();
            Tags = tags.ToArray();
        }

        public string Name { get; }

        public ScriptElementKind Kind { get; }

        public string KindModifiers { get; }

        public IReadOnlyCollection<SymbolDisplayPart> DisplayParts { get; }

        public IReadOnlyCollection<SymbolDisplayPart> Documentation { get; }

        public IReadOnlyCollection<JsDocTagInfo> Tags { get; }
    }
}
