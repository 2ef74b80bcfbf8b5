/*
 * Base for windows hosted as peers of MicroStation windows. It holds the native MSWindow pointer
 * and a set of cached window options, and forwards window operations to Module1 calls only while
 * that pointer is non-zero. Attach ties the object to an add-in's lifetime and runs the attachment
 * with Attaching set. Detach and Dispose both end in DetachTopLevel, which unregisters the window,
 * calls SaveCurrentPosition, clears the pointer and destroys the native window. The m_detaching
 * counter, m_inDisposeMethod and m_disposing are shared state that let Finalizing and derived code
 * tell a detach, an explicit dispose and a non-disposing release apart.
 */
using Bentley.Internal.MstnPlatformNET.Attributes;
using Bentley.ResourceManagement;
using Bentley.MstnPlatformNET.Diagnostics;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Bentley.MstnPlatformNET.GUI
{
    /// <summary>
    /// A base abstract class for forms that wrap MicroStation attachment helper MSWindow functions.
    /// </summary>
    public abstract partial class GuiInteropHelper : IDisposable
    {
        #region MEMBERS

        /// <ignore>
        protected string m_chmFile;
        /// <ignore>
        protected string m_helpTag;
        /// <ignore>
        protected string m_iconName;
		/// <ignore>
		AttachmentType m_attachmentType = AttachmentType.None;
		/// <ignore>
		IMatchLifetime m_addInLifetime = null;
        /// <ignore>
        IntPtr m_msWindowPtr = IntPtr.Zero;
        /// <ignore>
        bool m_useMicroStationPositioning = true;
        /// <ignore>
        bool m_bModal = false;
        /// <ignore>
        bool m_bAbsolutePosition = false;
        /// <ignore>
        bool m_bAllowTransparency = true;
        /// <ignore>
        bool m_bAutoOpen = false;
        /// <ignore>
        bool m_bStopGradientBackground = false;
        /// <ignore>
        bool m_bForceDockTop = false;
        /// <ignore>
        bool m_bForwardFunctionKeys = true;
        /// <ignore>
        bool m_bForwardF1Key = true;
        /// <ignore>
        bool m_bWindowIconFromIconName = true;
        /// <ignore>
        bool m_bStopUndock = false;
        /// <ignore>
        bool m_bUseHostSize = true;
        /// <ignore>
        bool m_inWindowsList = false;
        /// <ignore>
        bool m_attaching = false;
        /// <ignore>
        int m_detaching = 0;
        /// <ignore>
        int m_inMicroStationProcess = 0;
        /// <ignore>
        Size m_hostClientSize;
        /// <ignore>
        Size m_minimumDockedSize;
        /// <ignore>
        bool m_inDisposeMethod = false;
        /// <summary>
        /// Set only by Dispose(true) and never cleared, so after an explicit dispose Finalizing
        /// stays false for every later release.
        /// </summary>
        bool m_disposing = false;
        #endregion

        #region PROTECTED METHODS to be implemented by derived classes

        #region ABSTRACT METHODS

        /// <ignore>
        public abstract int SetIcon(string iconName);

        /// <ignore>
        [return: MarshalAs(UnmanagedType.U1)]
        protected abstract bool IsResizable();

        /// <ignore>
        protected abstract void SetHook();

        /// <ignore>
        protected abstract void RemoveBorder();

        /// <ignore>
        protected abstract void RestoreBorder();

        /// <ignore>
        protected abstract string GetLongName();

        /// <ignore>
        protected abstract void SetInitialPositionAndSize(ref Point point, ref Size size);

        /// <ignore>
        protected abstract void GetClientPoints(ref Point clientOrigin, ref Point clientCorner);

        /// <ignore>
        protected abstract void ConstrainToScreenRect();

        /// <ignore>
        protected abstract unsafe int CreatePeerMSWindow(MSWindow** windowPP, IntPtr hAppWin,
            [MarshalAs(UnmanagedType.U1)] bool bModal, [MarshalAs(UnmanagedType.U1)] bool bResizeable, [MarshalAs(UnmanagedType.U1)] bool bAbsolutePos,
            int resourceID, string alias, guiwattributes* pAttributes);
        #endregion // ABSTRACT METHODS
        #endregion // PROTECTED METHODS to be implemented by derived class

        #region PUBLIC INTERFACE
        /// <ignore
        public GuiInteropHelper()
        {
            // A new helper starts unattached, with no native window and no attach in progress.
            m_attaching = false;
            m_msWindowPtr = IntPtr.Zero;
        }

		/// <summary>
		/// Remove a peer top level window from the MicroStation tool frame.
		/// </summary>
		public virtual void Detach ()
		{
			// A counter rather than a flag, because this method and DetachTopLevel each increment
			// it; while DetachTopLevel runs from here the count is 2, and the finally block
			// restores it even if detaching throws.
			++m_detaching;
			try
			{
				DetachTopLevel();
			}
			finally
			{
				--m_detaching;
			}
		}

        /// <summary>
        /// Registers with the add-in before attaching, then performs a peer attachment; Attaching
        /// reads true only while DoAttach runs.
        /// </summary>
        public virtual void Attach(IMatchLifetime addIn, [MarshalAs(UnmanagedType.U1)] bool usePlatformPositioning, String name)
        {
            AttachLifetimeToAddIn(addIn);

            Attaching = true;
            DoAttach(
                 usePlatformPositioning,
                 AttachmentType.Peer,
                 name
            );
            Attaching = false;
        }

        /// <ignore
        public virtual unsafe void Minimize()
        {
            // Window commands are skipped when no native MSWindow is attached.
            if (m_msWindowPtr != IntPtr.Zero)
            {
                Module1.mdlNativeWindow_minimize(this.MSWindowPtr);
            }
            // GC.KeepAlive keeps this object reachable until after the native call, so it cannot
            // be collected or finalized while that call is using its window pointer.
            GC.KeepAlive(this);
        }

        /// <ignore
        public virtual unsafe void Maximize()
        {
            if (m_msWindowPtr != IntPtr.Zero)
            {
                Module1.mdlNativeWindow_maximize(this.MSWindowPtr);
            }
            GC.KeepAlive(this);
        }

        /// <ignore
        public virtual unsafe void Restore()
        {
            if (m_msWindowPtr != IntPtr.Zero)
            {
                Module1.mdlNativeWindow_restore(this.MSWindowPtr);
            }
            GC.KeepAlive(this);
        }

        /// <ignore
        public virtual void SetHelpInfo(string chmFile, string helpTag)
        {
            this.m_chmFile = chmFile;
            this.m_helpTag = helpTag;
            // Supplying help info switches off F1 forwarding; ForwardF1Key can turn it back on
            // afterward, and calling this again turns it off again.
            m_bForwardF1Key = false;
        }

        /// Clears the static pointer to the currently active MSWindow.
        public static void SetFocusToDefault()
        {
            Module1.mdlWindow_setFocusToDefault();
        }

        /// Sets a flag in native code to allow a dialog to know if a ribbon popup is opening.
        public static void NotifyRibbonGroupPopupOpening()
        {
            Module1.mdlWindow_notifyRibbonGroupPopupOpening();
        }

        /// Sets a flag in native code to allow a dialog to know if the back stage is opening.
        public static void NotifyRibbonBackstageOpening()
        {
            Module1.mdlWindow_notifyRibbonBackstageOpening();
        }

        /// Sets a flag in native code to allow a dialog to know if a ribbon group popup was just closed.
        public static void NotifyRibbonGroupPopupClosed()
        {
            Module1.mdlWindow_notifyRibbonGroupPopupClosed();
        }

        /// <summary>
        /// Get the current DPI setting in MicroStation
        /// </summary>
        /// <returns>The DPI factor</returns>
        public static double GetDPIHeightFactor()
        {
            // Returned unchanged from native code; IconUtilities treats any value above 0 other
            // than 1.0 as a scaled display.
            return (Module1.mdlWindow_getDPIHeightFactor());
        }
        #endregion // PUBLIC INTERFACE

        #region PUBLIC PROPERTIES

        /// <summary>
        /// Gets a handle to the attached peer window which is an MSWindow object.
        /// </summary>
        public virtual IntPtr Handle
        {
            // The base class has no handle to report and returns IntPtr.Zero; the property is
            // virtual so a derived class can supply one.
            get { return IntPtr.Zero; }
        }

        /// <summary>
        /// Get a handle to the Owner window of the attached peer window which is a Win32 HWND.
        /// </summary>
        public virtual IntPtr Owner
        {
            get { return IntPtr.Zero; }
        }

        /// <ignore
        public virtual string IconName
        {
            get { return m_iconName; }
        }

        /// <ignore
        public IntPtr MSWinIntPtr
        {
            // Returns the raw stored pointer; IntPtr.Zero means no native window, which is the
            // same test every forwarding member here uses.
            get { return m_msWindowPtr; }
        }

        /// <summary>
        /// Gets the attachment type.
        /// </summary>
        public AttachmentType AttachmentType
        {
            get { return m_attachmentType; }
            // DetachTopLevel acts only on Peer and FreeNativeResources only on a value other than
            // None, so setting this changes what disposal tears down.
            set { m_attachmentType = value; }
        }

        /// <ignore
        public bool Modal
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_bModal;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                m_bModal = value;
            }
        }

        /// <ignore
        public bool AbsolutePosition
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_bAbsolutePosition;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                m_bAbsolutePosition = value;
            }
        }

        /// <ignore
        public unsafe bool AutoOpen
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // While attached, the native window is the source of the value and the cached
                // field is refreshed from it; while detached, the last cached or set value is
                // returned.
                if (m_msWindowPtr != IntPtr.Zero)
                {
                    bool retVal = Module1.mdlNativeWindow_isAutoOpen(MSWindowPtr);
                    m_bAutoOpen = retVal;
                }
                GC.KeepAlive(this);
                return m_bAutoOpen;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                // The value is cached first so it is kept even when no window exists; in that case
                // Debug.Assert fires in debug builds, but the setter still returns normally.
                m_bAutoOpen = value;
                if (m_msWindowPtr != IntPtr.Zero)
                {
                    Module1.mdlNativeWindow_setAutoOpen(MSWindowPtr, value);
                }
                else
                {
                    Debug.Assert(false, "AutoOpen::set - null m_msWindowPtr");
                }
                GC.KeepAlive(this);
            }
        }

        /// <ignore
        public unsafe bool NETDockable
        {
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                // Unlike AutoOpen, nothing is cached here, so setting this with no native window
                // attached has no effect.
                if (m_msWindowPtr != IntPtr.Zero)
                {
                    Module1.mdlNativeWindow_setNETDockable(MSWindowPtr, value);
                }
                GC.KeepAlive(this);
            }
        }

        /// <ignore
        public unsafe bool NETDocked
        {
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                // Like NETDockable, this is ignored while detached and is not remembered.
                if (m_msWindowPtr != IntPtr.Zero)
                {
                    Module1.mdlNativeWindow_setNETDocked(MSWindowPtr, value);
                }
                GC.KeepAlive(this);
            }
        }

        /// <ignore
        public unsafe bool AllowTransparency
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Same refresh rule as AutoOpen: the native value replaces the cached one only
                // while a window is attached.
                if (m_msWindowPtr != IntPtr.Zero)
                {
                    bool retVal = Module1.mdlNativeWindow_getAllowTransparency(MSWindowPtr);
                    m_bAllowTransparency = retVal;
                }
                GC.KeepAlive(this);
                return m_bAllowTransparency;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                // The value is always cached and pushed to the native window when one exists;
                // unlike AutoOpen, there is no assertion when detached.
                m_bAllowTransparency = value;
                if (m_msWindowPtr != IntPtr.Zero)
                {
                    Module1.mdlNativeWindow_setAllowTransparency(MSWindowPtr, value);
                }
                GC.KeepAlive(this);
            }
        }

        /// <ignore
        public bool ForwardFunctionKeys
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_bForwardFunctionKeys;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                m_bForwardFunctionKeys = value;
            }
        }

        /// <ignore
        public bool ForwardF1Key
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_bForwardF1Key;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                m_bForwardF1Key = value;
            }
        }

        /// <ignore
        public bool WindowIconFromIconName
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_bWindowIconFromIconName;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                m_bWindowIconFromIconName = value;
            }
        }

        /// <ignore
        public Size HostClientSize
        {
            get { return m_hostClientSize; }
        }

        /// <ignore
        public bool StopUndock
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_bStopUndock;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                m_bStopUndock = value;
            }
        }

        /// <ignore
        public bool StopGradientBackground
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_bStopGradientBackground;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                m_bStopGradientBackground = value;
            }
        }

        /// <ignore
        public bool ForceDockTop
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_bForceDockTop;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                m_bForceDockTop = value;
            }
        }

        /// <ignore
        public bool UseHostSize
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_bUseHostSize;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                m_bUseHostSize = value;
            }
        }

        /// <ignore
        public string ChmFile
        {
            get { return m_chmFile; }
            set { m_chmFile = value; }
        }

        /// <ignore
        public string HelpTag
        {
            get { return m_helpTag; }
            set { m_helpTag = value; }
        }

        #endregion // PUBLIC PROPERTIES

        #region IDisposable

        /// <summary>
        /// Detaches this from MicroStation if it is attached.
        /// </summary>
        private void FreeNativeResources()
        {
            // Raised for the duration of the detach so Finalizing can report whether this release
            // came without a prior Dispose(true); the finally block resets it even if Detach
            // throws.
            m_inDisposeMethod = true;
            try
            {
                // An unattached helper has nothing to release, so disposing again after a detach
                // does nothing here.
                if (AttachmentType.None != this.m_attachmentType)
                {
                    // Goes through the virtual Detach, so a derived override also runs during
                    // disposal.
                    Detach();
                }
            }
            finally
            {
                m_inDisposeMethod = false;
            }
        }

        /// <summary>
        /// Detaches this from MicroStation and frees the underlying MicroStation window.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches release native resources, but only the explicit path records
            // m_disposing, which makes Finalizing false so DetachTopLevel also unregisters from
            // the add-in; when disposing is false, the add-in reference is left untouched.
            if (disposing)
            {
                m_disposing = true;
                FreeNativeResources();
            }
            else
            {
                FreeNativeResources();
            }
        }

        /// <summary>
        /// Release resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) has already released everything, so finalization is suppressed.
            GC.SuppressFinalize(this);
        }

        #endregion // IDisposable

        #region PROTECTED METHODS

        /// <summary>
        /// Detach from MicroStation Top Level Window List
        /// </summary>
        protected virtual unsafe void DetachTopLevel()
        {
            // Only peer attachments are torn down; for any other attachment type only GC.KeepAlive
            // runs and the type is left as it was.
            if (m_attachmentType == AttachmentType.Peer)
            {
                // Skipped while Finalizing, meaning inside FreeNativeResources with no earlier
                // Dispose(true), so the add-in's disposables are not modified from that path.
                if (!this.Finalizing)
                    DetachLifetimeFromAddIn();  // The AddIn asking us to detach so don't keep the reference anymore.

                // Increments the same counter as Detach, so anything reached from the native calls
                // below sees Detaching as non-zero.
                ++m_detaching;
                try
                {
                    if (MSWindowPtr != null)
                    {
                        try
                        {
                            // Removal from the native window list happens at most once; the flag
                            // is cleared so a later detach does not remove the window again.
                            if (m_inWindowsList)
                            {
                                Module1.mdlNativeWindow_removeFromWindowList(MSWindowPtr);
                                m_inWindowsList = false;
                            }
                            // Runs while the pointer is still set, before the window is cleared
                            // and destroyed.
                            SaveCurrentPosition();
                            // freeing the MSWindow here can cause MS to crash if we don't clear our pointer to it.
                            MSWindow* temp = MSWindowPtr;
                            SetMSWindow(null);
                            Module1.mdlNativeWindow_destroyMSWindow(temp, false);
                        }
                        finally
                        {
                            // Clears the pointer again so it is zero even if list removal,
                            // position saving or destruction threw.
                            SetMSWindow(null);
                        }
                    }
                    // Marks the helper unattached, which turns later Detach and
                    // FreeNativeResources calls into no-ops.
                    m_attachmentType = AttachmentType.None;
                }
                finally
                {
                    --m_detaching;
                }
            }
            GC.KeepAlive(this);
        }

        /// <ignore
        protected virtual unsafe void SetMSWindow(MSWindow* windowP)
        {
            // A null windowP becomes IntPtr.Zero, which is how detaching marks the helper as
            // having no window.
            m_msWindowPtr = new System.IntPtr(windowP);
        }

        /// <ignore
        protected virtual unsafe void SetActivated()
        {
            if (m_msWindowPtr != IntPtr.Zero)
            {
                // Forwards a mouse-activate notification with both extra arguments zero; nothing
                // happens while detached.
                Module1.mdlNativeWindow_onMouseActivate(MSWindowPtr, 0, 0);
            }
            GC.KeepAlive(this);
        }
        #endregion // PROTECTED METHODS

        #region PROTECTED METHODS to call by derived classes
        /// <ignore
        protected bool InMicroStationProcess
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Tri-state cache: 0 means not yet computed, 1 means running inside MicroStation,
                // and -1 means not, so the process check runs once per object; for example,
                // outside MicroStation the first call stores -1 and every call returns false.
                if (m_inMicroStationProcess == 0)
                {
                    // In all cases m_inMicroStationProcess must be non-zero
                    int inMicroStationProcess = 1;
                    if (!ProcessInformation.IsMicroStation)
                    {
                        inMicroStationProcess = -inMicroStationProcess;
                    }
                    m_inMicroStationProcess = inMicroStationProcess;
                }
                // After the block above the field is never 0, so only its sign decides the result.
                return m_inMicroStationProcess != 0 && m_inMicroStationProcess > 0;
            }
        }

        /// <ignore
        protected bool Attaching
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_attaching;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                m_attaching = value;
            }
        }

        /// <ignore
        protected int Detaching
        {
            get
            {
                return m_detaching;
            }
            set
            {
                // Setting this overwrites the counter that Detach and DetachTopLevel increment and
                // decrement, and their finally blocks then adjust whatever value is present.
                m_detaching = value;
            }
        }

        /// <ignore
        protected bool InWindowsList
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_inWindowsList;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                // DetachTopLevel calls native list removal only when this is true, and clears it
                // afterward.
                m_inWindowsList = value;
            }
        }

		/// <summary>
		/// Attach the lifetime of this to an addIn's lifetime.
		/// </summary>
		protected void AttachLifetimeToAddIn (IMatchLifetime addIn)
		{
			// A null add-in is ignored, which leaves any earlier association in place.
			if (null != addIn)
			{
				// A strong field reference is kept so DetachLifetimeFromAddIn can find the same
				// add-in again.
				m_addInLifetime = addIn;
				// We attach a weak reference so that we don't hold on to it.
				addIn.Disposables.AddWeak(this);
			}
		}
		
		/// <remarks>This just breaks the attaching of this lifetime to the Addin lifetime.</remarks>
		protected void DetachLifetimeFromAddIn ()
		{
			// Copied into a local so the null check and the removal use the same reference; a
			// second call does nothing because the field has been nulled.
			IMatchLifetime addIn = m_addInLifetime;
			if (null != addIn)
			{
				addIn.Disposables.RemoveWeak(this);
				m_addInLifetime = null;
			}
		}
		
        /// <summary>
        /// Gets the IMatchLifetime object that we are associated with
        /// or null if there isn't one.
        /// </summary>
        protected IMatchLifetime OwnerAddIn
        {
            get { return m_addInLifetime; }
        }

        /// <ignore
        protected bool Finalizing
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool retVal = true;
                // True only while FreeNativeResources is running on an object that has never had
                // Dispose(true) called; for example, Dispose(false) on such an object gives
                // m_inDisposeMethod true and m_disposing false, so true, while Dispose(true) gives
                // false, and outside FreeNativeResources the result is always false.
                int ret = retVal == m_inDisposeMethod && !m_disposing ? 1 : 0;
                return ret != 0;
            }
        }
        #endregion // PROTECTED METHODS to call by derived classes
    }
}
