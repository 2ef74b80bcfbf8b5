/*
 * Loads the rows of an Oracle query into a DataTable, turns its geometry column into Geometry
 * values, and builds graphic elements in a layer from them, linking each element to its row
 * through the ID column. Synchronize either reloads a layer from the database or writes the
 * layer's elements back: matching rows get the new geometry, rows with no matching element are
 * deleted, and elements with no link become new rows. After a save the adapter sends deletes,
 * updates and inserts, and then the table is reloaded. ConnectionString, QueryString and IDColumn
 * must be set first. The three protected virtual hooks decide which column type counts as geometry
 * and how it is converted, so a subclass can change the storage format. Synchronize catches errors
 * and reports them through LastError.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BrireLix.Spatial;
using BrireLix.Survey.MineModellerGAL;
using Oracle.ManagedDataAccess.Client;

namespace BrireLix.Survey.MineModellerDAL
{
    public class OracleGraphicSource : IGraphicsSource
    {
        private string connectionString = string.Empty;
        /// <summary>
        /// Name of the column whose integer value becomes each element's Link. Every row must have
        /// it, and a DBNull value maps to -1, the same value that marks an element as new when
        /// saving.
        /// </summary>
        private string idColumn = string.Empty;
        /// <summary>
        /// The SELECT that LoadTable runs for every load and reload. Its result must contain a
        /// column that IsGeo accepts, or loading throws.
        /// </summary>
        private string queryString = string.Empty;
        /// <summary>
        /// Cleared at the start of Synchronize, then set to the first row error or the caught
        /// exception's message.
        /// </summary>
        private string lastError = string.Empty;

        public OracleGraphicSource()
        {
        }

        public string ConnectionString
        {
            get
            {
                return connectionString;
            }
            set
            {
                connectionString = value;
            }
        }

        public string IDColumn
        {
            get
            {
                return idColumn;
            }
            set
            {
                idColumn = value;
            }
        }

        public virtual string Name
        {
            get { return "Oracle Locator/Spatial"; }
        }

        /// <summary>
        /// Receives a message and a percentage from 0 to 100. Synchronize always ends with an empty
        /// message and 100, even on failure.
        /// </summary>
        public event ProgressDelegate OnProgress;
        public string QueryString
        {
            get
            {
                return queryString;
            }
            set
            {
                queryString = value;
            }
        }

        public string LastError
        {
            get
            {
                return lastError;
            }
        }

        private DataTable LoadTable(OracleConnection conn)
        {
            DataTable dt = new DataTable();

            // QUERY DATA.
            if (OnProgress != null) OnProgress(Strings.QueryingData, 0);
            OracleDataAdapter da = new OracleDataAdapter(queryString, conn);
            try
            {
                // AddWithKey reads the key schema, so PrimaryKey is filled in for the check below.
                da.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                da.Fill(dt);
            }
            finally
            {
                da.Dispose();
            }

            // Turn on Automatic incrementing primary key if required.
            if (dt.PrimaryKey.Length == 1)
            {
                // Only a single numeric key column is changed. Composite or non-numeric keys are
                // left as they were read.
                DataColumn dc = dt.PrimaryKey[0];
                if ((dc.DataType == typeof(decimal)) || (dc.DataType == typeof(int)) || (dc.DataType == typeof(long)))
                {
                    if (!dc.AutoIncrement)
                    {
                        // Rows added locally get keys -1, -2, -3 and so on, counting down. The
                        // real values come from the reload after a save.
                        dc.AutoIncrement = true;
                        dc.AutoIncrementStep = -1;
                        dc.AutoIncrementSeed = -1;
                    }
                }
            }
            // The table returned always has its geometry column already converted to Geometry, or
            // this call throws.
            ReplaceGeometryColumn(dt);
            return dt;
        }

        /// <summary>
        /// Gives the value bound to a geometry command parameter when a row is inserted or updated.
        /// </summary>
        protected virtual object ConvertFromGeo(Geometry geo)
        {
            return OracleGeometryDecoder.OracleGeometry.FromGeometry(geo);
        }

        protected virtual Geometry ConvertToGeo(object obj)
        {
            // CONVERT to/from OraceTypes and Geometry.
            OracleGeometryDecoder.OracleGeometry oracleGeometry = obj as OracleGeometryDecoder.OracleGeometry;
            // Any value that is not of the decoder type, including DBNull, yields null.
            // BuildGraphics later skips such rows.
            return oracleGeometry == null ? null : oracleGeometry.GetGeometry();
        }

        protected virtual bool IsGeo(Type type)
        {
            return type == typeof(OracleGeometryDecoder.OracleGeometry);
        }

        /// <summary>
        /// Only the first matching column is converted. The new column keeps the old name but moves
        /// to the end of the column order.
        /// </summary>
        private void ReplaceGeometryColumn(DataTable table)
        {
            // FIND THE GEOMETRY COL.
            string geoColumnName = String.Empty;
            for (int i = 0; i < table.Columns.Count; i++)
            {
                if (IsGeo(table.Columns[i].DataType))
                {
                    geoColumnName = table.Columns[i].ColumnName;
                    break;
                }
            }
            if (geoColumnName == String.Empty)
            {
                throw (new Exception(Strings.NoGeometryWasFound));
            }

            // REPLACE with Geometry column.
            DataColumn geometryColumn = table.Columns.Add("Geometry__", typeof(Geometry));
            foreach (DataRow row in table.Rows)
            {
                row[geometryColumn] = ConvertToGeo(row[geoColumnName]);
            }
            table.Columns.Remove(geoColumnName);
            geometryColumn.ColumnName = geoColumnName;
            // Without AcceptChanges, the conversion would leave every row Modified, and a later
            // save would write all rows back.
            table.AcceptChanges();
        }

        /// <summary>
        /// Existing elements are removed before the checks below, so a failed check leaves the
        /// layer empty.
        /// </summary>
        private void BuildGraphics(DataTable table, IGraphics graphics, IGraphicLayer layer)
        {
            // DELETE everything in this layer.
            IGraphicElement[] todelete = graphics.GetElementsInLayer(layer);
            foreach (IGraphicElement graphic in todelete)
            {
                graphics.RemoveElement(graphic);
            }

            // using table - CREATE ELEMENTS.
            int geoindex = DataSetExtensions.GeoColumnIndex(table);
            if (geoindex == -1)
            {
                throw (new InvalidOperationException(Strings.DataTableHasNoSpecifiedGeometryColumn));
            }
            if (!table.Columns.Contains(idColumn))
            {
                throw (new InvalidOperationException(Strings.SpecifiedIDColumnDoesNotExistInDataTable));
            }
            if (OnProgress != null) OnProgress(Strings.BuildingGraphics, 0);
            int itemcount = 0;
            foreach (DataRow dr in table.Rows)
            {
                // Silently ignore rows with null geometry.
                if (!(dr[geoindex] is Geometry)) continue;
                Geometry geo = (Geometry)dr[geoindex];
                IGraphicElement element = graphics.CreateElement(geo, layer);
                // Null elements and those with ID -1 are neither added nor counted.
                if (element != null && element.ID != -1)
                {
                    element.Link = GetIDInInt(dr);
                    graphics.AddElement(element);
                    itemcount++;
                    if (itemcount % 10 == 0)
                    {
                        // Progress is reported every ten added elements, measured against all
                        // rows, including skipped ones. For example, with 50 rows and 5 null
                        // geometries, the last report is 40 * 100 / 50 = 80.
                        if (OnProgress != null) OnProgress(Strings.BuildingGraphics, itemcount * 100 / table.Rows.Count);
                    }
                }
            }
        }

        /// <summary>
        /// Returns -1 for DBNull. Convert.ToInt32 throws if the value lies outside the int range.
        /// </summary>
        private int GetIDInInt(DataRow dr)
        {
            if (!dr.Table.Columns.Contains(idColumn)) throw new InvalidOperationException(Strings.TheColumn + idColumn);
            object value = dr[idColumn];
            if (value == DBNull.Value)
            {
                return -1;
            }
            else
            {
                return Convert.ToInt32(value);
            }
        }

        /// <summary>
        /// The elements passed in must be the full set for the layer, because any row whose ID
        /// matches no element's link is deleted below.
        /// </summary>
        private void CopyGraphicsToTable(IEnumerable<IGraphicElement> graphicToSave, DataTable table)
        {
            // PERFORM COPY back to DataTable. 

            // KEY GRAPHICS.
            int cnt;
            int geoindex = DataSetExtensions.GeoColumnIndex(table);
            if (geoindex == -1)
            {
                throw (new InvalidOperationException(Strings.OutputDataTableHasNoSpecifiedGeometryColumn));
            }

            // SORT Graphics.
            if (OnProgress != null) OnProgress(Strings.SortingGraphicsBeforeSave, 0);
            Dictionary<int, IGraphicElement> graphicdictionary = new Dictionary<int, IGraphicElement>();
            List<IGraphicElement> addgraphics = new List<IGraphicElement>();
            foreach (IGraphicElement element in graphicToSave)
            {
                long link = element.Link;
                if (link == -1)
                    addgraphics.Add(element);
                else
                    graphicdictionary[(int)link] = element;
            }

            // Check datatable for existing row. OVERWRITE.
            cnt = 0;
            // Select() returns an array of the current rows, so deleting inside the loop does not
            // disturb the enumeration, and rows already deleted are skipped.
            foreach (DataRow row in table.Select())
            {
                int u = GetIDInInt(row);
                if (graphicdictionary.ContainsKey(u))
                {
                    row[geoindex] = graphicdictionary[u].AsGeometry();
                }
                else
                {
                    // A row that was only added locally is removed outright. Any other row is
                    // marked Deleted for the adapter to send.
                    row.Delete();
                }
                cnt++;
                if (cnt % 10 == 0)
                {
                    if (OnProgress != null) OnProgress(Strings.SavingUpdatedElements, cnt * 100 / table.Rows.Count);
                }
            }

            // APPEND Rows.
            cnt = 0;
            if (OnProgress != null) OnProgress(Strings.SavingNewElements, 0);
            foreach (IGraphicElement element in addgraphics)
            {
                // Only the geometry is set. Other columns take their defaults, including the
                // negative auto-increment key when LoadTable enabled it.
                var newRow = table.NewRow();
                newRow[geoindex] = element.AsGeometry();
                table.Rows.Add(newRow);
                cnt++;
                if (cnt % 10 == 0)
                {
                    if (OnProgress != null) OnProgress(Strings.SavingNewElements, cnt * 100 / addgraphics.Count);
                }
            }
        }

        /// <summary>
        /// When overwriteLayer is true, elements is ignored and the layer is rebuilt from the
        /// database. Otherwise the elements are saved and the layer is rebuilt afterwards.
        /// </summary>
        public void Synchronize(IGraphics graphics, IGraphicLayer layer, IEnumerable<IGraphicElement> elements, bool overwriteLayer)
        {
            OracleDataAdapter da;
            try
            {
                lastError = String.Empty;
                if (OnProgress != null) OnProgress(Strings.OpeningConnection, 0);
                using (OracleConnection connection = new OracleConnection(connectionString))
                {
                    connection.Open();
                    if (OnProgress != null) OnProgress(Strings.PreparingCommands, 0);
                    if (overwriteLayer)
                    {
                        DataTable dt = LoadTable(connection);
                        BuildGraphics(dt, graphics, layer);
                        layer.DataTable = dt;
                    }
                    else
                    {
                        DataTable dt = layer.DataTable;
                        // With no table on the layer yet, the comparison runs against freshly
                        // loaded database rows.
                        if (dt == null) dt = LoadTable(connection);
                        CopyGraphicsToTable(elements, dt);
                        // The geometry columns are collected once here, for the RowUpdating
                        // handler to use on every row.
                        var geoColumns = new List<DataColumn>();
                        foreach (DataColumn column in dt.Columns)
                        {
                            if (typeof(Geometry).IsAssignableFrom(column.DataType))
                            {
                                geoColumns.Add(column);
                            }
                        }
                        if (OnProgress != null) OnProgress(Strings.CommittingDataToDB, 0);
                        string getSchemaCmd = "SELECT * FROM " + OracleDataAccess.GetTableName(dt);
                        da = new OracleDataAdapter(getSchemaCmd, connection);
                        try
                        {
                            da.InsertCommand = OracleDataAccess.BuildInsertCmd(dt, String.Empty, String.Empty);
                            da.InsertCommand.Connection = connection;
                            da.UpdateCommand = OracleDataAccess.BuildUpdateCmd(dt);
                            // Only the update command is checked for null before its connection is
                            // set.
                            if (da.UpdateCommand != null) da.UpdateCommand.Connection = connection;
                            da.DeleteCommand = OracleDataAccess.BuildDeleteCmd(dt);
                            da.DeleteCommand.Connection = connection;
                            // A failing row does not stop the others. The first row error is
                            // copied to LastError after the update.
                            da.ContinueUpdateOnError = true;
                            // Before each insert or update, each geometry parameter, named ':'
                            // plus the column name, gets the ConvertFromGeo output in place of the
                            // Geometry object in the row.
                            da.RowUpdating += delegate(object sender, OracleRowUpdatingEventArgs e)
                            {
                                if (e.StatementType == StatementType.Insert || e.StatementType == StatementType.Update)
                                {
                                    for (int i = 0; i < geoColumns.Count; i++)
                                    {
                                        Geometry geo = (Geometry)e.Row[geoColumns[i]];
                                        e.Command.Parameters[":" + geoColumns[i].ColumnName].Value = ConvertFromGeo(geo);
                                    }
                                }
                            };

                            // Perform Updates.
                            int cnt = 0;
                            // Each row state is selected and sent separately, so all deletes go
                            // before all updates, and all updates before all inserts, whatever the
                            // row order in the table.
                            foreach (DataViewRowState datarowstate in new DataViewRowState[] { DataViewRowState.Deleted, DataViewRowState.ModifiedCurrent, DataViewRowState.Added })
                            {
                                DataRow[] rows = dt.Select(String.Empty, String.Empty, datarowstate);

                                if (OnProgress != null) OnProgress(Strings.SavingRows + datarowstate.ToString(), 0); cnt += 33;
                                if (rows != null && rows.Length != 0)
                                {
                                    da.Update(rows);
                                }
                            }
                        }
                        finally
                        {
                            da.Dispose();
                        }
                        // A row error returns before the reload, so the layer keeps its elements.
                        // If the table came from the layer, it also keeps its pending row states.
                        if (dt.HasErrors)
                        {
                            lastError = dt.GetErrors()[0].RowError;
                            return;
                        }

                        {
                            // UPDATE IDS.
                            DataTable newTable = LoadTable(connection);
                            BuildGraphics(newTable, graphics, layer);
                            layer.DataTable = newTable;
                        }
                    } // end else
                } // end using
            } // end try
            catch (Exception ex)
            {
                // This catches every exception, including those thrown by LoadTable and
                // BuildGraphics. Only the message is kept.
                lastError = ex.Message;
            }
            finally
            {
                if (OnProgress != null) OnProgress(String.Empty, 100);
            }
        }

        /// <summary>
        /// Opens and closes a connection. Returns an empty string on success, otherwise the
        /// exception message.
        /// </summary>
        public string Test()
        {
            try
            {
                using (OracleConnection connection = new OracleConnection(connectionString))
                {
                    connection.Open();
                }
                return string.Empty;
            }
            catch (Exception e)
            {
                return (e.Message);
            }
        }
    }
}
