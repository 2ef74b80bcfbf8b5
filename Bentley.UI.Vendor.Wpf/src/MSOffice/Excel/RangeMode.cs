namespace Bentley.UI.Vendor.Wpf.MSOffice.Excel
{
    /// <summary>
    /// Specifies the type of range selection used when creating a new workbook object.
    /// </summary>
    public enum RangeMode
    {
        /// <summary>
        /// Entire portion of spreadsheet that is used.
        /// </summary>
        Used = 0,

        /// <summary>
        /// User specific selection, that is indicated by the RangeAddress property.
        /// </summary>
        Specific = 1,

        /// <summary>
        /// Specifies the range based on <see cref="Bentley.MSOffice.Excel.ExcelWorkbook.NamedRange"/> property.
        /// </summary>
        Named = 2
    }
}
