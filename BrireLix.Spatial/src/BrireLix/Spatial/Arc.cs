using System;
using System.Collections.Generic;

namespace BrireLix.Spatial
{
  /// <summary>
  /// This utility class represents an arc in 2 dimensions.
  /// The definition is stored in 2 vectors - the first vector represents the axis along the major axis and the
  /// second vector represents the minor axis and together they are used to calculate the semi-major and semi-minor
  /// radius.  There are then start and end angle properties that define the start and end points along the arc for
  /// this instance and a clockwise property to specify clockwiseness of the arc.  The angles are specificed in radians.
  /// </summary> 
  [Serializable]
  public sealed partial class Arc : BoundedGeometry, IVertexEnumerable2D
  {
    #region IVertexEnumerable2D Members

    public IEnumerable<SPoint2D> Vertices2D
    {
      get
      {
        // A minor axis shorter than the 2D tolerance collapses the arc to a segment, so only the
        // center and, if the major axis is not degenerate, center plus major axis are yielded. If
        // both are degenerate only the center comes back.
        if (_Vy.LengthSquared() < Parameters.TheParameters.TOLERANCE2D*Parameters.TheParameters.TOLERANCE2D)
        {
          yield return _Center;
          if (_Vx.LengthSquared() > Parameters.TheParameters.TOLERANCE2D*Parameters.TheParameters.TOLERANCE2D)
          {
            yield return _Center + _Vx;
          }
        }
        else if (_Vx.LengthSquared() < Parameters.TheParameters.TOLERANCE2D * Parameters.TheParameters.TOLERANCE2D)
        {
          yield return _Center;
          if (_Vy.LengthSquared() > Parameters.TheParameters.TOLERANCE2D * Parameters.TheParameters.TOLERANCE2D)
          {
            yield return _Center + _Vy;
          }
        }
        else if (!_ClockWise)
        {
          double step = 2*Math.PI/Parameters.TheParameters.ARC_LINE_SEGMENT_COUNT;
          double thisangle = _StartAngle;
          bool resetAngle = false;
          bool foundEnd = false;
          while (!foundEnd)
          {
            // When the start is past the end, the arc crosses zero, so the angle is first wrapped
            // back below 2π and the end test runs only after that wrap.
            if (_StartAngle <= _EndAngle)
            {
              if (thisangle > _EndAngle)
              {
                foundEnd = true;
                thisangle = _EndAngle;
              }
            }
            else
            {
              if (resetAngle)
              {
                if (thisangle > _EndAngle)
                {
                  foundEnd = true;
                  thisangle = _EndAngle;
                }
              }
              else
              {
                // The wrap is applied once; resetAngle then switches to the plain end test so the
                // walk does not wrap again. From 3π/2 to π/2 the angle passes 2π, drops near zero,
                // and stops at π/2.
                if (thisangle > 2*Math.PI)
                {
                  thisangle = thisangle - (2*Math.PI);
                  resetAngle = true;
                  if (thisangle > _EndAngle)
                  {
                    foundEnd = true;
                    thisangle = _EndAngle;
                  }
                }
              }
            }
            // The angle that was just clamped to the end is still yielded before the loop exits,
            // so the end point is always emitted.
            yield return getpoint(thisangle);
            thisangle = thisangle + step;
          }
        }
        else
        {
          double step = 2*Math.PI/Parameters.TheParameters.ARC_LINE_SEGMENT_COUNT;
          double thisangle = _StartAngle;
          bool foundEnd = false;
          bool resetAngle = false;
          while (!foundEnd)
          {
            if (_StartAngle >= _EndAngle)
            {
              if (thisangle < _EndAngle)
              {
                foundEnd = true;
                thisangle = _EndAngle;
              }
            }
            else
            {
              if (resetAngle)
              {
                if (thisangle < _EndAngle)
                {
                  foundEnd = true;
                  thisangle = _EndAngle;
                }
              }
              else
              {
                if (thisangle < 0)
                {
                  thisangle = thisangle + 2*Math.PI;
                  resetAngle = true;
                  if (thisangle < _EndAngle)
                  {
                    foundEnd = true;
                    thisangle = _EndAngle;
                  }
                }
              }
            }            
            yield return getpoint(thisangle);
            thisangle = thisangle - step;
          }
        }
      }
    }

    #endregion
  }
}
