/*
 * Event data holding two points and a handled flag. The constructor stores both points and clears
 * the flag. Every property has a setter, so a handler given this instance can replace either point
 * or set Handled. Whoever raised the event can then read the changed values.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Bentley.MstnPlatformNET.GUI
{
    /// <summary>
    /// MicroStation Attach to Host Event Arguments
    /// </summary>
    public class AttachingToHostEventArgs : System.EventArgs
    {
        private Point m_attachPoint;
        private Point m_cornerBuffer;
        private bool  m_handled;

        public AttachingToHostEventArgs (Point attachPoint, Point cornerBuffer)
            {
            m_attachPoint = attachPoint;
            m_cornerBuffer = cornerBuffer;
            // Handled starts false and only becomes true when someone sets the property.
            m_handled = false;
            }

        public Point AttachPoint
            {
            get { return m_attachPoint; }
            set { m_attachPoint = value; }
            }

        public Point CornerBuffer
            {
            get { return m_cornerBuffer; }
            set { m_cornerBuffer = value; }
            }

        public bool Handled
            {
            get { return m_handled; }
            set { m_handled = value; }
            }
        }
    }
