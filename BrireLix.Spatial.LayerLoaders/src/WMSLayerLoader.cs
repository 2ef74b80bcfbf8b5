/*
 * Drives WMS map loading for one layer. The command text is split into a server URI and GetMap
 * query pairs, and the current view scale picks one band from a fixed zoom table. An image
 * retriever then fetches tiles for the visible area, clamped to the layer's static bounds. Loading
 * runs either on a BackgroundWorker through StartLoad or inline through Load, and failures are
 * stored in loadException rather than thrown. Each batch of downloaded tiles becomes image
 * geometry rows in the band's table, and that table becomes the layer's data only while its band
 * is still the loaded one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;
using System.Xml.Linq;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Saving;


namespace BrireLix.Spatial.LayerLoaders
{
	/// <summary>
	/// Loads the specified WMS (Web Map Service) layers. WMS is an OpenGeospatial standard for serving maps on the internet based on an OWC standard.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This layer is capable of loading any WMS layer for which elevation data is not required.
	/// </para>
	/// <para>
	/// The connection string must comprise a WMS GetMap request formatted as a url. Example:
	/// </para>
	/// <para>
	/// 
	/// [server url]?&amp;service=WMS&amp;version=1.3.0&amp;request=GetMap&amp;Format=image/png
	/// |~:END:~| 
	/// Layers=general_regional_default_grey&amp;Styles=&amp;CRS=CRS:84&amp;Format=image/jpeg&amp;TRANSPARENT=FALSE
	/// </para>
	/// </remarks>
	public class WMSLayerLoader : ILayerLoader, IDisposable
	{
		/// <summary>
		/// Created by each StartLoad and set back to null when its own completion arrives, so Busy
		/// and IsCancellationPending read false afterwards.
		/// </summary>
		private BackgroundWorker bworker;
		private Layer layer;
		private Uri uri;
		/// <summary>
		/// Built on the first load and then reused; ClearCacheing and Dispose drop it so the next
		/// load builds a new one with the current credentials.
		/// </summary>
		private WMSImageRetriever retriever;
		private readonly object retrieverLock = new object();
		private int layerOpacity;
		/// <summary>
		/// The string that separates the connection url from the WMS Url.
		/// </summary>
		public const string SplitString = "~:END:~";
		private EventHandler loaded;
		private Exception loadException;
		private long elapsedMilliseconds = 0;
		private string serializedConnectionString;
		private string serializedCommandText;
		/// <summary>
		/// Band that the most recent LoadWMS requested; compared by reference with the band for the
		/// current scale in Engine_ViewChanged and in PassImagestoLayer.
		/// </summary>
		private WMSScaleData loadedScaleData;
		private WMSScaleData[] scaleData;
		/// <summary>
		/// Username and password are overwritten from the layer's connection string each time
		/// DownloadWMSResultInfo runs, and are copied into a newly built retriever.
		/// </summary>
		private string username = string.Empty;
		private string password = string.Empty;
		/// <summary>
		/// Constructs a WMS layer loader instance.
		/// </summary>
		public WMSLayerLoader()
		{
			// ServicePointManager is process-wide, so this assignment affects every later
			// connection it manages in the process, not only this loader's.
			ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
		}

		/// <summary>
		/// Returns False.
		/// </summary>
		public bool HasLoadableProjection()
		{
			return false;
		}

		/// <summary>
		/// Returns the name of the loader.
		/// </summary>
		public string Name
		{
			get { return "WMS (Web Map Service) requests"; }
		}

		/// <summary>
		/// Gets or sets the username.
		/// </summary>
		public string Username
		{
			get { return username; }
			set { username = value; }
		}

		/// <summary>
		/// Gets or sets the password.
		/// </summary>
		public string Password
		{
			get { return password; }
			set { password = value; }
		}
		/// <summary>
		/// Returns False.
		/// </summary>
		public bool CanSave
		{
			get { return false; }
		}

		/// <summary>
		/// A reference to the layer being loaded.
		/// </summary>
		public Layer Layer
		{
			get
			{
				return layer;
			}
			set
			{
				// The old layer's handler is removed only when its engine has a scene, the same
				// condition under which it is added below.
				if (layer != null && layer.Engine.SceneList.Count > 0)
				{
					layer.Engine.OnViewChanged -= Engine_ViewChanged;
				}
				layer = value;
				// Assigning null only detaches; no layer flags are set.
				if (layer == null) return;
				//set the layer to not volatile. This layer contains generally the same data when it is distributed so caching is ok.
				layer.Volatile = false;
				layer.AutoLoad = false;

				//set the layer to dynamically load data on zoom events.
				layer.DynamicLoad = true;

				//set the layer to only be two dimensional since WMS is two dimensional.
				layer.Dimension = 2;

				//set the layers border to zero since there is no need to draw a border around a dynamically loaded raster layer.
				layer.BorderWidth = 0;

				//set the layers default colour to dark grey. Wont be seen since the layer is quickly cleared when another map is loaded.
				layer.DefaultColour = SVUColor.DarkGray;

				//catch all view changed events and redirect them to the loader to discern when this layer is visible.
				if (layer.Engine.SceneList.Count > 0)
				{
					// Removing before adding keeps exactly one subscription when the same layer is
					// assigned twice.
					layer.Engine.OnViewChanged -= Engine_ViewChanged;
					layer.Engine.OnViewChanged += Engine_ViewChanged;
				}
			}
		}

		private void Engine_ViewChanged(SpatialVUScene p)
		{
			// Example: zooming from scale 500000 (band 10) to 300000 (band 11) makes sdata differ
			// from loadedScaleData and clears the covered bounds, while zooming within a band
			// leaves them untouched; a null band also counts as different.
			var sdata = SelectScaleData();
			if (sdata != loadedScaleData)
			{
				layer.CurrentlyCoveredBounds = BoundingBox.Null;
			}
		}

		/// <summary>
		/// Begins load.
		/// </summary>
		public void RefreshSource()
		{
		}

		/// <summary>
		/// Starts the load.
		/// </summary>
		public void StartLoad()
		{
			//stop all loading currently going on.
			Cancel();

			//reset the output vars.
			loadException = null;
			elapsedMilliseconds = 0;

			//construct a new background worker.
			bworker = new BackgroundWorker();
			bworker.WorkerSupportsCancellation = true;
			bworker.DoWork += new DoWorkEventHandler(bworker_DoWork);
			bworker.ProgressChanged += new ProgressChangedEventHandler(bworker_ProgressChanged);
			bworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bworker_RunWorkerCompleted);

			//start it loading.
			bworker.RunWorkerAsync(bworker);
		}

		void bworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// A worker replaced by a newer StartLoad fails this check, so only the latest load
			// clears bworker and raises Loaded.
			if (bworker != sender) return;
			bworker = null;
			if (loaded != null)
			{
				// Loaded fires once here per background load, in addition to once per tile batch
				// in PassImagestoLayer.
				loaded(this, e);
			}
		}

		void bworker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{

		}

		void bworker_DoWork(object sender, DoWorkEventArgs e)
		{
			var caller = sender as BackgroundWorker;
			// The layer must be set before a load starts, because this line runs outside the try
			// block.
			if (Thread.CurrentThread.Name == null) Thread.CurrentThread.Name = "WMS layer loader :: " + layer.Description;

			//attempt background loading operation
			try
			{
				// Any failure is kept in loadException, readable through Error, and covered bounds
				// are reset so the failed area is not treated as covered.
				LoadWMS(layer, caller, e);
				loadException = null;
			}
			catch (Exception ex)
			{
				//assign the exception.
				loadException = ex;

				//clear any currently loaded data.
				layer.CurrentlyCoveredBounds = BoundingBox.Null;
			}
		}

		/// <summary>
		/// Returns true if the loader is in the process of loading.
		/// </summary>
		public bool Busy
		{
			get
			{
				// False when no load has started or when the last one has completed.
				if (bworker == null) return false;
				return bworker.IsBusy;
			}
		}

		/// <summary>
		/// Occurs when the layer is finished loading.
		/// </summary>
		public event EventHandler Loaded
		{
			add
			{
				loaded += value;
			}
			remove
			{
				loaded -= value;
			}
		}


		/// <summary>
		/// Calls cancel on the image retriever.
		/// </summary>
		public void Cancel()
		{
			if (retriever == null) return;
			try
			{
				// Exceptions from the retriever's cancel are swallowed so that StartLoad always
				// goes on to start a new worker.
				retriever.Cancel();
			}
			catch
			{

			}
		}

		/// <summary>
		/// The error message returned from the background worker.
		/// </summary>
		public Exception Error
		{
			get { return loadException; }
			set { loadException = value; }
		}

		/// <summary>
		/// The number of milliseconds taken to create the geometry array.
		/// </summary>
		public long ElapsedMilliseconds
		{
			get { return elapsedMilliseconds; }
		}

		/// <summary>
		/// Makes a request to a WMS server for a tabular layer and builds the scenes geometry.
		/// </summary>
		/// <param name="p">The layer containing the connection and command text to describe the request and target table.</param>
		/// <param name="x">The reference to the BackgroundWorker. Provided so cancellation can be triggered whenever a cancellation signal is passed.</param>
		/// <param name="y">Not used.</param>
		private void LoadWMS(Layer p, BackgroundWorker x, DoWorkEventArgs y)
		{
			// Elapsed time is recorded only when RetrieveImages returns; the early returns below
			// leave ElapsedMilliseconds as it was.
			var sw = Stopwatch.StartNew();
			//check filter properties are empty
			if (!string.IsNullOrWhiteSpace(p.LoadFilterScript)) throw new SpatialVUException("The " + Name + " loader only supports read mode. Write bahaviour is provided by ");

			//get connection to server.
			var dict = DownloadWMSResultInfo(p);
			// If the command text does not split into exactly two parts on SplitString, dict is
			// null and the load ends with no error.
			if (uri == null || dict == null) return;

			//obtain display area to determine image size to request.
			WMSImageSize displaySize = new WMSImageSize(p.Engine.SceneList[0].Width / 2, p.Engine.SceneList[0].Height / 2);

			// Images are requested at half the first scene's size, so a 1600 x 900 scene asks for
			// 800 x 450. Keys match case-sensitively, so a query written with WIDTH and HEIGHT
			// fails this test and the load returns without error.
			if (dict.ContainsKey("width") && dict.ContainsKey("height"))
			{
				dict["width"] = displaySize.Width.ToString();
				dict["height"] = displaySize.Height.ToString();
			}
			else
			{
				//invalid wms service.
				return;
			}

			// A worker of an earlier StartLoad may still be here, so one at a time builds the retriever.
			lock (retrieverLock) if (retriever == null)
			{
				//create image retriever.
				var desc = layer.Description;
				// Characters not allowed in Windows file names are stripped from the description
				// to form the cache folder name, so "Roads: A/B" becomes "Roads AB".
				char[] otherInvalidChars = "\"\\/:*?<>|".ToCharArray();

				var index = desc.IndexOfAny(otherInvalidChars);
				while (index > -1)
				{
					index = desc.IndexOfAny(otherInvalidChars);
					desc = desc.Remove(index, 1);
					index = desc.IndexOfAny(otherInvalidChars);
				}

				retriever = new WMSImageRetriever("\\Webmap\\" + desc);
				retriever.Username = Username;
				retriever.Password = Password;
				// Unsubscribing first keeps each handler attached only once.
				retriever.DownloadProgressChanged -= new WMSImageRetriever.ImageEventHandler(retriever_DownloadProgressChanged);
				retriever.DownloadProgressChanged += new WMSImageRetriever.ImageEventHandler(retriever_DownloadProgressChanged);
				retriever.ErrorDownloading -= new WMSImageRetriever.ErrorEventHandler(retriever_ErrorDownloading);
				retriever.ErrorDownloading += new WMSImageRetriever.ErrorEventHandler(retriever_ErrorDownloading);
			}

			// The table covers every scale from 0 upward, so a band is found for any non-negative
			// view scale.
			var scaleRange = SelectScaleData();
			var scaleData = scaleRange.Table;

			// Recorded before retrieval so that tile batches for this band are recognised as
			// current in PassImagestoLayer.
			loadedScaleData = scaleRange;

			//we update the view extents to get a smaller range of tiles.
			var viewBounds = p.BoundsToLoad;
			// Z is flattened because the layer is two-dimensional.
			viewBounds.Lower.Z = viewBounds.Upper.Z = 0.0;

			//limit bounds to data bounds
			if (viewBounds.Upper.X > p.StaticBounds.Upper.X) viewBounds.Upper.X = p.StaticBounds.Upper.X;
			// Together these lines clamp the view to the static bounds: a view X of 100..500
			// against a static X of 0..300 gives 100..300, so no tiles are requested outside the
			// data.
			if (viewBounds.Upper.Y > p.StaticBounds.Upper.Y) viewBounds.Upper.Y = p.StaticBounds.Upper.Y;
			if (viewBounds.Lower.X < p.StaticBounds.Lower.X) viewBounds.Lower.X = p.StaticBounds.Lower.X;
			if (viewBounds.Lower.Y < p.StaticBounds.Lower.Y) viewBounds.Lower.Y = p.StaticBounds.Lower.Y;

			var imageParameters = new WMSImageParameters(uri, dict, scaleRange, p.StaticBounds, viewBounds);

			// Tile batches come back through DownloadProgressChanged and are handed to
			// PassImagestoLayer.
			retriever.RetrieveImages(imageParameters, layer.Engine.SceneList[0]);

			elapsedMilliseconds = sw.ElapsedMilliseconds;
			// SummaryData always refers to the table of band 1, whichever band was loaded.
			p.SummaryData = GetScaleData()[0].Table;
		}

		private void retriever_DownloadProgressChanged(WMSImageParameters p)
		{
			PassImagestoLayer(p);
		}

		private void retriever_ErrorDownloading(string p)
		{
			// Only the message is kept, and a later error replaces an earlier one.
			loadException = new Exception(p);
		}

		private void PassImagestoLayer(WMSImageParameters p)
		{
			if (p.ScaleData == null) return;
			var table = p.ScaleData.Table;
			var geometryResults = new List<object[]>();
			foreach (var bounds in p.TileSet.Values)
			{
				if (bounds.Image != null)
				{
					// Each tile image is cloned, and tiles with no image yet are skipped, so a
					// batch holds only downloaded tiles.
					var bitmap = bounds.Image.Clone() as Image;
					if (bitmap == null) continue;

					Geometry result = ImageExtensions.LoadImage(p.Format, new SPoint2D(bounds.XMin, bounds.YMin), new SPoint2D(bounds.Width, 0), new SPoint2D(0, bounds.Height), bitmap, layerOpacity);
					// The values follow the column order built in WMSScaleData: geometry,
					// description (the bound string key), XMin, YMin, Width, Height.
					object[] rowValues = new object[] { result, bounds.BoundString, bounds.XMin, bounds.YMin, bounds.Width, bounds.Height };
					geometryResults.Add(rowValues);
				}
			}

			// ClearCacheing takes the same lock, so clearing a band table and refilling it never
			// interleave.
			lock (table)
			{
				// The table is rebuilt from the whole batch each time; because Description is the
				// primary key, LoadDataRow leaves a single row for two tiles with the same bound
				// string.
				table.Clear();
				table.BeginLoadData();
				foreach (object[] rowValues in geometryResults)
				{
					table.LoadDataRow(rowValues, true);
				}
				table.EndLoadData();
			}

			// A batch for a band the view has since left still fills that band's table, but only
			// the loaded band's table becomes the layer's data.
			if (p.ScaleData == loadedScaleData)
			{
				layer.Data = table;
			}

			if (loaded != null)
			{
				// Raised after every batch, so handlers can run many times during one load.
				loaded(this, new EventArgs());
			}
		}

		private Dictionary<string, string> DownloadWMSResultInfo(Layer p)
		{
			var connString = p.SubstitutedCommandText().Trim().Split(new string[] { SplitString }, StringSplitOptions.RemoveEmptyEntries);
			if (connString.Length != 2)
			{
				return null;
			}
			uri = new Uri(connString[0]);
			var splits = connString[1].Split(new string[] { "&" }, StringSplitOptions.RemoveEmptyEntries);
			var keyvalsplit = new string[] { "=" };
			var dict = new Dictionary<string, string>();
			foreach (var split in splits)
			{
				var keyval = split.Split(keyvalsplit, StringSplitOptions.RemoveEmptyEntries);
				// A value that contains '=' splits into three pieces and is skipped, and a
				// repeated key makes Add throw.
				if (keyval.Length == 2) dict.Add(keyval[0], keyval[1]);
			}

			// Split always returns at least one piece, so Username takes the text before the first
			// separator (or the whole string) and Password the text after it; "user~;~secret"
			// gives user and secret.
			var userSplit = p.ConnectionString.Split(new string[] { "~;~" }, StringSplitOptions.None);
			Username = Password = string.Empty;
			if (userSplit.Length >= 1) Username = userSplit[0];
			if (userSplit.Length > 1) Password = userSplit[1];
			return dict;
		}

		/// <summary>
		/// Loads the layer.
		/// </summary>
		public void Load()
		{
			loadException = null;
			try
			{
				// Runs on the calling thread with no worker; unlike the worker path, a failure
				// leaves the covered bounds as they were.
				LoadWMS(layer, null, null);
			}
			catch (Exception ex)
			{
				loadException = ex;
			}
		}

		/// <summary>
		/// Sets an error as this loader is read only.
		/// </summary>
		public void Save(string connectionString, FieldList fields, string tableName)
		{
			loadException = new SpatialVUException("Saving has not been implemented/WMS layers cannot be saved.");
		}

		/// <summary>
		/// Returns null as this loader does not write.
		/// </summary>
		public FieldList GetFieldList()
		{
			return null;
		}

		/// <summary>
		/// Clears the load error.
		/// </summary>
		public void ClearErrors()
		{
			loadException = null;
		}

		/// <summary>
		/// Returns an empty table with the geometry and description columns.
		/// </summary>
		public object LoadSchema()
		{
			var rawTable = new DataTable();

			// Called for its side effects, which refresh uri and the credentials from the layer;
			// the returned pairs are discarded.
			DownloadWMSResultInfo(layer);

			rawTable.Columns.Add("Geometry", typeof(Geometry));
			rawTable.Columns.Add("Description", typeof(string));
			return rawTable;
		}

		/// <summary>
		/// Signals cancel to the background worker whenever cancellation is available.
		/// </summary>
		public bool IsCancellationPending
		{
			get
			{
				if (bworker == null) return false;
				return bworker.CancellationPending;
			}
		}

		/// <summary>
		/// Clears all cached data.
		/// </summary>
		public void ClearCacheing()
		{
			if (retriever != null)
			{
				// Dropping the retriever makes LoadWMS build a new one that picks up the current
				// credentials.
				retriever.Clear();
				retriever.DownloadProgressChanged -= new WMSImageRetriever.ImageEventHandler(retriever_DownloadProgressChanged);
				retriever.ErrorDownloading -= new WMSImageRetriever.ErrorEventHandler(retriever_ErrorDownloading);
				retriever.Dispose();
				retriever = null;
			}
			if (scaleData != null)
			{
				foreach (var table in scaleData)
				{
					var dt = table.Table;
					lock (dt)
					{
						dt.Clear();
					}
				}
			}
			// With no loaded band, the next view change always clears the covered bounds.
			loadedScaleData = null;
		}

		/// <summary>
		/// Returns the connection string originally assigned.
		/// </summary>
		public string UISaveConnectionString
		{
			get { return serializedConnectionString; }
			set { serializedConnectionString = value; }
		}

		/// <summary>
		/// Returns the commnd text originally assigned.
		/// </summary>
		public string UISaveCommandText
		{
			get { return serializedCommandText; }
			set { serializedCommandText = value; }
		}

		private WMSScaleData[] GetScaleData()
		{
			if (scaleData == null)
			{
				// Bands are checked in order and both ends are inclusive; the boundaries halve
				// from band 1 to band 14 and then step down unevenly. Scale 500000 lands in band
				// 10 (433594 to 867188), and a scale of exactly 222000000 matches band 1 first.
				scaleData = new WMSScaleData[]{
						new WMSScaleData( 1, 222000000.0, double.MaxValue),
						new WMSScaleData( 2, 111000000.0, 222000000.0),
						new WMSScaleData( 3,  55500000.0, 111000000.0), 
						new WMSScaleData( 4,  27750000.0,  55500000.0),
						new WMSScaleData( 5,  13875000.0,  27750000.0),
						new WMSScaleData( 6,   6937500.0,  13875000.0),
						new WMSScaleData( 7,   3468750.0,   6937500.0),
						new WMSScaleData( 8,   1734375.0,   3468750.0),
						new WMSScaleData( 9,    867188.0,   1734375.0),
						new WMSScaleData(10,    433594.0,    867188.0),
						new WMSScaleData(11,    216797.0,    433594.0),
						new WMSScaleData(12,    108398.0,    216797.0),
						new WMSScaleData(13,     54199.0,    108398.0),
						new WMSScaleData(14,     27100.0,     54199.0),
						new WMSScaleData(15,      6000.0,     27100.0),
						new WMSScaleData(16,      4000.0,       6000),
						new WMSScaleData(17,      3000.0,       4000),
						new WMSScaleData(18,      1694.0, 3000.0),
						new WMSScaleData(19,       847.0, 1694.0),
						new WMSScaleData(20,       423.0, 847.0),
                        new WMSScaleData(21,       212.0, 423.0),
						new WMSScaleData(22,       106.0,  212.0),
						new WMSScaleData(23,           0.0,    106.0)
				};
			}
			return scaleData;
		}

		private WMSScaleData SelectScaleData()
		{
			// Only the first scene is used; null is returned when no band contains the scale, as
			// with a negative value.
			var scale = layer.Engine.SceneList[0].ViewScale;
			foreach (var data in GetScaleData())
			{
				if (data.ScaleFrom <= scale && scale <= data.ScaleTo) return data;
			}
			return null;
		}

		/// <summary>
		/// Disposes of disposable resources.
		/// </summary>
		public void Dispose()
		{
			if (layer != null) layer.Engine.OnViewChanged -= Engine_ViewChanged;
			if (retriever != null) retriever.Dispose();
			retriever = null;
			if (scaleData != null)
			{
				foreach (var data in scaleData)
				{
					// Each band table is disposed and the array dropped, so a later GetScaleData
					// call builds fresh tables.
					data.Table.Dispose();
				}
				scaleData = null;
			}
		}

		/// <summary>
		/// Returns true.
		/// </summary>
		public bool CanBrowseData
		{
			get { return true; }
		}
	}
}
