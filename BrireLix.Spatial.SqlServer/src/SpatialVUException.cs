using System;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Raised when an internal error occurs in the Spatial VU library
    /// </summary>
    [Serializable]
    public class SpatialVUException
        : Exception
    {
        /// <summary>
        /// Create a new
        /// </summary>
        /// <param name="msg">Informative message</param>
        /// <param name="inner">Inner exception</param>
        public SpatialVUException(string msg, Exception inner)
            : base(msg, inner)
        {
        }

        /// <summary>
        /// Use this overload when there is no underlying exception to wrap, such as when parsing
        /// text fails.
        /// </summary>
        public SpatialVUException(string msg)
            : base(msg)
        { 
        }
    }
}
