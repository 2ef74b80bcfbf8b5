using System;

namespace BrireLix.Spatial.U3D
{
    [Flags]
    public enum ProfileType : uint
    {
        /// <summary>
        /// Base is zero and means no optional features; the other values are combined bit flags.
        /// </summary>
        Base = 0x00, // Normal core profile NO optionals
        Extensible = 0x02, // All new object types allowed
        NoCompression = 0x04, // No models or new types are compressed
        DefinedUnits = 0x08, // Normalized data
    }
}
