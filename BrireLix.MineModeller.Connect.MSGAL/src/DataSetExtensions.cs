// A layer's attribute table as bytes for its stream in the companion file (GraphicLayer), and back: DataSetExtensions is
// named in BrireLix.Spatial and stands nowhere. The table is written as XML with its schema.
namespace BrireLix.Spatial
{
    internal static class DataSetExtensions
    {
        internal static byte[] ToBinary(System.Data.DataTable table)
        {
            using (var stream = new System.IO.MemoryStream())
            {
                if (string.IsNullOrEmpty(table.TableName)) table.TableName = "Table";
                table.WriteXml(stream, System.Data.XmlWriteMode.WriteSchema);
                return stream.ToArray();
            }
        }

        internal static void FromBinary(System.Data.DataTable table, byte[] buffer)
        {
            using (var stream = new System.IO.MemoryStream(buffer))
                table.ReadXml(stream);
        }
    }
}
