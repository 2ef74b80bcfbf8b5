using System;
using System.Data;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Text;
using Npgsql;
using NpgsqlTypes;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.LayerLoaders
{
    public class PostgreSQLLayerLoader : ILayerLoader
    {
        BackgroundWorker worker = null;
        Layer layer = null;
        EventHandler loaded = null;
        Exception error = null;
        long elapsedMilliseconds = 0;
        NpgsqlDataAdapter SqlLoadingQuery = null;
        string uiSaveConnectionString = string.Empty;
        string uiSaveCommandText = string.Empty;
        readonly object loadLock = new object();

        public PostgreSQLLayerLoader()
        {
        }


        public string Name
        {
            get
            {
                return "PostgreSQL";
            }
        }


        public Layer Layer
        {
            get
            {
                return layer;
            }
            set
            {
                layer = value;
            }
        }



        public bool HasLoadableProjection() { return false; }


        public bool CanSave
        {
            get
            {
                return true;
            }
        }

        public void RefreshSource()
        {
        }

        public void StartLoad()
        {
            Cancel();
            elapsedMilliseconds = 0;
            if (worker != null)
            {
                worker.Dispose();
            }

            worker = new BackgroundWorker();
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += worker_DoWork;
            worker.ProgressChanged += worker_ProgressChanged;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            worker.RunWorkerAsync(worker);
        }

        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (worker != sender)
            {
                return;
            }
            worker = null;

            if (loaded != null)
            {
                loaded(this, e);
            }
        }

        void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Loads run one at a time, so a replaced worker finishes before the next one starts.
            lock (loadLock)
            {
                if (((BackgroundWorker)sender).CancellationPending)
                    return;
                try
                {
                    Load(layer);
                    error = null;
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            }
        }

        public bool Busy
        {
            get
            {
                if (worker == null)
                {
                    return false;
                }
                return worker.IsBusy;
            }
        }

        public event EventHandler Loaded
        {
            add
            {
                EventHandler h = loaded;
                EventHandler h2;
                do
                {
                    h2 = h;
                    EventHandler h3 = (EventHandler)Delegate.Combine(h2, value);
                    h = System.Threading.Interlocked.CompareExchange(ref loaded, h3, h2);
                }
                while (h != h2);
            }
            remove
            {
                EventHandler h = loaded;
                EventHandler h2;
                do
                {
                    h2 = h;
                    EventHandler h3 = (EventHandler)Delegate.Remove(h2, value);
                    h = System.Threading.Interlocked.CompareExchange(ref loaded, h3, h2);
                }
                while (h != h2);
            }
        }

        public void Cancel()
        {
            if (worker == null)
            {
                return;
            }
            worker.CancelAsync();
        }

        public Exception Error
        {
            get
            {
                return error;
            }
            set
            {
                error = value;
            }
        }

        public long ElapsedMilliseconds
        {
            get
            {
                return elapsedMilliseconds;
            }
        }

        private DataTable ExecReader()
        {
            // nothing to do
            return new DataTable();
        }


        private void Load(Layer layer)
        {

            DataTable sqlData;
            Stopwatch sw = Stopwatch.StartNew();


            if (!string.IsNullOrWhiteSpace(layer.LoadFilterScript))
            {
#if !MAP_SILVERLIGHT
                throw new SpatialVUException("Load filter scripts are not supported in the '" + this.Name + "' layer.");
#endif
            }

            string sql = layer.SubstitutedCommandText();
            using (NpgsqlDataAdapter pgLoadingQuery = SqlLoadingQuery = new NpgsqlDataAdapter(sql, layer.MappedConnectionString))
            {
                SqlLoadingQuery.SelectCommand.CommandTimeout = 600;
                sqlData = new DataTable();
                SqlLoadingQuery.Fill(sqlData);
                sqlData.TableName = GetTableName(sql);
                layer.Data = sqlData;
            }
            SqlLoadingQuery = null;

            elapsedMilliseconds = sw.ElapsedMilliseconds;
        }

        public void Load()
        {
            try
            {
                Load(layer);
                error = null;
            }
            catch (Exception ex)
            {
                error = ex;
            }
        }


        #region Save

        public void Save(string connectionString, BrireLix.Spatial.VU.Saving.FieldList fields, string saveCmdText)
        {
            error = null;
            try
            {
                if (!(layer.Data is DataTable))
                {
                    throw new SpatialVUException("PostgreSQL layer only supports saving DataTables.");
                }

                if (string.IsNullOrWhiteSpace(connectionString))
                {
                    // just save edits back to current MappedConnectionString
                    SaveDataToDatabase();
                }
                else
                {
                    SaveToConnection(connectionString, fields, saveCmdText);
                }
            }
            catch (Exception ex)
            {
                error = ex;
            }
        }

        public BrireLix.Spatial.VU.Saving.FieldList GetFieldList()
        {
            try
            {

                BrireLix.Spatial.VU.Saving.FieldList ret = new BrireLix.Spatial.VU.Saving.FieldList();
                {
                    ret.AllowEdit = true;
                    ret.AllowRemove = true;
                }
                return ret;
            }
            catch (Exception)
            {
            }
            return null;
        }

        private object AsSQLGeom(Geometry geo)
        {
            byte[] data = geo.AsBinaryWithSRID().Buffer;
            return data;
        }

        private void SaveToConnection(string connectionString, BrireLix.Spatial.VU.Saving.FieldList x, string tableName)
        {
            if (layer != null)
            {
                if (layer.Data is DataTable)
                {
                    DataTable dt = (DataTable)layer.Data;
                }
            }
        }

        private void GetInserts(NpgsqlCommand sc, string tableName, DataTable dt)
        {
            int f, d;

            DataRow[] rws = dt.Select(null, null, DataViewRowState.Added);
            int l = rws.GetLength(0);
            if (l == 0)
            {
                return;
            }

            List<string> cols = new List<string>();
            for (int c = 0; c < dt.Columns.Count; c++)
            {
                if (string.IsNullOrEmpty(dt.Columns[c].Expression))
                    cols.Add(dt.Columns[c].ColumnName);
            }

            StringBuilder sqlText = new StringBuilder();
            sc.Parameters.Clear();
            sqlText.Append("INSERT INTO " + tableName + " (");
            for (f = 0; f < cols.Count; f++)
            {
                if (f != 0)
                {
                    sqlText.Append(",");
                }
                sqlText.Append(cols[f]);
            }
            sqlText.Append(") VALUES (");

            for (d = 0; d < cols.Count; d++)
            {
                string colvar = "@" + cols[d];
                if (dt.Columns[d].DataType == typeof(int))
                {
                    sc.Parameters.Add(new NpgsqlParameter(colvar, System.Data.DbType.Int32));
                }
                else if (dt.Columns[d].DataType == typeof(string))
                {
                    sc.Parameters.Add(new NpgsqlParameter(colvar, DbType.String));
                }
                else if (dt.Columns[d].DataType == typeof(double))
                {
                    sc.Parameters.Add(new NpgsqlParameter(colvar, System.Data.DbType.Double));
                }
                else if (dt.Columns[d].DataType == typeof(float))
                {
                    sc.Parameters.Add(new NpgsqlParameter(colvar, System.Data.DbType.Double));
                }
                else if (dt.Columns[d].DataType == typeof(decimal))
                {
                    sc.Parameters.Add(new NpgsqlParameter(colvar, System.Data.DbType.Decimal));
                }
                else if (dt.Columns[d].DataType == typeof(System.DateTime))
                {
                    sc.Parameters.Add(new NpgsqlParameter(colvar, System.Data.DbType.DateTime));
                }
                else if (dt.Columns[d].DataType == typeof(byte[]))
                {
                    sc.Parameters.Add(new NpgsqlParameter(colvar, System.Data.DbType.Binary));
                }
                if (d != 0)
                { 
                    sqlText.Append(",");
                }
                sqlText.Append(colvar);
            }
            sqlText.Append(")");
            sc.CommandText = sqlText.ToString();

            // perform actual DB inserts
            for (int r = 0; r < l; r++)
            {
                for (f = 0; f < cols.Count; f++)
                {
                    string colvar = "@" + cols[f];
                    object o = rws[r][cols[f]];
                    if (dt.Columns[f].DataType == typeof(int))
                    {
                        sc.Parameters[colvar].Value = (int)o;
                    }
                    else if (dt.Columns[f].DataType == typeof(string))
                    {
                        sc.Parameters[colvar].Value = (string)rws[r][cols[f]];
                    }
                    else if (dt.Columns[f].DataType == typeof(double) || dt.Columns[f].DataType == typeof(float))
                    {
                        sc.Parameters[colvar].Value = (double)o;
                    }
                    else if (dt.Columns[f].DataType == typeof(decimal))
                    {
                        sc.Parameters[colvar].Value = (decimal)o;
                    }
                    else if (dt.Columns[f].DataType == typeof(System.DateTime))
                    {
                        sc.Parameters[colvar].Value = (DateTime)rws[r][cols[f]];
                    }
                    else if (dt.Columns[f].DataType == typeof(byte[]))
                    {
                        sc.Parameters[colvar].Value = (byte[])o;
                    }

                }

                try
                {
                    sc.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    string e = ex.Message;
                }
            }
        }

        private void GetUpdates(NpgsqlCommand sc, string tableName, DataTable dt)
        {
            int x, f;
            string sql;

            DataTable updated = new DataView(dt, null, null, DataViewRowState.ModifiedCurrent).ToTable();
            DataTable original = new DataView(dt, null, null, DataViewRowState.ModifiedOriginal).ToTable();

            List<string> cols = new List<string>();
            for (x = 0; x < dt.Columns.Count; x++)
            {
                if (string.IsNullOrEmpty(dt.Columns[x].Expression))
                    cols.Add(dt.Columns[x].ColumnName);
            }

            for (int r = 0; r < updated.Rows.Count; r++)
            {
                sc.Parameters.Clear();
                sql = "UPDATE " + tableName + " SET ";
                for (f = 0; f < cols.Count; f++)
                {
                    string colvalue = updated.Rows[r][cols[f]].ToString();
                    string parName = "@p" + f.ToString(CultureInfo.InvariantCulture);
                    if (f != 0)
                    { 
                        sql += ",";
                    }
                    sql = sql + cols[f] + "=";
                    if (IsNumericColumn(dt.Columns[f]) && string.IsNullOrEmpty(colvalue))
                    {
                        sql = sql + "NULL";
                    }
                    else
                    {
                        // values are sent untyped so the server converts them like literals
                        sql += parName;
                        sc.Parameters.Add(new NpgsqlParameter(parName, NpgsqlDbType.Unknown) { Value = colvalue });
                    }
                }
                sql = sql + " WHERE " + cols[0] + "=@key";
                sc.Parameters.Add(new NpgsqlParameter("@key", NpgsqlDbType.Unknown) { Value = original.Rows[r][cols[0]].ToString() });
                sc.CommandText = sql;
                sc.ExecuteNonQuery();
            }
        }

        private void GetDeletions(NpgsqlCommand sc, string tableName, DataTable dt)
        {
            int x;
            string sql;
            DataTable deleted = new DataView(dt, null, null, DataViewRowState.Deleted).ToTable();

            string idcol = dt.Columns[0].ColumnName;

            // get the first column from the table and use that as the selection criteria

            for (x = 0; x < deleted.Rows.Count; x++)
            {
                sc.Parameters.Clear();
                sql = "DELETE FROM " + tableName + "";
                sql = sql + " WHERE " + idcol + "=@key";
                sc.Parameters.Add(new NpgsqlParameter("@key", NpgsqlDbType.Unknown) { Value = deleted.Rows[x][idcol].ToString() });
                sc.CommandText = sql;
                sc.ExecuteNonQuery();
            }
        }

        private void SaveDataToTable(NpgsqlCommand sc, DataTable dt, string tableName)
        {
            GetInserts(sc, tableName, dt);
            GetUpdates(sc, tableName, dt);
            GetDeletions(sc, tableName, dt);

            // Accept the changes in the table
            dt.AcceptChanges();
        }

        private static bool IsNumericColumn(DataColumn dc)
        {
            if (dc == null) { return false; }

            List<System.Type> numerics = new List<Type>
            {
                typeof(System.Byte),
                typeof(System.Decimal),
                typeof(System.Double),
                typeof(System.Int16),
                typeof(System.Int32),
                typeof(System.Int64),
                typeof(System.SByte),
                typeof(System.Single),
                typeof(System.UInt16),
                typeof(System.UInt32),
                typeof(System.UInt64)
            };

            return numerics.Contains(dc.DataType);
        }

        private void SaveDataToDatabase()
        {
            if (layer != null)
            {
                DataTable dt = layer.Data as DataTable;
                if (dt != null)
                {
                    using (NpgsqlConnection connectionStr = new NpgsqlConnection(layer.MappedConnectionString))
                    {
                        connectionStr.Open();
                        if (dt.TableName == string.Empty || dt.TableName == null)
                        {
                            dt.TableName = GetTableName(layer.CommandText);
                            if (dt.TableName == null)
                            {
                                throw new SpatialVUException("Not able to get the table name. Check the SQL or sepecify the connectionstring with Alias");
                            }
                            if (dt.TableName.StartsWith("[") && dt.TableName.EndsWith("]"))
                            {
                                dt.TableName = dt.TableName.Substring(1, dt.TableName.Length - 2);
                            }
                        }

                        bool tableExists = TableExists(dt.TableName, connectionStr);
                        DataTable changes;
                        if (tableExists == false)
                        {
                            changes = dt.Clone();
                            changes.Merge(dt);
                        }
                        else
                        {
                            changes = dt.GetChanges();
                        }
                        if (changes != null)
                        {
                            int c;
                            List<DataColumn> Geometries = new List<DataColumn>();
                            List<DataColumn> RemovedColumns = new List<DataColumn>();
                            foreach (DataColumn col in changes.Columns)
                            {
                                if (typeof(Geometry).IsAssignableFrom(col.DataType))
                                    Geometries.Add(col);
                            }

                            foreach (DataColumn col in Geometries)
                            {
                                DataColumn newCol = changes.Columns.Add("__" + col.Ordinal.ToString(), typeof(byte[]));
                                RemovedColumns.Add(newCol);
                            }

                            layer.InputTransform.Result.Inverse();

                            int numberOfTransforms = Geometries.Count;
                            foreach (DataRow row in changes.Rows)
                            {
                                if (row.RowState != DataRowState.Deleted)
                                {
                                    for (int x = 0; x < numberOfTransforms; x++)
                                    {
                                        Geometry geo = row[Geometries[x]] as Geometry;
                                        geo = layer.FromSceneToLayerSource(geo);
                                        row[RemovedColumns[x]] = AsSQLGeom(geo);
                                    }
                                }
                            }

                            for (c = 0; c < numberOfTransforms; c++)
                            {
                                changes.Columns.Remove(Geometries[c]);
                                RemovedColumns[c].ColumnName = Geometries[c].ColumnName;
                            }

                            if (tableExists == true)
                            {
                                using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(layer.SubstitutedCommandText(), connectionStr))
                                using (NpgsqlCommandBuilder cb = new NpgsqlCommandBuilder(adapter)
                                {
                                    ConflictOption = System.Data.ConflictOption.OverwriteChanges
                                })
                                {
                                    using (adapter.UpdateCommand = cb.GetUpdateCommand())
                                    using (adapter.InsertCommand = cb.GetInsertCommand())
                                    using (adapter.DeleteCommand = cb.GetDeleteCommand())
                                        adapter.Update(changes);
                                }
                            }
                            else
                            {
                                CreateTableFromDataTable(connectionStr, changes);
                                using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(layer.SubstitutedCommandText(), connectionStr))
                                using (NpgsqlCommandBuilder cb = new NpgsqlCommandBuilder()
                                {
                                    DataAdapter = adapter
                                })
                                {
                                    adapter.Update(changes);
                                }
                            }
                        }

                        dt.AcceptChanges();
                    }
                }
            }
        }

        #endregion

        public void ClearErrors()
        {
            error = null;
        }

        public object LoadSchema()
        {
            layer.SetBaseParameters();
            layer.SetDefaultParameters();
            string sql = layer.SubstitutedCommandText();
            DataTable schema = new DataTable();
            if (sql.Trim() != string.Empty)
            {
                using (NpgsqlDataAdapter pgLoadingQuery = SqlLoadingQuery = new NpgsqlDataAdapter(sql, layer.MappedConnectionString))
                {
                    SqlLoadingQuery.SelectCommand.CommandTimeout = 600;
                    SqlLoadingQuery.FillSchema(schema, SchemaType.Mapped);
                }
                SqlLoadingQuery = null;
            }
            return schema;
        }


        public bool IsCancellationPending
        {
            get
            {
                if (worker == null)
                {
                    return false;
                }
                return worker.CancellationPending;
            }
        }

        public void ClearCacheing()
        {
        }


        public string UISaveConnectionString
        {
            get
            {
                return uiSaveConnectionString;
            }
            set
            {
                uiSaveConnectionString = value;
            }
        }


        public string UISaveCommandText
        {
            get
            {
                return uiSaveCommandText;
            }
            set
            {
                uiSaveCommandText = value;
            }
        }



        /// <summary>
        /// Creates a query that will create a table from the specified data table
        /// </summary>
        /// <param name="dt">The data table to create the table from</param>
        /// <returns>A StringBuilder object if query text</returns>
        static private StringBuilder CreateFromDataTableQuery(DataTable dt)
        {
            StringBuilder ret = new StringBuilder("CREATE TABLE ");
            ret.Append(dt.TableName);
            ret.Append("(");
            // Run through the columns
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                DataColumn dc = dt.Columns[i];
                if (i > 0)
                    ret.Append(',');
                ret.Append('"');
                ret.Append(dc.ColumnName);
                ret.Append("\" ");

                // Check what type of database this is
                if (dc.DataType == typeof(int))
                    ret.Append("integer");
                else if (dc.DataType == typeof(double))
                    ret.Append("double precision");
                else if (dc.DataType == typeof(decimal))
                    ret.Append("numeric");
                else if (dc.DataType == typeof(float))
                    ret.Append("double precision");
                else if (typeof(Geometry).IsAssignableFrom(dc.DataType))
                    ret.Append("geometry");
                else if (dc.DataType == typeof(string))
                {
                    ret.Append("character varying");
                    if (dc.MaxLength >= 0)
                        ret.Append(dc.MaxLength);
                    else
                        ret.Append("max");
                    ret.Append(")");
                }
                else if (dc.DataType == typeof(byte[]))
                {
                    ret.Append("geometry");
                    if (dc.MaxLength >= 0)
                    {
                        ret.Append("(");
                        ret.Append(dc.MaxLength);
                        ret.Append(")");
                    }
                    ret.Append(")");
                }
                else if (dc.DataType == typeof(DateTime))
                    ret.Append("timestamp");
                else if (dc.DataType == typeof(bool))
                    ret.Append("boolean");
                else if (dc.DataType == typeof(Int16))
                    ret.Append("smallint");
                else if (dc.DataType == typeof(Byte))
                    ret.Append("integer");
                else
                    throw new SpatialVUException("Column type " + dc.DataType.ToString());

                if (!dc.AllowDBNull)
                    ret.Append(" NOT NULL");
                if (dc.AutoIncrement)
                    ret.Append(" GENERATED BY DEFAULT AS IDENTITY");
                if (dc.Unique)
                    ret.Append(" UNIQUE");
            }
            ret.Append(")");
            return ret;
        }
        public static void CreateTableFromDataTable(NpgsqlConnection conn, DataTable dt)
        {
            StringBuilder comm = CreateFromDataTableQuery(dt);
            NpgsqlCommand cmd = new NpgsqlCommand(comm.ToString(), conn);
            cmd.ExecuteNonQuery();
        }

        public static bool TableExists(string name, NpgsqlConnection conn)
        {
            // Simple check if the table returns a result
            using (NpgsqlDataReader reader = new NpgsqlCommand("SELECT * FROM " + name + "", conn).ExecuteReader())
            {
                return reader.HasRows;
            }
        }

        public static string GetTableName(string sql)
        {
            // The name after FROM, plain or bracketed, keeps its schema so that it names the table on this connection
            Regex rgx = new Regex(@"from\s+((\[?[\w_]+\]?\.)?\[?[\w_]+\]?)", RegexOptions.IgnoreCase);
            Match ma = rgx.Match(sql);
            if (ma.Success)
            {
                string tableName = ma.Groups[1].Value;
                tableName = tableName.Replace("[dbo].", string.Empty);
                tableName = tableName.Replace("[", string.Empty).Replace("]", string.Empty);
                return tableName;
            }
            return null;
        }

        public bool CanBrowseData { get { return true; } }
    }
}
