/*
 * Streams map tiles for the visible area at the zoom level matching the focused scene's view
 * scale. Each load purges cached tiles outside the view, sends one asynchronous web request per
 * missing tile, and points the layer at that zoom level's table. Each response callback then adds
 * a row to the table and reassigns it to the layer. Tables persist per zoom level, so returning to
 * a level reuses the tiles already fetched. View changes that switch zoom level clear the layer's
 * covered bounds, and ClearCacheing empties every level.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.Data;
using System.Net;
using System.ComponentModel;
using System.Drawing;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Saving;
using System.Threading.Tasks;

namespace BrireLix.Spatial.LayerLoaders
{
	public partial class WebTileLayerLoader : ILayerLoader
	{
		Layer layer;
		Task task;
		int maxTilesToLoad = 128;
		CancellationTokenSource cancellationSource = new CancellationTokenSource();
		EventHandler? loaded;
		Exception error;
		long elapsed;
		/// <summary>
		/// Proxy settings are reset and refilled by ParseCommandText on every load.
		/// </summary>
		string proxy = string.Empty;
		string userName = string.Empty;
		string password = string.Empty;
		/// <summary>
		/// Placeholders {0} to {4} are filled by plain string replacement in GetURI, so a format
		/// given in the command text may use any subset of them.
		/// </summary>
		string uriFormat = "http://t{2}.tiles.virtualearth.net/tiles/a{3}.jpeg?g=612";
		bool useProxyAuth;

		partial class TileSpec
		{
			int zoomLevel;
			double upperScale;
			double lowerScale;

			/// <summary>
			/// Reset to Null together with the table in ClearCacheing.
			/// </summary>
			public BoundingBox BoundsToLoad = BoundingBox.Null;

			/// <summary>
			/// Keyed on QuadKey, so loading the same tile twice updates its row instead of adding a
			/// second one.
			/// </summary>
			DataTable data;

			public TileSpec(int zoomLevel, double lowerScale, double upperScale)
			{
				data = new DataTable();
				data.Columns.Add("Data", typeof(Geometry));
				data.Columns.Add("QuadKey", typeof(string));
				data.Columns.Add("Y", typeof(int));
				data.Columns.Add("X", typeof(int));
				data.Columns.Add("ZoomLevel", typeof(int));
				data.PrimaryKey = new DataColumn[] { data.Columns[1] };
				this.upperScale = upperScale;
				this.lowerScale = lowerScale;
				this.zoomLevel = zoomLevel;
			}
		}

		sealed partial class AsyncRequestState
		{
			WebRequest request;
			string quadKey;
			TileSpec tileSpec;

			public AsyncRequestState(WebRequest request, string quadKey, TileSpec tileSpec)
			{
				this.quadKey = quadKey;
				this.request = request;
				this.tileSpec = tileSpec;
			}
		}

		TileSpec currentZoomLevel;
		TileSpec[] TileSpecs;

		string ui_ConnectionString;
		string ui_TableName;

		public WebTileLayerLoader()
		{
		}

		public string Name { get { return "Web Tile Layer"; } }

		public void RefreshSource()
		{
		}

		public Layer? Layer
		{
			get
			{
				return this.layer;
			}
			set
			{
				// Unsubscribes from the old layer's engine before the new layer replaces it.
				if (this.layer != null && this.layer.Engine.SceneList.Count > 0)
					this.layer.Engine.OnViewChanged -= new SceneManager.ViewEventDelegate(Engine_OnViewChanged);
				this.layer = value;
				if (this.layer == null)
					return;
				InitSettings();

				if (this.layer.Engine.SceneList.Count > 0)
				{
					// Removing first keeps the handler attached at most once when the same layer
					// or engine is assigned again.
					this.layer.Engine.OnViewChanged -= new SceneManager.ViewEventDelegate(Engine_OnViewChanged);
					this.layer.Engine.OnViewChanged += new SceneManager.ViewEventDelegate(Engine_OnViewChanged);
				}
			}
		}

		public bool HasLoadableProjection()
		{
			return false;
		}

		public bool CanSave
		{
			get => false;
		}

		public void InitSettings()
		{
			if (this.layer == null)
				return;
			this.layer.ProjectionWKT = Spatial.kSRSWGS84;
			this.layer.Volatile = false;
			this.layer.AutoLoad = false;
			this.layer.DynamicLoad = true;
			this.layer.Description = "Web Tile Layer";
			this.layer.Dimension = 2;
			this.layer.DefaultColour = SVUColor.DarkGray;
			this.layer.BorderWidth = 0;
			this.layer.Selectable = false;
			this.layer.Snapable = false;

			this.layer.StaticBounds = new BoundingBox(-180, -85.05112878, 0, 180, 85.05112878, 0);
		}

		void Engine_OnViewChanged(SpatialVUScene scene)
		{
			// Comparing by reference works because GetCurrentZoomSpec always hands out the same
			// cached TileSpec instances. Clearing CurrentlyCoveredBounds means the layer no longer
			// counts any area as covered once the zoom level changes.
			if (GetCurrentZoomSpec() != this.currentZoomLevel)
				this.layer.CurrentlyCoveredBounds = BoundingBox.Null;
		}

		public int MaxTilesToLoad { get { return maxTilesToLoad; } set { maxTilesToLoad = value; } }

		public async void StartLoad()
		{
			// Stops any previous run before creating a new token source, since Cancel signals the
			// current source.
			Cancel();

			error = null;
			elapsed = 0;

			this.cancellationSource = new CancellationTokenSource();

			try
			{
				// The token only stops the task if it is cancelled before it starts; load1 itself
				// never reads it.
				task = Task.Run(() =>
				{
					this.load1_DoWork(null, null);
				}, this.cancellationSource.Token);

				if (task != null)
					await task;

				// Runs only after the task completes, and raises Loaded only when cancellation was
				// not requested in the meantime.
				load1_RunWorkerCompleted(null, new RunWorkerCompletedEventArgs(null, null, false));
			}
			catch
			{
			}
		}

		void load1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (!IsCancellationPending)
				this.loaded?.Invoke(this, e);
		}

		void load1_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
		}

		void load1_DoWork(object sender, DoWorkEventArgs e)
		{
			Thread.CurrentThread.Name = "SpatialVU: WebTileLayerLoader: " + this.layer.Description;
			try
			{
				this.load1((BackgroundWorker?)null, e);
				error = null;
			}
			catch (Exception e2)
			{
				error = e2;
				// After a failure the layer reports no covered area.
				this.layer.CurrentlyCoveredBounds = BoundingBox.Null;
			}
		}


		public bool Busy
		{
			get
			{
				// Copied to a local so that Cancel setting task to null between the check and the
				// use cannot cause a null dereference.
				Task? task1 = task;
				if (task1 == null)
					return false;
				return !task1.IsCompleted;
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
			if (task == null)
				return;

			try
			{
				cancellationSource.Cancel();

				// Waits at most one second. The reference is dropped even if the task is still
				// running, and a faulted task's exception from Wait is swallowed.
				task.Wait(1000);

				task = null;
			}
			catch { }
		}

		public FieldList GetFieldList()
		{
			return null;
		}

		public Exception Error { get { return error; } set { error = value; } }

		public long ElapsedMilliseconds { get { return elapsed; } }

		public string Proxy
		{
			get
			{
				return proxy;
			}
			set
			{
				proxy = value;
			}
		}

		public string UserName
		{
			get
			{
				return userName;
			}
			set
			{
				userName = value;
			}
		}

		public string Password
		{
			get
			{
				return password;
			}
			set
			{
				password = value;
			}
		}

		/// <summary>
		/// Spreads neighbouring tiles over max servers. For example x=3, y=2 gives (3+4)%4 = 3.
		/// Negative inputs give a negative result, because C# % keeps the sign.
		/// </summary>
		protected static int GetServerNum(int x, int y, int max = 4)
		{
			return (x + 2 * y) % max;
		}

		/// <summary>
		/// Placeholder {3} takes a server number computed by GetServerNum from the y and zoomLevel
		/// arguments.
		/// </summary>
		string GetURI(string quadTileKey, int x, int y, int zoomLevel, int serverNum)
		{
			return this.uriFormat
				.Replace("{0}", y.ToString())
				.Replace("{1}", zoomLevel.ToString())
				.Replace("{2}", x.ToString())
				.Replace("{3}", GetServerNum(y, zoomLevel, 4).ToString())
				.Replace("{4}", quadTileKey);
		}

		TileSpec GetCurrentZoomSpec()
		{
			// Without an engine or focused scene the scale falls back to 222000000, which selects
			// zoom level 1.
			double scale = this.layer.Engine == null || this.layer.Engine.FocusedScene == null ? 222000000 : this.layer.Engine.FocusedScene.ViewScale;
			// Built once and reused, so each level's table keeps its tiles across loads.
			if (TileSpecs == null)
				TileSpecs = new TileSpec[]
				{
					new TileSpec(1, 222000000, double.MaxValue),
					new TileSpec(2, 111000000, 222000000),
					new TileSpec(3, 55500000, 111000000),
					new TileSpec(4, 27750000, 55500000),
					new TileSpec(5, 13875000, 27750000),
					new TileSpec(6, 6937500, 13875000),
					new TileSpec(7, 3468750, 6937500),
					new TileSpec(8, 1734375, 3468750),
					new TileSpec(9, 867188, 1734375),
					new TileSpec(10, 433594, 867188),
					new TileSpec(11, 216797, 433594),
					new TileSpec(12, 108398, 216797),
					new TileSpec(13, 54199, 108398),
					new TileSpec(14, 27100, 54199),
					new TileSpec(15, 6000, 27100),
					new TileSpec(16, 4000, 6000),
					new TileSpec(17, 3000, 4000),
					new TileSpec(18, 1694, 3000),
					new TileSpec(19, 847, 1694),
					new TileSpec(20, 423, 847),
					new TileSpec(21, 212, 423),
					new TileSpec(22, 106, 212),
					new TileSpec(23, 0, 106),
				};
			// Adjacent levels share a boundary scale, so the earlier, coarser level wins. For
			// example, 222000000 matches levels 1 and 2 and yields level 1, while 5000 yields
			// level 16. A scale outside every range returns null.
			foreach (var spec in TileSpecs)
			{
				if (spec.Min() <= scale && scale <= spec.Max())
					return spec;
			}
			return null;
		}

		void ParseCommandText()
		{
			// Command text is comma separated: URI format, proxy-auth flag, then quoted proxy,
			// user name and password, each one optional.
			StringParser cp = new StringParser(layer.SubstitutedCommandText().Trim());
			string URISchema1 = cp.PassString(',');

			// An empty first field keeps the current format.
			if (URISchema1 != null && URISchema1 != string.Empty)
				this.uriFormat = URISchema1;
			string strProxyAuth = cp.PassString(',');
			// Only the UseProxyAuth flag turns proxy authentication on; a missing field or any other
			// text turns it off.
			if (strProxyAuth != null && string.Compare(strProxyAuth, "UseProxyAuth", true) == 0)
				useProxyAuth = true;
			else
				useProxyAuth = false;

			proxy = string.Empty;
			userName = string.Empty;
			password = string.Empty;

			var server = string.Empty;
			// Each credential is read only if the one before it was present, so a user name is
			// never read without a proxy.
			if (cp.PassQuotedString(ref server))
			{
				this.proxy = server;
				cp.Pass(",");

				var username1 = string.Empty;
				if (cp.PassQuotedString(ref username1))
				{
					this.userName = username1;
					cp.Pass(",");

					var password2 = string.Empty;
					if (cp.PassQuotedString(ref password2))
						this.password = password2;
				}
			}

			// Records the level being loaded; the response callback compares against it to decide
			// whether to refresh the layer.
			currentZoomLevel = GetCurrentZoomSpec();
		}

		// Called when a tile request completes; builds the image and adds it to the tile table
		void GetResponseCallback(IAsyncResult asyncResult)
		{
			// Runs on a thread-pool thread, possibly while other callbacks and load1 are using the
			// same table.
			var requestState = asyncResult.AsyncState as AsyncRequestState;
			try
			{
				var webRequest = requestState.GetRequest();
				using var webResponse = webRequest.EndGetResponse(asyncResult);
				var strm = new MemoryStream();
				using (var responseStream = webResponse.GetResponseStream())
					responseStream.CopyTo(strm);
				strm.Position = 0;
				var image = Image.FromStream(strm);
				double dlatm, dlonm, dsizeLon, dsizeLat;
				BingTileSystem.QuadKeyToTopLeftLatLong(requestState.GetQuadKey(), out dlatm, out dlonm, out dsizeLon, out dsizeLat);
				double latOffset;
				// The top latitude minus the tile height gives the tile's bottom edge, which
				// becomes the image origin.
				latOffset = dlatm - (dsizeLat);
				Image2D image2D = ImageExtensions.LoadImage(
						"WebImage",
						extent: new SPoint2D(dlonm, latOffset),
						uAxis: new SPoint2D(dsizeLon * 1.01, 0),
						vAxis: new SPoint2D(0, dsizeLat * 1.01),
						image: image,
						mipLevels: 0
					);
				int xTile, yTile, levelOfDetail;
				BingTileSystem.QuadKeyToTileXY(requestState.GetQuadKey(), out xTile, out yTile, out levelOfDetail);
				object[] values = { image2D, requestState.GetQuadKey(), xTile, yTile, levelOfDetail };
				DataTable data = requestState.GetTileSpec().Table();
				// The same lock guards the purge in load1 and ClearCacheing.
				lock (data)
				{
					// With acceptChanges true the row is matched on the QuadKey primary key, then
					// updated or added and committed.
					data.LoadDataRow(values, true);
				}
			}
			catch (WebException e)
			{
				// Cancelled requests and HTTP errors such as 400 or 500 are ignored, so the tile
				// just stays missing. Other network failures are recorded, and they stop any loop
				// in load1 still issuing requests.
				if (e.Status != WebExceptionStatus.RequestCanceled && e.Status != WebExceptionStatus.ProtocolError && (e.Response as HttpWebResponse)?.StatusCode != HttpStatusCode.InternalServerError && (e.Response as HttpWebResponse)?.StatusCode != HttpStatusCode.BadRequest)
					error = e;
				e.Response?.Close();
			}
			catch (Exception e)
			{
				error = e;
			}
			// Responses for a zoom level that is no longer current stay cached but do not replace
			// the layer's data.
			if (requestState != null && requestState.GetTileSpec() == currentZoomLevel)
			{
				if (this.layer != null)
				{
					// Clearing first forces the setter to see a change, since the table object
					// itself is the same.
					this.layer.Data = null;
					this.layer.Data = requestState.GetTileSpec().Table();
				}
			}
			// Raised after every response, including failed ones.
			if (loaded != null)
				loaded(this, new EventArgs());
		}

		private void load1(BackgroundWorker? backgroundWorker1, DoWorkEventArgs? e2)
		{
			if (!string.IsNullOrWhiteSpace(layer.LoadFilterScript))
				throw new SpatialVUException("Web Tile Layer Loader does not support filtering." + Name + ".");

			error = null;

			ParseCommandText();

			var spec = GetCurrentZoomSpec();
			var zoom = spec.Zoom();

			BoundingBox2D bounds = new BoundingBox2D() { Empty = true };

			// Bounds come from where the view frustum meets the horizontal plane, so only the
			// visible ground area is requested.
			bounds.UnionWith(layer.FrustrumToLoad.ZeroHorzPlanePoints);

			int tyLow, tyHigh, txLow, txHigh;

			// Tile rows count southward, so the north-west corner gives the low tile indices and
			// the south-east corner the high ones.
			BingTileSystem.LatLongToTileXY(bounds.Upper.Y, bounds.Lower.X, zoom, out tyLow, out txLow);
			BingTileSystem.LatLongToTileXY(bounds.Lower.Y, bounds.Upper.X, zoom, out tyHigh, out txHigh);

			spec.BoundsToLoad = layer.BoundsToLoad;

			// Discard data that is off the view
			lock (spec.Table())
			{
				// Delete only marks rows that were already committed, so they stay in the
				// collection during this enumeration and go when AcceptChanges runs.
				foreach (DataRow row in spec.Table().Rows)
				{
					if (backgroundWorker1 != null && backgroundWorker1.CancellationPending)
					{
						if (e2 != null)
							e2.Cancel = true;
						return;
					}

					var ty = Convert.ToInt32(row["Y"]);
					if (ty < tyLow || ty > tyHigh)
						row.Delete();
					else
					{
						var tx = Convert.ToInt32(row["X"]);
						if (tx < txLow || tx > txHigh)
							row.Delete();
					}
				}
				spec.Table().AcceptChanges();
			}

			var serverNum = 0;

			var layerLength = 0;

			for (var tyj = tyLow; tyj <= tyHigh; ++tyj)
			{
				if (error != null)
					return;

				for (var tyi = txLow; tyi <= txHigh; ++tyi)
				{
					if (error != null)
						return;

					// Checked before the counter grows, so up to maxTilesToLoad + 1 requests go
					// out. With 128 that is 129. Cached tiles don't count.
					if (layerLength > maxTilesToLoad)
					{
						error = new Exception("Too much data to load.");
						return;
					}
					if (backgroundWorker1 != null && backgroundWorker1.CancellationPending)
					{
						if (e2 != null)
							e2.Cancel = true;
						return;
					}

					var quadkey = BingTileSystem.TileXYToQuadKey(tyj, tyi, zoom);

					// Only tiles missing from this level's table are requested.
					bool missing;
					lock (spec.Table())
						missing = spec.Table().Rows.Find(quadkey) == null;
					if (missing)
					{
						HttpWebRequest? webRequest = null;
						AsyncRequestState? requestState = null;
						try
						{
							webRequest = WebRequest.Create(this.GetURI(quadkey, tyj, tyi, zoom, serverNum)) as HttpWebRequest;
							webRequest.UserAgent = "SpatialVU";
							// The proxy string must then hold an absolute URI, or new Uri throws
							// and the catch below ends the load with that error.
							if (this.useProxyAuth)
							{
								var proxyCredentials = new NetworkCredential(this.userName, this.password);
								webRequest.Proxy = new WebProxy(new Uri(this.proxy), true, new string[0], proxyCredentials);
							}
							// Rotates 0 to 3 across the requests sent.
							serverNum = (serverNum + 1) % 4;

							requestState = new AsyncRequestState(webRequest, quadkey, spec);

							layerLength++;

							// Returns at once; the tile arrives later through GetResponseCallback.
							webRequest.BeginGetResponse(new AsyncCallback(GetResponseCallback), requestState);
						}
						catch (Exception e3)
						{
							error = e3;

							layer.Data = null;
							layer.SummaryData = null;

							return;
						}
					}
				}
			}

			// The table may still be filling from pending callbacks, which reassign it as tiles
			// arrive.
			layer.Data = null;

			layer.Data = spec.Table();

			// The zoom-level-1 table serves as summary data whether or not it has been loaded.
			layer.SummaryData = TileSpecs[0].Table();
		}

		/// <summary>
		/// Synchronous load on the caller's thread; failures are stored in Error instead of thrown.
		/// </summary>
		public void Load()
		{
			error = null;
			try
			{
				load1(null, null);
			}
			catch (Exception e)
			{
				error = e;
			}
		}

		public void Save(string connectionString, FieldList fields, string tableName)
		{
			error = new NotSupportedException();
		}

		public void ClearErrors()
		{
			error = null;
		}

		/// <summary>
		/// Same columns as the tile tables, but without the QuadKey primary key.
		/// </summary>
		public object LoadSchema()
		{
			DataTable table = new DataTable();
			table.Columns.Add("Data", typeof(Geometry));
			table.Columns.Add("QuadKey", typeof(string));
			table.Columns.Add("Y", typeof(int));
			table.Columns.Add("X", typeof(int));
			table.Columns.Add("ZoomLevel", typeof(int));
			return table;
		}

		public bool IsCancellationPending
		{
			get
			{
				// Reads the source created by the latest StartLoad.
				return this.cancellationSource.IsCancellationRequested;
			}
		}

		public void ClearCacheing()
		{
			if (this.TileSpecs != null)
			{
				foreach (var x in this.TileSpecs)
				{
					// Locked, since response callbacks may still be adding rows.
					lock (x.Table())
						x.Table().Clear();
					x.BoundsToLoad = BoundingBox.Null;
				}
			}
		}

		public string UISaveConnectionString
		{
			get
			{
				return ui_ConnectionString;
			}
			set
			{
				this.ui_ConnectionString = value;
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
				this.ui_TableName = value;
			}
		}

		public bool CanBrowseData { get { return false; } }
	}
}
