/*
 * Copies a native gesture event of 152 bytes into a managed button-event subclass. Callers can
 * wrap it in a GestureInfo, which keeps a reference back to the event rather than its own copy of
 * the data.
 */
namespace Bentley.DgnPlatformNET
    {
    public class DgnGestureEvent : DgnButtonEvent
        {
        internal unsafe DgnGestureEvent(Bentley.DgnPlatform.DgnGestureEvent* peer)
            : base((Bentley.DgnPlatform.DgnButtonEvent*)peer, 152)
            {
            }

        /// <summary>
        /// Each call creates a new wrapper, and every wrapper refers to this same event.
        /// </summary>
        public GestureInfo GetInfo()
            {
            return new GestureInfo(this);
            }

        public enum GestureId
            {
            Begin = 1,
            End = 2,
            Zoom = 3,
            Pan = 4,
            Rotate = 5,
            TwoFingerTap = 6,
            PressAndTap = 7,
            /// <summary>
            /// Shares value 7 with PressAndTap, so the two cannot be told apart by their number.
            /// </summary>
            Rollover = 7,
            }
        }

    public class GestureInfo
        {
        private DgnGestureEvent m_container;

        internal GestureInfo(DgnGestureEvent container)
            {
            m_container = container;
            }
        }
    }
