/*
 * Pairs a named RowFilterDelegate with a flag; IRowSet.Filters holds them.
 */
namespace BrireLix.Spatial.Tabular
{
    public class FilterItem
    {
        public string Name { get; set; } = "";
        public RowFilterDelegate Function { get; set; }

        public bool IsWithColumnSelector { get; set; }
    }
}
