/*
 * Defines an Exception subclass that is built only from a message string.
 */
using System;

namespace BrireLix.Instruments
{
    public class InstrumentException: Exception
    {
        public InstrumentException(string msg)
            : base(msg)
        {
        }
    }
}
