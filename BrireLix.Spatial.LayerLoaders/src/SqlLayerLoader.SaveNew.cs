using System.Collections.Generic;
using System.Data;
using BrireLix.Spatial.VU.Saving;
using SqlBulkCopy = Microsoft.Data.SqlClient.SqlBulkCopy;
using SqlConnection = Microsoft.Data.SqlClient.SqlConnection;

namespace BrireLix.Spatial.LayerLoaders
{
    public partial class SqlLayerLoader
    {
        /// <summary>
        /// Writes the layer's records that the field list saves into a table of another SQL Server database: each field
        /// becomes a column named by its target, geometry in the SaveType's form and in the layer source's coordinates.
        /// The table is created (as SQLCreateTable makes it) when it does not exist, then the rows are bulk copied.
        /// </summary>
        private void SaveNew(string connectionString, FieldList fields, string tableName)
        {
            DataTable target = new DataTable(SQLName(tableName));
            List<int> geometryColumns = new List<int>();
            foreach (Field f in fields)
            {
                bool isGeometry = typeof(Geometry).IsAssignableFrom(f.Type);
                if (isGeometry)
                    geometryColumns.Add(target.Columns.Count);
                target.Columns.Add(f.TargetField, isGeometry ? SaveGeomColType() : f.Type);
            }

            object[] values = new object[fields.Count];
            int recordCount = fields.DataSource.RecordCount();
            for (int r = 0; r < recordCount; r++)
            {
                if (!fields.ShouldSave(r))
                    continue;
                for (int f = 0; f < fields.Count; f++)
                {
                    object value = fields[f].GetValue(r);
                    if (geometryColumns.Contains(f))
                        value = value is Geometry g ? SaveGeoData(layer.FromSceneToLayerSource(g)) : null;
                    values[f] = value ?? System.DBNull.Value;
                }
                target.Rows.Add(values);
            }

            using (SqlConnection con = new SqlConnection(connectionString))
            {
                con.Open();
                if (!TableExists(target.TableName, con))
                    SQLCreateTable(con, target, new string[0], geometryColumns);
                using (SqlBulkCopy sbc = new SqlBulkCopy(con))
                {
                    sbc.DestinationTableName = target.TableName;
                    sbc.WriteToServer(target);
                }
            }
        }
    }
}
