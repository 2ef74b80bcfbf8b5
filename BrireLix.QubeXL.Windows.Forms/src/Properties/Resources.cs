namespace BrireLix.QubeXL.Windows.Forms.Properties
{
    /// <summary>The texts of the search window's replace confirmation (the first commit has no resource file for them).</summary>
    internal static class Resources
    {
        internal const string MSG_REPLACE_N_ITEMS_AROUYN_QUESTIONMARK = "Replace the text in {0} items. Are you sure?";
        internal const string WORD_CONFIRM = "Confirm";
    }
}
