/*
 * A managed wrapper around a pointer to native 2D-constraint solver data, with each operation
 * forwarded to MarshalConstraint2dSolverData. Every member first checks the pointer and treats
 * null as no data: Clear and RemoveUnresolvedElements do nothing, IsEmpty reports true and the
 * plane checks report false. Each call ends with GC.KeepAlive(this), so the wrapper cannot be
 * finalized while native code still uses its pointer. CreateFromNative builds a wrapper holding
 * data taken from an existing native object.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Bentley.DgnPlatform.Constraint2d;

            
namespace Bentley.DgnPlatformNET.Constraint2d
{
public unsafe partial class Constraint2dSolverData: IDisposable
{
/// <summary>
/// Native object owned by this wrapper; null means no data, and every member handles that case.
/// </summary>
private Bentley.DgnPlatform.Constraint2d.Constraint2dSolverData * m_solverData;

public Constraint2dSolverData (Constraint2dSolverData rhs) 
    {
    // Creates new native data from rhs's pointer, so rhs must not be null.
    m_solverData = MarshalConstraint2dSolverData.Type.DoCreate(rhs.m_solverData);GC.KeepAlive(this);
    }
    
public Constraint2dSolverData () 
    {
    m_solverData = MarshalConstraint2dSolverData.Type.DoCreate();GC.KeepAlive(this);
    }
    
public void Clear () 
    {
    var solverData = m_solverData; if (solverData != null) MarshalConstraint2dSolverData.DoClear(solverData);GC.KeepAlive(this);
    }
    
public Boolean IsEmpty 
{ 
get 
    {
    // A wrapper with no native pointer reports itself as empty instead of failing.
    Boolean _result = m_solverData != null ? MarshalConstraint2dSolverData.DoIsEmpty(m_solverData) : true;GC.KeepAlive(this);
    return _result;
    } 
}

public void RemoveUnresolvedElements () 
    {
    var solverData = m_solverData; if (solverData != null) MarshalConstraint2dSolverData.DoRemoveUnresolvedElements(solverData);GC.KeepAlive(this);
    }
    
public Boolean IsCurvePlaneFixed (Bentley.DgnPlatformNET.Constraint2d.CurveEntityIdentifier curveId) 
    {
    Boolean _result = m_solverData != null ? MarshalConstraint2dSolverData.DoIsCurvePlaneFixed(m_solverData, curveId.Native) : false;GC.KeepAlive(this);
    return _result;
    }
    
public Boolean IsCurvePlaneConstrained (Bentley.DgnPlatformNET.Constraint2d.CurveEntityIdentifier curveId) 
    {
    Boolean _result = m_solverData != null ? MarshalConstraint2dSolverData.DoIsCurvePlaneConstrained(m_solverData, curveId.Native) : false;GC.KeepAlive(this);
    return _result;
    }
/// <summary>
/// Returns the raw pointer with no GC.KeepAlive, so the caller must keep this wrapper alive for as
/// long as it uses the pointer.
/// </summary>
public unsafe Bentley.DgnPlatform.Constraint2d.Constraint2dSolverData * Native { get { return m_solverData; } }

public static Constraint2dSolverData CreateFromNative (Bentley.DgnPlatform.Constraint2d.Constraint2dSolverData * nativeData)
    {
    Constraint2dSolverData _result = new Constraint2dSolverData();
    // The default constructor normally creates native data, so the else branch copies nativeData
    // into it. A new native object is built from nativeData only if that creation gave null.
    if (_result != null)
        {
        Bentley.DgnPlatform.Constraint2d.Constraint2dSolverData * m_solverData = _result.m_solverData;
        if (m_solverData == null) 
            {
            _result.m_solverData = MarshalConstraint2dSolverData.Type.DoCreate(nativeData);
            } 
        else 
            { 
            MarshalConstraint2dSolverData.DoCopy(m_solverData, nativeData);
            }
        }
    return _result;
    }

[HandleProcessCorruptedStateExceptions]
protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
    // An explicit Dispose runs DisposeInternal, while the finalizer path runs FinalizeInternal
    // instead.
    if (disposing) 
        { 
        DisposeInternal(); 
        }
    else 
        { 
        FinalizeInternal(); 
        }
    }
public void Dispose()
    {
    Dispose(true);
    GC.SuppressFinalize(this);
    }
};
};
