/*
 * Bit flags describing a metadata value, combined with bitwise OR; with no bits set the value
 * reads as String.
 */
using System;

namespace BrireLix.Spatial.U3D
{
    [Flags]
    public enum MetadataValueType : uint
    {
        /// <summary>
        /// Because String is zero, HasFlag(String) is always true, so test for it by checking that
        /// the Binary bit is clear.
        /// </summary>
        String = 0x00000000,
        Binary = 0x00000001,
        Hidden = 0x00000002,
        UseOnDblClick = 0x00000010,
        RightClickValue = 0x00000020,
        RightClickKey = 0x00000040,
        Action = 0x00000100,
        File = 0x00000200,
        MimeData = 0x00000400
    }
}
