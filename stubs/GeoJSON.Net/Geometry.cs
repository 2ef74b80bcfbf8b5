// Stand-in for the GeoJSON.Net library: the geometry objects and positions BrireLix.Spatial.GeoJson
// converts, built from a GeoJSON geometry by its "type" member.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GeoJSON.Net.Geometry
{
    public interface IGeometryObject
    {
        GeoJSONObjectType Type { get; }
    }

    /// <summary>A GeoJSON position: longitude, latitude and an optional altitude.</summary>
    public class Position
    {
        /// <summary>
        /// Longitude comes first here; GeoJSON.Net's Position constructor takes latitude first,
        /// while the JSON array order stays longitude, latitude.
        /// </summary>
        public Position(double longitude, double latitude, double? altitude = null)
        {
            Longitude = longitude; Latitude = latitude; Altitude = altitude;
        }
        public double Longitude { get; }
        public double Latitude { get; }
        public double? Altitude { get; }
    }

    public class Point : IGeometryObject
    {
        public Point(Position coordinates) { Coordinates = coordinates; }
        public Position Coordinates { get; }
        public GeoJSONObjectType Type => GeoJSONObjectType.Point;
    }

    public class MultiPoint : IGeometryObject
    {
        public MultiPoint(List<Point> coordinates) { Coordinates = coordinates; }
        public List<Point> Coordinates { get; }
        public GeoJSONObjectType Type => GeoJSONObjectType.MultiPoint;
    }

    public class LineString : IGeometryObject
    {
        public LineString(List<Position> coordinates) { Coordinates = coordinates; }
        public List<Position> Coordinates { get; }
        public GeoJSONObjectType Type => GeoJSONObjectType.LineString;
    }

    public class MultiLineString : IGeometryObject
    {
        public MultiLineString(List<LineString> coordinates) { Coordinates = coordinates; }
        public List<LineString> Coordinates { get; }
        public GeoJSONObjectType Type => GeoJSONObjectType.MultiLineString;
    }

    /// <summary>Rings as line strings, the exterior ring first.</summary>
    public class Polygon : IGeometryObject
    {
        public Polygon(List<LineString> coordinates) { Coordinates = coordinates; }
        public List<LineString> Coordinates { get; }
        public GeoJSONObjectType Type => GeoJSONObjectType.Polygon;
    }

    public class MultiPolygon : IGeometryObject
    {
        public MultiPolygon(List<Polygon> coordinates) { Coordinates = coordinates; }
        public List<Polygon> Coordinates { get; }
        public GeoJSONObjectType Type => GeoJSONObjectType.MultiPolygon;
    }

    public class GeometryCollection : IGeometryObject
    {
        public GeometryCollection(List<IGeometryObject> geometries) { Geometries = geometries; }
        public List<IGeometryObject> Geometries { get; }
        public GeoJSONObjectType Type => GeoJSONObjectType.GeometryCollection;
    }

    /// <summary>Reads a GeoJSON geometry object (or null) into the class its "type" names.</summary>
    public class GeometryConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => typeof(IGeometryObject).IsAssignableFrom(objectType);

        public override bool CanWrite => false;

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var token = JToken.Load(reader);
            return token.Type == JTokenType.Null ? null : Read((JObject)token);
        }

        static IGeometryObject Read(JObject o)
        {
            var c = o["coordinates"];
            switch ((GeoJSONObjectType)Enum.Parse(typeof(GeoJSONObjectType), (string)o["type"], true))
            {
                case GeoJSONObjectType.Point: return new Point(ToPosition(c));
                case GeoJSONObjectType.MultiPoint: return new MultiPoint(c.Select(p => new Point(ToPosition(p))).ToList());
                case GeoJSONObjectType.LineString: return ToLine(c);
                case GeoJSONObjectType.MultiLineString: return new MultiLineString(c.Select(ToLine).ToList());
                case GeoJSONObjectType.Polygon: return ToPolygon(c);
                case GeoJSONObjectType.MultiPolygon: return new MultiPolygon(c.Select(ToPolygon).ToList());
                case GeoJSONObjectType.GeometryCollection: return new GeometryCollection(o["geometries"].Select(g => Read((JObject)g)).ToList());
            }
            throw new JsonSerializationException("Not a GeoJSON geometry type: " + o["type"]);
        }

        static Position ToPosition(JToken c) => new Position((double)c[0], (double)c[1], c.Count() > 2 ? (double?)c[2] : null);

        static LineString ToLine(JToken c) => new LineString(c.Select(ToPosition).ToList());

        static Polygon ToPolygon(JToken c) => new Polygon(c.Select(ToLine).ToList());
    }
}
