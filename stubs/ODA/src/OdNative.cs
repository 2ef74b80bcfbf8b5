// Plain stand-in for the ODA (Open Design Alliance) DGN/DWG native SDK that SpatialVUDGN wraps.
// The native libraries can't be had: the types are opaque, and initialising the runtime says the format is unavailable.
using System;

public struct OdDgDatabase { }
public struct OdDgModel { }
public struct OdDgElementIterator { }
public struct OdDbDatabase { }
public struct OdDbBlockTable { }
public struct OdDbSymbolTableIterator { }
public struct OdDbBlockTableRecord { }
public struct OdDbObjectIterator { }

/// <summary>Native runtime initialisers of the DGN (qm) and DWG (xu) services.</summary>
public static class Module1
{
    public static void qm() { throw new NotSupportedException("DGN format unavailable: the ODA DGN libraries are not installed."); }

    public static void xu() { throw new NotSupportedException("DWG/DXF format unavailable: the ODA DWG libraries are not installed."); }
}
