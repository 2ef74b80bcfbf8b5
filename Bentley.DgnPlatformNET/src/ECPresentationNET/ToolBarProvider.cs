/*
 * Exposes one cached toolbar of commands from an MSAUICommandManagerExtension and runs those
 * commands as native display commands, both on demand and in response to key multi-selection
 * events. The toolbar provider registers itself with the command executor and the event hook
 * manager when constructed, and removes itself when disposed. It is reachable through a static
 * instance, which the static ResetCommands uses to undo zoom, isolate and transparency state. The
 * remaining classes wrap native pointers and share one dispose pattern: Dispose(true) calls
 * Destroy, while the finalizer path calls dtor. ProgressMeter forwards each call to its native
 * meter only while that pointer is non-null.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using Bentley.ECN;
using Bentley.Collections;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;
using Bentley.ECObjects.MixedMode;
using Bentley.EC.Controls;
using Bentley.EC.AbstractUI;
using Bentley.DgnPlatform;
using System.IO.Compression;
using Bentley.ECObjects.Diagnostics;

namespace Bentley.DgnPlatformNET.ECPresentationNET
{
#region ToolBarProvider
/// <summary>
/// Acts as toolbar provider, command executor extension and event hook handler at once, so one
/// instance ties toolbar contents to both command execution and selection events.
/// </summary>
public class ToolBarProvider : IECBToolBarProvider, IAUICommandExecutorExtension, IEventHookHandler, IDisposable
{
    /// <summary>
    /// Creates the command manager extension on first use and returns the same object afterwards,
    /// so the toolbar and the event handlers read and change the same Isolate, Zoom and Transparent
    /// flags.
    /// </summary>
    internal MSAUICommandManagerExtension GetCommandExtension()
        {
        if (null == m_commandManager)
            m_commandManager = new MSAUICommandManagerExtension();

        return m_commandManager;
        }
    
    /// <summary>
    /// Holds the most recently constructed provider; ResetCommands does nothing while it is null.
    /// </summary>
    private static ToolBarProvider s_instance;
    internal static ToolBarProvider Instance { get { return s_instance; } }

    /// <summary>
    /// Cached one-element toolbar array, built on the first successful GetToolBars call.
    /// </summary>
    private AUICommandItemList[] m_instanceToolBar;
    private MSAUICommandManagerExtension m_commandManager;

    /// <summary>
    /// Registration happens in the constructor, so a provider takes part in command execution and
    /// event hooks as soon as it exists.
    /// </summary>
    public ToolBarProvider ()
        {
        s_instance = this;
        
        AUICommandExecutor commandExecutor = AUICommandExecutor.GetInstance();
        commandExecutor.RegisterExtension (this);

        // The array is static, so every new instance reassigns it; it restricts this extension to
        // the multi-select event application.
        m_appTypes = new String[] { MultiSelectedEvent.APPLICATION };
            
        EventHookManager.RegisterEventHook (this);
        }   
 
    public void Dispose ()
        {
        Dispose (true);
        GC.SuppressFinalize (this);
        }

    /// <summary>
    /// Unregisters from both managers. The static instance is cleared only if it still points to
    /// this object, so disposing an older provider leaves a newer one reachable.
    /// </summary>
    protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing)
        {
        if (disposing)
            {
            EventHookManager.UnregisterEventHook (this);
            AUICommandExecutor.GetInstance().UnregisterExtension (this);
            if (s_instance == this)
                s_instance = null;
            }
        }

    #region IECBToolBarProvider Members
    /// <summary>
    /// The extended parameters are used only when the toolbar is first built; later calls return
    /// the cached array and ignore them.
    /// </summary>
    public virtual AUICommandItemList[] GetToolBars(ECSession session, IExtendedParameters extendedParameters)
        {
        AUICommandItemList[] instanceToolBar = m_instanceToolBar;
        if (null == instanceToolBar)
            {
            AUICommandItemList commands = GetCommandExtension().GetCommands(extendedParameters);
            // A null command list is not cached, so the next call asks the command extension
            // again. The object cast compares references and bypasses any overloaded == operator.
            if (null == (object)commands)
                return null;

            m_instanceToolBar = new AUICommandItemList[1];
            m_instanceToolBar[0] = commands;
            instanceToolBar = m_instanceToolBar;
            }

        return instanceToolBar;
        }
    #endregion

    #region IAUICommandExecutorExtension Members        
    /// <summary>
    /// Returned by ApplicationTypes to name the applications whose commands this extension
    /// executes.
    /// </summary>
    private static string[] m_appTypes = null;
    public virtual string[] ApplicationTypes { get { return m_appTypes; } }

    /// <summary>
    /// Runs the command against the current selection control. A sub-selection wins over the main
    /// selection, and if neither exists the native call receives a null control.
    /// </summary>
    [return : MarshalAs (UnmanagedType.U1)]
    public virtual bool ExecuteCommand (RepositoryConnection connection, string commandID, IExtendedParameters parameters)
        {
        IAUISelectionControl selControl;

        SelectionInfo selectionInfo = SelectionManager.Instance().GetSelection(GlobalSelectionHelper.EventHub);
        SelectionInfo subSelectionInfo = SelectionManager.Instance().GetSubSelection(GlobalSelectionHelper.EventHub);
                // in Appserver and In-memory Display, you can't get selection information for following scenario: enable viewport.zoom, attach display to a view, and do right click for the first time
        if (subSelectionInfo != null)
            selControl = subSelectionInfo.SelectionControl;
        else if (selectionInfo != null)
            selControl = selectionInfo.SelectionControl;
        else
            selControl = null;

        bool rc = ConvertNative.ExecuteDisplayCommand(connection.Session, connection, selControl, commandID, true, this, parameters);
        // Keeps this provider reachable until the native command, which received it as an
        // argument, has returned.
        GC.KeepAlive(this);
        return rc;
        }
    #endregion 
 
    #region IEventHookHandler Members
    /// <summary>
    /// Handles only key-selection hooks from the multi-select application, and returns true when
    /// the event is consumed. Events from other applications or with other hook codes return false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
	public virtual bool EventCallback(string application, int hookCode, object args, ref int returnCode)
        {
        if (application == MultiSelectedEvent.APPLICATION && hookCode == (int) MultiSelectedEvent.WellknownHooks.HOOKCODE_KEYSELECTION)
            {
            KeyMultiSelectedEvent keyMultiSelectedEvent = args as KeyMultiSelectedEvent;

            // Events that have a sub-selection still queued are not consumed, and the method
            // returns false.
            if (null != keyMultiSelectedEvent && false == keyMultiSelectedEvent.SubSelectionInAQueue)
                {
                MSAUICommandManagerExtension commandExt = GetCommandExtension();

                if (!commandExt.Isolate && !commandExt.Zoom && !commandExt.Transparent)
                    {
                    // nothing to do if none of the correponding extended parameters are set.
                    return true; 
                    }
                
                // The toolbar is fetched with null parameters and must hold at least three items.
                // Item 0 runs first, then item 2, then item 1.
                AUICommandItemList toolBar = GetCommandExtension().GetCommands(null);

                if (null == toolBar)
                    return false;

                AUICommandItem commandItem;
                AUICommandItem jumpCommandItem;
                AUICommandItem doCommandItem;

                // Each item's arguments are created on demand, then receive the event's tree
                // parameters before the item runs against the event's session, connection and
                // selection control. Results of the three native calls are ignored.
                jumpCommandItem = toolBar[0];
                
                if (null == jumpCommandItem.CommandArgs)
                    jumpCommandItem.CommandArgs = ExtendedParameters.Create();

                TreeParametersAccessor.SetIn(jumpCommandItem.CommandArgs, keyMultiSelectedEvent.ExtendedParameters);                        
                ConvertNative.ExecuteDisplayCommand(keyMultiSelectedEvent.Session, keyMultiSelectedEvent.RepositoryConnection, keyMultiSelectedEvent.SelectionControl, jumpCommandItem.CommandId, false, this, jumpCommandItem.CommandArgs);

                doCommandItem = toolBar[2];

                if (null == doCommandItem.CommandArgs)
                    doCommandItem.CommandArgs = ExtendedParameters.Create();

                TreeParametersAccessor.SetIn(doCommandItem.CommandArgs, keyMultiSelectedEvent.ExtendedParameters);                        
                ConvertNative.ExecuteDisplayCommand(keyMultiSelectedEvent.Session, keyMultiSelectedEvent.RepositoryConnection, keyMultiSelectedEvent.SelectionControl, doCommandItem.CommandId, false, this, doCommandItem.CommandArgs);

                commandItem = toolBar[1];

                if (null == commandItem.CommandArgs)
                    commandItem.CommandArgs = ExtendedParameters.Create();

                TreeParametersAccessor.SetIn(commandItem.CommandArgs, keyMultiSelectedEvent.ExtendedParameters);                        
                ConvertNative.ExecuteDisplayCommand(keyMultiSelectedEvent.Session, keyMultiSelectedEvent.RepositoryConnection, keyMultiSelectedEvent.SelectionControl, commandItem.CommandId, false, this, commandItem.CommandArgs);                        

                GC.KeepAlive(this);
                return true;
                }

            return false;
            }

        GC.KeepAlive(this);
        return false;
        }
    #endregion

    /// <summary>
    /// Fixed priority reported to the event hook manager.
    /// </summary>
    public virtual int Priority { get { return 5000;  } }

    /// <summary>
    /// Undoes display state on the static instance. Nothing runs unless an instance exists, at
    /// least one of Isolate, Zoom or Transparent is set, and the toolbar is available.
    /// </summary>
    public static void ResetCommands(IExtendedParameters parameters)
        {
        if (null != s_instance)
            {
            MSAUICommandManagerExtension commandExt = s_instance.GetCommandExtension();
            
            if (commandExt.Isolate || commandExt.Zoom || commandExt.Transparent)
                {
                AUICommandItemList toolBar = commandExt.GetCommands(null);

                if (null != toolBar)
                    {
                    AUICommandItem resetCommandItem;
                    AUICommandItem showCommandItem;

                    // With Transparent set, item 0 runs with a null connection and an empty
                    // selection adapter, so it does not depend on any current selection.
                    if(commandExt.Transparent)                        
                        {                        
                        resetCommandItem = toolBar[0];

                        if (null == resetCommandItem.CommandArgs)
                            resetCommandItem.CommandArgs = ExtendedParameters.Create();

                        TreeParametersAccessor.SetIn(resetCommandItem.CommandArgs, parameters);                        
                        ConvertNative.ExecuteDisplayCommand(GlobalSelectionHelper.Session, null, new AUISelectionControlAdapter(null, 0), resetCommandItem.CommandId, true, s_instance, resetCommandItem.CommandArgs);
                        }

                    // Zoom is cleared whenever this point is reached, while Isolate and
                    // Transparent keep their values here.
                    commandExt.Zoom = false;

                    // With Isolate set, item 2 runs the same way as item 0, with the caller's
                    // parameters copied into its arguments.
                    if (commandExt.Isolate)
                        {
                        showCommandItem = toolBar[2];

                        if (null == showCommandItem.CommandArgs)
                            showCommandItem.CommandArgs = ExtendedParameters.Create();

                        TreeParametersAccessor.SetIn(showCommandItem.CommandArgs, parameters);                        
                        ConvertNative.ExecuteDisplayCommand(GlobalSelectionHelper.Session, null, new AUISelectionControlAdapter(null, 0), showCommandItem.CommandId, true, s_instance, showCommandItem.CommandArgs);
                        }
                    }
                }
            }
        }
    }
    #endregion
}

public partial class NativeCommandDataAdapter : NamedValueAccessor<NativeCommandDataAdapter, NativeCommandDataAdapter>, IDisposable
        {
        private ECSession m_session;

        /// <summary>
        /// Raw native command pointer; the copy constructor shares it with another adapter.
        /// </summary>
        unsafe private IUICommand* m_nativeCommand; 

        private int m_purpose;
        private int m_count;

        /// <summary>
        /// Copies purpose, session and native pointer from the other adapter, so both adapters
        /// refer to the same native command. m_count is not copied.
        /// </summary>
        public unsafe NativeCommandDataAdapter(NativeCommandDataAdapter adapter)
        {
            m_purpose = adapter.GetPurpose();
            m_session = adapter.GetSession();
            m_nativeCommand = adapter.GetNativeCommand();
        }

        /// <summary> 
        /// Constructor for Native Command Wrapper object used to populate command list
        /// </summary>
        public NativeCommandDataAdapter(ECSession session, int purpose, IExtendedParameters parameters)
        {
            // The parameters argument is not stored, and the native command pointer stays null on
            // this path.
            m_purpose = purpose;
            m_session = session;
        }

        private void dtor()
            {
            }

        public ECSession GetSession()
        {
            return m_session;
        }

        public int GetPurpose()
        {
            return m_purpose;
        }

        public int GetCount()
        {
            return m_count;
        }

        unsafe public IUICommand* GetNativeCommand()
        {
            return m_nativeCommand;
        }

        /// <summary>
        /// The attribute lets corrupted-state exceptions raised by native cleanup reach handlers in
        /// this method. An explicit dispose runs Destroy; the finalizer path runs only dtor.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                Destroy();
            }
            else
            {
                dtor();
            }
        }

        public sealed override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        }

namespace Bentley.DgnPlatformNET.ECPresentationNET
{
[ECExtension]
public partial class NativeLocalizationProviderAdapterExtension : AUILocalizationExtension, IDisposable
    {

    /// <summary>
    /// Native resource provider pointer owned by this extension.
    /// </summary>
    unsafe DgnResourceProvider* m_provider;

    /// <summary>
    /// Explicit disposal and finalization both end up in dtor, because Destroy only forwards to it.
    /// </summary>
    private void Destroy()
        {
        dtor();
        }

#region IDisposable Members

    ///<summary> 
    /// Disposes the unmanaged resources
    /// </summary>
    public sealed override void Dispose()
        {
        Dispose(true);

        GC.SuppressFinalize(this);
        }

    /// <summary>
    /// Same split as the other wrappers: Destroy for Dispose(true), dtor for the finalizer path.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        if(disposing)
            {
            Destroy();
            }
        else
            {
            dtor();
            }
        }
#endregion
    }
}

namespace Bentley.DgnPlatformNET
{
public partial class ProgressMeter : IDisposable
    {
    /// <summary>
    /// Native meter pointer; null means the meter is released or was never created, and every
    /// member then does nothing.
    /// </summary>
    unsafe private Bentley.DgnPlatform.IDgnProgressMeter* m_progressMeter;
    unsafe private Bentley.ReleaseMarshaller* m_marshaller;

    /// <summary>
    /// Destructor
    /// </summary>
    unsafe private void dtor()
        {
        // Reads the field into a local once, so the null check and the release act on the same
        // pointer.
        IDgnProgressMeter* pProgressMeter = m_progressMeter;

        if (pProgressMeter != null)
            {
            // Releases the meter through the stored marshaller.
            DgnPlatform_IDgnProgressMeter_Release_WithMarshalling(m_marshaller, pProgressMeter);
            // Nulling the field makes a repeated dtor call, and any later meter call, a no-op.
            m_progressMeter = null;
            // Keeps the wrapper reachable until the release has finished, so the finalizer cannot
            // run dtor on the same pointer at the same time.
            GC.KeepAlive(this);
            }
        }


    #region IDisposable Members

    /// <summary>
    /// Dispose the unmanaged resources
    /// </summary>
    public void Dispose()
        {
        Dispose(true);
        GC.SuppressFinalize(this);
        }
    #endregion

    /// <summary>
    /// Explicit disposal calls Destroy, while the finalizer path calls dtor, which releases the
    /// meter directly.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        if(disposing)
            {
            Destroy();
            }
        else
            {
            dtor();
            }
        }

    /// <summary>
    /// Returns null instead of constructing a meter when either the boxed owner window or the title
    /// is null.
    /// </summary>
    public static ProgressMeter CreateProgressMeter(System.ValueType ownerWindow, String windowTitle, ProgressMeterDisplayOptions displayOptions)
        {
        if ((null == ownerWindow) || (null == windowTitle))
            return null;

        return new ProgressMeter(ownerWindow, windowTitle, displayOptions);
        }

    /// <summary>
    /// Add additional tasks to track
    /// </summary>
    /// <param name="numTasksToAdd"></param>
    unsafe public void AddTasks(uint numTasksToAdd)
        {
        // Adding tasks is skipped once the meter has been released.
        IDgnProgressMeter* pProgressMeter = m_progressMeter;

        if (pProgressMeter != null)
            {
            DgnPlatform_IDgnProgressMeter_AddTasks(pProgressMeter, numTasksToAdd);
            // Keeps this object alive across the native call, so finalization cannot release the
            // meter while the call is still running.
            GC.KeepAlive(this);
            }
        }

    /// <summary>
    /// Update the progress meter to indicate progress in the current task
    /// </summary>
    unsafe public void UpdateTaskProgress()
        {
        IDgnProgressMeter* pProgressMeter = m_progressMeter;

        if (pProgressMeter != null)
            {
            DgnPlatform_IDgnProgressMeter_UpdateTaskProgress(pProgressMeter);
            GC.KeepAlive(this);
            }
        }

    /// <summary>
    /// Indicate that the current task is complete.
    /// </summary>
    unsafe public void OnTaskComplete()
        {
        IDgnProgressMeter* pProgressMeter = m_progressMeter;

        if (pProgressMeter != null)
            {
            DgnPlatform_IDgnProgressMeter_OnTaskComplete(pProgressMeter);
            GC.KeepAlive(this);
            }
        }

    /// <summary>
    /// Hide the progress meter.
    /// </summary>
    unsafe public void Hide()
        {
        IDgnProgressMeter* pProgressMeter = m_progressMeter;

        if (pProgressMeter != null)
            {
            DgnPlatform_IDgnProgressMeter_Hide(pProgressMeter);
            GC.KeepAlive(this);
            }
        }

    /// <summary>
    /// Determine if the user aborted by pressing cancel button or Ctrl+Delete
    /// </summary>
    /// <returns>true if aborted, otherwise returns false</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe public bool WasAborted()
        {
        IDgnProgressMeter* pProgressMeter = m_progressMeter;

        // A released or missing meter reports false, meaning not aborted, so callers that loop on
        // this result keep running.
        if (null == pProgressMeter)
            return false;

        bool rc = DgnPlatform_IDgnProgressMeter_WasAborted(pProgressMeter);
        GC.KeepAlive(this);
        return rc;
        }    
    }
}
