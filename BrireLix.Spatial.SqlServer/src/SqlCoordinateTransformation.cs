/*
 * Caches ProjNet coordinate transformations keyed by an ordered pair of SRIDs, and fills an SQL
 * Server table of spatial reference systems from an embedded resource. Each transform is built
 * from two WKT strings, either supplied by the caller or read from ST.SPATIAL_REF_SYS over the
 * context connection, and every load registers both directions. GetCoordinateTransformation reads
 * the cache first and, only inside SQL Server, falls back to loading from the table. The static
 * dictionary is shared by all calls, and each access to it locks on the dictionary itself. The
 * embedded resource holds lines of "SRID;WKT".
 */
using Microsoft.SqlServer.Server;
using Pair = BrireLix.Spatial.SqlServer.Pair<int>;
using ProjNet.CoordinateSystems;

using System;
using System.Collections.Generic;
using System.Reflection;
using System.Data.SqlClient;
using System.Data;
using System.IO;
using ProjNet.CoordinateSystems.Transformations;

namespace BrireLix.Spatial.SqlServer
{
    public class SqlCoordinateTransformation
    {
        /// <summary>
        /// The key order matters: (4326, 3857) and (3857, 4326) are separate entries, so each load
        /// stores two transforms.
        /// </summary>
        static readonly Dictionary<Pair, ICoordinateTransformation> _ctCache = new Dictionary<Pair, ICoordinateTransformation>();

        /// <summary>
        /// Registers both directions from caller-supplied WKT. A direction already cached is
        /// replaced.
        /// </summary>
        public static void LoadTransformation(int sridFrom, string wktFrom, int sridTo, string wktTo)
        {
            // The second call parses both WKT strings again to build the reverse direction.
            LoadTransform_intern(sridFrom, wktFrom, sridTo, wktTo);
            LoadTransform_intern(sridTo, wktTo, sridFrom, wktFrom);
        }

        [SqlProcedure]
        public static void LoadKnownTransformation(int sridFrom, int sridTo)
        {
            // Only the forward key is checked; a reverse entry already cached is replaced below.
            Pair pair = new Pair(sridFrom, sridTo);
            // The lock covers only this check. Two callers may both miss and both load, and the
            // later write wins because LoadTransform_intern replaces entries.
            lock (_ctCache)
                if (_ctCache.ContainsKey(pair))
                    return;

            // The context connection exists only when running inside SQL Server's CLR host.
            if (!SqlContext.IsAvailable)
                throw new SpatialVUException("ST.LoadKnownTransformation can only be called inside SQL Server");

            using (SqlConnection conn = new SqlConnection("context connection=true"))
            {
                conn.Open();
                // Load wkt for specified SRID's
                SqlCommand wktLoadCommand = new SqlCommand("select SRTEXT from ST.SPATIAL_REF_SYS where SRID = @srid", conn);
                // One parameter is reused, so both lookups share the same prepared text.
                SqlParameter p = wktLoadCommand.Parameters.Add("@srid", SqlDbType.Int);
                p.Value = sridFrom;
                // ExecuteScalar gives null when no row matches and DBNull when SRTEXT is NULL.
                // Both queries run before either result is checked.
                object oWKTfrom = wktLoadCommand.ExecuteScalar();
                // Set the SRID for SRID_TO
                p.Value = sridTo;
                object oWKTto = wktLoadCommand.ExecuteScalar();

                if (oWKTfrom == null || oWKTfrom == DBNull.Value)
                    throw new SpatialVUException("SRID " + sridFrom + " does not exist in ST_SPATIAL_REF_SYS");
                if (oWKTto == null || oWKTto == DBNull.Value)
                    throw new SpatialVUException("SRID " + sridTo + " does not exist in ST_SPATIAL_REF_SYS");
                
                // Reconstruct WKT's
                string wktFrom = oWKTfrom.ToString();
                string wktTo = oWKTto.ToString();
                // If the forward WKT pair fails to parse here, nothing is cached and the reverse
                // is never attempted.
                LoadTransform_intern(sridFrom, wktFrom, sridTo, wktTo);
                
                LoadTransform_intern(sridTo, wktTo, sridFrom, wktFrom);
            }
        }

        /// <summary>
        /// Builds one direction of a transform from two WKT strings and adds it under (sridFrom,
        /// sridTo), replacing one already there. It throws if either WKT cannot be parsed by
        /// ProjNet.
        /// </summary>
        private static void LoadTransform_intern(int sridFrom, string wktFrom, int sridTo, string wktTo)
        {
            Pair pair = new Pair(sridFrom, sridTo);
            
            // Create CoordinateSystem objects for each WKT
            CoordinateSystemFactory csFactory = new CoordinateSystemFactory();
            // CreateFromWkt throws on unparseable WKT before the cache is touched, so a failed
            // load leaves no partial entry for this direction.
            CoordinateSystem csFrom = csFactory.CreateFromWkt(wktFrom);
            CoordinateSystem csTo = csFactory.CreateFromWkt(wktTo);
            // Create a transform
            ICoordinateTransformation ctFrom = new ProjNet.CoordinateSystems.Transformations.CoordinateTransformationFactory().CreateFromCoordinateSystems(csFrom, csTo); 

            // Store the transformation in the dictionary
            lock (_ctCache)
                _ctCache[pair] = ctFrom;
        }


