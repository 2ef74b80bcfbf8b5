/*
 * Reads a LAS or LAZ point cloud through LASzip into a table with one Geometry point and its
 * Classification per row. Only points accepted by the layer's LoadFilterScript are kept, and the
 * layer's StaticBounds is set from the file header. The whole trimmed command text is the file
 * path. Loading runs directly through Load() or on a BackgroundWorker started by StartLoad, and
 * failures are caught into Error.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using LASzip.Net;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.LayerLoaders
{
	public class LasFileLayerLoader : ILayerLoader
	{
		#region properties

		public string Name
		{
			get { return "LasFile"; }
		}

		Layer _Layer;

		public Layer Layer
		{
			get { return _Layer; }
			set { _Layer = value; }
		}

		public bool HasLoadableProjection()
		{
			return false;
		}

		#endregion

		public bool CanSave { get { return false; } }

		public void RefreshSource()
		{

		}

		public void StartLoad()
		{
			Cancel();

			_ElapsedMilliseconds = 0;

			if (_Worker != null){ _Worker.Dispose(); }

			_Worker = new BackgroundWorker();
			_Worker.WorkerSupportsCancellation = true;
			_Worker.DoWork += _Worker_DoWork; 
			_Worker.ProgressChanged += _Worker_DoWork;
			_Worker.RunWorkerCompleted += _Worker_DoWork;
			_Worker.RunWorkerAsync(_Worker);
		}

		/// <summary>
		/// Completions from a worker replaced by a later StartLoad are ignored, so Loaded fires
		/// only for the newest load.
		/// </summary>
		private void _Worker_DoWork(object sender, RunWorkerCompletedEventArgs e)
		{
			if(_Worker != sender) { return; }

			_Worker = null;

			if (_Loaded != null)
				_Loaded(this, e);
		}

		private void _Worker_DoWork(object sender, ProgressChangedEventArgs e)
		{
		}

		private void _Worker_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				Load(_Layer);
				Error = null;
			}
			catch (System.Exception ex) { Error = ex; }
		}

		BackgroundWorker _Worker;

		public bool Busy { get { return _Worker == null ? false : _Worker.IsBusy; } }

		EventHandler _Loaded;

		public event EventHandler Loaded
		{
			add
			{
				EventHandler prev = _Loaded;
				EventHandler current;

				do
				{
					current = prev;
					var next = (EventHandler)System.Delegate.Combine(current, value);
					prev = System.Threading.Interlocked.CompareExchange(ref _Loaded, next, current);
				} while (prev != current);
			}
			remove
			{
				EventHandler prev = _Loaded;
				EventHandler current;

				do
				{
					current = prev;
					var next = (EventHandler)System.Delegate.Remove(current, value);
					prev = System.Threading.Interlocked.CompareExchange(ref _Loaded, next, current);
				} while (prev != current);
			}
		}

		public void Cancel()
		{
			if (_Worker == null) { return; }
			_Worker.CancelAsync();
		}

		System.Exception _Error = null;

		public System.Exception Error { get => _Error; set => _Error = value; }

		long _ElapsedMilliseconds;

		public long ElapsedMilliseconds { get => _ElapsedMilliseconds; }

		string _FilePath;

		/// <summary>
		/// Here the entire command text is one path, resolved against the mapped connection string;
		/// there are no filter or field lines.
		/// </summary>
		private void GetScriptItems(Layer l)
		{
			//line 1: filename relative to connection string a relative to data source location
			string sql = l.SubstitutedCommandText().Trim();
			
			_FilePath = l.GetFullFilePath(l.MappedConnectionString, sql.Trim());
		}

		private void Load(Layer l)
		{
			Stopwatch sw = Stopwatch.StartNew();

			GetScriptItems(l);
			 
			if (l.DynamicLoad)
			{
				throw new SpatialVUException("Dynamic loading not supported for laz files");
			}

			laszip laszipper = new laszip();
			bool is_compressed = false;
			// A nonzero return means the file could not be opened. This throws before the try, so
			// close_reader runs only for a reader that opened.
			if (laszipper.open_reader(_FilePath, ref is_compressed) != 0)
			{
				throw new SpatialVUException("Error opening laz file " + _FilePath + " - " + laszipper.error);
			}
			
			try
			{
				uint n = laszipper.header.number_of_point_records;
				// Bounds come from the header's min and max values before any point is read.
				_Layer.StaticBounds = new Geometries.BoundingBox(laszipper.header.min_x, laszipper.header.min_y, laszipper.header.min_z, laszipper.header.max_x, laszipper.header.max_y, laszipper.header.max_z);
				 
				 
				int classification = 0;

				SPoint3D p = new SPoint3D();
				double[] coordinates = new double[3];

				System.Data.DataTable dt = new DataTable();

				dt.Columns.Add(Geometry.GeometryColumnName, typeof(Geometry));
				dt.Columns.Add("Classification", typeof(int));

				// BeginLoadData suspends notifications and constraints during the bulk add.
				// EndLoadData and AcceptChanges afterwards leave every row in the unchanged state.
				dt.BeginLoadData();

				// The filter script is evaluated against lArray, whose slot 0 holds the point and
				// slot 1 its classification. p, coordinates and lArray are reused for every point,
				// so each accepted row gets its own PointZ built from p.
				var arrayWrapper = new BrireLix.Spatial.VU.Layer.ArrayWrapper(dt);
				var lArray = new object[2];
				arrayWrapper.Array = lArray;
				arrayWrapper.Script = _Layer.LoadFilterScript;
				
				// Reads exactly the header's point count. For n = 3 with two points accepted by
				// the script, the table ends with two rows.
				for (int i = 0; i < n; i++)
				{
					laszipper.read_point();

					// get the coordinates
					 
					laszipper.get_coordinates(coordinates);

					p.X = coordinates[0];
					p.Y = coordinates[1];
					p.Z = coordinates[2];

					// get the point attributes
					classification = laszipper.point.classification;
			 
					lArray[0] = p;
					lArray[1] = classification;
					 
					if (arrayWrapper.EvaluateBool())
					{ 
						dt.Rows.Add(new PointZ(p), classification);
					}
				}

				dt.EndLoadData();
				dt.AcceptChanges();

				_Layer.Data = dt;
			}
			finally
			{
				laszipper.close_reader();
			}

			_ElapsedMilliseconds = sw.ElapsedMilliseconds;
		}

		public void Load()
		{
			try
			{
				Load(_Layer);
				Error = null;
			}
			catch (System.Exception e) { Error = e; }
		}

		public void Save(string connectionString, BrireLix.Spatial.VU.Saving.FieldList fields, string tableName)
		{
			_Error = new NotImplementedException();
		}

		public BrireLix.Spatial.VU.Saving.FieldList GetFieldList()
		{
			return null;
		}

		public void ClearErrors()
		{
			_Error = null;
		}

		/// <summary>
		/// Returns the fixed two columns that Load produces, without opening the file.
		/// </summary>
		public object LoadSchema()
		{
			var dt = new DataTable()
			{
				Columns = {
						{Geometry.GeometryColumnName, typeof(Geometry) },
						{ "Classification", typeof(int) }
					}
			};

			return dt;
		}


		public bool IsCancellationPending
		{
			get { return _Worker == null ? false : _Worker.CancellationPending; }
		}

		public void ClearCacheing()
		{

		}

		public string UISaveConnectionString { get; set; }

		public string UISaveCommandText { get; set; }

		public bool CanBrowseData => true;
	}
}
