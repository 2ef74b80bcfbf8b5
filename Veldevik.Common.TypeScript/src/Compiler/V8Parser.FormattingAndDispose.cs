/*
 * Turns dynamic objects returned by the ClearScript V8 engine into .NET values and releases that
 * engine. Formatting edits become TextChange values, and navigation trees are built recursively
 * from script objects. Dispose clears the parser and engine fields shared with the rest of the
 * class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Veldevik.Common.TypeScript.Native;
using Veldevik.Common.TypeScript.Types;
using Microsoft.ClearScript.V8;

namespace Veldevik.Common.TypeScript.Compiler
{
    public partial class V8Parser : IDisposable
    {
        public IEnumerable<TextChange> GetFormattingEditsImplementation(string fileName, Func<object> action)
        {
            // The action is invoked once. Its result is read as a script array whose items carry
            // span and newText.
            dynamic edits = action();
            Func<dynamic, TextChange> selector = x =>
            new TextChange(ParserProxyHelpers.GetTextSpan(x.span), x.newText);
            return ParserProxyHelpers.JsArrayToEnumerable(edits, selector);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                parser = null;
                // The null check and the reset to null let a second Dispose call pass without
                // touching the engine again.
                if (engine != null)
                {
                    engine.Dispose();
                    engine = null;
                }
            }
        }

        static NavigationTree GetNavigationTree(dynamic tree, bool recursive = true)
        {
            IEnumerable<NavigationTree> childItems = null;
            if (recursive)
            {
                Func<dynamic, NavigationTree> childSelector = x =>
                GetNavigationTree(x, recursive);
                childItems = ParserProxyHelpers.JsEnumerableToEnumerable(tree.childItems, childSelector);
            }
            Func<dynamic, TextSpan> spanSelector = x => ParserProxyHelpers.GetTextSpan(x);
            IEnumerable<TextSpan> resultSpans = ParserProxyHelpers.JsEnumerableToEnumerable(tree.spans, spanSelector);
            // When recursive is false, childItems stays null, so the node gets null children
            // rather than an empty array.
            return new NavigationTree((string)tree.text, new ScriptElementKind((string)tree.kind), (string)tree.kindModifiers, resultSpans.ToArray(), childItems?.ToArray());
        }

    }
}
