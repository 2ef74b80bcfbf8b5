/*
 * Extends MapRetriever with a WMS parameter set, copying its download URI and format into the base
 * request settings whenever the set is assigned.
 */
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.LayerLoaders
{
    /// <summary>
    /// Organises WMS (Web Map Service) requests with the aid of several delegated events.
    /// Done so that InvokeAsync can be called without blocking the method.
    /// </summary>
    public class WMSTileRetriever : MapRetriever
    {
        private WMSImageParameters imageParameters;

        /// <summary>
        /// Constructs a WMSTileRetriever.
        /// </summary>
        public WMSTileRetriever(Control owner) : base(owner) { }

        /// <summary>
        /// Gets or sets the image parameters.
        /// </summary>
        public WMSImageParameters ImageParameters
        {
            get { return imageParameters; }
            set
            {
                imageParameters = value;
                // Assigning null clears the parameters but leaves the previous RequestUri and
                // Format in place.
                if (imageParameters != null)
                {
                    RequestUri = imageParameters.DownloadUri;
                    Format = imageParameters.Format;
                }
            }
        }
    }
}
