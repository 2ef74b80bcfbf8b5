namespace BrireLix.Spatial.Controls
{
    /// <summary>
    /// The values a view's key is made of (layer key, column, bucket count…), written as one string
    /// in their order, each quoted, so equal lists give equal keys.
    /// </summary>
    public class PropertyList
    {
        private readonly string[] values;

        public PropertyList(params string[] values)
        {
            this.values = values ?? new string[0];
        }

        public override string ToString()
        {
            return string.Join(";", System.Array.ConvertAll(values, v => "\"" + (v ?? string.Empty).Replace("\"", "\"\"") + "\""));
        }
    }
}
