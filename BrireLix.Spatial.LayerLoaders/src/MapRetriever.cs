/*
 * Adds a settable Format string to WMSRetriever; the owner control goes straight to the base
 * constructor.
 */
using System.Windows.Forms;

namespace BrireLix.Spatial.LayerLoaders
{
    public class MapRetriever : WMSRetriever
    {
        public MapRetriever(Control owner) : base(owner) { }

        private string format;

        public string Format
        {
            get { return format; }
            set { format = value; }
        }
    }
}
