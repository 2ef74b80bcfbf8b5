/*
 * Turns the script object returned by the parser's getSignatureHelpItems into a SignatureHelpItems
 * value. Each item and each of its parameters is mapped through ParserProxyHelpers, and an
 * undefined result or any exception gives null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Veldevik.Common.TypeScript.Types;

namespace Veldevik.Common.TypeScript.Native
{
    /// <summary>
    /// Provides <see cref="SignatureHelpItems"/> objects from parser instance.
    /// </summary>
    public static class SignatureHelpItemsProxy
    {
        /// <summary>
        /// Get most recent SignatureHelpItems info.
        /// </summary>
        public static SignatureHelpItems GetSignatureHelpItems(
            dynamic parser,
            string fileName,
            Point position)
        {
            try
            {
                // The point's Y is passed before its X, so the script receives the coordinates in
                // that order.
                dynamic o = parser.getSignatureHelpItems(fileName, position.Y, position.X);

                // An undefined result has no members to read, so it is returned as null before any
                // mapping.
                if (o is Microsoft.ClearScript.Undefined)
                    return null;

                // Builds one SignatureHelpItem per script item; isVariadic goes through dynamic
                // binding without a cast.
                Func<dynamic, SignatureHelpItem> signatureHelpItem = x
                   => new SignatureHelpItem(
                        ParserProxyHelpers.GetSymbolDisplayParts(x.prefixDisplayParts),
                        ParserProxyHelpers.GetSymbolDisplayParts(x.suffixDisplayParts),
                        ParserProxyHelpers.GetSymbolDisplayParts(x.separatorDisplayParts),
                        ParserProxyHelpers.GetSymbolDisplayParts(x.documentation),
                        GetParameters(x.parameters),
                        ParserProxyHelpers.GetJsDocTags(x.tags),
                        x.isVariadic);

                var items = ParserProxyHelpers.JsArrayToEnumerable(o.items, signatureHelpItem);
                // The three index values are cast to int, so a script value that cannot be
                // converted throws and ends in the catch.
                return new SignatureHelpItems(
                    items,
                    ParserProxyHelpers.GetTextSpan(o.applicableSpan),
                    (int)o.selectedItemIndex,
                    (int)o.argumentIndex,
                    (int)o.argumentCount);
            }
            catch
            {
                // Returning null here makes a failed call look the same as an undefined result to
                // the caller.
                return null;
            }
        }

        /// <summary>
        /// Maps a script array of parameters into SignatureHelpParameter values in array order.
        /// </summary>
        private static IEnumerable<SignatureHelpParameter> GetParameters(dynamic parameters)
        {
            Func<dynamic, SignatureHelpParameter> signatureHelpParameter = x
                => new SignatureHelpParameter(
                    x.name,
                    ParserProxyHelpers.GetSymbolDisplayParts(x.documentation),
                    ParserProxyHelpers.GetSymbolDisplayParts(x.displayParts),
                    x.isOptional);

            return ParserProxyHelpers.JsArrayToEnumerable(parameters, signatureHelpParameter);
        }
    }
}
