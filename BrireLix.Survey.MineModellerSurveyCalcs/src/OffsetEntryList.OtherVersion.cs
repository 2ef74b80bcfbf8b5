using System.ComponentModel;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    /// <summary>
    /// A bindable collection of OffsetEntry items.
    /// </summary>
    public class OffsetEntryList : BindingList<OffsetEntry>
    {
    }
}
