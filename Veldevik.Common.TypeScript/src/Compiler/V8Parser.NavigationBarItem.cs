/*
 * Converts a navigation bar item, received from the V8 script engine as a dynamic object, into a
 * NavigationBarItem by copying its fields and converting its spans and, optionally, its child
 * items recursively.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.ClearScript;
using Microsoft.ClearScript.V8;

using Veldevik.Common.TypeScript.Types;
using Veldevik.Common.TypeScript.Native;

namespace Veldevik.Common.TypeScript.Compiler
{
    public partial class V8Parser : IDisposable
    {
        private static NavigationBarItem GetNavigationBarItem(dynamic item, bool recursive = true)
        {
            // When recursive is false, child items are never read and the result gets null
            // children rather than an empty array.
            IEnumerable<NavigationBarItem> childItems = recursive ? ParserProxyHelpers
                .JsEnumerableToEnumerable(item.childItems, new Func<dynamic, NavigationBarItem>((x) => GetNavigationBarItem(x, recursive))) : null;

            IEnumerable<TextSpan> spans = ParserProxyHelpers.JsEnumerableToEnumerable(
                item.spans, new Func<dynamic, TextSpan>((x) => ParserProxyHelpers.GetTextSpan(x)));

            // These casts on dynamic members are resolved at runtime, so a script property of an
            // unexpected type fails here.
            return new NavigationBarItem(

                (string)item.text,
                new ScriptElementKind((string)item.kind),
                (string)item.kindModifiers,
                spans.ToArray(),
                childItems != null ? childItems.ToArray() : null,
                (int)item.indent,
                (bool)item.bolded,
                (bool)item.grayed);
        }
    }
}
