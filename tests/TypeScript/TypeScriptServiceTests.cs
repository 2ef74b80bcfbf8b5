/*
 * Exercises a TypeScript language service built on V8Parser. Each test creates a parser through
 * TsCreateParserOrSkip, loads source text under one fixed file name with ReplaceDocument, and then
 * asks for diagnostics, completions or quick info at a Point that holds (column, line). Each
 * ReplaceDocument call replaces the whole text, so every query sees only the latest source. Type
 * definitions reach the compiler through the TsLocator settings and the host items configuration,
 * and the last two tests vary these with a temporary project folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Veldevik.Common.TypeScript;
using Veldevik.Common.TypeScript.Compiler;
using Veldevik.Common.TypeScript.HostObjects;
using Veldevik.Common.TypeScript.Types;
using Microsoft.ClearScript.V8;
using Xunit;

namespace BrireLix.Tests.TypeScript
{
    /// <summary>
    /// The TypeScript language service (V8Parser over the compiler run in V8 by ClearScript). Where the machine has no
    /// ClearScript V8 native build (only x64 is served here: linux-x64), the tests say so and pass without running.
    /// </summary>
    public class TypeScriptServiceTests
    {
        private const string FileName = "/scripts/main.ts";
        private const string TsNativeLibrary = "ClearScriptV8.linux-x64.so";

        private static V8Parser TsCreateParserOrSkip(TsLocator locator = null, HostItemsConfiguration hostItems = null)
        {
            try
            {
                // The test runner may load ClearScript from a shadow copy, where Mono looks for the native library beside it.
                var shadowDirectory = Path.GetDirectoryName(typeof(V8ScriptEngine).Assembly.Location);
                var native = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, TsNativeLibrary);
                // The library is copied only when it exists beside the test output and is not yet
                // in ClearScript's own folder, so later parsers in the same run reuse the copy.
                if (File.Exists(native) && !File.Exists(Path.Combine(shadowDirectory, TsNativeLibrary)))
                    File.Copy(native, Path.Combine(shadowDirectory, TsNativeLibrary));
                // Host items are supplied as a factory that returns the captured configuration,
                // which is null when the caller passes none.
                return new V8Parser(locator ?? new TsLocator(), () => hostItems);
            }
            catch (Exception e) when (RuntimeInformation.ProcessArchitecture != Architecture.X64
                && (e is DllNotFoundException || e is TypeInitializationException || e is TypeLoadException || e is PlatformNotSupportedException))
            {
                Console.WriteLine("No ClearScript V8 native build on this machine: TypeScript service tests skipped (" + e.GetBaseException().Message + ")");
                // A null parser makes each test return early, which xUnit records as a pass.
                return null;
            }
        }

        [Fact]
        public void FaultyTextHasADiagnosticAndAGoodTextNone()
        {
            // A using declaration accepts a null value and simply skips disposal in that case.
            using var parser = TsCreateParserOrSkip();
            if (parser == null) return;

            // Only the second line is wrong, since it assigns a number to a string, so exactly one
            // error is expected and it sits at line index 1.
            parser.ReplaceDocument(FileName, "let count: number = 1;\nlet text: string = count;\ncount.toFixed(2);\n");
            var faulty = parser.GetDiagnostics(FileName).ToArray();
            var error = Assert.Single(faulty);
            Assert.Equal(2322, error.Code); // number is not assignable to string
            Assert.Equal(DiagnosticCategory.Error, error.Category);
            Assert.Equal(1, error.LineIndex);
            Assert.Contains("not assignable", error.Message);

            // toFixed returns a string, so the corrected text has no diagnostics at all.
            parser.ReplaceDocument(FileName, "let count: number = 1;\nlet text: string = count.toFixed(2);\n");
            Assert.Empty(parser.GetDiagnostics(FileName));
        }

        [Fact]
        public void MemberAccessCompletesTheMembersAndQuickInfoNamesTheType()
        {
            using var parser = TsCreateParserOrSkip();
            if (parser == null) return;

            parser.ReplaceDocument(FileName, "class Point { x = 1; y = 2; norm(): number { return 0; } }\nconst p = new Point();\np.");
            // (2, 2) is the position just after "p." on the third line; the order of completions
            // is not fixed, so the names are sorted before the comparison.
            var names = parser.GetCompletionsAtPosition(FileName, new Point(2, 2)).Select(x => x.Name).ToArray();
            Assert.Equal(new[] { "norm", "x", "y" }, names.OrderBy(x => x));

            // Standard library members come from the embedded es5.d.ts.
            parser.ReplaceDocument(FileName, "let s = 'a';\ns.");
            // (2, 1) is the position just after "s." on the second line.
            Assert.Contains("toUpperCase", parser.GetCompletionsAtPosition(FileName, new Point(2, 1)).Select(x => x.Name));

            // (4, 0) falls on the "s" of "let s", so quick info describes that variable and its
            // string type.
            var info = parser.GetQuickInfoAtPosition(FileName, new Point(4, 0));
            Assert.Equal("let", info.Kind.Value);
            Assert.Equal("s", info.QualifiedName);
            Assert.Contains("string", string.Concat(info.DisplayParts.Select(x => x.Text)));
        }

        [Fact]
        public void QuickInfoCarriesTheJsDocTagsNameAndText()
        {
            using var parser = TsCreateParserOrSkip();
            if (parser == null) return;

            parser.ReplaceDocument(FileName, "/** Adds one.\n * @param n the count\n */\nfunction add(n: number) { return n + 1; }\n");
            // (9, 3) falls on "add" in the function line, whose JSDoc carries a single @param tag.
            var tag = Assert.Single(parser.GetQuickInfoAtPosition(FileName, new Point(9, 3)).Tags);
            Assert.Equal("param", tag.Name);
            Assert.Equal("n the count", string.Concat(tag.Text.Select(x => x.Text)));
        }

        [Fact]
        public void ReferencedTypeDefinitionsComeFromTheProjectFolderOrTheHostItems()
        {
            var folder = Path.Combine(Path.GetTempPath(), "ts-defs-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                File.WriteAllText(Path.Combine(folder, "survey.d.ts"), "declare function station(name: string): number;");
                var hostItems = new HostItemsConfiguration();
                hostItems.AddObject("app", new TsHostApp());
                // User definitions are read from the folder, and definitions are generated for the
                // host object named "app", so both reference paths resolve.
                using var parser = TsCreateParserOrSkip(new TsLocator { ProjectDirectory = folder, LoadUserTypeDefinitions = true, AutoGenerateTypeDefinitions = true }, hostItems);
                if (parser == null) return;

                parser.ReplaceDocument(FileName, "/// <reference path=\"survey.d.ts\" />\n/// <reference path=\"app.d.ts\" />\n" +
                    "let n: number = station('A') + app.Scale(2);\nlet t: string = app.Title.toUpperCase();\n");
                Assert.Empty(parser.GetDiagnostics(FileName));

                parser.ReplaceDocument(FileName, "/// <reference path=\"survey.d.ts\" />\n/// <reference path=\"app.d.ts\" />\n" +
                    "station(1);\napp.Missing();\n");
                // station(1) passes a number to a string parameter (2345), and Missing is not a
                // member of app (2339); the codes are sorted because their order is not asserted.
                Assert.Equal(new[] { 2339, 2345 }, parser.GetDiagnostics(FileName).Select(x => x.Code).OrderBy(x => x));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void TurnedOffUserTypeDefinitionsLeaveTheHostItemsOwn()
        {
            var folder = Path.Combine(Path.GetTempPath(), "ts-defs-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // A stale app.d.ts in the project folder, with user type definitions turned off.
                File.WriteAllText(Path.Combine(folder, "app.d.ts"), "declare const app: { Other(): void; };");
                var hostItems = new HostItemsConfiguration();
                hostItems.AddObject("app", new TsHostApp());
                // With user definitions off, the stale file that declares only Other() is not
                // used, and app.Scale still resolves from the generated definitions.
                using var parser = TsCreateParserOrSkip(new TsLocator { ProjectDirectory = folder, LoadUserTypeDefinitions = false, AutoGenerateTypeDefinitions = true }, hostItems);
                if (parser == null) return;

                parser.ReplaceDocument(FileName, "/// <reference path=\"app.d.ts\" />\nlet n: number = app.Scale(2);\n");
                Assert.Empty(parser.GetDiagnostics(FileName));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        public class TsHostApp
        {
            public string Title { get; set; }

            public double Scale(double factor) => factor;
        }

        /// <summary>
        /// A minimal locator with no extra search paths; the project folder and the two switches
        /// are set by each test.
        /// </summary>
        private class TsLocator : ITypeDefinitionsLocator
        {
            public string ProjectDirectory { get; set; }

            public IEnumerable<string> TypeDefinitionsSearchPaths => null;

            public bool LoadUserTypeDefinitions { get; set; }

            public bool AutoGenerateTypeDefinitions { get; set; }
        }
    }
}
