using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System.IO;
using System.Drawing.Imaging;
using System.Xml.XPath;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Properties;

namespace BrireLix.Spatial.LayerLoaders
{
   public class WMSFunctions
   {
      private KeyScope _cache;
      private CapabilitiesRetriever _capabilitiesRetriever;
      private CapabilitiesReadyDelegate _capabilitiesReady;
      private CapabilitiesErrorDelegate _capabilitiesErrorOccurred;
      private string _capabilitiesError = string.Empty;
      private MapRetriever _mapRetriever;
      private PreviewMapReadyDelegate _previewMapReady;
      private PreviewMapErrorDelegate _previewMapErrorOccurred;
      private string _previewMapError = string.Empty;

      public WMSFunctions()
      {
         // The cache scope is keyed by "WMS" and reloaded, so responses saved by earlier sessions
         // are found again by their request address.
         _cache = new KeyScope("WMS");
         _cache.Reload();
      }

      /// <summary>
      /// Gets the List of WMS Servers (Static Method)
      /// </summary>
      public static List<string> WMSServerList
      {
         get
         {
            var wmsServerList = new List<string>();
            foreach (string temp in Settings.Default.WMSServerList)
            {
               wmsServerList.Add(temp);
            }
            return wmsServerList;
         }
      }
      /// <summary>
      /// Adds a WMS Server to the List of WMS Servers (Static Method)
      /// </summary>
      /// <param name="server">Must be in URI format</param>
      /// <returns>Returns Success (true) or duplicate (false)</returns>
      public static bool AddServer(string server)
      {
         if (!Settings.Default.WMSServerList.Contains(server))
         {
            Settings.Default.WMSServerList.Add(server);
            return true;
         }
         return false;
      }
      /// <summary>
      /// Starts retrieval of WMS capabilities (xml) and triggers CapabilitiesReady event or CapabilitiesErrorOccured
      /// </summary>
      /// <param name="serverUri">Target WMS Server</param>
      /// <param name="owner">Parent form (you may disable it during the download)</param>
      public void GetCapabilities(string serverUri, Control owner)
      {
         Hashtable queryParams;
         // Clean URI
         Uri rawUri = new UriBuilder(serverUri).Uri;
         // Rebuilding from scheme, host, port and path drops any query and fragment the user
         // typed. The cache key then depends only on the server path.
         UriBuilder ub = new UriBuilder(rawUri.Scheme, rawUri.Host, rawUri.Port, rawUri.AbsolutePath);
         queryParams = new Hashtable();
         queryParams["SERVICE"] = "WMS";
         queryParams["REQUEST"] = "GetCapabilities";
         queryParams["VERSION"] = LayerLoaders.WMSCapabilities.SupportedVersion;
         queryParams["EXCEPTIONS"] = "application/vnd.ogc.se_xml";
         // Hashtable enumeration order is not defined, so the parameter order in the address can
         // vary. The cache key is the full address, so the same request can give a different key.
         ub.Query = QueryStringFromHashtable(queryParams);

         WMSCapabilities result;
         var downloadedFile = ub.Uri.ToString();
         // A cached capabilities file is used without any expiry check.
         if (_cache.Contains(downloadedFile))
         {
            result = null;
            try
            {
               result = new WMSCapabilities(_cache.GetFilePath(downloadedFile));
            }
            catch (Exception e)
            {
               CapabilitiesError(string.Concat("Capabilities download error: ", Environment.NewLine, e.Message));
            }
            // When the cached file fails to parse, an error is raised and nothing is downloaded.
            // The stale entry stays in the cache.
            if (null != result)
            {
               FireCapabilitiesReady(result);
               return;
            }
         }
         else
         {
            // Only one capabilities download runs at a time. A call made while one is in progress
            // is dropped, and no event fires for it.
            if (null != _capabilitiesRetriever)
               return;
            _capabilitiesRetriever = new CapabilitiesRetriever(owner);
            _capabilitiesRetriever.RequestUri = ub.Uri;
            _capabilitiesRetriever.Destination = _cache.CreateTempFilePath();
            // Timeout is 1 minute 1 second. Progress is reported every 400 ms.
            _capabilitiesRetriever.TimeoutInterval = new TimeSpan(0, 0, 1, 1, 0);
            _capabilitiesRetriever.ProgressInterval = new TimeSpan(0, 0, 0, 0, 400);
            // Remove previously existing subscribers
            _capabilitiesRetriever.Done -= new RetrieverDoneEventHandler(OnCapabilitiesCompleted);
            // Subscribe to download completion event
            _capabilitiesRetriever.Done += new RetrieverDoneEventHandler(OnCapabilitiesCompleted);
            _capabilitiesRetriever.Start();
         }
      }

