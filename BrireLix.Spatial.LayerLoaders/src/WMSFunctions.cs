/*
 * Talks to WMS map servers for a mapping window. It keeps the server list in application settings,
 * requests a server's capabilities document and small preview maps, and reports results only
 * through events. Both downloads first look for their request address in a local cache, which the
 * constructor loads. A cache hit raises the ready event at once. A miss starts a single background
 * retriever whose Done handler parses or checks the file, adds it to the cache and raises the
 * ready or error event. Only one capabilities download and one preview download can run at a time;
 * each is tracked by a retriever field that its Done handler clears. DefaultMapQueryUri and the
 * format, CRS and query helpers build GetMap addresses without downloading anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using System.Xml.XPath;

namespace BrireLix.Spatial.LayerLoaders
{
	/// <summary>
    /// This class contains the functions responsible for downloading Web Map Services (WMS) information such as the
    /// capabilities file and preview map images.
	/// </summary>
	public class WMSFunctions
	{
        /// <summary>
        /// Value of <see cref="P:BrireLix.Spatial.LayerLoaders.WMSFunctions.CapabilitiesErrorOccurred" /> event.
        /// </summary>
        /// <param name="capabilitiesDownloadError">the error message to display.</param>
        public delegate void CapabilitiesErrorDelegate(string capabilitiesDownloadError);

        /// <summary>
        /// Value of <see cref="P:BrireLix.Spatial.LayerLoaders.WMSFunctions.CapabilitiesReady" /> event.
        /// </summary>
        /// <param name="capabilities">the <see cref="T:BrireLix.Spatial.LayerLoaders.WMSCapabilities" /> instance describing
        /// capabilities.</param>
        public delegate void CapabilitiesReadyDelegate(WMSCapabilities capabilities);

        /// <summary>
        /// Value of the <see cref="P:BrireLix.Spatial.LayerLoaders.WMSFunctions.PreviewMapReady" /> event.
        /// </summary>
        /// <param name="previewMap">the preview map.</param>
        public delegate void PreviewMapReadyDelegate(Image previewMap);

        /// <summary>
        /// Value of <see cref="P:BrireLix.Spatial.LayerLoaders.WMSFunctions.PreviewMapErrorOccurred" /> event.
        /// </summary>
        /// <param name="error">the reason for falure.</param>
        public delegate void PreviewMapErrorDelegate(string error);
        /// <summary>
        /// Holds the last error text passed to the matching error helper. It is used only for that
        /// helper's empty-message check and is never reset.
        /// </summary>
        private string _capabilitiesDownloadError = String.Empty;
        private string _previewMapDownloadError = String.Empty;
        /// <summary>
        /// Maps request address strings to downloaded files. It is shared by the capabilities and
        /// preview paths, and its Location is the folder every retriever writes into.
        /// </summary>
        private RetrievalCacheManager _retrievalCacheManager;
        /// <summary>
        /// Non-null while a capabilities download is running. GetCapabilities will not start
        /// another until DownloadCapabilitiesDone sets this back to null.
        /// </summary>
        private CapabilitiesRetriever _capabilitiesRetriever;
        /// <summary>
        /// Non-null while a preview download is running. GetPreviewMap will not start another until
        /// PreviewMapImageDone sets this back to null.
        /// </summary>
        private MapRetriever _mapRetriever;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:BrireLix.Spatial.LayerLoaders.WMSFunctions" />
        /// class.
        /// </summary>
        public WMSFunctions()
        {
            // The cache lives in the process's current working directory, so starting from a
            // different directory gives a different, possibly empty, cache. LoadCache runs before
            // any Contains lookup so that earlier downloads are found.
            _retrievalCacheManager = new RetrievalCacheManager(Environment.CurrentDirectory);
            _retrievalCacheManager.LoadCache();
        }

        /// <summary>
        /// Gets a collection of the available WMS servers from the application settings.
        /// </summary>
        /// <value>A collection of the available WMS servers.</value>
        static public List<string> WMSServerList
        {
            get
            {
                // Copies the settings collection into a new list, so callers can change the result
                // without touching the settings; AddServer is the way to change the stored list.
                List<string> results = new List<string>();
                foreach (string srv in BrireLix.Spatial.VU.Properties.Settings.Default.WMSServerList)	//c.f. settings defaults.
                {
                    results.Add(srv);
                }
                return results;
            }
        }

        /// <summary>
        /// Adds the given server to the application settings of available WMS servers.
        /// </summary>
        /// <param name="server">The URI for the server to add to the settings.</param>
        /// <returns><c>true</c> if the server is added; <c>false</c> if it already exists in the settings.</returns>
        static public bool AddServer(string server)
        {
            // The duplicate check is made on the stored strings as given. The change is made only
            // in memory; nothing in this method saves the settings.
            if (BrireLix.Spatial.VU.Properties.Settings.Default.WMSServerList.Contains(server))
                return false;
            BrireLix.Spatial.VU.Properties.Settings.Default.WMSServerList.Add(server);
            return true;
        }

        /// <summary>
        /// Attempts to download the capabilities file from the given WMS server.
        /// </summary>
        /// <param name="serverUri">The URI for the WMS server.</param>
        /// <param name="owner"><see cref="T:System.Windows.Forms.Form" /> that will display any messages.</param>
        public void GetCapabilities(string serverUri, Control owner)
        {
            // Format the url request based on cleaned up version of the input URL.
            var cleanedUri = new UriBuilder(serverUri).Uri;
            // Rebuilds the address from scheme, host, port and path only, so any query typed with
            // the server address is dropped and replaced by the standard GetCapabilities
            // parameters. The UriBuilder above supplies http when the input has no scheme.
            UriBuilder capabilitiesRequestBuilder = new UriBuilder(cleanedUri.Scheme, cleanedUri.Host, cleanedUri.Port, cleanedUri.AbsolutePath);
            Hashtable requestParameters = new Hashtable();
            requestParameters["SERVICE"] = "WMS";
            requestParameters["REQUEST"] = "GetCapabilities";
            requestParameters["VERSION"] = "1.3.0";
            requestParameters["EXCEPTIONS"] = "text/html"; 
            // The query text produced here becomes part of both the download address and the cache
            // key, so this parameter set must stay stable for cached files to be found again.
            capabilitiesRequestBuilder.Query = AssembleToQueryString(requestParameters);

            //Attempt an HTTP download of the capabilities file at the canonical url.
            var capabilitiesFormattedUri = capabilitiesRequestBuilder.Uri.ToString();
            // On a cache hit, the stored file is parsed and CapabilitiesReady fires synchronously
            // inside this call, with no network request.
            if (_retrievalCacheManager.Contains(capabilitiesFormattedUri))
            {
                WMSCapabilities capabilities = null;
                try
                {
                    capabilities = new WMSCapabilities(_retrievalCacheManager.GetFile(capabilitiesFormattedUri));
                }
                catch (Exception ex)
                {
                    // Any failure while parsing a cached file is reported through
                    // CapabilitiesErrorOccurred instead of being thrown to the caller.
                    CapabilitiesDownloadError("Unexpected exception while reading capabilities:" + Environment.NewLine + ex.Message);
                }
                if (capabilities != null)
                {
                    CapabilitiesDownloaded(capabilities);
                }
            }
            else
            {
                // A download is already running, so this request is dropped without any event. The
                // caller gets only the events of the earlier request.
                if (_capabilitiesRetriever != null)
                    return;
                // Request a network retriever.
                _capabilitiesRetriever = new CapabilitiesRetriever(owner);
                _capabilitiesRetriever.RequestUri = capabilitiesRequestBuilder.Uri;
                _capabilitiesRetriever.Destination = _retrievalCacheManager.Location;
                // The arguments are TimeSpan(days, hours, minutes, seconds, milliseconds), giving
                // a 1 minute 1 second timeout and a progress tick every 400 ms.
                _capabilitiesRetriever.TimeoutInterval = new TimeSpan(0, 0, 1, 1, 0);
                _capabilitiesRetriever.ProgressInterval = new TimeSpan(0, 0, 0, 0, 400);
                // Removing the handler before adding it keeps it attached exactly once.
                _capabilitiesRetriever.Done -= DownloadCapabilitiesDone;
                _capabilitiesRetriever.Done += DownloadCapabilitiesDone;
                _capabilitiesRetriever.Start();
            }
        }

        /// <summary>
        /// Runs when the capabilities retriever finishes. The using block disposes the retriever
        /// afterwards, and the field is cleared at the end so the next GetCapabilities can start a
        /// download.
        /// </summary>
        private void DownloadCapabilitiesDone(object sender, RetrieverDoneArgs e)
        {
            using (WMSRetriever retriever = sender as WMSRetriever)
            {
                WMSCapabilities capabilities = null;
                // This request address is used in the messages and as the cache key. It matches
                // the key GetCapabilities looks up, because both come from the same UriBuilder's
                // Uri.
                string capabilitiesString = retriever.RequestUri.ToString();
                switch (e.Reason)
                {
                    case RetrieverDoneArgs.CompletionReason.Success:
                        // Any content type starting with application/xml is accepted, so a charset
                        // suffix is allowed there, but text/xml must match exactly.
                        if (e.ContentType.StartsWith("application/xml") || e.ContentType.Equals("text/xml"))
                        {
                            try
                            {
                                capabilities = null;
                                // XPath errors are reported as a format problem. Any other
                                // exception from parsing or caching falls to the outer catch with
                                // a generic message.
                                try
                                {
                                    capabilities = new WMSCapabilities(e.DestinationFile);
                                }
                                catch (XPathException xpe)
                                {
                                    CapabilitiesDownloadError("Incorrect capabilities format:" + Environment.NewLine + xpe.Message);
                                }
                                if (capabilities != null)
                                {
                                    // Only a file that parsed is added to the cache, so a later
                                    // GetCapabilities for the same address reads it without a
                                    // download.
                                    _retrievalCacheManager.AddDownload(capabilitiesString, e.DestinationFile, true);
                                    CapabilitiesDownloaded(capabilities);
                                }
                            }
                            catch (Exception)
                            {
                                CapabilitiesDownloadError("Unable to read capabilities file obtained from " + capabilitiesString + ".");
                            }
                        }
                        else if (e.ContentType.Equals("text/html") || e.ContentType.Equals("application/vnd.ogc.se_inimage"))
                        {
                            // HTML and in-image exception responses are error documents, so the
                            // downloaded file is deleted after the error is reported.
                            CapabilitiesDownloadError("Server provided an invalid response to a request for "
                                + capabilitiesString + ".");
                            File.Delete(e.DestinationFile);
                        }
                        else
                        {
                            // Any other content type is reported with the type in the message; the
                            // file is left where the retriever wrote it.
                            CapabilitiesDownloadError("Server provided an invalid response to a request for "
                                + capabilitiesString + ": " + e.ContentType + "." + Environment.NewLine + "(a Map Service Exception?)");
                        }
                        break;
                    case RetrieverDoneArgs.CompletionReason.TimedOut:
                        CapabilitiesDownloadError("Capabilities request for " + capabilitiesString + " timed out.");
                        break;
                    default:
                        // Covers every remaining completion reason and passes on the retriever's
                        // own message.
                        CapabilitiesDownloadError("Unable to download capabilities from '" + capabilitiesString + "':"
                            + e.Message);
                        break;
                }
                _capabilitiesRetriever = null;
            }
        }

        /// <summary>
        /// Occurs when the capabilities have been downloaded successfully.
        /// </summary>
        public event CapabilitiesReadyDelegate CapabilitiesReady;

        /// <summary>
        /// Raises CapabilitiesReady when it has a subscriber; with none, the parsed capabilities
        /// are discarded.
        /// </summary>
        private void CapabilitiesDownloaded(WMSCapabilities theCapabilities)
        {
            if(theCapabilities!=null)
            {
                List<WMSLayerInfo> layers = theCapabilities.Layers;
            }
            if(CapabilitiesReady!=null)
                CapabilitiesReady(theCapabilities);
        }

        /// <summary>
        /// This function fires the CapabilitiesDownloadError event.
        /// </summary>
        /// <param name="p">the error message.</param>
        private void CapabilitiesDownloadError(string p)
        {
            // An empty message raises no event, so callers must pass non-empty text for the error
            // to reach subscribers.
            _capabilitiesDownloadError = p;
            if (_capabilitiesDownloadError.Length > 0)
                RaiseCapabilitiesErrorOccurredEvent(_capabilitiesDownloadError);
        }

        /// <summary>
        /// Occurs when a fault occurred with downloading the capabilities file.
        /// </summary>
        public event CapabilitiesErrorDelegate CapabilitiesErrorOccurred;

        private void RaiseCapabilitiesErrorOccurredEvent(string p)
        {
            if(CapabilitiesErrorOccurred!=null)
                CapabilitiesErrorOccurred(p);
        }
        
        /// <summary>
        /// This method returns a preview map image for the given layers and capabilities. 
        /// </summary>
        /// <param name="capabilities">The WMS layer capabilities.</param>
        /// <param name="layers">The collection of layers to display.</param>
        /// <param name="owner">The host form.</param>
        /// <param name="width">The width, in pixels of the preview image.</param>
        /// <param name="height">The height, in pixels of the preview image.</param>
        public void GetPreviewMap(WMSCapabilities capabilities, List<WMSLayerInfo> layers, Control owner, int width, int height)
        {
            // An empty layer list ends the call quietly, raising neither the ready nor the error
            // event. DefaultMapQueryUri throws in the same case.
            if(layers.Count==0)
            {
                return;
            }
            // GetMap requests go to the address that the capabilities document names for GetMap,
            // which need not be the address the capabilities came from.
            UriBuilder mapQueryUriBuilder = new UriBuilder(new Uri(capabilities.GetMapRequestUri));
            Hashtable requestParameters = new Hashtable();
            requestParameters["SERVICE"] = "WMS";
            requestParameters["VERSION"] = "1.3.0";
            requestParameters["EXCEPTIONS"] = "text/html";
            requestParameters["REQUEST"] = "GetMap";
            // The sizes go in as given, so width 200 and height 150 produce WIDTH=200 and
            // HEIGHT=150 with no check against the server's limits.
            requestParameters["WIDTH"] = width.ToString();
            requestParameters["HEIGHT"] = height.ToString();
            // TRANSPARENT, BBOX and CRS come from the first layer only; the other layers only add
            // their names to LAYERS.
            requestParameters["TRANSPARENT"] = layers[0].Transparent;
            requestParameters["FORMAT"] = SuitableFormat(capabilities);
            string includedLayers=string.Empty;
            // Joins layer names with commas in list order, so layers named roads and rivers give
            // roads,rivers.
            foreach (WMSLayerInfo layerData in layers)
            {
                if (includedLayers.Length > 0)
                    includedLayers = includedLayers + ",";
                includedLayers = includedLayers + layerData.Name;
            }
            requestParameters["LAYERS"] = includedLayers;
            //Handle the CRS.
            if (layers[0].BoundingBoxes.GetLength(0) > 0)
            {
                requestParameters["BBOX"] = layers[0].BoundingBoxes[0].BBoxQueryString();
                requestParameters["CRS"] = layers[0].BoundingBoxes[0].Srs;
            }
            else
            {
                requestParameters["BBOX"] = layers[0].LatLonBoundingBox.BBoxQueryString();
                requestParameters["CRS"] = SuitableCRS(layers[0]);
            }
            
            mapQueryUriBuilder.Query = AssembleToQueryString(requestParameters);

            // The cache key is the request address with an empty STYLES parameter appended.
            // PreviewMapImageDone builds its key the same way, so the two must change together.
            string mapQueryString = mapQueryUriBuilder.Uri.ToString() + "&STYLES=";
            if (_retrievalCacheManager.Contains(mapQueryString))
            {
                // A cache hit raises PreviewMapReady synchronously from this call.
                FilePresent(_retrievalCacheManager.GetFile(mapQueryString));
                return;
            }
            // If a preview download is already running, or there is no owner control to host a
            // retriever, the request is dropped without an event. The cache check above works even
            // without an owner.
            if (_mapRetriever != null || owner==null)
                return;

            _mapRetriever = new MapRetriever(owner);
            // The requested format is kept on the retriever so the Done handler can compare it
            // with the content type the server actually sent.
            _mapRetriever.Format = requestParameters["FORMAT"].ToString();
            _mapRetriever.RequestUri=mapQueryUriBuilder.Uri;
            // The first layer travels as Tag so the Done handler can name it in error messages.
            _mapRetriever.Tag= layers[0];
            _mapRetriever.Destination = _retrievalCacheManager.Location;
            _mapRetriever.TimeoutInterval = new TimeSpan(0, 0, 1, 1, 0);
            _mapRetriever.ProgressInterval = new TimeSpan(0, 0, 0, 0, 400);
            _mapRetriever.Done -= PreviewMapImageDone;
            _mapRetriever.Done += PreviewMapImageDone;
            _mapRetriever.Start();
        }

        /// <summary>
        /// Runs when the preview retriever finishes. The using block disposes the retriever, and
        /// the field is cleared at the end so another preview can be requested.
        /// </summary>
        private void PreviewMapImageDone(object sender, RetrieverDoneArgs e)
        {
            using (MapRetriever pmr = sender as MapRetriever)
            {
                // If Tag is not a WMSLayerInfo, the handler reports an error and returns at once.
                WMSLayerInfo layer = pmr.Tag as WMSLayerInfo;
                if (layer == null)
                {
                    PreviewMapDownloadError("Unexpected download return.");
                    return;
                }
                if (e.Reason == RetrieverDoneArgs.CompletionReason.Error)
                {
                    PreviewMapDownloadError("Unable to download the map from the preview server '"
                        + layer.Title + "':" + e.Message);
                }
                else if (e.Reason == RetrieverDoneArgs.CompletionReason.TimedOut)
                {
                    PreviewMapDownloadError("The request for a downloading the preview map image from the server "
                        + layer.Title + " timed out.");
                }
                else
                {
                    // These content types mean the server sent an error document instead of an
                    // image, so its text goes into the message and the file is removed. Completion
                    // reasons other than Error, TimedOut and Success raise no event at all.
                    if (e.ContentType.Equals("text/html")
                        || e.ContentType.Equals("application/vnd.ogc.se_inimage")
                        || e.ContentType.Equals("text/xml"))
                    {
                        PreviewMapDownloadError("The preview server's response was unsuitable:"
                            + Environment.NewLine + pmr.RequestUri.ToString()
                            + Environment.NewLine + "Server response:" + Environment.NewLine + File.ReadAllText(e.DestinationFile));
                        File.Delete(e.DestinationFile);
                    }
                    else if (e.Reason == RetrieverDoneArgs.CompletionReason.Success)
                    {
                        if (!e.ContentType.Equals(pmr.Format))
                        {
                            if (ValidateFormat(e.ContentType))
                                pmr.Format = e.ContentType;
                            else
                            {
                                _mapRetriever = null;
                                return;
                            }
                        }
                        //The file has been downloaded OK, and can be displayed.
                        string queryString = pmr.RequestUri.ToString() + "&STYLES=";
                        _retrievalCacheManager.AddDownload(queryString, e.DestinationFile, true);
                        FilePresent(e.DestinationFile);
                    }
                }
                
                _mapRetriever = null;
            }
        }

        /// <summary>
        /// Image.FromFile keeps the file open until the image is disposed, so the cached file stays
        /// locked while a subscriber holds the image. Nothing here disposes the image.
        /// </summary>
        private void FilePresent(string p)
        {
            Image fileImage = Image.FromFile(p);
            PreviewMapDownloaded(fileImage);
        }

        /// <summary>
        /// Occurs when the preview image has been successfully downloaded.
        /// </summary>
        public event PreviewMapReadyDelegate PreviewMapReady;

        private void PreviewMapDownloaded(Image p)
        {
            if(PreviewMapReady!=null)
                PreviewMapReady(p);
        }

        /// <summary>
        /// As with capabilities errors, an empty message raises no event.
        /// </summary>
        private void PreviewMapDownloadError(string p)
        {
            _previewMapDownloadError = p;
            if (_previewMapDownloadError.Length > 0)
                RaisePreviewMapErrorOccurredEvent(_previewMapDownloadError);
        }

        /// <summary>
        /// Occurs when a download error has occurred while downloading a preview image file.
        /// </summary>
        public event PreviewMapErrorDelegate PreviewMapErrorOccurred;

        private void RaisePreviewMapErrorOccurredEvent(string p)
        {
            if(PreviewMapErrorOccurred!=null)
                PreviewMapErrorOccurred(p);
        }

        /// <summary>
        /// Walks the server's GetMap formats in the server's order and takes the first that
        /// ValidateFormat accepts. For example, a list of image/tiff, image/jpeg, image/png yields
        /// image/jpeg. A missing, empty or wholly unsupported list falls back to image/png.
        /// </summary>
        private static string SuitableFormat(WMSCapabilities capabilities)
        {
            List<string> formats = capabilities.GetMapRequestFormats;
            if (formats != null && formats.Count > 0)
            {
                foreach (string frmt in formats)
                {
                    if (ValidateFormat(frmt))
                    {
                        return frmt;
                    }
                }
            }
            return "image/png";
        }

        /// <summary>
        /// Compares exactly and case-sensitively with four image types. A format with extra
        /// parameters after the type, or with upper-case letters, fails.
        /// </summary>
        public static bool ValidateFormat(string format)
        {
            string[] acceptableFormats = new []{"image/png","image/gif","image/jpeg","image/bmp"};
            foreach (string supported in acceptableFormats)
            {
                if (supported.Equals(format))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the first of the layer's reference systems whose text contains EPSG anywhere,
        /// matched case-sensitively, or EPSG:4326 when none does.
        /// </summary>
        private static string SuitableCRS(WMSLayerInfo layer)
        {
            foreach (string srs in layer.Srs)
            {
                if (srs.Contains("EPSG"))
                {
                    return srs;
                }

            }
            return "EPSG:4326";
        }

        /// <summary>
        /// Writes each pair as key=value followed by an ampersand, which leaves a trailing
        /// ampersand and applies no URL encoding. Pairs follow the Hashtable's enumeration order,
        /// not the order they were added. Each value is read with as string, so a value that is not
        /// a string is written as empty.
        /// </summary>
        private static string AssembleToQueryString(Hashtable parameterHash)
        {
            System.Text.StringBuilder reqBuiidUsableder = new System.Text.StringBuilder();
            IDictionaryEnumerator dictionaryEnumerator = parameterHash.GetEnumerator();
            while(dictionaryEnumerator.MoveNext())
            {
                reqBuiidUsableder.Append(dictionaryEnumerator.Key as string);
                reqBuiidUsableder.Append('=');
                reqBuiidUsableder.Append(dictionaryEnumerator.Value as string);
                reqBuiidUsableder.Append('&');
            }
            return reqBuiidUsableder.ToString();
        }

        /// <summary>
        /// Builds a GetMap address for the given layers without downloading or caching. Through out
        /// parameters it returns the numeric EPSG code and the bounding box text that the address
        /// uses. It throws when no layers are given.
        /// </summary>
        public static string DefaultMapQueryUri(WMSCapabilities capabilities, List<WMSLayerInfo> layers, out int SRID, out string staticBounds)
        {
            if (layers.Count == 0)
                throw new SpatialVUException("No layers selected for preview.");
            UriBuilder mapQueryUriBuilder = new UriBuilder(new Uri(capabilities.GetMapRequestUri));
            // Starts from the SuitableCRS choice, which is replaced by the first bounding box's
            // own reference system when the layer declares one, so the CRS sent matches the BBOX
            // sent.
            string aSRS = SuitableCRS(layers[0]);
            if (layers[0].BoundingBoxes.GetLength(0) > 0)
            {
                staticBounds = layers[0].BoundingBoxes[0].BBoxQueryString();
                aSRS = layers[0].BoundingBoxes[0].Srs;
            }
            else
                staticBounds = layers[0].LatLonBoundingBox.BBoxQueryString();
            // Parses a code written as EPSG:number. EPSG:27700 sets SRID to 27700, while another
            // authority such as CRS:84, or a non-numeric code, leaves the 4326 default.
            string[] CRSPartSplit = aSRS.Split(new[] { ':' });
            //Defaults to WGS84
            SRID = 4326;
            int anSRID;
            if (CRSPartSplit[0].CompareTo("EPSG") == 0 && int.TryParse(CRSPartSplit[1], out anSRID))
                SRID = anSRID;

            Hashtable requestParameters = new Hashtable();
            requestParameters["SERVICE"] = "WMS";
            requestParameters["VERSION"] = "1.3.0";
            requestParameters["EXCEPTIONS"] = "text/html";
            requestParameters["REQUEST"] = "GetMap";
            requestParameters["WIDTH"] = "WIDTH";
            requestParameters["HEIGHT"] = "HEIGHT";
            requestParameters["TRANSPARENT"] = layers[0].Transparent;
            requestParameters["FORMAT"] = SuitableFormat(capabilities); 
            requestParameters["CRS"] = aSRS;
            requestParameters["BBOX"] = staticBounds;
            string includedLayers = string.Empty;
            foreach (WMSLayerInfo layerData in layers)
            {
                if (includedLayers.Length > 0)
                    includedLayers = includedLayers + ",";
                includedLayers = includedLayers + layerData.Name;
            }
            requestParameters["LAYERS"] = includedLayers;
            mapQueryUriBuilder.Query = AssembleToQueryString(requestParameters);
            // Unlike GetPreviewMap, no STYLES parameter is appended here.
            return mapQueryUriBuilder.Uri.ToString();
        }
    }
}
