using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using BrireLix.Spatial.RoutingDB;

namespace BrireLix.Routing.Network.Optimize
{
    /// <summary>
    /// Transport scheduling: call points are served from depots. Each call point goes to the depot
    /// it costs least to reach (cost weight times the first variable plus time weight times the
    /// second), and each depot's calls are made as return trips, nearest first, packed into shifts
    /// of ShiftTime hours. The run's state is shared (one run at a time) for the screen's status bar.
    /// </summary>
    public static class OptimizeTransportation
    {
        public static string Status { get; private set; } = string.Empty;
        public static bool Busy { get; private set; }
        public static double ProgressPerc { get; private set; }

        /// <summary>A place in the model: id, position, the network node nearest it and its other values.</summary>
        public class Location
        {
            public string ID { get; set; }
            public double X { get; set; }
            public double Y { get; set; }
            public string Node { get; set; }
            public double Value { get; set; }
            public string Depot { get; set; }
            public int Trip { get; set; }
            public int Shift { get; set; }
            public double Cost { get; set; }
            public double Time { get; set; }
        }

        /// <summary>
        /// The model and its result: the depots (the list the results grid shows) and the call
        /// points with the depot, shift and trip each was given.
        /// </summary>
        public class Depots : List<Location>
        {
            public List<Location> CallPoints { get; } = new List<Location>();
            public double ShiftTime { get; set; } = 8;
            public DateTime Started { get; set; }
            public DateTime? Ended { get; set; }
            public string User { get; set; }
            public string Machine { get; set; }
            public string Error { get; set; }

            static Location Read(DataRow row, int id, int x, int y, int value)
            {
                return new Location
                {
                    ID = Convert.ToString(row[id]),
                    X = Convert.ToDouble(row[x]),
                    Y = y >= 0 ? Convert.ToDouble(row[y]) : 0,
                    Value = value >= 0 && !row.IsNull(value) ? Convert.ToDouble(row[value]) : 0
                };
            }

            /// <summary>
            /// Reads depots (id, X, Y = the first field, the second field a capacity) and call
            /// points (id, X, Y = the first field, the second field a demand); other fields are not
            /// used by the schedule. A missing Y column (-1) places everything on Y = 0.
            /// </summary>
            public void Load(DataTable depots, int depotId, int depotX, int depotY, int depotCapacity, int depotField5, int depotField6, int depotField7,
                DataTable callPoints, int callId, int callX, int callY, int callDemand, int callField4, int callField5, int callExtra, int callOption)
            {
                Clear();
                CallPoints.Clear();
                foreach (DataRow r in depots.Rows) Add(Read(r, depotId, depotX, depotY, depotCapacity));
                foreach (DataRow r in callPoints.Rows) CallPoints.Add(Read(r, callId, callX, callY, callDemand));
            }

            /// <summary>Places every location on the network and gives each call point its cheapest depot.</summary>
            public void Assign(Router router, bool useAlternateMode, double costWeight, double timeWeight, Func<bool> cancelled)
            {
                foreach (var l in this.Concat(CallPoints))
                    l.Node = router.LookupID((float)l.X, (float)l.Y);
                var load = this.ToDictionary(d => d, d => 0.0);
                for (int i = 0; i < CallPoints.Count && !cancelled(); i++)
                {
                    var c = CallPoints[i];
                    Location best = null;
                    foreach (var d in this)
                    {
                        var route = router.Route(d.Node, c.Node, useAlternateMode);
                        if (route == null || (route.Count == 0 && d.Node != c.Node))
                            continue;
                        float w = route.Count > 0 ? route.Last().Weight : 0, t = route.Count > 0 ? route.Last().AdditionalWeight : 0;
                        double cost = costWeight * w + timeWeight * t;
                        bool room = d.Value <= 0 || load[d] + c.Value <= d.Value;
                        if (room && (best == null || cost < c.Cost))
                        {
                            best = d;
                            c.Cost = cost;
                            c.Time = t;
                        }
                    }
                    c.Depot = best?.ID;
                    if (best != null) load[best] += c.Value;
                    ProgressPerc = (i + 1.0) / CallPoints.Count;
                    Status = "Assigned " + (i + 1) + " of " + CallPoints.Count + " call points";
                }
                OrderRoutes();
            }

            /// <summary>
            /// Numbers each depot's calls as return trips, nearest first, and starts a new shift
            /// when the next trip (there and back) would run past ShiftTime hours (times are in
            /// seconds).
            /// </summary>
            public void OrderRoutes()
            {
                foreach (var d in this)
                {
                    int trip = 0, shift = 1;
                    double used = 0;
                    foreach (var c in CallPoints.Where(c => c.Depot == d.ID).OrderBy(c => c.Cost))
                    {
                        double t = 2 * c.Time;
                        if (used > 0 && used + t > ShiftTime * 3600) { shift++; used = 0; }
                        used += t;
                        c.Trip = ++trip;
                        c.Shift = shift;
                    }
                }
            }