      private void OnCapabilitiesCompleted(object sender, RetrieverDoneArgs args)
      {
         // The retriever is disposed when the handler returns. Its fields must be read inside this
         // block.
         using (var retriever = sender as WMSRetriever)
         {
            var uri = retriever.RequestUri.ToString();
            if (args.Reason == RetrieverDoneArgs.CompletionReason.Success)
            {
               // Check if the server returned a valid xml document
               if (args.ContentType.StartsWith("text/xml") ||
                      args.ContentType.Equals("application/xml"))
               {
                  try
                  {
                     WMSCapabilities response = null;
                     try
                     {
                        response = new WMSCapabilities(args.DownloadedData);
                     }
                     catch (XPathException xpe)
                     {
                        CapabilitiesError("Capabilities xml format error: " + Environment.NewLine + xpe.Message);
                     }
                     if (null != response)
                     {
                        // The response is cached only after it parses, so a malformed document is
                        // never stored. The key is the request address, which matches the lookup
                        // in GetCapabilities.
                        _cache.Store(uri, args.DownloadedData, true);
                        FireCapabilitiesReady(response);
                     }
                  }
                  catch (Exception)
                  {
                     CapabilitiesError(
                        "Response received from requested URI " + uri + " doesn't contain a valid xml.");
                  }
               }
               else if (args.ContentType.Equals("application/vnd.ogc.se_xml") ||
                        args.ContentType.Equals("application/vnd.ogc.se_inimage"))
               {
                  // Return xml error
                  CapabilitiesError(
                     "Error returned from requested URI " + uri + ":");
                  File.Delete(args.DestinationFile);
               }
               else
               {
                  CapabilitiesError(
                     "Error returned from requested URI " + uri + ": Content Type: " + args.ContentType + "; expected" + Environment.NewLine + "text/xml, application/xml, application/vnd.ogc.se_xml or application/vnd.ogc.se_inimage");
               }
            }
            else if (args.Reason == RetrieverDoneArgs.CompletionReason.TimedOut)
            {
               CapabilitiesError(
                  "Attempt to connect to requested URI " + uri + " has timed out.");
            }
            else
            {
               CapabilitiesError(
                  "Error returned from requested URI " + uri + ": " + args.Message);
            }
            // Clearing the retriever allows the next GetCapabilities call to start a download.
            // This happens on every completion reason.
            _capabilitiesRetriever = null;
         }
      }

      /// <summary>
      /// Event for capabilities download sucess
      /// </summary>
      public event CapabilitiesReadyDelegate CapabilitiesReady
      {
         add
         {
            // Lock-free add: the combined delegate is retried until no other thread has changed
            // the field in between.
            var value2 = _capabilitiesReady;
            CapabilitiesReadyDelegate temp2;
            do
            {
               temp2 = value2;
               CapabilitiesReadyDelegate richTooltip = (CapabilitiesReadyDelegate) Delegate.Combine(temp2, value);
               value2 = System.Threading.Interlocked.CompareExchange(ref _capabilitiesReady, richTooltip, temp2);
            } while (value2 != temp2);
         }
         remove
         {
            var value2 = _capabilitiesReady;
            CapabilitiesReadyDelegate temp2;
            do
            {
               temp2 = value2;
               CapabilitiesReadyDelegate richTooltip = (CapabilitiesReadyDelegate) Delegate.Remove(temp2, value);
               value2 = System.Threading.Interlocked.CompareExchange(ref _capabilitiesReady, richTooltip, temp2);
            } while (value2 != temp2);
         }
      }

      /// <summary>
      /// Fires CapabilitiesReady event
      /// </summary>
      /// <param name="capabilities">WMS Capabilities response parameters</param>
      private void FireCapabilitiesReady(WMSCapabilities capabilities)
      {
         // Reading Layers here forces them to be evaluated before subscribers receive the object.
         if (null != capabilities)
            _ = capabilities.Layers;
         if (null != _capabilitiesReady)
            _capabilitiesReady(capabilities);
      }

      /// <summary>
      /// Attempt to store error message and fire associated event
      /// </summary>
      /// <param name="message">Error to store</param>
      private void CapabilitiesError(string message)
      {
         _capabilitiesError = message;
         // An empty message is stored but raises no event.
         if (_capabilitiesError.Length > 0)
            FireCapabilitiesErrorOccurred(_capabilitiesError);
      }

