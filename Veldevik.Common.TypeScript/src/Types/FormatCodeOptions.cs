/*
 * Turns formatting options handed over from the script into typed, settable properties. Each
 * argument passes through As, which keeps it only when it already has the target type and
 * otherwise falls back to false, 0 or null, so no argument ever makes the constructor throw. The
 * properties stay writable, so a caller can adjust options after construction.
 */
namespace Veldevik.Common.TypeScript.Types
{
    /// <summary>
    /// Formatting options in the compiler's PascalCase option names. The constructor takes the values as the script hands them
    /// (a missing value is undefined and gives the type's default).
    /// </summary>
    public class FormatCodeOptions
    {
        /// <summary>
        /// Arguments are matched by position only, and every parameter is object, so swapping two
        /// of them (two flags, or indentSize and tabSize) compiles and runs without error but
        /// silently exchanges the options.
        /// </summary>
        public FormatCodeOptions(
            object insertSpaceAfterCommaDelimiter,
            object insertSpaceAfterSemicolonInForStatements,
            object insertSpaceBeforeAndAfterBinaryOperators,
            object insertSpaceAfterConstructor,
            object insertSpaceAfterKeywordsInControlFlowStatements,
            object insertSpaceAfterFunctionKeywordForAnonymousFunctions,
            object insertSpaceAfterOpeningAndBeforeClosingNonemptyParenthesis,
            object insertSpaceAfterOpeningAndBeforeClosingNonemptyBrackets,
            object insertSpaceAfterOpeningAndBeforeClosingNonemptyBraces,
            object insertSpaceAfterOpeningAndBeforeClosingTemplateStringBraces,
            object insertSpaceAfterOpeningAndBeforeClosingJsxExpressionBraces,
            object insertSpaceAfterTypeAssertion,
            object insertSpaceBeforeFunctionParenthesis,
            object placeOpenBraceOnNewLineForFunctions,
            object placeOpenBraceOnNewLineForControlBlocks,
            object insertSpaceBeforeTypeAnnotation,
            object baseIndentSize,
            object indentSize,
            object tabSize,
            object newLineCharacter,
            object convertTabsToSpaces,
            object indentStyle)
        {
            // Flags that are missing or not a bool become false, which cannot be told apart from
            // an explicit false afterwards.
            InsertSpaceAfterCommaDelimiter = As<bool>(insertSpaceAfterCommaDelimiter);
            InsertSpaceAfterSemicolonInForStatements = As<bool>(insertSpaceAfterSemicolonInForStatements);
            InsertSpaceBeforeAndAfterBinaryOperators = As<bool>(insertSpaceBeforeAndAfterBinaryOperators);
            InsertSpaceAfterConstructor = As<bool>(insertSpaceAfterConstructor);
            InsertSpaceAfterKeywordsInControlFlowStatements = As<bool>(insertSpaceAfterKeywordsInControlFlowStatements);
            InsertSpaceAfterFunctionKeywordForAnonymousFunctions = As<bool>(insertSpaceAfterFunctionKeywordForAnonymousFunctions);
            InsertSpaceAfterOpeningAndBeforeClosingNonemptyParenthesis = As<bool>(insertSpaceAfterOpeningAndBeforeClosingNonemptyParenthesis);
            InsertSpaceAfterOpeningAndBeforeClosingNonemptyBrackets = As<bool>(insertSpaceAfterOpeningAndBeforeClosingNonemptyBrackets);
            InsertSpaceAfterOpeningAndBeforeClosingNonemptyBraces = As<bool>(insertSpaceAfterOpeningAndBeforeClosingNonemptyBraces);
            InsertSpaceAfterOpeningAndBeforeClosingTemplateStringBraces = As<bool>(insertSpaceAfterOpeningAndBeforeClosingTemplateStringBraces);
            InsertSpaceAfterOpeningAndBeforeClosingJsxExpressionBraces = As<bool>(insertSpaceAfterOpeningAndBeforeClosingJsxExpressionBraces);
            InsertSpaceAfterTypeAssertion = As<bool>(insertSpaceAfterTypeAssertion);
            InsertSpaceBeforeFunctionParenthesis = As<bool>(insertSpaceBeforeFunctionParenthesis);
            PlaceOpenBraceOnNewLineForFunctions = As<bool>(placeOpenBraceOnNewLineForFunctions);
            PlaceOpenBraceOnNewLineForControlBlocks = As<bool>(placeOpenBraceOnNewLineForControlBlocks);
            InsertSpaceBeforeTypeAnnotation = As<bool>(insertSpaceBeforeTypeAnnotation);
            // The sizes need a boxed int: a boxed double such as 4.0 or a string "4" fails the
            // type test and yields 0.
            BaseIndentSize = As<int>(baseIndentSize);
            IndentSize = As<int>(indentSize);
            TabSize = As<int>(tabSize);
            // Any value that is not a string, such as a number, gives null rather than its text.
            NewLineCharacter = As<string>(newLineCharacter);
            ConvertTabsToSpaces = As<bool>(convertTabsToSpaces);
            // Kept as a plain int with no range check, so any int passes through unchanged, for
            // example 7.
            IndentStyle = As<int>(indentStyle);
        }

        public bool InsertSpaceAfterCommaDelimiter { get; set; }

        public bool InsertSpaceAfterSemicolonInForStatements { get; set; }

        public bool InsertSpaceBeforeAndAfterBinaryOperators { get; set; }

        public bool InsertSpaceAfterConstructor { get; set; }

        public bool InsertSpaceAfterKeywordsInControlFlowStatements { get; set; }

        public bool InsertSpaceAfterFunctionKeywordForAnonymousFunctions { get; set; }

        public bool InsertSpaceAfterOpeningAndBeforeClosingNonemptyParenthesis { get; set; }

        public bool InsertSpaceAfterOpeningAndBeforeClosingNonemptyBrackets { get; set; }

        public bool InsertSpaceAfterOpeningAndBeforeClosingNonemptyBraces { get; set; }

        public bool InsertSpaceAfterOpeningAndBeforeClosingTemplateStringBraces { get; set; }

        public bool InsertSpaceAfterOpeningAndBeforeClosingJsxExpressionBraces { get; set; }

        public bool InsertSpaceAfterTypeAssertion { get; set; }

        public bool InsertSpaceBeforeFunctionParenthesis { get; set; }

        public bool PlaceOpenBraceOnNewLineForFunctions { get; set; }

        public bool PlaceOpenBraceOnNewLineForControlBlocks { get; set; }

        public bool InsertSpaceBeforeTypeAnnotation { get; set; }

        public int BaseIndentSize { get; set; }

        public int IndentSize { get; set; }

        public int TabSize { get; set; }

        public string NewLineCharacter { get; set; }

        public bool ConvertTabsToSpaces { get; set; }

        public int IndentStyle { get; set; }

        /// <summary>
        /// A type test with no conversion: for bool, true and false pass while null or "true" give
        /// false; for int, 2 passes while 2L or 2.0 give 0; for string, null stays null.
        /// </summary>
        private static T As<T>(object value) => value is T t ? t : default;
    }
}
