using System;
using System.Collections.Generic;
using System.Linq;
using Veldevik.Common.TypeScript.Helpers;

namespace Veldevik.Common.TypeScript.Types
{
    /// <summary>
    /// Hover information for a symbol, with its display parts, documentation and JsDoc tags.
    /// </summary>
    public class QuickInfo
    {
        public QuickInfo(ScriptElementKind kind, string kindModifiers,
            string displayName, string qualifiedName,
            TextSpan textSpan, IEnumerable<SymbolDisplayPart> displayParts,
            IEnumerable<SymbolDisplayPart> documentation,
            IEnumerable<JsDocTagInfo> tags)
        {
            Kind = kind;
            KindModifiers = kindModifiers;
            DisplayName = displayName;
            QualifiedName = qualifiedName;
            TextSpan = textSpan;
            // Each sequence is copied to an array when the object is built, so later changes to
            // the source sequences are not seen here. A null argument throws
            // ArgumentNullException.
            DisplayParts = displayParts.ToArray();
            Documentation = documentation.ToArray();
            Tags = tags.ToArray();
        }

        /// <summary>
        /// Gets a value of type <see cref="ScriptElementKind" /> that represents the kind of this object.
        /// </summary>
        public ScriptElementKind Kind { get; }

        /// <summary>
        /// Gets a <see cref="string" /> that contains modifiers associated with this object.
        /// </summary>
        public string KindModifiers { get; }

        /// <summary>
        /// Gets a <see cref="string" />  that represents the display name of this object.
        /// </summary>
        public string DisplayName { get; }

        public string QualifiedName { get; }

        /// <summary>
        /// Gets a <see cref="TextSpan" /> that spans the corresponding text in the source file.
        /// </summary>
        public TextSpan TextSpan { get; }

        /// <summary>
        /// Gets a collection of <see cref="SymbolDisplayPart" /> objects that represent the display parts of this object.
        /// </summary>
        public IReadOnlyCollection<SymbolDisplayPart> DisplayParts { get; }

        /// <summary>
        /// Gets a collection of <see cref="SymbolDisplayPart" /> objects that comprise documentation for this object.
        /// </summary>
        public IReadOnlyCollection<SymbolDisplayPart> Documentation { get; }

        /// <summary>
        /// Gets a collection of <see cref="JsDocTagInfo" /> objects that comprise JsDoc tags for this object.
        /// </summary>
        public IReadOnlyCollection<JsDocTagInfo> Tags { get; }

        /// <summary>
        /// Joins the text of the documentation parts with single spaces, for example parts "Gets"
        /// and "value" give "Gets value". Returns an empty string when there are no parts.
        /// </summary>
        public string GetDescription()
        {
            var result = String.Empty;
            if (Documentation != null)
            {
                foreach (var part in Documentation)
                    result = (String.IsNullOrEmpty(result))
                        ? part.Text.ToString() : result + " " + part.Text.ToString();
            }

            return result;
        }
    }
}
