/*
 * Derives from WMSRetriever and passes the owning control to its constructor, adding nothing else.
 */
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.LayerLoaders
{
    public class CapabilitiesRetriever : WMSRetriever
    {
        public CapabilitiesRetriever( Control owner ) : base( owner )
        {
        }
    }
}
