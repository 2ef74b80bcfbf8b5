/*
 * Converts objects returned from a script engine through ClearScript `dynamic` values into .NET
 * types: text spans and change ranges, line/character positions held in `Point`, formatting
 * options, and sequences of display parts, JSDoc tags and highlight spans. The two array helpers
 * map each element lazily and yield nothing for null or ClearScript `Undefined`. The tag,
 * display-part and highlight converters are built on `JsArrayToEnumerable`. Positions use `Point`
 * with X as the character and Y as the line.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Veldevik.Common.TypeScript.Types;

namespace Veldevik.Common.TypeScript.Native
{
    internal static class ParserProxyHelpers
    {
        public static TextChangeRange GetTextRange(dynamic textChangeRange)
        {
            // The nested span goes through `GetTextSpan`, and `newLength` is cast to int.
            return new TextChangeRange(
                GetTextSpan(textChangeRange.span),
                (int)textChangeRange.newLength);
        }

        public static TextSpan GetTextSpan(dynamic textSpan)
        {
            return TextSpan.FromJs(textSpan);
        }

        public static int GetPositionOfLineAndCharacter(
            dynamic sourceFile,
            Point position)
        {
            return sourceFile.getPositionOfLineAndCharacter(
                position.Y,
                position.X);
        }

        public static Point GetLineAndCharacterOfPosition(
            dynamic sourceFile,
            int position)
        {
            dynamic point = sourceFile.getLineAndCharacterOfPosition(
                position);
            // This mirrors `GetPositionOfLineAndCharacter`, with character as X and line as Y, so
            // a position can be converted to a point and back.
            return new Point(point.character, point.line);
        }

        public static FormatCodeOptions GetFormatCodeOptions(dynamic option)
        {
            // Members are read dynamically under the exact names given and passed by position, so
            // their order must match the `FormatCodeOptions` constructor parameters.
            return new FormatCodeOptions(
                option.InsertSpaceAfterCommaDelimiter,
                option.InsertSpaceAfterSemicolonInForStatements,
                option.InsertSpaceBeforeAndAfterBinaryOperators,
                option.InsertSpaceAfterConstructor,
                option.InsertSpaceAfterKeywordsInControlFlowStatements,
                option.InsertSpaceAfterFunctionKeywordForAnonymousFunctions,
                option.InsertSpaceAfterOpeningAndBeforeClosingNonemptyParenthesis,
                option.InsertSpaceAfterOpeningAndBeforeClosingNonemptyBrackets,
                option.InsertSpaceAfterOpeningAndBeforeClosingNonemptyBraces,
                option.InsertSpaceAfterOpeningAndBeforeClosingTemplateStringBraces,
                option.InsertSpaceAfterOpeningAndBeforeClosingJsxExpressionBraces,
                option.InsertSpaceAfterTypeAssertion,
                option.InsertSpaceBeforeFunctionParenthesis,
                option.PlaceOpenBraceOnNewLineForFunctions,
                option.PlaceOpenBraceOnNewLineForControlBlocks,
                option.insertSpaceBeforeTypeAnnotation,
                option.BaseIndentSize,
                option.IndentSize,
                option.TabSize,
                option.NewLineCharacter,
                option.ConvertTabsToSpaces,
                option.IndentStyle);
        }

        public static IEnumerable<T> JsArrayToEnumerable<T>(
            dynamic array,
            Func<dynamic, T> mapping)
        {
            // Because this is an iterator, the null/`Undefined` check runs on first enumeration,
            // not when the method is called.
            if (array == null || array is Microsoft.ClearScript.Undefined)
                yield break;

            // `array.length` is read from the script object on every pass of the loop.
            for (int i = 0; i < array.length; i++)
                yield return mapping(array[i]);
        }

        public static IEnumerable<T> JsEnumerableToEnumerable<T>(
            dynamic array,
            Func<dynamic, T> mapping)
        {
            if (array == null || array is Microsoft.ClearScript.Undefined)
                yield break;

            // This relies on the dynamic object being enumerable from .NET, for script collections
            // that are not indexed by position.
            foreach (var item in array)
                yield return mapping(item);
        }

        public static T ToNullable<T>(dynamic o)
            where T : class
        {
            // Only `Undefined` is caught here; any other value, null included, goes to the cast.
            if (o is Microsoft.ClearScript.Undefined)
                return default;

            return (T)o;
        }

        public static T? ToNullableValue<T>(dynamic o)
            where T : struct
        {
            // `Undefined` yields a nullable with no value; anything else is unboxed to T.
            if (o is Microsoft.ClearScript.Undefined)
                return default;

            return (T)o;
        }

        public static IEnumerable<JsDocTagInfo> GetJsDocTags(dynamic tags)
        {
            // A tag whose `text` is `Undefined` gets null rather than an empty sequence.
            return JsArrayToEnumerable(tags, new Func<dynamic, JsDocTagInfo>(x => new JsDocTagInfo(
                x.name,
                x.text is Microsoft.ClearScript.Undefined
                ? null
                : GetSymbolDisplayParts(x.text))));
        }

        public static string GetDisplayName(
            IEnumerable<SymbolDisplayPart> parts)
        {
            // Returns the first part whose kind is "keyword" or ends in "Name" other than
            // "className". For [punctuation "(", methodName "foo"], this returns "foo". With no
            // match, it returns an empty string.
            foreach (var part in parts)
            {
                var kind = part.Kind.Value;
                if (kind == "keyword"
                    || (kind.EndsWith("Name")
                    && kind != "className"))
                    return part.Text;
            }

            return string.Empty;
        }

        public static IEnumerable<SymbolDisplayPart> GetSymbolDisplayParts(dynamic parts)
        {
            // Wrapping the raw kind string lets `GetDisplayName` read it back through
            // `Kind.Value`.
            return JsArrayToEnumerable(parts, new Func<dynamic, SymbolDisplayPart>(x => new SymbolDisplayPart(
                x.text,
                new SymbolDisplayPartKind(x.kind))));
        }

        public static IEnumerable<TextSpan> GetHighlightSpans(dynamic spans)
        {
            // Each highlight item carries its span in the `textSpan` member.
            return JsArrayToEnumerable(spans, new Func<dynamic, TextSpan>(x => GetTextSpan(x.textSpan)));
        }
    }
}
