using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Types;
using BrireLix.Spatial;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using BrireLix.Survey.MineModellerGAL;

namespace BrireLix.Survey.MineModellerDAL
{
	/// <summary>
	/// Loads a query's rows into a graphics layer and writes edited or new elements back, recording
	/// any failure in LastError instead of throwing.
	/// </summary>
	public class SqlServerGraphicSource : IGraphicsSource
	{
		#region Fields

		private string _connectionString = string.Empty;
		private string _idColumn = string.Empty;
		private string _queryString = string.Empty;
		private string _lastError = string.Empty;

		#endregion

		#region Constructor

		public SqlServerGraphicSource() { }

		#endregion

		#region Properties

		public string ConnectionString { get { return _connectionString; } set { _connectionString = value; } }

		public string IDColumn { get { return _idColumn; } set { _idColumn = value; } }

		public virtual string Name { get { return "SQL Server"; } }

		public event ProgressDelegate OnProgress;

		public string QueryString { get { return _queryString; } set { _queryString = value; } }

		public string LastError { get { return _lastError; } }
		#endregion

		#region Methods

		private DataTable ReadTableAsGeo(SqlConnection connection)
		{
			DataTable dataTable = new DataTable();
			if (OnProgress != null)
				OnProgress("Reading SqlServer Table", 0);
			using (SqlDataAdapter da = new SqlDataAdapter(_queryString, connection))
			{
				// AddWithKey loads primary key information, which SqlCommandBuilder needs to build
				// update and delete commands.
				da.MissingSchemaAction = MissingSchemaAction.AddWithKey;
				da.Fill(dataTable);
			}

			// convert all geometries
			ConvertDataSetToGeo(dataTable);

			// return the data table
			return dataTable;
		}

		protected virtual object ConvertFromGeo(Geometry geo)
		{
			return Microsoft.SqlServer.Types.SqlGeometry.STGeomFromWKB(geo.ToWKB(), geo.SRID);
		}

		protected virtual Geometry ConvertToGeo(object obj)
		{
			// obj must be a SqlGeometry
			var sqlGeo = obj as Microsoft.SqlServer.Types.SqlGeometry;
			// if cast fails then return an empty geometry
			if (sqlGeo == null)
				return new Geometry();
			// otherwise convert and return
			Geometry geo = Geometry.FromBinary(sqlGeo.STAsBinary().Buffer);
			geo.SRID = (int)sqlGeo.STSrid;
			return geo;
		}

		protected virtual bool IsGeo(Type type) { return type.FullName == "Microsoft.SqlServer.Types.SqlGeometry"; }

		/// <summary>
		/// Replaces the first geometry-typed column with a Geometry column of the same name; throws
		/// if none exists.
		/// </summary>
		private void ConvertDataSetToGeo(DataTable dataTable)
		{
			// find the geometry column
			string geoColumn = string.Empty;
			for (int i = 0; i < dataTable.Columns.Count; i++)
				if (IsGeo(dataTable.Columns[i].DataType))
				{
					geoColumn = dataTable.Columns[i].ColumnName;
					break;
				}
			// thrown an exception if no geometry column is found
			if (geoColumn == string.Empty)
				throw new Exception("There are no geometries in this table");
			// create a column by which to access the geometries
			DataColumn dc = dataTable.Columns.Add("GeometryObject", typeof(Geometry));
			// iterate through the rows of the data table converting each geometry
			foreach (DataRow dr in dataTable.Rows)
				dr[dc] = this.ConvertToGeo(dr[geoColumn]);
			// remove and rename the geometry column
			dataTable.Columns.Remove(geoColumn);
			// Renaming after removal keeps the original column name, so later queries and the
			// command builder still find it.
			dc.ColumnName = geoColumn;
			// accept the changes
			dataTable.AcceptChanges();
		}

