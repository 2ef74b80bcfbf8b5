/*
 * Represents one piece of display text tagged with its kind; the kind type only forwards its
 * string to the StringWrapper base.
 */
using System;
using Veldevik.Common.TypeScript.Helpers;

namespace Veldevik.Common.TypeScript.Types
{
    public class SymbolDisplayPart
    {
        public SymbolDisplayPart(string text, SymbolDisplayPartKind kind)
        {
            Text = text;
            Kind = kind;
        }

        public string Text { get; }

        public SymbolDisplayPartKind Kind { get; }

        /// <summary>
        /// String.Format renders a null Kind or Text as an empty string, so the result always
        /// contains the colon and space.
        /// </summary>
        public override string ToString() => String.Format("{0}: {1}", Kind, Text);
    }

    public class SymbolDisplayPartKind : StringWrapper
    {
        public SymbolDisplayPartKind(string value)
            : base(value)
        {
        }
    }
}
