using System;
using System.Data;
using System.Diagnostics;
using BrireLix.Spatial.VU;
using BrireLix.Spatial;
using System.ComponentModel;
using System.Windows.Forms;
using BrireLix.Spatial.VU.Saving;
using System.Linq;
using System.Collections.Generic;

namespace BrireLix.Spatial.LayerLoaders
{
	/// <summary>
	/// Loads a DCF file.
	/// </summary>
	public class DcfFileLayerLoader : ILayerLoader
	{
		#region declarations
		private BackgroundWorker m_BackgroundWorker = null;
		private Layer m_layer = null;
		private string m_SourceFilePath;
		private EventHandler m_handlers;
		private Exception m_error = null;
		private long m_elapsedMilliseconds = 0;
		private string m_UISaveConnectionString;
		private string m_UISaveCommandText;
		#endregion

		/// <summary>
		/// The constructor
		/// </summary>
		public DcfFileLayerLoader()
		{
		}

		/// <summary>
		/// Name of the format that this loader supports
		/// </summary>
		public string Name
		{
			get { return "Electronic Data Design (dcf)"; }
		}

		/// <summary>
		/// Not used for data only formats
		/// </summary>
		/// <returns></returns>
		public bool HasLoadableProjection()
		{
			return false;
		}

		/// <summary>
		/// Refresh the source in the layer associated with this loader
		/// </summary>
		public void RefreshSource()
		{
		}

		/// <summary>
		/// The layer object to which this loader is bound
		/// </summary>
		public Layer Layer
		{
			get { return m_layer; }
			set { m_layer = value; }
		}

		/// <summary>
		/// True if saving is possible like a shapefile or dwg
		/// </summary>
		public bool CanSave
		{
			get { return true; }
		}

		#region ILayerLoader Members

		/// <summary>
		/// Start the load asynchronously
		/// </summary>
		public void StartLoad()
		{
			this.Cancel();
			m_elapsedMilliseconds = 0;
			// Unlike the Datamine loaders, the previous worker is not disposed here. Its late
			// completion is still ignored by the sender check.
			m_BackgroundWorker = new BackgroundWorker();
			m_BackgroundWorker.WorkerSupportsCancellation = true;
			m_BackgroundWorker.DoWork += new DoWorkEventHandler(m_BackgroundWorker_DoWork);
			m_BackgroundWorker.ProgressChanged += new ProgressChangedEventHandler(m_BackgroundWorker_ProgressChanged);
			m_BackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(m_BackgroundWorker_RunWorkerCompleted);
			m_BackgroundWorker.RunWorkerAsync(m_BackgroundWorker);
		}

		private void m_BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (m_BackgroundWorker != sender)
				return;
			m_BackgroundWorker = null;
			if (m_handlers != null)
			{
				m_handlers(this, e);
			}
		}

