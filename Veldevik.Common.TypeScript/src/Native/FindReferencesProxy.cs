/*
 * Converts reference-lookup results from a dynamic script-side language service object, hosted
 * through ClearScript, into .NET types. Each public method calls one script method with the file
 * name and the point's Y then X, converts every element of the returned script array with a
 * private converter through ParserProxyHelpers.JsArrayToEnumerable, and copies the result into a
 * List. Any exception along that path yields an empty list instead. The private converters read
 * fields off dynamic script objects and turn the optional ones that are Undefined into null.
 */
using Veldevik.Common.TypeScript.Types;
using Microsoft.ClearScript;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Veldevik.Common.TypeScript.Native
{
    /// <summary>
    /// FindReferences proxy.
    /// </summary>
    public static class FindReferencesProxy
    {
        /// <summary>
        /// Gets the references.
        /// </summary>
        /// <param name="parser">The parser.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="position">The position.</param>
        /// <returns>An IEnumerable&lt;ReferenceEntry&gt;</returns>
        public static IEnumerable<ReferenceEntry> GetReferencesAtPosition(
            dynamic parser,
            string fileName,
            Point position)
        {
            try
            {
                // The script method takes Y before X, so Point.X and Point.Y arrive in swapped
                // order.
                var l = parser.getReferencesAtPosition(fileName, position.Y, position.X);
                // Copying into a List enumerates the converted sequence here, inside the try, so
                // an exception thrown while converting any element is caught below as well.
                return new List<ReferenceEntry>(ParserProxyHelpers.JsArrayToEnumerable(
                    l, new Func<dynamic, ReferenceEntry>(x => GetReferenceEntry(x))));
            }
            catch
            {
                // Every exception, including a parser without this method, gives an empty list, so
                // callers cannot tell a failure from a lookup with no results.
                return new List<ReferenceEntry>();
            }
        }

        /// <summary>
        /// Gets the document highlights.
        /// </summary>
        /// <param name="parser">The parser.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="position">The position.</param>
        /// <returns>An IEnumerable&lt;DocumentHighlights&gt;</returns>
        public static IEnumerable<DocumentHighlights> GetDocumentHighlights(
            dynamic parser,
            string fileName,
            Point position)
        {
            try
            {
                var l = parser.getDocumentHighlights(fileName, position.Y, position.X);
                return new List<DocumentHighlights>(ParserProxyHelpers.JsArrayToEnumerable(
                    l, new Func<dynamic, DocumentHighlights>(x => GetDocumentHighlights(x))));
            }
            catch
            {
                return new List<DocumentHighlights>();
            }
        }

        /// <summary>
        /// Find references.
        /// </summary>
        /// <param name="parser">The parser.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="position">The position</param>
        /// <returns>An IEnumerable&lt;ReferencedSymbol&gt;</returns>
        public static IEnumerable<ReferencedSymbol> FindReferences(
            dynamic parser,
            string fileName,
            Point position)
        {
            try
            {
                // Each result element carries a definition object and a nested references array,
                // converted separately below.
                var l = parser.findReferences(fileName, position.Y, position.X);

                Func<dynamic, ReferenceEntry> refFunc = y => GetReferenceEntry(y);

                // The nested references are handed over as returned by JsArrayToEnumerable,
                // without a List copy, unlike the outer array.
                Func<dynamic, ReferencedSymbol> func = x => new ReferencedSymbol(
                    GetReferencedSymbolDefinition(x.definition),
                    ParserProxyHelpers.JsArrayToEnumerable(x.references, refFunc));

                return new List<ReferencedSymbol>(ParserProxyHelpers.JsArrayToEnumerable(
                    l, func));
            }
            catch
            {
                return new List<ReferencedSymbol>();
            }
        }

        private static ReferenceEntry GetReferenceEntry(dynamic x)
        {
            var fileName = x.fileName;
            var textSpan = ParserProxyHelpers.GetTextSpan(x.textSpan);
            var isWriteAccess = x.isWriteAccess;
            // isInString may be missing on the script object; Undefined becomes a null bool?, and
            // any other value is cast to bool. isWriteAccess is passed through unchecked.
            var isInString = x.isInString is Undefined ? default(bool?) : (bool)x.isInString;
            return new ReferenceEntry(
                textSpan,
                fileName,
                isWriteAccess,
                isInString);
        }

        private static DocumentHighlights GetDocumentHighlights(dynamic x)
        {
            var fileName = x.fileName;
            // Converting the nested highlightSpans array is left to ParserProxyHelpers.
            var highlightSpans = ParserProxyHelpers.GetHighlightSpans(x.highlightSpans);
            return new DocumentHighlights(fileName, highlightSpans);
        }

        private static ReferencedSymbolDefinitionInfo GetReferencedSymbolDefinition(dynamic x)
        {
            var fileName = x.fileName;
            var textSpan = ParserProxyHelpers.GetTextSpan(x.textSpan);
            // A missing kind becomes null rather than a ScriptElementKind built from Undefined;
            // containerKind below follows the same rule.
            var kind = x.kind is Undefined ? null : new ScriptElementKind(x.kind);
            var name = x.name;
            var containerKind = x.containerKind is Undefined ? null : new ScriptElementKind(x.containerKind);
            var containerName = x.containerName;
            // name, containerName and fileName are passed through as dynamic values without an
            // Undefined check.
            var displayParts = ParserProxyHelpers.GetSymbolDisplayParts(x.displayParts);
            return new ReferencedSymbolDefinitionInfo(
                fileName,
                textSpan,
                kind,
                name,
                containerKind,
                containerName,
                displayParts);
        }
    }
}
