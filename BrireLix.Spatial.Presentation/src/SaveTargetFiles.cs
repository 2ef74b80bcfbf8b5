// The save targets the viewer registers as its main form starts (026 Saving.PromptAndSaveAsData offers them):
// one for each file format 022 writes, each writing the layer's geometries and the fields chosen in
// frmSaveFileDataAs through that format's writer.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Saving;

namespace BrireLix.Spatial.Presentation
{
    public static class SaveTargetFiles
    {
        /// <summary>Adds the file targets, once for all the viewer's forms.</summary>
        public static void Register()
        {
            // A positive filter index for the first target's pattern means the list was filled by
            // an earlier call, so later forms return here instead of adding all five again.
            if (SaveTargets.FilterIndex("*.svu") > 0)
                return;
            // The targets are appended in this order. The guard above only looks for "*.svu", so
            // dropping or renaming this entry would let every call to Register add the others
            // again.
            SaveTargets.Targets.Add(new SaveTarget("Spatial data", "*.svu", SaveSvu));
            SaveTargets.Targets.Add(new SaveTarget("Shapefile", "*.shp", SaveShapeFile));
            SaveTargets.Targets.Add(new SaveTarget("DXF drawing", "*.dxf", SaveDxf));
            SaveTargets.Targets.Add(new SaveTarget("Comma separated", "*.csv", SaveCsv));
            SaveTargets.Targets.Add(new SaveTarget("XYZ points", "*.xyz", SaveXyz));
        }

        /// <summary>The chosen attribute fields; the geometry column is written as each record's shape.</summary>
        static List<Field> Fields(SaveTarget target) => target.MandatoryFields.Where(f => !typeof(Geometry).IsAssignableFrom(f.Type)).ToList();

        /// <summary>The records the field list saves that have a geometry within the bounds: their index and geometry.</summary>
        static IEnumerable<Tuple<int, Geometry>> Records(SaveTarget target, Layer layer, BoundingBox? bounds)
        {
            // Records is an iterator, so this check and its exception only run on the first step
            // of a caller's foreach. By then the accessor there has already called Create on the
            // file.
            var table = layer.Data as DataTable;
            if (table == null)
                throw new SpatialVUException("The layer has no table data");
            // A negative index means there is no geometry column. Every row then gets a null
            // geometry and is skipped, so the file gets no records.
            int geometryColumn = table.GetGeometryColumnIndex();
            for (int i = 0; i < table.Rows.Count; i++)
            {
                // Rows are filtered by position. The same index i is later handed to GetValue, so
                // each field's value comes from the row whose shape is written.
                if (!target.MandatoryFields.ShouldSave(i))
                    continue;
                var g = geometryColumn < 0 ? null : table.Rows[i][geometryColumn] as Geometry;
                // Rows without a geometry are dropped even when the field list keeps them. A null
                // bounds means no spatial filter at all.
                if (g != null && (bounds == null || bounds.Value.Intersects(g.Bounds())))
                    yield return Tuple.Create(i, g);
            }
        }

        static void SaveSvu(string fileName, SaveTarget target, Layer layer, BoundingBox? bounds, string projectionWKT)
        {
            // Geometry-typed fields are left out, so column 0 of each row holds the shape and
            // chosen field c goes to column c + 1.
            var fields = Fields(target);
            var p = target.MandatoryFields.Protection;
            // The using disposes the accessor even when Records throws partway through the loop.
            using (var svu = new SVUFileAccessor())
            {
                // A protected layer stays protected; otherwise the save's own protection is written.
                svu.SVUFile.Protection.CopyFrom(layer.Protection.IsProtected ? layer.Protection
                    : new SVUFile.ProtectionData(p.IsProtected) { MachineLock = p.MachineLock, Expiry = p.Expiry, Attribution = p.Attribution });
                // The schema reads like "[Name] STRING, [Count] INT32". Without bounds, the file's
                // extent falls back to the layer's own bounds. A null projection is written as an
                // empty string.
                svu.Create(fileName, string.Join(", ", fields.Select(f => "[" + f.TargetField + "] " + SvuType(f.Type))), bounds ?? layer.Bounds(), projectionWKT ?? string.Empty);
                foreach (var r in Records(target, layer, bounds))
                {
                    // Null field values are stored as DBNull.Value, not null.
                    svu.CurrentRow[0] = r.Item2;
                    for (int c = 0; c < fields.Count; c++)
                        svu.CurrentRow[c + 1] = fields[c].GetValue(r.Item1) ?? DBNull.Value;
                    svu.Write();
                }
            }
        }

