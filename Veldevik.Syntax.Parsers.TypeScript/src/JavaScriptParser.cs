// The JavaScript parser the script editors ask for (026 ScriptEditHelpers, MyJSParser), written from its callers while
// TypeScriptParser.cs is not built: a project holding the host objects the scripts see, a repository that also reads
// registered definition files, and code completion answered by 014's TypeScript language service (V8Parser).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Veldevik.Common.TypeScript.Compiler;
using Veldevik.Common.TypeScript.HostObjects;
using Veldevik.Common.TypeScript.Types;
using Veldevik.Syntax.CodeCompletion;

namespace Veldevik.Common.TypeScript
{
    /// <summary>A TypeScript project: the host objects scripts reach as globals.</summary>
    public interface ITypeScriptProject
    {
        HostItemsConfiguration HostItemsConfiguration { get; }
    }

    public class TypeScriptProject : ITypeScriptProject, ITypeDefinitionsLocator
    {
        public HostItemsConfiguration HostItemsConfiguration { get; } = new HostItemsConfiguration();

        public string ProjectDirectory { get; set; }

        public IEnumerable<string> TypeDefinitionsSearchPaths => null;

        public bool LoadUserTypeDefinitions => ProjectDirectory != null;

        public bool AutoGenerateTypeDefinitions => true;
    }
}

namespace Veldevik.Syntax.Parsers.TypeScript
{
    using Veldevik.Common.TypeScript;

    /// <summary>The language service behind a parser: the edited text, the registered code files and the project's host objects.</summary>
    public class TypeScriptRepository : IDisposable
    {
        private const string Folder = "/scripts/";
        private readonly List<string> codeFiles = new List<string>();
        private V8Parser service;

        public TypeScriptRepository(ITypeScriptProject project)
        {
            Project = project;
        }

        public ITypeScriptProject Project { get; }

        public string FileName { get; set; } = Folder + "script.js";

        /// <summary>Adds definition or code files whose declarations the edited text sees.</summary>
        public void RegisterCodeFiles(params string[] fileNames)
        {
            codeFiles.AddRange(fileNames);
            service?.Dispose();
            service = null;
        }

        /// <summary>Completions at position (X column, Y line) of text; the service starts on the first request.</summary>
        public IEnumerable<CompletionEntry> GetCompletionsAtPosition(string text, Point position)
        {
            if (service == null)
            {
                service = new V8Parser(Project as ITypeDefinitionsLocator ?? new TypeScriptProject(), () => Project.HostItemsConfiguration);
                foreach (var file in codeFiles.Where(File.Exists))
                    service.ReplaceDocument(Folder + Path.GetFileName(file), File.ReadAllText(file));
            }
            // The host objects' generated definitions come in through one root file that references them.
            service.ReplaceDocument(Folder + "hostitems.ts", string.Concat(Project.HostItemsConfiguration.Items
                .Select(x => "/// <reference path=\"" + x.Name + ".d.ts\" />\n")));
            service.ReplaceDocument(FileName, text ?? string.Empty, ScriptKind.Js);
            return service.GetCompletionsAtPosition(FileName, position) ?? Enumerable.Empty<CompletionEntry>();
        }

        public void Dispose()
        {
            service?.Dispose();
            service = null;
        }
    }

    /// <summary>JavaScript parser: line comments and code completion from the TypeScript language service.</summary>
    public class JavaScriptParser : SyntaxParser
    {
        public JavaScriptParser(ITypeScriptProject project)
        {
            Repository = new TypeScriptRepository(project);
        }

        public TypeScriptRepository Repository { get; }

        public override void CodeCompletion(string text, StringItemInfo[] textData, Point position, CodeCompletionArgs e)
        {
            var members = new ListMembers();
            foreach (var entry in Repository.GetCompletionsAtPosition(text, position))
                members.AddListMember(new ListMember { InsertText = entry.InsertText ?? entry.Name, DisplayText = entry.Name, DataType = entry.Kind, MemberType = MemberTypeOf(entry.Kind) });
            e.Provider = members;
            e.NeedShow = members.Count > 0;
        }

        private static ClassMemberType MemberTypeOf(string kind)
        {
            switch (kind)
            {
                case "method": case "function": return ClassMemberType.Method;
                case "property": case "getter": case "setter": return ClassMemberType.Property;
                case "var": case "let": case "const": case "parameter": return ClassMemberType.Field;
                case "keyword": return ClassMemberType.Keyword;
                case "class": case "interface": case "type": case "enum": return ClassMemberType.Type;
                case "module": return ClassMemberType.Namespace;
                default: return ClassMemberType.Member;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Repository.Dispose();
            base.Dispose(disposing);
        }
    }
}