      /// <summary>
      /// Event for capablities download problem
      /// </summary>
      public event CapabilitiesErrorDelegate CapabilitiesErrorOccurred
      {
         add
         {
            var value2 = _capabilitiesErrorOccurred;
            CapabilitiesErrorDelegate temp2;
            do
            {
               temp2 = value2;
               CapabilitiesErrorDelegate richTooltip = (CapabilitiesErrorDelegate) Delegate.Combine(temp2, value);
               value2 = System.Threading.Interlocked.CompareExchange(ref _capabilitiesErrorOccurred, richTooltip, temp2);
            } while (value2 != temp2);
         }
         remove
         {
            var value2 = _capabilitiesErrorOccurred;
            CapabilitiesErrorDelegate temp2;
            do
            {
               temp2 = value2;
               CapabilitiesErrorDelegate richTooltip = (CapabilitiesErrorDelegate) Delegate.Remove(temp2, value);
               value2 = System.Threading.Interlocked.CompareExchange(ref _capabilitiesErrorOccurred, richTooltip, temp2);
            } while (value2 != temp2);
         }
      }

      /// <summary>
      /// Fires CapabilitiesErrorOccured event
      /// </summary>
      /// <param name="capabilitiesDownloadError">Error string reported</param>
      private void FireCapabilitiesErrorOccurred(string capabilitiesDownloadError)
      {
         if (null != _capabilitiesErrorOccurred)
            _capabilitiesErrorOccurred(capabilitiesDownloadError);
      }

      /// <summary>
      /// Retrieves a sample map image from the WMS using the capabilities of the server.
      /// The bounds and SRS of the request are taken from the first layer in the list.
      /// </summary>
      /// <param name="capabilities">Previously retrieved WMSCapabilities object</param>
      /// <param name="layers">Layers to include in the requested image</param>
      /// <param name="owner">Parent of retriever form (it will be blocked while retrieving)</param>
      /// <param name="width">Width of the displayed image</param>
      /// <param name="height">Height of the displayed image</param>
      public void GetPreviewMap(WMSCapabilities capabilities, List<WMSLayerInfo> layers, Control owner, int width, int height)
      {
         // An empty layer list does nothing and raises no event.
         if (layers.Count == 0)
            return;
         // Make request
         UriBuilder requestBuilder = new UriBuilder(new Uri(capabilities.GetMapRequestUri));
         Hashtable queryParams = new Hashtable();
         queryParams["SERVICE"] = "WMS";
         queryParams["REQUEST"] = "GetMap";
         queryParams["VERSION"] = LayerLoaders.WMSCapabilities.SupportedVersion;
         queryParams["EXCEPTIONS"] = "application/vnd.ogc.se_xml";
         queryParams["WIDTH"] = width.ToString();
         queryParams["HEIGHT"] = height.ToString();
         // Transparency, bounds and SRS come only from the first layer, while LAYERS lists them
         // all.
         queryParams["TRANSPARENT"] = layers[0].Transparent;
         queryParams["FORMAT"] = ImageFormat(capabilities);
         string layerquery = string.Empty;
         foreach (WMSLayerInfo layer in layers)
         {
            if (layerquery.Length > 0)
               layerquery += ",";
            layerquery += layer.Name;
         }

         queryParams["LAYERS"] = layerquery;
         // If layer has a static defined bounding box, use that in the query instead of
         // the capabilities server lat lon box (lat lon box is still required to be defined
         // as being the layer's bounds in all projections sans the static box's projection)
         if (layers[0].BoundingBoxes.GetLength(0) > 0)
         {
            queryParams["BBOX"] = layers[0].BoundingBoxes[0].BBoxQueryString();
            queryParams["SRS"] = layers[0].BoundingBoxes[0].Srs;
         }
         else
         {
            queryParams["BBOX"] = layers[0].LatLonBoundingBox.BBoxQueryString();
            queryParams["SRS"] = GetLayerSrs(layers[0]);
         }

         requestBuilder.Query = QueryStringFromHashtable(queryParams);
         // Download and show the result in the form that called us
         var uri = requestBuilder.Uri.ToString() + "?ignore=";
         if (_cache.Contains(uri))
         {
            StreamMapResultImage(_cache.GetFilePath(uri));
            return;
         }
         // Downloads require an owner and allow only one preview at a time. Extra calls return
         // without an event.
         if (null != _mapRetriever || null == owner)
            return;
         // Retrieve the test map
         _mapRetriever = new MapRetriever(owner);
         // The format is kept so the reply's content type can be checked against it.
         _mapRetriever.Format = queryParams["FORMAT"].ToString();
         _mapRetriever.RequestUri = requestBuilder.Uri;
         // The first layer travels with the retriever so the completion handler can name it in
         // messages.
         _mapRetriever.Tag = layers[0];
         _mapRetriever.Destination = _cache.CreateTempFilePath();
         _mapRetriever.TimeoutInterval = new TimeSpan(0, 0, 1, 1, 0);
         _mapRetriever.ProgressInterval = new TimeSpan(0, 0, 0, 0, 400);
         // Remove previously existing subscribers
         _mapRetriever.Done -= new RetrieverDoneEventHandler(OnMapCompleted);
         // Subscribe to download completion event
         _mapRetriever.Done += new RetrieverDoneEventHandler(OnMapCompleted);
         _mapRetriever.Start();
      }

