/*
 * Forwards breakpoint and refactor queries for a file to the script-side `parser` object through
 * ClearScript's dynamic binding and turns the returned script values into .NET result types. Both
 * methods return null when the call throws, so callers must handle null as well as empty results.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Veldevik.Common.TypeScript.Native;
using Veldevik.Common.TypeScript.Types;
using Microsoft.ClearScript;

namespace Veldevik.Common.TypeScript.Compiler
{
    public partial class V8Parser : IDisposable
    {
        public TextSpan GetBreakpointStatementAtPosition(string fileName, Point pos)
        {
            try
            {
                // The point's Y is passed before its X; an Undefined result means no statement was
                // found and becomes null.
                dynamic result = parser.getBreakpointStatementAtPosition(fileName, pos.Y, pos.X);
                if (result is Undefined)
                    return null;
                return new TextSpan(result.start, result.length);
            }
            catch
            {
                // Any exception from the script call or conversion is swallowed here.
                return null;
            }
        }

        public IEnumerable<ApplicableRefactorInfo> GetApplicableRefactors(
            string fileName, Point startPos, Point endPos)
        {
            try
            {
                dynamic result = parser.getApplicableRefactors(fileName, 
                    startPos.Y, startPos.X, endPos.Y, endPos.X);

                Func<dynamic, RefactorActionInfo> actionsFunc = x =>
                    new RefactorActionInfo(
                        x.name,
                        x.description);

                Func<dynamic, ApplicableRefactorInfo> func = x =>
                    new ApplicableRefactorInfo(
                        x.name,
                        x.description,
                        (x.inlineable != null && !(x.inlineable is Undefined)) ?
                            x.inlineable : false,
                        ParserProxyHelpers.JsArrayToEnumerable(
                            x.actions, actionsFunc));

                // Each refactor's `actions` array goes through `actionsFunc` inside `func`.
                return ParserProxyHelpers.JsArrayToEnumerable(result, func);
            }
            catch 
            {
                // Failures return null, not an empty sequence.
                return null;
            }
        }
    }
}