        private static ICoordinateTransformation GetCoordinateTransformation(int fromSRID, int toSRID)
        {
            Pair pair = new Pair(fromSRID, toSRID);
            // A cache hit returns without any database access.
            lock (_ctCache)
                if (_ctCache.ContainsKey(pair))
                    return _ctCache[pair];

            // Outside SQL Server a miss falls straight through to the exception below.
            if (SqlContext.IsAvailable)
            {
                // Try loading transform information from systable
                LoadKnownTransformation(fromSRID, toSRID);
                // LoadKnownTransformation either returns because the key is present or adds both
                // directions, or it throws, so the indexer finds the key here.
                lock (_ctCache)
                    return _ctCache[pair];
            }

            throw new SpatialVUException("SRID pair (" + fromSRID + ", " + toSRID + ") does not exist in transform cache");
        }


        [SqlProcedure]
        public static void LoadDefaultSRIDs()
        {
            if (!SqlContext.IsAvailable)
                throw new SpatialVUException("ST.LoadDefaultSpatialReferenceSystems can only be called with no parameters inside SQL Server");

            using (SqlConnection conn = new SqlConnection("context connection=true"))
            {
                conn.Open();
                LoadDefaultSpatialReferenceSystems(conn);
            }
        }

        /// <summary>
        /// Returns only the WKT part of each line, in file order. The SRID text is discarded, lines
        /// without a semicolon are skipped, and duplicate lines are kept.
        /// </summary>
        public static List<string> GetdefaultSpatialReferenceSystems()
        {
            List<string> s=new List<string>();
            // Read in the embedded spatial reference systems.
            StreamReader r = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("BrireLix.Spatial.SqlServer.SRID.txt"));
            using (r)
            {
                while (!r.EndOfStream)
                {
                    string line = r.ReadLine();
                    // Splitting at the first semicolon keeps any later semicolons in the WKT. For
                    // example, "4326;GEOGCS[...]" gives SRID "4326" and WKT "GEOGCS[...]".
                    int index = line.IndexOf(';');
                    if (index > -1)
                    {
                        string sSRID = line.Substring(0, index);
                        string sWKT = line.Substring(index + 1);
                        s.Add(sWKT);
                    }
                }
            }
            return s;
        }

        public static Dictionary<int, String> GetdefaultSpatialReferenceSystemsDictionary()
        {
            Dictionary<int, String> s=new Dictionary<int, string>();
            // Read in the embedded spatial reference systems.
            StreamReader r = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("BrireLix.Spatial.SqlServer.SRID.txt"));
            using (r)
            {
                while (!r.EndOfStream)
                {
                    string line = r.ReadLine();
                    int index = line.IndexOf(';');
                    if (index > -1)
                    {
                        string sSRID = line.Substring(0, index);
                        string sWKT = line.Substring(index + 1);
                        int iSRID;
                        // Lines whose SRID part is not an integer are skipped. A repeated SRID
                        // keeps the WKT from its last line.
                        if (Int32.TryParse(sSRID, out iSRID))
                            s[iSRID] = sWKT;
                    }
                }
            }
            return s;
        }


        /// <summary>
        /// Inserts one row per resource line into ST.SPATIAL_REF_SYS, with the SRID in both SRID
        /// positions and 'EPSG' as the authority. Rows are inserted one at a time, so a failure
        /// mid-file leaves the earlier rows in place.
        /// </summary>
        public static void LoadDefaultSpatialReferenceSystems(SqlConnection conn)
        {
            // Prepare Database insert
            const string cmd = "INSERT INTO ST.SPATIAL_REF_SYS VALUES (@SRID,'EPSG',@SRID,@SRTEXT)";
 
            SqlCommand insertSRID = new SqlCommand(cmd, conn);
             insertSRID.Parameters.Add("@SRID", SqlDbType.Int, -1);
            insertSRID.Parameters.Add("@SRTEXT", SqlDbType.VarChar, -1);
             // The command is prepared once and its parameter values are swapped for each line.
             insertSRID.Prepare();

            // Read in the embedded spatial reference systems.
            StreamReader r = new StreamReader(typeof(Geometry).Assembly.GetManifestResourceStream("BrireLix.Spatial.SqlServer.SRID.txt"));
            using (r)
            {
                while (!r.EndOfStream)
                {
                    string line = r.ReadLine();
                    int index = line.IndexOf(';');
                    if(index > -1)
                    {
                        string sSRID = line.Substring(0, index);
                        string sWKT = line.Substring(index + 1);
                        // Unlike the dictionary reader, int.Parse throws on a non-numeric SRID,
                        // which ends the load at that line.
                        insertSRID.Parameters["@SRID"].Value = int.Parse(sSRID);
                        insertSRID.Parameters["@SRTEXT"].Value = sWKT;
                        insertSRID.ExecuteNonQuery();
                    }
                }
            }
        }
    }
}
