using System;
using System.Drawing;
using Veldevik.Common.TypeScript.Native;
using Veldevik.Common.TypeScript.Types;
using Microsoft.ClearScript;
using Microsoft.ClearScript.V8;

#nullable enable

namespace Veldevik.Common.TypeScript.Compiler
{
    public partial class V8Parser : IDisposable
    {
        /// <summary>
        /// Gets the edits that should be made to apply a refactoring.
        /// </summary>
        /// <param name="fileName">Name of the file for which the edits should be produced.</param>
        /// <param name="startPos">Start position of the text to refactor.</param>
        /// <param name="endPos">End position of the text to refactor.</param>
        /// <param name="refactorName">Name of the refactoring to apply.</param>
        /// <param name="actionName">Name of the refactoring action to apply.</param>
        public RefactorEditInfo? GetEditsForRefactor(
            string fileName,
            Point startPos,
            Point endPos,
            string refactorName,
            string actionName)
        {
            try
            {
                var x = this.parser.getDefaultFormatCodeOptions();

                // Each Point is passed Y before X, so the script receives Y as the first value of
                // each coordinate pair.
                dynamic res = this.parser.getEditsForRefactor(fileName, x, startPos.Y, startPos.X,
                    endPos.Y, endPos.X, refactorName, actionName);
                // ClearScript reports a script-side undefined as an Undefined object rather than
                // C# null, so both checks are needed to treat "no refactoring applies" as null.
                if (res == null || res is Microsoft.ClearScript.Undefined)
                {
                    return null;
                }

                Func<dynamic, CodeActionCommand> commandFunc = x => new();

                Func<dynamic, TextChange> textChangeFunc = x =>
                    new TextChange(ParserProxyHelpers.GetTextSpan(x.span), x.newText);

                // Conversion nests outward: each file's text changes are mapped first, then the
                // file list, then the overall result.
                Func<dynamic, FileTextChanges> changesFunc = x => new FileTextChanges(
                    x.fileName,
                    ParserProxyHelpers.JsArrayToEnumerable(x.textChanges, textChangeFunc));

                Func<dynamic, RefactorEditInfo> func = x => new RefactorEditInfo(
                    ParserProxyHelpers.JsArrayToEnumerable(x.edits, changesFunc),
                    x.renameFilename,
                    x.renameLocation,
                    ParserProxyHelpers.JsArrayToEnumerable(x.commands, commandFunc));

                return func(res);
            }
            catch
            {
                // Any failure in the script call or in conversion returns null, indistinguishable
                // from having no edits.
                return null;
            }
        }
    }
}