      private void OnMapCompleted(object sender, RetrieverDoneArgs args)
      {
         using (var retriever = sender as MapRetriever)
         {
            // Without a layer tag, the handler returns before _mapRetriever is cleared.
            var layer = retriever.Tag as WMSLayerInfo;
            if (null == layer)
            {
               PreviewMapError("Invalid layer selected for preview");
               return;
            }
            if (args.Reason == RetrieverDoneArgs.CompletionReason.Error)
            {
               PreviewMapError("Preview map not available for layer " + layer.Title + ": " + args.Message);
            }
            else if (args.Reason == RetrieverDoneArgs.CompletionReason.TimedOut)
            {
               PreviewMapError("Attempt to connect for preview of layer " + layer.Title + " has timed out.");
            }
            else if (args.ContentType.Equals("application/vnd.ogc.se_xml") ||
                     args.ContentType.Equals("application/vnd.ogc.se_inimage") ||
                     args.ContentType.Equals("application/xml"))
            {
               PreviewMapError("Preview map not available:" + Environment.NewLine + retriever.RequestUri.ToString() + Environment.NewLine + "Error: " + Environment.NewLine + File.ReadAllText(args.DestinationFile));
               File.Delete(args.DestinationFile);
            }
            else if (args.Reason == RetrieverDoneArgs.CompletionReason.Success)
            {
               // Return resuting Image
               if (!args.ContentType.Equals(retriever.Format))
               {
                  if (ValidateFormat(args.ContentType))
                  {
                     retriever.Format = args.ContentType;
                  }
                  else
                  {
                     // When the requested format is unsupported, the reply is dropped with no
                     // event and the next request is unblocked.
                     _mapRetriever = null;
                     return;
                  }
               }
               // Store result in cache
               var uri = retriever.RequestUri.ToString() + "?ignore=";
               _cache.Store(uri, args.DownloadedData, true);
               StreamMapResultImage(args.DownloadedData);
            }
            _mapRetriever = null;
         }
      }

      /// <summary>
      /// Create an image from a file
      /// </summary>
      /// <param name="uri">The URI of a local file to be displayed</param>
      private void StreamMapResultImage(string uri)
      {
         // Image.FromFile keeps the file open for as long as the image exists.
         Image newImage = Image.FromFile(uri);
         FirePreviewMapReady(newImage);
      }

      /// <summary>
      /// Event for preview map download sucess
      /// </summary>
      public event PreviewMapReadyDelegate PreviewMapReady
      {
         add
         {
            var value2 = _previewMapReady;
            PreviewMapReadyDelegate temp2;
            do
            {
               temp2 = value2;
               PreviewMapReadyDelegate richTooltip = (PreviewMapReadyDelegate) Delegate.Combine(temp2, value);
               value2 = System.Threading.Interlocked.CompareExchange(ref _previewMapReady, richTooltip, temp2);
            } while (value2 != temp2);
         }
         remove
         {
            var value2 = _previewMapReady;
            PreviewMapReadyDelegate temp2;
            do
            {
               temp2 = value2;
               PreviewMapReadyDelegate richTooltip = (PreviewMapReadyDelegate) Delegate.Remove(temp2, value);
               value2 = System.Threading.Interlocked.CompareExchange(ref _previewMapReady, richTooltip, temp2);
            } while (value2 != temp2);
         }
      }

      /// <summary>
      /// Fires PreviewMapReady event
      /// </summary>
      /// <param name="previewMap">Image returned from server</param>
      private void FirePreviewMapReady(Image previewMap)
      {
         if (null != _previewMapReady)
            _previewMapReady(previewMap);
      }

      /// <summary>
      /// Attempt to store error message and fire associated event
      /// </summary>
      /// <param name="message">Error to store</param>
      private void PreviewMapError(string message)
      {
         _previewMapError = message;
         if (_previewMapError.Length > 0)
            FirePreviewMapErrorOccurred(_previewMapError);
      }

      /// <summary>
      /// Event for preview map download failure
      /// </summary>
      public event PreviewMapErrorDelegate PreviewMapErrorOccurred
      {
         add
         {
            var value2 = _previewMapErrorOccurred;
            PreviewMapErrorDelegate temp2;
            do
            {
               temp2 = value2;
               PreviewMapErrorDelegate richTooltip = (PreviewMapErrorDelegate) Delegate.Combine(temp2, value);
               value2 = System.Threading.Interlocked.CompareExchange(ref _previewMapErrorOccurred, richTooltip, temp2);
            } while (value2 != temp2);
         }
         remove
         {
            var value2 = _previewMapErrorOccurred;
            PreviewMapErrorDelegate temp2;
            do
            {
               temp2 = value2;
               PreviewMapErrorDelegate richTooltip = (PreviewMapErrorDelegate) Delegate.Remove(temp2, value);
               value2 = System.Threading.Interlocked.CompareExchange(ref _previewMapErrorOccurred, richTooltip, temp2);
            } while (value2 != temp2);
         }
      }

