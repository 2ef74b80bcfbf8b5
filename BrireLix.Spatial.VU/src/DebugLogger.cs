/*
 * Offers a debug message hook whose calls are compiled out unless DEBUG is defined.
 */
using System.Xml.Serialization;

internal sealed class DebugLogger
{
    [System.Diagnostics.Conditional("DEBUG")]
    public static void WriteDebug(string message)
    {
    }

}
