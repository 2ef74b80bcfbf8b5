/*
 * Collects three lists of geometry-backed measurement items (perimeters, pillars and text fields)
 * and derives report figures from them: summed areas, a height, volumes as height times area,
 * remaining values as perimeter minus pillar, and mass as remaining volume times density. Each
 * figure has a plain form from Geometry.Area and a projected form from the 2D projection of each
 * geometry. WithinPerimeters tests a geometry against 2D copies of the perimeters, which
 * StartTestWithin builds and caches and which WithinPerimeters builds itself only when the cache
 * is empty. ReadXML and WriteXML convert the lists, the fixed height and the base job data to and
 * from an AreaReport element.
 */
using System;
using System.Collections.Generic;
using BrireLix.Spatial;
using BrireLix.Survey.TemplateManager;
using System.Xml;
using System.ComponentModel;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
  /// <summary>
  /// Job whose figures are exposed through TemplateFiller properties; every derived property is
  /// recomputed from the lists on each read, so nothing has to be refreshed after editing an item.
  /// </summary>
  public class AreaReportJob : SurveyJob
  {
    /// <summary>
    /// Same text as the root element name that WriteXML writes.
    /// </summary>
    public const string TemplateName = "AreaReport";

    /// <summary>
    /// A single measurement item (Perimeter, Pillar or text field)
    /// </summary>
    public class MeasureItem
    {
      private object m_ExternalGeometry;
      private long m_ID;
      private Geometry m_Geo;
      /// <summary>
      /// Level and Type start empty rather than null, which is also what ReadXML falls back to when
      /// the attribute is absent.
      /// </summary>
      private string m_Level = string.Empty;
      private string m_Type = string.Empty;
      /// <summary>
      /// Set by UpdateWorkings from the geometry, or directly through the Text setter until the
      /// geometry next changes.
      /// </summary>
      private string m_Text;

      public object ExternalGeometry
      {
        get { return m_ExternalGeometry; }
        set { m_ExternalGeometry = value; }
      }

      [TemplateFiller]
      public long ID
      {
        get { return m_ID; }
        set { m_ID = value; }
      }

      public Geometry Geometry
      {
        get { return m_Geo; }
        // Assigning a geometry also re-derives Text, so a Text value set by hand earlier is
        // overwritten.
        set 
        { 
          m_Geo = value;
          UpdateWorkings();
        }
      }

      /// <summary>
      /// Derives Text from the geometry: a GraphicText gives its text, and a GraphicTextZ takes
      /// precedence when the geometry is one. Any other geometry, or null, leaves Text null.
      /// </summary>
      private void UpdateWorkings()
      {
        // XYZ text
        GraphicText gt = m_Geo as GraphicText;
        if (gt != null)
          m_Text = gt.Text;
        else
          m_Text = null;

        //  XYZ grid label
        GraphicTextZ gtz = m_Geo as GraphicTextZ;
        // The else-if keeps the text taken from a GraphicText that is not also a GraphicTextZ, and
        // clears it only when neither cast succeeded.
        if (gtz != null)
          m_Text = gtz.Text;
        else if (gt == null)
          m_Text = null;
      }

      [TemplateFiller]
      public string Level
      {
        get { return m_Level; }
        set { m_Level = value; }
      }
      [TemplateFiller]
      public string Type
      {
        get { return m_Type; }
        set { m_Type = value; }
      }
      [TemplateFiller(RenderType = RenderType.Float, Decimals = 2)]
      public double Area
      {
        // These geometry measures return 0 when there is no geometry, so the job totals simply
        // skip such items.
        get { return m_Geo != null ? m_Geo.Area() : 0; }
      }
      [TemplateFiller(RenderType = RenderType.Float, Decimals = 2)]
      public double ProjectedArea
      {
        // Area of the geometry after Project2D, as opposed to its area in the plane of the
        // geometry itself.
        get { return m_Geo != null ? m_Geo.Project2D().Area() : 0; }
      }
      [TemplateFiller(RenderType = RenderType.Float, Decimals = 2)]
      public double Volume
      {
        get { return m_Geo != null ? m_Geo.Volume() : 0; }
      }
      [TemplateFiller(RenderType = RenderType.Float, Decimals = 2)]
      public double Length
      {
        get { return m_Geo != null ? m_Geo.Length() : 0; }
      }

      [TemplateFiller]
      public string Text
      {
        get { return m_Text; }
        set { m_Text = value; }
      }

      [TemplateFiller(RenderType = RenderType.Float, Decimals = 2)]
      public double? TextValue
      {
        // Numeric value of Text, or null when Text is null or does not parse; double.TryParse here
        // uses the current culture's number format.
        get
        {
          if (m_Text == null)
            return null;

          double value;
          if (double.TryParse(m_Text, out value))
            return value;
          else
            return null;
        }
      }

      /// <summary>
      /// Missing attributes fall back to id 0 and empty Level and Type; an absent or empty Geometry
      /// element gives a null geometry.
      /// </summary>
      public void ReadXML(XmlNode xn)
      {
        m_ID = XmlHelper.AttributeLong(xn, "id", 0);
        m_Level = XmlHelper.Attribute(xn, "Level", string.Empty);
        m_Type = XmlHelper.Attribute(xn, "Type", string.Empty);
        string areaString = XmlHelper.InnerText(xn, "Geometry", string.Empty);
        if (string.IsNullOrEmpty(areaString))
          m_Geo = null;
        else
          m_Geo = Geometry.FromWKT(areaString);
        // The fields are assigned directly, bypassing the Geometry setter, so UpdateWorkings is
        // called here to derive Text.
        UpdateWorkings();
      }

      public void WriteXML(XmlWriter xw)
      {
        xw.WriteStartElement("Item");
        xw.WriteAttributeString("id", m_ID.ToString());
        xw.WriteAttributeString("Level", m_Level.ToString());
        xw.WriteAttributeString("Type", m_Type.ToString());
        // The Geometry element is omitted for a null geometry, which ReadXML reads back as null.
        if (m_Geo != null)
        {
          xw.WriteStartElement("Geometry");
          xw.WriteValue(m_Geo.ToString());
          xw.WriteEndElement();
        }
        xw.WriteEndElement();
      }
    }
        

    /// <summary>
    /// BindingList raises list-change notifications, so bound views follow additions and removals.
    /// </summary>
    private BindingList<MeasureItem> m_Perimeters = new BindingList<MeasureItem>();
    private BindingList<MeasureItem> m_Pillars = new BindingList<MeasureItem>();
    private BindingList<MeasureItem> m_TextFields = new BindingList<MeasureItem>();
    /// <summary>
    /// Null FixedHeight lets Height fall back to the average of the text fields; null Density makes
    /// both mass figures null.
    /// </summary>
    private double? m_FixedHeight;
    private double? m_Density;
    /// <summary>
    /// Fraction, not an area: with checkArea, more than this share of a geometry's projected area
    /// must overlap a perimeter.
    /// </summary>
    private double m_MinPillarArea = 0.9;


    /// <summary>
    /// Read only text properties
    /// </summary>

    [TemplateFiller]
    public BindingList<MeasureItem> Perimeters { get { return m_Perimeters; } }

    [TemplateFiller]
    public BindingList<MeasureItem> Pillars { get { return m_Pillars; } }

    [TemplateFiller]
    public int PillarCount { get { return m_Pillars.Count; } }

    [TemplateFiller]
    public BindingList<MeasureItem> TextFields { get { return m_TextFields; } }

    [TemplateFiller(RenderType = RenderType.Float, Decimals = 2)]
    public double? FixedHeight { get { return m_FixedHeight; } set { m_FixedHeight = value; } }
    [TemplateFiller(RenderType = RenderType.Float, Decimals = 2)]
    public double? Density { get { return m_Density; } set { m_Density = value; } }

    [TemplateFiller(RenderType = RenderType.Float, Decimals = 2)]
    public double? Mass { get {
        // Null when either Density or RemainingVolume is null. For example, a remaining volume of
        // 200 at density 2 gives 400.
        return m_Density != null && RemainingVolume != null ? RemainingVolume * m_Density : null; } 
    }
    [TemplateFiller(RenderType = RenderType.Float, Decimals = 2)]
    public double? ProjectedMass
    {
      get
      {
        return m_Density != null && ProjectedRemainingVolume != null ? ProjectedRemainingVolume * m_Density : null;
      }
    }
    /// <summary>
    /// Parameter to check if pillars "touch" a perimeter
    /// </summary>
    public double MinimumPillarArea
    {
      get { return m_MinPillarArea; }
      set { m_MinPillarArea = value; }
    }

    /// <summary>
    /// Cache of 2D perimeter projections for WithinPerimeters; it is not updated when Perimeters
    /// changes, so call StartTestWithin after editing that list.
    /// </summary>
    List<Geometry> m_ReducedPerimeters = new List<Geometry>();

    /// <summary>
    /// Initialiase WithinPerimeters test
    /// </summary>
    public void StartTestWithin()
    {
      // Perimeters without a geometry are skipped and add nothing to the cache.
      m_ReducedPerimeters.Clear();
      foreach (MeasureItem mi in m_Perimeters)
      {
        if (mi.Geometry != null)
          m_ReducedPerimeters.Add(mi.Geometry.Project2D());
      }
    }

    /// <summary>
    /// check if geo is wholly or partly within a perimeter
    /// </summary>
    public bool WithinPerimeters(Geometry geo, bool checkArea = false)
    {
      // Lazy build when the cache is empty. If no perimeter has a geometry, the cache stays empty,
      // so it is rebuilt on every call and the result is false.
      if (m_ReducedPerimeters.Count == 0)
        StartTestWithin();
      Geometry reducedGeo = geo.Project2D();

      if (checkArea)
      {
        foreach (Geometry peri in m_ReducedPerimeters)
        {
          // Overlap share of the tested geometry. For example, a 10 m² pillar with 9.5 m² inside a
          // perimeter gives 0.95, which passes the default 0.9, while 8 m² gives 0.8 and fails.
          if (peri.Intersection(reducedGeo).Area() / reducedGeo.Area() > m_MinPillarArea)
          {
            return true;
          }
        }
      }
      else
      {
        foreach (Geometry peri in m_ReducedPerimeters)
        {
          // Only a return value of exactly 1 from Intersects counts as touching.
          if (peri.Intersects(reducedGeo) == 1)
          {
            return true;
          }
        }
      }
      // False when no perimeter passes the chosen test.
      return false;
    }

    /// <summary>
    /// Bounds of all perimeters
    /// </summary>
    public BoundingBox Bounds
    {
      get
      {
        // Starts from BoundingBox.Null and unions each perimeter's bounds, so with no perimeter
        // geometry the result stays BoundingBox.Null.
        BoundingBox bb = BoundingBox.Null;
        foreach (MeasureItem mi in Perimeters)
        {
          if (mi.Geometry != null)
            bb = bb.Union(mi.Geometry.Bounds());
        }
        return bb;
      }
    }
    
    /// <summary>
    /// Height of pillars - average height of all text fields, or fixed height
    /// </summary>
    [TemplateFiller(RenderType = RenderType.Float, Decimals = 2)]
    public double? Height { get
      {
        // A fixed height overrides the text-field average entirely.
        if (m_FixedHeight != null)
          return m_FixedHeight;

        // Only text fields whose Text parses as a number are counted. For example, "2.0", "3.0"
        // and "abc" give (2.0 + 3.0) / 2 = 2.5.
        int count = 0;
        double? sum = 0.0;
        foreach(MeasureItem mi in TextFields)
        {
          double? v = mi.TextValue;
          if (v != null)
          {
            sum += v;
            count++;
          }
        }
        // Null when no text field parses, which in turn makes all volume and mass figures null.
        return count > 0 ? sum / count : null;
      }
    }

    /// <summary>
    /// Area teams claim of perimeters
    /// </summary>
    [TemplateFiller(RenderType = RenderType.Float, Decimals = 2)]
    public double? PerimeterArea
    {
      get
      {
        // Starts at 0.0 and adds non-null doubles, so the sum is never null and an empty list
        // gives 0.
        double? area = 0.0;
        foreach (MeasureItem mi in Perimeters)
        {
          area += mi.Area;
        }
        return area;
      }
    }


    /// <summary>
    /// Area teams claim of perimeters
    /// </summary>
    [TemplateFiller(RenderType = RenderType.Float, Decimals = 2)]
    public double? ProjectedPerimeterArea
    {
      get
      {
        double? area = 0.0;
        foreach (MeasureItem mi in Perimeters)
        {
          area += mi.ProjectedArea;
        }
        return area;
      }
    }

    /// <summary>
    /// Total area of pillars
    /// </summary>
    [TemplateFiller(RenderType = RenderType.Float, Decimals = 2)]
    public double? PillarArea
    {
      get
      {
        // Same summation over the pillars, using each item's own area; an empty list gives 0.
        double? area = 0.0;
        foreach (MeasureItem mi in Pillars)
        {
          area += mi.Area;
        }
        return area;
      }
    }

    /// <summary>
    /// Total area of pillars
    /// </summary>
    [TemplateFiller(RenderType = RenderType.Float, Decimals = 2)]
    public double? ProjectedPillarArea
    {
      get
      {
        double? area = 0.0;
        foreach (MeasureItem mi in Pillars)
        {
          area += mi.ProjectedArea;
        }
        return area;
      }
    }

    /// <summary>
    /// Total area remaining after pillar deductions
    /// </summary>
    [TemplateFiller(RenderType = RenderType.Float, Decimals = 2)]
    public double? RemainingArea
    {
      get
      {
        double? peri = PerimeterArea;
        double? pill = PillarArea;
        // Because both area sums are non-null, this difference is always computed. For example,
        // perimeters of 100 and pillars of 20 give 80.
        return peri != null && pill != null ? peri - pill : (double?)null;
      }
    }

    /// <summary>
    /// Total projected area remaining after pillar deductions
    /// </summary>
    [TemplateFiller(RenderType = RenderType.Float, Decimals = 2)]
    public double? ProjectedRemainingArea
    {
      get
      {
        double? peri = ProjectedPerimeterArea;
        double? pill = ProjectedPillarArea;
        // Projected counterpart of RemainingArea, subtracting the projected pillar sum from the
        // projected perimeter sum.
        return peri != null && pill != null ? peri - pill : (double?)null;
      }
    }

    /// <summary>
    /// Volume occupied by pillars
    /// </summary>
    [TemplateFiller(RenderType = RenderType.Float, Decimals = 2)]
    public double? PillarVolume
    {
      get
      {
        double? height = Height;
        double? area = PillarArea;
        // Null only when Height is null, since the area sum is never null.
        return height != null && area != null ? height * area : (double?)null;
      }
    }
    /// <summary>
    /// Volume occupied by pillars
    /// </summary>
    [TemplateFiller(RenderType = RenderType.Float, Decimals = 2)]
    public double? ProjectedPillarVolume
    {
      get
      {
        double? height = Height;
        double? area = ProjectedPillarArea;
        return height != null && area != null ? height * area : (double?)null;
      }
    }

    /// <summary>
    /// Volume occupied by perimeters
    /// </summary>
    [TemplateFiller(RenderType = RenderType.Float, Decimals = 2)]
    public double? PerimeterVolume
    {
      get
      {
        double? height = Height;
        double? area = PerimeterArea;
        // For example, height 2.5 times a perimeter area of 100 gives 250.
        return height != null && area != null ? height * area : (double?)null;
      }
    }
    /// <summary>
    /// Volume occupied by perimeters
    /// </summary>
    [TemplateFiller(RenderType = RenderType.Float, Decimals = 2)]
    public double? ProjectedPerimeterVolume
    {
      get
      {
        double? height = Height;
        double? area = ProjectedPerimeterArea;
        return height != null && area != null ? height * area : (double?)null;
      }
    }

    /// <summary>
    /// Total Volume remaining after pillar deductions
    /// </summary>
    [TemplateFiller(RenderType = RenderType.Float, Decimals = 2)]
    public double? RemainingVolume
    {
      get
      {
        double? peri = PerimeterVolume;
        double? pill = PillarVolume;
        // Equal to Height times RemainingArea. For example, 250 − 2.5 × 20 = 200.
        return peri != null && pill != null ? peri - pill : (double?)null;
      }
    }

    /// <summary>
    /// Total Volume remaining after pillar deductions
    /// </summary>
    [TemplateFiller(RenderType = RenderType.Float, Decimals = 2)]
    public double? ProjectedRemainingVolume
    {
      get
      {
        double? peri = ProjectedPerimeterVolume;
        double? pill = ProjectedPillarVolume;
        // Projected counterpart; null whenever Height is null.
        return peri != null && pill != null ? peri - pill : (double?)null;
      }
    }

    public override void ReadXML(XmlNode xn)
    {
      // Read before the base data, which comes from the SurveyJob child element when that
      // element is present.
      m_FixedHeight = XmlHelper.AttributeNullableDouble(xn, "FixedHeight", null);

      // Base job data is read from its own child element and skipped when that element is absent.
      XmlNode xnTemplateJob = xn.SelectSingleNode(SurveyJob.XmlNodeName);
      if (xnTemplateJob != null)
        base.ReadXML(xnTemplateJob);

      // Each list is cleared before loading, so reading replaces the current items rather than
      // appending to them.
      m_Perimeters.Clear();
      foreach(XmlNode xnItem in xn.SelectNodes("Perimeters/Item"))
      {
        MeasureItem mi = new MeasureItem();
        mi.ReadXML(xnItem);
        m_Perimeters.Add(mi);
      }
      m_Pillars.Clear();
      foreach (XmlNode xnItem in xn.SelectNodes("Pillars/Item"))
      {
        MeasureItem mi = new MeasureItem();
        mi.ReadXML(xnItem);
        m_Pillars.Add(mi);
      }
      m_TextFields.Clear();
      foreach (XmlNode xnItem in xn.SelectNodes("TextFields/Item"))
      {
        MeasureItem mi = new MeasureItem();
        mi.ReadXML(xnItem);
        m_TextFields.Add(mi);
      }

      // Clearing the cache makes the next WithinPerimeters call rebuild it from the perimeters
      // just read.
      m_ReducedPerimeters.Clear();
    }

    public override void WriteXML(XmlWriter xw)
    {
      xw.WriteStartElement("AreaReport");
      
        // Attributes must be written before any child content with XmlWriter, so FixedHeight has
        // to come before the base data and the lists.
        xw.WriteAttributeString("FixedHeight", m_FixedHeight.ToString());

        // The base data is written inside AreaReport, where ReadXML looks for the SurveyJob child
        // element.
        base.WriteXML(xw);

        // Each list is wrapped in its own element of Item children, matching the Perimeters/Item,
        // Pillars/Item and TextFields/Item paths that ReadXML selects.
        xw.WriteStartElement("Perimeters");
          foreach (MeasureItem mi in m_Perimeters)
            mi.WriteXML(xw);
        xw.WriteEndElement(); // </Perimeters>

        xw.WriteStartElement("Pillars");
          foreach (MeasureItem mi in m_Pillars)
            mi.WriteXML(xw);
        xw.WriteEndElement(); // </Pillars>
        
        xw.WriteStartElement("TextFields");
          foreach (MeasureItem mi in m_TextFields)
            mi.WriteXML(xw);
        xw.WriteEndElement(); // </TextFields>

      xw.WriteEndElement();  // </AreaReport>
    }

  }
}