		private void WriteLayerInfo(DataTable dataTable, IGraphics graphics, IGraphicLayer layer)
		{
			// remove the existing elements
			foreach (IGraphicElement ge in graphics.GetElementsInLayer(layer)) graphics.RemoveElement(ge);
			// determine the geometry column
			int geoColumn = dataTable.GeoColumnIndex();
			if (geoColumn == -1)
				throw new InvalidOperationException("No geometry column found in data table");
			// check the id column has been defined and exists
			if (!dataTable.Columns.Contains(_idColumn))
				throw new InvalidOperationException("The ID column has not been set");

			if (OnProgress != null)
				OnProgress("Reading from SqlServer Table", 0);
			// iterate through the rows
			int progress = 0;
			foreach (DataRow dr in dataTable.Rows)
			{
				Geometry geo = dr[geoColumn] as Geometry;
				// ignore if no geometry object in the DataTable row
				if (geo == null) continue;
				IGraphicElement graph = graphics.CreateElement(geo, layer);
				// ignore if the element could not be made
				if (graph == null) continue;
				// ignore if the ID is -1
				if (graph.ID == -1) continue;
				// set the link
				graph.Link = GetID(dr);
				// add the element
				graphics.AddElement(graph);
				// allow the owner to know the progress, but only do this every 10 rows
				progress++;
				// Reports every tenth row; with 250 rows, row 120 reports 48 percent.
				if (progress % 10 == 0 && OnProgress != null)
					OnProgress("Reading from SqlServer Table", (progress * 100) / dataTable.Rows.Count);
			}
		}

		private int GetID(DataRow row)
		{
			// get the ID value
			if (!row.Table.Columns.Contains(_idColumn))
				throw new InvalidOperationException("The ID column does not exist in the DataTable: " + _idColumn);
			object id = row[_idColumn];
			// test for DBNull
			if (id == System.DBNull.Value) return -1;
			// return
			return Convert.ToInt32(id);
		}


		private void UpdateDataTable(IEnumerable<IGraphicElement> elements, DataTable dataTable)
		{
			// check the data table's geometry column
			int geoColumn = dataTable.GeoColumnIndex();
			if (geoColumn == -1)
				throw new InvalidOperationException("Cannot store the geometries because they have not been defined in the data set");

			if (OnProgress != null)
				OnProgress("Preparing elements", 0);
			// create a dictionary object to make searching for elements much quicker
			Dictionary<int, IGraphicElement> elementDict = new Dictionary<int, IGraphicElement>();
			// and a list of new elements
			List<IGraphicElement> newElements = new List<IGraphicElement>();
			// stort the graphic elements in the dictionary according to their link
			foreach (IGraphicElement ge in elements)
			{
				// get the link, if no link then add it to the new element list
				long link = ge.Link;
				// A link of -1 marks an element never saved, which becomes an inserted row below.
				if (link == -1)
					newElements.Add(ge);
				else
					// save it in the dictionary
					elementDict[(int)link] = ge;
			}
			// iterate through the rows of the dataset
			int progress = 0;
			foreach (DataRow dr in dataTable.Rows)
			{
				// skip deleted rows, whose values can no longer be read
				if (dr.RowState == DataRowState.Deleted) continue;
				// get the ID 
				int id = GetID(dr);
				// test if this exists in the dictonary
				if (elementDict.ContainsKey(id))
					// update the geometry
					dr[geoColumn] = elementDict[id].AsGeometry();
				progress++;
				if (progress % 10 == 0 && OnProgress != null)
					OnProgress("Preparing", (progress * 100) / dataTable.Rows.Count);
			}
			// now add new rows
			progress = 0;
			if (OnProgress != null)
				OnProgress("Preparing New Elements", 0);
			foreach (IGraphicElement ge in newElements)
			{
				DataRow dr = dataTable.NewRow();
				dr[geoColumn] = ge.AsGeometry();
				dataTable.Rows.Add(dr);
				progress++;
				if (progress % 10 == 0 && OnProgress != null)
					OnProgress("Preparing New Elements", (progress * 100) / newElements.Count);
			}
		}

