namespace Bentley.MstnPlatformNET.WPF
    {
    /// <summary>
    /// Helper methods for the DgnFilters View Model.
    /// </summary>
    public class DgnFiltersViewModelHelper
        {
        }
    }
