using Bentley.EC.AbstractUI;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET.ECPresentationNET
    {
    // hosting/implementing commands
    #region ECEntityCommand support
           //--------------------------------------
        // Command Manager Extension-related
#region Command Manager Extension-related

            public partial class NativeCommandManagerAdapterExtension : IAUICommandManagerExtension, IAUIMultiItemCommandManagerExtension, IAUICommandConnectionlessExecutorExtension, IDisposable
        {
        /// <summary>
        /// Native command wrapper provider held by this extension.
        /// </summary>
        private unsafe ECPresentationNETCmdWrapperProvider* m_mgr;

        private void DisconnectAndUnregisterLeak()
            {
            DisconnectAndUnregister();
            }

        // IAUICommandManagerExtension
        #region IAUICommandManagerExtension
        /// <summary>
        /// Get the commands for the current selection
        /// </summary>
        /// <param name="selectionControl">a control containing the current selection to provide commands for.</param>
        /// <param name="context">additional parameters used to retrieve the command list.</param>
        /// <returns>the list of commands.</returns>
        public virtual AUICommandItemList GetCommandItems (ECSession session, IAUISelectionControl selectionControl, Bentley.Collections.IExtendedParameters context)
            {
            // A null or empty selection returns null before validation, and the context is not
            // touched.
            if ((selectionControl == null) || (selectionControl.SelectedDisplayItemsCount == 0))
                return null;
            // A caller-supplied context is modified in place, because its "DisplayItems" entry is
            // replaced below.
            if (context == null)
                context = Bentley.Collections.ExtendedParameters.Create();
            if (!DgnDisplayNetUtilities.ValidateDisplayItems(session, selectionControl.SelectedDisplayItems, context))
                {
                // Keeps this object reachable through validation so the finalizer cannot release
                // the native manager during the call.
                GC.KeepAlive (this);
                return null;
                }
            // Any earlier entry is removed so the key holds only this call's display items.
            if (context.ContainsKey("DisplayItems"))
                {
                context.Remove("DisplayItems");
                }
            // If the item list is null, the key stays absent after the removal above.
            if (selectionControl.SelectedDisplayItems != null)
                context.Add("DisplayItems", selectionControl.SelectedDisplayItems);
            // The command list is built from native data for a selection data source. It uses the
            // same context that now carries the display items.
            AUICommandItemList cl = DgnDisplayNetUtilities.CreateCommandsFromNative(session, new NativeCommandDataAdapter(session, DataSourceType.DataSourceType_Selection , context), context, false);
            GC.KeepAlive (this);
            return cl;
            }

        /// <summary>
        /// Get the commands for the specified AUIDisplayItem.
        /// </summary>
        /// <param name="displayItem">item to provide command for.</param>
        /// <param name="context">additional parameters used to retrieve the command list.</param>
        /// <returns>the list of commands.</returns>
        public virtual AUICommandItemList GetCommandItems (ECSession session, AUIDisplayItem displayItem, Bentley.Collections.IExtendedParameters context)
            {
            // A single item is wrapped in a one-element list so it goes through the same
            // validation and command path as a multi-item selection.
            IList<AUIDisplayItem>  selectedItems = new List<AUIDisplayItem>();
            if (context == null)
                context = Bentley.Collections.ExtendedParameters.Create();

            selectedItems.Add(displayItem);

            // A null item returns null, and no command lookup is made.
            if (displayItem == null)
                return null;
            if (!DgnDisplayNetUtilities.ValidateDisplayItems(session, selectedItems, context))
                {
                GC.KeepAlive (this);
                return null;
                }
            if (context.ContainsKey("DisplayItems"))
                {
                context.Remove("DisplayItems");
                }
            // Any earlier "DisplayItems" entry was removed above, so the key holds only this
            // one-item list.
            context.Add("DisplayItems", selectedItems);
            AUICommandItemList rv =  DgnDisplayNetUtilities.CreateCommandsFromNative (session, new NativeCommandDataAdapter(session, DataSourceType.DataSourceType_Selection , context), context, false);
            GC.KeepAlive (this);
            return rv;
            }
 #endregion //IAUICommandManagerExtension

         // IAUIMultiItemCommandManagerExtension
        #region IAUIMultiItemCommandManagerExtension
        /// <summary>
        /// Execute the command with the specified Id.
        /// This will be called if the command had a value for its ClassId.
        /// </summary>
        /// <param name="connection">Connection that this command should be executed for and which contains the custom set that this command should use.</param>
        /// <param name="commandId">Id of command to execute.</param>
        /// <param name="parameters">addition parameters used during execution.</param>
        [return:MarshalAs(UnmanagedType.U1)]
        public virtual bool ExecuteCommand (RepositoryConnection connection, string commandId, Bentley.Collections.IExtendedParameters parameters)
            {
            // Connection-based execution. It shares DoExecuteCommand with the connectionless
            // overload.
            bool rv = DoExecuteCommand (connection, commandId, parameters);
            GC.KeepAlive (this);
            return rv;
            }

        #endregion //IAUIMultiItemCommandManagerExtension

        // IAUICommandConnectionExecutorExtension:
        #region IAUICommandConnectionExecutorExtension
        /// <summary>
        /// Execute the command with the specified Id.
        /// This will be called if the command's ClassId was empty, and non-repository based custom sets were supported
        /// by the extension.
        /// </summary>
        /// <param name="commandId">Id of command to execute.</param>
        /// <param name="parameters">addition parameters used during execution.</param>
        [return:MarshalAs(UnmanagedType.U1)]
        public virtual bool ExecuteCommand (string commandId, Bentley.Collections.IExtendedParameters parameters)
            {
            // Connectionless path: DoExecuteCommand receives a null connection.
            bool rv = DoExecuteCommand (null, commandId, parameters);
            GC.KeepAlive (this);
            return rv;
            }
        #endregion // IAUICommandConnectionExecutorExtension

#endregion //Command Manager Extension-related
        #region IDisposable Pattern
        
        /// <summary>
        /// Implementation for Dispose support. Depending on the hook can be called from application
        /// thread or from the finalizer thread.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)]bool disposing)
            {
            // Both branches reach DisconnectAndUnregister, so the result does not depend on
            // disposing.
            if (disposing) 
                {
                // Free any other managed objects here
                DisconnectAndUnregisterLeak ();
                }
            else
                {
                DisconnectAndUnregister();
                }
            }
        /// <summary>
        /// Implementation for IDisposable. Avoid using.
        /// </summary>
        public void Dispose ()
            {
            Dispose (true);
            // Disposal has already disconnected, so the finalizer is suppressed to avoid a second
            // disconnect.
            GC.SuppressFinalize (this);
            }
            
        ~NativeCommandManagerAdapterExtension()
            {
            Dispose (false);
            }
        #endregion //IDisposable Pattern
        }
    #endregion //ECEntityCommand support
    }