      /// <summary>
      /// Fires PreviewMapErrorOccured event
      /// </summary>
      /// <param name="error">Error string reported</param>
      private void FirePreviewMapErrorOccurred(string error)
      {
         if (null != _previewMapErrorOccurred)
            _previewMapErrorOccurred(error);
      }

      #region Static Methods
      /// <summary>
      /// Returns the default image format for the specified capabilities
      /// </summary>
      /// <param name="capabilities">WMS server capabilities</param>
      /// <returns>default supported image format</returns>
      private static string ImageFormat(WMSCapabilities capabilities)
      {
         List<string> getMapRequestFormats = capabilities.GetMapRequestFormats;
         // The first supported format in the server's list wins. When none is supported, or the
         // list is empty, "image/gif" is used.
         if (getMapRequestFormats != null && getMapRequestFormats.Count > 0)
            foreach (string mimetype in getMapRequestFormats)
            {
               if (ValidateFormat(mimetype))
                  return mimetype;
            }
         return "image/gif";
      }

      /// <summary>
      /// Validates mime type as being supported for WMS image output
      /// </summary>
      /// <param name="format">mime type</param>
      /// <returns>true if valid image</returns>
      public static bool ValidateFormat(string format)
      {
         string[] supportedMimeTypes = {
										 "image/gif",
										 "image/png",
										 "image/jpeg",
										 "image/svg+xml"
									 };
         foreach (string mimeType in supportedMimeTypes)
         {
            if (mimeType.Equals(format))
               return true;
         }
         return false;
      }

      /// <summary>
      /// Returns the EPSG-formatted coordinate system for a layer
      /// </summary>
      /// <param name="layer">WMS layer info</param>
      /// <returns>EPSG:xxxx format SRS if found</returns>
      private static string GetLayerSrs(WMSLayerInfo layer)
      {
         // The first SRS containing "EPSG" is chosen. Without one, EPSG:4326 is the default.
         foreach (string layerSrs in layer.Srs)
         {
            if (layerSrs.Contains("EPSG"))
               return layerSrs;
         }
         return "EPSG:4326";
      }

      /// <summary>
      /// Converts the specified Hashtable to a URI-encoded string
      /// </summary>
      /// <param name="parameters">Hashtable parameters</param>
      /// <returns>Encoded query string</returns>
      private static string QueryStringFromHashtable(Hashtable parameters)
      {
         StringBuilder sb = new StringBuilder();
         foreach (DictionaryEntry entry in parameters)
         {
            // Values are appended without URL encoding, and each pair ends with '&', including the
            // last one.
            sb.Append(entry.Key as string);
            sb.Append('=');
            sb.Append(entry.Value as string);
            sb.Append('&');
         }
         return sb.ToString();
      }

      /// <summary>
      /// Returns a default connection string for displaying a WMS's selected layers
      /// </summary>
      /// <param name="capabilities">capabilities with current servername</param>
      /// <param name="layers">layers to incorporate in the displayed images</param>
      /// <param name="SRID">the SRID to be used when "querying" features using the WMS</param>
      /// <param name="staticBounds">The Bounding box of the larger or enclosing image</param>
      public static string DefaultMapQueryUri(WMSCapabilities capabilities, List<WMSLayerInfo> layers, out int SRID, out string staticBounds)
      {
         // At least one layer is required because bounds and SRS come from the first one.
         if (layers.Count == 0)
            throw new SpatialVUException("Must have at least 1 layer in operation");
         UriBuilder ub = new UriBuilder(new Uri(capabilities.GetMapRequestUri));
         // The SRS is worked out before the bounds, because a layer's own bounding box overrides
         // it.
         string layerSrs2 = GetLayerSrs(layers[0]);
         if (layers[0].BoundingBoxes.GetLength(0) > 0)
         {
            staticBounds = layers[0].BoundingBoxes[0].BBoxQueryString();
            layerSrs2 = layers[0].BoundingBoxes[0].Srs;
         }
         else
         {
            staticBounds = layers[0].LatLonBoundingBox.BBoxQueryString();
         }
         string[] parts = layerSrs2.Split(':');
         SRID = 4326;
         int temp;
         // Only "EPSG:n" with a numeric n sets SRID. For example, "EPSG:3857" gives 3857. Other
         // forms keep 4326. An SRS with no ':' leaves parts with a single element, and parts[1]
         // then throws.
         if ((parts[0].CompareTo("EPSG") == 0) && int.TryParse(parts[1], out temp))
            SRID = temp;
         Hashtable queryParams = new Hashtable();
         queryParams["SERVICE"] = "WMS";
         queryParams["REQUEST"] = "GetMap";
         queryParams["VERSION"] = LayerLoaders.WMSCapabilities.SupportedVersion;
         queryParams["EXCEPTIONS"] = "application/vnd.ogc.se_xml";
         // The width and height placeholders are left in the address for the caller to fill in per
         // request.
         queryParams["WIDTH"] = "[MAPWIDTH]";
         queryParams["HEIGHT"] = "[MAPHEIGHT]";
         queryParams["TRANSPARENT"] = layers[0].Transparent;
         queryParams["FORMAT"] = ImageFormat(capabilities);
         queryParams["SRS"] = layerSrs2;
         queryParams["BBOX"] = staticBounds;
         string str = string.Empty;
         foreach (WMSLayerInfo layer in layers)
         {
            if (str.Length > 0)
               str = string.Concat(str, ",");
            str = string.Concat(str, layer.Name);
         }
         queryParams["LAYERS"] = str;
         ub.Query = QueryStringFromHashtable(queryParams);
         return ub.Uri.ToString();
      }
      #endregion

