/*
 * Holds the thresholds that decide whether survey deltas need manual adjustment, and answers
 * within-tolerance questions against them. Distance checks go through DistanceTolerance, which
 * adds a fixed offset to a part proportional to the distance and scales the sum by the factor for
 * CurrentSurveyClass. Angle and traverse checks use fixed limits. Every check is a strict
 * comparison, so a delta exactly at the limit fails. WriteXml and ReadXml round-trip the settings
 * as attributes of one tolerances element, and ToString and FromString wrap that pair in a string.
 */
using System;
using BrireLix.Survey.TemplateManager;
using System.Xml;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
  public class ErrorTolerances
  {
    // Survey Class. A, B, and C are Global, Regional, Control
    public enum SurveyClass { A = 0, B, C };

    //manual adjustments are avoided if within these tolerances
    private bool _tapeOffsetTolerance = false;

    //manual adjustments are avoided if within these tolerances
    private double _angleTolerance = 1.0d / 30.0d;
    private double _distanceToleranceOffset = 0.015d;
    private double _distanceToleranceDenominator = 30000.0d;
    private double _tapeOffsetTo = 0.001;
    /// <summary>
    /// The Default fields are only fallbacks for ReadXml when the tape, peg or traverse attribute
    /// is absent. WriteXml never stores them, and _traverseToleranceDefault has no property, so it
    /// stays 0.1.
    /// </summary>
    private double _tapeOffsetToleranceDefault = 0.001;
    private double _pegToleranceVariance = 0.03;
    private double _pegToleranceVarianceDefault = 0.03;
    private double _traverseTolerance = 0.1;
    private double _traverseToleranceDefault = 0.1;
    private double _bClassFactor = 1.5d;
    private double _cClassFactor = 3.0;
    private SurveyClass _currentClass = SurveyClass.A;

    public ErrorTolerances() { }

    [TemplateFiller()]
    public double AngleTolerance
    {
      get
      {
        return _angleTolerance;
      }
      set
      {
        _angleTolerance = value;
      }
    }

    [TemplateFiller()]
    public double DistanceToleranceOffset
    {
      get
      {
        return _distanceToleranceOffset;
      }
      set
      {
        _distanceToleranceOffset = value;
      }
    }

    [TemplateFiller()]
    public double DistanceToleranceDenominator
    {
      get
      {
        return _distanceToleranceDenominator;
      }
      set
      {
        _distanceToleranceDenominator = value;
      }
    }

    public bool CheckTapeOffsetTolerance
    {
      get
      {
        return _tapeOffsetTolerance;
      }
      set
      {
        _tapeOffsetTolerance = value;
      }
    }

    public double TapeOffsetTolerance
    {
      get
      {
        return _tapeOffsetTo;
      }
      set
      {
        _tapeOffsetTo = value;
      }
    }

    public double TapeOffsetToleranceDefault
    {
      get
      {
        return _tapeOffsetToleranceDefault;
      }
      set
      {
        _tapeOffsetToleranceDefault = value;
      }
    }

    public double PegVarianceTolerance
    {
      get
      {
        return _pegToleranceVariance;
      }
      set
      {
        _pegToleranceVariance = value;
      }
    }

    public double PegVarianceToleranceDefault
    {
      get
      {
        return _pegToleranceVarianceDefault;
      }
      set
      {
        _pegToleranceVarianceDefault = value;
      }
    }

    public double TraverseVertAndHorTolerance
    {
      get
      {
        return _traverseTolerance;
      }
      set
      {
        _traverseTolerance = value;
      }
    }

    [TemplateFiller()]
    public double BClassFactor
    {
      get
      {
        return _bClassFactor;
      }
      set
      {
        _bClassFactor = value;
      }
    }

    [TemplateFiller()]
    public double CClassFactor
    {
      get
      {
        return _cClassFactor;
      }
      set
      {
        _cClassFactor = value;
      }
    }

    [TemplateFiller()]
    public SurveyClass CurrentSurveyClass
    {
      get
      {
        return _currentClass;
      }
      set
      {
        _currentClass = value;
      }
    }

    /// <summary>
    /// The tolerable error from the given horizontal distance or slope
    /// distance OR the given tolerence in millimetres.
    /// </summary>
    public double DistanceTolerance(double distance)
    {
      // Each branch computes the same base limit, and only B and C scale it. For distance 300 with
      // the initial settings, A gives 0.015 + 300/30000 = 0.025, B gives 0.025 * 1.5 = 0.0375 and
      // C gives 0.025 * 3 = 0.075. The sign of distance is ignored.
      switch (_currentClass)
      {
        case SurveyClass.A:
          return _distanceToleranceOffset + Math.Abs(distance) / _distanceToleranceDenominator;
        case SurveyClass.B:
          return (_distanceToleranceOffset + Math.Abs(distance) / _distanceToleranceDenominator) * _bClassFactor;
        case SurveyClass.C:
          return (_distanceToleranceOffset + Math.Abs(distance) / _distanceToleranceDenominator) * _cClassFactor;
       // Reached only for a SurveyClass value outside A, B and C, such as one parsed from a
       // numeric string; it is treated like class A.
       default:
          return _distanceToleranceOffset + Math.Abs(distance) / _distanceToleranceDenominator;
      }
    }

    /// <summary>
    /// True of false depending on whether the delta is within the standard
    /// tolerance
    /// </summary>
    public bool AngleWithinTolerance(double delta)
    {
      // The class factors do not apply to angles; only the absolute size of delta matters.
      return Math.Abs(delta) < AngleTolerance;
    }

    /// <summary>
    /// True of false depending on whether the delta is within the standard tolerance
    /// calculated from the distance passed.
    /// </summary>
    public bool DistanceWithinTolerance(double delta, double distance)
    {
      return Math.Abs(delta) < DistanceTolerance(distance);
    }


    public bool TraverseDistanceWithinTolerance(double? deltaX, double? deltaY, double? deltaZ)
    {
      if (!deltaX.HasValue || !deltaY.HasValue || !deltaZ.HasValue)
      {
        return false;
      }

      // Vertical and horizontal parts are tested separately against the same limit, the horizontal
      // one as a planar length. For example, dx 0.06 and dy 0.08 give exactly 0.1, which is not
      // below 0.1, so the result is false whatever dz is.
      return ((Math.Abs(deltaZ.Value) < _traverseTolerance) && 
          (Math.Sqrt((deltaX.Value * deltaX.Value) + (deltaY.Value * deltaY.Value)) < _traverseTolerance));
    }


    public void WriteXml(XmlWriter xw)
    {
      xw.WriteStartElement("tolerances");
      // Values are written with the parameterless ToString, which formats with the current
      // culture. Each attribute name must match ReadXml, including distancetoleranceoffset_2 for
      // the denominator.
      xw.WriteAttributeString("angletolerance", _angleTolerance.ToString());
      xw.WriteAttributeString("distancetoleranceoffset", _distanceToleranceOffset.ToString());
      xw.WriteAttributeString("distancetoleranceoffset_2", _distanceToleranceDenominator.ToString());
      xw.WriteAttributeString("b_class_factor", _bClassFactor.ToString());
      xw.WriteAttributeString("c_class_factor", _cClassFactor.ToString());
      xw.WriteAttributeString("currentclass", _currentClass.ToString());
      xw.WriteAttributeString("tapecheck", _tapeOffsetTolerance.ToString());
      xw.WriteAttributeString("tapetolerance", _tapeOffsetTo.ToString());
      xw.WriteAttributeString("pegvariancetolerance", _pegToleranceVariance.ToString());
      xw.WriteAttributeString("traversetolerance", _traverseTolerance.ToString());
      xw.WriteEndElement();
    }


    public void ReadXml(XmlNode node)
    {
      // Any other node throws before a single field changes.
      if (node.Name != "tolerances")
      {
        throw new Exception("node is not a tolerance node");
      }

      // The third argument of each call is used when the attribute is absent, so a partial element
      // still sets every field.
      _angleTolerance = XmlHelper.AttributeDouble(node, "angletolerance", 1.0d / 1800.0d);
      _distanceToleranceOffset = XmlHelper.AttributeDouble(node, "distancetoleranceoffset", 0.015d);
      _distanceToleranceDenominator = XmlHelper.AttributeDouble(node, "distancetoleranceoffset_2", 30000.0d);
      _bClassFactor = XmlHelper.AttributeDouble(node, "b_class_factor", 1.5d);
      _cClassFactor = XmlHelper.AttributeDouble(node, "c_class_factor", 3.0d);
      _tapeOffsetTolerance = XmlHelper.AttributeBool(node, "tapecheck", false);
      _tapeOffsetTo = XmlHelper.AttributeDouble(node, "tapetolerance", _tapeOffsetToleranceDefault);
      _pegToleranceVariance = XmlHelper.AttributeDouble(node, "pegvariancetolerance", _pegToleranceVarianceDefault);
      _traverseTolerance = XmlHelper.AttributeDouble(node, "traversetolerance", _traverseToleranceDefault);
      // Enum.Parse is case-sensitive here and throws on an unknown name. A numeric string is also
      // accepted, so 1 gives B.
      _currentClass = (SurveyClass)Enum.Parse(typeof(SurveyClass), 
        XmlHelper.Attribute(node, "currentclass", "A"));
    }

    public override string ToString()
    {
      System.Text.StringBuilder sb = new System.Text.StringBuilder();
      // Over a StringBuilder the writer also emits an XML declaration; disposing the writer
      // flushes into sb before it is read.
      using (System.Xml.XmlWriter xw = XmlWriter.Create(sb))
      {
        this.WriteXml(xw);
        xw.Close();
      }
      return sb.ToString();
    }

    public void FromString(string st)
    { 
      System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
      // LoadXml throws on malformed text, and ReadXml then throws if the root is not a tolerances
      // element.
      xmlDoc.LoadXml(st);
      ReadXml(xmlDoc.DocumentElement);
    }
  }
}
