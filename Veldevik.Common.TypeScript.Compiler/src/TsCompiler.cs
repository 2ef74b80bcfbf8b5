/*
 * Runs a TypeScript compiler inside a V8 script engine and gives it file access through a .NET
 * host object. CheckErrors and Compile each normalize the output directory and build a
 * FileSystemSite over it. They then have the script's veldevikTsParser create a compiler bound to
 * that site and turn the returned script array into Diagnostic objects. Paths the type-definitions
 * loader accepts are served by the loader; other files are read from disk and, during Compile
 * only, rewritten by the CLR inheritance and cast preprocessors. One engine serves every call
 * until Dispose frees it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Veldevik.Common.TypeScript.HostObjects;
using Veldevik.Common.TypeScript.Native;
using Veldevik.Common.TypeScript.Types;
using Microsoft.ClearScript.V8;

namespace Veldevik.Common.TypeScript.Compiler
{
    public class TsCompiler : IDisposable
    {
        private readonly ITypeDefinitionsLocator typeDefinitionsLocator;
        private readonly HostItemsConfiguration hostItemsConfiguration;
        /// <summary>
        /// Not readonly because Dispose passes it by ref to Utilities.Dispose.
        /// </summary>
        private V8ScriptEngine engine;

        public TsCompiler(ITypeDefinitionsLocator typeDefinitionsLocator, HostItemsConfiguration hostItemsConfiguration)
        {
            this.engine = ParserBundleLoader.Load();
            this.typeDefinitionsLocator = typeDefinitionsLocator;
            this.hostItemsConfiguration = hostItemsConfiguration;
        }

        public Diagnostic[] CheckErrors(string[] fileNames, string outputDirectoryPath)
        {
            FileSystemUtility.EnsureDirectoryExists(outputDirectoryPath);
            // This exact path is used both as the site's current directory and as the script's
            // output argument, so the two always agree.
            outputDirectoryPath = PathUtilities.GetExactPath(outputDirectoryPath);

            // No preprocessors are passed here, so files are checked as they are on disk. The site
            // is disposed when the call returns.
            using (var fileSystem = new FileSystemSite(outputDirectoryPath, null, new TypeDefinitionsLoader(this.typeDefinitionsLocator, this.hostItemsConfiguration)))
            {
                dynamic compiler = ((dynamic)this.engine.Script).veldevikTsParser.createCompiler(fileSystem);

                // Input names go through the same GetExactPath normalization as the output
                // directory.
                var result = compiler.checkErrors(fileNames.Select(PathUtilities.GetExactPath).ToArray(), outputDirectoryPath);

                // Each script array element is mapped through Diagnostic.FromJs. ToArray finishes
                // that mapping before the using block disposes the site.
                return ((IEnumerable<Diagnostic>)ParserProxyHelpers.JsArrayToEnumerable(result, new Func<dynamic, Diagnostic>(x => Diagnostic.FromJs(x)))).ToArray();
            }
        }

        public Diagnostic[] Compile(string fileName, string outputDirectoryPath)
        {
            FileSystemUtility.EnsureDirectoryExists(outputDirectoryPath);
            outputDirectoryPath = PathUtilities.GetExactPath(outputDirectoryPath);

            // This loader goes only to the two parsers; the site below gets its own separate
            // instance.
            var moduleResolver = new TypeDefinitionsLoader(this.typeDefinitionsLocator, this.hostItemsConfiguration);

            // Order matters: Preprocess feeds each preprocessor the previous one's output, so
            // inheritance rewriting runs before cast rewriting.
            ITsPreprocessor[] preprocessors = new ITsPreprocessor[]
                {
                    new RewriteClrClassInheritancePreprocessor(new TsClrInheritanceParser(moduleResolver)),
                    new RewriteClrHostCastPreprocessor(new TsClrCastParser(moduleResolver)),
                };

            using (var fileSystem = new FileSystemSite(outputDirectoryPath, preprocessors, new TypeDefinitionsLoader(this.typeDefinitionsLocator, this.hostItemsConfiguration)))
            {
                dynamic compiler = ((dynamic)this.engine.Script).veldevikTsParser.createCompiler(fileSystem);

                var result = compiler.compile(fileName, outputDirectoryPath);

                return ((IEnumerable<Diagnostic>)ParserProxyHelpers.JsArrayToEnumerable(result, new Func<dynamic, Diagnostic>(x => Diagnostic.FromJs(x)))).ToArray();
            }
        }

        public void Dispose()
        {
            Utilities.Dispose(ref this.engine);
        }

        public class FileSystemSite : IFileSystemSite, IDisposable
        {
            private readonly string currentDirectory;
            private readonly IReadOnlyList<ITsPreprocessor> preprocessors;
            private readonly TypeDefinitionsLoader moduleLoader;

            private bool disposedValue;

            public FileSystemSite(string currentDirectory, IReadOnlyList<ITsPreprocessor> preprocessors, TypeDefinitionsLoader moduleLoader)
            {
                this.currentDirectory = currentDirectory;
                this.preprocessors = preprocessors;
                this.moduleLoader = moduleLoader;
            }

            /// <summary>
            /// File.WriteAllText overwrites any existing file at the path the script supplies.
            /// </summary>
            public void writeFile(string fileName, string data)
            {
                File.WriteAllText(fileName, data);
            }

            public bool fileExists(string fileName)
            {
                // The loader is asked first, so a path it can load counts as existing even when no
                // such file is on disk.
                if (this.moduleLoader != null && this.moduleLoader.CanLoadModule(fileName))
                {
                    return true;
                }

                return File.Exists(fileName);
            }

            public string readAllTextFromFile(string fileName)
            {
                // Text served by the loader is returned without passing through the preprocessors.
                if (this.moduleLoader != null && this.moduleLoader.CanLoadModule(fileName))
                {
                    return this.moduleLoader.LoadModule(fileName);
                }

                var text = File.ReadAllText(fileName);
                text = this.Preprocess(fileName, text);
                return text;
            }

            public string getCurrentDirectory()
            {
                // Backslashes become forward slashes before the directory is handed to the script.
                return currentDirectory.Replace("\\", "/");
            }

            public string[] readDirectory(string path, string[] extensions, string[] exclude, string[] include, int? depth)
            {
                // Only calls with no extensions, exclude or depth are accepted. Include never
                // affects the result, which lists just the files directly in path.
                if (extensions != null || exclude != null || depth.HasValue)
                {
                    throw new NotImplementedException();
                }

                return Directory.GetFiles(path);
            }

            public void Dispose()
            {
                this.Dispose(disposing: true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Only preprocessors that implement IDisposable are disposed, and the loader is left
            /// alone. A second call does nothing because disposedValue is already set.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (!disposedValue)
                {
                    if (disposing)
                    {
                        if (this.preprocessors != null)
                        {
                            foreach (var item in this.preprocessors.OfType<IDisposable>())
                            {
                                item.Dispose();
                            }
                        }
                    }

                    this.disposedValue = true;
                }
            }

            /// <summary>
            /// Each preprocessor whose CanPreprocess accepts the file name rewrites the text left
            /// by the one before it. A null list returns the text unchanged.
            /// </summary>
            private string Preprocess(string fileName, string text)
            {
                if (this.preprocessors != null)
                {
                    foreach (var item in this.preprocessors)
                    {
                        if (item.CanPreprocess(fileName))
                        {
                            text = item.Preprocess(fileName, text);
                        }
                    }
                }

                return text;
            }
        }
    }
}
