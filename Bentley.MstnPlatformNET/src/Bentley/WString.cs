/*
 * Declares an eight-byte opaque native string value whose buffer Module1.FreeWString releases.
 */
namespace Bentley
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [NativeCppClass, StructLayout(LayoutKind.Sequential, Size=8)]
    internal struct WString
    {
        long m_data;
        unsafe public static void ReleaseBuffer(WString* str)
        {
            Module1.FreeWString(str);
        }
    }
}
