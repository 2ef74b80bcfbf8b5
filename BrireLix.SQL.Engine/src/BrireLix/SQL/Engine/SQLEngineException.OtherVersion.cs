using System;

namespace BrireLix.SQL.Engine
{
    /// <summary>
    /// Exception class for SQL Engine
    /// </summary>
    public class SQLEngineException : Exception
    {
        /// <summary>
        /// Creates a new SQLEngine Exception
        /// </summary>
        /// <param name="msg">Exception message</param>
        public SQLEngineException(string msg) : base(msg)
        {
        }

        /// <summary>
        /// Creates a new SQLEngine Exception that takes an inner exception
        /// </summary>
        /// <param name="msg">Exception message</param>
        /// <param name="inner">An inner exception</param>
        public SQLEngineException(string msg, Exception inner) : base(msg, inner)
        {
        }
    }
}
