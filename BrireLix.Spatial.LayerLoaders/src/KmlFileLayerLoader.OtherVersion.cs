/*
 * Loads a KML file, or a zipped KMZ, named by the layer's command text into the layer's Data
 * table. Loading runs either directly through Load() or on a BackgroundWorker started by
 * StartLoad, which raises Loaded when it ends. GetScriptItems fills the path, filter and
 * field-pair fields that Load and LoadSchema then read. Failures are caught into Error instead of
 * being thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.XPath;
using System.ComponentModel;
using Ionic.Zip;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.LayerLoaders
{
	public class KmlFileLayerLoader : ILayerLoader
	{
		#region properties

		public string Name
		{
			get { return "KmlFile"; }
		}

		Layer _Layer;

		public Layer Layer
		{
			get { return _Layer; }
			set { _Layer = value; }
		}

		public bool HasLoadableProjection()
		{
			return !string.IsNullOrWhiteSpace(_Layer.ProjectionWKT);
		}

		/// <summary>
		/// Disposes any earlier worker and starts a fresh one, so _Worker names only the newest
		/// load. An older worker can still finish, and the completion handler ignores it.
		/// </summary>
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

		/// <summary>
		/// Only the newest worker clears _Worker and raises Loaded, passing the
		/// RunWorkerCompletedEventArgs as the event args.
		/// </summary>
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

		/// <summary>
		/// Compare-and-swap loop: if another thread changed _Loaded between the read and the
		/// exchange, CompareExchange returns the newer delegate and the combine is retried on it.
		/// Remove works the same way.
		/// </summary>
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

		public void RefreshSource()
		{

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
			string[] script = l.SubstitutedCommandText().Trim().Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
			 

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

		private void Load(Layer l)
		{
			Stopwatch sw = Stopwatch.StartNew();
			  
			// This check runs before the command text is parsed. ElapsedMilliseconds changes only
			// when the whole load succeeds, because any throw skips its update.
			if (!string.IsNullOrWhiteSpace(l.LoadFilterScript))
			{
				throw new SpatialVUException("Invalid Load Script for the " + Name + " Loader, Load Scripts cannot be applied to Kml file layers");
			}

			GetScriptItems(l);

			if (l.DynamicLoad)
			{
				throw new SpatialVUException("Dynamic Loading not supported for kmx files");
			}

			var fileContent = string.Empty;
			// A zip is treated as KMZ: the archive is extracted under the temp path, and then the
			// first entry whose name contains .kml is read. With no such entry, fileContent stays
			// empty and WorkingFolder is unchanged.
			if (ZipFile.IsZipFile(_FilePathOrUrl))
			{
				using (ZipFile zip = ZipFile.Read(_FilePathOrUrl))
				{
					var kmlEntry = zip.FirstOrDefault(a => a.FileName.Contains(".kml"));
					if(kmlEntry != null)
					{
						var kmlSearchFolder = Path.Combine(Path.GetTempPath(), "AnthillVU", Path.GetFileNameWithoutExtension(_FilePathOrUrl));
						// Every entry is validated before ExtractAll, so one entry that resolves
						// outside the folder aborts the load with nothing extracted.
						foreach (ZipEntry entry in zip)
						{
							GetExtractionPath(kmlSearchFolder, entry.FileName);
						}
						zip.ExtractAll(kmlSearchFolder, ExtractExistingFileAction.OverwriteSilently);
						fileContent = File.ReadAllText(GetExtractionPath(kmlSearchFolder, kmlEntry.FileName));
						Kml.WorkingFolder = kmlSearchFolder;
					}
				}
			}
			else
			{
				//if we have a kml file we set the wotking folder for reslving some na stuff
				fileContent = File.ReadAllText(_FilePathOrUrl);
				Kml.WorkingFolder = Path.GetDirectoryName(_FilePathOrUrl);
			}

			_Layer.Data = Kml.LoadKmlIntoDataTable(fileContent, _LoadFilterScript, _FieldPairs);

			_ElapsedMilliseconds = sw.ElapsedMilliseconds;
		}

		/// <summary>
		/// Throws unless entryName resolves inside folder, compared ignoring case. The trailing
		/// separator keeps C:\T\X2 from matching folder C:\T\X. For that folder, a/doc.kml gives
		/// C:\T\X\a\doc.kml, while ../doc.kml gives C:\T\doc.kml and throws.
		/// </summary>
		private static string GetExtractionPath(string folder, string entryName)
		{
			string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string target = Path.GetFullPath(Path.Combine(root, entryName));
			if (!target.StartsWith(root, StringComparison.OrdinalIgnoreCase))
			{
				throw new SpatialVUException("Invalid entry " + entryName + " in kmz file");
			}
			return target;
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

		public bool CanSave { get { return false; } }

		/// <summary>
		/// Builds an empty table from the command text alone: a Geometry column, then a string
		/// column named by the text before each pair's first colon. So Owner:abc adds Owner, and a
		/// pair without a colon, or starting with one, adds nothing.
		/// </summary>
		public object LoadSchema()
		{
			GetScriptItems(_Layer);


			System.Data.DataTable dt = new DataTable();

			dt.Columns.Add(Geometry.GeometryColumnName, typeof(Geometry));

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

		public string UISaveConnectionString { get; set; }

		public string UISaveCommandText { get; set; }

		#endregion

		public bool CanBrowseData => true;
	}
}
