/*
 * Exception for RoutingDB errors, optionally wrapping the underlying cause as its inner exception.
 */
using System;

namespace BrireLix.Spatial.RoutingDB
{
    public class RoutingDBException : Exception
    {
        public RoutingDBException(string msg) : base(msg) { }
        public RoutingDBException(string msg, Exception inner) : base(msg, inner) { }
    }
}
