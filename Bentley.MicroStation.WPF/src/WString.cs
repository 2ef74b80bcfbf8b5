using System.Runtime.InteropServices;

namespace Bentley
    {
    /// <summary>
    /// WString Class
    /// </summary>
    [StructLayout (LayoutKind.Sequential, Size = 8)]
    unsafe struct WString
        {
        }
    }
