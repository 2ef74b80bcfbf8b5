/*
 * Defines two event types, flick and mouse wheel, that each copy 104 bytes of their native event
 * through the base-class sized constructor. The flick type also names eight directions, ordered
 * counterclockwise starting at Right.
 */
namespace Bentley.DgnPlatformNET
    {
    public class DgnFlickEvent : DgnButtonEvent
        {
        /// <summary>
        /// The pointer is cast to the base event type only so the shared copy constructor can read
        /// 104 bytes from the same address.
        /// </summary>
        internal unsafe DgnFlickEvent(Bentley.DgnPlatform.DgnFlickEvent* peer)
            : base((Bentley.DgnPlatform.DgnButtonEvent*)peer, 104)
            {
            }

        public enum FlickDirection
            {
            Right = 0,
            UpRight = 1,
            Up = 2,
            UpLeft = 3,
            Left = 4,
            DownLeft = 5,
            Down = 6,
            DownRight = 7,
            }
        }

    public class DgnMouseWheelEvent : DgnButtonEvent
        {
        internal unsafe DgnMouseWheelEvent(Bentley.DgnPlatform.DgnMouseWheelEvent* peer)
            : base((Bentley.DgnPlatform.DgnButtonEvent*)peer, 104)
            {
            }
        }
    }
