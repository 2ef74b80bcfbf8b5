using Veldevik.Common.TypeScript.Native;
using Veldevik.Common.TypeScript.Types;
using System;
using System.Drawing;

namespace Veldevik.Common.TypeScript.Compiler
{
    /// <summary>
    /// A class for manupulating TypeScript.
    /// </summary>
    public partial class V8Parser : IDisposable
    {
        /// <summary>
        /// Provides info about what object are at the specific position in the TS file.
        /// </summary>
        /// <param name="fileName">The name of the file in which the information is looked up.</param>
        /// <param name="position">The position property within .TS file that you are trying to find an object at.</param>
        /// <returns>QuickInfo object.</returns>
        public QuickInfo GetQuickInfoAtPosition(string fileName, Point position)
        {
            // Every failure in the lookup or the result mapping, including missing or malformed
            // members on the script result, returns null rather than throwing, so callers see the
            // same result as when no symbol is found.
            try
            {
                // The script call takes the line (Y) before the column (X), which is the reverse
                // of the Point's field order.
                dynamic result = parser.getQuickInfoAtPositionWithName(fileName, position.Y, position.X);
                // Undefined from the script engine means no symbol at this position.
                if (result is Microsoft.ClearScript.Undefined) return null;
                var displayParts = ParserProxyHelpers.GetSymbolDisplayParts(result.displayParts);
                var kind = new ScriptElementKind(result.kind);
                var kindModifiers = result.kindModifiers;
                var name = ParserProxyHelpers.GetDisplayName(displayParts);
                // A missing qualified name becomes an empty string, so QuickInfo never receives
                // Undefined here.
                var qualifiedName = result.qualifiedName is Microsoft.ClearScript.Undefined ?
                    string.Empty : result.qualifiedName;
                var textSpan = ParserProxyHelpers.GetTextSpan(result.textSpan);
                // The tooltip reuses the same display parts that the name was built from.
                var tooltipText = displayParts;
                var documentation = ParserProxyHelpers.GetSymbolDisplayParts(result.documentation);
                var tags = ParserProxyHelpers.GetJsDocTags(result.tags);
                return new QuickInfo(kind, kindModifiers, name, qualifiedName, textSpan, tooltipText, documentation, tags);
            }
            catch
            {
                return null;
            }
        }
    }
}