		public void Synchronize(IGraphics graphics, IGraphicLayer layer, IEnumerable<IGraphicElement> elements, bool overwriteLayer)
		{
			// reset the last error
			_lastError = string.Empty;

			if (OnProgress != null)
				OnProgress("Synchronizing", 0);
			// All exceptions end here; callers must check LastError, which is empty on success.
			try
			{
				using (SqlConnection cnn = new SqlConnection(_connectionString))
				{
					cnn.Open();

					if (OnProgress != null)
						OnProgress("Reading from SqlServer Table", 0);
					if (overwriteLayer)
					{
						// read from sql server table
						DataTable dataTable = this.ReadTableAsGeo(cnn);
						// write the elements to the graphics object
						WriteLayerInfo(dataTable, graphics, layer);
						// assign the grapics data table
						layer.DataTable = dataTable;
					}
					else
					{
						// reade the sql server data table - default to returning a data table with schema defined
						// get the layer data table
						DataTable dataTable = layer.DataTable;
						// if not existing then read it from the sql server table
						if (dataTable == null)
							dataTable = this.ReadTableAsGeo(cnn);
						// apply the new geometric data to the data table
						UpdateDataTable(elements, dataTable);
						// set up the data columns where the geometries can be found
						List<DataColumn> geoColumns = new List<DataColumn>();
						foreach (DataColumn dc in dataTable.Columns)
							if (typeof(Geometry).IsAssignableFrom(dc.DataType))
								geoColumns.Add(dc);
						if (OnProgress != null)
							OnProgress("Updating SqlServer Table", 0);
						// Table name comes from the loaded data table, so the in-memory schema
						// must match the server table.
						using (SqlDataAdapter da = new SqlDataAdapter("SELECT * FROM " + OracleDataAccess.GetTableName(dataTable), cnn))
						{
							SqlCommandBuilder cmdBuilder = new SqlCommandBuilder(da);
							da.InsertCommand = cmdBuilder.GetInsertCommand();
							da.InsertCommand.Connection = cnn;
							da.UpdateCommand = cmdBuilder.GetUpdateCommand();
							da.DeleteCommand = cmdBuilder.GetDeleteCommand();
							da.DeleteCommand.Connection = cnn;
							// With this set, a failing row does not abort the batch; the remaining
							// rows are still sent.
							da.ContinueUpdateOnError = true;
							// Geometry parameter values are converted to server geometries before
							// each row is sent.
							da.RowUpdating += delegate(object sender, SqlRowUpdatingEventArgs e)
							{
								if (e.Status != UpdateStatus.ErrorsOccurred && e.Command != null)
								{
									foreach (SqlParameter p in e.Command.Parameters)
									{
										Geometry geo = p.Value as Geometry;
										if (geo != null)
											p.Value = this.ConvertFromGeo(geo);
									}
								}
							};
							int prog = 0;
							// Deletes go first, then modified rows, then additions, each batch
							// selected by its row state so one Update call handles one kind of
							// change.
							foreach (DataViewRowState state in new DataViewRowState[] { DataViewRowState.Deleted, DataViewRowState.ModifiedCurrent, DataViewRowState.Added })
							{
								DataRow[] dataRows = dataTable.Select(string.Empty, string.Empty, state);

								if (OnProgress != null)
									OnProgress("Preparing " + state.ToString() + " Rows", 0);

								prog += 33;
								if (dataRows != null && dataRows.Length > 0)
									da.Update(dataRows);
							}
						}
						if (dataTable.HasErrors)
						{
							_lastError = dataTable.GetErrors()[0].RowError;
							return;
						}
						// copy the current table
						DataTable newData = this.ReadTableAsGeo(cnn);
						// write the elements to the graphics object
						WriteLayerInfo(newData, graphics, layer);
						// assign the grapics data table
						layer.DataTable = newData;
					}
				}
			}
			catch (Exception ex) { _lastError = ex.Message; }
			finally { if (OnProgress != null) OnProgress(string.Empty, 100); }
		}

		/// <summary>
		/// Returns an empty string when the connection opens, otherwise the error message.
		/// </summary>
		public string Test()
		{
			try
			{
				using (SqlConnection c = new SqlConnection(_connectionString))
				{
					c.Open();
				}
				return string.Empty;
			}
			catch (Exception ex) { return ex.Message; }
		}

		#endregion
	}
}