		private void m_BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
		}

		private void m_BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				this.DoLoad();
				m_error = null;
			}
			catch (Exception x)
			{
				m_error = x;
			}
		}

		private void GetCommandInfo()
		{
			m_SourceFilePath = m_layer.GetFullFilePath(m_layer.MappedConnectionString.Trim(), m_layer.SubstitutedCommandText().Trim());
		}

		private void DoLoad()
		{
			Stopwatch sw = Stopwatch.StartNew();
			// Dynamic-mode layers are rejected here before any file is read.
			if (m_layer.DynamicLoad)
				throw new SpatialVUException("Dynamo dcf loads aren't handled directly they are handled by the spatial engine dcf loadaer direct dxf reading");
			if (!string.IsNullOrWhiteSpace(m_layer.LoadFilterScript))
				throw new SpatialVUException(string.Format("Load filter script is not supported by layer loader: {0}", this.Name));
			this.GetCommandInfo();
			VDraw vd = new VDraw();
			// Tables with no rows are dropped. Because the query is deferred, Count, First and the
			// foreach below each re-run the filter over the loaded set.
			var dt = vd.LoadDcfIntoDataTable(m_SourceFilePath).Where(w => w.Rows.Count > 0);
			// A single non-empty table is placed directly on this layer. Zero or several tables go
			// to child layers, and zero also removes every dependent child.
			if (dt.Count() == 1)
            {
				var f = dt.First();
				m_layer.Description = f.TableName;
				m_layer.Data = f;
				//In case this previously had child layers (i.e. when dynamic mode was enabled on a layer)
				m_layer.Children.ClearDependentChildren();
			}
			else
            {
				var created = new List<Layer>();
				//For each found, check that a child layer exists. If not, create it.
				//Then, for any children created, remove "dependent" layers that aren't in the found
				//list above.
				foreach (var data in dt)
                {
					Layer layer;
					// Children are matched by table name, so an existing child keeps its identity
					// and settings across reloads.
					if (m_layer.Children.ContainsKey(data.TableName)) { layer = m_layer.Children[data.TableName]; }
                    else { layer = m_layer.Children.Add(data.TableName, true); }

					layer.IsDependent = true;
					layer.Description = data.TableName;
					layer.Data = data;
					created.Add(layer);
                }

				// The index only advances when nothing was removed, so removing an item does not
				// skip its neighbour.
				for (int i = 0; i < m_layer.Children.Count; ) { 
					var child = m_layer.Children[i];
					// Only dependent children not seen in this load are removed; children the user
					// added stay.
					if (child.IsDependent && !created.Contains(child)) { m_layer.Children.RemoveAt(i); }
					else { i++; }
                }

				//At this point, child layers have been created to display the data imported from the DCF.
				//Just return an empty data table from this layer as it can't contain the data itself.
				var empty = new DataTable();
				empty.Columns.Add("_GEOM_", typeof(Geometry));
				m_layer.Data = empty;
			}
			
			m_elapsedMilliseconds = sw.ElapsedMilliseconds;
		}

		/// <summary>
		/// Raised when the load completes
		/// </summary>
		public event EventHandler Loaded
		{
			add
			{
				EventHandler tmp = m_handlers;
				EventHandler tmp1;
				do
				{
					tmp1 = tmp;
					EventHandler tmp2 = (EventHandler)Delegate.Combine(tmp1, value);
					tmp = System.Threading.Interlocked.CompareExchange(ref m_handlers, tmp2, tmp1);
				} while (tmp != tmp1);
			}
			remove
			{
				EventHandler tmp = m_handlers;
				EventHandler tmp1;
				do
				{
					tmp1 = tmp;
					EventHandler tmp2 = (EventHandler)Delegate.Remove(tmp1, value);
					tmp = System.Threading.Interlocked.CompareExchange(ref m_handlers, tmp2, tmp1);
				} while (tmp != tmp1);
			}
		}

		/// <summary>
		/// Cancels the last load in process
		/// </summary>
		public void Cancel()
		{
			if (m_BackgroundWorker == null)
				return;
			m_BackgroundWorker.CancelAsync();
		}

		/// <summary>
		/// The last exception generated by this layer loader if any
		/// </summary>
		public Exception Error
		{
			get	{ return m_error; }
			set { m_error = value; }
		}

		/// <summary>
		/// Time to load the data for this layer
		/// </summary>
		public long ElapsedMilliseconds
		{
			get { return m_elapsedMilliseconds; }
		}

		/// <summary>
		/// Fully load the object defined by the properties in the Layer including geometry and any other properties defined in the loader.
		/// </summary>
		public void Load()
		{
			try
			{
				this.DoLoad();
				m_error = null;
			}
			catch (Exception x)
			{
				m_error = x;
			}
		}

		/// <summary>
		/// Save the layer back to its file source (if CanSave is true), making use of the fields that have been allocated to this layer by the system (overriding this by setting fields to null).
		/// </summary>
		/// <param name="connectionString"></param>
		/// <param name="fields"></param>
		/// <param name="fileName"></param>
		public void Save(string connectionString, FieldList fields, string fileName)
        {
			m_error = null;
			try
            {
				var vdraw = new SpatialVUDGN.DGNAccess();
				using (vdraw)
                {
					DataTable data = m_layer.Data as DataTable;
					if (data == null)
						return;
					if (!string.IsNullOrWhiteSpace(connectionString) && !string.IsNullOrWhiteSpace(fileName))
						m_layer.GetFullFilePath(connectionString, fileName);
					data.AcceptChanges();
                }
            }
            catch(Exception x)
            {
				m_error = x;
            }
        }

		/// <summary>
		/// Return the file system field list default for this file type or null if no information to return. Should be overriden by grid/spreadsheet and image type file loaders
		/// </summary>
		/// <returns></returns>
		public FieldList GetFieldList()
		{
			return null;
		}

		/// <summary>
		/// True while the loader is running asynchronously
		/// </summary>
		public bool Busy
		{
			get
			{
				if (m_BackgroundWorker == null)
					return false;
				return m_BackgroundWorker.IsBusy;
			}
		}

		/// <summary>
		/// Clear the last error condition
		/// </summary>
		public void ClearErrors()
		{
			m_error = null;
		}

		/// <summary>
		/// Return the schema of the file associated with this loader (done quickly for supported formats)
		/// </summary>
		/// <returns></returns>
		public object LoadSchema()
		{
			// Returns no columns, because the table layout is only known after the file is parsed.
			return new DataTable();
		}

		public bool IsCancellationPending
		{
			get
			{
				if (m_BackgroundWorker == null)
					return false;
				return m_BackgroundWorker.CancellationPending;
			}
		}

		public void ClearCacheing()
		{
		}

		public bool CanBrowseData
		{
			get { return true; }
		}
		/// <summary>
		/// Loaders may also support saving to a different (suggested) connection string and command text
		/// </summary>
		public string UISaveConnectionString
		{
			get { return m_UISaveConnectionString; }
			set { m_UISaveConnectionString = value; }
		}
		/// <summary>
		/// Loaders may also support saving to a different (suggested) connection string and command text
		/// </summary>
		public string UISaveCommandText
		{
			get { return m_UISaveCommandText; }
			set { m_UISaveCommandText = value; }
		}
		#endregion
	}
}
