/*
 * Carries one 3D point, fixed when constructed, to PointEventDelegate handlers, which also receive
 * the IGraphics that raised the event.
 */
using System;
using BrireLix.Spatial;

namespace BrireLix.Survey.MineModellerGAL
{
    public class PointEventArgs : EventArgs
    {
        double _x, _y, _z;
        public PointEventArgs(double x, double y, double z)
        {
            _x = x; _y = y; _z= z;
        }
        public double X { get { return _x; } }
        public double Y { get { return _y; } }
        public double Z { get { return _z; } }
    }
    public delegate void PointEventDelegate(IGraphics sender, PointEventArgs args);
}
