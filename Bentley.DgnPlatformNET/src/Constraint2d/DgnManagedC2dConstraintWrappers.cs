/*
 * Wraps two native 2D-constraint objects, a curve entity identifier and constraint data, in
 * disposable managed classes that each hold one raw pointer. Each constructor reserves a
 * fixed-size block with Module1.@new, initializes it through a Module1 routine and stores the
 * resulting pointer. Properties forward every read and write through that pointer to Module1
 * functions, then call GC.KeepAlive. CreateFromNative builds a fresh wrapper and passes its native
 * object, together with the caller's pointer, to a Module1 routine. Native exposes the held
 * pointer for interop, and Dispose(true) followed by SuppressFinalize is the explicit teardown
 * path.
 */
using System;
using System.Runtime.InteropServices;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET.Constraint2d
{

public partial class  CurveEntityIdentifier: System.IDisposable
{
    /// <summary>
    /// Pointer to the native identifier that this wrapper owns; every property below dereferences
    /// it through Module1 calls.
    /// </summary>
    private unsafe Bentley.DgnPlatform.Constraint2d.CurveEntityIdentifier* m_curveId;

    public unsafe CurveEntityIdentifier()
    {
        Bentley.DgnPlatform.Constraint2d.CurveEntityIdentifier*  tempVal0;
        Bentley.DgnPlatform.Constraint2d.CurveEntityIdentifier*  tempVal1;
        // The block size passed to @new is passed again to delete if initialization throws, so the
        // two values must stay equal.
        tempVal0 = (Bentley.DgnPlatform.Constraint2d.CurveEntityIdentifier*)Module1.@new (56ul);
        {
            bool ctorFailed = false;
            try
            {
                if (null != tempVal0)
                    tempVal1 = Module1.cxe (tempVal0);
                else
                    tempVal1 = default (Bentley.DgnPlatform.Constraint2d.CurveEntityIdentifier*);
                // The flag becomes true only after the native initializer returns, so the finally
                // block frees the raw block only when that call threw.
                ctorFailed = true;
            }

            finally 
            {
                if (!ctorFailed)
                {
                    Module1.delete ((void*)tempVal0, 56ul);
                }
            }

        }

        // If @new returned null, the else branch leaves the field null, and later property calls
        // pass that null pointer on to Module1.
        this.m_curveId = tempVal1;
        // Keeps this wrapper reachable until the constructor has finished storing the pointer, so
        // it cannot be finalized mid-construction.
        GC.KeepAlive (this);
    }

    public unsafe bool IsValid
    {
        [return:MarshalAs (UnmanagedType.U1)]
        get
        {
            Bentley.DgnPlatform.Constraint2d.CurveEntityIdentifier* bvar0 = m_curveId;
            System.SByte tempVal6;
            // A null pointer short-circuits to false without calling cxf; otherwise cxf's result
            // decides, and it is carried as SByte 1 or 0 before becoming the bool.
            if (bvar0 != null && Module1.cxf (bvar0))
                tempVal6 = (System.SByte)1;
            else
                tempVal6 = (System.SByte)0;
            GC.KeepAlive (this);
            return tempVal6 != 0;

        }
    }

    public unsafe Bentley.GeometryNET.CurvePrimitive EdgeId
    {
        set
        {
            IntPtr tempVal7;
            Bentley.ICurvePrimitive* tempVal8;
            // Passing false leaves the second option of DereferenceToNative unset; the returned
            // IntPtr is then reinterpreted as a native curve primitive pointer.
            tempVal7 = Bentley.GeometryNET.CurvePrimitive.DereferenceToNative (value, false);
            tempVal8 = (Bentley.ICurvePrimitive*)tempVal7.ToPointer ();
            {
                Bentley.ICurvePrimitive* bvar1 = tempVal8;
                // When the primitive has no native pointer, the setter stores nothing and the
                // identifier keeps its previous edge.
                if (bvar1 != null)
                {
                    Module1.cxg (m_curveId, Module1.cvi (bvar1));
                }

            }
            GC.KeepAlive (this);
        }

        get
        {
            IntPtr tempVal11;
            tempVal11 = new IntPtr (0);
            Bentley.GeometryNET.CurvePrimitive tempVal12;
            tempVal12 = Bentley.GeometryNET.CurvePrimitive.CreateFromNative (tempVal11);
            return tempVal12;
        }
    }

    public unsafe UInt64 SubEdgeIndex
    {
        // Each accessor reads or writes through m_curveId, then keeps the wrapper alive so
        // finalization cannot release the native object during the call.
        get { System.UInt64 tempVal13; tempVal13 = Module1.cxi (m_curveId); GC.KeepAlive (this); return tempVal13; }
        set { Module1.cxh (m_curveId, value); GC.KeepAlive (this); }
    }

    public unsafe VertexType VertexType
    {
        // The managed and native VertexType enums are converted by plain casts, so their numeric
        // values must match one for one.
        get { Bentley.DgnPlatform.Constraint2d.VertexType tempVal14; tempVal14 = Module1.cxl (m_curveId); GC.KeepAlive (this); return (VertexType) tempVal14; }
        set { Module1.cxj (m_curveId, (Bentley.DgnPlatform.Constraint2d.VertexType) value); GC.KeepAlive (this); }
    }

    public unsafe UInt64 PointIndex
    {
        get { System.UInt64 tempVal15; tempVal15 = Module1.cxn (m_curveId); GC.KeepAlive (this); return tempVal15; }
        set { Module1.cxm (m_curveId, value); GC.KeepAlive (this); }
    }

public static unsafe CurveEntityIdentifier CreateFromNative (System.IntPtr nativeBits)
    {
    CurveEntityIdentifier  tempVal16;
    // The parameterless constructor first allocates and initializes a native identifier; bnb then
    // receives that object together with the caller's pointer.
    tempVal16 = new Bentley.DgnPlatformNET.Constraint2d.CurveEntityIdentifier ();
    Bentley.DgnPlatform.Constraint2d.CurveEntityIdentifier*  tempVal17;
    tempVal17 = (Bentley.DgnPlatform.Constraint2d.CurveEntityIdentifier*)nativeBits.ToPointer ();
    Module1.bnb (tempVal16.m_curveId, tempVal17);
    return tempVal16;
    }
 /// Exposed for Interop Access
public unsafe Bentley.DgnPlatform.Constraint2d.CurveEntityIdentifier* Native
    {
    get {return m_curveId;}
    }

[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)] System.Boolean disposing)
    {
    // Explicit disposal takes the enp path, and the finalization path takes enq.
    if (disposing)
        enp ();
    else
        {
        enq ();
        }

    }

