/*
 * Exception carrying a message, optionally with an inner exception, whose Source is always set to
 * gg_routing_ee.
 */
using System;

namespace BrireLix.Spatial.RoutingDB
{
    public class LicenseException : Exception
    {
        public LicenseException(string msg) : base(msg) 
        {
            Source = "gg_routing_ee";
        }
        public LicenseException(string msg, Exception inner) : base(msg, inner)
        {
            Source = "gg_routing_ee";
        }
    }
}
