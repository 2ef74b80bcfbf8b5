/*
 * Holds GPX waypoints, routes and track segments in three in-memory lists, fills them from a file,
 * writes them back and turns them into table rows. LoadFromFile clears all three lists and matches
 * elements by local name, so it ignores the namespace, while SaveToFile writes under the GPX 1.1
 * namespace. Each track segment is kept as its own Rte carrying the track's name, and saving
 * writes every such entry as a separate trk with one trkseg. LoadIntoTable reads the lists as they
 * stand, so it reflects the latest load or edits.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;

namespace BrireLix.Spatial.GPX
{
  /// <summary>
  /// A GPX waypoint, route point or track point; latitude comes first, as in the file.
  /// </summary>
  public class Wpt
  {
    public Wpt(decimal lat, decimal lon) { Lat = lat; Lon = lon; }
    public decimal Lat { get; set; }
    public decimal Lon { get; set; }
    public decimal? Ele { get; set; }
    public DateTime? Time { get; set; }
    public string Name { get; set; }
    public string Desc { get; set; }
  }

  /// <summary>
  /// A named GPX route, or one segment of a track: its points in order.
  /// </summary>
  public class Rte
  {
    public string Name { get; set; }
    public string Desc { get; set; }
    public List<Wpt> Points { get; } = new List<Wpt>();
  }

  /// <summary>
  /// Reads and writes GPX 1.1 files (waypoints, routes, tracks) and loads them into a layer table,
  /// one row per waypoint, route or track segment, in longitude/latitude order.
  /// </summary>
  public class GPXLib
  {
    /// <summary>
    /// Used only when writing; reading matches local names and accepts any namespace.
    /// </summary>
    static readonly XNamespace Ns = "http://www.topografix.com/GPX/1/1";

    public string Creator { get; set; } = "BrireLix";
    public List<Wpt> WptList { get; } = new List<Wpt>();
    public List<Rte> RteList { get; } = new List<Rte>();
    public List<Rte> TrkList { get; } = new List<Rte>();

    /// <summary>Adds the point to the route of that name, which is created if missing.</summary>
    public void AddRoutePoint(string routeName, Wpt point)
    {
      // Takes the first route with an equal name; a null name matches a route whose name is null,
      // so points with no route name gather in one unnamed route.
      var rte = RteList.FirstOrDefault(r => r.Name == routeName);
      if (rte == null) RteList.Add(rte = new Rte { Name = routeName });
      rte.Points.Add(point);
    }

    static XElement Child(XElement e, string name) => e.Elements().FirstOrDefault(c => c.Name.LocalName == name);
    static IEnumerable<XElement> Children(XElement e, string name) => e.Elements().Where(c => c.Name.LocalName == name);

    /// <summary>
    /// The explicit decimal casts throw when lat or lon is missing, while the nullable and string
    /// casts give null for an absent ele, time, name or desc.
    /// </summary>
    static Wpt ReadWpt(XElement e) => new Wpt((decimal)e.Attribute("lat"), (decimal)e.Attribute("lon"))
    {
      Ele = (decimal?)Child(e, "ele"), Time = (DateTime?)Child(e, "time"), Name = (string)Child(e, "name"), Desc = (string)Child(e, "desc")
    };

    public void LoadFromFile(string fileName)
    {
      WptList.Clear(); RteList.Clear(); TrkList.Clear();
      var root = XDocument.Load(fileName).Root;
      // A file without a creator attribute keeps the current Creator value.
      Creator = (string)root.Attribute("creator") ?? Creator;
      WptList.AddRange(Children(root, "wpt").Select(ReadWpt));
      foreach (var r in Children(root, "rte"))
      {
        var rte = new Rte { Name = (string)Child(r, "name"), Desc = (string)Child(r, "desc") };
        rte.Points.AddRange(Children(r, "rtept").Select(ReadWpt));
        RteList.Add(rte);
      }
      foreach (var t in Children(root, "trk"))
        foreach (var s in Children(t, "trkseg"))
        {
          // Each segment takes its track's name and desc, so a track with three segments yields
          // three TrkList entries with the same name.
          var seg = new Rte { Name = (string)Child(t, "name"), Desc = (string)Child(t, "desc") };
          seg.Points.AddRange(Children(s, "trkpt").Select(ReadWpt));
          TrkList.Add(seg);
        }
    }

    /// <summary>
    /// XElement skips null content, so an absent elevation, time, name or desc produces no child
    /// element.
    /// </summary>
    static XElement WriteWpt(string tag, Wpt p) => new XElement(Ns + tag, new XAttribute("lat", p.Lat), new XAttribute("lon", p.Lon),
      p.Ele.HasValue ? new XElement(Ns + "ele", p.Ele.Value) : null, p.Time.HasValue ? new XElement(Ns + "time", p.Time.Value) : null,
      p.Name != null ? new XElement(Ns + "name", p.Name) : null, p.Desc != null ? new XElement(Ns + "desc", p.Desc) : null);

    public void SaveToFile(string fileName)
    {
      new XDocument(new XElement(Ns + "gpx", new XAttribute("version", "1.1"), new XAttribute("creator", Creator ?? ""),
        WptList.Select(p => WriteWpt("wpt", p)),
        RteList.Select(r => new XElement(Ns + "rte", r.Name != null ? new XElement(Ns + "name", r.Name) : null, r.Points.Select(p => WriteWpt("rtept", p)))),
        TrkList.Select(t => new XElement(Ns + "trk", t.Name != null ? new XElement(Ns + "name", t.Name) : null,
          new XElement(Ns + "trkseg", t.Points.Select(p => WriteWpt("trkpt", p))))))).Save(fileName);
    }

    /// <summary>The columns LoadIntoTable fills.</summary>
    public static DataTable TableSchema()
    {
      var table = new DataTable("GPX");
      table.Columns.Add("Geometry", typeof(Geometry));
      table.Columns.Add("Type", typeof(string));
      table.Columns.Add("Name", typeof(string));
      table.Columns.Add("Desc", typeof(string));
      table.Columns.Add("Time", typeof(DateTime));
      table.Columns.Add("Elevation", typeof(double));
      return table;
    }

    public DataTable LoadIntoTable()
    {
      var table = TableSchema();
      // Time and elevation come from the first point only. An empty route or track, where first is
      // null, gets DBNull in both columns, as does a point lacking them; elevation is converted
      // from decimal to double to fit the column.
      void Add(Geometry g, string type, string name, string desc, Wpt first) =>
        table.Rows.Add(g, type, name, desc, (object)first?.Time ?? DBNull.Value, first?.Ele.HasValue == true ? (object)(double)first.Ele.Value : DBNull.Value);
      // Longitude becomes X and latitude Y, the reverse of the Wpt constructor's order.
      SPoint2D Pt(Wpt p) => new SPoint2D((double)p.Lon, (double)p.Lat);
      foreach (var p in WptList) Add(new Point(Pt(p)), "wpt", p.Name, p.Desc, p);
      foreach (var r in RteList) Add(new LineString(r.Points.Select(Pt).ToArray()), "rte", r.Name, r.Desc, r.Points.FirstOrDefault());
      foreach (var t in TrkList) Add(new LineString(t.Points.Select(Pt).ToArray()), "trk", t.Name, t.Desc, t.Points.FirstOrDefault());
      return table;
    }
  }
}
