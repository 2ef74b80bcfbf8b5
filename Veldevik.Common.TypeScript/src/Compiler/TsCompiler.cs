/*
 * Runs a TypeScript parser script inside a V8 engine to type-check or compile TypeScript files,
 * and returns the results as .NET diagnostics. Each call builds a FileSystemSite and hands it to
 * the script's compiler, which calls back into it to read, write and list files. The site answers
 * type-definition module requests from a TypeDefinitionsLoader first. Other reads go to the
 * injected file loader, or to the disk when there is none, and the loaded text then passes through
 * any preprocessors. CheckErrors uses no preprocessors, while Compile adds two that rewrite CLR
 * inheritance and host casts. The engine is created once in the constructor and shared by every
 * call until Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Veldevik.Common.TypeScript.Native;
using Microsoft.ClearScript.V8;

namespace Veldevik.Common.TypeScript.Compiler
{
    public class TsCompiler : IDisposable
    {
        private readonly ITypeDefinitionsLocator typeDefinitionsLocator;
        private readonly IScriptFileLoader fileLoader;
        private readonly Veldevik.Common.TypeScript.HostObjects.HostItemsConfiguration hostItemsConfiguration;
        private V8ScriptEngine engine;

        /// <summary>
        /// File-system callbacks passed to the parser script's createCompiler; its lower-case
        /// members are the names the script invokes.
        /// </summary>
        public class FileSystemSite : IFileSystemSite, IDisposable
        {
            private readonly string currentDirectory;
            private readonly IReadOnlyList<ITsPreprocessor> preprocessors;
            private readonly TypeDefinitionsLoader moduleLoader;
            private readonly IScriptFileLoader fileLoader;

            public FileSystemSite(
                string currentDirectory,
                IReadOnlyList<ITsPreprocessor> preprocessors,
                TypeDefinitionsLoader moduleLoader,
                IScriptFileLoader fileLoader)
            {
                this.currentDirectory = currentDirectory;
                this.preprocessors = preprocessors;
                this.moduleLoader = moduleLoader;
                this.fileLoader = fileLoader;
            }

            public void writeFile(string fileName, string data)
            {
                File.WriteAllText(fileName, data);
            }

            public bool fileExists(string fileName)
            {
                // Module names the loader recognises count as existing even when no such file is
                // on disk.
                if (moduleLoader != null && moduleLoader.CanLoadModule(fileName))
                    return true;

                return File.Exists(fileName);
            }

            public string readAllTextFromFile(string fileName)
            {
                // Module text is returned as loaded and never goes through the preprocessors.
                if (moduleLoader != null && moduleLoader.CanLoadModule(fileName))
                    return moduleLoader.LoadModule(fileName);

                string text = null;
                // When a file loader is injected, the disk is not consulted at all, so a null from
                // the loader ends in the exception below.
                if (fileLoader != null)
                    text = fileLoader.LoadFile(fileName);
                else
                if (File.Exists(fileName))
                    text = File.ReadAllText(fileName);

                if (text == null)
                    throw new InvalidOperationException("Path does not exist: " + fileName);

                // Preprocessing runs only on file text, never on module text.
                text = Preprocess(fileName, text);
                return text;
            }

            public string getCurrentDirectory()
            {
                // The script gets forward slashes, so a directory like C:\out becomes C:/out.
                return currentDirectory.Replace("\\", "/");
            }

            public string[] readDirectory(
                string path,
                string[] extensions,
                string[] exclude,
                string[] include,
                int? depth)
            {
                // Only path is used and include is ignored; Directory.GetFiles returns just the
                // files directly inside path, not those in subdirectories.
                if (extensions != null || exclude != null || depth != null)
                    throw new NotImplementedException();

                return Directory.GetFiles(path);
            }

            /// <summary>
            /// Preprocessors run in list order, and each one that accepts the file name receives
            /// the previous one's output; with a null list the text comes back unchanged.
            /// </summary>
            private string Preprocess(string fileName, string text)
            {
                if (preprocessors != null)
                {
                    foreach (var preprocessor in preprocessors)
                    {
                        if (preprocessor.CanPreprocess(fileName))
                            text = preprocessor.Preprocess(fileName, text);
                    }
                }

                return text;
            }

            private bool disposedValue = false;

            /// <summary>
            /// Disposes only those preprocessors that implement IDisposable; the module loader and
            /// file loader are not disposed here, and the flag makes repeated calls do nothing.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (!disposedValue)
                {
                    if (disposing)
                    {
                        if (preprocessors != null)
                        {
                            foreach (var item in preprocessors.OfType<IDisposable>())
                            {
                                item.Dispose();
                            }
                        }
                    }

                    disposedValue = true;
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        public TsCompiler(
            ITypeDefinitionsLocator typeDefinitionsLocator,
            Veldevik.Common.TypeScript.HostObjects.HostItemsConfiguration hostItemsConfiguration,
            IScriptFileLoader fileLoader)
        {
            // The engine with the parser bundle is loaded once here and reused by every
            // CheckErrors and Compile call.
            this.engine = ParserBundleLoader.Load();
            this.typeDefinitionsLocator = typeDefinitionsLocator;
            this.hostItemsConfiguration = hostItemsConfiguration;
            this.fileLoader = fileLoader;
        }

        public Types.Diagnostic[] CheckErrors(string[] fileNames, string outputDirectoryPath)
        {
            FileSystemUtility.EnsureDirectoryExists(outputDirectoryPath);
            // The normalised path becomes the site's current directory and is also passed to
            // checkErrors.
            outputDirectoryPath = PathUtilities.GetExactPath(outputDirectoryPath);

            using (var fileSystemSite = new FileSystemSite(
                currentDirectory: outputDirectoryPath,
                preprocessors: null,
                moduleLoader: new TypeDefinitionsLoader(typeDefinitionsLocator, hostItemsConfiguration),
                fileLoader: this.fileLoader))
            {
                // veldevikTsParser is the global object the loaded bundle exposes on the engine.
                dynamic parser = engine.Script.veldevikTsParser;
                var c = parser.createCompiler(fileSystemSite);
                // Each input name is replaced by its exact path when GetFilePath can resolve one,
                // and is otherwise passed unchanged.
                dynamic errors = c.checkErrors(
                    fileNames.Select(x => GetFilePath(x)).ToArray(),
                    outputDirectoryPath);

                // The script's JS array of diagnostics is converted item by item through
                // Diagnostic.FromJs into a .NET array.
                return ((IEnumerable<Types.Diagnostic>)ParserProxyHelpers.JsArrayToEnumerable(errors,
                    new Func<dynamic, Types.Diagnostic>(x => Types.Diagnostic.FromJs(x))))
                    .ToArray();
            }
        }

        public Types.Diagnostic[] Compile(string fileName, string outputDirectoryPath)
        {
            FileSystemUtility.EnsureDirectoryExists(outputDirectoryPath);
            // The two parsers below share this loader, while the site is given a separate
            // TypeDefinitionsLoader instance.
            var typeDefinitionsLoader = new TypeDefinitionsLoader(typeDefinitionsLocator, hostItemsConfiguration);

            var preprocessors = new ITsPreprocessor[] {
                new RewriteClrClassInheritancePreprocessor(new TsClrInheritanceParser(typeDefinitionsLoader)),
                new RewriteClrHostCastPreprocessor(new TsClrCastParser(typeDefinitionsLoader))
            };

            using (var fileSystemSite = new FileSystemSite(
                currentDirectory: outputDirectoryPath,
                preprocessors: preprocessors,
                moduleLoader: new TypeDefinitionsLoader(typeDefinitionsLocator, hostItemsConfiguration),
                fileLoader: this.fileLoader))
            {
                dynamic parser = engine.Script.veldevikTsParser;
                var compiler = parser.createCompiler(fileSystemSite);
                // Unlike CheckErrors, the file name and output path are passed as given, without
                // exact-path resolution.
                var errors = compiler.compile(fileName, outputDirectoryPath);

                return ((IEnumerable<Types.Diagnostic>)ParserProxyHelpers.JsArrayToEnumerable(errors,
                    new Func<dynamic, Types.Diagnostic>(x => Types.Diagnostic.FromJs(x))))
                    .ToArray();
            }
        }

        public void Dispose()
        {
            Utilities.Dispose(ref engine);
        }

        /// <summary>
        /// Falls back to the name as given when TryGetExactPath fails, so the script still receives
        /// something to look up.
        /// </summary>
        private string GetFilePath(string fileName)
        {
            if (PathUtilities.TryGetExactPath(fileName, out var filePath))
                return filePath;
            return fileName;
        }
    }
}
