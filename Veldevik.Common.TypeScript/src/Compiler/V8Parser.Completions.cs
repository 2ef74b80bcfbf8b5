/*
 * Asks the script-side parser for completions at a point in a file and turns each returned entry
 * into a CompletionEntry, mapping absent optional fields to null or false.
 */
using System;
using System.Collections.Generic;
using Veldevik.Common.TypeScript.Native;
using Veldevik.Common.TypeScript.Types;
using ClearScript = Microsoft.ClearScript;
using Ar = System.Drawing;

namespace Veldevik.Common.TypeScript.Compiler
{
    public partial class V8Parser : IDisposable
    {
        public IEnumerable<CompletionEntry> GetCompletionsAtPosition(string fileName, Ar.Point position)
        {
            try
            {
                // Y is passed before X, as line then column.
                var li = parser.getCompletionsAtPosition(fileName, position.Y, position.X);
                // An undefined result yields null, unlike a failure, which yields an empty list.
                if (li is ClearScript.Undefined)
                    return null;

                // Undefined insertText and replacementSpan become null, and an undefined
                // isRecommended becomes false.
                return ParserProxyHelpers.JsArrayToEnumerable(li.entries,
                    new Func<dynamic, CompletionEntry>(x =>
                        new CompletionEntry(
                            x.name,
                            x.kind,
                            x.insertText is ClearScript.Undefined ? null : x.insertText,
                            x.isRecommended is ClearScript.Undefined ? false : x.isRecommended,
                            x.replacementSpan is ClearScript.Undefined ? null : ParserProxyHelpers.GetTextSpan(x.replacementSpan))));
            }
            catch
            {
            }

            // Reached only when the call throws, since the exception is swallowed.
            return new List<CompletionEntry>();
        }
    }
}
