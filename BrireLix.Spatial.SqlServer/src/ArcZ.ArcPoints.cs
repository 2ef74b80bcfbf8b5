/*
 * Turns an arc, stored as a center, two axis vectors _Vx and _Vy, start and end angles and a
 * direction flag, into a lazy sequence of points. An axis shorter than the 3D tolerance yields
 * just the center and possibly one axis tip. Otherwise the angle advances by a full turn divided
 * by ARC_LINE_SEGMENT_COUNT, and each angle goes through PointAtAngle. The final step is clamped
 * so the end angle itself is emitted.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Segmented Arc
    /// </summary>
    public sealed partial class ArcZ : BoundedGeometry, IVertexEnumerable
    {
        private IEnumerable<SPoint3D> GetArcPoints()
        {
            // Comparing squared lengths against the squared tolerance avoids a square root.
            if (_Vy.LengthSquared()<Parameters.TheParameters.TOLERANCE3D*Parameters.TheParameters.TOLERANCE3D){
                yield return _Center;
                if (_Vx.LengthSquared()>Parameters.TheParameters.TOLERANCE3D*Parameters.TheParameters.TOLERANCE3D){
                    yield return _Center + _Vx;
                }
                yield break;
            }
            // This is reached only when _Vy is usable, and it mirrors the case above for a
            // collapsed _Vx.
            if (_Vx.LengthSquared() < Parameters.TheParameters.TOLERANCE3D * Parameters.TheParameters.TOLERANCE3D){
                yield return _Center;
                if (_Vy.LengthSquared() > Parameters.TheParameters.TOLERANCE3D * Parameters.TheParameters.TOLERANCE3D){
                    yield return _Center+_Vy;
                }
                yield break;
            }
            if (_ClockWise==false){
                double _Interval=Math.PI*2/Parameters.TheParameters.ARC_LINE_SEGMENT_COUNT;
                double _Angle=_StartAngle;
                bool _Wrapped=false;
                bool _EndReached=false;
                while(!_EndReached){
                    // When start <= end no 2π seam is crossed, so the walk stops once it passes
                    // the end. For example, with a step of π/2, start 0 and end 1, it emits 0,
                    // then clamps 1.571 to 1 and emits that.
                    if (_StartAngle<=_EndAngle){
                        if (_Angle>_EndAngle){
                            _EndReached=true;
                            _Angle=_EndAngle;
                        }
                    }else{
                        if (_Wrapped==true){
                            if (_Angle>_EndAngle){
                                _EndReached=true;
                                _Angle=_EndAngle;
                            }
                        }else{
                            // When start > end the walk must cross 2π first: subtracting 2π once
                            // wraps it, and only then may the end test fire. For example, with
                            // start 5, end 1 and step 1.571, it emits 5, then 0.288 (from 6.571),
                            // then 1.
                            if (_Angle>Math.PI*2){
                                _Angle -=Math.PI*2;
                                _Wrapped=true;
                                if (_Angle>_EndAngle){
                                    _EndReached=true;
                                    _Angle=_EndAngle;
                                }
                            }
                        }
                    }
                    yield return PointAtAngle(_Angle);
                    _Angle += _Interval;
                }
            }else
            {
                double _Interval = Math.PI * 2 / Parameters.TheParameters.ARC_LINE_SEGMENT_COUNT;
                double _Angle = _StartAngle;
                bool _Wrapped = false;
                bool _EndReached = false;
                while (!_EndReached)
                {
                    // The clockwise walk mirrors the branch above: the angle falls, the seam is at
                    // 0 and the end test checks for an angle below the end angle.
                    if (_StartAngle >= _EndAngle)
                    {
                        if (_Angle < _EndAngle)
                        {
                            _EndReached = true;
                            _Angle = _EndAngle;
                        }
                    }
                    else
                    {
                        if (_Wrapped == true)
                        {
                            if (_Angle < _EndAngle)
                            {
                                _EndReached = true;
                                _Angle = _EndAngle;
                            }
                        }
                        else
                        {
                            if (_Angle < 0)
                            {
                                _Angle += Math.PI*2;
                                _Wrapped = true;
                                if (_Angle < _EndAngle)
                                {
                                    _EndReached = true;
                                    _Angle = _EndAngle;
                                }
                            }
                        }
                    }
                    yield return PointAtAngle(_Angle);
                    _Angle -= _Interval;
                }
                
            }
        }
    }
}
