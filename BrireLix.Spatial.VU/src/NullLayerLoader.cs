/*
 * Produces a layer's table by running a script over another layer's rows instead of reading a data
 * source. Layer.CommandText holds a column list in the format DataColumnsToString writes.
 * Layer.ConnectionString holds the source layer's name, a filter line and then the script text.
 * Load builds the empty table, FillTable picks the source rows, and FillRow runs the script once
 * per row through a Jint engine and a prepared script that are both cached on the instance.
 * Failures during Load are stored in Error rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Acornima;
using System.Data;
using System.Reflection;
using Jint;
using Jint.Native;
using Jint.Native.Function;
using System.Windows;

namespace BrireLix.Spatial.VU
{
    public class NullLayerLoader : ILayerLoader
    {
        public NullLayerLoader()
        {
        }

        public string Name
        {
            get
            {
                return "Raw Data";
            }
        }

        public void RefreshSource()
        {
        }

        public bool HasLoadableProjection()
        {
            return false;
        }

        public bool CanSave
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the layer.
        /// </summary>
        /// <value>The layer.</value>
        public Layer Layer { get; set; }

        /// <summary>
        /// Loading is synchronous: StartLoad just runs Load on the caller's thread.
        /// </summary>
        public void StartLoad()
        {
            Load();
        }

        public event EventHandler Loaded;

        public void Cancel()
        {
        }

        public Exception Error { get; set; }

        /// <summary>
        /// Gets the elapsed milliseconds.
        /// </summary>
        /// <value>The elapsed milliseconds.</value>
        public long ElapsedMilliseconds { get; private set; }

        public void Load()
        {
            if (Layer == null)
                return;

            try
            {
                // A blank column list leaves Layer.Data as it was but still clears Error.
                if (!string.IsNullOrWhiteSpace(this.Layer.CommandText))
                {
                    DataTable t = new DataTable();
                    foreach (var col in DataColumnsFromString(this.Layer.CommandText))
                    {
                        t.Columns.Add(col);
                    }

                    FillTable(t);

                    // The table is assigned only after it is fully filled, so an exception from
                    // parsing or from the script leaves the old data in place and is recorded in
                    // Error.
                    Layer.Data = t;
                }

                this.Error = null;
            }
            catch (Exception ex)
            {
                this.Error = ex;
            }
        }

        void FillTable(DataTable dt2)
        {
            // With no connection string the table keeps its columns but gets no rows.
            if (string.IsNullOrWhiteSpace(this.Layer.ConnectionString))
                return;

            StringReader sr = new StringReader(this.Layer.ConnectionString);

            string layerName = sr.ReadLine();
            // Only the exact text "Displayed Only" turns the filter on; a missing second line
            // reads as null and counts as off.
            bool displayedOnly = sr.ReadLine() == "Displayed Only";

            string code = sr.ReadToEnd();
            // New script text drops the prepared script so the Program getter parses it on next
            // use; unchanged text reuses the earlier parse.
            if (code != mCode)
            {
                mCode = code;
                mProgram = null;
            }

            // An unknown layer name leaves the table empty without raising an error.
            Layer mSelectedLayer = this.Layer.Engine.LayerSet.Lookup(layerName);
            if (mSelectedLayer == null)
            {
                return;
            }

            // A displayed source layer is read through its geometries, each taking its row from
            // Tag; a hidden one is read straight from its DataTable.
            if (mSelectedLayer.Display)
            {
                foreach (var g in mSelectedLayer.AllGeometries)
                {
					if (displayedOnly && !g.Visible)
						continue;

                    DataRow dr2 = dt2.NewRow();
                    if (FillRow(g.Tag as DataRow, dr2))
                        dt2.Rows.Add(dr2);
                }
            }
            else
            {
                var t = mSelectedLayer.Data as DataTable;
                if (t != null)
                {
                    foreach (var dr in t.Rows.Cast<DataRow>())
                    {
                        // Deleted and detached rows are passed over; reading a deleted row's
                        // current values would throw.
                        if (dr.RowState == DataRowState.Deleted
                            || dr.RowState == DataRowState.Detached)
                            continue;

                        new Geometry().Tag = dr;
                        DataRow dr2 = dt2.NewRow();
                        if (FillRow(dr, dr2))
                            dt2.Rows.Add(dr2);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the engine.
        /// </summary>
        /// <returns></returns>
        internal Jint.Engine GetEngine()
        {
            // Created lazily and reused for every row, with CLR access opened to the assembly that
            // defines System.Windows.Media.Colors.
            if (mEngine == null)
            {
				mEngine = new Jint.Engine(cfg => cfg.AllowClr(typeof(System.Windows.Media.Colors).Assembly)
										);
			}
            return mEngine;
		}

        /// <summary>
        /// Gets the program.
        /// </summary>
        /// <value>The program.</value>
        public Jint.Prepared<Acornima.Ast.Script>? Program
        { 
            get
            {
                // Parsed once and kept until FillTable sees different script text.
                if (mProgram.HasValue)
                    return mProgram;

				mProgram = 
					Jint.Engine.PrepareScript(mCode);
                return mProgram;
            }
        }

        bool FillRow(DataRow s, DataRow d)
        {
            var dd2 = new DataRowWrapper(s);
            // RowData wraps the new destination row, so the script starts from the target columns'
            // default values, not from the source row's values.
            var dd = new DataRowWrapper(d);
			GetEngine().SetValue("RowData", dd);
            var g = DataSetExtensions.GetGeometry(s);
            // A source row without a geometry still gets a Geo object, tagged with that row.
            if (g == null)
                g = new Geometry() { Tag = s };
			GetEngine().SetValue("Geo", g);
			// The engine and its globals are shared across rows, so Ignore is reset to false
			// before every run.
			GetEngine().SetValue("Ignore", false);
            Layer la = Layer.FromObject(s);
            if (la != null)
            {
				// Engine is the engine of the layer Layer.FromObject finds for the source row, or
				// null when it finds none.
				GetEngine().SetValue("Engine", la.Engine);
            }
            else
            {
				GetEngine().SetValue("Engine", (object)null);
			}
			GetEngine().Execute(Program.Value);
			if (GetEngine().GetValue("Ignore") == JsBoolean.True)
            {
                return false;
            }
            
            // Every dictionary entry is written back by column name, so a key the script adds that
            // is not a column makes the DataRow indexer throw, and Load records that in Error.
            foreach (var item in dd)
            {
                d[item.Key] = item.Value;
            }
            return true;
        }

		/// <summary>
		/// Ignores its arguments; saving only accepts pending changes on the layer's own table.
		/// </summary>
		public void Save(string connectionString, Saving.FieldList fields, string tableName)
		{
            var d = this.Layer.Data as DataTable;
            if(d != null)
            {
                d.AcceptChanges();
            }
		}

        public Saving.FieldList GetFieldList()
        {
            return null;
        }

        public string UISaveConnectionString { get; set; }
        public string UISaveCommandText { get; set; }

		public bool Busy { get { return false; } }

		public void ClearErrors()
		{
            this.Error = null;
		}

		public bool IsCancellationPending  { get { return false; } }

		/// <summary>
		/// Builds the same empty table Load starts from, and returns null for a missing layer, a
		/// blank column list or any parse error.
		/// </summary>
		public object LoadSchema()
		{
            try
            {
                if (this.Layer != null && !string.IsNullOrWhiteSpace(this.Layer.CommandText))
                {
                    DataTable t = new DataTable();
                    foreach (var col in DataColumnsFromString(this.Layer.CommandText))
                    {
                        t.Columns.Add(col);
                    }

                    return t;
                }
                return null;
            }
            catch (Exception)
            {

                return null;
            }
		}

		public void ClearCacheing()
		{
		}

        private string mCode = string.Empty;
		private Jint.Engine mEngine = null;
		private Jint.Prepared<Acornima.Ast.Script>? mProgram = null;




        /// <summary>
        /// Copies a row's values into a dictionary keyed by column name, turning DBNull into null;
        /// later changes to the dictionary do not reach the row.
        /// </summary>
        public class DataRowWrapper : Dictionary<string, object>
        {
            public DataRowWrapper(DataRow dr)
            {
                foreach (DataColumn dc in dr.Table.Columns)
                {
                    this.Add(dc.ColumnName, dr[dc] == DBNull.Value ? null: dr[dc]);
                }
            }
        }




        public static string DataColumnsToString(DataTable dt)
        {
            List<DataColumn> lc = new List<DataColumn>();
            foreach (DataColumn item in dt.Columns)
            {
                lc.Add(item);
            }
            return DataColumnsToString(lc);
        }

        /// <summary>
        /// Each column becomes "Name",Type, Assembly|AutoIncrement|Seed|Step; — only the first two
        /// comma parts of the assembly-qualified name are kept. A plain Int32 column Id gives
        /// "Id",System.Int32, followed by its assembly name and |False|0|1;.
        /// </summary>
        public static string DataColumnsToString(IEnumerable<DataColumn> cols)
        {
            StringBuilder sb = new StringBuilder();
            foreach (DataColumn item in cols)
            {
                sb.Append('"');
                sb.Append(item.ColumnName);
                sb.Append('"');
                sb.Append(',');

                var tt = item.DataType.AssemblyQualifiedName.Split(',');
                sb.Append(tt[0] + "," + tt[1]);

                sb.Append('|');

                sb.Append(item.AutoIncrement.ToString());
                sb.Append('|');
                sb.Append(item.AutoIncrementSeed.ToString());
                sb.Append('|');
                sb.Append(item.AutoIncrementStep.ToString());

                sb.Append(';');
            }
            return sb.ToString();
        }

        /// <summary>
        /// Reads the format DataColumnsToString writes, one semicolon-ended entry per column; the
        /// type is looked up case-insensitively without throwing, and an unknown type raises
        /// SpatialVUException.
        /// </summary>
        public static IEnumerable<DataColumn> DataColumnsFromString(string st)
        {
            StringParser sp = new StringParser(st);
            List<DataColumn> lc = new List<DataColumn>();

            sp.PassSpace();
            while (!sp.EOS)
            {
                string colName = null;
                if (!sp.PassQuotedString(ref colName))
                    throw new SpatialVUException(Resources.PLFMT);


                if (!sp.Pass(","))
                    throw new SpatialVUException(Resources.PLFMES);

                var ss = sp.PassString(';');
                if (string.IsNullOrWhiteSpace(ss))
                    throw new SpatialVUException(Resources.PLNEX);

                var info = ss.Split('|');

                Type dataType = Type.GetType(info[0], false, true);


                if (dataType == null)
                    throw new SpatialVUException(Resources.PLUNKT + info[0] + " - Please add its assembly to the interface by pressing F2");

                DataColumn dc = new DataColumn(colName, dataType);
                // Auto-increment settings apply only when all four parts are present, and a part
                // that fails to parse keeps the column's default; an entry holding only the type
                // is accepted.
                if (info.Length == 4)
                {
                    bool b;
                    if (bool.TryParse(info[1], out b))
                    {
                        dc.AutoIncrement = b;
                    }
                    int sd;
                    if (int.TryParse(info[2], out sd))
                    {
                        dc.AutoIncrementSeed = sd;
                    }
                    int ie;
                    if (int.TryParse(info[3], out ie))
                    {
                        dc.AutoIncrementStep = ie;
                    }
                }

                if (dataType == null)
                    throw new SpatialVUException(Resources.PLFAIL);

                sp.Pass(";");

                lc.Add(dc);
            }
            return lc;
        }

		public bool CanBrowseData { get { return true; } }
	}
}
