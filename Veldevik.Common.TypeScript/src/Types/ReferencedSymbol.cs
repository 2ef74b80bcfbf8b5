/*
 * Pairs a definition with the references found for it.
 */
using System.Collections.Generic;
using System.Linq;

namespace Veldevik.Common.TypeScript.Types
{
    public class ReferencedSymbol
    {
        public ReferencedSymbol(
            ReferencedSymbolDefinitionInfo definition,
            IEnumerable<ReferenceEntry> references)
        {
            Definition = definition;
            // ToArray enumerates the sequence once into a new array, so later changes to the
            // caller's collection do not show through References; a null sequence throws here.
            References = references.ToArray();
        }

        public ReferencedSymbolDefinitionInfo Definition { get; }

        public IReadOnlyCollection<ReferenceEntry> References { get; }
    }
}
