/*
 * Bridges selection data between managed and native code. CreateSelectionAdapter turns EC
 * instances into navigation nodes for a selection control. The other methods manage a GCHandle
 * whose IntPtr value is kept as a 64-bit integer in a native slot. The expected order is
 * AllocateNativeHandle, then any number of Set and Get calls, then one FreeNativeSelectionAdapter,
 * which also zeroes the slot.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.DgnPlatformNET.ECPresentationNET;
using Bentley.EC.AbstractUI;
using Bentley.EC.Presentation.Navigation;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Repository;

internal partial class Module1
    {
    //
    // Wraps the selected instances into navigation nodes bound to the connection
    //
    internal static AUISelectionControlAdapter CreateSelectionAdapter(IEnumerable<IECInstance> selectedInstances, RepositoryConnection connection)
        {
        IList<AUIDisplayItem> items = new List<AUIDisplayItem>();
        // A null sequence yields an adapter with no items and a count of zero.
        if (null != selectedInstances)
            {
            foreach (IECInstance instance in selectedInstances)
                {
                NavNode node = NavigationNodeCreationHelper.CreateInstanceNavigationNode(instance, false);
                // Every node is bound to the same connection.
                node.Connection = connection;
                items.Add(node);
                }
            }
        // The count equals the number of nodes built, one per instance.
        return new AUISelectionControlAdapter(items, items.Count);
        }

    internal static unsafe NativeSelectionEventAdapter GetNativeSelectionAdapter(NativeHandleSlot* slot)
        {
        // The slot's first 8 bytes are read as the handle value written by AllocateNativeHandle.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)slot));
        // Returns null while no adapter has been set, as right after allocation.
        return (NativeSelectionEventAdapter)handle.Target;
        }

    internal static unsafe NativeHandleSlot* SetNativeSelectionAdapter(NativeHandleSlot* slot, NativeSelectionEventAdapter adapter)
        {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)slot));
        // Only the target changes; the handle value stays the same, so the slot is not rewritten.
        handle.Target = adapter;
        return slot;
        }

    internal static unsafe void FreeNativeSelectionAdapter(NativeHandleSlot* slot)
        {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)slot));
        // After the free, the slot is set to zero so it no longer holds the released handle value.
        handle.Free();
        *(long*)slot = 0L;
        }

    internal static unsafe NativeHandleSlot* AllocateNativeHandle(NativeHandleSlot* slot)
        {
        // A normal, unpinned handle with a null target; the adapter set later is kept alive by it
        // until it is freed.
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        *(long*)slot = handle.ToInt64();
        return slot;
        }
    }
