using System;

namespace BrireLix.Spatial.LayerLoaders
{
    /// <summary>How a WMSRetriever download ended, with what it wrote.</summary>
    public partial class RetrieverDoneArgs : EventArgs
    {
        public enum CompletionReason
        {
            /// <summary>The server answered and its reply was written to DestinationFile.</summary>
            Success,
            /// <summary>The name WmsTileLoader gives the same completion.</summary>
            Done = Success,
            TimedOut,
            Error,
            /// <summary>The download was cancelled; the handlers ignore it.</summary>
            IgnoredError,
            /// <summary>The names the viewer control (044) gives Error and IgnoredError.</summary>
            Exception = Error,
            Canceled = IgnoredError,
        }

        public RetrieverDoneArgs(CompletionReason reason, string destinationFile, string contentType, string message)
        {
            Reason = reason;
            DestinationFile = destinationFile;
            ContentType = contentType ?? string.Empty;
            Message = message ?? string.Empty;
        }

        public CompletionReason Reason { get; }
        public string DestinationFile { get; }
        /// <summary>The reply's content type without parameters (e.g. "image/png").</summary>
        public string ContentType { get; }
        public string Message { get; }
    }

    /// <summary>Bytes of a WMSRetriever download so far.</summary>
    public class RetrieverProgressArgs : EventArgs
    {
        public RetrieverProgressArgs(long bytesRead) { BytesRead = bytesRead; }
        public long BytesRead { get; }
    }

    // ImageFileLoaderViewModel.cs declares the same two delegates, but it stays out of the build (see the project).
    public delegate void RetrieverProgressEventHandler(object sender, RetrieverProgressArgs ea);
    public delegate void RetrieverDoneEventHandler(object sender, RetrieverDoneArgs ea);
}
