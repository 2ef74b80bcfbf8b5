using System;
using System.Runtime.InteropServices;
using ManagedDgnPlatform;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Provides access to the active fence.
    /// </summary>
    /// <ingroup DgnECManaged</ingroup>
    public class FenceManager
    {
        /// <summary>
        /// Gets a value indicating if the fence is used for hit filtering when there is an active fence.
        /// </summary>
        /// <ingroup DgnECManaged</ingroup>
        public static bool UseActiveFence
          {
          // Each property below queries native state on every read and caches nothing, so two
          // reads can differ if the fence changes in between.
          get
              {
              return (ManagedFenceUtilities.GetActiveFenceStatus());
              }
          }

        /// <summary>
        /// Gets a value indicating if a fence is active.
        /// </summary>
        /// <ingroup DgnECManaged</ingroup>
        public static bool IsFenceActive
          {
          get
              {
              return (ManagedFenceUtilities.IsFenceActive());
              }
          }

        /// <summary>
        /// Gets a value indicating if void mode is set for the active fence.
        /// </summary>
        /// <ingroup DgnECManaged</ingroup>
        public static bool IsVoidMode
            {
            get
                {
                return (ManagedFenceUtilities.IsFenceInVoidMode());
                }
            }

        /// <summary>
        /// Gets a value indicating if overlap mode is set for the active fence.
        /// </summary>
        /// <ingroup DgnECManaged</ingroup>
        public static bool IsOverlapMode
            {
            get
                {
                return (ManagedFenceUtilities.IsFenceInOverlapMode());
                }
            }

        /// <summary>
        /// Gets a value indicating if the fence is in clip mode.
        /// </summary>
        /// <ingroup DgnECManaged</ingroup>
        public static bool IsClipMode
            {
            get
                {
                return (ManagedFenceUtilities.IsFenceInClipMode());
                }
            }

        /// <summary>
        /// Gets a value indicating if the active fence was defined by an element/shape.
        /// </summary>
        /// <ingroup DgnECManaged</ingroup>
        public static bool IsDefinedByElem
            {
            get
                {
                return (ManagedFenceUtilities.IsActiveFenceDefinedByElem());
                }
            }

        /// <summary>
        /// Gets a value indicating if the active fence was defined by points.
        /// </summary>
        /// <ingroup DgnECManaged</ingroup>
        public static bool IsDefinedByPoints
            {
            get
                {
                return (ManagedFenceUtilities.IsActiveFenceDefinedByPoints());
                }
            }

        /// <summary>
        /// Gets the flags that are used during stretch operations with the active fence.
        /// </summary>
        /// <ingroup DgnECManaged</ingroup>
        public static FenceStretchFlags ActiveFenceStretchFlags
            {
            get
                {
                // Flags are read from the current fence at the time of the call. A value held
                // across fence changes can be stale.
                return (ManagedFenceUtilities.GetActiveFenceStretchFlags());
                }
            }

        /// <summary>
        /// Gets the flags that are used during clip operations with the active fence.
        /// </summary>
        /// <ingroup DgnECManaged</ingroup>
        public static FenceClipFlags ActiveFenceClipFlags
          {
          get
              {
              return (ManagedFenceUtilities.GetActiveFenceClipFlags());
              }
          }

        /// <summary>
        /// Clears the active fence and removes it from the view(s).
        /// </summary>
        /// <ingroup DgnECManaged</ingroup>
        public static void ClearFence()
            {
            // Removes the fence from every view it is shown in, not just one.
            ManagedFenceUtilities.ClearFence();
            }

        /// <summary>
        /// Displays fence in the specified view(s).
        /// </summary>
        /// <param name="viewport"> (input) Viewport to display the fence.
        /// <para>
        /// <Note> The fence could be displayed in more than one viewports. ViewNumber indicates which view to display,
        /// and its viewNumber member must set to one of the viewNumber values.</Note> 
        /// </para>
        ///</param>
        /// <ingroup DgnECManaged</ingroup>
        public static unsafe void DisplayFence(Viewport viewport)
            {
            // The two trailing arguments are always passed as IntPtr.Zero, so callers cannot
            // supply them through this wrapper.
            ManagedFenceUtilities.DisplayFence((ViewportP) Viewport.GetNativeViewportP(viewport, false), IntPtr.Zero, IntPtr.Zero);
            }

        /// <summary>
        /// Allows fence displaying to be inhibited if computing operations are being done in the background.
        /// </summary>
        /// <param name="inhibit"> (input) Fence display mode.</param>
        /// <ingroup DgnECManaged</ingroup>
        public static void SetInhibitFenceDisplay(FenceDisplayMode inhibit)
            {
            // Display stays inhibited until another call changes the mode, so callers that inhibit
            // it should set it back afterwards.
            ManagedFenceUtilities.SetInhibitFenceDisplay(inhibit);
            }

        /// <summary>
        /// Initializes fence parameters from the active fence.
        /// </summary>
        /// <param name="fenceParameters"> (input) Input fence parameter to be initialized.</param>
        /// <param name="overlap"> (input) If true, include elements overlapping fence, otherwise inside fence only.</param>
        /// <param name="doClip"> (input) If true, fence mode is in Clip mode.</param>
        /// <param name="allowClipFlag"> (input)  OPTIONAL. To allow other than block fence mode. </param>
        /// <ingroup DgnECManaged</ingroup>
        public static unsafe StatusInt InitFromActiveFence(FenceParameters fenceParameters, [MarshalAs(UnmanagedType.U1)] bool overlap, [MarshalAs(UnmanagedType.U1)] bool doClip, FenceClipMode allowClipFlag)
            {
            // The native status code is cast straight to StatusInt with no mapping, so any nonzero
            // value reaches the caller unchanged.
            return (StatusInt) ManagedFenceUtilities.InitFromActiveFence((FenceParamsP) FenceParameters.GetNativeFenceParamsP(fenceParameters, false), overlap, doClip, allowClipFlag);
            }
            
        /// <summary>
        /// Finds elements that meet clip criteria and creates agenda.
        /// </summary>
        /// <param name="fenceParameters"> (input) Input fence parameter.</param>
        /// <param name="elementAgenda"> (input) Output element agenda. Must be initialized before this call.</param>
        /// <param name="modelRefList"> (input) Array of ModelsRef to initialize elementAgenda for.</param>
        /// <param name="modifyOrig"> (input) If true, the original element will be modified, else new element created.</param>
        /// <param name="allowLocked"> (input) If true, consider element locked due to reference file with rasters, otherwise not.</param>
        /// <param name="callAsynch"> (input) If true, will exit BuildAgenda before finishing, in some cases.</param>
        /// <ingroup DgnECManaged</ingroup>
        public static unsafe StatusInt BuildAgenda(FenceParameters fenceParameters, ElementAgenda elementAgenda, DgnModelRef[] modelRefList, [MarshalAs(UnmanagedType.U1)] bool modifyOrig, [MarshalAs(UnmanagedType.U1)] bool allowLocked, [MarshalAs(UnmanagedType.U1)] bool callAsynch)
            {
            // The pointer for modelRefList is always passed as IntPtr.Zero. The managed array
            // never reaches native code.
            return (StatusInt) ManagedFenceUtilities.BuildAgenda((FenceParamsP) FenceParameters.GetNativeFenceParamsP(fenceParameters, false), (ElementAgendaP) ElementAgenda.GetNativeElementAgendaP(elementAgenda, false), IntPtr.Zero, modifyOrig, allowLocked, callAsynch);
            }
        }
    }