      #region Delegate Declarations
      public delegate void CapabilitiesReadyDelegate(WMSCapabilities capabilities);
      public delegate void CapabilitiesErrorDelegate(string capabilitiesDownloadError);
      public delegate void PreviewMapReadyDelegate(Image previewMap);
      public delegate void PreviewMapErrorDelegate(string error);
      #endregion
   }

   /// <summary>
   /// Represents a WMS data image selection parameters
   /// containing a dictionary of tiles representing a requested area
   /// </summary> 
   public class WMSImageParameters
   {
      private Dictionary<string, WMSTile> _tiles = new Dictionary<string, WMSTile>();
      private BoundingBox _coveredBounds = BoundingBox.Null;
      private UriBuilder _downloadUri;
      private string _format;
      private WMSScaleData _scaleData;

      /// <summary>
      /// WMSImageParameters constructor accepting a base uri and a parameter list
      /// </summary>
      /// <param name="downloadUri">base uri with host</param>
      /// <param name="parameterList">parameters to pass to server</param>
      /// <param name="scaleData">scale parameters conversion factors</param>
      /// <param name="staticBounds">The static bounds of the requested image (-1e308 if not used)</param>
      /// <param name="bounds">The geometric bounding box for the area of interest</param>
      public WMSImageParameters(Uri downloadUri, Dictionary<string, string> parameterList, WMSScaleData scaleData,
         BoundingBox staticBounds, BoundingBox bounds)
      {
         _downloadUri = new UriBuilder(downloadUri);
         _format = parameterList["FORMAT"];
         _scaleData = scaleData;
         // Now that we have all seed params, lets set about processing the request.
         FillTiles(staticBounds, bounds, parameterList);
      }