        /// <summary>
        /// Only exact type matches are mapped. Anything else falls to STRING, for example
        /// typeof(int?) or typeof(uint), since neither equals a listed type.
        /// </summary>
        static string SvuType(Type t) =>
            t == typeof(long) ? "INT64" : t == typeof(int) ? "INT32" : t == typeof(short) ? "INT16" : t == typeof(byte) ? "INT8"
            : t == typeof(decimal) ? "DECIMAL" : t == typeof(float) ? "SINGLE" : t == typeof(double) ? "DOUBLE" : t == typeof(DateTime) ? "DATETIME"
            : t == typeof(TimeSpan) ? "TIMESPAN" : t == typeof(bool) ? "BOOLEAN" : "STRING";

        static void SaveShapeFile(string fileName, SaveTarget target, Layer layer, BoundingBox? bounds, string projectionWKT)
        {
            var fields = Fields(target);
            using (var shp = new ShapeFileAccessor())
            {
                // Fields are given as "name,type" pairs joined by semicolons, e.g.
                // "Name,C254;Count,N18". No extent is passed here, unlike the svu file.
                shp.Create(fileName, string.Join(";", fields.Select(f => f.TargetField + "," + DBaseType(f.Type))), projectionWKT ?? string.Empty);
                foreach (var r in Records(target, layer, bounds))
                {
                    shp.CurrentRow[0] = r.Item2;
                    for (int c = 0; c < fields.Count; c++)
                        shp.CurrentRow[c + 1] = fields[c].GetValue(r.Item1) ?? DBNull.Value;
                    shp.Write();
                }
            }
        }

        /// <summary>
        /// All four integer types share one code, decimal, float and double share another, and
        /// every type not listed becomes C254.
        /// </summary>
        static string DBaseType(Type t) =>
            t == typeof(long) || t == typeof(int) || t == typeof(short) || t == typeof(byte) ? "N18"
            : t == typeof(decimal) || t == typeof(float) || t == typeof(double) ? "N18.6"
            : t == typeof(DateTime) ? "D" : t == typeof(bool) ? "L" : "C254";

        /// <summary>DXF keeps a level per entity: the first chosen field's value, else the layer's name.</summary>
        static void SaveDxf(string fileName, SaveTarget target, Layer layer, BoundingBox? bounds, string projectionWKT)
        {
            var fields = Fields(target);
            using (var dxf = new DXFAccessor())
            {
                dxf.Create(fileName);
                foreach (var r in Records(target, layer, bounds))
                {
                    dxf.CurrentRow[0] = r.Item2;
                    // The layer's description is used only when no field was chosen. A null value
                    // in the first field gives Convert.ToString's empty string, not the
                    // description.
                    dxf.CurrentRow[1] = fields.Count > 0 ? Convert.ToString(fields[0].GetValue(r.Item1)) : layer.Description;
                    dxf.Write();
                }
            }
        }

        /// <summary>The geometry as text in the first column, then the chosen fields.</summary>
        static void SaveCsv(string fileName, SaveTarget target, Layer layer, BoundingBox? bounds, string projectionWKT)
        {
            var fields = Fields(target);
            using (var csv = new CsvFile { Delimeter = "," })
            {
                // The header is "Geometry" followed by each target field name, so its length
                // (fields.Count + 1) matches the row's columns.
                csv.Create(fileName, new[] { "Geometry" }.Concat(fields.Select(f => f.TargetField)).ToArray());
                foreach (var r in Records(target, layer, bounds))
                {
                    // Values use the invariant culture so that 1.5 stays "1.5". Under a culture
                    // with a decimal comma it would become "1,5" and clash with the comma
                    // delimiter.
                    csv.CurrentRow[0] = r.Item2.ToString();
                    for (int c = 0; c < fields.Count; c++)
                        csv.CurrentRow[c + 1] = Convert.ToString(fields[c].GetValue(r.Item1), System.Globalization.CultureInfo.InvariantCulture);
                    csv.Write();
                }
            }
        }

        /// <summary>Every vertex of the geometries as one x y z line; the format holds no fields.</summary>
        static void SaveXyz(string fileName, SaveTarget target, Layer layer, BoundingBox? bounds, string projectionWKT)
        {
            using (var xyz = new XyzFile())
            {
                xyz.Create(fileName);
                // 3D vertex sources are used as they are, and 2D-only ones are lifted with
                // Project3D. Any other geometry contributes no points.
                foreach (var r in Records(target, layer, bounds))
                    foreach (var p in r.Item2 is IVertexEnumerable v ? v.Vertices : (r.Item2 as IVertexEnumerable2D)?.Vertices2D.Select(p2 => p2.Project3D()) ?? Enumerable.Empty<SPoint3D>())
                    {
                        // Each vertex is written as its own record. The chosen fields and
                        // projectionWKT are not used by this target.
                        xyz.CurrentPoint = p;
                        xyz.Write();
                    }
            }
        }
    }
}
