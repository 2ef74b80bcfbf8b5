/*
 * Exception for licence failures that sets Source to SpatialXL, with or without an inner
 * exception.
 */
using System;

namespace SpatialXL
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class LicenseException : Exception
    {
        public LicenseException(string msg) : base(msg)
        {
            Source = "SpatialXL";
        }
        public LicenseException(string msg, Exception inner) : base(msg, inner)
        {
            Source = "SpatialXL";
        }
    }
}
