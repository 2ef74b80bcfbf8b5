/*
 * Reads a GeoJSON FeatureCollection with Newtonsoft.Json and exposes it as BrireLix.Spatial data.
 * FromFile or Fromstream deserializes the text into the private collection, which ToSchemaTable
 * and ToDataDable then read, so one of those factories must run before either table method; an
 * instance from the bare constructor has no collection. ToSpatial is a stateless, recursive
 * converter from GeoJSON.Net geometry objects to the library's own geometry types, choosing 2D or
 * Z types from the first coordinate it meets. ToDataDable builds the columns with ToSchemaTable
 * and fills one row per feature, with the converted geometry in the first column.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace BrireLix.Spatial
{
    public class GeoJson
    {
        /// <summary>
        /// Feature collection set by Fromstream or FromFile; null until then, and read by both
        /// table methods.
        /// </summary>
        GeoJSON.Net.Feature.FeatureCollection cpc;

        public GeoJson()
        {


        }

        /// <summary>
        /// Convert a geometry to a Spatial Geometry
        /// </summary>
        public static Geometry ToSpatial(GeoJSON.Net.Geometry.IGeometryObject geo)
        {
            // A missing geometry yields Geometry.Null rather than null, so a feature without
            // geometry still gets a geometry value in its table cell.
            if (geo == null)
            {
                return Geometry.Null;
            }

            switch (geo.Type)
            {
                case GeoJSON.Net.GeoJSONObjectType.Point:
                    {
                        var pt = ((GeoJSON.Net.Geometry.Point)geo).Coordinates;
                        // Altitude is nullable, and its presence alone picks PointZ over Point;
                        // longitude goes first as X and latitude second as Y.
                        if (pt.Altitude == null)
                        {
                            return new Point(new SPoint2D(pt.Longitude, pt.Latitude));
                        }
                        return new PointZ(new SPoint3D(pt.Longitude, pt.Latitude,pt.Altitude.Value));
                    }
                case GeoJSON.Net.GeoJSONObjectType.LineString:
                    {
                        var line = (((GeoJSON.Net.Geometry.LineString)geo));
                        var firstpoint = line.Coordinates.FirstOrDefault();
                        if (firstpoint == null)
                        {
                            return new LineString();
                        }

                        // Only the first position decides the dimension. If it is 2D, later
                        // altitudes are dropped. If it is 3D, a later point without altitude gets
                        // Z 0, so (1,2,5),(3,4) becomes (1,2,5),(3,4,0).
                        if (line.Coordinates[0].Altitude == null)
                        {
                            return new LineString(line.Coordinates.Select(p => new SPoint2D(p.Longitude, p.Latitude)).ToArray());
                        }
                        else
                        {
                            return new LineStringZ(line.Coordinates.Select(p => new SPoint3D(p.Longitude, p.Latitude, p.Altitude??0)).ToArray());
                        }

                    }
                case GeoJSON.Net.GeoJSONObjectType.Polygon:
                    {
                        var poly = (((GeoJSON.Net.Geometry.Polygon)geo));
                        var firstlinestring = poly.Coordinates.FirstOrDefault();
                        if (firstlinestring == null)
                        {
                            return new Polygon();
                        }
                        // Each ring is itself a GeoJSON LineString, so the recursive call converts
                        // it. The outer ring's result decides between Polygon and PolygonZ, and
                        // the remaining rings are cast to the same type and added as interior
                        // rings.
                        var base_geom = ToSpatial(poly.Coordinates[0]);
                        if (base_geom is LineString firstring)
                        {
                            var plin = new Polygon(firstring);
                            foreach (var item in poly.Coordinates.Skip(1).Select(p=>(LineString)ToSpatial(p)))
                            {
                                plin.InteriorRings.Add(item);
                            }
                            return plin;
                        }
                        else if (base_geom is LineStringZ zring)
                        {
                            var plin = new PolygonZ(new[] { zring });
                            foreach (var item in poly.Coordinates.Skip(1).Select(p => (LineStringZ)ToSpatial(p)))
                            {
                                plin.InteriorRings.Add(item);
                            }
                            return plin;
                        }
                        // Reached only if the converted outer ring is neither type, in which case
                        // the caller gets null rather than Geometry.Null.
                        return null;
                    }
                case GeoJSON.Net.GeoJSONObjectType.MultiPoint:
                    {
                        var mpoint = (((GeoJSON.Net.Geometry.MultiPoint)geo));
                        var firstpoint = mpoint.Coordinates.FirstOrDefault();
                        if (firstpoint == null)
                        {
                            return new MultiPoint();
                        }
                        // Members of a GeoJSON MultiPoint are Point objects, so each goes through
                        // the Point case. The first one's altitude chooses MultiPoint or
                        // MultiPointZ, and the rest are cast to match.
                        var base_geom = ToSpatial(mpoint.Coordinates.FirstOrDefault());
                        
                        if (base_geom is Point pnt)
                        {
                            var mp  =new MultiPoint(new[] { pnt});
                            foreach (var item in mpoint.Coordinates.Skip(1).Select(p => (Point)ToSpatial(p)))
                            {
                                mp.Add(item);
                            }
                            return mp;
                        }
                        else if (base_geom is PointZ zpt)
                        {
                            var mp = new MultiPointZ(new[] { zpt });
                            foreach (var item in mpoint.Coordinates.Skip(1).Select(p => (PointZ)ToSpatial(p)))
                            {
                                mp.Add(item);
                            }
                            return mp;
                        }
                        return null;
                    }
                case GeoJSON.Net.GeoJSONObjectType.MultiLineString:
                    {
                        var mline = (((GeoJSON.Net.Geometry.MultiLineString)geo));
                        var firststring = mline.Coordinates.FirstOrDefault();
                        if (firststring == null)
                        {
                            return new MultiLineString();
                        }
                        // Same scheme as MultiPoint: the first line's converted type picks
                        // MultiLineString or MultiLineStringZ.
                        var base_geom = ToSpatial(mline.Coordinates.FirstOrDefault());

                        if (base_geom is LineString firstring)
                        {
                            var mls = new MultiLineString(new[] { firstring});
                            foreach (var item in mline.Coordinates.Skip(1).Select(p => (LineString)ToSpatial(p)))
                            {
                                mls.Add(item);
                            }
                            return mls;
                        }
                        else if (base_geom is LineStringZ zring)
                        {
                            var mls = new MultiLineStringZ (new[] { zring });
                            foreach (var item in mline.Coordinates.Skip(1).Select(p => (LineStringZ)ToSpatial(p)))
                            {
                                mls.Add(item);
                            }
                            return mls;
                        }
                        return null;
                    }
                case GeoJSON.Net.GeoJSONObjectType.MultiPolygon:
                    {
                        var mplin = (((GeoJSON.Net.Geometry.MultiPolygon)geo));
                        var firstplin = mplin.Coordinates.FirstOrDefault();
                        if (firstplin == null)
                        {
                            return new MultiPolygon();
                        }
                        // Each member polygon goes through the Polygon case, so the nesting is
                        // polygon, ring, position. The first polygon's outer ring therefore sets
                        // the dimension for the whole collection.
                        var base_geom = ToSpatial(firstplin);

                        if (base_geom is Polygon firstring)
                        {
                            var mls = new MultiPolygon (new[] { firstring });
                            foreach (var item in mplin.Coordinates.Skip(1).Select(p => (Polygon)ToSpatial(p)))
                            {
                                mls.Add(item);
                            }
                            return mls;
                        }
                        else if (base_geom is PolygonZ zring)
                        {
                            var mls = new MultiPolygonZ(new[] { zring });
                            foreach (var item in mplin.Coordinates.Skip(1).Select(p => (PolygonZ)ToSpatial(p)))
                            {
                                mls.Add(item);
                            }
                            return mls;
                        }
                        return null;
                    }
                case GeoJSON.Net.GeoJSONObjectType.GeometryCollection:
                    {

                        var mplin = (((GeoJSON.Net.Geometry.GeometryCollection)geo));
                        // Members are converted one by one and may mix dimensions. A nested
                        // collection recurses, and a null member becomes Geometry.Null in the
                        // array.
                        return new GeometryCollection(mplin.Geometries.Select(p => ToSpatial(p)).ToArray());
                    }
                // Any other object type falls through to return null.
                default:
                    break;
            }
           
            return null;
        }

        /// <summary>
        /// Create a GeoJSON reader from stream
        /// </summary>
        public static GeoJson Fromstream(Stream stream)
        {
            // Disposing the StreamReader also closes the caller's stream, so the stream cannot be
            // reused after this call. The whole collection is read into memory before the method
            // returns.
            using (var sr = new StreamReader(stream))
            {
                var gjson = new GeoJson();
                JsonTextReader reader = new Newtonsoft.Json.JsonTextReader(sr);
                JsonSerializer serializer = JsonSerializer.Create();
                gjson.cpc = serializer.Deserialize<GeoJSON.Net.Feature.FeatureCollection>(reader);
                return gjson;
            }
        }
        /// <summary>
        /// Create a geojson file reader
        /// </summary>
        public static GeoJson FromFile(string file)
        {
            // File.OpenText reads the file as UTF-8, and the deserialization is the same as in
            // Fromstream.
            using (var sr = File.OpenText(file))
            {
                var gjson = new GeoJson();
                JsonTextReader reader = new Newtonsoft.Json.JsonTextReader(sr);
                JsonSerializer serializer = JsonSerializer.Create();
                gjson.cpc = serializer.Deserialize<GeoJSON.Net.Feature.FeatureCollection>(reader);
                return gjson;
            }
        }

        /// <summary>
        /// Create a data schema from featurecollection
        /// </summary>
        public DataTable ToSchemaTable()
        {
            DataTable dt = new DataTable();
            // Keys are compared with StringKeyComparer, so property names it treats as equal share
            // one column.
            var columns = new Dictionary<string, Type>(new StringKeyComparer());
            // All features are scanned before any column is created, so a key that first appears
            // in a late feature still gets a column.
            foreach (var f in cpc.Features)
            {
                foreach (var prop in f.Properties)
                {
                    if (prop.Value == null)
                    {
                        if (!columns.ContainsKey(prop.Key))
                        {
                            // A null value sets only a placeholder type, and only when the key is
                            // new, so it never replaces a type learned from a real value.
                            columns[prop.Key] = typeof(object);
                        }
                    }
                    else
                    {
                        // A non-null value overwrites the type, so the last feature with a value
                        // for a key decides the column type, except that a whole number after a
                        // decimal one keeps the column double. A key seen only as null keeps
                        // typeof(object).
                        if (!(prop.Value is long && columns.TryGetValue(prop.Key, out Type had) && had == typeof(double)))
                            columns[prop.Key] = prop.Value.GetType();
                    }
                }
            }

            // The geometry column is added before the property columns so that it sits at index 0,
            // which ToDataDable writes by position. If a property is already named Geometry, the
            // loop tries Geometry0, Geometry1 and so on and takes the first unused name; keys
            // Geometry and Geometry0, for example, give Geometry1.
            if (!columns.ContainsKey("Geometry"))
            {
                dt.Columns.Add("Geometry", typeof(Geometry));
            }
            else
            {
                for (int i = 0; i <= columns.Count; i++)
                {
                    if (!columns.ContainsKey($"Geometry{i}"))
                    {
                        dt.Columns.Add($"Geometry{i}", typeof(Geometry));
                        break;
                    }
                }
            }
            // Property columns follow in the dictionary's enumeration order, each with the type
            // chosen above; a column typed object accepts any value.
            foreach (var item in columns)
            {
                dt.Columns.Add(item.Key, item.Value);
            }
            return dt;
        }

        /// <summary>
        /// Get a in memory data table from the geojson files
        /// </summary>
        public DataTable ToDataDable()
        {
            var table = ToSchemaTable();

            // BeginLoadData suspends notifications, index upkeep and constraints while rows are
            // added, and EndLoadData restores them.
            table.BeginLoadData();
            foreach (var f in cpc.Features)
            {
                var row = table.NewRow();
                // Position 0 is the geometry column created by ToSchemaTable, whatever name it
                // received.
                row[0] = ToSpatial(f.Geometry);
                // Only the feature's own properties are set. Columns for keys this feature lacks
                // keep the new row's default, DBNull.
                foreach (var prop in f.Properties)
                {
                    if (prop.Value == null)
                    {
                        row[prop.Key] = DBNull.Value;
                    }
                    else
                    {
                        // The column's type came from the last non-null value seen for this key,
                        // so a value of another type is converted by the DataRow to that type, and
                        // one that cannot be converted makes this assignment throw.
                        row[prop.Key] = prop.Value;
                    }
                }
                table.Rows.Add(row);
            }

            table.EndLoadData();
            // AcceptChanges marks every loaded row Unchanged, so the returned table starts with no
            // pending changes.
            table.AcceptChanges();
            return table;
        }
    }
}
