/*
 * Holds signature help: one item per signature with its prefix, separator and suffix parts,
 * documentation, tags and parameters, and for each parameter its name, documentation, display
 * parts and optional flag. Constructors copy every sequence into an array, so a null sequence
 * throws ArgumentNullException and the collections do not change afterwards.
 */
using System.Collections.Generic;
using System.Linq;

namespace Veldevik.Common.TypeScript.Types
{
    /// <summary>
    /// One signature (overload) offered while arguments are typed.
    /// </summary>
    public class SignatureHelpItem
    {
        public SignatureHelpItem(IEnumerable<SymbolDisplayPart> prefixDisplayParts, IEnumerable<SymbolDisplayPart> suffixDisplayParts,
            IEnumerable<SymbolDisplayPart> separatorDisplayParts, IEnumerable<SymbolDisplayPart> documentation,
            IEnumerable<SignatureHelpParameter> parameters, IEnumerable<JsDocTagInfo> tags, bool isVariadic)
        {
            PrefixDisplayParts = prefixDisplayParts.ToArray();
            SuffixDisplayParts = suffixDisplayParts.ToArray();
            SeparatorDisplayParts = separatorDisplayParts.ToArray();
            Documentation = documentation.ToArray();
            Parameters = parameters.ToArray();
            Tags = tags.ToArray();
            IsVariadic = isVariadic;
        }

        public IReadOnlyCollection<SymbolDisplayPart> PrefixDisplayParts { get; }

        public IReadOnlyCollection<SymbolDisplayPart> SuffixDisplayParts { get; }

        public IReadOnlyCollection<SymbolDisplayPart> SeparatorDisplayParts { get; }

        public IReadOnlyCollection<SymbolDisplayPart> Documentation { get; }

        /// <summary>
        /// Parameters alone is exposed as a list, so the parameter at position i can be read as
        /// Parameters[i], 0 being the first; the other collections allow enumeration only.
        /// </summary>
        public IReadOnlyList<SignatureHelpParameter> Parameters { get; }

        public IReadOnlyCollection<JsDocTagInfo> Tags { get; }

        public bool IsVariadic { get; }
    }

    public class SignatureHelpParameter
    {
        public SignatureHelpParameter(string name, IEnumerable<SymbolDisplayPart> documentation, IEnumerable<SymbolDisplayPart> displayParts, bool isOptional)
        {
            Name = name;
            Documentation = documentation.ToArray();
            DisplayParts = displayParts.ToArray();
            IsOptional = isOptional;
        }

        public string Name { get; }

        public IReadOnlyCollection<SymbolDisplayPart> Documentation { get; }

        public IReadOnlyCollection<SymbolDisplayPart> DisplayParts { get; }

        public bool IsOptional { get; }
    }
}
