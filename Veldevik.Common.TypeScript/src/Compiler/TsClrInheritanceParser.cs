using System;
using System.Collections.Generic;
using System.IO;

using System.Linq;



using Veldevik.Common.TypeScript.Native;

using Veldevik.Common.TypeScript.Types;

using Microsoft.ClearScript;

using Microsoft.ClearScript.V8;

namespace Veldevik.Common.TypeScript.Compiler
{
    /// <summary>
    /// Parses TypeScript code containing classes derived from CLR classes
    /// (via dynamic &quot;extends&quot; definition).
    /// </summary>
    public class TsClrInheritanceParser : IDisposable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TsClrInheritanceParser"/> class.
        /// </summary>
        /// <param name="typeDefinitionsLoader">An object that can be used to load type definitions
        /// inside of TypeScript code (currently &quot;veldevik.ts.ts&quot;).</param>
        public TsClrInheritanceParser(TypeDefinitionsLoader typeDefinitionsLoader)
        {
            // The site is built once and reused by every later parse call on this instance.
            fileSystemSite = new FileSystemSite(typeDefinitionsLoader);
            engine = ParserBundleLoader.Load();
        }

        /// <summary>
        /// Provides access to file system from within V8.
        /// </summary>
        public class FileSystemSite : Native.IFileSystemSite
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="FileSystemSite"/> class.
            /// </summary>
            /// <param name="moduleLoader">The module loader.</param>
            public FileSystemSite(TypeDefinitionsLoader moduleLoader) => this.moduleLoader = moduleLoader;

            /// <summary>
            /// Writes the file.
            /// </summary>
            /// <param name="fileName">Name of the file.</param>
            /// <param name="data">The data.</param>
            public void writeFile(string fileName, string data) => File.WriteAllText(fileName, data);

            /// <summary>
            /// Files the exists.
            /// </summary>
            /// <param name="fileName">Name of the file.</param>
            /// <returns></returns>
            public bool fileExists(string fileName)
            {
                // Names the loader can serve are reported as existing even when no such file is on
                // disk, so bundled type definitions resolve before the real file system is
                // consulted.
                if (moduleLoader.CanLoadModule(fileName))
                    return true;

                return File.Exists(fileName);
            }

            /// <summary>
            /// Reads the file.
            /// </summary>
            /// <param name="fileName">Name of the file.</param>
            /// <returns></returns>
            public string readAllTextFromFile(string fileName)
            {
                // Loader content takes precedence over a disk file with the same name; only names
                // the loader cannot serve fall through to the disk.
                if (moduleLoader.CanLoadModule(fileName))
                    return moduleLoader.LoadModule(fileName);

                return File.ReadAllText(fileName);
            }

            /// <summary>
            /// Gets the current directory.
            /// </summary>
            /// <returns></returns>
            public string getCurrentDirectory() => Environment.CurrentDirectory;

            /// <summary>
            /// Reads the directory.
            /// </summary>
            /// <param name="path">The path.</param>
            /// <param name="extensions">The extensions.</param>
            /// <param name="exclude">The exclude.</param>
            /// <param name="include">The include.</param>
            /// <param name="depth">The depth.</param>
            /// <returns></returns>
            public string[] readDirectory(string path, string[] extensions, string[] exclude, string[] include, int? depth)
            {
                // Only an unfiltered listing is supported: any extension, exclude or depth
                // argument throws, while include is accepted but not applied. The listing is the
                // top level of the path only.
                if (extensions != null || exclude != null || depth != null)
                    throw new NotImplementedException();

                return Directory.GetFiles(path);
            }

            readonly TypeDefinitionsLoader moduleLoader;
        }

        /// <summary>
        /// Retrieves source code spans dealing with CLR class inheritance
        /// as declared within TypeScript code.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <returns></returns>
        public TextSpan[] FindClrClassInheritanceCodeSpans(string fileName, string code)
        {
            // A fresh script-side parser is created on every call and replaces the previous one;
            // the site gives the script file access, so the type definitions served by the loader
            // are visible to it.
            parser = ((dynamic)engine.Script).veldevikTsParser.createClrInheritanceParser(fileSystemSite);

            dynamic resultJs = ((dynamic)parser).findClrClassInheritanceCodeSpans(fileName, code);

            // Each element of the script array is converted one by one into a TextSpan, and the
            // result is copied into an array so nothing stays tied to the live script object.
            var result = ((IEnumerable<TextSpan>)ParserProxyHelpers.JsArrayToEnumerable(typeof(TextSpan), resultJs, (Func<dynamic, TextSpan>)(x => ParserProxyHelpers.FromJs(typeof(TextSpan), x)))).ToArray();

            return result;
        }

        /// <summary>
        /// Retrieves source code spans dealing with CLR class inheritance
        /// as declared within TypeScript code.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <returns></returns>
        public LineAndCharacterSpan[] FindClrClassInheritanceCodeSpans1(string fileName, string code)
        {
            // Unlike the offset variant, no file system site is passed here, so the script-side
            // parser gets no host file access from this call.
            parser = ((dynamic)engine.Script).veldevikTsParser.createClrInheritanceParser();

            dynamic resultJs = ((dynamic)parser).findClrClassInheritanceCodeSpans(fileName, code);

            // Same conversion as the offset variant, but the elements become line and character
            // ranges.
            var result = ((IEnumerable<LineAndCharacterSpan>)ParserProxyHelpers.JsArrayToEnumerable(typeof(LineAndCharacterSpan), resultJs, (Func<dynamic, LineAndCharacterSpan>)(x => ParserProxyHelpers.FromJs(typeof(LineAndCharacterSpan), x)))).ToArray();

            return result;
        }

        /// <summary>
        /// Releases all resources used by the <see cref="TsClrInheritanceParser"/> class instance.
        /// </summary>
        public void Dispose()
        {
            // The script parser reference is dropped before the engine that owns it is disposed.
            parser = null;
            Utilities.Dispose(ref engine);
        }

        FileSystemSite fileSystemSite;
        V8ScriptEngine engine;
        object parser;
    }
}
