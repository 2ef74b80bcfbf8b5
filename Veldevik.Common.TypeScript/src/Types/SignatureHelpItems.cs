/*
 * Holds the candidate signatures for a call, the span they apply to and three integer positions,
 * copying the items into a new array at construction so the collection stays fixed.
 */
using System.Collections.Generic;
using System.Linq;

namespace Veldevik.Common.TypeScript.Types
{
    public class SignatureHelpItems
    {
        public SignatureHelpItems(
            IEnumerable<SignatureHelpItem> items,
            TextSpan applicableSpan,
            int selectedItemIndex,
            int argumentIndex,
            int argumentCount)
        {
            Items = items.ToArray();
            ApplicableSpan = applicableSpan;
            // The three integers are stored as given; nothing here checks them against the Items
            // count or against each other.
            SelectedItemIndex = selectedItemIndex;
            ArgumentIndex = argumentIndex;
            ArgumentCount = argumentCount;
        }

        public IReadOnlyCollection<SignatureHelpItem> Items { get; }

        public TextSpan ApplicableSpan { get; }

        public int SelectedItemIndex { get; }

        public int ArgumentIndex { get; }

        public int ArgumentCount { get; }
    }
}
