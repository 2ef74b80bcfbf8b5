// Stand-in for the GeoJSON.Net library: the object types and the feature collection that
// BrireLix.Spatial.GeoJson reads (Features, Geometry, Properties).
using System.Collections.Generic;
using GeoJSON.Net.Geometry;
using Newtonsoft.Json;

namespace GeoJSON.Net
{
    public enum GeoJSONObjectType { Point, MultiPoint, LineString, MultiLineString, Polygon, MultiPolygon, GeometryCollection, Feature, FeatureCollection }
}

namespace GeoJSON.Net.Feature
{
    public class Feature
    {
        [JsonConverter(typeof(GeometryConverter))]
        public IGeometryObject Geometry { get; set; }

        public Dictionary<string, object> Properties { get; set; } = new Dictionary<string, object>();
    }

    public class FeatureCollection
    {
        public List<Feature> Features { get; set; } = new List<Feature>();
    }
}
