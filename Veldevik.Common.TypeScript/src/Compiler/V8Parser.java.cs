using Veldevik.Common.TypeScript.Native;
using Veldevik.Common.TypeScript.Types;
using System;
using System.Collections.Generic;

#pragma warning disable 618, 1702, 1591

namespace Veldevik.Common.TypeScript.Compiler
{
    /// <summary>
    /// Provides methods for calling typescript parser and language service.
    /// </summary>
    public partial class V8Parser : IDisposable
    {
        /// <summary>
        /// Returns possible fixes for specified code location with specified error code.
        /// </summary>
        /// <param name="fileName">
        /// Full path of the file where error is reported.
        /// </param>
        /// <param name="start">Error start position.</param>
        /// <param name="end">Error end position.</param>
        /// <param name="errorCode">Error code.</param>
        /// <returns>Possible fixes.</returns>
        public IEnumerable<CodeFixAction> GetCodeFixesAtPosition(
            string fileName,
            System.Drawing.Point start,
            System.Drawing.Point end,
            int errorCode)
        {
            // default formatter code options are passed to getCodeFixesAtPosition
            object defaultOptions = parser.getDefaultFormatCodeOptions();

            try
            {
                // Points are passed as (Y, X) pairs, so Y is treated as the line and X as the
                // column for both the start and end positions.
                var fixes = parser.getCodeFixesAtPosition(
                    fileName, start.Y, start.X, end.Y, end.X, errorCode, defaultOptions);
                // Commands are not read from the script objects: each entry yields an empty
                // CodeActionCommand, so only their count is kept.
                Func<dynamic, CodeActionCommand> commandFunc = (x) =>
                    new CodeActionCommand();
                Func<dynamic, TextChange> textChangeFunc = (x) =>
                    new TextChange(ParserProxyHelpers.GetTextSpan(x.span), x.newText);
                Func<dynamic, FileTextChanges> changesFunc = (x) => new FileTextChanges(x.fileName,
                    ParserProxyHelpers.JsArrayToEnumerable(x.textChanges, textChangeFunc));
                Func<dynamic, CodeFixAction> result = (x) => new CodeFixAction(x.description,
                    ParserProxyHelpers.JsArrayToEnumerable(x.changes, changesFunc),
                    ParserProxyHelpers.JsArrayToEnumerable(x.commands, commandFunc),
                    x.fixId);
                // Each fix's changes and commands go through the same array helper, so a
                // CodeFixAction's lists are built from the script objects by the mapping functions
                // declared above.
                return ParserProxyHelpers.JsArrayToEnumerable(fixes, result);
            }
            catch
            {
                // Any failure in the script call or mapping gives null rather than an empty
                // sequence, so callers must check for null.
                return null;
            }
        }
    }
}
