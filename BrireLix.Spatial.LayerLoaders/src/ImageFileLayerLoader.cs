/*
 * Loads raster image files through GDAL into a layer as a DataTable with one row per file, each
 * row holding an Image3D placed in world space from a ".svuloc" sidecar file or the file's
 * geotransform. The layer's command text names a single file or a folder, optionally followed by
 * band numbers. In static mode every image is read whole, shrunk to fit MaxImageSize. In dynamic
 * mode a LoadedImage per file keeps its dataset and placement, and each view change reloads only
 * the visible part at the current scale. StartLoad runs the load on a BackgroundWorker; load paths
 * share loadedImages, sourcePath and bandList under lock(this), and failures are kept in lastError
 * instead of thrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Threading;
using OSGeo.GDAL;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Saving;

namespace BrireLix.Spatial.LayerLoaders
{
	public class ImageFileLayerLoader : ILayerLoader, IDisposable, IRaster
	{
		private BackgroundWorker loadWorker;
		private Layer layer;
		/// <summary>
		/// Set only while LoadImagesIntoTable reassigns layer.Data; RefreshSource returns at once
		/// while it is true.
		/// </summary>
		private bool suppressRefresh;
		private EventHandler loaded;
		/// <summary>
		/// Failures from loading, refreshing and saving are stored here rather than thrown; callers
		/// read it through Error.
		/// </summary>
		private Exception lastError;
		private long elapsedMs;
		private string sourcePath;
		/// <summary>
		/// Band numbers parsed from the command text after the path; empty means GetSubBitmap picks
		/// its own default bands.
		/// </summary>
		private List<int> bandList = new List<int>();
		/// <summary>
		/// Per-file state used only by the dynamic load path; static loading leaves it empty.
		/// </summary>
		private List<LoadedImage> loadedImages = new List<LoadedImage>();
		/// <summary>
		/// Shared by every loader instance; the longest side of any bitmap built here is shrunk to
		/// this many pixels.
		/// </summary>
		static int maxImageSize = 1280;
		private string uiConnectionString;
		private string uiCommandText;

		/// <summary>
		/// Upper and lower case forms are listed separately; LoadImagesStatic removes files matched
		/// by more than one pattern.
		/// </summary>
		public static string[] ImageFilePatterns = { "*.jpg", "*.jpeg", "*.png", "*.JPG", "*.JPEG", "*.BMP", "*.PNG", "*.TIF" };

		public string Name => "Image Files";

		public Layer Layer
		{
			get => layer;
			set
			{
				if (value == layer)
					return;
				// The handler is detached from the old engine only when that engine has at least
				// one scene, the same condition under which it was attached.
				if (layer != null && layer.Engine.SceneList.Count > 0)
					layer.Engine.OnViewChanged -= OnViewChanged;
				layer = value;
				if (layer == null)
					return;
				// InitSettings runs GDAL setup and drops any previously loaded data, so assigning
				// a new layer can throw if GDAL configuration fails.
				InitSettings();
				if (layer.Engine != null && layer.Engine.SceneList.Count > 0)
				{
					// Removing before adding keeps a single subscription even if the handler was
					// already attached to this engine.
					layer.Engine.OnViewChanged -= OnViewChanged;
					layer.Engine.OnViewChanged += OnViewChanged;
				}
			}
		}

		/// <summary>
		/// Reads the band number from a colour column such as "Band 3": the text from the sixth
		/// character on is parsed, giving 3. Returns 0 when the column is empty, does not start
		/// with "Band", or the rest is not a number, which turns colour mapping off.
		/// </summary>
		private int ReadColourIndex()
		{
			string colColumn = layer.ColourColumn;
			if (!string.IsNullOrWhiteSpace(colColumn) && (colColumn.StartsWith("Band", StringComparison.CurrentCultureIgnoreCase)))
			{
				if (int.TryParse(colColumn.Substring(5), out int pos))
					return pos;
			}
			return 0;
		}

		/// <summary>
		/// Rebuilds bitmaps only when colour mapping is active, meaning the mapper has items and
		/// the colour column names a band; dynamic layers reload the visible parts, static layers
		/// reload every row's whole image.
		/// </summary>
		public void RefreshSource()
		{
			if (layer == null || suppressRefresh)
				return;
			if (layer.NumberColourMapper != null && layer.NumberColourMapper.Items.Count > 0 && ReadColourIndex() > 0)
			{
				try
				{
					if (layer.DynamicLoad)
						LoadVisibleImages();
					else
						RefreshFromTable();
					lastError = null;
				}
				catch (Exception ec)
				{
					lastError = ec;
				}
			}
		}

		public bool CanSave { get; } = false;

		/// <summary>
		/// Engine view-change handler; only dynamic layers react, by recomputing which part of each
		/// image is visible and at what scale.
		/// </summary>
		private void OnViewChanged(SpatialVUScene scene)
		{
			if (layer != null && layer.DynamicLoad)
			{
				try
				{
					LoadImagesIntoTable();
				}
				catch (Exception ec)
				{
					lastError = ec;
				}
			}
		}

		/// <summary>
		/// Runs the base, GDAL and OGR configuration in order, logging each step. On failure the
		/// messages of the whole inner-exception chain are logged and wrapped in a
		/// SpatialVUException.
		/// </summary>
		private static void InitGdal()
		{
			try
			{
				Log.Write("CheckGDAL: Configuring Base GDAL configuration, setting pool sizes, etc", Log.LevelType.Info);
				BrireLixGdalConfiguration.DoBaseBrireLixGdalConfiguration();
				Log.Write("CheckGDAL: Configuring GDAL configuration for finding drivers etc", Log.LevelType.Info);
				BrireLixGdalConfiguration.ConfigureGdal();
				Log.Write("CheckGDAL: Configuring OGR configuration for finding drivers etc", Log.LevelType.Info);
				BrireLixGdalConfiguration.ConfigureOgr();
				Log.Write("CheckGDAL: Completed GDAL/OGR Initialisation", Log.LevelType.Info);
			}
			catch (Exception ex)
			{
				StringBuilder error = new StringBuilder("CheckGDAL: Exception - Error setting up gdal configuration for current session\r\n\r\n");
				error.AppendLine();
				for (Exception e = ex; e != null; e = e.InnerException)
					error.AppendLine(e.Message);
				Log.Write(error.ToString(), Log.LevelType.Error);
				throw new SpatialVUException("CheckGDAL: Exception - Error setting up gdal configuration for current session\r\n\r\n" + error, ex);
			}
		}

		/// <summary>
		/// Start Asynchronous call to the load method.
		/// </summary>
		public void StartLoad()
		{
			// Any running load is asked to stop and its worker disposed, so only the newest
			// worker's completion raises Loaded.
			Cancel();
			elapsedMs = 0;
			loadWorker?.Dispose();
			loadWorker = new BackgroundWorker();
			loadWorker.WorkerSupportsCancellation = true;
			loadWorker.DoWork += OnWorkerDoWork;
			loadWorker.ProgressChanged += OnWorkerProgress;
			loadWorker.RunWorkerCompleted += OnWorkerCompleted;
			// DoWork gets the worker from the sender argument; the worker passed here as the
			// argument is not read.
			loadWorker.RunWorkerAsync(loadWorker);
		}

		private void OnWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// A completion from an older worker replaced by StartLoad is ignored, so Loaded is
			// raised only for the latest load.
			if (loadWorker != sender)
				return;
			loadWorker = null;
			if (loaded != null)
			{
				try
				{
					loaded(this, e);
				}
				catch (Exception ec)
				{
					// An error from a Loaded handler is kept only if the load itself did not
					// already record one.
					if (lastError == null)
						lastError = ec;
				}
			}
		}

		private void OnWorkerProgress(object sender, ProgressChangedEventArgs e) { }

		private void OnWorkerDoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				// Loads run one at a time, and a load cancelled while waiting does not start.
				lock (this)
				{
					// The lock is shared with LoadImagesIntoTable and LoadVisibleImages, and C#
					// locks are re-entrant, so ExecuteLoad can call them on this thread.
					if (((BackgroundWorker)sender).CancellationPending)
					{
						e.Cancel = true;
						return;
					}
					ExecuteLoad();
				}
				lastError = null;
			}
			catch (Exception ec)
			{
				lastError = ec;
			}
		}

		public bool Busy => loadWorker?.IsBusy ?? false;

		/// <summary>
		/// Lock-free add and remove: the new delegate is swapped in with CompareExchange and the
		/// step repeats if another thread changed the field between read and swap.
		/// </summary>
		public event EventHandler Loaded
		{
			add
			{
				EventHandler instance = loaded;
				EventHandler eventHandler;
				do
				{
					eventHandler = instance;
					EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler, value);
					instance = Interlocked.CompareExchange(ref loaded, value2, eventHandler);
				}
				while (instance != eventHandler);
			}
			remove
			{
				EventHandler instance = loaded;
				EventHandler eventHandler;
				do
				{
					eventHandler = instance;
					EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler, value);
					instance = Interlocked.CompareExchange(ref loaded, value2, eventHandler);
				}
				while (instance != eventHandler);
			}
		}

		public void Cancel()
		{
			if (loadWorker == null)
				return;
			loadWorker.CancelAsync();
		}

		public Exception Error
		{
			get => lastError;
			set => lastError = value;
		}

		public long ElapsedMilliseconds => elapsedMs;

		/// <summary>
		/// Command text is "path[,band...]". The path is resolved against the mapped connection
		/// string, and every further item must be an integer. Zero, one or three bands are
		/// accepted; two or more than three throw. For example "images,3,2,1" sets sourcePath to
		/// the resolved folder and bandList to [3, 2, 1].
		/// </summary>
		private void ParseLayerCommand(Layer layer)
		{
			string commandText = layer.SubstitutedCommandText().Trim();
			string[] args = commandText.Split(',');
			sourcePath = layer.GetFullFilePath(layer.MappedConnectionString, args[0]);
			bandList.Clear();
			for (int pos = 1; pos < args.Length; pos++)
			{
				if (int.TryParse(args[pos], out int band))
					bandList.Add(band);
				else
					throw new SpatialVUException("File Layer " + layer.Description + " has incorrectly formatted command text : " + commandText);
			}
			if (bandList.Count == 2 || bandList.Count > 3)
				throw new SpatialVUException("File Grid Layer " + layer.Description + " has incorrectly formatted command text : " + commandText);
		}

		// Returns the path of the world file for a supported image type, or null if the type has none.
		public static string InfoFile(string path)
		{
			// The extension is compared in lower case, but the new suffix is put on the path as
			// given, so "Map.TIF" becomes "Map.tfw".
			string newSuffix = string.Empty;
			switch (Path.GetExtension(path.ToLower()))
			{
				case ".jpg":
				case ".jpeg":
					newSuffix = ".jgw";
					break;
				case ".bmp":
					newSuffix = ".bpw";
					break;
				case ".tif":
				case ".tiff":
					newSuffix = ".tfw";
					break;
				case ".png":
					newSuffix = ".pgw";
					break;
				case ".img":
					newSuffix = ".imw";
					break;
			}
			if (newSuffix != string.Empty)
				return Path.ChangeExtension(path, newSuffix);
			return null;
		}

		/// <summary>
		/// Writes origin, xVec and yVec as three lines of path + ".svuloc" and then also tries to
		/// store the matching geotransform in the image file itself. Returns an empty string on
		/// success or the message of the failed sidecar write.
		/// </summary>
		private string SaveLocationFile(string path, ref SPoint3D origin, ref SPoint3D xVec, ref SPoint3D yVec)
		{
			string locationFilePath = path + ".svuloc";
			StringBuilder sb = new StringBuilder();
			origin.ToStringBuilder(sb);
			sb.Append("\r\n");
			xVec.ToStringBuilder(sb);
			sb.Append("\r\n");
			yVec.ToStringBuilder(sb);
			sb.Append("\r\n");
			try
			{
				File.WriteAllText(locationFilePath, sb.ToString());
				try
				{
					using (Dataset ds = Gdal.Open(path, Access.GA_Update))
					{
						// Origin is the corner from which xVec and yVec span the image, so origin
						// + yVec is the top-left corner. For origin (100,200), xVec (512,0), yVec
						// (0,256) on a 1024x512 raster the transform is [100, 0.5, 0, 456, 0,
						// -0.5].
						double[] gt = new double[6];
						gt[0] = origin.X + yVec.X;
						gt[1] = xVec.X / ds.RasterXSize;
						gt[2] = yVec.X / ds.RasterXSize;
						gt[3] = origin.Y + yVec.Y;
						gt[4] = -xVec.Y / ds.RasterYSize;
						gt[5] = -yVec.Y / ds.RasterYSize;
						ds.SetGeoTransform(gt);
						ds.FlushCache();
					}
				}
				catch { }
			}
			catch (Exception ex)
			{
				return ex.Message;
			}
			return string.Empty;
		}

		/// <summary>
		/// Reads the three placement lines of a ".svuloc" file. Returns false and leaves the
		/// arguments unchanged when no file exists; throws when it has fewer than three lines or a
		/// line fails to parse, with step naming the failing line.
		/// </summary>
		public static bool ExtractSvuLocation(string path, ref SPoint3D p, ref SPoint3D vx, ref SPoint3D vy)
		{
			string locationFile = path + ".svuloc";
			if (File.Exists(locationFile))
			{
				string[] lines = File.ReadAllLines(locationFile);
				if (lines.Length < 3)
					throw new SpatialVUException("Location File Invalid for - " + locationFile);
				int step = 1;
				try
				{
					p = SPoint3D.Parse((System.Data.SqlTypes.SqlString)lines[0]);
					step = 2;
					vx = SPoint3D.Parse((System.Data.SqlTypes.SqlString)lines[1]);
					step = 3;
					vy = SPoint3D.Parse((System.Data.SqlTypes.SqlString)lines[2]);
				}
				catch (Exception ex)
				{
					throw new SpatialVUException("File - " + step + " " + locationFile + "\r\n" + ex.Message);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Same parsing as ExtractSvuLocation. When no sidecar exists it writes default placement
		/// into the arguments and still returns false, so callers that fall back to the
		/// geotransform replace these defaults.
		/// </summary>
		private bool TryReadLocationFile(string path, ref SPoint3D origin, ref SPoint3D xVec, ref SPoint3D yVec)
		{
			string locationFile = path + ".svuloc";
			double metersPerPixel = 1.0;
			if (File.Exists(locationFile))
			{
				string[] lines = File.ReadAllLines(locationFile);
				if (lines.Length < 3)
					throw new SpatialVUException("Location File Invalid for - " + locationFile);
				int step = 1;
				try
				{
					origin = SPoint3D.Parse((System.Data.SqlTypes.SqlString)lines[0]);
					step = 2;
					xVec = SPoint3D.Parse((System.Data.SqlTypes.SqlString)lines[1]);
					step = 3;
					yVec = SPoint3D.Parse((System.Data.SqlTypes.SqlString)lines[2]);
				}
				catch (Exception ex)
				{
					throw new SpatialVUException("File - " + step + " " + locationFile + "\r\n" + ex.Message);
				}
				return true;
			}
			origin = new SPoint3D();
			xVec = new SPoint3D(1, 0, 0);
			yVec = new SPoint3D(0, 1, 0);
			// With a scene, the default image sits at the first scene's centre with vectors
			// WorldWidth / 512 long; a world width of 1024 gives 2-unit vectors.
			if (Layer.Engine.SceneList.Count > 0)
			{
				SpatialVUScene firstScene = Layer.Engine.SceneList[0];
				metersPerPixel = firstScene.WorldWidth / (double)512;
				origin = firstScene.Center;
				xVec = new SPoint3D(metersPerPixel, 0, 0);
				yVec = new SPoint3D(0, metersPerPixel, 0);
			}
			return false;
		}

		/// <summary>
		/// Shrinks the longer side to max and scales the other by the same ratio, truncating.
		/// 4000x3000 with max 1280 gives ratio 0.32 and 1280x960. When both sides are equal the
		/// height branch runs, and sizes within max are left as they are.
		/// </summary>
		private static void ClampToMaxSize(ref int width, ref int height, int max)
		{
			if (width > height)
			{
				if (width > max)
				{
					double ratio = ((double)max / width);
					width = max;
					height = (int)(ratio * height);
				}
			}
			else
			{
				if (height > max)
				{
					double ratio = ((double)max / height);
					height = max;
					width = (int)(ratio * width);
				}
			}
		}

		/// <summary>
		/// Called after an Image3D has been moved or reshaped: the matching LoadedImage, found by
		/// reference, takes its new vectors and bounds and the placement is written to the sidecar.
		/// An image not held in loadedImages, as in static mode, is ignored.
		/// </summary>
		public void UpdateImageData(Image3D img)
		{
			foreach (LoadedImage ih in loadedImages)
			{
				if (ih.Img3D == img)
				{
					ih.VX = img.Vx3D;
					ih.VY = img.Vy3D;
					ih.Base = img.BasePoint3D;
					ih.Bounds = img.Bounds();
					ih.LoadedBounds = img.LoadedBounds();
					string saveError = SaveLocationFile(ih.Path, ref ih.Base, ref ih.VX, ref ih.VY);
					if (saveError != string.Empty)
						lastError = new SpatialVUException(saveError);
					return;
				}
			}
		}

		public void InitSettings()
		{
			if (layer == null)
				return;
			// GDAL configuration runs again on every layer assignment.
			InitGdal();
			layer.Data = null;
			// Cached datasets are closed and the dynamic list cleared, so the next dynamic load
			// rebuilds it from the command text.
			foreach (LoadedImage ih in loadedImages)
				ih.Dispose();
			loadedImages.Clear();
			layer.Dimension = 2;
		}

		private void ExecuteLoad()
		{
			Stopwatch sw = Stopwatch.StartNew();
			// A load filter script is rejected before any file is opened.
			if (!string.IsNullOrWhiteSpace(layer.LoadFilterScript))
				throw new SpatialVUException("The loader for " + Name + " does not support filtering");
			if (layer.DynamicLoad)
				LoadImagesIntoTable();
			else
				LoadImagesStatic();
			elapsedMs = sw.ElapsedMilliseconds;
		}

		public static int MaxImageSize { get => maxImageSize; set => maxImageSize = value; }

		/// <summary>
		/// Rebuilds bitmaps of images overlapping the view using the fractional window stored on
		/// each Image3D by the last LoadImagesIntoTable, without recomputing that window. Closed
		/// datasets are reopened for the read.
		/// </summary>
		private void LoadVisibleImages()
		{
			lock (this)
			{
				int subWidth = 0;
				int subHeight = 0;
				int xStart = 0;
				int yStart = 0;
				int width = 0;
				int height = 0;
				BoundingBox viewBounds = layer.Engine.SceneList[0].ViewBounds.Transform(layer.ReverseCoordinateTransformation);
				foreach (LoadedImage ih in loadedImages)
				{
					if (!viewBounds.Intersect(ih.Bounds).Empty)
					{
						if (ih.Dataset == null)
							ih.Dataset = Gdal.Open(ih.Path, Access.GA_ReadOnly);
						xStart = (int)(ih.Dataset.RasterXSize * ih.Img3D.LoadedXMin);
						yStart = (int)(ih.Dataset.RasterYSize * ih.Img3D.LoadedYMin);
						width = (int)((ih.Dataset.RasterXSize) * (ih.Img3D.LoadedXMax - ih.Img3D.LoadedXMin));
						height = (int)((ih.Dataset.RasterYSize) * (ih.Img3D.LoadedYMax - ih.Img3D.LoadedYMin));
						subWidth = width;
						subHeight = height;
						ClampToMaxSize(ref subWidth, ref subHeight, maxImageSize);
						if (subWidth != 0 && subHeight != 0)
							ih.Img3D.Image = LoadBitmap(ih.Dataset, xStart, ih.Dataset.RasterYSize - yStart - height, subWidth, subHeight, width, height);
					}
					// Datasets smaller than MaxImageSize in both directions are closed after use;
					// larger ones stay open for later partial reads.
					if (ih.Dataset != null && ih.Dataset.RasterXSize < maxImageSize && ih.Dataset.RasterYSize < maxImageSize)
					{
						ih.Dataset.Dispose();
						ih.Dataset = null;
					}
				}
			}
		}

		/// <summary>
		/// First call, or after the table is lost: builds the image list, opens every dataset, sets
		/// placement and the layer's bounds and projection. Each later call reloads, for every open
		/// image overlapping the view, only the visible window at the current scale, upserting its
		/// row into the table.
		/// </summary>
		private void LoadImagesIntoTable()
		{
			lock (this)
			{
				double xMinMult, xMaxMult, yMinMult, yMaxMult;
				DataTable dt = layer.Data as DataTable;
				string projection;
				string projs;
				if (loadedImages.Count == 0 || dt == null)
				{
					loadedImages.Clear();
					ParseLayerCommand(layer);
					if (Directory.Exists(sourcePath))
					{
						foreach (string pattern in ImageFilePatterns)
						{
							foreach (string s in Directory.GetFiles(sourcePath, pattern))
							{
								loadedImages.Add(new LoadedImage { Path = Path.Combine(Path.GetDirectoryName(sourcePath), s) });
							}
						}
					}
					else if (File.Exists(sourcePath))
					{
						loadedImages.Add(new LoadedImage { Path = sourcePath });
					}
					else
						throw new SpatialVUException("Image Path " + sourcePath + " not found");
					projs = string.Empty;
					BoundingBox allBounds = BoundingBox.Null;
					foreach (LoadedImage ih in loadedImages)
					{
						ih.Dataset = Gdal.Open(ih.Path, Access.GA_ReadOnly);
						ih.Img3D = new Image3D();
						projection = ih.Dataset.GetProjection();
						// Files with no projection are accepted; files with one must all have the
						// same text, otherwise the load fails.
						if (projs != string.Empty && projection != string.Empty)
						{
							if (projection != projs)
								throw new Exception("Multiple grids with different projections not loadable in same layer");
						}
						if (projection != string.Empty)
							projs = projection;
						// With no sidecar the geotransform gives the vectors: gt [100, 0.5, 0,
						// 456, 0, -0.5] on 1024x512 gives VX (512, 0), VY (0, 256) and, after
						// subtracting VY from the top-left, Base (100, 200).
						if (!TryReadLocationFile(ih.Path, ref ih.Base, ref ih.VX, ref ih.VY))
						{
							double[] gt = new double[6];
							ih.Dataset.GetGeoTransform(gt);
							ih.Base = new SPoint3D(gt[0], gt[3]);
							ih.VX = new SPoint3D(gt[1] * ih.Dataset.RasterXSize, -gt[4] * ih.Dataset.RasterYSize);
							ih.VY = new SPoint3D(gt[2] * ih.Dataset.RasterXSize, -gt[5] * ih.Dataset.RasterYSize);
							// VY is turned to point up the Y axis, so Base is always the top-left
							// corner minus VY.
							if (ih.VY.Dot(SPoint3D.YAxis) < 0)
								ih.VY *= -1;
							ih.Base -= ih.VY;
						}
						ih.Img3D.Vx3D = ih.VX;
						ih.Img3D.Vy3D = ih.VY;
						ih.Img3D.BasePoint3D = ih.Base;
						ih.Bounds = ih.Img3D.Bounds();
						ih.LoadedBounds = BoundingBox.Null;
						allBounds.UnionWithBox(ih.Bounds);
						dt = new DataTable();
						AddImageColumns(dt);
					}
					layer.StaticBounds = allBounds;
					if (projs != string.Empty)
						layer.ProjectionWKT = projs;
				}
				double targetScale = layer.Engine.SceneList[0].ViewScale;
				BoundingBox viewBounds = layer.Engine.SceneList[0].ViewBounds.Transform(layer.ReverseCoordinateTransformation);
				bool changed = false;
				foreach (LoadedImage ih in loadedImages)
				{
					// Small images are closed after their first full read, so they are skipped
					// here and keep that bitmap.
					if (ih.Dataset != null)
					{
						BoundingBox overlap = viewBounds.Intersect(ih.Bounds);
						if (!overlap.Empty)
						{
							// A reload is skipped when the last load was within a factor of 1.3 of
							// the current scale and covered the visible area. With FileScale 100,
							// a target of 120 passes (100 lies between 92.3 and 156), while 140
							// does not (100 < 107.7).
							if ((ih.FileScale >= targetScale / 1.3) && (ih.FileScale <= targetScale * 1.3) && ih.LoadedBounds.ContainsBox(overlap))
								continue;
							ih.FileScale = targetScale;
							// The visible box is projected onto VX from both the bottom and top
							// edges and the wider range is kept, so skewed images are covered;
							// results are clamped to fractions 0..1 of the image width.
							overlap.GetMultiplierRange(ih.Base, ih.VX, out xMinMult, out xMaxMult);
							overlap.GetMultiplierRange(ih.Base + ih.VY, ih.VX, out double xMinMult2, out double xMaxMult2);
							if (xMinMult2 < xMinMult)
								xMinMult = xMinMult2;
							if (xMaxMult2 > xMaxMult)
								xMaxMult = xMaxMult2;
							xMinMult = ClampUnit(xMinMult);
							xMaxMult = ClampUnit(xMaxMult);
							// The same projection onto VY from the left and right edges gives the
							// fractional height range.
							overlap.GetMultiplierRange(ih.Base, ih.VY, out yMinMult, out yMaxMult);
							overlap.GetMultiplierRange(ih.Base + ih.VX, ih.VY, out double yMinMult2, out double yMaxMult2);
							if (yMinMult2 < yMinMult)
								yMinMult = yMinMult2;
							if (yMaxMult2 > yMaxMult)
								yMaxMult = yMaxMult2;
							yMinMult = ClampUnit(yMinMult);
							yMaxMult = ClampUnit(yMaxMult);
							// Images smaller than MaxImageSize in both directions are always read
							// whole.
							if ((ih.Dataset.RasterXSize < maxImageSize) && (ih.Dataset.RasterYSize < maxImageSize))
							{
								xMinMult = 0;
								xMaxMult = 1;
								yMinMult = 0;
								yMaxMult = 1;
							}
							int xStart = (int)((ih.Dataset.RasterXSize) * xMinMult);
							int yStart = (int)((ih.Dataset.RasterYSize) * yMinMult);
							int width = (int)((ih.Dataset.RasterXSize) * (xMaxMult - xMinMult));
							int height = (int)((ih.Dataset.RasterYSize) * (yMaxMult - yMinMult));
							int subWidth = width;
							int subHeight = height;
							ClampToMaxSize(ref subWidth, ref subHeight, maxImageSize);
							if (subWidth != 0 && subHeight != 0)
							{
								ih.Img3D.Image = LoadBitmap(ih.Dataset, xStart, ih.Dataset.RasterYSize - yStart - height, subWidth, subHeight, width, height);
								ih.Img3D.LoadedXMin = xMinMult;
								ih.Img3D.LoadedXMax = xMaxMult;
								ih.Img3D.LoadedYMin = yMinMult;
								ih.Img3D.LoadedYMax = yMaxMult;
								ih.LoadedBounds = ih.Img3D.LoadedBounds();
								// Path is the primary key, so LoadDataRow replaces the image's
								// existing row instead of adding another, and the true argument
								// accepts the change.
								dt.LoadDataRow(
									new object[]
									{
										ih.Img3D, ih.Path, ih.Dataset.RasterCount, ih.Dataset.RasterXSize, ih.Dataset.RasterYSize, ih.Dataset.GetDescription(),
										ih.Dataset.GetProjection()
									}, true);
								changed = true;
							}
							if (ih.Dataset.RasterXSize < maxImageSize && ih.Dataset.RasterYSize < maxImageSize)
							{
								ih.Dataset.Dispose();
								ih.Dataset = null;
							}
						}
					}
				}
				if (changed)
				{
					try
					{
						suppressRefresh = true;
						// The layer's data is cleared before the table is assigned again, since
						// after the first pass dt is the same object the layer already holds.
						layer.Data = null;
						layer.Data = dt;
					}
					finally
					{
						suppressRefresh = false;
					}
				}
			}
		}

		/// <summary>
		/// Column order matters: RefreshFromTable reads the image by index 0 and the path by index
		/// 1. The Path key lets LoadDataRow update rows in place.
		/// </summary>
		private static void AddImageColumns(DataTable dt)
		{
			dt.Columns.Add("Image", typeof(Geometry));
			dt.Columns.Add("Path", typeof(string));
			dt.Columns.Add("Bands", typeof(int));
			dt.Columns.Add("Width", typeof(int));
			dt.Columns.Add("Height", typeof(int));
			dt.Columns.Add("Description", typeof(string));
			dt.Columns.Add("Projection", typeof(string));
			dt.PrimaryKey = new DataColumn[] { dt.Columns["Path"] };
		}

		private static double ClampUnit(double num)
		{
			if (num < 0.0)
				num = 0.0;
			if (num > 1.0)
				num = 1.0;
			return num;
		}

		public bool HasLoadableProjection()
		{
			return true;
		}

		/// <summary>
		/// Reopens each row's file and replaces its bitmap with the whole image shrunk to
		/// MaxImageSize, passing through LoadBitmap so current colour mapping applies; without a
		/// table a full static load is done instead.
		/// </summary>
		private void RefreshFromTable()
		{
			if (!(layer.Data is DataTable dt))
			{
				LoadImagesStatic();
				return;
			}
			foreach (DataRow row in System.Data.DataTableExtensions.AsEnumerable(dt))
			{
				string path = row[1].ToString();
				Image3D img3d = row[0] as Image3D;
				Dataset currentDs = Gdal.Open(path, Access.GA_ReadOnly);
				try
				{
					int fWidth = currentDs.RasterXSize;
					int fHeight = currentDs.RasterYSize;
					ClampToMaxSize(ref fWidth, ref fHeight, maxImageSize);
					Bitmap img = LoadBitmap(currentDs, 0, 0, fWidth, fHeight, currentDs.RasterXSize, currentDs.RasterYSize);
					img3d.Image = img;
				}
				finally
				{
					currentDs?.Dispose();
					currentDs = null;
				}
			}
		}

		/// <summary>
		/// Standalone read of one file with no layer: the bitmap uses GetSubBitmap's default bands,
		/// not colour mapping, and placement comes from the sidecar or the geotransform. Returns
		/// the Image3D and the file's projection text.
		/// </summary>
		public static (Image3D, string) GetImage(string path)
		{
			Image3D img;
			SPoint3D locVX = new SPoint3D();
			SPoint3D locVY = new SPoint3D();
			SPoint3D locOrigin = new SPoint3D();
			Bitmap bmp;
			using (Dataset currentDs = Gdal.Open(path, Access.GA_ReadOnly))
			{
				string projection = currentDs.GetProjection();
				int fWidth = currentDs.RasterXSize;
				int fHeight = currentDs.RasterYSize;
				ClampToMaxSize(ref fWidth, ref fHeight, maxImageSize);
				bmp = GetSubBitmap(currentDs, 0, 0, fWidth, fHeight, currentDs.RasterXSize, currentDs.RasterYSize, null);
				if (ExtractSvuLocation(path, ref locOrigin, ref locVX, ref locVY))
				{
					img = new Image3D { BasePoint3D = locOrigin, Vx3D = locVX, Vy3D = locVY };
					img.Image = bmp;
				}
				else
				{
					double[] gt = new double[6];
					currentDs.GetGeoTransform(gt);
					locVX = new SPoint3D(gt[1] * currentDs.RasterXSize, -gt[4] * currentDs.RasterYSize);
					locVY = new SPoint3D(gt[2] * currentDs.RasterXSize, -gt[5] * currentDs.RasterYSize);
					if (locVY.Dot(SPoint3D.YAxis) < 0)
						locVY *= -1;
					locOrigin = new SPoint3D(gt[0], gt[3]) - locVY;
					img = new Image3D { BasePoint3D = locOrigin, Vx3D = locVX, Vy3D = locVY };
					img.Image = bmp;
				}
				return (img, projection);
			}
		}

		/// <summary>
		/// Reads every file whole into a new table and assigns it to the layer. Placement follows
		/// the same sidecar-then-geotransform order as the dynamic path, and the layer's projection
		/// ends up as that of the last file read.
		/// </summary>
		private void LoadImagesStatic()
		{
			DataTable dt = new DataTable();
			ParseLayerCommand(layer);
			AddImageColumns(dt);
			double[] gt;
			Image3D img;
			object[] values = new object[dt.Columns.Count];
			List<string> files = new List<string>();
			if (Directory.Exists(sourcePath))
			{
				foreach (string pattern in ImageFilePatterns)
				{
					// On a case-insensitive file system several patterns match the same file; the
					// Contains check keeps one entry.
					foreach (string f in Directory.GetFiles(sourcePath, pattern))
					{
						if (!files.Contains(f))
							files.Add(f);
					}
				}
			}
			else if (File.Exists(sourcePath))
			{
				files.Add(sourcePath);
			}
			else
				throw new SpatialVUException("Image Path " + sourcePath + " not found");
			foreach (string file in files)
			{
				// The same values array is reused for every file; Rows.Add copies it into the new
				// row.
				values[1] = file;
				SPoint3D locVX = new SPoint3D();
				SPoint3D locVY = new SPoint3D();
				SPoint3D locOrigin = new SPoint3D();
				Dataset currentDs = Gdal.Open(file, Access.GA_ReadOnly);
				try
				{
					values[2] = currentDs.RasterCount;
					values[3] = currentDs.RasterXSize;
					values[4] = currentDs.RasterYSize;
					values[5] = currentDs.GetDescription();
					values[6] = currentDs.GetProjection();
					layer.ProjectionWKT = currentDs.GetProjection();
					int fWidth = currentDs.RasterXSize;
					int fHeight = currentDs.RasterYSize;
					ClampToMaxSize(ref fWidth, ref fHeight, maxImageSize);
					Bitmap bmp = LoadBitmap(currentDs, 0, 0, fWidth, fHeight, currentDs.RasterXSize, currentDs.RasterYSize);
					if (TryReadLocationFile(file, ref locOrigin, ref locVX, ref locVY))
					{
						img = new Image3D { BasePoint3D = locOrigin, Vx3D = locVX, Vy3D = locVY };
						img.Image = bmp;
					}
					else
					{
						gt = new double[6];
						currentDs.GetGeoTransform(gt);
						locVX = new SPoint3D(gt[1] * currentDs.RasterXSize, -gt[4] * currentDs.RasterYSize);
						locVY = new SPoint3D(gt[2] * currentDs.RasterXSize, -gt[5] * currentDs.RasterYSize);
						if (locVY.Dot(SPoint3D.YAxis) < 0)
							locVY *= -1;
						locOrigin = new SPoint3D(gt[0], gt[3]) - locVY;
						img = new Image3D { BasePoint3D = locOrigin, Vx3D = locVX, Vy3D = locVY };
						img.Image = bmp;
					}
					values[0] = img;
					dt.Rows.Add(values);
				}
				finally
				{
					currentDs?.Dispose();
					currentDs = null;
				}
			}
			// Rows start Unchanged, so SaveChangedRows only writes files for rows edited after
			// loading.
			dt.AcceptChanges();
			layer.Data = dt;
		}

		/// <summary>
		/// The source window xStart, yStart, xSize, ySize is resampled by GDAL to bmWidth x
		/// bmHeight. With colour mapping on, the chosen band is coloured through the mapper;
		/// otherwise bands from the command text are composed directly.
		/// </summary>
		private Bitmap LoadBitmap(Dataset ds, int xStart, int yStart, int bmWidth, int bmHeight, int xSize, int ySize)
		{
			int bandNo = ReadColourIndex();
			if (layer.NumberColourMapper != null && layer.NumberColourMapper.Items.Count > 0 && bandNo > 0)
				return ReadColouredBitmap(ds, xStart, yStart, bmWidth, bmHeight, xSize, ySize, bandNo, MapColourValue);
			return GetSubBitmap(ds, xStart, yStart, bmWidth, bmHeight, xSize, ySize, bandList);
		}

		/// <summary>
		/// Reads one band as doubles resampled to the bitmap size and writes one ARGB int per pixel
		/// from f. The pointer moves Stride / 4 ints per row, because Stride counts bytes and rows
		/// can be padded.
		/// </summary>
		private static unsafe Bitmap ReadColouredBitmap(Dataset ds, int xStart, int yStart, int bmWidth, int bmHeight,
			int xSize, int ySize, int bandNo, Func<double, int> f)
		{
			Bitmap image = new Bitmap(bmWidth, bmHeight, PixelFormat.Format32bppArgb);
			int x, y;
			BitmapData b1 = image.LockBits(new Rectangle(0, 0, image.Width, image.Height),
				ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			int* p1;
			double[] values = new double[bmHeight * bmWidth];
			ds.GetRasterBand(bandNo).ReadRaster(xStart, yStart, xSize, ySize, values, image.Width, image.Height, 0, 0);
			p1 = (int*)b1.Scan0.ToPointer();
			for (y = 0; y < bmHeight; ++y)
			{
				for (x = 0; x < bmWidth; ++x)
				{
					p1[x] = f(values[y * bmWidth + x]);
				}
				p1 += b1.Stride / 4;
			}
			image.UnlockBits(b1);
			return image;
		}

		/// <summary>
		/// Each chosen band is written as bytes straight into the locked bitmap with a pixel
		/// spacing of 4 or 3 and the bitmap stride as line spacing. GDI+ stores pixels as blue,
		/// green, red and alpha bytes, so the band list is in that order: the default {3, 2, 1}
		/// puts band 1 in red.
		/// </summary>
		public static Bitmap GetSubBitmap(Dataset ds, int xStart, int yStart, int bmWidth, int bmHeight,
			int xSize, int ySize, List<int> bands)
		{
			if (bands == null || bands.Count == 0)
			{
				// Defaults: four bands also fill alpha from band 4, three or more use the first
				// three, fewer use band 1 alone.
				if (ds.RasterCount == 4)
					bands = new List<int> { 3, 2, 1, 4 };
				else if (ds.RasterCount >= 3)
					bands = new List<int> { 3, 2, 1 };
				else
					bands = new List<int> { 1 };
			}
			if (bands.Count == 4)
			{
				Bitmap image = new Bitmap(bmWidth, bmHeight, PixelFormat.Format32bppArgb);
				BitmapData b1 = image.LockBits(new Rectangle(0, 0, image.Width, image.Height),
					ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
				ds.GetRasterBand(bands[0]).ReadRaster(xStart, yStart, xSize, ySize, b1.Scan0, image.Width, image.Height,
					DataType.GDT_Byte, 4, b1.Stride);
				ds.GetRasterBand(bands[1]).ReadRaster(xStart, yStart, xSize, ySize, (IntPtr)b1.Scan0 + 1, image.Width,
					image.Height, DataType.GDT_Byte, 4, b1.Stride);
				ds.GetRasterBand(bands[2]).ReadRaster(xStart, yStart, xSize, ySize, (IntPtr)b1.Scan0 + 2, image.Width,
					image.Height, DataType.GDT_Byte, 4, b1.Stride);
				ds.GetRasterBand(bands[3]).ReadRaster(xStart, yStart, xSize, ySize, (IntPtr)b1.Scan0 + 3, image.Width,
					image.Height, DataType.GDT_Byte, 4, b1.Stride);
				image.UnlockBits(b1);
				return image;
			}
			else if (bands.Count == 3)
			{
				Bitmap image = new Bitmap(bmWidth, bmHeight, PixelFormat.Format24bppRgb);
				BitmapData b1 = image.LockBits(new Rectangle(0, 0, image.Width, image.Height),
					ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
				ds.GetRasterBand(bands[0]).ReadRaster(xStart, yStart, xSize, ySize, b1.Scan0, image.Width, image.Height,
					DataType.GDT_Byte, 3, b1.Stride);
				ds.GetRasterBand(bands[1]).ReadRaster(xStart, yStart, xSize, ySize, (IntPtr)b1.Scan0 + 1, image.Width,
					image.Height, DataType.GDT_Byte, 3, b1.Stride);
				ds.GetRasterBand(bands[2]).ReadRaster(xStart, yStart, xSize, ySize, (IntPtr)b1.Scan0 + 2, image.Width,
					image.Height, DataType.GDT_Byte, 3, b1.Stride);
				image.UnlockBits(b1);
				return image;
			}
			else
			{
				// Any count other than three or four uses only the first band, copied into all
				// three colour bytes to give a grey image.
				Bitmap image = new Bitmap(bmWidth, bmHeight, PixelFormat.Format24bppRgb);
				BitmapData b1 = image.LockBits(new Rectangle(0, 0, image.Width, image.Height),
					ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
				ds.GetRasterBand(bands[0]).ReadRaster(xStart, yStart, xSize, ySize, b1.Scan0, image.Width, image.Height,
					DataType.GDT_Byte, 3, b1.Stride);
				ds.GetRasterBand(bands[0]).ReadRaster(xStart, yStart, xSize, ySize, (IntPtr)b1.Scan0 + 1, image.Width,
					image.Height, DataType.GDT_Byte, 3, b1.Stride);
				ds.GetRasterBand(bands[0]).ReadRaster(xStart, yStart, xSize, ySize, (IntPtr)b1.Scan0 + 2, image.Width,
					image.Height, DataType.GDT_Byte, 3, b1.Stride);
				image.UnlockBits(b1);
				return image;
			}
		}

		/// <summary>
		/// Reads the whole band, imgWidth x imgHeight from the origin, resampled into an x by y
		/// buffer of doubles in row order.
		/// </summary>
		private static double[] ReadRasterValues(Dataset ds, int x, int y, int imgWidth, int imgHeight, int band)
		{
			double[] buffer = new double[y * x];
			ds.GetRasterBand(band).ReadRaster(0, 0, imgWidth, imgHeight, buffer, x, y, 0, 0);
			return buffer;
		}

		/// <summary>
		/// Returns one band's values shrunk to fit maxSize, with the band's no-data value replaced
		/// by NaN, plus the placement and buffer size. The dataset comes from the dynamic cache
		/// when open and is closed afterwards only if it was opened here.
		/// </summary>
		public double[] ImageValues(int recordNumber, int band, int maxSize, out SPoint3D p, out SPoint3D vx, out SPoint3D vy, out int bmWidth, out int bmHeight)
		{
			p = new SPoint3D();
			vx = new SPoint3D();
			vy = new SPoint3D();
			bool created = false;
			Dataset ds = OpenRecordDataset(recordNumber, ref created);
			try
			{
				bmWidth = ds.RasterXSize;
				bmHeight = ds.RasterYSize;
				ClampToMaxSize(ref bmWidth, ref bmHeight, maxSize);
				double[] values = ReadRasterValues(ds, bmWidth, bmHeight, ds.RasterXSize, ds.RasterYSize, band);
				ds.GetRasterBand(band).GetNoDataValue(out double value, out int hasNoData);
				if (hasNoData != 0)
				{
					for (int loop = 0; loop < values.Length; loop++)
					{
						if (values[loop] == value)
							values[loop] = double.NaN;
					}
				}
				// Dynamic layers index recordNumber into loadedImages; static layers into the
				// table's rows.
				string recordPath = loadedImages.Count > 0 ? loadedImages[recordNumber].Path : (layer.Data as DataTable).Rows[recordNumber]["Path"].ToString();
				if (!TryReadLocationFile(recordPath, ref p, ref vx, ref vy))
				{
					double[] gt = new double[6];
					ds.GetGeoTransform(gt);
					vx = new SPoint3D(gt[1] * ds.RasterXSize, -gt[4] * ds.RasterYSize);
					vy = new SPoint3D(gt[2] * ds.RasterXSize, -gt[5] * ds.RasterYSize);
					p = new SPoint3D(gt[0], gt[3]) - vy;
				}
				return values;
			}
			finally
			{
				if (created)
					ds?.Dispose();
				ds = null;
			}
		}

		/// <summary>
		/// Synchronous form of StartLoad; errors go to Error rather than propagating.
		/// </summary>
		public void Load()
		{
			try
			{
				ExecuteLoad();
				lastError = null;
			}
			catch (Exception ec)
			{
				lastError = ec;
			}
		}

		/// <summary>
		/// Saving writes placement files for modified rows only; the connection string, fields and
		/// table name do not pick a destination.
		/// </summary>
		public void Save(string connectionString, FieldList fields, string tableName)
		{
			lastError = null;
			try
			{
				if (!(layer.Data is DataTable))
					throw new SpatialVUException("Cannot save to Image Files");
				if (connectionString == null || connectionString == string.Empty)
					connectionString = layer.MappedConnectionString;
				SaveChangedRows(layer);
			}
			catch (Exception ec)
			{
				lastError = ec;
			}
		}

		public FieldList GetFieldList()
		{
			return null;
		}

		/// <summary>
		/// Rows whose image is an Image2D get a world file next to the image; Image3D rows get a
		/// ".svuloc" sidecar. Each written row is accepted, so the next save skips it; Image2D rows
		/// with an extension InfoFile does not know stay modified.
		/// </summary>
		private void SaveChangedRows(Layer layer)
		{
			if (layer != null)
			{
				DataTable readyTable = (layer.Data as DataTable);
				if (readyTable != null)
				{
					DataTable dtChanges = readyTable.GetChanges();
					if (dtChanges != null)
					{
						foreach (DataRow row in readyTable.Rows)
						{
							if (row.RowState == DataRowState.Modified)
							{
								if (row["Image"] is Image2D img2d)
								{
									string fileName = InfoFile(row["Path"].ToString());
									if (fileName != null)
									{
										File.WriteAllText(fileName, img2d.WorldFileText());
										row.AcceptChanges();
									}
								}
								else if (row["Image"] is Image3D img3d)
								{
									File.WriteAllText(row["Path"] + ".svuloc", img3d.LocationFileText());
									row.AcceptChanges();
								}
							}
						}
					}
				}
			}
		}

		public void ClearErrors()
		{
			lastError = null;
		}

		/// <summary>
		/// Parses the command text first, so a bad command fails here; the schema has only the
		/// Image and Path columns.
		/// </summary>
		public object LoadSchema()
		{
			DataTable dt = new DataTable();
			ParseLayerCommand(layer);
			dt.Columns.Add("Image", typeof(Geometry));
			dt.Columns.Add("Path", typeof(string));
			return dt;
		}

		public bool IsCancellationPending => loadWorker?.CancellationPending ?? false;

		public void ClearCacheing()
		{
		}

		public string UISaveConnectionString
		{
			get => uiConnectionString;
			set => uiConnectionString = value;
		}

		public string UISaveCommandText
		{
			get => uiCommandText;
			set => uiCommandText = value;
		}

		public void Dispose()
		{
			foreach (LoadedImage ih in loadedImages)
				ih.Dispose();
		}

		/// <summary>
		/// Prefers the dataset cached by the dynamic path; otherwise opens the file from
		/// loadedImages or the table row and sets created so the caller closes it. Returns null
		/// with created false when the layer has no table.
		/// </summary>
		private Dataset OpenRecordDataset(int recordNumber, ref bool created)
		{
			Dataset ds;
			if (loadedImages.Count > 0)
			{
				ds = loadedImages[recordNumber].Dataset;
				if (ds != null)
				{
					created = false;
					return ds;
				}
				created = true;
				return Gdal.Open(loadedImages[recordNumber].Path, Access.GA_ReadOnly);
			}
			else if ((layer?.Data as DataTable) != null)
			{
				created = true;
				return Gdal.Open((layer.Data as DataTable).Rows[recordNumber]["Path"].ToString(), Access.GA_ReadOnly);
			}
			else
			{
				created = false;
				return null;
			}
		}

		public int BandCount(int recordNumber)
		{
			if ((layer?.Data as DataTable) != null)
			{
				return Convert.ToInt32((layer.Data as DataTable).Rows[recordNumber]["Bands"]);
			}
			return 0;
		}

		public int Width(int recordNumber)
		{
			if ((layer?.Data as DataTable) != null)
			{
				return Convert.ToInt32((layer.Data as DataTable).Rows[recordNumber]["Width"]);
			}
			return 0;
		}

		public int Height(int recordNumber)
		{
			if ((layer?.Data as DataTable) != null)
			{
				return Convert.ToInt32((layer.Data as DataTable).Rows[recordNumber]["Height"]);
			}
			return 0;
		}

		public void Stats(int recordNumber, int band, out double min, out double max, out double mean, out double stdDev)
		{
			bool created = false;
			Dataset ds = OpenRecordDataset(recordNumber, ref created);
			try
			{
				// Approximate statistics are allowed, so GDAL may compute them from overviews or a
				// sample.
				ds.GetRasterBand(band).ComputeStatistics(true, out min, out max, out mean, out stdDev, null, null);
			}
			finally
			{
				if (created && ds != null)
					ds.Dispose();
			}
		}

		public int[] Histogram(int recordNumber, int band, double min, double max, bool includeOutOfRange, int bucketCount)
		{
			bool created = false;
			Dataset ds = OpenRecordDataset(recordNumber, ref created);
			try
			{
				int[] histogram = new int[bucketCount];
				// The final 1 allows an approximate histogram; out-of-range values are counted in
				// the end buckets only when includeOutOfRange is set.
				ds.GetRasterBand(band).GetHistogram(min, max, bucketCount, histogram, (includeOutOfRange ? 1 : 0), 1, null, null);
				return histogram;
			}
			finally
			{
				if (created && ds != null)
					ds.Dispose();
			}
		}

		/// <summary>
		/// Static form of the per-row save in SaveChangedRows, for one image and its file name.
		/// </summary>
		public static void WriteWorldFile(object img, string fileName)
		{
			if (img is Image2D img2d)
			{
				string iFile = InfoFile(fileName);
				if (iFile != null)
				{
					File.WriteAllText(iFile, img2d.WorldFileText());
				}
			}
			else if (img is Image3D img3d)
			{
				File.WriteAllText(fileName + ".svuloc", img3d.LocationFileText());
			}
		}

		public bool CanBrowseData => true;

		/// <summary>
		/// Colour for one raster value; values whose mapper item is hidden give 0, a fully
		/// transparent pixel.
		/// </summary>
		int MapColourValue(double colVal)
		{
			if (layer.NumberColourMapper.MapItem(colVal).Visible == false)
				return 0;
			return layer.NumberColourMapper.Map(colVal).AsInt();
		}

		/// <summary>
		/// Per-file state of a dynamic load. Base, VX and VY are public fields so they can be
		/// passed by ref to the location file readers and writers. FileScale and LoadedBounds
		/// record the view scale and area of the last read, used to decide whether a view change
		/// needs a reload.
		/// </summary>
		private sealed class LoadedImage : IDisposable
		{
			private string _path;
			private Dataset _ds;
			private double _scale;
			private BoundingBox _bounds;
			private BoundingBox _loadedBounds;
			private Image3D _img;
			public SPoint3D Base;
			public SPoint3D VX;
			public SPoint3D VY;

			public string Path { get => _path; set => _path = value; }
			public Dataset Dataset { get => _ds; set => _ds = value; }
			public double FileScale { get => _scale; set => _scale = value; }
			public BoundingBox Bounds { get => _bounds; set => _bounds = value; }
			public BoundingBox LoadedBounds { get => _loadedBounds; set => _loadedBounds = value; }
			public Image3D Img3D { get => _img; set => _img = value; }

			public void Dispose()
			{
				if (Dataset != null)
				{
					Dataset.Dispose();
					Dataset = null;
				}
			}
		}
		
		/// <summary>
		/// File description independent of any layer; each histogram call opens the file itself.
		/// </summary>
		public class InfoRecord
		{
			private string _path;
			private int _bands;
			private int _width;
			private int _height;
			private string _description;
			private string _projection;

			public string Path { get => _path; set => _path = value; }
			public int Bands { get => _bands; set => _bands = value; }
			public int Width { get => _width; set => _width = value; }
			public int Height { get => _height; set => _height = value; }
			public string Description { get => _description; set => _description = value; }
			public string Projection { get => _projection; set => _projection = value; }

			/// <summary>
			/// Computes statistics, returned through the out values, then a histogram across the
			/// computed min to max. A bucketCount of 0 returns null with the statistics still
			/// filled.
			/// </summary>
			public int[] Histogram(int band, out double min, out double max, out double mean, out double stdDev, bool includeOutOfRange, int bucketCount)
			{
				using (Dataset ds = Gdal.Open(Path, Access.GA_ReadOnly))
				{
					ds.GetRasterBand(band).ComputeStatistics(true, out min, out max, out mean, out stdDev, null, null);
					if (bucketCount == 0)
						return null;
					int[] histogram = new int[bucketCount];
					ds.GetRasterBand(band).GetHistogram(min, max, bucketCount, histogram, (includeOutOfRange ? 1 : 0), 1, null, null);
					return histogram;
				}
			}

			/// <summary>
			/// Lists files lazily, one record per match of each pattern in order; only the path is
			/// filled.
			/// </summary>
			public static IEnumerable<InfoRecord> FromPath(string path)
			{
				foreach (string pattern in ImageFilePatterns)
				{
					foreach (string s in Directory.GetFiles(path, pattern))
					{
						yield return (new InfoRecord() { Path = s });
					}
				}
			}
		}
	}
}