public void Dispose()
    {
    Dispose (true);
    // After explicit disposal the runtime no longer queues this object for finalization, so the
    // false branch is not run again later.
    GC.SuppressFinalize(this);
    }

}


public partial class  Constraint2dData: System.IDisposable
{
    /// <summary>
    /// Pointer to the native constraint data that this wrapper owns; all properties forward through
    /// it.
    /// </summary>
    private unsafe Bentley.DgnPlatform.Constraint2d.Constraint2dData* m_constraintData;

    /// <summary>
    /// Reading c2.m_constraintData throws a NullReferenceException when c2 is null, before any
    /// native call is made.
    /// </summary>
    public unsafe Constraint2dData(Constraint2dData c2)
    {
        Bentley.DgnPlatform.Constraint2d.Constraint2dData*  tempVal18;
        Bentley.DgnPlatform.Constraint2d.Constraint2dData*  tempVal19;
        tempVal18 = (Bentley.DgnPlatform.Constraint2d.Constraint2dData*)Module1.@new (48ul);
        {
            bool ctorFailed = false;
            try
            {
                if (null != tempVal18)
                    tempVal19 = Module1.cwt (tempVal18, c2.m_constraintData);
                else
                    tempVal19 = default (Bentley.DgnPlatform.Constraint2d.Constraint2dData*);
                ctorFailed = true;
            }

            finally 
            {
                if (!ctorFailed)
                {
                    Module1.delete ((void*)tempVal18, 48ul);
                }
            }

        }

        this.m_constraintData = tempVal19;
        GC.KeepAlive (this);
    }

/// <summary>
/// The managed Constraint2dType is cast to the native enum, so both enums need identical numeric
/// values.
/// </summary>
public unsafe Constraint2dData(Constraint2dType constraintType)
    {
    Bentley.DgnPlatform.Constraint2d.Constraint2dData*  tempVal20;
    Bentley.DgnPlatform.Constraint2d.Constraint2dData*  tempVal21;
    tempVal20 = (Bentley.DgnPlatform.Constraint2d.Constraint2dData*)Module1.@new (48ul);
    {
        bool ctorFailed = false;
        try
        {
            if (null != tempVal20)
                tempVal21 = Module1.cwt (tempVal20, (Bentley.DgnPlatform.Constraint2d.Constraint2dType) constraintType);
            else
                tempVal21 = default (Bentley.DgnPlatform.Constraint2d.Constraint2dData*);
            ctorFailed = true;
        }

        finally 
        {
            if (!ctorFailed)
            {
                Module1.delete ((void*)tempVal20, 48ul);
            }
        }

    }

    this.m_constraintData = tempVal21;
    GC.KeepAlive (this);
    }

public unsafe Constraint2dData()
    {
    Bentley.DgnPlatform.Constraint2d.Constraint2dData*  tempVal22;
    Bentley.DgnPlatform.Constraint2d.Constraint2dData*  tempVal23;
    tempVal22 = (Bentley.DgnPlatform.Constraint2d.Constraint2dData*)Module1.@new (48ul);
    {
        bool ctorFailed = false;
        try
        {
            if (null != tempVal22)
                tempVal23 = Module1.cwt (tempVal22);
            else
                tempVal23 = default (Bentley.DgnPlatform.Constraint2d.Constraint2dData*);
            ctorFailed = true;
        }

        finally 
        {
            if (!ctorFailed)
            {
                Module1.delete ((void*)tempVal22, 48ul);
            }
        }

    }

    this.m_constraintData = tempVal23;
    GC.KeepAlive (this);
    }

