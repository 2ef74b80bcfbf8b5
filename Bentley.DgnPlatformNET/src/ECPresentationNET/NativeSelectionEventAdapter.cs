using Bentley.Collections;
using Bentley.EC.AbstractUI;
using Bentley.EC.Controls;
using Bentley.ECN;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET.ECPresentationNET
    {
    [ECExtension]
    public partial class NativeSelectionEventAdapter: IDelayedEventHookHandler, IAUISelectionProvider, IDisposable
        {
        // Selection provider
        private unsafe NativeSelectionProvider* m_provider;
        
        /// <summary>
        /// Interface additional parameters
        /// </summary>
        IExtendedParameters m_extendedParameters;
        
        /// <summary>
        /// Request additional parameters if exists
        /// </summary>
        public IExtendedParameters ExtendedParameters 
            {
            get 
                {
                // Created on first read and then reused, so callers always get the same parameter
                // set and any entries they add persist.
                if (null == m_extendedParameters)
                    {
                    m_extendedParameters = Bentley.Collections.ExtendedParameters.Create();
                    }
                return m_extendedParameters;
                }
            }
        /// <summary>
        /// Recursion preventor
        /// </summary>
        bool m_managedSelectionInProgress = false;
        /// <summary>
        /// Recursion preventor
        /// </summary>
        bool m_getSelectionInProgress = false;

        /// <summary>
        /// Create an IAUIDataContext from currently selected objects.
        /// </summary>
        /// <param name="selectedItems">Objects that make up the current selection set.</param>
        unsafe IAUIDataContext* GetDataContext (IEnumerable<AUIDisplayItem> selectedItems, KeyMultiSelectedEvent keyMultiSelectEvent)
            {
            // keyMultiSelectEvent must not be null. Its session and extended parameters are passed
            // to the native context.
            return Bentley.DgnPlatformNET.ECPresentationNET.DgnDisplayNetUtilities.CreateViewDataContext (keyMultiSelectEvent.Session, selectedItems, InstanceLocaterPurpose.Selection,0, keyMultiSelectEvent.ExtendedParameters);
            }
        /// <summary>
        /// Stops native selection notifications first. Then it removes this object from the delayed
        /// event hooks and from the managed selection manager on the global event hub.
        /// </summary>
        unsafe void DisconnectAndUnregister ()
            {
            ((NativeSelectionProvider*)m_provider)->UnregisterForSelectionChanges ();
            EventHookManager.UnregisterDelayedEventHook (this);
            SelectionManager.Instance().UnregisterSelectionProvider (this, GlobalSelectionHelper.EventHub);
            // Keeps the object alive until every unregister call has finished.
            GC.KeepAlive (this);
            }
        private void DisconnectAndUnregisterLeak()
            {
            DisconnectAndUnregister ();
            }
        // Selection-related
        #region Selection-related

        /// <summary>
        /// Selection currently held by this selection provider.
        /// If there is no active selection, returns an empty instance of IAUISelectionControl.
        /// </summary>
        public virtual IAUISelectionControl Selection
            { 
            get
                {
                return GetManagedSelectionFromNative (false);
                }
            }
            
        /// <summary>
        /// Sub-selection currently held by this selection provider.
        /// If there is no active selection, returns an empty instance of IAUISelectionControl.
        /// </summary>
        public virtual IAUISelectionControl SubSelection 
            { 
            get
                {
                return GetManagedSelectionFromNative(true);
                }
            }

        /// <summary>
        /// Stays null until DelayedApplicationTypes is first read.
        /// </summary>
        List<string> m_delayedApplTypes = null;
        /// <summary>
        /// Application types that selection consumers should request if they need to delay processing for active events and commands.
        /// </summary>
        public virtual ICollection<string> DelayedApplicationTypes
            {
            get
                {
                // Built once with a single entry. The same mutable list is returned each time, so
                // additions made through the collection persist.
                if (null == m_delayedApplTypes)
                    {
                        m_delayedApplTypes = new List<string>();
                        m_delayedApplTypes.Add (MultiSelectedEvent.APPLICATION);
                    }
                 return m_delayedApplTypes;
                }
            }

        /// <summary>
        /// Get the current selection
        /// </summary>
        public unsafe IAUIDataContext* GetNativeSelection([MarshalAs(UnmanagedType.U1)] Boolean subSelection)
            {
            // Shared guard with GetNativeSelectionFromManaged. A re-entrant call from either
            // method while a lookup is running gets null instead of recursing.
            if (m_getSelectionInProgress)
                {
                return null;
                }
            m_getSelectionInProgress = true;
            IAUIDataContext* context = null;
            try
                {
                // The provider pointer is passed as the listener type the native collection
                // provider expects. The subSelection flag picks selection or sub-selection.
                context = ECPresentationNETCollectionProvider_GetSelection(((ECSelectionListener*)m_provider), subSelection);
                }
            finally
                {
                // The finally block resets the guard even if the native call throws. Otherwise
                // every later call would return null.
                m_getSelectionInProgress = false;
                }
            // Keeps this object reachable until the native call has returned. This stops the
            // finalizer from unregistering the provider mid-call.
            GC.KeepAlive (this);
            return context;
            }
        /// <summary>
        /// Get the selection from managed SelectionManager
        /// </summary>
        public unsafe IAUIDataContext* GetNativeSelectionFromManaged([MarshalAs(UnmanagedType.U1)] Boolean subSelection)
            {
            if (m_getSelectionInProgress)
                {
                return null;
                }
            SelectionInfo selection = null;
            m_getSelectionInProgress = true;
            try
                {
                if (subSelection == true)
                    {
                    selection = SelectionManager.Instance().GetSubSelection (GlobalSelectionHelper.EventHub);
                    }
                else
                    {
                    selection = SelectionManager.Instance().GetSelection (GlobalSelectionHelper.EventHub);
                    }
                }
            finally
                {
                m_getSelectionInProgress = false;
                }
            // A native context is built only when the selection, its control and its display items
            // are all non-null. Anything less yields null.
            if ((null != selection) && (null != selection.SelectionControl) && (null != selection.SelectionControl.SelectedDisplayItems) )
                {
                return Bentley.DgnPlatformNET.ECPresentationNET.DgnDisplayNetUtilities.CreateViewDataContext (selection.Connection.Session, selection.SelectionControl.SelectedDisplayItems,
                    InstanceLocaterPurpose.Selection,0, selection.ExtendedParameters);
                 }
            else
                {
                return null;
                }
            }
        /// <summary>
        /// Triggers the managed selection event for the given instances.
        /// </summary>
        public unsafe void TriggerManagedSelectionEvent(ECInstanceIterable* iteratable, [MarshalAs(UnmanagedType.U1)] Boolean isSubSelection, char* selectionProviderName)
            {
            // Forwards to the four-argument overload with null as the third argument.
            TriggerManagedSelectionEvent (iteratable, isSubSelection, null, selectionProviderName);
            }
        #endregion //Selection-related

        /// <summary>
        /// Created lazily by GetInstance and shared by every caller afterwards.
        /// </summary>
        static NativeSelectionEventAdapter s_singleton = null;
        
        /// <summary>
        /// Selection provider singleton
        /// </summary>
        public static NativeSelectionEventAdapter GetInstance ()
            {
            if (s_singleton == null)
                {
                s_singleton = new NativeSelectionEventAdapter();
                }
            return s_singleton;
            }
        #region IDisposable Pattern
        
         /// <summary>
        /// Implementation for Dispose support. Depending on the hook can be called from application
        /// thread or from the finalizer thread.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)]bool disposing)
            {
            // Both branches end in DisconnectAndUnregister, so explicit disposal and finalization
            // release the native connection the same way.
            if (disposing) 
                {
                // Free any other managed objects here
                DisconnectAndUnregister ();
                }
            else
                {
                DisconnectAndUnregisterLeak();
                }
            }
        /// <summary>
        /// Implementation for IDisposable. Avoid using.
        /// </summary>
        public void Dispose ()
            {
            Dispose (true);
            // Dispose has already unregistered, so the finalizer is suppressed. This keeps it from
            // unregistering a second time.
            GC.SuppressFinalize (this);
            }
            
        /// <summary>
        /// Runs only if Dispose was never called.
        /// </summary>
        ~NativeSelectionEventAdapter ()
            {
            Dispose (false);
            }
        #endregion //IDisposable Pattern
        }
    }
