/*
 * Splits text into lines and joins lines back into text. Splitting treats \n, \r and \r\n as line
 * ends and yields no trailing empty line, so "a\nb\n" gives a and b. Joining ends every line, the
 * last one too, with the writer's newline.
 */
using System.Collections.Generic;
using System.IO;

namespace Veldevik.Common.TypeScript.Compiler
{
    public static class TextLinesService
    {
        /// <summary>
        /// Lazy: the reader opens on the first enumeration and is disposed when enumeration ends or
        /// is abandoned.
        /// </summary>
        public static IEnumerable<string> SplitIntoLines(string text)
        {
            using (var sr = new StringReader(text))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    yield return line;
                }
            }
        }

        /// <summary>
        /// The loop body returns on its first pass. For an empty string ReadLine gives null at
        /// once, so the method returns null.
        /// </summary>
        public static string GetFirstLine(string text)
        {
            using (var sr = new StringReader(text))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    return line;
                }
            }

            return null;
        }

        public static string CombineLines(IEnumerable<string> lines)
        {
            using (var sw = new StringWriter())
            {
                foreach(var line in lines)
                {
                    sw.WriteLine(line);
                }

                return sw.ToString();
            }
        }
    }
}
