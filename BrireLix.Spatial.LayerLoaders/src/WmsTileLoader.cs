/*
 * Fills the tiles of a WMS request one download at a time, using an in-memory image dictionary
 * backed by a KeyScope disk cache that the constructor reloads. RequestTiles stores the parameters
 * and calls ProcessTiles. ProcessTiles fills tiles from images younger than one hour, then starts
 * a WMSTileRetriever for the first empty tile. OnRetrieverDone stores the download, raises
 * ImageReady and calls ProcessTiles again, until every tile is filled or has been tried ten times.
 * The busy flag keeps one download running, and cancelled stops the chain.
 */
using BrireLix.Spatial.LayerLoaders;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
internal sealed partial class WmsTileLoader : IDisposable
	{
		/// <summary>
		/// Disk cache mapping request query strings to downloaded image files.
		/// </summary>
		private KeyScope cache;
		private bool cancelled = false;
		private WMSImageParameters imageParameters;
		private bool busy = false;
		private WMSTileRetriever retriever;
		private MessageHandler messageHandler;
		private string username = string.Empty;
		private string password = string.Empty;
		private string lastMessage = string.Empty;
		private ImageReadyHandler imageReadyHandler;
		/// <summary>
		/// Memory copies of the downloaded tiles, keyed the same way as cache.
		/// </summary>
		private Dictionary<string, CachedImage> images = new Dictionary<string, CachedImage>();

		public delegate void ImageReadyHandler(WMSImageParameters p0);

		public delegate void MessageHandler(string p0);

		private sealed partial class CachedImage
		{
			private DateTime time;
			private Image image;

			public CachedImage(Image image, DateTime time)
			{
				this.time = time;
				this.image = image;
			}
		}

		public WmsTileLoader(string FileName)
		{
			// Every file the disk cache knows is decoded at construction and stamped with its last
			// write time, so the one-hour expiry in ProcessTiles still applies to it.
			this.cache = new KeyScope(FileName);
			this.cache.Reload();
			foreach (string key in this.cache.GetKeys())
			{
				Image image = Image.FromFile(this.cache.GetFilePath(key));
				this.images.Add(key, new CachedImage(image, this.cache.GetLastWriteTime(key)));
			}
		}
		/// <summary>
		/// Images leave the dictionary without being disposed, and processing stays stopped until
		/// the next RequestTiles.
		/// </summary>
		public void ClearImages()
		{
			this.images.Clear();
			this.cancelled = true;
		}
		public void MarkDirty()
		{
			this.cancelled = true;
		}
		public string GetUsername()
		{
			return this.username;
		}
		public void SetUsername(string s)
		{
			this.username = s;
		}
		public string GetPassword()
		{
			return this.password;
		}
		public void SetPassword(string s)
		{
			this.password = s;
		}
		public void RequestTiles(WMSImageParameters p, Control control)
		{
			// Resetting cancelled here is the only way processing restarts after ClearImages or
			// MarkDirty.
			this.cancelled = false;
			this.imageParameters = p;
			this.ProcessTiles(control);
		}
		private void ProcessTiles(Control control)
		{
			if (this.imageParameters == null)
				return;
			// While a download is outstanding, a new request only replaces imageParameters. The
			// ProcessTiles call from OnRetrieverDone then works on the newest parameters.
			if (this.busy || this.cancelled)
				return;
			if (this.cache == null)
				return;
			this.busy = true;
			WMSImageParameters p = this.imageParameters;
			foreach (KeyValuePair<string, WMSTile> keyValuePair in p.TileSet)
			{
				if (this.cancelled)
				{
					this.busy = false;
					return;
				}
				// Only tiles still without an image are looked up. An entry older than one hour is
				// disposed and removed from memory and disk cache, so the tile is downloaded
				// again. Otherwise the tile gets a clone, so disposing it leaves the cached copy
				// intact.
				if (keyValuePair.Value.Image == null && this.images.ContainsKey(keyValuePair.Key))
				{
					if (DateTime.Now > this.images[keyValuePair.Key].GetTimestamp().AddHours(1.0))
					{
						if (this.images[keyValuePair.Key].GetImage() != null)
							this.images[keyValuePair.Key].GetImage().Dispose();
						this.images.Remove(keyValuePair.Key);
						this.cache.Remove(keyValuePair.Key);
					}
					else
						keyValuePair.Value.Image = (this.images[keyValuePair.Key].GetImage().Clone() as Image);
				}
			}
			if (p.HasNullImages)
			{
				string imageKey = string.Empty;
				WMSTile tile = null;
				foreach (KeyValuePair<string, WMSTile> keyValuePair in p.TileSet)
				{
					if (this.cancelled)
					{
						this.busy = false;
						return;
					}
					// A tile is tried at most ten times. RequestCount is raised before the
					// download starts, so failed attempts count too.
					if (keyValuePair.Value.Image == null && keyValuePair.Value.RequestCount < 10)
					{
						imageKey = keyValuePair.Key;
						tile = keyValuePair.Value;
						keyValuePair.Value.RequestCount++;
						break;
					}
				}
				if (imageKey.Length > 0 && tile != null)
				{
					p.SetCurrentQuery(imageKey);
					string destination = this.cache.CreateTempFilePath();
					this.retriever = new WMSTileRetriever(control);
					this.retriever.Username = this.GetUsername();
					this.retriever.Password = this.GetPassword();
					// TimeSpan(days, hours, minutes, seconds, ms): a 61-second timeout, with
					// progress reported every 400 ms.
					this.retriever.TimeoutInterval = new TimeSpan(0, 0, 1, 1, 0);
					this.retriever.ProgressInterval = new TimeSpan(0, 0, 0, 0, 400);
					this.retriever.Destination = destination;
					this.retriever.ImageParameters = p;
					// Removing before adding ensures OnRetrieverDone is subscribed only once.
					this.retriever.Done -= new RetrieverDoneEventHandler(this.OnRetrieverDone);
					this.retriever.Done += new RetrieverDoneEventHandler(this.OnRetrieverDone);
					this.retriever.Start();
					// Returns with busy still true. OnRetrieverDone clears it and moves on to the
					// next tile.
					return;
				}
				// Reached when every empty tile has used up its ten tries; ImageReady is not
				// raised in this case.
				this.busy = false;
			}
			else
			{
				// Every tile has an image, so listeners receive the completed parameters.
				this.busy = false;
				this.RaiseImageReady(p);
			}
		}
		private void OnRetrieverDone(object sender, RetrieverDoneArgs e)
		{
			Control control = null;
			WMSTileRetriever tileRetriever = sender as WMSTileRetriever;
			try
			{
				control = tileRetriever.Owner;
				if (e.Reason == RetrieverDoneArgs.CompletionReason.Error)
				{
					this.SetMessage(StringTable.GetString(-973783655) + e.Message);
				}
				else if (e.Reason == RetrieverDoneArgs.CompletionReason.TimedOut)
				{
					this.SetMessage(StringTable.GetString(-973783619) + tileRetriever.RequestUri.ToString() + StringTable.GetString(-973790280));
				}
				else if (e.ContentType.Equals(StringTable.GetString(-973791130)) ||
						e.ContentType.Equals(StringTable.GetString(-973790346)) ||
						e.ContentType.Equals(StringTable.GetString(-973791007)))
				{
					// For the three listed content types the response is read as text. If it
					// contains the looked-up marker it is ignored silently; otherwise its text is
					// reported along with the request URI. The file is deleted either way.
					string str = File.ReadAllText(e.DestinationFile);
					if (str.Contains(StringTable.GetString(-973783969)))
						this.busy = false;
					else
						this.SetMessage(StringTable.GetString(-973783741) + System.Environment.NewLine + tileRetriever.RequestUri.ToString() + System.Environment.NewLine + StringTable.GetString(-973783710) + System.Environment.NewLine + str);
					File.Delete(e.DestinationFile);
				}
				else if (e.Reason == RetrieverDoneArgs.CompletionReason.IgnoredError)
					this.busy = false;
				else if (e.Reason == RetrieverDoneArgs.CompletionReason.Done)
				{
					bool flag = true;
					// A content type other than the requested format is adopted for later requests
					// if WMSFunctions.ValidateFormat accepts it. If not, the download is not
					// stored.
					if (!e.ContentType.Equals(tileRetriever.Format))
					{
						if (WMSFunctions.ValidateFormat(e.ContentType))
							tileRetriever.Format = e.ContentType;
						else
							flag = false;
					}
					if (flag)
					{
						WMSImageParameters imageParameters = tileRetriever.ImageParameters;
						// The cache key is the download query with a looked-up substring removed.
						// It has to match a TileSet key for the indexer below to find the tile.
						string query = imageParameters.DownloadUri.Query.Replace(StringTable.GetString(-973783937), string.Empty);
						// Stored together with a key file, so this download comes back on a later
						// Reload.
						this.cache.Store(query, e.DestinationFile, true);
						Image image = Image.FromFile(e.DestinationFile);
						// Here the tile and the memory cache share the same Image instance, unlike
						// the clones handed out in ProcessTiles.
						imageParameters.TileSet[query].Image = image;
						if (this.images.ContainsKey(query))
							this.images[query] = new CachedImage(image, DateTime.Now);
						else
							this.images.Add(query, new CachedImage(image, DateTime.Now));
						this.RaiseImageReady(imageParameters);
					}
				}
			}
			finally
			{
				// The retriever is disposed and busy cleared even when handling throws; the next
				// tile is requested only if no exception escaped.
				if (tileRetriever != null)
					tileRetriever.Dispose();
				this.retriever = null;
				this.busy = false;
			}
			if (control != null)
				this.ProcessTiles(control);
		}

		/// <summary>
		/// Lock-free subscribe: the loop retries the combine if another thread replaced the
		/// delegate in between. The remove and message-handler methods work the same way.
		/// </summary>
		public void AddImageReadyHandler(ImageReadyHandler value)
		{
			ImageReadyHandler oldValue = this.imageReadyHandler;
			ImageReadyHandler delegate0;
			do
			{
				delegate0 = oldValue;
				ImageReadyHandler d = (ImageReadyHandler)Delegate.Combine((Delegate)delegate0, (Delegate)value);
				oldValue = System.Threading.Interlocked.CompareExchange<ImageReadyHandler>(ref this.imageReadyHandler, d, delegate0);
			}
			while (oldValue != delegate0);
		}

		public void RemoveImageReadyHandler(ImageReadyHandler value)
		{
			ImageReadyHandler oldValue = this.imageReadyHandler;
			ImageReadyHandler delegate0;
			do
			{
				delegate0 = oldValue;
				ImageReadyHandler d = (ImageReadyHandler)Delegate.Remove((Delegate)delegate0, (Delegate)value);
				oldValue = System.Threading.Interlocked.CompareExchange<ImageReadyHandler>(ref this.imageReadyHandler, d, delegate0);
			}
			while (oldValue != delegate0);
		}
		private void RaiseImageReady(WMSImageParameters p)
		{
			// Listeners are not notified while cancelled, including for downloads that finish
			// after MarkDirty.
			if (this.imageReadyHandler != null && !this.cancelled)
				this.imageReadyHandler(p);
		}
		private void SetMessage(string p)
		{
			this.lastMessage = p;
			// Empty messages are stored but not raised.
			if (this.lastMessage.Length <= 0)
				return;
			this.RaiseMessage(this.lastMessage);
		}

		public void AddMessageHandler(MessageHandler value)
		{
			MessageHandler oldValue = this.messageHandler;
			MessageHandler delegate0;
			do
			{
				delegate0 = oldValue;
				MessageHandler d = (MessageHandler)Delegate.Combine((Delegate)delegate0, (Delegate)value);
				oldValue = System.Threading.Interlocked.CompareExchange<MessageHandler>(ref this.messageHandler, d, delegate0);
			}
			while (oldValue != delegate0);
		}

		public void RemoveMessageHandler(MessageHandler value)
		{
			MessageHandler oldValue = this.messageHandler;
			MessageHandler delegate0;
			do
			{
				delegate0 = oldValue;
				MessageHandler d = (MessageHandler)Delegate.Remove((Delegate)delegate0, (Delegate)value);
				oldValue = System.Threading.Interlocked.CompareExchange<MessageHandler>(ref this.messageHandler, d, delegate0);
			}
			while (oldValue != delegate0);
		}

		private void RaiseMessage(string p)
		{
			if (this.messageHandler == null)
				return;
			this.messageHandler(p);
		}
		/// <summary>
		/// Cancels any running download, then disposes every memory image and clears the
		/// dictionary. cache.Dispose only clears its map, so the files stay on disk for the next
		/// constructor's Reload.
		/// </summary>
		public void Dispose()
		{
			this.imageParameters = null;
			this.cancelled = true;
			if (this.retriever != null)
				this.retriever.Cancel();
			this.retriever = null;
			if (this.images.Count <= 0)
			{
				this.cache.Dispose();
			}
			else
			{
				foreach (CachedImage n in this.images.Values)
				{
					if (n.GetImage() != null)
						n.GetImage().Dispose();
				}
				this.images.Clear();
				this.cache.Dispose();
			}
		}
	}
