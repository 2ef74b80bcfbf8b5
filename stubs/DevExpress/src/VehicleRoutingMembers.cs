// Stand-in for DevExpress (outside code): the members the vehicle-routing screen of 020 calls.
using System.IO;

namespace DevExpress.XtraBars
{
    public partial class BarItemAppearance
    {
        public void SetWordWrap(DevExpress.Utils.WordWrap wrap)
        {
            foreach (var a in new[] { Normal, Hovered, Pressed, Disabled })
                a.TextOptions.WordWrap = wrap;
        }
    }
}

namespace DevExpress.Spreadsheet
{
    public partial class DefinedNameCollection
    {
        public bool Remove(string name) => RemoveAll(d => string.Equals(d.Name, name, System.StringComparison.OrdinalIgnoreCase)) > 0;
    }

    public partial class Workbook
    {
        /// <summary>An .xlsx document held in memory.</summary>
        public bool LoadDocument(byte[] data) => LoadDocument(new MemoryStream(data), DocumentFormat.Xlsx);
    }
}

namespace DevExpress.Spreadsheet.Export
{
    /// <summary>The exporter's default conversion settings.</summary>
    public partial class CellValueToColumnTypeConverter
    {
        public bool SkipErrorValues { get; set; } = true;
        public bool SkipEmpty { get; set; }
        public CellValue EmptyCellValue { get; set; }
    }
}
