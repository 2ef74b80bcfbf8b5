/*
 * Computes a free station's position from slope distances to three pegs, taken as a direct and a
 * trans set, and checks the readings against that position. Calculate runs
 * Intersections.Trilateration once per set and stores the average in NewPeg. AllWithinTolerance
 * calls Calculate itself, then compares each measured distance with the distance from the computed
 * station to its peg using the ErrorTolerances in Tolerances, and records the outcome in
 * TolerenceMessage. ReadXML and WriteXML store the four pegs and six distances under a
 * freestationtrilat element.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using BrireLix.Survey.TemplateManager;
using BrireLix.Spatial;



namespace BrireLix.Survey.MineModellerSurveyCalcs
{
  public class FreeStationTrilateration : SurveyJob
  {
    public static readonly string XmlNodeName = "freestationtrilat";
    private ErrorTolerances _tolerances;
    /// <summary>
    /// Null until AllWithinTolerance first runs; that method clears it on success and appends to it
    /// on failure.
    /// </summary>
    private string _tolerenceMessage;
    /// <summary>
    /// The six measured slope distances, one per peg for each of the direct and trans sets. They
    /// must be in the same units as the peg coordinates, since they are compared with distances
    /// computed from them.
    /// </summary>
    private double _distancePeg1Direct;
    private double _distancePeg2Direct;
    private double _distancePeg3Direct;
    private double _distancePeg1Trans;
    private double _distancePeg2Trans;
    private double _distancePeg3Trans;
/// <summary>
/// ReadXML replaces all four pegs with new objects, so a Peg reference taken before a load no
/// longer belongs to this job.
/// </summary>
Peg _peg1 = new Peg();
Peg _peg2 = new Peg();
Peg _peg3 = new Peg();
Peg _fs= new Peg();
    public const string TemplateName = "FreeStationTrilateration";
    public const string JobTypeName = "FreeStation Trilateration";


    public FreeStationTrilateration()
    {
      Type = "FreeStationTrilateration";
      Description = "FreeStation Trilateration";
      _tolerances = new ErrorTolerances();
      _distancePeg1Direct = 0d;
      _distancePeg2Direct = 0d;
      _distancePeg3Direct = 0d;
      _distancePeg1Trans = 0d;
      _distancePeg2Trans = 0d;
      _distancePeg3Trans = 0d;
    }

    public ErrorTolerances Tolerances
    {
      get
      {
        return _tolerances;
      }
      set
      {
        _tolerances = value;
      }
    }

    public string TolerenceMessage
    {
      get
      {
        return _tolerenceMessage;
      }
      set
      {
        _tolerenceMessage = value;
      }
    }

    public double DistanceToPeg1Direct
    {
      get
      {
        return _distancePeg1Direct;
      }
      set
      {
        _distancePeg1Direct = value;
      }
    }

    public double DistanceToPeg2Direct
    {
      get
      {
        return _distancePeg2Direct;
      }
      set
      {
        _distancePeg2Direct = value;
      }
    }

    public double DistanceToPeg3Direct
    {
      get
      {
        return _distancePeg3Direct;
      }
      set
      {
        _distancePeg3Direct = value;
      }
    }

    public double DistanceToPeg1Trans
    {
      get
      {
        return _distancePeg1Trans;
      }
      set
      {
        _distancePeg1Trans = value;
      }
    }

    public double DistanceToPeg2Trans
    {
      get
      {
        return _distancePeg2Trans;
      }
      set
      {
        _distancePeg2Trans = value;
      }
    }

    public double DistanceToPeg3Trans
    {
      get
      {
        return _distancePeg3Trans;
      }
      set
      {
        _distancePeg3Trans = value;
      }
    }

    [TemplateFiller()]
    public Peg Peg1
    {
      get
      {
        return _peg1;
      }
      set
      {
        _peg1 = value;
      }
    }

    [TemplateFiller()]
    public Peg Peg2
    {
      get
      {
        return _peg2;
      }
      set
      {
        _peg2 = value;
      }
    }

    [TemplateFiller()]
    public Peg Peg3
    {
      get
      {
        return _peg3;
      }
      set
      {
        _peg3 = value;
      }
    }

    [TemplateFiller()]
    public Peg NewPeg
    {
      get
      {
        return _fs;
      }
      set
      {
        _fs = value;
      }
    }

    public BoundingBox Bounds
    {
      get
      {
        List<SPoint3D> ps = new List<SPoint3D>();
        ps.Add(new SPoint3D(_peg1.X, _peg1.Y, _peg1.Z));
        ps.Add(new SPoint3D(_peg2.X, _peg2.Y, _peg2.Z));
        ps.Add(new SPoint3D(_peg3.X, _peg3.Y, _peg3.Z));
        ps.Add(new SPoint3D(_fs.X, _fs.Y, _fs.Z));
        return new BoundingBox(ps);
      }
    }

    public bool AllWithinTolerance()
    {
      //calcluate the free station first
      this.Calculate();

      bool result = false;
      // The checks are skipped, leaving result false, only when X, Y and Z of the station are all
      // NaN.
      if (!(double.IsNaN(_fs.X) && double.IsNaN(_fs.Y) && double.IsNaN(_fs.Z)))
      {
        // One JoinJob is reused: each EndPoint assignment recomputes it, so the SD read right
        // after belongs to that peg.
        JoinJob jj = new JoinJob(){ StartPoint = new SPoint3D(_fs.X, _fs.Y, _fs.Z), EndPoint = new SPoint3D(_peg1.SX, _peg1.SY, _peg1.Z) };
        double p1d =  jj.SD;
        jj.EndPoint = new SPoint3D(_peg2.SX, _peg2.SY, _peg2.Z);
        double p2d = jj.SD;
        jj.EndPoint = new SPoint3D(_peg3.SX, _peg3.SY, _peg3.Z);
        double p3d =  jj.SD;

        // Each computed distance must agree with both its direct and its trans reading, with the
        // limit scaled by the measured distance, and && stops at the first failure. With class A
        // initial settings, reading 50 against computed 50.02 gives delta 0.02 over a limit of
        // 0.015 + 50/30000 ≈ 0.0167, so it fails.
        result = _tolerances.DistanceWithinTolerance(p1d - _distancePeg1Direct, _distancePeg1Direct) &&
           _tolerances.DistanceWithinTolerance(p2d - _distancePeg2Direct, _distancePeg2Direct) &&
           _tolerances.DistanceWithinTolerance(p3d - _distancePeg3Direct, _distancePeg3Direct) &&
           _tolerances.DistanceWithinTolerance(p1d - _distancePeg1Trans, _distancePeg1Trans) &&
           _tolerances.DistanceWithinTolerance(p2d - _distancePeg2Trans, _distancePeg2Trans) &&
           _tolerances.DistanceWithinTolerance(p3d - _distancePeg3Trans, _distancePeg3Trans);
      }

      if (result)
      {
            //Clear tolerences
            _tolerenceMessage = string.Empty;
      }
      else
      {
          // Every failing call appends again, so the message grows. From the initial null, the
          // first failure gives a newline followed by Tolerances Exceeded.
          _tolerenceMessage = _tolerenceMessage + Environment.NewLine + "Tolerances Exceeded";
      }

      return result;
    }

    public void Calculate()
    {
      // Trilateration is fed each peg's SX, SY and Z, and the result is written to the station's
      // X, Y and Z.
      SPoint3D _point1 = new SPoint3D(this._peg1.SX,this._peg1.SY,this._peg1.Z);
      SPoint3D _point2 = new SPoint3D(this._peg2.SX, this._peg2.SY, this._peg2.Z);
      SPoint3D _point3 = new SPoint3D(this._peg3.SX, this._peg3.SY, this._peg3.Z);

      SPoint3D fsd = Intersections.Trilateration(_point1, _point2, _point3, this._distancePeg1Direct, this._distancePeg2Direct, this._distancePeg3Direct);
      SPoint3D fst = Intersections.Trilateration(_point1, _point2, _point3, this._distancePeg1Trans, this._distancePeg2Trans, this._distancePeg3Trans);

      // The direct and trans solutions are averaged per axis, so X of 100.00 and 100.02 gives
      // 100.01. A NaN in either solution makes that coordinate NaN.
      this._fs.X = (fsd.X + fst.X) / 2;
      this._fs.Y = (fsd.Y + fst.Y) / 2;
      this._fs.Z = (fsd.Z + fst.Z) / 2;
    }

    public static FreeStationTrilateration FromXml(XmlDocument doc)
    {
      FreeStationTrilateration result = new FreeStationTrilateration();
      // The document element itself must be the freestationtrilat node, as WriteXML writes it.
      result.ReadXML(doc.DocumentElement);
      return result;
    }

    public override void ReadXML(XmlNode xn)
    {
      //do the job stuff
      XmlNode xs = xn.SelectSingleNode(SurveyJob.XmlNodeName);
      if (xs != null)
      {
        base.ReadXML(xs);
      }

      //do the fs stuff
      XmlNode fsnode = xn.SelectSingleNode("peg_fs");
      // Each peg is replaced before reading, so an absent child element yields a default peg
      // instead of keeping the previous one.
      this._fs = new Peg();
      if (fsnode != null)
      {
        _fs.ReadXML(fsnode);
      }
      
      //do peg1 stuff
      this._peg1 = new Peg();
      XmlNode ns = xn.SelectSingleNode("peg1");
      if (ns != null)
      {
        _peg1.ReadXML(ns);
      }

      //do peg2 stuff
      _peg2 = new Peg();
      XmlNode os = xn.SelectSingleNode("peg2");
      if (os != null)
      {
        _peg2.ReadXML(os);
      }

      //do peg3 stuff
      _peg3 = new Peg();
      XmlNode ps = xn.SelectSingleNode("peg3");
      if (ps != null)
      {
        _peg3.ReadXML(ps);
      }

      //do the tolerances
      XmlNode ls = xn.SelectSingleNode("tolerances");
      // This child holds only the six distances, not ErrorTolerances settings. When it is absent
      // the current distances are kept, unlike the pegs.
      if (ls != null)
      {
        this._distancePeg1Direct = XmlHelper.AttributeDouble(ls, "peg1direct", 0.0d);
        this._distancePeg2Direct = XmlHelper.AttributeDouble(ls, "peg2direct", 0.0d);
        this._distancePeg3Direct = XmlHelper.AttributeDouble(ls, "peg3direct", 0.0d);      
        this._distancePeg1Trans = XmlHelper.AttributeDouble(ls, "peg1trans", 0.0d);
        this._distancePeg2Trans = XmlHelper.AttributeDouble(ls, "peg2trans", 0.0d);
        this._distancePeg3Trans = XmlHelper.AttributeDouble(ls, "peg3trans", 0.0d);    
      }



    }

    public override void WriteXML(XmlWriter xw)
    {
      xw.WriteStartElement(FreeStationTrilateration.XmlNodeName);
      //write the job
      base.WriteXML(xw);

      //write the peg
      _fs.WriteXML(xw, "peg_fs");

      //write the peg1 node
      _peg1.WriteXML(xw, "peg1");

      //write the peg2 node
      _peg2.WriteXML(xw, "peg2");

      //write the peg node
      _peg3.WriteXML(xw, "peg3");

      //write the dist nodes
      xw.WriteStartElement("tolerances");
      // _tolerances is not written, so its settings are not restored by ReadXML; values use the
      // culture-dependent parameterless ToString.
      xw.WriteAttributeString("peg1direct", this._distancePeg1Direct.ToString());
      xw.WriteAttributeString("peg2direct", this._distancePeg2Direct.ToString());
      xw.WriteAttributeString("peg3direct", this._distancePeg3Direct.ToString());
      xw.WriteAttributeString("peg1trans", this._distancePeg1Trans.ToString());
      xw.WriteAttributeString("peg2trans", this._distancePeg2Trans.ToString());
      xw.WriteAttributeString("peg3trans", this._distancePeg3Trans.ToString());
      xw.WriteEndElement();
      xw.WriteEndElement();
    }
  }
}
