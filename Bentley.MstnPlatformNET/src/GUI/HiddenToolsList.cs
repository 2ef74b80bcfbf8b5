/*
 * Wraps a native hidden-tools list behind a managed object. Each public member passes the stored
 * native list pointer to the matching Module1 mdlHTList_ function, returns the native result
 * unchanged, and then calls GC.KeepAlive. Dispose and the finalizer both route to
 * FreeNativeResources with the disposing flag. HiddenToolsEntry only carries a type, id and task
 * id, with no checks of its own.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Bentley.MstnPlatformNET.GUI
{
    #region HiddenToolsList

    /// <summary>
    /// Holds a resource type, numeric id and task id as independent settable values, with no
    /// validation or link to the native list.
    /// </summary>
    public class HiddenToolsEntry
    {
        #region MEMBERS

        /// <ignore>
        uint m_type;
        /// <ignore>
        int m_id;
        /// <ignore>
        string m_taskId;

        #endregion // MEMBERS

        #region PUBLIC PROPERTIES

        /// <ignore>
        public uint Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        /// <ignore>
        public int Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        /// <ignore>
        public string TaskId
        {
            get { return m_taskId; }
            set { m_taskId = value; }
        }

        #endregion // PUBLIC PROPERTIES
    }

    /// <summary>
    /// A .NET wrapper for the native HiddenToolsList class.
    /// </summary>
    public partial class HiddenToolsList : IDisposable
    {
        #region MEMBERS

        /// <summary>
        /// Passed unchanged to every mdlHTList_ call, so every member depends on it referring to a
        /// live native list.
        /// </summary>
        unsafe global::HiddenToolsList* m_nativeList;
        /// <summary>
        /// Starts null and is filled only by Initialize from the native side.
        /// </summary>
        unsafe Bentley.ReleaseMarshaller* m_marshaller = null;
        #endregion // MEMBERS

        #region PUBLIC INTERFACE
        /// <summary>
        /// Load the HiddenToolsXattribute
        /// </summary>
        public unsafe int Load()
        {
            int ret = Module1.mdlHTList_load(m_nativeList);
            // Keeps this object reachable until the native call returns, so the finalizer cannot
            // run while m_nativeList is in use; every other member follows the same pattern.
            GC.KeepAlive(this);
            return ret;
        }

        /// <ignore
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsNullList()
        {
            bool ret = Module1.mdlHTList_isNull(m_nativeList);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>
        /// Get the number of HiddenToolsId's in the HiddenToolsXattribute.
        /// </summary>
        public unsafe int Count
        {
            get
            {
                int ret = Module1.mdlHTList_getCount(m_nativeList);
                GC.KeepAlive(this);
                return ret;
            }
        }

        /// <ignore
        public unsafe int Clear()
        {
            int ret = Module1.mdlHTList_clear(m_nativeList);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>
        /// Update the HiddenToolsXattribute
        /// </summary>
        public unsafe int Update()
        {
            int ret = Module1.mdlHTList_update(m_nativeList);
            GC.KeepAlive(this);
            return ret;
        }

        /// <ignore
        public unsafe int RemoveFromList(int index)
        {
            // The index is passed straight to native code, with no range check against Count on
            // this side.
            int ret = Module1.mdlHTList_removeFromList(m_nativeList, index);
            GC.KeepAlive(this);
            return ret;
        }

        /// <ignore
        public unsafe UInt32 GetRscType()
        {
            uint ret = Module1.mdlHTList_getRscType(m_nativeList);
            GC.KeepAlive(this);
            return ret;
        }

        /// <ignore
        public unsafe int GetRscId()
        {
            int ret = Module1.mdlHTList_getRscId(m_nativeList);
            GC.KeepAlive(this);
            return ret;
        }

        /// <ignore
        public unsafe string GetTaskId()
        {
            // The native character pointer is copied into a new managed string, so the result does
            // not depend on the native buffer afterward.
            string ret = new string(Module1.mdlHTList_getTaskId(m_nativeList));
            GC.KeepAlive(this);
            return ret;
        }
        #endregion // PUBLIC INTERFACE

        #region IDisposable METHODS

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both paths call FreeNativeResources and differ only in the flag, which tells it
            // whether the call came from Dispose or from the finalizer.
            if (disposing)
                FreeNativeResources(true);
            else
                FreeNativeResources(false);
            return;
        }

        /// <summary>
        /// Release resources.
        /// </summary>
        public void Dispose()
        {
            // Explicit disposal suppresses the finalizer, so Dispose(false) does not run again for
            // this object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion // IDisposable

        #region PRIVATE METHODS
        /// <ignore
        ~HiddenToolsList()
        {
            // The finalizer uses the non-disposing path.
            Dispose(false);
        }

        /// <summary>
        /// Initialize an empty HiddenToolsList
        /// </summary>
        private unsafe void Initialize()
        {
            // Only fetches the native release marshaller; the list pointer and its contents are
            // not touched.
            m_marshaller = Module1.mdlHTList_getReleaseMarshallerP();
            GC.KeepAlive(this);
        }
        #endregion // PRIVATE METHODS
    }
    #endregion // HiddenToolsList class
}
