/*
 * Captures a native button event as a managed copy of its bytes, so the managed object keeps its
 * data after the native memory is gone. The public factory and the internal constructor copy a
 * fixed 96 bytes. Derived event types pass their own larger sizes through the protected
 * constructor.
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
    {
    public class DgnButtonEvent
        {
        private protected byte[] m_data;

        internal unsafe DgnButtonEvent(Bentley.DgnPlatform.DgnButtonEvent* peer)
            {
            m_data = new byte[96];
            Marshal.Copy(new IntPtr(peer), m_data, 0, 96);
            }

        private protected unsafe DgnButtonEvent(Bentley.DgnPlatform.DgnButtonEvent* peer, ulong size)
            {
            // The cast to int keeps sizes such as 104, 152 or 344 unchanged; the copy reads that
            // many bytes starting at peer.
            int length = (int)size;
            m_data = new byte[length];
            Marshal.Copy(new IntPtr(peer), m_data, 0, length);
            }

        /// <summary>
        /// Returns the stored array itself, not a copy, so changes made by a caller show up in this
        /// event.
        /// </summary>
        internal byte[] RawBytes
            {
            get { return m_data; }
            }

        /// <summary>
        /// The pointer must address at least 96 readable bytes; the returned event holds its own
        /// copy of them.
        /// </summary>
        public static unsafe DgnButtonEvent ConstructFromNative(IntPtr nativeButtonEvent)
            {
            return new DgnButtonEvent((Bentley.DgnPlatform.DgnButtonEvent*)nativeButtonEvent.ToPointer());
            }

        public enum CoordinateSource
            {
            User = 0,
            Precision = 1,
            TentativePoint = 2,
            ElementSnap = 3,
            }
        }
    }
