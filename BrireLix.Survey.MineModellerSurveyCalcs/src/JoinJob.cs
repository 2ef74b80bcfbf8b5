/*
 * Models a straight line between two 3D points and keeps values derived from it: line, unit and
 * side vectors, HA, BearingSouth, VA, SD, HD and VD. Every start and end coordinate setter stores
 * its value, raises _startSet and calls EnsureUpdate. EnsureUpdate recomputes every derived value
 * from the fields and clears the flag, so derived values are current after any set. SStartX,
 * SStartY, SEndX and SEndY convert through Peg.CartesianToSurvey to and from the stored Cartesian
 * fields. ReadXML assigns fields directly and then forces one recompute, while WriteXML stores
 * only names and coordinates.
 */
using System;
using BrireLix.Survey.TemplateManager;
using System.Xml;
using BrireLix.Spatial;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
  /// <summary>
  /// A bit of a misnomer, Join Job just represents a line between two survey points.
  /// 
  /// </summary>
  public class JoinJob : SurveyJob
  {
    public const string TemplateName = "JoinJob";
    public const string JobName = "JoinJob";
    private string _startName = string.Empty;
    private string _endName = string.Empty;
    /// <summary>
    /// Raised by every start and end coordinate setter and cleared by EnsureUpdate after it
    /// recomputes.
    /// </summary>
    private bool _startSet = false;
    private SPoint3D _startPoint;
    private SPoint3D _endPoint;
    private SPoint3D _lineVector;
    private SPoint3D _unitVector;
    private SPoint3D _sideVector;
    private double _startX;
    private double _startY;
    private double _startZ;
    private double _endX;
    private double _endY;
    private double _endZ;
    private double _va;
    private double _ha;
    private double _bearingSouth;
    private double _sd;
    private double _hd;
    private double _vd;

    public JoinJob() { }

    /// <summary>
    /// Name of starting point as entered by user (Not used in calcs)
    /// </summary>
    public string StartPointName
    {
      get {return _startName;}
      set {_startName = value;}
    }

    /// <summary>
    /// Name of end point as entered by user (not used in calcs)
    /// </summary>
    public string EndPointName
    {
      get { return _endName; }
      set { _endName = value; }
    }

    /// <summary>
    /// Get or Set a Spoint for start.
    /// </summary>
    public SPoint3D StartPoint
    {
      // Returns a new SPoint3D built from the fields, so changing the returned point does not
      // reach this job; assign StartPoint again instead.
      get { return new SPoint3D(_startX, _startY, _startZ); }
      set
      {
        _startX = value.X;
        _startY = value.Y;
        _startZ = value.Z;
        _startSet = true;
        EnsureUpdate();
      }
    }

    /// <summary>
    /// Get or Set a spoint for end.
    /// </summary>
    public SPoint3D EndPoint
    {
      get { return new SPoint3D(_endX, _endY, _endZ); }
      set
      {
        _endX = value.X;
        _endY = value.Y;
        _endZ = value.Z;
        _startSet = true;
        EnsureUpdate();
      }
    }

    private void EnsureUpdate()
    {
      if (_startSet)
      {
        // EndPoint and StartPoint rebuild points from the fields, so the vector always uses the
        // latest coordinates, even when only one component was set.
        _lineVector = EndPoint - StartPoint;
        _unitVector = _lineVector.Normalize();
        SPoint3D normal = new SPoint3D(0d, 0d, 1d);
        _sideVector = (_unitVector * normal).Normalize(); //cross product
        _ha = _lineVector.AzimuthDegrees();
        // HA becomes 90 minus the azimuth and BearingSouth 270 minus it, so azimuth 30 gives HA 60
        // and BearingSouth 240. Neither is wrapped into 0 to 360, so azimuth 120 gives HA -30.
        _ha = -(_ha - 90);
        _bearingSouth = 270 - _lineVector.AzimuthDegrees();
        _va = _lineVector.ZenithDegrees();
        _sd = _lineVector.Length();
        // VA is taken as degrees and converted to radians for the trig, so SD 10 with VA 30 gives
        // HD 8.660 and VD 5.
        _hd = _sd * Math.Cos(_va / 180 * Math.PI);
        _vd = _sd * Math.Sin(_va / 180 * Math.PI);
        // Cleared last, so getters that call EnsureUpdate skip the work until a setter raises the
        // flag again.
        _startSet = false;
      }
    }

    public SPoint3D SideVector
    {
      get 
      {
        // On a new job with no point set the flag is clear, so this returns the field's default.
        EnsureUpdate();
        return _sideVector; 
      }
    }

    public SPoint3D UnitLineVector
    {
      get 
      {
        EnsureUpdate();
        return _unitVector;
      }
    }

    public SPoint3D LineVector
    {
      get
      {
        EnsureUpdate();
        return _lineVector;
      }
    }

    public double StartX
    {
      get
      {
        return _startX;
      }
      set
      {
        _startX = value;
        _startSet = true;
        EnsureUpdate();
      }
    }

    public double SStartX
    {
      get
      {
        // Peg.CartesianToSurvey takes both Cartesian coordinates because it may draw this survey
        // value from either.
        return Peg.CartesianToSurvey.AppliedX(_startX, _startY);
      }
      set
      {
        // ReverseApplyX takes both coordinates by ref and may change either one, so both are
        // copied in and written back before the recompute.
        double x = _startX;
        double y = _startY;
        Peg.CartesianToSurvey.ReverseApplyX(value, ref x, ref y);
        _startX = x;
        _startY = y;
        _startSet = true;
        EnsureUpdate();
      }
    }

    public double StartY
    {
      get
      {
        return _startY;
      }
      set
      {
        _startY = value;
        _startSet = true;
        EnsureUpdate();
      }
    }

    public double SStartY
    {
      get
      {
        return Peg.CartesianToSurvey.AppliedY(_startX, _startY);
      }
      set
      {
        double x = _startX;
        double y = _startY;
        // As in SStartX, the survey value may land in either Cartesian field, so both are
        // round-tripped.
        Peg.CartesianToSurvey.ReverseApplyY(value, ref x, ref y);
        _startX = x;
        _startY = y;
        _startSet = true;
        EnsureUpdate();
      }
    }

    public double StartZ
    {
      get
      {
        return _startZ;
      }
      set
      {
        _startZ = value;
        _startSet = true;
        EnsureUpdate();
      }
    }

    public double EndX
    {
      get
      {
        return _endX;
      }
      set
      {
        _endX = value;
        _startSet = true;
        EnsureUpdate();
      }
    }

    public double SEndX
    {
      get
      {
        return Peg.CartesianToSurvey.AppliedX(_endX, _endY);
      }
      set
      {
        double x = _endX;
        double y = _endY;
        Peg.CartesianToSurvey.ReverseApplyX(value, ref x, ref y);
        _endX = x;
        _endY = y;
        _startSet = true;
        EnsureUpdate();
      }
    }

    public double EndY
    {
      get
      {
        return _endY;
      }
      set
      {
        _endY = value;
        _startSet = true;
        EnsureUpdate();
      }
    }

    public double SEndY
    {
      get
      {
        return Peg.CartesianToSurvey.AppliedY(_endX, _endY);
      }
      set
      {
        double x = _endX;
        double y = _endY;
        Peg.CartesianToSurvey.ReverseApplyY(value, ref x, ref y);
        _endX = x;
        _endY = y;
        _startSet = true;
        EnsureUpdate();
      }
    }

    public double EndZ
    {
      get
      {
        return _endZ;
      }
      set
      {
        _endZ = value;
        _startSet = true;
        EnsureUpdate();
      }
    }

    public BoundingBox Bounds
    {
      get
      {
        // The box spans only the two end points.
        return new BoundingBox( new SPoint3D[] { StartPoint, EndPoint } );
      }
    }

    [TemplateFiller(RenderType=RenderType.Degrees)]
    public double VA
    {
      get
      {
        EnsureUpdate();
        return _va;
      }
    }

    [TemplateFiller(RenderType=RenderType.Degrees)]
    public double HA
    {
      get
      {
        // HA, BearingSouth, SD, HD and VD do not call EnsureUpdate. ReadXML recomputes them
        // after loading, so they are current. A value set here is overwritten at
        // the next recompute.
        return _ha;
      }
      set
      {
        _ha = value;
      }
    }

    [TemplateFiller(RenderType=RenderType.Degrees)]
    public double BearingSouth
    {
      get
      {
        return _bearingSouth;
      }
      set
      {
        _bearingSouth = value;
      }
    }

    public double SD
    {
      get
      {
        return _sd;
      }
      set
      {
        _sd = value;
      }
    }

    public double HD
    {
      get
      {
        return _hd;
      }
      set
      {
        _hd = value;
      }
    }

    public double VD
    {
      get
      {
        return _vd;
      }
      set
      {
        _vd = value;
      }
    }

    public override void ReadXML(XmlNode xn)
    {
      //do the job stuff
      XmlNode xs = xn.SelectSingleNode(SurveyJob.XmlNodeName);
      if (xs != null)
      {
        base.ReadXML(xs);
      }

      //do the start stuff
      XmlNode start = xn.SelectSingleNode("start");
      if (start != null)
      {
        // Fields are assigned directly, bypassing the setters, so nothing is recomputed yet. An
        // absent start or end element keeps the current values and names.
        _startName = XmlHelper.Attribute(start, "name", string.Empty);

        _startX = XmlHelper.AttributeDouble(start, "x", 0d);
        _startY = XmlHelper.AttributeDouble(start, "y", 0d);
        _startZ = XmlHelper.AttributeDouble(start, "z", 0d);
      }

      //do the end stuff
      XmlNode end = xn.SelectSingleNode("end");
      if (end != null)
      {
        _endName = XmlHelper.Attribute(end, "name", string.Empty);

        _endX = XmlHelper.AttributeDouble(end, "x", 0d);
        _endY = XmlHelper.AttributeDouble(end, "y", 0d);
        _endZ = XmlHelper.AttributeDouble(end, "z", 0d);
      }

      //recalculate!
      _startSet = true;
      // The flag is raised by hand because the direct assignments above left it as it was. Without
      // it, EnsureUpdate could skip and leave HA, SD and the rest stale.
      EnsureUpdate();
    }

    /// <summary>
    /// The element is named StandardSegmentJob, and ReadXML does not check the name of the node it
    /// receives.
    /// </summary>
    public override void WriteXML(XmlWriter xw)
    {
      //start segment element
      xw.WriteStartElement("StandardSegmentJob");

      //write the job
      base.WriteXML(xw);

      //write the start node
      xw.WriteStartElement("start");
      xw.WriteAttributeString("name", _startName);
      // Only names and coordinates are written, using the culture-dependent parameterless
      // ToString; derived values are rebuilt on reading.
      xw.WriteAttributeString("x", _startX.ToString());
      xw.WriteAttributeString("y", _startY.ToString());
      xw.WriteAttributeString("z", _startZ.ToString());
      xw.WriteEndElement();

      //write the end node
      xw.WriteStartElement("end");
      xw.WriteAttributeString("name", _endName);
      xw.WriteAttributeString("x", _endX.ToString());
      xw.WriteAttributeString("y", _endY.ToString());
      xw.WriteAttributeString("z", _endZ.ToString());
      xw.WriteEndElement();

      //wrap up
      xw.WriteEndElement();
    }
  }
}
