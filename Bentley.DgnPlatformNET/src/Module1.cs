/*
 * Links managed code to native DgnPlatform objects through destroy-and-free helpers, release calls
 * forwarded to a base type, raw reads of first fields, vector element addressing and buffer growth
 * arithmetic. Many helpers cast a pointer to its base type, or read its first 8 bytes directly, so
 * they depend on each native struct starting with that base or pointer field. Native tool and
 * hit-path roots keep a GCHandle in their first 8 bytes so they can hold managed objects; each
 * slot is used as Alloc, then Set or Get, then Free. Besides this glue, the code builds a
 * consolidated markup ECClass when first needed. It also checks that presentation display items
 * are graphical by flattening grouping nodes and reading the ItemDisplayAttribute custom attribute
 * from each item's class or schema.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using Bentley.Collections;
using Bentley.EC.AbstractUI;
using Bentley.EC.Persistence;
using Bentley.EC.Presentation.Navigation;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.MarkupNET;
using Bentley.RuleDrivenPresentationECPlugin;

internal unsafe partial class Module1
{
    /// <summary>
    /// Runs the native destructor, then frees the 8-byte block only when bit 0 of flags is set, so
    /// one entry serves both in-place destruction (flags 0) and destroy-and-delete (flags 1). The
    /// pointer is returned unchanged either way, even after it has been freed, so callers must not
    /// dereference it when bit 0 was set.
    /// </summary>
    internal static void* DestructAndFreeBo(Bentley.NativeBo* c, uint flags)
    {
        DestroyNativeBo(c);
        if ((flags & 1u) != 0u)
            delete((void*)c, 8ul);
        return (void*)c;
    }

    /// <summary>
    /// Initializes the caller-owned memory in place by running the NativeAr constructor on it,
    /// which relies on NativeBufferSeven beginning with a NativeAr.
    /// </summary>
    internal static NativeBufferSeven* ConstructInPlace(NativeBufferSeven* c)
    {
        ConstructNativeAr((Bentley.NativeAr*)c);
        return c;
    }

    /// <summary>
    /// Releases through the shared NativeGb base by a plain pointer cast; the Fi, Fs and Ft
    /// variants differ only in parameter type, and each relies on its struct beginning with the Gb
    /// part so the cast addresses the same object.
    /// </summary>
    internal static void ReleaseBaseFi(Bentley.NativeFi* c)
    {
        ReleaseNativeGb((Bentley.NativeGb*)c);
    }

    internal static void ReleaseBaseFs(Bentley.NativeFs* c)
    {
        ReleaseNativeGb((Bentley.NativeGb*)c);
    }

    internal static void ReleaseBaseFt(Bentley.NativeFt* c)
    {
        ReleaseNativeGb((Bentley.NativeGb*)c);
    }

    /// <summary>
    /// Releases the iterable through its NativeBn base, again by casting the pointer rather than
    /// adjusting it.
    /// </summary>
    internal static void DestroyInstanceIterable(Bentley.DgnPlatform.DgnECInstanceIterable* c)
    {
        ReleaseNativeBn((Bentley.NativeBn*)c);
    }

    /// <summary>
    /// Same destroy-then-maybe-free pattern as DestructAndFreeBo: bit 0 of flags decides whether
    /// the 8-byte block is handed back after DestroyNativeAx runs.
    /// </summary>
    internal static void* DestructAndFreeAx(Bentley.NativeAx* c, uint flags)
    {
        DestroyNativeAx(c);
        if ((flags & 1u) != 0u)
            delete((void*)c, 8ul);
        return (void*)c;
    }

    /// <summary>
    /// Both this localization provider and the selection listener further down are released through
    /// the IECPresentationProvider base.
    /// </summary>
    internal static void ReleasePresentationProvider(Bentley.ECN.ECPresentationLocalizationProvider* c)
    {
        ReleasePresentationProviderBase((Bentley.ECN.IECPresentationProvider*)c);
    }

    /// <summary>
    /// The Gg, Gh and Gi variants all forward to ReleaseNativeGn, so a change to that release path
    /// affects all three.
    /// </summary>
    internal static void ReleaseGraphicsNodeGg(Bentley.NativeGg* c)
    {
        ReleaseNativeGn((Bentley.NativeGn*)c);
    }

    internal static void ReleaseGraphicsNodeGh(Bentley.NativeGh* c)
    {
        ReleaseNativeGn((Bentley.NativeGn*)c);
    }

    internal static void ReleaseGraphicsNodeGi(Bentley.NativeGi* c)
    {
        ReleaseNativeGn((Bentley.NativeGn*)c);
    }

    /// <summary>
    /// Zeroes the leading pointer-sized field and returns the same pointer for chaining; nothing is
    /// freed.
    /// </summary>
    internal static Bentley.DgnPlatformNET.ECPresentationNET.ECPresentationNETCmdWrapperProvider* ResetCmdWrapperProvider(Bentley.DgnPlatformNET.ECPresentationNET.ECPresentationNETCmdWrapperProvider* c)
    {
        *(long*)c = 0L;
        return c;
    }

    /// <summary>
    /// Has no body, so calling it leaves the provider untouched.
    /// </summary>
    internal static void NoOpCmdWrapperProvider(Bentley.DgnPlatformNET.ECPresentationNET.ECPresentationNETCmdWrapperProvider* c)
    {
    }

    /// <summary>
    /// Allocates 72 bytes from the ref-counted allocator and constructs the provider in that
    /// memory. The constructed flag is set only after construction returns, so if the constructor
    /// throws, the finally block returns the 72 bytes and the exception still propagates; on
    /// success the memory belongs to the returned provider. A null allocation skips construction
    /// and returns null.
    /// </summary>
    internal static Bentley.DgnPlatformNET.ECPresentationNET.DgnResourceProvider* AllocateDgnResourceProvider()
    {
        Bentley.DgnPlatformNET.ECPresentationNET.DgnResourceProvider* memory = (Bentley.DgnPlatformNET.ECPresentationNET.DgnResourceProvider*)AllocateRefCounted(72ul);
        bool constructed = false;
        Bentley.DgnPlatformNET.ECPresentationNET.DgnResourceProvider* provider;
        try
        {
            provider = memory != null ? ConstructDgnResourceProvider(memory) : null;
            constructed = true;
        }
        finally
        {
            // Runs only on the exceptional path; when memory was null, constructed is already true
            // and nothing is deallocated.
            if (!constructed)
                DeallocateRefCounted((void*)memory, 72ul);
        }
        return provider;
    }

    internal static void EmptyStaticInit()
    {
    }

    /// <summary>
    /// Empties the string's buffer, then frees the 8-byte WString object when bit 0 of flags is
    /// set; the input pointer is returned in both cases.
    /// </summary>
    internal static void* DestructAndFreeWString(Bentley.WString* c, uint flags)
    {
        ClearWString(c);
        if ((flags & 1u) != 0u)
            delete((void*)c, 8ul);
        return (void*)c;
    }

    /// <summary>
    /// Passing null to ResetStringBuffer empties the buffer in place; the WString object itself
    /// stays allocated.
    /// </summary>
    internal static void ClearWString(Bentley.WString* c)
    {
        ResetStringBuffer((Bentley.Bstdcxx.NativeStringBuffer*)c, null);
    }

    /// <summary>
    /// Copies source's contents into c through the shared buffer assignment; this and AssignWString
    /// make the same call, and both return c for chaining.
    /// </summary>
    internal static Bentley.WString* CopyWString(Bentley.WString* c, Bentley.WString* source)
    {
        AssignStringBuffer((Bentley.Bstdcxx.NativeStringBuffer*)c, (Bentley.Bstdcxx.NativeStringBuffer*)source);
        return c;
    }

    internal static Bentley.WString* AssignWString(Bentley.WString* c, Bentley.WString* source)
    {
        AssignStringBuffer((Bentley.Bstdcxx.NativeStringBuffer*)c, (Bentley.Bstdcxx.NativeStringBuffer*)source);
        return c;
    }

    /// <summary>
    /// Adds source's characters after c's existing contents and returns c, so appending a then b
    /// can be written as two chained calls.
    /// </summary>
    internal static Bentley.WString* AppendWString(Bentley.WString* c, Bentley.WString* source)
    {
        AppendStringBuffer((Bentley.Bstdcxx.NativeStringBuffer*)c, (Bentley.Bstdcxx.NativeStringBuffer*)source);
        return c;
    }

    internal static void ReleaseElementHandle(Bentley.DgnPlatform.ElementHandle* c)
    {
        DestroyElementHandle(c);
    }

    /// <summary>
    /// Returns the pointer held in the handle's first field; the handle keeps it and nothing is
    /// released or changed.
    /// </summary>
    internal static Bentley.DgnPlatform.ElementRefBase* GetElementRef(Bentley.DgnPlatform.ElementHandle* c)
    {
        return *(Bentley.DgnPlatform.ElementRefBase**)c;
    }

    /// <summary>
    /// Initializes the embedded ElementHandle with null for both arguments, giving an empty edit
    /// handle that ReleaseEditElementHandle later destroys.
    /// </summary>
    internal static Bentley.DgnPlatform.EditElementHandle* InitializeEditElementHandle(Bentley.DgnPlatform.EditElementHandle* c)
    {
        InitElementHandle((Bentley.DgnPlatform.ElementHandle*)c, null, null);
        return c;
    }

    internal static void ReleaseEditElementHandle(Bentley.DgnPlatform.EditElementHandle* c)
    {
        DestroyElementHandle((Bentley.DgnPlatform.ElementHandle*)c);
    }

    /// <summary>
    /// Passes the same pointer as both the container and its allocator, which relies on the
    /// allocator sitting at the start of the NativeBufferFourteen layout.
    /// </summary>
    internal static void DestroyStdContainer(NativeBufferFourteen* c)
    {
        DestroyNativeContainer((NativeBufferThirteen*)c, (std.NativeBufferAllocator*)c);
    }

    internal static void ReleasePrimitiveTool(Bentley.DgnPlatform.DgnPrimitiveTool* c)
    {
        ReleaseDgnTool((Bentley.DgnPlatform.DgnTool*)c);
    }

    /// <summary>
    /// The first 8 bytes of the native root hold a GCHandle stored as a 64-bit integer; the handle
    /// is rebuilt from that value and its target cast to the tool type. The same slot pattern
    /// repeats below for ElementGraphicsTool, HitPath, DgnElementSetTool, DgnPrimitiveTool and
    /// DgnViewTool. Calls are valid only between Alloc and Free, since a zeroed slot cannot be
    /// turned back into a handle.
    /// </summary>
    [SecuritySafeCritical]
    internal static Bentley.DgnPlatformNET.LocateSubEntityTool GetLocateSubEntityTool(LocateSubEntityToolRoot* c)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)c));
        return (Bentley.DgnPlatformNET.LocateSubEntityTool)handle.Target;
    }

    /// <summary>
    /// Retargets the existing handle rather than allocating a new one, so the slot keeps its
    /// integer value and the tool stays reachable from native code until the handle is freed or
    /// retargeted.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static LocateSubEntityToolRoot* SetLocateSubEntityTool(LocateSubEntityToolRoot* c, Bentley.DgnPlatformNET.LocateSubEntityTool tool)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)c));
        handle.Target = tool;
        return c;
    }

    /// <summary>
    /// Frees the handle, so the tool can be collected if nothing else references it, and then
    /// zeroes the slot so the root no longer holds a released handle value.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeLocateSubEntityToolHandle(LocateSubEntityToolRoot* c)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)c));
        handle.Free();
        *(long*)c = 0L;
    }

    /// <summary>
    /// Allocates a normal handle with no target and stores its integer form in the slot; until
    /// SetLocateSubEntityTool runs, GetLocateSubEntityTool returns null.
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static LocateSubEntityToolRoot* AllocLocateSubEntityToolHandle(LocateSubEntityToolRoot* c)
    {
        *(long*)c = (long)GCHandle.ToIntPtr(GCHandle.Alloc(null));
        return c;
    }

    /// <summary>
    /// GetElementGraphicsTool and ReadElementGraphicsTool perform the same lookup and cast.
    /// </summary>
    [SecuritySafeCritical]
    internal static Bentley.DgnPlatformNET.ElementGraphicsTool GetElementGraphicsTool(ElementGraphicsToolRoot* c)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)c));
        return (Bentley.DgnPlatformNET.ElementGraphicsTool)handle.Target;
    }

    [SecuritySafeCritical]
    internal static Bentley.DgnPlatformNET.ElementGraphicsTool ReadElementGraphicsTool(ElementGraphicsToolRoot* c)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)c));
        return (Bentley.DgnPlatformNET.ElementGraphicsTool)handle.Target;
    }

    /// <summary>
    /// The slot must already hold a handle from AllocElementGraphicsToolHandle; only its target
    /// changes.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static ElementGraphicsToolRoot* SetElementGraphicsTool(ElementGraphicsToolRoot* c, Bentley.DgnPlatformNET.ElementGraphicsTool tool)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)c));
        handle.Target = tool;
        return c;
    }

    /// <summary>
    /// The handle is freed before the slot is cleared, so reading the slot afterwards gives zero
    /// rather than a stale handle value.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeElementGraphicsToolHandle(ElementGraphicsToolRoot* c)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)c));
        handle.Free();
        *(long*)c = 0L;
    }

    /// <summary>
    /// The new handle starts with a null target, so a read made before SetElementGraphicsTool
    /// returns null.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static ElementGraphicsToolRoot* AllocElementGraphicsToolHandle(ElementGraphicsToolRoot* c)
    {
        *(long*)c = (long)GCHandle.ToIntPtr(GCHandle.Alloc(null));
        return c;
    }

    /// <summary>
    /// Requires AllocHitPathHandle to have run and FreeHitPathHandle not yet to have run.
    /// </summary>
    [SecuritySafeCritical]
    internal static Bentley.DgnPlatformNET.HitPath GetHitPath(HitPathRoot* c)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)c));
        return (Bentley.DgnPlatformNET.HitPath)handle.Target;
    }

    /// <summary>
    /// Because the slot value stays the same, native code that holds the root needs no update when
    /// the managed HitPath is swapped.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static HitPathRoot* SetHitPath(HitPathRoot* c, Bentley.DgnPlatformNET.HitPath path)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)c));
        handle.Target = path;
        return c;
    }

    /// <summary>
    /// After this call the slot is zero and the root no longer keeps any HitPath alive.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeHitPathHandle(HitPathRoot* c)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)c));
        handle.Free();
        *(long*)c = 0L;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static HitPathRoot* AllocHitPathHandle(HitPathRoot* c)
    {
        *(long*)c = (long)GCHandle.ToIntPtr(GCHandle.Alloc(null));
        return c;
    }

    /// <summary>
    /// The Get and Read variants are interchangeable; both decode the slot and cast to
    /// DgnElementSetTool.
    /// </summary>
    [SecuritySafeCritical]
    internal static Bentley.DgnPlatformNET.DgnElementSetTool GetDgnElementSetTool(DgnElementSetToolRoot* c)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)c));
        return (Bentley.DgnPlatformNET.DgnElementSetTool)handle.Target;
    }

    [SecuritySafeCritical]
    internal static Bentley.DgnPlatformNET.DgnElementSetTool ReadDgnElementSetTool(DgnElementSetToolRoot* c)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)c));
        return (Bentley.DgnPlatformNET.DgnElementSetTool)handle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static DgnElementSetToolRoot* SetDgnElementSetTool(DgnElementSetToolRoot* c, Bentley.DgnPlatformNET.DgnElementSetTool tool)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)c));
        handle.Target = tool;
        return c;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeDgnElementSetToolHandle(DgnElementSetToolRoot* c)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)c));
        handle.Free();
        *(long*)c = 0L;
    }

    /// <summary>
    /// The stored value is GCHandle.ToIntPtr widened to long, and Free, Get and Set all read it
    /// back from the same 8-byte slot.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static DgnElementSetToolRoot* AllocDgnElementSetToolHandle(DgnElementSetToolRoot* c)
    {
        *(long*)c = (long)GCHandle.ToIntPtr(GCHandle.Alloc(null));
        return c;
    }

    /// <summary>
    /// The cast throws InvalidCastException if the handle's target is not a DgnPrimitiveTool; a
    /// null target passes through as null.
    /// </summary>
    [SecuritySafeCritical]
    internal static Bentley.DgnPlatformNET.DgnPrimitiveTool GetDgnPrimitiveTool(DgnPrimitiveToolRoot* c)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)c));
        return (Bentley.DgnPlatformNET.DgnPrimitiveTool)handle.Target;
    }

    [SecuritySafeCritical]
    internal static Bentley.DgnPlatformNET.DgnPrimitiveTool ReadDgnPrimitiveTool(DgnPrimitiveToolRoot* c)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)c));
        return (Bentley.DgnPlatformNET.DgnPrimitiveTool)handle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static DgnPrimitiveToolRoot* SetDgnPrimitiveTool(DgnPrimitiveToolRoot* c, Bentley.DgnPlatformNET.DgnPrimitiveTool tool)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)c));
        handle.Target = tool;
        return c;
    }

    /// <summary>
    /// Freeing twice is not allowed: the second call would see the zeroed slot instead of a live
    /// handle.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeDgnPrimitiveToolHandle(DgnPrimitiveToolRoot* c)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)c));
        handle.Free();
        *(long*)c = 0L;
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static DgnPrimitiveToolRoot* AllocDgnPrimitiveToolHandle(DgnPrimitiveToolRoot* c)
    {
        *(long*)c = (long)GCHandle.ToIntPtr(GCHandle.Alloc(null));
        return c;
    }

    /// <summary>
    /// Decodes the DgnViewToolRoot slot the same way as the other tool roots.
    /// </summary>
    [SecuritySafeCritical]
    internal static Bentley.DgnPlatformNET.DgnViewTool GetDgnViewTool(DgnViewToolRoot* c)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)c));
        return (Bentley.DgnPlatformNET.DgnViewTool)handle.Target;
    }

    [SecuritySafeCritical]
    internal static Bentley.DgnPlatformNET.DgnViewTool ReadDgnViewTool(DgnViewToolRoot* c)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)c));
        return (Bentley.DgnPlatformNET.DgnViewTool)handle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static DgnViewToolRoot* SetDgnViewTool(DgnViewToolRoot* c, Bentley.DgnPlatformNET.DgnViewTool tool)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)c));
        handle.Target = tool;
        return c;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeDgnViewToolHandle(DgnViewToolRoot* c)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)c));
        handle.Free();
        *(long*)c = 0L;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static DgnViewToolRoot* AllocDgnViewToolHandle(DgnViewToolRoot* c)
    {
        *(long*)c = (long)GCHandle.ToIntPtr(GCHandle.Alloc(null));
        return c;
    }

    /// <summary>
    /// These As helpers return the pointer unchanged and only give it a typed view.
    /// </summary>
    internal static Bentley.NativeBd* AsBdPointer(Bentley.NativeBd* c)
    {
        return c;
    }

    /// <summary>
    /// Reads the holder's first pointer field and returns true exactly when that field is zero; for
    /// example, a holder containing 0 yields true.
    /// </summary>
    internal static bool IsNonNullEntity(Bentley.SolidKernelEntityHolder* c)
    {
        return 0L == *(long*)c;
    }

    /// <summary>
    /// Get and Read both return the stored entity pointer and leave the holder as it is.
    /// </summary>
    internal static Bentley.DgnPlatform.ISolidKernelEntity* GetSolidKernelEntity(Bentley.SolidKernelEntityHolder* c)
    {
        return *(Bentley.DgnPlatform.ISolidKernelEntity**)c;
    }

    internal static Bentley.DgnPlatform.ISolidKernelEntity* ReadSolidKernelEntity(Bentley.SolidKernelEntityHolder* c)
    {
        return *(Bentley.DgnPlatform.ISolidKernelEntity**)c;
    }

    /// <summary>
    /// Only zeroes the field; no release call is made on the entity it held before.
    /// </summary>
    internal static Bentley.SolidKernelEntityHolder* ClearSolidKernelEntity(Bentley.SolidKernelEntityHolder* c)
    {
        *(long*)c = 0L;
        return c;
    }

    /// <summary>
    /// Same first-field read for sub-entity holders; GetSubEntity and ReadSubEntity are identical.
    /// </summary>
    internal static Bentley.DgnPlatform.ISubEntity* GetSubEntity(Bentley.SubEntityHolder* c)
    {
        return *(Bentley.DgnPlatform.ISubEntity**)c;
    }

    internal static Bentley.DgnPlatform.ISubEntity* ReadSubEntity(Bentley.SubEntityHolder* c)
    {
        return *(Bentley.DgnPlatform.ISubEntity**)c;
    }

    internal static Bentley.NativeBu* AsBuPointer(Bentley.NativeBu* c)
    {
        return c;
    }

    internal static Bentley.NativeBx* AsBxPointer(Bentley.NativeBx* c)
    {
        return c;
    }

    internal static Bentley.NativeCa* AsCaPointer(Bentley.NativeCa* c)
    {
        return c;
    }

    /// <summary>
    /// Returns true when the holder's pointer field is zero, the same test HasPointerCc and
    /// HasPointerFk use below; a holder with no curve vector yields true.
    /// </summary>
    internal static bool HasCurveVector(Bentley.CurveVectorHolder* c)
    {
        return 0L == *(long*)c;
    }

    internal static Bentley.CurveVector* GetCurveVector(Bentley.CurveVectorHolder* c)
    {
        return *(Bentley.CurveVector**)c;
    }

    internal static bool HasPointerCc(Bentley.NativePointerCc* c)
    {
        return 0L == *(long*)c;
    }

    internal static bool HasPointerFk(Bentley.NativePointerFk* c)
    {
        return 0L == *(long*)c;
    }

    /// <summary>
    /// Returns the buffer's first field, its character pointer, with no length or terminator check.
    /// </summary>
    internal static char* GetCharBuffer(Bentley.Bstdcxx.NativeStringBuffer* c)
    {
        return *(char**)c;
    }

    /// <summary>
    /// The size must match the one given to AllocateRefCounted, as AllocateDgnResourceProvider does
    /// with 72.
    /// </summary>
    internal static void DeallocateRefCounted(void* rawMemory, ulong size)
    {
        bentleyAllocator_deleteRefCounted(rawMemory, size);
    }

    internal static void* AllocateRefCounted(ulong size)
    {
        return bentleyAllocator_allocateRefCounted(size);
    }

    internal static Bentley.NativeBo* GetBoPointer(Bentley.Bstdcxx.NativeBoVector* c)
    {
        return *(Bentley.NativeBo**)c;
    }

    /// <summary>
    /// The element address is the vector's begin pointer plus index times 24 bytes, the size of
    /// three doubles, so index 2 gives begin + 48. There is no bounds check, so index must be below
    /// the vector's length.
    /// </summary>
    internal static Bentley.DPoint3d* GetDPoint3dAt(Bentley.Bstdcxx.DPoint3dVector* c, ulong index)
    {
        return (Bentley.DPoint3d*)(*(byte**)c + index * 24ul);
    }

    /// <summary>
    /// Each DPoint2d takes 16 bytes (two doubles), so index 3 lands at begin + 48.
    /// </summary>
    internal static Bentley.DPoint2d* GetDPoint2dAt(Bentley.Bstdcxx.DPoint2dVector* c, ulong index)
    {
        return (Bentley.DPoint2d*)(*(byte**)c + index * 16ul);
    }

    /// <summary>
    /// Each SubEntityHolder is one 8-byte pointer, so index 5 lands at begin + 40.
    /// </summary>
    internal static Bentley.SubEntityHolder* GetBlAt(Bentley.Bstdcxx.SubEntityVector* c, ulong index)
    {
        return (Bentley.SubEntityHolder*)(*(byte**)c + index * 8ul);
    }

    /// <summary>
    /// Allocates raw storage for count elements of 40 bytes each. The limit 461168601842738790
    /// equals ulong.MaxValue / 40 rounded down, the largest count whose product with 40 fits in a
    /// ulong, so count * 40 cannot wrap; any larger count goes to ThrowLengthError.
    /// </summary>
    internal static NativeBufferTwelve* AllocateCqArray(std.NativeBufferAllocator* c, ulong count)
    {
        if (count > 461168601842738790ul)
            ThrowLengthError();
        ulong size = count * 40ul;
        void* memory;
        // At 4096 bytes or more the large-block allocator is used, smaller nonzero sizes use plain
        // new, and zero returns null. Count 102 needs 4080 bytes and goes through new; count 103
        // needs 4120 bytes and goes through AllocateLargeBlock.
        if (size >= 4096ul)
            memory = AllocateLargeBlock(size);
        else if (size != 0ul)
            memory = @new(size);
        else
            memory = null;
        return (NativeBufferTwelve*)memory;
    }

    /// <summary>
    /// Returns a fixed upper bound that does not depend on c.
    /// </summary>
    internal static ulong GetMaxSize(Bentley.Bstdcxx.NativeStringBuffer* c)
    {
        return 9223372036854775794ul;
    }

    /// <summary>
    /// Grows by about 1.617×, that is size * 1656 / 1024, computed as the low 10 bits and the
    /// remaining high part separately so each product stays about 1024 times smaller than size *
    /// 1656. The result is that figure or size + 8, whichever is larger: size 10 gives max(16, 18)
    /// = 18, and size 1024 gives max(1656, 1032) = 1656. The buffer argument is not read.
    /// </summary>
    internal static ulong ComputeGrowthSize(ulong size, Bentley.Bstdcxx.NativeStringBuffer* buffer)
    {
        ulong grown = ((size & 1023ul) * 1656ul >> 10) + (size >> 10) * 1656ul;
        size = size + 8ul;
        if (size <= grown)
            return grown;
        return size;
    }

    internal static Bentley.NativeCr* AssignCr(Bentley.NativeCr* target, Bentley.NativeCr* source)
    {
        return target;
    }

    /// <summary>
    /// Same ~1.617× growth as ComputeGrowthSize, but with a minimum step of 32: size 10 gives
    /// max(16, 42) = 42, and size 100 gives max(161, 132) = 161.
    /// </summary>
    internal static ulong ComputeGrowthSizeBc(ulong size, Bentley.Bstdcxx.SubEntityVector* vector)
    {
        ulong grown = ((size & 1023ul) * 1656ul >> 10) + (size >> 10) * 1656ul;
        size = size + 32ul;
        if (size <= grown)
            return grown;
        return size;
    }

    /// <summary>
    /// The Hc, Hd, He and Hf variants all release through the shared NativeHi base.
    /// </summary>
    internal static void ReleaseHcBase(Bentley.NativeHc* c)
    {
        ReleaseNativeHi((Bentley.NativeHi*)c);
    }

    internal static void ReleaseHdBase(Bentley.NativeHd* c)
    {
        ReleaseNativeHi((Bentley.NativeHi*)c);
    }

    internal static void ReleaseHeBase(Bentley.NativeHe* c)
    {
        ReleaseNativeHi((Bentley.NativeHi*)c);
    }

    internal static void ReleaseHfBase(Bentley.NativeHf* c)
    {
        ReleaseNativeHi((Bentley.NativeHi*)c);
    }

    /// <summary>
    /// Returns the consolidated class if markupSchema already has it. Otherwise it builds that
    /// class from the built-in Markup class and the extension class, adds it to markupSchema and
    /// gives it a string file-name property. Because the new class is added to the schema, later
    /// calls with the same schema take the early return. Null is returned, and the schema is left
    /// unchanged, when either base class is missing.
    /// </summary>
    internal static IECClass GetOrCreateConsolidatedMarkupClass(IECSchema markupSchema, IECSchema extensionSchema)
    {
        IECClass markupClass = markupSchema.GetClass(MarkupLib.ConsolidatedMarkupClassName);
        if (null != markupClass)
            return markupClass;

        IECClass baseMarkupClass = markupSchema.GetClass(MarkupLib.MarkupClassName);
        if (null == baseMarkupClass)
            return null;

        IECClass markupExtensionClass = extensionSchema.GetClass(MarkupLib.MarkupExtensionClassName);
        if (null == markupExtensionClass)
            return null;

        // Create consolidated Markup class that derives from built-in Markup and Markup extension classes
        markupClass = new ECClass(MarkupLib.ConsolidatedMarkupClassName, baseMarkupClass);
        markupClass.AddBaseClass(markupExtensionClass);
        markupSchema.AddClass(markupClass);

        // Add the markup file name property to the class
        IECProperty xgraphicsProp = new ECProperty(MarkupLib.MarkupPropertyFileName, Bentley.ECObjects.ECObjects.StringType);
        markupClass.Add(xgraphicsProp);

        return markupClass;
    }

    /// <summary>
    /// Returns null when either schema or the consolidated class is unavailable; otherwise it
    /// returns a new instance of the consolidated class, which is created in the markup schema the
    /// first time it is needed.
    /// </summary>
    internal static IECInstance CreateMarkupInstance()
    {
        IECSchema markupSchema = MarkupLib.MarkupSchema;
        if (null == markupSchema)
            return null;

        IECSchema markupExtensionSchema = MarkupLib.MarkupExtensionSchema;
        if (null == markupExtensionSchema)
            return null;

        IECClass markupClass = GetOrCreateConsolidatedMarkupClass(markupSchema, markupExtensionSchema);
        if (null == markupClass)
            return null;

        return markupClass.CreateInstance();
    }

    /// <summary>
    /// Releases the iterator through its NativeBm base.
    /// </summary>
    internal static void DisposeInstanceIterator(Bentley.DgnPlatform.DgnECInstanceIterable.const_iterator* c)
    {
        ReleaseNativeBm((Bentley.NativeBm*)c);
    }

    /// <summary>
    /// Flattens navigation nodes into allNodes, depth first. Null nodes and nodes without a key are
    /// dropped, and a node with no connection takes parentConnection. A property grouping node
    /// whose cached children are available is replaced by those children, which are expanded
    /// recursively with the node's connection, and the grouping node itself is not added. Every
    /// other node is added as it is.
    /// </summary>
    internal static void ExpandGroupingNodes(RepositoryConnection parentConnection, IEnumerable<NavNode> currentNodes, IList<NavNode> allNodes)
    {
        string isGroupingNode = null;
        ICollection<NavNode> children = null;
        foreach (NavNode node in currentNodes)
        {
            if (null != node && null != node.Key)
            {
                if (null == node.Connection)
                    node.Connection = parentConnection;

                // If this is a grouping node
                isGroupingNode = null;
                children = null;
                // All four conditions must hold; a grouping node whose children are not cached, or
                // a node of any other display type, falls to the else branch and is added as a
                // leaf.
                if (NamedValueAccessor<StandardDisplayItemType, string>.TryGetFrom(node.ExtendedData, out isGroupingNode)
                    && "PropertyGroupingNodeType" == isGroupingNode
                    && NamedValueAccessor<ChildNodeCacheAccessor, ICollection<NavNode>>.TryGetFrom(node.ExtendedData, out children)
                    && null != children)
                {
                    ExpandGroupingNodes(node.Connection, children, allNodes);
                }
                else
                {
                    allNodes.Add(node);
                }
            }
        }
    }

    // Make sure each item has an iECInstance and ClassDefinition that has the ItemIsGraphical attribute. 
    // If the ClassDefinition does not have the attribute, then check its parent schema has the ItemIsGraphical attribute. 
    internal static bool CheckForNonGraphicalAttribute(IECSchema schema, IECClass ecClass)
    {
        // Check that the class has the ItemIsGraphical CA
        IECInstance instance = ecClass.GetCustomAttributes("DgnCustomAttributes", "ItemDisplayAttribute");
        // When the class has the attribute, its value alone decides the result, so a class marked
        // True passes even if its schema says False. Only the exact string "False" fails; "True",
        // any other text, or no attribute on either the class or the schema returns true.
        if (null != instance)
        {
            // Check the ItemIsGraphical property of the CA to see if the value is False or True
            if (instance["ItemIsGraphical"].StringValue == "False")
                return false;
        }
        else // If the class doesn't have the Attribute, then check if its parent schema has the attribute
        {
            // The schema is consulted only when the class has no ItemDisplayAttribute.
            IECInstance schemaInstance = schema.GetCustomAttributes("DgnCustomAttributes", "ItemDisplayAttribute");
            if (null != schemaInstance && schemaInstance["ItemIsGraphical"].StringValue == "False")
                return false;
        }

        // If any item fails this check (hasn't gotten caught by one of the two returns false mentioned above), then return true
        return true;
    }

    /// <summary>
    /// Returns true only when every checked item is graphical. A null session or items gives false,
    /// and an empty item list gives true. Loaded instances are checked directly, and the first
    /// failure returns false at once. Unloaded items that are NavNodes are collected, grouping
    /// nodes among them are flattened, and each resulting node's class is looked up through its
    /// connection and checked the same way. Unloaded items that are not NavNodes are not checked,
    /// and context is not read.
    /// </summary>
    internal static bool ValidateDisplayItems(ECSession session, IEnumerable<AUIDisplayItem> items, IExtendedParameters context)
    {
        if (null != session && null != items)
        {
            List<NavNode> allNodes = new List<NavNode>();
            List<NavNode> unloadedNodes = new List<NavNode>();
            foreach (AUIDisplayItem item in items)
            {
                if (null != item.IECInstance && null != item.IECInstance.ClassDefinition
                    && !CheckForNonGraphicalAttribute(item.IECInstance.ClassDefinition.Schema, item.IECInstance.ClassDefinition))
                {
                    return false;
                }

                // An item with a loaded instance never reaches this branch, so each item is
                // checked on only one of the two paths.
                if (null == item.IECInstance) // The instance is not loaded
                {
                    NavNode node = item as NavNode;
                    if (null != node)
                    {
                        unloadedNodes.Add(node);
                    }
                }
            }

            // Expand any grouping nodes
            ExpandGroupingNodes(null, unloadedNodes, allNodes);

            // For items whose instances have not been loaded, load them in the parent context and do the same check.
            PersistenceService service = PersistenceServiceFactory.GetService();
            // Every node in allNodes has a non-null Key, because ExpandGroupingNodes drops keyless
            // nodes, so node.Key can be used here without a further check.
            foreach (NavNode node in allNodes)
            {
                // Top-level expansion passes null as the parent connection, so a node with no
                // connection of its own and no grouping ancestor that has one ends up in the else
                // branch and fails validation.
                if (null != node.Connection && null != node.Key.SchemaName && null != node.Key.ClassName)
                {
                    IECSchema parentSchema;
                    try
                    {
                        parentSchema = service.LocateSchema(node.Connection, node.Key.SchemaName, SchemaMatchType.Exact);
                    }
                    catch
                    {
                        // Unlike some others, if an exception is thrown here, it should fail,
                        // otherwise we would have no way of finding out whether the item is non-graphical
                        return false;
                    }

                    if (null == parentSchema)
                        return false; // schema does not exist in parent repo; validation failed

                    IECClass parentClass = parentSchema[node.Key.ClassName];
                    if (null == parentClass)
                        return false; // class does not exist in parent repo; validation failed

                    if (!CheckForNonGraphicalAttribute(parentSchema, parentClass))
                    {
                        return false;
                    }
                }
                else // Unloaded instance is not bound to one of the containers
                {
                    return false;
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Destroys, then frees the 8-byte block when bit 0 of flags is set, as in the other
    /// DestructAndFree helpers.
    /// </summary>
    internal static void* DestructAndFreeBf(Bentley.NativeBf* c, uint flags)
    {
        DestroyNativeBf(c);
        if ((flags & 1u) != 0u)
            delete((void*)c, 8ul);
        return (void*)c;
    }

    /// <summary>
    /// Returns null whatever provider is passed.
    /// </summary>
    internal static void* GetNullSelectionPointer(Bentley.DgnPlatformNET.ECPresentationNET.NativeSelectionProvider* c)
    {
        return null;
    }

    /// <summary>
    /// Returns the fixed priority 3000 for every provider instance.
    /// </summary>
    internal static int GetSelectionProviderPriority(Bentley.DgnPlatformNET.ECPresentationNET.NativeSelectionProvider* c)
    {
        return 3000;
    }

    /// <summary>
    /// Releases through the NativeHt base.
    /// </summary>
    internal static void ReleaseHoBase(Bentley.NativeHo* c)
    {
        ReleaseNativeHt((Bentley.NativeHt*)c);
    }

    internal static void ReleaseSelectionListener(Bentley.ECN.ECSelectionListener* c)
    {
        ReleasePresentationProviderBase((Bentley.ECN.IECPresentationProvider*)c);
    }

    /// <summary>
    /// ElemModelPairSet, Bq and Hq objects all release through the shared NativeCo base.
    /// </summary>
    internal static void ReleaseElemModelPairSet(Bentley.DgnPlatform.ElemModelPairSet* c)
    {
        ReleaseNativeCo((Bentley.NativeCo*)c);
    }

    internal static void ReleaseBqObject(Bentley.NativeBq* c)
    {
        ReleaseNativeCo((Bentley.NativeCo*)c);
    }

    internal static void ReleaseHqObject(Bentley.NativeHq* c)
    {
        ReleaseNativeCo((Bentley.NativeCo*)c);
    }
}
