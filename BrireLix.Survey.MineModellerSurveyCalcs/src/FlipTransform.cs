using System.Xml;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
  /// <summary>
  /// Used to define the transformation of axis: an optional swap of X and Y
  /// followed by a scale factor on each axis.
  /// </summary>
  public class FlipTransform
  {
    /// <summary>
    /// A new instance has both factors 0 until they are set or read from XML, so it maps every
    /// point to zero.
    /// </summary>
    private bool _isSwap = false;
    private double _xFactor;
    private double _yFactor;

    public FlipTransform() { }

    public bool Swap
    {
      get { return _isSwap; }
      set { _isSwap = value; }
    }

    public double XFactor
    {
      get { return _xFactor; }
      set { _xFactor = value; }
    }

    public double YFactor
    {
      get { return _yFactor; }
      set { _yFactor = value; }
    }

    /// <summary>
    /// Composition: right is applied first, then left. Two swaps cancel, and exactly one swap gives
    /// a swapped result. When left swaps, left's factors pair crosswise with right's. For example,
    /// left swap (2,3) times right swap (5,7) gives no swap with X 2*7 = 14 and Y 3*5 = 15.
    /// </summary>
    public static FlipTransform operator *(FlipTransform left, FlipTransform right)
    {
      FlipTransform result = new FlipTransform();
      if (left.Swap)
      {
        if (right.Swap)
        {
          result.XFactor = left.XFactor * right.YFactor;
          result.YFactor = left.YFactor * right.XFactor;
        }
        else
        {
          result.Swap = true;
          result.XFactor = left.XFactor * right.YFactor;
          result.YFactor = left.YFactor * right.XFactor;
        }
      }
      else
      {
        if (right.Swap)
        {
          result.Swap = true;
          result.XFactor = left.XFactor * right.XFactor;
          result.YFactor = left.YFactor * right.YFactor;
        }
        else
        {
          result.XFactor = left.XFactor * right.XFactor;
          result.YFactor = left.YFactor * right.YFactor;
        }
      }
      return result;
    }

    public FlipTransform Inverse
    {
      get
      {
        // The swap flag is kept. When swapped, the factors are exchanged as well as inverted,
        // because AppliedX scales y by XFactor. For example, swap (2,4) maps (1,3) to (6,4). The
        // inverse swap (1/4,1/2) maps (6,4) back to (1,3). A zero factor gives infinity.
        FlipTransform ft = new FlipTransform();
        ft.Swap = _isSwap;
        if (_isSwap)
        {
          ft.XFactor = 1.0d / _yFactor;
          ft.YFactor = 1.0d / _xFactor;
        }
        else
        {
          ft.XFactor = 1.0d / _xFactor;
          ft.YFactor = 1.0d / _yFactor;
        }
        return ft;
      }
    }

    public double AppliedX(double x, double y)
    {
      if (_isSwap)
      {
        return y * _xFactor;
      }
      else
      {
        return x * _xFactor;
      }
    }

    public double AppliedY(double x, double y)
    {
      if (_isSwap)
      {
        return x * _yFactor;
      }
      else
      {
        return y * _yFactor;
      }
    }

    /// <summary>
    /// Only the one coordinate this axis maps from is written. The other ref keeps its value, so
    /// callers pass in the current pair.
    /// </summary>
    public void ReverseApplyX(double value, ref double x, ref double y)
    {
      if (_isSwap)
      {
        y = value / _xFactor;
      }
      else
      {
        x = value / _xFactor;
      }
    }

    public void ReverseApplyY(double value, ref double x, ref double y)
    {
      if (_isSwap)
      {
        x = value / _yFactor;
      }
      else
      {
        y = value / _yFactor;
      }
    }

    public void ReadXML(XmlNode xn)
    {
      _isSwap = XmlHelper.AttributeBool(xn, "swap", false);
      // Missing factors default to 1, which leaves that axis unscaled.
      _xFactor = XmlHelper.AttributeDouble(xn, "xfactor", 1.0d);
      _yFactor = XmlHelper.AttributeDouble(xn, "yfactor", 1.0d);
    }

    public void WriteXML(XmlWriter xw, string nodeName = "fliptransform")
    {
      xw.WriteStartElement(nodeName);
      xw.WriteAttributeString("swap", this._isSwap.ToString());
      xw.WriteAttributeString("xfactor", _xFactor.ToString());
      xw.WriteAttributeString("yfactor", _yFactor.ToString());
      xw.WriteEndElement();
    }
  }
}
