// What the viewer control (044 dxSpatialScene, a scene opened from a URL) asks of a download: ResultType Binary hands the
// reply back as a stream (RetrieverDoneArgs.Stream, read from the temporary file it was written to) instead of a file.
using System.IO;

namespace BrireLix.Spatial.LayerLoaders
{
    public partial class WMSRetriever
    {
        public enum ResultTypes { File, Binary }

        public ResultTypes ResultType { get; set; }
    }

    public partial class RetrieverDoneArgs
    {
        private Stream stream;

        /// <summary>The downloaded bytes (null when nothing was written).</summary>
        public Stream Stream => stream ?? (stream = File.Exists(DestinationFile) ? new MemoryStream(File.ReadAllBytes(DestinationFile)) : null);
    }
}
