/*
 * Wraps a V8 engine running the parser bundle, together with a script-side symbol loader for one
 * file, and exposes its syntax tree, diagnostics and symbol lookups as .NET types. The constructor
 * loads the engine first, then builds a TypeDefinitionsLoader and a FileSystemSite, which the
 * script uses for every file access. In that site the compiled file's own name maps to the
 * in-memory code, then to loadable modules, then to disk. Queries go through the dynamic loader
 * field, so they only work until Dispose clears it and disposes the engine.
 */
using System;
using System.Collections.Generic;
using Veldevik.Common.TypeScript.HostObjects;
using Veldevik.Common.TypeScript.Native;
using Veldevik.Common.TypeScript.Properties;
using Veldevik.Common.TypeScript.Types;
using Microsoft.ClearScript;
using Microsoft.ClearScript.V8;

namespace Veldevik.Common.TypeScript.Compiler
{
    public class SymbolLoader : IDisposable
    {
        private readonly ITypeDefinitionsLocator typeDefinitionsLocator;

        /// <summary>
        /// Invoked each time a loader is created; when null, the TypeDefinitionsLoader receives a
        /// null configuration.
        /// </summary>
        private readonly Func<HostItemsConfiguration> hostItemsConfigurationProvider;

        private FileSystemSite site;

        private V8ScriptEngine engine;

        private TypeDefinitionsLoader typeDefinitionsLoader;

        /// <summary>
        /// Script object returned by veldevikTsParser.createSymbolLoader; every query method calls
        /// into it dynamically.
        /// </summary>
        private dynamic loader;

        /// <summary>
        /// The engine must exist before RecreateLoader runs, because that method reads the
        /// veldevikTsParser global defined by the bundle.
        /// </summary>
        public SymbolLoader(string fileName, string code, ITypeDefinitionsLocator typeDefinitionsLocator, Func<HostItemsConfiguration> hostItemsConfigurationProvider)
        {
            this.engine = ParserBundleLoader.Load();

            this.typeDefinitionsLocator = typeDefinitionsLocator;
            this.hostItemsConfigurationProvider = hostItemsConfigurationProvider;

            this.RecreateLoader(fileName, code);
        }

        ~SymbolLoader()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public Node GetSyntaxTree(string fileName)
        {
            var symbol = this.loader.getSourceFile(fileName);
            return new Node(symbol, symbol, null);
        }

        /// <summary>
        /// Each script array element is converted through Diagnostic.FromJs, and the resulting
        /// sequence is then passed through ProcessTypeCheckErrors before it is returned.
        /// </summary>
        public IEnumerable<Diagnostic> GetDiagnostics(string fileName)
        {
            var symbol = this.loader.getDiagnostics(fileName);

            // CLEARSCRIPT: JS array doesn't seem to be enumerable within the same script domain
            return TsCompilationDiagnosticsService.ProcessTypeCheckErrors(ParserProxyHelpers.JsArrayToEnumerable(symbol, new Func<dynamic, Diagnostic>(x => Diagnostic.FromJs(x))));
        }

        /// <summary>
        /// A missing symbol arrives from the script as ClearScript's Undefined rather than a .NET
        /// null, and it is turned into null here.
        /// </summary>
        public Symbol GetSymbolAtLocation(Node node)
        {
            var symbol = this.loader.getSymbolAtLocation(node.JsNode);

            if (symbol is Undefined)
            {
                return null;
            }

            return new Symbol(symbol);
        }

        /// <summary>
        /// Only the explicit Dispose path releases anything. It drops the loader reference first,
        /// then disposes and clears the engine, so a repeated call finds engine null and skips it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.loader = null;
                if (this.engine != null)
                {
                    engine.Dispose();
                    this.engine = null;
                }
            }
        }

        /// <summary>
        /// Each call builds a fresh TypeDefinitionsLoader, evaluating the configuration provider
        /// again, and a new FileSystemSite. The site is stored in site and handed to the script as
        /// its file system.
        /// </summary>
        private void RecreateLoader(string fileName, string code)
        {
            this.typeDefinitionsLoader = new TypeDefinitionsLoader(
                this.typeDefinitionsLocator,
                this.hostItemsConfigurationProvider == null ? null : this.hostItemsConfigurationProvider.Invoke());

            this.loader = this.engine.Script.veldevikTsParser.createSymbolLoader(fileName, this.site = new FileSystemSite(this.typeDefinitionsLoader, fileName, code));
        }

        /// <summary>
        /// Answers the script's file callbacks in a fixed order: first the file being compiled,
        /// served from memory, then modules the TypeDefinitionsLoader can load, then the real disk.
        /// </summary>
        public class FileSystemSite : IFileSystemSite
        {
            private readonly TypeDefinitionsLoader moduleLoader;
            private readonly string fileName;
            private readonly string code;

            public FileSystemSite(TypeDefinitionsLoader moduleLoader, string fileName, string code)
            {
                this.moduleLoader = moduleLoader;
                // Normalized here and in each comparison below, so two spellings of one path that
                // differ only in separators compare equal.
                this.fileName = PathUtilities.NormalizePathSeparators(fileName);
                this.code = code;
            }

            /// <summary>
            /// Writes straight to disk, bypassing both the in-memory code and the module loader.
            /// </summary>
            public void writeFile(string fileName, string data)
            {
                System.IO.File.WriteAllText(fileName, data);
            }

            public bool fileExists(string fileName)
            {
                // Return true if any of below conditions match...
                // 1. the requested fileName is the same as the normalized fileName from the constructor.
                // 2. the moduleLoader can load the requested module.
                // 3. the fileName exists on disk

                return this.fileName == PathUtilities.NormalizePathSeparators(fileName)
                    || this.moduleLoader.CanLoadModule(fileName)
                    || System.IO.File.Exists(fileName);
            }

            /// <summary>
            /// Uses the same precedence as fileExists. A name that matches neither of the first two
            /// sources falls through to File.ReadAllText, which throws for a missing file.
            /// </summary>
            public string readAllTextFromFile(string fileName)
            {
                if (this.fileName == PathUtilities.NormalizePathSeparators(fileName))
                {
                    return this.code;
                }

                if (this.moduleLoader.CanLoadModule(fileName))
                {
                    return this.moduleLoader.LoadModule(fileName);
                }

                return System.IO.File.ReadAllText(fileName);
            }

            public string getCurrentDirectory()
            {
                return System.Environment.CurrentDirectory;
            }

            /// <summary>
            /// Only a plain listing is supported. Non-null extensions, exclude or depth throw
            /// NotImplementedException; otherwise the result is the files directly in path, without
            /// subdirectories.
            /// </summary>
            public string[] readDirectory(string path, string[] extensions, string[] exclude, string[] include, int? depth)
            {
                if(extensions != null || exclude != null || depth != null) throw new NotImplementedException();

                return System.IO.Directory.GetFiles(path);
            }
        }
    }
}
