using Veldevik.Common.TypeScript.Native;
using Veldevik.Common.TypeScript.Types;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Veldevik.Common.TypeScript.Compiler
{
    /// <summary>
    /// V8 Javascript based TypeScript parser.
    /// </summary>
    public partial class V8Parser : IDisposable
    {
        /// <summary>
        /// Gets outlining regions for the specified source file.
        /// </summary>
        /// <param name="fileName">Source file path to evaluate</param>
        /// <returns>List of outlining spans</returns>
        public IEnumerable<OutliningSpan> GetOutliningSpans(string fileName)
        {
            var jsArray = parser.getOutliningSpans(fileName);

            return ParserProxyHelpers.JsArrayToEnumerable(jsArray, new Func<dynamic, OutliningSpan>(x =>
                new OutliningSpan(x.bannerText, ParserProxyHelpers.GetTextSpan(x.textSpan))));
        }

        /// <summary>
        /// Determines whether there is a valid completion for the brace at the given position in the file.
        /// </summary>
        /// <param name="fileName">File to evaluate</param>
        /// <param name="position">Position to evaluate</param>
        /// <param name="openBrace">Brace, bracket or paren that is being completed</param>
        /// <returns>True if a valid completion exists</returns>
        public bool IsValidBraceCompletionAtPosition(string fileName, Point position, char openBrace)
        {
            // Only the two quote characters get a code; any other character, including braces,
            // brackets and parens, is passed as 0.
            int keyCode = 0;
            switch (openBrace)
            {
                case '\'':
                    // 39 and 34 are the character codes of the single and double quote.
                    keyCode = 39;
                    break;
                case '"':
                    keyCode = 34;
                    break;
            }

            try
            {
                // Y goes to the engine before X.
                return parser.isValidBraceCompletionAtPosition(fileName,
                    position.Y, position.X, keyCode);
            }
            catch
            {
                // Any engine exception counts as "no completion", so typing never throws.
                return false;
            }
        }

        /// <summary>
        /// Gets the syntactic classifications for the specified source file.  
        /// This is not a language service method.  Language service provides this
        /// information.  However, it is useful to expose in parser as well.
        /// </summary>
        /// <param name="fileName">Source file path to parse</param>
        /// <returns>Classified type and span</returns>
        public IEnumerable<ClassifiedSpan> GetClassifications(string fileName)
        {
            var result = parser.getClassifications(fileName);
            // This method is an iterator, so the engine is not called until enumeration starts,
            // and errors from the engine surface to the caller during enumeration, not here.
            foreach (var item in result)
            {
                var classificationType = item.classificationType;
                var span = item.textSpan;

                yield return new ClassifiedSpan(new ClassifiedTypeName(classificationType),
                    new TextSpan(span.start,
                    span.length));
            }
        }

        /// <summary>
        /// Gets the syntactic classifications for the specified source file.  
        /// This is not a language service method.  Language service provides this
        /// information.  However, it is useful to expose in parser as well.
        /// </summary>
        /// <param name="fileName">Source file path to parse</param>
        /// <param name="pos">Position</param>
        /// <param name="length">Length</param>
        /// <returns>Classified type and span</returns>
        public IEnumerable<ClassifiedSpan> GetClassifications(string fileName, int pos, int length)
        {
            try
            {
                var result = parser.getPartialClassifications(fileName, pos, length);

                // The results are copied into a list inside the try, so failures while reading or
                // casting the dynamic items are caught too, not just failures of the engine call.
                var lst = new List<ClassifiedSpan>();

                foreach (var item in result)
                {
                    var span = item.textSpan;

                    lst.Add(new ClassifiedSpan(new ClassifiedTypeName((string)item.classificationType),
                        new TextSpan((int)span.start,
                        (int)span.length)));
                }

                return lst;
            }
            catch
            {
                // On failure the caller gets an empty list, which looks the same as a range with
                // no classifications.
                return new List<ClassifiedSpan>();
            }
        }
    }
}
