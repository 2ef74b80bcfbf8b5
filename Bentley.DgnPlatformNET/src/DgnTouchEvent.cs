/*
 * Copies a native touch event of 344 bytes into a managed button-event subclass and defines bit
 * flags for touch state. TouchInput refers to one entry of such an event by index instead of
 * copying it.
 */
using System;

namespace Bentley.DgnPlatformNET
    {
    public class DgnTouchEvent : DgnButtonEvent
        {
        internal unsafe DgnTouchEvent(Bentley.DgnPlatform.DgnTouchEvent* peer)
            : base((Bentley.DgnPlatform.DgnButtonEvent*)peer, 344)
            {
            }

        /// <summary>
        /// Each member is a distinct power of two, so states combine with bitwise OR; for example,
        /// Down plus Primary is 18.
        /// </summary>
        [Flags]
        public enum TouchFlags
            {
            Move = 1,
            Down = 2,
            Up = 4,
            InRange = 8,
            Primary = 16,
            NoCoalesce = 32,
            Pen = 64,
            Palm = 128,
            }
        }

    public class TouchInput
        {
        private DgnTouchEvent m_container;
        private int m_index;

        /// <summary>
        /// The index is stored as given; no range check against the event is done here.
        /// </summary>
        internal TouchInput(DgnTouchEvent container, int index)
            {
            m_container = container;
            m_index = index;
            }
        }
    }
