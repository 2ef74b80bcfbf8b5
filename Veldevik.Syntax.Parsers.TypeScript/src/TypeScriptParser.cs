/*
 * Adapts a TypeScript language-service repository to the editor's syntax-parser contract. It keeps
 * the repository's copy of the document in step with the editor lines, tokenizes lines for
 * highlighting, and runs background semantic passes that cache errors, outline ranges and
 * structure guide lines. A reparse runs in a fixed order: ReparseTextAsync pushes the text through
 * UpdateDocument, runs ParseSyntaxAsync, then runs ParseSemanticAsync, which rebuilds the three
 * caches in parallel, each under its own lock. Outline, GetSyntaxErrors and GetStructureGuideLines
 * only copy from those caches. Completion, formatting, fixes, refactors, references and
 * declarations call UpdateDocument first, then query the repository. They turn its character
 * offsets into line and column points through TextResolver, using TryFindResolver when a result
 * lies in another file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Veldevik.Common;
using Veldevik.Common.TypeScript;
using Veldevik.Common.TypeScript.Types;
using Veldevik.Syntax.CodeCompletion;
using Veldevik.Syntax.Parsers.TypeScript.CodeCompletion;
using Veldevik.Syntax.Parsers.TypeScript.Helpers;

namespace Veldevik.Syntax.Parsers.TypeScript
{
    /// <summary>
    /// Represents a TypeScript parser.
    /// </summary>
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(TypeScriptParser), "Images.TS.TsParser.Icon.bmp")]
    public class TypeScriptParser : SyntaxParser
    {
        /// <summary>
        /// There are four separate locks so the error, outline and guide-line caches can be rebuilt
        /// at the same time by ParseSemanticAsync without blocking one another. A reader such as
        /// GetSyntaxErrors waits only on the cache it reads. updateDocumentSync serialises pushes
        /// of text into the repository.
        /// </summary>
        private readonly object cachedErrorsSync = new object();
        private readonly object cachedGuideLinesSync = new object();
        private readonly object cachedOutlineRangesSync = new object();
        private readonly object updateDocumentSync = new object();

        /// <summary>
        /// Created in the constructor through the overridable CreateTokenizer. ParseText colours
        /// lines with it only once it reports Initialized.
        /// </summary>
        private TypeScriptTokenizer tokenizer;
        /// <summary>
        /// Starts as true so that the first UpdateDocument call pushes the text even when not
        /// forced. The Strings and FileName setters and editing Prepare reasons set it;
        /// UpdateDocument(string) clears it.
        /// </summary>
        private bool documentChanged = true;
        /// <summary>
        /// There is one cancellation source per request kind. A new request of a kind cancels the
        /// previous source of that kind and replaces it, so a superseded request finishes without
        /// reporting. StopParsing cancels and drops all five.
        /// </summary>
        private CancellationTokenSource parseTokenSource;
        private CancellationTokenSource completionTokenSource;
        private CancellationTokenSource referenceTokenSource;
        private CancellationTokenSource codeRefactorTokenSource;
        private CancellationTokenSource codeFixTokenSource;
        /// <summary>
        /// Built from Strings at the start of every semantic pass, and set back to null by Reset.
        /// While it is null, GetSyntaxErrorsInternal, OutlineInternal and ProcessGuideLines add
        /// nothing.
        /// </summary>
        private TextResolver textResolver;
        private ITypeScriptProject project;
        /// <summary>
        /// A null cache means its SyntaxOptions flag was off on the last semantic pass, or no pass
        /// has run yet.
        /// </summary>
        private ISyntaxErrors cachedErrors;
        private IList<IRange> cachedOutlineRanges;
        private RangeList cachedGuideLines;
        /// <summary>
        /// Set while UpdateDocument pushes text, so a nested call made during the push returns
        /// without pushing again.
        /// </summary>
        private bool updateInProgress;
        /// <summary>
        /// A set built from suppressedDiagnostics, for constant-time lookup when diagnostics are
        /// filtered.
        /// </summary>
        private HashSet<int> suppressedDiagnosticsHashSet;
        private int[] suppressedDiagnostics;

        /// <summary>
        /// Initializes a new instance of the <see cref="TypeScriptParser"/> class.
        /// </summary>
        public TypeScriptParser()
            : this(TypeScriptProject.DefaultProject)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TypeScriptParser"/> class.
        /// </summary>
        /// <param name="project">A TypeScript project.</param>
        public TypeScriptParser(ITypeScriptProject project)
        {
            // CreateTokenizer is virtual and called from this constructor, so an override in a
            // derived class runs before that class's own constructor body has run.
            tokenizer = CreateTokenizer();
            tokenizer.UpdateTokens(Scheme);
            this.project = project;
            // CreateRepository reads both project and ScriptKind, so both are assigned here,
            // before any repository can be created.
            ResetScriptKind();
        }

        /// <summary>
        /// Gets the TypeScript completion repository.
        /// </summary>
        [Browsable(false)]
        public ITypeScriptRepository Repository =>
            CompletionRepository as ITypeScriptRepository;

        /// <inheritdoc/>
        public override IStringList Strings
        {
            get { return base.Strings; }
            set
            {
                // The check compares references, not text: assigning the same list object does
                // nothing, while a different list marks the document for resending even when its
                // text is identical.
                if (!ReferenceEquals(base.Strings, value))
                {
                    base.Strings = value;
                    documentChanged = true;
                }
            }
        }

        /// <inheritdoc/>
        public override string FileName
        {
            get { return base.FileName; }
            set
            {
                if (base.FileName != value)
                {
                    // The repository's file name is updated only when a repository already exists,
                    // so later ReplaceDocument and HasDocument calls use the new name. The tokens
                    // are cleared because they belong to the previous file.
                    if (HasCompletionRepository)
                        Repository.FileName = value;
                    tokenizer.Clear();
                    documentChanged = true;
                    base.FileName = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a kind of Typscript file.
        /// </summary>
        [Browsable(false)]
        public ScriptKind ScriptKind { get; set; }

        /// <summary>
        /// A sub tokenizer for parsing basic tokens in a code.
        /// </summary>
        public TypeScriptTokenizer Tokenizer => tokenizer;

        /// <summary>
        /// Gets or sets TypeScript suppressed diagnostics numerical codes. It can be used
        /// to filter reported diagnostics in GetSyntaxErrors.
        /// </summary>
        /// <value>
        /// An array of diagnostics numerical codes.
        /// </value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int[] SuppressedDiagnostics
        {
            get
            {
                return suppressedDiagnostics;
            }

            set
            {
                suppressedDiagnostics = value;
                // A null array clears suppression. The set is built from the array's contents at
                // assignment time, so changing elements of the array later does not change
                // filtering until the property is assigned again.
                suppressedDiagnosticsHashSet = suppressedDiagnostics != null
                    ? new HashSet<int>(suppressedDiagnostics)
                    : null;
            }
        }

        /// <inheritdoc/>
        public override string GetSingleLineComment()
        {
            return "//";
        }

        /// <inheritdoc/>
        public override ICodeCompletionRepository CreateRepository()
        {
            // The repository receives this parser, the project and the ScriptKind value current at
            // the moment of creation.
            return new TypeScriptRepository(this, project, ScriptKind, true);
        }

        /// <inheritdoc/>
        public override bool LoadFile(string fileName, System.Text.Encoding encoding)
        {
            // FileName is assigned before the base load, so the setter clears tokens and renames
            // the repository document before the new text arrives.
            FileName = fileName;
            return base.LoadFile(fileName, encoding);
        }

        /// <inheritdoc/>
        public override void ResetParseInterval()
        {
            ParseInterval = TypeScriptConsts.DefaultParseInterval;
        }

        /// <inheritdoc/>
        public override bool ShouldSerializeParseInterval()
        {
            // ParseInterval is serialised only when it differs from the TypeScript default that
            // ResetParseInterval restores.
            return !(ParseInterval == TypeScriptConsts.DefaultParseInterval);
        }

        /// <inheritdoc/>
        public override bool IsCodeCompletionChar(char ch, byte style, ref int interval)
        {
            // A '*' typed inside String-styled text triggers completion. GetCompletionType maps
            // '*' to DocComment, and DoCodeCompletion then uses IsCommentEndAt to decide whether
            // to act.
            if (style == (byte)TokenType.String && ch == '*')
                return true;

            return base.IsCodeCompletionChar(ch, style, ref interval);
        }

        /// <inheritdoc/>
        public override void ReparseText(bool useThread, int first, int last)
        {
            // useThread is ignored. Partial reparses always run asynchronously and are not
            // awaited, and each new one cancels the one still running.
            ReparseTextAsync(first, last); // don't wait
        }

        /// <inheritdoc/>
        public override void ReparseText()
        {
            // Unlike the ranged overload, this one blocks until both the syntax pass and the
            // semantic pass have finished.
            ReparseSyntax(true);
        }

        /// <inheritdoc/>
        public override void Reset()
        {
            base.Reset();
            // Dropping the resolver makes the semantic producers yield nothing until
            // ParseSemanticAsync builds a new one.
            textResolver = null;
        }

        /// <inheritdoc/>
        public override int ParseText(int state, int line, string str, ref StringItemInfo[] colorData)
        {
            // Only colour data is produced here. The lexer state passes through unchanged, and
            // empty lines return at once without touching colorData.
            if (string.IsNullOrEmpty(str))
                return state;

            if (tokenizer.Initialized)
                tokenizer.ParseText(line, ref colorData);

            return state;
        }

        /// <inheritdoc/>
        public override void StopParsing()
        {
            base.StopParsing();

            // Each source is read into a local before it is cancelled and cleared, so the null
            // check and Cancel act on the same object even if a new request replaces the field
            // meanwhile.
            var tokenSource = parseTokenSource;
            if (tokenSource != null)
            {
                tokenSource.Cancel();
                parseTokenSource = null;
            }

            tokenSource = referenceTokenSource;
            if (tokenSource != null)
            {
                tokenSource.Cancel();
                referenceTokenSource = null;
            }

            tokenSource = codeRefactorTokenSource;
            if (tokenSource != null)
            {
                tokenSource.Cancel();
                codeRefactorTokenSource = null;
            }

            tokenSource = codeFixTokenSource;
            if (tokenSource != null)
            {
                tokenSource.Cancel();
                codeFixTokenSource = null;
            }

            tokenSource = completionTokenSource;
            if (tokenSource != null)
            {
                tokenSource.Cancel();
                completionTokenSource = null;
            }
        }

        /// <inheritdoc/>
        public override int Outline(IList<IRange> ranges)
        {
            // Returns only what the last semantic pass cached. When the cache is null, ranges is
            // left unchanged and 0 is returned; nothing is computed on demand.
            lock (cachedOutlineRangesSync)
            {
                if (cachedOutlineRanges != null)
                {
                    ranges.Clear();
                    foreach (var range in cachedOutlineRanges)
                    {
                        ranges.Add(range);
                    }

                    return ranges.Count;
                }
            }

            return 0;
        }

        /// <inheritdoc/>
        public override IList<ICodeFix> GetCodeFixes(ISyntaxError error, bool allDocuments = false)
        {
            // The text is pushed first so that fixes are computed against the current editor
            // content.
            UpdateDocument();

            var fixes = Repository.GetCodeFixesAtPosition(error);

            // Null means the repository offered no fixes at all. If fixes exist but all of their
            // changes target files that TryFindResolver skips, an empty list is returned instead.
            if (fixes == null || !fixes.Any())
                return null;

            var list = new List<ICodeFix>();
            // This is the canonical full path of this document, compared against each change's
            // file. With no FileName it is empty, so no change counts as this document.
            var path = !string.IsNullOrEmpty(FileName)
                ? new Uri(Path.GetFullPath(FileName)).LocalPath
                : string.Empty;
            // Resolvers are shared across all fixes, so each other file's text is fetched or read
            // from disk at most once per call.
            IDictionary<string, TextResolver> resolvers =
                new Dictionary<string, TextResolver>();
            foreach (CodeFixAction fix in fixes)
            {
                var codeFix = new CodeFix
                {
                    Description = fix.Description,
                };

                foreach (FileTextChanges change in fix.Changes)
                {
                    var filePath = change.FileName;
                    // TryFindResolver rewrites filePath to its full local form, so each TextUndo
                    // carries a normalised path rather than the repository's spelling.
                    var resolver = TryFindResolver(resolvers, path, ref filePath, allDocuments);

                    if (resolver != null)
                    {
                        // Offsets are converted with the resolver of the file the change belongs
                        // to, so points in another file are computed against that file's text.
                        foreach (TextChange c in change.TextChanges)
                        {
                            codeFix.TextChanges.Add(new TextUndo()
                            {
                                StartPt = resolver.TextToPoint(c.Span.Start),
                                EndPt = resolver.TextToPoint(c.Span.End),
                                Text = c.NewText,
                                FileName = filePath,
                            });
                        }
                    }
                }

                // A fix whose changes all fell in skipped files is dropped rather than offered
                // with no effect.
                if (codeFix.TextChanges.Count > 0)
                    list.Add(codeFix);
            }

            return list;
        }

        /// <inheritdoc/>
        public override IList<ICodeRefactor> GetCodeRefactors(Point startPos, Point endPos, bool allDocuments)
        {
            UpdateDocument();

            // Refactors are flattened to one entry per action. A refactor with two actions yields
            // two entries that share Name and Description but differ in ActionName.
            var refactors = Repository.GetApplicableRefactors(startPos, endPos);

            if (refactors == null || !refactors.Any())
                return null;

            var list = new List<ICodeRefactor>();

            foreach (ApplicableRefactorInfo refactor in refactors)
            {
                foreach (RefactorActionInfo refactorInfo in refactor.Actions)
                {
                    // No edits are computed here. TextChangesFunc defers the call to
                    // GetTextChangesForRefactor until the entry is applied.
                    var codeRefactor = new CodeRefactor()
                    {
                        Name = refactor.Name,
                        Description = refactor.Description,
                        ActionName = refactorInfo.Name,
                        ActionDescription = refactorInfo.Description,
                        Position = startPos,
                        EndPos = endPos,
                        TextChangesFunc = GetTextChangesForRefactor,
                    };

                    list.Add(codeRefactor);
                }
            }

            return list;
        }

        /// <inheritdoc/>
        public override int GetSyntaxErrors(IList<ISyntaxError> errors)
        {
            // Cached errors are copied when available. Otherwise they are computed directly below,
            // outside the lock; this also happens when ParseErrors is off, because that option
            // leaves the cache null.
            lock (cachedErrorsSync)
            {
                if (cachedErrors != null)
                {
                    errors.Clear();
                    foreach (var error in cachedErrors)
                    {
                        errors.Add(error);
                    }

                    return errors.Count;
                }
            }

            // Before the first semantic pass textResolver is null, so this adds nothing and the
            // result is the count of whatever errors already held.
            GetSyntaxErrorsInternal(errors);

            return errors.Count;
        }

        /// <inheritdoc/>
        public override void CodeCompletion(string text, StringItemInfo[] textData, Point position, CodeCompletionArgs e)
        {
            // With no document there is nothing to complete, so e is left untouched.
            if (Strings == null)
                return;

            // Cancelling the previous request makes its pending continuation throw
            // OperationCanceledException after its await, so it ends quietly without writing to
            // its arguments.
            if (completionTokenSource != null)
                completionTokenSource.Cancel();
            completionTokenSource = new CancellationTokenSource();

            // e.AllowAsync decides whether the repository calls run on the thread pool or on the
            // calling thread.
            DoCodeCompletion(text, position, e, completionTokenSource.Token, e.AllowAsync);
        }

        /// <summary>
        /// This method actually does code completion.
        /// </summary>
        /// <param name="text">Text of the current line.</param>
        /// <param name="position">Current caret position.</param>
        /// <param name="e">Completion parameters as input and output.</param>
        /// <param name="cancellationToken">A token to cancel completion request.</param>
        /// <param name="async">Executive method asynchroneously.</param>
        public async void DoCodeCompletion(
            string text,
            Point position,
            CodeCompletionArgs e,
            CancellationToken cancellationToken,
            bool async)
        {
            try
            {
                // The kind comes from the completion arguments; None leaves e unchanged apart from
                // this field.
                e.CompletionType = GetCompletionType(e);

                if (e.CompletionType == CodeCompletionType.None)
                    return;

                // NeedReparse forces a push even when documentChanged is false.
                if (e.NeedReparse)
                {
                    UpdateDocument(true);
                }

                switch (e.CompletionType)
                {
                    case CodeCompletionType.Members:
                    case CodeCompletionType.Dot:
                    case CodeCompletionType.List:
                        IEnumerable<CompletionEntry> completions = null;
                        if (async)
                        {
                            // Cancellation does not stop the running query. It is checked only
                            // after the await, and a cancelled result is thrown away.
                            await Task.Run(() => completions = Repository.GetCompletionsAtPosition(position));
                            cancellationToken.ThrowIfCancellationRequested();
                        }
                        else
                        {
                            completions = Repository.GetCompletionsAtPosition(position);
                        }

                        // When there are no completions, e.Provider and e.NeedShow are not set by
                        // this branch.
                        if (completions != null && completions.Any())
                        {
                            IListMembers list = new ListMembers();
                            // FillMembers also reports which entry to preselect, and that index is
                            // copied to SelIndex.
                            Repository.FillMembers(completions, list, position, out int selIndex);

                            e.Provider = list;
                            e.ToolTip = false;
                            list.ShowDescriptions = true;
                            list.SelIndex = selIndex;
                            e.NeedShow = list.Count > 0;
                            // Start and end span the identifier around the caret, so accepting an
                            // entry replaces the whole word rather than inserting into it.
                            e.StartPosition = CalculateListMembersPosition(position, text);
                            e.EndPosition = CalculateListMembersEndPosition(position, text);
                        }

                        break;

                    case CodeCompletionType.BraceComplete:
                        char key = e.KeyChar;

                        // The position checked is one character left of the caret, clamped to
                        // column 0, which is the quote just typed. When the repository accepts it,
                        // c is the closing character to insert.
                        if (Repository.IsValidBraceCompletionAtPosition(new Point(Math.Max(position.X - 1, 0), position.Y), key, out char c))
                        {
                            e.EndPosition = position;
                            e.StartPosition = position;
                            // Start and end are both the caret, so nothing is replaced. The
                            // inserted text is DefaultCaretAndSelectSymbol followed by the closing
                            // character c.
                            e.Provider = new BraceInfo { Brace = SyntaxConsts.DefaultCaretAndSelectSymbol.ToString() + c.ToString() };
                            e.SelIndex = 0;
                            e.Interval = 0;
                            e.NeedShow = true;
                        }

                        break;

                    case CodeCompletionType.ParameterInfo:
                    case CodeCompletionType.ChangedParameterInfo:

                        // Signature help is anchored at the caret for both the range start and the
                        // display position.
                        e.StartPosition = position;
                        e.DisplayPosition = position;
                        SignatureHelpItems items = null;
                        if (async)
                        {
                            await Task.Run(() => items = Repository.GetSignatureHelpItems(position));
                            cancellationToken.ThrowIfCancellationRequested();
                        }
                        else
                        {
                            items = Repository.GetSignatureHelpItems(position);
                        }

                        if (items != null && items.Items.Count > 0)
                        {
                            IParameterInfo parameterInfo = new ParameterInfo();
                            Repository.FillParameterInfo(items, parameterInfo, position);
                            e.Provider = parameterInfo;
                            e.ToolTip = true;
                            e.NeedShow = parameterInfo.Count > 0;
                        }

                        break;

                    case CodeCompletionType.QuickInfo:

                        // The async path fetches the raw QuickInfo on the thread pool and converts
                        // it on the continuation. The sync path uses the repository's one-step
                        // QuickInfo call.
                        if (async)
                        {
                            QuickInfo info = null;
                            await Task.Run(() => info = Repository.GetQuickInfoAtPosition(position));
                            cancellationToken.ThrowIfCancellationRequested();

                            e.Provider = Repository.GetQuickInfo(info);
                        }
                        else
                        {
                            e.Provider = Repository.QuickInfo(position);
                        }

                        e.NeedShow = e.Provider != null && e.Provider.Count > 0;
                        e.ToolTip = true;
                        // The tooltip is scheduled with the default completion delay rather than
                        // shown immediately.
                        e.Interval = SyntaxConsts.DefaultCompletionDelay;
                        break;

                    case CodeCompletionType.DocComment:

                        // This acts only when the line, with trailing whitespace trimmed, ends
                        // with the doc-comment prefix exactly at the caret.
                        string prefix = GetXmlComment();
                        if (prefix != string.Empty && IsCommentEndAt(text, prefix, position.X))
                        {
                            // BeginUpdate and EndUpdate bracket the temporary repository changes,
                            // and the finally block ensures EndUpdate runs on cancellation too.
                            BeginUpdate();
                            try
                            {
                                // The repository is given a copy of the text in which this line is
                                // blank, so the template is computed as if the comment start were
                                // absent. Strings itself is not changed.
                                bool removed = RemoveDocumentCommentAt(position.Y);

                                TextInsertion insert = null;
                                if (async)
                                {
                                    // The template is requested for column 0 of the caret line.
                                    await Task.Run(() => insert = Repository.GetDocCommentTemplateAtPosition(new Point(0, position.Y)));
                                    if (removed && cancellationToken.IsCancellationRequested)
                                        UpdateDocument(true);
                                    cancellationToken.ThrowIfCancellationRequested();
                                }
                                else
                                {
                                    insert = Repository.GetDocCommentTemplateAtPosition(new Point(0, position.Y));
                                }

                                if (insert != null)
                                {
                                    e.EndPosition = position;
                                    // The start backs up by the prefix length, clamped at 0, so
                                    // the template replaces the typed prefix. For a
                                    // three-character prefix with the caret at X=7, the range is
                                    // 4..7.
                                    e.StartPosition = new Point(Math.Max(0, position.X - prefix.Length), position.Y);
                                    e.Provider = new CommentInfo { Text = insert.NewText };
                                    e.NeedShow = e.Provider != null && e.Provider.Count > 0;
                                    e.SelIndex = 0;
                                }

                                // The blanked copy was pushed through UpdateDocument(string),
                                // which cleared documentChanged, so only a forced update restores
                                // the real text. The cancellation path above forces one as well
                                // before it throws.
                                if (removed)
                                    UpdateDocument(true);
                            }
                            finally
                            {
                                EndUpdate();
                            }
                        }

                        break;

                    case CodeCompletionType.CodeFix:
                        // Code fixes need the ISyntaxError passed in CustomData; anything else
                        // produces no provider.
                        var error = e.CustomData as ISyntaxError;
                        if (error != null)
                        {
                            IList<ICodeFix> fixes = null;
                            if (async)
                            {
                                await Task.Run(() => fixes = GetCodeFixes(error, e.AllowMultipleDocuments));
                                cancellationToken.ThrowIfCancellationRequested();
                            }
                            else
                            {
                                fixes = GetCodeFixes(error, e.AllowMultipleDocuments);
                            }

                            if (fixes != null && fixes.Count > 0)
                            {
                                CodeFixItems provider = new CodeFixItems();
                                Repository.FillCodeFixes(fixes, provider);
                                e.Provider = provider;
                                e.ToolTip = false;
                                e.Button = true;
                                provider.ShowDescriptions = true;
                                e.NeedShow = provider.Count > 0;
                            }
                        }

                        break;

                    case CodeCompletionType.Refactor:
                        IList<ICodeRefactor> refactors = null;
                        if (async)
                        {
                            // Refactors use the selection the caller placed in e.StartPosition and
                            // e.EndPosition, not the caret position.
                            await Task.Run(() => refactors = GetCodeRefactors(e.StartPosition, e.EndPosition, e.AllowMultipleDocuments));
                            cancellationToken.ThrowIfCancellationRequested();
                        }
                        else
                        {
                            refactors = GetCodeRefactors(e.StartPosition, e.EndPosition, e.AllowMultipleDocuments);
                        }

                        if (refactors != null && refactors.Count > 0)
                        {
                            CodeRefactorItems provider = new CodeRefactorItems();
                            Repository.FillCodeRefactors(refactors, provider);
                            e.Provider = provider;
                            e.ToolTip = false;
                            e.Button = true;
                            provider.ShowDescriptions = true;
                            e.NeedShow = provider.Count > 0;
                        }

                        break;
                }

                // Notification happens only when there is something to show and the caller asked
                // for it. A synchronous caller can instead read the results from e directly.
                if (e.NeedShow && e.Notify)
                    Notify(e); // schedule show later
            }
            catch (OperationCanceledException)
            {
            }
        }

        /// <summary>
        /// Gets a string with prefix for xml documentation comment.
        /// It is used to check when need to start auto completion in Xml comment.
        /// </summary>
        /// <returns>"///".</returns>
        public virtual string GetXmlComment()
        {
            return TypeScriptConsts.DefaultTypeScriptXmlCommentStart;
        }

        /// <inheritdoc/>
        public override bool SmartFormat(ref Point position, bool useSpace, int spacesInTab, ITextUndoList operations, string key = "")
        {
            if (Strings == null)
                return false;

            UpdateDocument();

            IEnumerable<TextChange> changes;
            int startIndex, index;
            string newText;

            // Without a key, the node holding the character before the caret is formatted. With a
            // key, the formatting is the one the repository computes after that keystroke at the
            // caret offset.
            if (string.IsNullOrEmpty(key))
            {
                // position of the characrer before the cursor
                startIndex = Repository.GetPositionOfLineAndCharacter(new Point(Math.Max(0, position.X - 1), position.Y));
                index = Repository.GetPositionOfLineAndCharacter(position);
                NodeData nd = Repository.GetSmartFormatSymbol(startIndex);
                if (nd == null)
                    return false;

                // The formatting range is the node's own start and end offsets, not the caret
                // line.
                int start = nd.Start, end = nd.End;
                changes = Repository.GetFormattingEditsForRange(start, end, useSpace, spacesInTab, true, out newText);
            }
            else
            {
                startIndex = Repository.GetPositionOfLineAndCharacter(position);
                index = startIndex;
                changes = Repository.GetFormattingEditsAfterKeystroke(startIndex, key, useSpace, spacesInTab, true, out newText);
            }

            // Each change becomes an undo operation whose points are resolved against the
            // unformatted editor lines.
            if (changes != null && changes.Any())
            {
                startIndex = index;
                var resolver = new TextResolver(Strings);

                foreach (var change in changes)
                {
                    operations.Add(new TextUndo(
                            resolver.TextToPoint(change.Span.Start),
                            resolver.TextToPoint(change.Span.End),
                            change.NewText));

                    // The caret offset shifts by each change that starts at or before the original
                    // caret. For a caret at 20 and a change replacing 10..14 with one character,
                    // the new offset is 20 - 4 + 1 = 17; changes starting after the caret leave it
                    // alone.
                    if (startIndex >= change.Span.Start)
                    {
                        index = index - (change.Span.End - change.Span.Start)
                            + change.NewText.Length;
                    }
                }

                // The shifted offset is resolved against the fully formatted text and clamped to
                // its length, giving the caret's new point.
                resolver = new TextResolver(newText);
                index = Math.Min(index, newText.Length);
                position = resolver.TextToPoint(index);

                return true;
            }

            // When there are no changes, the method returns false and leaves position as it was.
            return false;
        }

        /// <inheritdoc/>
        public override bool SmartFormat(ref Point start, ref Point end, bool useSpaces, int spacesInTab, bool extended, ITextUndoList operations)
        {
            if (Strings == null)
                return false;

            UpdateDocument();

            // This resolver reads the unformatted lines, so the change spans map to pre-format
            // points.
            var resolver = new TextResolver(Strings);
            int startIndex = Repository.GetPositionOfLineAndCharacter(start);
            int endIndex = Repository.GetPositionOfLineAndCharacter(end);
            var changes = Repository.GetFormattingEditsForRange(startIndex, endIndex, useSpaces, spacesInTab, true, out string newText);
            // index keeps the original end offset as the comparison point while endIndex
            // accumulates each shift, the same rule as the caret in the single-point overload.
            int index = endIndex;

            foreach (var change in changes)
            {
                operations.Add(new TextUndo(
                        resolver.TextToPoint(change.Span.Start),
                        resolver.TextToPoint(change.Span.End),
                        change.NewText));
                if (index >= change.Span.Start)
                {
                    endIndex = endIndex - (change.Span.End - change.Span.Start)
                        + change.NewText.Length;
                }
            }

            // Only the end point is moved; start keeps its value. The method returns true even
            // when there were no changes.
            resolver = new TextResolver(newText);
            endIndex = Math.Min(endIndex, newText.Length);
            end = resolver.TextToPoint(endIndex);
            return true;
        }

        /// <inheritdoc/>
        public override string GetSmartIndentString(int index, bool autoIndent, bool useSpaces, int spacesInTab)
        {
            UpdateDocument();

            // The argument is a line number: indentation is asked for column 0 of line index, and
            // the answer is a count of spaces.
            int newLineIndentInSpaces = Repository.GetIndentationAtPosition(new Point(0, index), useSpaces, spacesInTab);
            var tabAsSpaces = new string(' ', spacesInTab);
            string spaces = new string(' ', newLineIndentInSpaces);
            // With tabs, each full run of spacesInTab spaces becomes a tab and the remainder stays
            // as spaces. For example, 10 spaces with a tab width of 4 give two tabs and two
            // spaces.
            if (useSpaces)
                return spaces;
            else
                return spaces.Replace(tabAsSpaces, "\t");
        }

        /// <inheritdoc/>
        public override void PositionChanged(int x, int y, int deltaX, int deltaY)
        {
            base.PositionChanged(x, y, deltaX, deltaY);

            // The tokenizer receives the caret move together with the character under the caret,
            // which is '\0' outside the text.
            tokenizer.PositionChanged(x, y, deltaX, deltaY, GetCurrentChar(x, y));
        }

        /// <summary>
        /// Called to get guide lines.
        /// </summary>
        /// <param name="guideLines">A list to be filled with ranges.</param>
        /// <returns>Number of guide lines added.</returns>
        public override int GetStructureGuideLines(IList<IRange> guideLines)
        {
            // The list is cleared first, so a null cache yields an empty list here, unlike
            // Outline, which leaves its list untouched.
            guideLines.Clear();

            lock (cachedGuideLinesSync)
            {
                if (cachedGuideLines != null)
                    cachedGuideLines.GetRanges(guideLines);
            }

            return guideLines.Count;
        }

        /// <inheritdoc/>
        public override int FindReferences(Point position, IRangeList references, bool allDocuments = false)
        {
            // Found ranges are appended without clearing, so the returned count includes any
            // entries references already held.
            IRangeList found = FindReferences(position, allDocuments);
            if (found != null)
            {
                foreach (IRange range in found)
                {
                    references.Add(range);
                }
            }

            return references.Count;
        }

        /// <summary>
        /// Finds symbol references at the specified start position.
        /// </summary>
        /// <param name="position">Text position.</param>
        public override async void FindReferences(Point position)
        {
            // This overload searches only the current document, because allDocuments is false, and
            // reports the result for highlighting through Notify.
            if (referenceTokenSource != null)
                referenceTokenSource.Cancel();
            referenceTokenSource = new CancellationTokenSource();
            CancellationToken cancellationToken = referenceTokenSource.Token;

            try
            {
                // The token only prevents the search from starting once it is already cancelled. A
                // running search completes, and its result is discarded if a newer request
                // arrived.
                IRangeList found = await Task.Run(() => FindReferences(position, false), cancellationToken);
                if (cancellationToken.IsCancellationRequested)
                    return;

                if (found != null)
                {
                    Notify(new HighlightReferencesEventArgs(found));
                }
            }
            catch (OperationCanceledException)
            {
            }
        }

        /// <summary>
        /// Finds all refactors at the specified position.
        /// </summary>
        /// <param name="startPos">Start text position.</param>
        /// <param name="endPos">End text position.</param>
        /// <param name="allDocuments">Indicates whether error codes for all documents will be returned.</param>
        public override async void FindCodeRefactors(Point startPos, Point endPos, bool allDocuments = false)
        {
            // This follows the same pattern as FindReferences: a new request cancels the previous
            // one, and a superseded result is dropped without notification.
            if (codeRefactorTokenSource != null)
                codeRefactorTokenSource.Cancel();
            codeRefactorTokenSource = new CancellationTokenSource();
            CancellationToken cancellationToken = codeRefactorTokenSource.Token;

            try
            {
                IList<ICodeRefactor> refactors = await Task.Run(() => GetCodeRefactors(startPos, endPos, allDocuments), cancellationToken);
                if (cancellationToken.IsCancellationRequested)
                    return;

                if (refactors != null)
                {
                    Notify(new CodeRefactorEventArgs(startPos, endPos, refactors));
                }
            }
            catch (OperationCanceledException)
            {
            }
        }

        /// <summary>
        /// Finds all code fixes at the specified position.
        /// </summary>
        /// <param name="position">Text position.</param>
        /// <param name="error">Error for which code fix if needed.</param>
        /// <param name="allDocuments">Indicates whether error codes for all documents will be returned.</param>
        public override async void FindCodeFixes(Point position, ISyntaxError error, bool allDocuments = false)
        {
            // Code fixes use the same cancel-and-replace pattern and report through
            // CodeFixEventArgs together with the originating error and position.
            if (codeFixTokenSource != null)
                codeFixTokenSource.Cancel();
            codeFixTokenSource = new CancellationTokenSource();
            CancellationToken cancellationToken = codeFixTokenSource.Token;

            try
            {
                IList<ICodeFix> fixes = await Task.Run(() => GetCodeFixes(error, allDocuments), cancellationToken);
                if (cancellationToken.IsCancellationRequested)
                    return;

                if (fixes != null)
                {
                    Notify(new CodeFixEventArgs(position, error, fixes));
                }
            }
            catch (OperationCanceledException)
            {
            }
        }

        /// <inheritdoc/>
        public override IRange GetActiveStatementAt(Point position)
        {
            // With no statement at the position, an empty Range is returned rather than null.
            var span = Repository.GetBreakpointStatementAtPosition(position);

            if (span == null)
                return new Common.Range();

            Point start = Repository.GetLineAndCharacterOfPosition(span.Start);
            Point end = Repository.GetLineAndCharacterOfPosition(span.End);

            return new Common.Range(start, end);
        }

        /// <inheritdoc/>
        public override SymbolLocation FindDeclaration(Point position)
        {
            // Only the first definition the repository returns is used.
            DefinitionInfo info = TryFindDeclaration(position);

            if (info != null)
            {
                var path = !string.IsNullOrEmpty(FileName)
                    ? new Uri(Path.GetFullPath(FileName)).LocalPath
                    : string.Empty;
                var filePath = info.FileName;
                // allDocuments is true so that declarations in other files resolve, and no cache
                // is passed, so each call reads that file afresh. It returns null when that file's
                // text cannot be obtained.
                var resolver = TryFindResolver(null, path, ref filePath, true);

                if (resolver != null)
                {
                    position = resolver.TextToPoint(info.TextSpan.Start);
                    return new SymbolLocation()
                    {
                        FileName = filePath,
                        Line = position.Y,
                        Column = position.X,
                        Symbol = info,
                    };
                }
            }

            return null;
        }

        /// <summary>
        /// Determines whether it probably possible to find declaration of
        /// the symbol at the specified position.
        /// </summary>
        /// <param name="position">Text position.</param>
        /// <returns><b>true</b> if it probably possible to find declaration;
        /// otherwise <b>false</b>.
        /// </returns>
        public virtual bool CanFindDeclaration(Point position)
        {
            // This runs the same repository lookup as FindDeclaration, including the document
            // push, so it costs about as much as a real lookup.
            return TryFindDeclaration(position) != null;
        }

        /// <inheritdoc/>
        public override CodeCompletionType GetCompletionType(char ch)
        {
            // The explicit cases take precedence over CodeCompletionChars. ')' falls through to
            // the CodeCompletionChars check and then to the base mapping.
            switch (ch)
            {
                case '(':
                    return CodeCompletionType.ParameterInfo;
                case '"':
                case '\'':
                    return (Options & SyntaxOptions.AllowBraceCompletion)
                        == SyntaxOptions.AllowBraceCompletion
                        ? CodeCompletionType.BraceComplete
                        : CodeCompletionType.None;
                case '*':
                    return CodeCompletionType.DocComment;
                case ')':
                    break;
                case '.':
                    return CodeCompletionType.Dot;
            }

            // Any other character listed in CodeCompletionChars is treated like a dot and opens
            // the member list.
            if (Array.IndexOf(CodeCompletionChars, ch) >= 0)
                return CodeCompletionType.Dot;

            return base.GetCompletionType(ch);
        }

        /// <inheritdoc/>
        public override void ResetCodeCompletionChars()
        {
            CodeCompletionChars = TypeScriptConsts.DefaultTypeScriptCodeCompletionChars.ToCharArray();
        }

        /// <inheritdoc/>
        public override void ResetAutoIndentChars()
        {
            AutoIndentChars = TypeScriptConsts.DefaultTypeScriptAutoIndentChars.ToCharArray();
        }

        /// <inheritdoc/>
        public override void ResetSmartFormatChars()
        {
            SmartFormatChars = TypeScriptConsts.DefaultTypeScriptSmartFormatChars.ToCharArray();
        }

        /// <inheritdoc/>
        public override bool ShouldSerializeAutoIndentChars()
        {
            // This and the next checks compare the current characters, as a string, with the
            // TypeScript defaults that the matching Reset methods restore.
            return new string(AutoIndentChars)
                != TypeScriptConsts.DefaultTypeScriptAutoIndentChars;
        }

        /// <inheritdoc/>
        public override bool ShouldSerializeCodeCompletionChars()
        {
            return new string(CodeCompletionChars)
                != TypeScriptConsts.DefaultTypeScriptCodeCompletionChars;
        }

        /// <inheritdoc/>
        public override bool ShouldSerializeSmartFormatChars()
        {
            return new string(SmartFormatChars)
                != TypeScriptConsts.DefaultTypeScriptSmartFormatChars;
        }

        /// <inheritdoc/>
        public override bool ShouldSerializeOptions()
        {
            return !(Options == TypeScriptConsts.DefaultTypeScriptSyntaxOptions);
        }

        /// <summary>
        /// Determines whether some properties should be serialized or not.
        /// </summary>
        /// <returns><b>true</b> if some properties should be serialized; otherwise <b>false</b>.</returns>
        public virtual bool ShouldSerializeScriptKind()
        {
            // ScriptKind is serialised only when it differs from Ts, the value ResetScriptKind
            // restores.
            return !(ScriptKind == ScriptKind.Ts);
        }

        /// <inheritdoc/>
        public override void ResetOptions()
        {
            Options = TypeScriptConsts.DefaultTypeScriptSyntaxOptions;
        }

        /// <summary>
        /// Resets value of <see cref="ScriptKind"/> property to default.
        /// </summary>
        public virtual void ResetScriptKind()
        {
            ScriptKind = ScriptKind.Ts;
        }

        /// <inheritdoc/>
        public override void Update()
        {
            base.Update();

            // tokenizer is assigned only in the constructor body, so the check covers any call
            // made before that.
            if (tokenizer != null)
                tokenizer.UpdateTokens(Scheme);
        }

        /// <inheritdoc/>
        public override void Prepare(
            string fileName,
            IStringList lines,
            ISyntaxTree syntaxTree,
            bool useThread,
            PrepareReason reason = PrepareReason.OpenFile)
        {
            base.Prepare(fileName, lines, syntaxTree, useThread, reason);
            // Only text-editing reasons mark the document changed; other reasons leave
            // documentChanged as it is.
            if (reason == PrepareReason.InsertChar || reason == PrepareReason.DeleteChar
                || reason == PrepareReason.InsertLineBefore
                || reason == PrepareReason.InsertLineAfter)
                documentChanged = true;
        }

        /// <summary>
        /// Prepares the text tree.
        /// </summary>
        /// <param name="fileName">File name of the text.</param>
        /// <param name="first">A number of the first line to parse.</param>
        /// <param name="last">A number of line bound parser must stop.
        /// It can be greater then total number lines in text.</param>
        public override void StartParsing(string fileName, int first, int last)
        {
            base.StartParsing(fileName, first, last);

            // Tokens up to the last line are ensured synchronously when they are missing, with the
            // repository attached first so the tokenizer can use it.
            if (tokenizer.Initialized && !tokenizer.AlreadyParsed(last))
            {
                tokenizer.Repository = Repository;
                tokenizer.EnsureParsed(Strings, last);
            }
        }

        /// <summary>
        /// Parses the syntax.
        /// </summary>
        /// <param name="first">The first line of the range being parsed.</param>
        /// <param name="last">The last.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        public virtual async Task ParseSyntaxAsync(int first, int last, CancellationToken cancellationToken)
        {
            // The whole tokenizer pass runs on the thread pool. The token only prevents it from
            // starting, and ConfigureAwait(false) keeps the continuation off the caller's context.
            await Task.Run(() =>
            {
                tokenizer.Repository = Repository;
                tokenizer.Parse(Strings, first, last);
            }, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Parses the semantic.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        public virtual async Task ParseSemanticAsync(CancellationToken cancellationToken)
        {
            if (Strings == null)
                return;

            // One resolver snapshot of the lines is shared by the three producers, which run in
            // parallel, each filling its own cache under its own lock.
            textResolver = new TextResolver((IList<string>)Strings);
            var task1 = Task.Run(() => DoGetSyntaxErrors(), cancellationToken);
            var task2 = Task.Run(() => DoOutline(), cancellationToken);
            var task3 = Task.Run(() => DoProcessGuideLines(), cancellationToken);

            await Task.WhenAll(task1, task2, task3).ConfigureAwait(false);
        }

        /// <summary>
        /// Registers default assemblies using specified environment.
        /// </summary>
        /// <param name="technologyEnvironment">The environment.</param>
        public virtual void RegisterDefaultAssemblies(TechnologyEnvironment technologyEnvironment)
        {
            // This only forwards to the project given at construction, or to the default project.
            project.RegisterDefaultAssemblies(technologyEnvironment);
        }

        /// <summary>
        /// Parses and highlights only visible in current window
        /// text asynchronously.
        /// </summary>
        /// <param name="first">A number of the first line to parse.</param>
        /// <param name="last">A number of line bound parser must stop.
        /// It can be greater then total number lines in text.</param>
        protected async void ReparseTextAsync(int first, int last)
        {
            // The steps run in order: cancel the previous parse, push the text, tokenize, report
            // syntax, build semantic caches, report semantics, then raise OnTextParsed. A
            // cancellation between steps skips every later notification.
            if (parseTokenSource != null)
                parseTokenSource.Cancel();
            parseTokenSource = new CancellationTokenSource();
            CancellationToken cancellationToken = parseTokenSource.Token;

            try
            {
                UpdateDocument();
                await ParseSyntaxAsync(first, last, cancellationToken);
                cancellationToken.ThrowIfCancellationRequested();
                // The first notification passes false as its first argument, while the one after
                // the semantic pass passes true, so listeners can tell syntax-only results from
                // complete ones.
                if ((Options & SyntaxOptions.ParseAsync) != 0)
                    Notify(new SyntaxParserEventArgs(false, true, 0, int.MaxValue));

                // A cancelled semantic pass throws, or is caught by the check below, so
                // OnTextParsed is raised only for a reparse that finished.
                await ParseSemanticAsync(cancellationToken);
                if (cancellationToken.IsCancellationRequested)
                    return;

                if ((Options & SyntaxOptions.ParseAsync) != 0)
                    Notify(new SyntaxParserEventArgs(true, true, 0, int.MaxValue));

                OnTextParsed();
            }
            catch (OperationCanceledException)
            {
            }
        }

        /// <summary>
        /// Creates a instance of TypeScriptTokenizer.
        /// </summary>
        /// <returns>A instance of TypeScriptTokenizer.</returns>
        protected virtual TypeScriptTokenizer CreateTokenizer()
        {
            return new TypeScriptTokenizer();
        }

        /// <inheritdoc/>
        protected override void InitLexer()
        {
            // The TypeScript styles are added only after the base lexer initialisation has run.
            base.InitLexer();
            InitDefaultStyles();
        }

        /// <summary>
        /// Determines whether the specified text ends with the specified comment.
        /// </summary>
        /// <param name="text">Current line text.</param>
        /// <param name="comment">Start comment string symbol.</param>
        /// <param name="position">Current caret position.</param>
        /// <returns>true or false.</returns>
        protected virtual bool IsCommentEndAt(string text, string comment, int position)
        {
            // The caret must sit exactly at the end of the trimmed text. With text "a //  " and
            // comment "//", the trimmed length is 4, so only X=4 returns true.
            string trimmed = text.TrimEnd();
            return position == trimmed.Length && trimmed.EndsWith(comment);
        }

        /// <summary>
        /// Removes a generated document comment at the specified line.
        /// </summary>
        /// <param name="line">The line that can contain a generated document comment.</param>
        /// <returns><b>true</b> if generated document comment was removed; otherwise <b>false</b>.</returns>
        protected bool RemoveDocumentCommentAt(int line)
        {
            // A missing document or a line index out of range returns false and changes nothing.
            if (Strings == null || line < 0 || line >= Strings.Count)
                return false;

            string text = Strings[line];
            if (text.Trim().StartsWith("/**"))
            {
                var lines = new StringList();
                lines.Text = Strings.Text;
                lines[line] = string.Empty;

                UpdateDocument(lines.Text);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Updates repository document.
        /// </summary>
        /// <param name="update">A value indicating whether perform forcible updating
        /// event if document was not changed.</param>
        protected void UpdateDocument(bool update = false)
        {
            // Monitor locks are re-entrant, so the updateInProgress check, not the lock, is what
            // stops a nested call on the same thread from pushing again.
            lock (updateDocumentSync)
            {
                if (Strings == null)
                    return;

                // Without force, nothing is pushed unless an edit, a new Strings list or a new
                // FileName set documentChanged.
                if (updateInProgress || (!update && !documentChanged))
                    return;

                updateInProgress = true;
                try
                {
                    UpdateDocument(Strings.Text);
                }
                finally
                {
                    updateInProgress = false;
                }
            }
        }

        /// <summary>
        /// Updates repository document with text specified.
        /// </summary>
        /// <param name="text">The text.</param>
        protected void UpdateDocument(string text)
        {
            // The flag is cleared before the push, so an edit that lands during ReplaceDocument
            // sets it again and the next UpdateDocument resends the text.
            documentChanged = false;
            Repository.ReplaceDocument(Repository.FileName, text);
        }

        /// <summary>
        /// Determines whether repository has a document.
        /// </summary>
        /// <returns><b>true</b> if document exists; otherwise <b>false</b>.</returns>
        protected bool HasDocument()
        {
            // Returns false without touching Repository when no completion repository exists.
            return HasCompletionRepository && Repository.HasDocument(Repository.FileName);
        }

        /// <summary>
        /// Reparses syntax and semantic.
        /// </summary>
        /// <param name="withSemantic">Indicates whether to parse semantic.</param>
        protected void ReparseSyntax(bool withSemantic = true)
        {
            // This blocks the caller through Wait on both passes and covers the whole text, 0 to
            // int.MaxValue, with no cancellation.
            UpdateDocument();
            ParseSyntaxAsync(0, int.MaxValue, CancellationToken.None).Wait();
            if (withSemantic)
                ParseSemanticAsync(CancellationToken.None).Wait();
            if ((Options & SyntaxOptions.ParseAsync) != 0)
                Notify(new SyntaxParserEventArgs(true, withSemantic, 0, int.MaxValue));
        }

        /// <summary>
        /// Gets a character at the specified coordinates.
        /// </summary>
        /// <param name="x">Symbol at position x.</param>
        /// <param name="y">Symbol at position y.</param>
        /// <returns>A character at the specified coordinates.</returns>
        protected char GetCurrentChar(int x, int y)
        {
            // Returns '\0' for a missing document or for coordinates outside the text, including a
            // caret at the end of a line.
            if (Strings != null && y >= 0 && y < Strings.Count)
            {
                string s = Strings[y];

                if (x >= 0 && x < s.Length)
                    return s[x];
            }

            return '\0';
        }

        /// <inheritdoc/>
        protected override void InitDefaultStyles()
        {
            base.InitDefaultStyles();

            AddStyle("Types", TypeScriptConsts.DefaultTypeForeColor);
            AddStyle("Warnings", TypeScriptConsts.DefaultWarningsForeColor);
            AddStyle("XmlParams", TypeScriptConsts.DefaultXmlParamsForeColor);
        }

        /// <summary>
        /// Converts <see cref="DiagnosticCategory"/>
        /// value to appropriate <see cref="SyntaxErrorType"/>
        /// value.
        /// </summary>
        /// <param name="category">Category to convert.</param>
        /// <returns>Converted syntax error type.</returns>
        protected SyntaxErrorType GetErrorType(DiagnosticCategory category)
        {
            // Warning maps to Warning and Suggestion maps to Hint; every other category, including
            // Error, becomes Error.
            switch (category)
            {
                case DiagnosticCategory.Warning:
                    return SyntaxErrorType.Warning;
                case DiagnosticCategory.Suggestion:
                    return SyntaxErrorType.Hint;
            }

            return SyntaxErrorType.Error;
        }

        /// <summary>
        /// Gets a text changes for refactor.
        /// </summary>
        /// <param name="refactor">Refactor entry.</param>
        /// <param name="allDocuments">Indicates whether to include all documents into changes.</param>
        /// <returns>A collection of changes.</returns>
        protected IList<ITextUndo> GetTextChangesForRefactor(ICodeRefactor refactor, bool allDocuments)
        {
            // This is reached lazily through a CodeRefactor's TextChangesFunc. Null means the
            // repository returned no edit info; otherwise the list may be empty when every change
            // falls in a skipped file.
            RefactorEditInfo refactorEditInfo = Repository.GetTextChangesForRefactor(refactor);

            if (refactorEditInfo == null)
                return null;

            var list = new List<ITextUndo>();

            var path = !string.IsNullOrEmpty(FileName)
                ? new Uri(Path.GetFullPath(FileName)).LocalPath
                : string.Empty;
            IDictionary<string, TextResolver> resolvers =
                new Dictionary<string, TextResolver>();
            foreach (FileTextChanges change in refactorEditInfo.Changes)
            {
                var filePath = change.FileName;
                var resolver = TryFindResolver(resolvers, path, ref filePath, allDocuments);

                if (resolver != null)
                {
                    foreach (TextChange c in change.TextChanges)
                    {
                        list.Add(new TextUndo()
                        {
                            StartPt = resolver.TextToPoint(c.Span.Start),
                            EndPt = resolver.TextToPoint(c.Span.End),
                            Text = c.NewText,
                            FileName = filePath,
                        });
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Called to find symbol references at the specified start position.
        /// </summary>
        /// <param name="position">Text position.</param>
        /// <param name="allDocuments">Indicates whether error codes for all documents will be returned.</param>
        /// <returns>A collection of changed ranges.</returns>
        protected virtual IRangeList FindReferences(Point position, bool allDocuments = false)
        {
            // allDocuments chooses cross-file references; otherwise the search returns only
            // occurrences in the current document.
            UpdateDocument();

            IRangeList list = new RangeList();
            ReferenceEntry[] entries = allDocuments
                ? Repository.GetReferencesAtPosition(position).ToArray()
                : Repository.GetOccurrencesAtPosition(position).ToArray();

            if (entries != null && entries.Any())
            {
                var path = !string.IsNullOrEmpty(FileName)
                    ? new Uri(Path.GetFullPath(FileName)).LocalPath
                    : string.Empty;
                IDictionary<string, TextResolver> resolvers =
                    new Dictionary<string, TextResolver>();
                foreach (ReferenceEntry entry in entries)
                {
                    var filePath = entry.FileName;
                    var resolver = TryFindResolver(resolvers, path, ref filePath, allDocuments);
                    if (resolver != null)
                    {
                        Point start = resolver.TextToPoint(entry.TextSpan.Start);
                        Point end = resolver.TextToPoint(entry.TextSpan.End);
                        // Each range carries the text of the line where the reference starts, or
                        // an empty string if that line is out of range.
                        string text = start.Y >= 0 && start.Y < resolver.Strings.Count
                            ? resolver.Strings[start.Y]
                            : string.Empty;
                        var range = new FileRange(start, end, filePath, text);
                        list.Add(range);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Called to get syntax errors.
        /// </summary>
        /// <param name="errors">A <see cref="ISyntaxErrors"/> to be filled with syntax errors.</param>
        protected virtual void GetSyntaxErrorsInternal(IList<ISyntaxError> errors)
        {
            // Without a resolver from a semantic pass, no errors are added.
            if (textResolver == null)
                return;

            var diagnostics = Repository.GetDiagnostics();
            foreach (Diagnostic diagnostic in diagnostics)
            {
                // A diagnostic is dropped only when its numeric code appears in
                // SuppressedDiagnostics.
                if (suppressedDiagnosticsHashSet == null || !suppressedDiagnosticsHashSet.Contains(diagnostic.Code))
                {
                    // A null Start maps to offset 0. The end stays on the start line at X plus
                    // Length, and a null Length makes the sum null and the end column 0. For
                    // example, a start at (5,2) with Length 3 ends at (8,2).
                    Point p = textResolver.TextToPoint(diagnostic.Start ?? default(int));
                    ISyntaxError error = new SyntaxError(p, string.Empty, diagnostic.Message)
                    {
                        Range =
                        {
                            EndPoint = new Point((p.X + diagnostic.Length) ?? default(int), p.Y),
                        },
                        ErrorCode = diagnostic.Code.ToString(),
                        ErrorType = GetErrorType(diagnostic.Category),
                    };
                    errors.Add(error);
                }
            }
        }

        /// <summary>
        /// Called to build outlining ranges.
        /// </summary>
        /// <param name="ranges">A list to be filled with ranges.</param>
        protected virtual void OutlineInternal(IList<IRange> ranges)
        {
            if (textResolver == null)
                return;

            // Every outlining span becomes a range with level 1 and the span's DisplayName.
            var items = Repository.GetOutliningSpans();
            foreach (OutliningSpan item in items)
            {
                // Both ends are mapped with the same resolver snapshot the semantic pass built, so
                // the ranges describe the lines as they were when the pass started.
                ranges.Add(new OutlineRange(
                    textResolver.TextToPoint(item.Span.Start),
                    textResolver.TextToPoint(item.Span.End),
                    1,
                    item.DisplayName));
            }
        }

        /// <summary>
        /// Called to build guide lines.
        /// </summary>
        /// <param name="guideLines">A list to be filled with ranges.</param>
        protected virtual void ProcessGuideLinesInternal(IList<IRange> guideLines)
        {
            // A null node list from the repository leaves the guide lines empty.
            IList<NodeData> nodes = Repository.GetStructureGuideNode();

            if (nodes == null)
                return;

            ProcessGuideLines(guideLines, nodes);
        }

        /// <summary>
        /// Calculates guidelines from a graph.
        /// </summary>
        /// <param name="ranges">A collection to save calculated guidelines.</param>
        /// <param name="nodes">A sizes graph.</param>
        protected virtual void ProcessGuideLines(IList<IRange> ranges, IList<NodeData> nodes)
        {
            if (nodes == null)
                return;

            if (textResolver == null)
                return;

            // Each node becomes one flat range from its start to its end offset.
            foreach (var size in nodes)
            {
                var range = new Common.Range(
                    textResolver.TextToPoint(size.Start),
                    textResolver.TextToPoint(size.End));
                ranges.Add(range);
            }
        }

        /// <summary>
        /// The new collection is filled inside the lock, so GetSyntaxErrors, which takes the same
        /// lock, never copies a half-filled cache.
        /// </summary>
        private void DoGetSyntaxErrors()
        {
            lock (cachedErrorsSync)
            {
                if ((Options & SyntaxOptions.ParseErrors) != 0)
                {
                    // With ParseErrors off, the cache is set to null, and GetSyntaxErrors then
                    // computes errors on demand instead.
                    cachedErrors = new SyntaxErrors();
                    GetSyntaxErrorsInternal(cachedErrors);
                }
                else
                {
                    cachedErrors = null;
                }
            }
        }

        /// <summary>
        /// Builds outline ranges under their own lock; with Outlining off the cache is null and
        /// Outline returns 0.
        /// </summary>
        private void DoOutline()
        {
            lock (cachedOutlineRangesSync)
            {
                if ((Options & SyntaxOptions.Outlining) != 0)
                {
                    cachedOutlineRanges = new List<IRange>();
                    OutlineInternal(cachedOutlineRanges);
                }
                else
                {
                    cachedOutlineRanges = null;
                }
            }
        }

        /// <summary>
        /// Builds guide lines under their own lock; with StructureGuidelines off the cache is null
        /// and GetStructureGuideLines returns an empty list.
        /// </summary>
        private void DoProcessGuideLines()
        {
            lock (cachedGuideLinesSync)
            {
                if ((Options & SyntaxOptions.StructureGuidelines) != 0)
                {
                    cachedGuideLines = new RangeList();
                    ProcessGuideLinesInternal(cachedGuideLines);
                }
                else
                {
                    cachedGuideLines = null;
                }
            }
        }

        /// <summary>
        /// Walks left from the character before the caret over letters and digits to find where the
        /// word starts. For "foo.barBaz" with the caret at X=7, it steps back from index 6 to the
        /// '.' at 3 and returns X=4.
        /// </summary>
        private Point CalculateListMembersPosition(Point position, string text)
        {
            if (text.Length == 0)
                return position;

            bool letter = false;
            int i;
            // The clamp keeps the start inside the line. At X=0 the scan begins at index 0, and
            // past the end it begins at the last character.
            for (i = MathUtilities.Clamp(position.X - 1, 0, text.Length - 1); i >= 0; i--)
            {
                if (!char.IsLetterOrDigit(text[i]))
                    break;

                letter = true;
            }

            // When no letter or digit precedes the caret, the caret itself is the start.
            // Characters such as '_' and '$' end the scan.
            if (!letter)
            {
                return position;
            }

            return new Point(i + 1, position.Y);
        }

        /// <summary>
        /// Walks right from the caret over letters and digits. For "foo.barBaz" with the caret at
        /// X=7, it runs from 'B' to the line end and returns X=10, so the list replaces "barBaz".
        /// </summary>
        private Point CalculateListMembersEndPosition(Point position, string text)
        {
            if (text.Length == 0)
                return position;

            int length = text.Length;
            int i;
            bool letter = false;
            // The clamp makes a caret past the line end start at the last character.
            for (i = MathUtilities.Clamp(position.X, 0, text.Length - 1); i < length; i++)
            {
                if (!char.IsLetterOrDigit(text[i]))
                    break;

                letter = true;
            }

            if (!letter)
            {
                return position;
            }

            // Math.Max keeps the end from falling before the caret when the clamp moved the scan
            // start left of it.
            return new Point(Math.Max(i, position.X), position.Y);
        }

        /// <summary>
        /// The text is pushed first, and only the first of possibly several declarations is used.
        /// </summary>
        private DefinitionInfo TryFindDeclaration(Point position)
        {
            UpdateDocument();

            var definitions = Repository.FindDeclarations(position);
            var info = definitions?.FirstOrDefault();

            return info;
        }

        /// <summary>
        /// Maps a repository file name to a resolver for that file's text and rewrites path to its
        /// full local form. Non-canonical files are refused unless allDocuments is set, and results
        /// are cached by path when a dictionary is given.
        /// </summary>
        private TextResolver TryFindResolver(IDictionary<string, TextResolver> resolvers, string canonicalPath, ref string path, bool allDocuments)
        {
            var filePath = PathUtilities.NormalizePathSeparators(path);

            // A name beginning with the directory separator gets a "." prefix, so GetFullPath
            // resolves it against the current directory instead of the drive root.
            if (filePath != string.Empty && filePath[0] == Path.DirectorySeparatorChar)
                filePath = "." + filePath;

            path = new Uri(Path.GetFullPath(filePath)).LocalPath;

            // The comparison ignores case, so a difference in letter case alone still identifies
            // this document.
            bool canonical = path.Equals(canonicalPath, StringComparison.OrdinalIgnoreCase);

            // Without allDocuments, anything outside this document gets no resolver, and its
            // changes or references are skipped.
            if (!allDocuments && !canonical)
                return null;

            if (!canonical && string.IsNullOrEmpty(path))
                return null;

            TextResolver resolver = null;
            if (resolvers == null || !resolvers.TryGetValue(path, out resolver))
            {
                // This document is resolved against the editor lines, so unsaved edits are
                // reflected.
                if (canonical)
                {
                    resolver = new TextResolver(Strings);
                }
                else
                {
                    // Other files use the repository's copy first and fall back to the file on
                    // disk. When neither exists, the result is null.
                    var docText = Repository.GetDocumentText(path);
                    if (docText == null && File.Exists(path))
                        docText = File.ReadAllText(path);

                    if (docText != null)
                        resolver = new TextResolver(docText);
                }

                // Only successful resolvers are cached, so a file that could not be read is tried
                // again on its next occurrence.
                if (resolvers != null && resolver != null)
                    resolvers[path] = resolver;
            }

            return resolver;
        }
    }
}
