/*
 * Forwards completion-detail and diagnostic requests to a script-hosted parser object and turns
 * its dynamic results into .NET types. Completion details come back as null when the script
 * returns undefined, while diagnostics come back as null when anything in the call throws.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Microsoft.ClearScript;
using Microsoft.ClearScript.V8;
using Veldevik.Common.TypeScript.Native;
using Veldevik.Common.TypeScript.Types;

namespace Veldevik.Common.TypeScript.Compiler
{
    public partial class V8Parser : IDisposable
    {
        public CompletionEntryDetails GetCompletionEntryDetails(string fileName, Point position, string name)
        {
            var sourceFile = parser.getSourceFile(fileName);

            // Y is passed as the second argument and X as the third, so each Point coordinate
            // reaches a fixed argument position.
            var completion = (dynamic)parser.getCompletionEntryDetails(fileName, position.Y, position.X, name);
            // An undefined script result means no details exist, and callers get null instead of a
            // details object.
            if (completion is Undefined)
                return null;

            return new CompletionEntryDetails(
                completion.name, // IntelliSense item's caption.
                new ScriptElementKind(completion.kind), // IntelliSense item's icon.
                completion.kindModifiers,
                ParserProxyHelpers.GetSymbolDisplayParts(completion.displayParts), // Item's detailed description/declaration.
                ParserProxyHelpers.GetSymbolDisplayParts(completion.documentation), // Html tag <summary>.
                ParserProxyHelpers.GetJsDocTags(completion.tags));
        }
        
        public IEnumerable<Diagnostic> GetDiagnostics(string fileName)
        {
            // Any exception from the script call or from the conversion yields null rather than an
            // empty sequence, so callers must check for null.
            try
            {
                dynamic program = parser.getDiagnostics(fileName);
                // Each script array element becomes a Diagnostic through Diagnostic.FromJs before
                // the whole sequence goes to ProcessTypeCheckErrors.
                return TsCompilationDiagnosticsService.ProcessTypeCheckErrors(ParserProxyHelpers.JsArrayToEnumerable(program, new Func<dynamic, Diagnostic>(x => Diagnostic.FromJs(x))));
            }
            catch { return null; }
        }
    }
}
