using System.ComponentModel;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    /// <summary>
    /// A bindable list of offset entries.
    /// </summary>
    public class OffsetEntryList : BindingList<OffsetEntry>
    {
        /// <summary>
        /// Creates a new empty offset entry list.
        /// </summary>
        public OffsetEntryList()
        {
        }
    }
}
