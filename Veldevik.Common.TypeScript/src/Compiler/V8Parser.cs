/*
 * Keeps a set of named source documents inside a JavaScript parser object hosted in a ClearScript
 * V8 engine, and lets callers add, replace, remove, read back and parse those documents. The
 * constructor loads the engine, stores its dependencies and then calls RecreateParser. Every other
 * method forwards to the dynamic parser object, which is dereferenced without a null check.
 * ReparseAllDocuments copies out every document, rebuilds the parser, then adds each copy back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Veldevik.Common.TypeScript;
using Veldevik.Common.TypeScript.Compiler;
using Veldevik.Common.TypeScript.HostObjects;
using Veldevik.Common.TypeScript.Native;
using Veldevik.Common.TypeScript.Types;
using Microsoft.ClearScript;
using Microsoft.ClearScript.V8;

namespace Veldevik.Common.TypeScript.Compiler
{
    public partial class V8Parser : IDisposable
    {
        readonly ITypeDefinitionsLocator typeDefinitionsLocator;
        readonly Func<HostItemsConfiguration> hostItemsConfigurationProvider;

        V8ScriptEngine engine;
        TypeDefinitionsLoader typeDefinitionsLoader;
        dynamic? parser;

        public V8Parser(
            ITypeDefinitionsLocator typeDefinitionsLocator,
            Func<HostItemsConfiguration> hostItemsConfigurationProvider)
        {
            engine = ParserBundleLoader.Load();

            this.typeDefinitionsLocator = typeDefinitionsLocator;
            this.hostItemsConfigurationProvider = hostItemsConfigurationProvider;

            RecreateParser();
        }

        ~V8Parser()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void ReplaceDocument(string fileName, string text, ScriptKind scriptKind = ScriptKind.Unknown)
        {
            parser!.replaceDocument(fileName, text);
        }

        public void RemoveDocument(string fileName)
        {
            parser!.removeDocument(fileName);
        }

        public bool HasDocument(string fileName)
        {
            var document = parser!.tryGetDocument(fileName);
            // The lookup can return either a .NET null or the JavaScript undefined value, and both
            // mean the document is absent.
            return document is { } && document is not Undefined;
        }

        public void ReparseAllDocuments()
        {
            // The documents are copied to an array first so they are read from the current parser
            // before RecreateParser runs.
            var documents = GetAllDocuments().ToArray();
            RecreateParser();

            foreach (var document in documents)
            {
                ReplaceDocument(document.FileName, document.Text);
            }
        }

        public void RemoveAllDocuments()
        {
            // Copying to an array first means removing documents does not change the collection
            // being looped over.
            foreach (var document in GetAllDocuments().ToArray())
            {
                RemoveDocument(document.FileName);
            }
        }

        public string? GetDocumentText(string fileName)
        {
            var document = parser!.tryGetDocument(fileName);
            // The same null and undefined check as HasDocument, so a missing document yields null
            // instead of an error.
            return document is { } && document is not Undefined
                ? document.text
                : null;
        }

        public IEnumerable<Types.Document> GetAllDocuments()
        {
            return ParserProxyHelpers.JsArrayToEnumerable(parser!.getAllDocuments(), new Func<dynamic, Types.Document>(x => Types.Document.FromJs(x)));
        }

        public Node GetSyntaxTree(string fileName)
        {
            var sourceFile = parser!.getSourceFile(fileName);
            return new Node(sourceFile, sourceFile, null);
        }
    }
}