      /// <summary>
      /// Fills the TileSet required for downloads
      /// </summary>
      private void FillTiles(BoundingBox staticBounds, BoundingBox bounds, Dictionary<string, string> queryParameters)
      {
         // When the area of interest contains the static bounds, the tiling is done over the
         // static bounds alone, so no tile is produced outside the enclosing image.
         if (bounds.ContainsBox(staticBounds))
            bounds = staticBounds;
         // Each tile row and column is a quarter of the requested width after truncation. For
         // example, static width 100 and requested width 30 gives (int)(3.33) * 4 = 12 tiles per
         // side, each 8.33 wide. A requested width larger than the static width truncates to 0,
         // which is raised to 1, giving 4 tiles per side.
         int tileCount = Math.Max(1, (int)(staticBounds.Width() / bounds.Width())) * 4;
         double deltaX = staticBounds.Width() / tileCount;
         // Rows use the same count as columns, so tiles keep the aspect ratio of the static
         // bounds, not a square shape.
         double deltaY = staticBounds.Height() / tileCount;
         int beginRow = 0;
         double rowStart = staticBounds.Lower.Y;
         // Walks up from the static lower edge one tile height at a time until the next step would
         // pass the lower edge of the area of interest. beginRow is the first row that touches it.
         for (; rowStart + deltaY < bounds.Lower.Y; rowStart += deltaY)
            beginRow++;
         int endRow = beginRow;
         // Counts rows from the starting row until the upper edge of the area is reached. A
         // partial row at the top is still included.
         for (double d = rowStart; d < bounds.Upper.Y; d += deltaY)
            endRow++;
         int beginCol = 0;
         double colStart = staticBounds.Lower.X;
         // Columns use the same stepping as rows, measured from the static left edge.
         for (; colStart + deltaX < bounds.Lower.X; colStart += deltaX)
            beginCol++;
         int endCol = beginCol;
         for (double d = colStart; d < bounds.Upper.X; d += deltaX)
            endCol++;
         // Tiles are rebuilt from scratch. _coveredBounds is not reset here, so the bounds keep
         // growing if FillTiles runs again on the same instance.
         _tiles.Clear();
         // Each tile reaches 1% past its neighbour, so adjacent images overlap slightly and leave
         // no gap at the seams. For example, deltaX 8.33 gives a tile 8.41 wide.
         const double TILE_OVERLAP = 1.01;
         for (int row = beginRow; row < endRow; row++)
         {
            for (int col = beginCol; col < endCol; col++)
            {
               // Rounding to 13 decimals keeps repeated additions from drifting, so neighbouring
               // tiles share identical edges and produce identical BBOX strings.
               var lowerX = Math.Round(staticBounds.Lower.X + deltaX * col, 13);
               var upperX = Math.Round(lowerX + deltaX * TILE_OVERLAP, 13);
               // The overlap is clipped at the static upper edge, so the last column never reaches
               // past the enclosing image.
               double tempX = upperX < staticBounds.Upper.X ? upperX : staticBounds.Upper.X;
               var lowerY = Math.Round(staticBounds.Lower.Y + deltaY * row, 13);
               var upperY = Math.Round(lowerY + deltaY * TILE_OVERLAP, 13);
               double tempY = upperY < staticBounds.Upper.Y ? upperY : staticBounds.Upper.Y;
               BoundingBox tileBounds = new BoundingBox(
                  lowerX,
                  lowerY,
                  0.0,
                  tempX,
                  tempY,
                  0.0);
               // Clipping can leave a tile with no width or height at the far edge. Such tiles are
               // skipped rather than requested.
               if (tileBounds.Width() <= 0 || tileBounds.Height() <= 0)
                  continue;
               if (tileBounds.Intersects(bounds))
               {
                  WMSTile tile = new WMSTile(tileBounds);
                  // The query string is the dictionary key, and Add throws on a duplicate. Two
                  // tiles with the same bounds would therefore fail here.
                  string queryString = CreateQueryString(queryParameters, tile);
                  _tiles.Add(queryString, tile);
                  // The first tile seeds the covered area. Each later tile extends it, so the
                  // result can reach past bounds by the overlap.
                  if (_coveredBounds.Empty)
                     _coveredBounds = tileBounds;
                  else
                     _coveredBounds.UnionWithBox(tileBounds);
               }
            }
         }
      }

      /// <summary>
      /// Returns the dictionary of tiles
      /// </summary>
      public IDictionary<string, WMSTile> TileSet
      {
         get
         {
            return _tiles;
         }
      }

      /// <summary>
      /// Returns a query string for the specified parameters and tiles
      /// </summary>
      private string CreateQueryString(Dictionary<string, string> queryParameters, WMSTile tile)
      {
         // This changes the caller's dictionary in place. After FillTiles returns, its BBOX holds
         // the last tile's bounds. The BBOX is only replaced when the key is already present.
         if (queryParameters.ContainsKey("BBOX"))
            queryParameters["BBOX"] = tile.BoundString;
         StringBuilder stringBuilder = new StringBuilder();
         foreach (KeyValuePair<string, string> kvp in queryParameters)
         {
            stringBuilder.Append(kvp.Key);
            stringBuilder.Append('=');
            stringBuilder.Append(kvp.Value);
            stringBuilder.Append('&');
         }
         return stringBuilder.ToString();
      }

      /// <summary>
      /// Returns the bounding box that is covered by the tile collection (may be larger than static bounds).
      /// </summary>
      public BoundingBox CoveredBounds
      {
         get
         {
            return _coveredBounds;
         }
      }

      /// <summary>
      /// Returns whether any tiles contain a null image
      /// </summary>
      public bool HasNullImages
      {
         get
         {
            if (null == _tiles) return false;
            foreach (WMSTile tile in _tiles.Values)
            {
               if (null == tile.Image) return true;
            }
            return false;
         }
      }

      /// <summary>
      /// This uri contains only the host address and possibly a directory path.
      /// </summary>
      public Uri DownloadUri
      {
         get
         {
            return _downloadUri.Uri;
         }
      }

      /// <summary>
      /// Sets the current query string.
      /// </summary>
      /// <param name="query">The query</param>
      public void SetCurrentQuery(string query)
      {
         _downloadUri.Query = query;
      }

      /// <summary>
      /// Returns the requested format
      /// </summary>
      public string Format
      {
         get
         {
            return _format;
         }
      }

