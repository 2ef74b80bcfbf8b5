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
        /// Both properties are private, so the tag's content cannot be read outside this class.
        /// </summary>
        string Name { get; }

        IEnumerable<SymbolDisplayPart> Text { get; }
    }
}
