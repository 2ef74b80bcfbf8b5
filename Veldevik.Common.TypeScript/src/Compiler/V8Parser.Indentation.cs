/*
 * Wraps a script-side parser object to get hover details and indentation, turning any exception
 * into a null or zero result. GetQuickInfoAtPosition converts the dynamic result's parts into a
 * QuickInfo through ParserProxyHelpers, and both indentation overloads pass the point's Y as the
 * line and X as the column.
 */
using System;
using System.Drawing;
using Veldevik.Common.TypeScript.Native;
using Veldevik.Common.TypeScript.Types;
using Microsoft.ClearScript;
using Microsoft.ClearScript.V8;

namespace Veldevik.Common.TypeScript.Compiler
{
    public partial class V8Parser : IDisposable
    {
        public QuickInfo GetQuickInfoAtPosition(string fileName, int position)
        {
            try
            {
                dynamic quick = parser.getQuickInfoAtPosition(fileName, position);
                // An undefined script result means there is no information at this position.
                if (quick is Undefined) return null;
                // These parts are converted once and used for both the display name and the
                // display text.
                dynamic text = ParserProxyHelpers.GetSymbolDisplayParts(quick.displayParts);
                return new QuickInfo(
                    new ScriptElementKind(quick.kind),
                    quick.kindModifiers,
                    ParserProxyHelpers.GetDisplayName(text),
                    !(quick.qualifiedName is Undefined) ? quick.qualifiedName : string.Empty,
                    ParserProxyHelpers.GetTextSpan(quick.textSpan),
                    text,
                    ParserProxyHelpers.GetSymbolDisplayParts(quick.documentation),
                    ParserProxyHelpers.GetJsDocTags(quick.tags));
            }
            catch
            {
                // Callers get null both for a failed call and for a position with no information.
                return null;
            }
        }

        public int GetIndentationAtPosition(string fileName, Point position)
        {
            try
            {
                return (int)parser.getIndentationAtPosition(fileName, position.Y, position.X);
            }
            catch
            {
                // Zero is also what a failure returns, so callers cannot tell a failure from no
                // indentation.
                return 0;
            }
        }

        public int GetIndentationAtPosition(string fileName, Point position, FormatCodeOptions options)
        {
            try
            {
                // The options are passed as a fourth argument, after the line and column.
                return (int)parser.getIndentationAtPosition(fileName, position.Y, position.X, options);
            }
            catch
            {
                return 0;
            }
        }
    }
}
