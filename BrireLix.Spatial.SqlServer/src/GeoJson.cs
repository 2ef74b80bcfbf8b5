/*
 * Builds an ADO.NET DataTable with a Geometry-typed column first, followed by attribute columns
 * taken from a case-insensitive name-to-type map. ToDataDable runs that schema through a load
 * cycle and accepts changes, returning it with no rows added.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Microsoft.SqlServer.Server;
using System.IO;

namespace BrireLix.Spatial.SqlServer
{
    public class GeoJson
    {
        public GeoJson() { }



        public static GeoJson Fromstream(Stream stream)
        {
            using (StreamReader rdr = new StreamReader(stream))
            {
                return new GeoJson();
            }
        }

        public static GeoJson FromFile(string file)
        {
            using (StreamReader rdr = File.OpenText(file))
            {
                return new GeoJson();
            }
        }

        public DataTable ToSchemaTable()
        {
            DataTable d = new DataTable();

            // Case-insensitive, so 'geometry' and 'Geometry' count as the same column name.
            Dictionary<string, Type> cols = new Dictionary<string, Type>(new CaseInsensitiveStringComparer());

            if (!cols.ContainsKey("Geometry"))
            {
                d.Columns.Add("Geometry", typeof(Geometry));
            }
            else
            {
                // Running i up to cols.Count inclusive tries Count + 1 names against Count keys,
                // so a free name always exists. Example: with Geometry and Geometry0 taken, the
                // column becomes Geometry1.
                for (int i = 0; i <= cols.Count; i++)
                {
                    if (!cols.ContainsKey(string.Format("Geometry{0}", i)))
                    {
                        d.Columns.Add(string.Format("Geometry{0}", i), typeof(Geometry));
                        break;
                    }
                }
            }

            foreach (KeyValuePair<string, Type> col in cols)
            {
                d.Columns.Add(col.Key, col.Value);
            }
            return d;
        }

        public DataTable ToDataDable()
        {
            DataTable d = ToSchemaTable();

            d.BeginLoadData();

            d.EndLoadData();

            d.AcceptChanges();

            return d;
        }
    }
}
