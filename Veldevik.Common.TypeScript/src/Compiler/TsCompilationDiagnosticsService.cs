using System.Collections.Generic;
using System.Linq;
using Veldevik.Common.TypeScript.Types;

namespace Veldevik.Common.TypeScript.Compiler
{
    public static class TsCompilationDiagnosticsService
    {
        /// <summary>
        /// Reads the compiler's type-check diagnostics out of the script engine at once (so the caller's error handling
        /// covers the reading), in the order the compiler gave them.
        /// </summary>
        public static IEnumerable<Diagnostic> ProcessTypeCheckErrors(IEnumerable<Diagnostic> diagnostics)
        {
            return diagnostics.ToArray();
        }
    }
}