      /// <summary>
      /// Returns the scale data for dert and geodetic conversion
      /// </summary>
      public WMSScaleData ScaleData
      {
         get
         {
            return _scaleData;
         }
      }

      /// <summary>
      /// Tests for equivalency of parameters supplied (does not include individual tiles or query string).
      /// </summary>
      /// <param name="obj">object to test for equivalence.</param>
      public override bool Equals(object obj)
      {
         // Any object that is not a WMSImageParameters, including null, compares unequal.
         if (!((obj as WMSImageParameters) is WMSImageParameters params2))
            return false;
         bool compatibleHost = params2.DownloadUri.Host.CompareTo(DownloadUri.Host) == 0;
         bool compatibleFormat = params2.Format.CompareTo(_format) == 0;
         // Scale data counts as equal only when both refer to the same instance, not when their
         // values match.
         bool compatibleScaleData = ReferenceEquals(params2.ScaleData, _scaleData);
         BoundingBox bounds;
         bounds = params2.CoveredBounds;
         // Corners within 0.01 of each other count as equal, so tile sets that differ only by
         // rounding compare equal. GetHashCode is not overridden to match.
         bool compatibleBounds = bounds.Upper.PracticallyEqual(_coveredBounds.Upper, 0.01) &&
                                 params2.CoveredBounds.Lower.PracticallyEqual(_coveredBounds.Lower, 0.01);
         return compatibleHost && compatibleFormat && compatibleScaleData && compatibleBounds;
      }

      /// <summary>
      /// Generate a display string
      /// </summary>
      public override string ToString()
      {
         return "Covering Bounds: " + _coveredBounds.AsText() + " with " + _tiles.Count.ToString();
      }
   }

   /// <summary>
   /// Represents a selectable image size struct
   /// </summary>
   public partial class WMSImageSize
   {
      int _windowWidth;
      int _windowHeight;
      List<ImageDimensions> _imageSizes = new List<ImageDimensions>(new ImageDimensions[] {
																						new ImageDimensions(320, 200),
																						new ImageDimensions(640, 480),
																						new ImageDimensions(800, 600),
																						new ImageDimensions(1024, 768),
																						new ImageDimensions(1280, 1024),
																						new ImageDimensions(1600, 1200),
																						new ImageDimensions(1920, 1440)
																					});

      /// <summary>
      /// Construct for width and height
      /// </summary>
      /// <param name="windowWidth">window width</param>
      /// <param name="windowHeight">window height</param>
      public WMSImageSize(int windowWidth, int windowHeight)
      {
         _windowWidth = windowWidth;
         _windowHeight = windowHeight;
      }

      /// <summary>
      /// Find the minimum fitting window
      /// </summary>
      private ImageDimensions Closest()
      {
         // The sort orders by width plus height. For example, 640x480 sums to 1120 and sorts
         // before 800x600, which sums to 1400.
         _imageSizes.Sort();
         foreach (ImageDimensions size in _imageSizes)
         {
            // The first size in ascending order that closestMember accepts wins.
            if (size.closestMember(new ImageDimensions(_windowWidth, _windowHeight)))
               return size;
         }
         // A window larger than every size falls back to the largest one, 1920x1440.
         return _imageSizes[_imageSizes.Count - 1];
      }

      /// <summary>
      /// The image width parameter for the server
      /// </summary>
      public int Width
      {
         get
         {
            return Closest().Width();
         }
      }

      /// <summary>
      /// The image height parameter for the server
      /// </summary>
      public int Height
      {
         get
         {
            return Closest().Height();
         }
      }

      /// <summary>
      /// False if image dimensions differ, true if dimensions are the same.
      /// </summary>
      /// <param name="obj">object to test</param>
      /// <returns>comparison result</returns>
      public override bool Equals(object obj)
      {
         if (!(obj as WMSImageSize is WMSImageSize))
            return false;
         // Compares the sizes picked for the two windows, not the raw window dimensions. Two
         // different windows that map to the same standard size are equal.
         return (obj as WMSImageSize).Width == Width && (obj as WMSImageSize).Height == Height;
      }

      /// <summary>
      /// Sealed structure for comparing typical windows to suggest request sizes
      /// </summary>
      private sealed partial class ImageDimensions : IComparable<ImageDimensions>
      {
         private int _width;
         private int _height;

         #region IComparable Members

         public int CompareTo(ImageDimensions other)
         {
            // Sizes with the same total but different width and height still return 1 from both
            // sides, so the order is only consistent because the table has no equal sums.
            if (other.Width() == _width && other.Height() == _height)
               return 0;
            return (_width + _height < other.Width() + other.Height()) ? -1 : 1;
         }

         #endregion

         internal ImageDimensions(int width, int height)
         {
            _width = width;
            _height = height;
         }
      }
   }
}
