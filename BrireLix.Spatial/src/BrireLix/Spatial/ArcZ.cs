using System;
using System.Collections.Generic;

namespace BrireLix.Spatial
{
  /// <summary>
  /// This utility class represents an arc in 3 dimensions.
  /// The definition is stored in 2 vectors - the first vector represents the axis along the major axis and the
  /// second vector represents the minor axis and together they are used to calculate the semi-major and semi-minor
  /// radius.  There are then start and end angle properties that define the start and end points along the arc for
  /// this instance and a clockwise property to specify clockwiseness of the arc.  The angles are specificed in radians.
  /// </summary>
  [Serializable]
  public sealed partial class ArcZ : BoundedGeometry, IVertexEnumerable
  {
    #region IVertexEnumerable Members

    public IEnumerable<SPoint3D> Vertices
    {
      get
      {
        // Same degenerate-axis handling as the 2D arc, with the 3D tolerance compared in squared
        // form to avoid a square root.
        if (_Vy.LengthSquared() <Parameters.TheParameters.TOLERANCE3D * Parameters.TheParameters.TOLERANCE3D)
        {
          yield return _Center;
          if (_Vx.LengthSquared() >Parameters.TheParameters.TOLERANCE3D * Parameters.TheParameters.TOLERANCE3D)
          {
            yield return _Center + _Vx;
          }
        }
        else if (_Vx.LengthSquared() <Parameters.TheParameters.TOLERANCE3D * Parameters.TheParameters.TOLERANCE3D)
        {
          yield return _Center;
          if (_Vy.LengthSquared() >Parameters.TheParameters.TOLERANCE3D * Parameters.TheParameters.TOLERANCE3D)
          {
            yield return _Center + _Vy;
          }
        }
        else if (!_ClockWise)
        {
          double step = 2* Math.PI/Parameters.TheParameters.ARC_LINE_SEGMENT_COUNT;
          double thisangle = _StartAngle;
          bool resetAngle = false;
          bool foundEnd = false;
          while (!foundEnd)
          {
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
