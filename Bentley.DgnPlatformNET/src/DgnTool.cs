/*
 * Wraps a native tool object in an abstract managed base class that subclasses extend to respond
 * to input. Each instance holds a native pointer, m_native, which the two properties, InstallTool
 * and ResetCurrentQualifierMask pass to native calls, each followed by GC.KeepAlive so the wrapper
 * stays reachable until the call returns. Subclasses must implement ExitTool, OnResetButton and
 * OnDataButton. Most virtual hooks default to an empty body or a negative result (false, null, 0
 * or StatusInt.Error), and OnModelEndDrag forwards to OnDataButton. Disposal is routed through
 * Dispose(bool), which picks a release routine by whether it was called explicitly.
 */
namespace Bentley.DgnPlatformNET
{
	/// <ingroup BMAPIManagedToolsGroup />
	/// <bsistruct />
	public abstract partial class DgnTool : System.IDisposable
	{
		#region prebuild
		#endregion

		#region nested classes
		#endregion

		#region DgnTool members

		/// <ingroup BMAPIManagedToolsGroup />
		protected internal abstract void ExitTool ();
		/// <ingroup BMAPIManagedToolsGroup />
		[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
		protected internal abstract System.Boolean OnResetButton (Bentley.DgnPlatformNET.DgnButtonEvent ev);
		/// <ingroup BMAPIManagedToolsGroup />
		[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
		protected internal abstract System.Boolean OnDataButton (Bentley.DgnPlatformNET.DgnButtonEvent ev);
		/// <summary>
		/// Gives derived classes in this assembly only (private protected) the raw native pointer,
		/// returned exactly as m_native holds it at the time of the call.
		/// </summary>
		private protected unsafe Bentley.DgnPlatform.DgnTool* GetNativeP ()
		 {
			return m_native;
		}

#pragma warning disable 8618
		/// <summary>
		/// The constructor is protected, so only subclasses can create an instance, and its body is
		/// empty, so neither native field is assigned here.
		/// </summary>
		unsafe protected DgnTool ()
#pragma warning restore 8618

		{
		}

		/// <summary>
		/// Get or set the unique identifier for this tool type
		/// </summary>
		/// <value>Tool identifier.</value>
		/// <ingroup BMAPIManagedToolsGroup />
		public unsafe System.Int32 ToolId
		 {
		get {
			// The pointer is read before the native call.
			int c = Module1.dci((Bentley.DgnPlatform.DgnTool*)m_native);
		// KeepAlive after the call keeps this wrapper from being collected or finalized while
		// native code may still be using m_native; without it the object could become unreachable
		// as soon as the field has been read.
		System.GC.KeepAlive(this);
			return c;
		}
		set {
			// Same pattern as the getter: value goes to the native side together with m_native,
			// then KeepAlive holds the wrapper until the call is done.
			Module1.dcg((Bentley.DgnPlatform.DgnTool*)m_native, value);
		System.GC.KeepAlive(this);
		}
		}

		/// <summary>
		/// Get or set the resource ID of a string for the tool prompt
		/// 
		/// </summary>
		/// <value>Resource ID</value>
		/// <ingroup BMAPIManagedToolsGroup />
		public unsafe System.Int32 ToolPromptResourceId
		 {
		get {
			int c = Module1.dcj((Bentley.DgnPlatform.DgnTool*)m_native);
		System.GC.KeepAlive(this);
			return c;
		}
		set {
			Module1.dch((Bentley.DgnPlatform.DgnTool*)m_native, value);
		System.GC.KeepAlive(this);
		}
		}
		/// <ingroup BMAPIManagedToolsGroup />
		protected internal virtual System.String GetToolName ()
		 {
			// Returns null unless overridden, so callers must handle a missing name.
			return null;
		}
		/// <ingroup BMAPIManagedToolsGroup />
		[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
		protected internal virtual System.Boolean PopulateToolSettings ()
		 {
			// Returns false unless a subclass overrides it.
			return false;
		}
		/// <ingroup BMAPIManagedToolsGroup />
		[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
		protected internal virtual System.Boolean OnInstall ()
		 {
			// Returns true unless overridden; it is the only hook here that returns a fixed true.
			return true;
		}
		/// <ingroup BMAPIManagedToolsGroup />
		protected internal virtual void OnPostInstall ()
		 {
		}
		/// <ingroup BMAPIManagedToolsGroup />
		protected internal virtual void OnReinitialize ()
		 {
		}
		/// <ingroup BMAPIManagedToolsGroup />
		protected internal virtual void OnCleanup ()
		 {
		}
		/// <ingroup BMAPIManagedToolsGroup />
		protected internal virtual void DecorateScreen (Bentley.DgnPlatformNET.Viewport vp)
		 {
		}
		/// <ingroup BMAPIManagedToolsGroup />
		[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
		protected internal virtual System.Boolean OnResetButtonUp (Bentley.DgnPlatformNET.DgnButtonEvent ev)
		 {
			// Returns false, meaning not handled, following the convention documented on
			// OnModelMotion below.
			return false;
		}
		/// <ingroup BMAPIManagedToolsGroup />
		[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
		protected internal virtual System.Boolean OnDataButtonUp (Bentley.DgnPlatformNET.DgnButtonEvent ev)
		 {
			return false;
		}
		/// <param name="ev">The new location of the cursor in ev.Point</param>
		/// <returns>Return true if the event is handled, or false if the default behavior should occur.</returns>
		/// <ingroup BMAPIManagedToolsGroup />	
		[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
		protected internal virtual System.Boolean OnModelMotion (Bentley.DgnPlatformNET.DgnButtonEvent ev)
		 {
			return false;
		}
		/// <ingroup BMAPIManagedToolsGroup />
		[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
		protected internal virtual System.Boolean OnModelNoMotion (Bentley.DgnPlatformNET.DgnButtonEvent ev)
		 {
			return false;
		}
		/// <ingroup BMAPIManagedToolsGroup />
		[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
		protected internal virtual System.Boolean OnModelMotionStopped (Bentley.DgnPlatformNET.DgnButtonEvent ev)
		 {
			return false;
		}
		/// <ingroup BMAPIManagedToolsGroup />
		[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
		protected internal virtual System.Boolean OnModelStartDrag (Bentley.DgnPlatformNET.DgnButtonEvent ev)
		 {
			return false;
		}
		/// <ingroup BMAPIManagedToolsGroup />
		[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
		protected internal virtual System.Boolean OnModelEndDrag (Bentley.DgnPlatformNET.DgnButtonEvent ev)
		 {
			// Unlike the other motion hooks, ending a drag forwards the same event to the abstract
			// OnDataButton. Unless this is overridden, a drag release therefore behaves like a
			// data button press, and its result decides what this hook returns.
			return OnDataButton (ev);
		}
		/// <ingroup BMAPIManagedToolsGroup />
		[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
		protected internal virtual System.Boolean OnMouseWheel (Bentley.DgnPlatformNET.DgnMouseWheelEvent ev)
		 {
			return false;
		}
		/// <ingroup BMAPIManagedToolsGroup />
		[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
		protected internal virtual System.Boolean OnModifierKeyTransition ([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean wentDown, System.Int32 key)
		 {
			// wentDown is marshaled as a one-byte bool, like the return values; key is ignored by
			// this default.
			return false;
		}
		/// <ingroup BMAPIManagedToolsGroup />
		[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
		protected internal virtual System.Boolean On3DInputEvent (Bentley.DgnPlatformNET.Dgn3DInputEvent ev)
		 {
			return false;
		}
		/// <ingroup BMAPIManagedToolsGroup />
		[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
		protected internal virtual System.Boolean DisableEditAction ()
		 {
			return false;
		}
		/// <ingroup BMAPIManagedToolsGroup />
		protected internal virtual Bentley.StatusInt PerformEditAction (System.Int32 index)
		 {
			// Reports failure for every index, including out-of-range ones, because the default
			// performs no action.
			return Bentley.StatusInt.Error;
		}
		/// <ingroup BMAPIManagedToolsGroup />
		[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
		protected internal virtual System.Boolean OnPreFilterButtonEvent (Bentley.DgnPlatformNET.Viewport __unnamed000, [System.Runtime.InteropServices.Out] out System.Boolean testDefault)
		 {
			// The out parameter must be assigned on every path, so it is set to false along with
			// the false result.
			testDefault = false;
			return false;
		}
		/// <ingroup BMAPIManagedToolsGroup />
		[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
		protected internal virtual System.Boolean OnTouch (Bentley.DgnPlatformNET.DgnTouchEvent ev)
		 {
			return false;
		}
		/// <ingroup BMAPIManagedToolsGroup />
		[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
		protected internal virtual System.Boolean OnGestureNotify (Bentley.DgnPlatformNET.IndexedViewport A_0, System.Int64 A_1)
		 {
			return false;
		}
		/// <ingroup BMAPIManagedToolsGroup />
		[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
		protected internal virtual System.Boolean OnGesture (Bentley.DgnPlatformNET.DgnGestureEvent ev)
		 {
			return false;
		}
		/// <ingroup BMAPIManagedToolsGroup />
		[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
		protected internal virtual System.Boolean OnFlick (Bentley.DgnPlatformNET.DgnFlickEvent ev)
		 {
			return false;
		}
		/// <ingroup BMAPIManagedToolsGroup />
		protected internal virtual System.Int32 OnTabletQuerySystemGestureStatus (Bentley.DgnPlatformNET.DgnButtonEvent ev)
		 {
			// Returns 0 unless overridden.
			return 0;
		}
		/// <summary>
		/// Installs this tool, replacing any current tool.
		/// 
		/// </summary>
		/// <ingroup BMAPIManagedToolsGroup />
		public unsafe Bentley.StatusInt InstallTool ()
		 {
			// The native status is cast directly to StatusInt, so its numeric codes pass through
			// unchanged. KeepAlive follows for the same reason as in the properties.
			StatusInt c = (Bentley.StatusInt)Module1.dck(m_native);
		System.GC.KeepAlive(this);
			return c;
		}
		/// <ingroup BMAPIManagedToolsGroup />
		public unsafe void ResetCurrentQualifierMask (System.UInt32 mask)
		 {
			// mask is passed on as a raw UInt32 without any checks.
			Module1.dcl(m_native, mask);
		System.GC.KeepAlive(this);
		}

		/// <summary>
		/// Native pointer shared by GetNativeP, both properties, InstallTool and
		/// ResetCurrentQualifierMask.
		/// </summary>
		private unsafe Bentley.DgnPlatform.DgnTool* m_native;
		private unsafe Bentley.ReleaseMarshaller* m_marshaller;

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions] 
		protected virtual void Dispose ([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean A_0)
		 {
			// A_0 is true on the explicit Dispose() path. The false branch is the finalization
			// case, so each kind of teardown gets its own release routine.
			if (A_0)
			 {
				ReleaseOnDispose ();
			}
			else
			 {
				ReleaseOnFinalize ();
			}
		}
		/// <ingroup BMAPIManagedToolsGroup />
		public void Dispose ()
		 {
			// Runs the disposal branch first. SuppressFinalize then stops the runtime from
			// finalizing the object afterward, which would otherwise run a second release through
			// the false branch.
			Dispose (true);
			System.GC.SuppressFinalize (this);
		}
		#endregion

		#region custom code
		#endregion
	}
}