    public unsafe Constraint2dType ConstraintType
    {
        // Each accessor casts between the managed and native enum or bool, calls the matching
        // Module1 getter or setter on m_constraintData, and then keeps the wrapper alive.
        get { Bentley.DgnPlatform.Constraint2d.Constraint2dType tempVal24; tempVal24 = Module1.cww (m_constraintData); GC.KeepAlive (this); return (Constraint2dType) tempVal24; }
        set { Module1.cwv (m_constraintData, (Bentley.DgnPlatform.Constraint2d.Constraint2dType) value); GC.KeepAlive (this); }
    }

    public unsafe Constraint2dStatus ConstraintStatus
    {
        get { Bentley.DgnPlatform.Constraint2d.Constraint2dStatus tempVal25; tempVal25 = Module1.cwy (m_constraintData); GC.KeepAlive (this); return (Constraint2dStatus) tempVal25; }
        set { Module1.cwx (m_constraintData, (Bentley.DgnPlatform.Constraint2d.Constraint2dStatus) value); GC.KeepAlive (this); }
    }

    public unsafe bool Filtered
    {
        [return:MarshalAs (UnmanagedType.U1)]
        get { System.Boolean tempVal26; tempVal26 = Module1.cxa (m_constraintData); GC.KeepAlive (this); return tempVal26; }
        [param:MarshalAs (UnmanagedType.U1)]
        set { Module1.cwz (m_constraintData, value); GC.KeepAlive (this); }
    }

    public unsafe Bentley.DgnPlatform.Constraint2d.Constraint2dData* Native
    {
        get {return m_constraintData;}
        // The setter does not replace the held pointer; it hands the current object and the new
        // value to cwu, so the wrapper keeps owning the same allocation.
        protected set {Module1.cwu (m_constraintData, value); GC.KeepAlive (this);}
    }

public static unsafe Constraint2dData CreateFromNative (Bentley.DgnPlatform.Constraint2d.Constraint2dData* nativeData)
    {
    Constraint2dData  tempVal27;
    // The default constructor normally leaves m_constraintData set, and cwu then applies
    // nativeData to that existing object.
    tempVal27 = new Bentley.DgnPlatformNET.Constraint2d.Constraint2dData ();
    if (null != tempVal27)
    {
        Bentley.DgnPlatform.Constraint2d.Constraint2dData*  existing = tempVal27.m_constraintData;
        // This branch runs only when the default constructor stored a null pointer. A second block
        // is then built from nativeData through cwt and stored on the new wrapper.
        if (null == existing)
        {
            Bentley.DgnPlatform.Constraint2d.Constraint2dData*  allocated;
            Bentley.DgnPlatform.Constraint2d.Constraint2dData*  copied;
            allocated = (Bentley.DgnPlatform.Constraint2d.Constraint2dData*)Module1.@new (48ul);
            bool ctorFailed = false;
            try
            {
                if (null != allocated)
                    copied = Module1.cwt (allocated, nativeData);
                else
                    copied = default (Bentley.DgnPlatform.Constraint2d.Constraint2dData*);
                ctorFailed = true;
            }

            finally 
            {
                if (!ctorFailed)
                {
                    Module1.delete ((void*)allocated, 48ul);
                }
            }

            tempVal27.m_constraintData = copied;
        }
        else
        {
            Module1.cwu (existing, nativeData);
        }
    }

    return tempVal27;
    }

[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)] System.Boolean disposing)
    {
    // Explicit disposal takes the enr path, and the finalization path takes ens.
    if (disposing)
        enr ();
    else
        {
        ens ();
        }

    }

public void Dispose()
    {
    // Runs the explicit-disposal branch, then stops the finalizer so the native object is not torn
    // down a second time.
    Dispose (true);
    GC.SuppressFinalize(this);
    }

}

}
