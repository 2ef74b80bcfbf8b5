/*
 * Gives the script-side parser its file access and turns its definition results into
 * DefinitionInfo objects. FileSystemSite answers file queries from the TypeDefinitionsLoader first
 * and falls back to the disk. RecreateParser builds a new loader and a parser bound to a site
 * sharing that loader, and GetDefinitionEffectiveFileName later resolves result paths through the
 * same loader.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Veldevik.Common.TypeScript.Native;
using Veldevik.Common.TypeScript.Types;
using Microsoft.ClearScript;

namespace Veldevik.Common.TypeScript.Compiler
{
    public partial class V8Parser : IDisposable
    {
        public class FileSystemSite : IFileSystemSite
        {
            private readonly TypeDefinitionsLoader moduleLoader;

            public FileSystemSite(TypeDefinitionsLoader moduleLoader)
            {
                this.moduleLoader = moduleLoader;
            }

            public void writeFile(string fileName, string data)
            {
                File.WriteAllText(fileName, data);
            }

            public bool fileExists(string fileName)
            {
                // The loader takes precedence, so a module it can supply counts as existing even
                // when no file with that name is on disk.
                if (moduleLoader.CanLoadModule(fileName))
                    return true;

                return File.Exists(fileName);
            }

            public string readAllTextFromFile(string fileName)
            {
                if (moduleLoader.CanLoadModule(fileName))
                    return moduleLoader.LoadModule(fileName);

                return File.ReadAllText(fileName);
            }

            public string getCurrentDirectory()
            {
                return Environment.CurrentDirectory;
            }

            public string[] readDirectory(string path, string[] extensions,
                string[] exclude, string[] include, int? depth)
            {
                // Any extension, exclude or depth filter throws; include is ignored, and
                // Directory.GetFiles lists only the top-level files of path.
                if (extensions != null || exclude != null || depth != null)
                    throw new NotImplementedException();
                return Directory.GetFiles(path);
            }
        }

        private IEnumerable<DefinitionInfo> GetDefinitionResults(dynamic sourceFile, dynamic definitions)
        {
            Func<dynamic, DefinitionInfo> convert =
                x =>
                {
                    var fileName = GetDefinitionEffectiveFileName((string)x.fileName);
                    var textSpan = ParserProxyHelpers.GetTextSpan(x.textSpan);
                    var kindValueTemp = x.kind;
                    // An absent kind arrives as Undefined and becomes null rather than a
                    // ScriptElementKind wrapping it; containerKind and containerName follow the
                    // same rule.
                    ScriptElementKind kindValue = kindValueTemp is Undefined ? null : new ScriptElementKind(kindValueTemp);
                    var name = x.name;
                    var containerKindTemp = x.containerKind;
                    ScriptElementKind containerKind = containerKindTemp is Undefined ? null : new ScriptElementKind(containerKindTemp);
                    var containerNameTemp = x.containerName;
                    var containerName = containerNameTemp is Undefined ? null : containerNameTemp;
                    return new DefinitionInfo(fileName, textSpan, kindValue, name, containerKind, containerName);
                };

            return ParserProxyHelpers.JsArrayToEnumerable(definitions, convert);
        }

        private void RecreateParser()
        {
            // A new loader is made on every call, with a null configuration when no provider is
            // set.
            this.typeDefinitionsLoader = new TypeDefinitionsLoader(typeDefinitionsLocator,
                hostItemsConfigurationProvider?.Invoke());

            parser = engine.Script.veldevikTsParser.createParser(new FileSystemSite(this.typeDefinitionsLoader));
        }

        private string GetDefinitionEffectiveFileName(string fileName)
        {
            // Paths that exist on disk are kept as they are; any other path is mapped by the
            // loader that RecreateParser last created.
            if (File.Exists(fileName))
                return fileName;
            return typeDefinitionsLoader.GetModuleEffectiveFileName(fileName);
        }
    }
}
