/*
 * Loads a block model from a pair of files, either synchronously through Load or on a
 * BackgroundWorker through StartLoad. The command text names the model file and the block file,
 * and each is resolved against the layer's connection string. WhittleBlockModelFile.FillDataTable
 * reads them into a table, and the layer is told which columns hold block centres and sizes.
 * Completion raises Loaded only for the most recent worker.
 */
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Saving;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Threading;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BrireLix.Spatial.LayerLoaders
{
	public class WhittleBlockModelLayerLoader : ILayerLoader
	{
		/// <summary>
		/// Replaced on every StartLoad, and set back to null when that worker completes.
		/// </summary>
		private BackgroundWorker? backgroundWorker1;
		private readonly object loadGate = new object();
		Layer layer;
		EventHandler loaded;
		private Exception error;
		private long elapsed;
		string modelFileName, blockFileName;

		string ui_ConnectionString;

		string ui_TableName;

		public WhittleBlockModelLayerLoader()
		{
		}

		public string Name { get { return "Whittle BlockModel"; } }

		public Layer Layer
		{
			get
			{
				return this.layer;
			}
			set
			{
				this.layer = value;
			}
		}

		public bool CanSave
		{
			get => false;
		}

		public bool HasLoadableProjection()
		{
			return false;
		}

		public void RefreshSource()
		{
		}

		public void StartLoad()
		{
			Cancel();

			elapsed = 0;
			// The old worker is disposed without waiting; its later completion is filtered out by
			// the sender check.
			if (backgroundWorker1 != null)
				backgroundWorker1.Dispose();
			backgroundWorker1 = new BackgroundWorker();
			backgroundWorker1.WorkerSupportsCancellation = true;

			backgroundWorker1.DoWork += new DoWorkEventHandler(load1_DoWork);
			backgroundWorker1.ProgressChanged += new ProgressChangedEventHandler(load1_ProgressChanged);
			backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(load1_RunWorkerCompleted);

			backgroundWorker1.RunWorkerAsync(backgroundWorker1);
		}

		void load1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Ignores completions from workers replaced by a newer StartLoad, so a stale run
			// neither clears the current worker nor raises Loaded.
			if (backgroundWorker1 != sender)
				return;
			backgroundWorker1 = null;

			if (loaded != null)
				loaded(this, e);
		}

		void load1_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
		}

		void load1_DoWork(object sender, DoWorkEventArgs e)
		{
			BackgroundWorker worker = (BackgroundWorker)e.Argument;
			lock (loadGate)
			{
				if (worker.CancellationPending)
				{
					e.Cancel = true;
					return;
				}
				try
				{
					load1();
					error = null;
				}
				catch (Exception e2)
				{
					error = e2;
				}
			}
		}


		public bool Busy
		{
			get
			{
				if (backgroundWorker1 == null)
					return false;
				return backgroundWorker1.IsBusy;
			}
		}

		public event EventHandler Loaded
		{
			add
			{
				EventHandler? eventHandler = loaded;
				EventHandler? eventHandler2;
				// Lock-free subscription: it retries whenever another thread changed loaded
				// between the read and the CompareExchange.
				do
				{
					eventHandler2 = eventHandler;
					EventHandler eventHandler3 = (EventHandler)Delegate.Combine(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange(ref loaded, eventHandler3, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
			remove
			{
				EventHandler? eventHandler = loaded;
				EventHandler? eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler eventHandler3 = (EventHandler)Delegate.Remove(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange(ref loaded, eventHandler3, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
		}

		public void Cancel()
		{
			if (backgroundWorker1 == null)
				return;

			// Only requests cancellation; load1 does not poll for it.
			backgroundWorker1.CancelAsync();
		}

		public Exception Error { get { return error; } set { error = value; } }

		public long ElapsedMilliseconds { get { return elapsed; } }

		private void ParseFileNames(Layer layer)
		{
			string ConnectionString = layer.MappedConnectionString.Trim();
			// Expects at least two comma-separated names (model file, then block file). With
			// fewer, the index below throws.
			string[] CommandText = layer.SubstitutedCommandText().Trim().Split(',');

			modelFileName = layer.GetFullFilePath(ConnectionString, CommandText[0]);
			blockFileName = layer.GetFullFilePath(ConnectionString, CommandText[1]);
		}

		void load1()
		{
			Stopwatch sw = Stopwatch.StartNew();

			if (!string.IsNullOrWhiteSpace(layer.LoadFilterScript))
				throw new SpatialVUException("Whittle Block Model Loader does not support filtering." + Name + ".");

			ParseFileNames(this.layer);

			DataTable data = WhittleBlockModelFile.FillDataTable(modelFileName, blockFileName);

			// FourD geometry with point and size columns, so each row is drawn as a block centred
			// on PointX/Y/Z with extents SizeX/Y/Z.
			this.layer.ColumnSpecs.GeoType = GeoColumnSpecs.GeoTypeEnum.Block;
			this.layer.ColumnSpecs.PointXColumn = "PointX";
			this.layer.ColumnSpecs.PointYColumn = "PointY";
			this.layer.ColumnSpecs.PointZColumn = "PointZ";
			this.layer.ColumnSpecs.SizeXColumn = "SizeX";
			this.layer.ColumnSpecs.SizeYColumn = "SizeY";
			this.layer.ColumnSpecs.SizeZColumn = "SizeZ";
			this.layer.Data = data;

			// Covers the whole load, from parsing to assigning the data, and is recorded only on
			// success.
			elapsed = sw.ElapsedMilliseconds;
		}

		public void Load()
		{
			try
			{
				load1();
				error = null;
			}
			catch (Exception e)
			{
				error = e;
			}
		}

		public void Save(string connectionString, FieldList fields, string tableName)
		{
			// Error is always set when this returns: NotImplementedException if the layer holds a
			// DataTable, otherwise the exception thrown below.
			error = new NotImplementedException();
			try
			{
				if (!(this.layer.Data is DataTable data))
					throw new SpatialVUException("Cannot save the data.");
			}
			catch (Exception e)
			{
				error = e;
			}
		}

		public FieldList GetFieldList()
		{
			return null;
		}

		public void ClearErrors()
		{
			error = null;
		}

		/// <summary>
		/// Opens the file pair just to build the table structure; the using block closes it even if
		/// Open or MakeDataTable throws.
		/// </summary>
		public object LoadSchema()
		{
			ParseFileNames(this.layer);

			using (WhittleBlockModelFile m = new WhittleBlockModelFile())
			{
				m.Open(modelFileName, blockFileName);
				return m.MakeDataTable();
			}
		}

		public bool IsCancellationPending
		{
			get
			{
				// False when no worker exists, including after the last one has completed.
				if (backgroundWorker1 == null)
					return false;
				return backgroundWorker1.CancellationPending;
			}
		}

		public void ClearCacheing()
		{
		}

		public string UISaveConnectionString
		{
			get
			{
				return ui_ConnectionString;
			}
			set
			{
				ui_ConnectionString = value;
			}
		}

		public string UISaveCommandText
		{
			get
			{
				return ui_TableName;
			}
			set
			{
				ui_TableName = value;
			}
		}

		public bool CanBrowseData { get { return true; } }
	}
}
