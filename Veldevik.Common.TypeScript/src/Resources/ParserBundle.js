// Glue of ParserBundle.js: the TypeScript compiler (lib/typescript.js of the npm package, fetched at build time) runs first and
// defines `ts`; this part exposes `veldevikTsParser`, the objects V8Parser and SymbolLoader call. Positions given as
// (line, character) are turned into offsets of the document; a site is the .NET IFileSystemSite that reads files and type
// definitions (lib.d.ts is the embedded es5.d.ts).
var veldevikTsParser = (function () {
    var formatOptionNames = ["InsertSpaceAfterCommaDelimiter", "InsertSpaceAfterSemicolonInForStatements",
        "InsertSpaceBeforeAndAfterBinaryOperators", "InsertSpaceAfterConstructor", "InsertSpaceAfterKeywordsInControlFlowStatements",
        "InsertSpaceAfterFunctionKeywordForAnonymousFunctions", "InsertSpaceAfterOpeningAndBeforeClosingNonemptyParenthesis",
        "InsertSpaceAfterOpeningAndBeforeClosingNonemptyBrackets", "InsertSpaceAfterOpeningAndBeforeClosingNonemptyBraces",
        "InsertSpaceAfterOpeningAndBeforeClosingTemplateStringBraces", "InsertSpaceAfterOpeningAndBeforeClosingJsxExpressionBraces",
        "InsertSpaceAfterTypeAssertion", "InsertSpaceBeforeFunctionParenthesis", "PlaceOpenBraceOnNewLineForFunctions",
        "PlaceOpenBraceOnNewLineForControlBlocks", "InsertSpaceBeforeTypeAnnotation", "BaseIndentSize", "IndentSize", "TabSize",
        "NewLineCharacter", "ConvertTabsToSpaces", "IndentStyle"];
    function camel(name) { return name.charAt(0).toLowerCase() + name.substr(1); }

    // Format options in the compiler's camelCase form, from a .NET FormatCodeOptions or the PascalCase object below.
    function formatSettings(options) {
        var settings = ts.getDefaultFormatCodeSettings("\r\n");
        if (options) {
            formatOptionNames.forEach(function (name) {
                var value = options[name];
                if (value === undefined) value = options[camel(name)];
                if (value !== undefined && value !== null) settings[camel(name)] = value;
            });
        }
        return settings;
    }

    function pascalFormatOptions() {
        var settings = ts.getDefaultFormatCodeSettings("\r\n"), options = {};
        formatOptionNames.forEach(function (name) { options[name] = settings[camel(name)]; });
        options.insertSpaceBeforeTypeAnnotation = settings.insertSpaceBeforeTypeAnnotation;
        return options;
    }

    function nodeData(node, sourceFile, recursive) {
        var data = { name: node.name && node.name.escapedText !== undefined ? String(node.name.escapedText) : undefined,
            start: node.getStart(sourceFile), end: node.end, kind: node.kind, text: node.getText(sourceFile) };
        if (recursive) data.children = node.getChildren(sourceFile).map(function (c) { return nodeData(c, sourceFile, true); });
        return data;
    }

    function diagnosticData(d) {
        var lc = d.file && d.start !== undefined ? d.file.getLineAndCharacterOfPosition(d.start) : undefined;
        return {
            filePath: d.file ? d.file.fileName : undefined, code: d.code, messageText: d.messageText,
            start: d.start, length: d.length, category: d.category,
            lineIndex: lc ? lc.line : undefined, columnIndex: lc ? lc.character : undefined
        };
    }

    function createHost(documents, site) {
        return {
            getCompilationSettings: function () { return { target: ts.ScriptTarget.ES5, allowJs: true, noEmit: true }; },
            getScriptFileNames: function () { return Object.keys(documents); },
            getScriptVersion: function (name) { var d = documents[name]; return d ? String(d.version) : "0"; },
            getScriptSnapshot: function (name) {
                var d = documents[name];
                if (d) return ts.ScriptSnapshot.fromString(d.text);
                if (!site.fileExists(name)) return undefined;
                return ts.ScriptSnapshot.fromString(site.readAllTextFromFile(name));
            },
            getCurrentDirectory: function () { return String(site.getCurrentDirectory()).replace(/\\/g, "/"); },
            getDefaultLibFileName: function () { return "lib.d.ts"; },
            fileExists: function (name) { return !!documents[name] || site.fileExists(name); },
            readFile: function (name) { var d = documents[name]; return d ? d.text : (site.fileExists(name) ? site.readAllTextFromFile(name) : undefined); },
            useCaseSensitiveFileNames: function () { return true; }
        };
    }

    function createParser(site) {
        var documents = {};
        var service = ts.createLanguageService(createHost(documents, site), ts.createDocumentRegistry());
        function sourceFile(name) { return service.getProgram().getSourceFile(name); }
        function offset(name, line, character) { return sourceFile(name).getPositionOfLineAndCharacter(line, character); }
        function range(name, sl, sc, el, ec) { return { pos: offset(name, sl, sc), end: offset(name, el, ec) }; }
        function orUndefined(value) { return value || undefined; }
        function classifications(name, start, length) { return service.getSyntacticClassifications(name, { start: start, length: length }); }
        var guideKinds = [ts.SyntaxKind.Block, ts.SyntaxKind.ModuleBlock, ts.SyntaxKind.CaseBlock, ts.SyntaxKind.ClassDeclaration,
            ts.SyntaxKind.InterfaceDeclaration, ts.SyntaxKind.EnumDeclaration, ts.SyntaxKind.ObjectLiteralExpression];

        return {
            replaceDocument: function (name, text) {
                var d = documents[name];
                documents[name] = { fileName: name, text: text, version: d ? d.version + 1 : 1 };
            },
            removeDocument: function (name) { delete documents[name]; },
            tryGetDocument: function (name) { return documents[name]; },
            getAllDocuments: function () { return Object.keys(documents).map(function (k) { return documents[k]; }); },
            getSourceFile: sourceFile,
            getDiagnostics: function (name) {
                return service.getSyntacticDiagnostics(name).concat(service.getSemanticDiagnostics(name)).map(diagnosticData);
            },
            getCompletionsAtPosition: function (name, line, character) {
                return orUndefined(service.getCompletionsAtPosition(name, offset(name, line, character), {}));
            },
            getCompletionEntryDetails: function (name, line, character, entryName) {
                return orUndefined(service.getCompletionEntryDetails(name, offset(name, line, character), entryName, formatSettings(), undefined, undefined, undefined));
            },
            getQuickInfoAtPosition: function (name, position) { return orUndefined(service.getQuickInfoAtPosition(name, position)); },
            getQuickInfoAtPositionWithName: function (name, line, character) {
                var info = service.getQuickInfoAtPosition(name, offset(name, line, character));
                if (!info) return undefined;
                var checker = service.getProgram().getTypeChecker();
                var symbol = checker.getSymbolAtLocation(ts.getTokenAtPosition(sourceFile(name), info.textSpan.start));
                info.qualifiedName = symbol ? checker.getFullyQualifiedName(symbol) : undefined;
                return info;
            },
            getIndentationAtPosition: function (name, line, character, options) {
                return service.getIndentationAtPosition(name, offset(name, line, character), formatSettings(options));
            },
            getDefaultFormatCodeOptions: pascalFormatOptions,
            getDocCommentTemplateAtPosition: function (name, line, character) {
                return orUndefined(service.getDocCommentTemplateAtPosition(name, offset(name, line, character), {}, formatSettings()));
            },
            getFormattingEditsForDocument: function (name) { return service.getFormattingEditsForDocument(name, formatSettings()); },
            getFormattingEditsForDocumentWitOptions: function (name, options) { return service.getFormattingEditsForDocument(name, formatSettings(options)); },
            getFormattingEditsForRange: function (name, start, end) { return service.getFormattingEditsForRange(name, start, end, formatSettings()); },
            getFormattingEditsForRangeWithOptions: function (name, start, end, options) { return service.getFormattingEditsForRange(name, start, end, formatSettings(options)); },
            getFormattingEditsAfterKeystrokeWithOptions: function (name, position, key, options) {
                return service.getFormattingEditsAfterKeystroke(name, position, key, formatSettings(options));
            },
            getOutliningSpans: function (name) { return service.getOutliningSpans(name); },
            isValidBraceCompletionAtPosition: function (name, line, character, openingBrace) {
                return service.isValidBraceCompletionAtPosition(name, offset(name, line, character), openingBrace);
            },
            getClassifications: function (name) { return classifications(name, 0, sourceFile(name).text.length); },
            getPartialClassifications: classifications,
            getDefinitionAtPosition: function (name, line, character) { return service.getDefinitionAtPosition(name, offset(name, line, character)); },
            getDefinitionAtPositionFlat: function (name, position) { return service.getDefinitionAtPosition(name, position); },
            getReferencesAtPosition: function (name, line, character) { return service.getReferencesAtPosition(name, offset(name, line, character)); },
            getDocumentHighlights: function (name, line, character) { return service.getDocumentHighlights(name, offset(name, line, character), [name]); },
            findReferences: function (name, line, character) { return service.findReferences(name, offset(name, line, character)); },
            getSignatureHelpItems: function (name, line, character) {
                return orUndefined(service.getSignatureHelpItems(name, offset(name, line, character), undefined));
            },
            getBreakpointStatementAtPosition: function (name, line, character) {
                return orUndefined(service.getBreakpointStatementAtPosition(name, offset(name, line, character)));
            },
            getApplicableRefactors: function (name, sl, sc, el, ec) { return service.getApplicableRefactors(name, range(name, sl, sc, el, ec), {}); },
            getEditsForRefactor: function (name, options, sl, sc, el, ec, refactorName, actionName) {
                return orUndefined(service.getEditsForRefactor(name, formatSettings(options), range(name, sl, sc, el, ec), refactorName, actionName, {}));
            },
            getCodeFixesAtPosition: function (name, sl, sc, el, ec, errorCode, options) {
                var span = range(name, sl, sc, el, ec);
                return service.getCodeFixesAtPosition(name, span.pos, span.end, [errorCode], formatSettings(options), {});
            },
            getNavigationBarItems: function (name) { return service.getNavigationBarItems(name); },
            getNavigationTree: function (name) { return service.getNavigationTree(name); },
            getSyntaxTreeData: function (name) { var sf = sourceFile(name); return nodeData(sf, sf, true); },
            // The statement or block around an offset: what smart formatting reformats after a keystroke.
            getSmartFormatSymbol: function (name, position) {
                var sf = sourceFile(name), node = ts.getTokenAtPosition(sf, position);
                while (node && node.parent && !(ts.isStatement(node) || ts.isBlock(node) || ts.isClassElement(node))) node = node.parent;
                return node && node !== sf ? nodeData(node, sf, false) : undefined;
            },
            // The blocks and bodies that structure guide lines are drawn for.
            getStructureGuideNode: function (name) {
                var sf = sourceFile(name), result = [];
                (function visit(node) {
                    if (guideKinds.indexOf(node.kind) >= 0) result.push(nodeData(node, sf, false));
                    ts.forEachChild(node, visit);
                })(sf);
                return result;
            }
        };
    }

    // One in-memory file (fileName, code) compiled on its own, to read its syntax tree, diagnostics and symbols.
    function createSymbolLoader(fileName, site) {
        var options = { target: ts.ScriptTarget.ES5, allowJs: true, noEmit: true };
        var host = {
            fileExists: function (name) { return site.fileExists(name); },
            readFile: function (name) { return site.fileExists(name) ? site.readAllTextFromFile(name) : undefined; },
            getSourceFile: function (name, target) {
                var text = host.readFile(name);
                return text === undefined ? undefined : ts.createSourceFile(name, text, target, true);
            },
            getDefaultLibFileName: function () { return "lib.d.ts"; },
            getCurrentDirectory: function () { return String(site.getCurrentDirectory()).replace(/\\/g, "/"); },
            writeFile: function (name, data) { site.writeFile(name, data); },
            getCanonicalFileName: function (name) { return name; },
            useCaseSensitiveFileNames: function () { return true; },
            getNewLine: function () { return "\r\n"; }
        };
        var program = ts.createProgram([String(fileName).replace(/\\/g, "/")], options, host);
        var checker = program.getTypeChecker();
        function file(name) { return program.getSourceFile(String(name).replace(/\\/g, "/")); }
        return {
            getSourceFile: file,
            getDiagnostics: function (name) {
                var sf = file(name);
                return program.getSyntacticDiagnostics(sf).concat(program.getSemanticDiagnostics(sf)).map(diagnosticData);
            },
            getSymbolAtLocation: function (node) { return orNothing(checker.getSymbolAtLocation(node)); }
        };
    }
    function orNothing(value) { return value || undefined; }

    return { createParser: createParser, createSymbolLoader: createSymbolLoader };
})();