            /// <summary>A row per trip with its line from the depot to the call point.</summary>
            public DataTable BuildTripsTable()
            {
                var t = new DataTable("Trips");
                t.Columns.Add("Depot", typeof(string));
                t.Columns.Add("Shift", typeof(int));
                t.Columns.Add("Trip", typeof(int));
                t.Columns.Add("CallPoint", typeof(string));
                t.Columns.Add("Cost", typeof(double));
                t.Columns.Add("Time", typeof(double));
                t.Columns.Add("Geometry", typeof(Geometry));
                foreach (var c in CallPoints.Where(c => c.Depot != null).OrderBy(c => c.Depot).ThenBy(c => c.Trip))
                {
                    var d = this.First(x => x.ID == c.Depot);
                    t.Rows.Add(d.ID, c.Shift, c.Trip, c.ID, c.Cost, c.Time, new LineStringZ(new SPoint3D(d.X, d.Y, 0), new SPoint3D(c.X, c.Y, 0)));
                }
                return t;
            }

            /// <summary>A row per call point with its depot, shift and trip, and its point.</summary>
            public DataTable BuildCallPointsTable()
            {
                var t = new DataTable("CallPoints");
                t.Columns.Add("CallPoint", typeof(string));
                t.Columns.Add("Depot", typeof(string));
                t.Columns.Add("Shift", typeof(int));
                t.Columns.Add("Trip", typeof(int));
                t.Columns.Add("Geometry", typeof(Geometry));
                foreach (var c in CallPoints)
                    t.Rows.Add(c.ID, c.Depot, c.Shift, c.Trip, new PointZ(new SPoint3D(c.X, c.Y, 0)));
                return t;
            }

            public void WriteXml(XmlWriter w)
            {
                w.WriteStartElement("Depots");
                w.WriteAttributeString("ShiftTime", ShiftTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
                w.WriteAttributeString("Started", Started.ToString("o"));
                if (Ended.HasValue) w.WriteAttributeString("Ended", Ended.Value.ToString("o"));
                w.WriteAttributeString("User", User ?? string.Empty);
                w.WriteAttributeString("Machine", Machine ?? string.Empty);
                w.WriteAttributeString("Error", Error ?? string.Empty);
                foreach (var (name, list) in new[] { ("Depot", (List<Location>)this), ("CallPoint", CallPoints) })
                    foreach (var l in list)
                    {
                        w.WriteStartElement(name);
                        foreach (var p in typeof(Location).GetProperties())
                            w.WriteAttributeString(p.Name, Convert.ToString(p.GetValue(l), System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty);
                        w.WriteEndElement();
                    }
                w.WriteEndElement();
            }

            public void ReadXml(XmlElement e)
            {
                var inv = System.Globalization.CultureInfo.InvariantCulture;
                ShiftTime = double.Parse(e.GetAttribute("ShiftTime"), inv);
                Started = DateTime.Parse(e.GetAttribute("Started"), inv, System.Globalization.DateTimeStyles.RoundtripKind);
                Ended = e.HasAttribute("Ended") ? DateTime.Parse(e.GetAttribute("Ended"), inv, System.Globalization.DateTimeStyles.RoundtripKind) : (DateTime?)null;
                User = e.GetAttribute("User");
                Machine = e.GetAttribute("Machine");
                Error = e.GetAttribute("Error");
                Clear();
                CallPoints.Clear();
                foreach (XmlElement x in e.ChildNodes.OfType<XmlElement>())
                {
                    var l = new Location();
                    foreach (var p in typeof(Location).GetProperties())
                    {
                        string v = x.GetAttribute(p.Name);
                        p.SetValue(l, p.PropertyType == typeof(string) ? (string.IsNullOrEmpty(v) ? null : v) : Convert.ChangeType(v, p.PropertyType, inv));
                    }
                    (x.Name == "Depot" ? (List<Location>)this : CallPoints).Add(l);
                }
            }
        }

        /// <summary>Runs a model: assigns and orders it, and stamps its end time or error.</summary>
        public static void Run(Depots depots, Router router, bool useAlternateMode, double costWeight, double timeWeight, Func<bool> cancelled)
        {
            Busy = true;
            ProgressPerc = 0;
            Status = "Optimising";
            try
            {
                depots.Assign(router, useAlternateMode, costWeight, timeWeight, cancelled);
                Status = cancelled() ? "Cancelled" : "Optimised " + depots.CallPoints.Count + " call points";
            }
            catch (Exception x)
            {
                depots.Error = x.Message;
                Status = "Error: " + x.Message;
            }
            finally
            {
                depots.Ended = DateTime.Now;
                Busy = false;
            }
        }
    }
}
