using System.Collections.Generic;
using Veldevik.Common.TypeScript.Helpers;

namespace Veldevik.Common.TypeScript.Types
{
    /// <summary>
    /// A JsDoc tag name with its display parts.
    /// </summary>
    public class JsDocTagInfo
    {
        public JsDocTagInfo(string name, IEnumerable<SymbolDisplayPart> text)
        {
            Name = name;
            Text = text;
        }

        /// <summary>
        /// The tag's name, as "param"; its text parts follow, null for a tag without text.
        /// </summary>
        public string Name { get; }

        public IEnumerable<SymbolDisplayPart> Text { get; }
    }
}
