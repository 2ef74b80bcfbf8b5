/*
 * Holds one 3D input sample as read-only values: a time stamp, a rotation vector with its own
 * stored magnitude, and a translation vector; each property only returns its field.
 */
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
    {
    public class Dgn3DInputEvent
        {
        private uint m_time;
        private DVector3d m_rotation;
        /// <summary>
        /// Kept as a separate value next to the rotation vector; the getter returns it as stored
        /// and does not compute it from the vector.
        /// </summary>
        private double m_rotationMagnitude;
        private DVector3d m_translation;

        public uint Time
            {
            get { return m_time; }
            }

        public DVector3d Rotation
            {
            get { return m_rotation; }
            }

        public double RotationMagnitude
            {
            get { return m_rotationMagnitude; }
            }

        public DVector3d Translation
            {
            get { return m_translation; }
            }
        }
    }
