/*
 * Loads a grid file (022's GrdFile: a header, then records of a point and its field values) into the layer's data: a
 * Geometry column (points or cells, 3D or 2D, by the grid type) and a column per field.
 * Not in the sources: written from its callers (044's open-file table, 026's loader list and GrdFileLayerLoaderUICtl, whose
 * command text is "path,Type[,columns]" with the base folder in the connection string) and from 022's
 * ImportExport.ImportGRDFileConnection (the load loop; fields are named from the comma list, else Column{i}).
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using BrireLix.Spatial.VU;
using Saving = BrireLix.Spatial.VU.Saving;

namespace BrireLix.Spatial.LayerLoaders
{
	/// <summary>
	/// Loads a GRD grid file into the layer's data through GrdFile.
	/// </summary>
	public class GRDFileLayerLoader : ILayerLoader
	{
		private BackgroundWorker loadWorker = null;
		private Exception lastError;
		private long ElapsedMillisecs;

		public GRDFileLayerLoader() { }
		public string Name => "GRD File Layer Loader";
		public Layer Layer { get; set; }
		public bool CanSave => false;
		public bool HasLoadableProjection() => false;
		public void RefreshSource() { }
		public event EventHandler Loaded;
		public bool Busy => loadWorker != null && loadWorker.IsBusy;
		public bool IsCancellationPending => loadWorker != null && loadWorker.CancellationPending;
		public void Cancel() => loadWorker?.CancelAsync();
		public Exception Error { get => lastError; set => lastError = value; }
		public long ElapsedMilliseconds => ElapsedMillisecs;
		public bool CanBrowseData => true;
		public void ClearCacheing() { }
		public void ClearErrors() => lastError = null;
		public Saving.FieldList GetFieldList() => null;
		public string UISaveConnectionString { get; set; }
		public string UISaveCommandText { get; set; }

		public void StartLoad()
		{
			Cancel();
			ElapsedMillisecs = 0;
			var worker = new BackgroundWorker { WorkerSupportsCancellation = true };
			worker.DoWork += (s, e) => Load();
			worker.RunWorkerCompleted += (s, e) =>
			{
				if (loadWorker != s) return;//a subsequent loader must have taken over.
				loadWorker = null;
				Loaded?.Invoke(this, e);
			};
			loadWorker = worker;
			worker.RunWorkerAsync();
		}

		public void Load()
		{
			try
			{
				LoadWork(Layer);
				lastError = null;
			}
			catch (Exception e)
			{
				lastError = e;
			}
		}

		private void LoadWork(Layer theLayer)
		{
			Stopwatch sw = Stopwatch.StartNew();
			if (!String.IsNullOrWhiteSpace(theLayer.LoadFilterScript)) throw new SpatialVUException("Load filter script is not supported in loader/layer type \"" + Name + "\".");
			// "path,Type,name1,name2...": no type is Points, as the panel reads it.
			string[] args = theLayer.SubstitutedCommandText().Trim().Split(',', ';');
			string fileName = theLayer.GetFullFilePath(theLayer.MappedConnectionString, args[0].Trim());
			GrdFile.GridTypeEnum gridType = GrdFile.GridTypeEnum.Points;
			if (args.Length > 1 && !(Enum.TryParse(args[1].Trim(), true, out gridType) && Enum.IsDefined(typeof(GrdFile.GridTypeEnum), gridType)))
				throw new SpatialVUException("Unknown GRD file type \"" + args[1].Trim() + "\".");
			var fieldNames = args.Skip(2).Select(a => a.Trim()).Where(a => a != "").ToList();
			var table = (DataTable)LoadSchema();
			foreach (var name in fieldNames) table.Columns.Add(name, typeof(double));
			using (GrdFile grdFile = new GrdFile())
			{
				grdFile.Open(fileName, gridType);
				while (grdFile.Read())
				{
					for (int i = table.Columns.Count - 1; i < grdFile.Fields.Count; i++)
						table.Columns.Add("Column" + i, typeof(double));
					var row = table.NewRow();
					row[0] = grdFile.Geometry;
					for (int i = 0; i < grdFile.Fields.Count; i++)
						row[i + 1] = grdFile.Fields[i];
					table.Rows.Add(row);
				}
			}
			theLayer.Data = table;
			ElapsedMillisecs = sw.ElapsedMilliseconds;
		}

		public void Save(string connectionString, Saving.FieldList fields, string tableName)
		{
			lastError = new NotSupportedException("The " + Name + " cannot save.");
		}

		public object LoadSchema()
		{
			DataTable schema = new DataTable();
			schema.Columns.Add(BaseSpatialLayerLoader.DefaultDisplayColumnName, typeof(Geometry));
			return schema;
		}
	}
}
