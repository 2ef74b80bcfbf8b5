using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Bentley.DgnPlatformNET;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET.Constraint2d
{
public unsafe partial class Dimension2dData : Constraint2dData
    {
    /// <summary>
    /// Pointer to the native dimension data owned by this wrapper. It is allocated in every
    /// constructor and released only by Dispose, and must never be shared between two wrappers.
    /// </summary>
    private Bentley.DgnPlatform.Constraint2d.Dimension2dData* m_dimensionData;

    /// <summary>
    /// Copy constructor.  Initializes this instance with the contents of d2
    /// </summary>
    /// <param name="d2"></param>
    public Dimension2dData (Dimension2dData d2) : base (d2)
        {
        // Stays false until the native copy succeeds, so a throw in the native calls lets the
        // finally block release what the base constructor acquired.
        bool constructed = false;
        try
            {
            m_dimensionData = Dimension2dData_New();
            // Copies from the source's native data, so the two wrappers never share one pointer
            // and disposing one leaves the other usable.
            Dimension2dData_CopyFrom (m_dimensionData, d2.m_dimensionData);
            // Keeps this wrapper reachable until the native calls return, so a finalizer cannot
            // free the base data while they run.
            GC.KeepAlive (this);
            constructed = true;
            }
        finally
            {
            // Only on a failed construction; a completed constructor leaves cleanup to the
            // caller's own Dispose.
            if (!constructed)
                base.Dispose (true);
            }
        }
    
    
    /// <summary>
    /// Constructor.  Initializes the constraint type information.
    /// </summary>
    /// <param name="constraintType"></param>
    public Dimension2dData (Constraint2dType constraintType) : base (constraintType)
        {
        bool constructed = false;
        try
            {
            // The constraint type is passed on so the native data starts with the same type the
            // base was built with.
            m_dimensionData = Dimension2dData_New(constraintType);
            GC.KeepAlive (this);
            constructed = true;
            }
        finally
            {
            if (!constructed)
                base.Dispose (true);
            }
        }
        
        
    /// <summary>
    /// Default constructor.
    /// </summary>
    public Dimension2dData () : base ()
        {
        bool constructed = false;
        try
            {
            m_dimensionData = Dimension2dData_New();
            GC.KeepAlive (this);
            constructed = true;
            }
        finally
            {
            if (!constructed)
                base.Dispose (true);
            }
        }


    /// <summary>
    /// Gets or sets the actual numeric value of the dimension of the dimension.
    /// </summary>
    public double DimensionValue
        { 
        get 
            {
            // Every accessor follows the same pattern: call native, then KeepAlive, then return,
            // so the object outlives the native call.
            double __unmanagedReturn = Dimension2dData_GetDimensionValue(m_dimensionData);
            
            GC.KeepAlive (this);
            
            return __unmanagedReturn;
            }
        set 
            {
            Dimension2dData_SetDimensionValue(m_dimensionData, value);
            GC.KeepAlive (this);
            }
        }
        
        
    /// <summary>
    /// Gets the the variable using in the specified distance or angle of 
    /// the constrained dimension.
    /// </summary>
    public string VariableName 
        { 
        get 
            {
            // The returned pointer is converted to a managed UTF-16 string right away and is never
            // held past this call.
            string __unmanagedReturn = Marshal.PtrToStringUni (Dimension2dData_GetVariableName(m_dimensionData));
            
            GC.KeepAlive (this);
            
            return __unmanagedReturn;
            }
        }


    /// <summary>
    /// Gets or sets the vector of the angle.
    /// @see SectorAngle
    /// </summary>
    public SectorAngleType SectorAngle 
        { 
        get 
            {
            // The native side stores this enum as a byte, so values are cast to and from byte and
            // must stay in the byte range.
            SectorAngleType __unmanagedReturn = (SectorAngleType)Dimension2dData_GetSectorAngle(m_dimensionData);
            
            GC.KeepAlive (this);
            
            return __unmanagedReturn;
            }
        set 
            {
            // Values of the enum above 255 would be truncated by this cast.
            Dimension2dData_SetSectorAngle(m_dimensionData, (byte)value);
            GC.KeepAlive (this);
            }
        }
        

    /// <summary>
    /// Gets or sets the height of the constrained dimension's text.
    /// </summary>
    public double DimensionHeight 
        { 
        get 
            {
            double __unmanagedReturn = Dimension2dData_GetDimensionHeight(m_dimensionData);
            
            GC.KeepAlive (this);
            
            return __unmanagedReturn;
            }
        set 
            {
            Dimension2dData_SetDimensionHeight(m_dimensionData, value);
            GC.KeepAlive (this);
            }
        }



    /// <summary>
    /// Gets or sets the fractional increment of a fractional dimension.  For example,
    /// the "8" in a dimension of "19/8
    /// </summary>
    public double DimensionFraction 
        { 
        get 
            {
            double __unmanagedReturn = Dimension2dData_GetDimensionFraction(m_dimensionData);
            
            GC.KeepAlive (this);
            
            return __unmanagedReturn;
            }
        set 
            {
            Dimension2dData_SetDimensionFraction(m_dimensionData, value);
            GC.KeepAlive (this);
            }
        }


    /// <summary>
    /// Gets or sets the index of the angle sector.
    /// </summary>
    public uint AngleSectorIndex 
        { 
        get 
            {
            uint __unmanagedReturn = Dimension2dData_GetAngleSectorIndex(m_dimensionData);
            
            GC.KeepAlive (this);
            
            return __unmanagedReturn;
            }
        set 
            {
            Dimension2dData_SetAngleSectorIndex(m_dimensionData, value);
            GC.KeepAlive (this);
            }
        }


    /// <summary>
    /// Gets or sets the half-space in which the second constraining element lies when projected 
    /// onto the line perpendicular to the first constraining element.
    /// </summary>
    public DimensionHalfSpace HalfSpace1 
        { 
        get 
            {
            // Stored as a byte on the native side, like the other enum properties here.
            DimensionHalfSpace __unmanagedReturn = (DimensionHalfSpace)Dimension2dData_GetHalfSpace1(m_dimensionData);
            
            GC.KeepAlive (this);
            
            return __unmanagedReturn;
            }
        set 
            {
            Dimension2dData_SetHalfSpace1(m_dimensionData, (byte)value);
            GC.KeepAlive (this);
            }
            
            
        }
        
        
    /// <summary>
    /// Gets or sets the half-space in which the first constraining element lies when projected 
    /// onto the line perpendicular to the second constraining element.
    /// </summary>
    public DimensionHalfSpace HalfSpace2 
        { 
        get 
            {
            DimensionHalfSpace __unmanagedReturn = (DimensionHalfSpace)Dimension2dData_GetHalfSpace2(m_dimensionData);
            
            GC.KeepAlive (this);
            
            return __unmanagedReturn;
            }
        set 
            {
            Dimension2dData_SetHalfSpace2(m_dimensionData, (byte)value);
            GC.KeepAlive (this);
            }
            
        }
        
        
    /// <summary>
    /// Gets or sets the alignment of text label.
    /// </summary>
    public DimensionAlignmentType AlignmentType 
        { 
        get 
            {
            DimensionAlignmentType __unmanagedReturn = (DimensionAlignmentType)Dimension2dData_GetAlignmentType(m_dimensionData);
            
            GC.KeepAlive (this);
            
            return __unmanagedReturn;
            }
        set 
            {
            Dimension2dData_SetAlignmentType(m_dimensionData, (byte)value);
            GC.KeepAlive (this);
            }
        }
        

    /// <summary>
    /// Tests equality of a Constraint2dData with another Constraint2Data of same type.
    /// </summary>
    public bool op_Equality (Dimension2dData rhs)
        {
        // If either side has no native data, the result is always false, even when both are empty.
        if (m_dimensionData != null && rhs.m_dimensionData != null)
            {
            // Syncs each side's base constraint fields into its dimension data first, so the
            // native comparison covers the shared fields too.
            Dimension2dData_UpdateBase (m_dimensionData, Native);
            Dimension2dData_UpdateBase (rhs.m_dimensionData, rhs.Native);
            
            bool __unmanagedReturn = (bool)(Dimension2dData_op_Equality_Dimension2dData(m_dimensionData, rhs.m_dimensionData) != 0);

            GC.KeepAlive (this);
            
            return __unmanagedReturn;
            }
        
        GC.KeepAlive (this);
        
        return false;
        }
        
        
    /// <summary>
    /// Gets or sets the X offset of the text, relative to the text justification.
    /// </summary>
    public double DimensionXOffset 
        { 
        get 
            {
            double __unmanagedReturn = Dimension2dData_GetDimensionXOffset(m_dimensionData);
            
            GC.KeepAlive (this);
            
            return __unmanagedReturn;
            }
        set 
            {
            Dimension2dData_SetDimensionXOffset(m_dimensionData, value);
            GC.KeepAlive (this);
            }
        }



    /// <summary>
    /// Syncs the base fields into the dimension data before handing the pointer out. The pointer
    /// stays owned by this wrapper and is invalid after Dispose.
    /// </summary>
    public Bentley.DgnPlatform.Constraint2d.Dimension2dData * Native2 
        { 
        get 
            {
            Dimension2dData_UpdateBase (m_dimensionData, Native);
            GC.KeepAlive (this);
            return m_dimensionData;
            }
        }


    public static Dimension2dData CreateFromNative (Bentley.DgnPlatform.Constraint2d.Dimension2dData * nativeData)
        {
        // The default constructor already allocates native data, so in practice the else branch
        // updates that allocation in place.
        Dimension2dData cData = new Dimension2dData();
        // Points the base at the caller's native data. The dimension fields are still copied, so
        // later changes through the caller's pointer do not reach m_dimensionData.
        cData.Native = (Bentley.DgnPlatform.Constraint2d.Constraint2dData *)nativeData;
        if (cData.m_dimensionData == null)
            {
            cData.m_dimensionData = Dimension2dData_New();
            Dimension2dData_CopyFrom (cData.m_dimensionData, nativeData);
            }
        else
            Dimension2dData_UpdateFrom (cData.m_dimensionData, nativeData);

        return cData;
        }
        

    /// <summary>
    /// Allows a corrupted-state exception from native cleanup to be caught here, so the finally
    /// block still runs.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose(bool disposing)
        {
        // true comes from an explicit Dispose and false from the finalizer. The two paths call
        // different native release functions.
        if (disposing)
            {
            try
                {
                Dimension2dData_Dispose(m_dimensionData);
                }
            finally
                {
                // Runs in finally so the base data is released even if the native release of the
                // dimension data throws.
                base.Dispose (true);
                }
            }
        else
            {
            try
                {
                Dimension2dData_Finalize(m_dimensionData);
                }
            finally
                {
                base.Dispose (false);
                }
            }
        }


    }


}
