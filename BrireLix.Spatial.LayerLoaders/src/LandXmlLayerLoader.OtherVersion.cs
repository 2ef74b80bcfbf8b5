/*
 * Loads a LandXML file named by the layer's command text into the layer's Data table, either
 * directly or on a BackgroundWorker. It uses the same command-text layout, error capture and
 * Loaded event as the KML loader. Unlike that loader, the worker body runs under a lock and checks
 * for cancellation before loading.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Xml.XPath;
using System.ComponentModel;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.LayerLoaders
{
	public class LandXmlLayerLoader : ILayerLoader
	{
		#region properties

		public string Name
		{
			get { return "LandXml"; }
		}

		Layer _Layer;

		public Layer Layer
		{
			get { return _Layer; }
			set { _Layer = value; }
		}

		public void RefreshSource()
		{

		}

		/// <summary>
		/// Always false: this loader reads no projection from LandXML.
		/// </summary>
		public bool HasLoadableProjection()
		{
			return false;
		}

		public void StartLoad()
		{
			Cancel();

			_ElapsedMilliseconds = 0;

			if (_Worker != null) { _Worker.Dispose(); }

			_Worker = new BackgroundWorker();
			_Worker.WorkerSupportsCancellation = true;
			_Worker.DoWork += _Worker_DoWork;
			_Worker.ProgressChanged += _Worker_DoWork;
			_Worker.RunWorkerCompleted += _Worker_DoWork;
			_Worker.RunWorkerAsync(_Worker);
		}

		private void _Worker_DoWork(object sender, RunWorkerCompletedEventArgs e)
		{
			if (_Worker != sender) { return; }

			_Worker = null;

			if (_Loaded != null)
				_Loaded(this, e);
		}

		private void _Worker_DoWork(object sender, ProgressChangedEventArgs e)
		{
		}

		/// <summary>
		/// _LoadLock serialises loads, so an older worker still running after StartLoad replaced it
		/// cannot overlap the new one on the shared path and field arrays. StartLoad cancels its
		/// predecessor, and a worker cancelled while waiting sets e.Cancel and returns without
		/// loading.
		/// </summary>
		private void _Worker_DoWork(object sender, DoWorkEventArgs e)
		{
			BackgroundWorker worker = (BackgroundWorker)sender;

			lock (_LoadLock)
			{
				if (worker.CancellationPending) { e.Cancel = true; return; }

				try
				{
					Load(_Layer);
					Error = null;
				}
				catch (System.Exception ex) { Error = ex; }
			}
		}

		readonly object _LoadLock = new object();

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
			if(_Worker == null) { return; }
			_Worker.CancelAsync();
		}

		System.Exception _Error = null;

		public System.Exception Error { get => _Error; set => _Error = value; }

		long _ElapsedMilliseconds;

		public long ElapsedMilliseconds { get => _ElapsedMilliseconds; }

		string _FilePathOrUrl;
		string[] _FieldPairs;
		string _LoadFilterScript = String.Empty;

		private void GetScriptItems(Layer l)
		{
			//line 1: filename relative to connection string a relative to data source location
			string[] script = l.SubstitutedCommandText().Trim().Split(new string[] { "\n" }, StringSplitOptions.None);


			_FilePathOrUrl = _Layer.GetFullFilePath(l.MappedConnectionString, script[0]);

			_LoadFilterScript = string.Empty;
			if (script.Length > 1)
			{
				_LoadFilterScript = script[1];
			}

			int fieldsNo = 0;
			if (script.Length > 2) { fieldsNo = script.Length - 2; }

			_FieldPairs = new string[fieldsNo];
			for (int i = 0; i < _FieldPairs.Length; i++)
			{
				_FieldPairs[i] = script[i + 2];
			}

		}

		/// <summary>
		/// Here the command text is parsed before the layer-level LoadFilterScript is rejected, so
		/// a failure from parsing is reported ahead of the filter check. Any throw skips the
		/// ElapsedMilliseconds update.
		/// </summary>
		private void Load(Layer l)
		{
			Stopwatch sw = Stopwatch.StartNew();

			 

			GetScriptItems(l);

			if (!string.IsNullOrWhiteSpace(l.LoadFilterScript))
			{
				throw new SpatialVUException("Invalid Load Script for the " + Name + " Loader, Load Scripts cannot be applied to LandXml file layers");
			}

			if (l.DynamicLoad)
			{
				throw new SpatialVUException("Dynamic Loading not supported for LandXml files");
			}

			var fileContent = File.ReadAllText(_FilePathOrUrl);

			_Layer.Data = BrireLix.Spatial.VU.LandXML.LandXML.LoadLandXmlIntoDataTable(fileContent, _LoadFilterScript, _FieldPairs);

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

		/// <summary>
		/// Save stores NotImplementedException in Error instead of throwing, consistent with
		/// CanSave being false.
		/// </summary>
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

		public bool CanSave { get { return false; } }


		/// <summary>
		/// Returns an empty table with Geometry and Type columns, then one string column per field
		/// pair, named by the text before its first colon. A pair with no colon, or with a leading
		/// colon, adds no column.
		/// </summary>
		public object LoadSchema()
		{
			GetScriptItems(_Layer);


			System.Data.DataTable dt = new DataTable();

			dt.Columns.Add(Geometry.GeometryColumnName, typeof(Geometry));
			dt.Columns.Add("Type", typeof(string));

			foreach (var item in _FieldPairs)
			{
				int i = item.IndexOf(':');
				if (i > 0)
				{
					dt.Columns.Add(item.Substring(0, i), typeof(string));
				}
			}

			return dt;
		}


		public bool IsCancellationPending
		{
			get { return _Worker == null ? false : _Worker.CancellationPending; }
		}

		public void ClearCacheing()
		{

		}

		#endregion

		public string UISaveConnectionString { get; set; }

		public string UISaveCommandText { get; set; }

		public bool CanBrowseData => true;

		
	}
}
